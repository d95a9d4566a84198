/*
 * Declares bulk default-parameter writing with the same signature as IUnit's method.
 */
#nullable enable

using System.Threading.Tasks;

namespace Helper.Interfaces.Diag
{
   public interface IWriteDefaultParameters
   {
      Task WriteDefaultParametersAsync(bool ignoreExceptions = false);
   }
}
