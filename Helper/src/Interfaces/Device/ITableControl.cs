using Helper.Interfaces.HAL;
using Helper.Interfaces.ImageLib;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Helper.Interfaces.Device
{
    /// <summary>
    /// Raises PropertyChanged so the WPF views can follow table and plate state.
    /// </summary>
    public interface ITableControl : INotifyPropertyChanged
    {
        IPlatesCollection InstalledPlates { get; set; }

        IPlatesCollection DefaultPlates { get; set; }

        IPlate LoadedPlate { get; set; }

        bool HasLoadedPlate { get; }

        /// <summary>
        /// Moves to a well addressed by its column and row on the loaded plate.
        /// </summary>
        void MoveToWell(int column, int row);

        /// <summary>
        /// Moves to a position on the plate.
        /// x = 0 and y = 0: left bottom.
        /// </summary>
        /// <param name="x">Position on the plate in mm</param>
        /// <param name="y">Position on the plate in mm</param>
        void MoveToPlatePosition(double x, double y);

        /// <summary>
        ///  Task asynchronously moves the plate table to the mounting position.
        ///  If plate and objective are known, moves in the middle of plate.
        /// </summary>
        /// <returns>A task to await.</returns>
        Task TrayOutAsync();

        /// <summary>
        /// Task asynchronously moves the plate table into the device, the given <paramref name="roi"/>
        /// into the center of FOV and auto-focus execution.
        /// </summary>
        /// <param name="roi">The current well.</param>
        /// <returns>A task to await.</returns>
        Task TrayInAsync(object roi = null);

        /// <summary>
        /// Checks the internal conditions; if for example the plate table is already moving, before the moving command would
        /// be executed.
        /// </summary>
        /// <returns>Returns true, if all conditions, to move the table, are given.</returns>
        bool TrayMovingAllowed { get; }

        /// <summary>
        /// TrayIsOpen and TrayIsClosed are separate properties, so both can be false while the tray
        /// is moving.
        /// </summary>
        bool TrayIsMoving { get; }

        /// <summary>
        /// Checks the status of the plate table and returns, whether its open or not. (moved out of the device.)
        /// </summary>
        /// <returns>Returns true, if the plate table is open otherwise false.</returns>
        bool TrayIsOpen { get; }

        bool TrayIsClosed { get;}

        /// <summary>
        /// Checks the status of the plate table and returns, whether a well was selected or not.
        /// </summary>
        /// <returns>Returns true, if at least one well is selected otherwise false.</returns>
        bool WellSelected { get; }

        /// <summary>
        /// Gets the white current FOV. Is null if no FOV is selected.
        /// </summary>
        IRoi CurrentFOV { get; }

        /// <summary>
        /// Gets the red current FOV. Is null if no plate is selected.
        /// </summary>
        IRoi CurrentPlateWell { get; }

        /// <summary>
        /// Current position on the plate in mm, measured like MoveToPlatePosition with the origin
        /// at the left bottom.
        /// </summary>
        double PositionOnPlate_X { get; }

        double PositionOnPlate_Y { get; }

        IRampModeControl TableRampModeControl { get; }

        /// <summary>
        /// The travel range of the plate table; positions outside it cannot be reached.
        /// </summary>
        RectangleD TableRange { get; }
    }
}
