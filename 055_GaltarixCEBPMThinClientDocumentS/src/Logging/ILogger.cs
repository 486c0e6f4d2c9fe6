using System;
using System.Reflection;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Logging
{
    /// <summary>
    /// Logging interface that is being used within document services.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Because LogLevel values are cumulative masks, setting Info also enables the Warning and
        /// Error bits. Setting Off (0) enables none.
        /// </summary>
        LogLevel LogLevel { get; set; }
        
        /// <summary>
        /// Does current logger information log instance level allows logging at the current LogLevel.Information level.
        /// </summary>
        /// <param name="debugInfo">Param used for additional info.</param>
        /// <returns>True if logging at the current LogLevel.Information level is allowed, otherwise false.</returns>
        bool IsInformation(string debugInfo);

        /// <summary>
        /// Does current logger information log instance level allows logging at the current LogLevel.Debug level.
        /// </summary>
        /// <param name="debugInfo">Param used for additional info.</param>
        /// <returns>True if logging at the current LogLevel.Debug level is allowed, otherwise false.</returns>
        bool IsDebug(string debugInfo = null);

        /// <summary>
        /// Logs an error message and exception.
        /// </summary>
        /// <param name="message">the message to be logged.</param>
        /// <param name="e">the exception to be logged.</param>
        void LogError(string message, Exception e = null);

        /// <summary>
        /// This overload takes the calling method for context, for example the result of
        /// MethodBase.GetCurrentMethod(). The exception is optional.
        /// </summary>
        void LogError(MethodBase method, string message, Exception e = null);

        /// <summary>
        /// Same shape as LogError. The exception is optional and defaults to null.
        /// </summary>
        void LogWarning(string message, Exception e = null);

        /// <summary>
        /// Method-aware warning overload, matching the LogError overload above.
        /// </summary>
        void LogWarning(MethodBase method, string message, Exception e = null);

        /// <summary>
        /// Logs a message for level LogLevel.Info
        /// </summary>
        /// <param name="message">the message to be logged.</param>      
        void LogInfo(string message);

        /// <summary>
        /// Logs a message for level LogLevel.Info
        /// </summary>
        /// <param name="method">the method.</param>
        /// <param name="message">the message to be logged.</param>
        void LogInfo(MethodBase method, string message);

        /// <summary>
        /// Logs a message for level LogLevel.Info in the beginning 
        /// and LogLevel.Debug in the end
        /// </summary>
        /// <param name="method">the method.</param>
        /// <param name="message">the message to be logged.</param>
        void LogInfoBegin(MethodBase method, string message);

        /// <summary>
        /// Logs a message for level LogLevel.Info.
        /// </summary>
        /// <param name="method">the method.</param>
        /// <param name="message">the message to be logged.</param>
        void LogInfoEnd(MethodBase method, string message);

        /// <summary>
        /// Logs a message for level LogLevel.Info with timings.
        /// </summary>
        /// <param name="method">the method.</param>
        void LogInfoBeginWithTimings(MethodBase method);

        /// <summary>
        /// Logs a message for level LogLevel.Info with timings.
        /// </summary>
        /// <param name="method">the method.</param>
        void LogInfoEndWithTimings(MethodBase method);

        /// <summary>
        /// Logs a message for level LogLevel.Debug.
        /// </summary>
        /// <param name="message">the message to be logged.</param>
        void LogDebug(string message);    

        /// <summary>
        /// Logs a message for level LogLevel.Debug.
        /// </summary>
        /// <param name="method">the method.</param>
        /// <param name="message">the message to be logged.</param>
        void LogDebug(MethodBase method, string message);

        /// <summary>
        /// Force a logger refresh.
        /// </summary>
        void Refresh();
    }
}
