namespace Galtarix.TaldeRo.AutoUpgrader.Managers
{
    using System;
    using DataModel;

    /// <summary>
    /// ProgressBarManager manager
    /// </summary>
    public static class ProgressBarManager
    {
        /// <summary>
        /// Auto upgrade panel object.
        /// </summary>
        private static AutoUpgrader invokingPanel;

        /// <summary>
        /// Gets or sets Invoking panel
        /// </summary>
        public static AutoUpgrader InvokingPanel
        {
            get
            {
                return invokingPanel;
            }

            set
            {
                invokingPanel = value;
            }
        }

        /// <summary>
        /// Log progress text
        /// </summary>
        /// <param name="progressText">progress text</param>
        public static void SetProgress(string progressText)
        {
            invokingPanel.SetProgressText(progressText);
        }

        /// <summary>
        /// This method used to update the progress bar when installation process is running..
        /// </summary>
        /// <param name="installMode">Type of current installation mode</param>
        /// <param name="actionText">Title of progress bar</param>
        /// <param name="progressPercent">How much of completed in percent</param>
        /// <param name="invokingPanel">Panel object value</param>
        /// <param name="showProgress">panel object</param>
        public static void UpdateProgressBar(Constants.UtilityMode installMode, string actionText, int progressPercent, AutoUpgrader invokingPanel, bool showProgress = true)
        {
            if (installMode == Constants.UtilityMode.Interactive)
            {
                InvokingPanel = invokingPanel;
                InvokingPanel.SetProgressValue(progressPercent);
                InvokingPanel.SetProgressText(ResourceHelper.GetText(Constants.ResourceFileName, actionText));
            }
        }
    }
}
