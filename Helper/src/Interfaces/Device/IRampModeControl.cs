using static Helper.Comm.ProtocolDef;
using System.Threading.Tasks;

namespace Helper.Interfaces.Device
{
    /// <summary>
    ///  The enumeration of available default ramp modes.
    /// </summary>
    /// <remarks>This naming is conventional.</remarks>
    public enum RampMode
    {
        /// <summary>
        /// No ramp mode loaded.
        /// </summary>
        Default = -1,

        /// <summary>
        /// Ramp mode 0
        /// </summary>
        Very_Gentle = 0,

        /// <summary>
        /// Ramp mode A
        /// </summary>
        Gentle = 1,

        /// <summary>
        /// Ramp mode B
        /// </summary>
        Smooth = 2,

        /// <summary>
        /// Ramp mode C
        /// </summary>
        Rapid = 3,

        /// <summary>
        /// Ramp mode D or custom ramp mode
        /// </summary>
        Rogue = 128
    }

    /// <summary>
    /// Sends a ramp mode for one axis of the device given by DeviceID; pass x_AxisBit or y_AxisBit
    /// as selectedAxis.
    /// </summary>
    public interface IRampModeControl
    {
        /// <summary>
        /// RampMode.Default is -1 and Rogue is 128, so neither can be cast to a byte unchanged.
        /// </summary>
        Task SetRampModeToDeviceAsync(byte selectedAxis, RampMode mode);

        Device_ID DeviceID { get; }

        Device_Bit_Axis x_AxisBit { get; }

        Device_Bit_Axis y_AxisBit { get; }
    }
}
