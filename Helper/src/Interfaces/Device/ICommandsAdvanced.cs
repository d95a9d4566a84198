/*
 * Extends the command interface with low-level access: a timeout override, a switch for sending
 * ACK/NAK, and events for each sent or received ACK, NAK, package and raw data block. It adds a
 * startup sync event, a send that checks replies with a predicate, raw sends, and EEPROM writing,
 * port cycling and rescanning.
 */
using Helper.Comm;
using Helper.Config;

using System;
using System.Threading;
using System.Threading.Tasks;

using static Helper.Comm.ProtocolDef;

namespace Helper.Interfaces.Device;

public interface ICommandsAdvanced : ICommands
{
    int OverwrittenTimeout { get; set; }
    bool SendAckNakEnabled { get; set; }
    event EventHandler<AckNakEventArgs> AckSentEvent;
    event EventHandler<AckNakEventArgs> NakSentEvent;
    event EventHandler AckReceivedEvent;
    event EventHandler<SimpleEventArgs> NakReceivedEvent;
    event EventHandler<PackageEventArgs> PackageReceivedEvent;
    event EventHandler<PackageEventArgs> PackageSentEvent;
    event EventHandler<RawDataEventArgs> RawDataReceivedEvent;
    event EventHandler<RawDataEventArgs> RawDataSentEvent;
    event EventHandler StartupSyncFinishedEvent;

    Task<byte[]> SendCmdAsync(byte[] data, CancellationToken canellationToken, Func<byte[], bool> compareData);

    /// <summary>
    /// len defaults to 0 when it is omitted.
    /// </summary>
    Task<int> RawSendAsync(byte[] data, int len = 0);

    bool IsVcp { get; }
    bool WriteEEPROM(EEPROM_PARAM_TYPE paramType, string manufacturer, string serialNumber, string description, bool isVcp);
    bool CyclePort();
    bool Rescan();
}
