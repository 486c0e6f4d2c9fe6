/*
 * Answers database questions about business process maps. It checks whether a map is used by
 * another process as an embedded process, as the base of a new job, or as an exception map. It
 * also loads the nodes that use dynamic resource allocation, user map lists, business-rule
 * formatters, process roles, milestone escalations and a skin rules assembly id. Each method opens
 * a new DatabaseAccessor on MainDBConnectionString, runs SQL, and maps reader rows by column
 * ordinal into model objects. Process ids are strings in the model and pass through
 * BinaryConverter for binary columns in both directions. Any DbException is rethrown as a system
 * exception with SqlDatabaseFailureGeneric, and other exceptions pass through unchanged.
 */
using System;
using System.Data;
using System.Globalization;
using System.Data.Common;

using Agility.Common;
using Agility.Common.Validation;

using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Database;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Utilities;

using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Interfaces.Repository;

using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Provides methods for reading information from the database regarding processes
    /// This object operates on the new (6.0) database structure (ie. with PROCESS_ID)
    /// </summary>
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        #region IProcessRepository Members

        #region IsMapAnEmbeddedProcess
        /// <summary>
        /// Returns true if map is an embedded process
        /// </summary>
        /// <param name="processIdentity">processIdentity (Id, Version)</param>
        /// <returns></returns>
        public bool IsMapAnEmbeddedProcess(ProcessIdentity processIdentity)
        {

            // The identity and its Id must be present because the Id is sent twice below, once as
            // text and once as bytes. A null or empty Id fails here before any database work.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            Boolean isMapAnEmbeddedProcess = false;
            try
            {
                // A new accessor is created on every call and nothing is kept on the repository,
                // so each check reads the current table contents.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString,DatabaseType.S1DB60);

                // Matches process-type nodes whose EMBEDDED_ITEM names this map but which belong
                // to a different process, so a map that only embeds itself yields false. Version
                // plays no part, so a reference from any version of another process counts.
                string commandString = @"SELECT EMBEDDED_ITEM FROM BP_NODE WHERE
							EMBEDDED_ITEM = @EmbeddedItem AND NODE_TYPE = @NodeType AND NOT  PROCESS_ID = @ProcessId";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandString);

                // EMBEDDED_ITEM is compared against the id in its string form, while PROCESS_ID is
                // a binary column, hence two parameters built from the same Id.
                dbAccessor.AddInParameter(dbCommand, "@EmbeddedItem", System.Data.DbType.String, processIdentity.Id);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // The NodeType value is passed as Int16 to match the NODE_TYPE column.
                dbAccessor.AddInParameter(dbCommand, "@NodeType", System.Data.DbType.Int16, NodeType.Process);

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // A single row decides the answer and the reader is not advanced further, so
                    // the number of matches does not matter.
                    if (dbReader.Read())
                    {
                        isMapAnEmbeddedProcess = true;
                    }
                }
                // Stays false when no other process embeds the map.
                return isMapAnEmbeddedProcess;
            }
            catch (DbException dbEx)
            {
                // Only database failures are wrapped here, and validation errors thrown above
                // reach the caller as thrown.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDatabaseFailureGeneric, dbEx);
            }
        }
        #endregion

        /// <summary>
        /// This suppression attribute belongs to IsMapIncreateNewJobActivity below, because the
        /// region directive between them does not change the attribute's target.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", 
            "CA1704:Correct spelling in method name", 
            Justification="For Now no change in method name")]
        #region IsMapInCreateNewJobActivity
        /// <summary>
        /// This method checks if the Map contains Activities which "Create New
        /// Job" from this map.
        /// </summary>
        /// <param name="processIdentity">processIdentity (Id, Version)</param>
        /// <returns></returns>
        public bool IsMapIncreateNewJobActivity(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            // Starts false so that an empty result means the map is not used to create new jobs.
            Boolean isMapIncreateNewJobActivity = false;
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.S1DB60);

                // Finds new-job activities in other processes that base their job on this map.
                // Rows where a process bases a job on itself are excluded by comparing the two
                // columns, and version is not considered.
                string commandString = @"SELECT PROCESS_ID FROM ACTIVITY_NEW_JOB WHERE 
                               PROCESS_TO_BASE_JOB_ON = @ProcessId AND NOT  PROCESS_TO_BASE_JOB_ON = PROCESS_ID";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandString);

                // Only the binary form of the id is needed because both compared columns hold
                // process ids.
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // The first matching row is enough to return true.
                    if (dbReader.Read())
                    {
                        isMapIncreateNewJobActivity = true;
                    }
                }
                return isMapIncreateNewJobActivity;
            }
            catch (DbException dbEx)
            {
                // Only DbException is translated, and the validator exceptions raised before the
                // try are not.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDatabaseFailureGeneric, dbEx);
            }
        }
        #endregion

        #region IsMapAnExceptionMap

        /// <summary>
        /// Returns true if map is an exception map
        /// </summary>
        /// <param name="processIdentity">processIdentity (Id, Version)</param>
        /// <returns></returns>
        public bool IsMapAnProcessExceptionMap(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            // Starts false so that no qualifying link means the map is not an exception map.
            Boolean isMapAnProcessExceptionMap = false;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString,DatabaseType.S1DB60);

                // Joins each exception link to its owning process at the same version and keeps
                // only owners whose STATUS is 2. A process listing itself as its own exception map
                // is excluded, so any remaining row means another process uses this map.
                string commandString = @"SELECT BUSINESS_PROCESS.PROCESS_ID FROM BUSINESS_PROCESS, BUSINESS_PROCESS_EXCEPTION WHERE
							BUSINESS_PROCESS_EXCEPTION.EXCEPTION_PROCESS_ID = @ProcessId
							AND	BUSINESS_PROCESS.VERSION = BUSINESS_PROCESS_EXCEPTION.VERSION
							AND BUSINESS_PROCESS_EXCEPTION.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID
							AND BUSINESS_PROCESS.STATUS = 2 AND NOT  BUSINESS_PROCESS_EXCEPTION.EXCEPTION_PROCESS_ID = 
							BUSINESS_PROCESS_EXCEPTION.PROCESS_ID";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandString);

                // Only the exception map's id is bound, so every owner and version is searched.
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Existence of one row is the whole answer, and the owner id selected is not
                    // read.
                    if (dbReader.Read())
                    {
                        isMapAnProcessExceptionMap = true;
                    }
                }
                return isMapAnProcessExceptionMap;
            }
            catch (DbException dbEx)
            {
                // Translated like the other checks so callers see one error code for SQL failures.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDatabaseFailureGeneric, dbEx);
            }
        }

        #endregion

        #region RetrieveMapNodesUsingDynResAlloc
        /// <summary>
        /// Returns Node Identities of the Nodes using Dynamic Resource Allocation
        /// </summary>
        /// <param name="processIdentity">processIdentity (Id, Version)</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", 
            "CA1704:Correct spelling in method name", 
            Justification="For Now no change in method name")]
        public NodeIdentityCollection RetrieveMapNodesUsingDynResAlloc(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            // An empty collection, never null, is returned when no node matches.
            NodeIdentityCollection nodeIdentities = new NodeIdentityCollection();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.S1DB60);

                // DISTINCT collapses several variables on the same node into one node id. The `<>
                // 1` test drops rows with EXCLUDED equal to 1, and by SQL null logic it also drops
                // rows whose EXCLUDED is NULL.
                string commandString = "SELECT DISTINCT(DYN_RES_ACTIVITY_VARIABLE.NODE_ID) FROM DYN_RES_ACTIVITY_VARIABLE WHERE DYN_RES_ACTIVITY_VARIABLE.PROCESS_ID = @ProcessId AND DYN_RES_ACTIVITY_VARIABLE.VERSION = @Version AND DYN_RES_ACTIVITY_VARIABLE.EXCLUDED <> 1";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandString);

                dbAccessor.AddInParameter (dbCommand,"@ProcessId",System.Data.DbType.Binary,BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // Unlike the usage checks above, this lookup is tied to one version, which is
                // passed as Decimal.
                dbAccessor.AddInParameter (dbCommand,"@Version",System.Data.DbType.Decimal,processIdentity.Version);

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        NodeIdentity nodeIdentity = new NodeIdentity();
                        // Convert.ToInt16 throws OverflowException for values outside -32768 to
                        // 32767. That exception is not a DbException, so it would leave this
                        // method unwrapped.
                        nodeIdentity.Id = Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture); 

                        // Each node identity carries only its Id, and no name is filled.
                        nodeIdentities.Add(nodeIdentity);

                    }
                }
                return nodeIdentities;
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDatabaseFailureGeneric, dbEx);
            }
        }
        #endregion

        #region InternalGetMapsForUser

        /// <summary>
        /// This method gets the Maps which a User has returned Access for.
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="accessType"></param>
        /// <param name="allVersions"></param>
        /// <param name="useCategory"></param>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public ProcessDataCollection InternalGetMapsForUser(String resourceId,
                                                            AccessType accessType,
                                                            Boolean allVersions,
                                                            Boolean useCategory,
                                                            String categoryId)
        {
            // Rows are accumulated here, and an empty result gives an empty collection.
            ProcessDataCollection processDataCollection = new ProcessDataCollection();

            try
            {
                // The whole SQL text comes from SetupStringForGetMapsForUser, built from all five
                // arguments. No parameters are added to the command, so every ordinal read below
                // must match the select list that helper produces.
                String commandString = SetupStringForGetMapsForUser(resourceId, accessType, allVersions, useCategory, categoryId);
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.S1DB60);

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandString);


                // Each row becomes one ProcessData and is read strictly by ordinal position.
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        ProcessData processData = new ProcessData();

                        // Columns 0, 3, 5 and 11 are cast straight to byte arrays before
                        // conversion, so those columns are expected to hold values.
                        processData.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])dbReader.GetColumnValue(0));
                        processData.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        // The summary identity is taken from the identity whose Id and Name were
                        // just read.
                        processData.ProcessSummary.Identity = processData.Identity;
                        processData.CreationDate = Convert.ToDateTime(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        processData.Author.Id = BinaryConverter.ConvertByteToString((Byte[])dbReader.GetColumnValue(3));

                        // A NULL author name falls back to the localized default author name, so
                        // Author.Name is always set.
                        if (!dbReader.IsDBNull(4))
                        {
                            processData.Author.Name = Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            processData.Author.Name = Strings.GetString(StringName.defaultAuthorName);
                        }

                        processData.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((Byte[])dbReader.GetColumnValue(5));

                        // The integer in column 6 is handed directly to the Duration constructor.
                        processData.ExpectedDuration = new Duration(Convert.ToInt32(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture));

                        // Description and HelpText keep their defaults when the column is NULL.
                        if (!dbReader.IsDBNull(7))
                        {
                            processData.Description = Convert.ToString(dbReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!dbReader.IsDBNull(8))
                        {
                            processData.HelpText = Convert.ToString(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
                        }

                        // Version is read as a double, while the queries above bind versions as
                        // Decimal.
                        processData.Identity.Version = Convert.ToDouble(dbReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        processData.LastModifiedOn = Convert.ToDateTime(dbReader.GetColumnValue(10), CultureInfo.InvariantCulture);

                        processData.Category.Id = BinaryConverter.ConvertByteToString((Byte[])dbReader.GetColumnValue(11));

                        // The Int16 is cast to ProcessStatusType without a range check, and a C#
                        // enum cast accepts values outside the named members.
                        processData.Status = (ProcessStatusType)Convert.ToInt16(dbReader.GetColumnValue(13), CultureInfo.InvariantCulture);

                        processData.ExpectedCost = Convert.ToDouble(dbReader.GetColumnValue(14), CultureInfo.InvariantCulture);

                        processData.Priority = Convert.ToInt16(dbReader.GetColumnValue(15), CultureInfo.InvariantCulture);

                        processData.Transactional = Convert.ToBoolean(dbReader.GetColumnValue(16), CultureInfo.InvariantCulture);

                        processData.AllocationAlgorithm = Convert.ToInt16(dbReader.GetColumnValue(17), CultureInfo.InvariantCulture);

                        processData.Synchronous = Convert.ToBoolean(dbReader.GetColumnValue(18), CultureInfo.InvariantCulture);

                        // A WorkQueueDefinition is created only when column 19 has a value;
                        // otherwise the property keeps its default.
                        if (!dbReader.IsDBNull(19))
                        {
                            processData.WorkQueueDefinition = new WorkQueueDefinition();
                            processData.WorkQueueDefinition.Id = BinaryConverter.ConvertByteToString((Byte[])dbReader.GetColumnValue(19));
                        }

                        // The budget value is always read, and the dynamic variable below is added
                        // only when column 21 is not NULL.
                        processData.Budget.Value = Convert.ToDouble(dbReader.GetColumnValue(20), CultureInfo.InvariantCulture);

                        if (!dbReader.IsDBNull(21))
                        {
                            processData.Budget.DynamicVariable = new VariableIdentity();
                            processData.Budget.DynamicVariable.Id = Convert.ToString(dbReader.GetColumnValue(21), CultureInfo.InvariantCulture).Trim();
                        }

                        // ProcessType goes on the summary rather than on ProcessData itself.
                        processData.ProcessSummary.ProcessType = (ProcessType)Convert.ToInt16(dbReader.GetColumnValue(22), CultureInfo.InvariantCulture);

                        // An associated case identity is created only when column 23 is present.
                        if (!dbReader.IsDBNull(23))
                        {
                            processData.AssociatedCase = new CaseIdentity();
                            processData.AssociatedCase.CaseId = BinaryConverter.ConvertByteToString((Byte[])dbReader.GetColumnValue(23));
                        }

                        processData.UseVariablePrefix = Convert.ToBoolean(dbReader.GetColumnValue(24), CultureInfo.InvariantCulture);

                        processDataCollection.Add(processData);
                    }
                }

                return processDataCollection;
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDatabaseFailureGeneric, dbEx);
            }
        }

        #endregion

        #region GetFormattersAssociatedWithBusinessRule
        /// <summary>
        /// Returns the Formatter Identities using A BusinessRuleId 
        /// </summary>       
        /// <param name="businessRuleIdentity">BusinessRuleId used For Identifying association</param>
        /// <param name="formatterType">FormatterType used for Fectching</param>
        /// <returns>FormatterIdentityCollection</returns>
        public FormatterIdentityCollection GetFormattersAssociatedWithBusinessRule(BusinessRuleIdentity businessRuleIdentity, FieldFormatterType formatterType)
        {
            // An empty collection is returned when no formatter refers to the rule.
            FormatterIdentityCollection formatterIdentityCollection = new FormatterIdentityCollection();
            //Argument validation
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);

            // Formatters are loaded into this intermediate collection and filtered afterwards in
            // memory, because the business rule reference sits inside DATA_XML and not in a
            // column.
            FieldFormatterCollection fieldFormatterCollection = new FieldFormatterCollection();

            String commandString = string.Empty;
            try
            {
                // Every formatter of the requested type is selected, and the business rule
                // condition is applied only after loading.
                commandString = "SELECT ID, NAME, DATA_XML FROM FIELD_FORMATTER WHERE FORMATTER_TYPE = @formatterType";
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.S1DB60);

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandString.ToString());

                // The enum is cast to short to match the Int16 parameter.
                dbAccessor.AddInParameter(dbCommand, "@formatterType", System.Data.DbType.Int16, (short)formatterType);

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        FieldFormatter fieldFormatter = new FieldFormatter();
                        fieldFormatter.Identity = new FormatterIdentity();
                        fieldFormatter.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])dbReader.GetColumnValue(0));
                        fieldFormatter.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        //Get the Business Rule Ref ID from the Data XML
                        String formatterXml = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // Each row's XML is deserialized as a BusinessRuleFormatter, whatever
                        // formatterType was requested, and is stored through the Formatter base
                        // type.
                        fieldFormatter.Formatter = (Formatter)(BusinessRuleFormatter)XmlConverter.ConvertFromXml(formatterXml, typeof(BusinessRuleFormatter));

                        fieldFormatterCollection.Add(fieldFormatter);
                    }
                }

                //Filter the Formatters using the Business Rule
                foreach (FieldFormatter fieldFormatter in fieldFormatterCollection)
                {
                    // Keeps formatters whose embedded rule Id equals the requested Id, so several
                    // formatters may match one rule.
                    if ((fieldFormatter.Formatter as BusinessRuleFormatter).BusinessRule.Id == businessRuleIdentity.Id)
                    {
                        //Add to collection
                        formatterIdentityCollection.Add(fieldFormatter.Identity);
                    }
                }
            }
            catch (DbException dbEx)
            {
                // XML or cast failures are not DbExceptions and reach the caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDatabaseFailureGeneric, dbEx);
            }

            // The return sits after the try, so it is reached only when loading and filtering both
            // finish.
            return formatterIdentityCollection;
        }

        #endregion

        #region GetProcessRoles
        /// <summary>
        /// Returns RoleCollection for the given Process Id 
        /// </summary>
        /// <param name="processIdentity">processIdentity (Id, Version)</param>
        /// <param name="roleFilter">String containing filter option for roles (Possible values listed in RoleFilter Structure) </param>
        /// <returns>RoleCollection</returns>
        public RoleCollection GetProcessRoles(ProcessIdentity processIdentity,
                                            RoleFilter roleFilter)
        {
            // The Id must be present because it is bound as the binary PROCESS_ID below.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            RoleCollection roleCollection = new RoleCollection();

            try
            {
                // Role type values above 3 are rejected as a user error before any database
                // access. The throw is inside the try, but it is not a DbException, so it reaches
                // the caller unchanged.
                if (roleFilter != null && roleFilter.UseRoleType && (short)(roleFilter.RoleType) > 3)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidRoleType, null);
                }

                // Two accessors are used, one for the role query and one for the per-role resource
                // query that runs while the role reader is still open.
                DatabaseAccessor roleAccess = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.S1DB60);
                DatabaseAccessor resourceAccess = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.S1DB60);

                // Version is not part of the condition, so roles are read for the process id
                // alone.
                String processRoleQuery = "SELECT TYPE,ROLE_NAME,ROLE_ID,SKILL_LEVEL_MAX,SKILL_LEVEL_MIN,SECURITY_LEVEL FROM BUSINESS_PROCESS_ROLES WHERE PROCESS_ID = @ProcessId ";

                if (roleFilter != null && roleFilter.UseRoleType)
                {
                    // Only types 0 and 1 narrow the query, so type 2 or 3 passes the check above
                    // but returns all roles. For example, RoleType 1 appends " AND TYPE = 1 " to
                    // the text as a literal.
                    if ((short)roleFilter.RoleType == 0 || (short)roleFilter.RoleType == 1)
                    {
                        processRoleQuery += String.Format(CultureInfo.InvariantCulture, " AND TYPE = {0} ", (short)roleFilter.RoleType);
                    }
                }

                DatabaseCommand processRoleCommand = roleAccess.GetSqlStringCommand(processRoleQuery);

                roleAccess.AddInParameter(processRoleCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                // A null roleFilter means no type filter and no resource lookup.
                using (DatabaseReader processRoleReader = roleAccess.ExecuteReader(processRoleCommand))
                {
                    while (processRoleReader.Read())
                    {
                        Role role = new Role();
                        role.Identity = new RoleIdentity();
                        // The raw TYPE value is cast to RoleType, and columns 3 to 5 are read as
                        // Int16 skill and security levels.
                        role.RoleType = (RoleType)Convert.ToInt16(processRoleReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        role.Identity.Name = Convert.ToString(processRoleReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        role.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])processRoleReader.GetColumnValue(2));
                        role.MaxSkillLevel = Convert.ToInt16(processRoleReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        role.MinSkillLevel = Convert.ToInt16(processRoleReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        role.SecurityLevel = Convert.ToInt16(processRoleReader.GetColumnValue(5), CultureInfo.InvariantCulture);

                        // The resource lookup runs once per role row, so five roles cost five
                        // extra queries.
                        if (roleFilter != null && roleFilter.GetAssociatedResources)
                        {
                            // The LEFT OUTER JOIN keeps group members that have no AW_RESOURCE
                            // row.
                            String resourceQuery = @"SELECT MEMBER_RESOURCE_ID,AW_RESOURCE.RESOURCE_NAME 
										FROM GROUP_MEMBERS  
										LEFT OUTER JOIN AW_RESOURCE ON GROUP_MEMBERS.MEMBER_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID 
										WHERE GROUP_RESOURCE_ID  = @RoleId";

                            DatabaseCommand resourceCommand = roleAccess.GetSqlStringCommand(resourceQuery);
                            // The role id just read from column 2 is bound in binary form to
                            // select that role's members.
                            resourceAccess.AddInParameter(resourceCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(role.Identity.Id));

                            using (DatabaseReader resourceReader = resourceAccess.ExecuteReader(resourceCommand))
                            {
                                while (resourceReader.Read())
                                {
                                    ResourceIdentity associatedResource = new ResourceIdentity();
                                    associatedResource.Id = BinaryConverter.ConvertByteToString((Byte[])resourceReader.GetColumnValue(0));
                                    associatedResource.Name = Convert.ToString(resourceReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                                    // Members are attached to the role before it is added, so the
                                    // collection holds complete roles.
                                    role.AssociatedResources.Add(associatedResource);
                                }
                            }
                        }

                        roleCollection.Add(role);
                    }
                }
                return roleCollection;
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDatabaseFailureGeneric, dbEx);
            }
        }

        #endregion

        #region GetMapMilestoneTriggers

        /// <summary>
        /// This method Retrieves the milestone Escalation triggers set on activities in a Map
        /// </summary>
        /// <param name="processIdentity">processIdentity (Id, Version)</param>
        /// <param name="parentProcessIdentity">The Parent Process Identity</param>
        /// <returns></returns>
        public MilestoneEscalationCollection GetMapMilestoneTriggers(ProcessIdentity processIdentity, ProcessIdentity parentProcessIdentity)
        {
            // Only processIdentity itself is checked here, and its Id is not validated in this
            // method.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            MilestoneEscalationCollection milestoneEscalations = new MilestoneEscalationCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.S1DB60);

                String commandString = string.Empty;
                // With no parent, every escalation for the map version is returned. With a parent,
                // milestones the parent also lists in BUSINESS_PROCESS_MILESTONES are left out, so
                // only the map's own milestones remain.
                if (parentProcessIdentity == null)
                {
                    commandString = @"SELECT MILESTONE, MILESTONE_ESCALATION_ID,ESCALATION_TIME_IN_SECONDS,
                               EXCEPTION_MAP_ID,ALERT_TASK_DATA FROM MILESTONES_ESCALATIONS 
                               WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";
                }
                else
                {
                    commandString = @"SELECT MILESTONE, MILESTONE_ESCALATION_ID, ESCALATION_TIME_IN_SECONDS,
                               EXCEPTION_MAP_ID,ALERT_TASK_DATA FROM MILESTONES_ESCALATIONS 
                               WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND 
                               MILESTONES_ESCALATIONS.MILESTONE NOT IN (SELECT BUSINESS_PROCESS_MILESTONES.MILESTONE 
                               FROM BUSINESS_PROCESS_MILESTONES WHERE BUSINESS_PROCESS_MILESTONES.PROCESS_ID = @ParentProcessId)";
                }

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandString);
                // The parameter sets mirror the two query forms, and @ParentProcessId is bound
                // only when the parent form is used.
                if (parentProcessIdentity == null)
                {
                    dbAccessor.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    dbAccessor.AddInParameter(dbCommand, "@Version", System.Data.DbType.Decimal, processIdentity.Version);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    dbAccessor.AddInParameter(dbCommand, "@Version", System.Data.DbType.Decimal, processIdentity.Version);
                    dbAccessor.AddInParameter(dbCommand, "@ParentProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(parentProcessIdentity.Id));
                }
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        MilestoneEscalation milestoneEscalation = new MilestoneEscalation();
                        // Each escalation gets its own Trigger before any of its fields are
                        // filled.
                        milestoneEscalation.Trigger = new Trigger();

                        milestoneEscalation.Identity.Name = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();

                        milestoneEscalation.EscalationId = Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // The trigger identity reuses the escalation id read from column 1.
                        milestoneEscalation.Trigger.Identity.Id = milestoneEscalation.EscalationId;

                        milestoneEscalation.Trigger.TimeInSeconds = Convert.ToInt32(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // TargetDuration is derived from the same seconds value, so both fields
                        // describe one interval.
                        milestoneEscalation.Trigger.TargetDuration = Duration.ConvertFromSeconds(milestoneEscalation.Trigger.TimeInSeconds);

                        // An escalation carries either an exception map or alert task details.
                        // When EXCEPTION_MAP_ID is present, the ALERT_TASK_DATA column is not
                        // read.
                        if (!dbReader.IsDBNull(3))
                        {
                            milestoneEscalation.Trigger.ExceptionMap = new ProcessIdentity();
                            milestoneEscalation.Trigger.ExceptionMap.Id = BinaryConverter.ConvertByteToString((Byte[])dbReader.GetColumnValue(3));
                        }
                        else
                        {
                            milestoneEscalation.Trigger.AlertTaskDetails = new AlertTaskDetails();
                            // Column 4 holds XML that is deserialized into AlertTaskDetails.
                            milestoneEscalation.Trigger.AlertTaskDetails = (AlertTaskDetails)XmlConverter.ConvertFromXml(Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture), typeof(AlertTaskDetails));
                        }
                        milestoneEscalations.Add(milestoneEscalation);
                    }
                }

                // An empty collection is returned when the map has no escalations, or none remain
                // after the parent filter.
                return milestoneEscalations;
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDatabaseFailureGeneric, dbEx);
            }
        }

        #endregion

        #region GetProcessSkinRulesAssemblyId
        ///<summary>
        ///This method Returns Rules Assemlby Id associated to the given process
        ///</summary>
        ///<param name="processId">Indicates Business Process Identity</param>
        public string GetProcessSkinRulesAssemblyId(String processId)
        {
            // Only the id string is required, since no version is involved.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);

            // An empty string is returned when the process has no skin assembly row.
            String rulesAssemblyId = String.Empty;
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.S1DB60);
                String commandString = @"SELECT RULES_ASSEMBLY_ID FROM PROCESS_SKIN_ASSEMBLY WHERE PROCESS_ID = @ProcessId";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandString);

                dbAccessor.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processId));

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is used, even if several rows match the process.
                    if (dbReader.Read())
                    {
                        // The value is read as text and trimmed before it is returned.
                        rulesAssemblyId = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDatabaseFailureGeneric, dbEx);
            }

            return rulesAssemblyId;
        }
        #endregion

        #endregion
    }
}
