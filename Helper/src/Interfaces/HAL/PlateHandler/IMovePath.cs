#nullable enable

using System.Collections.Generic;

namespace Helper.Interfaces.HAL.PlateHandler
{
   /// <summary>
   /// Ordered positions; Inverted runs the whole sequence in reverse.
   /// </summary>
   public interface IMovePath
   {
      string Name { get; }
      bool Inverted { get; } // flag to invert the whole path
      IEnumerable<IPlateHandlerPosition> Positions { get; }
   }
}
