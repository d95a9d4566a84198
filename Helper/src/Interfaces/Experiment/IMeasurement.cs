/*
 * Gives a measurement its name; ISingleMeasurement builds on it.
 */
using static Helper.Config.ConfigItem;
using Helper.Interfaces.ImageLib;
using Helper.Interfaces.Results;


namespace Helper.Interfaces.Experiment
{
   public interface IMeasurement
   {
      string Name { get; }
   }
}
