using System;
using System.Collections;
using System.Collections.Generic;

namespace Helper
{
    /// <summary>
    /// Class GroupFilter.
    /// </summary>
    public class GroupFilter : IEnumerable<string>
    {
        /// <summary>
        /// The m filters
        /// </summary>
        private Dictionary<string, Predicate<object>> m_filters;
        /// <summary>
        /// Initializes a new instance of the <see cref="GroupFilter"/> class.
        /// </summary>
        public GroupFilter()
        {
            m_filters = new Dictionary<string, Predicate<object>>();
            // Filter is bound once to InternalFilter, so later SetFilter and RemoveFilter calls
            // take effect through the same delegate without reassigning it.
            Filter = InternalFilter;
        }

        /// <summary>
        /// Internals the filter.
        /// </summary>
        /// <param name="o">The o.</param>
        /// <returns><c>true</c> if every set filter accepts the object, <c>false</c> otherwise.</returns>
        private bool InternalFilter(object o)
        {
            // An object passes only if every non-null filter accepts it; with no filters, or only
            // removed ones, everything passes.
            foreach (Predicate<object> pf in m_filters.Values)
            {
                if(pf != null && !pf(o))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the filter.
        /// </summary>
        /// <value>The filter.</value>
        public Predicate<object> Filter { get; private set; }
        /// <summary>
        /// Sets the filter.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="filter">The filter.</param>
        public void SetFilter(string name, Predicate<object> filter)
        {
            // Setting an existing name replaces that filter; a null filter is stored but ignored
            // when checking.
            m_filters[name] = filter;
        }

        /// <summary>
        /// Removes the filter.
        /// </summary>
        /// <param name="name">The name.</param>
        public void RemoveFilter(string name)
        {
            // The name stays in the dictionary with a null value, so enumeration still yields
            // removed names.
            m_filters[name] = null;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An enumerator that can be used to iterate through the collection.</returns>
        public IEnumerator<string> GetEnumerator()
        {
            return m_filters.Keys.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An <see cref="IEnumerator"></see> object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_filters.Keys.GetEnumerator();
        }
    }
}
