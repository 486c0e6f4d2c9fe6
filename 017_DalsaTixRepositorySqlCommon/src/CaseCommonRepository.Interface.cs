/*
 * Finds a case's process and job from its case reference and serves role, milestone, role-member
 * and case-state requests made by reference. GetCaseProcessUsingRef joins CASE_INSTANCE to JOB to
 * get the process id and version, which GetCaseRoles and GetMilestones then read from. The state
 * and milestone setters send their UPDATE text to ExecuteForCaseJob, which finds the job through a
 * subquery on CASE_INSTANCE. An unknown reference is raised as PmCaseNotExists, and a database
 * failure as PmDatabaseException.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Roles;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class CaseCommonRepository
    {
        /// <summary>
        /// The roles of the case with the given reference, with their members.
        /// </summary>
        public RoleCollection GetCaseRolesUsingRef(string sessionId, string caseRef)
        {
            // The reference is resolved to the case's process first, so an empty reference fails
            // validation and an unknown one fails with PmCaseNotExists before any role is read.
            return this.GetCaseRoles(this.GetCaseProcessUsingRef(caseRef), true);
        }

        /// <summary>
        /// The milestones of the case with the given reference.
        /// </summary>
        public MilestoneCollection GetMilestonesUsingRef(string sessionId, string caseRef)
        {
            // Each summary becomes a new Milestone that holds only its Identity; every other field
            // of the milestone keeps its default value.
            MilestoneCollection milestones = new MilestoneCollection();
            foreach (MilestoneSummary summary in this.GetMilestones(this.GetCaseProcessUsingRef(caseRef)))
            {
                Milestone milestone = new Milestone();
                milestone.Identity = summary.Identity;
                milestones.Add(milestone);
            }

            return milestones;
        }

        /// <summary>
        /// Takes the resource out of the case role of the given name.
        /// </summary>
        public void DeleteRoleMemberUsingRefRoleName(string sessionId, string caseRef, string roleName, string resourceId)
        {
            // Both arguments are checked before the case is resolved, and resolving throws
            // PmCaseNotExists for an unknown reference, so the case is known to exist by the time
            // the DELETE runs.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("roleName", roleName);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ProcessIdentity caseProcess = this.GetCaseProcessUsingRef(caseRef);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                // The subquery limits the delete to roles of this case's process that have the
                // given name, so the resource keeps its place in roles of the same name under
                // other processes. The ids are bound as binary, converted from their string form.
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(
                    @"DELETE FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @MemberId AND GROUP_RESOURCE_ID IN
                      (SELECT ROLE_ID FROM BUSINESS_PROCESS_ROLES WHERE PROCESS_ID = @CaseProcessId AND ROLE_NAME = @RoleName)");
                dbAccessor.AddInParameter(dbCommand, "@MemberId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                dbAccessor.AddInParameter(dbCommand, "@CaseProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseProcess.Id));
                dbAccessor.AddInParameter(dbCommand, "@RoleName", DbType.String, roleName);
                // No deleted row means that the process has no role of that name, or that the
                // resource was not a member of it; both cases are reported as
                // PmInvalidRoleSpecified.
                if (dbAccessor.ExecuteNonQuery(dbCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PmInvalidRoleSpecified, null);
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }
        }

        /// <summary>
        /// Sets the state of the case with the given reference.
        /// </summary>
        public void ChangeCaseStateUsingRef(string sessionId, string caseRef, string state)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("state", state);
            // The state statement has no @Milestone placeholder, so null is passed and
            // ExecuteForCaseJob binds no milestone parameter. LAST_MODIFIED_DATE is set in the
            // same statement as the state.
            this.ExecuteForCaseJob(caseRef, "UPDATE JOB SET STATE = @Value, LAST_MODIFIED_DATE = @Date WHERE JOB_ID = (SELECT JOB_ID FROM CASE_INSTANCE WHERE CASE_REFERENCE = @CaseReference)", DbType.String, state, null);
        }

        /// <summary>
        /// Sets the target date of the case's milestone of the given name.
        /// </summary>
        public void ModifyMilestoneUsingRef(string sessionId, string caseRef, string milestoneName, DateTime newTargetDate)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("milestoneName", milestoneName);
            // The milestone row is matched by job and name. When the case exists but has no
            // milestone of that name, no row changes and the error raised is still
            // PmCaseNotExists.
            this.ExecuteForCaseJob(caseRef, "UPDATE JOB_MILESTONES SET TARGET_FINISH_TIME = @Value, LAST_UPDATED_DATE_TIME = @Date WHERE JOB_ID = (SELECT JOB_ID FROM CASE_INSTANCE WHERE CASE_REFERENCE = @CaseReference) AND MILESTONE = @Milestone", DbType.DateTime, newTargetDate, milestoneName);
        }

        /// <summary>
        /// Sets the actual date of the case's milestone of the given name.
        /// </summary>
        public void ModifyMilestoneActualDateUsingRef(string sessionId, string caseRef, string milestoneName, DateTime newActualDate)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("milestoneName", milestoneName);
            // Follows the same path as ModifyMilestoneUsingRef but writes ACTUAL_DATE_TIME instead
            // of TARGET_FINISH_TIME.
            this.ExecuteForCaseJob(caseRef, "UPDATE JOB_MILESTONES SET ACTUAL_DATE_TIME = @Value, LAST_UPDATED_DATE_TIME = @Date WHERE JOB_ID = (SELECT JOB_ID FROM CASE_INSTANCE WHERE CASE_REFERENCE = @CaseReference) AND MILESTONE = @Milestone", DbType.DateTime, newActualDate, milestoneName);
        }

        /// <summary>
        /// Runs an update of the case job found by its reference; a case that is not there is a
        /// user error.
        /// </summary>
        private void ExecuteForCaseJob(string caseRef, string sql, DbType valueType, object value, string milestoneName)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseReference", caseRef);
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql);
                // @Value takes the type the caller gives, String for a state and DateTime for
                // milestone dates; @Date is the local time of the call.
                dbAccessor.AddInParameter(dbCommand, "@Value", valueType, value);
                dbAccessor.AddInParameter(dbCommand, "@Date", DbType.DateTime, DateTime.Now);
                dbAccessor.AddInParameter(dbCommand, "@CaseReference", DbType.String, caseRef);
                // The parameter is bound only when a milestone name is passed, and the callers
                // pass one only with the statements that contain @Milestone.
                if (milestoneName != null)
                {
                    dbAccessor.AddInParameter(dbCommand, "@Milestone", DbType.String, milestoneName);
                }

                // No lookup is made beforehand, so the affected-row count alone decides whether
                // the case was found.
                if (dbAccessor.ExecuteNonQuery(dbCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PmCaseNotExists, null);
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }
        }

        /// <summary>
        /// The process (case definition) of the live case with the given reference.
        /// </summary>
        private ProcessIdentity GetCaseProcessUsingRef(string caseRef)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseReference", caseRef);
            ProcessIdentity processIdentity = null;
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                // Joins the case row to its job to read the process id and version that the job
                // runs; only the first row is read.
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(
                    @"SELECT JOB.PROCESS_ID, JOB.VERSION FROM CASE_INSTANCE JOIN JOB ON CASE_INSTANCE.JOB_ID = JOB.JOB_ID
                      WHERE CASE_INSTANCE.CASE_REFERENCE = @CaseReference");
                dbAccessor.AddInParameter(dbCommand, "@CaseReference", DbType.String, caseRef);
                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        processIdentity = new ProcessIdentity();
                        // The binary PROCESS_ID is turned into the string form that
                        // DeleteRoleMemberUsingRefRoleName converts back to binary; the version is
                        // read as a double with the invariant culture.
                        processIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        processIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }

            // An unmatched reference leaves processIdentity null and turns into PmCaseNotExists,
            // so callers never receive null.
            if (processIdentity == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.PmCaseNotExists, null);
            }

            return processIdentity;
        }
    }
}
