using System;

namespace Helper
{
    /// <summary>
    /// Convenient array pool class with singleton pattern
    /// </summary>
    /// <typeparam name="T">T: struct</typeparam>
    public class PM<T> where T : struct
    {
        // Singleton lazy implementation
        private static readonly Lazy<ArrayPoolManager<T>> m_instance = new Lazy<ArrayPoolManager<T>>(() => new ArrayPoolManager<T>());

        private PM()
        {
        }

        public static ArrayPoolManager<T> Instance
        {
            get
            {
                return m_instance.Value;
            }
        }
    }
}
