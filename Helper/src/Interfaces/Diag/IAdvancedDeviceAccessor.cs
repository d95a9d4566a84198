/*
 * Extends the device accessor with low-level transport access. It adds raw and packaged send paths
 * and events for each raw chunk, package, ACK and NAK sent or received. It also covers EEPROM
 * writing, control of the FTDI port, and pausing, resuming, stopping and restarting the reader
 * side.
 */
using Helper.Comm;
using Helper.Interfaces.Device;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Diag
{
    public interface IAdvancedDeviceAccessor : IDeviceAccessor, IDeviceOnline, IDeviceInfo, IDisposable
    {
        int OverwrittenTimeout { set; get; }


        bool SendAckNakEnabled { get; set; }

        #region Events

        event EventHandler<RawDataEventArgs> RawDataReceivedEvent;
        event EventHandler<PackageEventArgs> PackageReceivedEvent;
        event EventHandler AckReceivedEvent;
        event EventHandler<SimpleEventArgs> NakReceivedEvent;
        event EventHandler<RawDataEventArgs> RawDataSentEvent;
        event EventHandler<PackageEventArgs> PackageSentEvent;
        event EventHandler<AckNakEventArgs> AckSentEvent;
        event EventHandler<AckNakEventArgs> NakSentEvent;

        #endregion


        Task<byte[]> SendCmdAsync(byte[] data, CancellationToken canellationToken,
            Func<byte[], bool> compareData);

        Task<int> RawSendAsync(byte[] data, int len=0);

        bool IsVcp { get; }


        /// <summary>
        /// The isVcp argument is passed separately from the IsVcp property, so the EEPROM can be
        /// written with a value different from the one currently reported.
        /// </summary>
        bool WriteEEPROM(EEPROM_PARAM_TYPE paramType, string manufacturer, string serialNumber, string description, bool isVcp);

        #region FTDI
        bool CyclePort();

        bool Rescan();
        #endregion


        void PauseReaderThread();

        void ResumeReaderThread();

        void StopFtdiInTask();

        void RestartFtdiInTask();
    }
}
