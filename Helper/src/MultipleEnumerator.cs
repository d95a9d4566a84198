/*
 * Chains several enumerators into one sequence: enumerators are collected in a list, and the
 * returned enumerator walks each in turn, resetting each before reading it. Once GetEnumerator has
 * been called, the owner is flagged as enumerating and Add throws; the flag is never cleared, so
 * the set of enumerators is fixed from then on. Every enumerator handed out shares the same list
 * and the same inner enumerator objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Helper
{
    /// <summary>
    /// Class implementing IEnumerable that allows caller to add IEnumerators
    /// which will be invoked in turn by the returned enumerator.
    /// </summary>
    public class MultipleEnumerator<T> : IEnumerable<T>
        where T : class
    {
        /// <summary>
        /// Set by the first GetEnumerator call and never reset; read and written only under
        /// m_syncRoot, together with the list.
        /// </summary>
        private bool m_enumerating;
        private List<IEnumerator<T>> m_enumerators;
        private object m_syncRoot;

        /// <summary>
        /// Initializes a new instance of the MultipleEnumerator class.
        /// </summary>
        public MultipleEnumerator()
        {
            m_enumerators = new List<IEnumerator<T>>();
            m_syncRoot = new object();
        }

        public void Add(IEnumerator<T> item)
        {
            lock (m_syncRoot)
            {
                if (m_enumerating)
                    throw new InvalidOperationException("Cannot add enumerator while enumerating.");
                m_enumerators.Add(item);
            }
        }

        #region IEnumerable Members

        public IEnumerator<T> GetEnumerator()
        {
            lock (m_syncRoot)
            {
                m_enumerating = true;
                return new MultipleEnumeratorEnumerator<T>(m_enumerators);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }

    public class MultipleEnumeratorEnumerator<T> : IEnumerator<T>
        where T : class
    {
        private IEnumerable<IEnumerator<T>> m_enumerators;
        private bool m_first;
        /// <summary>
        /// Outer enumerator over the list, whose Current is the inner enumerator being read; it is
        /// null until the first MoveNext.
        /// </summary>
        private IEnumerator<IEnumerator<T>> m_currentEnumerator;

        /// <summary>
        /// Initializes a new instance of the MultipleEnumerator class.
        /// </summary>
        /// <param name="enumerators">IEnumerators to invoke.</param>
        internal MultipleEnumeratorEnumerator(IEnumerable<IEnumerator<T>> enumerators)
        {
            m_enumerators = enumerators;
            m_first = true;
        }

        #region IEnumerator Members

        public T Current
        {
            get
            {
                // Before the first MoveNext there is no outer enumerator yet, so null is returned
                // instead of dereferencing it.
                if (m_first) return null;
                return m_currentEnumerator.Current == null ? null : m_currentEnumerator.Current.Current;
            }
        }

        object IEnumerator.Current => Current;

        public void Dispose()
        {
            m_enumerators = null;
        }

        /// <summary>
        /// The first call starts the outer enumerator; later calls first try to advance the current
        /// inner one. When that is exhausted, the loop moves to the next inner enumerator, resets
        /// it and returns its first item, skipping any that are empty. Example: inners yielding
        /// [a], [], [b] produce a, then b, then false.
        /// </summary>
        public bool MoveNext()
        {
            if (m_first)
            {
                m_first = false;
                m_currentEnumerator = m_enumerators.GetEnumerator();
            }
            else if (m_currentEnumerator.Current?.MoveNext() == true)
                return true;

            while (m_currentEnumerator.MoveNext())
            {
                // Reset lets an inner enumerator that was already read start from its beginning,
                // so each added enumerator must support Reset; one from an iterator block throws
                // NotSupportedException here.
                m_currentEnumerator.Current.Reset();
                if (m_currentEnumerator.Current.MoveNext())
                    return true;
            }

            return false;
        }

        public void Reset()
        {
            // Only the flag is cleared; the next MoveNext restarts the outer enumerator from the
            // list's first entry.
            m_first = true;
        }

        #endregion
    }
}
