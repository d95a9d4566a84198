/*
 * Carries a rack index and a plate count; the parameterless constructor leaves both at 0.
 */
namespace Helper.Interfaces.HAL.PlateHandler
{
    public class SetNumOfRackPlatesParameter
    {
        public int RackIndex { get; set; }
        public int NumOfPlates { get; set; }

        public SetNumOfRackPlatesParameter()
        {
            
        }

        public SetNumOfRackPlatesParameter(int rackIndex, int numOfPlates)
        {
            RackIndex = rackIndex;
            NumOfPlates = numOfPlates;
        }
    }
}
