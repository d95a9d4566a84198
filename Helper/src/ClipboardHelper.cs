/*
 * Reads the culture attached to clipboard or drag data. The Locale format must be a MemoryStream
 * whose first two bytes hold a locale ID, which becomes a CultureInfo; every other case returns
 * null.
 */
using System;
using System.IO;
using System.Windows;

namespace Helper
{
    public static class ClipboardHelper
    {
        public static readonly String XML_SPREADSHEET = "XML Spreadsheet";

        public static System.Globalization.CultureInfo GetCultureInfo(this IDataObject dataObject)
        {
            if (dataObject.GetDataPresent(DataFormats.Locale))
            {
                var data = dataObject.GetData(DataFormats.Locale);
                if (data is MemoryStream)
                {
                    int localeID = 0; // Invariant

                    var asd = data as MemoryStream;
                    if (asd.Length >= 2)
                    {
                        // Low byte first: the bytes 0x09, 0x04 give 9 + (4 << 8) = 1033.
                        int last = asd.ReadByte();
                        localeID = last;
                        last = asd.ReadByte();
                        localeID += last << 8;
                    }

                    if (localeID != 0)
                    {
                        // An ID the runtime cannot map to a culture is logged, and the method then
                        // falls through to null.
                        try
                        {
                            return new System.Globalization.CultureInfo(localeID);
                        }
                        catch (Exception e)
                        {
                            LogInstance.Operation.Error(e);
                        }
                    }
                }
            }
            return null;
        }
    }
}
