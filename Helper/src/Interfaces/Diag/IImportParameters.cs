/*
 * Reads default parameters from text; flags select the deprecated format or ignore exceptions.
 */
using System.IO;
using System.Threading.Tasks;

namespace Helper.Interfaces.Diag
{
    public interface IImportParameters
    {
        Task ImportDefaultParametersAsync(TextReader reader, bool deprecatedFormat = false, bool ignoreExceptions = false);
    }
}
