/*
 * Declares one cancellable async call, taking no value argument, for an online device.
 */
#nullable enable

using System.Threading.Tasks;
using System.Threading;

namespace Helper.Interfaces.Diag
{
   public interface ISetCurrentPos : IDeviceOnline
   {
      Task SetCurrentPosAsync(CancellationToken cancellationToken = new CancellationToken());
   }
}
