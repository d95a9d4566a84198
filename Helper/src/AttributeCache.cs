/*
 * Memoises, per reflected member and under one lock, the TAttribute declared directly on it
 * (inherited ones are ignored); IsDefined builds on Get.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

namespace Helper
{
    /// <summary>
    /// Reads properies attributes and stores them in a cache.
    /// </summary>
    public sealed class AttributeCache<TAttribute> where TAttribute : Attribute
    {
        public AttributeCache()
        {
            m_attribDictLock = new object();
            m_attribDict = new Dictionary<MemberInfo, TAttribute>();
        }

        public TAttribute Get(MemberInfo target)
        {
            TAttribute result;

            result = default(TAttribute);
            // One lock covers both lookup and insert, so two threads cannot both add the same
            // member and make Add throw.
            lock (m_attribDictLock)
            {
                if (!m_attribDict.TryGetValue(target, out result))
                {
                    if (target.IsDefined(typeof(TAttribute), false))
                    {
                        result = target.GetCustomAttribute<TAttribute>(false);
                    }
                    // Members without the attribute are stored as null, so misses are cached too.
                    m_attribDict.Add(target, result);
                }
            }
            return result;
        }

        public bool IsDefined(MemberInfo target)
        {
            return (Get(target) != null);
        }

        private readonly object m_attribDictLock;
        private readonly Dictionary<MemberInfo, TAttribute> m_attribDict;
    }
}
