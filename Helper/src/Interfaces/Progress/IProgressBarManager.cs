/*
 * Lists progress bars and adds one through Add, which returns a bar.
 */
using System;
using System.Collections.Generic;

namespace Helper.Interfaces.Progress
{
   public interface IProgressBarManager
   {
      IEnumerable<IAdvancedProgressBar> ProgressBars { get; }
      IAdvancedProgressBar Add(IAdvancedProgressBar progressBar);
   }
}
