/*
 * A light source component with a settable intensity, a fixed wavelength and an on/off switch. It
 * is also a configuration object that raises property changes.
 */
using Helper.Config;

using System.ComponentModel;

namespace Helper.Interfaces.Device;

public interface ILightSource : IComponent, IConfigurationObject, INotifyPropertyChanged
{
    int Intensity { get; set; }
    int Wavelength { get; }
    void Switch(bool on);
}
