/*
 * A settings entry that exposes only a read-only info string.
 */
namespace Helper.Interfaces.Diag
{
    public interface IDeviceSettingsItem
    {

        string Info { get; }
    }
}
