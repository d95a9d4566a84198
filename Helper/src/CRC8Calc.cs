/*
 * Computes table-driven 8-bit CRCs. GenerateTable builds a 256-entry table for one polynomial, and
 * Checksum folds a byte range through that table, starting from 0 with no final XOR. Instance
 * lazily creates one shared object for the CRC8 polynomial, and replacing Table changes every
 * later checksum from that object.
 */
using Helper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Helper
{
    public class CRC8Calc
    {
        /// <summary>
        /// A len of -1 takes the rest of data from offset on. offset + len must not exceed
        /// data.Count, or the indexer throws. An empty range returns 0.
        /// </summary>
        public byte Checksum(IReadOnlyList<byte> data, int offset = 0, int len = -1)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            byte hash = 0;
            if (len == -1)
            {
                len = data.Count - offset;
            }

            // Each step indexes the table with the running hash XOR the next byte, so the table
            // must hold at least 256 entries. A negative len other than -1 runs no steps and
            // returns 0.
            for (int i = offset; i < offset + len; ++i)
            {
                hash = m_lookupTable[hash ^ data[i]];
            }
            return hash;
        }

        byte[] m_lookupTable = new byte[256];

        public byte[] Table { get { return m_lookupTable; } set { m_lookupTable = value; } }

        public enum CRC8_POLY
        {
            CRC8 = 0xD5,
            CRC8_CCITT = 0x07,
            CRC8_DALLAS_MAXIM = 0x31,
            CRC8_SAE_J1850 = 0x1D,
            CRC_8_WCDMA = 0x9b,
        }

        public static byte[] GenerateTable(CRC8_POLY polynomial)
        {
            byte[] csTable = new byte[256];

            for (int i = 0; i < 256; ++i)
            {
                int curByte = i;
                for (int j = 0; j < 8; ++j)
                {
                    // Only bit 7 decides the XOR, and the byte cast below drops any bits shifted
                    // above it. So entry 1 ends up equal to the polynomial itself, for example
                    // 0x07 for CRC8_CCITT.
                    if ((curByte & 0x80) != 0)
                    {
                        curByte = (curByte << 1) ^ (int)polynomial;
                    }
                    else
                    {
                        curByte <<= 1;
                    }
                }
                csTable[i] = (byte)curByte;
            }

            return csTable;
        }

        private CRC8Calc(CRC8_POLY polynomial = CRC8_POLY.CRC8)
        {
            m_lookupTable = GenerateTable(polynomial);

            if (Debugger.IsAttached)
            {
                // Dump array structure for paste in code
                string s = "";
                for (int i = 0; i < m_lookupTable.Count(); i++)
                {
                    s += string.Format("0x{0:X02}", m_lookupTable[i]);
                    if (i < m_lookupTable.Count() - 1)
                        s += ((i % 16 == 15) ? ",\n" : ", ");
                }
            }
        }

        static CRC8Calc s_instance;
        /// <summary>
        /// Created on first use with CRC8_POLY.CRC8 and then reused for every later call.
        /// </summary>
        public static CRC8Calc Instance { get { return s_instance ?? (s_instance = new CRC8Calc(CRC8_POLY.CRC8)); } }
    }
}
