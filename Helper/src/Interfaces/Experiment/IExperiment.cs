/*
 * Adds measurements, wells, a settable result column order and an ROI flag to the base experiment.
 * DoMeasurementAsync is cancellable and returns the new measurement, while AddEmptyMeasurement and
 * SaveExperiment are synchronous.
 */
#nullable enable

using static Helper.Config.ConfigItem;
using Helper.Interfaces.ImageLib;
using Helper.Interfaces.Results;
using Helper.Tasks;

using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace Helper.Interfaces.Experiment
{
   public interface IExperiment : IBaseExperiment
   {
      IEnumerable<ISingleMeasurement> Measurements { get; }
      IEnumerable<IWell> Wells { get; }
      IReadOnlyList<IColumnHeader> ResultsOrder { get; set; }
      bool AnyMeasurementROIs { get; }

      void SaveExperiment();
      Task<ISingleMeasurement> DoMeasurementAsync(bool unloadContent, CancellationToken cancellationToken);
      void AddEmptyMeasurement();

   }
}
