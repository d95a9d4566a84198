/*
 * Controls one camera: its settings, starting and stopping live view, activating the image view,
 * full view, brightness, and async snapshots whose idx defaults to 0.
 */
using Helper.Interfaces.ImageLib;

using System.Threading.Tasks;

namespace Helper.Interfaces.Device;

public interface ICameraControl
{
    ICameraSettings CameraSettings { get; }
    bool LiveViewStarted { get; }
    bool FullView { get; set; }
    void ActivateImageView(bool active);
    void StartLiveView();
    void StopLiveView();
    Task<IBaseImage> DoSnapshotAsync(int idx = 0);
    IAutobrightness AutoBrightness { get; }
}
