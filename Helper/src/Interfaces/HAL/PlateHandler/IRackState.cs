/*
 * Reports one rack's index, barcode, capacity, plate count, empty and full flags, and a settable
 * cancel flag.
 */
#nullable enable

namespace Helper.Interfaces.HAL.PlateHandler
{
   public interface IRackState
   {
      int RackIndex { get; }
      string Barcode { get; set; }
      int MaxNumOfPlates { get; }
      int CurrentNumOfPlates { get; }
      bool RackIsEmpty { get; }
      bool RackIsFull { get; }
      bool Canceled { get; set; }
   }
}
