/*
 * Exposes the teaching view of the plate handler: its axes, taught positions including gripper
 * open and close, and the move paths currently offered. Moving to a path target or a named taught
 * position, plus gripper and brake calls, are async and cancellable. SaveToFileAsync takes a path
 * name without a token, and PositionChangedEvent passes the position involved.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.HAL.PlateHandler
{
   public interface ITeachPlateHandler
   {
      bool OnePlateMode { get; set; }
      bool GripperTeached { get; }

      IEnumerable<IPlateHandlerAxis> Axes { get; }
      IEnumerable<IPlateHandlerPosition> Positions { get; }
      IPlateHandlerPosition GripperOpenPosition { get; }
      IPlateHandlerPosition GripperClosePosition { get; }

      IEnumerable<IMovePath> CurrentMovePaths { get; }
      Task MoveToTargetAsync(IMovePath path, CancellationToken cancellationToken);

      Task MoveToTeachedPositionAsync(string position, CancellationToken cancellationToken);

      Task ActivateLiftTempBrakeAsync(CancellationToken cancellationToken);
      Task EmergencyLiftBrakeReleaseAsync(CancellationToken cancellationToken);
      Task OpenGripperAsync(CancellationToken cancellationToken);
      Task CloseGripperAsync(CancellationToken cancellationToken);
      Task SaveToFileAsync(string pathName);
      event EventHandler<IPlateHandlerPosition> PositionChangedEvent;
   }
}
