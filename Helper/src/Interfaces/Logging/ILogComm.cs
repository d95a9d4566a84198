/*
 * Provides separate loggers for commands and heartbeat acknowledgements.
 */
#nullable enable


namespace Helper.Interfaces.Logging
{
   public interface ILogComm
   {
      IMelroNoLogger  Command { get; }
      IMelroNoLogger HeartbeatAck { get; }
   }
}
