/*
 * A device combines parameter import, export and default writing with its units and axes.
 */
using static Helper.Comm.ProtocolDef;
using System.Collections.Generic;

namespace Helper.Interfaces.Diag
{
    public interface IDevice : IImportParameters, IExportParameters, IWriteDefaultParameters
    {
        IEnumerable<IUnit> Units { get; }

        IEnumerable<IAxis> Axes { get; }
    }
}
