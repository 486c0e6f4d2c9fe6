/*
 * Holds upgrade and data-repair steps for the main SQL Server database, each a public method that
 * opens its own DatabaseAccessor on MainDBConnectionString and can be run on its own. Several
 * follow one pattern: read every matching row into an in-memory collection, let the reader close,
 * change each object with an ImportExportHelper call or a direct assignment, then serialize it
 * back to XML and write it with a parameterized UPDATE keyed by id and version. Some steps also
 * grant resource access tokens through a security repository from RepositoryFactory. DbException
 * raised inside the try blocks is rewrapped as a system exception with DatabaseFailurePoint. No
 * transaction is opened, so a failure part-way leaves earlier rows already changed.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class UpgradeCommonRepository : BaseRepository, IUpgradeRepository
    {
        /// <summary>
        /// Updates null Activity_Rule_Input table for AU3004FP1
        /// </summary>
        public void UpdateRuleInputData()
        {
            // Only DbException is translated here; any other exception from the accessor leaves
            // the method unchanged.
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The INSERT has no column list, so the SELECT's six values must match
                // ACTIVITY_RULE_INPUT's column order. CROSS APPLY over nodes() yields one row per
                // Id element under /Rule/RuleInputs/RuleInput. For example, an activity whose
                // PRECONDITION_TEXT holds three such Id elements produces three rows, each with
                // that activity's PROCESS_ID, VERSION and NODE_ID, the constant 1, the Id text
                // cast to nvarchar(400) and NULL. Activities with NULL PRECONDITION_TEXT add no
                // rows.
                string commandText = @"INSERT INTO ACTIVITY_RULE_INPUT
                               SELECT ACTIVITY.PROCESS_ID, ACTIVITY.VERSION, ACTIVITY.NODE_ID, 1, RULEXML.value('.', 'nvarchar(400)'), NULL
                               FROM ACTIVITY CROSS APPLY PRECONDITION_TEXT.nodes('/Rule/RuleInputs/RuleInput/Id') AS RULETEXT(RULEXML) 
                               WHERE PRECONDITION_TEXT IS NOT NULL";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailurePoint, ex);
            }
        }

        /// <summary>
        /// Updates the folder/document variable type for 7.0 upgrade
        /// </summary>
        public void UpdateRuleVariableTypeForUpgrade()
        {
            // Starts empty and is filled through the ref argument of the next call, so after that
            // call it holds the variables of every returned process.
            VariableSummaryCollection variableSummaryCollection = new VariableSummaryCollection();

            // Processes and variables are loaded together once, so the loop below can filter in
            // memory rather than query per process.
            ProcessIdentityCollection processList =
                GetProcessesWithDocOrFolderVariables(ref variableSummaryCollection);

            // Traverse the list for all 'Document' / 'Folder' variable processes
            if (processList.Count > 0)
            {
                // Both system-field collections are built once before the loop and reused for
                // every process and every table.
                FieldSummaryCollection folderSystemFieldSummaryCol = new FieldSummaryCollection();
                CaptureConfigurationConstants.GetFolderTypeSystemFieldSummaryCollection(
                    folderSystemFieldSummaryCol);

                FieldSummaryCollection documentSystemFieldSummaryCol = new FieldSummaryCollection();
                CaptureConfigurationConstants.GetDocumentTypeSystemFieldSummaryCollection(
                    documentSystemFieldSummaryCol);

                foreach (ProcessIdentity process in processList)
                {
                    // Matching needs both owner id and version. A variable with the process's Id
                    // but Version 2 is excluded when the process is at Version 3, so each process
                    // version sees only its own variables.
                    List<VariableSummary> processVariables = variableSummaryCollection.Where(
                        var => var.Identity.OwnerId == process.Id &&
                        var.Identity.Version == process.Version).ToList();

                    // Decision
                    GetAndUpdateVariableType(
                        folderSystemFieldSummaryCol,
                        documentSystemFieldSummaryCol,
                        process,
                        "DECISION",
                        "DECISION_TEXT",
                        "PROCESS_ID",
                        processVariables,
                        false,
                        false);

                    // Process Skins
                    GetAndUpdateVariableType(
                        folderSystemFieldSummaryCol,
                        documentSystemFieldSummaryCol,
                        process,
                        "PROCESS_SKIN",
                        "RULE_DATA",
                        "TEMPLATE_PROCESS_ID",
                        processVariables,
                        true,
                        false);

                    // Node Dependency
                    GetAndUpdateVariableType(
                        folderSystemFieldSummaryCol,
                        documentSystemFieldSummaryCol,
                        process,
                        "NODE_BRANCHING_RULES",
                        "CONDITION_TEXT",
                        "PROCESS_ID",
                        processVariables,
                        false,
                        true);

                    // Activity Info
                    GetAndUpdateVariableType(
                        folderSystemFieldSummaryCol,
                        documentSystemFieldSummaryCol,
                        process,
                        "ACTIVITY_INFO",
                        "EXIT_CONDITION",
                        "PROCESS_ID",
                        processVariables,
                        false,
                        false);
                }
            }
        }

        /// <summary>
        /// Reset the VariableDisplayProperties LabelText with the new DisplayName format, 
        /// in case it was changed due to a bug in BPE 9.2/10.0
        /// </summary>
        public void UpdateBusinessProcessVariableDisplayProperties()
        {
            try
            {
                // The settings are read through a repository from the factory, not through this
                // instance.
                IUpgradeRepository upgradeRepository = RepositoryFactory.CreateUpgradeRepository();

                ProcessRuntimeSettingsCollection runtimeSettingsCollection = upgradeRepository.GetRuntimeSettingsCollection();

                foreach (ProcessRuntimeSettings runtimeSettings in runtimeSettingsCollection)
                {
                    // Every label is overwritten with its variable's DisplayName, whatever it held
                    // before. A label that no longer matches the display name is reset to match.
                    foreach (VariableDisplayProperties displayProperties in runtimeSettings.RuntimeSettings.VariableDisplayPropertiesCollection)
                    {
                        displayProperties.LabelText = displayProperties.VariableIdentity.DisplayName;
                    }

                    // A process with no display properties is skipped, so it gets no write and no
                    // row-count check.
                    if (runtimeSettings.RuntimeSettings.VariableDisplayPropertiesCollection.Count > 0)
                    {
                        string processSqlText =
                            "UPDATE BUSINESS_PROCESS" +
                            " SET SETTINGS_XML = @RuntimeSettings" +
                            " WHERE PROCESS_ID = @ProcessId" +
                            " AND VERSION = @Version ";

                        DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                        DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(processSqlText);
                        dbCommand.CommandTimeout = 0;
                        // The whole runtime-settings object is reserialized and stored, so the row
                        // also takes every other setting as it is in memory. Version is bound as
                        // Decimal here, while the quick-app updates below bind it as Double.
                        dbAccessor.AddInParameter(dbCommand, "@RuntimeSettings", System.Data.DbType.Xml, XmlConverter.ConvertToXml(runtimeSettings.RuntimeSettings));
                        dbAccessor.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(runtimeSettings.ProcessIdentity.Id));
                        dbAccessor.AddInParameter(dbCommand, "@Version", System.Data.DbType.Decimal, runtimeSettings.ProcessIdentity.Version);
                        int recordCount = dbAccessor.ExecuteNonQuery(dbCommand);

                        // Zero rows means no BUSINESS_PROCESS row matched the id and version. The
                        // user exception raised here is not a DbException, so the catch below
                        // passes it through unwrapped, and processes later in the loop are not
                        // updated.
                        if (recordCount == 0)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.ProcessUpdationFailed, null);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailurePoint, ex);
            }
        }

        /// <summary>
        /// Update the QuickApp Settings Xml in case it has got corrupted.
        /// </summary>
        public void UpdateQuickAppSettings()
        {
            // Only QuickWorkflow and QuickRpa apps are selected. Other app types are left
            // untouched.
            string getQuickAppsSqlText =
                "SELECT ID, NAME, VERSION, APP_TYPE, SETTINGS_XML " +
                "FROM QUICK_APP " +
                "WHERE APP_TYPE = @quickWorkflowType OR APP_TYPE = @quickRPAType";

            // Filled completely before any update runs, so the reader is disposed before the first
            // write.
            QuickAppCollection quickAppsCollection = new QuickAppCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(getQuickAppsSqlText);
                // Enum values are bound as Int16 to match the APP_TYPE comparison.
                dbAccessor.AddInParameter(dbCommand, "@quickWorkflowType", System.Data.DbType.Int16, (short)QuickAppType.QuickWorkflow);
                dbAccessor.AddInParameter(dbCommand, "@quickRPAType", System.Data.DbType.Int16, (short)QuickAppType.QuickRpa);

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        QuickApp quickApp = new QuickApp();

                        // Column positions follow the SELECT list: 0 ID, 1 NAME, 2 VERSION, 3
                        // APP_TYPE, 4 SETTINGS_XML.
                        quickApp.Id = BinaryConverter.ConvertByteToString(
                            (byte[])dbReader.GetColumnValue(0));
                        // Leading and trailing whitespace is removed from the stored name.
                        quickApp.Name = Convert.ToString(
                            dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        quickApp.Version = Convert.ToDouble(
                            dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        quickApp.AppType = (QuickAppType)Convert.ToInt32(
                            dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        string xmlString =
                            Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // The whole settings XML is deserialized so the helper below can work on
                        // typed settings and not on raw text.
                        quickApp.DesignSettings =
                            (QuickAppDesignSettings)XmlConverter.ConvertFromXml(xmlString, typeof(QuickAppDesignSettings));

                        quickAppsCollection.Add(quickApp);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailurePoint, dbEx);
            }

            string updateQuickAppSqlText =
                "UPDATE QUICK_APP " +
                "SET SETTINGS_XML = @SettingsXml " +
                "WHERE ID = @Id AND VERSION = @Version";

            ImportExportHelper importExportHelper = new ImportExportHelper();

            foreach (QuickApp quickApp in quickAppsCollection)
            {
                // Repairs the settings in memory before they are serialized. The helper runs
                // outside the try, so its exceptions are not rewrapped.
                importExportHelper.UpdateQuickAppDesignSettings(quickApp);

                try
                {
                    // Each app gets a new accessor and command, so no parameters carry over from
                    // the previous iteration.
                    DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                    DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(updateQuickAppSqlText);

                    string settingsXml = XmlConverter.ConvertToXml(quickApp.DesignSettings);

                    dbAccessor.AddInParameter(dbCommand, "@SettingsXml", System.Data.DbType.String, settingsXml);
                    dbAccessor.AddInParameter(dbCommand, "@Id", System.Data.DbType.Binary,
                        BinaryConverter.ConvertStringToByte(quickApp.Id));
                    // Version travels as a double from the read into the WHERE clause. The row is
                    // matched only if that value compares equal to the stored VERSION.
                    dbAccessor.AddInParameter(dbCommand, "@Version", System.Data.DbType.Double,

                        quickApp.Version);

                    // The affected-row count is not checked, so an update that matches no row
                    // passes silently.
                    dbAccessor.ExecuteNonQuery(dbCommand);
                }
                catch (DbException dbEx)
                {
                    // An exception stops the loop, and apps updated before it keep their new
                    // settings.
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailurePoint, dbEx);
                }
            }
        }

        public void UpdateQuickCaptureSettings()
        {
            try
            {

                // The correlated subquery keeps only the highest VERSION per ID. With rows (A,1),
                // (A,2) and (B,1), only (A,2) and (B,1) are updated, and older versions keep their
                // XML.
                string getQuickCaptureAppsSqlText =
                "SELECT ID, NAME, VERSION, DATA_XML " +
                "FROM CAPTURE_SOLUTION CS " +
                "WHERE VERSION = (SELECT MAX(CAPTURE_SOLUTION.VERSION) FROM CAPTURE_SOLUTION WHERE CS.ID = CAPTURE_SOLUTION.ID)";

                CaptureSolutionCollection captureSolCollection = new CaptureSolutionCollection();
                DatabaseAccessor dbAccessor = new DatabaseAccessor(
                            this.MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(getQuickCaptureAppsSqlText);
                // Only DATA_XML is read. The id and version used in the update come from the
                // deserialized object, not from the ID and VERSION columns.
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        string xmlString =
                                         Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        CaptureSolution captureSol = (CaptureSolution)XmlConverter.ConvertFromXml(xmlString, typeof(CaptureSolution));

                        captureSolCollection.Add(captureSol);
                    }
                }
                // The reader block has ended before this point, so the updates below run after all
                // reading is complete.
                string updateQuickCaptureAppSqlText =
                  "UPDATE CAPTURE_SOLUTION " +
                  "SET DATA_XML = @SettingsXml " +
                  "WHERE ID = @Id AND VERSION = @Version";
                ImportExportHelper importExportHelper = new ImportExportHelper();

                foreach (CaptureSolution captureSol in captureSolCollection)
                {

                    // Sets the default image in memory before the object is reserialized.
                    importExportHelper.SetDefaultImageForQuickCapture(captureSol);
                    // A new command is made per solution from the shared accessor, so parameters
                    // start empty each time.
                    dbCommand = dbAccessor.GetSqlStringCommand(updateQuickCaptureAppSqlText);

                    string settingsXml = XmlConverter.ConvertToXml(captureSol);

                    dbAccessor.AddInParameter(dbCommand, "@SettingsXml", System.Data.DbType.String, settingsXml);
                    dbAccessor.AddInParameter(dbCommand, "@Id", System.Data.DbType.Binary,
                        BinaryConverter.ConvertStringToByte(captureSol.Id));
                    dbAccessor.AddInParameter(dbCommand, "@Version", System.Data.DbType.Double,
                        captureSol.Version);

                    // Any DbException here leaves solutions handled earlier in the loop already
                    // saved.
                    dbAccessor.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailurePoint, dbEx);
            }
        }

        /// <summary>
        /// Update all worktypes to set default configuration details
        /// </summary>
        public void UpgradeWorkTypesTo712()
        {
            // Runs in three steps: collect every work type id, build one set of default tokens,
            // then apply that set to each id.
            try
            {

                //Get all work types
                DatabaseAccessor dbAccessor = new DatabaseAccessor(
                    this.MainDBConnectionString, DatabaseType.SqlServer);
                StringBuilder sqlText = new StringBuilder();

                // No filter, so every work queue definition is included.
                sqlText.Append("SELECT DEFINITION_ID FROM WORK_QUEUE_DEFINITION");

                DatabaseCommand dbCommand =
                    dbAccessor.GetSqlStringCommand(sqlText.ToString());

                List<string> workTypeIds = new List<string>();
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        string workTypeId = BinaryConverter.ConvertByteToString(
                            (byte[])dbReader.GetColumnValue(0));
                        workTypeIds.Add(workTypeId);
                    }
                }

                // With no work types, no template is built and no tokens are written.
                if (workTypeIds.Count > 0)
                {
                    //Upgrade WorkTypes with default settings
                    var sampleWorkQueueDefinition = new WorkQueueDefinition();
                    ImportExportHelper importExportHelper = new ImportExportHelper();
                    importExportHelper.UpgradeWorkTypeTo712(sampleWorkQueueDefinition);

                    //Add default access tokens to worktypes
                    foreach (var workTypeId in workTypeIds)
                    {
                        // A security repository is created on each pass, but the tokens passed are
                        // the same template collection every time.
                        var securityRepository =
                        RepositoryFactory.CreateSecurityRepository();
                        // Version 0 is passed for every work type, unlike the capture-solution and
                        // quick-app steps, which pass the item's own version.
                        securityRepository.AddResourceAccessTokens(
                                               sampleWorkQueueDefinition.ResourceAccessTokens,
                                               workTypeId, 0);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailurePoint, dbEx);
            }
        }

        /// <summary>
        /// Updates FunctionalAccessResources to Full Access token for Capture Solutions in 712Hotfix7.1
        /// </summary>
        public void UpgradeCaptureSolutionsTo712()
        {
            // Unlike UpdateQuickCaptureSettings, the SELECT below has no version filter, so every
            // stored version of every capture solution is upgraded.
            var captureSolCollection = new List<CaptureSolution>();

            try
            {
                string selectCsSqlText =
                    @"SELECT DATA_XML FROM CAPTURE_SOLUTION";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = dbAccessor.GetSqlStringCommand(selectCsSqlText);

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        // Replaced on the next statement by the deserialized solution.
                        var captureSol = new CaptureSolution();
                        string xmlString =
                            Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        captureSol = (CaptureSolution)XmlConverter.ConvertFromXml(
                            xmlString, typeof(CaptureSolution));
                        captureSolCollection.Add(captureSol);
                    }
                }

                // The security repository and helper are created only when at least one solution
                // was read.
                if (captureSolCollection.Count > 0)
                {
                    var securityRepository =
                        RepositoryFactory.CreateSecurityRepository();

                    ImportExportHelper importExportHelper = new ImportExportHelper();

                    // The variable that held the SELECT is reused for the UPDATE text.
                    selectCsSqlText =
                        @"UPDATE CAPTURE_SOLUTION SET DATA_XML = @DataXml 
                                WHERE ID = @Id  
                                AND VERSION = @Version";

                    foreach (CaptureSolution captureSol in captureSolCollection)
                    {
                        // Catches every exception type, so a failure in the helper or in token
                        // creation is also reported as DatabaseFailurePoint.
                        try
                        {
                            dbCommand = dbAccessor.GetSqlStringCommand(selectCsSqlText);

                            // Upgrades the solution in memory first, because the maintenance
                            // tokens and the XML written below are taken from the upgraded object.
                            importExportHelper.UpgradeCaptureSolutionTo712(captureSol);

                            // Maintenance tokens are stored before the row is rewritten. If the
                            // update then fails, the tokens are already saved.
                            securityRepository.AddResourceAccessTokens
                            (
                                        captureSol.MaintenanceAccessTokens, captureSol.Id, captureSol.Version
                            );

                            dbAccessor.AddInParameter(dbCommand, "@Id", System.Data.DbType.Binary,
                                BinaryConverter.ConvertStringToByte(captureSol.Id));
                            dbAccessor.AddInParameter(dbCommand, "@Version", System.Data.DbType.Double,
                                captureSol.Version);
                            // Serialized after the upgrade call, so the stored XML includes its
                            // changes.
                            string settingsXml = XmlConverter.ConvertToXml(captureSol);
                            dbAccessor.AddInParameter(dbCommand, "@DataXml", System.Data.DbType.String, settingsXml);

                            dbAccessor.ExecuteNonQuery(dbCommand);
                        }
                        catch (Exception ex)
                        {
                            throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailurePoint, ex);
                        }

                        //Add Full Access for all functional access items by default during upgrade
                        var resAccessCollection = new ResourceAccessCollection();

                        // Every functional-access resource gets a Full access entry. For example,
                        // three resources produce a collection of three Full entries for this
                        // solution id and version.
                        captureSol.FunctionalAccessResources.ForEach(
                            functionalAccessResource =>
                            resAccessCollection.Add(BuildResourceAccess(functionalAccessResource, AccessType.Full)));


                        // Runs outside the inner try, so a DbException here is caught and wrapped
                        // only by the outer handler, which ends the loop.
                        securityRepository.AddResourceAccessTokens(
                            resAccessCollection, captureSol.Id, captureSol.Version);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailurePoint, dbEx);
            }
        }

        /// <summary>
        /// Updates FunctionalAccessResources to Full Access token for QuickApps in 712Hotfix7.1
        /// </summary>
        public void UpgradeQuickAppSettingsTo712()
        {
            // Reads the same two quick-app types with the same column order as
            // UpdateQuickAppSettings.
            string getQuickAppsSqlText =
            "SELECT ID, NAME, VERSION, APP_TYPE, SETTINGS_XML " +
            "FROM QUICK_APP " +
            "WHERE APP_TYPE = @quickWorkflowType OR APP_TYPE = @quickRPAType";

            // All apps are read before any are upgraded, so the reader is closed before the
            // updates and token writes start.
            QuickAppCollection quickAppsCollection = new QuickAppCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(getQuickAppsSqlText);
                dbAccessor.AddInParameter(dbCommand, "@quickWorkflowType", System.Data.DbType.Int16, (short)QuickAppType.QuickWorkflow);
                dbAccessor.AddInParameter(dbCommand, "@quickRPAType", System.Data.DbType.Int16, (short)QuickAppType.QuickRpa);

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        QuickApp quickApp = new QuickApp();

                        quickApp.Id = BinaryConverter.ConvertByteToString(
                            (byte[])dbReader.GetColumnValue(0));
                        quickApp.Name = Convert.ToString(
                            dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        quickApp.Version = Convert.ToDouble(
                            dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        quickApp.AppType = (QuickAppType)Convert.ToInt32(
                            dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        string xmlString =
                            Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        quickApp.DesignSettings =
                            (QuickAppDesignSettings)XmlConverter.ConvertFromXml(xmlString, typeof(QuickAppDesignSettings));

                        quickAppsCollection.Add(quickApp);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailurePoint, dbEx);
            }

            string updateQuickAppSqlText =
                "UPDATE QUICK_APP " +
                "SET SETTINGS_XML = @SettingsXml " +
                "WHERE ID = @Id AND VERSION = @Version";

            ImportExportHelper importExportHelper = new ImportExportHelper();

            foreach (QuickApp quickApp in quickAppsCollection)
            {
                // Upgrades the settings in memory before they are serialized, so the stored XML
                // and the functional-access list used below both reflect it.
                importExportHelper.UpgradeQuickAppSettingsTo712(quickApp);

                try
                {
                    DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                    DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(updateQuickAppSqlText);

                    string settingsXml = XmlConverter.ConvertToXml(quickApp.DesignSettings);

                    dbAccessor.AddInParameter(dbCommand, "@SettingsXml", System.Data.DbType.String, settingsXml);
                    dbAccessor.AddInParameter(dbCommand, "@Id", System.Data.DbType.Binary,
                        BinaryConverter.ConvertStringToByte(quickApp.Id));
                    dbAccessor.AddInParameter(dbCommand, "@Version", System.Data.DbType.Double, quickApp.Version);

                    // The affected-row count is not checked here either.
                    dbAccessor.ExecuteNonQuery(dbCommand);
                }
                catch (DbException dbEx)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailurePoint, dbEx);
                }

                // Token granting follows a successful update. A failed update throws before this
                // point, so that app gets no tokens.
                var resAccessCollection = new ResourceAccessCollection();
                // One Full access entry is built per functional-access resource in the upgraded
                // design settings.
                quickApp.DesignSettings.FunctionalAccessResources.ForEach(
                    functionalAccessResource =>
                    resAccessCollection.Add(BuildResourceAccess(functionalAccessResource, AccessType.Full)));


                var securityRepository =
                        RepositoryFactory.CreateSecurityRepository();
                // This call sits outside any try, so its exceptions reach the caller unwrapped,
                // and tokens already written for earlier apps stay in place.
                securityRepository.AddResourceAccessTokens(
                    resAccessCollection, quickApp.Id, quickApp.Version);
            }
        }
                /// <summary>
                /// Overwrites the parameter mapping XML of every DOTNET_ACTIVITY_DETAIL row that
                /// matches a fixed method, class and assembly. The literal maps two string inputs
                /// and a return parameter with one member. If no row matches, the statement changes
                /// nothing and no error is raised, because the row count is not checked.
                /// </summary>
                public void UpdateCreateZipNodeParamXml()
        {
                    string updateParamXmlSqlText =
        @"UPDATE DOTNET_ACTIVITY_DETAIL 
                                            SET PARAMS_MAPPING_XML=@ParamXML 
                                    WHERE METHOD_NAME = @MethodName 
                                        AND CLASS_NAME = @ClassName 
                                        AND ASSEMBLY_ID=@AssemblyId";
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(updateParamXmlSqlText);
                dbCommand.CommandTimeout = 0;
                // The mapping is bound as a string parameter and replaces the column's previous
                // value in full.
                dbAccessor.AddInParameter(dbCommand, "@ParamXML", System.Data.DbType.String, @"<parameters><param direction=""in"" source=""SPP_SYSTEM_SESSION_ID"" field=""SPP_SYSTEM_SESSION_ID"" datatype=""System.String"" value=""SPP_SYSTEM_SESSION_ID"" name=""sessionId"" selection=""false"" /><param direction=""in"" source=""FOLDER"" field=""FOLDER"" datatype=""System.String"" value=""FOLDER"" name=""folderId"" selection=""false"" /><param direction=""ret"" source="""" field="""" datatype=""Agility.Sdk.Model.Assets.AssetIdentity"" value="""" name=""Return Parameter"" selection=""false""><member name=""Id"" source=""ASSETID"" type=""System.String"" value=""ASSETID"" field=""ASSETID"" selection=""false"" index=""0"" /></param></parameters>");
                dbAccessor.AddInParameter(dbCommand, "@MethodName", System.Data.DbType.String, "CreateExportZip");
                dbAccessor.AddInParameter(dbCommand, "@ClassName", System.Data.DbType.String, "TaldeRo.Sdk.CaptureSolutionService");
                // All three WHERE values must match together. A row that differs in any one of
                // them is left unchanged.
                dbAccessor.AddInParameter(dbCommand, "@AssemblyId", System.Data.DbType.String, "TaldeRo.Sdk.dll");

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailurePoint, dbEx);
            }
        }
    }
}
