/*
 * Exception for a failed barcode read, with a fixed message.
 */
namespace Helper.Exceptions
{
    public class FailedToReadBarcodeException : MelronoException
    {
        public FailedToReadBarcodeException() : base("Failed to read barcode")
        {

        }
    }
}
