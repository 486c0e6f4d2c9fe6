/*
 * Applies one-off schema and data changes during an upgrade. Nearly every method builds a SQL
 * statement, binds its values as parameters, runs it through a new DatabaseAccessor, and rethrows
 * a DbException as a system exception with ErrorCode.DALCommandExecutionFailure. Most methods
 * write to the main database through MainDBConnectionString. The finished-job methods and the
 * archive branch of UpdateJobHistory use ArchiveDBConnectionString, and
 * UpdateCEBPMSettingsOnUpgrade uses a tenant connection string passed in by the caller. Model
 * objects are first turned into binary ids and XML strings, and rows are usually matched on id
 * plus version. The methods keep nothing between calls apart from the inherited connection
 * strings.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;
    using System.Xml;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Localization;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Tenants;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Rules;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using DalsaTix.Integration.Common;
    using DalsaTix.Integration.Common.Xml;
    using System.Xml.Linq;
    using System.Xml.XPath;
    using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
    using SpaPackage = DalsaTix.Core.Model.SpaPackages.SpaPackage;
    
    
    public partial class UpgradeCommonRepository : BaseRepository, IUpgradeRepository
    {
        /// <summary>
        /// Drops the theme legacy columns.
        /// </summary>
        public void DropThemeLegacyColumns()
        {
            // One batch drops every legacy default-style column of THEME and then makes STYLE_DATA
            // a non-null XML column. The final ALTER fails if any THEME row still holds a null
            // STYLE_DATA. Running the batch a second time fails at the first DROP, because that
            // column no longer exists.
            string sqlCommand = @" 
                            ALTER TABLE THEME DROP COLUMN DEFAULT_BACK_COLOUR;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_FONT;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_FONT_SIZE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_FONT_STRIKE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_FONT_ULINE;       
                            ALTER TABLE THEME DROP COLUMN DEFAULT_FONT_BOLD;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_FONT_ITALICS;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_FORE_COLOUR;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_BUTTON_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_CALENDAR_STYLE;                            
                            ALTER TABLE THEME DROP COLUMN DEFAULT_CHECKBOX_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_DROPDOWN_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_HRULE_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_HYPERLINK_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_LABEL_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_PANEL_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_RADIOBUTTON_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_TAB_DEFAULT_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_TAB_HOVER_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_TAB_SELECTED_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_TBL_ALT_ROW_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_TBL_FRAME_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_TBL_HEADER_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_TBL_ROW_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_TBL_SELECTED_ROW_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_TEXTBOX_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_MENU_DEFAULT_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_MENU_HOVER_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_HEADER_TOOLBAR_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_FOOTER_TOOLBAR_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_CONTENT_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_HEADER_OR_FOOTER_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_LIST_ROW_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_LIST_ALTERNATE_ROW_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_LIST_SELECTED_ROW_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_IMG_BUTTON_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_CALENDAR_BUTTON_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_TBL_BUTTON_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_PICKER_BUTTON_STYLE;
                            ALTER TABLE THEME DROP COLUMN DEFAULT_CELL_HEADER_STYLE;
                            ALTER TABLE THEME ALTER COLUMN STYLE_DATA XML NOT NULL;";
            
            try
            {
                var dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);
                DatabaseCommand command = dba.GetSqlStringCommand(sqlCommand);
                // 0 is the ADO.NET convention for no command time limit. Most methods below set it
                // the same way before executing.
                command.CommandTimeout = 0;
                dba.ExecuteNonQuery(command);
            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped here. Any other exception reaches the caller
                // unchanged, and the same holds for most methods in this class.
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DALCommandExecutionFailure, dbException);
            }
        }

        /// <summary>
        /// Updates the package data.
        /// </summary>
        /// <param name="package"> The package. </param>
        public void UpdatePackageData(SpaPackage package)
        {
            // A null package is rejected before any connection is made.
            ArgumentValidator.ValidateForNotNull("package", package);
            try
            {
                var dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);
                // The row is matched on both package id and version, so only that exact version's
                // PACKAGE_DATA is replaced.
                const string SqlCommand = @"UPDATE SPA_PACKAGE SET PACKAGE_DATA = @PackageData WHERE PACKAGE_ID = @PackageId
							AND VERSION = @Version";
                DatabaseCommand command = dba.GetSqlStringCommand(SqlCommand);
                // Ids are strings in the model but binary in the tables, so the string id is
                // converted to bytes before binding. Every id parameter in this class goes through
                // the same conversion.
                dba.AddInParameter(command, "@PackageId", DbType.Binary,
                                     BinaryConverter.ConvertStringToByte(package.SpaPackageIdentity.Id));
                dba.AddInParameter(command, "@Version", DbType.Decimal, package.SpaPackageIdentity.Version);
                // The package's Data object is serialized to an XML string and bound as plain
                // text.
                dba.AddInParameter(command, "@PackageData", DbType.String, XmlConverter.ConvertToXml(package.Data));
                // This is the only method in the class that checks the affected-row count. A count
                // of 0 means no row has this id and version; that case is logged as a diagnostic
                // and nothing is thrown.
                if (dba.ExecuteNonQuery(command) == 0)
                {
                    Logger.LogMessage(
                        "Update package failed. - " + package.SpaPackageIdentity.Name + " ",
                        LogCategory.Diagnostic);
                }

            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DALCommandExecutionFailure, dbException);
            }
        }

        /// <summary>
        /// Updates the data of the form.
        /// </summary>
        /// <param name="form">The Form.</param>
        public void UpdateFormData(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            try
            {
                // Replaces FORM_DATA only for the row whose id and version both match. No row
                // changes if that version does not exist, and no error is raised.
                string sqlCommand = @"UPDATE FORM 
                                SET FORM_DATA = @FormData  
                                WHERE ID = @FormId AND VERSION = @Version";

                var dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);
                DatabaseCommand command = dba.GetSqlStringCommand(sqlCommand);
                command.CommandTimeout = 0;
                dba.AddInParameter(command, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(form.FormIdentity.Id));
                dba.AddInParameter(command, "@Version", DbType.Decimal, form.FormIdentity.Version);
                // The whole Form object is serialized by FormFactory, unlike
                // UpdateFormTemplateData, which serializes only a nested part.
                dba.AddInParameter(command, "@FormData", DbType.String, FormFactory.ConvertFormToXml(form));
                dba.ExecuteNonQuery(command);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DALCommandExecutionFailure, dbException);
            }
        }


        /// <summary>
        /// Updates the settings of the CEBPM where there any property has been changed.
        /// </summary>
        /// <param name="cebpmSettings"></param>
        public void UpdateCEBPMSettings(string cebpmSettings)
        {
            string sqlCommand = string.Empty;
            try
            {

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);
                DatabaseCommand databaseCommand = null;

				// There is no WHERE clause, so every row of SERVER_DATA receives the same settings
				// string. The caller therefore has to pass the complete settings document, not a
				// fragment.
				sqlCommand = "UPDATE SERVER_DATA SET CEBPM_SETTINGS = @settings";
                databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseCommand.CommandTimeout = 0;
                databaseAccessor.AddInParameter(databaseCommand, "@settings", DbType.String, cebpmSettings);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
			}
            catch (Exception e)
            {
                // Unlike most methods here, this catch wraps any exception, including one raised
                // while the accessor or command is being built.
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DALCommandExecutionFailure, e);
            }
        }

        /// <summary>
        /// Updates the data of the form template.
        /// </summary>
        /// <param name="formTemplate">The Form template.</param>
        public void UpdateFormTemplateData(FormTemplate formTemplate)
        {
            ArgumentValidator.ValidateForNotNull("formTemplate", formTemplate);
            try
            {
                // Same shape as UpdateFormData, but against FORM_TEMPLATE, matched on the template
                // identity's id and version.
                string sqlCommand = @"UPDATE FORM_TEMPLATE 
                                SET FORM_DATA = @FormData  
                                WHERE ID = @FormId AND VERSION = @Version";

                var dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);
                DatabaseCommand command = dba.GetSqlStringCommand(sqlCommand);
                command.CommandTimeout = 0;
                dba.AddInParameter(command, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(formTemplate.Identity.Id));
                dba.AddInParameter(command, "@Version", DbType.Decimal, formTemplate.Identity.Version);
                // Only the template's FormData is serialized, using the same FormFactory call as
                // UpdateFormData. FORM and FORM_TEMPLATE therefore receive FORM_DATA produced the
                // same way.
                dba.AddInParameter(command, "@FormData", DbType.String, FormFactory.ConvertFormToXml(formTemplate.FormData));
                dba.ExecuteNonQuery(command);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DALCommandExecutionFailure, dbException);
            }
        }

        /// <summary>
        /// Updates the Value for any boolean fields in finished job metaData.
        /// </summary>
        /// <param name="workQueueDefinition">The Work queue definition</param>
        public void UpdateFinishedJobMetadata(WorkQueueDefinition workQueueDefinition)
        {
            // The statement below is assembled from the definition's fields, so a null definition
            // is rejected before any text is built.
            ArgumentValidator.ValidateForNotNull("workQueueDefinition", workQueueDefinition);

            // The SET clause grows by one CASE expression per field of the definition. Every field
            // is included, whether or not it holds booleans.
            var sqlcommand = "UPDATE FINISHED_JOB_META_DATA SET ";
            string whereInClause = string.Empty;
            foreach (WorkQueueDefinitionField wqField in workQueueDefinition.Fields)
            {
                // The column name comes from the field's position, formatted with the invariant
                // culture so the digits do not depend on the current culture. Position 3, for
                // example, gives FIELD3VALUE.
                string variableField = "FIELD" + Convert.ToString(wqField.Position, CultureInfo.InvariantCulture) + "VALUE";
                // Each field's column is mapped so that 'false'/'False' becomes '0' and
                // 'True'/'true' becomes '1'. Any other value is written back unchanged through the
                // ELSE branch.
                sqlcommand += variableField + "  = " + "CASE WHEN " + variableField + " IN ('false','False') THEN '0'";
                sqlcommand += " WHEN " + variableField + " IN ('True','true') THEN '1' ELSE " + variableField;
                // A comma is needed between CASE expressions but not after the last one; the last
                // field is found by comparing against Fields.Last(). With fields at positions 1
                // and 3, the text reads "FIELD1VALUE = CASE … END, FIELD3VALUE = CASE … END ".
                if (workQueueDefinition.Fields.Last() == wqField)
                {
                    sqlcommand += " END ";
                }
                else
                {
                    sqlcommand += " END, ";
                }

                //these values are defined by default
                whereInClause += " AND " + variableField + " IN ('False','false','True','true')";
            }
            
            // The WHERE clause limits the update to rows of this definition whose fields all hold
            // one of the four boolean strings, since each field adds an AND condition. A row where
            // even one field holds something else is left entirely untouched.
            sqlcommand += " WHERE DEFINITION_NAME = @DefinitionName" + whereInClause;

            try
            {
                // The finished-job metadata lives in the archive database, not the main one.
                var databaseAccessor = new DatabaseAccessor(
                    ArchiveDBConnectionString, DatabaseType.Current);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlcommand);

                databaseCommand.CommandTimeout = 0;
                // Only the definition name is bound as a parameter. The column names are built
                // from integer positions, not from free text.
                databaseAccessor.AddInParameter(
                        databaseCommand, "@DefinitionName", DbType.String, workQueueDefinition.Name);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DALCommandExecutionFailure, dbException);
            }
        }

        /// <summary>
        /// Updates Boolean values in FinishedJobData.
        /// </summary>
        public void UpdateFinishedJobData()
        {
            //update the variables in the finished_job_variable, first replace the FALSE to 0.
            string sqlCommand = "UPDATE FINISHED_JOB_VARIABLE SET VAR_VALUE = 0 WHERE VAR_TYPE IN (11)" +
                " AND VAR_VALUE IN ('false', 'False')";
            // One accessor on the archive database serves all three statements that follow.
            var databaseAccessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.Current);
            try
            {
                // The false-to-0 and true-to-1 updates touch disjoint sets of rows, so their order
                // does not change the outcome. Only rows with VAR_TYPE 11 are affected.
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseCommand.CommandTimeout = 0;
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbException)
            {
                // A failure here ends the method, so the true-to-1 and history statements are not
                // attempted. This method does not undo anything that already ran.
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DALCommandExecutionFailure, dbException);
            }

            //and now set the TRUE value to 1.
            sqlCommand = " UPDATE FINISHED_JOB_VARIABLE SET VAR_VALUE = 1 WHERE VAR_TYPE in (11)" +
                " AND VAR_VALUE in ('true','True')";
            try
            {
                // Sets VAR_VALUE to 1 for type-11 variables still holding 'true' or 'True'. Other
                // casings, and values already converted, do not match the IN list.
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseCommand.CommandTimeout = 0;
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DALCommandExecutionFailure, dbException);
            }
            
            //and finally do the same for the finished_job_var_history table.
                sqlCommand = @" UPDATE FINISHED_JOB_VARIABLE_HISTORY
                        SET VAR_VALUE_AFTER = CASE
	                        WHEN VAR_VALUE_AFTER IN ('False','false') THEN '0'
	                        WHEN VAR_VALUE_AFTER IN ('True','true') THEN '1'
	                        ELSE VAR_VALUE_AFTER
	                        END,
                            VAR_VALUE_BEFORE = CASE
	                        WHEN VAR_VALUE_BEFORE IN ('False','false') THEN '0'
	                        WHEN VAR_VALUE_BEFORE IN ('True','true') THEN '1'
	                        ELSE VAR_VALUE_BEFORE
	                        END
                        WHERE VAR_TYPE IN (11) AND (VAR_VALUE_AFTER IN ('False','false','True','true') OR VAR_VALUE_BEFORE IN ('False','false','True','true'))";
                // Converts the before and after columns of the history in a single pass. A row
                // qualifies if either side holds a boolean string, and the ELSE branches keep the
                // other side as it is. For example, before 'True' and after 'x' become '1' and
                // 'x'.
                try
                {
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                    databaseCommand.CommandTimeout = 0;
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
                catch (DbException dbException)
                {
                    throw ExceptionHandler.CreateSystemException(
                        ErrorCode.DALCommandExecutionFailure, dbException);
                }
        }

        /// <summary>
        /// Updates the jobhistory in suitable table.
        /// </summary>
        /// <param name="jobHistory">The jobhistory.</param>
        /// <param name="updateArchiveDB">if set to <c>true</c> [update finished job details].</param>
        public void UpdateJobHistory(JobHistory jobHistory, bool updateArchiveDB)
        {
            ArgumentValidator.ValidateForNotNull("jobHistory", jobHistory);
            // NodeType is derived in two steps, from live activity type to activity type and then
            // to node type. It is written onto the caller's JobHistory object, which keeps the new
            // value after the call, and is later bound as DESIGN_TIME_TYPE.
            jobHistory.NodeType = (short)Enums.GetNodeTypeFromActivityType(Enums.GetActivityTypeFromLiveActivityType(jobHistory.ActivityType));

            DatabaseAccessor dbAccessor = null;
            DatabaseCommand command = null;
            // By default this targets JOB_HISTORY in the main database. A history row is
            // identified by job, node, embedded process count, and the set time stored as a
            // DateTime plus a separate millisecond value.
            string sqlCommand = @"UPDATE JOB_HISTORY
                          SET DESIGN_TIME_TYPE = @DesignTimeType WHERE JOB_ID = @JobId AND NODE_ID = @NodeId AND EMBEDDED_PROCESS_COUNT = @EmbeddedProcessCount AND SET_TIME = @Settime AND SET_TIME_MILLISECS = @Settimemillisecs";
            // When updateArchiveDB is true, both the connection and the table change, to
            // FINISHED_JOB_HISTORY in the archive database. The column and parameter names stay
            // the same.
            if (updateArchiveDB)
            {
                dbAccessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.Current);
                sqlCommand = @"UPDATE FINISHED_JOB_HISTORY
                          SET DESIGN_TIME_TYPE = @DesignTimeType WHERE JOB_ID = @JobId AND NODE_ID = @NodeId AND EMBEDDED_PROCESS_COUNT = @EmbeddedProcessCount AND SET_TIME = @Settime AND SET_TIME_MILLISECS = @Settimemillisecs";
            }
            else
            {
                dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);
            }
            command = dbAccessor.GetSqlStringCommand(sqlCommand);
            command.CommandTimeout = 0;
            try
            {
                dbAccessor.AddInParameter(command, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.JobId));
                dbAccessor.AddInParameter(command, "@NodeId", DbType.Int16, jobHistory.NodeId);
                dbAccessor.AddInParameter(command, "@EmbeddedProcessCount", DbType.Int16, jobHistory.EmbeddedProcessCount);
                // The DateTime and the millisecond count must both equal the stored pair for the
                // row to be found. If either differs, nothing is updated and no error is raised.
                dbAccessor.AddInParameter(command, "@Settime", DbType.DateTime, jobHistory.SetTime);
                dbAccessor.AddInParameter(command, "@Settimemillisecs", DbType.Int16, jobHistory.SetTimeInMilliseconds);
                // NodeType is a short on the model but is bound as Int32 for DESIGN_TIME_TYPE.
                dbAccessor.AddInParameter(command, "@DesignTimeType", DbType.Int32, jobHistory.NodeType);
                dbAccessor.ExecuteNonQuery(command);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DALCommandExecutionFailure, dbException);
            }
        }

        /// <summary>
        /// Updates the localization.
        /// </summary>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="version">The version.</param>
        /// <param name="language">The language.</param>
        /// <param name="localizedStringCollection">The localized string collection.</param>
        public void UpdateLocalizationData(
            string ownerId, double version, string language, LocalisedStringCollection localizedStringCollection)
        {
            // ownerId and language must be non-empty strings. The version argument is not checked.
            ArgumentValidator.ValidateForNotNull("localisedStringCollection", localizedStringCollection);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("language", language);
            try
            {
                // The collection is turned into ResX XML inside the try block. However, only
                // DbException is wrapped, so a failure during generation reaches the caller
                // unchanged.
                string localizedStrings = ResXDataGenerator.GenerateFormResXData(localizedStringCollection);

                // A localisation row is keyed on owner, version and language, so each call
                // replaces the strings for exactly one language of one owner version.
                const string SqlCommand = @"UPDATE UI_LOCALISATION SET LOCALISED_STRINGS = @LocalisedStrings
                        WHERE OWNER_ID = @OwnerId AND VERSION = @Version AND LANGUAGE = @Language";

                var dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                DatabaseCommand command = dba.GetSqlStringCommand(SqlCommand);
                command.CommandTimeout = 0;
                dba.AddInParameter(command, "@Version", DbType.Decimal, version);
                // The ResX text is bound as DbType.Xml, whereas form and package data in this
                // class are bound as String.
                dba.AddInParameter(command, "@LocalisedStrings", DbType.Xml, localizedStrings);
                dba.AddInParameter(command, "@Language", DbType.String, language);
                // The owner id goes through the same string-to-binary conversion as every other id
                // here.
                dba.AddInParameter(command, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));
                dba.ExecuteNonQuery(command);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DALCommandExecutionFailure, dbException);
            }
        }

        /// <summary>
        /// Updates the rule text of the specified rule type.
        /// </summary>
        /// <param name="ruleMetaData">The rule text.</param>
        public void UpdateRule(RuleMetaData ruleMetaData)
        {
            ArgumentValidator.ValidateForNotNull("ruleMetaData", ruleMetaData);
            string sqlCommand = string.Empty;
            // Each rule type maps to the table and column that hold its text. All statements use
            // @RuleText, @ProcessId and @Version; most add @NodeId, BranchingRule adds
            // @DestNodeId, and the two script-code cases also set METHOD_NAME from @MethodName.
            switch (ruleMetaData.RuleType)
            {
                case RuleEditorType.DecisionRules:
                    sqlCommand = @"UPDATE DECISION SET DECISION_TEXT = @RuleText
                        WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";
                    break;
                case RuleEditorType.PreConditionRule:
                    sqlCommand = @"UPDATE ACTIVITY SET PRECONDITION_TEXT = @RuleText
                        WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";
                    break;
                case RuleEditorType.ExitConditionRule:
                    sqlCommand = @"UPDATE ACTIVITY_INFO SET EXIT_CONDITION = @RuleText
                        WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";
                    break;
                case RuleEditorType.BranchingRule:
                    // Branching rules are stored per edge, so the destination node is part of the
                    // key as well as the source node.
                    sqlCommand = @"UPDATE NODE_BRANCHING_RULES SET CONDITION_TEXT = @RuleText
                        WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId
                        AND DEST_NODE_ID = @DestNodeId";
                    break;
                case RuleEditorType.ProcessSkinRule:
                    // For process skins, the @ProcessId parameter is compared against SKIN_ID, and
                    // no node id is involved.
                    sqlCommand = @"UPDATE PROCESS_SKIN SET RULE_DATA = @RuleText
                        WHERE SKIN_ID = @ProcessId AND VERSION = @Version";
                    break;
                case RuleEditorType.ProcessScoreRules:
                    // The score rule belongs to the whole process version, so no node id appears
                    // in the key.
                    sqlCommand = @"UPDATE BUSINESS_PROCESS SET SCORE_RULE = @RuleText
                        WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";
                    break;
                // These three rule types share one statement and all write PARAMS_MAPPING_XML of
                // DOTNET_ACTIVITY_DETAIL.
                case RuleEditorType.DotNetActivity:
                case RuleEditorType.ScriptTaskActivity:
                case RuleEditorType.ScriptTaskInitialScript:
                    sqlCommand = @"UPDATE DOTNET_ACTIVITY_DETAIL SET PARAMS_MAPPING_XML = @RuleText
                        WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";
                    break;
                case RuleEditorType.WebServiceActivity:
                    sqlCommand = @"UPDATE ACTIVITY SET SETTINGS_XML = @RuleText
                        WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";
                    break;
                // Like the plain script-task cases, but METHOD_NAME is updated in the same
                // statement.
                case RuleEditorType.ScriptTaskActivityCode:
                    sqlCommand = @"UPDATE DOTNET_ACTIVITY_DETAIL SET PARAMS_MAPPING_XML=@RuleText, METHOD_NAME=@MethodName
                        WHERE PROCESS_ID=@ProcessId AND VERSION=@Version AND NODE_ID = @NodeId";
                    break;
                case RuleEditorType.ScriptTaskInitialScriptCode:
                    sqlCommand = @"UPDATE DOTNET_ACTIVITY_DETAIL SET PARAMS_MAPPING_XML = @RuleText, METHOD_NAME=@MethodName
                        WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";
                    break;

            }

            // The two-argument overload takes care of parameter binding and execution. Any rule
            // type not listed above reaches it with sqlCommand still empty.
            UpdateRule(ruleMetaData, sqlCommand);
        }

        /// <summary>
        /// Converts to XML columns.
        /// </summary>
        public void ConvertToXmlColumns()
        {
            try
            {
                // Each call converts one rule-text column to XML with the given nullability. These
                // four are the columns UpdateRule writes for decision, exit-condition, branching
                // and precondition rules. A failure stops the remaining conversions, and the
                // earlier ones stay as they are.
                ConvertColumnTypeToXML("DECISION", "DECISION_TEXT", "NOT NULL");
                ConvertColumnTypeToXML("ACTIVITY_INFO", "EXIT_CONDITION", "NULL");
                ConvertColumnTypeToXML("NODE_BRANCHING_RULES", "CONDITION_TEXT", "NOT NULL");
                ConvertColumnTypeToXML("ACTIVITY", "PRECONDITION_TEXT", "NULL");
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DALCommandExecutionFailure, dbException);
            }
        }

        /// <summary>
        /// Updates the document type.
        /// </summary>
        /// <param name="documentType">The document type.</param>
        public void UpdateDocumentType(DocumentType documentType)
        {
            ArgumentValidator.ValidateForNotNull("documentType", documentType);
            // The document type row is matched on id and version, as with forms and packages.
            string sqlCommand = @"UPDATE CAPTURE_DOCUMENT_TYPE SET DATA_XML = @DataXML WHERE ID = @Id AND VERSION = @Version";
            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);
                DatabaseCommand sqlStringCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(sqlStringCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(documentType.Identity.Id));
                // Version is bound as Double here, while the form and package methods bind it as
                // Decimal.
                dbAccessor.AddInParameter(sqlStringCommand, "@Version", DbType.Double, documentType.Identity.Version);
                // The entire DocumentType object is serialized into DATA_XML, not a single
                // property of it.
                dbAccessor.AddInParameter(sqlStringCommand, "@DataXML", DbType.String, XmlConverter.ConvertToXml(documentType));
                dbAccessor.ExecuteNonQuery(sqlStringCommand);

            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DALCommandExecutionFailure, dbException);
            }
        }

        /// <summary>
        /// Removes the legacy blob storage and data layer settings from the CEBPM_Settings column
        /// </summary>
        /// <param name="connectionString">connectionstring to tenant</param>
        /// <param name="schema">name of Schema</param>
        public void UpdateCEBPMSettingsOnUpgrade(string connectionString, string schema)
        {
            try
            {
                // The current settings come from the tenant repository's capture settings for the
                // given connection string. They are parsed into an XmlDocument and edited in
                // memory before being written back.
                XmlDocument settingsXml = XmlHelper.GetXmlDocument(RepositoryFactory.CreateTenantRepository().GetCaptureSettings(connectionString));

                #region Update dataLayerCache

                XmlNode dataLayerConfigurationNode = settingsXml.SelectSingleNode("//CEBPM_Settings/Common_Settings/DataLayerConfiguration");

                // The presence of a BlobStorage child under DataLayerConfiguration decides
                // everything. If it exists, the method changes and writes nothing. If it is
                // missing, the legacy nodes and attributes below are removed and the document is
                // saved.
                if (dataLayerConfigurationNode.SelectSingleNode("BlobStorage") == null)
                {

                    #region Update Thin Client Server Settings

                    // Every removal is guarded by a null check, so settings that are already
                    // partly cleaned are handled without error.
                    XmlNode thinClientDataLayerHibernateSettingsNode = settingsXml.SelectSingleNode("//CEBPM_Settings/ThinClientServer_Settings/ThinClientDataLayerHibernateSettings");

                    if (thinClientDataLayerHibernateSettingsNode != null)
                    {
                        settingsXml.SelectSingleNode("//CEBPM_Settings/ThinClientServer_Settings").RemoveChild(thinClientDataLayerHibernateSettingsNode);
                    }

                    XmlNode thinClientAppFabricSettingsNode = settingsXml.SelectSingleNode("//CEBPM_Settings/ThinClientServer_Settings/ThinClientAppFabricSettings");

                    if (thinClientAppFabricSettingsNode != null)
                    {
                        settingsXml.SelectSingleNode("//CEBPM_Settings/ThinClientServer_Settings").RemoveChild(thinClientAppFabricSettingsNode);
                    }

                    XmlNode cpuServerDataLayerHibernateSettingsNode = settingsXml.SelectSingleNode("//CEBPM_Settings/CPUServer_Settings/CPUServerDataLayerHibernateSettings");

                    if (cpuServerDataLayerHibernateSettingsNode != null)
                    {
                        settingsXml.SelectSingleNode("//CEBPM_Settings/CPUServer_Settings").RemoveChild(cpuServerDataLayerHibernateSettingsNode);
                    }

                    // Removes the legacy blob-storage account and container attributes from
                    // DataLayerConfiguration when they are present.
                    XmlAttribute accountNameNode = dataLayerConfigurationNode.Attributes["RepositoryBlobStorageAccountConnectionString"];
                    if (accountNameNode != null)
                    {
                        dataLayerConfigurationNode.Attributes.Remove(accountNameNode);
                    }

                    XmlAttribute containerNameNode = dataLayerConfigurationNode.Attributes["RepositoryBlobStorageContainerName"];
                    if (containerNameNode != null)
                    {
                        dataLayerConfigurationNode.Attributes.Remove(containerNameNode);
                    }

                    // The blob-storage encryption key attribute is removed only for on-premise
                    // multitenant deployments. In all other deployments it stays in the settings.
                    if (ApplicationSettings.IsOnPremiseMultitenantDeployment)
                    {
                        XmlAttribute encryptionKey = dataLayerConfigurationNode.Attributes["RepositoryBlobStorageEncryptionKey"];
                        if (encryptionKey != null)
                        {
                            dataLayerConfigurationNode.Attributes.Remove(encryptionKey);
                        }
                    }

                    DatabaseAccessor dbAccessor = new DatabaseAccessor(connectionString, DatabaseType.Current);

                    // Identifiers cannot be bound as parameters, so the schema is wrapped in
                    // brackets with any ']' doubled. For example, tenant1 becomes [tenant1] and
                    // a]b becomes [a]]b].
                    string quotedSchema = "[" + (schema ?? string.Empty).Replace("]", "]]") + "]";
                    // There is no WHERE clause, so every SERVER_DATA row in that schema receives
                    // the edited settings.
                    string sqlCommand = "UPDATE " + quotedSchema + ".SERVER_DATA SET CEBPM_SETTINGS = @cebpmSettings";
                    DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);

                    // OuterXml serializes the whole edited document, and it is bound as Xml.
                    dbAccessor.AddInParameter(dbCommand, "@cebpmSettings", DbType.Xml, settingsXml.OuterXml);
                    dbAccessor.ExecuteNonQuery(dbCommand);

                    #endregion


                    #endregion Update dataLayerCache
                }
            }
            catch (DbException e)
            {
                // Only database failures are wrapped here. Errors from reading or parsing the
                // settings pass through unchanged.
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DALCommandExecutionFailure, e);
            }
        }

        /// <summary>
        /// Deletes the form-level parameter references of a single form version. References of
        /// other types, and those of other versions of the same form, stay in place.
        /// </summary>
        public void DeleteFormReferencesForGlobalVariables(FormIdentity formIdentity)
        {
            ArgumentValidator.ValidateForNotNull("FormIdentity", formIdentity);
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);
                const string SqlCommand = @"DELETE FROM FORM_REFERENCE WHERE FORM_ID = @FormId AND REF_TYPE = @ReferenceType AND VERSION = @Version";
                DatabaseCommand sqlStringCommand = dbAccessor.GetSqlStringCommand(SqlCommand);
                dbAccessor.AddInParameter(sqlStringCommand, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
                // Version is bound as Double, matching UpdateDocumentType rather than the Decimal
                // used by UpdateFormData.
                dbAccessor.AddInParameter(sqlStringCommand, "@Version", DbType.Double, formIdentity.Version);
                // FormLevelParameters is bound as an Int16 parameter, which restricts the delete
                // to that single reference type.
                dbAccessor.AddInParameter(sqlStringCommand, "@ReferenceType", DbType.Int16, FormReferenceType.FormLevelParameters);
                dbAccessor.ExecuteNonQuery(sqlStringCommand);

            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DALCommandExecutionFailure, dbException);
            }
        }
    }
}
