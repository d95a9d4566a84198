/*
 * Monitor lock with a timeout. Lock either enters the monitor or throws LockTimeoutException
 * naming the waiting thread. Disposing the returned struct exits the monitor, so it fits a using
 * block.
 */
using System;
using System.Threading;

public struct TimedLock : IDisposable
{
    public static TimedLock Lock(object o)
    {
        return Lock(o, s_standard);
    }

    public static TimedLock Lock(object o, TimeSpan timeout)
    {
        int threadID = Thread.CurrentThread.ManagedThreadId;
        if(!Monitor.TryEnter(o, timeout))
        {
            throw new LockTimeoutException(threadID);
        }

        return new TimedLock(o, threadID);
    }

    TimedLock(object o, int threadID) { m_target = o; }

    public void Dispose() { Monitor.Exit(m_target); }

    private object m_target;
    /// <summary>
    /// Default wait used by the one-argument Lock overload.
    /// </summary>
    private static TimeSpan s_standard = TimeSpan.FromSeconds(10);
}

public class LockTimeoutException : ApplicationException
{
    public LockTimeoutException(int threadID) :
        base("Timeout waiting for lock in thread " + threadID)
    {}
}
