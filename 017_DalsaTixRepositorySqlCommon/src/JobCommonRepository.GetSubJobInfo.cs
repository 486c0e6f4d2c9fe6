//-----------------------------------------------------------------------
// <summary>
//   Job repository for data base
// </summary>
//-----------------------------------------------------------------------

#define CODE_ANALYSIS
namespace DalsaTix.Repository.SqlCommon
{
    #region System references

    using System;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Xml.Schema;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.CaseProcesses;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Variables;
    #endregion

    /// <summary>
    /// Job common repository
    /// </summary>
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        #region IJobRepository Members

        /// <summary>
        /// Gets the summary about sub job external references
        /// </summary>
        /// <param name="rootJobId">root Job id</param>
        /// <param name="subJobId">sub Job id</param>
        /// <returns>Sub Job Info</returns>
        public SubJobInfo GetSubJobInfo(string rootJobId, string subJobId)
        {
            SubJobInfo resultSubJobInfo = new SubJobInfo();
            try
            {
                // The checks run inside the try, but only DbException is caught, so a failed check
                // leaves the method as thrown and is not wrapped.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("rootJobId", rootJobId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("subJobId", subJobId);

                // The first lookup targets the live EMBEDDED_PROCESS table through the main
                // database connection.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Relational);

                // This holds the history table name passed to the fallback lookups below. It stays
                // empty while the live lookup is tried.
                string dbTableName = string.Empty;

                // The row is keyed by both the root job id and the sub job id. Its three columns
                // are read by position below, so their order must match the reader indexes 0 to 2.
                string query = @"SELECT EMBEDDED_PROCESS_COUNT,
								   PROCESS_ID,
								   VERSION
								   FROM EMBEDDED_PROCESS WHERE JOB_ID= @rootJobId AND SUB_JOB_ID = @subJobId";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query.ToString());

                // Both ids are stored as binary columns, so the string ids are converted to bytes
                // before binding.
                databaseAccessor.AddInParameter(dbCommand, "@subJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(subJobId));
                databaseAccessor.AddInParameter(dbCommand, "@rootJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(rootJobId));

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first matching row is read. Any further rows for the same pair are
                    // ignored.
                    if (dbReader.Read())
                    {
                        // The count is narrowed to Int16, so a stored value above 32767 throws an
                        // OverflowException, which is not caught here.
                        resultSubJobInfo.EmbeddedProcessCount = Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);

                        // The process id column is cast straight to byte[] without a null check,
                        // so the live row must carry a process id.
                        resultSubJobInfo.ProcessIdentity = new ProcessIdentity()
                        {
                            Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(1)),
                            Version = Convert.ToDouble(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture),
                        };

                        // Both flags are set only on a live hit. When the live table has no row,
                        // the flags come from whatever the history lookups return.
                        resultSubJobInfo.IsFound = true;
                        resultSubJobInfo.IsActive = true;
                    }
                }

                // On a live miss the fallback order is JOB_HISTORY in the main database, then
                // FINISHED_JOB_HISTORY in the archive database. Each step runs only if the
                // previous one reported IsFound false.
                if (!resultSubJobInfo.IsFound)
                {
                    dbTableName = "JOB_HISTORY";
                    string databaseConnectionString = this.MainDBConnectionString;

                    // The whole result object is replaced rather than merged, so nothing from the
                    // failed live lookup survives.
                    resultSubJobInfo = this.InternalGetSubJobInfoFromHistory(dbTableName, databaseConnectionString, rootJobId, subJobId);

                    if (!resultSubJobInfo.IsFound)
                    {
                        dbTableName = "FINISHED_JOB_HISTORY";
                        databaseConnectionString = this.ArchiveDBConnectionString;

                        // If the archive lookup also misses, the object returned by this call is
                        // what the method returns.
                        resultSubJobInfo = this.InternalGetSubJobInfoFromHistory(dbTableName, databaseConnectionString, rootJobId, subJobId);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Database failures from any of the three lookups are wrapped in a system
                // exception carrying the same error code used throughout this class.
                throw ExceptionHandler.CreateSystemException(ErrorCode.IntegrationLibraryCacheServiceFailed_2147199997, dbException);
            }

            return resultSubJobInfo;
        }

        /// <summary>
        /// Gets the SubJob Details
        /// </summary>
        /// <param name="jobFilter">Job filter object</param>
        /// <param name="callerResourceId">Caller Resource Id</param>
        /// <returns>SubJob job Properties</returns>
        public JobProperties GetSubJobDetails(JobFilter jobFilter, string callerResourceId)
        {
            // These checks run before the try. jobFilter.Process is dereferenced here, so it must
            // be set as well as the ids.
            ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobFilter.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("subjobId", jobFilter.SubJobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("subJobProcessId", jobFilter.Process.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("callerResourceId", callerResourceId);

            JobProperties jobProperties = new JobProperties();
            try
            {
                // The view-access check is made before any job, variable or history data is read.
                this.InternalCheckJobViewAccessForResource(jobFilter.Id, callerResourceId, jobFilter.Process.Id, false);

                // The root job is read up front. A null result is tolerated and only changes the
                // expected finish date later.
                Job job = this.ReadJob(jobFilter, false);
                IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();

                // UseLiveDB picks the variable source: the current variables owned by the sub job,
                // or the historical variables selected by the whole filter.
                if (jobFilter.UseLiveDB)
                {
                    VariableIdentityCollection variableIdentityCollection = new VariableIdentityCollection();

                    VariableIdentity variableIdentity = new VariableIdentity();
                    // Live variables are requested with the sub job id as owner and version 0.
                    variableIdentity.OwnerId = jobFilter.SubJobId;
                    variableIdentity.Version = 0;

                    variableIdentityCollection.Add(variableIdentity);
                    // The process from the filter is passed through, and null is given for the
                    // third argument.
                    jobProperties.Variables = variableRepository.GetVariables(variableIdentityCollection, jobFilter.Process, null);
                }
                else
                {
                    jobProperties.Variables = variableRepository.GetHistoricalVariables(jobFilter);
                }

                // This identity carries both the root id and the sub job id, which the history
                // query below needs to narrow to one sub job.
                JobIdentity mainJobIdentity = new JobIdentity();

                mainJobIdentity.Id = jobFilter.Id;
                mainJobIdentity.SubJobId = jobFilter.SubJobId;

                // Internal properties are looked up with the sub job id placed in Id, so the sub
                // job is treated as a job in its own right.
                var jobInternalProperties = this.GetJobInternalProperties(new JobIdentity() { Id = mainJobIdentity.SubJobId });
                // A missing record means the sub job id is unknown. That case becomes a user
                // exception naming the id, and it is not wrapped by the DbException handler.
                if (jobInternalProperties != null)
                {
                    jobProperties.ProcessIdentity = new ProcessIdentity();
                    jobProperties.ProcessIdentity.Id = jobInternalProperties.ProcessId;
                    jobProperties.ProcessIdentity.Name = jobInternalProperties.ProcessName;
                    jobProperties.ProcessIdentity.Version = jobInternalProperties.ProcessVersion;

                    // This date is provisional and is overwritten below whenever the root job was
                    // found.
                    jobProperties.ExpectedFinishDate = jobInternalProperties.ExpFinishTime;
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.InvalidWorkItemID_2147198720, mainJobIdentity.SubJobId));
                }

                // History and events both follow the same UseLiveDB choice as the variables,
                // keeping all three from one source.
                jobProperties.HistoryCollection = this.GetSubJobHistoryDetails(mainJobIdentity, jobFilter.UseLiveDB);
                jobProperties.Events = this.InternalGetEventsList(jobFilter.SubJobId, jobFilter.UseLiveDB);

                // When the root job exists, its expected finish time takes precedence over the sub
                // job's.
                if (job != null)
                {
                    jobProperties.ExpectedFinishDate = job.ExpFinishTime;
                }

                return jobProperties;
            }
            catch (DbException dbException)
            {
                // Only database errors are converted here. User exceptions and access failures
                // propagate unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.IntegrationLibraryCacheServiceFailed_2147199997, dbException);
            }
        }

        /// <summary>
        /// Gets the job/subjob history for the given criteria from the JOB_HISTORY or FINISHED_JOB_HISTORY tables
        /// </summary>
        /// <param name="jobIdentity">Job identity</param>
        /// <param name="useLiveDB">Is using Live DB</param>
        /// <returns>Job History Collection</returns>
        public JobHistoryCollection GetSubJobHistoryDetails(JobIdentity jobIdentity, bool useLiveDB)
        {
            // Only the identity itself is checked. Its Id is dereferenced when the parameter is
            // built, so Id must be non-null.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            try
            {
                JobHistory jobHistory = null;
                JobHistoryCollection jobHistoryCollection = new JobHistoryCollection();
                DatabaseAccessor databaseAccessor = null;
                // Despite the name, this variable holds the full SQL text of the chosen query.
                string dbTableName = string.Empty;

                if (useLiveDB)
                {
                    // The live branch reads JOB_HISTORY from the main database. It resolves
                    // resource and machine names through outer joins written in the ODBC {oj ...}
                    // escape syntax, and it uses DISTINCT.
                    databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Relational);
                    // This query returns twenty columns. The reader below uses indexes 0 to 18
                    // only, so SET_TIME_MILLISECS at index 19 serves just the ordering.
                    dbTableName = @"SELECT DISTINCT JOB_HISTORY.NODE_NAME ,
											AW_RESOURCE.RESOURCE_NAME ,
											MACHINE_NAMES.MACHINE_NAME,
											JOB_HISTORY.SET_TIME ,
											JOB_HISTORY.PROCESS_NAME ,
											JOB_HISTORY.VERSION ,
											JOB_HISTORY.PERFORMED ,
											JOB_HISTORY.COST,
											JOB_HISTORY.TIME_SPENT_IN_SECONDS,
											JOB_HISTORY.WORKING_TIME_SPENT_IN_SECONDS,
											JOB_HISTORY.NODE_ID ,
											JOB_HISTORY.NODE_ID_AFTER_DECISION ,
											JOB_HISTORY.PROCESS_ID ,
											JOB_HISTORY.SUB_JOB_ID,
											JOB_HISTORY.STARTED_SUB_JOB_ID,
                                            JOB_HISTORY.EMBEDDED_PROCESS_COUNT,
                                            JOB_HISTORY.DESIGN_TIME_TYPE,
                                            JOB_HISTORY.COMPLETED_BY_DA,                            
                                            JOB_HISTORY.TARGET_PROCESS_ID,
                                            JOB_HISTORY.SET_TIME_MILLISECS                            
											FROM
											{oj JOB_HISTORY
											LEFT OUTER JOIN AW_RESOURCE ON
											JOB_HISTORY.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID
											LEFT OUTER JOIN MACHINE_NAMES ON JOB_HISTORY.MACHINE_ID = MACHINE_NAMES.MACHINE_ID}
											WHERE (JOB_ID=@JobId)AND(SUB_JOB_ID = @SubJobId)
											ORDER BY SET_TIME DESC,SET_TIME_MILLISECS DESC";
                }
                else
                {
                    // The archive branch reads FINISHED_JOB_HISTORY, which holds resource and
                    // machine names as plain columns, so no joins are needed. Its nineteen columns
                    // must stay in the same order as the live query because both share one reader.
                    databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.Relational);
                    dbTableName = @"SELECT NODE_NAME ,
											RESOURCE_NAME ,
											MACHINE_NAME,
											SET_TIME ,
											PROCESS_NAME ,
											VERSION ,
											PERFORMED ,
											COST,
											TIME_SPENT_IN_SECONDS,
											WORKING_TIME_SPENT_IN_SECONDS,
											NODE_ID ,
											NODE_ID_AFTER_DECISION ,
											PROCESS_ID,
											SUB_JOB_ID,
											STARTED_SUB_JOB_ID,
											EMBEDDED_PROCESS_COUNT,
                                            DESIGN_TIME_TYPE,
                                            COMPLETED_BY_DA,
                                            TARGET_PROCESS_ID   
											FROM
											FINISHED_JOB_HISTORY 
											WHERE (JOB_ID=@JobId)AND (SUB_JOB_ID = @SubJobId)
											ORDER BY SET_TIME DESC, SET_TIME_MILLISECS DESC ";
                }

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(dbTableName);

                // The id is stored as binary, so its string form is converted to bytes for the
                // parameter.
                databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id.ToString()));
                // The sub job parameter is bound only when SubJobId is non-empty, although both
                // query texts reference @SubJobId.
                if (!string.IsNullOrEmpty(jobIdentity.SubJobId))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@SubJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.SubJobId.ToString()));
                }

                using (DatabaseReader dataAccessor = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Rows arrive newest first, by SET_TIME and then by milliseconds. Each row
                    // becomes one JobHistory appended in that order, and no rows give an empty
                    // collection.
                    while (dataAccessor.Read())
                    {
                        jobHistory = new JobHistory();

                        jobHistory.NodeName = Convert.ToString(dataAccessor.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // Resource is dereferenced directly, so it must already exist on a new
                        // JobHistory.
                        jobHistory.Resource.Name = Convert.ToString(dataAccessor.GetColumnValue(1), CultureInfo.InvariantCulture);
                        jobHistory.MachineName = Convert.ToString(dataAccessor.GetColumnValue(2), CultureInfo.InvariantCulture);
                        jobHistory.SetTime = Convert.ToDateTime(dataAccessor.GetColumnValue(3), CultureInfo.InvariantCulture);
                        jobHistory.ProcessName = Convert.ToString(dataAccessor.GetColumnValue(4), CultureInfo.InvariantCulture);
                        jobHistory.Version = Convert.ToDouble(dataAccessor.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // The PERFORMED column feeds two properties. For example, a stored 2
                        // becomes true here and JobHistoryStatus value 2 on the next line, while 0
                        // becomes false and status 0.
                        jobHistory.PerformedResourceInclude = Convert.ToBoolean(dataAccessor.GetColumnValue(6), CultureInfo.InvariantCulture);
                        jobHistory.Status = (JobHistoryStatus)(Convert.ToInt16(dataAccessor.GetColumnValue(6), CultureInfo.InvariantCulture));
                        jobHistory.Cost = Convert.ToDouble(dataAccessor.GetColumnValue(7), CultureInfo.InvariantCulture);
                        jobHistory.TimeSpentInSeconds = Convert.ToInt32(dataAccessor.GetColumnValue(8), CultureInfo.InvariantCulture);
                        jobHistory.WorkingTimeSpentInSeconds = Convert.ToInt32(dataAccessor.GetColumnValue(9), CultureInfo.InvariantCulture);
                        // NodeId is narrowed to Int16, while NodeIdAfterDecision is kept as Int32.
                        jobHistory.NodeId = Convert.ToInt16(dataAccessor.GetColumnValue(10), CultureInfo.InvariantCulture);
                        jobHistory.NodeIdAfterDecision = Convert.ToInt32(dataAccessor.GetColumnValue(11), CultureInfo.InvariantCulture);

                        // The binary id columns may be null. In that case the matching property
                        // keeps the value it had after construction instead of being converted.
                        if (!dataAccessor.IsDBNull(12))
                        {
                            jobHistory.ProcessId = BinaryConverter.ConvertByteToString((byte[])dataAccessor.GetColumnValue(12));
                        }

                        if (!dataAccessor.IsDBNull(13))
                        {
                            jobHistory.SubJobId = BinaryConverter.ConvertByteToString((byte[])dataAccessor.GetColumnValue(13));
                        }

                        if (!dataAccessor.IsDBNull(14))
                        {
                            jobHistory.StartedSubJobId = BinaryConverter.ConvertByteToString((byte[])dataAccessor.GetColumnValue(14));
                        }

                        // The embedded process count is read without a null check, so the column
                        // must hold a value in every row.
                        jobHistory.EmbeddedProcessCount = Convert.ToInt16(dataAccessor.GetColumnValue(15), CultureInfo.InvariantCulture);

                        // The DESIGN_TIME_TYPE column, when present, is stored as NodeType.
                        if (!dataAccessor.IsDBNull(16))
                        {
                            jobHistory.NodeType = Convert.ToInt16(dataAccessor.GetColumnValue(16), CultureInfo.InvariantCulture);
                        }

                        // The COMPLETED_BY_DA flag maps to CompletedByDigitalAssistant. Any
                        // non-zero stored number converts to true.
                        jobHistory.CompletedByDigitalAssistant = Convert.ToBoolean(dataAccessor.GetColumnValue(17), CultureInfo.InvariantCulture);
                        if (!dataAccessor.IsDBNull(18))
                        {
                            jobHistory.TargetProcessId = BinaryConverter.ConvertByteToString((byte[])dataAccessor.GetColumnValue(18));
                        }

                        jobHistoryCollection.Add(jobHistory);
                    }
                }

                return jobHistoryCollection;
            }
            catch (DbException dbException)
            {
                // Errors from either database are wrapped with the shared system error code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.IntegrationLibraryCacheServiceFailed_2147199997, dbException);
            }
        }

        /// <summary>
        /// Gets the linked cases for Case
        /// </summary>
        /// <param name="caseIdentity">Case Identity</param>
        /// <returns>LinkedCaseCollection</returns>
        public LinkedCaseCollection GetLinkedCasesForCase(CaseIdentity caseIdentity)
        {
            // Only the identity object is checked. Its CaseId goes straight into the binary
            // conversion.
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

            LinkedCaseCollection linkedCases = new LinkedCaseCollection();

            try
            {
                // Linked cases are read only from the main database. Archived data is not
                // consulted.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Relational);

                // Each LINKED_CASE row with this case as its source is returned. The JOB table is
                // joined twice: once by target id and once by the source id. The left outer joins
                // keep a link row even when a job row is missing, leaving columns 7 to 12 null.
                string query = @"SELECT SOURCE_CASE_ID, TARGET_CASE_ID, SOURCE_CASE_REFERENCE, TARGET_CASE_REFERENCE,
						LINK_DESCRIPTION, LINKED_BY_RESOURCEID, LINKED_DATE,
                        SOURCEJOB.PROCESS_ID, SOURCEJOB.PROCESS_NAME, SOURCEJOB.VERSION, 
                        TARGETJOB.PROCESS_ID, TARGETJOB.PROCESS_NAME, TARGETJOB.VERSION
                        FROM LINKED_CASE                        
                        LEFT OUTER JOIN JOB TARGETJOB ON TARGETJOB.JOB_ID = TARGET_CASE_ID 
                        LEFT OUTER JOIN JOB SOURCEJOB ON SOURCEJOB.JOB_ID = @sourceCaseId
                        WHERE SOURCE_CASE_ID = @sourceCaseId";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query.ToString());
                // The single parameter serves both the source job join and the WHERE clause.
                databaseAccessor.AddInParameter(dbCommand, "@sourceCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseIdentity.CaseId));

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        LinkedCase linkedCase = new LinkedCase();
                        // The source id, target id and linking resource id are cast to byte[]
                        // without null checks, so those columns must be populated.
                        linkedCase.SourceCaseId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        linkedCase.TargetCaseId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(1));
                        linkedCase.SourceCaseReference = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        linkedCase.TargetCaseReference = Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        linkedCase.LinkDescription = Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // LinkedBy is dereferenced directly, so a new LinkedCase must already
                        // provide it.
                        linkedCase.LinkedBy.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
                        linkedCase.LinkedDate = Convert.ToDateTime(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);

                        // A null source process id means no source job row matched. The source
                        // identity is then left as LinkedCase constructed it.
                        if (!dbReader.IsDBNull(7))
                        {
                            linkedCase.SourceProcessIdentity = new ProcessIdentity();
                            linkedCase.SourceProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(7));
                            linkedCase.SourceProcessIdentity.Name = Convert.ToString(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                            // This version uses CurrentCulture, unlike the other conversions, so a
                            // text value would be parsed with the thread's culture. Numeric values
                            // convert the same either way.
                            linkedCase.SourceProcessIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(9), CultureInfo.CurrentCulture);
                        }

                        // The same pattern applies to the target job, whose columns are 10 to 12.
                        if (!dbReader.IsDBNull(10))
                        {
                            linkedCase.TargetProcessIdentity = new ProcessIdentity();
                            linkedCase.TargetProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(10));
                            linkedCase.TargetProcessIdentity.Name = Convert.ToString(dbReader.GetColumnValue(11), CultureInfo.InvariantCulture);
                            linkedCase.TargetProcessIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(12), CultureInfo.CurrentCulture);
                        }

                        linkedCases.Add(linkedCase);
                    }
                }

                // When no links exist, the collection comes back empty rather than null.
                return linkedCases;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.IntegrationLibraryCacheServiceFailed_2147199997, dbException);
            }
        }

        /// <summary>
        /// Gets Process history
        /// </summary>
        /// <param name="jobHistoryFilter">Job History filter</param>
        /// <param name="filter">Job Filter</param>
        /// <param name="resourceIdentity">resource Identity</param>
        /// <param name="checkForJobViewAccess">Check For Job View Access</param>
        /// <param name="useFilterLiveJob">Use Live Job from filter criteria</param>
        /// <returns>Job History collection</returns>
        public JobHistoryCollection GetProcessHistory(JobHistoryFilter jobHistoryFilter, JobFilter filter, ResourceIdentity resourceIdentity, bool checkForJobViewAccess, bool useFilterLiveJob)
        {
            // jobHistoryFilter is modified by this method, since its UseLiveDB is overwritten
            // below.
            ArgumentValidator.ValidateForNotNull("filter", filter);
            ArgumentValidator.ValidateForNotNull("jobHistoryFilter", jobHistoryFilter);

            JobHistoryCollection jobHistoryCollection = new JobHistoryCollection();
            JobIdentity jobIdentity = new JobIdentity();
            jobIdentity.Id = filter.Id;

            // The access check runs outside the try, so its exceptions are not wrapped.
            if (checkForJobViewAccess)
            {
                this.GetJobViewAccess(filter, resourceIdentity, false);
            }

            try
            {
                // With useFilterLiveJob the caller's UseLiveDB is trusted. Otherwise the live
                // database is probed for the job id, and the result decides which store is read.
                if (useFilterLiveJob)
                {
                    jobHistoryFilter.UseLiveDB = filter.UseLiveDB;
                }
                else
                {
                    jobHistoryFilter.UseLiveDB = this.IsJobIdExistsInLiveDB(jobIdentity);
                }

                // The identity carries only the root job id, so history is not narrowed to a sub
                // job here.
                jobHistoryCollection = this.GetJobHistory(jobIdentity, jobHistoryFilter, true);
            }
            catch (Exception exception)
            {
                // Unlike the other methods, every exception type is caught here, including
                // argument errors from GetJobHistory, and rewrapped as a system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.IntegrationLibraryCacheServiceFailed_2147199997, exception);
            }

            return jobHistoryCollection;
        }

        #endregion
    }
}
