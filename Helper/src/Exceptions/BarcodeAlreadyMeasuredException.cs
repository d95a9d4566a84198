/*
 * Signals that a barcode was already measured, and keeps that barcode for the caller.
 */
namespace Helper.Exceptions
{
    public class BarcodeAlreadyMeasuredException : MelronoException
    {
        public BarcodeAlreadyMeasuredException(string barcode) : base($"Barcode '{barcode}' already measured")
        {
            Barcode = barcode;
        }

        public string Barcode { get; }
    }
}
