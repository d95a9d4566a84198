/*
 * A start and stop position pair held as two floats, set by the constructor.
 */
namespace Helper.Interfaces.Device
{
    public struct AfocPositionRange
    {
        public float Start;
        public float Stop;

        public AfocPositionRange(float start, float stop)
        {
            Start = start;
            Stop = stop;
        }
    }
}
