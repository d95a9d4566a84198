/*
 * Combines campaign settings, modification rights and IChangeTracking with a root path, a plate
 * count, a finalizing step and error text.
 */
using System.ComponentModel;

namespace Helper.Interfaces.Campaign
{
    public interface ICampaign : ICampaignSettings, ICampaignModificationAllowed, IChangeTracking, INotifyPropertyChanged
    {
        string CampaignRootPath { get; set; }
        int NumberOfPlates { get; set; }

        /// <summary>
        /// Finalizes the campaign.
        /// </summary>
        void FinalizeCampaign();

        string Error { get; }
    }
}
