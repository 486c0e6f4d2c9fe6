/*
 * Applies updates to the main database for several areas: server name and PI category, navigation
 * menu and entity localisation, category parentage, document type retention policy ids, deployment
 * schedule history, and import sources. Most methods open their own DatabaseAccessor on
 * MainDBConnectionString. The two category methods instead share the accessor their caller passes
 * in, so they act on the same connection context. A DbException is turned into a user or system
 * exception through ExceptionHandler, usually with ErrorCode.DatabaseSqlError. Worker task rows
 * from a DataSet are also mapped into WorkerTask objects and, in multitenant deployments, recorded
 * as history.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Xml;
    using Agility.Common.Validation;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Security;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Localization;
    using DalsaTix.Core.Model.Annotations;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.DeploymentSchedules;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Navigation;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.RetentionPolicy;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Integration.Common.Xml;
    using Microsoft.Data.SqlClient;

    /// <summary>
    /// A Class that represents the server database repository.
    /// </summary>
    public partial class ServerCommonRepository :
        BaseRepository,
        IServerRepository
    {

        #region Server Settings Methods

        /// <summary>
        /// Updates the server data.
        /// </summary>
        /// <param name="serverSettings">The Server settings.</param>
        private void UpdateServerData(ServerSettings serverSettings)
        {
            // Only serverSettings itself is checked; a null ServerName or ServerId goes on to the
            // parameter conversion below.
            ArgumentValidator.ValidateForNotNull("serverSettings", serverSettings);

            try
            {
                // Each call builds a new accessor from the main connection string, so this update
                // shares no transaction with other methods here.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);


                string sqlStatement = @"UPDATE KNOWN_SERVERS SET SERVER_NAME = @ServerName
                               WHERE SERVER_ID = @ServerId";

                DatabaseCommand serverDataCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                databaseAccessor.AddInParameter(serverDataCommand, "@ServerName", DbType.String, serverSettings.ServerName);
                // The string ServerId is converted to bytes because SERVER_ID is matched as a
                // binary value.
                databaseAccessor.AddInParameter(serverDataCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(serverSettings.ServerId));

                databaseAccessor.ExecuteNonQuery(serverDataCommand);
            }
            catch (DbException err)
            {
                // A unique constraint violation becomes a user-facing exception; any other
                // database failure becomes a system exception. Both carry
                // ErrorCode.DatabaseSqlError and wrap the original error.
                if (DatabaseAccessor.IsUniqueConstraintError(err))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DatabaseSqlError, err);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSqlError, err);
            }
        }

        /// <summary>
        /// Updates the Server data for PI Settings.
        /// </summary>
        /// <param name="serverSettings">The Server settings.</param>
        private void UpdateServerPIData(ServerSettings serverSettings)
        {
            ArgumentValidator.ValidateForNotNull("serverSettings", serverSettings);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // The WHERE clause matches on the last modified date the caller holds. If the
                // stored date has changed, no row is updated, and the row count from
                // ExecuteNonQuery is not checked.
                string sqlStatement = @"UPDATE SERVER_DATA 
                                SET 
                                PI_JOB_CATEGORY_USAGE = @piJobCategory
                                WHERE LAST_MODIFIED_DATE = @OriginalLastModifiedDate";

                DatabaseCommand serverDataCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                // PiSettings is dereferenced without a check, so a null PiSettings throws before
                // any SQL runs.
                databaseAccessor.AddInParameter(serverDataCommand, "@piJobCategory", DbType.Int16, serverSettings.PiSettings.PiJobCategory);
                databaseAccessor.AddInParameter(serverDataCommand, "@OriginalLastModifiedDate", DbType.DateTime, serverSettings.LastModifiedDate);

                databaseAccessor.ExecuteNonQuery(serverDataCommand);
            }
            catch (DbException err)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(err))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DatabaseSqlError, err);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSqlError, err);
            }
        }
        #endregion

        #region Navigation Menu

        /// <summary>
        /// Updates the SQL table with the new localisation strings for the supplied navigationMenu.
        /// </summary>
        /// <param name="navigationMenu">The navigationMenu to update localisation strings for.</param>
        /// <param name="newNavigationMenuId">The new navigationMenu ID.</param>
        private void UpdateNavigationMenuLocalisation(NavigationMenu navigationMenu, string newNavigationMenuId)
        {
            ArgumentValidator.ValidateForNotNull("navigationMenu", navigationMenu);
            // The menu's current Id is required because it is the OWNER_ID that selects the row to
            // update.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("navigationMenuId", navigationMenu.Identity.Id);

            string sqlQuery = string.Empty;
            try
            {
                // The localised string collection is serialised to ResX-style XML and stored in
                // the LOCALISED_STRINGS xml column.
                string localisedStrings = ResXDataGenerator.GenerateFormResXData(navigationMenu.LocalisedStringCollection);
                sqlQuery = @"UPDATE UI_LOCALISATION SET 
                        LOCALISED_STRINGS = @LocalisedStrings";

                // OWNER_ID is rewritten only when a new id is given. The same test guards the
                // @NewNavItemID parameter below, so the SQL text and the parameters stay in step.
                if (!string.IsNullOrEmpty(newNavigationMenuId))
                {
                    sqlQuery += ", OWNER_ID = @NewNavItemID";
                }

                // With a new id, the final SQL is "UPDATE UI_LOCALISATION SET LOCALISED_STRINGS =
                // @LocalisedStrings, OWNER_ID = @NewNavItemID WHERE OWNER_ID = @NavItemID AND
                // VERSION = @Version AND LANGUAGE = @Language". Without one, the OWNER_ID
                // assignment is absent.
                sqlQuery += " WHERE OWNER_ID = @NavItemID AND VERSION = @Version AND LANGUAGE = @Language";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                DatabaseCommand updateLocalisation = databaseAccessor.GetSqlStringCommand(sqlQuery);
                // The row key is fixed to version 0 and language "base", so only the base-language
                // row is written by this statement.
                databaseAccessor.AddInParameter(updateLocalisation, "@Version", DbType.Decimal, 0);
                databaseAccessor.AddInParameter(updateLocalisation, "@LocalisedStrings", DbType.Xml, localisedStrings);
                databaseAccessor.AddInParameter(updateLocalisation, "@Language", DbType.String, "base");
                databaseAccessor.AddInParameter(updateLocalisation, "@NavItemID", DbType.Binary, BinaryConverter.ConvertStringToByte(navigationMenu.Identity.Id));
                if (!string.IsNullOrEmpty(newNavigationMenuId))
                {
                    databaseAccessor.AddInParameter(updateLocalisation, "@NewNavItemID", DbType.Binary, BinaryConverter.ConvertStringToByte(newNavigationMenuId));
                }

                databaseAccessor.ExecuteNonQuery(updateLocalisation);

                // The other languages are then written through
                // UpdateLocalisationStringsForSupportingLanguages, using an identity built from
                // the menu's Identity.Id and version 0.
                LocalisationIdentity localisationIdentity = new LocalisationIdentity();
                localisationIdentity.Id = navigationMenu.Identity.Id;
                localisationIdentity.Version = 0;
                this.UpdateLocalisationStringsForSupportingLanguages(localisationIdentity, navigationMenu.LocalisedStringCollection);
            }
            catch (DbException err)
            {
                // Every database error here becomes a system exception; there is no separate
                // unique-constraint branch.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSqlError, err);
            }
        }

        #endregion

        #region Entity Definition

        /// <summary>
        /// Updates the SQL table with the new localisation strings for the supplied entityDefinition.
        /// </summary>
        /// <param name="entityDefinition">The entityDefinition to update localisation strings for.</param>
        private void UpdateEntityDefinitionLocalisationData(SPPEntityDefinition entityDefinition)
        {
            // Delegates to UpdateLocalisationData with the entity's id and the "base" language.
            // The parameter is not validated, so a null entityDefinition throws when Identity is
            // read.
            this.UpdateLocalisationData(
                entityDefinition.Identity.ID,
                "base",
                entityDefinition.LocalisedStrings);
        }
        #endregion

        #region Categories

        /// <summary>
        /// Method Used to Reset the Parent categories to null if the categories are moved and parent categories are in the 
        /// same folder or in a different folder.
        /// </summary>
        /// <param name="databaseAccessor">Database Accessor</param>
        private void ResetParentCategories(DatabaseAccessor databaseAccessor)
        {
            try
            {
                // The parentages to reset come from GetInvalidParentCategories on the same
                // accessor the caller supplied.
                CategoryParentageCollection childrenCategoryParentages = this.GetInvalidParentCategories(databaseAccessor);

                // A null or empty collection leaves the CATEGORY table untouched.
                if (childrenCategoryParentages != null && childrenCategoryParentages.Count > 0)
                {
                    foreach (CategoryParentage categoryParentage in childrenCategoryParentages)
                    {
                        bool setToNull = false;
                        try
                        {
                            // The first attempt clears the parent only while the row still points
                            // at that parent, leaving the name as it is.
                            string sqlStatement = @"UPDATE CATEGORY SET CATEGORY.PARENT_CATEGORY_ID=NULL
                                       WHERE CATEGORY.CATEGORY_ID=@CatId AND CATEGORY.PARENT_CATEGORY_ID=@ParentCatId";
                            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                            databaseAccessor.AddInParameter(databaseCommand, "@ParentCatId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryParentage.ParentCategoryId));
                            databaseAccessor.AddInParameter(databaseCommand, "@CatId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryParentage.CategoryId));
                            databaseAccessor.ExecuteNonQuery(databaseCommand);
                        }
                        catch (DbException dbErr)
                        {
                            // If clearing the parent breaks a unique or primary key constraint,
                            // the category falls through to the renaming loop below. Any other
                            // database error stops the whole pass.
                            if (DatabaseAccessor.IsUniqueConstraintError(dbErr) ||
                                DatabaseAccessor.IsPrimaryKeyConstraintError(dbErr))
                            {
                                setToNull = true;
                            }
                            else
                            {
                                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSqlError, dbErr);
                            }
                        }

                        if (setToNull)
                        {
                            int rowAffected = 0;
                            // The counter starts at 1 and is post-incremented on each try, so
                            // successive attempts ask GetDuplicateName for suffix 1, 2, 3 and so
                            // on, with 64 as the length limit.
                            short counter = 1;

                            // ResetCategoryName returns 0 when it swallowed a constraint
                            // violation, so the loop moves to the next duplicate name until a row
                            // is updated.
                            while (rowAffected <= 0)
                            {
                                string categoryName = StringHelper.GetDuplicateName(categoryParentage.CategoryName, (counter++), 64);
                                rowAffected = this.ResetCategoryName(databaseAccessor, categoryParentage.CategoryId, categoryName);
                            }
                        }
                    }
                }

            }
            catch (DbException err)
            {
                // This outer handler catches DbExceptions that escape the loop, such as from
                // GetInvalidParentCategories. A unique violation maps to a user exception;
                // everything else maps to a system exception.
                if (DatabaseAccessor.IsUniqueConstraintError(err))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DatabaseSqlError, err);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSqlError, err);
            }
        }

        /// <summary>
        /// Used to Reset the Category Name to duplicate name to which the Category has been moved.
        /// </summary>
        /// <param name="databaseAccessor">Database Accessor</param>
        /// <param name="categoryId">Category Id</param>
        /// <param name="categoryName">Category Name</param>
        /// <returns>Returns the Rows that got affected with this query.</returns>
        private int ResetCategoryName(DatabaseAccessor databaseAccessor, string categoryId, string categoryName)
        {
            // Stays 0 when a constraint violation is swallowed, which tells ResetParentCategories
            // to try another name.
            int rowsAffected = 0;
            try
            {
                // Clears the parent and sets the new name in one statement, keyed only by
                // CATEGORY_ID.
                string sqlStatement = @"UPDATE CATEGORY SET CATEGORY.PARENT_CATEGORY_ID=NULL,CATEGORY.NAME =@Name 
                               WHERE CATEGORY.CATEGORY_ID=@CatId";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, categoryName);
                databaseAccessor.AddInParameter(dbCommand, "@CatId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
                rowsAffected = databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbErr)
            {
                // Unique and primary key violations are swallowed so the caller can retry with a
                // different name; any other error is rethrown as a system exception.
                if (!DatabaseAccessor.IsUniqueConstraintError(dbErr) &&
                   !DatabaseAccessor.IsPrimaryKeyConstraintError(dbErr))
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSqlError, dbErr);
                }
            }

            return rowsAffected;
        }

        #endregion

        #region DocumentType Retention Policies

        /// <summary>
        /// Reads the serialised server settings, gives every document type retention policy a newly
        /// generated id, and saves the whole settings object back. Nothing here is wrapped in a
        /// try, so database errors reach the caller unchanged.
        /// </summary>
        public void UpdateDocumentTypeRetentionPolicies()
        {
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
            string sqlQuery = "SELECT SERVER_SETTINGS FROM SERVER_DATA";
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
            // ExecuteScalar returns the first column of the first SERVER_DATA row. That XML is
            // parsed, the inner XML of the first ServerSettingsServerEntity node is deserialised,
            // and the result is cast. If the node is absent, Item(0) returns null and reading
            // InnerXml throws.
            ServerSettingsServerEntity serverSettings = (ServerSettingsServerEntity)XmlConverter.ConvertFromXml(XmlHelper.GetXmlDocument(Convert.ToString(databaseAccessor.ExecuteScalar(databaseCommand), CultureInfo.InvariantCulture)).SelectNodes("ServerSettingsServerEntity").Item(0).InnerXml, typeof(ServerSettingsServerEntity));

            foreach (Core.Model.RetentionPolicy.DocumentTypeRetentionPolicy current in serverSettings.RetentionPolicyServerSettings.DocumentTypeRetentionPolicies)
            {
                // Existing ids are replaced on every call, so each run of this method changes
                // every policy id.
                current.Id = BinaryConverter.GenerateGuid();
            }

            // The complete settings object, not only the retention policies, is written back
            // through InternalUpdateServerSettings.
            this.InternalUpdateServerSettings(serverSettings);
        }

        #endregion

        #region Deployment Schedule History

        /// <summary>
        /// Update existing DeploymentScheduleHistory with the supplied data if and only if the existing DeploymentScheduleHistory is in progress.
        /// Throws an exception if the existing DeploymentScheduleHistory is not in progress.
        /// </summary>
        /// <param name="deploymentScheduleHistory">DeploymentScheduleHistory Data</param>
        public void UpdateDeploymentScheduleHistory(DeploymentScheduleHistory deploymentScheduleHistory)
        {
            // Only the history object is checked; a null ScheduleIdentity throws when its
            // ScheduleId is read below.
            ArgumentValidator.ValidateForNotNull("DeploymentScheduleHistory", deploymentScheduleHistory);

            try
            {
                // We can ONLY set the status from the InProgress status.  So we check the current status
                // before actually updating the status.
                const string sqlStatement = @"UPDATE DEPLOYMENT_SCHEDULE_HISTORY SET STATUS = @Status, SET_TIME = @SetTime, ERROR = @Error WHERE STATUS = @InProgressStatus AND UNIQUE_ID = @ScheduleId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                // The schedule id string is converted to bytes to match the binary UNIQUE_ID
                // column.
                databaseAccessor.AddInParameter(databaseCommand, "@ScheduleId", DbType.Binary, BinaryConverter.ConvertStringToByte(deploymentScheduleHistory.ScheduleIdentity.ScheduleId));
                // The enum is cast to int but declared as Int16, as is the InProgress value it is
                // compared against.
                databaseAccessor.AddInParameter(databaseCommand, "@Status", DbType.Int16, (int)deploymentScheduleHistory.Status);
                databaseAccessor.AddInParameter(databaseCommand, "@InProgressStatus", DbType.Int16, (int)DeploymentScheduleStatusType.InProgress);
                // SET_TIME is stamped with the server's local time from DateTime.Now, not UTC.
                databaseAccessor.AddInParameter(databaseCommand, "@SetTime", DbType.DateTime, DateTime.Now);

                // Only a Failed status stores the serialised ErrorResult. Any other status writes
                // NULL into ERROR, which replaces whatever was there.
                if (deploymentScheduleHistory.Status == DeploymentScheduleStatusType.Failed)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Error", DbType.Xml, XmlConverter.ConvertToXml(deploymentScheduleHistory.ErrorResult));
                }
                else
                {
                    // Null error result.
                    databaseAccessor.AddInParameter(databaseCommand, "@Error", DbType.Xml, null);
                }

                // Zero rows means no row had this id with InProgress status, whether missing or
                // already moved on. This is reported as DeploymentScheduleDoesNotExistRunning with
                // the schedule id.
                if (databaseAccessor.ExecuteNonQuery(databaseCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DeploymentScheduleDoesNotExistRunning, null, deploymentScheduleHistory.ScheduleIdentity.ScheduleId);
                }
            }
            catch (DbException err)
            {
                // Database failures become system exceptions; the not-running case above is raised
                // as a separate user exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSqlError, err);
            }
        }

        /// <summary>
        /// Update Deployment Schedule History set time
        /// </summary>
        /// <param name="deploymentHistory">Deployment schedule history</param>
        public void UpdateDeploymentScheduleHistorySetTime(DeploymentScheduleHistory deploymentHistory)
        {
            ArgumentValidator.ValidateForNotNull("deploymentHistory", deploymentHistory);
            // ScheduleIdentity is validated here before its ScheduleId is used as the row key.
            ArgumentValidator.ValidateForNotNull("deploymentHistory.ScheduleIdentity", deploymentHistory.ScheduleIdentity);

            try
            {
                // We can ONLY set the status from the InProgress status.  So we check the current status
                // before actually updating the status.
                const string sqlStatement = @"UPDATE DEPLOYMENT_SCHEDULE_HISTORY SET SET_TIME = @SetTime WHERE STATUS = @InProgressStatus AND UNIQUE_ID = @ScheduleId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                databaseAccessor.AddInParameter(databaseCommand, "@ScheduleId", DbType.Binary, BinaryConverter.ConvertStringToByte(deploymentHistory.ScheduleIdentity.ScheduleId));
                databaseAccessor.AddInParameter(databaseCommand, "@InProgressStatus", DbType.Int16, (int)DeploymentScheduleStatusType.InProgress);
                databaseAccessor.AddInParameter(databaseCommand, "@SetTime", DbType.DateTime, DateTime.Now);

                // As in UpdateDeploymentScheduleHistory, no match reports the schedule as not
                // existing or not running.
                if (databaseAccessor.ExecuteNonQuery(databaseCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DeploymentScheduleDoesNotExistRunning, null, deploymentHistory.ScheduleIdentity.ScheduleId);
                }
            }
            catch (DbException err)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSqlError, err);
            }
        }

        #endregion

        #region Import Connections & Export Connections

        /// <summary>
        /// Update the specified import source.
        /// </summary>
        /// <param name="importSource">import source object to update</param>
        /// <param name="importConnectionId">Import connection identifier</param>
        /// <param name="encryptPassword">Encrypt the password</param>
        /// <param name="overwrite">If the PUT method is being called with a query char 'OverwriteObject' </param>
        /// <param name="isImport">If the api call is import or not</param>
        /// <returns>Previous ImportSource object</returns>
        public ImportSource UpdateImportSource(ImportSource importSource, string importConnectionId, bool encryptPassword, bool overwrite, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("importSource", importSource);
            // The connection id is validated under the name "importconnectionId" and becomes the
            // stored IMPORT_CONNECTION_ID.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("importconnectionId", importConnectionId);

            ImportSource previousImportSource = null;
            try
            {
                // The previous row is captured only when the server allows solution rollback and
                // the call is both an overwrite and an import. For example, rollback allowed with
                // overwrite true but isImport false gives a plain update, and the method returns
                // null.
                bool isDeleteAndModifyApplication = Core.Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && overwrite && isImport;

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // The trailing space matters, because either the OUTPUT clause or the WHERE clause
                // is appended directly after it.
                string sqlStatement = @"UPDATE IMPORT_SOURCE SET NAME = @Name, IMPORT_CONNECTION_ID = @ConnectionId,
					                                SOURCE_TYPE  = @Sourcetype,  ACTIVE = @Active,
					                                SOURCE_SETTINGS = @SourceSettings, DESTINATION_MAPPINGS = @DestinationMappings,
                                                    LAST_MODIFIED_DATE_TIME = @LastModifiedDate, LAST_MODIFIED_RESOURCE_ID = @LastModifiedUser ";

                if (isDeleteAndModifyApplication)
                {
                    // OUTPUT DELETED returns the column values as they were before the update, as
                    // a result set. It sits between SET and WHERE, as T-SQL requires for an
                    // UPDATE.
                    sqlStatement += @" OUTPUT
                                  DELETED.ID, DELETED.NAME, DELETED.ACTIVE, DELETED.SOURCE_TYPE, DELETED.SOURCE_SETTINGS, DELETED.DESTINATION_MAPPINGS, 
                                  DELETED.LAST_MODIFIED_DATE_TIME, DELETED.LAST_MODIFIED_RESOURCE_ID, DELETED.IMPORT_CONNECTION_ID";
                }

                sqlStatement += " WHERE ID = @Id";

                DatabaseCommand importSourceCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                databaseAccessor.AddInParameter(importSourceCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(importSource.Identity.Id));
                databaseAccessor.AddInParameter(importSourceCommand, "@Name", DbType.String, importSource.Identity.Name);
                databaseAccessor.AddInParameter(importSourceCommand, "@ConnectionId", DbType.Binary, BinaryConverter.ConvertStringToByte(importConnectionId));
                // ImportSourceType is sent as Int16.
                databaseAccessor.AddInParameter(importSourceCommand, "@Sourcetype", DbType.Int16, importSource.ImportSourceType);

                // The Active flag is stored as 1 or 0.
                if (importSource.Active)
                {
                    databaseAccessor.AddInParameter(importSourceCommand, "@Active", DbType.Int16, 1);
                }
                else
                {
                    databaseAccessor.AddInParameter(importSourceCommand, "@Active", DbType.Int16, 0);
                }

                // Encryption writes back into the caller's settings object, so afterwards the
                // caller holds encrypted values. The salt comes from the import source id and the
                // key from GetSecurityKey. The type tests run in order and only the first match is
                // encrypted; settings of any other type are serialised unchanged.
                if (encryptPassword)
                {
                    string aesSaltValue = DalsaTix.Common.Security.PasswordEncryption.GetAesSaltValue(importSource.Identity.Id);
                    var securityKey = this.GetSecurityKey();
                    if (importSource.Settings is EmailImportSourceSettings emailImportSourceSettings)
                    {
                        emailImportSourceSettings.Password = DalsaTix.Common.Security.PasswordEncryption.EncryptPassword(emailImportSourceSettings.Password, aesSaltValue, securityKey);
                        emailImportSourceSettings.ClientSecret = DalsaTix.Common.Security.PasswordEncryption.EncryptPassword(emailImportSourceSettings.ClientSecret, aesSaltValue, securityKey);
                    }
                    else if (importSource.Settings is FaxServerImportSourceSettings faxServerImportSourceSettings)
                    {
                        faxServerImportSourceSettings.Password = DalsaTix.Common.Security.PasswordEncryption.EncryptPassword(faxServerImportSourceSettings.Password, aesSaltValue, securityKey);
                    }
                    else if (importSource.Settings is CloudFileImportSourceSettings cloudFileImportSourceSettings)
                    {
                        cloudFileImportSourceSettings.StorageAccessKey = DalsaTix.Common.Security.PasswordEncryption.EncryptPassword(cloudFileImportSourceSettings.StorageAccessKey, aesSaltValue, securityKey);
                        cloudFileImportSourceSettings.Password = DalsaTix.Common.Security.PasswordEncryption.EncryptPassword(cloudFileImportSourceSettings.Password, aesSaltValue, securityKey);
                    }
                    else if (importSource.Settings is FileSourceSettings fileSourceSettings)
                    {
                        fileSourceSettings.Password = DalsaTix.Common.Security.PasswordEncryption.EncryptPassword(fileSourceSettings.Password, aesSaltValue, securityKey);
                    }
                }

                // Settings are serialised after encryption, so the stored XML holds the encrypted
                // values when encryptPassword is true.
                databaseAccessor.AddInParameter(importSourceCommand, "@SourceSettings", DbType.Xml, XmlConverter.ConvertToXml(importSource.Settings));
                databaseAccessor.AddInParameter(importSourceCommand, "@DestinationMappings", DbType.Xml, XmlConverter.ConvertToXml(importSource.DestinationMapping));

                // The timestamp is also written back onto the passed import source, so the caller
                // sees the value that was stored.
                importSource.LastModifiedDate = DateTime.Now;
                databaseAccessor.AddInParameter(importSourceCommand, "@LastModifiedDate", DbType.DateTime, importSource.LastModifiedDate);
                // LastModifiedResource is dereferenced without a check, so it must be set on the
                // import source.
                databaseAccessor.AddInParameter(importSourceCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(importSource.LastModifiedResource.Id));
                if (isDeleteAndModifyApplication)
                {
                    // The command runs as a reader, and ExecuteImportSourceDataReaderForUpdate
                    // builds the pre-update ImportSource from the OUTPUT row.
                    previousImportSource = this.ExecuteImportSourceDataReaderForUpdate(databaseAccessor, importSourceCommand);
                }
                else
                {
                    // The row count is not checked, so an Id that matches no row updates nothing
                    // and raises no error.
                    databaseAccessor.ExecuteNonQuery(importSourceCommand);
                }
            }
            catch (DbException dbErr)
            {
                // A primary key violation maps to ImportSourceAlreadyExists as a user error. Every
                // other database error, including unique violations, becomes a system exception.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbErr))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ImportSourceAlreadyExists, dbErr);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSqlError, dbErr);
            }

            // Null unless the rollback path above ran and produced a previous import source.
            return previousImportSource;
        }

        /// <summary>
        /// Change the import source state either to Active or Inactive.
        /// </summary>
        /// <param name="importConnectionIdentity">Import connection identity object</param>
        /// <param name="importSourceIdentity">ImportSource identity object</param>
        /// <param name="isActivate">flag to active or deactive the state</param>
        /// <param name="lastModifiedResource">Last modified resource</param>
        public void ActivateOrDeactivateImportSource(ImportConnectionIdentity importConnectionIdentity, ImportSourceIdentity importSourceIdentity, bool isActivate, ResourceIdentity lastModifiedResource)
        {
            ArgumentValidator.ValidateForNotNull("importConnectionIdentity", importConnectionIdentity);
            ArgumentValidator.ValidateForNotNull("importSourceIdentity", importSourceIdentity);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

            try
            {
                // The WHERE clause ends with "AND ", and the import source filter appended next
                // completes it.
                string sqlStatement = @"UPDATE IMPORT_SOURCE SET ACTIVE = @Active, LAST_MODIFIED_DATE_TIME = @LastModifiedDate, LAST_MODIFIED_RESOURCE_ID = @LastModifiedUser WHERE IMPORT_CONNECTION_ID = @ImportConnectionId AND ";

                // The import source is matched by Id when one is present and by Name otherwise.
                // The parameter block below uses the same precedence so the placeholders match.
                if (!string.IsNullOrEmpty(importSourceIdentity.Id))
                {
                    sqlStatement += "ID = @ImportSourceId ";
                }
                else if (!string.IsNullOrEmpty(importSourceIdentity.Name))
                {
                    sqlStatement += "NAME = @ImportSourceName ";
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                DatabaseCommand importSourceCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                if (isActivate)
                {
                    databaseAccessor.AddInParameter(importSourceCommand, "@Active", DbType.Int16, 1);
                }
                else
                {
                    databaseAccessor.AddInParameter(importSourceCommand, "@Active", DbType.Int16, 0);
                }

                // A missing connection id is looked up by name and written back into the caller's
                // identity object before it is bound.
                if (string.IsNullOrEmpty(importConnectionIdentity.Id))
                {
                    importConnectionIdentity.Id = this.GetImportConnectionIdByName(importConnectionIdentity.Name);
                }

                databaseAccessor.AddInParameter(importSourceCommand, "@ImportConnectionId", DbType.Binary, BinaryConverter.ConvertStringToByte(importConnectionIdentity.Id));

                if (!string.IsNullOrEmpty(importSourceIdentity.Id))
                {
                    databaseAccessor.AddInParameter(importSourceCommand, "@ImportSourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(importSourceIdentity.Id));
                }
                else if (!string.IsNullOrEmpty(importSourceIdentity.Name))
                {
                    databaseAccessor.AddInParameter(importSourceCommand, "@ImportSourceName", DbType.String, importSourceIdentity.Name);
                }

                databaseAccessor.AddInParameter(importSourceCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(importSourceCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));

                // Zero rows means no import source with that id or name exists under the
                // connection, and this is reported as ImportSourceDoesNotExists.
                if (databaseAccessor.ExecuteNonQuery(importSourceCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ImportSourceDoesNotExists, null);
                }
            }
            catch (DbException err)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSqlError, err);
            }
        }

        #endregion

        #region Tenants and Multi-Tenancy

        /// <summary>
        /// Add record to TenantWorkerTaskHistory when WorkerTask Status is changed to Complete or Failed.
        /// </summary>
        /// <param name="dataSet">Resultant dataSet after execution of a workerTasks insert/update.</param>
        /// <returns>Returns a list of WorkerTasks with failed dateTime set for failed tasks.</returns>
        private WorkerTaskCollection AddTenantWorkerTaskHistoryWhenWorkerTaskStatusChanged(DataSet dataSet)
        {
            // Returned empty when dataSet is null, in which case no history is recorded.
            WorkerTaskCollection tenantWorkerTasks = new WorkerTaskCollection();

            if (dataSet != null)
            {
                // Columns are read by position from the first table: 0 id bytes, 1 task type, 2
                // nullable data XML, 3 created, 4 due, 5 system level, 6 interval, 7 and 8 start
                // hour and minute, 9 and 10 end hour and minute, 12 taken timeout, 13 taken time,
                // 14 status. The producing query must keep this column order.
                for (int j = 0; j < dataSet.Tables[0].Rows.Count; j++)
                {
                    WorkerTask workerTask = new WorkerTask();
                    workerTask.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataSet.Tables[0].Rows[j][0]);
                    workerTask.TaskType = (WorkerTaskType)(short)dataSet.Tables[0].Rows[j][1];
                    if (!dataSet.Tables[0].Rows[j][2].Equals(DBNull.Value))
                    {
                        workerTask.DataXML = dataSet.Tables[0].Rows[j][2].ToString();
                    }

                    workerTask.CreatedDateTime = (DateTime)dataSet.Tables[0].Rows[j][3];
                    workerTask.DueDateTime = (DateTime)dataSet.Tables[0].Rows[j][4];
                    workerTask.SystemLevel = (bool)dataSet.Tables[0].Rows[j][5];
                    workerTask.IntervalPeriodInSeconds = (int)dataSet.Tables[0].Rows[j][6];
                    if (!dataSet.Tables[0].Rows[j].IsNull(7))
                    {
                        // Only the time of day matters; for example, 8 and 30 give 1900-01-01
                        // 08:30:00. Only column 7 is null-checked before column 8 is cast.
                        workerTask.OperatingStartTime = new DateTime(1900, 1, 1, (short)dataSet.Tables[0].Rows[j][7], (short)dataSet.Tables[0].Rows[j][8], 0);
                    }

                    if (!dataSet.Tables[0].Rows[j].IsNull(9))
                    {
                        workerTask.OperatingEndTime = new DateTime(1900, 1, 1, (short)dataSet.Tables[0].Rows[j][9], (short)dataSet.Tables[0].Rows[j][10], 0);
                    }

                    // The taken timeout is read only for system-level tasks and keeps its default
                    // otherwise.
                    if (workerTask.SystemLevel)
                    {
                        workerTask.TakenTimeoutPeriodInSeconds = (int)dataSet.Tables[0].Rows[j][12];
                    }

                    if (!dataSet.Tables[0].Rows[j].IsNull(13))
                    {
                        workerTask.TakenDateTime = (DateTime)dataSet.Tables[0].Rows[j][13];
                    }

                    if (!dataSet.Tables[0].Rows[j].IsNull(14))
                    {
                        workerTask.Status = (WorkerTaskStatus)(short)dataSet.Tables[0].Rows[j][14];
                        if (workerTask.Status == WorkerTaskStatus.Failed)
                        {
                            // FailedDateTime is the moment of mapping, not a value read from the
                            // row.
                            workerTask.FailedDateTime = DateTime.Now;
                        }
                    }

                    tenantWorkerTasks.Add(workerTask);
                }

                // History rows are added only in multitenant deployments, but the mapped
                // collection is returned in every case.
                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    this.AddTenantWorkerTaskHistory(tenantWorkerTasks);
                }
            }

            return tenantWorkerTasks;
        }
        #endregion
    }
}
