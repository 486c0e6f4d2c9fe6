/*
 * Runs one-off upgrade writes against the main SQL Server database. It pushes caller-supplied
 * variables, linked servers, web services and import connections through per-item updaters, and
 * rewrites the stored server settings XML. It recalculates activity design-time types and copies
 * them to live activities, builds integration site references for processes and forms, patches an
 * expression node's mapping XML, and drops legacy site columns. Each SQL method opens its own
 * DatabaseAccessor on MainDBConnectionString with an unlimited command timeout. Both design-time
 * type methods update ACTIVITY first and only then copy into LIVE_ACTIVITY, so the live rows
 * reflect whatever ACTIVITY holds at that moment.
 */
#region

using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.LinkedServers;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.Processes;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
#endregion

namespace DalsaTix.Repository.SqlCommon
{
    public partial class UpgradeCommonRepository : BaseRepository, IUpgradeRepository
    {
        #region Public Methods

        /// <summary>
        /// Creates one IVariableRepository and reuses it for every variable in the loop. Unlike
        /// most methods here, a DbException is wrapped as a user exception rather than a system
        /// exception, still with DataSourceFailure. If one variable fails, the loop stops and the
        /// variables already handled stay updated.
        /// </summary>
        public void UpdateServerVariablesForUpgrade(VariableValueCollection updatedVariables)
        {
            ArgumentValidator.ValidateForNotNull("updatedVariables", updatedVariables);

            try
            {
                IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();
                foreach (VariableValue updatedVariableValue in updatedVariables)
                {
                    UpdateServerVariableValueForUpgrade(updatedVariableValue, variableRepository);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DataSourceFailure, dbException);
            }
        }

        /// <summary>
        /// This method has no try/catch, so whatever the linked server repository throws reaches
        /// the caller unwrapped. An empty collection makes no repository calls at all.
        /// </summary>
        public void UpdateLinkedServersForUpgrade(LinkedServerCollection linkedServers)
        {
            ArgumentValidator.ValidateForNotNull("linkedServers", linkedServers);

            ILinkedServerRepository linkedServerRepository = RepositoryFactory.CreateLinkedServerRepository();
            foreach (LinkedServer linkedServer in linkedServers)
            {
                linkedServerRepository.UpdateLinkedServer(linkedServer);
            }
        }

        /// <summary>
        /// Each web service is handed to the per-item helper in collection order. The first failure
        /// ends the loop, leaving earlier items already processed.
        /// </summary>
        public void UpdateWebServicesForUpgrade(WebServiceCollection webServices)
        {
            ArgumentValidator.ValidateForNotNull("webServices", webServices);
            
            foreach (WebService webService in webServices)
            {
                UpdateWebServiceForUpgrade(webService);
            }
        }

        /// <summary>
        /// Works the same way as the web service loop: one helper call per connection, in order,
        /// stopping at the first exception.
        /// </summary>
        public void UpdateImportConnectionsForUpgrade(ImportConnectionCollection importConnections)
        {
            ArgumentValidator.ValidateForNotNull("importConnections", importConnections);
            
            foreach (ImportConnection importConnection in importConnections)
            {
                UpdateImportConnectionForUpgrade(importConnection);
            }
        }

        /// <summary>
        /// Replaces the SERVER_SETTINGS value of the SERVER_DATA table with a freshly serialized
        /// copy of the given entity.
        /// </summary>
        public void UpdateServerSettings(ServerSettingsServerEntity serverSettings)
        {
            string sqlCommand = string.Empty;
            try
            {
                DatabaseAccessor dataAccessor = new DatabaseAccessor(this.MainDBConnectionString,
                    DatabaseType.SqlServer);
                DatabaseCommand dbCommand = null;

                // There is no WHERE clause, so every row in SERVER_DATA receives the same settings
                // XML.
                sqlCommand = @"UPDATE SERVER_DATA SET SERVER_SETTINGS = @ServerSettings";

                dbCommand = dataAccessor.GetSqlStringCommand(sqlCommand);
                dbCommand.CommandTimeout = 0;
                // Whatever root element the serializer emits ends up nested inside an outer
                // ServerSettingsServerEntity element built by the StringBuilder.
                string serverSettingsXml = XmlConverter.ConvertToXml(serverSettings);
                StringBuilder builder = new StringBuilder();
                builder.Append("<ServerSettingsServerEntity>");
                // Only this exact declaration text is removed before wrapping. This keeps the
                // declaration from landing in the middle of the stored document, after the outer
                // start tag.
                serverSettingsXml = serverSettingsXml.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", string.Empty);
                builder.Append(serverSettingsXml);
                builder.Append("</ServerSettingsServerEntity>");

                dataAccessor.AddInParameter(dbCommand, "@ServerSettings", DbType.String, builder.ToString());

                dataAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (Exception dbException)
            {
                // Catches every exception, not only DbException, so XML conversion errors are also
                // raised as a DataSourceFailure system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataSourceFailure, dbException);
            }
        }

        /// <summary>
        /// Works in three phases. It first loads .NET activities whose design-time type is still
        /// Undefined, then writes a computed type to each row, and finally copies types from
        /// ACTIVITY to LIVE_ACTIVITY. The reader is disposed before any update runs.
        /// </summary>
        public void UpdateDesignTimeTypeForCustomNodes()
        {
            // The join matches detail rows to activities on process id, version, node id and
            // activity name. Only activities still marked Undefined are picked up, so a second run
            // finds nothing left to fix.
            string getSetupNodesQuery = @"SELECT DOTNET_ACTIVITY_DETAIL.CLASS_NAME ,DOTNET_ACTIVITY_DETAIL.METHOD_NAME ,DOTNET_ACTIVITY_DETAIL.PARAMS_MAPPING_XML ,
                                  DOTNET_ACTIVITY_DETAIL.PROCESS_ID ,DOTNET_ACTIVITY_DETAIL.VERSION ,DOTNET_ACTIVITY_DETAIL.NODE_ID, ACTIVITY.ACTIVITY_TYPE
                           FROM DOTNET_ACTIVITY_DETAIL 
                           INNER JOIN ACTIVITY 
                           ON DOTNET_ACTIVITY_DETAIL.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
	                       DOTNET_ACTIVITY_DETAIL.VERSION = ACTIVITY.VERSION AND
                           DOTNET_ACTIVITY_DETAIL.NODE_ID = ACTIVITY.NODE_ID AND 
                           ACTIVITY.ACTIVITY_NAME = DOTNET_ACTIVITY_DETAIL.ACTIVITY_NAME     
                           WHERE ACTIVITY.DESIGN_TIME_TYPE = @DesignTimeType";

            DotNetActivityCollection dotNetActivities = new DotNetActivityCollection();
            
            try
            { 
                DatabaseAccessor dataAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dataAccessor.GetSqlStringCommand(getSetupNodesQuery);
                dbCommand.CommandTimeout = 0;
                dataAccessor.AddInParameter(dbCommand, "@DesignTimeType", DbType.Int16, (short)NodeType.Undefined);

                using (DatabaseReader reader = dataAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        DotNetActivity dotNetActivity = new DotNetActivity();
                        dotNetActivity.Process = new ProcessSummary();
                        dotNetActivity.Process.Identity = new ProcessIdentity();

                        // The column indexes follow the SELECT list: 0 class, 1 method, 2 mapping
                        // XML, 3 process id, 4 version, 5 node id, 6 activity type. Reordering the
                        // query means changing these indexes too.
                        dotNetActivity.ClassName = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        dotNetActivity.MethodName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        dotNetActivity.ParamsMappingXML = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        // PROCESS_ID is stored as binary and held in memory as a string. The
                        // update converts it back with ConvertStringToByte so the WHERE clause
                        // matches the same bytes.
                        dotNetActivity.Process.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                        dotNetActivity.Process.Identity.Version = Convert.ToDouble(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        dotNetActivity.Identity.Id = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // NodeType comes only from ACTIVITY_TYPE. The design-time type written
                        // later is computed from the whole activity, including class, method and
                        // mapping XML.
                        dotNetActivity.NodeType = Enums.GetNodeTypeFromActivityType((ActivityType)Convert.ToInt16(reader.GetColumnValue(6), CultureInfo.InvariantCulture));

                        dotNetActivities.Add(dotNetActivity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataSourceFailure, dbException);
            }

             // The update runs once per collected activity and matches on process id, version and
             // node id. Activity name is not part of this match, unlike the join above.
             string updateQuery = @"UPDATE ACTIVITY SET DESIGN_TIME_TYPE = @DesignTimeType WHERE PROCESS_ID=@ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";

            // Each update uses a new accessor and command. A DbException on any row stops the
            // loop, leaving earlier rows updated and the live copy step not yet run.
            foreach (DotNetActivity dotNetActivity in dotNetActivities)
            {
                short dotNetActivityDesignTime = (short)Enums.GetDesignTimeNodeType(dotNetActivity);
                try
                {
                    DatabaseAccessor dataAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                    DatabaseCommand dbCommand = dataAccessor.GetSqlStringCommand(updateQuery);
                    dbCommand.CommandTimeout = 0;
                    dataAccessor.AddInParameter(dbCommand, "@DesignTimeType", DbType.Int16, dotNetActivityDesignTime);
                    dataAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(dotNetActivity.Process.Identity.Id));
                    // Version was read as a double but is sent as Decimal to match the column used
                    // in the WHERE clause.
                    dataAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, dotNetActivity.Process.Identity.Version);
                    dataAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, dotNetActivity.Identity.Id);
                    dataAccessor.ExecuteNonQuery(dbCommand);
                }
                catch (DbException dbException)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DataSourceFailure, dbException);
                }
            }

            // Copies DESIGN_TIME_TYPE to every LIVE_ACTIVITY row that has a matching ACTIVITY on
            // process, version and node id. This covers all such rows, not only the ones changed
            // above.
            string updateLiveNodeTypeQuery = @"UPDATE LIVE_ACTIVITY SET LIVE_ACTIVITY.DESIGN_TIME_TYPE = ACTIVITY.DESIGN_TIME_TYPE
                                             FROM LIVE_ACTIVITY 
                                             INNER JOIN ACTIVITY ON LIVE_ACTIVITY.PROCESS_ID = ACTIVITY.PROCESS_ID AND LIVE_ACTIVITY.VERSION = ACTIVITY.VERSION
                                             AND LIVE_ACTIVITY.NODE_ID = ACTIVITY.NODE_ID ";
            try
            {
                DatabaseAccessor dataAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dataAccessor.GetSqlStringCommand(updateLiveNodeTypeQuery);
                dbCommand.CommandTimeout = 0;
                dataAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataSourceFailure, dbException);
            }
        }

        /// <summary>
        /// Collects nodes that touch integration sites and derives process references from them.
        /// The sources are .NET activities whose design-time type is in a fixed list, plus nodes
        /// added by the web service and KCM/sign helpers. The resulting references are saved
        /// through the process repository.
        /// </summary>
        public void AddProcessIntegrationSiteReferences()
        {
            string nodeTypesSqlString = string.Empty;

            // Builds the SQL IN list from enum values formatted with the invariant culture, so the
            // list holds only numeric literals. There are 24 placeholders and 24 arguments.
            // ExportProcess appears twice, which does not change which rows IN matches.
            nodeTypesSqlString = string.Format(CultureInfo.InvariantCulture,
                @"{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, 
                                            {10}, {11}, {12}, {13}, {14}, {15}, {16}, {17}, {18}, {19},{20},
                                            {21}, {22}, {23}",
                ((short)NodeType.WebServiceCall),
                 ((short)NodeType.WebServiceWithEndPointCall),
                 ((short)NodeType.WorkBasketSave),
                 ((short)NodeType.KCMInsert),
                 ((short)NodeType.WorkBasketSaveByDataLabel),
                 ((short)NodeType.WorkBasketCleanUpByDataLabel),
                 ((short)NodeType.WorkBasketSaveByDataObject),
                 ((short)NodeType.WorkBasketCleanUpByDataObject),
                 ((short)NodeType.ExportProcess),
                 ((short)NodeType.ExportProcess),
                 ((short)NodeType.BatchLog),
                 ((short)NodeType.CreateMessage),
                 ((short)NodeType.DispatchMessage),
                 ((short)NodeType.SetTargetProcess),
                 ((short)NodeType.SetTargetProcessWork),
                 ((short)NodeType.SetTargetProcessInstance),
                 ((short)NodeType.NotifyMessage),
                 ((short)NodeType.KCMFetch),
                 ((short)NodeType.WorkBasketReset),
                 ((short)NodeType.KCMUpdate),
                 ((short)NodeType.ImportProcess),
                 ((short)NodeType.SignExecuteAction),
                 ((short)NodeType.SignDataUpdate),
                 ((short)NodeType.SignReleaseApproval)
                 );
            // Unlike the custom-node query, this one reads DESIGN_TIME_TYPE and the assembly
            // columns but not NODE_ID. The activities built from it therefore carry no node id.
            string getSetupNodesQuery = @"SELECT ACTIVITY.ACTIVITY_TYPE,ACTIVITY.DESIGN_TIME_TYPE,
                           PARAMS_MAPPING_XML, DOTNET_ACTIVITY_DETAIL.PROCESS_ID, DOTNET_ACTIVITY_DETAIL.VERSION, 
                           CLASS_NAME, ASSEMBLY_ID, ASSEMBLY_LOAD_TYPE, ASSEMBLY_NAME, METHOD_NAME
                           FROM DOTNET_ACTIVITY_DETAIL 
                           INNER JOIN ACTIVITY 
                           ON DOTNET_ACTIVITY_DETAIL.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
	                       DOTNET_ACTIVITY_DETAIL.VERSION = ACTIVITY.VERSION AND
                           DOTNET_ACTIVITY_DETAIL.NODE_ID = ACTIVITY.NODE_ID AND 
                           ACTIVITY.ACTIVITY_NAME = DOTNET_ACTIVITY_DETAIL.ACTIVITY_NAME     
                           WHERE ACTIVITY.DESIGN_TIME_TYPE IN (" + nodeTypesSqlString + ")";

            NodeCollection nodes = new NodeCollection();
                 
            try
            {
                DatabaseAccessor dataAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dataAccessor.GetSqlStringCommand(getSetupNodesQuery);
                dbCommand.CommandTimeout = 0;

                using (DatabaseReader reader = dataAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        DotNetActivity dotNetActivity = new DotNetActivity();

                        // Column indexes follow the SELECT list: 0 activity type, 1 design-time
                        // type, 2 mapping XML, 3 process id, 4 version, 5 class, 6 assembly id, 7
                        // load type, 8 assembly name, 9 method.
                        dotNetActivity.NodeType = Enums.GetNodeTypeFromActivityType((ActivityType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture));
                        dotNetActivity.DesignTimeType = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        dotNetActivity.ParamsMappingXML = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();

                        dotNetActivity.Process = new ProcessSummary();
                        dotNetActivity.Process.Identity = new ProcessIdentity();
                        dotNetActivity.Process.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                        dotNetActivity.Process.Identity.Version = Convert.ToDouble(reader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        dotNetActivity.ClassName = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        dotNetActivity.AssemblyId = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        dotNetActivity.AssemblyLoadType = Convert.ToInt16(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        dotNetActivity.AssemblyName = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
                        dotNetActivity.MethodName = Convert.ToString(reader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
                        nodes.Add(dotNetActivity);
                    }
                }

                // Both helpers append to the same collection inside the try block, so a
                // DbException they raise is wrapped the same way as one from the reader.
                this.GetWebServiceNodes(nodes);
                this.GetKcmAndSignDocNodes(nodes);

                ProcessReferenceCollection processReferences = new ProcessReferenceCollection();


                // The associater turns the combined node list into reference records. These are
                // then stored in one call, with true passed as the repository's second argument.
                processReferences = new IntegrationAssociater().GetIntegrationSiteReferencesFromProcessNodes(nodes);
                RepositoryFactory.CreateProcessRepository().AddProcessReferences(processReferences, true);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataSourceFailure, dbException);
            }
        }

        /// <summary>
        /// Delegates straight to the form repository after the null check. No DbException wrapping
        /// happens here.
        /// </summary>
        public void AddFormIntegrationSiteReference(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            RepositoryFactory.CreateFormRepository().AddFormReferences(form, true);
        }

        /// <summary>
        /// For every activity whose DESIGN_TIME_TYPE is not Undefined, reads the stored number and
        /// treats it as an ActivityType. It maps that to a NodeType and writes the NodeType number
        /// back. Live activities are then refreshed from ACTIVITY.
        /// </summary>
        public void UpdateDesignTimeTypeForNonCustomNodes()
        {
            // This query reads ACTIVITY alone, with no join to the .NET detail table, so it covers
            // activities of every kind.
            string getSetupNodesQuery = @"SELECT ACTIVITY.PROCESS_ID,
                                  ACTIVITY.VERSION,
                                  ACTIVITY.NODE_ID,
                                  ACTIVITY.DESIGN_TIME_TYPE
                           FROM ACTIVITY     
                           WHERE ACTIVITY.DESIGN_TIME_TYPE <> @DesignTimeType";

            NodeCollection nodes = new NodeCollection();

            try
            {
                DatabaseAccessor dataAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dataAccessor.GetSqlStringCommand(getSetupNodesQuery);
                dbCommand.CommandTimeout = 0;
                dataAccessor.AddInParameter(dbCommand, "@DesignTimeType", DbType.Int16, (short)NodeType.Undefined);

                using (DatabaseReader reader = dataAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        Node node = new Node();
                        node.Process = new ProcessSummary();
                        node.Process.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        node.Process.Identity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        node.Identity.Id = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // Column 3 here is DESIGN_TIME_TYPE, not ACTIVITY_TYPE. The stored
                        // design-time value is passed through the activity-to-node mapping. For
                        // example, a stored value v becomes
                        // (short)GetNodeTypeFromActivityType((ActivityType)v).
                        node.NodeType = Enums.GetNodeTypeFromActivityType((ActivityType)Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture));

                        nodes.Add(node);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataSourceFailure, dbException);
            }

            // Like the custom-node update, this matches rows by process id, version and node id,
            // with a separate command per node.
            string updateQuery = @"UPDATE ACTIVITY SET DESIGN_TIME_TYPE = @DesignTimeType WHERE PROCESS_ID=@ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";

            // A failure part-way leaves earlier rows rewritten while later ones keep their old
            // value, and the live copy below does not run.
            foreach (Node node in nodes)
            {
                try
                {
                    DatabaseAccessor dataAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                    DatabaseCommand dbCommand = dataAccessor.GetSqlStringCommand(updateQuery);
                    dbCommand.CommandTimeout = 0;
                    dataAccessor.AddInParameter(dbCommand, "@DesignTimeType", DbType.Int16, (short)node.NodeType);
                    dataAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(node.Process.Identity.Id));
                    dataAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, node.Process.Identity.Version);
                    dataAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, node.Identity.Id);
                    dataAccessor.ExecuteNonQuery(dbCommand);
                }
                catch (DbException dbException)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DataSourceFailure, dbException);
                }
            }

            // Runs only after every ACTIVITY update succeeds, mirroring the new values into all
            // matching LIVE_ACTIVITY rows.
            string updateLiveNodeTypeQuery = @"UPDATE LIVE_ACTIVITY SET LIVE_ACTIVITY.DESIGN_TIME_TYPE = ACTIVITY.DESIGN_TIME_TYPE
                                             FROM LIVE_ACTIVITY 
                                             INNER JOIN ACTIVITY ON LIVE_ACTIVITY.PROCESS_ID = ACTIVITY.PROCESS_ID AND LIVE_ACTIVITY.VERSION = ACTIVITY.VERSION
                                             AND LIVE_ACTIVITY.NODE_ID = ACTIVITY.NODE_ID ";
            try
            {
                DatabaseAccessor dataAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dataAccessor.GetSqlStringCommand(updateLiveNodeTypeQuery);
                dbCommand.CommandTimeout = 0;
                dataAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataSourceFailure, dbException);
            }
        }

        /// <summary>
        /// Overwrites only PARAMS_MAPPING_XML on the DOTNET_ACTIVITY_DETAIL rows matching the
        /// node's process id, version and node id. The number of affected rows is not checked, so a
        /// node with no matching row completes silently.
        /// </summary>
        public void UpdateExpressionNode(DotNetActivity expressionNode)
        {
            ArgumentValidator.ValidateForNotNull("expressionNode", expressionNode);

            try
            {
                DatabaseAccessor dataAccessor = new DatabaseAccessor(this.MainDBConnectionString,
                    DatabaseType.SqlServer);

                string activityUpdateSql = @"UPDATE DOTNET_ACTIVITY_DETAIL SET
                                    PARAMS_MAPPING_XML = @MappingXML
                                WHERE PROCESS_ID =@ProcessId and VERSION=@Version and NODE_ID = @NodeId";
                DatabaseCommand dbCommand = null;
                dbCommand = dataAccessor.GetSqlStringCommand(activityUpdateSql);
                dbCommand.CommandTimeout = 0;
                
                
                dataAccessor.AddInParameter(dbCommand, "@MappingXML", DbType.String, expressionNode.ParamsMappingXML);
                // The process id string is converted back to the binary form used by the
                // PROCESS_ID column, the same way the readers above convert it to text.
                dataAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(expressionNode.Process.Identity.Id));
                dataAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, expressionNode.Process.Identity.Version);
                dataAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, expressionNode.Identity.Id);
                dataAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataSourceFailure, dbException);
            }
        }

        /// <summary>
        /// Removes the theme foreign key and five legacy columns from SITE in one batch.
        /// </summary>
        public void DropSiteLegacyColumns()
        {
            // The format string has no placeholders, so string.Format returns the SQL unchanged.
            // The constraint is dropped first because SQL Server refuses to drop THEME_ID while
            // FK_THEME still references it.
            string updateSiteLegacyColumnSql = string.Format(CultureInfo.InvariantCulture,
               @" ALTER TABLE SITE DROP CONSTRAINT FK_THEME;
                            ALTER TABLE SITE DROP COLUMN THEME_ID;
                            ALTER TABLE SITE DROP COLUMN DEFAULT_FORM_ID;
                            ALTER TABLE SITE DROP COLUMN HEADER_FORM_ID;
                            ALTER TABLE SITE DROP COLUMN HORIZONTAL_NAVIGATION_ID;
                            ALTER TABLE SITE DROP COLUMN VERTICAL_NAVIGATION_ID;");

            try
            {
                DatabaseAccessor dataAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = null;

                dbCommand = dataAccessor.GetSqlStringCommand(updateSiteLegacyColumnSql);
                dbCommand.CommandTimeout = 0;
               
                // Running this a second time fails because the constraint and columns are already
                // gone. The resulting DbException is raised as a DataSourceFailure system
                // exception.
                dataAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataSourceFailure, dbException);
            }
        }
        #endregion Public Methods
    }
}
