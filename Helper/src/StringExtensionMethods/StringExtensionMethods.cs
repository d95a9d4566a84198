/*
 * String search helpers that take a StringComparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Helper.StringExtensionMethods
{
    public static class StringExtensionMethods
    {
        public static bool Contains(this String source,
                                    String cont,
                                    StringComparison compare)
        {
            bool retVal = false;

            // A null or empty search string gives false rather than a match.
            if (!string.IsNullOrEmpty(cont))
            {
                retVal = source.IndexOf(cont, compare) >= 0;
            }

            return retVal;
        }

        public static bool Contains(this IEnumerable<String> source,
                                    String cmp,
                                    StringComparison compare)
        {
            // True if any element equals cmp under the given comparison, so "ABC" matches "abc"
            // with OrdinalIgnoreCase.
            return source.Where(s => s.Equals(cmp, compare)).Any();
        }
    }
}
