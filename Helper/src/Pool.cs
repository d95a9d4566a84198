/*
 * Keeps reusable objects on a thread-safe stack while tracking an approximate byte total against a
 * cap. Push adds the object's fixed size to the total by compare-and-swap and, when the cap would
 * be exceeded, disposes the object instead of keeping it; TryPop subtracts the size again. An
 * object size of zero or less turns the accounting off, so the pool is then unbounded. The get and
 * release counters change only when DEBUG is defined.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Diagnostics;
using System.Threading;

namespace Helper
{
    /// <summary>
    /// Poll base parent
    /// </summary>
    public abstract class Pool
    {
        /// <summary>
        /// Default max size of stack to avoid memory overflow
        /// </summary>
        public const long DEFAULT_MAX_POOL_SIZE = 262144000;

        /// <summary>
        /// Constructor
        /// </summary>
        protected Pool()
        {
        }
    }

    /// <summary>
    /// Stack implementation for object pool
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Pool<T> : Pool, IEnumerable<T>
    {
        private readonly int m_objectSize;
        /// <summary>
        /// Cap on m_pooledSize in the same units as m_objectSize; with objectSize 1000 and maxSize
        /// 10000, at most ten objects are held.
        /// </summary>
        private readonly long m_maxSize;
        /// <summary>
        /// Sum of m_objectSize over the objects on the stack, changed only through Interlocked
        /// operations.
        /// </summary>
        private long m_pooledSize;
        private long m_getObjectCount;
        private long m_releaseObjectCount;
        ConcurrentStack<T> m_stack;

        public Pool(int objectSize, long maxSize)
        {
            m_stack = new ConcurrentStack<T>();
            m_objectSize = objectSize;
            m_maxSize = maxSize;
            m_pooledSize = 0;
        }

        public int Count => m_stack.Count;

        /// <summary>
        /// Calls to this method and the two below are omitted unless DEBUG is defined, so without
        /// it both counters stay at zero.
        /// </summary>
        [Conditional("DEBUG")]
        private void IncGetObjectCount()
        {
            Interlocked.Increment(ref m_getObjectCount);
        }

        [Conditional("DEBUG")]
        private void IncReleaseObjectCount()
        {
            Interlocked.Increment(ref m_releaseObjectCount);
        }

        [Conditional("DEBUG")]
        private void ResetObjectCounts()
        {
            Interlocked.Exchange(ref m_getObjectCount, 0);
            Interlocked.Exchange(ref m_releaseObjectCount, 0);
        }

        public long GetObjectCount => m_getObjectCount;

        public long ReleaseObjectCount => m_releaseObjectCount;

        public bool TryPop(out T obj)
        {
            bool result = m_stack.TryPop(out obj);
            if (result)
            {
                IncGetObjectCount();
                if (m_objectSize > 0)
                {
                    // Only successful pops give back their size; a failed pop on an empty stack
                    // leaves the total unchanged.
                    Interlocked.Add(ref m_pooledSize, -m_objectSize);
                }
            }

            return result;
        }

        public void Push(T obj)
        {
            if (m_objectSize > 0)
            {
                long old_value, new_value;
                // Retry loop: reads the total, checks the cap, and swaps only if no other thread
                // changed the total meanwhile, so concurrent pushes cannot overshoot the cap
                // together.
                do
                {
                    old_value = m_pooledSize;
                    new_value = old_value + m_objectSize;
                    // An object that would not fit is disposed if disposable and dropped, so the
                    // caller must not use it after Push.
                    if (new_value > m_maxSize)
                    {
                        (obj as IDisposable)?.Dispose();
                        return;
                    }
                }
                while (Interlocked.CompareExchange(ref m_pooledSize,
                    new_value, old_value) != old_value);
            }

            IncReleaseObjectCount();
            m_stack.Push(obj);
        }

        #region IEnumerable Support

        public IEnumerator<T> GetEnumerator()
        {
            return m_stack.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_stack.GetEnumerator();
        }

        #endregion

        public void Clear()
        {
            // Each pooled object that is disposable is disposed, whatever T is declared as.
            if (m_stack != null)
            {
                foreach (var obj in m_stack)
                {
                    (obj as IDisposable)?.Dispose();
                }
            }

            m_stack.Clear();
            // Resetting the total to zero matches the now empty stack, so later pushes again have
            // the full cap.
            Interlocked.Exchange(ref m_pooledSize, 0);
            ResetObjectCounts();
        }

        public int ObjectSize
        {
            get { return m_objectSize; }
        }
    }
}
