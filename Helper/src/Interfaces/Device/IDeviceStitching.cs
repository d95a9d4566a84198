/*
 * Stitching settings: the device focal distance and field-of-view size, plus saving the main
 * configuration.
 */
namespace Helper.Interfaces.Device;

public interface IDeviceStitching : IMainConfiguration
{
    double FocalDistanceDevice { get; set; }
    System.Drawing.SizeF FOV_Size { get;}
}
