/*
 * Exposes one flag telling whether a campaign may still be modified.
 */
namespace Helper.Interfaces.Campaign;

public interface ICampaignModificationAllowed
{
    bool IsModificationAllowed { get; }
}
