/*
 * Describes a disposable wizard with pages, selected page and configuration, a close-request
 * event, async close taking an action, and a session-end query.
 */
#nullable enable

using Helper.Config;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Helper.Interfaces.Wizard
{
   public interface IWizard : IDisposable
   {
      event EventHandler RequestCloseWizard;
      Task<bool> CloseWizardAsync(Action onClosingAction);

      Helper.Config.Configuration GUI_Configuration { get; }
      IEnumerable<IPage> Pages { get; }
      IPage SelectedPage { get; }

      bool QueryEndSession(bool logoff);
      Task InitializePageSelectionAsync();
   }
}
