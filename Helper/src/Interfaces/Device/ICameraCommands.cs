/*
 * Camera view-model surface: a settings view, a full-view toggle, the live image and a snapshot
 * command.
 */
using Helper.Interfaces.Configuration;
using Helper.Interfaces.ImageLib;

using System.Windows.Input;

namespace Helper.Interfaces.Device;

public interface ICameraCommands
{
    IConfigurationViewModel CameraSettingsVM { get; }
    bool FullView { get; set; }
    IBaseImage LiveViewImage { get; }
    ICommand SnapShotCommand { get; }
}
