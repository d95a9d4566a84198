/*
 * Reads the embedded instrument identification workbook once, at construction, into a read-only
 * dictionary keyed by String4. The constructor checks the header row of the first worksheet, then
 * builds one IdentificationItem per remaining non-empty row from its first two columns.
 * IdentificationItem rejects null or empty text and builds the label shown in the UI.
 */
using Helper;
using Helper.Comm;
using Helper.Interfaces.Diag;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DeviceSettingsDatabase
{
    /// <summary>
    /// Identification of unknown instruments.
    /// </summary>
    public class InstrumentIdentification
    {
        /// <summary>
        /// Expected format of the excel table.
        /// </summary>
        private IReadOnlyList<String> ExpectedHeader = new List<String>()
        {
            "Identification (Char[3..0])",
            "Meaning"
        };
        /// <summary>
        /// Loaded Identifications.
        /// </summary>
        public IReadOnlyDictionary<String4, IdentificationItem> Identifications { get; }
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor.
        /// </summary>
        public InstrumentIdentification()
        {
            using (var excelStream = new MemoryStream(Properties.Resources.Instrument_Identification))
            using (var package = new ExcelPackage(excelStream))
            {
                var ws = package.Workbook.Worksheets[1];

                LogInstance.Operation.Info(ws.Name);

                // Only the first two row-1 cell texts are compared, so extra header columns to the
                // right do not cause a rejection.
                if (!ws.Cells.Where(c => c.Start.Row == 1).Select(c => c.Text).Take(ExpectedHeader.Count).SequenceEqual(ExpectedHeader))
                    throw new Exception("Excel sheet has not the expected format.");

                // All-empty rows are filtered out before Skip(1), so the row skipped is the first
                // row that holds any value, which is the header once the check above has passed. A
                // repeated identification makes ToDictionary throw, so the whole table fails to
                // load.
                Identifications = ws.Cells
                    .GroupBy(c => c.Start.Row)
                    .Where(r => !r.All(c => c.Value == null))
                    .Skip(1)
                    .Select(r => (ws.Cells[r.Key, 1].Text.Trim(),
                                  ws.Cells[r.Key, 2].Text.Trim()))
                    .ToDictionary(r => (String4)r.Item1,
                                  r => new IdentificationItem(r.Item1, r.Item2));
            }
        }
        #endregion
    }
    /// <summary>
    /// Instrument Identification Item.
    /// </summary>
    public class IdentificationItem : IDeviceSettingsItem
    {
        /// <summary>
        /// String4 intrument identification. 
        /// </summary>
        public string Identification { get; }
        /// <summary>
        /// Meaning of this identification.
        /// </summary>
        public string Meaning { get; }
        /// <summary>
        /// Info string to show in UI.
        /// </summary>
        public string Info { get; }
        /// <summary>
        /// Constructor.
        /// </summary>
        public IdentificationItem(string identification, string meaning)
        {
            // An empty identification or meaning cell in the sheet surfaces here and aborts the
            // InstrumentIdentification constructor.
            if(string.IsNullOrEmpty(identification))
                throw new ArgumentException("Argument is null or empty", nameof(identification));

            if (string.IsNullOrEmpty(meaning))
                throw new ArgumentException("Argument is null or empty", nameof(meaning));

            Identification = identification;
            Meaning = meaning;

            // For example, meaning "Foo" with identification "ABCD" gives "Foo (ABCD)".
            Info = meaning + " (" + identification + ")";
        }
    }
}
