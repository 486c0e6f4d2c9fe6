namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// A released product version: the product code under which it is registered for uninstall,
    /// and its version text such as "7.0.1.0".
    /// </summary>
    public class VersionEntity
    {
        public VersionEntity(string productID, string versionText)
        {
            ProductID = productID;
            VersionText = versionText;
        }

        public string ProductID { get; private set; }

        public string VersionText { get; private set; }

        public Galtarix.TaldeRo.Install.Common.AgilityInstallMode InstallMode { get; set; }
    }
}
