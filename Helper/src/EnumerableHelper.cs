using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace Helper
{
    /// <summary>
    /// Static class that provides some functionality for IEnumerable
    /// </summary>
    public static class EnumerableHelper
    {
        /// <summary>
        /// Tries to get the generic enumerable type, e.g: IEnumerable<T>
        /// This only works if the given type is of the Interface
        /// </summary>
        /// <param name="type">type to work on</param>
        /// <returns>the generic inner type</returns>
        public static Type GetEnumerableType(Type type)
        {
            // GetInterfaces on an interface type does not include that interface itself, so a type
            // that is exactly IEnumerable<T> has to be matched here first.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                return type.GetGenericArguments()[0];
            }
            // Returns the first implemented IEnumerable<> argument, or null when there is none. A
            // type implementing several of them yields whichever GetInterfaces lists first, and
            // that order is not guaranteed. A string gives char.
            return (from t in type.GetInterfaces()
                    where t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                    select t.GenericTypeArguments[0]).FirstOrDefault();
        }

        /// <summary>
        /// Checks if the given type is enumerable of the given type
        /// </summary>
        /// <typeparam name="T">checks for type T</typeparam>
        /// <param name="type">type to work on</param>
        /// <returns>true if the given type is an enumerable of the given type</returns>
        public static bool IsEnumerableOfType<T>(Type type)
        {
            var enumerableType = EnumerableHelper.GetEnumerableType(type);
            // A null result from GetEnumerableType never equals typeof(T), so non-enumerable types
            // give false. Only an exact element type counts, not a derived one.
            return enumerableType == typeof(T);
        }

        /// <summary>
        /// Checks if the given type is enumerable of the interface the given type is implementing
        /// </summary>
        /// <typeparam name="T">checks for type T</typeparam>
        /// <param name="type">type to work on</param>
        /// <returns>true if the given type is an enumerable of the interface</returns>
        public static bool IsEnumerableOfInterface<T>(Type type)
        {
            var enumerableType = EnumerableHelper.GetEnumerableType(type);
            // The null check is needed because non-enumerable types give null. If the element type
            // is T itself and T is an interface, the result is false, because an interface's
            // GetInterfaces lists only its base interfaces.
            return (enumerableType != null) && enumerableType.GetInterfaces().Contains(typeof(T));
        }

        /// <summary>
        /// Simple wrapper for the static Enumerable.Cast(innerType) method.
        /// Only works with .Net 4.0 or higher
        /// </summary>
        /// <param name="self">extension for the IEnumerable type</param>
        /// <param name="innerType">inner type to cast to</param>
        /// <returns>the reuslt of the Enumerable.Cast(innerType) method</returns>
        public static IEnumerable Cast(this IEnumerable self, Type innerType)
        {
            // Looking the method up by name only works while Enumerable declares a single public
            // method named Cast.
            var methodInfo = typeof(Enumerable).GetMethod("Cast");
            var genericMethod = methodInfo.MakeGenericMethod(innerType);
            // Cast is deferred, so an element of the wrong type throws during enumeration, not
            // here.
            return genericMethod.Invoke(null, new[] { self }) as IEnumerable;
        }

        /// <summary>
        /// turns the remaining items of an enumerator into an enumerable
        /// </summary>
        /// <typeparam name="T">item type</typeparam>
        /// <param name="self">enumerator to read from</param>
        /// <returns>the remaining items of the enumerator</returns>
        public static IEnumerable<T> ToEnumerable<T>(this IEnumerator<T> self)
        {
            // This reads from the enumerator's current position and advances it, so a second
            // enumeration continues where the first stopped. The enumerator is not disposed here.
            while (self.MoveNext())
            {
                yield return self.Current;
            }
        }

        /// <summary>
        /// wraps a single item into an enumerable
        /// </summary>
        /// <typeparam name="T">item type</typeparam>
        /// <param name="item">item to wrap</param>
        /// <returns>an enumerable holding only the given item</returns>
        public static IEnumerable<T> Yield<T>(this T item)
        {
            // A null item still produces a sequence with one element.
            yield return item;
        }
    }
}
