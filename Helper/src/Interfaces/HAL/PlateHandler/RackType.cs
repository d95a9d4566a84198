/*
 * Implicit values 0, 1, 2 match SetPlatesInStack's stack numbering.
 */
#nullable enable

namespace Helper.Interfaces.HAL.PlateHandler
{
   public enum RackType { source, target, trash }
}
