/*
 * Answers read-only questions about process maps from the main SQL Server database: whether a node
 * is a start node or a dependant, category and name-or-id lookups, map type and priority, node
 * types, state names, associated case processes and exception maps. Each public method follows one
 * pattern: validate arguments, build a DatabaseAccessor from MainDBConnectionString, bind
 * parameters to a fixed SQL string, read the first row or every row, and turn a DbException into a
 * system exception with DatabaseAccessError. Process ids travel as strings but are stored as
 * binary, so they pass through BinaryConverter on the way in and on the way out. GetNodeType and
 * GetAssociatedCaseIdAndVersionOfMap also call version lookups elsewhere in this class, and
 * GetNodeType writes the version it resolves back into the caller's ProcessIdentity.
 */
#define CODE_ANALYSIS 

using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.States;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {

        /// <summary>
        /// Determines whether a node on a process map, identified by node id, is a start activity.
        /// </summary>
        /// <param name="processIdentity"> The identity of the process </param>
        /// <param name="nodeIdentity"> The identity of the node </param>
        /// <returns> True if the node is a start node (start activity or start milestone); else, false </returns>
        public bool IsStartNode(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            // Parameter validations
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            // Stays false when no BP_NODE row matches the node, process and version, so a missing
            // node reads as "not a start node" rather than as an error.
            bool isStartNode = false;

            try
            {
                string sqlCommand = string.Empty;

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                sqlCommand = @"SELECT START_NODE_STATUS FROM BP_NODE
						WHERE NODE_ID = @NodeId AND PROCESS_ID = @ProcessId AND VERSION = @Version";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                // PROCESS_ID is matched as binary, so the string id is turned into bytes before
                // binding. Ids read back in this file are turned into strings with
                // ConvertByteToString.
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, processIdentity.Version);
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int32, nodeIdentity.Id);
                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        // Convert.ToBoolean maps a numeric flag to a bool, so a stored 1 gives
                        // true and a stored 0 leaves the result false.
                        if (Convert.ToBoolean(reader.GetColumnValue(0), CultureInfo.InvariantCulture))
                        {
                            isStartNode = true;
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // Provider errors reach callers only as a system exception with
                // DatabaseAccessError, with the original DbException passed along as the second
                // argument.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }
            catch (UserException)
            {
                // A UserException is rethrown with a bare throw, which keeps its stack trace, and
                // it is not wrapped as a database error.
                throw;
            }

            return isStartNode;
        }


        /// <summary>
        /// Database call. Determines if an exception map exists on the server
        /// </summary>
        /// <param name="processIdentity"> The identity of the process. </param>
        /// <returns> True if the exception map exists; else, false </returns>
        public bool ValidExceptionMap(ProcessIdentity processIdentity)
        {
            // Parameter Validations   
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            // Becomes true only when the join below yields at least one row.
            bool valid = false;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The three-table join returns a row only when the given version of the process
                // exists and at least one of its start nodes (START_NODE_STATUS = 1) has a
                // matching ACTIVITY_PREVIOUS_RESOURCE row for the same process, version and node.
                // Only whether a row comes back matters; the selected column is never read.
                string sqlCommand = @"SELECT BUSINESS_PROCESS.PROCESS_ID FROM ACTIVITY_PREVIOUS_RESOURCE, BP_NODE,
								BUSINESS_PROCESS WHERE BP_NODE.START_NODE_STATUS = 1
								AND BP_NODE.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID
								AND BUSINESS_PROCESS.PROCESS_ID = @ProcessId
								AND BP_NODE.VERSION = BUSINESS_PROCESS.VERSION
								AND BUSINESS_PROCESS.VERSION = @Version
								AND ACTIVITY_PREVIOUS_RESOURCE.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID
								AND ACTIVITY_PREVIOUS_RESOURCE.VERSION = BUSINESS_PROCESS.VERSION
								AND ACTIVITY_PREVIOUS_RESOURCE.NODE_ID = BP_NODE.NODE_ID";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // One row is enough. Duplicate rows, such as a start node with several
                    // previous-resource entries, give the same true.
                    if (reader.Read())
                    {
                        valid = true;
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }

            return valid;
        }

        /// <summary>
        /// Determines whether a node on a process map, identified by node id, is a dependant.
        /// </summary>
        /// <param name="processIdentity"> The identity of the process </param>
        /// <param name="nodeIdentity"> The identity of the node </param>
        /// <returns> True if the node is a dependant; else, false </returns>
        public bool IsNodeADependant(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            // Parameter validations
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            bool isDependant = false;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The node id is compared against DEPENDANT_ID, so a node counts as a dependant
                // when DEPENDANT has a row for it under this exact process id and version.
                string sqlCommand = @"SELECT DEPENDANT_ID FROM DEPENDANT WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND 
                                DEPENDANT_ID = @NodeId";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int32, nodeIdentity.Id);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Any matching row makes the node a dependant; no column value is inspected.
                    if (reader.Read())
                    {
                        isDependant = true;
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }
            catch (UserException)
            {
                throw;
            }

            return isDependant;
        }

        /// <summary>
        /// Looks up the category of a process by its id and returns the process name through the
        /// out parameter. When useVersion is false the version argument is ignored and rows for
        /// every version qualify. The method throws ProcessDoesNotExist when nothing matches.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1021:Does Not Require OutParameter",
            Justification = "Mathed should return two primitive types")]
        public CategoryIdentity GetCategoryInfoForProcessId(string processId, bool useVersion, double version, out string processName)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processID", processId);
            CategoryIdentity category = null;
            try
            {
                // The out parameter gets a value before any query runs, so it is assigned on every
                // normal return.
                processName = string.Empty;
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The inner join with CATEGORY means a process whose CATEGORY_ID has no CATEGORY
                // row is reported the same way as a process that does not exist.
                string sqlCommand = @"SELECT BUSINESS_PROCESS.CATEGORY_ID, PROCESS_NAME, CATEGORY.NAME FROM BUSINESS_PROCESS, CATEGORY
							  WHERE PROCESS_ID = @ProcessId AND BUSINESS_PROCESS.CATEGORY_ID = CATEGORY.CATEGORY_ID";
                // The version clause and the @Version binding below are guarded by the same flag.
                // Together they keep the command from referring to @Version without binding it.
                if (useVersion)
                {
                    sqlCommand += " AND VERSION = @Version";
                }
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));

                if (useVersion)
                {
                    dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, version);
                }

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is used. With useVersion false and, for example, versions
                    // 1.0 and 2.0 stored, the query has no ORDER BY, so the server decides which
                    // version's row is read.
                    if (reader.Read())
                    {
                        category = new CategoryIdentity();
                        // CATEGORY_ID is cast straight to byte[], so the column has to hold binary
                        // data; any other type throws InvalidCastException here.
                        category.Id = BinaryConverter.ConvertByteToString(((byte[])reader.GetColumnValue(0)));
                        processName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        category.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // A missing process is raised as a system exception, not a user exception.
                        // It is not a DbException, so it leaves the method without being wrapped.
                        throw ExceptionHandler.CreateSystemException(ErrorCode.ProcessDoesNotExist, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }

            return category;
        }

#pragma warning disable CA1021

        /// <summary>
        /// Does the reverse lookup of GetCategoryInfoForProcessId. It matches on PROCESS_NAME and
        /// returns the binary PROCESS_ID, converted to a string, through the out parameter, with
        /// the same version filter and the same not-found behaviour.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1021:Does Not Require OutParameter",
            Justification = "Mathed should return two primitive types")]
        public CategoryIdentity GetCategoryInfoForProcessName(string processName, bool useVersion, double version, out string processId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processName);
            CategoryIdentity category = null;
            try
            {
                processId = string.Empty;
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = @"SELECT BUSINESS_PROCESS.CATEGORY_ID, PROCESS_ID, CATEGORY.NAME FROM BUSINESS_PROCESS, CATEGORY
							  WHERE PROCESS_NAME = @ProcessName AND BUSINESS_PROCESS.CATEGORY_ID = CATEGORY.CATEGORY_ID";
                if (useVersion)
                {
                    sqlCommand += " AND VERSION = @Version";
                }
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                // The name is bound as a string parameter and compared by equality, so only an
                // exact stored name matches, as far as the database collation allows.
                dbAccessor.AddInParameter(dbCommand, "@ProcessName", DbType.String, processName);

                if (useVersion)
                {
                    dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, version);
                }

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        category = new CategoryIdentity();
                        category.Id = BinaryConverter.ConvertByteToString(((byte[])reader.GetColumnValue(0)));
                        // Comes from a binary column, like the category id, and is converted to
                        // the string form that the other methods accept as a process id.
                        processId = BinaryConverter.ConvertByteToString(((byte[])reader.GetColumnValue(1)));
                        category.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.ProcessDoesNotExist, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }

            return category;
        }

#pragma warning restore CA1021

        /// <summary>
        /// Returns the PROCESS_TYPE of the highest stored version of a process, whatever that
        /// version's status, or -1 when the id has no rows.
        /// </summary>
        public short GetMapProcessType(string processId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);
            // -1 is returned when no row matches: the MAX subquery yields NULL, the outer
            // comparison matches nothing, and Read returns false.
            short mapType = -1;
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The subquery picks the highest version across all statuses. With versions 1.0
                // and 2.0 stored, the type comes from 2.0.
                string sqlCommand = @"SELECT PROCESS_TYPE FROM BUSINESS_PROCESS
							WHERE PROCESS_ID = @ProcessId AND VERSION = (SELECT MAX(VERSION)
							FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        // Convert.ToInt16 throws OverflowException for stored values outside the
                        // short range; that exception is not caught here.
                        mapType = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }

            return mapType;
        }


        /// <summary>
        /// Gets the customer defined priority of the map.
        /// </summary>
        /// <param name="processIdentity"> map Identifier.</param>
        /// <returns> An int for priority.</returns>
        public short GetPriorityForMap(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            // Returned when no row matches the id and exact version, so a missing map looks the
            // same as a stored priority of 0.
            short priority = 0;
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = @"SELECT PRIORITY FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND VERSION=@Version";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        priority = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }

            return priority;
        }


        /// <summary>
        /// GetNodeType returns the NodeType
        /// </summary>
        /// <param name="processIdentity">The identity of the process</param>
        /// <param name="nodeId">The id of the node</param>
        /// <param name="loadProcessWarnings">ref variable which tracks warnings coming from backward compatibility </param>
        /// <param name="suppressErrors">should we suppress the error if the node id is not exist?</param>  
        /// <param name="stateNameForRestartNode">state name used in the warning when the node id is not found</param>
        /// <returns>NodeType</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "ok")]
        public NodeType GetNodeType(ProcessIdentity processIdentity, int nodeId, ref StringCollection loadProcessWarnings,
                                    bool suppressErrors = false, string stateNameForRestartNode = null)
        {
            // Parameter Validations
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            // Stays Invalid only on the suppressErrors path, when the node is missing; every other
            // outcome either sets a type or throws.
            NodeType nodeType = NodeType.Invalid;

            try
            {
                // A version of 0 means "latest". The Active version is tried first. If that lookup
                // throws ProcessCannotBeRetrieved or AttemptingToInstanatiateANewCase, the
                // InProgress version is used instead. Any other UserException code is caught and
                // dropped, and the query then runs with version 0.
                try
                {
                    // If the version is zero, then it is a query to just get the latest version of the 
                    // Process.  It can be Inprogress or Completed.  Active state will be returned by default
                    if (processIdentity.Version == 0)
                    {
                        ProcessVersion latestVersion = this.GetLatestMapVersion(processIdentity, ProcessStatusType.Active, false);
                        // This changes the caller's ProcessIdentity object, so after the call the
                        // caller sees the resolved version instead of 0.
                        processIdentity.Version = latestVersion.LatestVersion;
                    }
                }
                catch (UserException userException)
                {
                    if ((userException.ErrorCode == ErrorCode.ProcessCannotBeRetrieved) ||
                        (userException.ErrorCode == ErrorCode.AttemptingToInstanatiateANewCase))
                    {
                        // If this fallback lookup throws, the inner catch does not handle it. A
                        // DbException is still wrapped by the outer catch; other exceptions leave
                        // the method as they are.
                        ProcessVersion latestVersion = this.GetLatestMapVersion(processIdentity, ProcessStatusType.InProgress, false);
                        processIdentity.Version = latestVersion.LatestVersion;
                    }
                }

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = @"SELECT NODE_TYPE  FROM BP_NODE WHERE PROCESS_ID = @ProcessId AND VERSION = @Version
								 AND NODE_ID = @NodeId";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int32, nodeId);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        // The stored number is cast to NodeType through short with no check that
                        // it names a defined member, so an unknown value comes back as an
                        // undefined enum value.
                        nodeType = (NodeType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                    else if (suppressErrors == true)
                    {
                        // A missing node with suppressErrors set returns NodeType.Invalid. The
                        // warning is added to the ref argument, which is created when null.
                        if (loadProcessWarnings == null)
                        {
                            loadProcessWarnings = new StringCollection();
                        }
                        // The warning text is built with stateNameForRestartNode as its argument,
                        // which stays null when the caller does not pass one.
                        loadProcessWarnings.Add(ErrorStrings.GetErrorString(ErrorCode.NodeIdNotFound, stateNameForRestartNode));
                    }
                    else
                    {
                        // Without suppressErrors, a missing node is a user error with
                        // InvalidNodeID instead of a warning.
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidNodeID, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }

            return nodeType;
        }


        /// <summary>
        /// Reads the state names in BUSINESS_PROCESS_STATE. With multilingual processes enabled,
        /// each row becomes a StateIdentity tied to its process id and version, so one name can
        /// appear once per process version. Otherwise names are DISTINCT and carry no process
        /// identity. An empty table gives an empty collection.
        /// </summary>
        public StateIdentityCollection GetAllProcessMapStates()
        {
            StateIdentityCollection states = new StateIdentityCollection();
            string sqlCommand = string.Empty;
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The same setting is read again for each row below. Those column reads rely on it
                // matching the query chosen here, because the DISTINCT query returns only column
                // 0.
                if (GlobalSettings.EnableMultilingualProcesses)
                {
                    sqlCommand = @"SELECT STATE, PROCESS_ID, VERSION FROM BUSINESS_PROCESS_STATE";
                }
                else
                {
                    sqlCommand = @"SELECT DISTINCT STATE FROM BUSINESS_PROCESS_STATE";
                }

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        StateIdentity stateIdentity = new StateIdentity();
                        stateIdentity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        if (GlobalSettings.EnableMultilingualProcesses)
                        {
                            stateIdentity.ProcessIdentity = new ProcessIdentity();
                            // Column 1 is the binary PROCESS_ID, which is cast to byte[] and
                            // converted to the string id form.
                            stateIdentity.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                            stateIdentity.ProcessIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                        states.Add(stateIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }

            return states;
        }

        /// <summary>
        /// Returns the case process associated with a map version, stamped with the latest Active
        /// version of that case process and its settings XML. It returns null when the map exists
        /// but has no associated case, and throws ProcessNotFound when no map row matches.
        /// </summary>
        public CaseIdentity GetAssociatedCaseIdAndVersionOfMap(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // Only a null id is rejected here; an empty id is not checked and goes on to the
            // binary conversion.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity.Id);

            CaseIdentity caseIdentity = null;
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);


                //if we pass 0 as the version, passed version was not intended. So, we use the max version of the map to derive the process identity.
                bool usePassedVersion = processIdentity.Version > 0;

                // The version test above sends every value that is not positive, such as 0 or -1,
                // to the MAX(VERSION) query.
                string sqlCommand = string.Empty;

                if (usePassedVersion)
                {
                    //Use processIdentity passed as an argument to this function. version is not 0  
                    sqlCommand = @"SELECT ASSOCIATED_CASE_PROCESS_ID FROM BUSINESS_PROCESS    
							WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";
                }
                else
                {
                    //Version is 0, so use the max version of the map.     
                    sqlCommand = @"SELECT ASSOCIATED_CASE_PROCESS_ID FROM BUSINESS_PROCESS    
                            WHERE PROCESS_ID = @ProcessId AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)";
                }

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // @Version is bound on both paths, even though the MAX query never refers to it.
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

                bool isMapFound = false;
                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // The query can match more than one row only in unusual data. If it does, each
                    // row with a case id replaces caseIdentity, so the last one read wins.
                    while (reader.Read())
                    {
                        isMapFound = true;
                        // A value whose string form is empty counts as "no associated case" and
                        // leaves caseIdentity null while the map still counts as found.
                        if (!String.IsNullOrEmpty(reader.GetColumnValue(0).ToString()))
                        {
                            caseIdentity = new CaseIdentity();

                            caseIdentity.CaseId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                            ProcessIdentity associatedCaseProcessIdentity = caseIdentity.ConvertToProcessIdentity();

                            //Now get the latest active version of the case process
                            ProcessVersion latestVersion = this.GetLatestVersionForMap(associatedCaseProcessIdentity, ProcessStatusType.Active, false);
                            caseIdentity.Version = latestVersion.LatestVersion;
                            caseIdentity.BusinessProcessSettingsXmlString = latestVersion.BusinessProcessSettingsXmlString;
                        }
                    }
                }

                // Tells "no map row" (an error) apart from "map found without a case" (a null
                // return).
                if (!isMapFound)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ProcessNotFound, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }

            return caseIdentity;
        }

        /// <summary>
        /// Looks up the exception map registered for one exception code on an exact process
        /// version. It returns null when there is no such row. A version of 0 gets no special
        /// handling here.
        /// </summary>
        public CustomExceptionSummary GetExceptionMapId(ProcessIdentity processIdentity, string exceptionCode)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity.Id);
            // The code must be non-empty, because it is matched by equality against
            // EXCEPTION_CODE.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("exceptionCode", exceptionCode);

            CustomExceptionSummary customException = null;
            string sqlCommand = string.Empty;
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                sqlCommand = @" SELECT EXCEPTION_PROCESS_ID FROM BUSINESS_PROCESS_EXCEPTION 
                         WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND EXCEPTION_CODE= @ExceptionCode";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);

                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                dbAccessor.AddInParameter(dbCommand, "@ExceptionCode", DbType.String, exceptionCode);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        customException = new CustomExceptionSummary();
                        customException.MapId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // Copied from the argument; the equality filter ensures it matches the
                        // row's EXCEPTION_CODE.
                        customException.ExceptionCode = exceptionCode;
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }

            return customException;
        }

        /// <summary>
        /// Gets the latest versions of the processes associated with a case definition, as ProcessIdentity objects.
        /// </summary>
        /// <param name="caseIdentity"> The identity of the case definition. </param>
        /// <returns> The identities of the associated processes. </returns>
        public ProcessIdentityCollection GetLatestProcessesAssociatedWithCaseDefinition(ProcessIdentity caseIdentity)
        {
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            ArgumentValidator.ValidateForNotNull("CaseId", caseIdentity.Id);

            ProcessIdentityCollection mapIdentityCollection = new ProcessIdentityCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The correlated subquery finds, for each process id, its highest Active version,
                // and the outer filter then requires that exact version to be associated with the
                // case. For example, process P with Active version 1 associated and Active version
                // 2 not associated is left out, because 2 is its newest Active version.
                string sqlCommand = @"SELECT DISTINCT PROCESS_ID,PROCESS_NAME,VERSION  FROM BUSINESS_PROCESS MYBP1 WHERE
						STATUS = @Status AND ASSOCIATED_CASE_PROCESS_ID = @CaseId AND VERSION = 
				    	(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = MYBP1.PROCESS_ID 
                        AND STATUS = @Status)";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbCommand, "@CaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseIdentity.Id));
                // One @Status value filters both the outer rows and the MAX subquery, so only
                // Active versions are ever compared.
                dbAccessor.AddInParameter(dbCommand, "@Status", DbType.Int16, ProcessStatusType.Active);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        ProcessIdentity mapIdentity = new ProcessIdentity();
                        mapIdentity.Id = BinaryConverter.ConvertByteToString(((byte[])reader.GetColumnValue(0)));
                        mapIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // Version is read through Convert.ToDouble, so the value stored in the
                        // identity keeps any fractional part.
                        mapIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        mapIdentityCollection.Add(mapIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }

            // Empty when no process's newest Active version points at this case.
            return mapIdentityCollection;
        }

    }
}
