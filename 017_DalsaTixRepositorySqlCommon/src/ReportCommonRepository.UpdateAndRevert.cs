namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.IO;
    using System.Text;

    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Users;
#if !SILVERLIGHT
    using System.Xml.Serialization;
#endif

    /// <summary>
    /// Reports Common Repository
    /// </summary>
#pragma warning disable 1591
    public partial class ReportCommonRepository : BaseRepository, IReportRepository
#pragma warning restore 1591
    {
        /// <summary>
        /// Update Report Details for import of Report
        /// </summary>
        /// <param name="sessionId">Session Id of the user</param>
        /// <param name="overwrite">Overwrite the existing reports</param>
        /// <param name="report">Report Object</param>
        /// <param name="applyDataACLs">Apply Data ACLs for user</param>
        /// <param name="subordinateDataACLSetting">Apply Subordinate Data ACLs for user</param>
        /// <returns>Updated Report Details</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "ACL",
        Justification = "Predefined Names or values")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Reliability",
        "CA2000:Dispose objects before losing scope",
        Justification = "Predefined Names or values")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "ACLs",
        Justification = "Predefined Names or values")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
        MessageId = "ACLs",
        Justification = "Predefined Names or values")]
        public Report UpdateReportForImport(string sessionId, bool overwrite, Report report, short applyDataACLs, short subordinateDataACLSetting)
        {
            ArgumentValidator.ValidateForNotNull("report", report);
            try
            {
                if (report.TypeOfReport.ToUpper(CultureInfo.InvariantCulture) == "GRAPHICAL")
                {
                    DisplayFieldCollection displayFields = new DisplayFieldCollection();
                    displayFields.Add(report.LegendField);
                    displayFields.Add(report.ValueField);
                    report.DisplayFields = displayFields;
                }
                ResourceIdentity resourceIdentity = new ResourceIdentity();
                bool validateUser = false;
                UserIdentity currentUserIdentity = this.resourceCommonRepository.ValidateUserSession(sessionId);
                resourceIdentity.Id = currentUserIdentity.UserId;
                validateUser = currentUserIdentity.ValidUser;
                if (!validateUser)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.LoginFailed, null);
                }
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);
                DateTime originalDateTimeModified = report.DateTimeModified;
                DateTime dateTime = DateTime.Now;
                DateTime truncatedDateTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
                report.DateTimeModified = truncatedDateTime;
                report.LastModifiedBy = resourceIdentity.Id;
                string generatedSQL = this.sqlGenerator.GenerateTextReportSQLScript(sessionId, report, applyDataACLs, false, subordinateDataACLSetting);
                generatedSQL = this.sqlGenerator.GetFilterFieldForLookupItem(generatedSQL);
                report.GeneratedSQL = generatedSQL;
                StringWriter sr = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture);
                String reportStructure = string.Empty;

                XmlSerializer xmlSerializer = new XmlSerializer(typeof(Report));
                xmlSerializer.Serialize(sr, report);
                reportStructure = sr.ToString();
                report.ReportStructure = reportStructure;
                StringWriter srSystemXML = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture);

                xmlSerializer = new XmlSerializer(typeof(Report));
                xmlSerializer.Serialize(srSystemXML, report);
                reportStructure = srSystemXML.ToString();
                string sqlString = @"
                         DECLARE @CreatedDate datetime;
                        DECLARE @CreatedByUser binary(16);
                        SELECT @CreatedDate = CREATION_DATE_TIME,
                            @CreatedByUser = CREATED_BY_USER
                        FROM REPORT WHERE ID = @Id 
                        GROUP BY CREATION_DATE_TIME,CREATED_BY_USER;
                        INSERT INTO REPORT(ID, NAME, REPORT_STRUCTURE, 
                                            LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_BY_USER, 
                                            DESCRIPTION, GENERATED_SQL,
                                            CREATION_DATE_TIME, CREATED_BY_USER,VERSION,PURPOSE,STATUS,GROUPING_LEVEL,
                                            REPORT_TYPE,REPORT_TEMPLATE,TEMPLATE_COLOUR,CATEGORY_ID) 
                        VALUES(@Id, @Name, @ReportStructure, 
                                @LastModifiedDate, @LastModifiedUser, 
                                @Description, @GeneratedSQL,
                                @CreatedDate, @CreatedByUser,@NextVersion,@Purpose,@Status,@GroupingLevel,
                                @ReportType, @ReportTemplate, @TemplateColour,@CategoryId)";

                if (!overwrite)
                {
                    // checked "LAST_MODIFIED" with the given date: no stored version is newer than the imported one
                    sqlString = sqlString.Replace("INSERT INTO REPORT(", "IF NOT EXISTS (SELECT 1 FROM REPORT WHERE ID = @Id AND LAST_MODIFIED_DATE_TIME > @OriginalDateTimeModified) INSERT INTO REPORT(");
                }

                DatabaseCommand sqlCommand = db.GetSqlStringCommand(sqlString);
                db.AddInParameter(sqlCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(report.ID));
                db.AddInParameter(sqlCommand, "@Name", DbType.String, report.Name);
                db.AddInParameter(sqlCommand, "@ReportStructure", DbType.String, reportStructure);
                db.AddInParameter(sqlCommand, "@LastModifiedDate", DbType.DateTime, truncatedDateTime);
                db.AddInParameter(sqlCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                db.AddInParameter(sqlCommand, "@Description", DbType.String, report.Description);
                db.AddInParameter(sqlCommand, "@GeneratedSQL", DbType.String, generatedSQL);
                db.AddInParameter(sqlCommand, "@Purpose", DbType.String, report.Purpose);
                db.AddInParameter(sqlCommand, "@Status", DbType.Int16, report.Status);
                db.AddInParameter(sqlCommand, "@NextVersion", DbType.Int16, report.Version);
                if (report.ReportFlavour == 0 || report.ReportFlavour == 1)
                {
                    db.AddInParameter(sqlCommand, "@ReportType", DbType.Int16, report.ReportFlavour);
                }
                else
                {
                    db.AddInParameter(sqlCommand, "@ReportType", DbType.Int16, 0);
                }

                db.AddInParameter(sqlCommand, "@GroupingLevel", DbType.Int16, report.GroupingLevel);
                db.AddInParameter(sqlCommand, "@ReportTemplate", DbType.Int16, report.ReportTemplate);
                db.AddInParameter(sqlCommand, "@TemplateColour", DbType.Int16, report.ReportColour);

                if (!overwrite)
                {
                    db.AddInParameter(sqlCommand, "@OriginalDateTimeModified", DbType.DateTime, originalDateTimeModified);
                }

                db.AddInParameter(sqlCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(report.CategoryIdentity.Id));

                int rowsAffected = db.ExecuteNonQuery(sqlCommand);
                if (report.ReportACL != null)
                {
                    InsertReportAccess(report.ID, report.Version, report.ReportACL);
                }

                Report updatedReport = GetReport(report.ID, report.Version);
                if (updatedReport.TypeOfReport.ToUpper(CultureInfo.InvariantCulture) == "GRAPHICAL")
                {
                    updatedReport.DisplayFields = null;
                }

                if (rowsAffected <= 0)
                {
                    if (updatedReport != null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ModifiedByOtherUser, null);
                    }
                    throw ExceptionHandler.CreateUserException(ErrorCode.ModifiedByAnotherUser, null);
                }

                return updatedReport;
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
            }
        }

        /// <summary>
        /// Update Report Details
        /// </summary>
        /// <param name="sessionId">Session Id of the user</param>
        /// <param name="overwrite">Overwrite the existing reports</param>
        /// <param name="report">Report Object</param>
        /// <param name="applyDataACLs">Apply Data ACLs for user</param>
        /// <param name="subordinateDataACLSetting">Apply Subordinate Data ACLs for user</param>
        /// <returns>Updated Report Details</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "ACLs",
        Justification = "Predefined Names or values")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "ACL",
        Justification = "Predefined Names or values")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
        MessageId = "ACLs",
        Justification = "Predefined Names or values")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Reliability",
        "CA2000:Dispose objects before losing scope",
        Justification = "Predefined Names or values")]
        public Report UpdateReport(string sessionId, bool overwrite, Report report, short applyDataACLs, short subordinateDataACLSetting)
        {
            ArgumentValidator.ValidateForNotNull("report", report);
            try
            {
                if (report.TypeOfReport.ToUpper(CultureInfo.InvariantCulture) == "GRAPHICAL")
                {
                    DisplayFieldCollection displayFields = new DisplayFieldCollection();
                    DisplayField legendField = new DisplayField();
                    DisplayField valueField = new DisplayField();
                    legendField = report.LegendField;
                    valueField = report.ValueField;
                    displayFields.Add(legendField);
                    displayFields.Add(valueField);
                    report.DisplayFields = displayFields;
                }

                ResourceIdentity resourceIdentity = new ResourceIdentity();
                bool validateUser = false;
                UserIdentity currentUserIdentity = this.resourceCommonRepository.ValidateUserSession(sessionId);
                resourceIdentity.Id = currentUserIdentity.UserId;
                validateUser = currentUserIdentity.ValidUser;
                if (!validateUser)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.LoginFailed, null);
                }

                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);
                DateTime originalDateTimeModified = report.DateTimeModified;
                DateTime dateTime = DateTime.Now;
                DateTime truncatedDateTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
                report.DateTimeModified = truncatedDateTime;
                report.LastModifiedBy = resourceIdentity.Id;
                string generatedSQL = this.sqlGenerator.GenerateTextReportSQLScript(sessionId, report, applyDataACLs, false, subordinateDataACLSetting);
                generatedSQL = this.sqlGenerator.GetFilterFieldForLookupItem(generatedSQL);
                report.GeneratedSQL = generatedSQL;
                StringWriter sr = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture);
                String reportStructure = string.Empty;

                XmlSerializer xmlSerializer = new XmlSerializer(typeof(Report));
                xmlSerializer.Serialize(sr, report);
                reportStructure = sr.ToString();
                report.ReportStructure = reportStructure;
                StringWriter srSystemXML = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture);

                xmlSerializer = new XmlSerializer(typeof(Report));
                xmlSerializer.Serialize(srSystemXML, report);
                reportStructure = srSystemXML.ToString();
                string sqlString = @"
                        DECLARE @NextVersion Decimal(8,5);
                        DECLARE @CreatedDate datetime;
                        DECLARE @CreatedByUser binary(16);
                        SET @NextVersion = 0;

                        SELECT @NextVersion = max(Version) + 1  ,
                            @CreatedDate = CREATION_DATE_TIME,
                            @CreatedByUser = CREATED_BY_USER
                        FROM REPORT WHERE ID = @Id 
                        GROUP BY CREATION_DATE_TIME,CREATED_BY_USER;
                        
                        INSERT INTO REPORT(ID, NAME, REPORT_STRUCTURE, 
                                            LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_BY_USER, 
                                            DESCRIPTION, GENERATED_SQL,
                                            CREATION_DATE_TIME, CREATED_BY_USER,VERSION,PURPOSE,STATUS,LOCKED_BY,REPORT_TYPE,
                                GROUPING_LEVEL,REPORT_TEMPLATE,TEMPLATE_COLOUR,CATEGORY_ID) 
                        VALUES(@Id, @Name, @ReportStructure, 
                                @LastModifiedDate, @LastModifiedUser, 
                                @Description, @GeneratedSQL,
                                @CreatedDate, @CreatedByUser,@NextVersion,@Purpose,@Status,@LockedBy,@ReportType,
                                @GroupingLevel,@ReportTemplate,@TemplateColour,@CategoryId)";

                if (!overwrite)
                {
                    // checked "LAST_MODIFIED" with the given date
                    sqlString = sqlString.Replace("INSERT INTO REPORT(", "IF (SELECT MAX(LAST_MODIFIED_DATE_TIME) FROM REPORT WHERE ID = @Id) = @OriginalDateTimeModified INSERT INTO REPORT(");
                }

                DatabaseCommand sqlCommand = db.GetSqlStringCommand(sqlString);
                db.AddInParameter(sqlCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(report.ID));
                db.AddInParameter(sqlCommand, "@Name", DbType.String, report.Name);
                db.AddInParameter(sqlCommand, "@ReportStructure", DbType.String, reportStructure);
                db.AddInParameter(sqlCommand, "@LastModifiedDate", DbType.DateTime, truncatedDateTime);
                db.AddInParameter(sqlCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                db.AddInParameter(sqlCommand, "@Description", DbType.String, report.Description);
                db.AddInParameter(sqlCommand, "@GeneratedSQL", DbType.String, generatedSQL);
                db.AddInParameter(sqlCommand, "@Purpose", DbType.String, report.Purpose);
                db.AddInParameter(sqlCommand, "@Status", DbType.Int16, report.Status);
                db.AddInParameter(sqlCommand, "@LockedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                if (report.ReportFlavour == 0 || report.ReportFlavour == 1)
                {
                    db.AddInParameter(sqlCommand, "@ReportType", DbType.Int16, report.ReportFlavour);
                }
                else
                {
                    db.AddInParameter(sqlCommand, "@ReportType", DbType.Int16, 0);
                }

                db.AddInParameter(sqlCommand, "@GroupingLevel", DbType.Int16, report.GroupingLevel);
                db.AddInParameter(sqlCommand, "@ReportTemplate", DbType.Int16, report.ReportTemplate);
                db.AddInParameter(sqlCommand, "@TemplateColour", DbType.Int16, report.ReportColour);

                if (!overwrite)
                {
                    db.AddInParameter(sqlCommand, "@OriginalDateTimeModified", DbType.DateTime, originalDateTimeModified);
                }

                db.AddInParameter(sqlCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(report.CategoryIdentity.Id));

                int rowsAffected = db.ExecuteNonQuery(sqlCommand);
                if (report.ReportACL != null)
                {
                    InsertReportAccess(report.ID, report.Version + 1, report.ReportACL);
                }

                Report updatedReport = GetReport(report.ID, report.Version + 1);
                if (updatedReport.TypeOfReport.ToUpper(CultureInfo.InvariantCulture) == "GRAPHICAL")
                {
                    updatedReport.DisplayFields = null;
                }

                if (rowsAffected <= 0)
                {
                    if (updatedReport != null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ModifiedByOtherUser, null);
                    }
                    throw ExceptionHandler.CreateUserException(ErrorCode.ModifiedByAnotherUser, null);
                }

                return updatedReport;
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
            }
        }

        /// <summary>
        /// Update Report Details
        /// </summary>
        /// <param name="sessionId">Session Id of the user</param>
        /// <param name="overwrite">Overwrite the existing reports</param>
        /// <param name="report">Report Object</param>
        /// <param name="newVersion">Report Version</param>
        /// <param name="applyDataACLs">Apply Data ACLs for user</param>
        /// <param name="subordinateDataACLSetting">Apply Subordinate Data ACLs for user</param>
        /// <returns>Updated Report Details</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
        MessageId = "ACLs",
        Justification = "Predefined Names or values")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "ACLs",
        Justification = "Predefined Names or values")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "ACL",
        Justification = "Predefined Names or values")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Reliability",
        "CA2000:Dispose objects before losing scope",
        Justification = "Predefined Names or values")]
        public Report RevertReport(string sessionId, bool overwrite, Report report, double newVersion, short applyDataACLs, short subordinateDataACLSetting)
        {
            ArgumentValidator.ValidateForNotNull("report", report);
            try
            {
                int rowsAffected = 0;
                ResourceIdentity resourceIdentity = new ResourceIdentity();
                bool validateUser = false;
                UserIdentity currentUserIdentity = this.resourceCommonRepository.ValidateUserSession(sessionId);
                resourceIdentity.Id = currentUserIdentity.UserId;
                validateUser = currentUserIdentity.ValidUser;
                if (!validateUser)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.LoginFailed, null);
                }

                bool isLoggedInUser = false;
                if (!string.IsNullOrEmpty(report.ID))
                {
                    isLoggedInUser = this.GetReportLockedBy(report.ID, resourceIdentity.Id);
                }
                
                if (!isLoggedInUser)
                {
                    if (report.TypeOfReport.ToUpper(CultureInfo.InvariantCulture) == "GRAPHICAL")
                    {
                        DisplayFieldCollection displayFields = new DisplayFieldCollection();
                        DisplayField legendField = report.LegendField;
                        DisplayField valueField = report.ValueField;
                        displayFields.Add(legendField);
                        displayFields.Add(valueField);
                        report.DisplayFields = displayFields;
                    }

                    DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);
                    DateTime originalDateTimeModified = report.DateTimeModified;
                    DateTime dateTime = DateTime.Now;
                    DateTime truncatedDateTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
                    report.DateTimeModified = truncatedDateTime;
                    report.LastModifiedBy = resourceIdentity.Id;
                    string generatedSQL = this.sqlGenerator.GenerateTextReportSQLScript(sessionId, report, applyDataACLs, false, subordinateDataACLSetting);
                    generatedSQL = this.sqlGenerator.GetFilterFieldForLookupItem(generatedSQL);
                    report.GeneratedSQL = generatedSQL;
                    StringWriter sr = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture);
                    String reportStructure = string.Empty;

                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(Report));
                    xmlSerializer.Serialize(sr, report);
                    reportStructure = sr.ToString();
                    report.ReportStructure = reportStructure;
                    StringWriter srSystemXML = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture);

                    xmlSerializer = new XmlSerializer(typeof(Report));
                    xmlSerializer.Serialize(srSystemXML, report);
                    reportStructure = srSystemXML.ToString();
                    string sqlString = @"
                        DECLARE @NextVersion Decimal(8,5);
                        DECLARE @CreatedDate datetime;
                        DECLARE @CreatedByUser binary(16);
                        SET @NextVersion = 0;

                        SELECT @NextVersion = max(Version) + 1  ,
                            @CreatedDate = CREATION_DATE_TIME,
                            @CreatedByUser = CREATED_BY_USER
                        FROM REPORT WHERE ID = @Id 
                        GROUP BY CREATION_DATE_TIME,CREATED_BY_USER;
                        
                        INSERT INTO REPORT(ID, NAME, REPORT_STRUCTURE, 
                                            LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_BY_USER, 
                                            DESCRIPTION, GENERATED_SQL,
                                            CREATION_DATE_TIME, CREATED_BY_USER,VERSION,PURPOSE,STATUS,
                                            REPORT_TYPE, GROUPING_LEVEL,REPORT_TEMPLATE,TEMPLATE_COLOUR,CATEGORY_ID) 
                        VALUES(@Id, @Name, @ReportStructure, 
                                @LastModifiedDate, @LastModifiedUser, 
                                @Description, @GeneratedSQL,
                                @CreatedDate, @CreatedByUser,@NextVersion,@Purpose,@Status,
                                @ReportType,@GroupingLevel,@ReportTemplate,@TemplateColour,@CategoryId)";

                    if (!overwrite)
                    {
                        // checked "LAST_MODIFIED" with the given date on the row of the version reverted to (later versions are newer)
                        sqlString = sqlString.Replace("INSERT INTO REPORT(", "IF EXISTS (SELECT 1 FROM REPORT WHERE ID = @Id AND LAST_MODIFIED_DATE_TIME = @OriginalDateTimeModified) INSERT INTO REPORT(");
                    }

                    DatabaseCommand sqlCommand = db.GetSqlStringCommand(sqlString);
                    db.AddInParameter(sqlCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(report.ID));
                    db.AddInParameter(sqlCommand, "@Name", DbType.String, report.Name);
                    db.AddInParameter(sqlCommand, "@ReportStructure", DbType.String, reportStructure);
                    db.AddInParameter(sqlCommand, "@LastModifiedDate", DbType.DateTime, truncatedDateTime);
                    db.AddInParameter(sqlCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                    db.AddInParameter(sqlCommand, "@Description", DbType.String, report.Description);
                    db.AddInParameter(sqlCommand, "@GeneratedSQL", DbType.String, generatedSQL);
                    db.AddInParameter(sqlCommand, "@Purpose", DbType.String, report.Purpose);
                    db.AddInParameter(sqlCommand, "@Status", DbType.Int16, report.Status);
                    if (report.ReportFlavour == 0 || report.ReportFlavour == 1)
                    {
                        db.AddInParameter(sqlCommand, "@ReportType", DbType.Int16, report.ReportFlavour);
                    }
                    else
                    {
                        db.AddInParameter(sqlCommand, "@ReportType", DbType.Int16, 0);
                    }

                    db.AddInParameter(sqlCommand, "@GroupingLevel", DbType.Int16, report.GroupingLevel);
                    db.AddInParameter(sqlCommand, "@ReportTemplate", DbType.Int16, report.ReportTemplate);
                    db.AddInParameter(sqlCommand, "@TemplateColour", DbType.Int16, report.ReportColour);

                    if (!overwrite)
                    {
                        db.AddInParameter(sqlCommand, "@OriginalDateTimeModified", DbType.DateTime, originalDateTimeModified);
                    }

                    db.AddInParameter(sqlCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(report.CategoryIdentity.Id));

                    rowsAffected = db.ExecuteNonQuery(sqlCommand);
                }
                
                if (report.ReportACL != null)
                {
                    InsertReportAccess(report.ID, newVersion, report.ReportACL);
                }

                Report updatedReport = GetReport(report.ID, report.Version + 1);
                if (updatedReport.TypeOfReport.ToUpper(CultureInfo.InvariantCulture) == "GRAPHICAL")
                {
                    updatedReport.DisplayFields = null;
                }

                if (rowsAffected <= 0)
                {
                    if (updatedReport != null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ModifiedByOtherUser, null);
                    }
                    throw ExceptionHandler.CreateUserException(ErrorCode.ModifiedByAnotherUser, null);
                }

                return updatedReport;
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
            }
        }
    }
}
