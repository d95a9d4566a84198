/*
 * Runs a callback once if Trigger is not called again within the timeout: each Trigger disposes
 * the previous timer and starts a fresh one, pushing the deadline back, and Stop cancels it. The
 * callback runs on a thread-pool timer thread.
 */
using System;
using System.Threading;

namespace Helper
{
    public class WatchDog : IDisposable
    {
        private Timer m_timer;

        private bool m_disposedValue;

        private readonly int m_timeout;

        private readonly Action m_onTimeout;

        public WatchDog(Action onTimeout, int timeout = 100)
        {
            m_onTimeout = onTimeout;
            m_timeout   = timeout;
        }

        public void Trigger()
        {
            m_timer?.Dispose();
            // Due after m_timeout milliseconds, with period -1 so it fires only once.
            m_timer = new Timer(OnTimeout, null, m_timeout, -1);
        }

        public void Stop()
        {
            m_timer?.Dispose();
            m_timer = null;
        }

        private void OnTimeout(object state)
        {
            m_onTimeout();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposedValue)
            {
                if (disposing)
                {
                    m_timer?.Dispose();
                }

                m_disposedValue = true;
            }
        }
        
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
