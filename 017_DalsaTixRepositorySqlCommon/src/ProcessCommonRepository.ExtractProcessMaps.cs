/*
 * Builds collections of process-map associations from the service database by running SQL that
 * links one process id to other process ids. Each Get... method builds a command whose @ProcessID
 * parameter is the process id, usually as binary. It then either passes the command to a shared
 * reader or reads the rows itself, turning each non-null id in the first column into a
 * ProcessAssociation through GetAssociationForMap. That helper looks up the associated map's
 * latest version and name, and tolerates deleted or missing processes. Some queries also return a
 * second column that decides the association type.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        /// <summary>
        /// Gets the association for map.
        /// </summary>
        /// <param name="parentProcess">The parent process.</param>
        /// <param name="associatedMapId">The associated map id.</param>
        /// <param name="associatedType">Type of the associated.</param>
        /// <returns></returns>
        private ProcessAssociation GetAssociationForMap(ProcessIdentity parentProcess, string associatedMapId, AssociatedType associatedType)
        {
            // set the parent map name
            ProcessAssociation processAssociation = new ProcessAssociation();
            // AssociatedBy is a new identity that copies only the parent's Id and Name, so later
            // changes to the caller's object do not reach the association; the parent's Version is
            // not carried over.
            processAssociation.AssociatedBy = new ProcessIdentity();
            processAssociation.AssociatedBy.Id = parentProcess.Id;
            processAssociation.AssociatedBy.Name = parentProcess.Name;

            // AssociatedProcess starts with only the id; its Name is filled in below, from the
            // summary or from a fallback string.
            processAssociation.AssociatedProcess = new ProcessIdentity();
            processAssociation.AssociatedProcess.Id = associatedMapId;

            // Fetch the process version for this process (from the latest process)
            ProcessIdentity id = new ProcessIdentity();
            // Version and summary lookups use this separate identity, so the version found here is
            // kept only on id and never set on AssociatedProcess.
            id.Id = associatedMapId;
            // A ProcessDeleted UserException from the max-version lookup does not abort the call;
            // the version becomes 0 and the summary lookup below still runs. Any other
            // UserException is rethrown unchanged.
            try
            {
                id.Version = this.GetProcessMaxVersion(processAssociation.AssociatedProcess, ProcessStatusType.None, false);
            }
            catch (UserException ex)
            {
                if (ex.ErrorCode == ErrorCode.ProcessDeleted)
                {
                    id.Version = 0;
                }
                else
                {
                    throw;
                }
            }

            // The summary supplies the associated map's display name and its ProcessType. A
            // ProcessNotFound error is absorbed so that a dangling reference still yields an
            // association; any other UserException propagates.
            try
            {
                ProcessSummary process = this.GetProcessSummary(id, false, true);
                processAssociation.AssociatedProcess.Name = process.Identity.Name;

                // A popup should be shown while deleting a map used by a rule
                if (associatedType == AssociatedType.Case && process.ProcessType == ProcessType.Rule)
                {
                    // Only the combination of a requested Case type and a summary whose
                    // ProcessType is Rule sets this special type; the check further down keeps it
                    // from being overwritten.
                    processAssociation.AssociationType = AssociatedType.ExpresssionRule_ActivityInitialized;
                }

            }
            // If the process no longer exists
            catch (UserException ex)
            {
                if (ex.ErrorCode == ErrorCode.ProcessNotFound)
                {
                    // The name falls back to the localized unknown-process string. In this path
                    // the Rule override never ran, so the requested type is applied below.
                    processAssociation.AssociatedProcess.Name = Strings.GetString(StringName.UnknownProcess);
                }

                else
                {
                    throw;
                }
            }

            // pass rule association like process map to avoid other api changes
            //if the associationType is not set then only set
            if (processAssociation.AssociationType != AssociatedType.ExpresssionRule_ActivityInitialized)
            {
                // Worked cases: a request for Case on a Rule map ends as
                // ExpresssionRule_ActivityInitialized; a request for Case on any other type, or
                // for State on a Rule map, keeps the requested type.
                processAssociation.AssociationType = associatedType;
            }
            return processAssociation;
        }

        /// <summary>
        /// Checks if the map is already been processed for querying.
        /// </summary>
        /// <param name="associationIdentity">The process identity.</param>
        /// <param name="processedMaps">The processed maps.</param>
        /// <returns></returns>
        private bool IsMapAlreadyProcessed(ProcessIdentity associationIdentity, ProcessIdentityCollection processedMaps)
        {
            // Linear scan that compares only Id, using string equality, which is ordinal and
            // case-sensitive; Version and Name are ignored. An empty collection returns false, and
            // the first match returns true at once.
            foreach (ProcessIdentity processDetails in processedMaps)
            {
                // if the list already has the map...
                if (processDetails.Id == associationIdentity.Id)
                {
                    return true;
                }
            }
            return false;
        }

        private bool ExecuteQueryForIsVariableInUseAssocProcesses(string sqlQuery, string processId, string variableId)
        {
            // All three arguments must be non-empty. These checks run before the try block, so
            // their exceptions are not wrapped.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sqlQuery", sqlQuery);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variableId", variableId);

            bool variableExists = false;
            try
            {
                // Each call opens its own accessor on MainDBConnectionString against the service
                // database.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor (this.MainDBConnectionString, DatabaseType.ServiceDatabase);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);

                //Add Parameters to Database Command
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", DbType.String, variableId);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // A single Read is enough for an existence test: one row gives true, and an
                    // empty result set leaves false.
                    if (dbReader.Read())
                    {
                        variableExists = true;
                    }
                }
            }
            catch (DbException exception)
            {
                // Only DbException is converted, into a system exception carrying
                // GetAssociatedMapsFailed with the original as its cause; other exception types
                // pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetAssociatedMapsFailed, exception);
            }

            return variableExists;
        }

            /// <summary>
            /// Reads the associated process from the database and returns it as a processIdentityCollection
            /// </summary>
            /// <param name="processIdentity">A processIdentity</param>
            /// <param name="type">Type of the associated.</param>
            /// <returns>A processIdentityCollection of the associated process.</returns>
        private ProcessAssociationCollection ExtractProcessMaps(ProcessIdentity processIdentity, DatabaseAccessor databaseAccessor,  DatabaseCommand databaseCommand, AssociatedType type)
        {
            //Validations
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("databaseCommand", databaseCommand);

            // Reads only column 0, cast to byte[] and converted to a string id. Every non-null row
            // becomes one association of the given type, in row order. An empty result set gives
            // an empty collection, and duplicate rows would give duplicate entries; the callers'
            // queries use DISTINCT.
            ProcessAssociationCollection associatedProceses = new ProcessAssociationCollection();
            // Query the result set
            using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dbReader.Read())
                {
                    // Skip NULLs
                    if (!dbReader.IsDBNull(0))
                    {
                        string processId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        // GetAssociationForMap runs its version and summary lookups for each row
                        // while this reader is still open.
                        ProcessAssociation association = this.GetAssociationForMap(processIdentity, processId, type);
                        associatedProceses.Add(association);
                    }
                }
            }

            return associatedProceses;
        }

        /// <summary>
        /// Reads the associated process and process type from the database and returns ProcessAssociationCollection
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="databaseAccessor"></param>
        /// <param name="databaseCommand"></param>
        /// <returns></returns>
        private ProcessAssociationCollection ExtractProcessMaps2(ProcessIdentity processIdentity, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            //Validations
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("databaseCommand", databaseCommand);
            // Only rows whose type column matches one of the two values below are added; any other
            // value, or a NULL first column, is skipped without error.
            ProcessAssociationCollection processesList = new ProcessAssociationCollection();
            ProcessAssociation association = new ProcessAssociation();


            using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dbReader.Read())
                {
                    if (!dbReader.IsDBNull(0))
                    {
                        string processId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        // Column 1 is converted to a short with the invariant culture, then
                        // compared with the numeric values of ProcessType members.
                        short processType = Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        // ActivityInitialized maps to AssociatedType.Activity. For example, a row
                        // whose second column holds ProcessType.Rule's value matches neither
                        // branch and is dropped.
                        if (processType == (short)ProcessType.ActivityInitialized)
                        {
                            association = this.GetAssociationForMap(processIdentity, processId, AssociatedType.Activity);
                            processesList.Add(association);
                        }
                        else if (processType == (short)ProcessType.CreateNewJob)
                        {
                            // CreateNewJob maps to the association type of the same name.
                            association = this.GetAssociationForMap(processIdentity, processId, AssociatedType.CreateNewJob);
                            processesList.Add(association);
                        }
                    }
                }
            }


            return processesList;
        }

        /// <summary>
        /// Appends bare identities, holding only an Id, to the caller's mapsList instead of
        /// building associations, so it makes no version or summary lookups. Duplicate ids are not
        /// filtered here; IsMapAlreadyProcessed can test a collection built this way.
        /// </summary>
        private void InternalExtractProcessMaps(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand, ProcessIdentityCollection mapsList, bool isEmbedded)
        {
            ArgumentValidator.ValidateForNotNull("databaseAccessor", databaseAccessor);
            ArgumentValidator.ValidateForNotNull("databaseCommand", databaseCommand);

            // Query the result set
            using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dbReader.Read())
                {
                    // Skip  NULLs if any
                    if (!dbReader.IsDBNull(0))
                    {
                        ProcessIdentity id;
                        id = new ProcessIdentity();
                        if (isEmbedded)
                        {
                            // When isEmbedded is set, column 0 is read as text and trimmed of
                            // surrounding whitespace; otherwise it must hold binary data for the
                            // byte[] cast to succeed.
                            id.Id = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            id.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        }

                        mapsList.Add(id);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the maps that states of one specific version of this process use as actions. It
        /// matches on both id and exact Version, so processIdentity.Version must be set; the join
        /// on BUSINESS_PROCESS requires that the version also exists there.
        /// </summary>
        private ProcessAssociationCollection GetMapsUsedByProcessMapAsState(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ServiceDatabase);

            string sqlQuery = @"SELECT DISTINCT BUSINESS_PROCESS_STATE.ACTION_PROCESS_ID FROM BUSINESS_PROCESS,BUSINESS_PROCESS_STATE WHERE
							BUSINESS_PROCESS_STATE.PROCESS_ID = @ProcessID AND
							BUSINESS_PROCESS.PROCESS_ID = BUSINESS_PROCESS_STATE.PROCESS_ID AND
							BUSINESS_PROCESS.VERSION=BUSINESS_PROCESS_STATE.VERSION AND
							BUSINESS_PROCESS.VERSION=@Version";


            DatabaseCommand databaseCommand  = databaseAccessor.GetSqlStringCommand(sqlQuery);
            databaseAccessor.AddInParameter(databaseCommand,"@ProcessID",DbType.Binary,BinaryConverter.ConvertStringToByte(processIdentity.Id));
            // The version is bound as Decimal and compared for equality; no status filter applies
            // in this direction.
            databaseAccessor.AddInParameter(databaseCommand,"@Version",DbType.Decimal,processIdentity.Version);

            return this.ExtractProcessMaps(processIdentity, databaseAccessor, databaseCommand, AssociatedType.State);
        }

        /// <summary>
        /// Runs three queries in a fixed order (activity due-date, milestone and process-level
        /// escalations) against one accessor, creating a new command for each, and concatenates
        /// their results in that order. DISTINCT works within each query only, so a map used in two
        /// escalation tables appears twice with different types.
        /// </summary>
        private ProcessAssociationCollection GetMapsUsedByProcessMapAsTrigger(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            ProcessAssociationCollection mapsList = new ProcessAssociationCollection();
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ServiceDatabase);
            string sqlQuery = @"SELECT DISTINCT ACTIVITY_DUEDATE_ESCALATIONS.EXCEPTION_MAP_ID FROM BUSINESS_PROCESS,ACTIVITY_DUEDATE_ESCALATIONS WHERE
							ACTIVITY_DUEDATE_ESCALATIONS.PROCESS_ID = @ProcessID AND
							BUSINESS_PROCESS.PROCESS_ID = ACTIVITY_DUEDATE_ESCALATIONS.PROCESS_ID AND
							BUSINESS_PROCESS.VERSION=ACTIVITY_DUEDATE_ESCALATIONS.VERSION AND
							BUSINESS_PROCESS.VERSION = @Version";
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
            databaseAccessor.AddInParameter(databaseCommand,"@ProcessID",DbType.Binary,BinaryConverter.ConvertStringToByte(processIdentity.Id));
            databaseAccessor.AddInParameter(databaseCommand,"@Version",DbType.Decimal,processIdentity.Version);

            // Each query gets its own fresh command because parameters are added per command;
            // reusing one command would duplicate @ProcessID and @Version.
            mapsList.AddRange(this.ExtractProcessMaps(processIdentity, databaseAccessor,databaseCommand, AssociatedType.ActivityDueDateEscalation));

            sqlQuery = @"SELECT DISTINCT MILESTONES_ESCALATIONS.EXCEPTION_MAP_ID FROM BUSINESS_PROCESS,MILESTONES_ESCALATIONS WHERE
							MILESTONES_ESCALATIONS.PROCESS_ID = @ProcessID AND
							BUSINESS_PROCESS.PROCESS_ID = MILESTONES_ESCALATIONS.PROCESS_ID AND
							BUSINESS_PROCESS.VERSION=MILESTONES_ESCALATIONS.VERSION AND
							BUSINESS_PROCESS.VERSION = @Version";
            databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
            databaseAccessor.AddInParameter(databaseCommand,"@ProcessID",DbType.Binary,BinaryConverter.ConvertStringToByte(processIdentity.Id));
            databaseAccessor.AddInParameter(databaseCommand,"@Version",DbType.Decimal,processIdentity.Version);
            // Milestone escalation rows follow the activity due-date rows in the combined list.
            mapsList.AddRange(this.ExtractProcessMaps(processIdentity, databaseAccessor, databaseCommand,AssociatedType.MilestoneEscalation));

            sqlQuery = @"SELECT DISTINCT BP_ESCALATIONS.EXCEPTION_MAP_ID FROM BUSINESS_PROCESS,BP_ESCALATIONS WHERE
							BP_ESCALATIONS.PROCESS_ID  = @ProcessID AND
							BUSINESS_PROCESS.PROCESS_ID = BP_ESCALATIONS.PROCESS_ID AND
							BUSINESS_PROCESS.VERSION=BP_ESCALATIONS.VERSION AND
							BUSINESS_PROCESS.VERSION = @Version";
            databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
            databaseAccessor.AddInParameter(databaseCommand,"@ProcessID",DbType.Binary,BinaryConverter.ConvertStringToByte(processIdentity.Id));
            databaseAccessor.AddInParameter(databaseCommand,"@Version",DbType.Decimal,processIdentity.Version);
            // Process-level escalation rows come last in the combined list.
            mapsList.AddRange(this.ExtractProcessMaps(processIdentity, databaseAccessor, databaseCommand, AssociatedType.BpEscalation));

            return mapsList;
        }

        /// <summary>
        /// Reverse lookup: it finds processes whose ASSOCIATED_CASE_PROCESS_ID is this id, across
        /// every version and status. Because the type is Case, GetAssociationForMap may relabel
        /// rows that point to Rule maps.
        /// </summary>
        private ProcessAssociationCollection GetMapsUsingProcessMapAsCase(ProcessIdentity processIdentity)
        {

            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ServiceDatabase);
            string sqlQuery = @"SELECT DISTINCT PROCESS_ID FROM BUSINESS_PROCESS WHERE
							 BUSINESS_PROCESS.ASSOCIATED_CASE_PROCESS_ID = @ProcessID";
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
            databaseAccessor.AddInParameter(databaseCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

            return this.ExtractProcessMaps(processIdentity, databaseAccessor, databaseCommand, AssociatedType.Case);
        }

        /// <summary>
        /// Forward lookup: it returns the case ids that any version of this process points to.
        /// Versions with a NULL case id are dropped by the IsDBNull check in ExtractProcessMaps;
        /// for example, if every version has NULL, the result is an empty collection.
        /// </summary>
        private ProcessAssociationCollection GetAssociatedCaseDefinitionMaps(ProcessIdentity processIdentity)
        {

            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ServiceDatabase);
            string sqlQuery = @"SELECT DISTINCT ASSOCIATED_CASE_PROCESS_ID FROM BUSINESS_PROCESS WHERE
							 BUSINESS_PROCESS.PROCESS_ID = @ProcessID";
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
            databaseAccessor.AddInParameter(databaseCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

            return this.ExtractProcessMaps(processIdentity, databaseAccessor, databaseCommand, AssociatedType.Case);
        }

        /// <summary>
        /// Finds processes whose new-job activities base a job on this id. It keeps only processes
        /// with Released or Ongoing status, and only their highest version through the MAX(VERSION)
        /// subquery. The second column, ACTIVITY_TYPE, goes to ExtractProcessMaps2 to choose the
        /// association type.
        /// </summary>
        private ProcessAssociationCollection GetMapsUsingProcessMapAsCreateNewJob(ProcessIdentity processIdentity)
        {

            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ServiceDatabase);

            string sqlQuery =
   @"SELECT DISTINCT BP.PROCESS_ID, ACT.ACTIVITY_TYPE FROM BUSINESS_PROCESS BP JOIN ACTIVITY_NEW_JOB ANJ ON 
             BP.PROCESS_ID= ANJ.PROCESS_ID AND BP.VERSION=ANJ.VERSION join ACTIVITY ACT ON ANJ.NODE_ID= ACT.NODE_ID
			 AND ANJ.PROCESS_ID = ACT.PROCESS_ID AND ANJ.VERSION= ACT.VERSION WHERE (BP.STATUS=@ReleasedStatus OR
             BP.STATUS=@OngoingStatus) AND BP.VERSION=ANJ.VERSION AND BP.PROCESS_ID = ANJ.PROCESS_ID AND
			 ANJ.PROCESS_TO_BASE_JOB_ON = @ProcessID AND ANJ.VERSION=(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID= ACT.PROCESS_ID)";

            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
            databaseAccessor.AddInParameter(databaseCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            // Status enum values are bound as Int32 parameters and matched against BP.STATUS.
            databaseAccessor.AddInParameter(databaseCommand, "@ReleasedStatus", DbType.Int32, ProcessStatusType.Released);
            databaseAccessor.AddInParameter(databaseCommand, "@OngoingStatus", DbType.Int32, ProcessStatusType.Ongoing);

            return this.ExtractProcessMaps2(processIdentity, databaseAccessor, databaseCommand);
        }

        private ProcessAssociationCollection GetMapsUsingProcessMapAsEmbedded(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ServiceDatabase);
            // Unlike the other lookups, EMBEDDED_ITEM is compared with the id as a string
            // parameter. The returned PROCESS_ID is still read as binary by ExtractProcessMaps.
            string sqlQuery = @"SELECT DISTINCT BUSINESS_PROCESS.PROCESS_ID
								FROM	BUSINESS_PROCESS,BP_NODE
								WHERE	(BUSINESS_PROCESS.STATUS = @ReleasedStatus OR
										BUSINESS_PROCESS.STATUS = @OngoingStatus) AND
										BUSINESS_PROCESS.VERSION=BP_NODE.VERSION AND
										BUSINESS_PROCESS.PROCESS_ID = BP_NODE.PROCESS_ID AND
										BP_NODE.EMBEDDED_ITEM = @ProcessID";
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
            // The id is bound unconverted as DbType.String, with no BinaryConverter step.
            databaseAccessor.AddInParameter(databaseCommand,"@ProcessID",DbType.String,processIdentity.Id);
            databaseAccessor.AddInParameter(databaseCommand,"@ReleasedStatus",DbType.Int32,ProcessStatusType.Released);
            databaseAccessor.AddInParameter(databaseCommand,"@OngoingStatus",DbType.Int32,ProcessStatusType.Ongoing);

            return this.ExtractProcessMaps(processIdentity, databaseAccessor, databaseCommand, AssociatedType.Embedded);
        }

        private ProcessAssociationCollection GetMapsUsingProcessMapAsException(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ServiceDatabase);

            // Finds Released or Ongoing processes that name this id as an exception process, in
            // any of their versions. DISTINCT applies to the id and code pair, so one process can
            // appear once per distinct exception code.
            string sqlQuery =
@"SELECT DISTINCT BUSINESS_PROCESS_EXCEPTION.PROCESS_ID, BUSINESS_PROCESS_EXCEPTION.EXCEPTION_CODE FROM                                     BUSINESS_PROCESS_EXCEPTION,BUSINESS_PROCESS WHERE
							BUSINESS_PROCESS_EXCEPTION.EXCEPTION_PROCESS_ID=@ProcessID AND
							BUSINESS_PROCESS.PROCESS_ID = BUSINESS_PROCESS_EXCEPTION.PROCESS_ID AND
							BUSINESS_PROCESS.VERSION = BUSINESS_PROCESS_EXCEPTION.VERSION AND
							(BUSINESS_PROCESS.STATUS=@ReleasedStatus OR BUSINESS_PROCESS.STATUS=@OngoingStatus)";

            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
            databaseAccessor.AddInParameter(databaseCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            databaseAccessor.AddInParameter(databaseCommand,"@ReleasedStatus",DbType.Int32,ProcessStatusType.Released);
            databaseAccessor.AddInParameter(databaseCommand,"@OngoingStatus",DbType.Int32,ProcessStatusType.Ongoing);

            //Query the result set
            ProcessAssociationCollection mapsList = new ProcessAssociationCollection();
            // The rows are read here instead of through ExtractProcessMaps because the second
            // column decides the association type for each row.
            using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dbReader.Read())
                {
                    //Skip  NULLs if any
                    if (!dbReader.IsDBNull(0))
                    {

                        string mapId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        // The code is converted to text and trimmed, then compared exactly and
                        // case-sensitively with "EXP0024". A match gives ExceptionError; any other
                        // value gives Exception.
                        AssociatedType exceptionCode = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim() == "EXP0024" ? AssociatedType.ExceptionError : AssociatedType.Exception;
                        ProcessAssociation association = this.GetAssociationForMap(processIdentity, mapId, exceptionCode);
                        mapsList.Add(association);
                    }
                }
            }

            return mapsList;
        }

        /// <summary>
        /// Finds Released or Ongoing processes whose job-variable node details reference this id in
        /// BPMAP_ID, in any version whose status matches.
        /// </summary>
        private ProcessAssociationCollection GetMapsUsingProcessMapAsJobVariableNode(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ServiceDatabase);

            string sqlQuery = @"SELECT DISTINCT JOB_VARIABLE_NODE_DETAILS.PROCESS_ID FROM BUSINESS_PROCESS,JOB_VARIABLE_NODE_DETAILS WHERE
							JOB_VARIABLE_NODE_DETAILS.BPMAP_ID = @ProcessID AND
							BUSINESS_PROCESS.PROCESS_ID = JOB_VARIABLE_NODE_DETAILS.PROCESS_ID AND
							BUSINESS_PROCESS.VERSION=JOB_VARIABLE_NODE_DETAILS.VERSION AND
							(BUSINESS_PROCESS.STATUS=@ReleasedStatus OR BUSINESS_PROCESS.STATUS=@OngoingStatus)";
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
            databaseAccessor.AddInParameter(databaseCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            databaseAccessor.AddInParameter(databaseCommand,"@ReleasedStatus",DbType.Int32,ProcessStatusType.Released);
            databaseAccessor.AddInParameter(databaseCommand,"@OngoingStatus",DbType.Int32,ProcessStatusType.Ongoing);

            return this.ExtractProcessMaps(processIdentity, databaseAccessor,databaseCommand, AssociatedType.JobVariableNode);
        }

        /// <summary>
        /// Reverse of GetMapsUsedByProcessMapAsState: it finds processes whose states use this id
        /// as an action. It filters by Released or Ongoing status rather than by a given version,
        /// so Version need not be set.
        /// </summary>
        private ProcessAssociationCollection GetMapsUsingProcessMapAsState(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ServiceDatabase);
            string sqlQuery = @"SELECT DISTINCT BUSINESS_PROCESS_STATE.PROCESS_ID FROM BUSINESS_PROCESS,BUSINESS_PROCESS_STATE WHERE
							BUSINESS_PROCESS_STATE.ACTION_PROCESS_ID = @ProcessID AND
							BUSINESS_PROCESS.PROCESS_ID = BUSINESS_PROCESS_STATE.PROCESS_ID AND
							BUSINESS_PROCESS.VERSION=BUSINESS_PROCESS_STATE.VERSION  AND
							(BUSINESS_PROCESS.STATUS = @ReleasedStatus OR BUSINESS_PROCESS.STATUS = @OngoingStatus)";
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
            databaseAccessor.AddInParameter(databaseCommand,"@ProcessID",DbType.Binary,BinaryConverter.ConvertStringToByte(processIdentity.Id));
            databaseAccessor.AddInParameter(databaseCommand,"@ReleasedStatus",DbType.Int32,ProcessStatusType.Released);
            databaseAccessor.AddInParameter(databaseCommand,"@OngoingStatus",DbType.Int32,ProcessStatusType.Ongoing);

            return this.ExtractProcessMaps(processIdentity, databaseAccessor, databaseCommand, AssociatedType.State);
        }
    }
}
