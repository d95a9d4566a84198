/*
 * A named configuration value whose CLR type follows its CfgItemType, with unit, description,
 * format and an optional ConfigItemCheck. A write through Value goes through ConvertValue, then
 * the check, then an equality test before storing and notifying, so the stored object keeps the
 * type DefaultValue gave it in the constructor. The text form comes from ValueAsString and
 * Get_XML_node and goes back in through SetValueFromXmlNode, which assigns Value; the binary form
 * goes through WriteToStream and ReadFromStream, which must keep the same field order. Clone
 * copies the check and any cloneable value and drops subscribers and Parent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml;

namespace Helper.Config
{
    /// <summary>
    /// One named, typed value of a Configuration, with its physical unit, description, format and
    /// an optional check that every new value must pass.
    /// </summary>
    public class ConfigItem : ICollectionItem<ConfigItem>, IConfigBase, IFastSerializerObject
    {
        /// <summary>
        /// WriteToStream stores the type as its int value, so inserting or reordering members
        /// changes what stored streams mean; VALID_TYPES_COUNT only counts and is refused by
        /// GetTypeFromString.
        /// </summary>
        public enum CfgItemType
        {
            cfgString,
            cfgInt,
            cfgDouble,
            cfgFloat,
            cfgBool,
            cfgSelect,
            cfgColor,
            cfgDateTime,
            cfgIP_Adress,
            cfgUnit,
            cfgCurve,
            cfgCurvePoint,
            cfgPassword,
            cfgRatio,
            cfgDoubleRange,
            cfgIntRange,
            cfgDoubleList,
            cfgIntList,
            cfgIgnoreResult,
            cfgBitmap,
            cfg_File,
            cfg_ImageFile,
            cfg_Path,
            VALID_TYPES_COUNT
        }

        /// <summary>
        /// Also stored as int by WriteToStream, so member order matters here as well.
        /// </summary>
        public enum CfgPhysUnit
        {
            phys_null,
            phys_none,
            phys_undefined,
            phys_IP,
            phys_Color
        }

        /// <summary>
        /// All text conversions use the invariant culture, so stored text reads back the same on
        /// any system culture.
        /// </summary>
        private static readonly CultureInfo s_inv = CultureInfo.InvariantCulture;

        private string m_name;
        private string m_description;
        private object m_value;

        public event PropertyChangedEventHandler PropertyChanged;

        public ConfigItem(CfgItemType type, string name, CfgPhysUnit physUnit, ConfigItemCheck itemCheck, object value, string format)
        {
            Type = type;
            m_name = name;
            PhysicalUnit = physUnit;
            ItemCheck = itemCheck;
            Format = format;
            // The default comes first because ConvertValue needs a current value: it matches the
            // incoming type against it, clones it for cfgSelect and converts to its type in the
            // default case.
            m_value = DefaultValue(type, name);
            // A null value keeps the default without running the check; any other value is
            // converted and checked, and the constructor throws MelronoException if that fails.
            if (value != null)
                Value = value;
        }

        public ConfigItem(SerializationReader sr)
        {
            // Every field, the value included, comes from the stream, with no conversion or check.
            ReadFromStream(sr);
        }

        #region properties
        public string Name
        {
            get { return m_name; }
            set
            {
                if (m_name != value)
                {
                    m_name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        public TypeCollection<ConfigItem> Parent { get; set; }

        public bool IsDisposed { get; private set; }

        public CfgItemType Type { get; private set; }

        public string Description
        {
            // The getter never returns null, so Get_XML_node can test Length directly.
            get { return m_description ?? string.Empty; }
            set { m_description = value; }
        }

        public string Format { get; set; }

        public CfgPhysUnit PhysicalUnit { get; set; }

        public ConfigItemCheck ItemCheck { get; set; }

        public string CheckHint { get; set; }

        /// <summary>
        /// Read-only items are not saved.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// The value, of the CLR type of the item's type. A new value is converted to that type
        /// and must pass the item check; otherwise a MelronoException is thrown and the value stays.
        /// </summary>
        public object Value
        {
            get { return m_value; }
            set
            {
                // Conversion runs before the check, so the check sees a value of the item's type;
                // a failure in either throws before the assignment, so the old value stays.
                object newValue = ConvertValue(value);
                ItemCheck?.CheckSetOk(newValue);
                // An equal value, such as 5.0 set again on a double item, raises no change.
                if (!Equals(m_value, newValue))
                {
                    m_value = newValue;
                    OnPropertyChanged(nameof(Value));
                }
            }
        }

        public string ValueAsString
        {
            get
            {
                // double and float are matched before IFormattable so they get the round-trip "R"
                // format; a PointF becomes "x;y", the same form the cfgCurvePoint case in
                // ConvertValue parses.
                switch (m_value)
                {
                    case double d: return d.ToString("R", s_inv);
                    case float f: return f.ToString("R", s_inv);
                    case DateTime t: return t.ToString("o", s_inv);
                    case Color c: return ColorTranslator.ToHtml(c);
                    case PointF p: return p.X.ToString("R", s_inv) + ";" + p.Y.ToString("R", s_inv);
                    case IFormattable v: return v.ToString(null, s_inv);
                    default: return m_value?.ToString() ?? string.Empty;
                }
            }
        }

        public double ValueAsDouble
        {
            get
            {
                // A double or float item holding NaN returns NaN; NaN from any other type means
                // the type has no numeric form, and that throws.
                double val = ConvertToDouble(m_value, Type);
                if (double.IsNaN(val) && !(m_value is double) && !(m_value is float))
                    throw new MelronoException(string.Format(HelperMessageResource.ConfigItem_ErrValueAsDouble, Name));
                return val;
            }
        }

        public int ValueAsInt
        {
            get
            {
                try
                {
                    // A double is rounded with halves to even, so 2.5 gives 2; a bool gives 0 or
                    // 1, and text is parsed. Any failure is wrapped with the item's name.
                    return Convert.ToInt32(m_value, s_inv);
                }
                catch (Exception exc)
                {
                    throw new MelronoException(string.Format(HelperMessageResource.ConfigItem_ErrValueAsInt, Name), exc);
                }
            }
        }
        #endregion

        #region type helpers
        public static CfgItemType GetTypeFromString(string type)
        {
            // Names are matched case-sensitively, and numeric text such as "2" also parses, here
            // to cfgDouble.
            if (Enum.TryParse(type, out CfgItemType result) && result != CfgItemType.VALID_TYPES_COUNT)
                return result;
            throw new MelronoException(string.Format(HelperMessageResource.ConfigItem_ErrTypeAttribute, type, type));
        }

        public static string GetStringFromType(CfgItemType type)
        {
            return type.ToString();
        }

        /// <summary>
        /// The unit of that name; phys_null for no name, phys_undefined for an unknown one.
        /// </summary>
        public static CfgPhysUnit PhysUnitFromString(string physUnit)
        {
            if (string.IsNullOrEmpty(physUnit))
                return CfgPhysUnit.phys_null;
            // An unknown name is not an error; it maps to phys_undefined.
            return Enum.TryParse(physUnit, out CfgPhysUnit result) ? result : CfgPhysUnit.phys_undefined;
        }

        /// <summary>
        /// The numeric form of a value of that type; NaN where the type has none.
        /// </summary>
        public static double ConvertToDouble(object value, CfgItemType type)
        {
            switch (type)
            {
                case CfgItemType.cfgInt:
                case CfgItemType.cfgDouble:
                case CfgItemType.cfgFloat:
                case CfgItemType.cfgRatio:
                case CfgItemType.cfgBool:
                case CfgItemType.cfgIgnoreResult:
                    // A bool gives 1.0 or 0.0, and a string is parsed in the invariant culture.
                    return Convert.ToDouble(value, s_inv);
                default:
                    return double.NaN;
            }
        }

        /// <summary>
        /// A value of that type from its numeric form; null where the type has none.
        /// </summary>
        public static object ConvertFromDouble(double value, CfgItemType type)
        {
            switch (type)
            {
                // Convert.ToInt32 rounds halves to even, so 2.5 gives 2 and 3.5 gives 4; a value
                // beyond the int range throws OverflowException.
                case CfgItemType.cfgInt: return Convert.ToInt32(value);
                case CfgItemType.cfgDouble:
                case CfgItemType.cfgRatio: return value;
                case CfgItemType.cfgFloat: return (float)value;
                case CfgItemType.cfgBool:
                // Any non-zero value, NaN included, becomes true.
                case CfgItemType.cfgIgnoreResult: return value != 0;
                default: return null;
            }
        }

        private static object DefaultValue(CfgItemType type, string name)
        {
            switch (type)
            {
                case CfgItemType.cfgString:
                case CfgItemType.cfgPassword:
                case CfgItemType.cfgUnit:
                case CfgItemType.cfgIP_Adress:
                case CfgItemType.cfgBitmap:
                case CfgItemType.cfg_File:
                case CfgItemType.cfg_ImageFile:
                case CfgItemType.cfg_Path: return string.Empty;
                case CfgItemType.cfgInt: return 0;
                case CfgItemType.cfgDouble:
                case CfgItemType.cfgRatio: return 0.0;
                case CfgItemType.cfgFloat: return 0f;
                case CfgItemType.cfgBool:
                case CfgItemType.cfgIgnoreResult: return false;
                // Mutable defaults are created anew on each call, so items never share one
                // instance.
                case CfgItemType.cfgSelect: return new CfgType_Select();
                case CfgItemType.cfgColor: return Color.Black;
                case CfgItemType.cfgDateTime: return DateTime.MinValue;
                case CfgItemType.cfgCurve: return new ConfigItemValue_Curve(name);
                case CfgItemType.cfgCurvePoint: return new PointF();
                case CfgItemType.cfgDoubleRange: return new CfgType_DoubleRange(0.0, 0.0);
                case CfgItemType.cfgIntRange: return new CfgType_IntRange(0, 0);
                case CfgItemType.cfgDoubleList: return new CfgType_DoubleList();
                case CfgItemType.cfgIntList: return new CfgType_IntList();
                // Only VALID_TYPES_COUNT reaches this, so an item of that type cannot be
                // constructed.
                default: throw new MelronoException(string.Format(HelperMessageResource.ConfigItem_ErrConstructType, type));
            }
        }

        /// <summary>
        /// Converts a value (or its text, read in the invariant culture) to the item's type.
        /// </summary>
        private object ConvertValue(object value)
        {
            // When the incoming value already has the current value's runtime type it is stored as
            // it is, the same instance for reference types; an int set on a double item goes on to
            // the default case and becomes 5.0 from 5.
            object current = m_value;
            // An IP address is held as a string, so it is checked even when a string comes in.
            if (Type != CfgItemType.cfgIP_Adress && value != null && current != null && value.GetType() == current.GetType())
                return value;

            // text is null whenever the value is not a string; the cases below decide whether that
            // is allowed.
            string text = value as string;
            try
            {
                switch (Type)
                {
                    case CfgItemType.cfgIP_Adress:
                        // Null or empty text passes as "no address"; only non-empty text that does
                        // not parse is refused.
                        if (!string.IsNullOrEmpty(text) && !IPAddress.TryParse(text, out _))
                            throw new MelronoException(string.Format(HelperMessageResource.ConfigItem_ErrConvertIP, Name, text));
                        return text ?? Convert.ToString(value, s_inv) ?? string.Empty;
                    case CfgItemType.cfgColor:
                        // Only text is accepted; the InvalidCastException is wrapped by the catch
                        // below into the general conversion error.
                        if (text == null)
                            throw new InvalidCastException();
                        try { return ColorTranslator.FromHtml(text); }
                        catch (Exception exc) { throw new MelronoException(string.Format(HelperMessageResource.ConfigItem_ErrConvertColor, Name, text), exc); }
                    case CfgItemType.cfgSelect:
                        // The current value is cloned so its list of choices is kept, and the
                        // selection is made on the copy; a text not in the list throws
                        // MelronoException, which the catch passes on unchanged.
                        var select = (CfgType_Select)((CfgType_Select)current).Clone();
                        select.SelectValue(text ?? Convert.ToString(value, s_inv), true);
                        return select;
                    case CfgItemType.cfgDoubleRange:
                        return new CfgType_DoubleRange(text);
                    case CfgItemType.cfgIntRange:
                        return new CfgType_IntRange(text);
                    case CfgItemType.cfgDoubleList:
                    case CfgItemType.cfgIntList:
                        // Lists come either from ';'-separated text or from any IEnumerable whose
                        // elements are converted one by one in the invariant culture.
                        if (Type == CfgItemType.cfgIntList)
                            return text != null ? FromString(new CfgType_IntList(), text) : new CfgType_IntList(((System.Collections.IEnumerable)value).Cast<object>().Select(v => Convert.ToInt32(v, s_inv)).ToList());
                        return text != null ? FromString(new CfgType_DoubleList(), text) : new CfgType_DoubleList(((System.Collections.IEnumerable)value).Cast<object>().Select(v => Convert.ToDouble(v, s_inv)).ToList());
                    case CfgItemType.cfgCurvePoint:
                        // Text is read as "x;y", the form ValueAsString writes, so "1.5;2" gives
                        // the point (1.5, 2).
                        string[] xy = text.Split(';');
                        return new PointF(float.Parse(xy[0], s_inv), float.Parse(xy[1], s_inv));
                    case CfgItemType.cfgDateTime:
                        // RoundtripKind keeps the DateTimeKind written by the "o" format in
                        // ValueAsString.
                        return text != null ? DateTime.Parse(text, s_inv, DateTimeStyles.RoundtripKind) : Convert.ToDateTime(value, s_inv);
                    case CfgItemType.cfgCurve:
                        // A value that is not a curve throws InvalidCastException here, which is
                        // wrapped below.
                        return (ConfigItemValue_Curve)value;
                    case CfgItemType.cfgString:
                        return Convert.ToString(value, s_inv);
                    default:
                        if (value == null)
                            throw new InvalidCastException();
                        // This covers the numeric and bool types: "3" on an int item gives 3 and
                        // "True" on a bool item gives true; a null value throws and is wrapped.
                        return Convert.ChangeType(value, current.GetType(), s_inv);
                }
            }
            catch (MelronoException)
            {
                // MelronoExceptions keep their specific message; any other failure is wrapped with
                // the item's name and the value.
                throw;
            }
            catch (Exception exc)
            {
                throw new MelronoException(string.Format(HelperMessageResource.ConfigItem_ErrSetValueConvert, Name, value), exc);
            }
        }

        private static CfgType_List<T> FromString<T>(CfgType_List<T> list, string text)
        {
            // Empty text leaves the list empty without calling the subclass parser.
            if (text.Length > 0)
                list.FromString(text);
            return list;
        }
        #endregion

        #region XML
        /// <summary>
        /// Sets the value from the Value attribute of an item node.
        /// </summary>
        public void SetValueFromXmlNode(XmlNode node)
        {
            XmlAttribute attr = node?.Attributes?[CFG_XML.ATTR_VALUE];
            if (attr == null)
                throw new MelronoException(HelperMessageResource.ConfigItem_ErrInvalidXmlNode, Name);
            // A select value not among the current choices replaces the whole select with a
            // one-entry list holding it, which Value stores as it is because the types match;
            // curve items are left unchanged.
            if (Type == CfgItemType.cfgSelect && !((CfgType_Select)m_value).Items.Contains(attr.Value))
                Value = new CfgType_Select(new[] { attr.Value });
            else if (Type != CfgItemType.cfgCurve)
                Value = attr.Value;
        }

        /// <summary>
        /// Sets the bounds of the range check (making one for a numeric item without a check); a
        /// bound given as null stays as it is.
        /// </summary>
        public void UpdateItemCheck(string min, string max)
        {
            // With both bounds empty nothing changes, and no check is created.
            if (string.IsNullOrEmpty(min) && string.IsNullOrEmpty(max))
                return;
            if (ItemCheck == null)
            {
                // Int lists and int ranges get an int range check, double-based types a double
                // one; other types get no check, so the SetBounds call below does nothing for
                // them.
                if (Type == CfgItemType.cfgInt || Type == CfgItemType.cfgIntList || Type == CfgItemType.cfgIntRange)
                    ItemCheck = new ConfigItemCheck_intRange(int.MinValue, int.MaxValue);
                else if (Type == CfgItemType.cfgDouble || Type == CfgItemType.cfgFloat || Type == CfgItemType.cfgRatio ||
                         Type == CfgItemType.cfgDoubleList || Type == CfgItemType.cfgDoubleRange)
                    ItemCheck = new ConfigItemCheck_doubleRange(double.MinValue, double.MaxValue);
            }
            // Empty text is turned into null, so an empty bound leaves that bound as it is.
            ItemCheck?.SetBounds(string.IsNullOrEmpty(min) ? null : min, string.IsNullOrEmpty(max) ? null : max);
        }

        /// <summary>
        /// The item as a CfgItem node: Name, Value, Type, PhysicalUnit, Description and Format when
        /// set, then the attributes of its check.
        /// </summary>
        public XmlNode Get_XML_node(XmlDocument doc)
        {
            XmlElement node = doc.CreateElement(CFG_XML.ELEM_ITEM);
            node.SetAttribute(CFG_XML.ATTR_NAME, Name);
            // This is the same text that SetValueFromXmlNode later feeds back into Value.
            node.SetAttribute(CFG_XML.ATTR_VALUE, ValueAsString);
            node.SetAttribute(CFG_XML.ATTR_TYPE, GetStringFromType(Type));
            node.SetAttribute(CFG_XML.ATTR_PHYS, PhysicalUnit.ToString());
            if (Description.Length > 0)
                node.SetAttribute(CFG_XML.ATTR_DESCR, Description);
            if (!string.IsNullOrEmpty(Format))
                node.SetAttribute(CFG_XML.ATTR_FORMAT, Format);
            // The check adds its own attributes to the node.
            ItemCheck?.Get_XML_SaveAttributes(doc, node);
            return node;
        }
        #endregion

        /// <summary>
        /// Widens this item's check so that it also admits what the other item's check admits.
        /// </summary>
        public void ExtendCheck(ConfigItem srcItem)
        {
            // Nothing happens unless both items have a check.
            if (ItemCheck != null && srcItem?.ItemCheck != null)
                ItemCheck.ExtendCheck(srcItem.ItemCheck);
        }

        #region serialization
        /// <summary>
        /// The field order must match ReadFromStream exactly; the check's type name is written even
        /// when null, and the check's XML follows only when a check exists.
        /// </summary>
        public void WriteToStream(SerializationWriter sw)
        {
            sw.Write(Name);
            sw.Write((int)Type);
            sw.Write((int)PhysicalUnit);
            sw.Write(m_description);
            sw.Write(Format);
            sw.Write(CheckHint);
            sw.Write(IsReadOnly);
            sw.Write(ItemCheck?.GetType().AssemblyQualifiedName);
            if (ItemCheck != null)
            {
                XmlDocument doc = new XmlDocument();
                XmlNode node = doc.CreateElement(CFG_XML.ELEM_ITEM);
                ItemCheck.Get_XML_SaveAttributes(doc, node);
                sw.Write(node.OuterXml);
            }
            sw.WriteObject(m_value);
        }

        public void ReadFromStream(SerializationReader sr)
        {
            m_name = sr.ReadString();
            Type = (CfgItemType)sr.ReadInt32();
            PhysicalUnit = (CfgPhysUnit)sr.ReadInt32();
            m_description = sr.ReadString();
            Format = sr.ReadString();
            CheckHint = sr.ReadString();
            IsReadOnly = sr.ReadBoolean();
            string checkType = sr.ReadString();
            if (checkType != null)
            {
                // The check type is loaded by its assembly-qualified name and throws if not found;
                // it needs a public parameterless constructor, and its settings are then read back
                // from the XML written by WriteToStream.
                ItemCheck = (ConfigItemCheck)Activator.CreateInstance(System.Type.GetType(checkType, true));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(sr.ReadString());
                ItemCheck.GetFromNode(doc.DocumentElement);
            }
            // The value is stored directly, without ConvertValue or the check.
            m_value = sr.ReadObject();
        }
        #endregion

        public object Clone()
        {
            var copy = (ConfigItem)MemberwiseClone();
            // The copy starts with no subscribers and no Parent, so it belongs to no collection
            // until added.
            copy.PropertyChanged = null;
            copy.Parent = null;
            copy.ItemCheck = ItemCheck?.Clone();
            // Values that are not ICloneable, such as strings, numbers and colours, are shared
            // between the item and its copy.
            copy.m_value = m_value is ICloneable cloneable ? cloneable.Clone() : m_value;
            return copy;
        }

        public void Dispose()
        {
            // Dispose only marks the item and detaches it from its parent; PropertyChanged
            // subscribers stay attached.
            IsDisposed = true;
            Parent = null;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The value as text.
        /// </summary>
        public override string ToString()
        {
            return ValueAsString;
        }
    }
}
