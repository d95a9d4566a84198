/*
 * Central asynchronous gateway to a connected device. It opens an FTDI device at a given baud rate
 * and closes it, and it raises events for firmware version changes, heartbeats, opening, closing
 * and homing state. Axis, illumination, firmware chunk and EEPROM commands all name the target by
 * Device_ID, and axis commands also by Device_Bit_Axis, so one accessor can address several
 * devices. IAxisAccessor and IIllumination expose matching calls already bound to a single target.
 */
using Helper.Comm;
using static Helper.Comm.ProtocolDef;
using Helper.Interfaces.Device;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Diag
{
    public interface IDeviceAccessor : IDeviceOnline, IDeviceInfo, IDisposable
    {
        #region Events

        event EventHandler<FirmwareVersionChangedEventArgs> FirmwareVersionChanged;

        event EventHandler<SimpleEventArgs<Package>> HeartbeatReceived;

        event EventHandler DeviceOpened;

        event EventHandler DeviceClosed;

        /// <summary>
        /// Unlike IAxisAccessor.HomingStateChanged, which carries a bool, this event's payload is a
        /// tuple of a device id and two axis bits.
        /// </summary>
        event EventHandler<SimpleEventArgs<(Device_ID, Device_Bit_Axis, Device_Bit_Axis)>> HomingStateChanged;

        #endregion


        Task<bool> OpenDeviceAsync(FtdiDeviceInfo device, uint baudrate);

        void CloseDevice();

        Task RefreshDevicesAsync();


        Task<uint> GetSvnRevisionAsync(Device_ID deviceId, CancellationToken cancellationToken = default(CancellationToken));

        Task RebootAsync(Device_ID deviceId);

        Task WriteHexRecordChunkAsync(Device_ID deviceId, IReadOnlyList<byte> chunk, CancellationToken cancellationToken = default(CancellationToken));


        #region Axis Accessor

        Task<float> GetCurrentAxisPositionAsync(Device_ID id, Device_Bit_Axis axis,
            CancellationToken cancellationToken = default(CancellationToken));

        Task DoHomingAsync(Device_ID id, Device_Bit_Axis axis, CancellationToken cancellationToken = default(CancellationToken));

        Task<float> MoveAbsAsync(Device_ID id, Device_Bit_Axis axis, float value, CancellationToken cancellationToken = default(CancellationToken));

        Task<float> MoveRelAsync(Device_ID id, Device_Bit_Axis axis, float value, CancellationToken cancellationToken = default(CancellationToken));

        Task MoveCooAsync(Device_ID id, Device_Bit_Axis axis, byte index, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Unlike the other movement methods, this one takes no Device_ID or axis; well and
        /// sub-well indexes are signed bytes, so each lies in the range -128 to 127.
        /// </summary>
        Task MoveToWellVectorAsync(sbyte wellIndexX, sbyte wellIndexY, sbyte subWellIndexX, sbyte subWellIndexY, CancellationToken cancellationToken = default(CancellationToken));

        Task SetAfocParameterAsync(Device_ID id, Device_Bit_Axis axis, byte velocityMode, byte numOfImages, byte timeBetweenImages_ms, byte intensity_percent, CancellationToken cancellationToken = default(CancellationToken));

        Task<AfocParam> GetAfocParameterAsync(Device_ID id, Device_Bit_Axis axis, CancellationToken cancellationToken = default(CancellationToken));

        Task<Tuple<float, float>> AfocExecutionAsync(Device_ID id, Device_Bit_Axis axis, float startingPoint, CancellationToken cancellationToken = default(CancellationToken));

        #endregion

        #region Illumination
        Task SetIlluminationAsync(Device_ID id, byte intensity, byte led = 0, CancellationToken cancellationToken = default(CancellationToken));

        #endregion

        /// <summary>
        /// Here cancellationToken has no default value, so every caller must pass one.
        /// </summary>
        Task ResetEepromCrcAsync(Device_ID deviceId, CancellationToken cancellationToken);
    }
}
