/*
 * Covers pooled arrays and objects, filter items and group filters over configuration values,
 * median, standard deviation and histograms, the RectangleD and NormalizedRect geometry types, and
 * a size estimate taken by reflection. Blob is a dictionary so the histogram can read the 'Area'
 * value by name, Stamp is a plain class for the object pool, and TwoFields has one int and one
 * reference field for the size check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Helper;
using Helper.Config;
using Xunit;

namespace Tests
{
    public class PoolFilterGeometryTests
    {
        private class Blob : Dictionary<string, double> { }

        private class Stamp { public DateTime Time; public DayOfWeek Day; }

        [Fact]
        public void PoolsHandOutAndTakeBackArraysAndObjects()
        {
            var arrays = new ArrayPoolManager<int>();
            // Requests round up to the next power of two: 1000 gives 1024, 5000 gives 16384 and
            // 1500000 gives 2 << 20, which is 2097152.
            int[] a = arrays.GetObject(1000);
            Assert.Equal(1024, a.Length);
            a[5] = 7;
            arrays.ReleaseObject(a);
            // 1001 falls in the same 1024 bucket, so the released array is handed back cleared:
            // the 7 written at index 5 reads as 0.
            int[] again = arrays.GetObject(1001);
            Assert.Same(a, again);
            Assert.Equal(0, again[5]);
            // A zero-length request returns null, not an empty array.
            Assert.Null(arrays.GetObject(0));
            Assert.Contains("Size: 1024 / Length: 0 / Sum: 0MB / get:1, rel:1, dif:0", arrays.GetStatistic());
            Assert.Equal(16384, arrays.GetObject(5000).Length);
            Assert.Equal(2 << 20, arrays.GetObject(1500000).Length);

            // ResizeObject copies the old contents to the front of the larger array and leaves the
            // rest zero.
            var grown = arrays.ResizeObject(new[] { 1, 2 }, 40);
            Assert.Equal(new[] { 1, 2, 0 }, grown.Take(3));

            var pool = new Pool<byte[]>(10, 15);
            // Only one of the two pushed arrays is kept, and after Clear a new push counts from
            // zero again.
            pool.Push(new byte[10]);
            pool.Push(new byte[10]);
            Assert.Equal(1, pool.Count);
            pool.Clear();
            pool.Push(new byte[10]);
            Assert.Equal(1, pool.Count);

            // The shared object pool hands back the instance that was released, for a List<int> as
            // well as for a plain class.
            var objects = PM_SimpleObject.Instance;
            var list = objects.GetObject<List<int>>();
            objects.ReleaseObject(list);
            Assert.Same(list, objects.GetObject<List<int>>());
            var stamp = objects.GetObject<Stamp>();
            objects.ReleaseObject(stamp);
            Assert.Same(stamp, objects.GetObject<Stamp>());
        }

        [Fact]
        public void FilterItemsMatchConfigurationItems()
        {
            var cfg = new Configuration("Values");
            var gain = cfg.NewItem("Gain", ConfigItem.CfgItemType.cfgDouble, "");
            var count = cfg.NewItem("Count", ConfigItem.CfgItemType.cfgInt, "");
            var flag = cfg.NewItem("Flag", ConfigItem.CfgItemType.cfgBool, "");

            // Range 0 to 10 with a selection of 2 to 4: 3 matches and 5 does not, and after
            // ResetItem 5 matches again.
            var range = new DoubleFilterItem("Gain", 0, 10) { Enabled = true, SelMin = 2, SelMax = 4 };
            gain.Value = 3.0;
            Assert.True(range.Matches(gain));
            gain.Value = 5.0;
            Assert.False(range.Matches(gain));
            range.ResetItem();
            Assert.True(range.Matches(gain));

            var ints = new IntFilterItem("Count", 1, 3) { Enabled = true };
            count.Value = 4;
            Assert.False(ints.Matches(count));
            // A filter that is neither enabled nor named after the item does not match it.
            Assert.False(new IntFilterItem("Off", 1, 3).Matches(count));

            // Building a filter from another's Configuration restores its selection and its
            // Enabled flag.
            var loaded = new IntFilterItem(ints.Configuration);
            Assert.Equal((1, 3), (loaded.SelMin, loaded.SelMax));
            Assert.True(loaded.Enabled);

            var bools = new BoolFilterItem("Flag", true) { Enabled = true };
            // flag was never given a value, and a filter for true does not match it.
            Assert.False(bools.Matches(flag));

            var group = new GroupFilter();
            group.SetFilter("even", o => (int)o % 2 == 0);
            group.SetFilter("small", o => (int)o < 10);
            // A value passes only if every registered predicate accepts it, which from 1 to 12
            // leaves the even numbers below 10.
            Assert.Equal(new[] { 2, 4, 6, 8 }, Enumerable.Range(1, 12).Where(i => group.Filter(i)));
            group.RemoveFilter("small");
            Assert.True(group.Filter(12));
            // After RemoveFilter the name is still listed in the group, yet the 'small' check no
            // longer applies, so 12 passes.
            Assert.Equal(new[] { "even", "small" }, group);
        }

        [Fact]
        public void StatisticsOfValues()
        {
            // An odd count takes the middle sorted value, an even count averages the two middle
            // values, and an empty array gives 0.
            Assert.Equal(2, Median.Calc(new double[] { 3, 1, 2 }));
            Assert.Equal(2.5, Median.Calc(new double[] { 4, 1, 3, 2 }));
            Assert.Equal(0, Median.Calc(new double[0]));

            // SD divides by n - 1: the squared deviations from 5 sum to 32, divided by 7. With a
            // single value it is NaN.
            var sd = new StandardDeviation<string>(new List<double> { 2, 4, 4, 4, 5, 5, 7, 9 });
            Assert.Equal(5, sd.Average);
            Assert.Equal(Math.Sqrt(32.0 / 7), sd.SD, 10);
            // With SD about 2.14, one SD below the average is about 2.86 and one above about 7.14;
            // 2 is classed 'low', 6 'normal', and 100, beyond both, gets null.
            sd.AddClass("low", -1);
            sd.AddClass("normal", 1);
            Assert.Equal("low", sd.GetClass(2));
            Assert.Equal("normal", sd.GetClass(6));
            Assert.Null(sd.GetClass(100));
            Assert.True(double.IsNaN(new StandardDeviation<string>(new List<double> { 1 }).SD));

            var blobs = new[] { 0.0, 1, 2, 3, 6, 10 }.Select(v => (object)new Blob { ["Area"] = v }).ToList();
            // Two bins over the data's 0 to 10 split at 5: four values lie below 5 and two at or
            // above it, and the last bin gets an open-ended label. The median of 0, 1, 2, 3, 6 and
            // 10 is 2.5, which lies in bin 0.
            var histo = blobs.CalcHistogram(typeof(Blob), "Area", 2, false, null, null, out double? median, out int medianIndex);
            Assert.Equal(new Dictionary<string, double> { ["0 - <5"] = 4, [">= 5"] = 2 }, histo);
            Assert.Equal(2.5, median);
            Assert.Equal(0, medianIndex);
            // Limits 0 to 4 with percentages on give bins 0 to <2 and 2 to <4 with two values
            // each; 100/3 per bin means each bin's share is taken of all six values, including the
            // two above 4.
            var percent = blobs.CalcHistogram(typeof(Blob), "Area", 2, true, 0, 4, out median, out medianIndex);
            Assert.All(percent.Values, v => Assert.Equal(100.0 / 3, v, 9));
            Assert.Equal(new[] { "0 - <2", "2 - <4" }, percent.Keys);

            // Two NaNs count as equal, but opposite infinities do not.
            Assert.True(DoubleHelper.IsEqual(double.NaN, double.NaN));
            Assert.False(DoubleHelper.IsEqual(double.PositiveInfinity, double.NegativeInfinity));
            Assert.Throws<ArgumentException>(() => double.NaN.ThrowIfInvalid());
            // The magnitude rounds up to a power of ten and the sign is kept: 123.4 becomes 1000,
            // -55 becomes -100, and 0 becomes 1.
            Assert.Equal(1000, DoubleHelper.Next10BasedDouble(123.4));
            Assert.Equal(-100, DoubleHelper.Next10BasedDouble(-55));
            Assert.Equal(1, DoubleHelper.Next10BasedDouble(0));
        }

        private class TwoFields { public int A; public object B; }

        [Fact]
        public void RectanglesIntersectUniteAndNormalize()
        {
            var a = new RectangleD(0, 0, 10, 10);
            var b = new RectangleD(5, 5, 10, 10);
            // Arguments are x, y, width and height; the overlap of the two rectangles spans 5 to
            // 10 on both axes, and the union spans 0 to 15.
            Assert.Equal(new RectangleD(5, 5, 5, 5), RectangleD.Intersect(a, b));
            Assert.Equal(RectangleD.Empty, RectangleD.Intersect(a, new RectangleD(20, 20, 1, 1)));
            Assert.Equal(new RectangleD(0, 0, 15, 15), RectangleD.Union(a, b));
            Assert.True(a.IntersectsWith(b));
            // Touching edges do not count: a rectangle starting at x 10 does not intersect one
            // ending there, and the point (10, 5) on the right edge is outside.
            Assert.False(a.IntersectsWith(new RectangleD(10, 0, 5, 5)));
            Assert.True(a.Contains(new PointF(5, 9.5f)));
            Assert.False(a.Contains(new PointF(10, 5)));
            // Inflate moves each side out by the given amount, so the width gains 2 and the height
            // gains 4.
            Assert.Equal(new RectangleD(-1, -2, 12, 14), RectangleD.Inflate(a, 1, 2));
            Assert.Equal(2, new RectangleD(0, 0, 4, 2).AspectRatio);
            // The cast to Rectangle rounds each coordinate, giving 1 for 1.2 and 2 for 1.6.
            Assert.Equal(new Rectangle(1, 2, 3, 4), (Rectangle)new RectangleD(1.2, 1.6, 3, 4));

            // The corners (5, 1) and (2, 4) normalize to a Rect at (2, 1) that is 3 wide and 3
            // high.
            var rect = new NormalizedRect(5, 1, 2, 4);
            Assert.Equal(new System.Windows.Rect(2, 1, 3, 3), rect.Normalize());
            Assert.True(rect.Contains(new System.Windows.Point(2, 4)));
            // Update reports whether the stored corners changed: the same values give false, while
            // swapped corners give true even though the normalized area stays the same.
            Assert.False(rect.Update(5, 1, 2, 4));
            Assert.True(rect.Update(2, 4, 5, 1));
            // A zero width alone does not make it empty, but a default instance is empty.
            Assert.False(new NormalizedRect(1, 1, 1, 5).IsEmpty);
            Assert.True(new NormalizedRect().IsEmpty);

            // The estimate adds the field sizes: 4 bytes for the int and one pointer for the
            // object reference.
            Assert.Equal(4 + IntPtr.Size, typeof(TwoFields).GetApproximateSize());
        }
    }
}
