/*
 * Lets a barcode handler be injected through a set-only property.
 */
#nullable enable

namespace Helper.Interfaces.HAL.BarcodeReader
{
   public interface IRequiresBarcodeHandler
   {
      IBarcodeHandler BarcodeHandler { set; }
   }
}
