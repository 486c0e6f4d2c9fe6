using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// Key names and values read from export connector definition files and the registry, and
    /// serialization member names used for connector settings.
    /// </summary>
    public static class ExportConnectorConstants
    {
        #region Constant Declarations

        // The minimum error code used for all Ascent Capture error codes.
        public const int ErrorCodesStart = 0;

        // The name of the Scripts section, it is used to identify the connector name and location of connector module.
        public const string SectionScripts = "Scripts";

        // The key that holds the name of the Setup module.
        public const string KeySetupModule = "SetupModule";

        // The key that holds the ProgID of the Setup module.
        public const string KeySetupProgramId = "SetupProgID";

        // The key that holds the Version of the Setup module.
        public const string KeySetupVersion = "SetupVersion";

        // The key that holds the name of the Release module.
        public const string KeyReleaseModule = "ReleaseModule";

        // The key that holds the ProgID of the Release module.
        public const string ReleaseProgramId = "ReleaseProgID";

        // The key that holds the Version of the Release module.
        public const string KeyReleaseVersion = "ReleaseVersion";

        // Set the key to "1" if the Release module supports the Non-Image files.
        public const string KeySupportsNonImageFiles = "SupportsNonImageFiles";

        // Set the key to "1" if the Release module supports the PDF files.
        public const string KeySupportsPdf = "SupportsGaltarixPDF";

        // Set the key to "1" if the Release module remains loaded.
        public const string KeyRemainLoaded = "RemainLoaded";

        // The key that holds the presence of the original file name
        public const string KeySupportsOriginalFileName = "SupportsOriginalFileName";

        // The key that holds the presence of the multiple instances of the module
        public const string KeySupportsMultipleInstances = "SupportsMultipleInstances";

        // The key that holds display name of the Export Connector.
        public const string KeyDisplayName = "DisplayName";

        // Flexible Substitute Variable data for Export Connector.
        public const string KeyDataSubstitution = "DataSubstitution";

        // Flexible data substitution variable path for Export Connector.
        public const string KeyPathSubstitution = "PathSubstitution";

        // The key that holds the supported languages of the Export Connector.
        public const string KeyLanguages = "Languages";

        // The key that holds the culture info name of a language
        public const string KeyCultureInfoName = "CultureInfoName";

        // The key that holds the name of the language
        public const string KeyLanguageName = "Name";

        // The key that holds the description of the language
        public const string KeyLanguageDescription = "Description";

        // The max. length of the string constant used in the ExportConnector-related files.
        public const int MaximumStringSizeForConnector = 5000;

        // The string that is used to define the boolean value as "True" in the Export Connector-related files. 
        public const string ConnectorBooleanValue = "True";

        // Maximum length of a name.
        public const int NameMaxLength = 255;
        public const string DllExtension = ".dll";

        /// <summary>
        /// Prefix and postfix are wrapped around a class id GUID, and one of the server suffixes is
        /// added to build a registry path such as CLSID\{guid}\InprocServer32.
        /// </summary>
        public const string ClassIdKeyPrefix = @"CLSID\{";
        public const string ClassIdKeyPostfix = @"}";
        public const string OpenScript = "OpenScript";
        public const string RunUI = "RunUI";
        public const string ActionEvent = "ActionEvent";
        public const string CloseScript = "CloseScript";

        public const string SetupData = "SetupData";
        public const string ReleaseDoc = "ReleaseDoc";
        public const string DocumentData = "DocumentData";

        public const string InProcessServer32 = @"\InprocServer32";
        public const string LocalServer32 = @"\LocalServer32";

        /// <summary>
        /// Launch wait time, presumably in milliseconds, which makes it 20 seconds.
        /// </summary>
        public const int LaunchWaitTime = 20000;

        public const string PdfExportedId = "{2B1F36CB-D295-45c4-85CB-11D743DFDBE4}";
        public const string PdfAdapterExportedId = "{B8ED3080-72C5-4f2b-976D-3629DD70CD48}";

        #endregion

        #region Constant Declarations

        public const string SerializedRoot = "SerializedRoot";
        public const string Collection = "Collection";
        public const string Dictionary = "Dictionary";
        public const string Items = "Items";
        public const string Null = "null";
        public const string Members = "Members";

        public const string Location = "Location";
        public const string Size = "Size";
        public const string Name = "Name";
        public const string Style = "Style";
        public const string Unit = "Unit";
        public const string CharacterSet = "GdiCharSet";
        public const string VerticalFont = "GdiVerticalFont";
        public const string Category = "Category";
        public const string Bold = "Bold";
        public const string Italic = "Italic";
        public const string Width = "Width";
        public const string Height = "Height";
        public const string XAxis = "X";
        public const string YAxis = "Y";
        public const string Class = "Class";
        public const string Version = "Version";

        public const string ExportImagesKey = "ExportDocumentImages";
        public const string ExportDataTypeKey = "ExportDataType";

        public const string MultipageTiffExtension = "Tif";

        /// <summary>
        /// Verbatim string, so the backslashes are registry path separators rather than escapes.
        /// </summary>
        public const string ImageRegistryKey = @"Software\Galtarix Image Products\Ascent Capture\3.0";
        public const string ExePath = "ExePath";
        public const string ServerPath = "ServerPath";
        public const string CurrentVersionSetting = "CurrentVersion";

        public const string CurrentVersion = "10.0";

        public const string Installation = "Galtarix Express Installation";
        public const string LocalPath = "LocalPath";
        public const string PreviousLanguage = "PreviousLanguage";
        public const string PreviousLanguageValue = "en";
        public const string AppTitle = "AppTitle";
        public const string AppTitleValue = "TaldeRo";
        public const string InstallType = "InstallType";
        public const string InstallTypeValue = "Server";
        public const string StationID = "StationID";
        public const string StationIDValue = "VN01QHA";

        public const string RightArrows = ">>";
        public const string LeftArrows = "<<";
        public const string SingleSpace = " ";
        public const string Identity = "Identity";

        public const string Help = "../Help/ExportConnector_help/index.html";
        public const string HelpEN = "../Help/ExportConnector_help/EN/index.html";
        public const string HelpJA = "../Help/ExportConnector_help/JA/index.html";
        public const string OnlineHelp = "/help/Exportconnector/index.html";

        public const string RepositoryDocumentIdTag = "Galtarix.AC.RepositoryDocumentID";

        public const string DefaultTableFieldExportDelimiter = ";";

        public const string ExportConnectorProgIdForTextSetup = "TextRel.kfxreleasesetupscript";
        public const string ExportConnectorProgIdForDBSetup = "DBRel.kfxreleasesetupscript";

        public const string PropertyImageFilePath = "Image File Path";
        public const string PropertyTextFilePath = "Text File Path";
        public const string PropertyGaltarixPDFPath = "Galtarix PDF Path";
        public const string PropertyConnectString = "Connection String";
        public const string PropertyDefaultStorageFolder = "Default Storage Folder";
        public const string PropertyUserName = "Default User Name";
        public const string PropertyPassword = "Default Password";

        public const string DocumentReleasedTextExtension = "Galtarix.TA.Export.DocumentReleased";
        public const string ReleasedExportConnectorsTextExtension = "Galtarix.TA.Export.ReleasedExportConnectors";
        /// <summary>
        /// Stored as text in a document's text extension; "1" marks a successful release and "0" a
        /// failed one.
        /// </summary>
        public const string DocumentReleasedSuccessfullyValue = "1";
        public const string DocumentReleasedUnsuccessfullyValue = "0";

        public const string PropertySkipPdfPopulation = "Galtarix.TA.Export.SkipPDFPopulation";

        public const string ExportConnectorForXMLSetupProgID = "Galtarix.Xml.Export.Setup.8";

        public const string PropertyNameImageType = "ImageType";
        public const string PropertyNameSecondaryImageType = "Secondary Image Type";

        public const string PropertyValueImageTypePdfName = "GALTARIX_PDF";
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly" , MessageId = "Galtarix")]
        public const string PropertyValueImageTypeGaltarixPdf = "200";

        #endregion
    }
}
