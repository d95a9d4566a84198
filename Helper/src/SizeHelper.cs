using System.Reflection;
using System.Runtime.InteropServices;

namespace Helper
{
    public static class SizeHelper
    {
        /// <summary>
        /// A rough estimate: only instance fields declared on this type count, base class fields
        /// are left out, and padding is ignored.
        /// </summary>
        public static int GetApproximateSize(this System.Type type)
        {
            int size = 0;
            TypeInfo typeInfo = type.GetTypeInfo();
            foreach (var field in typeInfo.DeclaredFields)
            {
                if (field.IsStatic)
                {
                    continue;
                }

                System.Type fieldType = field.FieldType;
                if (fieldType.IsEnum)
                {
                    size += Marshal.SizeOf(System.Enum.GetUnderlyingType(fieldType));
                }
                else if (fieldType.IsValueType)
                {
                    // Marshal.SizeOf uses the unmanaged size. Value types it cannot marshal, such
                    // as DateTime or generic structs, count their instance fields instead.
                    size += fieldType.IsPrimitive || !(fieldType.IsAutoLayout || fieldType.IsGenericType) ? Marshal.SizeOf(fieldType) : GetApproximateSize(fieldType);
                }
                else
                {
                    // Each reference counts as one pointer: 4 bytes in a 32-bit process, 8 in a
                    // 64-bit one.
                    size += Marshal.SizeOf(typeof(System.IntPtr));
                }
            }

            return size;
        }
    }
}
