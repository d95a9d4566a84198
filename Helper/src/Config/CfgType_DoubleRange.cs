/*
 * A min/max range of doubles that supplies the comparison and parsing CfgType_GenericRange<double>
 * needs for its setters and string form.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Helper.Config
{
    [Serializable]
    public class CfgType_DoubleRange : CfgType_GenericRange<double>
    {
        #region Constructors

        public CfgType_DoubleRange()
            : base()
        {
        }

        public CfgType_DoubleRange(double min, double max)
            : base(min, max)
        {
        }

        public CfgType_DoubleRange(string range)
            : base(range)
        {
        }

        public CfgType_DoubleRange(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion Constructors

        protected override int Compare(double a, double b)
        {
            // A NaN on either side skips the tolerance test and goes to double.CompareTo.
            if (!double.IsNaN(a) && !double.IsNaN(b) && Math.Abs(a - b) < double.Epsilon)
            {
                return 0;
            }
            else
            {
                return a.CompareTo(b);
            }
        }

        protected override double Parse(string source)
        {
            double result = 0.0;

            // Accepts any number style in the invariant culture, so "1,000.5" becomes 1000.5. Text
            // that cannot be parsed maps to double.MinValue when it starts with '-' and to
            // double.MaxValue otherwise. For example, FromString("0;") gives a range from 0 to
            // MaxValue.
            if (!double.TryParse(source, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
            {
                if (source.StartsWith("-"))
                {
                    result = double.MinValue;
                }
                else
                {
                    result = double.MaxValue;
                }
            }

            return result;
        }
    }
}
