/*
 * Queues log messages from any thread and writes them on a background thread to a ring of up to 50
 * text files named Path\Name_NN.ext, each capped near 5,000,000 bytes, in a tab-separated line
 * layout. WriteLine formats each message and enqueues it into the current queue only while
 * enabled. The writer thread started by StartWriterThread peeks items, writes them through
 * GetStreamWriter (which opens, appends to or rotates files) and dequeues each one once it is
 * written. Flush swaps in a fresh queue and appends it to the old one as a marker, so the writer
 * drains the old queue and then follows the marker to the new one. The object lock guards the
 * setting, writer and thread fields, while each queue's own SyncRoot guards its contents.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Helper
{
    public class LogFile : IDisposable
    {
        /// <summary>
        /// Shared by every instance and waited on by each writer thread; no code here resets it, so
        /// once set by StopAllLogging or after a critical error, every writer thread ends at its
        /// next idle check.
        /// </summary>
        private static ManualResetEvent s_stopAllLogging = new ManualResetEvent(false);
        /// <summary>
        /// Process id, read once and written as a zero-padded field of each line.
        /// </summary>
        private static int s_pid = System.Diagnostics.Process.GetCurrentProcess().Id;
        /// <summary>
        /// Files use indices 0 to 49 before wrapping; the same value 50 also serves as the
        /// millisecond sleep in the flush and stop polling loops.
        /// </summary>
        protected const int MAX_NUM_OF_FILES = 50;
        /// <summary>
        /// A file counts as full past 5,000,000 bytes of stream position or file length.
        /// </summary>
        protected const int MAX_FILE_LENGTH = 1000 * 1000 * 5;
        /// <summary>
        /// Limit on consecutive heartbeat messages written; the same 100 is also the poll count in
        /// Flush and Enabled (100 × 50 ms, about 5 seconds) and the default batch size of the
        /// writer thread.
        /// </summary>
        private const int MAX_TRACE_HEARTBEAT_COUNT = 100;
        private const string DEBUG_VIEW_PP_HEADER = "File Identification Header, DebugView++ Format Version 1";

        /// <summary>
        /// Counts messages that reached the enqueue step of WriteLine, including ones skipped after
        /// an error; shown in the skip notice of the writer thread.
        /// </summary>
        private long m_logEntryIndex;
        private int m_fileIndex;//used to iterate to the next file to write into

        /// <summary>
        /// Current queue of formatted strings; after a Flush its last item is the next queue, used
        /// as a marker. Set to null on dispose.
        /// </summary>
        private System.Collections.Queue m_msgQueue;
        private StreamWriter m_streamWriter;
        private string m_path;
        private string m_name;
        private bool m_enabled;
        private int m_traceHeartBeatCount;
        private string m_fileExt;
        private System.Threading.Thread m_writeQueueToFileThread;
        private System.Threading.ManualResetEvent m_stopEvent;
        // After an error while queueing, this many further messages are skipped.
        private int m_skipUntil;
        /// <summary>
        /// Guards the setting, writer, thread and enabled fields; queue contents are guarded by
        /// each queue's own SyncRoot instead.
        /// </summary>
        private object m_syncRoot;
        private bool m_disposed;

        /// <summary>
        /// Items the writer thread writes with one writer before asking GetStreamWriter again,
        /// which is where size-based rotation is checked.
        /// </summary>
        private int m_streamWriterItemCheckCount;

        /// <summary>
        /// standard constructor
        /// </summary>
        public LogFile(string path, string name)
        {
            // Starts disabled, with the "log" extension and a batch size of 100; nothing is
            // written until Enabled is set.
            m_disposed = false;
            m_syncRoot = new object();

            m_logEntryIndex = 0;
            m_msgQueue = new System.Collections.Queue();
            m_streamWriter = null;
            m_streamWriterItemCheckCount = MAX_TRACE_HEARTBEAT_COUNT;
            m_path = path;
            m_name = name;
            m_enabled = false;
            m_traceHeartBeatCount = 0;
            m_fileExt = "log";

            m_writeQueueToFileThread = null;
            m_stopEvent = new System.Threading.ManualResetEvent(false);

            // Resumes at the file written most recently, so after a restart logging continues in
            // that file, appending while it is under the size limit.
            m_fileIndex = GetIndexOfLatestLogfile();
        }

        public bool Enabled
        {
            get { return m_enabled; }
            set
            {
                // Enabling starts the writer thread; disabling flushes the queue, clears the flag,
                // signals the stop event, waits for the thread and closes the file. These steps
                // run outside the lock because Flush and the stop wait sleep.
                bool changed = false;
                System.Threading.Thread writeQueueToFileThread = null;
                lock (SyncRoot)
                {
                    if (!m_disposed && (m_enabled != value))
                    {
                        // Disabling takes effect only after the flush below.
                        m_enabled |= value; changed = true;
                        // Captured now so the stop wait below works on the thread that existed
                        // before disabling, even after the field is cleared.
                        writeQueueToFileThread = m_writeQueueToFileThread;
                    }
                }
                if (changed)
                {
                    if (value)
                    {
                        // Without a path and name the flag stays on but no thread starts; setting
                        // Path or Name later starts it.
                        if (!string.IsNullOrEmpty(m_path) && !string.IsNullOrEmpty(m_name))
                        {
                            StartWriterThread();
                        }
                    }
                    else
                    {
                        // Flush first, while still enabled, so messages already queued are written
                        // before the writer thread is told to stop.
                        Flush();
                        lock (SyncRoot) { m_enabled = false; }
                        if (writeQueueToFileThread != null && writeQueueToFileThread.IsAlive)
                        {
                            lock (SyncRoot)
                            {
                                // Wakes the writer thread's WaitAny; the thread ends only once its
                                // queue is empty or no writer is available.
                                if (!m_disposed && m_stopEvent != null) m_stopEvent.Set();
                            }
                            // Waits up to 100 sleeps of 50 ms, about 5 seconds, for the thread to
                            // end.
                            for (int i = MAX_TRACE_HEARTBEAT_COUNT; (i > 0) && (writeQueueToFileThread.IsAlive); i--) System.Threading.Thread.Sleep(MAX_NUM_OF_FILES);
                        }
                        // The file is closed after the thread has stopped or the wait ran out.
                        CloseStreamWriter();
                        lock (SyncRoot)
                        {
                            m_writeQueueToFileThread = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a writer thread on the queue current at this moment, which is null unless logging
        /// is enabled. Resetting the stop event first keeps an earlier stop signal from ending the
        /// new thread at once; after dispose nothing is started.
        /// </summary>
        private void StartWriterThread()
        {
            System.Collections.Queue messageQueue = this.CurrentQueue;
            System.Threading.ThreadStart threadStart = () => WriteQueueToFileThread(messageQueue);
            System.Threading.Thread thread = new System.Threading.Thread(threadStart);
            // The writer thread takes the caller's UI culture.
            thread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            lock (SyncRoot)
            {
                thread.Name = "LogtoFile " + this.Name;
                if (!m_disposed && m_stopEvent != null)
                {
                    m_stopEvent.Reset();
                    m_writeQueueToFileThread = thread;
                    m_writeQueueToFileThread.Start();
                }
            }
        }

        /// <summary>
        /// Hands the current queue to the writer thread and waits for it to drain, returning true
        /// when the old queue is empty. New messages go to a fresh queue from the start, so they do
        /// not count toward the wait. If no writer thread is alive, queued messages are discarded
        /// and true is returned; after dispose the queue is null and it returns true at once.
        /// </summary>
        public bool Flush()
        {
            System.Collections.Queue oldMsgQueue, newMsgQueue;
            int count;
            Thread writerThread;
            lock (SyncRoot)
            {
                oldMsgQueue = m_msgQueue;
                m_msgQueue = (oldMsgQueue != null) ? new System.Collections.Queue() : null;
                newMsgQueue = m_msgQueue;
                writerThread = m_writeQueueToFileThread;
            }
            if (oldMsgQueue != null)
            {
                if (writerThread != null && writerThread.IsAlive)
                {
                    lock (oldMsgQueue.SyncRoot)
                    {
                        oldMsgQueue.Enqueue(newMsgQueue);//add a marker at the end which we will search for in WriteQueueToFileThread()
                        count = oldMsgQueue.Count;
                    }
                    // Polls up to 100 times at 50 ms; the count reaches zero only after the writer
                    // has written every item and dequeued the marker, so false means about 5
                    // seconds passed first.
                    for (int i = MAX_TRACE_HEARTBEAT_COUNT; (i > 0) && (count > 0); i--)
                    {
                        System.Threading.Thread.Sleep(MAX_NUM_OF_FILES);
                        lock (oldMsgQueue.SyncRoot) { count = oldMsgQueue.Count; }
                    }
                }
                else
                {
                    // With no thread to write them, the old messages are dropped.
                    lock (oldMsgQueue.SyncRoot) { oldMsgQueue.Clear(); }
                    count = 0;
                }
            }
            else count = 0;
            return (count == 0);
        }

        /// <summary>
        /// thred safe
        /// </summary>
        protected System.Collections.Queue CurrentQueue
        {
            // Returns null while disabled, which is how WriteLine drops messages when logging is
            // off.
            get { lock (SyncRoot) { return m_enabled ? m_msgQueue : null; } }
            set { lock (SyncRoot) { m_msgQueue = value; } }
        }

        /// <summary>
        /// Set's the Stop Event 
        /// </summary>
        public static void StopAllLogging()
        {
            // Stops the writer threads of all instances; each ends when idle.
            s_stopAllLogging.Set();
        }

        public string Path
        {
            get { return m_path; }
            set
            {
                // Purpose: the path can only be changed when logging is not enabled (at least on one thread)
                bool changed = false;
                lock (SyncRoot)
                {
                    if (m_path != value)
                    {
                        // Changing is refused while enabled unless the current path is empty, so a
                        // logger enabled without a path can get one later.
                        if (m_enabled && !string.IsNullOrEmpty(m_path)) throw new System.InvalidOperationException("Path cannot be changed while logging is enabled!");
                        m_path = value;
                        // The file index is looked up again for the new location.
                        m_fileIndex = GetIndexOfLatestLogfile();
                        if (m_enabled && !string.IsNullOrEmpty(m_path) && !string.IsNullOrEmpty(m_name)) changed = true;
                    }
                }
                // Starts the writer thread that Enabled could not start while the path or name was
                // empty.
                if (changed) StartWriterThread();
            }
        }

        public string Name
        {
            get { return m_name; }
            set
            {
                // Purpose: the name can only be changed when logging is not enabled (at least on one thread)
                bool changed = false;
                lock (SyncRoot)
                {
                    if (m_name != value)
                    {
                        // Same rule as Path: refused while enabled unless the current name is
                        // empty.
                        if (m_enabled && !string.IsNullOrEmpty(m_name)) throw new System.InvalidOperationException("Name cannot be changed while logging is enabled!");
                        m_name = value;
                        m_fileIndex = GetIndexOfLatestLogfile();
                        if (m_enabled && !string.IsNullOrEmpty(m_path) && !string.IsNullOrEmpty(m_name)) changed = true;
                    }
                }
                if (changed) StartWriterThread();
            }
        }

        virtual public string FileExt
        {
            get { lock (SyncRoot) return m_fileExt; }
            set
            {
                // Purpose: the file extension can only be changed when logging is not enabled (at least on one thread)
                lock (SyncRoot)
                {
                    if (m_fileExt != value)
                    {
                        // Unlike Path and Name, the extension is refused while enabled even when
                        // it is empty.
                        if (m_enabled) throw new System.InvalidOperationException("File Extension cannot be changed while logging is enabled!");
                        m_fileExt = value;
                    }
                }
            }
        }

        private string GetPathNameFromIndex(int idx)
        {
            lock (SyncRoot)
            {
                // Builds the name with a fixed backslash separator and a two-digit index; e.g.
                // Path "logs", Name "App", index 7 and extension "log" give logs\App_07.log.
                return string.Format("{0}\\{1}_{2:00}.{3}", this.Path, this.Name, idx, this.FileExt);
            }
        }

        /// <summary>
        /// thread safe
        /// </summary>
        public string IndexedPathName
        {
            // Name of the file for the current index, the one GetStreamWriter opens next.
            get { return GetPathNameFromIndex(m_fileIndex); }
        }

        internal object SyncRoot { get { return m_syncRoot; } }

        protected int StreamWriterItemCheckCount
        {
            get { return m_streamWriterItemCheckCount; }
            set { m_streamWriterItemCheckCount = value; }
        }

        public static string ToDebugViewTimeString(System.DateTime time)
        {
            // The slashes are escaped so they stay literal instead of taking the culture's date
            // separator; hours are 24-hour, with milliseconds.
            return time.ToString(@"yyyy\/MM\/dd HH:mm:ss.fff");
        }

        private int GetIndexOfLatestLogfile()
        {
            // Scans indices 0 to 49 and returns the one whose file has the latest last-write time;
            // with no existing file it returns 0, and on equal times the lower index wins because
            // the comparison is strict.
            int result = 0;
            long lastAccessTime = 0;

            for (int idx = 0; idx < MAX_NUM_OF_FILES; idx++)
            {
                string pathName = GetPathNameFromIndex(idx);
                if (File.Exists(pathName))
                {
                    FileInfo info = new FileInfo(pathName);
                    if (lastAccessTime < info.LastWriteTime.ToFileTime())
                    {
                        result = idx;
                        lastAccessTime = info.LastWriteTime.ToFileTime();
                    }
                }
                // Ignore not existing files
            }
            return result;
        }

        /// <summary>
        /// thread safe
        /// </summary>
        protected virtual System.IO.StreamWriter GetStreamWriter()
        {
            // Returns the open writer while its position is under 5,000,000 bytes; otherwise opens
            // the file for the current index, creating it if missing or appending if under the
            // limit. A full file makes it advance with Next, delete whatever file sits at the new
            // index and call itself again, which then creates a fresh file. It returns null when
            // the folder is missing, logging is off or the object is disposed and no writer is
            // open; the writer thread then waits and retries.
            lock (SyncRoot)
            {
                if (m_streamWriter != null)
                {
                    System.IO.Stream stream = m_streamWriter.BaseStream;
                    if ((stream != null) && (stream.Position < MAX_FILE_LENGTH))
                    {
                        return m_streamWriter;
                    }
                }

                if (!string.IsNullOrEmpty(this.Path)
                    && Directory.Exists(this.Path)
                    && m_enabled
                    && !m_disposed)
                {
                    string pathName = IndexedPathName;

                    if (!File.Exists(pathName))
                    {
                        m_streamWriter = File.CreateText(pathName);
                        // Each line is flushed to the file as it is written.
                        m_streamWriter.AutoFlush = true;
                    }
                    else
                    {
                        // An open writer at or past the limit is measured by its position;
                        // otherwise the file length on disk decides.
                        long fileSize = ((m_streamWriter != null) && (m_streamWriter.BaseStream != null)) ? m_streamWriter.BaseStream.Position : new FileInfo(pathName).Length;
                        if (fileSize <= MAX_FILE_LENGTH)
                        {
                            // A writer already open exactly at the limit is kept.
                            if (m_streamWriter == null)
                            {
                                LogInstance.Operation.Trace("LogFile: GetFileStream  '" + pathName + "' exists and size is OK.");
                                m_streamWriter = File.AppendText(pathName);
                                m_streamWriter.AutoFlush = true;
                            }
                        }
                        else
                        {
                            LogInstance.Operation.Trace("LogFile: GetFileStream  '{0}' is full.", this.IndexedPathName);
                            LogInstance.Operation.Trace("Timestamp: '{0}'.", DateTime.Now.ToString("G"));
                            // Rotation: e.g. with App_49 full, the index wraps to 0, App_00 is
                            // deleted and started anew, so the file at the next index is replaced.
                            Next();
                            string f = GetPathNameFromIndex(m_fileIndex);
                            File.Delete(f);
                            // The inner call writes the header and returns, so returning its
                            // result directly avoids a second header.
                            return GetStreamWriter();
                        }
                    }
                }

                // This is how each opened file gets its header line, stamped with
                // DateTime.MinValue so its elapsed-seconds field is 0.
                if (m_streamWriter != null) m_streamWriter.WriteLine(CreateDebugViewLine(DEBUG_VIEW_PP_HEADER, DateTime.MinValue));

                return m_streamWriter;
            }
        }

        protected virtual void CloseStreamWriter()
        {
            lock (SyncRoot)
            {
                if (m_streamWriter != null)
                {
                    // Errors from an already disposed writer are ignored; the field is cleared
                    // either way, so the next GetStreamWriter opens a new one.
                    try { m_streamWriter.Close(); m_streamWriter.Dispose(); }
                    catch (System.ObjectDisposedException) { }
                }
                m_streamWriter = null;
            }
        }

        public void DeleteOldFiles()
        {
            // Deletes the files for indices 0 to 49 under the current path, name and extension;
            // other files are left alone.
            for (int idx = 0; idx < MAX_NUM_OF_FILES; idx++)
            {
                string pathName = GetPathNameFromIndex(idx);
                if (File.Exists(pathName))
                {
                    File.Delete(pathName);
                }
            }
        }

        public void WriteLine(string format, params object[] args)
        {
            // Checks the flag first so no formatting is done while logging is off.
            if (!m_enabled || (format == null)) return;
            WriteLine(string.Format(format, args));
        }

        /// <summary>
        /// thread safe
        /// </summary>
        public virtual void WriteLine(string text)
        {
            bool skip = false;
            // Messages are dropped while disabled; the flag is read here without the lock, and
            // CurrentQueue checks it again below.
            if (!m_enabled || (text == null)) return;
            try
            {
                // Line breaks are removed so each message stays one line in the file.
                if (text.Contains("\r")) text = text.Replace("\r", string.Empty);
                if (text.Contains("\n")) text = text.Replace("\n", string.Empty);
                // Throttles runs of heartbeat messages: with the counter starting at 0, the first
                // 100 in a row are queued, the 101st is replaced by the truncation notice, and
                // later ones are skipped until any other message resets the counter to 0.
                if (text.Contains("Heartbeat Received"))
                {
                    if (m_traceHeartBeatCount < MAX_TRACE_HEARTBEAT_COUNT) m_traceHeartBeatCount++;
                    else
                        if (m_traceHeartBeatCount == MAX_TRACE_HEARTBEAT_COUNT) { m_traceHeartBeatCount++; text = "--- Heart beat truncated ---"; }
                    else skip = true;
                }
                else
                {
                    m_traceHeartBeatCount = 0;
                }
                if (!skip)
                {
                    // The time is taken before waiting for the queue lock.
                    System.DateTime now = Logging.GetTime();
                    System.Collections.Queue msgQueue = this.CurrentQueue;
                    if (msgQueue != null)
                    {
                        lock (msgQueue.SyncRoot)
                        {
                            try
                            {
                                // Trace after an error sets the counter to 1000: the next 999
                                // messages only decrement it, and the 1000th brings it to 0 and is
                                // replaced by the three notice lines, after which normal queueing
                                // resumes.
                                if (m_skipUntil <= 0)
                                {
                                    string deviewViewText = CreateDebugViewLine(text, now);
                                    msgQueue.Enqueue(deviewViewText);
                                }
                                else if (--m_skipUntil <= 0)
                                {
                                    msgQueue.Enqueue("  ------------------------------------------");
                                    msgQueue.Enqueue("  -- Skipped some log entries after error --");
                                    msgQueue.Enqueue("  ------------------------------------------");
                                }
                                // Counts every message handled here, whether queued or skipped.
                                m_logEntryIndex++;
                            }
                            catch (Exception ex)
                            {
                                // A failure while formatting or queueing only starts the skip
                                // window; the logger stays enabled.
                                m_skipUntil = 1000;
                                LogInstance.Operation.Error(ex);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any other failure disables this logger, stops every writer thread through the
                // shared event and reports the error.
                lock (SyncRoot) m_enabled = false;
                s_stopAllLogging.Set();
                MelronoExceptionViewer.ShowExceptionViewer(new MelronoException("A critical error occured while queueing a message to the log file!", ex), null);
            }
        }

        private static string CreateDebugViewLine(string text, System.DateTime time)
        {
            // Elapsed time comes from the global clock at call time, not from the time argument;
            // DateTime.MinValue, used for headers, gives 0.
            double elapsedSecs = (time > DateTime.MinValue) ? (Logging.GetElapsedMilliSeconds() / 1000.0) : 0;
            // Fields are tab-separated with invariant formatting: elapsed seconds to six decimals,
            // timestamp, four-digit process id, thread name and text; e.g. 1234 ms and process 42
            // give 1.234000 and 0042.
            string deviewViewText = string.Format(CultureInfo.InvariantCulture
                , "{0:F6}\t{1}\t{2:0000}\t{3}\t{4}"
                , elapsedSecs
                , ToDebugViewTimeString(time)
                , s_pid
                , Logging.ThreadName
                , text
            );
            return deviewViewText;
        }

        /// <summary>
        /// thread safe
        /// </summary>
        protected void WriteQueueToFileThread(System.Collections.Queue messageQueue)
        {
            // Writer thread loop: drains the queue in batches, following flush markers from queue
            // to queue. When the queue is empty or no writer can be had, it waits up to 50 ms on
            // the global and the instance stop events, and it ends once either is set while it is
            // idle.
            System.Threading.ManualResetEvent[] waitHandles =
                {
                    s_stopAllLogging
                    , m_stopEvent
                };

            bool atWork = true;
            // The thread starts on the queue that was current when it was created (a Flush before
            // the thread runs leaves its marker there) and follows flush markers from there.
            try
            {
                while (atWork)
                {
                    int count;
                    // Set when no writer can be had, e.g. while the folder is missing; the thread
                    // then waits below before it tries again.
                    bool noWriter = false;
                    lock (messageQueue.SyncRoot)
                    {
                        count = messageQueue.Count;
                    }
                    while (count > 0 && !noWriter)
                    {
                        //Purpose: Look for written items 
                        int pendingTraceHeartBeatCount = this.StreamWriterItemCheckCount;
                        // Each batch writes at most StreamWriterItemCheckCount items with one
                        // writer, then fetches the writer again so a full file gets rotated.
                        StreamWriter streamWriter = null;
                        bool written = false;
                        // File errors after at least one item of the batch was written are
                        // swallowed, and the next batch gets a writer again; if nothing was
                        // written they go to the outer handler, which disables logging. An
                        // InvalidOperationException ends the draining loop, and the thread goes on
                        // to the signal check.
                        try
                        {
                            while (pendingTraceHeartBeatCount > 0 && count > 0)
                            {
                                // Try to take an item
                                object item;
                                bool notice = false;
                                // Items are peeked and removed only after writing, so Flush, which
                                // waits for the old queue to empty, returns only once its messages
                                // are written.
                                lock (messageQueue.SyncRoot)
                                {
                                    count = messageQueue.Count;
                                    // Over 1000 waiting items, up to 500 of the oldest are dropped
                                    // and replaced by one notice line; a flush marker met while
                                    // dropping is taken and followed at once, which ends the drop
                                    // early.
                                    if (count > 1000)
                                    {
                                        // Purpose: Prevent that the queue gets huge: skip items after 1000
                                        for (int i = 0; i < 500; i++) { item = messageQueue.Dequeue(); count--; if (item is System.Collections.Queue) { messageQueue = (System.Collections.Queue)item; break; } }
                                        // The notice uses its own layout: entry counter as eight
                                        // digits, timestamp, bracketed process id and text.
                                        string deviewViewText = string.Format(CultureInfo.InvariantCulture
                                            , "{0:00000000}\t{1}\t[{2:0000}]\t{3}"
                                            , m_logEntryIndex
                                            , LogFile.ToDebugViewTimeString(Logging.GetTime())
                                            , s_pid
                                            , " ####### Skipped items from logging queue ########"
                                        );
                                        item = deviewViewText;
                                        notice = true;
                                    }
                                    else if (count > 0) item = messageQueue.Peek();
                                    else item = null;
                                }
                                if (item != null)
                                {
                                    // A queue item is the marker Flush appended: it is removed,
                                    // the thread moves on to the newer queue, and the batch ends.
                                    if (item is System.Collections.Queue)
                                    {
                                        // Reached the end of the queue
                                        lock (messageQueue.SyncRoot) { messageQueue.Dequeue(); }
                                        messageQueue = (System.Collections.Queue)item;
                                        break;
                                    }

                                    // The writer is fetched once per batch, on the first item to
                                    // write.
                                    if (streamWriter == null) streamWriter = GetStreamWriter();
                                    // Without a writer the batch ends, and noWriter sends the
                                    // thread to its timed wait, leaving the item queued for the
                                    // next try.
                                    if (streamWriter != null)
                                    {
                                        WriteItem(item, streamWriter);
                                        written = true;
                                        lock (messageQueue.SyncRoot)
                                        {
                                            // The notice was never queued, so nothing is taken for it.
                                            if (!notice) messageQueue.Dequeue();
                                            count = messageQueue.Count;
                                        }
                                        pendingTraceHeartBeatCount--;
                                    }
                                    else { pendingTraceHeartBeatCount = 0; noWriter = true; }
                                }
                            }
                        }
                        catch (System.ObjectDisposedException)
                        { if (!written) throw; }
                        catch (System.IO.IOException)
                        { if (!written) throw; }
                        catch (System.InvalidOperationException)
                        { break; }

                        lock (messageQueue.SyncRoot)
                        {
                            count = messageQueue.Count;
                        }
                    }//while (count > 0)
                    {
                        // Check signals
                        lock (messageQueue.SyncRoot)
                        {
                            count = messageQueue.Count;
                        }
                        // Waiting happens only when idle or without a writer, so a stop signal set
                        // while items are queued and a file can be written takes effect only after
                        // the queue is empty.
                        if (count == 0 || noWriter)
                        {
                            System.Threading.WaitHandle[] waitHandlesNow = waitHandles;
                            // atWork stays true only if neither event is set within 50 ms.
                            atWork = (System.Threading.WaitHandle.WaitAny(waitHandlesNow, 50) == System.Threading.WaitHandle.WaitTimeout);
                        }
                    }
                }//while (atWork)
            }
            catch (Exception ex)
            {
                // Unhandled failures disable this logger, stop every writer thread and report the
                // error.
                lock (SyncRoot) m_enabled = false;
                s_stopAllLogging.Set();
                MelronoExceptionViewer.ShowExceptionViewer(new MelronoException("A critical error occured while writing to the log file!", ex), null);
            }
            finally
            {
                lock (messageQueue.SyncRoot) 
                {
                    // Whatever is left in the queue the thread ended on is discarded.
                    messageQueue.Clear();
                }
            }
        }

        /// <summary>
        /// thread safe
        /// </summary>
        protected virtual void WriteItem(object item, StreamWriter streamWriter)
        {
            // Writes only string items; anything else is ignored, and derived classes can override
            // this.
            if (streamWriter != null)
            {
                string text = item as string;
                if (text != null)
                {
                    streamWriter.WriteLine(text);
                }
            }
        }

        /// <summary>
        /// iterates to the file to open on the next GetStreamWriter()
        /// thred safe
        /// </summary>
        public virtual void Next()
        {
            // Closes the current file and advances the index, wrapping from 49 to 0; the next
            // GetStreamWriter then appends to a file already at that index if it is under the
            // limit, since only a full file leads to a delete.
            lock (SyncRoot)
            {
                CloseStreamWriter();
                m_fileIndex++;
                if (m_fileIndex >= MAX_NUM_OF_FILES) m_fileIndex = 0;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Disabling first flushes, stops the writer thread and closes the file; it takes the
            // lock itself, so it runs before the lock below.
            Enabled = false;
            lock (SyncRoot)
            {
                // Repeated calls do nothing; afterwards the disposed flag also keeps Enabled and
                // StartWriterThread from acting.
                if (!m_disposed)
                {
                    if (m_streamWriter != null)
                    {
                        m_streamWriter.Close();
                        if (disposing)
                        {
                            m_streamWriter.Dispose();
                        }
                    }
                    if (disposing)
                    {
                        // The stop event is disposed only on explicit disposal; on finalization it
                        // is just dropped.
                        m_stopEvent?.Dispose();
                    }
                    m_msgQueue = null;
                    m_streamWriter = null;
                    m_writeQueueToFileThread = null;
                    m_stopEvent = null;
                    m_disposed = true;
                }
            }
        }

        /// <summary>
        /// Runs Dispose(false), which still disables and flushes.
        /// </summary>
        ~LogFile()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // Disposal is done, so the finalizer need not run.
            GC.SuppressFinalize(this);
        }
    }
}
