/*
 * Reads published reports, runnable reports, report field definitions and report lock state from
 * the main SQL Server database for a partial repository class. Each method opens its own
 * DatabaseAccessor on MainDBConnectionString and runs one parameterized text query. It maps every
 * reader row by column position onto a model object and wraps any DbException in a DatabaseError
 * system exception. GetPublishedReports first validates the session through
 * resourceCommonRepository, then keeps only reports the user reaches directly or through a group
 * in REPORT_ACCESS; GetPublishedReport applies the same access rule to a single report id.
 * GetAvailableReportFields can first gather category, node, process and person lookup lists from
 * other repositories and attach them to matching field rows, and GetReportLockedBy throws when
 * another resource holds a report's lock.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Diagnostics.CodeAnalysis;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Reports;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Search;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Repository.SqlCommon.SqlGenerators;
    /// <summary>
    /// Represents a reports common repository.
    /// </summary>
    public partial class ReportCommonRepository : BaseRepository, IReportRepository
    {
        /// <summary>
        /// Gets the list of published report.
        /// </summary>
        /// <param name="sessionId">SessionID</param>
        /// <param name="reportFilter">report filter</param>
        /// <returns>Report Collection</returns>
        public ReportMerged GetPublishedReports(string sessionId, ReportFilter reportFilter)
        {
            // Argument checks run before the try block, so the DbException handler below never
            // wraps their failures.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("reportFilter", reportFilter);
            
            // The result is filled in stages, Resources first and ReportEntities after the query,
            // and is returned only when both stages finish without throwing.
            ReportMerged reportCollection = new ReportMerged();
            
            try
            {
                //Restore Identity from sessionID
                ResourceIdentity resIdentity = new ResourceIdentity();
                bool isValidUser = false;

                // The session is resolved to a user before any report is read. That user id later
                // becomes the @ResourceId value for the access check, so an unvalidated session
                // never reaches the report query.
                UserIdentity userIdentity = this.resourceCommonRepository.ValidateUserSession(sessionId);

                resIdentity.Id = userIdentity.UserId;
                isValidUser = userIdentity.ValidUser;

                // An invalid session ends the call with an InvalidPassword user exception, before
                // the resource lookup or any report query runs.
                if (!isValidUser)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidPassword, null);
                }
                // Resources of one fixed category are loaded with the same session and an empty
                // third argument, then attached to the result next to the reports.
                ResourceCollection resCollection = this.resourceCommonRepository.GetResourcesForCategory(sessionId, "DF6F07856D1D47BBB68F35901162EAD1", string.Empty);
                reportCollection.Resources = resCollection;


                // A fresh accessor is built on every call, so nothing about the connection is held
                // between calls.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // DISTINCT is needed because the comma join with REPORT_ACCESS can give one row
                // per matching access entry, for example one for the user's own grant and one for
                // a group grant. The LEFT OUTER JOIN keeps reports whose last modifier has no
                // AW_RESOURCE row. The text stops right after REPORT_ACCESS, so the clause
                // appended next has to open the WHERE clause that the fixed AND conditions extend.
                string sqlQuery = @"SELECT DISTINCT 
                            REP.ID, 
                            REP.NAME, 
                            REP.DESCRIPTION, 
                            AW_RESOURCE.RESOURCE_NAME, 
                            REP.LAST_MODIFIED_DATE_TIME,
                            CAST(REP.VERSION AS DOUBLE PRECISION) VERSION,
                            REP.PURPOSE,
                            REP.STATUS
                    FROM REPORT REP LEFT 
                    OUTER JOIN AW_RESOURCE ON REP.LAST_MODIFIED_BY_USER = AW_RESOURCE.RESOURCE_ID , REPORT_ACCESS ";


                // The filter maps the report filter's category, resource and search text onto the
                // REP.CATEGORY_ID and REP.NAME columns, so the shared generator can build the
                // matching conditions and their parameters.
                SearchTextFilter searchTextFilter = new SearchTextFilter();

                searchTextFilter.CategoryColumn = "REP.CATEGORY_ID";
                searchTextFilter.Category = reportFilter.CategoryIdentity;
                searchTextFilter.Resource = reportFilter.ResourceIdentity;
                searchTextFilter.SearchColumn = "REP.NAME";
                searchTextFilter.SearchText = reportFilter.SearchText;
                SearchTextSqlGenerator searchTextSql = new SearchTextSqlGenerator();
                DatabaseParameterCollection dbParamCollection;
                // The generated clause is appended directly. Its parameters come back through the
                // out collection and are bound only after the command text is complete.
                sqlQuery += searchTextSql.GetCategoryWhereClauseForSearchText(searchTextFilter, out dbParamCollection);


                // These fixed conditions keep only reports with status 1, join REPORT_ACCESS on
                // the report id and allow access types 0, 1 and 2. They accept an access row for
                // either the user or any group that lists the user as a member; @ResourceId
                // appears twice in the text but is bound once.
                sqlQuery += " AND REP.STATUS = 1 AND REP.ID = REPORT_ACCESS.REPORT_ID " +
                                           " AND REPORT_ACCESS.ACCESS_TYPE IN (0,1,2)" +
                                                " AND (REPORT_ACCESS.RESOURCE_ID= @ResourceId" +
                                                " OR REPORT_ACCESS.RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS" +
                                                        " WHERE MEMBER_RESOURCE_ID = @ResourceId))";
                //order by name
                sqlQuery += " ORDER BY REP.NAME";

                DatabaseCommand sqlCommand = dbAccessor.GetSqlStringCommand(sqlQuery);

                // The user id string is converted to bytes to match the binary RESOURCE_ID
                // columns. The generator's parameters are added only when it returned some, so a
                // null or empty collection is tolerated.
                dbAccessor.AddInParameter(sqlCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resIdentity.Id));
                if (dbParamCollection != null && dbParamCollection.Count > 0)
                {
                    dbAccessor.AddInParameters(sqlCommand, dbParamCollection);
                }
                
                //Add to report entity
                reportCollection.ReportEntities = new ReportEntityCollection();

                // Columns are read by position in SELECT order: 0 id, 1 name, 2 description, 3
                // modifier name, 4 modified time, 5 version, 6 purpose, 7 status. Reordering the
                // SELECT list means changing every index below.
                using (DatabaseReader reader = dbAccessor.ExecuteReader(sqlCommand))
                {
                    while (reader.Read())
                    {
                        ReportEntity report = new ReportEntity();

                        // ID is cast straight to byte[], which needs a non-null binary value, and
                        // is then turned back into its string form for the entity.
                        report.ID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        report.Name = Convert.ToString(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        if (!reader.IsDBNull(2))
                        {
                            report.Description = Convert.ToString(reader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        }

                        // A null modifier name, which the LEFT OUTER JOIN gives when the last
                        // modifier has no AW_RESOURCE row, is shown as "Unknown" rather than left
                        // unset.
                        if (!reader.IsDBNull(3))
                        {
                            report.LastModifiedBy = Convert.ToString(reader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            report.LastModifiedBy = "Unknown";
                        }
                        report.DateTimeModified = Convert.ToDateTime(reader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                        // VERSION was cast to DOUBLE PRECISION in the SQL, so this conversion
                        // receives a double rather than the column's stored type.
                        report.Version = Convert.ToDouble(reader.GetColumnValue(5),System.Globalization.CultureInfo.InvariantCulture);
                        if (!reader.IsDBNull(6))
                        {
                            report.Purpose = Convert.ToString(reader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        }
                        // Status is set only when present. Because of the STATUS = 1 condition,
                        // every row returned here carries 1.
                        if (!reader.IsDBNull(7))
                        {
                            report.Status = Convert.ToInt16(reader.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture);
                        }
                        reportCollection.ReportEntities.Add(report);
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is translated into a DatabaseError system exception, with the
                // original kept as inner exception; any other exception type leaves the method
                // unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            // When the user can reach no published reports, ReportEntities is an empty collection,
            // not null.
            return reportCollection;
        }


        /// <summary>
        /// Gets the published report.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="reportId">The report id.</param>
        /// <returns>Report which is published.</returns>
        public Report GetPublishedReport(string resourceId, string reportId)
        {
            // No session check or argument validation happens here; the caller passes the resource
            // id directly. If no row matches, this default Report is returned with none of its
            // fields set by this method.
            Report report = new Report();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The same access rule as GetPublishedReports is applied to one report id, but
                // without DISTINCT, so a report granted through several access rows comes back
                // once per row.
                string sqlQuery = @"SELECT REP.ID, 
                            REP.NAME, 
                            REP.DESCRIPTION, 
                            AW_RESOURCE.RESOURCE_NAME, 
                            REP.LAST_MODIFIED_DATE_TIME,
                            CAST(REP.VERSION AS DOUBLE PRECISION) VERSION,
                            REP.PURPOSE,
                            REP.STATUS
                    FROM REPORT REP LEFT 
                    OUTER JOIN AW_RESOURCE ON REP.LAST_MODIFIED_BY_USER = AW_RESOURCE.RESOURCE_ID , 
                    REPORT_ACCESS 
                    where
                    REP.STATUS = 1
                    AND REP.ID = @ReportId
                    AND REP.ID = REPORT_ACCESS.REPORT_ID  
                    AND REPORT_ACCESS.ACCESS_TYPE IN (0,1,2)
                    AND (REPORT_ACCESS.RESOURCE_ID= @ResourceId  
                            OR REPORT_ACCESS.RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID FROM 
                                    GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId))  ";
                
                DatabaseCommand sqlCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                
                // Both ids are converted from their string form to bytes to compare against the
                // binary ID and RESOURCE_ID columns.
                dbAccessor.AddInParameter(sqlCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                dbAccessor.AddInParameter(sqlCommand, "@ReportId", DbType.Binary, BinaryConverter.ConvertStringToByte(reportId));
                
                using (DatabaseReader reader = dbAccessor.ExecuteReader(sqlCommand))
                {
                    // Every row read overwrites the same Report object, so when several access
                    // rows match, the values of the last row read are the ones returned.
                    while (reader.Read())
                    {   
                        report.ID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        report.Name = Convert.ToString(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        if (!reader.IsDBNull(2))
                        {
                            report.Description = Convert.ToString(reader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        }

                        // A missing modifier name becomes "Unknown", the same text the list method
                        // uses.
                        if (!reader.IsDBNull(3))
                        {
                            report.LastModifiedBy = Convert.ToString(reader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            report.LastModifiedBy = "Unknown";
                        }
                        report.DateTimeModified = Convert.ToDateTime(reader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                        report.Version = Convert.ToDouble(reader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);
                        if (!reader.IsDBNull(6))
                        {
                            report.Purpose = Convert.ToString(reader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        }
                        if (!reader.IsDBNull(7))
                        {
                            report.Status = Convert.ToInt16(reader.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return report;
        }
        /// <summary>
        /// Gets list of published reports.
        /// </summary>
        /// <returns>Returns list of available reports.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1024:UsePropertiesWhereAppropriate",
            Justification = "Predefined Names or values")]
        public ReportEntityCollection GetReportsToRun()
        {
            // Reports are collected regardless of status, access or user, because the query below
            // has none of those conditions.
            ReportEntityCollection reports = new ReportEntityCollection();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Unlike the published queries, this one reads REPORT and the PI_VW_AW_RESOURCE
                // view WITH (NOLOCK), so it does not wait on writers and can see uncommitted rows.
                // Its only condition compares REP.NAME with the bound @ReportName parameter.
                string sqlQuery = @"SELECT REP.ID, REP.NAME, REP.DESCRIPTION, WORK.RESOURCE_NAME, REP.LAST_MODIFIED_DATE_TIME,
                            REP.PURPOSE,REP.STATUS
                            FROM REPORT REP WITH (NOLOCK)
                            LEFT OUTER JOIN PI_VW_AW_RESOURCE WORK WITH (NOLOCK) ON REP.LAST_MODIFIED_BY_USER = WORK.RESOURCE_ID
                     WHERE REP.NAME != @ReportName ORDER BY REP.NAME ASC";

                DatabaseCommand sqlCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(sqlCommand, "@ReportName", DbType.String, string.Empty);

                // This SELECT has no VERSION column, so purpose and status sit at positions 5 and
                // 6, one earlier than in the published queries, and Version is never set on these
                // entities.
                using (DatabaseReader reader = dbAccessor.ExecuteReader(sqlCommand))
                {
                    while (reader.Read())
                    {
                        ReportEntity reportEntity = new ReportEntity();

                        reportEntity.ID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        reportEntity.Name = Convert.ToString(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).Trim();

                        if (!reader.IsDBNull(2))
                        {
                            reportEntity.Description = Convert.ToString(reader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        }
                        // A null modifier name from the LEFT OUTER JOIN is again shown as
                        // "Unknown".
                        if (!reader.IsDBNull(3))
                        {
                            reportEntity.LastModifiedBy = Convert.ToString(reader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            reportEntity.LastModifiedBy = "Unknown";
                        }
                        reportEntity.DateTimeModified = Convert.ToDateTime(reader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);

                        if (!reader.IsDBNull(5))
                        {
                            reportEntity.Purpose = Convert.ToString(reader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        }

                        if (!reader.IsDBNull(6))
                        {
                            reportEntity.Status = Convert.ToInt16(reader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);
                        }

                        reports.Add(reportEntity);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
            // Rows are added in ascending name order; an empty collection means the query matched
            // nothing.
            return reports;
        }

        /// <summary>
        /// Gets the available report fields.
        /// </summary>
        /// <param name="resIdentity">ResourceIdentity</param>
        /// <param name="isForLiveAgility">whether for Live Agility</param>
        /// <returns>Report Field Collection</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Predefined Names or values")]
        public ReportFieldCollection GetAvailableReportFields(ResourceIdentity resIdentity, bool isForLiveAgility)
        {
            // Fields from the table are added first, in FIELD_TYPE then DISPLAY_NAME order, and
            // the custom fields are appended after them.
            ReportFieldCollection reportFieldCollection = new ReportFieldCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // These four holders only carry a control type and an item list from the lookup
                // phase into the switch below. Outside live mode they stay as new objects and are
                // never read.
                ReportField categoryField = new ReportField();
                ReportField processField = new ReportField();
                ReportField personField = new ReportField();
                ReportField nodeField = new ReportField();

                // In live mode all lookup lists are built from other repositories before the field
                // query runs, so a failure there stops the method before any field is read.
                if (isForLiveAgility)
                {
                    ICategoryRepository categoryRepository = RepositoryFactory.CreateCategoryRepository();
                    CategoryFilter categoryFilter = new CategoryFilter();
                    // Categories come from the category repository for this resource, with a true
                    // flag and an empty filter. The casts in the loops below need each returned
                    // collection to be a List of its summary type, or they throw
                    // InvalidCastException.
                    CategorySummaryCollection categoriesInDep = categoryRepository.RetrieveCategoriesForUser(resIdentity, true, categoryFilter);

                    ReportFieldEntityCollection categoryArr = new ReportFieldEntityCollection();
                    ReportFieldEntityCollection nodesArr = new ReportFieldEntityCollection();
                    foreach (CategorySummary cat in (List<CategorySummary>) categoriesInDep)
                    {
                        // One fixed category id is skipped, compared case-insensitively, so
                        // neither it nor its nodes enter the lists. Every other category adds an
                        // id/name entry and passes the shared nodesArr by ref to
                        // GetPINodeNamesInCategory with its own id.
                        if (!cat.Identity.Id.Equals("549A927522564C22B8EBD178FA6805C3", StringComparison.OrdinalIgnoreCase))
                        {
                            //Categories
                            ReportFieldEntity newFieldEntity = new ReportFieldEntity();
                            newFieldEntity.ID = cat.Identity.Id;
                            newFieldEntity.Name = cat.Identity.Name;
                            categoryArr.Add(newFieldEntity);
                            GetPINodeNamesInCategory(cat.Identity.Id, ref nodesArr);
                        }
                    }
                    // Category and node fields both get control type 1 and the lists collected in
                    // the loop above.
                    categoryField.ControlTypeToDisplay = 1;
                    categoryField.arrItemsToDisplay = categoryArr;

                    //node fields
                    nodeField.ControlTypeToDisplay = 1;
                    nodeField.arrItemsToDisplay = nodesArr;

                    //Process Name
                    ReportFieldEntityCollection processArr = new ReportFieldEntityCollection();
                    // Only processes the resource can read are offered, because the filter's
                    // access type is set to Read before GetProcesses is called.
                    ProcessFilter procFilter = new ProcessFilter();
                    IProcessRepository procRepository = DalsaTix.Core.Model.Factories.RepositoryFactory.CreateProcessRepository();
                    procFilter.AccessType = AccessType.Read;
                    ProcessSummaryCollection procCollection = procRepository.GetProcesses(resIdentity, procFilter);
                    foreach (ProcessSummary process in (List<ProcessSummary>) procCollection)
                    {
                        ReportFieldEntity newFieldEntity = new ReportFieldEntity();
                        newFieldEntity.ID = process.Identity.Id;
                        newFieldEntity.Name = process.Identity.Name;
                        processArr.Add(newFieldEntity);
                    }

                    processField.ControlTypeToDisplay = 1;
                    processField.arrItemsToDisplay = processArr;

                    ReportFieldEntityCollection peopleArr = new ReportFieldEntityCollection();
                    // People are user-type resources of a fixed category, fetched with default
                    // icon settings. Each one becomes an id/name entry in peopleArr.
                    ResourceFilter resFilter = new ResourceFilter();
                    ResourceIconSettings resIconSettings = new ResourceIconSettings();
                    resFilter.ResourceIdentity.ResourceType = ResourceType.User;
                    CategoryIdentity categoryIdentity = new CategoryIdentity();
                    categoryIdentity.Id = "DF6F07856D1D47BBB68F35901162EAD1";
                    resFilter.CategoryIdentity = categoryIdentity;
                    IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                    ResourceSummaryCollection resCollection = resourceRepository.GetResources(resFilter, resIconSettings);

                    foreach (ResourceSummary resSummary in (List<ResourceSummary>) resCollection)
                    {
                        ReportFieldEntity newFieldEntity = new ReportFieldEntity();
                        newFieldEntity.ID = resSummary.Identity.Id;
                        newFieldEntity.Name = resSummary.Identity.Name;
                        peopleArr.Add(newFieldEntity);
                    }

                    personField.ControlTypeToDisplay = 1;
                    personField.arrItemsToDisplay = peopleArr;
                }

                // Every REPORT_FIELD row is read, with no filter. COLUMN_NAME becomes the field's
                // Name, which drives both the text length lookup and the live-mode switch below.
                string sqlQuery = @"SELECT ID,
                                DISPLAY_NAME, 
                                FIELD_TYPE,
                                DATA_TYPE,
                                LOOKUP_SQL,
                                TABLE_NAME,
                                COLUMN_NAME
                                FROM REPORT_FIELD
                            ORDER BY FIELD_TYPE, DISPLAY_NAME ASC";

                DatabaseCommand sqlCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(sqlCommand, "@ReportName", DbType.String, string.Empty);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(sqlCommand))
                {
                    while (reader.Read())
                    {
                        ReportField reportField = new ReportField();
                        // ID, display name, field type and data type are read without null checks.
                        // Lookup SQL, table name and column name are optional and stay unset when
                        // null.
                        reportField.ID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        reportField.DisplayName = Convert.ToString(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        reportField.FieldType = Convert.ToInt16(reader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                        reportField.DataType = Convert.ToInt16(reader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);

                        if (!reader.IsDBNull(4))
                        {
                            reportField.Lookup = Convert.ToString(reader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        }
                        if (!reader.IsDBNull(5))
                        {
                            reportField.TableName = Convert.ToString(reader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        }
                        if (!reader.IsDBNull(6))
                        {
                            reportField.Name = Convert.ToString(reader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        }
                        // Only text fields get a MaxLength, which is looked up by column name
                        // through GetReportFieldLength.
                        if (reportField.DataType == (int) CustomAttributeDataType.Text)
                        {
                            reportField.MaxLength = this.GetReportFieldLength(reportField.Name);
                        }
                        // In live mode the named category, process, person and node columns take
                        // the prebuilt lists and skip the type-specific update; any other column
                        // falls to the same field-type dispatch used outside live mode. For
                        // example, a JOB_OWNER_NAME row gets the people list even when its field
                        // type is JobFields.
                        if (isForLiveAgility)
                        {
                            switch (reportField.Name)
                            {
                                case "CATEGORY_NAME":
                                    reportField.ControlTypeToDisplay = categoryField.ControlTypeToDisplay;
                                    reportField.arrItemsToDisplay = categoryField.arrItemsToDisplay;
                                    break;
                                case "PROCESS_NAME":
                                    reportField.ControlTypeToDisplay = processField.ControlTypeToDisplay;
                                    reportField.arrItemsToDisplay = processField.arrItemsToDisplay;
                                    break;
                                case "JOB_OWNER_NAME":
                                case "CREATOR_NAME":
                                case "COMPLETED_WORKER_NAME":
                                case "NAME":
                                    reportField.ControlTypeToDisplay = personField.ControlTypeToDisplay;
                                    reportField.arrItemsToDisplay = personField.arrItemsToDisplay;
                                    break;
                                case "NODE_NAME":
                                    reportField.ControlTypeToDisplay = nodeField.ControlTypeToDisplay;
                                    reportField.arrItemsToDisplay = nodeField.arrItemsToDisplay;
                                    break;
                                default:
                                    // The field type picks one update method, and each takes the
                                    // field by ref. A type matching none of the four leaves the
                                    // field exactly as read.
                                    if (reportField.FieldType == (int) ReportFieldTypes.JobFields)
                                    {
                                        //Control type, field type
                                        this.UpdateReportClientDataForJobs(ref reportField);
                                    }
                                    else if (reportField.FieldType == (int) ReportFieldTypes.ActivityFields)
                                    {
                                        this.UpdateReportClientDataForActivities(ref reportField);
                                    }
                                    else if (reportField.FieldType == (int) ReportFieldTypes.ResourceFields)
                                    {
                                        this.UpdateReportClientDataForResources(ref reportField);
                                    }
                                    else if (reportField.FieldType == (int) ReportFieldTypes.MilestoneFields)
                                    {
                                        this.UpdateReportClientDataForMilestones(ref reportField);
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // Outside live mode no lookup lists exist, so every field goes
                            // straight to the field-type dispatch.
                            if (reportField.FieldType == (int) ReportFieldTypes.JobFields)
                            {
                                //Control type, field type
                                this.UpdateReportClientDataForJobs(ref reportField);
                            }
                            else if (reportField.FieldType == (int) ReportFieldTypes.ActivityFields)
                            {
                                this.UpdateReportClientDataForActivities(ref reportField);
                            }
                            else if (reportField.FieldType == (int) ReportFieldTypes.ResourceFields)
                            {
                                this.UpdateReportClientDataForResources(ref reportField);
                            }
                            else if (reportField.FieldType == (int) ReportFieldTypes.MilestoneFields)
                            {
                                this.UpdateReportClientDataForMilestones(ref reportField);
                            }
                        }

                        reportFieldCollection.Add(reportField);
                    }
                }

                // Custom fields are fetched only after the reader is disposed, and they are
                // appended after all table fields.
                ReportFieldCollection customFields = this.GetAvailableCustomeReportFields();

                reportFieldCollection.AddRange(customFields);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
            return reportFieldCollection;
        }

        /// <summary>
        /// to check whether report is already locked by some other user
        /// </summary>
        /// <param name="reportId">string</param>
        /// <param name="resourceId">string sessionId of current user</param>
        /// <returns> bool </returns>
        public bool GetReportLockedBy(string reportId, string resourceId)
        {
            // The flag starts false and is returned only on the path where no other resource holds
            // the lock; the locked path leaves by exception.
            bool isLocked = false;
            try
            {
                // lockedBy keeps this value when the report row is missing or LOCKED_BY is null,
                // and the IsNullOrEmpty check below treats that case as unlocked.
                string lockedBy = string.Empty;
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                string sqlQuery = @"SELECT LOCKED_BY FROM REPORT 
                                   WHERE ID = @Id";

                DatabaseCommand sqlCommand = dbAccessor.GetSqlStringCommand(sqlQuery);

                //Passing parameters
                dbAccessor.AddInParameter(sqlCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(reportId));

                using (DatabaseReader reader = dbAccessor.ExecuteReader(sqlCommand))
                {
                    // Only the first row is read, since the query selects one report by ID.
                    if (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            lockedBy = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        }
                    }
                }
                // The lock counts only when someone else holds it, for example a lock held by the
                // caller's own id returns false. The != comparison is ordinal and case-sensitive,
                // so resourceId must be in the exact text form that ConvertByteToString produces.
                if (!string.IsNullOrEmpty(lockedBy) && lockedBy != resourceId)
                {
                    // The holder's name is looked up so the ReportLocked user exception can name
                    // who holds the lock. The name is passed both as a message argument and in the
                    // inner UserException's CustomData.
                    IResourceRepository resourceRepo = RepositoryFactory.CreateResourceRepository();
                    ResourceIdentity resourceIdentity = new ResourceIdentity();
                    resourceIdentity.Id = lockedBy;
                    string resourceName = resourceRepo.GetResourceName(resourceIdentity);
                    isLocked = true;
                    UserException userException = new UserException();
                    userException.CustomData = new object[] { resourceName };
                    throw ExceptionHandler.CreateUserException(ErrorCode.ReportLocked, userException, resourceName);
                }
            }
            catch (DbException ex)
            {
                // Database failures raised in this method become DatabaseError system exceptions,
                // with the original kept as inner exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
            return isLocked;
        }
    }
}
