using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The install, upgrade, hotfix and uninstall steps of one product edition; the progress page
    /// that runs them shows their progress.
    /// </summary>
    public interface IInstaller
    {
        ProgressPanel InvokingPanel { get; set; }

        void SetInvokingPanel(ProgressPanel invokePanel);

        void SetProgress(string progressText);

        void Install(ConfigurationEntity installData, LoggingEntity installLog);

        void ClientInstall(ConfigurationEntity installData, LoggingEntity installLog);

        void UpgradeTaldeRo(ConfigurationEntity installData, LoggingEntity installLog);

        void UpgradeDbOnlyInstall(ConfigurationEntity installData, LoggingEntity installLog);

        void RepairInstall(ConfigurationEntity installData, LoggingEntity installLog);

        void HotFixInstall(ConfigurationEntity installData, LoggingEntity installLog);

        void PatchUnInstall(ConfigurationEntity installData, LoggingEntity installLog);

        void Uninstall(ConfigurationEntity installData, LoggingEntity installLog, AgilityConstants.InstallAction mode);
    }
}
