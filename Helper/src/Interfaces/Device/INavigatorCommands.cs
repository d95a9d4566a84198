/*
 * Plate navigation: a sorted view of plates, the current plate and FOV, a load command with a
 * loaded event, and selecting or updating plate view models by name.
 */
using Helper.Interfaces.HAL;
using Helper.Interfaces.ImageLib;

using System;
using System.ComponentModel;
using System.Windows.Input;

namespace Helper.Interfaces.Device;

public interface INavigatorCommands
{
    ICollectionView SortedPlatesCollectionView {get;}
    IPlate CurrentPlate { get; }
    ICommand LoadPlateCommand { get; }
    void SelectInstalledPlateVM(string name);
    event EventHandler<IPlate> OnPlateLoadedEvent;
    IRoi CurrentFOV { get; }
    void UpdatePlateViewModel(string name);
}
