/*
 * Holds a lower and upper bound of type T as a config value, leaving parsing and comparison of T
 * to subclasses. Min and Max are read and written under a lock on the instance. A setter raises a
 * property-changed notification only when Compare reports a difference, and always marks the bound
 * as set. The text form is "min;max", produced by ToString and read back by FromString through the
 * same setters. ISerializable stores both bounds and both set-flags under fixed keys.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace Helper.Config
{
    [Serializable]
    public abstract class CfgType_GenericRange<T> : ConfigItemValue_Base, IFormattable, ISerializable, IRange<T>, IRange
        where T : IComparable, IFormattable
    {
        #region Constructors

        public CfgType_GenericRange()
            : base()
        {
            this.m_minIsSet = false;
            this.m_maxIsSet = false;
        }

        /// <summary>
        /// Restores the four values written by GetObjectData, so the key names must match there.
        /// </summary>
        protected CfgType_GenericRange(SerializationInfo info, StreamingContext context)
        {
            this.m_min = (T)info.GetValue("Min", typeof(T));
            this.m_max = (T)info.GetValue("Max", typeof(T));
            this.m_minIsSet = info.GetBoolean("MinIsSet");
            this.m_maxIsSet = info.GetBoolean("MaxIsSet");
        }

        public CfgType_GenericRange(T min, T max)
            : this()
        {
            this.m_min = min;
            this.m_minIsSet = true;
            this.m_max = max;
            this.m_maxIsSet = true;
        }

        public CfgType_GenericRange(string range)
            : this()
        {
            this.FromString(range);
        }

        #endregion Constructors

        public virtual T Min
        {
            get
            {
                lock (this)
                {
                    return this.m_min;
                }
            }
            set
            {
                lock (this)
                {
                    // An equal value only marks the bound as set and raises no notification.
                    if (this.Compare(this.m_min, value) != 0)
                    {
                        this.m_min = value;
                        this.OnPropertyChanged("Min");
                    }
                    this.m_minIsSet = true;
                }
            }
        }

        public virtual T Max
        {
            get
            {
                lock (this)
                {
                    return this.m_max;
                }
            }
            set
            {
                lock (this)
                {
                    if (this.Compare(this.m_max, value) != 0)
                    {
                        this.m_max = value;
                        this.OnPropertyChanged("Max");
                    }
                    this.m_maxIsSet = true;
                }
            }
        }


        /// <summary>
        /// The non-generic IRange view returns the same bounds boxed as IComparable.
        /// </summary>
        IComparable IRange.Min => Min;

        IComparable IRange.Max => Max;

        public override string ToString()
        {
            // Use default format and culture per default.
            return ToString(null, CultureInfo.InvariantCulture);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            // An int range from 1 to 5 becomes "1;5".
            return String.Format("{0};{1}", m_min.ToString(format, formatProvider), m_max.ToString(format, formatProvider));
        }

        public void FromString(string range)
        {
            if (null == range)
            {
                throw new ArgumentNullException("A (null) string cannot be parsed.");
            }
            // Empty or whitespace-only text, and anything that does not split into exactly two
            // parts such as "1;2;3", throws FormatException. Null throws ArgumentNullException.
            string[] strRange = range.Trim().Length > 0 ? range.Split(';') : null;
            if (strRange != null && strRange.Count() == 2)
            {
                // Goes through the setters, Min before Max, so each bound is marked set and a
                // changed bound raises its notification.
                this.Min = this.Parse(strRange[0]);
                this.Max = this.Parse(strRange[1]);
            }
            else
            {
                throw new FormatException(String.Format(@"Invalid string format for range: ""{0}"".", range));
            }
        }

        public override object Clone()
        {
            // A shallow copy in which the bounds and set-flags are copied field by field.
            return MemberwiseClone();
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Min", m_min);
            info.AddValue("Max", m_max);
            info.AddValue("MinIsSet", m_minIsSet);
            info.AddValue("MaxIsSet", m_maxIsSet);
        }

        #region Private members

        protected abstract T Parse(string source);
        protected abstract int Compare(T a, T b);

        private T m_min;
        /// <summary>
        /// The set-flags are false after the parameterless constructor and become true once a bound
        /// is assigned through a setter or the two-value constructor.
        /// </summary>
        private bool m_minIsSet;
        private T m_max;
        private bool m_maxIsSet;

        #endregion Private members
    }
}
