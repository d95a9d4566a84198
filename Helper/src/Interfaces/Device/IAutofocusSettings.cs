/*
 * Autofocus settings selected by objective name, with ROI settings, a save command and change
 * tracking.
 */
using System.Windows.Input;
using Helper.Interfaces.Configuration;

namespace Helper.Interfaces.Device;

public interface IAutofocusSettings : IConfirmSettings
{
    void SelectSettings(string objectiveName);
    IConfigurationViewModel AutofocusRoiSettings { get; }
    ICommand SaveSettingsCommand { get; }
    void SaveSettings();
}
