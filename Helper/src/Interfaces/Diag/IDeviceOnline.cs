/*
 * Online flag inherited by accessors, axes, flashers and parameter getters.
 */
namespace Helper.Interfaces.Diag
{
    public interface IDeviceOnline
    {
        bool IsOnline { get; }
    }
}
