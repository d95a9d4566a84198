/*
 * Joins device commands, control and ramp adjustment with objective control and objective
 * settings.
 */
namespace Helper.Interfaces.Device;

public interface IDeviceViewModel : IDeviceCommands, IDeviceControl, IRampModeAdjustment
{
    IObjectivesControl ObjectivesControl { get; }
    IObjectiveCommands ObjectiveSettingsVm { get; }
}
