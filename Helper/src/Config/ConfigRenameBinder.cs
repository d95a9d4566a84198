using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Helper.Config
{
    /// <summary>
    /// Binds the type names stored in older streams to the current types: a type that is no
    /// longer found in the assembly named in the stream is looked up by its full name in every
    /// loaded assembly. Only this program's types, value types and strings, and arrays and
    /// generic collections of them, are bound; any other type is refused, because building it
    /// could run code the stream chooses.
    /// </summary>
    public class ConfigRenameBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName, false) ?? AssemblyHelper.GetTypeFromString(typeName);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("The type " + typeName + " may not be read from a stream.");
            }
            return type;
        }

        /// <summary>
        /// A type of this program is declared in Helper or in an assembly that references it.
        /// </summary>
        private static bool IsAllowed(Type type)
        {
            if (type.HasElementType)
            {
                return IsAllowed(type.GetElementType());
            }

            var helper = typeof(ConfigRenameBinder).Assembly;
            bool own = type.Assembly == helper || type.Assembly.GetReferencedAssemblies().Any(a => a.Name == helper.GetName().Name);
            bool plain = type.IsValueType || type == typeof(string) || (type.IsGenericType && type.Namespace == "System.Collections.Generic");
            return (own || plain) && type.GetGenericArguments().All(IsAllowed);
        }
    }
}
