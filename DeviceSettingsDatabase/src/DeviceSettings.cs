using Helper;
using Helper.Interfaces.Diag;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OfficeOpenXml;

namespace DeviceSettingsDatabase
{
    /// <summary>
    /// Device Settings class.
    /// Parses excel files.
    /// </summary>
    public abstract class DeviceSettings
    {
        /// <summary>
        /// Type code for a LED device-
        /// </summary>
        public const string LED = "LED";
        /// <summary>
        /// Type code for a dichroic device-
        /// </summary>
        public const string DICHRO = "DichroTurret";
        /// <summary>
        /// Type code for a Emission filter device-
        /// </summary>
        public const string EMI_FILTER = "EmiFilterWheel";
        /// <summary>
        /// Generic indicator for an not available width.
        /// </summary>
        public const string NA = "N/A";
        /// <summary>
        /// Generic indicator for an empty device.
        /// </summary>
        public const string EMPTY = "Empty";
        /// <summary>
        /// Excitation filter in a microscope in confocal mode.
        /// </summary>
        public const string EXC_BF = "EXC-BF"; 
        #region MEMBER
        /// <summary>
        /// Expected format of the excel table.
        /// </summary>
        private IReadOnlyList<String> ExpectedHeader = new List<String>()
        {
            "Device",
            "Assembly",
            "Listed Number",
            "Abbreviation",
            "Wavelength[nm]",
            "Full Name",
            "OperationSpectrum",
            "DeviceXML_ID"
        };
        #endregion
        /// <summary>
        /// One tuple per non-empty data row, in sheet order, followed by three placeholder rows
        /// (one per assembly type) keyed byte.MaxValue with every text field "N/A".
        /// </summary>
        internal IEnumerable<(string Device, string Assembly, byte ListedNumber, string Abbreviation, string Wavelength, string FullName, string OperationSpectrum, string DeviceXML_ID)> Rows { get; }
        /// <summary>
        /// Loaded LED Filter Settings.
        /// </summary>
        public IReadOnlyDictionary<byte, LedItem> Leds { get; }
        /// <summary>
        /// Loaded Dichro Filter Settings.
        /// </summary>
        public IReadOnlyDictionary<byte, DichroItem> Dichros { get; }
        /// <summary>
        /// Loaded Emission Filter Settings.
        /// </summary>
        public IReadOnlyDictionary<byte, EmiFilterItem> EmiFilter { get; }
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor.
        /// </summary>
        protected DeviceSettings(string deviceType, byte[] excelResource)
        {
            // The workbook comes from an embedded byte array, so nothing is read from disk, and
            // both the stream and the package are disposed once parsing ends.
            using (var excelStream = new MemoryStream(excelResource))
            using (var package = new ExcelPackage(excelStream))
            {
                // Only this one worksheet is read. With EPPlus on .NET Framework the index is
                // 1-based, so this is the first sheet.
                var ws = package.Workbook.Worksheets[1];

                // The sheet name is logged so that a format failure further down can be traced
                // back to the table that was loaded.
                LogInstance.Operation.Info(ws.Name);

                // Only the first ExpectedHeader.Count cells of row 1 are compared, in column
                // order, so extra columns to the right are accepted. A blank header cell moves
                // later headers out of position and causes a mismatch.
                if (!ws.Cells.Where(c => c.Start.Row == 1).Select(c => c.Text).Take(ExpectedHeader.Count).SequenceEqual(ExpectedHeader))
                    throw new Exception("Excel sheet does not have the expected format.");

                // Merged cells are dropped before grouping by row. Skip(1) removes the header row,
                // and rows whose remaining cells are all null are skipped. A data row with a
                // non-numeric "Listed Number", or a value above 255, makes byte.Parse throw and
                // stops construction.
                Rows = ws.Cells.Where(c => !c.Merge)
                    .GroupBy(c => c.Start.Row)
                    .Skip(1)
                    .Where(r => !r.All(c => c.Value == null))
                    .Select(r => (ws.Cells[r.Key, 1].Text.Trim(),
                                  ws.Cells[r.Key, 2].Text.Trim(),
                                  byte.Parse(ws.Cells[r.Key, 3].Text.Trim()),
                                  ws.Cells[r.Key, 4].Text.Trim(),
                                  ws.Cells[r.Key, 5].Text.Trim(),
                                  ws.Cells[r.Key, 6].Text.Trim(),
                                  ws.Cells[r.Key, 7].Text.Trim(),
                                  ws.Cells[r.Key, 8].Text.Trim()))
                          .Append((deviceType, LED, byte.MaxValue, NA, NA, NA, NA, NA))
                          .Append((deviceType, DICHRO, byte.MaxValue, NA, NA, NA, NA, NA))
                          .Append((deviceType, EMI_FILTER, byte.MaxValue, NA, NA, NA, NA, NA))
                          .ToList();


                // Assembly and Device are compared case-insensitively, so "led" matches LED.
                // ToDictionary throws on a duplicate Listed Number within the same assembly,
                // including a sheet row numbered 255 that clashes with the placeholder.
                Leds = Rows.Where(r => string.Compare(r.Assembly, LED, true) == 0 &&
                                       string.Compare(r.Device, deviceType, true) == 0)
                           .ToDictionary(r => r.ListedNumber, r => new LedItem(r.ListedNumber, r.Abbreviation, r.Wavelength, r.OperationSpectrum, r.DeviceXML_ID));


                // Same filter as for LEDs. Each assembly type gets its own key space, so the same
                // number can appear once for each of LED, dichro and emission.
                Dichros = Rows.Where(r => string.Compare(r.Assembly, DICHRO, true) == 0 &&
                                       string.Compare(r.Device, deviceType, true) == 0)
                           .ToDictionary(r => r.ListedNumber, r => new DichroItem(r.ListedNumber, r.Abbreviation, r.Wavelength, r.FullName, r.OperationSpectrum, r.DeviceXML_ID));

                // Because of the placeholder row appended above, each of the three dictionaries
                // always contains key 255 with "N/A" values.
                EmiFilter = Rows.Where(r => string.Compare(r.Assembly, EMI_FILTER, true) == 0 &&
                                       string.Compare(r.Device, deviceType, true) == 0)
                           .ToDictionary(r => r.ListedNumber, r => new EmiFilterItem(r.ListedNumber, r.Abbreviation, r.Wavelength, r.FullName, r.OperationSpectrum, r.DeviceXML_ID));
            }
        }
        #endregion
    }
    /// <summary>
    /// LED Filter Item.
    /// </summary>
    public class LedItem : IDeviceSettingsItem
    {
        /// <summary>
        /// Number of this Filter. Listed Number.
        /// </summary>
        public byte Number { get; }
        /// <summary>
        /// Abbreviation of this LED Filter.
        /// </summary>
        public string Abbreviation { get; }
        /// <summary>
        /// Wavelength of thie LED filter.
        /// </summary>
        public string Wavelength { get; }
        /// <summary>
        /// Operation Spectrum File Name.
        /// </summary>
        public string OperationSpectrum { get; }
        /// <summary>
        /// Device XML ID, if there is a comparable definition.
        /// </summary>
        public string DeviceXML_ID { get; }
        /// <summary>
        /// Info string for UI.
        /// </summary>
        public string Info { get; }
        /// <summary>
        /// Constructor.
        /// </summary>
        public LedItem(byte number, string abbreviation, string wavelength, string operationSpectrum, string deviceXML_ID)
        {
            Number = number;
            Abbreviation = abbreviation;
            Wavelength = wavelength;
            OperationSpectrum = operationSpectrum;
            DeviceXML_ID = deviceXML_ID;
            Info = $"{abbreviation} ({number})";
        }
        /// <summary>
        /// Return operation spectrum values of this filter.
        /// </summary>
        /// <returns>value sample pair (sample , value)</returns>
        public IEnumerable<(float, float)> GetOperationSpectrumValues()
        {
            // The resource is opened only when this is enumerated. For the "N/A" placeholder the
            // name is passed on to the resource lookup unchanged.
            foreach ((float, float) vals in Semrock.GetOperationSpectrumValues(OperationSpectrum))
                yield return vals;
        }
    }
    /// <summary>
    /// Dichro Filter Item.
    /// </summary>
    public class DichroItem : IDeviceSettingsItem
    {
        /// <summary>
        /// Number of this Filter. Listed Number.
        /// </summary>
        public byte Number { get; }
        /// <summary>
        /// Abbreviation of this Dichro filter.
        /// </summary>
        public string Abbreviation { get; }
        /// <summary>
        /// Wavelength of thie Dichro filter.
        /// </summary>
        public string Wavelength { get; }
        /// <summary>
        /// Full name of this Dichro filter.
        /// </summary>
        public string FullName { get; }
        /// <summary>
        /// Device XML ID of this Dichro filter.
        /// </summary>
        public string DeviceXML_ID { get; }
        /// <summary>
        /// Info string for UI.
        /// </summary>
        public string Info { get; }
        /// <summary>
        /// Operation Spectrum filename of this Dichro filter.
        /// </summary>
        public string OperationSpectrum { get; }
        /// <summary>
        /// Constructor.
        /// </summary>
        public DichroItem(byte number, string abbreviation, string wavelength, string fullName, string operationSpectrum, string deviceXML_ID)
        {
            Number = number;
            Abbreviation = abbreviation;
            Wavelength = wavelength;
            FullName = fullName;
            OperationSpectrum = operationSpectrum;
            DeviceXML_ID = deviceXML_ID;
            Info = $"{abbreviation} ({number})";
        }
        /// <summary>
        /// Return operation spectrum values of this filter.
        /// </summary>
        /// <returns>value sample pair (sample , value)</returns>
        public IEnumerable<(float, float)> GetOperationSpectrumValues()
        {
            // The spectrum is read lazily from the embedded resource named by OperationSpectrum,
            // and each new enumeration reads it again.
            foreach ((float, float) vals in Semrock.GetOperationSpectrumValues(OperationSpectrum))
                yield return vals;
        }
    }
    /// <summary>
    /// Emi Filter Item.
    /// </summary>
    public class EmiFilterItem : IDeviceSettingsItem
    {
        /// <summary>
        /// Number of this Filter. Listed Number.
        /// </summary>
        public byte Number { get; }
        /// <summary>
        /// Abbreviation of this Emi filter.
        /// </summary>
        public string Abbreviation { get; }
        /// <summary>
        /// Wavelength of thie Emi filter.
        /// </summary>
        public string Wavelength { get; }
        /// <summary>
        /// Full name of this Emi filter.
        /// </summary>
        public string FullName { get; }
        /// <summary>
        /// Operation Spectrum filename of this Emi filter.
        /// </summary>
        public string OperationSpectrum { get; }
        /// <summary>
        /// Device XML ID of this Emi filter.
        /// </summary>
        public string DeviceXML_ID { get; }
        /// <summary>
        /// Info string for UI.
        /// </summary>
        public string Info { get; }
        /// <summary>
        /// Construcor.
        /// </summary>
        public EmiFilterItem(byte number, string abbreviation, string wavelength, string fullName, string operationSpectrum, string deviceXML_ID)
        {
            Number = number;
            Abbreviation = abbreviation;
            Wavelength = wavelength;
            FullName = fullName;
            OperationSpectrum = operationSpectrum;
            DeviceXML_ID = deviceXML_ID;
            Info = $"{abbreviation} ({number})";
        }
        /// <summary>
        /// Return operation spectrum values of this filter.
        /// </summary>
        /// <returns>value sample pair (sample , value)</returns>
        public IEnumerable<(float, float)> GetOperationSpectrumValues()
        {
            // The spectrum is read lazily from the embedded resource named by OperationSpectrum,
            // and each new enumeration reads it again.
            foreach ((float, float) vals in Semrock.GetOperationSpectrumValues(OperationSpectrum))
                yield return vals;
        }
    }
}
