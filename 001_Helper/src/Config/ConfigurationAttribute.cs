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
        public string LatestVersion { get; set; }
        public bool UpdateVersion { get; set; }
        public bool SaveNewVersion { get; set; }

        public ConfigurationAttribute()
        {
        }

        public ConfigurationAttribute(string name)
        {
            Name = name;
        }
    }
}
