/*
 * Provides job administration operations for the service: purging jobs, adding note types, reading
 * and changing milestones, checking job access, replacing role members, reading and deleting
 * notes, and reading job variable values. Most methods follow one pattern. They validate the
 * session through SessionValidator, which yields the caller's resource identity or session data.
 * Then they call a JobReader, JobWriter, CaseReader, VariableReader or ServerWriter, and several
 * writes are wrapped in RetryHandler.ExecuteAction with the configured database retry count.
 * Exceptions raised inside the try blocks, including user exceptions for invalid input, leave as
 * faults built by ExceptionHandler.ProcessExceptionAsFault. The case-reference variants first turn
 * a CaseIdentity into a JobIdentity and then reuse the same readers and writers.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Audit;
using DalsaTix.Core.CaseProcesses;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Users;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Variables;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Server;

namespace DalsaTix.Core.Services {
    using JobMilestone = DalsaTix.Core.Model.Jobs.JobMilestone;
    using Exception = System.Exception;
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Simple method happens to be highly coupled.")]
    public partial class JobService : DefaultServiceBehavior, IJobService {
        /// <summary>
        /// Requires Administration/Modify rights. The purge runs first and the audit entry is
        /// written only after it returns, so a purge that throws leaves no audit record. The audit
        /// scope is "All" when both purge flags are set, otherwise "Live" or "Finished". When
        /// neither flag is set, no audit entry is written.
        /// </summary>
        public void PurgeJobs(string sessionId, bool useFromDate, DateTime fromDate, bool useToDate, DateTime toDate, bool purgeLiveData, bool purgeFinishedData) {
            try {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Administration, PermissionType.Modify);
                // The writer call is in a lambda so RetryHandler can repeat the whole purge on
                // database errors, up to ApplicationSettings.DatabaseRetryCount.
                RetryHandler.ExecuteAction(() => new JobWriter().PurgeJobs(useFromDate, fromDate, useToDate, toDate, purgeLiveData, purgeFinishedData), RetryType.Database, ApplicationSettings.DatabaseRetryCount);

                AuditWriter auditWriter = new AuditWriter();
                AuditEntry auditEntry = new AuditEntry(AuditEntryType.JobPurge, resourceIdentity);
                // The detail text follows the date flags. Both flags give "between <from> and
                // <to>", and useFromDate alone gives "since <from>", both as current-culture short
                // dates. Any other combination, including useToDate alone, gives an empty string.
                if (purgeLiveData && purgeFinishedData) {
                    if (useFromDate && useToDate)
                        auditWriter.AddAuditEntry(auditEntry, "All", "between " + Convert.ToDateTime(fromDate, System.Globalization.CultureInfo.CurrentCulture).ToShortDateString() + " and " + Convert.ToDateTime(toDate, System.Globalization.CultureInfo.CurrentCulture).ToShortDateString());
                    else if (useFromDate)
                        auditWriter.AddAuditEntry(auditEntry, "All", "since " + Convert.ToDateTime(fromDate, System.Globalization.CultureInfo.CurrentCulture).ToShortDateString());
                    else
                        auditWriter.AddAuditEntry(auditEntry, "All", string.Empty);
                }
                else if (purgeLiveData) {
                    // Same date wording as the "All" branch, reached only when purgeFinishedData
                    // is false.
                    if (useFromDate && useToDate)
                        auditWriter.AddAuditEntry(auditEntry, "Live", "between " + Convert.ToDateTime(fromDate, System.Globalization.CultureInfo.CurrentCulture).ToShortDateString() + " and " + Convert.ToDateTime(toDate, System.Globalization.CultureInfo.CurrentCulture).ToShortDateString());
                    else if (useFromDate)
                        auditWriter.AddAuditEntry(auditEntry, "Live", "since " + Convert.ToDateTime(fromDate, System.Globalization.CultureInfo.CurrentCulture).ToShortDateString());
                    else
                        auditWriter.AddAuditEntry(auditEntry, "Live", string.Empty);
                }
                else if (purgeFinishedData) {
                    // Reached only when purgeFinishedData is the only flag set.
                    if (useFromDate && useToDate)
                        auditWriter.AddAuditEntry(auditEntry, "Finished", "between " + Convert.ToDateTime(fromDate, System.Globalization.CultureInfo.CurrentCulture).ToShortDateString() + " and " + Convert.ToDateTime(toDate, System.Globalization.CultureInfo.CurrentCulture).ToShortDateString());
                    else if (useFromDate)
                        auditWriter.AddAuditEntry(auditEntry, "Finished", "since " + Convert.ToDateTime(fromDate, System.Globalization.CultureInfo.CurrentCulture).ToShortDateString());
                    else
                        auditWriter.AddAuditEntry(auditEntry, "Finished", string.Empty);
                }
            }
            catch (Exception e) {
                // User exceptions and database errors alike are wrapped as a fault so the service
                // boundary returns a fault to the client.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }
        /// <summary>
        /// Uses the same Administration/Modify check as PurgeJobs, but writes no audit entry for
        /// the purged ids.
        /// </summary>
        public void PurgeJobsByID(string sessionId, StringCollection jobIds) {
            try {
                SessionValidator.Validate(ref sessionId, false, AclType.Administration, PermissionType.Modify);
                RetryHandler.ExecuteAction(() => new JobWriter().PurgeJobsByID(jobIds), RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception e) {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Stamps the caller's resource id on the note type before storing it, so the stored type
        /// records who last changed it.
        /// </summary>
        public void AddNoteType(string sessionId, NoteType noteType) {
            // This null check sits outside the try block, so a null noteType escapes as the
            // validator's own exception rather than as a fault.
            ArgumentValidator.ValidateForNotNull("noteType", noteType);
            try {
                // An empty description is rejected before the session is validated, so this input
                // error is reported even for an invalid session.
                if (string.IsNullOrEmpty(noteType.Description))
                    throw ExceptionHandler.CreateUserException(ErrorCode.NoteDescriptionCannotBeEmpty, null);

                // Note types need Modeling/Modify rights, unlike the job reads in this class,
                // which use AclType.All with Read.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Modeling, PermissionType.Modify);

                RetryHandler.ExecuteAction(() => {
                    ServerWriter serverWriter = new ServerWriter();
                    noteType.LastModifiedResourceId = resourceIdentity.Id;
                    // Each retry attempt starts with a fresh null rollback log, which is passed by
                    // reference to the writer.
                    RollbackLog rollbackLog = null;
                    serverWriter.AddNoteType(noteType, false, false, ref rollbackLog);
                }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception e) {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }
        /// <summary>
        /// Returns milestones changed since lastUpdatedDateTime from the chosen database. Names are
        /// localized unless the session logged on through KapSidConsole or KapSidConfig, or no
        /// session data came back.
        /// </summary>
        public JobMilestoneCollection GetUpdatedMilestones(string sessionId, DateTime lastUpdatedDateTime, DatabaseConnectionType databaseConnectionType) {

            JobMilestoneCollection jobMilestoneCollection = new JobMilestoneCollection();
            try {
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.All, PermissionType.Read);
                jobMilestoneCollection = new JobReader().GetUpdatedMilestones(lastUpdatedDateTime, databaseConnectionType);

                // The null check guards the LogOnProtocol reads. When Validate3 returns null, the
                // milestones are returned unlocalized.
                if (sessionData != null
                    && sessionData.LogOnProtocol != LogOnProtocol.KapSidConsole
                    && sessionData.LogOnProtocol != LogOnProtocol.KapSidConfig) {
                    LocalizationHelper.LocalizeMilestones(jobMilestoneCollection);
                }
            }
            catch (Exception e) {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
            return jobMilestoneCollection;
        }
        /// <summary>
        /// Fills SubJobId on the caller's own JobIdentity instance and returns that same instance.
        /// </summary>
        public JobIdentity GetSubJobId(string sessionId, JobIdentity jobIdentity) {
            try {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);
                JobReader jobReader = new JobReader();
                jobIdentity.SubJobId = jobReader.GetSubJobId(jobIdentity);
            }
            catch (Exception e) {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
            return jobIdentity;
        }
        /// <summary>
        /// Resolves the case reference to its job through the Live database and overwrites any
        /// JobId already on the milestone before writing it. Read permission is enough to reach the
        /// write.
        /// </summary>
        public void ModifyMilestoneUsingRef(string sessionId, CaseIdentity caseReference, JobMilestone jobMilestone) {
            ArgumentValidator.ValidateForNotNull("jobMilestone", jobMilestone);
            try {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);
                CaseReader caseReader = new CaseReader();
                // The last argument to GetCaseJobId is false, and the lookup is limited to the
                // Live database.
                JobIdentity jobidintity = caseReader.GetCaseJobId(caseReference, new DBFilter() { DatabaseConnectionType = DatabaseConnectionType.Live }, false);
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);
                jobMilestone.JobId = jobidintity.Id;
                RetryHandler.ExecuteAction(() => new JobWriter().ModifyMilestone(jobMilestone), RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception e) {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Reads the job's process id and version from the Live database, then asks ProcessReader
        /// for the caller's permission on that process for the given access type. Only NonAccess
        /// and Deny count as no access. For example, a result of Read or Modify returns true.
        /// </summary>
        public bool AccessPermitted(string sessionId, JobIdentity jobIdentity, AccessType accessType) {
            try {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);
                bool canAccess = false;
                JobReader jobReader = new JobReader();
                var processIdentity = jobReader.ReadProcessIdAndVersion(jobIdentity, DatabaseConnectionType.Live);
                PermissionType permission = new ProcessReader().GetAccessPermission(processIdentity, resourceIdentity, accessType);
                if (permission == PermissionType.NonAccess || permission == PermissionType.Deny)
                    canAccess = false;
                else
                    canAccess = true;
                return canAccess;
            }

            catch (Exception e) {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }
        /// <summary>
        /// Returns the process id and version behind a job from the Live database. It is localized
        /// under the same log-on protocol rule as GetUpdatedMilestones.
        /// </summary>
        public ProcessIdentity GetJobProcessIdentity(string sessionId, JobIdentity jobIdentity) {
            try {
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.All, PermissionType.Read);
                ProcessIdentity processIdentity = new JobReader().ReadProcessIdAndVersion(jobIdentity, DatabaseConnectionType.Live);

                if (sessionData != null
                    && sessionData.LogOnProtocol != LogOnProtocol.KapSidConsole
                    && sessionData.LogOnProtocol != LogOnProtocol.KapSidConfig) {
                    LocalizationHelper.LocalizeProcessIdentity(processIdentity);
                }
                return processIdentity;
            }
            catch (Exception e) {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }
        /// <summary>
        /// Resolves the case reference to a job id in the Live database, then replaces the role's
        /// members in one retried write.
        /// </summary>
        public void ReplaceRoleMembersUsingRef(string sessionId, CaseIdentity caseReference, RoleIdentity roleIdentity, ResourceIdentityCollection resourceIdentityCollection) {
            try {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);
                CaseReader caseReader = new CaseReader();
                JobIdentity jobIdentity = caseReader.GetCaseJobId(caseReference, new DBFilter() { DatabaseConnectionType = DatabaseConnectionType.Live }, false);
                RetryHandler.ExecuteAction(() => new JobWriter().ReplaceRoleMembers(jobIdentity, roleIdentity, resourceIdentityCollection), RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception e) {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }
        /// <summary>
        /// Writes the milestone against whatever JobId the caller set on it. Only Read permission
        /// is checked before the write.
        /// </summary>
        public void ModifyMilestone(string sessionId, JobMilestone jobMilestone) {
            ArgumentValidator.ValidateForNotNull("jobMilestone", jobMilestone);
            try {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                RetryHandler.ExecuteAction(() => new JobWriter().ModifyMilestone(jobMilestone), RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception e) {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }
        /// <summary>
        /// Uses ValidateSession rather than Validate. It passes the sessionId, as left by that ref
        /// call, on to the writer. The note is identified by its job and the date it was entered.
        /// </summary>
        public void DeleteNote(string sessionId, JobIdentity jobIdentity, DateTime dateNoteEntered) {
            try {
                SessionValidator.ValidateSession(ref sessionId, false, AclType.All, PermissionType.Read);
                RetryHandler.ExecuteAction(() => new JobWriter().DeleteNote(sessionId, jobIdentity, dateNoteEntered), RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception e) {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }
        /// <summary>
        /// A null filter is allowed. A non-null filter must use AnyUsers, HumanUsers or
        /// SystemUsers, or the call fails with InvalidResourceFilter before the session is checked.
        /// </summary>
        public JobNoteCollection GetJobNotes(string sessionId, JobIdentity jobIdentity, JobNoteFilter jobNoteFilter) {
            try {
                if (jobNoteFilter != null && jobNoteFilter.ResourceFilter != ResourceFilterType.AnyUsers && jobNoteFilter.ResourceFilter != ResourceFilterType.HumanUsers && jobNoteFilter.ResourceFilter != ResourceFilterType.SystemUsers)
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidResourceFilter, null);

                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);
                return new JobReader().GetJobNotes(jobIdentity, jobNoteFilter);
            }
            catch (Exception e) {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }
        /// <summary>
        /// Treats CaseId directly as the job id and does not resolve CaseReference. After the case
        /// identity is validated against Live data, the job must be of type Case, otherwise the
        /// call fails with JobNotCase.
        /// </summary>
        public JobNoteCollection GetJobNotesUsingRef(string sessionId, CaseIdentity caseReference, CaseNoteFilter caseNoteFilter) {
            ArgumentValidator.ValidateForNotNull("caseReference", caseReference);
            try {
                if (caseNoteFilter != null && (caseNoteFilter.ResourceFilter != ResourceFilterType.AnyUsers && caseNoteFilter.ResourceFilter != ResourceFilterType.HumanUsers && caseNoteFilter.ResourceFilter != ResourceFilterType.SystemUsers))
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidResourceFilter, null);

                ValidateCaseIdentity(caseReference, false, DatabaseConnectionType.Live);

                var jobIdentity = new JobIdentity() {
                    Id = caseReference.CaseId
                };

                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                JobReader jobReader = new JobReader();
                // GetJobType returns a numeric type, so JobType.Case is converted to a short with
                // the invariant culture for the comparison.
                if (jobReader.GetJobType(jobIdentity) == Convert.ToInt16(JobType.Case, System.Globalization.CultureInfo.InvariantCulture))
                    return jobReader.GetJobNotes(jobIdentity, caseNoteFilter);
                else
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobNotCase, null);
            }
            catch (Exception e) {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }
        /// <summary>
        /// CaseId is used directly when it is not blank. Otherwise CaseReference is resolved
        /// through CaseReader in the Live database, and with neither present the call fails with
        /// NoJobReferenceProvided. Delegates with a null process identity and
        /// throwExceptionIfNotFound set to false.
        /// </summary>
        public VariableCollection GetJobVariablesValuesUsingRef(string sessionId, CaseIdentity caseReference, VariableIdentityCollection variableIdentityCollection) {
            try {

                ArgumentValidator.ValidateForNotNull("CaseIdentity", caseReference);
                JobIdentity jobIdentity = null;
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);
                if (!String.IsNullOrWhiteSpace(caseReference.CaseId)) {
                    jobIdentity = new JobIdentity() {
                        Id = caseReference.CaseId
                    };
                }
                else if (!String.IsNullOrWhiteSpace(caseReference.CaseReference)) {
                    CaseReader caseReader = new CaseReader();
                    jobIdentity = caseReader.GetCaseJobId(caseReference, new DBFilter() { DatabaseConnectionType = DatabaseConnectionType.Live }, false);
                }
                else {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NoJobReferenceProvided, null);
                }
                return GetJobVariablesValues(sessionId, jobIdentity, variableIdentityCollection, null, false);
            }
            catch (Exception e) {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// First checks that the caller may view the job, then reads the requested variables for
        /// that job id with filters applied. Dynamic complex values are converted to arrays in the
        /// requested format, Legacy by default. Faults from this method can be wrapped again when
        /// it is called from GetJobVariablesValuesUsingRef.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public VariableCollection GetJobVariablesValues(string sessionId, JobIdentity jobIdentity, VariableIdentityCollection variableIdentityCollection, ProcessIdentity processIdentity, bool throwExceptionIfNotFound = true, DataFormat dataFormat = DataFormat.Legacy) {
            try {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

                var identity = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                new JobReader().CheckJobViewAccessForResource(jobIdentity, identity, processIdentity);

                var reader = new VariableReader();
                const bool applyFilters = true;
                var jobFilter = new JobFilter { Id = jobIdentity.Id };

                var jobVariableCollection = reader.GetJobVariablesValues(jobFilter, variableIdentityCollection, applyFilters, processIdentity, throwExceptionIfNotFound);
                VariableConverter.ConvertDynamicComplexValueToRespectiveArray(jobVariableCollection, dataFormat);

                return jobVariableCollection;
            }
            catch (Exception e) {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }
        /// <summary>
        /// Reads one variable's value and searches archive data as well, after a view-access check
        /// that uses an empty ProcessIdentity. Complex values are converted to a jagged array. On
        /// JSON endpoints they are serialized to a JSON string, elsewhere the array itself is
        /// returned.
        /// </summary>
        public VariableSearchResult GetJobVariableValue(string sessionId, JobIdentity jobIdentity, VariableIdentity variableIdentity) {
            try {
                var identity = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);
                var jobReader = new JobReader();
                jobReader.CheckJobViewAccessForResource(jobIdentity, identity, new ProcessIdentity());

                var reader = new VariableReader();
                var filter = new VariableFilter() {
                    ServerId = GlobalSettings.ServerId,
                    JobIdentity = jobIdentity,
                    SearchInArchiveData = true,
                };
                var variableSearchResult = new VariableSearchResult();
                variableSearchResult.Variable = new Variable();
                variableSearchResult.Variable.Identity = variableIdentity;
                reader.GetVariableValue(variableSearchResult.Variable, filter);
                if ((int)variableSearchResult.Variable.VariableType == (int)VariableType.Complex) {
                    var complexValue = VariableConverter.ConvertComplexVariableValueToJaggedArray((ComplexVariableValue)variableSearchResult.Variable.Value);
                    if (WcfUtilities.IsJsonEndpoint()) {
                        variableSearchResult.Variable.Value = JsonConverter.ConvertToJson(complexValue);
                    }
                    else {
                        variableSearchResult.Variable.Value = complexValue;
                    }
                }
                return variableSearchResult;
            }
            catch (Exception e) {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }
        /// <summary>
        /// Calls GetDynamicRoleId before the write and discards its result, so any exception it
        /// raises stops the replacement before anything is written.
        /// </summary>
        public void ReplaceRoleMembersUsingRefRoleName(string sessionId, CaseIdentity caseReference, RoleIdentity roleName, ResourceIdentityCollection resourceIdentityCollection) {
            try {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);
                CaseReader caseReader = new CaseReader();
                JobIdentity jobIdentity = caseReader.GetCaseJobId(caseReference, new DBFilter() { DatabaseConnectionType = DatabaseConnectionType.Live }, false);
                new JobReader().GetDynamicRoleId(jobIdentity, roleName);
                RetryHandler.ExecuteAction(() => new JobWriter().ReplaceRoleMembers(jobIdentity, roleName, resourceIdentityCollection), RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception e) {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }


    }
}
