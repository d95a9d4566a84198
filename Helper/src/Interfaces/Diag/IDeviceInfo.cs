/*
 * Identity strings of the device together with the enumerable of found FTDI devices.
 */
using Helper.Comm;
using System.Collections.Generic;

namespace Helper.Interfaces.Diag
{
    public interface IDeviceInfo
    {
        string SerialNumber { get; }

        string Manufacturer { get; }

        string Description { get; }

        IEnumerable<FtdiDeviceInfo> Devices { get; }
    }
}
