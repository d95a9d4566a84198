#nullable enable

using System.Threading.Tasks;

using Helper.Comm;
using System.Threading;
using static Helper.Comm.ProtocolDef;

namespace Helper.Interfaces.Diag
{
   /// <summary>
   /// Register-backed parameter of one device axis; T must be a value type so Value can be null.
   /// </summary>
   public interface IRegisterParam<T> : IParamBase<T> where T : struct
   {
      /// <summary>
      /// Gets the parameter Id
      /// </summary>
      byte ParamId { get; }

      /// <summary>
      /// Gets the axis this parameter belongs to
      /// </summary>
      Device_Bit_Axis Axis { get; }

      /// <summary>
      /// Gets or sets the parameter value
      /// </summary>
      /// <value>The parameter value.</value>
      T? Value { get; set; }

      /// <summary>
      /// Writes the value asynchronous.
      /// </summary>
      /// <param name="value">The value.</param>
      /// <param name="cancellationToken">The cancellation token.</param>
      /// <returns>Task.</returns>
      Task WriteValueAsync(T value, CancellationToken cancellationToken = new CancellationToken());

      /// <summary>
      /// Reads the value asynchronous.
      /// </summary>
      /// <param name="cancellationToken">The cancellation token.</param>
      /// <returns>Task&lt;T&gt;.</returns>
      Task<T> ReadValueAsync (CancellationToken cancellationToken = new CancellationToken());
   }
}
