/*
 * Holds the XML element and attribute names of the configuration files, together with the small
 * interfaces and flags shared by configuration objects and their visitors.
 */
using System.ComponentModel;

namespace Helper.Config
{
    /// <summary>
    /// Element and attribute names of the XML configuration files.
    /// </summary>
    public static class CFG_XML
    {
        /// <summary>
        /// "#comment" is the name System.Xml gives to comment nodes, so comparing a node's name
        /// with it picks out comments.
        /// </summary>
        public const string ELEM_COMMENT = "#comment";
        public const string ELEM_CONFIG = "Configuration";
        public const string NAME_IMAGE_PROC = "Image Processor";
        public const string NAME_DEVICE_SCRIPT_COLL = "Device Scripts";
        public const string NAME_TEST_SCRIPT_COLL = "Test Scripts";
        public const string ELEM_ITEM = "CfgItem";
        public const string ATTR_NAME = "Name";
        public const string ATTR_CLASS = "Class";
        public const string ATTR_VERSION = "Version";
        public const string ATTR_VALUE = "Value";
        public const string ATTR_MIN = "Min";
        public const string ATTR_MAX = "Max";
        public const string ATTR_MIN_X = "Min_x";
        public const string ATTR_MAX_X = "Max_x";
        public const string ATTR_MIN_Y = "Min_y";
        public const string ATTR_MAX_Y = "Max_y";
        public const string ATTR_TYPE = "Type";
        public const string ATTR_DESCR = "Description";
        public const string ATTR_PHYS = "PhysicalUnit";
        public const string ATTR_FILENAME = "FileName";
        public const string ATTR_FORMAT = "Format";
    }

    public interface IConfigBase : INotifyPropertyChanged
    {
        string Name { get; }
        string Description { get; }

        bool IsDisposed { get; }
    }

    public interface IConfigurationObject : INotifyPropertyChanged
    {
        string Name { get; }

        Configuration Configuration { get; }

        string ConfigurationClass { get; }
    }

    /// <summary>
    /// Double dispatch over the two configuration node kinds: a visitor supplies one overload for
    /// single items and one for whole configurations.
    /// </summary>
    public interface IVisitor
    {
        void Visit(ConfigItem configItem);
        void Visit(Configuration configuration);
    }

    [System.Flags]
    public enum UsageFlags
    {
        None = 0,
        /// <summary>
        /// Default is 3, so it already contains the Visible bit (2) plus the lowest bit, which has
        /// no name of its own; Default &amp; Visible is therefore nonzero.
        /// </summary>
        Default = 3,
        Visible = 2
    }
}
