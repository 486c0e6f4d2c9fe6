/*
 * Writes exceptions to the "BPM" trace source, including the messages of their whole
 * inner-exception chain. LogException writes at Error level and LogUserException at Information
 * level. Both check IsLogConfigured first and skip formatting when that source is switched off.
 * Each entry uses the current managed thread ID as its event id.
 */
using System;
using System.Diagnostics;
using System.Security;
using System.Threading;

using Agility.Common;
using Agility.Common.Validation;
using Galtarix.TA.Logging;

namespace DalsaTix.Integration.Common.Utilities
{
    [SecuritySafeCritical]
    public static class ExceptionLogger
    {
        /// <summary>
        /// Any switch level other than Off counts as configured, even a level that would then
        /// filter out the event being traced.
        /// </summary>
        public static bool IsLogConfigured
        {
            [SecuritySafeCritical]
            get
            {
                SourceLevels level = TraceLogSources.GetSource("BPM").Switch.Level;
                return level != SourceLevels.Off;
            }
        }

        [SecuritySafeCritical]
        public static void LogException(Exception ex)
        {
            ArgumentValidator.ValidateForNotNull("ex", ex);

            if (IsLogConfigured)
            {
                string logMsg = Strings.GetString(StringName.ExceptionLogMessageFormat, GetExceptionMessage(ex));
                TraceLogSources.GetSource("BPM").TraceEvent(TraceEventType.Error, Thread.CurrentThread.ManagedThreadId, logMsg);
            }
        }

        [SecuritySafeCritical]
        public static void LogUserException(Exception ex)
        {
            ArgumentValidator.ValidateForNotNull("ex", ex);

            if (IsLogConfigured)
            {
                string logMsg = Strings.GetString(StringName.ExceptionLogMessageFormat, GetExceptionMessage(ex));
                TraceLogSources.GetSource("BPM").TraceEvent(TraceEventType.Information, Thread.CurrentThread.ManagedThreadId, logMsg);
            }
        }

        /// <summary>
        /// Recurses down InnerException, so for an exception A wrapping B the result is "A", a line
        /// break, then "    Inner Exception: B". Deeper levels nest the same way.
        /// </summary>
        private static string GetExceptionMessage(Exception ex)
        {
            string errMsg = ex.Message;
            if (ex.InnerException != null)
            {
                errMsg += "\r\n    Inner Exception: " + GetExceptionMessage(ex.InnerException);
            }

            return errMsg;
        }
    }
}
