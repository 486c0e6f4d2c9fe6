using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Scripting;
using DalsaTix.Integration.Common.ErrorHandling;
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
	///<summary>
	///	Interface defining service operations for cases
	///</summary>
	[ServiceContract]
	public interface ICaseService
	{
		/// <summary>
		/// Gets all associated jobs of a case
		/// </summary>
		/// <param name="sessionId">Session Identifier</param>
		/// <param name="caseJobIdentity">The case identity</param>
		/// <param name="finishedCase">Whether the case is finished</param>
		/// <returns>A JobSummaryCollection containing all jobs that are associated to the case.</returns>
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		JobSummaryCollection GetAssociatedJobsOfCase(string sessionId, CaseIdentity caseJobIdentity, bool finishedCase);

        /// <summary>
        /// Gets the roles and members of a case. This method uses caseReference as input
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseIdentity">The CaseReference information</param>
        /// <returns>A RoleCollection containing the role information of the case with a case reference, value is identical to the 
        /// GetCaseRoles operation. The main difference is the input.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        RoleCollection GetCaseRolesUsingRef(string sessionId, CaseIdentity caseIdentity);

        /// <summary>
        /// Places a case on hold
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseIdentity">The case identifier</param>
        /// <param name="onHoldOptions">The options that apply when placing the case ob hold</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void PlaceCaseOnHold(string sessionId, CaseIdentity caseIdentity, OnHoldOptions onHoldOptions);

        /// <summary>
        /// Gets the details of a specific case role. This method also retrieves the member of the role.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseIdentity">The case for which the role belongs</param>
        /// <param name="roleIdentity">The role to be retrieved</param>
        /// <returns>The role with its members.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        Role GetCaseRole(string sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity);

        /// <summary>
        /// Gets the roles and members of a case
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseIdentity">The case for which to retrieve roles.</param>
        /// <returns>RoleCollection containing the roles and membership for the requested case.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        RoleCollection GetCaseRoles(string sessionId, CaseIdentity caseIdentity);

        /// <summary>
        /// Retrieves the milestones of a case. This method uses caseReference as input
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseIdentity">The CaseReference information</param>
        /// <returns>A JobMilestoneCollection containing the milestones of the case.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobMilestoneCollection GetMilestonesUsingRef(string sessionId, CaseIdentity caseIdentity);

        /// <summary>
        /// Adds a member to a case role
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseIdentity">The case whose role will be modified</param>
        /// <param name="roleIdentity">The role to assign</param>
        /// <param name="resourceIdentity">The resource to assign to the role</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void AddCaseRoleMember(string sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Removes a particular user from a role of a case. This overload takes caseReference as input.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseRef">The case reference of the case whose role member will be removed</param>
        /// <param name="roleName">The name of the role containing the member</param>
        /// <param name="resourceId">The ID of the member to be removed from the role</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void DeleteRoleMemberUsingRefRoleName(string sessionId, string caseRef, string roleName, string resourceId);

        /// <summary>
        /// Modifies state of a case
        /// This method uses caseReference.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseReference">Case reference of the case to modify its state.</param>
        /// <param name="jobState">Case state used to modify the state of the case</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void ChangeCaseStateUsingRef(string sessionId, CaseIdentity caseReference, string jobState);

        /// <summary>
        /// Modifies target date of a milestone
        /// This method uses the caseReference as input.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseRef">The case reference of the case whose milestone will be modified</param>
        /// <param name="milestoneName">The name of the milestone whose date will be modified</param>
        /// <param name="newTargetDate">The new date for the milestone</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void ModifyMilestoneUsingRef(string sessionId, string caseRef, string milestoneName, DateTime newTargetDate);

        /// <summary>
        /// Changes the actual date of a milestone of a case.
        /// This method uses the caseReference.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseRef">The case reference of the case whose milestone will be modified</param>
        /// <param name="milestoneName">The name of the milestone whose date will be updated</param>
        /// <param name="newActualDate">The new actual date for the milestone</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void ModifyMilestoneActualDateUsingRef(string sessionId, string caseRef, string milestoneName, DateTime newActualDate);

        /// <summary>
        /// Gets the case variables associated with a case
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="processIdentity">Process Details - consists of name, state (optional) and version (optional)</param>
        /// <returns>VariableAssociationCollection containing the variables associated with the latest version of the specified case.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        VariableAssociationCollection GetCaseVariableAssociations(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the available states for a case
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="processIdentity">Process Details - consists of name, state (optional) and version (optional)</param>
        /// <returns>StateCollection containing the states for the latest version or states for the specified version of the case</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        StateCollection GetCaseStates(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the jobs associated with the specified case
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseIdentity">The case for which to find jobs.</param>
        /// <param name="filter">Optional filters</param>
        /// <returns>JobProperties containing properties for the jobs associated with the specified case.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobProperties GetCaseJobProperties(string sessionId, CaseIdentity caseIdentity, JobHistoryFilter filter);

        /// <summary>
        /// Gets the details of the specified case
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseIdentity">The case for which to find details.</param>
        /// <returns>CaseSummary containing summary data for the specified case.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        CaseSummary GetCaseSummary(string sessionId, CaseIdentity caseIdentity);

        /// <summary>
        /// Checks whether a case with the given reference exists on the server.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseReference">Reference marking the case in the JobIdentity to check.</param>
        /// <returns>Boolean indicating whether the case exists.</returns>
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        bool CheckCaseExistsUsingRef(string sessionId, string caseReference);

        /// <summary>
        /// Adds a note to a case
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="jobNote">The JobNote information</param>
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void AddCaseNote(string sessionId, JobNote jobNote);

        /// <summary>
        /// Adds a role to the specified case.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseReference">Case to which role will be added</param>
        /// <param name="roleIdentity">Role to add to the case</param>
        /// <param name="resourceIdentity">Resource to add to role</param>
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void AddRoleMemberUsingRef(string sessionId, CaseIdentity caseReference, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// This method is used to add a linked case from the specified source case to the
        /// specified target case using the mechanism and links specified by the
        /// gmeLinks parameter.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="linkedCase">The LinkedCase information</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void AddLinkedCase(string sessionId, LinkedCase linkedCase);

        /// <summary>
        /// This method is used to add a note to a case. Takes a case reference as input.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseReference">Reference case number to whose note will be added</param>
        /// <param name="noteInfo">The NoteInfo information</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void AddCaseNoteUsingRef(string sessionId, CaseIdentity caseReference, NoteInfo noteInfo);

        /// <summary>
        /// This method is used to add a linked case from the specified source case to the
        /// specified target case using the mechanism and links specified by the
        /// gmeLinks parameter.
        /// Takes a case reference as input.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="linkedCase">LinkedCase, The LinkedCase information</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void AddLinkedCaseUsingRef(string sessionId, LinkedCase linkedCase);

        /// <summary>
        /// Removes a link between two cases - Uses case reference instead of caseId to identify cases
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="linkedCase">LinkedCase, case references to remove link for</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void DeleteLinkedCaseUsingRef(string sessionId, LinkedCase linkedCase);

        /// <summary>
        /// Removes a link between two cases
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="linkedCase">LinkedCase, The LinkedCase information</param>
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void DeleteLinkedCase(string sessionId, LinkedCase linkedCase);

        /// <summary>
        /// Modifies the values of a link between two cases - Uses case reference instead of caseId to identify cases
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="oldLinkedCase">LinkedCase, case references to remove link for</param>
        /// <param name="newLinkedCase">LinkedCase, values to replace old linked case values with</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void ModifyLinkedCase(string sessionId, LinkedCase oldLinkedCase, LinkedCase newLinkedCase);

        /// <summary>
        /// Modifies the old values of a link between two cases - Uses case reference instead of caseId to identify cases
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="oldLinkedCase">LinkedCase, case references to remove link for</param>
        /// <param name="newLinkedCase">LinkedCase, values to replace old linked case values with</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void ModifyLinkedCaseUsingRef(string sessionId, LinkedCase oldLinkedCase, LinkedCase newLinkedCase);

        /// <summary>
        /// Gets the case ID from the case reference
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseReference">The reference number to a case</param>
        /// <returns>The caseId matching the case reference</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity GetCaseIdUsingRef(string sessionId, CaseIdentity caseReference);

        /// <summary>
        /// Modifies state of a case
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="jobIdentity">The JobIdentity information</param>
        /// <param name="jobState">Case state used to modify the state of the case</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void ChangeCaseState(string sessionId, JobIdentity jobIdentity, string jobState);

        /// <summary>
        /// Retrieves all cases available to a user
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="accessType">Type of access</param>
        /// <param name="allVersions">Whether to return all versions</param>
        /// <param name="resourceIdentity">Resource which contains the filters</param>
        /// <returns> ProcessDataCollection containing list of cases with matching criteria.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ProcessDataCollection GetCasesForUser(string sessionId, AccessType accessType, bool allVersions, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Retrieves the case link information for the specified case
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="sourceCaseReference">Source case from which to retrieve link information</param>
        /// <returns>LinkedCaseCollection containing the linked cases with source case set to the given case.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        LinkedCaseCollection GetLinkedCasesForCaseUsingRef(string sessionId, CaseIdentity sourceCaseReference);

        /// <summary>
        /// Retrieves the case link information for the specified case
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="sourceCaseIdentity">The CaseIdentity information</param>
        /// <returns>A linked case collection that contains linked cases with source case set to the given case</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        LinkedCaseCollection GetLinkedCasesForCase(string sessionId, CaseIdentity sourceCaseIdentity);

        /// <summary>
        /// Gets the jobs associated with the specified case
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseReference">Case to get jobs for</param>
        /// <param name="filter">Optional filters</param>
        /// <returns>A JobProperties containing properties of the jobs associated with the specified case.</returns>
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        JobProperties GetCaseJobPropertiesUsingRef(string sessionId, CaseIdentity caseReference, JobHistoryFilter filter);

        /// <summary>
        /// Reactivates a case on hold
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseIdentity">The case identifier</param>
        /// <param name="takeoffHoldAllAssociatedJobs">takeoffHoldAllAssociatedJobs property</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void ReactivateOnHoldCase(string sessionId, CaseIdentity caseIdentity, bool takeoffHoldAllAssociatedJobs);

        /// <summary>
        /// Reactivates an existing case
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseIdentity">The case identifier</param>
        /// <param name="reactivateAllAssociatedJobs">reactivateAllAssociatedJobs property</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void ReactivateCase(string sessionId, CaseIdentity caseIdentity, bool reactivateAllAssociatedJobs);

        /// <summary>
        /// Suspends a case
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseIdentity">The case identifier</param>
        /// <param name="suspendAllAssociatedJobs">suspendAllAssociatedJobs property</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void SuspendCase(string sessionId, CaseIdentity caseIdentity, bool suspendAllAssociatedJobs);

        /// <summary>
        /// Closes a specified case
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseIdentity">The case identifier</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void CloseCase(string sessionId, CaseIdentity caseIdentity);

        /// <summary>
        /// Gets the details of a specific case role. This method also retrieves the member of the role.
        /// This method is the same as GetCaseRole but uses CaseReference
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseIdentity">The case for which the role belongs</param>
        /// <param name="roleIdentity">The role to be retrieved</param>
        /// <returns>The role with its members.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        Role GetCaseRoleUsingRef(string sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity);

        /// <summary>
        /// Gets the case ID for a case
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseIdentity">the case Identifier</param>
        /// <returns>The caseId</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        CaseIdentity GetCaseIdentity(string sessionId, CaseIdentity caseIdentity);

        /// <summary>
        /// Raises an event
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseIdentity">The case Identifier</param>
        /// <param name="eventName">The event name</param>
        /// <param name="eventSource">The event source</param>
        /// <param name="updatedVariables">The variables to be changed</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "RaiseEvent", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "ok")]
        void RaiseEvent(string sessionId, CaseIdentity caseIdentity, string eventName, string eventSource, VariableCollection updatedVariables);

        /// <summary>
        /// Gets the process references that a user can access on a case (isInitiator only).
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="category">The category to limit references to.</param>
        /// <param name="caseIdentity">The case identity.</param>
        /// <returns> ProcessIdentityCollection containing process ids a user can access on the case</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentityCollection GetProcessesForCase(string sessionId, CategoryIdentity category, CaseIdentity caseIdentity);

        /// <summary>
        /// Updates case reference
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="caseIdentity">The case identity.</param>
        /// <param name="newCaseReference">The new case reference.</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateCaseReference(string sessionId, CaseIdentity caseIdentity, string newCaseReference);
    }
}
