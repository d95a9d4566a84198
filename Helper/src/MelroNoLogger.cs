/*
 * An NLog Logger whose Error(Exception) logs the exception with an empty message.
 */
using Helper.Interfaces.Logging;
using NLog;
namespace Helper
{
    public class MelroNoLogger : Logger, IMelroNoLogger
    {
        public void Error(System.Exception exception)
        {
            base.Error(exception, string.Empty);
        }
    }
}
