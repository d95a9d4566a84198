/*
 * Unpacks the first four bytes of data, in order, into velocity mode, image count, time between
 * images and intensity. An array shorter than four bytes throws.
 */
namespace Helper.Interfaces.Device
{
    public struct AfocParam
    {
        public AfocParam(byte[] data)
        {
            VelocityMode = data[0];
            NumOfImages = data[1];
            TimeBetweenImages_ms = data[2];
            Intensity_percent = data[3];
        }

        private byte VelocityMode { get; }
        private byte NumOfImages { get; }
        private byte TimeBetweenImages_ms { get; }
        private byte Intensity_percent { get; }
    }
}
