/*
 * Holds process-wide static loggers, each fetched by name from NLog as a MelroNoLogger. NLog is
 * asked for that type so the casts succeed. There are also two LogComm channel groups. Description
 * is a plain string constant and not a logger.
 */
using Helper.Interfaces.Logging;
using NLog;

namespace Helper
{
    public class LogInstance
    {
        public static readonly string Description = "description";
        public static readonly MelroNoLogger FirstChanceException = (MelroNoLogger)NLog.LogManager.GetLogger("FirstChanceException", typeof(MelroNoLogger));
        public static readonly MelroNoLogger Operation = (MelroNoLogger)NLog.LogManager.GetLogger("Operation", typeof(MelroNoLogger));
        public static readonly MelroNoLogger SystemInformation = (MelroNoLogger)NLog.LogManager.GetLogger("SystemInformation", typeof(MelroNoLogger));
        public static readonly MelroNoLogger Autofocus = (MelroNoLogger)NLog.LogManager.GetLogger("Autofocus", typeof(MelroNoLogger));
        public static readonly MelroNoLogger AutofocusCurve = (MelroNoLogger)NLog.LogManager.GetLogger("AutofocusCurve", typeof(MelroNoLogger));
        public static readonly MelroNoLogger UserInterface = (MelroNoLogger)NLog.LogManager.GetLogger("UserInterface", typeof(MelroNoLogger));
        public static readonly MelroNoLogger Experiment = (MelroNoLogger)NLog.LogManager.GetLogger("Experiment", typeof(MelroNoLogger));
        public static readonly MelroNoLogger Messages = (MelroNoLogger)NLog.LogManager.GetLogger("Messages", typeof(MelroNoLogger));

        /// <summary>
        /// Each LogComm here creates its own Command and HeartbeatAck loggers under its channel
        /// name.
        /// </summary>
        public static readonly LogComm Sybot = new LogComm("Sybot");
        public static readonly LogComm Device = new LogComm("Device");
    }
}
