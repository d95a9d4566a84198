// Replacement for the one member of AgileObjects.ReadableExpressions (not served by the
// registry) that the configuration code calls: an expression as text for log lines. It hands on
// to Expression.ToString().
using System.Linq.Expressions;

namespace AgileObjects.ReadableExpressions
{
    public static class ExpressionExtensions
    {
        public static string ToReadableString(this Expression expression)
        {
            return expression?.ToString();
        }
    }
}
