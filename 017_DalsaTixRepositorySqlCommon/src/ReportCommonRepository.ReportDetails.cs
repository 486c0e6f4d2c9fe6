/*
 * Reads report-related data from two SQL Server databases: the process-intelligence database
 * (entity definitions, work queue definitions and their fields, process versions, and ad hoc
 * report result sets) and the main database (report versions, report status, checklist templates).
 * Most methods create their own DatabaseAccessor on the matching connection string, bind
 * identifiers as binary parameters converted from strings by BinaryConverter, map reader rows into
 * model objects, and rethrow a DbException as a system exception with ErrorCode.GetMessageFailed.
 * The text-report methods pass caller SQL through the shared sqlGenerator before executing it, and
 * GetTextReportDataAsArray then normalizes every cell into a two-dimensional array.
 * GetOpenReportDetails combines several of these lookups into a single ReportMerged for the report
 * detail screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

namespace DalsaTix.Repository.SqlCommon
{
   /// <summary>
   /// This is responsible for report methods 
   /// </summary>
   public partial class ReportCommonRepository : BaseRepository, IReportRepository
   {
      /// <summary>
      /// Gets the entity definition identified by the specified entity definition id
      /// </summary>
      /// <param name="entityDefinitionIdentity">identity of the entity definition</param>
      /// <returns>the entity definition identified by the specified entity definition id</returns>
      public SPPEntityDefinition GetPIEntityDefinition(SPPEntityDefinitionIdentity entityDefinitionIdentity)
      {
         // A null identity is rejected here, before any database work; an identity whose ID is
         // empty is rejected further down with a user exception.
         ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);

         StringBuilder sql = new StringBuilder();
         SPPEntityDefinition retVal = null;

         try
         {
            // Entity definitions live in the process-intelligence database, not the main database
            // used by the report status methods below.
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.ProcessIntelligenceDBConnectionString, DatabaseType.SqlServer);

            sql.Append(@"SELECT PI_ENTITY_DEFINITION.ID,
                                PI_ENTITY_DEFINITION.CATEGORY_ID, 
                                PI_ENTITY_DEFINITION.NAME,
                                PI_ENTITY_DEFINITION.ENTITY_DATA, 
                                PI_ENTITY_DEFINITION.LAST_MODIFIED_DATE
                            FROM PI_ENTITY_DEFINITION
                            WHERE PI_ENTITY_DEFINITION.ID = @EntityId");

            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql.ToString());
            // The empty-ID check comes after the command is built but before the parameter is
            // bound, so BinaryConverter never receives an empty string and no query is sent.
            if (string.IsNullOrEmpty(entityDefinitionIdentity.ID))
            {
               // This user exception is not a DbException, so it passes through the catch below
               // unchanged rather than being wrapped as a system exception.
               throw ExceptionHandler.CreateUserException(ErrorCode.EntityDefinitionIdentityNotSet, null);
            }

            // The string ID is converted to bytes because the ID column is matched as binary.
            dbAccessor.AddInParameter(dbCommand, "@EntityId", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinitionIdentity.ID));
            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
               // Only the first row is read, because IDs are matched exactly. When there is no
               // row, or the ID column is null, retVal stays null and the method returns null.
               if (reader.Read() && !reader.IsDBNull(0))
               {
                  retVal = new SPPEntityDefinition();
                  retVal.Identity.ID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                  retVal.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                  retVal.Identity.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                  // ENTITY_DATA is read as a string on every hit but parsed only when the caller
                  // asked for it, because parsing and lookup expansion cost extra work.
                  string entityData = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);

                  if (entityDefinitionIdentity == null || entityDefinitionIdentity.RetrieveEntityData)
                  {
                     SPPEntity entity = new SPPEntity();
                     // GetPIEntity builds the entity from the stored string, and the server
                     // repository then expands its lookup fields in place before the entity is
                     // attached to the definition.
                     entity = this.GetPIEntity(entityData);
                     IServerRepository _serverRepository = RepositoryFactory.CreateServerRepository();
                     _serverRepository.ExpandLookup(entity, null);
                     retVal.Entity = entity;
                  }

                  retVal.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);

                  // A separate query decides HasInstances, so a definition found here costs at
                  // least two round trips to the database, and three when entity data is expanded.
                  retVal.HasInstances = this.DoesPIEntityDefintionHaveInstances(retVal.Identity);
               }
            }

            return retVal;
         }
         catch (DbException exception)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.GetMessageFailed, exception);
         }
      }

      /// <summary>
      /// Gets the required data when opening Report Detail
      /// </summary>
      public ReportMerged GetOpenReportDetails(string reportId, double version, bool isForLiveAgility, ResourceIdentity resourceIdentity)
      {
         ReportMerged report = new ReportMerged();

         // For live use, the work queue definitions come from the work queue definition repository
         // scoped to the resource. Otherwise they come from the process-intelligence table read by
         // GetWorkQueueDefinitions.
         if (isForLiveAgility)
         {
            IWorkQueueDefinitionRepository wqDefRepo = RepositoryFactory.CreateWorkQueueDefinitionRepository();
            report.WorkQueueDefinitions = wqDefRepo.GetWorkQueueDefinitionCollection(resourceIdentity);
         }
         else
         {
            report.WorkQueueDefinitions = this.GetWorkQueueDefinitions();
         }

         // Report fields are always loaded, whether or not a report is opened, so a new report can
         // be designed against them.
         report.ReportFields = this.GetAvailableReportFields(resourceIdentity, isForLiveAgility);
         // A null reportId means no saved report is opened and report.Report keeps its default. An
         // empty string is not null and still reaches GetReport.
         if (reportId != null)
         {
            report.Report = this.GetReport(reportId, version);
         }

         return report;
      }

      /// <summary>
      /// Gets all data about Work Queue Definitions
      /// </summary>
      [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this should not be a property")]
      public WorkQueueDefinitionCollection GetWorkQueueDefinitions()
      {
         WorkQueueDefinitionCollection workQueueDefinitionCollection = new WorkQueueDefinitionCollection();

         try
         {
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.ProcessIntelligenceDBConnectionString, DatabaseType.SqlServer);

            // NOLOCK reads without taking shared locks, so the list can include uncommitted rows.
            // Sorting by name gives the order in which definitions are listed.
            string sqlCmd = @"SELECT DEFINITION_ID,DEFINITION_NAME
                            FROM PI_WORK_QUEUE_DEFINITION WITH (NOLOCK)
                            ORDER BY DEFINITION_NAME ASC";

            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCmd);

            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
               while (reader.Read())
               {
                  WorkQueueDefinition workQueueDefinition = new WorkQueueDefinition();

                  // Definition IDs are stored as binary and turned back into the string form used
                  // everywhere else in the model.
                  workQueueDefinition.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                  workQueueDefinition.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                  workQueueDefinitionCollection.Add(workQueueDefinition);
               }
            }

            return workQueueDefinitionCollection;
         }
         catch (DbException exception)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.GetMessageFailed, exception);
         }
      }

      /// <summary>
      /// Gets a list of Versions getting the GetVersionsForPIProcess
      /// </summary>
      public List<double> GetVersionsForPIProcess(string processId)
      {
         List<double> retVal = new List<double>();

         try
         {
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.ProcessIntelligenceDBConnectionString, DatabaseType.SqlServer);

            // GROUP BY collapses the many jobs run under the same version into one row per
            // distinct version. For example, jobs with versions 1, 1, 2 and 3 return [1, 2, 3]. A
            // process with no jobs returns an empty list.
            string sqlCmd = @"SELECT PROCESS_VERSION
                            FROM PI_JOB
                            WHERE PROCESS_ID = @ProcessID
                            GROUP BY PROCESS_VERSION
                            ORDER BY PROCESS_VERSION ASC";

            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCmd);

            // processId is bound as binary through BinaryConverter, the same way as the other
            // identifiers in this class.
            dbAccessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));

            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
               while (reader.Read())
               {
                  double val = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                  retVal.Add(val);
               }
            }

            return retVal;
         }
         catch (DbException exception)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.GetMessageFailed, exception);
         }
      }

      /// <summary>
      /// Gets PI_WORK_QUEUE_DEFINITION_FIELD for metadata displaying in the Indicator Search
      /// </summary>
      public DisplayFieldCollection GetAvailableMetadataFields(string definitionId)
      {
         DisplayFieldCollection displayFields = new DisplayFieldCollection();
         // An null or empty definitionId skips the query entirely and returns an empty collection
         // instead of throwing.
         if (!string.IsNullOrEmpty(definitionId))
         {
            try
            {
               DatabaseAccessor dbAccessor = new DatabaseAccessor(this.ProcessIntelligenceDBConnectionString, DatabaseType.SqlServer);

               // Rows are ordered by display name, not by field position, so the position read
               // below is the only link back to the metadata column.
               string sqlCmd = @"SELECT DEFINITION_ID,
                                FIELD_POSITION,
                                FIELD_NAME, 
                                FIELD_DISPLAY_NAME,
                                FIELD_TYPE
                                FROM PI_WORK_QUEUE_DEFINITION_FIELD WITH (NOLOCK)
                            WHERE DEFINITION_ID = @DefinitionID 
                            ORDER BY FIELD_DISPLAY_NAME ASC";

               DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCmd);

               dbAccessor.AddInParameter(dbCommand, "@DefinitionID", DbType.Binary, BinaryConverter.ConvertStringToByte(definitionId));

               using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
               {
                  while (reader.Read())
                  {
                     DisplayField displayField = new DisplayField();

                     displayField.ID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                     displayField.FieldPosition = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                     displayField.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                     displayField.DisplayName = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                     int dataType = Convert.ToInt32(reader.GetColumnValue(4), CultureInfo.InvariantCulture);

                     // Maps the process-intelligence type code in FIELD_TYPE to the SQL data type
                     // and input widget the indicator search uses. Only date-time fields get a
                     // calendar; every other type, boolean included, is edited in a text box.
                     switch (dataType)
                     {
                        case (int)DalsaTix.Common.Constants.PISQLDataType.sString:
                           displayField.DataType = (int)SQLDataType.SqlFixedLengthString;
                           displayField.ControlTypeToDisplay = (int)InputWidgetType.TextBox;
                           break;
                        case (int)DalsaTix.Common.Constants.PISQLDataType.sDateTime:
                           displayField.DataType = (int)SQLDataType.SqlDateTime;
                           displayField.ControlTypeToDisplay = (int)InputWidgetType.Calendar;
                           break;
                        case (int)DalsaTix.Common.Constants.PISQLDataType.sDecimal:
                           displayField.DataType = (int)SQLDataType.SqlDecimal;
                           displayField.ControlTypeToDisplay = (int)InputWidgetType.TextBox;
                           break;
                        case (int)DalsaTix.Common.Constants.PISQLDataType.sInt:
                           displayField.DataType = (int)SQLDataType.SqlInt;
                           displayField.ControlTypeToDisplay = (int)InputWidgetType.TextBox;
                           break;
                        case (int)DalsaTix.Common.Constants.PISQLDataType.sFloat:
                           displayField.DataType = (int)SQLDataType.SqlFloat;
                           displayField.ControlTypeToDisplay = (int)InputWidgetType.TextBox;
                           break;
                        case (int)DalsaTix.Common.Constants.PISQLDataType.sVariableLengthString:
                           displayField.DataType = (int)SQLDataType.SqlVariableLengthString;
                           // Only the explicit variable-length string case sets MaxLength to 100.
                           // Unknown codes that fall to the default branch are also
                           // variable-length strings, but keep the default MaxLength.
                           displayField.MaxLength = 100;
                           displayField.ControlTypeToDisplay = (int)InputWidgetType.TextBox;
                           break;

                        case (int)DalsaTix.Common.Constants.PISQLDataType.sBoolean:
                           displayField.DataType = (int)SQLDataType.SqlBoolean;
                           displayField.ControlTypeToDisplay = (int)InputWidgetType.TextBox;
                           break;
                        // Short and long integers are both exposed as SqlDecimal, not SqlInt.
                        case (int)DalsaTix.Common.Constants.PISQLDataType.sShort:
                           displayField.DataType = (int)SQLDataType.SqlDecimal;
                           displayField.ControlTypeToDisplay = (int)InputWidgetType.TextBox;
                           break;
                        case (int)DalsaTix.Common.Constants.PISQLDataType.sLong:
                           displayField.DataType = (int)SQLDataType.SqlDecimal;
                           displayField.ControlTypeToDisplay = (int)InputWidgetType.TextBox;
                           break;
                        case (int)DalsaTix.Common.Constants.PISQLDataType.sUnicodeString:
                           displayField.DataType = (int)SQLDataType.SqlUnicodeString;
                           displayField.ControlTypeToDisplay = (int)InputWidgetType.TextBox;
                           break;
                        case (int)DalsaTix.Common.Constants.PISQLDataType.sDouble:
                           displayField.DataType = (int)SQLDataType.SqlDouble;
                           displayField.ControlTypeToDisplay = (int)InputWidgetType.TextBox;
                           break;
                        default:
                           displayField.DataType = (int)SQLDataType.SqlVariableLengthString;
                           displayField.ControlTypeToDisplay = (int)InputWidgetType.TextBox;
                           break;
                     }

                     // All fields returned here are tagged as metadata fields, so callers can tell
                     // them apart from the report fields loaded elsewhere.
                     displayField.FieldType = (int)FieldType.MetaDataField;
                     // Builds the column expression from the field position, so position 3 gives
                     // "MD.FIELD3VALUE". It relies on metadata values being stored in columns
                     // numbered by position.
                     displayField.Lookup = "MD.FIELD" + displayField.FieldPosition.ToString(CultureInfo.InvariantCulture) + "VALUE";
                     displayFields.Add(displayField);
                  }
               }
            }
            catch (DbException exception)
            {
               throw ExceptionHandler.CreateSystemException(ErrorCode.GetMessageFailed, exception);
            }
         }

         return displayFields;
      }

      /// <summary>
      /// Gets the data for the selected sql
      /// </summary>
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Predefined Names or values")]
      public void GetTextReportData(string sql, ref DataSet returnData)
      {
         try
         {
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.ProcessIntelligenceDBConnectionString, DatabaseType.SqlServer);

            // The caller's SQL is not executed as given. sqlGenerator rewrites it first, and only
            // the rewritten text is run.
            string checkIsDBAgilityView = sqlGenerator.GetFilterFieldForLookupItem(sql);

            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(checkIsDBAgilityView);

            DataSet mydata = dbAccessor.ExecuteDataSet(dbCommand);
            // The ref argument is replaced with a new DataSet, so whatever the caller passed in is
            // discarded.
            returnData = mydata;
         }

         catch (DbException exception)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.GetMessageFailed, exception);
         }
      }

      /// <summary>
      /// Gets the text report data
      /// </summary>
      [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Predefined Names or values")]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Predefined Names or values")]
      [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Predefined Names or values")]
      [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification = "Predefined Names or values")]
      public void GetTextReportDataAsArray(string sql, ref ArrayList returnData)
      {
         // returnData must already exist because results are appended to it with Add; it is never
         // replaced.
         ArgumentValidator.ValidateForNotNull("returnData", returnData);

         object[,] returnValue = null;
         ArrayList allValues = new ArrayList();

         bool isViewAvailable = false;
         // Matches a whole ISO-style timestamp with no fraction or zone, for example
         // "2002-05-30T09:30:10".
         string regexMatchDate = @"^\d{4}-\d{2}-\d{2}T\d{2}:\d{2}:\d{2}$";

         try
         {
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.ProcessIntelligenceDBConnectionString, DatabaseType.SqlServer);

            string checkIsDBAgilityView = sqlGenerator.GetFilterFieldForLookupItem(sql);

            // Date conversion is switched on only when the rewritten SQL refers to
            // PI_ENTITY_INSTANCE_VIEW. The view appears to return dates as text, which this method
            // turns back into DateTime values.
            if (checkIsDBAgilityView != null && checkIsDBAgilityView.Length > 1
               && checkIsDBAgilityView.IndexOf("PI_ENTITY_INSTANCE_VIEW", StringComparison.Ordinal) > -1)
            {
               isViewAvailable = true;
            }

            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(checkIsDBAgilityView);

            DataSet mydata = dbAccessor.ExecuteDataSet(dbCommand);
            if (mydata != null)
            {
               // Only the first table of the DataSet is used. Extra result sets from the SQL are
               // ignored.
               int totalRows = mydata.Tables[0].Rows.Count;
               int totalColumns = mydata.Tables[0].Columns.Count;
               bool[] validateColumns = null;

               // The first row alone decides which columns hold dates. A column whose first value
               // is a matching string is flagged for every row, and a column whose first value is
               // null or non-matching is never converted.
               if (isViewAvailable && totalRows > 0 && totalColumns > 0)
               {
                  int columnIndex = 0;
                  validateColumns = new bool[totalColumns];
                  DataRow data1 = mydata.Tables[0].Rows[0];

                  foreach (object item in data1.ItemArray)
                  {
                     if (item is string)
                     {
                        string stringData1 = ((string)item).Trim();

                        // check string is in '2002-05-30T09:30:10' format
                        if (System.Text.RegularExpressions.Regex.IsMatch(stringData1, regexMatchDate))
                        {
                           validateColumns[columnIndex] = true;
                        }
                        else
                        {
                           validateColumns[columnIndex] = false;
                        }
                     }
                     else
                     {
                        validateColumns[columnIndex] = false;
                     }

                     columnIndex++;
                  }
               }

               // Each row is copied into its own object array first, because the total number of
               // rows is not known until every row has been read.
               object[] dataValues;
               int cols;

               foreach (DataRow data in mydata.Tables[0].Rows)
               {
                  object data2 = null;
                  cols = 0;
                  dataValues = new object[totalColumns];

                  foreach (object item in data.ItemArray)
                  {
                     data2 = item;

                     // if it is view check else no need to check
                     if (isViewAvailable)
                     {
                        try
                        {
                           object data3 = data2;

                           if (data3 is string)
                           {
                              string stringData2 = ((string)data3).Trim();
                              // The fixed offsets follow the matched layout: for
                              // "2002-05-30T09:30:10", positions 0–3 give 2002, 5–6 give 05, 8–9
                              // give 30, 11–12 give 09, 14–15 give 30 and 17–18 give 10.
                              if (validateColumns[cols])
                              {
                                 data3 = new DateTime(
                                    int.Parse(stringData2.Substring(0, 4), CultureInfo.InvariantCulture),
                                    int.Parse(stringData2.Substring(5, 2), CultureInfo.InvariantCulture),
                                    int.Parse(stringData2.Substring(8, 2), CultureInfo.InvariantCulture),
                                    int.Parse(stringData2.Substring(11, 2), CultureInfo.InvariantCulture),
                                    int.Parse(stringData2.Substring(14, 2), CultureInfo.InvariantCulture),
                                    int.Parse(stringData2.Substring(17, 2), CultureInfo.InvariantCulture));
                              }
                           }

                           // data2 is replaced only after a successful conversion. If an exception
                           // is thrown, the assignment is skipped and the original value is kept.
                           data2 = data3;
                        }
                        catch (UserException)
                        {
                           // do not do anything, supplying same values
                        }
                        catch (FormatException)
                        {
                           // do not do anything, supplying same values
                        }
                        catch (OverflowException)
                        {
                           // do not do anything, supplying same values
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                           // do not do anything, supplying same values
                        }
                     }

                     // data2 is still a string only when it was not converted to a date, so
                     // trimming the original item here never undoes a conversion.
                     if (data2 is string)
                     {
                        data2 = ((string)item).Trim();
                     }

                     // Nulls and database nulls become empty strings, so consumers of the array
                     // never see DBNull.
                     if (data2 == null || data2.GetType().FullName == "System.DBNull")
                     {
                        data2 = string.Empty;
                     }

                     // Binary values, such as ID columns, are converted to their string form so
                     // they match the IDs used in the rest of the model.
                     if (data2 is byte[])
                     {
                        byte[] bytes = (byte[])data2;
                        data2 = BinaryConverter.ConvertByteToString(bytes);
                     }

                     if (data2 is decimal)
                     {
                        // Decimals are rounded to two places by formatting and parsing again. For
                        // example, 3.14159 becomes "3.14" and then 3.14m.
                        data2 = decimal.Parse(((decimal)data2).ToString("0.00", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                     }

                     dataValues[cols] = data2;

                     cols++;
                  }

                  allValues.Add(dataValues);
               }

               // The row arrays are copied into a rectangular [rows, columns] array. Every row has
               // exactly totalColumns entries because each comes from the same table.
               returnValue = new object[allValues.Count, totalColumns];
               for (int row = 0; row < allValues.Count; row++)
               {
                  object[] dt = (object[])allValues[row];
                  for (int col = 0; col < totalColumns; col++)
                  {
                     returnValue[row, col] = dt[col];
                  }
               }

               // A query that returns no rows adds nothing, so callers see an unchanged list
               // rather than an empty array.
               if (allValues.Count > 0)
               {
                  returnData.Add(returnValue);
               }
            }
         }

         catch (DbException exception)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.GetMessageFailed, exception);
         }
      }

      /// <summary>
      /// generated sql script for report 
      /// </summary>
      /// <param name="sessionId">session id</param>
      /// <param name="report">report</param>
      /// <param name="dataAccessLevelRights">access level rights</param>
      /// <param name="processIntelligenceConnection">whether it is processintelligence or not</param>
      /// <param name="subordinateDataAccessLevelRights">sub role rights</param>
      /// <returns>sql script string for report generated</returns>  
      public string GenerateTextReportSQLScript(
          string sessionId, Report report, short dataAccessLevelRights, bool processIntelligenceConnection, short subordinateDataAccessLevelRights)
      {
         string reportGeneratedSql = string.Empty;

         // This is a thin pass-through; all SQL generation, including how the access-level rights
         // restrict rows, happens in sqlGenerator.
         reportGeneratedSql = sqlGenerator.GenerateTextReportSQLScript(sessionId, report, dataAccessLevelRights, processIntelligenceConnection, subordinateDataAccessLevelRights);

         return reportGeneratedSql;
      }

      /// <summary>
      /// Check whether Higher version is published or not
      /// </summary>
      public bool IsHigherVersionPublished(string reportId, double version)
      {
         // An empty or null report ID is rejected before any connection is opened.
         ArgumentValidator.ValidateStringForNotNullOrEmpty("ReportId", reportId);
         string sql = string.Empty;
         double status = 0;
         bool retValue = false;

         try
         {
            // Status = 1 selects published rows. Any published row with a version above the given
            // one makes the report out of date.
            sql = @"SELECT VERSION FROM REPORT
								WHERE ID = @ID AND VERSION > @Version AND Status = 1";

            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql);

            dbAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(reportId));
            // The version is sent as an integer. Convert.ToInt32 rounds half to even, so 2.5 is
            // sent as 2 and 3.5 as 4, and the comparison is made against that whole number.
            dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Int32, Convert.ToInt32(version, CultureInfo.InvariantCulture));

            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
               // Only the first row is needed: the query is used as an existence check, and the
               // version number it returns doubles as the flag.
               if (reader.Read())
               {
                  status = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
               }
            }
         }
         catch (DbException exception)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.GetMessageFailed, exception);
         }

         // No matching row leaves status at 0 and gives false. The same happens if the matched
         // version is itself 0.
         if (status > 0)
         {
            retValue = true;
         }
         else
         {
            retValue = false;
         }

         return retValue;
      }

      /// <summary>
      /// Gets all the checklists from the database
      /// </summary>
      public ChecklistSummaryCollection GetChecklistSummaries()
      {
         ChecklistSummaryCollection checkListCollection = new ChecklistSummaryCollection();

         try
         {
            // Checklist templates come from the main database and are sorted by the text shown to
            // users, not by their internal name.
            string sqltext = @"SELECT NAME, DISPLAY_TEXT FROM CHECKLIST_TEMPLATE WITH (NOLOCK)
                            ORDER BY DISPLAY_TEXT ASC";
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqltext.ToString());
            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
               while (reader.Read())
               {
                  ChecklistSummary checkListSummary = new ChecklistSummary();
                  checkListSummary.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                  checkListSummary.DisplayText = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                  checkListCollection.Add(checkListSummary);
               }
            }

            return checkListCollection;
         }
         catch (DbException exception)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.GetMessageFailed, exception);
         }
      }

      /// <summary>
      /// Gets all available versions for the report
      /// </summary>
      /// <returns>A collection of all available reports - one Report for each version</returns>
      public ReportEntityCollection GetReportVersionsForDesign(string reportId)
      {
         ReportEntityCollection reports = new ReportEntityCollection();

         try
         {
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

            // The version is cast to double precision so it can be read straight into
            // ReportEntity.Version. The left outer join keeps reports whose last modifying user
            // has no AW_RESOURCE row.
            string sqlCmd = @"SELECT REP.ID, REP.NAME, REP.DESCRIPTION, WORK.RESOURCE_NAME, REP.LAST_MODIFIED_DATE_TIME,
                        CAST(REP.VERSION AS DOUBLE PRECISION) VERSION,REP.PURPOSE,REP.STATUS
                            FROM REPORT REP WITH (NOLOCK)
                            LEFT OUTER JOIN AW_RESOURCE WORK  WITH (NOLOCK) ON REP.LAST_MODIFIED_BY_USER = WORK.RESOURCE_ID
                     WHERE REP.NAME != @ReportName
                     AND REP.ID = @ID
                     ORDER BY REP.VERSION DESC";

            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCmd);

            dbAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(reportId));
            // Binding an empty string for @ReportName excludes version rows whose name is an empty
            // string.
            dbAccessor.AddInParameter(dbCommand, "@ReportName", DbType.String, string.Empty);

            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
               while (reader.Read())
               {
                  ReportEntity report = new ReportEntity();

                  report.ID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                  report.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                  if (!reader.IsDBNull(2))
                  {
                     report.Description = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                  }

                  if (!reader.IsDBNull(3))
                  {
                     report.LastModifiedBy = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                  }
                  else
                  {
                     // A null resource name means the left join found no user, so a placeholder
                     // label is shown instead of a blank.
                     report.LastModifiedBy = "Unknown";
                  }

                  // The modification date and version are read without null checks; only
                  // description, resource name, purpose and status are treated as nullable.
                  report.DateTimeModified = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                  report.Version = Convert.ToDouble(reader.GetColumnValue(5), CultureInfo.InvariantCulture);

                  if (!reader.IsDBNull(6))
                  {
                     report.Purpose = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                  }

                  if (!reader.IsDBNull(7))
                  {
                     // When STATUS is null, Status keeps the default value of a new ReportEntity.
                     report.Status = Convert.ToInt16(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                  }

                  reports.Add(report);
               }
            }

            return reports;
         }
         catch (DbException exception)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.GetMessageFailed, exception);
         }
      }

      /// <summary>
      /// Check whether the report awaiting publish is there or not
      /// </summary>
      public bool IsReportStatusAwaitingPublication(string reportId, double version)
      {
         ArgumentValidator.ValidateStringForNotNullOrEmpty("ReportId", reportId);
         string sql = string.Empty;
         double status = 0;
         bool retValue = false;

         try
         {
            // Exactly one version is matched, so ExecuteScalar reads the status of that row.
            sql = @" SELECT Status FROM REPORT
								WHERE ID = @ID AND VERSION = @Version";

            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql);

            dbAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(reportId));
            // As in IsHigherVersionPublished, the version is rounded to a whole number before the
            // match, so a fractional version such as 1.5 looks up version 2.
            dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Int32, Convert.ToInt32(version, CultureInfo.InvariantCulture));
            status = Convert.ToDouble(dbAccessor.ExecuteScalar(dbCommand), CultureInfo.InvariantCulture);
            // The numeric status is compared through its invariant string form. Only "2" yields
            // true; any other value, including ones not listed, leaves retValue false.
            switch (Convert.ToString(status, CultureInfo.InvariantCulture))
            {
               case "0":
                  retValue = false; // Draft
                  break;
               case "1":
                  retValue = false; // Ready to Publish
                  break;
               case "2":
                  retValue = true; // Awaiting Publication
                  break;
            }
         }
         catch (DbException exception)
         {
            throw ExceptionHandler.CreateSystemException(ErrorCode.GetMessageFailed, exception);
         }

         return retValue;
      }
   }
}
