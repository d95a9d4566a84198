using System;

namespace Helper
{
    /// <summary>
    /// An unloadable lazy implementation.
    /// </summary>
    /// <typeparam name="T">The type to instantiate.</typeparam>
    public class UnloadableLazy<T>
    {
        private Lazy<T> m_data;
        private readonly object m_sync;
        private readonly Func<T> m_valueFactory;

        /// <summary>
        /// Initializes a new instance of the UnloadableLazy class.
        /// </summary>
        /// <param name="valueFactory">The value factory.</param>
        public UnloadableLazy(Func<T> valueFactory)
        {
            m_sync = new object();
            m_valueFactory = valueFactory;
            // The factory is kept so that Unload can build a fresh Lazy with it.
            m_data = new Lazy<T>(valueFactory);
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public T Value
        {
            get
            {
                // The lock keeps reads from racing with the swap in Unload.
                lock (m_sync)
                {
                    return m_data.Value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the value is created.
        /// </summary>
        public bool IsValueCreated
        {
            get
            {
                lock (m_sync)
                {
                    return this.m_data.IsValueCreated;
                }
            }
        }

        /// <summary>
        /// Force reload of resource on next call
        /// </summary>
        /// <param name="dispose">if true invoke <see cref="IDisposable.Dispose"/></param>
        public void Unload(bool dispose = true)
        {
            lock (m_sync)
            {
                // Value is read only when already created, so unloading never triggers creation.
                if (dispose && m_data.IsValueCreated)
                {
                    var disposable = m_data.Value as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }

                // The next Value access calls the factory again.
                m_data = new Lazy<T>(m_valueFactory);
            }
        }
    }
}
