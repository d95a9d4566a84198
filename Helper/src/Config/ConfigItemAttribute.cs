/*
 * Marks a property as a configuration item and carries its name, description, item type, physical
 * unit, display format and usage flags.
 */
using System;

namespace Helper.Config
{
    /// <summary>
    /// `Inherited = false` stops the attribute from being reported on overrides of the marked
    /// property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false)]
    public class ConfigItemAttribute : Attribute
    {
        public UsageFlags Usage { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public ConfigItem.CfgItemType ItemType { get; set; }
        public ConfigItem.CfgPhysUnit PhysUnit { get; set; }
        public string Format { get; set; }

        public ConfigItemAttribute(string name, string description, ConfigItem.CfgItemType itemType,
            ConfigItem.CfgPhysUnit physUnit = ConfigItem.CfgPhysUnit.phys_null)
        {
            // Both constructors start with default usage and an empty format; the settable
            // properties can change them.
            this.Usage = UsageFlags.Default;
            this.Name = name;
            this.Description = description;
            this.ItemType = itemType;
            this.PhysUnit = physUnit;
            this.Format = string.Empty;
        }

        /// <summary>
        /// Leaves `Name` empty, for items that take their name from elsewhere.
        /// </summary>
        public ConfigItemAttribute(string description, ConfigItem.CfgItemType itemType,
            ConfigItem.CfgPhysUnit physUnit = ConfigItem.CfgPhysUnit.phys_null)
        {
            this.Usage = UsageFlags.Default;
            this.Name = string.Empty;
            this.Description = description;
            this.ItemType = itemType;
            this.PhysUnit = physUnit;
            this.Format = string.Empty;
        }
    }
}
