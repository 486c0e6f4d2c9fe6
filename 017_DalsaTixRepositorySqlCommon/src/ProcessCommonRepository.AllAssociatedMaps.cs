/*
 * Walks every process (map) reachable from one starting process and collects each newly found one
 * into a shared mapsList. GetAllAssociatedMaps fans out to finder methods. The finders here read
 * referenced process ids for a given process id, and in most cases its version, from one or more
 * tables or from activity parameter XML. Each id that mapsList does not yet hold is added and then
 * walked again through GetAllAssociatedMaps, so mapsList serves both as the result and as the
 * visited set that ends cycles. Several finders replace a Version of 0 with the latest Ready
 * version and write it back onto the shared identity, which later finders in the same pass rely
 * on. Database errors are rethrown as system exceptions, and a not-found error from a descendant
 * is rewrapped to name the process that referred to it.
 */
#define CODE_ANALYSIS
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Security;
using DalsaTix.Integration.Common.Xml;
using DalsaTix.Integration.Model;


namespace DalsaTix.Repository.SqlCommon
{
    public partial class ProcessCommonRepository : BaseRepository, Core.Model.Interfaces.Repository.IProcessRepository
    {
        /// <summary>
        /// This function will be used to get the the associated processIdentity list of 
        /// embeddedMaps, Exceptions,CaseFragment for Process identity.
        /// </summary>    
        private void GetAllAssociatedMaps(ProcessIdentity processIdentity, bool getCaseFragments,
                                          ProcessIdentityCollection mapsList,
                                          BusinessRuleIdentityCollection businessRuleIdentityCollection)
        {
            // The id must be non-empty because every finder converts it to binary for the
            // PROCESS_ID parameter. Only identities found by the finders are added to mapsList;
            // processIdentity itself is not added here, so the caller decides whether it is in the
            // list before the walk starts.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateForNotNull("mapsList", mapsList);
            try
            {
                // Order matters here: this finder runs first and, when Version is 0, stores the
                // resolved latest version on processIdentity. The parameter-XML finders further
                // down use processIdentity.Version as it stands and never resolve it themselves.
                GetAllEmbeddedMapsForMap(processIdentity, mapsList, businessRuleIdentityCollection);
                GetExceptionMaps(processIdentity, mapsList, businessRuleIdentityCollection);
                GetCreateNewJobMaps(processIdentity, mapsList, businessRuleIdentityCollection);
                GetJVNNewJobMaps(processIdentity, mapsList, businessRuleIdentityCollection);

                // Only the top-level call can skip case fragments, because every recursive call
                // from the finders passes true.
                if (getCaseFragments == true)
                {
                    GetCaseAssociatedMaps(processIdentity, mapsList, businessRuleIdentityCollection);
                }


                // businessRuleIdentityCollection is never read or changed by the finders here;
                // they pass it on unchanged to every recursive call.
                GetAllEscalationsMapsAssociatedForMap(processIdentity, mapsList, businessRuleIdentityCollection);
                GetAllCloseEvetnsAssociatedForMap(processIdentity, mapsList, businessRuleIdentityCollection);
                GetAllBusinessRulesRulesAssociatedWithMap(processIdentity, mapsList, businessRuleIdentityCollection);
                GetAllCustomServicesAssociatedWithMap(processIdentity, mapsList, businessRuleIdentityCollection);
                GetAllMapsAssociatedWithEntityDefs(processIdentity, mapsList, businessRuleIdentityCollection);
                // These two finders read the same AddJobDocumentRule parameter XML but look for
                // different parameter names, so each runs its own query over the same rows.
                GetAllDocumentUploadProcessInAddDocumentTypeNode(processIdentity, mapsList, businessRuleIdentityCollection);
                GetAllDocumentDueProcessProcessInAddDocumentTypeNode(processIdentity, mapsList, businessRuleIdentityCollection);
                GetAllTargetProcessesInCCMPackNode(processIdentity, mapsList, businessRuleIdentityCollection);

                GetAllKBFieldProcessAssociatedWithMap(processIdentity, mapsList, businessRuleIdentityCollection);
            }
            catch (UserException ex)
            {
                // A not-found error is raised at the deepest level, where the missing process is
                // being read, and its message then carries that process's id.
                if (ex.ErrorCode == ErrorCode.ObjectNotFoundInDatabase)
                {
                    // The first enclosing level whose own id is absent from the message rewraps
                    // the error. For example, if A refers to B and B is missing, B's level
                    // rethrows unchanged, A's level rewraps it with A's name and id, and outer
                    // levels then see the AssociatedObjectNotFoundInDatabase code and only
                    // rethrow.
                    if (!ex.Message.Contains(processIdentity.Id))
                    {
                        // The new exception keeps the original message and adds the referring
                        // process's name and id, so the user sees which process points to the
                        // missing one.
                        throw ExceptionHandler.CreateUserException(ErrorCode.AssociatedObjectNotFoundInDatabase, null, ex.Message, processIdentity.Name, processIdentity.Id);
                    }
                }
                // Every other user exception, and a not-found error that already names this
                // process, passes up unchanged.
                throw;
            }
        }

        /// <summary>
        /// This function will be used to get the the list of document upload processes used in params of AddJobDocumentRule Activity.
        /// </summary>    
        private void GetAllDocumentUploadProcessInAddDocumentTypeNode(ProcessIdentity processIdentity, ProcessIdentityCollection mapList,
                                                                     BusinessRuleIdentityCollection businessRuleIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("mapsList", mapList);
            try
            {
                // Each finder creates its own accessor and runs its query with this process's id,
                // converted to binary, and its version.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                // Rows are limited to activities that call AddJobDocumentRule on the job service;
                // the referenced process ids exist only inside each row's parameter-mapping XML.
                string strCommandText = @"SELECT PARAMS_MAPPING_XML  FROM DOTNET_ACTIVITY_DETAIL 
                            WHERE DOTNET_ACTIVITY_DETAIL.CLASS_NAME = 'TaldeRo.Sdk.JobService' AND DOTNET_ACTIVITY_DETAIL.METHOD_NAME = 'AddJobDocumentRule' AND PROCESS_ID = @ProcessId AND VERSION = @Version";

                ProcessIdentityCollection processIdentityCollection = new ProcessIdentityCollection();
                DatabaseCommand dbCmd = databaseAccessor.GetSqlStringCommand(strCommandText);
                databaseAccessor.AddInParameter(dbCmd, "@ProcessId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCmd, "@Version", DbType.Decimal,
                                                processIdentity.Version);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCmd))
                {
                    // Ids are first collected into a local collection, and recursion waits until
                    // the reader is disposed, so no reader stays open while deeper levels open
                    // their own.
                    while (dbReader.Read())
                    {
                        if (!dbReader.IsDBNull(0))
                        {
                            // Null columns and empty strings are skipped before parsing, so an
                            // activity with no parameter mapping contributes nothing.
                            string str = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            if (!string.IsNullOrEmpty(str))
                            {
                                // GetElementsByTagName searches every depth of the document, so
                                // param elements are found wherever they are nested.
                                XmlNodeList paramList = XmlHelper.GetXmlDocument(str, null).GetElementsByTagName("param");
                                if (paramList != null)
                                {
                                    foreach (XmlNode paramNode in paramList)
                                    {
                                        // The name match ignores case, and a param with no child
                                        // nodes is passed over. For example, a param named
                                        // documentUploadProcess whose first child carries
                                        // value="X" yields the id X.
                                        if (string.Compare(paramNode.Attributes["name"].Value, "documentUploadProcess", StringComparison.OrdinalIgnoreCase) == 0
                                            && paramNode.ChildNodes.Count > 0)
                                        {
                                            // Only the first child node's value attribute is read;
                                            // any further children of the param are ignored.
                                            XmlNode processIdNode = paramNode.ChildNodes[0];
                                            ProcessIdentity uploadProcessIdentity = new ProcessIdentity();
                                            uploadProcessIdentity.Id = processIdNode.Attributes["value"].Value;
                                            processIdentityCollection.Add(uploadProcessIdentity);
                                            // The break stops the scan after the first matching
                                            // param, so each activity row contributes at most one
                                            // upload-process id.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // An id is added to mapList before the recursive call. If the new process refers
                // back to any process already in the list, FindProcessIdentity finds it there and
                // the cycle ends instead of recursing forever.
                foreach (ProcessIdentity processId in processIdentityCollection)
                {
                    // An empty id, for example from a value attribute left blank, is neither added
                    // nor walked.
                    if (mapList.FindProcessIdentity(processId) == null && !string.IsNullOrEmpty(processId.Id))
                    {
                        mapList.Add(processId);
                        // The new identity has only its Id set, so its Version is 0 and the deeper
                        // finders resolve it to the latest Ready version.
                        GetAllAssociatedMaps(processId, true, mapList, businessRuleIdentityCollection);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Any database error at this level is rethrown as a DBCommandException system
                // exception built from the original.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBCommandException, dbException);
            }
        }

        /// <summary>
        /// This function will be used to get the the list of document type due processes used in params of AddJobDocumentRule Activity.
        /// </summary>    
        private void GetAllDocumentDueProcessProcessInAddDocumentTypeNode(ProcessIdentity processIdentity, ProcessIdentityCollection mapList,
                                                                         BusinessRuleIdentityCollection businessRuleIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("mapsList", mapList);
            try
            {
                // This is the same query and parsing as the document-upload finder, run a second
                // time. Only the parameter name searched for in the XML is different.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                string strCommandText = @"SELECT PARAMS_MAPPING_XML  FROM DOTNET_ACTIVITY_DETAIL 
                            WHERE DOTNET_ACTIVITY_DETAIL.CLASS_NAME = 'TaldeRo.Sdk.JobService' AND DOTNET_ACTIVITY_DETAIL.METHOD_NAME = 'AddJobDocumentRule' AND PROCESS_ID = @ProcessId AND VERSION = @Version";

                ProcessIdentityCollection processIdentityCollection = new ProcessIdentityCollection();
                DatabaseCommand dbCmd = databaseAccessor.GetSqlStringCommand(strCommandText);
                databaseAccessor.AddInParameter(dbCmd, "@ProcessId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCmd, "@Version", DbType.Decimal,
                                                processIdentity.Version);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCmd))
                {
                    while (dbReader.Read())
                    {
                        if (!dbReader.IsDBNull(0))
                        {
                            string str = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            if (!string.IsNullOrEmpty(str))
                            {
                                XmlNodeList paramList = XmlHelper.GetXmlDocument(str, null).GetElementsByTagName("param");
                                if (paramList != null)
                                {
                                    foreach (XmlNode paramNode in paramList)
                                    {
                                        // The name match again ignores case, takes the first
                                        // child's value attribute from the first matching param,
                                        // and then stops scanning that row.
                                        if (string.Compare(paramNode.Attributes["name"].Value, "documentTypeDueProcess", StringComparison.OrdinalIgnoreCase) == 0
                                            && paramNode.ChildNodes.Count > 0)
                                        {
                                            XmlNode processIdNode = paramNode.ChildNodes[0];
                                            ProcessIdentity dueProcessIdentity = new ProcessIdentity();
                                            dueProcessIdentity.Id = processIdNode.Attributes["value"].Value;
                                            processIdentityCollection.Add(dueProcessIdentity);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Found due-process ids are added and walked exactly as upload-process ids are,
                // skipping any already in mapList or with an empty id.
                foreach (ProcessIdentity processId in processIdentityCollection)
                {
                    if (mapList.FindProcessIdentity(processId) == null && !string.IsNullOrEmpty(processId.Id))
                    {
                        mapList.Add(processId);
                        GetAllAssociatedMaps(processId, true, mapList, businessRuleIdentityCollection);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBCommandException, dbException);
            }
        }

        /// <summary>
        /// This function will be used to get the the list of embedded maps used in a map.
        /// </summary>    
        private void GetAllEmbeddedMapsForMap(ProcessIdentity processIdentity, ProcessIdentityCollection mapList,
                                              BusinessRuleIdentityCollection businessRuleIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("mapsList", mapList);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            try
            {
                try
                {
                    // A Version of 0 means no specific version was asked for. The latest Ready
                    // version is looked up and written back onto the shared identity, so later
                    // finders for the same process use it too.
                    if (processIdentity.Version == 0)
                    {
                        // If the lookup throws a user exception, Version stays 0 and the query
                        // below matches only rows stored with version 0. GetCreateNewJobMaps later
                        // repeats the lookup without catching it, so the same failure then reaches
                        // GetAllAssociatedMaps.
                        ProcessVersion latestProcessVersiom = GetLatestMapVersion(processIdentity,
                                                                                  ProcessStatusType.Ready, false);
                        processIdentity.Version = latestProcessVersiom.LatestVersion;
                    }
                }
                catch (UserException)
                {
                    // A missing latest version is tolerated; the embedded items are read with the current version.
                }
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                // Only nodes of type 3 are read. Their EMBEDDED_ITEM column holds the id of the
                // embedded process.
                string strCommandText = @"SELECT EMBEDDED_ITEM FROM BP_NODE WHERE BP_NODE.PROCESS_ID = @ProcessId AND BP_NODE.VERSION = @Version AND BP_NODE.NODE_TYPE = @NodeType";

                DatabaseCommand dbCmd = databaseAccessor.GetSqlStringCommand(strCommandText);
                databaseAccessor.AddInParameter(dbCmd, "@ProcessId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCmd, "@Version", DbType.Decimal,
                                                processIdentity.Version);
                // NODE_TYPE is sent as a 16-bit integer to match the parameter type declared here.
                databaseAccessor.AddInParameter(dbCmd, "@NodeType", DbType.Int16, 3);

                ProcessIdentityCollection embeddedMapIdentityCollection = new ProcessIdentityCollection();
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCmd))
                {
                    while (dbReader.Read())
                    {
                        ProcessIdentity embeddedMap = new ProcessIdentity();
                        // This column is read as text and trimmed, unlike the other finders, which
                        // decode a binary column with BinaryConverter. Padding around the stored
                        // id therefore does not stop a match in mapList.
                        embeddedMap.Id = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        embeddedMapIdentityCollection.Add(embeddedMap);
                    }
                }

                // Embedded processes found here are added to mapList and walked before the
                // exception, new-job and escalation finders run for the current process.
                foreach (ProcessIdentity processId in embeddedMapIdentityCollection)
                {
                    if (mapList.FindProcessIdentity(processId) == null && !string.IsNullOrEmpty(processId.Id))
                    {
                        mapList.Add(processId);
                        GetAllAssociatedMaps(processId, true, mapList, businessRuleIdentityCollection);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBCommandException, dbException);
            }
        }

        /// <summary>
        /// This function will be used to get the the list of Map's used in params of CreateNewJob Activity.
        /// </summary>    
        private void GetCreateNewJobMaps(ProcessIdentity processIdentity, ProcessIdentityCollection mapList,
                                         BusinessRuleIdentityCollection businessRuleIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("mapsList", mapList);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            try
            {
                // The latest Ready version is resolved here without a catch, so a missing version
                // surfaces as a user exception in GetAllAssociatedMaps.
                if (processIdentity.Version == 0)
                {
                    ProcessVersion latestProcessVersiom = GetLatestMapVersion(processIdentity,
                                                                              ProcessStatusType.Ready, false);
                    processIdentity.Version = latestProcessVersiom.LatestVersion;
                }
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                // The first source is the process each new-job activity is based on, decoded from
                // binary into the string id form.
                string strCommandText = @"SELECT PROCESS_TO_BASE_JOB_ON
                                                FROM ACTIVITY_NEW_JOB 
                                                WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

                ProcessIdentityCollection processIdentityCollection = new ProcessIdentityCollection();

                DatabaseCommand dbCmd = databaseAccessor.GetSqlStringCommand(strCommandText);
                databaseAccessor.AddInParameter(dbCmd, "@ProcessId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCmd, "@Version", DbType.Decimal,
                                                processIdentity.Version);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCmd))
                {
                    while (dbReader.Read())
                    {
                        ProcessIdentity baseProcessIdentity = new ProcessIdentity();
                        // The `as byte[]` cast gives null when the column holds something other
                        // than a byte array; this first query has no IsDBNull check, unlike the
                        // second.
                        baseProcessIdentity.Id = BinaryConverter.ConvertByteToString(dbReader.GetColumnValue(0) as byte[]);
                        processIdentityCollection.Add(baseProcessIdentity);
                    }
                }

                // The second source is each state's action process. The variable is reused and a
                // new command is built, because the earlier command already holds its own
                // parameters.
                strCommandText = @"SELECT ACTION_PROCESS_ID
                                                FROM BUSINESS_PROCESS_STATE 
                                                WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";
                dbCmd = databaseAccessor.GetSqlStringCommand(strCommandText);
                databaseAccessor.AddInParameter(dbCmd, "@ProcessId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCmd, "@Version", DbType.Decimal,
                                                processIdentity.Version);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCmd))
                {
                    while (dbReader.Read())
                    {
                        ProcessIdentity transitionProcessId = new ProcessIdentity();
                        // States with no action process are skipped, so the collection only gets
                        // identities that have an id.
                        if (!dbReader.IsDBNull(0))
                        {
                            transitionProcessId.Id = BinaryConverter.ConvertByteToString(dbReader.GetColumnValue(0) as byte[]);
                            processIdentityCollection.Add(transitionProcessId);
                        }
                    }
                }


                // Ids from both queries are merged into one collection before any are walked, so
                // base-job processes and state-action processes are handled in the same loop.
                foreach (ProcessIdentity processId in processIdentityCollection)
                {
                    if (mapList.FindProcessIdentity(processId) == null && !string.IsNullOrEmpty(processId.Id))
                    {
                        mapList.Add(processId);
                        GetAllAssociatedMaps(processId, true, mapList, businessRuleIdentityCollection);
                    }
                }

            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBCommandException, dbException);
            }
        }



        /// <summary>
        /// This function will be used to get the the list of Map's used in job variable nodes.
        /// </summary>    
        private void GetJVNNewJobMaps(ProcessIdentity processIdentity, ProcessIdentityCollection mapList,
                                         BusinessRuleIdentityCollection businessRuleIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("mapsList", mapList);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            try
            {
                // This resolves a Version of 0 the same way as the other finders, so
                // JOB_VARIABLE_NODE_DETAILS is queried for a concrete version.
                if (processIdentity.Version == 0)
                {
                    ProcessVersion latestProcessVersiom = GetLatestMapVersion(processIdentity,
                        ProcessStatusType.Ready, false);
                    processIdentity.Version = latestProcessVersiom.LatestVersion;
                }
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                // Each job-variable node row names one process in BPMAP_ID. Every row yields one
                // identity, null columns included, because there is no IsDBNull check.
                string strCommandText = @"SELECT BPMAP_ID
                                                FROM JOB_VARIABLE_NODE_DETAILS 
                                                WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

                ProcessIdentityCollection processIdentityCollection = new ProcessIdentityCollection();

                DatabaseCommand dbCmd = databaseAccessor.GetSqlStringCommand(strCommandText);
                databaseAccessor.AddInParameter(dbCmd, "@ProcessId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCmd, "@Version", DbType.Decimal,
                                                processIdentity.Version);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCmd))
                {
                    while (dbReader.Read())
                    {
                        ProcessIdentity baseProcessIdentity = new ProcessIdentity();
                        baseProcessIdentity.Id = BinaryConverter.ConvertByteToString(dbReader.GetColumnValue(0) as byte[]);
                        processIdentityCollection.Add(baseProcessIdentity);
                    }
                }

                // The same id can be named by several job-variable nodes. It is added and walked
                // only while FindProcessIdentity does not find it in mapList.
                foreach (ProcessIdentity processId in processIdentityCollection)
                {
                    if (mapList.FindProcessIdentity(processId) == null && !string.IsNullOrEmpty(processId.Id))
                    {
                        mapList.Add(processId);
                        GetAllAssociatedMaps(processId, true, mapList, businessRuleIdentityCollection);
                    }
                }

            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBCommandException, dbException);
            }
        }

        /// <summary>
        /// This function will be used to get escalations list
        /// </summary>    
        private void GetAllEscalationsMapsAssociatedForMap(ProcessIdentity processIdentity,
                                                           ProcessIdentityCollection mapList,
                                                           BusinessRuleIdentityCollection businessRuleIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("mapsList", mapList);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            try
            {
                // Version is resolved once here and then shared by the three escalation queries
                // below.
                if (processIdentity.Version == 0)
                {
                    ProcessVersion latestProcessVersiom = GetLatestMapVersion(processIdentity, ProcessStatusType.Ready, false);
                    processIdentity.Version = latestProcessVersiom.LatestVersion;
                }
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                // Escalation exception processes are gathered from three tables in turn: milestone
                // escalations, process escalations and activity due-date escalations.
                string strCommandText = @"SELECT EXCEPTION_MAP_ID
                                                FROM MILESTONES_ESCALATIONS  
                                                WHERE MILESTONES_ESCALATIONS.PROCESS_ID = @ProcessId AND MILESTONES_ESCALATIONS.VERSION = @Version";

                ProcessIdentityCollection exceptionMapIdentityCollection = new ProcessIdentityCollection();
                DatabaseCommand dbCmd = databaseAccessor.GetSqlStringCommand(strCommandText);
                databaseAccessor.AddInParameter(dbCmd, "@ProcessId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCmd, "@Version", DbType.Decimal,
                                                processIdentity.Version);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCmd))
                {
                    while (dbReader.Read())
                    {
                        // Escalation rows with no exception process are skipped.
                        if (!dbReader.IsDBNull(0))
                        {
                            ProcessIdentity exceptionMap = new ProcessIdentity();
                            exceptionMap.Id = BinaryConverter.ConvertByteToString(dbReader.GetColumnValue(0) as byte[]);
                            exceptionMapIdentityCollection.Add(exceptionMap);
                        }
                    }
                }
                // The second table adds to the same collection, so the same id found in two tables
                // appears twice and only passes the mapList check below as often as
                // FindProcessIdentity fails to find it.
                strCommandText = @"SELECT EXCEPTION_MAP_ID
                                                FROM BP_ESCALATIONS  
                                                WHERE BP_ESCALATIONS.PROCESS_ID = @ProcessId AND BP_ESCALATIONS.VERSION = @Version";

                dbCmd = databaseAccessor.GetSqlStringCommand(strCommandText);
                databaseAccessor.AddInParameter(dbCmd, "@ProcessId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCmd, "@Version", DbType.Decimal,
                                                processIdentity.Version);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCmd))
                {
                    while (dbReader.Read())
                    {
                        if (!dbReader.IsDBNull(0))
                        {
                            ProcessIdentity exceptionMap = new ProcessIdentity();
                            exceptionMap.Id = BinaryConverter.ConvertByteToString(dbReader.GetColumnValue(0) as byte[]);
                            exceptionMapIdentityCollection.Add(exceptionMap);
                        }
                    }
                }
                //New Activity Based Escalation
                strCommandText = @"SELECT EXCEPTION_MAP_ID
                                            FROM ACTIVITY_DUEDATE_ESCALATIONS  
                                            WHERE ACTIVITY_DUEDATE_ESCALATIONS.PROCESS_ID = @ProcessId AND ACTIVITY_DUEDATE_ESCALATIONS.VERSION = @Version";

                dbCmd = databaseAccessor.GetSqlStringCommand(strCommandText);
                databaseAccessor.AddInParameter(dbCmd, "@ProcessId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCmd, "@Version", DbType.Decimal,
                                                processIdentity.Version);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCmd))
                {
                    while (dbReader.Read())
                    {
                        if (!dbReader.IsDBNull(0))
                        {
                            ProcessIdentity exceptionMap = new ProcessIdentity();
                            exceptionMap.Id = BinaryConverter.ConvertByteToString(dbReader.GetColumnValue(0) as byte[]);
                            exceptionMapIdentityCollection.Add(exceptionMap);
                        }
                    }
                }

                // The walk starts only after all three readers are closed, and it processes ids in
                // the order read: milestone, then process, then activity escalations.
                foreach (ProcessIdentity processId in exceptionMapIdentityCollection)
                {
                    if (mapList.FindProcessIdentity(processId) == null && !string.IsNullOrEmpty(processId.Id))
                    {
                        mapList.Add(processId);
                        GetAllAssociatedMaps(processId, true, mapList, businessRuleIdentityCollection);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBCommandException, dbException);
            }
        }

        /// <summary>
        /// This function will be used to get the latest versions of the processes associated with a case process.
        /// </summary>    
        private void GetCaseAssociatedMaps(ProcessIdentity processIdentity, ProcessIdentityCollection mapList,
                                           BusinessRuleIdentityCollection businessRuleIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("mapsList", mapList);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            try
            {
                // This resolves a Version of 0 like the other finders, although the case query
                // below filters only on the process id.
                if (processIdentity.Version == 0)
                {
                    ProcessVersion latestProcessVersiom = GetLatestMapVersion(processIdentity,
                                                                              ProcessStatusType.Ready, false);
                    processIdentity.Version = latestProcessVersiom.LatestVersion;
                }
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                // This selects every process that names this one as its associated case process,
                // restricted to each such process's highest version. If P has versions 1, 2 and 3
                // and only version 2 refers to this process, P is not returned, because the MAX
                // subquery covers all of P's versions.
                string strCommandText = @"SELECT PROCESS_ID, VERSION FROM BUSINESS_PROCESS BP WHERE ASSOCIATED_CASE_PROCESS_ID = @ProcessId AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP.PROCESS_ID)";

                DatabaseCommand dbCmd = databaseAccessor.GetSqlStringCommand(strCommandText);
                databaseAccessor.AddInParameter(dbCmd, "@ProcessId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(processIdentity.Id));

                ProcessIdentityCollection caseProcessCollection = new ProcessIdentityCollection();
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCmd))
                {
                    while (dbReader.Read())
                    {
                        ProcessIdentity caseProcessIdentity = new ProcessIdentity();
                        caseProcessIdentity.Id =
                            BinaryConverter.ConvertByteToString(dbReader.GetColumnValue(0) as byte[]);
                        // The version is read from the row, so the recursive walk for this process
                        // uses that version instead of resolving the latest Ready one.
                        caseProcessIdentity.Version =
                            Convert.ToDouble(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        caseProcessCollection.Add(caseProcessIdentity);
                    }
                }

                // Case-associated processes carry a version from the start, so the deeper finders
                // query them directly at that version.
                foreach (ProcessIdentity processId in caseProcessCollection)
                {
                    if (mapList.FindProcessIdentity(processId) == null && !string.IsNullOrEmpty(processId.Id))
                    {
                        mapList.Add(processId);
                        GetAllAssociatedMaps(processId, true, mapList, businessRuleIdentityCollection);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Database errors from the case query are rethrown the same way as in the other
                // finders.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBCommandException, dbException);
            }
        }
    }
}
