using System;
using System.Collections.Generic;
using System.IO;

namespace Helper
{
    /// <summary>
    /// Static class to mange temporary file paths in the windows temp folder.
    /// The files are deleted at the end of program execution automatically.
    /// </summary>
    public static class TempFiles
    {
        ///<summary> Returns a filepath pointing to a non existing temporarily file. This file is deleted at the end of this program.</summary>
        /// <param name="extension">File extension like Foo</param>
        /// <returns></returns>
        public static string GetTempFilePathWithExtension(string extension)
        {
            // The exit handler is subscribed only once, on first use.
            if (m_tempFiles == null)
            {
                m_tempFiles = new List<string>();
                AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;
            }
            var path = Path.GetTempPath();
            // A GUID name keeps paths distinct; the file is only reserved in the list, not
            // created.
            var fileName = Guid.NewGuid().ToString() + extension;
            var combinedFile = Path.Combine(path, fileName);
            m_tempFiles.Add(combinedFile);
            return combinedFile;

        }

        private static void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
            Clear();
        }


        public static void Clear()
        {
            if (m_tempFiles == null)
            {
                return;
            }
            foreach (string filepath in m_tempFiles)
            {
                if(filepath.Length > 0)
                {
                    // File.Delete does not throw when the file does not exist, so paths never
                    // written are fine.
                    File.Delete(filepath);
                }

            }
            m_tempFiles.Clear();
        }
        private static List<string> m_tempFiles;
    };
}
