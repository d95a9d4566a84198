using System;
using System.Reflection;

namespace Helper
{
    /// <summary>
    /// Provides read access to resources as recommended for VB.NET 
    /// </summary>
    public static class ResourceHelper
    {
        /// <summary>
        /// Gets the resource object by the properties name.
        /// </summary>
        /// <typeparam name="T">Type of the resource</typeparam>
        /// <param name="resourceClass">The resource class type.</param>
        /// <param name="resourceName">Name of the resource.</param>
        public static T GetResource<T>(this Type resourceClass, string resourceName)
        {
            // A null or empty name goes straight to the exception.
            if (!String.IsNullOrEmpty(resourceName))
            {
                // Finds static properties, public or not, as resource classes generate them.
                PropertyInfo property = resourceClass.GetProperty(resourceName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                if (property != null)
                {
                    // The cast throws InvalidCastException when the resource is not of type T.
                    return (T)property.GetValue(null);
                }
            }

            throw new MelronoException($"Resource {resourceName} in {resourceClass} not found.");
        }
    }
}
