/*
 * Reads job data from the main and archive SQL Server databases, and rewrites stored rule
 * references in activity parameter XML. Most methods build a parameterised SQL command through a
 * DatabaseAccessor, bind the job id as bytes converted from its string form, read rows and map
 * columns by position onto model objects. A DbException is rethrown as a system exception carrying
 * an error code, while some not-found cases become user exceptions. GetMinJobInfo picks the
 * database and column list from the connection type, and can fall back from the main database to
 * the archive by calling itself. GetMapControlXML builds one XML document by passing it through
 * several helper reads in a fixed order.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.EmbeddedProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Localization;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
#endregion

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Job Repository Class
    /// This concrete class is a placeholder for the Job Entity Business Layer.
    /// All database operations (CRUD) and all other data layer specifc operations are defined here. 
    /// </summary>
    public partial class JobCommonRepository : BaseRepository, IJobRepository   
    {
        /// <summary>
        /// method to get the JobSummary of the given jobID
        /// </summary>
        /// <param name="jobId">string jobId</param>
        /// <param name="connectionType">indecates where to search for the Job</param>
        /// <param name="retrieveIncludeInAnalytics">indicates whether the analytics flag of the process is read as well</param>
        /// <returns>the the JobSummary wich matches the given jobId or null if this job is not found</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="ported method")]
        public JobSummary GetMinJobInfo(string jobId, DatabaseConnectionType connectionType, bool retrieveIncludeInAnalytics)
        {
            // An empty or null id is rejected before any connection is opened.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            // Stays null when a Live lookup finds no row, because only MainArchive and Archive
            // handle the not-found case, so Live callers must check for null.
            JobSummary jobSummary = null;

            try
            {
                DatabaseAccessor databaseAccessor = null;
                string selectCommand = string.Empty;
                // {0} always takes the case reference column, {1} the analytics flag column (or
                // nothing) and {2} the extra cost and debug columns (or nothing), so reader
                // positions after 13 depend on which pieces are filled in.
                string selectCommandBase = @"SELECT JOB.ASSOCIATED_CASE_ID, JOB.TYPE, JOB.PROCESS_NAME, 
                                      JOB.EMBEDDED_PROCESS_COUNT,JOB.PROCESS_ID , JOB.VERSION, JOB.JOB_STATUS, 
                                      JOB.SKIN_ID, JOB.ROOT_JOB_ID, JOB.WORK_QUEUE_DEFINITION_ID,
                                      JOB.CREATION_TIME, JOB.FINISH_TIME, JOB.START_TIME, JOB.EXPECTED_FINISH_TIME {0}{1}{2}";

                string jobSelectCommandInAnalytics = string.Empty;

                // The analytics flag comes from BUSINESS_PROCESS, which only the Live query joins,
                // so for MainArchive the flag argument is ignored here and in the read below.
                if (retrieveIncludeInAnalytics && connectionType == DatabaseConnectionType.Live)
                {
                    jobSelectCommandInAnalytics = ", BUSINESS_PROCESS.ARCHIVE_TO_PI";
                }
                string inAnalyticsQuery = ", CASE_INSTANCE.CASE_REFERENCE";
                // Live and MainArchive both query the main database; they differ only in what
                // happens when no row is found.
                if (connectionType == DatabaseConnectionType.Live || connectionType == DatabaseConnectionType.MainArchive)
                {
                    databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                    if (retrieveIncludeInAnalytics && connectionType == DatabaseConnectionType.Live)
                    {
                        // With analytics, positions run 14 CASE_REFERENCE, 15 ARCHIVE_TO_PI, 16
                        // TEST_DEBUG_MODE, 17 SPEND_SO_FAR, 18 EXPECTED_COST, 19 COST_OVERRUN and
                        // 20 DURATION_OVERRUN, which is the layout the first branch of the read
                        // expects.
                        selectCommand = string.Format(CultureInfo.InvariantCulture,
                            selectCommandBase,
                            inAnalyticsQuery,
                            jobSelectCommandInAnalytics,
                            ",JOB.TEST_DEBUG_MODE,JOB.SPEND_SO_FAR,JOB.EXPECTED_COST,JOB.COST_OVERRUN,JOB.DURATION_OVERRUN") +
                                         @" FROM JOB WITH (NOLOCK) LEFT JOIN BUSINESS_PROCESS WITH (NOLOCK) ON BUSINESS_PROCESS.PROCESS_ID = JOB.PROCESS_ID AND BUSINESS_PROCESS.VERSION = JOB.VERSION LEFT JOIN CASE_INSTANCE WITH (NOLOCK) ON CASE_INSTANCE.JOB_ID = JOB.JOB_ID WHERE JOB.JOB_ID = @JobId";
                    }
                    else
                    {
                        // Without the analytics column every extra column moves down by one: 15
                        // TEST_DEBUG_MODE through 19 DURATION_OVERRUN, which matches the second
                        // read branch.
                        selectCommand = string.Format(CultureInfo.InvariantCulture,
                            selectCommandBase,
                            inAnalyticsQuery,
                            string.Empty,
                            ",JOB.TEST_DEBUG_MODE,JOB.SPEND_SO_FAR,JOB.EXPECTED_COST,JOB.COST_OVERRUN,JOB.DURATION_OVERRUN") +
                                         @" FROM JOB WITH (NOLOCK) LEFT JOIN CASE_INSTANCE WITH (NOLOCK) ON CASE_INSTANCE.JOB_ID = JOB.JOB_ID
                                                                WHERE JOB.JOB_ID = @JobId";
                    }
                }
                else
                {
                    databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
                    // The template is edited before formatting so the archive query selects the
                    // constant 0 at position 3, keeping later positions unchanged and giving
                    // EmbeddedProcessCount the value 0 for archived jobs.
                    selectCommandBase = selectCommandBase.Replace("JOB.EMBEDDED_PROCESS_COUNT", "0");
                    // The archive query fills neither {1} nor {2}, so it returns only positions 0
                    // to 14. FINISHED_JOB and FINISHED_CASE_INSTANCE are aliased to JOB and
                    // CASE_INSTANCE so the shared column list still resolves.
                    selectCommand = string.Format(CultureInfo.InvariantCulture,
                            selectCommandBase,
                            inAnalyticsQuery,
                            string.Empty,
                            string.Empty) +
                                         @" FROM FINISHED_JOB JOB WITH (NOLOCK) LEFT JOIN FINISHED_CASE_INSTANCE CASE_INSTANCE WITH (NOLOCK) ON CASE_INSTANCE.JOB_ID = JOB.JOB_ID
                                                                WHERE JOB.JOB_ID = @JobId";
                }
                DatabaseCommand selectCommandWrapper = databaseAccessor.GetSqlStringCommand(selectCommand);
                // The id string is turned into bytes and compared as binary, so it must be in the
                // form BinaryConverter.ConvertStringToByte accepts.
                databaseAccessor.AddInParameter(selectCommandWrapper, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(selectCommandWrapper))
                {
                    // Only the first row is read; a matching job id is expected to give at most
                    // one row.
                    if (dataReader.Read())
                    {
                        // Id is taken from the argument rather than read back, since the query
                        // does not select JOB_ID.
                        jobSummary = new JobSummary();
                        jobSummary.Id = jobId;
                        jobSummary.AssociatedCaseId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        jobSummary.JobType = (JobType)Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        jobSummary.ProcessName = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        jobSummary.EmbeddedProcessCount = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        jobSummary.ParentProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                        jobSummary.ParentProcessVersion = Convert.ToDouble(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        jobSummary.JobStatus = (JobStatus)Convert.ToInt16(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);

                        // Skin, root job and work queue ids are only set when present, so for a
                        // null column those properties keep their default values.
                        if (!dataReader.IsDBNull(7))
                        {
                            jobSummary.SkinId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(7));
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            jobSummary.RootJobId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(8));
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            jobSummary.WorkQueueDefinitionId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(9));
                        }
                        jobSummary.CreationTime = Convert.ToDateTime(dataReader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        jobSummary.FinishTime = Convert.ToDateTime(dataReader.GetColumnValue(11), CultureInfo.InvariantCulture);
                        jobSummary.StartTime = Convert.ToDateTime(dataReader.GetColumnValue(12), CultureInfo.InvariantCulture);
                        jobSummary.DueDate = Convert.ToDateTime(dataReader.GetColumnValue(13), CultureInfo.InvariantCulture);
                        // CASE_REFERENCE comes through a LEFT JOIN, so a job with no case row is
                        // still returned by the query.
                        jobSummary.CaseRef = Convert.ToString(dataReader.GetColumnValue(14), CultureInfo.InvariantCulture).Trim();
                        // True whenever the row came from the main database. When MainArchive
                        // falls through to the archive, the recursive Archive call sets it to
                        // false instead.
                        jobSummary.IsLive = connectionType == DatabaseConnectionType.Live || connectionType == DatabaseConnectionType.MainArchive;

                        // The same condition used to build the SELECT picks the column layout
                        // here; changing one without the other reads the wrong positions.
                        if (retrieveIncludeInAnalytics && connectionType == DatabaseConnectionType.Live)
                        {
                            // IncludeInAnalytics is only ever set to true, and only when
                            // ARCHIVE_TO_PI is non-null and equals 1. A null from the LEFT JOIN
                            // (no matching process version) or any other value leaves the default.
                            if (!dataReader.IsDBNull(15) && Convert.ToInt16(dataReader.GetColumnValue(15), CultureInfo.InvariantCulture) == 1) jobSummary.IncludeInAnalytics = true;
                            if (!dataReader.IsDBNull(16))
                            {
                                jobSummary.TestDebugMode = (TestDebugMode)Convert.ToInt16(dataReader.GetColumnValue(16), CultureInfo.InvariantCulture);
                            }
                            jobSummary.Spend = Convert.ToDouble(dataReader.GetColumnValue(17), CultureInfo.InvariantCulture);
                            jobSummary.ExpectedCost = Convert.ToDouble(dataReader.GetColumnValue(18), CultureInfo.InvariantCulture);
                            jobSummary.CostOverrun = Convert.ToInt16(dataReader.GetColumnValue(19), CultureInfo.InvariantCulture);
                            jobSummary.DurationOverrun = Convert.ToInt16(dataReader.GetColumnValue(20), CultureInfo.InvariantCulture);
                        }
                        else if (connectionType == DatabaseConnectionType.Live || connectionType == DatabaseConnectionType.MainArchive)
                        {
                            // MainArchive, and Live without the analytics flag, read the same
                            // columns shifted down by one. Archive reads none of these, so its
                            // cost and debug properties keep their defaults.
                            if (!dataReader.IsDBNull(15))
                            {
                                jobSummary.TestDebugMode = (TestDebugMode)Convert.ToInt16(dataReader.GetColumnValue(15), CultureInfo.InvariantCulture);
                            }
                            jobSummary.Spend = Convert.ToDouble(dataReader.GetColumnValue(16), CultureInfo.InvariantCulture);
                            jobSummary.ExpectedCost = Convert.ToDouble(dataReader.GetColumnValue(17), CultureInfo.InvariantCulture);
                            jobSummary.CostOverrun = Convert.ToInt16(dataReader.GetColumnValue(18), CultureInfo.InvariantCulture);
                            jobSummary.DurationOverrun = Convert.ToInt16(dataReader.GetColumnValue(19), CultureInfo.InvariantCulture);
                        }
                    }
                    else if (connectionType == DatabaseConnectionType.MainArchive)//Job Not found in MainDB and not checked in ArchiveDB we need to try ArchiveDB
                    {
                        // The recursive call runs while this reader is still open and always
                        // passes false for analytics. If the archive also has no row, that call
                        // throws UnableToFindJob.
                        jobSummary = GetMinJobInfo(jobId, DatabaseConnectionType.Archive, false); //2 For ArchiveDB
                    }
                    else if (connectionType == DatabaseConnectionType.Archive)//Job not found in Archive DB, here end is reached
                    {
                        // Archive is the last place searched, so a miss here is reported to the
                        // user rather than returned as null.
                        throw ExceptionHandler.CreateUserException(ErrorCode.UnableToFindJob);
                    }
                }
            }
            catch (DbException sqle)
            {
                // A DbException raised in the recursive call is already wrapped by that call's own
                // catch, so it passes through here unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToRetrieveJob, sqle);
            }
            return jobSummary;
        }

        /// <summary>
        /// method for getting the live job info
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <returns>a job object if exists or null otherwise</returns>
        public Job GetLiveJobInfo(JobIdentity jobIdentity)
        {
            // Reads the full job from the main database only, with no archive fallback.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            Job job = null;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The column list is produced by JobSqlGenerator; the FROM clause appended here
                // supplies the JOB and CASE_INSTANCE tables those columns are read from.
                string selectCommandWithInClause = JobSqlGenerator.GetJobTableColumnNames(false, false, true);
                selectCommandWithInClause += @" FROM JOB WITH (NOLOCK) LEFT JOIN CASE_INSTANCE WITH (NOLOCK) ON CASE_INSTANCE.JOB_ID = JOB.JOB_ID WHERE JOB.JOB_ID=@JobId";

                DatabaseCommand selectCommandWrapper = databaseAccessor.GetSqlStringCommand(selectCommandWithInClause.ToString());
                // The job id is bound as binary in the same way as in GetMinJobInfo.
                databaseAccessor.AddInParameter(selectCommandWrapper, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(selectCommandWrapper))
                {
                    if (dataReader.Read())
                    {
                        // Only the first row is mapped, by InternalReadJobLiveDb, from the reader
                        // positioned on it.
                        job = this.InternalReadJobLiveDb(dataReader, false, false, false, true);
                    }
                    else
                    {
                        // A missing job throws a user exception here instead of returning null,
                        // which differs from the Live path of GetMinJobInfo.
                        throw ExceptionHandler.CreateUserException(ErrorCode.UnableToFindJob, null);
                    }
                }
            }
            catch (DbException dbe)
            {
                // Only database failures are wrapped; the user exception above is not a
                // DbException and passes through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToRetrieveJob, dbe);
            }
            return job;
        }

        /// <summary>
        /// Method to Get AA Roles based on JobId
        /// </summary>
        /// <param name="jobId">JobId</param>
        /// <param name="callerResourceId">Calling Resource Id</param>
        /// <returns>RoleCollection</returns>
        public RoleCollection GetRoles(string jobId, string callerResourceId)
        {
            // Both ids must be non-empty before the role lookup runs.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("callerResourceId", callerResourceId);

            RoleCollection roles = new RoleCollection();

            try
            {
                // The empty collection created above is replaced by whatever InternalGetRoles
                // returns.
                roles = this.InternalGetRoles(jobId, callerResourceId, true, false, string.Empty, false);
            }
            catch (DbException sqle)
            {
                // Database errors while reading roles are reported with the job retrieval error
                // code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToRetrieveJob, sqle);
            }
            return roles;
        }

        /// <summary>
        /// Upgrade the rules in the system
        /// </summary>
        /// <param name="ruleId">Rule Id to be upgraded</param>
        public void UpgradeRule(int ruleId)
        {
            // The rule must exist, or a user exception is thrown before anything is changed. Every
            // EvaluateRule or EvaluateRule2 activity whose inline Int32 parameter equals ruleId
            // then gets ruleData, a new unique id, in its place, typed as System.String. Finally
            // ruleData is stored as the rule's UNIQUE_ID.
            ArgumentValidator.ValidateNumberForNegative("ruleId", ruleId);

            try
            {
                string selectCommand;
                // One id is generated per call, so every rewritten activity and the rule row end
                // up with the same value.
                string ruleData = BinaryConverter.GenerateGuid();
                string processId = string.Empty;
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Checks that the rule exists. The reader is closed by the using block before the
                // activity scan starts.
                selectCommand = @"SELECT ID FROM BUSINESS_RULE WHERE ID = @RuleId";
                DatabaseCommand selectCommandWrapper = databaseAccessor.GetSqlStringCommand(selectCommand);
                databaseAccessor.AddInParameter(selectCommandWrapper, "@RuleId", DbType.Int32, ruleId);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(selectCommandWrapper))
                {
                    if (!dataReader.Read())
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.UnableToFindRuleToUpgrade, null);
                    }
                }

                // Scans activities of every process and version that call either evaluate method;
                // rows whose XML refers to a different rule are left untouched.
                selectCommand = @"SELECT PROCESS_ID, VERSION, NODE_ID, PARAMS_MAPPING_XML FROM DOTNET_ACTIVITY_DETAIL WHERE CLASS_NAME = 'Singularity.Spp.RuntimeManager.SPPRuntimeManager' AND (METHOD_NAME = 'EvaluateRule' OR METHOD_NAME = 'EvaluateRule2')";
                selectCommandWrapper = databaseAccessor.GetSqlStringCommand(selectCommand);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(selectCommandWrapper))
                {
                    while (dataReader.Read())
                    {
                        processId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        double version = Convert.ToDouble(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        short nodeId = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        string xmlData = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        // The match is plain text, not XML parsing. It only finds a first
                        // parameter placed directly after the parameters element, with these
                        // attributes in this exact order and quoting, and its value still typed as
                        // System.Int32.
                        string lookupString = "<parameters><param direction=\"in\" source=\"inline\" field=\"\" datatype=\"System.Int32\" value=\"";
                        int indexOf = xmlData.IndexOf(lookupString, StringComparison.OrdinalIgnoreCase);

                        if (indexOf != -1)
                        {
                            // Finds the quote that closes the value attribute, searching from the
                            // first character of the value.
                            int indexOfClosingQuotes = xmlData.IndexOf("\"", lookupString.Length + indexOf, StringComparison.OrdinalIgnoreCase);
                            if (indexOfClosingQuotes != -1)
                            {
                                // The text between the prefix and the quote is parsed as an
                                // integer. A non-numeric value throws a FormatException, which is
                                // not caught below and aborts the scan.
                                int xmlRuleId = Convert.ToInt32(xmlData.Substring(lookupString.Length + indexOf, indexOfClosingQuotes - (lookupString.Length + indexOf)), CultureInfo.InvariantCulture);
                                if (xmlRuleId == ruleId)
                                {
                                    // For value="42" with ruleId 42, the two characters 42 are
                                    // removed and the generated id is inserted at the same offset,
                                    // giving value="<new id>".
                                    xmlData = xmlData.Remove(lookupString.Length + indexOf, indexOfClosingQuotes - (lookupString.Length + indexOf));
                                    xmlData = xmlData.Insert(lookupString.Length + indexOf, ruleData);

                                    // A second, shorter prefix locates the datatype attribute of
                                    // the same first parameter so it can be changed to match the
                                    // new string value.
                                    lookupString = "<parameters><param direction=\"in\" source=\"inline\" field=\"\" datatype=\"";
                                    // This search is case-sensitive while the first one was not. A
                                    // prefix in other casing is not found here, so the type is
                                    // left as it is, while a type name in other casing fails the
                                    // comparison below and throws.
                                    indexOf = xmlData.IndexOf(lookupString, StringComparison.Ordinal);
                                    if (indexOf != -1)
                                    {
                                        indexOfClosingQuotes = xmlData.IndexOf("\"", lookupString.Length + indexOf, StringComparison.OrdinalIgnoreCase);
                                        if (indexOfClosingQuotes != -1)
                                        {
                                            string currentDataType = xmlData.Substring(lookupString.Length + indexOf, indexOfClosingQuotes - (lookupString.Length + indexOf));
                                            if (string.CompareOrdinal(currentDataType, "System.Int32") == 0)
                                            {
                                                xmlData = xmlData.Remove(lookupString.Length + indexOf, indexOfClosingQuotes - (lookupString.Length + indexOf));
                                                currentDataType = "System.String";
                                                xmlData = xmlData.Insert(lookupString.Length + indexOf, currentDataType);
                                            }
                                            else
                                            {
                                                // Any datatype other than System.Int32 at this point
                                                // is reported as malformed generated XML, and the
                                                // scan stops.
                                                throw ExceptionHandler.CreateUserException(ErrorCode.IllegalDotnetGeneratedXml, null);
                                            }
                                        }
                                        else
                                        {
                                            throw ExceptionHandler.CreateUserException(ErrorCode.IllegalDotnetGeneratedXml, null);
                                        }
                                    }
                                    // The row is identified by process id, version and node id,
                                    // the three values read from the current activity row.
                                    selectCommand = "UPDATE DOTNET_ACTIVITY_DETAIL SET PARAMS_MAPPING_XML = @ParamsMappingXml WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";
                                    // A separate accessor runs the update while the reader over
                                    // the activity rows is still open.
                                    DatabaseAccessor databaseAccessor1 = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                                    DatabaseCommand updateCommand = databaseAccessor1.GetSqlStringCommand(selectCommand);
                                    databaseAccessor1.AddInParameter(updateCommand, "@RuleId", DbType.Int32, ruleId);
                                    databaseAccessor1.AddInParameter(updateCommand, "@ParamsMappingXml", DbType.String, xmlData);
                                    databaseAccessor1.AddInParameter(updateCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                                    databaseAccessor1.AddInParameter(updateCommand, "@Version", DbType.Double, version);
                                    databaseAccessor1.AddInParameter(updateCommand, "@NodeId", DbType.Int16, nodeId);
                                    // An update that changes no row stops the upgrade with a user
                                    // exception. Activities already rewritten in earlier loop
                                    // passes stay rewritten.
                                    if (databaseAccessor1.ExecuteNonQuery(updateCommand) == 0)
                                    {
                                        throw ExceptionHandler.CreateUserException(ErrorCode.UnableToUpgradeBusinessRule, null);
                                    }
                                }
                            }
                        }
                    }
                }
                // Runs whether or not any activity matched, so the rule always gets the new unique
                // id once the scan finishes without error.
                selectCommand = "UPDATE BUSINESS_RULE SET UNIQUE_ID = @UniqueId WHERE ID = @RuleId";
                selectCommandWrapper = databaseAccessor.GetSqlStringCommand(selectCommand);
                databaseAccessor.AddInParameter(selectCommandWrapper, "@UniqueId", DbType.String, ruleData);
                databaseAccessor.AddInParameter(selectCommandWrapper, "@RuleId", DbType.Int32, ruleId);

                if (databaseAccessor.ExecuteNonQuery(selectCommandWrapper) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnableToUpgradeBusinessRule, null);
                }
            }
            catch (DbException dbe)
            {
                // Only DbException is wrapped, and with the job retrieval error code; the user
                // exceptions thrown above pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToRetrieveJob, dbe);
            }
        }

        /// <summary>
        /// Method that gets the Process Identity 
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <param name="databaseConnectionType">DatabaseConnectionType</param>
        /// <returns>a ProcessIdentity object</returns>
        public ProcessIdentity ReadProcessIdAndVersion(JobIdentity jobIdentity, DatabaseConnectionType databaseConnectionType)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            ProcessIdentity processIdentity = null;
            // No third argument is passed, so the internal read receives null for it.
            JobProcessIdentity jobProcessIdentity = this.InternalReadJobProcessIdentity(jobIdentity, databaseConnectionType, null);
            // When no job process identity is found, null is returned instead of throwing.
            if (jobProcessIdentity != null)
            {
                processIdentity = jobProcessIdentity.RetrieveProcessIdentity();
            }

            return processIdentity;
        }

        /// <summary>
        /// method that reads the JobProcessIdentity object from Database
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <param name="databaseConnectionType">the name of the database connection</param>
        /// <returns> an instance of JobProcessIdentity or null</returns>
        public JobProcessIdentity ReadJobProcessIdentity(JobIdentity jobIdentity, DatabaseConnectionType databaseConnectionType)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            // Same lookup as ReadProcessIdAndVersion, returning the full JobProcessIdentity
            // without converting it.
            return this.InternalReadJobProcessIdentity(jobIdentity, databaseConnectionType, null);
        }

        /// <summary>
        /// Get Job Sampling And Checking Infor
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <returns>the sampling and checking information of the job</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public JobSamplingAndChecking GetJobSamplingAndChecklingInfo(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            // Created up front and returned as is when no row matches, so a missing job gives
            // default values instead of null or an exception.
            JobSamplingAndChecking jobSamplingAndChecking = new JobSamplingAndChecking();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Reads the main database only and, unlike the other job queries here, without the
                // NOLOCK hint. SKIN_ID is selected but not read below.
                string selectCommand = "SELECT ASSESSED_FOR_SAMPLING,ASSESSED_FOR_CHECKING,SELECTED_FOR_SAMPLING,SELECTED_FOR_CHECKING,PROCESS_ID,SKIN_ID FROM JOB WHERE JOB_ID=@Job_Id";

                DatabaseCommand selectCommandWrapper = databaseAccessor.GetSqlStringCommand(selectCommand);
                databaseAccessor.AddInParameter(selectCommandWrapper, "@Job_Id", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                using (DatabaseReader datareader = databaseAccessor.ExecuteReader(selectCommandWrapper))
                {
                    // Every returned row overwrites the same object, so if several rows matched,
                    // the last one read would win.
                    while (datareader.Read())
                    {
                        jobSamplingAndChecking.AssessedForSampling = Convert.ToInt16(datareader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        jobSamplingAndChecking.AssessedForChecking = Convert.ToInt16(datareader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        jobSamplingAndChecking.SelectedForSampling = Convert.ToInt16(datareader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        jobSamplingAndChecking.SelectedForChecking = Convert.ToInt16(datareader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        jobSamplingAndChecking.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])datareader.GetColumnValue(4));
                    }
                    // Returning inside the using block still disposes the reader before the caller
                    // gets the result.
                    return jobSamplingAndChecking;
                }
            }
            catch (DbException sqle)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToRetrieveJob, sqle);
            }
        }

        /// <summary>
        /// Get EmbeddedProcesss
        /// </summary>
        /// <param name="embeddedProcessCollection">collection that identifies the job and receives its embedded processes</param>
        public void ReadEmbeddedProcesses(EmbeddedProcessCollection embeddedProcessCollection)
        {
            try
            {
                // Validation sits inside the try, but its exception is not a DbException, so it is
                // not turned into the embedded process error.
                ArgumentValidator.ValidateForNotNull("embeddedProcessCollection", embeddedProcessCollection);

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Reads the children of one level: rows of the job whose PARENT_IDENTIFIER equals
                // the count held by the collection.
                string selectCommand = @"SELECT EMBEDDED_PROCESS_COUNT, 
                                        NODE_ID,
                                        PROCESS_ID, 
                                        VERSION , 
                                        STATUS, 
                                        SUB_JOB_ID, 
                                        SUB_JOB_RESOURCE_ID, 
                                        PROCESS_NAME, 
                                        SKIN_ID 
                                        FROM EMBEDDED_PROCESS 
                                        where JOB_ID = @jobId and PARENT_IDENTIFIER = @embeddedProcessCount";
                DatabaseCommand selectCommandWrapper = databaseAccessor.GetSqlStringCommand(selectCommand);
                databaseAccessor.AddInParameter(selectCommandWrapper, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(embeddedProcessCollection.JobId));
                // The collection's EmbeddedProcessCount identifies the parent whose children are
                // wanted, so a top-level read and a nested read differ only in this value.
                databaseAccessor.AddInParameter(selectCommandWrapper, "@embeddedProcessCount", DbType.Int32, embeddedProcessCollection.EmbeddedProcessCount);
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(selectCommandWrapper))
                {
                    while (databaseReader.Read())
                    {
                        EmbeddedProcess embeddedProcess = new EmbeddedProcess();
                        embeddedProcess.EmbeddedProcessCount = Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        embeddedProcess.NodeId = Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        embeddedProcess.ProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(2));
                        embeddedProcess.ProcessVersion = Convert.ToDouble(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        embeddedProcess.Status = (EmbeddedProcessStatus)Convert.ToInt16(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // Sub job id, sub job resource id and skin id may be null and are then
                        // left at their defaults.
                        if (!databaseReader.IsDBNull(5))
                        {
                            embeddedProcess.SubJobId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(5));
                        }
                        if (!databaseReader.IsDBNull(6))
                        {
                            embeddedProcess.SubJobResourceId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(6));
                        }
                        embeddedProcess.ProcessName = Convert.ToString(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        if (!databaseReader.IsDBNull(8))
                        {
                            embeddedProcess.SkinId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(8));
                        }
                        // Rows are appended, so items already in the collection are kept alongside
                        // the new ones.
                        embeddedProcessCollection.Add(embeddedProcess);

                    }
                }

                // This second pass runs only after the reader is closed and covers every item,
                // including any that were present before the call.
                foreach (EmbeddedProcess ep in embeddedProcessCollection)
                {
                    // JOB_ID is not selected, so each item takes the job id from the collection
                    // before GetData runs.
                    ep.JobId = embeddedProcessCollection.JobId;
                    ep.GetData();
                }
            }
            catch (DbException sqle)
            {
                // Database failures from the query or from GetData are reported as an embedded
                // process collection error.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToGetEmbeddedProcessCollection, sqle);
            }
        }

        /// <summary>
        /// Gets map control xml for a job and updates script and activity status
        /// it gets the Map control xml from the process definition and updates the attached
        /// the activities and scripts with status information
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <param name="cachedMapControlXml">previously cached map control xml of the process</param>
        /// <param name="useLiveDB">indicates whether the live database is used</param>
        /// <param name="isSubJob">Indicates that the job is a sub job</param>
        /// <param name="processId">id of the process</param> 
        /// <returns>xml representing map control for the job</returns>
        public string GetMapControlXML(JobIdentity jobIdentity, string cachedMapControlXml, bool useLiveDB, bool isSubJob, string processId)
        {
            // Overwritten only at the end of a successful build; every failure path throws
            // instead.
            string mapControlXml = string.Empty;
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
                // The filter is keyed by job id and chooses live or archive storage through
                // UseLiveDB.
                JobFilter jobFilter = new JobFilter();
                jobFilter.Id = jobIdentity.Id;
                jobFilter.UseLiveDB = useLiveDB;

                Job job = this.ReadJob(jobFilter,false);

                // Localisation runs before the summary is written, so the XML holds the localised
                // values.
                LocalizationHelper.LocalizeJob(job);
                //create the final document 
                XmlDocument outputXmlDocument = new XmlDocument();
                // All sections below are added to this single document under the jobproperties
                // root.
                XmlElement jobPropertiesElement = outputXmlDocument.CreateElement("jobproperties");
                outputXmlDocument.AppendChild(jobPropertiesElement);

                // The helpers run in a fixed order on the same document: job summary, history for
                // the job's process id and version, activity status, then embedded processes.
                RetrieveJobSummaryXml(job, outputXmlDocument);

                GetHistoryDetailsAsXml(jobIdentity, job.ProcessId, job.ProcessVersion, useLiveDB, outputXmlDocument, isSubJob);

                // The activity repository takes the cached map control XML and the given process
                // id, and adds activities of every live status.
                RepositoryFactory.CreateActivityRepository().GetXmlActivitiesForJobWithStatus(jobIdentity.Id, LiveActivityStatus.All, outputXmlDocument, cachedMapControlXml, processId);

                this.GetEmbeddedProcessesAsXml(jobIdentity.Id, outputXmlDocument);

                // InnerXml gives the whole document serialised as one string, without an XML
                // declaration.
                mapControlXml = outputXmlDocument.InnerXml;
            }
            catch (DbException sqle)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToRetrieveJob, sqle);
            }
            return mapControlXml;
        }

        /// <summary>
        /// Checks whether the given resource may view the given job.
        /// </summary>
        /// <param name="jobId">id of the job</param>
        /// <param name="resourceId">id of the resource</param>
        /// <param name="processId">id of the process</param>
        /// <param name="isDebugMode">indicates whether the job runs in debug mode</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required to avoid too many changes in calling function code")]
        public void CheckJobViewAccessForResource(string jobId, string resourceId, string processId, bool isDebugMode = false)
        {
            // processId is not validated and is passed on as given; isDebugMode defaults to false
            // for callers that omit it.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Jobid", jobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            try
            {
                // The method returns nothing, so callers learn the result of the check only
                // through an exception; database errors are wrapped below.
                this.InternalCheckJobViewAccessForResource(jobId, resourceId, processId, isDebugMode);
            }
            catch (DbException sqle)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToRetrieveJob, sqle);
            }
        }
    }

}
