/*
 * Holds editable campaign metadata (comment, name, template path, user), manual or automatic plate
 * handling, and a finalized flag.
 */
using Helper.Interfaces.HAL;


namespace Helper.Interfaces.Campaign;

public enum PlateHandlingOptions
{
    Manual, 
    Auto
}

public interface ICampaignSettings
{
    string Comment { get; set; }

    string CampaignName { get; set; }

    string TemplatePath { get; set; }

    string User { get; set; }

    PlateHandlingOptions SelectedPlateHandlingOption { get; set; }

    bool IsFinalized { get; set; }
}
