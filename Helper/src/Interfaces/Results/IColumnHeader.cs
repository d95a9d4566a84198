/*
 * Describes a result table column: data property and an optional bindable variant, caption, unit
 * and caption with unit, format, width, visibility, position index, a sorting command and a
 * nullable sort direction.
 */
#nullable enable

using static Helper.Config.ConfigItem;

using System;
using System.ComponentModel;
using System.Windows.Input;

namespace Helper.Interfaces.Results
{
   public interface IColumnHeader
   {
      string DataProperty { get; }
      string? BindableDataProperty { get; }
      string Caption { get; }
      string Description { get; }
      bool Visible { get; set; }
      string? Format { get; }      
      CfgPhysUnit PhysicalUnit { get; }
      string CaptionWithUnit { get; }
      double Width { get; }
      int Index { get; set; }
      ICommand SortingCommand { get; }
      ListSortDirection? SortDirection { get; set; }
   }
}
