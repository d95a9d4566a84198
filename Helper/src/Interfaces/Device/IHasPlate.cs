/*
 * Exposes the plate an object holds.
 */
using Helper.Interfaces.HAL;

namespace Helper.Interfaces.Device;

public interface IHasPlate
{
    IPlate Plate { get; }
}
