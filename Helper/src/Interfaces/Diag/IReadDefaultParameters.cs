/*
 * Reads default parameters asynchronously, optionally ignoring exceptions.
 */
using System.Threading.Tasks;

namespace Helper.Interfaces.Diag
{
    public interface IReadDefaultParameters
    {
        Task ReadDefaultParametersAsync(bool ignoreExceptions = false);
    }
}
