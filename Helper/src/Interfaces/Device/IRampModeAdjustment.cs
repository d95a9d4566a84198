/*
 * Reports whether a device offers the table ramp mode feature.
 */
namespace Helper.Interfaces.Device
{
    public interface IRampModeAdjustment
    {
        bool HasTableRampModeFeature { get; }
    }
}
