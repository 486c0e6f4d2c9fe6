/*
 * Reads job data from SQL Server through DatabaseAccessor: events and notes for a job and its
 * related jobs, job lists and summaries built by a generator and binder pair, and exception
 * summaries for live jobs in the main database and finished jobs in the archive database. The
 * event and note queries build an IN list from the root job id plus ids joined by
 * GetJobIdCollectionStringforSql, then map each row by column position into model objects. Each
 * method makes its own DatabaseAccessor, so the methods share no connection state. The
 * reader-based methods turn any DbException into a system exception with ErrorDatabaseOperation.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Globalization;
using System.Data;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Repository.SqlCommon.SqlBinders;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using Agility.Common.Validation;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        /// <summary>
        /// Returns the events raised for the given job and any sub-jobs as one collection, sorted
        /// by RAISED_DATETIME ascending so events of different jobs interleave in time order.
        /// </summary>
        private JobEventCollection GetJobEvents(JobIdentity jobIdentity, JobIdentityCollection subJobIdentityCollection)
        {
            // Validation runs before any SQL is built, so a null identity or an empty id fails
            // here. A null or empty sub-job collection is allowed and adds nothing to the list.
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobIdentity id", jobIdentity.Id);

            JobEventCollection jobEventsCollection = new JobEventCollection();
            string jobIds = string.Empty;
            jobIds = StringHelper.FormatGuid(jobIdentity.Id);
            // The helper returns an empty string for a null or empty collection, so the comma is
            // added only when there is at least one sub-job. For example, root id A and sub-jobs B
            // and C give the formatted list "A,B,C".
            if (!string.IsNullOrEmpty(GetJobIdCollectionStringforSql(subJobIdentityCollection)))
            {
                jobIds = jobIds + "," + GetJobIdCollectionStringforSql(subJobIdentityCollection);
            }
            string sqlGetJobEventsByIdString = @"SELECT
                                  UNIQUE_ID
                                  , JOB_ID
                                  ,	EVENT
                                  , SOURCE
                                  , RAISED_DATETIME 
                               FROM JOB_EVENT 
                               WHERE JOB_ID IN ({0}) ORDER BY RAISED_DATETIME";
            // The id list is placed straight into the IN ( ) clause as text, so each entry must
            // already be in the form StringHelper.FormatGuid produces. No command parameters are
            // used in this query.
            sqlGetJobEventsByIdString = string.Format(
                CultureInfo.InvariantCulture, sqlGetJobEventsByIdString, jobIds);

            try
            {
                //Create the DatabaseAccessor object
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlGetJobEventsByIdString);
                // The using block disposes the reader even when mapping a row throws. A
                // DbException still reaches the catch below.
                using (DatabaseReader datareader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (datareader.Read())
                    {
                        JobEvent jobEvent = new JobEvent();
                        // Column indexes follow the SELECT order (0 UNIQUE_ID to 4
                        // RAISED_DATETIME). Reordering the SELECT list would require changing
                        // these indexes too. The binary id columns are cast to byte[] and turned
                        // into strings by BinaryConverter.
                        jobEvent.UniqueId = BinaryConverter.ConvertByteToString((byte[])datareader.GetColumnValue(0));
                        jobEvent.JobIdentity = new JobIdentity();
                        jobEvent.JobIdentity.Id = BinaryConverter.ConvertByteToString((byte[])datareader.GetColumnValue(1));
                        jobEvent.Event = Convert.ToString(datareader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        jobEvent.Source = Convert.ToString(datareader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        jobEvent.RaisedDateTime = Convert.ToDateTime(datareader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        jobEventsCollection.Add(jobEvent);
                    }
                }
            }
            catch (DbException dbException)
            {
                // The database failure is wrapped, not passed through, so callers see one error
                // code for every query failure in this class.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorDatabaseOperation, dbException);
            }

            return jobEventsCollection;
        }

        /// <summary>
        /// Returns notes for the job, its sub-jobs and its case-fragment jobs in one list, newest
        /// CREATION_DATE first. The filter narrows the list by resource and note type.
        /// </summary>
        private JobNoteCollection ReadLiveNotes(
            JobIdentity jobIdentity,
            JobIdentityCollection subJobIdentityCollection,
            JobNoteFilter filter,
            JobIdentityCollection caseFragmentJobIdCollection)
        {
            JobNoteCollection jobNotesCollection = new JobNoteCollection();
            DatabaseAccessor dbAccessor = new DatabaseAccessor(
                MainDBConnectionString, DatabaseType.SqlServer);

            #region Prepare JOB_NOTE filter info

            // The clause for the filter, qualified with the JOB_NOTE table name, is placed at {1},
            // directly after the IN ( ) condition, and is used as returned.
            string jobNoteWhereClause = SqlGenerators.JobNoteSqlGenerator.GetJobNoteWhereClause(
                filter, "JOB_NOTE");

            #endregion

            string jobIds = string.Empty;
            jobIds = StringHelper.FormatGuid(jobIdentity.Id);
            if (!string.IsNullOrEmpty(GetJobIdCollectionStringforSql(subJobIdentityCollection)))
            {
                jobIds = jobIds + "," + GetJobIdCollectionStringforSql(subJobIdentityCollection);
            }
            // Case-fragment ids are appended after the sub-job ids in the same way. A null or
            // empty collection leaves the list unchanged.
            if (!string.IsNullOrEmpty(GetJobIdCollectionStringforSql(caseFragmentJobIdCollection)))
            {
                jobIds = jobIds + "," + GetJobIdCollectionStringforSql(caseFragmentJobIdCollection);
            }

            // Both joins are LEFT OUTER, so a note still comes back when its note type or resource
            // row is absent. In that case the joined name columns are null.
            string sqlGetJobNotesByJobIdString = @"SELECT 
                                  JOB_NOTE.RESOURCE_ID,
				      AW_RESOURCE.RESOURCE_NAME,
                                  JOB_NOTE.CREATION_DATE,
                                  JOB_NOTE.JOB_ID,
				      JOB_NOTE.NOTE_TYPE_ID,
                                  NOTE_TYPE.NOTE_TYPE_DES,
                                  JOB_NOTE.JOB_NOTE,
                                  JOB_NOTE.CREATION_DATE_MILLISECS
			          FROM JOB_NOTE 
                                   LEFT OUTER JOIN NOTE_TYPE 
                                         ON JOB_NOTE.NOTE_TYPE_ID = NOTE_TYPE.NOTE_TYPE_ID 
                                   LEFT OUTER JOIN AW_RESOURCE 
				            ON JOB_NOTE.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID 
                              WHERE JOB_ID IN ({0}) {1} ORDER BY CREATION_DATE DESC";
            sqlGetJobNotesByJobIdString = string.Format(
                CultureInfo.InvariantCulture, sqlGetJobNotesByJobIdString, jobIds, jobNoteWhereClause);

            try
            {
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlGetJobNotesByJobIdString);
                // @ResourceID and @NoteTypeID are not in the fixed SQL text, so they bind to
                // placeholders that come from jobNoteWhereClause. They are added only under the
                // same filter conditions, so the parameter set must stay in step with what the
                // generator emits.
                if (filter.ResourceFilter == ResourceFilterType.IncludeResource || filter.ResourceFilter == ResourceFilterType.ExcludeResource)
                {
                    dbAccessor.AddInParameter(dbCommand, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(filter.ResourceId));
                }

                if (filter.UseNoteType)
                {
                    dbAccessor.AddInParameter(dbCommand, "@NoteTypeID", DbType.Binary, BinaryConverter.ConvertStringToByte(filter.NoteTypeId));
                }

                // Rows are read in the DESC order that the SQL sets, so the collection keeps
                // newest-first order.
                using (DatabaseReader datareader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (datareader.Read())
                    {
                        JobNote jobNote = new JobNote();
                        jobNote.ResourceId =BinaryConverter.ConvertByteToString((byte[])datareader.GetColumnValue(0));
                        // This method converts with CurrentCulture, while the other readers in the
                        // class use InvariantCulture. The text fields are trimmed of padding.
                        jobNote.ResourceName = Convert.ToString(datareader.GetColumnValue(1), CultureInfo.CurrentCulture).Trim();
                        jobNote.CreationDate = Convert.ToDateTime(datareader.GetColumnValue(2), CultureInfo.CurrentCulture);
                        jobNote.JobId =BinaryConverter.ConvertByteToString((byte[])datareader.GetColumnValue(3));
                        jobNote.NoteTypeId =BinaryConverter.ConvertByteToString((byte[])datareader.GetColumnValue(4));
                        jobNote.NoteTypeDes = Convert.ToString(datareader.GetColumnValue(5), CultureInfo.CurrentCulture).Trim();
                        jobNote.JobNoteText = Convert.ToString(datareader.GetColumnValue(6), CultureInfo.CurrentCulture).Trim();
                        // The millisecond column is narrowed to Int16. Values from 0 to 999 fit,
                        // but anything outside -32768..32767 makes Convert.ToInt16 throw an
                        // OverflowException.
                        jobNote.CreationDateInMilliseconds = Convert.ToInt16(datareader.GetColumnValue(7), CultureInfo.CurrentCulture);

                        jobNotesCollection.Add(jobNote);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorDatabaseOperation, dbException);
            }

            return jobNotesCollection;
        }

        /// <summary>
        /// Joins the ids of a job collection into the comma-separated text used inside SQL IN
        /// lists. A null or empty collection gives an empty string, and callers test for that
        /// before adding a separating comma.
        /// </summary>
        private string GetJobIdCollectionStringforSql(JobIdentityCollection jobIdentityCollection)
        {
            string jobIdCollectionString = string.Empty;
            if (jobIdentityCollection != null && jobIdentityCollection.Count > 0)
            {

                // Each id passes through StringHelper.FormatGuid before the join. Two identities X
                // and Y give "fX,fY", where fX and fY are the formatted forms.
                jobIdCollectionString = string.Join(",", jobIdentityCollection.Select(x => StringHelper.FormatGuid(x.Id)));
            }

            return jobIdCollectionString;
        }

        /// <summary>
        /// Returns the jobs matching the filter for the resource. It picks the database, lets
        /// JobSqlGenerator build the SQL and its parameters, and lets JobSqlBinder run the SQL and
        /// map the rows.
        /// </summary>
        private JobList InternalGetJobsUsingCriteria(ResourceIdentity resource, JobFilter jobFilter)
        {
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(
    MainDBConnectionString, DatabaseType.SqlServer);
            // The main database is the default. The archive connection replaces it only when the
            // filter asks for DatabaseConnectionType.Archive.
            if (jobFilter.DatabaseConnectionType == DatabaseConnectionType.Archive)
            {
                databaseAccessor = new DatabaseAccessor(
                    ArchiveDBConnectionString, DatabaseType.SqlServer);
            }
            // This writes to the caller's filter object, so IsOracle stays false on that filter
            // after the call returns.
            jobFilter.IsOracle = false;
            // No summary generator is given, unlike InternalGetJobsSummary, so this generator
            // builds a plain job list query.
            JobSqlGenerator jobSqlGenerator = new JobSqlGenerator(databaseAccessor, null);
            
            JobSqlBinder jobSqlBinder = new JobSqlBinder(databaseAccessor);

            DatabaseParameterInfoCollection preparedStatementParameters = new DatabaseParameterInfoCollection();

            // The generator fills preparedStatementParameters by ref while it writes the SQL. The
            // same collection must then go to the binder so that the placeholders in sqlStatement
            // get their values.
            string sqlStatement = jobSqlGenerator.GenerateGetJobsSql(resource, jobFilter, ref preparedStatementParameters);
                      
            JobList jobList = jobSqlBinder.ReadJobs(sqlStatement, resource, jobFilter, ref preparedStatementParameters);
            return jobList;
        }
        /// <summary>
        /// Builds the same job query as InternalGetJobsUsingCriteria, shaped by the given summary
        /// generator, and returns aggregated rows through JobsSummarySqlBinder.
        /// </summary>
        private JobsSummaryCollection InternalGetJobsSummary(ResourceIdentity resource, JobFilter jobFilter, 
            JobsSummarySqlGenerator jobsSummarySqlGenerator)
        {
            #region Prepare Database objects

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(
    MainDBConnectionString, DatabaseType.SqlServer);
            // The database is chosen as in InternalGetJobsUsingCriteria: main by default, archive
            // when the filter says so.
            if (jobFilter.DatabaseConnectionType == DatabaseConnectionType.Archive)
            {
                databaseAccessor = new DatabaseAccessor(
                    ArchiveDBConnectionString, DatabaseType.SqlServer);
            }
            JobSqlGenerator jobSqlGenerator = new JobSqlGenerator(databaseAccessor, jobsSummarySqlGenerator);
            // processEmpty is true only for a count aggregate grouped by job process name. Any
            // other aggregate type or grouping field gives false.
            bool processEmpty = (jobsSummarySqlGenerator.JobAggregateType == AggregateType.CountAggregate && jobsSummarySqlGenerator.JobGroupByStandardField == JobStandardField.JobProcessNameField) ? true : false;
            // The binder gets the additional group-by flag and processEmpty, so it can map rows to
            // the column layout the generator produced.
            JobsSummarySqlBinder jobsSummarySqlBinder = new JobsSummarySqlBinder(databaseAccessor, 
                jobsSummarySqlGenerator.UseAdditionalGroupByStandardField, processEmpty);
            #endregion

            DatabaseParameterInfoCollection preparedStatementParameters = new DatabaseParameterInfoCollection();

            string sqlStatement = jobSqlGenerator.GenerateGetJobsSql(resource, jobFilter, ref preparedStatementParameters);
            // The parameter collection filled by the generator is passed on, so the binder's
            // command binds the same placeholders the SQL contains.
            return jobsSummarySqlBinder.RunSqlAndBindData(sqlStatement, ref preparedStatementParameters);
        }

        #region GetExceptionsForLiveJobs() Private Method

        /// <summary>
        /// Retrieves the live jobs in exception status for the specified process id for the given timerange
        /// If process id is null, retrieves the live jobs in exception status for all the 
        /// processes for the given timerange
        /// </summary>
        /// <param name="jobExceptionFilter">Specifies the filtercriteria for retrieving the job exception summary</param>
        /// <returns>Live jobs in exception status for the specified criteria </returns>
        private JobExceptionSummaryCollection GetExceptionsForLiveJobs(JobExceptionFilter jobExceptionFilter)
        {
            JobExceptionSummaryCollection jobExceptionSummaryCollection = new JobExceptionSummaryCollection();

            #region Prepare the select statement

            // The process filter applies only when a process is given and its id is non-empty. A
            // process object with an empty id is treated as no filter.
            bool isProcessIdNotNull = ((jobExceptionFilter.Process != null) && (!string.IsNullOrEmpty(jobExceptionFilter.Process.Id)));
            bool isStartTimeNotNull = jobExceptionFilter.StartDateTime.HasValue;
            bool isEndTimeNotNull = jobExceptionFilter.EndDateTime.HasValue;

            StringBuilder strSelectStatement = new StringBuilder();

            try
            {

                #region Initialize Database object

                DatabaseAccessor databaseAccessor = new DatabaseAccessor
                    (MainDBConnectionString, DatabaseType.SqlServer);

                #endregion Initialize Database object

                // BP1 resolves the job's process and BP2 its owner process. Each is pinned by a
                // correlated subquery to the highest VERSION of that process id, so one name row
                // joins per process. Jobs without an owner process id are excluded.
                strSelectStatement.Append(@"SELECT JOB.JOB_ID , JOB.START_TIME ,JOB.FINISH_TIME ,JOB.JOB_STATUS ,
                                              JOB.RAISED_BY ,JOB.EXCEPTION_CODE , JOB.OWNER_PROCESS_ID , JOB.PROCESS_ID ,
                                              AW_RESOURCE.RESOURCE_NAME ,BP1.PROCESS_NAME ,BP2.PROCESS_NAME ,KNOWN_SERVERS.SERVER_NAME
                                       FROM JOB, BUSINESS_PROCESS BP1,BUSINESS_PROCESS BP2,AW_RESOURCE, KNOWN_SERVERS WITH (NOLOCK)
                                       WHERE  JOB.PROCESS_ID = BP1.PROCESS_ID
                                              AND BP1.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE 
        			                      BUSINESS_PROCESS.PROCESS_ID = JOB.PROCESS_ID)
        		                              AND JOB.OWNER_PROCESS_ID = BP2.PROCESS_ID 
        		                              AND BP2.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE 
        			                      BUSINESS_PROCESS.PROCESS_ID = JOB.OWNER_PROCESS_ID) 
        		                              AND JOB.CREATOR = AW_RESOURCE.RESOURCE_ID 
        		                              AND JOB.ORIGIN_SERVER_ID = KNOWN_SERVERS.SERVER_ID 
        		                              AND JOB.OWNER_PROCESS_ID IS NOT NULL");

                // A single " AND " joins the base WHERE to the optional filters, and each later
                // filter adds its own " AND ". For example, end time plus process gives "... AND
                // JOB.START_TIME <= @EndDateTime AND  JOB.OWNER_PROCESS_ID = <id>".
                if (isProcessIdNotNull || isStartTimeNotNull || isEndTimeNotNull)
                {
                    strSelectStatement.Append(" AND ");
                }
                if (isStartTimeNotNull)
                {
                    strSelectStatement.Append("JOB.START_TIME >= @StartDateTime");
                }

                if (isEndTimeNotNull)
                {
                    if (isStartTimeNotNull)
                    {
                        strSelectStatement.Append(" AND ");
                    }
                    // Both the start and end bounds compare JOB.START_TIME, so the range selects
                    // jobs by when they started. Both bounds are inclusive.
                    strSelectStatement.Append("JOB.START_TIME <= @EndDateTime");
                }
                if (isProcessIdNotNull)
                {
                    if ((isStartTimeNotNull) || (isEndTimeNotNull))
                    {
                        strSelectStatement.Append(" AND ");
                    }
                    // The owner process id is written into the SQL text as a literal formatted by
                    // databaseAccessor.FormatGuid. Only the two dates go in as command parameters.
                    strSelectStatement.Append(string.Concat(" JOB.OWNER_PROCESS_ID = ", databaseAccessor.FormatGuid(jobExceptionFilter.Process.Id)));
                }
                DatabaseCommand selectCommand = databaseAccessor.GetSqlStringCommand(strSelectStatement.ToString());
                // Parameters are added under the same flags that added their placeholders, so each
                // @name in the text gets exactly one value.
                if (isStartTimeNotNull)
                {
                    databaseAccessor.AddInParameter(selectCommand, "@StartDateTime", DbType.DateTime, jobExceptionFilter.StartDateTime.Value);
                }
                if (isEndTimeNotNull)
                {
                    databaseAccessor.AddInParameter(selectCommand, "@EndDateTime", DbType.DateTime, jobExceptionFilter.EndDateTime.Value);
                }

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(selectCommand))
                {

                    #region Read Job Data From DataBase

                    while (reader.Read())
                    {

                        #region Prepare Job

                        JobExceptionSummary jobExceptionSummary = new JobExceptionSummary();
                        jobExceptionSummary.JobIdentity = new JobIdentity();
                        // Indexes follow the SELECT list: 0 to 7 are JOB columns, 8 is the
                        // resource name, 9 is BP1's name, 10 is BP2's name and 11 is the server
                        // name.
                        jobExceptionSummary.JobIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        jobExceptionSummary.StartTime = Convert.ToDateTime(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        jobExceptionSummary.FinishTime = Convert.ToDateTime(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // The stored status is read as Int16 and cast to JobStatus. The RAISED_BY
                        // column at index 4 fills ExceptionMap.
                        jobExceptionSummary.Status = (JobStatus)Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        jobExceptionSummary.ExceptionMap = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        if (!reader.IsDBNull(5))
                        {
                            jobExceptionSummary.ExceptionCode = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        }
                        // Here the owner process gets both its id and its name, with the name
                        // taken from column 10, the BP2 owner process name.
                        if (!reader.IsDBNull(6))
                        {
                            jobExceptionSummary.OwnerProcess = new ProcessIdentity();
                            jobExceptionSummary.OwnerProcess.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));
                            jobExceptionSummary.OwnerProcess.Name = Convert.ToString(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        }
                        // Process is always created because PROCESS_ID is read without a null
                        // check. Its name is set below only when column 9 is not null.
                        jobExceptionSummary.Process = new ProcessIdentity();
                        jobExceptionSummary.Process.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(7));
                        if (!reader.IsDBNull(8))
                        {
                            jobExceptionSummary.JobCreator = new ResourceIdentity();
                            jobExceptionSummary.JobCreator.Name = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
                        }
                        if (!reader.IsDBNull(9))
                        {
                            jobExceptionSummary.Process.Name = Convert.ToString(reader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
                        }
                        // An owner process name without an owner id still produces an empty
                        // ProcessIdentity, so OwnerProcess is non-null whenever column 10 has a
                        // value.
                        if ((!reader.IsDBNull(10)) && (jobExceptionSummary.OwnerProcess == null))
                        {
                            jobExceptionSummary.OwnerProcess = new ProcessIdentity();
                        }

                        // ServerIdentity stays null when the joined server name is null. Callers
                        // must check it before reading Name.
                        if (!reader.IsDBNull(11))
                        {
                            jobExceptionSummary.ServerIdentity = new ServerIdentity();
                            jobExceptionSummary.ServerIdentity.Name = Convert.ToString(reader.GetColumnValue(11), CultureInfo.InvariantCulture).Trim();
                        }

                        #endregion Prepare Job

                        jobExceptionSummaryCollection.Add(jobExceptionSummary);
                    }

                    #endregion Read Job Data From DataBase

                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorDatabaseOperation, dbException);
            }

            #endregion Prepare the select statement

            return jobExceptionSummaryCollection;
        }
        #endregion GetExceptionsForLiveJobs() Private Method

        #region GetExceptionsForFinishedJobs() Private Method

        /// <summary>
        /// Retrieves the finished jobs in exception status for the specified process id for the given timerange
        /// If process id is null, retrieves the finished jobs in exception status for all the 
        /// processes for the given timerange
        /// </summary>
        /// <param name="jobExceptionFilter">Specifies the filtercriteria for retrieving the job exception summary</param>
        /// <returns>Finished jobs in exception status for the specified criteria </returns>
        private JobExceptionSummaryCollection GetExceptionsForFinishedJobs(JobExceptionFilter jobExceptionFilter)
        {
            JobExceptionSummaryCollection jobExceptionSummaryCollection = new JobExceptionSummaryCollection();

            #region Prepare the select statement

            bool isProcessIdNotNull = ((jobExceptionFilter.Process != null) &&
                (!string.IsNullOrEmpty(jobExceptionFilter.Process.Id)));
            bool isStartTimeNotNull = jobExceptionFilter.StartDateTime.HasValue;
            bool isEndTimeNotNull = jobExceptionFilter.EndDateTime.HasValue;

            StringBuilder strSelectStatement = new StringBuilder();

            try
            {

                #region Initialize Database object

                DatabaseAccessor databaseAccessor = new DatabaseAccessor
                    (ArchiveDBConnectionString, DatabaseType.SqlServer);

                #endregion Initialize Database object

                // Reads from the archive database's FINISHED_JOB table alone, which carries the
                // resource, process and origin server names. This gives 11 columns (0 to 10), and
                // no owner process name is selected.
                strSelectStatement.Append(@"SELECT FINISHED_JOB.JOB_ID , FINISHED_JOB.START_TIME ,FINISHED_JOB.FINISH_TIME,
			                        FINISHED_JOB.JOB_STATUS , 
			                        FINISHED_JOB.RAISED_BY ,FINISHED_JOB.EXCEPTION_CODE , 
			                        FINISHED_JOB.OWNER_PROCESS_ID , FINISHED_JOB.PROCESS_ID , 
			                        FINISHED_JOB.RESOURCE_NAME ,  
			                        FINISHED_JOB.PROCESS_NAME , 
			                        FINISHED_JOB.ORIGIN_SERVER_NAME 
		                     FROM FINISHED_JOB WITH (NOLOCK)
                             WHERE FINISHED_JOB.OWNER_PROCESS_ID IS NOT NULL");

                // The filter text is built the same way as in GetExceptionsForLiveJobs: one
                // leading " AND ", then one between each pair of active filters. Both time bounds
                // test START_TIME.
                if (isProcessIdNotNull || isStartTimeNotNull || isEndTimeNotNull)
                {
                    strSelectStatement.Append(" AND ");
                }
                if (isStartTimeNotNull)
                {
                    strSelectStatement.Append("FINISHED_JOB.START_TIME >= @StartDateTime");
                }

                if (isEndTimeNotNull)
                {
                    if (isStartTimeNotNull)
                    {
                        strSelectStatement.Append(" AND ");
                    }
                    strSelectStatement.Append("FINISHED_JOB.START_TIME <= @EndDateTime");
                }
                if (isProcessIdNotNull)
                {
                    if ((isStartTimeNotNull) || (isEndTimeNotNull))
                    {
                        strSelectStatement.Append(" AND ");
                    }

                    // As in the live query, the process id is written into the text through
                    // databaseAccessor.FormatGuid, and only the dates are parameters.
                    strSelectStatement.Append(string.Concat(" FINISHED_JOB.OWNER_PROCESS_ID = ", databaseAccessor.FormatGuid(jobExceptionFilter.Process.Id)));
                }

                DatabaseCommand selectCommand = databaseAccessor.GetSqlStringCommand(strSelectStatement.ToString());
                if (isStartTimeNotNull)
                {
                    databaseAccessor.AddInParameter(selectCommand, "@StartDateTime", DbType.DateTime, jobExceptionFilter.StartDateTime.Value);
                }
                if (isEndTimeNotNull)
                {
                    databaseAccessor.AddInParameter(selectCommand, "@EndDateTime", DbType.DateTime, jobExceptionFilter.EndDateTime.Value);
                }

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(selectCommand))
                {

                    #region Read Job Data From DataBase

                    while (reader.Read())
                    {

                        #region Prepare Job

                        JobExceptionSummary jobExceptionSummary = new JobExceptionSummary();
                        jobExceptionSummary.JobIdentity = new JobIdentity();
                        // Column order differs from the live query. Index 8 is RESOURCE_NAME, 9 is
                        // PROCESS_NAME and 10 is ORIGIN_SERVER_NAME, so the index-to-field mapping
                        // cannot be copied between the two methods.
                        jobExceptionSummary.JobIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        jobExceptionSummary.StartTime = Convert.ToDateTime(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        jobExceptionSummary.FinishTime = Convert.ToDateTime(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        jobExceptionSummary.Status = (JobStatus)Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        jobExceptionSummary.ExceptionMap = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        if (!reader.IsDBNull(5))
                        {
                            jobExceptionSummary.ExceptionCode = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        }
                        if (!reader.IsDBNull(6))
                        {
                            jobExceptionSummary.OwnerProcess = new ProcessIdentity();
                            jobExceptionSummary.OwnerProcess.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));
                        }
                        jobExceptionSummary.Process = new ProcessIdentity();
                        jobExceptionSummary.Process.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(7));
                        if (!reader.IsDBNull(8))
                        {
                            jobExceptionSummary.JobCreator = new ResourceIdentity();
                            jobExceptionSummary.JobCreator.Name = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
                        }
                        if (!reader.IsDBNull(9))
                        {
                            jobExceptionSummary.Process.Name = Convert.ToString(reader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
                        }
                        // The row holds no owner process name, so the process repository is asked
                        // for it for each row that has an owner. Each lookup runs while the reader
                        // is still open.
                        if (jobExceptionSummary.OwnerProcess != null)
                        {
                            // The OwnerProcess instance itself is passed in, and any return value
                            // is not used. A name can come back only through that object.
                            RepositoryFactory.CreateProcessRepository().GetLatestProcessNameForID(jobExceptionSummary.OwnerProcess);
                        }

                        // ServerIdentity is left null when ORIGIN_SERVER_NAME is null.
                        if (!reader.IsDBNull(10))
                        {
                            jobExceptionSummary.ServerIdentity = new ServerIdentity();
                            jobExceptionSummary.ServerIdentity.Name = Convert.ToString(reader.GetColumnValue(10), CultureInfo.InvariantCulture).Trim();
                        }

                        #endregion Prepare Job

                        jobExceptionSummaryCollection.Add(jobExceptionSummary);
                    }

                    #endregion Read Job Data From DataBase

                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorDatabaseOperation, dbException);
            }

            #endregion Prepare the select statement

            return jobExceptionSummaryCollection;
        }
        #endregion GetExceptionsForFinishedJobs() Private Method

        /// <summary>
        /// Builds an OR of one bracketed condition per job activity, each matching JOB_ID, NODE_ID
        /// and EMBEDDED_PROCESS_COUNT. An empty collection gives an empty string. A null collection
        /// throws when foreach reads it.
        /// </summary>
        private string GetExpectedDurationWhereClause(JobActivityIdentityCollection jobActivityIdentityCollection)
        {
            bool flag = true;
            StringBuilder whereClauseStringBuilder = new StringBuilder();
            foreach (JobActivityIdentity jobActivityIdentity in jobActivityIdentityCollection)
            {
                string tempWhereClause = string.Format(CultureInfo.InvariantCulture,
                                                        "(JOB_ID={0} AND NODE_ID={1} AND EMBEDDED_PROCESS_COUNT={2} ) ",
                                                        StringHelper.FormatGuid(jobActivityIdentity.JobId),
                                                        jobActivityIdentity.NodeId,
                                                        jobActivityIdentity.EmbeddedProcessCount);

                // flag is true only for the first entry, so " OR " goes between entries and never
                // before the first. For example, two activities give "(JOB_ID=a AND NODE_ID=3 AND
                // EMBEDDED_PROCESS_COUNT=0 )  OR (JOB_ID=b AND ...) ", where a and b are
                // FormatGuid output.
                if (flag)
                {
                    whereClauseStringBuilder.Append(tempWhereClause);
                    flag = false;
                }
                else
                {
                    whereClauseStringBuilder.Append(" OR ");
                    whereClauseStringBuilder.Append(tempWhereClause);
                }
            }
            return whereClauseStringBuilder.ToString();
        }
    }
}
