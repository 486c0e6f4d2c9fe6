/*
 * Provides loggers that, in TaldeRo mode, store each entry as a device log record in storage;
 * outside that mode the factory methods hand back the regular logger. GetLoggerFor keeps one
 * logger per type or per name in concurrent dictionaries. Callers choose the target device through
 * LogDeviceMsg, which stores the device id in a thread-local slot and then dispatches to the level
 * methods. The level methods all end in Log, which formats the text and inserts a DeviceLog only
 * if that device exists. Static helpers purge entries past the retention period and map a device's
 * unique id to its global id.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Galtarix.Common.Logging;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataStorage.Settings;
using System.Threading;

namespace Galtarix.DORDALIX.Services.Implementation.Helper
{
    public class GaltarixDeviceLogHelper : IGaltarixLogger
    {
        /// <summary>
        /// Lookup and insert are separate steps, so two threads asking at once for a new type may
        /// each build a logger, and the later assignment is the one kept.
        /// </summary>
        private static readonly IDictionary<Type, IGaltarixLogger> LoggerMap = new ConcurrentDictionary<Type, IGaltarixLogger>();
        private static readonly IDictionary<string, IGaltarixLogger> LoggerNameMap = new ConcurrentDictionary<string, IGaltarixLogger>();
        /// <summary>
        /// Regular logger for this class, used to warn when an entry cannot be attached to a
        /// device.
        /// </summary>
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(GaltarixDeviceLogHelper));

        /// <summary>
        /// Logger name shown in square brackets in every stored line.
        /// </summary>
        private readonly string _typeName;

        public static string DeviceLogFileFormat = "device-{0}-{1}.log";

        public static IGaltarixLogger GetLoggerFor(Type type)
        {
            IGaltarixLogger ret;

            // The mode is checked only when a type is first requested; afterwards the cached
            // instance is returned unchanged.
            if (!LoggerMap.TryGetValue(type, out ret))
            {
                if (GaltarixLogger.IsTaldeRo)
                {
                    ret = new GaltarixDeviceLogHelper(type);
                }
                else
                {
                    ret = GaltarixLogger.GetLoggerFor(type);
                }

                LoggerMap[type] = ret;
            }

            return ret;
        }

        public static IGaltarixLogger GetLoggerFor(string name)
        {
            IGaltarixLogger ret;

            if (!LoggerNameMap.TryGetValue(name, out ret))
            {
                if (GaltarixLogger.IsTaldeRo)
                {
                    ret = new GaltarixDeviceLogHelper(name);
                }
                else
                {
                    ret = GaltarixLogger.GetLoggerFor(name);
                }
                LoggerNameMap[name] = ret;
            }

            return ret;
        }

        public GaltarixDeviceLogHelper(string type)
        {
            _typeName = type;
        }

        /// <summary>
        /// A Type is reduced to its full name, so type-based and name-based loggers format
        /// identically.
        /// </summary>
        public GaltarixDeviceLogHelper(Type type)
            : this(type.FullName)
        {
        }

        /// <summary>
        /// Thread-local so threads sharing one cached logger each keep their own target device; the
        /// value set in LogDeviceMsg is read by Log on the same thread.
        /// </summary>
        private readonly ThreadLocal<string> _deviceGuid = new ThreadLocal<string>();

        private string DeviceGUID
        {
            get { return _deviceGuid.Value; }
            set { _deviceGuid.Value = value; }
        }

        /// <summary>
        /// Formats the message, appends exception details, adds a timestamp, thread id and
        /// logger-name prefix, then stores the result under the current thread's device.
        /// </summary>
        private void Log(Exception e, string message, LogCategory category, params object[] parameters)
        {
            string msg = message;
            // string.Format runs only when parameters are given, so a message containing braces
            // passes through untouched otherwise.
            if ((parameters != null) && (parameters.Length > 0))
                msg = string.Format(message, parameters);

            // Exception message and stack trace are appended after a colon only when the message
            // does not already contain the exception text, which avoids repeating it.
            if (e != null
                && !string.IsNullOrEmpty(e.Message)
                && !message.Contains(e.Message))
            {
                msg = string.Format("{0}:{1}{2}", msg, e.Message, e.StackTrace);
            }

            // Prefix is local time with milliseconds, managed thread id and the bracketed logger
            // name, followed by the text.
            msg = string.Format("{0} {1} [{2}] - {3}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff"), Thread.CurrentThread.ManagedThreadId, _typeName, msg);

            IDeviceDAO deviceDAO = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();

            // When no device id is set on this thread or the device is not found, nothing is
            // stored and a warning with the raw, unformatted message goes to the regular log.
            if (string.IsNullOrEmpty(DeviceGUID) || deviceDAO.Get(DeviceGUID) == null)
            {
                Logger.Warn("DeviceID " + DeviceGUID + " does not exist. Error message: " + message);
                return;
            }

            var deviceLogDAO = DAOClassFactory.DefaultClassFactory.GetDeviceLogDAO();
            deviceLogDAO.Insert(new DeviceLog
            {
                LogContent = msg,
                DeviceId = DeviceGUID
            });
        }

        #region IGaltarixLogger implementation

        /// <summary>
        /// Reports debug as off, but the Debug methods below still store entries when called.
        /// </summary>
        public bool IsDebugEnabled
        {
            get { return false; }
        }

        public void Debug(Exception e, string message, params object[] parameters)
        {
            this.Log(e, message, LogCategory.Information, parameters);
        }

        public void Debug(string message, params object[] parameters)
        {
            this.Debug(null, message, parameters);
        }

        public void Debug(object message)
        {
            // A null message is logged as an empty string; the same rule holds for each object
            // overload.
            this.Debug(null, (message == null) ? string.Empty : message.ToString());
        }

        public bool IsInfoEnabled
        {
            get { return true; }
        }

        public void Info(Exception e, string message, params object[] parameters)
        {
            this.Log(e, message, LogCategory.Information, parameters);
        }

        public void Info(string message, params object[] parameters)
        {
            this.Info(null, message, parameters);
        }

        public void Info(object message)
        {
            this.Info(null, (message == null) ? string.Empty : message.ToString());
        }

        public bool IsWarnEnabled
        {
            get { return true; }
        }

        public void Warn(Exception e, string message, params object[] parameters)
        {
            this.Log(e, message, LogCategory.Warning, parameters);
        }

        public void Warn(string message, params object[] parameters)
        {
            this.Warn(null, message, parameters);
        }

        public void Warn(object message)
        {
            this.Warn(null, (message == null) ? string.Empty : message.ToString());
        }

        public bool IsErrorEnabled
        {
            get { return true; }
        }

        public void Error(Exception e, string message, params object[] parameters)
        {
            this.Log(e, message, LogCategory.Error, parameters);
        }

        public void Error(string message, params object[] parameters)
        {
            this.Error(null, message, parameters);
        }

        public void Error(object message)
        {
            this.Error(null, (message == null) ? string.Empty : message.ToString());
        }

        public bool IsFatalEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Fatal entries are stored with the Error category, the same as Error.
        /// </summary>
        public void Fatal(Exception e, string message, params object[] parameters)
        {
            this.Log(e, message, LogCategory.Error, parameters);
        }

        public void Fatal(string message, params object[] parameters)
        {
            this.Fatal(null, message, parameters);
        }

        public void Fatal(object message)
        {
            this.Fatal(null, (message == null) ? string.Empty : message.ToString());
        }

        #endregion

        #region device log helper

        /// <summary>
        /// The device id stays set on the calling thread afterwards, so later direct level calls on
        /// that thread go to the same device; a level outside the five handled only sets the id.
        /// </summary>
        public void LogDeviceMsg(GaltarixLogLevel level, string deviceId, Exception e, string message, params object[] parameters)
        {
            DeviceGUID = deviceId;
            switch (level)
            {
                case GaltarixLogLevel.Debug:
                    this.Debug(e, message, parameters);
                    break;
                case GaltarixLogLevel.Info:
                    this.Info(e, message, parameters);
                    break;
                case GaltarixLogLevel.Warn:
                    this.Warn(e, message, parameters);
                    break;
                case GaltarixLogLevel.Error:
                    this.Error(e, message, parameters);
                    break;
                case GaltarixLogLevel.Fatal:
                    this.Fatal(e, message, parameters);
                    break;
            }
        }

        public void LogDeviceMsg(GaltarixLogLevel level, string deviceId, string message, params object[] parameters)
        {
            DeviceGUID = deviceId;
            switch (level)
            {
                case GaltarixLogLevel.Debug:
                    this.Debug(message, parameters);
                    break;
                case GaltarixLogLevel.Info:
                    this.Info(message, parameters);
                    break;
                case GaltarixLogLevel.Warn:
                    this.Warn(message, parameters);
                    break;
                case GaltarixLogLevel.Error:
                    this.Error(message, parameters);
                    break;
                case GaltarixLogLevel.Fatal:
                    this.Fatal(message, parameters);
                    break;
            }
        }

        public void LogDeviceMsg(GaltarixLogLevel level, string deviceId, object message)
        {
            DeviceGUID = deviceId;
            switch (level)
            {
                case GaltarixLogLevel.Debug:
                    this.Debug(message);
                    break;
                case GaltarixLogLevel.Info:
                    this.Info(message);
                    break;
                case GaltarixLogLevel.Warn:
                    this.Warn(message);
                    break;
                case GaltarixLogLevel.Error:
                    this.Error(message);
                    break;
                case GaltarixLogLevel.Fatal:
                    this.Fatal(message);
                    break;
            }
        }

        /// <summary>
        /// Clear retention period device log
        /// </summary>
        public static void ClearRetentionPeriodDeviceLog()
        {
            // Removes entries older than the configured retention period in days, counted back
            // from the current UTC time, e.g. 30 days keeps the last month.
            var deviceLogDAO = DAOClassFactory.DefaultClassFactory.GetDeviceLogDAO();
            deviceLogDAO.DeleteOldLogs(DateTime.UtcNow - TimeSpan.FromDays(SettingsManager.Instance.DordalixSystem.MfpLogRetentionPeriod));
        }

        /// <summary>
        /// Returns null for a null or empty id or an unknown device, otherwise the device's global
        /// id as text.
        /// </summary>
        public static string GetDeviceGlobalIdNameFromID(string deviceID)
        {
            Device device = null;
            if (!string.IsNullOrEmpty(deviceID))
            {
                IDeviceDAO deviceDAO = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
                device = deviceDAO.GetDeviceByUniqueID(deviceID);
            }

            if (device == null)
            {
                return null;
            }
            else
            {
                return device.GlobalID.ToString();
            }
        }

        #endregion
    }
}
