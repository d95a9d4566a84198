/*
 * Exception whose message names the path whose run as admin was aborted.
 */
using System;

namespace Helper.Exceptions
{
    public class RunAsAdminAbortedException : Exception
    {
        public RunAsAdminAbortedException(string path) : base($"Running '{path}' as admin aborted.")
        {

        }
    }
}
