using System;
using System.Runtime.Serialization;

namespace Helper.Config
{
    /// <summary>
    /// Binds the type names stored in older streams to the current types: a type that is no
    /// longer found in the assembly named in the stream is looked up by its full name in every
    /// loaded assembly.
    /// </summary>
    public class ConfigRenameBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            return Type.GetType(typeName + ", " + assemblyName, false) ?? AssemblyHelper.GetTypeFromString(typeName);
        }
    }
}
