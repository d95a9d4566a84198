/*
 * Exposes the currently selected light source.
 */
namespace Helper.Interfaces.Device;

public interface ILightSourceControl
{
    ILightSource SelectedLightSource { get; }
}
