/*
 * A single async entry point that runs autofocus with an untyped parameter.
 */
using Helper.Interfaces.Campaign;

using System.Threading.Tasks;

namespace Helper.Interfaces.Device;

public interface IAutofocusControl
{
    Task DoAutofocusAsync(object param);
}
