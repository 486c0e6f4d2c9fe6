/*
 * Collects every place in one process version where a variable owned by the current server
 * (GlobalSettings.ServerId) is referenced, by running five separate SQL queries against the main
 * database: activity and decision input/output variables, excluded dynamic resource variables,
 * email subject, contents and URL variables, and variables in ACTIVITY_NEW_JOB_INIT and
 * ACTIVITY_NEW_JOB_OUTPUT. Each method turns each matching row into a VariableAssociation whose
 * Usage records where the variable is used, passes it through AddActivityTypeAndName, then sets
 * node id, name and id. The result goes into a collection the caller supplies, so several of these
 * methods can fill one shared collection in any order. A DbException is rethrown as a system
 * exception with ErrorCode.DatabaseException, and any other exception passes through unchanged.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Model;


namespace DalsaTix.Repository.SqlCommon
{
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {

        /// <summary>
        /// Reads ACTIVITY_VARIABLE rows for the process version whose variable is owned by this
        /// server and records each one as an activity input or output usage, or as a decision input
        /// when AddActivityTypeAndName returns false. The caller owns mapAssociations: this method
        /// only adds to it and never clears it, so results from the other four lookups can build up
        /// in the same collection.
        /// </summary>
        private void GetNodeInputOutputAssociatedServerVariables(ProcessIdentity processIdentity, VariableAssociationCollection mapAssociations)
        {
            // These checks run before the accessor is created, so bad arguments are reported
            // before any database work starts.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);

            // Only DbException is translated below; a conversion error from Convert, such as an
            // OverflowException for a node id above 32767 that does not fit Int16, leaves the
            // method as it is.
            try
            {
                // A new accessor is built from the main connection string on every call; nothing
                // is cached or shared between the five lookups.
                DatabaseAccessor dataAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Query to get Activity variables and Decision Variable Information
                string queryActivityDecisionVariables = @"SELECT ACTIVITY_VARIABLE.VAR_ID, ACTIVITY_VARIABLE.INPUT_OUTPUT, BP_NODE.COMBINED_ACTIVITY_TYPE, 
                                BP_NODE.EMBEDDED_ITEM, ACTIVITY.ACTIVITY_TYPE, ACTIVITY.ACTIVITY_NAME, DECISION.DECISION_NAME,
                                 BP_NODE.NODE_ID, VARIABLE.VAR_ID, VARIABLE.DISPLAY_NAME FROM VARIABLE, ACTIVITY_VARIABLE, {oj BP_NODE LEFT OUTER JOIN ACTIVITY ON  
                                 (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND BP_NODE.VERSION = ACTIVITY.VERSION AND 
                                 BP_NODE.NODE_ID = ACTIVITY.NODE_ID) LEFT OUTER JOIN DECISION ON  (BP_NODE.PROCESS_ID = DECISION.PROCESS_ID AND
                                  BP_NODE.VERSION = DECISION.VERSION AND BP_NODE.NODE_ID = DECISION.NODE_ID)} WHERE ACTIVITY_VARIABLE.PROCESS_ID= BP_NODE.PROCESS_ID 
                                  AND ACTIVITY_VARIABLE.VERSION= BP_NODE.VERSION AND ACTIVITY_VARIABLE.NODE_ID= BP_NODE.NODE_ID AND	
                                  VARIABLE.VAR_ID = ACTIVITY_VARIABLE.VAR_ID 
                                 AND VARIABLE.OWNER_ID = @serverId 
                                AND ACTIVITY_VARIABLE.PROCESS_ID = @ProcessId AND ACTIVITY_VARIABLE.VERSION = @Version";


                // The LEFT OUTER JOINs inside the {oj ...} ODBC escape keep a BP_NODE row even
                // when it has no ACTIVITY or DECISION row, so those columns can be NULL, while the
                // inner joins on VARIABLE and ACTIVITY_VARIABLE plus OWNER_ID = @serverId drop
                // every variable that this server does not own.
                DatabaseCommand dbCommandDecision = dataAccessor.GetSqlStringCommand(queryActivityDecisionVariables);
                // The process id and the server id are strings in memory but are bound as binary
                // parameters through BinaryConverter, so both must be in a form that converter
                // accepts.
                dataAccessor.AddInParameter(dbCommandDecision, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dataAccessor.AddInParameter(dbCommandDecision, "@Version", DbType.Decimal, processIdentity.Version);
                // GlobalSettings.ServerId is read on each call, so a change to it between calls
                // changes which variables count as server variables.
                dataAccessor.AddInParameter(dbCommandDecision, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

                // The using block disposes the reader even when a conversion throws partway
                // through the loop.
                using (DatabaseReader dataReader = dataAccessor.ExecuteReader(dbCommandDecision))
                {
                    // The query has no ORDER BY, so rows arrive in whatever order the database
                    // returns them, and that order decides which of several equal associations is
                    // offered to the collection first.
                    while (dataReader.Read())
                    {
                        // Columns are read by position and must stay in step with the SELECT list:
                        // index 0 is ACTIVITY_VARIABLE.VAR_ID, 8 is VARIABLE.VAR_ID and 9 is the
                        // display name. A null or DBNull value becomes an empty string through
                        // Convert.ToString, which the IsNullOrEmpty test below treats as no
                        // variable.
                        string variableId = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        short inputOutput = Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        Int32 combinedActivityType = Convert.ToInt32(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        string embedditem = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        // Column 4 comes from the outer-joined ACTIVITY table and is NULL for a
                        // node that has no activity row. Convert.ToInt16 cannot convert DBNull, so
                        // this check keeps -1 instead of throwing.
                        Int16 activityType = -1;
                        if (!dataReader.IsDBNull(4))
                        {
                            activityType = Convert.ToInt16(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }
                        string activityName = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        string decisionName = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        Int16 nodeId = Convert.ToInt16(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        string variableServerId = Convert.ToString(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
                        // Unlike the id columns, the display name is not trimmed, so any
                        // surrounding spaces stay in Name.
                        string variableName = Convert.ToString(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);

                        if (!string.IsNullOrEmpty(variableId))
                        {
                            // Both ids are trimmed and compared ordinally without regard to case,
                            // so "ab12 " in one column and "AB12" in the other count as the same
                            // variable and the row is kept.
                            if ((string.Compare(variableServerId, variableId, StringComparison.OrdinalIgnoreCase)) == 0)
                            {
                                // This activity variable is a server variable
                                VariableAssociation variableAssociation = new VariableAssociation();
                                variableAssociation.AssociationType = AssociationType.ActivityVariable;

                                // Any INPUT_OUTPUT value other than VariableInputOutput.Input,
                                // including an unexpected code, is treated as output.
                                if (inputOutput == (int)VariableInputOutput.Input)
                                {
                                    variableAssociation.Usage = Usage.ActivityServerVariableInput;
                                }
                                else
                                {
                                    variableAssociation.Usage = Usage.ActivityServerVariableOutput;
                                }

                                // When AddActivityTypeAndName returns false, the row is treated as
                                // a decision: the input or output usage chosen above is
                                // overwritten and a new NodeIdentity is filled from the DECISION
                                // name. For a node with no ACTIVITY row, activityType is still -1
                                // here and is cast to LiveActivityType as -1 before the two Enums
                                // lookups that produce the node type.
                                if (!this.AddActivityTypeAndName(variableAssociation, combinedActivityType, activityType, embedditem, activityName))
                                {
                                    // This is Decision variable
                                    variableAssociation.Usage = Usage.DecisionServerVariableInput;
                                    variableAssociation.NodeIdentity = new NodeIdentity();
                                    variableAssociation.NodeIdentity.Name = decisionName;
                                    variableAssociation.NodeIdentity.NodeType = Enums.GetNodeTypeFromActivityType(Enums.GetActivityTypeFromLiveActivityType((LiveActivityType)activityType));
                                }
                                // NodeIdentity is dereferenced on both paths, so after a true
                                // result from AddActivityTypeAndName it must already be non-null.
                                variableAssociation.NodeIdentity.Id = nodeId;
                                variableAssociation.Name = variableName;
                                // Id is taken from VARIABLE.VAR_ID, which the comparison above
                                // found equal to the activity variable id.
                                variableAssociation.Id = variableServerId;

                                // A Single Variable may appear again and again in a Process hence
                                // Variables should be added uniquely
                                mapAssociations.AddUniqueVariableAssociation(variableAssociation);
                            }

                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // Callers see a system exception tagged ErrorCode.DatabaseException instead of the
                // provider's DbException, which is handed to the factory.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, dbException);
            }
        }

        /// <summary>
        /// Finds server-owned variables referenced by DYN_RES_ACTIVITY_VARIABLE rows marked
        /// EXCLUDED = 1 for this process version and records each one as a dynamic resource
        /// exclusion usage in the caller's collection.
        /// </summary>
        private void GetNodeAdvancedWorkflowRuleExcludedResAssociatedServerVariables(ProcessIdentity processIdentity, VariableAssociationCollection mapAssociations)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);

            try
            {
                DatabaseAccessor dataAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Query to get Advanced WorkFlowTask, Rule and ResGroup
                string queryAdvancedWorkFlowRuleExcludedResVariables = @"SELECT DYN_RES_ACTIVITY_VARIABLE.EXCLUDED, BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM,
                                 ACTIVITY.ACTIVITY_TYPE, ACTIVITY.ACTIVITY_NAME, ACTIVITY.NODE_ID, VARIABLE.DISPLAY_NAME, VARIABLE.VAR_ID FROM VARIABLE,
                                 DYN_RES_ACTIVITY_VARIABLE, {oj BP_NODE LEFT OUTER JOIN ACTIVITY ON  
                                 (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND BP_NODE.VERSION = ACTIVITY.VERSION AND 
                                  BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} WHERE DYN_RES_ACTIVITY_VARIABLE.PROCESS_ID= BP_NODE.PROCESS_ID AND
                                   DYN_RES_ACTIVITY_VARIABLE.VERSION= BP_NODE.VERSION AND DYN_RES_ACTIVITY_VARIABLE.NODE_ID= BP_NODE.NODE_ID AND 
   	                                DYN_RES_ACTIVITY_VARIABLE.PROCESS_ID= @ProcessId AND DYN_RES_ACTIVITY_VARIABLE.VERSION=@Version AND 
	                                 VARIABLE.VAR_ID = DYN_RES_ACTIVITY_VARIABLE.VAR_ID AND VARIABLE.OWNER_ID = @serverId 
	                                 AND DYN_RES_ACTIVITY_VARIABLE.EXCLUDED = 1";

                // Unlike the first query, this one has no DECISION join and filters EXCLUDED = 1
                // in SQL, so only exclusion rows reach the loop; the ACTIVITY columns still come
                // through an outer join.
                DatabaseCommand dbCommandAdvancedWorkFlowRuleExcludedRes = dataAccessor.GetSqlStringCommand(queryAdvancedWorkFlowRuleExcludedResVariables);
                dataAccessor.AddInParameter(dbCommandAdvancedWorkFlowRuleExcludedRes, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dataAccessor.AddInParameter(dbCommandAdvancedWorkFlowRuleExcludedRes, "@Version", DbType.Decimal, processIdentity.Version);
                dataAccessor.AddInParameter(dbCommandAdvancedWorkFlowRuleExcludedRes, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

                using (DatabaseReader dataReader = dataAccessor.ExecuteReader(dbCommandAdvancedWorkFlowRuleExcludedRes))
                {
                    while (dataReader.Read())
                    {
                        // The column order differs from the other queries: EXCLUDED is at index 0
                        // and VAR_ID is last, at index 7, so any change to the SELECT list must
                        // move these indexes with it.
                        short excluded = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        Int32 combinedActivityType = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        string embedditem = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        Int16 activityType = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        string activityName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        Int16 nodeId = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        string variableName = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        string variableId = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();

                        // The query returns only EXCLUDED = 1 rows, so every row seen here passes
                        // this test. No id comparison is made because VAR_ID appears only once in
                        // this SELECT.
                        if (excluded == 1)
                        {
                            // This is a server variable but in the excluded resource group list
                            VariableAssociation variableAssociation = new VariableAssociation();
                            variableAssociation.Usage = Usage.ActivityDynamicResourceExclusionServerVariable;
                            // The boolean result is not used here, and NodeIdentity.Id is set a
                            // few lines later, so the association depends on NodeIdentity being
                            // non-null once the call returns.
                            this.AddActivityTypeAndName(variableAssociation, combinedActivityType, activityType, embedditem, activityName);
                            variableAssociation.Name = variableName;
                            variableAssociation.Id = variableId;
                            variableAssociation.NodeIdentity.Id = nodeId;

                            // A Single Variable may appear again and again in a Process hence
                            // Variables should be added uniquely
                            mapAssociations.AddUniqueVariableAssociation(variableAssociation);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, dbException);
            }

        }

        /// <summary>
        /// Finds server-owned variables used as the subject, contents or URL of ACTIVITY_EMAIL
        /// settings for this process version. One row can produce up to three associations, one for
        /// each email field that names the row's server variable.
        /// </summary>
        private void GetNodeActivityNotificationAssociatedServerVariables(ProcessIdentity processIdentity, VariableAssociationCollection mapAssociations)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);

            try
            {
                DatabaseAccessor dataAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Query to get Activity Email Variables
                string queryActivityEmailVariables = @"SELECT DISTINCT ACTIVITY_EMAIL.EMAIL_SUBJECT_VAR_ID, ACTIVITY_EMAIL.EMAIL_CONTENTS_VAR_ID, ACTIVITY_EMAIL.EMAIL_URL_VAR_ID, 
                                BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM, ACTIVITY.ACTIVITY_TYPE,	ACTIVITY.ACTIVITY_NAME, ACTIVITY.NODE_ID, VARIABLE.VAR_ID, VARIABLE.DISPLAY_NAME
                                 FROM VARIABLE,ACTIVITY_VARIABLE,ACTIVITY_EMAIL, {oj BP_NODE LEFT OUTER JOIN ACTIVITY ON  (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
                                 BP_NODE.VERSION = ACTIVITY.VERSION AND BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} WHERE ACTIVITY_EMAIL.PROCESS_ID= BP_NODE.PROCESS_ID 
                                 AND ACTIVITY_EMAIL.VERSION= BP_NODE.VERSION AND ACTIVITY_EMAIL.NODE_ID= BP_NODE.NODE_ID 
                                 AND((ACTIVITY_EMAIL.EMAIL_SUBJECT_VAR_ID = ACTIVITY_VARIABLE.VAR_ID )
                                 OR (ACTIVITY_EMAIL.EMAIL_CONTENTS_VAR_ID = ACTIVITY_VARIABLE.VAR_ID ) OR (ACTIVITY_EMAIL.EMAIL_URL_VAR_ID =ACTIVITY_VARIABLE.VAR_ID ))
                                  AND ACTIVITY_EMAIL.PROCESS_ID=@ProcessId 
                                 AND ACTIVITY_EMAIL.VERSION=@Version AND VARIABLE.VAR_ID = ACTIVITY_VARIABLE.VAR_ID 
                                 AND VARIABLE.OWNER_ID = @serverId";

                // The OR in the join lets ACTIVITY_VARIABLE match any of the three email variable
                // ids. DISTINCT removes rows that would repeat because several ACTIVITY_VARIABLE
                // entries carry the same VAR_ID, since none of that table's own columns are
                // selected.
                DatabaseCommand dbCommandActivityEmail = dataAccessor.GetSqlStringCommand(queryActivityEmailVariables);
                dataAccessor.AddInParameter(dbCommandActivityEmail, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dataAccessor.AddInParameter(dbCommandActivityEmail, "@Version", DbType.Decimal, processIdentity.Version);
                dataAccessor.AddInParameter(dbCommandActivityEmail, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

                using (DatabaseReader dataReader = dataAccessor.ExecuteReader(dbCommandActivityEmail))
                {
                    while (dataReader.Read())
                    {
                        // If an email field is NULL, conversion turns it into an empty string, so
                        // its block below is skipped.
                        string variableEmailSubjectId = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        string variableEmailContentId = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        string variableEmailUrlId = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        Int32 combinedActivityType = Convert.ToInt32(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        string embedditem = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        Int16 activityType = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        string activityName = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        Int16 nodeId = Convert.ToInt16(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        string variableServerId = Convert.ToString(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
                        string variableName = Convert.ToString(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);

                        // The three field checks are separate ifs, not else-ifs. If the subject
                        // and URL both name server variable V and the contents name another
                        // variable, a row for V adds a subject association and a URL association
                        // and skips the contents.
                        if (!string.IsNullOrEmpty(variableEmailSubjectId))
                        {
                            // variableServerId is the VARIABLE row reached through
                            // ACTIVITY_VARIABLE, so this comparison picks out which email field or
                            // fields caused the join.
                            if (string.Compare(variableServerId, variableEmailSubjectId, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                VariableAssociation variableAssociation = new VariableAssociation();
                                variableAssociation.AssociationType = AssociationType.ActivityVariable;
                                variableAssociation.Usage = Usage.ActivityNotificationFilterSubject;
                                this.AddActivityTypeAndName(variableAssociation, combinedActivityType, activityType, embedditem, activityName);
                                variableAssociation.NodeIdentity.Id = nodeId;
                                variableAssociation.Name = variableName;
                                variableAssociation.Id = variableServerId;

                                // A Single Variable may appear again and again in a Process hence
                                // Variables should be added uniquely
                                mapAssociations.AddUniqueVariableAssociation(variableAssociation);
                            }
                        }
                        // This block and the URL block below are built the same way as the subject
                        // block; only the Usage value differs.
                        if (!string.IsNullOrEmpty(variableEmailContentId))
                        {
                            if (string.Compare(variableServerId, variableEmailContentId, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                VariableAssociation variableAssociation = new VariableAssociation();
                                variableAssociation.AssociationType = AssociationType.ActivityVariable;
                                variableAssociation.Usage = Usage.ActivityNotificationFilterContent;
                                this.AddActivityTypeAndName(variableAssociation, combinedActivityType, activityType, embedditem, activityName);
                                variableAssociation.NodeIdentity.Id = nodeId;
                                variableAssociation.Name = variableName;
                                variableAssociation.Id = variableServerId;

                                // A Single Variable may appear again and again in a Process hence
                                // Variables should be added uniquely
                                mapAssociations.AddUniqueVariableAssociation(variableAssociation);
                            }
                        }
                        if (!string.IsNullOrEmpty(variableEmailUrlId))
                        {
                            if (string.Compare(variableServerId, variableEmailUrlId, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                VariableAssociation variableAssociation = new VariableAssociation();
                                variableAssociation.AssociationType = AssociationType.ActivityVariable;
                                variableAssociation.Usage = Usage.ActivityNotificationFilterTaskOpenUrl;
                                this.AddActivityTypeAndName(variableAssociation, combinedActivityType, activityType, embedditem, activityName);
                                variableAssociation.NodeIdentity.Id = nodeId;
                                variableAssociation.Name = variableName;
                                variableAssociation.Id = variableServerId;

                                // A Single Variable may appear again and again in a Process hence
                                // Variables should be added uniquely
                                mapAssociations.AddUniqueVariableAssociation(variableAssociation);
                            }
                        }

                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, dbException);
            }
        }

        /// <summary>
        /// Finds server-owned variables listed in ACTIVITY_NEW_JOB_INIT for this process version
        /// and records each one as a server variable init usage.
        /// </summary>
        private void GetNodeMappedInputAssociatedServerVariables(ProcessIdentity processIdentity, VariableAssociationCollection mapAssociations)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);

            try
            {
                DatabaseAccessor dataAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Query to get sub process / web service Activity Variables
                string queryMappedInputVariables = @"SELECT ACTIVITY_NEW_JOB_INIT.VARIABLE_ID, BP_NODE.COMBINED_ACTIVITY_TYPE,BP_NODE.EMBEDDED_ITEM,ACTIVITY.ACTIVITY_TYPE,ACTIVITY.ACTIVITY_NAME, 
                                ACTIVITY.NODE_ID, VARIABLE.VAR_ID, VARIABLE.DISPLAY_NAME FROM VARIABLE, ACTIVITY_NEW_JOB_INIT, {oj BP_NODE LEFT OUTER JOIN ACTIVITY ON  (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
                                BP_NODE.VERSION = ACTIVITY.VERSION AND BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} WHERE ACTIVITY_NEW_JOB_INIT.PROCESS_ID= BP_NODE.PROCESS_ID
                                 AND ACTIVITY_NEW_JOB_INIT.VERSION= BP_NODE.VERSION AND ACTIVITY_NEW_JOB_INIT.NODE_ID= BP_NODE.NODE_ID 
                                 AND ACTIVITY_NEW_JOB_INIT.PROCESS_ID= @ProcessId 
                                AND ACTIVITY_NEW_JOB_INIT.VERSION=@Version AND VARIABLE.VAR_ID = ACTIVITY_NEW_JOB_INIT.VARIABLE_ID
                                 AND VARIABLE.OWNER_ID = @serverId";

                // VARIABLE joins on ACTIVITY_NEW_JOB_INIT.VARIABLE_ID, so columns 0 and 6 of each
                // row hold the same id, and an id that belongs to no server variable never reaches
                // the loop.
                DatabaseCommand dbCommandVarMapping = dataAccessor.GetSqlStringCommand(queryMappedInputVariables);
                dataAccessor.AddInParameter(dbCommandVarMapping, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dataAccessor.AddInParameter(dbCommandVarMapping, "@Version", DbType.Decimal, processIdentity.Version);
                dataAccessor.AddInParameter(dbCommandVarMapping, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

                using (DatabaseReader dataReader = dataAccessor.ExecuteReader(dbCommandVarMapping))
                {
                    while (dataReader.Read())
                    {
                        string variableId = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        Int32 combinedActivityType = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        string embedditem = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        Int16 activityType = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        string activityName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        Int16 nodeId = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        string variableServerId = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        string variableName = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);

                        // An empty id, including one read from a NULL column, skips the row
                        // without adding anything.
                        if (!string.IsNullOrEmpty(variableId))
                        {
                            if (string.Compare(variableServerId, variableId, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                VariableAssociation variableAssociation = new VariableAssociation();
                                variableAssociation.AssociationType = AssociationType.ActivityVariable;
                                variableAssociation.Usage = Usage.ActivityServerVariableInit;
                                this.AddActivityTypeAndName(variableAssociation, combinedActivityType, activityType, embedditem, activityName);
                                variableAssociation.NodeIdentity.Id = nodeId;
                                variableAssociation.Name = variableName;
                                variableAssociation.Id = variableServerId;

                                // A Single Variable may appear again and again in a Process hence
                                // Variables should be added uniquely
                                mapAssociations.AddUniqueVariableAssociation(variableAssociation);
                            }

                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, dbException);
            }
        }

        /// <summary>
        /// Finds server-owned variables listed in ACTIVITY_NEW_JOB_OUTPUT for this process version
        /// and records each one as a mapped-output usage, in the same way as the init lookup.
        /// </summary>
        private void GetNodeMappedOutputAssociatedServerVariables(ProcessIdentity processIdentity, VariableAssociationCollection mapAssociations)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);

            try
            {
                DatabaseAccessor dataAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Query to get sub process / web service Activity Variables
                string queryMappedOutputVariables = @"SELECT ACTIVITY_NEW_JOB_OUTPUT.VARIABLE_ID, BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM, ACTIVITY.ACTIVITY_TYPE,ACTIVITY.ACTIVITY_NAME, 
                                ACTIVITY_NEW_JOB_OUTPUT.NODE_ID,VARIABLE.VAR_ID, VARIABLE.DISPLAY_NAME FROM VARIABLE, ACTIVITY_NEW_JOB_OUTPUT, {oj BP_NODE  LEFT OUTER JOIN ACTIVITY ON  (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID
                                 and BP_NODE.VERSION = ACTIVITY.VERSION and BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} WHERE  ACTIVITY_NEW_JOB_OUTPUT.PROCESS_ID= BP_NODE.PROCESS_ID 
                                 AND ACTIVITY_NEW_JOB_OUTPUT.VERSION= BP_NODE.VERSION AND ACTIVITY_NEW_JOB_OUTPUT.NODE_ID= BP_NODE.NODE_ID AND
                                  ACTIVITY_NEW_JOB_OUTPUT.PROCESS_ID= @ProcessId AND ACTIVITY_NEW_JOB_OUTPUT.VERSION=@Version 
                                  AND VARIABLE.VAR_ID = ACTIVITY_NEW_JOB_OUTPUT.VARIABLE_ID AND VARIABLE.OWNER_ID = @serverId";

                // Here NODE_ID is taken from ACTIVITY_NEW_JOB_OUTPUT, which the WHERE clause ties
                // to BP_NODE, so it has a value even when the outer join finds no ACTIVITY row.
                DatabaseCommand dbCommandVarMapping = dataAccessor.GetSqlStringCommand(queryMappedOutputVariables);
                dataAccessor.AddInParameter(dbCommandVarMapping, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dataAccessor.AddInParameter(dbCommandVarMapping, "@Version", DbType.Decimal, processIdentity.Version);
                dataAccessor.AddInParameter(dbCommandVarMapping, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

                using (DatabaseReader dataReader = dataAccessor.ExecuteReader(dbCommandVarMapping))
                {
                    while (dataReader.Read())
                    {
                        string variableId = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        Int32 combinedActivityType = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        string embedditem = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        // A NULL activity type from the outer join becomes 0, not the -1 used for
                        // activity variables, so AddActivityTypeAndName receives 0 for a node
                        // without an ACTIVITY row.
                        Int16 activityType = dataReader.IsDBNull(3) ? (short)0 : Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        string activityName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        Int16 nodeId = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        string variableServerId = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        string variableName = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);

                        if (!string.IsNullOrEmpty(variableId))
                        {
                            if (string.Compare(variableServerId, variableId, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                VariableAssociation variableAssociation = new VariableAssociation();
                                variableAssociation.AssociationType = AssociationType.ActivityVariable;
                                variableAssociation.Usage = Usage.ActivityServerVariableMappedOutput;
                                // As in the other lookups, NodeIdentity.Id is set right after this
                                // call, so the call must leave NodeIdentity non-null.
                                this.AddActivityTypeAndName(variableAssociation, combinedActivityType, activityType, embedditem, activityName);
                                variableAssociation.NodeIdentity.Id = nodeId;
                                variableAssociation.Name = variableName;
                                variableAssociation.Id = variableServerId;

                                // A Single Variable may appear again and again in a Process hence
                                // Variables should be added uniquely
                                mapAssociations.AddUniqueVariableAssociation(variableAssociation);
                            }

                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // Same translation as in the other four lookups, so callers handle one exception
                // type for all of them.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, dbException);
            }
        }
    }
}
