/*
 * Stores and reads OCR provider records in the OCR_PROVIDER table of a SQL Server database. Each
 * method builds its own DatabaseAccessor from MainDBConnectionString, runs one parameterized SQL
 * command and shares no state with the other calls. String ids are converted to bytes for the
 * binary columns on the way in and back to strings on the way out. Settings go to and from an XML
 * column. Database failures caught as DbException are rethrown through ExceptionHandler:
 * constraint violations become duplicate errors, and a zero row count or an empty result becomes a
 * not-found error.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.OCR;
using DalsaTix.Core.Model.Interfaces.Repository;

namespace DalsaTix.Repository.SqlCommon.OCRCommonRespository
{
    /// <summary>
    /// Implements IOCRRepository against SQL Server, taking its connection string from
    /// BaseRepository.
    /// </summary>
    public class OCRCommonRepository : BaseRepository, IOCRRepository
    {
        #region IOCRRepository Members

        /// <summary>
        /// Inserts one new provider row. The provider itself is checked before the try block; its
        /// settings, identity and name are checked inside it.
        /// </summary>
        public void AddOCRProvider(OCRProvider OCRProvider)
        {
            ArgumentValidator.ValidateForNotNull("OCRProvider", OCRProvider);

            try
            {
                ArgumentValidator.ValidateForNotNull("Provider settings", OCRProvider.Settings);
                ArgumentValidator.ValidateForNotNull("Provider identity", OCRProvider.Identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Provider name", OCRProvider.Identity.Name);

                string sqlCommandText = @" INSERT INTO OCR_PROVIDER 
                                    (UNIQUE_ID, NAME, DISPLAY_NAME, PROVIDER_TYPE, SETTINGS_XML, LAST_MODIFIED_RESOURCE, LAST_MODIFIED_DATETIME) 					
		    		            VALUES 
                                    (@ProviderId, @Name, @DisplayName, @ProviderType, @SettingsXml, @LastModifiedResourceId, @LastModifiedDate)";

                // A fresh accessor per call, as in every method here, so no connection or command
                // object is kept between calls.
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand command = accessor.GetSqlStringCommand(sqlCommandText);

                // The string id is converted to bytes for the binary UNIQUE_ID column. Delete, Get
                // and Update use the same conversion, so rows are always matched on the same byte
                // form.
                accessor.AddInParameter(command, "@ProviderId", DbType.Binary, BinaryConverter.ConvertStringToByte(OCRProvider.Identity.Id));
                // Name and display name are trimmed before storage, so stored values carry no
                // surrounding whitespace; Get trims again when reading.
                accessor.AddInParameter(command, "@Name", DbType.String, OCRProvider.Identity.Name.Trim());
                accessor.AddInParameter(command, "@DisplayName", DbType.String, OCRProvider.DisplayName.Trim());
                // The enum is stored as Int16 and cast back from Int16 when read, so its values
                // must fit in a 16-bit integer.
                accessor.AddInParameter(command, "@ProviderType", DbType.Int16, (System.Int16)OCRProvider.ProviderType);
                // Settings are serialized to XML here and deserialized as OCRProviderSettings in
                // GetOCRProvider, so both sides must agree on that type.
                accessor.AddInParameter(command, "@SettingsXml", DbType.Xml, XmlConverter.ConvertToXml(OCRProvider.Settings));
                accessor.AddInParameter(command, "@LastModifiedResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(OCRProvider.LastModifiedBy.Id));
                // The timestamp is taken from the server's local clock at write time; any
                // LastModified value on the incoming provider is not used.
                accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, DateTime.Now);

                accessor.ExecuteNonQuery(command);
            }
            catch (DbException dbException)
            {
                // A primary key violation is checked first and reported as
                // DuplicateOCRProviderError, before the unique constraint check below.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    //Throw Duplicate OCR Provider Exception 
                    //For when OCR provider with the same key already exists in the database
                    throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateOCRProviderError, dbException);
                }
                // A violation of a unique constraint is reported as OCRProviderAlreadyExistsError.
                // Any other database failure falls through to a generic DatabaseError.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    //Throw Duplicate OCR Provider Exception 
                    //For when OCR provider with the same key already exists in the database
                    throw ExceptionHandler.CreateUserException(ErrorCode.OCRProviderAlreadyExistsError, dbException);
                }

                //Throw Database Exception
                //For all other database exceptions
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Removes a provider matched by Id only; the Name in the identity plays no part here.
        /// </summary>
        public void DeleteOCRProvider(OCRProviderIdentity providerIdentity)
        {
            ArgumentValidator.ValidateForNotNull("providerIdentity", providerIdentity);

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string sqlCommandText = "DELETE FROM OCR_PROVIDER WHERE UNIQUE_ID = @ProviderId ";

                DatabaseCommand command = accessor.GetSqlStringCommand(sqlCommandText);

                accessor.AddInParameter(command, "@ProviderId", DbType.Binary, BinaryConverter.ConvertStringToByte(providerIdentity.Id));

                // ExecuteNonQuery returns the number of affected rows. Zero means no row had that
                // id, and this is reported as a not-found user error with no inner exception.
                if (accessor.ExecuteNonQuery(command) == 0)
                {
                    //Throw not found exception
                    throw ExceptionHandler.CreateUserException
                        (ErrorCode.OCRProviderNotFoundError, null);
                }
            }
            catch (DbException dbException)
            {
                // Every database failure during delete is reported as a generic DatabaseError,
                // with no constraint-specific mapping.
                throw ExceptionHandler.CreateSystemException
                    (ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Loads one provider, including its settings, by Id or by Name.
        /// </summary>
        public OCRProvider GetOCRProvider(OCRProviderIdentity providerIdentity)
        {
            ArgumentValidator.ValidateForNotNull("ProviderIdentity", providerIdentity);

            OCRProvider provider = null;
            try
            {
                string sqlCommandText = @" SELECT UNIQUE_ID, NAME, DISPLAY_NAME, PROVIDER_TYPE, SETTINGS_XML, LAST_MODIFIED_RESOURCE, LAST_MODIFIED_DATETIME FROM OCR_PROVIDER ";

                // Id takes precedence. With Id "A1" and any Name, the query filters on UNIQUE_ID.
                // With an empty Id and Name "Main", it filters on NAME = 'Main'.
                if (!string.IsNullOrEmpty(providerIdentity.Id))
                {
                    sqlCommandText += " WHERE UNIQUE_ID = @ProviderId";
                }
                else
                {
                    // Name is required only when Id is null or empty, so an identity with both
                    // empty fails validation here.
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("Provider name", providerIdentity.Name);
                    sqlCommandText += " WHERE NAME = @Name";
                }

                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand command = accessor.GetSqlStringCommand(sqlCommandText);

                // This repeats the condition above so that the parameter added matches the WHERE
                // clause that was built. The two branches must be changed together.
                if (!string.IsNullOrEmpty(providerIdentity.Id))
                {
                    accessor.AddInParameter(command, "@ProviderId", DbType.Binary, BinaryConverter.ConvertStringToByte(providerIdentity.Id));
                }
                else
                {
                    accessor.AddInParameter(command, "@Name", DbType.String, providerIdentity.Name);
                }

                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    // Only the first row is read. If a Name lookup matches several rows, the
                    // remaining rows are ignored.
                    if (reader.Read())
                    {
                        provider = new OCRProvider();
                        // Column indexes 0 to 6 follow the SELECT list order. Changing that list
                        // means updating every index below.
                        provider.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        provider.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        provider.DisplayName = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        provider.ProviderType = (OCRProviderType)Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // The XML text is trimmed and then deserialized into OCRProviderSettings.
                        provider.Settings = (OCRProviderSettings)XmlConverter.ConvertFromXml(
                            Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim(), typeof(OCRProviderSettings));
                        provider.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(5));
                        provider.LastModified = Convert.ToDateTime(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // An empty result is reported as a not-found user error rather than
                        // returning null.
                        throw ExceptionHandler.CreateUserException
                            (ErrorCode.OCRProviderNotFoundError, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException
                    (ErrorCode.DatabaseError, dbException);
            }
            return provider;
        }

        /// <summary>
        /// Returns every provider, sorted by display name. An empty table gives an empty
        /// collection, not an error.
        /// </summary>
        public OCRProviderCollection GetOCRProviders()
        {
            OCRProviderCollection providerCollection = new OCRProviderCollection();

            try
            {
                // SETTINGS_XML is not selected, so Settings on each returned provider is left as
                // OCRProvider's constructor sets it. Use GetOCRProvider to get the settings.
                string sqlCommandText = " SELECT UNIQUE_ID, NAME, DISPLAY_NAME, PROVIDER_TYPE,"
                                        + " LAST_MODIFIED_RESOURCE, LAST_MODIFIED_DATETIME FROM OCR_PROVIDER"
                                        + " ORDER BY DISPLAY_NAME";

                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand command = accessor.GetSqlStringCommand(sqlCommandText);

                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        OCRProvider provider = new OCRProvider();
                        // The indexes here differ from GetOCRProvider because SETTINGS_XML is
                        // absent: LAST_MODIFIED_RESOURCE is column 4 and LAST_MODIFIED_DATETIME is
                        // column 5.
                        provider.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        provider.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        provider.DisplayName = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        provider.ProviderType = (OCRProviderType)Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        provider.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(4));
                        provider.LastModified = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);

                        providerCollection.Add(provider);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException
                    (ErrorCode.DatabaseError, dbException);
            }

            return providerCollection;
        }

        /// <summary>
        /// Rewrites a provider row matched by Id. The NAME column is not in the SET clause, so a
        /// provider's name cannot change through this method. Only the provider object itself is
        /// validated.
        /// </summary>
        public void UpdateOCRProvider(OCRProvider OCRProvider)
        {
            ArgumentValidator.ValidateForNotNull("OCRProvider", OCRProvider);

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string sqlCommandText = "UPDATE OCR_PROVIDER SET DISPLAY_NAME = @DisplayName, PROVIDER_TYPE = @ProviderType,"
                    + " SETTINGS_XML = @SettingsXml, LAST_MODIFIED_DATETIME = @LastModifiedDate, LAST_MODIFIED_RESOURCE = @LastModifiedResourceId WHERE UNIQUE_ID = @ProviderId";

                DatabaseCommand command = accessor.GetSqlStringCommand(sqlCommandText);

                // The Id is used only in the WHERE clause, so it selects the row to update and is
                // never rewritten.
                accessor.AddInParameter(command, "@ProviderId", DbType.Binary, BinaryConverter.ConvertStringToByte(OCRProvider.Identity.Id));
                accessor.AddInParameter(command, "@DisplayName", DbType.String, OCRProvider.DisplayName.Trim());
                accessor.AddInParameter(command, "@ProviderType", DbType.Int16, (System.Int16)OCRProvider.ProviderType);
                accessor.AddInParameter(command, "@SettingsXml", DbType.Xml, XmlConverter.ConvertToXml(OCRProvider.Settings));
                // As on insert, the timestamp is set from the server clock rather than taken from
                // the caller.
                accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                accessor.AddInParameter(command, "@LastModifiedResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(OCRProvider.LastModifiedBy.Id));

                // Zero affected rows means no provider has this id, and this is reported as a
                // not-found user error.
                if (accessor.ExecuteNonQuery(command) == 0)
                {
                    //Throw not found exception
                    throw ExceptionHandler.CreateUserException
                        (ErrorCode.OCRProviderNotFoundError, null);
                }
            }
            catch (DbException dbException)
            {
                // Only a unique constraint violation is mapped here, reported as
                // OCRProviderAlreadyExistsError. There is no primary key check because the
                // UNIQUE_ID column is never assigned by this statement.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    //Throw Duplicate OCR Provider Exception 
                    //For when OCR provider with the same key already exists in the database
                    throw ExceptionHandler.CreateUserException(ErrorCode.OCRProviderAlreadyExistsError, dbException);
                }

                //Throw Database Exception
                //For all other database exceptions
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        #endregion

    }
}
