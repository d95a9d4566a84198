/*
 * Raises a barcode event carrying a string and offers simulated-barcode trigger and reset calls.
 */
#nullable enable

using System;

namespace Helper.Interfaces.HAL.BarcodeReader
{
   public interface IBarcodeHandler
   {
      event EventHandler<string> BarcodeReceivedEvent;

      bool IsSimulated { get; }

      void TriggerSimulatedBarcode();
      void ResetSimulatedBarcode(int num);
   }
}
