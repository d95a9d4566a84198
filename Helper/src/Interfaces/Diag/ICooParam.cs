/*
 * A float parameter tied to one axis and index, re-declaring Value as nullable float.
 */
using static Helper.Comm.ProtocolDef;

namespace Helper.Interfaces.Diag
{
    public interface ICooParam : IParamBase<float>
    {
        Device_Bit_Axis Axis { get; }

        byte Index { get; }

        new float? Value { get; set; }

        bool IsDirectPosInputAllowed { get; }
    }
}
