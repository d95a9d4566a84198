/*
 * Gives read-only identity data for an experiment: name, plate barcode, file path, GUID and phase
 * number.
 */
#nullable enable

using static Helper.Config.ConfigItem;

using System;

namespace Helper.Interfaces.Experiment
{
   public interface IBaseExperiment
   {
      string Name { get; }
      string BarcodeOfPlate { get; }
      string AbsoluteFileName { get; }
      Guid GUID { get; }
      int Phase { get; }
   }
}
