/*
 * Drives one axis, identified by AxisBit, through asynchronous commands: position query, homing,
 * relative and absolute moves returning a float, moves to a stored COO index, and two autofocus
 * steps. These methods mirror IDeviceAccessor's axis methods without the device id and axis
 * arguments, and a bool event reports homing state changes.
 */
using static Helper.Comm.ProtocolDef;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Diag
{
    public interface IAxisAccessor : IDeviceOnline
    {
        event EventHandler<SimpleEventArgs<bool>> HomingStateChanged;

        #region Properties
        Device_Bit_Axis AxisBit { get; }
        #endregion

        #region Functions

        Task<float> GetCurrentAxisPositionAsync(CancellationToken cancellationToken = default(CancellationToken));

        Task DoHomingAsync(CancellationToken cancellationToken = default(CancellationToken));

        Task<float> MoveRelAsync(float value, CancellationToken cancellationToken = default(CancellationToken));

        Task<float> MoveAbsAsync(float value, CancellationToken cancellationToken = default(CancellationToken));

        Task MoveCooAsync(byte index, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// The four byte settings match the byte fields of JobParam_PrepareAutofocus;
        /// AfocExecutionAsync takes a starting point and returns a pair of floats.
        /// </summary>
        Task PrepareAfocAsync(byte velocityMode, byte numOfImages, byte timeBetweenImages_ms, byte intensity_percent, CancellationToken cancellationToken = default(CancellationToken));

        Task<Tuple<float, float>> AfocExecutionAsync(float startingPoint, CancellationToken cancellationToken = default(CancellationToken));
        #endregion
    }
}
