/*
 * Holds constants: registry key paths, the registry value name read for an install directory, a
 * configuration file name, event name strings, a field name and a numeric id.
 */
namespace DalsaTix.Integration.Common.Constants
{
    public static class CMConstants
    {
        /// <summary>
        /// The three key paths are relative and name no hive, so any code opening them must supply
        /// the hive itself.
        /// </summary>
        public const string Trim6InstalledLocation = @"SOFTWARE\TOWER Software\TRIM5\MSI Setup";
        public const string Trim7InstalledLocation = @"SOFTWARE\Hewlett-Packard\HP TRIM\MSISettings";
        public const string Trim93InstalledLocation = @"SOFTWARE\Micro Focus\Content Manager\MSISettings";
        public const string RegistryTrimInstallationDirectory = "INSTALLDIR";
        public const string TrimExe = "Trim.exe.config";
        public const string TrimDocumentCheckedInEvent = "DocumentCheckIn";
        public const string TrimDocumentCheckedOutEvent = "DocumentCheckout";
        public const string TrimDocumentDeclareAsRecordEvent = "DeclareRecord";
        public const string TrimDocumentDeletedEvent = "DeleteDocument";
        public const string TrimFolderAddedEvent = "CreateFolder";
        public const string TrimDocumentAddedEvent = "AddDocument";
        public const string Title = "Title";
        public const int RecordNotesId = 118;
    }
}
