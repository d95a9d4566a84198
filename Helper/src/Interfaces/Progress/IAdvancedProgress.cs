/*
 * Adds value and maximum increments to progress reporting with ProgressData.
 */
#nullable enable

using System;

namespace Helper.Interfaces.Progress
{
   public interface IAdvancedProgress : IProgress<ProgressData>
   {
      void IncrementValue();
      void IncrementMaximum(int val);
   }
}
