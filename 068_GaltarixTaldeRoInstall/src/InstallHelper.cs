using System;
using DalsaTix.Common.Logging;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The install steps shared by the installers of every edition: progress, silent mode errors
    /// and the steps on files, services, web applications, configuration files and databases of
    /// one install.
    /// </summary>
    public partial class InstallHelper
    {
        private readonly ConfigurationEntity installData;
        private readonly IInstaller installer;

        public InstallHelper(ConfigurationEntity installData, IInstaller installer)
        {
            this.installData = installData;
            this.installer = installer;
        }

        /// <summary>
        /// Logs a step and, where the progress page shows the run, puts the step's text and
        /// percentage on it.
        /// </summary>
        /// <param name="resourceKey">Key of the step's text in the install strings, or the text itself.</param>
        /// <param name="progressValue">Percentage of the run done.</param>
        /// <param name="showOnPanel">False where another flow drives the progress page.</param>
        public void UpdateProgressBar(string resourceKey, int progressValue, bool showOnPanel)
        {
            string text = ResourceHelper.GetText(Constants.ResourceFileName, resourceKey) ?? resourceKey;
            Logger.LogMessage(text + " (" + progressValue + "%)");
            ProgressPanel panel = this.installer == null ? null : this.installer.InvokingPanel;
            if (showOnPanel && panel != null)
            {
                panel.SetProgressText(text, progressValue);
            }
        }

        /// <summary>
        /// In a silent run, writes the messages of a log to the event log and the run's log file;
        /// errors end the run with exit code 1, as there is nobody to answer them.
        /// </summary>
        public void LoggingSilentModeErrors(LoggingEntity log, string title, ConfigurationEntity installData, string fileName)
        {
            string messages = string.Join(Environment.NewLine, log.Messages.ToArray());
            if (log.ErrorsOccurred)
            {
                InstallCommon.AddEventLog(title + Environment.NewLine + messages, string.Empty, installData, fileName);
                Environment.Exit(1);
            }

            InstallCommon.AddEventLog(string.Empty, log.WarningsOccurred ? title + Environment.NewLine + messages : string.Empty, installData, fileName);
        }
    }
}
