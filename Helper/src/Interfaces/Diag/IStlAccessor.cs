#nullable enable

using Helper.Interfaces.Device;
using System.Threading.Tasks;
using System.Threading;

namespace Helper.Interfaces.Diag
{
   /// <summary>
   /// Interface IStlAccessor
   /// Use to access the STL parameters to set status and progress
   /// </summary>
   public interface IStlAccessor
   {
      /// <summary>
      /// Sets the progress status asynchronous.
      /// </summary>
      /// <param name="type">The type.</param>
      /// <param name="progress">The progress.</param>
      /// <param name="cancellationToken">The cancellation token.</param>
      /// <returns>Task.</returns>
      Task SetProgressStatusAsync(StlProgress type, float progress, CancellationToken cancellationToken = new CancellationToken());
      /// <summary>
      /// Sets the status asynchronous.
      /// </summary>
      /// <param name="status">The status.</param>
      /// <param name="cancellationToken">The cancellation token.</param>
      /// <returns>Task.</returns>
      Task SetStatusAsync(StlStatus status, CancellationToken cancellationToken = new CancellationToken());
   }
}
