#region Using Statements

using Agility.Common;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Jobs;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture.Pdf;
using DalsaTix.Core.Model.Factories;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

#endregion Using Statements

namespace Agility.Sdk.Services
{
    using Core = DalsaTix.Core;
    public partial class CaptureDocumentService : DefaultSdkServiceBehavior, ICaptureDocumentService
    {
        /// <summary>
        /// Deletes a Folder Extension.
        /// </summary>
        /// <param name="sessionId">The SessionId.</param>
        /// <param name="reportingData">The ReportingData.</param>
        /// <param name="folderId">The Folder Id.</param>
        /// <param name="name">The Folder Extension Name.</param>
        public void DeleteFolderExtension(string sessionId, Model.Capture.ReportingData reportingData, string folderId, string name)
        {
            // Every operation follows the same pattern: check the arguments, open a core channel
            // factory for this call only, convert SDK models to core models, forward the call, and
            // turn any exception into a fault.
            try
            {
                // Both identifiers are checked before a channel is opened, so a null or empty
                // value fails without contacting the core server.
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);

                // The factory is scoped with a using declaration, so it is disposed when the try
                // block exits, whether the call succeeds or throws.
                using var coreCaptureDocumentServiceChannel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();
                Core.Model.Interfaces.Services.ICaptureDocumentService coreConfigurationServiceChannel = coreCaptureDocumentServiceChannel.CreateChannel();
                // The core call always gets a reporting data object; when the client sends none,
                // an empty default instance is forwarded in place of null.
                Core.Model.Capture.ReportingData coreReportingData = new Core.Model.Capture.ReportingData();
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                coreConfigurationServiceChannel.DeleteFolderExtension(sessionId, coreReportingData, folderId, name);
            }
            catch (Exception ex)
            {
                // Any exception, including a validation failure from above, reaches the client as
                // a fault from the exception handler rather than as a raw exception.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Creates an Onlinelearning folder.
        /// </summary>
        /// <param name="sessionId">The client's Session Id.</param>
        /// <param name="maxSamples">The Maximum Samples.</param>
        /// <returns>The CreateOnlineLearningFolder.</returns>
        public string CreateOnlineLearningFolder(string sessionId, int maxSamples)
        {
            // The result is held outside the try block so that the fault conversion in the catch
            // covers only the core call.
            string createdFolder;

            try
            {
                // maxSamples is passed to the core server unchecked, so any range rules for it are
                // left to the core server.
                using var coreCaptureDocumentServiceChannel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();
                createdFolder = coreCaptureDocumentServiceChannel.CreateChannel().CreateOnlineLearningFolder(sessionId, maxSamples);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return createdFolder;
        }

        /// <summary>
        /// Gets variables specific to the job.
        /// </summary>
        /// <param name="sessionId">The client's session id.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="jobIdentity">Job Identity.</param>
        /// <returns>The Locked Items for the specified Job.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public LockedItemCollection GetJobVariableLockStatus(string sessionId, Model.Capture.ReportingData reportingData, JobIdentity jobIdentity)
        {
            try
            {
                // Only the job identity is required, because its conversion to the core model is
                // dereferenced below; a null reporting data value is allowed.
                Common.Validation.ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

                using var coreCaptureDocumentServiceChannel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();
                Core.Model.Interfaces.Services.ICaptureDocumentService coreConfigurationServiceChannel = coreCaptureDocumentServiceChannel.CreateChannel();
                LockedItemCollection jobVariables = new LockedItemCollection();
                Core.Model.Capture.ReportingData coreReportingData = new Core.Model.Capture.ReportingData();
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The final false asks the core server for the job's own variables only; the
                // hierarchy variant below makes the same call with true.
                Core.Model.Capture.LockedItemCollection coreJobVariables = coreConfigurationServiceChannel.GetJobVariableLockStatus(sessionId, coreReportingData, jobIdentity.ConvertToCoreModel(), false);
                // The SDK collection starts empty and is filled from the core result, so the
                // client always gets a collection object.
                jobVariables.ConvertFromCoreModel(coreJobVariables);
                return jobVariables;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets variables specific to the job and it's related documents.
        /// </summary>
        /// <param name="sessionId">The client's session id.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="jobIdentity">Job Identity.</param>
        /// <returns>The Locked Items for the specified Job.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public LockedItemCollection GetJobVariableLockStatusWithHierarchy(string sessionId, Model.Capture.ReportingData reportingData, JobIdentity jobIdentity)
        {
            try
            {
                // Only the job identity must be present; it is converted to the core model in the
                // call below.
                Common.Validation.ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

                using var coreCaptureDocumentServiceChannel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();
                Core.Model.Interfaces.Services.ICaptureDocumentService coreConfigurationServiceChannel = coreCaptureDocumentServiceChannel.CreateChannel();
                LockedItemCollection jobVariables = new LockedItemCollection();
                Core.Model.Capture.ReportingData coreReportingData = new Core.Model.Capture.ReportingData();
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The only difference from GetJobVariableLockStatus is this true flag, which asks
                // for the job's variables together with those of its related documents.
                Core.Model.Capture.LockedItemCollection coreJobVariables = coreConfigurationServiceChannel.GetJobVariableLockStatus(sessionId, coreReportingData, jobIdentity.ConvertToCoreModel(), true);
                jobVariables.ConvertFromCoreModel(coreJobVariables);
                return jobVariables;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Unlocks the specified item.
        /// </summary>
        /// <param name="sessionId">The client's session id.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="identity">Identity of the item to unlock.</param>
        public void ForceUnlockItem(string sessionId, Model.Capture.ReportingData reportingData, LockedItemIdentity identity)
        {
            try
            {
                // The identity must be present because it is converted before the reporting data
                // is looked at.
                Common.Validation.ArgumentValidator.ValidateForNotNull("identity", identity);

                using var coreCaptureDocumentServiceChannel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();
                Core.Model.Capture.ReportingData coreReportingData = new Core.Model.Capture.ReportingData();
                // The identity is converted before the channel is used, so a conversion failure
                // never reaches the core server.
                Core.Model.Capture.LockedItemIdentity coreItemIdentity = identity.ConvertToCoreModel();
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                coreCaptureDocumentServiceChannel.CreateChannel().ForceUnlockItem(sessionId, coreReportingData, coreItemIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Marks a document as finished.
        /// </summary>
        /// <param name="sessionId">The client's session Id.</param>
        /// <param name="reportingData">The ReportingData.</param>
        /// <param name="documentId">The Document Id.</param>
        public void MarkDocumentAsFinished(string sessionId, Model.Capture.ReportingData reportingData, string documentId)
        {
            try
            {
                // An empty document id is rejected here instead of being forwarded as a request
                // for no document.
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

                using var coreCaptureDocumentServiceChannel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();
                Core.Model.Capture.ReportingData coreReportingData = new Core.Model.Capture.ReportingData();
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                coreCaptureDocumentServiceChannel.CreateChannel().MarkDocumentAsFinished(sessionId, coreReportingData, documentId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Marks the documents of a folder as finished.
        /// </summary>
        /// <param name="sessionId">The client's session Id.</param>
        /// <param name="reportingData">The ReportingData.</param>
        /// <param name="folderId">The Folder Id.</param>
        public void MarkFolderDocumentsAsFinished(string sessionId, Model.Capture.ReportingData reportingData, string folderId)
        {
            try
            {
                // The folder id must be non-empty; the core server marks every document in that
                // folder as finished in one call.
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);

                using var coreCaptureDocumentServiceChannel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();
                Core.Model.Capture.ReportingData coreReportingData = new Core.Model.Capture.ReportingData();
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                coreCaptureDocumentServiceChannel.CreateChannel().MarkFolderDocumentsAsFinished(sessionId, coreReportingData, folderId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Searches a Fuzzy Database.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="databaseIdentity">The Database Identity.</param>
        /// <param name="query">The Query to search.</param>
        /// <param name="documentTypeIdentity">The DocumentTypeIdentity.</param>
        /// <returns>The SearchResult.</returns>
        public SearchResult SearchFuzzyDatabase(string sessionId, FuzzyDatabaseIdentity databaseIdentity, SearchQuery query, DocumentTypeIdentity documentTypeIdentity)
        {
            // The result is created before the try block, so a null core result still returns an
            // empty SearchResult to the client instead of null.
            var result = new SearchResult();
            try
            {
                // All three inputs must be present because each is converted to its core model
                // before the search.
                Common.Validation.ArgumentValidator.ValidateForNotNull("databaseIdentity", databaseIdentity);
                Common.Validation.ArgumentValidator.ValidateForNotNull("query", query);
                Common.Validation.ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);

                using var coreCaptureDocumentServiceChannel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();
                Core.Model.Interfaces.Services.ICaptureDocumentService coreConfigurationServiceChannel = coreCaptureDocumentServiceChannel.CreateChannel();
                var coreDatabaseIdentity = databaseIdentity.ConvertToCoreModel();
                var coreQuery = query.ConvertToCoreModel();
                var coreDocumentTypeIdentity = documentTypeIdentity.ConvertToCoreModel();

                var coreResult = coreConfigurationServiceChannel.SearchFuzzyDatabase(sessionId, coreDatabaseIdentity, coreQuery, coreDocumentTypeIdentity);
                // The result is filled only when the core server returns one; otherwise the empty
                // instance created above is returned.
                if (coreResult != null)
                {
                    result.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Creates a export zip file.
        /// </summary>
        /// <param name="sessionId">The security session id.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="fileLocation">Core server path location.</param>
        /// <param name="fileName">The full file path to the export zip file path or the file path from core if isIntegration server is false.</param>
        /// <returns>The full file path to the export zip file path.</returns>
        public string CreateExportZip(string sessionId, string folderId, string documentId, string fileLocation, string fileName)
        {
            // filePath stays null only if an exception is thrown, and in that case a fault is
            // raised instead of a return.
            string filePath = null;
            try
            {
                // When this is not an integration server, the export is written on the core side,
                // so multitenant on-premise deployments refuse the action.
                if (!ApplicationSettings.IntegrationServerMode && ApplicationSettings.IsOnPremiseMultitenantDeployment)
                {
                    throw ExceptionHandler.CreateUserException(Strings.GetString(StringName.CannotPerformActionInMultitenantDeployment));
                }

                // Azure hosting is refused on the same terms and with the same user message as
                // multitenant deployments, unless in integration server mode.
                if (!ApplicationSettings.IntegrationServerMode && ConfigSettings.IsAzure())
                {
                    throw ExceptionHandler.CreateUserException(Strings.GetString(StringName.CannotPerformActionInMultitenantDeployment));
                }

                // The mode is read once and passed to the core server, so the core call and the
                // branch below agree on where the zip ends up.
                var isIntegrationServer = ApplicationSettings.IntegrationServerMode;
                using var coreCaptureDocumentServiceChannel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();
                var coreExportZip = coreCaptureDocumentServiceChannel.CreateChannel().CreateExportZip(sessionId, folderId, documentId, fileLocation, fileName, isIntegrationServer);

                // In integration server mode the core server returns the zip bytes, and this
                // service writes them under fileLocation on its own file system.
                if (isIntegrationServer)
                {
                    // A unique path is requested so that an existing file with the same name is
                    // not reused; FileMode.Create would truncate it otherwise.
                    string fullFilePath = DalsaTix.Common.Utilities.FileAccessor.GetUniqueFullFilePath(fileLocation, coreExportZip.FilePath);
                    using (var fileStream = new FileStream(fullFilePath, FileMode.Create, FileAccess.Write))
                    {
                        // The whole byte array is written in one call, so the full archive is held
                        // in memory here.
                        fileStream.Write(coreExportZip.SourceFileAsBytes, 0, coreExportZip.SourceFileAsBytes.Length);
                    }

                    filePath = fullFilePath;
                }
                else
                {
                    // Otherwise the zip stays where the core server wrote it, and only its path is
                    // returned.
                    filePath = coreExportZip.FilePath;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return filePath;
        }

        /// <summary>
        /// Gets the Document Type Identities.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="classificationGroups">The Classification Groups.</param>
        /// <returns>The Document Type Identities.</returns>
        public DocumentTypeIdentityCollection GetDocumentTypeIdentities(string sessionId, ClassificationGroupIdentityCollection classificationGroups)
        {
            try
            {
                // Null is rejected, but an empty collection is forwarded to the core server as an
                // empty request.
                Common.Validation.ArgumentValidator.ValidateForNotNull("classificationGroups", classificationGroups);

                using var coreCaptureDocumentServiceChannel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();
                Core.Model.Interfaces.Services.ICaptureDocumentService coreConfigurationServiceChannel = coreCaptureDocumentServiceChannel.CreateChannel();
                // The core collection is created first and then filled by the conversion, because
                // the conversion writes into an existing target.
                var coreClassificationGroups = new Core.Model.Capture.ClassificationGroupIdentityCollection();

                classificationGroups.ConvertCollectionToCoreModel(coreClassificationGroups);

                var coreDocumentTypeIdentities = coreConfigurationServiceChannel.GetDocumentTypeIdentities(
                    sessionId,
                    coreClassificationGroups);
                var documentTypesIdentities = new DocumentTypeIdentityCollection();
                documentTypesIdentities.ConvertFromCoreModel(coreDocumentTypeIdentities);

                return documentTypesIdentities;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Stores the binary chunk.
        /// </summary>
        /// <param name="sessionId">Client's session id.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="chunkGroupId">The chunk group id. This is used to distingush different files.</param>
        /// <param name="chunkIndex">The chunk index.</param>
        /// <param name="data">The data.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="length">The length.</param>
        public void StoreBinaryChunk(string sessionId, Model.Capture.ReportingData reportingData, string chunkGroupId, int chunkIndex, byte[] data, int offset, int length)
        {
            try
            {
                // The group id is the key that ties a file's chunks together across
                // StoreBinaryChunk, MergeBinaryChunks, GetBinaryChunksCount and
                // DeleteBinaryChunks.
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("chunkGroupId", chunkGroupId);
                // Index 0 is allowed; only negative values are rejected.
                Common.Validation.ArgumentValidator.ValidateNumberForNegative("chunkIndex", chunkIndex);
                // An empty data array is rejected as well as null.
                Common.Validation.ArgumentValidator.ValidateListForNotNullOrEmpty("data", data);
                // Offset may be 0 and length must be at least 1; these checks do not test offset
                // plus length against data.Length.
                Common.Validation.ArgumentValidator.ValidateNumberForNegative("offset", offset);
                Common.Validation.ArgumentValidator.ValidateCountGreaterThanZero("length", length);

                using var coreCaptureDocumentServiceChannel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();
                // The buffer, offset and length are forwarded unchanged, so the core server
                // decides which slice of data is stored.
                coreCaptureDocumentServiceChannel.CreateChannel().StoreBinaryChunk(sessionId, chunkGroupId, chunkIndex, data, offset, length);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Merges the binary chunks.
        /// </summary>
        /// <param name="sessionId">client's session id.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="chunkGroupId">The chunk group id to merge.</param>
        /// <param name="mimeType">The mime type of the file.</param>
        /// <returns>The file path.</returns>
        public string MergeBinaryChunks(string sessionId, Model.Capture.ReportingData reportingData, string chunkGroupId, string mimeType)
        {
            try
            {
                // A MIME type is required because the merged file is produced from it and the
                // chunk group.
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("chunkGroupId", chunkGroupId);
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("mimeType", mimeType);

                using var coreCaptureDocumentServiceChannel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();
                // The path returned by the core server is passed back to the client unchanged.
                return coreCaptureDocumentServiceChannel.CreateChannel().MergeBinaryChunks(sessionId, chunkGroupId, mimeType);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes the binary chunks.
        /// </summary>
        /// <param name="sessionId">client's session id.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="chunkGroupId">The chunk group id to delete.</param>
        public void DeleteBinaryChunks(string sessionId, Model.Capture.ReportingData reportingData, string chunkGroupId)
        {
            try
            {
                // Deleting needs only the group id; the core server removes every chunk stored
                // under it.
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("chunkGroupId", chunkGroupId);

                using var coreCaptureDocumentServiceChannel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();
                coreCaptureDocumentServiceChannel.CreateChannel().DeleteBinaryChunks(sessionId, chunkGroupId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the binary chunks count.
        /// </summary>
        /// <param name="sessionId">client's session id.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="chunkGroupId">The chunk group id to get the count for.</param>
        /// <returns>The number of chunks that make up the chunk group.</returns>
        public int GetBinaryChunksCount(string sessionId, Model.Capture.ReportingData reportingData, string chunkGroupId)
        {
            try
            {
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("chunkGroupId", chunkGroupId);

                using var coreCaptureDocumentServiceChannel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();
                // A client can compare this count with the number of chunks it sent before it
                // calls MergeBinaryChunks.
                return coreCaptureDocumentServiceChannel.CreateChannel().GetBinaryChunksCount(sessionId, chunkGroupId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the actual image with the provided image (overwrites the original).
        /// </summary>
        /// <param name="sessionId">The client's session id.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document id of the image to replace.</param>
        /// <param name="data">The image's bytes.</param>
        /// <param name="binaryDataId">The PDF binary ID of the image to replace.</param>
        public void UpdateGeneratedPdf(string sessionId, Model.Capture.ReportingData reportingData, string documentId, byte[] data, string binaryDataId)
        {
            try
            {
                // Only the document id is checked here; data and binaryDataId go to the core
                // server as they are.
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

                using var coreCaptureDocumentServiceChannel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();
                Core.Model.Capture.ReportingData coreReportingData = new Core.Model.Capture.ReportingData();
                if (reportingData != null)
                {
                    coreReportingData = reportingData.ConvertToCoreModel();
                }

                // The core server replaces the stored PDF binary with the given bytes, so the
                // original content is not kept.
                coreCaptureDocumentServiceChannel.CreateChannel().UpdateGeneratedPdf(sessionId, coreReportingData, documentId, data, binaryDataId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds PDF bookmarks to a PDF document in the current job.
        /// </summary>
        /// <param name="sessionId">The client's session id.</param>
        /// <param name="documentId">ID of the document being bookmarked.</param>
        /// <param name="bookmarks">Bookmarks to apply.</param>
        /// <param name="target">Where the bookmarks should be added (0=PDF, 1=Folder XML).</param>
        /// <param name="options">Generation options.</param>
        public void AddPdfBookmarks(string sessionId, string documentId, Model.Capture.Pdf.PdfBookmarkCollection bookmarks, short target, Model.Capture.Pdf.PdfBookmarksOptions options)
        {
            try
            {
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                // The short target is widened to int and must be exactly the Pdf or XmlDocument
                // enum value; any other number is rejected before the core server is called.
                Common.Validation.ArgumentValidator.ValidateAgainstPossibleValues<int>("target", target, (int)PdfBookmarkTargetType.Pdf, (int)PdfBookmarkTargetType.XmlDocument);
                // options must be present because ClearExisting is read from it right below.
                Common.Validation.ArgumentValidator.ValidateForNotNull("options", options);

                // Without ClearExisting there is nothing to do for a null or empty collection, so
                // the method returns without contacting the core server.
                if (options.ClearExisting == false)
                {
                    if (bookmarks == null || bookmarks.Count == 0)
                    {
                        return;
                    }
                }

                // When ClearExisting is set, null bookmarks are forwarded as null, so existing
                // bookmarks can be cleared without adding new ones.
                Core.Model.Capture.Pdf.PdfBookmarkCollection coreBookmarks = null;
                if (bookmarks != null)
                {
                    // The core collection is created and then filled by the conversion, matching
                    // the other collection conversions.
                    coreBookmarks = new Core.Model.Capture.Pdf.PdfBookmarkCollection();
                    bookmarks.ConvertCollectionToCoreModel(coreBookmarks);
                }

                PdfBookmarksOptions coreOptions = options.ConvertToCoreModel();

                using var coreCaptureDocumentServiceChannel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();
                coreCaptureDocumentServiceChannel.CreateChannel().AddPdfBookmarks(sessionId, documentId, coreBookmarks, target, coreOptions);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    }
}
