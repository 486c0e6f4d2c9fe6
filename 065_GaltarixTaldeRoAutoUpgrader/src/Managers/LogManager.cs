// Ignore Spelling: txt, VBS

namespace Galtarix.TaldeRo.AutoUpgrader.Managers
{
    using System;
    using System.Linq;
    using System.IO;
    using System.Diagnostics;
    using System.Globalization;

    using DataModel;
    using Galtarix.TA.Logging;

    using DalsaTix.Common.Logging;

    /// <summary>
    /// LogManager manager
    /// </summary>
    public static class LogManager
    {
        /// <summary>
        /// Method for logging silent mode errors
        /// </summary>
        /// <param name="silentLog">Silent Log</param>
        /// <param name="fileHeading">File Heading Text</param>
        /// <param name="logFileName">Logging filename</param>
        public static void LoggingSilentModeErrors(LoggingEntity silentLog, string fileHeading, string logFileName)
        {
            // When the log is null or has no messages, nothing is written and the process keeps
            // running; otherwise this method always ends the process.
            if (silentLog != null && silentLog.Messages != null && silentLog.Messages.Count > 0)
            {
                string resultString = string.Empty;
                string resultWarning = string.Empty;
                // The log file is created on the current user's desktop, replacing any existing
                // file of that name, and starts with the heading line.
                StreamWriter streamWriter = File.CreateText(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "/" + logFileName);
                streamWriter.WriteLine(fileHeading);
                for (int loop = 0; loop < silentLog.Messages.Count; loop++)
                {
                    string messageText = (string)silentLog.Messages[loop];
                    // Matching uses the localized Error and Warning resource texts, compared
                    // without case. A message containing both counts only as an error, and
                    // messages with neither still go to the file but not into the event log text.
                    if (messageText.ToUpperInvariant().Contains(ResourceHelper.GetText(Constants.ResourceFileName, "Error").ToUpperInvariant()))
                    {
                        resultString += messageText + "\r\n";
                    }
                    else if (messageText.ToUpperInvariant().Contains(ResourceHelper.GetText(Constants.ResourceFileName, "Warning").ToUpperInvariant()))
                    {
                        resultWarning += messageText + "\r\n";
                    }

                    streamWriter.WriteLine(silentLog.Messages[loop]);
                }

                streamWriter.Close();
                LogManager.AddEventLog(resultString, resultWarning, logFileName);
                // The exit code follows the log's flags, not the text matching above: 2 when
                // errors occurred, 1 for warnings only, and 0 otherwise.
                if (silentLog != null && silentLog.ErrorsOccurred)
                {
                    Environment.Exit(2);
                }
                else if (silentLog != null && silentLog.WarningsOccurred)
                {
                    Environment.Exit(1);
                }
                else
                {
                    Environment.Exit(0);
                }
            }
        }

        /// <summary>
        /// This method is used to add log into the event viewer..
        /// </summary>
        /// <param name="errorMessage">Error message</param>
        /// <param name="warningMessage">Warning message</param>
        /// <param name="fileName">Filename</param>
        public static void AddEventLog(string errorMessage, string warningMessage, string fileName)
        {
            string eventMessage = string.Empty;
            string successMessage = string.Empty;
            string warningMessageHeading = string.Empty;
            string errorMessageHeading = string.Empty;
            string messageText = string.Empty;
            using (EventLog evLog = new EventLog())
            {
                evLog.Log = "Application";
                evLog.Source = ResourceHelper.GetText(Constants.ResourceFileName, "AUTOUPGRADE_INSTALLATION");
                successMessage = ResourceHelper.GetText(Constants.ResourceFileName, "AUTOUPGRADE_INSTALL_SUCCESS");
                warningMessageHeading = ResourceHelper.GetText(Constants.ResourceFileName, "AUTOUPGRADE_INSTALL_WARNING");
                errorMessageHeading = ResourceHelper.GetText(Constants.ResourceFileName, "AUTOUPGRADE_INSTALL_ERROR");
                // With no error or warning text, a single Information entry carrying the success
                // text is written.
                if (string.IsNullOrEmpty(errorMessage) && string.IsNullOrEmpty(warningMessage))
                {
                    eventMessage = successMessage;
                    evLog.WriteEntry(eventMessage, EventLogEntryType.Information);
                }
                else
                {
                    // Without a file name, the entry carries the raw error and warning text, each
                    // after a line break. With a file name, the error heading resource is used as
                    // a format string whose {0} receives the file name.
                    if (string.IsNullOrEmpty(fileName))
                    {
                        eventMessage = messageText;
                        eventMessage = eventMessage + "\r\n" + errorMessage;
                        eventMessage = eventMessage + "\r\n" + warningMessage;
                    }
                    else
                    {
                        eventMessage = string.Format(CultureInfo.InvariantCulture, errorMessageHeading, fileName);
                    }

                    // Errors take precedence: the entry type is Error whenever error text exists,
                    // and Warning only when there is warning text alone.
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        evLog.WriteEntry(eventMessage, EventLogEntryType.Error);
                    }
                    else if (!string.IsNullOrEmpty(warningMessage))
                    {
                        // For one fixed log file name, matched ignoring case, a warning entry
                        // shows the warning heading followed by the warnings instead of the
                        // file-name heading.
                        if (string.Compare(fileName, "FabrikamAutoUpgradeErrorLog.txt", true, CultureInfo.InvariantCulture) == 0)
                        {
                            eventMessage = warningMessageHeading;
                            eventMessage = eventMessage + "\r\n" + warningMessage;
                        }

                        evLog.WriteEntry(eventMessage, EventLogEntryType.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// Raise error
        /// </summary>
        /// <param name="errorMessage">Error message text</param>
        /// <param name="messageDescription">Message description text</param>
        /// <returns>return logging entity object</returns>
        public static LoggingEntity RaiseError(string errorMessage, string messageDescription)
        {
            LoggingEntity loggingEntity = new LoggingEntity();
            loggingEntity.ErrorsOccurred = true;
            // errorMessage is a format string: {0} receives messageDescription with duplicate
            // comma-separated items removed, and {1} receives a line break. Example: a,b,a, splits
            // into a, b, a and an empty item; Distinct keeps a, b and the empty item; joining
            // gives a,b, and TrimEnd leaves a,b. A null messageDescription throws.
            loggingEntity.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "Error") + ": " + string.Format(
                CultureInfo.InvariantCulture,
                errorMessage,
                string.Join(",", messageDescription.Split(',').Distinct()).TrimEnd(','),
                "\r\n"));

            return loggingEntity;
        }

        /// <summary>
        /// Method to setup logger file
        /// </summary>
        /// <param name="fileName">Log File name</param>
        public static void SetupLoggerFile(string fileName)
        {
            string fullFileName = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "/" + fileName;
            // Only Error-level events reach the new text listener, because both the BPM source
            // switch and the Logger level are set to Error; each call adds another listener
            // writing to a file on the desktop.
            TraceSource logger = TraceLogSources.GetSource("BPM");
            logger.Switch = new SourceSwitch("KTASwitch", "Error");
            Logger.SetSwitchLevel(SourceLevels.Error);
            TextWriterTraceListener textListener = new TextWriterTraceListener(fullFileName);
            logger.Listeners.Add(textListener);
        }
    }
}
