/*
 * Reads process, template, skin, job-variable, escalation and checklist data for the repository's
 * callers. Most methods open a new DatabaseAccessor on MainDBConnectionString for each call and
 * run one parameterised SQL Server query. String ids go in as binary parameters through
 * BinaryConverter and come back as strings the same way, while versions travel as doubles bound as
 * decimals. Several public methods only hand their arguments to helpers, and GetProcessTemplate
 * and GetTemplateInfo share ReadProcessTemplate, differing only in how the version is chosen.
 * Where a try block is present, a DbException is rethrown through
 * ExceptionHandler.CreateSystemException with an error code chosen per method.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Repository.SqlCommon.SqlBinders;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ProcessCommonRepository
    {
        /// <summary>
        /// The activities of the map and, when asked, of its embedded and create-new-job maps.
        /// </summary>
        public ProcessActivitySummaryCollection GetActivityDetailsForMap(ProcessIdentity processIdentity, ActivityTypeFilters activityTypeFilters, bool checkAssociatedMaps)
        {
            // Passes all three arguments straight through with no validation or try block here, so
            // whatever the helper throws reaches the caller unchanged.
            return this.InternalGetActivitiesForProcesses(processIdentity, activityTypeFilters, checkAssociatedMaps);
        }

        /// <summary>
        /// The create-new-job settings of the node, with its input and output mappings when asked;
        /// null when the node has none.
        /// </summary>
        public CreateNewJobActivity GetCreateNewJobInfo(ProcessIdentity processIdentity, short nodeId, bool getInputInfo, bool getOutputInfo, NodeType? nodeType = null)
        {
            // The two mapping lookups below run only once this call returns an activity, so a node
            // without create-new-job settings yields null whatever getInputInfo and getOutputInfo
            // say.
            CreateNewJobActivity activity = this.GetCreateNewJobProcessId(processIdentity, nodeId);
            if (activity != null)
            {
                if (getInputInfo)
                {
                    // Each flag triggers its own lookup; when a flag is false the matching
                    // property keeps whatever value the activity already had.
                    activity.InputMappedVariables = this.GetCreateNewJobInitInfo(processIdentity, nodeId);
                }

                if (getOutputInfo)
                {
                    activity.OutputMappedVariables = this.GetCreateNewJobOutputInfo(processIdentity, nodeId);
                }
            }

            return activity;
        }

        /// <summary>
        /// The maps the resource has the given access to, of every category.
        /// </summary>
        public ProcessDataCollection GetMapsForUser(string resourceId, AccessType accessType, bool allVersions)
        {
            var processData = new ProcessDataCollection();

            try
            {
                // Passes false and string.Empty as the last two helper arguments, so the only
                // inputs the caller controls here are the resource id, the access type and
                // allVersions.
                processData = this.InternalGetMapsForUser(resourceId, accessType, allVersions, false, string.Empty);
            }
            catch (DbException dbException)
            {
                // Database failures are reported with the process security-check error code rather
                // than a generic database code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_ERROR_ON_PROCESS_SECURITY_CHECK, dbException);
            }

            return processData;
        }

        /// <summary>
        /// Hands the identity to GetPredictiveRulesInternal unchanged, without validation or
        /// exception wrapping.
        /// </summary>
        public PredictiveModelEntity GetPredictiveRules(ProcessIdentity processIdentity)
        {
            return this.GetPredictiveRulesInternal(processIdentity);
        }

        /// <summary>
        /// Passes the identity and state name through unchanged; any validation or error handling
        /// belongs to the helper.
        /// </summary>
        public VariableMappingCollection GetStateActionCreateNewJobInitInfo(ProcessIdentity processIdentity, string stateName)
        {
            return this.InternalGetStateActionCreateNewJobInitInfo(processIdentity, stateName);
        }

        /// <summary>
        /// Fills the groupings of the process (or of the server, whose id stands as the process id).
        /// </summary>
        public void GetProcessEntities(ProcessData processDataEntity)
        {
            // Only the entity itself is checked; its Identity, Category and AssociatedCase are
            // copied as they stand, null or not.
            ArgumentValidator.ValidateForNotNull("processDataEntity", processDataEntity);

            // The ProcessSummary exists only to carry identity, category and associated case into
            // GetProcessGroupings; the groupings written back onto the entity passed in are this
            // method's only output.
            ProcessSummary processSummary = new ProcessSummary(processDataEntity.Identity);
            processSummary.Category = processDataEntity.Category;
            processSummary.AssociatedCase = processDataEntity.AssociatedCase;
            processDataEntity.Groupings = this.GetProcessGroupings(processSummary);
        }

        /// <summary>
        /// The process data fields of the latest version of the process.
        /// </summary>
        public ProcessDataSummaryEntity GetProcessDataSummary(string processId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);

            ProcessDataSummaryEntity summary = new ProcessDataSummaryEntity();
            double version = 0;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Takes the highest version of any status, so a newer unreleased version wins over
                // the last released one: with versions 1, 2 and 3, where only 2 is released, the
                // result is 3.
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand("SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId");
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // MAX over zero matching rows still returns one row holding NULL, so this test
                    // is what leaves version at 0 for an unknown process id.
                    if (dbReader.Read() && !dbReader.IsDBNull(0))
                    {
                        version = Convert.ToDouble(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, ex);
            }

            // Runs outside the try block, so a DbException from this lookup is not wrapped with
            // DBError here; for an unknown id it is called with version 0.
            summary.FieldsEntity = this.GetProcessDataFieldsEntity(processId, version);
            return summary;
        }

        /// <summary>
        /// The latest versions of the processes of the category whose names are in mapNames (a
        /// comma-separated list).
        /// </summary>
        public ProcessDataCollection GetProcessInfoUsingNameAndCategory(string categoryId, string mapNames)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryId", categoryId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("mapNames", mapNames);

            ProcessDataCollection processes = new ProcessDataCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // One query runs per listed name, so results come back grouped in the order the
                // names appear, and a name listed twice is queried twice and its rows are added
                // twice.
                foreach (string mapName in mapNames.Split(','))
                {
                    // Strips surrounding whitespace and then single quotes, so both "Alpha, Beta"
                    // and "'Alpha','Beta'" look up Alpha and Beta; quotes inside a name are kept.
                    string name = mapName.Trim().Trim('\'');
                    // Empty entries, such as the one after a trailing comma or a name made only of
                    // quotes, are skipped instead of querying for an empty name.
                    if (name.Length == 0)
                    {
                        continue;
                    }

                    // The correlated subquery keeps only each process's highest version of any
                    // status, so a process whose newest version carries a different name is not
                    // returned at an older version that still has the requested name.
                    DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(
                        @"SELECT BP1.PROCESS_ID, BP1.PROCESS_NAME, BP1.VERSION FROM BUSINESS_PROCESS BP1
                          WHERE BP1.CATEGORY_ID = @CategoryId AND BP1.PROCESS_NAME = @ProcessName
                          AND BP1.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS BP2 WHERE BP2.PROCESS_ID = BP1.PROCESS_ID)");
                    databaseAccessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
                    databaseAccessor.AddInParameter(dbCommand, "@ProcessName", DbType.String, name);
                    using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                    {
                        while (dbReader.Read())
                        {
                            ProcessData processData = new ProcessData();
                            processData.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                            processData.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                            processData.Identity.Version = Convert.ToDouble(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            // The category is set from the argument rather than read back, since
                            // the WHERE clause already pins rows to that id.
                            processData.Category = new CategoryIdentity { Id = categoryId };
                            processes.Add(processData);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, ex);
            }

            return processes;
        }

        /// <summary>
        /// The processes that the filter selects, as the process list shows them.
        /// </summary>
        public ProcessSummaryCollection GetProcesses(ResourceIdentity lastModifiedResource, ProcessFilter processIdentityFilter)
        {
            // The generator returns the SQL text and may fill or replace parameters through ref;
            // the text and the collection are then handed together, with the same resource and
            // filter, to the binder that produces the result. No DbException wrapping happens in
            // this overload.
            DatabaseParameterCollection parameters = new DatabaseParameterCollection();
            string sql = new GetProcessesSqlGenerator().GenerateGetProcessesSql(lastModifiedResource, processIdentityFilter, ref parameters);
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            return new GetProcessesSqlBinder(databaseAccessor).BindGetProcesses(sql, lastModifiedResource, processIdentityFilter, parameters);
        }

        /// <summary>
        /// The summaries of the given processes (their released versions when asked); ids that
        /// stand for no process are left out.
        /// </summary>
        public ProcessSummaryCollection GetProcesses(StringCollection processIds, bool returnOnlyReleasedVersion)
        {
            ArgumentValidator.ValidateForNotNull("processIds", processIds);

            ProcessSummaryCollection processes = new ProcessSummaryCollection();
            foreach (string processId in processIds)
            {
                // One summary lookup per id, in the order given, with the third argument fixed at
                // false; an id listed twice is looked up and added twice.
                ProcessSummary processSummary = this.GetProcessSummary(new ProcessIdentity { Id = processId }, returnOnlyReleasedVersion, false);
                if (processSummary != null)
                {
                    processes.Add(processSummary);
                }
            }

            return processes;
        }

        /// <summary>
        /// The latest version of the solution's process.
        /// </summary>
        public ProcessSummary GetSolutionProcessSummary(string processId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);
            // Unlike GetProcesses, the null that GetProcessSummary can return is passed straight
            // to the caller rather than dropped.
            return this.GetProcessSummary(new ProcessIdentity { Id = processId }, false, false);
        }

        /// <summary>
        /// The latest released version of the template process.
        /// </summary>
        public ProcessTemplate GetProcessTemplate(ProcessIdentity processIdentity)
        {
            // Passing true makes ReadProcessTemplate ignore processIdentity.Version and pick the
            // highest released version instead.
            return this.ReadProcessTemplate(processIdentity, true);
        }

        /// <summary>
        /// The template process in the version given.
        /// </summary>
        public ProcessTemplate GetTemplateInfo(ProcessIdentity processIdentity)
        {
            // Passing false binds processIdentity.Version exactly, whatever that version's status,
            // so an unreleased version is found too.
            return this.ReadProcessTemplate(processIdentity, false);
        }

        /// <summary>
        /// True when PROCESS_SKIN holds a row at exactly the given version of this skin; the id and
        /// the version must both match.
        /// </summary>
        public bool DoesSkinVersionExists(SkinIdentity skinIdentity)
        {
            ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("skinId", skinIdentity.Id);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand("SELECT COUNT(1) FROM PROCESS_SKIN WHERE SKIN_ID = @SkinId AND VERSION = @Version");
                databaseAccessor.AddInParameter(dbCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, skinIdentity.Version);
                // COUNT always returns one row, so the scalar is a number here, and any count
                // above zero, duplicate rows included, reads as true.
                return Convert.ToInt32(databaseAccessor.ExecuteScalar(dbCommand), CultureInfo.InvariantCulture) > 0;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, ex);
            }
        }

        /// <summary>
        /// The id of the template process of the latest version of the skin; empty when the skin
        /// is not there.
        /// </summary>
        public string GetSkinTemplateId(SkinIdentity skinIdentity)
        {
            ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("skinId", skinIdentity.Id);

            string templateId = string.Empty;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // @SkinId appears twice in the text but is bound once; the subquery picks the
                // skin's highest version of any status.
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(
                    "SELECT TEMPLATE_PROCESS_ID FROM PROCESS_SKIN WHERE SKIN_ID = @SkinId AND VERSION = (SELECT MAX(VERSION) FROM PROCESS_SKIN WHERE SKIN_ID = @SkinId)");
                databaseAccessor.AddInParameter(dbCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinIdentity.Id));
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // The result also stays empty when the latest version exists but holds NULL in
                    // TEMPLATE_PROCESS_ID.
                    if (dbReader.Read() && !dbReader.IsDBNull(0))
                    {
                        templateId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, ex);
            }

            return templateId;
        }

        /// <summary>
        /// The latest versions of the skins made from the process (as template).
        /// </summary>
        public SkinSummary2Collection GetSkinsSummary(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            SkinSummary2Collection skins = new SkinSummary2Collection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Two LEFT JOINs on AW_RESOURCE under different aliases resolve the locker's and
                // the last modifier's names separately, so a skin still appears when either
                // resource row is missing. Each skin is taken at its highest version only, so a
                // skin whose older versions used this template but whose latest does not is left
                // out.
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(
                    @"SELECT PS1.SKIN_ID, PS1.VERSION, PS1.NAME, PS1.CATEGORY_ID, PS1.LAST_MODIFIED_DATE, PS1.LAST_MODIFIED_BY_USER, PS1.LOCKED_BY, AW_RESOURCE_LOCKED_BY.RESOURCE_NAME, AW_RESOURCE_LAST_MODIFIED_BY.RESOURCE_NAME
                      FROM PROCESS_SKIN PS1 LEFT OUTER JOIN AW_RESOURCE AW_RESOURCE_LOCKED_BY ON PS1.LOCKED_BY = AW_RESOURCE_LOCKED_BY.RESOURCE_ID
                      LEFT OUTER JOIN AW_RESOURCE AW_RESOURCE_LAST_MODIFIED_BY ON PS1.LAST_MODIFIED_BY_USER = AW_RESOURCE_LAST_MODIFIED_BY.RESOURCE_ID
                      WHERE PS1.TEMPLATE_PROCESS_ID = @ProcessId AND PS1.VERSION = (SELECT MAX(VERSION) FROM PROCESS_SKIN PS2 WHERE PS1.SKIN_ID = PS2.SKIN_ID)
                      ORDER BY PS1.NAME");
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        SkinSummary2 skinSummary2 = new SkinSummary2();
                        skinSummary2.SkinIdentity = new SkinIdentity();
                        skinSummary2.SkinIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        skinSummary2.SkinIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        skinSummary2.SkinIdentity.Name = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        skinSummary2.Category = new CategoryIdentity();
                        skinSummary2.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                        skinSummary2.AssociatedTemplate = processIdentity;
                        skinSummary2.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        skinSummary2.LastModified.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
                        // The modifier's name comes from column 8, the second AW_RESOURCE join;
                        // column 7 belongs to the locker.
                        skinSummary2.LastModified.Name = Convert.ToString(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
                        // LockedBy is filled only for locked skins; for an unlocked skin it stays
                        // as SkinSummary2 created it.
                        if (!dbReader.IsDBNull(6))
                        {
                            skinSummary2.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(6));
                            skinSummary2.LockedBy.Name = Convert.ToString(dbReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                        }

                        skins.Add(skinSummary2);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, ex);
            }

            return skins;
        }

        /// <summary>
        /// The output mappings of the job variable node, with the map the node reads from.
        /// </summary>
        public JobVariableMappingCollection GetJobVariableNodeInfo(ProcessIdentity processIdentity, short nodeId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            JobVariableMappingCollection mappings = new JobVariableMappingCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The LEFT JOIN keeps mappings whose node has no details row, and their MapId is
                // left unset below. Each row becomes one mapping, with OUTPUT_VAR_ID as the source
                // and VARIABLE_ID as the target.
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(
                    @"SELECT M.OUTPUT_VAR_ID, M.VARIABLE_ID, D.BPMAP_ID FROM JOB_VARIABLE_NODE_MAP_INFO M
                      LEFT OUTER JOIN JOB_VARIABLE_NODE_DETAILS D ON D.PROCESS_ID = M.PROCESS_ID AND D.VERSION = M.VERSION AND D.NODE_ID = M.NODE_ID
                      WHERE M.PROCESS_ID = @ProcessId AND M.VERSION = @Version AND M.NODE_ID = @NodeId");
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        JobVariableMapping mapping = new JobVariableMapping();
                        mapping.SourceVariable = new VariableSummary();
                        mapping.SourceVariable.Identity = new VariableIdentity { Id = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim() };
                        mapping.TargetVariable = new VariableSummary();
                        mapping.TargetVariable.Identity = new VariableIdentity { Id = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim() };
                        // Every mapping read by this query is marked Output; no input mappings are
                        // read here.
                        mapping.InputOutputType = VariableInputOutput.Output;
                        if (!dbReader.IsDBNull(2))
                        {
                            mapping.MapId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(2));
                        }
                        mappings.Add(mapping);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, ex);
            }

            return mappings;
        }

        /// <summary>
        /// True when an escalation (of a process, a milestone or an activity due date) raises
        /// this map as its exception map.
        /// </summary>
        public bool IsMapAnExceptionMap(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The three counts are summed in one round trip, so a map named once by a process
                // escalation and once by a milestone escalation gives 2; any total above zero
                // means true.
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(
                    @"SELECT (SELECT COUNT(1) FROM BP_ESCALATIONS WHERE EXCEPTION_MAP_ID = @ProcessId)
                      + (SELECT COUNT(1) FROM MILESTONES_ESCALATIONS WHERE EXCEPTION_MAP_ID = @ProcessId)
                      + (SELECT COUNT(1) FROM ACTIVITY_DUEDATE_ESCALATIONS WHERE EXCEPTION_MAP_ID = @ProcessId)");
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                return Convert.ToInt32(databaseAccessor.ExecuteScalar(dbCommand), CultureInfo.InvariantCulture) > 0;
            }
            catch (DbException dbEx)
            {
                // This method wraps failures with the generic SQL failure code, not the DBError
                // code used by its neighbours.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDatabaseFailureGeneric, dbEx);
            }
        }

        /// <summary>
        /// The checklist templates and items (and those of the templates) as XML; with
        /// getCategories, the categories they belong to are added to categories.
        /// </summary>
        public string GetChecklistAsXML(XmlData existingXmlData, StringCollection templateIds, StringCollection checklistItemIds, bool getCategories, StringCollection categoryIds, CategoryCollection categories)
        {
            // A null categoryIds is replaced with a local empty list before the checklist read;
            // the category loop below walks whatever that list holds after the call, and the
            // caller never sees that list.
            if (categoryIds == null)
            {
                categoryIds = new StringCollection();
            }

            string checklistXml = new ChecklistsData().GetChecklistAsXml(existingXmlData, templateIds, checklistItemIds, categoryIds);
            // Categories are fetched only when asked and when a target collection was passed; ids
            // whose GetCategory call returns null are skipped.
            if (getCategories && categories != null)
            {
                // A new CategoryCommonRepository is made on each call, with one GetCategory call
                // per id.
                CategoryCommonRepository categoryRepository = new CategoryCommonRepository();
                foreach (string categoryId in categoryIds)
                {
                    Category category = categoryRepository.GetCategory(new CategoryIdentity { Id = categoryId });
                    if (category != null)
                    {
                        categories.Add(category);
                    }
                }
            }

            return checklistXml;
        }

        /// <summary>
        /// Reads a template process: its latest released version, or the version given.
        /// </summary>
        private ProcessTemplate ReadProcessTemplate(ProcessIdentity processIdentity, bool latestReleasedVersion)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            ProcessTemplate processTemplate = null;
            try
            {
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The text ends with "BP1.VERSION = " and is completed by the choice below, so the
                // text and the parameters must stay in step: @Status is bound only on the released
                // path and @Version only on the exact path.
                string commandText = @"SELECT BP1.PROCESS_ID, BP1.PROCESS_NAME, BP1.EXPECTED_COST, BP1.TARGET_DURATION_IN_SECONDS, BP1.PROCESS_TYPE, BP1.CATEGORY_ID, BP1.VERSION
                        FROM BUSINESS_PROCESS BP1 WHERE BP1.PROCESS_ID = @ProcessId AND BP1.VERSION = ";
                // With released versions 1 and 3 and an unreleased 4, the released path reads
                // version 3; the exact path reads whichever version processIdentity carries,
                // released or not.
                commandText += latestReleasedVersion
                    ? "(SELECT MAX(VERSION) FROM BUSINESS_PROCESS BP2 WHERE BP2.PROCESS_ID = BP1.PROCESS_ID AND BP2.STATUS = @Status)"
                    : "@Version";
                DatabaseCommand sqlCommand = database.GetSqlStringCommand(commandText);
                database.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                if (latestReleasedVersion)
                {
                    database.AddInParameter(sqlCommand, "@Status", DbType.Int16, (short)ProcessStatusType.Released);
                }
                else
                {
                    database.AddInParameter(sqlCommand, "@Version", DbType.Decimal, processIdentity.Version);
                }

                using (DatabaseReader rdr = database.ExecuteReader(sqlCommand))
                {
                    // Only the first row is read; when no version matches, processTemplate stays
                    // null and null is returned.
                    if (rdr.Read())
                    {
                        processTemplate = new ProcessTemplate();
                        processTemplate.Id = BinaryConverter.ConvertByteToString((byte[])rdr.GetColumnValue(0));
                        processTemplate.Name = Convert.ToString(rdr.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        processTemplate.ExpectedCost = Convert.ToDouble(rdr.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // TARGET_DURATION_IN_SECONDS is read as an Int32 count of seconds and
                        // turned into a Duration.
                        processTemplate.Duration = Duration.ConvertFromSeconds(Convert.ToInt32(rdr.GetColumnValue(3), CultureInfo.InvariantCulture));
                        processTemplate.ProcessSummary = new ProcessSummary();
                        // Id and Name are copied into the nested summary, while its Version comes
                        // from column 6, so on the released path it holds the version actually
                        // found rather than the one asked for.
                        processTemplate.ProcessSummary.Identity.Id = processTemplate.Id;
                        processTemplate.ProcessSummary.Identity.Name = processTemplate.Name;
                        // PROCESS_TYPE is read as Int16 and cast to ProcessType; a number with no
                        // matching member is kept as is, since an enum cast performs no check.
                        processTemplate.ProcessSummary.ProcessType = (ProcessType)Convert.ToInt16(rdr.GetColumnValue(4), CultureInfo.InvariantCulture);
                        processTemplate.ProcessSummary.Category.Id = BinaryConverter.ConvertByteToString((byte[])rdr.GetColumnValue(5));
                        processTemplate.ProcessSummary.Identity.Version = Convert.ToDouble(rdr.GetColumnValue(6), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBError, ex);
            }

            return processTemplate;
        }
    }
}
