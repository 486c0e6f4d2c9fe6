/*
 * Saves the activity nodes of a process definition to SQL Server tables. Each Add method checks
 * its argument and the owning process identity, then opens a DatabaseAccessor on
 * MainDBConnectionString. It binds the process id (converted from string to binary by
 * BinaryConverter), the process version and the node id as the row key, runs one INSERT, and then
 * calls variable-storing helpers in this class. Inside those methods any DbException, including
 * one raised by the helpers, is rethrown as a system exception with
 * ErrorCode.DatabaseOperationFailed. The escalation and resource methods are different: they
 * insert one row per trigger or resource, create a fresh accessor and command for each row, and
 * have no try block.
 */
using System;
using System.Data;
using System.Data.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Triggers;

namespace DalsaTix.Repository.SqlCommon
{
	public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
	{
	    /// <summary>
	    /// Writes one ACTIVITY_NEW_JOB row for the activity, then its input and output variable
	    /// mappings. It returns the caller's own Identity unchanged, because the node id is
	    /// supplied by the caller and is not generated by the database.
	    /// </summary>
	    public NodeIdentity AddCreateNewJobActivity(CreateNewJobActivity createNewJobActivity)
        {
	        ArgumentValidator.ValidateForNotNull("createNewJobActivity", createNewJobActivity);
	        // This check reads Process.Identity, so it guards only against a missing identity; a
	        // null Process fails on the property access before the validator runs.
	        ArgumentValidator.ValidateForNotNull("ProcessIdentity", createNewJobActivity.Process.Identity);

	        try
            {
	            // A new accessor is built for each call, and the database type is fixed to
	            // SqlServer whatever the connection string points at.
	            var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
	           
	            const string CreateNewJobActivityInsertQuery = @" INSERT INTO	ACTIVITY_NEW_JOB 
							        (PROCESS_TO_BASE_JOB_ON, PROCESS_ID, VERSION, NODE_ID, VAR_ID, JOB_TYPE, REF_TYPE, PROCESS_ID_VAR_ID, PROCESS_NAME_VAR_ID)
							    VALUES
                                    (@Process, @ProcessId, @Version, @NodeId, @VarID, @CreateType, @RefType, @ProcessIdVar, @ProcessNameVar)";

	            var createNewJobActivityInsertCommand = databaseAccessor.GetSqlStringCommand(CreateNewJobActivityInsertQuery);

	            // The process the new job is based on goes through the same string-to-binary
	            // conversion as the owning process id, so both binary columns use one encoding.
	            databaseAccessor.AddInParameter(createNewJobActivityInsertCommand, "@Process", DbType.Binary, BinaryConverter.ConvertStringToByte(createNewJobActivity.CreateJobProcess.Id));
	            databaseAccessor.AddInParameter(createNewJobActivityInsertCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(createNewJobActivity.Process.Identity.Id));
	            databaseAccessor.AddInParameter(createNewJobActivityInsertCommand, "@Version", DbType.Decimal, createNewJobActivity.Process.Identity.Version);
	            // Node ids are sent as 16-bit integers here and in every other insert in this
	            // file.
	            databaseAccessor.AddInParameter(createNewJobActivityInsertCommand, "@NodeId", DbType.Int16, createNewJobActivity.Identity.Id);

	            // A missing variable and a variable whose Id is "" are treated alike: both bind
	            // DBNull, so VAR_ID is NULL rather than an empty string.
	            if (createNewJobActivity.SelectedVariable != null && !string.IsNullOrEmpty(createNewJobActivity.SelectedVariable.Id))
                {
	                databaseAccessor.AddInParameter(createNewJobActivityInsertCommand, "@VarID", DbType.String, createNewJobActivity.SelectedVariable.Id);
	            }
                else
                {
                    databaseAccessor.AddInParameter(createNewJobActivityInsertCommand, "@VarID", DbType.String, DBNull.Value);
	            }

                // The enum is cast to short so its numeric value is stored. ReferenceType on the
                // next line is passed as it is.
                databaseAccessor.AddInParameter(createNewJobActivityInsertCommand, "@CreateType", DbType.Int16, (short)createNewJobActivity.CreateJobType);
                databaseAccessor.AddInParameter(createNewJobActivityInsertCommand, "@RefType", DbType.Int16, createNewJobActivity.ReferenceType);
                // The process-id and process-name variables are read only for a dynamic process.
                // For a static one both columns are NULL even if the variables are set on the
                // object.
                if (createNewJobActivity.IsDynamicProcess)
                {
                    // Same rule as VAR_ID: a null variable or an empty id becomes NULL.
                    if (createNewJobActivity.CreateJobProcessIdVariable != null && !string.IsNullOrEmpty(createNewJobActivity.CreateJobProcessIdVariable.Id))
                    {
                        databaseAccessor.AddInParameter(createNewJobActivityInsertCommand, "@ProcessIdVar", DbType.String, createNewJobActivity.CreateJobProcessIdVariable.Id);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(createNewJobActivityInsertCommand, "@ProcessIdVar", DbType.String, DBNull.Value);
                    }

                    if (createNewJobActivity.CreateJobProcessNameVariable != null && !string.IsNullOrEmpty(createNewJobActivity.CreateJobProcessNameVariable.Id))
                    {
                        databaseAccessor.AddInParameter(createNewJobActivityInsertCommand, "@ProcessNameVar", DbType.String, createNewJobActivity.CreateJobProcessNameVariable.Id);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(createNewJobActivityInsertCommand, "@ProcessNameVar", DbType.String, DBNull.Value);
                    }
                }
	            else
	            {
                    // Every branch binds both @ProcessIdVar and @ProcessNameVar, so the INSERT
                    // always has every parameter it names.
                    databaseAccessor.AddInParameter(createNewJobActivityInsertCommand, "@ProcessIdVar", DbType.String, DBNull.Value);
                    databaseAccessor.AddInParameter(createNewJobActivityInsertCommand, "@ProcessNameVar", DbType.String, DBNull.Value);
                }

	            // The main row is inserted before the mappings. If this insert throws, neither
	            // mapping helper runs.
	            databaseAccessor.ExecuteNonQuery(createNewJobActivityInsertCommand);
	            
                // Input mappings are written before output mappings. A DbException from either one
                // is caught by the handler below, which leaves the ACTIVITY_NEW_JOB row already
                // inserted.
                AddCreateNewJobInputMappedVariables(createNewJobActivity);
	            AddCreateNewJobOutputMappedVariables(createNewJobActivity);
	        }
	        catch (DbException ex)
	        {
	            // Only DbException is translated. Validation failures and other exception types
	            // reach the caller unchanged.
	            throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, ex);
	        }

	        return createNewJobActivity.Identity;
	    }

        /// <summary>
        /// Uses the same table, column list and NULL rules as AddCreateNewJobActivity. It reads the
        /// sub-job properties (CreateSubJobProcess, CreateSubJobProcessIdVariable,
        /// CreateSubJobProcessNameVariable) and calls the sub-job mapping helpers instead.
        /// </summary>
        public NodeIdentity AddCreateSubJobActivity(CreateSubJobActivity createSubJobActivity)
        {
            ArgumentValidator.ValidateForNotNull("createSubJobActivity", createSubJobActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", createSubJobActivity.Process.Identity);

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                const string CreateSubJobActivityInsertQuery = @" INSERT INTO	ACTIVITY_NEW_JOB 
							        (PROCESS_TO_BASE_JOB_ON, PROCESS_ID, VERSION, NODE_ID, VAR_ID, JOB_TYPE, REF_TYPE,PROCESS_ID_VAR_ID,PROCESS_NAME_VAR_ID)
							    VALUES
                                    (@Process, @ProcessId, @Version, @NodeId, @VarID, @CreateType, @RefType,@ProcessIdVar, @ProcessNameVar)";

                var createSubJobActivityInsertCommand = databaseAccessor.GetSqlStringCommand(CreateSubJobActivityInsertQuery);
                // PROCESS_TO_BASE_JOB_ON takes the sub-job's target process id in binary form.
                databaseAccessor.AddInParameter(createSubJobActivityInsertCommand, "@Process", DbType.Binary, BinaryConverter.ConvertStringToByte(createSubJobActivity.CreateSubJobProcess.Id));
                databaseAccessor.AddInParameter(createSubJobActivityInsertCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(createSubJobActivity.Process.Identity.Id));
                databaseAccessor.AddInParameter(createSubJobActivityInsertCommand, "@Version", DbType.Decimal, createSubJobActivity.Process.Identity.Version);
                databaseAccessor.AddInParameter(createSubJobActivityInsertCommand, "@NodeId", DbType.Int16, createSubJobActivity.Identity.Id);
                
                // A null variable or one with an empty id is stored as NULL, as for new jobs.
                if (createSubJobActivity.SelectedVariable != null && !string.IsNullOrEmpty(createSubJobActivity.SelectedVariable.Id))
                {
                    databaseAccessor.AddInParameter(createSubJobActivityInsertCommand, "@VarID", DbType.String, createSubJobActivity.SelectedVariable.Id);
                }
                else
                {
                    databaseAccessor.AddInParameter(createSubJobActivityInsertCommand, "@VarID", DbType.String, DBNull.Value);
                }

                // The job type is stored as its short value, just as for new jobs.
                databaseAccessor.AddInParameter(createSubJobActivityInsertCommand, "@CreateType", DbType.Int16, (short)createSubJobActivity.CreateJobType);
                databaseAccessor.AddInParameter(createSubJobActivityInsertCommand, "@RefType", DbType.Int16, createSubJobActivity.ReferenceType);
                // A non-dynamic sub-job stores NULL for both process variables, whatever the
                // object holds.
                if (createSubJobActivity.IsDynamicProcess)
                {
                    if (createSubJobActivity.CreateSubJobProcessIdVariable != null && !string.IsNullOrEmpty(createSubJobActivity.CreateSubJobProcessIdVariable.Id))
                    {
                        databaseAccessor.AddInParameter(createSubJobActivityInsertCommand, "@ProcessIdVar", DbType.String, createSubJobActivity.CreateSubJobProcessIdVariable.Id);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(createSubJobActivityInsertCommand, "@ProcessIdVar", DbType.String, DBNull.Value);
                    }

                    if (createSubJobActivity.CreateSubJobProcessNameVariable != null && !string.IsNullOrEmpty(createSubJobActivity.CreateSubJobProcessNameVariable.Id))
                    {
                        databaseAccessor.AddInParameter(createSubJobActivityInsertCommand, "@ProcessNameVar", DbType.String, createSubJobActivity.CreateSubJobProcessNameVariable.Id);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(createSubJobActivityInsertCommand, "@ProcessNameVar", DbType.String, DBNull.Value);
                    }
                }
                else
                {
                    databaseAccessor.AddInParameter(createSubJobActivityInsertCommand, "@ProcessIdVar", DbType.String, DBNull.Value);
                    databaseAccessor.AddInParameter(createSubJobActivityInsertCommand, "@ProcessNameVar", DbType.String, DBNull.Value);
                }
                
                // The insert runs before the mapping helpers, so they are skipped if it fails.
                databaseAccessor.ExecuteNonQuery(createSubJobActivityInsertCommand);

                AddCreateSubJobInputMappedVariables(createSubJobActivity);
                AddCreateSubJobOutputMappedVariables(createSubJobActivity);
            }
            catch (DbException ex)
            {
                // Translates a DbException from the insert or from either mapping helper.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, ex);
            }

            return createSubJobActivity.Identity;
        }

        /// <summary>
        /// Inserts a DAS_ACTIVITY_DETAILS row only when a query statement is present, but always
        /// stores the activity variables. It returns the caller's Identity.
        /// </summary>
        public NodeIdentity AddDataAccessActivity(DataAccessActivity dataAccessActivity)
        {
			ArgumentValidator.ValidateForNotNull("dataAccessActivity", dataAccessActivity);
			ArgumentValidator.ValidateForNotNull("ProcessIdentity", dataAccessActivity.Process.Identity);
			
			try
			{
				//we do not want to create an entry if the SQL statement is empty.
				if(!string.IsNullOrEmpty(dataAccessActivity.QueryStatement))
				{
					// The accessor is created only inside the branch, so an empty statement opens
					// no connection here.
					var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				
					const string DasActivityInsertQuery = @" INSERT INTO DAS_ACTIVITY_DETAILS 
									(PROCESS_ID, VERSION, NODE_ID, ACTIVITY_NAME, DAS_QUERY_STMT, DAS_ACTION_TYPE)
								VALUES
									(@ProcessId, @Version, @NodeId, @ActivityName, @QueryStatement, @ActionType)";
					var dasActivityInsertCommand = databaseAccessor.GetSqlStringCommand(DasActivityInsertQuery);

					databaseAccessor.AddInParameter(dasActivityInsertCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataAccessActivity.Process.Identity.Id));
					databaseAccessor.AddInParameter(dasActivityInsertCommand, "@Version", DbType.Decimal, dataAccessActivity.Process.Identity.Version);
					databaseAccessor.AddInParameter(dasActivityInsertCommand, "@NodeId", DbType.Int16, dataAccessActivity.Identity.Id);
					// The activity name is copied into its own column next to the node key.
					databaseAccessor.AddInParameter(dasActivityInsertCommand, "@ActivityName", DbType.String, dataAccessActivity.Identity.Name);
					// The statement text is stored exactly as given. A statement that holds only
					// whitespace counts as non-empty and is inserted.
					databaseAccessor.AddInParameter(dasActivityInsertCommand, "@QueryStatement", DbType.String, dataAccessActivity.QueryStatement);
					// ActionType is bound as Int16 with no cast, unlike the job-type enum above.
					databaseAccessor.AddInParameter(dasActivityInsertCommand, "@ActionType", DbType.Int16, dataAccessActivity.ActionType);

					databaseAccessor.ExecuteNonQuery(dasActivityInsertCommand);
				}

					// Runs whether or not the detail row was written. For a null or "" statement
					// this is the only thing stored. It uses the non-standard variable helper,
					// while the script activities use the standard one.
					AddNonStandardActivityVariables(dataAccessActivity);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, ex);
			}
			
			return dataAccessActivity.Identity;
        }


        /// <summary>
        /// Writes one NET_SCRIPT_ACTIVITY_DETAIL row holding the script text, start method and
        /// class namespace, then the standard activity variables.
        /// </summary>
        public NodeIdentity AddCSharpScriptActivity(CSharpScriptActivity scriptActivity)
        {
			ArgumentValidator.ValidateForNotNull("scriptActivity", scriptActivity);
			ArgumentValidator.ValidateForNotNull("ProcessIdentity", scriptActivity.Process.Identity);
			
			try
			{
				// One accessor per call, fixed to SqlServer.
				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				
				const string ScriptActivityInsertQuery = @" INSERT INTO NET_SCRIPT_ACTIVITY_DETAIL 
									(PROCESS_ID, VERSION, NODE_ID, ACTIVITY_NAME, LANG, SCRIPT, 
                                    START_METHOD, CLASS_NAMESPACE)
								VALUES
									(@ProcessId, @Version, @NodeId, @ActivityName, @Language, @Script, 
                                    @StartMethod, @ClassNamespace)";
				var databaseCommand = databaseAccessor.GetSqlStringCommand(ScriptActivityInsertQuery);
				// The key columns match those of the other activity inserts: binary process id,
				// decimal version and Int16 node id.
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(scriptActivity.Process.Identity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, scriptActivity.Process.Identity.Version);
				databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, scriptActivity.Identity.Id);
                databaseAccessor.AddInParameter(databaseCommand, "@ActivityName", DbType.String, scriptActivity.Identity.Name);
                // LANG is 0 for this method and 1 in AddVBDotNetScriptActivity. It is the only
                // bound value that differs between the two script inserts into this table.
                databaseAccessor.AddInParameter(databaseCommand, "@Language", DbType.Int16, (short)0);
                // The script, start method and namespace are stored as the caller gave them, with
                // no null-to-DBNull mapping.
                databaseAccessor.AddInParameter(databaseCommand, "@Script", DbType.String, scriptActivity.Script);
                databaseAccessor.AddInParameter(databaseCommand, "@StartMethod", DbType.String, scriptActivity.StartMethod);
                databaseAccessor.AddInParameter(databaseCommand, "@ClassNamespace", DbType.String, scriptActivity.ClassNamespace);

				databaseAccessor.ExecuteNonQuery(databaseCommand);

				// Runs only after the detail row is inserted successfully.
				AddStandardActivityVariables(scriptActivity);
			}
			catch (DbException ex)
			{
				// Wraps a DbException from the insert or from the variable helper.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, ex);
			}
			
			return scriptActivity.Identity;
        }

        /// <summary>
        /// Same table and columns as AddCSharpScriptActivity, with LANG set to 1 instead of 0.
        /// </summary>
        public NodeIdentity AddVBDotNetScriptActivity(VBDotNetScriptActivity scriptActivity)
        {
			ArgumentValidator.ValidateForNotNull("scriptActivity", scriptActivity);
			ArgumentValidator.ValidateForNotNull("ProcessIdentity", scriptActivity.Process.Identity);
			
			try
			{
				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				
				const string ScriptActivityInsertQuery = @" INSERT INTO NET_SCRIPT_ACTIVITY_DETAIL 
									(PROCESS_ID, VERSION, NODE_ID, ACTIVITY_NAME, LANG, SCRIPT, 
                                    START_METHOD, CLASS_NAMESPACE)
								VALUES
									(@ProcessId, @Version, @NodeId, @ActivityName, @Language, @Script, 
                                    @StartMethod, @ClassNamespace)";
				var databaseCommand = databaseAccessor.GetSqlStringCommand(ScriptActivityInsertQuery);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(scriptActivity.Process.Identity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, scriptActivity.Process.Identity.Version);
				databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, scriptActivity.Identity.Id);
                databaseAccessor.AddInParameter(databaseCommand, "@ActivityName", DbType.String, scriptActivity.Identity.Name);
                // The constant 1 is cast to short to match the Int16 parameter type.
                databaseAccessor.AddInParameter(databaseCommand, "@Language", DbType.Int16, (short)1);
                databaseAccessor.AddInParameter(databaseCommand, "@Script", DbType.String, scriptActivity.Script);
                databaseAccessor.AddInParameter(databaseCommand, "@StartMethod", DbType.String, scriptActivity.StartMethod);
                databaseAccessor.AddInParameter(databaseCommand, "@ClassNamespace", DbType.String, scriptActivity.ClassNamespace);

				databaseAccessor.ExecuteNonQuery(databaseCommand);

				// Variables are stored after the detail row, as for the C# variant.
				AddStandardActivityVariables(scriptActivity);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, ex);
			}
			
			return scriptActivity.Identity;
        }
        
		
		/// <summary>
		/// Inserts one ACTIVITY_DUEDATE_ESCALATIONS row for each entry in
		/// activityNode.DueDateTriggers. An empty collection writes nothing. There is no try block,
		/// so a DbException reaches the caller unwrapped.
		/// </summary>
		public void AddActivityDueDateEscalations(ActivityNode activityNode, ProcessData processData)
        {
			ArgumentValidator.ValidateForNotNull("activityNode", activityNode);
			ArgumentValidator.ValidateForNotNull("processData", processData);

            // DueDateTriggers is not null-checked. A null collection fails when the foreach
            // starts.
            foreach (var dueDateEscalation in activityNode.DueDateTriggers)
            {
				const string ActivityDueDateEscalationQuery = @"INSERT INTO ACTIVITY_DUEDATE_ESCALATIONS(PROCESS_ID, VERSION, NODE_ID,
																									NODE_ESCALATION_ID,
																									ESCALATION_TIME_IN_SECONDS,
																									EXCEPTION_MAP_ID, ALERT_TASK_DATA)
								VALUES (@ProcessId, @Version, @NodeId, @EscalationId, 
										@EscalationTime, @ExceptionMapId, @AlertTaskData)";

				// Each trigger gets its own accessor and command. Rows written before a failing
				// one stay inserted as far as this method is concerned.
				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				var databaseCommand = databaseAccessor.GetSqlStringCommand(ActivityDueDateEscalationQuery);

				// The process key comes from the processData argument and not from the node, so
				// the caller must pass the process that owns activityNode.
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Identity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processData.Identity.Version);
				databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);
				// The escalation's own id is stored beside the node id, which keeps several
				// escalations on one node apart.
				databaseAccessor.AddInParameter(databaseCommand, "@EscalationId", DbType.Int16, dueDateEscalation.Identity.Id);
				// The time is stored as a 32-bit count of seconds. For example, a two-hour
				// escalation is 7200.
				databaseAccessor.AddInParameter(databaseCommand, "@EscalationTime", DbType.Int32, dueDateEscalation.TimeInSeconds);

                // A missing exception map and an empty map id both become NULL. Otherwise the id
                // is converted to binary like the process id.
                if (dueDateEscalation.ExceptionMap != null && !string.IsNullOrEmpty(dueDateEscalation.ExceptionMap.Id))
                {
					databaseAccessor.AddInParameter(databaseCommand, "@ExceptionMapId", DbType.Binary, BinaryConverter.ConvertStringToByte(dueDateEscalation.ExceptionMap.Id));
                }
                else
                {
					databaseAccessor.AddInParameter(databaseCommand, "@ExceptionMapId", DbType.Binary, DBNull.Value);
                }

                if (dueDateEscalation.AlertTaskDetails != null)
                {
					// Alert task details are serialized to XML by XmlConverter and sent as an Xml
					// parameter.
					databaseAccessor.AddInParameter(databaseCommand, "@AlertTaskData", DbType.Xml, XmlConverter.ConvertToXml(dueDateEscalation.AlertTaskDetails));
                }
                else
                {
					// With no alert details the XML column is NULL.
					databaseAccessor.AddInParameter(databaseCommand, "@AlertTaskData", DbType.Xml, DBNull.Value);
                }

				databaseAccessor.ExecuteNonQuery(databaseCommand);
			}
        }


		/// <summary>
		/// Inserts one ACTIVITY_RESOURCE row for each non-dynamic usable resource (marked "U") and
		/// one row for each required resource (marked "R"), all keyed by process, version and node.
		/// Like the escalation method it has no try block, so database errors pass through
		/// unwrapped.
		/// </summary>
		public void InsertActivityStaticResources(ActivityNode activityNode, ProcessData processData)
        {
			ArgumentValidator.ValidateForNotNull("activityNode", activityNode);
			ArgumentValidator.ValidateForNotNull("processData", processData);

			// The same INSERT text is assigned to this variable on every iteration of both loops.
			var sqlCommand = string.Empty;

			// A null UsableResources list is skipped.
			if (activityNode.Resources.UsableResources != null)
			{
				foreach (var resource in activityNode.Resources.UsableResources)
				{
					// Dynamic usable resources are left out, so only resources with a
					// StaticResource are written.
					if (!resource.Dynamic)
					{

	                    sqlCommand = @"INSERT INTO ACTIVITY_RESOURCE (PROCESS_ID, VERSION, 
								NODE_ID, RESOURCE_ID, USABLE_REQUIRED, SERVER_ID, 
								SEQ_ASSIGN_ORDER, EXCLUDED)
		    					VALUES (@ProcessId, @Version, 
								@NodeId, @ResourceId, @UsableRequired, @ServerId, 
								@SeqAssignOrder, @Excluded)";

						// A new accessor and command are created for each resource row.
						var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
						var usableResourceCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

						databaseAccessor.AddInParameter(usableResourceCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Identity.Id));
						databaseAccessor.AddInParameter(usableResourceCommand, "@Version", DbType.Decimal, processData.Identity.Version);
						databaseAccessor.AddInParameter(usableResourceCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);
						// The resource id is read from StaticResource, which is why dynamic
						// entries have to be filtered out first.
						databaseAccessor.AddInParameter(usableResourceCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.StaticResource.Id));
						// "U" marks the row as a usable resource, as opposed to the "R" rows
						// written below.
						databaseAccessor.AddInParameter(usableResourceCommand, "@UsableRequired", DbType.String, "U");
						// The server id comes from processData and is converted to binary like the
						// other ids.
						databaseAccessor.AddInParameter(usableResourceCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.ServerId));
						// The order and exclusion flag come from the resource, so both can vary
						// per usable row.
						databaseAccessor.AddInParameter(usableResourceCommand, "@SeqAssignOrder", DbType.Int16, resource.SequentialOrder);
						databaseAccessor.AddInParameter(usableResourceCommand, "@Excluded", DbType.Int16, resource.Excluded);

						databaseAccessor.ExecuteNonQuery(usableResourceCommand);
					}
				}
			}

			// RequiredResources gets no null check, unlike UsableResources above, so it must be
			// non-null when this method is called.
			foreach (var requiredResource in activityNode.Resources.RequiredResources)
			{
				  
				sqlCommand = @"INSERT INTO ACTIVITY_RESOURCE (PROCESS_ID, VERSION, 
						NODE_ID, RESOURCE_ID, USABLE_REQUIRED, SERVER_ID, 
						SEQ_ASSIGN_ORDER, EXCLUDED)
		    		VALUES (@ProcessId, @Version, 
						@NodeId, @ResourceId, @UsableRequired, @ServerId, 
						@SeqAssignOrder, @Excluded)";

				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				var requiredResourceCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

				databaseAccessor.AddInParameter(requiredResourceCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Identity.Id));
				databaseAccessor.AddInParameter(requiredResourceCommand, "@Version", DbType.Decimal, processData.Identity.Version);
				databaseAccessor.AddInParameter(requiredResourceCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);
				// Required resources supply their id directly, with no static/dynamic split.
				databaseAccessor.AddInParameter(requiredResourceCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(requiredResource.Id));
				// "R" marks the row as a required resource.
				databaseAccessor.AddInParameter(requiredResourceCommand, "@UsableRequired", DbType.String, "R");
				databaseAccessor.AddInParameter(requiredResourceCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.ServerId));
				// Required rows always store 0 for sequential order and for the exclusion flag.
				databaseAccessor.AddInParameter(requiredResourceCommand, "@SeqAssignOrder", DbType.Int16, 0);
				databaseAccessor.AddInParameter(requiredResourceCommand, "@Excluded", DbType.Int16, 0);

				// Each row is executed on its own, so a failure leaves the rows inserted before it
				// in place.
				databaseAccessor.ExecuteNonQuery(requiredResourceCommand);
			}
        }
	}
}
