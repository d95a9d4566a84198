/*
 * Declares a named, online plate handler axis whose homing, positioning, proxi, jog and
 * position-read calls are cancellable and exchange values as IComparable, leaving the value type
 * to the implementation. Temporary free-wheeling and brake calls are paired with a
 * SupportsTempFreeWheeling flag.
 */
using Helper.Interfaces.Diag;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.HAL.PlateHandler
{
   public interface IPlateHandlerAxis : IDeviceOnline
   {
      string Name { get; }

      Task<IComparable> DoHomingAsync(CancellationToken cancellationToken);
      Task<IComparable> MoveToPositionAsync(IComparable position, CancellationToken cancellationToken);

      Task<IComparable> DoProxiMovementAsync(CancellationToken cancellationToken);

      Task<IComparable> JogAsync(bool positive, IComparable step, CancellationToken cancellationToken);
      Task<IComparable> GetCurrentPositionAsync(CancellationToken cancellationToken);

      bool SupportsTempFreeWheeling { get; }
      Task ActivateTempFreeWheelingAsync(CancellationToken cancellationToken);
      Task ActivateTempBrakeAsync(CancellationToken cancellationToken);
   }
}
