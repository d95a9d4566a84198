/*
 * Writes device parameters as text; ignoreExceptions defaults to false.
 */
using System.IO;
using System.Threading.Tasks;

namespace Helper.Interfaces.Diag
{
    public interface IExportParameters
    {
        Task ExportParametersAsync(TextWriter textWriter, string deviceType, bool ignoreExceptions = false);
    }
}
