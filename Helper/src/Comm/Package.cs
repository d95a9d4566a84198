using System;

namespace Helper.Comm
{
    /// <summary>
    /// One frame of communication protocol 2.0 (after its STX): axis and four data bytes.
    /// </summary>
    public class Package
    {
        public Package(byte axis, byte v0, byte v1, byte v2, byte v3)
        {
            DataFieldAxis = axis;
            DataFieldV0 = v0;
            DataFieldV1 = v1;
            DataFieldV2 = v2;
            DataFieldV3 = v3;
        }

        public byte DataFieldAxis { get; }
        public byte DataFieldV0 { get; }
        public byte DataFieldV1 { get; }
        public byte DataFieldV2 { get; }
        public byte DataFieldV3 { get; }
    }

    /// <summary>
    /// A package sent or received.
    /// </summary>
    public class PackageEventArgs : EventArgs
    {
        public PackageEventArgs(Package package) { Package = package; }
        public Package Package { get; }
    }

    /// <summary>
    /// Raw bytes sent or received.
    /// </summary>
    public class RawDataEventArgs : EventArgs
    {
        public RawDataEventArgs(byte[] data) { Data = data; }
        public byte[] Data { get; }
    }

    /// <summary>
    /// An ACK or NAK byte with the package it answers.
    /// </summary>
    public class AckNakEventArgs : EventArgs
    {
        public AckNakEventArgs(byte ackNak, Package package)
        {
            AckNak = ackNak;
            Package = package;
        }
        public byte AckNak { get; }
        public Package Package { get; }
    }

    /// <summary>
    /// The firmware info of a device that changed.
    /// </summary>
    public class FirmwareVersionChangedEventArgs : EventArgs
    {
        public FirmwareVersionChangedEventArgs(FirmwareInfo firmwareInfo) { FirmwareInfo = firmwareInfo; }
        public FirmwareInfo FirmwareInfo { get; }
    }
}
