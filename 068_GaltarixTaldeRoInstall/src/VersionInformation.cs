namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Result of the install check: the earlier release found (upgrade), this release found
    /// (uninstall or edit), the version a patch uninstall rolls back to, and the message that
    /// stops the setup when it is not empty.
    /// </summary>
    public class VersionInformation
    {
        public VersionEntity PreviousVersion { get; set; }

        public VersionEntity CurrentVersion { get; set; }

        public string RollbackVersion { get; set; }

        public string ErrorMessage { get; set; }
    }
}
