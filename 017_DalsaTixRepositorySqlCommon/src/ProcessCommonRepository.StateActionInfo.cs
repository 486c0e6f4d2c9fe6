/*
 * Reads process metadata from the main SQL Server database for three lookups: the name and
 * category of a process version, the action set for one state of a process version, and the web
 * service details of one activity node. Each method validates the identity and builds a
 * parameterized query on a new DatabaseAccessor. The string id is turned into bytes by
 * BinaryConverter for the binary PROCESS_ID column, and the row read is mapped into a model
 * object. A DbException from any query is rethrown as a system exception with the
 * DatabaseException code. The state lookup runs its extra node and process name queries only after
 * its reader is disposed.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Data.Common;

    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;

    using Model = DalsaTix.Core.Model;
    using DalsaTix.Core;
    using System.Globalization;

    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        /// <summary>
        /// Returns the trimmed name and category id for the given id and version. A Version of 0
        /// means the newest stored version, and in that case the version found is written back into
        /// the summary. If no row matches, the method throws InvalidProcessVersion and never
        /// returns null.
        /// </summary>
        public Model.Processes.ProcessSummary GetProcessNameAndCategoryForIdAndVersion(Model.Processes.ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            Model.Processes.ProcessSummary processSummary = null;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sqlString = string.Empty;
                // With Version 0 the subquery picks the highest VERSION for the id, so both
                // @ProcessId placeholders are filled by the one parameter added below.
                if (processIdentity.Version == 0)
                {
                    sqlString = @"SELECT PROCESS_NAME, CATEGORY_ID, VERSION FROM BUSINESS_PROCESS    
									WHERE PROCESS_ID = @ProcessId AND VERSION = (SELECT MAX(VERSION) 
										FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)";
                }
                else
                {
                    sqlString = "SELECT PROCESS_NAME, CATEGORY_ID FROM BUSINESS_PROCESS  WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";
                }
                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                databaseAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // @Version is bound only for an explicit version, because the newest-version query
                // has no such placeholder.
                if (processIdentity.Version != 0)
                {
                    databaseAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, processIdentity.Version);
                }

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    if (dataReader.Read())
                    {
                        processSummary = new Model.Processes.ProcessSummary();
                        processSummary.Identity.Name = Convert.ToString(dataReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        processSummary.Category.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
                        // Only the newest-version query selects VERSION, so reading column 2 is
                        // safe just in this branch.
                        if (processIdentity.Version == 0)
                        {
                            processSummary.Identity.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        // This exception is not a DbException, so it passes through the catch
                        // below unchanged.
                        throw ExceptionHandler.CreateSystemException(ErrorCode.InvalidProcessVersion, null);
                    }
                }
            }
            catch (DbException system)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, system);
            }

            return processSummary;
        }

        /// <summary>
        /// Reads the action set for the named state of this exact process version. Version 0 is not
        /// resolved to the newest version here; it is bound as given. If no row matches, the method
        /// throws a user exception with InvalidAction, so a returned state is never null.
        /// </summary>
        public Model.States.State GetProcessStateActionInfo(Model.Processes.ProcessIdentity processIdentity, string state)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            Model.States.State processStateInfo = null;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sqlString = @"SELECT STATE_PERCENT,ACTION,ACTION_PROCESS_ID, 
							 ACTION_EVENT_ID ,
							ACTION_STATE_EVENT_IDENTIFIER,VAR_ID,JOB_TYPE,
							REF_TYPE, ACTION_RESTART_NODE_ID FROM BUSINESS_PROCESS_STATE WHERE PROCESS_ID = @ProcessId
							AND VERSION= @Version AND STATE = @State ";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                databaseAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(sqlCommand, "@State", DbType.String, state);
                // These flags record which kind of restart node was stored, so the extra lookups
                // can run after the reader has been disposed.
                bool isRestartNodeInt = false, isRestartNodeString = false;
                string restartNode = string.Empty;
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    if (dataReader.Read())
                    {
                        processStateInfo = new Model.States.State();
                        // STATE_PERCENT must fit in a short, or Convert.ToInt16 throws an
                        // OverflowException, which the DbException catch does not handle.
                        processStateInfo.Percentage = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        processStateInfo.Action = new Model.States.StateAction();

                        // The stored number is cast straight to the enum, with no check that it
                        // names a defined member.
                        processStateInfo.Action.ActionType = (Model.Enumerations.StateActionType)Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // ACTION_PROCESS_ID and VAR_ID may be NULL. In that case CreateJobProcess
                        // and SelectedVariable are not assigned here.
                        if (!dataReader.IsDBNull(2))
                        {
                            processStateInfo.Action.CreateJobProcess = new Model.Processes.ProcessIdentity();
                            processStateInfo.Action.CreateJobProcess.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(2));
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            processStateInfo.Action.SelectedVariable = new Model.Variables.VariableIdentity();
                            processStateInfo.Action.SelectedVariable.Id = Convert.ToString(dataReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        }
                        processStateInfo.Action.CreateJobType = (Model.Enumerations.CreateJobType)Convert.ToInt16(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        processStateInfo.Action.ReferenceType = Convert.ToInt16(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);

                        // ACTION_RESTART_NODE_ID is held as text, and it can hold either a node
                        // number or markup that describes the node.
                        restartNode = Convert.ToString(dataReader.GetColumnValue(8), System.Globalization.CultureInfo.InvariantCulture).Trim();

                        // An empty value or "0" means the state has no restart node, so
                        // RestartAtNode is not set here.
                        if (restartNode.Length > 0 && !System.String.Equals(restartNode, "0", StringComparison.OrdinalIgnoreCase))
                        {
                            processStateInfo.Action.RestartAtNode = new Model.Nodes.RestartAtNode();

                            short restartNodeInt;
                            // For example, "12" parses to node 12 of the same process. "40000" is
                            // outside the short range, so TryParse fails and the value is handled
                            // as markup, just like any text that is not a number.
                            if (System.Int16.TryParse(restartNode, out restartNodeInt))
                            {
                                isRestartNodeInt = true;
                                processStateInfo.Action.RestartAtNode.Id = restartNodeInt;
                                processStateInfo.Action.RestartAtNode.ProcessIdentity.Id = processIdentity.Id;
                            }
                            else
                            {
                                isRestartNodeString = true;
                            }
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidAction, null);
                    }
                }

                if (isRestartNodeInt)
                {
                    // The restart node is looked up as an Activity node of this process version,
                    // and the process name is fetched by id alone.
                    processStateInfo.Action.RestartAtNode.Name = GetNodeName(processIdentity, Core.Model.Enumerations.NodeType.Activity, processStateInfo.Action.RestartAtNode.Id);
                    processStateInfo.Action.RestartAtNode.ProcessIdentity.Name = GetProcessName(processIdentity.Id);
                }

                if (isRestartNodeString)
                {
                    Model.StringCollection errorMessages = null;
                    // The placeholder object is replaced by the result of parsing the stored text.
                    // The error messages it gathers are dropped, because errorMessages is a local
                    // that is never read.
                    processStateInfo.Action.RestartAtNode = processStateInfo.Action.RestartAtNode.GetRestartAtNodeFromXml(restartNode, ref errorMessages, false, null);
                }
            }
            catch (DbException system)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, system);
            }

            return processStateInfo;
        }

        /// <summary>
        /// Returns the web service name, class, method, parameter mapping and service id set for
        /// one node of a process version. The reader loop overwrites the summary on each row, so if
        /// several rows match, the last one read wins. When none match, the method returns null
        /// instead of throwing.
        /// </summary>
        public Model.Activities.WebServiceActivitySummary GetWebServiceInfo(Model.Processes.ProcessIdentity processIdentity, short nodeId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            Model.Activities.WebServiceActivitySummary webServiceActivitySummary = null;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sqlString = @"SELECT 
							   WEBSERVICE_NAME, CLASS_NAME, METHOD_NAME, 
							   DUPLICATE_METHOD_NO, NO_OF_PARAMS, PARAMS_MAPPING_XML,
							   WEBSERVICE_ID 
							   FROM WEBSERVICE_ACTIVITY_DETAIL 
							   WHERE PROCESS_ID = @ProcessId AND 
							   NODE_ID = @NodeId AND 
							   VERSION = @Version";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sqlString);

                databaseAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // Parameters are matched to the placeholders by name, so their order here does not
                // have to follow the SQL text.
                databaseAccessor.AddInParameter(sqlCommand, "@NodeId", DbType.Int16, nodeId);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (dataReader.Read())
                    {
                        webServiceActivitySummary = new Model.Activities.WebServiceActivitySummary();
                        webServiceActivitySummary.WebServiceName = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        webServiceActivitySummary.ClassName = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        webServiceActivitySummary.MethodName = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        // DUPLICATE_METHOD_NO and NO_OF_PARAMS must fit in a short, or
                        // Convert.ToInt16 throws an OverflowException.
                        webServiceActivitySummary.DuplicateMethodNo = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        webServiceActivitySummary.NoOfParams = Convert.ToInt16(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        webServiceActivitySummary.ParamsMappingXML = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        webServiceActivitySummary.WebServiceId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(6));
                    }
                }
            }
            catch (DbException system)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, system);
            }
            // Here null means no matching detail row, unlike the other two lookups, which throw in
            // that case.
            return webServiceActivitySummary;
        }
    }
}
