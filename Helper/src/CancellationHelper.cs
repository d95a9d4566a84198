/*
 * Lazily wraps a sequence so the token is checked before each item is yielded, throwing
 * OperationCanceledException once cancelled.
 */
using System.Collections.Generic;
using System.Threading;

namespace Helper
{
    public static class CancellationHelper
    {
        public static IEnumerable<T> WithCancellation<T>(this IEnumerable<T> items, CancellationToken cancellationToken)
        {
            foreach (var item in items)
            {
                cancellationToken.ThrowIfCancellationRequested();
                yield return item;
            }
        }
    }
}
