/*
 * Writes report publishing state to the REPORT table, which holds one row per version of each
 * report ID along with a STATUS code and a lock holder. PublishReport validates the session,
 * regenerates the report's SQL and XML structure, and inserts a new version row: version 1.0 for a
 * new ID, otherwise one above the current maximum. Unless overwrite is set, that insert is guarded
 * by a timestamp conflict check. Before inserting for an existing non-draft report, it calls
 * UpdateLowerVersionReportStatus to reset STATUS on that version and earlier ones. UnpublishReport
 * and PublishActivity change STATUS on existing rows, and UpdateLockedBy sets the lock holder;
 * each of the five methods wraps DbException as ErrorsWhileUpdatingRecord, and the three that
 * return a Report re-read it through GetReport.
 */
namespace DalsaTix.Repository.SqlCommon
{
  #region References

  using System;
  using System.Data;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.IO;
  using System.Text;
  using System.Xml.Serialization;
  using Agility.Common.Validation;
  using DalsaTix.Common;
  using DalsaTix.Common.Database;
  using DalsaTix.Common.ErrorHandling;
  using DalsaTix.Common.Utilities;
  using DalsaTix.Core.Model;
  using DalsaTix.Core.Model.Interfaces.Repository;
  using DalsaTix.Core.Model.Resources;
  using DalsaTix.Core.Model.Server;
  using DalsaTix.Core.Model.Users;
  using DalsaTix.Repository.SqlCommon.SqlGenerators;
  using DataAccessor = DalsaTix.Common.Database.DatabaseAccessor;
  using ErrorCode = DalsaTix.Common.ErrorHandling.ErrorCode;
  using SystemException = System.Exception;
  using Factories = DalsaTix.Core.Model.Factories;
  #endregion
  
  /// <summary>
  /// Provides a base implementation of <see cref="IReportRepository" />.
  /// </summary>
  public partial class ReportCommonRepository : BaseRepository, IReportRepository
  {
        #region Class Fields and Constants

    /// <summary>
    /// ResourceRepositorys object
    /// </summary>
    private IResourceRepository resourceCommonRepository = Factories.RepositoryFactory.CreateResourceRepository();

    /// <summary>
    ///   Sql generator
    /// </summary>
    private ReportsSqlGenerator sqlGenerator = new ReportsSqlGenerator();

    #endregion Class Fields and Constants

    /// <summary>
    ///   Updates the Report Publishing Status
    /// </summary>
    /// <param name="sessionId">Session Id</param>
    /// <param name="overwrite">Flag to indicate to over write version conflict</param>
    /// <param name="report">Report object</param>
    /// <param name="newVersion">newversion</param>
    /// <param name="applyDataACLs">applyDataACLs</param>
    /// <param name="subordinateDataACLSetting">subordinateDataACLSetting</param>
    /// <returns>Success/failure</returns>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "Predefined Names or values")]
    [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "noOfRowsUpdated", Justification = "Predefined Names or values")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACLs", Justification = "Predefined Names or values")]
    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Predefined Names or values")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "ACLs", Justification = "Predefined Names or values")]
    public Report PublishReport(
      string sessionId,
      bool overwrite,
      Report report,
      double newVersion,
      short applyDataACLs,
      short subordinateDataACLSetting)
    {
      // A null report is rejected before the session is checked or anything is written.
      ArgumentValidator.ValidateForNotNull("report", report);
      
      try
      {
        // The type name is upper-cased with the invariant culture, so "Graphical" or "graphical"
        // also match; for graphical reports the display field list is replaced by just the legend
        // (series) field followed by the value field, whatever list the report carried before.
        if (report.TypeOfReport.ToUpper(CultureInfo.InvariantCulture) == "GRAPHICAL")
        {
          DisplayFieldCollection displayFields = new DisplayFieldCollection();
          DisplayField seriesField = report.LegendField;
          DisplayField valueField = report.ValueField;
          displayFields.Add(seriesField);
          displayFields.Add(valueField);
          report.DisplayFields = displayFields;
        }

        var requestingUser = new ResourceIdentity();
        var userValidated = false;

        // The session is resolved through the resource repository field; the returned identity
        // supplies both the user ID stamped on the row (modifier, lock holder and, for new
        // reports, creator) and the validity flag tested next.
        UserIdentity userIdentity = resourceCommonRepository.ValidateUserSession(sessionId);
        requestingUser.Id = userIdentity.UserId;
        userValidated = userIdentity.ValidUser;
        
        if (!userValidated)
        {
          // An invalid session stops here as a user exception, before any ID is generated or any
          // row is touched.
          throw ExceptionHandler.CreateUserException(ErrorCode.InvalidUserSession, null);
        }

        bool newReport = false;
        // A null or empty ID marks a first publication: a fresh GUID string becomes the report ID,
        // and newReport later selects the plain insert at version 1.0 and ACL version 1.
        if (string.IsNullOrEmpty(report.ID))
        {
          string theReportID = BinaryConverter.GenerateGuid();
          report.ID = theReportID;
          newReport = true;
        }

        // No need to update lower version labels, when we are updating the report in the draft mode
        if (report.Status != (short)Report.ReportStatus.Draft && !newReport)
        {
          // For existing non-draft reports, every row of this ID whose version is at or below
          // report.Version gets STATUS 0 before the new row is inserted; with report.Version 2,
          // rows 1 and 2 are reset.
          UpdateLowerVersionReportStatus(true, report, applyDataACLs);
        }

        DataAccessor commonDataAccessor = new DataAccessor(MainDBConnectionString, DatabaseType.SqlServer);
        DateTime currentTime = DateTime.Now;
        // Rebuilding the time from its parts drops fractional seconds, so 14:05:09.873 becomes
        // 14:05:09, and the value written to LAST_MODIFIED_DATE_TIME and set on the report carries
        // no milliseconds.
        DateTime adjustedCurrentTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, currentTime.Hour, currentTime.Minute, currentTime.Second);
        // The loaded timestamp is kept before the next line overwrites it, because the conflict
        // check for an existing report compares the stored row against this original value.
        DateTime originalDateTimeModified = report.DateTimeModified;
        report.DateTimeModified = adjustedCurrentTime;
        report.LastModifiedBy = requestingUser.Id;

        //-Generate text report sql
        string generatedSql = this.sqlGenerator.GenerateTextReportSQLScript(sessionId, report, applyDataACLs, false, subordinateDataACLSetting);

        // The generated script is post-processed for lookup item filter fields, and this final
        // text is both stored on the report and bound to @GeneratedSQL.
        generatedSql = this.sqlGenerator.GetFilterFieldForLookupItem(generatedSql);
        report.GeneratedSQL = generatedSql;
        // First serialization pass: the report, now carrying the final generated SQL, new modified
        // time and modifier, is serialized to XML and that text is assigned to ReportStructure.
        TextWriter writerText = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture);
        string xmlTxt = string.Empty;
        XmlSerializer serializerText = new XmlSerializer(typeof(Report));
        serializerText.Serialize(writerText, report);
        xmlTxt = writerText.ToString();
        report.ReportStructure = xmlTxt;

        //-Serialize report structure
        TextWriter writer = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture);

        XmlSerializer serializer = new XmlSerializer(typeof(Report));

        // This second pass runs after ReportStructure was assigned, and its XML is what gets
        // written to REPORT_STRUCTURE through @ReportStructure.
        serializer.Serialize(writer, report);
        xmlTxt = writer.ToString();

        string sqlString = string.Empty;

        if (!newReport)
        {
          // Existing report: the batch reads the highest stored version plus one, along with the
          // creation date and creator, from the rows already held for this ID, so each new version
          // keeps the original creation data. With versions 1.0 and 2.0 stored, @NextVersion
          // becomes 3.0; if no rows match, the variables keep their initial values (0 and null).
          sqlString = @"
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
                                            CREATION_DATE_TIME, CREATED_BY_USER,VERSION,PURPOSE,STATUS,LOCKED_BY, REPORT_TYPE,
                                GROUPING_LEVEL,REPORT_TEMPLATE,TEMPLATE_COLOUR,CATEGORY_ID) 
                        VALUES(@Id, @Name, @ReportStructure, 
                                @LastModifiedDate, @LastModifiedUser, 
                                @Description, @GeneratedSQL,
                                @CreatedDate, @CreatedByUser,@NextVersion,@Purpose,@Status,@LockedBy,@ReportType,
                                @GroupingLevel,@ReportTemplate,@TemplateColour,@CategoryId);";
        }
        else
        {
          // New report: the row gets a literal version of 1.0, and its creation date and creator
          // come from parameters bound below rather than from earlier rows.
          sqlString = @"
                        INSERT INTO REPORT(ID, NAME, REPORT_STRUCTURE, 
                                            LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_BY_USER, 
                                            DESCRIPTION, GENERATED_SQL,
                                                    CREATION_DATE_TIME, CREATED_BY_USER,VERSION,PURPOSE,STATUS, LOCKED_BY,REPORT_TYPE,
                                GROUPING_LEVEL,REPORT_TEMPLATE,TEMPLATE_COLOUR,CATEGORY_ID) 
                                VALUES(@Id, @Name, @ReportStructure, 
                                        @LastModifiedDate, @LastModifiedUser, 
                                        @Description, @GeneratedSQL,
                                        @CreatedDate, @CreatedByUser,1.0,@Purpose,@Status,@LockedBy, @ReportType,
                                @GroupingLevel,@ReportTemplate,@TemplateColour,@CategoryId)";
        }

        //-CR1453811550 - Apply optimistic version control per row
        if (newReport)
        {
          if (!overwrite)
          {
            // For a new ID without overwrite, the insert runs only when no row with this ID has a
            // modified time later than @OriginalDateTimeModified; otherwise RAISERROR at severity
            // 16 reports the conflict and nothing is inserted.
            sqlString = "IF EXISTS (SELECT 1 FROM REPORT WHERE ID = @Id AND LAST_MODIFIED_DATE_TIME > @OriginalDateTimeModified) RAISERROR('The report has been modified since it was loaded.', 16, 1) ELSE BEGIN " + sqlString + " END";
          }
        }
        else
        {
          // Apply optimistic version control per row: the row of the version published keeps
          // the date it was loaded with (later versions are newer).
          if (!overwrite)
          {
            // For an existing report without overwrite, a row of this ID must still carry exactly
            // the loaded modified time, or RAISERROR is raised instead of inserting; with
            // overwrite set, the insert runs with no check around it.
            sqlString = "IF NOT EXISTS (SELECT 1 FROM REPORT WHERE ID = @Id AND LAST_MODIFIED_DATE_TIME = @OriginalDateTimeModified) RAISERROR('The report has been modified since it was loaded.', 16, 1) ELSE BEGIN " + sqlString + " END";
          }
        }

        DatabaseCommand commonCommand = commonDataAccessor.GetSqlStringCommand(sqlString);

        // ID strings are converted to binary for the key and user columns; the requesting user's
        // ID fills both the modifier and LOCKED_BY, so the inserted row is locked by the
        // publisher.
        commonDataAccessor.AddInParameter(commonCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(report.ID));
        commonDataAccessor.AddInParameter(commonCommand, "@Name", DbType.String, report.Name);
        commonDataAccessor.AddInParameter(commonCommand, "@ReportStructure", DbType.String, xmlTxt);
        commonDataAccessor.AddInParameter(commonCommand, "@LastModifiedDate", DbType.DateTime, adjustedCurrentTime);
        commonDataAccessor.AddInParameter(commonCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(requestingUser.Id));
        commonDataAccessor.AddInParameter(commonCommand, "@Description", DbType.String, report.Description);
        commonDataAccessor.AddInParameter(commonCommand, "@GeneratedSQL", DbType.String, generatedSql);
        commonDataAccessor.AddInParameter(commonCommand, "@Purpose", DbType.String, report.Purpose);
        commonDataAccessor.AddInParameter(commonCommand, "@Status", DbType.Int16, report.Status);
        commonDataAccessor.AddInParameter(commonCommand, "@LockedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(requestingUser.Id));
        // Only the Report and Subordinate flavours are stored as given; any other flavour value is
        // written as Report.
        if (report.ReportFlavour == (short)Report.ReportType.Report || report.ReportFlavour == (short)Report.ReportType.Subordinate)
        {
          commonDataAccessor.AddInParameter(commonCommand, "@ReportType", DbType.Int16, report.ReportFlavour);
        }
        else
        {
          commonDataAccessor.AddInParameter(commonCommand, "@ReportType", DbType.Int16, (short)Report.ReportType.Report);
        }

        commonDataAccessor.AddInParameter(commonCommand, "@GroupingLevel", DbType.Int16, report.GroupingLevel);
        commonDataAccessor.AddInParameter(commonCommand, "@ReportTemplate", DbType.Int16, report.ReportTemplate);
        commonDataAccessor.AddInParameter(commonCommand, "@TemplateColour", DbType.Int16, report.ReportColour);

        // Creation date and creator are bound only for a new report, because the existing-report
        // batch sets them itself from stored rows; @OriginalDateTimeModified is bound only when
        // the conflict check was added to the SQL.
        if (newReport)
        {
          commonDataAccessor.AddInParameter(commonCommand, "@CreatedDate", DbType.DateTime, adjustedCurrentTime);
          commonDataAccessor.AddInParameter(commonCommand, "@CreatedByUser", DbType.Binary, BinaryConverter.ConvertStringToByte(requestingUser.Id));
          if (!overwrite)
          {
            commonDataAccessor.AddInParameter(commonCommand, "@OriginalDateTimeModified", DbType.DateTime, report.DateTimeModified);
          }
        }
        else
        {
          if (!overwrite)
          {
            // The value saved before the timestamp was overwritten is bound here, to match the
            // equality test in the existing-report check.
            commonDataAccessor.AddInParameter(commonCommand, "@OriginalDateTimeModified", DbType.DateTime, originalDateTimeModified);
          }
        }

        // CategoryIdentity is dereferenced here, so it must be set on every report passed in; its
        // ID is bound as binary like the other identifiers.
        commonDataAccessor.AddInParameter(commonCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(report.CategoryIdentity.Id));
        commonDataAccessor.ExecuteNonQuery(commonCommand);

        // This value is the version passed to InsertReportAccess and GetReport; it stays 0 when
        // the report has no ACL, so the re-read then asks for version 0.
        double noOfRowsUpdated = 0;

        //-Report ACL
        if (report.ReportACL != null)
        {
          if (!newReport)
          {
            // Existing reports use the caller-supplied newVersion for the access entries, because
            // the version computed inside the SQL batch is not read back here; callers must pass
            // the number that batch produces.
            noOfRowsUpdated = newVersion;
          }
          else
          {
            // New reports use 1, matching the literal 1.0 inserted above.
            noOfRowsUpdated = 1;
          }

          this.InsertReportAccess(report.ID, noOfRowsUpdated, report.ReportACL);
        }

        //-Fetch the Report with UserDescriptors again and return it
        var updatedReport = this.GetReport(report.ID, noOfRowsUpdated);

        // The re-read report has its display fields cleared when graphical, undoing the list built
        // at the start; the null guard lets a missing report fall through to the explicit error
        // below.
        if (updatedReport != null && updatedReport.TypeOfReport.ToUpper(CultureInfo.InvariantCulture) == "GRAPHICAL")
        {
          updatedReport.DisplayFields = null;
        }

        if (updatedReport == null)
        {
          // A missing row after the insert is raised as CouldNotReadFromTable rather than returned
          // as null.
          throw ExceptionHandler.CreateUserException(ErrorCode.CouldNotReadFromTable, null);
        }

        return updatedReport;
      }
      catch (System.Data.Common.DbException dbException)
      {
        // Only DbException is caught and wrapped as ErrorsWhileUpdatingRecord, with the original
        // exception passed along; this includes the conflict RAISERROR when the database layer
        // reports it as a DbException, while other exception types propagate as thrown.
        throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorsWhileUpdatingRecord, dbException);
      }
    }

    /// <summary>
    /// Updates the Lower Version Report Status
    /// </summary>
    /// <param name="overwrite">flag</param>
    /// <param name="report">report object</param>
    /// <param name="applyDataACLs">applyDataACLs</param>
    /// <returns>report</returns>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "ACLs", Justification = "Predefined Names or values")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACLs", Justification = "Predefined Names or values")]
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "overwrite",Justification = "Predefined Names or values")]
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "applyDataACLs", Justification = "Predefined Names or values")]
    [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "noOfRowsUpdated", Justification = "Predefined Names or values")]
    public Report UpdateLowerVersionReportStatus(bool overwrite, Report report, short applyDataACLs)
    {
      ArgumentValidator.ValidateForNotNull("report", report);
      applyDataACLs = 0;
    
      try
      {
        DataAccessor commonDataAccessor = new DataAccessor(MainDBConnectionString, DatabaseType.SqlServer);

        // Resets STATUS to 0 on every row of this ID whose version is less than or equal to
        // report.Version, including that version itself, while higher versions keep their status.
        // With versions 1, 2 and 3 stored and report.Version 2, rows 1 and 2 change and row 3 does
        // not.
        string sqlString = @"
                        UPDATE REPORT SET
                               STATUS = 0 
                        WHERE ID = @ParamId AND Version <= @ParamVersion";

        DatabaseCommand commonCommand = commonDataAccessor.GetSqlStringCommand(sqlString);

        commonDataAccessor.AddInParameter(commonCommand, "@ParamId", DbType.Binary, BinaryConverter.ConvertStringToByte(report.ID));
        commonDataAccessor.AddInParameter(commonCommand, "@ParamVersion", DbType.Decimal, report.Version);

        commonDataAccessor.ExecuteNonQuery(commonCommand);

        // Fetch the Report with UserDescriptors again and return it
        Report updatedReport = this.GetReport(report.ID, report.Version);

        // The same version is read back after the update, and a missing row is raised as
        // CouldNotReadFromTable.
        if (updatedReport == null)
        {
          throw ExceptionHandler.CreateUserException(ErrorCode.CouldNotReadFromTable, null);
        }

        return updatedReport;
      }
      catch (System.Data.Common.DbException dbException)
      {
        // Database failures use the same ErrorsWhileUpdatingRecord code as PublishReport.
        throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorsWhileUpdatingRecord, dbException);
      }
    }

    /// <summary>
    /// UnpublishReport method
    /// </summary>
    /// <param name="resourceId">resource id</param>
    /// <param name="overwrite">flag</param>
    /// <param name="report">report object</param>
    /// <param name="applyDataACLs">applyDataACLs</param>
    /// <param name="subordinateDataACLSetting">subordinateDataACLSetting</param>
    /// <returns>report</returns>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "ACLs", Justification = "Predefined Names or values")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Unpublish", Justification = "Predefined Names or values")]
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "overwrite", Justification = "Predefined Names or values")]
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "applyDataACLs", Justification = "Predefined Names or values")]
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "subordinateDataACLSetting", Justification = "Predefined Names or values")]
    [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "noOfRowsUpdated", Justification = "Predefined Names or values")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "Predefined Names or values")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACLs", Justification = "Predefined Names or values")]
    public Report UnpublishReport(string resourceId, bool overwrite, Report report, short applyDataACLs, short subordinateDataACLSetting)
    {
      ArgumentValidator.ValidateForNotNull("report", report);
    
      try
      {
        bool reportLockedBy = false;

        // The lock check needs an ID, so for a report without one it is skipped and reportLockedBy
        // stays false, which lets the update run.
        if (!string.IsNullOrEmpty(report.ID))
        {
          reportLockedBy = this.GetReportLockedBy(report.ID, resourceId);
        }

        // When GetReportLockedBy returns true, no row is changed, yet the report is still re-read
        // and returned below; no error signals that case to callers.
        if (!reportLockedBy)
        {
          DataAccessor commonDataAccessor = new DataAccessor(MainDBConnectionString, DatabaseType.SqlServer);
          // Every version of this ID with STATUS 1 is set to 0, not just report.Version, and rows
          // with any other status are left alone.
          string sqlString = @"
                        UPDATE REPORT SET
                               STATUS = 0 
                        WHERE ID = @Id
                        AND STATUS = 1;";

          DatabaseCommand commonCommand = commonDataAccessor.GetSqlStringCommand(sqlString);

          commonDataAccessor.AddInParameter(commonCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(report.ID));
          commonDataAccessor.AddInParameter(commonCommand, "@Version", DbType.Decimal, report.Version);

          commonDataAccessor.ExecuteNonQuery(commonCommand);
        }

        // Fetch the Report with UserDescriptors again and return it
        Report updatedReport = this.GetReport(report.ID, report.Version);

        // The report is re-read at report.Version whether or not the update ran, and a missing row
        // becomes CouldNotReadFromTable.
        if (updatedReport == null)
        {
          throw ExceptionHandler.CreateUserException(ErrorCode.CouldNotReadFromTable, null);
        }

        return updatedReport;
      }
      catch (System.Data.Common.DbException dbException)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorsWhileUpdatingRecord, dbException);
      }
    }

    /// <summary>
    /// Updates Report Publishing Status
    /// </summary>
    /// <param name="report">report</param>
    /// <param name="reportStatus">report status</param>
    public void PublishActivity(ReportIdentity report, short reportStatus)
    {
      ArgumentValidator.ValidateForNotNull("Report Identity", report);
      // Both the identity and a non-empty ID are required before any SQL is built.
      ArgumentValidator.ValidateStringForNotNullOrEmpty("Report Id", report.Id);
      string sqlString = string.Empty;

      try
      {
        // The first statement sets the requested status on exactly the given version.
        sqlString = @"UPDATE REPORT SET
                               STATUS = @ReportStatus 
                        WHERE ID = @Id AND VERSION = @Version; ";
        
        // Publishing also resets every lower version of the same ID to STATUS 0 in the same batch,
        // so publishing version 3 clears rows 1 and 2; any other status value touches only the
        // given version.
        if (reportStatus == (short)Report.ReportStatus.Publish)
        {
          sqlString = sqlString + " UPDATE REPORT SET STATUS = 0 WHERE ID = @Id AND VERSION < @Version;";
        }

        DataAccessor commonDataAccessor = new DataAccessor(MainDBConnectionString, DatabaseType.SqlServer);

        DatabaseCommand commonCommand = commonDataAccessor.GetSqlStringCommand(sqlString);

        commonDataAccessor.AddInParameter(commonCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(report.Id));
        // The version is bound as Int32 through Convert.ToInt32 with the invariant culture, while
        // the two checks below receive report.Version unconverted.
        commonDataAccessor.AddInParameter(commonCommand, "@Version", DbType.Int32, Convert.ToInt32(report.Version, CultureInfo.InvariantCulture));
        commonDataAccessor.AddInParameter(commonCommand, "@ReportStatus", DbType.Int16, reportStatus);

        // The command is prepared before the checks but executes only after both pass; if a higher
        // version of this ID is already published, no row changes.
        if (this.IsHigherVersionPublished(report.Id, report.Version))
        {
          throw ExceptionHandler.CreateSystemException(ErrorCode.ReportHigherVersionAlreadyPublished, null);
        }

        //-Validate if the Report is Awaiting Publication to Published state
        if (this.IsReportStatusAwaitingPublication(report.Id, report.Version))
        {
          commonDataAccessor.ExecuteNonQuery(commonCommand);
        }
        else
        {
          // A version that is not awaiting publication is refused with a system exception, so this
          // method only moves reports out of that state.
          throw ExceptionHandler.CreateSystemException(ErrorCode.ReportStatusNotAwaitingPublication, null);
        }
      }
      catch (System.Data.Common.DbException dbException)
      {
        // Only DbException from the queries is caught and wrapped; the two check exceptions above
        // are thrown directly.
        throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorsWhileUpdatingRecord, dbException);
      }
    }

    /// <summary>
    /// Update lockedby column in the  Report Table
    /// </summary>
    /// <param name="report">Report</param>
    public void UpdateLockedBy(Report report)
    {
      ArgumentValidator.ValidateForNotNull("Report", report);
      // LockedBy must be non-null with a non-empty ID, so a missing lock holder is rejected before
      // any SQL runs.
      ArgumentValidator.ValidateStringForNotNullOrEmpty("ReportLockedId", report.LockedBy.Id);
      string sqlString = string.Empty;

      try
      {
        // The WHERE clause filters on ID only, so every version row of the report receives the new
        // lock holder.
        sqlString = @"UPDATE REPORT SET LOCKED_BY = @LockedBy 
                                   WHERE   ID = @Id";
        DataAccessor commonDataAccessor = new DataAccessor(MainDBConnectionString, DatabaseType.SqlServer);

        DatabaseCommand commonCommand = commonDataAccessor.GetSqlStringCommand(sqlString);

        commonDataAccessor.AddInParameter(commonCommand, "@LockedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(report.LockedBy.Id));
        commonDataAccessor.AddInParameter(commonCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(report.ID));

        commonDataAccessor.ExecuteNonQuery(commonCommand);
      }
      catch (System.Data.Common.DbException dbException)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorsWhileUpdatingRecord, dbException);
      }
    }
  }
}
