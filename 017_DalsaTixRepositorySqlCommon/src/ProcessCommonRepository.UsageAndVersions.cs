/*
 * Answers questions about process definitions stored in the main database: whether a variable or a
 * milestone is still referenced by the processes tied to a template, which saved and released
 * version numbers exist, and which variables belong to a skin version. Each method validates its
 * arguments, builds its own DatabaseAccessor on MainDBConnectionString, runs parameterised SQL and
 * reads the rows into model objects or a flag. For template-type processes, the usage checks first
 * expand the template into its associated processes through GetProcessesAssociatedMaps and then
 * probe each one in turn. Each catch block here rethrows a DbException as a system exception with
 * ErrorCode.DatabaseQueryExecutionFailed.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.DocumentSet;

namespace DalsaTix.Repository.SqlCommon
{
    #region Process Repository
    /// <summary>
    /// This class is basic DB implementation class of Process Repository
    /// </summary>
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        /// <summary>
        /// Reports whether a variable is referenced anywhere in the processes associated with a
        /// template, stopping at the first table that shows a use. The associated-process list is
        /// filled only when processType is Template. For any other type the list stays empty, no
        /// query runs, and the method returns false.
        /// </summary>
        public bool IsVariableInUseAssocProcesses(ProcessIdentity processIdentity, ProcessType processType, VariableIdentity variableIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);

            // Starts as false and is overwritten by each check. When a check finds no use it stays
            // false, so after the last check it is the method's result.
            bool doesVariableExists = false;
            ProcessIdentityCollection processIdentityList = new ProcessIdentityCollection();
            string queryToGetData = string.Empty;
            bool isDocSetField = false;
            try
            {
                // The template's own skin variables are checked before its associated processes
                // are expanded, so a direct skin use returns true without running any per-process
                // query.
                if (processType == ProcessType.Template)
                {
                    VariableCommonRepository objVarCommonRepository = new VariableCommonRepository();
                    doesVariableExists = objVarCommonRepository.DoesSkinVariableExists(variableIdentity.Id, processIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    processIdentityList = GetProcessesAssociatedMaps(processIdentity, false);
                    // Ordinal substring test on the variable id. For a process id of ABC, a
                    // variable id containing DOCSET_ABC marks it as a document-set metadata field,
                    // which turns on the extra document-set check at the end of each loop pass.
                    if (variableIdentity.Id.IndexOf("DOCSET_" + processIdentity.Id, StringComparison.Ordinal) > -1)
                        isDocSetField = true;
                }

                // Each associated process is checked against the tables below in a fixed order,
                // and the first hit returns true. The order only affects how many queries run, not
                // the answer.
                foreach (ProcessIdentity id in processIdentityList)
                {
                    queryToGetData = @"SELECT PROCESS_ID FROM DYN_DUEDATE_ACTIVITY_VARIABLE 
							WHERE PROCESS_ID=@ProcessID AND VAR_ID = @Var_ID";
                    // The helper takes the SQL text, the current process id and the variable id. A
                    // true result means the query returned a row, and the search stops there.
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    queryToGetData = @"SELECT STATE FROM  BUSINESS_PROCESS_STATE  WHERE  PROCESS_ID = @ProcessID AND 
                                VAR_ID = @Var_ID";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    queryToGetData = @"SELECT STATE FROM  STATE_CREATEJOB_INIT  WHERE  PROCESS_ID = @ProcessID AND 
                                VARIABLE_ID = @Var_ID";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    queryToGetData = @"SELECT STATE FROM  STATE_EVENT_DATA  WHERE  PROCESS_ID = @ProcessID AND 
                                VARIABLE_ID = @Var_ID";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    // A process matches if the variable is used either as the initialisation
                    // variable or as the target variable of a new-job initialisation.
                    queryToGetData = @"SELECT PROCESS_ID FROM ACTIVITY_NEW_JOB_INIT WHERE 
							PROCESS_ID=@ProcessID AND (INITIALISATION_VAR_ID = @Var_ID OR VARIABLE_ID = @Var_ID)";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    // Any one of the three variable columns of a new-job activity (process id,
                    // process name or plain variable) counts as a use.
                    queryToGetData = @"SELECT PROCESS_ID FROM ACTIVITY_NEW_JOB WHERE 
							PROCESS_ID=@ProcessID AND (PROCESS_ID_VAR_ID = @Var_ID OR PROCESS_NAME_VAR_ID = @Var_ID OR VAR_ID = @Var_ID)";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    // The due-date and resource variable ids are not stored in columns here. They
                    // are read out of the ALERT_TASK_DATA XML with the SQL Server value() method,
                    // and each is truncated to varchar(30) before being compared with the variable
                    // id.
                    queryToGetData = @"SELECT MILESTONE FROM  MILESTONES_ESCALATIONS  WHERE  PROCESS_ID = @ProcessID AND 
                                (ALERT_TASK_DATA.value('/AlertTaskDetails[1]/duedatevarid[1]', 'varchar(30)') = @Var_ID or 
                                ALERT_TASK_DATA.value('/AlertTaskDetails[1]/resourcevarid[1]', 'varchar(30)') = @Var_ID )";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    // Same XML extraction as the milestone escalations above, applied to
                    // process-level escalations. The selected task name is only a placeholder
                    // column, because any returned row counts as a use.
                    queryToGetData = @"SELECT ALERT_TASK_DATA.value('/AlertTaskDetails[1]/taskname[1]', 'varchar(30)') FROM  BP_ESCALATIONS  WHERE 
                              PROCESS_ID = @ProcessID AND 
                              (ALERT_TASK_DATA.value('/AlertTaskDetails[1]/duedatevarid[1]', 'varchar(30)') = @Var_ID OR 
                              ALERT_TASK_DATA.value('/AlertTaskDetails[1]/resourcevarid[1]', 'varchar(30)') = @Var_ID )";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    queryToGetData = @"SELECT PROCESS_ID FROM ACTIVITY_NEW_JOB_OUTPUT 
							WHERE PROCESS_ID=@ProcessID AND (OUTPUT_VAR_ID = @Var_ID
							OR VARIABLE_ID = @Var_ID)";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    // This query filters by variable id only, so a schedule parameter that names
                    // this variable counts as a use no matter which process owns it. As a result,
                    // the outcome does not depend on the current loop item.
                    queryToGetData = @"SELECT VAR_ID_TO_USE FROM JOB_CREATION_SCHEDULE_PARAM 
							WHERE VAR_ID_TO_USE = @Var_ID";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    // Here the process is the owner of a composite variable, and the variable
                    // being checked is one of its members.
                    queryToGetData = @"SELECT OWNER_ID FROM VARIABLE_MEMBERS 
							WHERE OWNER_ID = @ProcessID AND MEM_VAR_ID = @Var_ID";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    queryToGetData = @"SELECT PROCESS_ID FROM ACTIVITY_EMAIL
							WHERE PROCESS_ID=@ProcessID AND (EMAIL_SUBJECT_VAR_ID = @Var_ID
							OR EMAIL_CONTENTS_VAR_ID = @Var_ID or EMAIL_URL_VAR_ID = @Var_ID)";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    queryToGetData = @"SELECT PROCESS_ID FROM BUSINESS_PROCESS WHERE
							PROCESS_ID=@ProcessID AND (FINISH_TIME_VARID = @Var_ID
							OR EMAIL_SUBJECT_VAR_ID = @Var_ID or EMAIL_URL_VAR_ID = @Var_ID
							OR DYNAMIC_BUDGET = @Var_ID)";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    // XML expressions are keyed by owner rather than by process. A match on either
                    // the evaluated variable or the schema variable counts.
                    queryToGetData = @"SELECT OWNER_ID FROM XML_EXPRESSION WHERE
							OWNER_ID=@ProcessID AND (VAR_ID = @Var_ID
							OR SCHEMA_VAR_ID = @Var_ID)";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    queryToGetData = @"SELECT PROCESS_ID FROM ACTIVITY_INFO WHERE PROCESS_ID=@ProcessID AND NO_OF_USABLE_RES_REQ_VARID = @Var_ID";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    queryToGetData = @"SELECT PROCESS_ID FROM ACTIVITY_VARIABLE WHERE PROCESS_ID=@ProcessID AND VAR_ID = @Var_ID";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    queryToGetData = @"SELECT RULE_TYPE FROM ACTIVITY_RULE_INPUT ARI
								WHERE PROCESS_ID = @ProcessID AND ARI.RULE_INPUT_ID = @Var_ID";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    queryToGetData = @"SELECT PROCESS_ID FROM BUSINESS_PROCESS_MILESTONES
								WHERE PROCESS_ID = @ProcessID AND MILESTONE_VAR_ID = @Var_ID";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    queryToGetData = @"SELECT PROCESS_ID FROM DYN_RES_ACTIVITY_VARIABLE
								WHERE PROCESS_ID = @ProcessID AND VAR_ID = @Var_ID";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    queryToGetData = @"SELECT PROCESS_ID FROM ACTIVITY
								WHERE PROCESS_ID = @ProcessID AND JOB_OWNER_VARID = @Var_ID";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    queryToGetData = @"SELECT PROCESS_ID FROM RESINFO_NODE_VAR_DETAILS
								WHERE PROCESS_ID = @ProcessID AND VAR_ID = @Var_ID";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    queryToGetData = @"SELECT PROCESS_ID FROM JOB_VARIABLE_NODE_MAP_INFO
								WHERE PROCESS_ID = @ProcessID AND VARIABLE_ID = @Var_ID";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    // The score rule is an XML column. Rows with a NULL rule are skipped before
                    // the XQuery runs, and the two exist() tests are joined onto this fragment by
                    // string concatenation.
                    queryToGetData = @"SELECT SCORE_RULE FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessID AND SCORE_RULE IS NOT NULL AND ";
                    // sql:variable pulls the @Var_ID parameter into the XQuery, so the variable id
                    // is compared inside the XML rather than spliced into the text. A variable
                    // weight whose variableid equals it is a use.
                    queryToGetData += "( SCORE_RULE.exist('//PredictiveModelEntity/variableweights/variableid[. = sql:variable(\"@Var_ID\")]') = 1  OR";
                    // The doubled quotes produce the XQuery literal 'false' inside the SQL string.
                    // Only criteria whose value is a variable reference (isliteral false) count,
                    // while literal values that happen to equal the id do not.
                    queryToGetData += " SCORE_RULE.exist('//PredictiveModelEntity/scorerules/criterion[value = sql:variable(\"@Var_ID\") and isliteral = ''false'']') = 1 ) ";
                    doesVariableExists = ExecuteQueryForIsVariableInUseAssocProcesses(queryToGetData, id.Id, variableIdentity.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    // The per-process skin-variable check goes through the repository factory,
                    // while the template's own check above uses a directly constructed
                    // VariableCommonRepository.
                    doesVariableExists = RepositoryFactory.CreateVariableRepository().DoesSkinVariableExists(variableIdentity.Id, id.Id);
                    if (doesVariableExists)
                        return doesVariableExists;

                    // If given variable field is document set custom meta data field, then find usage of this field  
                    if (isDocSetField)
                    {
                        // Document-set metadata fields can also be used outside the tables above,
                        // so the document-set processor is asked per associated process, but only
                        // for variables flagged as DOCSET fields.
                        DocumentSetProcessor objDocSetProcessor = new DocumentSetProcessor();
                        doesVariableExists = objDocSetProcessor.IsMetaDataFieldInUse(id, variableIdentity);
                        if (doesVariableExists)
                            return doesVariableExists;
                    }
                }
            }
            catch (DbException dbex)
            {
                // Only database exceptions are translated here. Any other exception from the
                // helpers or repositories propagates unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseQueryExecutionFailed, dbex);
            }

            return doesVariableExists;
        }

        /// <summary>
        /// Returns the highest saved version, the highest released version and the larger of the
        /// two for one process, using a single grouped query.
        /// </summary>
        public ProcessVersion GetProcessLatestVersion(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            ProcessVersion latestProcessVersion = new ProcessVersion();
            try
            {
                DatabaseAccessor dbaccessor = new DatabaseAccessor(MainDBConnectionString);
                // Grouping by status yields one row per distinct status, each carrying that
                // status's highest version number.
                string queryToGetVersion = @"SELECT STATUS,MAX(VERSION) FROM BUSINESS_PROCESS 
				WHERE PROCESS_ID = @ProcessID GROUP BY STATUS";
                DatabaseCommand command = dbaccessor.GetSqlStringCommand(queryToGetVersion);
                dbaccessor.AddInParameter(command, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                using (DatabaseReader reader = dbaccessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        //0 - Saved
                        if (Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture) == 0)
                        {
                            latestProcessVersion.MaxSavedVersion = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            latestProcessVersion.MaxReleasedVersion = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }
                    }

                    // Example: rows (0, 3.2) and (1, 2.0) give MaxSavedVersion 3.2,
                    // MaxReleasedVersion 2.0 and LatestVersion 3.2. With no rows at all, both
                    // maxima keep the values of a freshly constructed ProcessVersion.
                    latestProcessVersion.LatestVersion = Math.Max(latestProcessVersion.MaxReleasedVersion, latestProcessVersion.MaxSavedVersion);
                }
            }
            catch (DbException dbex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseQueryExecutionFailed, dbex);
            }

            return latestProcessVersion;
        }

        /// <summary>
        /// Loads every variable stored for one skin version and shapes each value for the requested
        /// output format. A Version of 0 on the identity means the latest version.
        /// </summary>
        public SkinVariableCollection GetSkinVariables(SkinIdentity skinIdentity, DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);
            SkinVariableCollection variableCollection = new SkinVariableCollection();
            try
            {
                // The latest version is looked up on every call, even when the caller already
                // supplied a version, and the result is used only in the zero case below.
                double latestVersionNumber = GetLatestVersionForSkin(skinIdentity);
                if (skinIdentity.Version == 0)
                {
                    // This writes the resolved version back into the caller's SkinIdentity, so
                    // after the call the caller's object holds the concrete version that was
                    // queried.
                    skinIdentity.Version = latestVersionNumber;
                }

                DatabaseAccessor dbaccessor = new DatabaseAccessor(MainDBConnectionString);
                string queryString = @"SELECT OWNER_ID, VAR_ID, VERSION, VAR_TYPE, DYNAMIC, VAR_VALUE, DISPLAY_NAME FROM VARIABLE
                            WHERE OWNER_ID = @SkinId AND VERSION = @SkinVersion";
                DatabaseCommand command = dbaccessor.GetSqlStringCommand(queryString);
                dbaccessor.AddInParameter(command, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinIdentity.Id));
                // The version is bound as a decimal so that it matches the numeric VERSION column
                // exactly, instead of going through a floating-point comparison in SQL.
                dbaccessor.AddInParameter(command, "@SkinVersion", DbType.Decimal, skinIdentity.Version);
                using (DatabaseReader dbReader = dbaccessor.ExecuteReader(command))
                {
                    while (dbReader.Read())
                    {
                        SkinVariable skinVariable = new SkinVariable();
                        skinVariable.VariableIdentity = new VariableIdentity();
                        skinVariable.VariableIdentity.OwnerId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        // Ids and display names are trimmed, since fixed-width character columns
                        // can return trailing spaces.
                        skinVariable.VariableIdentity.Id = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        skinVariable.VariableIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        skinVariable.VariableIdentity.DisplayName = Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        // The same VAR_TYPE value is cast into two enumerations:
                        // SimpleVariableType drives the branching below, and VariableType is
                        // passed to the value converter.
                        skinVariable.SimpleType = (SimpleVariableType)Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        VariableType variableType = (VariableType)(Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture));

                        // Only large-string, HTML and XML-document variables read the DYNAMIC
                        // column. Every other type is a normal variable whose Dynamic keeps the
                        // default of a new SkinVariable.
                        if (skinVariable.SimpleType == SimpleVariableType.LargeStringType || skinVariable.SimpleType == SimpleVariableType.HtmlVariable)
                        {
                            skinVariable.VariableType = VariableBaseType.StringVariable;
                            skinVariable.Dynamic = Convert.ToBoolean(Convert.ToInt16(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                        }
                        else if (skinVariable.SimpleType == SimpleVariableType.XmlDocument)
                        {
                            skinVariable.VariableType = VariableBaseType.XmlDocVariable;
                            skinVariable.Dynamic = Convert.ToBoolean(Convert.ToInt16(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            skinVariable.VariableType = VariableBaseType.NormalVariable;
                        }

                        // A NULL value falls through to the type-based default. A non-NULL value
                        // is either converted to JSON or normalised by the variable converter.
                        if (!dbReader.IsDBNull(5))
                        {
                            // XML schema values are converted to JSON only when JSON output is
                            // requested. In XML format they take the general conversion path like
                            // any other type.
                            if (skinVariable.SimpleType == SimpleVariableType.XmlSchemaDocument && dataFormat == DataFormat.Json)
                            {
                                string xmlSchema = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                                skinVariable.VariableValue = JsonConverter.ConvertToJson(xmlSchema);
                            }
                            else
                            {
                                skinVariable.VariableValue = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                                // The stored string is replaced by the converter's result for the
                                // VariableType, and the skin and variable names are passed along
                                // with the fixed option flags.
                                skinVariable.VariableValue = VariableConverter.ConvertVariableValue(skinVariable.VariableValue, variableType, skinIdentity.Name, skinVariable.VariableIdentity.Name,
                                        false, false, false, false, true, false, false);
                            }
                        }
                        else
                        {
                            // The default depends on the simple type, passed as a short, together
                            // with whatever value the new SkinVariable currently holds.
                            skinVariable.VariableValue = VariableConverter.GetDefaultValueForStringVariable((short)skinVariable.SimpleType, skinVariable.VariableValue);
                        }

                        // The display name is stored both on the identity and on the variable
                        // itself, and both copies come from the same trimmed column.
                        skinVariable.DisplayName = Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        variableCollection.Add(skinVariable);
                    }
                }
            }
            catch (DbException dbex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseQueryExecutionFailed, dbex);
            }

            return variableCollection;
        }

        /// <summary>
        /// Entry point for a full association lookup. It starts with an empty ignore list and
        /// passes true to the three-argument overload, which does the actual traversal.
        /// </summary>
        public ProcessAssociationCollection GetAllAssociatedProcesses(ProcessIdentity processIdentity)
        {
            ProcessIdentityCollection idsToIgnore = new ProcessIdentityCollection();
            return this.GetAllAssociatedProcesses(processIdentity, true, idsToIgnore);
        }

        /// <summary>
        /// Get the process' max version from database for specified process status.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="status"></param>
        /// <param name="getAssociatedProcess"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "this is required")]
        public double GetProcessMaxVersion(ProcessIdentity processIdentity, ProcessStatusType status, bool getAssociatedProcess = false)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // Stays 0 only if the aggregate query returns no row at all. A NULL maximum does not
            // return 0 but throws instead.
            double processVersion = 0;
            try
            {
                string queryProcessVersion = string.Empty;
                DatabaseAccessor dbaccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand command;
                // Saved_Or_Released means no status filter, so the maximum is taken across all
                // rows. Any other status is bound as its integer value and filters the rows.
                if (status == ProcessStatusType.Saved_Or_Released)
                {
                    queryProcessVersion = @"SELECT MAX(VERSION) FROM BUSINESS_PROCESS 
								WHERE PROCESS_ID = @ProcessID";
                    command = dbaccessor.GetSqlStringCommand(queryProcessVersion);
                    dbaccessor.AddInParameter(command, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                }
                else
                {
                    queryProcessVersion = @"SELECT MAX(VERSION) FROM BUSINESS_PROCESS 
								WHERE PROCESS_ID = @ProcessID AND STATUS = @Status";
                    command = dbaccessor.GetSqlStringCommand(queryProcessVersion);
                    dbaccessor.AddInParameter(command, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    dbaccessor.AddInParameter(command, "@Status", DbType.Int32, (int)status);
                }

                using (DatabaseReader dbReader = dbaccessor.ExecuteReader(command))
                {
                    // MAX over an empty set still yields one row whose value is NULL, so the
                    // not-found case shows up as a NULL in the IsDBNull check rather than as a
                    // missing row.
                    if (dbReader.Read())
                    {
                        if (!dbReader.IsDBNull(0))
                        {
                            processVersion = Convert.ToDouble(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // Both branches report a missing version. When getAssociatedProcess is
                            // true, the error names the process, which costs one more lookup
                            // through GetProcessNameUsingId.
                            if (!getAssociatedProcess)
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.ProcessVersionNotFound, null);
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.ProcessMaxVersionNotFound, null, this.GetProcessNameUsingId(processIdentity.Id));
                            }
                        }
                    }
                }
            }
            catch (DbException dbex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseQueryExecutionFailed, dbex);
            }

            return processVersion;
        }

        /// <summary>
        /// Reports whether a milestone, matched by its name, is referenced by a process or, for a
        /// template, by any of the template's associated processes. The first hit returns true.
        /// </summary>
        public bool IsMilestoneInUseAssocProcesses(ProcessIdentity processIdentity, ProcessType processType, MilestoneIdentity milestoneIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("milestoneIdentity", milestoneIdentity);

            bool isMilestoneInUse = false;
            ProcessIdentityCollection processIdentityList = new ProcessIdentityCollection();
            string queryMilestoneInUse = string.Empty;
            try
            {
                // Templates expand to their associated processes, while any other process type
                // checks only itself.
                if (processType == ProcessType.Template)
                {
                    processIdentityList = GetProcessesAssociatedMaps(processIdentity, false);
                }
                else
                {
                    processIdentityList.Add(processIdentity);
                }

                // One accessor serves every command in the loop. Each reader is disposed before
                // the next command runs.
                DatabaseAccessor dbaccessor = new DatabaseAccessor(MainDBConnectionString);
                foreach (ProcessIdentity id in processIdentityList)
                {
                    // A direct entry in the process's milestone list counts as a use.
                    queryMilestoneInUse = @"SELECT PROCESS_ID FROM BUSINESS_PROCESS_MILESTONES 
								WHERE MILESTONE=@Milestone AND PROCESS_ID=@ProcessID";
                    DatabaseCommand command = dbaccessor.GetSqlStringCommand(queryMilestoneInUse);
                    dbaccessor.AddInParameter(command, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(id.Id));
                    dbaccessor.AddInParameter(command, "@Milestone", DbType.String, milestoneIdentity.Name);
                    using (DatabaseReader dbReader = dbaccessor.ExecuteReader(command))
                    {
                        if (dbReader.Read())
                        {
                            isMilestoneInUse = true;
                            return isMilestoneInUse;
                        }
                    }

                    // Node-level references count only when their scope column is 1, for both the
                    // completed and the pending milestone.
                    queryMilestoneInUse = @"SELECT PROCESS_ID FROM BP_NODE WHERE PROCESS_ID = @ProcessID AND
								((MILESTONE_COMPLETED=@Milestone AND MILESTONE_COMPLETED_SCOPE=1)
								OR (MILESTONE_PENDING=@Milestone AND MILESTONE_PENDING_SCOPE=1))";
                    command = dbaccessor.GetSqlStringCommand(queryMilestoneInUse);
                    dbaccessor.AddInParameter(command, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(id.Id));
                    dbaccessor.AddInParameter(command, "@Milestone", DbType.String, milestoneIdentity.Name);
                    using (DatabaseReader dbReader = dbaccessor.ExecuteReader(command))
                    {
                        if (dbReader.Read())
                        {
                            isMilestoneInUse = true;
                            return isMilestoneInUse;
                        }
                    }
                }
            }
            catch (DbException dbex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseQueryExecutionFailed, dbex);
            }

            return isMilestoneInUse;
        }

        /// <summary>
        /// Gets the process Template highest version.
        /// </summary>
        /// <param name="processTemplate">The process Template.</param>
        /// <returns>The process version.</returns>
        public double GetProcessTemplateVersion(ProcessTemplate processTemplate)
        {
            // The null check reports the parameter under the name template, not processTemplate.
            ArgumentValidator.ValidateForNotNull("template", processTemplate);

            // -1 is returned when no released version exists, because the subquery then yields
            // NULL, the equality matches nothing and the loop never runs.
            double processVersion = -1;
            try
            {
                DatabaseAccessor dbaccessor = new DatabaseAccessor(MainDBConnectionString);
                // The Released status is written into the SQL as its numeric enum value. The outer
                // query then fetches the row or rows whose version equals the highest released
                // version.
                string queryGetProcessTemplateMaxVersion = @"SELECT VERSION, SUPPORTS_SKINNING FROM BUSINESS_PROCESS WHERE PROCESS_ID = @TemplateID AND
                            VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @TemplateID AND STATUS = " + (short)ProcessStatusType.Released + " )";

                DatabaseCommand command = dbaccessor.GetSqlStringCommand(queryGetProcessTemplateMaxVersion);
                dbaccessor.AddInParameter(command, "@TemplateID", DbType.Binary, BinaryConverter.ConvertStringToByte(processTemplate.Id));
                using (DatabaseReader dbReader = dbaccessor.ExecuteReader(command))
                {
                    while (dbReader.Read())
                    {
                        processVersion = Convert.ToDouble(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // A template that does not support skinning reports version 0 instead of
                        // its number. Examples: released versions 1.0 and 2.0 with skinning on
                        // give 2.0; the same versions with skinning off give 0.
                        if (Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture) == 0)
                            processVersion = 0;
                    }
                }
            }
            catch (DbException dbex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseQueryExecutionFailed, dbex);
            }

            return processVersion;
        }
    }
    #endregion
}
