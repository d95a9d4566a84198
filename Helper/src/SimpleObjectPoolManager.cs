/*
 * Keeps one Pool<object> per requested type, created on first use with the type's approximate size
 * and the default cap. GetObject pops a pooled instance or constructs a new one with the
 * parameterless constructor; ReleaseObject pushes the instance back into its type's pool, where it
 * may be disposed and dropped if the pool is full. Clear swaps in an empty dictionary under the
 * lock and empties the old pools outside it.
 */
using System;
using System.Collections.Generic;

namespace Helper
{
    /// <summary>
    /// Simple object pool manager
    /// </summary>
    public sealed class SimpleObjectPoolManager
    {
        private Dictionary<Type, Pool<object>> m_pools;

        private object m_poolLock;

        internal SimpleObjectPoolManager()
        {
            m_pools = new Dictionary<Type, Pool<object>>();
            m_poolLock = new object();
        }

        private Pool<object> GetPool<T>() where T : class, new()
        {
            Pool<object> pool;
            lock (m_poolLock)
            {
                // The dictionary is not thread-safe, so lookup and insertion stay under one lock;
                // two callers asking for a new type still get the same pool.
                if (!m_pools.TryGetValue(typeof(T), out pool))
                {
                    pool = new Pool<object>(SizeHelper.GetApproximateSize(typeof(T)), Pool.DEFAULT_MAX_POOL_SIZE);
                    m_pools.Add(typeof(T), pool);
                }
            }

            return pool;
        }

        public T GetObject<T>() where T : class, new()
        {
            var pool = GetPool<T>();

            if (pool.TryPop(out var obj))
            {
                return obj as T;
            }

            return new T();
        }

        public void ReleaseObject<T>(T obj) where T : class, new()
        {
            var pool = GetPool<T>();
            // The key comes from the static type argument, not the runtime type, so an object
            // released as a base type lands in the base type's pool.
            pool.Push(obj);
        }

        public void Clear()
        {
            Dictionary<Type, Pool<object>> currentPools;

            lock (m_poolLock)
            {
                currentPools = m_pools;
                // Swapping the dictionary keeps the lock short: later callers get fresh pools
                // while the old ones are emptied below.
                m_pools = new Dictionary<Type, Pool<object>>();
            }

            if (currentPools != null)
            {
                foreach (var pool in currentPools.Values)
                {
                    pool.Clear();
                }

                currentPools.Clear();
            }

            currentPools = null;
        }

        public string GetStatistic()
        {
            string res;
            lock (m_poolLock)
            {
                ulong totalSum = 0;

                res = "Statistic SimpleObjectPoolManager:\n";
                foreach (var pool in m_pools)
                {
                    Pool<object> objectPool = pool.Value;
                    // The ulong product keeps size times count from overflowing int; e.g. 64 bytes
                    // times 100000 objects is 6400000 bytes, printed as 6 MB after two integer
                    // divisions by 1024.
                    ulong sum = (ulong)objectPool.ObjectSize * (ulong)objectPool.Count;

                    res +=
                        "Type: " + pool.Key + "(" + objectPool.ObjectSize + "Bytes) / Length: " + objectPool.Count +
                        " / Sum: " + sum / 1024 / 1024 + "MB";
                    // dif is successful pops minus accepted pushes; objects built with new T and
                    // later released make it negative, and both counters stay zero unless DEBUG is
                    // defined.
                    res +=
                        " / get:" + objectPool.GetObjectCount + ", rel:" + objectPool.ReleaseObjectCount + ", dif:" +
                        (objectPool.GetObjectCount - objectPool.ReleaseObjectCount) +
                        "\n";
                    totalSum += sum;
                }

                res += "Total Size: " + totalSum / 1024 / 1024 + "MB\n";
            }

            return res;
        }
    }
}
