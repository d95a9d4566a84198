/*
 * Camera settings: gain and exposure with their bounds, pixel sizes, and three rectangles (the CCD
 * area, a device-settings ROI and the working ROI). NotifyNewROI announces ROI changes.
 */
using System.Drawing;

namespace Helper.Interfaces.Device;

public interface ICameraSettings
{
    string Name { get; }
    bool HasGain { get; }
    double Gain { get; set; }
    double ExposureTime { get; set; }
    double MinimalExposureTime { get; }
    double MaximalExposureTime { get; }
    double MinimalGain { get; }
    double MaximalGain { get;  }

    Rectangle CCD_ROI { get; }

    Rectangle ROI_DeviceSettings { get; set; }

    Rectangle ROI { get; set; }
    double Pixel_Size_X { get; set; }

    double Pixel_Size_Y { get; set; }

    void NotifyNewROI();
}
