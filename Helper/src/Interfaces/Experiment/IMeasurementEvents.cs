/*
 * Declares measurement lifecycle and progress events together with argument interfaces for them.
 * The events use plain EventHandler, so reading the image counts or the processing mode needs a
 * cast from EventArgs to these interfaces.
 */
#nullable enable

using static Helper.Config.ConfigItem;

using System;

namespace Helper.Interfaces.Experiment
{
   public interface IStartedEventArgs
   {
      int TotalImages { get; }
   }

   public interface IMeasurementProgressEventArgs
   {
      int MeasuredImages { get; }
   }

   public interface IMeasurementStartedEventArgs
   {
      ProcessingOptions ProcessingOptions { get; }
      int TotalImages { get; }
   }

   public interface IMeasurementEvents
   {
      event EventHandler Started;
      event EventHandler Ended;
      event EventHandler Failed;
      event EventHandler MeasurementProgressChanged;
      event EventHandler ImageProcessingProgressChanged;
   }
}
