/*
 * Gives a named communication channel two loggers. Each is created through NLog as a MelroNoLogger
 * and named from the channel name plus ".Comm.Command" or ".Comm.CommandHeartbeatAck".
 */
using Helper.Interfaces.Logging;

namespace Helper
{
    public class LogComm : ILogComm
    {
        public LogComm(string name)
        {
            Name = name;

            Command = (MelroNoLogger)NLog.LogManager.GetLogger(Name + ".Comm.Command", typeof(MelroNoLogger));
            HeartbeatAck = (MelroNoLogger)NLog.LogManager.GetLogger(Name + ".Comm.CommandHeartbeatAck", typeof(MelroNoLogger));
        }

        public string Name { get; }

        public IMelroNoLogger Command { get; }
        public IMelroNoLogger HeartbeatAck { get; }
    }
}
