using System;
using System.Linq;
using System.Text;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Users;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model;
using DalsaTix.Core.Capture;
using System.ServiceModel.Activation;
using DalsaTix.Common;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Integration.AzureStorage;
using DalsaTix.Core.Model.AzureStorage;
using DalsaTix.Core.Model.Constants;
using Agility.Common.Validation;
using System.Globalization;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using DalsaTix.Azure.Common.Storage;
using System.IO;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Azure;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.CaptureSolutions;
using System.Diagnostics.CodeAnalysis;
using Blob = DalsaTix.Core.Model.Azure.Blob;
using BlobCollection = DalsaTix.Core.Model.Azure.BlobCollection;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Serivce for all Cloud operations.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class CloudStorageService : DefaultServiceBehavior, ICloudStorageService
    {

        /// <summary>
        /// Executes the azure blob storage import activity.
        /// </summary>
        /// <param name="sessionId">Project session id.</param>
        /// <param name="azureStorageImportSettings">Input settings for azure blob storage import</param>
        /// <returns>The import output with the folder id and the failed blobs.</returns>
        public AzureStorageImportOutput ExecuteAzureBlobStorageImportActivity(string sessionId, AzureStorageImportSettings azureStorageImportSettings)
        {
            ArgumentValidator.ValidateForNotNull("azureStorageImportSettings", azureStorageImportSettings);
            AzureStorageImportOutput importOutput = new AzureStorageImportOutput();
            importOutput.FailedBlobs = new FailedBlobCollection();
            string blobName = string.Empty;
            string folderId = string.Empty;
            BlobStorageHelper blobStorageHelper = null;

            try
            {
                //Validate Session Id.
                SessionValidator.Validate(ref sessionId, false);

                DocumentIdentity documentIndentity = new DocumentIdentity();
                BlobCollection downloadedBlobs = null;
                BlobCollection taggedBlobs = null;
                bool isIndexTagSearch = false;

                //Validating the container name
                if ((!string.IsNullOrEmpty(azureStorageImportSettings.ContainerName.Trim()) && azureStorageImportSettings.ContainerName.Trim().Length < 3) || azureStorageImportSettings.ContainerName.Trim().Length > 63)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AzureContainerNameInvalid);
                }

                // Get Site details
                IntegrationSite site = null;
                // Queried before any blob is touched so that an unknown or inaccessible
                // integration site fails the call without reading or deleting anything.
                using (var channelFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    var integrationClient = channelFactory.CreateChannel();
                    site = integrationClient.GetIntegrationSite(sessionId, azureStorageImportSettings.IntegrationSiteIdentity, false); //returns IntegrationSite
                }

                // Update IntegrationSite settings with Azure Specific details
                AzureStorageIntegrationProxy cloudProxy = new AzureStorageIntegrationProxy();
                // Must run before the BlobStorageHelper is built, because the helper reads the
                // storage settings from the site that this call fills in.
                cloudProxy.UpdateIntegrationSettingsForStorageType(site);

                blobStorageHelper = new BlobStorageHelper(site, azureStorageImportSettings.ContainerName);

                //Check for index tag search.
                if (azureStorageImportSettings.BlobIndexTagFilters != null)
                {
                    isIndexTagSearch = true;
                    // With filters present, the tag search decides which blobs are downloaded. An
                    // empty result becomes null, and DownloadBlobs then gets isIndexTagSearch true
                    // with no tagged list.
                    taggedBlobs = blobStorageHelper.FindBlobsByTags(azureStorageImportSettings.ContainerName, azureStorageImportSettings.BlobIndexTagFilters);
                    taggedBlobs = taggedBlobs.Count == 0 ? null : taggedBlobs;
                }

                if (blobStorageHelper.ValidateStorageAccount())
                {
                    // Blob data is held in memory for the whole loop, so a large container sets
                    // the memory size of this call.
                    downloadedBlobs = blobStorageHelper.DownloadBlobs(azureStorageImportSettings.ContainerName, isIndexTagSearch, taggedBlobs);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ValidationFailed);
                }

                //runs only for the first time since for the sub erquent run, the same folder has to be used.
                if (!string.IsNullOrEmpty(azureStorageImportSettings.FolderId))
                {
                    // When a folder id is passed in, every new document goes into that folder.
                    // Otherwise the first CreateDocument creates one and later blobs reuse its id
                    // through the folderId update below.
                    folderId = azureStorageImportSettings.FolderId;
                    importOutput.FolderId = folderId;
                }

                // Stays false unless every blob imports, so a single failed blob marks the whole
                // run as unsuccessful while the other blobs are still kept.
                importOutput.SuccessIndicator = false;
                foreach (var blob in downloadedBlobs)
                {
                    try
                    {
                        // Downloading blob and uploading as a TA document.
                        documentIndentity = new DocumentIdentity();
                        var documentDataInput = new DocumentDataInput();

                        documentDataInput.Data = blob.BlobData;
                        // Set before the work that can throw, so the catch below records the name
                        // of the blob that failed and not the previous one.
                        blobName = blob.BlobName;
                        string mimeType = GetMimeType(blob.BlobName);
                        documentDataInput.MimeType = mimeType;

                        RuntimeField runtimeFieldFile = new RuntimeField { Id = CaptureConfigurationConstants.FileName.Key, Value = blobName };
                        documentDataInput.RuntimeFields.Add(runtimeFieldFile);

                        // The document is created under the system session, not the caller's
                        // session, so it does not depend on the caller's rights in the capture
                        // folder.
                        documentIndentity = CreateDocument(documentDataInput, folderId);
                        // Carries forward the folder made for the first blob so the next
                        // iterations add to the same folder.
                        folderId = documentIndentity.FolderId;

                        string blobContainerName = string.Empty;

                        // Overriding Azure container name only when passed in json. 
                        blobContainerName = !string.IsNullOrEmpty(azureStorageImportSettings.ContainerName) ? azureStorageImportSettings.ContainerName : blob.BlobContainerName;

                        //Deleting the blob as we are done uploading the document.
                        blobStorageHelper.DeleteBlob(blob.BlobName, blobContainerName);

                        importOutput.FolderId = folderId;
                    }
                    catch (Exception ex)
                    {
                        // For any type of exception during import, clean up the documents from TA.
                        if (!string.IsNullOrEmpty(documentIndentity.DocumentId))
                        {
                            // documentIndentity is reset for each blob, so only a document
                            // created for this blob is passed to DeleteDocument here.
                            DeleteDocument(documentIndentity.DocumentId);
                        }

                        // If user has selected Sucspend then, job should not continue upon any exception. 
                        if (azureStorageImportSettings.SuspendJob)
                        {
                            // With SuspendJob set, the first failure ends the import. Blobs
                            // already imported and deleted stay that way, and the rest of the
                            // container is left untouched.
                            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                        }

                        // The folder id is still returned on a failed blob so a later run can keep
                        // using the same folder.
                        importOutput.FolderId = folderId;
                        FailedBlob failedBlob = new FailedBlob
                        {
                            BlobName = blobName,
                            ErrorMessage = ex.Message
                        };

                        importOutput.FailedBlobs.Add(failedBlob);                      
                    }
                }
                // Suspend blocked for failed blobs
                if (importOutput.FailedBlobs.Count == 0)
                {
                    importOutput.SuccessIndicator = true;
                }

                return importOutput;
            }
            catch (Exception ex)
            {
                // Every failure, including the user exceptions above, is turned into a fault for
                // the service caller.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally
            {
                if (blobStorageHelper != null)
                {
                    blobStorageHelper.DisposeContainer();
                }
            }
        }

        /// <summary>
        /// Executes the azure blob storage export activity.
        /// </summary>
        /// <param name="sessionId">Project session id.</param>
        /// <param name="azureStorageExportSettings">Input setting model for exporting the blob.</param>
        /// <returns>Url path of the uploaded blob.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "integrationSite")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "blobStorageHelper")]
        public string ExecuteAzureBlobStorageExportActivity(string sessionId, AzureStorageExportSettings azureStorageExportSettings)
        {
            ArgumentValidator.ValidateForNotNull("azureStorageExportSettings", azureStorageExportSettings);
            MemoryStream dataStream = null;
            Stream documentStream = null;
            string uploadedBlobUrl = string.Empty;

            try
            {
                //Validate Session Id.
                SessionValidator.Validate3(ref sessionId);

                //Validating the container name
                if (string.IsNullOrEmpty(azureStorageExportSettings.ContainerName))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AzureContainerNameIsEmpty);
                }
                // Azure container names are 3 to 63 characters long. The import check above lets
                // an empty name through but this export check does not.
                if (azureStorageExportSettings.ContainerName.Trim().Length < 3 || azureStorageExportSettings.ContainerName.Trim().Length > 63)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AzureContainerNameInvalid);
                }

                Blob blob = new Blob();

                // A backslash in the blob name is rejected outright rather than converted into a
                // virtual directory separator.
                if (!string.IsNullOrEmpty(azureStorageExportSettings.BlobName) && azureStorageExportSettings.BlobName.Contains(@"\"))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AzureBlobNameInvalid);
                }

                // At least one source is required. The branches below use them in the order
                // folder, then document, then input source, so only the first one set is exported.
                if (string.IsNullOrWhiteSpace(azureStorageExportSettings.DocumentId) && string.IsNullOrWhiteSpace(azureStorageExportSettings.FolderId) && string.IsNullOrWhiteSpace(azureStorageExportSettings.InputSource))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AzureDocumentIdAndFolderIdAndInputSourceIdIsEmpty);
                }

                // Get Site details
                IntegrationSite site = null;
                using (var channelFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    var integrationClient = channelFactory.CreateChannel();
                    site = integrationClient.GetIntegrationSite(sessionId, azureStorageExportSettings.IntegrationSiteIdentity, false); //returns IntegrationSite
                }

                DocumentFileOptions docFileOptions = new DocumentFileOptions();
                string fileType = string.Empty;
                string mimeType = string.Empty;

                // A folder export with an ExportType other than Zip or IndividualDocuments uploads
                // nothing and returns an empty string.
                if (!string.IsNullOrEmpty(azureStorageExportSettings.FolderId))
                {
                    //If export type for whole job is selceted as Zip
                    if (azureStorageExportSettings.ExportType == AzureStorageExportType.Zip)
                    {
                        // If FolderId provided for the Export, retrieve the ZIP file and upload it to Azure blob.
                        ExportZipInput exportZipInput = new ExportZipInput();
                        exportZipInput.FolderId = azureStorageExportSettings.FolderId;
                        exportZipInput.ExportFieldDataFormat = azureStorageExportSettings.FieldDataFormat;
                        exportZipInput.JobId = azureStorageExportSettings.JobId;
                        exportZipInput.ExportPagesAndSourceFile = azureStorageExportSettings.ExportPagesAndSourceFile;

                        CaptureSolutionService captureSolutionService = new CaptureSolutionService();

                        // The zip stream is owned by this method and is disposed in the finally
                        // block after the upload.
                        captureSolutionService.GetFolderDataAsStream2(sessionId, exportZipInput, out dataStream);
                        if (!string.IsNullOrEmpty(azureStorageExportSettings.BlobName))
                        {
                            blob.BlobName = azureStorageExportSettings.BlobName + ".zip";
                        }
                        else
                        {
                            // With no blob name given, the zip is named after the job, for example
                            // JobId 42 gives "Job_42.zip".
                            blob.BlobName = string.Format(CultureInfo.InvariantCulture, "Job_{0}.zip", azureStorageExportSettings.JobId);
                        }

                        blob.BlobDataStream = dataStream;                      

                        uploadedBlobUrl = UploadBlobToAzureStorage(azureStorageExportSettings, site, blob, fileType, mimeType);
                    }
                    // If export type for selectd as Individual Document
                    else if (azureStorageExportSettings.ExportType == AzureStorageExportType.IndividualDocuments)
                    {
                        uploadedBlobUrl = UploadIndividualDocuments(sessionId, azureStorageExportSettings, site);
                    }

                }
                else if (!string.IsNullOrEmpty(azureStorageExportSettings.DocumentId))
                {
                    // If DocumentId provided for Export, retrieve document and upload it to Azure blob.
                    if (azureStorageExportSettings.MimeType != DocumentFileType.OriginalFormat.ToString()) // the document has to convert to the given file type
                    {
                        // Left unset for OriginalFormat so that GetDocumentFile returns the
                        // document in its stored format.
                        docFileOptions.FileType = azureStorageExportSettings.MimeType;
                    }

                    // extracting the source document only
                    CaptureDocumentService captureDocumentServices = new CaptureDocumentService();

                    // get the stream of the document
                    documentStream = captureDocumentServices.GetDocumentFile(sessionId, new ReportingData(), azureStorageExportSettings.DocumentId, docFileOptions);

                    //Fetching the extension to be appended to upload snd extraction of the document in blob
                    Document document = captureDocumentServices.GetDocument(sessionId, new ReportingData(), new CaptureObject { DocumentId = azureStorageExportSettings.DocumentId }, false);

                    //Fetching the extension to be appended to upload snd extraction of the document in blob
                    fileType = CaptureDocumentProcessor.GetDefaultExtension(document.CalculatedMimeType);

                    //Specifing the mimetype besed as per the export type chosen
                    mimeType = document.CalculatedMimeType;

                    if (!string.IsNullOrEmpty(azureStorageExportSettings.BlobName))
                    {
                        blob.BlobName = azureStorageExportSettings.BlobName;
                    }
                    else
                    {
                        // DocumentId is used as the format string, so a document id containing
                        // braces would be read as a placeholder.
                        blob.BlobName = string.Format(CultureInfo.InvariantCulture, azureStorageExportSettings.DocumentId, Array.Empty<object>());
                    }
                    // Appending the extension
                    blob.BlobName = blob.BlobName + fileType;

                    blob.BlobDataStream = documentStream;

                    uploadedBlobUrl = UploadBlobToAzureStorage(azureStorageExportSettings, site, blob, fileType, mimeType);
                }
                else if (!string.IsNullOrEmpty(azureStorageExportSettings.InputSource))
                {
                    // Numeric codes are compared as ints because they sit outside the named
                    // VariableType members used here. 32762 is handled the same as MultiLineString
                    // and written as plain text.
                    if (azureStorageExportSettings.InputSourceType == VariableType.MultiLineText || (int)azureStorageExportSettings.InputSourceType == 32762)
                    {
                        GetAzureBlobForInputSource(azureStorageExportSettings, blob,
                            azureStorageExportSettings.InputSource, ".txt", "Job_{0}.txt");
                        fileType = ".txt";
                        mimeType = "text/plain";
                    }
                    else if ((int)azureStorageExportSettings.InputSourceType == 32748)
                    {
                        GetAzureBlobForInputSource(azureStorageExportSettings, blob,
                            azureStorageExportSettings.InputSource, ".json", "Job_{0}.json");
                        fileType = ".json";
                        mimeType = "application/json";
                    }
                    else if ((int)azureStorageExportSettings.InputSourceType == 32767)
                    {
                        GetAzureBlobForInputSource(azureStorageExportSettings, blob,
                            azureStorageExportSettings.InputSource, ".xml", "Job_{0}.xml");
                        fileType = ".xml";
                        mimeType = "application/xml";
                    }
                    
                    // An input source type that matches none of the branches above still reaches
                    // the upload, but with no blob name or data set.
                    uploadedBlobUrl = UploadBlobToAzureStorage(azureStorageExportSettings, site, blob, fileType, mimeType);
                }
                return uploadedBlobUrl;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally
            {
                if (dataStream != null)
                {
                    // The zip and document streams are disposed here. Text streams passed to
                    // the upload are not disposed in this method.
                    dataStream.Dispose();
                }

                if (documentStream != null)
                {
                    documentStream.Dispose();
                }
            }
        }

        private string UploadBlobToAzureStorage(AzureStorageExportSettings azureStorageExportSettings, IntegrationSite site, Blob blob, string fileType, string mimeType)
        {
            // Tags and metadata are copied onto every blob uploaded through this method, including
            // the field data files.
            blob.BlobIndexTagList = azureStorageExportSettings.BlobIndexTagList; // assign blob index tags.
            blob.BlobMetaDataList = azureStorageExportSettings.BlobMetaDataList; // assign blob meta data

            // Update IntegrationSite settings with Azure Specific details
            AzureStorageIntegrationProxy cloudProxy = new AzureStorageIntegrationProxy();
            // Each upload updates the site and builds a new helper again, so a folder export
            // repeats this once per blob.
            cloudProxy.UpdateIntegrationSettingsForStorageType(site);

            string uploadedBlobUrl;
            // Upload blob to Azure and retrieve the URL.
            BlobStorageHelper blobStorageHelper = new BlobStorageHelper(site, azureStorageExportSettings.ContainerName);
            if (blobStorageHelper.ValidateStorageAccount())
            {
                uploadedBlobUrl = blobStorageHelper.UploadBlob(blob, azureStorageExportSettings.ActionIfBlobExists, azureStorageExportSettings.ContainerName, azureStorageExportSettings.FolderId, fileType, mimeType, azureStorageExportSettings.ExportType);
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ValidationFailed);
            }

            return uploadedBlobUrl;
        }

        private string UploadIndividualDocuments(string sessionId, AzureStorageExportSettings azureStorageExportSettings, IntegrationSite site)
        {
            string uploadedBlobUrl = string.Empty;
            string fileType = string.Empty;
            string mimeType = string.Empty;

            Blob blob = new Blob();
            DocumentFileOptions docFileOptions = new DocumentFileOptions();

            Folder folder = new Folder();

            CaptureDocumentService captureDocumentService = new CaptureDocumentService();

            // If folder has documents proceed with export
            foreach (Document document in captureDocumentService.GetFolder(sessionId, new ReportingData(), new CaptureObject { FolderId = azureStorageExportSettings.FolderId }).Documents)
            {
                // Null entries in the folder's document list are skipped.
                if (document != null)
                {
                    // the document has to convert to the given file type
                    if (azureStorageExportSettings.MimeType != DocumentFileType.OriginalFormat.ToString())
                    {
                        docFileOptions.FileType = azureStorageExportSettings.MimeType;
                    }

                    // Check if the source file and page details has to be exported along with the primary file
                    if (!azureStorageExportSettings.ExportPagesAndSourceFile)
                    {
                        // Convert the document to the required file type.
                        Stream documentStream = captureDocumentService.GetDocumentFile(sessionId, new ReportingData(), document.Id, docFileOptions);

                        //Fetching the extension to be appended to upload snd extraction of the document in blob
                        fileType = CaptureDocumentProcessor.GetDefaultExtension(document.CalculatedMimeType);

                        //Specifing the mimetype besed as per the export type chosen
                        mimeType = document.CalculatedMimeType;

                        if (azureStorageExportSettings.BlobNameType == AzureStorageBlobNameType.DocumentID)
                        {
                            // In DocumentId mode the configured BlobName is used as a prefix, for
                            // example "inv_" plus id "A1" plus ".pdf" gives "inv_A1.pdf".
                            blob.BlobName = azureStorageExportSettings.BlobName + document.Id + fileType;
                        }
                        else
                        {
                            // The document file name is used without its own extension.
                            blob.BlobName = Path.GetFileNameWithoutExtension(document.FileName) + fileType;
                        }

                        blob.BlobDataStream = documentStream;

                        uploadedBlobUrl = UploadBlobToAzureStorage(azureStorageExportSettings, site, blob, fileType, mimeType);

                        // Convert fields and table data to the required file type format and export.
                        UploadDocumentFieldDataToBlobInternal(sessionId, uploadedBlobUrl, document, azureStorageExportSettings, site, blob, mimeType);

                        documentStream.Dispose();
                    }
                    else
                    {
                        // If it is multi stream document, export the file, source file and page details with default naming.
                        uploadedBlobUrl = HandleMultiStreamDocument(sessionId, blob, document, azureStorageExportSettings, site);
                    }
                }
            }

            if (string.IsNullOrEmpty(uploadedBlobUrl))
            {
                return uploadedBlobUrl;
            }

            // Get the container URL.
            Uri result = new Uri(uploadedBlobUrl);
            // GetLeftPart drops any query such as a SAS token. Cutting at the last slash leaves
            // the container or virtual folder URL, for example ".../box/A1.pdf" gives ".../box".
            string path = result.GetLeftPart(UriPartial.Path);
            // If the folder has no documents, the empty uploadedBlobUrl is returned before new
            // Uri above.
            uploadedBlobUrl = path.Substring(0, path.LastIndexOf('/'));

            return uploadedBlobUrl;
        }

        private void GetAzureBlobForInputSource(AzureStorageExportSettings azureStorageExportSettings, Blob blob, string inputSourceId, string extension, string extensionJobId)
        {
            // The text from InputSource itself becomes the blob content, UTF-8 encoded with no
            // byte order mark.
            MemoryStream dataStream = new MemoryStream(GetBytesFromTextData(inputSourceId));
            
            if (!string.IsNullOrEmpty(azureStorageExportSettings.BlobName))
            {
                blob.BlobName = azureStorageExportSettings.BlobName + extension;
            }
            else
            {
                // The job name pattern has a single placeholder, for example "Job_{0}.json" with
                // JobId 7 gives "Job_7.json".
                blob.BlobName = string.Format(CultureInfo.InvariantCulture, extensionJobId, azureStorageExportSettings.JobId);
            }
        
            blob.BlobDataStream = dataStream;
        }

        private byte[] GetBytesFromTextData(string data)
        {
            // The parameterless UTF8Encoding writes no byte order mark and replaces invalid
            // characters rather than throwing.
            UTF8Encoding encoding = new UTF8Encoding();
            byte[] textAsBytes = encoding.GetBytes(data);
            return textAsBytes;
        }

        /// <summary>
        /// Creates the document in a folder.
        /// </summary>
        /// <param name="documentDataInput">The document data input.</param>
        /// <param name="parentFolderId">The parent folder id.</param>
        /// <returns></returns>
        public DocumentIdentity CreateDocument(DocumentDataInput documentDataInput, string parentFolderId)
        {
            DocumentIdentity documentIdentity = new DocumentIdentity();
            try
            {
                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var documentServiceClient = channelFactory.CreateChannel();
                    // -1 and the fixed identifier string are passed through unchanged to
                    // CreateDocument3, and a null second argument is passed.
                    documentIdentity = documentServiceClient.CreateDocument3(GlobalSettings.SystemSessionId, null, Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.Unknown, parentFolderId, new RuntimeFieldCollection(), "0BA56967F1FC42EC89758D4674149019", documentDataInput, -1);
                }

                return documentIdentity;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes the document
        /// </summary>
        /// <param name="documentId">Document ID</param>
        /// <returns>Deletion Result</returns>
        public DeletionResult DeleteDocument(string documentId)
        {
            DeletionResult deletionResult = new DeletionResult();
            ReportingData data = new ReportingData();
            // Marked as a system change and completed, which is how the import's cleanup deletion
            // is reported.
            data.IsSystemChange = true;
            data.MarkCompleted = true;
            try
            {
                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var documentServiceClient = channelFactory.CreateChannel();
                    deletionResult = documentServiceClient.DeleteDocument(GlobalSettings.SystemSessionId, documentId, data, false, false);
                }

                return deletionResult;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the type of the MIME for the given file based on its extension
        /// </summary>
        /// <param name="fileName">Name of the file</param>
        /// <returns>MIME type</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase",
            Justification = "This is ok to return lower case")]
        private string GetMimeType(string fileName)
        {
            try
            {
                string extension = System.IO.Path.GetExtension(fileName);

                // A blob name without an extension is looked up with the general bin extension.
                if (string.IsNullOrEmpty(extension))
                {
                    fileName = Path.ChangeExtension(fileName, "bin");
                    extension = System.IO.Path.GetExtension(fileName);
                }

                string contentType = MimeAssistant.GetMimeType(extension);

                return contentType;
            }
            catch (Exception)
            {
                // Any lookup failure gives an empty MIME type instead of failing the blob.
                return string.Empty;
            }
        }

        /// <summary>
        /// Handles the multi stream document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="blob">The blob.</param>
        /// <param name="document">The document.</param>
        /// <param name="azureStorageExportSettings">The export settings.</param>
        /// <param name="site">The site.</param>
        /// <returns></returns>
        private string HandleMultiStreamDocument(string sessionId, Blob blob, Document document, AzureStorageExportSettings azureStorageExportSettings, IntegrationSite site)
        {
            string uploadedBlobUrl = null, fileType, blobName;
            string resultDefaultOutputUrl = null;

            // Get the stream for source/composite and page details of the document
            (Stream defaultOutputFileStream, Stream sourceFileStream, Stream pageDetailsStream) = new CaptureDocumentProcessor().GetDocumentSourceAndPages(sessionId, document);

            // Each of the three streams is optional and is uploaded only when present. The
            // returned URL is the last one uploaded.
            if (defaultOutputFileStream != null)
            {
                //Fetching the extension to be appended to upload snd extraction of the document in blob
                fileType = CaptureDocumentProcessor.GetDefaultExtension(document.CalculatedMimeType);

                //Specifing the mimetype besed as per the export type chosen
                string mimeType = document.CalculatedMimeType;

                if (azureStorageExportSettings.BlobNameType == AzureStorageBlobNameType.DocumentID)
                {
                    // Appending the extension
                    blobName = azureStorageExportSettings.BlobName + document.Id + fileType;
                }
                else
                {
                    blobName = Path.GetFileNameWithoutExtension(document.FileName) + fileType;
                }

                uploadedBlobUrl = UploadDocumentFieldDataToBlob(sessionId, site, azureStorageExportSettings, document, defaultOutputFileStream, blobName, blob, mimeType, fileType);
                resultDefaultOutputUrl = uploadedBlobUrl;
            }

            if (sourceFileStream != null)
            {
                //Fetching the extension to be appended to upload snd extraction of the document in blob
                fileType = CaptureDocumentProcessor.GetDefaultExtension(document.MimeType);

                //Specifing the mimetype besed as per the export type chosen
                string mimeType = document.MimeType;

                if (azureStorageExportSettings.BlobNameType == AzureStorageBlobNameType.DocumentID)
                {
                    // The "_source" suffix is added only when source and output share a MIME type,
                    // which keeps the two blob names apart when their extensions would otherwise
                    // match.
                    blobName = azureStorageExportSettings.BlobName + document.Id + ((document.CalculatedMimeType == mimeType) ? "_source" : "") + CaptureDocumentProcessor.GetDefaultExtension(mimeType);
                }
                else
                {
                    blobName = Path.GetFileNameWithoutExtension(document.FileName) +
                        ((document.CalculatedMimeType == mimeType) ? "_source" : "") + CaptureDocumentProcessor.GetDefaultExtension(mimeType);
                }

                uploadedBlobUrl = UploadDocumentFieldDataToBlob(sessionId, site, azureStorageExportSettings, document, sourceFileStream, blobName, blob, mimeType, fileType);
            }

            // Page details use the first page's MIME type for every page. "_pages" is added only
            // when it matches the source type, for the same naming reason.
            if (pageDetailsStream != null && document.Pages.Count > 0)
            {
                //Fetching the extension to be appended to upload snd extraction of the document in blob
                fileType = CaptureDocumentProcessor.GetDefaultExtension(document.Pages[0].MimeType);

                //Specifing the mimetype besed as per the export type chosen
                string mimeType = document.Pages[0].MimeType;

                if (azureStorageExportSettings.BlobNameType == AzureStorageBlobNameType.DocumentID)
                {
                    blobName = azureStorageExportSettings.BlobName + document.Id + ((mimeType == document.MimeType) ? "_pages" : "") + CaptureDocumentProcessor.GetDefaultExtension(mimeType);
                }
                else
                {
                    blobName = Path.GetFileNameWithoutExtension(document.FileName) +
                        ((mimeType == document.MimeType) ? "_pages" : "") + CaptureDocumentProcessor.GetDefaultExtension(mimeType);
                }

                uploadedBlobUrl = UploadDocumentFieldDataToBlob(sessionId, site, azureStorageExportSettings, document, pageDetailsStream, blobName, blob, mimeType, fileType);
            }

            // Field data is named after the default output blob when there is one, and otherwise
            // after the last uploaded blob. If nothing was uploaded, the URL is null.
            UploadDocumentFieldDataToBlobInternal(sessionId, resultDefaultOutputUrl ?? uploadedBlobUrl, document, azureStorageExportSettings, site, blob, document.MimeType);

            return uploadedBlobUrl;
        }

        /// <summary>
        /// Uploads the document field data to BLOB.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="site">The site.</param>
        /// <param name="azureStorageExportSettings">The export settings.</param>
        /// <param name="document">The document.</param>
        /// <param name="mimeType">Type of the MIME.</param>
        /// <returns></returns>
        private string UploadDocumentFieldDataToBlob(string sessionId, IntegrationSite site, AzureStorageExportSettings azureStorageExportSettings, Document document, Stream stream, string blobName, Blob blob, string mimeType, string fileType)
        {
            // The one Blob object is reused, so its name and stream are overwritten before each
            // upload.
            blob.BlobName = blobName;
            blob.BlobDataStream = stream;

            return UploadBlobToAzureStorage(azureStorageExportSettings, site, blob, fileType, mimeType);
        }

        /// <summary>
        /// This is used to upload document field data to blob.
        /// </summary>
        private void UploadDocumentFieldDataToBlobInternal(string sessionId, string url, Document document, AzureStorageExportSettings azureStorageExportSettings, IntegrationSite site, Blob blob, string mimeType)
        {
            string contentType = null;
            // Only the file name part of the URL is kept without its extension, for example
            // ".../box/A1.pdf" gives "A1".
            string blobName = Path.GetFileNameWithoutExtension(url);

            CaptureSolutionService captureSolutionService = new CaptureSolutionService();

            // Convert fields and table data to the required file type format  - CSV/JSON
            Stream dataStream = captureSolutionService.CreateDocumentDataForExport(sessionId, document, azureStorageExportSettings.FieldDataFormat, azureStorageExportSettings.JobId);

            //Translate the fileType based on the export document Field Data Format
            if (azureStorageExportSettings.FieldDataFormat == ExportCaptureFieldDataFormat.JSON || azureStorageExportSettings.FieldDataFormat == ExportCaptureFieldDataFormat.JSONWide)
            {
                contentType = ".json";
                mimeType = "application/json";
                blob.BlobName = blobName + ".json";
            }
            else
            {
                contentType = ".csv"; 
                mimeType = "text/csv";
                blob.BlobName = blobName + ".csv";
            }

            blob.BlobDataStream = dataStream;

            // Upload fields and table data to Azure and retrieve the URL
            UploadBlobToAzureStorage(azureStorageExportSettings, site, blob, contentType, mimeType);

            dataStream?.Dispose();
        }
    }
}
