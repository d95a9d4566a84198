/*
 * Describes one phase of a campaign: its name and phase number, its experiments and their recorded
 * measurements. It can add measurement entries, append a measurement for an experiment
 * asynchronously, check barcodes against a finalized flag the caller passes in, and save.
 */
using Helper.Interfaces.Experiment;

using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Campaign
{
    public interface ICampaignPhase
    {
        void AddEmptyMeasurements();
        void AddMeasurementEntry();
        Task AppendMeasurementAsync(IExperiment experimentVM, CancellationToken cancellationToken);
        bool AnyMeasurements { get; }
        bool AutoStartNextPhase { get; }
        IImmutableList<IMeasurement> CampaignMeasurements { get; set; }
        bool ContainsAnyExperiments { get; }
        IEnumerable<IExperiment> ExperimentsWithPendingMeasurements { get; }
        IImmutableList<IExperiment> ExperimentVMs { get; set; }
        bool IsBarcodeAlreadyMeasured(string barcode, bool isFinalized);
        string Name { get; }
        int Phase { get; }
        void Save();
        
    }
}
