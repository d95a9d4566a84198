/*
 * Switches the brightfield LED on or off at a given intensity.
 */
namespace Helper.Interfaces.Device;

public interface IBrightfield
{
    void SwitchBrightfieldLED(bool on, int intensity);
}
