namespace DalsaTix.Core.Services
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.ServiceModel.Activation;
    using System.Text;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.Audit;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Audit;
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.Categories;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Export;
    using DalsaTix.Core.Model.Capture.Formatting;
    using DalsaTix.Core.Model.Capture.PdfGeneration;
    using DalsaTix.Core.Model.Capture.Scanning;
    using DalsaTix.Core.Model.Capture.Separation;
    using DalsaTix.Core.Model.Capture.Validation;
    using DalsaTix.Core.Model.CaptureSolutions;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.RecentItems;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Search;
    using DalsaTix.Core.Model.SourceControl;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.SourceControl;
    using DalsaTix.Core.Users;
    using ApplicationException = DalsaTix.Common.ErrorHandling.ApplicationException;
    using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
    using DocumentTypeCollection = DalsaTix.Core.Model.Capture.DocumentTypeCollection;

    /// <summary>
    /// Service implementation file for captured.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    public class CaptureConfigurationService : DefaultServiceBehavior, ICaptureConfigurationService
    {

        /// <summary>
        /// Gets all the Document Types available in a Capture project.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="classificationGroupIdentity">Classification Group of the Document Type.</param>
        /// <returns>DocumentTypeXmlCollection containing the DocumentType.</returns>
        public DocumentTypeXmlCollection GetDocumentTypesAsXml(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            // Stays null only while the call is in progress; if the reader or the session check
            // throws, the catch rethrows and this value is never returned.
            DocumentTypeXmlCollection retVal = null;

            try
            {
                // This XML getter asks for AclType.Write with PermissionType.Read, a stricter pair
                // than the AclType.All / PermissionType.None used by GetDocumentTypes. The session
                // id is passed by ref, so the validator may replace it before later calls in the
                // method use it.
                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Read);
                // A new reader is built for every call. The classification group identity is
                // passed on as given, with no null check in this method.
                retVal = new CaptureConfigurationReader().GetDocumentTypesAsXml(classificationGroupIdentity);
            }
            catch (Exception e)
            {
                // Any failure, including a rejected session, is converted by ExceptionHandler and
                // rethrown, so the caller sees the converted exception rather than the raw one.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Gets all the Document Types available in a Capture project.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="classificationGroupIdentity">Classification Group of the Document Type.</param>
        /// <returns>DocumentTypeCollection containing the DocumentType.</returns>
        public DocumentTypeCollection GetDocumentTypes(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            // Holds the reader's collection once the session check has passed; it is returned
            // exactly as the reader built it.
            DocumentTypeCollection retVal = null;

            try
            {
                // Listing document types only needs a valid session: AclType.All with
                // PermissionType.None is the pair that most read methods in this class use.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                // Unlike GetDocumentTypesAsXml, this returns model objects rather than their XML
                // form; both read the same classification group from a new reader.
                retVal = new CaptureConfigurationReader().GetDocumentTypes(classificationGroupIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Gets usually the Root Document, unless it is especially requested, in which case any nested
        /// Document Type from this package is provided.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentTypeIdentity">Document Type to retrieve.</param>
        /// <returns>DocumentType object.</returns>
        public DocumentType GetDocumentType(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            // Returned as null when the reader finds nothing; the name fallback below is skipped
            // in that case.
            DocumentType retVal = null;

            try
            {
                // Reading a single document type only needs a valid session, with no
                // artifact-level access check on the type itself.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // The cache flag is fixed to true here, while GetDocumentType2 lets the caller
                // choose it.
                retVal = captureRepository.GetDocumentTypeFromCache(documentTypeIdentity, true);
                // A save clears the root document type's name to an empty string (see
                // SaveDocumentGroup), so a null or empty name is given the fixed label
                // RootDocumentType. A returned type therefore never has an empty name, though a
                // whitespace-only name passes through unchanged.
                if (retVal != null && string.IsNullOrEmpty(retVal.Name))
                {
                    retVal.Name = "RootDocumentType";
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Gets usually the Root Document, unless it is especially requested, in which case any nested
        /// Document Type from this package is provided.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentTypeIdentity">Document Type to retrieve.</param>
        /// <param name="useCache">Message flag to use cache.</param>
        /// <returns>DocumentType object.</returns>
        public DocumentType GetDocumentType2(string sessionId, DocumentTypeIdentity documentTypeIdentity, bool useCache)
        {
            // Stays null when the reader finds no type for the identity, and the method then
            // returns null without error.
            DocumentType retVal = null;

            try
            {
                // Same loose session check as GetDocumentType; there is no artifact-level access
                // check.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // The caller's useCache flag goes to GetDocumentTypeFromCache unchanged. Apart
                // from that flag, this method matches GetDocumentType, including the
                // RootDocumentType fallback below.
                retVal = captureRepository.GetDocumentTypeFromCache(documentTypeIdentity, useCache);
                // Same rule as GetDocumentType: only a null or empty name is replaced, so a named
                // type keeps its own name.
                if (retVal != null && string.IsNullOrEmpty(retVal.Name))
                {
                    retVal.Name = "RootDocumentType";
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Gets xml document of Document Type
        /// of the Document.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentTypeIdentity">Identity of the Document Type to retrieve.</param>
        /// <returns>String containing the xml document of the Document Type.</returns>
        public string GetDocumentTypeAsXml(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            // Holds the XML text produced by the reader; null only if the reader itself returns
            // null.
            string retVal = null;
            try
            {
                // Unlike GetDocumentTypesAsXml, this single-type XML read accepts the loose
                // All/None session check.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                // The serialization to XML happens in the reader; this method only adds the
                // session check and the exception conversion.
                retVal = new CaptureConfigurationReader().GetDocumentTypeAsXml(documentTypeIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Saves a Root Folder.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="folderType">The Root Folder Type to save.</param>
        /// <param name="status">enum value to indicate whether the item is checkin or checkout.</param>
        public void SaveFolderType(string sessionId, FolderType folderType, short status)
        {
            // Both argument checks run before the try, so a null folder type or identity raises
            // ArgumentValidator's exception directly, without conversion by ExceptionHandler. The
            // second check reads folderType.Identity and relies on the first check having passed.
            ArgumentValidator.ValidateForNotNull("FolderType", folderType);
            ArgumentValidator.ValidateForNotNull("FolderTypeIdentity", folderType.Identity);
            try
            {
                // ValidateSession returns the whole Session rather than just a ResourceIdentity
                // because LogOnProtocol is needed further down to decide whether a recent item is
                // written.
                Session session = SessionValidator.ValidateSession(ref sessionId, false, AclType.Write, PermissionType.Write);
                // The resource identity is rebuilt from session.ResourceId and reused for the
                // access check, the save and the recent item, so all three act for the same
                // caller.
                ResourceIdentity resourceIdentity = new ResourceIdentity();
                resourceIdentity.Id = session.ResourceId;
                // A version of 0 skips the artifact access check entirely. Any other version, for
                // example 2, must pass a write check against that exact id and version before the
                // writer is reached.
                if (folderType.Identity.Version != 0)
                {
                    SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.All, PermissionType.Write, folderType.Identity.Id, folderType.Identity.Version);
                }

                CaptureConfigurationWriter captureRepository = new CaptureConfigurationWriter();
                // The short status is cast straight to CaptureItemStatus with no range check, so
                // callers must send a value that the enum defines.
                captureRepository.SaveFolderType(resourceIdentity, folderType, (CaptureItemStatus)status);

                // Adding FolderType entry to Recent Items.
                if (session.LogOnProtocol == LogOnProtocol.BasicHttps)
                {
                    // Only BasicHttps sessions record recent items. The entry takes the folder
                    // type's id and name and is written after the save has returned, so a save
                    // that throws leaves no recent item behind.
                    RecentItem recentItem = new RecentItem();
                    recentItem.Identity = new RecentItemIdentity();
                    recentItem.Identity.Id = folderType.Identity.Id;
                    recentItem.Identity.Name = folderType.Identity.Name;
                    recentItem.RecentItemType = RecentItemType.Capture_FolderType;
                    // A new ServerWriter stores the recent item for the caller's resource; a
                    // failure here is converted like any other exception, even though the folder
                    // type has already been saved.
                    new ServerWriter().SaveRecentItem(resourceIdentity, recentItem);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Checks out the Root Folder Type.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="folderTypeIdentity">Identity of folder type to check out..</param>
        public void LockFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            // Checked before the try, so a null identity is reported by ArgumentValidator directly
            // rather than as a converted fault.
            ArgumentValidator.ValidateForNotNull("FolderTypeIdentity", folderTypeIdentity);
            try
            {
                // Locking needs a Write/Write session, and the returned resource identity is then
                // used both for the access check and as the owner of the lock.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                // Write access is checked on the exact id and version being locked. Unlike the
                // unlock paths, no source control checkout check is made before locking.
                SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.All, PermissionType.Write, folderTypeIdentity.Id, folderTypeIdentity.Version);
                CaptureConfigurationWriter captureRepository = new CaptureConfigurationWriter();
                // The lock itself is performed by the writer for this caller's resource.
                captureRepository.LockFolderType(resourceIdentity, folderTypeIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Checks in a Root Folder Type that has been locked for editing.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="folderTypeIdentity">Identity of Root Folder Type to Check in.</param>
        public void UnlockFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            // Same pre-try null check as LockFolderType.
            ArgumentValidator.ValidateForNotNull("FolderTypeIdentity", folderTypeIdentity);
            try
            {
                // The resource identity is kept because the writer needs it to unlock on behalf of
                // this caller.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                // The caller must hold write access to this exact id and version before any unlock
                // is attempted.
                SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.All, PermissionType.Write, folderTypeIdentity.Id, folderTypeIdentity.Version);
                SourceControlItemIdentity sourceControlItemIdentity = new SourceControlItemIdentity();
                // Only the id is set on the source control identity; that is all the checkout
                // check receives apart from the item type.
                sourceControlItemIdentity.Id = folderTypeIdentity.Id;
                // When source control is enabled, the checkout state is validated before the
                // unlock; with source control off this call does nothing.
                this.checkIfCaptureItemIsCheckedOut(sourceControlItemIdentity, SourceControlItemType.FolderType);
                CaptureConfigurationWriter captureRepository = new CaptureConfigurationWriter();
                // Regular unlock passes the caller's resource, whereas ForceUnlockFolderType
                // passes only the folder type identity.
                captureRepository.UnlockFolderType(resourceIdentity, folderTypeIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Checks in a Root Folder Type that has been locked for editing.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="folderTypeIdentity">Identity of Root Folder to Check in.</param>
        public void ForceUnlockFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("FolderTypeIdentity", folderTypeIdentity);
            try
            {
                // Session validation and the access check are nested in one expression. The
                // resource identity is not kept because the forced unlock below does not take it.
                SessionValidator.ValidateArtifactAccess(SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write), AccessType.All, PermissionType.Write, folderTypeIdentity.Id, folderTypeIdentity.Version);
                SourceControlItemIdentity sourceControlItemIdentity = new SourceControlItemIdentity();
                sourceControlItemIdentity.Id = folderTypeIdentity.Id;
                // The source control checkout check runs for a forced unlock just as it does for a
                // regular one.
                this.checkIfCaptureItemIsCheckedOut(sourceControlItemIdentity, SourceControlItemType.FolderType);
                CaptureConfigurationWriter captureRepository = new CaptureConfigurationWriter();
                // Only the folder type identity reaches the writer, with no caller resource,
                // unlike UnlockFolderType.
                captureRepository.ForceUnlockFolderType(folderTypeIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Deletes a Root Folder.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="folderTypeIdentity">Identity of Root Folder to delete.</param>
        /// <param name="deletePreviousVersions">True to delete previous versions; otherwise false.</param>
        public void DeleteFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity, bool deletePreviousVersions)
        {
            // Checked before the try; a null identity is reported directly by ArgumentValidator.
            ArgumentValidator.ValidateForNotNull("FolderTypeIdentity", folderTypeIdentity);
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                // Deleting requires write access on the exact version named in the request.
                SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.All, PermissionType.Write, folderTypeIdentity.Id, folderTypeIdentity.Version);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // The latest stored version decides two things: whether the source control check
                // runs and the isLatest flag handed to the writer.
                double latestVersion = captureRepository.GetFolderTypeLatestVersion(folderTypeIdentity);
                bool isLatestFolderType = false;
                // The doubles are compared exactly. With a latest version of 3 and a request for
                // version 3, the item counts as latest and is checked against source control; a
                // request for version 2 skips that check and passes false.
                if (latestVersion == folderTypeIdentity.Version)
                {
                    isLatestFolderType = true;
                    SourceControlItemIdentity sourceControlItemIdentity = new SourceControlItemIdentity();
                    sourceControlItemIdentity.Id = folderTypeIdentity.Id;
                    this.checkIfCaptureItemIsCheckedOut(sourceControlItemIdentity, SourceControlItemType.FolderType);
                }
                CaptureConfigurationWriter captureWriter = new CaptureConfigurationWriter();
                // deletePreviousVersions comes straight from the caller and isLatestFolderType
                // from the comparison above; the last argument is passed as null.
                captureWriter.DeleteFolderType(resourceIdentity, folderTypeIdentity, deletePreviousVersions, isLatestFolderType, null);
            }
            catch (UserException userException)
            {
                // When the writer reports Capture_DeleteItem_AssociatedToCV and carries an inner
                // exception, that inner exception is converted instead, so the caller sees the
                // underlying cause. Every other UserException is converted as it is.
                if (userException.ErrorCode == ErrorCode.Capture_DeleteItem_AssociatedToCV && userException.InnerException != null && userException.ErrorCode != ErrorCode.Capture_DeleteItem_AssociatedWithTask)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(userException.InnerException);
                }
                else
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(userException);
                }
            }
            catch (Exception e)
            {
                // Exceptions that are not UserException take the general conversion path.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Returns the collection containing information of the Root Folder Type in a package.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="folderTypeFilter">Filter object, including <see cref="AuditFilter.PageInfo"/> object for result pagination.</param>
        /// <returns>FolderTypeSummaryCollection containing FolderTypes.</returns>
        public FolderTypeSummaryCollection GetFolderTypes(string sessionId, FolderTypeFilter folderTypeFilter)
        {
            // Checked before the try, so a null filter surfaces as ArgumentValidator's exception
            // rather than as a converted fault.
            ArgumentValidator.ValidateForNotNull("folderTypeFilter", folderTypeFilter);
            FolderTypeSummaryCollection retVal = null;
            try
            {
                // Listing folder types only needs a valid session; the resource identity is used
                // below to scope the filter.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                // The filter's Resource is overwritten with the caller's resource, so any Resource
                // value a client sent is ignored.
                folderTypeFilter.Resource = resourceIdentity;
                // Category access is checked against the category exactly as sent, before the
                // special case below can clear it.
                new CategoryAccessor().CheckCategoryAccess(folderTypeFilter.Category, folderTypeFilter.Resource);
                if (folderTypeFilter.Category != null)
                {
                    // When the category is this one fixed id, the filter's category is set to null
                    // before the reader runs. The filter object is changed in place, so it reaches
                    // the reader with no category.
                    if (folderTypeFilter.Category.Id == "DF6F07856D1D47BBB68F35901162EAD1")
                    {
                        folderTypeFilter.Category = null;
                    }
                }

                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // The reader returns the summaries first; source control statuses are layered onto
                // them afterwards.
                retVal = captureRepository.GetFolderTypes(folderTypeFilter);
                // Statuses are fetched only when source control is enabled. Otherwise the
                // collection is empty, the loop below is skipped and each summary keeps the status
                // the reader gave it.
                var sourceControlItems = this.GetSourceControlItemCollection(SourceControlItemType.FolderType);
                if (sourceControlItems.Count > 0)
                {
                    foreach (var item in retVal)
                    {
                        // For each summary, the first source control item with the same id
                        // supplies the status. With no match, FirstOrDefault yields the default
                        // value of the status type, not Local as in GetDocumentGroups. Each lookup
                        // scans the whole list, so n summaries and m items cost n × m comparisons.
                        item.SourceControlStatus = sourceControlItems.Where(z => z.SourceControlItemIdentity.Id == item.Identity.Id).Select(z => z.Status).FirstOrDefault();
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Returns the collection containing information of the versions of an Folder Type in a package.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="folderTypeIdentity">Folder Type identity whose version needs to be fetched.</param>
        /// <returns>VersionCollection containing versions of folder type.</returns>
        public VersionCollection GetFolderTypeVersions(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            // Null unless the reader returns a collection.
            VersionCollection retVal = null;
            try
            {
                // Version lists only need a valid session, with no artifact access check on the
                // folder type.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // No null check is made on the identity here; it goes to the reader as given.
                retVal = captureRepository.GetFolderTypeVersions(folderTypeIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Gets information of the Root Folder Type (required to open the Root Folder Type of a package during editing).
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="folderTypeIdentity">Folder Type identity to get folder type.</param>
        /// <returns>FolderType that needs to edited.</returns>
        public FolderType GetFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            // Non-editing read: GetFolderTypeInternal with false uses the looser All/None session
            // check, loads the plain folder type and records no recent item.
            return this.GetFolderTypeInternal(sessionId, folderTypeIdentity, false);
        }

        /// <summary>
        /// Returns the Capture Items that exist in the package.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentTypeIdentityCollection">Document Types.</param>
        /// <param name="folderTypeIdentityCollection">Folder Type.</param>
        /// <returns>CaptureConfigurationItems containing CaptureConfigurationItem.</returns>
        public CaptureConfigurationItems GetCaptureConfigurationItems(string sessionId, DocumentTypeIdentityCollection documentTypeIdentityCollection, FolderTypeIdentityCollection folderTypeIdentityCollection)
        {
            // Both result lists are created up front, so the caller gets non-null collections even
            // when no identity resolves.
            CaptureConfigurationItems captureConfigurationItems = new CaptureConfigurationItems();
            captureConfigurationItems.ExtractionGroups = new AssociatedDocumentTypeCollection();
            captureConfigurationItems.Folders = new AssociatedFolderTypeCollection();

            // This method has no try block. Argument failures and reader errors leave it without
            // conversion, while GetDocumentGroupIdentity, called for each document type, converts
            // its own errors.
            CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
            // The null checks run after the reader has been built; a null collection stops the
            // method before any lookup.
            ArgumentValidator.ValidateForNotNull("documentTypeIdentityCollection", documentTypeIdentityCollection);
            ArgumentValidator.ValidateForNotNull("folderTypeIdentityCollection", folderTypeIdentityCollection);

            // Collects the document type identities that will actually be resolved, filled through
            // AddUnique.
            DocumentTypeIdentityCollection uniqueExtractionGroupCollection = new DocumentTypeIdentityCollection();

            if (documentTypeIdentityCollection.Count > 0)
            {
                foreach (DocumentTypeIdentity item in documentTypeIdentityCollection)
                {
                    // Items with a null or empty id are skipped; the rest go through AddUnique
                    // before any lookup is made.
                    if (!string.IsNullOrEmpty(item.Id))
                    {
                        uniqueExtractionGroupCollection.AddUnique(item);
                    }
                }
            }

            if (uniqueExtractionGroupCollection.Count > 0)
            {
                // Each collected document type is resolved on its own, so k types mean k group
                // lookups.
                foreach (DocumentTypeIdentity item in uniqueExtractionGroupCollection)
                {
                    DocumentGroupIdentity documentGroupIdentity = null;
                    // Every item here already has an id because of the filter above, so this check
                    // never skips anything.
                    if (!string.IsNullOrEmpty(item.Id))
                    {
                        // Each document type is mapped to its group through the public
                        // GetDocumentGroupIdentity, which validates the session again on every
                        // iteration. Types for which no group is found are left out of the result.
                        documentGroupIdentity = this.GetDocumentGroupIdentity(sessionId, item);
                        if (documentGroupIdentity != null)
                        {
                            // The entry pairs the document group that was found with the requested
                            // document type identity itself.
                            AssociatedDocumentType associatedDocumentType = new AssociatedDocumentType();
                            associatedDocumentType.DocumentTypeIdentity = new DocumentTypeIdentity();
                            associatedDocumentType.DocumentGroupIdentity = documentGroupIdentity;
                            associatedDocumentType.DocumentTypeIdentity = new DocumentTypeIdentity();
                            associatedDocumentType.DocumentTypeIdentity = item;
                            captureConfigurationItems.ExtractionGroups.Add(associatedDocumentType);
                        }
                    }
                }
            }

            // Same collection step for folder types: non-empty ids go through AddUnique before any
            // lookup.
            FolderTypeIdentityCollection uniqueFolderCollection = new FolderTypeIdentityCollection();

            if (folderTypeIdentityCollection.Count > 0)
            {
                foreach (FolderTypeIdentity item in folderTypeIdentityCollection)
                {
                    // Folder type identities with a null or empty id are dropped here and never
                    // reach the reader.
                    if (!string.IsNullOrEmpty(item.Id))
                    {
                        uniqueFolderCollection.AddUnique(item);
                    }
                }
            }

            if (uniqueFolderCollection.Count > 0)
            {
                foreach (FolderTypeIdentity item in uniqueFolderCollection)
                {
                    // This repeats the filter above, so every item reaching here has an id.
                    if (!string.IsNullOrEmpty(item.Id))
                    {
                        // Each folder type is resolved to its root folder type through the reader.
                        // A folder type with no root found is left out of the result.
                        FolderType folderType = captureRepository.GetRootFolderType(item);
                        if (folderType != null)
                        {
                            AssociatedFolderType associatedFolderType = new AssociatedFolderType();
                            // The root folder type found supplies RootFolderTypeIdentity, while
                            // the requested identity is kept as FolderTypeIdentity.
                            associatedFolderType.RootFolderTypeIdentity = folderType.Identity;
                            associatedFolderType.FolderTypeIdentity = new FolderTypeIdentity();
                            associatedFolderType.FolderTypeIdentity = item;
                            captureConfigurationItems.Folders.Add(associatedFolderType);
                        }
                    }
                }
            }

            // May hold fewer entries than were requested when identities were empty or did not
            // resolve.
            return captureConfigurationItems;
        }

        /// <summary>
        /// Returns the information of the Root Folder Type.
        /// Contains all the parameter of the Folder Type, including the formatter, validators associated with the Root Folder Type.
        /// This call is required when Editing the Root Folder Type.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="folderTypeIdentity">FolderType Identity.</param>
        /// <returns>FolderType that needs to edited.</returns>
        public FolderType GetFolderTypeConfiguration(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            // Editing read: passing true makes GetFolderTypeInternal ask for a Write/Read session,
            // load the full configuration and, for BasicHttps sessions, record a recent item.
            return this.GetFolderTypeInternal(sessionId, folderTypeIdentity, true);
        }

        /// <summary>
        /// Gets xml document of the Root Folder Type.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="folderTypeIdentity">Identity of the Root Folder Type to retrieve.</param>
        /// <returns>String containing the xml document of the Root Folder Type.</returns>
        public string GetFolderTypeAsXml(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            string retVal = null;
            try
            {
                // As with the document type XML list, this XML read asks for AclType.Write with
                // PermissionType.Read.
                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Read);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // XML serialization of the root folder type is done by the reader.
                retVal = captureRepository.GetFolderTypeAsXml(folderTypeIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Saves a document group and associated document type.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentGroup">Document group that needs to be saved.</param>
        /// <param name="status">enum value to indicate whether the item is checkin or checkout.</param>
        /// <param name="releaseAssociatedClassificationGroups">Relase associated clssification group.</param>
        /// <param name="options">Object to decide about association</param>
        /// <returns>Capture errors</returns>
        public CaptureErrorCollection SaveDocumentGroup(string sessionId, DocumentGroup documentGroup, short status, bool releaseAssociatedClassificationGroups, SaveArtefactOptions options)
        {
            // Stays null until the writer returns its error collection, which is what the caller
            // receives.
            CaptureErrorCollection captureErrorCollection = null;
            // options is checked before the try. It drives both the capture solution handling and
            // the status and release flag that are passed to the writer.
            ArgumentValidator.ValidateForNotNull("options", options);
            try
            {
                // The full Session is needed for LogOnProtocol when deciding whether to record a
                // recent item.
                Session session = SessionValidator.ValidateSession(ref sessionId, false, AclType.Write, PermissionType.Write);
                ResourceIdentity resourceIdentity = new ResourceIdentity();
                resourceIdentity.Id = session.ResourceId;
                // As with folder types, a version of 0 skips the artifact access check; any other
                // version must pass a write check on that id and version.
                if (documentGroup.Identity.Version != 0)
                {
                    SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.All, PermissionType.Write, documentGroup.Identity.Id, documentGroup.Identity.Version);
                }

                // Name validation runs before any capture solution is touched, so an invalid name
                // rejects the save without deleting anything.
                this.ValidateDocumentGroup(documentGroup);
                SourceControlItemIdentity sourceControlItemIdentity = new SourceControlItemIdentity();
                sourceControlItemIdentity.Id = documentGroup.Identity.Id;

                CaptureSolutionService captureSolutionService = new CaptureSolutionService();
                // Collects the capture solutions that reference this group as an extraction group;
                // their count decides which of the three branches below runs.
                CaptureSolutionIdentityCollection associatedCaptureSolutions = captureSolutionService.IsArtefactInCaptureSolution(CaptureSolutionArtefactType.ExtractionGroup, documentGroup.Identity.Id);

                CaptureConfigurationWriter captureRepository = new CaptureConfigurationWriter();
                // The root document type's name is cleared, and so is the identity name of the
                // document type whose id matches the root's. Reads later fill in a display name
                // again, either RootDocumentType or a localized root label.
                documentGroup.RootDocumentType.Name = string.Empty;
                DocumentType rootDocType = documentGroup.DocumentTypes.Find(x => x.Identity.Id == documentGroup.RootDocumentType.Id);
                // If no document type carries the root's id, only the group's root reference is
                // cleared.
                if (rootDocType != null)
                {
                    rootDocType.Identity.Name = string.Empty;
                }

                // Three cases. If capture solutions reference the group and the options do not
                // allow dropping them, CaptureSolution_AssociatedArtefact_CannotRemoveAssociation
                // is thrown before any write. If they reference it and dropping is allowed, each
                // one is deleted and then the group is saved. If none reference it, the group is
                // saved directly.
                if (associatedCaptureSolutions.Count > 0 && !options.RemoveCaptureSolutionAssociation)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CaptureSolution_AssociatedArtefact_CannotRemoveAssociation, null);
                }
                else if (associatedCaptureSolutions.Count > 0 && options.RemoveCaptureSolutionAssociation)
                {
                    foreach (CaptureSolutionIdentity captureSolutionIdentity in associatedCaptureSolutions)
                    {
                        // Each referencing capture solution is deleted through
                        // CaptureSolutionService with the caller's session, before the group is
                        // written.
                        captureSolutionService.DeleteCaptureSolution(sessionId, captureSolutionIdentity, true, false);
                    }

                    // The writer takes its status and release flag from the options object:
                    // options.Status and options.ReleaseAssociatedClassificationGroups.
                    captureErrorCollection = captureRepository.SaveDocumentGroup(resourceIdentity, documentGroup, (CaptureItemStatus)options.Status, options.ReleaseAssociatedClassificationGroups);

                    // Adding DocumentGroup entry to Recent Items.
                    if (session.LogOnProtocol == LogOnProtocol.BasicHttps)
                    {
                        // Recent item for BasicHttps sessions, written only after the save has
                        // returned.
                        RecentItem recentItem = new RecentItem();
                        recentItem.Identity = new RecentItemIdentity();
                        recentItem.Identity.Id = documentGroup.Identity.Id;
                        recentItem.Identity.Name = documentGroup.Identity.Name;
                        recentItem.RecentItemType = RecentItemType.Capture_DocumentGroup;
                        new ServerWriter().SaveRecentItem(resourceIdentity, recentItem);
                    }
                }
                else
                {
                    // Same save and recent-item step as the branch above, reached when no capture
                    // solution references the group.
                    captureErrorCollection = captureRepository.SaveDocumentGroup(resourceIdentity, documentGroup, (CaptureItemStatus)options.Status, options.ReleaseAssociatedClassificationGroups);

                    // Adding DocumentGroup entry to Recent Items.
                    if (session.LogOnProtocol == LogOnProtocol.BasicHttps)
                    {
                        // The recent item uses the group's own identity id and name, as sent by
                        // the caller.
                        RecentItem recentItem = new RecentItem();
                        recentItem.Identity = new RecentItemIdentity();
                        recentItem.Identity.Id = documentGroup.Identity.Id;
                        recentItem.Identity.Name = documentGroup.Identity.Name;
                        recentItem.RecentItemType = RecentItemType.Capture_DocumentGroup;
                        new ServerWriter().SaveRecentItem(resourceIdentity, recentItem);
                    }
                }
            }
            catch (UserException e)
            {
                // Only UserException is caught here. A wrapped
                // GlobalFormatter_ReferenceToDeletedFormatter is re-created as a new UserException
                // with the same code, wrapping the outer exception, so the caller sees that
                // specific error.
                if (e.InnerException is UserException && ((UserException)e.InnerException).ErrorCode == ErrorCode.GlobalFormatter_ReferenceToDeletedFormatter)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.GlobalFormatter_ReferenceToDeletedFormatter, e));
                }

                // The same unwrapping applies to a validator that refers to a deleted global
                // validator.
                if (e.InnerException is UserException && ((UserException)e.InnerException).ErrorCode == ErrorCode.GlobalValidator_ReferenceToDeletedValidator)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.GlobalValidator_ReferenceToDeletedValidator, e));
                }
                else
                {
                    // Any other UserException, including the capture solution refusal thrown
                    // above, is converted as it is.
                    throw ExceptionHandler.ProcessExceptionAsFault(e);
                }
            }

            return captureErrorCollection;
        }

        /// <summary>
        /// Checks out a Document Group.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentGroupIdentity">Document Group identity that needs to be locked.</param>
        public void LockDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            // Checked before the try; a null identity is reported directly by ArgumentValidator.
            ArgumentValidator.ValidateForNotNull("DocumentGroupIdentity", documentGroupIdentity);
            try
            {
                // Locking a document group requires a Write/Write session for the caller.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                // Write access is checked on the exact id and version; no source control check is
                // made before locking.
                SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.All, PermissionType.Write, documentGroupIdentity.Id, documentGroupIdentity.Version);
                CaptureConfigurationWriter captureRepository = new CaptureConfigurationWriter();
                // The caller's resource becomes the owner of the lock taken by the writer.
                captureRepository.LockDocumentGroup(resourceIdentity, documentGroupIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Checks in a Document Group that has been locked for editing.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentGroupIdentity">Document Group identity that needs to be unlocked.</param>
        public void UnlockDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            // Checked before the try; a null identity is reported directly by ArgumentValidator.
            ArgumentValidator.ValidateForNotNull("DocumentGroupIdentity", documentGroupIdentity);
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                // Write access on the exact id and version is required before the unlock.
                SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.All, PermissionType.Write, documentGroupIdentity.Id, documentGroupIdentity.Version);
                SourceControlItemIdentity sourceControlItemIdentity = new SourceControlItemIdentity();
                sourceControlItemIdentity.Id = documentGroupIdentity.Id;
                // When source control is enabled, the checkout state of the group is validated
                // before the unlock.
                this.checkIfCaptureItemIsCheckedOut(sourceControlItemIdentity, SourceControlItemType.DocumentGroup);
                CaptureConfigurationWriter captureRepository = new CaptureConfigurationWriter();
                // The regular unlock passes the caller's resource to the writer.
                captureRepository.UnlockDocumentGroup(resourceIdentity, documentGroupIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Checks in a Document Group that has been locked for editing.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentGroupIdentity">Document Group identity that needs to be unlocked.</param>
        public void ForceUnlockDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            // Checked before the try; a null identity is reported directly by ArgumentValidator.
            ArgumentValidator.ValidateForNotNull("DocumentGroupIdentity", documentGroupIdentity);
            try
            {
                // The session check and the access check are nested; the resource identity is not
                // kept because the forced unlock does not use it.
                SessionValidator.ValidateArtifactAccess(SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write), AccessType.All, PermissionType.Write, documentGroupIdentity.Id, documentGroupIdentity.Version);
                SourceControlItemIdentity sourceControlItemIdentity = new SourceControlItemIdentity();
                sourceControlItemIdentity.Id = documentGroupIdentity.Id;
                // The source control checkout check applies to forced unlocks too.
                this.checkIfCaptureItemIsCheckedOut(sourceControlItemIdentity, SourceControlItemType.DocumentGroup);
                CaptureConfigurationWriter captureRepository = new CaptureConfigurationWriter();
                // Only the identity reaches the writer; no caller resource is passed.
                captureRepository.ForceUnlockDocumentGroup(documentGroupIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Returns the collection containing information of the Document Groups in a package.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentGroupFilter">Filter that restricts the returned Document Groups.</param>
        /// <returns>DocumentGroupSummaryCollection.</returns>
        public DocumentGroupSummaryCollection GetDocumentGroups(string sessionId, DocumentGroupFilter documentGroupFilter)
        {
            // Checked before the try, so a null filter raises ArgumentValidator's exception
            // directly.
            ArgumentValidator.ValidateForNotNull("documentGroupFilter", documentGroupFilter);
            DocumentGroupSummaryCollection retVal = null;
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                // Any Resource a client put on the filter is replaced by the caller's own
                // resource.
                documentGroupFilter.Resource = resourceIdentity;
                // Category access is checked against the category as sent, before the fixed-id
                // special case can clear it.
                new CategoryAccessor().CheckCategoryAccess(documentGroupFilter.Category, documentGroupFilter.Resource);
                if (documentGroupFilter.Category != null)
                {
                    // The same fixed category id as in GetFolderTypes clears the filter's category
                    // before the reader runs.
                    if (documentGroupFilter.Category.Id == "DF6F07856D1D47BBB68F35901162EAD1")
                    {
                        documentGroupFilter.Category = null;
                    }
                }

                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                retVal = captureRepository.GetDocumentGroups(documentGroupFilter);
                // The collection is empty when source control is off, which leaves the summaries
                // as the reader produced them.
                var sourceControlItems = this.GetSourceControlItemCollection(SourceControlItemType.DocumentGroup);
                if (sourceControlItems.Count > 0)
                {
                    foreach (var item in retVal)
                    {
                        // Find returns the first match or null. A match copies both the status and
                        // the shared-project flag, while a summary with no match is marked Local.
                        // This differs from GetFolderTypes, which leaves the default status and
                        // never sets the shared flag.
                        var sourceControlItem = sourceControlItems.Find(z => z.SourceControlItemIdentity.Id == item.Identity.Id);
                        if (sourceControlItem != null)
                        {
                            item.SourceControlStatus = sourceControlItem.Status;
                            item.IsSharedProject = sourceControlItem.IsSharedCaptureProject;
                        }
                        else
                        {
                            item.SourceControlStatus = SourceControlItemStatus.Local;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Searches the Document Types with custom zoom in the Document Groups matching the filter.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentGroupFilter">Filter that restricts the searched Document Groups.</param>
        /// <returns>SearchArtifactsResultCollection.</returns>
        public SearchArtifactsResultCollection SearchDocumentTypesWithCustomZoom(string sessionId, DocumentGroupFilter documentGroupFilter)
        {
            // Checked before the try, so a null filter is reported directly.
            ArgumentValidator.ValidateForNotNull("documentGroupFilter", documentGroupFilter);
            SearchArtifactsResultCollection retVal = new SearchArtifactsResultCollection();
            try
            {
                // The session is validated here and again inside GetDocumentGroups with the
                // possibly updated id.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                documentGroupFilter.Resource = resourceIdentity;
                // Reusing GetDocumentGroups applies the same category access check, fixed-category
                // clearing and source control statuses before the search. The filter may therefore
                // reach the reader below with its category already cleared.
                DocumentGroupSummaryCollection documentGroups = this.GetDocumentGroups(sessionId, documentGroupFilter);
                // The reader searches only the groups returned above, using the same filter
                // object.
                retVal = new CaptureConfigurationReader().SearchDocumentTypesWithCustomZoom(documentGroups, documentGroupFilter);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Searches the Document Types and activity variants in the Document Groups matching the filter.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentGroupFilter">Filter that restricts the searched Document Groups.</param>
        /// <returns>SearchArtifactsResultCollection.</returns>
        public SearchArtifactsResultCollection SearchDocumentAndActivityVariants(string sessionId, DocumentGroupFilter documentGroupFilter)
        {
            // Checked before the try, so a null filter is reported directly.
            ArgumentValidator.ValidateForNotNull("documentGroupFilter", documentGroupFilter);
            SearchArtifactsResultCollection retVal = new SearchArtifactsResultCollection();
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                documentGroupFilter.Resource = resourceIdentity;
                // As in SearchDocumentTypesWithCustomZoom, the groups come from GetDocumentGroups,
                // so category handling and session validation happen twice.
                DocumentGroupSummaryCollection documentGroups = this.GetDocumentGroups(sessionId, documentGroupFilter);
                // The reader looks for document and activity variants within those groups only.
                retVal = new CaptureConfigurationReader().SearchDocumentAndActivityVariants(documentGroups, documentGroupFilter);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Returns the collection of version information of the Document Groups.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentGroupIdentity">Document Group identity whose versions need to be fetched.</param>
        /// <returns>VersionCollection.</returns>
        public VersionCollection GetDocumentGroupVersions(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            VersionCollection retVal = null;
            try
            {
                // Version lists only need a valid session.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // No null check is made on the identity; it goes to the reader as given.
                retVal = captureRepository.GetDocumentGroupVersions(documentGroupIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Returns information about the Document Group of a package.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentGroupIdentity">Document Group identity.</param>
        /// <returns>DocumentGroup.</returns>
        public DocumentGroup GetDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            // Non-editing read: the plain group, the All/None session check and no recent item.
            return this.GetDocumentGroupInternal(sessionId, documentGroupIdentity, false);
        }

        /// <summary>
        /// Returns the full configuration of the Document Group of a package, required when editing it.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentGroupIdentity">Document Group identity.</param>
        /// <returns>DocumentGroup.</returns>
        public DocumentGroup GetDocumentGroupConfiguration(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            // Editing read: a Write/Read session, the full configuration and, for BasicHttps
            // sessions, a recent item.
            return this.GetDocumentGroupInternal(sessionId, documentGroupIdentity, true);
        }

        /// <summary>
        /// Returns the Document Group that contains the given Document Type.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentTypeIdentity">Document Type identity.</param>
        /// <returns>DocumentGroup.</returns>
        public DocumentGroup GetDocumentGroup2(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            DocumentGroup retVal = null;
            try
            {
                // Resolving a group from one of its document types only needs a valid session.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // The group is found from the document type first; when none is found, the method
                // returns null without error.
                DocumentGroupIdentity documentGroupIdentity = captureRepository.GetDocumentGroupIdentity(documentTypeIdentity);
                if (documentGroupIdentity != null)
                {
                    retVal = captureRepository.GetDocumentGroup(documentGroupIdentity);
                }

                if (retVal != null)
                {
                    // The first document type with a null, empty or whitespace name gets the fixed
                    // label RootDocumentType. GetDocumentGroupInternal uses a localized root label
                    // instead, so the two reads can name the root differently.
                    var rootDocType = retVal.DocumentTypes.Find(x => string.IsNullOrWhiteSpace(x.Name));
                    if (rootDocType != null)
                    {
                        rootDocType.Name = "RootDocumentType";
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Deletes a Document Group.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentGroupIdentity">Document Group identity to be deleted.</param>
        /// <param name="deletePreviousVersions">True to delete previous version of Document Group. False otherwise.</param>
        /// <param name="options">Object to decide about association</param>
        public void DeleteDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity, bool deletePreviousVersions, DeleteArtefactOptions options)
        {
            // Both null checks run before the try, so their exceptions are not converted.
            ArgumentValidator.ValidateForNotNull("DocumentGroupIdentity", documentGroupIdentity);
            ArgumentValidator.ValidateForNotNull("options", options);
            ResourceIdentity resourceIdentity = null;
            try
            {
                // Deleting needs a Write/Write session; the resource identity also feeds the audit
                // entry.
                resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                // Write access on the exact version being deleted is required.
                SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.All, PermissionType.Write, documentGroupIdentity.Id, documentGroupIdentity.Version);

                CaptureConfigurationWriter captureRepository = new CaptureConfigurationWriter();
                CaptureConfigurationReader captureReader = new CaptureConfigurationReader();
                // The latest version decides whether the source control check runs and which
                // isLatest flag the writer gets.
                double latestVersion = captureReader.GetDocumentGroupLatestVersion(documentGroupIdentity);
                bool isLatestDocumentGroup = false;
                // Exact double comparison: latest 4 with a request for 4 counts as latest; a
                // request for 3 skips the checkout check.
                if (latestVersion == documentGroupIdentity.Version)
                {
                    isLatestDocumentGroup = true;
                    SourceControlItemIdentity sourceControlItemIdentity = new SourceControlItemIdentity();
                    sourceControlItemIdentity.Id = documentGroupIdentity.Id;
                    this.checkIfCaptureItemIsCheckedOut(sourceControlItemIdentity, SourceControlItemType.DocumentGroup);
                }

                CaptureSolutionService captureSolutionService = new CaptureSolutionService();
                CaptureSolutionIdentityCollection associatedCaptureSolutions = captureSolutionService.IsArtefactInCaptureSolution(CaptureSolutionArtefactType.ExtractionGroup, documentGroupIdentity.Id);

                // Same three-way rule as SaveDocumentGroup, but here the group is deleted first
                // and the referencing capture solutions afterwards.
                if (associatedCaptureSolutions.Count > 0 && !options.RemoveCaptureSolutionAssociation)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CaptureSolution_AssociatedArtefact_CannotRemoveAssociation, null);
                }
                else if (associatedCaptureSolutions.Count > 0 && options.RemoveCaptureSolutionAssociation)
                {
                    // With association removal allowed, the group goes first; if that delete
                    // throws, no capture solution is touched.
                    captureRepository.DeleteDocumentGroup(resourceIdentity, documentGroupIdentity, deletePreviousVersions, isLatestDocumentGroup, null);
                    foreach (CaptureSolutionIdentity captureSolutionIdentity in associatedCaptureSolutions)
                    {
                        // Each referencing capture solution is then deleted with the caller's
                        // session and the same flags used by the save path.
                        captureSolutionService.DeleteCaptureSolution(sessionId, captureSolutionIdentity, true, false);
                    }
                }
                else
                {
                    // Without referencing capture solutions, only the group is deleted.
                    captureRepository.DeleteDocumentGroup(resourceIdentity, documentGroupIdentity, deletePreviousVersions, isLatestDocumentGroup, null);
                }

                // The audit entry is written only after the delete, and any capture solution
                // deletions, returned without error.
                AuditExecutor.AddExtractionGroupAuditLog(AuditEntryType.DeleteExtractionGroup, documentGroupIdentity, resourceIdentity);
            }
            catch (UserException userException)
            {
                // Capture_DeleteItem_AssociatedToTagSet with an inner exception converts the inner
                // one, so the caller sees the cause; any other UserException is converted
                // unchanged.
                if (userException.ErrorCode == ErrorCode.Capture_DeleteItem_AssociatedToTagSet && userException.InnerException != null && userException.ErrorCode != ErrorCode.Capture_DeleteItem_AssociatedWithVRS)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(userException.InnerException);
                }
                else
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(userException);
                }
            }
            catch (Exception e)
            {
                // Non-UserException failures take the general path.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Saves a classification group and associates it with a Root Folder.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="classificationGroup">Classification Group that needs to be saved.</param>
        /// <param name="status">enum value to indicate whether the item is checkin or checkout.</param>
        /// <param name="options">Object to decide about association</param>
        public void SaveClassificationGroup(string sessionId, ClassificationGroup classificationGroup, short status, SaveArtefactOptions options)
        {
            // Both null checks run before the try, so their exceptions are not converted.
            ArgumentValidator.ValidateForNotNull("classificationGroup", classificationGroup);
            ArgumentValidator.ValidateForNotNull("options", options);

            try
            {
                // Only the resource identity is needed, since no recent item is written for
                // classification groups.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                // As with the other saves, a version of 0 skips the artifact access check.
                if (classificationGroup.Identity.Version != 0)
                {
                    SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.All, PermissionType.Write, classificationGroup.Identity.Id, classificationGroup.Identity.Version);
                }

                CaptureConfigurationWriter captureRepository = new CaptureConfigurationWriter();
                CaptureSolutionService captureSolutionService = new CaptureSolutionService();
                // Looks up capture solutions that reference this classification group; the same
                // three-way rule as for document groups follows.
                CaptureSolutionIdentityCollection associatedCaptureSolutions = captureSolutionService.IsArtefactInCaptureSolution(CaptureSolutionArtefactType.ClassificationGroup, classificationGroup.Identity.Id);
                if (associatedCaptureSolutions.Count > 0 && !options.RemoveCaptureSolutionAssociation)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CaptureSolution_AssociatedArtefact_CannotRemoveAssociation, null);
                }
                else if (associatedCaptureSolutions.Count > 0 && options.RemoveCaptureSolutionAssociation)
                {
                    foreach (CaptureSolutionIdentity captureSolutionIdentity in associatedCaptureSolutions)
                    {
                        // Each referencing capture solution is deleted before the classification
                        // group is saved.
                        captureSolutionService.DeleteCaptureSolution(sessionId, captureSolutionIdentity, true, false);
                    }

                    // The writer is given options.Status. No name validation or root renaming
                    // applies to classification groups.
                    captureRepository.SaveClassificationGroup(resourceIdentity, classificationGroup, (CaptureItemStatus)options.Status);
                }
                else
                {
                    // Direct save when no capture solution references the group.
                    captureRepository.SaveClassificationGroup(resourceIdentity, classificationGroup, (CaptureItemStatus)options.Status);
                }
            }
            catch (UserException uexception)
            {
                // Only a UserException whose inner exception is also a UserException gets special
                // treatment; the inner error code picks the message.
                UserException e = uexception.InnerException as UserException;
                if (e != null)
                {
                    if (e.ErrorCode == ErrorCode.Capture_AssociatedItem_CannotRemoveAssociation)
                    {
                        // CustomData is read as a string array, and the loop takes every third
                        // entry starting at index 2. With six entries, indexes 2 and 5 are read.
                        string[] customData = e.CustomData as string[];
                        string name = string.Empty;
                        for (int i = 2; i < customData.Length; i = i + 3)
                        {
                            // An entry is appended, after a line break, only if its text is not
                            // already a substring of the collected names. A later name contained
                            // in an earlier one, such as B after AB, is therefore dropped.
                            if (!name.Contains(customData[i]))
                            {
                                name = name + "\n" + customData[i];
                            }
                        }

                        string extractionGroupList = string.Empty;
                        // Names of the saved classification group's document groups that appear
                        // anywhere in CustomData are joined as name plus " ,"; for groups A and B
                        // this gives "A ,B ,".
                        foreach (DocumentGroupIdentity documentGroupIdentity in classificationGroup.DocumentGroups)
                        {
                            if (customData.Contains(documentGroupIdentity.Name))
                            {
                                extractionGroupList = extractionGroupList + documentGroupIdentity.Name + " ,";
                            }
                        }

                        // Only the final comma is removed, so "A ,B ," becomes "A ,B " with the
                        // trailing space kept; an empty list stays empty.
                        if (extractionGroupList.EndsWith(",", StringComparison.OrdinalIgnoreCase))
                        {
                            extractionGroupList = extractionGroupList.Substring(0, extractionGroupList.Length - 1);
                        }

                        // A new UserException with the same code carries the group list and the
                        // names as message arguments, wrapping the outer exception.
                        throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.Capture_AssociatedItem_CannotRemoveAssociation, uexception, extractionGroupList, name));
                    }
                    else if (e.ErrorCode == ErrorCode.Capture_MissingProcessApplicationForProcessAssociation)
                    {
                        // For a missing process application, the first CustomData entry, if there
                        // is one, is passed on as the name; an empty array gives an empty name.
                        string[] customData = e.CustomData as string[];
                        string name = string.Empty;
                        if (customData.Length > 0)
                        {
                            name = customData[0];
                        }

                        throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.Capture_MissingProcessApplicationForProcessAssociation, uexception, name));
                    }
                    else
                    {
                        // Other inner error codes convert the outer exception unchanged.
                        throw ExceptionHandler.ProcessExceptionAsFault(uexception);
                    }
                }
                else
                {
                    // A UserException with no UserException inside is converted unchanged.
                    throw ExceptionHandler.ProcessExceptionAsFault(uexception);
                }
            }
            catch (Exception e)
            {
                // Failures that are not UserException are converted here.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        ///  Checks out a classification group.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="classificationGroupIdentity">classification group identity that needs to be locked.</param>
        public void LockClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            // Checked before the try; a null identity is reported directly.
            ArgumentValidator.ValidateForNotNull("ClassificationGroupIdentity", classificationGroupIdentity);

            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                // Write access on the exact id and version is required; no source control check is
                // made before locking.
                SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.All, PermissionType.Write, classificationGroupIdentity.Id, classificationGroupIdentity.Version);
                CaptureConfigurationWriter captureRepository = new CaptureConfigurationWriter();
                // The caller's resource becomes the lock owner.
                captureRepository.LockClassificationGroup(resourceIdentity, classificationGroupIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Checks in a classification group that has been locked for editing.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="classificationGroupIdentity">Classification Group identity that needs to be unlocked.</param>
        /// <param name="isQuickCapture">Flag is to know quick capture item is unlocked</param>
        public void UnlockClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity, bool isQuickCapture)
        {
            // Checked before the try; a null identity is reported directly.
            ArgumentValidator.ValidateForNotNull("ClassificationGroupIdentity", classificationGroupIdentity);

            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                // The access check runs for every unlock, quick capture included.
                SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.All, PermissionType.Write, classificationGroupIdentity.Id, classificationGroupIdentity.Version);
                SourceControlItemIdentity sourceControlItemIdentity = new SourceControlItemIdentity();
                sourceControlItemIdentity.Id = classificationGroupIdentity.Id;
                // Quick capture unlocks skip the source control checkout check; all other unlocks
                // run it when source control is enabled.
                if (!isQuickCapture)
                {
                    this.checkIfCaptureItemIsCheckedOut(sourceControlItemIdentity, SourceControlItemType.ClassificationGroup);
                }

                CaptureConfigurationWriter captureRepository = new CaptureConfigurationWriter();
                // The writer unlocks on behalf of the caller's resource.
                captureRepository.UnlockClassificationGroup(resourceIdentity, classificationGroupIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Checks in a classification group that has been locked for editing.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="classificationGroupIdentity">Classification Group identity that needs to be unlocked.</param>
        public void ForceUnlockClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            // Checked before the try; a null identity is reported directly.
            ArgumentValidator.ValidateForNotNull("ClassificationGroupIdentity", classificationGroupIdentity);

            try
            {
                // The session and access checks are nested; the resource is not passed on because
                // the forced unlock takes only the identity.
                SessionValidator.ValidateArtifactAccess(SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write), AccessType.All, PermissionType.Write, classificationGroupIdentity.Id, classificationGroupIdentity.Version);
                SourceControlItemIdentity sourceControlItemIdentity = new SourceControlItemIdentity();
                sourceControlItemIdentity.Id = classificationGroupIdentity.Id;
                // Unlike UnlockClassificationGroup, no quick capture exemption exists here, so the
                // checkout check always runs when source control is enabled.
                this.checkIfCaptureItemIsCheckedOut(sourceControlItemIdentity, SourceControlItemType.ClassificationGroup);
                CaptureConfigurationWriter captureRepository = new CaptureConfigurationWriter();
                captureRepository.ForceUnlockClassificationGroup(classificationGroupIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Deletes a Classification Group.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="classificationGroupIdentity">Classification Group identity to be deleted.</param>
        /// <param name="deletePreviousVersions">True to delete previous version of Classification Group. False otherwise.</param>
        /// <param name="options">Object to decide about association</param>
        public void DeleteClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity, bool deletePreviousVersions, DeleteArtefactOptions options)
        {
            // Both null checks run before the try.
            ArgumentValidator.ValidateForNotNull("ClassificationGroupIdentity", classificationGroupIdentity);
            ArgumentValidator.ValidateForNotNull("options", options);
            ResourceIdentity resourceIdentity = null;
            try
            {
                // The resource identity is used for the delete and for the audit entry.
                resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.All, PermissionType.Write, classificationGroupIdentity.Id, classificationGroupIdentity.Version);
                CaptureConfigurationWriter captureRepository = new CaptureConfigurationWriter();
                CaptureConfigurationReader captureReader = new CaptureConfigurationReader();

                // The latest stored version decides whether this delete counts as latest and
                // whether the checkout check runs.
                double latestVersion = captureReader.GetClassificationGroupLatestVersion(classificationGroupIdentity);
                bool isLatestClassificationGroup = false;
                // Exact double comparison: latest 2 with a request for 2 counts as latest; a
                // request for 1 passes false and skips the check.
                if (latestVersion == classificationGroupIdentity.Version)
                {
                    isLatestClassificationGroup = true;
                    SourceControlItemIdentity sourceControlItemIdentity = new SourceControlItemIdentity();
                    sourceControlItemIdentity.Id = classificationGroupIdentity.Id;
                    this.checkIfCaptureItemIsCheckedOut(sourceControlItemIdentity, SourceControlItemType.ClassificationGroup);
                }

                CaptureSolutionService captureSolutionService = new CaptureSolutionService();
                CaptureSolutionIdentityCollection associatedCaptureSolutions = captureSolutionService.IsArtefactInCaptureSolution(CaptureSolutionArtefactType.ClassificationGroup, classificationGroupIdentity.Id);

                // Same three-way capture solution rule as DeleteDocumentGroup: refuse, delete the
                // group then the solutions, or just delete the group.
                if (associatedCaptureSolutions.Count > 0 && !options.RemoveCaptureSolutionAssociation)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CaptureSolution_AssociatedArtefact_CannotRemoveAssociation, null);
                }
                else if (associatedCaptureSolutions.Count > 0 && options.RemoveCaptureSolutionAssociation)
                {
                    // The group is deleted before its referencing capture solutions.
                    captureRepository.DeleteClassificationGroup(resourceIdentity, classificationGroupIdentity, deletePreviousVersions, isLatestClassificationGroup, null);
                    foreach (CaptureSolutionIdentity captureSolutionIdentity in associatedCaptureSolutions)
                    {
                        captureSolutionService.DeleteCaptureSolution(sessionId, captureSolutionIdentity, true, false);
                    }
                }
                else
                {
                    captureRepository.DeleteClassificationGroup(resourceIdentity, classificationGroupIdentity, deletePreviousVersions, isLatestClassificationGroup, null);
                }

                // The audit entry is written only when every step above has returned.
                AuditExecutor.AddClassificationGroupAuditLog(AuditEntryType.DeleteClassificationGroup, classificationGroupIdentity, resourceIdentity);
            }
            catch (UserException userException)
            {
                // Capture_DeleteItem_AssociatedToCG with an inner exception converts the inner
                // one; any other UserException is converted unchanged.
                if (userException.ErrorCode == ErrorCode.Capture_DeleteItem_AssociatedToCG && userException.InnerException != null && userException.ErrorCode != ErrorCode.Capture_DeleteItem_AssociatedWithProcessApp)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(userException.InnerException);
                }
                else
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(userException);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Returns the collection containing information of Classification Group in a package.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="classificationGroupFilter">Filter that contains the classification group identity whose information is to be fetched.</param>
        /// <returns>ClassificationGroupCollection.</returns>
        public ClassificationGroupSummaryCollection GetClassificationGroups(string sessionId, ClassificationGroupFilter classificationGroupFilter)
        {
            // Checked before the try, so a null filter is reported directly.
            ArgumentValidator.ValidateForNotNull("classificationGroupFilter", classificationGroupFilter);
            ClassificationGroupSummaryCollection retVal = null;
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                // The caller's resource replaces any Resource on the filter.
                classificationGroupFilter.Resource = resourceIdentity;
                // Category access is checked before the fixed category id is cleared.
                new CategoryAccessor().CheckCategoryAccess(classificationGroupFilter.Category, classificationGroupFilter.Resource);
                if (classificationGroupFilter.Category != null)
                {
                    // The same fixed category id as in the other listings clears the filter's
                    // category.
                    if (classificationGroupFilter.Category.Id == "DF6F07856D1D47BBB68F35901162EAD1")
                    {
                        classificationGroupFilter.Category = null;
                    }
                }

                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                retVal = captureRepository.GetClassificationGroups(classificationGroupFilter);
                // Empty when source control is off, and the status loop is then skipped.
                var sourceControlItems = this.GetSourceControlItemCollection(SourceControlItemType.ClassificationGroup);
                if (sourceControlItems.Count > 0)
                {
                    foreach (var item in retVal)
                    {
                        // First match by id; a summary with no match is marked Local.
                        var sourceControlItem = sourceControlItems.Find(z => z.SourceControlItemIdentity.Id == item.Identity.Id);
                        if (sourceControlItem != null)
                        {
                            item.SourceControlStatus = sourceControlItem.Status;
                            item.IsSharedProject = sourceControlItem.IsSharedCaptureProject;
                            // Items in a shared project get ForCheckOut regardless of the stored
                            // status. Only the classification group listing applies this override.
                            if (item.IsSharedProject)
                            {
                                item.SourceControlStatus = SourceControlItemStatus.ForCheckOut;
                            }
                        }
                        else
                        {
                            item.SourceControlStatus = SourceControlItemStatus.Local;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Returns the collection of version information of the classification groups.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="classificationGroupIdentity">Classification Group identity whose version needs to be fetched.</param>
        /// <returns>VersionCollection.</returns>
        public VersionCollection GetClassificationGroupVersions(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            VersionCollection retVal = null;
            try
            {
                // Version lists only need a valid session.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // The identity goes to the reader without a null check.
                retVal = captureRepository.GetClassificationGroupVersions(classificationGroupIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Returns the collection of version information of the Classification Groups with status information.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="classificationGroupIdentity">Identity of Classification Group.</param>
        /// <returns>VersionSummaryCollection.</returns>
        public VersionSummaryCollection GetClassificationGroupVersions2(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            VersionSummaryCollection retVal = null;
            try
            {
                // This variant returns version summaries with status information, read through
                // GetClassificationGroupVersions2.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                retVal = captureRepository.GetClassificationGroupVersions2(classificationGroupIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Returns the collection of version information of the Document Groups with status information.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentGroupIdentity">Identity of Document Group.</param>
        /// <returns>VersionSummaryCollection.</returns>
        public VersionSummaryCollection GetDocumentGroupVersions2(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            VersionSummaryCollection retVal = null;
            try
            {
                // Same pattern as the classification group variant, for document groups.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                retVal = captureRepository.GetDocumentGroupVersions2(documentGroupIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Returns the collection of version information of the folder types with status information.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="folderTypeIdentity">Folder Type identity whose version needs to be fetched.</param>
        /// <returns>VersionSummaryCollection.</returns>
        public VersionSummaryCollection GetFolderTypeVersions2(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            VersionSummaryCollection retVal = null;
            try
            {
                // Same pattern, for folder types.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                retVal = captureRepository.GetFolderTypeVersions2(folderTypeIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Returns information about the Classification Group associated with a specific Root Folder.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="classificationGroupIdentity">Identity of Classification Group.</param>
        /// <returns>ClassificationGroup.</returns>
        public ClassificationGroup GetClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            // Checked before the try, so a null identity is reported directly.
            ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
            ClassificationGroup retVal = null;

            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                // GetArtifactAccess returns a PermissionType for this id and version, unlike
                // ValidateArtifactAccess on write paths, which is given the required permission.
                // The level is computed before the group is loaded.
                PermissionType resourcePermissionType = SessionValidator.GetArtifactAccess(resourceIdentity, AccessType.All, classificationGroupIdentity.Id, classificationGroupIdentity.Version);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                retVal = captureRepository.GetClassificationGroup(classificationGroupIdentity);
                // The caller's permission level travels with the returned group as
                // ResourcePermissionType.
                retVal.ResourcePermissionType = resourcePermissionType;
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Returns the identity of Classification Group in a package.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="classificationGroupIdentity">Classification Group identity.</param>
        /// <returns>ClassificationGroup identity.</returns>
        public ClassificationGroupIdentity GetClassificationGroupIdentity(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            try
            {
                // Resolving an identity only needs a valid session.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // Returns the reader's identity directly; nothing is added here.
                return captureRepository.GetClassificationGroupIdentity(classificationGroupIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Returns the identity of the Document Group.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentGroupIdentity">Document Group identity.</param>
        /// <returns>DocumentGroupIdentity.</returns>
        public DocumentGroupIdentity GetDocumentGroupIdentity2(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            try
            {
                // Same shape as GetClassificationGroupIdentity, for document groups.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // This overload takes a document group identity; GetDocumentGroupIdentity takes a
                // document type identity and resolves its group.
                return captureRepository.GetDocumentGroupIdentity(documentGroupIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Returns the identity of the Folder Type.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="folderTypeIdentity">Folder Type identity.</param>
        /// <returns>FolderTypeIdentity.</returns>
        public FolderTypeIdentity GetFolderTypeIdentity(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            try
            {
                // Same shape, for folder types.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                return captureRepository.GetFolderTypeIdentity(folderTypeIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Returns field group information as summary objects for specified document type.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentTypeIdentity">Document Type Identity for field values should be returned.</param>
        /// <returns>FieldGroupSummaryCollection</returns>
        public FieldGroupSummaryCollection GetDocumentTypeFieldGroups(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            // The collection is created before the try, and the System group is always added
            // first, so even a null or unmatched document type yields that one entry.
            FieldGroupSummaryCollection fieldGroupSummaryCollection = new FieldGroupSummaryCollection();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                FieldGroupSummary systemFieldGroup = new FieldGroupSummary();
                // GetDocumentTypeFields checks for this same id to return system fields, so the
                // two values must stay equal.
                systemFieldGroup.Id = "B1A99D47F86146D595095D83F58DB394";
                systemFieldGroup.Name = "System";
                fieldGroupSummaryCollection.Add(systemFieldGroup);

                // A null identity or this one fixed document type id gets only the System group.
                // Otherwise the type's own field groups follow, in stored order.
                if (documentTypeIdentity != null && documentTypeIdentity.Id != "298D0A0CFE2342A4BB66E240E9E2967D")
                {
                    CaptureConfigurationReader reader = new CaptureConfigurationReader();
                    // A new reader loads the document type; a null type or null FieldGroups leaves
                    // only the System group.
                    DocumentType documentType = reader.GetDocumentType(documentTypeIdentity);
                    if (documentType != null && documentType.FieldGroups != null)
                    {
                        foreach (var fieldGroup in documentType.FieldGroups)
                        {
                            FieldGroupSummary fieldGroupSummary = new FieldGroupSummary();
                            // Each summary carries only the group's id and name.
                            fieldGroupSummary.Id = fieldGroup.Identity.Id;
                            fieldGroupSummary.Name = fieldGroup.Name;
                            fieldGroupSummaryCollection.Add(fieldGroupSummary);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return fieldGroupSummaryCollection;
        }

        /// <summary>
        /// Returns all fields for specified document type and field group.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentTypeIdentity">Document type identity, for which the field groups should be returned.</param>
        /// <param name="fieldGroupIdentity">Field group identity from which the fields are to be retrieved.</param>
        /// <returns>FieldSummaryCollection.</returns>
        public FieldSummaryCollection GetDocumentTypeFields(string sessionId, DocumentTypeIdentity documentTypeIdentity, FieldGroupIdentity fieldGroupIdentity)
        {
            FieldSummaryCollection fieldSummaryCollection = null;
            try
            {
                // Field lists only need a valid session.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                // The System group id returns the constant system field list, a second fixed group
                // id returns export connector values, and any other id is looked up among the
                // document type's field groups.
                if (fieldGroupIdentity.Id == "B1A99D47F86146D595095D83F58DB394")
                {
                    fieldSummaryCollection = new FieldSummaryCollection();
                    // The empty collection is handed to the constants helper, and its return value
                    // replaces the local.
                    fieldSummaryCollection = DalsaTix.Core.Model.Constants.CaptureConfigurationConstants.GetDocumentTypeSystemFieldSummaryCollection(fieldSummaryCollection);
                }
                else if (fieldGroupIdentity.Id == "C9A10161A77946919461175EA1550146")
                {
                    fieldSummaryCollection = new FieldSummaryCollection();
                    // The export connector list comes from the constants helper in the same way;
                    // no document type is loaded for it.
                    fieldSummaryCollection = DalsaTix.Core.Model.Constants.CaptureConfigurationConstants.GetExportConnectorValuesFieldSummaryCollection(fieldSummaryCollection);
                }
                else
                {
                    CaptureConfigurationReader reader = new CaptureConfigurationReader();
                    // If the type, its field groups, the matching group or its fields are missing,
                    // the method returns null rather than an empty collection.
                    DocumentType documentType = reader.GetDocumentType(documentTypeIdentity);
                    if (documentType != null && documentType.FieldGroups != null)
                    {
                        // Matching is by field group id; the first group with that id is used.
                        var captureFieldGroup = documentType.FieldGroups.FirstOrDefault(f => f.Identity.Id == fieldGroupIdentity.Id);
                        if (captureFieldGroup != null && captureFieldGroup.Fields != null)
                        {
                            fieldSummaryCollection = new FieldSummaryCollection();
                            foreach (var captureField in captureFieldGroup.Fields)
                            {
                                FieldSummary fieldSummary = new FieldSummary();
                                fieldSummary.Id = captureField.Identity.Id;
                                fieldSummary.Name = captureField.Name;
                                fieldSummary.DisplayName = captureField.DisplayName;
                                // A missing display name falls back to the field name: a field
                                // named Total with no display name is shown as Total.
                                if (string.IsNullOrEmpty(fieldSummary.DisplayName))
                                {
                                    fieldSummary.DisplayName = fieldSummary.Name;
                                }
                                // The capture field type is converted through DataTypeConverter
                                // into the type used by field summaries.
                                fieldSummary.FieldType = DalsaTix.Core.Model.Constants.DataTypeConverter.ConvertDataType(captureField.FieldType);
                                fieldSummaryCollection.Add(fieldSummary);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return fieldSummaryCollection;
        }

        /// <summary>
        /// Returns field group information as summary objects for specified package.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="folderTypeIdentity">Folder identity for title values should be returned.</param>
        /// <returns>FieldGroupSummaryCollection</returns>
        public FieldGroupSummaryCollection GetFolderTypeFieldGroups(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            // As for document types, the System group is added before any lookup, so the result is
            // never empty.
            FieldGroupSummaryCollection fieldGroupSummaryCollection = new FieldGroupSummaryCollection();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                FieldGroupSummary systemFieldGroup = new FieldGroupSummary();
                // The same System group id as in GetDocumentTypeFieldGroups; GetFolderTypeFields
                // checks for it.
                systemFieldGroup.Id = "B1A99D47F86146D595095D83F58DB394";
                systemFieldGroup.Name = "System";
                fieldGroupSummaryCollection.Add(systemFieldGroup);

                // A null identity or this fixed folder type id gets only the System group.
                if (folderTypeIdentity != null && folderTypeIdentity.Id != "0BA56967F1FC42EC89758D4674149019")
                {
                    CaptureConfigurationReader reader = new CaptureConfigurationReader();
                    // The plain folder type is loaded, not the editing configuration.
                    FolderType folderType = reader.GetFolderType(folderTypeIdentity);
                    if (folderType != null && folderType.FieldGroups != null)
                    {
                        foreach (var fieldGroup in folderType.FieldGroups)
                        {
                            FieldGroupSummary fieldGroupSummary = new FieldGroupSummary();
                            fieldGroupSummary.Id = fieldGroup.Identity.Id;
                            fieldGroupSummary.Name = fieldGroup.Name;
                            fieldGroupSummaryCollection.Add(fieldGroupSummary);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return fieldGroupSummaryCollection;
        }

        /// <summary>
        /// Returns all fields for specified package and field group.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="folderTypeIdentity">Folder identity, for which the field groups should be returned.</param>
        /// <param name="fieldGroupIdentity">Field group identity from which the fields are to be retrieved.</param>
        /// <returns>FieldSummaryCollection.</returns>
        public FieldSummaryCollection GetFolderTypeFields(string sessionId, FolderTypeIdentity folderTypeIdentity, FieldGroupIdentity fieldGroupIdentity)
        {
            FieldSummaryCollection fieldSummaryCollection = null;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                // Only the System group id is special for folder types; there is no export
                // connector branch here.
                if (fieldGroupIdentity.Id == "B1A99D47F86146D595095D83F58DB394")
                {
                    fieldSummaryCollection = new FieldSummaryCollection();
                    // The constants helper fills the folder type system fields into the new
                    // collection.
                    fieldSummaryCollection = DalsaTix.Core.Model.Constants.CaptureConfigurationConstants.GetFolderTypeSystemFieldSummaryCollection(fieldSummaryCollection);
                }
                else
                {
                    CaptureConfigurationReader reader = new CaptureConfigurationReader();
                    // Other group ids are looked up on the loaded folder type; a missing type,
                    // group or fields list yields null.
                    FolderType folderType = reader.GetFolderType(folderTypeIdentity);
                    if (folderType != null && folderType.FieldGroups != null)
                    {
                        var captureFieldGroup = folderType.FieldGroups.FirstOrDefault(f => f.Identity.Id == fieldGroupIdentity.Id);
                        if (captureFieldGroup != null && captureFieldGroup.Fields != null)
                        {
                            fieldSummaryCollection = new FieldSummaryCollection();
                            foreach (var captureField in captureFieldGroup.Fields)
                            {
                                FieldSummary fieldSummary = new FieldSummary();
                                fieldSummary.Id = captureField.Identity.Id;
                                fieldSummary.Name = captureField.Name;
                                fieldSummary.DisplayName = captureField.DisplayName;
                                if (string.IsNullOrEmpty(fieldSummary.DisplayName))
                                {
                                    // Same display name fallback as for document type fields.
                                    fieldSummary.DisplayName = fieldSummary.Name;
                                }
                                // Same type conversion as for document type fields.
                                fieldSummary.FieldType = DalsaTix.Core.Model.Constants.DataTypeConverter.ConvertDataType(captureField.FieldType);
                                fieldSummaryCollection.Add(fieldSummary);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return fieldSummaryCollection;
        }

        /// <summary>
        /// Returns DocumentGroupIdentity for a given DocumentTypeIdentity
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentTypeIdentity">Document Type Identity for which Document Group should be returned.</param>
        /// <returns>DocumentGroupIdentity</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "documentTypeIdentity", Justification = "Need to be changed.")]
        public DocumentGroupIdentity GetDocumentGroupIdentity(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            DocumentGroupIdentity retVal = null;
            try
            {
                // Also called from GetCaptureConfigurationItems and UpdateDocumentTypeForms, so
                // each of those calls validates the session again.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // Null when the document type belongs to no group; the callers inside this class
                // react to null differently.
                retVal = captureRepository.GetDocumentGroupIdentity(documentTypeIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Gets all system fiels part of DocumentType
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <returns>FieldAttributeCollection</returns>
        public FieldAttributeCollection GetDocumentTypeFieldAttributes(string sessionId)
        {
            try
            {
                // Listing attributes only needs a valid session.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                FieldAttributeCollection retVal = new FieldAttributeCollection();
                CaptureConfigurationReader captureReader = new CaptureConfigurationReader();
                // Attributes are sorted by Name with the default string comparer and copied into a
                // new collection.
                retVal.AddRange(captureReader.GetDocumentTypeFieldAttributes().OrderBy(x => x.Name).ToList());
                return retVal;
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets all system fields part of a FolderType
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <returns>FieldAttributeCollection</returns>
        public FieldAttributeCollection GetFolderTypeFieldAttributes(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                FieldAttributeCollection retVal = new FieldAttributeCollection();
                CaptureConfigurationReader captureReader = new CaptureConfigurationReader();
                // Same ordering as the document type attributes.
                retVal.AddRange(captureReader.GetFolderTypeFieldAttributes().OrderBy(x => x.Name).ToList());
                return retVal;
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Determines whether the scanvrs profile is being used by a Scan Processor
        /// </summary>
        /// <param name="sessionId">Session Ids</param>
        /// <param name="scanVrsProfile">ScanVrsProfile Id</param>
        /// <returns>true if scanvrs profile is being used
        ///            false if scanvsr profile is not being used
        ///            </returns>
        public bool IsScanVrsProfileInUse(string sessionId, ScanVrsProfileIdentity scanVrsProfile)
        {
            // Checked before the try; a null profile is reported directly.
            ArgumentValidator.ValidateForNotNull("scanVrsProfile", scanVrsProfile);
            bool retVal = false;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                ProcessReader processReader = new ProcessReader();
                // The in-use test is answered by ProcessReader; the result is returned unchanged.
                retVal = processReader.IsScanVrsProfileInUse(scanVrsProfile);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Determines whether the separation profile is being used by a Separator Processor
        /// </summary>
        /// <param name="sessionId">Session Ids</param>
        /// <param name="separationProfile">Separation Profile Id</param>
        /// <returns>true if separation profile is being used
        ///            false if separation profile is not being used
        ///            </returns>
        public bool IsSeparationProfileInUse(string sessionId, SeparationProfileIdentity separationProfile)
        {
            // Checked before the try; a null profile is reported directly.
            ArgumentValidator.ValidateForNotNull("separationProfile", separationProfile);
            bool retVal = false;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                ProcessReader processReader = new ProcessReader();
                // Same pattern as the scan profile check, for separation profiles.
                retVal = processReader.IsSeparationProfileInUse(separationProfile);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Determines whether the PDF Generation Profile is being used by a PDF Generation Processor
        /// </summary>
        /// <param name="sessionId">Session Ids</param>
        /// <param name="pdfGenerationProfile">PDF Generation Profile Id</param>
        /// <returns>true if PDF Generation Profile is being used
        ///            false if PDF Generation Profile is not being used
        ///            </returns>
        public bool IsPdfGenerationProfileInUse(string sessionId, PdfGenerationProfileIdentity pdfGenerationProfile)
        {
            // Checked before the try; a null profile is reported directly.
            ArgumentValidator.ValidateForNotNull("pdfGenerationProfile", pdfGenerationProfile);
            bool retVal = false;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                ProcessReader processReader = new ProcessReader();
                // Same pattern, for PDF generation profiles.
                retVal = processReader.IsPdfGenerationProfileInUse(pdfGenerationProfile);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Gets a formatter for a given identifier.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="formatterIdentity">The requested FieldFormatter identifier.</param>
        /// <returns>A FieldFormatter. See also: <see cref="FieldFormatter"/>.</returns>
        public FieldFormatter GetFieldFormatter(string sessionId, FormatterIdentity formatterIdentity)
        {
            FieldFormatter retVal = new FieldFormatter();

            try
            {
                // Formatter reads ask for AclType.Write with PermissionType.Read.
                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Read);
                // The reader's result replaces the instance created above.
                retVal = new ServerReader().GetFieldFormatter(formatterIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Gets all formatters for a given category identifier.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="categoryIdentity">The requested FieldFormatter category.</param>
        /// <returns>A FormatterSummaryCollection. See also: <see cref="FormatterSummaryCollection"/>.</returns>
        public FormatterSummaryCollection GetFieldFormatters(string sessionId, CategoryIdentity categoryIdentity)
        {
            FormatterSummaryCollection retVal = null;

            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Read);
                // Category access is checked before listing; here the category is passed to the
                // reader unchanged, with no fixed-id clearing.
                new CategoryAccessor().CheckCategoryAccess(categoryIdentity, resourceIdentity);
                retVal = new ServerReader().GetFieldFormatters(categoryIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Adds the Field Formatter with prefix added
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="fieldFormatter">The Field Formatter</param>
        /// <returns>Formatter identity.</returns>
        public FormatterIdentity AddFieldFormatter(string sessionId, FieldFormatter fieldFormatter)
        {
            // The name given to the validator is formatterToAdd, which is the name an error would
            // report.
            ArgumentValidator.ValidateForNotNull("formatterToAdd", fieldFormatter);
            FormatterIdentity retVal = null;

            try
            {
                // Adding a formatter requires a Write/Write session.
                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                ServerWriter writer = new ServerWriter();
                // AddFieldFormatter needs a FieldFormatter by ref; a throwaway instance is passed,
                // and whatever it holds afterwards is discarded. The two false flags are passed as
                // given.
                FieldFormatter dummy = new FieldFormatter();
                retVal = writer.AddFieldFormatter(fieldFormatter, false, false, ref dummy);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Updates an existing Field Formatter
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="fieldFormatter">FieldFormatter that needs to be updated.</param>
        /// <param name="overwrite">Flag to determine whether to overwrite</param>
        public void UpdateFieldFormatter(string sessionId, FieldFormatter fieldFormatter, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("fieldFormatter", fieldFormatter);
            // An update needs an existing id, so a null or empty Identity.Id is rejected before
            // the session is checked.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("fieldFormatter", fieldFormatter.Identity.Id);

            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                ServerWriter writer = new ServerWriter();
                // overwrite is forwarded from the caller; the last flag is fixed to false.
                writer.UpdateFieldFormatter(fieldFormatter, resourceIdentity, overwrite, false);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Deletes a Field Formatter
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="formatterIdentity">Identity of FieldFormatter with the specified names to be deleted.</param>
        public void DeleteFieldFormatter(string sessionId, FormatterIdentity formatterIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formatterIdentity", formatterIdentity);
            // Both checks run before the try.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formatterIdentity", formatterIdentity.Id);

            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // The builder starts with one line break and is filled by IsFormatterInUse. Its
                // text becomes the argument of GlobalFormatter_DeleteInUse, so whatever the check
                // appended follows a line break in the message.
                StringBuilder scriptName = new StringBuilder();
                scriptName.AppendLine();
                if (captureRepository.IsFormatterInUse(formatterIdentity, resourceIdentity, scriptName))
                {
                    // The delete is refused while the formatter is in use; the writer is reached
                    // only when the check returns false.
                    throw ExceptionHandler.CreateUserException(ErrorCode.GlobalFormatter_DeleteInUse, null, scriptName.ToString());
                }

                ServerWriter writer = new ServerWriter();
                writer.DeleteFieldFormatter(formatterIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Adds a Field Validator with prefix added
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="fieldValidator">Field Validator to be added.</param>
        /// <returns>Validator identity.</returns>
        public ValidatorIdentity AddFieldValidator(string sessionId, GlobalFieldValidator fieldValidator)
        {
            // The name given to the validator is fieldValidatorToAdd, as it would appear in an
            // error.
            ArgumentValidator.ValidateForNotNull("fieldValidatorToAdd", fieldValidator);
            ValidatorIdentity retVal = null;

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                ServerWriter writer = new ServerWriter();
                GlobalFieldValidator dummy = new GlobalFieldValidator();
                // Same throwaway by-ref pattern as AddFieldFormatter; the two false flags are
                // passed as given.
                retVal = writer.AddFieldValidator(fieldValidator, false, false, ref dummy);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Gets a Field Validator for a given Field Validator identity.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="validatorIdentity">The requested Field Validator identity.</param>
        /// <returns>GlobalFieldValidator.</returns>
        public GlobalFieldValidator GetFieldValidator(string sessionId, ValidatorIdentity validatorIdentity)
        {
            GlobalFieldValidator retVal = new GlobalFieldValidator();

            try
            {
                // Validator reads use the same Write/Read pair as formatter reads.
                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Read);
                // The reader's result replaces the instance created above.
                retVal = new ServerReader().GetFieldValidator(validatorIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Updates an Field Validator
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="fieldValidator">Field Validator that needs to be updated.</param>
        /// <param name="overwrite">Flag that determines whether overwite is enabled or not.</param>
        public void UpdateFieldValidator(string sessionId, GlobalFieldValidator fieldValidator, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("fieldValidator", fieldValidator);
            // A non-empty Identity.Id is required before the session is checked.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("fieldValidator", fieldValidator.Identity.Id);

            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                ServerWriter writer = new ServerWriter();
                // overwrite is forwarded; the last flag is fixed to false.
                writer.UpdateFieldValidator(fieldValidator, resourceIdentity, overwrite, false);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Deletes a Field Validator
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="validatorIdentity">Identity of Validator with the specified names to be deleted.</param>
        public void DeleteFieldValidator(string sessionId, ValidatorIdentity validatorIdentity)
        {
            ArgumentValidator.ValidateForNotNull("validatorIdentity", validatorIdentity);
            // Both checks run before the try.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("validatorIdentity", validatorIdentity.Id);

            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // Same in-use test as for formatters: the builder starts with a line break and
                // collects what the check appends for the error message.
                StringBuilder scriptName = new StringBuilder();
                scriptName.AppendLine();
                if (captureRepository.IsValidatorInUse(validatorIdentity, resourceIdentity, scriptName))
                {
                    // An in-use validator is not deleted; the writer runs only when the check
                    // returns false.
                    throw ExceptionHandler.CreateUserException(ErrorCode.GlobalFieldValidator_DeleteInUse, null, scriptName.ToString());
                }

                ServerWriter writer = new ServerWriter();
                writer.DeleteFieldValidator(validatorIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets a validator for either a given set of validator identifiers or all validators for a given category identifier.
        /// At least one of parameters provided should be non-null.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="categoryIdentity">The requested FieldValidator category.</param>
        /// <param name="specificValidators">The requested FieldValidator identifiers to be returned.</param>
        /// <returns>ValidatorSummaryCollection</returns>
        public ValidatorSummaryCollection GetFieldValidators(string sessionId, CategoryIdentity categoryIdentity, ValidatorIdentityCollection specificValidators)
        {
            ValidatorSummaryCollection retVal = null;
            try
            {
                // The resource identity is kept because the reader also needs it.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Read);
                // Category access is checked before listing.
                new CategoryAccessor().CheckCategoryAccess(categoryIdentity, resourceIdentity);
                // Unlike GetFieldFormatters, the reader also gets the caller's resource and the
                // optional list of specific validators; the summary says at least one of the two
                // should be non-null.
                retVal = new ServerReader().GetFieldValidators(resourceIdentity, categoryIdentity, specificValidators);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Gets Document Groups that have Online Learning enabled.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User upgrading classification groups.</param>
        /// <returns>Document Group identity collection.</returns>
        public DocumentGroupIdentityCollection GetDocumentGroupsWithOnlineLearningEnabled(string sessionId)
        {
            DocumentGroupIdentityCollection retVal = null;
            try
            {
                // Only a valid session is needed to list groups with online learning enabled.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // Returned exactly as the reader builds it.
                retVal = captureRepository.GetDocumentGroupsWithOnlineLearningEnabled();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Returns all Validations samples to be audited
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="onlineLearningFolderId">Identity of onlineLearningFolderId.</param>
        /// <returns>Gets zipped validations samples to be audited, null if there are no new samples to be audited</returns>
        public byte[] GetNewSamples(string sessionId, string onlineLearningFolderId)
        {
            byte[] retVal = null;
            // Declared outside the try so the finally block can dispose it whether the copy
            // succeeds or fails.
            Stream stream = null;

            try
            {
                // Reading samples needs a Write/Read session.
                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Read);
                // The possibly updated session id is forwarded to the reader along with the folder
                // id.
                stream = new CaptureConfigurationReader().GetNewSamples(sessionId, onlineLearningFolderId);

                // A null stream means there is nothing to return, and the method returns null.
                if (stream != null)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The whole stream is copied into memory and returned as one array, with
                        // no size limit here, unlike GetNewSampleChunk.
                        stream.CopyTo(ms);
                        retVal = ms.ToArray();
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
            finally
            {
                // The source stream is disposed in every case; the memory stream is disposed by
                // its using block.
                if (stream != null)
                {
                    stream.Dispose();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns a chunk of validations samples to be audited
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="onlineLearningFolderId">Online Learning Folder Id.</param>
        /// <param name="restart">Restart flad.</param>
        /// <param name="maxSize">Max number of bytes.</param>
        /// <param name="maxDocs">Max number of documents.</param>
        /// <returns>Gets zipped validations samples to be audited</returns>
        public byte[] GetNewSampleChunk(string sessionId, string onlineLearningFolderId, bool restart, int maxSize, int maxDocs)
        {
            byte[] retVal = null;
            try
            {
                // Same Write/Read session pair as GetNewSamples.
                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Read);
                // restart, maxSize and maxDocs go to the reader unchanged; no range check is made
                // on the two limits here.
                retVal = new CaptureConfigurationReader().GetNewSampleChunk(sessionId, onlineLearningFolderId, restart, maxSize, maxDocs);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Return number of available new samples for given folder (document type).
        /// </summary>
        /// <param name="sessionId">Session identifier.</param>
        /// <param name="onlineLearningFolderId">Online Learning Folder Id.</param>
        /// <returns>Number of available new samples.</returns>
        public int AvailableNewSamples(string sessionId, string onlineLearningFolderId)
        {
            try
            {
                // Counting samples needs Write/Read, while ResetNewSamples and
                // DeleteDownloadedNewSamples require Write/Write.
                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Read);
                // The count comes straight from the reader.
                return new CaptureConfigurationReader().AvailableNewSamples(sessionId, onlineLearningFolderId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Reset new samples for given folder (document type).
        /// </summary>
        /// <param name="sessionId">Session identifier.</param>
        /// <param name="onlineLearningFolderId">Online Learning Folder Id.</param>
        /// <returns>Number of reset samples.</returns>
        public int ResetNewSamples(string sessionId, string onlineLearningFolderId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                // Resetting changes stored samples, so it runs through the writer and needs a
                // Write/Write session.
                return new CaptureConfigurationWriter().ResetNewSamples(sessionId, onlineLearningFolderId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Removes documents which are already downloaded by any Capture Website.
        /// </summary>
        /// <param name="sessionId">Session identifier.</param>
        /// <param name="onlineLearningFolderId">Online Learning Folder Id.</param>
        /// <returns>Number of deleted samples.</returns>
        public int DeleteDownloadedNewSamples(string sessionId, string onlineLearningFolderId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                // Deleting downloaded samples also goes through the writer; the returned number is
                // the writer's count.
                return new CaptureConfigurationWriter().DeleteDownloadedNewSamples(sessionId, onlineLearningFolderId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets collection of fuzzy databases defined on document type.
        /// </summary>
        /// <param name="sessionId">sessionId.</param>
        /// <param name="documentType">documentType.</param>
        /// <returns>collection of fuzzy databases.</returns>
        public FuzzyDatabaseCollection GetFuzzyDatabasesForDocumentType(string sessionId, DocumentTypeIdentity documentType)
        {
            try
            {
                // Fuzzy database reads only need a valid session.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                var reader = new CaptureConfigurationReader();
                return reader.GetFuzzyDatabasesForDocumentType(documentType);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets a fuzzy database defined on given document type.
        /// </summary>
        /// <param name="sessionId">sessionId.</param>
        /// <param name="documentType">documentType.</param>
        /// <param name="fuzzyDatabase">fuzzyDatabase.</param>
        /// <returns>Fuzzy DB.</returns>
        public FuzzyDatabase GetFuzzyDatabaseForDocumentType(string sessionId, DocumentTypeIdentity documentType, FuzzyDatabaseIdentity fuzzyDatabase)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                var reader = new CaptureConfigurationReader();
                // Both identities go to the reader unchanged.
                return reader.GetFuzzyDatabaseForDocumentType(documentType, fuzzyDatabase);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        ///  Updates the document type forms links with already updated forms and its sub forms
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentTypeIdentity">documentTypeIdentity.</param>
        /// <param name="forms">forms.</param>
        /// <param name="checkAllLocks">Flag to checkAllLocks</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public void UpdateDocumentTypeForms(string sessionId, DocumentTypeIdentity documentTypeIdentity, CaptureForms forms, bool checkAllLocks)
        {
            // Only the document type identity is checked for null; forms may be null and then goes
            // to the writer unchanged.
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
            // Declared outside the try so the catch can compare it with the lock owner; it stays
            // null if session validation fails.
            ResourceIdentity resourceIdentity = null;
            try
            {
                resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                // Access is checked on the document group that contains the type, not on the type
                // itself, using the group's id and version. This call validates the session again.
                DocumentGroupIdentity documentGroupIdentity = this.GetDocumentGroupIdentity(sessionId, documentTypeIdentity);
                SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.All, PermissionType.Write, documentGroupIdentity.Id, documentGroupIdentity.Version);
                if (forms != null && documentTypeIdentity != null)
                {
                    // The stored forms are consulted only when at least one of the four forms is
                    // null or has an empty id. When all four are set, they reach the writer with
                    // their versions untouched.
                    if (forms.DocumentReviewForm == null || string.IsNullOrEmpty(forms.DocumentReviewForm.Id) || forms.ScanForm == null || string.IsNullOrEmpty(forms.ScanForm.Id) || forms.ValidationForm == null || string.IsNullOrEmpty(forms.ValidationForm.Id) || forms.VerificationForm == null || string.IsNullOrEmpty(forms.VerificationForm.Id))
                    {
                        // Reads the document type through the public GetDocumentType, with cache
                        // and a further session check.
                        var documentType = this.GetDocumentType(sessionId, documentTypeIdentity);
                        // A document type without a parent is rejected here, but only on this path
                        // where some form is missing.
                        if (documentType.ParentDocumentType == null)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.DocumentType_ExportIndividualState_NotAllowedForRootDocumentType, null);
                        }

                        if (documentType != null && documentType.Forms != null)
                        {
                            // For each of the four forms: a missing one is taken from the stored
                            // type with its stored version, a sent object with an empty id and no
                            // stored counterpart gets version 0, and a form sent with an id gets
                            // version 0. Example: only ScanForm sent and a stored ValidationForm
                            // present gives the stored ValidationForm, and ScanForm gets version
                            // 0.
                            if (forms.DocumentReviewForm == null || string.IsNullOrEmpty(forms.DocumentReviewForm.Id))
                            {
                                if (documentType.Forms.DocumentReviewForm != null)
                                {
                                    forms.DocumentReviewForm = documentType.Forms.DocumentReviewForm;
                                }
                                else if (forms.DocumentReviewForm != null)
                                {
                                    forms.DocumentReviewForm.Version = 0;
                                }
                            }
                            else
                            {
                                forms.DocumentReviewForm.Version = 0;
                            }

                            // Same rule for the validation form.
                            if (forms.ValidationForm == null || string.IsNullOrEmpty(forms.ValidationForm.Id))
                            {
                                if (documentType.Forms.ValidationForm != null)
                                {
                                    forms.ValidationForm = documentType.Forms.ValidationForm;
                                }
                                else if (forms.ValidationForm != null)
                                {
                                    forms.ValidationForm.Version = 0;
                                }
                            }
                            else
                            {
                                forms.ValidationForm.Version = 0;
                            }

                            // Same rule for the verification form.
                            if (forms.VerificationForm == null || string.IsNullOrEmpty(forms.VerificationForm.Id))
                            {
                                if (documentType.Forms.VerificationForm != null)
                                {
                                    forms.VerificationForm = documentType.Forms.VerificationForm;
                                }
                                else if (forms.VerificationForm != null)
                                {
                                    forms.VerificationForm.Version = 0;
                                }
                            }
                            else
                            {
                                forms.VerificationForm.Version = 0;
                            }

                            // Same rule for the scan form.
                            if (forms.ScanForm == null || string.IsNullOrEmpty(forms.ScanForm.Id))
                            {
                                if (documentType.Forms.ScanForm != null)
                                {
                                    forms.ScanForm = documentType.Forms.ScanForm;
                                }
                                else if (forms.ScanForm != null)
                                {
                                    forms.ScanForm.Version = 0;
                                }
                            }
                            else
                            {
                                forms.ScanForm.Version = 0;
                            }
                        }
                    }
                }

                CaptureConfigurationWriter captureRepository = new CaptureConfigurationWriter();
                // checkAllLocks is forwarded to the writer, which receives the caller's resource
                // and the adjusted forms.
                captureRepository.UpdateDocumentTypeForms(resourceIdentity, documentTypeIdentity, forms, checkAllLocks);
            }
            catch (Exception ex)
            {
                // Any ApplicationException whose CustomData is a string array is treated as a lock
                // conflict. When its first entry equals the caller's resource id,
                // Capture_CheckedOutByCurrentUser is raised, otherwise
                // Capture_CheckedOutByDifferentUser; both wrap the original's inner exception
                // rather than the exception itself.
                ApplicationException customException = ex as ApplicationException;
                // resourceIdentity is still null when session validation itself failed, so such
                // failures take the generic path.
                if (resourceIdentity != null && customException != null && customException.CustomData is string[])
                {
                    if (resourceIdentity.Id == (customException.CustomData as string[])[0])
                    {
                        throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.Capture_CheckedOutByCurrentUser, ex.InnerException));
                    }
                    else
                    {
                        throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.Capture_CheckedOutByDifferentUser, ex.InnerException));
                    }
                }
                else
                {
                    // Everything else is converted unchanged.
                    throw ExceptionHandler.ProcessExceptionAsFault(ex);
                }
            }
        }

        /// <summary>
        /// Updates the folder type forms links with already updated forms and its subforms
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="folderTypeIdentity">folderTypeIdentity.</param>
        /// <param name="forms">forms.</param>
        /// <param name="checkAllLocks">Flag to checkAllLocks</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
        public void UpdateFolderTypeForms(string sessionId, FolderTypeIdentity folderTypeIdentity, CaptureForms forms, bool checkAllLocks)
        {
            ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);
            ResourceIdentity resourceIdentity = null;
            // Starts empty; it becomes the root folder type's id when a root is found, and the
            // given id otherwise.
            string folderTypeId = string.Empty;
            try
            {
                resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                // Access is checked against the root folder type when the reader finds one.
                var rootFolderType = new CaptureConfigurationReader().GetRootFolderType(folderTypeIdentity);
                if (rootFolderType != null)
                {
                    folderTypeId = rootFolderType.Identity.Id;
                }
                else
                {
                    folderTypeId = folderTypeIdentity.Id;
                }

                // The version always comes from the given identity, even when the id is the
                // root's.
                SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.All, PermissionType.Write, folderTypeId, folderTypeIdentity.Version);

                // Same filling rules as UpdateDocumentTypeForms, but a parentless folder type is
                // not rejected.
                if (forms != null && folderTypeIdentity != null)
                {
                    if (forms.DocumentReviewForm == null || string.IsNullOrEmpty(forms.DocumentReviewForm.Id) || forms.ScanForm == null || string.IsNullOrEmpty(forms.ScanForm.Id) || forms.ValidationForm == null || string.IsNullOrEmpty(forms.ValidationForm.Id) || forms.VerificationForm == null || string.IsNullOrEmpty(forms.VerificationForm.Id))
                    {
                        // Uses the public GetFolderType, which validates the session again and
                        // loads the non-editing view.
                        var folderType = this.GetFolderType(sessionId, folderTypeIdentity);
                        if (folderType != null && folderType.Forms != null)
                        {
                            // A missing review form is taken from the stored folder type; a form
                            // sent with an id gets version 0.
                            if (forms.DocumentReviewForm == null || string.IsNullOrEmpty(forms.DocumentReviewForm.Id))
                            {
                                if (folderType.Forms.DocumentReviewForm != null)
                                {
                                    forms.DocumentReviewForm = folderType.Forms.DocumentReviewForm;
                                }
                                else if (forms.DocumentReviewForm != null)
                                {
                                    forms.DocumentReviewForm.Version = 0;
                                }
                            }
                            else
                            {
                                forms.DocumentReviewForm.Version = 0;
                            }

                            // Same rule for the validation form.
                            if (forms.ValidationForm == null || string.IsNullOrEmpty(forms.ValidationForm.Id))
                            {
                                if (folderType.Forms.ValidationForm != null)
                                {
                                    forms.ValidationForm = folderType.Forms.ValidationForm;
                                }
                                else if (forms.ValidationForm != null)
                                {
                                    forms.ValidationForm.Version = 0;
                                }
                            }
                            else
                            {
                                forms.ValidationForm.Version = 0;
                            }

                            // Same rule for the verification form.
                            if (forms.VerificationForm == null || string.IsNullOrEmpty(forms.VerificationForm.Id))
                            {
                                if (folderType.Forms.VerificationForm != null)
                                {
                                    forms.VerificationForm = folderType.Forms.VerificationForm;
                                }
                                else if (forms.VerificationForm != null)
                                {
                                    forms.VerificationForm.Version = 0;
                                }
                            }
                            else
                            {
                                forms.VerificationForm.Version = 0;
                            }

                            // Same rule for the scan form.
                            if (forms.ScanForm == null || string.IsNullOrEmpty(forms.ScanForm.Id))
                            {
                                if (folderType.Forms.ScanForm != null)
                                {
                                    forms.ScanForm = folderType.Forms.ScanForm;
                                }
                                else if (forms.ScanForm != null)
                                {
                                    forms.ScanForm.Version = 0;
                                }
                            }
                            else
                            {
                                forms.ScanForm.Version = 0;
                            }
                        }
                    }
                }

                CaptureConfigurationWriter captureRepository = new CaptureConfigurationWriter();
                // The writer gets the adjusted forms and the caller's checkAllLocks flag.
                captureRepository.UpdateFolderTypeForms(resourceIdentity, folderTypeIdentity, forms, checkAllLocks);
            }
            catch (Exception ex)
            {
                // Same lock-owner test as for document types, with the folder-type error codes.
                ApplicationException customException = ex as ApplicationException;
                if (resourceIdentity != null && customException != null && customException.CustomData is string[])
                {
                    if (resourceIdentity.Id == (customException.CustomData as string[])[0])
                    {
                        throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.Capture_FolderTypes_CheckedOutByCurrentUser, ex.InnerException));
                    }
                    else
                    {
                        throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.Capture_FolderTypes_CheckedOutByDifferentUser, ex.InnerException));
                    }
                }
                else
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ex);
                }
            }
        }

        /// <summary>
        /// Accepts the NewSampleCounter value; no action is taken.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="onlineLearningFolderId">Online Learning Folder Id.</param>
        /// <param name="maxNewSamples">maxNewSamples.</param>
        public void UpdateMaxNewSamples(string sessionId, string onlineLearningFolderId, int maxNewSamples)
        {
        }

        /// <summary>
        /// Gets document type capture fields.
        /// </summary>
        /// <param name="sessionId">sessionId.</param>
        /// <param name="documentTypeIdentity">documentTypeIdentity.</param>
        /// <param name="useFieldType">useFieldType</param>
        /// <param name="fieldType">fieldType</param>
        /// <returns>DocumentTypeCaptureFieldsOutput.</returns>
        public DocumentTypeCaptureFieldsOutput GetDocumentTypeCaptureFields(string sessionId, DocumentTypeIdentity documentTypeIdentity, bool useFieldType, CaptureFieldType fieldType)
        {
            // Created up front, so a null identity or the fixed id returns this object with
            // nothing filled in.
            DocumentTypeCaptureFieldsOutput retVal = new DocumentTypeCaptureFieldsOutput();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                // The same fixed document type id that GetDocumentTypeFieldGroups excludes is
                // excluded here.
                if (documentTypeIdentity != null && documentTypeIdentity.Id != "298D0A0CFE2342A4BB66E240E9E2967D")
                {
                    CaptureConfigurationReader reader = new CaptureConfigurationReader();
                    retVal.DocumentType = reader.GetDocumentType(documentTypeIdentity);
                    // A missing table field export delimiter defaults to a semicolon on the
                    // returned document type.
                    if (string.IsNullOrEmpty(retVal.DocumentType.TableFieldExportDelimiter))
                    {
                        retVal.DocumentType.TableFieldExportDelimiter = ";";
                    }

                    // With useFieldType, only fields whose FieldType equals fieldType are gathered
                    // across all groups; otherwise every field of every group is appended in group
                    // order. Two groups with 3 and 2 fields give 5 fields, or only the matching
                    // ones when filtering.
                    foreach (var fieldGroup in retVal.DocumentType.FieldGroups)
                    {
                        if (useFieldType && fieldGroup.Fields != null)
                        {
                            foreach (var field in fieldGroup.Fields)
                            {
                                if (field.FieldType == fieldType)
                                {
                                    // Fields are added one by one in stored order, so the output
                                    // keeps group then field order.
                                    retVal.CaptureFields.Add(field);
                                }
                            }
                        }
                        else
                        {
                            if (fieldGroup.Fields != null && fieldGroup.Fields.Count > 0)
                            {
                                // Empty or null field lists add nothing.
                                retVal.CaptureFields.AddRange(fieldGroup.Fields);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Gets Classification Group that is to be deleted
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="classificationGroup">Identity of Classification Group.</param>
        /// <returns>ClassificationGroup to be deleted.</returns>
        public ClassificationGroupIdentity GetClassificationGroupToDelete(string sessionId, ClassificationGroupIdentity classificationGroup)
        {
            ArgumentValidator.ValidateForNotNull("ClassificationGroupIdentity", classificationGroup);
            ClassificationGroupIdentity retVal = null;
            try
            {
                // Only a valid session is needed.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // The retention setting NumberOfClassificationGroupVersions is read from the
                // server settings at call time and passed to the reader, which picks the identity
                // to delete.
                retVal = captureRepository.GetClassificationGroupToDelete(classificationGroup, GlobalSettings.ServerSettings.ServerEntity.RetentionPolicyServerSettings.NumberOfClassificationGroupVersions);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Gets Document Group that is to be deleted
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentGroup">Identity of Document Group.</param>
        /// <returns>Document Group identity to be deleted.</returns>
        public DocumentGroupIdentity GetDocumentGroupToDelete(string sessionId, DocumentGroupIdentity documentGroup)
        {
            ArgumentValidator.ValidateForNotNull("DocumentGroupIdentity", documentGroup);
            DocumentGroupIdentity retVal = null;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // The extraction group retention count NumberOfExtractionGroupVersions is read at
                // call time and passed on.
                retVal = captureRepository.GetDocumentGroupToDelete(documentGroup, GlobalSettings.ServerSettings.ServerEntity.RetentionPolicyServerSettings.NumberOfExtractionGroupVersions);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Gets Folder Type that is to be deleted
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="folderType">Identity of Folder Type.</param>
        /// <returns>Folder Type identity to be deleted.</returns>
        public FolderTypeIdentity GetFolderTypeToDelete(string sessionId, FolderTypeIdentity folderType)
        {
            ArgumentValidator.ValidateForNotNull("FolderTypeIdentity", folderType);
            FolderTypeIdentity retVal;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // This call also passes NumberOfExtractionGroupVersions as the retention count.
                retVal = captureRepository.GetFolderTypeToDelete(folderType, GlobalSettings.ServerSettings.ServerEntity.RetentionPolicyServerSettings.NumberOfExtractionGroupVersions);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Gets the identities of the Document Types of a Document Group.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentGroupIdentity">Identity of Document Group.</param>
        /// <returns>collection of DocumentTypeIdentity.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public DocumentTypeIdentityCollection GetDocumentTypeIdentities(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            ArgumentValidator.ValidateForNotNull("DocumentGroupIdentity", documentGroupIdentity);
            try
            {
                // Listing document type identities for one group only needs a valid session.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                return captureRepository.GetDocumentTypeIdentities(documentGroupIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets the identities of the Document Types of several Document Groups.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentGroupIdentityCollection">Identities of Document Groups.</param>
        /// <returns>collection of DocumentTypeIdentity.</returns>
        public DocumentTypeIdentityCollection GetDocumentTypeIdentities2(string sessionId, DocumentGroupIdentityCollection documentGroupIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("documentGroupIdentityCollection", documentGroupIdentityCollection);
            try
            {
                // The multi-group version asks for Write/Read rather than All/None.
                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Read);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                return captureRepository.GetDocumentTypeIdentities(documentGroupIdentityCollection);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Forcefully deletes a Document Group.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentGroupIdentity">Document Group identity to be deleted.</param>
        public void ForceDeleteDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            ResourceIdentity resourceIdentity = null;
            try
            {
                // A forced delete still needs a Write/Write session.
                resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                // Write access on the exact version is required.
                SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.All, PermissionType.Write, documentGroupIdentity.Id, documentGroupIdentity.Version);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // As in DeleteDocumentGroup, the latest version decides the checkout check and the
                // isLatest flag.
                double latestVersion = captureRepository.GetDocumentGroupLatestVersion(documentGroupIdentity);
                bool isLatestDocumentGroup = false;
                if (latestVersion == documentGroupIdentity.Version)
                {
                    isLatestDocumentGroup = true;
                    SourceControlItemIdentity sourceControlItemIdentity = new SourceControlItemIdentity();
                    sourceControlItemIdentity.Id = documentGroupIdentity.Id;
                    this.checkIfCaptureItemIsCheckedOut(sourceControlItemIdentity, SourceControlItemType.DocumentGroup);
                }

                CaptureConfigurationWriter captureWriter = new CaptureConfigurationWriter();
                // Unlike DeleteDocumentGroup, capture solution references are not examined, and no
                // previous-versions flag is passed.
                captureWriter.ForceDeleteDocumentGroup(resourceIdentity, documentGroupIdentity, isLatestDocumentGroup);
                // The audit entry follows only a successful forced delete.
                AuditExecutor.AddExtractionGroupAuditLog(AuditEntryType.DeleteExtractionGroup, documentGroupIdentity, resourceIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Forcefully deletes a Classification Group.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="classificationGroupIdentity">Classification Group identity to be deleted.</param>
        public void ForceDeleteClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            ResourceIdentity resourceIdentity = null;
            try
            {
                // Same session and access checks as the regular delete.
                resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.All, PermissionType.Write, classificationGroupIdentity.Id, classificationGroupIdentity.Version);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // The latest version decides the checkout check and the flag given to the writer.
                double latestVersion = captureRepository.GetClassificationGroupLatestVersion(classificationGroupIdentity);
                bool isLatestClassificationGroup = false;
                if (latestVersion == classificationGroupIdentity.Version)
                {
                    isLatestClassificationGroup = true;
                    SourceControlItemIdentity sourceControlItemIdentity = new SourceControlItemIdentity();
                    sourceControlItemIdentity.Id = classificationGroupIdentity.Id;
                    this.checkIfCaptureItemIsCheckedOut(sourceControlItemIdentity, SourceControlItemType.ClassificationGroup);
                }

                CaptureConfigurationWriter captureWriter = new CaptureConfigurationWriter();
                // The forced delete skips the capture solution handling of
                // DeleteClassificationGroup.
                captureWriter.ForceDeleteClassificationGroup(resourceIdentity, classificationGroupIdentity, isLatestClassificationGroup);
                // The audit entry is written after the forced delete returns.
                AuditExecutor.AddClassificationGroupAuditLog(AuditEntryType.DeleteClassificationGroup, classificationGroupIdentity, resourceIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets child document type identities for the given parent document type.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="parentDocumentType">Parent Document Type.</param>
        /// <returns>collection of DocumentTypeIdentity.</returns>
        public DocumentTypeIdentityCollection GetChildDocumentTypeIdentities(string sessionId, DocumentTypeIdentity parentDocumentType)
        {
            DocumentTypeIdentityCollection retVal = null;
            try
            {
                // Only a valid session is needed.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                // The parent identity goes to the reader unchanged.
                retVal = new CaptureConfigurationReader().GetChildDocumentTypeIdentities(parentDocumentType);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Gets the OnlineLearningFolderIds
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <returns>collection of OnlineLearningFolderIds.</returns>
        public List<string> GetOnlineLearningFolderIds(string sessionId)
        {
            List<string> documentTypes = null;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // Returned as the reader builds it.
                documentTypes = captureRepository.GetOnlineLearningFolderIds();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return documentTypes;
        }

        /// <summary>
        /// Adds DocumentType Custom zoom.
        /// </summary>
        /// <param name="sessionId">sessionId.</param>
        /// <param name="documentTypeCustomZoom">documentTypeCustomZoom.</param>
        public void AddDocumentTypeCustomZoom(string sessionId, DocumentTypeCustomZoom documentTypeCustomZoom)
        {
            ResourceIdentity resourceIdentity = null;
            try
            {
                // Adding a custom zoom needs a Write/Write session.
                resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                ServerWriter writer = new ServerWriter();
                // The caller's resource is attached; the two false flags are passed as given.
                writer.AddDocumentTypeCustomZoom(documentTypeCustomZoom, resourceIdentity, false, false);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Updates DocumentType Custom zoom.
        /// </summary>
        /// <param name="sessionId">sessionId.</param>
        /// <param name="documentTypeCustomZoom">documentTypeCustomZoom.</param>
        public void UpdateDocumentTypeCustomZoom(string sessionId, DocumentTypeCustomZoom documentTypeCustomZoom)
        {
            ResourceIdentity resourceIdentity = null;
            try
            {
                resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                ServerWriter writer = new ServerWriter();
                // Update uses the same writer with the caller's resource.
                writer.UpdateDocumentTypeCustomZoom(documentTypeCustomZoom, resourceIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets document type Custom zoom.
        /// </summary>
        /// <param name="sessionId">sessionId.</param>
        /// <param name="documentTypeId">Document Type Id.</param>
        /// <returns>documentTypeCustomZoom.</returns>
        public DocumentTypeCustomZoom GetDocumentTypeCustomZoom(string sessionId, string documentTypeId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                // Reads the custom zoom by document type id through ServerReader.
                return new ServerReader().GetDocumentTypeCustomZoom(documentTypeId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets the document types of a document group that have a custom zoom.
        /// </summary>
        /// <param name="sessionId">sessionId.</param>
        /// <param name="documentGroupIdentity">documentGroupIdentity.</param>
        /// <returns>DocumentTypeIdentity</returns>
        public DocumentTypeIdentityCollection GetDocumentTypesWithCustomZoom(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            // Filled with the group's document types that have a custom zoom; empty if none match.
            DocumentTypeIdentityCollection documentTypeIdentityCollection = new DocumentTypeIdentityCollection();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                DocumentTypeIdentityCollection documentTypeIdentity = new DocumentTypeIdentityCollection();
                // A client channel factory is created for this call and disposed by the using
                // block; the group's document types come from GetDocumentTypes called through a
                // channel it creates.
                using (var captureChannelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    documentTypeIdentity = captureChannelFactory.CreateChannel().GetDocumentTypes(sessionId, documentGroupIdentity);
                }

                // Every document type with a custom zoom is loaded once, and each group member is
                // kept if its id appears there. With n group types and m zoomed types this takes n
                // × m comparisons, and the group's order is kept.
                DocumentTypeIdentityCollection documentTypeCustomZoomList = new ServerReader().GetDocumentTypesWithCustomZoom();
                foreach (var documentTypeIdentityItem in documentTypeIdentity)
                {
                    if (documentTypeCustomZoomList.FindIndex(item => item.Id == documentTypeIdentityItem.Id) > -1)
                    {
                        documentTypeIdentityCollection.Add(documentTypeIdentityItem);
                    }
                }

                return documentTypeIdentityCollection;
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Deletes document type Custom zoom.
        /// </summary>
        /// <param name="sessionId">sessionId.</param>
        /// <param name="documentTypeId">Document Type Id.</param>
        public void DeleteDocumentTypeCustomZoom(string sessionId, string documentTypeId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Write, PermissionType.Write);
                // Deletion is keyed by document type id only.
                new ServerWriter().DeleteDocumentTypeCustomZoom(documentTypeId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets collection of the association information of document group
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentGroupIdentity">Identity of Document Group.</param>
        /// <param name="documentGroupAssociationsFilter">Flag valus to identify the required values.</param>
        /// <returns>collection of the association information of document group.</returns>
        public DocumentGroupAssociations GetDocumentGroupAssociations(string sessionId, DocumentGroupIdentity documentGroupIdentity, short documentGroupAssociationsFilter)
        {
            // Created first, so an unknown filter value returns an object with no association
            // lists set.
            DocumentGroupAssociations retVal = new DocumentGroupAssociations();
            // Loaded outside any try. GetDocumentGroupInternal with true validates the session
            // with Write/Read, converts its own errors and, for BasicHttps sessions, records a
            // recent item as a side effect.
            DocumentGroup documentGroup = this.GetDocumentGroupInternal(sessionId, documentGroupIdentity, true);
            // The short is cast to DocumentGroupAssociationsFilter. AssociatedFormProcessRules
            // fills all four lists, the other named values fill one each, and any other value
            // leaves the result empty.
            switch ((DocumentGroupAssociationsFilter)documentGroupAssociationsFilter)
            {
                case DocumentGroupAssociationsFilter.AssociatedFormProcessRules:
                    {
                        retVal.AssociatedForms = this.GetDocumentGroupFormAssociations(documentGroup);
                        retVal.AssociatedProcesses = this.GetDocumentGroupProcessAssociations(documentGroup);
                        retVal.AssociatedRules = this.GetDocumentGroupBusinessRuleAssociations(documentGroup);
                        // Calls the public method, so the session is validated once more.
                        retVal.AssociatedClassificationGroups = this.GetAssociatedClassificationGroups(sessionId, documentGroup.Identity);
                        break;
                    }

                case DocumentGroupAssociationsFilter.Forms:
                    {
                        retVal.AssociatedForms = this.GetDocumentGroupFormAssociations(documentGroup);
                        break;
                    }

                case DocumentGroupAssociationsFilter.Processes:
                    {
                        retVal.AssociatedProcesses = this.GetDocumentGroupProcessAssociations(documentGroup);
                        break;
                    }

                case DocumentGroupAssociationsFilter.BusinessRules:
                    {
                        retVal.AssociatedRules = this.GetDocumentGroupBusinessRuleAssociations(documentGroup);
                        break;
                    }

                case DocumentGroupAssociationsFilter.ClassificationGroups:
                    {
                        // The classification group lookup goes through the public method and its
                        // own session check.
                        retVal.AssociatedClassificationGroups = this.GetAssociatedClassificationGroups(sessionId, documentGroup.Identity);
                        break;
                    }

                default:
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Gets classification group identity for document group.
        /// </summary>
        /// <param name="sessionId">sessionId.</param>
        /// <param name="documentGroupIdentity">Document group identity</param>
        /// <returns>Classification group identity collection.</returns>
        public ClassificationGroupIdentityCollection GetAssociatedClassificationGroups(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            try
            {
                // Only a valid session is needed.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // The reader finds the classification groups that reference this document group.
                return captureRepository.GetAssociatedClassificationGroups(documentGroupIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets Form Association collection
        /// </summary>
        /// <param name="documentGroup">document group.</param>
        /// <returns>Form Association collection</returns>
        private DocumentGroupFormAssociationCollection GetDocumentGroupFormAssociations(DocumentGroup documentGroup)
        {
            // Built fresh on each call and filled only from the document group passed in.
            DocumentGroupFormAssociationCollection documentGroupFormAssociationCollection = new DocumentGroupFormAssociationCollection();
            foreach (var documentType in documentGroup.DocumentTypes)
            {
                // Types without forms and the parentless root type are skipped. Each remaining
                // type yields up to four entries, in the order scan, validation, verification,
                // review, for forms with a non-empty id. Three child types each with scan and
                // validation forms give six entries.
                if (documentType.Forms != null && documentType.ParentDocumentType != null)
                {
                    if (documentType.Forms.ScanForm != null && !string.IsNullOrEmpty(documentType.Forms.ScanForm.Id))
                    {
                        DocumentGroupFormAssociation docGroupFormAssociation = new DocumentGroupFormAssociation();
                        docGroupFormAssociation.Form = documentType.Forms.ScanForm;
                        docGroupFormAssociation.DocumentType = documentType.Identity;
                        // AssociationInfo holds a localized title from Strings naming the step the
                        // form belongs to.
                        docGroupFormAssociation.AssociationInfo = Strings.GetString(StringName.Capture_Scan_Title);
                        documentGroupFormAssociationCollection.Add(docGroupFormAssociation);
                    }

                    if (documentType.Forms.ValidationForm != null && !string.IsNullOrEmpty(documentType.Forms.ValidationForm.Id))
                    {
                        DocumentGroupFormAssociation docGroupFormAssociation = new DocumentGroupFormAssociation();
                        docGroupFormAssociation.Form = documentType.Forms.ValidationForm;
                        docGroupFormAssociation.DocumentType = documentType.Identity;
                        // Validation form entry, labelled with the localized validation title.
                        docGroupFormAssociation.AssociationInfo = Strings.GetString(StringName.Capture_Validation_Title);
                        documentGroupFormAssociationCollection.Add(docGroupFormAssociation);
                    }

                    if (documentType.Forms.VerificationForm != null && !string.IsNullOrEmpty(documentType.Forms.VerificationForm.Id))
                    {
                        DocumentGroupFormAssociation docGroupFormAssociation = new DocumentGroupFormAssociation();
                        docGroupFormAssociation.Form = documentType.Forms.VerificationForm;
                        docGroupFormAssociation.DocumentType = documentType.Identity;
                        // Verification form entry, labelled with the localized verification title.
                        docGroupFormAssociation.AssociationInfo = Strings.GetString(StringName.Capture_Verification_Title);
                        documentGroupFormAssociationCollection.Add(docGroupFormAssociation);
                    }

                    if (documentType.Forms.DocumentReviewForm != null && !string.IsNullOrEmpty(documentType.Forms.DocumentReviewForm.Id))
                    {
                        DocumentGroupFormAssociation docGroupFormAssociation = new DocumentGroupFormAssociation();
                        docGroupFormAssociation.Form = documentType.Forms.DocumentReviewForm;
                        docGroupFormAssociation.DocumentType = documentType.Identity;
                        // Review form entry, labelled with the localized review title.
                        docGroupFormAssociation.AssociationInfo = Strings.GetString(StringName.Capture_DocReview_Title);
                        documentGroupFormAssociationCollection.Add(docGroupFormAssociation);
                    }
                }
            }

            return documentGroupFormAssociationCollection;
        }

        /// <summary>
        /// Sends all items of item type if source control is enabled
        /// </summary>
        /// <param name="itemType">item type</param>
        /// <returns>SourceControlItemSummaryCollection</returns>
        private SourceControlItemSummaryCollection GetSourceControlItemCollection(SourceControlItemType itemType)
        {
            // Returned empty when source control is off; callers test its count to skip status
            // mapping.
            SourceControlItemSummaryCollection collection = new SourceControlItemSummaryCollection();
            if (GlobalSettings.isSourceControlEnabled)
            {
                SourceControlReader scReader = new SourceControlReader();
                // Fetches the statuses of all items of this type; the true flag is passed as
                // given.
                collection = scReader.GetItemsSourceControlStatus(itemType, true);
            }

            return collection;
        }

        /// <summary>
        /// Gets Process Association collection
        /// </summary>
        /// <param name="documentGroup">document group.</param>
        /// <returns>Process Association collection</returns>
        private DocumentGroupProcessAssociationCollection GetDocumentGroupProcessAssociations(DocumentGroup documentGroup)
        {
            // Built fresh from the document group passed in.
            DocumentGroupProcessAssociationCollection documentGroupProcessAssociationCollection = new DocumentGroupProcessAssociationCollection();
            foreach (var documentType in documentGroup.DocumentTypes)
            {
                if (documentType.ParentDocumentType != null)
                {
                    // Only the post validation handler is inspected, and only when its process
                    // identity has a non-empty id; each child type contributes at most one entry.
                    if (documentType.PostValidationHandler != null && documentType.PostValidationHandler.ProcessIdentity != null && !string.IsNullOrEmpty(documentType.PostValidationHandler.ProcessIdentity.Id))
                    {
                        DocumentGroupProcessAssociation docGroupProcessAssociation = new DocumentGroupProcessAssociation();
                        docGroupProcessAssociation.Process = documentType.PostValidationHandler.ProcessIdentity;
                        docGroupProcessAssociation.DocumentType = documentType.Identity;
                        // Labelled with the localized post-processing title.
                        docGroupProcessAssociation.AssociationInfo = Strings.GetString(StringName.Capture_PostProcessingTask_Title);
                        documentGroupProcessAssociationCollection.Add(docGroupProcessAssociation);
                    }
                }
            }

            return documentGroupProcessAssociationCollection;
        }

        /// <summary>
        /// Gets Business Rule Association collection
        /// </summary>
        /// <param name="documentGroup">document group.</param>
        /// <returns>Business Rule Association collection</returns>
        private DocumentGroupBusinessRuleAssociationCollection GetDocumentGroupBusinessRuleAssociations(DocumentGroup documentGroup)
        {
            DocumentGroupBusinessRuleAssociationCollection businessRuleAssociations = new DocumentGroupBusinessRuleAssociationCollection();
            // One server repository is created and reused for every lookup in the loops below.
            IServerRepository repository = RepositoryFactory.CreateServerRepository();
            foreach (var documentType in documentGroup.DocumentTypes)
            {
                if (documentType.ParentDocumentType != null)
                {
                    // Field validators of type BusinessRule are selected and then cast to
                    // BusinessRuleFieldValidator.
                    var fieldValidators = documentType.FieldValidators.FindAll(x => x.FieldValidatorType == FieldValidatorType.BusinessRule);
                    foreach (var fieldIdenity in fieldValidators)
                    {
                        BusinessRuleFieldValidator validator = fieldIdenity as BusinessRuleFieldValidator;
                        ProcessIdentity processIdentity = repository.GetProcessIdentityForBusinessRule(validator.BusinessRule);
                        // The process identity's id is written into the validator's
                        // BusinessRule.Id, changing the loaded document group in place, and that
                        // same rule object is put into the association.
                        validator.BusinessRule.Id = processIdentity.Id;
                        DocumentGroupBusinessRuleAssociation docGroupRuleAssociation = new DocumentGroupBusinessRuleAssociation();
                        docGroupRuleAssociation.BusinessRule = validator.BusinessRule;
                        docGroupRuleAssociation.DocumentType = documentType.Identity;
                        docGroupRuleAssociation.AssociationInfo = Strings.GetString(StringName.Capture_FieldValidators_Title);
                        // AddUniqueBusinessRuleAssociation leaves it to the collection to decide
                        // whether a rule repeated across types adds another entry.
                        businessRuleAssociations.AddUniqueBusinessRuleAssociation(docGroupRuleAssociation);
                    }

                    // Document validators are inspected only when a DocumentTypeValidator exists.
                    if (documentType.DocumentTypeValidator != null)
                    {
                        // BusinessRuleDocumentValidator instances are selected by type test and
                        // handled like the field validators, with a different title.
                        var documentValidators = documentType.DocumentTypeValidator.DocumentValidators.FindAll(x => x is BusinessRuleDocumentValidator);
                        foreach (var documentIdenity in documentValidators)
                        {
                            BusinessRuleDocumentValidator validator = documentIdenity as BusinessRuleDocumentValidator;
                            ProcessIdentity processIdentity = repository.GetProcessIdentityForBusinessRule(validator.BusinessRule);
                            // Same in-place rewrite of the rule id as for field validators.
                            validator.BusinessRule.Id = processIdentity.Id;
                            DocumentGroupBusinessRuleAssociation docGroupRuleAssociation = new DocumentGroupBusinessRuleAssociation();
                            docGroupRuleAssociation.BusinessRule = validator.BusinessRule;
                            docGroupRuleAssociation.DocumentType = documentType.Identity;
                            docGroupRuleAssociation.AssociationInfo = Strings.GetString(StringName.Capture_DocumentValidators_Title);
                            businessRuleAssociations.AddUniqueBusinessRuleAssociation(docGroupRuleAssociation);
                        }
                    }
                }
            }

            return businessRuleAssociations;
        }

        /// <summary>
        /// Gets collection of the association information of folder type
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="folderTypeIdentity">Identity of Folder Type.</param>
        /// <param name="folderTypeAssociationsFilter">Flag valus to identify the required values.</param>
        /// <returns>collection of the association information of folder type.</returns>
        public FolderTypeAssociations GetFolderTypeAssociations(string sessionId, FolderTypeIdentity folderTypeIdentity, short folderTypeAssociationsFilter)
        {
            // Holds the full folder type configuration, read directly from the reader so
            // GetFolderTypeInternal's recent item is not recorded.
            FolderType retVal = null;
            try
            {
                // Only a valid session is needed.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                FolderTypeAssociations folderTypeAssociations = new FolderTypeAssociations();
                retVal = new CaptureConfigurationReader().GetFolderTypeConfiguration(folderTypeIdentity);
                // The short is cast to FolderTypeAssociationsFilter; unknown values return an
                // associations object with neither list set.
                switch ((FolderTypeAssociationsFilter)folderTypeAssociationsFilter)
                {
                    case FolderTypeAssociationsFilter.AssociatedFormattersRules:
                        {
                            // AssociatedFormattersRules fills both lists, rules first.
                            folderTypeAssociations.AssociatedRules = this.GetAssociatedRules(retVal);
                            folderTypeAssociations.AssociatedFormatters = this.GetAssociatedFormatters(retVal);
                            break;
                        }

                    case FolderTypeAssociationsFilter.AssociatedFormatters:
                        {
                            folderTypeAssociations.AssociatedFormatters = this.GetAssociatedFormatters(retVal);
                            break;
                        }

                    case FolderTypeAssociationsFilter.AssociatedRules:
                        {
                            folderTypeAssociations.AssociatedRules = this.GetAssociatedRules(retVal);
                            break;
                        }

                    default:
                        break;
                }

                return folderTypeAssociations;
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Classification group association
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="classificationGroupIdentity">Identity of Classification Group.</param>
        /// <returns>Collection of classification group association</returns>
        public ClassificationGroupAssociations GetClassificationGroupAssociations(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            // Replaced by the reader's result once the checks pass.
            ClassificationGroupAssociations retVal = new ClassificationGroupAssociations();
            try
            {
                // The null check sits inside the try, so unlike most methods here a null identity
                // comes back as a converted fault.
                ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                // ProcessReader builds the associations for this classification group.
                retVal = new ProcessReader().GetClassificationGroupAssociations(classificationGroupIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Gets Business rule association collection
        /// </summary>
        /// <param name="folderType">Capture folder type.</param>
        /// <returns>Business rule association collection</returns>
        private BusinessRuleAssociationCollection GetAssociatedRules(FolderType folderType)
        {
            // Collects rules from the folder type and then from each direct child; children of
            // children are not visited.
            BusinessRuleAssociationCollection businessRuleAssociations = new BusinessRuleAssociationCollection();
            // The root folder type's own rules come first in the result.
            businessRuleAssociations.AddRange(this.AddAssociatedRules(folderType));
            foreach (FolderType item in folderType.ChildFolderTypes)
            {
                businessRuleAssociations.AddRange(this.AddAssociatedRules(item));
            }

            return businessRuleAssociations;
        }

        /// <summary>
        /// Gets collection of Business rule association
        /// </summary>
        /// <param name="folderType">folder type</param>
        /// <returns>Collection of Business rule association</returns>
        private BusinessRuleAssociationCollection AddAssociatedRules(FolderType folderType)
        {
            var businessRuleAssociations = new BusinessRuleAssociationCollection();
            // A new repository is created for each folder type visited.
            var repository = RepositoryFactory.CreateServerRepository();
            // Folder validators that are BusinessRuleFolderValidator yield entries; any other
            // validator fails the cast and is skipped.
            foreach (var folderBusRuleValidator in folderType.FolderValidatorCollection)
            {
                var validator = folderBusRuleValidator as BusinessRuleFolderValidator;
                if (validator != null)
                {
                    ProcessIdentity processIdentity = repository.GetProcessIdentityForBusinessRule(validator.BusinessRule);
                    BusinessRuleAssociation businessRuleAssociation = new BusinessRuleAssociation();
                    businessRuleAssociation.ProcessIdentity = processIdentity;
                    businessRuleAssociation.RuleIdentity = validator.BusinessRule;
                    // The label is the folder name, a dot and the localized folder validators
                    // title, for example Invoice. followed by that title.
                    businessRuleAssociation.AssociationInfo = folderType.Name + "." + Strings.GetString(StringName.Capture_FolderValidators_Title);
                    businessRuleAssociations.AddUniqueBusinessRuleAssociation(businessRuleAssociation);
                }
            }

            // Field validators go through the same steps, labelled with the folder field
            // validators title.
            foreach (var folderBusRuleValidator in folderType.FieldValidators)
            {
                var validator = folderBusRuleValidator as BusinessRuleFieldValidator;
                if (validator != null)
                {
                    ProcessIdentity processIdentity = repository.GetProcessIdentityForBusinessRule(validator.BusinessRule);
                    BusinessRuleAssociation businessRuleAssociation = new BusinessRuleAssociation();
                    businessRuleAssociation.ProcessIdentity = processIdentity;
                    businessRuleAssociation.RuleIdentity = validator.BusinessRule;
                    businessRuleAssociation.AssociationInfo = folderType.Name + "." + Strings.GetString(StringName.Capture_FolderFieldValidators_Title);
                    // Added through the unique-add method, so the collection decides on repeated
                    // rules.
                    businessRuleAssociations.AddUniqueBusinessRuleAssociation(businessRuleAssociation);
                }
            }

            return businessRuleAssociations;
        }

        /// <summary>
        /// Gets Formatter association collection
        /// </summary>
        /// <param name="folderType">Capture folder type.</param>
        /// <returns>Formatter association collection</returns>
        private FormatterAssociationCollection GetAssociatedFormatters(FolderType folderType)
        {
            FormatterAssociationCollection formatterAssociations = new FormatterAssociationCollection();
            // Date validators contribute their formatter identity, labelled with the folder type's
            // name; the cast assumes every Date-type validator is a DateValidator.
            var dateFieldValidators = folderType.FieldValidators.FindAll(x => x.FieldValidatorType == FieldValidatorType.Date);
            foreach (var fieldIdentity in dateFieldValidators)
            {
                FormatterAssociation formatterAssociation = new FormatterAssociation();
                formatterAssociation.FormatterIdentity = ((DateValidator)fieldIdentity).FormatterIdentity;
                formatterAssociation.AssociationInfo = folderType.Name;
                formatterAssociations.AddUniqueFormatterAssociation(formatterAssociation);
            }

            // The root's field formatters come next, and then each direct child gets the same two
            // steps.
            this.GetFolderTypeFieldFormatters(folderType, ref formatterAssociations);
            foreach (FolderType item in folderType.ChildFolderTypes)
            {
                // Children are visited one level deep, with the same date validator rule.
                dateFieldValidators = item.FieldValidators.FindAll(x => x.FieldValidatorType == FieldValidatorType.Date);
                foreach (var fieldIdentity in dateFieldValidators)
                {
                    FormatterAssociation formatterAssociation = new FormatterAssociation();
                    formatterAssociation.FormatterIdentity = ((DateValidator)fieldIdentity).FormatterIdentity;
                    formatterAssociation.AssociationInfo = item.Name;
                    formatterAssociations.AddUniqueFormatterAssociation(formatterAssociation);
                }

                this.GetFolderTypeFieldFormatters(item, ref formatterAssociations);
            }

            return formatterAssociations;
        }

        /// <summary>
        /// Gets Fields value formatter association collection as collection
        /// </summary>
        /// <param name="folderType">Capture folder type.</param>
        /// <param name="formatterAssociations">Formatter association collection</param>
        private void GetFolderTypeFieldFormatters(FolderType folderType, ref FormatterAssociationCollection formatterAssociations)
        {
            // Only fields whose Formatter has a non-empty Name are considered, and each one
            // triggers a new ServerReader lookup.
            foreach (var fieldGroup in folderType.FieldGroups)
            {
                foreach (var captureField in fieldGroup.Fields)
                {
                    if (captureField.Formatter != null && !string.IsNullOrEmpty(captureField.Formatter.Name))
                    {
                        FormatterAssociation formatterAssociation = new FormatterAssociation();
                        var fieldFormatter = new ServerReader().GetFieldFormatter(captureField.Formatter);
                        // If the lookup finds no formatter or no identity, the association is
                        // still added with only AssociationInfo set.
                        if (fieldFormatter != null && fieldFormatter.Identity != null)
                        {
                            formatterAssociation.FormatterIdentity = fieldFormatter.Identity;
                        }

                        // AssociationInfo is folder, group and field joined by dots, for example
                        // Invoice.Header.Date.
                        formatterAssociation.AssociationInfo = folderType.Name + "." + fieldGroup.Name + "." + captureField.Name;
                        formatterAssociations.AddUniqueFormatterAssociation(formatterAssociation);
                    }
                }
            }
        }

        /// <summary>
        /// Returns information about the Document Group of a package.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="documentGroupIdentity">Document Group identity.</param>
        /// <param name="getFullUpdatedConfiguration">True to get document group configuration; otherwise false.</param>
        /// <returns>DocumentGroup</returns>
        private DocumentGroup GetDocumentGroupInternal(string sessionId, DocumentGroupIdentity documentGroupIdentity, bool getFullUpdatedConfiguration)
        {
            // Null when the reader finds no group; the root naming, permission and recent item
            // steps are then skipped.
            DocumentGroup retVal = null;
            try
            {
                Session session = null;
                // Editing reads ask for Write/Read, and plain reads accept All/None.
                if (getFullUpdatedConfiguration)
                {
                    session = SessionValidator.ValidateSession(ref sessionId, false, AclType.Write, PermissionType.Read);
                }
                else
                {
                    session = SessionValidator.ValidateSession(ref sessionId, false, AclType.All, PermissionType.None);
                }

                ResourceIdentity resourceIdentity = new ResourceIdentity();
                // The caller's resource is taken from the session and used for the permission
                // lookup and the recent item.
                resourceIdentity.Id = session.ResourceId;
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // The full configuration comes from GetDocumentGroupConfiguration; otherwise
                // GetDocumentGroup is used.
                retVal = getFullUpdatedConfiguration ? captureRepository.GetDocumentGroupConfiguration(documentGroupIdentity) : captureRepository.GetDocumentGroup(documentGroupIdentity);
                if (retVal != null)
                {
                    // The first document type with a blank name gets the localized root label.
                    var rootDocType = retVal.DocumentTypes.Find(x => string.IsNullOrWhiteSpace(x.Name));
                    if (rootDocType != null)
                    {
                        rootDocType.Name = Strings.GetString(StringName.Capture_ExtractionGroup_RootLevel);
                    }

                    // The caller's permission level on the requested id and version is attached to
                    // the result.
                    retVal.ResourcePermissionType = SessionValidator.GetArtifactAccess(resourceIdentity, AccessType.All, documentGroupIdentity.Id, documentGroupIdentity.Version);
                }

                // Adding DocumentGroup entry to Recent Items.
                if (retVal != null && getFullUpdatedConfiguration && session.LogOnProtocol == LogOnProtocol.BasicHttps)
                {
                    // Recorded only for editing reads on BasicHttps sessions, using the loaded
                    // group's id and name.
                    RecentItem recentItem = new RecentItem();
                    recentItem.Identity = new RecentItemIdentity();
                    recentItem.Identity.Id = retVal.Identity.Id;
                    recentItem.Identity.Name = retVal.Identity.Name;
                    recentItem.RecentItemType = RecentItemType.Capture_DocumentGroup;
                    new ServerWriter().SaveRecentItem(resourceIdentity, recentItem);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Returns information about the Root Folder Type of a package.
        /// </summary>
        /// <param name="sessionId">SessionId associated with the User.</param>
        /// <param name="folderTypeIdentity">Folder Type identity.</param>
        /// <param name="getFullUpdatedConfiguration">Flag value to identify the request to get full configuration.</param>
        /// <returns>FolderType</returns>
        private FolderType GetFolderTypeInternal(string sessionId, FolderTypeIdentity folderTypeIdentity, bool getFullUpdatedConfiguration)
        {
            // Null when the reader finds no folder type.
            FolderType retVal = null;
            try
            {
                Session session = null;
                // Editing reads need Write/Read, and plain reads All/None.
                if (getFullUpdatedConfiguration)
                {
                    session = SessionValidator.ValidateSession(ref sessionId, false, AclType.Write, PermissionType.Read);
                }
                else
                {
                    session = SessionValidator.ValidateSession(ref sessionId, false, AclType.All, PermissionType.None);
                }

                ResourceIdentity resourceIdentity = new ResourceIdentity();
                resourceIdentity.Id = session.ResourceId;
                CaptureConfigurationReader captureRepository = new CaptureConfigurationReader();
                // The full configuration is loaded only for editing reads.
                retVal = getFullUpdatedConfiguration ? captureRepository.GetFolderTypeConfiguration(folderTypeIdentity) : captureRepository.GetFolderType(folderTypeIdentity);
                if (retVal != null)
                {
                    // The caller's permission level is attached to the loaded folder type.
                    retVal.ResourcePermissionType = SessionValidator.GetArtifactAccess(resourceIdentity, AccessType.All, folderTypeIdentity.Id, folderTypeIdentity.Version);
                }

                // Adding FolderType entry to Recent Items.
                if (getFullUpdatedConfiguration && session.LogOnProtocol == LogOnProtocol.BasicHttps)
                {
                    // Recorded only for editing reads on BasicHttps sessions, using the loaded
                    // folder type's id and name.
                    RecentItem recentItem = new RecentItem();
                    recentItem.Identity = new RecentItemIdentity();
                    recentItem.Identity.Id = retVal.Identity.Id;
                    recentItem.Identity.Name = retVal.Identity.Name;
                    recentItem.RecentItemType = RecentItemType.Capture_FolderType;
                    new ServerWriter().SaveRecentItem(resourceIdentity, recentItem);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Validate whether document group name and document type name do not have invalid name.
        /// </summary>
        /// <param name="documentGroup">document group object.</param>
        private void ValidateDocumentGroup(DocumentGroup documentGroup)
        {
            // Characters refused in a document group name: backslash ? / : * + quote < > | % # &.
            string groupName = "\\?/:*+\"<>|%#&";
            // Document type names refuse a smaller set: backslash ? / : * < > |, so + " % # & are
            // allowed there. Invoices#1 passes as a type name but fails as a group name.
            string docName = "\\?/:*<>|";
            // A blank group name is rejected with Capture_DocGroupName_EmptyString.
            if (documentGroup != null && string.IsNullOrWhiteSpace(documentGroup.Name))
            {
                throw new UserException(ErrorStrings.GetErrorString(ErrorCode.Capture_DocGroupName_EmptyString));
            }

            // Any single forbidden character anywhere in the name rejects it.
            if (documentGroup.Name.IndexOfAny(groupName.ToCharArray()) >= 0)
            {
                throw new UserException(ErrorStrings.GetErrorString(ErrorCode.Capture_ExtractionGroupNameInvalid));
            }

            foreach (var item in documentGroup.DocumentTypes)
            {
                // A document type with a parent must have a non-blank name; the parentless root is
                // exempt from this check.
                if (item.ParentDocumentType != null && string.IsNullOrWhiteSpace(item.Name))
                {
                    throw new UserException(ErrorStrings.GetErrorString(ErrorCode.Capture_DocTypeName_EmptyString));
                }

                // Every type's name, the root's included, is then scanned for the forbidden
                // characters.
                if (item.Name.IndexOfAny(docName.ToCharArray()) >= 0)
                {
                    throw new UserException(ErrorStrings.GetErrorString(ErrorCode.Capture_DocumentTypeNameInvalid));
                }
            }
        }

        /// <summary>
        /// Runs the source control checkout validation only when source control is enabled
        /// globally; with it off, unlock and delete paths go ahead without this check. Callers fill
        /// only the item id.
        /// </summary>
        private void checkIfCaptureItemIsCheckedOut(SourceControlItemIdentity sourceControlItemIdentity, SourceControlItemType sourceControlItemType)
        {
            if (GlobalSettings.isSourceControlEnabled)
            {
                SourceControlReader scReader = new SourceControlReader();
                // The false flag is passed as given; any exception the reader raises propagates
                // into the caller's catch block and is converted there.
                scReader.ValidateIfItemCheckedoutForUnlockOrDelete(sourceControlItemIdentity, sourceControlItemType, false);
            }
        }
    }
}
