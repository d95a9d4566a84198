/*
 * Returns the median of a sequence of doubles by sorting a copy and taking the middle value, or
 * the mean of the two middle values; an empty sequence yields 0.
 */
using System.Collections.Generic;
using System.Linq;

namespace Helper
{
    public static class Median
    {
        public static double Calc(IEnumerable<double> values)
        {
            var res = 0.0;
            var count = values.Count();
            if (count > 0)
            {
                var list = values.OrderBy(value => value).ToList();
                // For count 4, index is 2, so the result averages sorted elements 1 and 2; for
                // count 5, index 2 is the middle element itself.
                var index = (int) System.Math.Floor(count / 2.0d);

                if (count % 2d == 0d)
                    res = (list[index - 1] + list[index]) / 2.0;
                else
                    res = list[index];
            }

            return res;
        }
    }
}
