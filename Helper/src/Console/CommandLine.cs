/*
 * Runs an external program without a window and collects its standard output as text. Output lines
 * arrive through an asynchronous event handler, standard error is read synchronously to its end,
 * and the call blocks until the process exits. A start failure, or a non-zero exit code, becomes
 * an Exception. Its message carries the command and, for exit codes, the captured error and
 * output.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace Helper.Console
{
    public class CommandLine
    {
        #region Private static methods

        /// <summary>
        /// Skips the null that marks the end of the stream, and skips empty lines.
        /// </summary>
        private static void CmdOutputHandler(StringBuilder stdOutput, string text)
        {
            if (!string.IsNullOrEmpty(text))
                stdOutput.AppendLine(text);
        }

        #endregion Private static methods

        #region Public methods

        public static string ExecuteCommand(string filename, string arguments)
        {
            var stdOutput = new StringBuilder();
            stdOutput.AppendLine("ExecuteCommand: " + filename + " " + arguments);

            Process cmd;
            cmd = new Process();
            cmd.StartInfo.FileName = filename;

            if (!string.IsNullOrEmpty(arguments))
                cmd.StartInfo.Arguments = arguments;

            cmd.StartInfo.CreateNoWindow = true;
            cmd.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            cmd.StartInfo.UseShellExecute = false;
            cmd.StartInfo.RedirectStandardError = true;
            cmd.StartInfo.RedirectStandardOutput = true;

            cmd.OutputDataReceived += (sender, args) => { CmdOutputHandler(stdOutput, args.Data); };

            string stdError = null;
            try
            {
                cmd.Start();
                cmd.BeginOutputReadLine();

                // Reading stderr to the end while the event drains stdout keeps either pipe from
                // filling up and blocking the child.
                stdError = cmd.StandardError.ReadToEnd();
                // The parameterless WaitForExit also waits for the asynchronous output handler to
                // finish, so stdOutput is complete afterwards.
                cmd.WaitForExit();
            }
            catch (Exception e)
            {
                cmd.Close();

                throw new Exception("OS error while executing " + filename + " " + arguments + ": " + e.Message, e);
            }

            if (cmd.ExitCode != 0)
            {
                string output = stdOutput.ToString();
                stdOutput.Clear();
                // The message reads like "tool -x finished with exitcode: 1.", followed by the
                // error and output sections, each added only when non-empty.
                stdOutput.Append(filename).Append(" ").Append(arguments).Append(" finished with exitcode: ").Append(cmd.ExitCode).AppendLine(".");
                if (!string.IsNullOrEmpty(stdError))
                {
                    stdOutput.AppendLine("--- Errors: ------");
                    stdOutput.AppendLine(stdError);
                }
                if (output.Length != 0)
                {
                    stdOutput.AppendLine("--- Output: ------");
                    stdOutput.AppendLine(output);
                }

                cmd.Close();

                throw new Exception(stdOutput.ToString());
            }

            cmd.Close();

            return stdOutput.ToString();
        }

        #endregion Public methods
    }
}
