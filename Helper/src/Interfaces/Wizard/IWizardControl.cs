/*
 * Declares async selection of a new wizard page.
 */
using System.Threading.Tasks;

namespace Helper.Interfaces.Wizard
{
   public interface IWizardControl
   {
      Task SelectPage(IPage newPage);
   }
}
