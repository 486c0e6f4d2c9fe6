/*
 * Reads one process version's definition data from SQL Server and maps it into model objects: its
 * milestones, expected cost and duration, duration, SLA and budget details with skin overrides,
 * the static data lists its entity fields point to, a user's map list, and two yes/no checks for
 * skins and case definitions. Each method builds its own DatabaseAccessor from
 * MainDBConnectionString, runs a parameterised SELECT and reads columns by position, so the order
 * of each SELECT list must match the reader indexes below it. Process rows are keyed by the string
 * id converted to binary plus a decimal version. Only DbException is turned into a repository
 * system exception, so conversion errors leave the methods unchanged.
 */
namespace DalsaTix.Repository.SqlCommon
{
    #region Using directives
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlTypes;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Documents;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Lookups;
    using DalsaTix.Core.Model.Milestones;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Reports;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.States;
    using DalsaTix.Core.Model.Targets;
    using DalsaTix.Core.Model.Variables;

    #endregion

    /// <summary>
    /// This class is used to access the database operations related to FM Package.
    /// </summary>
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        /// <summary>
        /// This method is used to retrieve a milestone.
        /// </summary>
        /// <param name="processIdentity">The identity of the process.</param>
        /// <param name="milestoneIdentity">The identity of the milestone.</param>
        /// <returns>The milestone detail.</returns>
        public Milestone GetMapMilestone(ProcessIdentity processIdentity, MilestoneIdentity milestoneIdentity)
        {
            // validate the parameters
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // The id must be non-empty because it is converted to the binary PROCESS_ID parameter
            // below.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processIdentity.Id);
            ArgumentValidator.ValidateForNotNull("MilestoneIdentity", milestoneIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Mielstone name", milestoneIdentity.Name);

            // The milestone is created before the query, so a name with no matching row gives back
            // an empty Milestone rather than null or an exception.
            Milestone milestone = new Milestone();
            try
            {
                // A new accessor is made per call, and no connection or accessor is kept on the
                // repository between calls.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommandText = @"SELECT MILESTONE, TARGET_TIME, MILESTONE_VAR_ID, RELATIVE, RELATIVE_TO_MILESTONE,
										RELATIVE_TIME, STATE, STATE_SCOPE FROM BUSINESS_PROCESS_MILESTONES WHERE PROCESS_ID = 
                            @ProcessId AND VERSION = @Version AND MILESTONE = @MilestoneName";

                DatabaseCommand sqlSelectCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
                // The string id becomes binary to match PROCESS_ID, and the version is sent as a
                // decimal, so a row matches only on both the id and that exact version.
                databaseAccessor.AddInParameter(sqlSelectCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(sqlSelectCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(sqlSelectCommand, "@MilestoneName", DbType.String, milestoneIdentity.Name);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlSelectCommand))
                {
                    // Only the first row is read, since process id, version and milestone name
                    // together are expected to pick one milestone.
                    if (reader.Read())
                    {
                        // The caller's identity object is assigned itself rather than copied, so
                        // the result shares it with the argument.
                        milestone.Identity = milestoneIdentity;
                        // TARGET_TIME is read as whole seconds with no null check, unlike the
                        // nullable columns that follow.
                        milestone.TargetDuration = Duration.ConvertFromSeconds(Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture));

                        // A variable id in MILESTONE_VAR_ID is stored on TargetDurationVariable
                        // here, whereas GetMapMilestones puts the same column on
                        // TargetDuration.DynamicVariable.
                        if (!reader.IsDBNull(2))
                        {
                            milestone.TargetDurationVariable = new VariableIdentity();
                            milestone.TargetDurationVariable.Id = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        }

                        // RELATIVE is stored as a number, and any nonzero value maps to true: 1
                        // gives true and 0 gives false.
                        milestone.Relative = Convert.ToBoolean(Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture));

                        // The relative milestone and its offset are filled only when
                        // RELATIVE_TO_MILESTONE has a value, so RelativeDuration stays unset
                        // otherwise. This query does not select RELATIVE_MILESTONE_SCOPE, so no
                        // scope is set on RelativeToMilestone.
                        if (!reader.IsDBNull(4))
                        {
                            milestone.RelativeToMilestone = new MilestoneSummary();
                            milestone.RelativeToMilestone.Identity.Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                            milestone.RelativeDuration = Duration.ConvertFromSeconds(Convert.ToInt32(reader.GetColumnValue(5), CultureInfo.InvariantCulture));
                            // UseNegative is set on every relative duration read from
                            // RELATIVE_TIME, whatever the stored seconds are.
                            milestone.RelativeDuration.UseNegative = true;
                        }

                        // STATE_SCOPE is read only inside this branch, so a null STATE leaves
                        // State null and the scope is never read.
                        if (!reader.IsDBNull(6))
                        {
                            milestone.State = new StateSummary();
                            milestone.State.Identity.Name = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            milestone.State.Scope = Convert.ToInt16(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // Only database failures are wrapped here; a cast or format error from a column
                // conversion leaves the method as it was thrown.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetRepositoryError, ex);
            }

            return milestone;
        }

        /// <summary>
        /// Gets the expected cost of process.
        /// </summary>
        /// <param name="processIdentity">The identity of the process.</param>
        /// <returns>The Expected Cost.</returns>
        public double GetExpectedCostOfProcess(ProcessIdentity processIdentity)
        {
            // validate the parameters
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processIdentity.Id);

            // The cost starts at 0, so a process id and version with no row gives 0 rather than an
            // error.
            double expectedCost = 0;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommandText = @"SELECT EXPECTED_COST FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId
			                    AND VERSION = @Version";

                DatabaseCommand sqlSelectCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
                databaseAccessor.AddInParameter(sqlSelectCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(sqlSelectCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlSelectCommand))
                {
                    if (reader.Read())
                    {
                        // EXPECTED_COST is converted with no null check; only the first row is
                        // used.
                        expectedCost = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetRepositoryError, ex);
            }

            return expectedCost;
        }

        /// <summary>
        /// This method is used to retrieve the expected durtion of a map.
        /// </summary>
        /// <param name="processIdentity">The identity of the process.</param>
        /// <returns>The expected durtion of a map.</returns>
        public Duration GetExpectedDurationOfProcess(ProcessIdentity processIdentity)
        {
            // validate the parameters
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // Unlike GetExpectedCostOfProcess, this method treats a missing row as an error rather
            // than returning a default.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processIdentity.Id);
            // A user exception is thrown when no row is found.
            Duration expectedDuration = new Duration();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommandText = @"SELECT TARGET_DURATION_IN_SECONDS FROM BUSINESS_PROCESS WHERE
							  PROCESS_ID = @ProcessId AND VERSION = @Version";

                DatabaseCommand sqlSelectCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
                databaseAccessor.AddInParameter(sqlSelectCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(sqlSelectCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlSelectCommand))
                {
                    if (reader.Read())
                    {
                        // TARGET_DURATION_IN_SECONDS is converted from whole seconds; for example,
                        // a stored 3600 is passed to ConvertFromSeconds as 3600.
                        expectedDuration = Duration.ConvertFromSeconds(Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        // Create the user exception saying that the process does not exist with the given id.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ProcessNotExistWithGivenProcessId, null);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetRepositoryError, ex);
            }

            return expectedDuration;
        }

        /// <summary>
        /// This method is used to get the expected duration of a process.
        /// </summary>
        /// <param name="processIdentity">The identity of the process.</param>
        /// <param name="skinId">The skin id.</param>
        /// <returns>The process's expected duration.</returns>
        public ProcessSummary GetExpectedDurationDetailsOfProcess(ProcessIdentity processIdentity, string skinId)
        {
            // validate the parameters
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processIdentity.Id);
            // A user exception is thrown when no process row is found.
            ProcessSummary processSummary = null;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The SELECT list order fixes the reader indexes used below: 0 is the duration, 1
                // to 4 the SLA thresholds, 5 the finish time variable, 6 and 7 the budget, and 8
                // to 13 the name, type, category, cost, owner and folder.
                string sqlCommandText = @"SELECT TARGET_DURATION_IN_SECONDS, 
								SLA_STATUS2_THRES_IN_SECS, 
								SLA_STATUS3_THRES_IN_SECS,
                                SLA_STATUS4_THRES_IN_SECS,
                                SLA_STATUS5_THRES_IN_SECS,
								FINISH_TIME_VARID, 
								BUDGET, 
								DYNAMIC_BUDGET ,PROCESS_NAME, PROCESS_TYPE , CATEGORY_ID, EXPECTED_COST, PROCESS_OWNER_ID, FOLDER_STRUCTURE 
								FROM BUSINESS_PROCESS WHERE
							  PROCESS_ID = @ProcessId AND VERSION = @Version";

                DatabaseCommand sqlSelectCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
                databaseAccessor.AddInParameter(sqlSelectCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(sqlSelectCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlSelectCommand))
                {
                    if (reader.Read())
                    {
                        processSummary = new ProcessSummary();
                        // The expected duration and the four SLA thresholds are read as seconds
                        // with no null check, so these columns must hold values.
                        processSummary.ExpectedDuration = Duration.ConvertFromSeconds(Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture));
                        processSummary.Rag = new RagStatus();
                        // Each SLA status threshold maps one-to-one from its column: status 2 from
                        // index 1 up to status 5 from index 4.
                        processSummary.Rag.SlaStatus2Threshold = Duration.ConvertFromSeconds(Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture));
                        processSummary.Rag.SlaStatus3Threshold = Duration.ConvertFromSeconds(Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture));
                        processSummary.Rag.SlaStatus4Threshold = Duration.ConvertFromSeconds(Convert.ToInt32(reader.GetColumnValue(3), CultureInfo.InvariantCulture));
                        processSummary.Rag.SlaStatus5Threshold = Duration.ConvertFromSeconds(Convert.ToInt32(reader.GetColumnValue(4), CultureInfo.InvariantCulture));

                        // A FINISH_TIME_VARID value attaches a dynamic variable to the expected
                        // duration; the fixed seconds read above are kept alongside it.
                        if (!reader.IsDBNull(5))
                        {
                            processSummary.ExpectedDuration.DynamicVariable = new VariableIdentity();
                            processSummary.ExpectedDuration.DynamicVariable.Id = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        }

                        processSummary.Budget = new Budget();

                        // A DYNAMIC_BUDGET value makes the budget variable-driven, and the fixed
                        // BUDGET column is then skipped by the check below.
                        if (!reader.IsDBNull(7))
                        {
                            processSummary.Budget.DynamicVariable = new VariableIdentity();
                            processSummary.Budget.DynamicVariable.Id = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                        }

                        // The fixed budget is read only when there is no usable variable id. For
                        // example, a DYNAMIC_BUDGET of spaces trims to an empty id, so BUDGET is
                        // still read into Value.
                        if (processSummary.Budget.DynamicVariable == null || string.IsNullOrEmpty(processSummary.Budget.DynamicVariable.Id))
                        {
                            processSummary.Budget.Value = Convert.ToDouble(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        }

                        // PROCESS_NAME is stored first, so it stays as the name unless a skin with
                        // a non-empty process name replaces it below.
                        processSummary.Identity.Name = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
                        // PROCESS_TYPE is cast straight to the enum, so a stored number with no
                        // matching member is kept as it is without an error.
                        processSummary.ProcessType = (ProcessType)Convert.ToInt32(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        // CATEGORY_ID is cast to a byte array with no null check, whereas
                        // PROCESS_OWNER_ID is checked first.
                        processSummary.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(10));
                        processSummary.ExpectedCost = Convert.ToDouble(reader.GetColumnValue(11), CultureInfo.InvariantCulture);

                        if (!reader.IsDBNull(12))
                        {
                            processSummary.OwnerId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(12));
                        }

                        if (!reader.IsDBNull(13))
                        {
                            processSummary.FolderStructure = Convert.ToString(reader.GetColumnValue(13), CultureInfo.InvariantCulture).Trim();
                        }
                    }
                    else
                    {
                        // Create the user exception saying that the process does not exist with the given id.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ProcessNotExistWithGivenProcessId, null);
                    }

                    // The skin is looked up only for a process row that was found.
                    SkinPropertyData skinPropertyData = this.GetSkinPropertyData(skinId);

                    // Skin overrides apply only when the skin data gives a non-empty process name;
                    // otherwise the database name and values are returned as read.
                    if (processSummary != null && skinPropertyData != null && !string.IsNullOrEmpty(skinPropertyData.ProcessName))
                    {
                        processSummary.Identity.Name = skinPropertyData.ProcessName;

                        if (skinPropertyData.SkinPropertyDataEntity != null)
                        {
                            // The skin entity gets the summary object itself, so any changes it
                            // makes to process properties appear in the returned result.
                            skinPropertyData.SkinPropertyDataEntity.GetOverriddenProcessProperties(processSummary);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetRepositoryError, ex);
            }

            // A found row always yields a non-null summary, because the missing-row branch throws
            // instead.
            return processSummary;
        }

        /// <summary>
        /// This method is used to get the static data lists associated with Map.
        /// </summary>
        /// <param name="entityDefinitions">The collection of entity definitions.</param>
        /// <returns>The list of static data associated with Map.</returns>
        public LookupCollection GetStaticDataListsAssociatedWithMap(SPPEntityDefinitionCollection entityDefinitions)
        {
            // validate the parameters
            ArgumentValidator.ValidateForNotNull("entityDefinitions", entityDefinitions);

            // An empty collection comes back when no field points to a static data list, and no
            // query is run in that case.
            LookupCollection lookups = new LookupCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Ids are gathered from top-level fields and, for StructuredDoton fields, from
                // each child in their List, giving one flat list for a single query.
                StringCollection dataListIds = new StringCollection();

                // Loop through each entity and its child entity definition.
                foreach (SPPEntityDefinition definition in entityDefinitions)
                {
                    // Loop through data fields of each entities to add all static data list ids
                    foreach (ProcessDataFieldEntity dataField in definition.Entity.DataFieldsEntity.Fields)
                    {
                        // A field flagged as a static data list adds its StaticListId and is not
                        // searched for children, because the StructuredDoton branch is an else.
                        if (dataField.Field.IsStaticDataList)
                        {
                            dataListIds.Add(dataField.Field.StaticListId);
                        }
                        else if (dataField.Field.Type == ProcessDataType.StructuredDoton)
                        {
                            foreach (DataFieldEntity data in dataField.List)
                            {
                                if (data.IsStaticDataList)
                                {
                                    dataListIds.Add(data.StaticListId);
                                }
                            }
                        }
                    }
                }

                // The query runs only if at least one id was gathered, and only if one of them is
                // non-empty.
                if (dataListIds.Count > 0)
                {
                    List<string> parameterNames = new List<string>();
                    List<string> parameterValues = new List<string>();

                    foreach (string dataListId in dataListIds)
                    {
                        // Empty ids are skipped, so they never become parameters in the IN list.
                        if (!string.IsNullOrEmpty(dataListId))
                        {
                            // Parameter names are numbered by how many have been added so far, so
                            // they stay in sequence when ids are skipped. For example, ids "a", ""
                            // and "b" give @ListId0 = a and @ListId1 = b.
                            parameterNames.Add("@ListId" + parameterNames.Count.ToString(CultureInfo.InvariantCulture));
                            parameterValues.Add(dataListId);
                        }
                    }

                    // Only the generated parameter names are joined into the SQL text, and the id
                    // values go in as binary parameters. For example, two names give
                    // "@ListId0,@ListId1".
                    string ids = string.Join(",", parameterNames);

                    if (!string.IsNullOrEmpty(ids))
                    {
                        // An id used by several fields adds a repeated parameter, but IN still
                        // matches its STATIC_DATA_LIST row only once.
                        string sqlCommandText = @"SELECT ID,CATEGORY_ID,NAME,LIST_DATA, LAST_MODIFIED_DATE,LAST_MODIFIED_BY_USER FROM STATIC_DATA_LIST WHERE ID IN ( " + ids + ")";
                        DatabaseCommand sqlSelectCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                        // Names and values share an index because both lists grew together in the
                        // loop above.
                        for (int index = 0; index < parameterNames.Count; index++)
                        {
                            databaseAccessor.AddInParameter(sqlSelectCommand, parameterNames[index], DbType.Binary, BinaryConverter.ConvertStringToByte(parameterValues[index]));
                        }

                        Lookup lookupToCopy = null;
                        // One server repository is created per call and reused for every row that
                        // is read.
                        IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();

                        using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlSelectCommand))
                        {
                            while (reader.Read())
                            {
                                Lookup lookup = new Lookup();
                                // A fresh pair of lookups is made per row: lookupToCopy holds the
                                // items parsed from the LIST_DATA XML, and lookup holds the row's
                                // id, category and name.
                                lookupToCopy = new Lookup();

                                lookup.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                                lookup.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                                lookup.Identity.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                                string xmlLookupValues = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                                lookupToCopy.GetLookupItemsAndLanguagesFromXml(xmlLookupValues);
                                // The row's lookup is passed by ref, so the call may swap in a
                                // different object. The modified date, user and the Add below then
                                // apply to whatever lookup refers to after the call.
                                serverRepository.GetStaticDataListItems(lookupToCopy, ref lookup, null);
                                lookup.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                                lookup.LastModifiedUser = new ResourceIdentity();
                                // LAST_MODIFIED_BY_USER is cast to bytes with no null check, like
                                // ID and CATEGORY_ID above.
                                lookup.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
                                lookups.Add(lookup);
                            }
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetRepositoryError, ex);
            }

            // Lookups come back in the order the reader returns rows, with no ordering set in the
            // query.
            return lookups;
        }

        /// <summary>
        /// This method is used to retrieve the list of milestones.
        /// </summary>
        /// <param name="processIdentity">The identity of the process.</param>
        /// <returns>The list of milestones.</returns>
        public MilestoneCollection GetMapMilestones(ProcessIdentity processIdentity)
        {
            // validate the parameters
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processIdentity.Id);

            // Zero rows gives an empty collection; every row read adds one milestone.
            MilestoneCollection milestones = new MilestoneCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommandText = @"SELECT MILESTONE, TARGET_TIME, MILESTONE_VAR_ID, RELATIVE, RELATIVE_TO_MILESTONE,
							RELATIVE_TIME, STATE, STATE_SCOPE, RELATIVE_MILESTONE_SCOPE FROM BUSINESS_PROCESS_MILESTONES WHERE PROCESS_ID = 
                            @ProcessId AND VERSION = @Version ";

                DatabaseCommand sqlSelectCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
                databaseAccessor.AddInParameter(sqlSelectCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(sqlSelectCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlSelectCommand))
                {
                    // There is no ORDER BY, so the collection follows whatever row order the
                    // server returns.
                    while (reader.Read())
                    {
                        Milestone milestone = new Milestone();
                        milestone.Identity = new MilestoneIdentity();
                        milestone.Identity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        milestone.TargetDuration = Duration.ConvertFromSeconds(Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture));

                        // Here the milestone variable goes onto TargetDuration.DynamicVariable,
                        // not onto TargetDurationVariable as in GetMapMilestone.
                        if (!reader.IsDBNull(2))
                        {
                            milestone.TargetDuration.DynamicVariable = new VariableIdentity();
                            milestone.TargetDuration.DynamicVariable.Id = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        }

                        milestone.Relative = Convert.ToBoolean(Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture));

                        if (!reader.IsDBNull(4))
                        {
                            milestone.RelativeToMilestone = new MilestoneSummary();
                            milestone.RelativeToMilestone.Identity.Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                            // RELATIVE_MILESTONE_SCOPE is read only when a relative milestone name
                            // exists, and it is not null-checked there.
                            milestone.RelativeToMilestone.Scope = Convert.ToInt16(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                            milestone.RelativeDuration = Duration.ConvertFromSeconds(Convert.ToInt32(reader.GetColumnValue(5), CultureInfo.InvariantCulture));
                            milestone.RelativeDuration.UseNegative = true;
                        }

                        if (!reader.IsDBNull(6))
                        {
                            milestone.State = new StateSummary();
                            milestone.State.Identity.Name = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            milestone.State.Scope = Convert.ToInt16(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        }

                        milestones.Add(milestone);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetRepositoryError, ex);
            }

            return milestones;
        }

        /// <summary>
        /// Gets the list of maps (min) that user have access to.
        /// </summary>
        /// <param name="resourceId">The resource id of the user.</param>
        /// <param name="accessType">The access type.</param>
        /// <returns>The list of maps.</returns>
        public ProcessIdentityCollection GetMinMapsForUser(string resourceId, AccessType accessType)
        {
            // resourceId and accessType are not validated here; they go straight to the helper
            // that builds the SQL.
            ProcessIdentityCollection processIdentityCollection = new ProcessIdentityCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The SQL text comes whole from SetupStringForGetMinMapsForUser, which receives
                // the Latest status, -1 and an empty string besides the user values and the
                // accessor.
                string sqlCommandText = this.SetupStringForGetMinMapsForUser(resourceId, accessType, ProcessStatusType.Latest, -1, string.Empty, databaseAccessor);
                // No parameters are added to this command here, so the text returned above is run
                // as built.
                DatabaseCommand sqlSelectCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlSelectCommand))
                {
                    while (reader.Read())
                    {
                        ProcessIdentity processIdentity = new ProcessIdentity();
                        // Columns are read by position: 0 is the binary process id, 1 the name and
                        // 2 the version as a double.
                        processIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        processIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        processIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        processIdentityCollection.Add(processIdentity);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetRepositoryError, ex);
            }

            return processIdentityCollection;
        }

        /// <summary>
        /// Validates the skin can be imported.
        /// </summary>
        /// <param name="skin">The skin instance.</param>
        /// <returns>True if skin can be imported else false.</returns>
        public bool CanSkinBeImported(Skin skin)
        {
            // Validate the parameters
            ArgumentValidator.ValidateForNotNull("skin", skin);

            // The flag is replaced by the count result, so its starting value matters only if the
            // query throws.
            bool canBeImported = true;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // COUNT(NAME) skips rows whose NAME is null, so only named rows for this skin id
                // and version stop the import.
                string sqlCommandText = @"SELECT COUNT(NAME) FROM PROCESS_SKIN
                            WHERE SKIN_ID = @SkinId AND VERSION = @SkinVersion";

                DatabaseCommand sqlSelectCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
                databaseAccessor.AddInParameter(sqlSelectCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.SkinId));
                databaseAccessor.AddInParameter(sqlSelectCommand, "@SkinVersion", DbType.Decimal, skin.Version);

                // COUNT always returns one row, so the scalar is a number even when nothing
                // matches.
                int count = Convert.ToInt32(databaseAccessor.ExecuteScalar(sqlSelectCommand), CultureInfo.InvariantCulture);

                // Importing is allowed only when no skin row with the same id and version exists;
                // for example, a count of 1 returns false.
                canBeImported = count == 0;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetRepositoryError, ex);
            }

            return canBeImported;
        }

        /// <summary>
        /// This method is used to validate whether the process can be copied or not.
        /// </summary>
        /// <param name="processIdentity">Process Identity object that contains Process Id.</param>
        /// <returns>It returns true if the process can be copied, otherwise false.</returns>
        public bool ValidateCaseDefinitionCanBeCopied(ProcessIdentity processIdentity)
        {
            // Validate for null parameter
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // Validate for empty process name guid
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            // The method returns this flag, which is true only when some item found below has the
            // nested case definition type in its latest version.
            bool caseEmbeddedInNestedCase = false;
            string sqlCommandText = string.Empty;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // -- Get all the processes which embeds the CaseID process --
                sqlCommandText = "select embedded_item from BP_Node where Process_ID = @CaseID and node_type = 3 and version = @Version";

                // The first query reads embedded_item from this process's own BP_Node rows of the
                // given version where node_type is 3.
                DatabaseCommand sqlSelectCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
                databaseAccessor.AddInParameter(sqlSelectCommand, "@CaseID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(sqlSelectCommand, "@Version", DbType.Decimal, processIdentity.Version);

                // Embedded ids are gathered first and the reader is disposed before the type
                // lookups run, so only one reader is open at a time.
                ProcessIdentityCollection processIdentityCollection = new ProcessIdentityCollection();

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlSelectCommand))
                {
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            ProcessIdentity embeddedProcessIdentity = new ProcessIdentity();
                            // embedded_item is read as a string and trimmed, and is then converted
                            // to binary for the next query, unlike the id columns read as byte
                            // arrays elsewhere.
                            embeddedProcessIdentity.Id = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                            processIdentityCollection.Add(embeddedProcessIdentity);
                        }
                    }
                }

                // One query runs per embedded item, so the number of round trips grows with the
                // number of matching nodes.
                foreach (ProcessIdentity processIdentity1 in processIdentityCollection)
                {
                    // Check whether the processes are nested cases or not
                    sqlCommandText = @"select process_type from business_process WHERE PROCESS_ID = @ProcessID AND VERSION = (SELECT MAX(VERSION) FROM
                        BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessID)";
                    // The subquery picks each embedded process's highest version, so the check
                    // uses its latest definition rather than the version given.
                    sqlSelectCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
                    databaseAccessor.AddInParameter(sqlSelectCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity1.Id));

                    using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlSelectCommand))
                    {
                        while (reader.Read())
                        {
                            // Both sides go through Int16, so the stored process_type is compared
                            // with the enum's numeric value, and null types never match.
                            if (!reader.IsDBNull(0) && Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture) == Convert.ToInt16(ProcessType.NestedCaseDefinition, CultureInfo.InvariantCulture))
                            {
                                // The flag is only ever set to true, so one match fixes the result
                                // while the remaining items are still queried.
                                caseEmbeddedInNestedCase = true;
                            }
                        }
                    }
                }

                // No embedded items, or none of the nested case type, returns false.
                return caseEmbeddedInNestedCase;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetRepositoryError, ex);
            }
        }
    }
}
