/*
 * Extends the NLog logger with an Error overload taking only an exception.
 */
#nullable enable

using NLog;

using System;

namespace Helper.Interfaces.Logging
{
   public interface IMelroNoLogger : ILogger
   {
      void Error(Exception exception);   
   }
}
