/*
 * Tests that ParallelObservableCollections shows several observable lists side by side as rows,
 * where row i holds element i of each list in the order they were added, or null where a list is
 * shorter. The test's Count checks follow the longest list. Changes in the lists are expected to
 * come back as collection events. A helper snapshots every row before an insert and checks each
 * Replace event against the rows' current and earlier contents. A small extension copies any IList
 * into an object array so rows compare by value.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using WPFHelper;
using Xunit;

namespace Tests
{
    public class WPFHelperTests
    {
        [Fact]
        public void ParallelListsReadAsRowsAndReportGrowth()
        {
            var names = new ObservableCollection<string> { "a", "b" };
            var numbers = new ObservableCollection<int> { 1, 2, 3 };
            var parallel = new ParallelObservableCollections();
            parallel.AddCollection(names);
            parallel.AddCollection(numbers);

            Assert.Equal(3, parallel.Count);
            Assert.Equal(new object[] { "b", 2 }, parallel[1].Cast());
            // Row 2 lies past the end of names (two items), so that slot is expected to read null.
            Assert.Equal(new object[] { null, 3 }, parallel[2].Cast());

            var actions = new List<NotifyCollectionChangedAction>();
            parallel.CollectionChanged += (s, e) => actions.Add(e.Action);
            numbers.Add(4);
            Assert.Equal(4, parallel.Count);
            Assert.Contains(NotifyCollectionChangedAction.Add, actions);
            // After the add, Count is 4, so index 4 is one past the last row and must throw.
            Assert.Throws<System.InvalidOperationException>(() => parallel[4]);

            // Clear reports the new Count and lets go of the lists, whose changes reach it no more.
            var changed = new List<string>();
            parallel.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            parallel.Clear();
            // Events from before Clear are dropped so that only events from numbers.Add(5) would
            // be counted.
            actions.Clear();
            numbers.Add(5);
            Assert.Equal(new[] { "Count" }, changed);
            Assert.Empty(actions);

            // An insert in the middle of a list reports each shifted row as it reads now and before.
            var a = new ObservableCollection<string> { "a0", "a1", "a2" };
            var b = new ObservableCollection<string> { "b0", "b1", "b2", "b3", "b4" };
            var c = new ObservableCollection<string> { "c0", "c1" };
            var rows = new ParallelObservableCollections();
            rows.AddCollection(a);
            rows.AddCollection(b);
            rows.AddCollection(c);
            // Inserting at b's front shifts every element of b, so all five rows, 0 through 4,
            // change.
            AssertReplacedRows(rows, () => b.Insert(0, "bx"), new[] { 0, 1, 2, 3, 4 });
            // a grows from a0,a1,a2 to a0,ay,a1,a2, so rows 1 to 3 change and row 0 does not.
            AssertReplacedRows(rows, () => a.Insert(1, "ay"), new[] { 1, 2, 3 });
        }

        private static void AssertReplacedRows(ParallelObservableCollections rows, System.Action insert, int[] expected)
        {
            var before = new List<object[]>();
            // The snapshot is taken before the insert so each OldItems can be checked against the
            // row as it read then.
            foreach (IList row in rows)
                before.Add(row.Cast());
            var replaced = new List<NotifyCollectionChangedEventArgs>();
            rows.CollectionChanged += (s, e) => { if (e.Action == NotifyCollectionChangedAction.Replace) replaced.Add(e); };
            insert();
            Assert.Equal(expected, replaced.Select(e => e.NewStartingIndex));
            Assert.All(replaced, e =>
            {
                // Each Replace event carries one item, which is the whole row as an IList.
                Assert.Equal(rows[e.NewStartingIndex].Cast(), ((IList)e.NewItems[0]).Cast());
                Assert.Equal(before[e.NewStartingIndex], ((IList)e.OldItems[0]).Cast());
            });
        }
    }

    internal static class ListExtensions
    {
        public static object[] Cast(this IList list)
        {
            var result = new object[list.Count];
            list.CopyTo(result, 0);
            return result;
        }
    }
}
