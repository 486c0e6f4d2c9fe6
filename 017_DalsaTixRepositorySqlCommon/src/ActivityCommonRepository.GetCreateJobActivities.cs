/*
 * Reads workflow activity data from SQL Server. It looks up live activities by resource or by
 * identity, lists activity names for a process, returns a live activity's pool id and resource
 * count, and fills create-job, create-sub-job and script activity objects in place. Each public
 * method validates its argument, builds its own DatabaseAccessor on the main connection string,
 * runs parameterized SQL, reads columns by ordinal, and rethrows any DbException as a system
 * exception coded DatbaseAccessFailed. The two create-job fillers share GetCreateJobSQLString.
 * Each then looks up the target process name at its highest version and loads input/output
 * variables.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using System.Globalization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Database;
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Nodes;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Variables;


namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// This class handles the database operations performed on activities.
    /// </summary>
    public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
    {
        #region IActivityRepository Members

        /// <summary>
        /// Fetches the live activities performed by a resource.
        /// </summary>
        /// <param name="jobActivityUserFilter">Resource and status filter</param>
        /// <returns> List of JobActivityIdentity </returns>
        public JobActivityIdentityCollection GetJobActivitiesForUser(JobActivityUserFilter jobActivityUserFilter)
        {
            // Validation runs before any database work, so a null filter fails without opening a
            // connection.
            ArgumentValidator.ValidateForNotNull("jobActivityUserFilter", jobActivityUserFilter);

            // The collection is created before the try, so a resource with no matching rows yields
            // an empty collection rather than null.
            JobActivityIdentityCollection jobActivityCollection = new JobActivityIdentityCollection();
            try
            {
                // A fresh accessor is built on every call; no connection or command is shared
                // between the methods of this class.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // NOLOCK lets the read see uncommitted rows, so an activity that is still being
                // changed may be returned. The five selected columns are read by position below,
                // so their order here must match the reads of ordinals 0 to 4.
                string sqlCommand = @"SELECT LIVE_ACTIVITY.JOB_ID,LIVE_ACTIVITY.NODE_ID, LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT, LIVE_ACTIVITY.SUB_NODE_ID, LIVE_ACTIVITY.NODE_NAME FROM LIVE_ACTIVITY WITH (NOLOCK)
                                WHERE PERFORMING_RESOURCE_ID = @RESOURCEID";
                ActivitySqlGenerator activitySqlGenerator = new ActivitySqlGenerator();
                // The generator turns the status filter into a list for an IN clause. When it
                // returns null or empty, no status condition is appended and every live activity
                // of the resource is returned, whatever its status.
                string filter = activitySqlGenerator.GetCommaSeparatedActivityStatusesFilter1(jobActivityUserFilter.StatusFilter);
                if (!string.IsNullOrEmpty(filter))
                    sqlCommand = sqlCommand + " AND ACTIVITY_STATUS IN " + filter;

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                // The resource Id is turned into a string and then into bytes so it can be
                // compared with the binary PERFORMING_RESOURCE_ID column.
                databaseAccessor.AddInParameter(dbCommand, "@RESOURCEID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityUserFilter.ResourceIdentity.Id.ToString()));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        JobActivityIdentity jobActivityIdentity = new JobActivityIdentity();
                        // Column 0 is cast straight to byte[] and converted back to the string
                        // form used for job ids elsewhere in this class.
                        jobActivityIdentity.JobId = BinaryConverter.ConvertByteToString((byte[])(dataReader.GetColumnValue(0)));
                        // Convert.ToInt16 throws OverflowException for values outside the short
                        // range. That exception is not a DbException, so it passes through the
                        // catch below unwrapped.
                        jobActivityIdentity.NodeId = Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        jobActivityIdentity.EmbeddedProcessCount = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        jobActivityIdentity.SubNodeId = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // Trim strips whitespace on both sides; for example "Approve   " becomes
                        // "Approve".
                        jobActivityIdentity.NodeName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();

                        jobActivityCollection.Add(jobActivityIdentity);
                    }
                }

            }
            catch (DbException e)
            {
                // Only DbException is wrapped here; cast, format and overflow errors from the
                // mapping above reach the caller as they are.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatbaseAccessFailed, e);
            }

            return jobActivityCollection;
        }

        /// <summary>
        /// This function returns the name of the live activity.
        /// </summary>
        /// <param name="jobActivityIdentity">Identity of the live activity</param>
        /// <returns>string activity name</returns>
        public string GetActivityName(JobActivityIdentity jobActivityIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            // Empty string is the result when no live activity matches the identity; callers get
            // no exception for a missing row.
            string activityName = string.Empty;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // SUB_NODE_ID is not part of this key, so the name is chosen by job, embedded
                // process count and node only.
                string sqlCommand = @"SELECT NODE_NAME FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EmbeddedProcessCount AND NODE_ID = @NodeId";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                databaseAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                databaseAccessor.AddInParameter(dbCommand, "@EmbeddedProcessCount", System.Data.DbType.Int32, jobActivityIdentity.EmbeddedProcessCount);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", System.Data.DbType.Int32, jobActivityIdentity.NodeId);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is read; if several rows match, which one is returned
                    // depends on the order the database produces.
                    if (dataReader.Read())
                    {
                        // Only trailing whitespace is removed here, whereas
                        // GetJobActivitiesForUser trims both ends of the same column.
                        activityName = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).TrimEnd();
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatbaseAccessFailed, e);
            }

            return activityName;
        }


        /// <summary>
        ///Gets the activity names for the passed in process
        /// </summary>
        /// <param name="processIdentity">Identity of the process</param>
        /// <param name="manualOnly">Return activities which are manual only</param>
        /// <returns>activity name list</returns>
        public List<string> GetActivityNames(ProcessIdentity processIdentity, bool manualOnly)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            List<string> activityNames = new List<string>();
            try
            {
                // The statement is assembled in pieces because the WHERE clause depends on both
                // manualOnly and the process identity.
                StringBuilder sqlCommand = new StringBuilder();

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // With manualOnly the text already ends in a WHERE clause, so any process
                // condition added later must start with AND; without it the process condition must
                // open the WHERE.
                if (manualOnly)
                    sqlCommand.Append("SELECT DISTINCT ACTIVITY_NAME FROM ACTIVITY WHERE AUTOMATIC = 0 ");
                else
                    sqlCommand.Append("SELECT DISTINCT ACTIVITY_NAME FROM ACTIVITY");

                // An empty process Id adds no process condition at all, so distinct names are read
                // from the whole ACTIVITY table (still limited to AUTOMATIC = 0 when manualOnly is
                // set).
                if (!string.IsNullOrEmpty(processIdentity.Id))
                {
                    if (manualOnly)
                        sqlCommand.Append(" AND ");
                    else
                        sqlCommand.Append(" WHERE ");
                }

                // Version 0 means "latest". For a process stored at versions 1, 2 and 3, Version 0
                // makes the subquery pick 3, while Version 2 uses 2 directly.
                if (!string.IsNullOrEmpty(processIdentity.Id) && processIdentity.Version != 0)
                    sqlCommand.Append(@"PROCESS_ID = @ProcessId AND VERSION = @Version ");
                else if (!string.IsNullOrEmpty(processIdentity.Id) && processIdentity.Version == 0)
                    sqlCommand.Append(@"PROCESS_ID = @ProcessId AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId )");

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand.ToString());

                // These branches mirror the SQL branches above so that every placeholder in the
                // text gets a parameter. A change to one set of conditions must be made in the
                // other too.
                if (!string.IsNullOrEmpty(processIdentity.Id) && processIdentity.Version != 0d)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    // The version is bound as Decimal to match the VERSION column comparisons in
                    // the SQL above.
                    databaseAccessor.AddInParameter(dbCommand, "@Version", System.Data.DbType.Decimal, processIdentity.Version);
                }
                else if (!string.IsNullOrEmpty(processIdentity.Id) && processIdentity.Version == 0d)
                {
                    // In the latest-version branch @ProcessId appears twice in the text but is
                    // bound once, and that single parameter serves both uses.
                    databaseAccessor.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                }

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        // Names are added untrimmed, unlike the other readers in this class;
                        // DISTINCT in the query keeps exact duplicates out of the list.
                        activityNames.Add(Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture));
                    }
                }

            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatbaseAccessFailed, e);
            }

            return activityNames;
        }


        /// <summary>
        /// This function returns the live Activity Pool Id.
        /// </summary>
        /// <param name="jobActivityIdentity">jobNodeIdentity</param>
        /// <returns>short poolid</returns>
        public short GetLiveActivityPoolId(JobActivityIdentity jobActivityIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobActivityIdentity);
            // Zero is only the initial value; a missing activity throws below instead of returning
            // it.
            short poolId = 0;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The join takes POOLID from the ACTIVITY definition with the same node, version
                // and process as the live row, so the pool comes from the process version the job
                // is actually running.
                string sqlCommand = @"SELECT ACTIVITY.POOLID FROM ACTIVITY, LIVE_ACTIVITY WHERE LIVE_ACTIVITY.NODE_ID = ACTIVITY.NODE_ID AND 
							  LIVE_ACTIVITY.VERSION = ACTIVITY.VERSION AND LIVE_ACTIVITY.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
							  LIVE_ACTIVITY.JOB_ID = @JobId AND LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = @EPC AND LIVE_ACTIVITY.NODE_ID = @NodeId";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                databaseAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                databaseAccessor.AddInParameter(dbCommand, "@EPC", System.Data.DbType.Decimal, jobActivityIdentity.EmbeddedProcessCount);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", System.Data.DbType.Int32, jobActivityIdentity.NodeId);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Exactly one row is expected; extra rows are ignored and the first row's pool
                    // id is used.
                    if (dataReader.Read())
                    {
                        poolId = (Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        //no activity found
                        throw ExceptionHandler.CreateUserException(ErrorCode.ActivityValidationFailed, null);
                    }
                }

            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatbaseAccessFailed, e);
            }

            return poolId;
        }

        /// <summary>
        /// This function returns the number of distinct resources assigned to the live activity.
        /// </summary>
        /// <param name="jobNodeIdentity">Identity of the live activity</param>
        /// <returns>live activity resource count</returns>
        public int GetLiveActivityResourceCount(JobNodeIdentity jobNodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);
            // Unlike the other lookups here, the job Id must also be non-empty, so an empty Id
            // fails before the query runs.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job Id", jobNodeIdentity.JobId);

            int resourceCount = 0;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Only rows with STATUS = 0 are counted, and each resource counts once. Rows
                // (A,0), (A,0), (B,0), (C,1) give 2.
                string sqlCommand = @"SELECT COUNT (DISTINCT ASSIGNED_RESOURCE_ID) FROM LIVE_ACTIVITY_RESOURCE WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND 
						     NODE_ID = @NodeId AND STATUS = 0";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                databaseAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobNodeIdentity.JobId));
                databaseAccessor.AddInParameter(dbCommand, "@EPC", System.Data.DbType.Decimal, jobNodeIdentity.EmbeddedProcessCount);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", System.Data.DbType.Int32, jobNodeIdentity.NodeId);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // COUNT always yields one row, and its value is 0 when nothing matches, so a
                    // missing activity reads as 0 rather than an error.
                    if (dataReader.Read())
                    {
                        resourceCount = Convert.ToInt32(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }

            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatbaseAccessFailed, e);
            }

            return resourceCount;
        }

        /// <summary>
        /// This function fetches values of Create New Job from Database.
        /// </summary>
        /// <param name="createNewJobActivity">Activity to fill</param>
        public void GetCreateNewJobActivity(CreateNewJobActivity createNewJobActivity)
        {
            ArgumentValidator.ValidateForNotNull("CreateNewJobActivity", createNewJobActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", createNewJobActivity.Process.Identity);
            ArgumentValidator.ValidateForNotNull("ProcessSummary", createNewJobActivity.Process);

            try
            {
                // The process type read here decides below whether missing variable display names
                // are looked up against the case or the server.
                ProcessIdentity processIdentity = createNewJobActivity.Process.Identity;
                ProcessType processType = createNewJobActivity.Process.ProcessType;
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // GetCreateJobSQLString is the same query used by GetCreateSubJobActivity. Its
                // columns are read by ordinal: 0 target process id, 1 and 4 selected variable id
                // and display name, 2 create job type, 3 reference type, 5 and 6 process-id
                // variable, 7 and 8 process-name variable.
                string sqlCommand = GetCreateJobSQLString();

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // The version goes through double and is bound as Decimal, the same way the
                // sub-job and script readers bind it.
                databaseAccessor.AddInParameter(dbCommand, "@Version", System.Data.DbType.Decimal, Convert.ToDouble(processIdentity.Version));
                // The node Id string must parse as an integer. A non-numeric Id throws
                // FormatException, which is not wrapped by the DbException catch.
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", System.Data.DbType.Int32, Convert.ToInt32(createNewJobActivity.Identity.Id));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // If several rows come back, each pass replaces the variables, so the last row
                    // wins. If none come back, the activity keeps its prior values and the name
                    // lookup below uses the existing CreateJobProcess.Id.
                    while (dataReader.Read())
                    {
                        // A new VariableIdentity per row keeps values from an earlier row from
                        // leaking into this one.
                        createNewJobActivity.SelectedVariable = new VariableIdentity();
                        // CreateJobProcess is written into, not created, so the caller must supply
                        // a non-null instance.
                        createNewJobActivity.CreateJobProcess.Id = BinaryConverter.ConvertByteToString((byte[])(dataReader.GetColumnValue(0)));

                        if (!dataReader.IsDBNull(1))
                            createNewJobActivity.SelectedVariable.Id = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                        if (!dataReader.IsDBNull(4))
                            createNewJobActivity.SelectedVariable.DisplayName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();

                        // For case processes a selected variable without a display name is
                        // resolved against the case that owns it, at version 0.
                        if (processType == ProcessType.Case && string.IsNullOrEmpty(createNewJobActivity.SelectedVariable.DisplayName))
                        {
                            VariableIdentity caseVariableIdentity = new VariableIdentity();
                            caseVariableIdentity.Id = createNewJobActivity.SelectedVariable.Id;
                            caseVariableIdentity.OwnerId = createNewJobActivity.Process.AssociatedCase.CaseId;
                            caseVariableIdentity.Version = 0d;

                            IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();
                            createNewJobActivity.SelectedVariable.DisplayName = variableRepository.GetVariableDisplayName(caseVariableIdentity);

                        }

                        // Column 2 is read without a null check and cast to CreateJobType through
                        // its short value.
                        createNewJobActivity.CreateJobType = (DalsaTix.Core.Model.Enumerations.CreateJobType)Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        if (!dataReader.IsDBNull(3))
                            createNewJobActivity.ReferenceType = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        createNewJobActivity.CreateJobProcessIdVariable = new VariableIdentity();
                        createNewJobActivity.CreateJobProcessNameVariable = new VariableIdentity();

                        // A value in either variable column marks the process to create as
                        // dynamic. IsDynamicProcess is only ever set to true here, never reset to
                        // false.
                        if (!dataReader.IsDBNull(5))
                        {
                            createNewJobActivity.CreateJobProcessIdVariable.Id = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                            createNewJobActivity.IsDynamicProcess = true;
                        }

                        if (!dataReader.IsDBNull(6))
                            createNewJobActivity.CreateJobProcessIdVariable.DisplayName = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();

                        if (!dataReader.IsDBNull(7))
                        {
                            createNewJobActivity.CreateJobProcessNameVariable.Id = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                            createNewJobActivity.IsDynamicProcess = true;
                        }

                        if (!dataReader.IsDBNull(8))
                            createNewJobActivity.CreateJobProcessNameVariable.DisplayName = Convert.ToString(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();

                        // Display names missing from the row are filled by
                        // GetCreateNewJobVariableDisplayName, which picks case or server ownership
                        // from the process type.
                        if (!string.IsNullOrEmpty(createNewJobActivity.CreateJobProcessIdVariable.Id) && string.IsNullOrEmpty(createNewJobActivity.CreateJobProcessIdVariable.DisplayName))
                            createNewJobActivity.CreateJobProcessIdVariable.DisplayName = GetCreateNewJobVariableDisplayName(createNewJobActivity.CreateJobProcessIdVariable.Id, processType, createNewJobActivity.Process.AssociatedCase.CaseId);

                        if (!string.IsNullOrEmpty(createNewJobActivity.CreateJobProcessNameVariable.Id) && string.IsNullOrEmpty(createNewJobActivity.CreateJobProcessNameVariable.DisplayName))
                            createNewJobActivity.CreateJobProcessNameVariable.DisplayName = GetCreateNewJobVariableDisplayName(createNewJobActivity.CreateJobProcessNameVariable.Id, processType, createNewJobActivity.Process.AssociatedCase.CaseId);
                    }
                }

                // The name always comes from the highest version of the target process, whatever
                // version the activity row refers to.
                sqlCommand = @"SELECT PROCESS_NAME FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND 
							VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)";

                dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                // This uses the target process id just read from the first query, not the id of
                // the process that owns the activity.
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(createNewJobActivity.CreateJobProcess.Id));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        createNewJobActivity.CreateJobProcess.Name = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    }
                }

                // Input/output variables are loaded after the process id and name are set, once
                // with each flag value; the sub-job argument is null because this is the
                // create-new-job path.
                this.GetCreateNewJobInputOutputVariables(createNewJobActivity, null, true);
                this.GetCreateNewJobInputOutputVariables(createNewJobActivity, null, false);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatbaseAccessFailed, e);
            }
        }

        /// <summary>
        /// This function fetches values of Create New Sub Job from Database.
        /// </summary>
        /// <param name="createSubJobActivity">Activity to fill</param>
        public void GetCreateSubJobActivity(CreateSubJobActivity createSubJobActivity)
        {
            ArgumentValidator.ValidateForNotNull("createSubJobActivity", createSubJobActivity);
            // Unlike the create-new-job path, there is no separate check on Process, and columns 1
            // to 4 (selected variable, create job type, reference type) are not read.
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", createSubJobActivity.Process.Identity);

            try
            {
                ProcessIdentity processIdentity = createSubJobActivity.Process.Identity;
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                ProcessType processType = createSubJobActivity.Process.ProcessType;

                string sqlCommand = GetCreateJobSQLString();

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", System.Data.DbType.Decimal, Convert.ToDouble(processIdentity.Version));
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", System.Data.DbType.Int32, Convert.ToInt32(createSubJobActivity.Identity.Id));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        // As in GetCreateNewJobActivity, the last returned row decides the target
                        // process id.
                        createSubJobActivity.CreateSubJobProcess.Id = BinaryConverter.ConvertByteToString((byte[])(dataReader.GetColumnValue(0)));

                        // Both variable identities are recreated on every row, so a row with NULL
                        // in columns 5 to 8 leaves them empty rather than keeping earlier values.
                        createSubJobActivity.CreateSubJobProcessIdVariable = new VariableIdentity();
                        createSubJobActivity.CreateSubJobProcessNameVariable = new VariableIdentity();

                        if (!dataReader.IsDBNull(5))
                        {
                            createSubJobActivity.CreateSubJobProcessIdVariable.Id = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                            // Either variable column present marks the sub-job process as dynamic;
                            // the flag is never cleared here.
                            createSubJobActivity.IsDynamicProcess = true;
                        }

                        if (!dataReader.IsDBNull(6))
                            createSubJobActivity.CreateSubJobProcessIdVariable.DisplayName = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();

                        if (!dataReader.IsDBNull(7))
                        {
                            createSubJobActivity.CreateSubJobProcessNameVariable.Id = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                            createSubJobActivity.IsDynamicProcess = true;
                        }

                        if (!dataReader.IsDBNull(8))
                            createSubJobActivity.CreateSubJobProcessNameVariable.DisplayName = Convert.ToString(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();

                        // Missing display names are resolved through the same helper as the
                        // create-new-job path, using the case id for case processes.
                        if (!string.IsNullOrEmpty(createSubJobActivity.CreateSubJobProcessIdVariable.Id) && string.IsNullOrEmpty(createSubJobActivity.CreateSubJobProcessIdVariable.DisplayName))
                            createSubJobActivity.CreateSubJobProcessIdVariable.DisplayName = GetCreateNewJobVariableDisplayName(createSubJobActivity.CreateSubJobProcessIdVariable.Id, processType, createSubJobActivity.Process.AssociatedCase.CaseId);

                        if (!string.IsNullOrEmpty(createSubJobActivity.CreateSubJobProcessNameVariable.Id) && string.IsNullOrEmpty(createSubJobActivity.CreateSubJobProcessNameVariable.DisplayName))
                            createSubJobActivity.CreateSubJobProcessNameVariable.DisplayName = GetCreateNewJobVariableDisplayName(createSubJobActivity.CreateSubJobProcessNameVariable.Id, processType, createSubJobActivity.Process.AssociatedCase.CaseId);
                    }
                }

                // VERSION is selected as well, so the sub-job process records the highest version
                // it will run at.
                sqlCommand = @"SELECT PROCESS_NAME, VERSION FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND 
							VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)";

                dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(createSubJobActivity.CreateSubJobProcess.Id));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        createSubJobActivity.CreateSubJobProcess.Name = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // Version is replaced by the highest stored version; for a process at
                        // versions 1 and 4 it becomes 4.
                        createSubJobActivity.CreateSubJobProcess.Version = Convert.ToDouble(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }

                // The create-new-job argument is null here so the helper fills the sub-job object;
                // the flag is called once with each value.
                this.GetCreateNewJobInputOutputVariables(null, createSubJobActivity, true);
                this.GetCreateNewJobInputOutputVariables(null, createSubJobActivity, false);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatbaseAccessFailed, e);
            }
        }

        /// <summary>
        /// This function fetches display name of Variable.
        /// </summary>
        private string GetCreateNewJobVariableDisplayName(string variableId, ProcessType processType, string caseId)
        {
            // Version 0 is always used, and only the owner varies by process type.
            VariableIdentity variableIdentity = new VariableIdentity();
            variableIdentity.Id = variableId;
            variableIdentity.Version = 0d;

            // Case processes own their variables through the case id; every other process type
            // uses GlobalSettings.ServerId as the owner.
            if (processType == ProcessType.Case)
                variableIdentity.OwnerId = caseId;
            else
                variableIdentity.OwnerId = GlobalSettings.ServerId;

            // A new variable repository is created on each call, so resolving several names costs
            // one repository per name.
            IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();
            return variableRepository.GetVariableDisplayName(variableIdentity);
        }

        /// <summary>
        /// This function gets values of script activity for display.
        /// </summary>
        /// <param name="scriptActivity">Activity to fill</param>
        public void GetScriptActivity(ScriptActivity scriptActivity)
        {
            ArgumentValidator.ValidateForNotNull("ScriptActivity", scriptActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", scriptActivity.Process.Identity);

            try
            {
                ProcessIdentity processIdentity = scriptActivity.Process.Identity;
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                StringBuilder sqlCommand = new StringBuilder();

                // The tabs and line breaks inside the literal are only whitespace to SQL Server
                // and do not change the query.
                sqlCommand.Append("\tSELECT SCRIPT, SCRIPT_ENGINE_NAME, USE_PRELOAD_SCRIPT\r\n\t\t\t\t\t\t\tFROM ACTIVITY\r\n\t\t\t\t\t\t\tWHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId");

                // Library items also filter by activity name. The matching parameter is bound
                // below under the same condition, so the two checks must stay in step.
                if (scriptActivity.IsLibraryItem)
                    sqlCommand.Append(" AND ACTIVITY_NAME = @ActivityName ");

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand.ToString());

                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", System.Data.DbType.Decimal, Convert.ToDouble(processIdentity.Version));
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", System.Data.DbType.Int32, Convert.ToInt32(scriptActivity.Identity.Id));

                if (scriptActivity.IsLibraryItem)
                    databaseAccessor.AddInParameter(dbCommand, "@ActivityName", System.Data.DbType.String, scriptActivity.Identity.Name);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // If several rows match, each pass overwrites the script fields and the last
                    // row wins; with no rows the fields keep their prior values.
                    while (dataReader.Read())
                    {
                        scriptActivity.Script = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // ScriptingLanguage is written into, so it must already be non-null on the
                        // activity passed in.
                        scriptActivity.ScriptingLanguage.ProgId = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        // Convert.ToBoolean turns the stored flag into true or false; a NULL value
                        // here would throw rather than default.
                        scriptActivity.PreloadRunDataExchangeFunction = Convert.ToBoolean(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }
                }

                // The standard variables are loaded inside the same try, so a DbException raised
                // there is wrapped the same way as those from the script query.
                GetStandardActivityVariables(processIdentity, scriptActivity);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatbaseAccessFailed, e);
            }
        }

        #endregion
    }
}
