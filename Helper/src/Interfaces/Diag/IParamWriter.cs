/*
 * Gives a parameter its writer; the covariant form types it.
 */
namespace Helper.Interfaces.Diag
{
    public interface IParamWriter
    {
        IDeviceOnline Writer { get; }
    }

    public interface IParamWriter<out T>: IParamWriter
    {
        new T Writer { get; }
    }
}
