/*
 * Gives a parameter its reader; the covariant form types it.
 */
namespace Helper.Interfaces.Diag
{
    public interface IParamReader
    {
        IDeviceOnline Reader { get; }
    }

    public interface IParamReader<out T>: IParamReader
    {
        new T Reader { get; }
    }
}
