/*
 * Describes a filter on one result property with optional min and max bounds and an optional
 * measurement name.
 */
using Helper.Interfaces.ImageLib;
using Helper.Interfaces.Results;

using System;

namespace Helper.Interfaces.Experiment
{
   public interface IResultFilter
   {
      string DataProperty { get; }
      string Caption { get; }
      IComparable? Min { get; set; }
      IComparable? Max { get; set; }
      string? Measurement { get; set; }
      bool IsFiltered { get; }
   }
}
