/*
 * Axis that moves to indexed COO positions listed in CooParams; DoCooMoveAsync takes a byte index,
 * while PivotedIndex is signed.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Diag
{
    public interface ICooAxis : IAxis
    {
        IReadOnlyList<ICooParam> CooParams { get; }

        sbyte PivotedIndex { get; }

        Task DoCooMoveAsync(byte index, CancellationToken cancellationToken = default(CancellationToken));
    }
}
