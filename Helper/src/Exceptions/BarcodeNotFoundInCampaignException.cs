/*
 * Signals that a barcode is not in the finalized campaign, and keeps it in Barcode.
 */
namespace Helper.Exceptions
{
    public class BarcodeNotFoundInCampaignException : MelronoException
    {
        public BarcodeNotFoundInCampaignException(string barcode) : base($"Barcode '{barcode}' not found in finalized campaign")
        {
            Barcode = barcode;
        }

        public string Barcode { get; }
    }
}
