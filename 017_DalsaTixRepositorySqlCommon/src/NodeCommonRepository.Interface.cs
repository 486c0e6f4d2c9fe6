/*
 * Fills in process and node details from the repository database: it checks embedded processes and
 * names them, loads a process's capture activities, lists library activities, and marks activities
 * and scripts as library items. GetEmbeddedProcessInfo and GetEmbeddedProcessName both read
 * through ReadProcessNameAndVersion, which picks either an exact version or the highest stored
 * one. GetCaptureNodes filters the summaries from GetNodes and loads each matching node on its
 * own. Database failures from the queries are rethrown as system-unavailable errors; other
 * exceptions pass through unchanged.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Upgrade;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class NodeCommonRepository
    {
        /// <summary>
        /// The library items are the activities of this process, version 1.0, node 0, told apart
        /// by their names (see GetNodes).
        /// </summary>
        private const string LibraryProcessId = "C538E8620E9211D3817300104B71BA14";

        /// <summary>
        /// Checks that the embedded process exists and gives the identity its name; version 0
        /// means the latest version, which the identity then gets.
        /// </summary>
        public void GetEmbeddedProcessInfo(ProcessIdentity embeddedProcess)
        {
            ArgumentValidator.ValidateForNotNull("embeddedProcess", embeddedProcess);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("embeddedProcess.Id", embeddedProcess.Id);

            // A version of 0 or less asks for the highest stored version, so the identity can come
            // back with a different version than it went in with, for example 0 becoming 3.0.
            ProcessIdentity stored = ReadProcessNameAndVersion(embeddedProcess.Id, embeddedProcess.Version);
            if (stored == null)
            {
                // When no row matches, the identity is left untouched and a user error is raised.
                throw ExceptionHandler.CreateUserException(ErrorCode.ProcessDoesNotExist, null);
            }
            embeddedProcess.Name = stored.Name;
            embeddedProcess.Version = stored.Version;
        }

        /// <summary>
        /// Gives the embedded process of the node the name of its latest version.
        /// </summary>
        public void GetEmbeddedProcessName(EmbeddedProcessNode embeddedProcessNode)
        {
            ArgumentValidator.ValidateForNotNull("embeddedProcessNode", embeddedProcessNode);
            ArgumentValidator.ValidateForNotNull("embeddedProcessNode.ProcessIdentity", embeddedProcessNode.ProcessIdentity);

            // Version 0 always reads the latest version; unlike GetEmbeddedProcessInfo, a missing
            // process is not an error and the name simply stays as it was.
            ProcessIdentity stored = ReadProcessNameAndVersion(embeddedProcessNode.ProcessIdentity.Id, 0);
            if (stored != null)
            {
                embeddedProcessNode.ProcessIdentity.Name = stored.Name;
            }
        }

        /// <summary>
        /// The capture activities of the process, each loaded with its settings.
        /// </summary>
        public NodeCollection GetCaptureNodes(ProcessIdentity process)
        {
            ArgumentValidator.ValidateForNotNull("process", process);

            NodeCollection nodes = new NodeCollection();
            foreach (NodeSummary nodeSummary in this.GetNodes(process))
            {
                // Only node types that Enums counts as capture activities pass; every other
                // summary is skipped.
                if (Enums.IsCaptureActivity((short)nodeSummary.Identity.NodeType))
                {
                    Node node = NodeFactory.CreateNode(nodeSummary.Identity.NodeType, nodeSummary.Identity, new ProcessSummary(process));
                    // Each capture node is loaded with its own repository call, so a process with
                    // n capture nodes costs n loads after the one GetNodes call.
                    RepositoryPersister.LoadFromRepository(node);
                    nodes.Add(node);
                }
            }
            return nodes;
        }

        /// <summary>
        /// Lists every activity stored at node 0 of the library process, sorted by name; each
        /// summary gets node id 0, its trimmed name and a node type mapped from its activity type.
        /// No rows give an empty collection.
        /// </summary>
        public LibraryNodeSummaryCollection GetLibraryNodes()
        {
            LibraryNodeSummaryCollection libraryNodes = new LibraryNodeSummaryCollection();
            ProcessIdentity libraryProcess = new ProcessIdentity { Id = LibraryProcessId, Version = 1.0 };
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(
                    @"SELECT ACTIVITY_NAME, ACTIVITY_TYPE FROM ACTIVITY
                      WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = 0 ORDER BY ACTIVITY_NAME");
                // The string id is converted to bytes to match the binary PROCESS_ID column.
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(libraryProcess.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, libraryProcess.Version);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        var libraryNode = new LibraryNodeSummary { ProcessSummary = new ProcessSummary(libraryProcess) };
                        // Every library item shares node id 0, so only its name tells it apart.
                        libraryNode.Identity.Id = 0;
                        libraryNode.Identity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        libraryNode.Identity.NodeType = Enums.GetNodeTypeFromActivityType((ActivityType)Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture));
                        libraryNodes.Add(libraryNode);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped; a bad conversion of a column value escapes as it
                // is.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorSystemNotAvailable, dbException);
            }
            return libraryNodes;
        }

        /// <summary>
        /// Marks the activity as the library item of its name, so that its details are read from
        /// the library by that name.
        /// </summary>
        public void GetLibraryActivityNodeDetails(ActivityNode activityNode)
        {
            if (activityNode == null)
            {
                // A null node is ignored silently rather than rejected, unlike the other public
                // methods here.
                return;
            }
            activityNode.IsLibraryItem = true;
            activityNode.LibraryItemName = activityNode.Identity.Name;
        }

        /// <summary>
        /// Reads the script of the library item of the activity's name.
        /// </summary>
        public void GetLibraryScriptActivityDetails(ScriptActivity scriptActivity)
        {
            ArgumentValidator.ValidateForNotNull("scriptActivity", scriptActivity);

            // The flag is set before the call, so the script activity is already marked as a
            // library item when GetScriptActivity reads it.
            scriptActivity.IsLibraryItem = true;
            RepositoryFactory.CreateActivityRepository().GetScriptActivity(scriptActivity);
        }

        /// <summary>
        /// Name and version of the process; version 0 asks for the latest one. Null when there
        /// is no such process.
        /// </summary>
        private ProcessIdentity ReadProcessNameAndVersion(string processId, double version)
        {
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // For version 2.5 the text ends in "VERSION = @Version"; for 0 it compares against
                // a subquery for the maximum version that reuses @ProcessId.
                string sql = @"SELECT PROCESS_NAME, VERSION FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND VERSION = "
                             + (version > 0 ? "@Version" : "(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)");
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                // @Version is bound only when the SQL text contains it, so the parameter list
                // always matches the placeholders.
                if (version > 0)
                {
                    dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, version);
                }

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is read; no row means the process, or that exact version,
                    // does not exist.
                    if (!reader.Read())
                    {
                        return null;
                    }
                    return new ProcessIdentity
                    {
                        Id = processId,
                        Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim(),
                        Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture)
                    };
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorSystemNotAvailable, dbException);
            }
        }
    }
}
