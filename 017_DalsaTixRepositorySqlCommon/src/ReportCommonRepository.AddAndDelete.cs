/*
 * Fills report-field pick lists and saves and deletes report definitions. The pick lists come from
 * two sources: queries against the Process Intelligence database (categories, workers, distinct
 * job process versions, node names per category) and fixed lists built in code (activity statuses,
 * task statuses, priorities). Each list replaces the field's arrItemsToDisplay. AddReport
 * validates the session, assigns or keeps the report ID, generates and stores the report SQL,
 * serializes the report to XML and inserts a REPORT row in the main database, then rewrites its
 * ACL rows and reads the saved report back through GetReport. DeleteReport and DeleteReportAccess
 * remove REPORT and REPORT_ACCESS rows, and only DbException is translated into a SQL_EXCEPTION
 * system error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Serialization;

using Agility.Common.Validation;

using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;

using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;

using DalsaTix.Repository.SqlCommon.SqlGenerators;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ReportCommonRepository : BaseRepository, IReportRepository
    {
        /// <summary>
        /// This method is to Populate the Report Field Values of Category with their IDs and Names
        /// Type of ReportField: Free flow
        /// </summary>
        /// <param name="field">
        /// Return: The Report Field passed for which the Values needs to be Populated
        /// </param>
        private void PopulateFieldWithPICategories(ref ReportField field)
        {
            // The collection is built in full and assigned to the field only after the reader
            // finishes, so a failed query leaves the field's previous items in place.
            ReportFieldEntityCollection reportFieldEntityCollection = new ReportFieldEntityCollection();
            // WITH (NOLOCK) reads without taking shared locks, so the list can include uncommitted
            // category rows; the ORDER BY makes the display order alphabetical by name.
            const string sqlQuery = @"SELECT CATEGORY_ID, CATEGORY_NAME
                            FROM PI_CATEGORY WITH (NOLOCK)
                            ORDER BY CATEGORY_NAME ASC";
            try
            {
                // Connects to the Process Intelligence database, not the main report database used
                // by AddReport and the delete methods.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(ProcessIntelligenceDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbcmd = databaseAccessor.GetSqlStringCommand(sqlQuery);

                using (DatabaseReader dbr = databaseAccessor.ExecuteReader(dbcmd))
                {
                    while (dbr.Read())
                    {
                        ReportFieldEntity entity = new ReportFieldEntity();
                        // CATEGORY_ID is read as raw bytes and turned into its string form, the
                        // same form ConvertStringToByte turns back into bytes when a category ID
                        // is passed as a query parameter.
                        entity.ID = BinaryConverter.ConvertByteToString((byte[])dbr.GetColumnValue(0));
                        // Names are trimmed so fixed-width padding from the column does not reach
                        // the display list.
                        entity.Name = Convert.ToString(dbr.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        reportFieldEntityCollection.Add(entity);
                    }
                }

                // Replaces, rather than appends to, any items the field already had; an empty
                // table yields an empty collection.
                field.arrItemsToDisplay = reportFieldEntityCollection;
            }
            catch (DbException dbEx)
            {
                // Only database errors are wrapped as SQL_EXCEPTION; anything else, such as a
                // failed cast, propagates unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQL_EXCEPTION, dbEx);
            }
        }

        /// <summary>
        /// This method is to Populate the Report Field Values of Owners with their IDs and Names
        /// Type of ReportField: Free flow
        /// Check ReportField.cs in Server.Core.Model
        /// </summary>
        /// <param name="field">
        /// Return: The Report Field passed for which the Values needs to be Populated
        /// </param>
        private void PopulateFieldWithPIOwners(ref ReportField field)
        {
            // Same pattern as the category list, reading workers from PI_WORKER ordered by name.
            ReportFieldEntityCollection reportFieldEntityCollection = new ReportFieldEntityCollection();
            const string sqlQuery = @"SELECT WORKER_ID, NAME
							FROM PI_WORKER WITH (NOLOCK)
                            ORDER BY NAME ASC";
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(ProcessIntelligenceDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbcmd = databaseAccessor.GetSqlStringCommand(sqlQuery);

                using (DatabaseReader dbr = databaseAccessor.ExecuteReader(dbcmd))
                {
                    while (dbr.Read())
                    {
                        ReportFieldEntity entity = new ReportFieldEntity();
                        // WORKER_ID is binary and is turned into its string form, so these IDs
                        // match the binary-to-string form used elsewhere in this class.
                        entity.ID = BinaryConverter.ConvertByteToString((byte[])dbr.GetColumnValue(0));
                        entity.Name = Convert.ToString(dbr.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        reportFieldEntityCollection.Add(entity);
                    }
                }

                field.arrItemsToDisplay = reportFieldEntityCollection;
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQL_EXCEPTION, dbEx);
            }
        }

        /// <summary>
        /// This method is to Populate the Report Field Values of Process Versions with their IDs and Names
        /// Type of ReportField: Free flow
        /// Check ReportField.cs in Server.Core.Model
        /// </summary>
        /// <param name="field">
        /// Return: The Report Field passed for which the Values needs to be Populated
        /// </param>
        private void PopulateFieldWithPIProcessVersions(ref ReportField field)
        {
            ReportFieldEntityCollection reportFieldEntityCollection = new ReportFieldEntityCollection();
            // DISTINCT works on the stored column values, so the list holds each version that
            // appears on at least one job, in ascending numeric order.
            const string sqlQuery = @"SELECT DISTINCT(PROCESS_VERSION)
                            FROM PI_JOB WITH (NOLOCK)
                            ORDER BY PROCESS_VERSION ASC";
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(ProcessIntelligenceDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbcmd = databaseAccessor.GetSqlStringCommand(sqlQuery);

                using (DatabaseReader dbr = databaseAccessor.ExecuteReader(dbcmd))
                {
                    while (dbr.Read())
                    {
                        // Each version is read as a double so it can be given a fixed two-decimal
                        // format below.
                        double version = Convert.ToDouble(dbr.GetColumnValue(0), CultureInfo.InvariantCulture);
                        ReportFieldEntity entity = new ReportFieldEntity();
                        // ID and Name both use two decimals, so a stored 1.5 becomes "1.50"; two
                        // distinct stored values that round to the same text, such as 1.001 and
                        // 1.004, both appear as "1.00".
                        entity.ID = version.ToString("F2", CultureInfo.InvariantCulture);
                        entity.Name = version.ToString("F2", CultureInfo.InvariantCulture);
                        reportFieldEntityCollection.Add(entity);
                    }
                }

                field.arrItemsToDisplay = reportFieldEntityCollection;
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQL_EXCEPTION, dbEx);
            }
        }

        /// <summary>
        /// This method is to Populate the Report Field Values of Activity Statuses with their IDs and Names
        /// Type of ReportField: Fixed
        /// For eg: 1    Performed
        ///         2    Cancelled
        /// Check ReportField.cs in Server.Core.Model
        /// </summary>
        /// <param name="field">
        /// Return: The Report Field passed for which the Values needs to be Populated
        /// </param>
        private void PopulateFieldWithPIActivityStatuses(ref ReportField field)
        {
            ReportFieldEntityCollection reportFieldEntityCollection = new ReportFieldEntityCollection();

            // Fixed list with no database call: ID "1" is Performed and ID "2" is Cancelled, and
            // these string IDs are what a filter on this field will carry.
            ReportFieldEntity Performed = new ReportFieldEntity();
            Performed.ID = "1";
            Performed.Name = "Performed";
            reportFieldEntityCollection.Add(Performed);

            ReportFieldEntity Cancelled = new ReportFieldEntity();
            Cancelled.ID = "2";
            Cancelled.Name = "Cancelled";
            reportFieldEntityCollection.Add(Cancelled);

            field.arrItemsToDisplay = reportFieldEntityCollection;
        }

        /// <summary>
        /// This method is to Populate the Report Field Values of Task Statuses with their IDs and Names
        /// Type of ReportField: Fixed
        /// For eg: 0    Live
        ///         1    Completed
        ///         2    Terminated
        /// Check ReportField.cs in Server.Core.Model
        /// </summary>
        /// <param name="field">
        /// Return: The Report Field passed for which the Values needs to be Populated
        /// </param>
        private void PopulateFieldWithPIStatuses(ref ReportField field)
        {
            ReportFieldEntityCollection reportFieldEntityCollection = new ReportFieldEntityCollection();

            // Fixed task-status list where the IDs start at "0": Live is "0", Completed is "1" and
            // Terminated is "2".
            ReportFieldEntity Live = new ReportFieldEntity();
            Live.ID = "0";
            Live.Name = "Live";
            reportFieldEntityCollection.Add(Live);

            ReportFieldEntity Completed = new ReportFieldEntity();
            Completed.ID = "1";
            Completed.Name = "Completed";
            reportFieldEntityCollection.Add(Completed);

            ReportFieldEntity Terminated = new ReportFieldEntity();
            Terminated.ID = "2";
            Terminated.Name = "Terminated";
            reportFieldEntityCollection.Add(Terminated);

            field.arrItemsToDisplay = reportFieldEntityCollection;
        }

        private void PopulateFieldWithPIPriorities(ref ReportField field)
        {
            ReportFieldEntityCollection reportFieldEntityCollection = new ReportFieldEntityCollection();

            // Ten fixed entries whose ID and Name are both the priority number as a string, from
            // "1" to "10" in ascending order.
            ReportFieldEntity Priority1 = new ReportFieldEntity();
            Priority1.ID = "1";
            Priority1.Name = "1";
            reportFieldEntityCollection.Add(Priority1);

            ReportFieldEntity Priority2 = new ReportFieldEntity();
            Priority2.ID = "2";
            Priority2.Name = "2";
            reportFieldEntityCollection.Add(Priority2);

            ReportFieldEntity Priority3 = new ReportFieldEntity();
            Priority3.ID = "3";
            Priority3.Name = "3";
            reportFieldEntityCollection.Add(Priority3);

            ReportFieldEntity Priority4 = new ReportFieldEntity();
            Priority4.ID = "4";
            Priority4.Name = "4";
            reportFieldEntityCollection.Add(Priority4);

            ReportFieldEntity Priority5 = new ReportFieldEntity();
            Priority5.ID = "5";
            Priority5.Name = "5";
            reportFieldEntityCollection.Add(Priority5);

            ReportFieldEntity Priority6 = new ReportFieldEntity();
            Priority6.ID = "6";
            Priority6.Name = "6";
            reportFieldEntityCollection.Add(Priority6);

            ReportFieldEntity Priority7 = new ReportFieldEntity();
            Priority7.ID = "7";
            Priority7.Name = "7";
            reportFieldEntityCollection.Add(Priority7);

            ReportFieldEntity Priority8 = new ReportFieldEntity();
            Priority8.ID = "8";
            Priority8.Name = "8";
            reportFieldEntityCollection.Add(Priority8);

            ReportFieldEntity Priority9 = new ReportFieldEntity();
            Priority9.ID = "9";
            Priority9.Name = "9";
            reportFieldEntityCollection.Add(Priority9);

            ReportFieldEntity Priority10 = new ReportFieldEntity();
            Priority10.ID = "10";
            Priority10.Name = "10";
            reportFieldEntityCollection.Add(Priority10);

            // As with the other fixed lists, any items already on the field are replaced.
            field.arrItemsToDisplay = reportFieldEntityCollection;
        }


        /// <summary>
        /// This method returns the all the Node Names present in the job activities of the Selected Category
        /// Type of ReportField: Free flow
        /// Check ReportField.cs in Server.Core.Model
        /// </summary>
        /// <param name="categoryId">
        /// ID of targeted reports category.
        /// </param>
        /// <param name="nodeList">
        /// ref Returns the List of Node Names
        /// </param>
        private void GetPINodeNamesInCategory(string categoryId, ref ReportFieldEntityCollection nodeList)
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(ProcessIntelligenceDBConnectionString, DatabaseType.SqlServer);
                // DISTINCT applies to the name and ID pair, so one node name used with several
                // node IDs comes back as several rows; the loop below keeps only the first.
                const string sqlNode = @"  SELECT  DISTINCT NODE_NAME, 
                                NODE_ID 
                        FROM    PI_JOB_ACTIVITY JA
                        INNER JOIN PI_JOB J
                        ON      JA.JOB_ID = J.JOB_ID
                        WHERE   J.CATEGORY_ID = @CategoryId
                        ORDER BY JA.NODE_NAME ASC";

                DatabaseCommand dbcmdNode = databaseAccessor.GetSqlStringCommand(sqlNode);
                // The category ID string is turned into bytes to match the binary CATEGORY_ID
                // column.
                databaseAccessor.AddInParameter(dbcmdNode, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));

                // The flag is reset on every row so that one duplicate does not suppress the rows
                // after it.
                bool isDuplicate = false;
                using (DatabaseReader dbrNode = databaseAccessor.ExecuteReader(dbcmdNode))
                {
                    while (dbrNode.Read())
                    {
                        isDuplicate = false;
                        ReportFieldEntity entityNode = new ReportFieldEntity();
                        entityNode.Name = Convert.ToString(dbrNode.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // The node ID goes through Int16 before it becomes a string, so a value
                        // outside -32768 to 32767 throws OverflowException, and that exception is
                        // not a DbException.
                        entityNode.ID = Convert.ToInt16(dbrNode.GetColumnValue(1), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture).Trim();

                        // The scan covers the whole list, including entries that were in it before
                        // this call, so a caller can pass one list through several categories and
                        // get each node name once; the cost grows with list size times row count.
                        foreach (ReportFieldEntity listNode in nodeList)
                        {
                            if (listNode.Name == entityNode.Name)
                            {
                                isDuplicate = true;
                                break;
                            }
                        }

                        // Only the first row seen for a name is kept; the ID it carries depends on
                        // the order the database returns rows that share a name.
                        if (!isDuplicate)
                        {
                            nodeList.Add(entityNode);
                        }

                    }
                }

            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQL_EXCEPTION, dbEx);
            }
        }

        /// <summary>
        /// This method is to set the Length of the Values to be displayed
        /// </summary>
        /// <param name="name">
        /// This should be the Name/Label of the ReportField
        /// </param>
        private int GetReportFieldLength(string name)
        {
            // Any name not listed, including null, falls through the switch and returns 0.
            int length = 0;
            // Matching is exact and case-sensitive, so "Status" returns 0 while "STATUS" returns
            // 10.
            switch (name)
            {
                case "CATEGORY_NAME":
                    length = 40;
                    break;
                case "STATE":
                    length = 30;
                    break;
                case "JOB_OWNER_NAME":
                    length = 40;
                    break;
                case "PROCESS_NAME":
                    length = 40;
                    break;
                case "STATUS":
                    length = 10;
                    break;
            }
            return length;
        }

        /// <summary>
        /// This method is to generate the SQL script for executing text reports.
        /// The SQL script will be stored in the database when Saving the Report
        /// This SQL will be used when Executing the Report
        /// </summary>
        /// <param name="sessionId">
        /// Session ID for Authentication
        /// </param>
        /// <param name="report">
        /// Report whose SQL to be generated 
        /// </param>
        /// <param name="applyDataAcls">
        /// Flag to check whether to apply Data ACLs to SQL
        /// </param>
        /// <returns>
        /// The saved Report is returned 
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Acls", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "serverCommonRepository", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "Predefined Names or values")]
        public Report AddReport(string sessionId, Report report, short applyDataAcls, short subordinateDataACLSetting)
        {
            // Only the report is checked here; an invalid sessionId is rejected below by the
            // session lookup.
            ArgumentValidator.ValidateForNotNull("report", report);

            Report insertedReport = null;

            try
            {
                RepositoryFactory.CreateServerRepository();

                bool isNewReport = false;

                // A null or empty ID marks a new report and decides the ID source, the version
                // value, the lock owner and which GetReport version is read back.
                if (String.IsNullOrEmpty(report.ID))
                {
                    isNewReport = true;
                }

                // The comparison is case-insensitive, so "graphical" also matches; for graphical
                // reports the display fields are replaced by exactly the legend and value fields
                // before SQL is generated.
                if (report.TypeOfReport.ToUpper(CultureInfo.InvariantCulture) == "GRAPHICAL")
                {
                    DisplayFieldCollection displayFields = new DisplayFieldCollection();
                    displayFields.Add(report.LegendField);
                    displayFields.Add(report.ValueField);
                    report.DisplayFields = displayFields;
                }

                //Validates the session
                ResourceIdentity getResource = new ResourceIdentity();
                bool validUser = false;
                // The validated user's ID is reused below as the creator, the last modifier and,
                // for new reports, the lock owner.
                UserIdentity user = resourceCommonRepository.ValidateUserSession(sessionId);
                getResource.Id = user.UserId;
                validUser = user.ValidUser;

                // This user exception is not caught by the DbException handler, so it reaches the
                // caller as INVALID_CLIENT_SESSION.
                if (!validUser)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.INVALID_CLIENT_SESSION, null);
                }

                //Generate a new id for the report to be added
                string id = string.Empty;
                // The ID must be final before SQL generation and serialization, because both read
                // report.ID.
                if (isNewReport)
                {
                    id = BinaryConverter.GenerateGuid();
                }
                else
                {
                    id = report.ID;
                }

                report.ID = id;
                // The fourth argument is passed as false here; the ACL flags come straight from
                // the caller.
                string generatedSQL = sqlGenerator.GenerateTextReportSQLScript(sessionId, report, applyDataAcls, false, subordinateDataACLSetting);
                // The generated script is post-processed for lookup-item filter fields, and the
                // result is what gets stored and serialized.
                generatedSQL = sqlGenerator.GetFilterFieldForLookupItem(generatedSQL);
                report.GeneratedSQL = generatedSQL;

                //Store the updated Report Structure in the database
                DateTime now = DateTime.Now;
                // Rebuilding the DateTime drops the sub-second part, so 10:15:30.742 is stored as
                // 10:15:30.
                DateTime dateNow = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
                report.DateTimeModified = dateNow;
                report.LastModifiedBy = getResource.Id;
                // Creation and modification stamps are both set to now and to the current user,
                // for existing reports as well as new ones.
                report.DateTimeCreated = dateNow;
                report.CreatedBy = getResource.Id;

                StringWriter strXML = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture);
                string xml = string.Empty;
                // This first serialization produces the XML that is assigned to ReportStructure.
                XmlSerializer xmls = new XmlSerializer(typeof(Report));
                xmls.Serialize(strXML, report);
                xml = strXML.ToString();
                report.ReportStructure = xml;

                // The report is serialized a second time after ReportStructure has been set, so
                // the XML stored in REPORT_STRUCTURE contains the first XML inside it.
                StringWriter sw = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture);
                XmlSerializer x = new XmlSerializer(typeof(Report));
                x.Serialize(sw, report);
                xml = sw.ToString();

                // The REPORT row goes to the main database, while the pick lists above read the
                // Process Intelligence database.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                //Inserts the record into REPORT table
                string sqlInsert = string.Empty;
                // Both branches run an INSERT; an existing report is written as another REPORT row
                // with the same ID rather than by an UPDATE.
                if (isNewReport)
                {
                    sqlInsert = @"INSERT INTO REPORT(ID, NAME, REPORT_STRUCTURE, 
                                            LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_BY_USER, 
                                            DESCRIPTION, GENERATED_SQL,
                                            CREATION_DATE_TIME, CREATED_BY_USER,VERSION,PURPOSE,STATUS,LOCKED_BY,REPORT_TYPE,
                                GROUPING_LEVEL,REPORT_TEMPLATE,TEMPLATE_COLOUR,CATEGORY_ID) 
                                VALUES(@Id, @Name, @ReportStructure, 
                                @LastModifiedDate, @LastModifiedUser, 
                                @Description, @GeneratedSQL,
                                @CreatedDate, @CreatedByUser,1.0,@Purpose,@Status,@LockedBy,@ReportType,
                                @GroupingLevel,@ReportTemplate,@TemplateColour,@CategoryId)";
                }
                else
                {
                    // This branch differs only in taking the version from the @Version parameter
                    // instead of the literal 1.0 used for new reports.
                    sqlInsert = @"INSERT INTO REPORT(ID, NAME, REPORT_STRUCTURE, 
                                            LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_BY_USER, 
                                            DESCRIPTION, GENERATED_SQL,
                                            CREATION_DATE_TIME, CREATED_BY_USER,VERSION,PURPOSE,STATUS,LOCKED_BY,REPORT_TYPE,
                                GROUPING_LEVEL,REPORT_TEMPLATE,TEMPLATE_COLOUR,CATEGORY_ID) 
                                VALUES(@Id, @Name, @ReportStructure, 
                                @LastModifiedDate, @LastModifiedUser, 
                                @Description, @GeneratedSQL,
                                @CreatedDate, @CreatedByUser,@Version,@Purpose,@Status,@LockedBy,@ReportType,@GroupingLevel,@ReportTemplate,@TemplateColour,@CategoryId)";
                }

                DatabaseCommand dbcmdInsert = databaseAccessor.GetSqlStringCommand(sqlInsert);
                databaseAccessor.AddInParameter(dbcmdInsert, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                databaseAccessor.AddInParameter(dbcmdInsert, "@Name", DbType.String, report.Name);
                databaseAccessor.AddInParameter(dbcmdInsert, "@ReportStructure", DbType.String, xml);
                databaseAccessor.AddInParameter(dbcmdInsert, "@LastModifiedDate", DbType.DateTime, dateNow);
                databaseAccessor.AddInParameter(dbcmdInsert, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(getResource.Id));
                databaseAccessor.AddInParameter(dbcmdInsert, "@Description", DbType.String, report.Description);
                databaseAccessor.AddInParameter(dbcmdInsert, "@GeneratedSQL", DbType.String, generatedSQL);
                databaseAccessor.AddInParameter(dbcmdInsert, "@CreatedDate", DbType.DateTime, dateNow);
                databaseAccessor.AddInParameter(dbcmdInsert, "@CreatedByUser", DbType.Binary, BinaryConverter.ConvertStringToByte(getResource.Id));
                databaseAccessor.AddInParameter(dbcmdInsert, "@Purpose", DbType.String, report.Purpose);
                databaseAccessor.AddInParameter(dbcmdInsert, "@Status", DbType.Int16, report.Status);

                // @Version exists only in the existing-report statement, so the parameter is added
                // only in that case.
                if (!isNewReport)
                {
                    databaseAccessor.AddInParameter(dbcmdInsert, "@Version", DbType.Double, report.Version);
                }

                // A new report is saved locked by the user creating it, while a resaved existing
                // report is stored with no lock owner.
                if (isNewReport)
                {
                    databaseAccessor.AddInParameter(dbcmdInsert, "@LockedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(getResource.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbcmdInsert, "@LockedBy", DbType.Binary, DBNull.Value);
                }

                // Only the BIRT and ASCXRAZOR flavours are stored as their own value; every other
                // flavour is stored as 0.
                if (report.ReportFlavour == ReportFlavourType.BIRT || report.ReportFlavour == ReportFlavourType.ASCXRAZOR)
                {
                    databaseAccessor.AddInParameter(dbcmdInsert, "@ReportType", DbType.Int16, report.ReportFlavour);
                }
                else
                {
                    databaseAccessor.AddInParameter(dbcmdInsert, "@ReportType", DbType.Int16, 0);
                }

                databaseAccessor.AddInParameter(dbcmdInsert, "@GroupingLevel", DbType.Int16, report.GroupingLevel);
                databaseAccessor.AddInParameter(dbcmdInsert, "@ReportTemplate", DbType.Int16, report.ReportTemplate);
                databaseAccessor.AddInParameter(dbcmdInsert, "@TemplateColour", DbType.Int16, report.ReportColour);
                // report.CategoryIdentity must be set, because its Id is read here without a null
                // check.
                databaseAccessor.AddInParameter(dbcmdInsert, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(report.CategoryIdentity.Id));
                // The REPORT insert, the ACL rewrite and the read-back below are separate
                // commands, so a failure in a later step leaves the earlier rows already written.
                databaseAccessor.ExecuteNonQuery(dbcmdInsert);

                // If the report is new or an existing one, the ACL list will be saved if there is one
                if (report.ReportACL != null)
                {
                    // The ACL rows are keyed by report ID only; version 1 is passed whatever the
                    // report's real version is.
                    InsertReportAccess(id, 1, report.ReportACL);
                }

                // The returned object is the stored copy read back, not the report object passed
                // in.
                if (isNewReport)
                {
                    insertedReport = GetReport(id, 1);
                }
                else
                {
                    // Existing reports are read back at the version the caller supplied, which is
                    // the version that was just inserted.
                    insertedReport = GetReport(id, report.Version);
                }

                // DisplayFields is cleared on graphical results, so callers see the legend and
                // value fields rather than the derived list built above.
                if (insertedReport.TypeOfReport.ToUpper(CultureInfo.InvariantCulture) == "GRAPHICAL")
                {
                    insertedReport.DisplayFields = null;
                }

            }
            catch (DbException dbEx)
            {
                // Errors from GetReport and InsertReportAccess that are DbExceptions reach this
                // handler too and are wrapped as SQL_EXCEPTION.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQL_EXCEPTION, dbEx);
            }

            return insertedReport;
        }

        #region InsertReportAccess(string reportId, ReportAccessList accessList)
        /// <summary>
        /// This method inserts the security ACLs for the given report id
        /// </summary>
        /// <param name="reportId">
        /// The report id of the saved report.
        /// </param>
        /// <param name="reportACLs">
        /// The collection of the ACLs to be inserted for the report.
        /// </param>
        /// 
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "version", Justification = "Predefined Names or values")]
        private void InsertReportAccess(string reportId, double version, ReportACLsCollection reportACLs)
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sqlQuery = string.Empty;

                // All existing access rows for the report are removed first, so the passed
                // collection replaces the ACL list rather than adding to it; an empty collection
                // leaves the report with no access rows.
                DeleteReportAccess(reportId);

                // Each ACL entry is inserted with its own command, one round trip per entry.
                foreach (ReportACLs reportACL in reportACLs)
                {
                    sqlQuery = @"INSERT INTO REPORT_ACCESS(REPORT_ID, ACCESS_TYPE, RESOURCE_ID) 
                            VALUES(@ParamReportId, @AccessType, @paramResourceId);";

                    DatabaseCommand dbcmdInsert = databaseAccessor.GetSqlStringCommand(sqlQuery);
                    // Report and resource IDs are turned into bytes to match the binary columns,
                    // as in AddReport.
                    databaseAccessor.AddInParameter(dbcmdInsert, "@ParamReportId", DbType.Binary, BinaryConverter.ConvertStringToByte(reportId));
                    databaseAccessor.AddInParameter(dbcmdInsert, "@AccessType", DbType.Int16, reportACL.AccessType);
                    databaseAccessor.AddInParameter(dbcmdInsert, "@paramResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(reportACL.ResourceID));
                    databaseAccessor.ExecuteNonQuery(dbcmdInsert);
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQL_EXCEPTION, dbEx);
            }
        }
        #endregion InsertReportAccess(string reportId, ReportAccessList accessList)

        /// <summary>
        /// This method is to delete Report Permissions when Deleting a Perticular Report
        /// </summary>
        /// <param name="reportId">
        /// The report id of the Report being deleted.
        /// </param>
        /// 
        public void DeleteReportAccess(string reportId)
        {
            string sqlQuery = string.Empty;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // Removes every access row for the report in one statement; a report with no rows
                // affects nothing and raises no error.
                sqlQuery = @"DELETE FROM Report_Access 
                        WHERE REPORT_ID = @ParamReportId";

                DatabaseCommand dbcmdInsert = databaseAccessor.GetSqlStringCommand(sqlQuery);
                databaseAccessor.AddInParameter(dbcmdInsert, "@ParamReportId", DbType.Binary, BinaryConverter.ConvertStringToByte(reportId));
                databaseAccessor.ExecuteNonQuery(dbcmdInsert);
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQL_EXCEPTION, dbEx);
            }
        }

        /// <summary>
        /// This method is to delete a Perticular Report
        /// </summary>
        /// <param name="resourceId">
        /// The id of the resource deleting the Report.
        /// </param>
        /// <param name="reportId">
        /// The report id of the Report being deleted.
        /// </param>
        /// 
        public void DeleteReport(string resourceId, string reportId)
        {
            try
            {
                bool blnTemp = false;
                // The lock check runs only when a report ID is given.
                if (!String.IsNullOrEmpty(reportId))
                {
                    blnTemp = GetReportLockedBy(reportId, resourceId);
                }

                // When GetReportLockedBy returns true, nothing is deleted and the method returns
                // without an exception.
                if (!blnTemp)
                {
                    string sqlQuery = string.Empty;

                    // With no report ID, the delete is matched on name and creator instead of ID.
                    if (String.IsNullOrEmpty(reportId))
                    {
                        DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                        sqlQuery = @"DELETE FROM REPORT WHERE NAME = @ReportName AND CREATED_BY_USER = @CreatedBy";
                        DatabaseCommand dbcmdInsert = databaseAccessor.GetSqlStringCommand(sqlQuery);
                        // The name parameter is always String.Empty, so this branch deletes only
                        // rows with an empty name created by resourceId.
                        databaseAccessor.AddInParameter(dbcmdInsert, "@ReportName", DbType.String, String.Empty);

                        databaseAccessor.AddInParameter(dbcmdInsert, "@CreatedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                        databaseAccessor.ExecuteNonQuery(dbcmdInsert);
                    }
                    else
                    {
                        string strReportName = string.Empty;
                        // Before deleting by ID, the report is checked for use as a link; the
                        // method fills strReportName so the error can name it.
                        bool isReportUsedAsLink = IsReportUsedAsLink(reportId, ref strReportName);
                        if (isReportUsedAsLink)
                        {
                            UserException usrEx = new UserException();
                            // CustomData carries the report name through to the user-facing
                            // message.
                            usrEx.CustomData = new object[] { strReportName };    //set the report name so it can be displayed to the user
                            throw ExceptionHandler.CreateUserException(ErrorCode.REPORT_DNE_USED_AS_LINK, usrEx);
                        }
                        DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                        // This deletes every REPORT row with the ID, across all versions, but
                        // leaves REPORT_ACCESS rows alone; DeleteReportAccess removes those
                        // separately.
                        sqlQuery = @"DELETE FROM REPORT WHERE ID = @ReportId";
                        DatabaseCommand dbcmdInsert = databaseAccessor.GetSqlStringCommand(sqlQuery);
                        databaseAccessor.AddInParameter(dbcmdInsert, "@ReportId", DbType.Binary, BinaryConverter.ConvertStringToByte(reportId));
                        databaseAccessor.ExecuteNonQuery(dbcmdInsert);
                    }
                }
            }
            catch (UserException usrEx)
            {
                // Any UserException raised inside the try block is passed to CreateUserException
                // together with REPORT_DELETE_FAILED.
                throw ExceptionHandler.CreateUserException(ErrorCode.REPORT_DELETE_FAILED, usrEx);
            }
            catch (DbException dbEx)
            {
                // Database failures from the lock check, the link check or the delete are wrapped
                // as SQL_EXCEPTION.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQL_EXCEPTION, dbEx);
            }

        }
    }
}
