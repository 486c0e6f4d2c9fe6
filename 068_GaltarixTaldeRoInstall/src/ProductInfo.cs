using System.Collections.Generic;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The product this setup installs, as read from ProductInfo.xml: its uninstall key name, its
    /// version parts and the installs it can upgrade from.
    /// </summary>
    public static class ProductInfo
    {
        public static string ProductID { get; set; }

        public static int MajorVersion { get; set; }

        public static int MinorVersion { get; set; }

        public static int ServicePackVersion { get; set; }

        public static int HotFixVersion { get; set; }

        /// <summary>
        /// Whether this patch is already installed over the product (then no new backup is made).
        /// </summary>
        public static bool IsCurrentPatchAlreadyExist { get; set; }

        /// <summary>
        /// Patch type that replaces whole folders (see FullPatchInstaller).
        /// </summary>
        public static string FullPatchInstall { get; set; } = "FullPatch";

        public static VersionEntity[] PreviousProductInfo { get; set; } = new VersionEntity[0];

        public static VersionEntity[] CurrentKTAProductsInfo { get; set; } = new VersionEntity[0];

        public static List<string> ExportConnectorfilestocopy32bitEnv { get; set; } = new List<string>();
    }
}
