/*
 * Wraps a remote integration contract in a client class whose public methods each pass their
 * arguments unchanged to the same-named operation on a newly created WCF channel and return that
 * operation's result. Every call runs the same steps in the same order. It asserts an unrestricted
 * permission set, builds a channel factory from the stored binding, opens a channel and invokes
 * the operation. It then disposes the factory and reverts the assert in a finally block. The
 * binding chosen at construction is the only state shared between calls, and no factory or channel
 * is kept from one call to the next.
 */
using System.Security;
using System.Security.Permissions;

using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Integration.PerceptiveContent;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Server;
using DalsaTix.Common.Utilities;

using PerceptiveContentIntegrationServiceFactoryContract = Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IPerceptiveContentIntegrationService>;

namespace TaldeRo.Sdk {
    /// <summary>
    /// Each instance only holds a binding, so every method call pays the cost of creating and
    /// disposing its own channel factory.
    /// </summary>
    public class PerceptiveContentIntegrationService {
        /// <summary>
        /// Set only by the binding constructor. After the parameterless constructor it stays null,
        /// and that null is what every method hands to the factory creator.
        /// </summary>
        private System.ServiceModel.Channels.Binding binding;

        /// <summary>
        /// Calls SetSecurityProtocol before any method can create a factory and leaves the binding
        /// null.
        /// </summary>
        public PerceptiveContentIntegrationService() {
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// Runs the same SetSecurityProtocol step and then keeps the given binding for every later
        /// call, stored as received with no null check.
        /// </summary>
        public PerceptiveContentIntegrationService(System.ServiceModel.Channels.Binding binding) {
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        /// <summary>
        /// Unlike the other methods, which take an IntegrationSiteIdentity2, this one takes a whole
        /// IntegrationSite and returns the view identities that the remote call yields. The session
        /// id is forwarded without checks, so a null or empty value goes to the service as is.
        /// </summary>
        [SecuritySafeCritical]
        public ViewIdentityCollection GetViewsUsingSite(string sessionId, IntegrationSite integrationSite) {
            try {
                // The unrestricted assert stops permission demands raised by factory creation and
                // the channel call from walking up into callers' frames, so callers need not hold
                // those permissions. It must come before the factory is created so that both steps
                // run under it.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // A new factory is created for each call. The return value is computed inside the
                // using block, so the remote result is obtained before the factory is disposed,
                // and disposal also runs when the call throws.
                using (PerceptiveContentIntegrationServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkPerceptiveContentIntegrationServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().GetViewsUsingSite(sessionId, integrationSite);
                }
            } finally {
                // Runs on success and on exception, so the assert does not outlive this call.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The suspendJobOnError flag is forwarded untouched, and this method does nothing with it.
        /// Any effect it has comes from the remote side, and the returned result object is the only
        /// outcome reported here.
        /// </summary>
        [SecuritySafeCritical]
        public CreateFolderResult CreateFolder(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity, CreateFolderInput input, bool suspendJobOnError) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (PerceptiveContentIntegrationServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkPerceptiveContentIntegrationServiceChannelFactory(binding)) {
                    return factory.CreateChannel().CreateFolder(sessionId, integrationSiteIdentity, input, suspendJobOnError);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the folder type identities for the given site exactly as the remote call
        /// produced them.
        /// </summary>
        [SecuritySafeCritical]
        public FolderTypeIdentityCollection GetFolderTypes(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (PerceptiveContentIntegrationServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkPerceptiveContentIntegrationServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().GetFolderTypes(sessionId, integrationSiteIdentity);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Here the folder type id comes before the site identity, whereas
        /// GetCustomPropertiesForDocumentType takes the site identity first. Each order matches the
        /// contract call it forwards to.
        /// </summary>
        [SecuritySafeCritical]
        public IntegrationDataCollection GetCustomPropertiesForFolderType(string sessionId, string folderTypeId, IntegrationSiteIdentity2 integrationSiteIdentity) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (PerceptiveContentIntegrationServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkPerceptiveContentIntegrationServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().GetCustomPropertiesForFolderType(sessionId, folderTypeId, integrationSiteIdentity);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Follows the same assert, factory, call and revert sequence and returns the drawer
        /// collection from the remote call unchanged.
        /// </summary>
        [SecuritySafeCritical]
        public DrawerCollection GetDrawers(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (PerceptiveContentIntegrationServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkPerceptiveContentIntegrationServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().GetDrawers(sessionId, integrationSiteIdentity);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The destination info travels to the service together with the document id. This method
        /// neither reads nor changes it, so where the content ends up depends on that object and
        /// the remote operation.
        /// </summary>
        [SecuritySafeCritical]
        public GetDocumentResult GetDocument(string sessionId, IntegrationSiteIdentity2 siteIdentity, string documentId, GetDocumentDestinationInfo getDocumentDestinationInfo) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (PerceptiveContentIntegrationServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkPerceptiveContentIntegrationServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().GetDocument(sessionId, siteIdentity, documentId, getDocumentDestinationInfo);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The method and contract operation are named UndoCheckout, but the input and result types
        /// are the CancelCheckoutDocument ones. The input and the suspend flag are forwarded as
        /// received.
        /// </summary>
        [SecuritySafeCritical]
        public CancelCheckoutDocumentResult UndoCheckoutDocument(string sessionId, IntegrationSiteIdentity2 siteIdentity, CancelCheckoutDocumentInput cancelCheckoutDocumentInput, bool suspendJobOnError) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (PerceptiveContentIntegrationServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkPerceptiveContentIntegrationServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().UndoCheckoutDocument(sessionId, siteIdentity, cancelCheckoutDocumentInput, suspendJobOnError);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the document type identities for the site as produced by the remote call.
        /// </summary>
        [SecuritySafeCritical]
        public DocumentTypeIdentityCollection GetDocumentTypes(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (PerceptiveContentIntegrationServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkPerceptiveContentIntegrationServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().GetDocumentTypes(sessionId, integrationSiteIdentity);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Takes the site identity before the document type id, the reverse of the folder type
        /// variant, and forwards them in this order.
        /// </summary>
        [SecuritySafeCritical]
        public IntegrationDataCollection GetCustomPropertiesForDocumentType(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity, string documentTypeId) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (PerceptiveContentIntegrationServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkPerceptiveContentIntegrationServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().GetCustomPropertiesForDocumentType(sessionId, integrationSiteIdentity, documentTypeId);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the capture profile identities available for the given site.
        /// </summary>
        [SecuritySafeCritical]
        public CaptureProfileIdentityCollection GetCaptureProfiles(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (PerceptiveContentIntegrationServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkPerceptiveContentIntegrationServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().GetCaptureProfiles(sessionId, integrationSiteIdentity);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns an IntegrationDataCollection for the single profile named by captureProfileId,
        /// not a capture profile object.
        /// </summary>
        [SecuritySafeCritical]
        public IntegrationDataCollection GetCaptureProfile(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity, string captureProfileId) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (PerceptiveContentIntegrationServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkPerceptiveContentIntegrationServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().GetCaptureProfile(sessionId, integrationSiteIdentity, captureProfileId);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Forwards the add input as received and returns the remote result. Nothing here inspects
        /// it for success or failure.
        /// </summary>
        [SecuritySafeCritical]
        public AddDocumentResult AddDocument(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity, AddDocumentInput addDocumentInput) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (PerceptiveContentIntegrationServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkPerceptiveContentIntegrationServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().AddDocument(sessionId, integrationSiteIdentity, addDocumentInput);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Takes only the session and the site, with no document or type id, and returns the
        /// property names as a StringCollection.
        /// </summary>
        [SecuritySafeCritical]
        public StringCollection GetDocumentProperties(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (PerceptiveContentIntegrationServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkPerceptiveContentIntegrationServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().GetDocumentProperties(sessionId, integrationSiteIdentity);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns nothing, so a failure can surface only as an exception from factory creation or
        /// the channel call. Either way, the finally block still reverts the assert.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateDocument(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity, UpdateDocumentInput documentInput) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (PerceptiveContentIntegrationServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkPerceptiveContentIntegrationServiceChannelFactory(this.binding)) {
                    factory.CreateChannel().UpdateDocument(sessionId, integrationSiteIdentity, documentInput);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Passes the search input to the service and returns its output object unchanged. Any
        /// filtering is done remotely.
        /// </summary>
        [SecuritySafeCritical]
        public FindDocumentsOutput FindDocuments(string sessionId, IntegrationSiteIdentity2 siteId, FindDocumentsInput findDocumentsInput) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (PerceptiveContentIntegrationServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkPerceptiveContentIntegrationServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().FindDocuments(sessionId, siteId, findDocumentsInput);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Like UpdateDocument, this has no return value, and the only sign of failure is an
        /// exception from factory creation or the remote call.
        /// </summary>
        [SecuritySafeCritical]
        public void CheckinDocument(string sessionId, IntegrationSiteIdentity2 siteID, CheckinDocumentInput checkinDocumentInput) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (PerceptiveContentIntegrationServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkPerceptiveContentIntegrationServiceChannelFactory(this.binding)) {
                    factory.CreateChannel().CheckinDocument(sessionId, siteID, checkinDocumentInput);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the viewer URL settings for the site as the remote call delivers them. No URL is
        /// built here.
        /// </summary>
        [SecuritySafeCritical]
        public DocumentViewerUrlSettings GetDocumentViewerUrlSettings(string sessionId, IntegrationSiteIdentity2 siteIdentity) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (PerceptiveContentIntegrationServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkPerceptiveContentIntegrationServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().GetDocumentViewerUrlSettings(sessionId, siteIdentity);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Forwards the document id and the suspend flag and returns the remote delete result
        /// without examining it.
        /// </summary>
        [SecuritySafeCritical]
        public DeleteDocumentResult DeleteDocument(string sessionId, IntegrationSiteIdentity2 siteId, string documentId, bool suspendJobOnError) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (PerceptiveContentIntegrationServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkPerceptiveContentIntegrationServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().DeleteDocument(sessionId, siteId, documentId, suspendJobOnError);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }
    }
}
