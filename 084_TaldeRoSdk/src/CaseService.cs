/*
 * Wraps the remote operations of the ICaseService contract in ordinary synchronous methods that
 * take the same arguments and return the same results. Every public method follows the same path:
 * it asserts an unrestricted permission set, builds a new channel factory from the stored binding,
 * opens a channel, forwards its arguments unchanged to the matching contract operation and returns
 * what comes back. In a finally block it reverts the assertion. The only state the methods share
 * is the binding fixed at construction. No method depends on an earlier call, since each one opens
 * its own factory and disposes it before returning.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Agility.Sdk.Model;
using Agility.Sdk.Model.CaseProcesses;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Roles;
using Agility.Sdk.Model.States;
using Agility.Sdk.Model.Variables;
using DalsaTix.Common.Utilities;
using Agility.Sdk.Model.Server;

namespace TaldeRo.Sdk {
    /// <summary>
    /// Defines a set of special methods for working with <see cref="Agility.Sdk.Model.CaseProcesses.Case"/>s.
    /// </summary>
    /// <remarks>
    /// The <see cref="Agility.Sdk.Model.CaseProcesses.Case"/> type is a subclass of the <see cref="Agility.Sdk.Model.Jobs.Job"/> type, 
    /// and the methods defined by this class closely parallel the methods defined by the <see cref="JobService"/> type. The important
    /// difference is that these methods place a constraint on which targeted <see cref="Agility.Sdk.Model.Jobs.Job"/>s may be
    /// operated upon. The targeted <see cref="Agility.Sdk.Model.Jobs.Job"/>s must be of type
    /// <see cref="Agility.Sdk.Model.CaseProcesses.Case"/> or one of the subclasses of the <see cref="Agility.Sdk.Model.CaseProcesses.Case"/> type.
    /// This distinction has relevance for how property bags returned by object-dumping methods are structured. Therefore, to ensure 
    /// proper operation, these methods should *only* be used for interacting with the <see cref="Agility.Sdk.Model.CaseProcesses.Case"/> 
    /// type and its subclasses.
    /// </remarks>
    ///
    /// <seealso cref="Agility.Sdk.Model.CaseProcesses.Case"/> 
    /// <seealso cref="Agility.Sdk.Model.Jobs.Job"/>
    /// <seealso cref="JobService"/>
    public class CaseService {
        /// <summary>
        /// default constructor
        /// </summary>
        public CaseService() {
            // This runs before any channel can be built. The binding field keeps its null
            // initialiser, and every later call passes that null to the channel factory method.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// Lets the caller choose the transport and encoding settings that every channel factory
        /// built by this instance will use.
        /// </summary>
        public CaseService(Binding binding) {
            // Both constructors make this call first, so the security protocol step runs whichever
            // way the instance is created.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
            // The binding is stored once and read by every method. Nothing reassigns it
            // afterwards, so all calls through one instance share the same binding.
            this.binding = binding;
        }

        /// <summary>
        /// Returns the milestone collection for one case. This first wrapper shows the pattern that
        /// every method below repeats line for line, apart from the contract operation it calls and
        /// the arguments it forwards.
        /// </summary>
        [SecuritySafeCritical]
        public JobMilestoneCollection GetCaseMilestones( string sessionId, CaseIdentity caseIdentity ) {
            // The try only exists so the finally block can undo the assertion, whether the remote
            // call returns or throws.
            try {
                // The assert makes security stack walks stop at this frame, so callers further up
                // do not need the permissions the WCF machinery demands. SecuritySafeCritical on
                // the method is what allows transparent callers to reach this critical assert.
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                // A new factory is built from the stored binding on every call and disposed when
                // the using block ends. That dispose also runs when CreateChannel or the remote
                // call throws, so no factory outlives a single method call.
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    // The channel is a proxy typed to ICaseService. Calls on it become messages
                    // sent over the binding.
                    ICaseService caseService = channelFacility.CreateChannel();
                    // The remote result is fully evaluated before the using block disposes the
                    // factory. Any fault raised by the service propagates unchanged, because
                    // nothing here catches it.
                    return ( caseService.GetCaseMilestones( sessionId, caseIdentity ) );
                }
            }
            finally {
                // RevertAssert removes the assertion set on this frame. Without it the
                // unrestricted assertion would stay in force for the rest of this method's frame.
                // A second Assert in the same frame would also throw.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Fetches a single role of a case, chosen by roleIdentity. The JobRole object comes
        /// straight from the contract, without any check here that the role belongs to the case.
        /// </summary>
        [SecuritySafeCritical]
        public JobRole GetCaseRole( string sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.GetCaseRole( sessionId, caseIdentity, roleIdentity ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns every role defined on the case as a JobRoleCollection. It uses the same per-call
        /// factory, channel and assertion sequence as GetCaseMilestones.
        /// </summary>
        [SecuritySafeCritical]
        public JobRoleCollection GetCaseRoles( string sessionId, CaseIdentity caseIdentity ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.GetCaseRoles( sessionId, caseIdentity ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Calls the separate GetCaseRole2 operation, which yields a JobRole2 rather than a
        /// JobRole. The arguments match GetCaseRole exactly, so choosing between the two changes
        /// only the result type the caller receives.
        /// </summary>
        [SecuritySafeCritical]
        public JobRole2 GetCaseRole2( string sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.GetCaseRole2( sessionId, caseIdentity, roleIdentity ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Collection counterpart of GetCaseRole2. It returns a JobRole2Collection from its own
        /// contract operation, not a conversion of GetCaseRoles' output.
        /// </summary>
        [SecuritySafeCritical]
        public JobRole2Collection GetCaseRoles2( string sessionId, CaseIdentity caseIdentity ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.GetCaseRoles2( sessionId, caseIdentity ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }

        }

        /// <summary>
        /// Adds a resource to a case role and returns nothing. Success is signalled only by the
        /// absence of an exception from the remote call.
        /// </summary>
        [SecuritySafeCritical]
        public void AddCaseRoleMember( string sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    caseService.AddCaseRoleMember( sessionId, caseIdentity, roleIdentity, resourceIdentity );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The JobHistoryFilter is passed through untouched, so any narrowing of the returned job
        /// properties happens on the remote side. A null filter goes over the wire as null.
        /// </summary>
        [SecuritySafeCritical]
        public JobProperties GetCaseJobProperties( string sessionId, CaseIdentity caseIdentity, JobHistoryFilter filter ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.GetCaseJobProperties( sessionId, caseIdentity, filter ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Fetches a CaseSummary for the case. It is a thin forward with no caching, so two calls
        /// in a row make two separate round trips, each with its own channel factory.
        /// </summary>
        [SecuritySafeCritical]
        public CaseSummary GetCaseSummary( string sessionId, CaseIdentity caseIdentity ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.GetCaseSummary( sessionId, caseIdentity ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Attaches the note described by noteInfo to the case. Nothing is returned, so a caller
        /// that needs the stored note must read it back through GetCaseNotes.
        /// </summary>
        [SecuritySafeCritical]
        public void AddCaseNote( string sessionId, CaseIdentity caseIdentity, NoteInfo noteInfo ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    caseService.AddCaseNote( sessionId, caseIdentity, noteInfo );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Creates a link from sourceCase to targetCase with a free-text description. The order of
        /// the two identities is kept exactly as given, and any direction of the link is defined by
        /// the remote operation.
        /// </summary>
        [SecuritySafeCritical]
        public void AddLinkedCase( string sessionId, CaseIdentity sourceCase, CaseIdentity targetCase, string linkDescription ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    caseService.AddLinkedCase( sessionId, sourceCase, targetCase, linkDescription );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Takes the same four arguments as AddCaseRoleMember but calls the contract's distinct
        /// AddRoleMember operation. The two wrappers are kept separate so each maps one to one onto
        /// its own remote operation.
        /// </summary>
        [SecuritySafeCritical]
        public void AddRoleMember( string sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    caseService.AddRoleMember( sessionId, caseIdentity, roleIdentity, resourceIdentity );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The new state is passed as a plain string, and no validation of it happens here.
        /// GetCaseStates can supply the states of a process for a caller choosing a value.
        /// </summary>
        [SecuritySafeCritical]
        public void ChangeCaseState( string sessionId, CaseIdentity caseIdentity, string jobState ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    caseService.ChangeCaseState( sessionId, caseIdentity, jobState );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Turns a CaseIdentity into the JobIdentity the remote service reports for it. This is
        /// useful where job-level APIs need the identity in that form.
        /// </summary>
        [SecuritySafeCritical]
        public JobIdentity GetCaseId( string sessionId, CaseIdentity caseIdentity ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.GetCaseId( sessionId, caseIdentity ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Removes the link between sourceCase and targetCase. It passes no description, unlike
        /// AddLinkedCase and UpdateLinkedCase.
        /// </summary>
        [SecuritySafeCritical]
        public void DeleteLinkedCase( string sessionId, CaseIdentity sourceCase, CaseIdentity targetCase ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    caseService.DeleteLinkedCase( sessionId, sourceCase, targetCase );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Lists the links recorded for one case as a LinkedCaseCollection, which is the read side
        /// of AddLinkedCase, UpdateLinkedCase and DeleteLinkedCase.
        /// </summary>
        [SecuritySafeCritical]
        public LinkedCaseCollection GetLinkedCasesForCase( string sessionId, CaseIdentity caseIdentity ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.GetLinkedCasesForCase( sessionId, caseIdentity ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Re-points an existing link in a single remote call. The link from sourceCase to
        /// oldTargetCase is identified, then its target and description are replaced by
        /// newTargetCase and linkDescription.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateLinkedCase( string sessionId, CaseIdentity sourceCase, CaseIdentity oldTargetCase, CaseIdentity newTargetCase, string linkDescription ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    caseService.UpdateLinkedCase( sessionId, sourceCase, oldTargetCase, newTargetCase, linkDescription );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Unlike most methods here, this one is keyed by a ProcessIdentity rather than a case. It
        /// returns the states defined for that process.
        /// </summary>
        [SecuritySafeCritical]
        public StateCollection GetCaseStates( string sessionId, ProcessIdentity processIdentity ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.GetCaseStates( sessionId, processIdentity ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the remote service's boolean answer. A failed remote call throws rather than
        /// returning false, so false only means the service itself reported the case as absent.
        /// </summary>
        [SecuritySafeCritical]
        public bool DoesCaseExist( string sessionId, CaseIdentity caseIdentity ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.DoesCaseExist( sessionId, caseIdentity ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Fetches the event collection recorded against the case. Events added through RaiseEvent
        /// are sent by a different contract operation.
        /// </summary>
        [SecuritySafeCritical]
        public JobEventCollection GetCaseEvents( string sessionId, CaseIdentity caseIdentity ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.GetCaseEvents( sessionId, caseIdentity ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Removes a single resource from a case role. It uses the same argument shape as
        /// AddRoleMember, so the two calls pair up for adding and removing.
        /// </summary>
        [SecuritySafeCritical]
        public void DeleteRoleMember( string sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    caseService.DeleteRoleMember( sessionId, caseIdentity, roleIdentity, resourceIdentity );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Reads case notes narrowed by the CaseNoteFilter. The filter is forwarded as given, and
        /// nothing here applies any default to it.
        /// </summary>
        [SecuritySafeCritical]
        public JobNoteCollection GetCaseNotes( string sessionId, CaseIdentity caseIdentity, CaseNoteFilter caseNoteFilter ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.GetCaseNotes( sessionId, caseIdentity, caseNoteFilter ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Lists the jobs the remote service associates with the case, returned as
        /// JobInfoCollection entries.
        /// </summary>
        [SecuritySafeCritical]
        public JobInfoCollection GetJobsAssociatedWithCase( string sessionId, CaseIdentity caseIdentity ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.GetJobsAssociatedWithCase( sessionId, caseIdentity ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Sends the whole replacement membership for the role as one collection in a single remote
        /// call, rather than adding and deleting members one at a time.
        /// </summary>
        [SecuritySafeCritical]
        public void ReplaceRoleMembers( string sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity, ResourceIdentityCollection resourceIdentityCollection ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    caseService.ReplaceRoleMembers( sessionId, caseIdentity, roleIdentity, resourceIdentityCollection );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Forwards the new spend as a Double exactly as given. Negative values, NaN and infinities
        /// are not rejected here, so any limit on them is up to the remote operation.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateCaseSpend( string sessionId, CaseIdentity caseIdentity, Double newSpendValue ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    caseService.UpdateCaseSpend( sessionId, caseIdentity, newSpendValue );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The JobMilestone argument carries the milestone and its new target date. Only the target
        /// date operation is called here, and actual dates go through
        /// UpdateCaseMilestoneActualDate.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateCaseMilestoneTargetDate( string sessionId, CaseIdentity caseIdentity, JobMilestone jobMilestone ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    caseService.UpdateCaseMilestoneTargetDate( sessionId, caseIdentity, jobMilestone );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Unlike the target date update, this call also sends a ResourceIdentity along with the
        /// milestone, so the remote operation receives which resource is recording the actual date.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateCaseMilestoneActualDate( string sessionId, CaseIdentity caseIdentity, JobMilestone jobMilestone, ResourceIdentity resourceIdentity ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    caseService.UpdateCaseMilestoneActualDate( sessionId, caseIdentity, jobMilestone, resourceIdentity );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Requests values only for the variables listed in variableIdentityCollection. The
        /// collection is passed unchanged, so an empty or null list reaches the service as it is.
        /// </summary>
        [SecuritySafeCritical]
        public VariableValueCollection GetCaseVariablesValues( string sessionId, CaseIdentity caseIdentity, VariableIdentityCollection variableIdentityCollection ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.GetCaseVariablesValues( sessionId, caseIdentity, variableIdentityCollection ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The associatedJobs flag is forwarded as is. It is the only switch over whether history
        /// of the case's associated jobs is requested along with the case's own.
        /// </summary>
        [SecuritySafeCritical]
        public JobHistoryCollection GetCaseHistory( string sessionId, CaseIdentity caseIdentity, bool associatedJobs ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.GetCaseHistory( sessionId, caseIdentity, associatedJobs ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Closes the case through the remote CloseCase operation, takes no options and returns
        /// nothing.
        /// </summary>
        [SecuritySafeCritical]
        public void CloseCase( string sessionId, CaseIdentity caseIdentity ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    caseService.CloseCase( sessionId, caseIdentity );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Forwards the OnHoldOptions object unchanged. TakeCaseOffHold is the reverse call, and it
        /// takes a plain boolean rather than an options object.
        /// </summary>
        [SecuritySafeCritical]
        public void PutCaseOnHold( string sessionId, CaseIdentity caseIdentity, OnHoldOptions onHoldOptions ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    caseService.PutCaseOnHold( sessionId, caseIdentity, onHoldOptions );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The boolean is passed straight through as activateAllAssociatedJobs. It asks the remote
        /// operation to extend activation to the case's associated jobs as well.
        /// </summary>
        [SecuritySafeCritical]
        public void ActivateCase( string sessionId, CaseIdentity caseIdentity, Boolean activateAllAssociatedJobs ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    caseService.ActivateCase( sessionId, caseIdentity, activateAllAssociatedJobs );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Mirrors ActivateCase. It forwards suspendAllAssociatedJobs so the same choice about
        /// associated jobs applies to suspension.
        /// </summary>
        [SecuritySafeCritical]
        public void SuspendCase( string sessionId, CaseIdentity caseIdentity, Boolean suspendAllAssociatedJobs ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    caseService.SuspendCase( sessionId, caseIdentity, suspendAllAssociatedJobs );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Third member of the boolean-flag family with ActivateCase and SuspendCase. Here the flag
        /// concerns taking associated jobs off hold.
        /// </summary>
        [SecuritySafeCritical]
        public void TakeCaseOffHold( string sessionId, CaseIdentity caseIdentity, Boolean takeOffHoldAllAssociatedJobs ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    caseService.TakeCaseOffHold( sessionId, caseIdentity, takeOffHoldAllAssociatedJobs );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Creates a case under the given process and returns a String. CreateCase2 takes identical
        /// arguments but returns a JobIdentity.
        /// </summary>
        [SecuritySafeCritical]
        public String CreateCase( string sessionId, ProcessIdentity processIdentity, String caseReference, CaseInitialization caseInitialization ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.CreateCase( sessionId, processIdentity, caseReference, caseInitialization ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Creates a case using CaseWithDocumentsInitialization in place of CaseInitialization and
        /// returns the new case's JobIdentity.
        /// </summary>
        [SecuritySafeCritical]
        public JobIdentity CreateCaseWithDocuments( string sessionId, ProcessIdentity processIdentity, String caseReference, CaseWithDocumentsInitialization caseWithDocumentsInitialization ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.CreateCaseWithDocuments( sessionId, processIdentity, caseReference, caseWithDocumentsInitialization ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }


        /// <summary>
        /// Has the same argument list as CreateCase, but calls the contract's CreateCase2
        /// operation, whose result is typed as JobIdentity rather than a String.
        /// </summary>
        [SecuritySafeCritical]
        public JobIdentity CreateCase2( string sessionId, ProcessIdentity processIdentity, String caseReference, CaseInitialization caseInitialization ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.CreateCase2( sessionId, processIdentity, caseReference, caseInitialization ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Creation combined with progression in one remote call. The result is a JobProgressOutput
        /// rather than a bare identity, so the caller gets both back from a single round trip.
        /// </summary>
        [SecuritySafeCritical]
        public JobProgressOutput CreateCaseAndProgress( string sessionId, ProcessIdentity processIdentity, String caseReference, CaseInitialization caseInitialization ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.CreateCaseAndProgress( sessionId, processIdentity, caseReference, caseInitialization ));
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Document-carrying form of CreateCaseAndProgress. It takes
        /// CaseWithDocumentsInitialization and returns JobWithDocumentsProgressOutput.
        /// </summary>
        [SecuritySafeCritical]
        public JobWithDocumentsProgressOutput CreateCaseWithDocumentsAndProgress( string sessionId, ProcessIdentity processIdentity, String caseReference, CaseWithDocumentsInitialization caseWithDocumentsInitialization ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.CreateCaseWithDocumentsAndProgress( sessionId, processIdentity, caseReference, caseWithDocumentsInitialization ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        
        /// <summary>
        /// Adds variablesToReturn to the arguments of CreateCaseWithDocumentsAndProgress. The wider
        /// JobWithDocumentsProgressOutput2 result can then carry the listed variables back in the
        /// same call.
        /// </summary>
        [SecuritySafeCritical]
        public JobWithDocumentsProgressOutput2 CreateCaseWithDocumentsAndProgress2( string sessionId, ProcessIdentity processIdentity, String caseReference, CaseWithDocumentsInitialization caseWithDocumentsInitialization, VariableIdentityCollection variablesToReturn ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return ( caseService.CreateCaseWithDocumentsAndProgress2( sessionId, processIdentity, caseReference, caseWithDocumentsInitialization, variablesToReturn ) );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Sends a named event, its source string and any updated variables against one case. The
        /// InputVariableCollection is forwarded unchanged, including when it is empty or null.
        /// </summary>
        [SecuritySafeCritical]
        public void RaiseEvent( string sessionId, CaseIdentity caseIdentity, string eventName, string eventSource, InputVariableCollection updatedVariables ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    caseService.RaiseEvent( sessionId, caseIdentity, eventName, eventSource, updatedVariables );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Takes a CategoryIdentity as well as the case. Both identities are passed through and the
        /// matching ProcessIdentityCollection is returned.
        /// </summary>
        [SecuritySafeCritical]
        public ProcessIdentityCollection GetProcessesForCase( string sessionId, CategoryIdentity category, CaseIdentity caseIdentity ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return caseService.GetProcessesForCase( sessionId, category, caseIdentity );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Sends one CaseIdentity and returns the CaseIdentity the remote service resolves for it.
        /// The argument object itself is not modified here.
        /// </summary>
        [SecuritySafeCritical]
        public CaseIdentity GetCaseIdentity( string sessionId, CaseIdentity caseIdentity ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    return caseService.GetCaseIdentity( sessionId, caseIdentity );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Replaces the case's reference string with newCaseReference. The reference is the same
        /// kind of value the CreateCase methods accept as caseReference.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateCaseReference( string sessionId, CaseIdentity caseIdentity, string newCaseReference ) {
            try {
                new PermissionSet( PermissionState.Unrestricted ).Assert();
                using ( SdkServiceChannelFactory<ICaseService> channelFacility = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory( binding ) ) {
                    ICaseService caseService = channelFacility.CreateChannel();
                    caseService.UpdateCaseReference( sessionId, caseIdentity, newCaseReference );
                }
            }
            finally {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// This is the only instance state. It stays null unless the Binding constructor supplied a
        /// value, and each method reads it once per call to build its channel factory.
        /// </summary>
        private Binding binding = null;
    }
}
