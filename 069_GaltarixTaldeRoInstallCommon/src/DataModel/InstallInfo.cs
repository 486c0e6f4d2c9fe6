/*
 * Carries the chosen install action, mode, type, multi-tenancy mode, database server type, cache
 * type and authentication mode as free-form strings, unchecked and null until set.
 */
namespace Galtarix.TaldeRo.Install.Common.DataModel
{
    public class InstallInfo
    {
        public string InstallAction { get; set; }

        public string InstallMode { get; set; }

        public string InstallType { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Needed", MessageId = "Multi")]
        public string MultiTenancyInstallMode { get; set; }

        public string DatabaseServerType { get; set; }

        public string CacheType { get; set; }

        public string AuthenticationMode { get; set; }
    }
}
