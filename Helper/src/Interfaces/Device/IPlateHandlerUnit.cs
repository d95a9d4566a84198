/*
 * Describes a plate handler unit by its stack limits and a set of cancellable asynchronous moves
 * that carry plates between the source stack, the device, the target rack, the trash and a park
 * position. Rack plate counts and stack plate thickness are set synchronously, and the
 * source-stack search scans a barcode and returns an IRackState for the plate found.
 */
using Helper.Interfaces.HAL.PlateHandler;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Device
{
    public interface IPlateHandlerUnit
    {
        int MaxNumberOfPlatesPerStack { get;  }

        double MinPlateThickness { get; }

        void SetPlatesInRack(RackType rackType, int numOfPlates);

        void SetPlateThicknessInStacks(float plateThickness);

        Task MovePlateFromDeviceToTrashAsync(CancellationToken cancellationToken);

        Task MovePlateFromDeviceToTargetRackAsync(CancellationToken cancellationToken);

        Task MovePlateToTargetRackAsync(CancellationToken cancellationToken);

        Task<IRackState> SearchPlateAtSourceStackScanBarcodeAsync(CancellationToken cancellationToken);

        Task PutPlateIntoDeviceAsync(CancellationToken cancellationToken);

        Task MoveToParkPositionAsync(CancellationToken cancellationToken);

        Task MoveToTrashPositionAsync(CancellationToken cancellationToken);

        bool IsSimulated { get; }
    }
}
