/*
 * Default parameters are identified by a byte ParamId. The generic form adds a nullable Value and
 * typed read and write tasks, with T restricted to value types. Two refinements key the parameter
 * further, either by axis or by byte position.
 */
using static Helper.Comm.ProtocolDef;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Diag
{
    public interface IDefaultParam
    {
        byte ParamId { get; }
    }

    public interface IDefaultParam<T> : IDefaultParam, IParamBase<T> where T : struct
    {
        new T? Value { get; set; }

        Task WriteValueAsync(T value, CancellationToken cancellationToken = default(CancellationToken));

        Task<T> ReadValueAsync(CancellationToken cancellationToken = default(CancellationToken));
    }

    public interface IDefaultParamAxis<T> : IDefaultParam<T> where T : struct
    {
        Device_Bit_Axis Axis { get; }
    }

    public interface IDefaultParamPos<T>: IDefaultParam<T> where T : struct
    {
        byte Position { get; }
    }
}
