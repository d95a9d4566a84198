/*
 * Wraps a device-search failure and records each found device's debug text in Exception.Data.
 */
using Helper.Comm;
using System.Collections.Generic;

namespace Helper.Exceptions
{
    public class FindDeviceException : MelronoException
    {
        /// <summary>
        /// Keys become "Device 0", "Device 1" and so on, in list order.
        /// </summary>
        private const string KEY_DEVICES = "Device ";

        public FindDeviceException(string message, IList<FtdiDeviceInfo> foundDevices) : base(message)
        {
            int i = 0;
            foreach (FtdiDeviceInfo d in foundDevices)
            {
                Data.Add(KEY_DEVICES + i, d.ToDebugString());
                i++;
            }
        }
    }
}
