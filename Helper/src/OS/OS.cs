/*
 * Powers off or reboots the machine through WMI's Win32_OperatingSystem class, after checking that
 * the current user is an administrator. PowerOff and Reboot only pick the flags, and Shutdown does
 * the work.
 */
using Helper.Exceptions;
using System;
using System.Management;

namespace Helper.OS
{
    public static class OS
    {
        private const string WIN32_OPERATING_SYSTEM = "Win32_OperatingSystem";
        private const string WIN32_SHUTDOWN = "Win32Shutdown";
        private const string SHUTDOWN_FLAGS = "Flags";
        private const string SHUTDOWN_RESERVED = "Reserved";

        [Flags]
        private enum ShutdownFlags
        {
            LOG_OFF = 0,
            SHUTDOWN = 1,
            REBOOT = 2,
            FORCE = 4,
            POWER_OFF = 8,
        }

        /// <summary>
        /// Without admin rights the request is logged and UserHasNoAdminRightsException is thrown
        /// before WMI is touched.
        /// </summary>
        private static void Shutdown(ShutdownFlags flags)
        {
            if (!ProcessHelper.IsUserAdmin)
            {
                LogInstance.Operation.Error("Current user has no admin permissions. Rebooting OS not possible.");
                throw new UserHasNoAdminRightsException();
            }

            using (var mc = new ManagementClass(WIN32_OPERATING_SYSTEM))
            {
                mc.Get();
                // EnablePrivileges lets the WMI call use the shutdown privilege that Win32Shutdown
                // needs.
                mc.Scope.Options.EnablePrivileges = true;
                using (var inParam = mc.GetMethodParameters(WIN32_SHUTDOWN))
                {
                    inParam[SHUTDOWN_FLAGS] = ((int)flags).ToString();
                    inParam[SHUTDOWN_RESERVED] = "0";
                    // Win32Shutdown is invoked on every instance the class returns, and each
                    // instance is disposed after the call.
                    foreach (ManagementObject manObj in mc.GetInstances())
                    {
                        using (manObj)
                        {
                            using (manObj.InvokeMethod(WIN32_SHUTDOWN, inParam, null))
                            {

                            }
                        }
                    }
                }
            }
        }

        public static void PowerOff(bool force = false)
        {
            // LOG_OFF is 0, so without force the OR leaves POWER_OFF alone as 8, and with force it
            // gives 12. Reboot likewise sends 2 or 6.
            Shutdown(ShutdownFlags.POWER_OFF | (force ? ShutdownFlags.FORCE : ShutdownFlags.LOG_OFF));
        }

        public static void Reboot(bool force = false)
        {
            Shutdown(ShutdownFlags.REBOOT | (force ? ShutdownFlags.FORCE : ShutdownFlags.LOG_OFF));
        }
    }
}
