using System;
using System.Collections.Generic;
using System.Linq;

namespace Helper
{
    /// <summary>
    /// The array pool manager is a concurrent memory pool for arrays with different lengths.
    /// The generic array type is T. This means, ArrayPoolManager for floats is ArrayPoolManager[float].
    ///
    /// The memory is ordered by the length of the arrays and each pool is able to run thread safe.
    /// </summary>
    /// <typeparam name="T">Defines the generic type of the arrays. T must be a simple class like int, float, etc.</typeparam>
    public sealed class ArrayPoolManager<T>
    {
        /// <summary>
        /// Factor per step count in GetNormSize, looked up with the rounded-up count of 64 or 16384
        /// element steps.
        /// </summary>
        private static int[] s_factors = new int[] { 1, 1, 4, 4, 4, 16, 16, 16,
                                                     16, 16, 16, 16, 16, 16, 16,
                                                     16, 16, 64, 64, 64, 64, 64,
                                                     64, 64, 64, 64, 64, 64, 64,
                                                     64, 64, 64, 64, 64, 64, 64,
                                                     64, 64, 64, 64, 64, 64, 64, 64, 64, 64,
                                                     64, 64, 64, 64, 64, 64, 64, 64, 64, 64,
                                                     64, 64, 64, 64, 64, 64, 64, 64, 256 };
        /// <summary>
        /// One pool per normed array length; access to the dictionary is guarded by m_poolLock.
        /// </summary>
        private Dictionary<int, Pool<T[]>> m_pools;
        private object m_poolLock;

        private const int MIN_SIZE = 16;
        private const uint MIN_MASK = 15;
        private const uint MIN_MASK_INV = 0xFFFFFFF0;

        private const int MB_SIZE = 1048576;
        private const uint MB_MASK = 1048575;
        private const uint MB_MASK_INV = 0xFFF00000;

        private const int MED_SIZE = 4096;
        private const uint MED_MASK = 4095;
        private const uint MED_MASK_INV = 0xFFFFF000;

        private readonly bool m_growToNormSize;

        public ArrayPoolManager()
            : this(true)
        {
        }
        public ArrayPoolManager(bool growToNormSize)
        {
            m_pools = new Dictionary<int, Pool<T[]>>();
            m_poolLock = new object();
            m_growToNormSize = growToNormSize;

        }

        /// <summary>
        /// This methode calculates the norming size in following manner:
        /// is size &lt;= 16, return 16
        /// is size greater than 1 MB, round it up to the next full MB.
        /// otherwise the step is 64 for sizes below 4096 and 16384 above; the number of steps needed for size selects a factor from s_factors (like 1, 4, 16, 64, 256), normsize is factor * step.
        /// </summary>
        private int GetNormSize(int size)
        {
            // Examples: 1000 -> 16 steps of 64 -> factor 16 -> 1024; 5000 -> 1 step of 16384 ->
            // 16384; 1.5 MB elements -> 2 MB.
            if (m_growToNormSize)
            {
                if (size <= MIN_SIZE)
                    return MIN_SIZE;

                uint s = (uint)size;
                uint r = s & MB_MASK_INV;

                // norm for more than 1 MB

                if (r != 0)
                {
                    // Rounds up to whole multiples of 2^20 elements.
                    r = s >> 20;
                    if ((s & MB_MASK) != 0)
                        r++;
                    return (int)r << 20;
                }

                r = s & MED_MASK_INV;
                uint dz;

                if (r != 0)
                    dz = 16384;
                else
                    dz = 64;

                r = s / dz;
                if ((s & (dz - 1)) != 0)
                    r++;
                return (int)(s_factors[r] * dz);
            }

            return size;
        }

        /// <summary>
        /// Retrieves an array from the pool and determines the length regarding to the parameter size.
        /// </summary>
        /// <param name="size">Determines the exact or estimative length of the array. E.g: if the user needs 1000 elements, then the size may be a bit greater
        /// for better pooling performance. Typically is the needed size the next greather 2 power number for a 1000 so 1024.</param>
        /// <returns>Returns an initialized array with default values.</returns>
        public T[] GetObject(int size)
        {
            // A size of zero returns null, not an empty array.
            if (size == 0)
                return null;
            int normSize = GetNormSize(size);
            Pool<T[]> pool = GetPool(normSize);

            // Reused arrays are cleared so the caller always gets default values.
            if (pool.TryPop(out T[] arr))
            {
                Array.Clear(arr, 0, arr.Length);
                return arr;
            }

            return new T[normSize];
        }
        /// <summary>
        /// Retrieve a pool using size as id.
        /// </summary>
        /// <param name="size">Is the ID of the array pool.</param>
        /// <returns></returns>
        private Pool<T[]> GetPool(int size)
        {
            Pool<T[]> pool;
            lock (m_poolLock)
            {
                if (!m_pools.TryGetValue(size, out pool))
                {
                    int elementSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));
                    // The pool is created with its array size in bytes, taken from the marshalled
                    // size of T.
                    pool = new Pool<T[]>(size * elementSize, 262144000L);
                    m_pools.Add(size, pool);
                }

            }
            return pool;
        }

        /// <summary>
        /// Resizes an object/array with will work idenpendently how the object is created/provided.
        /// It can be the result of the <see cref="GetObject(int)"/> or also created by new.
        /// <para> If obj is null, it will get an array with pooled array size.</para>
        /// <para> Small sized arrays will not be cleaned to save performance</para>
        /// </summary>
        /// <param name="obj">The array to resize</param>
        /// <param name="newSize">The new size of the pooled array</param>
        /// <returns>The new size array or the current array if the new size would be smaller than the currently array provides.</returns>
        public T[] ResizeObject(T[] obj, int newSize)
        {
            int normSize = GetNormSize(newSize);

            // When the normed size is not larger, the same array is returned without change.
            if (normSize < obj?.Length || normSize == obj?.Length)
                return obj;
            T[] newObj = GetObject(normSize);
            if (obj != null)
            {
                obj.CopyTo(newObj, 0);

                // If new array is longer cut old values
                if (newObj.Length > obj.Length)
                    Array.Clear(newObj, obj.Length, newObj.Length - obj.Length);
                // The old array goes back to the pool and must not be used by the caller
                // afterwards.
                ReleaseObject(obj);
            }
            return newObj;
        }

        public void ReleaseObject(T[] obj)
        {
            if (obj != null)
            {
                int size = obj.Length;

                // In norm mode, arrays shorter than 16 cannot come from the pool and are not kept.
                if (!m_growToNormSize || size >= MIN_SIZE)
                {
                    Pool<T[]> pool = GetPool(size);
                    pool.Push(obj);
                }
            }
        }

        public void Clear()
        {
            Dictionary<int, Pool<T[]>> tpools;
            lock (m_poolLock)
            {
                // The dictionary is swapped under the lock, so pools are cleared outside it while
                // new requests already use the new dictionary.
                tpools = m_pools;
                m_pools = new Dictionary<int, Pool<T[]>>();
            }
            if (tpools != null)
            {
                foreach (Pool<T[]> pool in tpools.Values)
                {
                    pool.Clear();
                }
                tpools.Clear();
            }
            tpools = null;
        }

        /// <summary>
        /// Implementation for debugging purpose.
        /// Reports the pooling status, size and overall memory consumption.
        /// </summary>
        public string GetStatistic()
        {
            string result;
            lock (m_poolLock)
            {
                int elementSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));
                ulong total = 0;
                ulong sum;
                result = "Statistic ArrayPoolManager: " + typeof(T).ToString() + " (" + elementSize.ToString() + " Bytes)\n";
                foreach (KeyValuePair<int, Pool<T[]>> item in m_pools.OrderBy(item => item.Key))
                {
                    Pool<T[]> pool = item.Value;
                    // Memory per pool is length times pooled count times element size.
                    sum = (((ulong)item.Key) * ((ulong)pool.Count)) * ((ulong)elementSize);
                    result += "Size: " + item.Key.ToString() + " / Length: " + pool.Count.ToString() + " / Sum: " + (sum / MB_SIZE).ToString() + "MB";
                    result += " / get:" + pool.GetObjectCount.ToString() + ", rel:" + pool.ReleaseObjectCount.ToString() + ", dif:" + (pool.GetObjectCount - pool.ReleaseObjectCount).ToString() + "\n";
                    total += sum;
                }
                result += "Total Size: " + (total / MB_SIZE).ToString() + "MB\n";
            }
            return result;
        }
    }
}
