/*
 * Pairs a plate handler unit with a flag saying whether one exists.
 */
namespace Helper.Interfaces.Device
{
    public interface IPlateHandlerSupport
    {
        IPlateHandlerUnit PlateHandler { get; }
        bool HasPlateHandlerUnit { get; }
    }
}
