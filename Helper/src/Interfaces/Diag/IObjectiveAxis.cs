/*
 * A COO axis that also lists its objective names.
 */
using System.Collections.Generic;

namespace Helper.Interfaces.Diag
{
    public interface IObjectiveAxis : ICooAxis
    {
        IEnumerable<string> ObjectiveNames { get; }
    }
}
