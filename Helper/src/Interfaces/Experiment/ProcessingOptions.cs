/*
 * Lists processing modes with explicit values, None being zero.
 */
#nullable enable

namespace Helper.Interfaces.Experiment
{
   public enum ProcessingOptions { None = 0, DuringMeasurement = 1, BatchProcessing = 2 }
}
