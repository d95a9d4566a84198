/*
 * A state machine with a settable CurrentState whose work runs through HandleAsync.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Campaign;

public interface ICampaignStateMachine
{
    ICampaignState CurrentState { get; set; }
    Task<bool> HandleAsync(CancellationToken cancellationToken);
}
