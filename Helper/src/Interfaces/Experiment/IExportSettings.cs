/*
 * Holds one export choice: whether results are sorted by row.
 */
#nullable enable


namespace Helper.Interfaces.Experiment
{
   public interface IExportSettings
   {
      bool SortByRow { get; }
   }
}
