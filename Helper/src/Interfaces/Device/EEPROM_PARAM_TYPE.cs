/*
 * Bit flags for EEPROM fields. ALL combines the four, which makes 15.
 */
using System;

namespace Helper.Interfaces.Device;

[Flags]
public enum EEPROM_PARAM_TYPE
{
    MANUFACTURER = 1,
    SERIAL_NUMBER = 2,
    DESCRIPTION = 4,
    IS_VCP = 8,
    ALL = MANUFACTURER | SERIAL_NUMBER | DESCRIPTION | IS_VCP
}
