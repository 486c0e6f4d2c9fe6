/*
 * Reads report records from SQL Server for the report repository, and starts the extraction stored
 * procedure. Each public method creates its own DatabaseAccessor on either the main or the
 * process-intelligence connection string. It then runs one SQL text or stored procedure and maps
 * reader columns by ordinal into report model objects. Report and resource ids move through the
 * code as strings and are converted to binary for every parameter and back for every ID column. A
 * DbException from any query is wrapped as a system exception with RepositoryOperationFailure,
 * while other exceptions pass through unchanged. GetReport and GetReportsForDesign call
 * GetReportAcls and GetReportAccessType only after their own reader has been disposed.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Xml;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Common;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Reports;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Search;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Users;
    using DalsaTix.Repository.SqlCommon.SqlGenerators;

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "All related methods should be here.")]
    public partial class ReportCommonRepository : BaseRepository, IReportRepository
    {
        /// <summary>
        /// Runs the extraction process.
        /// </summary>
        /// <param name="lastRunDate">The last run date.</param>
        /// <param name="currentRunDate">The current run date.</param>
        /// <exception cref="DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        public void RunExtractionProcess(DateTime lastRunDate, DateTime currentRunDate)
        {
            // Only DbException is caught, so failures raised by the accessor that are not database
            // exceptions reach the caller unwrapped.
            try
            {
                // Runs against the process-intelligence database, not the main database used by
                // every other method here.
                var databaseAccessor = new DatabaseAccessor(this.ProcessIntelligenceDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = databaseAccessor.GetStoredProcCommand("AWSP_EXTRACT_TO_PI");

                ////Input Parameters
                databaseAccessor.AddInParameter(dbCommand, "@LAST_RUN_DATE", DbType.DateTime, lastRunDate);
                // Both dates go to the procedure as given. Nothing here checks that lastRunDate
                // precedes currentRunDate.
                databaseAccessor.AddInParameter(dbCommand, "@CURRENT_DATE", DbType.DateTime, currentRunDate);
                // The procedure receives an explicit false here rather than relying on any default
                // it may declare.
                databaseAccessor.AddInParameter(dbCommand, "@USE_OUTER_TRANSACTION", DbType.Boolean, false);

                // In ADO.NET a CommandTimeout of 0 means wait indefinitely, so a long extraction
                // is not cut off by the default command timeout.
                dbCommand.Command.CommandTimeout = 0;

                // No result set or return value is read; success is signalled only by the absence
                // of an exception.
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryOperationFailure, ex);
            }
        }

        /// <summary>
        /// Gets the report identified by <paramref name="reportId"/>
        /// </summary>
        /// <param name="reportId">The report id</param>
        /// <param name="version">The version</param>
        /// <returns>Return the populated Report</returns>
        public Report GetReport(string reportId, double version)
        {
            // Stays null only if an exception escapes; a missing row throws instead of returning
            // null.
            Report report = null;

            // The RecordNotFound exception raised inside this block is not a DbException, so it
            // passes through the catch below unchanged.
            try
            {
                // Report rows and their ACLs live in the main database.
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                string queryString = string.Empty;
                // A positive version selects that exact row. Zero or a negative value selects the
                // highest VERSION stored for the id. For example, with versions 1 and 2 stored and
                // version 0 passed, the row for version 2 is read.
                if (version > 0)
                {
                    // The column order here fixes the ordinals used by the reader below (ID is 0,
                    // REPORT_STRUCTURE is 2, CATEGORY_ID is 16). Adding or reordering columns
                    // means renumbering every GetColumnValue and IsDBNull call.
                    queryString = @"SELECT ID,
                                NAME, 
								REPORT_STRUCTURE, 
								LAST_MODIFIED_DATE_TIME, 
								LAST_MODIFIED_BY_USER, 
								DESCRIPTION,
 								GENERATED_SQL, 
								CREATION_DATE_TIME, 
								CREATED_BY_USER ,PURPOSE,
                                STATUS,LOCKED_BY,REPORT_TYPE,
                                GROUPING_LEVEL,REPORT_TEMPLATE,TEMPLATE_COLOUR,CATEGORY_ID
							FROM REPORT WITH (NOLOCK)
							WHERE ID = @ReportId AND VERSION = @Version";
                }
                else
                {
                    // Same column list as the exact-version query, so the same ordinals apply. The
                    // correlated MAX subquery is what picks the latest version.
                    queryString = @"SELECT ID,
                                NAME, 
								REPORT_STRUCTURE, 
								LAST_MODIFIED_DATE_TIME, 
								LAST_MODIFIED_BY_USER, 
								DESCRIPTION,
 								GENERATED_SQL, 
								CREATION_DATE_TIME, 
								CREATED_BY_USER ,PURPOSE,
                                STATUS,LOCKED_BY,REPORT_TYPE,
                                GROUPING_LEVEL,REPORT_TEMPLATE,TEMPLATE_COLOUR,CATEGORY_ID
							FROM REPORT 
							WHERE ID = @ReportId AND VERSION = (SELECT MAX(VERSION) FROM REPORT WHERE ID = @ReportId)";
                }

                var dbCommand = databaseAccessor.GetSqlStringCommand(queryString);
                // The parameter set must match the query chosen above, because only the
                // exact-version text references @Version.
                if (version > 0)
                {
                    // The string id is turned into bytes because the ID column is compared as
                    // binary.
                    databaseAccessor.AddInParameter(dbCommand, "@ReportId", DbType.Binary, BinaryConverter.ConvertStringToByte(reportId));
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, version);
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@ReportId", DbType.Binary, BinaryConverter.ConvertStringToByte(reportId));
                }               

                // Records that the reader path completed, so the follow-up lookups run only once
                // the reader has been disposed.
                bool reportFound = false;
                using (var reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is used. If several rows match, the rest are ignored.
                    if (reader.Read())
                    {
                        #region Deserialize Structure from XML
                        // REPORT_STRUCTURE holds the whole Report serialized as XML; that object
                        // is the starting point, and column values are then copied over it.
                        string xml = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        using (StringReader xmlStringReader = new StringReader(xml))
                        {
                            // XmlTextReader is wrapped around the string so whitespace handling
                            // and entity resolution can be set before deserializing.
                            XmlTextReader textReader = new XmlTextReader(xmlStringReader);
                            // Keeps every whitespace node, so whitespace inside the stored XML is
                            // passed through to the serializer unchanged.
                            textReader.WhitespaceHandling = WhitespaceHandling.All;
                            // A null XmlResolver stops the reader from resolving external DTDs or
                            // entities referenced by the stored XML.
                            textReader.XmlResolver = null;
                            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(Report));

                            // If the XML does not match the Report contract, XmlSerializer throws
                            // InvalidOperationException. That exception is not a DbException and
                            // so reaches the caller unwrapped.
                            report = (Report)serializer.Deserialize(textReader);
                        }

                        // Columns overwrite whatever the XML carried for the same properties, so
                        // the table is authoritative for id, name, audit fields and flags.
                        report.ID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        report.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        report.DateTimeModified = Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        report.LastModifiedBy = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                        // Description, GeneratedSQL and Purpose are nullable. When null, the value
                        // from the deserialized XML is kept; otherwise it is trimmed.
                        if (!reader.IsDBNull(5))
                        {
                            report.Description = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!reader.IsDBNull(6))
                        {
                            report.GeneratedSQL = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!reader.IsDBNull(9))
                        {
                            report.Purpose = Convert.ToString(reader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
                        }

                        report.Version = version;

                        // Creation date and creator are read without a null check, so these
                        // columns are expected to be populated.
                        report.DateTimeCreated = Convert.ToDateTime(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        report.CreatedBy = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8));

                        // Status, type, grouping, template and colour are each read as Int16 only
                        // when present. Otherwise the deserialized value stays.
                        if (!reader.IsDBNull(10))
                        {
                            report.Status = Convert.ToInt16(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        }

                        // LockedBy comes from the deserialized object; only its Id is set here,
                        // and its Name is resolved after the reader closes.
                        if (!reader.IsDBNull(11))
                        {
                            report.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(11));
                        }

                        if (!reader.IsDBNull(12))
                        {
                            report.ReportFlavour = Convert.ToInt16(reader.GetColumnValue(12), CultureInfo.InvariantCulture);
                        }

                        if (!reader.IsDBNull(13))
                        {
                            report.GroupingLevel = Convert.ToInt16(reader.GetColumnValue(13), CultureInfo.InvariantCulture);
                        }

                        if (!reader.IsDBNull(14))
                        {
                            report.ReportTemplate = Convert.ToInt16(reader.GetColumnValue(14), CultureInfo.InvariantCulture);
                        }

                        if (!reader.IsDBNull(15))
                        {
                            report.ReportColour = Convert.ToInt16(reader.GetColumnValue(15), CultureInfo.InvariantCulture);
                        }

                        // A fresh CategoryIdentity is created only when CATEGORY_ID is present,
                        // replacing any category carried in the XML.
                        if (!reader.IsDBNull(16))
                        {
                            report.CategoryIdentity = new CategoryIdentity();
                            report.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(16));
                        }

                        reportFound = true;
                        #endregion
                    }
                    else
                    {
                        // An absent row becomes a system exception with RecordNotFound, unlike
                        // GetReportIdentity, which raises a user exception with ReportNotFound.
                        throw ExceptionHandler.CreateSystemException(ErrorCode.RecordNotFound, new UserException());
                    }
                }

                // The reader is closed by now, so the ACL query and the resource-name lookup open
                // their own commands.
                if (reportFound)
                {
                    // ACLs are loaded by the reportId passed in and replace any ACL list carried
                    // in the XML.
                    ReportACLsCollection reportACLs = this.GetReportAcls(reportId);
                    report.ReportACL = reportACLs;

                    ////Set the Resource Name for LockedBy
                    if (report.LockedBy != null && !string.IsNullOrEmpty(report.LockedBy.Id))
                    {
                        IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                        report.LockedBy.Name = resourceRepository.GetResourceName(report.LockedBy);
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryOperationFailure, ex);
            }

            return report;
        }

        /// <summary>
        /// Gets the report identity
        /// </summary>
        /// <param name="reportIdentity">The report identity</param>
        /// <returns>Returns populated Report Identity</returns>
        public ReportIdentity GetReportIdentity(ReportIdentity reportIdentity)
        {
            // Both the identity and its Name must be supplied, because the lookup is by name
            // rather than by id.
            ArgumentValidator.ValidateForNotNull("reportIdentity", reportIdentity);

            ArgumentValidator.ValidateStringForNotNullOrEmpty("ReportName", reportIdentity.Name);

            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                string queryString = string.Empty;
                // Same rule as GetReport: a positive version matches exactly, and anything else
                // takes the highest version for that name.
                bool isVersionSpecified = reportIdentity.Version > 0;

                if (isVersionSpecified)
                {
                    queryString = "SELECT ID, NAME,VERSION FROM REPORT WHERE NAME = @ReportName AND VERSION = @Version";
                }
                else
                {
                    queryString = "SELECT ID, NAME,VERSION FROM REPORT WHERE NAME = @ReportName AND VERSION = (SELECT MAX(VERSION) FROM REPORT WHERE NAME = @ReportName)";
                }

                var dbCommand = databaseAccessor.GetSqlStringCommand(queryString);

                // The name is passed as a string parameter, so the comparison with NAME is left to
                // the database collation.
                databaseAccessor.AddInParameter(dbCommand, "@ReportName", DbType.String, reportIdentity.Name);

                if (isVersionSpecified)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, reportIdentity.Version);
                }

                using (var reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first matching row is read. Id and Version are written back into
                    // the instance that was passed in, and that same instance is returned.
                    if (reader.Read())
                    {
                        reportIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // When the latest version was requested, this replaces the caller's 0 with
                        // the stored maximum, for example 0 becomes 3 if version 3 is the highest.
                        reportIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // A missing name is reported as a user-facing ReportNotFound error rather
                        // than a system error.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ReportNotFound, null);
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryOperationFailure, ex);
            }

            return reportIdentity;
        }

       /// <summary>
        /// Gets the Report acl
        /// </summary>
        /// <param name="reportId">Report Id</param>
        /// <returns>Report ACLs Collection</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public ReportACLsCollection GetReportAcls(string reportId)
        {
            string queryString = string.Empty;
            // Created before the query, so a report with no access rows returns an empty
            // collection rather than null.
            ReportACLsCollection reportACLs = new ReportACLsCollection();
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The LEFT OUTER JOIN keeps ACL rows whose resource has no AW_RESOURCE match.
                // Their name column is then null and is handled below.
                queryString = @"SELECT REPORT_ID,
                                REPORT_ACCESS.Resource_ID, 
								ACCESS_TYPE, 
								Resource_Name AS RESOURCE_NAME
							FROM REPORT_ACCESS WITH (NOLOCK)
                            LEFT OUTER JOIN AW_RESOURCE WITH (NOLOCK)
							ON REPORT_ACCESS.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID
                            WHERE REPORT_ID = @ParamReportId";

                var dbCommand = databaseAccessor.GetSqlStringCommand(queryString);

                databaseAccessor.AddInParameter(dbCommand, "@ParamReportId", DbType.Binary, BinaryConverter.ConvertStringToByte(reportId));

                using (var reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // One ReportACLs entry is added per REPORT_ACCESS row, in whatever order the
                    // database returns them.
                    while (reader.Read())
                    {
                        var reportACL = new ReportACLs();
                        reportACL.ResourceID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));

                        // ACCESS_TYPE is read as Int16 and widened to int, so it must be non-null
                        // and fit in 16 bits.
                        reportACL.AccessType = (int)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        if (!reader.IsDBNull(3))
                        {
                            reportACL.ResourceName = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // The placeholder name is used when the joined resource row does not
                            // exist.
                            reportACL.ResourceName = "Unknown";
                        }

                        reportACLs.Add(reportACL);
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryOperationFailure, ex);
            }

            return reportACLs;
        }

         /// <summary>
        /// Method to Get Reports.This method is called before Design is loaded.
        /// </summary>
        /// <param name="sessionId">IN, Session Id.</param>
        /// <param name="reportFilter">IN, ReportFilter Object</param>
        /// <returns>
        /// Report Collection
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is MS generated code")]
        public ReportMerged GetReportsForDesign(string sessionId, ReportFilter reportFilter)
        {
            // A null filter is rejected, but a null or empty sessionId reaches the admin check and
            // session validation unchecked here.
            ArgumentValidator.ValidateForNotNull("reportFilter", reportFilter);

            ReportEntityCollection reportCollection = new ReportEntityCollection();
            ReportMerged reports = new ReportMerged();
            try
            {
                // Administrators skip the per-report access lookup and are given AccessType 0 for
                // every row.
                bool isSessionIDAdmin = false;
                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                isSessionIDAdmin = resourceRepository.IsResourceInAdministratorGroup(sessionId);

                // Called with a null second argument before any reading, so whatever it changes in
                // the database happens before the query below runs.
                this.DeleteReport(sessionId, null);

                ////Get the Resources for Everyone Category
                ResourceCollection resources = resourceRepository.GetResourcesForCategory(sessionId, "DF6F07856D1D47BBB68F35901162EAD1", string.Empty);
                // The category resources are attached to the result alongside the report list.
                reports.Resources = resources;

                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // REPORT_ACCESS is listed after a comma with no join condition. The condition
                // REP.ID = REPORT_ACCESS.REPORT_ID is appended further down, and the columns
                // selected here fix the reader ordinals 0 to 9.
                string queryString = @"SELECT REP.ID, REP.NAME, REP.DESCRIPTION, WORK.RESOURCE_NAME, REP.LAST_MODIFIED_DATE_TIME,
                        CAST(REP.VERSION AS DOUBLE PRECISION) VERSION,REP.PURPOSE,REP.STATUS,REP.REPORT_STRUCTURE,REP.REPORT_TYPE
							FROM REPORT REP WITH (NOLOCK)
                            LEFT OUTER JOIN AW_RESOURCE WORK WITH (NOLOCK) ON REP.LAST_MODIFIED_BY_USER = WORK.RESOURCE_ID, REPORT_ACCESS ";

                ////Search Filter
                SearchTextFilter searchFilter = new SearchTextFilter();
                // The generator receives column names rather than values, so the category and name
                // filters apply to these aliased columns of the REPORT table.
                searchFilter.CategoryColumn = "REP.CATEGORY_ID";
                searchFilter.Category = reportFilter.CategoryIdentity;

                searchFilter.Resource = reportFilter.ResourceIdentity; ////Session resource

                searchFilter.SearchColumn = "REP.NAME";
                searchFilter.SearchText = reportFilter.SearchText;

                SearchTextSqlGenerator searchTextSqlGenerator = new SearchTextSqlGenerator();
                DatabaseParameterCollection dbParameterCollection;
                // The generated clause is placed straight after the FROM list, and every later
                // addition starts with AND, so the generated text has to open the WHERE clause.
                // Its parameters come back through dbParameterCollection.
                queryString = queryString + searchTextSqlGenerator.GetCategoryWhereClauseForSearchText(searchFilter, out dbParameterCollection);

                // @ReportName is bound to an empty string below, so this excludes reports whose
                // name is empty. The correlated MAX keeps only the latest version of each report.
                queryString += " AND REP.NAME != @ReportName AND VERSION = (SELECT MAX(VERSION) FROM REPORT R WITH (NOLOCK) WHERE REP.ID = R.ID)";

                // Access is granted either directly to the session resource or through any group
                // it belongs to, and only access types 0 and 1 are listed.
                queryString += " AND REP.ID = REPORT_ACCESS.REPORT_ID  AND REPORT_ACCESS.ACCESS_TYPE IN (0,1) AND (REPORT_ACCESS.RESOURCE_ID= @ResourceId OR REPORT_ACCESS.RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId))";

                queryString += " ORDER BY REP.NAME ASC";

                var dbCommand = databaseAccessor.GetSqlStringCommand(queryString);
                // Bound to an empty string so the name filter above drops unnamed reports.
                databaseAccessor.AddInParameter(dbCommand, "@ReportName", DbType.String, string.Empty);

                // sessionId is passed by ref, so whatever value the validator leaves in it is the
                // one later used for the per-report access lookups. The validated resource id
                // becomes @ResourceId.
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(SessionValidator.Validate(ref sessionId, false, AclType.Both, PermissionType.ModifyAny).Id));

                /////Add the search Text filter parameters
                if (dbParameterCollection != null && dbParameterCollection.Count > 0)
                {
                    databaseAccessor.AddInParameters(dbCommand, dbParameterCollection);
                }

                using (var reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        ReportEntity reportEntity = new ReportEntity();
                        reportEntity.ID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        reportEntity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        if (!reader.IsDBNull(2))
                        {
                            reportEntity.Description = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        }

                        // LAST_MODIFIED_BY_USER is joined to AW_RESOURCE, so a modifier with no
                        // resource row shows as "Unknown".
                        if (!reader.IsDBNull(3))
                        {
                            reportEntity.LastModifiedBy = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            reportEntity.LastModifiedBy = "Unknown";
                        }

                        reportEntity.DateTimeModified = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // VERSION is already cast to DOUBLE PRECISION in the query, so this
                        // conversion does not depend on the column's stored type.
                        reportEntity.Version = Convert.ToDouble(reader.GetColumnValue(5), CultureInfo.InvariantCulture);

                        if (!reader.IsDBNull(6))
                        {
                            reportEntity.Purpose = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!reader.IsDBNull(7))
                        {
                            reportEntity.Status = Convert.ToInt16(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        }
                        // The full structure XML is parsed only to copy the process and
                        // linked-report fields. When parsing fails those fields stay unset, but
                        // the row is still added.
                        try
                        {
                            Report taskReport = (Report)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture), typeof(Report));
                            reportEntity.ProcessID = taskReport.ProcessID;
                            reportEntity.ProcessName = taskReport.ProcessName;
                            reportEntity.LinkedReportID = taskReport.LinkedReportID;
                            reportEntity.LinkedReportName = taskReport.LinkedReportName;
                        }
                        catch (Exception)
                        {
                            ////if wrong XML is there it should not break the application
                        }

                        // Administrators get 0 here. Other users keep the default until the loop
                        // after the reader closes.
                        if (isSessionIDAdmin)
                        {
                            reportEntity.AccessType = 0;
                        }

                        if (!reader.IsDBNull(9))
                        {
                            reportEntity.ReportFlavour = Convert.ToInt16(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        }

                        reportCollection.Add(reportEntity);
                    }
                }

                // Each report triggers a separate GetReportAccessType call, which validates the
                // session again and runs its own query, so the cost grows with the number of
                // reports listed.
                if (!isSessionIDAdmin)
                {
                    /////Set the Access Type
                    foreach (ReportEntity item in reportCollection)
                    {
                        item.AccessType = this.GetReportAccessType(sessionId, item.ID);
                    }
                }

                reports.ReportEntities = reportCollection;
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryOperationFailure, ex);
            }

            return reports;
        }

        /// <summary>
        /// To return only latest version of the report
        /// </summary>
        /// <param name="reportId">Report Id</param>
        /// <returns>Report Latest Version</returns>
        public double GetReportLatestVersion(string reportId)
        {
            // Returned unchanged only if an exception escapes, because the query itself always
            // yields a value.
            double version = 0;

            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                string queryString = string.Empty;
                
                // ISNULL turns the MAX of no rows into 0, so an unknown id returns 0 rather than
                // DBNull and the conversion below does not fail.
                queryString = @"SELECT ISNULL(MAX(Version),0)
						FROM REPORT WITH (NOLOCK)
						WHERE ID = @ReportId";

                var dbCommand = databaseAccessor.GetSqlStringCommand(queryString);
                
               
                databaseAccessor.AddInParameter(dbCommand, "@ReportId", DbType.Binary, BinaryConverter.ConvertStringToByte(reportId));
                
               version = Convert.ToDouble(databaseAccessor.ExecuteScalar(dbCommand),CultureInfo.InvariantCulture);
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryOperationFailure, ex);
            }

            return version;
        }

        /// <summary>
        /// Method to Get Reports.This method is called before Design is loaded.
        /// </summary>
        /// <returns>
        /// Report Collection
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ReportEntityCollection GetReportsForReportViewer()
        {
            // Empty when no reports qualify. No session or access filtering is applied in this
            // method.
            ReportEntityCollection reportCollection = new ReportEntityCollection();

            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Skips reports with an empty name and keeps only the latest version of each id,
                // ordered by name.
                string queryString = @"SELECT ID, NAME, DESCRIPTION, PURPOSE FROM REPORT R
                        WHERE NAME != '' AND VERSION = (SELECT MAX(VERSION) FROM REPORT WHERE ID = R.ID)
                        ORDER BY NAME";

                var dbCommand = databaseAccessor.GetSqlStringCommand(queryString);

                using (var reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        ReportEntity reportEntity = new ReportEntity();
                        reportEntity.ID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        reportEntity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        // Description and Purpose default to empty strings rather than null, and
                        // values read from the columns are not trimmed, unlike
                        // GetReportsForDesign.
                        reportEntity.Description = string.Empty;
                        reportEntity.Purpose = string.Empty;
                        if (!reader.IsDBNull(2))
                        {
                            reportEntity.Description = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }

                        if (!reader.IsDBNull(3))
                        {
                            reportEntity.Purpose = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        }

                        reportCollection.Add(reportEntity);
                    }
                }
             }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryOperationFailure, ex);
            }

            return reportCollection;
        }

        /// <summary>
        /// Method to Get Report Access Type
        /// </summary>
        /// <param name="sessionId">IN :User Session Id.</param>
        /// <param name="reportId">IN :Report Id</param>
        /// <returns>
        /// Report Access Type
        /// </returns>
        public int GetReportAccessType(string sessionId, string reportId)
        {
            // 4 is returned when the query gives no row or only nulls.
            int accessType = 4;
            string queryString = string.Empty;
            string resourceId = string.Empty;

            var userRepository = RepositoryFactory.CreateUserRepository();
            SessionSummary sessionsummary = new SessionSummary(sessionId);
            // The session is validated before the database is opened, and an invalid session
            // throws a user exception that is not wrapped by the catch below.
            Session session = userRepository.ValidateSession(sessionsummary);
            if (session == null || !session.IsValid)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSession, new DalsaTix.Common.ErrorHandling.UserException());
            }

            resourceId = session.ResourceId;
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // A direct REPORT_ACCESS row for the resource takes priority. When there is none,
                // the lowest ACCESS_TYPE among the resource's groups is chosen, and 4 is returned
                // when neither exists. For example, with group rows of 1 and 2 and no direct row,
                // the result is 1.
                queryString = @"declare @l_cnt int
                    
                SELECT @l_cnt = Count(Report_ID)
                    FROM Report_Access WITH (NOLOCK)
                    WHERE RESOURCE_ID = @paramResourceId
                    AND REPORT_ID = @ParamReportId
                if @l_cnt > 0 
                BEGIN
                    IF EXISTS (SELECT ACCESS_Type  FROM REPORT_ACCESS
                        WHERE REPORT_ACCESS.RESOURCE_ID = @paramResourceId
                        AND REPORT_ID = @ParamReportId)
                        SELECT ACCESS_Type  FROM REPORT_ACCESS
                        WHERE REPORT_ACCESS.RESOURCE_ID = @paramResourceId
                        AND REPORT_ID = @ParamReportId
                    ELSE
                        SELECT 4 AS ACCESS_Type
                END
                else
                BEGIN    
                     IF EXISTS (SELECT Access_Type  FROM REPORT_ACCESS
                         WHERE REPORT_ID = @ParamReportId 
                         AND REPORT_ACCESS.RESOURCE_ID IN
                         (select Group_Resource_ID from group_members 
                         WHERE MEMBER_RESOURCE_ID = @paramResourceId))    
                             SELECT MIN(Access_Type) AS ACCESS_Type  FROM REPORT_ACCESS
                             WHERE REPORT_ID = @ParamReportId 
                             AND REPORT_ACCESS.RESOURCE_ID IN
                             (select Group_Resource_ID from group_members 
                             WHERE MEMBER_RESOURCE_ID = @paramResourceId)
                    ELSE
                        SELECT 4 AS ACCESS_Type
                END
                ";

                var dbCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(dbCommand, "@ParamReportId", DbType.Binary, BinaryConverter.ConvertStringToByte(reportId));
                databaseAccessor.AddInParameter(dbCommand, "@paramResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                using (var reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Every row is read and the last non-null value wins, so with several direct
                    // rows for the same resource the final one returned is used.
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            // A null value leaves the previous result, or the default of 4, in
                            // place.
                            accessType = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryOperationFailure, ex);
            }

            return accessType;
        }
    }
}
