/*
 * Holds the fixed values shared by the capture features: reporting scheduler defaults, data folder
 * and file names, OCR JSON key names, canvas layout numbers for capture nodes, file-polling
 * settings, and parameter XML templates that bind export and delete calls to session, folder,
 * document, job and asset fields. The class keeps no state, and its only code is GetTAErrorCode,
 * which maps a DocumentServices error code to the application's ErrorCode. Some XML templates hold
 * composite-format placeholders from {0} to {4} that a caller must fill. Others are complete as
 * written. Every value is a C# const, so it is copied into each assembly that reads it when that
 * assembly is compiled, and a change reaches other assemblies only after they are rebuilt.
 */
using Galtarix.CEBPM.ThinClient.DocumentServices;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// class that holds all constants for the Capture part of Agility application.
    /// </summary>
    /// <remarks>
    /// <example>
    /// New constants should be stored in this class with a proper name and description (comment).
    /// </example>
    /// </remarks>
    public static class CaptureConstants
    {
        /// <summary>
        /// Owner id (and version) under which the translations of capture-wide names, such as the
        /// category names, are stored.
        /// </summary>
        public const string OwnerId = "1D09B3A49724465D8168F1D1F961D8A2";
        /// <summary>
        /// Kept as a double, not an int, so it can be compared with other double version numbers
        /// without a conversion, for example against DefaultNewCaptureItemVersion.
        /// </summary>
        public const double OwnerVersion = 0;

        /// <summary>
        /// The default daily run window starts at 00:00:00 from these three zeros and, with the
        /// three To values below, ends at 23:59:00. Hour, minute and second are separate short
        /// values rather than one time value, so a reader has to put them together.
        /// </summary>
        public const short ReportingDefaultRunDailyFromHour = 0;
        public const short ReportingDefaultRunDailyFromMinute = 0;
        public const short ReportingDefaultRunDailyFromSecond = 0;
        public const short ReportingDefaultRunDailyToHour = 23;
        public const short ReportingDefaultRunDailyToMinute = 59;
        /// <summary>
        /// The end second is 0, not 59, so the window ends at the start of the last minute of the
        /// day.
        /// </summary>
        public const short ReportingDefaultRunDailyToSecond = 0;
        /// <summary>
        /// The names mark the purge interval and document retention as seconds. The message
        /// retention time has no unit in its name, and none is fixed here.
        /// </summary>
        public const int ReportingDefaultPurgeIntervalSeconds = 5;
        public const int ReportingDefaultDocumentRetentionSeconds = 30;
        public const int ReportingDefaultMessageRetentionTime = 30;
        /// <summary>
        /// Plain int defaults with no unit given. They are independent of each other and of the
        /// batch sizes below.
        /// </summary>
        public const int ReportingDefaultMaxSingleIncrease = 50000;
        public const int ReportingDefaultConsecutiveIncrease = 3;
        public const int ReportingDefaultDatabaseCmdTimeoutSec = 600; //10 minutes
        /// <summary>
        /// The two batch-size defaults share the value 10000 but are separate constants, so either
        /// can be changed without affecting the other.
        /// </summary>
        public const int ReportingDefaultWSABatchSize = 10000;
        /// <summary>
        /// An int upper bound with a default of 100 iterations.
        /// </summary>
        public const int ReportingDefaultMaxMq2StagingIterationsNum = 100;
        public const int ReportingDefaultETLBatchSize = 10000;

        /// <summary>
        /// Kept as an int so it can be compared directly with numeric field type values.
        /// </summary>
        public const int TableFieldType = 4;

        /// <summary>
        /// Contains a space, unlike DocumentTypeName further down, so the two are not
        /// interchangeable as keys.
        /// </summary>
        public const string DocumentType = "Document Type";

        /// <summary>
        /// All lower case. Any case-sensitive comparison against it must use exactly this spelling.
        /// </summary>
        public const string Preserve = "preserve";

        /// <summary>
        /// 0.001 has no exact binary double representation, so testing a version for equality with
        /// this value only works when both sides come from the same literal or the same arithmetic.
        /// </summary>
        public const double DefaultNewCaptureItemVersion = 0.001;

        /// <summary>
        /// The index-field and batch-field container names are capitalised, unlike the lower-case
        /// OCR JSON keys below.
        /// </summary>
        public const string IndexFieldName = "IndexFields";
        public const string BatchFieldName = "BatchFields";
        /// <summary>
        /// Folder names carry no path separator, unlike CaptureCustomFormFolder, so combine them
        /// with a path API rather than by plain concatenation.
        /// </summary>
        public const string DocumentImagesFolderName = "Documents";
        public const string DocumentTypeDataFolderName = "FieldData";
        /// <summary>
        /// Header text for the document id column. Because it is matched as text, the spelling and
        /// case must stay in step with every file written or read with it.
        /// </summary>
        public const string DocumentIdColumnHeader = "DocumentId";

        /// <summary>
        /// These key strings mix casing: pageIndex and the lower-case keys sit beside the
        /// capitalised Height, Left, Top and Width. Each must be kept exactly as it is for the JSON
        /// it matches.
        /// </summary>
        public const string DocumentTypeName = "DocumentTypeName";
        public const string OCRPageIndex = "pageIndex";
        public const string OCRHeight = "Height";
        public const string OCRLeft = "Left";
        public const string OCRTop = "Top";
        public const string OCRWidth = "Width";
        public const string OCRCoordinates = "coordinates";
        public const string OCRText = "text";
        public const string OCRfields = "fields";
        /// <summary>
        /// Starts with a lower-case letter, unlike the other constants, but is read the same way as
        /// the OCR keys around it.
        /// </summary>
        public const string fieldName = "name";

        /// <summary>
        /// The confidence and words keys complete the set of OCR JSON names. RawOCRResults maps to
        /// the key words, not to a name like its own.
        /// </summary>
        public const string OCRConfidence = "confidence";
        public const string RawOCRResults = "words";

        /// <summary>
        /// Both extensions include the leading dot, so appending one to a base file name gives, for
        /// example, name.csv, and adding another dot would double it.
        /// </summary>
        public const string DocumentTypeDataFileExtension = ".csv";
        public const string DocumentTypeJSONDataFileExtension = ".json"; 

        /// <summary>
        /// Colour used for capture actions
        /// </summary>
        public const string CaptureNodeColour = "#FFE3EDF3";

        /// <summary>
        /// The method names are plain strings, so the compiler does not check them against any real
        /// method. A rename of a target method has to be copied here by hand.
        /// </summary>
        public const string CaptureExportMethodName = "CreateExportZip";
        public const string CaptureExportMethodName2 = "CreateExportZip2";
        public const string CaptureExportAzureBlobMethodName = "ExecuteAzureBlobStorageExportActivity";
        /// <summary>
        /// The parameter counts are stored apart from the XML templates, and nothing ties a count
        /// to the number of param elements in its template. Change a template and its count
        /// together.
        /// </summary>
        public const short CaptureExportNumberOfParameters = 3;
        public const short CaptureExportZipNumberOfParameters = 2;
        public const short CaptureExportAzureBlobNumberOfParameters = 5;
        /// <summary>
        /// Two input params bind sessionId and folderId to the SPP_SYSTEM_SESSION_ID and FOLDER
        /// fields. The ret param maps the returned AssetIdentity's Id member onto the ASSETID
        /// field. The literal pieces are joined at compile time because the whole expression is
        /// const.
        /// </summary>
        public const string CaptureExportParametersXml = "<parameters>" +
            "<param direction=\"in\" source=\"SPP_SYSTEM_SESSION_ID\" field=\"SPP_SYSTEM_SESSION_ID\" datatype=\"System.String\" value=\"SPP_SYSTEM_SESSION_ID\" name=\"sessionId\" selection=\"false\" />" +
            "<param direction=\"in\" source=\"FOLDER\" field=\"FOLDER\" datatype=\"System.String\" value=\"FOLDER\" name=\"folderId\" selection=\"false\" />" +
            "<param direction=\"ret\" source=\"\" field=\"\" datatype=\"Agility.Sdk.Model.Assets.AssetIdentity\" value=\"\" name=\"Return Parameter\" selection=\"false\">" +
            "<member name=\"Id\" source=\"ASSETID\" type=\"System.String\" value=\"ASSETID\" field=\"ASSETID\" selection=\"false\" index=\"0\" />" +
            "</param>" +
            "</parameters>";

        /// <summary>
        /// Unlike the plain export template, folder, export field data format and job id travel
        /// inside one ExportZipInput object param. ExportPagesAndSourceFile is fixed inline to
        /// true. The embedded \r\n sequences sit between elements, so they only add whitespace
        /// text.
        /// </summary>
        public const string CaptureExportZipParametersXml = "<parameters>" +
            "<param direction=\"in\" source=\"SPP_SYSTEM_SESSION_ID\" field=\"SPP_SYSTEM_SESSION_ID\" datatype=\"System.String\" value=\"SPP_SYSTEM_SESSION_ID\" name=\"sessionId\" selection=\"false\" />" +
            "<param direction=\"in\" source=\"\" field=\"\" datatype=\"Agility.Sdk.Model.CaptureSolutions.ExportZipInput\" value=\"\" name=\"exportZipInput\" selection=\"false\">\r\n" +
            "<member name=\"FolderId\" source=\"FOLDER\" type=\"System.String\" value=\"FOLDER\" field=\"FOLDER\" selection=\"false\"/>\r\n" +
            "<member name=\"ExportFieldDataFormat\" source=\"EXPORTFIELDDATAFORMAT\" type=\"System.Int16\" value=\"EXPORTFIELDDATAFORMAT\" field=\"EXPORTFIELDDATAFORMAT\" selection=\"false\"/>\r\n" +
            "<member name=\"JobId\" source=\"AWF_JOBID\" type=\"System.String\" value=\"AWF_JOBID\" field=\"AWF_JOBID\" selection=\"false\"/>\r\n"+
            "<member name=\"ExportPagesAndSourceFile\" source=\"inline\" type=\"System.Boolean\" value=\"true\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n"+
            "</param>\r\n" +
            "<param direction=\"ret\" source=\"\" field=\"\" datatype=\"Agility.Sdk.Model.Assets.AssetIdentity\" value=\"\" name=\"Return Parameter\" selection=\"false\">" +
            "<member name=\"Id\" source=\"ASSETID\" type=\"System.String\" value=\"ASSETID\" field=\"ASSETID\" selection=\"false\" index=\"0\" />" +
            "</param>" +
            "</parameters>";

        /// <summary>
        /// Identical to the zip template except that FolderId is bound to a DOCUMENT_-prefixed
        /// field instead of FOLDER, so the zip input takes its folder id from that document field.
        /// </summary>
        public const string CaptureExportToDocumentZipParametersXml = "<parameters>" +
            "<param direction=\"in\" source=\"SPP_SYSTEM_SESSION_ID\" field=\"SPP_SYSTEM_SESSION_ID\" datatype=\"System.String\" value=\"SPP_SYSTEM_SESSION_ID\" name=\"sessionId\" selection=\"false\" />" +
            "<param direction=\"in\" source=\"\" field=\"\" datatype=\"Agility.Sdk.Model.CaptureSolutions.ExportZipInput\" value=\"\" name=\"exportZipInput\" selection=\"false\">\r\n" +
            "<member name=\"FolderId\" source=\"DOCUMENT_F54574DE15514CD58572E40F8BEA6FE2\" type=\"System.String\" value=\"DOCUMENT_F54574DE15514CD58572E40F8BEA6FE2\" field=\"DOCUMENT_F54574DE15514CD58572E40F8BEA6FE2\" selection=\"false\"/>\r\n" +
            "<member name=\"ExportFieldDataFormat\" source=\"EXPORTFIELDDATAFORMAT\" type=\"System.Int16\" value=\"EXPORTFIELDDATAFORMAT\" field=\"EXPORTFIELDDATAFORMAT\" selection=\"false\"/>\r\n" +
            "<member name=\"JobId\" source=\"AWF_JOBID\" type=\"System.String\" value=\"AWF_JOBID\" field=\"AWF_JOBID\" selection=\"false\"/>\r\n" +
            "<member name=\"ExportPagesAndSourceFile\" source=\"inline\" type=\"System.Boolean\" value=\"true\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "</param>\r\n" +
            "<param direction=\"ret\" source=\"\" field=\"\" datatype=\"Agility.Sdk.Model.Assets.AssetIdentity\" value=\"\" name=\"Return Parameter\" selection=\"false\">" +
            "<member name=\"Id\" source=\"ASSETID\" type=\"System.String\" value=\"ASSETID\" field=\"ASSETID\" selection=\"false\" index=\"0\" />" +
            "</param>" +
            "</parameters>";

        /// <summary>
        /// Folder-level blob export template with five placeholders. {0} and {1} are the
        /// integration site Id and Name, {2} is ContainerName, {3} is FieldDataFormat and {4} is
        /// ExportType. The add-in Id is fixed inline. If a caller fills it with string.Format, any
        /// literal brace added to the XML must be written as {{ or }}, or formatting throws.
        /// </summary>
        public const string CaptureExportBlobParametersXml = "<parameters>\r\n" +
            "<param direction=\"in\" source=\"SPP_SYSTEM_SESSION_ID\" field=\"SPP_SYSTEM_SESSION_ID\" datatype=\"System.String\" value=\"SPP_SYSTEM_SESSION_ID\" name=\"sessionId\" selection=\"false\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<param direction=\"in\" source=\"\" field=\"\" datatype=\"Agility.Sdk.Model.AzureStorage.AzureStorageExportSettings\" value=\"\" name=\"azureStorageExportSettings\" selection=\"false\" documentfiletype=\"-1\" documentmappingtype=\"0\">\r\n" +
            "<member name=\"IntegrationSiteIdentity\" source=\"\" type=\"Agility.Sdk.Model.Integration.IntegrationSiteIdentity2\" value=\"\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\">\r\n" +
            "<member name=\"Id\" source=\"inline\" type=\"System.String\" value=\"{0}\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"Name\" source=\"inline\" type=\"System.String\" value=\"{1}\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"AddInId\" source=\"\" type=\"Agility.Sdk.Model.Integration.IntegrationAddInIdentity\" value=\"\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\">\r\n" +
            "<member name=\"Id\" source=\"inline\" type=\"System.String\" value=\"1618B744CE774ECD859A0C9A24F8D33F\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "</member>\r\n" +
            "</member>\r\n" +
            "<member name=\"ContainerName\" source=\"inline\" type=\"System.String\" value=\"{2}\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"InputSourceType\" source=\"inline\" type=\"System.String\" value=\"32759\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"FolderId\" source=\"FOLDER\" type=\"System.String\" value=\"FOLDER\" field=\"FOLDER\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"BlobName\" source=\"inline\" type=\"System.String\" value=\"\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"ActionIfBlobExists\" source=\"inline\" type=\"System.Short\" value=\"1\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"JobId\" source=\"AWF_JOBID\" type=\"System.String\" value=\"AWF_JOBID\" field=\"AWF_JOBID\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"FieldDataFormat\" source=\"inline\" type=\"System.Short\" value=\"{3}\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"ExportType\" source=\"inline\" type=\"System.Short\" value=\"{4}\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"BlobNameType\" source=\"inline\" type=\"System.Short\" value=\"1\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"ExportPagesAndSourceFile\" source=\"inline\" type=\"System.Boolean\" value=\"true\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "</param>\r\n" +
            "<param direction=\"ret\" source=\"BLOBURL\" field=\"BLOBURL\" datatype=\"System.String\" value=\"BLOBURL\" name=\"Return Value\" selection=\"false\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "</parameters>";

        /// <summary>
        /// Document-level counterpart of the blob template. DocumentId is bound to DOCUMENT instead
        /// of FolderId to FOLDER, MimeType is fixed to None, InputSourceType differs, and there is
        /// no ExportPagesAndSourceFile member. The same five placeholders are used.
        /// </summary>
        public const string CaptureExportBlobDocumentParametersXml = "<parameters>\r\n" +
            "<param direction=\"in\" source=\"SPP_SYSTEM_SESSION_ID\" field=\"SPP_SYSTEM_SESSION_ID\" datatype=\"System.String\" value=\"SPP_SYSTEM_SESSION_ID\" name=\"sessionId\" selection=\"false\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<param direction=\"in\" source=\"\" field=\"\" datatype=\"Agility.Sdk.Model.AzureStorage.AzureStorageExportSettings\" value=\"\" name=\"azureStorageExportSettings\" selection=\"false\" documentfiletype=\"-1\" documentmappingtype=\"0\">\r\n" +
            "<member name=\"IntegrationSiteIdentity\" source=\"\" type=\"Agility.Sdk.Model.Integration.IntegrationSiteIdentity2\" value=\"\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\">\r\n" +
            "<member name=\"Id\" source=\"inline\" type=\"System.String\" value=\"{0}\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"Name\" source=\"inline\" type=\"System.String\" value=\"{1}\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"AddInId\" source=\"\" type=\"Agility.Sdk.Model.Integration.IntegrationAddInIdentity\" value=\"\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\">\r\n" +
            "<member name=\"Id\" source=\"inline\" type=\"System.String\" value=\"1618B744CE774ECD859A0C9A24F8D33F\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "</member>\r\n" +
            "</member>\r\n" +
            "<member name=\"ContainerName\" source=\"inline\" type=\"System.String\" value=\"{2}\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"InputSourceType\" source=\"inline\" type=\"System.String\" value=\"32760\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"DocumentId\" source=\"DOCUMENT\" type=\"System.String\" value=\"DOCUMENT\" field=\"DOCUMENT\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"MimeType\" source=\"inline\" type=\"System.String\" value=\"None\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\"/>\r\n" +
            "<member name=\"BlobName\" source=\"inline\" type=\"System.String\" value=\"\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"ActionIfBlobExists\" source=\"inline\" type=\"System.Short\" value=\"1\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"JobId\" source=\"AWF_JOBID\" type=\"System.String\" value=\"AWF_JOBID\" field=\"AWF_JOBID\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"FieldDataFormat\" source=\"inline\" type=\"System.Short\" value=\"{3}\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"ExportType\" source=\"inline\" type=\"System.Short\" value=\"{4}\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "<member name=\"BlobNameType\" source=\"inline\" type=\"System.Short\" value=\"1\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "</param>\r\n" +
            "<param direction=\"ret\" source=\"BLOBURL\" field=\"BLOBURL\" datatype=\"System.String\" value=\"BLOBURL\" name=\"Return Value\" selection=\"false\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "</parameters>";

        /// <summary>
        /// Matches the four input params in both delete templates: sessionId, the folder or
        /// document id, reportingData and ignoreError. The ret param is not counted.
        /// </summary>
        public const short CaptureDeleteNumberOfParameters = 4;

        /// <summary>
        /// reportingData is an object param whose MarkCompleted member is fixed inline to true, and
        /// ignoreError is also fixed to true. The DeletionResult ret param has no member mappings,
        /// so none of its content is copied into a field.
        /// </summary>
        public const string CaptureDeleteParametersXml = "<parameters>" +
            "<param direction=\"in\" source=\"SPP_SYSTEM_SESSION_ID\" field=\"SPP_SYSTEM_SESSION_ID\" datatype=\"System.String\" value=\"SPP_SYSTEM_SESSION_ID\" name=\"sessionId\" selection=\"false\" />" +
            "<param direction=\"in\" source=\"FOLDER\" field=\"FOLDER\" datatype=\"System.String\" value=\"FOLDER\" name=\"folderId\" selection=\"false\" />" +
            "<param direction=\"in\" datatype=\"Agility.Sdk.Model.Capture.ReportingData\" name=\"reportingData\" selection=\"false\">" +
            "<member name=\"MarkCompleted\" source=\"inline\" type=\"System.Boolean\" value=\"true\" selection=\"false\" index=\"0\" />" +
            "</param>" +
            "<param direction=\"in\" source=\"inline\" datatype=\"System.Boolean\" value=\"true\" name=\"ignoreError\" selection=\"false\" />" +
            "<param direction=\"ret\" datatype=\"Agility.Sdk.Model.Capture.DeletionResult\" name=\"Return Parameter\" selection=\"false\">" +
            "</param>" +
            "</parameters>";

        /// <summary>
        /// Same as the folder delete template except that the second param is documentId, bound to
        /// the DOCUMENT field, instead of folderId bound to FOLDER.
        /// </summary>
        public const string CaptureDeleteDocumentParametersXml = "<parameters>" +
            "<param direction=\"in\" source=\"SPP_SYSTEM_SESSION_ID\" field=\"SPP_SYSTEM_SESSION_ID\" datatype=\"System.String\" value=\"SPP_SYSTEM_SESSION_ID\" name=\"sessionId\" selection=\"false\" />" +
            "<param direction=\"in\" source=\"DOCUMENT\" field=\"DOCUMENT\" datatype=\"System.String\" value=\"DOCUMENT\" name=\"documentId\" selection=\"false\" />" +
            "<param direction=\"in\" datatype=\"Agility.Sdk.Model.Capture.ReportingData\" name=\"reportingData\" selection=\"false\">" +
            "<member name=\"MarkCompleted\" source=\"inline\" type=\"System.Boolean\" value=\"true\" selection=\"false\" index=\"0\" />" +
            "</param>" +
            "<param direction=\"in\" source=\"inline\" datatype=\"System.Boolean\" value=\"true\" name=\"ignoreError\" selection=\"false\" />" +
            "<param direction=\"ret\" datatype=\"Agility.Sdk.Model.Capture.DeletionResult\" name=\"Return Parameter\" selection=\"false\">" +
            "</param>" +
            "</parameters>";

        /// <summary>
        /// Has no format placeholders. Every value is either inline or bound to a source field, so
        /// the string is complete as written. Compared with the placeholder blob templates,
        /// ActionIfBlobExists is 0 instead of 1 and JobId comes from %JOB_ID% instead of AWF_JOBID.
        /// FieldDataFormat, ExportType and BlobNameType are left out, and the return is mapped to
        /// URL.
        /// </summary>
        public const string CaptureAzureBlobExportDocumentParametersXml = "<parameters>\r\n"+
                "  <param direction=\"in\" source=\"SPP_SYSTEM_SESSION_ID\" field=\"SPP_SYSTEM_SESSION_ID\" datatype=\"System.String\" value=\"SPP_SYSTEM_SESSION_ID\" name=\"sessionId\" selection=\"false\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "  <param direction=\"in\" source=\"\" field=\"\" datatype=\"Agility.Sdk.Model.AzureStorage.AzureStorageExportSettings\" value=\"\" name=\"azureStorageExportSettings\" selection=\"false\" documentfiletype=\"-1\" documentmappingtype=\"0\">\r\n" +
                "    <member name=\"IntegrationSiteIdentity\" source=\"\" type=\"Agility.Sdk.Model.Integration.IntegrationSiteIdentity2\" value=\"\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\">\r\n" +
                "      <member name=\"Id\" source=\"inline\" type=\"System.String\" value=\"C9E942E4C7964D83B4B5526D1554E62A\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "      <member name=\"Name\" source=\"inline\" type=\"System.String\" value=\"AzureStorage\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "      <member name=\"AddInId\" source=\"\" type=\"Agility.Sdk.Model.Integration.IntegrationAddInIdentity\" value=\"\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\">\r\n" +
                "        <member name=\"Id\" source=\"inline\" type=\"System.String\" value=\"1618B744CE774ECD859A0C9A24F8D33F\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "      </member>\r\n" +
                "    </member>\r\n" +
                "    <member name=\"ContainerName\" source=\"inline\" type=\"System.String\" value=\"TestContainer\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "    <member name=\"InputSourceType\" source=\"inline\" type=\"System.String\" value=\"32760\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "    <member name=\"DocumentId\" source=\"DOCUMENT\" type=\"System.String\" value=\"DOCUMENT\" field=\"DOCUMENT\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "    <member name=\"MimeType\" source=\"inline\" type=\"System.String\" value=\"None\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "    <member name=\"BlobName\" source=\"inline\" type=\"System.String\" value=\"\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "    <member name=\"ActionIfBlobExists\" source=\"inline\" type=\"System.Short\" value=\"0\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "    <member name=\"JobId\" source=\"%JOB_ID%\" type=\"System.String\" value=\"%JOB_ID%\" field=\"%JOB_ID%\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "  </param>\r\n" +
                "  <param direction=\"ret\" source=\"URL\" field=\"URL\" datatype=\"System.String\" value=\"URL\" name=\"Return Value\" selection=\"false\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "</parameters>";

            /// <summary>
            /// Folder variant of the template above. The site Id, Name and ContainerName come from
            /// placeholders {0} to {2} only, JobId is bound to %JOB_ID%, and the result is returned
            /// into ASSETID rather than a URL field.
            /// </summary>
            public const string CaptureAzureBlobExportFolderParametersXml = "<parameters>\r\n"+
                "  <param direction=\"in\" source=\"SPP_SYSTEM_SESSION_ID\" field=\"SPP_SYSTEM_SESSION_ID\" datatype=\"System.String\" value=\"SPP_SYSTEM_SESSION_ID\" name=\"sessionId\" selection=\"false\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "  <param direction=\"in\" source=\"\" field=\"\" datatype=\"Agility.Sdk.Model.AzureStorage.AzureStorageExportSettings\" value=\"\" name=\"azureStorageExportSettings\" selection=\"false\" documentfiletype=\"-1\" documentmappingtype=\"0\">\r\n" +
                "    <member name=\"IntegrationSiteIdentity\" source=\"\" type=\"Agility.Sdk.Model.Integration.IntegrationSiteIdentity2\" value=\"\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\">\r\n" +
                "      <member name=\"Id\" source=\"inline\" type=\"System.String\" value=\"{0}\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "      <member name=\"Name\" source=\"inline\" type=\"System.String\" value=\"{1}\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "      <member name=\"AddInId\" source=\"\" type=\"Agility.Sdk.Model.Integration.IntegrationAddInIdentity\" value=\"\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\">\r\n" +
                "        <member name=\"Id\" source=\"inline\" type=\"System.String\" value=\"1618B744CE774ECD859A0C9A24F8D33F\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "      </member>\r\n" +
                "    </member>\r\n" +
                "    <member name=\"ContainerName\" source=\"inline\" type=\"System.String\" value=\"{2}\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "    <member name=\"InputSourceType\" source=\"inline\" type=\"System.String\" value=\"32759\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "    <member name=\"FolderId\" source=\"FOLDER\" type=\"System.String\" value=\"FOLDER\" field=\"FOLDER\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "    <member name=\"BlobName\" source=\"inline\" type=\"System.String\" value=\"\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "    <member name=\"ActionIfBlobExists\" source=\"inline\" type=\"System.Short\" value=\"0\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "    <member name=\"JobId\" source=\"%JOB_ID%\" type=\"System.String\" value=\"%JOB_ID%\" field=\"%JOB_ID%\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "  </param>\r\n" +
                "  <param direction=\"ret\" source=\"ASSETID\" field=\"ASSETID\" datatype=\"System.String\" value=\"ASSETID\" name=\"Return Value\" selection=\"false\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
                "</parameters>";
        

        /// <summary>
        /// Custom form folder
        /// </summary>
        public const string CaptureCustomFormFolder = "Custom/";

        /// <summary>
        /// Export form name
        /// </summary>
        public const string CaptureCustomFormName = "ExportCaptureSolutionData.Form";

        /// <summary>
        /// Quick capture start point position
        /// </summary>
        public const double QuickCaptureStartPoint = 45;

        /// <summary>
        /// Quick capture vertical position
        /// </summary>
        public const double QuickCaptureVerticalPosition = 260;

        /// <summary>
        /// Quick capture horizontal position
        /// </summary>
        public const double QuickCaptureHorizontalAdjustment = 140;

        /// <summary>
        /// Quick capture rescan node position adjustment
        /// </summary>
        public const double QuickCaptureRescanNodeAdjustment = 50;

        /// <summary>
        /// Layout values for placing capture solution nodes on a canvas, in the same double units
        /// as the quick capture positions.
        /// </summary>
        public const double CaptureSolutionNodeVerticalPosition = 50;

        public const double CaptureSolutionNodeDefaultNodeWidth = 200;

        /// <summary>
        /// Start and end nodes are 35 high, half the 70 of a normal node, and both share the 200
        /// width.
        /// </summary>
        public const double CaptureSolutionNodeDefaultStartEndNodeHeight = 35;

        public const double CaptureSolutionNodeDefaultNodeHeight = 70;

        /// <summary>
        /// The horizontal position of 730 is much larger than the vertical position of 50, so nodes
        /// placed with these values start well to the right of the canvas origin.
        /// </summary>
        public const double CaptureSolutionNodeHorizontalPosition = 730;


        public const double CaptureSolutionRescanNodeVerticalPosition = 180;

        /// <summary>
        /// An indent of 31 applied to start and end nodes. It is a fixed number and is not computed
        /// from the widths or heights.
        /// </summary>
        public const double CaptureSolutionStartEndNodeIndent = 31;

        /// <summary>
        /// A language name written as a word, not as a culture code.
        /// </summary>
        public const string DocumentLanguage = "English";

        /// <summary>
        /// The name of the delete method is a plain string, so, as with the export names, the
        /// compiler does not check it against a real method.
        /// </summary>
        public const string DeleteAssetMethod = "DeleteAsset";

        /// <summary>
        /// Matches the two input params in the delete zip template: sessionId and asset.
        /// </summary>
        public const short CaptureDeleteZipMethodParameters = 2;

        /// <summary>
        /// The asset Id member reads from ASSETID, the same field that the export and zip templates
        /// fill from their return value. This lets an asset produced by export be named for
        /// deletion.
        /// </summary>
        public const string CaptureDeleteZipParametersXml = "<parameters>" +
            "<param direction=\"in\" source=\"SPP_SYSTEM_SESSION_ID\" field=\"SPP_SYSTEM_SESSION_ID\" datatype=\"System.String\" value=\"SPP_SYSTEM_SESSION_ID\" name=\"sessionId\" selection=\"false\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n" +
            "  <param direction=\"in\" source=\"\" field=\"\" datatype=\"Agility.Sdk.Model.Assets.AssetIdentity\" value=\"\" name=\"asset\" selection=\"false\" documentfiletype=\"-1\" documentmappingtype=\"0\">" +
            " <member name=\"Id\" source=\"ASSETID\" type=\"System.String\" value=\"ASSETID\" field=\"ASSETID\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />" +
            "  </param>" +
            "</parameters>";

        /// <summary>
        /// A fixed From value shared by every import. It is not validated as an address here.
        /// </summary>
        public const string ImportFromField = "no-reply@ta.import";

        /// <summary>
        /// An int timeout with no unit in its name. Of the polling values, only PollCycleInSeconds
        /// names its unit.
        /// </summary>
        public const int MessageConnectorServiceTimeout = 1200;

        /// <summary>
        /// Six separator characters: slash, colon, opening and closing parenthesis, hyphen and
        /// hash. Each character is a separate entry, not part of one sequence.
        /// </summary>
        public const string ImportTextWordSeparationChars = "/:()-#";

        /// <summary>
        /// A wildcard mask that matches every file name containing a dot. TriggerMask below narrows
        /// the match to the .trg extension.
        /// </summary>
        public const string FileExtensionMask = "*.*";

        /// <summary>
        /// A plain int with no unit in its name, kept beside the poll cycle of 5 seconds.
        /// </summary>
        public const int FileNotModifiedSinceTime = 60;

        public const int PollCycleInSeconds = 5;

        /// <summary>
        /// Limits polling depth to 1 subfolder level.
        /// </summary>
        public const int MaximumSubfolderLevelToPoll = 1;

        public const string TriggerMask = "*.trg";

        /// <summary>
        /// A loopback base URL ending in a slash. The trailing slash matters when a relative path
        /// is combined with it, because without it the last segment would be replaced.
        /// </summary>
        public const string MessageConnectorUrl = @"http://localhost:25086/";

        /// <summary>
        /// File name suffixes that begin with an underscore, so the separator is part of the
        /// constant and must not be added again.
        /// </summary>
        public const string FileNameSourceIdentifier = "_source";

        public const string FileNamePagesIdentifier = "_pages";

        /// <summary>
        /// Label that specifies name of XML root node with capture settings
        /// </summary>
        public const string CaptureSettingsXmlNodeName = "CEBPM_Settings";
        /// <summary>
        /// A lower-case key for tables not otherwise known.
        /// </summary>
        public const string CaptureUnknownTables = "tables";

        /// <summary>
        /// maps Agility DocumentServices thick client error code to TA error code
        /// </summary>
        /// <param name="errorCode"> DocumentServices error code</param>
        /// <returns>Agility error code</returns>
        public static ErrorCode GetTAErrorCode(DSErrorCode errorCode)
        {
            // Only four DocumentServices codes have their own mapping. Every other value,
            // including any added to DSErrorCode later, falls through to the default.
            switch (errorCode)
            {
                case DSErrorCode.CANNOT_LOAD_SERVER_ENGINE: return ErrorCode.CAPTURE_CANT_LOAD_SEVER_ENGINE;
                case DSErrorCode.ENCODED_DOCUMENT_DOESNT_CONTAIN_TEMPLATE: return ErrorCode.CAPTURE_DOCUMENT_MISSING_TEMPLATE;
                case DSErrorCode.FAIL_TO_LOAD_BATCH_METADATA: return ErrorCode.CAPTURE_FAILED_TO_LOAD_BATCH;
                case DSErrorCode.FAIL_TO_CREATE_NEW_BATCH: return ErrorCode.CAPTURE_FAILED_TO_CREATE_BATCH;
                // Unmapped codes, and any undefined enum value cast into DSErrorCode, all become
                // CAPTURE_GENERAL, so the specific DocumentServices reason is lost in the result.
                default: return ErrorCode.CAPTURE_GENERAL;
            }
        }
    }
}
