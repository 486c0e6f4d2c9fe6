/*
 * Turns job rows read through a DatabaseReader into Job objects by column position, builds the SQL
 * for a job's history against either the archive or the main database, and gathers a job's
 * embedded-process child jobs. InternalReadJobLiveDb walks one ordinal counter through a fixed run
 * of columns and then up to five optional trailing columns chosen by its flags, so any SELECT
 * feeding it must list columns in exactly that order. The two history builders hand back, through
 * ref parameters, a DatabaseAccessor bound to the matching connection string and the SQL text; the
 * caller then binds @JobId and, when needed, @SubJobId. ReadSubJobs returns the child jobs, their
 * identities, and a comma-separated id list that starts with the parent.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using Microsoft.Data.SqlClient;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        #region Fetch Data/Retrieval->Live Sql
        /*
         * 1. Use this method for each and every job record fetching
         * 2. At the most careful while adding or removing columns to/from Job Table
         */
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="all null checks are required")]
        private Job InternalReadJobLiveDb (DatabaseReader databaseReader, bool returnAdvancedJobDetails, bool getProcessData, bool getResourceData, bool getCaseData)
        {
            ArgumentValidator.ValidateForNotNull("databaseReader", databaseReader);

            Job job = new Job();
            // i is the column ordinal and every read post-increments it, so reads follow SELECT
            // order: CreationTime is column 0, StartTime 1, and so on up to RaisedBy at 13. Adding
            // or removing a column in the query shifts every later read.
            Int16 i = 0;
            // Columns read without an IsDBNull check must never be null, because
            // Convert.ToDateTime and the numeric conversions throw InvalidCastException on DBNull.
            job.CreationTime = Convert.ToDateTime(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);
            job.StartTime = Convert.ToDateTime(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);
            job.FinishTime = Convert.ToDateTime(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);
            job.ExpFinishTime = Convert.ToDateTime(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);
            job.Status =(JobStatus)Convert.ToInt16(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);
            job.ProcessVersion = Convert.ToDouble(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);
            // Creator is created here so its Id can be set now; its Name is filled only later,
            // when getResourceData adds the resource-name column.
            job.Creator = new ResourceIdentity();
            // The direct cast requires a binary value in this column; BinaryConverter turns those
            // bytes into the string id used throughout the model.
            job.Creator.Id = BinaryConverter.ConvertByteToString((byte[]) databaseReader.GetColumnValue(i++));
            job.ProcessId = BinaryConverter.ConvertByteToString((byte[]) databaseReader.GetColumnValue(i++));
            job.ProcessName = Convert.ToString(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);
            job.Id = BinaryConverter.ConvertByteToString((byte[]) databaseReader.GetColumnValue(i++));
            job.OriginServerId = BinaryConverter.ConvertByteToString((byte[]) databaseReader.GetColumnValue(i++));
            job.CostOver = Convert.ToInt16(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);
            job.DurationOverrun = Convert.ToInt16(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);
            job.RaisedBy = (JobRaisedBy) Convert.ToInt16(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);

            // IsDBNull(i++) advances the counter whether or not the column is null, so the body
            // reads i - 1 and later columns stay aligned. For example, EXCEPTION_CODE is column
            // 14: the check leaves i at 15 and the body reads 14.
            if (!databaseReader.IsDBNull(i++)) //EXCEPTION_CODE
            {
                job.ExceptionCode = Convert.ToString(databaseReader.GetColumnValue(i - 1), CultureInfo.InvariantCulture);
            }

            if (!databaseReader.IsDBNull(i++)) //OWNER_PROCESS_ID
            {
                job.OwnerProcessId = BinaryConverter.ConvertByteToString((byte[]) databaseReader.GetColumnValue(i - 1));
            }

            if (!databaseReader.IsDBNull(i++)) //WORK_TO
            {
                // JobOwner is set only when WORK_TO has a value; a null column leaves the property
                // as the Job constructor made it.
                job.JobOwner = new ResourceIdentity();
                job.JobOwner.Id = BinaryConverter.ConvertByteToString((byte[]) databaseReader.GetColumnValue(i - 1));
            }

            if (!databaseReader.IsDBNull(i++)) //STATE
            {
                // Trim strips surrounding whitespace, so code comparing State sees no padding.
                job.State = Convert.ToString(databaseReader.GetColumnValue(i - 1), CultureInfo.InvariantCulture).Trim();
            }

            // CASE_ID (column 18) is read with no null check, so it must hold a binary value in
            // every row.
            job.AssociatedCaseJob.CaseId = BinaryConverter.ConvertByteToString((byte[]) databaseReader.GetColumnValue(i++));

            if (!databaseReader.IsDBNull(i++)) //BUDGET
            {
                job.Budget = Convert.ToDecimal(databaseReader.GetColumnValue(i - 1), CultureInfo.InvariantCulture);
            }

            if (!databaseReader.IsDBNull(i++)) //HOLD_TIME
            {
                job.HoldTime = Convert.ToDateTime(databaseReader.GetColumnValue(i - 1), CultureInfo.InvariantCulture);
            }

            if (!databaseReader.IsDBNull(i++)) //ACTIVATION_TIME
            {
                job.ActivationTime = Convert.ToDateTime(databaseReader.GetColumnValue(i - 1), CultureInfo.InvariantCulture);
            }

            if (!databaseReader.IsDBNull(i++)) //REASON_FOR_HOLD
            {
                job.ReasonForHold = Convert.ToString(databaseReader.GetColumnValue(i - 1), CultureInfo.InvariantCulture);
            }

            job.EmbeddedProcessCount = Convert.ToInt16(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);
            job.Priority = Convert.ToInt16(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);
            if (!databaseReader.IsDBNull(i++)) //WORK_QUEUE_DEFINITION_ID
            {
                job.WorkQueueDefinitionId = BinaryConverter.ConvertByteToString((byte[]) databaseReader.GetColumnValue(i - 1));
            }

            job.Spend = Convert.ToDecimal(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);
            job.JobType = (JobType) Convert.ToInt16(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);
            job.RootJobId = BinaryConverter.ConvertByteToString((byte[]) databaseReader.GetColumnValue(i++));
            job.CategoryId = BinaryConverter.ConvertByteToString((byte[]) databaseReader.GetColumnValue(i++));
            job.ExpectedCost = Convert.ToDecimal(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);
            job.ExpectedDurationInSeconds = Convert.ToInt32(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);

            if (!databaseReader.IsDBNull(i++)) //SKIN_ID
            {
                job.SkinId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(i - 1));
            }

            job.LastModifiedTime = Convert.ToDateTime(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);
            job.SlaStatus2Date = Convert.ToDateTime(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);
            job.SlaStatus3Date = Convert.ToDateTime(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);
            job.SlaStatus4Date = Convert.ToDateTime(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);
            job.SlaStatus5Date = Convert.ToDateTime(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);

            job.Score = Convert.ToInt32(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);

            if (!databaseReader.IsDBNull(i++)) //CUSTOM_DATA
            {
                job.CustomData = Convert.ToString(databaseReader.GetColumnValue(i - 1), CultureInfo.InvariantCulture);
            }
            if (!databaseReader.IsDBNull(i++)) //JOB_SOURCE
            {
                job.JobSource = Convert.ToString(databaseReader.GetColumnValue(i - 1), CultureInfo.InvariantCulture);
            }

            if (!databaseReader.IsDBNull(i++)) // LANGUAGE
            {
                job.Language = Convert.ToString(databaseReader.GetColumnValue(i - 1), CultureInfo.InvariantCulture);
            }

            if (!databaseReader.IsDBNull(i++)) // CAPTURE_ENABLED
            {
                job.CaptureEnabled = Convert.ToBoolean(databaseReader.GetColumnValue(i - 1), CultureInfo.InvariantCulture);
            }

            // TEST_DEBUG_MODE is the one nullable column with an explicit fallback: a null column
            // sets TestDebugMode.NONE instead of leaving the default.
            if (!databaseReader.IsDBNull(i++)) // TEST_DEBUG_MODE
            {
                job.TestDebugMode = (TestDebugMode)Convert.ToInt16(databaseReader.GetColumnValue(i - 1), CultureInfo.InvariantCulture);
            }
            else
            {
                job.TestDebugMode = TestDebugMode.NONE;
            }

            job.MachineId = Convert.ToInt16(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);

            if (!databaseReader.IsDBNull(i++)) //DOCUMENT_SET_RULES
            {
                job.DocumentSetRulesJson = Convert.ToString(databaseReader.GetColumnValue(i - 1), CultureInfo.InvariantCulture);
            }

            // The fixed columns end at DOCUMENT_SET_RULES (column 45). The trailing blocks take
            // ordinals only when their flag is set, in the order resource name, the two process
            // columns, case reference, work queue name. With every flag set they are columns 46
            // through 50. With only getProcessData set, OWNER_PROCESS_TYPE is 46 and STATE_PERCENT
            // is 47. A flag that is false means its columns must be left out of the query too.
            if (getResourceData)
            {
                // There is no IsDBNull check here, and Convert.ToString turns DBNull into an empty
                // string, so a missing name becomes "" rather than null.
                job.ResourceName = Convert.ToString(databaseReader.GetColumnValue(i++), CultureInfo.InvariantCulture);
                // Creator.Name is copied from ResourceName, so both hold the same text.
                job.Creator.Name = job.ResourceName;
            }

            if (getProcessData)
            {
                if (!databaseReader.IsDBNull(i++)) //OWNER_PROCESS_TYPE
                {
                    job.ProcessType = (ProcessType) Convert.ToInt16(databaseReader.GetColumnValue(i - 1), CultureInfo.InvariantCulture);
                }

                if (!databaseReader.IsDBNull(i++)) // STATE_PERCENT
                {
                    job.StatePercent = Convert.ToInt16(databaseReader.GetColumnValue(i - 1), CultureInfo.InvariantCulture);
                    // JobPercent mirrors StatePercent; both stay unset when STATE_PERCENT is null.
                    job.JobPercent = job.StatePercent;
                }
            }

            if (getCaseData)
            {
                if (!databaseReader.IsDBNull(i++))
                {
                    // CaseReference is filled only when getCaseData added its column and the value
                    // is not null.
                    job.AssociatedCaseJob.CaseReference = Convert.ToString(databaseReader.GetColumnValue(i - 1), CultureInfo.InvariantCulture);
                }
            }

            if (returnAdvancedJobDetails)
            {
                if (!databaseReader.IsDBNull(i++))
                {
                    // WorkQueueDefinitionName comes from the last optional column, present only
                    // when returnAdvancedJobDetails is true.
                    job.WorkQueueDefinitionName = Convert.ToString(databaseReader.GetColumnValue(i - 1), CultureInfo.InvariantCulture);
                }
            }

            return job;
        }
        #endregion Fetch Data/Retrieval->Live Sql


        #region Fetch Data/Retrieval->Archived
        /// <summary>
        /// Builds history SQL against the archive connection. Resource and machine names come
        /// straight from FINISHED_JOB_HISTORY columns, with no joins to lookup tables. The accessor
        /// and the SQL text go back to the caller through the ref parameters.
        /// </summary>
        private void GetJobHistorySqlForArchiveDB (JobIdentity jobIdentity, JobHistoryFilter jobHistoryFilter, bool useSubJobId,
             ref DatabaseAccessor databaseAccessor, ref string sql)
        {
            databaseAccessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);

            // Column order matters to whoever reads the results. When ReturnSkin is set, SKIN_ID
            // goes after JOB_ID, which pushes SET_TIME_MILLISECS and TARGET_PROCESS_ID one ordinal
            // later.
            sql = @"SELECT DISTINCT FINISHED_JOB_HISTORY.NODE_NAME,FINISHED_JOB_HISTORY.RESOURCE_NAME,FINISHED_JOB_HISTORY.MACHINE_NAME,
                                    FINISHED_JOB_HISTORY.SET_TIME,FINISHED_JOB_HISTORY.PROCESS_NAME,FINISHED_JOB_HISTORY.VERSION,
                                    FINISHED_JOB_HISTORY.PERFORMED,FINISHED_JOB_HISTORY.COST,FINISHED_JOB_HISTORY.TIME_SPENT_IN_SECONDS,
                                    FINISHED_JOB_HISTORY.WORKING_TIME_SPENT_IN_SECONDS,FINISHED_JOB_HISTORY.NODE_ID,
                                    FINISHED_JOB_HISTORY.NODE_ID_AFTER_DECISION,FINISHED_JOB_HISTORY.PROCESS_ID,FINISHED_JOB_HISTORY.SUB_JOB_ID,
                                    FINISHED_JOB_HISTORY.STARTED_SUB_JOB_ID,FINISHED_JOB_HISTORY.EMBEDDED_PROCESS_COUNT,FINISHED_JOB_HISTORY.RESOURCE_ID, 
                                    FINISHED_JOB_HISTORY.ACTIVITY_TYPE, FINISHED_JOB_HISTORY.DESIGN_TIME_TYPE, FINISHED_JOB_HISTORY.DUE_DATE,
                                    FINISHED_JOB_HISTORY.MACHINE_ID, FINISHED_JOB_HISTORY.AUTOMATIC, FINISHED_JOB_HISTORY.COMPLETED_BY_DA , FINISHED_JOB_HISTORY.TIME_PENDING_IN_SECS, FINISHED_JOB_HISTORY.JOB_ID ";

            // The select and join steps both test ReturnSkin, so SKIN_ID is only selected when
            // FINISHED_JOB is joined.
            if (jobHistoryFilter.ReturnSkin)
            {
                sql += ", FINISHED_JOB.SKIN_ID";
            }

            sql += ", FINISHED_JOB_HISTORY.SET_TIME_MILLISECS, FINISHED_JOB_HISTORY.TARGET_PROCESS_ID FROM FINISHED_JOB_HISTORY WITH (NOLOCK)";

            if (jobHistoryFilter.ReturnSkin)
            {
                sql += " INNER JOIN FINISHED_JOB ON FINISHED_JOB.JOB_ID = FINISHED_JOB_HISTORY.JOB_ID";
            }

            sql += " WHERE ";
            // With AssociatedJobs, @JobId is treated as a case id, and history is taken from every
            // finished job whose ASSOCIATED_CASE_ID equals it.
            if (jobHistoryFilter.AssociatedJobs)
            {
                sql += "FINISHED_JOB_HISTORY.JOB_ID IN (SELECT JOB_ID FROM FINISHED_JOB WHERE ASSOCIATED_CASE_ID =@JobId) ";
            }
            else
            {
                // When FINISHED_JOB is joined, the filter uses its JOB_ID. The inner join makes
                // that equal to FINISHED_JOB_HISTORY.JOB_ID, so the same rows match.
                if (jobHistoryFilter.ReturnSkin)
                {
                    sql += "FINISHED_JOB.JOB_ID=@JobId ";
                }
                else
                {
                    sql += "FINISHED_JOB_HISTORY.JOB_ID=@JobId ";
                }
            }
            // An ActivityType of -1 skips activity filtering. Any other value is cast to
            // ActivityType, and the generator's fragment, qualified with this table name, is
            // appended after the job condition.
            if (jobHistoryFilter.ActivityType != -1)
            {
                ActivitySqlGenerator activitySqlGenerator=new ActivitySqlGenerator();
                sql += activitySqlGenerator.GetCommaSeparatedActivityTypeFilter((ActivityType) jobHistoryFilter.ActivityType, "FINISHED_JOB_HISTORY");
            }

            // When useSubJobId is set, a null or empty SubJobId matches rows whose SUB_JOB_ID IS
            // NULL, so no @SubJobId parameter is needed. Otherwise the caller must bind @SubJobId.
            if (useSubJobId)
            {
                if (string.IsNullOrEmpty(jobIdentity.SubJobId))
                {
                    sql += " AND FINISHED_JOB_HISTORY.SUB_JOB_ID IS NULL";
                }
                else
                {
                    sql += " AND FINISHED_JOB_HISTORY.SUB_JOB_ID=@SubJobId";
                }
            }
        }

        /// <summary>
        /// Live-database counterpart of the archive builder, using MainDBConnectionString and
        /// JOB_HISTORY. Resource and machine names come from left outer joins, so a history row
        /// with no matching resource or machine still returns, just with null names.
        /// </summary>
        private void GetJobHistorySqlForLiveDB(JobIdentity jobIdentity, JobHistoryFilter jobHistoryFilter, bool useSubJobId,
                                               ref DatabaseAccessor databaseAccessor, ref string sql)
        {
            databaseAccessor=new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

            sql =  @"SELECT DISTINCT JOB_HISTORY.NODE_NAME,AW_RESOURCE.RESOURCE_NAME,MACHINE_NAMES.MACHINE_NAME,
                                    JOB_HISTORY.SET_TIME,JOB_HISTORY.PROCESS_NAME,JOB_HISTORY.VERSION,JOB_HISTORY.PERFORMED,
                                    JOB_HISTORY.COST,JOB_HISTORY.TIME_SPENT_IN_SECONDS,JOB_HISTORY.WORKING_TIME_SPENT_IN_SECONDS,
                                    JOB_HISTORY.NODE_ID,JOB_HISTORY.NODE_ID_AFTER_DECISION,JOB_HISTORY.PROCESS_ID,
                                    JOB_HISTORY.SUB_JOB_ID,JOB_HISTORY.STARTED_SUB_JOB_ID,JOB_HISTORY.EMBEDDED_PROCESS_COUNT,
                                    JOB_HISTORY.RESOURCE_ID, JOB_HISTORY.ACTIVITY_TYPE,JOB_HISTORY.DESIGN_TIME_TYPE, JOB_HISTORY.DUE_DATE, 
                                    JOB_HISTORY.MACHINE_ID, JOB_HISTORY.AUTOMATIC, JOB_HISTORY.COMPLETED_BY_DA, JOB_HISTORY.TIME_PENDING_IN_SECS, JOB_HISTORY.JOB_ID ";

            if (jobHistoryFilter.ReturnSkin)
            {
                sql += ", JOB.SKIN_ID";
            }

            // Both left outer joins come before the optional inner join with JOB, and they share
            // the one FROM clause that the later WHERE text extends.
            sql += @", JOB_HISTORY.SET_TIME_MILLISECS, JOB_HISTORY.TARGET_PROCESS_ID FROM JOB_HISTORY WITH (NOLOCK) LEFT OUTER JOIN AW_RESOURCE WITH (NOLOCK) ON JOB_HISTORY.RESOURCE_ID=AW_RESOURCE.RESOURCE_ID 
                                    LEFT OUTER JOIN MACHINE_NAMES WITH (NOLOCK) ON JOB_HISTORY.MACHINE_ID=MACHINE_NAMES.MACHINE_ID";

            if (jobHistoryFilter.ReturnSkin)
            {
                // The inner join drops any history row that has no JOB row, so ReturnSkin can
                // narrow the result as well as add a column.
                sql += " INNER JOIN JOB ON JOB.JOB_ID = JOB_HISTORY.JOB_ID";
            }


            sql += " WHERE ";
            if (jobHistoryFilter.AssociatedJobs)
            {
                sql += "JOB_HISTORY.JOB_ID IN (SELECT JOB_ID FROM JOB WHERE ASSOCIATED_CASE_ID =@JobId) ";
            }
            else
            {
                // Unlike the archive builder, the live query always filters on JOB_HISTORY.JOB_ID,
                // whether or not JOB is joined.
                sql += "JOB_HISTORY.JOB_ID=@JobId ";
            }
            if (jobHistoryFilter.ActivityType != -1)
            {
                ActivitySqlGenerator activitySqlGenerator = new ActivitySqlGenerator();
                sql += activitySqlGenerator.GetCommaSeparatedActivityTypeFilter((ActivityType)jobHistoryFilter.ActivityType, "JOB_HISTORY");
            }

            if (useSubJobId)
            {
                if (string.IsNullOrEmpty(jobIdentity.SubJobId))
                {
                    sql += " AND JOB_HISTORY.SUB_JOB_ID IS NULL";
                }
                else
                {
                    sql += " AND JOB_HISTORY.SUB_JOB_ID=@SubJobId";
                }
            }
        }

        /// <summary>
        /// Returns the child jobs of the given job. Through the out parameters it also returns
        /// their identities and an id list that begins with the parent id.
        /// </summary>
        private JobCollection ReadSubJobs(JobIdentity jobIdentity, out string commaSeparatedJobs, out JobIdentityCollection subJobIdentityCollection)
        {
            //Find all SubJobs
            //      Get Identity of all SubJobs
            //      Get Comma separated JobIds

            JobProperties searchProperties = new JobProperties();
            // The search pairs the parent's Id with JobType.ChildOfEmbeddedProcess and passes it
            // to ReadJobAndServerName.
            searchProperties.JobIdentity = new JobIdentity();
            searchProperties.JobIdentity.Id = jobIdentity.Id;
            searchProperties.JobType = JobType.ChildOfEmbeddedProcess;
            JobCollection subJobCollection = ReadJobAndServerName(searchProperties, true);

            // The list starts with the parent's id, so it is never empty. With no children it
            // holds only the parent. With children B and C it becomes "A,B,C", each id formatted
            // by StringHelper.FormatGuid.
            commaSeparatedJobs = StringHelper.FormatGuid(jobIdentity.Id);
            subJobIdentityCollection = new JobIdentityCollection();
            foreach (Job subJob in subJobCollection)
            {
                JobIdentity subJobIdentity = new JobIdentity();
                subJobIdentity.Id = subJob.Id;
                // Each identity carries EmbeddedProcessCount next to Id, so callers can tell apart
                // nested embedded processes of the same job.
                subJobIdentity.EmbeddedProcessCount = subJob.EmbeddedProcessCount;
                subJobIdentityCollection.Add(subJobIdentity);
                commaSeparatedJobs += "," + StringHelper.FormatGuid(subJob.Id);
            }
            // The full child Job objects are returned too, so callers get the same rows as jobs,
            // as identities and as an id list without a second query.
            return subJobCollection;
        }
        #endregion Fetch Data/Retrieval->Archived

    }
}
