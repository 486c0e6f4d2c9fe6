using Galtarix.TaldeRo.AutoUpgrader.DataModel;

namespace Galtarix.TaldeRo.AutoUpgrader.Upgrade
{
    /// <summary>
    /// UpgradeProcess Interface
    /// </summary>
    public interface IUpgradeProcess
    {
        /// <summary>
        /// Gets and Sets InvokinPanel
        /// </summary>
        AutoUpgrader InvokingPanel { get; set; }

        /// <summary>
        /// Sets progress text.
        /// </summary>
        /// <param name="progressText">Progress text</param>
        void SetProgress(string progressText);

        /// <summary>
        /// Sets origin invoking panel.
        /// </summary>
        /// <param name="invokePanel">Panel instance</param>
        void SetInvokingPanel(AutoUpgrader invokePanel);

        /// <summary>
        /// Start's auto upgrade process
        /// </summary>
        /// <param name="installLog">Logging entity where process details need to be logged.</param>
        void RunAutoUpgrade(LoggingEntity installLog);

        /// <summary>
        /// Silent upgrade setup
        /// </summary>
        void SilentUpgradeProcess();
    }
}
