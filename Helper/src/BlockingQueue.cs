/*
 * Thread-safe FIFO queue whose Dequeue blocks until an item is available. A semaphore counts the
 * queued items, and a lock guards the queue itself.
 */
using System.Threading;
using System.Collections.Generic;

namespace Helper
{
    public class BlockingQueue<T> : System.IDisposable
    {
        private readonly Queue<T> m_queue;
        private Semaphore m_semaphore;

        public BlockingQueue()
        {
            m_queue = new Queue<T>();
            m_semaphore = new Semaphore(0, int.MaxValue);
        }

        public void Enqueue(T item)
        {
            lock(m_queue)
            {
                m_queue.Enqueue(item);
            }

            // Released only after the item is in the queue, so a woken consumer finds an item
            // waiting.
            m_semaphore.Release();
        }

        public T Dequeue()
        {
            // Blocks until a permit exists, and each permit matches one enqueued item.
            m_semaphore.WaitOne();

            lock(m_queue)
            {
                return m_queue.Dequeue();
            }
        }

        public int Count
        {
            get
            {
                lock (m_queue)
                {
                    return m_queue.Count;
                }
            }
        }

        public void Dispose()
        {
            if (m_semaphore != null)
            {
                m_semaphore.Close();
                m_semaphore = null;
            }
        }
    }
}
