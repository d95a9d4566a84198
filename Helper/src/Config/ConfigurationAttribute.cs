using System;

namespace Helper.Config
{
    /// <summary>
    /// Names the configuration of a class bound by ConfigItemAdapter, and its version handling.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ConfigurationAttribute : Attribute
    {
        public string Name { get; set; }
        public string Class { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Without a version, a configuration reads "", as the Configuration constructors give it.
        /// </summary>
        public string LatestVersion { get; set; } = "";
        public bool UpdateVersion { get; set; }
        public bool SaveNewVersion { get; set; }
    }
}
