/*
 * Read-only queries for cases: it resolves a case to its job, process, milestones, roles, states,
 * properties and summary. Each public method validates its arguments, opens a transaction scope
 * with TransactionScopeOption.Suppress, makes one or more calls to repositories from
 * RepositoryFactory, and completes the scope before returning. Lookups that take a case either
 * resolve the job id from the case reference over all connections or use the CaseId directly.
 * Localization of returned names runs only when session data is supplied and its logon protocol is
 * neither WindowsTaskForMulti nor IntegrationProcessEngine.
 */
namespace DalsaTix.Core.CaseProcesses
{
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Core.Jobs;
    using DalsaTix.Core.Localization;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.CaseProcesses;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Milestones;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Core.Model.States;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Users;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Transactions;
    using Model = DalsaTix.Core.Model;

    /// <summary>
    /// The class holds no fields, so each call builds fresh repositories and readers and calls on
    /// one instance do not depend on each other.
    /// </summary>
    public class CaseReader
    {
        #region public methods

        /// <summary>
        /// Gets the case identity usign the Case reference.
        /// </summary>
        /// <param name="caseIdentity">Identity of a case job.</param>
        /// <returns> Identity of a case job.</returns>
        public CaseIdentity GetCaseIdentity(CaseIdentity caseIdentity)
        {
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository result replaces the argument, so the caller gets back whatever
                // identity the repository returns, not the object it passed in.
                caseIdentity = RepositoryFactory.CreateCaseRepository().GetCaseIdentity(caseIdentity);
                scope.Complete();
            }

            return caseIdentity;
        }

        /// <summary>
        /// Only caseIdentity.CaseReference reaches the repository; databaseFilter is not checked
        /// for null here and is passed through, and useJobStatus defaults to false.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required so that it will return records only for active job")]
        public JobIdentity GetCaseJobId(CaseIdentity caseIdentity, DBFilter databaseFilter, bool useJobStatus = false)
        {
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            JobIdentity jobIdentity = null;
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                jobIdentity = RepositoryFactory.CreateCaseRepository().GetCaseJobId(caseIdentity.CaseReference, databaseFilter, useJobStatus);
                scope.Complete();
            }

            return jobIdentity;
        }

        /// <summary>
        /// Retrieves all Milestones associated to the Case.
        /// </summary>
        /// <param name="sessionData">The session data of the caller.</param>
        /// <param name="caseIdentity">The case identity.</param>
        /// <returns>Milestone Collection     </returns>        
        public JobMilestoneCollection GetMilestonesUsingRef(SessionData sessionData, CaseIdentity caseIdentity)
        {
            ArgumentValidator.ValidateForNotNull("sessionData", sessionData);
            // The resource identity is checked now because it is used later, both for the
            // view-access check and for both milestone queries.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", sessionData.ResourceIdentity);
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            JobMilestoneCollection milestones = new JobMilestoneCollection();
            JobFilter filter = new JobFilter();
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // One filter object is reused, and its connection type is changed at each stage,
                // so the order of these assignments decides which database each query hits.
                DBFilter databaseFilter = new DBFilter();

                databaseFilter.DatabaseConnectionType = DatabaseConnectionType.All;
                JobIdentity jobIdentity = null;
                // Case 5555: CaseRef is added with JobID.
                if (string.IsNullOrEmpty(caseIdentity.CaseId))
                {
                    jobIdentity = GetCaseJobId(caseIdentity, databaseFilter);
                }
                else
                {
                    jobIdentity = new JobIdentity();
                    jobIdentity.Id = caseIdentity.CaseId;
                }

                IJobRepository repository = RepositoryFactory.CreateJobRepository();

                // The returned filter carries the process, status and version of the job and is
                // used for the access check, both queries and the localization step.
                filter = repository.GetProcessIdStatusAndVersionForJob(jobIdentity);

                JobReader jobReader = new JobReader();
                // The access check runs before any milestone is read, so a caller without view
                // access gets the exception and no data.
                jobReader.GetJobViewAccess(filter, sessionData.ResourceIdentity); // throws an exception if view access is not there

                databaseFilter.DatabaseConnectionType = DatabaseConnectionType.Reporting;

                // Stage 1: Try to get the data from Reporting DB.
                milestones = repository.GetJobMilestones(filter, sessionData.ResourceIdentity, databaseFilter);

                // Example: if the Reporting query returns 3 milestones they are returned as they
                // are; only a count of 0 sends a second query to the Default connection.
                if (milestones.Count == 0)
                {
                    // If milestone collection is zero then get data from Default DB.
                    // Stage 2: If No data found in stage 1, get data from Default.
                    databaseFilter.DatabaseConnectionType = DatabaseConnectionType.Default;

                    milestones = repository.GetJobMilestones(filter, sessionData.ResourceIdentity, databaseFilter);
                }

                scope.Complete();
            }
            // Localization happens after the scope is completed and uses the process held in the
            // filter from the job lookup.
            if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.WindowsTaskForMulti && sessionData.LogOnProtocol != LogOnProtocol.IntegrationProcessEngine)
            {
                LocalizationHelper.LocalizeMilestones(milestones, filter.Process);
            }

            return milestones;
        }

        /// <summary>
        /// This overload takes the job id directly, with no access check, no Reporting fallback and
        /// no localization.
        /// </summary>
        public JobMilestoneCollection GetMilestonesUsingRef(JobIdentity jobIdentity)
        {
            var milestones = new JobMilestoneCollection();
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
            // A fixed classification code is passed with the job id to ExtractMilestones; it is
            // not derived from the job.
            string clasificationCode = "7DF43CCDF24611D2804B00104B71BD10";
            string systemID = jobIdentity.Id;
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                milestones = RepositoryFactory.CreateJobRepository().ExtractMilestones(systemID, clasificationCode);
                scope.Complete();
            }

            return milestones;
        }

        /// <summary>
        /// Gets the case roles.
        /// </summary>
        /// <param name="caseIdentity">The case identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>Case role collection.</returns>
        public RoleCollection GetCaseRolesUsingRef(CaseIdentity caseIdentity, ResourceIdentity resourceIdentity, SessionData sessionData)
        {
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            RoleCollection roles = new RoleCollection();
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                DBFilter databaseFilter = new DBFilter();
                databaseFilter.DatabaseConnectionType = DatabaseConnectionType.All;
                // The job id is resolved from the case reference over all connections, even if the
                // case already carries a CaseId.
                JobIdentity jobIdentity = GetCaseJobId(caseIdentity, databaseFilter);
                roles = RepositoryFactory.CreateJobRepository().GetRoles(jobIdentity.Id, resourceIdentity.Id);
                // Localization is passed by ref, and the roles are localized against the job's
                // process only for qualifying session data.
                LocalizeRoles(jobIdentity, sessionData, ref roles);
                scope.Complete();
            }

            return roles;
        }

        /// <summary>
        /// Both arguments must be non-null; the new CaseIdentity is replaced by whatever the
        /// repository returns.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required")]
        public CaseIdentity GetCaseReference(CaseIdentity caseJobIdentity, DBFilter databaseFilter, bool useJobStatus = false)
        {
            ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
            ArgumentValidator.ValidateForNotNull("databaseFilter", databaseFilter);

            var caseReference = new CaseIdentity();

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                caseReference = RepositoryFactory.CreateCaseRepository().GetCaseReference(caseJobIdentity, databaseFilter, useJobStatus);

                scope.Complete();
            }

            return caseReference;
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public Role GetCaseRole(CaseIdentity caseIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity, SessionData sessionData = null)
        {
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);

            var caseRole = new Role();

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                var databaseFilter = new DBFilter();
                databaseFilter.DatabaseConnectionType = DatabaseConnectionType.All;

                var caseReference = this.GetCaseReference(caseIdentity, databaseFilter);
                // Roles are read through GetCaseRoles, which validates sessionData as non-null
                // even though this method's sessionData defaults to null.
                var caseRoles = this.GetCaseRoles(caseIdentity, sessionData);
                LocalizeRoles(new JobIdentity() { Id = caseIdentity.CaseId }, sessionData, ref caseRoles);
                // With no roles the freshly built empty Role is returned; with roles but no match,
                // FirstOrDefault yields null.
                if (caseRoles.Count > 0)
                {
                    // Id takes precedence over Name. Example: Id "A" and Name "B" matches on "A"
                    // only; if both are empty the first role in the collection is returned.
                    if (!string.IsNullOrEmpty(roleIdentity.Id))
                    {
                        caseRole = caseRoles.Where(role => role.Identity.Id == roleIdentity.Id).FirstOrDefault();
                    }
                    else if (!string.IsNullOrEmpty(roleIdentity.Name))
                    {
                        caseRole = caseRoles.Where(role => role.Identity.Name == roleIdentity.Name).FirstOrDefault();
                    }
                    else
                    {
                        caseRole = caseRoles[0];
                    }
                }
                scope.Complete();
            }

            return caseRole;
        }

        /// <summary>
        /// Gets the case roles.
        /// </summary>
        /// <param name="caseIdentity">The case identity.</param>
        /// <param name="sessionData">The session data of the caller.</param>
        /// <returns>Case role collection.</returns>
        public RoleCollection GetCaseRoles(CaseIdentity caseIdentity, SessionData sessionData)
        {
            ArgumentValidator.ValidateForNotNull("sessionData", sessionData);
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

            var roles = new RoleCollection();

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                var databaseFilter = new DBFilter();
                databaseFilter.DatabaseConnectionType = DatabaseConnectionType.All;

                var caseReference = this.GetCaseReference(caseIdentity, databaseFilter);
                // Roles are read with the case's CaseId as the job id and the session's resource
                // id, so CaseId must already be filled in.
                roles = RepositoryFactory.CreateJobRepository().GetRoles(caseIdentity.CaseId, sessionData.ResourceIdentity.Id);
                LocalizeRoles(new JobIdentity() { Id = caseIdentity.CaseId }, sessionData, ref roles);
                scope.Complete();
            }

            return roles;
        }

        /// <summary>
        /// Gets the case variable associations.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns></returns>
        public VariableAssociationCollection GetCaseVariableAssociations(ProcessIdentity processIdentity)
        {
            // No argument is validated here; processIdentity goes straight to the repository.
            var variableDefinitions = new VariableAssociationCollection();

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                variableDefinitions = RepositoryFactory.CreateCaseRepository().GetCaseVariableAssociations(processIdentity);
                scope.Complete();
            }

            return variableDefinitions;
        }

        /// <summary>
        /// Gets the milestones.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public MilestoneSummaryCollection GetMilestones(ProcessIdentity processIdentity, SessionData sessionData = null)
        {
            // The result can stay null if the repository returns null, which is why localization
            // below checks it first.
            MilestoneSummaryCollection milestone = null;

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                milestone = RepositoryFactory.CreateCaseRepository().GetMilestones(processIdentity);
                scope.Complete();
            }
            // A null sessionData returns milestones unlocalized.
            if (milestone != null && sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.WindowsTaskForMulti && sessionData.LogOnProtocol != LogOnProtocol.IntegrationProcessEngine)
            {
                LocalizationHelper.LocalizeMilestoneSummaryCollection(milestone, processIdentity);
            }

            return milestone;
        }

        /// <summary>
        /// Gets the case states.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public StateCollection GetCaseStates(ProcessIdentity processIdentity, SessionData sessionData = null)
        {
            StateCollection states = new StateCollection();
            // The collection is created before validation, but a null processIdentity still throws
            // before any repository call.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                states = RepositoryFactory.CreateCaseRepository().GetCaseStates(processIdentity);
                scope.Complete();
            }

            if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.WindowsTaskForMulti && sessionData.LogOnProtocol != LogOnProtocol.IntegrationProcessEngine)
            {
                LocalizationHelper.LocalizeStates(states, processIdentity);
            }

            return states;
        }

        /// <summary>
        /// Gets the case job properties.
        /// </summary>
        /// <param name="caseIdentity">The case identity.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public JobProperties GetCaseJobProperties(CaseIdentity caseIdentity, JobHistoryFilter filter, ResourceIdentity resourceIdentity, SessionData sessionData = null)
        {
            // Arguments are passed to the repository unchecked; only localization depends on
            // sessionData.
            var properties = new JobProperties();

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                properties = RepositoryFactory.CreateCaseRepository().GetCaseJobProperties(caseIdentity, filter, resourceIdentity);
                scope.Complete();
            }

            if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.WindowsTaskForMulti && sessionData.LogOnProtocol != LogOnProtocol.IntegrationProcessEngine)
            {
                LocalizationHelper.LocalizeJobProperties(properties);
            }

            return properties;
        }

        /// <summary>
        /// Gets the case summary.
        /// </summary>
        /// <param name="caseIdentity">The case identity.</param>
        /// <returns></returns>
        public CaseSummary GetCaseSummary(CaseIdentity caseIdentity, ResourceIdentity resourceIdentity)
        {
            // No validation or localization is done; the summary is whatever the repository
            // returns for the case and resource.
            var summary = new CaseSummary();

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                summary = RepositoryFactory.CreateCaseRepository().GetCaseSummary(caseIdentity, resourceIdentity);
                scope.Complete();
            }

            return summary;
        }

        /// <summary>
        /// Check Case Exists.
        /// </summary>
        /// <param name="caseReference">The case reference.</param>
        /// <returns></returns>
        public bool CheckCaseExistsUsingRef(string caseReference)
        {
            // An empty or null reference throws rather than returning false.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("caseReference", caseReference);
            var caseExists = false;

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                caseExists = RepositoryFactory.CreateCaseRepository().CheckCaseExistsUsingRef(caseReference);
                scope.Complete();
            }

            return caseExists;
        }

        /// <summary>
        /// This method returns the associated jobs of a case
        /// </summary>
        /// <param name="caseIdentity"></param>
        /// <param name="finishedCase"></param>
        /// <returns></returns>
        public JobSummaryCollection GetAssociatedJobsOfCase(CaseIdentity caseIdentity, bool finishedCase)
        {
            ArgumentValidator.ValidateForNotNull("CaseIdentity", caseIdentity);
            // Unlike the other readers this call opens no scope, so it runs under whatever ambient
            // transaction the caller has.
            var caseRepository = RepositoryFactory.CreateCaseRepository();
            var caseJobs = caseRepository.GetAssociatedJobsOfCase(caseIdentity, finishedCase);
            return caseJobs;
        }

        /// <summary>
        /// Gets the process identity for case.
        /// </summary>
        /// <param name="caseIdentity">The case identity to get the processes.</param>
        /// <returns></returns>
        public ProcessIdentityCollection GetProcessesForCase(ResourceIdentity resource, CategoryIdentity category, CaseIdentity caseIdentity)
        {
            // The resource is not validated and may reach the repository as null; category and
            // case must be non-null.
            ArgumentValidator.ValidateForNotNull("category", category);
            ArgumentValidator.ValidateForNotNull("CaseIdentity", caseIdentity);
            ProcessIdentityCollection caseRoles = new ProcessIdentityCollection();

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                caseRoles = RepositoryFactory.CreateCaseRepository().GetProcessesForCase(resource, category, caseIdentity);
                scope.Complete();
            }

            return caseRoles;
        }

        /// <summary>
        /// Localizes caseRoles
        /// </summary>
        /// <param name="jobIdentity">The job identity of the case</param>
        /// <param name="caseRoles">The case roles</param>
        private void LocalizeRoles(JobIdentity jobIdentity, SessionData sessionData, ref RoleCollection caseRoles)
        {
            ProcessIdentity procId = new ProcessIdentity();
            var jobReader = new JobReader();
            // The job's process is looked up on every call, even when the session data means no
            // localization will follow.
            procId = jobReader.GetJobProcess(jobIdentity).ProcessIdentity;

            // The role collection is modified in place only for qualifying session data; otherwise
            // it is left exactly as read.
            if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.WindowsTaskForMulti && sessionData.LogOnProtocol != LogOnProtocol.IntegrationProcessEngine)
            {
                LocalizationHelper.LocalizeRoleCollection(caseRoles, procId);
            }
        }

        #endregion public methods
    }
}
