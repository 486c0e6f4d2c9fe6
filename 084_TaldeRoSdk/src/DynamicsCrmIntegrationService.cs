/*
 * Client-side wrapper whose methods each make one call to a remote integration service contract,
 * through a channel factory built per call from the binding chosen at construction. Each method
 * asserts unrestricted permissions, creates the factory through SdkServicesCommunicator, opens a
 * channel, forwards its arguments unchanged and returns the remote result. After that the factory
 * is disposed and the assert reverted in a finally block. Nothing but the binding is kept between
 * calls, so methods can be called in any order on one instance.
 */
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Integration;
using DalsaTix.Common.Utilities;
using System.ServiceModel.Channels;
using System.Security;
using System.Security.Permissions;
using Agility.Sdk.Model.Interfaces.Services;

namespace TaldeRo.Sdk
{
    public class DynamicsCrmIntegrationService
    {
        /// <summary>
        /// Shared by every method as the argument to factory creation. It is null when the
        /// parameterless constructor was used.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// WcfUtilities.SetSecurityProtocol runs in both constructors, so it has always been called
        /// before any channel factory is created through this instance.
        /// </summary>
        public DynamicsCrmIntegrationService()
        {
            WcfUtilities.SetSecurityProtocol();
        }

        [SecuritySafeCritical]
        public DynamicsCrmIntegrationService(Binding binding)
        {
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        /// <summary>
        /// Returns the string produced by the remote call as is. No parsing or checking happens on
        /// this side.
        /// </summary>
        [SecuritySafeCritical]
        public string ProcessCrmNode(string sessionId, CrmAction crmAction)
        {
            // The assert covers everything up to the finally block, including factory creation and
            // disposal. Demands made there stop their stack walk at this frame instead of reaching
            // the caller's permissions.
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                // The factory lives for this single call only. The remote result is evaluated
                // before disposal, then disposal runs, then the finally block reverts the assert.
                using (var service = SdkServicesCommunicator.CreateSdkDynamicsCrmIntegrationServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.ProcessCrmNode(sessionId, crmAction);
                }
            }
            finally
            {
                // Reverting in finally removes the assert even when the remote call throws. The
                // exception itself is not caught and propagates to the caller.
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// GetCrmEntities and GetCrmEntityAttributes both take a CrmBusinessUnit alongside the
        /// integration site. This method returns a CrmBusinessUnitCollection, and every argument
        /// here is forwarded unchanged.
        /// </summary>
        [SecuritySafeCritical]
        public CrmBusinessUnitCollection GetCrmBusinessUnits(string sessionId, IntegrationSite integrationSite)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkDynamicsCrmIntegrationServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.GetCrmBusinessUnits(sessionId, integrationSite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public CrmEntityCollection GetCrmEntities(string sessionId, IntegrationSite integrationSite, CrmBusinessUnit businessUnit)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkDynamicsCrmIntegrationServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.GetCrmEntities(sessionId, integrationSite, businessUnit);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// entityName is passed through without any local check, so empty or null names reach the
        /// remote service as they are.
        /// </summary>
        [SecuritySafeCritical]
        public CrmAttributeCollection GetCrmEntityAttributes(string sessionId, IntegrationSite integrationSite, CrmBusinessUnit businessUnit, string entityName)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkDynamicsCrmIntegrationServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.GetCrmEntityAttributes(sessionId, integrationSite, businessUnit, entityName);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// repositoryFolder and getChildren are forwarded unchanged. Any meaning of a null folder
        /// or of the flag is decided by the remote service, not here.
        /// </summary>
        [SecuritySafeCritical]
        public IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(string sessionId, IntegrationSite integrationSite, IntegrationRepositoryFolder repositoryFolder, bool getChildren)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkDynamicsCrmIntegrationServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.GetIntegrationRepositoryFolders(sessionId, integrationSite, repositoryFolder, getChildren);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes the same CrmAction type as ProcessCrmNode, but returns an
        /// IntegrationVariableCollection instead of a string.
        /// </summary>
        [SecuritySafeCritical]
        public IntegrationVariableCollection GetCrmRecord(string sessionId, CrmAction crmAction)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkDynamicsCrmIntegrationServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.GetCrmRecord(sessionId, crmAction);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Same call pattern as GetCrmBusinessUnits: only the session id and integration site are
        /// sent, and the collection comes back unchanged.
        /// </summary>
        [SecuritySafeCritical]
        public CrmOrganisationCollection GetCrmOrganisations(string sessionId, IntegrationSite integrationSite)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkDynamicsCrmIntegrationServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.GetCrmOrganisations(sessionId, integrationSite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
    }
}
