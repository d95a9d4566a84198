/*
 * Settings of the focus and main cameras, live view state, and starting live view by camera name
 * into an image, with cancellation.
 */
using Helper.Interfaces.ImageLib;

using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Device;

public interface ICameras
{
    ICameraSettings FocusCameraSettings { get;  }
    ICameraSettings MainCameraSettings { get; }
    bool CanStartLiveView { get; }
    bool LiveViewStarted { get; }
    Task StartLiveView(string camera, IBaseImage image, CancellationToken cancelToken);
}
