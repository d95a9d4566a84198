using System;
using System.Runtime.InteropServices;

namespace Helper.Comm
{
    /// <summary>
    /// A 4-byte parameter value, readable as its bytes, two ushorts, an int, a uint or a float.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct ParamUnion
    {
        [FieldOffset(0)] public byte B0;
        [FieldOffset(1)] public byte B1;
        [FieldOffset(2)] public byte B2;
        [FieldOffset(3)] public byte B3;
        [FieldOffset(0)] public UInt16 US0;
        [FieldOffset(2)] public UInt16 US1;
        [FieldOffset(0)] public Int32 I;
        [FieldOffset(0)] public UInt32 UI;
        [FieldOffset(0)] public float F;
    }

    /// <summary>
    /// A text of four characters, used as a key (e.g. an instrument identification).
    /// </summary>
    public struct String4 : IEquatable<String4>
    {
        private readonly string m_value;

        private String4(string value) { m_value = value; }

        public static explicit operator String4(string value)
        {
            if (value == null || value.Length != 4)
                throw new ArgumentException("A String4 needs exactly four characters.", nameof(value));
            return new String4(value);
        }

        public bool Equals(String4 other) => string.Equals(m_value, other.m_value, StringComparison.Ordinal);
        public override bool Equals(object obj) => obj is String4 other && Equals(other);
        public override int GetHashCode() => m_value?.GetHashCode() ?? 0;
        public override string ToString() => m_value ?? string.Empty;
    }
}
