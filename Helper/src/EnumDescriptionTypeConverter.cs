/*
 * Converts enum values to and from display text. The constructor maps each declared value to its
 * DescriptionAttribute text, or to its name when there is none, and keeps both directions in
 * dictionaries used by ConvertTo and ConvertFrom.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Helper
{
    public class EnumDescriptionTypeConverter : EnumConverter
    {
        private readonly IDictionary<object, string> m_dictByEnum = new Dictionary<object, string>();
        private readonly IDictionary<string, object> m_dictByDescr = new Dictionary<string, object>();

        public EnumDescriptionTypeConverter(Type type)
            : base(type)
        {
            foreach (object val in Enum.GetValues(type))
            {
                FieldInfo fi = val.GetType().GetField(val.ToString());

                if (fi != null)
                {
                    string descr = fi.IsDefined(typeof(DescriptionAttribute)) ? 
                        fi.GetCustomAttribute<DescriptionAttribute>().Description : val.ToString();

                    m_dictByEnum[val] = descr;
                    // Two members with the same description leave the later one as the reverse
                    // mapping.
                    m_dictByDescr[descr] = val;
                }
            }
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value == null)
                    return String.Empty;

                // Keys are boxed values of this enum type, so a value not declared in the enum,
                // such as an unlisted flag combination, throws KeyNotFoundException.
                return m_dictByEnum[value];
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string svalue = value as string;
            if (svalue != null)
            {
                // Text must match a description exactly, case included; unknown text throws
                // KeyNotFoundException.
                return m_dictByDescr[svalue];
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
