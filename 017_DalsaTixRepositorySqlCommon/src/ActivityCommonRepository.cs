/*
 * Writes workflow activity records to the main SQL Server database, with one add method for each
 * activity kind and one method that saves a node's resource settings. Methods that insert rows
 * themselves create a DatabaseAccessor from MainDBConnectionString, build a parameterized INSERT,
 * bind the values by name and execute it. The DotNet, web service and resource-info methods insert
 * their own detail row first and then call helper methods for variables, mappings or identifiers.
 * The ordinary, job-variable-info and save methods only call helpers, in a fixed order.
 * AddLiveActivity returns false on a primary key clash, and every other add method returns the
 * Identity of the activity it was given.
 */
using System;
using System.Data.Common;
using System.Data;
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
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Common;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// Provides the ActivityRepository common implementations.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:TabsMustNotBeUsed", Justification = "it is a proper name for us.")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:Class Coupling", Justification = "Class need to have more methods")]
    public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
    {
        #region AddX Methods

        #region LiveActivity

        /// <summary>
        /// Overload method for adding the Live activity.
        /// </summary>
        /// <param name="liveActivity">Live Activity input.</param>
        /// <returns>True if success, false otherwise</returns>
        public Boolean AddLiveActivity(LiveActivity liveActivity)
        {
            // This stays true unless the insert breaks a primary key constraint; a validation
            // failure or any other database error leaves the method by exception instead.
            Boolean addSuccessful = true; // always initialized to yes + all exceptions are same
            try
            {
                // This check runs before any database work, and the catch below handles only
                // DbException, so the validator's exception reaches the caller unchanged.
                ArgumentValidator.ValidateForNotNull("liveActivity", liveActivity);

                // MACHINE_ID is taken from the process-wide setting rather than from the activity,
                // so the row records the machine configured for this process.
                short machineId = GlobalSettings.MachineId;

                DatabaseAccessor database = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // string.Format below fills the {0} and {1} placeholders with extra column names
                // and matching parameter names; the column list and the VALUES list must keep the
                // same order, because SQL pairs them by position.
                string sql = @"INSERT INTO LIVE_ACTIVITY (JOB_ID, EMBEDDED_PROCESS_COUNT, NODE_ID, PRIORITY, DUE_DATE, 
                               ACTIVITY_STATUS, PROCESS_ID, VERSION, NODE_NAME, HELP_TEXT,SKILL, SECURITY, EXPECTED_DURATION_IN_SECONDS,
                               TYPE, MONITORING_DUE_DATE, LIBRARY, PROCESS_NAME, MACHINE_ID, ASSOCIATED_FILE, USE_ADV_WORKFLOW_RULES,
                               SUB_NODE_ID, PENDING_TIME, DELEGATED, SPP_ID, DATA_PROCESS_ID, SLA_STATUS2_DATE, SLA_STATUS3_DATE, SLA_STATUS4_DATE, SLA_STATUS5_DATE,
                               FIXED_COST, EXPECTED_COST, DESIGN_TIME_TYPE, RESET_LIMIT, RESET_COUNT, MFP_READY, AUTOMATIC, DOCUMENT_COUNT, PAGE_COUNT, JOB_EXPECTED_FINISH_TIME {0}) VALUES (@JobId, @Epc, @NodeId, @Priority, @DueDate, @Status, @ProcessId, 
                               @Version, @NodeName, @HelpText, @Skill, @Security, @ExpectedDurationInSec, @Type, @MonitoringDueDate,
                               @Library, @ProcessName, @MachineId, @AssociatedFile, @UseAdvWorkflowRules, @SubNodeId, @PendingTime, 
                               @Delegated, @SppId, @DataProcessId, @SlaStatus2Date, @SlaStatus3Date, @SlaStatus4Date, @SlaStatus5Date, @FixedCost, @ExpectedCost, @DesignTimeType, @ResetLimit, @ResetCount, @mfpReady, @Automatic, @DocumentCount, @PageCount, @JobExpectedFinishTime {1})";

                // Both strings start empty but are always replaced before the format call.
                string columns = string.Empty;
                string values = string.Empty;

                // The activity of a job a simulation creates names its simulation (SIM_ID).
                bool simulated = !string.IsNullOrEmpty(liveActivity.Identity.SimulationId);
                var activitySqlGenerator = new SqlGenerators.ActivitySqlGenerator();
                // Three fixed columns are always appended, followed by whatever the generator
                // returns for the simulation flag, so the final statement's shape depends on that
                // flag.
                columns = ", UNIQUE_ID, POOLID, TIME_OUT_ACTION_TYPE" + activitySqlGenerator.GetSimulationIdColumnName(simulated);
                // The placeholder order must mirror the column order built on the line above.
                values = ", @UniqueId, @PoolId, @ActivityTimedOutAction" + activitySqlGenerator.GetSimulationIdVariableName(simulated);

                // InvariantCulture keeps formatting independent of the thread culture. For
                // example, the columns text ', UNIQUE_ID, POOLID, TIME_OUT_ACTION_TYPE' followed
                // by the generator's text replaces {0} right after JOB_EXPECTED_FINISH_TIME.
                sql = string.Format(CultureInfo.InvariantCulture, sql, columns, values);

                // IDs are automatically assigned by DB on inserts 
                // so turns off automatic population of IDs.
                liveActivity.Identity.AutomaticallyPopulate = false;

                // The command is built from the final formatted text, so each placeholder in that
                // text needs a parameter bound below before execution.
                DatabaseCommand cmd = database.GetSqlStringCommand(sql);

                // Identifier strings such as the job, process, SPP and data-process IDs are
                // converted to bytes and sent as DbType.Binary.
                database.AddInParameter(cmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(liveActivity.Identity.JobId));
                database.AddInParameter(cmd, "@Epc", DbType.Int16, liveActivity.Identity.EmbeddedProcessCount);
                database.AddInParameter(cmd, "@NodeId", DbType.Int16, liveActivity.Identity.NodeId);
                database.AddInParameter(cmd, "@Priority", DbType.Int16, liveActivity.Priority);
                database.AddInParameter(cmd, "@DueDate", DbType.DateTime, liveActivity.DueDate);
                // Enum values are cast to short or int, so the number stored is the enum's numeric
                // value.
                database.AddInParameter(cmd, "@Status", DbType.Int16, (short)liveActivity.ActivityStatus);
                database.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(liveActivity.ProcessId));
                // Version is sent as a decimal, as it is in the other detail inserts in this
                // class.
                database.AddInParameter(cmd, "@Version", DbType.Decimal, liveActivity.Version);
                database.AddInParameter(cmd, "@NodeName", DbType.String, liveActivity.NodeName);
                database.AddInParameter(cmd, "@HelpText", DbType.String, liveActivity.HelpText);
                database.AddInParameter(cmd, "@Skill", DbType.Int16, liveActivity.Skill);
                database.AddInParameter(cmd, "@Security", DbType.Int16, liveActivity.Security);
                database.AddInParameter(cmd, "@ExpectedDurationInSec", DbType.Int32, liveActivity.ExpectedDurationInSeconds);
                database.AddInParameter(cmd, "@Type", DbType.Int32, (int)liveActivity.ActivityType);
                database.AddInParameter(cmd, "@MonitoringDueDate", DbType.DateTime, liveActivity.MonitoringDueDate);
                database.AddInParameter(cmd, "@Library", DbType.Int16, liveActivity.Library);
                database.AddInParameter(cmd, "@ProcessName", DbType.String, liveActivity.ProcessName);
                // This uses the machineId captured at the start rather than reading the setting
                // again.
                database.AddInParameter(cmd, "@MachineId", DbType.Int16, machineId);
                database.AddInParameter(cmd, "@AssociatedFile", DbType.String, liveActivity.AssociatedFile);
                database.AddInParameter(cmd, "@UseAdvWorkflowRules", DbType.Int16, liveActivity.UseAdvancedWorkflowRules);
                database.AddInParameter(cmd, "@SubNodeId", DbType.Int16, liveActivity.SubNodeId);
                database.AddInParameter(cmd, "@PendingTime", DbType.DateTime, liveActivity.PendingTime);
                database.AddInParameter(cmd, "@Delegated", DbType.Int16, liveActivity.Delegated);
                // TaldeRoId supplies the SPP_ID column.
                database.AddInParameter(cmd, "@SppId", DbType.Binary, BinaryConverter.ConvertStringToByte(liveActivity.TaldeRoId));
                database.AddInParameter(cmd, "@DataProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(liveActivity.DataProcessId));
                database.AddInParameter(cmd, "@SlaStatus2Date", DbType.DateTime, liveActivity.SlaStatus2Date);
                database.AddInParameter(cmd, "@SlaStatus3Date", DbType.DateTime, liveActivity.SlaStatus3Date);
                database.AddInParameter(cmd, "@SlaStatus4Date", DbType.DateTime, liveActivity.SlaStatus4Date);
                database.AddInParameter(cmd, "@SlaStatus5Date", DbType.DateTime, liveActivity.SlaStatus5Date);
                database.AddInParameter(cmd, "@FixedCost", DbType.Decimal, liveActivity.FixedCost);
                database.AddInParameter(cmd, "@ExpectedCost", DbType.Decimal, liveActivity.ExpectedCost);

                // The stored AUTOMATIC value comes from GetAutomaticValue, which receives the
                // whole activity as well as its Automatic flag, rather than from the flag
                // directly.
                short autoValue = GetAutomaticValue(liveActivity.Automatic, liveActivity);
                database.AddInParameter(cmd, "@Automatic", DbType.Int16, autoValue);

                // A new GUID is generated on every call, so inserting the same activity again
                // gives it a different UNIQUE_ID.
                database.AddInParameter(cmd, "@UniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(BinaryConverter.GenerateGuid()));
				// @PoolId and @ActivityTimedOutAction fill two of the three columns appended
				// through {0}.
				database.AddInParameter(cmd, "@PoolId", DbType.Int16, liveActivity.PoolId);
				database.AddInParameter(cmd, "@ActivityTimedOutAction", DbType.Int16, (short)liveActivity.ActivityTimedOutAction);
               
				database.AddInParameter(cmd, "@DesignTimeType", DbType.Int16, liveActivity.DesignTimeType);
                database.AddInParameter(cmd, "@ResetLimit", DbType.Int16, liveActivity.ResetLimit);
                database.AddInParameter(cmd, "@ResetCount", DbType.Int16, liveActivity.ResetCount);
                database.AddInParameter(cmd, "@DocumentCount", DbType.Int32, liveActivity.DocumentCount);
                database.AddInParameter(cmd, "@PageCount", DbType.Int32, liveActivity.PageCount);
                database.AddInParameter(cmd, "@JobExpectedFinishTime", DbType.DateTime, liveActivity.JobExpectedFinishTime);
                //Multi function printer
                database.AddInParameter(cmd, "@mfpReady", DbType.Int16, liveActivity.MFPReady);
                // @SimulationId is bound only for simulated activities. The text the generator
                // appends must therefore use exactly this name in that case and name no parameter
                // otherwise; SQL Server rejects a statement that refers to an undeclared variable.
                if (simulated)
                {
                    database.AddInParameter(cmd, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(liveActivity.Identity.SimulationId));
                }

                // Parameters are matched by name, so their order above need not follow the column
                // list. A primary key clash surfaces here as a DbException, which the catch below
                // handles.
                database.ExecuteNonQuery(cmd);
            }
            catch (DbException e)
            {
                // Instead of checking for existence and then inserting, which is more expensive
                // as it requires database to do an additional read,
                // we just try and insert and if it fails due to dups here,
                // we return false
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(e, DatabaseType.SqlServer))
                {
                    // For example, if the same live activity is inserted twice and the second
                    // insert breaks the primary key, the first call returns true and the second
                    // ends here and returns false without throwing.
                    addSuccessful = false;
                }
                else
                {
                    // Any other database error, such as an unknown column, is wrapped with
                    // GenericDbError and thrown, so a false return means only a duplicate key.
                    throw ExceptionHandler.CreateSystemException(ErrorCode.GenericDbError, e);
                }
            }

            return addSuccessful;
        }
        #endregion LiveActivity

        #region AddOrdinaryActivity

        /// <summary>
        /// Overload method for adding a Regular Activity
        /// </summary>
        /// <param name="ordinaryActivity">
        /// Activity input of type Activity.
        /// </param>
        public NodeIdentity AddOrdinaryActivity(OrdinaryActivity ordinaryActivity)
        {
            // This check sits outside the try, so a null argument surfaces as the validator's
            // exception and never as a wrapped database error.
            ArgumentValidator.ValidateForNotNull("ordinaryActivity", ordinaryActivity);

            try
            {
                // This method inserts no detail row of its own; it writes only the standard
                // activity variables.
                this.AddStandardActivityVariables(ordinaryActivity);
            }
            catch (DbException e)
            {
                // A DbException from the variable step is wrapped with GenericDbError, as in the
                // other add methods.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericDbError, e);
            }

            // This returns the same Identity instance the caller passed in; this method assigns no
            // new IDs.
            return ordinaryActivity.Identity;
        }
        #endregion AddOrdinaryActivity

        #region AddProcessCapture


        /// <summary>
        /// Overload method for adding a Process Capture Activity
        /// </summary>
        /// <param name="captureActivity">
        /// Input of type ActivityNode.
        /// </param>
        public NodeIdentity AddCaptureActivity(ActivityNode captureActivity)
        {
            ArgumentValidator.ValidateForNotNull("captureActivity", captureActivity);

            // This method has no try/catch, unlike AddOrdinaryActivity, so a DbException from the
            // variable step reaches the caller unwrapped.
            this.AddStandardActivityVariables(captureActivity);

            return captureActivity.Identity;
        }
        #endregion AddProcessCapture

        #region Add DotNet Activity
        /// <summary>
        /// Overload method for adding a DotNet Activity
        /// </summary>
        /// <param name="dotNetActivity">
        /// Activity input of type DotNetActivity.
        /// </param>
        public NodeIdentity AddDotNetActivity(DotNetActivity dotNetActivity)
        {
            // Everything in this method (except the variables) is always new
            // just insert, don't worry about updating

            ArgumentValidator.ValidateForNotNull("dotNetActivity", dotNetActivity);
            // The process identity is required because the detail row takes its PROCESS_ID and
            // VERSION from it.
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", dotNetActivity.Process.Identity);

            try
            {
                // With a null or empty method name, nothing is written, neither the detail row nor
                // the variables, and the identity is still returned.
                if (!string.IsNullOrEmpty(dotNetActivity.MethodName))
                {
                    // The accessor is created only when there is something to insert.
                    DatabaseAccessor database = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                    string sql = @" INSERT INTO DOTNET_ACTIVITY_DETAIL 
									(PROCESS_ID, VERSION, NODE_ID, ACTIVITY_NAME, ASSEMBLY_ID, 
                                    ASSEMBLY_LOAD_TYPE, ASSEMBLY_NAME, CLASS_NAME, METHOD_NAME, 
                                    DUPLICATE_METHOD_NO, NO_OF_PARAMS, PARAMS_MAPPING_XML, ASSEMBLY_DOTNET_VERSION)
								VALUES
									(@ProcessId, @Version, @NodeId, @ActivityName, @AssemblyId, 
                                    @AssemblyLoadType, @AssemblyName, @ClassName, @MethodName, 
                                    @DuplicateMethodNo, @NoOfParams, @ParamsMappingXml, @AssemblyDotNetVersion)";

                    DatabaseCommand cmd = database.GetSqlStringCommand(sql);

                    // Local copies let the robot case below override the assembly ID and name
                    // without changing the activity object.
                    string assemblyId = dotNetActivity.AssemblyId;
                    string assemblyName = dotNetActivity.AssemblyName;

                    if (!string.IsNullOrEmpty(dotNetActivity.MethodName))
                    {
                        // Only these two robot entry-point names trigger the rewrite, and ==
                        // compares them ordinally and case-sensitively.
                        if  ((dotNetActivity.MethodName == "ExecuteRobot") || (dotNetActivity.MethodName == "ExecuteRobot2")) 
                        {
                            // The class name must also contain the robot namespace shown here.
                            // Contains is case-sensitive, so a name with different casing keeps
                            // the original assembly values.
                            if ((!string.IsNullOrEmpty(dotNetActivity.ClassName)) && (dotNetActivity.ClassName.Contains("DalsaTix.Integration.Kapow.Robot")))
                            {
                                //ASSEMBLY_ID and ASSEMBLY_NAME
                                if(dotNetActivity.AssemblyId != null && !string.IsNullOrEmpty(dotNetActivity.AssemblyId))
                                {
                                    // Only the file-name part of the assembly ID is kept; for
                                    // example, C:\Robots\Flow.dll becomes Flow.dll.
                                    assemblyId = System.IO.Path.GetFileName(assemblyId);
                                }
                                // The assembly name is replaced by a fixed name for every matching
                                // robot activity, even when the assembly ID is empty.
                                assemblyName = "KapowRobot";
                            }
                        }                        
                    }

                    database.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(dotNetActivity.Process.Identity.Id));
                    database.AddInParameter(cmd, "@Version", DbType.Decimal, dotNetActivity.Process.Identity.Version);
                    // NODE_ID is the activity's own Identity.Id, while the process ID and version
                    // come from the owning process.
                    database.AddInParameter(cmd, "@NodeId", DbType.Int16, dotNetActivity.Identity.Id);
                    // Trim removes leading and trailing whitespace, so ' Step 1 ' is stored as
                    // 'Step 1'.
                    database.AddInParameter(cmd, "@ActivityName", DbType.String, dotNetActivity.Identity.Name.Trim());   // this was added to fix problem of duplicate activities IDS being entered.
                    database.AddInParameter(cmd, "@AssemblyId", DbType.String, assemblyId);
                    database.AddInParameter(cmd, "@AssemblyLoadType", DbType.Int16, dotNetActivity.AssemblyLoadType);
                    database.AddInParameter(cmd, "@AssemblyName", DbType.String, assemblyName);
                    database.AddInParameter(cmd, "@ClassName", DbType.String, dotNetActivity.ClassName);
                    database.AddInParameter(cmd, "@MethodName", DbType.String, dotNetActivity.MethodName);
                    database.AddInParameter(cmd, "@DuplicateMethodNo", DbType.Int16, dotNetActivity.DuplicateMethodNo);
                    // NO_OF_PARAMS is derived from the input variable collection's count at insert
                    // time, not from a stored field.
                    database.AddInParameter(cmd, "@NoOfParams", DbType.Int16, dotNetActivity.InputVariables.Count);
                    database.AddInParameter(cmd, "@ParamsMappingXml", DbType.String, dotNetActivity.ParamsMappingXML);
                    database.AddInParameter(cmd, "@AssemblyDotNetVersion", DbType.Decimal, dotNetActivity.AssemblyDotNetVersion);

                    // The detail row is inserted first; the variables follow through
                    // AddNonStandardActivityVariables only if this insert returns without
                    // throwing.
                    database.ExecuteNonQuery(cmd);

                    this.AddNonStandardActivityVariables(dotNetActivity);
                }
            }
            catch (DbException e)
            {
                // A DbException from either the detail insert or the variable step is wrapped with
                // GenericDbError.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericDbError, e);
            }

            return dotNetActivity.Identity;
        }
        #endregion AddDotNetActivity

        #region Add XML Activity
        /// <summary>
        /// Overload method for adding a Xml Activity
        /// </summary>
        /// <param name="xmlActivity">
        /// Activity input of type XmlActivity.
        /// </param>
        public NodeIdentity AddXmlActivity(XmlActivity xmlActivity)
        {
            // Everything in this method (except the variables) is always new
            // just insert, don't worry about updating
            ArgumentValidator.ValidateForNotNull("xmlActivity", xmlActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", xmlActivity.Process.Identity);

            try
            {
                DatabaseAccessor database = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Unlike the DotNet and web service inserts, this insert has no method-name guard
                // and always runs.
                string sql =
                                @" INSERT INTO XML_ACTIVITY_DETAILS
							        (PROCESS_ID, VERSION, NODE_ID, ACTIVITY_NAME, ACTION_TYPE, ACTION_ON, 
                                    XML_VAR_ID, NODE_VAR_ID, VALUE_VAR_ID, EXPRESSION_TYPE, USE_SCHEMA, 
                                    SCHEMA_VAR_ID, SCHEMA_TEXT, NODE_TEXT, NAME, XML_TEXT, VALUE_TEXT, NAMESPACE)
					            VALUES
					                (@ProcessId, @Version, @NodeId, @ActivityName, @ActionType, @ActionOn, 
                                    @XMLVarId, @NodeVarId, @ValueVarId, @ExpressionType, @UseSchema, 
                                    @SchemaVarId, @SchemaText, @NodeText, @Name, @XmlText, @ValueText, @Namespace)";

                DatabaseCommand cmd = database.GetSqlStringCommand(sql);

                database.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(xmlActivity.Process.Identity.Id));
                database.AddInParameter(cmd, "@Version", DbType.Decimal, xmlActivity.Process.Identity.Version);
                database.AddInParameter(cmd, "@NodeId", DbType.Int16, xmlActivity.Identity.Id);
                database.AddInParameter(cmd, "@ActivityName", DbType.String, xmlActivity.Identity.Name);
                database.AddInParameter(cmd, "@ActionType", DbType.Int16, xmlActivity.ActionType);
                database.AddInParameter(cmd, "@ActionOn", DbType.Int16, xmlActivity.ValueType);
                // XML_VAR_ID comes from the explicit expression's source variable, and NODE_VAR_ID
                // from the expression variable.
                database.AddInParameter(cmd, "@XMLVarId", DbType.String, xmlActivity.ExplicitExpression.SourceVariable.Id);
                database.AddInParameter(cmd, "@NodeVarId", DbType.String, xmlActivity.ExpressionVariable.Id);

                // A missing value variable is stored as database NULL, because the statement
                // always refers to @ValueVarId and the parameter must be bound either way.
                if (xmlActivity.ValueVariable != null)
                {
                    database.AddInParameter(cmd, "@ValueVarId", DbType.String, xmlActivity.ValueVariable.Id);
                }
                else
                {
                    database.AddInParameter(cmd, "@ValueVarId", DbType.String, DBNull.Value);
                }

                database.AddInParameter(cmd, "@ExpressionType", DbType.Int16, xmlActivity.ExplicitExpression.ExpressionType);

                // The boolean flag is stored as a small integer: true becomes 1 and false becomes
                // 0.
                if (xmlActivity.ExplicitExpression.UseSchema)
                {
                    database.AddInParameter(cmd, "@UseSchema", DbType.Int16, 1);
                }
                else
                {
                    database.AddInParameter(cmd, "@UseSchema", DbType.Int16, 0);
                }

                // The schema columns are filled from the explicit expression whether or not
                // UseSchema is set.
                database.AddInParameter(cmd, "@SchemaVarId", DbType.String, xmlActivity.ExplicitExpression.SchemaVariable.Id);
                database.AddInParameter(cmd, "@SchemaText", DbType.String, xmlActivity.ExplicitExpression.SchemaText);
                database.AddInParameter(cmd, "@NodeText", DbType.String, xmlActivity.ExplicitExpression.ExpressionText);
                // NAME and VALUE_TEXT come from the activity's value name and text, while XML_TEXT
                // comes from the expression's source path.
                database.AddInParameter(cmd, "@Name", DbType.String, xmlActivity.ValueName);
                database.AddInParameter(cmd, "@XmlText", DbType.String, xmlActivity.ExplicitExpression.SourcePath);
                database.AddInParameter(cmd, "@ValueText", DbType.String, xmlActivity.ValueText);
                database.AddInParameter(cmd, "@Namespace", DbType.String, xmlActivity.ExplicitExpression.NamespaceBindings);

                // This single insert is the only write; this method adds no variables.
                database.ExecuteNonQuery(cmd);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericDbError, e);
            }

            return xmlActivity.Identity;
        }
        #endregion AddXmlActivity

        #region Add WebService Activity

        /// <summary>
        /// Overload method for adding the Web Service activity
        /// </summary>
        /// <param name="webServiceActivity">
        /// WebService input of type WebServiceActivity.
        /// </param>
        public NodeIdentity AddWebServiceActivity(WebServiceActivity webServiceActivity)
        {
            // Everything in this method (except the variables) is always new
            // just insert, don't worry about updating
            ArgumentValidator.ValidateForNotNull("webServiceActivity", webServiceActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", webServiceActivity.Process.Identity);

            try
            {
                // As with the DotNet insert, a null or empty method name in the summary skips both
                // the detail row and the variables.
                if (!string.IsNullOrEmpty(webServiceActivity.WebServiceActivitySummary.MethodName))
                {
                    DatabaseAccessor database = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                    string sql = @" INSERT INTO WEBSERVICE_ACTIVITY_DETAIL 
                                    (NODE_ID, VERSION, ACTIVITY_NAME, PROCESS_ID, WEBSERVICE_NAME, WEBSERVICE_ID,
									CLASS_NAME, METHOD_NAME, DUPLICATE_METHOD_NO, NO_OF_PARAMS, PARAMS_MAPPING_XML) 					
		    		            VALUES 
                                    (@NodeId, @Version, @ActivityName, @ProcessId, @WebServiceName, @WebServiceID,
							        @ClassName, @MethodName, @DuplicateMethodNo, @NoOfParams, @ParamsMappingXML)";

                    DatabaseCommand cmd = database.GetSqlStringCommand(sql);

                    // The node ID, name and process keys come from the identities, while the
                    // remaining columns come from WebServiceActivitySummary.
                    database.AddInParameter(cmd, "@NodeId", DbType.Int16, webServiceActivity.Identity.Id);
                    database.AddInParameter(cmd, "@Version", DbType.Decimal, webServiceActivity.Process.Identity.Version);
                    database.AddInParameter(cmd, "@ActivityName", DbType.String, webServiceActivity.Identity.Name);
                    database.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(webServiceActivity.Process.Identity.Id));
                    database.AddInParameter(cmd, "@WebServiceName", DbType.String, webServiceActivity.WebServiceActivitySummary.WebServiceName);

					// Blank or whitespace-only IDs count as missing here (IsNullOrWhiteSpace), so
					// an ID of spaces falls back to the fixed default ID string instead of being
					// converted.
					if(!string.IsNullOrWhiteSpace(webServiceActivity.WebServiceActivitySummary.WebServiceId))
						database.AddInParameter(cmd, "@WebServiceID", DbType.Binary, BinaryConverter.ConvertStringToByte(webServiceActivity.WebServiceActivitySummary.WebServiceId));
					else //If none found then assign this as default service.
						database.AddInParameter(cmd, "@WebServiceID", DbType.Binary, BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"));

					
                    database.AddInParameter(cmd, "@ClassName", DbType.String, webServiceActivity.WebServiceActivitySummary.ClassName);
                    database.AddInParameter(cmd, "@MethodName", DbType.String, webServiceActivity.WebServiceActivitySummary.MethodName);
                    database.AddInParameter(cmd, "@DuplicateMethodNo", DbType.Int16, webServiceActivity.WebServiceActivitySummary.DuplicateMethodNo);
                    // The parameter count is taken from InputVariables.Count at insert time.
                    database.AddInParameter(cmd, "@NoOfParams", DbType.Int16, webServiceActivity.InputVariables.Count);
                    database.AddInParameter(cmd, "@ParamsMappingXml", DbType.String, webServiceActivity.WebServiceActivitySummary.ParamsMappingXML);

                    database.ExecuteNonQuery(cmd);

                    // Variables are added only after the detail insert returns without throwing.
                    this.AddNonStandardActivityVariables(webServiceActivity);
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericDbError, e);
            }

            return webServiceActivity.Identity;
        }
        #endregion AddWebServiceActivity

        #region Add Resource Info Activity
        /// <summary>
        /// Overload method for adding a ResourceInfo Activity
        /// </summary>
        /// <param name="resourceInfoActivity">
        /// Activity input of type ResourceInfoActivity.
        /// </param>
        public NodeIdentity AddResourceInfoActivity(ResourceInfoActivity resourceInfoActivity)
        {
            // Everything in this method (except the variables) is always new
            // just insert, don't worry about updating
            ArgumentValidator.ValidateForNotNull("resourceInfoActivity", resourceInfoActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", resourceInfoActivity.Process.Identity);

            try
            {
                DatabaseAccessor database = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The detail row is inserted first; mappings, the identifier and variables follow,
                // in that order.
                string sql = @" INSERT INTO RESINFO_ACTIVITY_DETAILS 
									(PROCESS_ID, VERSION, NODE_ID, ACTIVITY_NAME, IDENTIFIER_TYPE)
								VALUES
									(@ProcessId, @Version, @NodeId, @ActivityName, @IdentifierType)";

                DatabaseCommand cmd = database.GetSqlStringCommand(sql);

                database.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceInfoActivity.Process.Identity.Id));
                database.AddInParameter(cmd, "@Version", DbType.Decimal, resourceInfoActivity.Process.Identity.Version);
                database.AddInParameter(cmd, "@NodeId", DbType.Int16, resourceInfoActivity.Identity.Id);
                database.AddInParameter(cmd, "@ActivityName", DbType.String, resourceInfoActivity.Identity.Name);
                // IdentifierType is bound as Int16.
                database.AddInParameter(cmd, "@IdentifierType", DbType.Int16, resourceInfoActivity.IdentifierType);

                database.ExecuteNonQuery(cmd);

                // A DbException at any of these three steps stops the remaining ones and is
                // wrapped below.
                this.AddResourceInfoMappings(resourceInfoActivity);

                this.AddResourceInfoIdentifier(resourceInfoActivity);

                this.AddResourceInfoVariables(resourceInfoActivity);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericDbError, e);
            }

            return resourceInfoActivity.Identity;
        }
        #endregion Add Resource Info Activity

        #region Add Job Variable Info Activity
        /// <summary>
        /// Overload method for adding a JobVariableInfo Activity
        /// </summary>
        /// <param name="jobVariableInfoActivity">
        /// Activity input of type jobVariableInfoActivity.
        /// </param>
        public NodeIdentity AddJobVariableInfoActivity(JobVariableInfoActivity jobVariableInfoActivity)
        {
            ArgumentValidator.ValidateForNotNull("jobVariableInfoActivity", jobVariableInfoActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", jobVariableInfoActivity.Process.Identity);

            try
            {
                // This method inserts no row itself; it only calls three helpers in order:
                // mappings first, then input variables, then details.
                this.AddJobVariableInfoVariableMappings(jobVariableInfoActivity);

                // Input variables are written only when a job ID variable is set; the details are
                // written either way.
                if(jobVariableInfoActivity.JobIdVariable != null) // this will happen for General Location only.
                    this.AddJobVariableInfoInputVariables(jobVariableInfoActivity);

                // Details are written last, after any input variables.
                this.AddJobVariableInfoDetails(jobVariableInfoActivity);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericDbError, e);
            }

            return jobVariableInfoActivity.Identity;
        }
        #endregion Add Job Variable Info Activity

        #endregion AdddX Methods

        #region Save Methods

        /// <summary>
        /// Method for saving the resource information
        /// </summary>
        /// <param name="processIdentity">
        /// process identity.
        /// </param>
        /// <param name="nodeId">
        /// Node identifier.
        /// </param>
        /// <param name="usableResources">
        /// usable resources array.
        /// </param>
        /// <param name="dynamicResources">
        /// dynamic resources array.
        /// </param>
        /// <param name="overwriteUsableResources">
        /// Indicates whether usable resources has to be overwritten.
        /// </param>
        /// <param name="useSameAsPrevious">
        /// Indicates whther we have to use same as previously defined resource.
        /// </param>
        /// <param name="sameAsPreviousType">
        /// Denotes the same as resource type.
        /// </param>
        /// <param name="resourceType">
        /// Denotes the resource type.
        /// </param>
        /// <param name="specificActivityNodeId">
        /// Denotes the specific activity node of the activity.
        /// </param>
        public void SaveResourceInformation(ProcessIdentity processIdentity,
                                                        short nodeId,
        ActivityResourceCollection usableResources,
        ActivityResourceCollection dynamicResources,
                                                        Boolean overwriteUsableResources,
                                                        Boolean useSameAsPrevious,
                                                        SameAsResourceType sameAsPreviousType,
                                                        SpecificActivityResourceType resourceType,
                                                        short specificActivityNodeId)
        {
            // All four checks run before any write, so a null identity or collection fails before
            // anything is saved; the process ID must also be neither null nor empty.
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);
            ArgumentValidator.ValidateForNotNull("usableResources", usableResources);
            ArgumentValidator.ValidateForNotNull("dynamicResources", dynamicResources);

            try
            {
                // The same-as-previous flag is updated first, then the advanced same-as-previous
                // settings, which receive that flag together with the type, the specific node ID
                // and the resource type.
                this.UpdateSameAsPreviousInfo(processIdentity, nodeId, useSameAsPrevious);

                this.SaveAdvancedSameAsPrevious(processIdentity, nodeId, sameAsPreviousType, useSameAsPrevious,
                                                specificActivityNodeId, resourceType);

                // Usable resources are saved first, then dynamic resources, both for the same
                // process and node.
                this.SaveUsableResourceInformation(processIdentity, nodeId, usableResources);
                this.SaveDynamicResourceInformation(processIdentity, nodeId, dynamicResources);
            }
            catch (DbException e)
            {
                // A DbException from any of the four steps stops the remaining ones and is
                // rethrown wrapped with GenericDbError.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericDbError, e);
            }
        }

        #endregion Save Methods

    }
}
