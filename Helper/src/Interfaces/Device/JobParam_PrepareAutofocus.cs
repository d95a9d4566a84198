/*
 * Mutable value bundle for autofocus preparation: four byte settings plus focus camera exposure
 * and gain.
 */
namespace Helper.Interfaces.Device
{
    public struct JobParam_PrepareAutofocus
    {
        public byte velocity;

        public byte numOfScans;

        public byte time;

        public byte intensity;

        public double focusCamExposureTime;

        public double focusCamGain;
    }
}
