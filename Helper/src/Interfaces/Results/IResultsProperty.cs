/*
 * Describes a result property with caption, visibility, physical unit and format, all read-only.
 */
#nullable enable

using static Helper.Config.ConfigItem;


namespace Helper.Interfaces.Results
{
   public interface IResultsProperty
   {
      string DataProperty { get;  }
      string Caption { get; }
      bool Visible { get; }
      CfgPhysUnit PhysicalUnit { get; }
      string Format { get; }
   }
}
