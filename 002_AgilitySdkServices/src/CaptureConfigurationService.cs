using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Activation;

using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Integration.Common.Utilities;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.Formatting;
using Agility.Sdk.Model.Capture.Import;
using Agility.Sdk.Model.Capture.PdfGeneration;
using Agility.Sdk.Model.Capture.Scanning;
using Agility.Sdk.Model.Capture.Separation;
using Agility.Sdk.Model.Capture.Validation;
using Agility.Sdk.Model.CaptureSolutions;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Search;
using DocumentType = Agility.Sdk.Model.Capture.DocumentType;
using DocumentTypeCollection = Agility.Sdk.Model.Capture.DocumentTypeCollection;

namespace Agility.Sdk.Services
{
    /// <summary>
    ///   Provides the operations that can be performed on the capture configuration artifacts.  
    ///   More specifically, this service supports the retrieval of both Document and Folder Type capture configurations.   
    ///   An enterprise capture solution is made up by both document and folder type artifacts (capture group types), which are both defined by the following collection of entities: 
    ///   categories, document group types, field group types, field types, document and folder group classificiations, field group classifications, 
    ///   field classification, tags, validators, and tag group types.  
    ///   Each of these entities is configured using the Capture Administrator tool, and once configuration is complete they are saved as a single entity with versioning in the TaldeRo database.  
    ///   Administrators use TaldeRo Designer to manage the capture configuration artifacts. 
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    public class CaptureConfigurationService : DefaultSdkServiceBehavior, Agility.Sdk.Model.Interfaces.Services.ICaptureConfigurationService
    {
        /// <summary>
        ///   Returns the xml representation of all document type definitions within a classification group for the given category.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="classificationGroupIdentity">
        ///   The identity of the category for which to return all document type definitions within a classification group
        /// </param>
        /// <returns>
        ///   A document of document type definitions.
        /// </returns>
        public DocumentTypeXmlCollection GetDocumentTypesAsXml(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            DocumentTypeXmlCollection documentTypesCollection = null;
            DalsaTix.Core.Model.Capture.ClassificationGroupIdentity coreIdentity = null;
            try
            {
                // The identity and its Id are both checked before any channel is opened, so a bad
                // argument fails without contacting the core server and still leaves through the
                // catch below as a fault.
                ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("classificationGroupIdentity id", classificationGroupIdentity.Id);

                // The factory is created and disposed per call; no channel outlives this method,
                // so nothing is shared between requests.
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    // This check always passes here because the validator above has already
                    // rejected null; the identity is converted unconditionally in effect.
                    if (classificationGroupIdentity != null)
                    {
                        coreIdentity = classificationGroupIdentity.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Capture.DocumentTypeXmlCollection coreDocumentType = iCaptureConfigurationService.GetDocumentTypesAsXml(sessionId, coreIdentity);
                    // A null core result is passed back as null rather than as an empty
                    // collection, so callers must handle null.
                    if (coreDocumentType != null)
                    {
                        documentTypesCollection = new DocumentTypeXmlCollection();
                        documentTypesCollection.ConvertFromCoreModel(coreDocumentType);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception, including argument validation failures, is converted into a
                // service fault; the second argument is passed as true for all operations in this
                // class.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return documentTypesCollection;
        }

        /// <summary>
        ///   Returns the document types that match the given definition. 
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="classificationGroupIdentity">
        ///   The identity of the category for which to return document types that match the given definition.
        /// </param>
        public DocumentTypeCollection GetDocumentTypes(
          string sessionId,
          ClassificationGroupIdentity classificationGroupIdentity)
        {
            DocumentTypeCollection documentTypesCollection = null;
            DalsaTix.Core.Model.Capture.ClassificationGroupIdentity coreIdentity = null;
            try
            {
                // Same preconditions as the XML variant: a non-null identity with a non-empty Id.
                ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("classificationGroupIdentity id", classificationGroupIdentity.Id);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (classificationGroupIdentity != null)
                    {
                        coreIdentity = classificationGroupIdentity.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Capture.DocumentTypeCollection coreDocumentType = iCaptureConfigurationService.GetDocumentTypes(sessionId, coreIdentity);
                    // Null from the core server yields a null return, not an empty collection.
                    if (coreDocumentType != null)
                    {
                        documentTypesCollection = new DocumentTypeCollection();
                        documentTypesCollection.ConvertFromCoreModel(coreDocumentType);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return documentTypesCollection;
        }

        /// <summary>
        ///   Returns a document type based on the provided identity.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentTypeIdentity">
        ///   The identity of a document type.
        /// </param>
        public DocumentType GetDocumentType(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            DocumentType documentTypeModel = null;
            DalsaTix.Core.Model.Capture.DocumentTypeIdentity coreIdentity = null;
            try
            {
                // Both the identity and its Id must be present; an empty Id is rejected before the
                // core server is called.
                ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeIdentity id", documentTypeIdentity.Id);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (documentTypeIdentity != null)
                    {
                        coreIdentity = documentTypeIdentity.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Capture.DocumentType coreDocumentType = iCaptureConfigurationService.GetDocumentType(sessionId, coreIdentity);
                    // When the core server finds nothing, the caller receives null.
                    if (coreDocumentType != null)
                    {
                        documentTypeModel = new DocumentType();
                        documentTypeModel.ConvertFromCoreModel(coreDocumentType);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return documentTypeModel;
        }

        /// <summary>
        ///   Returns a document type based on the provided identity.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentTypeIdentity">
        ///   The identity of a document type.
        /// </param>
        /// <param name="useCache">
        ///   The boolean flag indicating if cache to be used or not.
        /// </param>
        public DocumentType GetDocumentType2(string sessionId, DocumentTypeIdentity documentTypeIdentity, bool useCache)
        {
            DocumentType documentTypeModel = null;
            DalsaTix.Core.Model.Capture.DocumentTypeIdentity coreIdentity = null;
            try
            {
                // Same preconditions as GetDocumentType; only the useCache flag differs and it is
                // forwarded unchanged.
                ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeIdentity id", documentTypeIdentity.Id);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (documentTypeIdentity != null)
                    {
                        coreIdentity = documentTypeIdentity.ConvertToCoreModel();
                    }

                    // useCache is interpreted by the core server; this layer does not cache
                    // anything itself.
                    DalsaTix.Core.Model.Capture.DocumentType coreDocumentType = iCaptureConfigurationService.GetDocumentType2(sessionId, coreIdentity, useCache);
                    if (coreDocumentType != null)
                    {
                        documentTypeModel = new DocumentType();
                        documentTypeModel.ConvertFromCoreModel(coreDocumentType);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return documentTypeModel;
        }

        /// <summary>
        ///   Returns a document type based on the provided identity.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentTypeIdentity">
        ///   The identity of a document type.
        /// </param>
        public string GetDocumentTypeAsXml(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            string documentTypeXml = null;
            DalsaTix.Core.Model.Capture.DocumentTypeIdentity coreIdentity = null;
            try
            {
                // The Id must be non-empty; the XML string from the core server is returned as-is,
                // including null.
                ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeIdentity id", documentTypeIdentity.Id);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (documentTypeIdentity != null)
                    {
                        coreIdentity = documentTypeIdentity.ConvertToCoreModel();
                    }

                    documentTypeXml = iCaptureConfigurationService.GetDocumentTypeAsXml(sessionId, coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return documentTypeXml;
        }

        /// <summary>
        ///   Updates the given folder-type artifact, adding a new version if required, and updating its status to the provided value.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="folderType">
        ///    the folder-type to save to the database
        /// </param>
        /// <param name="status">
        ///   The folder-type status
        /// </param>
        public void SaveFolderType(string sessionId, FolderType folderType, short status)
        {
            DalsaTix.Core.Model.Capture.FolderType coreIdentity = null;
            try
            {
                // Only the folder type itself is checked here; its Id and the status value are
                // left for the core server to validate.
                ArgumentValidator.ValidateForNotNull("folderType", folderType);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreIdentity = folderType.ConvertToCoreModel();
                    // status is forwarded unchanged; its allowed values are defined by the core
                    // server.
                    iCaptureConfigurationService.SaveFolderType(sessionId, coreIdentity, status);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///  Locks the given folder-type to the session user, to prevent other users from editing it.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="folderTypeIdentity">
        ///   The identity of the folder-type to lock
        /// </param>
        public void LockFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            DalsaTix.Core.Model.Capture.FolderTypeIdentity coreIdentity = null;
            try
            {
                // Only null is rejected; an identity with an empty Id is still sent to the core
                // server.
                ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreIdentity = folderTypeIdentity.ConvertToCoreModel();
                    iCaptureConfigurationService.LockFolderType(sessionId, coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Unlocks the given folder-type (it should be locked by the session user) so that other users can edit it.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="folderTypeIdentity">
        ///   The identity of the folder-type to unlock
        /// </param>
        public void UnlockFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            DalsaTix.Core.Model.Capture.FolderTypeIdentity coreIdentity = null;
            try
            {
                // Only null is rejected here; whether the lock belongs to this session is decided
                // by the core server.
                ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreIdentity = folderTypeIdentity.ConvertToCoreModel();
                    iCaptureConfigurationService.UnlockFolderType(sessionId, coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Force-unlocks the given folder-type (it may be locked by any user) so that other users can edit it.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="folderTypeIdentity">
        ///   The identity of the folder-type to unlock
        /// </param>
        public void ForceUnlockFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            DalsaTix.Core.Model.Capture.FolderTypeIdentity coreIdentity = null;
            try
            {
                // Forwarded with no ownership check in this layer; any restriction on
                // force-unlocking is applied by the core server.
                ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreIdentity = folderTypeIdentity.ConvertToCoreModel();
                    iCaptureConfigurationService.ForceUnlockFolderType(sessionId, coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Delete the given folder-type
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="folderTypeIdentity">
        ///   The identity of the folder-type to fetch from the database
        /// </param>
        /// <param name="deletePreviousVersions">
        ///   Whether to delete all previous versions of the folder-type or just the version given by <paramref name="folderTypeIdentity" />
        /// </param>
        public void DeleteFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity, bool deletePreviousVersions)
        {
            DalsaTix.Core.Model.Capture.FolderTypeIdentity coreIdentity = null;
            try
            {
                // Only null is rejected; the Id is not checked here, unlike the XML getter.
                ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreIdentity = folderTypeIdentity.ConvertToCoreModel();
                    // deletePreviousVersions is forwarded unchanged and selects between deleting
                    // all versions and only the given one.
                    iCaptureConfigurationService.DeleteFolderType(sessionId, coreIdentity, deletePreviousVersions);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Return a list of folder-type summaries with optional filtering options.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="folderTypeFilter">
        ///   <para>The category to which the folder type should belong</para>
        ///   <para>A value indicating whether deactivated folder-type versions should be included</para>
        ///   <para>The index to which folder-type summary results should start</para>
        ///   <para>The maximum number of folder-type summaries that should be returned</para>
        /// </param>
        public FolderTypeSummaryCollection GetFolderTypes(string sessionId, FolderTypeFilter folderTypeFilter)
        {
            // The result starts empty, so a null core result gives an empty collection rather than
            // null, unlike the single-item getters.
            FolderTypeSummaryCollection folderTypeSummaries = new FolderTypeSummaryCollection();
            DalsaTix.Core.Model.Capture.FolderTypeFilter coreFolderTypeFilter = null;
            try
            {
                // The filter, its Category and the Category Id are checked in that order, so each
                // later access is guarded by the one before it.
                ArgumentValidator.ValidateForNotNull("folderTypeFilter", folderTypeFilter);
                ArgumentValidator.ValidateForNotNull("folderTypeFilter Category", folderTypeFilter.Category);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryIdentity id", folderTypeFilter.Category.Id);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (folderTypeFilter != null)
                    {
                        coreFolderTypeFilter = folderTypeFilter.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Capture.FolderTypeSummaryCollection coreFolderTypeSummaries = iCaptureConfigurationService.GetFolderTypes(sessionId, coreFolderTypeFilter);
                    if (coreFolderTypeSummaries != null)
                    {
                        folderTypeSummaries.ConvertFromCoreModel(coreFolderTypeSummaries);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return folderTypeSummaries;
        }

        /// <summary>
        ///   Get all folder-type versions for the given folder-type.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="folderTypeIdentity">
        ///   The identity of the folder-type to retrieve versions
        /// </param>
        public VersionCollection GetFolderTypeVersions(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            // Starts empty, so the caller never receives null even when the core server returns
            // none.
            VersionCollection versionSummaries = new VersionCollection();
            DalsaTix.Core.Model.Capture.FolderTypeIdentity coreIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (folderTypeIdentity != null)
                    {
                        coreIdentity = folderTypeIdentity.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Capture.VersionCollection coreVersionSummaries = iCaptureConfigurationService.GetFolderTypeVersions(sessionId, coreIdentity);
                    if (coreVersionSummaries != null)
                    {
                        // Core version entries are added directly without a ConvertFromCoreModel
                        // step, which implies both sides share the VersionCollection element type.
                        versionSummaries.AddRange(coreVersionSummaries);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return versionSummaries;
        }

        /// <summary>
        ///   Get the specified version of the given folder-type.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="folderTypeIdentity">
        ///   The identity of the folder-type to fetch from the database
        /// </param>
        public FolderType GetFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            FolderType folderType = null;
            DalsaTix.Core.Model.Capture.FolderTypeIdentity coreIdentity = null;
            try
            {
                // Unlike GetFolderTypeAsXml, only null is rejected; an empty Id reaches the core
                // server.
                ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (folderTypeIdentity != null)
                    {
                        coreIdentity = folderTypeIdentity.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Capture.FolderType coreFolderType = iCaptureConfigurationService.GetFolderType(sessionId, coreIdentity);
                    if (coreFolderType != null)
                    {
                        folderType = new FolderType();
                        folderType.ConvertFromCoreModel(coreFolderType);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return folderType;
        }

        /// <summary>
        ///This function gets called only when Configure -> Folder Type -> select folder type -> click on Actions button -> Configure menu item is selected in desktop designer UI.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="folderTypeIdentity">
        ///   The identity of the folder-type to fetch from the database
        /// </param>
        public FolderType GetFolderTypeConfiguration(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            FolderType folderType = null;
            DalsaTix.Core.Model.Capture.FolderTypeIdentity coreIdentity = null;
            try
            {
                // Same preconditions and null handling as GetFolderType; only the core operation
                // differs.
                ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (folderTypeIdentity != null)
                    {
                        coreIdentity = folderTypeIdentity.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Capture.FolderType coreFolderType = iCaptureConfigurationService.GetFolderTypeConfiguration(sessionId, coreIdentity);
                    if (coreFolderType != null)
                    {
                        folderType = new FolderType();
                        folderType.ConvertFromCoreModel(coreFolderType);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return folderType;
        }

        /// <summary>
        ///   Get the specified version of the given folder-type, in XML format.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="folderTypeIdentity">
        ///   The identity of the folder-type to fetch from the database
        /// </param>
        public string GetFolderTypeAsXml(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            string folderTypeXml = null;
            DalsaTix.Core.Model.Capture.FolderTypeIdentity coreIdentity = null;
            try
            {
                // This getter also requires a non-empty Id, which is stricter than GetFolderType.
                ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderTypeIdentity id", folderTypeIdentity.Id);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (folderTypeIdentity != null)
                    {
                        coreIdentity = folderTypeIdentity.ConvertToCoreModel();
                    }

                    folderTypeXml = iCaptureConfigurationService.GetFolderTypeAsXml(sessionId, coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return folderTypeXml;
        }

        /// <summary>
        ///   Updates the given document-group artifact, adding a new version if required, and updating its status to the provided value.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentGroup">
        ///    the document-group to save to the database
        /// </param>
        /// <param name="status">
        ///   The document-group status
        /// </param>
        public void SaveDocumentGroup(string sessionId, DocumentGroup documentGroup, short status)
        {
            DalsaTix.Core.Model.Capture.DocumentGroup coreIdentity = null;
            try
            {
                // Only null is rejected; the group content is validated by the core server.
                ArgumentValidator.ValidateForNotNull("DocumentGroup", documentGroup);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreIdentity = documentGroup.ConvertToCoreModel();

                    // Classification groups are never released by this overload: the option and
                    // the positional flag are both fixed to false.
                    var core = new DalsaTix.Core.Model.CaptureSolutions.SaveArtefactOptions();
                    core.Status = status;
                    core.ReleaseAssociatedClassificationGroups = false;

                    // The status and release flag are passed both positionally and inside the
                    // options object, and the two carry the same values.
                    iCaptureConfigurationService.SaveDocumentGroup(sessionId, coreIdentity, status, false, core);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Updates the given Document Group and performs License ware and Memory Footprint Validations, adding a new version if required, and updating its status to the provided value.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentGroup">
        ///    the document-group to save to the database
        /// </param>
        /// <param name="status">
        ///   The document-group status
        /// </param>
        /// <param name="releaseAssociatedClassificationGroups">
        ///   The flag to indicate whether to release all associated classification groups with the document group.
        /// </param>
        public CaptureErrorCollection SaveDocumentGroup2(string sessionId, DocumentGroup documentGroup, short status, bool releaseAssociatedClassificationGroups)
        {
            DalsaTix.Core.Model.Capture.DocumentGroup coreIdentity = null;
            CaptureErrorCollection captureErrorCollection = null;
            try
            {
                // Only the document group is required; the release flag is a plain bool and needs
                // no check.
                ArgumentValidator.ValidateForNotNull("DocumentGroup", documentGroup);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreIdentity = documentGroup.ConvertToCoreModel();

                    // The options object mirrors the positional status and release arguments so
                    // the two core inputs cannot disagree.
                    var core = new DalsaTix.Core.Model.CaptureSolutions.SaveArtefactOptions();
                    core.Status = status;
                    core.ReleaseAssociatedClassificationGroups = releaseAssociatedClassificationGroups;

                    DalsaTix.Core.Model.Capture.CaptureErrorCollection coreCaptureErrorCollection = iCaptureConfigurationService.SaveDocumentGroup(sessionId, coreIdentity, status, releaseAssociatedClassificationGroups, core);
                    // A null error collection from the core server is returned as null, so callers
                    // must check for null before reading errors.
                    if (coreCaptureErrorCollection != null)
                    {
                        captureErrorCollection = new CaptureErrorCollection();
                        captureErrorCollection.ConvertFromCoreModel(coreCaptureErrorCollection);

                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return captureErrorCollection;
        }

        /// <summary>
        ///   Updates the given Document Group and performs License ware and Memory Footprint Validations, adding a new version if required, and updating its status to the provided value.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentGroup">
        ///    the document-group to save to the database
        /// </param>
        /// <param name="options">
        ///   The save options for saving a document group.
        /// </param>
        public CaptureErrorCollection SaveDocumentGroup3(string sessionId, DocumentGroup documentGroup, SaveDocumentGroupOptions options)
        {
            DalsaTix.Core.Model.Capture.DocumentGroup coreIdentity = null;
            CaptureErrorCollection captureErrorCollection = null;
            DalsaTix.Core.Model.CaptureSolutions.SaveArtefactOptions core = null;
            try
            {
                // Both the group and the options must be non-null, because core.Status and
                // core.ReleaseAssociatedClassificationGroups are read after conversion.
                ArgumentValidator.ValidateForNotNull("DocumentGroup", documentGroup);
                ArgumentValidator.ValidateForNotNull("options", options);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreIdentity = documentGroup.ConvertToCoreModel();
                    core = options.ConvertToCoreModel();
                    // Status and the release flag are taken from the converted options, so the
                    // positional arguments always match the options object.
                    DalsaTix.Core.Model.Capture.CaptureErrorCollection coreCaptureErrorCollection = iCaptureConfigurationService.SaveDocumentGroup(sessionId, coreIdentity, core.Status, core.ReleaseAssociatedClassificationGroups, core);

                    if (coreCaptureErrorCollection != null)
                    {
                        captureErrorCollection = new CaptureErrorCollection();
                        captureErrorCollection.ConvertFromCoreModel(coreCaptureErrorCollection);

                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return captureErrorCollection;
        }

        /// <summary>
        ///  Locks the given document-group to the session user, to prevent other users from editing it.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentGroupIdentity">
        ///   The identity of the document-group to lock
        /// </param>
        public void LockDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            DalsaTix.Core.Model.Capture.DocumentGroupIdentity coreIdentity = null;
            try
            {
                // Only null is rejected; the core server enforces lock ownership.
                ArgumentValidator.ValidateForNotNull("DocumentGroupIdentity", documentGroupIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreIdentity = documentGroupIdentity.ConvertToCoreModel();
                    iCaptureConfigurationService.LockDocumentGroup(sessionId, coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Unlocks the given document-group (it should be locked by the session user) so that other users can edit it.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentGroupIdentity">
        ///   The identity of the document-group to unlock
        /// </param>
        public void UnlockDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            DalsaTix.Core.Model.Capture.DocumentGroupIdentity coreIdentity = null;
            try
            {
                // Only null is rejected here; the core server decides whether the session holds
                // the lock.
                ArgumentValidator.ValidateForNotNull("DocumentGroupIdentity", documentGroupIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreIdentity = documentGroupIdentity.ConvertToCoreModel();
                    iCaptureConfigurationService.UnlockDocumentGroup(sessionId, coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Force-Unlocks the given document-group (it may be locked by any user) so that other users can edit it.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentGroupIdentity">
        ///   The identity of the document-group to unlock
        /// </param>
        public void ForceUnlockDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            DalsaTix.Core.Model.Capture.DocumentGroupIdentity coreIdentity = null;
            try
            {
                // Only null is rejected; any force-unlock rights are enforced by the core server.
                ArgumentValidator.ValidateForNotNull("DocumentGroupIdentity", documentGroupIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreIdentity = documentGroupIdentity.ConvertToCoreModel();
                    iCaptureConfigurationService.ForceUnlockDocumentGroup(sessionId, coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Delete the given document-group
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentGroupIdentity">
        ///   The identity of the document-group to fetch from the database
        /// </param>
        /// <param name="deletePreviousVersions">
        ///   Whether to delete all previous versions of the document-group or just the version given by <paramref name="documentGroupIdentity" />
        /// </param>
        public void DeleteDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity, bool deletePreviousVersions)
        {
            DalsaTix.Core.Model.Capture.DocumentGroupIdentity coreIdentity = null;
            try
            {
                // Only null is rejected before the core server is called.
                ArgumentValidator.ValidateForNotNull("DocumentGroupIdentity", documentGroupIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    coreIdentity = documentGroupIdentity.ConvertToCoreModel();
                    // A default-constructed options object is sent, so only deletePreviousVersions
                    // comes from the caller.
                    var deleteArtefactOptions = new DalsaTix.Core.Model.CaptureSolutions.DeleteArtefactOptions();
                    iCaptureConfigurationService.DeleteDocumentGroup(sessionId, coreIdentity, deletePreviousVersions, deleteArtefactOptions);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Delete the given document-group
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentGroupIdentity">
        ///   The identity of the document-group to fetch from the database
        /// </param>
        /// <param name="options">
        ///   Whether to delete all previous versions of the document-group or just the version given and also whether to release the classification groups on delete or not.
        /// </param>
        public void DeleteDocumentGroup2(string sessionId, DocumentGroupIdentity documentGroupIdentity, DeleteDocumentGroupOptions options)
        {
            DalsaTix.Core.Model.Capture.DocumentGroupIdentity coreIdentity = null;
            DalsaTix.Core.Model.CaptureSolutions.DeleteArtefactOptions core = null;
            try
            {
                // The options are required because their DeletePreviousVersions value is read
                // after conversion.
                ArgumentValidator.ValidateForNotNull("DocumentGroupIdentity", documentGroupIdentity);
                ArgumentValidator.ValidateForNotNull("options", options);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    coreIdentity = documentGroupIdentity.ConvertToCoreModel();
                    core = options.ConvertToCoreModel();
                    // deletePreviousVersions is taken from the converted options, so the
                    // positional argument and the options object always agree.
                    iCaptureConfigurationService.DeleteDocumentGroup(sessionId, coreIdentity, core.DeletePreviousVersions, core);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Return a list of document-group summaries with optional filtering options.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentGroupFilter">
        ///   <para>The category to which the document group should belong</para>
        ///   <para>A value indicating whether deactivated document-group versions should be included</para>
        ///   <para>The index to which document-group summary list should start</para>
        ///   <para>The maximum number of document-group summaries that should be returned</para>
        /// </param>
        public DocumentGroupSummaryCollection GetDocumentGroups(string sessionId, DocumentGroupFilter documentGroupFilter)
        {
            // Starts empty, so a null core result yields an empty collection rather than null.
            DocumentGroupSummaryCollection documentGroupSummaries = new DocumentGroupSummaryCollection();
            DalsaTix.Core.Model.Capture.DocumentGroupFilter coreDocumentGroupFilter = null;
            try
            {
                // The filter, its Category and the Category Id are validated in that order so no
                // member access can throw a null reference.
                ArgumentValidator.ValidateForNotNull("documentGroupFilter", documentGroupFilter);
                ArgumentValidator.ValidateForNotNull("category", documentGroupFilter.Category);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("category id", documentGroupFilter.Category.Id);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    // Converted without a null guard because validation has already guaranteed the
                    // filter is non-null.
                    coreDocumentGroupFilter = documentGroupFilter.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.DocumentGroupSummaryCollection coreDocumentGroupSummaries =
                        iCaptureConfigurationService.GetDocumentGroups(sessionId, coreDocumentGroupFilter);
                    if (coreDocumentGroupSummaries != null)
                    {
                        documentGroupSummaries.ConvertFromCoreModel(coreDocumentGroupSummaries);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return documentGroupSummaries;
        }

        /// <summary>
        ///   Return a list of document-types having the provided definition type, associated form definition and field definition names, greater than the specified field and form definition versions.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentGroupFilter">
        ///   The provided filter values
        /// </param>
        public SearchArtifactsResultCollection SearchDocumentTypesWithCustomZoom(string sessionId, DocumentGroupFilter documentGroupFilter)
        {
            // Starts empty, so a null core search result yields an empty collection.
            SearchArtifactsResultCollection searchResultCollection = new SearchArtifactsResultCollection();
            DalsaTix.Core.Model.Capture.DocumentGroupFilter coreDocumentGroupFilter = null;
            try
            {
                // The Category and its Id are required even though this call searches document
                // types.
                ArgumentValidator.ValidateForNotNull("documentGroupFilter", documentGroupFilter);
                ArgumentValidator.ValidateForNotNull("category", documentGroupFilter.Category);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("category id", documentGroupFilter.Category.Id);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreDocumentGroupFilter = documentGroupFilter.ConvertToCoreModel();
                    DalsaTix.Core.Model.Search.SearchArtifactsResultCollection coreSearchResults = iCaptureConfigurationService.SearchDocumentTypesWithCustomZoom(sessionId, coreDocumentGroupFilter);

                    if (coreSearchResults != null)
                    {
                        searchResultCollection.ConvertFromCoreModel(coreSearchResults);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return searchResultCollection;
        }

        /// <summary>
        ///   Return a list of document and activity variants having the test mode.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentGroupFilter">
        ///   The category to which the document group should belong
        /// </param>
        public SearchArtifactsResultCollection SearchDocumentAndActivityVariants(string sessionId, DocumentGroupFilter documentGroupFilter)
        {
            // Starts empty, so a null core result gives an empty collection.
            SearchArtifactsResultCollection searchResultCollection = new SearchArtifactsResultCollection();
            DalsaTix.Core.Model.Capture.DocumentGroupFilter coreModelDocumentGroupFilter = null;
            try
            {
                // Same category preconditions as the other DocumentGroupFilter operations.
                ArgumentValidator.ValidateForNotNull("documentGroupFilter", documentGroupFilter);
                ArgumentValidator.ValidateForNotNull("category", documentGroupFilter.Category);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("category id", documentGroupFilter.Category.Id);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreModelDocumentGroupFilter = documentGroupFilter.ConvertToCoreModel();
                    DalsaTix.Core.Model.Search.SearchArtifactsResultCollection coreSearchResults = iCaptureConfigurationService.SearchDocumentAndActivityVariants(sessionId, coreModelDocumentGroupFilter);
                    if (coreSearchResults != null)
                    {
                        searchResultCollection.ConvertFromCoreModel(coreSearchResults);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return searchResultCollection;
        }

        /// <summary>
        ///   Get all document-group versions for the given document-group.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentGroupIdentity">
        ///   The identity of the document-group to fetch from the database
        /// </param>
        public VersionCollection GetDocumentGroupVersions(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            // Starts empty, so the caller never receives null.
            VersionCollection versionSummaries = new VersionCollection();
            DalsaTix.Core.Model.Capture.DocumentGroupIdentity coreIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (documentGroupIdentity != null)
                    {
                        coreIdentity = documentGroupIdentity.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Capture.VersionCollection coreVersionSummaries = iCaptureConfigurationService.GetDocumentGroupVersions(sessionId, coreIdentity);
                    if (coreVersionSummaries != null)
                    {
                        // Core entries are added directly, with no model conversion step.
                        versionSummaries.AddRange(coreVersionSummaries);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return versionSummaries;
        }

        /// <summary>
        ///   Get the specified version of the given document-group.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentGroupIdentity">
        ///   The identity of the document-group to fetch from the database
        /// </param>
        public DocumentGroup GetDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            DocumentGroup documentGroup = null;
            DalsaTix.Core.Model.Capture.DocumentGroupIdentity coreIdentity = null;
            try
            {
                // Only null is rejected; the Id is not checked here.
                ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (documentGroupIdentity != null)
                    {
                        coreIdentity = documentGroupIdentity.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Capture.DocumentGroup coreDocumentGroup = iCaptureConfigurationService.GetDocumentGroup(sessionId, coreIdentity);
                    // A missing group yields null.
                    if (coreDocumentGroup != null)
                    {
                        documentGroup = new DocumentGroup();
                        documentGroup.ConvertFromCoreModel(coreDocumentGroup);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return documentGroup;
        }

        /// <summary>
        ///   Get the specified version of the given document-group.
        ///   This function call will be invoked only from Designer when fetching for document group for setting up workflow.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentGroupIdentity">
        ///   The identity of the document-group to fetch from the database
        /// </param>
        public DocumentGroup GetDocumentGroupConfiguration(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            DocumentGroup documentGroup = null;
            DalsaTix.Core.Model.Capture.DocumentGroupIdentity coreIdentity = null;
            try
            {
                // Same preconditions and null handling as GetDocumentGroup; only the core
                // operation differs.
                ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (documentGroupIdentity != null)
                    {
                        coreIdentity = documentGroupIdentity.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Capture.DocumentGroup coreDocumentGroup = iCaptureConfigurationService.GetDocumentGroupConfiguration(sessionId, coreIdentity);
                    if (coreDocumentGroup != null)
                    {
                        documentGroup = new DocumentGroup();
                        documentGroup.ConvertFromCoreModel(coreDocumentGroup);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return documentGroup;
        }

        /// <summary>
        ///   Updates the given classification-group artifact, adding a new version if required, and updating its status to the provided value.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="classificationGroup">
        ///    the classification-group to save to the database
        /// </param>
        /// <param name="status">
        ///   The classification-group status
        /// </param>
        public void SaveClassificationGroup(string sessionId, ClassificationGroup classificationGroup, short status)
        {
            DalsaTix.Core.Model.Capture.ClassificationGroup coreIdentity = null;
            try
            {
                // Only null is rejected before conversion.
                ArgumentValidator.ValidateForNotNull("classificationGroup", classificationGroup);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreIdentity = classificationGroup.ConvertToCoreModel();
                    // Only Status is set on the options; the other fields keep their defaults.
                    var core = new DalsaTix.Core.Model.CaptureSolutions.SaveArtefactOptions();
                    core.Status = status;
                    iCaptureConfigurationService.SaveClassificationGroup(sessionId, coreIdentity, status, core);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Updates the given classification-group artifact, adding a new version if required, and updating its status to the provided value.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="classificationGroup">
        ///    the classification-group to save to the database
        /// </param>
        /// <param name="status">
        ////  The classification-group status
        /// </param>
        /// <param name="options">
        ////   The save options for saving a classification group.
        /// </param>
        public void SaveClassificationGroup2(string sessionId, ClassificationGroup classificationGroup, short status, SaveClassificationGroupOptions options)
        {
            DalsaTix.Core.Model.Capture.ClassificationGroup coreIdentity = null;
            DalsaTix.Core.Model.CaptureSolutions.SaveArtefactOptions core = null;
            try
            {
                // The options are required because core.Status is read after conversion.
                ArgumentValidator.ValidateForNotNull("classificationGroup", classificationGroup);
                ArgumentValidator.ValidateForNotNull("options", options);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreIdentity = classificationGroup.ConvertToCoreModel();
                    core = options.ConvertToCoreModel();

                    // The status parameter of this method is not forwarded; the status sent to the
                    // core server comes from the options.
                    iCaptureConfigurationService.SaveClassificationGroup(sessionId, coreIdentity, core.Status, core);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///  Locks the given classification-group to the session user, to prevent other users from editing it.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="classificationGroupIdentity">
        ///   The identity of the classification-group to lock
        /// </param>
        public void LockClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            DalsaTix.Core.Model.Capture.ClassificationGroupIdentity coreIdentity = null;
            try
            {
                // Only null is rejected; lock ownership is decided by the core server.
                ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreIdentity = classificationGroupIdentity.ConvertToCoreModel();
                    iCaptureConfigurationService.LockClassificationGroup(sessionId, coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Unlocks the given classification-group (it should be locked by the session user) so that other users can edit it.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="classificationGroupIdentity">
        ///   The identity of the classification-group to unlock
        /// </param>
        public void UnlockClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            DalsaTix.Core.Model.Capture.ClassificationGroupIdentity coreIdentity = null;
            try
            {
                // Only null is rejected here.
                ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreIdentity = classificationGroupIdentity.ConvertToCoreModel();
                    // The designer-mode flag is read from the current web request and forwarded;
                    // unlike the other unlock operations, this one passes it to the core server.
                    bool isDesignerMode = WebRequestHelper.GetDesignerMode();

                    iCaptureConfigurationService.UnlockClassificationGroup(sessionId, coreIdentity, isDesignerMode);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Forced unlocks the given classification-group (it should be locked by the session user) so that other users can edit it.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="classificationGroupIdentity">
        ///   The identity of the classification-group to unlock
        /// </param>
        public void ForceUnlockClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            DalsaTix.Core.Model.Capture.ClassificationGroupIdentity coreIdentity = null;
            try
            {
                // Only null is rejected; this call does not pass the designer-mode flag.
                ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreIdentity = classificationGroupIdentity.ConvertToCoreModel();
                    iCaptureConfigurationService.ForceUnlockClassificationGroup(sessionId, coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Delete the given classification-group
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="classificationGroupIdentity">
        ///   The identity of the classification-group to fetch from the database
        /// </param>
        /// <param name="deletePreviousVersions">
        ///   Whether to delete all previous versions of the classification-group or just the version given by <paramref name="classificationGroupIdentity" />
        /// </param>
        public void DeleteClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity, bool deletePreviousVersions)
        {
            DalsaTix.Core.Model.Capture.ClassificationGroupIdentity coreIdentity = null;
            try
            {
                // Only null is rejected.
                ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    coreIdentity = classificationGroupIdentity.ConvertToCoreModel();
                    // A default-constructed options object is sent, so only deletePreviousVersions
                    // comes from the caller.
                    var deleteOptions = new DalsaTix.Core.Model.CaptureSolutions.DeleteArtefactOptions();
                    iCaptureConfigurationService.DeleteClassificationGroup(sessionId, coreIdentity, deletePreviousVersions, deleteOptions);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Delete the given classification-group
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="classificationGroupIdentity">
        ///   The identity of the classification-group to fetch from the database
        /// </param>
        /// <param name="deletePreviousVersions">
        ///   Whether to delete all previous versions of the classification-group or just the version given by <paramref name="classificationGroupIdentity" />
        /// </param>
        /// <param name="options">
        ////   The delete options for deleting a classification group.
        /// </param>
        public void DeleteClassificationGroup2(string sessionId, ClassificationGroupIdentity classificationGroupIdentity, bool deletePreviousVersions, DeleteClassificationGroupOptions options)
        {
            DalsaTix.Core.Model.Capture.ClassificationGroupIdentity coreIdentity = null;
            DalsaTix.Core.Model.CaptureSolutions.DeleteArtefactOptions core = null;
            try
            {
                // The options are required because they are converted unconditionally.
                ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
                ArgumentValidator.ValidateForNotNull("options", options);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    coreIdentity = classificationGroupIdentity.ConvertToCoreModel();
                    core = options.ConvertToCoreModel();
                    // deletePreviousVersions comes from the separate parameter, not from the
                    // converted options.
                    iCaptureConfigurationService.DeleteClassificationGroup(sessionId, coreIdentity, deletePreviousVersions, core);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Return a list of classification-group summaries with optional filtering options.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="classificationGroupFilter">
        ///   <para>The category to which the classification group should belong</para>
        ///   <para>A value indicating whether deactivated classification-group versions should be included</para>
        ///   <para>The index to which classification-group summary results should start</para>
        ///   <para>The maximum number of classification-group summaries that should be returned</para>
        /// </param>
        public ClassificationGroupSummaryCollection GetClassificationGroups(string sessionId, ClassificationGroupFilter classificationGroupFilter)
        {
            // Starts empty, so a null core result gives an empty collection.
            ClassificationGroupSummaryCollection classificationGroupSummaries = new ClassificationGroupSummaryCollection();
            DalsaTix.Core.Model.Capture.ClassificationGroupFilter coreDocumentGroupFilter = null;
            try
            {
                // The filter, its Category and the Category Id are checked in that order to guard
                // each member access.
                ArgumentValidator.ValidateForNotNull("classificationGroupFilter", classificationGroupFilter);
                ArgumentValidator.ValidateForNotNull("classificationGroupFilter Category", classificationGroupFilter.Category);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryIdentity id", classificationGroupFilter.Category.Id);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (classificationGroupFilter != null)
                    {
                        coreDocumentGroupFilter = classificationGroupFilter.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Capture.ClassificationGroupSummaryCollection coreDocumentGroupSummaries = iCaptureConfigurationService.GetClassificationGroups(sessionId, coreDocumentGroupFilter);
                    if (coreDocumentGroupSummaries != null)
                    {
                        classificationGroupSummaries.ConvertFromCoreModel(coreDocumentGroupSummaries);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return classificationGroupSummaries;
        }

        /// <summary>
        ///   Get all classification-group versions for the given classification-group.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="classificationGroupIdentity">
        ///   The identity of the classification-group to retrieve versions
        /// </param>
        public VersionCollection GetClassificationGroupVersions(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            // Starts empty, so the caller never receives null.
            VersionCollection versionSummaries = new VersionCollection();
            DalsaTix.Core.Model.Capture.ClassificationGroupIdentity coreIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (classificationGroupIdentity != null)
                    {
                        coreIdentity = classificationGroupIdentity.ConvertToCoreModel();
                    }
                    DalsaTix.Core.Model.Capture.VersionCollection coreVersionSummaries = iCaptureConfigurationService.GetClassificationGroupVersions(sessionId, coreIdentity);
                    if (coreVersionSummaries != null)
                    {
                        versionSummaries.AddRange(coreVersionSummaries);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return versionSummaries;
        }

        /// <summary>
        ///   Get all classification-group versions with their version activation information for the given classification-group.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="classificationGroupIdentity">
        ///   The identity of the classification-group to retrieve versions
        /// </param>
        public VersionSummaryCollection GetClassificationGroupVersions2(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            // Unlike GetClassificationGroupVersions, entries are converted with
            // ConvertFromCoreModel instead of being added directly.
            VersionSummaryCollection versionSummaries = new VersionSummaryCollection();
            DalsaTix.Core.Model.Capture.ClassificationGroupIdentity coreIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (classificationGroupIdentity != null)
                    {
                        coreIdentity = classificationGroupIdentity.ConvertToCoreModel();
                    }
                    DalsaTix.Core.Model.Capture.VersionSummaryCollection coreVersionSummaries = iCaptureConfigurationService.GetClassificationGroupVersions2(sessionId, coreIdentity);
                    if (coreVersionSummaries != null)
                    {
                        versionSummaries.ConvertFromCoreModel(coreVersionSummaries);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return versionSummaries;
        }


        /// <summary>
        ///   Get all document group versions with their version activation information for the given document group.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentGroupIdentity">
        ///   The identity of the document group to retrieve versions
        /// </param>
        public VersionSummaryCollection GetDocumentGroupVersions2(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            // Starts empty, so the caller never receives null even when the core server returns
            // none.
            VersionSummaryCollection versionSummaries = new VersionSummaryCollection();
            DalsaTix.Core.Model.Capture.DocumentGroupIdentity coreIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (documentGroupIdentity != null)
                    {
                        coreIdentity = documentGroupIdentity.ConvertToCoreModel();
                    }
                    DalsaTix.Core.Model.Capture.VersionSummaryCollection coreVersionSummaries = iCaptureConfigurationService.GetDocumentGroupVersions2(sessionId, coreIdentity);
                    if (coreVersionSummaries != null)
                    {
                        versionSummaries.ConvertFromCoreModel(coreVersionSummaries);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return versionSummaries;
        }

        /// <summary>
        ///   Get all folder type versions with their version activation information for the given folder type.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="folderTypeIdentity">
        ///   The identity of the folder type to retreive versions
        /// </param>
        public VersionSummaryCollection GetFolderTypeVersions2(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            // Starts empty, so the caller never receives null even when the core server returns
            // none.
            VersionSummaryCollection versionSummaries = new VersionSummaryCollection();
            DalsaTix.Core.Model.Capture.FolderTypeIdentity coreIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (folderTypeIdentity != null)
                    {
                        coreIdentity = folderTypeIdentity.ConvertToCoreModel();
                    }
                    DalsaTix.Core.Model.Capture.VersionSummaryCollection coreVersionSummaries = iCaptureConfigurationService.GetFolderTypeVersions2(sessionId, coreIdentity);
                    if (coreVersionSummaries != null)
                    {
                        versionSummaries.ConvertFromCoreModel(coreVersionSummaries);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return versionSummaries;
        }

        /// <summary>
        ///   Get the specified version of the given classification-group.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="classificationGroupIdentity">
        ///   The identity of the classification-group to fetch from the database
        /// </param>
        public ClassificationGroup GetClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            ClassificationGroup classificationGroup = null;
            DalsaTix.Core.Model.Capture.ClassificationGroupIdentity coreIdentity = null;
            try
            {
                // Only null is rejected; a missing group yields null.
                ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (classificationGroupIdentity != null)
                    {
                        coreIdentity = classificationGroupIdentity.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Capture.ClassificationGroup coreClassificationGroup = iCaptureConfigurationService.GetClassificationGroup(sessionId, coreIdentity);
                    if (coreClassificationGroup != null)
                    {
                        classificationGroup = new ClassificationGroup();
                        classificationGroup.ConvertFromCoreModel(coreClassificationGroup);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return classificationGroup;
        }

        /// <summary>
        ///   Returns a list of field group summaries for the provided document type identity.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentType">
        ///    the document type identity to be used to fetch the list
        /// </param>
        public FieldGroupSummaryCollection GetDocumentTypeFieldGroups(string sessionId, DocumentTypeIdentity documentType)
        {
            FieldGroupSummaryCollection fieldGroupSummariesModel = null;
            DalsaTix.Core.Model.Capture.DocumentTypeIdentity coreIdentity = null;
            try
            {
                // The document type identity and its Id must be present.
                ArgumentValidator.ValidateForNotNull("DocumentTypeIdentity", documentType);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("DocumentTypeIdentity id", documentType.Id);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (documentType != null)
                    {
                        coreIdentity = documentType.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Capture.FieldGroupSummaryCollection coreFieldGroupSummaries = iCaptureConfigurationService.GetDocumentTypeFieldGroups(sessionId, coreIdentity);
                    if (coreFieldGroupSummaries != null)
                    {
                        fieldGroupSummariesModel = new FieldGroupSummaryCollection();
                        fieldGroupSummariesModel.ConvertFromCoreModel(coreFieldGroupSummaries);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return fieldGroupSummariesModel;
        }

        /// <summary>
        ///   Returns a list of field summaries within a field group.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentType">
        ///    the document type identity to be used to fetch the list
        /// </param>
        /// <param name="fieldGroup">
        ///    the field group identity to be used to fetch the list
        /// </param>
        public FieldSummaryCollection GetDocumentTypeFields(string sessionId, DocumentTypeIdentity documentType, FieldGroupIdentity fieldGroup)
        {
            FieldSummaryCollection fieldSummariesModel = null;
            DalsaTix.Core.Model.Capture.FieldGroupIdentity coreFieldGroupIdentity = null;
            DalsaTix.Core.Model.Capture.DocumentTypeIdentity coreIdentity = null;
            try
            {
                // The field group is validated before the document type, so when both are invalid
                // the fault names the field group.
                ArgumentValidator.ValidateForNotNull("FieldGroupIdentity", fieldGroup);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("FieldGroupIdentity id", fieldGroup.Id);
                ArgumentValidator.ValidateForNotNull("DocumentTypeIdentity", documentType);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("DocumentTypeIdentity id", documentType.Id);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    if (fieldGroup != null)
                    {
                        coreFieldGroupIdentity = fieldGroup.ConvertToCoreModel();
                    }

                    if (documentType != null)
                    {
                        coreIdentity = documentType.ConvertToCoreModel();
                    }

                    // The document type is passed before the field group, in the reverse of this
                    // method's parameter order.
                    DalsaTix.Core.Model.Capture.FieldSummaryCollection coreFieldSummaries = iCaptureConfigurationService.GetDocumentTypeFields(sessionId, coreIdentity, coreFieldGroupIdentity);
                    if (coreFieldSummaries != null)
                    {
                        fieldSummariesModel = new FieldSummaryCollection();
                        fieldSummariesModel.ConvertFromCoreModel(coreFieldSummaries);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return fieldSummariesModel;
        }

        /// <summary>
        ///   Returns a list of field group summaries for the provided folder type identity.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="folderType">
        ///    the folder type identity to be used to fetch the list
        /// </param>
        public FieldGroupSummaryCollection GetFolderTypeFieldGroups(string sessionId, FolderTypeIdentity folderType)
        {
            FieldGroupSummaryCollection fieldGroupSummariesModel = null;
            DalsaTix.Core.Model.Capture.FolderTypeIdentity coreIdentity = null;
            try
            {
                // The folder type identity and its Id must be present.
                ArgumentValidator.ValidateForNotNull("FolderTypeIdentity", folderType);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("FolderTypeIdentity Id", folderType.Id);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (folderType != null)
                    {
                        coreIdentity = folderType.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Capture.FieldGroupSummaryCollection coreFieldGroupSummaries = iCaptureConfigurationService.GetFolderTypeFieldGroups(sessionId, coreIdentity);
                    if (coreFieldGroupSummaries != null)
                    {
                        fieldGroupSummariesModel = new FieldGroupSummaryCollection();
                        fieldGroupSummariesModel.ConvertFromCoreModel(coreFieldGroupSummaries);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return fieldGroupSummariesModel;
        }

        /// <summary>
        ///   Returns a list of field summaries within a field group.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="folderType">
        ///    the folder type identity to be used to fetch the list
        /// </param>
        /// <param name="fieldGroup">
        ///    the field group identity to be used to fetch the list
        /// </param>
        public FieldSummaryCollection GetFolderTypeFields(string sessionId, FolderTypeIdentity folderType, FieldGroupIdentity fieldGroup)
        {
            FieldSummaryCollection fieldSummariesModel = null;
            DalsaTix.Core.Model.Capture.FieldGroupIdentity coreFieldGroupIdentity = null;
            DalsaTix.Core.Model.Capture.FolderTypeIdentity coreIdentity = null;
            try
            {
                // The field group is checked first, so when both arguments are invalid the fault
                // names the field group.
                ArgumentValidator.ValidateForNotNull("FieldGroupIdentity", fieldGroup);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("FieldGroupIdentity Id", fieldGroup.Id);
                ArgumentValidator.ValidateForNotNull("FolderTypeIdentity", folderType);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("FolderTypeIdentity Id", folderType.Id);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    if (fieldGroup != null)
                    {
                        coreFieldGroupIdentity = fieldGroup.ConvertToCoreModel();
                    }

                    if (folderType != null)
                    {
                        coreIdentity = folderType.ConvertToCoreModel();
                    }

                    // The folder type is passed before the field group, in the reverse of this
                    // method's parameter order.
                    DalsaTix.Core.Model.Capture.FieldSummaryCollection coreFieldSummaries = iCaptureConfigurationService.GetFolderTypeFields(sessionId, coreIdentity, coreFieldGroupIdentity);
                    if (coreFieldSummaries != null)
                    {
                        fieldSummariesModel = new FieldSummaryCollection();
                        fieldSummariesModel.ConvertFromCoreModel(coreFieldSummaries);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return fieldSummariesModel;
        }

        /// <summary>
        ///   Returns a document group identity for the provided document type identity.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentTypeIdentity">
        ///   The document type identity
        /// </param>
        public DocumentGroupIdentity GetDocumentGroupIdentity(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            DocumentGroupIdentity documentGroupIdentityModel = null;
            DalsaTix.Core.Model.Capture.DocumentTypeIdentity coreIdentity = null;
            try
            {
                // Only null is rejected; a missing group yields null.
                ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (documentTypeIdentity != null)
                    {
                        coreIdentity = documentTypeIdentity.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Capture.DocumentGroupIdentity coreDocumentGroupIdentity = iCaptureConfigurationService.GetDocumentGroupIdentity(sessionId, coreIdentity);
                    if (coreDocumentGroupIdentity != null)
                    {
                        documentGroupIdentityModel = new DocumentGroupIdentity();
                        documentGroupIdentityModel.ConvertFromCoreModel(coreDocumentGroupIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return documentGroupIdentityModel;
        }

        /// <summary>
        ///   Returns a list of all document-type supported Agility-specific zoom attributes.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        public FieldAttributeCollection GetDocumentTypeFieldAttributes(string sessionId)
        {
            // Takes no argument other than the session, so nothing is validated before the core
            // call.
            FieldAttributeCollection fieldAttributeModel = null;
            try
            {
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Capture.FieldAttributeCollection coreFieldAttributes = iCaptureConfigurationService.GetDocumentTypeFieldAttributes(sessionId);

                    if (coreFieldAttributes != null)
                    {
                        fieldAttributeModel = new FieldAttributeCollection();
                        fieldAttributeModel.ConvertFromCoreModel(coreFieldAttributes);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return fieldAttributeModel;
        }

        /// <summary>
        ///   Returns a list of all folder-type supported Agility-specific zoom attributes.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        public FieldAttributeCollection GetFolderTypeFieldAttributes(string sessionId)
        {
            // Takes no argument other than the session, so nothing is validated before the core
            // call.
            FieldAttributeCollection fieldAttributeModel = null;
            try
            {
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Capture.FieldAttributeCollection coreFieldAttributes = iCaptureConfigurationService.GetFolderTypeFieldAttributes(sessionId);

                    if (coreFieldAttributes != null)
                    {
                        fieldAttributeModel = new FieldAttributeCollection();
                        fieldAttributeModel.ConvertFromCoreModel(coreFieldAttributes);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return fieldAttributeModel;
        }

        /// <summary>
        ///   Checks to see if the provided scan vrs profile is being used by any domain artifact.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="scanVrsProfile">
        ///   The identity of the scan vrs profile.
        /// </param>
        public bool IsScanVrsProfileInUse(string sessionId, ScanVrsProfileIdentity scanVrsProfile)
        {
            bool retValue = false;
            DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity coreIdentity = null;
            try
            {
                // Unlike most operations in this class, the session id is required here to be
                // non-empty.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId ", sessionId);
                ArgumentValidator.ValidateForNotNull("scanVrsProfile", scanVrsProfile);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (scanVrsProfile != null)
                    {
                        coreIdentity = scanVrsProfile.ConvertToCoreModel();
                    }
                    // The result stays false unless the core call returns true.
                    retValue = iCaptureConfigurationService.IsScanVrsProfileInUse(sessionId, coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retValue;
        }

        /// <summary>
        ///   Get the specified version of the given scan vrs profile artifact.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="profileIdentity">
        ///   The identity of the scan vrs profile artifact.
        /// </param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "Required")]
        public ScanVrsProfile GetScanVrsProfile(string sessionId, ScanVrsProfileIdentity profileIdentity)
        {
            // The profile is created up front, so an unknown identity returns an empty profile
            // rather than null.
            ScanVrsProfile profile = new ScanVrsProfile();
            try
            {
                ArgumentValidator.ValidateForNotNull("profileIdentity", profileIdentity);

                // This call goes to the core server service channel, not the capture configuration
                // channel.
                using (CoreServiceChannelFactory<IServerService> serverChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService iServerService = serverChannelFactory.CreateChannel();

                    DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity coreModelProfileIdentity = profileIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfile coreModelProfile = iServerService.GetScanVrsProfile(sessionId, coreModelProfileIdentity);
                    if (coreModelProfile != null)
                    {
                        profile.ConvertFromCoreModel(coreModelProfile);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return profile;
        }

        /// <summary>
        ///   Get the specified version of the given doc conversion profile artifact.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="profileIdentity">
        ///   The identity of the document conversion profile artifact.
        /// </param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "Required")]
        public DocumentConversionProfile GetDocConversionProfile(string sessionId, DocumentConversionProfileIdentity profileIdentity)
        {
            // The profile is created up front, so an unknown identity returns an empty profile
            // rather than null.
            DocumentConversionProfile profile = new DocumentConversionProfile();
            try
            {
                ArgumentValidator.ValidateForNotNull("profileIdentity", profileIdentity);

                // This call also uses the core server service channel.
                using (CoreServiceChannelFactory<IServerService> serverChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService iServerService = serverChannelFactory.CreateChannel();

                    DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity coreModelProfileIdentity = profileIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.Import.DocumentConversionProfile coreModelProfile = iServerService.GetDocConversionProfile(sessionId, coreModelProfileIdentity);
                    if (coreModelProfile != null)
                    {
                        profile.ConvertFromCoreModel(coreModelProfile);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return profile;
        }

        /// <summary>
        ///   Checks to see if the provided separation profile is being used by any domain artifact.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="separationProfile">
        ///   The identity of the separation profile.
        /// </param>
        public bool IsSeparationProfileInUse(string sessionId, SeparationProfileIdentity separationProfile)
        {
            bool retValue = false;
            DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity coreIdentity = null;
            try
            {
                // The session id must be non-empty here, as with the other in-use checks.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId ", sessionId);
                ArgumentValidator.ValidateForNotNull("separationProfile", separationProfile);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (separationProfile != null)
                    {
                        coreIdentity = separationProfile.ConvertToCoreModel();
                    }
                    retValue = iCaptureConfigurationService.IsSeparationProfileInUse(sessionId, coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retValue;
        }

        /// <summary>
        ///   Checks to see if the provided PDF generation profile is being used by any domain artifact.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="pdfGenerationProfile">
        ///   The identity of the PDF generation profile.
        /// </param>
        public bool IsPdfGenerationProfileInUse(string sessionId, PdfGenerationProfileIdentity pdfGenerationProfile)
        {
            bool retValue = false;
            DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity coreIdentity = null;
            try
            {
                // The session id must be non-empty here, as with the other in-use checks.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId ", sessionId);
                ArgumentValidator.ValidateForNotNull("pdfGenerationProfile", pdfGenerationProfile);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (pdfGenerationProfile != null)
                    {
                        coreIdentity = pdfGenerationProfile.ConvertToCoreModel();
                    }
                    retValue = iCaptureConfigurationService.IsPdfGenerationProfileInUse(sessionId, coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retValue;
        }

        /// <summary>
        ///   Get a list of Document Group Identities of published document types that have Online Learning enabled 
        ///   (that is, document groups that have at least one document type that has the learning type attribute set).
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        public DocumentGroupIdentityCollection GetDocumentGroupsWithOnlineLearningEnabled(string sessionId)
        {
            // Starts empty, so the caller never receives null.
            DocumentGroupIdentityCollection resultCollection = new DocumentGroupIdentityCollection();
            try
            {
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.DocumentGroupIdentityCollection coreDocumentGroupIdentityCollection = iCaptureConfigurationService.GetDocumentGroupsWithOnlineLearningEnabled(sessionId);

                    if (coreDocumentGroupIdentityCollection != null)
                    {
                        resultCollection.ConvertFromCoreModel(coreDocumentGroupIdentityCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resultCollection;
        }

        /// <summary>
        ///   Returns a byte array containing all samples as a serialized dictionary.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="onlineLearningFolderId">
        ///   The identity of the OnlineLearningFolder in the Online Learning Domain.
        /// </param>
        public byte[] GetNewSamples(string sessionId, string onlineLearningFolderId)
        {
            byte[] resultCollection = null;
            try
            {
                // Neither argument is validated in this layer; null or empty values reach the core
                // server.
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    // The bytes are returned as received from the core server, including null.
                    resultCollection = iCaptureConfigurationService.GetNewSamples(sessionId, onlineLearningFolderId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resultCollection;
        }

        /// <summary>
        ///   Returns a specific size byte array containing the amount of pages as a serialized dictionary.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="onlineLearningFolderId">
        ///   The identity of the OnlineLearningFolder in the Online Learning Domain.
        /// </param>
        /// <param name="restart">
        ///   Resets the chunk flag in OnlineLearningFolder that defines from when you want new samples.
        /// </param>
        /// <param name="maxSize">
        ///   The max size of the return data (bytes).
        /// </param>
        /// <param name="maxDocs">
        ///   The max amount of docs in the return data.
        /// </param>
        public byte[] GetNewSampleChunk(string sessionId, string onlineLearningFolderId, bool restart, int maxSize, int maxDocs)
        {
            byte[] resultCollection = null;
            try
            {
                // maxSize and maxDocs are forwarded without range checks, so zero or negative
                // values reach the core server unchanged.
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    resultCollection = iCaptureConfigurationService.GetNewSampleChunk(sessionId, onlineLearningFolderId, restart, maxSize, maxDocs);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resultCollection;
        }

        /// <summary>
        ///   Returns the amount of new samples in the OnlineLearningFolder.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="onlineLearningFolderId">
        ///   The identity of the OnlineLearningFolder in the Online Learning Domain.
        /// </param>
        public int AvailableNewSamples(string sessionId, string onlineLearningFolderId)
        {
            int result = 0;
            try
            {
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    // If the core call throws, the exception becomes a fault, so the initial 0 is
                    // never returned on failure.
                    result = iCaptureConfigurationService.AvailableNewSamples(sessionId, onlineLearningFolderId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        ///   Resets the chunk flag in OnlineLearningFolder that defines from when to give new samples.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="onlineLearningFolderId">
        ///   The identity of the OnlineLearningFolder in the Online Learning Domain.
        /// </param>
        public int ResetNewSamples(string sessionId, string onlineLearningFolderId)
        {
            try
            {
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    // Returning from inside the using block still disposes the factory before the
                    // value reaches the caller.
                    return iCaptureConfigurationService.ResetNewSamples(sessionId, onlineLearningFolderId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Returns the amount of deleted pages from the OnlineLearningFolder.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="onlineLearningFolderId">
        ///   The identity of the OnlineLearningFolder in the Online Learning Domain.
        /// </param>
        public int DeleteDownloadedNewSamples(string sessionId, string onlineLearningFolderId)
        {
            try
            {
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    // Returning from inside the using block still disposes the factory before the
                    // value reaches the caller.
                    return iCaptureConfigurationService.DeleteDownloadedNewSamples(sessionId, onlineLearningFolderId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Adds the given <see cref="FieldFormatter" />.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="fieldFormatter">
        ///   The <see cref="FieldFormatter" /> to add
        /// </param>
        /// <returns>
        ///   The <see cref="FormatterIdentity" /> of the added field formatter
        /// </returns>
        public FormatterIdentity AddFieldFormatter(string sessionId, FieldFormatter fieldFormatter)
        {
            FormatterIdentity identity = null;

            try
            {
                // Only null is rejected.
                ArgumentValidator.ValidateForNotNull("fieldFormatter", fieldFormatter);
                DalsaTix.Core.Model.Capture.Formatting.FieldFormatter coreFormatter = null;
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreFormatter = fieldFormatter.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity coreIdentity = iCaptureConfigurationService.AddFieldFormatter(sessionId, coreFormatter);
                    // Null from the core server gives a null identity.
                    if (coreIdentity != null)
                    {
                        identity = new FormatterIdentity();
                        identity.ConvertFromCoreModel(coreIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return identity;
        }

        /// <summary>
        ///   Gets a <see cref="FieldFormatter" /> based on the given identity
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="formatterIdentity">
        ///   The <see cref="FormatterIdentity" /> of the field formatter to return
        /// </param>
        /// <returns>
        ///   The <see cref="FieldFormatter" /> found with the given identity
        /// </returns>
        public FieldFormatter GetFieldFormatter(string sessionId, FormatterIdentity formatterIdentity)
        {
            FieldFormatter fieldFormatter = null;

            try
            {
                // Only null is rejected; a missing formatter yields null.
                ArgumentValidator.ValidateForNotNull("formatterIdentity", formatterIdentity);
                DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity coreIdentity = null;
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreIdentity = formatterIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.Formatting.FieldFormatter coreFormatter = iCaptureConfigurationService.GetFieldFormatter(sessionId, coreIdentity);
                    if (coreFormatter != null)
                    {
                        // The formatter type must be known before conversion, so it is taken from
                        // the core object and narrowed to short for the constructor.
                        fieldFormatter = new FieldFormatter((short)coreFormatter.FormatterType);
                        fieldFormatter.ConvertFromCoreModel(coreFormatter);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return fieldFormatter;
        }

        /// <summary>
        ///   Updates the given field formatter
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="fieldFormatter">
        ///   The <see cref="FieldFormatter" /> to update
        /// </param>
        /// <param name="overwrite">
        ///   A value indicating whether to overwrite the formatter even if it has been modified by another user
        /// </param>
        public void UpdateFieldFormatter(string sessionId, FieldFormatter fieldFormatter, bool overwrite)
        {
            try
            {
                // The overwrite flag is forwarded unchanged; conflict handling is done by the core
                // server.
                ArgumentValidator.ValidateForNotNull("fieldFormatter", fieldFormatter);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.Formatting.FieldFormatter coreFormatter = fieldFormatter.ConvertToCoreModel();
                    iCaptureConfigurationService.UpdateFieldFormatter(sessionId, coreFormatter, overwrite);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Deletes the given <see cref="FieldFormatter" />
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="formatterIdentity">
        ///   The identity of the <see cref="FieldFormatter" /> to delete
        /// </param>
        public void DeleteFieldFormatter(string sessionId, FormatterIdentity formatterIdentity)
        {
            DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity coreIdentity = null;
            try
            {
                // Only null is rejected.
                ArgumentValidator.ValidateForNotNull("formatterIdentity", formatterIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    coreIdentity = formatterIdentity.ConvertToCoreModel();
                    iCaptureConfigurationService.DeleteFieldFormatter(sessionId, coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Gets all <see cref="FieldFormatter" /> that belong to the given category
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="category">
        ///   The identity of the <see cref="Category" /> to which all the <see cref="FieldFormatter" /> to return belongs
        /// </param>
        /// <returns>
        ///   A collection of <see cref="FormatterSummary" /> that belong to the category given by the given category identity
        /// </returns>
        public FormatterSummaryCollection GetFieldFormatters(string sessionId, CategoryIdentity category)
        {
            // Starts empty, so the caller never receives null.
            FormatterSummaryCollection summaries = new FormatterSummaryCollection();

            try
            {
                // The fault reports the argument as "categoryIdentity" even though the parameter
                // is named category.
                ArgumentValidator.ValidateForNotNull("categoryIdentity", category);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Categories.CategoryIdentity coreIdentity = category.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.Formatting.FormatterSummaryCollection coreSummaries = iCaptureConfigurationService.GetFieldFormatters(sessionId, coreIdentity);
                    if (coreSummaries != null)
                    {
                        summaries.ConvertFromCoreModel(coreSummaries);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return summaries;
        }

        /// <summary>
        ///   Adds the given <see cref="GlobalFieldValidator" />
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="fieldValidator">
        ///   The <see cref="Validator" /> to add
        /// </param>
        public ValidatorIdentity AddFieldValidator(string sessionId, GlobalFieldValidator fieldValidator)
        {
            ValidatorIdentity identity = null;

            try
            {
                // Only null is rejected.
                ArgumentValidator.ValidateForNotNull("fieldValidator", fieldValidator);
                DalsaTix.Core.Model.Capture.Validation.GlobalFieldValidator coreValidator = null;
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    // The conversion result is cast to the core GlobalFieldValidator; if it
                    // returns another type, an InvalidCastException is raised and reported as a
                    // fault.
                    coreValidator = (DalsaTix.Core.Model.Capture.Validation.GlobalFieldValidator)fieldValidator.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity coreIdentity = iCaptureConfigurationService.AddFieldValidator(sessionId, coreValidator);
                    if (coreIdentity != null)
                    {
                        identity = new ValidatorIdentity();
                        identity.ConvertFromCoreModel(coreIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return identity;
        }

        /// <summary>
        ///   Gets a <see cref="Validator" /> based on the given identity
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="validatorIdentity">
        ///   The <see cref="ValidatorIdentity" /> of the field validator to be returned
        /// </param>
        /// <returns>
        ///   the <see cref="Validator" /> found with the given identity
        /// </returns>
        public GlobalFieldValidator GetFieldValidator(string sessionId, ValidatorIdentity validatorIdentity)
        {
            GlobalFieldValidator fieldValidator = null;

            try
            {
                // Only null is rejected; a missing validator yields null.
                ArgumentValidator.ValidateForNotNull("validatorIdentity", validatorIdentity);
                DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity coreValidatorIdentity = null;
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    coreValidatorIdentity = validatorIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.Validation.GlobalFieldValidator coreValidator = iCaptureConfigurationService.GetFieldValidator(sessionId, coreValidatorIdentity);
                    if (coreValidator != null)
                    {
                        fieldValidator = new GlobalFieldValidator();
                        fieldValidator.ConvertFromCoreModel(coreValidator);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return fieldValidator;
        }

        /// <summary>
        ///   Updates the given Validator
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="fieldValidator">
        ///   The <see cref="Validator" /> to update
        /// </param>
        /// <param name="overwrite">
        ///   A value indicating whether to overwrite the validator even if it has been modified by another user
        /// </param>
        public void UpdateFieldValidator(string sessionId, GlobalFieldValidator fieldValidator, bool overwrite)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("fieldValidator", fieldValidator);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    // The cast to the core GlobalFieldValidator fails with an InvalidCastException
                    // if the conversion returns another validator type.
                    DalsaTix.Core.Model.Capture.Validation.GlobalFieldValidator coreValidator = (DalsaTix.Core.Model.Capture.Validation.GlobalFieldValidator)fieldValidator.ConvertToCoreModel();
                    iCaptureConfigurationService.UpdateFieldValidator(sessionId, coreValidator, overwrite);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Deletes the given <see cref="Validator" />
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="validatorIdentity">
        ///   The <see cref="ValidatorIdentity" /> of the validator to be deleted
        /// </param>
        public void DeleteFieldValidator(string sessionId, ValidatorIdentity validatorIdentity)
        {
            DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity coreValidatorIdentity = null;
            try
            {
                // Only null is rejected.
                ArgumentValidator.ValidateForNotNull("validatorIdentity", validatorIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    coreValidatorIdentity = validatorIdentity.ConvertToCoreModel();
                    iCaptureConfigurationService.DeleteFieldValidator(sessionId, coreValidatorIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Gets all <see cref="ValidatorSummary" /> that belong to the given category or are in the collection of
        ///   validator identities provided.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="categoryIdentity">
        ///   The <see cref="CategoryIdentity" /> of the <see cref="Category" /> to which
        ///   all the validators to be returned belong
        /// </param>
        /// <param name="specificValidators">
        ///   Specific collection of validators to fetch
        /// </param>
        /// <returns>
        ///   A collection of <see cref="ValidatorSummary" /> that belong to the category given by the input category identity and also from the input specific validators.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Category can be null")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Validators can be null")]
        public ValidatorSummaryCollection GetFieldValidators(string sessionId, CategoryIdentity categoryIdentity, ValidatorIdentityCollection specificValidators)
        {
            // Both filters are optional by design, as the suppressions above state.
            ValidatorSummaryCollection summaries = new ValidatorSummaryCollection();

            try
            {
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    // A null category is sent as null to the core server.
                    DalsaTix.Core.Model.Categories.CategoryIdentity coreCategory = null;
                    if (categoryIdentity != null)
                    {
                        coreCategory = categoryIdentity.ConvertToCoreModel();
                    }

                    // The identity collection is always non-null, and is left empty when no
                    // specific validators are given.
                    DalsaTix.Core.Model.Capture.Validation.ValidatorIdentityCollection coreValidatorIdentities = new DalsaTix.Core.Model.Capture.Validation.ValidatorIdentityCollection();
                    if (specificValidators != null)
                    {
                        // Fills the supplied core collection in place rather than returning a new
                        // one.
                        specificValidators.ConvertCollectionToCoreModel(coreValidatorIdentities);
                    }
                    DalsaTix.Core.Model.Capture.Validation.ValidatorSummaryCollection coreSummaries = iCaptureConfigurationService.GetFieldValidators(sessionId, coreCategory, coreValidatorIdentities);
                    if (coreSummaries != null)
                    {
                        summaries.ConvertFromCoreModel(coreSummaries);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return summaries;
        }

        /// <summary>
        ///   Gets a list of all fuzzy databases available for a document type.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentType">
        ///   The identity of the Document Type in which the field exists
        /// </param>
        /// <returns>
        ///   A list of all available fuzzy databases.
        /// </returns>
        public FuzzyDatabaseCollection GetFuzzyDatabasesForDocumentType(string sessionId, DocumentTypeIdentity documentType)
        {
            FuzzyDatabaseCollection fuzzyDatabaseCollection = new FuzzyDatabaseCollection();
            try
            {
                // Only null is rejected.
                ArgumentValidator.ValidateForNotNull("documentType", documentType);
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.DocumentTypeIdentity coreDocTypeIdentity = documentType.ConvertToCoreModel();
                    DalsaTix.Core.Model.Forms.Events.FuzzyDatabaseCollection coreFuzzyDatabaseCollection = iCaptureConfigurationService.GetFuzzyDatabasesForDocumentType(sessionId, coreDocTypeIdentity);
                    // The core result is converted with no null guard, unlike the other collection
                    // getters.
                    fuzzyDatabaseCollection.ConvertFromCoreModel(coreFuzzyDatabaseCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return fuzzyDatabaseCollection;
        }

        /// <summary>
        ///   Gets the specified fuzzy database for the document type.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentType">
        ///   The identity of the Document Type to get the properties
        /// </param>
        /// <param name="fuzzyDatabase">
        ///   The Fuzzy Database to get for the dependencies.
        /// </param>
        /// <returns>
        ///   The fuzzy database.
        /// </returns>
        public FuzzyDatabase GetFuzzyDatabaseForDocumentType(string sessionId, DocumentTypeIdentity documentType, FuzzyDatabaseIdentity fuzzyDatabase)
        {
            try
            {
                // Both identities must be non-null.
                ArgumentValidator.ValidateForNotNull("documentType", documentType);
                ArgumentValidator.ValidateForNotNull("fuzzyDatabase", fuzzyDatabase);
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.DocumentTypeIdentity coreDocTypeIdentity = documentType.ConvertToCoreModel();
                    DalsaTix.Core.Model.Forms.Events.FuzzyDatabaseIdentity coreFuzzyDatabase = fuzzyDatabase.ConvertToCoreModel();
                    DalsaTix.Core.Model.Forms.Events.FuzzyDatabase coreFuzzyDatabaseDependency = iCaptureConfigurationService.GetFuzzyDatabaseForDocumentType(sessionId, coreDocTypeIdentity, coreFuzzyDatabase);
                    // A new model is always built and returned, even when the core server returns
                    // null; the conversion is not guarded against a null result.
                    FuzzyDatabase fuzzyDatabaseDependency = new FuzzyDatabase();
                    fuzzyDatabaseDependency.ConvertFromCoreModel(coreFuzzyDatabaseDependency);
                    return fuzzyDatabaseDependency;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }


        /// <summary>
        /// Updates the forms configured for the Document Type version Id
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentTypeIdentity">
        ///   The Document Type to be updated with forms configuration.
        /// </param>
        /// <param name="forms">
        ///   The forms to be updated.
        /// </param>
        /// <param name="checkAllLocks">
        ///   flag to indicate whether to check all the predefined locks.
        /// </param>
        public void UpdateDocumentTypeForms(string sessionId, DocumentTypeIdentity documentTypeIdentity, CaptureForms forms, bool checkAllLocks)
        {
            try
            {
                // Both the identity and the forms must be non-null.
                ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
                ArgumentValidator.ValidateForNotNull("forms", forms);
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.DocumentTypeIdentity coreIdentity = documentTypeIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.CaptureForms coreForms = forms.ConvertToCoreModel();
                    // checkAllLocks is forwarded unchanged to the core server.
                    iCaptureConfigurationService.UpdateDocumentTypeForms(sessionId, coreIdentity, coreForms, checkAllLocks);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the forms configured for the Folder Type version Id
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="folderTypeIdentity">
        ///   The Folder Type to be updated with forms configuration.
        /// </param>
        /// <param name="forms">
        ///   The forms to be updated.
        /// </param>
        /// <param name="checkAllLocks">
        ///   flag to indicate whether to check all the predefined locks.
        /// </param>
        public void UpdateFolderTypeForms(string sessionId, FolderTypeIdentity folderTypeIdentity, CaptureForms forms, bool checkAllLocks)
        {
            try
            {
                // Both the identity and the forms must be non-null.
                ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);
                ArgumentValidator.ValidateForNotNull("forms", forms);
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.FolderTypeIdentity coreIdentity = folderTypeIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.CaptureForms coreForms = forms.ConvertToCoreModel();
                    iCaptureConfigurationService.UpdateFolderTypeForms(sessionId, coreIdentity, coreForms, checkAllLocks);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Updates the MaxNumberOfSamples setting in the OnlinelearningFolder.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="onlineLearningFolderId">
        ///   The identity of the OnlineLearningFolder in the Learning Domain.
        /// </param>
        /// <param name="maxNewSamples">
        ///   The maximum number of new samples.
        /// </param>
        public void UpdateMaxNewSamples(string sessionId, string onlineLearningFolderId, int maxNewSamples)
        {
            try
            {
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    // Neither the folder id nor maxNewSamples is validated here; a zero or
                    // negative value is forwarded unchanged.
                    iCaptureConfigurationService.UpdateMaxNewSamples(sessionId, onlineLearningFolderId, maxNewSamples);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Gets all child document types for a parent document type.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="parentDocumentType">
        ///   The identity of the parent Document Type.
        /// </param>
        public DocumentTypeIdentityCollection GetChildDocumentTypeIdentities(string sessionId, DocumentTypeIdentity parentDocumentType)
        {
            // Starts empty, so the caller never receives null.
            DocumentTypeIdentityCollection identities = new DocumentTypeIdentityCollection();
            DalsaTix.Core.Model.Capture.DocumentTypeIdentity coreIdentity = null;
            try
            {
                // The parent identity and its Id must be present.
                ArgumentValidator.ValidateForNotNull("parentDocumentType", parentDocumentType);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("parentDocumentType id", parentDocumentType.Id);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    if (parentDocumentType != null)
                    {
                        coreIdentity = parentDocumentType.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Capture.DocumentTypeIdentityCollection coreCollection = iCaptureConfigurationService.GetChildDocumentTypeIdentities(sessionId, coreIdentity);
                    if (coreCollection != null)
                    {
                        identities.ConvertFromCoreModel(coreCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return identities;
        }

        /// <summary>
        ///   Gets all document group Version Ids for the list of document group identities.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentGroupIdentityCollection">
        ///   The collection of document group identities.
        /// </param>
        public DocumentTypeIdentityCollection GetDocumentTypeIdentities2(string sessionId, DocumentGroupIdentityCollection documentGroupIdentityCollection)
        {
            // Both collections start empty, so the result is never null.
            DocumentTypeIdentityCollection identities = new DocumentTypeIdentityCollection();
            DalsaTix.Core.Model.Capture.DocumentGroupIdentityCollection coreIdentityColection = new DalsaTix.Core.Model.Capture.DocumentGroupIdentityCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("documentGroupIdentityCollection", documentGroupIdentityCollection);

                // The conversion runs before the channel is opened, so a conversion failure never
                // creates a factory.
                coreIdentityColection.AddRange(documentGroupIdentityCollection.ConvertToCoreModel());

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.DocumentTypeIdentityCollection coreCollection = iCaptureConfigurationService.GetDocumentTypeIdentities2(sessionId, coreIdentityColection);

                    if (coreCollection != null)
                    {
                        identities.ConvertFromCoreModel(coreCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return identities;
        }

        /// <summary>
        ///   Add document type Zoom Type and Zoom Version.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentTypeCustomZoom">
        ///   The Document Type Custom Zoom
        /// </param>
        public void AddDocumentTypeCustomZoom(string sessionId, DocumentTypeCustomZoom documentTypeCustomZoom)
        {
            DalsaTix.Core.Model.Capture.DocumentTypeCustomZoom coreIdentity = null;
            try
            {
                // Only null is rejected.
                ArgumentValidator.ValidateForNotNull("documentTypeCustomZoom", documentTypeCustomZoom);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    coreIdentity = documentTypeCustomZoom.ConvertToCoreModel();
                    iCaptureConfigurationService.AddDocumentTypeCustomZoom(sessionId, coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Update document type Zoom Type and Zoom Version.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentTypeCustomZoom">
        ///   The Document Type Custom Zoom
        /// </param>
        public void UpdateDocumentTypeCustomZoom(string sessionId, DocumentTypeCustomZoom documentTypeCustomZoom)
        {
            DalsaTix.Core.Model.Capture.DocumentTypeCustomZoom coreIdentity = null;
            try
            {
                // Only null is rejected.
                ArgumentValidator.ValidateForNotNull("documentTypeCustomZoom", documentTypeCustomZoom);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    coreIdentity = documentTypeCustomZoom.ConvertToCoreModel();
                    iCaptureConfigurationService.UpdateDocumentTypeCustomZoom(sessionId, coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Get document type Zoom Type and Zoom Version.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentTypeId">
        ///   The Document Type Id 
        /// </param>
        public DocumentTypeCustomZoom GetDocumentTypeCustomZoom(string sessionId, string documentTypeId)
        {
            DocumentTypeCustomZoom documentTypeCustomZoom = null;
            try
            {
                // The raw string Id must be non-empty.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeId", documentTypeId);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.DocumentTypeCustomZoom coreDocumentTypeCustomZoom = null;
                    coreDocumentTypeCustomZoom = iCaptureConfigurationService.GetDocumentTypeCustomZoom(sessionId, documentTypeId);

                    if (coreDocumentTypeCustomZoom != null)
                    {
                        documentTypeCustomZoom = new DocumentTypeCustomZoom();
                        documentTypeCustomZoom.ConvertFromCoreModel(coreDocumentTypeCustomZoom);
                    }

                    // Returns from inside the using block, so the factory is disposed first; a
                    // missing zoom yields null.
                    return documentTypeCustomZoom;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Get document Type Identities based on with Custom Zoom.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentGroupIdentity">
        ///   Document Group Identity
        /// </param>
        public DocumentTypeIdentityCollection GetDocumentTypesWithCustomZoom(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            // Starts empty, so the caller never receives null.
            DocumentTypeIdentityCollection documentTypeIdentities = new Agility.Sdk.Model.Capture.DocumentTypeIdentityCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.DocumentGroupIdentity coreDocumentGroupIdentity = documentGroupIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.DocumentTypeIdentityCollection coreCollection = null;
                    coreCollection = iCaptureConfigurationService.GetDocumentTypesWithCustomZoom(sessionId, coreDocumentGroupIdentity);

                    if (coreCollection != null)
                    {
                        documentTypeIdentities.ConvertFromCoreModel(coreCollection);
                    }

                    return documentTypeIdentities;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Delete document type Zoom Type and Zoom Version.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentTypeId">
        ///   The Document Type Id 
        /// </param>
        public void DeleteDocumentTypeCustomZoom(string sessionId, string documentTypeId)
        {
            try
            {
                // The raw string Id must be non-empty.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeId", documentTypeId);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    iCaptureConfigurationService.DeleteDocumentTypeCustomZoom(sessionId, documentTypeId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Gets all Capture Configuration Items in the DomainArtifacts data structure for a given Document Type Identity Collection and Folder Type Identity Collection
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentTypeIdentityCollection">
        ///   The identity of the Document Type Identity Collection
        /// </param>
        /// <param name="folderTypeIdentityCollection">
        ///   The identity of the Folder Type Identity Collection
        /// </param>
        /// <returns>
        ///   A collection of Capture Configuration Items based on the given Document Type and Folder Type Identity Collections
        /// </returns>
        public CaptureConfigurationItems GetCaptureConfigurationItems(string sessionId, DocumentTypeIdentityCollection documentTypeIdentityCollection, FolderTypeIdentityCollection folderTypeIdentityCollection)
        {
            CaptureConfigurationItems captureConfigItems = null;
            DalsaTix.Core.Model.Capture.DocumentTypeIdentityCollection coreDocumentTypeIdentityCollection = null;
            DalsaTix.Core.Model.Capture.DocumentTypeIdentity docTypeIdentity = null;
            DalsaTix.Core.Model.Capture.FolderTypeIdentityCollection coreFolderTypeIdentityCollection = null;
            DalsaTix.Core.Model.Capture.FolderTypeIdentity FolderTypeIdentity = null;

            try
            {
                // Both collections must be non-null, though either may be empty.
                ArgumentValidator.ValidateForNotNull("documentTypeIdentityCollection", documentTypeIdentityCollection);
                ArgumentValidator.ValidateForNotNull("folderTypeIdentityCollection", folderTypeIdentityCollection);
                
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    // An empty input collection is sent as null, not as an empty core collection;
                    // the core server receives null in that case.
                    if (documentTypeIdentityCollection != null && documentTypeIdentityCollection.Count > 0)
                    {
                        coreDocumentTypeIdentityCollection = new DalsaTix.Core.Model.Capture.DocumentTypeIdentityCollection();
                        foreach (DocumentTypeIdentity documentTypeId in documentTypeIdentityCollection)
                        {
                            docTypeIdentity = documentTypeId.ConvertToCoreModel();
                            coreDocumentTypeIdentityCollection.Add(docTypeIdentity);
                        }
                    }

                    // An empty folder collection is likewise sent as null.
                    if (folderTypeIdentityCollection != null && folderTypeIdentityCollection.Count > 0)
                    {
                        coreFolderTypeIdentityCollection = new DalsaTix.Core.Model.Capture.FolderTypeIdentityCollection();
                        foreach (FolderTypeIdentity folderTypeId in folderTypeIdentityCollection)
                        {
                            FolderTypeIdentity = folderTypeId.ConvertToCoreModel();
                            coreFolderTypeIdentityCollection.Add(FolderTypeIdentity);
                        }
                    }

                    DalsaTix.Core.Model.Capture.CaptureConfigurationItems coreCaptureConfigItems = iCaptureConfigurationService.GetCaptureConfigurationItems(sessionId, coreDocumentTypeIdentityCollection, coreFolderTypeIdentityCollection);
                    // A null core result gives a null return.
                    if (coreCaptureConfigItems != null)
                    {
                        captureConfigItems = new CaptureConfigurationItems();
                        captureConfigItems.ConvertFromCoreModel(coreCaptureConfigItems);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return captureConfigItems;
        }

        /// <summary>
        ///   Get Document Group with Associations from the provided document group identity.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentGroupIdentity">
        ///   The identity of the document-group.
        /// </param>
        /// <param name="documentGroupAssociationsFilter">
        ///   Types of Document Group associations to be fetched.
        /// </param>
        public DocumentGroupAssociations GetDocumentGroupAssociations(string sessionId, DocumentGroupIdentity documentGroupIdentity, short documentGroupAssociationsFilter)
        {
            // Created up front, so an empty associations object is returned when the core server
            // finds nothing.
            DocumentGroupAssociations documentGroupAssociations = new DocumentGroupAssociations();

            try
            {
                ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Capture.DocumentGroupIdentity coreIdentity = documentGroupIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.DocumentGroupAssociations coreDocumentGroupAssociations = null;
                    // The filter is a short passed through unchanged; its meaning is defined by
                    // the core server.
                    coreDocumentGroupAssociations = iCaptureConfigurationService.GetDocumentGroupAssociations(sessionId, coreIdentity, documentGroupAssociationsFilter);
                    
                    if (coreDocumentGroupAssociations != null)
                    {
                        documentGroupAssociations.ConvertFromCoreModel(coreDocumentGroupAssociations);
                    }
                }
                return documentGroupAssociations;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Get Folder Type Associations from the provided folder type version identity.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="folderTypeIdentity">
        ///   The identity of the folder-type version.
        /// </param>
        /// <param name="folderTypeAssociationsFilter">
        ///   Types of Document Group associations to be fetched.
        /// </param>
        public FolderTypeAssociations GetFolderTypeAssociations(string sessionId, FolderTypeIdentity folderTypeIdentity, short folderTypeAssociationsFilter)
        {
            FolderTypeAssociations folderTypeAssociations = null;
            DalsaTix.Core.Model.Capture.FolderTypeIdentity coreIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    // This freshly built instance is replaced on the next line by the converted
                    // identity.
                    coreIdentity = new DalsaTix.Core.Model.Capture.FolderTypeIdentity();
                    coreIdentity = folderTypeIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.FolderTypeAssociations coreFolderTypeAssociations = iCaptureConfigurationService.GetFolderTypeAssociations(sessionId, coreIdentity, folderTypeAssociationsFilter);
                    // Unlike the document group version, a null core result gives a null return
                    // here.
                    if (coreFolderTypeAssociations != null)
                    {
                        folderTypeAssociations = new FolderTypeAssociations();
                        folderTypeAssociations.ConvertFromCoreModel(coreFolderTypeAssociations);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return folderTypeAssociations;
        }

        /// <summary>
        ///   Get Classification Group Associations from the provided classification group version identity.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="classificationGroupIdentity">
        ///   The identity of the classification-group version.
        /// </param>
        public ClassificationGroupAssociations GetClassificationGroupAssociations(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            ClassificationGroupAssociations classificationGroupAssociations = new ClassificationGroupAssociations();

            try
            {
                ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);

                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Capture.ClassificationGroupIdentity coreIdentity = classificationGroupIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.ClassificationGroupAssociations coreClassificationGroupAssociations = iCaptureConfigurationService.GetClassificationGroupAssociations(sessionId, coreIdentity);

                    // The core result is converted with no null guard, unlike
                    // GetDocumentGroupAssociations.
                    classificationGroupAssociations.ConvertFromCoreModel(coreClassificationGroupAssociations);
                }
                return classificationGroupAssociations;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///   Gets all classification group identities for the document group identity.
        /// </summary>
        /// <param name="sessionId">
        ///   The session being used by the caller
        /// </param>
        /// <param name="documentGroupIdentity">
        ///   The document group identity.
        /// </param>
        public ClassificationGroupIdentityCollection GetAssociatedClassificationGroups(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService iCaptureConfigurationService = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.DocumentGroupIdentity coreIdentity = documentGroupIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.ClassificationGroupIdentityCollection coreCollection = iCaptureConfigurationService.GetAssociatedClassificationGroups(sessionId, coreIdentity);
                    // Created after the core call, so an empty collection is returned when the
                    // core server returns null.
                    ClassificationGroupIdentityCollection collection = new ClassificationGroupIdentityCollection();
                    if (coreCollection != null)
                    {
                        collection.ConvertFromCoreModel(coreCollection);
                    }
                    return collection;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    }
}
