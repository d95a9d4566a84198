/*
 * Writes queued messages and exceptions as XML elements under a single root element. Each file is
 * reused until it grows past 5 MiB. GetStreamWriter opens files at IndexedPathName and wraps each
 * one in an XmlWriter. WriteLine and LogException only enqueue entries stamped with the time of
 * the call. WriteItem then writes each entry through that XmlWriter instead of the stream writer
 * it is given. Closing the XmlWriter writes the closing root tag and closes the file.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;

namespace Helper
{
    public sealed class LogFileXML : LogFile
    {
        private XmlWriter m_xmlWriter;

        private StreamWriter m_streamWriter;

        private bool m_disposed;

        public LogFileXML(string path, string name)
            : base(path, name)
        {
            m_xmlWriter = null;
            m_streamWriter = null;
            m_disposed = false;
            StreamWriterItemCheckCount = 10;
        }

        public override string FileExt
        {
            get
            {
                return "xml";
            }

            set
            {
            }
        }

        protected override StreamWriter GetStreamWriter()
        {
            lock (SyncRoot)
            {
                if (m_streamWriter is object)
                {
                    var baseStream = m_streamWriter.BaseStream;
                    // 5 * 1048576 is 5 MiB. Once the file reaches that size, control falls through
                    // and opens another file.
                    if (baseStream is object && baseStream.Position < 5 * 1048576L)
                        return m_streamWriter;
                }

                // If these conditions fail, the old writer is returned, or null if there is none.
                if (!string.IsNullOrEmpty(Path) && Directory.Exists(Path) && Enabled && !m_disposed)
                {
                    string fileName = IndexedPathName;
                    if (File.Exists(fileName))
                    {
                        // When the indexed file already exists, Next is called and the file then
                        // at IndexedPathName is deleted. The method then calls itself again, so
                        // the retry creates a fresh file.
                        Next();
                        string text = IndexedPathName;
                        File.Delete(text);
                        return GetStreamWriter();
                    }
                    m_streamWriter = File.CreateText(fileName);
                    m_streamWriter.AutoFlush = true;

                    // WriteEndDocumentOnClose closes the root element on Close, and CloseOutput
                    // closes the stream writer with it.
                    m_xmlWriter = XmlWriter.Create(m_streamWriter, new XmlWriterSettings()
                    {
                        Indent = true,
                        WriteEndDocumentOnClose = true,
                        CloseOutput = true,
                        ConformanceLevel = ConformanceLevel.Document
                    });
                    // The root element stays open until the XmlWriter is closed.
                    m_xmlWriter.WriteStartElement("root");
                }
                return m_streamWriter;
            }
        }

        protected override void CloseStreamWriter()
        {
            lock (SyncRoot)
            {
                if (m_xmlWriter is object)
                {
                    try
                    {
                        // If the writer was already disposed, the resulting
                        // ObjectDisposedException is swallowed. The fields are cleared either way
                        // before the base class closes.
                        m_xmlWriter.Close();
                        m_xmlWriter.Dispose();
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }

                m_xmlWriter = null;
                m_streamWriter = null;
                base.CloseStreamWriter();
            }
        }

        public void LogException(Exception exc)
        {
            if (exc is object)
            {
                // The time is taken when the call is made, not when the entry is written.
                DateTime time = DateTime.Now;
                var queue = CurrentQueue;
                if (queue is object)
                {
                    lock (queue.SyncRoot)
                    {
                        try
                        {
                            // A failure to enqueue is swallowed without logging, unlike in
                            // WriteLine.
                            queue.Enqueue(new LogXMLItemEntry() { Message = null, Exception = exc, ItemTime = time });
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        public override void WriteLine(string text)
        {
            // Null, empty and whitespace-only text is ignored.
            if (!string.IsNullOrWhiteSpace(text))
            {
                DateTime time = DateTime.Now;
                var queue = CurrentQueue;
                if (queue is object)
                {
                    lock (queue.SyncRoot)
                    {
                        try
                        {
                            queue.Enqueue(new LogXMLItemEntry() { Message = text, Exception = null, ItemTime = time });
                        }
                        catch (Exception ex)
                        {
                            LogInstance.Operation.Error(ex);
                        }
                    }
                }
            }
        }

        protected override void WriteItem(object item, StreamWriter streamWriter)
        {
            // Queued items are cast to LogXMLItemEntry. When no XmlWriter is open, items are
            // dropped.
            if (m_xmlWriter is object && item is object)
            {
                var entry = (LogXMLItemEntry)item;
                // When an entry has an exception, that takes precedence over any message in it.
                if (entry.Exception is object)
                {
                    ExceptionHelper.WriteXml(entry.Exception, m_xmlWriter, entry.ItemTime);
                    m_xmlWriter.Flush();
                }
                else if (!string.IsNullOrEmpty(entry.Message))
                {
                    m_xmlWriter.WriteStartElement("Message");
                    m_xmlWriter.WriteAttributeString("Time", ToDebugViewTimeString(entry.ItemTime));
                    m_xmlWriter.WriteValue(entry.Message);
                    m_xmlWriter.WriteEndElement();
                    // Flushing after each element, together with AutoFlush, sends each entry on to
                    // the file as soon as it is written.
                    m_xmlWriter.Flush();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first. The XmlWriter is disposed only when disposing is
            // true. m_disposed makes repeat calls do nothing and stops GetStreamWriter from
            // opening new files.
            base.Dispose(disposing);
            lock (SyncRoot)
            {
                if (!m_disposed)
                {
                    if (m_xmlWriter is object)
                    {
                        if (disposing)
                            m_xmlWriter.Dispose();
                        m_xmlWriter = null;
                    }
                    m_streamWriter = null;
                    m_disposed = true;
                }
            }
        }

        private struct LogXMLItemEntry
        {
            public string Message;
            public Exception Exception;
            public DateTime ItemTime;
        }
    }
}
