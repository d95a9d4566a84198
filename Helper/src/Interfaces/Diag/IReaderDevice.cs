/*
 * A device exposing its focus, objective, dichro and EmiFilter axes.
 */
namespace Helper.Interfaces.Diag
{
    public interface IReaderDevice : IDevice
    {
        IFocusAxis ZAxis { get; }

        IObjectiveAxis ObjectiveAxis { get; }

        ICooAxis DichroAxis { get; }

        ICooAxis EmiFilterAxis { get; }
    }
}
