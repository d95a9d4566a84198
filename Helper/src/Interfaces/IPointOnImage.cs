/*
 * Exposes one point on an image as an integer System.Drawing.Point.
 */
namespace Helper.Interfaces
{
    public interface IPointOnImage
    {
        System.Drawing.Point Point_px { get; }
    }
}
