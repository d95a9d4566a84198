/*
 * Reads one value-type parameter asynchronously from a device with an online flag.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Diag
{
    public interface IGetParam<T> : IDeviceOnline where T : struct
    {
        Task<T> GetParamAsync(CancellationToken cancellationToken = default(CancellationToken));
    }
}
