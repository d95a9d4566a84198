/*
 * Holds the serial number, description, location id and type of one FTDI USB device, all set once
 * in the constructor. ToDebugString writes the location in hexadecimal, so 4129 appears as 0x1021.
 */
namespace Helper.Comm
{
    /// <summary>
    /// Description of one FTDI USB device.
    /// </summary>
    public class FtdiDeviceInfo
    {
        public FtdiDeviceInfo(string serialNumber, string description, uint locationId, string type)
        {
            SerialNumber = serialNumber;
            Description = description;
            LocationId = locationId;
            Type = type;
        }

        public string SerialNumber { get; }
        public string Description { get; }
        public uint LocationId { get; }
        public string Type { get; }

        public string ToDebugString() => $"SerialNumber: {SerialNumber}, Description: {Description}, Location: 0x{LocationId:X}, Type: {Type}";
    }
}
