/*
 * A movable axis with a position, two stops, absolute moves and an event that carries the new
 * position.
 */
namespace Helper.Interfaces.Device;

public delegate void PositionChangedHandler(double newPosition);

public interface IAxis
{
    double Position { get; set; }
    double N_Stop { get; }
    double P_Stop { get; }
    void DoAbsMovement(double pos);
    event PositionChangedHandler PositionChanged;
}
