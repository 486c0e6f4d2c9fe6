/*
 * Stores per-activity settings of a process definition in SQL tables, and each row is keyed by the
 * process id (converted from its string form to binary), the process version and the activity's
 * node id. The Save methods replace a node's rows: they first delete every row for that key and
 * then insert the new set, so an empty collection simply clears the node. The Add methods only
 * insert, one command per entry, and remove nothing first; most of those that write variable
 * mappings skip entries lacking a source variable. Variable lists of job-variable-info and
 * resource-info activities are handed to AddActivityVariables with a direction and a sequence
 * value. Every method turns a DbException into a system exception built with
 * ErrorCode.Phase3DBError, while validation failures and other exceptions pass through unchanged.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Activity Repository
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:TabsMustNotBeUsed", Justification = "it is a proper name for us.")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:Class Coupling", Justification = "Class need to have more methods")]
    public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
    {
        /// <summary>
        /// Adds the Create New Job Output Mapped Variables
        /// </summary>
        /// <param name="createNewJobActivity">The newJobActivity.</param>
        private void AddCreateNewJobOutputMappedVariables(CreateNewJobActivity createNewJobActivity)
        {
            // Both checks run before any database work, so a null activity or a null process
            // identity fails before a row is written; this method does not check the process Id
            // string for emptiness, unlike the Save methods.
            ArgumentValidator.ValidateForNotNull("createNewJobActivity", createNewJobActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", createNewJobActivity.Process.Identity);

            try
            {
                // Each output mapping becomes one ACTIVITY_NEW_JOB_OUTPUT row. A mapping whose
                // SourceVariable is null is skipped without error, an empty collection writes
                // nothing, and rows already stored for this node are left in place.
                foreach (VariableMapping outputVariableMap in createNewJobActivity.OutputMappedVariables)
                {
                    if (outputVariableMap.SourceVariable != null)
                    {
                        // A new accessor is built from the main connection string for each mapping
                        // that is written, so nothing is shared between iterations.
                        DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                        const string INSERT_QUERY = @" INSERT INTO	ACTIVITY_NEW_JOB_OUTPUT 
														    (OUTPUT_VAR_ID, VARIABLE_ID, PROCESS_ID, VERSION, NODE_ID)
														VALUES
                                                            (@OutputVarId, @VarId, @ProcessId, @Version, @NodeId)";

                        DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(INSERT_QUERY);

                        // The source variable's id goes to OUTPUT_VAR_ID and the target variable's
                        // id goes to VARIABLE_ID.
                        databaseAccessor.AddInParameter(dbCommand, "@OutputVarId", DbType.String, outputVariableMap.SourceVariable.Identity.Id);
                        databaseAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, outputVariableMap.TargetVariable.Identity.Id);
                        // BinaryConverter turns the string process id into the binary PROCESS_ID
                        // key that every table in this class uses, next to the decimal version and
                        // the activity's own id as NODE_ID.
                        databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(createNewJobActivity.Process.Identity.Id));
                        databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, createNewJobActivity.Process.Identity.Version);
                        databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, createNewJobActivity.Identity.Id);

                        // Each insert runs as its own command as soon as its parameters are bound.
                        databaseAccessor.ExecuteNonQuery(dbCommand);
                    }
                }
            }
            catch (DbException dbExp)
            {
                // Only DbException is caught here; it is handed to ExceptionHandler with
                // ErrorCode.Phase3DBError and the resulting exception is thrown in its place.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Phase3DBError, dbExp);
            }
        }

        /// <summary>
        /// Updates the same as previous information
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="useSameAsPrevious">if set to <c>true</c> [use same as previous].</param>
        /// <param name="nodeId">The node id.</param>
        private void UpdateSameAsPreviousInfo(ProcessIdentity processIdentity, Int16 nodeId, bool useSameAsPrevious)
        {
            // The process Id must also be non-empty before it is converted to binary, a check the
            // Add methods do not make.
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                // Only the USE_PREVIOUS_USER column of the node's existing ACTIVITY row changes;
                // the code does not check how many rows matched, so a missing row goes unnoticed.
                const string QUERY = @"UPDATE ACTIVITY SET USE_PREVIOUS_USER = @UsePreviousUser 
							   WHERE PROCESS_ID = @ProcessId 
							   AND VERSION = @Version 
							   AND NODE_ID = @NodeId";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(QUERY);
                // Convert.ToInt16 stores the flag as a number: true becomes 1 and false becomes 0.
                databaseAccessor.AddInParameter(dbCommand, "@UsePreviousUser", DbType.Int16, Convert.ToInt16(useSameAsPrevious, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbExp)
            {
                // A database failure in the update surfaces as the same Phase3DBError system
                // exception used throughout this class.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Phase3DBError, dbExp);
            }
        }

        /// <summary>
        /// Saves the advanced same as previous.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="useSameAs">Use Same As.</param>
        /// <param name="useSameAsPrevious">if set to <c>true</c> [use same as previous].</param>
        /// <param name="taskId">Task Id</param>
        /// <param name="useSameType">Same Type</param>
        private void SaveAdvancedSameAsPrevious(ProcessIdentity processIdentity, Int16 nodeId, SameAsResourceType useSameAs, bool useSameAsPrevious, Int16 taskId, SpecificActivityResourceType useSameType)
        {
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                // The node's ACTIVITY_PREVIOUS_RESOURCE rows are always deleted first, so this
                // method replaces the stored setting rather than adding a second one.
                String query = @"DELETE from ACTIVITY_PREVIOUS_RESOURCE WHERE PROCESS_ID = @ProcessId and VERSION = @Version and NODE_ID = @NodeId";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.ExecuteNonQuery(dbCommand);

                // A replacement row is written only when the flag is set and the node id is
                // positive. For example, useSameAsPrevious true with nodeId 3 deletes and then
                // inserts one row, while false, or true with nodeId 0, leaves the node with no row
                // at all.
                if (useSameAsPrevious && nodeId > 0)
                {
                    query =
                            @"INSERT INTO ACTIVITY_PREVIOUS_RESOURCE 
								(PROCESS_ID,
								VERSION,
								NODE_ID,
								PREVIOUS_RESOURCE_TYPE,
								PREVIOUS_TASK_ID,
								USE_RESOURCE_TYPE) 
									VALUES (@ProcessId, @Version, @NodeId, @UseSameAs, @TaskId, @UseSameType)";
                    // The accessor is reused but the command is new, so none of the delete's
                    // parameters carry over and all six must be bound again.
                    dbCommand = databaseAccessor.GetSqlStringCommand(query);

                    // The two enum values and the task id are bound with DbType.Int16 into
                    // PREVIOUS_RESOURCE_TYPE, USE_RESOURCE_TYPE and PREVIOUS_TASK_ID.
                    databaseAccessor.AddInParameter(dbCommand, "@UseSameAs", DbType.Int16, useSameAs);
                    databaseAccessor.AddInParameter(dbCommand, "@TaskId", DbType.Int16, taskId);
                    databaseAccessor.AddInParameter(dbCommand, "@UseSameType", DbType.Int16, useSameType);           
                    databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                    databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    databaseAccessor.ExecuteNonQuery(dbCommand);                    
                }
            }
            catch (DbException dbExp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Phase3DBError, dbExp);
            }
        }

        /// <summary>
        /// Saves the usable resource information.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="usableResources">The usable resources.</param>
        private void SaveUsableResourceInformation(ProcessIdentity processIdentity, Int16 nodeId, ActivityResourceCollection usableResources)
        {
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            try
            {
                // One accessor serves the delete and every insert that follows.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                // The delete has no USABLE_REQUIRED filter, so it removes every ACTIVITY_RESOURCE
                // row of the node whatever that column holds; the loop then writes the new list,
                // and an empty collection leaves the node with none.
                String query = @"DELETE FROM ACTIVITY_RESOURCE WHERE PROCESS_ID = @ProcessId and VERSION = @Version and NODE_ID = @NodeId";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.ExecuteNonQuery(dbCommand);

                // Resources are written in collection order, but the stored SEQ_ASSIGN_ORDER comes
                // from each resource's SequentialOrder, not from its position in the collection.
                foreach (ActivityResource resource in usableResources)
                {
                    // USABLE_REQUIRED is set to the literal 'U' for every row this method writes.
                    query = "Insert into ACTIVITY_RESOURCE (PROCESS_ID, VERSION, NODE_ID, RESOURCE_ID, USABLE_REQUIRED, SERVER_ID, SEQ_ASSIGN_ORDER, EXCLUDED) VALUES (@ProcessId, @Version, @NodeId, @ResourceId, 'U', @ServerId, @ResSeqOrder, @Excluded)";
                    dbCommand = databaseAccessor.GetSqlStringCommand(query);
                    // Excluded is stored as 1 or 0 through Convert.ToInt16.
                    databaseAccessor.AddInParameter(dbCommand, "@Excluded", DbType.Int16, Convert.ToInt16(resource.Excluded));
                    databaseAccessor.AddInParameter(dbCommand, "@ResSeqOrder", DbType.Int16, resource.SequentialOrder);
                    databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                    databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    // Both the resource id and the server id are converted from strings to binary,
                    // like the process id.
                    databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                    // GlobalSettings.ServerId is read on each iteration, and its binary form fills
                    // SERVER_ID in every row.
                    databaseAccessor.AddInParameter(dbCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

                    databaseAccessor.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException dbExp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Phase3DBError, dbExp);
            }
        }

        /// <summary>
        /// Saves the dynamic resource information.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="dynamicResources">The dynamic resources.</param>
        private void SaveDynamicResourceInformation(ProcessIdentity processIdentity, Int16 nodeId, ActivityResourceCollection dynamicResources)
        {
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                // The same delete-then-insert replacement as for usable resources, but against
                // DYN_RES_ACTIVITY_VARIABLE, whose rows carry no resource id, server id or
                // USABLE_REQUIRED value.
                String query = @"Delete from DYN_RES_ACTIVITY_VARIABLE WHERE PROCESS_ID = @ProcessId and VERSION = @Version and NODE_ID = @NodeId";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.ExecuteNonQuery(dbCommand);

                // Excluded and SequentialOrder are stored the same way as in ACTIVITY_RESOURCE.
                foreach (ActivityResource resource in dynamicResources)
                {
                    query = @"Insert INTO DYN_RES_ACTIVITY_VARIABLE (PROCESS_ID, VERSION, NODE_ID, VAR_ID, SEQ_ASSIGN_ORDER, EXCLUDED) values(@ProcessId, @Version, @NodeId, @VarId, @ResSeqOrder, @Excluded)";
                    dbCommand = databaseAccessor.GetSqlStringCommand(query);
                    databaseAccessor.AddInParameter(dbCommand, "@Excluded", DbType.Int16, Convert.ToInt16(resource.Excluded));
                    databaseAccessor.AddInParameter(dbCommand, "@ResSeqOrder", DbType.Int16, resource.SequentialOrder);
                    databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                    databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    // VAR_ID is the string id of the resource's DynamicResourceVariable, bound as
                    // text and not converted to binary.
                    databaseAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, resource.DynamicResourceVariable.Id);

                    databaseAccessor.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException dbExp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Phase3DBError, dbExp);
            }
        }

        /// <summary>
        /// Adds the Create Sub Job Input Mapped Variables
        /// </summary>
        /// <param name="createSubJobActivity">The subJobActivity.</param>
        private void AddCreateSubJobInputMappedVariables(CreateSubJobActivity createSubJobActivity)
        {
            ArgumentValidator.ValidateForNotNull("createSubJobActivity", createSubJobActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", createSubJobActivity.Process.Identity);

            try
            {
                // Each input mapping that has a source variable becomes one ACTIVITY_NEW_JOB_INIT
                // row, with the source id in INITIALISATION_VAR_ID; mappings without one are
                // skipped.
                foreach (VariableMapping inputVariableMap in createSubJobActivity.InputMappedVariables)
                {
                    if (inputVariableMap.SourceVariable != null)
                    {
                        DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                        // A target counts as defined only if the variable, its identity and a
                        // non-empty id all exist, so a target whose id is empty is treated like no
                        // target.
                        bool isTargetVariableDefined = inputVariableMap.TargetVariable != null && inputVariableMap.TargetVariable.Identity != null && !String.IsNullOrEmpty(inputVariableMap.TargetVariable.Identity.Id);
                        // Inline text counts only when non-empty, so an empty string ends up as
                        // NULL rather than as empty text.
                        bool isInlineValueDefined = !String.IsNullOrEmpty(inputVariableMap.InlineValue);

                        const string INSERT_QUERY = @" INSERT INTO	ACTIVITY_NEW_JOB_INIT 
														    (INITIALISATION_VAR_ID, PROCESS_ID, VERSION, NODE_ID, VARIABLE_ID, INLINE_VALUE)
														VALUES
                                                            (@InitVarId, @ProcessId, @Version, @NodeId, @VarId, @InlineValue)";

                        DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(INSERT_QUERY);

                        databaseAccessor.AddInParameter(dbCommand, "@InitVarId", DbType.String, inputVariableMap.SourceVariable.Identity.Id);
                        databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(createSubJobActivity.Process.Identity.Id));
                        databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, createSubJobActivity.Process.Identity.Version);
                        databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, createSubJobActivity.Identity.Id);

                        // A defined target wins: INLINE_VALUE is forced to NULL even when inline
                        // text exists. For example, target id V1 with inline text abc stores
                        // VARIABLE_ID V1 and INLINE_VALUE NULL.
                        if (isTargetVariableDefined)
                        {
                            databaseAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, inputVariableMap.TargetVariable.Identity.Id);
                            databaseAccessor.AddInParameter(dbCommand, "@InlineValue", DbType.String, DBNull.Value);
                        }

                        // Otherwise VARIABLE_ID is stored as NULL and the literal text, if any,
                        // goes into INLINE_VALUE.
                        else
                        {
                            databaseAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, DBNull.Value);
                            // The cast to object lets the conditional yield either the string or
                            // DBNull.Value.
                            databaseAccessor.AddInParameter(dbCommand, "@InlineValue", DbType.String, isInlineValueDefined ? (object)inputVariableMap.InlineValue : DBNull.Value);
                        }

                        databaseAccessor.ExecuteNonQuery(dbCommand);
                    }
                }
            }
            catch (DbException dbExp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Phase3DBError, dbExp);
            }
        }

        /// <summary>
        /// Adds the Create Sub Job Output Mapped Variables
        /// </summary>
        /// <param name="createSubJobActivity">The subJobActivity.</param>
        private void AddCreateSubJobOutputMappedVariables(CreateSubJobActivity createSubJobActivity)
        {
            ArgumentValidator.ValidateForNotNull("createSubJobActivity", createSubJobActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", createSubJobActivity.Process.Identity);

            try
            {
                // Output mappings of sub-job activities go to the same ACTIVITY_NEW_JOB_OUTPUT
                // table and columns as those of new-job activities, keyed by process, version and
                // node.
                foreach (VariableMapping outputVariableMap in createSubJobActivity.OutputMappedVariables)
                {
                    if (outputVariableMap.SourceVariable != null)
                    {
                        DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                        const string INSERT_QUERY = @" INSERT INTO	ACTIVITY_NEW_JOB_OUTPUT 
														    (OUTPUT_VAR_ID, VARIABLE_ID, PROCESS_ID, VERSION, NODE_ID)
														VALUES
                                                            (@OutputVarId, @VarId, @ProcessId, @Version, @NodeId)";

                        DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(INSERT_QUERY);

                        // As for new-job outputs, the source id fills OUTPUT_VAR_ID and the target
                        // id fills VARIABLE_ID.
                        databaseAccessor.AddInParameter(dbCommand, "@OutputVarId", DbType.String, outputVariableMap.SourceVariable.Identity.Id);
                        databaseAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, outputVariableMap.TargetVariable.Identity.Id);
                        databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(createSubJobActivity.Process.Identity.Id));
                        databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, createSubJobActivity.Process.Identity.Version);
                        databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, createSubJobActivity.Identity.Id);

                        databaseAccessor.ExecuteNonQuery(dbCommand);
                    }
                }
            }
            catch (DbException dbExp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Phase3DBError, dbExp);
            }
        }

        /// <summary>
        /// Adds the job variable information input variables.
        /// </summary>
        /// <param name="jobVariableInfoActivity">The jobVariableInfoActivity.</param>
        private void AddJobVariableInfoInputVariables(JobVariableInfoActivity jobVariableInfoActivity)
        {
            ArgumentValidator.ValidateForNotNull("jobVariableInfoActivity", jobVariableInfoActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", jobVariableInfoActivity.Process.Identity);

            try
            {
                short varSequence = (short)VariableSequence.Sequence1;
                // The input variables are written by AddActivityVariables with direction Input and
                // sequence Sequence1; the surrounding try translates any DbException thrown from
                // within that call.
                this.AddActivityVariables(jobVariableInfoActivity.Process.Identity, jobVariableInfoActivity.Identity.Id, VariableInputOutput.Input, jobVariableInfoActivity.InputVariables, varSequence);
            }
            catch (DbException dbExp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Phase3DBError, dbExp);
            }
        }

        /// <summary>
        /// Adds the Job Variable Info Variable Mappings.
        /// </summary>
        /// <param name="jobVariableInfoActivity">The jobVariableInfoActivity.</param>
        private void AddJobVariableInfoVariableMappings(JobVariableInfoActivity jobVariableInfoActivity)
        {
            ArgumentValidator.ValidateForNotNull("jobVariableInfoActivity", jobVariableInfoActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", jobVariableInfoActivity.Process.Identity);

            try
            {
                foreach (VariableMapping variableMapping in jobVariableInfoActivity.OutputMappingVariables)
                {
                    // A mapping is written only when the source, the target and both identities
                    // exist and the target id is non-empty; any incomplete mapping is dropped
                    // without error, and the source id itself is not checked for emptiness.
                    if (variableMapping.SourceVariable != null && variableMapping.SourceVariable.Identity != null && variableMapping.TargetVariable != null && variableMapping.TargetVariable.Identity != null && !String.IsNullOrEmpty(variableMapping.TargetVariable.Identity.Id))
                    {
                        DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                        const string INSERT_QUERY = @" INSERT INTO JOB_VARIABLE_NODE_MAP_INFO 
													    (PROCESS_ID, VERSION, NODE_ID, OUTPUT_VAR_ID, VARIABLE_ID)
												    VALUES
													    (@ProcessId, @Version, @NodeId, @OutputVarId, @VariableId)";

                        DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(INSERT_QUERY);

                        // Each row pairs OUTPUT_VAR_ID, taken from the source, with VARIABLE_ID,
                        // taken from the target, under the process, version and node key of
                        // JOB_VARIABLE_NODE_MAP_INFO.
                        databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobVariableInfoActivity.Process.Identity.Id));
                        databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, jobVariableInfoActivity.Process.Identity.Version);
                        databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, jobVariableInfoActivity.Identity.Id);
                        databaseAccessor.AddInParameter(dbCommand, "@OutputVarId", DbType.String, variableMapping.SourceVariable.Identity.Id);
                        databaseAccessor.AddInParameter(dbCommand, "@VariableId", DbType.String, variableMapping.TargetVariable.Identity.Id);

                        databaseAccessor.ExecuteNonQuery(dbCommand);
                    }
                }
            }
            catch (DbException dbExp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Phase3DBError, dbExp);
            }
        }

        /// <summary>
        /// Adds the Resource Info Variables.
        /// </summary>
        /// <param name="resourceInfoActivity">The resourceInfoActivity.</param>
        private void AddResourceInfoVariables(ResourceInfoActivity resourceInfoActivity)
        {
            ArgumentValidator.ValidateForNotNull("resourceInfoActivity", resourceInfoActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", resourceInfoActivity.Process.Identity);

            try
            {
                short varSequence = (short)VariableSequence.Sequence1;
                // InputOutputVariables goes through with direction Input and Sequence1, the same
                // pair the job-variable-info inputs use.
                AddActivityVariables(resourceInfoActivity.Process.Identity, resourceInfoActivity.Identity.Id, VariableInputOutput.Input, resourceInfoActivity.InputOutputVariables, varSequence);
            }
            catch (DbException dbExp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Phase3DBError, dbExp);
            }
        }

        /// <summary>
        /// Adds the Resource Info Identifier.
        /// </summary>
        /// <param name="resourceInfoActivity">The resourceInfoActivity.</param>
        private void AddResourceInfoIdentifier(ResourceInfoActivity resourceInfoActivity)
        {
            ArgumentValidator.ValidateForNotNull("resourceInfoActivity", resourceInfoActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", resourceInfoActivity.Process.Identity);

            try
            {
                // Nothing is written when there is no identifier or when its id is empty.
                if (resourceInfoActivity.ResourceIdentifier != null && !String.IsNullOrEmpty(resourceInfoActivity.ResourceIdentifier.Identity.Id))
                {
                    // The identifier is passed as a one-item collection with direction None and
                    // sequence Sequence0, values distinct from the Input and Sequence1 that
                    // AddResourceInfoVariables uses for the same node.
                    var varSequence = (short) VariableSequence.Sequence0;
                    this.AddActivityVariables(
                        resourceInfoActivity.Process.Identity, 
                        resourceInfoActivity.Identity.Id, 
                        VariableInputOutput.None, 
                        new VariableCollection { resourceInfoActivity.ResourceIdentifier }, 
                        varSequence);
                }
            }
            catch (DbException dbExp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Phase3DBError, dbExp);
            }
        }

        /// <summary>
        /// Adds the Resource Info Mappings.
        /// </summary>
        /// <param name="resourceInfoActivity">The resourceInfoActivity.</param>
        private void AddResourceInfoMappings(ResourceInfoActivity resourceInfoActivity)
        {
            ArgumentValidator.ValidateForNotNull("resourceInfoActivity", resourceInfoActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", resourceInfoActivity.Process.Identity);

            try
            {
                // Unlike the variable mappings, every resource info mapping is written, one
                // RESINFO_NODE_VAR_DETAILS row each, with no filtering; an empty collection writes
                // nothing.
                foreach (ResourceInfoMapping resourceInfoMapping in resourceInfoActivity.ResourceInfoMappings)
                {
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                    const string INSERT_QUERY = @" INSERT INTO RESINFO_NODE_VAR_DETAILS 
													    (PROCESS_ID, VERSION, NODE_ID, RES_ATTRIBUTE, VAR_ID)
												    VALUES
													    (@ProcessId, @Version, @NodeId, @ResAttribute, @VarId)";

                    DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(INSERT_QUERY);

                    databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceInfoActivity.Process.Identity.Id));
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, resourceInfoActivity.Process.Identity.Version);
                    databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, resourceInfoActivity.Identity.Id);
                    // RES_ATTRIBUTE holds the mapping's ResourceAttribute, bound with
                    // DbType.Int16.
                    databaseAccessor.AddInParameter(dbCommand, "@ResAttribute", DbType.Int16, resourceInfoMapping.ResourceAttribute);
                    // A mapping without a target variable is still stored, with VAR_ID set to
                    // NULL, so the attribute row exists even when no variable receives it.
                    if (resourceInfoMapping.TargetVariable != null)
                    {
                        databaseAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, resourceInfoMapping.TargetVariable.Identity.Id);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, DBNull.Value);
                    }

                    databaseAccessor.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException dbExp)
            {
                // Any failing insert ends the loop, and the DbException surfaces as a
                // Phase3DBError system exception; rows already inserted by earlier iterations are
                // not removed here.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Phase3DBError, dbExp);
            }
        }
    }
}
