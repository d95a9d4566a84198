/*
 * A campaign that can be loaded, built from a template and saved. It combines campaign data,
 * settings, the modification flag, change tracking and property-change notification. It holds the
 * ordered phases, the selected phase and the plate handler, and answers questions about pending
 * measurements and about experiments by barcode.
 */
using Helper.Interfaces.Device;
using Helper.Interfaces.Experiment;
using Helper.Interfaces.HAL;
using Helper.Interfaces.Progress;

using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Campaign;

public interface ISavableCampaign : ICampaign, ICampaignSettings, ICampaignModificationAllowed, IChangeTracking, INotifyPropertyChanged
{
    /// <summary>
    /// Returns an ISavableCampaign, so this call can be chained with Save or the other fluent
    /// members.
    /// </summary>
    ISavableCampaign UpdateData(ICampaign campaignData);

    Task<ISavableCampaign> CreatePhasesFromTemplateAsync();

    Task<ISavableCampaign> LoadAsync(string path, IAdvancedProgress progress, CancellationToken token);
    ISavableCampaign Save();

    IExperiment GetExperiment(string barcode, ICampaignPhase phaseVM);

    bool CampaignMeasurementActive { get; set; }

    double PlatesThickness { get; }

    string PlateName { get; }

    string CampaignPath { get; }

    IImmutableList<ICampaignPhase> CampaignPhases { get; }

    ICampaignPhase SelectedCampaignPhase { get; set; }

    IEnumerable<ICampaignPhase> CurrentPhasesToMeasure { get; }

    bool ContainsAnyExperiments { get; }

    IEnumerable<IExperiment> ExperimentsWithPendingMeasurements { get; }

    void AddMeasurementEntry();

    void AddEmptyMeasurements();

    IPlateHandlerControl SelectedPlateHandler { get; set; }
}
