/*
 * Maps numeric device, axis, light source and position ids to name strings.
 */
namespace Helper.Interfaces.Logging
{
   public interface IIDToName
   {
      string GetDeviceName(int deviceID);
      string GetAxisName(int deviceID, int axisBit);

      string GetLightsourceName(int position);
      string GetAxisPositionName(int deviceID, int axisBit, int position);
   }
}
