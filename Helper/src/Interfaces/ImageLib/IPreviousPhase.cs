/*
 * Returns blobs of the given types inside a region, in plate coordinates.
 */
#nullable enable

using System;
using System.Collections.Generic;

namespace Helper.Interfaces.ImageLib
{
   public interface IPreviousPhase
   {
      IEnumerable<IBlob> GetBlobsInPlateCoordinates(IRoi roi, IEnumerable<Type> blobTypes);
   }
}
