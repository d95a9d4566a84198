/*
 * Describes a configurable plate layout that raises property-change notifications: well grid
 * counts, A1 position, well size and spacing, plate dimensions and bottom thickness. Copy creates
 * a plate under a given name, and GetNearestWell maps a point to a region or null.
 */
#nullable enable

using Helper.Config;
using Helper.Interfaces.ImageLib;

using System.ComponentModel;
using System.Drawing;

namespace Helper.Interfaces.HAL
{
   public interface IPlate : IConfigurationObject, INotifyPropertyChanged
   {
      /// <summary>
      /// Gets the plate-dimension in x
      /// </summary>
      double X_Dimension { get; }

      /// <summary>
      /// Gets the plate-dimension in y
      /// </summary>
      double Y_Dimension { get; }

      string WellType { get; set; }

      Color PlateBackgroundColor { get; set; }

      IPlate Copy(string name);

      int NumOfWellsX { get; set; }
      int NumOfWellsY { get; set; }
      /// <summary>
      /// NumOfWells is read-only while the per-axis counts are settable.
      /// </summary>
      int NumOfWells { get; }
      double A1_X { get; set; }
      double A1_Y { get; set; }
      double WellSize_X { get; set; }
      double WellSize_Y { get; set; }
      double WellDistance_X { get; set; }
      double WellDistance_Y { get; set; }

      IRoi? GetNearestWell(double x, double y);

      double BottomThickness { get; }
   }
}
