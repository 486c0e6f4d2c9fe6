/*
 * Client-side wrapper over three variants of one remote attachment call. Each makes a single call
 * through a channel factory created from the stored binding for that call alone. Every method
 * asserts unrestricted permissions, forwards its arguments unchanged, returns the remote result,
 * then disposes the factory and reverts the assert in a finally block.
 */
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Integration.Exchange;
using DalsaTix.Common.Utilities;
using System.ServiceModel.Channels;
using System.Security;
using System.Security.Permissions;
using Agility.Sdk.Model.Interfaces.Services;

namespace TaldeRo.Sdk
{
    public class ExchangeIntegrationService
    {
        /// <summary>
        /// The only state kept between calls. It is null when the parameterless constructor was
        /// used.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// WcfUtilities.SetSecurityProtocol has run by the time any method creates a factory,
        /// because both constructors call it first.
        /// </summary>
        public ExchangeIntegrationService()
        {
            WcfUtilities.SetSecurityProtocol();
        }

        public ExchangeIntegrationService(Binding binding)
        {
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        [SecuritySafeCritical]
        public StringCollection GetEmailAttachments(string sessionId, string emailUniqueId, string targetLocation, string integrationSiteId)
        {
            // Only one assert can be active per frame, so each method asserts for itself.
            // RevertAssert in the finally block ends it whether or not the call throws.
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkExchangeIntegrationServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.GetEmailAttachments(sessionId, emailUniqueId, targetLocation, integrationSiteId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Same as GetEmailAttachments plus a siteName, which is forwarded unchanged.
        /// </summary>
        [SecuritySafeCritical]
        public StringCollection GetEmailAttachments2(string sessionId, string emailUniqueId, string targetLocation, string integrationSiteId, string siteName)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkExchangeIntegrationServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.GetEmailAttachments2(sessionId, emailUniqueId, targetLocation, integrationSiteId, siteName);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Bundles the inputs into a GetAttachmentsInput and returns a GetAttachmentsOutput instead
        /// of a StringCollection.
        /// </summary>
        [SecuritySafeCritical]
        public GetAttachmentsOutput GetEmailAttachments3(string sessionId, GetAttachmentsInput getAttachmentsInput)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkExchangeIntegrationServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.GetEmailAttachments3(sessionId, getAttachmentsInput);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
    }
}
