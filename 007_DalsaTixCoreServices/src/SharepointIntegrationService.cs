/*
 * Exposes SharePoint operations as a service: adding list items, uploading and fetching documents,
 * creating folders and sites, deleting and moving items, reading templates and retention labels,
 * and polling online sites for list changes that trigger mapped integration events. Most entry
 * points first validate arguments and check the session with the user service. They then resolve
 * the full integration site through GetIntegrationSite, which also checks the site location
 * against the URL whitelist and applies authentication settings before SharePointHelper is called.
 * Document content comes either from a file path or, by document id, from the capture document
 * service. Failures become service faults through ExceptionHandler, often wrapped in a user
 * exception naming the document and site location. The sync entry point receives its per-site,
 * per-list change tokens as XML and returns them updated, so no sync state is held in the class.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Integration.Sharepoint;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Server;
using DalsaTix.Integration.Model;
using DalsaTix.Integration.Model.SharePoint;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel.Activation;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using DocumentDataInput = DalsaTix.Core.Model.Capture.DocumentDataInput;
    using ActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType;
    using DalsaTix.Common.CustomAttributes;

    /// <summary>
    /// This class exposes operations to integrate with Microsoft SharePoint.
    /// </summary>
    /// <seealso cref="DalsaTix.Common.CustomAttributes.DefaultServiceBehavior" />
    /// <seealso cref="DalsaTix.Core.Model.Interfaces.Services.ISharepointIntegrationService" />
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is Ok")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class SharepointIntegrationService : DefaultServiceBehavior, ISharepointIntegrationService
    {
        /// <summary>
        /// Adds the SharePoint list item.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="integrationSite">Integration Site</param>
        /// <param name="integrationEventCategory">Integration event Category</param>
        /// <param name="integrationDataCollection">Integration Data Collection</param>
        /// <param name="sourceDocument">Source Document</param>
        /// <param name="relativePath">Relative Path</param>
        /// <param name="checkInDocument">if set to <c>true</c> [check in document].</param>
        /// <param name="declareAsRecord">if set to <c>true</c> [declare as record].</param>
        /// <param name="isUniqueIdentifierMapped">if set to <c>true</c> [is unique identifier mapped].</param>
        /// <param name="online">if set to <c>true</c> [online].</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <returns>Unique Id</returns>
        public string AddSharepointListItem(string sessionId, IntegrationSite integrationSite, IntegrationEventCategory integrationEventCategory, IntegrationDataCollection integrationDataCollection, SourceDocument sourceDocument, IntegrationEventCategoryCollection parentCategories, string relativePath, bool checkInDocument, bool declareAsRecord, bool isUniqueIdentifierMapped, bool online, bool overwrite)
        {
            // Forwards to the shared add-item path with an empty retention label. Exceptions,
            // including the user exception built inside AddSharepointListItemInternal, are turned
            // into a service fault here.
            try
            {
                return AddSharepointListItemInternal(sessionId, integrationSite, integrationEventCategory, integrationDataCollection, sourceDocument, relativePath, checkInDocument, declareAsRecord, isUniqueIdentifierMapped, overwrite, string.Empty);
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp);
            }
        }

        /// <summary>
        /// Adds the SharePoint list item2.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="addItemInput">Add Item Input</param>
        /// <returns>Unique Id</returns>
        public string AddSharePointListItem2(string sessionId, SharepointAddItemInput addItemInput)
        {
            // The null check sits before the try, so an exception it raises leaves the method
            // without passing through this catch.
            ArgumentValidator.ValidateForNotNull("addItemInput", addItemInput);
            try
            {
                // Only the identity is carried over. GetIntegrationSite inside the shared path
                // replaces this stub with the full site record from the integration service, which
                // fills in settings and location.
                var integrationSite = new IntegrationSite { Identity = addItemInput.IntegrationSiteIdentity };

                // Unlike AddSharepointListItem, the retention label comes from the input and is
                // passed on to the add-item request.
                return AddSharepointListItemInternal(sessionId, integrationSite, addItemInput.SourceEventCategory, addItemInput.Metadata, addItemInput.SourceDocument, addItemInput.SourceRelativePath, addItemInput.CheckInDocument, addItemInput.DeclareAsRecord, addItemInput.UniqueIdentifierMapped, addItemInput.Overwrite, addItemInput.RetentionLabel);
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp);
            }
        }

        /// <summary>
        /// Upload Sharepoint Document
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="integrationSite">Integration Site</param>
        /// <param name="sourceDocument">Source Document</param>
        /// <param name="targetDocUrl">Target URL</param>
        /// <param name="docContentType">Document Content Type</param>
        /// <param name="declareAsRecord">if set to <c>true</c> [declare as record].</param>
        /// <param name="isUniqueIdentifierMapped">if set to <c>true</c> [is unique identifier mapped].</param>
        /// <param name="online">if set to <c>true</c> [online].</param>
        /// <returns>Filename</returns>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "4#", Justification = "this is valid")]
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#", Justification = "this is valid")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "userName", Justification = "this is valid")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "password", Justification = "this is valid")]
        public string UploadSharepointDocument(string sessionId, IntegrationSite integrationSite, SourceDocument sourceDocument, string targetDocUrl, string docContentType, bool declareAsRecord, bool isUniqueIdentifierMapped, bool online)
        {
            // sourceDocument has to be non-null before the try, because the catch block reads its
            // Path and DocumentId to name the failing file.
            ArgumentValidator.ValidateForNotNull("sourceDocument", sourceDocument);
            try
            {
                return UploadSharePointDocumentInternal(sessionId, integrationSite, sourceDocument, targetDocUrl, docContentType, declareAsRecord, isUniqueIdentifierMapped, string.Empty);
            }
            catch (Exception exp)
            {
                // The error names the document by its path, or by its DocumentId when no path is
                // set. For example, Path "" and DocumentId "D1" report "D1", along with the target
                // URL and the original message. Every failure, including the user exceptions from
                // validation, is rewrapped under ErrorCode.SharepointDocument.
                string fileName = sourceDocument.Path;

                if (string.IsNullOrEmpty(sourceDocument.Path))
                {
                    fileName = sourceDocument.DocumentId;
                }

                throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.SharepointDocument, exp, fileName, targetDocUrl, exp.Message));
            }
        }

        /// <summary>
        /// Upload Sharepoint Document2
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="uploadDocumentInput">Documnet Input</param>
        /// <returns>File name</returns>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "4#", Justification = "this is valid")]
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#", Justification = "this is valid")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "userName", Justification = "this is valid")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "password", Justification = "this is valid")]
        public string UploadSharePointDocument2(string sessionId, SharepointUploadDocumentInput uploadDocumentInput)
        {
            // Both checks sit outside the try because the catch dereferences
            // uploadDocumentInput.SourceDocument.
            ArgumentValidator.ValidateForNotNull("uploadDocumentInput", uploadDocumentInput);
            ArgumentValidator.ValidateForNotNull("sourceDocument", uploadDocumentInput.SourceDocument);

            try
            {
                var integrationSite = new IntegrationSite { Identity = uploadDocumentInput.IntegrationSiteIdentity };

                // Uses the same upload path as UploadSharepointDocument, except that the retention
                // label comes from the input instead of being left empty.
                return UploadSharePointDocumentInternal(sessionId, integrationSite, uploadDocumentInput.SourceDocument, uploadDocumentInput.TargetDocumentUrl, uploadDocumentInput.DocumentContentType, uploadDocumentInput.DeclareAsRecord, uploadDocumentInput.UniqueIdentifierMapped, uploadDocumentInput.RetentionLabel);
            }
            catch (Exception exp)
            {
                // Uses the same path-or-DocumentId fallback for the reported file name as
                // UploadSharepointDocument.
                string fileName = uploadDocumentInput.SourceDocument.Path;

                if (string.IsNullOrEmpty(uploadDocumentInput.SourceDocument.Path))
                {
                    fileName = uploadDocumentInput.SourceDocument.DocumentId;
                }

                throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.SharepointDocument, exp, fileName, uploadDocumentInput.TargetDocumentUrl, exp.Message));
            }
        }

        /// <summary>
        /// Create Folder in Sharepoint
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="integrationSiteIdentity">Integration Site Identity</param>
        /// <param name="relativeFolderUrl">Relative Folder URL</param>
        /// <param name="folderName">Folder Name</param>
        /// <param name="isAlreadyExists">if set to <c>true</c> [is already exists].</param>
        /// <param name="isUniqueIdentifierMapped">if set to <c>true</c> [is unique identifier mapped].</param>
        /// <returns>Unique Id</returns>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "2#", Justification = "This is valid")]
        public string CreateFolder(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, string relativeFolderUrl, string folderName, bool isAlreadyExists, bool isUniqueIdentifierMapped)
        {
            // The stub site is built before the try, so the catch can read
            // integrationSite.Identity.Location even when session validation or site resolution
            // fails.
            var integrationSite = new IntegrationSite { Identity = integrationSiteIdentity };
            try
            {
                this.ValidateSession(sessionId);
                string uniqueId = null;

                // From here on integrationSite holds the resolved record, so later error messages
                // use the location stored for the site.
                integrationSite = this.GetIntegrationSite(sessionId, integrationSite);

                // Both missing-value checks throw user exceptions, which the catch passes on
                // unchanged instead of rewrapping them as a folder error.
                if (string.IsNullOrEmpty(folderName))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SharepointMissingFolderName, null, integrationSite.Identity.Location);
                }

                if (string.IsNullOrEmpty(relativeFolderUrl))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SharepointMissingFolderFullURL, null, integrationSite.Identity.Location);
                }

                // The absolute URL is built by plain concatenation: location L and relative
                // "Shared Documents/Cases" give "L/Shared Documents/Cases". new Uri throws if the
                // result is not a valid absolute URI, and that error is wrapped as
                // SharepointFolder.
                var absoluteFolderUrl = integrationSite.Identity.Location + "/" + relativeFolderUrl;
                uniqueId = new SharePointHelper().CreateFolder(integrationSite, new Uri(absoluteFolderUrl), folderName, isAlreadyExists);

                // The helper's unique id is returned only when the caller maps it; otherwise the
                // result is null.
                return isUniqueIdentifierMapped ? uniqueId : null;
            }
            catch (Exception exp)
            {
                // User exceptions already carry a specific error code and message. Any other
                // exception gets a generic folder error listing the folder name, the relative URL,
                // the location and the original message.
                if (exp is UserException)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(exp);
                }
                else
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.SharepointFolder, exp, folderName, relativeFolderUrl, integrationSite.Identity.Location, exp.Message));
                }
            }
        }

        /// <summary>
        /// SharePoint Get Document 2
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="getDocumentInput">getDocumentInput</param>
        /// <returns>DocumentId</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "This is Valid.")]
        public string SharePointGetDocument2(string sessionId, GetDocumentInput getDocumentInput)
        {
            ArgumentValidator.ValidateForNotNull("GetDocumentInput", getDocumentInput);
            var fileName = string.Empty;
            // fileExtension starts empty and is filled through the ref argument of GetDocument. It
            // then decides the MIME type and, when a mapped GUID is given, also serves as the
            // saved file name.
            var fileExtension = string.Empty;
            Stream sourceStream = null;
            Stream destinationStream = null;
            string docID = null;

            try
            {
                this.ValidateSession(sessionId);

                // The site is resolved only when an identity id is present. Otherwise the site
                // object from the input goes to the helper as supplied, with no whitelist check in
                // this method.
                if (getDocumentInput.Site != null && getDocumentInput.Site.Identity != null
                    && !string.IsNullOrEmpty(getDocumentInput.Site.Identity.Id))
                {
                    getDocumentInput.Site = this.GetIntegrationSite(sessionId, getDocumentInput.Site);
                }

                // The whole document is loaded into memory and wrapped in a MemoryStream, which
                // feeds the disk copy further down.
                var documentInByte = new SharePointHelper().GetDocument(getDocumentInput.Site, getDocumentInput.List, getDocumentInput.RelativePath, getDocumentInput.DocumentName, getDocumentInput.Checkout, getDocumentInput.MappedGuid, ref fileExtension);
                sourceStream = new MemoryStream(documentInByte);

                // When requested, the bytes are also stored as a new capture document, and its id
                // becomes the return value. Without this flag the method returns null.
                if (getDocumentInput.StoreAsCaptureDocument)
                {
                    DocumentDataInput documentDataInput = new DocumentDataInput();
                    try
                    {
                        // The MIME type is derived from fileExtension. If that conversion throws
                        // ConversionFailureException, the document name is passed to the same
                        // conversion instead. A failure of that second call is not caught here.
                        documentDataInput.MimeType = Utils.ToMimeType(fileExtension);
                    }
                    catch (ConversionFailureException)
                    {
                        documentDataInput.MimeType = Utils.ToMimeType(getDocumentInput.DocumentName);
                    }
                    documentDataInput.Data = documentInByte;
                    var captureDocumentService = new CaptureDocumentService();
                    // The capture document is created under the caller's session with
                    // ActivityType.Form, with the other optional arguments null or zero. Only the
                    // DocumentId of the result is kept.
                    docID = captureDocumentService.CreateDocument3(sessionId, null, ActivityType.Form, null, null, null, documentDataInput, 0).DocumentId;
                }

                // Writing to disk is skipped on Azure and in multitenant deployments. There the
                // document is only fetched and, if requested, stored as a capture document.
                if (!ConfigSettings.IsAzure() && !ApplicationSettings.IsMultitenantDeployment)
                {
                    // With no mapped GUID the file is saved under DocumentName; with one, the
                    // value returned in fileExtension becomes the name. Either way it is joined to
                    // DocumentSavePath with a backslash.
                    if (String.IsNullOrEmpty(getDocumentInput.MappedGuid))
                        fileName = string.Concat(getDocumentInput.DocumentSavePath, "\\", getDocumentInput.DocumentName);
                    else
                        fileName = string.Concat(getDocumentInput.DocumentSavePath, "\\", fileExtension);

                    // The save folder gets a trailing backslash so the prefix test cannot match a
                    // sibling folder. With save path "C:\Docs", DocumentName "..\x.pdf" resolves
                    // to "C:\x.pdf", which does not start with "C:\Docs\", so ArgumentException is
                    // thrown. A path such as "C:\Docs2\x" fails the test as well.
                    var saveFolder = Path.GetFullPath(string.Concat(getDocumentInput.DocumentSavePath, "\\"));
                    if (!Path.GetFullPath(fileName).StartsWith(saveFolder, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new ArgumentException("The document name resolves to a location outside of the document save path.", "getDocumentInput");
                    }

                    if (sourceStream != null)
                    {
                        // FileMode.Create overwrites an existing file of the same name in the save
                        // folder.
                        destinationStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
                        try
                        {
                            // Copies in 256-byte chunks until Read returns 0. The finally block
                            // closes both streams even if a write throws partway through.
                            var bufferSize = 256;
                            var buffer = new byte[bufferSize];
                            var count = sourceStream.Read(buffer, 0, bufferSize);
                            while (count > 0)
                            {
                                destinationStream.Write(buffer, 0, count);
                                count = sourceStream.Read(buffer, 0, bufferSize);
                            }
                        }
                        finally
                        {
                            sourceStream.Close();
                            destinationStream.Close();
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DocumentNotFound, null, getDocumentInput.DocumentName, getDocumentInput.Site.Identity.Location);
                    }
                }

                return docID;
            }
            catch (Exception exp)
            {
                // A failure whose HResult equals the value of ErrorCode.DirectoryNotFoundException
                // is reported as DocumentNotFound. The message names the mapped GUID when one was
                // given, otherwise the document name. All other exceptions become faults
                // unchanged.
                if (exp.HResult == (int)ErrorCode.DirectoryNotFoundException)
                {
                    var userException = ExceptionHandler.CreateUserException(ErrorCode.DocumentNotFound, exp, getDocumentInput.DocumentName, getDocumentInput.Site.Identity.Location);
                    if (!string.IsNullOrEmpty(getDocumentInput.MappedGuid))
                    {
                        userException = ExceptionHandler.CreateUserException(ErrorCode.DocumentNotFound, exp, getDocumentInput.MappedGuid, getDocumentInput.Site.Identity.Location);
                    }

                    throw ExceptionHandler.ProcessExceptionAsFault(userException);
                }
                else
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(exp);
                }
            }
        }

        /// <summary>
        /// Create SharePoint Site
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="site">Integration Site</param>
        /// <param name="webUrl">Web Url</param>
        /// <param name="title">Title</param>
        /// <param name="description">Description</param>
        /// <param name="template">Template</param>
        /// <param name="useUniquePermissions">if set to <c>true</c> [use unique permissions].</param>
        /// <param name="sharedNavigation">if set to <c>true</c> [shared navigation].</param>
        /// <param name="isAlreadyExists">if set to <c>true</c> [is already exists].</param>
        /// <param name="isUniqueIdentifierMapped">if set to <c>true</c> [is unique identifier mapped].</param>
        /// <returns>Unique Id</returns>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "3#", Justification = "This is valid.")]
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "2#", Justification = "This is valid.")]
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#", Justification = "This is valid.")]
        public string CreateSharePointSite2(string sessionId, IntegrationSite integrationSite, string webUrl, string title, string description, string template, bool useUniquePermissions, bool sharedNavigation, bool isAlreadyExists, bool isUniqueIdentifierMapped)
        {
            try
            {
                // Session validation runs inside the try, so a session failure is also reported as
                // a SharepointSite error.
                this.ValidateSession(sessionId);

                var uniqueId = string.Empty;
                // Site resolution, with its whitelist and authentication steps, runs only when the
                // identity has an id. Otherwise the supplied site goes to the helper as it is.
                if (integrationSite != null && integrationSite.Identity != null
                    && !string.IsNullOrEmpty(integrationSite.Identity.Id))
                {
                    integrationSite = this.GetIntegrationSite(sessionId, integrationSite);
                }

                // The six site-definition values travel together in CreateSiteInput, while
                // isAlreadyExists is passed to CreateSite on its own.
                var input = new CreateSiteInput(webUrl, title, description, template, useUniquePermissions, sharedNavigation);
                uniqueId = new SharePointHelper().CreateSite(integrationSite, input, isAlreadyExists);

                return isUniqueIdentifierMapped ? uniqueId : null;
            }
            catch (Exception exp)
            {
                // Every failure, user exceptions included, is rewrapped as SharepointSite, naming
                // the requested web URL, the site location and the original message.
                throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.SharepointSite, exp, webUrl, integrationSite.Identity.Location, exp.Message));
            }
        }

        /// <summary>
        /// DeleteSharepointItem2 (Delete the SharepointItem.)
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="integrationSite">Integration Site</param>
        /// <param name="sharepointList">SharepointList</param>
        /// <param name="itemName">ItemName</param>
        /// <param name="relativePath">Relative Path</param>
        /// <param name="mappedGuid">Mapped GUID</param>
        /// <param name="deleteFolder">if set to <c>true</c> [delete folder].</param>
        public void DeleteSharepointItem2(string sessionId, IntegrationSite integrationSite, IntegrationEventCategory sharepointList, string itemName, string relativePath, string mappedGuid, bool deleteFolder)
        {
            // integrationSite is checked before the try because the catch reads its
            // Identity.Location to build the delete error.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            try
            {
                this.ValidateSession(sessionId);
                if (integrationSite != null && integrationSite.Identity != null
                    && !string.IsNullOrEmpty(integrationSite.Identity.Id))
                {
                    integrationSite = this.GetIntegrationSite(sessionId, integrationSite);
                }

                // Requires a list and at least one of item name or mapped GUID, so an item can be
                // identified by either one.
                this.ValidateDeleteSharepointItem(integrationSite, sharepointList, itemName, mappedGuid);

                var sharepointHelper = new SharePointHelper();
                // The list, relative path, item name and mapped GUID go to the helper in one
                // DeleteItemInput, and deleteFolder is passed alongside it.
                var input = new DeleteItemInput(sharepointList, relativePath, itemName, mappedGuid);
                sharepointHelper.DeleteItemOrFolder(integrationSite, input, deleteFolder);
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.SharepointDelete, exp, itemName, integrationSite.Identity.Location, exp.Message));
            }
        }

        /// <summary>
        /// Move Sharepoint item (Move the SharepointItem.)
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="moveItemInput">Move Item Input</param>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "sourceLocation", Justification = "this is valid")]
        public void MoveSharepointItem(string sessionId, SharepointMoveItemInput moveItemInput)
        {
            ArgumentValidator.ValidateForNotNull("moveItemInput", moveItemInput);

            // The input's fields are copied to locals before the try, so the catch can still use
            // documentName in its error.
            var integrationSiteIdentity = moveItemInput.IntegrationSiteIdentity;
            var metadata = moveItemInput.Metadata;
            var sourceEventCategory = moveItemInput.SourceEventCategory;
            var sourceRelativePath = moveItemInput.SourceRelativePath;
            var targetEventCategory = moveItemInput.TargetEventCategory;
            var targetRelativePath = moveItemInput.TargetRelativePath;
            var documentName = moveItemInput.DocumentName;
            var uniqueIdentifier = moveItemInput.UniqueIdentifier;
            var checkInDocument = moveItemInput.CheckInDocument;
            var declareAsRecord = moveItemInput.DeclareAsRecord;
            var overwrite = moveItemInput.Overwrite;
            var retentionLabel = moveItemInput.RetentionLabel;

            var sourceLocation = string.Empty;
            var targetLocation = string.Empty;
            try
            {
                this.ValidateSession(sessionId);

                // Only the identity is taken from the input; the full site record comes from the
                // integration service.
                var site = this.GetIntegrationSite(sessionId, new IntegrationSite { Identity = integrationSiteIdentity });

                // The source category is what gets validated as the list. A missing document name
                // is accepted when a unique identifier is given.
                this.ValidateMoveSharepointItem(site, sourceEventCategory, documentName, uniqueIdentifier);

                var sharepointHelper = new SharePointHelper();
                // Source and target categories and relative paths, metadata, check-in, record,
                // overwrite and retention options all travel in one MoveItemInput to the helper.
                var input = new MoveItemInput(sourceEventCategory, targetEventCategory, sourceRelativePath, targetRelativePath, documentName, uniqueIdentifier, metadata, checkInDocument, declareAsRecord, overwrite, retentionLabel);
                sharepointHelper.MoveItem(site, input);
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.SharepointMoving, exp, documentName, targetLocation, sourceLocation, exp.Message));
            }
        }

        /// <summary>
        /// Get the SharepointEntity.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobId">Job Id</param>
        /// <returns>Sharepoint Entity</returns>
        public Model.Integration.Sharepoint GetSharePointEntity(string sessionId, string jobId)
        {
            // entity starts as an empty object but is replaced by whatever the core server
            // returns, which may be null.
            var entity = new Model.Integration.Sharepoint();
            try
            {
                this.ValidateSession(sessionId);
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var client = factory.CreateChannel();
                    // The core server call is repeated by RetryHandler up to the configured WCF
                    // retry count, and the channel factory is disposed once the call completes.
                    RetryHandler.ExecuteAction(() =>
                    {
                        entity = client.GetSharePointEntity(sessionId, jobId);
                    }, RetryType.WcfService, ApplicationSettings.WcfServiceRetryCount);
                }

                // When an entity is returned, its WebUrl is used as the name of a job variable.
                // For example, WebUrl "CaseUrl" with a variable value of "case42" for this job
                // becomes "case42".
                if (entity != null)
                {
                    IJobService jobServiceClientProxy;
                    var jobIdentity = new JobIdentity();
                    jobIdentity.Id = jobId;
                    var varidentity = new VariableIdentity();
                    varidentity.Name = entity.WebUrl;
                    var result = new VariableSearchResult();
                    using (var factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                    {
                        jobServiceClientProxy = factory.CreateChannel();
                        RetryHandler.ExecuteAction(() =>
                        {
                            result = jobServiceClientProxy.GetJobVariableValue(sessionId, jobIdentity, varidentity);
                        }, RetryType.WcfService, ApplicationSettings.WcfServiceRetryCount);
                    }

                    // Convert.ToString turns a null variable value into an empty string, so an
                    // unset variable leaves the original WebUrl in place.
                    var jobVariableResult = Convert.ToString(result.Variable.Value, CultureInfo.InvariantCulture);
                    entity.WebUrl = string.IsNullOrEmpty(jobVariableResult) ? entity.WebUrl : jobVariableResult;

                    // Site becomes the combined path: Site "S" and WebUrl "case42" give
                    // "S/case42". ValidateSharePointTemplate then uses this combined value as the
                    // site id.
                    entity.Site = entity.Site + "/" + entity.WebUrl;

                    // An entity whose site does not offer the expected template is discarded, and
                    // the method returns null.
                    if (!this.ValidateSharePointTemplate(sessionId, entity))
                    {
                        entity = null;
                    }
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp);
            }

            return entity;
        }

        /// <summary>
        /// Get a collection of Sharepoint Templates.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="integrationSite">Integration Site</param>
        /// <returns>Integration TemplateData Collection</returns>
        public IntegrationTemplateDataCollection GetSharePointTemplates(string sessionId, IntegrationSiteSummary integrationSite)
        {
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            var templates = new IntegrationTemplateDataCollection();
            try
            {
                this.ValidateSession(sessionId);

                // The caller-supplied location is checked against the whitelist before any lookup.
                // GetIntegrationSite then checks the resolved location again.
                if (!string.IsNullOrEmpty(integrationSite.Identity.Location))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.Identity.Location);
                }

                // The summary is not an IntegrationSite, so a new site is built around its
                // identity and then resolved through the integration service.
                var site = new IntegrationSite();
                site.Identity = integrationSite.Identity;
                site = this.GetIntegrationSite(sessionId, site);

                templates = new SharePointHelper().GetTemplates(site);
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp);
            }

            return templates;
        }

        /// <summary>
        /// Gets the retention labels.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="integrationSiteIdentity">Integration Site Identity</param>
        /// <returns>Retention Label Collection</returns>
        public RetentionLabelCollection GetRetentionLabels(string sessionId, IntegrationSiteIdentity integrationSiteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSiteIdentity);
            var retentionLabels = new RetentionLabelCollection();
            try
            {
                this.ValidateSession(sessionId);

                // The supplied location is whitelisted before resolution, and the resolved
                // location is checked again inside GetIntegrationSite.
                if (!string.IsNullOrEmpty(integrationSiteIdentity.Location))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSiteIdentity.Location);
                }

                var site = new IntegrationSite();
                site.Identity = integrationSiteIdentity;
                site = this.GetIntegrationSite(sessionId, site);

                // Labels are read from the resolved site by the helper. If any step throws, the
                // fault replaces the empty collection created above.
                retentionLabels = new SharePointHelper().GetRetentionLabels(site);
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp);
            }

            return retentionLabels;
        }

        /// <summary>
        ///  Execute Sharepoint Sync Items
        /// </summary>
        /// <param name="dataXml">Data XML</param>
        /// <returns>Execute DateTime</returns>
        public string ExecuteSharepointSyncItems(string dataXml)
        {
            // The state passed in is the XML returned by the previous call. Empty input starts
            // with no stored states, so every list is read without a change token.
            SharepointOnlineWorkerTaskData syncData;
            if (!string.IsNullOrEmpty(dataXml))
            {
                syncData = XmlConverter.ConvertFromXml<SharepointOnlineWorkerTaskData>(dataXml);
            }
            else
            {
                syncData = new SharepointOnlineWorkerTaskData();
            }

            var integrationReader = new IntegrationReader();
            // Sites come from the integration reader for one fixed add-in identifier, and only
            // sites marked Online are polled. The where clause is deferred, so it is evaluated
            // again on each enumeration, including in the cleanup after the loop.
            IEnumerable<IntegrationSite> sites = integrationReader.GetIntegrationSites(new IntegrationAddInIdentity { Id = "31F6C9E4B1624B77983D8D3C136667E3" }, string.Empty);
            sites = from x in sites where x.Online select x;

            foreach (var site in sites)
            {
                try
                {
                    // Each site keeps one state entry keyed by site id. A site seen for the first
                    // time gets a new empty entry added to the shared state.
                    var siteSyncState = syncData.SiteSyncStates.FirstOrDefault(x => x.SiteId == site.Identity.Id);

                    if (siteSyncState == null)
                    {
                        siteSyncState = new SiteSyncState
                        {
                            SiteId = site.Identity.Id
                        };

                        syncData.SiteSyncStates.Add(siteSyncState);
                    }

                    // A site with no mapped events keeps its entry but loses all its list tokens,
                    // and no SharePoint call is made for it.
                    var siteEvents = new IntegrationReader().GetIntegrationEventMappings(site.Identity, true);
                    if (siteEvents.Count == 0)
                    {
                        siteSyncState.ListSyncStates.Clear();
                        continue;
                    }

                    // Rebuilds the list entries so there is one per mapped list, keeping the
                    // tokens of lists that are still mapped.
                    this.UpdateListSyncStates(siteEvents, siteSyncState);

                    var syncProxy = new SharepointProxy();
                    // Authentication settings are applied under the system session before the
                    // helper queries the site.
                    syncProxy.UpdateIntegrationSettingsForAuthentication(GlobalSettings.SystemSessionId, site);

                    foreach (var listSyncState in siteSyncState.ListSyncStates)
                    {
                        try
                        {
                            // The helper reads the list's changes since its stored token. The new
                            // token is saved only after the events have run, so if either step
                            // fails the old token stays and the same changes are read again on the
                            // next run.
                            var changes = new SharePointHelper().ExecuteSharepointSyncItems(site, listSyncState);
                            this.ExecuteEvents(site, siteEvents, changes);
                            listSyncState.LastChangeToken = changes.LastChangeToken;
                        }
                        catch (Exception exp)
                        {
                            // A failing list is logged and skipped, and the site's other lists
                            // still run. The outer catch does the same for a failing site.
                            ExceptionHandler.ProcessException(exp);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ProcessException(ex);
                }
            }

            // Entries for sites no longer returned as online are dropped before serializing, so
            // only current sites carry tokens into the next call.
            syncData.SiteSyncStates.RemoveAll(x => !sites.Any(y => x.SiteId == y.Identity.Id));

            // Returns the updated state as XML for the caller to pass back in on the next call.
            return XmlConverter.ConvertToXml(syncData);
        }

        /// <summary>
        /// Execute Events
        /// </summary>
        /// <param name="integrationSite">Integration Site</param>
        /// <param name="siteEvents">Site Events</param>
        /// <param name="listChange">List Change</param>
        private void ExecuteEvents(IntegrationSite integrationSite, MappedIntegrationEventCollection siteEvents, ListChange listChange)
        {
            // An empty change set returns before any runtime data is fetched or any event runs.
            if (listChange.ListItemChanges.Count == 0)
            {
                return;
            }

            var sharepointHelper = new SharePointHelper();
            var handlerService = new IntegrationEventHandlerService();
            // Runtime data is filled in for every change of the list before any event runs. Each
            // change's RuntimeData is then copied onto the matching event just before that event
            // executes.
            sharepointHelper.PopulateRuntimeDataForOnline(integrationSite, listChange);
            foreach (var listItemChange in listChange.ListItemChanges)
            {
                // An event fires for a change when its name maps to the change type and its event
                // source id equals the list id. For example, an "ItemUpdated" event on list A runs
                // once for each update change in list A. Names other than the three known ones map
                // to Add, so such events fire on additions. Because the same event object is
                // reused, its RuntimeData is overwritten for each matching change.
                foreach (var siteEvent in siteEvents.Where(siteEvent => (listItemChange.ChangeType == this.GetSharepointChangeType(siteEvent.Event.Name))
                              && (listChange.ListId == siteEvent.Event.EventSource.Identity.EventSourceId)))
                {
                    siteEvent.Event.RuntimeData = listItemChange.RuntimeData;
                    handlerService.ExecuteEventAction(GlobalSettings.SystemSessionId, siteEvent);
                }
            }
        }

        /// <summary>
        /// Adds one item to a SharePoint list, optionally with a document, and is the shared body
        /// of both public add methods. The session is checked before the try, so session failures
        /// skip the SharepointAddingItem wrapping. A file path takes precedence as the content
        /// source, then the capture document service by DocumentId. With neither, document-style
        /// lists are rejected, while other list types go ahead with null content and an empty file
        /// name. The helper's identifier is returned only when the caller maps it.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "This is Valid")]
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.LastIndexOf(System.String)", Justification = "This is Valid")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "parentCategories", Justification = "This is Valid")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "strLocation", Justification = "This is Valid")]
        private string AddSharepointListItemInternal(string sessionId, IntegrationSite site, IntegrationEventCategory list, IntegrationDataCollection fields, SourceDocument sourceDocument, string relativePath, bool checkInDocument, bool declareAsRecord, bool isUniqueIdentifierMapped, bool overwrite, string retentionLabel)
        {
            this.ValidateSession(sessionId);
            var fileName = string.Empty;
            try
            {
                byte[] docArray = null;
                string folderString = string.Empty;
                site = this.GetIntegrationSite(sessionId, site);

                if (!string.IsNullOrEmpty(sourceDocument.Path))
                {
                    // The file name is the text after the last backslash. "C:\out\a.pdf" gives
                    // start index 7 and "a.pdf", while a path with no backslash gives index 0 and
                    // the whole path.
                    var startIndex = sourceDocument.Path.LastIndexOf("\\") + 1;
                    fileName = sourceDocument.Path.Substring(startIndex, sourceDocument.Path.Length - startIndex);

                    // Sourcedoc Path is not null and it is FileSystem
                    using (FileStream docStream = new FileStream(this.GetPath(sourceDocument.Path), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // The file was opened read-only with FileShare.ReadWrite, so it can be
                        // read while another process has it open for writing. The array is sized
                        // from the stream length cast to int and filled in one Read call.
                        docArray = new byte[(int)docStream.Length];
                        docStream.Read(docArray, 0, (int)docStream.Length);
                    }
                }
                else if (!string.IsNullOrEmpty(sourceDocument.DocumentId))
                {
                    // Sourcedoc Id is not null and it is DataLayer
                    docArray = this.InternalGetDocumentFromDataLayer(sessionId, sourceDocument);
                }
                else if (list.Type == (short)EventCategoryType.Document ||
                    list.Type == (short)EventCategoryType.IndexingConstant ||
                    list.Type == (short)EventCategoryType.DocumentAttachments ||
                    list.Type == (short)EventCategoryType.Repository)
                {
                    // Document, IndexingConstant, DocumentAttachments and Repository lists need a
                    // document, so they fail here with SharepointAddItemDocumentNotFound.
                    throw ExceptionHandler.CreateUserException(ErrorCode.SharepointAddItemDocumentNotFound, null);
                }

                var input = new AddItemInput(list, relativePath, retentionLabel, fileName, docArray, fields, checkInDocument, declareAsRecord, overwrite);

                var sharepointHelper = new SharePointHelper();
                // Online sites always have CheckInDocument cleared, whatever the caller asked for.
                if (site.Online)
                {
                    input.CheckInDocument = false;
                }

                folderString = sharepointHelper.AddListItem(site, input);

                return isUniqueIdentifierMapped ? folderString : null;
            }
            catch (Exception exp)
            {
                // The error names the file name taken from the path, or the DocumentId when no
                // path was read. site is the resolved record only if resolution succeeded before
                // the failure.
                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = sourceDocument.DocumentId;
                }

                throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.SharepointAddingItem, exp, fileName, site.Identity.Location, exp.Message));
            }
        }

        /// <summary>
        /// Uploads the sharepoint document.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="integrationSite">Integration Site</param>
        /// <param name="sourceDocument">Source Document</param>
        /// <param name="targetDocUrl">Source DocUrl</param>
        /// <param name="docContentType">Document Content Type</param>
        /// <param name="declareAsRecord">if set to <c>true</c> [declare as record].</param>
        /// <param name="isUniqueIdentifierMapped">if set to <c>true</c> [is unique identifier mapped].</param>
        /// <returns>Unique Identifier</returns>
        private string UploadSharePointDocumentInternal(string sessionId, IntegrationSite integrationSite, SourceDocument sourceDocument, string targetDocUrl, string docContentType, bool declareAsRecord, bool isUniqueIdentifierMapped, string retentionLabel)
        {
            // Resolution is skipped when the identity has no id, leaving the supplied site
            // unchanged and unchecked against the whitelist here.
            if (integrationSite != null && integrationSite.Identity != null
                    && !string.IsNullOrEmpty(integrationSite.Identity.Id))
            {
                integrationSite = this.GetIntegrationSite(sessionId, integrationSite);
            }

            // Validation runs after resolution, so a missing source or target URL is reported only
            // once the site lookup has succeeded.
            this.ValidateUploadSharePointDocument(sourceDocument, targetDocUrl);

            byte[] docArray = null;

            // When both are set, the file path wins over DocumentId as the content source.
            if (!string.IsNullOrEmpty(sourceDocument.Path))
            {
                // Sourcedoc Path is not null and it is FileSystem
                using (FileStream docStream = new FileStream(this.GetPath(sourceDocument.Path), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // The file is read whole into an array sized from its length, the same way as
                    // in the add-item path.
                    docArray = new byte[(int)docStream.Length];
                    docStream.Read(docArray, 0, (int)docStream.Length);
                }
            }
            else if (!string.IsNullOrEmpty(sourceDocument.DocumentId))
            {
                // Sourcedoc Id is not null and it is DataLayer
                docArray = this.InternalGetDocumentFromDataLayer(sessionId, sourceDocument);
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SharepointAddItemDocumentNotFound, null);
            }

            // The bytes, target URL, content type, retention label and record flag reach the
            // helper in one UploadDocumentInput.
            var input = new UploadDocumentInput(docArray, targetDocUrl, docContentType, retentionLabel, declareAsRecord);
            var uniqueId = new SharePointHelper().UploadDocument(integrationSite, input);
            return isUniqueIdentifierMapped ? uniqueId : null;
        }

        /// <summary>
        /// Gets the integration site.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="site">The site.</param>
        /// <returns>Integration site</returns>
        private IntegrationSite GetIntegrationSite(string sessionId, IntegrationSite site)
        {
            // Returns a new site object fetched from the integration service, not the one passed
            // in. If the identity has no name, the site's Name is copied into it before the
            // lookup, which changes the identity object the caller supplied.
            IIntegrationService integrationServiceClientProxy;
            using (var factory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
            {
                integrationServiceClientProxy = factory.CreateChannel();
                if (string.IsNullOrEmpty(site.Identity.Name))
                {
                    site.Identity.Name = site.Name;
                }

                RetryHandler.ExecuteAction(() =>
                {
                    // RetryHandler repeats the call up to the configured WCF retry count. The
                    // assignment inside the lambda is what replaces site with the fetched record.
                    site = integrationServiceClientProxy.GetIntegrationSite(sessionId, site.Identity, false);
                }, RetryType.WcfService, ApplicationSettings.WcfServiceRetryCount);
            }

            // Only a non-empty location is checked against the service URL whitelist; a site with
            // no location skips the check.
            if (!string.IsNullOrEmpty(site.Identity.Location))
            {
                WhitelistValidator.ValidateForServiceUrlWhitelist(site.Identity.Location);
            }

            // Authentication settings are applied to the fetched site under the caller's session
            // before it is returned, so every helper call that follows receives a prepared site.
            var sharepointSync = new SharepointProxy();
            sharepointSync.UpdateIntegrationSettingsForAuthentication(sessionId, site);

            return site;
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>Path</returns>
        private string GetPath(string path)
        {
            // In multitenant deployments, paths are taken as relative to the "Generated Documents"
            // folder under the output folder; elsewhere the path is used unchanged.
            if (ApplicationSettings.IsMultitenantDeployment)
            {
                // If GetOutputFolder is "D:\Out\", the root is "D:\Out\Generated Documents\". The
                // path "a.pdf" passes, while "..\a.pdf" resolves to "D:\Out\a.pdf" and throws
                // ArgumentException.
                var root = Path.GetFullPath(FileAccessor.GetOutputFolder + @"Generated Documents" + "\\");
                if (!Path.GetFullPath(root + path).StartsWith(root, StringComparison.OrdinalIgnoreCase))
                {
                    throw new ArgumentException("The document path resolves to a location outside of the generated documents folder.", "path");
                }

                // Only the check uses the normalized full path; the value returned is the plain
                // concatenation.
                return FileAccessor.GetOutputFolder + @"Generated Documents" + "\\" + path;
            }
            else
            {
                return path;
            }
        }

        /// <summary>
        /// Gets the Document from the Data layer by using Source Doc Id and Extension.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="sourceDocument">The source document.</param>
        /// <returns>bytes</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.MessageBox.Show(System.String,System.String,System.Windows.Forms.MessageBoxButtons,System.Windows.Forms.MessageBoxIcon,System.Windows.Forms.MessageBoxDefaultButton,System.Windows.Forms.MessageBoxOptions)", Justification = "Will be changed")]
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "this is ok")]
        private byte[] InternalGetDocumentFromDataLayer(string sessionId, SourceDocument sourceDocument)
        {
            ICaptureDocumentService captureDocumentServiceClientProxy;
            Stream sourceStream = null;
            using (var factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
                captureDocumentServiceClientProxy = factory.CreateChannel();

                // FileType is left empty when the source type is Invalid. Otherwise the short's
                // numeric value is sent as text, so 3 becomes "3".
                DocumentFileOptions docFileOptions = new DocumentFileOptions();
                docFileOptions.FileType = string.Empty;

                if (sourceDocument.FileType != (short)DocumentFileType.Invalid)
                {
                    docFileOptions.FileType = sourceDocument.FileType.ToString();
                }

                RetryHandler.ExecuteAction(() =>
                {
                    // The document is requested by DocumentId with null as the second argument,
                    // and the call is retried like the other service calls.
                    sourceStream = captureDocumentServiceClientProxy.GetDocumentFile(sessionId, null, sourceDocument.DocumentId, docFileOptions);
                }, RetryType.WcfService, ApplicationSettings.WcfServiceRetryCount);
            }

            // Convert sourceStream to byte[];
            byte[] documentToBeUploaded = null;
            // A null stream from the service yields a null return value.
            if (sourceStream != null)
            {
                try
                {
                    using (var ms = new MemoryStream())
                    {
                        // The service stream is copied fully into memory, and the finally block
                        // disposes it even when copying fails.
                        sourceStream.CopyTo(ms);
                        documentToBeUploaded = ms.ToArray();
                    }
                }
                catch (Exception exp)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(exp);
                }
                finally
                {
                    if (sourceStream != null)
                    {
                        sourceStream.Dispose();
                    }
                }
            }

            return documentToBeUploaded;
        }

        /// <summary>
        /// Check if Encrypted Password is available
        /// </summary>
        /// <param name="integrationSite">Integration Site</param>
        /// <returns>Intergration Site Setting</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This is valid.")]
        private IntegrationSiteSetting IsEncryptedPasswordAvailable(IntegrationSite integrationSite)
        {
            // Returns the first setting named "EncryptedPassword", compared case-insensitively, or
            // null when there is none.
            foreach (IntegrationSiteSetting siteSetting in integrationSite.IntegrationSiteSettings)
            {
                if (siteSetting.Name.Equals("EncryptedPassword", StringComparison.OrdinalIgnoreCase))
                {
                    return siteSetting;
                }
            }

            return null;
        }

        /// <summary>
        /// Decrypted the password
        /// </summary>
        /// <param name="siteSetting">Site Setting</param>
        /// <param name="siteId">Site Id</param>
        /// <returns>Decrypted password</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This is valid.")]
        private string DecryptedPassword(IntegrationSiteSetting siteSetting, string siteId)
        {
            // Only a setting named "EncryptedPassword" is decrypted. The salt is derived from the
            // site id and the key comes from GlobalSettings.SecurityKey. Any other setting yields
            // an empty string.
            if (siteSetting.Name.Equals("EncryptedPassword", StringComparison.OrdinalIgnoreCase))
            {
                var saltVal = PasswordEncryption.GetAesSaltValue(siteId);
                return PasswordEncryption.Decrypt(siteSetting.Value, saltVal, GlobalSettings.SecurityKey);
            }

            return string.Empty;
        }

        /// <summary>
        /// Get Password from site setting
        /// </summary>
        /// <param name="integrationSite">Integration Site</param>
        /// <returns>Password</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This is valid.")]
        private string GetPasswordFromSetting(IntegrationSite integrationSite)
        {
            // Returns the value of the first setting named "Password", compared
            // case-insensitively, or an empty string if there is none.
            foreach (IntegrationSiteSetting siteSetting in integrationSite.IntegrationSiteSettings)
            {
                if (siteSetting.Name.Equals("Password", StringComparison.OrdinalIgnoreCase))
                {
                    return siteSetting.Value;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the upload share point document.
        /// </summary>
        /// <param name="sourceDocument">The source document.</param>
        /// <param name="targetDocUrl">The target document URL.</param>
        private void ValidateUploadSharePointDocument(SourceDocument sourceDocument, string targetDocUrl)
        {
            // A source needs either a DocumentId or a Path, and a target URL is required in every
            // case.
            if (string.IsNullOrEmpty(sourceDocument.DocumentId) &&
                string.IsNullOrEmpty(sourceDocument.Path))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SharepointMissingSourceDocumentPath, null);
            }

            if (string.IsNullOrEmpty(targetDocUrl))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SharepointMissingTargetDocumentURLPath, null);
            }
        }

        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        /// <param name="userString">The user string.</param>
        /// <returns>User name</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is valid and done as part of porting")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Done as part of porting")]
        private string GetUserName(string userString)
        {
            int domainDeterminator = userString.IndexOf("\\");
            if (domainDeterminator > 0)
            {
                return userString.Substring(domainDeterminator + 1, userString.Length - domainDeterminator - 1);
            }

            return userString;
        }

        /// <summary>
        /// Gets the name of the domain.
        /// </summary>
        /// <param name="userString">The user string.</param>
        /// <returns>Domain name</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is valid and done as part of porting")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Done as part of porting")]
        private string GetDomainName(string userString)
        {
            int domainDeterminator = userString.IndexOf("\\");
            if (domainDeterminator > 0)
            {
                return userString.Substring(0, domainDeterminator);
            }

            return null;
        }

        /// <summary>
        /// Validates the delete sharepoint item.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <param name="sharepointList">The sharepoint list.</param>
        /// <param name="itemName">Name of the item.</param>
        /// <param name="mappedGuid">The mapped GUID.</param>
        private void ValidateDeleteSharepointItem(IntegrationSite integrationSite, IntegrationEventCategory sharepointList, string itemName, string mappedGuid)
        {
            // A null site or list throws ArgumentNullException, which DeleteSharepointItem2's
            // catch wraps as a SharepointDelete error. Either an item name or a mapped GUID must
            // be given.
            if (integrationSite == null)
            {
                throw new ArgumentNullException("integrationSite");
            }

            if (sharepointList == null)
            {
                throw new ArgumentNullException("sharepointList");
            }

            if (string.IsNullOrEmpty(itemName) && string.IsNullOrEmpty(mappedGuid))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SharepointMissingDeleteItemName, null, integrationSite.Identity.Location);
            }
        }

        /// <summary>
        /// Validates the move sharepoint item.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <param name="sharepointList">The sharepoint list.</param>
        /// <param name="itemName">Name of the item.</param>
        /// <param name="mappedGuid">The mapped GUID.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This is Valid")]
        private void ValidateMoveSharepointItem(IntegrationSite integrationSite, IntegrationEventCategory sharepointList, string itemName, string mappedGuid)
        {
            if (integrationSite == null)
            {
                throw new ArgumentNullException("integrationSite");
            }

            if (sharepointList == null)
            {
                throw new ArgumentNullException("sharepointList");
            }

            // Mirrors the delete check but reports
            // SharepointMoveDocMissingDocumentNameUniqueIdentifier when both the name and the
            // identifier are empty.
            if (string.IsNullOrEmpty(itemName) && string.IsNullOrEmpty(mappedGuid))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SharepointMoveDocMissingDocumentNameUniqueIdentifier, null, itemName);
            }
        }

        /// <summary>
        /// Validate SharePoint Template
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="entity">Sharepoint Entity</param>
        /// <returns>indicate whether template is valid or not</returns>
        private bool ValidateSharePointTemplate(string sessionId, Model.Integration.Sharepoint entity)
        {
            bool blnIsValidSharePointTemplate = false;

            // The combined Site string built in GetSharePointEntity is used as the site id for the
            // lookup.
            IntegrationSite spIntegrationsite = new IntegrationSite();
            spIntegrationsite.Identity = new IntegrationSiteIdentity();
            spIntegrationsite.Identity.Id = entity.Site;
            spIntegrationsite = this.GetIntegrationSite(sessionId, spIntegrationsite);

            SharePointHelper spHelper = new SharePointHelper();
            // A template matches only when its name equals the entity's Template and its title
            // equals the fixed title string. An invalid site, or no match, yields false.
            if (spHelper.IsValidSite(spIntegrationsite))
            {
                // get the available templates from SharePoint
                foreach (var sTemplate in spHelper.GetTemplates(spIntegrationsite))
                {
                    // matching the target template name
                    if (sTemplate.TemplateName == entity.Template && sTemplate.TemplateTitle == "Galtarix Case Template")
                    {
                        blnIsValidSharePointTemplate = true;
                        break;
                    }
                }
            }

            return blnIsValidSharePointTemplate;
        }

        /// <summary>
        /// Checks if the session is still valid; otherwise a different session needs to be established.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <returns>The user session.</returns>
        private Session ValidateSession(string sessionId)
        {
            // Asks the user service to validate the session with no ACL or permission requirement,
            // the intranet logon protocol and both flags false, retrying like the other calls.
            // Callers ignore the returned session and rely only on any exception the call raises.
            IUserService userServiceClientProxy;
            Session dbSessionUser = null;
            using (var factory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
            {
                userServiceClientProxy = factory.CreateChannel();

                RetryHandler.ExecuteAction(() =>
                {
                    dbSessionUser = userServiceClientProxy.ValidateSession(sessionId, false, AclType.None, PermissionType.None, LogOnProtocol.Intranet, false);
                }, RetryType.WcfService, ApplicationSettings.WcfServiceRetryCount);
            }

            return dbSessionUser;
        }

        /// <summary>
        /// Gets the type of the sharepoint change.
        /// </summary>
        /// <param name="eventName">The name of the event.</param>
        /// <returns>Sharepoint Change Type</returns>
        private SharepointChangeType GetSharepointChangeType(string eventName)
        {
            // Names other than ItemAdded, ItemUpdated and ItemDeleted fall through to Add. The
            // match is an exact, case-sensitive switch.
            switch (eventName)
            {
                case "ItemAdded":
                    return SharepointChangeType.Add;

                case "ItemUpdated":
                    return SharepointChangeType.Update;

                case "ItemDeleted":
                    return SharepointChangeType.Delete;

                default:
                    return SharepointChangeType.Add;
            }
        }

        /// <summary>
        /// Updates the list sync states.
        /// </summary>
        /// <param name="integrationEvents">The integration events.</param>
        /// <param name="siteSyncState">State of the site sync.</param>
        private void UpdateListSyncStates(MappedIntegrationEventCollection integrationEvents, SiteSyncState siteSyncState)
        {
            // The list states are rebuilt from scratch, one per distinct event source id, keeping
            // the stored token when that list already had a state. For example, events on lists A,
            // A and B with stored states A(t1) and C(t2) give A(t1) and B with no token.
            var listSyncStates = new List<ListSyncState>();

            foreach (var integrationEvent in integrationEvents)
            {
                if (!listSyncStates.Any(x => x.ListId == integrationEvent.Event.EventSource.Identity.EventSourceId))
                {
                    var listSyncState = new ListSyncState();
                    listSyncState.ListId = integrationEvent.Event.EventSource.Identity.EventSourceId;

                    var existingListSyncState = siteSyncState.ListSyncStates.FirstOrDefault(x => x.ListId == listSyncState.ListId);
                    if (existingListSyncState != null)
                    {
                        listSyncState.LastChangeToken = existingListSyncState.LastChangeToken;
                    }

                    listSyncStates.Add(listSyncState);
                }
            }

            // The old collection is replaced wholesale, so a list no longer targeted by any event
            // loses its entry and token.
            siteSyncState.ListSyncStates = listSyncStates;
        }
    }
}
