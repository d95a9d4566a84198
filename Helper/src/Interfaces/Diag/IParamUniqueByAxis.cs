/*
 * Marks a parameter keyed by a device axis bit.
 */
using static Helper.Comm.ProtocolDef;

namespace Helper.Interfaces.Diag
{
    public interface IParamUniqueByAxis
    {
        Device_Bit_Axis Axis { get; }
    }
}
