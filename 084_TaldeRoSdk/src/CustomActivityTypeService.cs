/*
 * Gives SDK callers local methods that each forward one call to a remote
 * ICustomActivityTypeService over WCF. These cover adding a service group, listing, fetching,
 * deleting and executing custom services, and reading their associations. Each method asserts an
 * unrestricted permission set, builds a channel factory from the binding given at construction,
 * opens a channel and passes its arguments through unchanged. It then returns the service's
 * result, disposes the factory and reverts the assertion. The binding is the only shared state, so
 * calls are independent apart from the identity objects that link them.
 */
namespace TaldeRo.Sdk
{
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Activities;
    using Agility.Sdk.Model.Client;
    using Agility.Sdk.Model.Factories;
    using System.Security;
    using System.Security.Permissions;
    using System.ServiceModel.Channels;
    
    
    /// <summary>
    /// Keeps no channel between calls: every method creates and disposes its own factory through
    /// CreateSdkCustomActivityTypeServiceChannelFactory.
    /// </summary>
    public class CustomActivityTypeService
    {
        
        /// <summary>
        /// Assigned only in the binding constructor. It stays null under the parameterless one and
        /// is passed unchanged to every factory creation.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Leaves binding null, so every call on this instance hands null to the factory helper.
        /// </summary>
        public CustomActivityTypeService()
        {
            // This call ensures that security protocol is explicitly set as TLS1.2 for the SDK consumers.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
        }
        
        /// <summary>
        /// Keeps the binding by reference for use by every later call on this instance.
        /// </summary>
        public CustomActivityTypeService(Binding binding)
        {
            // This call ensures that security protocol is explicitly set as TLS1.2 for the SDK consumers.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        //
        // Generated CustomActivityType services class code
        //
        
        //
        // SdkCustomActivityTypeServiceProxy methods
        //
        
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Activities.CustomServiceGroup AddCustomServiceGroup(string sessionId, Agility.Sdk.Model.Activities.CustomServiceGroup customServiceGroup)
        {
            // Returns the CustomServiceGroup the service sends back rather than the argument, so
            // any values the server sets appear only in the result. There is no catch clause, so
            // server faults reach the caller unchanged while the finally block still reverts the
            // assertion.
            try
            {
                // Covers every code-access permission the channel and network work below might
                // demand, so such demands stop their stack walk at this frame once the set is
                // asserted.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICustomActivityTypeService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCustomActivityTypeServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICustomActivityTypeService customActivityTypeService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return customActivityTypeService.AddCustomServiceGroup(sessionId, customServiceGroup);
                }
            }
            finally
            {
                // Reverts after the factory has been disposed at the end of the using block, on
                // both normal and exceptional exits.
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// The filter is forwarded untouched, so whatever narrowing it expresses is applied on the
        /// server. The result holds summaries rather than full CustomService objects, and
        /// GetCustomService is the call for a single full item.
        /// </summary>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Activities.CustomServiceSummaryCollection GetCustomServices(string sessionId, Agility.Sdk.Model.Activities.CustomServiceFilter customServiceFilter)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICustomActivityTypeService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCustomActivityTypeServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICustomActivityTypeService customActivityTypeService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return customActivityTypeService.GetCustomServices(sessionId, customServiceFilter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// Returns nothing, so a normal return is the only sign that the deletion was accepted, and
        /// failures arrive only as exceptions. The identity has the same type that the get, execute
        /// and association methods take.
        /// </summary>
        [
        SecuritySafeCritical]
        public void DeleteCustomService(string sessionId, Agility.Sdk.Model.Activities.CustomServiceIdentity customServiceIdentity)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICustomActivityTypeService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCustomActivityTypeServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICustomActivityTypeService customActivityTypeService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    customActivityTypeService.DeleteCustomService(sessionId, customServiceIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// Returns the full CustomService for one identity, in contrast to the summaries that
        /// GetCustomServices lists.
        /// </summary>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Activities.CustomService GetCustomService(string sessionId, Agility.Sdk.Model.Activities.CustomServiceIdentity customServiceIdentity)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICustomActivityTypeService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCustomActivityTypeServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICustomActivityTypeService customActivityTypeService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return customActivityTypeService.GetCustomService(sessionId, customServiceIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// Sends the identity and the input collection as separate arguments. ExecuteCustomService2
        /// returns the same output collection type but takes a single execution data object
        /// instead.
        /// </summary>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Activities.CustomServiceOutputCollection ExecuteCustomService(string sessionId, Agility.Sdk.Model.Activities.CustomServiceIdentity customServiceIdentity, Agility.Sdk.Model.Activities.CustomServiceInputCollection inputs)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICustomActivityTypeService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCustomActivityTypeServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    // The return expression is evaluated before the using block ends, so the
                    // factory is disposed only after the execution result has been obtained.
                    Agility.Sdk.Model.Interfaces.Services.ICustomActivityTypeService customActivityTypeService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return customActivityTypeService.ExecuteCustomService(sessionId, customServiceIdentity, inputs);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// Takes everything in one CustomServiceExecutionData object with no separate identity
        /// argument, and returns the output collection exactly as the service sent it.
        /// </summary>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Activities.CustomServiceOutputCollection ExecuteCustomService2(string sessionId, Agility.Sdk.Model.Activities.CustomServiceExecutionData customServiceExecutionData)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICustomActivityTypeService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCustomActivityTypeServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICustomActivityTypeService customActivityTypeService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return customActivityTypeService.ExecuteCustomService2(sessionId, customServiceExecutionData);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// Keyed by the same CustomServiceIdentity as GetCustomService and DeleteCustomService. The
        /// associations object is returned without any local processing.
        /// </summary>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Activities.CustomServiceAssociations GetCustomServiceAssociations(string sessionId, Agility.Sdk.Model.Activities.CustomServiceIdentity customServiceIdentity)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICustomActivityTypeService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCustomActivityTypeServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICustomActivityTypeService customActivityTypeService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return customActivityTypeService.GetCustomServiceAssociations(sessionId, customServiceIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
    }
}
