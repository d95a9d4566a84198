using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Helper.Config;

namespace Helper
{
    /// <summary>
    /// easy to use serialization reader for streams that use the SerializationWriter class
    /// </summary>
    public class SerializationReader : BinaryReader
    {
        /// <summary>
        /// binary formatter used for serializing and deserializing unkown objects
        /// </summary>
        static BinaryFormatter s_binaryFormatter = new BinaryFormatter() { Binder = new ConfigRenameBinder() };

        #region SerializationReader
        /// <summary>
        /// Gets a SerializationReader for the given serialization info
        /// </summary>
        /// <param name="info">serialization info containing the cfg as bytearray</param>
        /// <returns></returns>
        public static SerializationReader GetReader(SerializationInfo info)
        {
            Byte[] bytes = (Byte[])info.GetValue("X", typeof(Byte[]));
            return GetReader(new MemoryStream(bytes));
        }

        /// <summary>
        /// Gets a SerializationReader for the given stream
        /// </summary>
        /// <param name="s">stream containing the serialized object</param>
        /// <returns></returns>
        public static SerializationReader GetReader(Stream s)
        {
            return new SerializationReader(s);
        }

        /// <summary>
        /// External Constructor
        /// </summary>
        /// <param name="s">stream to read in</param>
        public SerializationReader(Stream s) : base(s) { }

        /// <summary>
        /// Overrides the System.IO.BinaryReader.ReadString() method to make it
        /// possible to read null strings 
        /// </summary>
        /// <returns>the read string or null</returns>
        public override String ReadString()
        {
            ObjType objType = (ObjType)ReadByte();
            if (objType == ObjType.stringType)
            {
                return base.ReadString();
            }
            return null;
        }

        /// <summary>
        /// Reads back all bytes for an array of bytes
        /// </summary>
        /// <returns>the byte array</returns>
        public Byte[] ReadByteArray()
        {
            Int32 nrBytes = ReadInt32();
            if (nrBytes > 0)
            {
                return base.ReadBytes(nrBytes);
            }
            else if (nrBytes < 0)
            {
                return null;
            }
            return new byte[] { };
        }

        /// <summary>
        /// Reads back all bytes for an array of chars
        /// </summary>
        /// <returns>the char array</returns>
        public Char[] ReadCharArray()
        {
            Int32 nrBytes = ReadInt32();
            if (nrBytes > 0)
            {
                return base.ReadChars(nrBytes);
            }
            else if (nrBytes < 0)
            {
                return null;
            }
            return new char[] { };
        }

        /// <summary>
        /// Reads back a DateTime
        /// </summary>
        /// <returns></returns>
        public DateTime ReadDateTime()
        {
            long time = ReadInt64();
            return new DateTime(time);
        }
        
        /// <summary>
        /// Reads back a generic list T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public IList<T> ReadList<T>()
        {
            int count = ReadInt32();
            if (count < 0)
            {
                return null;
            }
            IList<T> list = new List<T>(count);
            for(int i=0;i<count;i++)
            {
                list.Add((T)ReadObject());
            }
            return list;
        }

        public IDictionary<T, U> ReadDictionary<T, U>()
        {
            int count = ReadInt32();
            if (count < 0)
            {
                return null;
            }
            IDictionary<T, U> dictionary = new Dictionary<T, U>();
            for (int i = 0; i < count; i++)
            {
                dictionary[(T)ReadObject()] = (U)ReadObject();
            }
            return dictionary;
        }
        #endregion

        /// <summary>
        /// Reads back a CfgType_IntList
        /// </summary>
        /// <returns>configuration type int list</returns>
        CfgType_IntList ReadCfgType_IntList()
        {
            return new CfgType_IntList(this);
        }

        /// <summary>
        /// Reads back a CfgType_DoubleList
        /// </summary>
        /// <returns></returns>
        CfgType_DoubleList ReadCfgType_DoubleList()
        {
            return new CfgType_DoubleList(this);
        }

        /// <summary>
        /// Reads back a configuration
        /// </summary>
        /// <returns>configuration</returns>
        Configuration ReadConfiguration()
        {
            return new Configuration(this);
        }

        /// <summary>
        /// Reads back a configuration item
        /// </summary>
        /// <returns>configuration item</returns>
        ConfigItem ReadConfigItem()
        {
            return new ConfigItem(this);
        }

        /// <summary>
        /// Reads back a generic serialized object
        /// </summary>
        /// <returns>the read object</returns>
        object ReadSerializedObject()
        {
            return  s_binaryFormatter.Deserialize(this.BaseStream);
        }

        #region ReadObject

        /// <summary>
        /// Reads back any object (as per the children class's Write(Object o) method
        /// </summary>
        /// <returns>read-in object</returns>
        public object ReadObject()
        {
            switch ((ObjType)ReadByte())
            {
                case ObjType.boolType:
                    return ReadBoolean();
                case ObjType.byteType:
                    return ReadByte();
                case ObjType.uint16Type:
                    return ReadUInt16();
                case ObjType.uint32Type:
                    return ReadUInt32();
                case ObjType.uint64Type:
                    return ReadUInt64();
                case ObjType.sbyteType:
                    return ReadSByte();
                case ObjType.int16Type:
                    return ReadInt16();
                case ObjType.int32Type:
                    return ReadInt32();
                case ObjType.int64Type:
                    return ReadInt64();
                case ObjType.charType:
                    return ReadChar();
                case ObjType.stringType:
                    return base.ReadString();
                case ObjType.singleType:
                    return ReadSingle();
                case ObjType.doubleType:
                    return ReadDouble();
                case ObjType.decimalType:
                    return ReadDecimal();
                case ObjType.dateTimeType:
                    return ReadDateTime();

                case ObjType.byteArrayType:
                    return ReadByteArray();
                case ObjType.charArrayType:
                    return ReadCharArray();

                case ObjType.configType:
                    return ReadConfiguration();
                case ObjType.cfgItemType:
                    return ReadConfigItem();
                case ObjType.cfgTypeListTypeInt:
                    return ReadCfgType_IntList();
                case ObjType.cfgTypeListTypeDouble:
                    return ReadCfgType_DoubleList();
                case ObjType.otherType:
                    return ReadSerializedObject();
            }
            return null;
        }
        #endregion   
    }
}
