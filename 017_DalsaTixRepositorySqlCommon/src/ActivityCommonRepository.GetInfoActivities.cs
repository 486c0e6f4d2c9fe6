/*
 * Loads the stored per-node settings of sleep, capture, job owner, job variable info and resource
 * info activities from the main database into the objects passed in, and lists overdue and on-hold
 * live activities. Most readers build a parameterised query keyed by the process id (sent as
 * binary), the process version and the node id, run it through a new DatabaseAccessor, and copy
 * the columns onto the activity; where a loop reads several rows, the last row's values remain.
 * The public readers call the private helpers at the end to fill mappings, input variables and
 * display names, and the job variable reader must load the source process before it reads its
 * mappings. DbException is rethrown as a SystemDatabaseError system exception, while any other
 * exception passes through unchanged.
 */
#pragma warning disable 419
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.CaseProcesses;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Targets;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.DynamicResources;

    /// <summary>
    /// This implements of IActivityRepository for native database access
    /// </summary>
    public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
    {
        #region IActivityRepository Members

        /// <summary>
        /// This method will get the sleep activity details
        /// </summary>
        /// <param name="sleepActivity">Activity details that needs to be loaded</param>
        public void GetSleepActivity(SleepActivity sleepActivity)
        {
            // Both checks run before the try block, so a null activity or a missing process
            // identity fails in the validator and is never reported as a database error.
            ArgumentValidator.ValidateForNotNull("SleepActivity", sleepActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", sleepActivity.Process.Identity);

            // All new types of sleep activities with the same fields can be merged into the below if condition clause.
            try
            {
                // The sleep period is selected by the owning process's id and version plus the
                // activity's node id; the same three keys pick the row in each per-node reader
                // below.
                ProcessIdentity processId = sleepActivity.Process.Identity;
                // Each call opens its own accessor on the main connection string; nothing is
                // shared between calls of this class.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);

                string query = @"	SELECT SLEEP_PERIOD_IN_SECONDS
								FROM ACTIVITY
								WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                // The process id string is converted to bytes for the binary key, the version goes
                // in as a Decimal parameter built from a double, and the node id is converted to
                // Int32.
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, Convert.ToDouble(processId.Version));
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int32, Convert.ToInt32(sleepActivity.Identity.Id));

                // The reader is disposed by the using block even when a conversion inside the loop
                // throws.
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // If several rows match, each one overwrites SleepDuration so the last wins;
                    // if none match, SleepDuration keeps the value it already had.
                    while (dbReader.Read())
                    {
                        // The column holds whole seconds, e.g. a stored 300 becomes the int 300
                        // and is passed to Duration.ConvertFromSeconds; a NULL column would make
                        // the conversion yield 0.
                        int duration = Convert.ToInt32(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        sleepActivity.SleepDuration = Duration.ConvertFromSeconds(duration);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped, passing the original exception to
                // CreateSystemException with ErrorCode.SystemDatabaseError.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseError, dbException);
            }
        }

        /// <summary>
        /// This method will get the capture activity variable details
        /// </summary>
        /// <param name="jobType"></param>
        /// <param name="nodeId">nodeId of the capture activity</param>
        /// <param name="processIdentity">Process identity of the process containing the capture activity</param>
        /// <param name="embeddedProcess">if the process is embedded, then true else false</param>
        /// <returns>Variable of the capture activity</returns>
        public Variable GetDocOrFolderVariableForCaptureActivity(JobType jobType, short nodeId, ProcessIdentity processIdentity, bool embeddedProcess)
        {
            ArgumentValidator.ValidateForNotNull("jobType", jobType);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // The id must be non-empty because it becomes the binary @ProcessId parameter below.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", processIdentity.Id);

            try
            {
                // Stays null when the query returns no row, and that null is what the caller
                // receives.
                Variable captureVariable = null;
              
                // Get the associated case id and version if the main process is case else
                // returns null
                CaseIdentity associatedCaseProcess = null;
                
                // In case if the jobType is Map and Embedded processes the branch points to same node id if the process belongs to a branch activity
                // Embedded Process will be a branch activity in this scenario.so delay to get the associated case process
                if ((jobType == JobType.Map ) || embeddedProcess )
                {
                    // Only Map jobs and embedded processes look up the owning case; for any other
                    // call associatedCaseProcess stays null and only the first part of the query
                    // runs.
                    associatedCaseProcess = RepositoryFactory.CreateProcessRepository().GetAssociatedCaseIdAndVersionOfMap(processIdentity);
                }

                // Checks if the associated case is not null. Also checks if the case id of
                // the process is different. This is used to write the correct query. because
                // bug 91016 is possible only in case model.
                bool isCaseProcess = false;
                // The case part is added only when a case was found, its id is non-empty and it
                // differs from the process id in an ordinal, case-insensitive comparison; e.g.
                // case id "ab12" against process id "AB12" counts as equal and keeps isCaseProcess
                // false.
                if (associatedCaseProcess != null && !string.IsNullOrEmpty(associatedCaseProcess.CaseId)
                    && string.Compare(associatedCaseProcess.CaseId, processIdentity.Id, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    isCaseProcess = true;
                }

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);

                // The first part returns Document and DocumentFolder variables that are bound to
                // this node in ACTIVITY_VARIABLE and owned by the process itself, joined on owner,
                // version and variable id; NOLOCK reads without taking shared locks, so
                // uncommitted rows can be returned.
                string query = @"SELECT V.VAR_ID, V.VAR_TYPE, V.OWNER_ID
                               FROM VARIABLE V (NOLOCK) 
                               INNER JOIN ACTIVITY_VARIABLE AV (NOLOCK) 
                                    ON V.OWNER_ID = AV.PROCESS_ID AND V.VERSION = AV.VERSION and V.VAR_ID = AV.VAR_ID
                               WHERE AV.PROCESS_ID = @ProcessId AND AV.VERSION = @Version AND AV.NODE_ID = @NodeId AND 
                                     V.VAR_TYPE IN (@DocVar, @Fol)";

                // if this is case process then also check if the variable is binded to the activity and the 
                // process id is not the same
                // the above query does not capture various scenario posisble in case which causes bug 58275
                if (isCaseProcess)
                {
                    // The second part returns variables with the same ids owned by the associated
                    // case version, still requiring the node's ACTIVITY_VARIABLE binding, so a
                    // case-owned document or folder variable comes back with the case as its
                    // owner; UNION ALL keeps rows from both parts without removing duplicates.
                    query += @"  UNION ALL

                               SELECT V.VAR_ID, V.VAR_TYPE, V.OWNER_ID
                               FROM VARIABLE V (NOLOCK) 
                               WHERE V.OWNER_ID = @AssociatedCaseId and V.VERSION = @AssociatedCaseVersion 
                                     AND V.VAR_TYPE IN (@DocVar, @Fol) AND 
                                     EXISTS (SELECT 1 FROM ACTIVITY_VARIABLE AV 
                                             WHERE AV.PROCESS_ID = @ProcessId AND AV.VERSION = @Version AND AV.NODE_ID = @NodeId AND 
                                                   AV.VAR_ID = V.VAR_ID)";                
                }

                // The command takes the final text, so the UNION part has to be appended before
                // this line.
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);

                // Add the associated case and version if needed
                if (isCaseProcess)
                {
                    // need to get this id because in process both variable exist and both are case variables
                    // so we need to identify the variable infor from the case and not from the process. both
                    // variable exist in process and case also including the attributes
                    dbAccessor.AddInParameter(dbCommand, "@AssociatedCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(associatedCaseProcess.CaseId));
                    // The case parameters are added only when the UNION part uses them; the case
                    // version goes in as a plain Decimal, while the process version below gets
                    // explicit precision and scale.
                    dbAccessor.AddInParameter(dbCommand, "@AssociatedCaseVersion", DbType.Decimal, associatedCaseProcess.Version);
                }


                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // Precision 8 with scale 3, as in SQL decimal(8,3), allows five integer digits and
                // three decimals, e.g. version 12.5 is sent as 12.500.
                dbAccessor.AddDecimalInParameterWithPrecision(dbCommand, "@Version", processIdentity.Version, 8, 3); 
                // nodeId is already a short, so it is passed as Int16 without conversion, unlike
                // the Int32 node parameters in the other readers.
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);
                // The two enum members are converted to Int16 so both IN lists compare VAR_TYPE
                // against the same Int16 values.
                dbAccessor.AddInParameter(dbCommand, "@DocVar", DbType.Int16, Convert.ToInt16(VariableType.Document, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(dbCommand, "@Fol", DbType.Int16, Convert.ToInt16(VariableType.DocumentFolder, CultureInfo.InvariantCulture));

                // The reader's using block closes it before the variable is returned.
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first returned row is used; the query has no ORDER BY, so when both
                    // parts or several bindings match, the database decides which row comes first.
                    if (dbReader.Read())
                    {
                        captureVariable = new Variable();
                        // The id is trimmed of surrounding whitespace, and the base and current
                        // variable types are both set to the single VAR_TYPE value.
                        captureVariable.Identity.Id = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        captureVariable.BaseVariableType = captureVariable.VariableType = (VariableType)Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // OWNER_ID is converted back from binary to the string id, so it names
                        // either the process or the associated case, depending on which part
                        // produced the row.
                        captureVariable.Identity.OwnerId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(2));
                    }
                }

                return captureVariable;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseError, dbException);
            }
        }

        /// <summary>
        /// Retrieves data for JobOwner Activity
        /// </summary>
        /// <param name="jobOwnerActivity">JobOwner Activity for which the information is required</param>
        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "Since it is a query generated on the server side, it is okay to suppress the warning.")]
        public void GetJobOwnerActivity(JobOwnerActivity jobOwnerActivity)
        {
            ArgumentValidator.ValidateForNotNull("JobOwnerActivity", jobOwnerActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", jobOwnerActivity.Process.Identity);

            try
            {
                // Created before the query because it is needed after the read to resolve runtime
                // resource ids.
                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();

                ProcessIdentity processId = jobOwnerActivity.Process.Identity;
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);

                // JOB_OWNER_ID names a static owner resource and JOB_OWNER_VARID a variable
                // holding a dynamic owner; each column is checked for NULL separately below.
                string query = @"	SELECT JOB_OWNER_ID, JOB_OWNER_VARID
								FROM ACTIVITY
								WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, Convert.ToDouble(processId.Version));
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int32, Convert.ToInt32(jobOwnerActivity.Identity.Id));

                // Set once any row is read; runtime resolution below runs only then, so an
                // activity with no ACTIVITY row is left without an owner.
                bool found = false;
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        // An existing OwnerResource is reused, but StaticResource and
                        // DynamicResourceVariable are replaced on every row, so with several rows
                        // only the last row's values remain.
                        if (jobOwnerActivity.OwnerResource is null)
                        {
                            jobOwnerActivity.OwnerResource = new ActivityResource();
                        }

                        jobOwnerActivity.OwnerResource.StaticResource = new ResourceIdentity();
                        // A NULL or whitespace-only owner id leaves StaticResource.Id null;
                        // otherwise the trimmed id is looked up in AW_RESOURCE.
                        if (!dbReader.IsDBNull(0) && !string.IsNullOrWhiteSpace((dbReader.GetColumnValue(0)).ToString()))
                        {
                            jobOwnerActivity.OwnerResource.StaticResource.Id = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();

                            // A resource missing from AW_RESOURCE returns null, which leaves Name
                            // and ResourceType unset while the id is kept.
                            ResourceIdentity staticResource = GetResourceName(jobOwnerActivity.OwnerResource.StaticResource.Id);
                            if (staticResource != null)
                            {
                                jobOwnerActivity.OwnerResource.StaticResource.Name = staticResource.Name;
                                jobOwnerActivity.OwnerResource.StaticResource.ResourceType = staticResource.ResourceType;
                            }

                            // JobOwner first takes the static id; if the variable column is also
                            // set, the dynamic variable id below overwrites it.
                            jobOwnerActivity.JobOwner = jobOwnerActivity.OwnerResource.StaticResource.Id;
                        }
                        else
                        {
                            jobOwnerActivity.OwnerResource.StaticResource.Id = null;
                        }

                        // A fresh VariableIdentity is created on every row even when the column is
                        // NULL, so later code can read DynamicResourceVariable.Id without a null
                        // check on the identity.
                        jobOwnerActivity.OwnerResource.DynamicResourceVariable = new VariableIdentity();
                        if (!dbReader.IsDBNull(1))
                        {
                            jobOwnerActivity.OwnerResource.DynamicResourceVariable.Id = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                            // The display name is resolved against the process and, when the
                            // process has an associated case, that case's id; without a case null
                            // is passed.
                            jobOwnerActivity.OwnerResource.DynamicResourceVariable.DisplayName = this.GetDisplayName(jobOwnerActivity.OwnerResource.DynamicResourceVariable.Id, processId, jobOwnerActivity.Process.AssociatedCase?.CaseId);
                            // Dynamic is only ever set to true here; a row without a variable id
                            // leaves any earlier value in place.
                            jobOwnerActivity.OwnerResource.Dynamic = true;
                            jobOwnerActivity.JobOwner = jobOwnerActivity.OwnerResource.DynamicResourceVariable.Id;

                        }
                        else
                        {
                            jobOwnerActivity.OwnerResource.DynamicResourceVariable.Id = null;
                        }

                        found = true;
                    }
                }

                if (found)
                {
                    // Loads without GetRuntimeData stop here; with it, the stored ids are replaced
                    // by the resource ids used for the running job.
                    if (jobOwnerActivity.GetRuntimeData)
                    {
                        // A static owner takes priority: its id goes through
                        // GetResourceIdForDynamicResource, the result becomes JobOwner, and the
                        // variable lookup is skipped.
                        if (!string.IsNullOrEmpty(jobOwnerActivity.OwnerResource.StaticResource.Id))
                        {
                            jobOwnerActivity.OwnerResource.StaticResource.Id = resourceRepository.GetResourceIdForDynamicResource(jobOwnerActivity.OwnerResource.StaticResource.Id);
                            jobOwnerActivity.JobOwner = jobOwnerActivity.OwnerResource.StaticResource.Id;
                        }
                        else
                        {
                            // Otherwise the owner comes from the value of the dynamic resource
                            // variable, read first in the job's scope and, if not found there, in
                            // the associated case's scope.
                            string dynamicResourceId = string.Empty;
                            var variableRepository = RepositoryFactory.CreateVariableRepository();
                            VariableIdentity variableIdentity = new VariableIdentity();
                            variableIdentity.Id = jobOwnerActivity.OwnerResource.DynamicResourceVariable.Id;
                            // Version 0 and the owner id select the runtime instance of the
                            // variable; the owner is the job id unless a sub job id is set.
                            variableIdentity.Version = 0;
                            variableIdentity.OwnerId = jobOwnerActivity.JobId;
                            
                            // When a sub job id is present it replaces the job id as the
                            // variable's owner, while the filter below still names the main job
                            // id.
                            if (!string.IsNullOrEmpty(jobOwnerActivity.SubJobId))
                            {
                                variableIdentity.OwnerId = jobOwnerActivity.SubJobId;
                            }

                            Variable variable = new Variable();
                            VariableFilter variableFilter = new VariableFilter();
                            variableFilter.JobIdentity = new JobIdentity();
                            variableFilter.JobIdentity.Id = jobOwnerActivity.JobId;
                            // variable.Identity and variableFilter.VariableIdentity are the same
                            // object, so changing its OwnerId to the case id later applies to both
                            // in the second lookup.
                            variable.Identity = variableIdentity;
                            variableFilter.VariableIdentity = variableIdentity;
                            // The filter also carries the current server's id from GlobalSettings.
                            variableFilter.ServerId = DalsaTix.Core.Model.GlobalSettings.ServerId;

                            variableRepository.GetVariableValue(variable, variableFilter, false);
                            // A found value is used as the resource id as it stands, except for a
                            // VariableDefinition variable with a value, whose string
                            // DynamicResourceHelper parses as XML to take the id.
                            if (variable != null && variable.Found)
                            {
                                dynamicResourceId = Convert.ToString(variable.Value, CultureInfo.InvariantCulture);
                             
                                if (variable.VariableType == VariableType.VariableDefinition && variable.Value != null)
                                {
                                    dynamicResourceId = new DynamicResourceHelper().
                                        GetDynamicResourceIdFromXml(dynamicResourceId);
                                }
                            }
                            else
                            {
                                // Second attempt: the same identity is re-owned by the associated
                                // case, the filter's job id is emptied and the case is set, so the
                                // value is read from the case instead of the job.
                                variableIdentity.OwnerId = jobOwnerActivity.AssociatedCaseId;
                                variableFilter.JobIdentity = new JobIdentity();
                                variableFilter.JobIdentity.Id = string.Empty;
                                variableFilter.AssociatedCase = new CaseIdentity();
                                variableFilter.AssociatedCase.CaseId = jobOwnerActivity.AssociatedCaseId;

                                // The same Variable object is reused, so its Found flag and value
                                // after this call decide the outcome.
                                variableRepository.GetVariableValue(variable, variableFilter, false);
                                if (variable != null && variable.Found)
                                {
                                    dynamicResourceId = Convert.ToString(variable.Value, CultureInfo.InvariantCulture);
                                    if (variable.VariableType == VariableType.VariableDefinition && variable.Value != null)
                                    {
                                        dynamicResourceId = new DynamicResourceHelper().
                                       GetDynamicResourceIdFromXml(dynamicResourceId);
                                    }
                                }
                                else
                                {
                                    // With the variable in neither scope, a user exception with
                                    // VariableNotFoundError is thrown; it is not a DbException, so
                                    // it passes the catch below unchanged.
                                    throw ExceptionHandler.CreateUserException(ErrorCode.VariableNotFoundError, null);
                                }
                            }

                            // The resolved resource id replaces the variable id in
                            // DynamicResourceVariable and is copied to JobOwner and
                            // OwnerResource.Id, so after a runtime load the variable id is no
                            // longer held on the activity.
                            jobOwnerActivity.OwnerResource.DynamicResourceVariable.Id = resourceRepository.GetResourceIdForDynamicResource(dynamicResourceId);
                            jobOwnerActivity.JobOwner = jobOwnerActivity.OwnerResource.DynamicResourceVariable.Id;
                            jobOwnerActivity.OwnerResource.Id = jobOwnerActivity.OwnerResource.DynamicResourceVariable.Id;
                        }
                    }
                }       
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseError, dbException);
            }
        }

        /// <summary>
        /// Retrieves data for JobVariableInfo Activity
        /// </summary>
        /// <param name="jobVariableInfoActivity">JobVariableInfo Activity for which the information is required</param>
        public void GetJobVariableInfoActivity(JobVariableInfoActivity jobVariableInfoActivity)
        {
            ArgumentValidator.ValidateForNotNull("JobVariableInfoActivity", jobVariableInfoActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", jobVariableInfoActivity.Process.Identity);

            try
            {
                ProcessIdentity processId = jobVariableInfoActivity.Process.Identity;
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);

                // OUTPUT_VAR_ID is the variable in the source process and VARIABLE_ID the variable
                // in this process it maps to; a row whose OUTPUT_VAR_ID is JOBSPPID instead names
                // the variable that receives the job id.
                string query = @"	SELECT OUTPUT_VAR_ID, VARIABLE_ID
								FROM JOB_VARIABLE_NODE_MAP_INFO
								WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";

                // The command is built here but executed only after the three helper calls below
                // have finished.
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, Convert.ToDouble(processId.Version));
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int32, Convert.ToInt32(jobVariableInfoActivity.Identity.Id));

                // Get Job Id
                this.GetJobIdVariableIdentityDetails(jobVariableInfoActivity);

                // Get input variables
                this.GetInputVarablesForJobVariableInfoActivity(jobVariableInfoActivity);

                // Get jobvariable process node details
                this.GetJobVariableNodeDetails(jobVariableInfoActivity);

                // The helpers must run before this loop: GetJobVariableNodeDetails sets
                // JobVariableProcess, which names the source variables, and
                // GetJobIdVariableIdentityDetails may already have created JobIdVariable.
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    VariableMapping outputMappingVariable = null;
                    // Each row becomes either the job id variable or one output mapping; mappings
                    // are appended to the existing OutputMappingVariables, so loading the same
                    // activity twice adds them again.
                    while (dbReader.Read())
                    {
                        outputMappingVariable = new VariableMapping();
                        // The match against JOBSPPID is exact and case-sensitive after trimming;
                        // any other value is treated as a source variable id.
                        if (Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim() == "JOBSPPID")
                        {
                            if (jobVariableInfoActivity.JobIdVariable is null)
                            {
                                jobVariableInfoActivity.JobIdVariable = new Variable();
                            }

                            // With several JOBSPPID rows the last one wins; its display name is
                            // resolved in this activity's process.
                            jobVariableInfoActivity.JobIdVariable.Identity.Id = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                            jobVariableInfoActivity.JobIdVariable.Identity.DisplayName = this.GetDisplayName(jobVariableInfoActivity.JobIdVariable.Identity.Id, processId, null);
                        }
                        else
                        {
                            outputMappingVariable.SourceVariable.Identity.Id = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                            // The source name is resolved against JobVariableProcess, the target
                            // name against this activity's own process.
                            outputMappingVariable.SourceVariable.Identity.DisplayName = this.GetDisplayName(outputMappingVariable.SourceVariable.Identity.Id, jobVariableInfoActivity.JobVariableProcess, null);
                            outputMappingVariable.TargetVariable.Identity.Id = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                            outputMappingVariable.TargetVariable.Identity.DisplayName = this.GetDisplayName(outputMappingVariable.TargetVariable.Identity.Id, processId, null);
                            // Only mapping rows are added; a JOBSPPID row is not added to the
                            // list.
                            jobVariableInfoActivity.OutputMappingVariables.Add(outputMappingVariable);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseError, dbException);
            }
        }

        /// <summary>
        /// It retrieves the Data of the ResourceInfoActivity form the data source (Database) for a specified process identity and node id.
        /// </summary>
        /// <param name="resourceInfoActivity">ResourceInfoActivity for which the information is required</param>
        public void GetResourceInfoActivity(ResourceInfoActivity resourceInfoActivity)
        {
            ArgumentValidator.ValidateForNotNull("ResourceInfoActivity", resourceInfoActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", resourceInfoActivity.Process.Identity);

            try
            {
                // Unlike the other readers, this one runs its own query first and then calls the
                // helpers, which do not depend on IdentifierType.
                ProcessIdentity processIdentity = resourceInfoActivity.Process.Identity;
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);

                string query = @"	SELECT IDENTIFIER_TYPE
								FROM RESINFO_ACTIVITY_DETAILS
								WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, Convert.ToDouble(processIdentity.Version));
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int32, Convert.ToInt32(resourceInfoActivity.Identity.Id));

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // With several matching rows the last IDENTIFIER_TYPE wins, and with none
                    // IdentifierType keeps its current value.
                    while (dbReader.Read())
                    {
                        // The column is read as Int16; a NULL would make the conversion yield 0.
                        resourceInfoActivity.IdentifierType = Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }

                // Get the Source, Data and Destination variable for the active node - ResourceInfo Activity
                GetResourceInfoMappings(resourceInfoActivity);

                // Get the name of the response variable 
                GetResourceIdentifier(resourceInfoActivity);     
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseError, dbException);
            }
        }


        /// <summary>
        /// This method will return all the overdue activity ids
        /// </summary>
        /// <returns>the overdue activity ids</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public JobActivityIdentityCollection GetOverdueActivities()
        {
            // Created before the try block, so an empty collection is returned when nothing is
            // overdue.
            JobActivityIdentityCollection activityIds = new JobActivityIdentityCollection();
            try
            {   
                // Overdue means still Open, a top-level row with SUB_NODE_ID 0, a due date earlier
                // than now and a positive expected duration, so activities with no expected
                // duration are never listed.
                string query = "SELECT JOB_ID, EMBEDDED_PROCESS_COUNT, NODE_ID FROM LIVE_ACTIVITY WITH (NOLOCK) WHERE ACTIVITY_STATUS = @ActivityStatus AND SUB_NODE_ID = 0 AND DUE_DATE < @DueDate AND EXPECTED_DURATION_IN_SECONDS > 0";
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                dbAccessor.AddInParameter(dbCommand, "@ActivityStatus", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Open, CultureInfo.InvariantCulture));
                // DateTime.Now is this server's local clock, so the comparison assumes DUE_DATE is
                // stored in the same local time.
                dbAccessor.AddInParameter(dbCommand, "@DueDate", DbType.DateTime, DateTime.Now);
                // activityIds is passed in and returned afterwards, so it carries whatever
                // ReadUniqueIDsOfActivities adds while reading the command's results.
                this.ReadUniqueIDsOfActivities(dbAccessor, dbCommand, false, string.Empty, activityIds);
            }          
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseError, dbException);
            }

            return activityIds;
        }

        /// <summary>
        /// This method will return all the overdue activity ids for the specified priority
        /// </summary>
        /// <param name="priority">Overdue activities with priority</param>     
        /// <returns>Overdue activity ids</returns>
        public JobActivityIdentityCollection GetOverdueActivitiesWithPriority(short priority)
        {
            JobActivityIdentityCollection activityIds = new JobActivityIdentityCollection();

            try
            {
                // If the Activity is Begin or ResumeTimer then the embedded process count will be greater than zero
                // In which case we need to search the entire ACTIVITY table to get the exact act to be escalated
                // using the embedded process count and activity id
                string query = "SELECT JOB_ID , EMBEDDED_PROCESS_COUNT, NODE_ID FROM LIVE_ACTIVITY WHERE ACTIVITY_STATUS = @ActivityStatus AND SUB_NODE_ID = 0 AND DUE_DATE < @DueDate AND EXPECTED_DURATION_IN_SECONDS > 0 AND PRIORITY = @Priority";
                // Same conditions as GetOverdueActivities plus an exact PRIORITY match, and this
                // query reads without NOLOCK.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                dbAccessor.AddInParameter(dbCommand, "@ActivityStatus", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Open, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(dbCommand, "@DueDate", DbType.DateTime, DateTime.Now);
                // priority is sent as Int16 and compared for equality, so only that one priority
                // level is returned.
                dbAccessor.AddInParameter(dbCommand, "@Priority", DbType.Int16, priority);

                this.ReadUniqueIDsOfActivities(dbAccessor, dbCommand, false, string.Empty, activityIds);               
            }          
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseError, dbException);
            }

            return activityIds;
        }

        /// <summary>
        /// Get the details about on hold activities in given job identity.
        /// </summary>
        /// <param name="jobIdentity">Job identity</param>
        /// <returns>Collection about the on hold activities</returns>
        public LiveActivitySummaryCollection GetOnHoldActivitiesInfoForJob(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            // Created before the try block, so a job with no on-hold activities yields an empty
            // collection.
            LiveActivitySummaryCollection onHoldActivities = new LiveActivitySummaryCollection();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                // Only OnHold rows of the given job are selected, with no SUB_NODE_ID condition,
                // so sub-node rows are listed as well.
                string query = "SELECT EMBEDDED_PROCESS_COUNT, NODE_ID, DUE_DATE, TYPE FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND ACTIVITY_STATUS = @ActivityStatus";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                dbAccessor.AddInParameter(dbCommand, "@ActivityStatus", DbType.Int16, Convert.ToInt16(LiveActivityStatus.OnHold, CultureInfo.InvariantCulture));
                // The job id string is converted to bytes to match the binary JOB_ID key.
                dbAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
            
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        LiveActivitySummary summary = new LiveActivitySummary();
                        // JOB_ID is not selected; the caller's id string is copied into each
                        // summary.
                        summary.JobId = jobIdentity.Id;
                        summary.EmbeddedProcessCount = Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        summary.NodeId = Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        summary.ActivityDueDate = Convert.ToDateTime(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // TYPE is cast straight from the boxed column value to LiveActivityType,
                        // unlike the other columns, which go through Convert.
                        summary.ActivityType = (LiveActivityType)dbReader.GetColumnValue(3);
                        onHoldActivities.Add(summary);
                    }
                }
            }  
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseError, dbException);
            }

            return onHoldActivities;
        }

        #endregion

        #region Readers of the job owner, job variable info and resource info activities

        /// <summary>
        /// Gets the name and type of a resource by its id, or null when AW_RESOURCE has no such resource.
        /// </summary>
        private ResourceIdentity GetResourceName(string resourceId)
        {
            // Stays null when no row matches; only the first row is read.
            ResourceIdentity resourceIdentity = null;
            // This helper and the other private readers that build their own queries use
            // DatabaseType.SqlServer, while the public readers use DatabaseType.Default.
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand("SELECT RESOURCE_NAME, RESOURCE_TYPE FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId");
            dbAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
            using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
            {
                if (dbReader.Read())
                {
                    resourceIdentity = new ResourceIdentity();
                    // The caller's id is kept as given rather than read back; the name is trimmed
                    // and RESOURCE_TYPE becomes ResourceType through Int16.
                    resourceIdentity.Id = resourceId;
                    resourceIdentity.Name = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    resourceIdentity.ResourceType = (ResourceType)Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                }
            }

            return resourceIdentity;
        }

        /// <summary>
        /// AddJobVariableInfoActivity stores input variables only for an activity that has a job id
        /// variable, so an activity with stored input variables gets its JobIdVariable here; its
        /// identity comes from the JOBSPPID mapping row.
        /// </summary>
        private void GetJobIdVariableIdentityDetails(JobVariableInfoActivity jobVariableInfoActivity)
        {
            // Only the count of input variables is used: with at least one and no JobIdVariable
            // yet, an empty one is created for the JOBSPPID row to fill; otherwise nothing
            // changes.
            InputOutputVariables variables = this.GetActivityVariables(jobVariableInfoActivity.Process.Identity, jobVariableInfoActivity.Identity.Id);
            if (variables.InputVariables.Count > 0 && jobVariableInfoActivity.JobIdVariable is null)
            {
                jobVariableInfoActivity.JobIdVariable = new Variable();
            }
        }

        /// <summary>
        /// Reads the input variables that AddJobVariableInfoInputVariables stored for the activity.
        /// </summary>
        private void GetInputVarablesForJobVariableInfoActivity(JobVariableInfoActivity jobVariableInfoActivity)
        {
            ProcessIdentity processIdentity = jobVariableInfoActivity.Process.Identity;
            // Each input variable gets its display name from this activity's process before the
            // whole list replaces InputVariables on the activity.
            InputOutputVariables variables = this.GetActivityVariables(processIdentity, jobVariableInfoActivity.Identity.Id);
            foreach (Variable variable in variables.InputVariables)
            {
                variable.Identity.DisplayName = this.GetDisplayName(variable.Identity.Id, processIdentity, null);
            }

            jobVariableInfoActivity.InputVariables = variables.InputVariables;
        }

        /// <summary>
        /// Reads the process whose job variables the activity gets (JOB_VARIABLE_NODE_DETAILS, written by AddJobVariableInfoDetails).
        /// </summary>
        private void GetJobVariableNodeDetails(JobVariableInfoActivity jobVariableInfoActivity)
        {
            ProcessIdentity processIdentity = jobVariableInfoActivity.Process.Identity;
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand("SELECT BPMAP_ID FROM JOB_VARIABLE_NODE_DETAILS WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId");
            dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, Convert.ToDouble(processIdentity.Version));
            dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int32, Convert.ToInt32(jobVariableInfoActivity.Identity.Id));
            using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
            {
                // JobVariableProcess is set only when a row exists and BPMAP_ID is not NULL;
                // otherwise its current value is kept and later used as it is for the source
                // display names.
                if (dbReader.Read() && !dbReader.IsDBNull(0))
                {
                    jobVariableInfoActivity.JobVariableProcess = new ProcessIdentity();
                    // Only the Id of the new ProcessIdentity is filled, converted from the binary
                    // column to its string form.
                    jobVariableInfoActivity.JobVariableProcess.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                }
            }
        }

        /// <summary>
        /// Reads the attribute mappings (RESINFO_NODE_VAR_DETAILS) and the input/output variables
        /// that AddResourceInfoMappings and AddResourceInfoVariables stored for the activity.
        /// </summary>
        private void GetResourceInfoMappings(ResourceInfoActivity resourceInfoActivity)
        {
            ProcessIdentity processIdentity = resourceInfoActivity.Process.Identity;
            // The mapping collection is replaced on each call, so mappings from an earlier load
            // are dropped.
            resourceInfoActivity.ResourceInfoMappings = new ResourceInfoMappingCollection();
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand("SELECT RES_ATTRIBUTE, VAR_ID FROM RESINFO_NODE_VAR_DETAILS WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId");
            dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, Convert.ToDouble(processIdentity.Version));
            dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int32, Convert.ToInt32(resourceInfoActivity.Identity.Id));
            using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
            {
                while (dbReader.Read())
                {
                    ResourceInfoMapping resourceInfoMapping = new ResourceInfoMapping();
                    // RES_ATTRIBUTE is read as Int16; a NULL VAR_ID leaves TargetVariable as
                    // ResourceInfoMapping built it, and the mapping is still added.
                    resourceInfoMapping.ResourceAttribute = Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    if (!dbReader.IsDBNull(1))
                    {
                        resourceInfoMapping.TargetVariable = new VariableSummary();
                        resourceInfoMapping.TargetVariable.Identity.Id = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        // The target's display name is resolved in this activity's process.
                        resourceInfoMapping.TargetVariable.Identity.DisplayName = this.GetDisplayName(resourceInfoMapping.TargetVariable.Identity.Id, processIdentity, null);
                    }

                    resourceInfoActivity.ResourceInfoMappings.Add(resourceInfoMapping);
                }
            }

            // Only the input variables from this lookup are kept; they are named and then stored
            // as InputOutputVariables.
            InputOutputVariables variables = this.GetActivityVariables(processIdentity, resourceInfoActivity.Identity.Id);
            foreach (Variable variable in variables.InputVariables)
            {
                variable.Identity.DisplayName = this.GetDisplayName(variable.Identity.Id, processIdentity, null);
            }

            resourceInfoActivity.InputOutputVariables = variables.InputVariables;
        }

        /// <summary>
        /// Reads the response variable that AddResourceInfoIdentifier stored for the activity: the
        /// variable in order Sequence0 stored with direction None.
        /// </summary>
        private void GetResourceIdentifier(ResourceInfoActivity resourceInfoActivity)
        {
            ProcessIdentity processIdentity = resourceInfoActivity.Process.Identity;
            // Passing Sequence0 limits the lookup to that sequence; only the first output variable
            // is named and assigned, so later ones are ignored and an empty result leaves
            // ResourceIdentifier unchanged.
            InputOutputVariables variables = this.GetActivityVariables(processIdentity, resourceInfoActivity.Identity.Id, (short)VariableSequence.Sequence0);
            foreach (Variable variable in variables.OutputVariables)
            {
                variable.Identity.DisplayName = this.GetDisplayName(variable.Identity.Id, processIdentity, null);
                resourceInfoActivity.ResourceIdentifier = variable;
                break;
            }
        }

        #endregion
    }
}
