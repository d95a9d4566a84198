/*
 * Exposes one process-wide RecyclableMemoryStreamManager, created lazily and thread-safely on
 * first access to Instance; the private constructor keeps the wrapper itself from being
 * instantiated.
 */
using System;
using Microsoft.IO;

namespace Helper
{
    public class MemoryStreamManager
    {
        // Singleton lazy implementation
        private static readonly Lazy<RecyclableMemoryStreamManager> m_instance =
            new Lazy<RecyclableMemoryStreamManager>(() => new RecyclableMemoryStreamManager());

        private MemoryStreamManager()
        {
        }

        public static RecyclableMemoryStreamManager Instance => m_instance.Value;
    }
}
