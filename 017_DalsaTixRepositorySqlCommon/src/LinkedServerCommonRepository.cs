/*
 * Stores and reads partner server records in the KNOWN_SERVERS table of the main SQL Server
 * database, keeping each server's settings as one XML column. Each method that queries opens its
 * own DatabaseAccessor on MainDBConnectionString, binds parameters, and turns a DbException into a
 * system error, or into a LinkedServerExist user error when an insert or update breaks a unique or
 * primary key constraint. Before saving, AddLinkedServer and UpdateLinkedServer encrypt credential
 * and certificate passwords inside the caller's object with the server repository's security key
 * and the server id, so the stored XML holds encrypted secrets. GetLinkedServer and the report
 * lookup return those secrets still encrypted. EncryptLinkedServersPassword re-keys every stored
 * secret: GetLinkedServersSettings decrypts user passwords with the old key, then each secret is
 * encrypted under the new key and changed rows are written back through UpdateLinkedServer.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.LinkedServers;
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Provides functionality methods for LinkedServer entity using sql queries.
    /// </summary>
    public class LinkedServerCommonRepository : BaseRepository, ILinkedServerRepository
    {
        /// <summary>
        /// Adds a LinkedServer to the database.
        /// </summary>
        /// <param name="linkedServer">
        /// LinkedServer object with all the information.
        /// </param>
        /// <returns>
        /// Linked server identity.
        /// </returns>
        public LinkedServerIdentity AddLinkedServer(LinkedServer linkedServer)
        {
            // Both the object and its identity must be non-null, because the identity is read,
            // possibly filled in and returned, so a null one fails before any SQL runs.
            ArgumentValidator.ValidateForNotNull("linkedServer", linkedServer);
            ArgumentValidator.ValidateForNotNull("linkedServerIdentity", linkedServer.Identity);

            // A missing id is generated and written back into the caller's identity, so the
            // returned identity carries the key actually stored; a supplied id is kept as given
            // and must be convertible by BinaryConverter to the binary SERVER_ID.
            if (string.IsNullOrEmpty(linkedServer.Identity.Id))
            {
                linkedServer.Identity.Id = BinaryConverter.GenerateGuid();
            }

            try
            {
                // The row is always stored as non-local (IS_LOCAL 0) with the PartnerAms type, the
                // pair GetLinkedServers filters on; the other readers filter on the type alone or,
                // for the id lookup, on neither.
                const string CommandText = @" INSERT INTO KNOWN_SERVERS 
                                                        (SERVER_ID, SERVER_NAME, IS_LOCAL, SERVER_LOCATION, SETTINGS_XML, SEND_REPORTING_DATA, SERVER_TYPE)
			    		                            VALUES 
                                                        (@ServerId, @ServerName, @IsLocal, @ServerLocation, @SettingsXml, @SendReportingData, @ServerType)";
                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = accessor.GetSqlStringCommand(CommandText);
                // SERVER_ID is binary, so the string id is converted to bytes here and back with
                // ConvertByteToString in the readers; every lookup by id must go through the same
                // conversion.
                accessor.AddInParameter(databaseCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(linkedServer.Identity.Id));
                accessor.AddInParameter(databaseCommand, "@ServerName", DbType.String, linkedServer.Identity.Name);
                accessor.AddInParameter(databaseCommand, "@IsLocal", DbType.Int16, 0);
                accessor.AddInParameter(databaseCommand, "@ServerLocation", DbType.String, linkedServer.TargetUrl);
                accessor.AddInParameter(databaseCommand, "@ServerType", DbType.Int16, ServerType.PartnerAms);

                // The key is read before the credentials are touched because both the user
                // passwords and the certificate passwords below are encrypted with it together
                // with the server id; re-keying later must decrypt with this same key and id.
                var securityKey = RepositoryFactory.CreateServerRepository().GetSecurityKey();

                // Anonymous credential types drop the credentials object so nothing is serialized
                // for them; these checks run before the encryption branches, which handle only the
                // user and certificate types.
                if (linkedServer.Settings.CurrentServerCredentialType == CredentialType.AnonymousCredentials)
                {
                    linkedServer.Settings.CurrentServerCredentials = null;
                }
                if (linkedServer.Settings.TargetServerCredentialType == CredentialType.AnonymousCredentials)
                {
                    linkedServer.Settings.TargetServerCredentials = null;
                }

                // The plain password in the caller's object is replaced by its encrypted form, so
                // after the call the passed LinkedServer no longer holds plain text, and passing
                // the same object in again would encrypt the already encrypted value.
                if (linkedServer.Settings.CurrentServerCredentialType == CredentialType.UserCredentials)
                {
                    linkedServer.Settings.CurrentServerCredentials.Password = PasswordEncryption.Encrypt(linkedServer.Settings.CurrentServerCredentials.Password,linkedServer.Identity.Id,securityKey);
                }
                else if (linkedServer.Settings.CurrentServerCredentialType == CredentialType.CertificateCredentials)
                {
                    // The certificate bytes are copied into Base64CertificateString and the byte
                    // array is then cleared, so the byte array is null when the settings are
                    // serialized; the change flags are reset so that UpdateLinkedServer, given
                    // this same object, does not re-encode or re-encrypt.
                    linkedServer.Settings.CurrentServerClientCertificate.Base64CertificateString = Convert.ToBase64String(linkedServer.Settings.CurrentServerClientCertificate.Certificate);
                    linkedServer.Settings.CurrentServerClientCertificate.CertificateChanged = false;
                    linkedServer.Settings.CurrentServerClientCertificate.Certificate = null;
                    // EncryptCertificatePassword takes the key first and the id second, the
                    // reverse order of PasswordEncryption.Encrypt above.
                    linkedServer.Settings.CurrentServerClientCertificate.CertificatePassword = linkedServer.Settings.CurrentServerClientCertificate.EncryptCertificatePassword(securityKey, linkedServer.Identity.Id);
                    linkedServer.Settings.CurrentServerClientCertificate.PasswordChanged = false;
                }

                // The target side applies the same rules independently, so the two sides may use
                // different credential types.
                if (linkedServer.Settings.TargetServerCredentialType == CredentialType.UserCredentials)
                {
                    linkedServer.Settings.TargetServerCredentials.Password = PasswordEncryption.Encrypt(linkedServer.Settings.TargetServerCredentials.Password, linkedServer.Identity.Id, securityKey);
                }
                else if (linkedServer.Settings.TargetServerCredentialType == CredentialType.CertificateCredentials)
                {
                    linkedServer.Settings.TargetServerClientCertificate.Base64CertificateString = Convert.ToBase64String(linkedServer.Settings.TargetServerClientCertificate.Certificate);
                    linkedServer.Settings.TargetServerClientCertificate.Certificate = null;
                    linkedServer.Settings.TargetServerClientCertificate.CertificateChanged = false;
                    linkedServer.Settings.TargetServerClientCertificate.CertificatePassword = linkedServer.Settings.TargetServerClientCertificate.EncryptCertificatePassword(securityKey, linkedServer.Identity.Id);
                    linkedServer.Settings.TargetServerClientCertificate.PasswordChanged = false;
                }

                // Settings are serialized only after the passwords above were replaced, so the
                // stored XML holds encrypted secrets; a null value is stored as SQL NULL, which
                // the readers check with IsDBNull before deserializing.
                if (linkedServer.Settings != null)
                {
                    accessor.AddInParameter(databaseCommand, "@SettingsXml", DbType.Xml, XmlConverter.ConvertToXml(linkedServer.Settings));
                }
                else
                {
                    accessor.AddInParameter(databaseCommand, "@SettingsXml", DbType.Xml, DBNull.Value);
                }

                // Bound as Int16; GetLinkedServerForSendingReportData selects rows where this
                // column equals 1.
                accessor.AddInParameter(databaseCommand, "@SendReportingData", DbType.Int16, linkedServer.SendReportingData);

                // The affected row count is ignored; success is simply the absence of an
                // exception.
                accessor.ExecuteNonQuery(databaseCommand);
            }
            catch (System.Data.Common.DbException dbException)
            {
                // A duplicate key or any unique constraint breach becomes the LinkedServerExist
                // user error; every other database failure becomes a generic system error, with
                // the DbException passed along.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer)
                    || DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerExist, dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }

            // This is the caller's own identity object, now holding the generated id when one was
            // made.
            return linkedServer.Identity;
        }

        /// <summary>
        /// Deletes a LinkedServer from the database.
        /// </summary>
        /// <param name="linkedServerIdentity">
        /// Identifier of the LinkedServer.
        /// </param>
        public void DeleteLinkedServer(LinkedServerIdentity linkedServerIdentity)
        {
            // Deletion is only by SERVER_ID, so the id must be non-empty while the name is never
            // used.
            ArgumentValidator.ValidateForNotNull("linkedServerIdentity", linkedServerIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("linkedserverid", linkedServerIdentity.Id);

            try
            {
                const string CommandText = "DELETE FROM KNOWN_SERVERS WHERE SERVER_ID = @ServerId";
                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = accessor.GetSqlStringCommand(CommandText);
                accessor.AddInParameter(databaseCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(linkedServerIdentity.Id));
                // The row count is not checked, so deleting an id that has no row completes
                // without error.
                accessor.ExecuteNonQuery(databaseCommand);
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
        }

        /// <summary>
        /// Returns the collection of LinkedServers existing in the database.
        /// </summary>
        /// <returns>
        /// Collection of LinkedServers identity.
        /// </returns> 
        public LinkedServerIdentityCollection GetLinkedServers()
        {
            // The collection exists before the query, so an empty table or a null reader yields an
            // empty collection rather than null.
            var linkedServerCollection = new LinkedServerIdentityCollection();
            try
            {
                // Only id and name are selected, and only non-local PartnerAms rows as
                // AddLinkedServer writes them; pass one of these identities to GetLinkedServer for
                // the full record.
                const string CommandText = "SELECT SERVER_ID, SERVER_NAME FROM KNOWN_SERVERS WHERE IS_LOCAL = 0 AND SERVER_TYPE = @ServerType";
                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = accessor.GetSqlStringCommand(CommandText);
                accessor.AddInParameter(databaseCommand, "@ServerType", DbType.Int16, ServerType.PartnerAms);

                using (DatabaseReader databaseReader = accessor.ExecuteReader(databaseCommand))
                {
                    // Only this reader is checked for null; the other readers call Read directly.
                    if (databaseReader != null)
                    {
                        while (databaseReader.Read())
                        {
                            // The id bytes are turned back into the string form AddLinkedServer
                            // converted from, and names are trimmed of surrounding whitespace as
                            // in every reader here.
                            linkedServerCollection.Add(new LinkedServerIdentity()
                                                         {
                                                             Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0)),
                                                             Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim()
                                                         });
                        }
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }

            return linkedServerCollection;
        }

        /// <summary>
        /// Fetches the LinkedServer from the database by its name or id.
        /// </summary>
        /// <param name="linkedServerIdentity">
        /// Identifier of the LinkedServer.
        /// </param>
        /// <param name="raiseError">
        /// Raise record not found exception if no record found .
        /// </param>
        /// <returns>
        /// LinkedServer with all the details.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Raised if the identity is null, or if its id is null while no name is given.
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification="Required")]
        public LinkedServer GetLinkedServer(LinkedServerIdentity linkedServerIdentity,  bool raiseError=true)
        {
            // The identity must exist and at least one of Id and Name must be set; when both are
            // empty the Id is passed to the null check, which raises the documented error for a
            // null Id.
            ArgumentValidator.ValidateForNotNull("linkedserveridentity", linkedServerIdentity);
            if (string.IsNullOrEmpty(linkedServerIdentity.Id) && string.IsNullOrEmpty(linkedServerIdentity.Name))
            {
                ArgumentValidator.ValidateForNotNull("linkedserveridentity.Id", linkedServerIdentity.Id);
            }
            // A fresh LinkedServer is returned even when nothing matches and raiseError is false,
            // so in that mode callers get an object with default fields rather than null.
            var linkedserver = new LinkedServer();
            string commandText = string.Empty;
            bool serverFound = false;
            try
            {
                // The id lookup runs first and has no server type or IS_LOCAL filter, so any row
                // with that SERVER_ID is returned.
                if (!string.IsNullOrEmpty(linkedServerIdentity.Id))
                {
                    commandText = "SELECT SERVER_ID, SERVER_NAME, SERVER_LOCATION, SETTINGS_XML, SEND_REPORTING_DATA FROM KNOWN_SERVERS WHERE SERVER_ID = @ServerId";
                    var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                    DatabaseCommand databaseCommand = accessor.GetSqlStringCommand(commandText);
                    accessor.AddInParameter(databaseCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(linkedServerIdentity.Id));
                    using (DatabaseReader databaseReader = accessor.ExecuteReader(databaseCommand))
                    {
                        // Only the first row is read.
                        if (databaseReader.Read())
                        {
                            serverFound = true;
                            linkedserver.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                            linkedserver.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                            linkedserver.TargetUrl = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                            if (!databaseReader.IsDBNull(3))
                            {
                                // Settings are deserialized as stored, so passwords stay
                                // encrypted, unlike GetLinkedServersSettings; when the column is
                                // NULL, Settings keeps what the constructor gave it.
                                linkedserver.Settings = (LinkedServerSettings)XmlConverter.ConvertFromXml(Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture), typeof(LinkedServerSettings));
                            }
                            // The Int16 column is read as a boolean, so 0 gives false and any
                            // non-zero value gives true.
                            linkedserver.SendReportingData = Convert.ToBoolean(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }
                    }
                }

                // The name lookup is a fallback that runs when no id was given or the id matched
                // nothing. Example: Id X with no row and Name Partner runs both queries and
                // returns the PartnerAms row named Partner, whose id differs from X.
                if (!serverFound && !string.IsNullOrEmpty(linkedServerIdentity.Name))
                {
                    // Unlike the id query this one is limited to PartnerAms rows, and if several
                    // rows share the name only the first returned is used.
                    commandText = "SELECT SERVER_ID, SERVER_NAME, SERVER_LOCATION, SETTINGS_XML, SEND_REPORTING_DATA FROM KNOWN_SERVERS WHERE SERVER_NAME = @ServerName AND SERVER_TYPE = @ServerType";
                    var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                    DatabaseCommand databaseCommand = accessor.GetSqlStringCommand(commandText);
                    accessor.AddInParameter(databaseCommand, "@ServerName", DbType.String, linkedServerIdentity.Name);
                    accessor.AddInParameter(databaseCommand, "@ServerType", DbType.Int16, ServerType.PartnerAms);
                    using (DatabaseReader databaseReader = accessor.ExecuteReader(databaseCommand))
                    {
                        if (databaseReader.Read())
                        {
                            serverFound = true;
                            linkedserver.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                            linkedserver.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                            linkedserver.TargetUrl = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                            if (!databaseReader.IsDBNull(3))
                            {
                                linkedserver.Settings = (LinkedServerSettings)XmlConverter.ConvertFromXml(Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture), typeof(LinkedServerSettings));
                            }
                            linkedserver.SendReportingData = Convert.ToBoolean(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }
                    }
                }


                // With raiseError true, a miss on both lookups raises LinkedServerNotExist; with
                // false it falls through and returns the empty object.
                if (!serverFound && raiseError)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerNotExist, null);
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }

            return linkedserver;
        }

        /// <summary>
        /// Fetches the LinkedServer from the database which set send reporting data settings.
        /// </summary>
        /// <returns>
        /// LinkedServer with all the details.
        /// </returns>
        public LinkedServer GetLinkedServerForSendingReportData()
        {
            // Stays null when no PartnerAms row has SEND_REPORTING_DATA equal to 1, so callers
            // must handle a null result.
            LinkedServer linkedserver = null;
            try
            {
                // SEND_REPORTING_DATA is not selected, so the returned object's SendReportingData
                // keeps its default even though the filter proves it is 1; if several rows
                // qualify, only the first is read.
                string commandText = "SELECT SERVER_ID, SERVER_NAME, SERVER_LOCATION, SETTINGS_XML FROM KNOWN_SERVERS WHERE SEND_REPORTING_DATA = 1 AND SERVER_TYPE = @ServerType";
                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = accessor.GetSqlStringCommand(commandText);
                accessor.AddInParameter(databaseCommand, "@ServerType", DbType.Int16, ServerType.PartnerAms);
                using (DatabaseReader databaseReader = accessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        linkedserver = new LinkedServer();
                        linkedserver.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        linkedserver.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        linkedserver.TargetUrl = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        if (!databaseReader.IsDBNull(3))
                        {
                            linkedserver.Settings = (LinkedServerSettings)XmlConverter.ConvertFromXml(Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture), typeof(LinkedServerSettings));
                        }
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
            
            return linkedserver;
        }

        /// <summary>
        /// Fetches the LinkedServer settings from the database.
        /// </summary>
        /// <returns>
        /// Collection of LinkedServer having its settings.
        /// </returns>
        public LinkedServerCollection GetLinkedServersSettings(string oldSecurityKey)
        {
            // Loads every PartnerAms row, local or not, with user passwords decrypted by the given
            // old key; certificate passwords stay encrypted, and EncryptLinkedServersPassword
            // decrypts those itself.
            var linkedServerCollection = new LinkedServerCollection();
            try
            {
                const string CommandText = @"SELECT SERVER_ID, SERVER_NAME, SETTINGS_XML, SERVER_LOCATION, SEND_REPORTING_DATA FROM KNOWN_SERVERS WHERE SERVER_TYPE = @ServerType ";
                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = accessor.GetSqlStringCommand(CommandText);

                accessor.AddInParameter(databaseCommand, "@ServerType", DbType.Int16, ServerType.PartnerAms);

                using (DatabaseReader databaseReader = accessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        var linkedServer = new LinkedServer();
                        linkedServer.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        linkedServer.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        if (!databaseReader.IsDBNull(2))
                        {
                            linkedServer.Settings = (LinkedServerSettings)XmlConverter.ConvertFromXml(Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture), typeof(LinkedServerSettings));
                        }
                        // Unlike the other readers, TargetUrl is not trimmed here, so it is
                        // returned exactly as stored and written back that way by
                        // UpdateLinkedServer.
                        linkedServer.TargetUrl = Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        linkedServer.SendReportingData = Convert.ToBoolean(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        linkedServerCollection.Add(linkedServer);
                    }
                }

                // Decryption runs in a second pass after the reader is disposed; the salt comes
                // from the server id through GetAesSaltValue, and the key must be the one the
                // passwords were encrypted with.
                foreach (LinkedServer linkedServer in linkedServerCollection)
                {
                    // Null credentials or blank passwords are skipped so anonymous entries pass
                    // through unchanged; the credential type itself is not checked.
                    if(((linkedServer.Settings.CurrentServerCredentials != null) && !string.IsNullOrWhiteSpace(linkedServer.Settings.CurrentServerCredentials.Password)))
                    {
                        // The plain text replaces the stored value in place, so the returned
                        // objects hold clear passwords.
                        linkedServer.Settings.CurrentServerCredentials.Password = PasswordEncryption.Decrypt(linkedServer.Settings.CurrentServerCredentials.Password, PasswordEncryption.GetAesSaltValue(linkedServer.Identity.Id), oldSecurityKey);
                    }
                    if ((linkedServer.Settings.TargetServerCredentials != null) && !string.IsNullOrWhiteSpace(linkedServer.Settings.TargetServerCredentials.Password))
                    {
                        linkedServer.Settings.TargetServerCredentials.Password = PasswordEncryption.Decrypt(linkedServer.Settings.TargetServerCredentials.Password, PasswordEncryption.GetAesSaltValue(linkedServer.Identity.Id), oldSecurityKey);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }

            return linkedServerCollection;
        }

        /// <summary>
        /// Updates the LinkedServer Details.
        /// </summary>
        /// <param name="linkedServer">
        /// LinkedServer which needs to be updated.
        /// </param>
        public void UpdateLinkedServer(LinkedServer linkedServer)
        {
            // Id must be non-empty because it selects the row; an update never changes the server
            // type or IS_LOCAL.
            ArgumentValidator.ValidateForNotNull("linkedServer", linkedServer);
            ArgumentValidator.ValidateForNotNull("linkedserveridentity", linkedServer.Identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("linkedserverid", linkedServer.Identity.Id);

            try
            {
                // Name, location, settings XML and reporting flag are all overwritten, so fields
                // left unset on the object replace the stored values.
                const string CommandText = "UPDATE KNOWN_SERVERS SET SERVER_NAME = @ServerName, SERVER_LOCATION = @ServerLocation, SETTINGS_XML= @SettingsXml, SEND_REPORTING_DATA = @SendReportingData where SERVER_ID = @ServerId";
                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = accessor.GetSqlStringCommand(CommandText);
                accessor.AddInParameter(databaseCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(linkedServer.Identity.Id));
                accessor.AddInParameter(databaseCommand, "@ServerName", DbType.String, linkedServer.Identity.Name);
                accessor.AddInParameter(databaseCommand, "@ServerLocation", DbType.String, linkedServer.TargetUrl);

                // The key is fetched on every call, so the server key current at call time is used
                // for any encryption below.
                var securityKey = RepositoryFactory.CreateServerRepository().GetSecurityKey(); 
            
                // As on insert, anonymous types drop their credentials before the encryption
                // branches run.
                if (linkedServer.Settings.CurrentServerCredentialType == CredentialType.AnonymousCredentials)
                {
                    linkedServer.Settings.CurrentServerCredentials = null;
                }
                if (linkedServer.Settings.TargetServerCredentialType == CredentialType.AnonymousCredentials)
                {
                    linkedServer.Settings.TargetServerCredentials = null;
                }

                // A user password is encrypted only when CurrentServerPasswordChanged is set;
                // otherwise the value in Settings is saved as is and must already be the encrypted
                // form. Example: a server loaded with GetLinkedServer and renamed, flag unset,
                // keeps its stored encrypted password.
                if (linkedServer.Settings.CurrentServerCredentialType == CredentialType.UserCredentials &&
                    linkedServer.CurrentServerPasswordChanged)
                {
                    linkedServer.Settings.CurrentServerCredentials.Password = PasswordEncryption.Encrypt(linkedServer.Settings.CurrentServerCredentials.Password, linkedServer.Identity.Id, securityKey);
                }
                else if (linkedServer.Settings.CurrentServerCredentialType == CredentialType.CertificateCredentials)
                {
                    // Bytes are re-encoded only when CertificateChanged is set, but the byte array
                    // is cleared either way, so it is null whenever the settings are serialized.
                    if (linkedServer.Settings.CurrentServerClientCertificate.CertificateChanged)
                    {
                        linkedServer.Settings.CurrentServerClientCertificate.Base64CertificateString = Convert.ToBase64String(linkedServer.Settings.CurrentServerClientCertificate.Certificate);
                        linkedServer.Settings.CurrentServerClientCertificate.CertificateChanged = false;
                    }
                    linkedServer.Settings.CurrentServerClientCertificate.Certificate = null;

                    // The certificate password is encrypted only when PasswordChanged is set, and
                    // the flag is cleared so a second save of the same object does not encrypt it
                    // again.
                    if (linkedServer.Settings.CurrentServerClientCertificate.PasswordChanged)
                    {
                        linkedServer.Settings.CurrentServerClientCertificate.CertificatePassword = linkedServer.Settings.CurrentServerClientCertificate.EncryptCertificatePassword(securityKey, linkedServer.Identity.Id);
                        linkedServer.Settings.CurrentServerClientCertificate.PasswordChanged = false;
                    }
                }

                // The target side follows the same rules, keyed on TargetServerPasswordChanged.
                if (linkedServer.Settings.TargetServerCredentialType == CredentialType.UserCredentials && linkedServer.TargetServerPasswordChanged)
                {
                    linkedServer.Settings.TargetServerCredentials.Password = PasswordEncryption.Encrypt(linkedServer.Settings.TargetServerCredentials.Password, linkedServer.Identity.Id, securityKey);
                }
                else if (linkedServer.Settings.TargetServerCredentialType == CredentialType.CertificateCredentials)
                {
                    if (linkedServer.Settings.TargetServerClientCertificate.CertificateChanged)
                    {
                        linkedServer.Settings.TargetServerClientCertificate.Base64CertificateString = Convert.ToBase64String(linkedServer.Settings.TargetServerClientCertificate.Certificate);
                        linkedServer.Settings.TargetServerClientCertificate.CertificateChanged = false;
                    }
                    linkedServer.Settings.TargetServerClientCertificate.Certificate = null;
                    
                    if (linkedServer.Settings.TargetServerClientCertificate.PasswordChanged)
                    {
                        linkedServer.Settings.TargetServerClientCertificate.CertificatePassword = linkedServer.Settings.TargetServerClientCertificate.EncryptCertificatePassword(securityKey, linkedServer.Identity.Id);
                        linkedServer.Settings.TargetServerClientCertificate.PasswordChanged = false;
                    }
                }

                // The XML now holds the encrypted values; a null Settings is stored as SQL NULL.
                if (linkedServer.Settings != null)
                {
                    accessor.AddInParameter(databaseCommand, "@SettingsXml", DbType.Xml, XmlConverter.ConvertToXml(linkedServer.Settings));
                }
                else
                {
                    accessor.AddInParameter(databaseCommand, "@SettingsXml", DbType.Xml, DBNull.Value);
                }

                // Bound as Int16, matching AddLinkedServer and the filter in
                // GetLinkedServerForSendingReportData.
                accessor.AddInParameter(databaseCommand, "@SendReportingData", DbType.Int16, linkedServer.SendReportingData);
            
                // The affected row count is ignored, so an id with no row completes without error.
                accessor.ExecuteNonQuery(databaseCommand);
            }
            catch (System.Data.Common.DbException dbException)
            {
                // Unique or primary key breaches map to LinkedServerExist as on insert; any other
                // failure becomes a system error.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer)
                    || DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerExist, dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
        }

  

        /// <summary>
        /// This method encrypts all linked server passwords using provided new security key.
        /// </summary>
        /// <param name="oldSecurityKey">oldkey</param>
        /// <param name="newSecurityKey">newkey</param>
        public void EncryptLinkedServersPassword(string oldSecurityKey, string newSecurityKey)
        {
            try
            {
                // Only the new key is validated; the old key goes unchecked into
                // GetLinkedServersSettings and Decrypt.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("newSecurityKey", newSecurityKey);
                // This load already decrypts user passwords with the old key, so below they are
                // plain text and only need encrypting; certificate passwords come back encrypted
                // and are decrypted here first.
                var linkedServers = this.GetLinkedServersSettings(oldSecurityKey);
                foreach (var linkedServer in linkedServers)
                {
                    // One salt, derived from the server id, serves every secret of this server for
                    // both old-key decryption and new-key encryption.
                    var aesSaltValue = PasswordEncryption.GetAesSaltValue(linkedServer.Identity.Id);
                    var isEncrptionDone = false;
                    // Any non-blank user password is re-encrypted whatever the credential type,
                    // mirroring the check in GetLinkedServersSettings so exactly the passwords
                    // decrypted there are encrypted again.
                    if((linkedServer.Settings.CurrentServerCredentials != null) && !string.IsNullOrWhiteSpace(linkedServer.Settings.CurrentServerCredentials.Password))
                    {
                        linkedServer.Settings.CurrentServerCredentials.Password = CryptoHelper.EncryptAsHexString(linkedServer.Settings.CurrentServerCredentials.Password, newSecurityKey, aesSaltValue);
                        isEncrptionDone = true;
                    }
                    if((linkedServer.Settings.TargetServerCredentials != null) && !string.IsNullOrWhiteSpace(linkedServer.Settings.TargetServerCredentials.Password))
                    {
                        linkedServer.Settings.TargetServerCredentials.Password = CryptoHelper.EncryptAsHexString(linkedServer.Settings.TargetServerCredentials.Password, newSecurityKey, aesSaltValue);
                        isEncrptionDone = true;
                    }
                    // Certificate passwords are handled only for the certificate type with a
                    // non-blank stored value, decrypted with the old key and encrypted with the
                    // new one in a single step.
                    if (linkedServer.Settings.CurrentServerCredentialType == CredentialType.CertificateCredentials && (linkedServer.Settings.CurrentServerClientCertificate != null) && !string.IsNullOrWhiteSpace(linkedServer.Settings.CurrentServerClientCertificate.CertificatePassword))
                    {
                        linkedServer.Settings.CurrentServerClientCertificate.CertificatePassword = CryptoHelper.EncryptAsHexString(PasswordEncryption.Decrypt(linkedServer.Settings.CurrentServerClientCertificate.CertificatePassword, aesSaltValue, oldSecurityKey), newSecurityKey, aesSaltValue);
                        isEncrptionDone = true;
                    }
                    if (linkedServer.Settings.TargetServerCredentialType == CredentialType.CertificateCredentials && (linkedServer.Settings.TargetServerClientCertificate != null) && !string.IsNullOrWhiteSpace(linkedServer.Settings.TargetServerClientCertificate.CertificatePassword))
                    {
                        linkedServer.Settings.TargetServerClientCertificate.CertificatePassword = CryptoHelper.EncryptAsHexString(PasswordEncryption.Decrypt(linkedServer.Settings.TargetServerClientCertificate.CertificatePassword, aesSaltValue, oldSecurityKey), newSecurityKey, aesSaltValue);
                        isEncrptionDone = true;
                    }

                    // Rows with no stored password are never written back, so their
                    // settings XML stays exactly as it was stored.
                    if (isEncrptionDone)
                    {
                        // UpdateLinkedServer fetches the server key again and encrypts only when
                        // this object's change flags are set, so those flags must be unset on the
                        // loaded objects for the new-key values to be stored unchanged; it also
                        // clears each certificate's byte array before saving.
                        this.UpdateLinkedServer(linkedServer);
                    }

                }
             }
            catch (System.Data.Common.DbException dbException)
            {
                // Only database errors are wrapped here; validation and encryption errors leave
                // this method as thrown.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
        }
    }
}
