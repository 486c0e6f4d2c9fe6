namespace DalsaTix.Core.Security.SystemEvent
{
    using System;
    using System.Threading;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// The named system events the executor process shares with the server that started it: the
    /// server creates them and waits on them, the executor opens and signals them.
    /// </summary>
    public static class SystemEventProcessor
    {
        /// <summary>
        /// Opens the server's named event and signals it. The first time the event cannot be found
        /// eventNotFound is set, so the caller can try once more; the second miss, or an event that
        /// may not be opened, sets the return code. Returns the opened event, or null.
        /// </summary>
        public static EventWaitHandle ProcessSystemEvents(string eventName, ref bool eventNotFound, ref ExecutorProcessReturnCode returnCode)
        {
            try
            {
                EventWaitHandle systemEvent = EventWaitHandle.OpenExisting(eventName);
                systemEvent.Set();
                eventNotFound = false;
                return systemEvent;
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                if (eventNotFound)
                {
                    returnCode = ExecutorProcessReturnCode.EventNameNotFound;
                }

                eventNotFound = true;
            }
            catch (UnauthorizedAccessException)
            {
                returnCode = ExecutorProcessReturnCode.EventAccessError;
            }

            return null;
        }

        /// <summary>
        /// Logs an error of the executor process: the text of the error code with the message, and
        /// the exception itself when logException is set.
        /// </summary>
        public static void ProcessError(Exception exception, ErrorCode errorCode, string message, LogCategory category, bool logException)
        {
            Logger.LogMessage(ErrorStrings.GetErrorString(errorCode) + " " + message, category);
            if (logException && exception != null)
            {
                ExceptionHandler.LogException(exception);
            }
        }
    }
}
