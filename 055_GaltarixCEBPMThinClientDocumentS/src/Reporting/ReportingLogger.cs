using System;
using System.Collections.Generic;
using System.Linq;

using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Reporting
{
    /// <summary>
    /// This class makes it possible for Reporting API to log messages via ThinClientLogger
    /// </summary>
    internal class ReportingLogger : Galtarix.Reporting.Integration.Logging.ILogger
    {
        /// <summary>
        /// Wrapped service logger; every level check and every write in this class goes through it,
        /// so it must be set before any call.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Reports the service logger's level to the reporting library, so the library sees the
        /// same threshold that this class filters on.
        /// </summary>
        public Galtarix.Reporting.Integration.Logging.Level TraceLevel
        {
            get
            {
                return this.ConvertLogLevel(this._logger.LogLevel);
            }

            // Assignments are ignored, so the library cannot raise or lower the service's log
            // level; the getter keeps returning the converted service level.
            set
            {
                // do nothing because _logger is handled by ServerSettings
            }
        }

        /// <summary>
        /// Construct the logger
        /// </summary>
        public ReportingLogger(ILogger logger)
        {
            this._logger = logger;
        }

        /// <summary>
        /// Logs entering into a method along with its parameters
        /// </summary>
        /// <param name="type">Type (for class name)</param>
        /// <param name="method">Method name</param>
        /// <param name="param">Method parameters</param>
        public void DebugEntry(Type type, string method, string[] param)
        {
            // The level check comes before the message is built, so no string work is done when
            // Debug output is off.
            if (this._logger.LogLevel >= Logging.LogLevel.Debug)
            {
                Log(BuildMethodCallString(type.FullName, method, param, true), LogLevel.Debug);
            }
        }

        /// <summary>
        /// Logs entering into a method along with its parameters
        /// </summary>
        /// <param name="type">Type (for class name)</param>
        /// <param name="method">Method name</param>
        /// <param name="param">Method parameter</param>
        public void DebugEntry(Type type, string method, string param)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Debug)
            {
                // Wraps the single parameter so the output matches the array overload, for example
                // "Debug entry: T: M(x)".
                this.DebugEntry(type, method, new[] { param });
            }
        }

        /// <summary>Logs entering into a method along with its parameters</summary>
        /// <param name="type">Type (for class name)</param>
        /// <param name="method">Method name</param>
        public void DebugEntry(Type type, string method)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Debug)
            {
                Log(BuildMethodCallString(type.FullName, method, null, true), LogLevel.Debug);
            }
        }

        /// <summary>
        /// Logs exiting from a method along with its parameters
        /// </summary>
        /// <param name="type">Type (for class name)</param>
        /// <param name="method">Method name</param>
        /// <param name="param">Method parameters</param>
        public void DebugExit(Type type, string method, string[] param)
        {
            // Unlike the other methods, this overload has no level check here, so the message
            // string is always built; only the service logger can then drop it.
            Log(BuildMethodCallString(type.FullName, method, param), LogLevel.Debug);
        }

        /// <summary>
        /// Logs exiting from a method along with its parameters
        /// </summary>
        /// <param name="type">Type (for class name)</param>
        /// <param name="method">Method name</param>
        public void DebugExit(Type type, string method)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Debug)
            {
                // Passing null for the parameters yields empty parentheses, for example "Debug
                // exit: T: M()".
                this.DebugExit(type, method, null);
            }            
        }

        /// <summary>
        /// Log information message
        /// </summary>
        /// <remarks>Uses simple string concatedation</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        public void LogInfo(Type type, string text)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Info)
            {
                Log(BuildMessage(type.FullName, text), LogLevel.Info);
            }
        }

        /// <summary>
        /// Log information message
        /// </summary>
        /// <remarks>Uses simple string concatedation</remarks>
        /// <param name="loggerName">Logger name</param>
        /// <param name="text">Message</param>
        public void LogInfo(string loggerName, string text)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Info)
            {
                Log(BuildMessage(loggerName, text), LogLevel.Info);
            }
        }

        /// <summary>
        /// Log information message
        /// </summary>
        /// <remarks>Uses String.Format. Use braces ('{number}') to insert string arguments.</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        /// <param name="param">Parameters</param>
        public void LogInfo(Type type, string text, string[] param)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Info)
            {
                Log(BuildMessage(type.FullName, text, param), LogLevel.Info);
            }            
        }

        /// <summary>
        /// Log information message
        /// </summary>
        /// <remarks>Uses String.Format. Use braces ('{number}') to insert string arguments.</remarks>
        /// <param name="loggerName">Logger name</param>
        /// <param name="text">Message</param>
        /// <param name="param">Parameters</param>
        public void LogInfo(string loggerName, string text, string[] param)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Info)
            {
                Log(BuildMessage(loggerName, text, param), LogLevel.Info);
            }            
        }

        /// <summary>
        /// Log information message
        /// </summary>
        /// <remarks>Uses String.Format. Use braces ('{number}') to insert a string argument.</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        /// <param name="param">Parameter</param>
        public void LogInfo(Type type, string text, string param)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Info)
            {
                this.LogInfo(type, text, new[] { param });
            }            
        }

        /// <summary>
        /// Log information message
        /// </summary>
        /// <remarks>Uses String.Format. Use braces ('{number}') to insert a string argument.</remarks>
        /// <param name="loggerName">Logger name</param>
        /// <param name="text">Message</param>
        /// <param name="param">Parameter</param>
        public void LogInfo(string loggerName, string text, string param)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Info)
            {
                this.LogInfo(loggerName, text, new[] { param });
            }            
        }

        /// <summary>
        /// Log information message
        /// </summary>
        /// <remarks>Uses String.Format. Use braces ('{number}') to insert a string argument.
        /// The error code is added to the text when logging to a file.</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        /// <param name="param">Parameter</param>
        /// <param name="errorCode">Error code</param>
        public void LogInfo(Type type, string text, string param, int errorCode)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Info)
            {
                // The error code is written ahead of the text, for example "T: Error code: 42
                // Saved {0}" with the parameter filled in.
                Log(BuildMessage(type.FullName, text, new[] { param }, errorCode), LogLevel.Info);
            }           
        }

        /// <summary>
        /// Log information message
        /// </summary>
        /// <remarks>Uses String.Format. Use braces ('{number}') to insert a string argument.
        /// The error code is added to the text when logging to a file.</remarks>
        /// <param name="loggerName">Logger name</param>
        /// <param name="text">Message</param>
        /// <param name="param">Parameter</param>
        /// <param name="errorCode">Error code</param>
        public void LogInfo(string loggerName, string text, string param, int errorCode)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Info)
            {
                Log(BuildMessage(loggerName, text, new[] { param }, errorCode), LogLevel.Info);
            }            
        }

        /// <summary>
        /// Log information message
        /// </summary>
        /// <remarks>The error code is added to the text when logging to a file.</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        /// <param name="errorCode">Error code</param>
        public void LogInfo(Type type, string text, int errorCode)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Info)
            {
                // A null parameter array leaves the text unformatted, so braces in the text are
                // written as they are.
                Log(BuildMessage(type.FullName, text, null, errorCode), LogLevel.Info);
            }            
        }

        /// <summary>
        /// Log information message
        /// </summary>
        /// <remarks>The error code is added to the text when logging to a file.</remarks>
        /// <param name="loggerName">Logger name</param>
        /// <param name="text">Message</param>
        /// <param name="errorCode">Error code</param>
        public void LogInfo(string loggerName, string text, int errorCode)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Info)
            {
                Log(BuildMessage(loggerName, text, null, errorCode), LogLevel.Info);
            }           
        }

        /// <summary>
        /// Log debug message
        /// </summary>
        /// <remarks>Uses simple string concatedation</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        public void LogDebug(Type type, string text)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Debug)
            {
                Log(BuildMessage(type.FullName, text), LogLevel.Debug);
            }            
        }

        /// <summary>
        /// Log debug message
        /// </summary>
        /// <remarks>Uses String.Format. Use braces ('{number}') to insert string arguments.</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        /// <param name="param">Parameters</param>
        public void LogDebug(Type type, string text, string[] param)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Debug)
            {
                Log(BuildMessage(type.FullName, text, param), LogLevel.Debug);
            }            
        }

        /// <summary>
        /// Log debug message
        /// </summary>
        /// <remarks>Uses String.Format. Use braces ('{number}') to insert a string argument.</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        /// <param name="param">Parameter</param>
        public void LogDebug(Type type, string text, string param)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Debug)
            {
                this.LogDebug(type, text, new[] { param });
            }            
        }

        /// <summary>
        /// Log error message
        /// </summary>
        /// <remarks>Uses simple string concatedation</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        public void LogError(Type type, string text)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Error)
            {
                Log(BuildMessage(type.FullName, text), LogLevel.Error);
            }            
        }

        /// <summary>
        /// Log error message
        /// </summary>
        /// <remarks>Uses String.Format. Use braces ('{number}') to insert string arguments.</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        /// <param name="param">Parameters</param>
        public void LogError(Type type, string text, string[] param)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Error)
            {
                Log(BuildMessage(type.FullName, text, param), LogLevel.Error);
            }            
        }

        /// <summary>
        /// Log error message
        /// </summary>
        /// <remarks>Uses String.Format. Use braces ('{number}') to insert a string argument.</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        /// <param name="param">Parameter</param>
        public void LogError(Type type, string text, string param)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Error)
            {
                this.LogError(type, text, new[] { param });
            }           
        }

        /// <summary>
        /// Log error message
        /// </summary>
        /// <remarks>Uses simple string concatedation</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        /// <param name="ex">Exception</param>
        public void LogError(Type type, string text, Exception ex)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Error)
            {
                // The exception is passed on because only the Error level in Log forwards an
                // exception to the service logger.
                Log(BuildMessage(type.FullName, text), LogLevel.Error, ex);
            }            
        }

        /// <summary>
        /// Log error message
        /// </summary>
        /// <remarks>Uses String.Format. Use braces ('{number}') to insert string arguments.</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        /// <param name="param">Parameters</param>
        /// <param name="ex">Exception</param>
        public void LogError(Type type, string text, string[] param, Exception ex)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Error)
            {
                Log(BuildMessage(type.FullName, text, param), LogLevel.Error, ex);
            }            
        }

        /// <summary>
        /// Log error message
        /// </summary>
        /// <remarks>Uses String.Format. Use braces ('{number}') to insert a string argument.</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        /// <param name="param">Parameter</param>
        /// <param name="ex">Exception</param>
        public void LogError(Type type, string text, string param, Exception ex)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Error)
            {
                this.LogError(type, text, new[] { param }, ex);
            }            
        }

        /// <summary>
        /// Log error message
        /// </summary>
        /// <remarks>Uses String.Format. Use braces ('{number}') to insert a string argument.
        /// The error code is added to the text when logging to a file.</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        /// <param name="param">Parameter</param>
        /// <param name="ex">Exception</param>
        /// <param name="errorCode">Error code</param>
        public void LogError(Type type, string text, string param, Exception ex, int errorCode)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Error)
            {
                Log(BuildMessage(type.FullName, text, new[] { param }, errorCode), LogLevel.Error, ex);
            }            
        }

        /// <summary>
        /// Log error message
        /// </summary>
        /// <remarks>Uses simple string concatedation
        /// The error code is added to the text when logging to a file.</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        /// <param name="ex">Exception</param>
        /// <param name="errorCode">Error code</param>
        public void LogError(Type type, string text, Exception ex, int errorCode)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Error)
            {
                Log(BuildMessage(type.FullName, text, null, errorCode), LogLevel.Error, ex);
            }            
        }

        /// <summary>
        /// Log error message
        /// </summary>
        /// <remarks>Uses String.Format. Use braces ('{number}') to insert a string argument.
        /// The error code is added to the text when logging to a file.</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        /// <param name="param">Parameter</param>
        /// <param name="errorCode">Error code</param>
        public void LogError(Type type, string text, string param, int errorCode)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Error)
            {
                Log(BuildMessage(type.FullName, text, new[] { param }, errorCode), LogLevel.Error);
            }            
        }

        /// <summary>
        /// Log error message
        /// </summary>
        /// <remarks>The error code is added to the text when logging to a file.</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        /// <param name="errorCode">Error code</param>
        public void LogError(Type type, string text, int errorCode)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Error)
            {
                Log(BuildMessage(type.FullName, text, null, errorCode), LogLevel.Error);
            }            
        }

        /// <summary>
        /// Log warning message
        /// </summary>
        /// <remarks>Uses simple string concatedation</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        public void LogWarning(Type type, string text)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Warning)
            {
                Log(BuildMessage(type.FullName, text), LogLevel.Warning);
            }            
        }

        /// <summary>
        /// Log warning message
        /// </summary>
        /// <remarks>Uses String.Format. Use braces ('{number}') to insert a string argument.</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        /// <param name="param">Parameter</param>
        public void LogWarning(Type type, string text, string param)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Warning)
            {
                Log(BuildMessage(type.FullName, text, new[] { param }), LogLevel.Warning);
            }            
        }

        /// <summary>
        /// Log warning message
        /// </summary>
        /// <remarks>The error code is added to the text when logging to a file.</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        /// <param name="errorCode">Error code</param>
        public void LogWarning(Type type, string text, int errorCode)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Warning)
            {
                Log(BuildMessage(type.FullName, text, null, errorCode), LogLevel.Warning);
            }            
        }

        /// <summary>
        /// Log warning message
        /// </summary>
        /// <remarks>Uses String.Format. Use braces ('{number}') to insert a string argument.
        /// The error code is added to the text when logging to a file.</remarks>
        /// <param name="type">Type (for class name)</param>
        /// <param name="text">Message</param>
        /// <param name="param">Parameter</param>
        /// <param name="errorCode">Error code</param>
        public void LogWarning(Type type, string text, string param, int errorCode)
        {
            if (this._logger.LogLevel >= Logging.LogLevel.Warning)
            {
                Log(BuildMessage(type.FullName, text, new[] { param }, errorCode), LogLevel.Warning);
            }            
        }

        /// <summary>
        /// Intentionally empty: the dictionary and message are dropped, so nothing is written at
        /// any level.
        /// </summary>
        public void DumpValues(Type type, IDictionary<string, string> list, string message)
        {
            
        }

        /// <summary>
        /// Builds a line such as "Debug entry: Ns.Type: Open(a, b)" when entry is true, or "Debug
        /// exit: ..." when it is false.
        /// </summary>
        private static string BuildMethodCallString(string typeName, string method, IEnumerable<string> param = null, bool entry = false)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append("Debug ");
            sb.Append(entry ? "entry: " : "exit: ");
            sb.Append(typeName + ": " + method);
            sb.Append("(");
            if (param != null)
            {
                // An empty array that is not null prints "()", the same as null.
                sb.Append(string.Join(", ", param));
            }

            sb.Append(")");
            return sb.ToString();
        }

        /// <summary>
        /// The result is "type: [Error code: N ]message". When param is given, text is a composite
        /// format string and throws FormatException if an index exceeds the number of parameters.
        /// </summary>
        private static string BuildMessage(string type, string text, string[] param = null, int? errorCode = null)
        {
            // Formatting is culture sensitive here; only the outer format below uses the invariant
            // culture.
            var pre = errorCode != null ? string.Format("Error code: {0} ", errorCode) : string.Empty;
            // Braces in the text are only interpreted when param is not null; with null the text
            // passes through unchanged.
            var message = param != null ? string.Format(text, param) : text;
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}: {1}{2}", type, pre, message);
        }

        /// <summary>
        /// Log the message and exception at the specified level
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="level">Review log level</param>
        /// <param name="e">Exception</param>
        private void Log(string message, LogLevel level, Exception e = null)
        {
            // Levels with no case here, such as Off, are dropped without any output.
            switch (level)
            {
                case LogLevel.Debug:
                    this._logger.LogDebug(message);
                    break;

                case LogLevel.Info:
                    this._logger.LogInfo(message);
                    break;

                case LogLevel.Warning:
                    this._logger.LogWarning(message);
                    break;

                case LogLevel.Error:
                    // Only the Error level carries the exception; any exception passed with
                    // another level is discarded.
                    this._logger.LogError(message, e);
                    break;
            }
        }

        /// <summary>
        /// Convert thin client log level to general Galtarix log level
        /// </summary>
        /// <param name="level">Thinclient log level</param>
        /// <returns>Converted log level</returns>
        private Galtarix.Reporting.Integration.Logging.Level ConvertLogLevel(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Off:
                    return Galtarix.Reporting.Integration.Logging.Level.OFF;

                case LogLevel.Error:
                    return Galtarix.Reporting.Integration.Logging.Level.ERROR;

                case LogLevel.Warning:
                    return Galtarix.Reporting.Integration.Logging.Level.WARN;

                case LogLevel.Info:
                    return Galtarix.Reporting.Integration.Logging.Level.INFO;

                case LogLevel.Debug:
                    return Galtarix.Reporting.Integration.Logging.Level.DEBUG;

                // Any level not listed maps to OFF, so an unknown service level turns the
                // library's logging off.
                default:
                    return Galtarix.Reporting.Integration.Logging.Level.OFF;
            }            
        }
    }
}
