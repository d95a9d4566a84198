/*
 * Converts a value of type S to T with checked conversion, compiling one delegate per S and T pair
 * and caching it in a nested static class.
 */
using System;
using System.Linq.Expressions;

namespace Helper
{
    public static class CastTo<T> where T : new()
    {
        public static T From<S>(S s)
        {
            return Cache<S>.caster(s);
        }

        private static class Cache<S>
        {
            static Func<S, T> Get()
            {
                ParameterExpression parameter = Expression.Parameter(typeof(S));
                // Checked conversion: CastTo<byte>.From(300) throws OverflowException instead of
                // wrapping to 44.
                UnaryExpression convert = Expression.ConvertChecked(parameter, typeof(T));

                Expression<Func<S, T>> lambda = Expression.Lambda<Func<S, T>>(convert, parameter);
                return lambda.Compile();
            }

            public static readonly Func<S, T> caster = Get();
        }
    }
}
