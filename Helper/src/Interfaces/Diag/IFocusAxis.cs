/*
 * A reference-position axis that also runs autofocus. The preparation step takes velocity mode,
 * image count, delay in milliseconds and intensity in percent, and execution returns two floats
 * from a starting point.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Diag
{
    public interface IFocusAxis : IRefPosAxis
    {
        Task<Tuple<float, float>> AfocExecutionAsync(float startingPoint, CancellationToken cancellationToken = default(CancellationToken));

        Task PrepareAfocAsync(byte velocityMode, byte numOfImages, byte timeBetweenImages_ms, byte intensity_percent, CancellationToken cancellationToken = default(CancellationToken));
    }
}
