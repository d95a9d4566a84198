using Helper.Interfaces.HAL.PlateHandler;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Device
{
    /// <summary>
    /// A device-level facade over the plate handler; every move is asynchronous and can be
    /// cancelled through the token.
    /// </summary>
    public interface IPlateHandlerControl
    {
        /// <summary>
        /// The minimal thickness a plate has to have to proper move by plate handler.
        /// </summary>
        double MinPlateThickness { get; }

        /// <summary>
        /// Returns true, if the device supports manual campaign mode.
        /// </summary>
        /// <returns>Returns true, if the device supports manual campaign mode.</returns>
        bool IsManualCampaign { get; }


        /// <summary>
        /// When true the handler is simulated, so callers should not expect physical plate
        /// movement.
        /// </summary>
        bool IsSimulated { get; }

        /// <summary>
        /// Updates the corresponding plate rackList with the given number of plates.
        /// </summary>
        /// <param name="rackType">Type of the RackType, where the the plates have to be set.</param>
        /// <param name="numOfPlates">The number of plates.</param>
        void SetPlatesInRack(RackType rackType, int numOfPlates);

        /// <summary>
        /// Sets the plate thickness in stacks.
        /// </summary>
        /// <param name="plateThickness">The plate thickness.</param>
        void SetPlateThicknessInStacks(float plateThickness);

        /// <summary>
        /// Moves the plate from handler to trash.
        /// </summary>
        /// <param name="cancellationToken">A token to cancel the task.</param>
        /// <returns>A task to await.</returns>
        Task MoveDevicePlateIntoTrashAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the  Rfid of the next plate in source stack and raises event dependent to the found plate.
        /// </summary>
        /// <remarks>Whenever the plateHandler find a plate in the source rack, the sender of async-call must observe also
        /// the droped event. This event returns a bool value, whether the given plate in candidates are valid or not.
        /// Dependent of the value sender of async-call the plate handling will be canceled.</remarks>
        /// <returns>A task represents the async-call of method.
        /// Holds the barcode of the next plate in source stack. </returns>
        Task<IRackState> GetNextBarcodeAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Loads the plate found by GetNextBarcodeAsync into the device, so that call has to come
        /// first.
        /// </summary>
        Task PutPlateIntoDeviceAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Returns a plate from the device to the target rack; the trash moves are the alternative
        /// path for a rejected plate.
        /// </summary>
        Task PutPlateFromDeviceToTargetAsync(CancellationToken cancellationToken = default(CancellationToken));

        Task PutPlateToTargetAsync(CancellationToken cancellationToken = default(CancellationToken));

        Task MoveToParkPositionAsync(CancellationToken cancellationToken = default(CancellationToken));

        Task MovePlateIntoTrashAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Returns null when the user does not confirm; otherwise it returns the confirmed count,
        /// which may differ from numberOfPlates.
        /// </summary>
        Task<int?> LetUserConfirmNumberOfPlatesAsync(int numberOfPlates, double platesThickness, String plateName);
    }
}
