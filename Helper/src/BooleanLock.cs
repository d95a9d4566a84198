/*
 * Flag that reads true while a handle returned by Lock is not yet disposed, for use with using
 * blocks. It only records state and blocks no thread.
 */
using System;

namespace Helper
{
    public sealed class BooleanLock
    {
        public bool Locked { get; private set; }

        public IDisposable Lock()
        {
            return new BlockLock(this);
        }

        private class BlockLock : IDisposable
        {
            private readonly BooleanLock m_parent;

            public BlockLock(BooleanLock parent)
            {
                m_parent = parent;
                // Set on creation, so Locked reads true inside the using block.
                m_parent.Locked = true;
            }

            public void Dispose()
            {
                m_parent.Locked = false;
            }
        }
    }
}
