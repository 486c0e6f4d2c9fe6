using DalsaTix.Common.Utilities;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Security;
using System.Security.Permissions;
using System.Data;
using System;
using System.IO;
using System.Collections.Generic;

namespace TaldeRo.Sdk
{
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.BusinessRules;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Capture.Annotations;
    using Agility.Sdk.Model.Capture.Formatting;
    using Agility.Sdk.Model.Capture.Pdf;
    using Agility.Sdk.Model.Capture.Validation;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Forms.Events;
    using Agility.Sdk.Model.Jobs;
    using Agility.Sdk.Model.Server;

    /// <summary>
    /// Thin client over the capture document service. Every public method has the same shape:
    /// assert an unrestricted permission set, build a channel factory from this instance's binding
    /// and endpoint behavior, create one channel, forward the arguments unchanged, then dispose the
    /// factory and revert the assertion. No argument is checked, copied or altered here, so nulls,
    /// empty collections and out-of-range indexes reach the service as given. Whatever the service
    /// returns or throws passes straight back to the caller.
    /// </summary>
    public class CaptureDocumentService
    {
        /// <summary>
        /// Assigned only in the constructors and only read afterwards, so every call on one
        /// instance uses the same binding. It stays null when the parameterless constructor is used
        /// and is then handed to the factory as null.
        /// </summary>
        private Binding binding;
        /// <summary>
        /// Null unless the three-argument constructor is used; it is passed to the factory exactly
        /// as stored on every call.
        /// </summary>
        private IEndpointBehavior endpointBehavior;

        /// <summary>
        /// Leaves both binding and endpointBehavior null; every call then asks the factory for a
        /// channel with null for both.
        /// </summary>
        public CaptureDocumentService()
        {
            // Called first in every constructor, before any field is set, so no instance exists
            // without this call having run. It runs again on each construction, not once per
            // process.
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// Sets only the binding; endpointBehavior stays null and reaches the factory as null.
        /// </summary>
        public CaptureDocumentService(Binding binding)
        {
            WcfUtilities.SetSecurityProtocol();
            // Stores the caller's reference, not a copy. Because a fresh factory is built from
            // this same object on each call, changes the caller makes to it between calls are seen
            // by later calls.
            this.binding = binding;
        }

        /// <summary>
        /// Fully configured form; both arguments are stored by reference and used unchanged for
        /// every call.
        /// </summary>
        public CaptureDocumentService(Binding binding, IEndpointBehavior endpointBehavior)
        {
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
            // With both fields set once here and never reassigned, concurrent calls on one
            // instance share no mutable state in this class; each call owns its own factory and
            // channel.
            this.endpointBehavior = endpointBehavior;
        }

        #region SDK API Methods      
        /// <summary>
        /// Runs a search query against a fuzzy database, identified by databaseIdentity and scoped
        /// by documentTypeIdentity. All three values are forwarded unchanged, and the SearchResult
        /// comes back as the service built it.
        /// </summary>
        [SecuritySafeCritical]
        public SearchResult SearchFuzzyDatabase(string sessionId,
                FuzzyDatabaseIdentity databaseIdentity,
                SearchQuery query, DocumentTypeIdentity documentTypeIdentity)
        {
            // The try opens before the Assert so the finally covers every step after it.
            // RevertAssert runs whether the service call returns, the call throws, or disposing
            // the factory throws.
            try
            {
                // Asserts full trust for this stack frame, so callers higher up the stack need
                // none of the permissions the WCF plumbing demands; a demand walking the stack
                // stops at this frame. Only one assertion can be active in a frame, so a second
                // Assert in this method before the revert would throw.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // A new factory is built on every call from this instance's binding and behavior,
                // so no connection or channel state is kept between calls. Disposing a
                // ChannelFactory closes it together with the channels it created, which is why the
                // channel from CreateChannel is not closed separately.
                using (var channelFactory = SdkServicesCommunicator
                    .CreateSdkCaptureDocumentServiceChannelFactory(binding,
                        endpointBehavior))
                {
                    // The result is computed first, then the factory is disposed, then the finally
                    // reverts the assertion, so disposal still runs under the assertion. If the
                    // call throws, disposal still runs on the way out, and an exception raised
                    // while disposing would surface in place of the call's own.
                    return channelFactory.CreateChannel().SearchFuzzyDatabase(sessionId,
                            databaseIdentity, query, documentTypeIdentity);
                }
            }
            finally
            {
                // Ends the assertion before control leaves the method, on both the normal and the
                // exceptional path, so nothing else run from this frame is covered by it.
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Validates a document.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <returns><c>true</c> if the document is valid; otherwise <c>false</c>.</returns>
        [SecuritySafeCritical]
        public bool ValidateDocument(string sessionId, string documentId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    // The boolean is the service's verdict as returned; nothing is cached, so each
                    // call asks the service again.
                    return channelFactory.CreateChannel().ValidateDocument(sessionId, documentId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Validates a folder.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <returns><c>true</c> if the folder is valid; otherwise <c>false</c>.</returns>
        [SecuritySafeCritical]
        public bool ValidateFolder(string sessionId, string folderId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().ValidateFolder(sessionId, folderId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Validates a hierarchy.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <returns><c>true</c> if the hierarchy is valid; otherwise <c>false</c>.</returns>
        [SecuritySafeCritical]
        public bool ValidateHierarchy(string sessionId, string folderId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().ValidateHierarchy(sessionId, folderId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Validates a document.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="documentTypeIdentity">The document type identifier.</param>
        /// <returns><c>true</c> if the document is valid; otherwise <c>false</c>.</returns>
        [SecuritySafeCritical]
        public bool ValidateDocumentWithType(string sessionId, string documentId, DocumentTypeIdentity documentTypeIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    // Same check as ValidateDocument, but against the type identity passed in
                    // rather than any type the service would look up for the document.
                    return channelFactory.CreateChannel().ValidateDocumentWithType(sessionId, documentId, documentTypeIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Validates a folder.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="folderTypeIdentity">The folder type identifier.</param>
        /// <returns><c>true</c> if the folder is valid; otherwise <c>false</c>.</returns>
        [SecuritySafeCritical]
        public bool ValidateFolderWithType(string sessionId, string folderId, FolderTypeIdentity folderTypeIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    // Validates against the supplied folder type identity; a null identity is
                    // forwarded without a check.
                    return channelFactory.CreateChannel().ValidateFolderWithType(sessionId, folderId, folderTypeIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Gets the document field values.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="fieldIdentities">The field identities.</param>
        /// <returns>The collection of <see cref="Agility.Sdk.Model.Capture.DocumentFieldValue" />.</returns>
        [SecuritySafeCritical]
        public DocumentFieldValueCollection GetDocumentFieldValues(string sessionId,
            ReportingData reportingData, string documentId, RuntimeFieldIdentityCollection fieldIdentities)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    // fieldIdentities goes out as given; an empty or null collection is not
                    // treated specially here.
                    return channelFactory.CreateChannel().GetDocumentFieldValues(sessionId,
                        reportingData, documentId, fieldIdentities);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Gets the document field value.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="fieldIdentity">The field identity.</param>
        /// <returns>The document field value.</returns>
        [SecuritySafeCritical]
        public DocumentFieldValue GetDocumentFieldValue(string sessionId,
            ReportingData reportingData, string documentId, RuntimeFieldIdentity fieldIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetDocumentFieldValue(sessionId,
                        reportingData, documentId, fieldIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Gets the folder field values.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="fieldIdentities">The field idenities.</param>
        /// <returns>The collection of <see cref="Agility.Sdk.Model.Capture.FolderFieldValue" />.</returns>
        [SecuritySafeCritical]
        public FolderFieldValueCollection GetFolderFieldValues(string sessionId,
            ReportingData reportingData, string folderId, RuntimeFieldIdentityCollection fieldIdentities)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetFolderFieldValues(sessionId,
                        reportingData, folderId, fieldIdentities);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Gets the folder field value.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="fieldIdentity">The field identity.</param>
        /// <returns>The folder field value.</returns>
        [SecuritySafeCritical]
        public FolderFieldValue GetFolderFieldValue(string sessionId,
            ReportingData reportingData, string folderId, RuntimeFieldIdentity fieldIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetFolderFieldValue(sessionId,
                        reportingData, folderId, fieldIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Get a folder.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <returns>The folder.</returns>
        [SecuritySafeCritical]
        public Folder GetFolder(string sessionId, ReportingData reportingData,
            string folderId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetFolder(sessionId, reportingData, folderId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Searches folders.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderSearchCriteria">The folder search criteria.</param>
        /// <returns>The list of folders that match the search criteria.</returns>
        [SecuritySafeCritical]
        public FolderCollection SearchFolders(string sessionId, ReportingData reportingData,
            FolderSearchCriteria folderSearchCriteria)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().SearchFolders(sessionId, reportingData, folderSearchCriteria);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates the document's field values.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="runtimeFields">The run-time fields.</param>
        [SecuritySafeCritical]
        public void UpdateDocumentFieldValues(string sessionId,
            ReportingData reportingData, string documentId,
            RuntimeFieldCollection runtimeFields)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    // Nothing is returned; success is only the absence of an exception, and a
                    // failure from the service surfaces as whatever the channel throws.
                    channelFactory.CreateChannel().UpdateDocumentFieldValues(sessionId,
                        reportingData, documentId, runtimeFields);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates the document's field value.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="runtimeField">The run-time field.</param>
        [SecuritySafeCritical]
        public void UpdateDocumentFieldValue(string sessionId,
            ReportingData reportingData, string documentId, RuntimeField runtimeField)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().UpdateDocumentFieldValue(sessionId, reportingData, documentId, runtimeField);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Sets the document status.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="documentStatus">The document status.</param>
        /// <param name="message">The message describing the status.</param>
        [SecuritySafeCritical]
        public void SetDocumentStatus(string sessionId,
            ReportingData reportingData, string documentId, short documentStatus,
            string message)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    // documentStatus is a raw short code passed through untouched; this method
                    // does not validate it.
                    channelFactory.CreateChannel().SetDocumentStatus(sessionId,
                        reportingData, documentId, documentStatus, message);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Sets the folder status.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="folderStatus">The folder status.</param>
        /// <param name="message">The message describing the status.</param>
        [SecuritySafeCritical]
        public void SetFolderStatus(string sessionId,
            ReportingData reportingData, string folderId, short folderStatus,
            string message)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().SetFolderStatus(sessionId,
                        reportingData, folderId, folderStatus, message);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Moves a document, possibly to a different folder.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="folderId">The destination folder identifier.</param>
        /// <param name="insertIndex">Index of Document in destination folder.</param>
        [SecuritySafeCritical]
        public void MoveDocument(string sessionId, ReportingData reportingData,
            string documentId, string folderId, int insertIndex)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    // insertIndex is not bounds-checked here; whether it is valid depends on the
                    // destination folder's contents at the service.
                    channelFactory.CreateChannel().MoveDocument(sessionId,
                        reportingData, documentId, folderId, insertIndex);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Moves the pages.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The id of source document that contains the pages being moved.</param>
        /// <param name="toDocumentId">The id of destination document.</param>
        /// <param name="pageIndexes">The indexes of the pages to be moved.</param>
        /// <param name="insertIndex">Index in the destination document where the pages should be moved.</param>
        [SecuritySafeCritical]
        public void MovePages(string sessionId, ReportingData reportingData,
            string documentId, string toDocumentId, PageIndexCollection pageIndexes,
            int insertIndex)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    // pageIndexes and insertIndex are forwarded untouched. This method does not
                    // sort, deduplicate or bound-check the indexes.
                    channelFactory.CreateChannel().MovePages(sessionId, reportingData,
                            documentId, toDocumentId, pageIndexes, insertIndex);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Rotates the specified pages.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageIndexes">The page indices.</param>
        /// <param name="rotationType">Type of the rotation.</param>
        [SecuritySafeCritical]
        public void RotatePages(string sessionId, ReportingData reportingData,
            string documentId, PageIndexCollection pageIndexes, short rotationType,
            bool preserveTextData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // rotationType is a raw short code; preserveTextData is sent alongside it with
                    // no check of how the two combine.
                    channelFactory.CreateChannel().RotatePages(sessionId, reportingData,
                            documentId, pageIndexes, rotationType, preserveTextData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Rotates the specified pages rendition.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageIndexes">The page indices.</param>
        /// <param name="rotationType">Type of the rotation.</param>
        /// <param name="renditionNumber">The rendition number.</param>
        [SecuritySafeCritical]
        public void RotatePagesRendition(string sessionId, ReportingData reportingData, string documentId, PageIndexCollection pageIndexes, short rotationType, short renditionNumber)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                    binding, endpointBehavior))
                {
                    // Rotates the pages of one rendition, chosen by renditionNumber; the number is
                    // not checked against existing renditions here.
                    channelFactory.CreateChannel().RotatePagesRendition(sessionId, reportingData, documentId, pageIndexes, rotationType, renditionNumber);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Fetches an image by image id at the requested width, height and format. The three
        /// desired values are passed as given, with no scaling or format check here.
        /// </summary>
        [SecuritySafeCritical]
        public DocumentImage GetImage(string sessionId, ReportingData reportingData,
            string imageId, int desiredWidth, int desiredHeight, string desiredFormat)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetImage(sessionId,
                        reportingData, imageId, desiredWidth, desiredHeight, desiredFormat);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Retrieves the stream of the image for the specified page.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="docId">The document identifier.</param>
        /// <param name="pageId">The page identifier.</param>
        /// <param name="desiredWidth">The desired width.</param>
        /// <param name="desiredHeight">The desired height.</param>
        /// <param name="desiredFormat">The desired format.</param>
        /// <returns>The stream of the image for the specified page.</returns>
        [SecuritySafeCritical]
        public Stream GetPageImage(string sessionId,
            string docId, string pageId, int desiredWidth, int desiredHeight,
            string desiredFormat)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // The returned stream is copied into memory before the factory is disposed, and
                    // the caller has to dispose the copy.
                    return DalsaTix.Core.Capture.CaptureDocumentProcessor.ConvertStreamToMemoryStream(channelFactory.CreateChannel().GetPageImage(sessionId,
                        docId, pageId, desiredWidth, desiredHeight, desiredFormat));
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Deletes the document.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="failOnError">if set to <c>true</c> [fail on error].</param>
        /// <returns>The deletion result.</returns>
        [SecuritySafeCritical]
        public DeletionResult DeleteDocument(string sessionId, string documentId,
            ReportingData reportingData, bool failOnError)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // failOnError is forwarded as given; the outcome comes back in the
                    // DeletionResult rather than being inspected here.
                    return channelFactory.CreateChannel().DeleteDocument(sessionId,
                            documentId, reportingData, failOnError);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the document.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="failOnError">if set to <c>true</c> [fail on error].</param>
        /// <param name="allowDeleteOnlineLearningDocument">if set to <c>true</c> an online learning document may be deleted.</param>
        /// <returns>The deletion result.</returns>
        [SecuritySafeCritical]
        public DeletionResult DeleteDocument2(string sessionId, string documentId,
            ReportingData reportingData, bool failOnError, bool allowDeleteOnlineLearningDocument)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // allowDeleteOnlineLearningDocument goes to a separate operation from
                    // DeleteDocument; leaving it false does not turn this into a call to
                    // DeleteDocument.
                    return channelFactory.CreateChannel().DeleteDocument2(sessionId,
                            documentId, reportingData, failOnError, allowDeleteOnlineLearningDocument);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the documents.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentIds">The document identifiers.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="ignoreError">if set to <c>true</c> then ignore error found.</param>
        /// <returns>The result of the deletion operation.</returns>
        [SecuritySafeCritical]
        public DeletionResult DeleteDocuments(string sessionId, StringCollection documentIds,
            ReportingData reportingData, bool ignoreError)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().DeleteDocuments(
                            sessionId, documentIds, reportingData, ignoreError);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the documents.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentIds">The document identifiers.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="ignoreError">if set to <c>true</c> then ignore error found.</param>
        /// <returns>The result of the deletion operation.</returns>
        [SecuritySafeCritical]
        public DeletionResult DeleteDocuments2(string sessionId, StringCollection documentIds,
            ReportingData reportingData, bool ignoreError, bool allowDeleteOnlineLearningDocument)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().DeleteDocuments2(
                            sessionId, documentIds, reportingData, ignoreError, allowDeleteOnlineLearningDocument);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Splits the document.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageIndex">The page index that will become the first page of the document created after the split.</param>
        /// <returns>The string.</returns>
        [SecuritySafeCritical]
        public string SplitDocument(string sessionId, ReportingData reportingData,
            string documentId, int pageIndex)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // pageIndex is not checked against the document's page count here.
                    return channelFactory.CreateChannel().SplitDocument(sessionId,
                        reportingData, documentId, pageIndex);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Sets the document's fields statuses.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="fieldsStatus">The fields statuses.</param>
        [SecuritySafeCritical]
        public void SetDocumentFieldsStatus(string sessionId,
            ReportingData reportingData, string documentId,
            FieldStatusCollection fieldsStatus)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().SetDocumentFieldsStatus(sessionId,
                        reportingData, documentId, fieldsStatus);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Sets the document's field status.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="fieldIdentity">The field identity.</param>
        /// <param name="documentFieldStatus">The document field status.</param>
        /// <param name="message">The message describing the status.</param>
        /// <param name="fieldValue">The field value.</param>
        [SecuritySafeCritical]
        public void SetDocumentFieldStatus(string sessionId,
            ReportingData reportingData,
            string documentId, RuntimeFieldIdentity fieldIdentity,
            short documentFieldStatus,
            string message, object fieldValue)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // fieldValue is typed as object, so whatever runtime type the caller passes
                    // has to be one the channel can serialize, or the call fails before it reaches
                    // the service.
                    channelFactory.CreateChannel().SetDocumentFieldStatus(sessionId,
                        reportingData, documentId, fieldIdentity, documentFieldStatus,
                        message, fieldValue);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Sets the folder's fields statuses.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="fieldsStatus">The fields statuses.</param>
        [SecuritySafeCritical]
        public void SetFolderFieldsStatus(string sessionId,
            ReportingData reportingData, string folderId,
            FieldStatusCollection fieldsStatus)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().SetFolderFieldsStatus(sessionId,
                        reportingData, folderId, fieldsStatus);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Sets the folder's field status.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="fieldIdentity">The field identity.</param>
        /// <param name="folderFieldStatus">The folder field status.</param>
        /// <param name="message">The message describing the status.</param>
        /// <param name="fieldValue">The field value.</param>
        [SecuritySafeCritical]
        public void SetFolderFieldStatus(string sessionId,
            ReportingData reportingData,
            string folderId, RuntimeFieldIdentity fieldIdentity,
            short folderFieldStatus,
            string message, object fieldValue)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // Same object-typed fieldValue as SetDocumentFieldStatus; the runtime type has
                    // to be serializable by the channel.
                    channelFactory.CreateChannel().SetFolderFieldStatus(sessionId,
                        reportingData, folderId, fieldIdentity, folderFieldStatus,
                        message, fieldValue);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Inserts the table row.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="tableFieldId">The table field identifier.</param>
        /// <param name="rowIndex">Index of the row.</param>
        [SecuritySafeCritical]
        public void InsertTableFieldRow(string sessionId, ReportingData reportingData,
            string documentId, string tableFieldId, int rowIndex)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().InsertTableFieldRow(sessionId,
                        reportingData, documentId, tableFieldId, rowIndex);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Inserts the table rows.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="tableFieldId">The table field identifier.</param>
        /// <param name="insertIndex">The insert index.</param>
        /// <param name="rowsNumber">The rows number.</param>
        [SecuritySafeCritical]
        public void InsertTableFieldRows(string sessionId,
            ReportingData reportingData, string documentId,
            string tableFieldId, int insertIndex, int rowsNumber)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // insertIndex and rowsNumber are sent as they are; zero or negative counts are
                    // not rejected here.
                    channelFactory.CreateChannel().InsertTableFieldRows(sessionId,
                        reportingData, documentId, tableFieldId,
                        insertIndex, rowsNumber);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Deletes the table row.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="tableFieldId">The table field identifier.</param>
        /// <param name="rowIndexes">The row indexes.</param>
        [SecuritySafeCritical]
        public void DeleteTableFieldRow(string sessionId,
            ReportingData reportingData, string documentId, string tableFieldId,
            RowIndexCollection rowIndexes)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // Despite the singular name, this takes a collection of row indexes and sends
                    // all of them in one call.
                    channelFactory.CreateChannel().DeleteTableFieldRow(sessionId,
                        reportingData, documentId, tableFieldId, rowIndexes);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Interpolates the table field.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="tableFieldId">The table field identifier.</param>
        /// <param name="selectedIndex">Index of the selected.</param>
        [SecuritySafeCritical]
        public void InterpolateTableField(string sessionId,
            ReportingData reportingData, string documentId, string tableFieldId,
            int selectedIndex)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // selectedIndex is forwarded unchanged to the interpolation operation.
                    channelFactory.CreateChannel().InterpolateTableField(sessionId,
                        reportingData, documentId, tableFieldId, selectedIndex);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Creates the folder.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="parentId">The parent identifier.</param>
        /// <param name="runtimeFields">The runtime fields.</param>
        /// <param name="insertIndex">Index of the insert.</param>
        /// <param name="folderTypeCategory">The category of folder type.</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        /// <returns>The unique identifier of the new folder.</returns>
        [SecuritySafeCritical]
        public string CreateFolder(string sessionId, ReportingData reportingData,
            string parentId, RuntimeFieldCollection runtimeFields, int insertIndex,
            CategoryIdentity folderTypeCategory, FolderTypeIdentity folderTypeIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // Both a category identity and a folder type identity are sent; this method
                    // does not resolve one from the other.
                    return channelFactory.CreateChannel().CreateFolder(sessionId,
                        reportingData, parentId, runtimeFields, insertIndex, folderTypeCategory,
                        folderTypeIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Rejects the pages.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageIndexes">The page indexes.</param>
        /// <param name="reason">The reason.</param>
        [SecurityCritical]
        public void RejectPages(string sessionId, string documentId,
            PageIndexCollection pageIndexes, string reason)
        {
            try
            {
                // Same assert-and-revert pattern as the safe-critical methods; the attribute
                // difference limits who may call this method, not what the call asserts.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().RejectPages(sessionId, documentId,
                        pageIndexes, reason);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Unrejects the pages.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageIndexes">The page indexes.</param>
        [SecurityCritical]
        public void UnrejectPages(string sessionId, string documentId,
            PageIndexCollection pageIndexes)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().UnrejectPages(sessionId,
                        documentId, pageIndexes);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Gets the rejected pages.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <returns>
        /// The rejected pages.
        /// </returns>
        [SecurityCritical]
        public RejectedPages GetRejectedPages(string sessionId,
            string documentId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetRejectedPages(sessionId,
                        documentId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Deletes the folder.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="failOnError">if set to <c>true</c> [fail on error].</param>
        /// <returns>The deletion result.</returns>
        [SecuritySafeCritical]
        public DeletionResult DeleteFolder(string sessionId,
            string folderId, ReportingData reportingData, bool failOnError)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // failOnError is forwarded as given; DeleteFolder2 is the variant that can
                    // also allow online learning folders.
                    return channelFactory.CreateChannel().DeleteFolder(sessionId,
                        folderId, reportingData, failOnError);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the folder.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="failOnError">if set to <c>true</c> [fail on error].</param>
        /// <param name="allowDeletingOnlineLearningFolders">if set to <c>true</c> online learning folders may be deleted.</param>
        /// <returns>The deletion result.</returns>
        [SecuritySafeCritical]
        public DeletionResult DeleteFolder2(string sessionId, string folderId,
            ReportingData reportingData, bool failOnError, bool allowDeletingOnlineLearningFolders)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().DeleteFolder2(sessionId,
                        folderId, reportingData, failOnError, allowDeletingOnlineLearningFolders);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Splits the folder.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public string SplitFolder(string sessionId, ReportingData reportingData,
            string folderId, int index)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // SplitFolder and SplitFolder2 take identical arguments but call different
                    // service operations, so swapping them changes behavior at the service.
                    return channelFactory.CreateChannel().SplitFolder(sessionId,
                        reportingData, folderId, index);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Splits the folder.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public string SplitFolder2(string sessionId, ReportingData reportingData,
            string folderId, int index)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // Same inputs as SplitFolder, sent to the SplitFolder2 operation.
                    return channelFactory.CreateChannel().SplitFolder2(sessionId,
                        reportingData, folderId, index);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Moves the folder.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The folder group identifier.</param>
        /// <param name="toFolderId">The folder identifier.</param>
        /// <param name="insertIndex">Index of the insert.</param>
        [SecuritySafeCritical]
        public void MoveFolder(string sessionId, ReportingData reportingData,
            string folderId, string toFolderId, int insertIndex)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // folderId is the folder being moved and toFolderId is its new parent;
                    // swapping them moves the wrong folder.
                    channelFactory.CreateChannel().MoveFolder(sessionId,
                            reportingData, folderId, toFolderId, insertIndex);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Updates the folder's field value.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="runtimeField">The runtime field.</param>
        [SecuritySafeCritical]
        public void UpdateFolderFieldValue(string sessionId,
            ReportingData reportingData, string folderId, RuntimeField runtimeField)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().UpdateFolderFieldValue(sessionId,
                        reportingData, folderId, runtimeField);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Updates the folder's field values.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="runtimeFields">The runtime fields.</param>
        [SecuritySafeCritical]
        public void UpdateFolderFieldValues(string sessionId,
            ReportingData reportingData, string folderId,
            RuntimeFieldCollection runtimeFields)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().UpdateFolderFieldValues(sessionId,
                        reportingData, folderId, runtimeFields);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Updates the pages.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="docId">The document identifier.</param>
        /// <param name="pageData2Collection">The page data2 collection.</param>
        [SecuritySafeCritical]
        public void UpdatePages(string sessionId,
            ReportingData reportingData, string docId,
            PageData2Collection pageData2Collection)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // The whole page data collection goes in one call.
                    channelFactory.CreateChannel().UpdatePages(sessionId, reportingData,
                        docId, pageData2Collection);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Creates the documents.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="parentId">The parent identifier.</param>
        /// <param name="runtimeFolderFields">The runtime folder fields.</param>
        /// <param name="folderTypeId">The folder type identifier.</param>
        /// <param name="documentData">The document data.</param>
        /// <returns>The document identity collection.</returns>
        [SecuritySafeCritical]
        public DocumentIdentityCollection CreateDocuments(string sessionId,
            ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFolderFields,
            string folderTypeId, DocumentDataInputCollection documentData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // CreateDocuments and CreateDocuments2 differ only in the type of
                    // documentData, and each reaches its own operation.
                    return channelFactory.CreateChannel().CreateDocuments(sessionId,
                        reportingData, parentId, runtimeFolderFields, folderTypeId,
                        documentData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Creates the documents.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="parentId">The parent identifier.</param>
        /// <param name="runtimeFolderFields">The runtime folder fields.</param>
        /// <param name="folderTypeId">The folder type identifier.</param>
        /// <param name="documentData">The document data.</param>
        /// <returns>The document identity collection.</returns>
        [SecuritySafeCritical]
        public DocumentIdentityCollection CreateDocuments2(string sessionId,
            ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFolderFields,
            string folderTypeId, DocumentDataInput2Collection documentData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().CreateDocuments2(sessionId,
                        reportingData, parentId, runtimeFolderFields, folderTypeId,
                        documentData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Create document with pages.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="parentId">The parent identifier.</param>
        /// <param name="runtimeFields">The runtime fields.</param>
        /// <param name="documentTypeId">The document type identifier.</param>
        /// <param name="folderTypeId">The folder type identifier.</param>
        /// <param name="pages">The pages.</param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public DocumentIdentity CreateDocumentWithPages(string sessionId,
            ReportingData reportingData, string parentId,
            RuntimeFieldCollection runtimeFields, string documentTypeId, string folderTypeId,
            PageDataCollection pages)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // The pages collection travels inside this one call together with the field
                    // values.
                    return channelFactory.CreateChannel().CreateDocumentWithPages(sessionId,
                        reportingData, parentId, runtimeFields, documentTypeId,
                        folderTypeId, pages);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Creates the document.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="parentId">The parent identifier.</param>
        /// <param name="runtimeFields">The runtime fields.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="insertIndex">Index of the insert.</param>
        /// <param name="documentTypeId">The document type identifier.</param>
        /// <param name="folderTypeId">The folder type identifier.</param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public DocumentIdentity CreateDocument(string sessionId,
            ReportingData reportingData, string parentId,
            RuntimeFieldCollection runtimeFields, string filePath, int insertIndex,
            string documentTypeId, string folderTypeId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // filePath is sent as a string only; this method never opens or reads the
                    // file, so the path is resolved wherever the service reads it.
                    return channelFactory.CreateChannel().CreateDocument(sessionId,
                        reportingData, parentId, runtimeFields, filePath, insertIndex,
                        documentTypeId, folderTypeId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Creates the document with run-time field properties.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="parentId">The parent identifier.</param>
        /// <param name="runtimeFields">The runtime fields.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="insertIndex">Index of the insert.</param>
        /// <param name="documentTypeId">The document type identifier.</param>
        /// <param name="folderTypeId">The folder type identifier.</param>
        /// <param name="runtimeFieldProperties">The runtime field properties.</param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public DocumentIdentity CreateDocument2(string sessionId,
            ReportingData reportingData, string parentId,
            RuntimeFieldCollection runtimeFields, string filePath, int insertIndex,
            string documentTypeId, string folderTypeId,
            FieldPropertiesCollection runtimeFieldProperties)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // Same as CreateDocument plus field properties; filePath is again sent as a
                    // string, not as file contents.
                    return channelFactory.CreateChannel().CreateDocument2(sessionId,
                        reportingData, parentId, runtimeFields, filePath, insertIndex,
                        documentTypeId, folderTypeId, runtimeFieldProperties);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Creates the page.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="runtimeFields">The runtime fields.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="insertIndex">Index of the insert.</param>
        [SecuritySafeCritical]
        public void CreatePage(string sessionId, ReportingData reportingData,
            string documentId, RuntimeFieldCollection runtimeFields,
            string filePath, int insertIndex)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // filePath is forwarded without being read here; CreatePageUsingStream is the
                    // variant that sends the bytes themselves.
                    channelFactory.CreateChannel().CreatePage(sessionId,
                        reportingData, documentId, runtimeFields, filePath, insertIndex);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Deletes the pages.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageIndexes">The page indexes.</param>
        [SecuritySafeCritical]
        public void DeletePages(string sessionId, ReportingData reportingData,
            string documentId, PageIndexCollection pageIndexes)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // pageIndexes is sent as given, with no sorting or duplicate removal.
                    channelFactory.CreateChannel().DeletePages(sessionId, reportingData,
                        documentId, pageIndexes);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Gets the source file.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <returns>
        /// The document source file.
        /// </returns>
        [SecuritySafeCritical]
        public DocumentSourceFile GetSourceFile(string sessionId, ReportingData reportingData,
            string documentId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetSourceFile(sessionId, reportingData,
                        documentId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the specified document by ID.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <returns>
        /// The document.
        /// </returns>
        [SecuritySafeCritical]
        public Document GetDocument(string sessionId, ReportingData reportingData,
            string documentId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetDocument(
                        sessionId, reportingData, documentId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Searches documents.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentSearchCriteria">The document search criteria.</param>
        /// <returns>
        /// The list of documents that match the search criteria.
        /// </returns>
        [SecuritySafeCritical]
        public DocumentCollection SearchDocuments(string sessionId, ReportingData reportingData,
            DocumentSearchCriteria documentSearchCriteria)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().SearchDocuments(sessionId,
                        reportingData, documentSearchCriteria);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Validates the document for review.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <returns>ReviewValidationResult.</returns>
        [SecuritySafeCritical]
        public ReviewValidationResult ValidateDocumentForReview(string sessionId,
            string documentId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().ValidateDocumentForReview(
                        sessionId, documentId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Validates the folder for review.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <returns>ReviewValidationResult.</returns>
        [SecuritySafeCritical]
        public ReviewValidationResult ValidateFolderForReview(string sessionId, string folderId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().ValidateFolderForReview(
                        sessionId, folderId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Validates the document for review.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="documentTypeIdentity">The document type identifier.</param>
        /// <returns>ReviewValidationResult.</returns>
        [SecuritySafeCritical]
        public ReviewValidationResult ValidateDocumentForReviewWithType(string sessionId,
            string documentId,
            DocumentTypeIdentity documentTypeIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().ValidateDocumentForReviewWithType(
                            sessionId, documentId, documentTypeIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Validates the folder for review.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="folderTypeIdentity">The folder type identifier.</param>
        /// <returns>ReviewValidationResult.</returns>
        [SecuritySafeCritical]
        public ReviewValidationResult ValidateFolderForReviewWithType(string sessionId,
            string folderId,
            FolderTypeIdentity folderTypeIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().ValidateFolderForReviewWithType(
                            sessionId, folderId, folderTypeIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Validates the document field.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentTypeId">The document type identifier.</param>
        /// <param name="field">The field.</param>
        /// <returns>The validation result.</returns>
        [SecuritySafeCritical]
        public ValidationResult ValidateDocumentField(
            string sessionId,
            string documentTypeId,
            RuntimeFieldValue field)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().ValidateDocumentField(
                            sessionId, documentTypeId, field);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Validates the document fields.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentTypeId">The document type identifier.</param>
        /// <param name="fields">The fields.</param>
        /// <returns>The collection of <see cref="Agility.Sdk.Model.Capture.Validation.ValidationResult" />.</returns>
        [SecuritySafeCritical]
        public ValidationResultCollection ValidateDocumentFields(
            string sessionId,
            string documentTypeId,
            RuntimeFieldValueCollection fields)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().ValidateDocumentFields(
                            sessionId, documentTypeId, fields);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Validates the folder field.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="folderTypeId">The folder type identifier.</param>
        /// <param name="field">The field.</param>
        /// <returns>The validation result.</returns>
        [SecuritySafeCritical]
        public ValidationResult ValidateFolderField(
            string sessionId,
            string folderTypeId,
            RuntimeFieldValue field)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().ValidateFolderField(
                            sessionId, folderTypeId, field);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Validates the folder fields.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="folderTypeId">The folder type identifier.</param>
        /// <param name="fields">The fields.</param>
        /// <returns>
        /// The collection of <see cref="Agility.Sdk.Model.Capture.Validation.ValidationResult" />.
        /// </returns>
        [SecuritySafeCritical]
        public ValidationResultCollection ValidateFolderFields(
            string sessionId,
            string folderTypeId,
            RuntimeFieldValueCollection fields)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().ValidateFolderFields(
                            sessionId, folderTypeId, fields);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Tests the field formatter.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="value">The value.</param>
        /// <param name="fieldFormatter">The field formatter.</param>
        /// <returns>The formatting result.</returns>
        [SecuritySafeCritical]
        public FormattingResult TestFieldFormatter(
            string sessionId,
            string value,
            FieldFormatter fieldFormatter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().TestFieldFormatter(
                            sessionId, value, fieldFormatter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Tests the field formatter.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="value">The value.</param>
        /// <param name="fieldFormatter">The field formatter.</param>
        /// <param name="ruleInputs">The rule inputs.</param>
        /// <returns>The formatting result.</returns>
        [SecuritySafeCritical]
        public FormattingResult TestFieldFormatter2(
            string sessionId,
            string value,
            FieldFormatter fieldFormatter,
            BusinessRuleInputCollection ruleInputs)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().TestFieldFormatter2(
                            sessionId, value, fieldFormatter, ruleInputs);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Tests the field validator.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="value">The value.</param>
        /// <param name="validator">The validator.</param>
        /// <returns>The field validation result.</returns>
        [SecuritySafeCritical]
        public ValidationResult TestFieldValidator(
            string sessionId,
            string value,
            Validator validator)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().TestFieldValidator(
                            sessionId, value, validator);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Tests the field validator 2.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="value">The value.</param>
        /// <param name="validatorIdentity">The validator identity.</param>
        /// <returns>The field validation result.</returns>
        [SecuritySafeCritical]
        public ValidationResult TestFieldValidator2(
            string sessionId,
            string value,
            ValidatorIdentity validatorIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().TestFieldValidator2(
                            sessionId, value, validatorIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Formats the field.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="value">The value.</param>
        /// <param name="formatterIdentity">The formatter identity.</param>
        /// <returns>The formatting result.</returns>
        [SecuritySafeCritical]
        public FormattingResult FormatField(
            string sessionId,
            string value,
            FormatterIdentity formatterIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().FormatField(
                            sessionId, value, formatterIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Formats the field.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="value">The value.</param>
        /// <param name="formatterIdentity">The formatter identity.</param>
        /// <param name="ruleInputs">The rule inputs.</param>
        /// <returns>The formatting result.</returns>
        [SecuritySafeCritical]
        public FormattingResult FormatField2(
            string sessionId,
            string value,
            FormatterIdentity formatterIdentity,
            BusinessRuleInputCollection ruleInputs)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().FormatField2(
                            sessionId, value, formatterIdentity, ruleInputs);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the document as file.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="fileLocation">The file location.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>The full path of the document file.</returns>
        [SecuritySafeCritical]
        public string GetDocumentAsFile(string sessionId, string documentId, string fileLocation,
            string fileName)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // fileLocation and fileName are strings passed to the service, and the
                    // returned path is its answer; no file is written by this method.
                    return channelFactory.CreateChannel().GetDocumentAsFile(sessionId,
                        documentId, fileLocation, fileName);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Gets the document as file.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="options">The options.</param>
        /// <returns>The full path of the document file.</returns>
        [SecuritySafeCritical]
        public string GetDocumentAsFile2(string sessionId, string documentId, DocumentAsFileOptions options)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // The options object replaces the separate location and name arguments of
                    // GetDocumentAsFile.
                    return channelFactory.CreateChannel().GetDocumentAsFile2(sessionId,
                        documentId, options);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Creates an Online Learning folder.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="maxSamples">The maximum number of samples used for Online Learning Samples folder.</param>
        /// <returns>Online Learning folder identifier.</returns>
        [SecuritySafeCritical]
        public string CreateOnlineLearningFolder(string sessionId, int maxSamples)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // maxSamples is not range-checked here; zero or negative values reach the
                    // service unchanged.
                    return channelFactory.CreateChannel().CreateOnlineLearningFolder(sessionId, maxSamples);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the documents in order.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="folderId">The identifier of Folder containing the Documents.</param>
        /// <param name="field1NameForSort">The primary Field Name used for sorting.</param>
        /// <param name="field2NameForSort">The secondary Field Name used for further sorting.</param>
        /// <param name="field3NameForSort">The leve 3 Field Name used for additional sorting.</param>
        /// <param name="ascending">The sort order - ascending or descending.</param>
        /// <returns>The document sort result.</returns>
        [SecuritySafeCritical]
        public DocumentSortResult GetDocumentsInOrder(string sessionId, string folderId,
            string field1NameForSort, string field2NameForSort, string field3NameForSort, bool ascending)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // Three sort keys but only one ascending flag is passed, so there is no
                    // per-key direction in this call.
                    return channelFactory.CreateChannel().GetDocumentsInOrder(
                        sessionId, folderId, field1NameForSort, field2NameForSort,
                        field3NameForSort, ascending);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Retrieves alternatives for document's field.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="fieldIdentity">The field identifier.</param>
        /// <param name="numberOfRowsToReturn">Number of rows to attempt to return.</param>
        /// <returns>Alternatives for the specified field.</returns>
        [SecuritySafeCritical]
        public FieldAlternativeCollection GetDocumentFieldAlternatives(string sessionId, string documentId,
            FieldIdentity fieldIdentity,
            int numberOfRowsToReturn)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // numberOfRowsToReturn is an upper request, not a promise; the collection may
                    // hold fewer entries.
                    return channelFactory.CreateChannel().GetDocumentFieldAlternatives(sessionId,
                        documentId, fieldIdentity, numberOfRowsToReturn);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Retrieves alternatives for document's field.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="fieldIdentity">The field identifier.</param>
        /// <param name="numberOfRowsToReturn">Number of rows to attempt to return.</param>
        /// <returns>Alternatives for the specified field.</returns>
        [SecuritySafeCritical]
        public FieldAlternative2Collection GetDocumentFieldAlternatives2(string sessionId, string documentId,
            FieldIdentity fieldIdentity,
            int numberOfRowsToReturn)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetDocumentFieldAlternatives2(sessionId,
                        documentId, fieldIdentity, numberOfRowsToReturn);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Saves the text extension.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="name">The name.</param>
        /// <param name="text">The text.</param>
        [SecuritySafeCritical]
        public void SaveTextExtension(string sessionId, ReportingData reportingData,
            string documentId, string name, string text)

        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                           SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                               binding, endpointBehavior))
                {
                    // Text is sent under the given name, and name and text are not checked for
                    // null or empty here.
                    channelFactory.CreateChannel().SaveTextExtension(sessionId, reportingData, documentId, name, text);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the text extension.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="name">The name.</param>
        /// <returns>The text.</returns>
        [SecuritySafeCritical]
        public string GetTextExtension(string sessionId, ReportingData reportingData,
            string documentId, string name)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                           SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                               binding, endpointBehavior))
                {

                    return channelFactory.CreateChannel().GetTextExtension(sessionId, reportingData, documentId, name);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the text extensions.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="names">The names.</param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public StringCollection GetTextExtensions(
            string sessionId, ReportingData reportingData,
            string documentId, string[] names)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                           SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                               binding, endpointBehavior))
                {
                    // names is a plain array while the result is a StringCollection, and the array
                    // goes out unchanged.
                    return channelFactory.CreateChannel().GetTextExtensions(sessionId,
                        reportingData, documentId, names);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Retrieves alternatives for document's fields.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="fields">The field identifiers.</param>
        /// <param name="numberOfRowsToReturn">Number of rows to attempt to return.</param>
        /// <returns>Alternatives for the specified fields.</returns>
        [SecuritySafeCritical]
        public FieldAlternativesCollection GetDocumentFieldsAlternatives(string sessionId, string documentId,
            FieldIdentityCollection fields,
            int numberOfRowsToReturn)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetDocumentFieldsAlternatives(sessionId,
                        documentId, fields, numberOfRowsToReturn);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Retrieves alternatives for document's fields.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="fields">The field identifiers.</param>
        /// <param name="numberOfRowsToReturn">Number of rows to attempt to return.</param>
        /// <returns>Alternatives for the specified fields.</returns>
        [SecuritySafeCritical]
        public FieldAlternatives2Collection GetDocumentFieldsAlternatives2(string sessionId, string documentId,
            FieldIdentityCollection fields,
            int numberOfRowsToReturn)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetDocumentFieldsAlternatives2(sessionId,
                        documentId, fields, numberOfRowsToReturn);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Creates the page using stream.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="runtimeFields">The runtime fields.</param>
        /// <param name="data">The data.</param>
        /// <param name="insertIndex">The page index position where created page must be inserted.</param>
        /// <param name="mimeType">The mime type.</param>
        [SecuritySafeCritical]
        public void CreatePageUsingStream(string sessionId, ReportingData reportingData, string documentId,
            RuntimeFieldCollection runtimeFields, byte[] data, int insertIndex,
            string mimeType)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // data travels whole in the message together with mimeType; insertIndex is not
                    // checked here.
                    channelFactory.CreateChannel().CreatePageUsingStream(sessionId, reportingData, documentId,
                                           runtimeFields, data, insertIndex, mimeType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Creates the page from snippet rectangle.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="runtimeFields">The runtime fields.</param>
        /// <param name="rectangleJson">The rectangle json.</param>
        /// <param name="insertIndex">The page index position where created page must be inserted.</param>
        [SecuritySafeCritical]
        public void CreatePageFromSnippetRectangle(
            string sessionId,
            ReportingData reportingData,
            string documentId,
            RuntimeFieldCollection runtimeFields,
            string rectangleJson,
            int insertIndex)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // rectangleJson is sent as an opaque string; this method does not parse or
                    // validate the JSON.
                    channelFactory.CreateChannel().CreatePageFromSnippetRectangle(sessionId, reportingData, documentId,
                                           runtimeFields, rectangleJson, insertIndex);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns a table field's value as a DataSet. The DataSet is what the channel
        /// deserialized; no column mapping or conversion happens here.
        /// </summary>
        [SecuritySafeCritical]
        public DataSet GetDocumentTableFieldValue(string sessionId,
            ReportingData reportingData,
            string documentId,
            TableFieldIdentity tableFieldIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetDocumentTableFieldValue(sessionId, reportingData, documentId,
                                           tableFieldIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Reads the lock status of the job's variables for the given job identity.
        /// </summary>
        [SecuritySafeCritical]
        public LockedItemCollection GetJobVariableLockStatus(
            string sessionId,
            ReportingData reportingData,
            JobIdentity jobIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetJobVariableLockStatus(sessionId, reportingData, jobIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Same inputs as GetJobVariableLockStatus but calls a separate service operation named for
        /// the hierarchy, so the two are not interchangeable.
        /// </summary>
        [SecuritySafeCritical]
        public LockedItemCollection GetJobVariableLockStatusWithHierarchy(
            string sessionId,
            ReportingData reportingData,
            JobIdentity jobIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetJobVariableLockStatusWithHierarchy(sessionId, reportingData, jobIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Forces an unlock of the item named by the identity. Nothing here checks who holds the
        /// lock before the request is sent.
        /// </summary>
        [SecuritySafeCritical]
        public void ForceUnlockItem(string sessionId, ReportingData reportingData, LockedItemIdentity identity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().ForceUnlockItem(sessionId, reportingData, identity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the document file as a stream for the given fileType string. The method never
        /// disposes the returned stream, so the caller owns it and has to dispose it.
        /// </summary>
        [SecuritySafeCritical]
        public Stream GetDocumentFile(string sessionId,
            ReportingData reportingData, string documentId,
            string fileType)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return DalsaTix.Core.Capture.CaptureDocumentProcessor.ConvertStreamToMemoryStream(channelFactory.CreateChannel().GetDocumentFile(sessionId, reportingData, documentId, fileType));
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Stream-returning variant that takes a DocumentFileOptions object instead of a fileType
        /// string; the caller owns and disposes the stream.
        /// </summary>
        [SecuritySafeCritical]
        public Stream GetDocumentFile2(string sessionId,
            ReportingData reportingData, string documentId,
            DocumentFileOptions documentFileOptions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return DalsaTix.Core.Capture.CaptureDocumentProcessor.ConvertStreamToMemoryStream(channelFactory.CreateChannel().GetDocumentFile2(sessionId, reportingData, documentId, 
                                           documentFileOptions));
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns a rendition file as a stream, selected by renditionName and fileType. It takes
        /// no ReportingData, unlike GetDocumentFile. The caller disposes the stream.
        /// </summary>
        [SecuritySafeCritical]
        public Stream GetDocumentRenditionsFile(string sessionId,
            string documentId,
            string renditionName, string fileType)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return DalsaTix.Core.Capture.CaptureDocumentProcessor.ConvertStreamToMemoryStream(channelFactory.CreateChannel().GetDocumentRenditionsFile(sessionId, documentId,
                                           renditionName, fileType));
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Changes a document's type. This is the only variant without ReportingData.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateDocumentType(string sessionId, string documentId,
           DocumentTypeIdentity documentTypeIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator
                    .CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().UpdateDocumentType(sessionId, documentId,
                            documentTypeIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Same change as UpdateDocumentType but also sends ReportingData; it goes to its own
        /// service operation.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateDocumentType2(string sessionId,
            ReportingData reportingData,
            string documentId,
            DocumentTypeIdentity documentTypeIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator
                    .CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().UpdateDocumentType2(sessionId,
                        reportingData, documentId, documentTypeIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds a classification group identity to the type change and goes to a third operation.
        /// Passing null for the group is not handled here.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateDocumentType3(string sessionId,
            ReportingData reportingData,
            string documentId,
            DocumentTypeIdentity documentTypeIdentity,
            ClassificationGroupIdentity classificationGroupIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator
                    .CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().UpdateDocumentType3(sessionId,
                        reportingData, documentId, documentTypeIdentity, classificationGroupIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Sets the document type together with a confidence level. The double is forwarded without
        /// a range check, so a value such as 1.5 or -0.2 reaches the service as it is.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateDocumentTypeWithConfidence(string sessionId,
            string documentId,
            DocumentTypeIdentity documentTypeIdentity,
            double confidenceLevel)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().UpdateDocumentTypeWithConfidence(sessionId,
                        documentId, documentTypeIdentity, confidenceLevel);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds a classificationConfident flag to the confidence update. The flag and the level are
        /// sent independently, and this method does not reconcile them.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateDocumentTypeWithConfidence2(string sessionId,
            string documentId,
            DocumentTypeIdentity documentTypeIdentity,
            double confidenceLevel,
            bool classificationConfident)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().UpdateDocumentTypeWithConfidence2(sessionId,
                        documentId, documentTypeIdentity, confidenceLevel, classificationConfident);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Same as the previous variant but also sends ReportingData.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateDocumentTypeWithConfidence3(string sessionId,
            ReportingData reportingData,
            string documentId,
            DocumentTypeIdentity documentTypeIdentity,
            double confidenceLevel,
            bool classificationConfident)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().UpdateDocumentTypeWithConfidence3(sessionId,
                        reportingData, documentId, documentTypeIdentity, confidenceLevel, classificationConfident);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The widest type-update variant: ReportingData, classification group, confidence level
        /// and flag. Each numbered variant calls its own operation, and none of them delegates to
        /// another.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateDocumentTypeWithConfidence4(string sessionId,
            ReportingData reportingData,
            string documentId,
            DocumentTypeIdentity documentTypeIdentity,
            ClassificationGroupIdentity classificationGroupIdentity,
            double confidenceLevel,
            bool classificationConfident)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().UpdateDocumentTypeWithConfidence4(sessionId,
                        reportingData, documentId, documentTypeIdentity, classificationGroupIdentity, confidenceLevel, classificationConfident);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Splits a document according to the supplied split descriptions and returns the
        /// identities of the resulting documents.
        /// </summary>
        [SecuritySafeCritical]
        public DocumentIdentityCollection SplitDocumentAndClassify(string sessionId, ReportingData reportingData, string documentId, SplitDocumentInfoCollection splitDocumentInfoCollection)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().SplitDocumentAndClassify(sessionId,
                        reportingData, documentId, splitDocumentInfoCollection);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Source comes before target. Swapping the two ids copies in the wrong direction and
        /// overwrites the source document's field values.
        /// </summary>
        [SecuritySafeCritical]
        public void CopyDocumentFieldValues(string sessionId, string sourceDocumentId, string targetDocumentId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().CopyDocumentFieldValues(sessionId,
                        sourceDocumentId, targetDocumentId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Merges the documents in the collection. Their order in the collection is sent unchanged,
        /// and duplicates or an empty list are not filtered here.
        /// </summary>
        [SecuritySafeCritical]
        public void MergeDocuments(string sessionId, StringCollection documentIds)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().MergeDocuments(sessionId, documentIds);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Rejects several documents with one reason string; ReportingData is passed after the ids,
        /// unlike most methods here.
        /// </summary>
        [SecuritySafeCritical]
        public void RejectDocuments(string sessionId, StringCollection documentIds,
            ReportingData reportingData, string reason)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().RejectDocuments(sessionId, documentIds,
                        reportingData, reason);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Reverses a rejection for the listed documents; the collection is forwarded as given.
        /// </summary>
        [SecuritySafeCritical]
        public void UnrejectDocuments(
            string sessionId,
            StringCollection documentIds,
            ReportingData reportingData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().UnrejectDocuments(sessionId, documentIds, reportingData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Marks the listed documents as processing-completed in one call; no ReportingData is
        /// sent.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateDocumentsProcessingCompleted(string sessionId, StringCollection documentIds)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().UpdateDocumentsProcessingCompleted(sessionId, documentIds);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Single-document rejection without ReportingData; RejectDocuments is the variant that
        /// carries it.
        /// </summary>
        [SecuritySafeCritical]
        public void RejectDocument(string sessionId, string documentId, string reason)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().RejectDocument(sessionId, documentId, reason);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Copies from one document to another, limited by field names and an options code, and
        /// returns the string the service produces.
        /// </summary>
        [SecuritySafeCritical]
        public string CopyDocument(string sessionId, string sourceDocumentId, string targetDocumentId, 
                StringCollection fieldNames, short copyDocumentOptions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // sourceDocumentId comes before targetDocumentId here as well. The fieldNames
                    // collection and the copyDocumentOptions code are forwarded without
                    // interpretation.
                    return channelFactory.CreateChannel().CopyDocument(sessionId,
                        sourceDocumentId, targetDocumentId, fieldNames, copyDocumentOptions);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Saves raw image bytes against a batch id with the given mime type. The whole array goes
        /// in one message, so its size counts against the binding's message limits.
        /// </summary>
        [SecuritySafeCritical]
        public PageImageData SavePageImage(string sessionId, string batchId, byte[] data, string mimeType)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().SavePageImage(sessionId, batchId, data, mimeType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Same as SavePageImage plus an initializeBatch flag; it goes to a separate operation.
        /// </summary>
        [SecuritySafeCritical]
        public PageImageData SavePageImage2(string sessionId, string batchId, byte[] data, string mimeType, bool initializeBatch)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().SavePageImage2(sessionId, batchId, data, mimeType, initializeBatch);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Validates the document fields.
        /// </summary>
        /// <param name="sessionId">The session identifier used to interact with the SDK.</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <param name="documentFields">The document fields to be validated.</param>
        /// <param name="documentSystemProperties">The system properties of the document to be validated.</param>
        /// <returns>FieldValidationResult2Collection.</returns>
        [SecuritySafeCritical]
        public FieldValidationResult2Collection ValidateAllDocumentFields(string sessionId, DocumentTypeIdentity documentTypeIdentity,
            RuntimeField2Collection documentFields, DocumentSystemProperties documentSystemProperties)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().ValidateAllDocumentFields(sessionId,
                        documentTypeIdentity, documentFields, documentSystemProperties);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Save page rendition.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageId">The page identifier.</param>
        /// <param name="renditionNumber">The rendition number.</param>
        /// <param name="mimeType">The mime type.</param>
        /// <param name="imageStream">The image stream.</param>
        [SecuritySafeCritical]
        public void SavePageRendition(string sessionId, string documentId, string pageId, short renditionNumber,
            string mimeType, byte[] imageStream)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // imageStream is a byte array, not a Stream, so the whole image is held in
                    // memory and sent in one message.
                    channelFactory.CreateChannel().SavePageRendition(sessionId, documentId, pageId, renditionNumber,
                                                mimeType, imageStream);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get page rendition.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageId">The page identifier.</param>
        /// <param name="renditionNumber">The rendition number.</param>
        /// <returns>Byte array.</returns>
        [SecuritySafeCritical]
        public byte[] GetPageRendition(string sessionId, string documentId, string pageId, short renditionNumber)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // Returns the rendition bytes as a single array, held fully in memory on
                    // return.
                    return channelFactory.CreateChannel().GetPageRendition(sessionId, documentId, pageId, renditionNumber);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Sets the page source image from the specified rendition.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageId">The page identifier.</param>
        /// <param name="renditionNumber">The rendition number.</param>
        [SecuritySafeCritical]
        public void SetPageSourceImageFromRendition(string sessionId, string documentId, 
            string pageId, short renditionNumber)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // The page and rendition are named by id and number; no check here that the
                    // rendition exists first.
                    channelFactory.CreateChannel().SetPageSourceImageFromRendition(sessionId, documentId,
                                           pageId, renditionNumber);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Delete page rendition.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageId">The page identifier.</param>
        /// <param name="renditionNumber">The rendition number.</param>
        [SecuritySafeCritical]
        public void DeletePageRendition(string sessionId, string documentId, string pageId, short renditionNumber)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().DeletePageRendition(sessionId, documentId, pageId, renditionNumber);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds mask with the specified color to the area of the document page occupied by 
        /// or in the vicinity of the indicated field.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="color">The color.</param>
        /// <returns>True if mask was successfully added.</returns>
        [SecuritySafeCritical]
        public bool AddPageMaskForField(string sessionId, string documentId,
            int pageIndex, string fieldName, int color)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // color is an int forwarded as given; this method does not interpret it.
                    return (channelFactory.CreateChannel().AddPageMaskForField(sessionId,
                        documentId, pageIndex, fieldName, color));
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Creates mask at the specifie location on the document page with the desired color.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="left">Coordinate of the left side of the mask.</param>
        /// <param name="top">Coordinate of the top side of the mask.</param>
        /// <param name="right">Coordinate of the right side of the mask.</param>
        /// <param name="bottom">Coordinate of the bottom side of the mask.</param>
        /// <param name="color">The color.</param>
        /// <returns>True if mask was successfully added.</returns>
        [SecuritySafeCritical]
        public bool AddPageMaskForRegion(string sessionId, string documentId,
            int pageIndex, int left, int top, int right, int bottom, int color)
        {
            // Coordinates are edges, not a size: left and right run across the page, top and
            // bottom run down it. A box from 10 to 110 across and 20 to 70 down is passed as left
            // 10, top 20, right 110, bottom 70.
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return (channelFactory.CreateChannel().AddPageMaskForRegion(sessionId, documentId,
                            pageIndex, left, top, right, bottom, color));
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Removes the masks present on the page at the indicated area where top left corner is defined by (left,top) and bottom right - by (right,bottom).
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="left">Coordinate of the left side of the area where to search for masks.</param>
        /// <param name="top">Coordinate of the top side of the area where to search for masks.</param>
        /// <param name="right">Coordinate of the right side of the area where to search for masks.</param>
        /// <param name="bottom">Coordinate of the bottom side of the area where to search for masks.</param>
        /// <returns>The number of masks removed.</returns>
        [SecuritySafeCritical]
        public int RemovePageMasks(string sessionId, string documentId, int pageIndex,
            int left, int top, int right, int bottom)
        {
            // Same edge order as AddPageMaskForRegion: left, top, right, bottom. Masks are
            // searched for inside that area, and the count of masks removed is returned.
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return (channelFactory.CreateChannel().RemovePageMasks(sessionId,
                        documentId, pageIndex, left, top, right, bottom));
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Removes all of the masks present on the page.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageIndex">Index of the page.</param>
        /// <returns>True if masks, if any present, were successfully removed.</returns>
        [SecuritySafeCritical]
        public bool RemoveAllPageMasks(string sessionId, string documentId, int pageIndex)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // The boolean is the service's answer; the doc comment reads it as true when
                    // nothing was present to remove as well.
                    return (channelFactory.CreateChannel().RemoveAllPageMasks(sessionId,
                        documentId, pageIndex));
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets all of the masked words on the page.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageIndex">Index of the page.</param>
        /// <returns>WordCollection.</returns>
        [SecuritySafeCritical]
        public WordCollection GetAllMaskedWords(string sessionId, string documentId, int pageIndex)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return (channelFactory.CreateChannel().GetAllMaskedWords(sessionId, documentId, pageIndex));
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets all of the page masks present on the page.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageIndex">Index of the page.</param>
        /// <returns>PageMaskCollection.</returns>
        [SecuritySafeCritical]
        public PageMaskCollection GetAllPageMasks(string sessionId, string documentId, int pageIndex)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return (channelFactory.CreateChannel().GetAllPageMasks(sessionId, documentId, pageIndex));
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Determines whether page rendition defined.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageId">The page identifier.</param>
        /// <param name="renditionNumber">The rendition number.</param>
        /// <returns><c>true</c> if page rendition defined; otherwise, <c>false</c>.</returns>
        [SecuritySafeCritical]
        public bool IsPageRenditionDefined(string sessionId, string documentId, string pageId, short renditionNumber)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // A read-only check that can be made before GetPageRendition or
                    // SetPageSourceImageFromRendition.
                    return channelFactory.CreateChannel().IsPageRenditionDefined(sessionId, documentId, pageId, renditionNumber);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets document type image.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns>Byte Array of the image.</returns>
        [SecuritySafeCritical]
        public byte[] GetDocumentTypeImage(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return (channelFactory.CreateChannel().GetDocumentTypeImage(sessionId, documentTypeIdentity));
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets list of properties for the document fields.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="fields">The fields.</param>
        /// <returns>Properties</returns>
        [SecuritySafeCritical]
        public RuntimeField2Collection GetDocumentFieldsProperties(string sessionId, string documentId, RuntimeFieldIdentityCollection fields)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return (channelFactory.CreateChannel().GetDocumentFieldsProperties(sessionId, documentId, fields));
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the page rendition image summary.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageId">The page identifier.</param>
        /// <param name="renditionNumber">The rendition number.</param>
        /// <returns>The image summary.</returns>
        [SecuritySafeCritical]
        public ImageSummary GetPageRenditionImageSummary(string sessionId,
            string documentId, string pageId, short renditionNumber)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // renditionNumber is forwarded without a check that it is defined for the
                    // page.
                    return (channelFactory.CreateChannel().GetPageRenditionImageSummary(sessionId, documentId, pageId, 
                                                    renditionNumber));
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the summary of the specified page.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageId">The page identifier.</param>
        /// <returns>The summary of the specified page.</returns>
        [SecuritySafeCritical]
        public PageSummary GetPageSummary(string sessionId, string documentId, string pageId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return (channelFactory.CreateChannel().GetPageSummary(sessionId, documentId, pageId));
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Copies the document with its pages.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="insertIndex">The position in the document's parent folder where the newly created document must be copied.</param>
        /// <returns>The identifier of the new document.</returns>
        [SecuritySafeCritical]
        public string CopyDocumentWithPages(string sessionId, string documentId, int insertIndex)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // insertIndex places the copy in the source document's parent folder and is
                    // not bounds-checked here.
                    return channelFactory.CreateChannel().CopyDocumentWithPages(
                                        sessionId, documentId, insertIndex);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the document field property values.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data used for tracking changes.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="fieldProperties">List of field names and comma-separated property names.</param>
        /// <returns>Field properties collection.</returns>
        [SecuritySafeCritical]
        public FieldPropertiesCollection GetDocumentFieldPropertyValues(string sessionId,
            ReportingData reportingData, string documentId, FieldPropertiesIdentityCollection fieldProperties)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // fieldProperties pairs field names with comma-separated property names; the
                    // string is not split or checked here.
                    return channelFactory.CreateChannel().GetDocumentFieldPropertyValues(sessionId,
                                                reportingData, documentId, fieldProperties);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates the field property values.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data used for tracking changes.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="fieldProperties">The collection of field property values.</param>
        [SecuritySafeCritical]
        public void UpdateDocumentFieldPropertyValues(string sessionId, ReportingData reportingData,
            string documentId, FieldPropertiesCollection fieldProperties)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().UpdateDocumentFieldPropertyValues(sessionId,
                                                reportingData, documentId, fieldProperties);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates the words on a particular page of the document.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data used for tracking changes.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageId">The page identifier.</param>
        /// <param name="wordUpdates">The collection of words updates with page index and new word value.</param>
        [SecuritySafeCritical]
        public void UpdateWords(string sessionId, ReportingData reportingData, string documentId,
            string pageId, WordUpdateCollection wordUpdates)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // The word updates go to a single page named by pageId.
                    channelFactory.CreateChannel().UpdateWords(sessionId,
                                                reportingData, documentId, pageId, wordUpdates);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the collection of words in a rectangular region.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="words">The collection of words.</param>
        /// <param name="top">The top inner bound of the region.</param>
        /// <param name="left">The left inner bound of the region.</param>
        /// <param name="height">The height of the region.</param>
        /// <param name="width">The width of the region.</param>
        /// <returns>Collection of words in the region.</returns>
        [SecuritySafeCritical]
        public WordCollection GetWordsInRectangle(string sessionId,
            WordCollection words, int top, int left, int height, int width)
        {
            // Unlike the mask methods, this takes top and left first and then a height and width
            // instead of far edges. The box running 10 to 110 across and 20 to 70 down becomes top
            // 20, left 10, height 50, width 100.
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // No document id is passed; the service works only on the words the caller
                    // supplies, so the caller has to fetch the page's words first.
                    return channelFactory.CreateChannel().GetWordsInRectangle(sessionId,
                                                words, top, left, height, width);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// This method will get the annotation data
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document id.</param>
        /// <returns>Collection of annotations</returns>
        [SecuritySafeCritical]
        public AnnotationDataCollection GetAnnotations(string sessionId, string documentId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetAnnotations(sessionId, documentId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Second annotation operation with the same inputs as GetAnnotations; the two are separate
        /// service calls.
        /// </summary>
        [SecuritySafeCritical]
        public AnnotationDataCollection GetAnnotations2(string sessionId, string documentId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetAnnotations2(sessionId, documentId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the document extension stored under the given name.
        /// </summary>
        [SecuritySafeCritical]
        public void DeleteExtension(string sessionId, ReportingData reportingData, string documentId, string name)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                    binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().DeleteExtension(sessionId, reportingData, documentId, name);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Stores binary data with its mime type under a name on the document. The whole array goes
        /// in one message.
        /// </summary>
        [SecuritySafeCritical]
        public void SaveBinaryExtension(string sessionId, ReportingData reportingData, string documentId,
            string name, string mimeType, byte[] data)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().SaveBinaryExtension(sessionId, reportingData, documentId, name,
                                               mimeType, data);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Reads back a document's binary extension by name.
        /// </summary>
        [SecuritySafeCritical]
        public BinaryData GetBinaryExtension(string sessionId, ReportingData reportingData,
            string documentId, string name)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetBinaryExtension(sessionId, reportingData, documentId, name);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Page-level counterpart of SaveBinaryExtension, keyed by both document id and page id.
        /// </summary>
        [SecuritySafeCritical]
        public void SavePageBinaryExtension(string sessionId, ReportingData reportingData, string documentId,
            string pageId, string name, string mimeType, byte[] data)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().SavePageBinaryExtension(sessionId, reportingData, documentId,
                                               pageId, name, mimeType, data);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Reads a page's binary extension by document id, page id and name.
        /// </summary>
        [SecuritySafeCritical]
        public BinaryData GetPageBinaryExtension(string sessionId, ReportingData reportingData,
            string documentId, string pageId, string name)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetPageBinaryExtension(sessionId, reportingData, documentId,
                                              pageId, name);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Stores text under a name on one page of the document.
        /// </summary>
        [SecuritySafeCritical]
        public void SavePageTextExtension(string sessionId, ReportingData reportingData, string documentId,
            string pageId, string name, string text)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().SavePageTextExtension(sessionId, reportingData, documentId, pageId,
                                                name, text);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Reads a page's text extension by name.
        /// </summary>
        [SecuritySafeCritical]
        public string GetPageTextExtension(string sessionId, ReportingData reportingData,
           string documentId, string pageId, string name)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetPageTextExtension(sessionId,
                        reportingData, documentId, pageId, name);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Reads several page text extensions in one call; the names array is forwarded unchanged.
        /// </summary>
        [SecuritySafeCritical]
        public StringCollection GetPageTextExtensions(string sessionId, ReportingData reportingData,
            string documentId, string pageId, string[] names)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetPageTextExtensions(sessionId,
                        reportingData, documentId, pageId, names);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Reads the requested page properties for the document in one call.
        /// </summary>
        [SecuritySafeCritical]
        public PagePropertiesCollection GetPagePropertyValues(string sessionId,
            string documentId, PagePropertiesIdentityCollection pagePropertyIdentityValues)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetPagePropertyValues(sessionId, documentId,
                                               pagePropertyIdentityValues);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the page extension.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="pageId">The page id.</param>
        /// <param name="extensionName">Name of the extension.</param>
        [SecuritySafeCritical]
        public void DeletePageExtension(string sessionId, ReportingData reportingData,
            string documentId, string pageId, string extensionName)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().DeletePageExtension(sessionId,
                        reportingData, documentId, pageId, extensionName);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Saves the folder binary extension.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="name">The name.</param>
        /// <param name="mimeType">Type of the MIME.</param>
        /// <param name="data">The data.</param>
        [SecuritySafeCritical]
        public void SaveFolderBinaryExtension(string sessionId,
            ReportingData reportingData, string folderId, string name, string mimeType, byte[] data)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // Folder-level binary extension; the whole data array is sent in one message.
                    channelFactory.CreateChannel().SaveFolderBinaryExtension(sessionId,
                        reportingData, folderId, name, mimeType, data);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the folder binary extension.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="name">The name.</param>
        [SecuritySafeCritical]
        public BinaryData GetFolderBinaryExtension(string sessionId,
            ReportingData reportingData, string folderId, string name)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetFolderBinaryExtension(sessionId,
                        reportingData, folderId, name);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Saves the folder text extension.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="name">The name.</param>
        /// <param name="text">The text.</param>
        [SecuritySafeCritical]
        public void SaveFolderTextExtension(string sessionId,
            ReportingData reportingData, string folderId, string name, string text)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().SaveFolderTextExtension(sessionId,
                        reportingData, folderId, name, text);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the folder text extension.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="name">The name.</param>
        [SecuritySafeCritical]
        public string GetFolderTextExtension(string sessionId, 
            ReportingData reportingData, string folderId, string name)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetFolderTextExtension(sessionId,
                        reportingData, folderId, name);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the folder extension.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="name">The name.</param>
        [SecuritySafeCritical]
        public void DeleteFolderExtension(string sessionId,
            ReportingData reportingData, string folderId, string name)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().DeleteFolderExtension(sessionId,
                        reportingData, folderId, name);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Replaces the document's source file with the supplied one.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateSourceFile(string sessionId, ReportingData reportingData, string documentId, DocumentSourceFile sourceFile)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().UpdateSourceFile(sessionId,
                        reportingData, documentId, sourceFile);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Removes the document's source file.
        /// </summary>
        [SecuritySafeCritical]
        public void DeleteSourceFile(string sessionId, ReportingData reportingData, string documentId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().DeleteSourceFile(sessionId, reportingData, documentId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Runs the validations for a collection of fields of a folder.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="folderId">The Folder identifier of a Folder whose data shall be validated.</param>
        /// <param name="runtimeFields">The run-time fields.</param>
        /// <returns>FieldValidationResult2Collection.</returns>
        [SecuritySafeCritical]
        public FieldValidationResult2Collection RunFolderFieldsValidation(string sessionId,
            string folderId, RuntimeFieldIdentityCollection runtimeFields)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // Validates only the listed fields of the folder, identified by runtimeFields,
                    // rather than the whole folder.
                    return channelFactory.CreateChannel().RunFolderFieldsValidation(sessionId,
                                           folderId, runtimeFields);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Runs the validations for a collection of fields of a document.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentId">The document identifier of a Document whose data shall be validated.</param>
        /// <param name="runtimeFields">The run-time fields.</param>
        /// <returns>FieldValidationResult2Collection.</returns>
        [SecuritySafeCritical]
        public FieldValidationResult2Collection RunDocumentFieldsValidation(string sessionId,
                        string documentId, RuntimeFieldIdentityCollection runtimeFields)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().RunDocumentFieldsValidation(
                                           sessionId, documentId, runtimeFields);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the validation execution context.
        /// </summary>
        /// <param name="sessionId">The session identifier used to interact with the SDK.</param>
        /// <returns>The validation execution context.</returns>
        [SecuritySafeCritical]
        public ValidationExecutionContext GetValidationExecutionContext(string sessionId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                    binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetValidationExecutionContext(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Creates a single document from one DocumentDataInput2 at insertIndex; CreateDocuments2
        /// is the collection form and has no insert index.
        /// </summary>
        [SecuritySafeCritical]
        public DocumentIdentity CreateDocument3(string sessionId, ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFolderFields, string folderTypeId, DocumentDataInput2 documentDataInput, int insertIndex)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().CreateDocument3(sessionId, reportingData, parentId, runtimeFolderFields, folderTypeId, documentDataInput, insertIndex);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Switches the document to the named variant; variantName is not checked here.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateDocumentVariant(string sessionId, string documentId, string variantName)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().UpdateDocumentVariant(sessionId, documentId, variantName);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Validates the document data.
        /// </summary>
        /// <param name="sessionId">The session identifier used to interact with the SDK.</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <param name="documentXml">The document XML.</param>
        /// <param name="sourceFileBinaries">The source file binaries.</param>
        /// <returns>Message</returns>
        [SecuritySafeCritical]
        public string ValidateDocumentData(string sessionId, DocumentTypeIdentity documentTypeIdentity,
            string documentXml, List<byte[]> sourceFileBinaries)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // Every source file binary in the list travels in the same message as the XML,
                    // so their total size counts against the binding's limits.
                    return channelFactory.CreateChannel().ValidateDocumentData(sessionId,
                        documentTypeIdentity, documentXml, sourceFileBinaries);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }

        }

        /// <summary>
        /// Marks one document as finished.
        /// </summary>
        [SecuritySafeCritical]
        public void MarkDocumentAsFinished(string sessionId, ReportingData reportingData, string documentId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().MarkDocumentAsFinished(sessionId, reportingData, documentId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Applies the finished marking to the documents of a folder in one call, rather than one
        /// call per document.
        /// </summary>
        [SecuritySafeCritical]
        public void MarkFolderDocumentsAsFinished(string sessionId, ReportingData reportingData, string folderId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().MarkFolderDocumentsAsFinished(sessionId, reportingData, folderId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Both folderId and documentId are sent; this method does not choose between them or check
        /// that either is set.
        /// </summary>
        [SecuritySafeCritical]
        public string CreateExportZip(string sessionId, string folderId, string documentId, string fileLocation, string fileName)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().CreateExportZip(sessionId, folderId, documentId, fileLocation, fileName);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// This method will get the list of document types based on the list of classification groups.
        /// </summary>
        /// <param name="sessionId">The session identifier used to interact with the SDK.</param>
        /// <param name="classificationGroups">The classification groups.</param>
        /// <returns>Collection of Document Type Identities</returns>
        [SecuritySafeCritical]
        public DocumentTypeIdentityCollection GetDocumentTypeIdentities(string sessionId,
            ClassificationGroupIdentityCollection classificationGroups)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // An empty or null group collection is forwarded as it is.
                    return channelFactory.CreateChannel().GetDocumentTypeIdentities(sessionId, classificationGroups);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Stores one chunk of a chunked upload under chunkGroupId at chunkIndex. The whole data
        /// array travels in the message together with offset and length; no slice is taken here, so
        /// a large buffer is sent in full even when length covers only part of it.
        /// </summary>
        [SecuritySafeCritical]
        public void StoreBinaryChunk(string sessionId, ReportingData reportingData, string chunkGroupId,
            int chunkIndex, byte[] data, int offset, int length)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // chunkIndex, offset and length are not checked against each other or against
                    // data.Length here; for example offset 1000 with length 500 on a 1200-byte
                    // array is forwarded as it is.
                    channelFactory.CreateChannel().StoreBinaryChunk(sessionId, reportingData, chunkGroupId,
                        chunkIndex, data, offset, length);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Merges the chunks stored under chunkGroupId into one binary item of the given mime type.
        /// The group id is the only link between this call and the earlier StoreBinaryChunk calls.
        /// </summary>
        [SecuritySafeCritical]
        public string MergeBinaryChunks(string sessionId, ReportingData reportingData,
            string chunkGroupId, string mimeType)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().MergeBinaryChunks(sessionId,
                        reportingData, chunkGroupId, mimeType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the chunks stored under chunkGroupId; it shares the same key as StoreBinaryChunk
        /// and MergeBinaryChunks.
        /// </summary>
        [SecuritySafeCritical]
        public void DeleteBinaryChunks(string sessionId, ReportingData reportingData, string chunkGroupId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().DeleteBinaryChunks(sessionId, reportingData, chunkGroupId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the service's count of chunks held under chunkGroupId, for example to check that
        /// every index was stored before merging.
        /// </summary>
        [SecuritySafeCritical]
        public int GetBinaryChunksCount(string sessionId, ReportingData reportingData, string chunkGroupId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    return channelFactory.CreateChannel().GetBinaryChunksCount(sessionId, reportingData,
                        chunkGroupId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Replaces a document's generated PDF with the supplied bytes; binaryDataId is forwarded
        /// alongside the data.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateGeneratedPdf(string sessionId, ReportingData reportingData, string documentId,
            byte[] data, string binaryDataId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    channelFactory.CreateChannel().UpdateGeneratedPdf(sessionId, reportingData, documentId, data,
                        binaryDataId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Method to add bookmarks to a generated pdf
        /// </summary>
        /// <param name="sessionId">The session id. </param>
        /// <param name="documentId">The document id. </param>
        /// <param name="bookmarks">Set of pdf bookmarks to be added.</param>
        /// <param name="target">The page/folder/ document target. </param>
        /// <param name="options">The add bookmark option.</param>
        [SecuritySafeCritical]
        public void AddPdfBookmarks(string sessionId, string documentId, PdfBookmarkCollection bookmarks, short target, PdfBookmarksOptions options)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory =
                    SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory(
                        binding, endpointBehavior))
                {
                    // target is a raw short code and options is passed as given; the bookmarks go
                    // in a single call.
                    channelFactory.CreateChannel().AddPdfBookmarks(sessionId, documentId, bookmarks, target, options);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        #endregion

    }
}
