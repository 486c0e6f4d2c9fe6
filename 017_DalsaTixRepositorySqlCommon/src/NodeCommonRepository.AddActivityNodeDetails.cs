/*
 * Writes an activity node's stored form into SQL Server: one ACTIVITY row built from the node and
 * its owning process, plus ACTIVITY_RESOURCE rows for its usable and required resources. Each
 * insert builds its own DatabaseAccessor on MainDBConnectionString and a parameterized command,
 * and every row is keyed by the process id, process version and server id, which are converted
 * from strings to binary. Absent text values become DBNull, absent durations and thresholds become
 * 0, booleans become Int16 1 or 0, and durations are stored in seconds. Any DbException raised
 * during the inserts is rethrown as a system exception carrying
 * ErrorCode.DBExclusiveLockOnNodeError. GetSettingsXmlInternal supplies the serialized activity
 * settings for the ACTIVITY row.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// NodeRepository is used for storing generic nodes into SQL based repository.
    /// </summary>
    public partial class  NodeCommonRepository : BaseRepository, INodeRepository
	{
        #region Private Methods

        #region Activity Resources SQL Operations

        /// <summary>
        /// For adding activity resources.
        /// </summary>
        /// <param name="activityNode">ActivityNode instance for which ters
        /// information needs to be added.</param>
        private void AddActivityStaticResources(ActivityNode activityNode)
        {
            // The check runs before the try block, so whatever it throws is not converted by the
            // DbException handler below.
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);

            // One try covers both loops, so a DbException on any row stops the method; nothing
            // here opens a transaction, so rows inserted by earlier iterations are not undone by
            // this method.
            try
            {
                // Resources itself is read without a null check; only the UsableResources list may
                // be null, and a null or empty list writes no usable rows.
                if (activityNode.Resources.UsableResources != null)
                {
                    // The same statement text is used for required resources below; only the
                    // USABLE_REQUIRED value and the order and exclusion columns tell the two kinds
                    // of row apart.
                    string insertsql = @" INSERT INTO ACTIVITY_RESOURCE 
                                                (PROCESS_ID, VERSION, NODE_ID, RESOURCE_ID, USABLE_REQUIRED, 
                                                SERVER_ID, SEQ_ASSIGN_ORDER, EXCLUDED)
		    		                                VALUES 
                                                (@ProcessId, @Version, @NodeId, @ResourceId, @UsableRequired, 
                                                @ServerId, @SeqAssignOrder, @Excluded)";

                    // Each listed resource yields at most one row, so a resource listed twice is
                    // inserted twice, and the table's keys decide whether the second insert
                    // succeeds.
                    foreach (ActivityResource resource in activityNode.Resources.UsableResources)
                    {
                        // Only resources whose Dynamic flag is false produce a row; StaticResource
                        // is read only for these, so dynamic entries never need one.
                        if (!resource.Dynamic)
                        {
                            // A fresh accessor and command are made for every row, and each
                            // ExecuteNonQuery runs on its own.
                            DatabaseAccessor database =
                            new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                            DatabaseCommand dbCommand = database.GetSqlStringCommand(insertsql);

                            // The process id and version come from the owning process rather than
                            // the node, so every row of one process shares them and NODE_ID tells
                            // the nodes apart.
                            database.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
                            BinaryConverter.ConvertStringToByte(activityNode.Process.Identity.Id));
                            database.AddInParameter(dbCommand, "@Version", DbType.Double,
                            activityNode.Process.Identity.Version);
                            database.AddInParameter(dbCommand, "@NodeId", DbType.Int16,
                            activityNode.Identity.Id);
                            database.AddInParameter(dbCommand, "@ResourceId", DbType.Binary,
                                BinaryConverter.ConvertStringToByte(resource.StaticResource.Id));
                            // "U" marks a usable-resource row; the required-resource loop writes
                            // "R" into the same column.
                            database.AddInParameter(dbCommand, "@UsableRequired", DbType.String, "U");
                            database.AddInParameter(dbCommand, "@ServerId", DbType.Binary,
                                BinaryConverter.ConvertStringToByte(activityNode.Process.ServerId));
                            // Usable rows keep the resource's own sequential assignment order and
                            // exclusion flag; required rows always write 0 for both.
                            database.AddInParameter(dbCommand, "@SeqAssignOrder", DbType.Int16,
                                                    resource.SequentialOrder);
                            database.AddInParameter(dbCommand, "@Excluded", DbType.Int16, resource.Excluded);
                            database.ExecuteNonQuery(dbCommand);
                        }
                    }
                }

                // Required resources are plain identities, so each row takes only the resource id
                // from the list and fixed values for the rest.
                if (activityNode.Resources.RequiredResources != null)
                {
                    string insertsql = @" INSERT INTO ACTIVITY_RESOURCE 
                                        (PROCESS_ID, VERSION, NODE_ID, RESOURCE_ID, USABLE_REQUIRED, SERVER_ID, 
                                        SEQ_ASSIGN_ORDER, EXCLUDED)
		    		                        VALUES 
                                        (@ProcessId, @Version, @NodeId, @ResourceId, @UsableRequired, @ServerId, 
		                                @SeqAssignOrder, @Excluded)";

                    // One row per ResourceIdentity; a null RequiredResources list writes nothing.
                    foreach (ResourceIdentity resID in activityNode.Resources.RequiredResources)
                    {
                        DatabaseAccessor database =
                        new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                        DatabaseCommand dbCommand = database.GetSqlStringCommand(insertsql);

                        database.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
                        BinaryConverter.ConvertStringToByte(activityNode.Process.Identity.Id));
                        database.AddInParameter(dbCommand, "@Version", DbType.Double,
                        activityNode.Process.Identity.Version);
                        database.AddInParameter(dbCommand, "@NodeId", DbType.Int16,
                        activityNode.Identity.Id);
                        // The identity's Id string is converted to binary just as the static
                        // resource ids are above.
                        database.AddInParameter(dbCommand, "@ResourceId", DbType.Binary,
                            BinaryConverter.ConvertStringToByte(resID.Id));
                        database.AddInParameter(dbCommand, "@UsableRequired", DbType.String, "R");
                        database.AddInParameter(dbCommand, "@ServerId", DbType.Binary,
                            BinaryConverter.ConvertStringToByte(activityNode.Process.ServerId));
                        // Required rows have no order or exclusion, so both columns are written as
                        // 0.
                        database.AddInParameter(dbCommand, "@SeqAssignOrder", DbType.Int16, 0);
                        database.AddInParameter(dbCommand, "@Excluded", DbType.Int16, 0);
                        database.ExecuteNonQuery(dbCommand);
                    }
                }
            }
            catch (DbException ex)
            {
			    // We could not catch a SqlException because the instance of SqlException is instantiated by //only MS SQL 
                 //and using a "where" statement it does not catch the SqlException
                
                throw (ExceptionHandler.CreateSystemException(ErrorCode.DBExclusiveLockOnNodeError, ex));
            }
        }

        #endregion

        #region Activity Node SQL Operations

	

        /// <summary>
        /// For inserting items into ACTIVITY table.
        /// </summary>
        /// <param name="activityNode">ActivityNode instance for which ters
        /// information needs to be added.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "required for upgrade check")]		
        [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid excessive complexity", Scope = "class", Justification = "No need to avoid excessive complexity")]		
        private void AddActivityNodeDetails(ActivityNode activityNode)
        {
            // As above, validation sits outside the try, so its failure is not rewritten as a
            // database lock error.
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);

            try
            {
                // Library items get no ACTIVITY row; the method then returns without touching the
                // database.
                if (!activityNode.IsLibraryItem)
                {
			    	// Columns and VALUES placeholders pair up by position, so a new column needs a
			    	// placeholder at the same position and an AddInParameter call below. The calls
			    	// are matched by parameter name, which is why their order differs from the
			    	// column list (for example @ScriptEngineName is added after @Description). The
			    	// four SLA_STATUS2 to SLA_STATUS5 columns take @RagAmberThreshold,
			    	// @RagRedThreshold, @Threshold4 and @Threshold5 in that order.
			    	string insertsql = @" INSERT INTO ACTIVITY 
                                        (PROCESS_ID, NODE_ID, ACTIVITY_NAME, ACTIVITY_TYPE, CREATION_DATE, 
                                        USE_PREVIOUS_USER, SKILL_LEVEL, SECURITY_LEVEL, TARGET_TIME_IN_SECONDS, 
                                        HELP_TEXT, CREATOR, VERSION, PRIORITY, AUTOMATIC, SERVER_ID, DELAY_TIME_IN_SECONDS, 
                                        FIXED_COST, EXPECTED_COST, SCRIPT_ENGINE_NAME, USE_PRELOAD_SCRIPT, LAST_MODIFIED_BY, 
                                        LAST_MODIFIED_DATE, ASSOCIATED_FILE, POOLID, USE_DUE_DATE_VARID, CATEGORY_ID, 
                                        STORE_VARIABLE_HISTORY, DESCRIPTION, SCRIPT, DESIGN_INFO, SLEEP_PERIOD_IN_SECONDS, 
                                        JOB_OWNER_ID, JOB_OWNER_VARID, NEGATIVELAG, HAS_DUEDATE_ESCALATIONS, PRECONDITION_TEXT, 
										 RUNTIME_SETTINGS, TARGET_TIME_VARID, SLA_STATUS2_THRES_IN_SECS, SLA_STATUS3_THRES_IN_SECS, 
                                        SLA_STATUS4_THRES_IN_SECS, SLA_STATUS5_THRES_IN_SECS, FORM, SETTINGS_XML, DESIGN_TIME_TYPE, RESET_LIMIT, TIME_OUT_ACTION_TYPE, SUSPEND_REASON_TEXT, SUSPEND_REASON_VARID, PENDING_DELAY_TIME_IN_SECS) 			
		    			            VALUES 
                                        (@ProcessId, @NodeId, @ActivityName, @ActivityType, @CreationDate, 
                                        @UsePreviousUser, @SkillLevel, @SecurityLevel, @TargetTimeInSecs, 
                                        @HelpText, @Creator, @Version, @Priority, @Automatic, @ServerId, @DelayTimeInSecs, 
                                        @FixedCost, @ExpectedCost, @ScriptEngineName, @UsePreloadScript, @LastModifiedBy, 
                                        @LastModifiedDate, @AssociatedFile, @PoolId, @UseDueDateVarId, @CategoryId, 
                                        @StoreVariableHistory, @Description, @Script, @DesignInfo, @SleepPeriodInsecs, 
                                        @JobOwnerId, @JobOwnerVarId, @NegativeLag, @HasDueDateEsc, @PreconditionText, 
										 @RuntimeSettings, @TargetTimeVarId, @RagAmberThreshold, @RagRedThreshold, @Threshold4,
                                        @Threshold5, @FormDesign, @SettingsXml, @DesignTimeType, @ResetLimit, @ActivityTimedOutAction, @SuspendReasonText, @SuspendReasonVarId, @PendingDelayDurationInSecs)";

                    // A single accessor and command carry all parameters of this one insert.
                    DatabaseAccessor businessRuleDb = 
                        new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                        
                    DatabaseCommand businessRuleDbCommand = 
                        businessRuleDb.GetSqlStringCommand(insertsql);

                    // The process id string is stored in binary form, matching the
                    // ACTIVITY_RESOURCE rows for the same node.
                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@ProcessId", DbType.Binary, 
                        BinaryConverter.ConvertStringToByte(activityNode.Process.Identity.Id));

                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@NodeId", DbType.Int16,
                        activityNode.Identity.Id);

                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@ActivityName", DbType.String,
                        activityNode.Identity.Name);

                    // ACTIVITY_TYPE is not the node type itself; the node type, cast to short, is
                    // mapped through Enums.GetActivityTypeFromNodeType.
                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@ActivityType", DbType.Int16, 
                        Enums.GetActivityTypeFromNodeType((short)activityNode.NodeType));

                    // CreationDate and LastModifiedDate each read DateTime.Now, the local clock,
                    // in separate calls, so the two stored values can differ slightly.
                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@CreationDate", DbType.DateTime, DateTime.Now);

                    // Convert.ToInt16 turns the boolean into 1 for true and 0 for false.
                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@UsePreviousUser", DbType.Int16,
                        Convert.ToInt16(activityNode.UsePreviousUser));

                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@SkillLevel", DbType.Int16,
                        activityNode.SkillLevel);

                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@SecurityLevel", DbType.Int16,
                        activityNode.SecurityLevel);

                    // A missing target duration is stored as 0 seconds, so a stored 0 means either
                    // no target or a zero target.
                    if (activityNode.TargetDuration != null)
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@TargetTimeInSecs", DbType.Int32,
                            Duration.ConvertIntoSeconds(activityNode.TargetDuration));    
                    }
                    else
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@TargetTimeInSecs", DbType.Int32,
                            0);    
                    }
                    
                    // Only a null help text becomes DBNull; an empty string is stored as an empty
                    // string.
                    if (activityNode.HelpText != null)
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@HelpText", DbType.String,
                            activityNode.HelpText);    
                    }
                    else
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@HelpText", DbType.String,
                             DBNull.Value);                                                    
                    }

                    // The creator is taken from the process author, not from the node.
                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@Creator", DbType.Binary,
                        BinaryConverter.ConvertStringToByte(activityNode.Process.Author.Id));

                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@Version", DbType.Double,
                        activityNode.Process.Identity.Version);

                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@Priority", DbType.Int16,
                        activityNode.Priority);

                    // The node's own Automatic flag and its node type go to
                    // OverrideAutomaticSettingForCaptureActivities, and whatever that returns is
                    // what gets stored.
                    bool automatic = activityNode.Automatic;
                    automatic = OverrideAutomaticSettingForCaptureActivities(activityNode.NodeType, automatic);

                    // The final flag is stored as Int16 1 or 0.
                    if (automatic)
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@Automatic", DbType.Int16, 1);
                    }
                    else
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@Automatic", DbType.Int16, 0);
                    }    

                    // The server id string is converted to binary, like the other ids.
                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@ServerId", DbType.Binary,
                        BinaryConverter.ConvertStringToByte(activityNode.Process.ServerId));

                    // The lag duration fills DELAY_TIME_IN_SECONDS, with 0 when there is none; its
                    // sign is stored separately in NEGATIVELAG further down.
                    if (activityNode.LagDuration != null)
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@DelayTimeInSecs", 
                            DbType.Int32, Duration.ConvertIntoSeconds(activityNode.LagDuration));    
                    }
                    else
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@DelayTimeInSecs",  
                            DbType.Int32, 0);    
                    }

                    // Fixed and expected costs are passed through as doubles without checks.
                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@FixedCost", DbType.Double,
                        activityNode.FixedCost);

                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@ExpectedCost", DbType.Double,
                        activityNode.ExpectedCost);             

                    // USE_PRELOAD_SCRIPT is always written as 1, whatever the node holds.
                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@UsePreloadScript", DbType.Int16, 1);

                    // The last modifier is taken from the process's LastModified identity.
                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@LastModifiedBy", DbType.Binary,
                        BinaryConverter.ConvertStringToByte(activityNode.Process.LastModified.Id));

                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);

                    // A null associated file becomes DBNull; any other value is stored unchanged.
                    if (activityNode.AssociatedFile != null)
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@AssociatedFile", DbType.String,
                            activityNode.AssociatedFile);    
                    }
                    else
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@AssociatedFile", DbType.String,
                             DBNull.Value);                                                    
                    }

                    // A node without a thread pool stores pool id 0.
                    if (activityNode.ThreadPool != null)
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@PoolId", DbType.Int16,
                            activityNode.ThreadPool.Id);    
                    }
                    else
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@PoolId", DbType.Int16, 0);
                    }
                                      
                    // The conditions run left to right, so each dereference is guarded by the one
                    // before it; USE_DUE_DATE_VARID is 1 only when the lag has a dynamic variable
                    // with a non-empty id, so a lag whose variable id is "" stores 0.
                    if ((activityNode.LagDuration != null) &&
                        (activityNode.LagDuration.DynamicVariable != null) &&
                        (activityNode.LagDuration.DynamicVariable.Id != null) && 
                        (activityNode.LagDuration.DynamicVariable.Id.Length > 0))
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@UseDueDateVarId", DbType.Int16, 1);
                    }
                    else
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@UseDueDateVarId", DbType.Int16, 0);                
                    }

                    // The category comes from the process, so every activity of one process gets
                    // the same CATEGORY_ID.
                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@CategoryId", DbType.Binary,
                        BinaryConverter.ConvertStringToByte(activityNode.Process.Category.Id));

                    // The node's TrackVariableChanges flag is what fills STORE_VARIABLE_HISTORY.
                    if (activityNode.TrackVariableChanges)
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, 
                            "@StoreVariableHistory", DbType.Int16, 1);
                    }
                    else
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, 
                            "@StoreVariableHistory", DbType.Int16, 0);
                    }
                    
                    // Only a null description becomes DBNull.
                    if (activityNode.Description != null)
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@Description", DbType.String,
                            activityNode.Description);    
                    }
                    else
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@Description", DbType.String,
                             DBNull.Value);                                                    
                    }

                    // The script branch tests Identity.NodeType, while the activity type above
                    // used activityNode.NodeType; each cast needs the runtime class to match that
                    // value, and an InvalidCastException would pass through the DbException
                    // handler unchanged.
                    if (activityNode.Identity.NodeType == NodeType.CSharpScriptActivity)
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@Script", DbType.String,
                            ((CSharpScriptActivity)activityNode).Script);

                        // The engine name is the enum member's name as text, for example "CSharp"
                        // for C# script activities.
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@ScriptEngineName", DbType.String,
                            ScriptActivityLanguageType.CSharp.ToString());
                    }
                    else if (activityNode.Identity.NodeType == NodeType.VBDotNetScriptActivity)
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@Script", DbType.String,
                            ((VBDotNetScriptActivity)activityNode).Script);

                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@ScriptEngineName", DbType.String,
                            ScriptActivityLanguageType.VBNet.ToString());
                    }
                    else if (activityNode.Identity.NodeType == NodeType.ScriptActivity)
                    {
                        // Plain script activities are recorded with the EcmaScript engine name.
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@Script", DbType.String,
                            ((ScriptActivity)activityNode).Script);

                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@ScriptEngineName", DbType.String,
                            ScriptActivityLanguageType.EcmaScript.ToString());
                    }
                    else
                    {
                        // Non-script nodes store a DBNull script but an empty, non-null engine
                        // name.
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@Script", DbType.String, DBNull.Value);

                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@ScriptEngineName", DbType.String, string.Empty);
                    }

                    // DESIGN_INFO is always written as DBNull here.
                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@DesignInfo", DbType.String, DBNull.Value);            

                    // No longer used
                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@SleepPeriodInsecs", DbType.Int32, 0);           

                    // Only job-owner nodes store owner values; OwnerResource is read without a
                    // null check, and its ids are stored as strings rather than as binary like the
                    // resource ids elsewhere.
                    if (activityNode.Identity.NodeType == NodeType.JobOwner)
                    {
                        ActivityResource ownerResource = ((JobOwnerActivity)activityNode).OwnerResource;

                        // A null static resource, or an id that is empty or only whitespace,
                        // counts as no static owner and becomes DBNull.
                        if ((ownerResource.StaticResource != null) && !string.IsNullOrWhiteSpace(ownerResource.StaticResource.Id)) 
                        {
                            businessRuleDb.AddInParameter(businessRuleDbCommand, "@JobOwnerId", DbType.String,
                                ownerResource.StaticResource.Id);
                        }
                        else
                        {
                            businessRuleDb.AddInParameter(businessRuleDbCommand, "@JobOwnerId", DbType.String,
                            DBNull.Value);
                        }

                        // The dynamic owner variable follows the same rule: an id that is null,
                        // empty or only whitespace becomes DBNull.
                        if ((ownerResource.DynamicResourceVariable != null) && !string.IsNullOrWhiteSpace(ownerResource.DynamicResourceVariable.Id)) 
                        {
                            businessRuleDb.AddInParameter(businessRuleDbCommand, "@JobOwnerVarId", DbType.String,
                                ownerResource.DynamicResourceVariable.Id);
                        }
                        else
                        {
                            businessRuleDb.AddInParameter(businessRuleDbCommand, "@JobOwnerVarId", DbType.String, 
                            DBNull.Value);
                        }
                    }
                    else
                    {
                        // Every non-job-owner node still has to supply both owner parameters, so
                        // both are set to DBNull.
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@JobOwnerId", DbType.String,
                        DBNull.Value);
                        
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@JobOwnerVarId", DbType.String, 
                        DBNull.Value);
                    }
							   
                    // The Negative flag is read only when a lag exists; without a lag NEGATIVELAG
                    // is 0.
                    if ((activityNode.LagDuration != null) && (activityNode.LagDuration.Negative))
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@NegativeLag", DbType.Int16, 1);
                    }
                    else
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@NegativeLag", DbType.Int16, 0);
                    }
							  
                    // The node's HasDueDateTriggers flag fills HAS_DUEDATE_ESCALATIONS as 1 or 0.
                    if (activityNode.HasDueDateTriggers)
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@HasDueDateEsc", DbType.Int16, 1);                          
                    }
                    else
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@HasDueDateEsc", DbType.Int16, 0);                          
                    }
							  
                    // Only a null precondition becomes DBNull; an empty string is stored as is.
                    if (activityNode.PreconditionText != null)
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@PreconditionText", DbType.String, 
                            activityNode.PreconditionText);                           
                    }
                    else
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@PreconditionText", 
                            DbType.String, DBNull.Value);     
                    }
						   // End of Activity Node properties

				    ActivityRuntimeSetting runtimeSetting = ActivityRuntimeSetting.None;
                    // Runtime options are combined as bit flags, starting from None. For example,
                    // with Allocate and MobileFriendly true and MFPReady set to WatchAndWait, the
                    // stored value is AllowReallocation | MobileFriendly | ManualMFPWatchAndWait.
                    if (activityNode.Allocate)
                    {
                        runtimeSetting |= ActivityRuntimeSetting.AllowReallocation;
                    }

                    if (activityNode.MobileFriendly)
                    {
                        runtimeSetting |= ActivityRuntimeSetting.MobileFriendly;
                    }

                    // The node's PartialCompletion flag adds SupportPartialCompletion.
                    if (activityNode.PartialCompletion)
                    {
                        runtimeSetting |= ActivityRuntimeSetting.SupportPartialCompletion;
                    }
                    // The three MFP modes are exclusive through else-if, so at most one MFP flag
                    // is set; any other MFPReady value adds none.
                    if (activityNode.MFPReady == MFPReady.EnterUntilValid)
                    {
                        runtimeSetting |= ActivityRuntimeSetting.ManualMFPEnterUntilValid;
                    }
                    else if (activityNode.MFPReady == MFPReady.ValidateUntilExit)
                    {
                        runtimeSetting |= ActivityRuntimeSetting.ManualMFPValidateUntilExit;
                    }
                    else if (activityNode.MFPReady == MFPReady.WatchAndWait)
                    {
                        runtimeSetting |= ActivityRuntimeSetting.ManualMFPWatchAndWait;
                    }

                    // The "as" cast yields null for nodes that are not DotNetActivity, and the
                    // null check keeps MethodName from being read on them.
                    DotNetActivity dotNetActivity = activityNode as DotNetActivity;
                    // The export connector flag is set only when
                    // NodeConstants.IsExecuteExportConnectorMethod accepts the method name.
                    if (dotNetActivity != null && NodeConstants.IsExecuteExportConnectorMethod(dotNetActivity.MethodName)) 
                    {
                        runtimeSetting |= ActivityRuntimeSetting.ExportConnector;
                    }
                    // The combined flags are cast to short for an Int16 column, so every flag
                    // value must fit in 16 bits to survive the cast.
                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@RuntimeSettings", DbType.Int16, (short)runtimeSetting);

                    // The target-time variable id is stored only when the target duration has a
                    // dynamic variable with a non-empty id; this check uses IsNullOrEmpty, so an
                    // id of only whitespace is still stored, unlike the owner and suspend-reason
                    // checks.
                    if (activityNode.TargetDuration != null && activityNode.TargetDuration.DynamicVariable != null && !string.IsNullOrEmpty(activityNode.TargetDuration.DynamicVariable.Id)) 
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@TargetTimeVarId", DbType.String,
                            activityNode.TargetDuration.DynamicVariable.Id);
                    }
                    else
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@TargetTimeVarId", DbType.String, 
                        DBNull.Value);
                    }

			    	// Step Level Rag
                    if (activityNode.Rag != null)
                    {
                        // Each threshold that is present is converted with true as the second
                        // argument to ConvertIntoSeconds, unlike the other durations here; a
                        // missing threshold stores 0.
                        if(activityNode.Rag.SlaStatus2Threshold != null)
                        {
                            businessRuleDb.AddInParameter(businessRuleDbCommand, "@RagAmberThreshold", DbType.Int32,
                                Duration.ConvertIntoSeconds(activityNode.Rag.SlaStatus2Threshold, true));
                        }
                        else
                        {
                            businessRuleDb.AddInParameter(businessRuleDbCommand, "@RagAmberThreshold", DbType.Int32,
                            0);
                        }

                        // Status 3 goes into @RagRedThreshold, which fills
                        // SLA_STATUS3_THRES_IN_SECS.
                        if(activityNode.Rag.SlaStatus3Threshold != null)
                        {
                            businessRuleDb.AddInParameter(businessRuleDbCommand, "@RagRedThreshold", DbType.Int32,
                               Duration.ConvertIntoSeconds(activityNode.Rag.SlaStatus3Threshold, true));
                        }
                        else
                        {
                            businessRuleDb.AddInParameter(businessRuleDbCommand, "@RagRedThreshold", DbType.Int32,
                            0);
                        }
                        // Status 4 and status 5 thresholds follow the same rule, filling
                        // @Threshold4 and @Threshold5.
                        if (activityNode.Rag.SlaStatus4Threshold != null)
                        {
                            businessRuleDb.AddInParameter(businessRuleDbCommand, "@Threshold4", DbType.Int32,
                               Duration.ConvertIntoSeconds(activityNode.Rag.SlaStatus4Threshold, true));
                        }
                        else
                        {
                            businessRuleDb.AddInParameter(businessRuleDbCommand, "@Threshold4", DbType.Int32,
                            0);
                        }
                        if (activityNode.Rag.SlaStatus5Threshold != null)
                        {
                            businessRuleDb.AddInParameter(businessRuleDbCommand, "@Threshold5", DbType.Int32,
                               Duration.ConvertIntoSeconds(activityNode.Rag.SlaStatus5Threshold, true));
                        }
                        else
                        {
                            businessRuleDb.AddInParameter(businessRuleDbCommand, "@Threshold5", DbType.Int32,
                            0);
                        }
                    }
                    else
                    {
                        // Without a Rag object, all four thresholds are 0, so every placeholder in
                        // the VALUES list still gets a value.
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@RagAmberThreshold", DbType.Int32,
                            0);
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@RagRedThreshold", DbType.Int32,
                            0);
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@Threshold4", DbType.Int32,
                            0);
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@Threshold5", DbType.Int32,
                            0);
                    }

                    // FORM is always written as DBNull here.
                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@FormDesign", DbType.String, DBNull.Value);
					
				    // A null ActivitySettings gives a null string, which becomes DBNull; otherwise
				    // the XML text is stored.
				    string settingsXml = GetSettingsXmlInternal(activityNode.ActivitySettings);
                    if(settingsXml != null)
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@SettingsXml", DbType.String, settingsXml);
                    }
                    else
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@SettingsXml", DbType.String, DBNull.Value);
                    }

                    // A stored design-time type equal to NodeType.Undefined is replaced by one
                    // derived from the node through Enums.GetDesignTimeNodeType; any other value
                    // is stored as is.
                    if (activityNode.DesignTimeType == (int)NodeType.Undefined)
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@DesignTimeType", DbType.Int16, (short)Enums.GetDesignTimeNodeType(activityNode));
                    }
                    else
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@DesignTimeType", DbType.Int16, activityNode.DesignTimeType);
                    }

                    // The reset limit and the timeout action are passed through unchanged as
                    // Int16.
                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@ResetLimit", DbType.Int16, activityNode.ResetLimit);

                    businessRuleDb.AddInParameter(businessRuleDbCommand, "@ActivityTimedOutAction", DbType.Int16, activityNode.ActivityTimedOutAction);
                    // Suspend-reason text that is null, empty or only whitespace is stored as
                    // DBNull.
                    if (!string.IsNullOrWhiteSpace(activityNode.SuspendReasonText))
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@SuspendReasonText", DbType.String, activityNode.SuspendReasonText);
                    }
                    else
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@SuspendReasonText", DbType.String, DBNull.Value);
                    }
                    // The suspend-reason variable id follows the same whitespace rule.
                    if (!string.IsNullOrWhiteSpace(activityNode.SuspendReasonVarId))
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@SuspendReasonVarId", DbType.String, activityNode.SuspendReasonVarId);
                    }
                    else
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@SuspendReasonVarId", DbType.String, DBNull.Value);
                    }

                    // A missing pending delay is stored as 0 seconds.
                    if (activityNode.PendingDelayDuration != null)
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@PendingDelayDurationInSecs", DbType.Int32,
                        Duration.ConvertIntoSeconds(activityNode.PendingDelayDuration));
                    }
                    else
                    {
                        businessRuleDb.AddInParameter(businessRuleDbCommand, "@PendingDelayDurationInSecs", DbType.Int32,
                             0);
                    }

                    // The insert runs once; a DbException here reaches the handler below and is
                    // rethrown with the exclusive-lock error code.
                    businessRuleDb.ExecuteNonQuery(businessRuleDbCommand);
                }
            }
            catch (DbException ex)
            {
			    // We could not catch a SqlException because the instance of SqlException is instantiated by //only MS SQL 
                 //and using a "where" statement it does not catch the SqlException			
                throw (ExceptionHandler.CreateSystemException(ErrorCode.DBExclusiveLockOnNodeError, ex));
            }				
        }

        /// <summary>
        /// Gets the settings diagnostic information.
        /// </summary>
        /// <param name="activitySettings">The activity settings.</param>
        private string GetSettingsXmlInternal(ActivitySettings activitySettings)
        {
            // Null is the result for null settings, and the caller turns that into DBNull.
            string settingsDiagnostic = null;
            if (activitySettings != null)
            {
                // Otherwise the settings object is serialized with XmlConverter, and that text
                // becomes the SETTINGS_XML value.
                settingsDiagnostic = XmlConverter.ConvertToXml(activitySettings);
            }

            return settingsDiagnostic;
        }
		
				
        #endregion

        #endregion
    }
}
