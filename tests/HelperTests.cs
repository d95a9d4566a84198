/*
 * Exercises several helper types with xUnit facts: firmware info read from a protocol package,
 * CRC-8 checksums, the zip log archive, the awaitable timer delay, the power-scheme guard and
 * exception messages built from resource strings. Each fact stands alone. The archive fact works
 * in a fresh temp folder that it deletes in a finally block. The power-scheme fact changes the
 * machine's active scheme through PowerManager.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Helper;
using Helper.Comm;
using Helper.Tasks;
using Microsoft.WindowsAPICodePack.ApplicationServices;
using Xunit;

namespace Tests
{
    public class HelperTests
    {
        [Fact]
        public void FirmwareInfoIsReadFromAPackage()
        {
            // With Commands3, the last three bytes map to Pcb 7, build 3 and revision 5, and the
            // 0x82 byte yields IsBootloader true, unlike the Calnotra case below.
            var info = new FirmwareInfo(new Package((byte)ProtocolDef.ProtocolType.Commands3, 0x82, 7, 3, 5));
            Assert.Equal((5, 3), (info.Revision, info.Build));
            Assert.Equal(7, info.Pcb);
            Assert.True(info.IsBootloader);

            // Calnotra swaps revision and build when the revision byte is zero; other protocols drop the type.
            var calnotra = new FirmwareInfo(new Package((byte)ProtocolDef.ProtocolType.Calnotra, 0x82, 1, 5, 0));
            Assert.Equal((5, 0), (calnotra.Revision, calnotra.Build));
            Assert.False(calnotra.IsBootloader);
        }

        [Fact]
        public void Crc8GivesTheStandardCheckValues()
        {
            byte[] data = Encoding.ASCII.GetBytes("x123456789");
            // The 1 passed to Checksum lines up with the Skip(1) below, so both checksums cover
            // only the nine digits after the leading 'x'.
            Assert.Equal(0xBC, CRC8Calc.Instance.Checksum(data, 1));
            byte[] ccitt = CRC8Calc.GenerateTable(CRC8Calc.CRC8_POLY.CRC8_CCITT);
            // Applies the generated table as hash = table[hash ^ b], starting from 0; the asserted
            // 0xF4 shows the CCITT table works this way.
            Assert.Equal(0xF4, data.Skip(1).Aggregate((byte)0, (hash, b) => ccitt[hash ^ b]));
            Assert.Throws<ArgumentNullException>(() => CRC8Calc.Instance.Checksum(null));
        }

        [Fact]
        public void LogFileArchiveWritesAZipWhoseEntriesReadBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            try
            {
                using (var archive = new LogFileArchive(dir, "run"))
                {
                    // Enabled is switched on before writing and off again before disposal, and the
                    // zip is only read once the using block has ended.
                    archive.Enabled = true;
                    archive.WriteLine("first line");
                    archive.LogStream(new MemoryStream(Encoding.UTF8.GetBytes("payload")), "data.txt");
                    archive.Enabled = false;
                }

                // Single asserts that disposal left exactly one zip in the folder; the text lines
                // go to an entry named after the constructor's second argument plus .log, and the
                // stream goes under the name given to LogStream.
                string zip = Directory.GetFiles(dir).Single(f => f.EndsWith(".zip"));
                using (var read = System.IO.Compression.ZipFile.OpenRead(zip))
                {
                    Assert.Equal("payload", new StreamReader(read.GetEntry("data.txt").Open()).ReadToEnd());
                    Assert.Contains("first line", new StreamReader(read.GetEntry("run.log").Open()).ReadToEnd());
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public async Task TimerHelperDelayCompletesAfterTheDelay()
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            // Delay yields a task of bool that resolves true; the 25 ms lower bound leaves slack
            // for timer resolution against the 30 ms asked for.
            Assert.True(await TimerHelper.Delay(30));
            Assert.True(watch.ElapsedMilliseconds >= 25);
            // A zero delay comes back already completed, with no await needed.
            Assert.True(TimerHelper.Delay(0).IsCompleted);
        }

        [Fact]
        public void HighPerformanceRestoresThePreviousScheme()
        {
            PowerManager.PowerPersonality = PowerPersonality.Balanced;
            // Enter(true) switches to high performance for as long as the returned object is not
            // disposed.
            using (HighPerformance.Enter(true))
                Assert.Equal(PowerPersonality.HighPerformance, PowerManager.PowerPersonality);
            Assert.Equal(PowerPersonality.Balanced, PowerManager.PowerPersonality);

            // The scheme read on entering is restored, not the fallback Balanced.
            PowerManager.PowerPersonality = PowerPersonality.HighPerformance;
            HighPerformance.Enter(true).Dispose();
            Assert.Equal(PowerPersonality.HighPerformance, PowerManager.PowerPersonality);
        }

        [Fact]
        public void ResourceStringsFormatIntoMessages()
        {
            // The extension is inserted into the message in parentheses with a leading dot, and
            // 'jpeg' is not a supported extension here.
            var exc = Assert.Throws<MelronoException>(() => ImageFormatHelper.GetImageFormatFromFileExtension("jpeg"));
            Assert.StartsWith("Error getting encoder. Unsupported image format", exc.Message);
            Assert.EndsWith("(.jpeg)", exc.Message);
        }
    }
}
