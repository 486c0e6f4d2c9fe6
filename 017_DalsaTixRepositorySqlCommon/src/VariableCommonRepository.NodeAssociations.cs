/*
 * Finds every business-process node that uses one variable id and appends one VariableAssociation
 * per use to a collection the caller supplies. Each private helper queries a different table that
 * links variables to nodes: dynamic resource rules, activity inputs and outputs, workflow-rule
 * counters, excluded resources and notification e-mails. Each query joins that table to BP_NODE
 * and BUSINESS_PROCESS on process id, version and node id, and outer-joins ACTIVITY for the node's
 * type and name. In C#, each row is checked again against the id, given a usage, and passed
 * through AddActivityTypeAndName before it is added. The helpers share only the connection string
 * and the collection, which they append to without clearing, so one collection can gather the
 * results of several helpers.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using Agility.Common.Validation;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class VariableCommonRepository : BaseRepository, IVariableRepository
    {
        #region Private Helper Methods

        /// <summary>
        /// Adds one DynamicAssignmentRule association for each distinct node whose dynamic-resource
        /// rule uses varId with EXCLUDED = 0; rows with EXCLUDED = 1 are gathered by
        /// GetNodeAdvancedWorkflowRuleExcludedResAssociation instead.
        /// </summary>
        private void GetNodeDynamicResourceAssociation(string varId, VariableAssociationCollection nodeAssociations)
        {
            // Both arguments are checked before the try block, so these checks sit outside its
            // DbException handler.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("mapAssociations", nodeAssociations);

            try
            {
                // A new accessor is built on each call from MainDBConnectionString; nothing is
                // kept between calls.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                // The {oj ...} block is the ODBC outer-join escape, so a BP_NODE row with no
                // ACTIVITY match still comes back, with NULL activity columns, and DISTINCT folds
                // repeated rows for a node into one. The column order sets the indexes read below:
                // 0 VAR_ID, 1 COMBINED_ACTIVITY_TYPE, 2 EMBEDDED_ITEM, 3 ACTIVITY_TYPE, 4
                // ACTIVITY_NAME, 5 NODE_ID, 6 PROCESS_NAME.
                string sqlQuery = @"SELECT DISTINCT DYN_RES_ACTIVITY_VARIABLE.VAR_ID,
													BP_NODE.COMBINED_ACTIVITY_TYPE,
													BP_NODE.EMBEDDED_ITEM,
													ACTIVITY.ACTIVITY_TYPE,
													ACTIVITY.ACTIVITY_NAME, 
													ACTIVITY.NODE_ID, BUSINESS_PROCESS.PROCESS_NAME from DYN_RES_ACTIVITY_VARIABLE, BUSINESS_PROCESS, 
													{oj BP_NODE 
													 LEFT OUTER JOIN ACTIVITY ON  
													(BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
													 BP_NODE.VERSION = ACTIVITY.VERSION AND 
													 BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} 
													WHERE DYN_RES_ACTIVITY_VARIABLE.PROCESS_ID= BP_NODE.PROCESS_ID AND
														DYN_RES_ACTIVITY_VARIABLE.VERSION= BP_NODE.VERSION AND 
														DYN_RES_ACTIVITY_VARIABLE.NODE_ID= BP_NODE.NODE_ID  AND 
														DYN_RES_ACTIVITY_VARIABLE.VAR_ID = @VarId AND
														DYN_RES_ACTIVITY_VARIABLE.EXCLUDED=0 AND BP_NODE.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID AND 
														BP_NODE.VERSION = BUSINESS_PROCESS.VERSION";

                // Form the sql command object containing the query
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                // varId is bound as a parameter instead of being joined into the SQL text.
                dbAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, varId);

                // Execute the command and retrieve data
                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // If the query returns no rows, the collection is left as it was.
                    while (dataReader.Read())
                    {
                        // Extract information for the variable association instance
                        String varIdValue = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();

                        // Note that this fields gets the combined activity values in case of 'E'
                        // which corresponds to 258 for activity and 257 for decision.
                        int activityType = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // EMBEDDED_ITEM is read as the sub-flow name and is handed only to
                        // AddActivityTypeAndName.
                        String subFlowName = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        short processActivityType = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // Whatever the variable names say, column 4 is ACTIVITY.ACTIVITY_NAME and
                        // column 6 is BUSINESS_PROCESS.PROCESS_NAME. So the activity name goes to
                        // AddActivityTypeAndName and the process name ends up in Name, the same
                        // split GetNodeInputOutputAssociation makes.
                        String processName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();

                        // The node id comes from ACTIVITY.NODE_ID, the outer-joined side, and is
                        // narrowed to a 16-bit short.
                        short activityId = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        String activityName = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        // The trimmed value must equal varId under C#'s ordinal, case-sensitive
                        // comparison. For example, a padded column value "V1  " trims to "V1" and
                        // matches a varId of "V1", but "v1" would not match.
                        if (!string.IsNullOrEmpty(varIdValue)&&varId == varIdValue) 
                        {
                            // Construct the Activity variable association instance and add it to the Node associations collections
                            VariableAssociation varAssociation = new VariableAssociation();
                            varAssociation.AssociationType = AssociationType.Actual;
                            varAssociation.Usage = Usage.DynamicAssignmentRule;
                            // The bool that AddActivityTypeAndName returns is ignored here;
                            // GetNodeInputOutputAssociation is the helper that branches on it.
                            AddActivityTypeAndName(varAssociation, activityType, processActivityType, subFlowName, processName);
                            varAssociation.NodeIdentity.Id = activityId;
                            varAssociation.Name = activityName;
                            // Items are appended, not merged, so a node found by another helper
                            // too shows up once for each helper that finds it.
                            nodeAssociations.Add(varAssociation);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is turned into a DatabaseAccessError system exception;
                // conversion failures from the reads above pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }
        }

        /// <summary>
        /// Adds an Input or Output association for each distinct node row whose ACTIVITY_VARIABLE
        /// entry names varId. When AddActivityTypeAndName returns false, the entry is turned into a
        /// DecisionVariable association built from the DECISION join.
        /// </summary>
        private void GetNodeInputOutputAssociation(string varId, VariableAssociationCollection nodeAssociations)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("mapAssociations", nodeAssociations);

            try
            {
                // Get Database accessor
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                // Two outer joins let a node match ACTIVITY, DECISION or neither, and the side
                // with no match comes back NULL. Columns: 0 VAR_ID, 1 INPUT_OUTPUT, 2
                // COMBINED_ACTIVITY_TYPE, 3 EMBEDDED_ITEM, 4 ACTIVITY_TYPE, 5 ACTIVITY_NAME, 6
                // DECISION_NAME, 7 NODE_ID, 8 PROCESS_NAME, 9 PROCESS_ID.
                String sqlQuery = @"SELECT DISTINCT ACTIVITY_VARIABLE.VAR_ID,
								ACTIVITY_VARIABLE.INPUT_OUTPUT,
								BP_NODE.COMBINED_ACTIVITY_TYPE,
								BP_NODE.EMBEDDED_ITEM,
								ACTIVITY.ACTIVITY_TYPE,
								ACTIVITY.ACTIVITY_NAME,
								DECISION.DECISION_NAME, 
								BP_NODE.NODE_ID, BUSINESS_PROCESS.PROCESS_NAME, BUSINESS_PROCESS.PROCESS_ID
								 FROM 
								ACTIVITY_VARIABLE, BUSINESS_PROCESS,
								{oj BP_NODE 
								 LEFT OUTER JOIN ACTIVITY ON  
								(BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
								 BP_NODE.VERSION = ACTIVITY.VERSION AND 
								 BP_NODE.NODE_ID = ACTIVITY.NODE_ID)
                                LEFT OUTER JOIN DECISION ON  
								(BP_NODE.PROCESS_ID = DECISION.PROCESS_ID AND 
								 BP_NODE.VERSION = DECISION.VERSION AND 
								 BP_NODE.NODE_ID = DECISION.NODE_ID)}
								WHERE ACTIVITY_VARIABLE.PROCESS_ID= BP_NODE.PROCESS_ID AND
									ACTIVITY_VARIABLE.VERSION= BP_NODE.VERSION AND 
									ACTIVITY_VARIABLE.NODE_ID= BP_NODE.NODE_ID AND
									ACTIVITY_VARIABLE.VAR_ID = @VarId AND BP_NODE.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID AND 
								BP_NODE.VERSION = BUSINESS_PROCESS.VERSION";

                // Form the sql command object containing the query
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, varId);

                // Execute the command and retrieve data
                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        // Extract information for the variable association instance
                        String varIdValue = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();

                        // INPUT_OUTPUT is mapped further down: 0 becomes Input and any other value
                        // becomes Output.
                        short inputOutput = Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        // Note that this fields gets the combined activity values in case of 'E'
                        // which corresponds to 258 for activity and 257 for decision.
                        int activityType = Convert.ToInt32(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        String subFlowName = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();

                        // -1 stays in place when ACTIVITY_TYPE is NULL, which happens when the
                        // ACTIVITY join found no row, such as a node matched only by DECISION.
                        // That value then reaches AddActivityTypeAndName and, on the decision
                        // path, the LiveActivityType cast.
                        short processActivityType = -1;
                        if (!dataReader.IsDBNull(4))
                        {
                            processActivityType = Convert.ToInt16(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }

                        // Both names are read for every row, but only one is used: the activity
                        // name goes to AddActivityTypeAndName, and the decision name is used only
                        // if that call returns false.
                        string activityNodeName = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        string decisionNodeName = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        // Here the node id comes from BP_NODE.NODE_ID, not from ACTIVITY, so it is
                        // filled in even for nodes with no ACTIVITY row.
                        short nodeId = Convert.ToInt16(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        string processName= Convert.ToString(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
                        // PROCESS_ID is cast to byte[], so the column has to come back as binary,
                        // or the cast throws InvalidCastException. Its string form becomes the
                        // association's Id.
                        string associationId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(9));

                        if (!string.IsNullOrEmpty(varIdValue) && varId == varIdValue)
                        {
                            // Construct the Activity variable association instance and add it to the Node associations collections
                            VariableAssociation varAssociation = new VariableAssociation();
                            varAssociation.AssociationType = AssociationType.Actual;
                            // Example: INPUT_OUTPUT 0 gives Usage.Input, while 1, or any other
                            // non-zero value, gives Usage.Output.
                            if (inputOutput == 0)
                            {
                                varAssociation.Usage = Usage.Input;
                            }
                            else
                            {
                                varAssociation.Usage = Usage.Output;
                            }
                            // A false result sends the row down the decision path, where the Input
                            // or Output usage set just above is overwritten.
                            if (!AddActivityTypeAndName(varAssociation, activityType, processActivityType, subFlowName, activityNodeName))
                            {
                                varAssociation.Usage = Usage.DecisionVariable;
                                varAssociation.NodeIdentity.Name = decisionNodeName;
                                // NodeType is worked out in steps: the raw short (possibly -1) is
                                // cast to LiveActivityType, mapped to an activity type, and then
                                // mapped to a node type.
                                varAssociation.NodeIdentity.NodeType = ((LiveActivityType)processActivityType).GetActivityTypeFromLiveActivityType().GetNodeTypeFromActivityType();
                            }

                            varAssociation.NodeIdentity.Id = nodeId;
                            // Name holds the process name in every case, while the activity or
                            // decision name goes to NodeIdentity.
                            varAssociation.Name = processName;
                            varAssociation.Id = associationId;
                            nodeAssociations.Add(varAssociation);
                        }

                    }

                }
            }
            catch (DbException dbException)
            {
                // A DbException raised while reading is rewrapped in the same way as in the other
                // helpers.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }

        }

        /// <summary>
        /// Adds an AdvancedWorkflowRuleNoOfUsableResUsed association for each ACTIVITY_INFO row
        /// whose NO_OF_USABLE_RES_REQ_VARID equals varId.
        /// </summary>
        private void GetNodeAdvancedWorkflowRuleAssociation(string varId, VariableAssociationCollection nodeAssociations)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("nodeAssociations", nodeAssociations);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                // The WHERE clause also lets through any row with a non-null EXIT_CONDITION,
                // whatever its variable, so rows for other variables come back and are dropped by
                // the column-0 check below. There is no DISTINCT, so each matching ACTIVITY_INFO
                // row gives its own association. Columns: 0 NO_OF_USABLE_RES_REQ_VARID, 1
                // EXIT_CONDITION, 2 COMBINED_ACTIVITY_TYPE, 3 EMBEDDED_ITEM, 4 ACTIVITY_TYPE, 5
                // ACTIVITY_NAME, 6 NODE_ID, 7 PROCESS_NAME.
                string sqlQuery = @"SELECT ACTIVITY_INFO.NO_OF_USABLE_RES_REQ_VARID,
											ACTIVITY_INFO.EXIT_CONDITION,
											BP_NODE.COMBINED_ACTIVITY_TYPE,
											BP_NODE.EMBEDDED_ITEM,
											ACTIVITY.ACTIVITY_TYPE,
											ACTIVITY.ACTIVITY_NAME, 
											ACTIVITY.NODE_ID , BUSINESS_PROCESS.PROCESS_NAME 
											 FROM 
											ACTIVITY_INFO, BUSINESS_PROCESS, 
											{oj BP_NODE 
											 LEFT OUTER JOIN ACTIVITY ON  
											(BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
											 BP_NODE.VERSION = ACTIVITY.VERSION AND 
											 BP_NODE.NODE_ID = ACTIVITY.NODE_ID)}
											WHERE ACTIVITY_INFO.PROCESS_ID= BP_NODE.PROCESS_ID AND
												ACTIVITY_INFO.VERSION= BP_NODE.VERSION AND 
												ACTIVITY_INFO.NODE_ID= BP_NODE.NODE_ID AND 
												(ACTIVITY_INFO.NO_OF_USABLE_RES_REQ_VARID = @VarId OR 
												 ACTIVITY_INFO.EXIT_CONDITION IS NOT NULL) AND BP_NODE.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID AND 
												BP_NODE.VERSION = BUSINESS_PROCESS.VERSION";

                // Form the sql command object containing the query
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, varId);

                // Execute the command and retrieve data
                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        // Extract information for the variable association instance
                        String noOfUsableResReqNameValue = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // Note that this fields gets the combined activity values in case of 'E'
                        // which corresponds to 258 for activity and 257 for decision.
                        int activityType = Convert.ToInt32(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // The indexes here are one higher than in
                        // GetNodeDynamicResourceAssociation because column 1 holds EXIT_CONDITION.
                        String subFlowName = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        short processActivityType = Convert.ToInt16(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // Column 5 is ACTIVITY_NAME and column 7 is PROCESS_NAME, so once more the
                        // activity name goes to AddActivityTypeAndName and the process name to
                        // Name.
                        String processName = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();

                        short activityId = Convert.ToInt16(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        String activityName = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();

                        // Example: with varId "V1", a row whose column 0 holds "V2" and that has
                        // an exit condition passes the SQL but fails this check, so nothing is
                        // added for it.
                        if (!string.IsNullOrEmpty(noOfUsableResReqNameValue) && varId == noOfUsableResReqNameValue)
                        {
                            // Construct the Activity variable association instance and add it to the Node associations collections
                            VariableAssociation varAssociation = new VariableAssociation();
                            varAssociation.AssociationType = AssociationType.Actual;
                            varAssociation.Usage = Usage.AdvancedWorkflowRuleNoOfUsableResUsed;

                            AddActivityTypeAndName(varAssociation, activityType, processActivityType, subFlowName, processName);

                            varAssociation.NodeIdentity.Id = activityId;
                            varAssociation.Name = activityName;
                            nodeAssociations.Add(varAssociation);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }
        }
        /// <summary>
        /// Adds an AdvancedWorkflowRuleExcluded association for each node whose dynamic-resource
        /// rule lists varId with EXCLUDED = 1, the counterpart of the EXCLUDED = 0 filter in
        /// GetNodeDynamicResourceAssociation.
        /// </summary>
        private void GetNodeAdvancedWorkflowRuleExcludedResAssociation(string varId, VariableAssociationCollection nodeAssociations)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("mapAssociations", nodeAssociations);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                // There is no DISTINCT, and VAR_ID is not selected, so the variable is matched
                // only in the WHERE clause. Columns: 0 EXCLUDED, 1 COMBINED_ACTIVITY_TYPE, 2
                // EMBEDDED_ITEM, 3 ACTIVITY_TYPE, 4 ACTIVITY_NAME, 5 NODE_ID, 6 PROCESS_NAME.
                string sqlQuery = @"SELECT DYN_RES_ACTIVITY_VARIABLE.EXCLUDED,
											BP_NODE.COMBINED_ACTIVITY_TYPE,
											BP_NODE.EMBEDDED_ITEM,
											ACTIVITY.ACTIVITY_TYPE,
											ACTIVITY.ACTIVITY_NAME, 
											ACTIVITY.NODE_ID , BUSINESS_PROCESS.PROCESS_NAME 
											 FROM 
											DYN_RES_ACTIVITY_VARIABLE, BUSINESS_PROCESS, 
											{oj BP_NODE 
											 LEFT OUTER JOIN ACTIVITY ON  
											(BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
											 BP_NODE.VERSION = ACTIVITY.VERSION AND 
											 BP_NODE.NODE_ID = ACTIVITY.NODE_ID)}
											WHERE DYN_RES_ACTIVITY_VARIABLE.PROCESS_ID= BP_NODE.PROCESS_ID AND
												DYN_RES_ACTIVITY_VARIABLE.VERSION= BP_NODE.VERSION AND 
												DYN_RES_ACTIVITY_VARIABLE.NODE_ID= BP_NODE.NODE_ID AND 
												DYN_RES_ACTIVITY_VARIABLE.VAR_ID = @VarId AND 
												DYN_RES_ACTIVITY_VARIABLE.EXCLUDED = 1 AND BP_NODE.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID AND 
												BP_NODE.VERSION = BUSINESS_PROCESS.VERSION";

                // Form the sql command object containing the query
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, varId);

                // Execute the command and retrieve data
                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        // Extract information for the variable association instance
                        short userResVarExcluded = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);


                        // Note that this fields gets the combined activity values in case of 'E'
                        // which corresponds to 258 for activity and 257 for decision.
                        int activityType = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        String subFlowName = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        // The column layout after index 0 matches
                        // GetNodeDynamicResourceAssociation, including processName holding
                        // ACTIVITY_NAME and activityName holding PROCESS_NAME.
                        short processActivityType = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        String processName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();

                        short activityId = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        String activityName = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        // This test mirrors the EXCLUDED = 1 condition in the SQL; no id
                        // comparison is done in C# here.
                        if (userResVarExcluded == 1)
                        {
                            // Construct the Activity variable association instance and add it to the Node associations collections
                            VariableAssociation varAssociation = new VariableAssociation();
                            varAssociation.Usage = Usage.AdvancedWorkflowRuleExcluded;
                            AddActivityTypeAndName(varAssociation, activityType, processActivityType, subFlowName, processName);
                            varAssociation.Name = activityName;
                            varAssociation.NodeIdentity.Id = activityId;
                            nodeAssociations.Add(varAssociation);
                        }

                    }

                }
            }
            catch (DbException dbException)
            {
                // A DbException is rewrapped as a DatabaseAccessError, as in the other helpers.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }
        }

        /// <summary>
        /// Adds up to three associations per ACTIVITY_EMAIL row, one for each of the subject,
        /// contents and URL columns that names varId.
        /// </summary>
        private void GetNodeActivityNotificationAssociation(string varId, VariableAssociationCollection nodeAssociations)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("nodeAssociations", nodeAssociations);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                // One parameter is compared against three columns with OR, so a row comes back if
                // any of them names the variable. Columns: 0 subject, 1 contents, 2 URL, 3
                // COMBINED_ACTIVITY_TYPE, 4 EMBEDDED_ITEM, 5 ACTIVITY_TYPE, 6 ACTIVITY_NAME, 7
                // NODE_ID, 8 PROCESS_NAME.
                string sqlQuery = @"SELECT ACTIVITY_EMAIL.EMAIL_SUBJECT_VAR_ID,
											   ACTIVITY_EMAIL.EMAIL_CONTENTS_VAR_ID,
											   ACTIVITY_EMAIL.EMAIL_URL_VAR_ID,
												BP_NODE.COMBINED_ACTIVITY_TYPE,
												BP_NODE.EMBEDDED_ITEM,
												ACTIVITY.ACTIVITY_TYPE,
												ACTIVITY.ACTIVITY_NAME, 
												ACTIVITY.NODE_ID, BUSINESS_PROCESS.PROCESS_NAME 
												 FROM 
												ACTIVITY_EMAIL, BUSINESS_PROCESS,  
												{oj BP_NODE 
												 LEFT OUTER JOIN ACTIVITY ON  
												(BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
												 BP_NODE.VERSION = ACTIVITY.VERSION AND 
												 BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} 
												WHERE ACTIVITY_EMAIL.PROCESS_ID= BP_NODE.PROCESS_ID AND
													ACTIVITY_EMAIL.VERSION= BP_NODE.VERSION AND 
													ACTIVITY_EMAIL.NODE_ID= BP_NODE.NODE_ID AND 
													((ACTIVITY_EMAIL.EMAIL_SUBJECT_VAR_ID =@VarId) OR
      												(ACTIVITY_EMAIL.EMAIL_CONTENTS_VAR_ID = @VarId) OR 
      												(ACTIVITY_EMAIL.EMAIL_URL_VAR_ID = @VarId)) AND BP_NODE.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID AND 
												BP_NODE.VERSION = BUSINESS_PROCESS.VERSION";

                // Form the sql command object containing the query
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                // @VarId appears three times in the SQL text, but the parameter is added only
                // once.
                dbAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, varId);

                // Execute the command and retrieve data
                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        // Extract information for the variable association instance
                        String varIdSubject = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        String varIdContent = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        // All three e-mail variable columns are read for every row so that each
                        // can be tested on its own below.
                        String varIdUrl = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();

                        // Note that this fields gets the combined activity values in case of 'E'
                        // which corresponds to 258 for activity and 257 for decision.
                        int activityType = Convert.ToInt32(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        String subFlowName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        short processActivityType = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // Column 6 is ACTIVITY_NAME and column 8 is PROCESS_NAME, which gives the
                        // same activity-to-AddActivityTypeAndName and process-to-Name split as the
                        // other helpers.
                        String processName = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();

                        short activityId = Convert.ToInt16(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        String activityName = Convert.ToString(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();

                        // The three checks are separate ifs, not else-ifs. Example: if varId fills
                        // both the subject and URL columns of one row, two associations,
                        // EmailSubject and Url, are added for the same node.
                        if (!string.IsNullOrEmpty(varIdSubject) && varId == varIdSubject)
                        {
                            // Construct the Activity variable association instance and add it to the Node associations collections
                            VariableAssociation varAssociationSubject = new VariableAssociation();
                            varAssociationSubject.AssociationType = AssociationType.Actual;
                            varAssociationSubject.Usage = Usage.ActivityNotificationEmailSubject;

                            AddActivityTypeAndName(varAssociationSubject, activityType, processActivityType, subFlowName, processName);

                            varAssociationSubject.NodeIdentity.Id = activityId;
                            varAssociationSubject.Name = activityName;
                            nodeAssociations.Add(varAssociationSubject);
                        }

                        // The contents column is checked on its own, whatever the subject check
                        // decided.
                        if (!string.IsNullOrEmpty(varIdContent) && varId == varIdContent)
                        {
                            // Construct the Activity variable association instance and add it to the Node associations collections
                            VariableAssociation varAssociationContent = new VariableAssociation();
                            varAssociationContent.AssociationType = AssociationType.Actual;
                            varAssociationContent.Usage = Usage.ActivityNotificationEmailContents;
                            AddActivityTypeAndName(varAssociationContent, activityType, processActivityType, subFlowName, processName);
                            varAssociationContent.NodeIdentity.Id = activityId;
                            varAssociationContent.Name = activityName;
                            nodeAssociations.Add(varAssociationContent);
                        }

                        // The URL column gets the ActivityNotificationUrl usage; all three
                        // branches otherwise fill the association the same way.
                        if (!string.IsNullOrEmpty(varIdUrl) && varId == varIdUrl)
                        {
                            // Construct the Activity variable association instance and add it to the Node associations collections
                            VariableAssociation varAssociationUrl = new VariableAssociation();
                            varAssociationUrl.AssociationType = AssociationType.Actual;
                            varAssociationUrl.Usage = Usage.ActivityNotificationUrl;
                            AddActivityTypeAndName(varAssociationUrl, activityType, processActivityType, subFlowName, processName);
                            varAssociationUrl.NodeIdentity.Id = activityId;
                            varAssociationUrl.Name = activityName;
                            nodeAssociations.Add(varAssociationUrl);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only database errors are translated; any other exception from the reads leaves
                // this method unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }
        }
        #endregion
    }
}
