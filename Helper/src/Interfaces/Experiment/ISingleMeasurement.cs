/*
 * Adds start time and duration to a named measurement.
 */
using static Helper.Config.ConfigItem;

using System;

namespace Helper.Interfaces.Experiment
{
   public interface ISingleMeasurement : IMeasurement
   { 
      DateTime StartTime { get; }
      TimeSpan Duration { get; }
    }
}
