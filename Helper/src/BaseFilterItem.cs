using Helper;
using Helper.Config;

namespace Helper
{
    /// <summary>
    /// Item of a Filter list providing generic filter functionality.
    /// Basic class for all filter items.
    /// A child class that contains parameters must create them in constructor and it must implement LoadConfig to allow loading parameters from configuration.
    /// It has to call the configList of this class. ItemList in child gets overwritten with Configuration item. But Items will then be SettingsHelper items
    /// for the derived class.
    /// </summary>
    public abstract class BaseFilterItem : Configuration
    {
        public const string ITEM_ENABLED = "Enabled";

        /// <summary>
        /// The class this filter item's configuration belongs to.
        /// </summary>
        public string ConfigurationClass => ClassName;

        public BaseFilterItem(string name)
            : base(name, true, false)
        {
            // Stores the runtime type name, so configuration is tied to the concrete derived
            // class.
            this.ClassName = this.GetType().ToString();

            this.Enabled = false;
            this.NewItem(
                ITEM_ENABLED, // Name
                ConfigItem.CfgItemType.cfgBool, // Item type
                "Set to false, to ignore this filter item." // Description
                ).Value = this.Enabled; // Default value (Add value here instead of passing it in parameter list.)
        }

        /// <summary>
        /// Checks if a MelronoDatItem matches a given filter item.
        /// </summary>
        /// <param name="item">MelronoDatItem to check.</param>
        /// <returns>True if the MelronoDatItem matches, otherwise false.</returns>
        public virtual bool Matches(ConfigItem item)
        {
            return this.Enabled;
        }

        /// <summary>
        /// Resets item to default values.
        /// </summary>
        public abstract void ResetItem();

        public Configuration Configuration
        {
            get
            {
                // Update configList with Enabled
                ConfigItem item = this.GetItemByName(ITEM_ENABLED, false);
                if (item != null)
                    item.Value = this.Enabled;

                return this;
            }
        }

        /// <value>True if enabled.</value>
        public bool Enabled
        {
            get { return m_enabled; }
            set
            {
                if (value != m_enabled)
                {
                    m_enabled = value;
                    OnPropertyChanged(ITEM_ENABLED);
                }
            }
        }

        /// <summary>
        /// Base class loading methods for derived classes.
        /// Parent should be called first, then child.
        /// Parent class does just fetch Enabled. In cas of enabled=true, child takes care of loading parameters.
        /// </summary>
        /// <param name="fileCfg"></param>
        protected virtual void LoadConfig(Configuration fileCfg)
        {
            if (fileCfg != null)
            {
                ConfigItem cfgItem = fileCfg.GetItemByName(ITEM_ENABLED, false);
                // A config without an Enabled item enables the filter, even though a new instance
                // starts disabled.
                this.Enabled = cfgItem != null ? (bool)cfgItem.Value : true;
            }
        }

        private bool m_enabled;
    }
}
