using System;

namespace Helper.Config
{
    /// <summary>
    /// A curve value: its points are the items of a nested configuration, saved with it.
    /// </summary>
    [Serializable]
    public class ConfigItemValue_Curve : ConfigItemValue_Base
    {
        public ConfigItemValue_Curve(string name)
        {
            PointsConfiguration = new Configuration(name);
        }

        public Configuration PointsConfiguration { get; private set; }

        public override object Clone()
        {
            var copy = (ConfigItemValue_Curve)MemberwiseClone();
            copy.PointsConfiguration = new Configuration(PointsConfiguration);
            return copy;
        }

        public override string ToString()
        {
            return PointsConfiguration.Name;
        }
    }
}
