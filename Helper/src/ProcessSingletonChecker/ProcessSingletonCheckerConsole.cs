/*
 * Ends a console process when another process with the same name is running: it prints a notice,
 * sleeps 10 seconds and exits with code -1. Otherwise it returns at once.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Helper.ProcessSingletonChecker
{
    public class ProcessSingletonCheckerConsole
    {
        public static void Check()
        {
            ProcessSingletonChecker.Check(doppelgaengers =>
            {
                if (doppelgaengers.Count() != 0)
                {
                    System.Console.WriteLine(Process.GetCurrentProcess().ProcessName + " already exists. Shutting down process in 10 secs.");

                    Thread.Sleep(10000);
                    Environment.Exit(-1);
                }
            });
        }
    }
}
