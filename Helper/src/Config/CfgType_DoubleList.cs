/*
 * A list of doubles as a config value, with a semicolon-separated text form and a count-prefixed
 * binary stream form. The list storage and the constructors' work come from CfgType_List<double>.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Helper.Config
{
    [Serializable]
    public class CfgType_DoubleList : CfgType_List<double>
    {
        public CfgType_DoubleList()
        {
        }

        public CfgType_DoubleList(System.Collections.Generic.IList<double> val) : base(val)
        {
        }

        public CfgType_DoubleList(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
        {
        }

        public CfgType_DoubleList(SerializationReader sr) : base(sr)
        {
        }

        public override void FromString(string separatedString)
        {
            // Parses each part with the invariant culture, so "1.5;2" gives [1.5, 2.0]. Any
            // unparsable part, including the single empty part of an empty string, throws
            // FormatException.
            string[] kk = separatedString.Split(';');
            m_list = new double[kk.Length];
            for (int i = 0; i < kk.Length; i++)
            {
                m_list[i] = double.Parse(kk[i], CultureInfo.InvariantCulture);
            }
        }

        public override void ReadFromStream(SerializationReader sr)
        {
            // Reads an Int32 count and then that many doubles, the layout WriteToStream produces.
            // A count of zero or less leaves the current list unchanged.
            int numElements = sr.ReadInt32();
            if (numElements > 0)
            {
                double[] values = new double[numElements];
                for (int i = 0; i < numElements; i++)
                {
                    values[i] = sr.ReadDouble();
                }
                m_list = values;
            }
        }

        public override void WriteToStream(SerializationWriter sw)
        {
            int numElements = m_list.Count;
            sw.Write(numElements);
            if (numElements > 0)
            {
                for (int i = 0; i < numElements; i++)
                {
                    sw.Write(m_list[i]);
                }
            }
        }
    }
}
