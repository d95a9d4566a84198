/*
 * Exposes a WPF command that sets the focus axis height.
 */
using System.Windows.Input;

namespace Helper.Interfaces.Device
{
    public interface ISetFocusHeight
    {
         ICommand SetFocusAxisHeightCommand { get; }
    }
}
