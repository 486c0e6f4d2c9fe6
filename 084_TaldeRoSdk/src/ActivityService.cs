/*
 * Wraps a remote activity service in synchronous pass-through methods, one for each
 * IActivityService operation this class exposes. Every public operation follows the same path: it
 * asserts an unrestricted permission set, builds a new SdkServiceChannelFactory from the binding
 * stored at construction, creates a channel from it, and forwards its arguments unchanged. It then
 * returns whatever the channel returns, disposes the factory, and reverts the assert in a finally
 * block. The binding is the only state an instance keeps across calls. Nothing is cached, retried,
 * validated or caught, so every exception from factory creation, channel creation or the remote
 * call reaches the caller after that cleanup has run.
 */
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Resources;
using DalsaTix.Common.Utilities;
using System;
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// An instance holds no open channel between calls: each operation builds its own factory and
    /// channel and disposes the factory before returning. The class also keeps no record of earlier
    /// results, so it never checks whether one call was preceded by another.
    /// </summary>
    public  class ActivityService
    {
        /// <summary>
        /// This binding is handed to every channel factory the class creates. Only the second
        /// constructor assigns it. Otherwise it keeps its default value of null, and that null is
        /// passed on as is.
        /// </summary>
        private Binding binding;
        /// <summary>
        /// The parameterless form leaves binding null. Every operation then passes null to
        /// CreateSdkActivityServiceChannelFactory and depends on how that method handles a missing
        /// binding.
        /// </summary>
        public ActivityService()
        {
            // Both constructors make this call, so it has already run on every instance before the
            // instance's first operation.
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// Stores the caller's binding reference without checking it. A null argument gives the
        /// same state as the parameterless constructor.
        /// </summary>
        public ActivityService(Binding binding)
        {
            // This is the same setup call the parameterless constructor makes, and it runs before
            // the binding is stored.
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        /// <summary>
        /// Fetches information for one job activity. sessionId, jobActivityIdentity and
        /// simulationId go to the service unchanged, and the returned object is handed back without
        /// inspection. The steps below are the template every later operation repeats, apart from
        /// the remote method named and the arguments passed.
        /// </summary>
        [SecuritySafeCritical] public JobActivityInfo GetJobActivityInfo(string sessionId, JobActivityIdentity jobActivityIdentity, string simulationId)
        {
            // The try begins before the Assert. This lets the finally's RevertAssert run on every
            // exit path, including a throw from factory creation, channel creation or the remote
            // call itself.
            try 
            {
                // While the try is active, the assert stops code access security stack walks at
                // this frame, so callers lacking those permissions can still drive the channel
                // code. The SecuritySafeCritical attribute is what allows this method to make that
                // assert. The factory is created fresh for this one call, and the using disposes
                // it when the block exits.
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    // The channel comes from the factory just built and serves exactly one remote
                    // operation.
                    IActivityService channel =
                        factory.CreateChannel();
                    // The return expression is evaluated first. The using then disposes the
                    // factory, and only after that does the finally revert the assert, so factory
                    // disposal also runs under the asserted permissions.
                    return channel.GetJobActivityInfo(sessionId, jobActivityIdentity, simulationId);
                };
            }
            finally 
            {
                // Removes the assert made in this frame so it is no longer active once the method
                // returns. An active assert cannot be asserted again in the same frame without
                // this revert.
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }

        /// <summary>
        /// Sends the lock request described by activityFilter and returns the
        /// LockedActivityCollection built by the service. The result is not kept anywhere here, and
        /// UnlockActivities takes its identities only from its own argument.
        /// </summary>
        [SecuritySafeCritical] public LockedActivityCollection LockActivities(string sessionId, LockActivitiesFilter activityFilter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    // Like every other operation, this call does not look at the filter before
                    // sending it; a null filter is passed to the channel as null.
                    return channel.LockActivities(sessionId, activityFilter);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }

        /// <summary>
        /// This operation takes a ProcessActivityIdentity rather than a JobActivityIdentity. Both
        /// arguments are forwarded unchanged, and the ActivitySettings result is returned as
        /// received.
        /// </summary>
        [SecuritySafeCritical] public ActivitySettings GetCaptureActivitySettings(string sessionId, ProcessActivityIdentity activityIdentity)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetCaptureActivitySettings(sessionId, activityIdentity);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }

        /// <summary>
        /// This is a void operation, so success is signalled only by the absence of an exception.
        /// An empty or null collection is sent as is, and whatever follows from that is decided by
        /// the service.
        /// </summary>
        [SecuritySafeCritical] public void UnlockActivities(string sessionId, JobActivityIdentityCollection activitiesToUnlock)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.UnlockActivities(sessionId, activitiesToUnlock);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Returns the WorkQueue for the given JobActivityFilter. The filter is not checked or
        /// defaulted here; GetWorkQueue2 further down takes a JobActivityFilter3 and returns
        /// WorkQueue2 instead.
        /// </summary>
        [SecuritySafeCritical] public WorkQueue GetWorkQueue(string sessionId, JobActivityFilter jobActivityFilter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetWorkQueue(sessionId, jobActivityFilter);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Requests the activity named by jobActivityIdentity for the session and returns the
        /// JobActivity the service sends back. Any failure the channel call raises as an exception
        /// propagates only after the factory has been disposed and the assert reverted.
        /// </summary>
        [SecuritySafeCritical] public JobActivity TakeActivity(string sessionId, JobActivityIdentity jobActivityIdentity)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.TakeActivity(sessionId, jobActivityIdentity);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Sends jobActivityOutput for the identified activity and returns nothing. The output
        /// object is forwarded without validation, and this class holds no activity state it could
        /// check it against.
        /// </summary>
        [SecuritySafeCritical] public void CompleteActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.CompleteActivity(sessionId, jobActivityIdentity, jobActivityOutput);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Same flow as CompleteActivity, but the payload is a JobActivityWithDocumentsOutput. The
        /// channel call below is only split across two lines and adds no extra step.
        /// </summary>
        [SecuritySafeCritical] public void CompleteActivityWithDocuments(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityWithDocumentsOutput jobActivityWithDocumentsOutput)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.CompleteActivityWithDocuments(sessionId, jobActivityIdentity,
                        jobActivityWithDocumentsOutput);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Forwards the session and the activity identity. As with every void operation here, the
        /// caller learns of a failure only through an exception.
        /// </summary>
        [SecuritySafeCritical] public void CancelActivity(string sessionId, JobActivityIdentity jobActivityIdentity)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.CancelActivity(sessionId, jobActivityIdentity);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// activityPriority is a short forwarded as is. No range is enforced here, so any value
        /// from -32768 to 32767 reaches the service, and only the service decides which values it
        /// accepts.
        /// </summary>
        [SecuritySafeCritical] public void UpdateActivityPriority(string sessionId, JobActivityIdentity jobActivityIdentity, short activityPriority)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.UpdateActivityPriority(sessionId, jobActivityIdentity, activityPriority);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// dueDate keeps whatever DateTimeKind the caller gave it, because no local or UTC
        /// conversion happens here; any conversion is the caller's job. resetException is forwarded
        /// as the caller set it.
        /// </summary>
        [SecuritySafeCritical] public void UpdateActivityDueDate(string sessionId, JobActivityIdentity jobActivityIdentity, DateTime dueDate, bool resetException)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.UpdateActivityDueDate(sessionId, jobActivityIdentity, dueDate, resetException);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Takes the original resource, the new resource and the activity, and passes them to the
        /// channel in the same order. Swapping originalResource and newResource at a call site is
        /// therefore not caught here.
        /// </summary>
        [SecuritySafeCritical] public void ReassignActivity(string sessionId, ResourceIdentity originalResource, ResourceIdentity newResource, JobActivityIdentity jobActivityIdentity)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.ReassignActivity(sessionId, originalResource, newResource, jobActivityIdentity);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Single-activity form of allocation. Each call builds its own factory, so allocating
        /// three activities through this method costs three factories and three remote calls, while
        /// AllocateActivities does the same in one.
        /// </summary>
        [SecuritySafeCritical] public void AllocateActivity(string sessionId, ResourceIdentity resource, JobActivityIdentity jobActivityIdentity)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.AllocateActivity(sessionId, resource, jobActivityIdentity);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Sends the whole collection for one resource in a single remote call. The collection is
        /// not checked here for duplicates, emptiness or null.
        /// </summary>
        [SecuritySafeCritical] public void AllocateActivities(string sessionId, ResourceIdentity resource, JobActivityIdentityCollection activities)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.AllocateActivities(sessionId, resource, activities);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Uses the JobActivityFilter2 filter type. GetActivities2 further down takes
        /// JobActivityFilter3 and also returns ActivityList, so the two methods differ here only in
        /// filter type and in which remote operation they call.
        /// </summary>
        [SecuritySafeCritical] public ActivityList GetActivities(string sessionId, JobActivityFilter2 jobActivityFilter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetActivities(sessionId, jobActivityFilter);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }

        /// <summary>
        /// Returns a single string exactly as received, with no parsing here. sendTo is a short
        /// passed through without any mapping, so its meaning is defined only by the service.
        /// </summary>
        [SecuritySafeCritical] public string GetLiveUsableResourceEmailAddresses(string sessionId, JobActivityIdentity jobActivityIdentity, short sendTo)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetLiveUsableResourceEmailAddresses(sessionId, jobActivityIdentity, sendTo);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Collection form of ReassignActivity. One remote call carries both resources together
        /// with all the given identities, in the same order as this method's parameters.
        /// </summary>
        [SecuritySafeCritical] public void ReassignActivities(string sessionId, ResourceIdentity originalResource, ResourceIdentity newResource, JobActivityIdentityCollection jobActivityIdentities)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.ReassignActivities(sessionId, originalResource, newResource, jobActivityIdentities);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Forwards a ResourceIdentityCollection for one activity. AddActivityResources and
        /// DeleteActivityResources take the same argument types, so the three methods differ only
        /// in which remote operation they invoke.
        /// </summary>
        [SecuritySafeCritical] public void UpdateActivityResources(string sessionId, JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.UpdateActivityResources(sessionId, jobActivityIdentity, resourceIdentityCollection);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Only the session id is sent, so the scope of the returned collection is decided entirely
        /// by the service.
        /// </summary>
        [SecuritySafeCritical] public JobActivityInfoCollection GetAllTakenActivities(string sessionId)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetAllTakenActivities(sessionId);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Returns the service's int directly, with no local counting. The value is whatever the
        /// remote side computed for jobActivityCountFilter.
        /// </summary>
        [SecuritySafeCritical] public int GetNumberOfActivities(string sessionId, JobActivityCountFilter jobActivityCountFilter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetNumberOfActivities(sessionId, jobActivityCountFilter);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// The return type is written with its full namespace, Agility.Sdk.Model.TimePeriod. The
        /// value is returned as received for the supplied collection of identities.
        /// </summary>
        [SecuritySafeCritical] public Agility.Sdk.Model.TimePeriod GetExpectedDurationForActivities(string sessionId, JobActivityIdentityCollection jobActivityIdentityCollection)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetExpectedDurationForActivities(sessionId, jobActivityIdentityCollection);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Pairs a resource with a WorkQueueOverviewFilter. Both are forwarded in that order, and
        /// the overview object is returned unchanged.
        /// </summary>
        [SecuritySafeCritical] public WorkQueueOverview GetWorkQueueOverview(string sessionId, ResourceIdentity resource, WorkQueueOverviewFilter activityFilter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetWorkQueueOverview(sessionId, resource, activityFilter);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// liveActivityStatus is a raw short rather than an enum, so any numeric value compiles and
        /// is sent. Mapping the number to a status happens only on the service side.
        /// </summary>
        [SecuritySafeCritical] public JobActivityInfoCollection GetActivitiesInJobWithStatus(string sessionId, Agility.Sdk.Model.Jobs.JobIdentity jobIdentity, short liveActivityStatus)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetActivitiesInJobWithStatus(sessionId, jobIdentity, liveActivityStatus);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Takes the same three arguments as CompleteActivity, CompletePendingActivity and
        /// PartiallyCompleteActivity. None of these methods inspects the output, so which remote
        /// operation runs depends only on which method the caller picks.
        /// </summary>
        [SecuritySafeCritical] public void SaveActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.SaveActivity(sessionId, jobActivityIdentity, jobActivityOutput);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Returns a JobHistoryCollection rather than an activity collection. The resource and the
        /// CompletedActivitiesFilter are forwarded unchanged.
        /// </summary>
        [SecuritySafeCritical] public Agility.Sdk.Model.Jobs.JobHistoryCollection GetCompletedActivitiesForResource(string sessionId, ResourceIdentity resourceIdentity, CompletedActivitiesFilter activitiesFilter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetCompletedActivitiesForResource(sessionId, resourceIdentity, activitiesFilter);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Takes no activity list, only the two resources. The set of activities affected is
        /// therefore not given by the caller and is left to the service.
        /// </summary>
        [SecuritySafeCritical] public void ReassignAllActivities(string sessionId, ResourceIdentity originalResource, ResourceIdentity newResource)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.ReassignAllActivities(sessionId, originalResource, newResource);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Returns the int the service sends for one resource. Its filter type is
        /// ActivityCountFilter, not the JobActivityCountFilter that GetNumberOfActivities uses, so
        /// the two filters cannot be swapped.
        /// </summary>
        [SecuritySafeCritical] public int GetAssignedActivityCountForResource(string sessionId, ResourceIdentity resourceIdentity, ActivityCountFilter activityCountFilter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetAssignedActivityCountForResource(sessionId, resourceIdentity, activityCountFilter);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Resource-wide form of the reset. ResetTakenActivities further down takes an explicit
        /// JobActivityIdentityCollection instead of a resource.
        /// </summary>
        [SecuritySafeCritical] public void ResetTakenActivitiesForResource(string sessionId, ResourceIdentity resource)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.ResetTakenActivitiesForResource(sessionId, resource);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Same argument shape as CompleteActivity. The arguments are forwarded unchanged, and no
        /// local check of the activity's state is made because this class keeps none.
        /// </summary>
        [SecuritySafeCritical] public void CompletePendingActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.CompletePendingActivity(sessionId, jobActivityIdentity, jobActivityOutput);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Names a job rather than an activity, so the service chooses which activity of that job
        /// comes back. Whatever the channel returns, including null, is passed straight to the
        /// caller.
        /// </summary>
        [SecuritySafeCritical] public JobActivity TakeActivityFromJob(string sessionId, Agility.Sdk.Model.Jobs.JobIdentity jobIdentity)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.TakeActivityFromJob(sessionId, jobIdentity);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Only the session id is sent, so the choice of activity rests entirely with the service.
        /// Nothing here checks the returned JobActivity before handing it back.
        /// </summary>
        [SecuritySafeCritical] public JobActivity TakeAnyActivity(string sessionId)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.TakeAnyActivity(sessionId);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Per-resource counterpart of GetAllTakenActivities. Both return a
        /// JobActivityInfoCollection as received.
        /// </summary>
        [SecuritySafeCritical] public JobActivityInfoCollection GetTakenActivitiesForResource(string sessionId, ResourceIdentity resourceIdentity)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetTakenActivitiesForResource(sessionId, resourceIdentity);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Sends the AdhocActivity object and returns nothing. Any identity the service gives the
        /// new activity is not reported back through this method.
        /// </summary>
        [SecuritySafeCritical] public void CreateAdhocActivity(string sessionId, AdhocActivity adhocActivity)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.CreateAdhocActivity(sessionId, adhocActivity);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// The parameter is named filter but typed AutoWorkAllocationOptions. It is forwarded as
        /// is, and the operation returns nothing.
        /// </summary>
        [SecuritySafeCritical] public void PerformAutoWorkAllocation(string sessionId, Agility.Sdk.Model.WorkAllocation.AutoWorkAllocationOptions filter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.PerformAutoWorkAllocation(sessionId, filter);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Same flow as PerformAutoWorkAllocation, but it takes AutoWorkAllocationOptions2 and
        /// calls the remote operation with the matching suffix. The two methods are independent and
        /// neither calls the other.
        /// </summary>
        [SecuritySafeCritical] public void PerformAutoWorkAllocation2(string sessionId, Agility.Sdk.Model.WorkAllocation.AutoWorkAllocationOptions2 filter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.PerformAutoWorkAllocation2(sessionId, filter);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Forwards the resource collection for one activity to the add operation. Duplicates and
        /// an empty collection are not filtered here.
        /// </summary>
        [SecuritySafeCritical] public void AddActivityResources(string sessionId, JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.AddActivityResources(sessionId, jobActivityIdentity, resourceIdentityCollection);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Mirror of AddActivityResources with the same argument types. Passing the same collection
        /// to both methods makes two separate remote calls, each through its own factory.
        /// </summary>
        [SecuritySafeCritical] public void DeleteActivityResources(string sessionId, JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.DeleteActivityResources(sessionId, jobActivityIdentity, resourceIdentityCollection);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Returns the ResourceIdentityCollection for the activity as received. Unlike
        /// GetLiveUsableResourceEmailAddresses, it takes no sendTo selector.
        /// </summary>
        [SecuritySafeCritical] public ResourceIdentityCollection GetActivityUsableResources(string sessionId, JobActivityIdentity jobActivityIdentity)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetActivityUsableResources(sessionId, jobActivityIdentity);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Same inputs as CompleteActivity, but it returns the JobProgressOutput the service sends
        /// instead of being void. Callers that need that result must use this form.
        /// </summary>
        [SecuritySafeCritical] public Agility.Sdk.Model.Jobs.JobProgressOutput CompleteActivityAndProgress(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.CompleteActivityAndProgress(sessionId, jobActivityIdentity, jobActivityOutput);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Documents variant of CompleteActivityAndProgress. It returns the same JobProgressOutput
        /// type and passes the JobActivityWithDocumentsOutput through unchanged.
        /// </summary>
        [SecuritySafeCritical] public Agility.Sdk.Model.Jobs.JobProgressOutput CompleteActivityWithDocumentsAndProgress(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityWithDocumentsOutput jobActivityWithDocumentsOutput)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.CompleteActivityWithDocumentsAndProgress(sessionId, jobActivityIdentity, jobActivityWithDocumentsOutput);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Forwards a WorkSummaryFilter and returns the WorkSummary unchanged.
        /// </summary>
        [SecuritySafeCritical] public WorkSummary GetWorkSummary(string sessionId, WorkSummaryFilter filter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetWorkSummary(sessionId, filter);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }

        /// <summary>
        /// Behaves like CreateAdhocActivity: it is void, forwards an AlertActivity payload
        /// unchanged, and reports failure only by exception.
        /// </summary>
        [SecuritySafeCritical] public void CreateAlertActivity(string sessionId, AlertActivity alertActivity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using (SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.CreateAlertActivity(sessionId, alertActivity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Explicit-list form of the reset, forwarding the whole collection in a single remote
        /// call.
        /// </summary>
        [SecuritySafeCritical] public void ResetTakenActivities(string sessionId, JobActivityIdentityCollection activitiesToReset)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.ResetTakenActivities(sessionId, activitiesToReset);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Filtered form of TakeNextActivity. It returns a NextActivity chosen from a
        /// TakeNextActivityFilter rather than from a single bool flag.
        /// </summary>
        [SecuritySafeCritical] public NextActivity TakeNextActivity2(string sessionId, TakeNextActivityFilter filter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.TakeNextActivity2(sessionId, filter);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Besides the session id, useCombinedWorkQueue is the only selector sent. Both true and
        /// false reach the service unchanged.
        /// </summary>
        [SecuritySafeCritical] public NextActivity TakeNextActivity(string sessionId, bool useCombinedWorkQueue)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.TakeNextActivity(sessionId, useCombinedWorkQueue);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }

        /// <summary>
        /// Documents variant of CompletePendingActivity. It is void and takes a
        /// JobActivityWithDocumentsOutput payload.
        /// </summary>
        [SecuritySafeCritical] public void CompletePendingActivityWithDocuments(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityWithDocumentsOutput jobActivityWithDocumentsOutput)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.CompletePendingActivityWithDocuments(sessionId, jobActivityIdentity, jobActivityWithDocumentsOutput);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Takes JobActivityFilter3, the same filter type as GetActivities2, and returns WorkQueue2
        /// rather than WorkQueue.
        /// </summary>
        [SecuritySafeCritical] public WorkQueue2 GetWorkQueue2(string sessionId, JobActivityFilter3 jobActivityFilter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetWorkQueue2(sessionId, jobActivityFilter);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Same three-argument shape as CompleteActivity and SaveActivity, forwarded as is with no
        /// local state check.
        /// </summary>
        [SecuritySafeCritical] public void PartiallyCompleteActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    channel.PartiallyCompleteActivity(sessionId, jobActivityIdentity, jobActivityOutput);
                }
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Uses JobActivityIdentity2 but still sends simulationId. GetJobActivityInfo3 and
        /// GetJobActivityInfo4 take the same identity type without that string.
        /// </summary>
        [SecuritySafeCritical] public JobActivityInfo2 GetJobActivityInfo2(string sessionId, JobActivityIdentity2 jobActivityIdentity, string simulationId)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetJobActivityInfo2(sessionId, jobActivityIdentity, simulationId);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Same return type as GetActivities, but it takes the JobActivityFilter3 filter and calls
        /// the remote GetActivities2 operation.
        /// </summary>
        [SecuritySafeCritical] public ActivityList GetActivities2(string sessionId, JobActivityFilter3 jobActivityFilter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetActivities2(sessionId, jobActivityFilter);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Returns a JobActivitiesSummaryCollection for a JobActivitySummaryFilter. The query-based
        /// summary methods near the end return ActivitiesSummaryResults instead.
        /// </summary>
        [SecuritySafeCritical] public JobActivitiesSummaryCollection GetActivitiesSummary(string sessionId, JobActivitySummaryFilter activitySummaryFilter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetActivitiesSummary(sessionId, activitySummaryFilter);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }

        /// <summary>
        /// Takes the process, node and job identities together and forwards all three in that
        /// order, not the session id alone. None of them is checked for null here.
        /// </summary>
        [SecuritySafeCritical] public ActivityNotification GetActivityEmailSettings(string sessionId, Agility.Sdk.Model.Processes.ProcessIdentity processIdentity,
            Agility.Sdk.Model.Nodes.NodeIdentity nodeIdentity, Agility.Sdk.Model.Jobs.JobIdentity jobIdentity)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetActivityEmailSettings(sessionId, processIdentity, nodeIdentity, jobIdentity);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }

        /// <summary>
        /// Takes a JobActivityIdentity2 and no simulationId, and returns a JobActivityInfo3 as
        /// received.
        /// </summary>
        [SecuritySafeCritical] public JobActivityInfo3 GetJobActivityInfo3(string sessionId, JobActivityIdentity2 jobActivityIdentity)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetJobActivityInfo3(sessionId, jobActivityIdentity);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Sends useDefaultQuery alongside queryIdentity. This method does not branch on the flag,
        /// so both values are always forwarded together with the filter.
        /// </summary>
        [SecuritySafeCritical] public Agility.Sdk.Model.Queries.WorkQueueQueryResult GetWorkQueueWithQuery(string sessionId, bool useDefaultQuery, Agility.Sdk.Model.Queries.QueryIdentity queryIdentity, Agility.Sdk.Model.Activities.JobActivityQueryFilter jobActivityFilter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetWorkQueueWithQuery(sessionId, useDefaultQuery, queryIdentity, jobActivityFilter);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Same four arguments as GetWorkQueueWithQuery, in the same order, but it calls the remote
        /// GetWorkQueueWithQuery2 operation and returns WorkQueueQueryResult2.
        /// </summary>
        [SecuritySafeCritical] public Agility.Sdk.Model.Queries.WorkQueueQueryResult2 GetWorkQueueWithQuery2(string sessionId, bool useDefaultQuery, Agility.Sdk.Model.Queries.QueryIdentity queryIdentity, Agility.Sdk.Model.Activities.JobActivityQueryFilter jobActivityFilter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetWorkQueueWithQuery2(sessionId, useDefaultQuery, queryIdentity, jobActivityFilter);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Same argument list as GetWorkQueueWithQuery, but it calls the activities query and
        /// returns an ActivityQueryResult.
        /// </summary>
        [SecuritySafeCritical] public Agility.Sdk.Model.Queries.ActivityQueryResult GetActivitiesWithQuery(string sessionId, bool useDefaultQuery, Agility.Sdk.Model.Queries.QueryIdentity queryIdentity, Agility.Sdk.Model.Activities.JobActivityQueryFilter jobActivityFilter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetActivitiesWithQuery(sessionId, useDefaultQuery, queryIdentity, jobActivityFilter);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Takes an ActivityFieldValue in place of a JobActivityQueryFilter and has no
        /// useDefaultQuery flag. It returns an ActivityQueryResult2 as received.
        /// </summary>
        [SecuritySafeCritical] public Agility.Sdk.Model.Queries.ActivityQueryResult2 GetActivitiesWithQueryAndFilter(string sessionId, Agility.Sdk.Model.Queries.QueryIdentity queryIdentity, Agility.Sdk.Model.Activities.ActivityFieldValue activityFieldValue)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetActivitiesWithQueryAndFilter(sessionId, queryIdentity, activityFieldValue);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Returns the service's int count for the query combined with a JobActivityFilterOverride.
        /// No counting happens locally.
        /// </summary>
        [SecuritySafeCritical] public int GetActivitiesCountWithQueryAndMergedFilter(string sessionId, Agility.Sdk.Model.Queries.QueryIdentity queryIdentity, Agility.Sdk.Model.Activities.JobActivityFilterOverride activityFilterOverride)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetActivitiesCountWithQueryAndMergedFilter(sessionId, queryIdentity, activityFilterOverride);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// List counterpart of GetActivitiesCountWithQueryAndMergedFilter, taking identical
        /// arguments and returning an ActivityQueryResult2.
        /// </summary>
        [SecuritySafeCritical] public Agility.Sdk.Model.Queries.ActivityQueryResult2 GetActivitiesWithQueryAndMergedFilter(string sessionId, Agility.Sdk.Model.Queries.QueryIdentity queryIdentity, Agility.Sdk.Model.Activities.JobActivityFilterOverride activityFilterOverride)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetActivitiesWithQueryAndMergedFilter(sessionId, queryIdentity, activityFilterOverride);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Same arguments as GetActivitiesWithQuery but returns ActivityQueryResult2. The two
        /// methods do not call each other.
        /// </summary>
        [SecuritySafeCritical] public Agility.Sdk.Model.Queries.ActivityQueryResult2 GetActivitiesWithQuery2(string sessionId, bool useDefaultQuery, Agility.Sdk.Model.Queries.QueryIdentity queryIdentity, Agility.Sdk.Model.Activities.JobActivityQueryFilter jobActivityFilter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetActivitiesWithQuery2(sessionId, useDefaultQuery, queryIdentity, jobActivityFilter);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Unlike GetActivitiesWithQuery, it takes no useDefaultQuery flag, only the query identity
        /// and the filter. It returns the int from the service.
        /// </summary>
        [SecuritySafeCritical] public int GetActivitiesCountWithQuery(string sessionId, Agility.Sdk.Model.Queries.QueryIdentity queryIdentity, Agility.Sdk.Model.Activities.JobActivityQueryFilter jobActivityFilter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetActivitiesCountWithQuery(sessionId, queryIdentity, jobActivityFilter);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// The result is typed object, so callers must cast or type-test whatever the service
        /// returns. aggregateType and aggregateStandardField are raw shorts and
        /// aggregateMetadataField is a plain string, all forwarded without mapping. Here the filter
        /// comes before the three aggregate arguments.
        /// </summary>
        [SecuritySafeCritical] public object GetActivitiesAggregateWithQuery(string sessionId, Agility.Sdk.Model.Queries.QueryIdentity queryIdentity, Agility.Sdk.Model.Activities.JobActivityQueryFilter jobActivityFilter, short aggregateType, short aggregateStandardField, string aggregateMetadataField)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    // This argument order differs from
                    // GetActivitiesAggregateWithQueryAndMergedFilter, which puts its filter
                    // override after the aggregate arguments. Copying a call between the two
                    // methods needs the arguments reordered.
                    return channel.GetActivitiesAggregateWithQuery(sessionId, queryIdentity, jobActivityFilter, aggregateType, aggregateStandardField, aggregateMetadataField);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Work-queue counterpart of GetActivitiesCountWithQuery, with the same argument types and
        /// an int result.
        /// </summary>
        [SecuritySafeCritical] public int GetWorkQueueCountWithQuery(string sessionId, Agility.Sdk.Model.Queries.QueryIdentity queryIdentity, Agility.Sdk.Model.Activities.JobActivityQueryFilter jobActivityFilter)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetWorkQueueCountWithQuery(sessionId, queryIdentity, jobActivityFilter);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Takes JobActivityIdentity2 like GetJobActivityInfo3, but calls the remote
        /// GetJobActivityInfo4 operation and returns JobActivityInfo4.
        /// </summary>
        [SecuritySafeCritical] public Agility.Sdk.Model.Activities.JobActivityInfo4 GetJobActivityInfo4(string sessionId, JobActivityIdentity2 jobActivityIdentity)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetJobActivityInfo4(sessionId, jobActivityIdentity);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// groupByField is an ActivityField passed through unchanged. Grouping is done by the
        /// service, not here.
        /// </summary>
        [SecuritySafeCritical] public Agility.Sdk.Model.Activities.ActivitiesSummaryResults GetActivitiesSummaryWithQuery(string sessionId, Agility.Sdk.Model.Queries.QueryIdentity queryIdentity, ActivityField groupByField)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetActivitiesSummaryWithQuery(sessionId, queryIdentity, groupByField);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// methodName is a string forwarded without validation, and nodeId is a short passed as is.
        /// The JsonPayload result is returned as received.
        /// </summary>
        [SecuritySafeCritical] public Agility.Sdk.Model.Server.JsonPayload GenerateSdkJsonPayload(string sessionId, string methodName, Agility.Sdk.Model.Processes.ProcessIdentity processIdentity, short nodeId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GenerateSdkJsonPayload(sessionId, methodName, processIdentity, nodeId, caseIdentity);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Same argument list as GenerateSdkJsonPayload, except that serviceUrl takes the place of
        /// methodName. The string is forwarded unvalidated and the same JsonPayload type is
        /// returned.
        /// </summary>
        [SecuritySafeCritical] public Agility.Sdk.Model.Server.JsonPayload GenerateRestSdkJsonPayload(string sessionId, string serviceUrl, Agility.Sdk.Model.Processes.ProcessIdentity processIdentity, short nodeId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GenerateRestSdkJsonPayload(sessionId, serviceUrl, processIdentity, nodeId, caseIdentity);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// GetActivitiesSummaryWithQuery plus a trailing JobActivityFilterOverride. The four
        /// arguments are forwarded in this order.
        /// </summary>
        [SecuritySafeCritical] public Agility.Sdk.Model.Activities.ActivitiesSummaryResults GetActivitiesSummaryWithQueryAndMergedFilter(string sessionId, Agility.Sdk.Model.Queries.QueryIdentity queryIdentity, ActivityField groupByField, Agility.Sdk.Model.Activities.JobActivityFilterOverride activityFilterOverride)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    return channel.GetActivitiesSummaryWithQueryAndMergedFilter(sessionId, queryIdentity, groupByField, activityFilterOverride);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
        
        /// <summary>
        /// Merged-filter form of GetActivitiesAggregateWithQuery. It also returns an untyped
        /// object, but its filter override comes last, after the three aggregate arguments.
        /// </summary>
        [SecuritySafeCritical] public object GetActivitiesAggregateWithQueryAndMergedFilter(string sessionId, Agility.Sdk.Model.Queries.QueryIdentity queryIdentity, short aggregateType, short aggregateStandardField, string aggregateMetadataField, Agility.Sdk.Model.Activities.JobActivityFilterOverride activityFilterOverride)
        {
            try 
            {
                new PermissionSet(PermissionState.Unrestricted).Assert(); using(SdkServiceChannelFactory<IActivityService> factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory(binding))
                {
                    IActivityService channel =
                        factory.CreateChannel();
                    // As in every operation here, the factory is disposed once this value has been
                    // produced, and the assert is reverted afterwards in the finally.
                    return channel.GetActivitiesAggregateWithQueryAndMergedFilter(sessionId, queryIdentity, aggregateType, aggregateStandardField, aggregateMetadataField, activityFilterOverride);
                };
            }
            finally 
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
            
        }
    }
}
