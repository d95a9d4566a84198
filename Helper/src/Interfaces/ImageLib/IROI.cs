/*
 * Describes a named region by X, Y, edge coordinates and an FOV size in floats.
 */
#nullable enable

using System.Drawing;

namespace Helper.Interfaces.ImageLib
{
   public interface IRoi 
   {
      string Name { get; }
      double X { get; }
      double Y { get; }
      double Top { get; }
      double Left { get; }
      double Bottom { get; }
      double Right { get; }
      SizeF FOV_Size { get; }
   }
}
