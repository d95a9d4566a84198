/*
 * Autofocus inputs: the focus axis, a laser switch by intensity, the last found position and the
 * step distance.
 */
using System.Threading.Tasks;

namespace Helper.Interfaces.Device;

public interface IAutofocus
{
    IAxis FocusAxis { get; }
    Task SwitchFocusLaserAsync(byte intensity);
    double LastFoundAFPosition { get; }
    double AF_StepDistance_mm { get; }
    
}
