using System;
using System.Linq;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.Scanning;
using Agility.Sdk.Model.Capture.Separation;
using Agility.Sdk.Model.Capture.PdfGeneration;
using System.ServiceModel.Channels;
using DalsaTix.Common.Utilities;
using System.Security;
using Model = Agility.Sdk.Model;


namespace TaldeRo.Sdk
{
    /// <summary>
    /// Client-side wrapper over ICaptureConfigurationService. Every public method follows one
    /// sequence: assert unrestricted permissions, create a channel factory with the stored binding,
    /// open a channel, forward the arguments unchanged, dispose the factory, then revert the
    /// assert. No argument is checked here. Null, empty, zero or out-of-range values reach the
    /// service exactly as given, and any validation error comes back from the service side.
    /// </summary>
    public class CaptureConfigurationService
    {
        /// <summary>
        /// This is set only by the constructor that takes a Binding and is not changed anywhere
        /// else in the class. The parameterless constructor leaves it null. The same value goes to
        /// every factory this instance creates, so one instance always talks over one binding.
        /// </summary>
        private Binding binding = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public CaptureConfigurationService()
        {
            // It is called in both constructors so that, whichever one is used, it has run before
            // any method of this instance opens a channel.
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// Controlled constructor that lets the caller specify the binding to use for WCF connections.
        /// </summary>
        public CaptureConfigurationService(Binding binding)
        {
            // This is repeated here because this constructor does not chain to the parameterless
            // one; dropping it would leave instances built with an explicit binding without this
            // setup.
            WcfUtilities.SetSecurityProtocol();
            // A null argument is stored as given, which leaves the instance in the same state as
            // one built with the parameterless constructor.
            this.binding = binding;
        }

        /// <summary>
        /// SecuritySafeCritical is what lets this method perform the critical permission assert
        /// while staying callable from security-transparent code. Every public method here carries
        /// it for the same reason, and a new method following this pattern needs it too.
        /// </summary>
        [SecuritySafeCritical]
        public Model.Capture.DocumentTypeXmlCollection GetDocumentTypesAsXml(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            // This takes the same classification group identity as GetDocumentTypes below. Only
            // the returned representation differs: an XML collection here, deserialized document
            // types there.
            try
            {
                // The assert stops the code access security stack walk at this frame, so callers
                // further up the stack do not each need the permissions that opening a WCF channel
                // demands. It sits inside the try so that the finally block below always pairs
                // with it. Every method in this class repeats the same assert-then-revert shape,
                // and changes to one should be mirrored in all of them.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                // A new factory is built for every call and disposed at the end of the using
                // block. Nothing is cached between calls, so each operation pays the setup cost
                // and no channel outlives the method. The stored binding is passed as it is, which
                // is null when the parameterless constructor was used.
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    // The service result is captured before the using block disposes the factory,
                    // and the finally block runs after that. The caller receives the value only
                    // once both have happened. Exceptions from the service are not caught or
                    // wrapped anywhere in this class, so they reach the caller as thrown.
                    return captureConfigurationService.GetDocumentTypesAsXml(sessionId, classificationGroupIdentity);
                }
            }

            finally
            {
                // This removes the assert before control leaves the method, on success and on
                // every failure path: factory creation, channel creation or the remote call
                // throwing. Because the using block is nested inside the try, the factory is
                // disposed while the assert is still active. Closing the connection therefore runs
                // under the same permissions as opening it. Moving the revert ahead of the end of
                // the using block would change that.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public Model.Capture.DocumentTypeCollection GetDocumentTypes(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetDocumentTypes(sessionId, classificationGroupIdentity);
                }

            }

            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Retrieves a document type
        /// </summary>
        /// <param name="documentTypeIdentity">The document type to retrieve</param>
        /// <returns>the specified document type</returns>
        [SecuritySafeCritical]
        public Model.Capture.DocumentType GetDocumentType(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            // This returns the deserialized document type. GetDocumentTypeAsXml below takes the
            // same identity and returns the same lookup as a string.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetDocumentType(sessionId, documentTypeIdentity);
                }

            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }


        }

        /// <summary>
        /// Retrieves Xml for a document type.
        /// </summary>
        /// <param name="documentTypeIdentity">The document type to retrieve</param>
        /// <returns>the specified document type as Xml.</returns>
        [SecuritySafeCritical]
        public string GetDocumentTypeAsXml(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetDocumentTypeAsXml(sessionId, documentTypeIdentity);
                }

            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        #region SaveFolderType
        /// <summary>
        /// Saves the specified folder type to the server for later use in defining a package.
        /// </summary>
        /// <param name="folderType">The details of the folder type.</param>
        /// <param name="status">The status to set the folder type as.</param>   
        [SecuritySafeCritical]
        public void SaveFolderType(string sessionId, FolderType folderType, short status)
        {
            // The status value is a short forwarded unchanged. This class defines no allowed
            // values for it, so any range check happens in the service.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    // The channel is typed explicitly here rather than with var; the type is the
                    // same contract interface used by every other method.
                    ICaptureConfigurationService captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.SaveFolderType(sessionId, folderType, status);
                }

            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion

        #region LockFolderType
        /// <summary>
        /// Locks the specified folder type.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="folderTypeIdentity">The folder type details.</param>
        [SecuritySafeCritical]
        public void LockFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            // This object keeps no record of the lock it requests. Releasing it depends on a later
            // UnlockFolderType or ForceUnlockFolderType call, or on the session, as the remarks on
            // ForceUnlockFolderType describe.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.LockFolderType(sessionId, folderTypeIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion

        #region UnlockFolderType
        /// <summary>
        /// Unlocks the specified folder type.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="folderTypeIdentity">The folder type details.</param>
        [SecuritySafeCritical]
        public void UnlockFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            // This takes the same arguments as LockFolderType. Nothing on this side checks that a
            // lock was taken first, or that it was taken with the same session ID.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.UnlockFolderType(sessionId, folderTypeIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion

        #region ForceUnlockFolderType
        /// <summary>
        /// Forcibly unlocks the specified folder type.
        /// </summary>
        /// <remarks>Locks are normally released via the session. If sessions terminate without releasing locks this can leave configurations temporarily locked for editing. An administrator can then forcibly unlock the configuration to allow others to continue with their work. The affected user may notice errors or if they try to save the configuration a message stating that another user has made changes to the configuration.</remarks>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="folderTypeIdentity">The folder type details.</param>
        [SecuritySafeCritical]
        public void ForceUnlockFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            // This method has exactly the same shape as UnlockFolderType. The difference in
            // behaviour lies entirely in which service operation is called.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.ForceUnlockFolderType(sessionId, folderTypeIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion

        #region DeleteFolderType
        /// <summary>
        /// Deletes the specified folder type.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="folderTypeIdentity">The folder type details.</param>
        ///<param name="deletePreviousVersions">Whether to delete all versions, including active.</param>     
        [SecuritySafeCritical]
        public void DeleteFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity, bool deletePreviousVersions)
        {
            // No lock is taken or checked here before deleting, and deletePreviousVersions reaches
            // the service unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.DeleteFolderType(sessionId, folderTypeIdentity, deletePreviousVersions);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion

        #region GetFolderTypes
        /// <summary>
        /// Retrieves all the folder types.
        /// </summary>
        /// <param name="folderTypeFilter">Specifies what to get.</param>      
        /// <returns>The folder types.</returns>
        [SecuritySafeCritical]
        public FolderTypeSummaryCollection GetFolderTypes(string sessionId, FolderTypeFilter folderTypeFilter)
        {
            // A null folderTypeFilter is forwarded as null; no default filter is substituted on
            // this side.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetFolderTypes(sessionId, folderTypeFilter);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion GetFolderTypes

        #region GetFolderTypeVersions
        /// <summary>
        /// Retrieves the version history for the specified folder type.
        /// </summary>
        /// <param name="folderTypeIdentity">The folder type.</param>
        /// <returns>The version history.</returns>
        [SecuritySafeCritical]
        public VersionCollection GetFolderTypeVersions(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetFolderTypeVersions(sessionId, folderTypeIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion

        #region GetFolderType
        /// <summary>
        /// Retrieves the folder type with the specified key.
        /// </summary>
        /// <param name="folderTypeIdentity">The folder type details.</param>
        /// <returns>The folder type.</returns>.   
        [SecuritySafeCritical]
        public FolderType GetFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            // There are three retrieval forms for one folder type identity. This method returns
            // the full object, GetFolderTypeConfiguration returns it without runtime-dependent
            // data, and GetFolderTypeAsXml returns it as a string. Each form makes its own remote
            // call.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetFolderType(sessionId, folderTypeIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Retrieves the folder type configuration data with the specified key. This removes runtime dependent data (eg. roles).
        /// </summary>
        /// <param name="folderTypeIdentity">The folder type details.</param>
        /// <returns>The folder type.</returns>.   
        [SecuritySafeCritical]
        public FolderType GetFolderTypeConfiguration(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetFolderTypeConfiguration(sessionId, folderTypeIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Retrieves the folder type with the specified key as Xml.
        /// </summary>
        /// <param name="folderTypeIdentity">The folder type details.</param>
        /// <returns>The folder type as serialized Xml.</returns>.   
        [SecuritySafeCritical]
        public string GetFolderTypeAsXml(string sessionId, FolderTypeIdentity folderTypeIdentity)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetFolderTypeAsXml(sessionId, folderTypeIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion GetFolderType

        #region SaveDocumentGroup
        /// <summary>
        /// Saves the specified document group to the server for later use in defining a document type.
        /// </summary>
        /// <param name="documentGroup">The details and fields within the document group.</param>
        /// <param name="status">The status to set the document group as.</param>   
        [SecuritySafeCritical]
        public void SaveDocumentGroup(string sessionId, DocumentGroup documentGroup, short status)
        {
            // The status value is a short forwarded unchanged, the same as in SaveFolderType; any
            // range check happens in the service.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    ICaptureConfigurationService captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.SaveDocumentGroup(sessionId, documentGroup, status);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }

        }

        #endregion

        #region LockDocumentGroup
        /// <summary>
        /// Locks the specified document group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="documentGroupIdentity">The document group details.</param>
        [SecuritySafeCritical]
        public void LockDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            // As with folder types, this object keeps no record of the lock. Release depends on
            // UnlockDocumentGroup, ForceUnlockDocumentGroup or the session.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.LockDocumentGroup(sessionId, documentGroupIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }

        }
        #endregion

        #region UnlockDocumentGroup
        /// <summary>
        /// Unlocks the specified document group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="documentGroupIdentity">The document group details.</param>
        [SecuritySafeCritical]
        public void UnlockDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            // Nothing on this side checks that LockDocumentGroup was called first with the same
            // session.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.UnlockDocumentGroup(sessionId, documentGroupIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }

        }
        #endregion

        #region ForceUnlockDocumentGroup
        /// <summary>
        /// Forcibly unlocks the specified document group.
        /// </summary>
        /// <remarks>Locks are normally released via the session. If sessions terminate without releasing locks this can leave configurations temporarily locked for editing. An administrator can then forcibly unlock the configuration to allow others to continue with their work. The affected user may notice errors or if they try to save the configuration a message stating that another user has made changes to the configuration.</remarks>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="documentGroupIdentity">The document group details.</param>
        [SecuritySafeCritical]
        public void ForceUnlockDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            // This has the same shape as UnlockDocumentGroup. Only the service operation differs.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.ForceUnlockDocumentGroup(sessionId, documentGroupIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }

        }
        #endregion

        #region DeleteDocumentGroup
        /// <summary>
        /// Deletes the specified document group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="documentGroupIdentity">The document group details.</param>
        ///<param name="deletePreviousVersions">Whether to delete all versions, including active.</param>     
        [SecuritySafeCritical]
        public void DeleteDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity, bool deletePreviousVersions)
        {
            // No lock is taken or checked here before deleting, and deletePreviousVersions reaches
            // the service unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.DeleteDocumentGroup(sessionId, documentGroupIdentity, deletePreviousVersions);
                }

            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }

        }
        #endregion

        #region GetDocumentGroups
        /// <summary>
        /// Retrieves all the document groups.
        /// </summary>
        /// <param name="documentGroupFilter">Specifies what to get.</param>      
        /// <returns>The document groups.</returns>
        [SecuritySafeCritical]
        public DocumentGroupSummaryCollection GetDocumentGroups(string sessionId, DocumentGroupFilter documentGroupFilter)
        {
            // A null documentGroupFilter is forwarded as null; no default is substituted on this
            // side.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetDocumentGroups(sessionId, documentGroupFilter);
                }

            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion GetDocumentGroups

        #region GetDocumentGroupVersions
        /// <summary>
        /// Retrieves the version history for the specified document group.
        /// </summary>
        /// <param name="documentGroupIdentity">The document group.</param>
        /// <returns>The version history.</returns>
        [SecuritySafeCritical]
        public VersionCollection GetDocumentGroupVersions(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetDocumentGroupVersions(sessionId, documentGroupIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion

        #region GetDocumentGroupAssociations
        /// <summary>
        /// Retrieves the list of document types and execution policies that reference the document group.
        /// </summary>
        /// <param name="documentGroupIdentity">The document group.</param>
        /// <returns>The associated document types and execution policies.</returns>
        [SecuritySafeCritical]
        public DocumentGroupAssociations GetDocumentGroupAssociations(string sessionId, DocumentGroupIdentity documentGroupIdentity, short documentGroupAssociationsFilter)
        {
            // The filter is a short passed straight through. The values it accepts and how they
            // combine are defined by the service, not here.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetDocumentGroupAssociations(sessionId, documentGroupIdentity, documentGroupAssociationsFilter);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion

        #region GetDocumentGroup
        /// <summary>
        /// Retrieves the document group with the specified key.
        /// </summary>
        /// <param name="documentGroupIdentity">The document group details.</param>
        /// <returns>The document group.</returns>.   
        [SecuritySafeCritical]
        public DocumentGroup GetDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            // This returns the full document group. GetDocumentGroupConfiguration below takes the
            // same identity and returns the form without runtime-dependent data.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetDocumentGroup(sessionId, documentGroupIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Retrieves the document group with the specified key with configuration data only.
        /// </summary>
        ///<remarks>Removes runtime dependent data (eg. scan vrs profiles, separation profiles, pdf generation profiles </remarks>
        /// <param name="documentGroupIdentity">The document group details.</param>
        /// <returns>The document group.</returns>.   
        [SecuritySafeCritical]
        public DocumentGroup GetDocumentGroupConfiguration(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetDocumentGroupConfiguration(sessionId, documentGroupIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion GetDocumentGroup

        #region SaveClassificationGroup
        /// <summary>
        /// Saves the specified classification group to the server for later use in defining a document type.
        /// </summary>
        /// <param name="classificationGroup">The details and fields within the classification group.</param>
        /// <param name="status">The status to set the classification group as.</param>   
        [SecuritySafeCritical]
        public void SaveClassificationGroup(string sessionId, ClassificationGroup classificationGroup, short status)
        {
            // The status value is a short forwarded unchanged, as in the other Save methods; any
            // range check happens in the service.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    ICaptureConfigurationService captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.SaveClassificationGroup(sessionId, classificationGroup, status);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }


        }

        #endregion

        #region LockClassificationGroup
        /// <summary>
        /// Locks the specified classification group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="classificationGroupIdentity">The classification group details.</param>
        [SecuritySafeCritical]
        public void LockClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            // This object keeps no record of the lock. Release depends on
            // UnlockClassificationGroup, ForceUnlockClassificationGroup or the session.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.LockClassificationGroup(sessionId, classificationGroupIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion

        #region UnlockClassificationGroup
        /// <summary>
        /// Unlocks the specified classification group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="classificationGroupIdentity">The classification group details.</param>
        [SecuritySafeCritical]
        public void UnlockClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            // Nothing on this side checks that LockClassificationGroup was called first with the
            // same session.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.UnlockClassificationGroup(sessionId, classificationGroupIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion

        #region ForceUnlockClassificationGroup
        /// <summary>
        /// Forcibly unlocks the specified classification group.
        /// </summary>
        /// <remarks>Locks are normally released via the session. If sessions terminate without releasing locks this can leave configurations temporarily locked for editing. An administrator can then forcibly unlock the configuration to allow others to continue with their work. The affected user may notice errors or if they try to save the configuration a message stating that another user has made changes to the configuration.</remarks>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="classificationGroupIdentity">The classification group details.</param>
        [SecuritySafeCritical]
        public void ForceUnlockClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            // This has the same shape as UnlockClassificationGroup. Only the service operation
            // differs.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.ForceUnlockClassificationGroup(sessionId, classificationGroupIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion

        #region DeleteClassificationGroup
        /// <summary>
        /// Deletes the specified classification group.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="classificationGroupIdentity">The classification group details.</param>
        [SecuritySafeCritical]
        public void DeleteClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity, bool deletePreviousVersions)
        {
            // This takes a deletePreviousVersions flag like the other Delete methods. The flag is
            // forwarded unchanged, and no lock is checked here first.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.DeleteClassificationGroup(sessionId, classificationGroupIdentity, deletePreviousVersions);

                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion

        #region GetClassificationGroups
        /// <summary>
        /// Retrieves all the classification groups.
        /// </summary>
        /// <param name="classificationGroupFilter">Specifies what to get.</param>      
        /// <returns>The classification groups.</returns>
        [SecuritySafeCritical]
        public ClassificationGroupSummaryCollection GetClassificationGroups(string sessionId, ClassificationGroupFilter classificationGroupFilter)
        {
            // A null classificationGroupFilter is forwarded as null; no default is substituted on
            // this side.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetClassificationGroups(sessionId, classificationGroupFilter);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion GetClassificationGroups

        #region GetClassificationGroupVersions
        /// <summary>
        /// Retrieves the version history for the specified classification group.
        /// </summary>
        /// <param name="classificationGroupIdentity">The classification group.</param>
        /// <returns>The version history.</returns>
        [SecuritySafeCritical]
        public VersionCollection GetClassificationGroupVersions(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetClassificationGroupVersions(sessionId, classificationGroupIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion

        #region GetClassificationGroup
        /// <summary>
        /// Retrieves the classification group with the specified key.
        /// </summary>
        /// <param name="classificationGroupIdentity">The classification group details.</param>
        /// <returns>The classification group.</returns>.   
        [SecuritySafeCritical]
        public ClassificationGroup GetClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetClassificationGroup(sessionId, classificationGroupIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion GetClassificationGroup



        #region GetDocumentTypeFieldGroups
        /// <summary>
        /// Returns a list of Field group Id's and names for field groups attached to a document type.
        /// </summary>
        /// <param name="documentType">The document type.</param>
        /// <returns>A list of Field groups attached to the specified document type.</returns>
        [SecuritySafeCritical]
        public FieldGroupSummaryCollection GetDocumentTypeFieldGroups(string sessionId, DocumentTypeIdentity documentType)
        {
            // The document type identity is the only selector; the result lists field groups, not
            // the fields inside them.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetDocumentTypeFieldGroups(sessionId, documentType);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        #endregion

        #region GetDocumentTypeFields
        /// <summary>
        /// Retrieves basic information about the fields related to a specified document type.
        /// </summary>
        /// <param name="documentType">The parent document type.</param>
        /// <param name="fieldGroup">The field group within the  document type to retrieve the fields from.</param>
        [SecuritySafeCritical]
        public FieldSummaryCollection GetDocumentTypeFields(string sessionId, DocumentTypeIdentity documentType, FieldGroupIdentity fieldGroup)
        {
            // The fieldGroup argument is forwarded as given. Which fields come back when it is
            // null is decided by the service.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetDocumentTypeFields(sessionId, documentType, fieldGroup);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }

        }
        #endregion

        #region GetFolderTypeFieldGroups
        /// <summary>
        /// Returns a list of Field group Id's and names for field groups attached to a folder type.
        /// </summary>
        /// <param name="folderType">The folder type.</param>
        /// <returns>A list of Field groups attached to the specified folder type.</returns>
        [SecuritySafeCritical]
        public FieldGroupSummaryCollection GetFolderTypeFieldGroups(string sessionId, FolderTypeIdentity folderType)
        {
            // This is the folder type counterpart of GetDocumentTypeFieldGroups and follows the
            // same single-call pattern.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetFolderTypeFieldGroups(sessionId, folderType);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }

        }
        #endregion

        #region GetFolderTypeFields
        /// <summary>
        /// Retrieves basic information about the fields related to a specified folder type.
        /// </summary>
        /// <param name="folderType">The parent folder type.</param>
        /// <param name="fieldGroup">The field group within the folder type to retrieve the fields from.</param>
        [SecuritySafeCritical]
        public FieldSummaryCollection GetFolderTypeFields(string sessionId, FolderTypeIdentity folderType, FieldGroupIdentity fieldGroup)
        {
            // The fieldGroup argument is forwarded as given. Which fields come back when it is
            // null is decided by the service.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetFolderTypeFields(sessionId, folderType, fieldGroup);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion

        #region GetDocumentGroupIdentity
        /// <summary>
        /// Retrieves the document group identity for the document type.
        /// </summary>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns>The document group identity.</returns>
        [SecuritySafeCritical]
        public DocumentGroupIdentity GetDocumentGroupIdentity(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            // This is a lookup from a document type to its group. Each call makes its own remote
            // request, so repeated lookups are not cached.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetDocumentGroupIdentity(sessionId, documentTypeIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion

        #region GetDocumentTypeFieldAttributes
        /// <summary>
        /// Retrieves a list of attributes for the document type fields.
        /// </summary>
        [SecuritySafeCritical]
        public FieldAttributeCollection GetDocumentTypeFieldAttributes(string sessionId)
        {
            // This takes only the session. The result does not depend on any particular document
            // type.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetDocumentTypeFieldAttributes(sessionId);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion

        #region GetFolderTypeFieldAttributes
        /// <summary>
        /// Retrieves a list of attributes for the folder type fields.
        /// </summary>
        [SecuritySafeCritical]
        public FieldAttributeCollection GetFolderTypeFieldAttributes(string sessionId)
        {
            // This takes only the session. The result does not depend on any particular folder
            // type.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetFolderTypeFieldAttributes(sessionId);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                  
        }
        #endregion

        #region IsScanVrsProfileInUse     
        /// <summary>
        /// Determines if a scan vrs profile is in use by the document manager.
        /// </summary>
        /// <param name="scanVrsProfile">The scan VRS profile to check for usage.</param>
        [SecuritySafeCritical]
        public bool IsScanVrsProfileInUse(string sessionId, ScanVrsProfileIdentity scanVrsProfile)
        {
            // The answer reflects the service at the moment of the call. Nothing here prevents the
            // profile from coming into use between this check and a later action taken on its
            // result.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.IsScanVrsProfileInUse(sessionId, scanVrsProfile);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                  
        }
        #endregion

        #region GetScanVrsProfile       
        /// <summary>
        /// Retrieves the scan vrs profile with the specified key.
        /// </summary>
        [SecuritySafeCritical]
        public ScanVrsProfile GetScanVrsProfile(string sessionId, ScanVrsProfileIdentity profileIdentity)
        {
            // This returns the full profile for the identity given. Usage checks are separate
            // calls such as IsScanVrsProfileInUse.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetScanVrsProfile(sessionId, profileIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                  
        }

        #endregion

        #region IsSeparationProfileInUse     
        /// <summary>
        /// Determines if a separation profile is in use by the document manager.
        /// </summary>
        /// <param name="separationProfile">The separation profile to check for usage.</param>
        [SecuritySafeCritical]
        public bool IsSeparationProfileInUse(string sessionId, SeparationProfileIdentity separationProfile)
        {
            // The answer reflects the service at the moment of the call. Nothing here holds that
            // state until a later action.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.IsSeparationProfileInUse(sessionId, separationProfile);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                  
        }
        #endregion

               
        /// <summary>
        /// Determines if a PDF profile is in use by the document manager.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="pdfGenerationProfile">The PDF generation profile to check for usage identity.</param>
        [SecuritySafeCritical]
        public bool IsPdfGenerationProfileInUse(string sessionId, PdfGenerationProfileIdentity pdfGenerationProfile)
        {
            // The answer reflects the service at the moment of the call. Nothing here holds that
            // state until a later action.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.IsPdfGenerationProfileInUse(sessionId, pdfGenerationProfile);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        #region AddFieldFormatter       
        /// <summary>
        /// Adds a field formatter to the specified category.
        /// </summary>
        [SecuritySafeCritical]
        public Model.Capture.Formatting.FormatterIdentity AddFieldFormatter(string sessionId, Model.Capture.Formatting.FieldFormatter fieldFormatter)
        {
            // The identity returned is the one to pass to later GetFieldFormatter,
            // UpdateFieldFormatter or DeleteFieldFormatter calls.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.AddFieldFormatter(sessionId, fieldFormatter);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                  
        }
        #endregion

        #region GetFieldFormatter        
        /// <summary>
        /// Retrieves a field formatter object.
        /// </summary>
        [SecuritySafeCritical]
        public Model.Capture.Formatting.FieldFormatter GetFieldFormatter(string sessionId, Model.Capture.Formatting.FormatterIdentity formatterIdentity)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetFieldFormatter(sessionId, formatterIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                  
        }
        #endregion

        #region UpdateFieldFormatter       
        /// <summary>
        /// Updates an existing field formatter object.
        /// </summary>
        ///<param name="sessionId">The session Id.</param>
        ///<param name="fieldFormatter">The details of the field formatter.</param>
        /// <param name="overwrite">Set true to overwrite the existing field formatter otherwise if false and it does exist an exception will be raised.</param>
        [SecuritySafeCritical]
        public void UpdateFieldFormatter(string sessionId, Model.Capture.Formatting.FieldFormatter fieldFormatter, bool overwrite)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();
                    // The overwrite flag is forwarded unchanged. When it is false and the
                    // formatter exists, the exception raised by the service surfaces here without
                    // wrapping.
                    captureConfigurationService.UpdateFieldFormatter(sessionId, fieldFormatter, overwrite);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                  
        }
        #endregion

        #region DeleteFieldFormatter      
        /// <summary>
        /// Deletes an existing Field Formatter object.
        /// </summary>
        /// <param name="formatterIdentity">The formatter to delete.</param>
        [SecuritySafeCritical]
        public void DeleteFieldFormatter(string sessionId, Model.Capture.Formatting.FormatterIdentity formatterIdentity)
        {
            // No usage check is made here before deletion.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.DeleteFieldFormatter(sessionId, formatterIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                  
        }
        #endregion

        #region GetFieldFormatters      
        /// <summary>
        /// Retrieves all field formatters for a specified category
        /// </summary>
        /// <param name="category">The category to retrieve field formatters for. Optional. If not specified all field formatters are returned.</param>
        [SecuritySafeCritical]
        public Model.Capture.Formatting.FormatterSummaryCollection GetFieldFormatters(string sessionId, Model.Categories.CategoryIdentity category)
        {
            // A null category is forwarded as null; no default category is substituted on this
            // side.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetFieldFormatters(sessionId, category);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }    
        }
        #endregion

        #region GetDocumentGroupsWithOnlineLearningEnabled

        /// <summary>
        /// Gets a list of the document groups that have online learning enabled in their pdf generation policy.
        /// </summary>
        [SecuritySafeCritical]
        public DocumentGroupIdentityCollection GetDocumentGroupsWithOnlineLearningEnabled(string sessionId)
        {
            // This takes only the session. The returned identities can feed the online-learning
            // sample calls below.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetDocumentGroupsWithOnlineLearningEnabled(sessionId);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                  
        }
        #endregion

        #region GetNewSamples        
        /// <summary>
        /// Downloads all the new samples. Must only be called by clients that are running as window services. TaldeRo Windows Client, website, portal, etc... must not call this method.
        /// </summary>
        [SecuritySafeCritical]
        public byte[] GetNewSamples(string sessionId, string onlineLearningFolderId)
        {
            // The whole download comes back as one byte array in a single reply. GetNewSampleChunk
            // returns it in pieces limited by the caller's arguments.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetNewSamples(sessionId, onlineLearningFolderId);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                  
        }
        #endregion

        #region GetNewSampleChunk        
        /// <summary>
        /// Downloads a chunk of the new samples. Must only be called by clients that are running as window services. TaldeRo Windows Client, website, portal, etc... must not call this method.
        /// </summary>
        [SecuritySafeCritical]
        public byte[] GetNewSampleChunk(string sessionId, string onlineLearningFolderId, bool restart, int maxSize, int maxDocs)
        {
            // The restart, maxSize and maxDocs arguments are forwarded without checks, so zero or
            // negative limits reach the service as given. This class creates a new factory per
            // call and keeps no state between calls. Any position carried from one chunk to the
            // next is therefore held by the service, not here.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetNewSampleChunk(sessionId, onlineLearningFolderId, restart, maxSize, maxDocs);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                  
        }
        #endregion

        #region AvailableNewSamples        
        /// <summary>
        /// Get the count of AvailableNewSamples.
        /// </summary>
        [SecuritySafeCritical]
        public int AvailableNewSamples(string sessionId, string onlineLearningFolderId)
        {
            // The returned count comes straight from the service and can change between this call
            // and a following download.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.AvailableNewSamples(sessionId, onlineLearningFolderId);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                  
        }
        #endregion

        #region ResetNewSamples        
        /// <summary>
        /// Resets the new samples.
        /// </summary>
        [SecuritySafeCritical]
        public int ResetNewSamples(string sessionId, string onlineLearningFolderId)
        {
            // The returned int comes straight from the service without interpretation here.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.ResetNewSamples(sessionId, onlineLearningFolderId);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                  
        }
        #endregion

        #region DeleteDownloadedNewSamples

        [SecuritySafeCritical]
        public int DeleteDownloadedNewSamples(string sessionId, string onlineLearningFolderId)
        {
            // The onlineLearningFolderId string is forwarded unchanged; null or empty values are
            // not rejected on this side.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.DeleteDownloadedNewSamples(sessionId, onlineLearningFolderId);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                  
        }
        #endregion

        #region GetFuzzyDatabasesForDocumentType        
        /// <summary>
        /// Gets a list of the fuzzy databases for the specified document type.
        /// </summary>
        /// <param name="documentType">The document type identity.</param>
        [SecuritySafeCritical]
        public Model.Forms.Events.FuzzyDatabaseCollection GetFuzzyDatabasesForDocumentType(string sessionId, DocumentTypeIdentity documentType)
        {
            // The returned collection comes straight from the service for the given document type.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetFuzzyDatabasesForDocumentType(sessionId, documentType);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }  
        }
        #endregion

        #region GetFuzzyDatabaseForDocumentType        
        /// <summary>
        /// Gets a specific fuzzy database for the specified document type.
        /// </summary>
        /// <param name="documentType">The document type identity.</param>
        /// <param name="fuzzyDatabase">The fuzzy database identity.</param>
        [SecuritySafeCritical]
        public Model.Forms.Events.FuzzyDatabase GetFuzzyDatabaseForDocumentType(string sessionId, DocumentTypeIdentity documentType, Model.Forms.Events.FuzzyDatabaseIdentity fuzzyDatabase)
        {
            // Both identities are forwarded as given; no check is made here that the database
            // belongs to the document type.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetFuzzyDatabaseForDocumentType(sessionId, documentType, fuzzyDatabase);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }  
        }
        #endregion

        #region UpdateDocumentTypeForms        
        /// <summary>
        /// Add, Updates and/or deletes the specified document type forms.
        /// </summary>
        /// <param name="documentTypeIdentity">The document type to associate the forms with.</param>
        /// <param name="forms">The details of the forms to add, update or delete. If the FileId property of the Form objects contains an Id of a file stored on the server then they are added to the document type. If the FileId property of the Form objects has a guid of Guid.Empty then they are deleted from the document type. Otherwise the FileId property contains the Id of the file to update the form with.</param>
        /// <param name="checkAllLocks">Find if there are any files locked to the specified session.</param>
        [SecuritySafeCritical]
        public void UpdateDocumentTypeForms(string sessionId, DocumentTypeIdentity documentTypeIdentity, CaptureForms forms, bool checkAllLocks)
        {
            // This method does not inspect FileId. The add, update or delete choice described
            // above happens after the forms leave this class, and the whole collection goes in one
            // call.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.UpdateDocumentTypeForms(sessionId, documentTypeIdentity, forms, checkAllLocks);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }  
        }
        #endregion

        #region UpdateFolderTypeForms        
        /// <summary>
        /// Add, Updates and/or deletes the specified folder type forms.
        /// </summary>
        /// <param name="folderTypeIdentity">The folder type to associate the forms with.</param>
        /// <param name="forms">The details of the forms to add, update or delete. If the FileId property of the Form objects contains an Id of a file stored on the server then they are added to the folder type. If the FileId property of the Form objects has a guid of Guid.Empty then they are deleted from the folder type. Otherwise the FileId property contains the Id of the file to update the form with.</param>
        /// <param name="checkAllLocks">Find if there are any files locked to the specified session.</param>
        [SecuritySafeCritical]
        public void UpdateFolderTypeForms(string sessionId, FolderTypeIdentity folderTypeIdentity, CaptureForms forms, bool checkAllLocks)
        {
            // This method does not inspect FileId. The whole forms collection goes to the service
            // in one call.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.UpdateFolderTypeForms(sessionId, folderTypeIdentity, forms, checkAllLocks);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        #endregion

        #region UpdateMaxNewSamples        
        /// <summary>
        /// Update the specified onlineLearningFolderId max new samples.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateMaxNewSamples(string sessionId, string onlineLearningFolderId, int maxNewSamples)
        {
            // The maxNewSamples value is not range-checked here; zero or negative values reach the
            // service as given.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.UpdateMaxNewSamples(sessionId, onlineLearningFolderId, maxNewSamples);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }  
        }
        #endregion

        #region GetChildDocumentTypeIdentities
        /// <summary>
        /// Get a list of child document types for the specified document type identity.
        /// </summary>
        /// <param name="parentDocumentType">The document type identity.</param>
        [SecuritySafeCritical]
        public DocumentTypeIdentityCollection GetChildDocumentTypeIdentities(string sessionId, DocumentTypeIdentity parentDocumentType)
        {
            // The parent identity is forwarded as given; an empty result or an error for an
            // unknown parent comes from the service.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetChildDocumentTypeIdentities(sessionId, parentDocumentType);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }  
        }
        #endregion

        #region GetCaptureConfigurationItems       
        /// <summary>
        /// Retrieves a CaptureConfigurationItems object
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentTypeIdentityCollection">The document type identity collection to filter by</param>
        /// <param name="folderTypeIdentityCollection">The folder type identity collection to filter by</param>
        /// <returns>the specified items in parameters</returns>
        [SecuritySafeCritical]
        public CaptureConfigurationItems GetCaptureConfigurationItems(string sessionId, DocumentTypeIdentityCollection documentTypeIdentityCollection, FolderTypeIdentityCollection folderTypeIdentityCollection)
        {
            // Both collections are forwarded as given. This class does not treat a null collection
            // differently from an empty one.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetCaptureConfigurationItems(sessionId, documentTypeIdentityCollection, folderTypeIdentityCollection);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                          
        }
        #endregion

        #region GetFolderTypeAssociations
        /// <summary>
        /// Retrieves the list of folder types that reference the specified dependent folder type, document type, and/or document group.
        /// </summary>
        /// <param name="folderTypeIdentity">The folder type.</param>
        /// <returns>The associated folder types.</returns>
        [SecuritySafeCritical]
        public FolderTypeAssociations GetFolderTypeAssociations(string sessionId, FolderTypeIdentity folderTypeIdentity, short folderTypeAssociationsFilter)
        {
            // The filter is a short passed straight through. The values it accepts are defined by
            // the service, not here.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetFolderTypeAssociations(sessionId, folderTypeIdentity, folderTypeAssociationsFilter);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                          
        }
        #endregion

        #region GetClassificationGroupAssociations
        /// <summary>
        /// Retrieves the list of document types that reference the classification group.
        /// </summary>
        /// <param name="classificationGroupIdentity">The classification group.</param>
        /// <returns>The associated document types.</returns>
        [SecuritySafeCritical]
        public ClassificationGroupAssociations GetClassificationGroupAssociations(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            // Unlike GetDocumentGroupAssociations, this takes no filter argument.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetClassificationGroupAssociations(sessionId, classificationGroupIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                          
        }
        #endregion

        #region GetAssociatedClassificationGroups
        /// <summary>
        /// Retrieves the classification group identities for the document group.
        /// </summary>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <returns>The classification group identities.</returns>
        [SecuritySafeCritical]
        public ClassificationGroupIdentityCollection GetAssociatedClassificationGroups(string sessionId, DocumentGroupIdentity documentGroupIdentity)
        {
            // This is a lookup from a document group to its classification groups. Each call makes
            // its own remote request.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetAssociatedClassificationGroups(sessionId, documentGroupIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                          
        }
        #endregion

        #region AddFieldValidator       
        /// <summary>
        /// Adds a field validator to the specified category.
        /// </summary>
        [SecuritySafeCritical]
        public Model.Capture.Validation.ValidatorIdentity AddFieldValidator(string sessionId, Model.Capture.Validation.GlobalFieldValidator fieldValidator)
        {
            // The identity returned is the one to pass to later GetFieldValidator,
            // UpdateFieldValidator or DeleteFieldValidator calls.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.AddFieldValidator(sessionId, fieldValidator);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                  
        }
        #endregion

        #region GetFieldValidator       
        /// <summary>
        /// Retrieves a field validator object.
        /// </summary>
        [SecuritySafeCritical]
        public Model.Capture.Validation.GlobalFieldValidator GetFieldValidator(string sessionId, Model.Capture.Validation.ValidatorIdentity validatorIdentity)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetFieldValidator(sessionId, validatorIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                  
        }
        #endregion

        #region UpdateFieldValidator       
        /// <summary>
        /// Updates an existing field validator object.
        /// </summary>
        ///<param name="sessionId">The session Id.</param>
        ///<param name="fieldValidator">The details of the field validator.</param>
        /// <param name="overwrite">Set true to overwrite the existing field validator otherwise if false and it does exist an exception will be raised.</param>
        [SecuritySafeCritical]
        public void UpdateFieldValidator(string sessionId, Model.Capture.Validation.GlobalFieldValidator fieldValidator, bool overwrite)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();
                    // The overwrite flag is forwarded unchanged. When it is false and the
                    // validator exists, the exception raised by the service surfaces here without
                    // wrapping.
                    captureConfigurationService.UpdateFieldValidator(sessionId, fieldValidator, overwrite);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                  
        }
        #endregion

        #region DeleteFieldValidator      
        /// <summary>
        /// Deletes an existing Field Validator object.
        /// </summary>
        /// <param name="validatorIdentity">The validator to delete.</param>
        [SecuritySafeCritical]
        public void DeleteFieldValidator(string sessionId, Model.Capture.Validation.ValidatorIdentity validatorIdentity)
        {
            // No usage check is made here before deletion.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    captureConfigurationService.DeleteFieldValidator(sessionId, validatorIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                  
        }
        #endregion

        #region GetFieldValidators      
        /// <summary>
        /// Retrieves all field validators for a specified Global category or specific validators.
        /// </summary>
        /// <param name="categoryIdentity">The category to filter validators by. Mandatory. Validators within this category will be returned.</param>
        /// <param name="specificValidators">Specific validators to retrieve. Mandatory if category does not contain any validators.</param>
        [SecuritySafeCritical]
        public Model.Capture.Validation.ValidatorSummaryCollection GetFieldValidators(string sessionId, Model.Categories.CategoryIdentity categoryIdentity, Model.Capture.Validation.ValidatorIdentityCollection specificValidators)
        {
            // Both arguments are forwarded even when one is null. The rule described for
            // specificValidators is not enforced on this side.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    return captureConfigurationService.GetFieldValidators(sessionId, categoryIdentity, specificValidators);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }    
        }
        #endregion

        #region GetDocumentTypeIdentities       
        /// <summary>
        /// Retrieves a document type identity list
        /// </summary>
        /// <param name="documentGroupIdentityCollection">Document Group Identities list to retrieve</param>
        /// <returns>the specified Document Type Identity list</returns>
        [SecuritySafeCritical]
        public DocumentTypeIdentityCollection GetDocumentTypeIdentities(string sessionId, DocumentGroupIdentityCollection documentGroupIdentityCollection)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureConfigurationService> factory = SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory(binding))
                {
                    var captureConfigurationService = factory.CreateChannel();

                    // The public name GetDocumentTypeIdentities forwards to the contract operation
                    // GetDocumentTypeIdentities2. The two names differ on purpose at this
                    // boundary, so renaming either side on its own breaks the call.
                    return captureConfigurationService.GetDocumentTypeIdentities2(sessionId, documentGroupIdentityCollection);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }                          
        }
        #endregion
    }
}
