/*
 * Declares a float parameter keyed by an axis and a byte index, with a nullable value.
 */
#nullable enable

using Helper.Comm;
using System;
using static Helper.Comm.ProtocolDef;

namespace Helper.Interfaces.Diag
{
   public interface IRefPosParam : IParamBase<float>
   {
      Device_Bit_Axis Axis { get; }
      byte Index { get; }
      float? Value { get; set; }
   }
}
