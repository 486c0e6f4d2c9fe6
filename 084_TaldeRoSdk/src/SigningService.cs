/*
 * Client for a remote signing contract, built the same way as the integration client. Each public
 * method asserts an unrestricted permission set and creates a signing-service channel factory from
 * the binding fixed at construction. It then forwards its arguments to the same-named contract
 * operation on a new channel, disposes the factory and reverts the assert in a finally block.
 * Nothing is reused between calls, and the binding is the only stored state.
 */
using System.Security;
using System.Security.Permissions;

using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Integration.Garrotix;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common.Utilities;

using SigningServiceFactoryContract = Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ISigningService>;

namespace TaldeRo.Sdk {
    public class SigningService {
        /// <summary>
        /// Null after the parameterless constructor, and in that case null is passed to
        /// CreateSdkSigningServiceChannelFactory on every call.
        /// </summary>
        private System.ServiceModel.Channels.Binding binding;

        /// <summary>
        /// Runs SetSecurityProtocol before any factory can be created and leaves the binding null.
        /// </summary>
        public SigningService() {
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// Runs the same SetSecurityProtocol step and keeps the supplied binding unchecked for all
        /// later calls.
        /// </summary>
        public SigningService(System.ServiceModel.Channels.Binding binding) {
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        /// <summary>
        /// Returns the template identities for the site. Each of them can be passed to
        /// GetSignDocTemplate or GetSignDocTemplate2 as its templateIdentity argument, because the
        /// types match.
        /// </summary>
        [SecuritySafeCritical]
        public SignDocTemplateIdentityCollection GetSignDocTemplates(string sessionId, IntegrationSiteIdentity2 signDocSite) {
            try {
                // Asserting before the factory is built lets both factory creation and the remote
                // call run without permission demands reaching into callers' frames.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // The factory is disposed after the call returns or throws. The return expression
                // is evaluated first, so the result is already in hand when disposal runs.
                using (SigningServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkSigningServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().GetSignDocTemplates(sessionId, signDocSite);
                }
            } finally {
                // Reverts the assert on every exit path, whether the call returns or throws.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Takes the same arguments as GetSignDocTemplate2 and differs only in the contract
        /// operation it calls and in the settings type it returns.
        /// </summary>
        [SecuritySafeCritical]
        public SignDocTemplateSettings GetSignDocTemplate(string sessionId, IntegrationSiteIdentity2 signDocSite, SignDocTemplateIdentity templateIdentity) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SigningServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkSigningServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().GetSignDocTemplate(sessionId, signDocSite, templateIdentity);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public SignDocTemplateSettings2 GetSignDocTemplate2(string sessionId, IntegrationSiteIdentity2 signDocSite, SignDocTemplateIdentity templateIdentity) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SigningServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkSigningServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().GetSignDocTemplate2(sessionId, signDocSite, templateIdentity);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Looks up a template by its name string rather than by an identity object, and returns
        /// the first settings type.
        /// </summary>
        [SecuritySafeCritical]
        public GeneratedDocumentTemplateSettings GetGeneratedDocumentTemplate(string sessionId, IntegrationSiteIdentity2 signDocSite, string documentTemplateName) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SigningServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkSigningServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().GetGeneratedDocumentTemplate(sessionId, signDocSite, documentTemplateName);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Takes the same name-based arguments as GetGeneratedDocumentTemplate but calls the second
        /// operation, which returns GeneratedDocumentTemplateSettings2.
        /// </summary>
        [SecuritySafeCritical]
        public GeneratedDocumentTemplateSettings2 GetGeneratedDocumentTemplate2(string sessionId, IntegrationSiteIdentity2 signDocSite, string documentTemplateName) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SigningServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkSigningServiceChannelFactory(this.binding)) {
                    return factory.CreateChannel().GetGeneratedDocumentTemplate2(sessionId, signDocSite, documentTemplateName);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Takes IntegrationSiteDetails instead of the IntegrationSiteIdentity2 used by every other
        /// method here. It returns nothing, so a failure appears only as an exception.
        /// </summary>
        [SecuritySafeCritical]
        public void DeleteSigningPackage(string sessionId, IntegrationSiteDetails signDocSite, string packageId) {
            try {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SigningServiceFactoryContract factory = SdkServicesCommunicator.CreateSdkSigningServiceChannelFactory(this.binding)) {
                    factory.CreateChannel().DeleteSigningPackage(sessionId, signDocSite, packageId);
                }
            } finally {
                PermissionSet.RevertAssert();
            }
        }
    }
}
