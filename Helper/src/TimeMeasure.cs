using System.Diagnostics;

namespace Helper
{
    /// <summary>
    /// Messure time for performace analysis 
    /// </summary>
    public class TimeMeasure
    {
        /// <summary>
        /// Messure time between logging
        /// </summary>
        Stopwatch m_stopWatch;

        /// <summary>
        /// Messure total time
        /// </summary>
        Stopwatch m_stopWatchTotal;

        /// <summary>
        /// Log label in front of log entry
        /// </summary>
        readonly string m_label;

        /// <summary>
        /// Log entry only, if delay is greater than mind delay
        /// </summary>
        readonly long m_minDelay;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="label">Log label in front of log entry</param>
        /// <param name="minDelay">Log entry only, if delay is greater than mind delay</param>
        public TimeMeasure(string label, long minDelay)
        {
            // Both stopwatches start together, so the first delay and the total time share the
            // same origin.
            m_stopWatch = Stopwatch.StartNew();
            m_stopWatchTotal = Stopwatch.StartNew();

            m_label = label;
            m_minDelay = minDelay;
        }

        /// <summary>
        /// Log time measure (Delay since last measure)
        /// </summary>
        /// <param name="msg">log message file</param>
        public void LogTime(string msg)
        {
            // Read the delay before restarting, so each call measures the span since the previous
            // call or since construction.
            var delay = m_stopWatch.ElapsedMilliseconds;
            m_stopWatch.Restart();
            // The total stopwatch is never restarted; it always reports time since construction.
            var totalMs = m_stopWatchTotal.ElapsedMilliseconds;

            // A delay equal to the minimum is still logged; a minimum of zero logs every call.
            if (delay >= m_minDelay)
                LogInstance.Operation.Trace($"Time (Delay): {m_label}: '{msg}'  Delay:'{delay}' ms.  From start: {totalMs}");
        }

        /// <summary>
        /// Log time messure (Delay since last messure) 
        /// </summary>
        public void LogTime()
        {
            // Same restart rule as the overload above, without the total time.
            var delay = m_stopWatch.ElapsedMilliseconds;
            m_stopWatch.Restart();
            if (delay >= m_minDelay)
                LogInstance.Operation.Trace($"Delay: {m_label}: '{delay}' ms.");
        }
    }
}
