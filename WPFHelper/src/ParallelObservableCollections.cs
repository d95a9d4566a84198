/*
 * Presents several lists side by side as one read-only list of rows: row i holds the i-th element
 * of each managed list, in the order the lists were added, with null where a list is shorter, and
 * the row count is the length of the longest list. Rows are built fresh on every index access, so
 * nothing is cached between calls. Each change to the set of lists is announced with a Reset. For
 * lists that raise CollectionChanged, the handler turns each change in one list into Add, Remove
 * or Replace events on the rows, along with a PropertyChanged for Count when the row count may
 * have moved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace WPFHelper
{
    /// <summary>
    /// Every member that would change rows directly throws. Rows change only through the managed
    /// lists or through AddCollection, RemoveCollection and Clear.
    /// </summary>
    public class ParallelObservableCollections : IList<IList>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private object m_syncRoot;
        /// <summary>
        /// Each list's position here is its column index in every row, so removing a list moves the
        /// columns of the lists after it down by one.
        /// </summary>
        private List<IList> m_managedLists;

        public ParallelObservableCollections()
        {
            m_syncRoot = new object();
            m_managedLists = new List<IList>();
        }

        #region IList<IList> implementation
        /// <summary>
        /// Recomputed on each read: lists of 3, 5 and 0 items give 5, and no lists give 0.
        /// </summary>
        public int Count
        {
            get { return (m_managedLists.Count > 0 ? m_managedLists.Max(list => list.Count) : 0); }
        }

        public bool IsReadOnly => true;

        /// <summary>
        /// Builds a new row with one slot per managed list, in list order, taking list[index] or
        /// null past that list's end. For example, lists [a, b] and [x, y, z] give [null, z] at
        /// index 2. Each call returns a separate object, so writing into the returned row never
        /// touches the managed lists, and the change handler relies on this to rebuild prior rows.
        /// An index outside 0..Count-1 throws InvalidOperationException.
        /// </summary>
        public IList this[int index]
        {
            get
            {
                if (index < 0 || index >= this.Count)
                {
                    throw new InvalidOperationException();
                }

                ParallelItem mergedItem = new ParallelItem(m_managedLists.Count);

                m_managedLists.ForEach(list => mergedItem.Add(index < list.Count ? list[index] : null));

                return mergedItem;
            }
            set { throw new InvalidOperationException("Cannot change an item in a parallelized collection."); }
        }

        /// <summary>
        /// Searching, like Contains and CopyTo, throws NotImplementedException, while the mutating
        /// members throw InvalidOperationException.
        /// </summary>
        public int IndexOf(IList item)
        {
            throw new NotImplementedException("Cannot find items in a parallelized collection.");
        }

        public void Insert(int index, IList item)
        {
            throw new InvalidOperationException("Cannot insert an item into a parallelized collection.");
        }

        public void RemoveAt(int index)
        {
            throw new InvalidOperationException("Cannot remove an item from a parallelized collection.");
        }

        public void Add(IList item)
        {
            throw new InvalidOperationException("Cannot add an item to a parallelized collection.");
        }

        /// <summary>
        /// Count is read before clearing so that a Count change is reported only when there were
        /// rows. Handlers are detached first so the dropped lists stop feeding events into this
        /// view. Reset is raised even if the view was already empty.
        /// </summary>
        public void Clear()
        {
            int currentCount = this.Count;
            foreach (INotifyCollectionChanged notifyableCollection in m_managedLists.OfType<INotifyCollectionChanged>())
            {
                notifyableCollection.CollectionChanged -= OnManagedListCollectionChanged;
            }
            m_managedLists.Clear();

            if (currentCount != 0)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool Contains(IList item)
        {
            throw new NotImplementedException("Cannot find items in a parallelized collection.");
        }

        public void CopyTo(IList[] array, int arrayIndex)
        {
            throw new NotImplementedException();
        }

        public bool Remove(IList item)
        {
            throw new InvalidOperationException("Cannot remove an item from a parallelized collection.");
        }
        #endregion

        #region IEnumerator and IEnumerator<IList> implementations

        /// <summary>
        /// Walks row indexes with the row count fixed when the enumerator is created. Each Current
        /// read calls the indexer again and so returns a new row. If the lists shrink during
        /// enumeration, Current can hit the indexer's range check and throw.
        /// </summary>
        private class ParallelObservableCollectionsEnumerator : System.Collections.Generic.IEnumerator<IList>
        {
            private int m_current;
            private int m_count;
            ParallelObservableCollections m_source;

            internal ParallelObservableCollectionsEnumerator(ParallelObservableCollections source)
            {
                m_source = source;
                m_current = -1;
                m_count = source.Count;
            }

            public IList Current
            {
                get
                {
                    // Before the first MoveNext, or after the end, Current yields null instead of
                    // throwing.
                    if (m_current < 0 || m_current >= m_count)
                    {
                        return null;
                    }
                    return m_source[m_current];
                }
            }

            object System.Collections.IEnumerator.Current
            {
                get { return Current; }
            }

            public void Dispose()
            {
                m_source = null;
            }

            public bool MoveNext()
            {
                // Increments even past the end, so once it returns false every later call also
                // returns false.
                return ++m_current < m_count;
            }

            public void Reset()
            {
                m_current = -1;
            }
        }

        public IEnumerator<IList> GetEnumerator()
        {
            return new ParallelObservableCollectionsEnumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new ParallelObservableCollectionsEnumerator(this);
        }

        #endregion

        #region INotifyCollectionChanged and INotifyPropertyChanged implementations

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// A null argument is ignored and raises no events. Count is compared before and after the
        /// list joins: adding a 4-item list beside a 6-item one keeps Count at 6, so only Reset
        /// fires. Adding the same list again attaches a second handler and adds a second column.
        /// </summary>
        public void AddCollection(IList newCollection)
        {
            if (newCollection != null)
            {
                if (newCollection is INotifyCollectionChanged notifyableCollection)
                {
                    notifyableCollection.CollectionChanged += OnManagedListCollectionChanged;
                }

                int currentCount = this.Count;
                m_managedLists.Add(newCollection);
                int newCount = this.Count;
                if (currentCount != newCount)
                {
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
                }
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public void RemoveCollection(IList oldCollection)
        {
            // A null or untracked argument passes through: null fails the type test, List.Remove
            // returns false, and a Reset is still raised.
            if (oldCollection is INotifyCollectionChanged notifyableCollection)
            {
                notifyableCollection.CollectionChanged -= OnManagedListCollectionChanged;
            }

            // Removing the longest list raises PropertyChanged, while removing a shorter one
            // raises only Reset. List.Remove drops only the first matching entry.
            int currentCount = this.Count;
            m_managedLists.Remove(oldCollection);
            int newCount = this.Count;
            if (currentCount != newCount)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Row type: an ArrayList, so rows index like IList, with equality by content so that two
        /// separately built rows can compare equal.
        /// </summary>
        private class ParallelItem : ArrayList, IEquatable<object>
        {
            public ParallelItem() : base() { }

            public ParallelItem(int capacity) : base(capacity) { }

            public ParallelItem(ICollection c) : base(c) { }

            /// <summary>
            /// Equal when the base reference test passes, or when the other object is an IList of
            /// the same length whose elements match position by position. Elements are compared
            /// with the object != operator, which compares references, so two separately boxed
            /// equal integers count as different.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (base.Equals(obj))
                    return true;

                if (!(obj is IList otherItem) || otherItem.Count != this.Count)
                    return false;

                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i] != otherItem[i])
                        return false;
                }
                return true;
            }

            public override int GetHashCode()
            {
                // A non-empty row combines its elements' hashes in order, with null counting as 0,
                // so rows holding the same objects hash alike. An empty row falls back to the
                // reference hash.
                if (this.Count > 0)
                {   // using the method from http://stackoverflow.com/a/263416/677735
                    unchecked // Overflow is fine, just wrap
                    {
                        int hash = (int)2166136261;
                        foreach (var item in this)
                            hash = (hash * 16777619) ^ (item != null ? item.GetHashCode() : 0);
                        return hash;
                    }
                }
                else
                {
                    return base.GetHashCode();
                }
            }

        }

        /// <summary>
        /// Runs for each managed list that raises CollectionChanged; sender is that list, and its
        /// position in m_managedLists is the column it fills. Each case reads the rows as they are
        /// after the change, rebuilds each affected row's prior state by writing the sender's old
        /// element into a fresh copy, and raises events whose item lists each hold one row. Only
        /// the first element of NewItems or OldItems is used, so every change is handled as a
        /// single item.
        /// </summary>
        private void OnManagedListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (m_managedLists.Count > 1)
                    {
                        // count is the longest of the other lists. If the sender is now longer
                        // than all of them, only the sender reaches the new last row and Count
                        // grew by one; for example, other lists of length 3 and a sender going
                        // from 3 to 4 items.
                        int count = m_managedLists.Where(list => (list != sender)).Max(list => list.Count);
                        IList managedList = sender as IList;
                        int listIndex = m_managedLists.IndexOf(managedList);
                        if (count < managedList.Count)
                        {
                            // the add item caused Count to change
                            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
                            if (CollectionChanged != null)
                            {
                                // Inserting X at 1 into [A, B, C] gives [A, X, B, C]. Row 3 is
                                // raised as an Add, then rows 1 and 2 are replaced, and their
                                // prior values B and C are read from managedList[i + 1].
                                if (e.NewStartingIndex < managedList.Count - 1)
                                {
                                    // the item wasn't added on the end of the managed list, need to shift all items after the new item by 1 index
                                    ParallelItem oldItem = new ParallelItem();
                                    IList listItem = this[managedList.Count - 1];
                                    oldItem.Add(listItem);
                                    CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, oldItem, managedList.Count - 1));

                                    for (int i = e.NewStartingIndex; i < managedList.Count - 1; i++)
                                    {
                                        ParallelItem newItem = new ParallelItem();
                                        listItem = this[i];
                                        listItem[listIndex] = managedList[i + 1];
                                        newItem.Add(listItem);
                                        oldItem = new ParallelItem();
                                        listItem = this[i];
                                        oldItem.Add(listItem);
                                        // The first list argument is the new-items list. Here it
                                        // is the row read fresh from this[i], and the row holding
                                        // the sender's earlier element goes in the old-items
                                        // position.
                                        CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, oldItem, newItem, i));
                                    }
                                }
                                else
                                {
                                    // item added to the end of the managed list
                                    ParallelItem newItem = new ParallelItem();
                                    IList listItem = this[e.NewStartingIndex];
                                    newItem.Add(listItem);
                                    CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItem, e.NewStartingIndex));
                                }
                            }
                        }
                        else
                        {   // this item wasn't longer than the other managed lists, so it probably was updated by zipping items
                            // The sender is still no longer than another list after the add, so
                            // the row count holds, and every sender slot from the insert point to
                            // its new end is reported as a Replace.
                            if (CollectionChanged != null)
                            {
                                if (e.NewStartingIndex < managedList.Count - 1)
                                {
                                    // Rows past the sender's new end did not change; its last row held null before.
                                    for (int i = e.NewStartingIndex; i < managedList.Count; i++)
                                    {
                                        ParallelItem newItem = new ParallelItem();
                                        IList listItem = this[i];
                                        // The sender's new last row held null before, because the
                                        // list was one item shorter. For example, with other lists
                                        // of length 5 and X inserted at 0 into [A, B], rows 0 to 2
                                        // go from A, B, null to X, A, B.
                                        listItem[listIndex] = i + 1 < managedList.Count ? managedList[i + 1] : null;
                                        newItem.Add(listItem);
                                        ParallelItem oldItem = new ParallelItem();
                                        listItem = this[i];
                                        oldItem.Add(listItem);
                                        CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, oldItem, newItem, i));
                                    }
                                }
                                else
                                {
                                    // Appending to the sender changes only that row, from null in
                                    // the sender's slot to the new element.
                                    ParallelItem oldItem = new ParallelItem();
                                    IList listItem = this[e.NewStartingIndex];
                                    listItem[listIndex] = null;
                                    oldItem.Add(listItem);
                                    ParallelItem newItem = new ParallelItem();
                                    listItem = this[e.NewStartingIndex];
                                    newItem.Add(listItem);
                                    CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem, e.NewStartingIndex));
                                }
                            }
                        }
                    }
                    else
                    {   // There's only 1 managed list
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count))); // adding to the first managed list always causes the Count to change
                        if (CollectionChanged != null)
                        {
                            ParallelItem newItem = new ParallelItem();
                            ParallelItem listItem = new ParallelItem();
                            // With one list, the row is a one-element list built directly from the
                            // added item.
                            listItem.Add(e.NewItems[0]);
                            newItem.Add(listItem);
                            CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItem, e.NewStartingIndex));
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (m_managedLists.Count > 1)
                    {
                        int count = m_managedLists.Where(list => (list != sender)).Max(list => list.Count);
                        IList managedList = sender as IList;
                        int listIndex = m_managedLists.IndexOf(managedList);
                        // Before the removal, the sender held managedList.Count + 1 items. If
                        // every other list has at most managedList.Count items, the old last row
                        // held only the sender's element and disappears, so Count drops by one.
                        if (count < (managedList.Count + 1))    // removing list item created a new longest managed list
                        {
                            // the item removed caused Count to change
                            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
                            if (CollectionChanged != null)
                            {
                                // Removing B at 1 from [A, B, C, D] gives [A, C, D]. Row 3, which
                                // held only D (now at managedList.Count - 1), is raised as a
                                // Remove. Rows 1 and 2 are then replaced, with prior values B (the
                                // removed item) and C (managedList[i - 1]).
                                if (e.OldStartingIndex < managedList.Count)
                                {
                                    // the item wasn't removed from the end of the managed list, need to shift all items after the removed item by -1 index
                                    ParallelItem oldItem = new ParallelItem();
                                    // A vanished row cannot be read through the indexer, which
                                    // rejects indexes at or past Count, so it is filled with nulls
                                    // and only the sender's slot is set.
                                    IList listItem = new ParallelItem(m_managedLists.Count);
                                    m_managedLists.ForEach(list => listItem.Add(null));
                                    listItem[listIndex] = managedList[managedList.Count - 1];
                                    oldItem.Add(listItem);
                                    CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, oldItem, managedList.Count));
                                    for (int i = e.OldStartingIndex; i < managedList.Count; i++)
                                    {
                                        oldItem = new ParallelItem();
                                        listItem = this[i];
                                        if (i == e.OldStartingIndex)
                                        {
                                            listItem[listIndex] = e.OldItems[0];
                                        }
                                        else
                                        {
                                            listItem[listIndex] = managedList[i - 1];
                                        }
                                        oldItem.Add(listItem);
                                        ParallelItem newItem = new ParallelItem();
                                        listItem = this[i];
                                        newItem.Add(listItem);
                                        CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem, i));
                                    }
                                }
                                else
                                {
                                    // item removed from the end of the managed list
                                    ParallelItem oldItem = new ParallelItem();
                                    IList listItem = new ParallelItem(m_managedLists.Count);
                                    m_managedLists.ForEach(list => listItem.Add(null));
                                    // Removal from the end raises only a Remove for that row, with
                                    // every other slot null because every other list was shorter.
                                    listItem[listIndex] = e.OldItems[0];
                                    oldItem.Add(listItem);
                                    CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, oldItem, e.OldStartingIndex));
                                }
                            }
                        }
                        else
                        {   // this item wasn't longer than the other managed lists, so it probably was updated by unzipping items
                            // Another list still reaches the old last row, so no row disappears.
                            // Rows from the removal point through managedList.Count, the index the
                            // sender no longer reaches, are replaced, and that last row now has
                            // null in the sender's slot.
                            if (CollectionChanged != null)
                            {
                                for (int i = e.OldStartingIndex; i <= managedList.Count; i++)
                                {
                                    ParallelItem oldItem = new ParallelItem();
                                    IList listItem = this[i];
                                    if (i == e.OldStartingIndex)
                                    {
                                        listItem[listIndex] = e.OldItems[0];
                                    }
                                    else
                                    {
                                        listItem[listIndex] = managedList[i - 1];
                                    }
                                    oldItem.Add(listItem);
                                    ParallelItem newItem = new ParallelItem();
                                    listItem = this[i];
                                    newItem.Add(listItem);
                                    CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem, i));     // unzipping list items is processed like a NotifyCollectionChangedType.Replace
                                }
                            }
                        }
                    }
                    else
                    {   // Only 1 managed list being tracked
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));   // removing from the first managed list always causes the Count to change
                        if (CollectionChanged != null)
                        {   // Treat each event as if it is the largest managed list
                            ParallelItem oldItem = new ParallelItem();
                            ParallelItem listItem = new ParallelItem();
                            // With one list, the removed row no longer exists to read, so it is
                            // rebuilt from the removed item alone.
                            listItem.Add(e.OldItems[0]);
                            oldItem.Add(listItem);
                            CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, oldItem, e.OldStartingIndex));
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    if (CollectionChanged != null)   // replacing an item in a managed list will never cause the Count to change
                    {
                        IList managedList = sender as IList;
                        int listIndex = m_managedLists.IndexOf(managedList);
                        ParallelItem oldItem = new ParallelItem();
                        // The prior row is read at the old index with the outgoing element put
                        // back. The current row is read at the new index, and one Replace is
                        // raised at NewStartingIndex.
                        IList listItem = this[e.OldStartingIndex];
                        listItem[listIndex] = e.OldItems[0];
                        oldItem.Add(listItem);
                        ParallelItem newItem = new ParallelItem();
                        listItem = this[e.NewStartingIndex];
                        listItem[listIndex] = e.NewItems[0];
                        newItem.Add(listItem);
                        CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem, e.NewStartingIndex));
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    if (CollectionChanged != null) // moving an item in a managed list will never cause the Count to change
                    {
                        // shift all enumerated items between the old index and the new index by the same shift amount as the index change
                        IList managedList = sender as IList;
                        int listIndex = m_managedLists.IndexOf(managedList);
                        // A move changes the sender's element only in rows between the two
                        // indexes, inclusive, so each of those rows gets one Replace.
                        int startShiftIndex = Math.Min(e.OldStartingIndex, e.NewStartingIndex);
                        int endShiftIndex = Math.Max(e.OldStartingIndex, e.NewStartingIndex);
                        bool increaseIndexes = e.OldStartingIndex < e.NewStartingIndex;
                        // Moving from 1 to 3 in [A, B, C, D] gives [A, C, D, B]. Rows 1 to 3
                        // rebuild their prior values from managedList[3], [1] and [2], which are
                        // B, C and D, the order before the move.
                        for (int i = startShiftIndex; i <= endShiftIndex; i++)
                        {
                            ParallelItem oldItem = new ParallelItem();
                            IList listItem = this[i];
                            if (increaseIndexes)
                            {
                                // new index is increased by 1, shift item up in index by 1 on enumerator 
                                if (i != e.OldStartingIndex)
                                {
                                    listItem[listIndex] = managedList[i - 1];
                                }
                                else
                                {
                                    listItem[listIndex] = managedList[e.NewStartingIndex];
                                }
                            }
                            else
                            {
                                // new index is decreased by 1, shift item down in index by 1 on enumerator
                                if (i != e.OldStartingIndex)
                                {
                                    listItem[listIndex] = managedList[i + 1];
                                }
                                else
                                {
                                    listItem[listIndex] = managedList[e.NewStartingIndex];
                                }
                            }
                            oldItem.Add(listItem);
                            ParallelItem newItem = new ParallelItem();
                            listItem = this[i];
                            newItem.Add(listItem);
                            CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem, i));
                        }
                    }
                    break;
                // Reset tells listeners to reread every row, so no per-row reconstruction is
                // needed here.
                case NotifyCollectionChangedAction.Reset:
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));   // resetting the managed list always causes the Count to change
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                    break;

            }
        }
    }
}
