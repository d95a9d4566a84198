/*
 * One state of the campaign state machine. It can reach the campaign, device, plate handler,
 * message wrapper and its owning machine, and does its work in HandleAsync.
 */
using Helper.Interfaces.Device;
using Helper.Interfaces.Message;

using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Campaign;

public interface ICampaignState
{
    int BarcodeReadErrors { get; }
    ISavableCampaign Campaign { get; }
    IDeviceControl Device { get; }
    IPlateHandlerControl PlateHandler { get; }
    IShowMessageWrapper ShowMessageWrapper { get; }
    ICampaignStateMachine StateMachine { get; }
    Task<bool> HandleAsync(CancellationToken cancellationToken);
}
