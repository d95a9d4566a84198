/*
 * Declares a cancellable async call that sends one struct value to an online device; the token
 * defaults to one that never cancels.
 */
#nullable enable

using System.Threading.Tasks;

namespace Helper.Interfaces.Diag
{
   public interface ISetParam<T> : IDeviceOnline where T : struct
   {
      Task SetParamAsync (T value, System.Threading.CancellationToken cancellationToken = new System.Threading.CancellationToken());
      
   }
}
