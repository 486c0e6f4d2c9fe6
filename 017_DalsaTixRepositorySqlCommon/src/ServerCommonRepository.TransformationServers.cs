/*
 * Selects a transformation server node for a caller and performs single-table updates to
 * server-wide settings, batch timeouts, the product version, an export document counter,
 * localisation data, rule-logging configuration and recent items. Node selection builds an UPDATE
 * ... OUTPUT statement that claims the least recently accessed matching row under row locks. If no
 * row can be claimed, it polls every 100 ms while a COUNT query still finds candidate rows. The
 * other methods follow one pattern: open a new DatabaseAccessor on MainDBConnectionString, build a
 * text command, bind typed parameters, execute, and wrap any DbException as a
 * DATA_ACCESS_EXCEPTION system exception. The only state the methods share is that connection
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.RecentItems;
using System.Globalization;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using System.Xml;
using DalsaTix.Common.ErrorHandling;
using System.Threading;
using Agility.Common.Validation;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// This is a data accessor class for maintaining the tables in the Database.
    /// Having this abstraction will let us add more DBMSs. 
    /// </summary>
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        /// <summary>
        /// This method will get the least busy transformation server node and writes to DB all that we need to know
        /// will issue a error if more nodes are making acess or writing to the DB causing a concurrent issue.
        /// </summary>
        /// <param name="transServerNodeSyncType">transServerNodeSyncType is Provider type(PULL,PUSH or CAPTURE_DESIGN)</param>
        /// <returns>An instance of the TransformationServer object</returns>
        public TransformationServer GetTransformationServerInstance(TransServerNodeSyncType transServerNodeSyncType)
        {
            // Stays null until a row is claimed; a null after the polling loop becomes the
            // GET_NEXT_TRANSFORMATION_SERVER_ERROR thrown below.
            TransformationServer server = null;
            try
            {
                // The subquery picks the single row with the oldest LAST_TIME_ACCESSED, and the
                // outer UPDATE stamps it and returns its ID and URL through OUTPUT. READPAST makes
                // concurrent callers skip rows another transaction has locked instead of waiting
                // on them. UPDLOCK and ROWLOCK keep two callers from claiming the same row. The
                // statement is left open at the subquery so a filter and the closing ORDER BY can
                // be appended.
                string transformationServerSQL = @"UPDATE TRANS_SERVER_INSTANCE SET LAST_TIME_ACCESSED = @LastAccessedTime
                                OUTPUT INSERTED.ID, INSERTED.URL
                                FROM TRANS_SERVER_INSTANCE WITH (ROWLOCK, READPAST, UPDLOCK)
                                WHERE ID IN (SELECT TOP(1) (ID) FROM TRANS_SERVER_INSTANCE WITH
                                (ROWLOCK, READPAST, UPDLOCK)";

                string whereClause;

                // The filter starts with WHERE because the subquery text has no condition yet.
                // PULL adds no filter, so any row qualifies; CAPTURE_DESIGN needs the
                // capture-design flag; PUSH and every other value fall to the default and need the
                // push-activity flag.
                switch (transServerNodeSyncType)
                {
                    case TransServerNodeSyncType.CAPTURE_DESIGN :
                        whereClause = " WHERE CAPTURE_DESIGN_PROVIDER = 1";
                        break;

                    case TransServerNodeSyncType.PULL :
                        whereClause = string.Empty;
                        break;

                    default:
                        whereClause = " WHERE PUSH_ACTIVITY_PROVIDER = 1";
                        break;                    
                }

                // Closes the subquery; for CAPTURE_DESIGN this gives "... (ROWLOCK, READPAST,
                // UPDLOCK) WHERE CAPTURE_DESIGN_PROVIDER = 1 ORDER BY LAST_TIME_ACCESSED)".
                transformationServerSQL = transformationServerSQL + whereClause + " ORDER BY LAST_TIME_ACCESSED)";
                
                
                // The false argument selects the row-claiming mode, whose result is cast to a
                // TransformationServer; null means no row could be claimed, either because none
                // match or because READPAST skipped every locked one.
                server = (DalsaTix.Core.Model.Server.TransformationServer)CheckOrSelectTSInstance(transformationServerSQL, false);

                // if none found, lets wait for  other to finish.
                if (server == null)
                {
                    int recordCount = 0;
                    // NOLOCK lets this count read rows that other callers hold locked, so it tells
                    // "all candidates are busy" apart from "no candidates exist". The switch below
                    // repeats the same filter so both queries count the same rows.
                    string checkTSInstanceSql = @"SELECT COUNT(ID) FROM TRANS_SERVER_INSTANCE WITH
                                (NOLOCK)";

                    switch (transServerNodeSyncType)
                    {
                        case TransServerNodeSyncType.CAPTURE_DESIGN:
                            whereClause = " WHERE CAPTURE_DESIGN_PROVIDER = 1";
                            break;

                        case TransServerNodeSyncType.PULL:
                            whereClause = string.Empty;
                            break;

                        default:
                            whereClause = " WHERE PUSH_ACTIVITY_PROVIDER = 1";
                            break;
                    }
                    checkTSInstanceSql = checkTSInstanceSql + whereClause;
                    // The true argument selects the count mode, whose result is cast to int.
                    recordCount = (int)CheckOrSelectTSInstance(checkTSInstanceSql, true);
                    // Retries only while candidates exist. If the count drops to 0, for example
                    // because matching rows are deleted or their provider flag is cleared, the
                    // loop ends with server still null. There is no retry limit, so the loop runs
                    // for as long as every matching row stays locked.
                    while ((server == null) && (recordCount != 0))
                    {
                        // Waits 100 ms between attempts so locks held by other callers can be
                        // released.
                        Thread.Sleep(100);
                        server = (DalsaTix.Core.Model.Server.TransformationServer)CheckOrSelectTSInstance(transformationServerSQL, false);
                        if (server == null)
                        {
                            recordCount = (int)CheckOrSelectTSInstance(checkTSInstanceSql, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure inside the try, including a failed cast of a query result, is
                // reported as a data access error with the original exception attached.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_ACCESS_EXCEPTION, ex);
            }
            // This check sits outside the try, so the no-server error is not rewrapped as
            // DATA_ACCESS_EXCEPTION.
            if (server == null)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GET_NEXT_TRANSFORMATION_SERVER_ERROR, null);
            }
            return server;
        }

        /// <summary>
        /// This method will try to fetch an instance of transformation server that was not in the specified list.
        /// </summary>
        /// <param name="listToExclude">The list of transformaiton servers to exlcude, while fetching.</param>
        /// <returns>Returns an instance of a transformation server that is not present in the specified list.</returns>
        public TransformationServer GetTransformationServerInstanceWithListToExclude(ICollection<TransformationServer> listToExclude, TransServerNodeSyncType transServerNodeSyncType)
        {
            // Validation runs before the try, so a null list fails validation directly and is not
            // converted to a data access error.
            ArgumentValidator.ValidateForNotNull("listToExclude", listToExclude);

            // An empty list is delegated to the unfiltered method. This is needed because building
            // the exclusion text from zero items would remove the opening "(" and leave the
            // malformed "NOT IN )".
            if (listToExclude.Count == 0)
            {
                return this.GetTransformationServerInstance(transServerNodeSyncType);
            }

            TransformationServer server = null;
            
            try
            {
                // Builds a T-SQL binary literal for each excluded server by keeping only the
                // hexadecimal digits of its ID; a null ID contributes just "0x". Example: IDs
                // "AB-12" and "CD" give "(0xAB12,0xCD,", which the next two lines turn into
                // "(0xAB12,0xCD)".
                string listToExcludeSql = listToExclude.Aggregate("(", 
                    (current, server1) => current + "0x" + new string((server1.ID ?? string.Empty).Where(Uri.IsHexDigit).ToArray()) + ",");
                // Drops the trailing comma left by the last item before the closing parenthesis is
                // appended.
                listToExcludeSql = listToExcludeSql.Remove(listToExcludeSql.Length - 1);
                listToExcludeSql += ")";

                // Same claiming statement as the unfiltered method, but the subquery already has a
                // WHERE for the exclusion list. The provider filters below therefore start with
                // AND instead of WHERE.
                string transformationServerSQL = @"UPDATE TRANS_SERVER_INSTANCE SET LAST_TIME_ACCESSED = @LastAccessedTime
                                OUTPUT INSERTED.ID, INSERTED.URL
                                FROM TRANS_SERVER_INSTANCE WITH (ROWLOCK, READPAST, UPDLOCK)
                                WHERE ID IN (SELECT TOP(1) (ID) FROM TRANS_SERVER_INSTANCE WITH
                                (ROWLOCK, READPAST, UPDLOCK) WHERE ID NOT IN " + listToExcludeSql;

                string whereClause;

                switch (transServerNodeSyncType)
                {
                    case TransServerNodeSyncType.CAPTURE_DESIGN:
                        whereClause = " AND CAPTURE_DESIGN_PROVIDER = 1";
                        break;

                    case TransServerNodeSyncType.PULL:
                        whereClause = string.Empty;
                        break;

                    default:
                        whereClause = " AND PUSH_ACTIVITY_PROVIDER = 1";
                        break;
                }
                
                transformationServerSQL = transformationServerSQL + whereClause + " ORDER BY LAST_TIME_ACCESSED)";
                
                // Unlike the unfiltered method, this method returns null rather than throwing when
                // the polling ends without claiming a row, so callers must handle a null result.
                server = (TransformationServer)this.CheckOrSelectTSInstance(transformationServerSQL, false);

                // if none found, lets wait for  other to finish.
                if (server == null)
                {
                    // The count uses the same exclusion list and provider filter as the claiming
                    // statement. Waiting therefore stops once every remaining candidate is
                    // excluded.
                    string checkTSInstanceSql = @"SELECT COUNT(ID) FROM TRANS_SERVER_INSTANCE WITH
                                (NOLOCK) WHERE ID NOT IN " + listToExcludeSql;

                    switch (transServerNodeSyncType)
                    {
                        case TransServerNodeSyncType.CAPTURE_DESIGN:
                            whereClause = " AND CAPTURE_DESIGN_PROVIDER = 1";
                            break;

                        case TransServerNodeSyncType.PULL:
                            whereClause = string.Empty;
                            break;

                        default:
                            whereClause = " AND PUSH_ACTIVITY_PROVIDER = 1";
                            break;
                    }

                    checkTSInstanceSql = checkTSInstanceSql + whereClause;

                    // The count and claim calls inside this try are wrapped as
                    // DATA_ACCESS_EXCEPTION by the catch below, like in the unfiltered method.
                    int recordCount = (int)this.CheckOrSelectTSInstance(checkTSInstanceSql, true);
                    // Same 100 ms polling as the unfiltered method, including the lack of a retry
                    // limit while candidates remain locked.
                    while ((server == null) && (recordCount != 0))
                    {
                        Thread.Sleep(100);
                        server = (TransformationServer)this.CheckOrSelectTSInstance(transformationServerSQL, false);
                        if (server == null)
                        {
                            recordCount = (int)this.CheckOrSelectTSInstance(checkTSInstanceSql, true);
                        }
                    }    
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_ACCESS_EXCEPTION, exception);
            }
            // Either a claimed server or null, when no non-excluded candidate rows were found.
            return server;
        }

        /// <summary>
        /// This method will update the batch session timeout on the database.
        /// </summary>
        /// <param name="batchId">The batch id.</param>
        /// <param name="dueDateTime">The due date time.</param>
        public void UpdateBatchSessionTimeout(string batchId, DateTime dueDateTime)
        {
            try
            {
                // Validation runs inside the try, but the catch only handles DbException, so a
                // validation failure is not converted to a data access error.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("batchId", batchId);

                // write the database method.
                string databaseMethod = @"UPDATE WORKER_TASK SET DUE_DATE_TIME = @DueDateTime, MACHINE_NAME = @Machinename WHERE ID = @BatchId";

                // now execute this against the database.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseMethod);

                // set the database parameters.
                databaseAccessor.AddInParameter(databaseCommand, "@DueDateTime", DbType.DateTime, dueDateTime);
                // WORKER_TASK.ID is binary, so the string batch ID is converted to bytes before
                // binding. The update also records GlobalSettings.MachineName as the machine that
                // last extended the timeout.
                databaseAccessor.AddInParameter(databaseCommand, "@BatchId", DbType.Binary, BinaryConverter.ConvertStringToByte(batchId));
                databaseAccessor.AddInParameter(databaseCommand, "@Machinename", DbType.String, GlobalSettings.MachineName);

                // lets execute the statement.
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_ACCESS_EXCEPTION, exception);
            }
        }

        /// <summary>
        /// Updates the version of the product in the database
        /// </summary>
        /// <param name="version">new version to update in DB</param>
        public void UpdateProductVersion(string version)
        {
            ArgumentValidator.ValidateForNotNull("version", version);
            // Has no WHERE clause, so every row in DB_VERSION receives the new version. An empty
            // string passes the null-only validation and is written as-is.
            string databaseMethod = @"UPDATE DB_VERSION SET PRODUCT_VERSION = @Version";
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseMethod);
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.String, version);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_ACCESS_EXCEPTION, exception);
            }
        }

        /// <summary>
        /// this method returns a current export document ID.
        /// </summary>
        /// <returns>return the current export document ID.</returns>
        public int UpdateCurrentExportDocumentId()
        {
            // Default result, returned when the output parameter comes back null or empty, for
            // example when EXPORT_CONNECTOR_DOCUMENT has no row for the UPDATE to touch.
            int outUniqueID = 1;
          
            // In one locked statement this reads the current ID into @OutUniqueID and advances the
            // counter; column references in SET use the pre-update value, so the caller gets the
            // ID before the increment. Once the stored value reaches @MaximumUniqueID it restarts
            // at @IncrementBy: 2147483645 is returned and stored as 2147483646, and the next call
            // returns 2147483646 and stores 1.
            string databaseMethod = @"UPDATE EXPORT_CONNECTOR_DOCUMENT WITH (ROWLOCK, UPDLOCK) SET @OutUniqueID = CURRENT_DOC_ID, CURRENT_DOC_ID = 
                            (CASE WHEN CURRENT_DOC_ID < @MaximumUniqueID THEN CURRENT_DOC_ID + @IncrementBy ELSE @IncrementBy END)";
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseMethod);
                // An increment of 1 and a ceiling one below Int32.MaxValue keep CURRENT_DOC_ID + 1
                // from overflowing an int column.
                databaseAccessor.AddInParameter(databaseCommand, "@IncrementBy", DbType.Int32, 1);
                databaseAccessor.AddInParameter(databaseCommand, "@MaximumUniqueID", DbType.Int32, 2147483646);
                databaseAccessor.AddOutParameter(databaseCommand, "@OutUniqueID", DbType.Int32, 2147483647);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Output values are filled in only once the reader is closed.
                    reader.Close();
                    // The output value is read only after the reader has been closed, because that
                    // is when the provider fills it in.
                    object parameterValue = databaseAccessor.GetOutputParameterValue(databaseCommand, "@OutUniqueID");

                    // Converts through the string form with the invariant culture so the parse
                    // does not depend on the server's regional settings.
                    if (parameterValue != null && !String.IsNullOrEmpty(parameterValue.ToString()))
                    {
                        outUniqueID = Convert.ToInt32(parameterValue.ToString(), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_ACCESS_EXCEPTION, exception);
            }
            return outUniqueID;
        }

        /// <summary>
        /// API to update localisation data for a DM entity localisation associated to the default language.
        /// </summary>
        /// <param name="ownerId">ownerId of the localised strings.</param>
        /// <param name="language">language of the localised strings</param>
        /// <param name="localisedStringCollection">localisedStringCollection which has to be stored</param>
        public void UpdateLocalisationData(string ownerId, string language, LocalisedStringCollection localisedStringCollection)
        {
            ArgumentValidator.ValidateForNotNull("localisedStringCollection", localisedStringCollection);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("language", language);
            string databaseMethod = string.Empty;
            try
            {
                // The localised strings are stored as generated ResX XML and bound below as an Xml
                // parameter.
                string localisationStringResXData = DalsaTix.Core.Localization.ResXDataGenerator.GenerateFormResXData(localisedStringCollection);

                databaseMethod = @"UPDATE UI_LOCALISATION SET LOCALISED_STRINGS = @LocalisedStrings
                        WHERE OWNER_ID = @OwnerId AND VERSION = @Version AND LANGUAGE = @Language";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseMethod);
                // Only the version 0 row is targeted. If no row matches owner, version and
                // language, the update changes nothing, because the affected-row count is not
                // checked.
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, 0); //Only support version 0 localisation

                databaseAccessor.AddInParameter(databaseCommand, "@LocalisedStrings", DbType.Xml, localisationStringResXData);
                databaseAccessor.AddInParameter(databaseCommand, "@Language", DbType.String, language);
                // OWNER_ID is binary, so the string owner ID is converted to bytes in the same way
                // as other IDs in this file.
                databaseAccessor.AddInParameter(databaseCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));
                databaseAccessor.ExecuteNonQuery(databaseCommand);

                // Identifies the same owner and version 0, so the follow-up call below works on
                // the row that was just written.
                LocalisationIdentity lId = new LocalisationIdentity();
                lId.Id = ownerId;
                lId.Version = 0;

                // we need to do this only for primary language as we are updating for default language.
                UpdateLocalisationStringsForSupportingLanguages(lId, localisedStringCollection);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_ACCESS_EXCEPTION, exception);
            }
        }
        
        /// <summary>
        /// This Api will update the all resources of the admin groups user to ui change password on next logon.
        /// </summary>
        /// <param name="resource">Resource identity of the User.</param>
        public void ForceAllUsersToChangePasswordOnNextLogon(ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The resource argument is only null-checked; the internal helper receives just
                // the new accessor and performs the update.
                UpdateChangePasswordOnNextLogonForAllResourcesInternal(databaseAccessor);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_ACCESS_EXCEPTION, exception);
            }
        }

        /// <summary>
        /// This method will update database boolean value the determines whether to user federated authentication.
        /// </summary>
        /// <param name="useFederatedAuthentication">True if we want to use federated authentication else false.</param>
        public void UpdateFederatedAuthenticationSetting(bool useFederatedAuthentication)
        {
            try
            {
                // write the database method.
                string databaseMethod = @"UPDATE SERVER_DATA 
                           SET USE_FEDERATED_AUTHENTICATION=@UseFederatedAuthentication";

                // now execute this against the database.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The statement has no WHERE clause, so the flag is written to every SERVER_DATA
                // row. The bool is bound as an Int16 parameter.
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseMethod);

                databaseCommand = databaseAccessor.GetSqlStringCommand(databaseMethod);

                // set the database parameters.
                databaseAccessor.AddInParameter(databaseCommand, "@UseFederatedAuthentication", DbType.Int16, useFederatedAuthentication);

                // lets execute the statement.
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_ACCESS_EXCEPTION, exception);
            }
        }

        /// <summary>
        /// This method will update the upgrade stamp stored in the database.
        /// </summary>
        /// <param name="upgradeStamp">The upgrade stamp; null or empty clears it.</param>
        public void UpdateUpgradeTimestamp(string upgradeStamp)
        {
            try
            {
                // write the database method.
                string databaseMethod = @"UPDATE SERVER_DATA 
                           SET UPGRADE_STAMP = @UpgradeStamp";

                // now execute this against the database.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseMethod);

                databaseCommand = databaseAccessor.GetSqlStringCommand(databaseMethod);

                // set the database parameters.
                if (string.IsNullOrEmpty(upgradeStamp))
                {
                    // A null or empty stamp is stored as SQL NULL, which clears the column rather
                    // than saving an empty string.
                    databaseAccessor.AddInParameter(databaseCommand, "@UpgradeStamp", DbType.String, DBNull.Value);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@UpgradeStamp", DbType.String, upgradeStamp);
                }
                // lets execute the statement.
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_ACCESS_EXCEPTION, exception);
            }
        }
        
        /// <summary>
        /// This methods updates the hot key mappings
        /// </summary>
        /// <param name="serverSettings">The serversettings</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1702:CompoundWordsShouldBeCasedCorrectly", 
            MessageId = "HotKey", 
            Justification = "ok")]
        public void UpdateHotKeyMappings(ServerSettings serverSettings)
        {
            ArgumentValidator.ValidateForNotNull("serverSettings", serverSettings);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // write the database method.
                string databaseMethod = @"UPDATE SERVER_DATA 
                                SET 
                               SERVER_SETTINGS = @SrvSettings,
                               LAST_MODIFIED_DATE = @LastModifiedDate,
                               LAST_MODIFIED_BY = @LastModifiedBy
                               WHERE LAST_MODIFIED_DATE = @OriginalLastModifiedDate";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(databaseMethod);

                // Serialize the serverentity
                string serialisedSrvSettings = XmlConverter.ConvertToXml(serverSettings.ServerEntity);

                // generate the wrapper tags.
                StringBuilder settings = new StringBuilder();
                // The serialized entity is wrapped in a ServerSettingsServerEntity element so
                // SERVER_DATA.SERVER_SETTINGS holds one root element.
                settings.Append("<ServerSettingsServerEntity>");
                // Removes the UTF-16 XML declaration from the serializer output, because a
                // declaration cannot appear inside the wrapper element. Any other declaration text
                // would be left unchanged.
                serialisedSrvSettings = serialisedSrvSettings.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", string.Empty);
                settings.Append(serialisedSrvSettings);
                settings.Append("</ServerSettingsServerEntity>");
                // now execute this against the database.
                databaseAccessor.AddInParameter(databaseCommand, "@SrvSettings", DbType.String, settings.ToString());

                // An unset date is replaced with the current local time. This change is made on
                // the caller's ServerSettings object, so it is still visible after the call.
                if (serverSettings.LastModifiedDate == default(DateTime))
                {
                    serverSettings.LastModifiedDate = DateTime.Now;
                }
                
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, serverSettings.LastModifiedDate);
                // The WHERE clause matches only when the stored LAST_MODIFIED_DATE equals this
                // value. Both date parameters come from the same property, so the caller must pass
                // the date it last read.
                databaseAccessor.AddInParameter(databaseCommand, "@OriginalLastModifiedDate", DbType.DateTime, serverSettings.LastModifiedDate);

                // LAST_MODIFIED_BY is binary, so the user ID string is converted to bytes.
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(serverSettings.LastModifiedBy));
                
                int recordsUpdated = databaseAccessor.ExecuteNonQuery(databaseCommand);
                // Zero affected rows means the stored date no longer matches, for example because
                // another save changed it. This is reported to the user as
                // SAVE_FAILED_RECORD_MODIFIED instead of failing silently.
                if (recordsUpdated <= 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SAVE_FAILED_RECORD_MODIFIED, null);
                }

            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_ACCESS_EXCEPTION, exception);
            }

        }
        
        /// <summary>
        /// Persists rule logging configs
        /// </summary>
        /// <param name="logging">the business rule logging config</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Globalization",
            "CA1305:SpecifyIFormatProvider", 
            MessageId = "System.String.Format(System.String,System.Object,System.Object)", 
            Justification = "ok")]
        public void UpdateLoggingConfig(RuleLoggingConfig logging)
        {
            ArgumentValidator.ValidateForNotNull("logging", logging);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("logging.Id", logging.Id);

            //Update BUSINESS_RULE_LOGGING table with the given config. if the update fails, this means that the configuration is for an operator
            //in which case we simply insert it
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The update is tried first and only changes a rule that already has a logging
                // row. The same helper builds the command for this statement and for the insert
                // below, so both get the same base parameters from the logging object.
                string ruleLoggingUpdateString = @"UPDATE BUSINESS_RULE_LOGGING SET LOGGING_STATUS = @LoggingStatus, LAST_MODIFIED_BY_USER = @LastmodifiedUser, LAST_MODIFIED_DATE = @LastModifiedDate WHERE RULE_ID = @RuleId";
                DatabaseCommand command = this.BuildBusinessRuleLoggingSQL(logging, databaseAccessor, ruleLoggingUpdateString);
                // Zero affected rows means no logging row exists yet for this rule ID, so one is
                // inserted instead.
                if (databaseAccessor.ExecuteNonQuery(command) <= 0)
                {
                    //Modification to the existing row failed, try inserting an entry into the BUSINESS_RULE_LOGGING table
                    string ruleLoggingInsertString = @"INSERT INTO BUSINESS_RULE_LOGGING SELECT BR.UNIQUE_ID, @LoggingStatus, @LastmodifiedUser, @LastModifiedDate
                                            FROM BUSINESS_RULE BR JOIN BUSINESS_PROCESS BP ON BR.PROCESS_ID = BP.PROCESS_ID AND BR.VERSION = BP.VERSION WHERE 
                                            BR.UNIQUE_ID =@RuleId AND BP.PROCESS_TYPE IN (@FlowRuleProcessType, @DTProcessType, @DecisionTableRuleType, @DigitalAssistantRuleType) AND BP.STATUS=@ProcessStatus 
                                            AND BP.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS BP2 WITH (NOLOCK) WHERE BR.PROCESS_ID = BP2.PROCESS_ID)";
                    // The insert copies the rule's UNIQUE_ID from BUSINESS_RULE. A row is produced
                    // only when the rule belongs to the latest version of its process, that
                    // process has status New, and its type is flow rule, DT process,
                    // decision-table rule or digital-assistant rule.
                    command = this.BuildBusinessRuleLoggingSQL(logging, databaseAccessor, ruleLoggingInsertString);

                    // Enum values are converted to Int16 to match the SMALLINT-style parameters
                    // used for the status and type comparisons.
                    databaseAccessor.AddInParameter(command, "@ProcessStatus", DbType.Int16, Convert.ToInt16(ProcessStatusType.New, CultureInfo.InvariantCulture));
                    databaseAccessor.AddInParameter(command, "@FlowRuleProcessType", DbType.Int16, Convert.ToInt16(ProcessType.BPM_FLOW_RULE, CultureInfo.InvariantCulture));
                    databaseAccessor.AddInParameter(command, "@DTProcessType", DbType.Int16, Convert.ToInt16(ProcessType.BPM_DT_PROCESS, CultureInfo.InvariantCulture));
                    databaseAccessor.AddInParameter(command, "@DecisionTableRuleType", DbType.Int16, Convert.ToInt16(ProcessType.BPM_DT_RULE, CultureInfo.InvariantCulture));
                    databaseAccessor.AddInParameter(command, "@DigitalAssistantRuleType", DbType.Int16, Convert.ToInt16(ProcessType.BPM_DA_RULE, CultureInfo.InvariantCulture));
                

                    // No row inserted means the rule ID failed the join, version, status or type
                    // conditions, so it is rejected as not being a workflow rule.
                    if (databaseAccessor.ExecuteNonQuery(command) <= 0)
                    {
                        throw new UserException(ErrorStrings.GetErrorString(ErrorCode.RULE_NOT_A_WORKFLOW_RULE));
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Saves the recent item to the database.
        /// </summary>
        /// <param name="resourceIdentity">the resource for the recent item</param>
        /// <param name="recentItem">the recent item</param>
        public void SaveRecentItem(ResourceIdentity resourceIdentity, RecentItem recentItem)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("recentItem", recentItem);

            try
            {
                // The existence check decides between updating the stored item and inserting a new
                // one, so the same item ID is not stored twice for a resource.
                bool isCurrentItemExists = this.CheckIfCurrentRecentItemAlreadyExits(resourceIdentity, recentItem.Identity);

                string recentItemSql = string.Empty;

                if (isCurrentItemExists)
                {
                    recentItemSql = @"UPDATE RECENT_ITEM SET LAST_ACCESSED_DATE = @lastAccessedDate, NAME = @name, ITEM_TYPE = @itemType WHERE 
                            ITEM_ID = @itemId AND RESOURCE_ID = @resourceId";
                }
                else
                {
                    // The per-resource limit is enforced before the insert, so the helper can
                    // remove older entries to make room. The update path skips this step because
                    // it does not add a row.
                    this.CheckForMaxCountAndPerformDeleteRecentItem(resourceIdentity);
                    //Insert the item into database
                    recentItemSql = @"INSERT INTO RECENT_ITEM(ITEM_ID, NAME, ITEM_TYPE, LAST_ACCESSED_DATE, RESOURCE_ID) VALUES(@itemId, @name, @itemType,
                           @lastAccessedDate, @resourceId)";
                }

                // The same parameter set serves both statements: the update uses item and resource
                // IDs in its WHERE clause, and the insert uses all five as column values.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand recentItemCommand = databaseAccessor.GetSqlStringCommand(recentItemSql);
                databaseAccessor.AddInParameter(recentItemCommand, "@itemId", DbType.Binary, BinaryConverter.ConvertStringToByte(recentItem.Identity.Id));
                databaseAccessor.AddInParameter(recentItemCommand, "@name", DbType.String, recentItem.Identity.Name);
                // The item type is bound as Int16 and the access date is always set to the current
                // local time, whatever it was before.
                databaseAccessor.AddInParameter(recentItemCommand, "@itemType", DbType.Int16, recentItem.RecentItemType);
                databaseAccessor.AddInParameter(recentItemCommand, "@lastAccessedDate", DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(recentItemCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                databaseAccessor.ExecuteNonQuery(recentItemCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_ACCESS_EXCEPTION, exception);
            }
        }
    }     
}
