using System.IO;
using System.Linq;
using System.Text;
using DeviceSettingsDatabase;
using Helper.Comm;
using OfficeOpenXml;
using Xunit;

namespace Tests
{
    public class DeviceSettingsDatabaseTests
    {
        [Fact]
        public void FilterTablesLoadEveryAssemblyWithItsPlaceholder()
        {
            var cv4 = new Cv4Settings();
            // LEDs 0 to 5, plus key 255 (byte.MaxValue) as the placeholder entry.
            Assert.Equal(new byte[] { 0, 1, 2, 3, 4, 5, 255 }, cv4.Leds.Keys.OrderBy(k => k));
            Assert.Equal("405/488/561", cv4.Dichros[0].Wavelength);
            Assert.Equal("Emission 525", cv4.EmiFilter[1].DeviceXML_ID);
            // The placeholder at byte.MaxValue has the NA abbreviation.
            Assert.Equal(DeviceSettings.NA, cv4.EmiFilter[byte.MaxValue].Abbreviation);

            var ny = new NyOneSciSettings();
            Assert.Equal(4, ny.Dichros.Count);
            Assert.Equal("EM-QUAD", ny.EmiFilter[0].Abbreviation);
        }

        [Fact]
        public void ASheetWithAnotherHeaderIsRefused()
        {
            byte[] sheet;
            using (var package = new ExcelPackage())
            {
                var ws = package.Workbook.Worksheets.Add("Wrong");
                ws.Cells[1, 1].Value = "Device";
                ws.Cells[1, 2].Value = "Listed Number";
                sheet = package.GetAsByteArray();
            }
            // A sheet whose header row differs fails with a plain Exception naming the expected
            // format.
            var exc = Assert.Throws<System.Exception>(() => new WrongSettings(sheet));
            Assert.Contains("expected format", exc.Message);
        }

        private class WrongSettings : DeviceSettings
        {
            public WrongSettings(byte[] sheet) : base("CV4", sheet) { }
        }

        [Fact]
        public void OperationSpectrumReadsTheEmbeddedFile()
        {
            var values = new Cv4Settings().Dichros[0].GetOperationSpectrumValues().ToList();
            // 501 points; the first is 300 nm at 0.5.
            Assert.Equal(501, values.Count);
            Assert.Equal((300f, 0.5f), values[0]);
            Assert.True(values.Single(v => v.Item1 == 488f).Item2 > 90f);
        }

        [Fact]
        public void SemrockParsingStartsAfterDataFormatAndRefusesSignsAndExponents()
        {
            // "400\t50" comes before "Data format" and is skipped. A signed or exponent value
            // reads as 0, the blank line is skipped, and the third column is ignored.
            string text = "Title\n400\t50\nData format: nm\tT\n500.5\t12.25\n600\t-3\n700\t1e2\n\n800\t99\textra\n";
            using (var reader = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(text))))
            {
                var values = Semrock.GetValues(reader).ToList();
                Assert.Equal(new[] { (500.5f, 12.25f), (600f, 0f), (700f, 0f), (800f, 99f) }, values);
            }
        }

        [Fact]
        public void InstrumentIdentificationIsKeyedByString4()
        {
            var ids = new InstrumentIdentification().Identifications;
            Assert.Equal(3, ids.Count);
            // Keys are String4 values cast from four-character strings.
            Assert.Equal("NYONE SCI (NY1S)", ids[(String4)"NY1S"].Info);
        }

        [Fact]
        public void ObjectiveTableReadsRowsBelowTheHeaderInRowThree()
        {
            var objectives = new ObjectiveSettings().Objectives;
            // Rows 0 to 2 plus the placeholder 255.
            Assert.Equal(new byte[] { 0, 1, 2, 255 }, objectives.Keys.OrderBy(k => k));
            Assert.Equal("OBJ-10X-0.30", objectives[1].MatchCode);
        }
    }
}
