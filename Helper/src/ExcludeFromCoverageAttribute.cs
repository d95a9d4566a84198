using System;

namespace Helper
{
    /// <summary>
    /// marks a class/function/property as ExcludeFromCoverage
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false)]
    public class ExcludeFromCoverageAttribute : Attribute
    {

        /// <summary>
        /// constructor
        /// </summary>
        public ExcludeFromCoverageAttribute()
        {
        }
    }
}
