using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Helper.ProcessSingletonChecker
{
    public class ProcessSingletonChecker
    {
        /// <summary>
        /// The action always runs and receives the other processes with the same name. The current
        /// process is excluded by Id.
        /// </summary>
        public static void Check(Action<IEnumerable<Process>> action)
        {
            var currentProcessName = Process.GetCurrentProcess().ProcessName;

            //Step 1, Get all the running processes on current machine with current process name
            var doppelgaengers = Process.GetProcessesByName(currentProcessName).Where(p => p.ProcessName == currentProcessName && p.Id != Process.GetCurrentProcess().Id);

            // Where is lazy, so the Id filter runs each time the action enumerates the sequence.
            action(doppelgaengers);
        }
    }
}
