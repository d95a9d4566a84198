/*
 * Starts external processes and exposes their completion as a task. RunAsync logs the command,
 * subscribes to Exited and optionally to line-by-line standard output, starts the process, and
 * signals a flag once output reading has begun; the Exited handler waits for that flag, then
 * completes the task from the exit code and disposes the process. RunAsAdminAsync runs a file
 * through the shell with the runas verb, and IsUserAdmin asks the shell whether the current user
 * is an administrator.
 */
using Helper.Exceptions;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace Helper
{
    public static class ProcessHelper
    {
        #region Win32 API

        [DllImport("shell32.dll", EntryPoint = "#680")]
        private static extern bool IsUserAnAdmin();

        #endregion

        public static Task RunAsync(
            ProcessStartInfo processStartInfo,
            Func<int, bool> isProcessReturnValueOK = null,
            DataReceivedEventHandler outputDataReceivedEventHandler = null)
        {
            LogInstance.Operation.Info(processStartInfo.Verb+ " " + processStartInfo.FileName + " " + processStartInfo.Arguments);
            // The task is completed only from the Exited handler: faulted when the exit check
            // fails, otherwise with true.
            var tcs = new TaskCompletionSource<bool>();
            // Exited may be raised before asynchronous reading has begun; the handler waits for it.
            var readingBegun = new ManualResetEventSlim();

            Process process = new Process
            {
                StartInfo = processStartInfo,
                EnableRaisingEvents = true
            };

            try
            {
                process.Exited += (sender, args) =>
                {
                    readingBegun.Wait();
                    // With asynchronous reading begun, this returns only once all output has been handed on.
                    process.WaitForExit();
                    LogInstance.Operation.Info($"Process exit Code: {process.ExitCode}");
                    // Without a callback, only exit code 0 counts as success; for example, exit
                    // code 3 faults the task unless isProcessReturnValueOK(3) returns true.
                    var isProcessStatusOk = isProcessReturnValueOK?.Invoke(process.ExitCode) ?? process.ExitCode == 0;
                    if (!isProcessStatusOk)
                    {
                        tcs.SetException(new Exception($"{processStartInfo.FileName} returns error code: {process.ExitCode}"));
                    }
                    else
                    {
                        tcs.SetResult(true);
                    }
                    process.Dispose();
                };

                // The handler is attached before Start so no line is missed; BeginOutputReadLine
                // below requires the start info to redirect standard output.
                if (null!=outputDataReceivedEventHandler)
                    process.OutputDataReceived += outputDataReceivedEventHandler;

                process.Start();

                if(null!=outputDataReceivedEventHandler)
                    process.BeginOutputReadLine();
                readingBegun.Set();
            }
            catch (Win32Exception e) when (e.NativeErrorCode == 1223)  // user denied UAC elevation prompt
            {
                // Only this error code becomes RunAsAdminAbortedException naming the file; other
                // start failures propagate unchanged, and failures after start arrive through the
                // task.
                throw new RunAsAdminAbortedException(process.StartInfo.FileName);
            }

            return tcs.Task;
        }

        public static async Task RunAsAdminAsync(
            string path,
            string args = "",
            Func<int, bool> isProcessReturnValueOK = null)
        {
            // The runas verb takes effect only with UseShellExecute, which rules out redirecting
            // output, so no output handler is passed.
            await RunAsync(new ProcessStartInfo
            {
                FileName = path,
                Arguments = args,
                UseShellExecute = true,
                Verb = "runas",
            }, isProcessReturnValueOK)
              .ConfigureAwait(false);
        }

        /// <summary>
        /// Determines if the current user is an administrator.
        /// </summary>
        /// <returns>true if user is administrator</returns>
        public static bool IsUserAdmin => IsUserAnAdmin();
    }
}
