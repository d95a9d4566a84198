/*
 * The command interface to hardware reached through an FTDI device. It opens and closes the device
 * and raises events for firmware changes, heartbeats, open/close and homing state. Its async
 * requests are addressed by device ID and often an axis bit; they read and store parameters,
 * reference and coordinate positions, S-ramp and proximity values, move axes, drive autofocus and
 * lighting, write firmware chunks and reboot. It also reports device identity strings and firmware
 * info, controls its reader thread and input task, and is disposable.
 */
using Helper.Comm;
using Helper.Config;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Device;

public interface ICommands : IParams, IDisposable
{
    event EventHandler<FirmwareVersionChangedEventArgs> FirmwareVersionChanged;
    event EventHandler<SimpleEventArgs<Package>> HeartbeatReceived;
    event EventHandler DeviceOpened;
    event EventHandler DeviceClosed;
    /// <summary>
    /// The homing event carries a device ID and two axis-bit values packed into one value tuple.
    /// </summary>
    event EventHandler<SimpleEventArgs<(ProtocolDef.Device_ID, ProtocolDef.Device_Bit_Axis, ProtocolDef.Device_Bit_Axis)>> HomingStateChanged;
    /// <summary>
    /// Takes the device, a configuration and a cancellation token, while OpenDeviceAsync takes only
    /// the device and a baud rate. Both report success as a bool.
    /// </summary>
    Task<bool> OpenAsync(FtdiDeviceInfo device, Helper.Config.Configuration config, CancellationToken cancellationToken);
    /// <summary>
    /// When the caller omits baudrate, it defaults to 1000000.
    /// </summary>
    Task<bool> OpenDeviceAsync(FtdiDeviceInfo device, uint baudrate = 1000000u);
    /// <summary>
    /// The bool argument chooses whether the device list is refreshed.
    /// </summary>
    Task<IList<FtdiDeviceInfo>> GetDevicesAsync(bool refresh);
    bool Close();
    bool IsOpen { get; }

#region RequestCommands

    Task<float> GetCooPositionAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, byte posIndex, CancellationToken cancellationToken = default);
    /// <summary>
    /// value is a nullable float, so null is a valid argument here, unlike the plain float that
    /// StoreRefPosAsync takes.
    /// </summary>
    Task StoreCooPositionAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, byte posIndex, float? value, CancellationToken cancellationToken = default);
    /// <summary>
    /// The two overloads here, and those of StoreDefaultParamAsync, differ only in whether the last
    /// selector is a raw byte or a Device_Bit_Axis.
    /// </summary>
    Task<ParamUnion> GetDefaultParamAsync(ProtocolDef.Device_ID id, byte type, byte misc, CancellationToken cancellationToken = default);
    Task<ParamUnion> GetDefaultParamAsync(ProtocolDef.Device_ID id, byte type, ProtocolDef.Device_Bit_Axis axis, CancellationToken cancellationToken = default);
    Task<float> GetRefPosAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, byte index, CancellationToken cancellationToken = default);
    Task StoreDefaultParamAsync(ProtocolDef.Device_ID id, byte type, byte misc, ParamUnion param, CancellationToken cancellationToken = default);
    Task StoreDefaultParamAsync(ProtocolDef.Device_ID id, byte type, ProtocolDef.Device_Bit_Axis axis, ParamUnion param, CancellationToken cancellationToken = default);
    Task StoreRefPosAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, byte index, float pos, CancellationToken cancellationToken = default);
    /// <summary>
    /// The register getters and setters each come in one form with an extra axis byte and one form
    /// without it.
    /// </summary>
    Task<ParamUnion> GetRegisterParamAsync(ProtocolDef.Device_ID id, byte type, CancellationToken cancellationToken = default);
    Task<ParamUnion> GetRegisterParamAsync(ProtocolDef.Device_ID id, byte type, byte axis, CancellationToken cancellationToken = default);
    Task StoreRegisterParamAsync(ProtocolDef.Device_ID id, byte type, byte axis, ParamUnion param, CancellationToken cancellationToken = default);
    Task StoreRegisterParamAsync(ProtocolDef.Device_ID id, byte type, ParamUnion param, CancellationToken cancellationToken = default);
    Task HomingAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, CancellationToken cancellationToken = default);
    /// <summary>
    /// MoveAbsAsync and MoveRelAsync both take a float and complete with a float result.
    /// </summary>
    Task<float> MoveAbsAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, float value, CancellationToken cancellationToken = default);
    Task<float> MoveRelAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, float value, CancellationToken cancellationToken = default);
    /// <summary>
    /// One overload takes a single coordinate index; the other passes three motor coordinate bytes.
    /// </summary>
    Task MoveCooAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, byte index, CancellationToken cancellationToken = default);
    Task MoveCooAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, byte motorCoo0, byte motorCoo1, byte motorCoo2, CancellationToken cancellationToken = default);
    /// <summary>
    /// Well and sub-well indices are signed bytes, so each lies in -128 to 127. This call takes no
    /// device ID or axis.
    /// </summary>
    Task MoveToWellVectorAsync(sbyte wellIndexX, sbyte wellIndexY, sbyte subWellIndexX, sbyte subWellIndexY, CancellationToken cancellationToken = default);
    Task<float> MoveToProxiSensorAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, CancellationToken cancellationToken = default);
    Task<float> ActivateTempBrakeAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, CancellationToken cancellationToken = default);
    Task<float> ReleaseBrakeAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, CancellationToken cancellationToken = default);
    Task IlluminateAsync(ProtocolDef.Device_ID id, byte intensity_percent, byte led, CancellationToken cancellationToken = default);
    /// <summary>
    /// The autofocus settings are packed as bytes, so the image count, the time between images in
    /// ms and the intensity percent each fit in 0 to 255.
    /// </summary>
    Task SetAfocParameterAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, byte velocityMode, byte numOfImages, byte timeBetweenImages_ms, byte intensity_percent, CancellationToken cancellationToken = default);
    Task<AfocParam> GetAfocParameterAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, CancellationToken cancellationToken = default);
    /// <summary>
    /// Starts from a float starting point and returns two floats as a System.Tuple rather than a
    /// value tuple.
    /// </summary>
    Task<Tuple<float, float>> AfocExecutionAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, float startingPoint, CancellationToken cancellationToken = default);
    Task<uint> GetSvnRevisionAsync(ProtocolDef.Device_ID id, CancellationToken cancellationToken = default);
    Task<ushort> GetSRampDefaultParamAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, TBowSet bowSet, TBowSegment bowSegment, CancellationToken cancellationToken = default);
    Task StoreSRampDefaultParamAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, TBowSet bowSet, TBowSegment bowSegment, ushort bowValue, CancellationToken cancellationToken = default);
    Task<ushort> GetProxiPropertyAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, byte sensor, byte propertyIndex, CancellationToken cancellationToken = default);
    Task StoreProxiPropertyAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, byte sensor, byte propertyIndex, ushort value, CancellationToken cancellationToken = default);
    /// <summary>
    /// v3 defaults to 0 when it is omitted.
    /// </summary>
    Task<ParamUnion> RequestStatusInfoAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, byte type, byte v3 = 0, CancellationToken cancellationToken = default);
    Task<float> GetCurrentAxisPositionAsync(ProtocolDef.Device_ID id, ProtocolDef.Device_Bit_Axis axis, CancellationToken cancellationToken = default);
    Task RescanCanIdsAsync();
    /// <summary>
    /// The UTC parameter calls take no device ID, only a type byte.
    /// </summary>
    Task<ParamUnion> GetUtcParamAsync(byte type, CancellationToken cancellationToken = default);
    Task StoreUtcParamAsync(byte type, ParamUnion param, CancellationToken cancellationToken = default);
    /// <summary>
    /// Firmware is written one chunk at a time, each given as a read-only byte list.
    /// </summary>
    Task WriteHexRecordChunkAsync(ProtocolDef.Device_ID id, IReadOnlyList<byte> chunk, CancellationToken cancellationToken = default);
    Task RebootAsync(ProtocolDef.Device_ID id, CancellationToken cancellationToken = default);
    Task ResetEepromCrcAsync(ProtocolDef.Device_ID id, CancellationToken cancellationToken = default);
#endregion Request Commands

    /// <summary>
    /// Capability flags that report whether ACK/NAK sending and direct coordinate writes are
    /// available.
    /// </summary>
    bool SendAckNakSupported { get; }
    bool DirectWriteCooSupported { get; }
    FirmwareInfo GetFirmwareInfo(ProtocolDef.Device_ID id);
    string SerialNumber { get; }
    string Manufacturer { get; }
    string Description { get; }
    IParamSettings ParamSettings { get; }

    /// <summary>
    /// Status and progress are reported with StlStatus and StlProgress values; progress is a float.
    /// </summary>
    Task StlSetStatusAsync(StlStatus status, CancellationToken cancellationToken = default);
    Task StlSetProgressStatusAsync(StlProgress type, float progress, CancellationToken cancellationToken = default);
    /// <summary>
    /// These members come in pause/resume and stop/restart pairs for the reader thread and the FTDI
    /// input task.
    /// </summary>
    void PauseReaderThread();
    void ResumeReaderThread();
    void StopFtdiInTask();
    void RestartFtdiInTask();
}
