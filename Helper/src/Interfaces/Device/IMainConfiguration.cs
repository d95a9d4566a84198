/*
 * Saves the main configuration.
 */
namespace Helper.Interfaces.Device;

public interface IMainConfiguration
{
    void SaveMainConfiguration();
}
