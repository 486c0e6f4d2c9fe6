/*
 * Upgrade-time migration routines for a SQL Server repository read stored XML (parameter mappings,
 * rule scripts, provider, web service, import and activity settings), rebuild model objects from
 * it, let model or upgrader code rewrite them, and write the result back to the same rows. Rows
 * are keyed by a binary process or object id, which BinaryConverter turns into strings and back,
 * plus a version read as a double with invariant culture and, for nodes, a 16-bit node id. Each
 * method opens its own DatabaseAccessor on MainDBConnectionString. No transaction is opened here,
 * so every UPDATE commits on its own and a failure midway leaves earlier rows already changed.
 * Most methods wrap a DbException into a system exception with ErrorCode.DataBaseFailed, but
 * GetAndUpdateVariableType, UpdateVariableType and ConvertColumnTypeToXML let it propagate
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Rules;
using Rule = DalsaTix.Core.Model.Rules.Rule;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Common DataAccess implements Sql Server and Xml data repository and provides common functions
    /// for both repositories.
    /// </summary>
    public partial class UpgradeCommonRepository : BaseRepository, IUpgradeRepository
    {
        #region TotalFlow

        /// <summary>
        /// Updates the Data List Stage Node Params Mapping XML
        /// </summary>
        public void UpdateDataListNodes()
        {
            // The outer handler covers the read phase and the mapping rewrite at 76; a DbException
            // from an individual UPDATE is already wrapped by the inner handler before it gets
            // here.
            try
            {
                // All matching rows are buffered first and updated only after the reader is
                // disposed, so no UPDATE runs while the read is still open.
                DotNetActivityCollection dotNetActivities = new DotNetActivityCollection();
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The subquery keeps only rows at the highest version of each process as recorded
                // in BUSINESS_PROCESS, so older versions keep their mapping XML untouched. The
                // other filters select the two list-variable methods of one fixed SDK class in one
                // fixed assembly.
                string sql = @"SELECT DA.PROCESS_ID, DA.VERSION, DA.NODE_ID, DA.PARAMS_MAPPING_XML, DA.METHOD_NAME
                                FROM DOTNET_ACTIVITY_DETAIL DA
                                WHERE ASSEMBLY_ID = 'TaldeRo.Sdk.dll'
                                AND ASSEMBLY_NAME = 'TaldeRo.Sdk.dll' AND CLASS_NAME = 'TaldeRo.Sdk.JobService'
                                AND (METHOD_NAME = 'GetDataObjectListVariableRows' OR METHOD_NAME = 'UpdateDataObjectListVariable') AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=DA.PROCESS_ID)";
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {

                    while (databaseReader.Read())
                    {
                        DotNetActivity dotNetActivity = new DotNetActivity();
                        dotNetActivity.Process = new ProcessSummary();
                        dotNetActivity.Process.Identity = new ProcessIdentity();
                        // PROCESS_ID is stored as binary; the cast fails if the column holds
                        // anything else, and the string form is converted back to bytes at 84 so
                        // the UPDATE key matches the row that was read.
                        dotNetActivity.Process.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        dotNetActivity.Process.Identity.Version = Convert.ToDouble(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        dotNetActivity.Identity = new NodeIdentity();
                        // NODE_ID must fit in a 16-bit integer, since Convert.ToInt16 throws an
                        // OverflowException otherwise, and neither catch block handles that
                        // exception type.
                        dotNetActivity.Identity.Id = Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // Surrounding whitespace is trimmed before the mapping rewrite sees the
                        // XML, and the trimmed text is what gets written back.
                        dotNetActivity.ParamsMappingXML = Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        dotNetActivity.MethodName = Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        dotNetActivities.Add(dotNetActivity);
                    }
                }
                // Every buffered row gets an UPDATE, whether or not the rewrite below actually
                // changed its XML.
                foreach (var item in dotNetActivities)
                {
                    // The activity rewrites its own ParamsMappingXML in place; the statement below
                    // simply stores whatever that property holds afterwards.
                    item.ModifyParamMappingsForDataListNode();
                    // Process id, version and node id together identify the row read above, so
                    // each update touches only that node's detail row.
                    string sql1 = @"UPDATE DOTNET_ACTIVITY_DETAIL 
                                            SET PARAMS_MAPPING_XML=@ParamXML 
                                    WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";
                    try
                    {
                        // A fresh accessor is created for every row rather than reusing the one
                        // from the read phase.
                        databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                        databaseCommand = databaseAccessor.GetSqlStringCommand(sql1);
                        databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(item.Process.Identity.Id));
                        databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, item.Process.Identity.Version);
                        databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, item.Identity.Id);
                        databaseAccessor.AddInParameter(databaseCommand, "@ParamXML", DbType.String, item.ParamsMappingXML);
                        // This commits on its own; if a later row fails, the rows already updated
                        // stay rewritten and the remaining rows are left unprocessed.
                        databaseAccessor.ExecuteNonQuery(databaseCommand);
                    }
                    catch (DbException ex)
                    {
                        // The first failing update ends the loop with a DataBaseFailed system
                        // exception.
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseFailed, ex);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseFailed, e);
            }
        }

        /// <summary>
        /// Updates the Business Rule Node Params Mapping XML
        /// </summary>
        public void UpdateBusinessRuleNodes()
        {
            // Same read-then-rewrite sequence as UpdateDataListNodes, differing only in the method
            // filter and in the rewrite called on each activity.
            try
            {
                DotNetActivityCollection dotNetActivities = new DotNetActivityCollection();
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Only rows for the single rule-evaluation method of the business-rule service
                // class are selected, again limited to the highest version of each process.
                string sql = @"SELECT DA.PROCESS_ID, DA.VERSION, DA.NODE_ID, DA.PARAMS_MAPPING_XML, DA.METHOD_NAME
                                FROM DOTNET_ACTIVITY_DETAIL DA
                                WHERE ASSEMBLY_ID = 'TaldeRo.Sdk.dll'
                                AND ASSEMBLY_NAME = 'TaldeRo.Sdk.dll' AND CLASS_NAME = 'TaldeRo.Sdk.BusinessRuleService'
                                AND METHOD_NAME = 'EvaluateBusinessRule3' AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=DA.PROCESS_ID)";
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {

                    while (databaseReader.Read())
                    {
                        DotNetActivity dotNetActivity = new DotNetActivity();
                        dotNetActivity.Process = new ProcessSummary();
                        dotNetActivity.Process.Identity = new ProcessIdentity();
                        dotNetActivity.Process.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        dotNetActivity.Process.Identity.Version = Convert.ToDouble(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        dotNetActivity.Identity = new NodeIdentity();
                        dotNetActivity.Identity.Id = Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        dotNetActivity.ParamsMappingXML = Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        dotNetActivity.MethodName = Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        dotNetActivities.Add(dotNetActivity);
                    }
                }
                foreach (var item in dotNetActivities)
                {
                    // The business-rule variant of the mapping rewrite changes ParamsMappingXML in
                    // place before it is written back.
                    item.ModifyParamMappingsForBusinessRuleNode();
                    string sql1 = @"UPDATE DOTNET_ACTIVITY_DETAIL 
                                            SET PARAMS_MAPPING_XML=@ParamXML 
                                    WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";
                    try
                    {
                        databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                        databaseCommand = databaseAccessor.GetSqlStringCommand(sql1);
                        databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(item.Process.Identity.Id));
                        databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, item.Process.Identity.Version);
                        databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, item.Identity.Id);
                        databaseAccessor.AddInParameter(databaseCommand, "@ParamXML", DbType.String, item.ParamsMappingXML);
                        databaseAccessor.ExecuteNonQuery(databaseCommand);
                    }
                    catch (DbException ex)
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseFailed, ex);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseFailed, e);
            }
        }

        /// <summary>
        /// Updates the AI Providers with new Processors
        /// </summary>
        /// <param name="aiProviders">the provider container with settings for updating</param>
        public void UpdateAIProviders(AIProviderCollection aiProviders)
        {
            // A null collection throws before any database work; an empty collection runs no
            // statement at all.
            ArgumentValidator.ValidateForNotNull("aiProviders", aiProviders);
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                foreach (var provider in aiProviders)
                {
                    // One UPDATE per provider keyed by UNIQUE_ID; a provider whose id matches no
                    // row changes nothing and raises no error.
                    string sql = @"UPDATE AI_PROVIDER SET SETTINGS_XML = @SettingsXml WHERE UNIQUE_ID = @ProviderId";
                    var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                    try
                    {
                        databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                        databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                        // The provider's string id is converted back to the binary form stored in
                        // UNIQUE_ID.
                        databaseAccessor.AddInParameter(databaseCommand, "@ProviderId", DbType.Binary, BinaryConverter.ConvertStringToByte(provider.Summary.Identity.Id));
                        // The whole settings object is serialized and replaces the stored
                        // SETTINGS_XML, bound with the XML database type.
                        databaseAccessor.AddInParameter(databaseCommand, "@SettingsXml", DbType.Xml, XmlConverter.ConvertToXml(provider.Settings));
                        databaseAccessor.ExecuteNonQuery(databaseCommand);
                    }
                    catch (DbException ex)
                    {
                        // The first failing provider stops the loop, and providers already written
                        // keep their new settings.
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseFailed, ex);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseFailed, ex);
            }
        }

        /// <summary>
        /// Gets the Processes which has the Doc or Folder variables
        /// </summary>
        /// <param name="variableSummaries">Variable Summary Collection</param>
        /// <returns>Process Identity Collection</returns>
        private ProcessIdentityCollection GetProcessesWithDocOrFolderVariables(ref VariableSummaryCollection variableSummaries)
        {
            // The returned process list and the caller's variable collection are filled together
            // in a single pass over the reader.
            ProcessIdentityCollection processIdentities = new ProcessIdentityCollection();
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Rows at version 0 are excluded, and DISTINCT collapses duplicate owner,
                // variable, type and version rows into one.
                string sql = @"SELECT DISTINCT OWNER_ID, VAR_ID, VAR_TYPE, VERSION FROM VARIABLE WHERE VERSION != 0 AND VAR_TYPE IN (@FolVarType, @DocVarType)";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                // Both enum values are bound as Int16 so they compare against the numeric VAR_TYPE
                // column.
                databaseAccessor.AddInParameter(databaseCommand, "@FolVarType", DbType.Int16, VariableType.FolderSystemField);
                databaseAccessor.AddInParameter(databaseCommand, "@DocVarType", DbType.Int16, VariableType.DocumentSystemField);
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Passing column index instead of names for optimized performance of loop
                    while (databaseReader.Read())
                    {
                        ProcessIdentity ownerIdentity = new ProcessIdentity();
                        ownerIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        // Version comes from column 3, because the SELECT order is OWNER_ID,
                        // VAR_ID, VAR_TYPE, VERSION.
                        ownerIdentity.Version = Convert.ToDouble(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        VariableSummary variableSummary = new VariableSummary();
                        variableSummary.Identity = new VariableIdentity();
                        // VAR_ID is trimmed before it is used as the variable id.
                        variableSummary.Identity.Id = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        variableSummary.VariableType = (VariableType)Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // Each summary records the owning process id and version taken from the
                        // same row.
                        variableSummary.Identity.OwnerId = ownerIdentity.Id;
                        variableSummary.Identity.Version = ownerIdentity.Version;
                        // Entries are appended to the caller's collection without clearing it
                        // first, so repeated calls accumulate summaries.
                        variableSummaries.Add(variableSummary);
                        // Every row adds a variable summary, but AddUnique keeps a process from
                        // being listed once per variable; for example, three folder or document
                        // variables in process P at version 2 give three summaries and P only once
                        // in the returned collection.
                        processIdentities.AddUnique(ownerIdentity);
                    }
                }

            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseFailed, e);
            }
            return processIdentities;
        }

        /// <summary>
        /// Gets and updates the Document Variable Type with latest Document Variable Type
        /// </summary>
        /// <param name="folderFields">Collection of folder fields</param>
        /// <param name="docFields">Collection of doc fields</param>
        /// <param name="processIdentity">ProcessIdentity object to get the ID and Version values</param>
        /// <param name="tableName">Name of the table</param>
        /// <param name="ruleColumnName">Name of the column having rule</param>
        /// <param name="processIdColumnName">Name of the column having process id</param>
        /// <param name="vars">Collection of Variables</param>
        /// <param name="isSkin">Is CSSSetting to be updated</param>
        /// <param name="isBranchingRule">Is Branching Rule</param>
        private void GetAndUpdateVariableType(FieldSummaryCollection folderFields, FieldSummaryCollection docFields, ProcessIdentity processIdentity, string tableName, string ruleColumnName, string processIdColumnName, List<VariableSummary> vars, bool isSkin, bool isBranchingRule)
        {
            // A copy is used because the skin branch overwrites id and version for every row, and
            // the caller's identity object must stay unchanged.
            ProcessIdentity identity = new ProcessIdentity();
            identity.Id = processIdentity.Id;
            identity.Version = processIdentity.Version;
            var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

            var sql = string.Empty;

            // Three query shapes exist: skin rows carry a version and skin id, branching-rule rows
            // carry a destination node, and other rule rows carry only a node id.
            if (!isSkin)
            {
                if (isBranchingRule)
                {
                    // DEST_NODE_ID is read because branching rows are only unique per source and
                    // destination node, and the update needs both in its WHERE clause.
                    sql = @"SELECT {0} AS VARID, NODE_ID, VERSION, DEST_NODE_ID FROM {1} WHERE {2} = @PROCESSID AND VERSION = @VERSION";
                }
                else
                {
                    sql = @"SELECT {0} AS VARID, NODE_ID, VERSION FROM {1} WHERE {2} = @PROCESSID AND VERSION = @VERSION";
                }
            }
            else
                sql = @"SELECT {0} AS VARID , VERSION, SKIN_ID FROM {1} WHERE {2} = @PROCESSID";
            // Table and column names cannot be bound as parameters, so they are formatted into the
            // text. For example, a skin call with rule column R, table T and id column P gives
            // SELECT R AS VARID , VERSION, SKIN_ID FROM T WHERE P = @PROCESSID.
            sql = string.Format(CultureInfo.InvariantCulture, sql, ruleColumnName, tableName, processIdColumnName);
            var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(databaseCommand, "@PROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
            // The skin query has no @VERSION placeholder, so every skin row for the id is read
            // regardless of its version.
            if (!isSkin)
            {
                // The double version is bound as a Decimal parameter.
                databaseAccessor.AddInParameter(databaseCommand, "@VERSION", DbType.Decimal, identity.Version);
            }
            // Each update below runs through the same accessor while this reader is still open.
            using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (databaseReader.Read())
                {
                    // Get the Rule XML
                    if (!(databaseReader.IsDBNull(0)))
                    {
                        string ruleXml = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();

                        // NULL columns and rule text that is empty after trimming are skipped, and
                        // no update is issued for them.
                        if (!string.IsNullOrEmpty(ruleXml))
                        {
                            var nodeId = 0;
                            var destinationNodeId = 0;
                            // The stored XML is deserialized into a Rule so the upgrader can work
                            // on the object rather than the raw text.
                            Rule businessRule = (Rule)XmlConverter.ConvertFromXml(ruleXml, typeof(Rule));

                            if (isSkin)
                            {
                                // In the skin query column 1 is VERSION and column 2 is SKIN_ID,
                                // unlike the non-skin shape, where column 1 is NODE_ID.
                                double version = Convert.ToDouble(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                                // The identity is overwritten on every row, so each update is
                                // keyed by the current row's skin id and version instead of the
                                // process passed in.
                                identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(2));
                                identity.Version = version;
                                // Reassigning the parameter switches the update's WHERE column to
                                // SKIN_ID for this and all later rows of the loop.
                                processIdColumnName = "SKIN_ID";    // explicitly assigned so that while updating too this condition is consistent.
                            }
                            else
                            {
                                // For skin rows nodeId and destinationNodeId stay 0, and
                                // UpdateVariableType ignores them when isSkin is set.
                                nodeId = Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                                if (isBranchingRule)
                                {
                                    destinationNodeId = Convert.ToInt16(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                                }
                            }

                            // update the rule
                            RuleUpgrader ruleUpgrader = new RuleUpgrader();
                            // The upgrader rewrites the folder and document system-field types
                            // inside the rule, using the variable list and field collections, and
                            // returns the new rule text that replaces the stored column.
                            string ruleText = ruleUpgrader.UpdateFolderAndDocSystemFieldType(vars, folderFields, docFields,
                                                                                        businessRule);

                            // Update the extracted record.
                            UpdateVariableType(identity, tableName, ruleColumnName, processIdColumnName, databaseAccessor,
                                               ruleText, nodeId, destinationNodeId, isSkin, isBranchingRule);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update a rule to have the correct data type for document and foder variable types in the ruleCode
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="tableName">tableName</param>
        /// <param name="columnName">columnName</param>
        /// <param name="processIdColumn">process id column name</param>
        /// <param name="databaseAccessor">databaseAccessor</param>
        /// <param name="ruleText">ruleText</param>
        /// <param name="nodeId">nodeId</param>
        /// <param name="destinationNodeId">destinationNodeId</param>
        /// <param name="isSkin">isSkin</param>
        /// <param name="isBranchingRule">isBranchingRule</param>
        private void UpdateVariableType(ProcessIdentity processIdentity, string tableName, string columnName, string processIdColumn, DatabaseAccessor databaseAccessor, string ruleText, int nodeId, int destinationNodeId, bool isSkin, bool isBranchingRule)
        {
            // The base statement always filters on the id column and VERSION; node filters are
            // appended only for non-skin rows.
            string sql = "UPDATE {0} SET {1} = @RULETEXT WHERE {2} = @PROCESSID AND VERSION = @VERSION ";
            if (!isSkin)
            {
                sql += " AND NODE_ID = @NodeId";
                if (isBranchingRule)
                {
                    sql += " AND DEST_NODE_ID = @DestNodeId";
                }
            }
            // For example, table T, column C, id column P with a non-skin branching rule gives
            // UPDATE T SET C = @RULETEXT WHERE P = @PROCESSID AND VERSION = @VERSION  AND NODE_ID
            // = @NodeId AND DEST_NODE_ID = @DestNodeId.
            sql = string.Format(CultureInfo.InvariantCulture, sql, tableName, columnName, processIdColumn);
            var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(databaseCommand, "@PROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            // @VERSION is bound in every case, because the base WHERE clause always contains it,
            // including for skins.
            databaseAccessor.AddInParameter(databaseCommand, "@VERSION", DbType.Decimal, processIdentity.Version);
            databaseAccessor.AddInParameter(databaseCommand, "@RULETEXT", DbType.String, ruleText);
            // Each parameter is added exactly when its clause was appended above, keeping the
            // placeholders and parameters in step.
            if (!isSkin)
            {
                databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, nodeId);
                if (isBranchingRule)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@DestNodeId", DbType.Int16, destinationNodeId);
                }
            }
            // Nothing is caught here, so a DbException reaches the caller unwrapped.
            databaseAccessor.ExecuteNonQuery(databaseCommand);
        }

        /// <summary>
        /// Update WebService in old format for upgrade.
        /// </summary>
        /// <param name="webService">webService object</param>
        private void UpdateWebServiceForUpgrade(WebService webService)
        {
            // Only the settings column of the one web service matching WEBSERVICE_ID is replaced.
            string sql = @"UPDATE WEBSERVICE SET SETTINGS_XML = @Settings WHERE WEBSERVICE_ID = @WebServiceId";
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@WebServiceId", DbType.Binary, BinaryConverter.ConvertStringToByte(webService.WebServiceIdentity.Id));
                // The serialized settings are bound as a String here, whereas the import and AI
                // provider updates bind theirs as XML.
                databaseAccessor.AddInParameter(databaseCommand, "@Settings", DbType.String, XmlConverter.ConvertToXml(webService.WebServiceSettingsEntity));
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseFailed, e);
            }
        }

        /// <summary>
        /// Updates the Import Connection in old format
        /// </summary>
        /// <param name="importConnection">Import Connection</param>
        private void UpdateImportConnectionForUpgrade(ImportConnection importConnection)
        {
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The connection row is rewritten before any of its sources.
                string sql = @"UPDATE IMPORT_CONNECTION SET CONNECTION_SETTINGS = @ConnectionSettings WHERE ID = @Id";
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(importConnection.Identity.Id));
                // The whole connection settings object is serialized and replaces
                // CONNECTION_SETTINGS.
                databaseAccessor.AddInParameter(databaseCommand, "@ConnectionSettings", DbType.Xml, XmlConverter.ConvertToXml(importConnection.Settings));
                databaseAccessor.ExecuteNonQuery(databaseCommand);
                // Each source is written by its own statement and accessor, so a failing source
                // leaves the connection row and any earlier sources already updated.
                foreach (ImportSource importSource in importConnection.ImportSources)
                {
                    // The source method wraps its own DbException, so that failure arrives here
                    // already converted to a system exception.
                    this.UpdateImportSourceForUpgrade(importSource);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseFailed, ex);
            }
        }

        /// <summary>
        /// Updates the Import Source in old format
        /// </summary>
        /// <param name="importSource">Import Source</param>
        private void UpdateImportSourceForUpgrade(ImportSource importSource)
        {
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Source settings and destination mappings of one source are replaced together in
                // a single statement.
                string sql = @"UPDATE IMPORT_SOURCE SET SOURCE_SETTINGS = @SourceSettings, DESTINATION_MAPPINGS = @DestinationMappings WHERE ID = @Id";
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(importSource.Identity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@SourceSettings", DbType.Xml, XmlConverter.ConvertToXml(importSource.Settings));
                // Both values are serialized separately and bound with the XML database type.
                databaseAccessor.AddInParameter(databaseCommand, "@DestinationMappings", DbType.Xml, XmlConverter.ConvertToXml(importSource.DestinationMapping));
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseFailed, e);
            }
        }

        /// <summary>
        ///  Converts a column's type to XML.
        /// </summary>
        /// <param name="tableName">Name of the Table</param>
        /// <param name="columnName">Name of the Column</param>
        /// <param name="allowNullString">Allow Null constraint</param>
        private void ConvertColumnTypeToXML(string tableName, string columnName, string allowNullString)
        {
            // The names and the nullability text are formatted in verbatim, so allowNullString
            // must be a valid clause such as NULL or NOT NULL, or empty; for example, T, C and NOT
            // NULL give ALTER TABLE T ALTER COLUMN C XML NOT NULL. SQL Server rejects the
            // statement if any existing value cannot be converted to XML.
            string query = string.Format(CultureInfo.InvariantCulture, "ALTER TABLE {0} ALTER COLUMN {1} XML {2}", tableName, columnName, allowNullString);

            var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            var dbCommand = databaseAccessor.GetSqlStringCommand(query);
            // A timeout of 0 lets the ALTER run without a time limit, since converting a large
            // column can take a long time.
            dbCommand.CommandTimeout = 0;
            // Nothing is caught here, so a DbException reaches the caller unwrapped.
            databaseAccessor.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Get the Web Service Nodes from WEBSERVICE_ACTIVITY_DETAIL
        /// </summary>
        /// <param name="nodes">NodeCollection</param>
        private void GetWebServiceNodes(NodeCollection nodes)
        {
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // DISTINCT produces one node per web service name, process and version, so two
                // nodes calling the same service in one process version give a single entry; no
                // node id is read.
                string sql = @"SELECT DISTINCT WEBSERVICE_NAME, PROCESS_ID, VERSION
                             FROM WEBSERVICE_ACTIVITY_DETAIL";
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        WebServiceActivity webServiceActivity = new WebServiceActivity();
                        webServiceActivity.WebServiceActivitySummary = new WebServiceActivitySummary();
                        webServiceActivity.WebServiceActivitySummary.WebServiceName = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // Update the data in hierarchy.
                        webServiceActivity.Process = new ProcessSummary();
                        webServiceActivity.Process.Identity = new ProcessIdentity();
                        webServiceActivity.Process.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(1));
                        webServiceActivity.Process.Identity.Version = Convert.ToDouble(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // The node type is set explicitly, because nothing in the row carries it.
                        webServiceActivity.NodeType = NodeType.WebServiceActivity;
                        // Results are appended to the caller's collection without clearing it
                        // first.
                        nodes.Add(webServiceActivity);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseFailed, ex);
            }
        }

        /// <summary>
        /// Get the KCM compose/distribute and sign documents nodes, with their settings, from ACTIVITY
        /// </summary>
        /// <param name="nodes">NodeCollection</param>
        private void GetKcmAndSignDocNodes(NodeCollection nodes)
        {
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // IS NOT NULL drops NULL settings in the query; whitespace-only settings are
                // skipped separately at 506.
                string sql = @"SELECT DESIGN_TIME_TYPE, PROCESS_ID, VERSION, SETTINGS_XML
                             FROM ACTIVITY
                             WHERE DESIGN_TIME_TYPE IN (@CCMCompose, @CCMDistribute, @SignDocuments) AND SETTINGS_XML IS NOT NULL";
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                // The enum values are cast to short so they compare against the numeric
                // DESIGN_TIME_TYPE column.
                databaseAccessor.AddInParameter(databaseCommand, "@CCMCompose", DbType.Int16, (short)NodeType.CCMCompose);
                databaseAccessor.AddInParameter(databaseCommand, "@CCMDistribute", DbType.Int16, (short)NodeType.CCMDistribute);
                databaseAccessor.AddInParameter(databaseCommand, "@SignDocuments", DbType.Int16, (short)NodeType.GarrotixSignDocuments);
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        // Column 0 holds the numeric node type, which picks the activity class
                        // below.
                        NodeType nodeType = (NodeType)Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        string settingsXml = Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        if (string.IsNullOrEmpty(settingsXml))
                        {
                            continue;
                        }

                        ActivityNode node;
                        // The sign-documents type has its own activity class; the two compose and
                        // distribute types share DotNetActivity, which InitializeActivitySettings
                        // prepares for the given node type.
                        if (nodeType == NodeType.GarrotixSignDocuments)
                        {
                            node = new DalsaTix.Core.Model.Integration.Garrotix.SignDocumentsActivity();
                        }
                        else
                        {
                            DotNetActivity dotNetActivity = new DotNetActivity();
                            dotNetActivity.InitializeActivitySettings(nodeType);
                            node = dotNetActivity;
                        }

                        node.NodeType = nodeType;
                        // The runtime type of the existing ActivitySettings decides which type the
                        // XML is deserialized into, so the object created above must already hold
                        // a settings instance of the right concrete type.
                        node.ActivitySettings = (ActivitySettings)XmlConverter.ConvertFromXml(settingsXml, node.ActivitySettings.GetType());
                        node.Process = new ProcessSummary();
                        node.Process.Identity = new ProcessIdentity();
                        // In this query PROCESS_ID is column 1 and VERSION is column 2.
                        node.Process.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(1));
                        node.Process.Identity.Version = Convert.ToDouble(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        nodes.Add(node);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseFailed, ex);
            }
        }

        /// <summary>
        /// Generic function to update a rule in RULE, APPROVAL_RULE, CONSTRAINT_RULE, CSS_STYLE_SETTING table.
        /// </summary>
        /// <param name="ruleMetaData">RuleMetaData</param>
        /// <param name="sql">SQL to update</param>
        private void UpdateRule(RuleMetaData ruleMetaData, string sql)
        {
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The statement comes from the caller, and its placeholders must match the
                // parameters bound below for the rule type.
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                // A timeout of 0 lets the update run without a time limit.
                databaseCommand.CommandTimeout = 0;
                // The rule's Script is what gets written, bound as @RuleText.
                databaseAccessor.AddInParameter(databaseCommand, "@RuleText", DbType.String, ruleMetaData.Rule.Script);
                // CSS setting rules are keyed by skin id and skin version, but they are still
                // bound under the @ProcessId and @Version names, so the caller's statement must
                // use those names against its skin columns.
                if (ruleMetaData.RuleType == RuleEditorType.CssSetting)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, ruleMetaData.SkinVersion);
                    databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(ruleMetaData.SkinId));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, ruleMetaData.ProcessIdentity.Version);
                    databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(ruleMetaData.ProcessIdentity.Id));
                }


                // For example, a Constraint rule binds only @RuleText, @Version and @ProcessId,
                // while a BranchingRule also binds @NodeId and @DestNodeId.
                if (ruleMetaData.RuleType != RuleEditorType.CssSetting && ruleMetaData.RuleType != RuleEditorType.Constraint)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, ruleMetaData.NodeId);
                }
                if (ruleMetaData.RuleType == RuleEditorType.BranchingRule)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@DestNodeId", DbType.Int16, ruleMetaData.DestinationId);
                }

                // Approval and SendEmail rows are further narrowed by a fixed method name, so the
                // caller's statement must contain @MethodName for those two types.
                if (ruleMetaData.RuleType == RuleEditorType.Approval)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@MethodName", DbType.String, "FindDocuments3");
                }
                else if (ruleMetaData.RuleType == RuleEditorType.SendEmail)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@MethodName", DbType.String, "SendEmail3");
                }
                // One statement is run; if it matches no row, nothing changes and no error is
                // raised.
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseFailed, ex);
            }
        }
        #endregion
    }
}
