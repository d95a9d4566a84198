/*
 * An offline-device exception; a null or empty message becomes the default text.
 */
using System;

namespace Helper.Exceptions
{
    public class DeviceNotOnlineException : Exception
    {
        public DeviceNotOnlineException(string message = null) : base(!string.IsNullOrEmpty(message) ? message : "Device is not online.")
        {

        }
    }
}
