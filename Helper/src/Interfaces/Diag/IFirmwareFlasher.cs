/*
 * Updates firmware from a hex file with integer progress reports, updates the bootloader from
 * another hex file, and reboots; the reboot takes no cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Diag
{
    public interface IFirmwareFlasher : IDeviceOnline
    {
        Task UpdateFirmwareAsync(string firmwareHexFilePath, IProgress<int> progress, CancellationToken cancellationToken = default(CancellationToken));

        Task RebootAsync();

        Task UpdateBootloaderAsync(string bootloaderHexFilePath, CancellationToken cancellationToken = default(CancellationToken));
    }
}
