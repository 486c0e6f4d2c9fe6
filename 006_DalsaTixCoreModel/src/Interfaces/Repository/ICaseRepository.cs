/*
 * Declares the data-access contract for cases. It looks up case identities, references and the job
 * ids behind them. It manages case roles, milestones, state, linked cases and case references, and
 * reads the roles, states, variable associations and milestones that a process defines. Many
 * members address a case by a string case reference together with a session id rather than by
 * CaseIdentity.
 */
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Variables;
using System;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
	public interface ICaseRepository
	{
		CaseIdentity GetCaseIdentity(CaseIdentity caseIdentity);
		RoleCollection GetCaseRolesUsingRef(string sessionId, string caseRef);
		MilestoneCollection GetMilestonesUsingRef(string sessionId, string caseRef);
		void AddCaseRole(CaseIdentity caseJobIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity);
		/// <summary>
		/// Identifies the role member by role name and resource id, all as strings, within the
		/// referenced case.
		/// </summary>
		void DeleteRoleMemberUsingRefRoleName(string sessionId, string caseRef, string roleName, string resourceId);
		void ChangeCaseStateUsingRef(string sessionId, string caseRef, string state);
		/// <summary>
		/// Sets a milestone's target date, while ModifyMilestoneActualDateUsingRef sets its actual
		/// date. Both find the milestone by name within the case.
		/// </summary>
		void ModifyMilestoneUsingRef(string sessionId, string caseRef, string milestoneName, DateTime newTargetDate);
		void ModifyMilestoneActualDateUsingRef(string sessionId, string caseRef, string milestoneName, DateTime newActualDate);
		/// <summary>
		/// useJobStatus defaults to false. The suppression ties it to returning records only for an
		/// active job, so a caller that omits it gets the default behaviour. GetCaseReference below
		/// follows the same pattern.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required so that it will return records only for active job")]
		JobIdentity GetCaseJobId(string caseRef, DBFilter databaseFilter, bool useJobStatus = false);
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required so that it will return records only for active job")]
		CaseIdentity GetCaseReference(CaseIdentity caseJobIdentity, DBFilter databaseFilter, bool useJobStatus = false);
		void DeleteLinkedCase(LinkedCase linkedCase);
		void AddLinkedCase(LinkedCase linkedCase);
		/// <summary>
		/// Returns a whole Job for the given JobIdentity, not just an identity.
		/// </summary>
		Job GetCaseIdForJob(JobIdentity jobIdentity);
		/// <summary>
		/// The finishedCase flag is passed through with the case identity when fetching the jobs
		/// associated with the case.
		/// </summary>
		JobSummaryCollection GetAssociatedJobsOfCase(CaseIdentity caseJobIdentity, bool finishedCase);
		/// <summary>
		/// getAssociatedResources controls whether the returned roles are requested together with
		/// their associated resources.
		/// </summary>
		RoleCollection GetCaseRoles(ProcessIdentity processIdentity, bool getAssociatedResources);
		StateCollection GetCaseStates(ProcessIdentity processIdentity);
		VariableAssociationCollection GetCaseVariableAssociations(ProcessIdentity processIdentity);
		MilestoneSummaryCollection GetMilestones(ProcessIdentity processIdentity);
		/// <summary>
		/// Checks existence by case reference alone, without a session id, unlike the other
		/// UsingRef members.
		/// </summary>
		bool CheckCaseExistsUsingRef(string caseReference);
		JobProperties GetCaseJobProperties(CaseIdentity caseIdentity, JobHistoryFilter filter, ResourceIdentity resourceIdentity);
		CaseSummary GetCaseSummary(CaseIdentity caseIdentity, ResourceIdentity resourceIdentity);
		void AddCaseInstance(CaseIdentity caseInstance);
		ProcessIdentityCollection GetProcessesForCase(ResourceIdentity resource, CategoryIdentity category, CaseIdentity caseIdentity);
		/// <summary>
		/// Takes the existing CaseIdentity and the replacement reference string as separate
		/// arguments.
		/// </summary>
		void UpdateCaseReference(CaseIdentity caseIdentity, string newCaseReference);
	}
}
