/*
 * Holds a named list of items whose names are unique and whose Parent points to the collection
 * while they belong to it. Reads and writes of the list happen under a lock on the instance.
 * Change events fire after the lock is released, so handlers run without it. Items and enumeration
 * hand out snapshot copies, so the collection may change while a caller iterates. Dispose empties
 * the collection once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Helper
{
    /// <summary>
    /// A named collection of named items, each item knowing the collection it belongs to. Item
    /// names are unique. Changes are reported through INotifyCollectionChanged.
    /// </summary>
    [Serializable]
    public class TypeCollection<T> : IEnumerable<T>, INotifyPropertyChanged, INotifyCollectionChanged, IDisposable
        where T : class, ICollectionItem<T>
    {
        private List<T> m_items = new List<T>();
        private string m_name;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [field: NonSerialized]
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public TypeCollection(string name)
        {
            m_name = name;
        }

        public string Name
        {
            get { return m_name; }
            set
            {
                if (m_name != value)
                {
                    m_name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// A snapshot of the items; setting it replaces all items and makes this their parent.
        /// </summary>
        public IList<T> Items
        {
            get { lock (this) return m_items.ToList(); }
            set
            {
                lock (this)
                {
                    // A null value empties the collection. ToList copies the caller's list, so
                    // later changes to that list do not reach this collection. Unlike Add, this
                    // path does not check names for duplicates.
                    m_items = value?.ToList() ?? new List<T>();
                    foreach (T item in m_items)
                        item.Parent = this;
                }
                OnCollectionChanged(NotifyCollectionChangedAction.Reset);
            }
        }

        public T this[int index]
        {
            get { lock (this) return m_items[index]; }
        }

        /// <summary>
        /// The item of that name, or null.
        /// </summary>
        public T this[string name]
        {
            // Names compare with ==, which is ordinal and case-sensitive; if duplicates came in
            // through Items, the first one wins.
            get { lock (this) return m_items.FirstOrDefault(item => item.Name == name); }
        }

        public void Add(T item)
        {
            lock (this)
            {
                // Contains(string) re-enters the same lock, which Monitor allows on one thread, so
                // the check and the add are atomic. A duplicate throws before Parent changes.
                if (Contains(item.Name))
                    throw new MelronoException($"An item named '{item.Name}' is already in '{Name}'.");
                item.Parent = this;
                m_items.Add(item);
            }
            OnCollectionChanged(NotifyCollectionChangedAction.Add, new[] { item });
        }

        /// <summary>
        /// Adds a clone of each item.
        /// </summary>
        public void AddCopy(IEnumerable<T> items)
        {
            if (items == null)
                return;
            // Each clone goes through Add, so a clone whose name is already present throws, and
            // the clones added before it stay.
            foreach (T item in items.ToList())
                Add((T)item.Clone());
        }

        public bool Contains(T item)
        {
            // Matches by equality of T, not by name; null gives false.
            lock (this) return item != null && m_items.Contains(item);
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        /// <summary>
        /// Removes every item; with destroy, the items are disposed too.
        /// </summary>
        public void RemoveAll(bool destroy)
        {
            List<T> removed;
            lock (this)
            {
                // The list is swapped under the lock, and the old items are detached and disposed
                // outside it.
                removed = m_items;
                m_items = new List<T>();
            }
            foreach (T item in removed)
            {
                item.Parent = null;
                if (destroy)
                    item.Dispose();
            }
            OnCollectionChanged(NotifyCollectionChangedAction.Reset);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnCollectionChanged(NotifyCollectionChangedAction action)
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(action));
        }

        protected void OnCollectionChanged(NotifyCollectionChangedAction action, IList items)
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(action, items));
        }

        protected void OnCollectionChanged(NotifyCollectionChangedAction action, IList oldItems, IList newItems, int index)
        {
            // The event args constructor takes new items before old ones, so the two are swapped
            // on the way in.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(action, newItems, oldItems, index));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                // Dispose(false) only detaches the items, while Dispose(true) also disposes them;
                // IsDisposed turns any further call into a no-op.
                RemoveAll(disposing);
                IsDisposed = true;
            }
        }
    }
}
