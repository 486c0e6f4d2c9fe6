using Agility.Sdk.Model;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Roles;
using DalsaTix.Common.Utilities;
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;
using Agility.Sdk.Model.Interfaces.Services;

namespace TaldeRo.Sdk
{
    /// <summary>
    ///     Wrapper class for DynamicResourceService
    /// </summary>
    public class DynamicResourceService
    {
        /// <summary>
        /// Stays null unless supplied through the binding constructor; it is forwarded to each
        /// channel factory.
        /// </summary>
        private Binding binding;

        /// <summary>
        ///     Initializes a new instance of the <see cref="DynamicResourceService" /> class.
        /// </summary>
        public DynamicResourceService()
        {
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DynamicResourceService" /> class.
        /// </summary>
        /// <param name="binding">The binding.</param>
        public DynamicResourceService(Binding binding)
        {
            // The security protocol is set before any resource operation can open a channel.
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        /// <summary>
        ///     Adds the resource.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="existingDynamicResourceXml">The existing dynamic resource XML.</param>
        [SecuritySafeCritical]
        public string AddResource(string sessionId, ResourceIdentity resourceIdentity, string existingDynamicResourceXml)
        {
            try
            {
                // The assert is confined to this call and reverted in the finally whatever the
                // outcome.
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkDynamicResourceServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    // The existing XML is passed in and the server's returned string is handed
                    // back; this wrapper keeps no copy of either.
                    return service.AddResource(sessionId, resourceIdentity, existingDynamicResourceXml);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Deletes the resource.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="existingDynamicResourceXml">The existing dynamic resource XML.</param>
        [SecuritySafeCritical]
        public DynamicResourceInfo DeleteResource(string sessionId, ResourceIdentity resourceIdentity, string existingDynamicResourceXml)
        {
            try
            {
                // The same per-call factory and assert pattern, so delete calls share no state
                // with adds.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkDynamicResourceServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.DeleteResource(sessionId, resourceIdentity, existingDynamicResourceXml);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Deletes the resources.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentityCollection">The resource identity collection.</param>
        /// <param name="existingDynamicXml">The existing dynamic XML.</param>
        [SecuritySafeCritical]
        public DynamicResourceInfo DeleteResources(string sessionId, ResourceIdentityCollection
            resourceIdentityCollection, string existingDynamicXml)
        {
            try
            {
                // Multiple identities go out in a single call rather than one call per resource.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkDynamicResourceServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.DeleteResources(sessionId, resourceIdentityCollection, existingDynamicXml);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Adds the resources.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentityCollection">The resource identity collection.</param>
        /// <param name="existingDynamicResourceXml">The existing dynamic resource XML.</param>
        [SecuritySafeCritical]
        public string AddResources(string sessionId, ResourceIdentityCollection resourceIdentityCollection, string existingDynamicResourceXml)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkDynamicResourceServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.AddResources(sessionId, resourceIdentityCollection, existingDynamicResourceXml);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Gets the number of resources.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dynamicXml">The dynamic XML.</param>
        [SecuritySafeCritical]
        public int GetNumberOfResources(string sessionId, string dynamicXml)
        {
            try
            {
                // The count is computed by the service from the XML passed in; this wrapper does
                // no parsing.
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkDynamicResourceServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.GetNumberOfResources(sessionId, dynamicXml);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Adds the resources using job role.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="roleIdentity">The role identity.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="existingDynamicXml">The existing dynamic XML.</param>
        [SecuritySafeCritical]
        public string AddResourcesUsingJobRole(string sessionId, RoleIdentity roleIdentity, JobIdentity jobIdentity, string existingDynamicXml)
        {
            try
            {
                // The role and job identities are forwarded as given; the returned string comes
                // from the server.
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkDynamicResourceServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.AddResourcesUsingJobRole(sessionId, roleIdentity, jobIdentity, existingDynamicXml);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
    }
}
