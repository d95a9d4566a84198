/*
 * A prepare step with a job parameter, and an autofocus run from a float starting point that
 * returns an AfocPositionRange, plus Pstop and Speed.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Device
{
    /// <summary>
    /// Defines a Z-Focus-Axis (depending on Axis number)
    /// </summary>
    public interface IFocusAxis
    {
        Task PrepareAutofocusAsync(JobParam_PrepareAutofocus afocParam, CancellationToken cancellationToken);
        Task<AfocPositionRange> DoAutofocusAsync(float startingPoint, CancellationToken cancellationToken);
        double Pstop { get; }
        double Speed { get; }
    }
    
}
