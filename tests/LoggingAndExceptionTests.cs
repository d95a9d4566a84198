/*
 * Checks the file loggers, the NLog-backed named loggers, the exception types and their helpers,
 * the range-check exceptions and the pluggable exception viewer. The LogFile facts write into a
 * fresh temp folder and read the produced files back after disposal. A subclass counts
 * GetStreamWriter calls to show that a log waiting for a missing folder retries only a bounded
 * number of times. The NLog fact installs a MemoryTarget configuration and resets it to null
 * before reading. The viewer fact installs a static viewer and clears it in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Helper;
using NLog;
using NLog.Config;
using NLog.Targets;
using Xunit;

namespace Tests
{
    public class LoggingAndExceptionTests
    {
        private static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Counts how often the log asks for a writer; the count may be raised off the test thread,
        /// so it is incremented with Interlocked and read with Volatile.Read.
        /// </summary>
        private class CountingLogFile : LogFile
        {
            public int Calls;
            public CountingLogFile(string path, string name) : base(path, name) { }
            protected override StreamWriter GetStreamWriter()
            {
                System.Threading.Interlocked.Increment(ref Calls);
                return base.GetStreamWriter();
            }
        }

        [Fact]
        public void LogFilesWriteTextAndXml()
        {
            string dir = NewFolder();
            try
            {
                using (var log = new LogFile(dir, "text"))
                {
                    log.Enabled = true;
                    // WriteLine takes a format string with arguments, and line breaks inside a
                    // message are removed, so 'two\r\nlines' is written as 'twolines'.
                    log.WriteLine("value {0}", 42);
                    log.WriteLine("two\r\nlines");
                    // Flush reports success by returning true.
                    Assert.True(log.Flush());
                    log.Enabled = false;
                }
                // The file name ends with the log name, _00 and .log; the part before it is not
                // fixed here, so the match uses EndsWith.
                string text = File.ReadAllText(Directory.GetFiles(dir).Single(f => f.EndsWith("text_00.log")));
                Assert.Contains("value 42", text);
                Assert.Contains("twolines", text);

                // A line queued before any file is open is written when the log is disposed.
                using (var log = new LogFile(dir, "quick"))
                {
                    log.Enabled = true;
                    log.WriteLine("last words");
                }
                Assert.Contains("last words", File.ReadAllText(Directory.GetFiles(dir).Single(f => f.EndsWith("quick_00.log"))));

                // A line queued while the folder is missing waits for it without spinning.
                string later = Path.Combine(dir, "later");
                using (var log = new CountingLogFile(later, "late"))
                {
                    log.Enabled = true;
                    log.WriteLine("waited");
                    System.Threading.Thread.Sleep(500);
                    // With the folder missing, no more than 50 writer requests may happen in half
                    // a second.
                    Assert.InRange(System.Threading.Volatile.Read(ref log.Calls), 0, 50);
                    Directory.CreateDirectory(later);
                    // Once the folder exists, Flush succeeds and the line queued earlier lands in
                    // late_00.log.
                    Assert.True(log.Flush());
                }
                Assert.Contains("waited", File.ReadAllText(Path.Combine(later, "late_00.log")));

                // LogFileXML writes each message inside a Message element of an .xml file, and
                // LogException records the exception's message.
                using (var xml = new LogFileXML(dir, "events"))
                {
                    xml.Enabled = true;
                    xml.WriteLine("started");
                    xml.LogException(new MelronoException("broken"));
                    Assert.True(xml.Flush());
                    xml.Enabled = false;
                }
                string written = File.ReadAllText(Directory.GetFiles(dir).Single(f => f.EndsWith("events_00.xml")));
                Assert.Contains(">started</Message>", written);
                Assert.Contains("broken", written);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void NamedLoggersWriteThroughNLog()
        {
            // The layout joins logger name, level, message and exception with '|', so an empty
            // message shows as '||' and a missing exception leaves a trailing '|'.
            var target = new MemoryTarget { Layout = "${logger}|${level}|${message}|${exception}" };
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(target);
            LogManager.Configuration = config;
            try
            {
                // Logging an exception alone leaves the message empty and puts the exception's
                // text in the last field.
                LogInstance.Operation.Error(new InvalidOperationException("disk gone"));
                // LogComm names its loggers from the given prefix, then '.Comm.', then a suffix
                // such as 'Command'.
                new LogComm("Stage").Command.Info("move");
                // The second argument decides whether a step is logged: with 0, 'scan' is logged
                // exactly once with a 'Time (Delay)' line, and with 60000 nothing about 'slow'
                // appears.
                new TimeMeasure("scan", 0).LogTime("step");
                new TimeMeasure("slow", 60000).LogTime("step");
                // Flush pushes any pending events into the memory target before the configuration
                // is replaced.
                LogManager.Flush();
            }
            finally
            {
                // Closes the target, so no thread writes to its logs while they are read.
                LogManager.Configuration = null;
            }
            Assert.Contains(target.Logs, l => l.StartsWith("Operation|Error||") && l.Contains("disk gone"));
            Assert.Contains("Stage.Comm.Command|Info|move|", target.Logs);
            Assert.Equal("Stage.Comm.CommandHeartbeatAck", new LogComm("Stage").HeartbeatAck.Name);
            Assert.Single(target.Logs, l => l.Contains("Time (Delay): scan: 'step'"));
            Assert.DoesNotContain(target.Logs, l => l.Contains("slow"));
        }

        [Fact]
        public void ExceptionsCarryTheirDetails()
        {
            var inner = new InvalidOperationException("inner");
            // The two-string constructor puts the detail in parentheses after the message, and the
            // exception carries a timestamp in Data under KEY_DATETIME.
            var exc = new MelronoException("outer", "detail", inner);
            Assert.Equal("outer (detail)", exc.Message);
            Assert.True(exc.Data.Contains(MelronoException.KEY_DATETIME));

            var aggregate = new AggregateException(new Exception("a"), new Exception("a"), new Exception("b", new Exception("c")));
            // Wrapping an AggregateException replaces it with an inner exception whose message
            // lists the leaves, each followed by CRLF. The duplicate 'a' collapses to the count
            // prefix '2x  a', and the nested 'c' follows its parent 'b'.
            var wrapped = new MelronoException("failed", aggregate);
            Assert.Equal("2x  a\r\nb\r\nc\r\n", wrapped.InnerException.Message);

            // FlattenException yields the outer exception first, then the combined inner one, then
            // the leaves, starting with 'a'.
            Assert.Equal(new[] { "failed", "2x  a\r\nb\r\nc\r\n", "a" }, wrapped.FlattenException().Select(e => e.Message).Take(3));
            var flat = new AggregateException("x", new Exception("a"), new Exception("b", new Exception("c")));
            // The aggregate's own message comes first, then every nested message in depth-first
            // order, all joined with ', '.
            Assert.Equal(flat.Message + ", a, b, c", ExceptionHelper.FlattenAggregateExceptionMessage(flat));
            // TaskCanceledException counts as a cancellation, but a single exception of another
            // type makes the result false.
            Assert.True(new AggregateException(new OperationCanceledException()).OnlyOperationCanceledExceptions());
            Assert.True(new AggregateException(new OperationCanceledException(), new TaskCanceledException()).OnlyOperationCanceledExceptions());
            Assert.False(new AggregateException(new IOException(), new OperationCanceledException()).OnlyOperationCanceledExceptions());
            // AddHint stores the text in Data under the HINT key.
            exc.AddHint("check the cable");
            Assert.Equal("check the cable", exc.Data[ExceptionHelper.HINT]);
        }

        [Fact]
        public void ValueChecksRefuseValuesOutsideTheirRange()
        {
            // Bounds are inclusive: 10 passes for 0 to 10, while -1 throws.
            SysLongRangeException.RangeCheck("x", 10, 0, 10);
            Assert.Throws<SysLongRangeException>(() => SysLongRangeException.RangeCheck("x", -1, 0, 10));
            // The generic form returns the value converted to T with overflow checking, so 300,
            // though inside 0 to 1000, throws OverflowException rather than the range exception.
            Assert.Equal((byte)200, SysLongRangeException.RangeCheck<byte>("x", 200, 0, 1000));
            Assert.Throws<OverflowException>(() => SysLongRangeException.RangeCheck<byte>("x", 300, 0, 1000));
            Assert.Throws<SysDoubleRangeException>(() => SysDoubleRangeException.RangeCheck("y", 1.5, 0, 1));
            // NaN is not rejected by the double range check.
            SysDoubleRangeException.RangeCheck("y", double.NaN, 0, 1);
            // A value missing from the allowed list throws, and the message lists the allowed
            // values separated by ', ' and ending with a period.
            var invalid = Assert.Throws<SysLongInvalidPosException>(() => SysLongInvalidPosException.ValidPos("pos", 3, new long[] { 1, 2, 4 }));
            Assert.Contains("1, 2, 4.", invalid.Message);
        }

        private class Viewer : IMelronoExceptionViewer
        {
            public Exception Shown;
            public int ViewMelronoException(Exception ex, bool retryCancelButtons, object parent = null)
            {
                Shown = ex;
                return (int)MelronoExceptionViewer.DialogResult.Retry;
            }
        }

        [Fact]
        public void ExceptionViewerShowsTheFirstInnerExceptionOfAnAggregate()
        {
            var viewer = new Viewer();
            MelronoExceptionViewer.ExceptionViewer = viewer;
            try
            {
                // For an AggregateException only the first inner exception reaches the viewer, and
                // the viewer's int comes back as a DialogResult.
                var result = MelronoExceptionViewer.ShowExceptionViewer(new AggregateException(new Exception("first"), new Exception("second")));
                Assert.Equal(MelronoExceptionViewer.DialogResult.Retry, result);
                Assert.Equal("first", viewer.Shown.Message);
            }
            finally
            {
                MelronoExceptionViewer.ExceptionViewer = null;
            }
            // With no viewer installed, the call still returns, giving -1.
            Assert.Equal(-1, (int)MelronoExceptionViewer.ShowExceptionViewer(new Exception("no viewer")));
        }
    }
}
