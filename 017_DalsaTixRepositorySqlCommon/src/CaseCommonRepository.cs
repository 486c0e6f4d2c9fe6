/*
 * Reads and writes case records against a main (live) database and an archive database, each
 * reached through a DatabaseAccessor with parameterized SQL. Lookups between a case reference and
 * its case job id try CASE_INSTANCE on the live database and fall back to FINISHED_CASE_INSTANCE
 * on the archive; where a DBFilter is passed, its connection type picks which of the two are
 * searched. Other methods insert case instances, role members and case links, and rename a case
 * reference across CASE_INSTANCE, LINKED_CASE and a case-reference variable. Roles, states,
 * milestones and variable associations of a case process are read here too, while job and process
 * work goes to repositories made by RepositoryFactory. A caught DbException is rethrown as a
 * system exception coded PmDatabaseException, unless a constraint or job-type check first turns it
 * into a user error.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Variables;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    public partial class CaseCommonRepository : BaseRepository, ICaseRepository
    {
        #region Private Fields
        /// <summary>
        /// Static, so one job repository is created when the class is first used and shared by
        /// every instance. GetAssociatedJobsOfCase reads the job type through it. AddCaseRole
        /// declares a local of the same name, which hides this field inside that method.
        /// </summary>
        private static IJobRepository jobCommonRepository = RepositoryFactory.CreateJobRepository();

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the case role.
        /// </summary>
        /// <param name="caseJobIdentity">The case job identity.</param>
        /// <param name="roleIdentity">The role identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        public void AddCaseRole(CaseIdentity caseJobIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity)
        {
            DBFilter databaseFilter = new DBFilter();

            // Only DbException is caught below, so the argument checks and the role and resource
            // checks raise their own errors and do not become PmDatabaseException.
            try
            {
                // All three identities must be present, and the resource id must be non-empty
                // because it is converted to binary for MEMBER_RESOURCE_ID.
                ArgumentValidator.ValidateForNotNull("CaseIdentity", caseJobIdentity);
                ArgumentValidator.ValidateForNotNull("RoleIdentity", roleIdentity);
                ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceIdentity Id", resourceIdentity.Id);

                databaseFilter.DatabaseConnectionType = DatabaseConnectionType.Live;

                JobCommonRepository jobCommonRepository = new JobCommonRepository();
                // The role is checked against the case job's id before anything is written, so an
                // invalid role never reaches GROUP_MEMBERS.
                if (!(jobCommonRepository.IsValidRole(caseJobIdentity.CaseId, roleIdentity)))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PmInvalidRoleSpecified, null);
                }

                // The member must also be a valid worker resource; otherwise the insert is refused
                // with PmInvalidResource.
                if (!(jobCommonRepository.IsValidWorkerResource(resourceIdentity.Id)))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PmInvalidResource, null);
                }

                // The role is stored as the group and the resource as its member, with INTERNAL
                // set to 1. GetAssociatedResources reads this table back by GROUP_RESOURCE_ID.
                string insertRoleMembersSql = "INSERT INTO GROUP_MEMBERS (GROUP_RESOURCE_ID, MEMBER_RESOURCE_ID, INTERNAL) VALUES (@RoleId, @MemberId, @Internal)";

                DatabaseAccessor mainDbAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand mainCommand = mainDbAccessor.GetSqlStringCommand(insertRoleMembersSql);
                // Identities are strings in the model and binary in the database; BinaryConverter
                // converts them in both directions at each parameter and column read in this
                // class.
                mainDbAccessor.AddInParameter(mainCommand, "@RoleId", System.Data.DbType.Binary,
                    BinaryConverter.ConvertStringToByte(roleIdentity.Id));
                mainDbAccessor.AddInParameter(mainCommand, "@MemberId", System.Data.DbType.Binary,
                    BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                mainDbAccessor.AddInParameter(mainCommand, "@Internal", System.Data.DbType.Int16, 1);
                mainDbAccessor.ExecuteNonQuery(mainCommand);

            }
            catch (DbException e)
            {
                // A second insert of the same role and member pair breaks a unique or primary key
                // constraint. That case is reported to the caller as PmAlreadyUsedRoleMember
                // instead of as a database fault.
                if (DatabaseAccessor.IsUniqueConstraintError(e)
                || DatabaseAccessor.IsPrimaryKeyConstraintError(e))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PmAlreadyUsedRoleMember, e);
                }

                // Any other database error, such as a lost connection, becomes a system exception
                // that keeps the original as its inner error.
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }
        }

        /// <summary>
        /// Tries to get case identity using case id
        /// </summary>
        /// <param name="caseIdentity"></param>
        public CaseIdentity GetCaseIdentity(CaseIdentity caseIdentity)
        {
            // Resolves the case job id from caseIdentity.CaseReference and writes it into the
            // caller's own object. That object is also the return value.
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

            //Initialize
            string query = string.Empty;
            bool found = false;

            try
            {

                // The live CASE_INSTANCE table is searched first; the archive is only searched
                // when the live search finds nothing.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                query = "SELECT JOB_ID FROM CASE_INSTANCE WHERE CASE_REFERENCE = @CaseReference ";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                dbAccessor.AddInParameter(dbCommand, "@CaseReference", System.Data.DbType.String, caseIdentity.CaseReference);

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is read, so if several rows share a reference, the first
                    // one returned by the database is used.
                    if (dataReader.Read())
                    {
                        caseIdentity.CaseId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        found = true;
                    }
                }

                // A case that is no longer live is looked for in FINISHED_CASE_INSTANCE on the
                // archive database.
                if (!(found))
                {
                    dbAccessor = new DatabaseAccessor(ArchiveDBConnectionString);
                    query = "SELECT JOB_ID FROM FINISHED_CASE_INSTANCE WHERE CASE_REFERENCE = @CaseReference ";
                    dbCommand = dbAccessor.GetSqlStringCommand(query);
                    dbAccessor.AddInParameter(dbCommand, "@CaseReference", System.Data.DbType.String, caseIdentity.CaseReference);

                    using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                    {
                        if (dataReader.Read())
                        {
                            caseIdentity.CaseId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                            found = true;
                        }
                        else
                        {
                            // The reference exists in neither database, so the caller gets
                            // PmCaseNotExists and CaseId stays as it was.
                            throw ExceptionHandler.CreateUserException(ErrorCode.PmCaseNotExists, null);
                        }
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }

            return caseIdentity;
        }

        /// <summary>
        /// Gets the job id of the case with the specified case reference
        /// </summary>
        /// <param name="caseRef">The case reference.</param>
        /// <param name="databaseFilter">The filter for the database.</param>
        /// <param name="useJobStatus">Whether only cases whose job is still active are returned.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int16.ToString", Justification = "This is required when suspended with reason")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required so that it will return records only for active job")]
        public JobIdentity GetCaseJobId(string caseRef, DBFilter databaseFilter, bool useJobStatus = false)
        {
            // Both arguments are required; the filter's DatabaseConnectionType decides whether the
            // live search, the archive search, or both run.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseReference", caseRef);
            ArgumentValidator.ValidateForNotNull("databaseFilter", databaseFilter);

            //Initialize
            string query = string.Empty;
            string jobStatus = string.Empty;
            string statusSqlQuery = string.Empty;

            // With useJobStatus the query gets a join to JOB and a status exclusion; without it
            // both fragments stay empty. With it off, the template becomes a plain SELECT of
            // JOB_ID from CASE_INSTANCE matched on @CaseReference.
            if (useJobStatus)
            {
                jobStatus = " JOIN JOB ON CASE_INSTANCE.JOB_ID = JOB.JOB_ID ";
                // The excluded statuses cover finished jobs and jobs in a completing, terminating
                // or archive transition, so only cases whose job is still in progress match.
                statusSqlQuery = @" AND JOB.JOB_STATUS NOT IN (@Completed, @Terminated, @PendingCompletion, @AwaitingCompletion, @AwaitingCompletionTerminated, @Archiving, @DeArchiving, @Terminating)";
            }

            // Stays null, and is returned as null, only if the connection type matches none of the
            // branches below.
            JobIdentity caseIdentity = null;
            bool found = false;

            try
            {
                // The live accessor is built on every call and is replaced by an archive accessor
                // only in the archive branch.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);

                // Live and LiveAndArchive both run the live query; Archive alone skips straight to
                // the archive search.
                if (databaseFilter.DatabaseConnectionType == DatabaseConnectionType.Live || databaseFilter.DatabaseConnectionType == DatabaseConnectionType.LiveAndArchive)
                {
                    query = @"SELECT CASE_INSTANCE.JOB_ID 
                            FROM CASE_INSTANCE 
                            {0}                     
                            WHERE CASE_INSTANCE.CASE_REFERENCE = @CaseReference
                            {1} ";

                    // Only the two fixed fragments above are put in by string.Format. The case
                    // reference itself is still passed as a parameter.
                    query = string.Format(CultureInfo.InvariantCulture, query, jobStatus, statusSqlQuery);

                    DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                    dbAccessor.AddInParameter(dbCommand, "@CaseReference", System.Data.DbType.String, caseRef);

                    // The status parameters are bound only when the NOT IN clause that names them
                    // is part of the SQL.
                    if (useJobStatus)
                    {
                        // Each JobStatus value is bound as Int16 to compare against the JOB_STATUS
                        // column.
                        dbAccessor.AddInParameter(dbCommand, "@Completed", System.Data.DbType.Int16, JobStatus.Completed);
                        dbAccessor.AddInParameter(dbCommand, "@Terminated", System.Data.DbType.Int16, JobStatus.Terminated);
                        dbAccessor.AddInParameter(dbCommand, "@PendingCompletion", System.Data.DbType.Int16, JobStatus.PendingCompletion);
                        dbAccessor.AddInParameter(dbCommand, "@AwaitingCompletion", System.Data.DbType.Int16, JobStatus.AwaitingCompletion);
                        dbAccessor.AddInParameter(dbCommand, "@AwaitingCompletionTerminated", System.Data.DbType.Int16, JobStatus.AwaitingCompletionTerminated);
                        dbAccessor.AddInParameter(dbCommand, "@Archiving", System.Data.DbType.Int16, JobStatus.Archiving);
                        dbAccessor.AddInParameter(dbCommand, "@DeArchiving", System.Data.DbType.Int16, JobStatus.DeArchiving);
                        dbAccessor.AddInParameter(dbCommand, "@Terminating", System.Data.DbType.Int16, JobStatus.Terminating);
                    }

                    using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                    {
                        if (dataReader.Read())
                        {
                            caseIdentity = new JobIdentity();
                            caseIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));

                            found = true;
                        }
                        else if (databaseFilter.DatabaseConnectionType == DatabaseConnectionType.Live)
                        {
                            // With Live alone a missing row ends the call with PmCaseNotExists;
                            // with LiveAndArchive the archive branch below gets its turn instead.
                            throw ExceptionHandler.CreateUserException(ErrorCode.PmCaseNotExists, null);
                        }
                    }
                }

                // With LiveAndArchive this runs only when the live query found nothing, because
                // found was set by a live hit.
                if (databaseFilter.DatabaseConnectionType == DatabaseConnectionType.Archive || databaseFilter.DatabaseConnectionType == DatabaseConnectionType.LiveAndArchive)
                {
                    if (!(found))
                    {
                        dbAccessor = new DatabaseAccessor(ArchiveDBConnectionString);
                        // useJobStatus has no effect here: FINISHED_CASE_INSTANCE is read without
                        // the JOB join or the status filter.
                        query = "SELECT JOB_ID FROM FINISHED_CASE_INSTANCE WHERE CASE_REFERENCE = @CaseReference ";
                        DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                        dbAccessor.AddInParameter(dbCommand, "@CaseReference", System.Data.DbType.String, caseRef);

                        using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                        {
                            if (dataReader.Read())
                            {
                                caseIdentity = new JobIdentity();
                                caseIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                            }
                            else
                            {
                                // Not in the archive either, so the case is reported as missing
                                // whatever the connection type.
                                throw ExceptionHandler.CreateUserException(ErrorCode.PmCaseNotExists, null);
                            }
                        }
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }

            return caseIdentity;
        }

        /// <summary>
        /// Gets the associated case id and process name of the job.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        public Job GetCaseIdForJob(JobIdentity jobIdentity)
        {
            // Reads from the live JOB table only; jobs held in the archive are not searched.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            //Initialize
            string query = string.Empty;

            // If no row matches, this default Job is returned as is, with no error raised.
            Job result = new Job();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                // One row per job id, holding the id of the case job the job belongs to and its
                // process name.
                query = "SELECT ASSOCIATED_CASE_ID, PROCESS_NAME FROM JOB where JOB_ID = @jobId ";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);

                dbAccessor.AddInParameter(dbCommand, "@jobId", System.Data.DbType.Binary,
                                                    BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        // ASSOCIATED_CASE_ID goes into AssociatedCaseJob.CaseId as a string;
                        // PROCESS_NAME is read with invariant culture and is not trimmed.
                        result.AssociatedCaseJob.CaseId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        result.ProcessName = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }

            return result;
        }

        /// <summary>
        /// Adds the linked case.
        /// </summary>
        /// <param name="linkedCase">The link between the source and target cases.</param>
        public void AddLinkedCase(LinkedCase linkedCase)
        {
            // Writes one LINKED_CASE row on the live database that joins a source case to a target
            // case.
            ArgumentValidator.ValidateForNotNull("linkedCase", linkedCase);

            //Initialize
            string query = string.Empty;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                // Both case references are stored next to the ids, which is why
                // UpdateCaseReference must also rewrite LINKED_CASE when a reference changes.
                query = @"INSERT INTO LINKED_CASE (SOURCE_CASE_ID, TARGET_CASE_ID, SOURCE_CASE_REFERENCE, TARGET_CASE_REFERENCE,
						LINK_DESCRIPTION, LINKED_BY_RESOURCEID, LINKED_DATE) VALUES (@sourceCaseId, @targetCaseId, @SourceCaseReference,@targetCasereference, @linkdescription, @linkedBy, @linkedDate)";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);

                dbAccessor.AddInParameter(dbCommand, "@sourceCaseId", DbType.Binary, 
                    BinaryConverter.ConvertStringToByte(linkedCase.SourceCaseId));
                dbAccessor.AddInParameter(dbCommand, "@targetCaseId", DbType.Binary, 
                    BinaryConverter.ConvertStringToByte(linkedCase.TargetCaseId));
                dbAccessor.AddInParameter(dbCommand, "@SourceCaseReference", DbType.String, 
                    Convert.ToString(linkedCase.SourceCaseReference, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(dbCommand, "@targetCasereference", DbType.String,
                    Convert.ToString(linkedCase.TargetCaseReference, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(dbCommand, "@linkdescription", DbType.String, 
                    Convert.ToString(linkedCase.LinkDescription, CultureInfo.InvariantCulture));
                // LinkedBy must be set, since its Id is read here to record which resource made
                // the link.
                dbAccessor.AddInParameter(dbCommand, "@linkedBy", DbType.Binary, 
                    BinaryConverter.ConvertStringToByte(linkedCase.LinkedBy.Id));
                // The link date is the local clock of the machine running this code, taken at
                // insert time.
                dbAccessor.AddInParameter(dbCommand, "@linkedDate", DbType.DateTime,
                    Convert.ToDateTime(DateTime.Now, CultureInfo.InvariantCulture));

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException e)
            {
                // Adding the same link twice breaks the key on LINKED_CASE and is reported to the
                // caller as PmLinkedCaseAlreadyExists.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(e)
                    || DatabaseAccessor.IsUniqueConstraintError(e))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PmLinkedCaseAlreadyExists, e);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }
        }

        /// <summary>
        /// Adds Case Instance details..
        /// </summary>
        /// <param name="caseInstance">The case reference and job id of the case.</param>
        public void AddCaseInstance(CaseIdentity caseInstance)
        {
            // Inserts one CASE_INSTANCE row on the live database, pairing the case reference with
            // the case job's id.
            ArgumentValidator.ValidateForNotNull("CaseIdentity", caseInstance);

            //Initialize
            const string SqlQuery = @"INSERT INTO CASE_INSTANCE(CASE_REFERENCE,JOB_ID) VALUES (@CaseReference, @JobId)";
            DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(SqlQuery);
            // The flag is cleared before CaseId and CaseReference are read below, so the
            // parameters carry exactly what the caller set.
            caseInstance.AutomaticallyPopulate = false; // It is meaningless to auto populate case identity parameters because 
            //insert may succeed when the case identity parameters are successfully auto populated from de-activated or other DB case identities

            dbAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseInstance.CaseId));
            dbAccessor.AddInParameter(dbCommand, "@CaseReference", DbType.String, caseInstance.CaseReference);

            // No constraint check is made here, so a duplicate insert comes back as a system
            // PmDatabaseException, unlike in AddCaseRole and AddLinkedCase.
            try
            {
                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, dbe);
            }
        }

        /// <summary>
        /// Deletes the linked case.
        /// </summary>
        /// <param name="linkedCase">The liked case to delete.</param>
        public void DeleteLinkedCase(LinkedCase linkedCase)
        {
            // Removes the link for the exact source and target ids on the live database.
            ArgumentValidator.ValidateForNotNull("linkedCase", linkedCase);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);

                DatabaseCommand dbCommand = null;
                // Direction matters: a link stored from B to A is not removed by a request for A
                // to B.
                string deleteLinkCaseCommand = @"DELETE FROM LINKED_CASE WHERE SOURCE_CASE_ID = @sourceCaseId
						AND TARGET_CASE_ID = @targetCaseId";

                dbCommand = dbAccessor.GetSqlStringCommand(deleteLinkCaseCommand);
                dbAccessor.AddInParameter(dbCommand, "@sourceCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(linkedCase.SourceCaseId));
                dbAccessor.AddInParameter(dbCommand, "@targetCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(linkedCase.TargetCaseId));

                // ExecuteNonQuery returns the number of rows deleted. Zero means no such link
                // existed, and the caller gets PmLinkedCaseNotExists.
                if (dbAccessor.ExecuteNonQuery(dbCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PmLinkedCaseNotExists, null);
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }
        }

        /// <summary>
        /// Updates the Case and Linked Cases with the new value
        /// </summary>
        /// <param name="caseIdentity">the current case reference</param>
        /// <param name="newCaseReference">the new casereference</param>
        public void UpdateCaseReference(CaseIdentity caseIdentity, string newCaseReference)
        {
            // Renames a case on the live database. CASE_INSTANCE, both sides of LINKED_CASE and
            // the SPP_CASE_REFERENCE variable are updated in this order.
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("newCaseReference", newCaseReference);

            try
            {
                // All four commands use this one accessor and are run one after another. Row
                // counts are not checked, so an unknown case id changes nothing and raises no
                // error.
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString);

                //Updates the CaseReference in Case table
                string updateCaseReference = @"UPDATE CASE_INSTANCE
                                SET CASE_REFERENCE = @CaseReference
                                WHERE JOB_ID = @CaseId";

                // CASE_INSTANCE is matched on JOB_ID, because the case id is the id of the case's
                // own job.
                DatabaseCommand command = accessor.GetSqlStringCommand(updateCaseReference);
                accessor.AddInParameter(command, "@CaseReference", DbType.String, newCaseReference);
                accessor.AddInParameter(command, "@CaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseIdentity.CaseId));
                accessor.ExecuteNonQuery(command);

                //Updates the source reference in linked case table
                updateCaseReference = @"UPDATE LINKED_CASE
                                SET SOURCE_CASE_REFERENCE = @CaseReference
                                WHERE SOURCE_CASE_ID = @CaseId";

                command = accessor.GetSqlStringCommand(updateCaseReference);
                accessor.AddInParameter(command, "@CaseReference", DbType.String, newCaseReference);
                accessor.AddInParameter(command, "@CaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseIdentity.CaseId));
                accessor.ExecuteNonQuery(command);

                //Updates the target reference in linked case table
                updateCaseReference = @"UPDATE LINKED_CASE
                                SET TARGET_CASE_REFERENCE = @CaseReference
                                WHERE TARGET_CASE_ID = @CaseId";

                command = accessor.GetSqlStringCommand(updateCaseReference);
                accessor.AddInParameter(command, "@CaseReference", DbType.String, newCaseReference);
                accessor.AddInParameter(command, "@CaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseIdentity.CaseId));
                accessor.ExecuteNonQuery(command);

                //Update the data variable that stores the case reference for the related case
                updateCaseReference = @"UPDATE VARIABLE
                        SET VARIABLE.VAR_VALUE = @CaseReference
                        FROM VARIABLE
                        INNER JOIN JOB ON JOB.JOB_ID = VARIABLE.OWNER_ID 
                        WHERE JOB.ASSOCIATED_CASE_ID = @CaseId AND VARIABLE.VAR_ID = @VarId";

                command = accessor.GetSqlStringCommand(updateCaseReference);
                accessor.AddInParameter(command, "@CaseReference", DbType.String, newCaseReference);
                accessor.AddInParameter(command, "@CaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseIdentity.CaseId));
                // Only the variable whose VAR_ID equals SPP_CASE_REFERENCE is changed; other
                // variables of those jobs are left alone.
                accessor.AddInParameter(command, "@VarId", DbType.String, "SPP_CASE_REFERENCE");
                accessor.ExecuteNonQuery(command);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }
        }

        /// <summary>
        /// Gets the case details for the provided Details and Database Filter
        /// </summary>        
        /// <param name="caseJobIdentity">The details required to get the information from the database.</param>
        /// <param name="databaseFilter">The filter for the database.</param>
        /// <param name="useJobStatus">Whether only cases whose job is still active are returned.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required")]
        public CaseIdentity GetCaseReference(CaseIdentity caseJobIdentity, DBFilter databaseFilter, bool useJobStatus = false)
        {
            // Looks up a case reference from caseJobIdentity.CaseId. It returns a new CaseIdentity
            // and leaves the argument unchanged.
            ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
            ArgumentValidator.ValidateForNotNull("dbFilter", databaseFilter);

            CaseIdentity caseIdentity = new CaseIdentity();

            //Initialize
            string query = string.Empty;
            bool found = false;

            string jobStatus = string.Empty;
            string statusSqlQuery = string.Empty;

            // Same optional join and status fragments as in GetCaseJobId, with the same effect on
            // which live rows can match.
            if (useJobStatus)
            {
                jobStatus = " JOIN JOB ON CASE_INSTANCE.JOB_ID = JOB.JOB_ID ";
                statusSqlQuery = @" AND JOB.JOB_STATUS NOT IN (@Completed, @Terminated, @PendingCompletion, @AwaitingCompletion, @AwaitingCompletionTerminated, @Archiving, @DeArchiving, @Terminating)";
            }

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);

                // Live and LiveAndArchive search CASE_INSTANCE on the main database by JOB_ID.
                if (databaseFilter.DatabaseConnectionType == DatabaseConnectionType.Live || databaseFilter.DatabaseConnectionType == DatabaseConnectionType.LiveAndArchive)
                {
                    query = @"SELECT CASE_INSTANCE.CASE_REFERENCE FROM CASE_INSTANCE
                            {0}
                            WHERE CASE_INSTANCE.JOB_ID  = @JobId
                            {1}";

                    // The fragments are fixed strings, and the job id still reaches the database
                    // as a binary parameter.
                    query = string.Format(CultureInfo.InvariantCulture, query, jobStatus, statusSqlQuery);
                    
                    DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                    dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(caseJobIdentity.CaseId));

                    if (useJobStatus)
                    {
                        dbAccessor.AddInParameter(dbCommand, "@Completed", System.Data.DbType.Int16, JobStatus.Completed);
                        dbAccessor.AddInParameter(dbCommand, "@Terminated", System.Data.DbType.Int16, JobStatus.Terminated);
                        dbAccessor.AddInParameter(dbCommand, "@PendingCompletion", System.Data.DbType.Int16, JobStatus.PendingCompletion);
                        dbAccessor.AddInParameter(dbCommand, "@AwaitingCompletion", System.Data.DbType.Int16, JobStatus.AwaitingCompletion);
                        dbAccessor.AddInParameter(dbCommand, "@AwaitingCompletionTerminated", System.Data.DbType.Int16, JobStatus.AwaitingCompletionTerminated);
                        dbAccessor.AddInParameter(dbCommand, "@Archiving", System.Data.DbType.Int16, JobStatus.Archiving);
                        dbAccessor.AddInParameter(dbCommand, "@DeArchiving", System.Data.DbType.Int16, JobStatus.DeArchiving);
                        dbAccessor.AddInParameter(dbCommand, "@Terminating", System.Data.DbType.Int16, JobStatus.Terminating);
                    }

                    using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                    {
                        if (dataReader.Read())
                        {
                            // The reference is trimmed, so a value stored with trailing padding
                            // comes back without it.
                            caseIdentity.CaseReference = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                            found = true;
                        }
                        else if (databaseFilter.DatabaseConnectionType == DatabaseConnectionType.Live)
                        {
                            // Not found with Live alone gives PmInvalidCaseId, a different code
                            // from the PmCaseNotExists used by GetCaseJobId.
                            throw ExceptionHandler.CreateUserException(ErrorCode.PmInvalidCaseId, null);
                        }
                    }
                }

                // The archive is searched for Archive, or for LiveAndArchive after a live miss.
                // useJobStatus plays no part here.
                if (databaseFilter.DatabaseConnectionType == DatabaseConnectionType.Archive || databaseFilter.DatabaseConnectionType == DatabaseConnectionType.LiveAndArchive)
                {
                    if (!(found))
                    {
                        dbAccessor = new DatabaseAccessor(ArchiveDBConnectionString);

                        query = "SELECT CASE_REFERENCE FROM FINISHED_CASE_INSTANCE WHERE JOB_ID = @JobId";

                        DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                        dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(caseJobIdentity.CaseId));

                        using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                        {
                            if (dataReader.Read())
                            {
                                caseIdentity.CaseReference = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.PmInvalidCaseId, null);
                            }
                        }
                    }
                }

                // The input case id is copied onto the result on every path that returns,
                // including a live hit.
                caseIdentity.CaseId = caseJobIdentity.CaseId;
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, dbe);
            }

            return caseIdentity;
        }

        /// <summary>
        /// Gets the jobs associated to the given case id.
        /// </summary>
        /// <param name="caseJobIdentity">The case identity.</param>
        /// <param name="finishedCase">Indicates whether case is a finished case or not.</param>
        public JobSummaryCollection GetAssociatedJobsOfCase(CaseIdentity caseJobIdentity, bool finishedCase)
        {
            // Lists the jobs that belong to a case. The case job itself and jobs of type BOJob are
            // left out.
            ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
            ArgumentValidator.ValidateForNotNull("finishedCase", finishedCase);

            //Initialize
            CaseIdentity caseIdentity = new CaseIdentity();
            string query = string.Empty;
            JobIdentity jobIdentity = new JobIdentity();
            // The case id is used as a job id to read the job's type through the shared static
            // repository.
            jobIdentity.Id = caseJobIdentity.CaseId;
            // This call sits outside the try, so a DbException from it is not converted by this
            // method's catch.
            short jobType = jobCommonRepository.GetJobType(jobIdentity);
            JobSummaryCollection jobSummaryCollection = new JobSummaryCollection();
            try
            {
                // Only a case job has associated jobs; for any other job type an empty collection
                // is returned without error.
                if (jobType == (short)JobType.CaseJob)
                {
                    DatabaseAccessor dbAccessor = null;
                    // The live accessor is the default and is swapped for the archive accessor
                    // when finishedCase is true.
                    dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                    if (finishedCase)
                    {
                        dbAccessor = new DatabaseAccessor(ArchiveDBConnectionString);
                    }

                    if (!finishedCase)
                    {
                        // NOLOCK reads without taking shared locks, so rows from transactions that
                        // have not yet committed may be seen. The match is on ASSOCIATED_CASE_ID;
                        // the case job also carries its own id there, so it is removed with JOB_ID
                        // <> @caseId.
                        query = "SELECT JOB_ID,JOB_STATUS, ARCHIVE_FINISHED_JOB, PROCESS_ID FROM JOB WITH (NOLOCK) WHERE ASSOCIATED_CASE_ID = @caseId AND JOB_ID <> @caseId AND TYPE <> @type";

                        DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                        dbAccessor.AddInParameter(dbCommand, "@caseId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(caseJobIdentity.CaseId));
                        dbAccessor.AddInParameter(dbCommand, "@type", System.Data.DbType.Int16, Convert.ToInt16(JobType.BOJob, CultureInfo.InvariantCulture));

                        using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                        {
                            while (dataReader.Read())
                            {
                                JobSummary jobSummary = new JobSummary();
                                jobSummary.JobStatus = JobStatus.Active;
                                jobSummary.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                                jobSummary.JobStatus = (JobStatus)Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                                // ARCHIVE_FINISHED_JOB is read only from the live JOB table; jobs
                                // read from the archive leave ArchiveFinishedJob at its default.
                                jobSummary.ArchiveFinishedJob = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                                jobSummary.ProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3));
                                jobSummaryCollection.Add(jobSummary);
                            }
                        }
                    }

                    if (finishedCase)
                    {
                        dbAccessor = new DatabaseAccessor(ArchiveDBConnectionString);

                        // For a finished case, FINISHED_JOB on the archive is used, and PROCESS_ID
                        // moves to column index 2 because the archive query selects three columns.
                        query = "SELECT JOB_ID,JOB_STATUS, PROCESS_ID FROM FINISHED_JOB WITH (NOLOCK) WHERE ASSOCIATED_CASE_ID = @caseId AND JOB_ID <> @caseId AND TYPE <> @type";

                        DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                        dbAccessor.AddInParameter(dbCommand, "@caseId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(caseJobIdentity.CaseId));
                        dbAccessor.AddInParameter(dbCommand, "@type", System.Data.DbType.Int16, Convert.ToInt16(JobType.BOJob, CultureInfo.InvariantCulture));

                        using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                        {
                            while (dataReader.Read())
                            {
                                caseIdentity.CaseReference = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                                JobSummary jobSummary = new JobSummary();
                                jobSummary.JobStatus = JobStatus.Active;
                                jobSummary.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                                jobSummary.JobStatus = (JobStatus)Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                                jobSummary.ProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(2));
                                jobSummaryCollection.Add(jobSummary);
                            }
                        }
                    }
                }
            }
            catch (DbException dbe)
            {
                // When the job is not a case job the error is reported as a misuse of the case
                // API; otherwise it is a database fault.
                if (jobType != (short)JobType.CaseJob)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PmInvalidOperationCaseAPI, dbe);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, dbe);
                }
            }

            return jobSummaryCollection;
        }

        /// <summary>
        /// Gets Role Details of the Case.
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        public RoleCollection GetCaseRoles(ProcessIdentity processIdentity, bool getAssociatedResources)
        {
            // Reads the roles defined for a process from the live database, sorted by role name.
            // Each role's members can optionally be loaded too.
            ArgumentValidator.ValidateForNotNull("processSummary", processIdentity);

            //Initialize
            RoleCollection roles = new RoleCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                // The reads below use column positions: 0 name, 1 id, 2 and 3 max and min skill, 4
                // security, 5 supervisor, 6 type, 7 email. Changing this select list means
                // changing those indexes.
                string query =
                              @"SELECT 			
									BUSINESS_PROCESS_ROLES.ROLE_NAME,
									BUSINESS_PROCESS_ROLES.ROLE_ID,
									BUSINESS_PROCESS_ROLES.SKILL_LEVEL_MAX,
									BUSINESS_PROCESS_ROLES.SKILL_LEVEL_MIN,
									BUSINESS_PROCESS_ROLES.SECURITY_LEVEL,
									BUSINESS_PROCESS_ROLES.SUPERVISOR_ID,
									BUSINESS_PROCESS_ROLES.TYPE,
                                    BUSINESS_PROCESS_ROLES.EMAIL_ADDRESS
								FROM BUSINESS_PROCESS_ROLES
								WHERE BUSINESS_PROCESS_ROLES.PROCESS_ID = @AssociatedCaseProcId
								ORDER BY ROLE_NAME ASC";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                dbAccessor.AddInParameter(dbCommand, "@AssociatedCaseProcId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        Role role = new Role();
                        role.Identity = new RoleIdentity();
                        role.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
                        role.Identity.Name = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        role.MaxSkillLevel = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        role.MinSkillLevel = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        role.SecurityLevel = Convert.ToInt16(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // The supervisor is optional; a NULL column leaves Supervisor unset
                        // instead of creating an empty identity.
                        if (!(dataReader.IsDBNull(5)))
                        {
                            role.Supervisor = new ResourceIdentity();
                            role.Supervisor.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5));
                        }
                        role.RoleType = (RoleType)Convert.ToInt16(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        // Every role read here is marked as process-scoped, since it comes from
                        // BUSINESS_PROCESS_ROLES for one process.
                        role.Identity.Scope = (short)NameScope.Process;
                        // Email is optional as well and is trimmed when present.
                        if (!(dataReader.IsDBNull(7)))
                        {
                            role.EmailAddress = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                        }
                        roles.Add(role);
                    }
                }

                // Members are fetched after the role reader is disposed, with one
                // GetAssociatedResources query per role. Ten roles mean ten extra queries.
                if (getAssociatedResources)
                {
                    foreach (Role role in roles)
                    {
                        role.AssociatedResources = GetAssociatedResources(role.Identity.Id);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }

            return roles;
        }

        /// <summary>
        /// To Get the Case State's
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        public StateCollection GetCaseStates(ProcessIdentity processIdentity)
        {
            // Reads the state names of the latest version of a process, each paired with a node
            // state scope where one exists.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            //Initialize
            StateCollection stateCollection = null;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                // The LEFT JOIN pairs each state with every node of the process, and DISTINCT
                // folds the copies. A state therefore appears once per distinct STATE_SCOPE, or
                // once with a NULL scope when the process has no nodes. Only the highest VERSION
                // in BUSINESS_PROCESS is used.
                string query = @"SELECT DISTINCT BUSINESS_PROCESS_STATE.STATE, BP_NODE.STATE_SCOPE
								FROM BUSINESS_PROCESS_STATE LEFT OUTER JOIN BP_NODE
								ON BUSINESS_PROCESS_STATE.PROCESS_ID = BP_NODE.PROCESS_ID
								WHERE BUSINESS_PROCESS_STATE.PROCESS_ID = @CaseProcessId  AND BUSINESS_PROCESS_STATE.VERSION in 
								(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE  PROCESS_ID = @CaseProcessId)";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                // A null Id is bound as a null parameter; in SQL, equality with NULL is never
                // true, so the query then returns no rows.
                if (processIdentity.Id != null)
                {
                    dbAccessor.AddInParameter(dbCommand, "@CaseProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@CaseProcessId", System.Data.DbType.Binary, null);
                }
               
                stateCollection = new StateCollection();
                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        State state = new State();
                        state.Identity = new StateIdentity();
                        state.Identity.Name = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // A NULL scope, from a state with no matching node, leaves State.Scope at
                        // its default.
                        if (!dataReader.IsDBNull(1))
                        {
                            state.Scope = Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }
                        stateCollection.Add(state);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }

            return stateCollection;
        }

        /// <summary>
        /// Gets the variable associations of the given case process.
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        public VariableAssociationCollection GetCaseVariableAssociations(ProcessIdentity processIdentity)
        {
            //Initialize
            VariableAssociationCollection variableAssociations = new VariableAssociationCollection();

            // Fresh process, variable and node repositories are made on each call, and each of
            // them reads its own part of the associations.
            ProcessCommonRepository processCommonRepository = new ProcessCommonRepository();
            VariableCommonRepository variableCommonRepository = new VariableCommonRepository();
            NodeCommonRepository nodeCommonRepository = new NodeCommonRepository();

            try
            {
                // The result is built by appending each source in this fixed order, with no
                // de-duplication. A DbException from any one source ends the call, and nothing
                // gathered so far is returned.
                variableAssociations.AddRange(processCommonRepository.GetExpectedFinishTimeAndNotification(processIdentity));
                variableAssociations.AddRange(variableCommonRepository.GetComplexVariableDetails(processIdentity));
                variableAssociations.AddRange(variableCommonRepository.GetXmlExpressionVariableDetails(processIdentity));
                variableAssociations.AddRange(nodeCommonRepository.GetExpectedDurationForNodes(processIdentity));
                variableAssociations.AddRange(nodeCommonRepository.GetInputOutputForNodes(processIdentity));
                variableAssociations.AddRange(nodeCommonRepository.GetResourcesForNodes(processIdentity));
                variableAssociations.AddRange(nodeCommonRepository.GetNumberOfUsableResourcesForNodes(processIdentity));
                variableAssociations.AddRange(nodeCommonRepository.GetEmailNotificationForNodes(processIdentity));
                variableAssociations.AddRange(nodeCommonRepository.GetMappedInputValuesForNodes(processIdentity));
                variableAssociations.AddRange(nodeCommonRepository.GetMappedOutputValuesForNodes(processIdentity));
                variableAssociations.AddRange(nodeCommonRepository.GetXmlActivityDetailsForNodes(processIdentity));
                variableAssociations.AddRange(nodeCommonRepository.GetPreconditionDetailsForNodes(processIdentity));
                variableAssociations.AddRange(nodeCommonRepository.GetJobOwnerDetailsForNodes(processIdentity));
                variableAssociations.AddRange(nodeCommonRepository.GetBusinessEventDetailsForNodes(processIdentity));
                variableAssociations.AddRange(nodeCommonRepository.GetStateIdBusinessEventDetailsForNodes(processIdentity));
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }

            return variableAssociations;

        }

        /// <summary>
        /// Gets Milestone Details of the Case.
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        public MilestoneSummaryCollection GetMilestones(ProcessIdentity processIdentity)
        {
            // Both the identity and its Id must be present, because the Id is converted to binary
            // for the query.
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            //Initialize
            MilestoneSummaryCollection milestones = new MilestoneSummaryCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                // Milestones are read for the highest VERSION of the process found in
                // BUSINESS_PROCESS, not for processIdentity.Version.
                string query = @"SELECT	MILESTONE, RELATIVE_MILESTONE_SCOPE
								 
								FROM BUSINESS_PROCESS_MILESTONES 
								WHERE PROCESS_ID = @CaseProcessID  AND VERSION in 
								(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE  PROCESS_ID = @CaseProcessID)";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                if (processIdentity.Id != null)
                {
                    dbAccessor.AddInParameter(dbCommand, "@CaseProcessID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@CaseProcessID", System.Data.DbType.Binary, null);
                }

                dbAccessor.AddInParameter(dbCommand, "@Version", System.Data.DbType.Decimal, processIdentity.Version);

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        MilestoneSummary milestone = new MilestoneSummary();
                        milestone.Identity.Name = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // RELATIVE_MILESTONE_SCOPE is read as Int16 into the milestone's Scope.
                        milestone.Scope = Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        milestones.Add(milestone);
                    }
                }

            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }

            return milestones;
        }

        /// <summary>
        /// Checks whether the given Case exists or not.
        /// </summary>
        /// <param name="caseReference">Case Reference to be checked.</param>
        public bool CheckCaseExistsUsingRef(string caseReference)
        {
            //Initialize
            string caseRef = string.Empty;
            // Returns true if the reference exists in the live CASE_INSTANCE table, or failing
            // that in the archive.
            bool caseExists = false;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                string query = @"SELECT CASE_REFERENCE FROM CASE_INSTANCE WHERE CASE_REFERENCE = @CASEREFERENCE";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                dbAccessor.AddInParameter(dbCommand, "@CASEREFERENCE", System.Data.DbType.String, caseReference);

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is read, and a NULL value counts as not found.
                    if (dataReader.Read() && !dataReader.IsDBNull(0))
                    {
                        caseRef = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    }
                }

                // The value is trimmed before this test, so a stored reference made only of spaces
                // counts as missing. For example, a stored "   " trims to "" and leaves caseExists
                // false.
                if (!(string.IsNullOrEmpty(caseRef)))
                {
                    caseExists = true;
                }

                // A reference not found live, say one whose case has already been archived, is
                // looked up again by CheckFinishedCaseExistsUsingRef, and its answer is returned.
                if (!caseExists)
                {
                    caseExists = CheckFinishedCaseExistsUsingRef(caseReference);
                }

                return caseExists;
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }
        }

        /// <summary>
        /// Gets the Case's job properties
        /// </summary>
        /// <param name="caseIdentity">the case identity</param>
        /// <param name="filter">The job history filter.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        public JobProperties GetCaseJobProperties(CaseIdentity caseIdentity, JobHistoryFilter filter, ResourceIdentity resourceIdentity)
        {
            // Returns the job properties of a case job, read at the Process detail level through a
            // job repository.
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

            // A new job repository is made for each call here, not taken from the shared static
            // field.
            IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();

            JobProperties caseJobProperties = new JobProperties();

            try
            {
                // A case identity with no CaseId cannot be tied to a job, so it is rejected before
                // any database work.
                if (String.IsNullOrEmpty(caseIdentity.CaseId))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PmCaseJobNotAssociatedWithCase, null);
                }

                JobIdentity identity = new JobIdentity();
                identity.Id = caseIdentity.CaseId;

                jobRepository.GetJobType(identity);
                // Details are fetched only when the id belongs to a case job; any other job type
                // is refused with PmInvalidOperationCaseAPI.
                if (jobRepository.GetJobType(identity) == (short)JobType.CaseJob)
                {
                    caseJobProperties = jobRepository.GetJobDetails(identity, filter, resourceIdentity,
                                                                                (short)JobDetailsLevel.Process, false, false);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PmInvalidOperationCaseAPI, null);
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }

            return caseJobProperties;
        }

        /// <summary>
        /// Gets the Case's summary
        /// </summary>
        /// <param name="caseIdentity">the case identity</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        public CaseSummary GetCaseSummary(CaseIdentity caseIdentity, ResourceIdentity resourceIdentity)
        {
            // Returns the case summary of a case job and follows the same rules as
            // GetCaseJobProperties: a CaseId is required and the job must be a case job.
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

            IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();

            CaseSummary caseSummary = new CaseSummary();

            try
            {
                // An empty or missing CaseId is refused with PmCaseJobNotAssociatedWithCase before
                // the job repository is asked anything.
                if (String.IsNullOrEmpty(caseIdentity.CaseId))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PmCaseJobNotAssociatedWithCase, null);
                }

                JobIdentity identity = new JobIdentity();
                identity.Id = caseIdentity.CaseId;

                // The job repository builds the summary only after the job type check passes.
                if (jobRepository.GetJobType(identity) == (short)JobType.CaseJob)
                {
                    caseSummary = jobRepository.GetCaseSummary(identity, resourceIdentity);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PmInvalidOperationCaseAPI, null);
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }

            return caseSummary;
        }

        /// <summary>
        /// Gets the processes associated with the given case Id.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="category">The category to be searched.</param>
        /// <param name="caseIdentity">The caseIdentity associated to the process.</param>
        public ProcessIdentityCollection GetProcessesForCase(ResourceIdentity resource, CategoryIdentity category, CaseIdentity caseIdentity)
        {
            // Finds the active processes tied to the process of the given case, limited to one
            // category and to what the given resource can see.
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            ArgumentValidator.ValidateForNotNull("category", category);

            ProcessIdentityCollection processes = new ProcessIdentityCollection();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                // The inner join returns a row only when the case exists in the live CASE_INSTANCE
                // table and its job is in JOB. That row gives the process id and version of the
                // case's own process.
                string query = @"SELECT JB.PROCESS_ID, JB.VERSION FROM CASE_INSTANCE CI INNER JOIN JOB JB ON CI.JOB_ID = JB.JOB_ID WHERE CI.JOB_ID = @JobId";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(caseIdentity.CaseId));
                string processId = string.Empty;
                double processVersion = 0;
                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        processId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        processVersion = Convert.ToDouble(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }

                // No matching row leaves processId empty, which is reported as PmInvalidCaseId.
                if (string.IsNullOrWhiteSpace(processId))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PmInvalidCaseId, null);
                }

                // The filter asks for active, normal, open or on-hold processes that are linked to
                // this case process and version in the given category. It is limited to
                // case-process access.
                ProcessFilter filter = new ProcessFilter();
                filter.AccessType = AccessType.CaseProcessAccessOnly;
                filter.AssociatedCase = new ProcessIdentity { Id = processId, Version = processVersion };
                filter.Category = category;
                filter.ProcessType = ProcessType.Normal;
                filter.UseStatus = true;
                filter.Status = ProcessStatusType.Active;
                filter.OpenProcessFilter = OpenProcessFilter.OpenAndHold;
                // The access token is used for every resource except the one whose id equals this
                // fixed value.
                filter.UseAccessToken = resource.Id != "7D601B99E69323A47E109572414CEA73";

                IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
                // Only the identity of each process returned is kept in the result.
                processRepository.GetProcesses(resource, filter).ForEach(process => processes.Add(process.Identity));
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }

            return processes;
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Checks whether the given Case exists or not.
        /// </summary>
        /// <param name="caseReference">Case Reference to be checked.</param>
        private bool CheckFinishedCaseExistsUsingRef(string caseReference)
        {
            //Initialize
            string caseRef = string.Empty;
            // Archive counterpart of CheckCaseExistsUsingRef. It answers false when the reference
            // is missing, is NULL, or trims to an empty string.
            bool caseExists = false;

            try
            {
                // Searches FINISHED_CASE_INSTANCE on the archive database only.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(ArchiveDBConnectionString);

                string query = @"SELECT CASE_REFERENCE FROM FINISHED_CASE_INSTANCE WHERE CASE_REFERENCE = @CASEREFERENCE";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                dbAccessor.AddInParameter(dbCommand, "@CASEREFERENCE", System.Data.DbType.String, caseReference);

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // As in the live check, only the first row is read and a NULL value counts as
                    // absent.
                    if (dataReader.Read() && !dataReader.IsDBNull(0))
                    {
                        caseRef = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    }
                }

                if (!(string.IsNullOrEmpty(caseRef)))
                {
                    caseExists = true;
                }

                return caseExists;
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }
        }

        /// <summary>
        /// Retrieves Associated resources for a given role.
        /// </summary>
        /// <param name="roleId">Identity of the Role</param>
        private ResourceIdentityCollection GetAssociatedResources(string roleId)
        {
            // Loads the member resources of one role from GROUP_MEMBERS, the table AddCaseRole
            // writes to.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("roleId", roleId);

            ResourceIdentityCollection associatedResources = new ResourceIdentityCollection();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                // The LEFT OUTER JOIN keeps members that have no AW_RESOURCE row. Their name
                // column comes back null, and Convert.ToString turns it into an empty string, so
                // Trim does not fail.
                string query =
                            @" SELECT MEMBER_RESOURCE_ID,AW_RESOURCE.RESOURCE_NAME ,AW_RESOURCE.EMAIL_ADDRESS 
										FROM GROUP_MEMBERS  
										LEFT OUTER JOIN AW_RESOURCE ON GROUP_MEMBERS.MEMBER_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID 
										WHERE GROUP_RESOURCE_ID  = @RoleId";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                dbAccessor.AddInParameter(dbCommand, "@RoleId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(roleId));

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        ResourceIdentity resourceIdentity = new ResourceIdentity();
                        // The member id is taken from GROUP_MEMBERS, so it is present even when
                        // the resource row is missing.
                        resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        resourceIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        associatedResources.Add(resourceIdentity);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.PmDatabaseException, e);
            }
            return associatedResources;
        }
        #endregion Private Methods
    }
}
