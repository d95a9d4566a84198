/*
 * Holds plates, with calls to add one, remove one by name, and save them.
 */
#nullable enable

using System.Collections.Generic;

namespace Helper.Interfaces.HAL
{
   public interface IPlatesCollection
   {
      IEnumerable<IPlate> Plates { get; }

      void AddPlate(IPlate newPlate);
      void RemovePlate(string name);
      void SavePlates();
   }
}
