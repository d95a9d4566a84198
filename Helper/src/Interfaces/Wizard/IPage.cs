/*
 * Describes a wizard page whose async enter and leave calls pair with allow checks naming the
 * other page.
 */
#nullable enable

using Helper.Config;

using System.Threading.Tasks;

namespace Helper.Interfaces.Wizard
{
   public interface IPage
   {
      bool Confirmed { get; set; }
      string Title { get; }
      Helper.Config.Configuration GUI_Configuration { get; }

      Task EnterPageAsync();
      Task LeavePageAsync();
      bool LeavingPageAllowed(IPage newPage);
      bool EnteringPageAllowed(IPage oldPage);
   }
}
