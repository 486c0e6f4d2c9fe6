using NLog;
using NLog.Config;
using NLog.Targets;
using System;
using System.Text;

namespace Agility.Configuration.HelperClass
{
    /// <summary>
    /// Helper Class for All Log messages.
    /// </summary>
    public static class ExceptionLogger
    {
        /// <summary>
        /// Nlog Logger variable
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Setups the logger config file.
        /// </summary>
        public static void SetupLoggerConfigFile(string fileName)
        {
            FileTarget fileTarget = new FileTarget();
            StringBuilder layout = new StringBuilder();

            layout.AppendLine("------------------------------------------------------------------------");
            layout.AppendLine("Exception Occured At:  ${longdate}");
            layout.AppendLine();
            layout.AppendLine("${message}");
            layout.AppendLine();
            layout.AppendLine("Stack Trace: ${stacktrace}");
            layout.AppendLine();
            layout.AppendLine("Excception in Detail:");
            layout.AppendLine("${exception:format=tostring}");
            layout.AppendLine("------------------------------------------------------------------------");

            fileTarget.Layout = layout.ToString();
            // The log file goes on the current user's desktop, so each user running the tool gets
            // a separate log.
            fileTarget.FileName = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "/" + fileName;
            // Concurrent writes allow more than one process to append to the same log file.
            fileTarget.ConcurrentWrites = true;
            // This replaces the whole NLog configuration, so any targets set up before this call
            // stop receiving messages.
            SimpleConfigurator.ConfigureForTargetLogging(fileTarget);
        }

        /// <summary>
        /// Writes to log file.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="ex">The exception.</param>
        public static void WriteToLogFile(string errorMessage, Exception ex)
        {
            StringBuilder exceptionMessage = new StringBuilder();
            exceptionMessage.Append("Error Message: " + errorMessage);
            // ErrorException sends the exception to the ${exception} and ${stacktrace} parts of
            // the layout.
            logger.ErrorException(exceptionMessage.ToString(), ex);
        }

        /// <summary>
        /// Writes to log file.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        public static void WriteToLogFile(string errorMessage)
        {
            StringBuilder exceptionMessage = new StringBuilder();
            exceptionMessage.Append("Error Message: " + errorMessage);
            logger.Error(exceptionMessage.ToString());
        }

        /// <summary>
        /// Logs the error and message for config file.
        /// </summary>
        /// <param name="configSettingsName">The config settings type.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="ex">The exception.</param>
        public static void WriteToLogFile(string configSettingsName, string errorMessage, Exception ex)
        {
            StringBuilder exceptionMessage = new StringBuilder();
            exceptionMessage.AppendLine("Error occured for " + configSettingsName + " Tab");
            exceptionMessage.AppendLine();
            exceptionMessage.Append("Error Message: " + errorMessage);
            logger.ErrorException(exceptionMessage.ToString(), ex);
        }
    }
}
