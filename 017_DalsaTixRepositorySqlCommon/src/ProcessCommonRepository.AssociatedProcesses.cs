/*
 * Reads, from the process tables of a SQL Server database, the milestones, resources and linked
 * processes tied to one business process. The two milestone readers look only at the process's
 * highest stored version and return null when no row qualifies, while GetResources returns an
 * empty collection instead. GetAllAssociatedProcesses asks seven readers, one per kind of link,
 * and merges their results; with recurse set, the case, completion, create-new-job and embedded
 * readers call GetAllAssociatedProcesses again for each process they find. The caller's
 * processedMaps collection is shared by the whole traversal and records every expanded map, so a
 * map reached twice is expanded only once. Database errors are rethrown as system exceptions
 * carrying ErrorCode.DatabaseError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Milestones;

using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.ErrorHandling;

using Agility.Common.Validation;

using DalsaTix.Core.Model.Interfaces.Repository;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Repository.SqlCommon
{
	public partial class ProcessCommonRepository: BaseRepository, IProcessRepository
	{
        /// <summary>
        /// Lists the pending milestones referenced by decision nodes, as one referenced association
        /// per decision, each tagged ofDecisionNode and NodeType.Decision. Returns null, not an
        /// empty collection, when no decision qualifies, so callers must test for null before
        /// iterating.
        /// </summary>
        private MilestoneAssociationCollection GetAvailableMiletoneForDecisionNodes(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // Created only on the first qualifying row; staying null is how "no milestones"
            // reaches the caller.
            MilestoneAssociationCollection availableMiletoneForDecisionNodes = null;

            try
            {
                // A new accessor is built on every call from MainDBConnectionString; nothing is
                // cached between calls.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The version comes from MAX(VERSION) in BUSINESS_PROCESS, so
                // processIdentity.Version is ignored and only the newest stored version is read.
                // Only rows with MILESTONE_PENDING_SCOPE = 1 and a non-null pending milestone are
                // returned, joined on node id, version and process id.
                string sqlStatement = @"SELECT MILESTONE_PENDING, DECISION_NAME FROM BP_NODE INNER JOIN
                            DECISION ON DECISION.NODE_ID = BP_NODE.NODE_ID WHERE BP_NODE.PROCESS_ID = @ProcessId
                            AND BP_NODE.VERSION=
                                (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId) AND 
                            BP_NODE.VERSION = DECISION.VERSION AND MILESTONE_PENDING_SCOPE = 1
                            AND MILESTONE_PENDING IS NOT NULL AND BP_NODE.PROCESS_ID = DECISION.PROCESS_ID";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                // PROCESS_ID is stored as binary, so the string id is converted to bytes; the same
                // parameter name serves both the outer filter and the MAX subquery.
                databaseAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (dataReader.Read())
                    {
                        // The query already drops null milestones; this check still keeps a null
                        // column value away from the conversion below.
                        if (!dataReader.IsDBNull(0))
                        {
                            if (availableMiletoneForDecisionNodes == null)
                            {
                                availableMiletoneForDecisionNodes = new MilestoneAssociationCollection();
                            }
                            MilestoneAssociation res = new MilestoneAssociation();
                            res.AssociationType = AssociationType.ReferencedAssociation;
                            res.Identity = new MilestoneIdentity();
                            // Column 0 is MILESTONE_PENDING, the milestone's name, read as text
                            // with the invariant culture.
                            res.Identity.Name = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            res.Usage = Usage.ofDecisionNode;
                            res.NodeIdentity = new NodeIdentity();
                            // Column 1 is DECISION_NAME, which names the node that references the
                            // milestone.
                            res.NodeIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            res.NodeIdentity.NodeType = NodeType.Decision;
                            // The association's own Id and Name are those of the owning process,
                            // not of the milestone or the node.
                            res.Id = processIdentity.Id;
                            res.Name = processIdentity.Name;
                            availableMiletoneForDecisionNodes.Add(res);
                        }
                    }
                }
            }
            catch (DbException dbEx)
            {
                // Only DbException is translated; any other exception, including validation
                // failures, propagates unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }

            return availableMiletoneForDecisionNodes;
        }

        /// <summary>
        /// Lists the completed milestones referenced by activity nodes, tagged ofCompletingNode,
        /// with the node type worked out from each activity's type. Like the decision reader it
        /// reads only the newest stored version, requires MILESTONE_COMPLETED_SCOPE = 1, and
        /// returns null when no row qualifies.
        /// </summary>
        private MilestoneAssociationCollection GetCompletedMiletoneForNodes(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            MilestoneAssociationCollection completedMiletoneForNodes = null;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Column order matters below: 0 is the milestone name, 1 the activity name, 2 the
                // numeric activity type.
                string sqlStatement = @"SELECT MILESTONE_COMPLETED, ACTIVITY_NAME, ACTIVITY_TYPE FROM BP_NODE INNER JOIN
        					ACTIVITY ON BP_NODE.NODE_ID=ACTIVITY.NODE_ID WHERE BP_NODE.PROCESS_ID=@ProcessId
        					AND BP_NODE.VERSION=
        					(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessId) AND 
                            BP_NODE.VERSION = ACTIVITY.VERSION AND MILESTONE_COMPLETED_SCOPE = 1
                            AND MILESTONE_COMPLETED IS NOT NULL AND BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                databaseAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (dataReader.Read())
                    {
                        if (!dataReader.IsDBNull(0))
                        {
                            if (completedMiletoneForNodes == null)
                            {
                                completedMiletoneForNodes = new MilestoneAssociationCollection();
                            }
                            MilestoneAssociation res = new MilestoneAssociation();
                            res.AssociationType = AssociationType.ReferencedAssociation;
                            res.Identity = new MilestoneIdentity();
                            res.Identity.Name = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            res.Usage = Usage.ofCompletingNode;
                            res.NodeIdentity = new NodeIdentity();
                            res.NodeIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            // ACTIVITY_TYPE is read as a 16-bit integer and cast straight to
                            // ActivityType, so the stored number must match an enum value for the
                            // mapping on the next line to give a meaningful node type.
                            ActivityType activityType = (ActivityType)Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            // Unlike decisions, activity rows cover several node types, so the
                            // type is mapped per row through Enums.GetNodeTypeFromActivityType
                            // rather than fixed.
                            res.NodeIdentity.NodeType = Enums.GetNodeTypeFromActivityType(activityType);
                            res.Id = processIdentity.Id;
                            res.Name = processIdentity.Name;
                            completedMiletoneForNodes.Add(res);
                        }
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }

            return completedMiletoneForNodes;
        }

        /// <summary>
        /// Returns the identities of the resources attached to one node of one exact process
        /// version, filtered by the USABLE_REQUIRED column matching resourceType. Only each
        /// resource's Id is filled in, and an empty collection comes back when nothing matches.
        /// </summary>
        private ResourceIdentityCollection GetResources(ProcessIdentity processIdentity, short nodeId, string resourceType)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // The id is checked separately from the identity because the binary conversion below
            // needs a non-empty string.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceType", resourceType);
            ArgumentValidator.ValidateNumberForNegative("nodeId", nodeId);
            ArgumentValidator.ValidateNumberForNegative("Version", processIdentity.Version);

            // Created up front, so the no-row case yields an empty collection rather than null.
            ResourceIdentityCollection resources = new ResourceIdentityCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Unlike the milestone readers, this query uses the caller's exact version rather
                // than the newest one, so the identity must already carry a concrete version.
                string sqlStatement = @"SELECT  RESOURCE_ID
								   FROM ACTIVITY_RESOURCE WHERE PROCESS_ID = @ProcessId 
								   AND NODE_ID = @NodeId 
								   AND VERSION = @Version 
								   AND USABLE_REQUIRED = @ResourceType";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                databaseAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // The double version is sent as a Decimal parameter, matching how the other
                // queries in this class pass VERSION.
                databaseAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(sqlCommand, "@NodeId", DbType.Int16, nodeId);
                databaseAccessor.AddInParameter(sqlCommand, "@ResourceType", DbType.String, resourceType);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (dataReader.Read())
                    {
                        ResourceIdentity resource = new ResourceIdentity();
                        // RESOURCE_ID is binary and is turned back into the string form used by
                        // ResourceIdentity.Id.
                        resource.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        resources.Add(resource);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }

            return resources;
        }
        
        /// <summary>
        /// Gathers every process linked to processIdentity, by case, completion, create-new-job,
        /// embedded, escalation, exception and job-variable-node links, and returns them without
        /// repeats. The readers call back into this method when recurse is true, which makes it the
        /// entry point of a depth-first walk over linked maps, bounded by processedMaps.
        /// </summary>
        private ProcessAssociationCollection GetAllAssociatedProcesses(ProcessIdentity processIdentity, bool recurse, ProcessIdentityCollection processedMaps)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("ProcessedMaps", processedMaps);

            // Version 0 is the marker the recursive callers set on each linked process; exact
            // comparison with 0.0 is intended because the value is assigned, not calculated.
            if (processIdentity.Version == 0.0)
            {
                // Since there is no version in the process identity, then get the latest version
                double latestVersion = this.GetProcessMaxVersion(processIdentity, ProcessStatusType.Completed, false);
                // This writes the resolved version back onto the caller's object, so the identity
                // passed in is changed; the latest Completed version is used, e.g. a map with
                // completed versions 1 and 3 is walked at version 3.
                processIdentity.Version = latestVersion;
            }

            // ProcessAssociationCollection is held through its List base type so AddRange can
            // merge each reader's result.
            List<ProcessAssociation> allAssociatedProcesses = new ProcessAssociationCollection();

            // Get the associated case processes
            allAssociatedProcesses.AddRange(this.GetAssociatedCaseProcesses(processIdentity, recurse, processedMaps));

            // Get the associated completion processes
            allAssociatedProcesses.AddRange(this.GetAssociatedCompletionProcesses(processIdentity, recurse, processedMaps));
            
            // Get the associated createNewJob processes
            allAssociatedProcesses.AddRange(this.GetAssociatedCreateNewJobProcesses(processIdentity, recurse, processedMaps));

            // Get the associated embedded processes
            allAssociatedProcesses.AddRange(this.GetAssociatedEmbeddedProcesses(processIdentity, recurse, processedMaps));

            // Get the associated escalation processes
            allAssociatedProcesses.AddRange(this.GetAssociatedEscalationProcesses(processIdentity, recurse, processedMaps));
            
            // Get the associated exception processes
            allAssociatedProcesses.AddRange(this.GetAssociatedExceptionProcesses(processIdentity, recurse, processedMaps));
            
            // Get the associated job variable node processes
            allAssociatedProcesses.AddRange(this.GetAssociatedJobVariableNodeProcesses(processIdentity, recurse, processedMaps));
      
            // Duplicates arise because several kinds of link, or several branches of the
            // recursion, can yield the same association. Contains uses whatever equality
            // ProcessAssociation defines, keeps the first occurrence and preserves order, and its
            // linear scan makes this step quadratic in the number of associations.
            ProcessAssociationCollection distinctAssociatedProcesses = new ProcessAssociationCollection();
            foreach (ProcessAssociation pa in allAssociatedProcesses)
            {
                if (!distinctAssociatedProcesses.Contains(pa))
                {
                    distinctAssociatedProcesses.Add(pa);
                }
            }

            return distinctAssociatedProcesses;
        }

        /// <summary>
        /// Finds processes whose ASSOCIATED_CASE_PROCESS_ID points back at processIdentity, so this
        /// is a reverse lookup: the results are the processes that name this one as their case
        /// process. With recurse set, each found process is expanded in turn through
        /// GetAllAssociatedProcesses.
        /// </summary>
        private ProcessAssociationCollection GetAssociatedCaseProcesses(ProcessIdentity processIdentity, bool recurse, ProcessIdentityCollection processedMaps)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("ProcessedMaps", processedMaps);

            // hashTable collects everything returned, including recursive results; hashTable1
            // holds only the direct links found by this query.
            ProcessAssociationCollection hashTable = new ProcessAssociationCollection();
            ProcessAssociationCollection hashTable1 = new ProcessAssociationCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // VERSION here filters the referring processes' rows by the same version number as
                // processIdentity, not by their own latest version.
                string sqlStatement = @"SELECT PROCESS_ID FROM BUSINESS_PROCESS WHERE 
							ASSOCIATED_CASE_PROCESS_ID = @ProcessID AND 
							VERSION = @Version";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                databaseAccessor.AddInParameter(sqlCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (dataReader.Read())
                    {
                        if (!dataReader.IsDBNull(0))
                        {
                            // PROCESS_ID is binary and is converted back to the string id form
                            // before building the association.
                            string processMapId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                            // GetAssociationForMap builds the association from this process to the
                            // found map, tagged with the kind of link.
                            ProcessAssociation pa = this.GetAssociationForMap(processIdentity, processMapId, AssociatedType.ofCase);

                            hashTable1.Add(pa);
                        }
                    }
                }

                // Direct links are added first, so in the merged result they come before anything
                // the recursion adds.
                hashTable.AddRange(hashTable1);

                if (recurse)
                {
                    // The loop walks hashTable1, the direct links only, while results are appended
                    // to hashTable; this keeps the enumerated collection unchanged during the loop
                    // and stops recursive results from being expanded again here.
                    foreach (ProcessAssociation pa in hashTable1)
                    {
                        ProcessIdentity processToCheck = new ProcessIdentity();
                        processToCheck.Id = pa.AssociatedProcess.Id;
                        processToCheck.Name = pa.AssociatedProcess.Name;
                        // Version 0 makes the recursive GetAllAssociatedProcesses look up the
                        // linked map's latest completed version.
                        processToCheck.Version = 0;

                        // The map is recorded before recursing, which is what ends cycles. Trace A
                        // links to B and B links to A: expanding A records B and recurses; B finds
                        // A, records A and recurses; A finds B already recorded and stops.
                        if (!this.IsMapAlreadyProcessed(processToCheck, processedMaps))
                        {
                            processedMaps.Add(processToCheck);
                            hashTable.AddRange(this.GetAllAssociatedProcesses(processToCheck, recurse, processedMaps));
                        }
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }

            return hashTable;
        }

        /// <summary>
        /// Reads the completion event map named on this process's own BUSINESS_PROCESS row at the
        /// given version, and with recurse set expands it like the other readers.
        /// </summary>
        private ProcessAssociationCollection GetAssociatedCompletionProcesses(ProcessIdentity processIdentity, bool recurse, ProcessIdentityCollection processedMaps)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("ProcessedMaps", processedMaps);

            ProcessAssociationCollection hashTable = new ProcessAssociationCollection();
            ProcessAssociationCollection hashTable1 = new ProcessAssociationCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // This queries the process's own row, so at most one map id per version is
                // expected, and a null column simply yields no association.
                string sqlStatement = @"SELECT COMPLETION_EVENT_MAP_ID FROM BUSINESS_PROCESS WHERE 
							BUSINESS_PROCESS.PROCESS_ID = @ProcessID AND 
							BUSINESS_PROCESS.VERSION = @Version";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                databaseAccessor.AddInParameter(sqlCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (dataReader.Read())
                    {
                        if (!dataReader.IsDBNull(0))
                        {
                            string processMapId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                            // The link is tagged ofCompletion so callers can tell it apart from
                            // the other kinds in the merged result.
                            ProcessAssociation pa = this.GetAssociationForMap(processIdentity, processMapId, AssociatedType.ofCompletion);

                            hashTable1.Add(pa);
                        }
                    }
                }

                hashTable.AddRange(hashTable1);

                if (recurse)
                {
                    foreach (ProcessAssociation pa in hashTable1)
                    {
                        ProcessIdentity processToCheck = new ProcessIdentity();
                        processToCheck.Id = pa.AssociatedProcess.Id;
                        processToCheck.Name = pa.AssociatedProcess.Name;
                        processToCheck.Version = 0;

                        if (!this.IsMapAlreadyProcessed(processToCheck, processedMaps))
                        {
                            processedMaps.Add(processToCheck);
                            // The recursive result is merged into hashTable only; hashTable1, the
                            // collection being enumerated, is left unchanged.
                            hashTable.AddRange(this.GetAllAssociatedProcesses(processToCheck, recurse, processedMaps));
                        }
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }

            return hashTable;
        }

        /// <summary>
        /// Finds the processes that create-new-job activities of this process base their new jobs
        /// on, and with recurse set expands each one.
        /// </summary>
        private ProcessAssociationCollection GetAssociatedCreateNewJobProcesses(ProcessIdentity processIdentity, bool recurse, ProcessIdentityCollection processedMaps)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("ProcessedMaps", processedMaps);

            ProcessAssociationCollection hashTable = new ProcessAssociationCollection();
            ProcessAssociationCollection hashTable1 = new ProcessAssociationCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Each row pairs the target process column with the activity's type; the join
                // matches node id, process id and version so each new-job row meets its own
                // activity.
                string sqlStatement = @"SELECT PROCESS_TO_BASE_JOB_ON, ACT.ACTIVITY_TYPE FROM ACTIVITY_NEW_JOB ANJ JOIN ACTIVITY ACT ON ANJ.NODE_ID= ACT.NODE_ID AND ACT.PROCESS_ID = ANJ.PROCESS_ID AND 
                            ACT.VERSION= ANJ.VERSION WHERE 
                            ANJ.PROCESS_ID = @ProcessID AND 
							ACT.VERSION = @Version";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                databaseAccessor.AddInParameter(sqlCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, processIdentity.Version);

                // Reading the rows and building the associations is handed to ExtractProcessMaps2
                // along with the prepared accessor and command, so the reader loop here has no
                // null check of its own.
                hashTable1.AddRange(this.ExtractProcessMaps2(processIdentity, databaseAccessor, sqlCommand));
                hashTable.AddRange(hashTable1);
                
                if (recurse)
                {
                    // As in the other readers, only the direct links in hashTable1 are expanded.
                    foreach (ProcessAssociation pa in hashTable1)
                    {
                        ProcessIdentity processToCheck = new ProcessIdentity();
                        processToCheck.Id = pa.AssociatedProcess.Id;
                        processToCheck.Name = pa.AssociatedProcess.Name;
                        processToCheck.Version = 0;

                        if (!this.IsMapAlreadyProcessed(processToCheck, processedMaps))
                        {
                            processedMaps.Add(processToCheck);
                            hashTable.AddRange(this.GetAllAssociatedProcesses(processToCheck, recurse, processedMaps));
                        }

                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }

            return hashTable;
        }

        /// <summary>
        /// Finds the maps embedded in this process through its embedded nodes at the given version,
        /// and with recurse set expands each one.
        /// </summary>
        private ProcessAssociationCollection GetAssociatedEmbeddedProcesses(ProcessIdentity processIdentity, bool recurse, ProcessIdentityCollection processedMaps)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("ProcessedMaps", processedMaps);

            ProcessAssociationCollection hashTable = new ProcessAssociationCollection();
            ProcessAssociationCollection hashTable1 = new ProcessAssociationCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // EMBEDDED_ITEM lives on the node row itself, so no join is needed; the node type
                // parameter picks out only embedded nodes.
                string sqlStatement = @"SELECT EMBEDDED_ITEM FROM BP_NODE WHERE 
							BP_NODE.PROCESS_ID = @ProcessID AND 
							BP_NODE.VERSION = @Version AND 
							BP_NODE.NODE_TYPE = @NodeType";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                databaseAccessor.AddInParameter(sqlCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // The enum is cast to int to match the Int32 parameter type used for NODE_TYPE.
                databaseAccessor.AddInParameter(sqlCommand, "@NodeType", DbType.Int32, (int)NodeType.Embedded);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (dataReader.Read())
                    {
                        if (!dataReader.IsDBNull(0))
                        {
                            // Here the map id is read as text rather than binary, so
                            // Convert.ToString is used instead of BinaryConverter, and surrounding
                            // whitespace is trimmed before the id is used to build the association
                            // and to check processedMaps.
                            string processMapId = System.Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                            ProcessAssociation pa = this.GetAssociationForMap(processIdentity, processMapId, AssociatedType.ofEmbedded);

                            hashTable1.Add(pa);
                        }
                    }
                }

                hashTable.AddRange(hashTable1);

                if (recurse)
                {
                    foreach (ProcessAssociation pa in hashTable1)
                    {
                        ProcessIdentity processToCheck = new ProcessIdentity();
                        processToCheck.Id = pa.AssociatedProcess.Id;
                        processToCheck.Name = pa.AssociatedProcess.Name;
                        processToCheck.Version = 0;

                        // processedMaps is shared with every other reader, so a map already
                        // expanded through any kind of link is skipped here too.
                        if (!this.IsMapAlreadyProcessed(processToCheck, processedMaps))
                        {
                            processedMaps.Add(processToCheck);
                            hashTable.AddRange(this.GetAllAssociatedProcesses(processToCheck, recurse, processedMaps));
                        }
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }

            return hashTable;
        }
	}
}
