/*
 * Adds a table-out coordinate parameter and async calls to move there or take the current position
 * as it.
 */
#nullable enable

using System.Threading.Tasks;
using System.Threading;

namespace Helper.Interfaces.Diag
{
   public interface ITableAxis : IRefPosAxis
   {
      ICooParam TableOutPos { get; }
      Task MoveToOutPosAsync(CancellationToken cancellationToken = new CancellationToken());
      Task SetCurrentPosAsOutAsync(CancellationToken cancellationToken = new CancellationToken());
   }
}
