/*
 * Reads report data from three databases whose connection strings the base repository holds: the
 * archive, main and process-intelligence databases. Each public method builds parameterised SQL
 * text and runs it through a new DatabaseAccessor per query. It turns each row into identity or
 * workload objects and rethrows any DbException as a DatabaseError system exception. The private
 * helpers build report field metadata: custom-table columns are read from the SQL Server catalog
 * and mapped to ReportFieldType values. The UpdateReportClientData methods then pick a client
 * control for each field, and for known column names they call the PopulateFieldWith helpers to
 * fill the drop-down items.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Reports;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// Provides common database repository methods for report functionality.
    /// </summary>
    public partial class ReportCommonRepository : BaseRepository, IReportRepository
    {
        /// <summary>
        /// Determines the workload history of a process between a specific period.
        /// </summary>
        /// <param name="process">Process identity for which the workload is to be determined for a specific period.</param>
        /// <param name="workloadStartTime">Start time for the workload period.</param>
        /// <param name="workloadEndTime">End time for the workload period.</param>
        /// <returns>HistoricalWorkloadCollection for the process</returns>
        public HistoricalWorkloadCollection GetHistoricalWorkloadData(ProcessIdentity process, DateTime workloadStartTime, DateTime workloadEndTime)
        {
            // A null process throws before any database work; process.Id and process.Version are
            // read afterwards without further checks.
            ArgumentValidator.ValidateForNotNull("process", process);

            // One collection receives the rows of both queries below: archived finished jobs
            // first, then in-process jobs from the main database. It therefore holds two runs that
            // are each ascending, not one sorted sequence. Example: archive start times 09:00 and
            // 11:00 plus a live 10:00 give 09:00, 11:00, 10:00.
            HistoricalWorkloadCollection historicalWorkloadCollection = new HistoricalWorkloadCollection();

            try
            {
                // The first query runs against the archive connection string, where FINISHED_JOB
                // is read.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.ArchiveDBConnectionString, DatabaseType.System);

                // build the query to get the fetch historical workload
                bool hasVersion = process.Version > -1;
                // hasVersion treats any Version above -1 as a version to filter on, and -1 or less
                // means every version of the process. Example: Version 3 adds PROCESS_VERSION =
                // @Version bound to 3 in both queries, while Version -1 adds no version clause.
                StringBuilder archiveQuery = new StringBuilder();
                // Both time bounds are inclusive, so a job starting exactly at workloadEndTime is
                // counted. A NULL START_TIME never matches these comparisons, so the later
                // conversion never sees one from this filter.
                archiveQuery.Append(
                    @"SELECT START_TIME FROM FINISHED_JOB WHERE 
                                        START_TIME >= @StartTime AND START_TIME <= @EndTime
                                        AND PROCESS_ID = @ProcessId");

                // The version clause and the @Version parameter further down are guarded by the
                // same flag, which keeps the SQL text and the parameter list in step.
                if (hasVersion)
                {
                    archiveQuery.Append(" AND PROCESS_VERSION = @Version ");
                }

                // Ordering is appended last so that it follows the optional version clause.
                archiveQuery.Append(" ORDER BY START_TIME ASC");

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(archiveQuery.ToString());
                // The process id string is converted to bytes to match the binary PROCESS_ID
                // column; the second query repeats the same conversion.
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(process.Id));
                databaseAccessor.AddInParameter(dbCommand, "@StartTime", DbType.DateTime, workloadStartTime);
                databaseAccessor.AddInParameter(dbCommand, "@EndTime", DbType.DateTime, workloadEndTime);
                if (hasVersion)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, process.Version);
                }

                // Only column 0, START_TIME, is read. Each matching row becomes one
                // HistoricalWorkload holding just that start time.
                using (DatabaseReader processReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // get the values
                    while (processReader.Read())
                    {
                        HistoricalWorkload workload = new HistoricalWorkload();
                        workload.Workload = Convert.ToDateTime(processReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        historicalWorkloadCollection.Add(workload);
                    }
                }

                // The accessor is replaced to switch to the main database, whose JOB table is read
                // and restricted below to in-process jobs.
                databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.System);

                // build the query to get the fetch historical workload
                StringBuilder query = new StringBuilder();
                query.Append(
                    @"SELECT START_TIME FROM JOB WHERE 
                                        START_TIME >= @StartTime AND START_TIME <= @EndTime
                                        AND PROCESS_ID = @ProcessId AND Job_Status = @JobStatus");

                if (hasVersion)
                {
                    query.Append(" AND PROCESS_VERSION = @Version ");
                }

                query.Append(" ORDER BY START_TIME ASC");

                // The command is rebuilt from the second query text, so every parameter is added
                // again for it.
                dbCommand = databaseAccessor.GetSqlStringCommand(query.ToString());
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(process.Id));
                databaseAccessor.AddInParameter(dbCommand, "@StartTime", DbType.DateTime, workloadStartTime);
                databaseAccessor.AddInParameter(dbCommand, "@EndTime", DbType.DateTime, workloadEndTime);
                // Only jobs whose status equals JobStatus.InProcess are included. The enum is cast
                // to short to match the Int16 parameter type.
                databaseAccessor.AddInParameter(dbCommand, "@JobStatus", DbType.Int16, (short)JobStatus.InProcess);
                if (hasVersion)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, process.Version);
                }

                using (DatabaseReader processReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // get the values
                    while (processReader.Read())
                    {
                        HistoricalWorkload workload = new HistoricalWorkload();
                        workload.Workload = Convert.ToDateTime(processReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        historicalWorkloadCollection.Add(workload);
                    }
                }

                // The result is returned from inside the try; it is an empty collection when
                // neither database has matching rows.
                return historicalWorkloadCollection;
            }
            catch (DbException dbEx)
            {
                // Only DbException is translated; other failures, such as conversion errors,
                // propagate unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        /// <summary>
        /// Gets the collection of categories.
        /// </summary>
        /// <returns>Collection of categories</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is ok for now.")]
        public CategoryIdentityCollection GetCategories()
        {
            // Categories come from the process-intelligence database ordered by name, and an empty
            // table yields an empty collection.
            CategoryIdentityCollection categoryIdentities = new CategoryIdentityCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.ProcessIntelligenceDBConnectionString, DatabaseType.System);

                StringBuilder query = new StringBuilder();
                query.Append("SELECT category_id, category_name FROM pi_category ORDER BY category_name");

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query.ToString());
                using (DatabaseReader workQueueDefinitionReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (workQueueDefinitionReader.Read())
                    {
                        CategoryIdentity identity = new CategoryIdentity();
                        // category_id is read as a byte array and turned back into the string form
                        // that identities use.
                        identity.Id = BinaryConverter.ConvertByteToString((byte[])workQueueDefinitionReader.GetColumnValue(0));
                        // Names are trimmed, which removes surrounding whitespace such as column
                        // padding.
                        identity.Name = Convert.ToString(workQueueDefinitionReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                        categoryIdentities.Add(identity);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }

            return categoryIdentities;
        }

        /// <summary>
        /// Gets all the resources and resource group filtered by the category.
        /// </summary>
        /// <param name="categoryIdentity">The category identity</param>
        /// <param name="groupResourceIdentity">The groupresourceidentity.</param>
        /// <returns>Collection of resources</returns>
        public ResourceIdentityCollection GetResources(CategoryIdentity categoryIdentity, ResourceIdentity groupResourceIdentity)
        {
            // Both identities must be non-null, and their Id values are passed on as the category
            // and group filters.
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
            ArgumentValidator.ValidateForNotNull("groupResourceIdentity", groupResourceIdentity);

            ResourceIdentityCollection resourceIdentities = new ResourceIdentityCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.ProcessIntelligenceDBConnectionString, DatabaseType.System);

                StringBuilder query = new StringBuilder();
                // A worker is returned when it belongs to a group matching @groupID and either its
                // own category or the group's category matches @categoryID. Each coalesce turns a
                // NULL parameter into a comparison of the column with itself, so a NULL value
                // drops that filter, though rows whose column is NULL still fall out. DISTINCT
                // collapses the duplicates that arise when a worker sits in several matching
                // groups.
                query.Append(@"select distinct wor.worker_id, wor.name
                            from    pi_worker as wor, pi_group_member as mem, pi_group as gro
                            where   (wor.category_id= coalesce(@categoryID, wor.category_id)
                            and     gro.group_id= coalesce(@groupID,gro.group_id)
                            and     mem.group_id = gro.group_id
                            and     wor.worker_id = mem.worker_id)
                            or      (mem.group_id = gro.group_id and gro.category_id =  coalesce(@categoryID, gro.category_id)
                            and     wor.worker_id = mem.worker_id and gro.group_id= coalesce(@groupID,gro.group_id) ) order by wor.name");

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query.ToString());
                databaseAccessor.AddInParameter(dbCommand, "@categoryID", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@groupID", DbType.Binary, BinaryConverter.ConvertStringToByte(groupResourceIdentity.Id));
                using (DatabaseReader resourceReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (resourceReader.Read())
                    {
                        ResourceIdentity identity = new ResourceIdentity();
                        // Worker ids and names are decoded and trimmed the same way as in
                        // GetCategories.
                        identity.Id = BinaryConverter.ConvertByteToString((byte[])resourceReader.GetColumnValue(0));
                        identity.Name = Convert.ToString(resourceReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                        resourceIdentities.Add(identity);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }

            // An empty collection is returned when no worker matches.
            return resourceIdentities;
        }

        /// <summary>
        /// Gets all the processes filtered by the category.
        /// </summary>
        /// <param name="categoryIdentity">The category identity</param>
        /// <param name="workTypeIdentity">The work type identity</param>
        /// <returns>
        /// Returns the collection of all the matching processes.
        /// </returns>
        public ProcessIdentityCollection GetProcesses(CategoryIdentity categoryIdentity, WorkQueueDefinitionIdentity workTypeIdentity)
        {
            // Only the category is required, and workTypeIdentity may be null.
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);

            ProcessIdentityCollection processIdentities = new ProcessIdentityCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.ProcessIntelligenceDBConnectionString, DatabaseType.System);

                StringBuilder query = new StringBuilder();
                // As in GetResources, a NULL @categoryID makes the coalesce match every non-NULL
                // category_id.
                query.Append(@"select  distinct process_id, process_name
						    from    pi_process
						    where   category_id = coalesce(@categoryID, category_id) ");

                // The work-queue filter is added only for a non-null work type with a non-empty
                // Id; otherwise processes of every work queue definition in the category are
                // returned. The identical check below adds @definitionID only when this clause
                // exists.
                if (workTypeIdentity != null && !string.IsNullOrEmpty(workTypeIdentity.Id))
                {
                    query.Append("and		(work_queue_def_id = coalesce(@definitionID, work_queue_def_id))");
                }

                // The leading space keeps ORDER BY apart from whichever clause precedes it.
                query.Append(" order by process_name ");

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query.ToString());
                databaseAccessor.AddInParameter(dbCommand, "@categoryID", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryIdentity.Id));
                if (workTypeIdentity != null && !string.IsNullOrEmpty(workTypeIdentity.Id))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@definitionID", DbType.Binary, BinaryConverter.ConvertStringToByte(workTypeIdentity.Id));
                }

                using (DatabaseReader processReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (processReader.Read())
                    {
                        ProcessIdentity identity = new ProcessIdentity();
                        identity.Id = BinaryConverter.ConvertByteToString((byte[])processReader.GetColumnValue(0));
                        identity.Name = Convert.ToString(processReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                        processIdentities.Add(identity);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }

            return processIdentities;
        }

        /// <summary>
        /// Returns true when at least one PI_ENTITY_INSTANCE row references the given entity
        /// definition. TOP 1 limits the query to a single row, so only whether a match exists is
        /// read, not how many there are. The identity's ID is converted to bytes for the binary
        /// column.
        /// </summary>
        private bool DoesPIEntityDefintionHaveInstances(SPPEntityDefinitionIdentity entityDefinitionIdentity)
        {
            StringBuilder query = new StringBuilder();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.ProcessIntelligenceDBConnectionString, DatabaseType.System);

                query.Append(@"SELECT TOP 1 ENTITY_DEFINITION_ID FROM PI_ENTITY_INSTANCE
                            WHERE ENTITY_DEFINITION_ID = @EntityDefinitionId");

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query.ToString());
                databaseAccessor.AddInParameter(dbCommand, "@EntityDefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinitionIdentity.ID));

                using (DatabaseReader definitionReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // The first row settles the answer; returning inside the using block still
                    // disposes the reader.
                    if (definitionReader.Read())
                    {
                        // Entity Definition has instances
                        return true;
                    }
                }

                // Reached only when the reader returned no row.
                return false;
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        /// <summary>
        /// Deserialises the entity XML into an SPPEntity, then rewrites the Value of each
        /// Entity-typed data field. The new Value is the XML of an EntityField carrying only the
        /// EntityID taken from the stored value. Fields of other types keep their values, and the
        /// deserialised entity is returned with those replacements.
        /// </summary>
        private SPPEntity GetPIEntity(string entityXml)
        {
            SPPEntity spPEntity = (SPPEntity)XmlConverter.ConvertFromXml(entityXml, typeof(SPPEntity));

            // One EntityField instance is reused for every field. This works because each pass
            // sets its EntityID and serialises it to a string before the next pass changes it.
            EntityField fld = new EntityField();
            foreach (ProcessDataFieldEntity fieldEntity in spPEntity.DataFieldsEntity.Fields)
            {
                if (fieldEntity.Field.Type == ProcessDataType.Entity)
                {
                    EntityVariableValue EntityVarValue = new EntityVariableValue();
                    EntityField fld1 = new EntityField();
                    // The field's Value is parsed as EntityField XML, and of that parsed content
                    // only EntityID carries into the rewritten value.
                    fld1 = (EntityField)XmlConverter.ConvertFromXml(fieldEntity.Field.Value.ToString(), typeof(EntityField));
                    EntityVarValue = fld1.EntityID;
                    fld.EntityID = EntityVarValue;
                    fieldEntity.Field.Value = XmlConverter.ConvertToXml(fld);
                }
            }

            return spPEntity;
        }

        /// <summary>
        /// Finds reports whose stored structure contains a LinkedReportID element equal to
        /// reportId. It puts their names in reportNames and returns true when any exist.
        /// reportNames is reset to empty first, so a null or empty reportId returns false with an
        /// empty string.
        /// </summary>
        private bool IsReportUsedAsLink(string reportId, ref string reportNames)
        {
            bool isUsed = false;
            string query = string.Empty;
            // strCr is the separator placed before every collected name.
            string strCr = " \n ";
            try
            {
                reportNames = string.Empty;

                if (!string.IsNullOrEmpty(reportId))
                {
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.System);

                    query = "select distinct name from report where report_structure like @LinkPattern";

                    DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
                    // The LIKE pattern wraps the id in the exact element tags with % on both
                    // sides, so it matches the element anywhere in the report_structure text.
                    // Example: id R1 gives %<LinkedReportID>R1</LinkedReportID>%.
                    databaseAccessor.AddInParameter(dbCommand, "@LinkPattern", DbType.String, "%<LinkedReportID>" + reportId + "</LinkedReportID>%");
                    using (DatabaseReader reportReader = databaseAccessor.ExecuteReader(dbCommand))
                    {
                        while (reportReader.Read())
                        {
                            // Each name is preceded by the separator, so the result begins with
                            // it. Example: reports A and B produce " \n A \n B".
                            reportNames = reportNames + strCr + Convert.ToString(reportReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }

                // Every row adds the separator, so any matching row makes reportNames non-empty,
                // even one whose report name is empty.
                if (!string.IsNullOrEmpty(reportNames))
                {
                    isUsed = true;
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }

            return isUsed;
        }

        /// <summary>
        /// Builds a ReportField for every column of each user table named by a CustomTables value,
        /// skipping JOB_ID and RESOURCE_ID. Column name, type number and length come from the
        /// SYSCOLUMNS and SYSOBJECTS catalog views, where TYPE 'U' selects user tables. The raw
        /// type number is then replaced by a ReportFieldType value. An enum name with no matching
        /// user table contributes no fields.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Predefined Names or values")]
        private ReportFieldCollection GetAvailableCustomeReportFields()
        {
            ReportFieldCollection custumFields = new ReportFieldCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.ProcessIntelligenceDBConnectionString, DatabaseType.System);

                foreach (Enum customTable in Enum.GetValues(typeof(CustomTables)))
                {
                    CustomTables table = (CustomTables)customTable;

                    // The query is rebuilt and parameterised again for each table with only
                    // @TableName changing, so each enum member's name must equal a table name in
                    // the database.
                    string query = @"SELECT NAME, TYPE,LENGTH FROM SYSCOLUMNS WHERE ID = (SELECT ID
                        FROM SYSOBJECTS WHERE TYPE = 'U'AND NAME = @TableName)";
                    DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);

                    databaseAccessor.AddInParameter(dbCommand, "@TableName", DbType.String, table.ToString());
                    using (DatabaseReader customFieldReader = databaseAccessor.ExecuteReader(dbCommand))
                    {
                        while (customFieldReader.Read())
                        {
                            // The exclusion compares the trimmed column name exactly and
                            // case-sensitively against JOB_ID and RESOURCE_ID.
                            if ((Convert.ToString(customFieldReader.GetColumnValue(0),
                                CultureInfo.InvariantCulture).Trim() != "JOB_ID")
                                && (Convert.ToString(customFieldReader.GetColumnValue(0),
                                CultureInfo.InvariantCulture).Trim() != "RESOURCE_ID"))
                            {
                                ReportField rCFld = new ReportField();
                                rCFld.DisplayName = Convert.ToString(customFieldReader.GetColumnValue(0),
                                    CultureInfo.InvariantCulture).Trim();
                                // FieldType stores the CustomTables value as an int, recording
                                // which custom table the field came from.
                                rCFld.FieldType = (int)table;
                                rCFld.DataType = Convert.ToInt32(customFieldReader.GetColumnValue(1),
                                    CultureInfo.InvariantCulture);
                                // Lookup ends up as the table's enum description followed by the
                                // bracketed column name; e.g. description T and column AMOUNT give
                                // T.[AMOUNT]. The brackets keep names containing spaces or
                                // reserved words usable in SQL Server.
                                rCFld.Lookup = EnumDescriptor.GetDescription(table);

                                // Add the 'Squared braces to the field name'
                                rCFld.Lookup = EnumDescriptor.GetDescription(table) +
                                        ".[" + rCFld.DisplayName + "]";

                                // TableName uses the enum member name while Lookup uses its
                                // description, and the two can differ.
                                rCFld.TableName = table.ToString();
                                rCFld.Name = rCFld.DisplayName;
                                // LENGTH is narrowed to Int16; MaxLength then decides between the
                                // text and GUID outcomes below.
                                rCFld.MaxLength = Convert.ToInt16(customFieldReader.GetColumnValue(2),
                                     CultureInfo.InvariantCulture);
                                // An edit box is the default control, and only the date case below
                                // replaces it with the calendar.
                                rCFld.ControlTypeToDisplay = (int)ReportClientControlType.Editbox;

                                // DataType first holds the raw catalog type number and is
                                // overwritten here with a ReportFieldType value. Numbers not
                                // listed fall to the default and become string fields.
                                switch (rCFld.DataType)
                                {
                                    // For Boolean Field
                                    case 50:
                                        rCFld.DataType = (int)ReportFieldType.BooleanField;
                                        break;

                                    // For Date Field
                                    case 58:
                                    case 61:
                                    case 111:
                                        rCFld.DataType = (int)ReportFieldType.DateField;
                                        rCFld.ControlTypeToDisplay = (int)ReportClientControlType.DateTimeEditCalendar;
                                        break;

                                    // for Integer Field
                                    case 9:
                                    case 59:
                                    case 60:
                                    case 62:
                                    case 109:
                                    case 110:
                                    case 122:
                                        rCFld.DataType = (int)ReportFieldType.IntegerField;
                                        break;

                                    // for Double Fields
                                    case 63:
                                    case 108:
                                        rCFld.DataType = (int)ReportFieldType.DoubleField;
                                        break;

                                    // For Currency Fields
                                    case 38:
                                    case 48:
                                    case 52:
                                    case 56:
                                        rCFld.DataType = (int)ReportFieldType.CurrencyField;
                                        break;

                                    // for Binary Fields
                                    // Size is max for nvarchar so its NTEXT
                                    case 39:
                                    case 47:
                                        // Within these two type numbers, a MaxLength of exactly
                                        // 8016 selects NText and any other length selects a string
                                        // field.
                                        if (rCFld.MaxLength == 8016)
                                        {
                                            rCFld.DataType = (int)ReportFieldType.NTextField;
                                        }
                                        else
                                        {
                                            rCFld.DataType = (int)ReportFieldType.StringField;
                                        }

                                        break;

                                    // for File Definition Fields
                                    case 55:
                                    case 106:
                                        rCFld.DataType = (int)ReportFieldType.FileDefinitionField;
                                        break;

                                    // For GUID fields
                                    case 37:
                                    case 45:
                                        // The test against 37 works only because DataType still
                                        // holds the raw catalog number at this point. Type 37 with
                                        // length 16 becomes an SPPEntity field, and every other
                                        // combination here becomes a GUID field. Example: type 45
                                        // with length 16 is a GUID field.
                                        if ((rCFld.DataType == 37) && (rCFld.MaxLength == 16))
                                        {
                                            rCFld.DataType = (int)ReportFieldType.SPPEntityField;
                                        }
                                        else
                                        {
                                            rCFld.DataType = (int)ReportFieldType.GuidField;
                                        }

                                        break;
                                    // For Entity Field
                                    case 35:
                                        rCFld.DataType = (int)ReportFieldType.XMLField;
                                        break;

                                    // For any other fields
                                    case 0:
                                        rCFld.DataType = (int)ReportFieldType.OtherField;
                                        break;

                                    // For Variant fields
                                    case 34:
                                        rCFld.DataType = (int)ReportFieldType.VariantField;
                                        break;

                                    // For any other fields
                                    default:
                                        rCFld.DataType = (int)ReportFieldType.StringField;
                                        break;
                                }

                                // Fields from every table accumulate in one collection, which is
                                // returned whole.
                                custumFields.Add(rCFld);
                            }
                        }
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }

            return custumFields;
        }

        /// <summary>
        /// Sets how the client edits a resource field. CATEGORY_NAME and NAME become drop-downs
        /// filled with their value lists and return at once, skipping the data-type switch. For
        /// other fields the control follows DataType: a date gets the calendar and every other
        /// listed type an edit box. A DataType outside the listed values leaves
        /// ControlTypeToDisplay unchanged.
        /// </summary>
        private void UpdateReportClientDataForResources(ref ReportField fld)
        {
            switch (fld.Name)
            {
                case "CATEGORY_NAME":
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.DropDownEditBox;
                    PopulateFieldWithPICategories(ref fld);

                    return;

                case "NAME":
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.DropDownEditBox;
                    PopulateFieldWithPIOwners(ref fld);

                    return;
            }

            switch (fld.DataType)
            {
                case (int)ReportFieldType.BooleanField:
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.Editbox;
                    break;

                case (int)ReportFieldType.DateField:
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.DateTimeEditCalendar;
                    break;

                case (int)ReportFieldType.IntegerField:
                case (int)ReportFieldType.DoubleField:
                case (int)ReportFieldType.CurrencyField:
                case (int)ReportFieldType.StringField:
                case (int)ReportFieldType.XMLField:
                case (int)ReportFieldType.NTextField:
                case (int)ReportFieldType.FileDefinitionField:
                case (int)ReportFieldType.SPPEntityField:
                case (int)ReportFieldType.GuidField:
                case (int)ReportFieldType.OtherField:
                case (int)ReportFieldType.VariantField:
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.Editbox;
                    break;
            }
        }

        /// <summary>
        /// Milestone fields have no name-specific cases, so the control depends only on DataType:
        /// dates get the calendar and the other listed types an edit box.
        /// </summary>
        private void UpdateReportClientDataForMilestones(ref ReportField fld)
        {
            switch (fld.DataType)
            {
                case (int)ReportFieldType.BooleanField:
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.Editbox;
                    break;

                case (int)ReportFieldType.DateField:
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.DateTimeEditCalendar;
                    break;

                case (int)ReportFieldType.IntegerField:
                case (int)ReportFieldType.DoubleField:
                case (int)ReportFieldType.CurrencyField:
                case (int)ReportFieldType.StringField:
                case (int)ReportFieldType.XMLField:
                case (int)ReportFieldType.NTextField:
                case (int)ReportFieldType.FileDefinitionField:
                case (int)ReportFieldType.SPPEntityField:
                case (int)ReportFieldType.GuidField:
                case (int)ReportFieldType.OtherField:
                case (int)ReportFieldType.VariantField:
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.Editbox;
                    break;
            }
        }

        /// <summary>
        /// PROCESS_NAME, ACTIVITY_STATUS, COMPLETED_WORKER_NAME and NODE_NAME become drop-downs
        /// filled by their matching populate helpers. The early return keeps the data-type switch
        /// from resetting them to an edit box.
        /// </summary>
        private void UpdateReportClientDataForActivities(ref ReportField fld)
        {
            switch (fld.Name)
            {
                case "PROCESS_NAME":
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.DropDownEditBox;
                    PopulateFieldWithPIProcesses(ref fld);

                    return;

                case "ACTIVITY_STATUS":
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.DropDownEditBox;
                    PopulateFieldWithPIActivityStatuses(ref fld);

                    return;

                case "COMPLETED_WORKER_NAME":
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.DropDownEditBox;
                    PopulateFieldWithPIOwners(ref fld);

                    return;

                case "NODE_NAME":
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.DropDownEditBox;
                    PopulateFieldWithPINodeNames(ref fld);

                    return;
            }

            switch (fld.DataType)
            {
                case (int)ReportFieldType.BooleanField:
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.Editbox;
                    break;

                case (int)ReportFieldType.DateField:
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.DateTimeEditCalendar;
                    break;

                case (int)ReportFieldType.IntegerField:
                case (int)ReportFieldType.DoubleField:
                case (int)ReportFieldType.CurrencyField:
                case (int)ReportFieldType.StringField:
                case (int)ReportFieldType.XMLField:
                case (int)ReportFieldType.NTextField:
                case (int)ReportFieldType.FileDefinitionField:
                case (int)ReportFieldType.SPPEntityField:
                case (int)ReportFieldType.GuidField:
                case (int)ReportFieldType.OtherField:
                case (int)ReportFieldType.VariantField:
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.Editbox;
                    break;
            }
        }

        /// <summary>
        /// Job fields with fixed names get a control, and all of them except STATE get a value
        /// list, before the data-type switch is reached. JOB_OWNER_NAME and CREATOR_NAME share the
        /// owner list. Name matching is exact and case-sensitive.
        /// </summary>
        private void UpdateReportClientDataForJobs(ref ReportField fld)
        {
            switch (fld.Name)
            {
                case "CATEGORY_NAME":
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.DropDownEditBox;
                    PopulateFieldWithPICategories(ref fld);

                    return;

                case "PROCESS_NAME":
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.DropDownEditBox;
                    PopulateFieldWithPIProcesses(ref fld);

                    return;

                case "PROCESS_VERSION":
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.DropDownEditBox;
                    PopulateFieldWithPIProcessVersions(ref fld);

                    return;

                case "STATE":
                    // STATE, unlike the other named cases, stays an edit box and no list is
                    // loaded.
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.Editbox;

                    // Current state is a numeric field, so no need to populate
                    return;

                case "STATUS":
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.DropDownEditBox;
                    PopulateFieldWithPIStatuses(ref fld);

                    return;

                case "PRIORITY":
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.DropDownEditBox;
                    PopulateFieldWithPIPriorities(ref fld);

                    return;

                case "JOB_OWNER_NAME":
                case "CREATOR_NAME":
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.DropDownEditBox;
                    PopulateFieldWithPIOwners(ref fld);

                    return;
            }

            switch (fld.DataType)
            {
                case (int)ReportFieldType.BooleanField:
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.Editbox;
                    break;

                case (int)ReportFieldType.DateField:
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.DateTimeEditCalendar;
                    break;

                case (int)ReportFieldType.IntegerField:
                case (int)ReportFieldType.DoubleField:
                case (int)ReportFieldType.CurrencyField:
                case (int)ReportFieldType.StringField:
                case (int)ReportFieldType.XMLField:
                case (int)ReportFieldType.NTextField:
                case (int)ReportFieldType.FileDefinitionField:
                case (int)ReportFieldType.SPPEntityField:
                case (int)ReportFieldType.GuidField:
                case (int)ReportFieldType.OtherField:
                case (int)ReportFieldType.VariantField:
                    fld.ControlTypeToDisplay = (int)ReportClientControlType.Editbox;
                    break;
            }
        }

        /// <summary>
        /// Loads activity names with their node ids from the main database into the field's display
        /// items.
        /// </summary>
        private void PopulateFieldWithPINodeNames(ref ReportField fld)
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.System);

                // DISTINCT applies to the name and node pair, so an activity name tied to several
                // nodes appears once per node. NOLOCK reads without waiting on locks and may
                // return uncommitted rows.
                string query = @"SELECT DISTINCT ACTIVITY_NAME, NODE_ID 
							FROM ACTIVITY WITH (NOLOCK)
                            ORDER BY ACTIVITY_NAME ASC";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);

                // get the values
                if (fld.arrItemsToDisplay == null)
                {
                    fld.arrItemsToDisplay = new ReportFieldEntityCollection();
                }

                // Existing items are kept and rows are appended, and a collection is created only
                // when none exists. PopulateFieldWithPIProcesses, by contrast, replaces the whole
                // list.
                using (DatabaseReader nodeReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (nodeReader.Read())
                    {
                        ReportFieldEntity rFEntity = new ReportFieldEntity();
                        // NODE_ID passes through Int16 before becoming the string ID. A value
                        // outside the Int16 range raises OverflowException, which is not wrapped
                        // the way database errors are.
                        rFEntity.ID = Convert.ToInt16(nodeReader.GetColumnValue(1),
                            CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture).Trim();
                        rFEntity.Name = Convert.ToString(nodeReader.GetColumnValue(0),
                            CultureInfo.InvariantCulture).Trim();
                        fld.arrItemsToDisplay.Add(rFEntity);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }

        /// <summary>
        /// Replaces the field's display items with every process in PI_PROCESS, ordered by name.
        /// Each item's ID is the string form of the binary process id.
        /// </summary>
        private void PopulateFieldWithPIProcesses(ref ReportField field)
        {
            ReportFieldEntityCollection itemsToDisplay = new ReportFieldEntityCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.ProcessIntelligenceDBConnectionString, DatabaseType.System);

                string query = @"SELECT PROCESS_ID, PROCESS_NAME
                            FROM PI_PROCESS WITH (NOLOCK)
                            ORDER BY PROCESS_NAME ASC";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);

                // get the values
                using (DatabaseReader processReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (processReader.Read())
                    {
                        ReportFieldEntity rFEntity = new ReportFieldEntity();
                        // The cast requires PROCESS_ID to come back as a byte array.
                        rFEntity.ID = BinaryConverter.ConvertByteToString((byte[])processReader.GetColumnValue(0));
                        rFEntity.Name = Convert.ToString(processReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        itemsToDisplay.Add(rFEntity);
                    }
                }

                // The new list is assigned only after every row is read, so a database failure
                // leaves the field's previous items in place.
                field.arrItemsToDisplay = itemsToDisplay;
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
            }
        }
    }
}
