/*
 * A list of ints as a config value, with a semicolon-separated text form and a count-prefixed
 * binary stream form over the CfgType_List<int> storage.
 */
using System.Runtime.Serialization;

namespace Helper.Config
{
    [System.Serializable]
    public class CfgType_IntList : CfgType_List<int>
    {
        public CfgType_IntList()
        {
        }

        public CfgType_IntList(System.Collections.Generic.IList<int> val) : base(val)
        {
        }

        public CfgType_IntList(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
        {
        }

        public CfgType_IntList(SerializationReader sr) : base(sr)
        {
        }

        public override void FromString(string separatedString)
        {
            // int.Parse here uses the current culture, unlike the invariant parsing in
            // CfgType_DoubleList. "3;-4" gives [3, -4], and an empty part throws FormatException.
            string[] kk = separatedString.Split(';');
            m_list = new int[kk.Length];
            for (int i = 0; i < kk.Length; i++)
                m_list[i] = int.Parse(kk[i]);
        }

        public override void ReadFromStream(SerializationReader sr)
        {
            // Expects an Int32 count followed by that many Int32 values, matching WriteToStream. A
            // count of zero or less keeps the current list.
            int numElements = sr.ReadInt32();
            if (numElements > 0)
            {
                int[] values = new int[numElements];
                for (int i = 0; i < numElements; i++)
                {
                    values[i] = sr.ReadInt32();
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
