/*
 * Exposes resource operations as a web-service adapter. Each public method takes SDK model
 * objects, checks its arguments, converts them to core model objects and calls the matching
 * operation on a core resource service channel. It then converts the reply back into SDK model
 * objects. Each call builds its own channel factory inside a using block, so the instance keeps no
 * state and no connection outlives a call. Every exception, including argument failures raised
 * inside the try blocks, is passed to ExceptionHandler.ProcessExceptionAsFault and the fault it
 * returns is thrown. Many methods accept an identity that carries either an Id or a Name, and one
 * method parses an XML error report locally without calling any service.
 */
#define CODE_ANALYSIS

using Agility.Sdk.Model.Resources;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using Agility.Sdk.Model.Processes;
using System;
using System.Collections.Generic;
using System.Globalization;
using Coll = DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Resources.ResourceSummary>;
using CoreApi = DalsaTix.Core.Model.Interfaces.Services.IResourceService;
using SDK = Agility.Sdk.Model.Interfaces.Services;
using SdkCategory = Agility.Sdk.Model.Categories;
using SDKTimePeriod = Agility.Sdk.Model.TimePeriod;
using CoreTimePeriod = DalsaTix.Core.Model.TimePeriod;
using SdkLdapSynchronizationSettings = Agility.Sdk.Model.Resources.LdapSynchronizationSettings;
using SdkLdapSynchronizationResults = Agility.Sdk.Model.Resources.LdapSynchronizationResult;
using CoreLdapSynchronizationResults = DalsaTix.Core.Model.ActiveDirectory.ActiveDirectorySynchronizationResult;
using SdkLdapSynchronizationData = Agility.Sdk.Model.Resources.LdapSynchronizationData;
using CoreLdapSynchronizationData = DalsaTix.Core.Model.ActiveDirectory.LdapErrorData;
using SdkLdapSynchonizationErrors = Agility.Sdk.Model.Resources.LdapSynchonizationErrors;
using CorLdapSynchonizationErrors = DalsaTix.Core.Model.ActiveDirectory.LdapErrorProcessingResult;
using SdkLdapResourceCollection = Agility.Sdk.Model.Resources.LdapResourceCollection;
using SdkLdapResource = Agility.Sdk.Model.Resources.LdapResource;
using System.Xml;
using DalsaTix.Integration.Common.Xml;
using Agility.Common;
using Agility.Sdk.Model.Activities;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// SDK web service adaptor operations for Resources
    /// </summary>
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    public class ResourceService : DefaultSdkServiceBehavior, SDK.IResourceService
    {
        #region IResourceService Members
        /// <summary>
        /// Gets the resource name based on the identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>The resource name</returns>
        public string GetResourceName(string sessionId, ResourceIdentity resourceIdentity)
        {
            // Starts as an empty string but is never returned that way by accident: either the
            // core reply replaces it or an exception leaves the method before the return.
            string resourceName = string.Empty;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceId = null;

            try
            {
                // Both checks sit inside the try block, so a null identity or an empty Id reaches
                // the caller as a processed fault rather than as a raw argument exception. Unlike
                // most methods in this class, a Name alone is not enough here; the Id must be
                // non-empty.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", resourceIdentity.Id);

                // A fresh channel factory is built for this single call and disposed when the
                // using block ends, even if the core call throws, so no channel is shared between
                // requests or kept on the service instance.
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // The SDK identity is converted inside the using block because the core
                    // service accepts only core model types; the conversion result is what the
                    // core lookup receives.
                    coreResourceId = resourceIdentity.ConvertToCoreModel();
                    resourceName = proxy.GetResourceName(sessionId, coreResourceId);
                }
            }
            catch (Exception exp)
            {
                // Whatever was thrown, whether a validation failure, a conversion error or a
                // communication failure, is handed to the exception handler, and the fault object
                // it returns is what the caller sees.
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return resourceName;
        }

        /// <summary>
        /// Gets the working category based on the identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>The CategoryIdentity</returns>
        public SdkCategory.CategoryIdentity GetWorkingCategory(string sessionId, ResourceIdentity resourceIdentity)
        {
            // The SDK category is created before the call and filled in place by
            // ConvertFromCoreModel, so the caller receives this instance rather than an object
            // built by the core service.
            SdkCategory.CategoryIdentity category = new SdkCategory.CategoryIdentity();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceId = null;
            try
            {
                // Only null is rejected here; an identity whose Id and Name are both empty is
                // still converted and sent, leaving it to the core service to refuse it.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceId = resourceIdentity.ConvertToCoreModel();
                    // The core service decides which category the resource currently works in;
                    // this adapter adds nothing beyond converting the identity in and the category
                    // out.
                    DalsaTix.Core.Model.Categories.CategoryIdentity workingCategory = proxy.GetWorkingCategory(sessionId, coreResourceId);
                    category.ConvertFromCoreModel(workingCategory);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return category;
        }

        /// <summary>
        /// Filter a list of all resources 
        /// </summary>
        /// <param name="sessionId">processSpaceId</param>
        /// <param name="resourceFilter">Filters Resources</param>
        /// <param name="resourceIconSettings">Indicates whether to collect resource icons and whether to encode icon content in Base64</param>
        /// <returns>Summary data for resource list </returns>
        public ResourceSummaryCollection GetResources(string sessionId, ResourceFilter resourceFilter, ResourceIconSettings resourceIconSettings)
        {
            // The returned collection exists from the start, so a successful call always hands
            // back a non-null collection filled by the conversion below.
            ResourceSummaryCollection resources = new ResourceSummaryCollection();
            DalsaTix.Core.Model.Resources.ResourceFilter coreFilter = null;
            DalsaTix.Core.Model.Resources.ResourceIconSettings coreResourceIconSettings = null;
            try
            {
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // The filter is optional: when the caller passes none, the core filter stays
                    // null and null is what the core service receives, rather than an empty
                    // filter.
                    if (resourceFilter != null)
                    {
                        coreFilter = resourceFilter.ConvertToCoreModel();
                    }

                    // Icon settings follow the same rule as the filter; a null argument reaches
                    // the core service as null, leaving icon collection to the core default.
                    if (resourceIconSettings != null)
                    {
                        coreResourceIconSettings = resourceIconSettings.ConvertToCoreModel();
                    }

                    // The final integer argument is fixed at zero through default(int), so SDK
                    // callers cannot influence it. The reply is typed through the Coll alias, a
                    // base collection of core resource summaries.
                    Coll resourceSummaries = proxy.GetResources(sessionId, coreFilter, coreResourceIconSettings, default(int));

                    // Conversion fills the SDK collection created at the top of the method; that
                    // same object is what the method returns.
                    resources.ConvertFromCoreModel(resourceSummaries);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return resources;
        }

        /// <summary>
        /// Filter a list of all resources.
        /// </summary>
        /// <param name="sessionId">Agility Sid</param>
        /// <param name="resourceFilter">Filters resources</param>
        /// <param name="resourceIconSettings">Indicates whether to collect resource icons and whether to encode icon content in Base64</param>
        /// <param name="pageIndex">0-based page index to return</param>
        /// <param name="initialFetch">if there are more resources to fetch</param>
        /// <returns>The list of Resource Summary</returns>
        public ResourcesResult GetResources3(string sessionId, ResourceFilter2 resourceFilter, ResourceIconSettings resourceIconSettings, int pageIndex, bool initialFetch)
        {
            // Holds the SDK ResourcesResult that is returned; it is filled from the core
            // ResourcesResult once the paged call completes.
            ResourcesResult coreResources = new ResourcesResult();
            DalsaTix.Core.Model.Resources.ResourceFilter coreFilter = null;
            DalsaTix.Core.Model.Resources.ResourceIconSettings coreResourceIconSettings = null;
            try
            {
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // ResourceFilter2 converts to the same core ResourceFilter type that
                    // ResourceFilter produces in GetResources, so both SDK filter shapes reach the
                    // core service in one form.
                    if (resourceFilter != null)
                    {
                        coreFilter = resourceFilter.ConvertToCoreModel();
                    }

                    if (resourceIconSettings != null)
                    {
                        coreResourceIconSettings = resourceIconSettings.ConvertToCoreModel();
                    }

                    // Paging is left entirely to the core GetResources2 operation: pageIndex and
                    // initialFetch are forwarded without any range check here, so a negative page
                    // index reaches the core service exactly as supplied.
                    DalsaTix.Core.Model.Resources.ResourcesResult resourceSummaries = proxy.GetResources2(sessionId, coreFilter, coreResourceIconSettings, pageIndex, initialFetch);

                    // The core result is converted into the SDK object created at the start, so
                    // the caller always receives that instance on success.
                    coreResources.ConvertFromCoreModel(resourceSummaries);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return coreResources;
        }


        /// <summary>
        /// Filter a list of all resources. 
        /// </summary>
        /// <param name="sessionId">Agility Sid</param>
        /// <param name="resourceFilter">filters resources to return</param>
        /// <returns>The list of ResourceIdentity</returns>
        public ResourceIdentity4Collection GetResourceIdentities(string sessionId, ResourceFilter resourceFilter)
        {
            // The SDK result type is ResourceIdentity4Collection, while the core service answers
            // with a plain core ResourceIdentityCollection; conversion bridges the two.
            ResourceIdentity4Collection resources = new ResourceIdentity4Collection();
            
            DalsaTix.Core.Model.Resources.ResourceFilter coreFilter = null;
            try
            {
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // A missing filter is passed on as null rather than replaced by an empty
                    // filter, matching the other unpaged listing methods in this class.
                    if (resourceFilter != null)
                    {
                        coreFilter = resourceFilter.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Resources.ResourceIdentityCollection resourceSummaries = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                    // The core reply is what gets converted; the list of identities returned
                    // depends wholly on the filter the core service applies.
                    resourceSummaries = proxy.GetResourceIdentities(sessionId, coreFilter);
                    resources.ConvertFromCoreModel(resourceSummaries);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return resources;
        }

        /// <summary>
        /// Retrieves all details for a specified worker resource.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>WorkerResource with additional worker specific details</returns>
        public WorkerResource GetWorkerResource(string sessionId, ResourceIdentity resourceIdentity)
        {
            // The SDK worker is constructed first and filled from the core worker record, so a
            // successful call never returns null.
            WorkerResource resource = new WorkerResource();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceId = null;

            try
            {
                // A null identity is rejected, but an identity with neither Id nor Name is passed
                // through to the core service unchecked.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceId = resourceIdentity.ConvertToCoreModel();
                    // The core operation returns the full core worker record, including
                    // worker-specific details that a summary lookup would not carry.
                    DalsaTix.Core.Model.Resources.WorkerResource coreWorkerResource = proxy.GetWorkerResource(sessionId, coreResourceId);                    
                    // Conversion copies the core worker into the SDK WorkerResource shape; fields
                    // the SDK type lacks are not carried across.
                    resource.ConvertFromCoreModel(coreWorkerResource);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return resource;
        }

        /// <summary>
        /// Retrieves all details for a specified worker group resource.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>WorkerGroupResource with additional worker group specific details</returns>
        public WorkerGroupResource GetWorkerGroupResource(string sessionId, ResourceIdentity resourceIdentity)
        {
            // Built empty and filled from the core group record after the call, giving the caller
            // this instance rather than a null on success.
            WorkerGroupResource resource = new WorkerGroupResource();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceId = null;

            try
            {
                // Only null is checked; identity completeness is left to the core service for this
                // lookup.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceId = resourceIdentity.ConvertToCoreModel();
                    // The core group record is fetched by the converted identity and then copied
                    // into the SDK WorkerGroupResource shape.
                    DalsaTix.Core.Model.Resources.WorkerGroupResource coreWorkerGroupResource = proxy.GetWorkerGroupResource(sessionId, coreResourceId);
                    resource.ConvertFromCoreModel(coreWorkerGroupResource);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return resource;
        }
        
        /// <summary>
        /// Fetches the same core worker group record as GetWorkerGroupResource but converts it into
        /// the WorkerGroupResource3 SDK shape, so the two methods differ only in the returned type
        /// and whatever that type's conversion copies.
        /// </summary>
        public WorkerGroupResource3 GetWorkerGroupResource2(string sessionId, ResourceIdentity resourceIdentity)
        {
            WorkerGroupResource3 resource = new WorkerGroupResource3();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceId = null;

            try
            {
                // Same null-only check as GetWorkerGroupResource; an identity with empty Id and
                // Name reaches the core service.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceId = resourceIdentity.ConvertToCoreModel();
                    // This is the same core GetWorkerGroupResource operation that
                    // GetWorkerGroupResource calls; only the SDK conversion target differs.
                    DalsaTix.Core.Model.Resources.WorkerGroupResource coreWorkerGroupResource = proxy.GetWorkerGroupResource(sessionId, coreResourceId);
                    resource.ConvertFromCoreModel(coreWorkerGroupResource);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return resource;
        }

        /// <summary>
        /// Retrieves all workers that are members of a given worker group resource.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resourceIdentity">Worker Group Resource Identity</param>
        /// <returns>ResourceSummaryCollection containing the summary details of all groups members</returns>
        public ResourceSummaryCollection GetGroupResourceMembers(string sessionId, ResourceIdentity resourceIdentity)
        {
            // The returned summary collection is created first and filled from the core member
            // list, so an empty group gives a collection with no entries rather than null.
            ResourceSummaryCollection resources = new ResourceSummaryCollection();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceId = null;

            try
            {
                // The group identity must not be null; whether it names a group at all is decided
                // by the core service.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceId = resourceIdentity.ConvertToCoreModel();
                    // The third argument is fixed at zero through default(int), so this SDK call
                    // always uses that value; GetMembersOfGroup reaches members through a
                    // different core operation with its own flags.
                    DalsaTix.Core.Model.Resources.ResourceSummaryCollection coreResourceSummaryCollection = proxy.GetGroupResourceMembers(sessionId, coreResourceId, default(int));
                    resources.ConvertFromCoreModel(coreResourceSummaryCollection);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return resources;
        }

        /// <summary>
        /// Adds a worker resource to the current process space. 
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resource">Worker resoruce to add.</param>
        /// <returns>Resource id of the created resoruce</returns>
        public ResourceIdentity AddWorkerResource(string sessionId, WorkerResource resource)
        {
            // Receives the identity the core service assigns to the new worker, converted back
            // into SDK form.
            ResourceIdentity coreResource = new ResourceIdentity();
            DalsaTix.Core.Model.Resources.WorkerResource newResource = null;
            try
            {
                // The resource must be supplied; its contents are not validated here and any
                // missing required field is reported by the core service.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // The conversion result is cast to the core WorkerResource type. If the
                    // conversion produced some other type the cast throws InvalidCastException,
                    // which the catch turns into a fault like any other failure.
                    newResource = (DalsaTix.Core.Model.Resources.WorkerResource)resource.ConvertToCoreModel();
                    // Memberships are always treated as imported and no group list is passed
                    // (null); AddWorkerResource4 is the variant that supplies groups to join.
                    bool areResourceMembershipsImported = true;
                    DalsaTix.Core.Model.Resources.ResourceIdentity workerResource =  proxy.AddWorkerResource(sessionId, newResource, null, areResourceMembershipsImported);
                    coreResource.ConvertFromCoreModel(workerResource);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return coreResource;
        }

        /// <summary>
        /// Adds a new externally resolvable worker group resource to the current process space. If an existing resource with the 
        /// same identitity already exists, an error is thrown.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="groupResource">External Worker group resoruce to add.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "valid to pass worker group resource")]
        public void AddExternalWorkerGroupResource(string sessionId, WorkerGroupResource groupResource)
        {
            // Holds the converted core group; nothing is returned to the caller, so success is
            // signalled only by the absence of a fault.
            DalsaTix.Core.Model.Resources.WorkerGroupResource newGroupResource = null;
            try
            {
                // A null group resource is rejected before any channel is opened.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("groupResource", groupResource);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // The cast to the core WorkerGroupResource type throws InvalidCastException if
                    // conversion yields another type, and that exception ends up as a fault
                    // through the catch.
                    newGroupResource = (DalsaTix.Core.Model.Resources.WorkerGroupResource)groupResource.ConvertToCoreModel();
                    // The external variant of the core add operation is used; a clash with an
                    // existing identity comes back as an exception from the core service and
                    // leaves as a fault.
                    proxy.AddExternalWorkerGroupResource(sessionId, newGroupResource);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Adds a new worker group resource to the current process space. If an existing resource with the 
        /// same identitity already exists, an error is thrown.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resource">Worker resoruce to add.</param>
        /// <returns>the resource ID of the created resource</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public ResourceIdentity AddWorkerGroupResource(string sessionId, WorkerGroupResource resource)
        {
            // Filled with the identity that the core service reports for the newly created group.
            ResourceIdentity coreResource = new ResourceIdentity();
            DalsaTix.Core.Model.Resources.WorkerGroupResource newResource = null;
            try
            {
                // Only null is rejected; field-level checks on the group happen in the core
                // service.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // The converted object is cast to the core group type; a conversion that
                    // returns any other type fails the cast and is reported as a fault.
                    newResource = (DalsaTix.Core.Model.Resources.WorkerGroupResource)resource.ConvertToCoreModel();
                    // Unlike AddExternalWorkerGroupResource, this calls the plain
                    // AddWorkerGroupResource operation and returns the new identity to the caller.
                    DalsaTix.Core.Model.Resources.ResourceIdentity workerGroupResource = proxy.AddWorkerGroupResource(sessionId, newResource);
                    coreResource.ConvertFromCoreModel(workerGroupResource);
                }
                
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return coreResource;
        }

        /// <summary>
        /// Updates an existing worker resource in the current process space.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resource">Worker resoruce to update.</param>
        /// <param name="overwrite">Provide ability to update even when the modified time does not match in the database.</param>
        public void UpdateWorkerResource(string sessionId, WorkerResource resource, bool overwrite)
        {
            // Holds the converted core worker, which carries the overwrite flag into the core
            // update.
            DalsaTix.Core.Model.Resources.WorkerResource coreResource = null;
            try
            {
                // The worker must be supplied; its identity fields are not checked here.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // Conversion produces a new core object, so the overwrite flag can only be
                    // applied after this line; setting it earlier would have no object to set it
                    // on.
                    coreResource = (DalsaTix.Core.Model.Resources.WorkerResource)resource.ConvertToCoreModel();
                    // The caller's flag replaces whatever Overwrite value the conversion left on
                    // the core object, so the SDK argument always decides whether a stale modified
                    // time is accepted.
                    coreResource.Overwrite = overwrite;
                    bool areResourceMembershipsImported = true;
                    // No groups to add or remove are sent (two nulls) and memberships are treated
                    // as imported; UpdateWorkerResource3 is the variant that passes group lists.
                    proxy.UpdateWorkerResource(sessionId, coreResource, null, null, areResourceMembershipsImported);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Updates an existing worker group resource in the current process space. Replaces any existing group membership 
        /// list with the supplied group members list.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resource">Worker group resoruce to update.</param>
        /// <param name="overwrite">Provide ability to update even when the modified time does not match in the database.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public void UpdateWorkerGroupResource(string sessionId, WorkerGroupResource resource, bool overwrite)
        {
            // Holds the converted core group, which carries the overwrite flag to the core update.
            DalsaTix.Core.Model.Resources.WorkerGroupResource coreResource = null;
            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // The cast to the core group type fails with InvalidCastException if
                    // conversion returns another type, and that failure becomes a fault.
                    coreResource = (DalsaTix.Core.Model.Resources.WorkerGroupResource)resource.ConvertToCoreModel();
                    // Overwrite is applied after conversion so that the caller's choice wins over
                    // any value the conversion produced.
                    coreResource.Overwrite = overwrite;
                    // No add or remove lists are sent, the first flag is true and the last flag is
                    // false; UpdateWorkerGroupResource3 passes explicit member lists and true for
                    // the last flag.
                    proxy.UpdateGroupResource(sessionId, coreResource, null, null, true, false);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }
        
        /// <summary>
        /// Updates an existing worker group resource in the current process space. Replaces any existing group membership 
        /// list with the supplied group members list.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resource">Worker group resoruce to update. Requires that the Daynamic Work Allocation property is set in this object.</param>
        /// <param name="overwrite">Provide ability to update even when the modified time does not match in the database.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public void UpdateWorkerGroupResource2(string sessionId, WorkerGroupResource2 resource, bool overwrite)
        {
            // Holds the core group converted from the WorkerGroupResource2 input.
            DalsaTix.Core.Model.Resources.WorkerGroupResource coreResource = null;
            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // WorkerGroupResource2 converts to the same core WorkerGroupResource type as
                    // WorkerGroupResource, so both update methods hand the core service one shape.
                    coreResource = (DalsaTix.Core.Model.Resources.WorkerGroupResource)resource.ConvertToCoreModel();
                    coreResource.Overwrite = overwrite;
                    // The core call and its arguments match UpdateWorkerGroupResource exactly;
                    // only the SDK input type, and so what its conversion fills in, differs.
                    proxy.UpdateGroupResource(sessionId, coreResource, null, null, true, false);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }


        /// <summary>
        /// Updates an existing worker group resource in the current process space. 
        /// An option is provided whether to add given member Ids to the existing group resource members 
        /// and/or remove the given member Ids.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resource">Worker group resoruce to update. Requires that the 
        /// Daynamic Work Allocation property is set in this object.</param>
        /// <param name="addMembers">list of resource ids of new members to add to this group</param>
        /// <param name="removeMembers">list of resource ids of current members to remove from this group</param>
        /// <param name="overwrite">Provide ability to update even when the modified time does not match in the database</param>        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public void UpdateWorkerGroupResource3(string sessionId, WorkerGroupResource2 resource, ResourceIdentityCollection addMembers, ResourceIdentityCollection removeMembers, bool overwrite)
        {
            // Converted core group carrying both the overwrite flag and the flag that says whether
            // membership changes are included.
            DalsaTix.Core.Model.Resources.WorkerGroupResource coreResource = null;
            // Stays null when the caller passes no additions, so the core service receives null
            // rather than an empty list.
            DalsaTix.Core.Model.Resources.ResourceIdentityCollection addMemberIds = null;
            // Stays null when the caller passes no removals, mirroring the additions list.
            DalsaTix.Core.Model.Resources.ResourceIdentityCollection removeMemberIds = null;

            try
            {
                // Only the group itself is required; either member list may be null.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResource = (DalsaTix.Core.Model.Resources.WorkerGroupResource)resource.ConvertToCoreModel();
                    coreResource.Overwrite = overwrite;
                    // UpdateGroupMembers is true only when at least one list has an item. Example:
                    // two ids to add and removeMembers null gives true; two empty collections give
                    // false, although those empty collections are still converted and sent below.
                    coreResource.UpdateGroupMembers = (removeMembers != null && removeMembers.Count > 0) || (addMembers != null && addMembers.Count > 0);
                    
                    // A null list stays null for the core call; a non-null list, even an empty
                    // one, is converted element by element into a fresh core collection.
                    if (addMembers != null)
                    {
                        addMemberIds = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                        addMembers.ConvertCollectionToCoreModel(addMemberIds);
                    }

                    // Removals are converted the same way as additions, into their own new core
                    // collection, so the two lists never share storage.
                    if (removeMembers != null)
                    {
                        removeMemberIds = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                        removeMembers.ConvertCollectionToCoreModel(removeMemberIds);
                    }

                    // Memberships are treated as imported for this update, as in the worker update
                    // methods.
                    bool areResourceMembershipsImported = true;                    
                    // The final true distinguishes this incremental update from
                    // UpdateWorkerGroupResource and UpdateWorkerGroupResource2, which pass false
                    // there and no member lists.
                    proxy.UpdateGroupResource(sessionId, coreResource, addMemberIds, removeMemberIds, areResourceMembershipsImported, true);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Updates an existing externally resolvable worker group resource in the current process space. Replaces any existing group membership 
        /// list with the supplied group members list.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resource">External Worker group resoruce to add.</param>
        /// <param name="overwrite">Provides the ability to update no matter what</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "valid to pass worker group resource")]
        public void UpdateExternalWorkerGroupResource(string sessionId, WorkerGroupResource resource, bool overwrite)
        {
            // Named as an identity but holds the full converted core group resource that is sent
            // for modification.
            DalsaTix.Core.Model.Resources.WorkerGroupResource coreResourceIdentity = null;

            try
            {
                // Only null is rejected; the group's fields are checked, if at all, by the core
                // service.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // The conversion result is cast to the core group type, so a mismatched
                    // conversion fails here with InvalidCastException and is reported as a fault.
                    coreResourceIdentity = (DalsaTix.Core.Model.Resources.WorkerGroupResource)resource.ConvertToCoreModel();
                    coreResourceIdentity.Overwrite = overwrite;
                    // Uses the core ModifyGroupResourceExternal operation rather than
                    // UpdateGroupResource, and sends no member lists or flags beyond the Overwrite
                    // value set on the object.
                    proxy.ModifyGroupResourceExternal(sessionId, coreResourceIdentity);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        ///  Deletes a worker or worker group resource from the current process space. An option is 
        /// provided whether or not to delete the resource when it has become a work basket.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resourceIdentity">The resoruce to delete.</param>
        /// <param name="checkMaps">Option whether or not to delete the resource when it has become a work basket</param>
        /// <param name="overrideSupervisorCheck">if true, the supervisors can be deleted without first 
        /// removing the subordinates. If false and if deleted supervisor has subordinates, the 
        /// UserCannotBeDeletedBecauseUserHasSubordinatesException will be raised and the deletion will be aborted. Only applicable for users
        /// whose authentication type is flat file.</param>
        public void DeleteResource(string sessionId, ResourceIdentity resourceIdentity, bool checkMaps, bool overrideSupervisorCheck)
        {
            // Receives the converted identity of the worker or group to delete.
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceId = null;
            try
            {
                // A null identity fails before any channel is opened; an identity with empty Id
                // and Name is still sent.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceId = resourceIdentity.ConvertToCoreModel();
                    // Both flags are forwarded unchanged. This adapter checks neither maps nor
                    // supervisors itself, so any refusal comes back from the core service as an
                    // exception and leaves as a fault.
                    proxy.DeleteResource(sessionId, coreResourceId, checkMaps, overrideSupervisorCheck);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Lists the Group a Worker belongs to
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resourceIdentity">Worker Resource Identity</param>
        /// <returns>ResourceSummaryCollection containing the summary details of all groups that the worker belongs to</returns>
        public ResourceSummaryCollection GetAssociatedGroups(string sessionId, ResourceIdentity resourceIdentity)
        {
            // The collection of groups is created up front, so a worker in no groups gets a
            // collection with no entries.
            ResourceSummaryCollection resources = new ResourceSummaryCollection();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceId = null;

            try
            {
                // Only a null identity is rejected here.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceId = resourceIdentity.ConvertToCoreModel();
                    // The core service works out which groups contain the worker; this method only
                    // converts the identity in and the summaries out.
                    DalsaTix.Core.Model.Resources.ResourceSummaryCollection coreResourceSummaryCollection = proxy.GetAssociatedGroups(sessionId, coreResourceId);
                    resources.ConvertFromCoreModel(coreResourceSummaryCollection);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return resources;
        }

        /// <summary>
        /// Retrieves a list of subordinates based on the supplied supervisor filter.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="supervisorFilter">Filter options for the subordinates.</param>
        /// <returns>Returns a list of subordinates based on the supplied supervisor filter.</returns>
        public SubordinateCollection GetSupervisors(string sessionId, SupervisorFilter supervisorFilter)
        {
            // This method returns a SubordinateCollection built from the core GetSupervisors
            // reply, while GetSupervisors2 returns a SupervisorCollection from the core
            // GetSupervisors2 operation.
            SubordinateCollection subordinateCollection = new SubordinateCollection();
            DalsaTix.Core.Model.Resources.SupervisorFilter coreSupervisorFilter = null;
            try
            {
                // The filter is mandatory here, unlike the optional filter in GetSubordinates
                // where a missing filter is replaced by an empty one.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("supervisorFilter", supervisorFilter);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreSupervisorFilter = supervisorFilter.ConvertToCoreModel();
                    // The converted filter is the only selection input besides the session; no
                    // resource identity is passed.
                    DalsaTix.Core.Model.Resources.SubordinateCollection coreSubordinateCollection = proxy.GetSupervisors(sessionId, coreSupervisorFilter);
                    subordinateCollection.ConvertFromCoreModel(coreSubordinateCollection);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return subordinateCollection;
        }

        /// <summary>
        /// Retrieves a list of supervisors based on the supervisor filter with extra fields
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="supervisorFilter">Filter options for the subordinates.</param>
        /// <returns>Returns a list of supervisor based on the supplied supervisor filter</returns>
        public SupervisorCollection GetSupervisors2(string sessionId, SupervisorFilter supervisorFilter)
        {
            // The richer SupervisorCollection is returned here, built from the core
            // GetSupervisors2 reply.
            SupervisorCollection supervisorCollection = new SupervisorCollection();
            DalsaTix.Core.Model.Resources.SupervisorFilter coreSupervisorFilter = null;
            try
            {
                // A null filter fails before the channel is created, exactly as in GetSupervisors.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("supervisorFilter", supervisorFilter);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreSupervisorFilter = supervisorFilter.ConvertToCoreModel();
                    // Same filter as GetSupervisors but a different core operation, whose
                    // supervisor records carry the extra fields this collection exposes.
                    DalsaTix.Core.Model.Resources.SupervisorCollection coreSupervisorCollection = proxy.GetSupervisors2(sessionId, coreSupervisorFilter);
                    supervisorCollection.ConvertFromCoreModel(coreSupervisorCollection);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return supervisorCollection;
        }

        /// <summary>
        /// Gets the working category based on the resource identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>The CategoryIdentity</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public SdkCategory.CategoryIdentity GetCategoryForResource(string sessionId, ResourceIdentity resourceIdentity)
        {
            // Created empty and filled from the core category, so the caller always receives this
            // instance on success.
            SdkCategory.CategoryIdentity category = new SdkCategory.CategoryIdentity();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceId = null;
            try
            {
                // Null is rejected; an identity with neither Id nor Name is still sent to the core
                // service.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceId = resourceIdentity.ConvertToCoreModel();
                    // Calls the core GetCategoryForResource operation rather than
                    // GetWorkingCategory; both methods have the same shape and differ only in
                    // which core operation answers.
                    DalsaTix.Core.Model.Categories.CategoryIdentity relatedCategory = proxy.GetCategoryForResource(sessionId, coreResourceId);
                    category.ConvertFromCoreModel(relatedCategory);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return category;
        }

        /// <summary>
        /// Retrieves the resource identified by resource identity.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>ResourceSummary containing the summary details of the resource identity</returns>
        public ResourceSummary GetResourceSummary(string sessionId, ResourceIdentity resourceIdentity)
        {
            // Despite its name this holds a single SDK summary; it is returned as constructed when
            // the core service finds nothing.
            ResourceSummary resourceCollection = new ResourceSummary();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceId = null;

            try
            {
                // Only a null identity is rejected before the lookup.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceId = resourceIdentity.ConvertToCoreModel();
                    // The third argument is fixed at true for every SDK caller of this method.
                    DalsaTix.Core.Model.Resources.ResourceSummary coreResourceCollection = proxy.GetResourceSummary(sessionId, coreResourceId, true);
                    // A null core reply is accepted: conversion is skipped and the
                    // default-constructed summary is returned, so callers get an object back
                    // rather than null when no summary exists.
                    if (coreResourceCollection != null)
                    {
                        resourceCollection.ConvertFromCoreModel(coreResourceCollection);
                    }
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return resourceCollection;
        }

        /// <summary>
        /// Gets the work allocation rule associated with the group.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="groupIdentity">The group identity.</param>
        /// <returns></returns>
        public Sdk.Model.WorkAllocation.WorkAllocationRule GetWorkAllocationRuleForGroup(string sessionId, Sdk.Model.Resources.ResourceIdentity groupIdentity)
        {
            // The SDK rule is built up front and filled from the core WorkAllocationRuleEntity
            // returned for the group.
            Sdk.Model.WorkAllocation.WorkAllocationRule workAllocationRuleEntity = new Sdk.Model.WorkAllocation.WorkAllocationRule();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceId = null;

            try
            {
                // The group identity must be present; its Id and Name are not checked here.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("groupIdentity", groupIdentity);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceId = groupIdentity.ConvertToCoreModel();
                    // The core service returns a rule entity type, which the SDK
                    // WorkAllocationRule conversion maps into the SDK shape.
                    DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleEntity coreWorkAllocationRuleEntity = proxy.GetWorkAllocationRuleForGroup(sessionId, coreResourceId);
                    workAllocationRuleEntity.ConvertFromCoreModel(coreWorkAllocationRuleEntity);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return workAllocationRuleEntity;
        }

        /// <summary>
        /// Assigns the work allocation rule to the group.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="groupIdentity">The group identity.</param>
        /// <param name="ruleIdentity">The rule identity.</param>
        public void AssignWorkAllocationRuleToGroup(string sessionId, Sdk.Model.Resources.ResourceIdentity groupIdentity, Sdk.Model.WorkAllocation.WorkAllocationRuleIdentity ruleIdentity)
        {
            // Converted group identity passed to the core assignment.
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceId = null;
            // Converted rule identity passed alongside the group.
            DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity coreWorkAllocationRuleId = null;

            try
            {
                // Both identities are checked before any channel is opened, so a missing rule
                // fails without contacting the core service.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("groupIdentity", groupIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ruleIdentity", ruleIdentity);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceId = groupIdentity.ConvertToCoreModel();
                    coreWorkAllocationRuleId = ruleIdentity.ConvertToCoreModel();
                    // Nothing comes back; a successful return means the core service accepted the
                    // assignment.
                    proxy.AssignWorkAllocationRuleToGroup(sessionId, coreResourceId, coreWorkAllocationRuleId);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Adds a case participant.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resource">Resource.</param>
        /// <returns>Resource Identity</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public ResourceIdentity AddCaseParticipant(string sessionId, WorkerResource resource)
        {
            // Receives the identity the core service assigns to the new case participant.
            ResourceIdentity coreResource = new ResourceIdentity();
            DalsaTix.Core.Model.Resources.WorkerResource newResource = null;
            try
            {
                // Only null is rejected; unlike AddCaseParticipant4, no Name check is applied.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // Case participants travel as the core WorkerResource type; a conversion
                    // yielding another type fails the cast and is reported as a fault.
                    newResource = (DalsaTix.Core.Model.Resources.WorkerResource)resource.ConvertToCoreModel();
                    // The core AddCaseParticipant operation takes no group list or membership
                    // flag, unlike the worker add operation.
                    DalsaTix.Core.Model.Resources.ResourceIdentity caseParticipant = proxy.AddCaseParticipant(sessionId, newResource);
                    coreResource.ConvertFromCoreModel(caseParticipant);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return coreResource;
        }

        /// <summary>
        /// Updates the case participant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resource">The resource.</param>
        public void UpdateCaseParticipant(string sessionId, WorkerResource resource)
        {
            // Holds the converted core worker that represents the participant being updated.
            DalsaTix.Core.Model.Resources.WorkerResource coreResource = null;
            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // The cast to the core worker type fails with InvalidCastException if
                    // conversion returns another type.
                    coreResource = (DalsaTix.Core.Model.Resources.WorkerResource)resource.ConvertToCoreModel();
                    // No Overwrite value is set here, so the core object keeps whatever the
                    // conversion gave it; UpdateCaseParticipant2 sets the flag explicitly.
                    proxy.UpdateCaseParticipant(sessionId, coreResource);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Retrieves the resource identified by resource search text.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resourceSearchFilter">Resource Search criteria</param>
        /// <returns>ResourceSummary containing the summary details of the resource identity</returns>
        public ResourceSummaryCollection GetResourcesUsingSearchCriteria(string sessionId, ResourceSearchFilter resourceSearchFilter)
        {
            // The returned summaries collection exists from the start and is filled from the core
            // search result.
            ResourceSummaryCollection resourceCollection = new ResourceSummaryCollection();
            DalsaTix.Core.Model.Resources.ResourceSearchFilter coreResourceSearchFilter = null;

            try
            {
                // Both the filter and its SearchText must be non-null, but an empty search text
                // passes because only a null check is applied to it.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceSearchFilter", resourceSearchFilter);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("searchText", resourceSearchFilter.SearchText);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceSearchFilter = resourceSearchFilter.ConvertToCoreModel();
                    // The search itself is done by the core service; this method only converts the
                    // criteria in and the summaries out.
                    DalsaTix.Core.Model.Resources.ResourceSummaryCollection coreResourceCollection = proxy.GetResourcesUsingSearchCriteria(sessionId, coreResourceSearchFilter);
                    resourceCollection.ConvertFromCoreModel(coreResourceCollection);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return resourceCollection;
        }

        /// <summary>
        /// Lists the subordinate users that a supervisor has.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resource">Resource Identity</param>
        /// <param name="subordinateFilter">List of resources.</param>
        /// <returns>
        /// A list of worker resources with the supplied supervisor
        /// </returns>
        public SubordinateCollection GetSubordinates(string sessionId, ResourceIdentity resource, SubordinateFilter subordinateFilter)
        {
            // Returned to the caller after being filled from the core subordinate list.
            SubordinateCollection subordinateCollection = new SubordinateCollection();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            // Starts as an empty core filter, so when the caller passes no filter the core service
            // still receives a filter object rather than null.
            DalsaTix.Core.Model.Resources.SubordinateFilter coreSubordinateFilter = new DalsaTix.Core.Model.Resources.SubordinateFilter();

            try
            {
                // The supervisor identity is required; the filter is optional.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);

                // An identity is accepted when either Id or Name is set. Only when both are empty
                // is the empty Id passed to the not-null-or-empty validator, so the failure it
                // raises refers to the Id. Example: Id empty and Name set skips this block.
                if (string.IsNullOrEmpty(resource.Id) && string.IsNullOrEmpty(resource.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resource id", resource.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resource.ConvertToCoreModel();

                    if (subordinateFilter != null)
                    {
                        // A supplied filter replaces the default empty core filter entirely.
                        coreSubordinateFilter = subordinateFilter.ConvertToCoreModel();
                    }

                    // The core service resolves subordinates for the converted supervisor identity
                    // using whichever filter object was chosen above.
                    DalsaTix.Core.Model.Resources.SubordinateCollection coreSubordinateCollection = proxy.GetSubordinates(sessionId, coreResourceIdentity, coreSubordinateFilter);
                    subordinateCollection.ConvertFromCoreModel(coreSubordinateCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return subordinateCollection;
        }

        /// <summary>
        /// Retrieves a list of subordinate groups for a given group resource. This method throws 
        /// <see cref="DalsaTix.Core.Model.Exceptions.ResourceNotFoundException"/> if the 
        /// given group < see cref="DalsaTix.Core.Model.Resources.Resource"/> is not found,
        /// and throws <see cref="DalsaTix.Core.Model.Exceptions.ResourceIdOrNameRequiredException"/>
        /// if neither resource id or resource name is given.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="groupResource">Worker Group Identity of a subordinate group.</param>
        /// <param name="recursiveGroups">TRUE if the groups is to be recursively searched, otherwise FALSE.</param>
        /// <returns>SubordinateCollection containing the summary details of the groups that are subordinated to a given worker or worker group resource.</returns>
        /// <exception cref="DalsaTix.Core.Model.Exceptions.ResourceNotFoundException" />
        /// <exception cref="DalsaTix.Core.Model.Exceptions.ResourceIdOrNameRequiredException" />
        public SubordinateCollection GetSubordinateGroups(string sessionId, ResourceIdentity groupResource, bool recursiveGroups)
        {
            // Created empty and filled from the core reply; the same collection type carries the
            // subordinate groups.
            SubordinateCollection subordinateCollection = new SubordinateCollection();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;

            try
            {
                // The group identity must be supplied.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("groupResource", groupResource);

                // Either Id or Name must be set; when both are empty the Id is handed to the
                // string validator, which rejects it.
                if (string.IsNullOrEmpty(groupResource.Id) && string.IsNullOrEmpty(groupResource.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("groupResource id", groupResource.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = groupResource.ConvertToCoreModel();
                    // recursiveGroups is forwarded as is; whether nested groups are walked is
                    // decided by the core service.
                    DalsaTix.Core.Model.Resources.SubordinateCollection coreSubordinateCollection = proxy.GetSubordinateGroups(sessionId, coreResourceIdentity, recursiveGroups);
                    subordinateCollection.ConvertFromCoreModel(coreSubordinateCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return subordinateCollection;
        }

        /// <summary>
        /// Clears a manual work allocation exclusion for subordinates through the core operation of
        /// the same name, after checking only that the identity is not null; no Id-or-Name check is
        /// applied.
        /// </summary>
        public void RemoveSubordinatesExclusionFromManualWorkAllocation(string sessionId, ResourceIdentity resourceIdentity)
        {
            DalsaTix.Core.Model.Resources.ResourceIdentity resourceId = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceSearchFilter", resourceIdentity);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // The converted identity is the only input besides the session; nothing is
                    // returned, so success is the absence of a fault.
                    resourceId = resourceIdentity.ConvertToCoreModel();
                    proxy.RemoveSubordinatesExclusionFromManualWorkAllocation(sessionId, resourceId);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Action to allow a worker or group resource to delegate its activities to another worker resource.
        /// </summary>
        /// <param name="sessionId"> Session of the user currently logged on. Requires supervisor permissions.</param>
        /// <param name="delegator">Resource of the delegating worker or group resource.</param>
        /// <param name="delegatee"> Resource of the delegate receiver.</param>
        /// <param name="options">Determines the time the delegation to take place.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public void DelegateFromTo(string sessionId, ResourceIdentity delegator, ResourceIdentity delegatee, DelegationOptions options)
        {
            try
            {
                // The delegator, the delegatee and the options are all mandatory; the Id-or-Name
                // check used elsewhere is not applied, so identity completeness is left to the
                // core service.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("delegator", delegator);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("delegatee", delegatee);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("DelegationOptions", options);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();

                    // All three conversions finish before the single core call, so a conversion
                    // failure stops the delegation before anything is sent.
                    DalsaTix.Core.Model.Resources.ResourceIdentity coreDelegator = delegator.ConvertToCoreModel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity coreDelegatee = delegatee.ConvertToCoreModel();
                    // The options decide when the delegation takes effect; they are converted
                    // unchanged and not inspected here.
                    DalsaTix.Core.Model.Resources.DelegationOptions coreOptions = options.ConvertToCoreModel();

                    // One core call performs the delegation; there is no return value to report
                    // what was delegated.
                    proxy.DelegateFromTo(sessionId, coreDelegator, coreDelegatee, coreOptions);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Action to exclude a resource from being included in manual work_allocation
        /// </summary>
        /// <param name="sessionId">Agility session Id - requires Supervisor permissions</param>
        /// <param name="resourceIdentity">ResourceIdentity of the user to be excluded</param>
        public void ExcludeFromManualWorkAllocation(string sessionId, ResourceIdentity resourceIdentity)
        {
            try
            {
                // The identity must be present and carry an Id or a Name before the exclusion is
                // requested.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

                // Example: Id null and Name set passes; both null or empty sends the empty Id to
                // the validator, which raises the fault.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity coreresourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // The exclusion is applied entirely by the core service; this method returns
                    // nothing.
                    proxy.ExcludeFromManualWorkAllocation(sessionId, coreresourceIdentity);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Returns a future date using the working hours for the resource starting from the given date and ahead in time.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentity">The resource identifier.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="days">Days.</param>
        /// <param name="hours">Hours.</param>
        /// <param name="minutes">Minutes.</param>
        /// <param name="seconds">Seconds.</param>
        /// <returns></returns>
        public DateTime GetFutureDateUsingWorkingTimeForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int days, int hours, int minutes, int seconds)
        {
            // This starting value is never returned: the result is either the core reply or an
            // exception thrown from the catch.
            DateTime futureDate = DateTime.Now;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;

            try
            {
                // The identity must be non-null and, below, carry an Id or a Name.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

                // Skipped when at least one of Id or Name is set; otherwise the empty Id is
                // validated and rejected.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // The four amounts are forwarded unchecked, so zero or negative values reach
                    // the core calculation as given; the core service applies the resource's
                    // working time to them.
                    futureDate = proxy.GetFutureDateUsingWorkingTimeForResource(sessionId, coreResourceIdentity, fromDate, days, hours, minutes, seconds);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return futureDate;
        }

        /// <summary>
        /// Returns a future date using the working days for the resource starting from the given date and ahead in time.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="days">Days.</param>
        /// <returns></returns>
        public DateTime GetFutureDateUsingWorkingDaysForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int days)
        {
            // Placeholder only; on success it is replaced by the core result and on failure the
            // method throws.
            DateTime futureDate = DateTime.Now;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

                // The usual Id-or-Name rule: either field is enough to identify the resource.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // days is passed through without a range check; counting working days forward
                    // from fromDate is done by the core service.
                    futureDate = proxy.GetFutureDateUsingWorkingDaysForResource(sessionId, coreResourceIdentity, fromDate, days);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return futureDate;
        }

        /// <summary>
        /// Returns a future date using the working hours for the resource starting from the given date and ahead in time.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="hours">Working hours.</param>
        /// <returns></returns>
        public DateTime GetFutureDateUsingWorkingHoursForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int hours)
        {
            // Replaced by the core result on success; never returned as the current time.
            DateTime futureDate = DateTime.Now;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

                // A Name alone identifies the resource here; the validator runs only when both
                // fields are empty.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // hours is forwarded unchanged; the core service counts them against the
                    // resource's working hours from fromDate.
                    futureDate = proxy.GetFutureDateUsingWorkingHoursForResource(sessionId, coreResourceIdentity, fromDate, hours);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return futureDate;
        }

        /// <summary>
        /// Returns a future date using the working minutes for the resource starting from the given date and ahead in time.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="minutes">Working minutes.</param>
        /// <returns></returns>
        public DateTime GetFutureDateUsingWorkingMinutesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int minutes)
        {
            // Replaced by the core reply; an exception leaves before the return otherwise.
            DateTime futureDate = DateTime.Now;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

                // Either Id or Name satisfies this check.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // minutes reaches the core calculation without any range check here.
                    futureDate = proxy.GetFutureDateUsingWorkingMinutesForResource(sessionId, coreResourceIdentity, fromDate, minutes);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return futureDate;
        }

        /// <summary>
        /// Returns a future date using the working seconds for the resource starting from the given date and ahead in time.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="seconds">Working seconds.</param>
        /// <returns></returns>
        public DateTime GetFutureDateUsingWorkingSecondsForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int seconds)
        {
            // Only a placeholder until the core result replaces it.
            DateTime futureDate = DateTime.Now;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

                // Identity check shared with the other date methods: Id or Name must be present.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // seconds goes straight to the core service, which counts working seconds
                    // forward from fromDate.
                    futureDate = proxy.GetFutureDateUsingWorkingSecondsForResource(sessionId, coreResourceIdentity, fromDate, seconds);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return futureDate;
        }

        /// <summary>
        /// Returns a past date using the working time for the resource starting from the given date and back in time.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="days">Days.</param>
        /// <param name="hours">Hours.</param>
        /// <param name="minutes">Minutes.</param>
        /// <param name="seconds">Seconds.</param>
        /// <returns></returns>
        public DateTime GetPastDateUsingWorkingTimeForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int days, int hours, int minutes, int seconds)
        {
            // Placeholder until the core reply arrives; the method never returns it unchanged.
            DateTime pastDate = DateTime.Now;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

                // An identity with a Name but no Id passes; both empty is rejected through the Id.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // The backward direction comes from choosing the core GetPast operation; the
                    // four amounts are passed exactly as the caller gives them.
                    pastDate = proxy.GetPastDateUsingWorkingTimeForResource(sessionId, coreResourceIdentity, fromDate, days, hours, minutes, seconds);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return pastDate;
        }

        /// <summary>
        /// Returns a past date using the working days for the resource starting from the given date and back in time.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="days">Days.</param>
        /// <returns></returns>
        public DateTime GetPastDateUsingWorkingDaysForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int days)
        {
            // Replaced by the core result on success.
            DateTime pastDate = DateTime.Now;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

                // The Id-or-Name rule applies here as in the forward-looking variants.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // days is forwarded unchecked to the core calculation that steps back in
                    // working days.
                    pastDate = proxy.GetPastDateUsingWorkingDaysForResource(sessionId, coreResourceIdentity, fromDate, days);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return pastDate;
        }

        /// <summary>
        /// Returns a past date using the working hours for the resource starting from the given date and back in time.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="hours">Hours.</param>
        /// <returns></returns>
        public DateTime GetPastDateUsingWorkingHoursForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int hours)
        {
            // Placeholder value, always replaced or abandoned by an exception.
            DateTime pastDate = DateTime.Now;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

                // Either identity field is enough; the validator only runs when both are empty.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // hours goes through unchanged; the core service subtracts working hours from
                    // fromDate.
                    pastDate = proxy.GetPastDateUsingWorkingHoursForResource(sessionId, coreResourceIdentity, fromDate, hours);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return pastDate;
        }

        /// <summary>
        /// Returns a past date using the working minutes for the resource starting from the given date and back in time.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="minutes">Minutes.</param>
        /// <returns></returns>
        public DateTime GetPastDateUsingWorkingMinutesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int minutes)
        {
            // Replaced by the core reply on success.
            DateTime pastDate = DateTime.Now;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

                // Same Id-or-Name rule as the other past-date methods.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // minutes is forwarded to the core service without a range check.
                    pastDate = proxy.GetPastDateUsingWorkingMinutesForResource(sessionId, coreResourceIdentity, fromDate, minutes);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return pastDate;
        }

        /// <summary>
        /// Returns a past date using the working seconds for the resource starting from the given date and back in time.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="seconds">Seconds.</param>
        /// <returns></returns>
        public DateTime GetPastDateUsingWorkingSecondsForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int seconds)
        {
            // Placeholder until the core reply replaces it.
            DateTime pastDate = DateTime.Now;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

                // Rejects an identity only when both Id and Name are empty.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // seconds goes straight to the core service, which steps back in working
                    // seconds from fromDate.
                    pastDate = proxy.GetPastDateUsingWorkingSecondsForResource(sessionId, coreResourceIdentity, fromDate, seconds);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return pastDate;
        }

        /// <summary>
        /// Returns the number of working days for the resource between the 'from' and 'to' dates.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate Arguments Of Public Methods",
            Justification = "Need method to allow build to succeed")]
        public int GetWorkingDaysBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity)
        {
            // Zero is only a starting value; the number returned always comes from the core
            // service.
            int workingDays = 0;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreOnLoanGroupResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

                // Either Id or Name must identify the resource; both empty sends the empty Id to
                // the validator, which rejects it.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                // The loan group is checked only when it will be used: with the flag true it must
                // be non-null and carry an Id or a Name.
                if (useOnLoanGroupResourceId)
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("onLoanGroupResourceIdentity", onLoanGroupResourceIdentity);

                    if (string.IsNullOrEmpty(onLoanGroupResourceIdentity.Id) && string.IsNullOrEmpty(onLoanGroupResourceIdentity.Name))
                    {
                        Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("onLoanGroupResourceIdentity id", onLoanGroupResourceIdentity.Id);
                    }
                }

                // When no loan group is given, an empty SDK identity is substituted so that the
                // unconditional conversion below has an object to convert. Example: flag false and
                // a null group send an empty core identity together with false.
                if (onLoanGroupResourceIdentity == null)
                {
                    onLoanGroupResourceIdentity = new ResourceIdentity();
                }

                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("toDate", toDate);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // Conversion always runs, on either the caller's loan group or the empty one
                    // substituted above.
                    coreOnLoanGroupResourceIdentity = onLoanGroupResourceIdentity.ConvertToCoreModel();
                    // The flag tells the core service whether to use the loan group; this adapter
                    // only guarantees that a usable identity accompanies it.
                    workingDays = proxy.GetWorkingDaysBetweenDatesForResource(sessionId, coreResourceIdentity, fromDate, toDate, useOnLoanGroupResourceId, coreOnLoanGroupResourceIdentity);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return workingDays;
        }

        /// <summary>
        /// Returns the number of working hours for the resource between the 'from' and 'to' dates.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate Arguments Of Public Methods",
            Justification = "Need method to allow build to succeed")]
        public int GetWorkingHoursBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity)
        {
            // Starting value only; the core service supplies the count returned.
            int workingHours = 0;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreOnLoanGroupResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                // With the flag false the loan group may be null or empty; with it true both a
                // non-null object and an Id or Name are required.
                if (useOnLoanGroupResourceId)
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("onLoanGroupResourceIdentity", onLoanGroupResourceIdentity);

                    if (string.IsNullOrEmpty(onLoanGroupResourceIdentity.Id) && string.IsNullOrEmpty(onLoanGroupResourceIdentity.Name))
                    {
                        Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("onLoanGroupResourceIdentity id", onLoanGroupResourceIdentity.Id);
                    }
                }

                // A null loan group becomes an empty identity so that its conversion below always
                // has an object.
                if (onLoanGroupResourceIdentity == null)
                {
                    onLoanGroupResourceIdentity = new ResourceIdentity();
                }

                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("toDate", toDate);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    coreOnLoanGroupResourceIdentity = onLoanGroupResourceIdentity.ConvertToCoreModel();
                    // Same argument pattern as the working-days count, answered by the core hours
                    // operation.
                    workingHours = proxy.GetWorkingHoursBetweenDatesForResource(sessionId, coreResourceIdentity, fromDate, toDate, useOnLoanGroupResourceId, coreOnLoanGroupResourceIdentity);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return workingHours;
        }

        /// <summary>
        /// Returns the number of working minutes for the resource between the 'from' and 'to' dates.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate Arguments Of Public Methods",
            Justification = "Need method to allow build to succeed")]
        public int GetWorkingMinutesBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity)
        {
            // Replaced by the core count on success.
            int workingMinutes = 0;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreOnLoanGroupResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                // Loan group checks apply only when the flag says the group will be used.
                if (useOnLoanGroupResourceId)
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("onLoanGroupResourceIdentity", onLoanGroupResourceIdentity);

                    if (string.IsNullOrEmpty(onLoanGroupResourceIdentity.Id) && string.IsNullOrEmpty(onLoanGroupResourceIdentity.Name))
                    {
                        Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("onLoanGroupResourceIdentity id", onLoanGroupResourceIdentity.Id);
                    }
                }

                // Ensures a non-null loan group for conversion; with the flag false its contents
                // are irrelevant to this adapter.
                if (onLoanGroupResourceIdentity == null)
                {
                    onLoanGroupResourceIdentity = new ResourceIdentity();
                }

                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("toDate", toDate);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();

                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    coreOnLoanGroupResourceIdentity = onLoanGroupResourceIdentity.ConvertToCoreModel();

                    // The core minutes operation receives the same six arguments as the days and
                    // hours variants.
                    workingMinutes = proxy.GetWorkingMinutesBetweenDatesForResource(sessionId, coreResourceIdentity, fromDate, toDate, useOnLoanGroupResourceId, coreOnLoanGroupResourceIdentity);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return workingMinutes;
        }

        /// <summary>
        /// Returns the number of working seconds for the resource between the 'from' and 'to' dates.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate Arguments Of Public Methods",
            Justification = "Need method to allow build to succeed")]
        public int GetWorkingSecondsBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity)
        {
            // Replaced by the core count on success.
            int workingSeconds = 0;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreOnLoanGroupResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("toDate", toDate);

                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                // As in the other counts, the loan group is validated only when the caller asks
                // for it to be used.
                if (useOnLoanGroupResourceId)
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("onLoanGroupResourceIdentity", onLoanGroupResourceIdentity);

                    if (string.IsNullOrEmpty(onLoanGroupResourceIdentity.Id) && string.IsNullOrEmpty(onLoanGroupResourceIdentity.Name))
                    {
                        Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("onLoanGroupResourceIdentity id", onLoanGroupResourceIdentity.Id);
                    }
                }

                // An absent loan group is replaced by an empty identity before conversion.
                if (onLoanGroupResourceIdentity == null)
                {
                    onLoanGroupResourceIdentity = new ResourceIdentity();
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();

                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    coreOnLoanGroupResourceIdentity = onLoanGroupResourceIdentity.ConvertToCoreModel();

                    // The core seconds operation receives the resource, both dates, the flag and
                    // the loan group identity.
                    workingSeconds = proxy.GetWorkingSecondsBetweenDatesForResource(sessionId, coreResourceIdentity, fromDate, toDate, useOnLoanGroupResourceId, coreOnLoanGroupResourceIdentity);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return workingSeconds;
        }

        /// <summary>
        /// Returns the number of non-working seconds for the resource between the 'from' and 'to' dates.
        /// When less than 24 hours a day are defined for the worker, this will show the non-working time.
        /// The results are identical to GetLoanedTimeForResourceBetweenDates().
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <param name="onLoanGroupIdentity">Loan group identity of non-working time definitions.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate Arguments Of Public Methods",
            Justification = "Need method to allow build to succeed")]
        public int GetLoanedSecondsForResourceBetweenDates(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupIdentity)
        {
            // Holds the count of loaned seconds returned by the core service.
            int workingSeconds = 0;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreOnLoanGroupResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                // The loan group is mandatory here, unlike the working-time counts where it is
                // required only when a flag asks for it.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("onLoanGroupIdentity", onLoanGroupIdentity);

                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("toDate", toDate);

                // Either Id or Name identifies the resource.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                // The loan group must also carry an Id or a Name; both empty is rejected through
                // its Id.
                if (string.IsNullOrEmpty(onLoanGroupIdentity.Id) && string.IsNullOrEmpty(onLoanGroupIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("onLoanGroupIdentity id", onLoanGroupIdentity.Id);
                }

                if (onLoanGroupIdentity == null)
                {
                    onLoanGroupIdentity = new ResourceIdentity();
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();

                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    coreOnLoanGroupResourceIdentity = onLoanGroupIdentity.ConvertToCoreModel();

                    // There is no use-loan flag in this call: the loan group identity is always
                    // sent, and the reply is an int count of seconds.
                    workingSeconds = proxy.GetLoanedSecondsForResourceBetweenDates(sessionId, coreResourceIdentity, fromDate, toDate, coreOnLoanGroupResourceIdentity);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return workingSeconds;
        }

        /// <summary>
        /// Returns a TimePeriod object for the amount of time a worker/resource is not available (ie when 24 hours is not defined).
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <param name="onLoanGroupIdentity"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate Arguments Of Public Methods",
            Justification = "Need method to allow build to succeed")]
        public SDKTimePeriod GetLoanedTimeForResourceBetweenDates(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupIdentity)
        {
            // Built empty and filled from the core TimePeriod; the SDK type is reached through the
            // SDKTimePeriod alias.
            SDKTimePeriod timePeriod = new SDKTimePeriod();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreOnLoanGroupResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                // The loan group is mandatory, as in GetLoanedSecondsForResourceBetweenDates.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("onLoanGroupIdentity", onLoanGroupIdentity);

                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("toDate", toDate);

                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                // Both identities must carry an Id or a Name before the core call.
                if (string.IsNullOrEmpty(onLoanGroupIdentity.Id) && string.IsNullOrEmpty(onLoanGroupIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("onLoanGroupIdentity id", onLoanGroupIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();

                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    coreOnLoanGroupResourceIdentity = onLoanGroupIdentity.ConvertToCoreModel();

                    // Same inputs as GetLoanedSecondsForResourceBetweenDates, but the core answer
                    // is a TimePeriod rather than a count of seconds.
                    CoreTimePeriod loanedTimePeriod = proxy.GetLoanedTimeForResourceBetweenDates(sessionId, coreResourceIdentity, fromDate, toDate, coreOnLoanGroupResourceIdentity);

                    timePeriod.ConvertFromCoreModel(loanedTimePeriod);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return timePeriod;
        }

        /// <summary>
        /// Returns a breakdown of the hours provided into a time period much like GetTimeBreakdownFromSeconds, except it
        /// uses the working time definitions for the provided resource.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="hours"></param>
        /// <returns></returns>
        public SDKTimePeriod GetWorkingHoursBreakdownForResource(string sessionId, ResourceIdentity resourceIdentity, int hours)
        {
            // Filled from the core TimePeriod that breaks the given hours down.
            SDKTimePeriod timePeriod = new SDKTimePeriod();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);

                // Either Id or Name identifies the resource whose working time definitions are
                // used.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // The hour count is passed unchecked; the core service applies the resource's
                    // working time definitions and returns the breakdown as a core TimePeriod.
                    CoreTimePeriod coreTimePeriod = proxy.GetWorkingHoursBreakdownForResource(sessionId, coreResourceIdentity, hours);
                    timePeriod.ConvertFromCoreModel(coreTimePeriod);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return timePeriod;
        }

        /// <summary>
        /// Returns a breakdown of the minutes provided into a time period much like GetTimeBreakdownFromSeconds, except it
        /// uses the working time definitions for the provided resource.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="minutes"></param>
        /// <returns></returns>
        public SDKTimePeriod GetWorkingMinutesBreakdownForResource(string sessionId, ResourceIdentity resourceIdentity, int minutes)
        {
            // Filled from the core breakdown of the given minutes.
            SDKTimePeriod timePeriod = new SDKTimePeriod();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);

                // The usual Id-or-Name rule applies.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // minutes reaches the core service without a range check; the breakdown comes
                    // back as a core TimePeriod.
                    CoreTimePeriod coreTimePeriod = proxy.GetWorkingMinutesBreakdownForResource(sessionId, coreResourceIdentity, minutes);
                    timePeriod.ConvertFromCoreModel(coreTimePeriod);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return timePeriod;
        }

        /// <summary>
        /// Returns a breakdown of the seconds provided into a time period much like GetTimeBreakdownFromSeconds, except it
        /// uses the working time definitions for the provided resource.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="seconds"></param>
        /// <returns></returns>
        public SDKTimePeriod GetWorkingSecondsBreakdownForResource(string sessionId, ResourceIdentity resourceIdentity, int seconds)
        {
            // Filled from the core breakdown of the given seconds.
            SDKTimePeriod timePeriod = new SDKTimePeriod();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);

                // Either Id or Name must be set on the resource identity.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // seconds is forwarded unchanged and broken down by the core service using the
                    // resource's working time.
                    CoreTimePeriod coreTimePeriod = proxy.GetWorkingSecondsBreakdownForResource(sessionId, coreResourceIdentity, seconds);
                    timePeriod.ConvertFromCoreModel(coreTimePeriod);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return timePeriod;
        }

        /// <summary>
        /// Returns true or false depending on if the date and time passed in are working\business hours and minutes for the resource.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="dateToCheck"></param>
        /// <returns></returns>
        public bool IsWorkingDateTimeForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime dateToCheck)
        {
            // False is only a starting value; on success the core answer replaces it.
            bool workingDateTime = false;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("dateToCheck", dateToCheck);

                // The resource is identified by Id or Name; both empty is rejected.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // Both date and time of dateToCheck are sent; the decision is made entirely by
                    // the core service.
                    workingDateTime = proxy.IsWorkingDateTimeForResource(sessionId, coreResourceIdentity, dateToCheck);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return workingDateTime;
        }

        /// <summary>
        /// Returns true or false depending on if the date and time passed in are working days for the resource.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="dateToCheck"></param>
        /// <returns></returns>
        public bool IsWorkingDayForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime dateToCheck)
        {
            // Starting value only; the core answer replaces it.
            bool workingDay = false;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("dateToCheck", dateToCheck);

                // Either identity field satisfies this check.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // Only the day matters per the summary, but the full DateTime is passed and
                    // interpreted by the core service.
                    workingDay = proxy.IsWorkingDayForResource(sessionId, coreResourceIdentity, dateToCheck);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return workingDay;
        }

        /// <summary>
        /// Retrieves a list of skill levels for all resources for a process
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="processIdentity">Process identity specifying the process we are looking for</param>
        /// <returns>ResourceProcessSkillLevelCollection containing information about the skill levels of resources for the given process</returns>
        public ResourceProcessSkillLevelCollection GetResourceSkillLevelsForProcess(string sessionId, ProcessIdentity processIdentity)
        {
            // Returned to the caller after being filled with skill levels for every resource
            // associated with the process.
            ResourceProcessSkillLevelCollection resourceProcessSkillLevel = new ResourceProcessSkillLevelCollection();
            DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
                // The process is identified by Id or Name; only when both are empty is the Id
                // validated and rejected.
                if (string.IsNullOrEmpty(processIdentity.Id) && string.IsNullOrEmpty(processIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity id", processIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreProcessIdentity = processIdentity.ConvertToCoreModel();
                    // The core service collects the skill levels; the conversion turns its
                    // collection into the SDK shape.
                    DalsaTix.Core.Model.Resources.ResourceProcessSkillLevelCollection coreResourceProcessSkillLevel = proxy.GetResourceSkillLevelsForProcess(sessionId, coreProcessIdentity);
                    resourceProcessSkillLevel.ConvertFromCoreModel(coreResourceProcessSkillLevel);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return resourceProcessSkillLevel;
        }

        /// <summary>
        /// Applies the specified skill level to the given resource and process.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="processId">The process id.</param>
        /// <param name="skillLevel">The skill level.</param>
        /// <param name="comments">The comments.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <returns>The Modified Date</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public DateTime ApplySkillLevelToResourceAndProcess(string sessionId, ResourceIdentity resourceIdentity, ProcessIdentity processId, Sdk.Model.Server.SkillLevel skillLevel, string comments, bool overwrite)
        {
            // Converted process identity for the core call.
            DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = null;
            // Converted resource identity for the core call.
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            // Converted skill level for the core call.
            DalsaTix.Core.Model.Server.SkillLevel coreSkillLevel = null;
            try
            {
                // All three inputs must be non-null, but unlike
                // RemoveSkillLevelForResourceAndProcess no Id-or-Name check is applied to either
                // identity.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("skillLevel", skillLevel);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("processId", processId);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreProcessIdentity = processId.ConvertToCoreModel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // The skill level is converted alongside the two identities; all three
                    // conversions happen before the core call.
                    coreSkillLevel = skillLevel.ConvertToCoreModel();
                    // The modified date is returned from inside the using block; the factory is
                    // disposed after the core call returns and before the value reaches the
                    // caller. comments is not validated and may be null or empty.
                    return proxy.ApplySkillLevelToResourceAndProcess(sessionId, coreResourceIdentity, coreProcessIdentity, coreSkillLevel, comments, overwrite);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Removes the skill level for resource and process.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="comments">The comments.</param>
        /// <returns></returns>
        public bool RemoveSkillLevelForResourceAndProcess(string sessionId, ResourceIdentity resourceIdentity, ProcessIdentity processIdentity, string comments)
        {
            DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = null;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;

            try
            {
                // Both identities must be present and, below, carry an Id or a Name.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                // The process passes with either Id or Name; both empty is rejected through its
                // Id.
                if (string.IsNullOrEmpty(processIdentity.Id) && string.IsNullOrEmpty(processIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity id", processIdentity.Id);
                }

                // The resource follows the same rule as the process.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreProcessIdentity = processIdentity.ConvertToCoreModel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // The core boolean is returned straight to the caller; comments is forwarded
                    // without any check.
                    return proxy.RemoveSkillLevelForResourceAndProcess(sessionId, coreResourceIdentity, coreProcessIdentity, comments);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Gets the skill level of resource for process.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>The skill level of resource for process.</returns>
        public Sdk.Model.Server.SkillLevel GetSkillLevelOfResourceForProcess(string sessionId, ResourceIdentity resourceIdentity, ProcessIdentity processIdentity)
        {
            // Converted process identity for the lookup.
            DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = null;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            // Created before the call and filled from the core skill level, so a successful call
            // returns this instance.
            Sdk.Model.Server.SkillLevel skillLevel = new Sdk.Model.Server.SkillLevel();
            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                // Each identity needs an Id or a Name; the process is checked first, so an empty
                // process is reported before an empty resource.
                if (string.IsNullOrEmpty(processIdentity.Id) && string.IsNullOrEmpty(processIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity id", processIdentity.Id);
                }

                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreProcessIdentity = processIdentity.ConvertToCoreModel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // The core service finds the skill level for this pair; this method only
                    // converts it into the SDK type.
                    DalsaTix.Core.Model.Server.SkillLevel coreSkillLevel = proxy.GetSkillLevelOfResourceForProcess(sessionId, coreResourceIdentity, coreProcessIdentity);
                    skillLevel.ConvertFromCoreModel(coreSkillLevel);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return skillLevel;
        }

        /// <summary>
        /// Gets the skill levels of processes for specific resource.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>Resource Process Skill Level Collection</returns>
        public ResourceProcessSkillLevelCollection GetProcessSkillLevelsForResource(string sessionId, ResourceIdentity resourceIdentity)
        {
            // Converted resource identity for the lookup.
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            // Returned to the caller after being filled with the process skill levels for this
            // resource.
            ResourceProcessSkillLevelCollection resourceProcessSkillLevel = new ResourceProcessSkillLevelCollection();
            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

                // The resource passes with either Id or Name.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // This is the mirror of GetResourceSkillLevelsForProcess: one resource, many
                    // processes, returned in the same collection type.
                    DalsaTix.Core.Model.Resources.ResourceProcessSkillLevelCollection coreProcessSkillLevelCollection = proxy.GetProcessSkillLevelsForResource(sessionId, coreResourceIdentity);
                    resourceProcessSkillLevel.ConvertFromCoreModel(coreProcessSkillLevelCollection);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return resourceProcessSkillLevel;
        }

        /// <summary>
        /// Gets the available resources with skill levels for activities.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="activities">The activities.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <returns>The list of available resources</returns>
        public AvailableResources GetAvailableResourcesWithSkillLevelForActivities(string sessionId, ProcessActivityIdentityCollection activities, DateTime startDate, DateTime endDate)
        {
            // Always returned on success, filled from whatever the core service reports.
            AvailableResources availableResources = new AvailableResources();
            // The SDK activity identities are copied into this core collection and then expanded
            // into core ActivityData before the core call.
            DalsaTix.Core.Model.Activities.ProcessActivityIdentityCollection coreActivityIdentityCollection = new DalsaTix.Core.Model.Activities.ProcessActivityIdentityCollection();

            try
            {
                // Only the activities are required; the dates are value types and are not
                // range-checked, so an end before the start is sent as given.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("activities", activities);

                // Both bounds are widened to whole days: the start moves to midnight and the end
                // to 23:59:59 of its own day. Example: a start at 14:25 and an end at 08:10 on a
                // later day become 00:00:00 and 23:59:59 of those days. The new values carry no
                // milliseconds.
                DateTime coreStartDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, default(int), default(int), default(int));
                DateTime coreEndDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, 23, 59, 59);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // The SDK collection is converted into the core identity collection created
                    // above rather than into a new one.
                    activities.ConvertCollectionToCoreModel(coreActivityIdentityCollection);
                    DalsaTix.Core.Model.Activities.ActivityDataCollection activityData = new DalsaTix.Core.Model.Activities.ActivityDataCollection();
                    // ConvertToActivityData turns the identity collection into the ActivityData
                    // shape that the core operation accepts.
                    activityData.ConvertToActivityData(coreActivityIdentityCollection);
                    DalsaTix.Core.Model.Resources.AvailableResources coreAvailableResources = proxy.GetAvailableResourcesWithSkillLevelForActivities(sessionId, activityData, coreStartDate, coreEndDate);
                    // The pre-built SDK object is always the one returned, filled from the core
                    // reply.
                    availableResources.ConvertFromCoreModel(coreAvailableResources);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return availableResources;
        }

        /// <summary>
        /// Gets the available resources with skill levels for activities.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="activities">The activities.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public Sdk.Model.Resources.AvailableResources GetAvailableResourcesWithSkillLevelForActivities2(string sessionId, Sdk.Model.Activities.JobActivityIdentityCollection activities, DateTime startDate, DateTime endDate)
        {
            // Starts as null and is created only when the core service answers with a non-null
            // object, so this variant can return null to the caller.
            Sdk.Model.Resources.AvailableResources availableResources = null;
            // The job activity identities are copied into this core collection before being
            // expanded into ActivityData.
            DalsaTix.Core.Model.Activities.JobActivityIdentityCollection activityIdCollection = new DalsaTix.Core.Model.Activities.JobActivityIdentityCollection();
            
            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("activities", activities);

                // Same whole-day widening as the first variant: midnight at the start, 23:59:59 at
                // the end, each on its own date.
                DateTime coreStartDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0);
                DateTime coreEndDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, 23, 59, 59);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    activities.ConvertCollectionToCoreModel(activityIdCollection);
                    DalsaTix.Core.Model.Activities.ActivityDataCollection activityData = new DalsaTix.Core.Model.Activities.ActivityDataCollection();
                    // The job activity identities are expanded into ActivityData just as the
                    // process activity identities are in the first variant.
                    activityData.ConvertToActivityData(activityIdCollection);
                    // Both variants reach the same core operation; they differ in the SDK activity
                    // type they accept and in returning null rather than an empty object.
                    DalsaTix.Core.Model.Resources.AvailableResources coreAvailableResources = proxy.GetAvailableResourcesWithSkillLevelForActivities(sessionId, activityData, coreStartDate, coreEndDate);
                    if (coreAvailableResources != null)
                    {
                        availableResources = new Sdk.Model.Resources.AvailableResources();
                        availableResources.ConvertFromCoreModel(coreAvailableResources);
                    }
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return availableResources;
        }

        /// <summary>
        /// Gets the available resources with skill levels for process.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="onLoanGroupResourceIdentity">The on loan group</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="skillLevel">The skill level.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate Arguments Of Public Methods",
            Justification = "Need method to allow build to succeed")]
        public ResourceAvailabilityCollection GetAvailableResourcesWithSkillLevelForProcess(string sessionId, ResourceIdentity onLoanGroupResourceIdentity, ProcessIdentity processIdentity, short skillLevel, DateTime startDate, DateTime endDate)
        {
            // Returned on success, filled with the availability records from the core service.
            ResourceAvailabilityCollection availableResources = new ResourceAvailabilityCollection();

            // Stays null when the caller gives no loan group.
            DalsaTix.Core.Model.Resources.ResourceIdentity coreOnLoanGroupResourceIdentity = null;
            DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = null;

            try
            {
                // The process is required and must carry an Id or a Name; the loan group is
                // optional.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                if (string.IsNullOrEmpty(processIdentity.Id) && string.IsNullOrEmpty(processIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity id", processIdentity.Id);
                }

                // The date range is widened to whole days exactly as in the activity-based
                // methods.
                DateTime coreStartDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0);
                DateTime coreEndDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, 23, 59, 59);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();

                    coreProcessIdentity = processIdentity.ConvertToCoreModel();
                    // When the loan group is absent, null is sent to the core service rather than
                    // an empty identity as in the working-time counts.
                    if (onLoanGroupResourceIdentity != null)
                    {
                        coreOnLoanGroupResourceIdentity = onLoanGroupResourceIdentity.ConvertToCoreModel();
                    }

                    // skillLevel is a short forwarded without a range check.
                    DalsaTix.Core.Model.Resources.ResourceAvailabilityCollection coreAvailableResources = proxy.GetAvailableResourcesWithSkillLevelForProcess(sessionId, coreOnLoanGroupResourceIdentity, coreProcessIdentity, skillLevel, coreStartDate, coreEndDate);

                    availableResources.ConvertFromCoreModel(coreAvailableResources);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return availableResources;
        }

        /// <summary>
        /// Update delegation information.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="delegateInfo">Delegation information to update.</param>
        /// <param name="overwrite">Flag to overwrite regardless of modified date.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public void UpdateDelegation(string sessionId, DelegateInfo delegateInfo, bool overwrite)
        {
            // Holds the converted core delegation record.
            DalsaTix.Core.Model.Resources.DelegateInfo newDelInfo = null;
            try
            {
                // The delegation record must be supplied; its contents are not checked here.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("delegateInfo", delegateInfo);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    newDelInfo = delegateInfo.ConvertToCoreModel();
                    // Calls the core ModifyDelegation operation; the overwrite flag is a separate
                    // argument rather than a property set on the converted object.
                    proxy.ModifyDelegation(sessionId, newDelInfo, overwrite);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// End the delegation by resource id.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="delegator">Delegator identifier.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public void UnDelegate(string sessionId, ResourceIdentity delegator)
        {
            // Holds the converted delegator identity.
            DalsaTix.Core.Model.Resources.ResourceIdentity newdelegator = null;
            try
            {
                // Only null is rejected; the delegator's Id and Name are not checked.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("delegator", delegator);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    newdelegator = delegator.ConvertToCoreModel();
                    // Ending the delegation is done entirely by the core service; nothing is
                    // returned.
                    proxy.UnDelegate(sessionId, newdelegator);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Get all delegations in the process space.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <returns>A DelegateInfoCollection item that contains all delegation info in the process space.</returns>
        public DelegateInfoCollection GetDelegations(string sessionId)
        {
            // Created before the call so a successful request always returns a collection, filled
            // from the core delegation list.
            DelegateInfoCollection infoColl = new DelegateInfoCollection();
            try
            {
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // No argument besides the session is needed; the core service returns every
                    // delegation it holds for that session's process space.
                    DalsaTix.Core.Model.Resources.DelegateInfoCollection coreInfoColl = proxy.GetDelegations(sessionId);
                    infoColl.ConvertFromCoreModel(coreInfoColl);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return infoColl;
        }

        /// <summary>
        /// Retrieves the resources on loan.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <param name="onLoanGroup">The loan group .</param>
        /// <returns>(ResourceOnLoan) to return.</returns>
        public ResourceOnLoanCollection GetResourcesOnLoanBetweenDates(string sessionId, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroup)
        {
            // Converted loan group identity.
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            // Returned to the caller after being filled with the resources on loan.
            ResourceOnLoanCollection onLoanCollection = new ResourceOnLoanCollection();
            try
            {
                // Only the loan group needs to be non-null; its Id and Name are not checked.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("onLoanGroup", onLoanGroup);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("toDate", toDate);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = onLoanGroup.ConvertToCoreModel();
                    // The core operation takes the dates before the group, the reverse of this SDK
                    // signature, so argument order matters when changing either side.
                    DalsaTix.Core.Model.Resources.ResourceOnLoanCollection coreCollection = proxy.GetResourcesOnLoanBetweenDates(sessionId, fromDate, toDate, coreResourceIdentity);
                    onLoanCollection.ConvertFromCoreModel(coreCollection);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return onLoanCollection;
        }

        /// <summary>
        /// Retrieves the members of a worker group resource.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="groupResourceId">The group resource id.</param>
        /// <param name="useManualWorkAllocationExclusion">if set to <c>true</c> [use manual work allocation exclusion].</param>
        /// <returns>A collection of ResourceSummarys</returns>
        public ResourceSummaryCollection GetMembersOfGroup(string sessionId, ResourceIdentity groupResourceId, bool useManualWorkAllocationExclusion)
        {
            // Converted group identity for the member lookup.
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceId = null;
            // Returned to the caller after being filled with the group's members.
            ResourceSummaryCollection resourceCollection = new ResourceSummaryCollection();
            try
            {
                // The group must be supplied; its Id and Name are not checked here.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("groupResourceId", groupResourceId);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceId = groupResourceId.ConvertToCoreModel();
                    // useManualWorkAllocationExclusion is forwarded, and the fourth argument is
                    // fixed at true for every SDK caller.
                    DalsaTix.Core.Model.Resources.ResourceSummaryCollection coreResourceCollection = proxy.GetMembersOfGroup(sessionId, coreResourceId, useManualWorkAllocationExclusion, true);
                    resourceCollection.ConvertFromCoreModel(coreResourceCollection);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return resourceCollection;
        }

        /// <summary>
        /// Gets the net time between dates for resource.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resorce identity..</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <param name="onLoanGroupIdentity">The on loan group.</param>
        /// <returns></returns>
        public NetTimeForResource GetNetTimeBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, int workloadInSeconds, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupIdentity)
        {
            // Created empty and filled from the core NetTimeForResource reply.
            NetTimeForResource netTimeForResource = new NetTimeForResource();
            // Converted resource identity.
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            // Stays null when no loan group is supplied.
            DalsaTix.Core.Model.Resources.ResourceIdentity coreOnLoanResourceIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("toDate", toDate);

                // The resource must carry an Id or a Name.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // The loan group is optional: when it is null the core identity stays null.
                    // workloadInSeconds is forwarded unchecked.
                    if(onLoanGroupIdentity != null)
                        coreOnLoanResourceIdentity = onLoanGroupIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Resources.NetTimeForResource coreResourceCollection = proxy.GetNetTimeBetweenDatesForResource(sessionId, coreResourceIdentity, workloadInSeconds, fromDate, toDate, coreOnLoanResourceIdentity);
                    netTimeForResource.ConvertFromCoreModel(coreResourceCollection);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return netTimeForResource;
        }

        /// <summary>
        /// Get the delegate information with a delegator specified.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="delegatorResource">Delegator identity.</param>
        /// <returns>A Delegate that contains information for the delegate with the specified delegator.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:Correct Class in return typr name", Justification = "System Delegate class has to be used with SDK delegate")]
        public Sdk.Model.Resources.Delegate GetDelegation(string sessionId, ResourceIdentity delegatorResource)
        {
            // The returned Delegate is filled by copying properties from an intermediate SDK
            // DelegateInfo rather than by converting directly from the core model.
            Sdk.Model.Resources.Delegate del = new Sdk.Model.Resources.Delegate();
            // Intermediate object that receives the converted core record before its properties
            // are copied across.
            DelegateInfo delInfo = new DelegateInfo();
            DalsaTix.Core.Model.Resources.ResourceIdentity newdelegatorResource = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("delegatorResource", delegatorResource);
                // The delegator passes with either Id or Name; both empty is rejected through the
                // Id.
                if (string.IsNullOrEmpty(delegatorResource.Id) && string.IsNullOrEmpty(delegatorResource.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("delegatorResource id", delegatorResource.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    newdelegatorResource = delegatorResource.ConvertToCoreModel();
                    // The core operation is RetrieveDelegationInfo, looked up by the delegator
                    // identity.
                    DalsaTix.Core.Model.Resources.DelegateInfo coreDelInfo = proxy.RetrieveDelegationInfo(sessionId, newdelegatorResource);
                    delInfo.ConvertFromCoreModel(coreDelInfo);
                    // Only these seven properties are copied onto the returned Delegate; a
                    // property added to either type needs its own line here to reach the caller.
                    del.Delegatee = delInfo.Delegatee;
                    del.Delegator = delInfo.Delegator;
                    del.CreationDate = delInfo.CreationDate;
                    del.LastModifiedDate = delInfo.LastModifiedDate;
                    del.EndDate = delInfo.EndDate;
                    del.CreatedBy = delInfo.CreatedBy;
                    del.LastModifiedBy = delInfo.LastModifiedBy;
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return del;
        }

        /// <summary>
        /// Adds a new member to a worker group resource.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="groupResource">Resource identity of group to which members should be added.</param>
        /// <param name="memberResource">Resource identity of the worker group resource to be added.</param>
        public void AddWorkerGroupResourceMember(string sessionId, ResourceIdentity groupResource, ResourceIdentity memberResource)
        {
            try
            {
                // Both identities must be non-null before their Id and Name are inspected.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", groupResource);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", memberResource);
                // The group needs an Id or a Name; both empty is rejected through its Id.
                if (string.IsNullOrEmpty(groupResource.Id) && string.IsNullOrEmpty(groupResource.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("groupResource id", groupResource.Id);
                }

                // The member follows the same rule as the group.
                if (string.IsNullOrEmpty(memberResource.Id) && string.IsNullOrEmpty(memberResource.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("memberResource id", memberResource.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity coreGroupResource = groupResource.ConvertToCoreModel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity coreMemberResource = memberResource.ConvertToCoreModel();
                    // Memberships are always treated as imported when a member is added through
                    // this SDK method.
                    bool importResourceMemberships = true;
                    // The core AddGroupResourceMember operation performs the addition; nothing is
                    // returned.
                    proxy.AddGroupResourceMember(sessionId, coreGroupResource, coreMemberResource, importResourceMemberships);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Checks if the resource exists based on the resource identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>true or false</returns>
        public bool DoesResourceExist(string sessionId, ResourceIdentity resourceIdentity)
        {
            // False until the core answer replaces it.
            bool exists = false;

            try
            {
                // Only null is rejected; an identity with empty Id and Name is still sent to the
                // existence check.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity resource = resourceIdentity.ConvertToCoreModel();
                    // CheckIfResourceExists gets the converted identity unchanged and its boolean
                    // is returned as the answer.
                    exists = proxy.CheckIfResourceExists(sessionId, resource);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return exists;
        }

        /// <summary>
        /// Gets the resource id from a resource identity by name.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>The resource id</returns>
        public ResourceIdentity GetResourceIdFromResourceIdentity(string sessionId, ResourceIdentity resourceIdentity)
        {
            // Filled from the identity the core service resolves by name.
            ResourceIdentity identity = new ResourceIdentity();

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                // A non-empty Name is required because the lookup is done by name through
                // GetIdFromResourceName; the Id may be empty.
                Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceIdentity Id", resourceIdentity.Name);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity resource = resourceIdentity.ConvertToCoreModel();
                    // The core service fills in the Id for the given name and returns a core
                    // identity, which is converted into the SDK identity returned.
                    DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = proxy.GetIdFromResourceName(sessionId, resource);
                    identity.ConvertFromCoreModel(coreResourceIdentity);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return identity;
        }

        /// <summary>
        /// Gets the resource email address
        /// </summary>
        /// <param name="sessionId">Session Identity</param>
        /// <param name="resourceIdentity">Worker Resource Identity</param>
        /// <returns>Email Address of the resource</returns>
        public string GetResourceEmailAddress(string sessionId, ResourceIdentity resourceIdentity)
        {
            // Starts empty and is replaced by the core reply on success.
            string emailAddress = string.Empty;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                // The resource passes with either Id or Name.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }
                
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity resource = resourceIdentity.ConvertToCoreModel();
                    // The address string is returned as the core service gives it.
                    emailAddress = proxy.GetResourceEmailAddress(sessionId, resource);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return emailAddress;
        }

        /// <summary>
        /// Gets the resource supervisor
        /// </summary>
        /// <param name="sessionId">session Identity</param>
        /// <param name="resourceIdentity">Worker Resource Identity</param>
        /// <returns>Resoruce Identity of the Supervisor</returns>
        public ResourceIdentity GetResourceSupervisor(string sessionId, ResourceIdentity resourceIdentity)
        {
            // Returned to the caller after being filled from the supervisor's core identity.
            ResourceIdentity supervisor = new ResourceIdentity();

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                // Either Id or Name must be present on the worker identity.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity resource = resourceIdentity.ConvertToCoreModel();
                    // GetSupervisorDetails takes only the Id string of the converted identity, not
                    // the whole identity object.
                    DalsaTix.Core.Model.Resources.ResourceIdentity coreResource = proxy.GetSupervisorDetails(sessionId, resource.Id);
                    supervisor.ConvertFromCoreModel(coreResource);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return supervisor;
        }

        /// <summary>
        /// Gets the resource working group
        /// </summary>
        /// <param name="sessionId">session Identity</param>
        /// <param name="resourceIdentity">Worker Resource Identity</param>
        /// <returns>Resoruce Identity of the resource's working group</returns>
        public ResourceIdentity GetResourceWorkingGroup(string sessionId, ResourceIdentity resourceIdentity)
        {
            // Returned empty when the resource has no working group, otherwise filled from the
            // core reply.
            ResourceIdentity workingGroup = new ResourceIdentity();

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                // Either Id or Name must be set.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity resource = resourceIdentity.ConvertToCoreModel();
                    // The variable is reused for the reply, and the core operation receives only
                    // the Id string of the converted identity.
                    resource = proxy.GetWorkingGroupForResource(sessionId, resource.Id);

                    // A null reply skips conversion, so the caller receives an empty identity
                    // rather than null when no working group is found.
                    if (resource != null)
                    {
                        workingGroup.ConvertFromCoreModel(resource);
                    }
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return workingGroup;
        }

        /// <summary>
        /// Retrieves summaries of process definitions associated with the specified resource. This may be direct
        /// or indirect through group association. A worker is associated with the same processes that their
        /// subordinate groups are.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>Collection of ProcessIdentity objects</returns>
        public ProcessIdentityCollection GetAssociatedProcesses(string sessionId, ResourceIdentity resourceIdentity)
        {
            // Returned on success, filled with the associated processes.
            ProcessIdentityCollection processCollection = new ProcessIdentityCollection();
            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                // The resource passes with either Id or Name.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceIdentity id", resourceIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity resource = resourceIdentity.ConvertToCoreModel();
                    // The core operation is named GetAssociatedMaps; its ProcessIdentityCollection
                    // reply is converted into the SDK collection.
                    DalsaTix.Core.Model.Processes.ProcessIdentityCollection coreCollection = proxy.GetAssociatedMaps(sessionId, resource);
                    processCollection.ConvertFromCoreModel(coreCollection);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return processCollection;
        }

        /// <summary>
        /// Returns the list of resources that are currenly members of the specified role.
        /// </summary>
        /// <param name="sessionId">Session ID of the user requesting the role members.
        /// Requires permission to access the SDK.</param>
        /// <param name="roleIdentity">The identity of the role for which the member list is required.</param>
        /// <returns>The list of resource IDs of the role members.</returns>
        public ResourceIdentityCollection GetRoleMembers(string sessionId, ResourceIdentity roleIdentity)
        {
            // Returned on success, filled with the identities of the role's members.
            ResourceIdentityCollection roleMembers = new ResourceIdentityCollection();

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
                // The role must carry an Id or a Name.
                if (string.IsNullOrEmpty(roleIdentity.Id) && string.IsNullOrEmpty(roleIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("roleIdentity id", roleIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = roleIdentity.ConvertToCoreModel();
                    // Roles are addressed with the same resource identity type as workers and
                    // groups.
                    DalsaTix.Core.Model.Resources.ResourceIdentityCollection coreRoleMembers = proxy.GetRoleMembers(sessionId, coreResourceIdentity);

                    roleMembers.ConvertFromCoreModel(coreRoleMembers);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return roleMembers;
        }

        /// <summary>
        /// Gets the email addresses of the specified resources.
        /// </summary>
        /// <param name="sessionId">The identity for the user requesting the email addresses.</param>
        /// <param name="resources">A list of resource IDs for which to retrieve email addresses</param>
        /// <returns>A list of resource identities including email addresses</returns>
        public ResourceIdentity2Collection GetResourcesEmailAddresses(string sessionId, ResourceIdentityCollection resources)
        {
            // Returned on success, filled from the core reply that carries the email addresses.
            ResourceIdentity2Collection emailAddresses = new ResourceIdentity2Collection();

            try
            {
                // The list must be non-null; an empty list is still sent to the core service.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resources", resources);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentityCollection coreResourceIdList = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();

                    // The SDK identities are converted into the core list created just above.
                    resources.ConvertCollectionToCoreModel(coreResourceIdList);

                    // The same core variable first carries the requested ids and is then replaced
                    // by the core reply; that reply is converted into ResourceIdentity2Collection.
                    coreResourceIdList = proxy.GetResourcesEmailAddresses(sessionId, coreResourceIdList);
                    emailAddresses.ConvertFromCoreModel(coreResourceIdList);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return emailAddresses;
        }

        /// <summary>
        /// Update the supervisor for a worker resource
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resourceIdentity">Worker Resource to update</param>
        /// <param name="supervisorIdentity">Supervisor to change to</param>
        public void UpdateResourceSupervisor(string sessionId, ResourceIdentity resourceIdentity, ResourceIdentity supervisorIdentity)
        {
            try
            {
                // Both identities must be non-null and each needs an Id or a Name.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("supervisorIdentity", supervisorIdentity);
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceIdentity id", resourceIdentity.Id);
                }

                // The supervisor follows the same Id-or-Name rule as the worker.
                if (string.IsNullOrEmpty(supervisorIdentity.Id) && string.IsNullOrEmpty(supervisorIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("supervisorIdentity id", supervisorIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity resource = resourceIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity supervisor = supervisorIdentity.ConvertToCoreModel();
                    // Only the Id strings of the two converted identities reach ModifySupervisor;
                    // nothing is returned.
                    proxy.ModifySupervisor(sessionId, resource.Id, supervisor.Id);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Update the working group for a worker resource
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resourceIdentity">Worker Resource to update</param>
        /// <param name="workingGroup">Working Group to change to</param>
        public void UpdateResourceWorkingGroup(string sessionId, ResourceIdentity resourceIdentity, ResourceIdentity workingGroup)
        {
            try
            {
                // Only null checks are made here; neither identity is checked for an Id or a Name.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("workingGroup", workingGroup);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity resource = resourceIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity workingGroupResource = workingGroup.ConvertToCoreModel();
                    // ModifyResourceWorkingGroup receives only the Id strings of the converted
                    // resource and working group.
                    proxy.ModifyResourceWorkingGroup(sessionId, resource.Id, workingGroupResource.Id);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Removes the work allocation rule from the group.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="groupIdentity">The group identity.</param>
        /// <param name="ruleIdentity">The rule identity.</param>
        public void RemoveWorkAllocationRuleFromGroup(string sessionId, ResourceIdentity groupIdentity, Sdk.Model.WorkAllocation.WorkAllocationRuleIdentity ruleIdentity)
        {
            try
            {
                // The group must be non-null; the rule must be non-null and carry a non-empty Id.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("groupIdentity", groupIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ruleIdentity", ruleIdentity);
                // A Name alone does not identify the rule here, because only its Id is sent to the
                // core service.
                Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("ruleIdentity Id", ruleIdentity.Id);

                // The group passes with either Id or Name.
                if (string.IsNullOrEmpty(groupIdentity.Id) && string.IsNullOrEmpty(groupIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("groupIdentity id", groupIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity coreGroupId = groupIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity coreRuleId = ruleIdentity.ConvertToCoreModel();
                    // The core call receives only the Id strings of the converted group and rule.
                    proxy.RemoveWorkAllocationRuleFromGroup(sessionId, coreGroupId.Id, coreRuleId.Id);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Gets the productivity for team resources.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="team">The team.</param>
        /// <returns></returns>
        public Sdk.Model.Productivity.TeamProductivityInfo GetProductivityForTeamResources(string sessionId, Sdk.Model.Resources.ResourceIdentity team)
        {
            // Created empty and filled from the core productivity record for the team.
            Sdk.Model.Productivity.TeamProductivityInfo teamProductivityInfo = new Sdk.Model.Productivity.TeamProductivityInfo();

            try
            {
                // The team identity must be supplied; its Id and Name are not checked.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("team ResourceIdentity", team);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity coreTeam = team.ConvertToCoreModel();

                    // The core service gathers the productivity data; this method only converts
                    // the team in and the result out.
                    DalsaTix.Core.Model.Productivity.TeamProductivityInfo coreTeamProductivityInfo = proxy.GetProductivityForTeamResources(sessionId, coreTeam);

                    teamProductivityInfo.ConvertFromCoreModel(coreTeamProductivityInfo);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return teamProductivityInfo;
        }

        /// <summary>
        /// Gets the resource note count.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="ownerId">The owner identifier.</param>
        /// <param name="status">The status.</param>
        /// <returns>the count of notes depending on the status</returns>
        public int GetResourceNoteCount(string sessionId, Sdk.Model.Resources.ResourceIdentity ownerId, short status)
        {
            // Zero until the core count replaces it.
            int count = 0;
            try
            {
                // The owner identity must be present.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", ownerId);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity coreresourceId = ownerId.ConvertToCoreModel();
                    // status is a short forwarded unchanged, and the returned count is whatever
                    // the core service reports for that status.
                    count = proxy.GetResourceNoteCount(sessionId, coreresourceId, status);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return count;
        }

        /// <summary>
        /// Gets the notes.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="ownerId">The owner identifier.</param>
        /// <param name="noteFilter">The note filter.</param>
        /// <returns>A NoteCollection will all the notes satifying the filter parameters</returns>
        public Sdk.Model.Server.NoteCollection GetNotes(string sessionId, Sdk.Model.Resources.ResourceIdentity ownerId, Sdk.Model.Server.NoteFilter noteFilter)
        {
            // Created empty, so a null core reply still gives the caller a non-null note
            // collection.
            Sdk.Model.Server.NoteCollection notes = new Sdk.Model.Server.NoteCollection();
            // Stays null when the caller passes no filter.
            DalsaTix.Core.Model.Server.NoteFilter coreNoteFilter = null;

            try
            {
                // The owner must be supplied; the filter is optional.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", ownerId);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity coreresourceId = ownerId.ConvertToCoreModel();
                    // A supplied filter is converted; otherwise null goes to the core service.
                    if (noteFilter != null)
                    {
                        coreNoteFilter = noteFilter.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Server.NoteCollection coreNotes = proxy.GetNotes(sessionId, coreresourceId, coreNoteFilter);

                    // A null core reply skips conversion and leaves the empty collection to be
                    // returned.
                    if (coreNotes != null)
                    {
                        notes.ConvertFromCoreModel(coreNotes);
                    }
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return notes;
        }

        /// <summary>
        /// Adds the note.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="ownerId">The owner identifier.</param>
        /// <param name="subject">The subject.</param>
        /// <param name="noteText">The note text.</param>
        /// <returns>the Id of the newly added note</returns>
        public string AddNote(string sessionId, Sdk.Model.Resources.ResourceIdentity ownerId, string subject, string noteText)
        {
            // Starts empty and is replaced by the note Id from the core service.
            string noteId = string.Empty;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", ownerId);
                // The subject must contain visible text; the note text itself is not checked and
                // may be null or empty.
                Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("subject", subject);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity coreOwnerId = ownerId.ConvertToCoreModel();
                    // The Id of the new note comes straight from the core AddNote call.
                    noteId = proxy.AddNote(sessionId, coreOwnerId, subject, noteText);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return noteId;
        }

        /// <summary>
        /// Updates the notes status.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="noteIdCollection">The note collection.</param>
        /// <param name="status">The status.</param>
        public void UpdateNotesStatus(string sessionId, Sdk.Model.Resources.NoteIdentityCollection noteIdCollection, short status)
        {
            try
            {
                // The note id collection must be non-null; an empty collection is still sent.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("NoteIdentityCollection", noteIdCollection);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // The SDK note ids are copied into this new core collection before the status
                    // change.
                    DalsaTix.Core.Model.Resources.NoteIdentityCollection coreNoteIdColl = new DalsaTix.Core.Model.Resources.NoteIdentityCollection();
                    noteIdCollection.ConvertCollectionToCoreModel(coreNoteIdColl);
                    // status is a short forwarded unchanged to every note in the collection;
                    // nothing is returned.
                    proxy.UpdateNotesStatus(sessionId, coreNoteIdColl, status);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Get the skill level history associated with the resource identity and \or process identity
        /// If User omits resource and Process Identities, then all history will be returned for the Inbox resource
        /// If User provides resource Identity, and omits process identity, then all history for the resource will be returned.
        /// If User provides Process Identity, and omits resource identity, then all history for the process will be returned
        /// If User Provides both Resource and Process Identities, then all history for a particular resource <-> process association will be returned
        /// </summary>
        /// <param name="sessionId">ID of the user requesting the skill history</param>
        /// <param name="resourceIdentity">Optional: The Resource Identity.  If not provided, resource history will not be considered when returning skill level history data</param>
        /// <param name="processIdentity">Optional: The Process Identity.  If not provided, process history will not be considered when returning skill level history data</param>
        /// <returns>An collection of skill level history objects</returns>
        public Sdk.Model.Resources.SkillLevelHistoryCollection GetSkillLevelHistory(string sessionId, Sdk.Model.Resources.ResourceIdentity resourceIdentity, Sdk.Model.Processes.ProcessIdentity processIdentity)
        {
            Sdk.Model.Resources.SkillLevelHistoryCollection skillLevelHistoryCollection = new Sdk.Model.Resources.SkillLevelHistoryCollection();

            try
            {
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // Defaults are empty core identities, not null, so an omitted resource or
                    // process reaches the core service as an empty identity.
                    DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                    DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = new DalsaTix.Core.Model.Processes.ProcessIdentity();
                    // A supplied resource identity replaces the empty default.
                    if (resourceIdentity != null)
                    {
                        coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    }

                    // A supplied process identity replaces its empty default in the same way.
                    if (processIdentity != null)
                    {
                        coreProcessIdentity = processIdentity.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Audit.SkillLevelHistoryCollection coreSkillLevelHistoryCollection = proxy.GetSkillLevelHistory(sessionId, coreResourceIdentity, coreProcessIdentity);

                    // A null core reply leaves the empty SDK collection to be returned.
                    if (coreSkillLevelHistoryCollection != null)
                    {
                        skillLevelHistoryCollection.ConvertFromCoreModel(coreSkillLevelHistoryCollection);
                    }
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return skillLevelHistoryCollection;
        }

        /// <summary>
        /// Gets the loaned time for resources between dates.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <param name="onLoanGroup">The on loan group.</param>
        /// <returns></returns>
        public NetTimeForResource GetLoanedTimeForResourcesBetweenDates(string sessionId, ResourceIdentity resourceIdentity, int workloadInSeconds, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroup)
        {
            // Created empty and filled from the core NetTimeForResource reply.
            NetTimeForResource netTimeForResource = new NetTimeForResource();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreOnLoanResourceIdentity = null;

            try
            {
                // Unlike GetNetTimeBetweenDatesForResource, the loan group is mandatory here.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("onLoanGroupIdentity", onLoanGroup);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("toDate", toDate);

                // The resource needs an Id or a Name.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                // The loan group needs an Id or a Name as well.
                if (string.IsNullOrEmpty(onLoanGroup.Id) && string.IsNullOrEmpty(onLoanGroup.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("onLoanGroup id", onLoanGroup.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    coreOnLoanResourceIdentity = onLoanGroup.ConvertToCoreModel();
                    // The core GetLoanedTimeForResourcesBetweenDates operation takes the same
                    // arguments as the net time call, with the loan group always present.
                    DalsaTix.Core.Model.Resources.NetTimeForResource coreResourceCollection = proxy.GetLoanedTimeForResourcesBetweenDates(sessionId, coreResourceIdentity, workloadInSeconds,fromDate, toDate, coreOnLoanResourceIdentity);
                    netTimeForResource.ConvertFromCoreModel(coreResourceCollection);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return netTimeForResource;
        }

        /// <summary>
        /// Determines whether [is resource in group] [the specified session id].
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="groupIdentity">The group identity.</param>
        /// <returns>True or false depending on whether the resource is in the group's membership</returns>
        public bool IsResourceInGroup(string sessionId, ResourceIdentity resourceIdentity, ResourceIdentity groupIdentity)
        {
            // False until the core answer replaces it.
            bool isResourceInGroup = false;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreGroupIdentity = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("groupIdentity", groupIdentity);

                // Each identity must carry an Id or a Name; the resource is checked before the
                // group.
                if (string.IsNullOrEmpty(resourceIdentity.Id) && string.IsNullOrEmpty(resourceIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                }

                if (string.IsNullOrEmpty(groupIdentity.Id) && string.IsNullOrEmpty(groupIdentity.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("groupIdentity id", groupIdentity.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // AutomaticallyPopulate is switched off on each core identity after
                    // conversion; the conversion creates the object, so the property can only be
                    // set once it exists.
                    coreResourceIdentity.AutomaticallyPopulate = false;
                    coreGroupIdentity = groupIdentity.ConvertToCoreModel();
                    coreGroupIdentity.AutomaticallyPopulate = false;
                    // The membership check is answered by the core service using the two adjusted
                    // identities.
                    isResourceInGroup = proxy.IsResourceInGroup(sessionId, coreResourceIdentity, coreGroupIdentity);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return isResourceInGroup;
        }

        /// <summary>
        /// Synchronizes the with LDAP.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        public SdkLdapSynchronizationResults SynchronizeWithLdap(string sessionId, SdkLdapSynchronizationSettings settings)
        {
            // Created empty and filled from the core synchronization result.
            SdkLdapSynchronizationResults resultData = new SdkLdapSynchronizationResults();

            try
            {
                // The settings must be supplied; their contents are not checked here.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("LdapSynchronizationSettings", settings);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.ActiveDirectory.ActiveDirectorySynchronizationInput coreLdapSettings = new DalsaTix.Core.Model.ActiveDirectory.ActiveDirectorySynchronizationInput();
                    CoreLdapSynchronizationResults coreResults = new CoreLdapSynchronizationResults();
                    // The LDAP settings are converted into the core synchronization input the core
                    // service expects.
                    coreLdapSettings = settings.ConvertToCoreModel();
                    // Synchronization runs in the core service during this call; the reply reports
                    // its outcome.
                    coreResults = proxy.SynchronizeWithLdap(sessionId, coreLdapSettings);
                    // The core result type is converted into the SDK result type aliased at the
                    // top of the file.
                    resultData.ConvertFromCoreModel(coreResults);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return resultData;
        }

        /// <summary>
        /// Processes the LDAP synchronization errors.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="synchronizationData">The synchronization data.</param>
        /// <returns></returns>
        public SdkLdapSynchonizationErrors ProcessLdapSynchronizationErrors(string sessionId, SdkLdapSynchronizationData synchronizationData)
        {
            // Created empty and filled from the core error-processing result.
            SdkLdapSynchonizationErrors errorData = new SdkLdapSynchonizationErrors();

            try
            {
                // The synchronization data must be supplied.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("synchronizationData", synchronizationData);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    CoreLdapSynchronizationData coreLdapSynchData = new CoreLdapSynchronizationData();
                    CorLdapSynchonizationErrors coreErrors = new CorLdapSynchonizationErrors();
                    // The SDK data is converted into the core error data type before the call.
                    coreLdapSynchData = synchronizationData.ConvertToCoreModel();
                    // The core service processes the errors and returns its result, which is
                    // converted below.
                    coreErrors = proxy.ProcessLdapSynchronizationErrors(sessionId, coreLdapSynchData);
                    errorData.ConvertFromCoreModel(coreErrors);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return errorData;
        }

        /// <summary>
        /// Does the resource have delegators.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="delegatee">The resource.</param>
        /// <returns></returns>
        public bool DoesResourceHaveDelegators(string sessionId, ResourceIdentity delegatee)
        {
            // False until the core answer replaces it.
            bool result = false;

            try
            {
                // Only the delegatee is needed, and it must be non-null.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("delegateeResource", delegatee);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity coredelegatee = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                    coredelegatee = delegatee.ConvertToCoreModel();
                    // The core service decides whether any delegator points at this resource.
                    result = proxy.DoesResourceHaveDelegators(sessionId, coredelegatee);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return result;
        }

        /// <summary>
        /// Determines whether the resource has a delegatee.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="delegator">The resource identity.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public bool DoesResourceHaveADelegatee(string sessionId, ResourceIdentity delegator)
        {
            // False until the core answer replaces it.
            bool result = false;

            try
            {
                // The delegator must be non-null.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("delegator", delegator);

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity coreDelegator = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                    coreDelegator = delegator.ConvertToCoreModel();
                    // The core service decides whether this resource has delegated to someone.
                    result = proxy.DoesResourceHaveADelegatee(sessionId, coreDelegator);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return result;
        }

        /// <summary>
        /// Filter a list of all resources 
        /// </summary>
        /// <param name="sessionId">processSpaceId</param>
        /// <param name="resourceFilter">Filters Resources</param>
        /// <param name="resourceIconSettings">Indicates whether to collect resource icons and whether to encode icon content in Base64</param>
        /// <returns>Summary data for resource list </returns>
        public ResourceSummaryCollection GetResources2(string sessionId, ResourceFilter2 resourceFilter, ResourceIconSettings resourceIconSettings)
        {
            // Returned on success, filled from the core summaries.
            ResourceSummaryCollection resources = new ResourceSummaryCollection();
            DalsaTix.Core.Model.Resources.ResourceFilter coreFilter = null;
            DalsaTix.Core.Model.Resources.ResourceIconSettings coreResourceIconSettings = null;
            try
            {
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // A null ResourceFilter2 reaches the core service as a null filter.
                    if (resourceFilter != null)
                    {
                        coreFilter = resourceFilter.ConvertToCoreModel();
                    }

                    if (resourceIconSettings != null)
                    {
                        coreResourceIconSettings = resourceIconSettings.ConvertToCoreModel();
                    }

                    // Same core call as GetResources: the unpaged GetResources operation with zero
                    // as its last argument, so only the SDK filter type differs between the two
                    // methods.
                    Coll resourceSummaries = proxy.GetResources(sessionId, coreFilter, coreResourceIconSettings, default(int));

                    resources.ConvertFromCoreModel(resourceSummaries);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return resources;
        }

        /// <summary>
        /// Get the number of activities assigned to the resource
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="resourceActivityFilter">The resource activity filter.</param>
        /// <returns>Number Of Activities Assigned To Resource</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public long GetNumberOfActivitiesAssignedToResource(string sessionId, ResourceActivityFilter resourceActivityFilter)
        {
            // Stays null when the filter names no process.
            DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = null;
            // Stays null when the filter names no resource.
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            long numberOfActivities = 0;
            try
            {
                // The filter is required, but each identity inside it is optional.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceActivityFilter", resourceActivityFilter);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // A process identity in the filter is converted only when present; otherwise
                    // null is passed.
                    if (resourceActivityFilter.ProcessIdentity != null)
                    {
                        coreProcessIdentity = resourceActivityFilter.ProcessIdentity.ConvertToCoreModel();
                    }

                    if (resourceActivityFilter.ResourceIdentity != null)
                    {
                        coreResourceIdentity = resourceActivityFilter.ResourceIdentity.ConvertToCoreModel();
                    }

                    // The filter's flags, activity name and included-resources value are forwarded
                    // unchanged; only the two identities need conversion.
                    numberOfActivities = proxy.GetNumberOfActivitiesAssignedToResource(
                        sessionId,
                        coreResourceIdentity,
                        resourceActivityFilter.UseActivityName,
                        resourceActivityFilter.ActivityName,
                        resourceActivityFilter.UseProcessId,
                        coreProcessIdentity,
                        resourceActivityFilter.ResourcesIncluded);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return numberOfActivities;
        }

        /// <summary>
        /// remove the resource from the specified work basket member ship
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="groupIdentity">The group identity.</param>
        public void RemoveResourceFromGroup(string sessionId, ResourceIdentity resourceIdentity, ResourceIdentity groupIdentity)
        {
            // Converted resource identity, or null when none is given.
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            // Converted group identity, or null when none is given.
            DalsaTix.Core.Model.Resources.ResourceIdentity coreGroupIdentity = null;
            try
            {
                // No argument is validated; a null resource or group becomes a null core identity
                // and the core service decides what to do with it.
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    if (resourceIdentity != null)
                    {
                        coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    }

                    if (groupIdentity != null)
                    {
                        coreGroupIdentity = groupIdentity.ConvertToCoreModel();
                    }

                    // Nothing is returned; success is signalled by the absence of a fault.
                    proxy.RemoveResourceFromGroup(sessionId, coreResourceIdentity, coreGroupIdentity);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Determines whether a given resource is excluded from manual work allocation
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentity">The resource identifier.</param>
        /// <returns></returns>
        public bool IsExcludedFromManualWorkAllocation(string sessionId, ResourceIdentity resourceIdentity)
        {
            // Stays null when no identity is given.
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            try
            {
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // No validation is made; a null identity reaches the core service as null.
                    if (resourceIdentity != null)
                    {
                        coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    }

                    // The core answer is returned from inside the using block, after which the
                    // factory is disposed.
                    return proxy.IsExcludedFromManualWorkAllocation(sessionId, coreResourceIdentity);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Removes the exclusion from manual work allocation.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentity">The resource identifier.</param>
        public void RemoveExclusionFromManualWorkAllocation(string sessionId, ResourceIdentity resourceIdentity)
        {
            // Stays null when no identity is given.
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            try
            {
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // A supplied identity is converted; otherwise null is sent without any check.
                    if (resourceIdentity != null)
                    {
                        coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    }

                    // The core service removes the exclusion; nothing is returned.
                    proxy.RemoveExclusionFromManualWorkAllocation(sessionId, coreResourceIdentity);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Retrieves a list of subordinates based on the supplied supervisor filter.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resource">Resource Identity</param>
        /// <param name="subordinateFilter">Filter options for the subordinates.</param>
        /// <returns>Returns a list of subordinates based on the supplied supervisor filter.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public SubordinateCollection GetSubordinates2(string sessionId, ResourceIdentity resource, SubordinateFilter2 subordinateFilter)
        {
            // Returned on success, filled from the core subordinate list.
            SubordinateCollection subordinateCollection = new SubordinateCollection();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            // An empty core filter is the default, so a missing SubordinateFilter2 still sends a
            // filter object.
            DalsaTix.Core.Model.Resources.SubordinateFilter coreSubordinateFilter = new DalsaTix.Core.Model.Resources.SubordinateFilter();

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);

                // The supervisor identity needs an Id or a Name.
                if (string.IsNullOrEmpty(resource.Id) && string.IsNullOrEmpty(resource.Name))
                {
                    Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("resource id", resource.Id);
                }

                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    coreResourceIdentity = resource.ConvertToCoreModel();

                    if (subordinateFilter != null)
                    {
                        // SubordinateFilter2 converts to the same core SubordinateFilter type used
                        // by GetSubordinates, and the same core GetSubordinates operation is
                        // called.
                        coreSubordinateFilter = subordinateFilter.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Resources.SubordinateCollection coreSubordinateCollection = proxy.GetSubordinates(sessionId, coreResourceIdentity, coreSubordinateFilter);
                    subordinateCollection.ConvertFromCoreModel(coreSubordinateCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return subordinateCollection;
        }

        /// <summary>
        /// Gets the resource identifier from resource identity by name.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>The resource id</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public ResourceIdentity GetResourceIdFromResourceIdentity2(string sessionId, ResourceIdentity2 resourceIdentity)
        {
            // Filled from the identity the core service resolves.
            ResourceIdentity identity = new ResourceIdentity();

            try
            {
                // Only null is rejected; no Id or Name requirement is applied to the
                // ResourceIdentity2 input.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity resource = resourceIdentity.ConvertToCoreModel();
                    // Uses the core GetResourceIdentity operation, unlike
                    // GetResourceIdFromResourceIdentity, which looks up by name.
                    DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = proxy.GetResourceIdentity(sessionId, resource);
                    identity.ConvertFromCoreModel(coreResourceIdentity);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return identity;
        }

        /// <summary>
        /// Gets the working time between dates for resource.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceTimeFilter">The resource time filter.</param>
        /// <returns></returns>
        public SDKTimePeriod GetWorkingTimeBetweenDatesForResource(string sessionId, ResourceTimeFilter resourceTimeFilter)
        {
            // Created empty and filled from the core TimePeriod.
            SDKTimePeriod timePeriod = new SDKTimePeriod();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreOnLoanGroupResourceIdentity = null;

            try
            {
                // The filter must be supplied; the identities inside it are optional.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceTimeFilter);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();

                    // The resource identity is converted only when present, otherwise null is
                    // sent.
                    if (resourceTimeFilter.ResourceIdentity != null)
                    {
                        coreResourceIdentity = resourceTimeFilter.ResourceIdentity.ConvertToCoreModel();
                    }

                    // The loan group stays null when absent, rather than being replaced by an
                    // empty identity as in the integer count methods.
                    if (resourceTimeFilter.OnLoanGroupResourceIdentity != null)
                    {
                        coreOnLoanGroupResourceIdentity = resourceTimeFilter.OnLoanGroupResourceIdentity.ConvertToCoreModel();
                    }

                    // Dates and the use-loan flag come straight from the filter; the core service
                    // returns the working time as a TimePeriod.
                    CoreTimePeriod coreTimePeriod = proxy.GetWorkingTimeBetweenDatesForResource(sessionId, coreResourceIdentity, resourceTimeFilter.FromDate, resourceTimeFilter.ToDate, resourceTimeFilter.UseOnLoanGroupResourceId, coreOnLoanGroupResourceIdentity);
                    timePeriod.ConvertFromCoreModel(coreTimePeriod);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return timePeriod;
        }
        
        /// <summary>
        /// Adds a participant to the system resource process space instance.
        /// </summary>
        /// <param name="sessionId">Session of the user currently logged on.  Requires SDK permissions.</param>
        /// <param name="caseParticipant">Information about the new participant.</param>
        /// <returns>The resource identity of the newly created participant</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public ResourceIdentity AddCaseParticipant2(string sessionId, CaseParticipant caseParticipant)
        {
            // Receives the identity the core service assigns to the new participant.
            ResourceIdentity coreResource = new ResourceIdentity();
            DalsaTix.Core.Model.Resources.WorkerResource newResource = null;
            try
            {
                // The participant must be supplied; its Name is not checked here, unlike
                // AddCaseParticipant4.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("caseParticipant", caseParticipant);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // CaseParticipant converts to an object cast to the core WorkerResource type;
                    // a conversion returning another type fails the cast and is reported as a
                    // fault.
                    newResource = (DalsaTix.Core.Model.Resources.WorkerResource)caseParticipant.ConvertToCoreModel();
                    // The same core AddCaseParticipant operation as AddCaseParticipant is used.
                    DalsaTix.Core.Model.Resources.ResourceIdentity caseParticipant1 = proxy.AddCaseParticipant(sessionId, newResource);
                    coreResource.ConvertFromCoreModel(caseParticipant1);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return coreResource;
        }

        /// <summary>
        /// Processes the failed to synch resources from XML.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="errorsXml">The errors XML.</param>
        /// <returns></returns>
        public SdkLdapResourceCollection GetFailedToSynchLdapResourcesFromXml(string sessionId, string errorsXml)
        {
            try
            {
                // The XML is parsed locally through XmlHelper without calling the core service,
                // and every adResource element in the document is selected, at any depth.
                XmlNodeList xmlResources = XmlHelper.GetXmlDocument(errorsXml, null).GetElementsByTagName("adResource");
                SdkLdapResourceCollection resSummaryCollection = new SdkLdapResourceCollection();
                // Each element becomes one SDK LDAP resource, in document order.
                foreach (XmlNode xmlResource in xmlResources)
                {
                    SdkLdapResource ldRes = new SdkLdapResource();
                    // Fields are read by child position, not by element name: positions zero to
                    // six hold, in order, full path, name, resource id, resource type, deleted
                    // flag, error text and email. A reordered or shorter element fills the wrong
                    // fields or fails and becomes a fault.
                    ldRes.LdapFullPath = xmlResource.ChildNodes[0].InnerText;
                    ldRes.LdapName = xmlResource.ChildNodes[1].InnerText;
                    ldRes.ResourceId = xmlResource.ChildNodes[2].InnerText;
                    ldRes.LdapResourceType = xmlResource.ChildNodes[3].InnerText;
                    // The deleted flag must parse as a boolean with the invariant culture, so text
                    // such as True or false is accepted case-insensitively and anything else
                    // throws a FormatException.
                    if (Convert.ToBoolean(xmlResource.ChildNodes[4].InnerText, CultureInfo.InvariantCulture))
                    {
                        // The flag is turned into the localized Yes or No string rather than kept
                        // as a boolean.
                        ldRes.Deleted = Strings.GetString(StringName.Yes);
                    }
                    else
                    {
                        ldRes.Deleted = Strings.GetString(StringName.No);
                    }

                    ldRes.ErrorText = xmlResource.ChildNodes[5].InnerText;
                    ldRes.Email = xmlResource.ChildNodes[6].InnerText;
                    resSummaryCollection.Add(ldRes);
                }

                // The collection is returned from inside the try, so any parsing failure above is
                // turned into a fault instead.
                return resSummaryCollection;
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Adds a worker resource to the current process space. 
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resource">Worker resoruce to add.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public void AddWorkerResource2(string sessionId, WorkerResource2 resource)
        {
            try
            {
                // The resource must be supplied; its fields are left to the core service to check.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.WorkerResource newResource = new DalsaTix.Core.Model.Resources.WorkerResource();
                    // WorkerResource2 converts directly to the core WorkerResource type, so no
                    // cast is needed here, unlike AddWorkerResource.
                    newResource = resource.ConvertToCoreModel();
                    bool areResourceMembershipsImported = true;
                    // The identity returned by the core add is not passed back to the caller;
                    // AddWorkerResource3 is the variant that returns it.
                    proxy.AddWorkerResource(sessionId, newResource, null, areResourceMembershipsImported);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Updates an existing worker resource in the current process space.
        /// Default retrieved resource values will be overwritten if Empty strings or Empty collections are passed. 
        /// If information for an attribute in a WorkerResource2 was not retrieved by a "Get", Null should be passed to
        /// not affect the value stored in the database.  This is not the case for Text and IsExternallyResolvable attribute.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resource">Worker resoruce to update.</param>
        /// <param name="overwrite">Provide ability to update even when the modified time does not match in the database.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public void UpdateWorkerResource2(string sessionId, WorkerResource2 resource, bool overwrite)
        {
            try
            {
                // Only null is rejected before conversion.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.WorkerResource coreResource = new DalsaTix.Core.Model.Resources.WorkerResource();
                    // Conversion yields the core worker directly; overwrite is applied to that
                    // converted object afterwards.
                    coreResource = resource.ConvertToCoreModel();
                    coreResource.Overwrite = overwrite;
                    bool areResourceMembershipsImported = true;
                    // No groups are added or removed, and memberships are treated as imported.
                    proxy.UpdateWorkerResource(sessionId, coreResource, null, null, areResourceMembershipsImported);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Updates an existing worker resource in the current process space.
        /// Default retrieved resource values will be overwritten if Empty strings or Empty collections are passed.
        /// If information for an attribute in a WorkerResource2 was not retrieved by a "Get", Null should be passed to
        /// not affect the value stored in the database.  This is not the case for Text, IsExternallyResolvable attribute.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resource">Worker resoruce to update.</param>
        /// <param name="addToGroups">Resource list of groups to add the worker to</param>
        /// <param name="removeFromGroups">Resource list of groups to remove the worker from</param>
        /// <param name="overwrite">Provide ability to update even when the modified time does not match in the database</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public void UpdateWorkerResource3(string sessionId, WorkerResource2 resource, ResourceIdentityCollection addToGroups, ResourceIdentityCollection removeFromGroups, bool overwrite)
        {
            // Stays null when the caller passes no groups to join.
            DalsaTix.Core.Model.Resources.ResourceIdentityCollection newAddToGroups = null;
            // Stays null when the caller passes no groups to leave.
            DalsaTix.Core.Model.Resources.ResourceIdentityCollection newRemoveFromGroups = null;
            try
            {
                // The worker is required; both group lists are optional.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.WorkerResource coreResource = new DalsaTix.Core.Model.Resources.WorkerResource();
                    coreResource = resource.ConvertToCoreModel();
                    // Overwrite is set after conversion so the caller's flag overrides anything
                    // the conversion produced.
                    coreResource.Overwrite = overwrite;
                    // A non-null list, even an empty one, is converted into a new core collection;
                    // a null list stays null for the core call.
                    if (addToGroups != null)
                    {
                        newAddToGroups = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                        addToGroups.ConvertCollectionToCoreModel(newAddToGroups);
                    }

                    // Removals are converted the same way as additions, into their own collection.
                    if (removeFromGroups != null)
                    {
                        newRemoveFromGroups = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                        removeFromGroups.ConvertCollectionToCoreModel(newRemoveFromGroups);
                    }

                    bool areResourceMembershipsImported = true;
                    // Unlike UpdateWorkerResource2, the group lists are sent, so membership
                    // changes happen in the same core update as the worker fields.
                    proxy.UpdateWorkerResource(sessionId, coreResource, newAddToGroups, newRemoveFromGroups, areResourceMembershipsImported);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Retrieves all details for a specified worker resource.
        /// Retrieved empty strings and empty collections values will overwrite values stored in database
        /// if passed as is to the "Update" method.  On a retrieve, if the value stored in the database was
        /// never set to anything, Null will be returned.  If passed to the update method, the value will not
        /// be affected.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resource">Resource to Get</param>
        /// <returns>WorkerResource with additional worker specific details</returns>
        public WorkerResource2 GetWorkerResource2(string sessionId, ResourceIdentity resource)
        {
            // Filled from the core worker record into the WorkerResource2 shape.
            WorkerResource2 resource1 = new WorkerResource2();
            try
            {
                // The identity must be non-null; its Id and Name are not checked.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("caseParticipant", resource);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity coreresource = null;

                    coreresource = resource.ConvertToCoreModel();
                    // The same core GetWorkerResource operation as GetWorkerResource is used; only
                    // the SDK conversion target differs.
                    DalsaTix.Core.Model.Resources.WorkerResource caseparticipant = proxy.GetWorkerResource(sessionId, coreresource);
                    resource1.ConvertFromCoreModel(caseparticipant);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return resource1;
        }
        
        /// <summary>
        /// Adds a participant to the system resource process space instance.
        /// </summary>
        /// <param name="sessionId">Session of the user currently logged on.  Requires SDK permissions.</param>
        /// <param name="resource">Information about the new participant.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public void AddCaseParticipant3(string sessionId, CaseParticipant2 resource)
        {
            // Holds the converted core worker that represents the new participant.
            DalsaTix.Core.Model.Resources.WorkerResource newResource = null;
            try
            {
                // Only null is rejected; no Name check is applied, unlike AddCaseParticipant4.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // The conversion result is cast to the core worker type; a mismatched
                    // conversion fails the cast and becomes a fault.
                    newResource = (DalsaTix.Core.Model.Resources.WorkerResource)resource.ConvertToCoreModel();
                    // The identity returned by the core add is not passed back;
                    // AddCaseParticipant4 returns it.
                    proxy.AddCaseParticipant(sessionId, newResource);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Updates the case participant.
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resource">CaseParticipant to update.</param>
        /// <param name="overwrite">Provides the ability to update no matter what</param>
        public void UpdateCaseParticipant2(string sessionId, UpdatedCaseParticipant resource, bool overwrite)
        {
            // Holds the converted core worker carrying the overwrite flag.
            DalsaTix.Core.Model.Resources.WorkerResource coreResource = null;

            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // UpdatedCaseParticipant converts to an object cast to the core worker type; a
                    // conversion returning another type fails here.
                    coreResource = (DalsaTix.Core.Model.Resources.WorkerResource)resource.ConvertToCoreModel();
                    // Overwrite is applied after conversion so the caller's choice decides whether
                    // a stale modified time is accepted.
                    coreResource.Overwrite = overwrite;
                    // The core UpdateCaseParticipant operation is the same one
                    // UpdateCaseParticipant uses.
                    proxy.UpdateCaseParticipant(sessionId, coreResource);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }
        }

        /// <summary>
        /// Gets the case participant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resource">The resource.</param>
        /// <returns></returns>
        public CaseParticipant2 GetCaseParticipant(string sessionId, ResourceIdentity resource)
        {
            // Filled from the core worker record into the CaseParticipant2 shape.
            CaseParticipant2 resource1 = new CaseParticipant2();

            try
            {
                // The identity must be non-null; its Id and Name are not checked.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("caseParticipant", resource);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity coreresource = null;
                    coreresource = resource.ConvertToCoreModel();
                    // Case participants are read through the core GetWorkerResource operation, the
                    // same one GetWorkerResource2 uses; only the SDK target type differs.
                    DalsaTix.Core.Model.Resources.WorkerResource coreResource = proxy.GetWorkerResource(sessionId, coreresource);
                    resource1.ConvertFromCoreModel(coreResource);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return resource1;
        }

        /// <summary>
        /// Adds a participant to the system resource process space instance.
        /// Default retrieved resource values will be overwritten if Empty strings 
        /// or Empty collections are passed. 
        /// If information for an attribute in a CaseParticipant2 was not retrieved 
        /// by a "Get", Null should be passed to
        /// not affect the value stored in the database.  
        /// This is not the case for Text and IsExternallyResolvable attribute.
        /// </summary>
        /// <param name="sessionId">Session of the user currently logged 
        /// on.  Requires SDK permissions.</param>
        /// <param name="resource">Information about the new participant.
        /// </param>
        /// <returns>The resource identity of the newly created participant</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public ResourceIdentity AddCaseParticipant4(string sessionId, CaseParticipant2 resource)
        {
            // Receives the identity the core service assigns to the new participant.
            ResourceIdentity identity = new ResourceIdentity();
            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
                // The participant must have a Name with visible text, so a blank or
                // whitespace-only name fails before any channel is opened.
                Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("ResourceName", resource.Name);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    // CaseParticipant2 converts to an object cast to the core worker type before
                    // the add.
                    DalsaTix.Core.Model.Resources.WorkerResource newResource = (DalsaTix.Core.Model.Resources.WorkerResource)resource.ConvertToCoreModel();
                    // The identity returned by the core add is converted and returned, unlike
                    // AddCaseParticipant3.
                    DalsaTix.Core.Model.Resources.ResourceIdentity caseParticipantidentity = proxy.AddCaseParticipant(sessionId, newResource);
                    identity.ConvertFromCoreModel(caseParticipantidentity);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return identity;
        }
    
        /// <summary>
        /// Adds a worker resource to the current process space. 
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resource">Worker resoruce to add.</param>
        /// <returns>Resource id of the created resoruce</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public ResourceIdentity AddWorkerResource3(string sessionId, WorkerResource2 resource)
        {
            // Receives the identity of the new worker, converted back into SDK form.
            ResourceIdentity identity = new ResourceIdentity();
            try
            {
                // The resource must be supplied; its categories are examined after conversion.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.WorkerResource newResource = new DalsaTix.Core.Model.Resources.WorkerResource();
                    // Conversion yields the core worker directly; its categories are then
                    // inspected.
                    newResource = resource.ConvertToCoreModel();

                    // When the working category has neither Id nor Name, it is copied from the
                    // category. Example: working category empty and category with some Id and Name
                    // results in the working category carrying that same Id and Name.
                    if (string.IsNullOrEmpty(newResource.WorkingCategory.Id) && string.IsNullOrEmpty(newResource.WorkingCategory.Name))
                    {
                        newResource.WorkingCategory.Name = newResource.Category.Name;
                        newResource.WorkingCategory.Id = newResource.Category.Id;
                    }

                    // No groups are passed and memberships are treated as imported, as in
                    // AddWorkerResource.
                    bool areResourceMembershipsImported = true;
                    // The core add returns the new identity, which this variant passes back to the
                    // caller.
                    DalsaTix.Core.Model.Resources.ResourceIdentity workerResource = proxy.AddWorkerResource(sessionId, newResource, null, areResourceMembershipsImported);
                    identity.ConvertFromCoreModel(workerResource);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return identity;
        }

        /// <summary>
        /// Adds a worker resource to the current process space. 
        /// </summary>
        /// <param name="sessionId">Agility Session Id</param>
        /// <param name="resource">Worker resoruce to add.</param>
        /// <param name="addToGroups">list of group resource IDs to assign</param>
        /// <returns>Resource id of the created resoruce</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public ResourceIdentity AddWorkerResource4(string sessionId, WorkerResource2 resource, ResourceIdentityCollection addToGroups)
        {
            // Receives the identity of the new worker.
            ResourceIdentity identity = new ResourceIdentity();
            // Stays null when the caller gives no groups to join.
            DalsaTix.Core.Model.Resources.ResourceIdentityCollection addToGroupsCore = null;
            try
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
                using (CoreServiceChannelFactory<CoreApi> proxyClient = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    CoreApi proxy = proxyClient.CreateChannel();
                    DalsaTix.Core.Model.Resources.WorkerResource newResource = new DalsaTix.Core.Model.Resources.WorkerResource();
                    newResource = resource.ConvertToCoreModel();
                    // The same working category fallback as AddWorkerResource3: an empty working
                    // category takes the category's Id and Name.
                    if (string.IsNullOrEmpty(newResource.WorkingCategory.Id) && string.IsNullOrEmpty(newResource.WorkingCategory.Name))
                    {
                        newResource.WorkingCategory.Name = newResource.Category.Name;
                        newResource.WorkingCategory.Id = newResource.Category.Id;
                    }

                    // A non-null group list is converted into a new core collection; a null list
                    // is sent as null.
                    if (addToGroups != null)
                    {
                        addToGroupsCore = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                        addToGroups.ConvertCollectionToCoreModel(addToGroupsCore);
                    }

                    bool areResourceMembershipsImported = true;
                    // The group list goes into the core add, so the new worker joins those groups
                    // in the same core call that creates it.
                    DalsaTix.Core.Model.Resources.ResourceIdentity workerResource = proxy.AddWorkerResource(sessionId, newResource, addToGroupsCore, areResourceMembershipsImported);
                    identity.ConvertFromCoreModel(workerResource);
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp, true);
            }

            return identity;
        }
        #endregion
    }
}
