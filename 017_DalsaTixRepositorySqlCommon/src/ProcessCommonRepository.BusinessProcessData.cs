/*
 * Reads business process records and their skins from the main SQL Server database and maps the
 * rows onto process model objects for the process repository. Each method opens its own
 * DatabaseAccessor over MainDBConnectionString, builds a SQL text command with bound parameters,
 * converts string identifiers to bytes with BinaryConverter, and reads result columns by ordinal
 * position. When no version is supplied, the lookups pick the highest VERSION of the process,
 * while the versioned existence check accepts any version. Database failures surface as
 * DbException and are rewrapped as a system exception with ErrorCode.DbBaseError.
 * GetProcessSummary, GetEntityDetails and GetProcessInfo raise user exceptions for missing keys,
 * whereas GetBusinessProcessData and the two existence checks report absence through their return
 * value.
 */
#region Using Directives

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// This class is meant to be used for storing SQL common functionality
    /// that can then be inherited by specific databases such as SQL
    /// or Sybase..
    /// </summary>
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        #region Public Methods

        /// <summary>
        /// This method is used to get the business process data
        /// </summary>
        /// <param name="processId">Process Id</param>
        /// <returns>AllowedProcess</returns>
        public AllowedProcess GetBusinessProcessData(string processId)
        {
            ArgumentValidator.ValidateForNotNull("processId", processId);
            string sqlCommand = string.Empty;
            // The result is created up front, so when no row matches, the caller gets an
            // AllowedProcess with Name, Description and ImageFileName left unset rather than an
            // exception.
            AllowedProcess process = new AllowedProcess();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // The third column pulls the CustomServiceImageFileName text node out of the
                // SETTINGS_XML column with the XML value() method. The subquery restricts the
                // match to the highest VERSION of the process, so only that version's data is
                // read.
                sqlCommand = @"SELECT PROCESS_NAME, DESCRIPTION, SETTINGS_XML.value('(/BusinessProcessSettings/CustomServiceImageFileName/text())[1]', 'nvarchar(max)')
   	                    FROM BUSINESS_PROCESS 
				        WHERE PROCESS_ID = @ProcessID AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID)";

                DatabaseCommand dbGetSignalNameCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                // The identifier is stored in a binary column, so the string form is converted to
                // bytes before binding. The same parameter value feeds both the outer filter and
                // the MAX(VERSION) subquery.
                dbAccessor.AddInParameter(dbGetSignalNameCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbGetSignalNameCommand))
                {
                    // A loop rather than a single Read: if several rows share the top version,
                    // each one overwrites the previous values and the last row read wins.
                    while (dataReader.Read())
                    {
                        // Each column is copied only when it is not DBNull, so a missing XML node
                        // or description leaves the matching property at its default.
                        if (!dataReader.IsDBNull(0))
                        {
                            process.Name = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            process.Description = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            process.ImageFileName = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException dbe)
            {
                // Only DbException is translated here; the original exception is passed along as
                // the cause together with ErrorCode.DbBaseError.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbBaseError, dbe);
            }

            return process;
        }

        /// <summary>
        /// This method is used to get process summary
        /// </summary>
        /// <param name="processIdentity">Identity of Process</param>
        /// <param name="getReleasedVersion">get released version</param>
        /// <param name="returnSkinIfProcessNotFound">return the skin, if the process could not be found</param>
        /// <returns>Instance of Process Summary</returns>
        public ProcessSummary GetProcessSummary(ProcessIdentity processIdentity, bool getReleasedVersion, bool returnSkinIfProcessNotFound)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // The Id is required because it is the only key the queries filter on. Version decides
            // which row is chosen, and the supplied Name is never used for the lookup.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity.Id", processIdentity.Id);

            ProcessSummary processSummary = null;
            bool processFound = false;
            bool skinFound = false;
            string processVersionFilter = string.Empty;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // A Version of zero or less means the latest version: the filter becomes a
                // subquery for the highest VERSION, narrowed to Released rows when
                // getReleasedVersion is set. Example: with version 1 Released and version 2 not
                // released, Version 0 and getReleasedVersion true resolve to 1; with
                // getReleasedVersion false they resolve to 2.
                if (processIdentity.Version <= 0)
                {
                    processVersionFilter = "(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId ";
                    if (getReleasedVersion)
                    {
                        // The status is inlined as the numeric value of ProcessStatusType.Released
                        // cast to Int16. It is a fixed enum value, not caller input, so it needs
                        // no parameter.
                        processVersionFilter = processVersionFilter + "AND STATUS = " + ((Int16)ProcessStatusType.Released).ToString();
                    }
                    processVersionFilter = processVersionFilter + " )";
                }
                else
                {
                    // An explicit positive version is bound through @Version, which is added to
                    // the command further down under the same Version > 0 condition.
                    processVersionFilter = "@Version";
                }

                // Columns are read back by ordinal, so the position of every item in this SELECT
                // list matters. VERSION appears at position 17 and again at 24, and the code reads
                // 24. RESOURCE_NAME at 18 comes from the lock-holder join, and position 25 is the
                // hasdocumentset flag from DESIGN_TIME_SETTINGS. The form name prefers the newest
                // FORM row for CNJ_FORM_ID and falls back to the stored CNJ_FORM_NAME. Reordering
                // or inserting columns shifts every index used below.
                string sqlCommand = @"SELECT BP1.PROCESS_ID, BP1.PROCESS_NAME, BP1.EXPECTED_COST, BP1.TARGET_DURATION_IN_SECONDS, 
                        BP1.STRAIGHT_THROUGH, BP1.PROCESS_TYPE, BP1.CATEGORY_ID, BP1.LOCKED_BY, 
                        BP1.ARCHIVE_FINISHED_JOBS, BP1.DYNAMIC_BUDGET, BP1.BUDGET, BP1.SLA_STATUS2_THRES_IN_SECS, BP1.SLA_STATUS3_THRES_IN_SECS, BP1.PRIORITY, BP1.DEFINITION_ID, 
                        BP1.ASSOCIATED_CASE_PROCESS_ID, C.NAME , BP1.VERSION, RESOURCE_NAME, BP1.SUPPORTS_SKINNING, BP1.PROCESS_OWNER_ID, 
                        COALESCE((SELECT TOP 1 Name FROM FORM WHERE ID = BP1.CNJ_FORM_ID ORDER BY VERSION DESC), BP1.CNJ_FORM_NAME) AS CNJ_FORM_NAME, BP1.CNJ_FORM_ID, BP1.CAPTURE_ENABLED, BP1.VERSION,
                        BP1.DESIGN_TIME_SETTINGS.value('(/designtimesettings/hasdocumentset)[1]', 'nvarchar(5)')
                        FROM BUSINESS_PROCESS BP1 LEFT OUTER JOIN AW_RESOURCE R ON LOCKED_BY = RESOURCE_ID
                        LEFT OUTER JOIN CATEGORY C ON BP1.CATEGORY_ID = C.CATEGORY_ID
                        WHERE BP1.PROCESS_ID = @ProcessId AND BP1.VERSION = " + processVersionFilter;

                // For an explicit version, the Released restriction goes on the outer row instead
                // of the subquery. Asking for a specific version that is not Released therefore
                // yields no process row.
                if (getReleasedVersion && processIdentity.Version > 0)
                {
                    sqlCommand = sqlCommand + " AND BP1.STATUS = " + ((Int16)ProcessStatusType.Released).ToString();
                }

                DatabaseCommand dbGetSignalNameCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbGetSignalNameCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                if (processIdentity.Version > 0)
                {
                    dbAccessor.AddInParameter(dbGetSignalNameCommand, "@Version", DbType.Decimal, processIdentity.Version);
                }
                // The summary is created before any read so that the skin fallback below can fill
                // the same object.
                processSummary = new ProcessSummary();

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbGetSignalNameCommand))
                {
                    // Only the first row is used. Both the explicit version and the MAX subquery
                    // pin a single version for the process id.
                    if (dataReader.Read())
                    {
                        processFound = true;
                        processSummary.Identity = new ProcessIdentity();
                        processSummary.Identity.Id = processIdentity.Id;
                        // Identity keeps the caller's Id string but takes the version actually
                        // found, so a request for version 0 comes back carrying the resolved
                        // version number.
                        processSummary.Identity.Version = Convert.ToDouble(dataReader.GetColumnValue(24), CultureInfo.InvariantCulture);
                        processSummary.Identity.Name = dataReader.GetColumnValue(1).ToString().Trim();
                        processSummary.ExpectedCost = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // TARGET_DURATION_IN_SECONDS is an integer count of seconds turned into a
                        // Duration; the two SLA thresholds below are converted the same way.
                        processSummary.ExpectedDuration = DalsaTix.Core.Model.Targets.Duration.ConvertFromSeconds(Convert.ToInt32(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture));
                        processSummary.Synchronous = Convert.ToBoolean(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        processSummary.ProcessType = (ProcessType)Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);

                        // The hasdocumentset node is read as nvarchar(5), so its text, such as
                        // true or false, is parsed by Convert.ToBoolean. An empty value leaves
                        // HasDocumentSet at its default.
                        if (!String.IsNullOrEmpty(dataReader.GetColumnValue(25).ToString()))
                        {
                            processSummary.HasDocumentSet = Convert.ToBoolean(dataReader.GetColumnValue(25), CultureInfo.InvariantCulture);
                        }

                        // Testing the string form for emptiness is how this method detects an
                        // absent binary column. Only then is a Category built, with its name taken
                        // from the CATEGORY join at position 16.
                        if (!string.IsNullOrEmpty(dataReader.GetColumnValue(6).ToString()))
                        {
                            processSummary.Category = new DalsaTix.Core.Model.Categories.CategoryIdentity();
                            processSummary.Category.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(6));
                            processSummary.Category.Name = Convert.ToString(dataReader.GetColumnValue(16), CultureInfo.InvariantCulture);
                        }
                        if (!string.IsNullOrEmpty(dataReader.GetColumnValue(7).ToString()))
                        {
                            processSummary.LockedBy = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                            processSummary.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(7));
                        }
                        processSummary.ArchiveFinishedJob = Convert.ToInt16(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        // The budget is either dynamic or fixed. A non-empty DYNAMIC_BUDGET
                        // becomes the variable id and the numeric BUDGET column is not read;
                        // otherwise BUDGET is used as the fixed value.
                        string budgetDynVariable = Convert.ToString(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        processSummary.Budget = new Budget();
                        if (!string.IsNullOrEmpty(budgetDynVariable))
                        {
                            processSummary.Budget.DynamicVariable = new DalsaTix.Core.Model.Variables.VariableIdentity();
                            processSummary.Budget.DynamicVariable.Id = budgetDynVariable;
                        }
                        else
                        {
                            processSummary.Budget.Value = Convert.ToDouble(dataReader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        }
                        // RagStatus holds the two SLA thresholds from positions 11 and 12, both
                        // stored in seconds.
                        processSummary.Rag = new RagStatus();
                        processSummary.Rag.SlaStatus2Threshold = DalsaTix.Core.Model.Targets.Duration.ConvertFromSeconds(Convert.ToInt32(dataReader.GetColumnValue(11), CultureInfo.InvariantCulture));
                        processSummary.Rag.SlaStatus3Threshold = DalsaTix.Core.Model.Targets.Duration.ConvertFromSeconds(Convert.ToInt32(dataReader.GetColumnValue(12), CultureInfo.InvariantCulture));
                        processSummary.Priority = Convert.ToInt16(dataReader.GetColumnValue(13), CultureInfo.InvariantCulture);

                        if (!string.IsNullOrEmpty(Convert.ToString(dataReader.GetColumnValue(14), CultureInfo.InvariantCulture)))
                        {
                            processSummary.WorkQueueDefinition = new WorkQueueDefinitionIdentity();
                            processSummary.WorkQueueDefinition.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(14));
                        }
                        if (!string.IsNullOrEmpty(Convert.ToString(dataReader.GetColumnValue(15), CultureInfo.InvariantCulture)))
                        {
                            processSummary.AssociatedCase = new CaseIdentity();
                            processSummary.AssociatedCase.CaseId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(15));
                        }
                        // The lock holder's name comes from the AW_RESOURCE join. It is trimmed
                        // and assigned onto the LockedBy object that was built from LOCKED_BY at
                        // position 7.
                        if (!string.IsNullOrEmpty(Convert.ToString(dataReader.GetColumnValue(18), CultureInfo.InvariantCulture)))
                        {
                            processSummary.LockedBy.Name = Convert.ToString(dataReader.GetColumnValue(18), CultureInfo.InvariantCulture).Trim();
                        }
                        if (!string.IsNullOrEmpty(Convert.ToString(dataReader.GetColumnValue(19), CultureInfo.InvariantCulture)))
                        {
                            processSummary.SupportsSkinning = Convert.ToBoolean(dataReader.GetColumnValue(19), CultureInfo.InvariantCulture);
                        }
                        if (!string.IsNullOrEmpty(Convert.ToString(dataReader.GetColumnValue(20), CultureInfo.InvariantCulture)))
                        {
                            processSummary.OwnerId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(20));
                        }
                        // The job creation form name is trimmed here. The ".form" suffix below is
                        // added whenever CNJ_FORM_ID is not null, independently of this check.
                        // Example: the name Intake with a form id gives Intake.form.
                        if (!dataReader.IsDBNull(21))
                        {
                            processSummary.JobCreationForm = Convert.ToString(dataReader.GetColumnValue(21), CultureInfo.InvariantCulture).Trim();
                        }
                        if (!dataReader.IsDBNull(22))
                        {
                            processSummary.JobCreationForm += ".form";
                        }
                        processSummary.CaptureEnabled = Convert.ToBoolean(dataReader.GetColumnValue(23), CultureInfo.InvariantCulture);
                    }
                }
                // Select skin, if process could not be found:
                if ((!processFound) && (returnSkinIfProcessNotFound))
                {
                    // The same id is now tried as a skin id in PROCESS_SKIN. The correlated
                    // subquery picks the skin's highest VERSION, and the final condition excludes
                    // versions below 1.
                    sqlCommand = @"SELECT  PS1.SKIN_ID ,PS1.VERSION ,PS1.[NAME], PS1.[DESCRIPTION],
                                PS1.CATEGORY_ID, PS1.TEMPLATE_PROCESS_ID, PS1.PROCESS_PROPERTY_DATA,
                                PS1.RULE_DATA, PS1.LAST_MODIFIED_DATE, PS1.LAST_MODIFIED_BY_USER, C.NAME,
                                PS1.LOCKED_BY, AW_RESOURCE.RESOURCE_NAME, PS1.VALID_FROM, PS1.VALID_TO
                        FROM PROCESS_SKIN PS1
                        LEFT OUTER JOIN CATEGORY C ON PS1.CATEGORY_ID = C.CATEGORY_ID 
                        LEFT OUTER JOIN AW_RESOURCE ON PS1.LOCKED_BY = AW_RESOURCE.RESOURCE_ID 
                        WHERE   PS1.SKIN_ID=@SkinId AND PS1.VERSION =(SELECT MAX(VERSION) FROM PROCESS_SKIN PS2 WHERE PS1.SKIN_ID=PS2.SKIN_ID) AND PS1.VERSION >= 1";

                    dbGetSignalNameCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                    dbAccessor.AddInParameter(dbGetSignalNameCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                    using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbGetSignalNameCommand))
                    {
                        if (dataReader.Read())
                        {
                            skinFound = true;
                            // A matching skin overwrites Identity with the skin id, version and
                            // name from PROCESS_SKIN, and also sets the category, last-modified
                            // date and user, and the lock holder. Cost, budget and SLA fields keep
                            // their defaults from the new ProcessSummary.
                            processSummary.Identity = new ProcessIdentity();
                            processSummary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                            processSummary.Identity.Version = Convert.ToDouble(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            processSummary.Identity.Name = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                            processSummary.Category = new DalsaTix.Core.Model.Categories.CategoryIdentity();
                            processSummary.Category.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                            processSummary.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                            processSummary.LastModified = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                            processSummary.LastModified.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(9));
                            processSummary.Category.Name = Convert.ToString(dataReader.GetColumnValue(10), CultureInfo.InvariantCulture).Trim();
                            // Lock details are copied only when LOCKED_BY is not null, and the
                            // resource name only when the join found a matching resource.
                            if (!dataReader.IsDBNull(11))
                            {
                                processSummary.LockedBy = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                                processSummary.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(11));
                                if (!dataReader.IsDBNull(12))
                                {
                                    processSummary.LockedBy.Name = Convert.ToString(dataReader.GetColumnValue(12), CultureInfo.InvariantCulture).Trim();
                                }
                            }
                        }
                    }
                }
                // Give exception, if none is found:
                if (!processFound && !skinFound)
                {
                    // This is reached only when the process query returned no row and the skin
                    // fallback was either disabled or also found nothing.
                    throw ExceptionHandler.CreateUserException(ErrorCode.WfProcessKeyNotFound, null);
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbBaseError, dbe);
            }
            return processSummary;
        }

        /// <summary>
        /// This method is method is used to get Entity Details
        /// </summary>
        /// <param name="grouping">Grouping</param>
        /// <returns>Instance of Grouping</returns>
        public Grouping GetEntityDetails(Grouping grouping)
        {
            // grouping.Identity.Id is used as the key and Identity.Name is written back, so
            // grouping.Identity must already be set by the caller.
            ArgumentValidator.ValidateForNotNull("grouping", grouping);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string sqlCommand = @"SELECT NAME  FROM ENTITY WHERE
			                 ENTITY_ID = @EntityId";

                DatabaseCommand dbGetSignalNameCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                // The entity key is converted to bytes to match the binary ENTITY_ID column.
                dbAccessor.AddInParameter(dbGetSignalNameCommand, "@EntityId", DbType.Binary, BinaryConverter.ConvertStringToByte(grouping.Identity.Id));

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbGetSignalNameCommand))
                {
                    if (dataReader.Read())
                    {
                        // The passed object is updated in place and also returned, so the caller's
                        // own instance carries the name afterwards.
                        grouping.Identity.Name = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // An unknown entity id is reported as a user exception with
                        // ErrorCode.WfEntityKeyNotFound rather than returning the grouping
                        // unchanged.
                        throw ExceptionHandler.CreateUserException(ErrorCode.WfEntityKeyNotFound, null);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbBaseError, dbe);
            }
            return grouping;
        }

        /// <summary>
        /// This method is used to get Process Info
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="processInfoFilter">ProcessInfo Filter</param>
        /// <returns>Instance of Process Info</returns>
        public ProcessInfo GetProcessInfo(ProcessIdentity processIdentity, ProcessInfoFilters processInfoFilter)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // This stays null until a row is read. Both the no-key case and the no-row case throw,
            // so a normal return always carries a populated ProcessInfo.
            ProcessInfo processInfo = null;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                StringBuilder sqlCommand = new StringBuilder(@"SELECT PROCESS_ID, PROCESS_NAME, VERSION, 
                                                                DESIGN_TIME_SETTINGS, DESCRIPTION, 
                                                                HELP_TEXT, ALLOCATION_ALGORITHM, STRAIGHT_THROUGH
                                                        FROM BUSINESS_PROCESS ");

                // Id takes priority over Name; Name is used only when Id is null or empty. A
                // Version of exactly 0 means the latest version for the same key, and any other
                // value, including a negative one, must match exactly. Example: Name Claims with
                // Version 0 matches the row with the highest VERSION among rows named Claims.
                if (!String.IsNullOrEmpty(processIdentity.Id))
                {
                    sqlCommand.Append(" WHERE PROCESS_ID = @ProcessId");

                    if (processIdentity.Version == 0)
                    {
                        sqlCommand.Append(" AND VERSION IN (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)");
                    }
                    else
                    {
                        sqlCommand.Append(" AND VERSION = @Version");
                    }
                }
                else if (!string.IsNullOrEmpty(processIdentity.Name))
                {
                    sqlCommand.Append(" WHERE PROCESS_NAME = @ProcessName");

                    if (processIdentity.Version == 0)
                    {
                        sqlCommand.Append(" AND VERSION IN(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_NAME = @ProcessName)");
                    }
                    else
                    {
                        sqlCommand.Append(" AND VERSION = @Version");
                    }
                }
                else
                {
                    // When neither an id nor a name is supplied, the lookup fails before any
                    // command is built.
                    throw ExceptionHandler.CreateUserException(ErrorCode.WfProcessKeyNotFound, null);
                }

                DatabaseCommand dbGetSignalNameCommand = dbAccessor.GetSqlStringCommand(sqlCommand.ToString());
                if (!string.IsNullOrEmpty(processIdentity.Id))
                {
                    dbAccessor.AddInParameter(dbGetSignalNameCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    // @Version is bound in both branches, even when the SQL uses the MAX subquery
                    // and never refers to it.
                    dbAccessor.AddInParameter(dbGetSignalNameCommand, "@Version", DbType.Decimal, processIdentity.Version);
                }
                else if (!string.IsNullOrEmpty(processIdentity.Name))
                {
                    dbAccessor.AddInParameter(dbGetSignalNameCommand, "@ProcessName", DbType.String, processIdentity.Name);
                    dbAccessor.AddInParameter(dbGetSignalNameCommand, "@Version", DbType.Decimal, processIdentity.Version);
                }

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbGetSignalNameCommand))
                {
                    if (dataReader.Read())
                    {
                        processInfo = new ProcessInfo();
                        processInfo.Identity = new ProcessIdentity();
                        processInfo.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        processInfo.Identity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        processInfo.Identity.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // Annotations and attachments live in the DESIGN_TIME_SETTINGS XML.
                        // ProcessData parses them only when that column is not null; otherwise
                        // both properties stay unset whatever the filter asks for.
                        if (!dataReader.IsDBNull(3))
                        {
                            string designTimeSetting = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            ProcessData processData = new ProcessData();
                            processData.SetDesignTimeSettingsFromXml(designTimeSetting);

                            //get Annotations
                            if ((processInfoFilter & ProcessInfoFilters.Annotations) == ProcessInfoFilters.Annotations)
                            {
                                processInfo.Annotations = processData.Annotations;
                            }

                            //Get Attachments
                            if ((processInfoFilter & ProcessInfoFilters.Attachments) == ProcessInfoFilters.Attachments)
                            {
                                processInfo.Attachments = processData.Attachments;
                            }
                        }

                        processInfo.Description = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        processInfo.HelpText = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // ALLOCATION_ALGORITHM is kept as its raw Int16 value.
                        processInfo.AllocationAlgorithm = Convert.ToInt16(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        processInfo.Synchronous = Convert.ToBoolean(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.WfProcessKeyNotFound, null);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbBaseError, dbe);
            }

            return processInfo;
        }

        /// <summary>
        /// This method is used to determine whether the process map version exists or not
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>true, if process map with the version exists; else false</returns>
        public bool DoesProcessMapVersionExists(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            bool exists = false;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // The {0} placeholder is replaced below by either nothing or a fixed version
                // clause, so one template serves both cases. The version itself stays a bound
                // parameter.
                string sqlCommand = @" SELECT PROCESS_ID FROM BUSINESS_PROCESS
                                WHERE PROCESS_ID = @ProcessID {0}";

                string versionCommand = string.Empty;

                // A positive version requires that exact version to exist; zero or a negative
                // value accepts any version of the process.
                if (processIdentity.Version > 0)
                {
                    versionCommand = "AND VERSION = @Version";
                }

                sqlCommand = string.Format(CultureInfo.InvariantCulture, sqlCommand, versionCommand);

                DatabaseCommand dbGetSignalNameCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbGetSignalNameCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                if (processIdentity.Version > 0)
                {
                    dbAccessor.AddInParameter(dbGetSignalNameCommand, "@Version", DbType.Decimal, processIdentity.Version);
                }

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbGetSignalNameCommand))
                {
                    if (dataReader.Read())
                    {
                        exists = true;
                    }
                }


                // Skins are consulted only for the versionless check, and then any skin version
                // counts. A request for version 3 that misses in BUSINESS_PROCESS returns false
                // even if a skin with that id exists.
                if (!exists && processIdentity.Version <= 0)
                {
                    sqlCommand = @" SELECT SKIN_ID FROM PROCESS_SKIN
								WHERE SKIN_ID = @SkinId";

                    dbGetSignalNameCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                    dbAccessor.AddInParameter(dbGetSignalNameCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                    using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbGetSignalNameCommand))
                    {
                        if (dataReader.Read())
                        {
                            exists = true;
                        }
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbBaseError, dbe);
            }

            return exists;
        }

        /// <summary>
        /// This method is used to determine whether the process map exists or not.
        /// If process name is also passed, it will also check whether process exists with the given name or not.
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>true, if process map with the given Id exists; else false</returns>
        public bool DoesProcessMapExists(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // Unlike the versioned check, this one requires a non-empty Id.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity Id", processIdentity.Id);

            bool exists = false;


            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // A non-empty Name narrows the match to rows where both the id and PROCESS_NAME
                // agree. Version is ignored, so any version satisfies the check, and skins are not
                // consulted.
                bool isProcessNameSupplied = !string.IsNullOrEmpty(processIdentity.Name);

                string sqlCommand = @" SELECT PROCESS_ID FROM BUSINESS_PROCESS
                                WHERE PROCESS_ID = @ProcessID ";
                if (isProcessNameSupplied)
                {
                    sqlCommand += " AND PROCESS_NAME = @ProcessName ";
                }

                DatabaseCommand dbGetSignalNameCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(dbGetSignalNameCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                if (isProcessNameSupplied)
                {
                    dbAccessor.AddInParameter(dbGetSignalNameCommand, "@ProcessName", DbType.String, processIdentity.Name);
                }

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbGetSignalNameCommand))
                {
                    // Existence is decided by whether at least one row comes back; the row's
                    // contents are not read.
                    if (dataReader.Read())
                    {
                        exists = true;
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbBaseError, dbe);
            }

            return exists;
        }

        #endregion
    }
}
