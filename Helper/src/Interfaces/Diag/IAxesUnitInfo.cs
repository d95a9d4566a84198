/*
 * Exposes the axes belonging to a unit as an enumerable.
 */
using System.Collections.Generic;

namespace Helper.Interfaces.Diag
{
    public interface IAxesUnitInfo
    {
        IEnumerable<IAxis> Axes { get; }
    }
}
