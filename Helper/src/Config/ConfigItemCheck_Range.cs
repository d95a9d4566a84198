/*
 * Holds an inclusive lower and upper bound for a comparable type and tests values against it. The
 * bounds are read from and written to the Min and Max attributes of an XML node through the type's
 * TypeConverter with invariant culture, so what is saved reads back as the same text. Bounds can
 * also be copied from a check of the identical type, or widened to cover another range check. Each
 * bound is read and written under a lock on the instance.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Globalization;

namespace Helper.Config
{
	/// <summary> A class for range checking of items </summary>
	public class ConfigItemCheck_Range<T> : ConfigItemCheck, IRange<T> where T : IComparable
	{
		private T m_min;
		private T m_max;

		/// <summary> Constructor giving min/max </summary>
		public ConfigItemCheck_Range(T minValue, T maxValue)
		{
			// The constructor rejects a min greater than max, but equal bounds are allowed and
			// give a one-value range.
			if (minValue.CompareTo(maxValue) > 0)
				throw new MelronoValueCheckException(HelperMessageResource.ConfigItemCheck_Range_MinMax);
			m_min = minValue;
			m_max = maxValue;
		}

		/// <summary> <see cref="ConfigItemCheck.GetFromNode"/> </summary>
		public override void GetFromNode(XmlNode node)
		{
			string minString = "";
			string maxString = "";
			if (node.Attributes["Min"] != null)
			{	minString = node.Attributes["Min"].Value;
				}
			if (node.Attributes["Max"] != null)
			{	maxString = node.Attributes["Max"].Value;
				}
			// Bounds change only when both attributes exist and are non-empty; if either is
			// missing, the current bounds stay as they were.
			if (minString.Length > 0 && maxString.Length > 0)
			{	TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
				if (converter != null)
				{	Min = (T)converter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, minString);
					Max = (T)converter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, maxString);
					}
				else
				{	throw new NotImplementedException("GetFromNode: Converter type");
					}
				}
		}   // GetFromNode

		/// <summary> <see cref="ConfigItemCheck.Get_XML_SaveAttributes"/> </summary>
		public override void Get_XML_SaveAttributes(XmlDocument doc, XmlNode node)
		{
			if (doc == null || node == null)
				throw new MelronoException(HelperMessageResource.ConfigItemCheck_InvalidXML);
			XmlAttribute minAtt = doc.CreateAttribute("Min");
			XmlAttribute maxAtt = doc.CreateAttribute("Max");
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
			if (converter != null)
			{
				minAtt.Value = converter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, Min);
				maxAtt.Value = converter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, Max);
			}
			else
			{	throw new NotImplementedException("Get_XML_SaveAttributes: converter type");
				}
			// Attributes are appended only after both conversions succeed, so a conversion failure
			// leaves the node unchanged.
			node.Attributes.Append(minAtt);
			node.Attributes.Append(maxAtt);
		}   // Get_XML_SaveAttributes

		/// <summary> <see cref="ConfigItemCheck.CopyValues"/> </summary>
		public override void CopyValues(ConfigItemCheck srcItemCheck)
		{
			// The exact runtime type must match, so a check of another type is ignored without
			// error.
			if (srcItemCheck.GetType() == this.GetType())
			{
				this.Min = ((ConfigItemCheck_Range<T>)srcItemCheck).Min;
				this.Max = ((ConfigItemCheck_Range<T>)srcItemCheck).Max;
				}
		}   // CopyValues

		/// <summary> <see cref="ConfigItemCheck.ExtendCheck"/> </summary>
		public override void ExtendCheck(ConfigItemCheck srcItemCheck) {
			ConfigItemCheck_Range<T> src = srcItemCheck as ConfigItemCheck_Range<T>;
			if (src != null)
			{	if (this.Min.CompareTo(src.Min) > 0)
				{
					this.Min = src.Min;
					}
				if (this.Max.CompareTo(src.Max) < 0)
				{
					this.Max = src.Max;
					}
				}
		}   // ExtendCheck
		
		/// <summary> <see cref="ConfigItemCheck.CheckValue"/> </summary>
		public override bool CheckValue(object value)
		{
		T valToCheck = (T)value;
		// Both ends are inclusive: for [1,10], the values 1 and 10 pass and 11 fails; a value not
		// of type T makes the cast throw.
		return (valToCheck.CompareTo(Min) >= 0 && valToCheck.CompareTo(Max) <= 0);
		}   // CheckValue

		/// <summary> <see cref="ConfigItemCheck.ToString"/> </summary>
		public override String ToString()
		{
		// Min and Max are read through their locked getters one after the other.
		String sReturn = String.Format(HelperMessageResource.ConfigItemCheck_ValidRange,
						Min,
						Max
						);
		return sReturn;
		}   // ToString

		/// <summary> The lower bound for the range </summary>
		public virtual T Min
		{	get
			{	lock(this)
					{	return m_min;
					}
				}
			// Unlike the constructor, this setter does not compare the new value against Max.
			set
			{	lock(this)
					{	m_min = value;
					}
				}
		}

		/// <summary> The upper bound for the range </summary>
		public virtual T Max
		{	get
			{	lock(this)
					{	return m_max;
					}
				}
			set
			{	lock(this)
					{	m_max = value;
					}
				}
		}

		/// <summary>  <see cref="IRange.Min"/></summary>
		IComparable IRange.Min
		{	get { return this.Min; }
		}
		/// <summary> <see cref="IRange.Max"/></summary>
		IComparable IRange.Max
		{	get { return this.Max; }
		}
	}   // ConfigItemCheck_Range
}   // namespace Helper.Config
