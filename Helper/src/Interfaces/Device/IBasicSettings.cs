/*
 * Supplies the basic ConfigItem entries of a device.
 */
using Helper.Config;

using System.Collections.Generic;

namespace Helper.Interfaces.Device;

public interface IBasicSettings
{
    IEnumerable<ConfigItem> BasicConfigItems { get;}
}
