/*
 * Base for list-valued configuration values: elements live in m_list, which subclasses fill from a
 * ';'-separated text or a SerializationReader and write back with WriteToStream. The ISerializable
 * path wraps that same stream format in a SerializationInfo. ToString writes doubles and floats in
 * round-trip form in the invariant culture, so {1.5, 2} becomes "1.5;2". Two lists are equal only
 * if they have the same concrete type and the same elements in the same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace Helper.Config
{
    /// <summary>
    /// A list value of a configuration item, written as text with ';' between the elements.
    /// </summary>
    [Serializable]
    public abstract class CfgType_List<T> : ConfigItemValue_Base, IEnumerable<T>, ISerializable, IFastSerializerObject
    {
        /// <summary>
        /// Subclasses may leave a fixed-size or read-only list here, so Add replaces it with a
        /// List&lt;T&gt; before appending.
        /// </summary>
        protected IList<T> m_list;

        protected CfgType_List()
        {
            m_list = new List<T>();
        }

        protected CfgType_List(IList<T> val)
        {
            // The given list is copied, so later changes to the caller's list do not reach this
            // value; null gives an empty list.
            m_list = val != null ? new List<T>(val) : new List<T>();
        }

        protected CfgType_List(SerializationInfo info, StreamingContext ctxt)
            : this(SerializationReader.GetReader(info))
        {
        }

        protected CfgType_List(SerializationReader sr)
        {
            m_list = new List<T>();
            // The abstract ReadFromStream runs from this base constructor, before the subclass
            // constructor body, so a subclass must not depend on its own constructor-set fields
            // while reading.
            ReadFromStream(sr);
        }

        public T First
        {
            get { return m_list.Count > 0 ? m_list[0] : default(T); }
            set
            {
                // On an empty list the setter appends, so First and Last then both return the new
                // value.
                if (m_list.Count == 0)
                    Add(value);
                else
                    m_list[0] = value;
                OnPropertyChanged(nameof(First));
            }
        }

        public T Last
        {
            get { return m_list.Count > 0 ? m_list[m_list.Count - 1] : default(T); }
            set
            {
                if (m_list.Count == 0)
                    Add(value);
                else
                    m_list[m_list.Count - 1] = value;
                OnPropertyChanged(nameof(Last));
            }
        }

        public void Add(T value)
        {
            // FromString and ReadFromStream leave an array behind m_list, which cannot grow.
            if (m_list.IsReadOnly || m_list is T[])
                m_list = new List<T>(m_list);
            m_list.Add(value);
        }

        public abstract void FromString(string separatedString);

        public abstract void ReadFromStream(SerializationReader sr);

        public abstract void WriteToStream(SerializationWriter sw);

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            using (SerializationWriter sw = SerializationWriter.GetWriter())
            {
                WriteToStream(sw);
                sw.AddToInfo(info);
            }
        }

        public override object Clone()
        {
            var copy = (CfgType_List<T>)MemberwiseClone();
            // The copy gets its own list, so adding to or replacing elements in one does not
            // change the other; the elements themselves are not cloned.
            copy.m_list = new List<T>(m_list);
            return copy;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override bool Equals(object obj)
        {
            return obj is CfgType_List<T> other && other.GetType() == GetType() && m_list.SequenceEqual(other.m_list);
        }

        public override int GetHashCode()
        {
            // Only the count is hashed; lists that are Equal always have the same count, so this
            // agrees with Equals.
            return m_list.Count;
        }

        public override string ToString()
        {
            // The "R" format keeps enough digits for a double or float to parse back to the same
            // value; other formattable types use their default format.
            return string.Join(";", m_list.Select(v => v is IFormattable f ? f.ToString(v is double || v is float ? "R" : null, CultureInfo.InvariantCulture) : v.ToString()));
        }
    }
}
