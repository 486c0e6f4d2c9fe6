/*
 * Runtime capture operations for one batch: importing binary data, documents and folders;
 * force-deleting captured objects; merging documents; moving pages; recording batches so they can
 * be unloaded later; and reading masked words, images, thumbnails and source files. The import,
 * delete and page-move methods each build a document-services CommonInfo from the current activity
 * context, open an SDK document service in a using block and make one call on it. The merge
 * methods open or attach a scoped thin-client API and pass it to merge overloads; the "2" variants
 * then also collect post-edit updates. TransferBinary registers a new batch through
 * SaveBatchInfoForUnload and refreshes the session timeout for a batch it was given. The last
 * method builds a handler pair that finds newly added table rows across a document change and
 * rebuilds rule caches for them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CaptureContext;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.LinkedServers;
using DalsaTix.Core.Model.Security;

using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.TaldeRo.DocumentServices.Api;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Word = Galtarix.CEBPM.ThinClient.DocumentServices.Word;
using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;
using DocumentServicesFactory = Galtarix.TaldeRo.DocumentServices.Api.DocumentServicesFactory;

namespace DalsaTix.Core.Capture
{
    public partial class CaptureRuntimeProcessor : CaptureProcessor
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "This is ok")]
        public TransferBinaryInfo TransferBinary(TransferBinaryData transferBinaryData)
        {
            // A null argument is rejected here, but UserCredentials and BinaryData are
            // dereferenced later without checks, so they must also be set.
            ArgumentValidator.ValidateForNotNull("transferBinaryData", transferBinaryData);

            TransferBinaryInfo transferBinaryInfo = new TransferBinaryInfo();
            ConfigurationManager configurationManager = GetConfigurationManager();
            bool newBatch = false;
            // A missing batch id means a new batch: a fresh GUID is assigned and newBatch records
            // that the batch must be registered for unload at the end.
            if (string.IsNullOrEmpty(transferBinaryData.BatchId))
            {
                transferBinaryData.BatchId = BinaryConverter.GenerateGuid();
                newBatch = true;
            }

            transferBinaryInfo.BatchId = transferBinaryData.BatchId;

            var contextData = CaptureDsUtility.GetCurrentContextData();
            // TransferBatchId and the possibly generated BatchId go into the second and third
            // CommonInfo arguments, so the SDK service works against the same batch whose id is
            // returned to the caller.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo commonInfo = new Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo(ActivityType.ImportExport, transferBinaryData.TransferBatchId, transferBinaryData.BatchId, CaptureContextData.Current.ActivityContext.NodeId, CaptureContextData.Current.ActivityContext.EmbeddedProcessCount, CaptureContextData.Current.ActivityContext.ActivityInstanceId,
                    transferBinaryData.UserCredentials.UserName, GlobalSettings.ServerName, new byte[0], string.Empty);
            // The service gets the inverse of the global reporting flag, so reporting is
            // suppressed whenever it is disabled in global settings.
            commonInfo.ReportingDisabled = !GlobalSettings.GetReportingEnabled();
            using (var sdkServices = DocumentServicesFactory.GetSdkDocumentService(contextData, commonInfo, configurationManager))
            {
                byte[] buffer = null;
                // currentCapacity holds the previous offset. Offsets are end positions in one
                // concatenated stream, so each chunk's length is its offset minus the previous
                // one.
                var currentCapacity = 0;
                var readLength = 0;
                foreach (BinaryOffset binaryOffset in transferBinaryData.BinaryOffsets)
                {
                    // Reset for each chunk, because the loop below shrinks it for the last partial
                    // read and the next chunk must start again with full 1 KB reads.
                    var minBufferSize = 1024;
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        // Reads continue until the chunk is complete. For offsets 3000 and 5000,
                        // the first chunk is read as 1024, 1024 and then 952 bytes (3000 - 2048
                        // remaining ≤ 1024), and the second chunk holds 2000 bytes. An offset not
                        // greater than the previous one skips the loop and imports an empty
                        // stream.
                        while (memoryStream.Length < (binaryOffset.Offset - currentCapacity))
                        {
                            buffer = new byte[minBufferSize];
                            // This shrinks the request to the bytes still missing, so a read never
                            // takes bytes that belong to the next chunk. A Read that returns fewer
                            // bytes only makes the loop run again.
                            if (((binaryOffset.Offset - currentCapacity) - (int)memoryStream.Length) <= minBufferSize)
                            {
                                minBufferSize = (binaryOffset.Offset - currentCapacity) - (int)memoryStream.Length;
                            }

                            // Zero bytes read before the chunk is complete means the source ended
                            // early. That aborts the whole transfer, so mappings already built for
                            // earlier chunks are not returned.
                            if ((readLength = transferBinaryData.BinaryData.Read(buffer, 0, minBufferSize)) > 0)
                            {
                                memoryStream.Write(buffer, 0, readLength);
                            }
                            else
                            {
                                throw new EndOfStreamException();
                            }
                        }

                        // The stream position is reset to the start after writing, so ImportBinary
                        // reads the chunk from its first byte.
                        memoryStream.Position = 0;
                        var retVal = sdkServices.ImportBinary(memoryStream, binaryOffset.MimeType);

                        // Every import reports a batch id, and the last one wins. Without any
                        // offsets, BatchId keeps the id set above.
                        transferBinaryInfo.BatchId = retVal.BatchId;
                        // Each source binary id is paired with the id the SDK assigned, in offset
                        // order, so the caller can rewrite its references to the imported
                        // binaries.
                        transferBinaryInfo.BinaryMappings.Add(new BinaryMapping()
                        {
                            SourceBinaryId = binaryOffset.BinaryId,
                            TargetBinaryId = retVal.BinaryId
                        });

                        // The next chunk's length is measured from this offset.
                        currentCapacity = binaryOffset.Offset;
                    }
                }
            }

            // Runs after the SDK service is disposed. Only a batch created by this call is
            // registered for unload; for a batch that already existed, only its session timeout is
            // refreshed. The duplicate flag returned by SaveBatchInfoForUnload is not used.
            if (newBatch)
            {
                SaveBatchInfoForUnload((short)ActivityType.ImportExport, transferBinaryInfo.BatchId);
            }
            else
            {
                UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, transferBinaryInfo.BatchId);
            }
            return transferBinaryInfo;
        }

        public void TransferDocument(string userId, TransformationInformation docInfo, string transferBatchId, string jobId)
        {
            ConfigurationManager configurationManager = GetConfigurationManager();
            var contextData = CaptureDsUtility.GetCurrentContextData();
            // Here jobId fills the argument slot where TransferBinary passes TransferBatchId, and
            // transferBatchId fills the slot where it passes BatchId. The same mapping is used by
            // the delete and folder methods below.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo commonInfo = new Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo(ActivityType.ImportExport, jobId, transferBatchId, CaptureContextData.Current.ActivityContext.NodeId, CaptureContextData.Current.ActivityContext.EmbeddedProcessCount, CaptureContextData.Current.ActivityContext.ActivityInstanceId,
                    userId, GlobalSettings.ServerName, new byte[0], string.Empty);
            commonInfo.ReportingDisabled = !GlobalSettings.GetReportingEnabled();
            using (ISdkService sdkService = DocumentServicesFactory.GetSdkDocumentService(contextData, commonInfo, configurationManager))
            {
                // The whole document description is handed to the SDK in one call, and the service
                // is disposed as soon as the import returns.
                sdkService.ImportDocument(docInfo);
            }
        }

        public void ForceDeleteDocumentOrFolder(string captureObjectId, bool isFolder, string transferBatchId, string jobId, string userId)
        {
            ConfigurationManager configurationManager = GetConfigurationManager();
            var contextData = CaptureDsUtility.GetCurrentContextData();
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo commonInfo = new Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo(ActivityType.ImportExport, jobId, transferBatchId, CaptureContextData.Current.ActivityContext.NodeId, CaptureContextData.Current.ActivityContext.EmbeddedProcessCount, CaptureContextData.Current.ActivityContext.ActivityInstanceId,
                userId, GlobalSettings.ServerName, new byte[0], string.Empty);
            commonInfo.ReportingDisabled = !GlobalSettings.GetReportingEnabled();
            using (ISdkService sdkService = DocumentServicesFactory.GetSdkDocumentService(contextData, commonInfo, configurationManager))
            {
                // Folders and documents go to separate SDK delete calls with the same two false
                // flags, chosen only by isFolder.
                if (isFolder)
                {
                    sdkService.DeleteFolder(captureObjectId, false, false);
                }
                else
                {
                    sdkService.DeleteDocument(captureObjectId, false, false);
                }
            }
        }

        public void TransferFolder(string userId, TransformationInformation folderInfo, string transferBatchId, string jobId)
        {
            ConfigurationManager configurationManager = GetConfigurationManager();
            var contextData = CaptureDsUtility.GetCurrentContextData();
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo commonInfo = new Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo(ActivityType.ImportExport, jobId, transferBatchId, CaptureContextData.Current.ActivityContext.NodeId, CaptureContextData.Current.ActivityContext.EmbeddedProcessCount, CaptureContextData.Current.ActivityContext.ActivityInstanceId,
                    userId, GlobalSettings.ServerName, new byte[0], string.Empty);
            commonInfo.ReportingDisabled = !GlobalSettings.GetReportingEnabled();
            using (ISdkService sdkService = DocumentServicesFactory.GetSdkDocumentService(contextData, commonInfo, configurationManager))
            {
                sdkService.ImportFolder(folderInfo);
            }
        }

        public object MergeDocument(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, ReportingData coreReportingData, string fromDocumentId, string toDocumentId, object changeContainer)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);

            BatchEditResults batchEditData = new BatchEditResults();
            // The thin-client scope is built from a CommonInfo that requires an authenticated
            // session and is named after this method. The merge overload runs inside the scope,
            // and the scope is disposed before the result is returned.
            using(var scopedTc = ScopedCaptureApi.CreateOrAttachThinClientService(PopulateCommonInfo(sessionId, coreCommonInfo, coreReportingData, requiresAuthenticatedSession: true), nameof(MergeDocument)))
            {
                // The empty BatchEditResults is passed in and replaced by the overload's return
                // value.
                batchEditData = MergeDocument(sessionId, coreCommonInfo, fromDocumentId, toDocumentId, changeContainer, batchEditData, scopedTc.ThinClientApi);
            }

            return batchEditData;
        }

        public object MergeDocument2(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, ReportingData reportingData, string sourceDocumentId, string destinationDocId, string parentFolderId, object changeContainer)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);

            BatchEditResults batchEditData = new BatchEditResults();
            using (ScopedCaptureApi scopedTc = ScopedCaptureApi.CreateOrAttachThinClientService(PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, requiresAuthenticatedSession: true), nameof(MergeDocument2)))
            {
                batchEditData = MergeDocument(sessionId, coreCommonInfo, sourceDocumentId, destinationDocId, changeContainer, batchEditData, scopedTc.ThinClientApi);
                // After the merge, the updates the client needs are gathered through the same
                // scoped API, so they reflect the merged state of the source, parent folder and
                // destination.
                batchEditData.Updates = GetPostBatchEditUpdates(sourceDocumentId, parentFolderId, destinationDocId, thinClient: scopedTc.ThinClientApi);
            }

            return batchEditData;
        }

        public object MergeDocuments(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, ReportingData coreReportingData, object documentIds, object changeContainer)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);

            BatchEditResults batchEditData = new BatchEditResults();
            using (ScopedCaptureApi scopedTc = ScopedCaptureApi.CreateOrAttachThinClientService(PopulateCommonInfo(sessionId, coreCommonInfo, coreReportingData, requiresAuthenticatedSession: true), nameof(MergeDocuments)))
            {
                StringCollection fromDocumentIds = new StringCollection();
                // With null documentIds, nothing is merged and an empty BatchEditResults is
                // returned. Otherwise documentIds must be an object[]; any other type throws
                // InvalidCastException, and a null element throws on ToString.
                if (documentIds != null)
                {
                    foreach (object documentId in (object[])documentIds)
                    {
                        string tempString = documentId.ToString();
                        fromDocumentIds.Add(tempString);
                    }

                    // The merge runs only after every id has been converted to a string, so a bad
                    // element stops the call before anything is merged.
                    batchEditData = MergeDocuments(sessionId, coreCommonInfo, coreReportingData, fromDocumentIds, changeContainer, batchEditData, scopedTc.ThinClientApi);
                }
            }
            return batchEditData;
        }

        public object MergeDocuments2(string sessionId, DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo, ReportingData reportingData, string sourceDocumentId, string parentFolderId, object documentIds, object changeContainer)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);

            BatchEditResults batchEditData = new BatchEditResults();
            using (ScopedCaptureApi scopedTc = ScopedCaptureApi.CreateOrAttachThinClientService(PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, requiresAuthenticatedSession: true), nameof(MergeDocuments2)))
            {
                // Here the raw documentIds object goes to the merge overload unchanged; the ids
                // are converted below only to choose the document for the updates.
                batchEditData = MergeDocuments(sessionId, coreCommonInfo, reportingData, documentIds, changeContainer, batchEditData, scopedTc.ThinClientApi);
                // The null-conditional cast makes null documentIds give null fromIds, and then
                // Updates stays as the merge left it. Any enumerable is accepted, and each element
                // is converted with ToString.
                var fromIds = ((System.Collections.IEnumerable)documentIds)?.Cast<object>().Select(x => x.ToString()).ToArray();
                if (fromIds != null && fromIds.Count() > 0)
                {
                    // The first merged id is passed in the destination position, so updates are
                    // gathered for the source, its parent folder and that first document.
                    batchEditData.Updates = GetPostBatchEditUpdates(sourceDocumentId, parentFolderId, fromIds[0], thinClient: scopedTc.ThinClientApi);
                }
            }

            return batchEditData;
        }

        public void MovePage(string sessionId, CaptureInfo captureInfo, string documentId, string destinationDocId, int pageIndex, int insertIndex)
        {
            ArgumentValidator.ValidateForNotNull("captureInfo", captureInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("destinationDocId", destinationDocId);

            DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = new DalsaTix.Core.Model.Capture.CommonInfo();
            // A blank core CommonInfo is combined with the byte form of the session user's id, so
            // the SDK call runs as that user and has no batch fields set.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo commonInfo = PopulateCommonInfo(coreCommonInfo, BinaryConverter.ConvertStringToByte(CaptureUtility.GetUserId(sessionId).Id));

            // MovePages takes a list, and this method always sends one page. The page at pageIndex
            // in documentId is inserted at insertIndex in destinationDocId.
            var pageIndexes = new List<int>();
            pageIndexes.Add(pageIndex);

            var contextData = CaptureDsUtility.GetCurrentContextData();
            var configurationManager = GetConfigurationManager();
            using (var sdkService = DocumentServicesFactory.GetSdkDocumentService(contextData, commonInfo, configurationManager))
            {
                sdkService.MovePages(documentId, destinationDocId, pageIndexes, insertIndex);
            }
        }

        /// <summary>
        /// Returns true when the batch was already recorded and false when it was added now.
        /// Failures other than a duplicate are logged and surface as a CannotAddBatch user
        /// exception.
        /// </summary>
        public bool SaveBatchInfoForUnload(short activityType, string batchId)
        {
            var duplicateEntry = false;
            // Only an in-process session can hold the live list object. Any other session mode, or
            // no HTTP context, uses a batch timeout worker task instead.
            if (HttpContext.Current != null && HttpContext.Current.Session != null && HttpContext.Current.Session.Mode == SessionStateMode.InProc)
            {
                // Each entry is (batchId, activityType, tenant code). A missing or wrongly typed
                // session value starts a new list.
                var batchList = (HttpContext.Current.Session["BatchIds"] as List<Tuple<string, short, string>>) ?? new List<Tuple<string, short, string>>();
                // Duplicates are matched on the batch id alone, so the same id with another
                // activity type or tenant is still treated as already recorded.
                if (batchList.Any(t => t.Item1 == batchId))
                {
                    duplicateEntry = true;
                }

                if (!duplicateEntry)
                {
                    batchList.Add(new Tuple<string, short, string>(batchId, activityType, GlobalSettings.GetTenantCode()));
                }

                // The list is written back even when nothing was added, so a newly created list is
                // stored in the session.
                HttpContext.Current.Session["BatchIds"] = batchList;
            }
            else
            {
                try
                {
                    // The worker task uses the configured batch timeout interval in minutes from
                    // the server entity settings.
                    AddBatchTimeoutWorkerTask(activityType, batchId, GlobalSettings.ServerSettings.ServerEntity.BatchTimeoutIntervalInMins);
                }
                catch (System.Exception ex)
                {
                    var userException = ex as UserException;
                    // ClientBatchIdAlreadyExists from the worker means the batch is already
                    // scheduled. It is reported as a duplicate instead of an error.
                    if (userException != null && userException.ErrorCode == ErrorCode.ClientBatchIdAlreadyExists)
                    {
                        duplicateEntry = true;
                    }

                    if (!duplicateEntry)
                    {
                        ExceptionHandler.LogException(ex);
                        throw ExceptionHandler.CreateUserException(ErrorCode.CannotAddBatch, null);
                    }
                }
            }
            return duplicateEntry;
        }

        public IList<Word> GetWordsMasked(string sessionId, string docId, int pageIndex, string wordsId)
        {
            var coreCommonInfo = new DalsaTix.Core.Model.Capture.CommonInfo();
            // The session id is used as the batch id when the context is built, with an empty byte
            // array, an empty string and -1 for the other context values.
            coreCommonInfo.BatchId = sessionId;

            using (var thinclientService = CaptureDsUtility.GetThinClientServices(CaptureDsUtility.BuildContextInfo(coreCommonInfo, new byte[0], "", -1)))
            {
                // The return inside the using block disposes the thin-client service right after
                // the masked words are fetched.
                return thinclientService.GetWordsMasked(docId, pageIndex, wordsId);
            }
        }

        public DalsaTix.Core.Model.Capture.DocumentImage GetImage(string sessionId, string imageId, int desiredWidth, int desiredHeight, string desiredFormat)
        {
            var coreCommonInfo = new DalsaTix.Core.Model.Capture.CommonInfo();
            coreCommonInfo.BatchId = sessionId;

            using (var documentService = CaptureDsUtility.GetThinClientServicesForImage(CaptureDsUtility.BuildContextInfo(coreCommonInfo, new byte[0], "", -1)))
            {
                var retImage = new DalsaTix.Core.Model.Capture.DocumentImage();
                string mimeType = string.Empty;
                byte[] result;
                // The masked image is read fully into memory, and mimeType is filled by the
                // service through the out parameter.
                using (System.IO.Stream stream = documentService.GetImageMasked(imageId, out mimeType, desiredWidth, desiredHeight, desiredFormat))
                {
                    // The array is sized from stream.Length, so the stream must report its length;
                    // on a stream that cannot seek, Length throws NotSupportedException.
                    result = new byte[stream.Length];
                    int total = 0, read;
                    // A loop is needed because Read may return fewer bytes than requested. If the
                    // stream ends early, the loop stops and the rest of the array keeps zero
                    // bytes.
                    while (total < result.Length && (read = stream.Read(result, total, result.Length - total)) > 0)
                    {
                        total += read;
                    }
                }

                retImage.Image = result;
                retImage.MimeType = mimeType;
                return retImage;
            }
        }

        public DalsaTix.Core.Model.Capture.DocumentImage GetThumbnail(string sessionId, string originalImageId, string thumbnailImageId, int desiredWidth, int desiredHeight, string desiredFormat)
        {
            var coreCommonInfo = new DalsaTix.Core.Model.Capture.CommonInfo();
            coreCommonInfo.BatchId = sessionId;

            using (var scopedTc = CaptureDsUtility.GetThinClientServicesForImage(CaptureDsUtility.BuildContextInfo(coreCommonInfo, new byte[0], "", -1)))
            {
                var retImage = new DalsaTix.Core.Model.Capture.DocumentImage();
                string mimeType = string.Empty;
                byte[] image;
                // Same full-read pattern as GetImage. The thumbnail is chosen by both the original
                // and the thumbnail image ids, and the size and format are passed to the service.
                using (var stream = scopedTc.GetThumbnailImageMasked(originalImageId, thumbnailImageId, out mimeType, desiredWidth, desiredHeight, desiredFormat))
                {
                    image = new byte[stream.Length];
                    int total = 0, read;
                    while (total < image.Length && (read = stream.Read(image, total, image.Length - total)) > 0)
                    {
                        total += read;
                    }
                }

                retImage.Image = image;
                retImage.MimeType = mimeType;
                return retImage;
            }
        }

        public DalsaTix.Core.Model.Capture.DocumentSourceFile GetDocumentSource(string batchId, string docId, string sourceFileId, bool download)
        {
            // One context is built from the batch id and serves both branches; docId is treated
            // differently in each.
            var info = Capture.CaptureDsUtility.BuildContextInfo(new DalsaTix.Core.Model.Capture.CommonInfo() { BatchId = batchId }, new byte[0], "", -1);

            // In the download branch, docId is encrypted with the batch id and must be decrypted
            // before the SDK lookup. The other branch passes docId to the thin client as given.
            if (download)
            {
                var decryptedDocId = SymmetricEncryptionHelper.DecryptWithBatchId(docId, batchId);

                using (var sdkServices = CaptureDsUtility.GetSdkDocumentServices(info))
                {
                    DalsaTix.Core.Model.Capture.DocumentSourceFile file = null;

                    // The last argument is the numeric value 1 cast to DocumentDataType; the null
                    // and false arguments are passed through as they are.
                    var documentFile = sdkServices.GetDocumentFileData(decryptedDocId, null, false, (DocumentDataType)1);
                    // A null result from the SDK makes the method return null rather than an empty
                    // file object.
                    if (documentFile != null)
                    {
                        file = new DalsaTix.Core.Model.Capture.DocumentSourceFile();
                        file.MimeType = documentFile.MimeType;
                        file.DisplayName = documentFile.DisplayName;
                        // The SDK stream is converted to a memory stream, so the returned file
                        // carries its own data.
                        file.SourceFile = CaptureDocumentProcessor.ConvertStreamToMemoryStream(documentFile.Stream);
                        file.FileName = documentFile.SourceFileName;
                    }

                    return file;
                }
            }
            else
            {
                using (var thinclientService = CaptureDsUtility.GetThinClientServices(info))
                {
                    // This branch fills only MimeType and SourceFile; DisplayName and FileName are
                    // left unset, unlike the download branch.
                    var binaryData = thinclientService.GetDocumentSourceFile(docId, sourceFileId);
                    return new DalsaTix.Core.Model.Capture.DocumentSourceFile()
                    {
                        MimeType = binaryData.MimeType,
                        SourceFile = CaptureDocumentProcessor.ConvertStreamToMemoryStream(binaryData.Data)
                    };
                }
            }
        }

        internal static List<Galtarix.CEBPM.ThinClient.DocumentServices.DocumentType> PopulateDocumentGroups(DocumentTypeGroupCollection documentGroupCategoryCollection)
        {
            // The list capacity is set to the input count because exactly one output entry is
            // produced per group, in input order.
            List<Galtarix.CEBPM.ThinClient.DocumentServices.DocumentType> docGroupCategoryInfo = new List<Galtarix.CEBPM.ThinClient.DocumentServices.DocumentType>(documentGroupCategoryCollection.Count);
            // Each entry's DocumentType, DocumentGroup and Category must be non-null, since their
            // members are read without checks.
            foreach (DalsaTix.Core.Model.Capture.DocumentTypeGroup x in documentGroupCategoryCollection)
            {
                // Type, group and category values are flattened into one SDK DocumentType. The
                // group version is copied, but the category has no version field here.
                Galtarix.CEBPM.ThinClient.DocumentServices.DocumentType z = new Galtarix.CEBPM.ThinClient.DocumentServices.DocumentType();
                //Document Type
                z.Id = x.DocumentType.Id;
                z.Name = x.DocumentType.Name;
                z.Version = x.DocumentType.Version;
                //Document Group
                z.GroupId = x.DocumentGroup.Id;
                z.GroupName = x.DocumentGroup.Name;
                z.GroupVersion = x.DocumentGroup.Version;
                //Document Category
                z.GroupCategoryId = x.Category.Id;
                z.GroupCategoryName = x.Category.Name;

                docGroupCategoryInfo.Add(z);
            }

            return docGroupCategoryInfo;
        }

        /// <summary>
        /// Get sdk handler for table interpolation
        /// </summary>
        /// <param name="rowIndex">The row index to rebuild table row interpolation cache</param>
        /// <param name="galtarixFieldIdentity">The field id</param>
        private static DocumentSdkHandler GetDocumentSdkHandlerForTableInterpolation(int rowIndex, FieldIdentity galtarixFieldIdentity, ScopedCaptureApi scopedTc)
        {
            // The before and after handlers share this list through their closures. BeforeChange
            // must run first to fill it, and the list is never cleared, so reusing the handler
            // adds to it the ids from every earlier change.
            List<int> existedRowIds = new List<int>();
            var sdkHandler = new DocumentSdkHandler();
            sdkHandler.BeforeChangeHandler = doc =>
            {
                // The table field is matched by id without regard to case. If the field is missing
                // or not a table, nothing is recorded and the after-handler finds nothing to
                // rebuild.
                var field = doc.Fields.FirstOrDefault(f => String.Equals(f.Id, galtarixFieldIdentity.FieldId, StringComparison.OrdinalIgnoreCase));
                if (field != null && field.Table != null)
                {
                    existedRowIds.AddRange(field.Table.Rows.Select(r => r.Id));
                }
                return;
            };

            sdkHandler.AfterChangeHandler = doc =>
            {
                IEnumerable<int> interpolatedRowIndexes = new List<int>();

                var field = doc.Fields.FirstOrDefault(f => String.Equals(f.Id, galtarixFieldIdentity.FieldId, StringComparison.OrdinalIgnoreCase));
                if (field != null && field.Table != null)
                {
                    ITable table = field.Table;
                    // Candidate rows are every index after the edited row. For example, rowIndex 1
                    // in a 5-row table gives indexes 2, 3 and 4. If the table has no more rows
                    // after rowIndex, the count is 0 and the range is empty. The range is also
                    // empty if rowIndex is greater than or equal to the row count.
                    interpolatedRowIndexes = Enumerable.Range(rowIndex + 1, Math.Max(0, table.Rows.Count - rowIndex - 1));

                    // Rows whose id existed before the change are kept rows and are removed below,
                    // so only rows added by the change remain. Example: ids [10, 11, 12] before
                    // and [10, 11, 20, 12] after with rowIndex 0 give candidates 1, 2 and 3; ids
                    // 11 and 12 existed, so only index 2 is rebuilt.
                    List<int> placeRowIds = new List<int>();
                    foreach (var index in interpolatedRowIndexes)
                    {
                        if (index < table.Rows.Count && existedRowIds.Contains(table.Rows[index].Id))
                        {
                            placeRowIds.Add(index);
                        }
                    }

                    if (placeRowIds.Count > 0)
                    {
                        interpolatedRowIndexes = interpolatedRowIndexes.Except(placeRowIds);
                    }
                }

                // The rules cache is rebuilt only when at least one new row follows the edited
                // row. scopedTc is captured by this closure, and its thin-client API is used only
                // when the after-change handler runs.
                if (interpolatedRowIndexes.Any())
                {
                    RebuildRulesCacheAfterRowAddRemove(doc, scopedTc.ThinClientApi, galtarixFieldIdentity, interpolatedRowIndexes.ToArray());
                }
                return;
            };
            return sdkHandler;
        }
    }
}
