/*
 * Provides process-wide logging through static members that all act on one private instance, which
 * holds the enable flags and two log targets: a plain LogFile and an XML exception log. Callers
 * switch a target on with EnableLogfile or EnableExceptionLogfile, which expand the path, create
 * the directory if needed and only then set the target's path, name and Enabled flag.
 * TraceException formats an exception with the padded thread name and priority, writes it to the
 * plain log and passes it to the exception log. Timestamps come from a fixed start time plus a
 * Stopwatch, and disposal stops all logging.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace Helper
{
    public class Logging : IDisposable
    {
        /// <summary>
        /// Only this instance exists, because the constructor is private; every static property and
        /// method reaches state through it.
        /// </summary>
        private static readonly Logging s_instance = new Logging();
        private static readonly DateTime s_startTime = DateTime.Now;
        /// <summary>
        /// GetTime adds this stopwatch's elapsed time to s_startTime. For example, a start of
        /// 10:00:00.000 plus 1.5 s elapsed gives 10:00:01.500.
        /// </summary>
        private static Stopwatch s_stopWatch = Stopwatch.StartNew();

        private bool m_enableConsoleDebug;
        private bool m_enableConsoleWarnings;
        private bool m_enableMemDebug;
        private bool m_disableErrorLogging;
        /// <summary>
        /// Only the flag setters lock on this object.
        /// </summary>
        private object m_logLock;
        private LogFile m_logfile;
        private LogFileXML m_exceptionLogFile;

        private Logging()
        {
            this.m_enableConsoleDebug = false;
            this.m_enableConsoleWarnings = false;
            this.m_enableMemDebug = false;
            this.m_disableErrorLogging = false;
            this.m_logLock = new object();
            // The plain log starts disabled with an empty path and name, while the exception log
            // starts enabled with the same empty values.
            this.m_logfile = new LogFile(string.Empty, string.Empty) { Enabled = false };
            this.m_exceptionLogFile = new LogFileXML(string.Empty, string.Empty) { Enabled = true };
        }

        public static DateTime GetTime()
        {
            return Logging.s_startTime + Logging.s_stopWatch.Elapsed;
        }

        public static double GetElapsedMilliSeconds()
        {
            // ElapsedMilliseconds is a long, so the result is always a whole number of
            // milliseconds.
            return Logging.s_stopWatch.ElapsedMilliseconds;
        }

        private static LogFile LogFile
        {
            get { return Logging.s_instance.m_logfile; }
        }

        private static LogFileXML ExceptionLogFile
        {
            get { return Logging.s_instance.m_exceptionLogFile; }
        }

        public static bool AnyLoggingEnabled
        {
            // Neither the exception log file nor EnableMemDebug counts here.
            get { return Logging.EnableConsoleDebug || Logging.EnableConsoleWarnings || Logging.LogfileEnabled; }
        }

        public static bool EnableConsoleWarnings
        {
            get { return Logging.s_instance.m_enableConsoleWarnings; }
            set
            {
                lock (Logging.s_instance.m_logLock)
                {
                    Logging.s_instance.m_enableConsoleWarnings = value;
                }
            }
        }

        public static bool EnableConsoleDebug
        {
            get { return Logging.s_instance.m_enableConsoleDebug; }
            set
            {
                lock (Logging.s_instance.m_logLock)
                {
                    Logging.s_instance.m_enableConsoleDebug = value;
                }
            }
        }

        public static bool DisableErrorLogging
        {
            get { return Logging.s_instance.m_disableErrorLogging; }
            set
            {
                lock (Logging.s_instance.m_logLock)
                {
                    Logging.s_instance.m_disableErrorLogging = value;
                }
            }
        }

        public static bool EnableMemDebug
        {
            get { return Logging.s_instance.m_enableMemDebug; }
            set
            {
                lock (Logging.s_instance.m_logLock)
                {
                    Logging.s_instance.m_enableMemDebug = value;
                }
            }
        }

        //Enable files
        public static void EnableLogfile(string path, string name)
        {
            // Calling this a second time without DisableLogfile throws. The throw sits outside the
            // try, so it reaches the caller.
            if (LogFile.Enabled)
                throw new InvalidOperationException("Log file already enabled");
            try
            {
                // A null or empty path leaves the log disabled and does nothing else.
                if (!string.IsNullOrEmpty(path))
                {
                    string thepath = PathHelper.ExpandEnvironmentVariables(path, false);
                    if (!System.IO.Directory.Exists(thepath))
                        System.IO.Directory.CreateDirectory(thepath);
                    // The directory is checked again after creation, and the target is enabled
                    // only if it now exists.
                    if (System.IO.Directory.Exists(thepath))
                    {
                        LogFile.Path = thepath;
                        LogFile.Name = name;
                        LogFile.Enabled = true;
                    }
                }
            }
            catch (Exception exception)
            {
                // Without reallyTrace set, TraceException writes nothing, so a failure here leaves
                // the log disabled with no trace.
                TraceException(exception);
            }
        }

        public static void EnableExceptionLogfile(string path, string name)
        {
            try
            {
                if (!string.IsNullOrEmpty(path))
                {
                    string thepath = PathHelper.ExpandEnvironmentVariables(path, false);
                    if (!System.IO.Directory.Exists(thepath))
                        System.IO.Directory.CreateDirectory(thepath);
                    if (System.IO.Directory.Exists(thepath))
                    {
                        // Unlike EnableLogfile, this may be called again. If a path or name was
                        // set before, the log is disabled before they change and is enabled again
                        // afterwards.
                        if (!string.IsNullOrEmpty(ExceptionLogFile.Path) || !string.IsNullOrEmpty(ExceptionLogFile.Name))
                        {
                            ExceptionLogFile.Enabled = false;
                        }
                        ExceptionLogFile.Path = thepath;
                        // A name of "App" becomes "App_Errors".
                        ExceptionLogFile.Name = name + "_Errors";
                        ExceptionLogFile.Enabled = true;
                    }
                }
            }
            catch (Exception exception)
            {
                TraceException(exception);
            }
        }

        //Disable files
        public static void DisableLogfile()
        {
            // Enabled is cleared before Next is called.
            LogFile.Enabled = false;
            LogFile.Next();
        }

        public static void DisableExceptionLogfile()
        {
            ExceptionLogFile.Enabled = false;
            ExceptionLogFile.Next();
        }

        //Get states
        public static bool LogfileEnabled
        {
            get { return LogFile.Enabled; }
        }
        public static string ThreadName
        {
            get
            {
                string name = Thread.CurrentThread.Name;
                if (string.IsNullOrEmpty(name))
                    name = "ID-" + Thread.CurrentThread.ManagedThreadId;
                // The name is padded to the left to 12 characters and cut to 12 if longer. For
                // example, "ID-7" gets eight trailing spaces, and "WorkerThreadPool" becomes
                // "WorkerThread".
                name = string.Format("{0,-12}", name);
                if (name.Length > 12)
                    name = name.Substring(0, 12);
                return name;
            }
        }
        private static string ThreadPrio { get { return Thread.CurrentThread.Priority.ToString(); } }
        private static string ThreadNameAndPrio { get { return ThreadName + " " + ThreadPrio; } }

        public static void TraceException(Exception exe, bool reallyTrace = false)
        {
            if (exe != null && reallyTrace)
            {
                // A null message gives an empty text after the prefix, and MelronoException gets
                // its own label.
                string line = ThreadNameAndPrio + (exe is MelronoException ? " | MelronoException: " : " | Exception: ") + ((exe.Message != null) ? exe.Message : string.Empty);
                string line2 = null;
                // The inner exception's line is built only when the outer message is not null.
                if (exe.Message != null)
                {
                    if (exe.InnerException != null)
                    {
                        line2 = ThreadNameAndPrio + " | Inner:     " + exe.InnerException.Message;
                    }
                }
                lock (Logging.s_instance.m_logLock)
                {
                }
                // Both lines are written while SyncRoot is held, so the inner line follows its
                // outer line directly.
                lock (LogFile.SyncRoot)
                {
                    LogFile.WriteLine(line);
                    if (line2 != null)
                    {
                        LogFile.WriteLine(line2);
                    }
                }
                // The exception log receives the exception object itself, outside the SyncRoot
                // lock.
                ExceptionLogFile.LogException(exe);
            }
        }

        #region IDisposable Support

        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Helper.LogFile names the LogFile class; without the namespace this would resolve
                // to the private static property of the same name. Logging stops whether disposing
                // is true or false, so the finalizer stops it too.
                Helper.LogFile.StopAllLogging();
                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        ~Logging()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // Dispose has already run, so the finalizer does not need to run again.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
