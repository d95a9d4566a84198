/*
 * Snapshot of one rack: index, barcode, capacity and current plate count, with Canceled starting
 * false.
 */
namespace Helper.Interfaces.HAL.PlateHandler
{
    public class RackState : IRackState
    {
        public RackState(int stackIndex, string barcode, int maxNumOfPlates, int currentNumOfPlates)
        {
            RackIndex = stackIndex;
            Barcode = barcode;
            MaxNumOfPlates = maxNumOfPlates;
            CurrentNumOfPlates = currentNumOfPlates;
            Canceled = false;
        }

        public int RackIndex { get; private set; }
        public string Barcode { get; set; }
        public int MaxNumOfPlates { get; private set; }
        public int CurrentNumOfPlates { get; private set; }
        /// <summary>
        /// A rack is empty at zero or fewer plates and full once the count reaches the maximum.
        /// With a maximum of 0 and no plates it is both.
        /// </summary>
        public bool RackIsEmpty => CurrentNumOfPlates <= 0;
        public bool RackIsFull => CurrentNumOfPlates >= MaxNumOfPlates;
        public bool Canceled { get; set; }
    }
}
