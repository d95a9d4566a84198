/*
 * Names a plate handler position made of per-axis positions.
 */
using System.Collections.Generic;

namespace Helper.Interfaces.HAL.PlateHandler
{
   public interface IPlateHandlerPosition
   {
      string Name { get; }
      IEnumerable<IAxisPosition> AxisPositions { get; }
   }
}
