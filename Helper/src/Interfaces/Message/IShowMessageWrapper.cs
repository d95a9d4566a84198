/*
 * Shows a confirmation with default Yes and No labels returning a bool, and a message returning an
 * IDisposable.
 */
using System;
using System.Threading.Tasks;

namespace Helper.Interfaces.Message
{
   public interface IShowMessageWrapper
   {
      Task<bool> ShowConfirmationAsync (string title, string content, string confirmNote="Yes", string cancelNote="No");
      Task<IDisposable> ShowMessageAsync(string message, string additionalMessage = "");
   }
}
