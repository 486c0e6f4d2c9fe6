namespace DalsaTix.Common.Constants
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Contains the values for Import service related
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port old code as it is, Hence no changes are required")]
    [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "we need to port old code as it is, Hence no changes are required")]
    public static class ImportConstants
    {
        /// <summary>
        /// stores the value of two get the first body contents 
        /// </summary>
        public const string BodyPosition = "0";

        /// <summary>
        /// represents the attachment tag name
        /// </summary>
        public const string Attachment = "attachment";

        /// <summary>
        /// represents the Import source as File
        /// </summary>
        public const string FileImportSource = "FILE";

        /// <summary>
        /// represents the Import source as Folder
        /// </summary>
        public const string FolderImportSource = "FOLDER";

        /// <summary>
        /// represents the Import source as Fax
        /// </summary>
        public const string FaxImportSource = "FAX";

        /// <summary>
        /// Default address of the message connector, on the local machine only; a value with a host
        /// other than localhost must be supplied to reach a connector elsewhere.
        /// </summary>
        public const string DefaultMessageConnectorUrl = "http://localhost:25086/";

        /// <summary>
        /// Display name of the default message connector; it contains a space and is not an
        /// identifier, so it should be matched as a whole string.
        /// </summary>
        public const string DefaultMessageConnectorName = "Message connector";
    }
}
