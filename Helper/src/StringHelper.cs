using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Helper;
using static Helper.HelperMessageResource;

/// <summary>
/// Helper class for String stuff
/// </summary>
public static class StringHelper
{
    private static char[] numerals = "0123456789".ToCharArray();
    private static char[] pathSeparators = new char[] { '/', '\\' };
    /// <summary>
    /// Keyed by separator string, each value listing every culture that uses that separator; filled
    /// once in the static constructor.
    /// </summary>
    private static Dictionary<String, List<CultureInfo>> s_numberDecimalSeparators;
    private static Dictionary<String, List<CultureInfo>> s_numberGroupSeparators;
    private static char[] s_numberGroupSeparatorChars;
    private static char[] s_numberDecimalSeparatorChars;

    static StringHelper()
    {
        s_numberDecimalSeparators = new Dictionary<String, List<CultureInfo>>();
        s_numberGroupSeparators = new Dictionary<String, List<CultureInfo>>();
        // AllCultures includes neutral and specific cultures, so one separator usually maps to
        // many cultures.
        foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
        {
            if (s_numberDecimalSeparators.ContainsKey(culture.NumberFormat.NumberDecimalSeparator))
                s_numberDecimalSeparators[culture.NumberFormat.NumberDecimalSeparator].Add(culture);
            else
                s_numberDecimalSeparators.Add(culture.NumberFormat.NumberDecimalSeparator, new List<CultureInfo>(new CultureInfo[] { culture }));

            if (s_numberGroupSeparators.ContainsKey(culture.NumberFormat.NumberGroupSeparator))
                s_numberGroupSeparators[culture.NumberFormat.NumberGroupSeparator].Add(culture);
            else
                s_numberGroupSeparators.Add(culture.NumberFormat.NumberGroupSeparator, new List<CultureInfo>(new CultureInfo[] { culture }));
        }
        // Concatenates all distinct separator strings into one char array, so a multi-character
        // separator contributes each of its characters separately.
        s_numberDecimalSeparatorChars = s_numberDecimalSeparators.Keys.Aggregate((a, b) => a + b).ToCharArray();
        s_numberGroupSeparatorChars = s_numberGroupSeparators.Keys.Aggregate((a, b) => a + b).ToCharArray();
    }

    /// <summary>
    /// Return value as string with relevant numerals only
    /// </summary>
    public static string RelevantNumerals(double value, int relevantDigitsTotal, CultureInfo culture = null)
    {
        string result = "";

        if (!Double.IsNaN(value) && (!Double.IsInfinity(value)))
        {
            // The integer part sets how many digits are already used. For 123.456 with 5 relevant
            // digits, "123" takes 3, which leaves 2 fractional places, giving "123.46".
            string valStr = Math.Truncate(Math.Abs(value)).ToString();
            // A zero integer part counts as no digits, so 0.012345 with 3 relevant digits keeps 3
            // fractional places and gives "0.012".
            int truncated = valStr == "0" ? 0 : valStr.Length;
            int relevantDigitsBehind = relevantDigitsTotal > truncated ? relevantDigitsTotal - truncated : 0;
            // '#' drops trailing zeros, so 1.5 with 4 relevant digits gives "1.5" and not "1.500".
            string zeroes = new string('#', relevantDigitsBehind);
            string format = "{0:0." + zeroes + "}";
            // With no culture given, CurrentUICulture formats the number, not CurrentCulture.
            result = string.Format(culture == null ? CultureInfo.CurrentUICulture : culture, format, value);
        }

        return result;
    }

    /// <summary>
    /// Convert given string to floating point number and return result.
    /// In case of parsing error this function returns NaN (= Not a Number).
    /// 'value'     As String containing the text to be parsed.
    /// 'culture'   Culture to use to parse the text.
    /// </summary>
    public static Double ParseNumeralString(String value, CultureInfo culture)
    {
        return (double)ParseNumeralString(value, culture, typeof(double));
    }

    /// <summary>
    /// Convert given string to numeric value according to target type and return result.
    /// If conversion fails value is set to the respective NaN (= Not a Number) value for target type (double.NaN, float.NaN, int.MaxValue, uint.MaxValue).
    /// For unsupported target types, value is set to null.
    /// </summary>
    public static object ParseNumeralString(String value, CultureInfo culture, Type targetType)
    {
        // Null, empty or whitespace input gives NaN for double, and the matching fallback value
        // for the other types.
        String s = value;

        if (targetType == typeof(double))
        {
            if (!string.IsNullOrWhiteSpace(s))
            {
                if (culture == CultureInfo.InvariantCulture)
                {
                    // NumberStyles.Any allows currency symbols, thousands separators, exponents
                    // and surrounding whitespace.
                    if (Double.TryParse(s, NumberStyles.Any, culture, out Double ret))
                        return ret;
                }
                else if (Double.TryParse(s, NumberStyles.Any, culture, out Double ret))
                    return ret;
            }

            // NaN serves as the failure marker; the float, int and uint branches map it to their
            // own fallback values.
            return Double.NaN;
        }
        else if (targetType == typeof(float))
        {
            Double v = (Double)ParseNumeralString(value, culture, typeof(double));
            if (Double.IsNaN(v))
                return float.NaN;

            return (float)v;
        }
        else if (targetType == typeof(int))
        {
            // The parse goes through double first. Convert.ToInt32 rounds half to even, so "2.5"
            // gives 2, and a value outside the int range throws OverflowException.
            double v = (Double)ParseNumeralString(value, culture, typeof(double));
            // A valid input of int.MaxValue cannot be told apart from a parse failure.
            if (Double.IsNaN(v))
                return int.MaxValue;

            return Convert.ToInt32(v);
        }
        else if (targetType == typeof(uint))
        {
            // Convert.ToUInt32 throws OverflowException for negative values, for example "-1".
            double v = (Double)ParseNumeralString(value, culture, typeof(double));
            if (Double.IsNaN(v))
                return uint.MaxValue;

            return Convert.ToUInt32(v);
        }

        // Unsupported target types return null instead of throwing.
        return null;
    }

    /// <summary>
    /// Returns null when the node or attribute is missing and errorOnMissingItem is false.
    /// Otherwise it throws MelronoException, with the config name, attribute and node XML in the inner
    /// exception.
    /// </summary>
    public static string XMLGetAttribute(XmlNode node, string attribute, string cfgName, bool errorOnMissingItem = true)
    {
        string attributeValue = null;

        if (node != null)
        {
            if (node.Attributes[attribute] != null)
            {
                attributeValue = node.Attributes[attribute].Value;
            }
            else if (errorOnMissingItem)
            {
                MelronoException cause = new MelronoException("Config.='" + cfgName + "'\r\nAttrib.='" + attribute + "'\r\n" + "\r\nNode=" + node.OuterXml);
                throw new MelronoException(ErrString_AttributeNotFound, cause);
            }
        }
        else if (errorOnMissingItem)
        {
            MelronoException cause = new MelronoException("Config.='" + cfgName + "'\r\nAttrib.='" + attribute + "'\r\n" + "\r\nNode=" + node?.OuterXml);
            throw new MelronoException(ErrString_InvalidNode, cause);
        }

        return attributeValue;
    }

    /// <summary>
    /// Prefix and postfix are regular expressions, so regex metacharacters in them must be escaped.
    /// Returns the text between the first prefix match and the first postfix match after it.
    /// </summary>
    public static string GetMiddleString(string input, string prefix, string postfix)
    {
        string result = "";

        string errorMessage = "Input='" + input + "', prefix='" + prefix + "', postfix='" + postfix + "'.";

        // Find start of string to return
        Regex regex = new Regex(prefix);
        Match match = regex.Match(input);
        // This is computed before the Success check, and match.Length is used instead, so a regex
        // prefix whose match length differs from its pattern length still cuts in the right place.
        int startPos = match.Index+prefix.Length;
        if (match.Success)
        {
            // Find end of string to return
            string searchPart = input.Substring(match.Index + match.Length);
            regex = new Regex(postfix);
            match = regex.Match(searchPart);
            if (match.Success)
            {
                string str = searchPart.Substring(0, match.Index);
                result = str;
            }
            else
            {
                throw new MelronoException(ErrString_GetMiddleStringPostfix, errorMessage);
            }
        }
        else
        {
            throw new MelronoException(ErrString_GetMiddleStringPrefix, errorMessage);
        }

        return result;
    }

    public static int GetIntFromString(string input, string prefix, string postfix)
    {
        int result = 0;

        string str = GetMiddleString(input, prefix, postfix);
        // int.Parse uses the current culture and throws FormatException when the text between the
        // markers is not an integer.
        result = int.Parse(str);

        return result;
    }

    public static string GetMD5Hash(string value)
    {
        using (var md5 = MD5.Create())
        {
            // Encoding.Default is the machine's ANSI code page, so a non-ASCII input can hash
            // differently on machines with different code pages.
            byte[] byteArr = Encoding.Default.GetBytes(value);

            byte[] hash = md5.ComputeHash(byteArr);
            StringBuilder sb = new StringBuilder(hash.Length * 2);

            foreach (byte b in hash)
                sb.Append(b.ToString("X2"));

            return sb.ToString();
        }
    }

    public static string RectF_ToString(System.Drawing.RectangleF rect)
    {
        string description = string.Format("x={0:F4}, y={1:F4}, w={2:F4}, h={3:F4}   -- l={4:F4}, r={5:F4}, t={6:F4}, b={7:F4}",
                            rect.Left, rect.Top, rect.Width, rect.Height,
                            rect.Left, rect.Right, rect.Top, rect.Bottom);
        return description;
    }

    /// <summary>
    /// Returns all numeral character.
    /// </summary>
    public static char[] Numerals
    {
        get
        {
            return numerals;
        }
    }

    /// <summary>
    /// Returns valid path separator characters
    /// </summary>
    public static char[] PathSeparators
    {
        get
        {
            return pathSeparators;
        }
    }

    public static int GetNumberOfArguments(string format)
    {
        // Counts placeholders such as "{0}" or "{1:F4}". A repeated index counts each time, so
        // "{0} {0}" gives 2, and escaped "{{0}}" still matches.
        var r = new Regex(@"\{\d+(?:\:?[^}]*)\}"); 
        return r.Matches(format).Count;
    }

    /// <summary>
    /// Split an indexed name to name and index.
    /// </summary>
    /// <param name="str">for example: 'MelronoFile_000'</param>
    /// <returns>name = 'MelronoFile', index=0</returns>
    public static (string name, int index) SplitIndexedName(string str)
    {
        // Names ending in letters return index -1. Otherwise the name must split at one underscore
        // followed by three digits.
        if (String.IsNullOrEmpty(str)) throw new ArgumentException("String is null or empty.", nameof(str));
        // "MelronoFile_000" gives ("MelronoFile", 0), and "Plate_012" gives ("Plate", 12).
        if (Regex.IsMatch(str, @"[a-zA-Z]+$")) return (str, -1);
        var split = Regex.Split(str, @"(?=[a-zA-Z]*)_(?=\d{3})");
        // A name with no "_ddd" part, or with more than one, yields a split count other than 2 and
        // throws.
        if (split.Length != 2) throw new IndexOutOfRangeException("Result must contain two items.");
        return (split[0], int.Parse(split[1]));
    }

    /// <summary>
    /// Returns String with the all specified case-insensitive matches replaced with other specified String
    /// </summary>
    /// <param name="source">The string in which you want to replace substring</param>
    /// <param name="oldValue">The substring to search for</param>
    /// <param name="newValue">The substring used to replace</param>
    /// <param name="offset">Positive or negative offset of replacement. Default is 0.</param>
    /// <returns></returns>
    public static string ReplaceStringIgnoreCase(this string source, string oldValue, string newValue, int offset = 0)
    {
        if (!String.IsNullOrEmpty(source))
        {
            if (oldValue == null) throw new ArgumentNullException(nameof(oldValue));
            if (newValue == null) throw new ArgumentNullException(nameof(newValue));
            // Only the first match is replaced; later occurrences stay unchanged.
            if (!String.IsNullOrEmpty(source) && !String.IsNullOrEmpty(oldValue))
            {
                var idx = source.IndexOf(oldValue, StringComparison.InvariantCultureIgnoreCase);
                if (idx >= 0)
                {
                    // offset moves only the start of the cut. A negative offset also removes
                    // characters before the match, clamped at 0. The tail always resumes right
                    // after oldValue.
                    return source.Substring(0, Math.Max(idx + offset, 0)) + newValue + source.Substring(idx + oldValue.Length);
                }
            }
        }
        return source;
    }

    /// <summary>
    /// Returns a value indicating if a search string is contained in the source.
    /// </summary>
    /// <param name="source">Searched</param>
    /// <param name="value">Search string</param>
    /// <param name="comparisonType">Type of comparison.</param>
    public static bool Contains(this string source, string value, StringComparison comparisonType)
    {
        // Null or empty source or value always returns false, even though string.Contains would
        // return true for an empty value.
        return (!String.IsNullOrEmpty(source) && !String.IsNullOrEmpty(value) && source.IndexOf(value, 0, comparisonType) >= 0);
    }

    /// <summary>
    /// Convert full ROI name to well name.
    /// </summary>
    /// <param name="roiName">E.g. '1_Reservoir2BLOB_00'</param>
    /// <returns>Well name, e.g. 'C-02'.</returns>
    public static string ROINameToWellName(string roiName)
    {
        string output = roiName;
        if (!String.IsNullOrEmpty(roiName))
        {
            string well = @"(?<well>[A-Z]{1}-\d\d)";
            string suffix = @"_\w{3,}BLOB_\d{1,}";
            var regex = new Regex(well + suffix);
            // The input is uppercased, so a lowercase well letter also matches, and the returned
            // well name is uppercase.
            var match = regex.Match(roiName.ToUpper());
            if (match.Success)
            {
                // When nothing matches, the input comes back unchanged, not empty.
                output = match.Groups["well"].Value;
            }
        }
        return output;
    }
}
