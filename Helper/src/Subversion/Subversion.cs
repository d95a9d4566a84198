/*
 * Drives the svn command-line client through CommandLine.ExecuteCommand for info, checkout,
 * revert, cleanup, update and switch, quoting paths and URLs first. The operations return the
 * command output after a "-->" header line and let command failures propagate as exceptions.
 * GetLatestRevision instead reports failures as negative numbers.
 */
using Helper.Console;
using System;

namespace Helper.Subversion
{
    public class Subversion
    {
        /// <summary>
        /// Appended to every command here except svn info.
        /// </summary>
        public static string SVN_DEFAULT_OPTIONS = "--non-interactive";

        #region Operation Function

        public static int GetLatestRevision(string url)
        {
            int revision = -1;

            string stdOutput;

            try
            {
                stdOutput = CommandLine.ExecuteCommand("svn", "info " + QuoteArgument(url));
            }
            catch (Exception)
            {
                // Error codes are -3 when svn itself fails and -2 when no revision can be found in
                // its output.
                return -3;
            }

            string token;

            // For URLs starting with "http" the number is read from the "Revision:" line; for
            // anything else it comes from "Last Changed Rev:".
            if (url.StartsWith("http"))
            {
                token = "Revision: ";
            }
            else
            {
                token = "Last Changed Rev: ";
            }

            LogInstance.Operation.Info(stdOutput);

            int found = -1;
            int endOfRevision = -1;

            found = stdOutput.IndexOf(token);
            if (found >= 0)
            {
                found += token.Length;
                // The number runs up to the next '.', CR or LF, so "Revision: 1234\r\n" gives
                // 1234. With no terminator, or nothing between token and terminator, endOfRevision
                // is not past found and the result is -2.
                endOfRevision = stdOutput.IndexOfAny(".\r\n".ToCharArray(), found);
            }

            if (found >= 0 && found < endOfRevision)
            {
                string stringRevision = stdOutput.Substring(found, endOfRevision - found);
                revision = int.Parse(stringRevision);
            }
            else
            {
                revision = -2;
            }

            return revision;
        }

        public static string Checkout(string url, long revision)
        {
            // A revision of 0 or less omits -r, which leaves svn to use its default revision.
            string revisionArg = revision > 0 ? string.Format("-r {0}", revision) : string.Empty;

            string cmdOutput = "-->  SVN Checkout: url=" + url + " " + revisionArg + "\r\n";

            cmdOutput += CommandLine.ExecuteCommand("svn", "checkout " + revisionArg + " " + QuoteArgument(url) + " " + SVN_DEFAULT_OPTIONS);

            return cmdOutput;
        }

        public static string Cleanup(string path, bool revert, bool removeUnversioned, bool removeIgnored, bool removePristines = false)
        {
            string cmdOutput = string.Format("-->  SVN Cleanup: path={0}, revert={1}, remove unversioned={2}, remove ignored={3} \r\n", path, revert, removeUnversioned, removeIgnored);

            // With revert set, local changes are reverted recursively before the cleanup runs, and
            // both outputs are concatenated.
            if (revert)
                cmdOutput += CommandLine.ExecuteCommand("svn", "revert -R " + QuoteArgument(path) + " " + SVN_DEFAULT_OPTIONS);

            // Unselected options become empty strings, which leaves only extra spaces in the
            // argument line.
            string unversioned = removeUnversioned ? "--remove-unversioned" : string.Empty;
            string ignored = removeIgnored ? "--remove-ignored" : string.Empty;
            string pristines = removePristines ? "--vacuum-pristines" : string.Empty;
            cmdOutput += CommandLine.ExecuteCommand("svn", "cleanup " + unversioned + " " + ignored + " " + pristines + " " + QuoteArgument(path) + " " + SVN_DEFAULT_OPTIONS);

            return cmdOutput;
        }

        public static string Update(string path, long revision)
        {
            string revisionArg = revision > 0 ? string.Format("-r {0}", revision) : string.Empty;

            string cmdOutput = "-->  SVN Update: " + revisionArg + "\r\n";

            cmdOutput += CommandLine.ExecuteCommand("svn", "update " + revisionArg + " " + QuoteArgument(path) + " " + SVN_DEFAULT_OPTIONS);

            return cmdOutput;
        }

        public static string Switch(string url)
        {
            string cmdOutput = "-->  SVN Switch: " + url + "\r\n";

            cmdOutput += CommandLine.ExecuteCommand("svn", "switch " + QuoteArgument(url) + " " + SVN_DEFAULT_OPTIONS);

            return cmdOutput;
        }

        #endregion Operation Function

        /// <summary>
        /// Wraps a value in double quotes for the Windows argument parser. Inner quotes become \",
        /// and trailing backslashes are doubled so they don't escape the closing quote: C:\wc\
        /// becomes "C:\wc\\". Null or empty is returned unchanged.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            string escaped = value.Replace("\"", "\\\"");
            int trailingBackslashes = escaped.Length - escaped.TrimEnd('\\').Length;
            return "\"" + escaped + new string('\\', trailingBackslashes) + "\"";
        }
    }
}
