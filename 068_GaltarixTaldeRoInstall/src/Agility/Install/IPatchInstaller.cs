using Galtarix.TaldeRo.Install.Common;

namespace Agility.Install
{
    /// <summary>
    /// Installs a patch: backs up the installed files first and restores them on failure.
    /// </summary>
    public interface IPatchInstaller
    {
        bool CreateBackup();

        bool RestoreBackup();

        void RemovePatchInstallTypeRegistryEntry(LoggingEntity installLog);
    }
}
