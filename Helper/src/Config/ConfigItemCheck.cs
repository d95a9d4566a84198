using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

namespace Helper.Config
{
    /// <summary>
    /// A rule a configuration item's value must keep, saved as attributes of the item's XML node.
    /// </summary>
    public abstract class ConfigItemCheck
    {
        protected ConfigItemCheck()
        {
        }

        /// <summary>
        /// Throws MelronoValueCheckException when the value breaks the rule. A range check gets
        /// the value converted to the type of its bounds first.
        /// </summary>
        public virtual void CheckSetOk(object value)
        {
            if (this is IRange range && range.Min != null && value is IConvertible && value.GetType() != range.Min.GetType())
            {
                try
                {
                    value = Convert.ChangeType(value, range.Min.GetType(), CultureInfo.InvariantCulture);
                }
                catch (Exception exc)
                {
                    throw new MelronoValueCheckException(string.Format(HelperMessageResource.ConfigItemCheck_Range, value), exc);
                }
            }

            if (!CheckValue(value))
            {
                string text = this is IRange r ? string.Format(HelperMessageResource.ConfigItemCheck_Range_MinMax, value, r.Min, r.Max)
                                               : string.Format(HelperMessageResource.ConfigItemCheck_Range, value);
                throw new MelronoValueCheckException(text);
            }
        }

        public abstract bool CheckValue(object value);

        public abstract void GetFromNode(XmlNode node);

        public abstract void Get_XML_SaveAttributes(XmlDocument doc, XmlNode node);

        public abstract void CopyValues(ConfigItemCheck srcItemCheck);

        public abstract void ExtendCheck(ConfigItemCheck srcItemCheck);

        internal ConfigItemCheck Clone()
        {
            return (ConfigItemCheck)MemberwiseClone();
        }

        /// <summary>
        /// Sets the bounds of a range check from text; a bound given as null stays as it is.
        /// </summary>
        internal void SetBounds(string min, string max)
        {
            if (this is IRange range)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(range.Min.GetType());
                XmlDocument doc = new XmlDocument();
                XmlElement node = doc.CreateElement(CFG_XML.ELEM_ITEM);
                node.SetAttribute(CFG_XML.ATTR_MIN, min ?? converter.ConvertToInvariantString(range.Min));
                node.SetAttribute(CFG_XML.ATTR_MAX, max ?? converter.ConvertToInvariantString(range.Max));
                GetFromNode(node);
            }
        }
    }
}
