/*
 * Base for diagnostic parameters, combining reader and writer access, an untyped value, change
 * notification and change tracking with device, name, support and validity state. Read, write,
 * import and clear notifications are settable EventHandler properties rather than events. The
 * generic form narrows Value to a nullable T.
 */
using static Helper.Comm.ProtocolDef;
using System;
using System.ComponentModel;

namespace Helper.Interfaces.Diag
{
    public interface IParamBase : IParamReader, IParamWriter, IParamValue, INotifyPropertyChanged, IChangeTracking
    {
        Device_ID DeviceId { get; }

        string Name { get; }

        byte? UniqueIdentifier { get; }

        bool Supported { get; set; }

        (byte, byte) SupportedVersion { get; }


        bool IsValueValid { get; }

        EventHandler ParamRead { get; set; }

        EventHandler ParamWritten { get; set; }

        EventHandler ParamImported { get; set; }

        EventHandler ParamCleared { get; set; }
    }

    public interface IParamBase<T> : IParamBase, IParamValue<T> where T : struct
    {
        new T? Value { get; set; }
    }
}
