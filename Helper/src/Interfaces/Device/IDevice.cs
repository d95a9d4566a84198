/*
 * Device-level optics: stitching, field-of-view size, optical settings, the default filter and
 * mode flags.
 */
using Helper.Config;

using System.Drawing;

namespace Helper.Interfaces.Device;

public interface IDevice
{
    IDeviceStitching DeviceStitching { get; }
    SizeF GetFieldOfViewSize();
    void SetOpticalSettings(Helper.Config.Configuration opticalSettings);
    void SetDefaultFilter();

    bool FluoChannelActive { get; }
    bool IsHardwareMode { get; }
}
