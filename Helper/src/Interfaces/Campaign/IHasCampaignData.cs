/*
 * Lets an object hold a campaign, either untyped or typed as T.
 */
namespace Helper.Interfaces.Campaign;

public interface IHasCampaignData
{
    ICampaign Campaign { get; set; }
}

public interface IHasCampaignData<T> : IHasCampaignData where T : ICampaign
{
    new T Campaign { get; set; }
}
