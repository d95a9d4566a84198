using System;
using System.Diagnostics;

namespace Helper
{
    /// <summary>
    /// easy to use wrapper around the EventLog class.
    /// This class initially tries to delete the eventlog sources and afterwards trie to create a new source
    /// and log. The Maximium Kilobytes is set to 10MB and the overflowPolicy is set to OverwriteOlder
    /// </summary>
    public class EventLogging
    {
        /// <summary>
        /// stores the event log
        /// </summary>
        private EventLog m_eventLog = null;
        /// <summary>
        /// stores the event log source
        /// </summary>
        private string m_source = "";

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="eventSourceName">name of the event source</param>
        public EventLogging(string eventSourceName)
        {
            m_source = eventSourceName;
        }

        /// <summary>
        /// initializes this instance
        /// </summary>
        /// <param name="eventSourceName">source entry with which the log is written</param>
        public void InitLog(string eventSourceName)
        {
            const string evLogName = "Calbezo";
            m_eventLog = new EventLog();
            // The source is deleted and then created again so that it is registered to evLogName
            // even if it was bound to another log before.
            if (EventLog.SourceExists(eventSourceName))
            {
                try
                {
                    EventLog.DeleteEventSource(eventSourceName);
                }
                catch(Exception ex)
                {
                    LogInstance.Operation.Error(ex);
                }
            }
            // This is checked again because a failed delete leaves the source in place, and
            // creation is then skipped.
            if (!EventLog.SourceExists(eventSourceName))
            {
                try
                {
                    EventLog.CreateEventSource(eventSourceName, evLogName);
                }
                catch (Exception ex)
                {
                    LogInstance.Operation.Error(ex);
                    m_eventLog.WriteEntry("Can't create event source. " + ex.Message);
                }
            }
            m_eventLog.Source = eventSourceName;
            m_eventLog.Log = evLogName;
            try
            {
                // 10240 KB is 10 MB. Both settings can fail without sufficient rights. Failures
                // are logged and initialization still completes.
                m_eventLog.MaximumKilobytes = 10240;
                m_eventLog.ModifyOverflowPolicy(OverflowAction.OverwriteOlder, 1);
            }
            catch (Exception ex)
            {
                LogInstance.Operation.Error(ex);
                m_eventLog.WriteEntry("Can't set event log size. " + ex.Message);
            }
        }

        /// <summary>
        /// writes an entry to the event log
        /// </summary>
        /// <param name="msg">message to log</param>
        /// <param name="type">message logging type</param>
        public void Write(string msg, EventLogEntryType type)
        {
            // InitLog runs only on the first write. It assigns m_eventLog before anything can
            // fail, so it is never retried after a failed source creation.
            if (m_eventLog == null)
            {
                InitLog(m_source);
            }
            if (m_eventLog != null)
            {
                m_eventLog.WriteEntry(msg, type); 
            }
        }
    }
}
