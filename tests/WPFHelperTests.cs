using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;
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
            Assert.Equal(new object[] { null, 3 }, parallel[2].Cast());

            var actions = new List<NotifyCollectionChangedAction>();
            parallel.CollectionChanged += (s, e) => actions.Add(e.Action);
            numbers.Add(4);
            Assert.Equal(4, parallel.Count);
            Assert.Contains(NotifyCollectionChangedAction.Add, actions);
            Assert.Throws<System.InvalidOperationException>(() => parallel[4]);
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
