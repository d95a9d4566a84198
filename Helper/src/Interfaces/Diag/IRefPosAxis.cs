/*
 * An axis that lists its reference position parameters.
 */
using System.Collections.Generic;

namespace Helper.Interfaces.Diag
{
    public interface IRefPosAxis : IAxis
    {
        IEnumerable<IRefPosParam> RefPos { get; }
    }
}
