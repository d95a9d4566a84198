/*
 * Adds label, range, value and an activation flag to advanced progress, and is disposable.
 */
#nullable enable

using System;

namespace Helper.Interfaces.Progress
{
   public interface IAdvancedProgressBar : IAdvancedProgress, IProgress<ProgressData>, IDisposable
   {
      bool Activate { get; set; }
      string Label { get; set; }
      int Maximum { get; set; }
      int Minimum { get; set; }
      int Value { get; set; }

      /// <summary>
      /// These new members hide the inherited ones, so an implementation may answer each interface
      /// differently.
      /// </summary>
      new void IncrementMaximum(int val);
      new void IncrementValue();
      new void Report(ProgressData data);
   }
}
