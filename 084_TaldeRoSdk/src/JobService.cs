/*
 * Exposes the job operations of a remote IJobService contract as plain instance methods, each with
 * the same name, parameters and return type as the channel operation it forwards to. Every method
 * follows one fixed path: assert an unrestricted permission set, build a fresh
 * SdkServiceChannelFactory<IJobService> from the stored binding, open a channel with
 * CreateChannel, make exactly one call on it, dispose the factory, and revert the assert in a
 * finally block. The only state shared between calls is the binding chosen at construction, and
 * nothing is cached or retried. No call order is required beyond constructing the instance first.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Channels;

using DalsaTix.Common.Utilities;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.States;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Roles;
using Agility.Sdk.Model.Skins;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Milestones;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.CaseProcesses;
using Agility.Sdk.Model.Queries;
using Interfaces = Agility.Sdk.Model.Interfaces;
using JobQueryResult = Agility.Sdk.Model.Queries.JobQueryResult;
using JobQueryResult2 = Agility.Sdk.Model.Queries.JobQueryResult2;
using StringCollection = Agility.Sdk.Model.Server.StringCollection;

namespace TaldeRo.Sdk
{	
	/// <summary>
	/// Holds no per-call state: no factory, channel or result outlives a single method call. No
	/// wrapper checks its arguments, so null or out-of-range values reach the channel unchanged.
	/// Any exception from the factory helper, the channel or the remote call reaches the caller,
	/// but only after the factory has been disposed and the assert reverted.
	/// </summary>
	public class JobService
	{
		/// <summary>
		/// Binding handed to the channel factory helper on every call. It stays null when the
		/// parameterless constructor is used, and the helper receives that null as is. It is
		/// assigned only in a constructor, so every call on one instance uses the same binding.
		/// </summary>
		private Binding binding = null;

        /// <summary>
        /// Leaves the binding null, so each call passes null to the factory helper.
        /// WcfUtilities.SetSecurityProtocol runs here, before any channel can be built from this
        /// instance.
        /// </summary>
        public JobService()
        {
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// Calls WcfUtilities.SetSecurityProtocol and then stores the binding. The binding is not
        /// checked, so passing null gives the same state as the parameterless constructor.
        /// </summary>
        public JobService(Binding binding)
        {
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        /// <summary>
        /// Forwards the filter and maxWQFieldCount unchanged. The short count gets no bounds check,
        /// so zero or negative values reach the channel as given. The JobProperties the channel
        /// returns is handed back without inspection.
        /// </summary>
        [SecuritySafeCritical]
        public JobProperties GetMinJobDetails(string sessionId, JobIdentity jobIdentity, JobHistoryFilter filter, short maxWQFieldCount)
        {
            // The try also covers the Assert, so the finally reverts it on every exit path: a
            // normal return, a failure while building the factory, or an exception from the remote
            // call.
            try
            {
                // Asserting an unrestricted permission set lets code called from here, such as
                // channel setup, pass security demands even when callers further up the stack lack
                // those permissions. The assert belongs to this stack frame only and ends when the
                // frame returns, so a shared helper method could not assert on the wrapper's
                // behalf.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // A new factory is built from the stored binding for each call, and the using
                // block disposes it before the method returns, even when the call throws. No
                // factory or channel is reused, so every call pays the setup cost again.
                using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
                {
                    // The channel is created and used in one expression. The return value is
                    // computed before the using block disposes the factory and before the finally
                    // reverts the assert.
                    return factory.CreateChannel().GetMinJobDetails(sessionId, jobIdentity, filter, maxWQFieldCount);
                }
            }
            finally
            {
                // Runs after the factory has been disposed, so disposal still happens under the
                // asserted permissions. RevertAssert then removes the assert from this frame
                // before control returns to the caller.
                PermissionSet.RevertAssert();
            }
        }
		
		/// <summary>
		/// Forwards the process identity and initialization data unchanged and returns the
		/// JobIdentity the channel gives back. Nothing here checks that identity for null before
		/// returning it.
		/// </summary>
		[SecuritySafeCritical]
		public JobIdentity CreateJob(string sessionId, ProcessIdentity processIdentity, JobInitialization jobInitialization)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().CreateJob(sessionId, processIdentity, jobInitialization);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

        /// <summary>
        /// Passes the case process identity, the case job identity and the document initialization
        /// in the order the channel operation takes them. The wrapper adds no link between them and
        /// does no lookup of the case.
        /// </summary>
        [SecuritySafeCritical]
        public JobIdentity CreateJobInCaseWithDocuments(string sessionId, ProcessIdentity caseProcessIdentity, CaseIdentity caseJobIdentity, JobWithDocumentsInitialization jobWithDocsInitialization)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().CreateJobInCaseWithDocuments(sessionId, caseProcessIdentity, caseJobIdentity, jobWithDocsInitialization);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
		
		/// <summary>
		/// Returns the channel's StateHistoryCollection as received. Whether an empty history
		/// arrives as an empty collection or as null depends on the channel result, not on this
		/// method.
		/// </summary>
		[SecuritySafeCritical]
		public StateHistoryCollection GetStateChangeHistory(string sessionId, JobIdentity jobIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetStateChangeHistory(sessionId, jobIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Returns the state as the raw string from the channel. No parsing or mapping to a typed
		/// value happens here.
		/// </summary>
		[SecuritySafeCritical]
		public string GetJobState(string sessionId, JobIdentity jobIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobState(sessionId, jobIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Same shape as GetMinJobDetails without the field-count argument. The filter is forwarded
		/// unchanged and the JobProperties result is passed back directly.
		/// </summary>
		[SecuritySafeCritical]
		public JobProperties GetJobProperties(string sessionId, JobIdentity jobIdentity, JobHistoryFilter filter)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobProperties(sessionId, jobIdentity, filter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Takes only the job identity. GetJobProcessIdentity2 further down adds an
		/// embeddedProcessCount argument and calls a separate channel operation.
		/// </summary>
		[SecuritySafeCritical]
		public ProcessIdentity GetJobProcessIdentity(string sessionId, JobIdentity jobIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobProcessIdentity(sessionId, jobIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// The DateTime is forwarded as given, with no conversion between local and UTC time and no
		/// comparison with the current time. resetException is passed through as a plain flag.
		/// </summary>
		[SecuritySafeCritical]
		public void UpdateJobExpectedFinishTime(string sessionId, JobIdentity jobIdentity, DateTime expectedFinishTime, bool resetException)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().UpdateJobExpectedFinishTime(sessionId, jobIdentity, expectedFinishTime, resetException);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Void wrapper, so success is signalled only by returning without an exception. The
		/// NoteInfo is forwarded unchanged, while UpdateJobNote and DeleteJobNote below also take a
		/// dateNoteEntered DateTime.
		/// </summary>
		[SecuritySafeCritical]
		public void AddJobNote(string sessionId, JobIdentity jobIdentity, NoteInfo noteInfo)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().AddJobNote(sessionId, jobIdentity, noteInfo);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Sends the whole ResourceIdentityCollection in one call, unlike AddRoleMember and
		/// DeleteRoleMember, which each take a single ResourceIdentity. An empty collection is
		/// forwarded as is.
		/// </summary>
		[SecuritySafeCritical]
		public void ReplaceJobRoleMembers(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity, ResourceIdentityCollection resources)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().ReplaceJobRoleMembers(sessionId, jobIdentity, roleIdentity, resources);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		/// <summary>
		/// Forwards the SkinEvaluationOptions unchanged. The wrapper returns nothing, so the caller
		/// learns the outcome only from an exception or from later reads.
		/// </summary>
		[SecuritySafeCritical]
		public void ReEvaluateSkin(string sessionId, JobIdentity jobIdentity, SkinEvaluationOptions skinOptions)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().ReEvaluateSkin(sessionId, jobIdentity, skinOptions);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
				
		/// <summary>
		/// Single-job form taking a JobNote. SuspendJobs takes a collection with one shared note,
		/// and SuspendJob2 packs its inputs into a SuspendJobInfo instead.
		/// </summary>
		[SecuritySafeCritical]
		public void SuspendJob(string sessionId, JobIdentity jobIdentity, JobNote jobNote)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().SuspendJob(sessionId, jobIdentity, jobNote);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Forwards only the session and job identity. TerminateJobs below does the same for a
		/// JobIdentityCollection in one channel call.
		/// </summary>
		[SecuritySafeCritical]
		public void TerminateJob(string sessionId, JobIdentity jobIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().TerminateJob(sessionId, jobIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Single-job counterpart of ActivateJobs. Both are void, so a failure shows up only as an
		/// exception, raised after the factory is disposed and the assert reverted.
		/// </summary>
		[SecuritySafeCritical]
		public void ActivateJob(string sessionId, JobIdentity jobIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().ActivateJob(sessionId, jobIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Uses OnHoldOptions. HoldJob2 wraps a separate operation that takes OnHoldOptions2, and
		/// HoldJobs applies one OnHoldOptions to a whole collection.
		/// </summary>
		[SecuritySafeCritical]
		public void HoldJob(string sessionId, JobIdentity jobIdentity, OnHoldOptions onHoldOptions)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().HoldJob(sessionId, jobIdentity, onHoldOptions);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Identical in shape to HoldJob. Only the options type and the channel operation differ,
		/// so changing one wrapper does not affect the other.
		/// </summary>
		[SecuritySafeCritical]
		public void HoldJob2(string sessionId, JobIdentity jobIdentity, OnHoldOptions2 onHoldOptions)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().HoldJob2(sessionId, jobIdentity, onHoldOptions);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// The associatedJobs flag is forwarded unchanged. The result is a ProcessViewerData, while
		/// GetJobViewerData2 returns a ProcessViewerData2 for the same arguments.
		/// </summary>
		[SecuritySafeCritical]
		public ProcessViewerData GetJobViewerData(string sessionId, JobIdentity jobIdentity, bool associatedJobs)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobViewerData(sessionId, jobIdentity, associatedJobs);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Takes the same arguments as GetJobViewerData but calls a separate channel operation and
		/// returns ProcessViewerData2, the type GetSubJobViewerData3 also returns.
		/// </summary>
		[SecuritySafeCritical]
		public ProcessViewerData2 GetJobViewerData2(string sessionId, JobIdentity jobIdentity, bool associatedJobs)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobViewerData2(sessionId, jobIdentity, associatedJobs);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Void single-job form. UpgradeJobs and UpgradeJobs2 return a string from the channel, and
		/// UpgradeJobsAsync takes the same filter as UpgradeJobs2 but returns nothing.
		/// </summary>
		[SecuritySafeCritical]
		public void UpgradeJob(string sessionId, JobIdentity jobIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().UpgradeJob(sessionId, jobIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// The double is forwarded as given. NaN, infinity and negative values are not filtered
		/// here.
		/// </summary>
		[SecuritySafeCritical]
		public void UpdateJobSpend(string sessionId, JobIdentity jobIdentity, double value)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().UpdateJobSpend(sessionId, jobIdentity, value);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Passes dateNoteEntered together with the new NoteInfo, and DeleteJobNote passes the same
		/// kind of DateTime. Neither wrapper rounds or converts it, so it reaches the channel
		/// exactly as supplied.
		/// </summary>
		[SecuritySafeCritical]
		public void UpdateJobNote(string sessionId, JobIdentity jobIdentity, DateTime dateNoteEntered, NoteInfo noteInfo)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().UpdateJobNote(sessionId, jobIdentity, dateNoteEntered, noteInfo);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// The priority is a short forwarded without a range check. For example, -1 or 32767
		/// reaches the channel unchanged.
		/// </summary>
		[SecuritySafeCritical]
		public void UpdateJobPriority(string sessionId, JobIdentity jobIdentity, short jobPriority)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().UpdateJobPriority(sessionId, jobIdentity, jobPriority);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Sends one ResourceIdentity with a JobIdentityCollection in a single channel call.
		/// UpdateJobOwner handles one job, and UpdateJobOwnerUsingSearchCriteria selects jobs
		/// through a JobFilter.
		/// </summary>
		[SecuritySafeCritical]
		public void UpdateJobOwners(string sessionId, JobIdentityCollection jobIdentityCollection, ResourceIdentity resourceIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().UpdateJobOwners(sessionId, jobIdentityCollection, resourceIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Single-job form of UpdateJobOwners. jobOwner is forwarded unchanged, including when it
		/// is null.
		/// </summary>
		[SecuritySafeCritical]
		public void UpdateJobOwner(string sessionId, JobIdentity jobIdentity, ResourceIdentity jobOwner)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().UpdateJobOwner(sessionId, jobIdentity, jobOwner);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Addresses the job through a JobActivityIdentity rather than a JobIdentity.
		/// embeddedProcessList, restartType and subJobIdentity are forwarded in order with no
		/// checks, so any short value of restartType is sent.
		/// </summary>
		[SecuritySafeCritical]
		public void RestartJob(string sessionId, JobActivityIdentity jobActivityIdentity, ProcessActivityIdentityCollection embeddedProcessList, short restartType, JobIdentity subJobIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().RestartJob(sessionId, jobActivityIdentity, embeddedProcessList, restartType, subJobIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// eventName and eventSource are plain strings forwarded unchanged, with no trimming or
		/// empty check, together with the InputVariableCollection of updated values.
		/// </summary>
		[SecuritySafeCritical]
		public void RaiseEvent(string sessionId, JobIdentity jobIdentity, string eventName, string eventSource, InputVariableCollection updatedVariables)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().RaiseEvent(sessionId, jobIdentity, eventName, eventSource, updatedVariables);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// The only wrapper here without a sessionId parameter. The channel call receives just the
		/// job identity, the two event strings and the variables, so this method sends no session
		/// with it.
		/// </summary>
		[SecuritySafeCritical]
		public void RaiseAnonymousEvent(JobIdentity jobIdentity, string eventName, string eventSource, InputVariableCollection updatedVariables)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().RaiseAnonymousEvent(jobIdentity, eventName, eventSource, updatedVariables);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Returns a JobCountCollection. GetJobCount2 takes the same JobCountFilter but calls a
		/// separate operation that returns a JobCount2Collection.
		/// </summary>
		[SecuritySafeCritical]
		public JobCountCollection GetJobCount(string sessionId, JobCountFilter jobCountFilter)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobCount(sessionId, jobCountFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Takes the same filter type as GetJobCount; only the result type and the channel
		/// operation differ.
		/// </summary>
		[SecuritySafeCritical]
		public JobCount2Collection GetJobCount2(string sessionId, JobCountFilter jobCountFilter)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobCount2(sessionId, jobCountFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		
		/// <summary>
		/// Read-only pass-through that returns the channel's JobEventCollection for one job
		/// identity.
		/// </summary>
		[SecuritySafeCritical]
		public JobEventCollection GetJobEvents(string sessionId, JobIdentity jobIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobEvents(sessionId, jobIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Returns a JobRoleCollection, whereas GetJobRoles returns a RoleCollection. The two call
		/// separate channel operations with the same arguments.
		/// </summary>
		[SecuritySafeCritical]
		public JobRoleCollection GetJobCaseRoles(string sessionId, JobIdentity jobIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobCaseRoles(sessionId, jobIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Fetches one variable by VariableIdentity. GetJobVariablesValues fetches several in one
		/// call, and GetJobVariables takes no variable list at all.
		/// </summary>
		[SecuritySafeCritical]
		public VariableValue GetJobVariableValue(string sessionId, JobIdentity jobIdentity, VariableIdentity variableIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobVariableValue(sessionId, jobIdentity, variableIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// accessType is a raw short forwarded without checks. A false result and an exception are
		/// separate outcomes, because the wrapper never turns a failure into false.
		/// </summary>
		[SecuritySafeCritical]
		public bool IsAccessPermitted(string sessionId, JobIdentity jobIdentity, short accessType)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().IsAccessPermitted(sessionId, jobIdentity, accessType);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Takes the same JobHistoryFilter as GetJobProperties but returns a JobInfo from a
		/// separate channel operation.
		/// </summary>
		[SecuritySafeCritical]
		public JobInfo GetJobInfo(string sessionId, JobIdentity jobIdentity, JobHistoryFilter filter)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobInfo(sessionId, jobIdentity, filter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// embeddedProcessCount is a short forwarded as given, so zero or negative values are not
		/// rejected here. The SubJobIdentity it returns is the type that GetSubJobProperties and
		/// the sub-job viewer wrappers take.
		/// </summary>
		[SecuritySafeCritical]
		public SubJobIdentity GetSubJobId(string sessionId, JobIdentity jobIdentity, short embeddedProcessCount)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetSubJobId(sessionId, jobIdentity, embeddedProcessCount);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Controlled by the associatedJobs flag. GetJobHistory2 takes a JobHistoryFilter instead
		/// and returns the same collection type.
		/// </summary>
		[SecuritySafeCritical]
		public JobHistoryCollection GetJobHistory(string sessionId, JobIdentity jobIdentity, bool associatedJobs)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobHistory(sessionId, jobIdentity, associatedJobs);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Takes a JobFilter. GetJobs2, GetJobs3 and GetJobs4 take JobFilter2, JobFilter3 and
		/// JobFilter4, and all four return a JobList.
		/// </summary>
		[SecuritySafeCritical]
		public JobList GetJobs(string sessionId, JobFilter jobFilter)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobs(sessionId, jobFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Differs from GetJobs only in taking a JobFilter2 and calling the GetJobs2 operation.
		/// </summary>
		[SecuritySafeCritical]
		public JobList GetJobs2(string sessionId, JobFilter2 jobFilter)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobs2(sessionId, jobFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Same pattern with JobFilter3 and the GetJobs3 operation, still returning a JobList.
		/// </summary>
		[SecuritySafeCritical]
		public JobList GetJobs3(string sessionId, JobFilter3 jobFilter)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobs3(sessionId, jobFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Addressed by a JobNodeIdentity rather than a JobIdentity. The JobVariableHistoryFilter
		/// is forwarded unchanged.
		/// </summary>
		[SecuritySafeCritical]
		public JobVariableHistoryCollection GetJobVariableHistory(string sessionId, JobNodeIdentity jobNodeIdentity, JobVariableHistoryFilter jobVariableHistoryFilter)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobVariableHistory(sessionId, jobNodeIdentity, jobVariableHistoryFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Reads milestones for one job. GetUpdatedMilestones returns the same collection type but
		/// selects by a last-updated DateTime instead of a job.
		/// </summary>
		[SecuritySafeCritical]
		public JobMilestoneCollection GetJobMilestones(string sessionId, JobIdentity jobIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobMilestones(sessionId, jobIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// The JobNoteFilter is forwarded unchanged, including when it is null. No paging or
		/// sorting is applied on this side.
		/// </summary>
		[SecuritySafeCritical]
		public JobNoteCollection GetJobNotes(string sessionId, JobIdentity jobIdentity, JobNoteFilter jobNoteFilter)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobNotes(sessionId, jobIdentity, jobNoteFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Returns a RoleCollection for the job. GetJobRole, GetJobRole2 and GetJobRole3 each fetch
		/// a single role by RoleIdentity and have their own result types.
		/// </summary>
		[SecuritySafeCritical]
		public RoleCollection GetJobRoles(string sessionId, JobIdentity jobIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobRoles(sessionId, jobIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Adds one ResourceIdentity to a role. Calling it twice with the same resource makes two
		/// separate channel calls, because nothing here tracks membership.
		/// </summary>
		[SecuritySafeCritical]
		public void AddRoleMember(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().AddRoleMember(sessionId, jobIdentity, roleIdentity, resourceIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Takes a VariableIdentity2 with no separate job identity, and the amount as an object.
		/// The value gets no type check, so a non-numeric object reaches the channel unchanged.
		/// </summary>
		[SecuritySafeCritical]
		public void AddToNumericVarValue(string sessionId, VariableIdentity2 variableIdentity, object variableValueToAdd)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().AddToNumericVarValue(sessionId, variableIdentity, variableValueToAdd);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Identifies the note only by job and dateNoteEntered. The wrapper does no lookup first,
		/// so any report that the note is missing can only come from the channel call.
		/// </summary>
		[SecuritySafeCritical]
		public void DeleteJobNote(string sessionId, JobIdentity jobIdentity, DateTime dateNoteEntered)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().DeleteJobNote(sessionId, jobIdentity, dateNoteEntered);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Mirror of AddRoleMember, taking the same four arguments in the same order.
		/// </summary>
		[SecuritySafeCritical]
		public void DeleteRoleMember(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().DeleteRoleMember(sessionId, jobIdentity, roleIdentity, resourceIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		
		/// <summary>
		/// Forwards newTargetDate as given. UpdateJobMilestoneActualDate below has the same shape
		/// for the actual date.
		/// </summary>
		[SecuritySafeCritical]
		public void UpdateJobMilestoneTargetDate(string sessionId, JobIdentity jobIdentity, MilestoneIdentity milestoneIdentity, DateTime newTargetDate)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().UpdateJobMilestoneTargetDate(sessionId, jobIdentity, milestoneIdentity,newTargetDate);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Same as the target-date wrapper except for the channel operation it calls. Neither
		/// wrapper compares the target and actual dates.
		/// </summary>
		[SecuritySafeCritical]
		public void UpdateJobMilestoneActualDate(string sessionId, JobIdentity jobIdentity, MilestoneIdentity milestoneIdentity, DateTime newActualDate)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().UpdateJobMilestoneActualDate(sessionId, jobIdentity, milestoneIdentity, newActualDate);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		
		/// <summary>
		/// jobState is a free string forwarded unchanged, in the same string form that GetJobState
		/// returns.
		/// </summary>
		[SecuritySafeCritical]
		public void UpdateJobState(string sessionId, JobIdentity jobIdentity, string jobState)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().UpdateJobState(sessionId, jobIdentity, jobState);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Selects the jobs to purge through PurgeJobsOptions, while PurgeJobsByID takes explicit
		/// ids instead.
		/// </summary>
		[SecuritySafeCritical]
		public void PurgeJobs(string sessionId, PurgeJobsOptions options)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().PurgeJobs(sessionId, options);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// StringCollection here is the Agility.Sdk.Model.Server type named by the using alias at
		/// the top, not System.Collections.Specialized.StringCollection. An empty collection is
		/// forwarded as is.
		/// </summary>
		[SecuritySafeCritical]
		public void PurgeJobsByID(string sessionId, StringCollection jobIds)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().PurgeJobsByID(sessionId, jobIds);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Returns the language as a plain string, the same form UpdateJobLanguage takes.
		/// </summary>
		[SecuritySafeCritical]
		public string GetJobLanguage(string sessionId, JobIdentity jobIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobLanguage(sessionId, jobIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Identifies the job by a plain string jobId rather than a JobIdentity, as UpdateJobSource
		/// and CreateCustomProcessForJob also do.
		/// </summary>
		[SecuritySafeCritical]
		public string GetJobSource(string sessionId, string jobId)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobSource(sessionId, jobId);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// languageName is forwarded with no validation, so an empty or unknown name reaches the
		/// channel.
		/// </summary>
		[SecuritySafeCritical]
		public void UpdateJobLanguage(string sessionId, JobIdentity jobIdentity, string languageName)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().UpdateJobLanguage(sessionId, jobIdentity, languageName);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// String-id counterpart of GetJobSource; jobSource is forwarded unchanged.
		/// </summary>
		[SecuritySafeCritical]
		public void UpdateJobSource(string sessionId, string jobId, string jobSource)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().UpdateJobSource(sessionId, jobId, jobSource);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Sends the customerData string and an OutputVariableCollection together in one channel
		/// call, so both go in the same request.
		/// </summary>
		[SecuritySafeCritical]
		public void UpdateJobCustomerData(string sessionId, JobIdentity jobIdentity, string customerData, OutputVariableCollection variables)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().UpdateJobCustomerData(sessionId, jobIdentity, customerData, variables);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

        /// <summary>
        /// Returns the channel's bool as is, with no fallback value when the call fails.
        /// </summary>
        [SecuritySafeCritical]
        public bool PerformSampling(string sessionId, JobIdentity jobIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().PerformSampling(sessionId, jobIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

		/// <summary>
		/// Like PerformSampling but also forwards a ResourceIdentity. The bool result is passed
		/// back directly.
		/// </summary>
		[SecuritySafeCritical]
		public bool PerformChecking(string sessionId, JobIdentity jobIdentity, ResourceIdentity resourceIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().PerformChecking(sessionId, jobIdentity, resourceIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		} 

		/// <summary>
		/// Single-job form. RecoverJobs sends a whole JobIdentityCollection in one call.
		/// </summary>
		[SecuritySafeCritical]
		public void RecoverJob(string sessionId, JobIdentity jobIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().RecoverJob(sessionId, jobIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Makes one channel call for the whole collection rather than one per job, so only one
		/// factory is built however many jobs are listed.
		/// </summary>
		[SecuritySafeCritical]
		public void RecoverJobs(string sessionId, JobIdentityCollection jobIdentityCollection)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().RecoverJobs(sessionId, jobIdentityCollection);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

        /// <summary>
        /// Counterpart of CreateJobInCaseWithDocuments that takes a plain JobInitialization, with
        /// the case process and case identities in the same order.
        /// </summary>
        [SecuritySafeCritical]
        public JobIdentity CreateJobInCase(string sessionId, ProcessIdentity caseProcessIdentity, CaseIdentity caseJobIdentity, JobInitialization jobInitialization)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().CreateJobInCase(sessionId, caseProcessIdentity, caseJobIdentity, jobInitialization);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

		/// <summary>
		/// Written with a fully qualified System.DateTime but otherwise a plain pass-through.
		/// databaseConnectionType is a raw short forwarded without checks.
		/// </summary>
		[SecuritySafeCritical]
		public JobMilestoneCollection GetUpdatedMilestones(string sessionId, System.DateTime lastUpdatedDateTime, short databaseConnectionType)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetUpdatedMilestones(sessionId, lastUpdatedDateTime, databaseConnectionType);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}


		/// <summary>
		/// Takes a JobActivityIdentity, a sub-job JobIdentity, the useLatestHistory flag and
		/// setTime, and forwards them all in that order. setTime is neither converted nor checked
		/// against the flag here.
		/// </summary>
		[SecuritySafeCritical]
		public void ResetJobVariables(string sessionId, JobActivityIdentity jobActivity, JobIdentity subJob, bool useLatestHistory, DateTime setTime)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().ResetJobVariables(sessionId, jobActivity, subJob, useLatestHistory, setTime);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}


		/// <summary>
		/// Takes a JobFilter, the same type GetJobs uses, so a filter built for listing jobs can be
		/// passed here unchanged. Matching that filter to jobs is left to the channel call.
		/// </summary>
		[SecuritySafeCritical]
		public void UpdateJobOwnerUsingSearchCriteria(string sessionId, JobFilter jobFilter, ResourceIdentity jobOwner)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().UpdateJobOwnerUsingSearchCriteria(sessionId, jobFilter, jobOwner);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		
		/// <summary>
		/// Uses the fully qualified VariableIdentityCollection from Agility.Sdk.Model.Variables.
		/// The collection is forwarded unchanged, including when it is empty.
		/// </summary>
		[SecuritySafeCritical]
		public VariableValueCollection GetJobVariablesValues(string sessionId, JobIdentity jobIdentity, Agility.Sdk.Model.Variables.VariableIdentityCollection variableIdentityCollection)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobVariablesValues(sessionId, jobIdentity, variableIdentityCollection);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Addressed by a SubJobIdentity plus a raw short jobDatabase, both forwarded without
		/// checks. The result type is written fully qualified from Agility.Sdk.Model.Jobs.
		/// </summary>
		[SecuritySafeCritical]
		public Agility.Sdk.Model.Jobs.SubJobProperties GetSubJobProperties(string sessionId, SubJobIdentity subJobIdentity, short jobDatabase)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetSubJobProperties(sessionId, subJobIdentity, jobDatabase);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Takes no options, unlike HoldJob. UnHoldJobs sends a whole collection in one call.
		/// </summary>
		[SecuritySafeCritical]
		public void UnHoldJob(string sessionId, JobIdentity jobIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().UnHoldJob(sessionId, jobIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Batch form of ActivateJob. ActivateJobsWithSuspendReason selects by a suspend-reason
		/// string instead of identities.
		/// </summary>
		[SecuritySafeCritical]
		public void ActivateJobs(string sessionId, JobIdentityCollection jobIdentityCollection)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().ActivateJobs(sessionId, jobIdentityCollection);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// One JobNote is forwarded for the whole collection, not one note per job.
		/// </summary>
		[SecuritySafeCritical]
		public void SuspendJobs(string sessionId, JobIdentityCollection jobIdentityCollection, JobNote jobNote)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().SuspendJobs(sessionId, jobIdentityCollection, jobNote);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Batch form of TerminateJob, sent as a single channel call.
		/// </summary>
		[SecuritySafeCritical]
		public void TerminateJobs(string sessionId, JobIdentityCollection jobIdentityCollection)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().TerminateJobs(sessionId, jobIdentityCollection);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Applies one OnHoldOptions to every job in the collection in a single call. This class
		/// has no batch wrapper that takes OnHoldOptions2.
		/// </summary>
		[SecuritySafeCritical]
		public void HoldJobs(string sessionId, JobIdentityCollection jobIdentityCollection, OnHoldOptions onHoldOptions)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().HoldJobs(sessionId, jobIdentityCollection, onHoldOptions);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Batch form of UnHoldJob, with no options.
		/// </summary>
		[SecuritySafeCritical]
		public void UnHoldJobs(string sessionId, JobIdentityCollection jobIdentityCollection)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().UnHoldJobs(sessionId, jobIdentityCollection);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Takes the same arguments as CreateJob but returns a JobProgressOutput instead of a bare
		/// JobIdentity.
		/// </summary>
		[SecuritySafeCritical]
		public JobProgressOutput CreateJobAndProgress(string sessionId, ProcessIdentity processIdentity, JobInitialization jobInitialization)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().CreateJobAndProgress(sessionId, processIdentity, jobInitialization);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// The UpdatedVariableCollection is forwarded as one batch in a single call, and the job
		/// identity type is written fully qualified.
		/// </summary>
		[SecuritySafeCritical]
		public void UpdateJobVariables(string sessionId, Agility.Sdk.Model.Jobs.JobIdentity jobIdentity, UpdatedVariableCollection updatedVariables)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().UpdateJobVariables(sessionId, jobIdentity, updatedVariables);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Same as CreateJob plus a ProcessActivityIdentity, which is forwarded last and unchanged
		/// and is not checked against the process here.
		/// </summary>
		[SecuritySafeCritical]
		public JobIdentity CreateJobAndStartAt(string sessionId, ProcessIdentity processIdentity, JobInitialization jobInitialization, Agility.Sdk.Model.Activities.ProcessActivityIdentity processActivityIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().CreateJobAndStartAt(sessionId, processIdentity, jobInitialization, processActivityIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// processType is a raw short and caseReference a plain string. Both are forwarded
		/// unchecked together with the process identity and a JobInitialization2.
		/// </summary>
		[SecuritySafeCritical]
		public JobIdentity CreateJobUsingProcessType(string sessionId, short processType, string caseReference, ProcessIdentity processIdentity, JobInitialization2 jobInitialization)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().CreateJobUsingProcessType(sessionId, processType, caseReference, processIdentity, jobInitialization);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Void pass-through that takes only the session and the job identity.
		/// </summary>
		[SecuritySafeCritical]
		public void ReevaluatePrecondition(string sessionId, JobIdentity jobIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().ReevaluatePrecondition(sessionId, jobIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Returns a string, whereas GetSubJobViewerData3 returns a ProcessViewerData2 and adds the
		/// getSubJobProperties flag. The string is not parsed here.
		/// </summary>
		[SecuritySafeCritical]
		public string GetSubJobViewerData(string sessionId, SubJobIdentity subJobIdentity, ProcessIdentity processIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetSubJobViewerData(sessionId, subJobIdentity, processIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Same sub-job and process identities as GetSubJobViewerData. getSubJobProperties is
		/// forwarded as given.
		/// </summary>
		[SecuritySafeCritical]
		public ProcessViewerData2 GetSubJobViewerData3(string sessionId, SubJobIdentity subJobIdentity, ProcessIdentity processIdentity, bool getSubJobProperties)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetSubJobViewerData3(sessionId, subJobIdentity, processIdentity, getSubJobProperties);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Returns the channel's int unchanged. The parameter is named job but has the ordinary
		/// JobIdentity type.
		/// </summary>
		[SecuritySafeCritical]
		public int EvaluateScore(string sessionId, JobIdentity job)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().EvaluateScore(sessionId, job);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Forwards variablesToReturn along with the initialization and passes back the SyncJob
		/// result as received.
		/// </summary>
		[SecuritySafeCritical]
		public SyncJob CreateJobSync(string sessionId, ProcessIdentity processIdentity, JobInitialization jobInitialization, Agility.Sdk.Model.Variables.VariableIdentityCollection variablesToReturn)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().CreateJobSync(sessionId, processIdentity, jobInitialization, variablesToReturn);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Returns a JobRole. GetJobRole2 and GetJobRole3 take the same three arguments and return
		/// JobRole2 and JobRole3 from separate operations.
		/// </summary>
		[SecuritySafeCritical]
		public JobRole GetJobRole(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobRole(sessionId, jobIdentity, roleIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Same arguments as GetJobRole, with a JobRole2 result.
		/// </summary>
		[SecuritySafeCritical]
		public JobRole2 GetJobRole2(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobRole2(sessionId, jobIdentity, roleIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Same arguments again, with a JobRole3 result.
		/// </summary>
		[SecuritySafeCritical]
		public JobRole3 GetJobRole3(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobRole3(sessionId, jobIdentity, roleIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Every input is a string, including the job id, and the result is a string. None is
		/// checked for null or empty before the call.
		/// </summary>
		[SecuritySafeCritical]
		public string CreateCustomProcessForJob(string sessionId, string jobId, string categoryName, string newProcessName)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().CreateCustomProcessForJob(sessionId, jobId, categoryName, newProcessName);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Takes an explicit collection and returns a string from the channel. UpgradeJobs2 selects
		/// jobs through an UpgradeJobFilter instead.
		/// </summary>
		[SecuritySafeCritical]
		public string UpgradeJobs(string sessionId, Agility.Sdk.Model.Jobs.JobIdentityCollection jobsToUpgrade)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().UpgradeJobs(sessionId, jobsToUpgrade);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Takes the same filter type as UpgradeJobsAsync but returns the channel's string result.
		/// </summary>
		[SecuritySafeCritical]
		public string UpgradeJobs2(string sessionId, UpgradeJobFilter upgradeJobFilter)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().UpgradeJobs2(sessionId, upgradeJobFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Despite the name, the wrapper itself is synchronous: it blocks until the channel call
		/// returns, then disposes the factory, reverts the assert and returns nothing.
		/// </summary>
		[SecuritySafeCritical]
		public void UpgradeJobsAsync(string sessionId, UpgradeJobFilter upgradeJobFilter)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().UpgradeJobsAsync(sessionId, upgradeJobFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Case form of CreateJobAndProgress, with a CaseIdentity placed between the process
		/// identity and the initialization.
		/// </summary>
		[SecuritySafeCritical]
		public JobProgressOutput CreateJobInCaseAndProgress(string sessionId, ProcessIdentity processIdentity, CaseIdentity caseIdentity, JobInitialization jobInitialization)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().CreateJobInCaseAndProgress(sessionId, processIdentity, caseIdentity, jobInitialization);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
				
		/// <summary>
		/// Takes the same arguments as CreateJobWithDocuments but returns a
		/// JobWithDocumentsProgressOutput.
		/// </summary>
		[SecuritySafeCritical]		
		public JobWithDocumentsProgressOutput CreateJobWithDocumentsAndProgress(string sessionId, ProcessIdentity processIdentity, JobWithDocumentsInitialization jobWithDocsInitialization)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().CreateJobWithDocumentsAndProgress(sessionId, processIdentity, jobWithDocsInitialization);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}


		/// <summary>
		/// Adds variablesToReturn to CreateJobWithDocumentsAndProgress and returns the Output2 type
		/// from a separate operation.
		/// </summary>
		[SecuritySafeCritical]
		public JobWithDocumentsProgressOutput2 CreateJobWithDocumentsAndProgress2(string sessionId, ProcessIdentity processIdentity, JobWithDocumentsInitialization jobWithDocsInitialization, Agility.Sdk.Model.Variables.VariableIdentityCollection variablesToReturn)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().CreateJobWithDocumentsAndProgress2(sessionId, processIdentity, jobWithDocsInitialization, variablesToReturn);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Case form of CreateJobWithDocumentsAndProgress. CaseIdentity is written fully qualified
		/// from Agility.Sdk.Model.CaseProcesses, a namespace that is also imported at the top.
		/// </summary>
		[SecuritySafeCritical]
		public JobWithDocumentsProgressOutput CreateJobInCaseWithDocumentsAndProgress(string sessionId, ProcessIdentity processIdentity, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, JobWithDocumentsInitialization jobWithDocsInitialization)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().CreateJobInCaseWithDocumentsAndProgress(sessionId, processIdentity, caseIdentity, jobWithDocsInitialization);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

		/// <summary>
		/// Adds variablesToReturn to the case form, and the result becomes a
		/// JobWithDocumentsProgressOutput2.
		/// </summary>
		[SecuritySafeCritical]
		public JobWithDocumentsProgressOutput2 CreateJobInCaseWithDocumentsAndProgress2(string sessionId, ProcessIdentity processIdentity, CaseIdentity caseIdentity, JobWithDocumentsInitialization jobWithDocsInitialization, VariableIdentityCollection variablesToReturn)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().CreateJobInCaseWithDocumentsAndProgress2(sessionId, processIdentity, caseIdentity, jobWithDocsInitialization, variablesToReturn);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
		
		/// <summary>
		/// Same arguments as GetJobProperties, with a JobProperties2 result from a separate
		/// operation.
		/// </summary>
		[SecuritySafeCritical]
		public JobProperties2 GetJobProperties2(string sessionId, JobIdentity jobIdentity, JobHistoryFilter filter)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobProperties2(sessionId, jobIdentity, filter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Returns only the JobIdentity. The AndProgress forms take the same initialization type
		/// and return a richer result.
		/// </summary>
		[SecuritySafeCritical]
		public JobIdentity CreateJobWithDocuments(string sessionId, ProcessIdentity processIdentity, JobWithDocumentsInitialization jobWithDocsInitialization)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().CreateJobWithDocuments(sessionId, processIdentity, jobWithDocsInitialization);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Filter-based form of GetJobHistory. The result type is written fully qualified but is
		/// the same collection name.
		/// </summary>
		[SecuritySafeCritical]
		public Agility.Sdk.Model.Jobs.JobHistoryCollection GetJobHistory2(string sessionId, JobIdentity jobIdentity, JobHistoryFilter jobHistoryFilter)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobHistory2(sessionId, jobIdentity, jobHistoryFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Forwards the JobSummaryFilter unchanged. The query-based summary wrappers take a
		/// QueryIdentity instead.
		/// </summary>
		[SecuritySafeCritical]
		public JobsSummaryCollection GetJobsSummary(string sessionId, JobSummaryFilter jobSummaryFilter)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobsSummary(sessionId, jobSummaryFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// groupByField is a JobField forwarded as given. GetJobsSummaryWithQueryAndMergedFilter at
		/// the end adds a JobFilterOverride.
		/// </summary>
		[SecuritySafeCritical]
		public JobsSummaryResults GetJobsSummaryWithQuery(string sessionId, QueryIdentity queryIdentity, JobField groupByField)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobsSummaryWithQuery(sessionId, queryIdentity, groupByField);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Adds embeddedProcessCount, a short forwarded without a range check, to the arguments of
		/// GetJobProcessIdentity.
		/// </summary>
		[SecuritySafeCritical]
		public ProcessIdentity GetJobProcessIdentity2(string sessionId, JobIdentity jobIdentity, short embeddedProcessCount)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobProcessIdentity2(sessionId, jobIdentity, embeddedProcessCount);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Passes the JobExceptionFilter through and returns a JobExceptionSummaryCollection.
		/// </summary>
		[SecuritySafeCritical]
		public JobExceptionSummaryCollection GetExceptionMaps(string sessionId, JobExceptionFilter jobExceptionFilter)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetExceptionMaps(sessionId, jobExceptionFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Takes no variable list, unlike GetJobVariablesValues, and returns a
		/// JobVariableCollection.
		/// </summary>
		[SecuritySafeCritical]
		public JobVariableCollection GetJobVariables(string sessionId, JobIdentity jobIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobVariables(sessionId, jobIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Fourth filter form of GetJobs, using JobFilter4.
		/// </summary>
		[SecuritySafeCritical]
		public JobList GetJobs4(string sessionId, JobFilter4 jobFilter)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobs4(sessionId, jobFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// useDefaultQuery and queryIdentity are both forwarded. The wrapper does not reconcile
		/// them, so both reach the channel even when they point different ways. The result type is
		/// the JobQueryResult alias from the top.
		/// </summary>
		[SecuritySafeCritical]
		public JobQueryResult GetJobsWithQuery(string sessionId, bool useDefaultQuery, QueryIdentity queryIdentity, JobQueryFilter jobQueryFilter)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobsWithQuery(sessionId, useDefaultQuery, queryIdentity, jobQueryFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Returns JobQueryResult2, the alias declared at the top for the Agility.Sdk.Model.Queries
		/// type. It takes a single JobFieldValue in place of a JobQueryFilter.
		/// </summary>
		[SecuritySafeCritical]
		public JobQueryResult2 GetJobsWithQueryAndFilter(string sessionId, QueryIdentity queryIdentity, JobFieldValue jobFieldValue)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobsWithQueryAndFilter(sessionId, queryIdentity, jobFieldValue);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		

		/// <summary>
		/// Takes a JobFilterOverride. GetJobsCountWithQueryAndMergedFilter and
		/// GetJobsAggregateWithQueryAndMergedFilter take the same query and override.
		/// </summary>
		[SecuritySafeCritical]
		public JobQueryResult2 GetJobsWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, JobFilterOverride jobFilterOverride)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobsWithQueryAndMergedFilter(sessionId, queryIdentity, jobFilterOverride);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Returns the int from the channel with no check for negative values.
		/// </summary>
		[SecuritySafeCritical]
		public int GetJobsCountWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, JobFilterOverride jobFilterOverride)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobsCountWithQueryAndMergedFilter(sessionId, queryIdentity, jobFilterOverride);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Mind the argument order: the override comes last here, after the aggregate settings,
		/// whereas GetJobsAggregateWithQuery puts its JobQueryFilter before them. aggregateType and
		/// aggregateStandardField are raw shorts.
		/// </summary>
		[SecuritySafeCritical]
		public int GetJobsAggregateWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, short aggregateType, short aggregateStandardField, string aggregateMetadataField, JobFilterOverride jobFilterOverride)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobsAggregateWithQueryAndMergedFilter(sessionId, queryIdentity, aggregateType, aggregateStandardField, aggregateMetadataField, jobFilterOverride);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Same arguments as GetJobsWithQuery, but it returns JobQueryResult2 instead of
		/// JobQueryResult.
		/// </summary>
		[SecuritySafeCritical]
		public JobQueryResult2 GetJobsWithQuery2(string sessionId, bool useDefaultQuery, QueryIdentity queryIdentity, JobQueryFilter jobQueryFilter)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobsWithQuery2(sessionId, useDefaultQuery, queryIdentity, jobQueryFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Has no useDefaultQuery flag, unlike GetJobsWithQuery. The int count is passed back
		/// unchanged.
		/// </summary>
		[SecuritySafeCritical]
		public int GetJobsCountWithQuery(string sessionId, QueryIdentity queryIdentity, JobQueryFilter jobQueryFilter)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobsCountWithQuery(sessionId, queryIdentity, jobQueryFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// The JobQueryFilter comes right after the query identity, before the three aggregate
		/// arguments, and all are forwarded in that order.
		/// </summary>
		[SecuritySafeCritical]
		public int GetJobsAggregateWithQuery(string sessionId, QueryIdentity queryIdentity, JobQueryFilter jobQueryFilter, short aggregateType, short aggregateStandardField, string aggregateMetadataField)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobsAggregateWithQuery(sessionId, queryIdentity, jobQueryFilter, aggregateType, aggregateStandardField, aggregateMetadataField);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Takes a JobWithDocumentsInitialization2, not the initialization type the other document
		/// wrappers use, and returns SyncJobWithDocuments.
		/// </summary>
		[SecuritySafeCritical]
		public SyncJobWithDocuments CreateJobSyncWithDocuments(string sessionId, ProcessIdentity processIdentity, JobWithDocumentsInitialization2 jobWithDocsInitialization, Agility.Sdk.Model.Variables.VariableIdentityCollection variablesToReturn)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().CreateJobSyncWithDocuments(sessionId, processIdentity, jobWithDocsInitialization, variablesToReturn);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Singular form that takes a JobWithDocumentInitialization and returns
		/// SyncJobWithDocument. The type names differ from the plural wrapper's only by one letter.
		/// </summary>
		[SecuritySafeCritical]
		public SyncJobWithDocument CreateJobSyncWithDocument(string sessionId, ProcessIdentity processIdentity, JobWithDocumentInitialization jobWithDocInitialization, VariableIdentityCollection variablesToReturn)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().CreateJobSyncWithDocument(sessionId, processIdentity, jobWithDocInitialization, variablesToReturn);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}

		/// <summary>
		/// Takes nothing but the session id, so no argument sent from here chooses which jobs are
		/// affected.
		/// </summary>
		[SecuritySafeCritical]
		public void ArchiveJobs(string sessionId)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().ArchiveJobs(sessionId);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Packs its inputs into one SuspendJobsInfo instead of the collection-and-note pair that
		/// SuspendJobs takes.
		/// </summary>
		[SecuritySafeCritical]
		public void SuspendJobs2(string sessionId, SuspendJobsInfo suspendJobsInfo)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().SuspendJobs2(sessionId, suspendJobsInfo);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Single-job counterpart of SuspendJobs2, using a SuspendJobInfo.
		/// </summary>
		[SecuritySafeCritical]
		public void SuspendJob2(string sessionId, SuspendJobInfo suspendJobInfo)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().SuspendJob2(sessionId, suspendJobInfo);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Selects by a suspendReason string rather than by identities. The string is forwarded
		/// with no trimming or null check.
		/// </summary>
		[SecuritySafeCritical]
		public void ActivateJobsWithSuspendReason(string sessionId, string suspendReason)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().ActivateJobsWithSuspendReason(sessionId, suspendReason);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Returns object and passes it back untyped, so callers cast it themselves.
		/// GetJobComplexVariableRows takes the same action type.
		/// </summary>
		[SecuritySafeCritical]
		public object UpdateJobComplexVariable(string sessionId, UpdateComplexVariableAction updateComplexVariableAction)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().UpdateJobComplexVariable(sessionId, updateComplexVariableAction);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Takes the same UpdateComplexVariableAction as UpdateJobComplexVariable but returns a
		/// typed ComplexVariableActionOutput.
		/// </summary>
		[SecuritySafeCritical]
		public ComplexVariableActionOutput GetJobComplexVariableRows(string sessionId, UpdateComplexVariableAction updateComplexVariableAction)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobComplexVariableRows(sessionId, updateComplexVariableAction);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Reads a variable as a ComplexVariableValueRowCollection.
		/// UpdateJobComplexVariableFromTable takes the same collection type back, with the same job
		/// and variable identities.
		/// </summary>
		[SecuritySafeCritical]
		public ComplexVariableValueRowCollection GetJobComplexVariableForTable(string sessionId, JobIdentity jobIdentity, VariableIdentity variableIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobComplexVariableForTable(sessionId, jobIdentity, variableIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Sends the whole row collection in one call. An empty collection is forwarded as is.
		/// </summary>
		[SecuritySafeCritical]
		public void UpdateJobComplexVariableFromTable(string sessionId, JobIdentity jobIdentity, VariableIdentity variableIdentity, ComplexVariableValueRowCollection complexVariableRows)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					factory.CreateChannel().UpdateJobComplexVariableFromTable(sessionId, jobIdentity, variableIdentity, complexVariableRows);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Data-list counterpart of UpdateJobComplexVariable, and it also returns an untyped
		/// object.
		/// </summary>
		[SecuritySafeCritical]
		public object UpdateDataObjectListVariable(string sessionId, UpdateDataListVariableAction updateDataListVariableAction)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().UpdateDataObjectListVariable(sessionId, updateDataListVariableAction);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Typed counterpart of UpdateDataObjectListVariable for the same action argument.
		/// </summary>
		[SecuritySafeCritical]
		public DataListVariableActionOutput GetDataObjectListVariableRows(string sessionId, UpdateDataListVariableAction updateDataListVariableAction)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetDataObjectListVariableRows(sessionId, updateDataListVariableAction);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		
		/// <summary>
		/// Combines the groupByField of GetJobsSummaryWithQuery with a JobFilterOverride, forwarded
		/// in that order after the query identity.
		/// </summary>
		[SecuritySafeCritical]
		public JobsSummaryResults GetJobsSummaryWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, JobField groupByField, JobFilterOverride jobFilterOverride)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IJobService> factory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory(binding))
				{
					return factory.CreateChannel().GetJobsSummaryWithQueryAndMergedFilter(sessionId, queryIdentity, groupByField, jobFilterOverride);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
	}	
}
