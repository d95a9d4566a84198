/*
 * An int min/max range for CfgType_GenericRange<int> that compares with int.CompareTo.
 */
using System;
using System.Runtime.Serialization;

namespace Helper.Config
{
    [Serializable]
    public class CfgType_IntRange : CfgType_GenericRange<int>
    {
        #region Constructors

        public CfgType_IntRange()
            : base()
        {
        }

        public CfgType_IntRange(int min, int max)
            : base(min, max)
        {
        }

        public CfgType_IntRange(string range)
            : base(range)
        {
        }

        public CfgType_IntRange(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion Constructors

        protected override int Compare(int a, int b)
        {
            return a.CompareTo(b);
        }

        protected override int Parse(string source)
        {
            // Text that is not an integer is not mapped to a limit as in the double range;
            // int.Parse throws instead. FromString("1;x") therefore fails with FormatException
            // after Min has already been set to 1.
            return int.Parse(source);
        }
    }
}
