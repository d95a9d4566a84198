using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Helper
{
    /// <summary>
    /// Types by name, objects by class name, files and the application's own file version and folder.
    /// </summary>
    public static class AssemblyHelper
    {
        private static readonly Assembly s_appAssembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();

        /// <summary>
        /// File version of the application (the entry assembly).
        /// </summary>
        public static readonly string APP_FILE_FILE_VERSION = FileVersionInfo.GetVersionInfo(s_appAssembly.Location).FileVersion;

        /// <summary>
        /// Folder the application runs from.
        /// </summary>
        public static string AppDirectory => AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// The type of a full class name (optionally assembly qualified), searched in every loaded
        /// assembly; null when no assembly holds it.
        /// </summary>
        public static Type GetTypeFromString(string className)
        {
            if (string.IsNullOrEmpty(className))
                return null;

            Type type = Type.GetType(className, false) ??
                        AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className, false)).FirstOrDefault(t => t != null);

            if (type == null)
                LogInstance.Operation.Warn(string.Format(HelperMessageResource.AssembyHelp_GetType, className, string.Empty));
            return type;
        }

        /// <summary>
        /// Creates an object of a class by its name with the constructor that fits args.
        /// </summary>
        public static object NewObject(string className, object[] args)
        {
            LogInstance.Operation.Trace(string.Format(HelperMessageResource.AssembyHelp_CreateObject, className));
            Type type = GetTypeFromString(className);
            if (type == null)
                throw new MelronoException(string.Format(HelperMessageResource.AssembyHelp_GetClass, className, string.Empty));

            try
            {
                return Activator.CreateInstance(type, args);
            }
            catch (TargetInvocationException exc) when (exc.InnerException is MelronoCriticalException)
            {
                throw exc.InnerException;
            }
            catch (Exception exc)
            {
                throw new MelronoException(HelperMessageResource.AssembyHelp_CreateInstanceFailed, HelperMessageResource.AssembyHelp_ClassName + className, exc.InnerException ?? exc);
            }
        }

        /// <summary>
        /// A reader of a text file that others may write meanwhile; null when it cannot be opened.
        /// </summary>
        public static StreamReader GetSaveStreamReader(string pathName)
        {
            try
            {
                return new StreamReader(new FileStream(pathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            }
            catch (Exception exc)
            {
                LogInstance.Operation.Warn(exc, pathName);
                return null;
            }
        }

        public static Stream OpenFileStream(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize, bool useAsync)
        {
            return new FileStream(path, mode, access, share, bufferSize, useAsync);
        }
    }
}
