/*
 * Describes a named image with pixel size, a settable Bitmap, release and save calls, and copying
 * properties from another image.
 */
#nullable enable

using System.Drawing;

namespace Helper.Interfaces.ImageLib
{
   public interface IBaseImage
   {
      string Name { get; set; }
      Size Size_px { get;  }
      int Height_px { get; }
      int Width_px { get; }
      Bitmap ImageAsBitmap { get; set; }

      bool ReleaseImage(Bitmap bmp);

      void Save(string path);

      void UpdatePropertiesFromBaseImage(IBaseImage source);
   }

}
