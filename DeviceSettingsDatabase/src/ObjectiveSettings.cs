using Helper;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DeviceSettingsDatabase
{
    /// <summary>
    /// Objective Settings.
    /// </summary>
    public class ObjectiveSettings
    {
        /// <summary>
        /// Expected format of the excel table.
        /// </summary>
        private IReadOnlyList<String> ExpectedHeader = new List<String>()
        {
            "Number",
            "Abbreviation",
            "Matchcode"
        };
        /// <summary>
        /// Loaded Objectives.
        /// </summary>
        public IReadOnlyDictionary<byte, ObjectiveItem> Objectives { get; }
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor.
        /// </summary>
        public ObjectiveSettings()
        {
            using (var excelStream = new MemoryStream(Properties.Resources.ObjectiveTable))
            using (var package = new OfficeOpenXml.ExcelPackage(excelStream))
            {
                var ws = package.Workbook.Worksheets[1];

                LogInstance.Operation.Info(ws.Name);

                // The header is expected in row 3, not row 1, so the rows above it are taken as
                // title rows and are not parsed.
                if (!ws.Cells.Where(c => c.Start.Row == 3).Select(c => c.Text).Take(ExpectedHeader.Count).SequenceEqual(ExpectedHeader))
                    throw new Exception("Excel sheet has not the expected format.");

                // Skip(2) is applied after empty rows are dropped. It removes the first two
                // non-empty rows, which should be the header and one row above it. If both rows
                // above the header hold text, the header itself is read as data and byte.Parse
                // fails on "Number".
                var rows = 
                    ws.Cells
                    .GroupBy(c => c.Start.Row)
                    .Where(r => !r.All(c => c.Value == null))
                    .Skip(2)
                    .Select(r => (byte.Parse(ws.Cells[r.Key, 1].Text),
                                  ws.Cells[r.Key, 2].Text,
                                  ws.Cells[r.Key, 3].Text))
                          .Append((byte.MaxValue, "N/A", "N/A"));


                // Key 255 is reserved for the "N/A" placeholder, so a sheet row numbered 255, or
                // any duplicate number, makes ToDictionary throw. Unlike the filter tables, cell
                // text here is not trimmed.
                Objectives = rows.ToDictionary(r => r.Item1, r => new ObjectiveItem(r.Item1, r.Item2, r.Item3));
            }
        }
        #endregion
    }
    /// <summary>
    /// Objective Item.
    /// </summary>
    public class ObjectiveItem : Helper.Interfaces.Diag.IDeviceSettingsItem
    {
        /// <summary>
        /// Number of this objective. Listed Number.
        /// </summary>
        public byte Number { get; }
        /// <summary>
        /// Abbreviation of this Objective.
        /// </summary>
        public string Abbreviation { get; }
        /// <summary>
        /// Match code of this objective.
        /// </summary>
        public string MatchCode { get; }
        /// <summary>
        /// Info string for UI.
        /// </summary>
        public string Info { get; }
        /// <summary>
        /// Constructor.
        /// </summary>
        public ObjectiveItem(byte number, string abbreviation, string matchCode)
        {
            Number = number;
            Abbreviation = abbreviation;
            MatchCode = matchCode;
            Info = $"{abbreviation} ({number})";
        }
    }
}
