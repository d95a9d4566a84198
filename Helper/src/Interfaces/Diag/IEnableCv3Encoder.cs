/*
 * Switches an encoder on or off through one cancellable asynchronous call.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Diag
{
    public interface IEnableCv3Encoder
    {
        Task EnableEncoderAsync(bool enable, CancellationToken cancellationToken = default(CancellationToken));
    }
}
