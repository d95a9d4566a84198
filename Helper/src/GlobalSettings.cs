using System;

namespace Helper
{
    /// <summary>
    /// A singleton instance that is used to setup global settings
    /// e.g. for customer specific sites
    /// </summary>
    public sealed class GlobalSettings
    {
        /// <summary>
        /// lazy initialization of the GlobalSettings instance
        /// </summary>
        private static readonly Lazy<GlobalSettings> s_instance = new Lazy<GlobalSettings>(() => new GlobalSettings());

        /// <summary>
        /// gets the global setting instance
        /// </summary>
        public static GlobalSettings Instance
        {
            get
            {
                // Lazy's default mode creates the instance once, even when the first accesses
                // happen concurrently.
                return s_instance.Value;
            }
        }

        /// <summary>
        /// private member field for demo mode
        /// </summary>
        private Boolean m_demoMode = false;

        /// <summary>
        /// activates the demoMode
        /// </summary>
        /// <param name="demoMode">true to activate the demo mode, false to disable it</param>
        public void ActivateDemoMode(Boolean demoMode = true)
        {
            // The default argument is true, so calling this without an argument turns demo mode
            // on. Pass false to turn it off.
            m_demoMode = demoMode;
        }

        /// <summary>
        /// gets if the demo mode is activated or not
        /// </summary>
        public Boolean IsDemoVersion
        {
            get
            {
                return m_demoMode;
            }
        }

    }
}
