/*
 * Exposes the remote resource service as ordinary methods, each passing its arguments unchanged to
 * the service operation of the same name and returning that operation's result or letting its
 * exception escape. Every operation method takes the same path: assert an unrestricted permission
 * set on its own frame, build a new channel factory for the resource contract from the stored
 * binding through the communicator helper, open a channel, make one remote call, dispose the
 * factory, then revert the assert in a finally block. An instance holds only its binding and
 * caches nothing, so the methods can be called in any order.
 */
using DalsaTix.Common.Utilities;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Processes;
using DalsaTix.Common;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Productivity;
using Agility.Sdk.Model.WorkAllocation;
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;
namespace TaldeRo.Sdk
{


    /// <summary>
    /// Keeps no connection open between calls. Each method opens and tears down its own factory, so
    /// the cost of building one is paid on every call, and an exception in one call leaves nothing
    /// behind for the next. Every method takes a session id and forwards it as given, with no check
    /// in this class.
    /// </summary>
    public class ResourceService
    {
       /// <summary>
       /// The binding handed to the factory helper on every call. Only the constructors write it,
       /// so all calls through one instance use the same binding. With the parameterless
       /// constructor it stays null, and null is what the helper receives.
       /// </summary>
       private Binding binding;
       
       /// <summary>
       /// Runs the shared security-protocol setup before the instance can be used and leaves the
       /// binding unset. What a null binding means is decided by the factory helper, not here.
       /// </summary>
       public ResourceService()
       {
           WcfUtilities.SetSecurityProtocol();
       }

       /// <summary>
       /// Runs the same security-protocol setup as the parameterless constructor, then keeps the
       /// given binding. The binding is stored as is, with no null check, and reused for every
       /// later call on this instance.
       /// </summary>
       public ResourceService(Binding binding)
       {
           WcfUtilities.SetSecurityProtocol();
           this.binding = binding;
       }
    
       /// <summary>
       /// Returns the name the remote service reports for the identity. The string comes back
       /// unchanged, so a null or empty result from the service reaches the caller as it is.
       /// </summary>
       [SecuritySafeCritical]
       public string GetResourceName(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
       { 
        // The try starts before the Assert so that the finally block reverts it on every exit:
        // when the remote call returns, when it throws, or when the Assert itself throws.
        try
        {
            // An unrestricted set covers every permission. While it is asserted, demands made
            // further down this call by the helper and the channel stack stop at this frame and do
            // not walk on to the callers above it.
            var set = new PermissionSet(PermissionState.Unrestricted);
            // An Assert applies only to the current stack frame, and only one may be active per
            // frame. For that reason each method builds and asserts its own set instead of sharing
            // one.
            set.Assert();        
            // A new factory is built for each call from the stored binding. The using block
            // disposes it as soon as the call returns or throws, so no factory outlives the
            // method.
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 // The result is read first. The factory is then disposed and the finally block
                 // reverts the Assert, and only after both does the value reach the caller.
                 return channelFactory.CreateChannel().GetResourceName(sessionId,resourceIdentity); 
            }}
        finally
        {
            // Removes this frame's Assert as the last step, so the elevation covers only the
            // factory creation, the channel and the remote call.
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Fetches the category identity the service reports as the working category for the
       /// resource. It uses the same assert, per-call factory and revert sequence, and returns the
       /// identity without inspecting it, null included.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Categories.CategoryIdentity GetWorkingCategory(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetWorkingCategory(sessionId,resourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Sends the filter and the icon settings to the service in one call and returns its summary
       /// collection as received. Neither argument is checked or defaulted here, so a null filter
       /// reaches the service as null.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.ResourceSummaryCollection GetResources(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceFilter resourceFilter, global::Agility.Sdk.Model.Resources.ResourceIconSettings resourceIconSettings)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetResources(sessionId,resourceFilter, resourceIconSettings); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Takes the same filter type as GetResources but calls an operation that returns the
       /// identity collection type. The filter is forwarded untouched, and an empty result is not
       /// turned into null or the other way round.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.ResourceIdentity4Collection GetResourceIdentities(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceFilter resourceFilter)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetResourceIdentities(sessionId,resourceFilter); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Retrieves one worker record for one identity in a single remote call. The caller receives
       /// whatever object the channel deserialises; repeated calls for the same identity are not
       /// cached and each one goes to the service.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.WorkerResource GetWorkerResource(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetWorkerResource(sessionId,resourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Group counterpart of GetWorkerResource: one identity in, one group record out. The
       /// factory is disposed and the Assert reverted before the record reaches the caller.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.WorkerGroupResource GetWorkerGroupResource(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetWorkerGroupResource(sessionId,resourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Calls the service's second group lookup operation, whose declared result type here is the
       /// third group record type. The wrapper does no conversion between record types and returns
       /// exactly what the channel yields.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.WorkerGroupResource3 GetWorkerGroupResource2(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetWorkerGroupResource2(sessionId,resourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Sends a new worker record and returns the identity the service gives back. If the service
       /// call throws, the exception passes out after the factory is disposed and the Assert
       /// reverted, and the call is not retried.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.ResourceIdentity AddWorkerResource(global::System.String sessionId, global::Agility.Sdk.Model.Resources.WorkerResource resource)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().AddWorkerResource(sessionId,resource); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Creates a group from the given record and returns the service's identity for it. The
       /// record is passed as given, so fields the caller leaves unset are left for the service to
       /// reject or default.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.ResourceIdentity AddWorkerGroupResource(global::System.String sessionId, global::Agility.Sdk.Model.Resources.WorkerGroupResource resource)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().AddWorkerGroupResource(sessionId,resource); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Updates a worker record and returns nothing. The overwrite flag is forwarded unchanged;
       /// this method neither reads it nor combines it with anything, so its effect is decided
       /// entirely by the service.
       /// </summary>
       [SecuritySafeCritical]
       public void UpdateWorkerResource(global::System.String sessionId, global::Agility.Sdk.Model.Resources.WorkerResource resource, global::System.Boolean overwrite)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                  channelFactory.CreateChannel().UpdateWorkerResource(sessionId,resource, overwrite); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Group version of UpdateWorkerResource that takes the first group record type. The
       /// operation returns nothing, so a completed call tells the caller only that no exception
       /// came back.
       /// </summary>
       [SecuritySafeCritical]
       public void UpdateWorkerGroupResource(global::System.String sessionId, global::Agility.Sdk.Model.Resources.WorkerGroupResource resource, global::System.Boolean overwrite)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                  channelFactory.CreateChannel().UpdateWorkerGroupResource(sessionId,resource, overwrite); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Same update flow as UpdateWorkerGroupResource, but for the second group record type. The
       /// two methods share nothing except the binding, so calling one has no effect on how the
       /// other runs.
       /// </summary>
       [SecuritySafeCritical]
       public void UpdateWorkerGroupResource2(global::System.String sessionId, global::Agility.Sdk.Model.Resources.WorkerGroupResource2 resource, global::System.Boolean overwrite)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                  channelFactory.CreateChannel().UpdateWorkerGroupResource2(sessionId,resource, overwrite); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Forwards the record together with separate add and remove member collections. No local
       /// check compares the two, so an identity listed in both, or a null collection, reaches the
       /// service exactly as supplied.
       /// </summary>
       [SecuritySafeCritical]
       public void UpdateWorkerGroupResource3(global::System.String sessionId, global::Agility.Sdk.Model.Resources.WorkerGroupResource2 resource, 
       	global::Agility.Sdk.Model.Resources.ResourceIdentityCollection addMembers, global::Agility.Sdk.Model.Resources.ResourceIdentityCollection removeMembers, global::System.Boolean overwrite)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                  channelFactory.CreateChannel().UpdateWorkerGroupResource3(sessionId,resource,addMembers,removeMembers, overwrite); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Updates a group through the service's external-group operation. The body otherwise
       /// matches UpdateWorkerGroupResource, including passing the overwrite flag straight through.
       /// </summary>
       [SecuritySafeCritical]
       public void UpdateExternalWorkerGroupResource(global::System.String sessionId, 
       global::Agility.Sdk.Model.Resources.WorkerGroupResource resource, global::System.Boolean overwrite)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                  channelFactory.CreateChannel().UpdateExternalWorkerGroupResource(sessionId,resource, overwrite); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Deletes a resource and passes both boolean switches to the service unchanged. For
       /// example, with checkMaps false and overrideSupervisorCheck true, the wrapper forwards
       /// false and true and leaves the meaning of each to the service.
       /// </summary>
       [SecuritySafeCritical]
       public void DeleteResource(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.Boolean checkMaps, global::System.Boolean overrideSupervisorCheck)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                  channelFactory.CreateChannel().DeleteResource(sessionId,resourceIdentity, checkMaps,overrideSupervisorCheck); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Returns the summary collection of groups the service associates with the identity.
       /// Because a new factory is built per call, each repeated lookup pays the full channel setup
       /// cost again.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.ResourceSummaryCollection GetAssociatedGroups(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetAssociatedGroups(sessionId,resourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Queries supervisors with the filter and returns the result typed as a subordinate
       /// collection, as the channel declares. GetSupervisors2 sends the same filter type but
       /// returns the supervisor collection type.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.SubordinateCollection GetSupervisors(global::System.String sessionId, global::Agility.Sdk.Model.Resources.SupervisorFilter supervisorFilter)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetSupervisors(sessionId,supervisorFilter); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Second supervisor query: same filter, different declared result type. Each of the two is
       /// an independent remote call, so switching between them changes only which operation runs.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.SupervisorCollection GetSupervisors2(global::System.String sessionId, global::Agility.Sdk.Model.Resources.SupervisorFilter supervisorFilter)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetSupervisors2(sessionId,supervisorFilter); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Looks up a category identity for the resource through its own remote operation. Its
       /// signature matches GetWorkingCategory, but it calls a different operation, so the two
       /// cannot stand in for each other in this class.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Categories.CategoryIdentity GetCategoryForResource(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetCategoryForResource(sessionId,resourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Returns one summary for one identity. This class does no batching, so summaries for many
       /// identities cost one remote call and one factory per identity.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.ResourceSummary GetResourceSummary(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetResourceSummary(sessionId,resourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Reads the work allocation rule for a group identity. The identity is forwarded with no
       /// check that it names a group rather than a worker.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.WorkAllocation.WorkAllocationRule GetWorkAllocationRuleForGroup(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity groupIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetWorkAllocationRuleForGroup(sessionId,groupIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Links a rule identity to a group and returns nothing. It pairs with
       /// RemoveWorkAllocationRuleFromGroup, which takes the same two identities; the wrapper keeps
       /// no record of assignments between the two calls.
       /// </summary>
       [SecuritySafeCritical]
       public void AssignWorkAllocationRuleToGroup(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity groupIdentity, global::Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleIdentity ruleIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                  channelFactory.CreateChannel().AssignWorkAllocationRuleToGroup(sessionId,groupIdentity,ruleIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Adds a case participant from a worker record and returns the identity the service
       /// creates. AddCaseParticipant2 to 4 take other record types and go to separate operations.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.ResourceIdentity AddCaseParticipant(global::System.String sessionId,global::Agility.Sdk.Model.Resources.WorkerResource resource)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().AddCaseParticipant(sessionId,resource); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Updates a case participant from a worker record. Unlike UpdateCaseParticipant2 it has no
       /// overwrite parameter, so no such flag is sent.
       /// </summary>
       [SecuritySafeCritical]
       public void UpdateCaseParticipant(global::System.String sessionId, global::Agility.Sdk.Model.Resources.WorkerResource resource)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                  channelFactory.CreateChannel().UpdateCaseParticipant(sessionId,resource); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Runs the search-filter query and returns the matching summaries as received. The channel
       /// sends the filter object as it is, so any criteria left null are sent as null.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.ResourceSummaryCollection GetResourcesUsingSearchCriteria(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceSearchFilter resourceSearchFilter)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetResourcesUsingSearchCriteria(sessionId,resourceSearchFilter); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Lists the subordinates of a resource using the first subordinate filter type.
       /// GetSubordinates2 accepts the second filter type and calls a separate operation.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.SubordinateCollection GetSubordinates(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resource, global::Agility.Sdk.Model.Resources.SubordinateFilter subordinateFilter)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetSubordinates(sessionId,resource,subordinateFilter); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Lists subordinate groups. The recursiveGroups flag is sent unchanged; this method makes
       /// one call and does not walk groups itself, so any recursion happens on the service side.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.SubordinateCollection GetSubordinateGroups(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity groupResource, global::System.Boolean recursiveGroups)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetSubordinateGroups(sessionId,groupResource,recursiveGroups); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Sends one identity to the operation that removes the exclusion for its subordinates.
       /// Nothing is returned, so a caller who needs the resulting state must query it separately,
       /// for example with IsExcludedFromManualWorkAllocation.
       /// </summary>
       [SecuritySafeCritical]
       public void RemoveSubordinatesExclusionFromManualWorkAllocation(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                  channelFactory.CreateChannel().RemoveSubordinatesExclusionFromManualWorkAllocation(sessionId,resourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Forwards the delegator, delegatee and options in that order. No local check tells the two
       /// identities apart, so swapping the first two would reverse the request without any error
       /// here.
       /// </summary>
       [SecuritySafeCritical]
       public void DelegateFromTo(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity delegator, global::Agility.Sdk.Model.Resources.ResourceIdentity delegatee, global::Agility.Sdk.Model.Resources.DelegationOptions options)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                  channelFactory.CreateChannel().DelegateFromTo(sessionId,delegator,delegatee,options); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Sends one resource to the exclusion operation and returns nothing.
       /// RemoveExclusionFromManualWorkAllocation calls the opposite operation with the same
       /// arguments.
       /// </summary>
       [SecuritySafeCritical]
       public void ExcludeFromManualWorkAllocation(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                  channelFactory.CreateChannel().ExcludeFromManualWorkAllocation(sessionId,resourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Passes days, hours, minutes and seconds as four separate integers with no normalising. A
       /// request for 30 hours is sent as days 0 and hours 30, not converted to 1 day and 6 hours,
       /// and negative values are not rejected here.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.DateTime GetFutureDateUsingWorkingTimeForResource(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.DateTime fromDate, global::System.Int32 days, global::System.Int32 hours, global::System.Int32 minutes, global::System.Int32 seconds)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetFutureDateUsingWorkingTimeForResource(sessionId,resourceIdentity,fromDate,days, hours, minutes, seconds); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Day-only form of the future-date calculation. The date and the day count go to the
       /// service unchanged, and the returned DateTime is handed back with no conversion in this
       /// method.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.DateTime GetFutureDateUsingWorkingDaysForResource(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.DateTime fromDate, global::System.Int32 days)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetFutureDateUsingWorkingDaysForResource(sessionId,resourceIdentity,fromDate,days); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Hour-only form. The single count is forwarded without being split into days, so 48 hours
       /// is sent as 48.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.DateTime GetFutureDateUsingWorkingHoursForResource(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.DateTime fromDate, global::System.Int32 hours)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetFutureDateUsingWorkingHoursForResource(sessionId,resourceIdentity,fromDate,hours); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Minute-only form. Apart from the operation it calls, it is built exactly like the other
       /// single-unit variants.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.DateTime GetFutureDateUsingWorkingMinutesForResource(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.DateTime fromDate, global::System.Int32 minutes)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetFutureDateUsingWorkingMinutesForResource(sessionId,resourceIdentity,fromDate,minutes); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Second-only form. The count is a 32-bit integer, so the largest offset one call can
       /// request is 2,147,483,647 seconds.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.DateTime GetFutureDateUsingWorkingSecondsForResource(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.DateTime fromDate, global::System.Int32 seconds)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetFutureDateUsingWorkingSecondsForResource(sessionId,resourceIdentity,fromDate,seconds); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Backward counterpart of GetFutureDateUsingWorkingTimeForResource, with the same four unit
       /// arguments sent unmodified. The direction comes from which operation is called, not from
       /// the sign of any argument.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.DateTime GetPastDateUsingWorkingTimeForResource(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.DateTime fromDate, global::System.Int32 days, global::System.Int32 hours, global::System.Int32 minutes, global::System.Int32 seconds)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetPastDateUsingWorkingTimeForResource(sessionId,resourceIdentity,fromDate,days, hours, minutes, seconds); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Backward day-count form. fromDate is forwarded as the starting point, and the earlier
       /// date is computed by the service.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.DateTime GetPastDateUsingWorkingDaysForResource(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.DateTime fromDate, global::System.Int32 days)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetPastDateUsingWorkingDaysForResource(sessionId,resourceIdentity,fromDate,days); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Backward hour-count form, with the same shape as
       /// GetFutureDateUsingWorkingHoursForResource.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.DateTime GetPastDateUsingWorkingHoursForResource(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.DateTime fromDate, global::System.Int32 hours)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetPastDateUsingWorkingHoursForResource(sessionId,resourceIdentity,fromDate,hours); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Backward minute-count form. Like every other method, it is one remote call on a fresh
       /// factory.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.DateTime GetPastDateUsingWorkingMinutesForResource(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.DateTime fromDate, global::System.Int32 minutes)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetPastDateUsingWorkingMinutesForResource(sessionId,resourceIdentity,fromDate,minutes); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Backward second-count form. As in the forward version, its count is limited to the 32-bit
       /// integer range.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.DateTime GetPastDateUsingWorkingSecondsForResource(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.DateTime fromDate, global::System.Int32 seconds)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetPastDateUsingWorkingSecondsForResource(sessionId,resourceIdentity,fromDate,seconds); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Counts working days between two dates. The flag and the loan-group identity are forwarded
       /// together; the wrapper does not clear the identity when the flag is false, so both values
       /// reach the service exactly as passed.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.Int32 GetWorkingDaysBetweenDatesForResource(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.DateTime fromDate, global::System.DateTime toDate, global::System.Boolean useOnLoanGroupResourceId, global::Agility.Sdk.Model.Resources.ResourceIdentity onLoanGroupResourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetWorkingDaysBetweenDatesForResource(sessionId,resourceIdentity,fromDate,toDate, useOnLoanGroupResourceId, onLoanGroupResourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Hour count between dates, taking the same six arguments as the day count. The result is a
       /// 32-bit integer, matching the channel's return type.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.Int32 GetWorkingHoursBetweenDatesForResource(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.DateTime fromDate, global::System.DateTime toDate, global::System.Boolean useOnLoanGroupResourceId, global::Agility.Sdk.Model.Resources.ResourceIdentity onLoanGroupResourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetWorkingHoursBetweenDatesForResource(sessionId,resourceIdentity,fromDate,toDate, useOnLoanGroupResourceId, onLoanGroupResourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Minute count between dates, handling its arguments in the same way as the day and hour
       /// variants.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.Int32 GetWorkingMinutesBetweenDatesForResource(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.DateTime fromDate, global::System.DateTime toDate, global::System.Boolean useOnLoanGroupResourceId, global::Agility.Sdk.Model.Resources.ResourceIdentity onLoanGroupResourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetWorkingMinutesBetweenDatesForResource(sessionId,resourceIdentity,fromDate,toDate, useOnLoanGroupResourceId, onLoanGroupResourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Second count between dates. The result is a 32-bit integer, whose maximum of
       /// 2,147,483,647 seconds is roughly 68 years.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.Int32 GetWorkingSecondsBetweenDatesForResource(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.DateTime fromDate, global::System.DateTime toDate, global::System.Boolean useOnLoanGroupResourceId, global::Agility.Sdk.Model.Resources.ResourceIdentity onLoanGroupResourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetWorkingSecondsBetweenDatesForResource(sessionId,resourceIdentity,fromDate,toDate, useOnLoanGroupResourceId, onLoanGroupResourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Returns the service's loaned-time figure as a count of seconds.
       /// GetLoanedTimeForResourceBetweenDates sends the same arguments to a different operation
       /// that returns a TimePeriod instead.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.Int32 GetLoanedSecondsForResourceBetweenDates(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.DateTime fromDate, global::System.DateTime toDate, global::Agility.Sdk.Model.Resources.ResourceIdentity onLoanGroupIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetLoanedSecondsForResourceBetweenDates(sessionId,resourceIdentity,fromDate,toDate, onLoanGroupIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Takes the same inputs as GetLoanedSecondsForResourceBetweenDates and returns the
       /// service's TimePeriod object as received.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.TimePeriod GetLoanedTimeForResourceBetweenDates(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.DateTime fromDate, global::System.DateTime toDate, global::Agility.Sdk.Model.Resources.ResourceIdentity onLoanGroupIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetLoanedTimeForResourceBetweenDates(sessionId,resourceIdentity,fromDate,toDate, onLoanGroupIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Sends a count of hours and returns a TimePeriod from the service. This method does no
       /// arithmetic, so any splitting of the hours happens remotely.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.TimePeriod GetWorkingHoursBreakdownForResource(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.Int32 hours)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetWorkingHoursBreakdownForResource(sessionId,resourceIdentity,hours); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Minute-count version of the breakdown call, built exactly like the hour version.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.TimePeriod GetWorkingMinutesBreakdownForResource(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.Int32 minutes)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetWorkingMinutesBreakdownForResource(sessionId,resourceIdentity,minutes); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Second-count version of the breakdown call. The count is passed as a 32-bit integer.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.TimePeriod GetWorkingSecondsBreakdownForResource(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.Int32 seconds)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetWorkingSecondsBreakdownForResource(sessionId,resourceIdentity,seconds); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Asks whether a given moment counts as working time for the resource and returns the
       /// service's boolean. The time of day in dateToCheck is sent along with the date.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.Boolean IsWorkingDateTimeForResource(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.DateTime dateToCheck)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().IsWorkingDateTimeForResource(sessionId,resourceIdentity,dateToCheck); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Day-level check with the same arguments as IsWorkingDateTimeForResource but a different
       /// operation. The wrapper does not strip the time part before sending.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.Boolean IsWorkingDayForResource(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.DateTime dateToCheck)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().IsWorkingDayForResource(sessionId,resourceIdentity,dateToCheck); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Returns the skill level the service holds for one resource and one process. Both
       /// identities are forwarded as given.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Server.SkillLevel GetSkillLevelOfResourceForProcess(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::Agility.Sdk.Model.Processes.ProcessIdentity processIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetSkillLevelOfResourceForProcess(sessionId,resourceIdentity,processIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Removes a skill level for the resource and process pair and returns the service's
       /// boolean. The comments string is forwarded as it is, whether null or empty.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.Boolean RemoveSkillLevelForResourceAndProcess(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::Agility.Sdk.Model.Processes.ProcessIdentity processIdentity, global::System.String comments)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().RemoveSkillLevelForResourceAndProcess(sessionId,resourceIdentity,processIdentity, comments); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Applies a skill level to a resource and process and returns a DateTime from the service.
       /// Of the skill methods here, it is the only one with an overwrite flag, which is forwarded
       /// unchanged.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.DateTime ApplySkillLevelToResourceAndProcess(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::Agility.Sdk.Model.Processes.ProcessIdentity processId, global::Agility.Sdk.Model.Server.SkillLevel skillLevel, global::System.String comments, global::System.Boolean overwrite)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().ApplySkillLevelToResourceAndProcess(sessionId,resourceIdentity,processId,skillLevel,comments, overwrite); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Lists skill levels per resource for one process, with one remote call per invocation.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.ResourceProcessSkillLevelCollection GetResourceSkillLevelsForProcess(global::System.String sessionId, global::Agility.Sdk.Model.Processes.ProcessIdentity processIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetResourceSkillLevelsForProcess(sessionId,processIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Keyed by resource instead of by process, it returns the same collection type as
       /// GetResourceSkillLevelsForProcess.
       /// </summary>
       [SecuritySafeCritical]
       public  Agility.Sdk.Model.Resources.ResourceProcessSkillLevelCollection GetProcessSkillLevelsForResource(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetProcessSkillLevelsForResource(sessionId,resourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Sends a collection of process activity identities and a date range. The range is neither
       /// ordered nor validated here, so a startDate later than endDate reaches the service
       /// unchanged.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.AvailableResources GetAvailableResourcesWithSkillLevelForActivities(global::System.String sessionId, global::Agility.Sdk.Model.Activities.ProcessActivityIdentityCollection activities, global::System.DateTime startDate, global::System.DateTime endDate)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetAvailableResourcesWithSkillLevelForActivities(sessionId, activities, startDate, endDate); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Same shape as GetAvailableResourcesWithSkillLevelForActivities, but it takes job activity
       /// identities and calls the second operation.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.AvailableResources GetAvailableResourcesWithSkillLevelForActivities2(global::System.String sessionId, global::Agility.Sdk.Model.Activities.JobActivityIdentityCollection activities, global::System.DateTime startDate, global::System.DateTime endDate)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetAvailableResourcesWithSkillLevelForActivities2(sessionId, activities, startDate, endDate); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Forwards six arguments in order, including a 16-bit skill level, so values outside
       /// -32,768 to 32,767 cannot be passed at all.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.ResourceAvailabilityCollection GetAvailableResourcesWithSkillLevelForProcess(global::System.String sessionId,
       global::Agility.Sdk.Model.Resources.ResourceIdentity onLoanGroupResourceIdentity, 
       global::Agility.Sdk.Model.Processes.ProcessIdentity processIdentity, 
       global::System.Int16 skillLevel, 
       global::System.DateTime startDate, 
       global::System.DateTime endDate)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 // Although the argument list spans several lines, this is a single remote call,
                 // and the factory is disposed once it returns.
                 return channelFactory.CreateChannel().GetAvailableResourcesWithSkillLevelForProcess(sessionId,
                    onLoanGroupResourceIdentity, 
                    processIdentity,
                    skillLevel, 
                    startDate,
                    endDate); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Updates a delegation from the supplied info object. The overwrite flag is forwarded, and
       /// nothing is returned.
       /// </summary>
       [SecuritySafeCritical]
       public void UpdateDelegation(global::System.String sessionId, global::Agility.Sdk.Model.Resources.DelegateInfo delegateInfo, global::System.Boolean overwrite)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                  channelFactory.CreateChannel().UpdateDelegation(sessionId,delegateInfo, overwrite); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Ends delegation for one delegator identity. Only the delegator is sent, so no delegatee
       /// is named in the request.
       /// </summary>
       [SecuritySafeCritical]
       public void UnDelegate(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity delegator)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                  channelFactory.CreateChannel().UnDelegate(sessionId,delegator); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Takes only the session id, so the delegation collection returned depends on nothing else
       /// this method sends.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.DelegateInfoCollection GetDelegations(global::System.String sessionId)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetDelegations(sessionId); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Returns the members of a group. The exclusion flag is forwarded as it is, so whether
       /// excluded members are filtered out is decided by the service.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.ResourceSummaryCollection GetMembersOfGroup(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity groupResourceId, global::System.Boolean useManualWorkAllocationExclusion)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetMembersOfGroup(sessionId,groupResourceId,useManualWorkAllocationExclusion); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Lists resources on loan within the date range for one loan group. The dates are sent in
       /// fromDate, toDate order, with no swap if they are reversed.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.ResourceOnLoanCollection GetResourcesOnLoanBetweenDates(global::System.String sessionId, global::System.DateTime fromDate, global::System.DateTime toDate, global::Agility.Sdk.Model.Resources.ResourceIdentity onLoanGroup)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetResourcesOnLoanBetweenDates(sessionId,fromDate,toDate, onLoanGroup); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Forwards a workload in seconds together with the date range and the loan-group identity.
       /// The workload is a 32-bit integer and is not checked for zero or negative values before
       /// sending.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.NetTimeForResource GetNetTimeBetweenDatesForResource(global::System.String sessionId,
       global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::System.Int32 workloadInSeconds, 
       global::System.DateTime fromDate, global::System.DateTime toDate, 
       global::Agility.Sdk.Model.Resources.ResourceIdentity onLoanGroupIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 // The multi-line call keeps the argument order of the signature; reordering these
                 // lines would send the dates or identities to the wrong parameters without a
                 // compile error only where the types match.
                 return channelFactory.CreateChannel().GetNetTimeBetweenDatesForResource(sessionId,
                    resourceIdentity,
                    workloadInSeconds,
                    fromDate,
                    toDate,
                    onLoanGroupIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Returns the delegation for one delegator, typed as the Delegate model rather than the
       /// DelegateInfo type that UpdateDelegation takes.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.Delegate GetDelegation(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity delegatorResource)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetDelegation(sessionId,delegatorResource); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Adds one member identity to one group identity. RemoveResourceFromGroup takes them the
       /// other way round, member first and group second, which matters when switching between the
       /// two calls.
       /// </summary>
       [SecuritySafeCritical]
       public void AddWorkerGroupResourceMember(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity groupResource, global::Agility.Sdk.Model.Resources.ResourceIdentity memberResource)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                  channelFactory.CreateChannel().AddWorkerGroupResourceMember(sessionId,groupResource,memberResource); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Returns the service's answer on whether the identity exists. A check followed by another
       /// call makes two separate remote calls, so the answer can change between them.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.Boolean DoesResourceExist(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().DoesResourceExist(sessionId,resourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Sends an identity and returns the identity the service resolves from it.
       /// GetResourceIdFromResourceIdentity2 does the same starting from the second identity type.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.ResourceIdentity GetResourceIdFromResourceIdentity(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetResourceIdFromResourceIdentity(sessionId,resourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Returns one address string for one identity. GetResourcesEmailAddresses handles many
       /// identities in a single call.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.String GetResourceEmailAddress(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetResourceEmailAddress(sessionId,resourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Returns the supervisor identity for a resource. UpdateResourceSupervisor takes the same
       /// resource identity plus the new supervisor.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.ResourceIdentity GetResourceSupervisor(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetResourceSupervisor(sessionId,resourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Returns the working group identity for a resource. UpdateResourceWorkingGroup sends the
       /// resource together with a group identity.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.ResourceIdentity GetResourceWorkingGroup(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetResourceWorkingGroup(sessionId,resourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Returns the process identities associated with the resource, as the service's collection
       /// type.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Processes.ProcessIdentityCollection GetAssociatedProcesses(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetAssociatedProcesses(sessionId,resourceIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Returns member identities for a role identity. The role is sent as a plain resource
       /// identity, with no check on what kind of resource it names.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.ResourceIdentityCollection GetRoleMembers(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity roleIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetRoleMembers(sessionId,roleIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Sends a whole identity collection in one remote call, instead of one factory per identity
       /// as in a loop over GetResourceEmailAddress. The result uses the second identity collection
       /// type.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.ResourceIdentity2Collection GetResourcesEmailAddresses(global::System.String sessionId, 
       global::Agility.Sdk.Model.Resources.ResourceIdentityCollection resources)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetResourcesEmailAddresses(sessionId,resources); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Sets a resource's supervisor. The two identities go in resource-then-supervisor order,
       /// and nothing comes back.
       /// </summary>
       [SecuritySafeCritical]
       public void UpdateResourceSupervisor(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::Agility.Sdk.Model.Resources.ResourceIdentity supervisorIdentity)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                  channelFactory.CreateChannel().UpdateResourceSupervisor(sessionId,resourceIdentity, supervisorIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Sets a resource's working group, with the same argument order as
       /// UpdateResourceSupervisor.
       /// </summary>
       [SecuritySafeCritical]
       public void UpdateResourceWorkingGroup(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::Agility.Sdk.Model.Resources.ResourceIdentity workingGroup)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                  channelFactory.CreateChannel().UpdateResourceWorkingGroup(sessionId,resourceIdentity, workingGroup); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Reverses AssignWorkAllocationRuleToGroup, taking the same group and rule arguments in the
       /// same order.
       /// </summary>
       [SecuritySafeCritical]
       public void RemoveWorkAllocationRuleFromGroup(global::System.String sessionId,global::Agility.Sdk.Model.Resources.ResourceIdentity groupIdentity,global::Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleIdentity ruleIdentity)
       {
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                  channelFactory.CreateChannel().RemoveWorkAllocationRuleFromGroup(sessionId,groupIdentity,ruleIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Returns productivity data for one team identity in a single call.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Productivity.TeamProductivityInfo GetProductivityForTeamResources(global::System.String sessionId,
       global::Agility.Sdk.Model.Resources.ResourceIdentity team)
       {
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetProductivityForTeamResources(sessionId, team); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Adds a note owned by the given identity and returns the service's string result. Subject
       /// and text are forwarded as given, with no length or null check here.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.String AddNote(global::System.String sessionId, 
       global::Agility.Sdk.Model.Resources.ResourceIdentity ownerId, 
       global::System.String subject, 
       global::System.String noteText)
       {
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 // The owner, subject and text are sent in signature order. Subject and text are
                 // both strings, so swapping them would still compile.
                 return channelFactory.CreateChannel().AddNote(sessionId, 
                 ownerId, 
                 subject, 
                 noteText); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }


       /// <summary>
       /// Returns the notes for an owner, filtered by the note filter, which is forwarded without
       /// any default being applied.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Server.NoteCollection GetNotes(global::System.String sessionId, 
       global::Agility.Sdk.Model.Resources.ResourceIdentity ownerId, 
       global::Agility.Sdk.Model.Server.NoteFilter noteFilter)
       {
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetNotes(sessionId, 
                 ownerId, 
                 noteFilter); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }


       /// <summary>
       /// Returns a note count for an owner and a 16-bit status code. The status value is forwarded
       /// unchanged and is not interpreted anywhere in this class.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.Int32 GetResourceNoteCount(global::System.String sessionId, 
       global::Agility.Sdk.Model.Resources.ResourceIdentity ownerId, 
       global::System.Int16 status)
       {
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetResourceNoteCount(sessionId, 
                 ownerId, 
                 status); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }


       /// <summary>
       /// Sends one 16-bit status and the whole note identity collection to the service in a single
       /// remote call.
       /// </summary>
       [SecuritySafeCritical]
       public void UpdateNotesStatus(global::System.String sessionId, 
       global::Agility.Sdk.Model.Resources.NoteIdentityCollection noteIdCollection, 
       global::System.Int16 status)
       {
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                  channelFactory.CreateChannel().UpdateNotesStatus(sessionId, 
                 noteIdCollection, 
                 status); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Returns the skill level history for a resource and process pair. The current level comes
       /// from GetSkillLevelOfResourceForProcess instead.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.SkillLevelHistoryCollection GetSkillLevelHistory(global::System.String sessionId,
       global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, 
       global::Agility.Sdk.Model.Processes.ProcessIdentity processIdentity)
       {
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetSkillLevelHistory(sessionId, 
                 resourceIdentity, 
                 processIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Takes one resource identity plus a workload, date range and loan group, the same
       /// arguments as GetNetTimeBetweenDatesForResource. It returns the same NetTimeForResource
       /// type from a different operation.
       /// </summary>
       [SecuritySafeCritical]
       public global::Agility.Sdk.Model.Resources.NetTimeForResource GetLoanedTimeForResourcesBetweenDates(global::System.String sessionId, 
       global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, 
       global::System.Int32 workloadInSeconds, 
       global::System.DateTime fromDate, 
       global::System.DateTime toDate, 
       global::Agility.Sdk.Model.Resources.ResourceIdentity onLoanGroup)
       {
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().GetLoanedTimeForResourcesBetweenDates(sessionId, resourceIdentity, 
                 workloadInSeconds, 
                 fromDate, 
                 toDate, 
                 onLoanGroup); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }


       /// <summary>
       /// Returns whether the resource is in the group. The arguments are resource first and group
       /// second, the reverse of AddWorkerGroupResourceMember.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.Boolean IsResourceInGroup(global::System.String sessionId, 
       global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, 
       global::Agility.Sdk.Model.Resources.ResourceIdentity groupIdentity)
       {
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().IsResourceInGroup(sessionId, 
                 resourceIdentity, 
                 groupIdentity); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }


       /// <summary>
       /// Runs the LDAP synchronisation operation with the given settings and returns its result
       /// object. However long the remote call runs, the Assert and the factory stay in place until
       /// it returns.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.LdapSynchronizationResult SynchronizeWithLdap(
       global::System.String sessionId, 
       global::Agility.Sdk.Model.Resources.LdapSynchronizationSettings settings)
       {
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().SynchronizeWithLdap(sessionId, 
                    settings); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Sends synchronisation data and returns the error model, under the type name the service
       /// contract declares.
       /// </summary>
       [SecuritySafeCritical]
       public Agility.Sdk.Model.Resources.LdapSynchonizationErrors ProcessLdapSynchronizationErrors(global::System.String sessionId, 
       global::Agility.Sdk.Model.Resources.LdapSynchronizationData synchronizationData)
       {
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().ProcessLdapSynchronizationErrors(sessionId, synchronizationData); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Creates an external group from a record. Unlike AddWorkerGroupResource it returns
       /// nothing, so the caller gets no identity back.
       /// </summary>
       [SecuritySafeCritical]
       public void AddExternalWorkerGroupResource(global::System.String sessionId,global::Agility.Sdk.Model.Resources.WorkerGroupResource groupResource)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                  channelFactory.CreateChannel().AddExternalWorkerGroupResource(sessionId,groupResource); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Returns the service's boolean for a delegatee identity. DoesResourceHaveADelegatee calls
       /// its own operation with a delegator identity instead.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.Boolean DoesResourceHaveDelegators(global::System.String sessionId, 
       global::Agility.Sdk.Model.Resources.ResourceIdentity delegatee)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().DoesResourceHaveDelegators(sessionId, delegatee); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }

       /// <summary>
       /// Delegator-side check paired with DoesResourceHaveDelegators. The two are separate remote
       /// calls, each on its own factory.
       /// </summary>
       [SecuritySafeCritical]
       public global::System.Boolean DoesResourceHaveADelegatee(global::System.String sessionId, 
       global::Agility.Sdk.Model.Resources.ResourceIdentity delegator)
       { 
        try
        {
            var set = new PermissionSet(PermissionState.Unrestricted);
            set.Assert();        
            using (SdkServiceChannelFactory<IResourceService> channelFactory  = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
            {
                 return channelFactory.CreateChannel().DoesResourceHaveADelegatee(sessionId, delegator); 
            }}
        finally
        {
            CodeAccessPermission.RevertAssert();
        }
       }


        /// <summary>
        /// Same as GetResources, but it takes the second filter type. In both methods the icon
        /// settings are forwarded unchanged.
        /// </summary>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Resources.ResourceSummaryCollection GetResources2(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceFilter2 resourceFilter, global::Agility.Sdk.Model.Resources.ResourceIconSettings resourceIconSettings)
        {
            // This method and the ones after it keep the same try, Assert, using and finally order
            // as those above; only the indentation differs.
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetResources2(sessionId, resourceFilter, resourceIconSettings);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns a 64-bit count from the service, the only method here with that return type, so
        /// large counts are not narrowed on the way back.
        /// </summary>
        [SecuritySafeCritical]
        public global::System.Int64 GetNumberOfActivitiesAssignedToResource(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceActivityFilter resourceActivityFilter)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetNumberOfActivitiesAssignedToResource(sessionId, resourceActivityFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
        }
    }

        /// <summary>
        /// Removes a resource from a group. The argument order is resource first, then group.
        /// </summary>
        [SecuritySafeCritical]
        public void RemoveResourceFromGroup(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity, global::Agility.Sdk.Model.Resources.ResourceIdentity groupIdentity)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().RemoveResourceFromGroup(sessionId, resourceIdentity, groupIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the service's exclusion state for one resource. ExcludeFromManualWorkAllocation
        /// and RemoveExclusionFromManualWorkAllocation are the calls that set and clear it.
        /// </summary>
        [SecuritySafeCritical]
        public global::System.Boolean IsExcludedFromManualWorkAllocation(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().IsExcludedFromManualWorkAllocation(sessionId, resourceIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Clears the exclusion for one resource.
        /// RemoveSubordinatesExclusionFromManualWorkAllocation takes the same arguments but calls a
        /// different operation.
        /// </summary>
        [SecuritySafeCritical]
        public void RemoveExclusionFromManualWorkAllocation(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().RemoveExclusionFromManualWorkAllocation(sessionId, resourceIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Subordinate query using the second filter type; otherwise it matches GetSubordinates.
        /// </summary>
        [SecuritySafeCritical]
        public global::Agility.Sdk.Model.Resources.SubordinateCollection GetSubordinates2(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resource, global::Agility.Sdk.Model.Resources.SubordinateFilter2 subordinateFilter)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetSubordinates2(sessionId, resource, subordinateFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Resolves an identity of the second identity type. The return type is ResourceIdentity,
        /// as in the first version.
        /// </summary>
        [SecuritySafeCritical]
        public global::Agility.Sdk.Model.Resources.ResourceIdentity GetResourceIdFromResourceIdentity2(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity2 resourceIdentity)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetResourceIdFromResourceIdentity2(sessionId, resourceIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes the whole query as one resource time filter instead of separate arguments, and
        /// returns a TimePeriod.
        /// </summary>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.TimePeriod GetWorkingTimeBetweenDatesForResource(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceTimeFilter resourceTimeFilter)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetWorkingTimeBetweenDatesForResource(sessionId, resourceTimeFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds a case participant from the first CaseParticipant type and returns its identity.
        /// </summary>
        [SecuritySafeCritical]
        public global::Agility.Sdk.Model.Resources.ResourceIdentity AddCaseParticipant2(global::System.String sessionId, global::Agility.Sdk.Model.Resources.CaseParticipant caseParticipant)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().AddCaseParticipant2(sessionId, caseParticipant);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Sends a string of error XML to the service and returns the resource collection it
        /// builds. No XML is parsed or validated locally; the string is forwarded as it is.
        /// </summary>
        [SecuritySafeCritical]
        public global::Agility.Sdk.Model.Resources.LdapResourceCollection GetFailedToSynchLdapResourcesFromXml(global::System.String sessionId, global::System.String errorsXml)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetFailedToSynchLdapResourcesFromXml(sessionId, errorsXml);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
        }
        }
                /// <summary>
                /// Adds a worker from the second worker record type and returns nothing.
                /// AddWorkerResource3 takes the same type and returns the new identity.
                /// </summary>
                [SecuritySafeCritical]
        public void AddWorkerResource2(global::System.String sessionId, global::Agility.Sdk.Model.Resources.WorkerResource2 resource)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().AddWorkerResource2(sessionId, resource);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a worker from the second record type, forwarding the overwrite flag.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateWorkerResource2(global::System.String sessionId, global::Agility.Sdk.Model.Resources.WorkerResource2 resource, global::System.Boolean overwrite)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateWorkerResource2(sessionId, resource, overwrite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a worker and passes add and remove group collections in the same call. As with
        /// UpdateWorkerGroupResource3, no local check looks for overlap or null.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateWorkerResource3(global::System.String sessionId, global::Agility.Sdk.Model.Resources.WorkerResource2 resource, global::Agility.Sdk.Model.Resources.ResourceIdentityCollection addToGroups, global::Agility.Sdk.Model.Resources.ResourceIdentityCollection removeFromGroups, global::System.Boolean overwrite)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateWorkerResource3(sessionId, resource, addToGroups, removeFromGroups, overwrite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the second worker record type for an identity, the same type that the
        /// second-type add and update methods take.
        /// </summary>
        [SecuritySafeCritical]
        public global::Agility.Sdk.Model.Resources.WorkerResource2 GetWorkerResource2(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resource)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetWorkerResource2(sessionId, resource);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds a case participant from the second participant type and returns nothing.
        /// AddCaseParticipant4 takes the same type and returns an identity.
        /// </summary>
        [SecuritySafeCritical]
        public void AddCaseParticipant3(global::System.String sessionId, global::Agility.Sdk.Model.Resources.CaseParticipant2 resource)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().AddCaseParticipant3(sessionId, resource);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a case participant from the updated-participant type and forwards an overwrite
        /// flag, which UpdateCaseParticipant does not take.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateCaseParticipant2(global::System.String sessionId, global::Agility.Sdk.Model.Resources.UpdatedCaseParticipant resource, global::System.Boolean overwrite)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateCaseParticipant2(sessionId, resource, overwrite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the second participant type for one identity, the same type that
        /// AddCaseParticipant3 and AddCaseParticipant4 send.
        /// </summary>
        [SecuritySafeCritical]
        public global::Agility.Sdk.Model.Resources.CaseParticipant2 GetCaseParticipant(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resource)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetCaseParticipant(sessionId, resource);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes the same record type as AddCaseParticipant3 but calls a separate operation that
        /// returns the service's identity for the new participant.
        /// </summary>
        [SecuritySafeCritical]
        public global::Agility.Sdk.Model.Resources.ResourceIdentity AddCaseParticipant4(global::System.String sessionId, global::Agility.Sdk.Model.Resources.CaseParticipant2 resource)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().AddCaseParticipant4(sessionId, resource);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes the same record type as AddWorkerResource2, but the service's identity for the new
        /// worker is handed back.
        /// </summary>
        [SecuritySafeCritical]
        public global::Agility.Sdk.Model.Resources.ResourceIdentity AddWorkerResource3(global::System.String sessionId, global::Agility.Sdk.Model.Resources.WorkerResource2 resource)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().AddWorkerResource3(sessionId, resource);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds a worker and passes a group collection in the same remote call, so creation and
        /// group placement go as one request instead of a create followed by
        /// AddWorkerGroupResourceMember calls.
        /// </summary>
        [SecuritySafeCritical]
        public global::Agility.Sdk.Model.Resources.ResourceIdentity AddWorkerResource4(global::System.String sessionId, global::Agility.Sdk.Model.Resources.WorkerResource2 resource, global::Agility.Sdk.Model.Resources.ResourceIdentityCollection addToGroups)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().AddWorkerResource4(sessionId, resource, addToGroups);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns member summaries for a group identity. Unlike GetMembersOfGroup it sends no
        /// exclusion flag, so the service receives only the session and the identity.
        /// </summary>
        [SecuritySafeCritical]
        public global::Agility.Sdk.Model.Resources.ResourceSummaryCollection GetGroupResourceMembers(global::System.String sessionId, global::Agility.Sdk.Model.Resources.ResourceIdentity resourceIdentity)
        {
            try
            {
                var set = new PermissionSet(PermissionState.Unrestricted);
                set.Assert();
                using (SdkServiceChannelFactory<IResourceService> channelFactory = SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetGroupResourceMembers(sessionId, resourceIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }

        }
    }
}
