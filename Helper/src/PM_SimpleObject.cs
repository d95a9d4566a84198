using System;

namespace Helper
{
    /// <summary>
    /// Singleton for a simple object pool manager
    /// </summary>
    public class PM_SimpleObject
    {
        // Singleton lazy implementation
        private static readonly Lazy<SimpleObjectPoolManager> m_instance = new Lazy<SimpleObjectPoolManager>(() => new SimpleObjectPoolManager());

        /// <summary>
        /// Private so the shared instance is reached only through Instance.
        /// </summary>
        private PM_SimpleObject()
        {
        }

        /// <summary>
        /// Simple object pool manager
        /// </summary>
        public static SimpleObjectPoolManager Instance
        {
            get
            {
                return m_instance.Value;
            }
        }
    }
}
