using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Diag
{
    public interface IIllumination : IDeviceOnline
    {
        /// <summary>
        /// Sets the given intensity to the given led on the device. If led is not given than the intensity is set to all leds.
        /// </summary>
        /// <param name="intensity">The illumination intensity.</param>
        /// <param name="led">The led to set the intensity for.</param>
        Task SetIlluminationAsync(byte intensity, byte led = 0, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the led list.
        /// </summary>
        IEnumerable<byte> Leds { get; }

        /// <summary>
        /// Gets the type of the illumination.
        /// </summary>
        TIlluminationType IlluminationType { get; }
    }
}
