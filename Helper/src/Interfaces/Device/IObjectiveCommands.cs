/*
 * Lists objective settings as selectable configuration views and gives the selected one and its
 * name.
 */
using Helper.Interfaces.Configuration;

using System.Collections.Generic;

namespace Helper.Interfaces.Device;

public interface IObjectiveCommands
{
    string SelectedObjectiveName { get; }
    List<ISelectableConfigurationViewModel> ObjectiveSettingsList { get; }
    ISelectableConfigurationViewModel SelectedObjectiveSettings { get; }
}
