/*
 * Pairs a plate handler axis with a taught position and adjusted flag, set together through
 * PrepareSave, plus an async move there.
 */
using Helper.Interfaces.Diag;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.HAL.PlateHandler
{
   public interface IAxisPosition
   {
      IPlateHandlerAxis Axis { get; }
      string AxisName { get; }
      float TeachedPosition { get; }
      bool IsAdjusted { get; }

      void PrepareSave(float position, bool isAdjusted);
      Task<IComparable> MoveToTeachedPosAsync(CancellationToken cancellationToken);
   }
}
