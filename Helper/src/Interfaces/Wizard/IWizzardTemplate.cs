/*
 * Extends a wizard description with change notification and editable settings: three
 * configurations, phase titles, report headline, a read-only flag for the channels table and a
 * save-needed flag. GetResultsOrder returns a list of config items.
 */
#nullable enable
using Helper.Config;
using static Helper.Config.ConfigItem;
using System.Collections.Generic;
using System.ComponentModel;
using static Helper.WizardHelper;

namespace Helper.Interfaces.Wizard
{
   public interface IWizzardTemplate : IWizardDescription, INotifyPropertyChanged
   { 
      Helper.Config.Configuration Configuration { get; set; }
      Helper.Config.Configuration OperatorConfig { get; set; }
      Helper.Config.Configuration ResultsOrderCfg { get; set; }
      List<ConfigItem> GetResultsOrder();

      string[] PhaseTitles { get; set; }
      string Report_Headline { get; set; }
      bool ChannelsTableControlReadOnly { get; set; }
      bool NeedSave { get; set; }
   }
}
