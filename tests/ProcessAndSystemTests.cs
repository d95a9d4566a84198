/*
 * Runs external commands through ProcessHelper and CommandLine, checks exit-code handling, the
 * Subversion lookup against a missing repository and the single-instance process check. It then
 * covers temp file cleanup, reading static properties as resources, and parsing USB device IDs.
 * The process fact needs sh, echo and false on the path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Helper;
using Helper.Console;
using Helper.USB;
using Xunit;

namespace Tests
{
    public class ProcessAndSystemTests
    {
        [Fact]
        public async Task ProcessesRunWithTheirOutputAndExitCodes()
        {
            // Over ten runs, both lines must each time be collected, in order, by the time
            // RunAsync completes.
            for (int i = 0; i < 10; i++)
            {
                var lines = new List<string>();
                var info = new ProcessStartInfo("sh", "-c \"echo alpha; echo beta\"") { UseShellExecute = false, RedirectStandardOutput = true };
                // The handler may run off the test thread, so the list is locked, and the null
                // Data that comes when the stream closes is skipped.
                await ProcessHelper.RunAsync(info, null, (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); });
                Assert.Equal(new[] { "alpha", "beta" }, lines);
            }

            var failing = new ProcessStartInfo("false") { UseShellExecute = false };
            // A non-zero exit code throws with the file name and code in the message, unless the
            // second argument accepts the code, as code == 1 does below.
            var exc = await Assert.ThrowsAsync<Exception>(() => ProcessHelper.RunAsync(failing));
            Assert.Equal("false returns error code: 1", exc.Message);
            await ProcessHelper.RunAsync(new ProcessStartInfo("false") { UseShellExecute = false }, code => code == 1);

            Assert.Contains("hi there", CommandLine.ExecuteCommand("echo", "hi there"));
            Assert.Contains("finished with exitcode: 1.", Assert.Throws<Exception>(() => CommandLine.ExecuteCommand("false", null)).Message);
            // A repository that cannot be read yields -3 instead of an exception.
            Assert.Equal(-3, Helper.Subversion.Subversion.GetLatestRevision("file:///no/such/repository"));

            IEnumerable<Process> others = null;
            // Check hands the callback the other processes, and the current one is not among them.
            Helper.ProcessSingletonChecker.ProcessSingletonChecker.Check(p => others = p.ToList());
            Assert.DoesNotContain(others, p => p.Id == Process.GetCurrentProcess().Id);
        }

        private static class Texts
        {
            /// <summary>
            /// GetResource reads a static property by name, even a private one; an unknown name
            /// throws MelronoException.
            /// </summary>
            private static string Greeting => "hello";
        }

        [Fact]
        public void TempFilesSettingsResourcesAndUsbIds()
        {
            string temp = TempFiles.GetTempFilePathWithExtension(".tmp");
            Assert.Equal(".tmp", Path.GetExtension(temp));
            File.WriteAllText(temp, "x");
            TempFiles.Clear();
            Assert.False(File.Exists(temp));

            Assert.Equal("hello", typeof(Texts).GetResource<string>("Greeting"));
            Assert.Throws<MelronoException>(() => typeof(Texts).GetResource<string>("Missing"));

            // VID and PID come from the VID_ and PID_ parts and the serial from the last segment;
            // a bare string is taken as the serial, with empty VID and PID.
            var usb = new UsbDeviceInfo(@"USB\VID_0403&PID_6001\A12345");
            Assert.Equal(("0403", "6001", "A12345"), (usb.VID, usb.PID, usb.SerialNumber));
            var plain = new UsbDeviceInfo("A12345");
            Assert.Equal(("", "", "A12345"), (plain.VID, plain.PID, plain.SerialNumber));
        }
    }
}
