/*
 * Provides named loggers that write one formatted line per message to System.Diagnostics.Trace.
 * GetLoggerFor hands out one cached GaltarixLogger per name, and each logger reads its minimum
 * level from application settings when it is built. Every public logging method, including the
 * device overloads, goes through the private Write. Write drops messages below that level, fills
 * in format parameters, appends any exception, and adds a timestamp, thread ID, level, logger name
 * and optional device ID.
 */
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Diagnostics;
using System.Threading;

namespace Galtarix.Common.Logging
{
    /// <summary>
    /// Levels rise from Trace to Fatal, so Write and the Is*Enabled checks compare them as numbers.
    /// The upper-case and other extra names are aliases with the same values, so configured strings
    /// such as "Information" or "GaltarixLogLevel_Error" parse to the level they name.
    /// </summary>
    public enum GaltarixLogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal,
        DEBUG = Debug,
        INFO = Info,
        Information = Info,
        WARN = Warn,
        ERROR = Error,
        GaltarixLogLevel_Error = Error,
        FATAL = Fatal,
    }

    public interface IGaltarixLogger
    {
        bool IsDebugEnabled { get; }
        bool IsInfoEnabled { get; }
        bool IsWarnEnabled { get; }
        bool IsErrorEnabled { get; }
        bool IsFatalEnabled { get; }

        void Debug(Exception e, string message, params object[] parameters);
        void Debug(string message, params object[] parameters);
        void Debug(object message);
        void Info(Exception e, string message, params object[] parameters);
        void Info(string message, params object[] parameters);
        void Info(object message);
        void Warn(Exception e, string message, params object[] parameters);
        void Warn(string message, params object[] parameters);
        void Warn(object message);
        void Error(Exception e, string message, params object[] parameters);
        void Error(string message, params object[] parameters);
        void Error(object message);
        void Fatal(Exception e, string message, params object[] parameters);
        void Fatal(string message, params object[] parameters);
        void Fatal(object message);

        /// <summary>
        /// The device overloads take the level as an argument instead of fixing it per method, and
        /// add the device ID to the written line; the level filter still applies.
        /// </summary>
        void LogDeviceMsg(GaltarixLogLevel level, string deviceId, Exception e, string message, params object[] parameters);
        void LogDeviceMsg(GaltarixLogLevel level, string deviceId, string message, params object[] parameters);
        void LogDeviceMsg(GaltarixLogLevel level, string deviceId, object message);
    }

    /// <summary>
    /// Named loggers that write through System.Diagnostics.Trace. The lowest level written is the
    /// "GaltarixLogLevel" application setting (Info when unset).
    /// </summary>
    public class GaltarixLogger : IGaltarixLogger
    {
        /// <summary>
        /// Holds one logger per name for the whole process; asking for a name again returns the
        /// cached instance, so its level stays as it was read when that instance was first created.
        /// </summary>
        private static readonly ConcurrentDictionary<string, IGaltarixLogger> Loggers = new ConcurrentDictionary<string, IGaltarixLogger>();

        private readonly string _name;
        private readonly GaltarixLogLevel _level;

        private GaltarixLogger(string name)
        {
            _name = name;
            GaltarixLogLevel level;
            // Parsing ignores case, and a missing or unparsable setting falls back to Info. The
            // setting is read only here, so a later change in configuration does not reach loggers
            // that are already cached.
            _level = Enum.TryParse(ConfigurationManager.AppSettings["GaltarixLogLevel"], true, out level) ? level : GaltarixLogLevel.Info;
        }

        /// <summary>
        /// True in the TaldeRo edition ("IsTaldeRo" application setting); device messages then go to
        /// the device log.
        /// </summary>
        public static bool IsTaldeRo
        {
            get
            {
                bool value;
                return bool.TryParse(ConfigurationManager.AppSettings["IsTaldeRo"], out value) && value;
            }
        }

        public static IGaltarixLogger GetLoggerFor(Type type)
        {
            return GetLoggerFor(type.FullName);
        }

        public static IGaltarixLogger GetLoggerFor(string name)
        {
            return Loggers.GetOrAdd(name, n => new GaltarixLogger(n));
        }

        /// <summary>
        /// Each check passes when the configured minimum is at or below that level; with the
        /// minimum at Warn, Debug and Info report false while Warn and Error report true.
        /// </summary>
        public bool IsDebugEnabled { get { return _level <= GaltarixLogLevel.Debug; } }
        public bool IsInfoEnabled { get { return _level <= GaltarixLogLevel.Info; } }
        public bool IsWarnEnabled { get { return _level <= GaltarixLogLevel.Warn; } }
        public bool IsErrorEnabled { get { return _level <= GaltarixLogLevel.Error; } }
        public bool IsFatalEnabled { get { return true; } }

        private void Write(GaltarixLogLevel level, string device, Exception e, string message, object[] parameters)
        {
            // Example: with the minimum at Warn, an Info call finds Info < Warn true and returns
            // without writing anything.
            if (level < _level)
            {
                return;
            }

            // string.Format runs only when parameters are given, so a message with literal braces
            // and no parameters is written unchanged. With parameters, the message must be a valid
            // format string, or string.Format throws FormatException.
            string msg = (parameters != null && parameters.Length > 0) ? string.Format(message, parameters) : message;
            if (e != null)
            {
                // The exception is formatted through its ToString, which carries its type, message
                // and stack trace, and is placed after a colon.
                msg = string.Format("{0}: {1}", msg, e);
            }

            // A line looks like "<timestamp> 7 WARN [App.Worker] device D1 - text", where 7 is the
            // managed thread ID; without a device the " device D1" part is left out.
            Trace.WriteLine(string.Format("{0} {1} {2} [{3}]{4} - {5}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff"), Thread.CurrentThread.ManagedThreadId,
                level.ToString().ToUpperInvariant(), _name, device == null ? string.Empty : " device " + device, msg));
        }

        public void Debug(Exception e, string message, params object[] parameters) { Write(GaltarixLogLevel.Debug, null, e, message, parameters); }
        public void Debug(string message, params object[] parameters) { Write(GaltarixLogLevel.Debug, null, null, message, parameters); }
        /// <summary>
        /// The object overloads convert the message with Convert.ToString and pass no parameters,
        /// so its text is never treated as a format string.
        /// </summary>
        public void Debug(object message) { Write(GaltarixLogLevel.Debug, null, null, Convert.ToString(message), null); }
        public void Info(Exception e, string message, params object[] parameters) { Write(GaltarixLogLevel.Info, null, e, message, parameters); }
        public void Info(string message, params object[] parameters) { Write(GaltarixLogLevel.Info, null, null, message, parameters); }
        public void Info(object message) { Write(GaltarixLogLevel.Info, null, null, Convert.ToString(message), null); }
        public void Warn(Exception e, string message, params object[] parameters) { Write(GaltarixLogLevel.Warn, null, e, message, parameters); }
        public void Warn(string message, params object[] parameters) { Write(GaltarixLogLevel.Warn, null, null, message, parameters); }
        public void Warn(object message) { Write(GaltarixLogLevel.Warn, null, null, Convert.ToString(message), null); }
        public void Error(Exception e, string message, params object[] parameters) { Write(GaltarixLogLevel.Error, null, e, message, parameters); }
        public void Error(string message, params object[] parameters) { Write(GaltarixLogLevel.Error, null, null, message, parameters); }
        public void Error(object message) { Write(GaltarixLogLevel.Error, null, null, Convert.ToString(message), null); }
        public void Fatal(Exception e, string message, params object[] parameters) { Write(GaltarixLogLevel.Fatal, null, e, message, parameters); }
        public void Fatal(string message, params object[] parameters) { Write(GaltarixLogLevel.Fatal, null, null, message, parameters); }
        public void Fatal(object message) { Write(GaltarixLogLevel.Fatal, null, null, Convert.ToString(message), null); }

        public void LogDeviceMsg(GaltarixLogLevel level, string deviceId, Exception e, string message, params object[] parameters) { Write(level, deviceId, e, message, parameters); }
        public void LogDeviceMsg(GaltarixLogLevel level, string deviceId, string message, params object[] parameters) { Write(level, deviceId, null, message, parameters); }
        public void LogDeviceMsg(GaltarixLogLevel level, string deviceId, object message) { Write(level, deviceId, null, Convert.ToString(message), null); }
    }
}
