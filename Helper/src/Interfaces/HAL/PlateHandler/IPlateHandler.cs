
/*
 * Declares a disposable plate handler driven through cancellable async steps: initialize, home,
 * gripper and lift brake control, and path moves to barcode reader, device, park and stack
 * positions. Stack bookkeeping is synchronous: plate counts and plate thickness are set, and a
 * stack's state is read back as an IRackState. Teaching is reached through a separate interface,
 * and limits for plates per stack and plate thickness are exposed read-only alongside a simulation
 * flag.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.HAL.PlateHandler
{
   public interface IPlateHandler : IDisposable
   {
      Task InitializeAsync(CancellationToken cancellationToken);
      Task DoHomingAsync(CancellationToken cancellationToken);
      Task ActivateLiftTempBrakeAsync(CancellationToken cancellationToken);
      Task OpenGripperAsync(CancellationToken cancellationToken);
      Task CloseGripperAsync(CancellationToken cancellationToken);
       
      Task MovePathTo_AtBarcodeReaderPosition_Async(CancellationToken cancellationToken);
      Task MovePathTo_AboveBarcodeReaderPosition_Async(CancellationToken cancellationToken);
      Task MovePathTo_AtDevicePosition_Async(bool deviceIn, CancellationToken cancellationToken);
      Task MovePathTo_AboveDeviceIn_Async(CancellationToken cancellationToken);
      Task MovePathTo_AboveDeviceOut_Async(CancellationToken cancellationToken);
      Task MovePathTo_ParkPosition_Async(CancellationToken cancellationToken);
      /// <summary>
      /// The stack argument uses the same numbering as SetPlatesInStack.
      /// </summary>
      Task MovePathToStackPosition_Async(int stack, bool getPlate, CancellationToken cancellationToken);

      ITeachPlateHandler Teach { get; }

      /// <summary>
      /// Sets the plates in stack.
      /// </summary>
      /// <param name="stack">The stack [0 = source; 1 = target; 2=trash].</param>
      /// <param name="numOfPlates">The number of plates.</param>
      void SetPlatesInStack(int stack, int numOfPlates);

      void SetPlateThicknessInStacks(float plateThickness);
      IRackState GetStackState(int stack);

      int MaxNumberOfPlatesPerStack { get; }
      double MinPlateThickness { get; }

      bool IsSimulated { get; }
   }
}
