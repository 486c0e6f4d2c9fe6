namespace DalsaTix.Core.Capture
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.CaptureContext;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.LinkedServers;
    using DalsaTix.Core.Model.SecureStorage;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization;
    using Galtarix.TaldeRo.DocumentServices.Api;
    using DocumentServicesFactory = Galtarix.TaldeRo.DocumentServices.Api.DocumentServicesFactory;
    using Microsoft.Xrm.Sdk.Client;
    using ApplicationSettings = DalsaTix.Common.Configuration.ApplicationSettings;
    using CommonInfo = Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo;
    using Process = Agility.Sdk.Model.Processes.Process;
    using PageData = Galtarix.CEBPM.ThinClient.DocumentServices.PageData;
    using DocumentDataInput = Galtarix.CEBPM.ThinClient.DocumentServices.DocumentDataInput;
    using BinaryData = Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization.BinaryData;

    public partial class CaptureRuntimeProcessor : CaptureProcessor
    {
        #region Creation of document or page using stream

        /// <summary>
        /// This method will create a document.
        /// </summary>
        /// <param name="sessionId">
        /// Identifier associated with the current user session
        /// </param>
        /// <param name="memoryStreams">
        /// Memory streams used for a multipage document (like a .tiff or .pdf) or a single page document (like a .jpg)
        /// </param>
        /// <param name="saveDocumentToFileSystemStream">
        /// Memory stream associated with .tiff or .pdf file
        /// </param>
        /// <param name="mimeType">
        /// The mime type of the documents in the memory streams
        /// </param>
        /// <param name="captureInfo">
        /// The capture info of the document or page to be created
        /// </param>
        /// <returns>
        /// Returns Core Model CaptureInfo with DocumentId and PageId populated if the document was successfully created
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ignore")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031", Justification = "OK here")]
        public CaptureInfo CreateDocumentUsingStreamWithCaptureInfo(string sessionId, List<Stream> memoryStreams, MemoryStream saveDocumentToFileSystemStream, string mimeType, DalsaTix.Core.Model.Capture.CaptureInfo captureInfo)
        {
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);

            // prepare all the params for the sdk calls
            string documentTypeId = null;
            string folderTypeId = null;
            if (captureInfo != null && captureInfo.DocumentTypeIdentity != null)
            {
                documentTypeId = captureInfo.DocumentTypeIdentity.Id;
            }

            if (captureInfo != null && captureInfo.FolderTypeIdentity != null)
            {
                folderTypeId = captureInfo.FolderTypeIdentity.Id;
            }

            // If either captureInfo or memoryStreams is null, nothing is created or saved, and
            // captureInfo comes back unchanged, possibly null.
            if (captureInfo != null && memoryStreams != null)
            {
                // prepare fieldvaluepairs
                var commonInfo = CaptureDsUtility.BuildContextInfo(new Model.Capture.CommonInfo(), BinaryConverter.ConvertStringToByte(CaptureUtility.GetUserId(sessionId, true).Id));
                var docFieldValuePairs = new List<FieldIdentityValuePair>
                                             {
                                                 new FieldIdentityValuePair("87CD1C8417224896876BC80C77D21A01", GetDocumentTypeXml(documentTypeId, new CaptureConfigurationReader(), 0))
                                             };

                // A null or empty MIME type counts as single-image. Any type not starting with
                // "image/" is multipage, so "application/pdf" gives true and "image/tiff" gives
                // false.
                bool isMultipage = !string.IsNullOrEmpty(mimeType) && !mimeType.StartsWith("image/", StringComparison.OrdinalIgnoreCase);

                // if the document already exists, create pages
                if (!string.IsNullOrEmpty(captureInfo.DocumentId))
                {
                    using (var docSvc = CaptureDsUtility.GetSdkDocumentServices(commonInfo))
                    {
                        var pageDataList = new List<PageData>();
                        try
                        {
                            if (isMultipage)
                            {
                                // For multipage, use the save to file content stream.
                                using (Galtarix.CEBPM.DataLayer.Imaging.MultipageFile imageFile = new Galtarix.CEBPM.DataLayer.Imaging.MultipageFile(saveDocumentToFileSystemStream))
                                {
                                    // Multipage pages are read from
                                    // saveDocumentToFileSystemStream, not from memoryStreams, so
                                    // that stream must hold the whole file whenever the MIME type
                                    // is multipage.
                                    foreach (Galtarix.CEBPM.DataLayer.Imaging.ImageFile image in imageFile.Pages)
                                    {
                                        // For save to file content, which is multipage (TIFF or PDF), convert to single
                                        // page TIFF before sending to the repositories.
                                        pageDataList.Add(new PageData
                                        {
                                            MimeType = mimeType,
                                            Stream = image.ToStream(Galtarix.CEBPM.DataLayer.Imaging.RepositoryImageFormat.Tiff),
                                            DecrementImageVolumeForPages = true
                                        });
                                    }

                                    // All converted pages go in one call at InsertIndex, so their
                                    // order in the document follows their order in the source
                                    // file.
                                    docSvc.CreatePages(captureInfo.DocumentId, pageDataList, captureInfo.InsertIndex, true);
                                }
                            }
                            else
                            {
                                // Not save to file, add the passed in page data.
                                if (captureInfo.AddPageToExistingDocument)
                                {
                                    // Only the first stream is used here. It is the only page that
                                    // carries the document type properties.
                                    pageDataList.Add(new PageData
                                    {
                                        MimeType = mimeType,
                                        Properties = docFieldValuePairs,
                                        Stream = memoryStreams[0],
                                        DecrementImageVolumeForPages = true
                                    });
                                    // The single page is always inserted at index 0, whatever
                                    // InsertIndex holds.
                                    docSvc.CreatePages(captureInfo.DocumentId, pageDataList, 0, true);
                                }
                                else if (captureInfo.AddPagesToExistingDocument)
                                {
                                    // Each stream becomes one page, in list order. If neither add
                                    // flag is set, no pages are created and the method still
                                    // returns captureInfo.
                                    memoryStreams.ForEach(ms => pageDataList.Add(new PageData
                                    {
                                        MimeType = mimeType,
                                        Stream = ms,
                                        DecrementImageVolumeForPages = true
                                    }));

                                    docSvc.CreatePages(captureInfo.DocumentId, pageDataList, captureInfo.InsertIndex, true);
                                }
                            }
                        }
                        finally
                        {
                            /* Close all input streams. Done in finally block so they are get closed
                             * whether a failure was thrown above or not. */
                            pageDataList.ForEach(pd =>
                            {
                                // Each dispose is wrapped on its own so that one failing stream
                                // does not stop the others from being closed or hide the original
                                // exception.
                                try
                                {
                                    pd.Stream.Dispose();
                                }
                                catch (Exception)
                                {
                                }
                            });
                        }
                    }
                }
                else
                {
                    // if the document doesn't exist yet, create it
                    var folderTypeXML = GetFolderTypeXML(folderTypeId, new CaptureConfigurationReader());
                    var folderFieldValuePairs = new List<FieldIdentityValuePair>
                                               {
                                                   new FieldIdentityValuePair("87CD1C8417224896876BC80C77D21A01", folderTypeXML)
                                               };

                    if (!string.IsNullOrEmpty(captureInfo.SourceFileName))
                    {
                        docFieldValuePairs.Add(new FieldIdentityValuePair("1F8220766FAF42278F5CF8081DBF6D87", captureInfo.SourceFileName));
                    }

                    // Some documents are single image (i.e. jpg, png, gif), some are multipage (i.e. tiff, pdf).
                    object streamData;
                    // With no single-image streams, the document is built from the save-to-file
                    // stream, so that stream must not be null in that case.
                    if (isMultipage || memoryStreams.Count == 0)
                    {
                        streamData = CreateFromStream(saveDocumentToFileSystemStream);
                    }
                    else
                    {
                        // One stream object per image keeps single-image pages in the same order
                        // as memoryStreams.
                        streamData = memoryStreams.Select(s => CreateFromStream(s)).ToList();
                    }

                    var documentDataInput = new List<DocumentDataInput>
                                                {
                                                    new DocumentDataInput
                                                    {
                                                        Properties = docFieldValuePairs,
                                                        MimeType = mimeType,
                                                        StreamData = streamData
                                                    }
                                                };

                    using (var docSvc = CaptureDsUtility.GetSdkDocumentServices(commonInfo))
                    {
                        // creates only one document.
                        var documentIdentity = docSvc.CreateDocuments(captureInfo.FolderId, folderTypeXML, folderFieldValuePairs, documentDataInput, 0).First();
                        if (documentIdentity != null)
                        {
                            captureInfo.DocumentId = documentIdentity.DocumentId;
                            // FolderId is overwritten because the service may place the new
                            // document in a folder it created when none was given.
                            captureInfo.FolderId = documentIdentity.FolderId;
                        }
                    }
                }

                // Saving to disk happens after creation, so it runs for both new documents and
                // added pages, and only once a DocumentId exists.
                if (!string.IsNullOrEmpty(captureInfo.DocumentId) && captureInfo.SaveDocumentToFileSystem && saveDocumentToFileSystemStream != null)
                {
                    string outputDirectory = FileAccessor.GetDocumentOutputFilePath(string.Empty, captureInfo.DocumentId + ".tiff");
                    // An existing file for this document is left untouched, so repeated page
                    // additions do not overwrite the first copy.
                    if (!File.Exists(outputDirectory))
                    {
                        using (FileStream fileStream = new FileStream(outputDirectory, FileMode.Create, FileAccess.ReadWrite))
                        {
                            fileStream.Write(saveDocumentToFileSystemStream.ToArray(), 0, saveDocumentToFileSystemStream.ToArray().Length);
                        }
                    }
                }
            }

            return captureInfo;
        }
        #endregion

        /// <summary>
        /// This method deletes the specified page identified by pageIndex from the specified document
        /// </summary>
        /// <param name="sessionId">
        /// Identifier associated with the current user session
        /// </param>
        /// <param name="captureInfo">
        /// The capture info of the document which needs to be deleted
        /// </param>
        /// <param name="documentId">
        /// The ID of the document where the page needs to be deleted
        /// </param>
        /// <param name="pageIndex">
        /// The index of the page that needs to be deleted
        /// </param>
        public void DeletePage(string sessionId, CaptureInfo captureInfo, string documentId, int pageIndex)
        {
            ArgumentValidator.ValidateForNotNull("captureInfo", captureInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);

            Model.Capture.CommonInfo coreCommonInfo = new Model.Capture.CommonInfo();

            // The user id is resolved from the session. An unknown session fails here, before any
            // service is opened.
            CommonInfo commonInfo = this.PopulateCommonInfo(coreCommonInfo, BinaryConverter.ConvertStringToByte(CaptureUtility.GetUserId(sessionId, true).Id));

            List<int> pageIndices = new List<int>();
            // DeletePages takes a list, so the single index is wrapped as a one-item list.
            pageIndices.Add(pageIndex);

            var contextData = CaptureDsUtility.GetCurrentContextData();
            var configurationManager = GetConfigurationManager();

            using (var documentLinkSvc = DocumentServicesFactory.GetSdkDocumentService(contextData, commonInfo, configurationManager))
            {
                // documentId is not validated here, so an empty id is passed on to the service
                // unchanged.
                documentLinkSvc.DeletePages(documentId, pageIndices);
            }

            return;
        }

        #region GetDocument

        /// <summary>
        /// Gets the document from the server
        /// </summary>
        /// <param name="sessionId">
        /// Identifier associated with the current user session
        /// </param>
        /// <param name="coreCommonInfo">
        /// CommonInfo which has the data about the user, session, app id etc.
        /// which will be used to pass the context data
        /// </param>
        /// <param name="documentId">
        /// The id of the document.
        /// </param>
        /// <returns>
        /// Returns the document.
        /// </returns>
        public Model.Capture.Document GetDocument(string sessionId, string documentId, Model.Capture.CommonInfo coreCommonInfo)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            // The thin client is disposed after the document is read, so the returned document
            // must not depend on an open connection.
            using (IThinClientService thinClient = GetThinClientServices(sessionId, null, coreCommonInfo))
            {
                return GetDocument(documentId, thinClient);
            }
        }
        #endregion

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "This is ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok")]
        public JobIdentity ExecuteTransferActivity(Model.LinkedServers.LinkedServerIdentity linkedServerIdentity, string folderId, string documentId, Model.Processes.ProcessIdentity documentsReceivedProcess, short jobType, Model.CaseProcesses.CaseIdentity caseJobIdentity, Model.Processes.ProcessInitialization documentsReceivedProcessInputs, string transferBatchId)
        {
            var linkedServer = new Core.LinkedServers.LinkedServerReader().GetLinkedServer(linkedServerIdentity);

            JobIdentity createdJobIdentity = new JobIdentity();

            // for reading username and password from external
            if (linkedServer.Settings.CurrentServerCredentialsExternalStorage)
            {
                // Secret name variable 0 holds the user name and 1 holds the password.
                // GetCredentials returns the values in that same order.
                var currentServerCredentials = GetCredentials(linkedServer.Settings.CurrentServerCredentialsSecretNameVars[0].Value.ToString(), linkedServer.Settings.CurrentServerCredentialsSecretNameVars[1].Value.ToString());
                linkedServer.Settings.CurrentServerCredentials.UserName = currentServerCredentials[0]; // The first item in list is username
                linkedServer.Settings.CurrentServerCredentials.Password = currentServerCredentials[1]; // The second item in list is password
            }

            if (linkedServer.Settings.TargetServerCredentialsExternalStorage)
            {
                var targetServerCredentials = GetCredentials(linkedServer.Settings.TargetServerCredentialsSecretNameVars[0].Value.ToString(), linkedServer.Settings.TargetServerCredentialsSecretNameVars[1].Value.ToString());
                linkedServer.Settings.TargetServerCredentials.UserName = targetServerCredentials[0]; // The first item in list is username
                linkedServer.Settings.TargetServerCredentials.Password = targetServerCredentials[1]; // The second item in list is password
            }

            if (linkedServer.Settings.TargetServerCredentialType == Model.Enumerations.CredentialType.UserNameAndPassword)
            {
                // The stored password is decrypted with a key tied to this linked server's Id, so
                // it only decrypts for the server it was saved under.
                linkedServer.Settings.TargetServerCredentials.Password = DalsaTix.Common.Security.PasswordEncryption.Decrypt(linkedServer.Settings.TargetServerCredentials.Password, linkedServer.Identity.Id, Core.Model.GlobalSettings.SecurityKey);
            }

            string currentServerUserName = string.Empty;
            if (linkedServer.Settings.CurrentServerCredentialType == Model.Enumerations.CredentialType.WindowsIntegratedSecurity)
            {
                // With Windows integrated security, the name reported is that of the account
                // running this process, not the stored credentials.
                currentServerUserName = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            }
            else
            {
                currentServerUserName = linkedServer.Settings.CurrentServerCredentials.UserName;
            }

            ConfigurationManager configurationManager = GetConfigurationManager() as ConfigurationManager;
            // transferBatchId fills both identifier slots, which ties the local export to the same
            // batch used on the target.
            CommonInfo commonInfo =
            new CommonInfo(
            ActivityType.TransferLinkedServer,
            transferBatchId,
            transferBatchId,
            CaptureContextData.Current.ActivityContext.NodeId,
            CaptureContextData.Current.ActivityContext.EmbeddedProcessCount,
            CaptureContextData.Current.ActivityContext.ActivityInstanceId,
            currentServerUserName,
            Model.GlobalSettings.ServerName,
            new byte[0],
            string.Empty) { ReportingDisabled = !Model.GlobalSettings.GetReportingEnabled() };

            var contextData = CaptureDsUtility.GetCurrentContextData();

            using (ISdkService ds = DocumentServicesFactory.GetSdkDocumentService(contextData, commonInfo, configurationManager))
            {
                TransformationInformation transferInfo = null;

                // Transform the document or folder
                RetryHandler.ExecuteAction(() =>
                {
                    if (!string.IsNullOrEmpty(folderId))
                    {
                        // If folderId is set, the folder is exported and documentId is ignored for
                        // the export. Cleanup still handles both when both are set.
                        transferInfo = ds.ExportFolder(folderId);
                    }
                    else
                    {
                        // It is valid to transfer a blank documentId
                        transferInfo = ds.ExportDocument(documentId);
                    }
                }, RetryType.SdkOperation, ApplicationSettings.WcfServiceRetryCount);

                // If the transfer is completed then don't call TransferBinary and TransferDocumentOrFolder since those are only necessary for bytestreams, not meta data
                if (!transferInfo.TransferStatus.Completed)
                {
                    int writeOffset;

                    using (MemoryStream stream = new MemoryStream())
                    {
                        writeOffset = 0;
                        BinaryOffsetCollection binaryOffSetCollection = new BinaryOffsetCollection();

                        for (int i = 0; i < transferInfo.TransferStatus.BinaryMappings.Count; i++)
                        {
                            var entry = transferInfo.TransferStatus.BinaryMappings.ElementAt(i);
                            // Only mappings with a value of -1 are fetched and sent. Mappings with
                            // any other value are skipped here.
                            if (entry.Value == null)
                            {
                                // The position before this binary is remembered so that a retry
                                // can seek back and overwrite a partial write instead of appending
                                // a second copy.
                                long startPosition = stream.Position;
                                RetryHandler.ExecuteAction(() =>
                                {
                                    stream.Seek(startPosition, SeekOrigin.Begin);
                                    BinaryData binaryData = ds.GetBinary(entry.Key);
                                    byte[] buffer = new byte[binaryData.Data.Length];
                                    int total = 0, read;
                                    while (total < buffer.Length && (read = binaryData.Data.Read(buffer, total, buffer.Length - total)) > 0)
                                    {
                                        total += read;
                                    }
                                    stream.Write(buffer, 0, (int)binaryData.Data.Length);
                                    // The recorded offset is the end of this binary within the
                                    // current chunk. For binaries of 100 and 50 bytes, the offsets
                                    // are 100 and 150.
                                    writeOffset = (int)stream.Length;
                                    binaryOffSetCollection.Add(new BinaryOffset { BinaryId = entry.Key.ToString(CultureInfo.InvariantCulture), Offset = writeOffset, MimeType = binaryData.MimeType });
                                }, RetryType.SdkOperation, ApplicationSettings.WcfServiceRetryCount);

                                // A chunk is sent once it reaches MaxServerTransferBinarySize or
                                // at the last mapping to be fetched, so one chunk may exceed the
                                // limit by up to one binary.
                                if (stream.Length >= ApplicationSettings.MaxServerTransferBinarySize || !transferInfo.TransferStatus.BinaryMappings.Skip(i + 1).Any(m => m.Value == null))
                                {
                                    stream.Position = 0;
                                    CallTransferBinary(linkedServer, transferInfo, stream, binaryOffSetCollection, transferBatchId);
                                    // The stream, offsets and counter are reset together so that
                                    // the next chunk's offsets start again from zero.
                                    stream.SetLength(0);
                                    binaryOffSetCollection = new BinaryOffsetCollection();
                                    writeOffset = 0;
                                }
                            }
                        }

                        // The job on the target is created only after all binary chunks have been
                        // sent, so it never refers to binaries that have not yet arrived.
                        ExecuteLinkedServerActionWithRetries(linkedServer, (remoteSdkLinkedServerService, license) =>
                        {
                            createdJobIdentity = executeTransferServiceCall(linkedServer, remoteSdkLinkedServerService, folderId, documentId, documentsReceivedProcess, jobType, caseJobIdentity, documentsReceivedProcessInputs, transferBatchId, transferInfo, license);
                        });
                    }
                }

                // Mark the transfer as complete, we don't really do anything with this but lets be consistent
                transferInfo.TransferStatus.Completed = true;

                // Cleanup original document
                try
                {
                    // Local cleanup runs on both paths, so after a successful transfer the source
                    // document or folder is removed from this server.
                    RetryHandler.ExecuteAction(() =>
                    {
                        if (!string.IsNullOrEmpty(documentId))
                        {
                            ds.CleanUpTransferredDocument(documentId);
                        }

                        if (!string.IsNullOrEmpty(folderId))
                        {
                            ds.CleanUpTransferredFolder(folderId);
                        }
                    }, RetryType.SdkCleanupOperation, ApplicationSettings.WcfServiceRetryCount);
                }
                catch (Exception)
                {
                    // If local cleanup fails, the copy already sent to the target is
                    // force-deleted, and the exception is then rethrown, so the item is not left
                    // on both servers.
                    ExecuteLinkedServerActionWithRetries(linkedServer, (remoteSdkLinkedServerService, license) =>
                    {
                        var sdkLinkedServerSettings = new Agility.Sdk.Model.LinkedServers.LinkedServerSettings();
                        sdkLinkedServerSettings.ConvertFromCoreModel(linkedServer.Settings);

                        if (!string.IsNullOrEmpty(documentId))
                        {
                            // transferInfo's BatchId may have been generated during the job call,
                            // so the delete uses the same batch the target received.
                            remoteSdkLinkedServerService.ForceDeleteTransferredDocumentOrFolder(sdkLinkedServerSettings.TargetServerCredentials, documentId, false, transferInfo.TransferStatus.BatchId, transferBatchId);
                        }

                        if (!string.IsNullOrEmpty(folderId))
                        {
                            remoteSdkLinkedServerService.ForceDeleteTransferredDocumentOrFolder(sdkLinkedServerSettings.TargetServerCredentials, folderId, true, transferInfo.TransferStatus.BatchId, transferBatchId);
                        }
                    });

                    throw;
                }
            }

            return createdJobIdentity;
        }

        #region Helpers

        /// <summary>
        /// Gets username and password from external storage
        /// </summary>
        /// <param name="userNameSecert"> secret name of username</param>
        /// <param name="passwordSecert"> secret name of password</param>
        /// <returns>The result contains username and password</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Secert", Justification = "This is ok")]
        public static Core.Model.StringCollection GetCredentials(string userNameSecert, string passwordSecert)
        {
            RetrieveSecureStorageHelper retrieveSecureStorageHelper = new RetrieveSecureStorageHelper();

            // The result holds the user name first and the password second, in the order of the
            // two secret names.
            return retrieveSecureStorageHelper.GetTwoValuesFromExternalStorage(userNameSecert, passwordSecert);
        }

        /// <summary>
        /// Create the transfer job
        /// </summary>
        /// <param name="linkedServer">The linkedServer</param>
        /// <param name="remoteSdkLinkedServerService">The service used to create the job and transfer the document</param>
        /// <param name="folderId">The id of the folder being transfered</param>
        /// <param name="documentId">The id of the document being transfered</param>
        /// <param name="documentsReceivedProcess">The process to run on the target</param>
        /// <param name="jobType">The job type that the target should use</param>
        /// <param name="caseJobIdentity">The case to create/ated on the target</param>
        /// <param name="documentsReceivedProcessInputs">The input fields to populate on the process</param>
        /// <param name="transferBatchId">The transfer batch Id</param>
        /// <param name="transferInfo">The transfer information</param>
        /// <param name="productLicense">The product license</param>
        /// <returns>The created job</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok")]
        private JobIdentity executeTransferServiceCall(Core.Model.LinkedServers.LinkedServer linkedServer, Agility.Sdk.Model.Interfaces.Services.ILinkedServerService remoteSdkLinkedServerService, string folderId, string documentId, Core.Model.Processes.ProcessIdentity documentsReceivedProcess, short jobType, Core.Model.CaseProcesses.CaseIdentity caseJobIdentity, Core.Model.Processes.ProcessInitialization documentsReceivedProcessInputs, string transferBatchId, TransformationInformation transferInfo, Core.Model.Licensing.LicenseServerInfo productLicense)
        {
            JobIdentity result = new JobIdentity();

            // convert to the sdk namespace
            Agility.Sdk.Model.LinkedServers.LinkedServerSettings linkedServerSettings = new Agility.Sdk.Model.LinkedServers.LinkedServerSettings();
            linkedServerSettings.ConvertFromCoreModel(linkedServer.Settings);

            Agility.Sdk.Model.Processes.ProcessIdentity processIdentity = new Agility.Sdk.Model.Processes.ProcessIdentity();
            processIdentity.ConvertFromCoreModel(documentsReceivedProcess);

            Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity = new Agility.Sdk.Model.CaseProcesses.CaseIdentity();
            if (caseJobIdentity != null)
            {
                // This sets the flag on the caller's object before conversion, so the change
                // remains visible to the caller afterwards.
                caseJobIdentity.AutomaticallyPopulate = false;
                caseIdentity.ConvertFromCoreModel(caseJobIdentity);
            }

            Agility.Sdk.Model.Processes.ProcessInitialization processInitialization = new Agility.Sdk.Model.Processes.ProcessInitialization();

            if (documentsReceivedProcessInputs != null)
            {
                processInitialization.ConvertFromCoreModel(documentsReceivedProcessInputs);
            }

            Agility.Sdk.Model.License.LicenseServerInfo licenseServerInfo = new Agility.Sdk.Model.License.LicenseServerInfo();
            licenseServerInfo.ConvertFromCoreModel(productLicense);

            var transInfo = new Agility.Sdk.Model.LinkedServers.TransformationInfo();

            transInfo.Data = transferInfo.Data;
            transInfo.TransferBinaryInfo = new Agility.Sdk.Model.LinkedServers.TransferBinaryInfo();
            // A missing BatchId is generated and written back into transferInfo, so later cleanup
            // and the retry below share the same value.
            if (string.IsNullOrEmpty(transferInfo.TransferStatus.BatchId))
            {
                transferInfo.TransferStatus.BatchId = BinaryConverter.GenerateGuid();
            }

            transInfo.TransferBinaryInfo.BatchId = transferInfo.TransferStatus.BatchId;
            // Completed is still false at this point on every path, because the job call is made
            // only for transfers that were not complete.
            transInfo.TransferBinaryInfo.Completed = transferInfo.TransferStatus.Completed;
            transInfo.TransferBinaryInfo.BinaryMappings = new Agility.Sdk.Model.LinkedServers.BinaryMappingCollection();

            foreach (var entry in transferInfo.TransferStatus.BinaryMappings)
            {
                var entryBM = new Agility.Sdk.Model.LinkedServers.BinaryMapping();
                // Keys and values are sent as invariant-culture strings, so a -1 value reaches the
                // target as "-1".
                entryBM.SourceBinaryId = entry.Key.ToString(CultureInfo.InvariantCulture);
                entryBM.TargetBinaryId = entry.Value.ToString(CultureInfo.InvariantCulture);
                transInfo.TransferBinaryInfo.BinaryMappings.Add(entryBM);
            }

            bool isFolder = false;

            try
            {
                // A non-empty folderId makes the target treat the transfer as a folder, matching
                // the export branch above.
                if (!string.IsNullOrEmpty(folderId))
                {
                    isFolder = true;
                }

                var jobInfo = remoteSdkLinkedServerService.TransferDocumentOrFolder(
                        linkedServerSettings.TargetServerCredentials,
                        transInfo,                        // the prepared transformationInfo
                        processIdentity,                  // the prepared processidentity
                        jobType,                          // type of job on the target server
                        caseIdentity,                     // the prepared caseidentity
                        processInitialization,            // the prepared processvariablestoinitialize
                        transInfo.TransferBinaryInfo.BatchId,
                        licenseServerInfo.ProductCode,
                        licenseServerInfo.DisplaySerialNumber,
                        transferBatchId,
                        linkedServerSettings.AuthenticateAgainstWindows,
                        isFolder);

                result.Id = jobInfo.Id;
            }
            catch (FaultException<ExceptionDetail> ex)
            {
                // Only a license-count fault triggers one extra attempt after the license server
                // is checked. Any other fault, or a second failure, goes to the caller.
                if (ex.Code.Name == ErrorCode.LicenseCountExceeded.ToString())
                {
                    DalsaTix.Core.Licensing.ProductLicenseHelper productLicenseHelper = new DalsaTix.Core.Licensing.ProductLicenseHelper();
                    productLicenseHelper.CheckServerAvailability();

                    // Regetting License , to get the new license object
                    DalsaTix.Core.Licensing.LicenseProxyHelper licenseProxyHelper = new DalsaTix.Core.Licensing.LicenseProxyHelper();
                    // The refreshed license is stored in productLicense, while the retry below
                    // still passes the values taken earlier from licenseServerInfo.
                    productLicense = licenseProxyHelper.GetServerInfo2(false, false);

                    // Retry the Linkedserver again
                    var jobInfo = remoteSdkLinkedServerService.TransferDocumentOrFolder(
                       linkedServerSettings.TargetServerCredentials,
                       transInfo,                        // the prepared transformationInfo
                       processIdentity,                  // the prepared processidentity
                       jobType,                          // type of job on the target server
                       caseIdentity,                     // the prepared caseidentity
                       processInitialization,            // the prepared processvariablestoinitialize
                       transInfo.TransferBinaryInfo.BatchId,
                       licenseServerInfo.ProductCode,
                       licenseServerInfo.DisplaySerialNumber,
                       transferBatchId,
                       linkedServerSettings.AuthenticateAgainstWindows,
                       isFolder);

                    result.Id = jobInfo.Id;
                }
                else
                {
                    throw;
                }
            }

            return result;
        }

        #endregion
    }
}
