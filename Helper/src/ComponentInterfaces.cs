/*
 * Declares the contracts that components, per-channel display settings, per-object-type display
 * settings, operator settings and wells expose to the rest of the program. Most of them extend
 * INotifyPropertyChanged, so an implementer has to raise change events for its settable
 * properties. Configuration data goes in and out through the Configuration type, either as a whole
 * object or by name. The BitDepth enum from def decides which set of operator settings is active.
 */
using Helper.Config;
using Helper.Interfaces;
using System.ComponentModel;

using Helper;

namespace Helper
{
    /// <summary>
    /// Configuration is read in two ways: the parameterless overload, or one keyed by a
    /// configuration name. This interface is separate from IConfigurationObject, which is the one
    /// IComponent extends.
    /// </summary>
    public interface IConfigurableObject
    {
        /// <summary>
        /// configuration identifier to distinguish between diffent configuartion of one component class
        /// e.g. different cameras, different lenses ...
        /// </summary>
        string ConfigurationClass { get; }

        /// <summary>
        ///  retrieves configuration of the object as a Configuration
        /// </summary>
        /// <returns>configuration</returns>
        Configuration GetConfiguration();

        /// <summary>
        ///  retrieves configuration of the object with name as identifier
        /// </summary>
        /// <param name="name">name of configuration</param>
        /// <returns>configuration</returns>
        Configuration GetConfiguration(string name);
    }

    public interface IChannelVisualSettings : INotifyPropertyChanged
    {
        string Name { get; set; }
        int ChannelIndex { get; }
        double ChannelBrightness { get; set; }
        /// <summary>
        /// Unlike TypeColor on the object-type settings, the channel color has only a getter here,
        /// so callers of this interface cannot assign it.
        /// </summary>
        System.Drawing.Color ChannelColor { get; }
        double ChannelContrast { get; set; }
        double ChannelNormValue { get; set; }
        bool Enabled { get; set; }
        bool IsSequence { get; set; }
        bool IsMultiSequence { get; set; }
        bool AutoNormalizeEnable { get; set; }
        bool ShowHistogram { get; set; }
        int GrayValue { get; set; }

        void ResetVisualSettings();

    }
    public interface IObjectTypeVisualSettings : INotifyPropertyChanged
    {
        string Name { get; set; }
        int TypeIndex { get; }
        double ObjectBrightness { get; set; }
        System.Drawing.Color TypeColor { get; set; }
        double ObjectTransparency { get; set; }
        double ObjectLineWidth { get; set; }
        bool Enabled { get; set; }
        bool FillObjects { get; set; }
        void ResetVisualSettings();
    }
    public interface IOperatorSettings : INotifyPropertyChanged
    {
        int Channel { get; set; }
        Configuration ChannelImageMap { get; set; }
        Configuration CurrentSettings { get; set; }
        Configuration DefaultSettings { get; }
        string Name { get; }
        System.Collections.Generic.IList<IObjectTypeVisualSettings> ObjectTypeSettings { get; }
        bool ShowObjects { get; set; }
        Helper.Config.Configuration GetObjectTypeSettingsConfiguration();
        void RestoreDefaultSettings();
        /// <summary>
        /// Takes any of def.BitDepth's three members, Unknown included, so an implementation has to
        /// handle that member as well as the 8 and 16 bit ones.
        /// </summary>
        void SwitchOperatorSettings(def.BitDepth bitDepth);
    }

    /// <summary>
    /// Adds image metadata and a selection state to a configuration object. Selected has only a
    /// getter, so selection changes go through SelectComponent and UnSelectComponent.
    /// </summary>
    public interface IComponent : IConfigurationObject, INotifyPropertyChanged
    {
        Configuration GetImageMetadata();

        void SelectComponent();
        void UnSelectComponent();
        bool Selected { get; }
    }

    public interface IWell
    {
        string Name { get; }

        bool Enabled { get; set; }
    }
}
