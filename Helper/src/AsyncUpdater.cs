using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Helper
{
    /// <summary>
    /// Can be used to parallelize an update task that originates from another thread than the update method.
    /// Data that should be processed is added with the AddData method on the source thread, while in parallel
    /// the heavy processing tasks are done in the update method from an own task.
    /// </summary>
    public class AsyncUpdater<T> where T : class
    {
        public delegate int AsyncUpdateDelegate(T data);

        public AsyncUpdater(AsyncUpdateDelegate updateDelegate)
        {
            m_queue = new Queue<T>();

            // Defaults: keep only the newest item, no minimum spacing, and wait indefinitely for
            // data.
            m_maxQueueLength = 1;
            m_active = false;
            m_updateEvent = new ManualResetEvent(false);
            m_cancelEvent = new ManualResetEvent(false);
            m_updateTask = null;

            m_updateDelegate = updateDelegate;

            m_minimumInterval = 0;
            m_maximumInterval = -1;
        }

        /// <value> If the update thread is active. </value>
        public bool Active
        {
            get
            {
                lock (m_queue)
                {
                    return m_active;
                }
            }
            set
            {
                Task stopTask = null;

                lock (m_queue)
                {
                    if (m_active != value)
                    {
                        m_active = value;

                        if (value)
                        {
                            m_cancelEvent.Reset();
                            // The worker copies both intervals at startup. That is why the
                            // interval and queue-length setters are ignored while Active is true.
                            m_updateTask = Task.Factory.StartNew(UpdateAction, new object[] { m_updateEvent, m_cancelEvent, this }, TaskCreationOptions.LongRunning);
                        }
                        else
                        {
                            m_queue.Clear();
                            m_updateEvent.Reset();
                            // Pending items are dropped on deactivation; the worker ends when it
                            // next sees the cancel event.
                            m_cancelEvent.Set();

                            // Save task to wait outside of lock
                            stopTask = m_updateTask;
                            m_updateTask = null;
                        }
                    }
                }

                try
                {
                    // The worker is awaited outside the lock because it locks m_queue itself;
                    // waiting inside the lock would deadlock.
                    if (stopTask != null)
                        stopTask.Wait();
                }
                catch (System.Exception exc)
                {
                    LogInstance.Operation.Error(exc);
                }
            }
        }

        /// <value>
        /// Total length of the queue. When a new item gets added while the updater is active and the queue is fully used, the oldest item gets dequeued.
        /// </value>
        public int MaxQueueLength
        {
            get
            {
                lock (m_queue)
                {
                    return m_maxQueueLength;
                }
            }
            set
            {
                lock (m_queue)
                {
                    if (!m_active)
                    {
                        m_maxQueueLength = value;
                        if (m_maxQueueLength < 0)
                            m_maxQueueLength = 0;
                    }
                }
            }
        }

        /// <value>
        /// The minimum amount of milliseconds between two updates.
        /// </value>
        public int MinimumInterval
        {
            get
            {
                lock (m_queue)
                {
                    return m_minimumInterval;
                }
            }
            set
            {
                lock (m_queue)
                {
                    if (!m_active)
                    {
                        m_minimumInterval = value;
                        if (m_minimumInterval < 0)
                            m_minimumInterval = 0;
                    }
                }
            }
        }

        /// <value>
        /// The maximum amount of milliseconds without an update. Should be always greater than m_minimumInterval.
        /// If no data is in the queue for that time, the update delegate is called with null as parameter to let it do some background processing.
        /// 0 = Always update when there is no data in the queue, -1 = wait forever until new data arrives, n = update at least after n milliseconds.
        /// </value>
        public int MaximumInterval
        {
            get
            {
                lock (m_queue)
                {
                    return m_maximumInterval;
                }
            }
            set
            {
                lock (m_queue)
                {
                    if (!m_active)
                    {
                        m_maximumInterval = value;
                        if (m_maximumInterval < -1)
                            m_maximumInterval = -1;
                    }
                }
            }
        }

        public void AddData(T newData)
        {
            lock (m_queue)
            {
                if (m_active)
                {
                    if (m_maxQueueLength > 0)
                    {
                        // Drops the oldest items so that after the enqueue the count equals the
                        // limit. With a limit of 0 the queue is unbounded.
                        while (m_queue.Count > m_maxQueueLength - 1)
                            m_queue.Dequeue();
                    }

                    m_queue.Enqueue(newData);
                    m_updateEvent.Set();
                }
            }
        }

        private static void UpdateAction(object data)
        {
            EventWaitHandle updateEvent = (EventWaitHandle)((object[])data)[0];
            EventWaitHandle quitEvent = (EventWaitHandle)((object[])data)[1];
            AsyncUpdater<T> updater = (AsyncUpdater<T>)((object[])data)[2];

            EventWaitHandle[] events = new EventWaitHandle[2] { quitEvent, updateEvent };
            int minimumInterval = updater.MinimumInterval;
            int maximumInterval = updater.MaximumInterval;
            int lastUpdatedAt = 0;

            // The cancel event is at index 0, so it takes priority when both are set. A timeout
            // returns WaitTimeout, which is nonzero, so the loop runs with null data.
            while (WaitHandle.WaitAny(events, maximumInterval) != 0)
            {
                try
                {
                    T updateData = null;
                    lock (updater.m_queue)
                    {
                        if (updater.m_queue.Count > 0)
                            updateData = updater.m_queue.Dequeue();

                        // The update event stays set while items remain, so the next wait returns
                        // at once.
                        if (updater.m_queue.Count == 0)
                            updateEvent.Reset();
                    }

                    if (updater.m_updateDelegate != null)
                    {
                        var now = System.Environment.TickCount;

                        int delay;
                        // The delegate's return value is taken as a TickCount timestamp. The delay
                        // pads the gap since then up to minimumInterval; "now >= lastUpdatedAt"
                        // skips padding after a TickCount wraparound.
                        if (minimumInterval >= 0 && now >= lastUpdatedAt)
                            delay = minimumInterval - (now - lastUpdatedAt);
                        else
                            delay = 0;

                        if (delay > 0)
                            Task.Delay(delay).Wait();

                        lastUpdatedAt = updater.m_updateDelegate(updateData);
                    }
                }
                catch (System.Exception exc)
                {
                    LogInstance.Operation.Error(exc);
                }
            }
        }

        private Queue<T> m_queue;
        private int m_maxQueueLength;
        private bool m_active;
        private EventWaitHandle m_updateEvent;
        private EventWaitHandle m_cancelEvent;
        private Task m_updateTask;

        private AsyncUpdateDelegate m_updateDelegate;

        private int m_minimumInterval;
        private int m_maximumInterval;
    }
}
