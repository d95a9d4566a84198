/*
 * The device surface that campaign states use. It covers the main and focus cameras with their
 * commands, autofocus, the table and plate handling, the brightfield LED and intensity, and live
 * view. It also exposes the focus axis and laser for autofocus, plate thickness by plate name, and
 * the plate configuration.
 */
using Helper.Interfaces.ImageLib;

using System.Threading.Tasks;

namespace Helper.Interfaces.Device;

public interface IDeviceControl : IPlateHandlerSupport
{
    ICameraCommands MainCameraCommands { get; }
    ICameraControl MainCameraControl { get; }
    ICameraCommands FocusCameraCommands { get; }
    ICameraControl FocusCameraControl { get; }
    IAutofocusCommands AutofocusCommands { get; }
    IAutofocusControl AutofocusControl { get; }
    bool FluoChannelActive { get; }
    double SelectedObjective_Z_Ref_Height { get; }
    void SwitchBrightfieldLED(bool on, int intensity);
    int Intensity { get; set; }
    ITableControl TableControl { get; }
    bool CanStartLiveView { get; }
    bool LiveViewStarted { get; }

    Task StartLiveView(string camera, IBaseImage image, System.Threading.CancellationToken cancelToken);
    void SetDefaultFilter();

    //************************************************
    // Methods needed for AFoC
    IAxis FocusAxis { get; }
    Task SwitchFocusLaserAsync(byte intensity);
    /// <summary>
    /// Returns the last laser intensity as a byte, the same type that SwitchFocusLaserAsync takes,
    /// so a value read here can be passed back.
    /// </summary>
    byte GetLastFocusLaserIntensity();
    double GetPlateThickness(string plateName);

//************************************************

    Config.IConfigurationObject PlateConfiguration { get; }

    bool IsHardwareMode { get; }
}
