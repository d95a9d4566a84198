using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Helper
{
    /// <summary>
    /// Allows collection to be inspected within activities that suspend notifications. (e.g.: Storyboard activities)
    /// Allows notifications of items that implement INotifyCollectionChanged.
    /// </summary>
    public class AdvancedObservableCollection<T> : ObservableCollection<T> where T : INotifyPropertyChanged
    {
        public AdvancedObservableCollection() : base() { }

        private bool m_suppressNotification = false;
        private bool m_suppressedChange = false;

        /// <summary>
        /// Suppresses all notifications before bulk processing.
        /// After the operation EndBulkMode() has to be called to restore notifications and perform a collection update.
        /// </summary>
        public void BeginBulkMode()
        {
            this.m_suppressNotification = true;
        }

        /// <summary>
        /// Restores notification and triggers reset of collection, if notifications were blocked during bulk processing.
        /// </summary>
        public void EndBulkMode()
        {
            this.m_suppressNotification = false;

            // If an update was called during bulk mode -> reflect collection change.
            if (m_suppressedChange)
                this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

            this.m_suppressedChange = false;
        }

        // When items in the collection change WPF should be updated without changing the collection itself (happens sometimes when a single notification is used)
        public void ForceUpdate()
        {
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // While bulk mode is on, this only records that a change happened; listeners get
            // nothing until EndBulkMode.
            if (!m_suppressNotification)
                base.OnCollectionChanged(e);
            else
                m_suppressedChange = true;
        }

        #region Collection Events

        protected override void ClearItems()
        {
            // Handlers are detached before base.ClearItems, because the items are no longer
            // reachable afterwards.
            foreach (T item in this)
                RemoveEventsFromItem(item);

            base.ClearItems();
        }

        protected override void SetItem(int index, T item)
        {
            // The replaced item's handlers come off, as in RemoveItem.
            RemoveEventsFromItem(this[index]);
            AddEventsToItem(item);

            base.SetItem(index, item);
        }

        protected override void InsertItem(int index, T item)
        {
            AddEventsToItem(item);

            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            // Handlers must come off before removal, while this[index] still refers to the item.
            RemoveEventsFromItem(this[index]);

            base.RemoveItem(index);
        }

        protected virtual void AddEventsToItem(T item)
        {
            item.PropertyChanged += OnItem_PropertyChanged;

            if (item is INotifyCollectionChanged)
                (item as INotifyCollectionChanged).CollectionChanged += OnItem_CollectionChanged;
        }

        protected virtual void RemoveEventsFromItem(T item)
        {
            item.PropertyChanged -= OnItem_PropertyChanged;

            if (item is INotifyCollectionChanged)
                (item as INotifyCollectionChanged).CollectionChanged -= OnItem_CollectionChanged;
        }

        private void OnItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!m_suppressNotification)
            {
                this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Replace, sender, sender, IndexOf((T)sender)));
                m_suppressedChange = false;
            }
            else
                m_suppressedChange = true;
        }

        private void OnItem_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!m_suppressNotification)
            {
                this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Replace, sender, sender, IndexOf((T)sender)));
                m_suppressedChange = false;
            }
            else
                m_suppressedChange = true;
        }

        #endregion
    }
}
