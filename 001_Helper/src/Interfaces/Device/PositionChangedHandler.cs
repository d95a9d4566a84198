namespace Helper.Interfaces.Device
{
    /// <summary>
    /// Called with the new axis position after it changes.
    /// </summary>
    public delegate void PositionChangedHandler(double newPosition);
}
