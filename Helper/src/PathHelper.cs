/*
 * Static helpers for file-system paths: making relative paths through Uri, stripping a leading
 * path, creating directories, picking free subfolder names with a three-digit index, listing files
 * by extension, checking and replacing invalid characters, expanding variables and special
 * folders, and splitting off the last path segment. The methods do not call each other except
 * CreatePath, which recurses. The only shared state is the cached temp folder path. Several
 * methods join paths with a literal backslash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using static System.Environment;

namespace Helper
{
    public static class PathHelper
    {
        /// <summary>
        /// Both arguments must be absolute or Uri throws. One backslash is appended to relRoot so
        /// that Uri treats it as a folder; otherwise the relative form would be computed from its
        /// parent. Example: relRoot C:\data\ and fullPath C:\data\a\b c.txt give a/b c.txt, with
        /// forward slashes, because %20 is unescaped.
        /// </summary>
        public static string RelativePath(string relRoot, string fullPath)
        {
            Uri pathUri = new Uri(fullPath, UriKind.Absolute);
            relRoot = relRoot.TrimEnd(StringHelper.PathSeparators);
            relRoot += @"\";
            Uri relRootUri = new Uri(relRoot, UriKind.Absolute);
            return Uri.UnescapeDataString(relRootUri.MakeRelativeUri(pathUri).ToString());
        }

        /// <summary>
        /// Removes the overlapping substring pathpart from a given full path.
        /// </summary>
        /// <param name="full"></param>
        /// <param name="overlapping"></param>
        /// <returns>without overlapping</returns>
        public static string RemoveOverlappingPath(string full, string overlapping)
        {
            string withoutOverlapping = full;
            // The prefix must be non-empty and not only separators, and it is matched ignoring
            // case. Example: full C:\Data\exp1 and overlapping c:\data give exp1 once the leading
            // separator is trimmed.
            if (!string.IsNullOrEmpty(overlapping)
                && !string.IsNullOrEmpty(overlapping.Trim(StringHelper.PathSeparators))
                && full.StartsWith(overlapping, StringComparison.OrdinalIgnoreCase))
            {
                withoutOverlapping = withoutOverlapping.Substring(overlapping.Length);
                withoutOverlapping = withoutOverlapping.TrimStart(StringHelper.PathSeparators);
            }
            return withoutOverlapping;
        }

        /// <summary>
        /// Returns if the given path is relative
        /// </summary>
        public static bool IsPathRelative(string path)
        {
            // Variables are expanded first, so %TEMP%\x counts as rooted when TEMP holds an
            // absolute path.
            path = Environment.ExpandEnvironmentVariables(path);
            return !Path.IsPathRooted(path);
        }

        /// <summary>
        /// Returns false for relative paths. Missing ancestors are created first through the
        /// recursive call, which uses the default throwException, so an exception can only be
        /// raised for the requested directory itself.
        /// </summary>
        public static bool CreatePath(string path, bool throwException = false)
        {
            if (Path.IsPathRooted(path))
            {
                if (Directory.Exists(path))
                {
                    return true; // path exists
                }
                else
                {
                    DirectoryInfo parent = Directory.GetParent(path);
                    // GetParent returns null for a root such as C:\, so a root that does not exist
                    // ends in false.
                    if (parent != null)
                    {
                        if (!parent.Exists)
                        {
                            if (!CreatePath(parent.FullName))
                            {
                                return false;
                            }
                        }
                        try
                        {
                            Directory.CreateDirectory(path);
                            return true;
                        }
                        catch (Exception e)
                        {
                            // Store error in log addionally
                            LogInstance.Operation.Error(e);

                            // Without throwException the error is only logged and the method falls
                            // through to return false.
                            if (throwException)
                            {
                                throw new MelronoException("Failed to create path.", e);
                            }
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Generates an unique name for a subfolder in the given folder.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="subFolder"></param>
        /// <returns>A unique subfolder name. Default will not be changed. In case there is the default name already an indew will be attached in this form: [subfoldername]_indexnumber, f.e. myfolder_000</returns>
        /// <param name="addIndexAlways"></param>
        public static string GenerateSubFolderName(string folder, string subFolder, bool addIndexAlways)
        {
            // The name is checked against the file system but not created. Example: folder D:\out,
            // subFolder run_002 and addIndexAlways false. If D:\out\run_002 is free, it is
            // returned unchanged. If it exists, the base becomes run: D:\out\run is tried first,
            // then run_001, run_002 and so on.
            int index = 0;
            string combinedPath = "";
            string generatedFolder = "";
            folder.TrimEnd(StringHelper.PathSeparators);

            if(addIndexAlways == false)
            {
                generatedFolder = subFolder;
                combinedPath = string.Format(@"{0}\{1}", folder, subFolder);
            }

            // With addIndexAlways true, combinedPath is still empty here, so this branch always
            // runs and numbering starts at _000.
            if (combinedPath.Length == 0 || Directory.Exists(combinedPath))
            {
                // Split cuts at every underscore followed by three digits and keeps the text
                // before the first cut, e.g. a_123b becomes a.
                Regex r = new Regex(@"_\d\d\d"); // remove existing index
                string[] splitStr = r.Split(subFolder);
                if (splitStr.Length > 0)
                    subFolder = splitStr[0];

                if (addIndexAlways)
                {
                    generatedFolder = string.Format("{0}_{1:000}", subFolder, index);
                    combinedPath = string.Format(@"{0}\{1}", folder, generatedFolder);
                }
                else
                {
                    generatedFolder = subFolder;
                    combinedPath = string.Format(@"{0}\{1}", folder, subFolder);
                }

                while (Directory.Exists(combinedPath)) // find unused filename
                {
                    index++;
                    generatedFolder = string.Format("{0}_{1:000}", subFolder, index);
                    combinedPath = string.Format(@"{0}\{1}", folder, generatedFolder);
                }
            }
            return generatedFolder;
        }

        /// <summary>
        /// Never returns null; a missing path gives an empty list. Extensions are compared
        /// lower-cased and without the dot, so allowedExtensions must hold entries like tif. A null
        /// array keeps every file. The result is ordered oldest creation time first.
        /// </summary>
        public static List<FileInfo> FindFiles(string path, string[] allowedExtensions, SearchOption searchOptions = SearchOption.TopDirectoryOnly)
        {
            List<FileInfo> resultFiles = null;
            List<FileInfo> filteredFiles = null;

            if (Directory.Exists(path))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(path);
                if (dirInfo != null)
                {
                    FileInfo[] files = dirInfo.GetFiles("*.*", searchOptions);
                    resultFiles = files.ToList();
                    if (allowedExtensions != null)
                    {
                        filteredFiles = resultFiles.Where(info => allowedExtensions.Contains(info.Extension.ToLower().Replace(".", string.Empty))).ToList();
                    }
                    else
                    {
                        filteredFiles = resultFiles;
                    }
                    filteredFiles.Sort((info1, info2) => info1.CreationTime.CompareTo(info2.CreationTime));
                    return filteredFiles;
                }
            }

            return new List<FileInfo>();
        }

        /// <summary>
        /// Checks whether a path contains invallid chars
        /// </summary>
        /// <param name="pathName"></param>
        /// <returns>True in case the path is invalid</returns>
        public static bool HasInvalidPathChars(this string pathName)
        {
            // These extension methods throw on null instead of returning false.
            if (pathName == null) throw new ArgumentNullException("pathName");

            return pathName.IndexOfAny(Path.GetInvalidPathChars()) >= 0;
        }
        /// <summary>
        /// Checks whether a filename contains invallid chars
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns>True in case the filename is invalid</returns>
        public static bool HasInvalidFileChars(this string fileName)
        {
            if (fileName == null) throw new ArgumentNullException("fileName");

            return fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0;
        }
        /// <summary>
        /// Removes invalid characters from a path
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <returns></returns>
        public static string RemoveInvalidPathChars(string sourcePath)
        {
            string sbResult = "";
            if (!String.IsNullOrWhiteSpace(sourcePath))
            {
                // File-name characters are included, so on Windows separators and colons also
                // become underscores and the result suits a single name, e.g. a:b\c gives a_b_c.
                // Null or whitespace input yields an empty string.
                char[] invalalidChars = Path.GetInvalidPathChars().Union(Path.GetInvalidFileNameChars()).ToArray();
                foreach (char chkChar in sourcePath)
                {
                    if (invalalidChars.Contains(chkChar))
                    {
                        sbResult += "_";
                    }
                    else
                    {
                        sbResult += chkChar;
                    }
                }
            }
            return sbResult.Trim();
        }


        /// <summary>
        /// Calls Environment.ExpandEnvironmentVariables and afterwards try to convert remaining environment variables into a
        /// system path.
        /// </summary>
        /// <param name="fileName">The file name that can contain environment variables</param>
        /// <param name="ignoreEmptyPath">Ignore empty file names and return an empty string.</param>
        /// <returns>The file name with expanded variables</returns>
        public static string ExpandEnvironmentVariables(string fileName, bool ignoreEmptyPath = false)
        {
            // Without ignoreEmptyPath, a null fileName reaches
            // Environment.ExpandEnvironmentVariables, which throws ArgumentNullException.
            if (ignoreEmptyPath && string.IsNullOrEmpty(fileName))
            {
                return string.Empty;
            }
            string converted = Environment.ExpandEnvironmentVariables(fileName);
            //for C:\bla\%APPDATA%\... where a test\%appdata%\test2 should be resolved to %appdata%\..
            //Environment.ExpandEnvironmentVariablesStaticVariables only resolved ones with leading % Char
            //replace new path: First is expanded, second is converted to special folder
            int start = 0;
            // Each remaining %name% pair is tried as a SpecialFolder enum name, matched
            // case-sensitively, e.g. %MyDocuments% becomes the documents folder path. When a name
            // does not parse, its closing % becomes the opening of the next pair. The loop stops
            // once no closing % follows.
            while (converted.Contains('%'))
            {
                int first = converted.IndexOf('%', start);
                int second = converted.IndexOf('%', first + 1);

                if (second < 0)
                {
                    break;
                }

                string id = converted.Substring(first + 1, second - first - 1);
                if (Enum.TryParse(id, out SpecialFolder specialFolder))
                {
                    string path = Environment.GetFolderPath(specialFolder);
                    converted = (first > 0 ? converted.Substring(0, first) : "") + path + converted.Substring(second + 1);
                    // The search resumes at the start of the inserted path, so any % inside that
                    // path is examined as well.
                    start = first;
                }
                else
                {
                    start = second;
                }
            }
            return converted;
        }


        private static string m_tempPath = string.Empty;
        public static string TempFolderPath
        {
            get
            {
                // Computed on first read and then reused; the folder itself is not created here.
                if (string.IsNullOrEmpty(m_tempPath))
                {
                    m_tempPath = Path.Combine(Path.GetTempPath(), "Calbezo");
                }
                return m_tempPath;
            }
        }

        /// <summary>
        /// Returns the text after the last / or \. It is empty when the path ends with a separator
        /// and null for null input.
        /// </summary>
        public static string GetExperimentNameFromPath(string path)
        {
            var split = path?.Split(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            return split?.LastOrDefault();
        }

        /// <summary>
        /// Example: C:\exp\run1 gives (C:\exp, run1). LastIndexOf finds the name where it ends the
        /// string, and trailing separators are trimmed from the parent. Null or empty input returns
        /// two empty strings.
        /// </summary>
        public static (string ParentPath, string ExperimentName) SplitExperimentNameFromPath(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                var pathSeparators = new char[] { Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar };
                var split = path?.Split(pathSeparators);
                var expName = split?.LastOrDefault();
                var expNameIdx = path.LastIndexOf(expName);
                var parentPath = path.Remove(expNameIdx).TrimEnd(pathSeparators);
                return (parentPath, expName);
            }

            return (string.Empty, string.Empty);
        }
    }
}
