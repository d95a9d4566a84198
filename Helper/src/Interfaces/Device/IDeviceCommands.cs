/*
 * Commands for the optics and the tray, plus running an async command with one typed parameter
 * through a locked entry point.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Helper.Interfaces.Device;

public interface IDeviceCommands
{
    ICommand SetOpticalSettingsCommand { get; }
    ICommand TrayInCommand { get; }
    ICommand TrayOutCommand { get; }
    
    Task ExecuteLockedCommandAsync<T>(Func<T, Task> command, T paramIn);
}
