/*
 * Enumerates parameter keys as (kind, byte) pairs. Indexing by a key gives a Type, a string, an
 * access value and a byte pair.
 */
using Helper.Comm;
using Helper.Config;

using System;
using System.Collections.Generic;

using static Helper.Comm.ProtocolDef;

namespace Helper.Interfaces.Device;


public interface IParamSettings : IEnumerable<(TKindOfParam, byte)>
{
    (Type, string, TParamAccess, (byte, byte)) this[(TKindOfParam, byte) param]
    {
        get;
    }
    int Count { get; }
}
