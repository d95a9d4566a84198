namespace Helper.Comm
{
    /// <summary>
    /// Values match the single byte used on the device side: 0, 1 and 255 for unknown.
    /// </summary>
    public enum TriState
    {
        /// <summary>
        /// uint8 0
        /// </summary>
        False = 0,
        /// <summary>
        /// uint8 1
        /// </summary>
        True = 1,
        /// <summary>
        /// uint8 255
        /// </summary>
        Unknown = 255
    }

    public enum DeviceType
    {
        Unknown,
        Reader,
        SyBot
    }
}
