/*
 * Declares start, end and per-image events for image processing, plus an args interface carrying
 * the finished image.
 */
#nullable enable

using Helper.Interfaces.ImageLib;
using Helper.Interfaces.Results;

using System;

namespace Helper.Interfaces.Experiment
{
   public interface IImageCompleteEventArgs
   {
      IBaseImage BaseImage { get; set; }
   }

   public interface IImageProcessingEvents
   {
      event EventHandler Started;
      event EventHandler Ended;
      event EventHandler ImageComplete;
   }
}
