/*
 * Forwards dynamic-resource requests from the SDK web service to the core dynamic resource
 * service. Each public method follows the same path: null-check the key argument, open a fresh
 * core channel, translate SDK identities into core model types, call the matching core operation,
 * and translate any result back into an SDK type. No state is kept between calls, since each
 * method builds and disposes its own channel factory. Failures raised inside the try blocks are
 * rethrown through ExceptionHandler.ProcessExceptionAsFault with the flag set to true.
 */
using System;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using SDKDynamicResourceService = Agility.Sdk.Model.Interfaces.Services.IDynamicResourceService;
using DalsaTix.Core.Model.Factories;
using CoreDynamicResourceService = DalsaTix.Core.Model.Interfaces.Services.IDynamicResourceService;
using SdkResourceIdentityCollection = Agility.Sdk.Model.Resources.ResourceIdentityCollection;
using SdkResourceIdentity = Agility.Sdk.Model.Resources.ResourceIdentity;
using CoreCommunicator = DalsaTix.Core.Model.CoreServicesCommunicator;
using CoreResourceIdentityCollection = DalsaTix.Core.Model.Resources.ResourceIdentityCollection;
using Agility.Sdk.Model.Roles;
using Agility.Sdk.Model.Jobs;
using CoreDynamicResourceInfo = DalsaTix.Core.Model.Resources.DynamicResourceInfo;
using SdkDynamicResourceInfo = Agility.Sdk.Model.Resources.DynamicResourceInfo;


namespace Agility.Sdk.Services
{
    /// <summary>
    /// Allowed lets this WCF service run whether or not the host has ASP.NET compatibility mode
    /// turned on.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class DynamicResourceService : DefaultSdkServiceBehavior, SDKDynamicResourceService
    {
        public string AddResource(string sessionId, SdkResourceIdentity resourceIdentity, string existingDynamicResourceXml)
        {
            // Validation sits before the try block, so a null identity comes out as the
            // validator's own exception and is not passed through ExceptionHandler.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            try
            {
                // A new factory is created on every call, and the using block disposes it whether
                // the core call returns or throws.
                using (CoreServiceChannelFactory<CoreDynamicResourceService> channelFactory = CoreCommunicator.CreateCoreDynamicResourceServiceChannelFactory())
                {
                    CoreDynamicResourceService channel = channelFactory.CreateChannel();

                    // The core contract only accepts core model types, so the SDK identity must be
                    // translated before the call.
                    DalsaTix.Core.Model.Resources.ResourceIdentity resIdentity = resourceIdentity.ConvertToCoreModel();

                    // The string from the core service is handed back unchanged, with no SDK-side
                    // conversion.
                    return channel.AddGenericResource(sessionId, resIdentity, existingDynamicResourceXml);
                }
            }
            catch (Exception exception)
            {
                // Any exception from factory creation, conversion or the core call is replaced by
                // whatever ProcessExceptionAsFault returns, and that is what is thrown.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public SdkDynamicResourceInfo DeleteResource(string sessionId, SdkResourceIdentity resourceIdentity, string existingDynamicResourceXml)
        {
            // Built before the call so that a null core result still yields an empty, non-null
            // info object instead of null.
            SdkDynamicResourceInfo resourceXmlInfo = new SdkDynamicResourceInfo();
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            try
            {
                using (CoreServiceChannelFactory<CoreDynamicResourceService> channelFactory = CoreCommunicator.CreateCoreDynamicResourceServiceChannelFactory())
                {
                    CoreDynamicResourceService channel = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Resources.ResourceIdentity resIdentity = resourceIdentity.ConvertToCoreModel();

                    CoreDynamicResourceInfo info = channel.DeleteGenericResource(sessionId, resIdentity, existingDynamicResourceXml);

                    // When core returns null, the conversion is skipped and the caller receives
                    // the empty object created above.
                    if (info != null)
                    {
                        resourceXmlInfo.ConvertFromCoreModel(info);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return resourceXmlInfo;
        }

        public SdkDynamicResourceInfo DeleteResources(string sessionId, SdkResourceIdentityCollection resourceIdentityCollection, string existingDynamicXml)
        {
            SdkDynamicResourceInfo resourceXmlInfo = new SdkDynamicResourceInfo();
            // Only the collection reference is checked; its individual entries are not inspected
            // here.
            ArgumentValidator.ValidateForNotNull("resourceIdentityCollection", resourceIdentityCollection);

            try
            {
                using (CoreServiceChannelFactory<CoreDynamicResourceService> channelFactory = CoreCommunicator.CreateCoreDynamicResourceServiceChannelFactory())
                {
                    CoreDynamicResourceService channel = channelFactory.CreateChannel();

                    CoreResourceIdentityCollection resIdentityCollection = new CoreResourceIdentityCollection();
                    // The conversion fills the empty core collection that is passed in rather than
                    // returning a new one, so the collection must be created first.
                    resourceIdentityCollection.ConvertCollectionToCoreModel(resIdentityCollection);

                    // The core call receives the whole collection at once rather than one call per
                    // identity.
                    CoreDynamicResourceInfo info = channel.DeleteResources(sessionId, resIdentityCollection, existingDynamicXml);

                    if (info != null)
                    {
                        resourceXmlInfo.ConvertFromCoreModel(info);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return resourceXmlInfo;
        }

        /// <summary>
        /// Returns the core service's string result as is; unlike the delete methods, this method
        /// does not wrap the result in an info object.
        /// </summary>
        public string AddResources(string sessionId, SdkResourceIdentityCollection resourceIdentityCollection, string existingDynamicResourceXml)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentityCollection", resourceIdentityCollection);

            try
            {
                using (CoreServiceChannelFactory<CoreDynamicResourceService> channelFactory = CoreCommunicator.CreateCoreDynamicResourceServiceChannelFactory())
                {
                    CoreDynamicResourceService channel = channelFactory.CreateChannel();

                    CoreResourceIdentityCollection resIdentityCollection = new CoreResourceIdentityCollection();
                    resourceIdentityCollection.ConvertCollectionToCoreModel(resIdentityCollection);

                    return channel.AddResources(sessionId, resIdentityCollection, existingDynamicResourceXml);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }
       
        public int GetNumberOfResources(string sessionId, string dynamicXml)
        {
            // Only dynamicXml is checked; sessionId is passed to core without any check.
            ArgumentValidator.ValidateForNotNull("dynamicXml", dynamicXml);

            try
            {
                using (CoreServiceChannelFactory<CoreDynamicResourceService> channelFactory = CoreCommunicator.CreateCoreDynamicResourceServiceChannelFactory())
                {
                    CoreDynamicResourceService channel = channelFactory.CreateChannel();

                    return channel.GetNumberOfResources(sessionId, dynamicXml);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public string AddResourcesUsingJobRole(string sessionId, RoleIdentity roleIdentity, JobIdentity jobIdentity, string existingDynamicXml)
         {
            // Both identities are checked before the try block, so a null in either one escapes as
            // the validator's exception rather than as a processed fault.
            ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            try
            {
                using (CoreServiceChannelFactory<CoreDynamicResourceService> channelFactory = CoreCommunicator.CreateCoreDynamicResourceServiceChannelFactory())
                {
                    CoreDynamicResourceService channel = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Roles.RoleIdentity roleId  = roleIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Jobs.JobIdentity   jobId   = jobIdentity.ConvertToCoreModel();

                    // Whatever count the conversion produced, the core call always receives an
                    // EmbeddedProcessCount of zero.
                    jobId.EmbeddedProcessCount = (short) 0;
                     
                    return channel.AddResourcesUsingJobRole(sessionId, roleId, jobId, existingDynamicXml);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }


    }
}
