/*
 * Reads variable data from the main SQL Server database and maps the rows into model objects for
 * the variable repository. Each query method opens its own DatabaseAccessor on
 * MainDBConnectionString, builds the SQL text with parameter markers, binds values only after the
 * text is final, and rethrows any DbException as a system exception with the Database_SqlFault
 * code. Ids stored as binary columns are converted with BinaryConverter on the way in and out.
 * Server-owned variables are found by OWNER_ID equal to GlobalSettings.ServerId, and the two
 * server-variable readers also fix VERSION at 0. The JSON expression method reads its source
 * variable through GetValueForVariable and gives that value to the JSON expression evaluator.
 */
#pragma warning disable 1570,1572,1573,1574,1584,1591,1587

namespace DalsaTix.Repository.SqlCommon
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;

    using DalsaTix.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Repository.SqlCommon.SqlGenerators;

    using DalsaTix.Common.ErrorHandling;
    using Enumerations = DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Common.Utilities;
    using System.Collections.ObjectModel;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.JsonExpression;

using DalsaTix.Core.Model.Interfaces.Repository;

    #endregion Using Directives

    public partial class VariableCommonRepository : BaseRepository, IVariableRepository
    {
        /// <summary>
        /// Evaluates a JSON expression variable: it resolves the expression's source variable,
        /// reads that variable's value, and runs the expression over the value's text. The returned
        /// summary keeps the variable's identity, holds the evaluated result, and reports the type
        /// the evaluator chose, which starts as String.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "required")]
        public VariableSummary EvaluateAndGetJsonExpressionVariableValue(Variable variable, ProcessIdentity processIdentity,
            string ownerId, Double version)
        {
            // Only the variable is checked; processIdentity may be null and is replaced below for
            // server-owned variables.
            ArgumentValidator.ValidateForNotNull("variable", variable);

            JsonExpressionVariableValue variableValue = variable.Value as JsonExpressionVariableValue;

            // The source variable is resolved with the processIdentity as passed in, before any
            // replacement below.
            var sourceVariable = InitializeJsonSourceVariableInfo(variableValue.JsonExpression.SourceVariable, processIdentity, ownerId, version);

            // A server-owned variable evaluated with no process context gets a process identity
            // named after the system name string, so processIdentity.Name has a value when it is
            // passed to the read below.
            if (processIdentity == null && variable.Identity.OwnerId == Core.Model.GlobalSettings.ServerId)
            {
                processIdentity = new ProcessIdentity() { Name = Agility.Common.Strings.GetString(Agility.Common.StringName.SystemName) };
            }

            // Passed by ref, so GetValueForVariable may change it; this method does not read it
            // afterwards.
            Enumerations.VariableCategory variableCategory = DalsaTix.Core.Model.Enumerations.VariableCategory.Process;

            // The source variable is marked to abort on error before it is read with the
            // JsonExpression data format.
            sourceVariable.AbortOnError = true;
            var sourceVariableSummary = this.GetValueForVariable(sourceVariable, ref variableCategory, 
                DalsaTix.Core.Model.Enumerations.DataFormat.JsonExpression, processIdentity.Name, true);

            // A null source value becomes an empty string, so the evaluator always receives a
            // non-null string; otherwise the value's ToString text is used.
            var sourceResult = sourceVariableSummary.Value == null ? string.Empty : sourceVariableSummary.Value.ToString(); 
            Enumerations.VariableType formatType = DalsaTix.Core.Model.Enumerations.VariableType.String; // By default format type is string

            // formatType goes by ref, so the evaluator can replace the String default with the
            // type of the value it produced, and that type is what the summary reports.
            var result = Core.JsonExpression.JsonExpressionEvaluator.EvaluateJsonExpression(sourceResult, variableValue, variable.Identity.Id, ref formatType);
            return new VariableSummary { Identity = variable.Identity, Value = result, VariableType = formatType };
        }

        /// <summary>
        /// This method returns session variable details based on given variable identities.
        /// </summary>
        /// <param name="collection">Identities of the session variables to be retrieved.</param>
        /// <returns>List of session variable objects.</returns>
        public SessionVariableCollection GetSessionVariablesByIdentities(StringCollection collection)
        {
        	ArgumentValidator.ValidateForNotNull("collection", collection);
            // Created before the try, so when no rows match the caller gets an empty collection
            // rather than null.
            SessionVariableCollection sessionVariables = new SessionVariableCollection();
            try
            {
                // The two lists run in parallel: the name at index i is bound to the id at index i
                // in the loop below.
                List<string> parameterNames = new List<string>();
                List<string> uniqueIds = new List<string>();
                foreach (string uniqueId in collection)
                {
                    // Names are numbered from the current count, so three ids give @UniqueId0,
                    // @UniqueId1 and @UniqueId2, which the join below turns into "@UniqueId0,
                    // @UniqueId1, @UniqueId2" inside the IN list.
                    parameterNames.Add("@UniqueId" + parameterNames.Count.ToString(CultureInfo.InvariantCulture));
                    uniqueIds.Add(uniqueId);
                }
                string actualCollectionValues = string.Join(", ", parameterNames);
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Only generated parameter names are placed in the SQL text; the ids themselves
                // are bound as parameters. Columns are read by ordinal 0 to 7 below, so this
                // SELECT order must stay as it is.
                string query = @"SELECT ID, DESCRIPTION, DEFAULT_VALUE, UNIQUE_ID, ISLOCALIZABLE, CATEGORY_ID, LAST_MODIFIED_DATE, IS_SECURE  
						FROM SESSION_VARIABLE WHERE UNIQUE_ID in ( " + actualCollectionValues + ")";
                DatabaseCommand dataCommand = databaseAccessor.GetSqlStringCommand(query.ToString());
                for (int index = 0; index < parameterNames.Count; index++)
                {
                    // UNIQUE_ID is a binary column, so each string id is converted with
                    // BinaryConverter before binding and converted back when the row is read.
                    databaseAccessor.AddInParameter(dataCommand, parameterNames[index], DbType.Binary, BinaryConverter.ConvertStringToByte(uniqueIds[index]));
                }

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dataCommand))
                {
                    while (dataReader.Read())
                    {
                        SessionVariable sessionVariable = new SessionVariable();
                        // The ID column becomes Identity.Name, while UNIQUE_ID becomes
                        // Identity.Id.
                        sessionVariable.Identity.Name = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        sessionVariable.Description = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        sessionVariable.Value = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        sessionVariable.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3));
                        sessionVariable.IsLocalizable = Convert.ToBoolean(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // CATEGORY_ID is also binary and is converted back to its string form.
                        sessionVariable.Category.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5));
                        sessionVariable.LastModifiedDateTime = Convert.ToDateTime(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        sessionVariable.IsSecure = Convert.ToBoolean(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        sessionVariables.Add(sessionVariable);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped; any other exception reaches the caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database_SqlFault, dbException);
            }
            return sessionVariables;
        }

        /// <summary>
        /// Lists server-owned variables at version 0 with id, display name, type and secure flag,
        /// but no value. A null filter returns all of them; the filter's IsSecure narrows by the
        /// flag, and a non-empty VariableIdentities limits VAR_ID to those ids.
        /// </summary>
        public VariableCollection GetServerVariablesInfo(Core.Model.Server.ServerVariablesFilter serverVariablesFilter)
        {
            var serverVariables = new VariableCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlQuery = @" SELECT VAR_ID, DISPLAY_NAME, VAR_TYPE, IS_SECURE FROM VARIABLE WHERE
								OWNER_ID = @OwnerId AND VERSION = @Version";

                if(serverVariablesFilter != null)
                 {
                    // When IsSecure has no value no condition is added; true and false become
                    // IS_SECURE = 1 and IS_SECURE = 0.
                    if (serverVariablesFilter.IsSecure.HasValue)
                    {
                        if (serverVariablesFilter.IsSecure.Value)
                        {
                            sqlQuery += " AND IS_SECURE = 1";
                        }
                        else
                        {
                            sqlQuery += " AND IS_SECURE = 0";
                        }
                    }
                }

                // Collects the parameters created for the IN list so they can be attached after
                // the fixed @OwnerId and @Version parameters.
                DatabaseParameterCollection databaseParameters = new DatabaseParameterCollection();
                if (serverVariablesFilter != null && serverVariablesFilter.VariableIdentities.Count > 0)
                {
                    sqlQuery += " AND ";
                    // GenerateSqlForInOperator returns the text that follows VAR_ID and records
                    // the parameters that text refers to in databaseParameters, which are bound
                    // further down.
                    sqlQuery += " VAR_ID " + new CommonSqlGenerator().GenerateSqlForInOperator(serverVariablesFilter.VariableIdentities.Select(x => x.Id), DbType.String, databaseParameters);
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                databaseAccessor.AddInParameter(databaseCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                // Server variables are read only at version 0.
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, 0d);
                databaseAccessor.AddInParameters(databaseCommand, databaseParameters);
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (dataReader.Read())
                    {
                        Variable serverVariable = new Variable();
                        // Trailing blanks are trimmed from VAR_ID, so the id has no padding.
                        serverVariable.Identity.Id = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // A NULL display name leaves DisplayName and Name unset; otherwise Name
                        // copies DisplayName.
                        if (!dataReader.IsDBNull(1))
                        {
                            serverVariable.Identity.DisplayName = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            serverVariable.Identity.Name = serverVariable.Identity.DisplayName;
                        }
                        // VAR_TYPE is converted to Int16 and cast to VariableType, and both
                        // BaseVariableType and VariableType receive that same value.
                        serverVariable.BaseVariableType = serverVariable.VariableType = (Enumerations.VariableType)Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        serverVariable.IsSecure = Convert.ToBoolean(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        serverVariables.Add(serverVariable);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database_SqlFault, dbException);
            }
            return serverVariables;
        }

        /// <summary>Returns the server variables details.</summary>
        /// <returns>Collection of System variables details.</returns>
        public VariableCollection GetServerVariablesDetails(Core.Model.Server.ServerVariablesFilter serverVariablesFilter)
        {
            var serverVariables = new VariableCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlQuery = @" SELECT VAR_ID, DISPLAY_NAME, VAR_TYPE, IS_SECURE ";

                // VAR_VALUE is added only when RetrieveValue is set, which makes it ordinal 4; the
                // row loop tests the same condition before reading ordinal 4, so both tests must
                // change together.
                if (serverVariablesFilter != null && serverVariablesFilter.RetrieveValue)
                {
                    sqlQuery += ", VAR_VALUE ";
                }

                // The FROM clause comes after the optional column, so the WHERE conditions that
                // follow match GetServerVariablesInfo.
                sqlQuery += " FROM VARIABLE WHERE OWNER_ID = @OwnerId AND VERSION = @Version";

                if (serverVariablesFilter != null)
                {
                    if (serverVariablesFilter.IsSecure.HasValue)
                    {
                        if (serverVariablesFilter.IsSecure.Value)
                        {
                            sqlQuery += " AND IS_SECURE = 1";
                        }
                        else
                        {
                            sqlQuery += " AND IS_SECURE = 0";
                        }
                    }
                }

                DatabaseParameterCollection databaseParameters = new DatabaseParameterCollection();
                if (serverVariablesFilter != null && serverVariablesFilter.VariableIdentities.Count > 0)
                {
                    sqlQuery += " AND ";
                    sqlQuery += " VAR_ID " + new CommonSqlGenerator().GenerateSqlForInOperator(serverVariablesFilter.VariableIdentities.Select(x => x.Id), DbType.String, databaseParameters);
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                databaseAccessor.AddInParameter(databaseCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, 0d);
                databaseAccessor.AddInParameters(databaseCommand, databaseParameters);
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (dataReader.Read())
                    {
                        Variable serverVariable = new Variable();
                        serverVariable.Identity.Id = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        if (!dataReader.IsDBNull(1))
                        {
                            serverVariable.Identity.DisplayName = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            serverVariable.Identity.Name = serverVariable.Identity.DisplayName;
                        }
                        serverVariable.BaseVariableType = serverVariable.VariableType = (Enumerations.VariableType)Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        serverVariable.IsSecure = Convert.ToBoolean(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // Without RetrieveValue, Value is left as a new Variable holds it.
                        if (serverVariablesFilter != null && serverVariablesFilter.RetrieveValue)
                        {
                            if (!dataReader.IsDBNull(4))
                            {
                                serverVariable.Value = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                // A NULL VAR_VALUE is stored as null rather than as an empty
                                // string.
                                serverVariable.Value = null;
                            }
                        }

                        serverVariables.Add(serverVariable);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database_SqlFault, dbException);
            }
            return serverVariables;
        }

        /// <summary>
        ///  This method Determines whether the given variable is used in Skin Rule or not.
        /// </summary>
        /// <param name="varId">variable id</param>
        /// <param name="mapId">process id</param>
        /// <returns>true if the variable is used in a skin rule of the process else false</returns>
        public bool DoesSkinVariableExists(string varId, string mapId)
        {
            // Validation runs before the try, so its failures are not wrapped by the catch blocks
            // below.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("mapId", mapId);
            bool doExists = false;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Only whether a row exists matters; the selected VAR_ID is never read.
                const string QueryString = "SELECT VAR_ID FROM PROCESS_SKIN_RULE_VARIABLE WHERE VAR_ID=@VarId AND PROCESS_ID=@ProcessId";

                DatabaseCommand dataCommand = databaseAccessor.GetSqlStringCommand(QueryString);
                // mapId is bound as binary after BinaryConverter conversion, while varId is bound
                // as a plain string.
                databaseAccessor.AddInParameter(dataCommand, "@ProcessId", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(mapId));
                databaseAccessor.AddInParameter(dataCommand, "@VarId", DbType.String, varId);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dataCommand))
                {
                    // A single row is enough to return true; with no rows the result stays false.
                    if (dataReader.Read())
                    {
                        doExists = true;
                    }
                }

                return doExists;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database_SqlFault, dbException);
            }
            catch (Exception exception)
            {
                // Any other exception, such as one from converting mapId, is also wrapped with the
                // Database_SqlFault code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database_SqlFault, exception);
            }
        }

        /// <summary>
        /// Get list of associations for rule inputs of nodes.
        /// </summary>
        public void GetActivityRuleInputAssociations(string variableId, string variableOwnerId, double variableVersion, string variableOwnerName, VariableAssociationCollection nodeAssociations)
        {
            // Appends one association per matching rule-input row to nodeAssociations, keeping
            // what is already there. An empty variableId finds rule inputs that are server
            // variables; a variableId with an owner id searches one process version; a variableId
            // without an owner searches all processes.
            ArgumentValidator.ValidateForNotNull("nodeAssociations", nodeAssociations);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Ordinals 0 to 5 are shared by every query shape; the branches below add ordinals
                // 6 and 7 where needed.
                string query = @"SELECT DISTINCT BP_NODE.COMBINED_ACTIVITY_TYPE,
							BP_NODE.EMBEDDED_ITEM,
							ACTIVITY.ACTIVITY_TYPE,
							ACTIVITY.ACTIVITY_NAME, 
							ACTIVITY.NODE_ID, ARI.RULE_TYPE ";

                if (string.IsNullOrEmpty(variableId))
                {
                    // With no variableId, DISPLAY_NAME and VAR_ID become ordinals 6 and 7.
                    // BUSINESS_PROCESS is joined only when there is no owner id, as the
                    // business-process condition below needs it. The {oj ...} ODBC escape keeps
                    // every BP_NODE row even when no ACTIVITY row matches.
                    query += ", VARIABLE.DISPLAY_NAME, VARIABLE.VAR_ID FROM VARIABLE, ACTIVITY_RULE_INPUT ARI," + (string.IsNullOrEmpty(variableOwnerId) ? "BUSINESS_PROCESS, " : string.Empty) + "{oj BP_NODE LEFT OUTER JOIN ACTIVITY ON  " +
                            "(BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND  BP_NODE.VERSION = ACTIVITY.VERSION AND  BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} ";
                }
                else if (!string.IsNullOrEmpty(variableOwnerId))
                {
                    // With both ids given, no extra columns are selected; the owner name comes
                    // from the argument.
                    query += "FROM ACTIVITY_RULE_INPUT ARI,{oj BP_NODE LEFT OUTER JOIN ACTIVITY ON  " +
                            "(BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND  BP_NODE.VERSION = ACTIVITY.VERSION AND  BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} ";
                }
                else
                {
                    // With a variableId but no owner id, PROCESS_NAME becomes ordinal 6 so each
                    // row names its process.
                    query += @", BUSINESS_PROCESS.PROCESS_NAME
                             FROM ACTIVITY_RULE_INPUT ARI,BUSINESS_PROCESS, 
							{oj BP_NODE LEFT OUTER JOIN ACTIVITY ON 
							(BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
							 BP_NODE.VERSION = ACTIVITY.VERSION AND 
							 BP_NODE.NODE_ID = ACTIVITY.NODE_ID)}";
                }

                // The clause ends with AND; the @VarId term also ends with AND, and one of the two
                // branches below always adds the closing term.
                query += " WHERE ARI.PROCESS_ID= BP_NODE.PROCESS_ID AND	" +
                        "ARI.VERSION= BP_NODE.VERSION AND ARI.NODE_ID= BP_NODE.NODE_ID AND ";
                if (!string.IsNullOrEmpty(variableId))
                {
                    query += " ARI.RULE_INPUT_ID = @VarId AND";
                }

                if (!string.IsNullOrEmpty(variableOwnerId))
                {
                    query += " ARI.PROCESS_ID= @ProcessId AND ARI.VERSION= @Version";
                }
                else
                {
                    // Without an owner id, nodes are tied to BUSINESS_PROCESS rows by process id
                    // and version.
                    query += " BP_NODE.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID AND BP_NODE.VERSION = BUSINESS_PROCESS.VERSION";
                }

                if (string.IsNullOrEmpty(variableId))
                {
                    // Restricts the VARIABLE join to variables owned by the server.
                    query += " AND ARI.RULE_INPUT_ID = VARIABLE.VAR_ID AND VARIABLE.OWNER_ID = @ServerId";
                }

                DatabaseCommand dataCommand = databaseAccessor.GetSqlStringCommand(query);

                // Each parameter is bound under the same test that put its marker into the SQL
                // text.
                if (!string.IsNullOrEmpty(variableId))
                {
                    databaseAccessor.AddInParameter(dataCommand, "@VarId", DbType.String, variableId);
                }

                if (!string.IsNullOrEmpty(variableOwnerId))
                {
                    databaseAccessor.AddInParameter(dataCommand, "@ProcessId", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(variableOwnerId));
                    databaseAccessor.AddInParameter(dataCommand, "@Version", DbType.Decimal, variableVersion);
                }

                if (string.IsNullOrEmpty(variableId))
                {
                    databaseAccessor.AddInParameter(dataCommand, "@ServerId", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                }

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dataCommand))
                {
                    while (dataReader.Read())
                    {
                        int combinedActivityType = Convert.ToInt32(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture); //COMBINED_ACTIVITY_TYPE
                        string embeddedItem = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();  //EMBEDDED_ITEM
                        short activityType = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);           //ACTIVITY_TYPE
                        string activityName = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();  //ACTIVITY_NAME
                        short nodeID = Convert.ToInt16(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);                 //NODE_ID
                        short ruleType = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);               //RULE_TYPE
                        string currentVariableId = null;

                        // Ordinal 6 is DISPLAY_NAME when variableId is empty, otherwise
                        // PROCESS_NAME; either way it replaces the variableOwnerName argument for
                        // this and later rows.
                        if (string.IsNullOrEmpty(variableOwnerId) || string.IsNullOrEmpty(variableId))
                        {
                            variableOwnerName = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        }

                        // VAR_ID at ordinal 7 exists only in the no-variableId shape; otherwise
                        // every row uses the given variableId.
                        if (string.IsNullOrEmpty(variableId))
                        {
                            currentVariableId = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            currentVariableId = variableId;
                        }

                        var association = new Core.Model.Variables.VariableAssociation();
                        association.AssociationType = DalsaTix.Core.Model.Enumerations.AssociationType.Process;
                        // RULE_TYPE is cast to RuleEditorType; values outside these four cases
                        // leave Usage unset.
                        switch ((Enumerations.RuleEditorType)ruleType)
                        {
                            case DalsaTix.Core.Model.Enumerations.RuleEditorType.Activity:
                                // An activity rule becomes ConditionalActivityRule when the
                                // variable id contains either of two fixed id strings, and
                                // ActivityRule otherwise.
                                association.Usage = ((currentVariableId != null) && (currentVariableId.Contains("0F9DBFA9754D4A90A74E926D53924FFC") || (currentVariableId.Contains("1377275FC84A43309CA2D77814FE36C4")))) ? Core.Model.Enumerations.Usage.ConditionalActivityRule : Core.Model.Enumerations.Usage.ActivityRule;
                                break;
                            case DalsaTix.Core.Model.Enumerations.RuleEditorType.AutomatedStep:
                                association.Usage = Core.Model.Enumerations.Usage.AutomatedActivityStepRule;
                                break;
                            case DalsaTix.Core.Model.Enumerations.RuleEditorType.Message:
                                association.Usage = Core.Model.Enumerations.Usage.MessageRule;
                                break;
                            case DalsaTix.Core.Model.Enumerations.RuleEditorType.TaskEventsSetting:
                                association.Usage = Core.Model.Enumerations.Usage.TaskEventsSettings;
                                break;

                        }

                        // Passes the node's combined activity type, activity type, name and
                        // embedded item to AddActivityTypeAndName to fill in the association.
                        AddActivityTypeAndName(association, combinedActivityType, activityType, activityName, embeddedItem);

                        association.NodeIdentity.Id = nodeID;

                        // Name holds the owner name, either the argument or the per-row value read
                        // above.
                        association.Name = variableOwnerName;
                        association.Identity.Id = currentVariableId;

                        nodeAssociations.Add(association);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped; other exceptions propagate unchanged, and rows
                // already added stay in nodeAssociations.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database_SqlFault, dbException);
            }
        }

    }
}
