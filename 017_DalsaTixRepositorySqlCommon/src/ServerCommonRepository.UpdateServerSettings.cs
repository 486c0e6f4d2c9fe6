/*
 * Writes edits of several configuration records back to the main SQL database: entity instances,
 * skill levels, the monitor run time, web services, note types, server settings and work queue
 * definitions. Each method validates its arguments, opens a DatabaseAccessor on
 * MainDBConnectionString, builds a parameterized T-SQL statement, runs it and maps a DbException
 * to an ErrorCode through ExceptionHandler. Several updates use the row's last-modified timestamp
 * as an optimistic concurrency check. The statement then matches only while the stored timestamp
 * still equals the caller's copy, and zero affected rows becomes an error or, for skill levels, an
 * insert. The two server settings methods share their SQL text and most parameters through
 * ServerSettingsUpdateSqlCommon and ServerSettingsUpdateCommandCommon. After running the statement
 * they call ServerSettingsUpdateCommon and further follow-up steps.
 */
#region

using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.WorkQueueDefinitions;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        #region Public Methods

        #region EntityInstance.Update

        /// <summary>
        /// Rewrites an entity instance row and returns the same object with LastModifiedDate moved
        /// to the new write time. With overwrite false, the write succeeds only if the stored
        /// timestamp still matches the instance's LastModifiedDate. When no row matches, the row is
        /// read again to report either a concurrent change or a missing row.
        /// </summary>
        public SPPEntityInstance UpdateEntityInstance(
            SPPEntityInstance entityInstance,
            bool overwrite,
            DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("entityInstance", entityInstance);

            // The three key field values start as null and are filled by GetKeyFieldStorageValues
            // through ref. They are then stored in the KEYFIELD columns alongside the serialized
            // entity.
            string keyField1 = null;
            string keyField2 = null;
            string keyField3 = null;

            try
            {
                GetKeyFieldStorageValues(entityInstance, ref keyField1, ref keyField2, ref keyField3);

                var sqlText =
                    "UPDATE ENTITY_INSTANCE SET ENTITY_DATA = @EntityData, ENTITY_DEFINITION_ID = @EntityDefinitionId,KEYFIELD1 = @KeyField1,KEYFIELD2 = @KeyField2,KEYFIELD3 = @KeyField3,LAST_MODIFIED_DATE = @NewDateTimeModified, LAST_MODIFIED_BY_USER = @ModifiedBy WHERE ID = @ID";

                if (!overwrite)
                {
                    // DATEADD with the negated millisecond part truncates the stored timestamp to
                    // whole seconds. For example, 10:15:30.457 becomes 10:15:30.000. The caller's
                    // value is truncated the same way by DateHelper.RemoveMilliseconds, so the two
                    // compare equal even when sub-second precision differs between the object and
                    // the column.
                    sqlText += " AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @OriginalDateTimeModified";
                }

                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);

                // The caller's Entity is replaced with the result of GetEntityTypeData for the
                // requested dataFormat. That converted form is what ConvertToXml writes into
                // ENTITY_DATA, so the instance passed in is changed by this call.
                entityInstance.Entity = GetEntityTypeData(entityInstance.Entity, dataFormat);

                var dbCommand = dbAccessor.GetSqlStringCommand(sqlText);
                dbAccessor.AddInParameter(
                    dbCommand,
                    "@EntityData",
                    DbType.String,
                    XmlConverter.ConvertToXml(entityInstance.Entity));
                dbAccessor.AddInParameter(
                    dbCommand,
                    "@EntityDefinitionId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(entityInstance.EntityDefinitionIdentity.ID));
                dbAccessor.AddInParameter(dbCommand, "@KeyField1", DbType.String, keyField1);
                dbAccessor.AddInParameter(dbCommand, "@KeyField2", DbType.String, keyField2);
                dbAccessor.AddInParameter(dbCommand, "@KeyField3", DbType.String, keyField3);
                // Captured once so the exact value written to LAST_MODIFIED_DATE is also copied
                // back onto the instance after a successful write. A later non-overwrite update
                // from this object can then match the row.
                var newDateTimeModified = DateTime.Now;
                dbAccessor.AddInParameter(dbCommand, "@NewDateTimeModified", DbType.DateTime, newDateTimeModified);
                dbAccessor.AddInParameter(
                    dbCommand,
                    "@ModifiedBy",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(entityInstance.LastModifiedUser.Id));
                dbAccessor.AddInParameter(
                    dbCommand,
                    "@ID",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(entityInstance.Identity.Id));
                // This parameter is added only together with the extra WHERE condition from the
                // earlier overwrite check. The two blocks must stay paired, or the command would
                // carry an unused parameter or reference a missing one.
                if (!overwrite)
                {
                    dbAccessor.AddInParameter(
                        dbCommand,
                        "@OriginalDateTimeModified",
                        DbType.DateTime,
                        DateHelper.RemoveMilliseconds(entityInstance.LastModifiedDate));
                }

                var numberOfRowsAffected = dbAccessor.ExecuteNonQuery(dbCommand);

                // Zero rows means either the timestamp no longer matched or the ID does not exist.
                // Re-reading by identity tells the two apart: a found row gives
                // EntityInstanceDoesNotUpdate and no row gives EntityInstanceDoesNotExist.
                if (numberOfRowsAffected <= 0)
                {
                    var o = GetEntityInstance(entityInstance.Identity);
                    if (o != null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.EntityInstanceDoesNotUpdate);
                    }
                    throw ExceptionHandler.CreateUserException(ErrorCode.EntityInstanceDoesNotExist);
                }

                entityInstance.LastModifiedDate = newDateTimeModified;

                // The audit entry is written only after a successful update and always uses
                // DataFormat.Json, independent of the dataFormat argument.
                AddSPPAuditLogEntityInstance(
                    entityInstance,
                    AuditLogChangeType.ModifyInstance,
                    DataFormat.Json);

                return entityInstance;
            }

            catch (DbException dbException)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(dbException))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.EntityInstanceViolatesUniqueConstraint, dbException);
                }

                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.EntityInstanceViolatesPrimaryKeyConstraint, dbException);
                }

                if (DatabaseAccessor.IsForeignKeyConstraintError(dbException))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.MessageDatabaseAccessRecordForeignKeyViolated);
                }

                throw ExceptionHandler.CreateUserException(ErrorCode.DatabaseAccessDataAccessExceptionOccurred);
            }
        }

        #endregion

        /// <summary>
        /// Updates a skill level's name and modifier, keyed by LEVEL, and falls back to inserting
        /// the level when the update touches no row. The method requires a non-null skill level
        /// with a LastModifiedResource whose Id is non-empty.
        /// </summary>
        public void UpdateSkillLevel(SkillLevel skillLevel, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("skillLevel", skillLevel);
            ArgumentValidator.ValidateForNotNull("LastModifiedResource", skillLevel.LastModifiedResource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(
                "LastModifiedResourceId",
                skillLevel.LastModifiedResource.Id);

            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);

                var sqlText =
                    @"UPDATE SKILL_LEVEL SET NAME = @name,
									LAST_MODIFIED_DATE = @LastModifiedDate,
									LAST_MODIFIED_RESOURCE_ID =  @LastModifiedUser 
							WHERE LEVEL = @level";

                // With overwrite false, a stale LastModifiedDate also yields zero affected rows.
                // That leads to the insert below, where an existing LEVEL raises a unique
                // constraint error reported as SkillLevelAlreadyExists.
                if (!overwrite)
                {
                    sqlText += " AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @OriginalDateTimeModified";
                }

                var dbCommand = dbAccessor.GetSqlStringCommand(sqlText);

                dbAccessor.AddInParameter(
                    dbCommand,
                    "@Name",
                    DbType.String,
                    Convert.ToString(skillLevel.Name, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                dbAccessor.AddInParameter(
                    dbCommand,
                    "@LastModifiedUser",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(skillLevel.LastModifiedResource.Id));
                dbAccessor.AddInParameter(
                    dbCommand,
                    "@level",
                    DbType.Int16,
                    Convert.ToInt16(skillLevel.Level, CultureInfo.InvariantCulture));

                if (!overwrite)
                {
                    dbAccessor.AddInParameter(
                        dbCommand,
                        "@OriginalDateTimeModified",
                        DbType.DateTime,
                        DateHelper.RemoveMilliseconds(skillLevel.LastModifiedDate));
                }

                // The insert builds a new command with the same values as the update. It takes a
                // fresh DateTime.Now, which can differ slightly from the update's timestamp.
                if (dbAccessor.ExecuteNonQuery(dbCommand) == 0)
                {
                    sqlText = @"INSERT INTO SKILL_LEVEL (LEVEL, NAME,LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID)
				            VALUES (@level, @Name, @LastModifiedDate, @LastModifiedUser)";
                    dbCommand = dbAccessor.GetSqlStringCommand(sqlText);
                    dbAccessor.AddInParameter(
                        dbCommand,
                        "@Name",
                        DbType.String,
                        Convert.ToString(skillLevel.Name, CultureInfo.InvariantCulture));
                    dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                    dbAccessor.AddInParameter(
                        dbCommand,
                        "@LastModifiedUser",
                        DbType.Binary,
                        BinaryConverter.ConvertStringToByte(skillLevel.LastModifiedResource.Id));
                    dbAccessor.AddInParameter(
                        dbCommand,
                        "@level",
                        DbType.Int16,
                        Convert.ToInt16(skillLevel.Level, CultureInfo.InvariantCulture));
                    dbAccessor.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException dbException)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(dbException))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SkillLevelAlreadyExists, dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessDataAccessExceptionOccurred, dbException);
            }
        }

        /// <summary>
        /// Stores the given time in MONITOR_LAST_RUN_TIME. The statement has no WHERE clause, so it
        /// sets that column on every row of SERVER_DATA.
        /// </summary>
        public void UpdateLastMonitorRuntime(DateTime monitorRuntime)
        {
            ArgumentValidator.ValidateForNotNull("monitorRuntime", monitorRuntime);

            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);

                var sqlText = "UPDATE SERVER_DATA SET MONITOR_LAST_RUN_TIME = @monitorRuntime ";
                var dbCommand = dbAccessor.GetSqlStringCommand(sqlText);

                dbAccessor.AddInParameter(
                    dbCommand,
                    "@monitorRuntime",
                    DbType.DateTime,
                    Convert.ToDateTime(monitorRuntime));

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(dbException))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DatabaseAccessDataAccessExceptionOccurred,dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessDataAccessExceptionOccurred,dbException);
            }
        }

        /// <summary>
        /// Updates a web service's URL, proxy DLL name and modification details, keyed by its
        /// identity. The modifier comes from resourceIdentity, not from the web service object.
        /// Zero affected rows is reported as WebServiceNotFound.
        /// </summary>
        public void EditWebService(WebService webService, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("webService", webService);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);

                var sqlText =
                    @"UPDATE WEBSERVICE SET DATETIME_LAST_MODIFIED = @LastModifiedDate,
							 LAST_MODIFIED_BY = @lastModifiedResourceId, URL = @url,LATEST_PROXY_DLL = @latestProxyDll WHERE WEBSERVICE_ID = @webServiceId ";
                var dbCommand = dbAccessor.GetSqlStringCommand(sqlText);

                dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                dbAccessor.AddInParameter(dbCommand, "@url", DbType.String, Convert.ToString(webService.Url, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(
                    dbCommand,
                    "@lastModifiedResourceId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                dbAccessor.AddInParameter(
                    dbCommand,
                    "@latestProxyDll",
                    DbType.String,
                    Convert.ToString(webService.ProxyDllName, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(
                    dbCommand,
                    "@webServiceId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(webService.WebServiceIdentity.Id));

                // There is no timestamp condition here, so the only way to match no row is an
                // unknown WEBSERVICE_ID.
                if (dbAccessor.ExecuteNonQuery(dbCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.WebServiceNotFound);
                }
            }
            catch (DbException dbException)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(dbException))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DatabaseAccessDataAccessExceptionOccurred,dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessDataAccessExceptionOccurred,dbException);
            }
        }

        /// <summary>
        /// Updates a note type's description and modification details. When AllowSolutionRollback
        /// is set and the call is an import, it returns the row's previous values; otherwise it
        /// returns an empty NoteType.
        /// </summary>
        public NoteType UpdateNoteType(NoteType noteType, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("notetype", noteType);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("LastModifiedResourceId", noteType.LastModifiedResourceId);
            var newNoteType = new NoteType();
            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                var sqlText = @"UPDATE NOTE_TYPE SET NOTE_TYPE_DES = @notetypeDes,
                                LAST_MODIFIED_DATE = @CurrentDate,
                                LAST_MODIFIED_RESOURCE_ID = @LastModifiedResourceId ";
                // T-SQL requires the OUTPUT clause between SET and WHERE. That is why the WHERE
                // condition is appended only after this optional block. DELETED exposes the column
                // values as they were before the update.
                var flag = Core.Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && isImport;
                if (flag)
                    sqlText += @" OUTPUT
                              DELETED.NOTE_TYPE_DES,DELETED.LAST_MODIFIED_RESOURCE_ID ";
                sqlText += " WHERE NOTE_TYPE_ID = @notetypeId  ";
                var dbCommand = dbAccessor.GetSqlStringCommand(sqlText);

                dbAccessor.AddInParameter(dbCommand, "@notetypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(noteType.Id));
                dbAccessor.AddInParameter(
                    dbCommand,
                    "@notetypeDes",
                    DbType.String,
                    Convert.ToString(noteType.Description, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(
                    dbCommand,
                    "@LastModifiedResourceId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(noteType.LastModifiedResourceId));

                // For imports, a LastModifiedDate equal to DateTime.MinValue is treated as "no
                // date supplied" and replaced with the current time. Non-import calls always stamp
                // the current time.
                if (isImport)
                {
                    if (noteType.LastModifiedDate != DateTime.MinValue)
                    {
                        dbAccessor.AddInParameter(
                            dbCommand,
                            "@CurrentDate",
                            DbType.DateTime,
                            noteType.LastModifiedDate);
                    }
                    else
                    {
                        dbAccessor.AddInParameter(dbCommand, "@CurrentDate", DbType.DateTime, DateTime.Now);
                    }
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@CurrentDate", DbType.DateTime, DateTime.Now);
                }

                if (flag)
                {
                    // Isolate Code for read records to be updated and update records
                    newNoteType = ExecuteNoteTypeDataReaderForUpdate(dbAccessor, dbCommand);
                    // The OUTPUT clause does not return NOTE_TYPE_ID, so the ID is copied from the
                    // input. This happens only when the reader method produced an object, which
                    // may be null.
                    if (newNoteType != null)
                        newNoteType.Id = noteType.Id;
                }
                else
                {
                    dbAccessor.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException dbException)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(dbException))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.DatabaseAccessDataAccessExceptionOccurred,
						dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessDataAccessExceptionOccurred,dbException);
            }

            return newNoteType;
        }
        /// <summary>
        /// Updates the server settings row using its last-modified timestamp as the concurrency
        /// check, then applies follow-up changes. Those are forcing password changes when the
        /// password format changes, and refreshing SLA localization outside cloud OCR mode.
        /// </summary>
        public void UpdateServerSettings(ServerSettings serverSettings,bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("serverSettings", serverSettings);

            var now = DateTime.Now;

            try
            {
                // Read before the update so the previous password format can be compared with the
                // new regular expression once the row is written.
                var oldPasswordFormat = GetPasswordFormat();

                var sqlText = ServerSettingsUpdateSqlCommon();

                // Unlike the entity and skill level updates, this condition compares the full
                // timestamp without stripping milliseconds.
                sqlText += " WHERE LAST_MODIFIED_DATE = @OriginalLastModifiedDate";

                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                var dbCommand = dbAccessor.GetSqlStringCommand(sqlText);


                dbCommand = dbAccessor.GetSqlStringCommand(sqlText);

                // The shared helper binds every parameter common to both server settings updates.
                // Only @LastModifiedDate and the WHERE parameter are bound in this method.
                ServerSettingsUpdateCommandCommon(ref dbAccessor, ref dbCommand, ref serverSettings);

                // Example: an import carrying 2 March 09:00:00 writes that time back as the new
                // value. A date of DateTime.MinValue, or a non-import call, writes the time
                // captured at method entry.
                if (isImport)
                {
                    if (serverSettings.LastModifiedDate != DateTime.MinValue)
                    {
                        dbAccessor.AddInParameter(
                            dbCommand,
                            "@LastModifiedDate",
                            DbType.DateTime,
                            serverSettings.LastModifiedDate);
                    }
                    else
                    {
                        dbAccessor.AddInParameter(
                            dbCommand,
                            "@LastModifiedDate",
                            DbType.DateTime,
                            now);
                    }
                }
                else
                {
                    dbAccessor.AddInParameter(
                        dbCommand,
                        "@LastModifiedDate",
                        DbType.DateTime,
                        now);
                }


                // Bound from LastModifiedDate before that property is overwritten below. For an
                // import with its own date, the new and original timestamp parameters therefore
                // hold the same value.
                dbAccessor.AddInParameter(
                    dbCommand,
                    "@OriginalLastModifiedDate",
                    DbType.DateTime,
                    serverSettings.LastModifiedDate);

                var numberOfRowsAffected = dbAccessor.ExecuteNonQuery(dbCommand);

                // Mirrors the value bound to @LastModifiedDate so the in-memory settings carry
                // what was written. This and ServerSettingsUpdateCommon run before the
                // affected-row check below, so they happen even when no row matched.
                serverSettings.LastModifiedDate = isImport && serverSettings.LastModifiedDate != DateTime.MinValue ? serverSettings.LastModifiedDate : now;

                ServerSettingsUpdateCommon(serverSettings);

                // No match means another writer changed LAST_MODIFIED_DATE since these settings
                // were loaded, which is reported as ConfigDataChanged. The password and SLA steps
                // then do not run.
                if (numberOfRowsAffected <= 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ConfigDataChanged);
                }
                UpdateChangePasswordOnNextLogonForAllResources(oldPasswordFormat, serverSettings.ServerEntity.PasswordRegularExpression, dbAccessor);
                if (ApplicationSettings.IsInCloudOCRMode == false)
                    AddSlaLocalization(serverSettings.ServerEntity.SLA);
            }

            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessDataAccessExceptionOccurred,dbException);
            }
        }

        /// <summary>
        /// Updates the server settings row matched by ServerId, with the caller supplying the new
        /// timestamp. Afterwards it re-saves capture profile access tokens for the PdfGeneration or
        /// Separation section. There is no timestamp-based concurrency condition in this variant.
        /// </summary>
        public void UpdateServerSettings2(ServerSettings serverSettings, DateTime updateTime, ServerSettingsSection section)
        {
            ArgumentValidator.ValidateForNotNull("serverSettings", serverSettings);
            try
            {
                // Runs before any database work, so a document conversion profile with a blank or
                // whitespace-only name aborts the whole update with ProfileNameIsEmpty. Profiles
                // whose DORVOLINConverterSettings are not blank are passed to
                // ConvertDORVOLINConverterSettingsToSchemaXML before the command parameters are
                // built.
                foreach (var docProfile in serverSettings.ServerEntity.CaptureProfiles.DocConversionProfiles)
                {
                    if (string.IsNullOrEmpty(docProfile.Identity.Name.Trim()))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ProfileNameIsEmpty);
                    }
                    if (!string.IsNullOrEmpty(docProfile.DORVOLINConverterSettings.Trim()))
                    {
                        ConvertDORVOLINConverterSettingsToSchemaXML(docProfile);
                    }
                }

                var sqlText = ServerSettingsUpdateSqlCommon();
                sqlText += " WHERE SERVER_ID = @ServerId";

                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                var dbCommand = dbAccessor.GetSqlStringCommand(sqlText);


                dbCommand = dbAccessor.GetSqlStringCommand(sqlText);

                ServerSettingsUpdateCommandCommon(ref dbAccessor, ref dbCommand, ref serverSettings);

                dbAccessor.AddInParameter(
                dbCommand,
                    "@LastModifiedDate",
                    DbType.DateTime,
                    updateTime);

                dbAccessor.AddInParameter(
                    dbCommand,
                    "@ServerId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(serverSettings.ServerId));

                var numberOfRowsAffected = dbAccessor.ExecuteNonQuery(dbCommand);

                // Set to the caller's updateTime, the same value bound to @LastModifiedDate,
                // before ServerSettingsUpdateCommon runs.
                serverSettings.LastModifiedDate = updateTime;

                ServerSettingsUpdateCommon(serverSettings);

                if (numberOfRowsAffected <= 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ConfigDataChanged);
                }

                // Access tokens are written only after the settings row was updated, and only for
                // the profiles of the section named by the caller. Any other section skips both
                // loops.
                if (section == ServerSettingsSection.PdfGeneration)
                {
                    foreach (var pdfSetting in serverSettings.ServerEntity.CaptureProfiles.PdfGenerationProfiles)
                    {
                        this.AddCaptureProfileAccessTokens(pdfSetting.Identity.Id, pdfSetting.ResourceAccessTokens);
                    }
                }

                if (section == ServerSettingsSection.Separation)
                {
                    foreach (var pdfSetting in serverSettings.ServerEntity.CaptureProfiles.SeparationProfiles)
                    {
                        this.AddCaptureProfileAccessTokens(pdfSetting.Identity.Id, pdfSetting.ResourceAccessTokens);
                    }
                }
            }

            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessDataAccessExceptionOccurred,dbException);
            }
        }

        /// <summary>
        /// Updates a work queue definition row, then replaces all of its field rows with the
        /// current Fields list. The method returns true on every path that does not throw.
        /// </summary>
        public bool UpdateWorkQueueDefinition(WorkQueueDefinition workQueueDefinition)
        {
            var updated = false;
            ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinition);
            var sqlText = @"UPDATE WORK_QUEUE_DEFINITION SET DEFINITION_NAME = @Name, CATEGORY_ID = @CategoryId , CHANGE_DATE = @ChangeDate , META_DATA = @MetaData
						    WHERE DEFINITION_ID = @DefinitionId";
            try
            {
                // Called inside the try block, so only a DbException it raises is converted to the
                // data access code; other exceptions pass through unchanged.
                CheckIfWorkQueueDefinitionValid(workQueueDefinition);

                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                var dbCommand = dbAccessor.GetSqlStringCommand(sqlText);

                dbAccessor.AddInParameter(dbCommand, "@Name", DbType.String, workQueueDefinition.Name);
                dbAccessor.AddInParameter(
                    dbCommand,
                    "@CategoryId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(workQueueDefinition.CategoryIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@ChangeDate", DbType.DateTime, DateTime.Now);
                // A null or empty Metadata is stored as an empty string, so META_DATA receives a
                // non-null value.
                dbAccessor.AddInParameter(dbCommand, "@MetaData", DbType.String, string.IsNullOrEmpty(workQueueDefinition.Metadata) ? string.Empty : Convert.ToString(workQueueDefinition.Metadata, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(
                    dbCommand,
                    "@DefinitionId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(workQueueDefinition.Id));

                dbAccessor.ExecuteNonQuery(dbCommand);
                // Zero affected rows means no definition has this ID. WorkQueueDefinitionNotFound
                // is thrown before the existing field rows are deleted.
                if (dbAccessor.ExecuteNonQuery(dbCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.WorkQueueDefinitionNotFound);
                }
                // Existing field rows are removed after the definition row is updated. They are
                // re-inserted from Fields afterwards.
                DeleteWorkQueueDefinitionFieldData(workQueueDefinition.Id);
                // With an empty Fields list, the definition is left with no field rows after the
                // delete above.
                for (var index = 0; index < workQueueDefinition.Fields.Count; ++index)
                {
                    sqlText =
                        @"INSERT INTO WORK_QUEUE_DEFINITION_FIELD
								(DEFINITION_ID,FIELD_POSITION,FIELD_NAME,FIELD_DISPLAY_NAME,FIELD_TYPE,FIELD_DEFAULT_VALUE, FIELD_SCOPE)
								VALUES
								(@DefId, @FieldPos, @FieldName, @FieldDisplayName, @FieldType, @FieldValue, @FieldScope)";
                    var defaultValue = string.Empty;
                    // Both sides are converted to Int16, so the field type is compared by numeric
                    // value against IntelligentTime and IntelligentDate. For those two types, an
                    // empty converted default is stored as string.Empty; every other type stores
                    // the converted default as is.
                    if (Convert.ToInt16(workQueueDefinition.Fields[index].FieldType, CultureInfo.InvariantCulture) ==
                        Convert.ToInt16(SimpleVariableType.IntelligentTime, CultureInfo.InvariantCulture) || Convert.ToInt16(
                            workQueueDefinition.Fields[index].FieldType,
                            CultureInfo.InvariantCulture) ==
                        Convert.ToInt16(SimpleVariableType.IntelligentDate, CultureInfo.InvariantCulture))
                    {
                        if (string.IsNullOrEmpty(
                            Convert.ToString(workQueueDefinition.Fields[index].DefaultValue,CultureInfo.InvariantCulture)))
                        {
                            defaultValue = string.Empty;
                        }
                        else
                        {
                            defaultValue = Convert.ToString(workQueueDefinition.Fields[index].DefaultValue,CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        defaultValue = Convert.ToString(workQueueDefinition.Fields[index].DefaultValue,CultureInfo.InvariantCulture);
                    }

                    // Each field gets its own command with all seven parameters. FIELD_POSITION,
                    // FIELD_TYPE and FIELD_SCOPE are bound as Int16.
                    dbCommand = dbAccessor.GetSqlStringCommand(sqlText);
                    dbAccessor.AddInParameter(
                        dbCommand,
                        "@DefId",
                        DbType.Binary,
                        BinaryConverter.ConvertStringToByte(workQueueDefinition.Id));
                    dbAccessor.AddInParameter(
                        dbCommand,
                        "@FieldPos",
                        DbType.Int16,
                        workQueueDefinition.Fields[index].Position);
                    dbAccessor.AddInParameter(dbCommand, "@FieldName", DbType.String, workQueueDefinition.Fields[index].Name);
                    dbAccessor.AddInParameter(
                        dbCommand,
                        "@FieldDisplayName",
                        DbType.String,
                        workQueueDefinition.Fields[index].DisplayName);
                    dbAccessor.AddInParameter(
                        dbCommand,
                        "@FieldType",
                        DbType.Int16,
                        workQueueDefinition.Fields[index].FieldType);
                    dbAccessor.AddInParameter(dbCommand, "@FieldValue", DbType.String, defaultValue);
                    dbAccessor.AddInParameter(dbCommand, "@FieldScope", DbType.Int16, workQueueDefinition.Fields[index].Scope);
                    dbAccessor.ExecuteNonQuery(dbCommand);
                }
                // Reached only after the definition update and every field insert have completed
                // without an exception.
                updated = true;
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessDataAccessExceptionOccurred,exception);
            }

            return updated;
        }
        #endregion
    }
}
