/*
 * Builds a histogram of one numeric property read from a sequence of objects, returning a
 * label-to-count (or percentage) map plus the median and the index of the bucket holding it.
 * Matching objects are read as string-to-double dictionaries. The value range is split into
 * equal-width buckets, and each value is counted in the first bucket whose half-open range holds
 * it. Each bucket then becomes a formatted label.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Helper
{
    public static class HistogramExtension
    {
        private class Bucket
        {
            public Bucket(double? min, double? max)
            {
                Count = 0;
                Min = min;
                Max = max;
            }

            public double? Min { get; private set; }
            public double? Max { get; private set; }
            public int Count { get; set; }

            /// <summary>
            /// Tests the half-open range [Min, Max): Min is inclusive, Max exclusive, and a null
            /// bound leaves that side unbounded.
            /// </summary>
            public bool ValueWithin(double value)
            {
                if (Min == null || (Min != null && value >= Min))
                {
                    if (Max == null || (Max != null && value < Max))
                        return true;
                }

                return false;
            }
        }

        public static Dictionary<string, double> CalcHistogram(
                            this IEnumerable<object> blobs,
                            Type blobType,
                            string blobPropertyName,
                            int bins,
                            bool percentageMode,
                            double? min,
                            double? max,
                            out double? median,
                            out int medianIndex)
        {
            Dictionary<string, double> histo = new Dictionary<string, double>();
            median = null;
            medianIndex = -1;

            // Recorded before max is filled in from the data. Only then is the last bucket made
            // open-ended, since an exclusive Max equal to the largest value would leave that value
            // uncounted.
            var calcMax = !max.HasValue;

            // On a null type, an empty property name, no blobs, or a null first blob, the empty
            // map comes back with median null and medianIndex -1.
            if (blobType != null &&
                !string.IsNullOrEmpty(blobPropertyName) &&
                blobs != null && blobs.FirstOrDefault() != null)
            {
                // Only objects whose exact runtime type equals blobType are read, and each must
                // cast to IDictionary<string, double> holding the key.
                var values = blobs.Where(blob => blob.GetType() == blobType)
                                    .Select(blob => ((IDictionary<string, double>)blob)[blobPropertyName]);

                var total = values != null ? values.Count() : 0;
                if (total > 0)
                {
                    median = Median.Calc(values);
                    if(!min.HasValue)
                        min = values.Min();
                    if(!max.HasValue)
                        max = values.Max();

                    double range = max.Value - min.Value;
                    // Example: min 0, max 10, bins 5 gives width 2 and buckets [0,2), [2,4),
                    // [4,6), [6,8), then [8,10), or [8, unbounded) when calcMax is set.
                    double hbin = range / bins;

                    var buckets = new Bucket[bins];

                    for (int i = 0; i < buckets.Length; i++)
                    {
                        var isLast = (i >= bins - 1);
                        var bMin = (double)min + i * hbin;
                        var bMax = isLast && calcMax ? (double?) null : (double)min + (i + 1) * hbin;
                        buckets[i] = new Bucket(bMin, bMax);
                    }

                    // A value outside every bucket, such as one at or above a caller-given max, is
                    // only traced and not counted.
                    foreach (var value in values)
                    {
                        var bucket = buckets.FirstOrDefault(item => item.ValueWithin(value));
                        if (bucket != null)
                            bucket.Count++;
                        else
                            LogInstance.Operation.Trace("Histogram: Value {0}is out of range.", value);
                    }

                    for (int i = 0; i < buckets.Length; i++)
                    {
                        var bucket = buckets[i];
                        var isLast = (i >= bins - 1);

                        string key;
                        if (isLast && calcMax)
                        {
                            key = string.Format(">= {0:0.##}",
                                                    bucket.Min.HasValue ? bucket.Min : min);
                        }
                        else
                        {
                            key = string.Format("{0:0.##} - <{1:0.##}",
                                                    bucket.Min.HasValue ? bucket.Min : min,
                                                    bucket.Max.HasValue ? bucket.Max : max);
                        }

                        // In percentage mode this is the share of all read values; for example, 3
                        // of 12 gives 25.
                        var count = percentageMode ? (((double)bucket.Count / total) * 100.0) : bucket.Count;
                        // Labels are rounded to two decimals, so two buckets can format alike;
                        // their counts are then added together.
                        if (histo.ContainsKey(key))
                            histo[key] += count;
                        else
                            histo.Add(key, count);

                        // Later buckets overwrite earlier ones, so medianIndex ends as the last
                        // bucket whose range holds the median, or stays -1 if none does.
                        if (bucket.ValueWithin((double)median))
                            medianIndex = i;
                    }
                }
            }

            return histo;
        }
    }
}
