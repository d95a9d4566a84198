/*
 * Writes a tagged binary stream in which each object passed to WriteObject becomes a one-byte
 * ObjType tag followed by its payload. Primitives go through BinaryWriter, configuration types
 * through their own WriteToStream, and any other type through a shared BinaryFormatter. A list is
 * written as a count followed by tagged items. AddToInfo needs the writer to sit on a
 * MemoryStream, which the parameterless GetWriter provides, because it copies the stream's bytes
 * into a SerializationInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Helper.Config;

namespace Helper
{
    /// <summary>
    /// Writes what SerializationReader reads: each object with its ObjType tag first.
    /// </summary>
    public class SerializationWriter : BinaryWriter
    {
        /// <summary>
        /// One formatter for all writers, used only for the fallback case of WriteObject.
        /// </summary>
        static readonly BinaryFormatter s_binaryFormatter = new BinaryFormatter();

        public static SerializationWriter GetWriter()
        {
            return new SerializationWriter(new MemoryStream(), false);
        }

        public static SerializationWriter GetWriter(Stream s, bool leaveOpen)
        {
            return new SerializationWriter(s, leaveOpen);
        }

        public SerializationWriter(Stream s, bool leaveOpen) : base(s, System.Text.Encoding.UTF8, leaveOpen) { }

        /// <summary>
        /// Stores the bytes written so far under "X", where SerializationReader.GetReader finds them.
        /// </summary>
        public void AddToInfo(SerializationInfo info)
        {
            // Flushing moves buffered bytes into the stream before ToArray copies them; a writer
            // over any other stream type fails the cast.
            Flush();
            info.AddValue("X", ((MemoryStream)BaseStream).ToArray(), typeof(Byte[]));
        }

        public override void Write(String value)
        {
            // BinaryWriter cannot write a null string, so null gets only its tag; any other string
            // gets a tag followed by length-prefixed UTF-8 text.
            if (value == null)
            {
                Write((byte)ObjType.nullType);
            }
            else
            {
                Write((byte)ObjType.stringType);
                base.Write(value);
            }
        }

        public void Write<T>(IList<T> list)
        {
            if (list == null)
            {
                // A count of -1 marks a null list, which a count of 0 could not distinguish from
                // an empty one.
                Write(-1);
                return;
            }
            Write(list.Count);
            foreach (T item in list)
            {
                WriteObject(item);
            }
        }

        public void WriteObject(object obj)
        {
            switch (obj)
            {
                case null: Write((byte)ObjType.nullType); break;
                case bool v: Write((byte)ObjType.boolType); Write(v); break;
                case byte v: Write((byte)ObjType.byteType); Write(v); break;
                case UInt16 v: Write((byte)ObjType.uint16Type); Write(v); break;
                case UInt32 v: Write((byte)ObjType.uint32Type); Write(v); break;
                case UInt64 v: Write((byte)ObjType.uint64Type); Write(v); break;
                case sbyte v: Write((byte)ObjType.sbyteType); Write(v); break;
                case Int16 v: Write((byte)ObjType.int16Type); Write(v); break;
                case Int32 v: Write((byte)ObjType.int32Type); Write(v); break;
                case Int64 v: Write((byte)ObjType.int64Type); Write(v); break;
                case char v: Write((byte)ObjType.charType); Write(v); break;
                // Goes through the Write(String) override, which writes its own tag.
                case string v: Write(v); break;
                case Single v: Write((byte)ObjType.singleType); Write(v); break;
                case Double v: Write((byte)ObjType.doubleType); Write(v); break;
                case Decimal v: Write((byte)ObjType.decimalType); Write(v); break;
                // A DateTime is stored as its Ticks alone.
                case DateTime v: Write((byte)ObjType.dateTimeType); Write(v.Ticks); break;
                // Array elements follow the length raw, without per-element tags.
                case byte[] v: Write((byte)ObjType.byteArrayType); Write(v.Length); base.Write(v); break;
                case char[] v: Write((byte)ObjType.charArrayType); Write(v.Length); base.Write(v); break;
                case Configuration v: Write((byte)ObjType.configType); v.WriteToStream(this); break;
                case ConfigItem v: Write((byte)ObjType.cfgItemType); v.WriteToStream(this); break;
                case CfgType_IntList v: Write((byte)ObjType.cfgTypeListTypeInt); v.WriteToStream(this); break;
                case CfgType_DoubleList v: Write((byte)ObjType.cfgTypeListTypeDouble); v.WriteToStream(this); break;
                default:
                    Write((byte)ObjType.otherType);
                    // Flushing puts the tag into BaseStream before the formatter writes to that
                    // stream directly, bypassing the writer's buffer.
                    Flush();
                    s_binaryFormatter.Serialize(BaseStream, obj);
                    break;
            }
        }
    }
}
