/*
 * Camera brightness control: a running flag, the rectangle it works on, commands for automatic
 * adjustment and for brighter or darker, and an async entry point.
 */
using System.Drawing;
using System.Windows.Input;
using System.Threading.Tasks;

namespace Helper.Interfaces.Device;

public interface IAutobrightness
{
    bool AutoBrightnessRunning { get; }
    Rectangle AutoBrigthnessRectangle { get; }
    ICommand AutoBrightnessCommand { get; }
    ICommand IncreaseBrightnessCommand { get; }

    ICommand DecreaseBrightnessCommand { get; }
    Task AutoBrightnessAsync();
}
