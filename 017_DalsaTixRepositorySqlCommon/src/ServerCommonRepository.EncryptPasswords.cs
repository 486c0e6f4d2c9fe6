/*
 * Updates the server's main database through a new DatabaseAccessor created in each call: machine
 * status rows, per-document-type zoom settings, failed worker tasks and the stored server
 * settings. A group of methods moves stored secrets (web service passwords, import connection and
 * source credentials, the SMTP password) from an old security key to a new one. Each of them loads
 * the current objects, rewrites the secret fields as hex strings and writes the serialized XML
 * back row by row. Server-settings methods share one read-modify-write cycle:
 * InternalGetServerSettings loads the whole entity, a few properties change, and
 * InternalUpdateServerSettings saves it. Most methods turn a DbException into a system exception
 * with ErrorCode.Database, while other exceptions pass through unchanged.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.References;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ServerCommonRepository
        : BaseRepository, IServerRepository
    {
        /// <summary>
        /// Marks one machine/service pair as active or inactive and stamps it with the local time;
        /// the affected row count is ignored, so a name that matches no row is silently a no-op.
        /// </summary>
        public void SetMachineStatus(bool isActive, ServiceType serviceType, string machineName)
        {
            ArgumentValidator.ValidateForNotNull("machineName", machineName);

            try
            {
                string sqlStatement = string.Empty;

                sqlStatement = "UPDATE MACHINE_NAMES SET STATUS = @Status, LAST_MODIFIED_DATE = @LastModifiedDate WHERE MACHINE_NAME=@MachineName AND SERVICE_TYPE = @ServiceType";

                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString);

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sqlStatement);

                // The bool is mapped to a MachineStatus member and cast to short because STATUS is
                // bound as Int16.
                dba.AddInParameter(dbCommand, "@Status", DbType.Int16, (short)(isActive ? MachineStatus.Active : MachineStatus.Inactive));
                dba.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                dba.AddInParameter(dbCommand, "@MachineName", DbType.String, machineName);
                dba.AddInParameter(dbCommand, "@ServiceType", DbType.Int16, (short)serviceType);

                dba.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbE)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbE);
            }
        }
        /// <summary>
        /// Updates the zoom settings XML of one document type and, when getRollbackLogData is true,
        /// also captures the value it replaces so the change can be undone. Returns null when
        /// getRollbackLogData is false, otherwise an object carrying the DocumentTypeId and
        /// whatever the reader helper fills in. Throws a NoRowsUpdated user exception when no row
        /// matches DocTypeId.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "The default parameter is required here.")]

        public DocumentTypeCustomZoom UpdateDocumentTypeCustomZoom(DocumentTypeCustomZoom documentTypeCustomZoom, ResourceIdentity resourceIdentity, bool getRollbackLogData = false)
        {
            ArgumentValidator.ValidateForNotNull("documentTypeCustomZoom", documentTypeCustomZoom);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            DocumentTypeCustomZoom documentTypeCustomZoomFromDb = null;

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString);
                string sqlStatement = @"UPDATE DOC_TYPE_CUSTOM_ZOOM SET 
                                   ZOOM_SETTINGS_XML= @ZoomSettingXml , 
                                   LAST_MODIFIED_DATE = @LastModifiedDate , 
                                   LAST_MODIFIED_RESOURCE_ID = @LastModifiedUser ";

                if (getRollbackLogData)
                {
                    // In a SQL Server UPDATE the OUTPUT clause must come before WHERE, which is
                    // why it is appended here and the WHERE is added afterwards; DELETED yields
                    // the column value as it was before this update.
                    sqlStatement = sqlStatement + @" OUTPUT
                                  DELETED.ZOOM_SETTINGS_XML";
                }

                sqlStatement = sqlStatement + @" WHERE DOC_TYPE_ID = @DocTypeId";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sqlStatement);

                // Ids are kept as strings in the model and converted to bytes because the id
                // columns are bound as Binary.
                dba.AddInParameter(dbCommand, "@DocTypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeCustomZoom.DocumentTypeId));
                dba.AddInParameter(dbCommand, "@ZoomSettingXml", DbType.Xml, XmlConverter.ConvertToXml(documentTypeCustomZoom.CustomZoomFields));
                dba.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                dba.AddInParameter(dbCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                int updatedRecord = 0;

                if (getRollbackLogData)
                {
                    // The rollback object starts with only the id; the reader helper receives it
                    // together with the command and its return value is used as the updated-row
                    // count.
                    documentTypeCustomZoomFromDb = new DocumentTypeCustomZoom();
                    documentTypeCustomZoomFromDb.DocumentTypeId = documentTypeCustomZoom.DocumentTypeId;

                    updatedRecord = ExecutDocumentTypeCustomZoomDataReaderForUpdate(documentTypeCustomZoomFromDb, dba, dbCommand);

                }
                else
                {
                    updatedRecord = dba.ExecuteNonQuery(dbCommand);
                }

                // Both branches feed this check, so the rollback path also fails when the document
                // type has no row.
                if (updatedRecord < 1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NoRowsUpdated);
                }
            }
            catch (DbException dbE)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbE);
            }

            return documentTypeCustomZoomFromDb;
        }

        /// <summary>
        /// Resets up to 10000 failed worker tasks of the filter's task types to active with a retry
        /// count of 0, records history for them, and reports whether any row changed. The argument
        /// checks sit inside the try, but only DbException is caught, so validation errors reach
        /// the caller as they are.
        /// </summary>
        public bool ActivateFailedNonSystemWorkerTask(NonSystemTasksFilter nonSystemTasksFilter)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("nonSystemTasksFilter", nonSystemTasksFilter);
                ArgumentValidator.ValidateForNotNull("WorkerTaskTypes", nonSystemTasksFilter.WorkerTaskTypes);

                // OUTPUT INSERTED returns every updated row with its new values; that result set
                // is what the history step and the return value read. The {0} placeholder is
                // filled with the task-type list below.
                string sqlStatement = @"UPDATE TOP (@RecordsToDelete) WORKER_TASK SET STATUS = @ActiveStatus,
                                RETRY_COUNT = 0 
                                OUTPUT INSERTED.ID, INSERTED.TASK_TYPE, INSERTED.DATA_XML, 
                                INSERTED.CREATED_DATE_TIME, INSERTED.DUE_DATE_TIME, INSERTED.SYSTEM_LEVEL, INSERTED.INTERVAL_PERIOD_IN_SECS,
                                INSERTED.OP_START_TIME_HOURS, INSERTED.OP_START_TIME_MINS, INSERTED.OP_END_TIME_HOURS, INSERTED.OP_END_TIME_MINS,
                                INSERTED.RETRY_COUNT, INSERTED.TAKEN_TIMEOUT_PERIOD_IN_SECS, INSERTED.TAKEN_DATE_TIME, INSERTED.STATUS
                                WHERE TASK_TYPE IN ({0}) AND STATUS = @FailedStatus";

                // Builds a comma-separated list of numeric task types, with a comma before every
                // item except the first: for types 3 and 7 the text is "3,7" and the clause
                // becomes TASK_TYPE IN (3,7).
                StringBuilder stringBuilder = new StringBuilder();
                bool first = true;
                foreach (CoreWorkerTaskType coreWorkerTaskType in nonSystemTasksFilter.WorkerTaskTypes)
                {
                    if (!first)
                    {
                        stringBuilder.Append(",");
                    }
                    else
                    {
                        first = false;
                    }

                    stringBuilder.Append((short)coreWorkerTaskType.TaskType);
                }

                sqlStatement = string.Format(CultureInfo.InvariantCulture, sqlStatement, stringBuilder.ToString());

                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString);

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sqlStatement);
                // The timeout comes from application settings because this update can touch many
                // rows at once.
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                // Caps one call at 10000 rows; further failed tasks stay failed until the next
                // call.
                dba.AddInParameter(dbCommand, "@RecordsToDelete", DbType.Int32, 10000);
                dba.AddInParameter(dbCommand, "@ActiveStatus", DbType.Int16, (short)WorkerTaskStatus.Active);
                dba.AddInParameter(dbCommand, "@FailedStatus", DbType.Int16, (short)WorkerTaskStatus.Failed);

                DataSet ds = dba.ExecuteDataSet(dbCommand);

                // add history for this worker task. 
                AddTenantWorkerTaskHistoryWhenWorkerTaskStatusChanged(ds);

                // True only when at least one task was reactivated; the first table holds the
                // OUTPUT rows.
                return ds.Tables[0].Rows.Count > 0;
            }
            catch (DbException dbE)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbE);
            }
        }

        /// <summary>
        /// Re-encrypts the password in each web service's settings from oldSecurityKey to
        /// newSecurityKey and saves the settings XML for each changed service. Only newSecurityKey
        /// is validated. Services with no settings entity or a blank password are left untouched
        /// and produce no UPDATE.
        /// </summary>
        public void EncryptWebServicesPassword(string oldSecurityKey, string newSecurityKey)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("newSecurityKey", newSecurityKey);

                WebServiceCollection webServices = GetWebServicesSettings();
                // With no web services configured, no accessor is created and nothing is written.
                if (webServices.Count > 0)
                {
                    DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString);
                    foreach (WebService webService in webServices)
                    {
                        if (webService.WebServiceSettingsEntity != null && !String.IsNullOrWhiteSpace(webService.WebServiceSettingsEntity.Password))
                        {
                            string sqlStatement = "UPDATE WEBSERVICE SET SETTINGS_XML = @Settings WHERE WEBSERVICE_ID = @WebServiceId";
                            // A fresh command is built for each service so its two parameters are
                            // not added to a command that already holds them.
                            DatabaseCommand dbCommand = dba.GetSqlStringCommand(sqlStatement);
                            // The salt is computed from the same argument for decrypting and
                            // re-encrypting, so the two steps stay paired. Note the argument
                            // order: Decrypt takes (value, salt, key) while EncryptAsHexString
                            // takes (value, key, salt).
                            string decryptedPassword = PasswordEncryption.Decrypt(webService.WebServiceSettingsEntity.Password, PasswordEncryption.GetAesSaltValue("WEB_SERVICES_SALT_PLACEHOLDER"), oldSecurityKey);
                            webService.WebServiceSettingsEntity.Password = CryptoHelper.EncryptAsHexString(decryptedPassword, newSecurityKey, PasswordEncryption.GetAesSaltValue("WEB_SERVICES_SALT_PLACEHOLDER"));
                            dba.AddInParameter(dbCommand, "@WebServiceId", DbType.Binary, BinaryConverter.ConvertStringToByte(webService.WebServiceIdentity.Id));
                            // The whole settings entity is serialized, so the new password is
                            // saved together with every other setting of the service.
                            dba.AddInParameter(dbCommand, "@Settings", DbType.String, XmlConverter.ConvertToXml(webService.WebServiceSettingsEntity));

                            dba.ExecuteNonQuery(dbCommand);
                        }
                    }
                }
            }
            catch (DbException dbE)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbE);
            }
        }

        /// <summary>
        /// Writes the secrets of each import connection and of each of its import sources back
        /// encrypted with newSecurityKey. Values are taken as returned by GetImportConnections2,
        /// which is given oldSecurityKey, and passed straight to EncryptAsHexString with no decrypt
        /// step here. Each connection and source is updated in its own statement rather than in one
        /// batch.
        /// </summary>
        public void EncryptImportConnectionsPassword(string oldSecurityKey, string newSecurityKey)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("newSecurityKey", newSecurityKey);

                ImportConnectionCollection connectionSettings = RepositoryFactory.CreateServerRepository().GetImportConnections2(oldSecurityKey);
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand dbCommand = null;
                string sqlStatement = null;

                foreach (ImportConnection connectionSetting in connectionSettings)
                {
                    bool isConnectionDirty = false;

                    sqlStatement = "UPDATE IMPORT_CONNECTION SET CONNECTION_SETTINGS = @ConnectionSettings WHERE ID = @Id";
                    // A new command is created for each row so that @Id and the settings parameter
                    // are added only once per command.
                    dbCommand = dba.GetSqlStringCommand(sqlStatement);
                    // The connection's salt comes from its own id; it must be recomputed here on
                    // every pass because the source loop below overwrites aesSaltValue with each
                    // source's salt.
                    string aesSaltValue = PasswordEncryption.GetAesSaltValue(connectionSetting.Identity.Id);

                    // Connection passwords are encrypted only when they are non-empty, and the row
                    // is written only if at least one of the two changed.
                    if (!String.IsNullOrEmpty(connectionSetting.Settings.MessageConnectionPassword))
                    {
                        connectionSetting.Settings.MessageConnectionPassword = CryptoHelper.EncryptAsHexString(connectionSetting.Settings.MessageConnectionPassword, newSecurityKey, aesSaltValue);
                        isConnectionDirty = true;
                    }

                    if (!String.IsNullOrEmpty(connectionSetting.Settings.AdminPassword))
                    {
                        connectionSetting.Settings.AdminPassword = CryptoHelper.EncryptAsHexString(connectionSetting.Settings.AdminPassword, newSecurityKey, aesSaltValue);
                        isConnectionDirty = true;
                    }

                    if (isConnectionDirty)
                    {
                        dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(connectionSetting.Identity.Id));
                        dba.AddInParameter(dbCommand, "@ConnectionSettings", DbType.Xml, XmlConverter.ConvertToXml(connectionSetting.Settings));
                        dba.ExecuteNonQuery(dbCommand);
                    }

                    foreach (ImportSource source in connectionSetting.ImportSources)
                    {
                        bool isSourceDirty = false;

                        sqlStatement = "UPDATE IMPORT_SOURCE SET SOURCE_SETTINGS = @SourceSettings WHERE ID = @Id";
                        dbCommand = dba.GetSqlStringCommand(sqlStatement);
                        // Each source gets a salt derived from its own id, which differs from the
                        // salt of its parent connection.
                        aesSaltValue = PasswordEncryption.GetAesSaltValue(source.Identity.Id);
                        // Only the first matching settings type is handled, so the order of these
                        // checks matters if one settings class derives from another. The matched
                        // fields are encrypted without an emptiness check, and any other settings
                        // type is left unchanged and produces no UPDATE.
                        if (source.Settings is EmailImportSourceSettings)
                        {
                            // Email sources hold two secrets; both are encrypted with the same key
                            // and salt.
                            var emailSource = source.Settings as EmailImportSourceSettings;
                            emailSource.Password = CryptoHelper.EncryptAsHexString(emailSource.Password, newSecurityKey, aesSaltValue);
                            emailSource.ClientSecret = CryptoHelper.EncryptAsHexString(emailSource.ClientSecret, newSecurityKey, aesSaltValue);
                            isSourceDirty = true;
                        }
                        else if (source.Settings is FaxServerImportSourceSettings)
                        {
                            var faxSource = source.Settings as FaxServerImportSourceSettings;
                            faxSource.Password = CryptoHelper.EncryptAsHexString(faxSource.Password, newSecurityKey, aesSaltValue);
                            isSourceDirty = true;
                        }
                        else if (source.Settings is CloudFileImportSourceSettings)
                        {
                            var cloudSource = source.Settings as CloudFileImportSourceSettings;
                            // Cloud file sources hold both a storage access key and a password,
                            // and both are re-encrypted.
                            cloudSource.StorageAccessKey = CryptoHelper.EncryptAsHexString(cloudSource.StorageAccessKey, newSecurityKey, aesSaltValue);
                            cloudSource.Password = CryptoHelper.EncryptAsHexString(cloudSource.Password, newSecurityKey, aesSaltValue);
                            isSourceDirty = true;
                        }
                        else if (source.Settings is FileSourceSettings)
                        {
                            var fileSource = source.Settings as FileSourceSettings;
                            fileSource.Password = CryptoHelper.EncryptAsHexString(fileSource.Password, newSecurityKey, aesSaltValue);
                            isSourceDirty = true;
                        }

                        if (isSourceDirty)
                        {
                            dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(source.Identity.Id));
                            dba.AddInParameter(dbCommand, "@SourceSettings", DbType.Xml, XmlConverter.ConvertToXml(source.Settings));
                            dba.ExecuteNonQuery(dbCommand);
                        }
                    }
                }
            }
            catch (DbException dbE)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbE);
            }
        }

        /// <summary>
        /// Re-encrypts the SMTP password in the stored server settings from oldSecurityKey to
        /// newSecurityKey and rewrites the server settings record. Nothing is written when the
        /// server settings, the email section, the SMTP credentials or the password is missing or
        /// empty.
        /// </summary>
        public void EncryptSmtpEmailPassword(string oldSecurityKey, string newSecurityKey)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("newSecurityKey", newSecurityKey);

                SystemSettings oServerSetings = null;

                oServerSetings = RepositoryFactory.CreateServerRepository().GetSystemSettings();
                if (oServerSetings.ServerSettings != null && oServerSetings.ServerSettings.Email != null
                    && oServerSetings.ServerSettings.Email.SmtpCredentials != null &&
                    !string.IsNullOrEmpty(oServerSetings.ServerSettings.Email.SmtpCredentials.Password))
                {
                    // The salt is derived from GlobalSettings.ServerId for both the decrypt and
                    // the encrypt step, so a server's SMTP password is tied to that server's id.
                    string decryptedPassword = PasswordEncryption.Decrypt(oServerSetings.ServerSettings.Email.SmtpCredentials.Password, PasswordEncryption.GetAesSaltValue(GlobalSettings.ServerId), oldSecurityKey);
                    oServerSetings.ServerSettings.Email.SmtpCredentials.Password = CryptoHelper.EncryptAsHexString(decryptedPassword, newSecurityKey, PasswordEncryption.GetAesSaltValue(GlobalSettings.ServerId));
                    DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString);

                    DatabaseCommand dbCommand = null;

                    // There is no WHERE clause, so every row in SERVER_DATA receives the same
                    // settings XML.
                    string sqlStatement = "UPDATE SERVER_DATA SET SERVER_SETTINGS = @ServerSettings";
                    dbCommand = dba.GetSqlStringCommand(sqlStatement);
                    dbCommand.CommandTimeout = 0;
                    // The serialized ServerSettings is wrapped in a ServerSettingsServerEntity
                    // root element. An XML declaration is only allowed at the very start of a
                    // document, so the utf-16 declaration is stripped before the text is nested;
                    // only that exact declaration text is removed.
                    string serverSettingChangedXML = XmlConverter.ConvertToXml(oServerSetings.ServerSettings);
                    StringBuilder saveServerAllSettings = new StringBuilder();
                    saveServerAllSettings.Append("<ServerSettingsServerEntity>");
                    serverSettingChangedXML = serverSettingChangedXML.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", string.Empty);
                    saveServerAllSettings.Append(serverSettingChangedXML);
                    saveServerAllSettings.Append("</ServerSettingsServerEntity>");

                    dba.AddInParameter(dbCommand, "@ServerSettings", DbType.String, saveServerAllSettings.ToString());
                    dba.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException dbE)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbE);
            }
        }

        /// <summary>
        /// Runs the caller's SQL and returns either a row count or a TransformationServer,
        /// depending on checkrowCount, so the caller must cast the result to match the flag it
        /// passed. With no rows it returns a boxed 0 or null. DbException is not wrapped here.
        /// </summary>
        public object CheckOrSelectTSInstance(string sql, bool checkrowCount)
        {
            TransformationServer ts = null;
            int count = 0;

            DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString);

            DatabaseCommand dbCommand = dba.GetSqlStringCommand(sql);

            // Only the select form binds @LastAccessedTime, so SQL passed with checkrowCount false
            // must use that parameter and SQL passed with true must not need it.
            if (!checkrowCount)
            {
                dba.AddInParameter(dbCommand, "@LastAccessedTime", DbType.DateTime, DateTime.Now);
            }
            using (DatabaseReader dr = dba.ExecuteReader(dbCommand))
            {
                if (dr.Read())
                {
                    if (checkrowCount)
                    {
                        // The count mode reads only column 0 of the first row, for example the
                        // result of a COUNT(*).
                        count = Convert.ToInt32(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Column 0 is expected to be a binary id, converted to its string form,
                        // and column 1 a value read as a string; both come from the first row
                        // only.
                        ts = new TransformationServer(BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0)), Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture));
                    }
                }
            }
            return checkrowCount ? (object)count : (object)ts;
        }

        #region Server Settings
        /// <summary>
        /// Loads the server settings, changes the one property chosen by keyName and saves them. An
        /// unrecognized keyName changes nothing, but the unchanged settings are still saved.
        /// </summary>
        public void UpdateServerSettingsWithNewKey(string keyName, string keyValue)
        {
            try
            {
                ServerSettingsServerEntity serverSettings = InternalGetServerSettings();
                switch (keyName)
                {
                    case "SecurityKey":
                        // Setting a key held in the settings turns external key storage off and
                        // clears both custom processes, so later reads use this stored key.
                        serverSettings.SecurityKey = keyValue;
                        if (serverSettings.CustomSecureStorageProcesses != null)
                        {
                            serverSettings.CustomSecureStorageProcesses.ExternalKeyStorage = false;
                            serverSettings.CustomSecureStorageProcesses.RetrieveSecurityKeyProcess = null;
                            serverSettings.CustomSecureStorageProcesses.SaveSecurityKeyProcess = null;
                        }
                        break;
                    case "TelemetryAPIKey":
                        serverSettings.TelemetryAPIKey = keyValue;
                        break;
                    case "RecoveryModeSessionId":
                        serverSettings.RecoveryModeSessionId = keyValue;
                        break;
                    case "OldSecurityKey":
                        serverSettings.OldSecurityKey = keyValue;
                        break;
                    case "UseSecurityKeyForResourcePasswords":
                        // Boolean.Parse accepts only "true" or "false" (in any case) and otherwise
                        // throws a FormatException, which is not caught here.
                        serverSettings.UseSecurityKeyForResourcePasswords = Boolean.Parse(keyValue);
                        break;
                    case "CloudExtractClientSecret":
                        serverSettings.CloudExtractClientSecret = keyValue;
                        break;
                    // nameof produces the property name as the case label, so these cases match
                    // the same strings a caller gets from nameof on the entity.
                    case nameof(serverSettings.ActivityFormDisplayInActionBar):
                        serverSettings.ActivityFormDisplayInActionBar = Boolean.Parse(keyValue);
                        break;
                    case nameof(serverSettings.AIProxyServiceAPIKey):
                        serverSettings.AIProxyServiceAPIKey = keyValue;
                        break;
                }

                InternalUpdateServerSettings(serverSettings);
            }
            catch (DbException dbE)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbE);
            }
        }

        /// <summary>
        /// Records which key the resource passwords were encrypted with before the flag may change,
        /// then optionally updates the flag. Each of the two updates is a separate load-and-save of
        /// the server settings.
        /// </summary>
        public void UpdateUseSecurityKeyForResourcePasswords(bool useSecurityKeyForResourcePasswords, bool updateUseSecurityKeyValue, string oldSecurityKey)
        {
            string oldSecurityKeyValue;

            // The current flag decides the old key: if resource passwords already used the
            // security key, the caller's oldSecurityKey is stored, otherwise the application's AES
            // key. This read must happen before the flag is changed below.
            if (GetSystemSettings().ServerSettings.UseSecurityKeyForResourcePasswords)
            {
                oldSecurityKeyValue = oldSecurityKey;
            }
            else
            {
                oldSecurityKeyValue = ApplicationSettings.AesKey;
            }

            UpdateServerSettingsWithNewKey(nameof(ServerSettingsServerEntity.OldSecurityKey), oldSecurityKeyValue);

            if (updateUseSecurityKeyValue)
            {
                // The bool becomes "true" or "false", which Boolean.Parse accepts in
                // UpdateServerSettingsWithNewKey.
                UpdateServerSettingsWithNewKey(nameof(ServerSettingsServerEntity.UseSecurityKeyForResourcePasswords), useSecurityKeyForResourcePasswords.ToString().ToLower(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Stamps the forms-modified time with the local time on every SERVER_DATA row, since the
        /// UPDATE has no WHERE clause.
        /// </summary>
        public void UpdateFormsInternalLastModifiedDate()
        {
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString);
                string sqlStatement = "UPDATE SERVER_DATA SET FORMS_MODIFIED_DATE_TIME = @InternalModifiedDate";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sqlStatement);
                dba.AddInParameter(dbCommand, "@InternalModifiedDate", DbType.DateTime, DateTime.Now);
                dba.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbE)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbE);
            }
        }

        /// <summary>
        /// Switches key handling to the given custom processes: the stored security key is cleared
        /// and the three process fields are copied over.
        /// </summary>
        public void UpdateServerSettingsWithCustomProcesses(CustomSecureStorageProcesses customSecureStorageProcesses)
        {
            ArgumentValidator.ValidateForNotNull("customSecureStorageProcesses", customSecureStorageProcesses);
            try
            {
                ServerSettingsServerEntity serverSettings = InternalGetServerSettings();
                serverSettings.SecurityKey = String.Empty;
                // The stored settings must already hold a CustomSecureStorageProcesses object; its
                // fields are overwritten here and the object itself is not replaced.
                serverSettings.CustomSecureStorageProcesses.SaveSecurityKeyProcess = customSecureStorageProcesses.SaveSecurityKeyProcess;
                serverSettings.CustomSecureStorageProcesses.RetrieveSecurityKeyProcess = customSecureStorageProcesses.RetrieveSecurityKeyProcess;
                serverSettings.CustomSecureStorageProcesses.ExternalKeyStorage = customSecureStorageProcesses.ExternalKeyStorage;

                InternalUpdateServerSettings(serverSettings);
            }
            catch (DbException dbE)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbE);
            }
        }

        /// <summary>
        /// Adds the process to the Quick Apps allowed list when QuickWorkflowAndRpa is set, or
        /// removes it when it is not, then saves the server settings in every case. DbException is
        /// not wrapped here.
        /// </summary>
        public void UpdateQuickAppProcessSettings(AllowedProcess allowedProcess, QuickAppProcessSettings quickAppProcessSettings, BusinessRuleIdentity associatedBusinessRule)
        {
            ArgumentValidator.ValidateForNotNull("allowedProcess", allowedProcess);
            ArgumentValidator.ValidateForNotNull("quickAppProcessSettings", quickAppProcessSettings);

            ServerSettingsServerEntity serverSettings = InternalGetServerSettings();

            // For rule processes the list stores the business rule id, not the process id, so the
            // id is swapped before the lookup. When associatedBusinessRule has an empty id, the
            // rule is looked up from the process; associatedBusinessRule must be non-null on this
            // path.
            if (allowedProcess.ProcessType == (short)ProcessType.Rule)
            {
                var businessRuleIdentity = associatedBusinessRule;

                ProcessIdentity processIdentity = new ProcessIdentity()
                {
                    Id = allowedProcess.Id
                };

                if (String.IsNullOrEmpty(associatedBusinessRule.Id))
                {
                    businessRuleIdentity = GetBusinessRuleIdentityForProcess(processIdentity);
                }
                else
                {
                    businessRuleIdentity = associatedBusinessRule;
                }
                allowedProcess.Id = businessRuleIdentity.Id;
            }

            //set the index of process, If process is present in the collection then index will be returned
            int indexOfProcess = serverSettings.QuickAppsSettings.AllowedProcesses.FindIndex(item => item.Id == allowedProcess.Id);

            // FindIndex returns -1 when no entry matches, so adding never creates a duplicate id,
            // and removal drops only the first matching entry.
            if (quickAppProcessSettings.QuickWorkflowAndRpa)
            {
                //if process is not added to allowedProcess then add it.
                if (indexOfProcess == -1)
                {
                    serverSettings.QuickAppsSettings.AllowedProcesses.Add(allowedProcess);
                }
            }
            else
            {
                //If the process exists, remove it.
                if (indexOfProcess >= 0)
                {
                    serverSettings.QuickAppsSettings.AllowedProcesses.RemoveAt(indexOfProcess);
                }
            }
            InternalUpdateServerSettings(serverSettings);
        }

        /// <summary>
        /// Updates the machine names to inactive which have not been in use and
        /// inactive machine retention period has been passed.
        /// </summary>
        /// <param name="currentDateTime">The current date and time.</param>
        /// <param name="inactiveMachineRetentionInterval"> Interval for which the inactive machine settings is to be kept in the table </param>
        public void UpdateInactiveMachinesBasedOnRetentionInterval(DateTime currentDateTime, short inactiveMachineRetentionInterval)
        {
            try
            {
                // The cutoff lies inactiveMachineRetentionInterval days before currentDateTime:
                // with an interval of 30, a row last modified 31 days earlier is updated while one
                // modified 29 days earlier is not.
                var dateBeforeTheInactiveMachineRetentionPeriod = currentDateTime.AddDays(-inactiveMachineRetentionInterval);
                // Only rows whose STATUS is 0 and whose last change is older than the cutoff are
                // set to MachineStatus.Inactive; LAST_MODIFIED_DATE is left unchanged.
                string sqlStatement = "UPDATE MACHINE_NAMES SET STATUS = @status WHERE STATUS = 0 AND LAST_MODIFIED_DATE < @retentionDate";
                var dba = new DatabaseAccessor(MainDBConnectionString);

                var dbCommand = dba.GetSqlStringCommand(sqlStatement);
                dba.AddInParameter(dbCommand, "@retentionDate", DbType.DateTime, dateBeforeTheInactiveMachineRetentionPeriod);
                dba.AddInParameter(dbCommand, "@status", DbType.Int16, MachineStatus.Inactive);

                dba.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbE)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbE);
            }
        }
        #endregion
    }
}
