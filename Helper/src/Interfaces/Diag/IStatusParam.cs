/*
 * Declares a parameter with a byte id and a nullable struct value.
 */
#nullable enable

using Helper.Comm;

namespace Helper.Interfaces.Diag
{
   public interface IStatusParam<T> : IParamBase
      where T : struct
   {
      byte ParamId { get; }
      T? Value { get; set; }
   }
}
