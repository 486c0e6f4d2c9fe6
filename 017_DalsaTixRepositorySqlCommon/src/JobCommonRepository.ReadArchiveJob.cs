/*
 * Reads finished (archived) and live job data from SQL Server for the job repository.
 * GetJobStateHistoryCollection, GetFinishedJobEventCollection, GetFinishedJobMilestoneCollection
 * and GetFinishedJobRolesCollection each take a ready-made comma-separated job list, place it in
 * an IN clause against the archive database, and map every row into a model object.
 * InternalReadArchiveJob and InternalReadLiveJob load a single job by id from the archive or main
 * database and hand the reader to row-mapping helpers. GetDependantMilestones finds milestones
 * defined relative to a job's milestones, and SetMetaFieldDetails maps work queue definition
 * fields without touching the database. Each database method builds its own DatabaseAccessor, and
 * most rethrow DbException as a DatabaseOperationFailed system exception.
 */
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

namespace DalsaTix.Repository.SqlCommon
{
    #region JobCommonRepository
    /// <summary>
    /// Handles the database specific data access operations related to a job. 
    /// </summary>
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {

        #region Private Methods For Live And Archive Jobs
        /// <summary>
        /// Reads a collection of finished state history of a job identified by the commaSeparatedJobs  
        /// from the database.
        /// </summary>
        /// <returns>Returns the collection of finished state history.</returns>
        private StateHistoryCollection GetJobStateHistoryCollection(string commaSeparatedJobs)
        {
            StateHistoryCollection stateHistoryCollection = new StateHistoryCollection();
            try
            {
                // The archive connection string is used because finished state history lives in
                // the archive database, not the main one.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);
                string sqlQuery = @"SELECT 
                                  STATE,
                                  RESOURCE_ID, 
                                  RESOURCE_NAME, 
                                  PERFORMED_TIME ,  JOB_ID
                              FROM FINISHED_JOB_STATE_HISTORY 
							  WHERE JOB_ID IN ({0})";
                // The job list is inserted into the query text as is, not as a parameter, so the
                // caller must pass text that is already a valid SQL value list for the binary
                // JOB_ID column.
                sqlQuery = string.Format(CultureInfo.InvariantCulture, sqlQuery, commaSeparatedJobs);

                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sqlQuery);
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(cmd))
                {
                    while (dbReader.Read())
                    {
                        StateHistory stateHistory = new StateHistory();
                        // JOB_ID is selected last (index 4) but read first; the indexes passed to
                        // GetColumnValue follow the SELECT order, so reordering the column list
                        // means updating every index here.
                        stateHistory.JobId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
                        stateHistory.StateIdentity = new StateIdentity();
                        stateHistory.ResourceIdentity = new ResourceIdentity();
                        stateHistory.StateIdentity.Name = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        stateHistory.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(1));
                        stateHistory.ResourceIdentity.Name = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        stateHistory.PerformedTime = Convert.ToDateTime(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        stateHistoryCollection.Add(stateHistory);
                    }
                }
            }
            catch (DbException objDbException)
            {
                // Only DbException is wrapped; an InvalidCastException from a null binary column
                // or a conversion failure passes through unwrapped.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, objDbException);
            }

            return stateHistoryCollection;
        }

        /// <summary> 
        /// Reads a collection of finished jobs event identified by the commaSeparatedJobs 
        /// from the database.
        /// </summary>
        /// <returns>Returns the collection of triggerred events.</returns>
        private JobEventCollection GetFinishedJobEventCollection(string commaSeparatedJobs)
        {
            // Returns an empty collection, not null, when no event rows match the job list.
            JobEventCollection jobEventCollection = new JobEventCollection();
            try
            {

                string sqlQuery = "SELECT EVENT, SOURCE, RAISED_DATETIME, JOB_ID, UNIQUE_ID FROM FINISHED_JOB_EVENT WHERE JOB_ID IN ({0})";
                sqlQuery = string.Format(CultureInfo.InvariantCulture, sqlQuery, commaSeparatedJobs);
                DatabaseAccessor dbAccessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sqlQuery);
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(cmd))
                {
                    while (dbReader.Read())
                    {
                        JobEvent jobEvent = new JobEvent();
                        // ToString is called directly on the column value, so a null column would
                        // throw here; that exception is caught below because this method catches
                        // every Exception.
                        jobEvent.Event = dbReader.GetColumnValue(0).ToString();
                        jobEvent.Source = dbReader.GetColumnValue(1).ToString();
                        jobEvent.RaisedDateTime = Convert.ToDateTime(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        jobEvent.JobIdentity = new JobIdentity();
                        jobEvent.JobIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                        // UNIQUE_ID is stored as binary and converted to its string form with the
                        // same BinaryConverter used for job ids.
                        jobEvent.UniqueId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
                        jobEventCollection.Add(jobEvent);
                    }
                }
            }
            catch (Exception objException)
            {
                // Unlike the other readers, this catch wraps any exception, so casting or
                // conversion errors also come back as DatabaseOperationFailed.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, objException);
            }

            return jobEventCollection;
        }

        /// <summary>
        /// Reads a collection of finished jobs milestone from the database.
        /// </summary>
        /// <returns>Returns the collection of finished job milestones.</returns>
        private JobMilestoneCollection GetFinishedJobMilestoneCollection(string commaSeparatedJobs)
        {
            JobMilestoneCollection jobMilestoneCollection = new JobMilestoneCollection();
            // This method has no try/catch, so a DbException reaches the caller directly instead
            // of being wrapped.
            DatabaseAccessor dbAccessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);
            string sqlQuery = @"SELECT 
                                MILESTONE,
                                TARGET_FINISH_TIME,
                                ACTUAL_DATE_TIME,
                                JOB_ID,
                                LAST_UPDATED_DATE_TIME,
                                PROCESS_ID,
                                VERSION
                                FROM FINISHED_JOB_MILESTONES 
                                WHERE JOB_ID IN ({0}) 
                                ORDER BY MILESTONE";
            sqlQuery = string.Format(CultureInfo.InvariantCulture, sqlQuery, commaSeparatedJobs);
            DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sqlQuery);

            using (DatabaseReader dbReader = dbAccessor.ExecuteReader(cmd))
            {
                while (dbReader.Read())
                {
                    JobMilestone jobMilestone = new JobMilestone();
                    jobMilestone.ProcessIdentity = new ProcessIdentity();
                    // The name is trimmed because the column may hold padded text;
                    // GetDependantMilestones later compares these names after trimming them again.
                    jobMilestone.Name = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.CurrentCulture).Trim();
                    // Target and actual times are nullable in the table and are only set when
                    // present; otherwise the properties keep their default values.
                    if (!dbReader.IsDBNull(1))
                    {
                        // When the column already holds a DateTime, Convert.ToDateTime returns it
                        // unchanged, so CurrentCulture only matters if the provider returns text.
                        jobMilestone.TargetFinishTime = Convert.ToDateTime(dbReader.GetColumnValue(1), CultureInfo.CurrentCulture);
                    }
                    if (!dbReader.IsDBNull(2))
                    {
                        jobMilestone.ActualDate = Convert.ToDateTime(dbReader.GetColumnValue(2), CultureInfo.CurrentCulture);
                    }
                    jobMilestone.JobId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                    jobMilestone.LastUpdatedDateTime = Convert.ToDateTime(dbReader.GetColumnValue(4), CultureInfo.CurrentCulture);
                    jobMilestone.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
                    // VERSION is converted to a double, for example a stored 2 gives
                    // ProcessIdentity.Version 2.0.
                    jobMilestone.ProcessIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);

                    jobMilestoneCollection.Add(jobMilestone);
                }
            }
            return jobMilestoneCollection;
        }

        /// <summary>
        /// Reads a collection of finished jobs roles collection from the database.
        /// </summary>
        /// <returns>Returns the collection of finished job roles.</returns>
        private JobRoleCollection GetFinishedJobRolesCollection(string commaSeparatedJobs)
        {
            JobRoleCollection jobsRolesColl = new JobRoleCollection();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);
                string sqlQuery = "SELECT JOB_ID, ROLES_DATA FROM FINISHED_JOB_ROLES WHERE JOB_ID IN ({0})";
                sqlQuery = string.Format(CultureInfo.InvariantCulture, sqlQuery, commaSeparatedJobs);
                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sqlQuery);

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(cmd))
                {
                    while (dbReader.Read())
                    {
                        string jobId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        // ROLES_DATA holds an XML RoleCollection per job row; each role in it
                        // becomes its own JobRole, so a row with three roles adds three entries
                        // that share the same OwnerId.
                        foreach (Role role in XmlConverter.ConvertFromXml<RoleCollection>(Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture)))
                        {
                            var jobRole = new JobRole();
                            jobRole.OwnerId = jobId;
                            jobRole.RoleData = role;
                            jobsRolesColl.Add(jobRole);
                        }
                    }
                }
            }
            catch (DbException objDbException)
            {
                // XML deserialization errors are not DbException and so propagate unwrapped.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, objDbException);
            }

            return jobsRolesColl;
        }

        /// <summary>
        /// COmpletes an embedded process collection.
        /// </summary>
        /// <returns>Returns NodeIdentityCollection</returns>
        private NodeIdentityCollection GetEmbeddedProcessNodes(JobIdentity jobIdentity)
        {
            NodeIdentityCollection nodeIdentityCollection = new NodeIdentityCollection();
            try
            {

                // Embedded process nodes are read from the main (live) database, not the archive.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // PARENT_IDENTIFIER = 0 limits the result to embedded process rows at the top
                // level for the job.
                string sqlQuery = "SELECT NODE_ID FROM EMBEDDED_PROCESS WHERE JOB_ID = @JOBID AND PARENT_IDENTIFIER = 0";
                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sqlQuery);
                // The job id string is converted back to bytes so it matches the binary JOB_ID
                // column.
                dbAccessor.AddInParameter(cmd, "@JOBID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(cmd))
                {
                    while (dbReader.Read())
                    {
                        NodeIdentity nodeIdentity = new NodeIdentity();
                        // Node ids are narrowed to Int16; a stored value above 32767 raises
                        // OverflowException, which this catch does not wrap.
                        nodeIdentity.Id = Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        nodeIdentityCollection.Add(nodeIdentity);
                    }
                }
            }
            catch (DbException objDbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, objDbException);
            }

            return nodeIdentityCollection;
        }

        /// <summary>
        /// Reads the details of the archived job identified by the job filter.
        /// </summary>
        /// <param name="jobFilter"></param>
        /// <returns>Returns the job, or null when it is not found.</returns>
        private Job InternalReadArchiveJob(JobFilter jobFilter)
        {
            ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);
            try
            {
                Job job = null;
                // The SELECT is built in pieces because the work queue columns and the metadata
                // join are only added when advanced details are requested.
                StringBuilder query = new StringBuilder();
                DatabaseAccessor dbAccessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);

                // The row mapper reads these columns by position, so their order here is part of
                // the contract with InternalReadJobArchiveDb.
                query.Append(@"SELECT FINISHED_JOB.CREATION_TIME, FINISHED_JOB.START_TIME, FINISHED_JOB.FINISH_TIME,FINISHED_JOB.EXPECTED_FINISH_TIME,
									FINISHED_JOB.JOB_STATUS,FINISHED_JOB.VERSION,FINISHED_JOB.CREATOR,
									FINISHED_JOB.PROCESS_ID,FINISHED_JOB.PROCESS_NAME, FINISHED_JOB.JOB_ID,	FINISHED_JOB.RESOURCE_NAME,
									FINISHED_JOB.ORIGIN_SERVER_ID,FINISHED_JOB.COST_OVERRUN ,FINISHED_JOB.DURATION_OVERRUN,
									FINISHED_JOB.RAISED_BY,FINISHED_JOB.EXCEPTION_CODE,FINISHED_JOB.OWNER_PROCESS_ID,
									FINISHED_JOB.JOB_OWNER_ID,FINISHED_JOB.STATE,FINISHED_JOB.ASSOCIATED_CASE_ID,FINISHED_JOB.BUDGET,
									FINISHED_JOB.HOLD_TIME,	FINISHED_JOB.ACTIVATION_TIME, FINISHED_JOB.REASON_FOR_HOLD, FINISHED_JOB.SPEND,
									FINISHED_JOB.TYPE, FINISHED_JOB.ROOT_JOB_ID, FINISHED_JOB.JOB_PERCENT, FINISHED_JOB.CATEGORY_ID,
									FINISHED_JOB.EXPECTED_COST, FINISHED_JOB.EXPECTED_DURATION_IN_SECONDS, FINISHED_JOB.SKIN_ID , FINISHED_JOB.LAST_MODIFIED_DATE, FINISHED_JOB.SCORE, FINISHED_JOB.CUST_DATA, FINISHED_JOB.LANGUAGE, FINISHED_JOB.CAPTURE_ENABLED, FINISHED_JOB.SLA_STATUS2_DATE, FINISHED_JOB.SLA_STATUS3_DATE, FINISHED_JOB.SLA_STATUS4_DATE, 
                                    FINISHED_JOB.SLA_STATUS5_DATE, FINISHED_JOB.MACHINE_ID, FINISHED_JOB.PRIORITY");
                if (jobFilter.ReturnAdvancedJobDetails)
                {
                    // The two advanced columns are appended after PRIORITY, so they sit at the end
                    // of the column list and the base column indexes stay the same either way.
                    query.Append(", FINISHED_JOB.WORK_QUEUE_DEFINITION_ID, FINISHED_JOB_META_DATA.DEFINITION_NAME ");
                }
                query.Append(" FROM FINISHED_JOB");
                if (jobFilter.ReturnAdvancedJobDetails)
                {
                    // A LEFT OUTER JOIN keeps the job row even when it has no metadata row;
                    // DEFINITION_NAME is then DB null.
                    query.Append(" LEFT OUTER JOIN FINISHED_JOB_META_DATA ON FINISHED_JOB.JOB_ID = FINISHED_JOB_META_DATA.JOB_ID ");
                }
                query.Append(" WHERE FINISHED_JOB.JOB_ID = @jobId");

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query.ToString());
                dbAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobFilter.Id));

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // A new Job is created for each row, so if more than one row matched, the last
                    // row read is returned; with no rows, job stays null.
                    while (dbReader.Read())
                    {
                        job = new Job();
                        // The filter is passed along so the mapper knows whether the advanced
                        // columns are present in the row.
                        InternalReadJobArchiveDb(job, dbReader, jobFilter);
                    }
                }
                return job;
            }
            catch (DbException objDbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, objDbException);
            }
        }

        /// <summary>
        /// Reads the details of the live job identified by the job filter.
        /// </summary>
        /// <param name="jobFilter"></param>
        /// <returns>Returns the job, or null when it is not found.</returns>
        private Job InternalReadLiveJob(JobFilter jobFilter)
        {
            ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);
            try
            {
                Job job = null;
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                StringBuilder query = new StringBuilder();
                // The column list comes from JobSqlGenerator with the flags true, true, false; the
                // same three flags are passed to InternalReadJobLiveDb below.
                string colsForSelect = JobSqlGenerator.GetJobTableColumnNames(true, true, false);
                query.Append(colsForSelect);

                if (jobFilter.ReturnAdvancedJobDetails)
                {
                    // DEFINITION_NAME is appended after the generated columns, so when requested
                    // it is the last column in the row.
                    query.Append(", WORK_QUEUE_DEFINITION.DEFINITION_NAME ");
                }
                query.Append(@" FROM JOB LEFT OUTER JOIN BUSINESS_PROCESS	ON (JOB.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID) AND (JOB.VERSION = BUSINESS_PROCESS.VERSION) 
                             LEFT OUTER JOIN AW_RESOURCE ON JOB.CREATOR = AW_RESOURCE.RESOURCE_ID  ");
                if (jobFilter.ReturnAdvancedJobDetails)
                {
                    query.Append(@"LEFT OUTER JOIN WORK_QUEUE_DEFINITION ON JOB.WORK_QUEUE_DEFINITION_ID = WORK_QUEUE_DEFINITION.DEFINITION_ID  ");
                }
                query.Append(@"LEFT OUTER JOIN BUSINESS_PROCESS_STATE ON (JOB.PROCESS_ID = BUSINESS_PROCESS_STATE.PROCESS_ID) AND (JOB.VERSION = BUSINESS_PROCESS_STATE.VERSION) 
                             AND (JOB.STATE = BUSINESS_PROCESS_STATE.STATE) 
                        WHERE JOB.JOB_ID = @jobId");
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query.ToString());
                dbAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobFilter.Id));

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is mapped; with no rows, job stays null and the method
                    // returns null.
                    if (dbReader.Read())
                    {
                        job = InternalReadJobLiveDb(dbReader, jobFilter.ReturnAdvancedJobDetails, true, true, false);
                    }
                }
                return job;
            }
            catch (DbException objDbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, objDbException);
            }
        }

		/// <summary> 
		/// Read the dependant milestones
		/// </summary>
        private JobMilestoneCollection GetDependantMilestones(JobIdentity jobIdentity, JobMilestoneCollection jobMilestoneCollection)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
			ArgumentValidator.ValidateForNotNull("jobMilestone", jobMilestoneCollection);
			//Constructing the comma separated list of parameters for the Milestones present in the Job_Milestones
			StringBuilder milestoneList = new StringBuilder();
			// Builds one named placeholder per milestone so the names are passed as parameters.
			// For two milestones the text becomes "IN (@Milestone0, @Milestone1)" once the
			// trailing ", " is removed below.
			milestoneList.Append("IN (");
			int milestoneIndex = 0;
			foreach (JobMilestone jobMilestone in jobMilestoneCollection)
			{
				milestoneList.Append("@Milestone");
				milestoneList.Append(milestoneIndex.ToString(CultureInfo.InvariantCulture));
				milestoneList.Append(", ");
				milestoneIndex++;
			}
			// Each loop pass ends with ", ", so the last two characters are cut before the closing
			// parenthesis is added.
			milestoneList = milestoneList.Remove(milestoneList.Length - 2, 2);
			milestoneList.Append(")");
			try
			{
				JobMilestoneCollection dependantMileStoneColl = new JobMilestoneCollection();
				DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				StringBuilder query = new StringBuilder();
				// NOLOCK hints let the read proceed without waiting on locks held by other
				// transactions, at the cost of possibly seeing uncommitted rows.
				query.Append(@"SELECT BPM.MILESTONE, BPM.RELATIVE_TO_MILESTONE, BPM.RELATIVE_TIME, JOB_MILESTONES.JOB_ID, 
						BPM.PROCESS_ID, BPM.VERSION FROM JOB_MILESTONES WITH (NOLOCK), JOB WITH (NOLOCK), BUSINESS_PROCESS_MILESTONES BPM WITH (NOLOCK) 
						WHERE JOB_MILESTONES.JOB_ID = JOB.JOB_ID AND JOB.PROCESS_ID = BPM.PROCESS_ID AND 
						JOB.VERSION = BPM.VERSION AND JOB_MILESTONES.MILESTONE = BPM.MILESTONE 
						AND BPM.RELATIVE_TO_MILESTONE ");
				query.Append(milestoneList);
				// Dependants are looked up both for the job itself and for jobs whose
				// ASSOCIATED_CASE_ID is this job.
				query.Append(@"AND ((JOB.JOB_ID = @JobId) 
						OR (ASSOCIATED_CASE_ID = @JobId))");

				DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query.ToString());
				dbAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
				milestoneIndex = 0;
				foreach (JobMilestone jobMilestone in jobMilestoneCollection)
				{
					// Parameters are added in the same order and with the same index numbers as
					// the placeholders built above, so @Milestone0 gets the first milestone's
					// trimmed name.
					dbAccessor.AddInParameter(dbCommand, "@Milestone" + milestoneIndex.ToString(CultureInfo.InvariantCulture), DbType.String, jobMilestone.Name.Trim());
					milestoneIndex++;
				}
				using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
				{
					while (dbReader.Read())
					{
						JobMilestone dependantMileStone = new JobMilestone();
						dependantMileStone.Name = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
						string relativeToMilestoneName = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						bool isPresent = false;
						// Comparing the relative to milestone name with the name of the Milestone present in 
						//jobMilestoneCollection.
						foreach (JobMilestone jobMilestoneColl in jobMilestoneCollection)
						{
							// Names are matched case-insensitively after trimming; if several
							// milestones match, the last match decides the date copied into
							// ActualDate.
							if (jobMilestoneColl.Name.Trim().ToUpperInvariant() == relativeToMilestoneName.Trim().ToUpperInvariant())
							{
								isPresent = true;
								// ActualDate temporarily holds the referenced milestone's target
								// finish time; it is read back below as the base date for
								// UpdateTargetFinishTime.
								dependantMileStone.ActualDate = jobMilestoneColl.TargetFinishTime;
							}
						}
						dependantMileStone.RelativeTime = Convert.ToInt32(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						dependantMileStone.JobId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
						dependantMileStone.ProcessIdentity = new ProcessIdentity();
						dependantMileStone.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
						dependantMileStone.ProcessIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);

						// Rows whose RELATIVE_TO_MILESTONE matched no name in the supplied
						// collection are read but dropped.
						if (isPresent)
						{
							dependantMileStoneColl.Add(dependantMileStone);
						}
					}
				}
				// Target times are updated only after the reader is closed, once every dependant
				// milestone has been collected.
				foreach (JobMilestone jobMilestoneColl in dependantMileStoneColl)
				{
					DateTime targetFinishDate = jobMilestoneColl.ActualDate.Value;
					UpdateTargetFinishTime(jobMilestoneColl, targetFinishDate);
				}
				return dependantMileStoneColl;
			}
			catch (DbException objDbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, objDbException);
			}
        }

        /// <summary>
        ///  Sets the meta filed details info.
        /// </summary>
        private MetaFieldDetailsCollection SetMetaFieldDetails(WorkQueueDefinitionFieldCollection workQueueDefinitionFields)
        {
            // Pure mapping with no database access; it returns one MetaFieldDetails per field, in
            // the same order as the input.
            MetaFieldDetailsCollection metaFieldDetailsCollection = new MetaFieldDetailsCollection();
            foreach (WorkQueueDefinitionField workQueueDefinitionField in workQueueDefinitionFields)
            {
                MetaFieldDetails metaFieldDetails = new MetaFieldDetails();
                metaFieldDetails.FieldName = workQueueDefinitionField.Name;
                metaFieldDetails.FieldPosition = workQueueDefinitionField.Position;
                // The field type enum is stored as a short in MetaFieldDetails.
                metaFieldDetails.FieldType = (short)workQueueDefinitionField.FieldType;
                metaFieldDetailsCollection.Add(metaFieldDetails);
            }
            return metaFieldDetailsCollection;
        }

        #endregion
    }
    #endregion
}
