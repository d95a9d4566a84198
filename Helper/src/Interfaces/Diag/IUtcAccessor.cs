/*
 * Declares one parameterless async rescan call with no cancellation token.
 */
#nullable enable

using System.Threading.Tasks;

namespace Helper.Interfaces.Diag
{
   public interface IUtcAccessor
   {
      Task RescanAsync();
   }
}
