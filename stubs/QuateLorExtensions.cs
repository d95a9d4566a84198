// Replacement for the one member of the quateLor.Extensions library (not served by the registry)
// that USBHelper.cs calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace quateLor.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// True when any element of source equals value by the given comparison.
        /// </summary>
        public static bool Contains<T>(this IEnumerable<T> source, T value, Func<T, T, bool> equals)
        {
            return source.Any(item => equals(item, value));
        }
    }
}
