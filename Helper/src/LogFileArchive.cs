/*
 * Writes queued log items into a zip archive. Plain text lines collect in an in-memory buffer and
 * become a single entry when the writer is closed. Bitmaps, streams and files queued through the
 * public methods each become their own Deflate-compressed entry. GetStreamWriter opens the archive
 * when none is open, and CloseStreamWriter writes the buffered text and disposes the archive.
 * WriteItem decides which kind of entry each queued item becomes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;

namespace Helper
{
    public sealed class LogFileArchive : LogFile
    {
        private ZipArchive m_zipArchive;

        private StreamWriter m_logStreamWriter;

        private MemoryStream m_logStream;

        public LogFileArchive(string path, string name)
            : base(path, name)
        {
            m_zipArchive = null;
            // The buffer starts with 4 MiB of capacity and grows as needed. It holds all text
            // written since the archive was opened.
            m_logStream = new MemoryStream(4194304);
            m_logStreamWriter = new StreamWriter(m_logStream);
            StreamWriterItemCheckCount = 10;
        }

        public override string FileExt
        {
            get
            {
                return "zip";
            }

            set
            {
            }
        }

        protected override StreamWriter GetStreamWriter()
        {
            lock (SyncRoot)
            {
                // The archive is opened only when Path names an existing directory. Otherwise the
                // writer is still returned, so text keeps buffering, but WriteStream drops every
                // entry while no archive is open.
                if ((m_zipArchive is null) && !string.IsNullOrEmpty(Path) && Directory.Exists(Path))
                {
                    // FileMode.Create overwrites any file already at IndexedPathName.
                    m_zipArchive = ZipArchive.OpenOnFile(IndexedPathName, FileMode.Create, FileAccess.ReadWrite, FileShare.None, false);
                    // Empties the buffer so a new archive does not start with text left from
                    // before.
                    lock (m_logStreamWriter)
                        m_logStream.SetLength(0L);
                }
                return m_logStreamWriter;
            }
        }

        protected override void CloseStreamWriter()
        {
            lock (SyncRoot)
            {
                // With no archive open, nothing is written and the buffer is not cleared here. It
                // is emptied the next time an archive opens.
                if (m_zipArchive is object)
                {
                    try
                    {
                        m_logStreamWriter.Flush();
                        m_logStream.Position = 0L;
                        // The text entry is named with the base class's FileExt, not "zip".
                        WriteStream(m_logStream, Name + "." + base.FileExt);
                    }
                    catch (Exception ex)
                    {
                        LogInstance.Operation.Error(ex);
                    }
                    // These lines run even when writing the text entry failed, so that text is
                    // lost and the next archive starts empty.
                    m_logStream.Position = 0L;
                    m_logStream.SetLength(0L);
                    m_zipArchive.Dispose();
                    m_zipArchive = null;
                }
            }
        }

        /// <summary>
        /// Only enqueues the stream, so it must stay readable until the writer reaches it. Close is
        /// false, so the caller keeps ownership. Nothing is queued when there is no current queue.
        /// </summary>
        public void LogStream(Stream stream, string fileName)
        {
            try
            {
                if (stream is object && stream.CanRead && !string.IsNullOrEmpty(fileName))
                {
                    var queue = CurrentQueue;
                    if (queue is object)
                    {
                        lock (queue.SyncRoot)
                            queue.Enqueue(new LogItemEntry() { Bitmap = null, Close = false, FileName = fileName, Stream = stream });
                    }
                }
            }
            catch (Exception ex)
            {
                LogInstance.Operation.Error(ex);
            }
        }

        /// <summary>
        /// The file's existence is checked now, but the file is read later, when the item is
        /// written.
        /// </summary>
        public void LogFile(string fileName)
        {
            try
            {
                if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
                {
                    var queue = CurrentQueue;
                    if (queue is object)
                    {
                        lock (queue.SyncRoot)
                            queue.Enqueue(new LogItemEntry() { Bitmap = null, Close = false, FileName = fileName, Stream = null });
                    }
                }
            }
            catch (Exception ex)
            {
                LogInstance.Operation.Error(ex);
            }
        }

        public override void Next()
        {
            // Items already queued are flushed before the base Next runs.
            Flush();
            base.Next();
        }

        /// <summary>
        /// When dispose is true, the bitmap is disposed after its entry is written.
        /// </summary>
        public void LogBitmap(Bitmap bitmap, string fileName, bool dispose)
        {
            try
            {
                var queue = CurrentQueue;
                if (queue is object)
                {
                    lock (queue.SyncRoot)
                        queue.Enqueue(new LogItemEntry() { Bitmap = bitmap, Close = dispose, FileName = fileName, Stream = null });
                }
            }
            catch (Exception ex)
            {
                LogInstance.Operation.Error(ex);
            }
        }

        /// <summary>
        /// Strings go to the base writer and end up in the text buffer. Every other item is treated
        /// as a LogItemEntry, and the first of Bitmap, Stream or FileName that is set decides the
        /// kind of entry.
        /// </summary>
        protected override void WriteItem(object item, StreamWriter streamWriter)
        {
            if (item is object)
            {
                if (item is string)
                    base.WriteItem(item, streamWriter);
                else
                {
                    var entry = (LogItemEntry)item;
                    if (entry.Bitmap is object)
                    {
                        using (var stream = new MemoryStream())
                        {
                            // The image encoding follows the entry name's extension, chosen
                            // through ImageFormatHelper.
                            string ext = System.IO.Path.GetExtension(entry.FileName);
                            var imageFormat = ImageFormatHelper.GetImageFormatFromFileExtension(ext);
                            lock (entry.Bitmap)
                                entry.Bitmap.Save(stream, imageFormat);
                            // Save leaves the position at the end, so the stream is rewound before
                            // it is copied.
                            stream.Position = 0L;
                            WriteStream(stream, entry.FileName);
                        }
                        if (entry.Close)
                            entry.Bitmap.Dispose();
                    }
                    else if (entry.Stream is object)
                    {
                        // The stream is copied from its current position.
                        WriteStream(entry.Stream, entry.FileName);
                        if (entry.Close)
                            entry.Stream.Dispose();
                    }
                    else if (entry.FileName is object)
                    {
                        // The entry is named with the file name only, without directories.
                        using (var fs = File.OpenRead(entry.FileName))
                            WriteStream(fs, System.IO.Path.GetFileName(entry.FileName));
                    }
                }
            }
        }

        private void WriteStream(Stream stream, string fileName)
        {
            // Any entry with a null or unreadable stream or an empty name is skipped without
            // notice.
            if (stream is object && stream.CanRead && !string.IsNullOrEmpty(fileName))
            {
                // Holding SyncRoot here keeps CloseStreamWriter from disposing the archive partway
                // through an entry.
                lock (SyncRoot)
                {
                    if (m_zipArchive is object)
                    {
                        var zipFileInfo = m_zipArchive.AddFile(fileName, ZipArchive.CompressionMethodEnum.Deflated, ZipArchive.DeflateOptionEnum.Normal);
                        using (Stream destination = zipFileInfo.GetStream(FileMode.Open, FileAccess.ReadWrite))
                            stream.CopyTo(destination);
                    }
                }
            }
        }

        private struct LogItemEntry
        {
            public Bitmap Bitmap;
            public Stream Stream;
            public string FileName;
            public bool Close;
        }
    }
}
