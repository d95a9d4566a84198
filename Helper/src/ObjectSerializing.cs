namespace Helper
{
    /// <summary>
    /// Type tags of objects written to a byte stream.
    /// </summary>
    internal enum ObjType : byte
    {
        /// <summary>
        /// Tags are bytes and their numeric value is the member's position, so inserting or
        /// reordering members changes how existing streams are read; add new tags at the end only.
        /// </summary>
        nullType,

        boolType,
        byteType,
        uint16Type,
        uint32Type,
        uint64Type,
        sbyteType,
        int16Type,
        int32Type,
        int64Type,
        charType,
        stringType,
        singleType,
        doubleType,
        decimalType,
        dateTimeType,

        byteArrayType,
        charArrayType,

        // specific++
        otherType,

        configType,
        cfgItemType,

        cfgTypeListTypeInt,
        cfgTypeListTypeDouble,
    }

    /// <summary>
    /// Marks an object as being able to be written to and read from a byte stream.
    /// </summary>
    public interface IFastSerializerObject
    {
        /// <summary>
        /// The read order must mirror the write order exactly, because the stream carries no field
        /// names.
        /// </summary>
        void ReadFromStream(SerializationReader sr);
        void WriteToStream(SerializationWriter sw);
    }
}
