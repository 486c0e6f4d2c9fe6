/*
 * Server-side SQL Server data access for themes, import sources, entity audit log rows, reporting
 * tags and v5.5 entity upgrades, plus checks on message connector URLs and deletes of categories,
 * known servers and thread pools. Each method builds its own DatabaseAccessor from
 * MainDBConnectionString and runs one or more parameterised commands, so no connection or
 * transaction is shared between calls. Most methods that catch DbException rethrow it as a system
 * exception with ErrorCode.DataLibraryError, while CreateTheme sorts SqlException by constraint
 * kind into user or system errors. The theme create path may hand off to FormCommonRepository to
 * update an existing row and records what it did in a RollbackLog passed by reference when the
 * server setting allows rollback. Import source secrets are encrypted in place with a salt derived
 * from the source Id, so the Id must be fixed before encryption.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Import;
using ImportConnectionMode = DalsaTix.Core.Model.Capture.Import.ConnectionMode;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Security;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// This repository hosts all server common functions.
	/// </summary>
	public partial class ServerCommonRepository : BaseRepository, IServerRepository
	{
		#region Helper Functions

        /// <summary>
        /// Counts how many of the two newest audit rows exist for the instance (0, 1 or 2) and
        /// leaves in instanceRowId the ID of the last row read, which is the older of the two. For
        /// example, rows written at 10:00, 11:00 and 12:00 give a result of 2 with instanceRowId
        /// set to the 11:00 row. The inner joins mean rows whose definition or user has no match
        /// are not counted.
        /// </summary>
        private int GetPreviousEntityInstanceID(SPPEntityInstanceIdentity sppEntityInstanceIdentity, ref int instanceRowId)
        {
            String strCommandText = String.Empty;
            int times = 0;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // NOLOCK reads the log without taking shared locks; DESC ordering makes TOP 2 the
                // two most recent changes.
                strCommandText = @"SELECT TOP 2 ENTITY_INSTANCE_AUDIT_LOG.ID
                            FROM ENTITY_INSTANCE_AUDIT_LOG WITH (NOLOCK)
                            JOIN ENTITY_DEFINITION ON ENTITY_INSTANCE_AUDIT_LOG.ENTITY_DEFINITION_ID = ENTITY_DEFINITION.ID 
                            JOIN AW_RESOURCE ON ENTITY_INSTANCE_AUDIT_LOG.LAST_MODIFIED_BY_USER = AW_RESOURCE.RESOURCE_ID
                            WHERE ENTITY_INSTANCE_AUDIT_LOG.INSTANCE_ID = @EntityId
                            ORDER BY ENTITY_INSTANCE_AUDIT_LOG.LAST_MODIFIED_DATE DESC";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(strCommandText);

                dbAccessor.AddInParameter(dbCommand, "@EntityId", DbType.Binary, BinaryConverter.ConvertStringToByte(sppEntityInstanceIdentity.Id));

                // Reset so that a caller sees 0 when no rows match, whatever value it passed in.
                instanceRowId = 0;
                using (DatabaseReader rdr = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (rdr.Read())
                    {
                        // Overwritten on every row, so after the loop it holds the ID from the
                        // final row read.
                        instanceRowId = Convert.ToInt32(rdr.GetColumnValue(0), CultureInfo.InvariantCulture);
                        times++;
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataLibraryError, dbException);
            }

            return times;
        }

        /// <summary>
        /// Adds the entry to the Audit Log table for the Entity.
        /// </summary>
        /// <param name="sppEntityInstance">The entity instance.</param>
        /// <param name="changeType">Type of the change.</param>
        /// <param name="dataFormat">The data format.</param>
        private void AddSPPAuditLogEntityInstance(SPPEntityInstance sppEntityInstance, AuditLogChangeType changeType, DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("SppEntityInstance", sppEntityInstance);

            try
            {
                bool addFlag = true;
                // addFlag turns false only when IsInstanceAddedToLog returns false and the change
                // type is not the zero value; in that case the older of the two newest rows is
                // pruned before the new row is inserted.
                if (!IsInstanceAddedToLog(sppEntityInstance, dataFormat) && changeType != 0)
                    addFlag = false;

                if (!addFlag)
                {
                    int InstanceRowId = 0;
                    SPPEntityInstanceIdentity sppEntityInstanceIdentity = new SPPEntityInstanceIdentity();
                    sppEntityInstanceIdentity.Id = sppEntityInstance.Identity.Id;
                    // Pruning needs at least two existing rows; with one or none nothing is
                    // deleted.
                    if (GetPreviousEntityInstanceID(sppEntityInstanceIdentity, ref InstanceRowId) > 1)
                        DeleteAuditLogEntityInstance(InstanceRowId);
                }

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                string strCommandText = @"INSERT INTO ENTITY_INSTANCE_AUDIT_LOG(INSTANCE_ID, ENTITY_DEFINITION_ID, ENTITY_DATA, 
            											CHANGE_TYPE, LAST_MODIFIED_DATE, LAST_MODIFIED_BY_USER, ENTITY_TYPE) 
            											VALUES(@InstanceID, @EntityDefinitionID, @EntityData, @ChangeType,
            												   @LastModifiedDate, @LastModifiedUser,@EntityType);";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(strCommandText);

                dbAccessor.AddInParameter(dbCommand, "@InstanceID", DbType.Binary, BinaryConverter.ConvertStringToByte(sppEntityInstance.Identity.Id));
                dbAccessor.AddInParameter(dbCommand, "@EntityDefinitionID", DbType.Binary, BinaryConverter.ConvertStringToByte(sppEntityInstance.EntityDefinitionIdentity.ID));
                // The whole entity is stored as XML, so each log row is a full snapshot, not a
                // difference.
                dbAccessor.AddInParameter(dbCommand, "@EntityData", DbType.String, XmlConverter.ConvertToXml(sppEntityInstance.Entity));
                dbAccessor.AddInParameter(dbCommand, "@ChangeType", DbType.Int16, changeType);
                // Uses local server time, not UTC.
                dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                dbAccessor.AddInParameter(dbCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(sppEntityInstance.LastModifiedUser.Id));

                // ENTITY_TYPE is stored as 1 or 0 from the boolean EntityType on the definition
                // loaded through GetEntityDefinition with the same data format.
                if (GetEntityDefinition(sppEntityInstance.EntityDefinitionIdentity, dataFormat).EntityType)
                    dbAccessor.AddInParameter(dbCommand, "@EntityType", DbType.Int32, 1);
                else
                    dbAccessor.AddInParameter(dbCommand, "@EntityType", DbType.Int32, 0);

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataLibraryError, dbException);
            }            
        }
        
        
		/// <summary>
		/// Creates a theme in the database.
		/// </summary>
		private ProcessImportItemValidationData CreateTheme(Theme theme, bool import, bool overwrite, ref  RollbackLog rollbackLog)
		{
            // With import false, a theme with the same name is an error. With import true, no name
            // check is made. A primary key clash then either updates the stored theme (overwrite)
            // or leaves it as is and returns normally, as a name clash does; any other database
            // error is raised.
            ProcessImportItemValidationData createTheme = new ProcessImportItemValidationData();

            // Read once up front; rollback items are recorded only when this is on and a log
            // object was supplied.
            bool allowRollback = DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                if (!import)
                {
                    // Only the non-import path runs this name lookup; a hit raises ThemeExists
                    // before any insert. That user exception is not a SqlException, so the catch
                    // below lets it pass through unchanged.
                    string sqlToGetTheme = "SELECT ID FROM THEME WHERE NAME = @Name";

                    DatabaseCommand dbCommandToGetTheme = dbAccessor.GetSqlStringCommand(sqlToGetTheme);
                    dbAccessor.AddInParameter(dbCommandToGetTheme, "@Name", DbType.String, theme.ThemeIdentity.Name);

                    object data = dbAccessor.ExecuteScalar(dbCommandToGetTheme);

                    //if data is not null then there is a theme in the system already with the same name
                    //the import process will not overwrite this theme thus
                    if (data != null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ThemeExists, null);
                    }
                }

                string sql = @"INSERT INTO THEME (ID, NAME,CATEGORY_ID, DESCRIPTION, 
						   LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_BY_USER,STYLE_DATA, STYLESHEET_LOCATION)						 
					VALUES (@ID, @Name, @CategoryId, @Description,
							@LastModifiedDate, @LastModifiedUser, @ThemeSettings, @StyleSheetLocation)";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql);
                theme.ThemeIdentity.AutomaticallyPopulate = false;
                // A new Id is generated only when none is set, and it is written back to the
                // caller's theme so later rollback entries and the XML snapshot carry it.
                if (string.IsNullOrEmpty(theme.ThemeIdentity.Id))
                {
                    theme.ThemeIdentity.Id = BinaryConverter.GenerateGuid();
                }
                
                dbAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(theme.ThemeIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(theme.CategoryIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Name", DbType.String, theme.ThemeIdentity.Name);
                dbAccessor.AddInParameter(dbCommand, "@Description", DbType.String, theme.Description);
                if (import)
                {
	                // Imported themes keep their own timestamp unless it is unset
	                // (DateTime.MinValue), in which case the current time is used, as it always is
	                // for non-import creation.
	                if (theme.LastModifiedDate != default(DateTime))
	                {
		                dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, theme.LastModifiedDate);
	                } else
	                {
		                dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
	                }
				} else
                {
	                dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
				}
                
                // The theme's user is stored by name as a string, while the audit log and import
                // source inserts pass the user's Id as binary.
                dbAccessor.AddInParameter(dbCommand, "@LastModifiedUser", DbType.String, theme.LastModifiedUser.Name);
                dbAccessor.AddInParameter(dbCommand, "@StyleSheetLocation", DbType.String, theme.DefaultAssociatedStyleSheetLocation);

                if (theme != null)
                {
                    // The full theme object, including the Id set above, is serialized into
                    // STYLE_DATA.
                    string themeSetting = XmlConverter.ConvertToXml(theme);
                    dbAccessor.AddInParameter(dbCommand, "@ThemeSettings", DbType.String, themeSetting);
                }

                dbAccessor.ExecuteNonQuery(dbCommand);

                // InitializeNewItems is called before NewItems is used; the theme is recorded as a
                // new item only after the insert has succeeded.
                if (allowRollback && rollbackLog != null)
                {
                    rollbackLog.InitializeNewItems();
                    rollbackLog.NewItems.AddUniqueTheme(theme.ThemeIdentity);
                }
            }
            catch (Microsoft.Data.SqlClient.SqlException ex)
            {
                // On import, a primary key clash with overwrite set delegates to
                // FormCommonRepository.UpdateTheme, passing the same rollback log, and records the
                // returned theme as modified; without overwrite the clash, like a unique
                // constraint clash, is swallowed and the method returns normally.
                if (import)
                {
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
                    {
                        if (overwrite)
                        {
                            FormCommonRepository formCommonRepository = new FormCommonRepository();
                            Theme themeObject = formCommonRepository.UpdateTheme(theme, import, ref rollbackLog);

                            if (allowRollback && rollbackLog != null)
                            {
                                rollbackLog.InitializeModifiedItems();
                                rollbackLog.ModifiedItems.AddUniqueTheme(themeObject);
                            }
                        }
                    }
                    else if (!DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DataLibraryError, ex);
                }
                else
                {
                    // Outside import, a unique constraint clash maps to ThemeExists and a primary
                    // key clash to ThemePKWarning, both as user exceptions; any other SQL error
                    // becomes a system exception.
                    if (DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ThemeExists, null);
                    }
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ThemePKWarning, null);
                    }
                    else
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DataLibraryError, ex);
                }
            }
            // Returned as constructed; nothing in this method sets its members.
            return createTheme;
		}

        /// <summary>
        /// Creates the import source in the database.
        /// </summary>
        /// <param name="importSource">The import source.</param>
        /// <param name="importConnectionId">The import connection id.</param>
        private void InternalAddImportSource(ImportSource importSource, string importConnectionId)
        {
            // Only the identity and its name are validated; a null importSource itself is not
            // checked here.
            ArgumentValidator.ValidateForNotNull("Identity", importSource.Identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Name", importSource.Identity.Name);


            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

            string commandText = @"INSERT INTO IMPORT_SOURCE(ID, NAME, ACTIVE, IMPORT_CONNECTION_ID, SOURCE_TYPE, SOURCE_SETTINGS, DESTINATION_MAPPINGS, LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_RESOURCE_ID)
                    VALUES(@ID, @Name, @Active, @ImportConnectionId, @SourceType, @SourceSettings, @DestinationMappings, @LastModifiedDate, @LastModifiedUser)";

            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);

            // The Id must be settled before the salt is derived from it below, so a generated Id
            // is written back to the import source.
            if (string.IsNullOrEmpty(importSource.Identity.Id))
            {
                importSource.Identity.Id = BinaryConverter.GenerateGuid();
            }
            dbAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(importSource.Identity.Id));
            dbAccessor.AddInParameter(dbCommand, "@Name", DbType.String, importSource.Identity.Name);

            // The boolean Active flag is stored as a 1 or 0 Int16.
            if (importSource.Active)
            {
                dbAccessor.AddInParameter(dbCommand, "@Active", DbType.Int16, 1);
            }
            else
            {
                dbAccessor.AddInParameter(dbCommand, "@Active", DbType.Int16, 0);
            }

            dbAccessor.AddInParameter(dbCommand, "@ImportConnectionId", DbType.Binary, BinaryConverter.ConvertStringToByte(importConnectionId));
            dbAccessor.AddInParameter(dbCommand, "@SourceType", DbType.Int16, importSource.ImportSourceType);

            // The salt comes from the source Id and the key from the server repository; both are
            // fetched even when no secret ends up being encrypted.
            var iterationSalt = PasswordEncryption.GetAesSaltValue(importSource.Identity.Id);
            var securityKey = RepositoryFactory.CreateServerRepository().GetSecurityKey();

            // The first matching settings type decides what is encrypted, and only fields whose
            // changed flag is set are replaced with ciphertext. The settings object is changed in
            // place, so the caller's object holds the encrypted values afterwards; settings of any
            // other type are serialized as they are.
            if (importSource.Settings is EmailImportSourceSettings)
            {
                var settings = importSource.Settings as EmailImportSourceSettings;

                if (settings.PasswordChanged)
                {
                    settings.Password = PasswordEncryption.EncryptPassword(settings.Password, iterationSalt, securityKey);
                }

                if (settings.ClientSecretChanged)
                {
                    settings.ClientSecret = PasswordEncryption.EncryptPassword(settings.ClientSecret, iterationSalt, securityKey);
                }
            }
            else if (importSource.Settings is FaxServerImportSourceSettings)
            {
                var settings = importSource.Settings as FaxServerImportSourceSettings;

                if (settings.PasswordChanged)
                {
                    settings.Password = PasswordEncryption.EncryptPassword(settings.Password, iterationSalt, securityKey);
                }
            }
            else if (importSource.Settings is CloudFileImportSourceSettings)
            {
                var settings = importSource.Settings as CloudFileImportSourceSettings;

                // One PasswordChanged flag governs both the storage access key and the password
                // for cloud file sources.
                if (settings.PasswordChanged)
                {
                    settings.StorageAccessKey = PasswordEncryption.EncryptPassword(settings.StorageAccessKey, iterationSalt, securityKey);
                    settings.Password = PasswordEncryption.EncryptPassword(settings.Password, iterationSalt, securityKey);
                }
            }
            else if (importSource.Settings is FileSourceSettings)
            {
                var settings = importSource.Settings as FileSourceSettings;

                if (settings.PasswordChanged)
                {
                    settings.Password = PasswordEncryption.EncryptPassword(settings.Password, iterationSalt, securityKey);
                }
            }

            // Serialized only after encryption, so the stored XML holds the encrypted secrets.
            dbAccessor.AddInParameter(dbCommand, "@SourceSettings", DbType.Xml, XmlConverter.ConvertToXml(importSource.Settings));

            dbAccessor.AddInParameter(dbCommand, "@DestinationMappings", DbType.Xml, XmlConverter.ConvertToXml(importSource.DestinationMapping));

            // The timestamp is written back to the object so the caller sees the value that was
            // stored.
            importSource.LastModifiedDate = DateTime.Now;
            dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, importSource.LastModifiedDate);

            dbAccessor.AddInParameter(dbCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(importSource.LastModifiedResource.Id));

            dbAccessor.ExecuteNonQuery(dbCommand);
        }
        
        /// <summary>
        /// Converts the entity to XML, upgrading it from the v5.5 format first when a v5.5 map is imported.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="isImportingV55Map">if set to <c>true</c> a v5.5 map is being imported.</param>
        /// <returns>The entity as XML.</returns>
        private string ConvertFrom55Entity(SPPEntity entity, bool isImportingV55Map)
        {
            // The upgrade changes the entity's fields in place and returns the same reference, so
            // the caller's entity is modified too.
            if (isImportingV55Map)
            {
                entity = Upgrade55Entity(entity);
            }

            return XmlConverter.ConvertToXml(entity);
        }   

		/// <summary>
		/// Saves the new reporting tags in the Database.
		/// </summary>
		/// <param name="newReportingTags">The new reporting tags.</param>
		void InternalSaveReportingTags(ReportingTagCollection newReportingTags, ref ReportingTag failedTag)
		{
			// Each tag is inserted with its own command; an earlier insert stays in place if a
			// later one fails.
			string Id = string.Empty;
			foreach (ReportingTag newReportingTag in newReportingTags)
			{
				// Set before the insert so that, if that insert throws, the caller's failedTag
				// names the tag that failed; after a full run it holds the last tag, and an empty
				// collection leaves it untouched.
				failedTag = newReportingTag;

				string commandText = @"INSERT INTO REPORTING_TAG (ID, NAME)
                    		    VALUES (@ID, @NAME)";

				if (string.IsNullOrEmpty(newReportingTag.Id))
				{
					// A generated Id is used for the insert only and is not written back to the
					// tag.
					Id = BinaryConverter.GenerateGuid();
				}
				else
				{
					Id = newReportingTag.Id;
				}

				DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);

				dbAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(Id));
				// Names are trimmed before storing, so "  Sales " is stored as "Sales".
				dbAccessor.AddInParameter(dbCommand, "@NAME", DbType.String, newReportingTag.Name.Trim());

				dbAccessor.ExecuteNonQuery(dbCommand);
			}
		}
		
		/// <summary>
		/// Converts the datafields ChoiceItemsSource for 5.5 style editing
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns>The entity converted to upgraded choice values</returns>
		private SPPEntity Upgrade55Entity(SPPEntity entity)
		{
			// Null-conditional access returns the entity unchanged when the entity, its data
			// fields or the field list is null.
			if (entity?.DataFieldsEntity?.Fields != null)
			{
				foreach (ProcessDataFieldEntity field in entity.DataFieldsEntity.Fields)
				{
					// A multichoice combo box backed by a static list becomes StaticData;
					// otherwise its current value is matched against the DisplayMember of each
					// choice, ignoring case, and the first match becomes the default. For example,
					// the value "red" with choices "Red" and "Blue" marks "Red" as default.
					if (field.Field.Type == ProcessDataType.MultichoiceComboBox)
					{
						if (field.Field.IsStaticDataList) 
						{
							//multichoice value to StaticData
							field.Field.Type = ProcessDataType.StaticData;
						} else if (field.Field.Value != null && !string.IsNullOrEmpty(field.Field.Value.ToString()))
						{
							//find the item that is a match to the value and set that to default
							ChoiceDataSourceEntity sourceEntity = field.Field.ChoiceItemsSource.FirstOrDefault(item => String.Compare(Convert.ToString(item.DisplayMember, CultureInfo.InvariantCulture), Convert.ToString(field.Field.Value, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase) == 0);
							if (sourceEntity != null)
							{
								sourceEntity.IsDefaultValue = true;
							}
						}
					}
					// Runs for every field, not only multichoice ones, so every field's FieldType
					// is set to TextByEmail.
					field.Field.FieldType = (short)FormObjectType.TextByEmail;
				}
			}
			return entity;
		}

		/// <summary>
		/// Check to see if message connector url already exist.
		/// </summary>
		/// <param name="importConnection">The import connection.</param>
		/// <returns><c>true</c> if no other passive connection uses the same url.</returns>
		private bool IsMessageConnectorUrlUnique(ImportConnection importConnection)
		{
			bool unique = true;
			try
			{
				// Only passive connections are checked; any other mode returns true without
				// querying.
				if (importConnection.Settings.ConnectionMode == ImportConnectionMode.Passive)
				{
					DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
					// Excluding the connection's own ID lets an existing connection be saved again
					// without clashing with itself; the XML query keeps only rows whose
					// ConnectionMode node matches the passive value.
					string commandText = @"SELECT ID, CONNECTION_SETTINGS
                                   FROM IMPORT_CONNECTION 
                                   WHERE ID <> @ID AND
                                         CONNECTION_SETTINGS.value('(/ImportConnectionSettings//ConnectionMode/node())[1]', 'nvarchar(max)') = @ConnectionMode";
					DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);
					dbAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(importConnection.Identity.Id));
					dbAccessor.AddInParameter(dbCommand, "@ConnectionMode", DbType.Int16, (short)ImportConnectionMode.Passive);
					
					using (DatabaseReader rdr = dbAccessor.ExecuteReader(dbCommand))
					{
						while (rdr.Read())
						{
							// Each stored connection's settings XML is deserialized so that its
							// message connectors can be compared one by one.
							ImportConnectionSettings connectionSettings = ((ImportConnectionSettings)XmlConverter.ConvertFromXml(Convert.ToString(rdr.GetColumnValue(1), CultureInfo.InvariantCulture), typeof(ImportConnectionSettings)));

							foreach (var connector in connectionSettings.MessageConnectorCollection)
							{
								if (!unique) { break; }

								foreach (ImportMessageConnector connection in importConnection.Settings.MessageConnectorCollection)
								{
									string formattedConnectormUrl = NormalizeUrl(Convert.ToString(connector.MessageConnectionUrl, CultureInfo.InvariantCulture));
									if (unique && string.Compare(NormalizeUrl(connection.MessageConnectionUrl), formattedConnectormUrl, StringComparison.OrdinalIgnoreCase) == 0)
									{
										unique = false;
										break;
									}
								}
							}

							// The first clash ends the scan of all remaining rows.
							if (!unique) { break; }
						}
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DataLibraryError, dbException);
			}
			return unique;
		}

		/// <summary>
		/// Normalize url
		/// </summary>
		/// <param name="url">The url.</param>
		/// <returns>The url ending with a slash.</returns>
		private string NormalizeUrl(string url)
		{
			if (!string.IsNullOrEmpty(url))
			{
				if (!url.EndsWith("/", StringComparison.OrdinalIgnoreCase))
					url += "/";
			}
			return url;
		}

		/// <summary>
		/// Title         : IsValidMessageConnectorUrl
		/// Purpose       : Checks whether the URL passed in is a valid instance server URL
		/// Inputs        : string messageConnectionUrl   - URL to be validated.
		/// Outputs       : bool                - true if valid
		/// </summary>
		private bool IsValidMessageConnectorUrl(string messageConnectionUrl)
		{
			System.Uri uri;
			if (!System.Uri.TryCreate(messageConnectionUrl, System.UriKind.Absolute, out uri) || (uri.Scheme != System.Uri.UriSchemeHttp && uri.Scheme != System.Uri.UriSchemeHttps))
			{
				return false;
			}
			return true;
		}

	    /// <summary>
	    /// The caller supplies the command, which must return the Id, name and default flag in
	    /// columns 0, 1 and 2; the reader is disposed when reading ends.
	    /// </summary>
	    private PageRenditionCollection ExecutePageRenditionCollectionDataReaderForDelete(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
	    {
            PageRenditionCollection pageRanditionCollection = new PageRenditionCollection();

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (reader.Read())
                {
                    PageRendition pageRandition = new PageRendition();
                    // The Id is converted to Int16 and the name is trimmed of padding.
                    pageRandition.Id = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    pageRandition.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                    pageRandition.IsDefault = Convert.ToBoolean(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    pageRanditionCollection.Add(pageRandition);
                }
            }

            return pageRanditionCollection;
        }

        

        #endregion Helper Functions

		#region Public Methods

        /// <summary>
        /// Deletes the category.
        /// </summary>
        /// <param name="categoryIdentity">The category identity.</param>
        /// <param name="ignoreError">if set to <c>true</c> [ignore error].</param>
        public void DeleteCategory(CategoryIdentity categoryIdentity, bool ignoreError)
        {
            ArgumentValidator.ValidateForNotNull("category", categoryIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryid", categoryIdentity.Id);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                
                DatabaseCommand dbCommand = null;
                
                string commandText = "DELETE FROM CATEGORY WHERE CATEGORY_ID = @categoryId";

                dbCommand = dbAccessor.GetSqlStringCommand(commandText);
                
                dbAccessor.AddInParameter(dbCommand, "@categoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryIdentity.Id));
                
                // Category access rows are removed only when a category row was actually deleted;
                // zero rows raise CategoryRecordNotFound unless ignoreError is set.
                if (dbAccessor.ExecuteNonQuery(dbCommand) > 0)
                {
                    DeleteCategoryAccess(categoryIdentity);
                }
                else
                {
                    if (!ignoreError)
                        throw ExceptionHandler.CreateSystemException(ErrorCode.CategoryRecordNotFound, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataLibraryError, dbException);
            }
        }

        /// <summary>
        /// Removes the server.
        /// </summary>
        /// <param name="serverId">The instance id.</param>
        public void RemoveServer(string serverId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("serverId", serverId);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = null;

                string commandText = "DELETE FROM KNOWN_SERVERS WHERE SERVER_ID  = @serverId";

                dbCommand = dbAccessor.GetSqlStringCommand(commandText);

                dbAccessor.AddInParameter(dbCommand, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(serverId));

                // When no row matches the server Id, a user exception with the DataLibraryError
                // code is raised.
                if (dbAccessor.ExecuteNonQuery(dbCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DataLibraryError, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataLibraryError, dbException);
            }
        }

        /// <summary>
        /// Deletes the thread pool.
        /// </summary>
        /// <param name="poolId">The pool id.</param>
        public void DeleteThreadPool(int poolId)
        {
            ArgumentValidator.ValidateForNotNull("poolId", poolId);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = null;

                string commandText = "DELETE FROM THREADPOOL WHERE POOLID  = @poolId";

                dbCommand = dbAccessor.GetSqlStringCommand(commandText);

                // Values outside the Int16 range make Convert.ToInt16 throw OverflowException
                // before any query runs.
                dbAccessor.AddInParameter(dbCommand, "@poolId", DbType.Int16, Convert.ToInt16(poolId));

                // When no pool with this Id exists, a user exception with the DataLibraryError
                // code is raised.
                if (dbAccessor.ExecuteNonQuery(dbCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DataLibraryError, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataLibraryError, dbException);
            }
        }
		#endregion
	}
}
