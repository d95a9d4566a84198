/*
 * Minimal read-only axis description: name, axis bit and current position.
 */
using static Helper.Comm.ProtocolDef;

namespace Helper.Interfaces.Diag
{
    public interface IAxisInfo
    {
        string Name { get; }

        Device_Bit_Axis AxisBit { get; }

        float CurrentPosition { get; }
    }
}
