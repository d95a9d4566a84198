/*
 * Describes a campaign's experiments of type T: a Guid identity, preparing from an ICampaign,
 * loading from and saving to a path, finalizing, and appending experiments by template path and
 * barcode. Most methods return the same interface, so calls can be chained.
 */
using Helper.Interfaces.Experiment;
using Helper.Interfaces.HAL;
using Helper.Interfaces.ImageLib;
using Helper.Interfaces.Progress;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Campaign;

public interface ICampaignExperiments<T> : ICampaignModificationAllowed where T : IBaseExperiment
{
    ICampaignExperiments<T> GenerateGuid();
    Guid Guid { get; }
    ICampaignExperiments<T> Prepare(ICampaign campaign);
    Task<ICampaignExperiments<T>> LoadAsync(string path, IAdvancedProgress progress, CancellationToken token);
    ICampaignExperiments<T> Save(string path);
    ICampaignExperiments<T> Finalize();

    ICampaignSettings CampaignSettings { get; }
    IEnumerable<T> Experiments { get; }
    bool ContainsExperiment(string barcode);
    T AppendExperiment(string templatePath, string barcode);

    string CampaignPath { get; }
}
