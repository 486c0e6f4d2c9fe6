/*
 * Client-side wrapper that forwards each call to a remote integration service contract over WCF.
 * Every public method follows the same sequence: assert an unrestricted permission set on its own
 * stack frame, build a channel factory from the stored binding through SdkServicesCommunicator,
 * open a channel, make one remote call and return its result unchanged, then dispose the factory
 * and revert the assert. The only shared state is the binding chosen at construction. No results,
 * channels or factories are kept between calls, so an instance holds no open connection.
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
    public class DynamicsAxIntegrationService
    {
        /// <summary>
        /// Binding handed to every channel factory this instance creates. It stays null when the
        /// parameterless constructor is used and is passed along as null in that case.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Calls WcfUtilities.SetSecurityProtocol before any method can run, so it has taken effect
        /// by the time the first channel factory is created.
        /// </summary>
        public DynamicsAxIntegrationService()
        {
            WcfUtilities.SetSecurityProtocol();
        }

        public DynamicsAxIntegrationService(Binding binding)
        {
            WcfUtilities.SetSecurityProtocol();
            // Set once here and never reassigned, so every call made through this instance uses
            // the same binding.
            this.binding = binding;
        }

        [SecuritySafeCritical]
        public DaxEntity EstablishConnectionToSiteAndService(string sessionId, IntegrationSite site, DaxEntity entity)
        {
            // Asserting an unrestricted set on this frame makes permission demands raised while
            // building the factory and making the call stop their stack walk here, without
            // checking callers further up. Only one assert can be active per frame, which is why
            // each method makes its own.
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                // A new factory per call keeps nothing open between calls. The return value is
                // computed before the using block disposes the factory, and that disposal still
                // runs under the assert.
                using (var service = SdkServicesCommunicator.CreateSdkDynamicsAxIntegrationServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.EstablishConnectionToSiteAndService(sessionId, site, entity);
                }
            }
            finally
            {
                // Runs after success and after any exception from factory creation, channel
                // creation or the remote call, so the assert never outlives this method.
                // Exceptions are not caught and reach the caller.
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public DaxAttributeCollection RetrieveComplexTypeElements(string sessionId, IntegrationSite site, DaxEntity entity)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkDynamicsAxIntegrationServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.RetrieveComplexTypeElements(sessionId, site, entity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public DaxEntityCollection UpdateAllEntities(string sessionId, IntegrationSite site, DaxEntityCollection entities)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkDynamicsAxIntegrationServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.UpdateAllEntities(sessionId, site, entities);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public bool ConnectToSite(string sessionId, IntegrationSite site)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkDynamicsAxIntegrationServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.ConnectToSite(sessionId, site);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Unlike the other methods, this one takes no session id. The three optional strings
        /// default to null and are forwarded as given, so a caller can raise an event with only the
        /// instance, action, table and record details.
        /// </summary>
        [SecuritySafeCritical]
        public bool RaiseDaxEvent(string daxInstanceName, string actionType, string tableName, int tableId, long recordId, string originalRecord = null, string updatedRecord = null, string fieldsChanged = null)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkDynamicsAxIntegrationServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.RaiseDaxEvent(daxInstanceName, actionType, tableName, tableId, recordId, originalRecord, updatedRecord, fieldsChanged);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public DaxNodeResults ProcessDaxNode(string sessionId, DynamicsAxAction daxAction)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkDynamicsAxIntegrationServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.ProcessDaxNode(sessionId, daxAction);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
    }
}
