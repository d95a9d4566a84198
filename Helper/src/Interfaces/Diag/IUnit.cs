/*
 * Describes a device unit: an enumerable of its parameters with id, names, firmware info, import,
 * export and disposal, plus a heartbeat event and bulk default-parameter read and write.
 */
#nullable enable

using Helper.Comm;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static Helper.Comm.ProtocolDef;

namespace Helper.Interfaces.Diag
{
   public interface IUnit : IEnumerable<IParamBase>, IUnitInfo, IImportParameters, IExportParameters, IDisposable
   {
      Device_ID DeviceId { get; }

      string Name{ get; }
      string Title { get; }
      bool HasHeartbeat { get; }

      IEnumerable<IEnumerable<IParamBase>> DefaultParameters { get; }

      event EventHandler HeartbeatReceived;

      Task ReadDefaultParametersAsync(bool ignoreExceptions=false);
      Task WriteDefaultParametersAsync(bool ignoreExceptions=false);


   }

   /// <summary>
   /// Exposes only firmware info; IUnit inherits it.
   /// </summary>
   public interface IUnitInfo
   {
      FirmwareInfo FirmwareInfo { get; }
   }
}
