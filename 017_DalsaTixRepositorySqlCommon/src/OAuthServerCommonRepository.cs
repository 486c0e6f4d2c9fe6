/*
 * Persists OAuth servers, OAuth clients and the tokens issued to clients in the SQL Server tables
 * OAUTH_SERVER, OAUTH_CLIENT and OAUTH_CLIENT_TOKEN. Most methods create their own
 * DatabaseAccessor on MainDBConnectionString, bind model values as parameters with string ids
 * converted to binary, run one statement, and rethrow any DbException as an
 * ErrorWhileExecutingDbCommand system exception; some methods map constraint violations to user
 * errors instead. Token refresh for a server is coordinated through the LOCKED and LOCKED_AT
 * columns: LockAccessToken claims the row, and UnlockAndUpdateAccessToken releases it and can
 * store new tokens. Client tokens are written by AddClientAccessToken and checked by
 * ValidateClientAccessToken, and both enforce the certificate thumbprints held in the client's
 * settings. Key rotation runs through EncryptOAuthServers and EncryptOAuthClients, which
 * re-encrypt stored secrets under a new key with a salt derived from each record's id.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Integration.Common.ErrorHandling;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

namespace DalsaTix.Repository.SqlCommon
{
	#region OAuthServerCommonRepository Class

	/// <summary>
	/// Implements the IOAuthServerRepository interface to handle OAuth Server related functionalities.
	/// </summary>
	public class OAuthServerCommonRepository : BaseRepository, IOAuthServerRepository
	{
		#region Methods to handle Insert, update and delete

		/// <summary>
        /// Adds a OAuth Server
		/// </summary>
        /// <param name="oAuthServer">OAuth Server to be added</param>
        /// <param name="resourceId">Resource Id</param>
        /// <param name="overwrite">Overwrite means create if OAuth Server is not present or update if present</param>
		/// <param name="isImport">Whether this call has been performed as a result of an import</param>		
		/// <returns>OAuth Server with OAuth Server Id populated</returns>
		public OAuthServer AddOAuthServer(OAuthServer oAuthServer, string resourceId, bool overwrite, bool isImport)
		{
			// Only the argument itself is validated. Identity, Category and AccessTokenInfo are
			// dereferenced below, so each must be non-null, and a NullReferenceException from them
			// escapes because only DbException is caught. After a normal insert the method returns
			// null. A non-null result appears only on the import path, where a primary-key clash
			// with overwrite set leads UpdateOAuthServer to capture the previous row.
			ArgumentValidator.ValidateForNotNull("oAuthServer", oAuthServer);

			OAuthServer currentOAuthServer = null;

			// A null or empty Id is replaced by a fresh GUID that is written back into the
			// caller's identity. After the call, oAuthServer.Identity.Id holds the key the row was
			// inserted under, so a primary-key clash can only come from an Id the caller supplied.
			if (string.IsNullOrEmpty(oAuthServer.Identity.Id))
			{
				oAuthServer.Identity.Id = BinaryConverter.GenerateGuid();
			}

			try
			{
				// New rows always start with LOCKED = 0 and LOCKED_AT NULL, which is the unlocked
				// state that LockAccessToken's WHERE clause accepts; a row holding NULL in LOCKED
				// would match neither branch of that test. UNIQUE_ID is the key the primary-key
				// check in the catch refers to, and any other unique constraint is reported
				// through IsUniqueConstraintError.
				string commandText =
                    @" INSERT INTO OAUTH_SERVER 
                                    (UNIQUE_ID, CATEGORY_ID, DATETIME_LAST_MODIFIED, LAST_MODIFIED_BY, NAME, ACCESS_TOKEN_URL, SETTINGS_XML,
                                     ACCESS_TOKEN, ACCESS_TOKEN_EXPIRY, REFRESH_TOKEN, REFRESH_TOKEN_EXPIRY, LOCKED, LOCKED_AT, ENABLED , DISABLED_REASON )
			    		 			        VALUES 
                                    (@UNIQUE_ID, @CATEGORY_ID, @DATETIME_LAST_MODIFIED, @LAST_MODIFIED_BY, @NAME, @ACCESS_TOKEN_URL, @SETTINGS_XML, 
                                     @ACCESS_TOKEN, @ACCESS_TOKEN_EXPIRY, @REFRESH_TOKEN, @REFRESH_TOKEN_EXPIRY, 0, NULL, @ENABLED , @DISABLED_REASON)";

				// Open database connection
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
				// Model ids are strings and are stored as binary through
				// BinaryConverter.ConvertStringToByte. Every lookup on UNIQUE_ID in this class
				// uses the same conversion, so a row can only be found again through an Id string
				// that converts to the same bytes.
				databaseAccessor.AddInParameter(runOnceCommand, "@UNIQUE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(oAuthServer.Identity.Id));
                databaseAccessor.AddInParameter(runOnceCommand, "@CATEGORY_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(oAuthServer.Category.Id));
				// DateTime.Now is the application server's local clock, while the lock and expiry
				// tests elsewhere in this class use the database's GETDATE(). Values from the two
				// sources line up only if both machines agree on time and zone.
				databaseAccessor.AddInParameter(runOnceCommand, "@DATETIME_LAST_MODIFIED", DbType.DateTime, DateTime.Now);
				databaseAccessor.AddInParameter(runOnceCommand, "@LAST_MODIFIED_BY", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                databaseAccessor.AddInParameter(runOnceCommand, "@NAME", DbType.String, oAuthServer.Identity.Name);
                databaseAccessor.AddInParameter(runOnceCommand, "@ACCESS_TOKEN_URL", DbType.String, oAuthServer.Identity.AccessTokenUrl);
                // Settings are stored as serialized XML and read back by the getters through
                // XmlConverter.ConvertFromXml<OAuthServerSettings>. Whatever the settings type
                // serializes is therefore persisted in this single column.
                databaseAccessor.AddInParameter(runOnceCommand, "@SETTINGS_XML", DbType.Xml, XmlConverter.ConvertToXml(oAuthServer.Settings));
                // Tokens are written exactly as they appear on AccessTokenInfo. During key
                // rotation, EncryptSettings decrypts the stored tokens with the old key, so
                // whatever is written here must already be in that encrypted form for rotation to
                // succeed later.
                databaseAccessor.AddInParameter(runOnceCommand, "@ACCESS_TOKEN", DbType.String, oAuthServer.AccessTokenInfo.AccessToken);
                databaseAccessor.AddInParameter(runOnceCommand, "@ACCESS_TOKEN_EXPIRY", DbType.DateTime, oAuthServer.AccessTokenInfo.AccessTokenExpiry);
                databaseAccessor.AddInParameter(runOnceCommand, "@REFRESH_TOKEN", DbType.String, oAuthServer.AccessTokenInfo.RefreshToken);
                databaseAccessor.AddInParameter(runOnceCommand, "@REFRESH_TOKEN_EXPIRY", DbType.DateTime, oAuthServer.AccessTokenInfo.RefreshTokenExpiry);
                databaseAccessor.AddInParameter(runOnceCommand, "@ENABLED", DbType.String, oAuthServer.AccessTokenInfo.IsServerEnabled);
                
                // DisabledReason is cut to its first 2000 characters before binding, and the
                // shortened text is also written back into the caller's AccessTokenInfo. For
                // example, a 2500-character reason is stored and left on the object as characters
                // 0 to 1999. A 1200-character reason is untouched, and a null reason is bound as
                // it is.
                if (oAuthServer.AccessTokenInfo.DisabledReason != null)
                {
                    oAuthServer.AccessTokenInfo.DisabledReason = oAuthServer.AccessTokenInfo.DisabledReason.Length > 2000 ? oAuthServer.AccessTokenInfo.DisabledReason.Substring(0, 2000) : oAuthServer.AccessTokenInfo.DisabledReason;
                }
                databaseAccessor.AddInParameter(runOnceCommand,"@DISABLED_REASON",DbType.String,oAuthServer.AccessTokenInfo.DisabledReason);

				// Execute the Query
				databaseAccessor.ExecuteNonQuery(runOnceCommand);
			}
			catch (DbException dbException)
			{
				// Failures are sorted by constraint type. During an import, a primary-key clash
				// means a server with this UNIQUE_ID already exists. With overwrite set, that row
				// is updated in place; without it, the exception is swallowed, the existing row is
				// kept, and null is returned. Outside an import, both constraint kinds become the
				// same OAuthServerAlreadyExists user error.
				if (isImport)
				{
					if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
					{
						// already exists so update if overwrite is set

						if (overwrite)
						{
							// Inside this branch overwrite and isImport are both already true, so
							// doCapture comes down to the AllowSolutionRollback server setting.
							// When that setting is on, UpdateOAuthServer returns the row as it was
							// before the update, and that becomes this method's result.
							var doCapture = DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && overwrite && isImport;
							// The update path rewrites only category, name, URL, settings and the
							// modification stamp. The existing row's tokens, lock state, enabled
							// flag and disabled reason therefore survive an import overwrite.
							currentOAuthServer = UpdateOAuthServer(oAuthServer, resourceId, doCapture);
						}
					}

					else if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
					{
						// a server with the same name exists, while importing with rename set to false.
						throw ExceptionHandler.CreateUserException(ErrorCode.OAuthServerWithSameNameAlreadyExists, dbException);
					}

					else
					{
						throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
					}
				}
				else
				{
					// outside of import context
					if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer)
						|| DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.OAuthServerAlreadyExists, dbException);
					}
					else
					{
						throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
					}
				}
			}

			return currentOAuthServer;
		}

        /// <summary>
        /// Add client to CM
        /// </summary>
        /// <param name="client">Client</param>
        public void AddClient(OAuthClient client)
        {
            // Client and its Settings must both be non-null. Settings is dereferenced to fill the
            // external columns and again when a unique-constraint error picks its message.
            ArgumentValidator.ValidateForNotNull("client", client);
            
            // GetExternalClient filters on EXTERNAL_ISSUER and EXTERNAL_AUDIENCE in SQL, which is
            // why they are filled from the assertion settings here rather than kept only inside
            // SETTINGS_XML.
            string commandText =
                @"INSERT INTO OAUTH_CLIENT
                                (NAME, DESCRIPTION, CLIENT_ID, CLIENT_SECRET, TOKEN_VALIDITY_DURATION_IN_MINS, ACCESS_CONTROL_RESOURCE_ID, SETTINGS_XML, EXTERNAL_ISSUER, EXTERNAL_AUDIENCE)
                           VALUES
                                (@NAME, @DESCRIPTION, @CLIENT_ID, @CLIENT_SECRET, @TOKEN_VALIDITY_DURATION_IN_MINS, @ACCESS_CONTROL_RESOURCE_ID, @SETTINGS_XML, @EXTERNAL_ISSUER, @EXTERNAL_AUDIENCE)";

            try
            {
                // Open database connection
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(runOnceCommand, "@NAME", DbType.String, client.Name);
                databaseAccessor.AddInParameter(runOnceCommand, "@DESCRIPTION", DbType.String, client.Description);
                // ClientId uses the same string-to-binary conversion as DeleteClient, GetClient,
                // UpdateClient and GetOAuthClientCertificates, which all match on CLIENT_ID that
                // way. Unlike access token ids, it is not treated as a hex string.
                databaseAccessor.AddInParameter(runOnceCommand, "@CLIENT_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(client.ClientId));
                databaseAccessor.AddInParameter(runOnceCommand, "@TOKEN_VALIDITY_DURATION_IN_MINS", DbType.Int64, client.AccessTokenValidityDurationInMin);
                databaseAccessor.AddInParameter(runOnceCommand, "@CLIENT_SECRET", DbType.String, client.ClientSecret);
                // A client without an access-control resource stores NULL here. GetClients then
                // leaves the resource unassigned, and ValidateClientAccessToken returns null for
                // tokens of that client.
                databaseAccessor.AddInParameter(runOnceCommand, "@ACCESS_CONTROL_RESOURCE_ID", DbType.Binary, null != client.AccessControlResource ? BinaryConverter.ConvertStringToByte(client.AccessControlResource.Id) : null);
                databaseAccessor.AddInParameter(runOnceCommand, "@SETTINGS_XML", DbType.Xml, XmlConverter.ConvertToXml(client.Settings));
                // Only clients of provider type ExternalIdP get issuer and audience values; every
                // other type stores NULL in both, which the IS NOT NULL tests in GetExternalClient
                // exclude. For ExternalIdP clients, AssertionSettings must be non-null because its
                // Issuer and Audience are read directly.
                databaseAccessor.AddInParameter(runOnceCommand, "@EXTERNAL_ISSUER", DbType.String, client.Settings.ProviderType == OAuthClientProviderType.ExternalIdP ? client.Settings.AssertionSettings.Issuer : null);
                databaseAccessor.AddInParameter(runOnceCommand, "@EXTERNAL_AUDIENCE", DbType.String, client.Settings.ProviderType == OAuthClientProviderType.ExternalIdP ? client.Settings.AssertionSettings.Audience: null);

                // Execute the Query
                databaseAccessor.ExecuteNonQuery(runOnceCommand);
            }
            catch (DbException dbException)
            {
                // A unique-constraint violation becomes OAuthClientAlreadyExists with one of two
                // messages. The provider type compared in the call selects the internal-client
                // text, and every other provider type gets the external-client text. Any other
                // database error is wrapped as a system error.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
	                throw ExceptionHandler.CreateUserExceptionWithErrorMessage(
		                ErrorCode.OAuthClientAlreadyExists,
		                dbException,
		                client.Settings.ProviderType == OAuthClientProviderType.AgilityCMS ? ErrorStringResources.OAuthClientAlreadyExists : ErrorStringResources.OAuthExternalClientAlreadyExists);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
                }
            }
        }
        
        /// <summary>
        /// Add client access token details to db
        /// </summary>
        /// <param name="accessTokenId">Access Token Id</param>
        /// <param name="accessTokenExpiry">Access Token Expiry</param>
        /// <param name="clientId">Client Id</param>
        /// <param name="certThumbPrint">certificate thumbprint</param>
        public void AddClientAccessToken(string accessTokenId, DateTime accessTokenExpiry, string clientId, string certThumbPrint)
        {
            // The client's certificate list is read before anything is inserted. For an unknown
            // clientId, GetOAuthClientCertificates falls back to default settings, so the checks
            // below run against that default certificate list.
            OAuthClientCertificateSettingsCollection oAuthClientCertificates = GetOAuthClientCertificates(clientId);
            // This settings object carries only the thumbprint passed in, which may be null. It is
            // what gets serialized into CERT_SETTINGS_XML and later compared by
            // ValidateClientAccessToken.
            OAuthClientCertificateSettings oAuthClientCertificateSettings = new OAuthClientCertificateSettings();
            oAuthClientCertificateSettings.Thumbprint = certThumbPrint;

            // The rule is that if any configured certificate has a thumbprint, the caller must
            // present one matching a configured thumbprint, ignoring case; if none has one, the
            // caller must present none. For example, with configured AB12 and CD34, ab12 passes
            // while null or EF56 fails. With no configured thumbprint, null passes and any
            // non-null value, even an empty string, fails. Each failure raises
            // OAuthCertificateRequired.
            OAuthClientCertificateSettings oAuthClientCert = oAuthClientCertificates.Find(item => !string.IsNullOrEmpty(item.Thumbprint));
            if (oAuthClientCert != null)
            {
                if (certThumbPrint == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.OAuthCertificateRequired, null);
                }

                OAuthClientCertificateSettings oAuthClientCertificate = oAuthClientCertificates.Find(item => string.Compare(item.Thumbprint, certThumbPrint, StringComparison.OrdinalIgnoreCase) == 0);
                if (oAuthClientCertificate == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.OAuthCertificateRequired, null);
                }
            }
            else if (certThumbPrint != null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.OAuthCertificateRequired, null);
            }

            string commandText =
                @"INSERT INTO OAUTH_CLIENT_TOKEN
                                (ACCESS_TOKEN_ID, ACCESS_TOKEN_EXPIRY, CLIENT_ID, CERT_SETTINGS_XML)
                           VALUES
                                (@ACCESS_TOKEN_ID, @ACCESS_TOKEN_EXPIRY, @CLIENT_ID, @CERT_SETTINGS_XML)";

            try
            {
                // Open database connection
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
                // Access token ids arrive as hex text and are stored as the bytes they encode, via
                // ConvertHexStringToByteArray. ValidateClientAccessToken uses the same conversion,
                // so a token can only be found again when presented in the same hex form.
                databaseAccessor.AddInParameter(runOnceCommand, "@ACCESS_TOKEN_ID", DbType.Binary, BinaryConverter.ConvertHexStringToByteArray(accessTokenId));
                // The expiry is stored as given and is later compared with the database's
                // GETDATE() in ValidateClientAccessToken and DeleteExpiredClientAccessTokens. It
                // must therefore be expressed in the database server's local time.
                databaseAccessor.AddInParameter(runOnceCommand, "@ACCESS_TOKEN_EXPIRY", DbType.DateTime, accessTokenExpiry);
                databaseAccessor.AddInParameter(runOnceCommand, "@CLIENT_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(clientId));

                if (oAuthClientCertificates != null)
                {
                    databaseAccessor.AddInParameter(runOnceCommand, "@CERT_SETTINGS_XML", DbType.Xml, XmlConverter.ConvertToXml(oAuthClientCertificateSettings));
                }
                else
                {
                    databaseAccessor.AddInParameter(runOnceCommand, "@CERT_SETTINGS_XML", DbType.Xml, DBNull.Value);
                }

                // Execute the Query
                databaseAccessor.ExecuteNonQuery(runOnceCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
            }
        }

		/// <summary>
        /// Deletes a OAuth Server
		/// </summary>
        /// <param name="oAuthServerIdentity">OAuth Server Identity</param>		
        public void DeleteOAuthServer(OAuthServerIdentity oAuthServerIdentity)
		{
            // Only the Id of the identity selects the row, and the Name is ignored. Deleting an Id
            // that has no row completes without error because the affected-row count from
            // ExecuteNonQuery is discarded.
            ArgumentValidator.ValidateForNotNull("oauthServerIdentity", oAuthServerIdentity);
			
			try
			{
                string commandText = "DELETE FROM OAUTH_SERVER WHERE UNIQUE_ID = @Id";

				// Open database connection
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(runOnceCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(oAuthServerIdentity.Id));

				// Execute the Query
				databaseAccessor.ExecuteNonQuery(runOnceCommand);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
			}
		}

        /// <summary>
        /// Deletes a client
        /// </summary>
        /// <param name="clientId">Client Id</param>
        public void DeleteClient(string clientId)
        {
            // No argument check is made on clientId. The affected-row count is discarded, so an id
            // with no matching client completes without error.
            try
            {
                string commandText = "DELETE FROM OAUTH_CLIENT WHERE CLIENT_ID = @CLIENT_ID";

                // Open database connection
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(runOnceCommand, "@CLIENT_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(clientId));

                // Execute the Query
                databaseAccessor.ExecuteNonQuery(runOnceCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
            }
        }

        /// <summary>
        /// Deletes expired client access tokens
        /// </summary>
        public void DeleteExpiredClientAccessTokens()
        {
            try
            {
                // Expiry is tested with a strict less-than against the database clock, while
                // ValidateClientAccessToken accepts only an expiry strictly greater than
                // GETDATE(). A token whose expiry equals the current instant is therefore neither
                // deleted nor accepted, and a later run removes it.
                string commandText = "DELETE FROM OAUTH_CLIENT_TOKEN WHERE ACCESS_TOKEN_EXPIRY < GETDATE()";

                // Open database connection
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);

                // Execute the Query
                databaseAccessor.ExecuteNonQuery(runOnceCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
            }
        }

        /// <summary>
        /// Deletes client access tokens 
        /// </summary>
        /// <param name="clientId">Client Id</param>
        public void DeleteClientAccessTokens(string clientId)
        {
            try
            {
                // Every token row of the client goes, expired or not. Any token already handed out
                // for it then fails ValidateClientAccessToken with OAuthForbiddenAccess.
                string commandText = "DELETE FROM OAUTH_CLIENT_TOKEN WHERE CLIENT_ID = @CLIENT_ID";

                // Open database connection
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(runOnceCommand, "@CLIENT_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(clientId));

                // Execute the Query
                databaseAccessor.ExecuteNonQuery(runOnceCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
            }
        }

		#endregion

		#region Methods to get OAuth Server based on different parameters

        /// <summary>
        /// Gets the OAuth Servers
        /// </summary>
        /// <param name="filter"></param>
        /// <returns>The OAuth Server Summaries</returns>
        public OAuthServerSummaryCollection GetOAuthServers(SearchTextFilter filter)
        {
            // With a null filter, or one with no category and no search text, every server is
            // listed in name order. Only the identity fields and the enabled flag are read, so
            // these summaries carry no settings or tokens.
            OAuthServerSummaryCollection oAuthServers = new OAuthServerSummaryCollection();

            try
            {
				string commandText = "SELECT UNIQUE_ID, NAME, ACCESS_TOKEN_URL, ENABLED FROM OAUTH_SERVER ";

				string whereClause = string.Empty;
	            DatabaseParameterCollection parameters = new DatabaseParameterCollection();

                // A category condition is added unless the filter's category is null or its Id
                // equals the fixed value compared here. Both of those cases leave the category
                // unrestricted.
                if (filter != null && filter.Category != null && filter.Category.Id != "DF6F07856D1D47BBB68F35901162EAD1")
                {
                    whereClause += " WHERE CATEGORY_ID = @CategoryId ";
                    parameters.Add(new DatabaseParameter("@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(filter.Category.Id)));
                }

                if (filter != null && !string.IsNullOrEmpty(filter.SearchText))
                {
                    // The first condition present adds WHERE and the second adds AND. For example,
                    // category C with text abc gives WHERE CATEGORY_ID = @CategoryId AND NAME LIKE
                    // @SearchText with @SearchText bound to %abc%, and text alone gives WHERE NAME
                    // LIKE @SearchText. The text is bound as a parameter, but any % or _ inside it
                    // keeps its LIKE wildcard meaning.
                    whereClause += string.IsNullOrEmpty(whereClause) ? " WHERE " : " AND ";
                    whereClause += " NAME LIKE @SearchText ";
                    parameters.Add(new DatabaseParameter("@SearchText", DbType.String, "%" + filter.SearchText + "%"));
                }

                commandText += whereClause;
                // ORDER BY must follow the WHERE clause in the SQL text, so it is appended only
                // after both optional conditions have been added.
                commandText += "  ORDER BY NAME";

	            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
	            databaseAccessor.AddInParameters(runOnceCommand, parameters);
			            
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(runOnceCommand))
                {
                    if (null != reader)
                    {
                        while (reader.Read())
                        {
                            // IsDisabled is the negation of the stored ENABLED flag. Name and
                            // AccessTokenUrl are trimmed, which drops any trailing padding the
                            // columns return.
                            oAuthServers.Add(new OAuthServerSummary()
                            {
                                Identity = new OAuthServerIdentity()
                                {
                                    Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)),
                                    Name = Convert.ToString(reader.GetColumnValue(1),CultureInfo.InvariantCulture).Trim(),
                                    AccessTokenUrl = Convert.ToString(reader.GetColumnValue(2),CultureInfo.InvariantCulture).Trim(),
                                },
                                IsDisabled = !Convert.ToBoolean(reader.GetColumnValue(3),CultureInfo.InvariantCulture)
                            });
                        }
                    }
                }
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
			}

            return oAuthServers;
        }

        /// <summary>
        /// Gets the OAuth Servers
        /// </summary>
        /// <returns>The OAuth Servers</returns>		
        public OAuthServerCollection GetOAuthServers()
        {
            // Every server is loaded, but only Id, Name, Settings and the two token strings are
            // filled; URL, category, expiries, lock and enabled state keep their defaults.
            // EncryptOAuthServers reads exactly these fields, and UpdateOAuthServerSettings writes
            // back only settings and tokens, so the columns not read here are not overwritten
            // during rotation.
            OAuthServerCollection oAuthServers = new OAuthServerCollection();

            try
            {
                string commandText =
                    @"SELECT OS.UNIQUE_ID, OS.NAME, OS.SETTINGS_XML, 
                               OS.ACCESS_TOKEN, OS.REFRESH_TOKEN
                               FROM OAUTH_SERVER OS";

                DatabaseParameterCollection parameters = new DatabaseParameterCollection();
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameters(runOnceCommand, parameters);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(runOnceCommand))
                {
                    if (null != reader)
                    {
                        while (reader.Read())
                        {
                            OAuthServer oAuthServer = new OAuthServer();
                            oAuthServer.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                            oAuthServer.Identity.Name = Convert.ToString(reader.GetColumnValue(1),CultureInfo.InvariantCulture).Trim();
                            oAuthServer.Settings = XmlConverter.ConvertFromXml<OAuthServerSettings>(Convert.ToString(reader.GetColumnValue(2),CultureInfo.InvariantCulture).Trim());
                            oAuthServer.AccessTokenInfo = new AccessTokenInfo();
                            // A NULL token column becomes a null string rather than an empty one.
                            // EncryptSettings skips null values through its IsNullOrEmpty checks.
                            oAuthServer.AccessTokenInfo.AccessToken = !reader.IsDBNull(3) ? Convert.ToString(reader.GetColumnValue(3),CultureInfo.InvariantCulture) : null;
                            oAuthServer.AccessTokenInfo.RefreshToken = !reader.IsDBNull(4) ? Convert.ToString(reader.GetColumnValue(4),CultureInfo.InvariantCulture) : null;

                            oAuthServers.Add(oAuthServer);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
            }

            return oAuthServers;
        }

        /// <summary>		
        /// Gets the OAuth Server Collection.
        /// </summary>
        /// <param name="oAuthServerIds">OAuth Server Ids</param>
        /// <returns></returns>
        public OAuthServerCollection GetOAuthServerCollection(StringCollection oAuthServerIds)
        {
            // Each id gets its own numbered parameter, and only the parameter names enter the SQL
            // text. For example, three ids produce IN (@UNIQUE_ID0, @UNIQUE_ID1, @UNIQUE_ID2) with
            // three binary parameters. Ids without a row are simply absent from the result, a
            // repeated id still yields its row once, and there is no ORDER BY, so the row order is
            // whatever SQL Server returns.
            ArgumentValidator.ValidateForNotNull("oAuthServerIds", oAuthServerIds);

            OAuthServerCollection oAuthServers = new OAuthServerCollection();

            try
            {
                DatabaseParameterCollection parameters = new DatabaseParameterCollection();
                StringBuilder inClause = new StringBuilder();
                int index = 0;
                foreach (string oAuthServerId in oAuthServerIds)
                {
                    string parameterName = "@UNIQUE_ID" + index.ToString(CultureInfo.InvariantCulture);
                    inClause.Append(index == 0 ? parameterName : ", " + parameterName);
                    parameters.Add(new DatabaseParameter(parameterName, DbType.Binary, BinaryConverter.ConvertStringToByte(oAuthServerId)));
                    index++;
                }

                // An empty id collection leaves the list empty and gives IN (), which SQL Server
                // does not accept. That call therefore ends in the ErrorWhileExecutingDbCommand
                // system exception rather than an empty result.
                string commandText = @"SELECT OS.UNIQUE_ID, OS.NAME, OS.ACCESS_TOKEN_URL, OS.CATEGORY_ID, CAT.NAME, OS.SETTINGS_XML, OS.DATETIME_LAST_MODIFIED FROM OAUTH_SERVER OS
                               LEFT OUTER JOIN CATEGORY CAT ON CAT.CATEGORY_ID = OS.CATEGORY_ID
                               WHERE OS.UNIQUE_ID IN (" + inClause.ToString() + ")";

                // Open database connection
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameters(runOnceCommand, parameters);
                using(DatabaseReader reader = databaseAccessor.ExecuteReader(runOnceCommand))
                {
                    while (reader.Read())
                    {
                        OAuthServer oAuthServer = new OAuthServer();
                        oAuthServer.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        oAuthServer.Identity.Name = Convert.ToString(reader.GetColumnValue(1),CultureInfo.InvariantCulture).Trim();
                        oAuthServer.Identity.AccessTokenUrl = Convert.ToString(reader.GetColumnValue(2),CultureInfo.InvariantCulture).Trim();
                        // The category name comes from a LEFT OUTER JOIN. When no CATEGORY row
                        // matches, CAT.NAME is NULL and Convert.ToString turns it into an empty
                        // name, while the Id is still taken from the server's own CATEGORY_ID
                        // column.
                        oAuthServer.Category = new CategoryIdentity { Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3)), Name = Convert.ToString(reader.GetColumnValue(4),CultureInfo.InvariantCulture).Trim() };
                        oAuthServer.Settings = XmlConverter.ConvertFromXml<OAuthServerSettings>(Convert.ToString(reader.GetColumnValue(5),CultureInfo.InvariantCulture).Trim());
                        oAuthServer.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(6),CultureInfo.InvariantCulture);

                        oAuthServers.Add(oAuthServer);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
            }

            return oAuthServers;
        }

        /// <summary>		
        /// Get OAuth Server.
        /// </summary>
        /// <param name="oAuthServerIdentity">OAuth Server Identity</param>	
        /// <returns>OAuth Server</returns>
        public OAuthServer GetOAuthServer(
            OAuthServerIdentity oAuthServerIdentity)
        {
            // The lookup prefers the name: a non-empty Name selects by NAME and the Id is ignored;
            // otherwise UNIQUE_ID is used. GetOAuthServerIdentity applies the opposite priority,
            // so an identity carrying both values can select by different columns in the two
            // methods.
            ArgumentValidator.ValidateForNotNull("oAuthServerIdentity", oAuthServerIdentity);

            OAuthServer oAuthServer = new OAuthServer();

            try
            {
                DatabaseParameterCollection parameters = new DatabaseParameterCollection();
                string commandText =
                    @"SELECT OS.UNIQUE_ID, OS.NAME, OS.ACCESS_TOKEN_URL, OS.CATEGORY_ID, CAT.NAME, OS.SETTINGS_XML, OS.DATETIME_LAST_MODIFIED, 
                               OS.ACCESS_TOKEN, OS.ACCESS_TOKEN_EXPIRY, OS.REFRESH_TOKEN, OS.REFRESH_TOKEN_EXPIRY, OS.LOCKED, OS.LOCKED_AT, OS.ENABLED, OS.DISABLED_REASON
                               FROM OAUTH_SERVER OS
                               LEFT OUTER JOIN CATEGORY CAT ON CAT.CATEGORY_ID = OS.CATEGORY_ID
                               WHERE ";

                if (!string.IsNullOrEmpty(oAuthServerIdentity.Name))
                {
                    commandText += " OS.NAME = @NAME";
                    parameters.Add(new DatabaseParameter("@NAME", DbType.String, oAuthServerIdentity.Name));
                }
                else
                {
                    commandText += " OS.UNIQUE_ID = @UNIQUE_ID";
                    parameters.Add(new DatabaseParameter("@UNIQUE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(oAuthServerIdentity.Id)));
                }

                // Open database connection
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameters(runOnceCommand, parameters);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(runOnceCommand))
                {
                    // Only the first row is read. An empty result raises the
                    // OAuthServerDoesNotExist user error instead of returning an unfilled server.
                    if (null != reader && reader.Read())
                    {
                        oAuthServer.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        oAuthServer.Identity.Name = Convert.ToString(reader.GetColumnValue(1),CultureInfo.InvariantCulture).Trim();
                        oAuthServer.Identity.AccessTokenUrl = Convert.ToString(reader.GetColumnValue(2),CultureInfo.InvariantCulture).Trim();
                        oAuthServer.Category = new CategoryIdentity { Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3)), Name = Convert.ToString(reader.GetColumnValue(4),CultureInfo.InvariantCulture).Trim() };
                        oAuthServer.Settings = XmlConverter.ConvertFromXml<OAuthServerSettings>(Convert.ToString(reader.GetColumnValue(5),CultureInfo.InvariantCulture).Trim());
                        oAuthServer.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(6),CultureInfo.InvariantCulture);
                        oAuthServer.AccessTokenInfo = new AccessTokenInfo();
                        // Nullable columns map to defaults. Missing tokens and dates become null,
                        // a NULL LOCKED reads as not locked, and a NULL ENABLED reads as enabled,
                        // so a row with none of these set behaves as an unlocked, enabled server.
                        oAuthServer.AccessTokenInfo.AccessToken = !reader.IsDBNull(7) ? Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture) : null;
                        oAuthServer.AccessTokenInfo.AccessTokenExpiry = !reader.IsDBNull(8) ? Convert.ToDateTime(reader.GetColumnValue(8), CultureInfo.InvariantCulture) : (DateTime?)null;
                        oAuthServer.AccessTokenInfo.RefreshToken = !reader.IsDBNull(9) ? Convert.ToString(reader.GetColumnValue(9), CultureInfo.InvariantCulture) : null;
                        oAuthServer.AccessTokenInfo.RefreshTokenExpiry = !reader.IsDBNull(10) ? Convert.ToDateTime(reader.GetColumnValue(10), CultureInfo.InvariantCulture) : (DateTime?)null;
                        oAuthServer.AccessTokenInfo.Locked = !reader.IsDBNull(11) ? Convert.ToBoolean(reader.GetColumnValue(11), CultureInfo.InvariantCulture) : false;
                        oAuthServer.AccessTokenInfo.LockedAt = !reader.IsDBNull(12) ? Convert.ToDateTime(reader.GetColumnValue(12), CultureInfo.InvariantCulture) : (DateTime?)null;
                        oAuthServer.AccessTokenInfo.IsServerEnabled = !reader.IsDBNull(13) ? Convert.ToBoolean(reader.GetColumnValue(13), CultureInfo.InvariantCulture) : true;
                        oAuthServer.AccessTokenInfo.DisabledReason = !reader.IsDBNull(14) ? Convert.ToString(reader.GetColumnValue(14), CultureInfo.InvariantCulture) : null;
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserExceptionWithErrorMessage(ErrorCode.OAuthServerDoesNotExist, null, string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.OAuthServerDoesNotExist), "OAuthServer", oAuthServerIdentity.Name));
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
            }

            return oAuthServer;
        }

        /// <summary>		
        /// Gets the OAuth Server Identity.
        /// </summary>
        /// <param name="oAuthServerIdentity">OAuth Server Identity</param>	
        /// <returns>OAuth Server Identity</returns>
        public OAuthServerIdentity GetOAuthServerIdentity(OAuthServerIdentity oAuthServerIdentity)
        {
            // Here the Id wins over the Name. The passed identity is filled in place from the row
            // and then returned, so the caller's own object gains the stored Id and the trimmed
            // stored Name. For example, an identity holding only a Name comes back with its Id set
            // too.
            ArgumentValidator.ValidateForNotNull("oAuthServerIdentity", oAuthServerIdentity);

            try
            {
                DatabaseParameterCollection parameters = new DatabaseParameterCollection();
                string commandText = @"SELECT UNIQUE_ID, NAME FROM OAUTH_SERVER WHERE ";

                if (!string.IsNullOrEmpty(oAuthServerIdentity.Id))
                {
                    commandText += " UNIQUE_ID = @UNIQUE_ID";
                    parameters.Add(new DatabaseParameter("@UNIQUE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(oAuthServerIdentity.Id)));
                }
                else
                {
                    commandText +=" NAME = @NAME";
                    parameters.Add(new DatabaseParameter("@NAME", DbType.String, oAuthServerIdentity.Name));
                }

                // Open database connection
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameters(runOnceCommand, parameters);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(runOnceCommand))
                {
                    if (null != reader && reader.Read())
                    {
                        oAuthServerIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        oAuthServerIdentity.Name = Convert.ToString(reader.GetColumnValue(1),CultureInfo.InvariantCulture).Trim();
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.OAuthServerDoesNotExist), "OAuthServer", oAuthServerIdentity.Name));
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
            }

            return oAuthServerIdentity;
        }

		/// <summary>
		/// Gets the Access Token Information for an OAuth Server.
		/// </summary>
        /// <param name="serverIdentity">OAuth server Identity</param>
        /// <returns>Access Token Information</returns>			
        public AccessTokenInfo GetAccessTokenInfo(OAuthServerIdentity serverIdentity)
        {
			// Unlike GetOAuthServer, a missing row is not an error: a fresh AccessTokenInfo with
			// its default values is returned. When the lookup is by Name, the query also returns
			// UNIQUE_ID, and the method writes it into serverIdentity.Id. LockAccessToken and
			// UnlockAndUpdateAccessToken match on Id only, so that Id is what later calls with the
			// same identity need.
			ArgumentValidator.ValidateForNotNull("oAuthServerIdentity", serverIdentity);

            AccessTokenInfo accessTokenInfo = new AccessTokenInfo();

			try
			{
                string commandText = string.Empty;
                if (!string.IsNullOrEmpty(serverIdentity.Name))
                {
                    commandText = @"SELECT OS.ACCESS_TOKEN, OS.ACCESS_TOKEN_EXPIRY, OS.REFRESH_TOKEN, OS.REFRESH_TOKEN_EXPIRY, 
                               OS.LOCKED, OS.LOCKED_AT, OS.ENABLED, OS.UNIQUE_ID 
                               FROM OAUTH_SERVER OS 
                               WHERE OS.NAME = @Name";
                }
                else
                {
                    commandText = @"SELECT OS.ACCESS_TOKEN, OS.ACCESS_TOKEN_EXPIRY, OS.REFRESH_TOKEN, OS.REFRESH_TOKEN_EXPIRY, 
                               OS.LOCKED, OS.LOCKED_AT, OS.ENABLED
                               FROM OAUTH_SERVER OS 
                               WHERE OS.UNIQUE_ID = @UNIQUE_ID";
                }

				// Open database connection
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
                if (!string.IsNullOrEmpty(serverIdentity.Name))
                {
                    databaseAccessor.AddInParameter(runOnceCommand, "@NAME", DbType.String, serverIdentity.Name);
                }
                else
                {
                    databaseAccessor.AddInParameter(runOnceCommand, "@UNIQUE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(serverIdentity.Id));
                }

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(runOnceCommand))
				{
                    if (null != reader && reader.Read())
                    {
                        // The NULL handling matches GetOAuthServer: NULL LOCKED means unlocked and
                        // NULL ENABLED means enabled.
                        accessTokenInfo.AccessToken = !reader.IsDBNull(0) ? Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture) : null;
                        accessTokenInfo.AccessTokenExpiry = !reader.IsDBNull(1) ? Convert.ToDateTime(reader.GetColumnValue(1), CultureInfo.InvariantCulture) : (DateTime?)null;
                        accessTokenInfo.RefreshToken = !reader.IsDBNull(2) ? Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture) : null;
                        accessTokenInfo.RefreshTokenExpiry = !reader.IsDBNull(3) ? Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture) : (DateTime?)null;
                        accessTokenInfo.Locked = !reader.IsDBNull(4) ? Convert.ToBoolean(reader.GetColumnValue(4), CultureInfo.InvariantCulture) : false;
                        accessTokenInfo.LockedAt = !reader.IsDBNull(5) ? Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture) : (DateTime?)null;
                        accessTokenInfo.IsServerEnabled = !reader.IsDBNull(6) ? Convert.ToBoolean(reader.GetColumnValue(6), CultureInfo.InvariantCulture) : true;
                        if (!string.IsNullOrEmpty(serverIdentity.Name))
                        {
                            // Only the name variant of the query selects UNIQUE_ID as column 7.
                            // The same Name test that chose the SQL guards this read, so the Id
                            // variant never touches that column.
                            serverIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(7));
                        }
                    }
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
			}

            return accessTokenInfo;
        }

		/// <summary>
		/// Gets servers whose refresh token expiry has not been checked or which are about to expire
		/// </summary>
		/// <returns>OAuth Server Collection</returns>
        public OAuthServerCollection GetServersWithRefreshTokensToRenew()
        {
            // Returns servers with ENABLED true, loaded with URL, settings and full token state.
            // The DATEADD test in the WHERE clause matches a row when its REFRESH_TOKEN_EXPIRY is
            // no later than 10 minutes after the database's current time, including expiries
            // already past. For example, at 12:00 an expiry of 12:05 or 11:50 matches, and one of
            // 12:30 does not.
            OAuthServerCollection oAuthServers = new OAuthServerCollection();
            
			try
			{
				string commandText =
                    @"SELECT OS.UNIQUE_ID, OS.NAME, OS.ACCESS_TOKEN_URL, OS.SETTINGS_XML,
                               OS.ACCESS_TOKEN, OS.ACCESS_TOKEN_EXPIRY, OS.REFRESH_TOKEN, OS.REFRESH_TOKEN_EXPIRY, OS.LOCKED, OS.LOCKED_AT, OS.ENABLED
                               FROM OAUTH_SERVER OS
                               WHERE ENABLED = @ENABLED AND 
                               (REFRESH_TOKEN_EXPIRY <> NULL OR DATEADD(MINUTE, @REFRESH_TOKEN_EXPIRY_BUFFER, GETDATE()) >= REFRESH_TOKEN_EXPIRY)";

                // Open database connection
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
                // The 10-minute buffer is fixed here and bound as a 16-bit integer, and DATEADD
                // adds it to GETDATE() before the comparison.
                databaseAccessor.AddInParameter(runOnceCommand, "@REFRESH_TOKEN_EXPIRY_BUFFER", DbType.Int16, (short)10);
                databaseAccessor.AddInParameter(runOnceCommand, "@ENABLED", DbType.Boolean, true);

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(runOnceCommand))
				{
					// The query does not filter on LOCKED, so servers currently locked for renewal
					// are returned too. The lock takes effect only when a caller goes through
					// LockAccessToken.
					while (reader.Read())
					{
                        // Add the OAuth Server to the collection
                        OAuthServer oAuthServer = new OAuthServer();
                        oAuthServer.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        oAuthServer.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        oAuthServer.Identity.AccessTokenUrl = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        oAuthServer.Settings = XmlConverter.ConvertFromXml<OAuthServerSettings>(Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim());
                        oAuthServer.AccessTokenInfo = new AccessTokenInfo();
                        oAuthServer.AccessTokenInfo.AccessToken = !reader.IsDBNull(4) ? Convert.ToString(reader.GetColumnValue(4),CultureInfo.InvariantCulture): null;
                        oAuthServer.AccessTokenInfo.AccessTokenExpiry = !reader.IsDBNull(5) ? Convert.ToDateTime(reader.GetColumnValue(5),CultureInfo.InvariantCulture) : (DateTime?)null;
                        oAuthServer.AccessTokenInfo.RefreshToken = !reader.IsDBNull(6) ? Convert.ToString(reader.GetColumnValue(6),CultureInfo.InvariantCulture) : null;
                        oAuthServer.AccessTokenInfo.RefreshTokenExpiry = !reader.IsDBNull(7) ? Convert.ToDateTime(reader.GetColumnValue(7),CultureInfo.InvariantCulture) : (DateTime?)null;
                        oAuthServer.AccessTokenInfo.Locked = !reader.IsDBNull(8) ? Convert.ToBoolean(reader.GetColumnValue(8),CultureInfo.InvariantCulture) : false;
                        oAuthServer.AccessTokenInfo.LockedAt = !reader.IsDBNull(9) ? Convert.ToDateTime(reader.GetColumnValue(9),CultureInfo.InvariantCulture) : (DateTime?)null;
                        oAuthServer.AccessTokenInfo.IsServerEnabled = !reader.IsDBNull(10) ? Convert.ToBoolean(reader.GetColumnValue(10),CultureInfo.InvariantCulture) : true;
                        
                        oAuthServers.Add(oAuthServer);
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
			}

            return oAuthServers;
        }

        /// <summary>
        /// Gets the clients
        /// </summary>
        /// <returns>Client collection</returns>
        public OAuthClientCollection GetClients()
        {
            // Lists every client in name order, joining AW_RESOURCE through
            // ACCESS_CONTROL_RESOURCE_ID to get the resource name in the same query.
            // EncryptOAuthClients re-encrypts this read and saves it back through UpdateClient.
            // UpdateClient's columns are all taken from fields filled here, so that round trip
            // rewrites each client from its own stored values.
            OAuthClientCollection lstOAuthClients = new OAuthClientCollection();

            try
            {
                string commandText =
                    @"SELECT NAME, DESCRIPTION, CLIENT_ID, CLIENT_SECRET, TOKEN_VALIDITY_DURATION_IN_MINS, ACCESS_CONTROL_RESOURCE_ID, RESOURCE_NAME, OAUTH_CLIENT.SETTINGS_XML
                                    FROM OAUTH_CLIENT
                                        LEFT JOIN AW_RESOURCE
                                        ON ACCESS_CONTROL_RESOURCE_ID = RESOURCE_ID
                                        ORDER BY NAME ASC";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(runOnceCommand))
                {
                    while (reader.Read())
                    {
                        // Add the OAuth Client to the list otherwise
                        OAuthClient client = new OAuthClient();
                        client.Name = Convert.ToString(reader.GetColumnValue(0),CultureInfo.InvariantCulture).Trim();
                        client.Description = Convert.ToString(reader.GetColumnValue(1),CultureInfo.InvariantCulture).Trim();
                        client.ClientId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                        client.ClientSecret = Convert.ToString(reader.GetColumnValue(3),CultureInfo.InvariantCulture).Trim();
                        client.AccessTokenValidityDurationInMin = Convert.ToInt64(reader.GetColumnValue(4),CultureInfo.InvariantCulture);
                        // A NULL resource id leaves AccessControlResource unassigned, and column 6
                        // is then not read at all.
                        if (!reader.IsDBNull(5))
                        {
                            client.AccessControlResource = new ResourceIdentity { Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5)), Name = Convert.ToString(reader.GetColumnValue(6),CultureInfo.InvariantCulture).Trim() };
                        }
                        string settings = Convert.ToString(reader.GetColumnValue(7),CultureInfo.InvariantCulture);
                        // A NULL or empty SETTINGS_XML yields a new default OAuthClientSettings
                        // instead of a deserialization attempt. Convert.ToString has already
                        // turned DBNull into an empty string.
                        client.Settings = string.IsNullOrEmpty(settings) ? new OAuthClientSettings() : XmlConverter.ConvertFromXml<OAuthClientSettings>(settings);
                        
                        lstOAuthClients.Add(client);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
            }

            return lstOAuthClients;
        }

        /// <summary>
        /// Get client
        /// </summary>
        /// <param name="clientId">Client Id</param>
        /// <returns>Client</returns>
        public OAuthClient GetClient(string clientId)
        {
            // Reads one client by CLIENT_ID. Unlike GetClients, it does not select
            // ACCESS_CONTROL_RESOURCE_ID, so the returned client carries no access-control
            // resource from the database. A missing row raises OAuthClientDoesNotExist.
            OAuthClient client = new OAuthClient();

            try
            {
                string commandText =
                    @"SELECT NAME, DESCRIPTION, CLIENT_ID, CLIENT_SECRET, TOKEN_VALIDITY_DURATION_IN_MINS, SETTINGS_XML
                                FROM OAUTH_CLIENT WHERE CLIENT_ID = @CLIENT_ID";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(runOnceCommand, "@CLIENT_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(clientId));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(runOnceCommand))
                {
                    if (reader.Read())
                    {
                        client.Name = Convert.ToString(reader.GetColumnValue(0),CultureInfo.InvariantCulture).Trim();
                        client.Description = Convert.ToString(reader.GetColumnValue(1),CultureInfo.InvariantCulture).Trim();
                        client.ClientId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                        client.ClientSecret = Convert.ToString(reader.GetColumnValue(3),CultureInfo.InvariantCulture).Trim();
                        client.AccessTokenValidityDurationInMin = Convert.ToInt64(reader.GetColumnValue(4),CultureInfo.InvariantCulture);
                        string settings = Convert.ToString(reader.GetColumnValue(5),CultureInfo.InvariantCulture);
                        client.Settings = string.IsNullOrEmpty(settings) ? new OAuthClientSettings() : XmlConverter.ConvertFromXml<OAuthClientSettings>(settings);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.OAuthClientDoesNotExist, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
            }

            return client;
        }

		/// <summary>
		/// Gets the active client with CM as a Resource Server to validate assertions
		/// </summary>
		/// <param name="issuer">Issuer</param>
		/// <param name="audiences">Audiences</param>
		/// <returns>OAuth Client</returns>
		public OAuthClient GetExternalClient(string issuer, StringCollection audiences)
		{
			// Only audiences is validated. Rows must carry both external columns, match the issuer
			// exactly and have an audience from the list. They come sorted by EXTERNAL_AUDIENCE
			// ascending, and the first whose settings report IsExternalProviderActive is returned.
			// When several active clients share the issuer, the one with the alphabetically
			// smallest matching audience wins.
			ArgumentValidator.ValidateForNotNull("audiences", audiences);
			
			try
			{
				string commandText =
					@"SELECT NAME, DESCRIPTION, CLIENT_ID, CLIENT_SECRET, TOKEN_VALIDITY_DURATION_IN_MINS, SETTINGS_XML, ACCESS_CONTROL_RESOURCE_ID
                                FROM OAUTH_CLIENT 
                                WHERE EXTERNAL_ISSUER IS NOT NULL AND EXTERNAL_AUDIENCE IS NOT NULL 
                                     AND EXTERNAL_ISSUER = @EXTERNAL_ISSUER AND EXTERNAL_AUDIENCE ";
				
				DatabaseParameterCollection parameters = new DatabaseParameterCollection();
				parameters.Add(new DatabaseParameter("@EXTERNAL_ISSUER", DbType.String, issuer));
				// GenerateSqlForInOperator completes the trailing EXTERNAL_AUDIENCE predicate with
				// text built from audiences. It receives the same parameter collection that
				// already holds @EXTERNAL_ISSUER, and one AddInParameters call then binds that
				// collection to the command.
				commandText += new CommonSqlGenerator().GenerateSqlForInOperator(audiences, DbType.String, parameters, 0L);
				commandText += " ORDER BY EXTERNAL_AUDIENCE ASC";
				
				// Open database connection
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
				databaseAccessor.AddInParameters(runOnceCommand, parameters);
	            
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(runOnceCommand))
				{
					while (reader.Read())
					{
						OAuthClient client = new OAuthClient();
						client.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
						client.Description = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						client.ClientId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
						client.ClientSecret = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
						client.AccessTokenValidityDurationInMin = Convert.ToInt64(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        string settings = Convert.ToString(reader.GetColumnValue(5),CultureInfo.InvariantCulture);
                        client.Settings = string.IsNullOrEmpty(settings) ? new OAuthClientSettings() : XmlConverter.ConvertFromXml<OAuthClientSettings>(settings);

                        if (!reader.IsDBNull(6))
                        {
                            client.AccessControlResource = new ResourceIdentity { Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6)) };
                        }
                        // An inactive client is skipped, not rejected, and the loop goes on to
                        // later rows. The not-found error below fires only when no row is active,
                        // which also covers an empty result.
                        if (client.Settings.IsExternalProviderActive)
						{
							return client;
						}
					}

					throw ExceptionHandler.CreateUserExceptionWithErrorMessage(ErrorCode.OAuthClientDoesNotExist, null, ErrorStringResources.OAuthExternalClientDoesNotExist);
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
			}
		}

        /// <summary>
        /// Checks an access token for validity
        /// </summary>
        /// <param name="accessTokenId">Access Token Id</param>
        /// <param name="certThumbprint">certificate thumbprint</param>
        /// <returns>Resource identity</returns>
        public ResourceIdentity ValidateClientAccessToken(string accessTokenId, string certThumbprint)
        {
            // A token passes only if its row exists and ACCESS_TOKEN_EXPIRY is still after the
            // database's GETDATE(); a missing token and an expired one both raise
            // OAuthForbiddenAccess. The result is the owning client's access-control resource, or
            // null when that client has none, so a null return still means the token was accepted.
            ResourceIdentity resource = null;

            try
            {
                string commandText =
                    @"SELECT OAUTH_CLIENT.ACCESS_CONTROL_RESOURCE_ID,CERT_SETTINGS_XML FROM OAUTH_CLIENT_TOKEN 
                               INNER JOIN OAUTH_CLIENT ON OAUTH_CLIENT_TOKEN.CLIENT_ID = OAUTH_CLIENT.CLIENT_ID
                               WHERE ACCESS_TOKEN_ID = @ACCESS_TOKEN_ID AND ACCESS_TOKEN_EXPIRY > GETDATE()";

                // Open database connection
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(runOnceCommand, "@ACCESS_TOKEN_ID", DbType.Binary, BinaryConverter.ConvertHexStringToByteArray(accessTokenId));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(runOnceCommand))
                {
                    if (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            resource = new ResourceIdentity();
                            resource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        }

                        // When the token was stored with certificate settings, the presented
                        // thumbprint must equal the stored one, ignoring case; when it was stored
                        // without them, presenting any non-empty thumbprint fails. For example, a
                        // token stored with AB12 accepts ab12 but rejects null or CD34, while a
                        // token with NULL settings accepts null or an empty string.
                        if (!reader.IsDBNull(1))
                        {
                            OAuthClientCertificateSettings certSettings = XmlConverter.ConvertFromXml<OAuthClientCertificateSettings>(Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture));
                            if (string.Compare(certSettings.Thumbprint, certThumbprint, StringComparison.OrdinalIgnoreCase) != 0)
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.OAuthCertificateRequired, null);
                            }
                        }
                        else if (!string.IsNullOrEmpty(certThumbprint))
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.OAuthCertificateRequired, null);
                        }
                    }
                    else
                    {
                        // User token validation failed
                        throw ExceptionHandler.CreateUserException(ErrorCode.OAuthForbiddenAccess, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
            }

            return resource;
        }

        /// <summary>
        /// Check if client certificate settings have changed
        /// </summary>
        /// <param name="clientId">Client Id</param>
        /// <param name="oAuthClientCertificates">OAuth Client Certificates</param>
        /// <returns>True, when certificate settings are modified</returns>
        public bool CheckIfClientCertificateSettingsAreModified(string clientId, OAuthClientCertificateSettingsCollection oAuthClientCertificates)
        {
            // Compares the client's stored certificates with the proposed collection by
            // thumbprint, ignoring case and skipping blank stored thumbprints. A change is
            // reported when a stored thumbprint is missing from the proposed list, or when nothing
            // usable was stored and the proposed list has a thumbprint. For example, stored {AB12}
            // with proposed {ab12, CD34} returns false, proposed {CD34} returns true, and stored
            // {} with proposed {CD34} returns true.
            ArgumentValidator.ValidateForNotNull("oAuthClientCertificates", oAuthClientCertificates);

            bool isModified = false;

            // Fetch the current client certificates
            OAuthClientCertificateSettingsCollection currentOAuthClientCertificates = GetOAuthClientCertificates(clientId);

            // isConfigChanged only records that at least one stored thumbprint was non-blank. It
            // gates the second test, so proposed additions are looked at only when nothing usable
            // was stored.
            bool isConfigChanged = false;
            foreach (OAuthClientCertificateSettings certificateSettings in currentOAuthClientCertificates)
            {
                if(!string.IsNullOrWhiteSpace(certificateSettings.Thumbprint))
                {
                    isConfigChanged = true;
                    // The loop stops at the first stored thumbprint absent from the proposed list,
                    // since one missing certificate is enough to report a change.
                    if (oAuthClientCertificates.Find(item => string.Compare(item.Thumbprint, certificateSettings.Thumbprint, StringComparison.OrdinalIgnoreCase) == 0) == null)
                    {
                        isModified = true;
                        break;
                    } 
                }
            }

            if (!isModified)
            {
                if (currentOAuthClientCertificates.Count == 0 || !isConfigChanged)
                {
                    // This test uses IsNullOrEmpty, so a whitespace-only proposed thumbprint
                    // counts as present here, while whitespace-only stored thumbprints were
                    // skipped by the IsNullOrWhiteSpace test above.
                    if (oAuthClientCertificates.Find(item => !string.IsNullOrEmpty(item.Thumbprint)) != null)
                    {
                        isModified = true;
                    }
                }       
            }
            return isModified;
        }

        /// <summary>
        /// Get client certificates
        /// </summary>
        /// <param name="clientId">Client Id</param>
        /// <returns>OAuth Client certificates</returns>
        private OAuthClientCertificateSettingsCollection GetOAuthClientCertificates(string clientId)
        {
            // Reads the client's SETTINGS_XML with ExecuteScalar and returns the Certificates of
            // the deserialized settings. For an unknown client or a NULL column, the scalar is
            // null or DBNull, which Convert.ToString turns into an empty string, and the default
            // settings are used. Trailing whitespace is trimmed before the emptiness test. Both
            // callers call Find on the result directly.
            OAuthClientCertificateSettingsCollection oAuthClientCertificates = new OAuthClientCertificateSettingsCollection();

            try
            {   
                OAuthClientSettings settings = new OAuthClientSettings();
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                
                // Fetch the current client certificates
                string commandText = "SELECT SETTINGS_XML FROM OAUTH_CLIENT WHERE CLIENT_ID = @clientId";
                DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(runOnceCommand, "@clientId", DbType.Binary, BinaryConverter.ConvertStringToByte(clientId));
                
                string lastClientSettingsXml = Convert.ToString(databaseAccessor.ExecuteScalar(runOnceCommand), CultureInfo.InvariantCulture)?.TrimEnd();
                settings = string.IsNullOrEmpty(lastClientSettingsXml) ? new OAuthClientSettings() : (OAuthClientSettings)XmlConverter.ConvertFromXml(lastClientSettingsXml, typeof(OAuthClientSettings));

                oAuthClientCertificates = settings.Certificates;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
            }

            return oAuthClientCertificates;
        }

        /// <summary>
        /// Update OAuth Server and Clear access token if OAuth usage changed. 
        /// </summary>
        /// <param name="oAuthServer">OAuth Server</param>
        /// <param name="resourceId">Resource Id</param>
        /// <param name="getRollbackLogData">This controls if we need rollback log data. We check server setting ALLOW_SOLUTION_ROLLBACK. If it is true then we need rollback log data, so need to pass true.</param>
        /// <returns>Previous OAuth Server data when rollback log data is requested, else null</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "getRollbackLogData to be passed with default value")]
        public OAuthServer UpdateOAuthServer(OAuthServer oAuthServer, string resourceId, bool getRollbackLogData = false)
        {
            // Rewrites category, modification stamp, name, URL and settings of the row with this
            // UNIQUE_ID, and leaves tokens, lock state and the enabled flag alone. It returns null
            // unless getRollbackLogData is true; in that case it returns a new OAuthServer holding
            // the row's values from before the update. A name or key clash with another row maps
            // to OAuthServerAlreadyExists.
            ArgumentValidator.ValidateForNotNull("oAuthServer", oAuthServer);

            OAuthServer currentOAuthServer = null;

            try
            {
                string commandText =
                    @" UPDATE OAUTH_SERVER SET
                                CATEGORY_ID = @CATEGORY_ID, DATETIME_LAST_MODIFIED = @DATETIME_LAST_MODIFIED, LAST_MODIFIED_BY = @LAST_MODIFIED_BY, NAME = @NAME, ACCESS_TOKEN_URL = @ACCESS_TOKEN_URL, SETTINGS_XML = @SETTINGS_XML";

                                    if (getRollbackLogData)
                                    {
                                        // The OUTPUT clause returns the pre-update values from the
                                        // DELETED pseudo-table as a result set. T-SQL requires it
                                        // between SET and WHERE, which is why it is appended
                                        // before the WHERE text.
                                        commandText += @" OUTPUT
                                  DELETED.NAME, DELETED.ACCESS_TOKEN_URL, DELETED.CATEGORY_ID, DELETED.SETTINGS_XML, DELETED.DATETIME_LAST_MODIFIED,  DELETED.LAST_MODIFIED_BY";

                                    }
                    commandText += " WHERE UNIQUE_ID = @UNIQUE_ID";

                // Open database connection
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(runOnceCommand, "@UNIQUE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(oAuthServer.Identity.Id));
                databaseAccessor.AddInParameter(runOnceCommand, "@CATEGORY_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(oAuthServer.Category.Id));
                databaseAccessor.AddInParameter(runOnceCommand, "@DATETIME_LAST_MODIFIED", DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(runOnceCommand, "@LAST_MODIFIED_BY", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                databaseAccessor.AddInParameter(runOnceCommand, "@NAME", DbType.String, oAuthServer.Identity.Name);
                databaseAccessor.AddInParameter(runOnceCommand, "@ACCESS_TOKEN_URL", DbType.String, oAuthServer.Identity.AccessTokenUrl);
                databaseAccessor.AddInParameter(runOnceCommand, "@SETTINGS_XML", DbType.Xml, XmlConverter.ConvertToXml(oAuthServer.Settings));

                // With OUTPUT present the statement yields rows, so on this branch it runs through
                // ExecuteReader inside ExecuteOAuthServerDataReaderForUpdate, and that call
                // performs the update itself. Each branch runs the statement exactly once.
                if (getRollbackLogData)
                {
                    currentOAuthServer = new OAuthServer();
                    currentOAuthServer.Identity.Id = oAuthServer.Identity.Id;
                    // When no row has this Id, the reader yields nothing and the returned object
                    // carries only the Id copied above.
                    ExecuteOAuthServerDataReaderForUpdate(currentOAuthServer, databaseAccessor, runOnceCommand);
                }
                else
                {
                    // Execute the Query
                    databaseAccessor.ExecuteNonQuery(runOnceCommand);
                }

                // This runs after the update, so associations are looked up under the new name. It
                // also runs when no row matched, because the update's row count is not checked. A
                // DbException escaping from it would be mapped by the catch below just like one
                // from the update.
                CheckAndClearResourcesAccessToken(oAuthServer);
            }
            catch (DbException dbException)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer)
                    || DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.OAuthServerAlreadyExists, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
                }
            }

            return currentOAuthServer;
        }

		/// <summary>
		/// Locks the access token against changes
		/// </summary>
        /// <param name="serverIdentity">OAuth Server Identity</param>
        /// <param name="timeoutPeriodInMin">Timeout period in mins</param>
		/// <returns>True, when successfully locked, else false</returns>
        public bool LockAccessToken(OAuthServerIdentity serverIdentity, short timeoutPeriodInMin)
		{
            // Works as a compare-and-set on the row. The UPDATE changes the row only when the
            // server is unlocked, or when its lock is at least timeoutPeriodInMin minutes old, and
            // the method returns true exactly when a row changed. Because the test and the write
            // are one UPDATE statement, there is no gap between checking the lock and setting it.
            ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);

            // AND binds tighter than OR, so the inner parentheses read as unlocked, or locked and
            // stale. For example, with a 5-minute timeout and LOCKED_AT at 12:00, a call at 12:04
            // changes nothing and returns false, while one at 12:05 takes over the lock. DATEDIFF
            // counts minute boundaries crossed, so 12:00:59 to 12:05:00 already counts as 5.
            string commandText =
                @"UPDATE OAUTH_SERVER SET
                           LOCKED = @LOCK, LOCKED_AT = GETDATE(), ENABLED = @ENABLED
                           WHERE UNIQUE_ID = @UNIQUE_ID AND 
                           (LOCKED = @UNLOCK OR 
                            LOCKED = @LOCK AND DATEDIFF(MINUTE, LOCKED_AT, GETDATE()) >= @TIMEOUT_MINS)";

			try
			{
				// Open database connection
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(runOnceCommand, "@UNIQUE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(serverIdentity.Id));
                // The timeout is bound as a 16-bit integer, matching the short parameter. Zero or
                // a negative value makes any existing lock count as stale at once, because
                // DATEDIFF is then always at least the timeout.
                databaseAccessor.AddInParameter(runOnceCommand, "@TIMEOUT_MINS", DbType.Int16, timeoutPeriodInMin);
                databaseAccessor.AddInParameter(runOnceCommand, "@LOCK", DbType.Boolean, true);
                databaseAccessor.AddInParameter(runOnceCommand, "@UNLOCK", DbType.Boolean, false);
                // Taking the lock also sets ENABLED to true on the row.
                databaseAccessor.AddInParameter(runOnceCommand, "@ENABLED", DbType.Boolean, true);

				// Execute the Query
                return (databaseAccessor.ExecuteNonQuery(runOnceCommand)!=0);
			}
			catch (DbException dbException)
			{
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
			}
		}

		/// <summary>
		/// Unlocks and update access token details.
		/// </summary>
		/// <param name="accessTokenInfo">Access Token Info</param>
		/// <param name="updateAccessTokenInfo">Identifies whether Access Token info is to be updated</param>
        /// <param name="serverIdentity">OAuth Server Identity</param>
		public void UnlockAndUpdateAccessToken(AccessTokenInfo accessTokenInfo, bool updateAccessTokenInfo, OAuthServerIdentity serverIdentity)
		{
            // Always clears the lock and writes ENABLED and DISABLED_REASON from accessTokenInfo;
            // with updateAccessTokenInfo set, it also stores the four token fields. The WHERE
            // clause matches on UNIQUE_ID only, so the row is unlocked whatever its current LOCKED
            // value. accessTokenInfo is read without a null check and must be supplied.
            ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);

            // @AccessTokens@ is a text placeholder, not a parameter. It must be replaced before
            // GetSqlStringCommand is called, and both branches below replace it.
            string commandText = @"UPDATE OAUTH_SERVER SET
                           LOCKED = @UNLOCK, LOCKED_AT = NULL, ENABLED = @ENABLED ,DISABLED_REASON = @DISABLED_REASON
                           @AccessTokens@
                           WHERE UNIQUE_ID = @UNIQUE_ID";

            if (updateAccessTokenInfo)
            {
                // The fragment begins with a comma so it continues the SET list after
                // DISABLED_REASON. The four token parameters are bound further down under the same
                // flag, so the SQL text and the bound parameters always agree.
                string updateQuery = @",
                           ACCESS_TOKEN = @ACCESS_TOKEN, ACCESS_TOKEN_EXPIRY = @ACCESS_TOKEN_EXPIRY, 
                           REFRESH_TOKEN = @REFRESH_TOKEN, REFRESH_TOKEN_EXPIRY = @REFRESH_TOKEN_EXPIRY";
                commandText = commandText.Replace("@AccessTokens@", updateQuery);
            }
            else
            {
                commandText = commandText.Replace("@AccessTokens@", string.Empty);
            }

			try
			{
				// Open database connection
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(runOnceCommand, "@UNIQUE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(serverIdentity.Id));
                databaseAccessor.AddInParameter(runOnceCommand, "@ENABLED", DbType.Boolean, accessTokenInfo.IsServerEnabled);
                databaseAccessor.AddInParameter(runOnceCommand, "@DISABLED_REASON", DbType.String, accessTokenInfo.DisabledReason);
                databaseAccessor.AddInParameter(runOnceCommand, "@UNLOCK", DbType.Boolean, false);
                if (updateAccessTokenInfo)
                {
                    databaseAccessor.AddInParameter(runOnceCommand, "@ACCESS_TOKEN", DbType.String, accessTokenInfo.AccessToken);
                    databaseAccessor.AddInParameter(runOnceCommand, "@ACCESS_TOKEN_EXPIRY", DbType.DateTime, accessTokenInfo.AccessTokenExpiry);
                    databaseAccessor.AddInParameter(runOnceCommand, "@REFRESH_TOKEN", DbType.String, accessTokenInfo.RefreshToken);
                    databaseAccessor.AddInParameter(runOnceCommand, "@REFRESH_TOKEN_EXPIRY", DbType.DateTime, accessTokenInfo.RefreshTokenExpiry);
                }

				// Execute the Query
				databaseAccessor.ExecuteNonQuery(runOnceCommand);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
			}
		}
		#endregion

		#region OAuth Servers Encryption

		/// <summary>
		/// Encrypts all OAuth Servers.
		/// </summary>
		/// <param name="oldSecurityKey">Old Security Key</param>
		/// <param name="newSecurityKey">New Security Key</param>
		public void EncryptOAuthServers(string oldSecurityKey, string newSecurityKey)
		{
			// Rotates the key for every server in two passes. First, each server from
			// GetOAuthServers() is re-encrypted in memory by EncryptSettings, which collects the
			// changed ones. Then each changed server is saved by UpdateOAuthServerSettings with
			// its own command and no enclosing transaction. An exception in the first pass leaves
			// every row as it was, while one during the saves can leave some rows under the new
			// key and the rest under the old one.
			try
			{
                ArgumentValidator.ValidateStringForNotNullOrEmpty("newSecurityKey", newSecurityKey);
                
                // get all oauth servers with settings
                OAuthServerCollection oAuthServers = GetOAuthServers();
                OAuthServerCollection updatedOAuthServerCollection = new OAuthServerCollection();

                if (null != oAuthServers && oAuthServers.Count > 0)
                {
                    // decrypt with the old, encrypt with the new.
                    foreach (OAuthServer oAuthServer in oAuthServers)
                    {
                        this.EncryptSettings(oldSecurityKey, newSecurityKey, updatedOAuthServerCollection, oAuthServer);
                    }

                    // for all changed collections save...
                    if (null != updatedOAuthServerCollection && updatedOAuthServerCollection.Count > 0)
                    {
                        foreach (OAuthServer oAuthServer in updatedOAuthServerCollection)
                        {
                            this.UpdateOAuthServerSettings(oAuthServer);
                        }
                    }
                }
            }
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
			}
		}

        /// <summary>
        /// Encrypts all OAuth clients when securty key is changed
        /// </summary>
        /// <param name="oldSecurityKey">Old Security Key</param>
        /// <param name="newSecurityKey">New Security Key</param>
        public void EncryptOAuthClients(string oldSecurityKey, string newSecurityKey)
        {
            // Runs the same two-pass rotation for clients. GetClients loads every client,
            // EncryptSettings re-encrypts the client secret and the assertion shared secret, and
            // UpdateClient saves each changed client. UpdateClient writes CLIENT_SECRET whenever
            // the re-encrypted secret is non-empty, so the new ciphertext replaces the stored one.
            // Only DbException is caught and wrapped here.
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("newSecurityKey", newSecurityKey);

                // get all oauth clients with settings
                OAuthClientCollection oAuthClients = GetClients();
                OAuthClientCollection updatedOAuthClientCollection = new OAuthClientCollection();

                if (null != oAuthClients && oAuthClients.Count > 0)
                {
                    // decrypt with the old, encrypt with the new.
                    foreach (OAuthClient oAuthClient in oAuthClients)
                    {
                        this.EncryptSettings(oldSecurityKey, newSecurityKey, updatedOAuthClientCollection, oAuthClient);
                    }

                    // for all changed collections save...
                    if (null != updatedOAuthClientCollection && updatedOAuthClientCollection.Count > 0)
                    {
                        foreach (OAuthClient oAuthClient in updatedOAuthClientCollection)
                        {
                            this.UpdateClient(oAuthClient);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
            }
        }

        /// <summary>
        /// Update client
        /// </summary>
        /// <param name="client">Client</param>
        public void UpdateClient(OAuthClient client)
        {
            // Rewrites the client's columns keyed by CLIENT_ID, and CLIENT_SECRET only when
            // ClientSecret is non-empty, so a null or empty secret keeps the stored one.
            // EXTERNAL_ISSUER and EXTERNAL_AUDIENCE are recomputed from Settings exactly as in
            // AddClient, so changing the provider type away from ExternalIdP sets both to NULL.
            // Settings must be non-null.
            ArgumentValidator.ValidateForNotNull("client", client);
            
            string commandText =
                @"UPDATE OAUTH_CLIENT SET
                           NAME = @NAME, DESCRIPTION = @DESCRIPTION, 
                           ACCESS_CONTROL_RESOURCE_ID = @ACCESS_CONTROL_RESOURCE_ID,
                           TOKEN_VALIDITY_DURATION_IN_MINS = @TOKEN_VALIDITY_DURATION_IN_MINS,
                           SETTINGS_XML = @SETTINGS_XML,
                           EXTERNAL_ISSUER = @EXTERNAL_ISSUER,
                           EXTERNAL_AUDIENCE = @EXTERNAL_AUDIENCE";
            
            // update only if the client secreat is supplied
            if (!String.IsNullOrEmpty(client.ClientSecret))
            {
                // The secret assignment and its parameter are added under the same condition, so
                // the SQL text never refers to @CLIENT_SECRET without a bound value.
                commandText += @", CLIENT_SECRET = @CLIENT_SECRET";
            }

            commandText += " WHERE CLIENT_ID = @CLIENT_ID";

            try
            {
                // Open database connection
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(runOnceCommand, "@NAME", DbType.String, client.Name);
                databaseAccessor.AddInParameter(runOnceCommand, "@DESCRIPTION", DbType.String, client.Description);
                databaseAccessor.AddInParameter(runOnceCommand, "@TOKEN_VALIDITY_DURATION_IN_MINS", DbType.Int64, client.AccessTokenValidityDurationInMin);
                databaseAccessor.AddInParameter(runOnceCommand, "@CLIENT_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(client.ClientId));
                databaseAccessor.AddInParameter(runOnceCommand, "@ACCESS_CONTROL_RESOURCE_ID", DbType.Binary, null != client.AccessControlResource ? BinaryConverter.ConvertStringToByte(client.AccessControlResource.Id) : null);
                if (!String.IsNullOrEmpty(client.ClientSecret))
                {
                    databaseAccessor.AddInParameter(runOnceCommand, "@CLIENT_SECRET", DbType.String, client.ClientSecret);
                }
                databaseAccessor.AddInParameter(runOnceCommand, "@EXTERNAL_ISSUER", DbType.String, client.Settings.ProviderType == OAuthClientProviderType.ExternalIdP ? client.Settings.AssertionSettings.Issuer : null);
                databaseAccessor.AddInParameter(runOnceCommand, "@EXTERNAL_AUDIENCE", DbType.String, client.Settings.ProviderType == OAuthClientProviderType.ExternalIdP ? client.Settings.AssertionSettings.Audience : null);
                databaseAccessor.AddInParameter(runOnceCommand, "@SETTINGS_XML", DbType.Xml, XmlConverter.ConvertToXml(client.Settings));

                // Execute the Query
                databaseAccessor.ExecuteNonQuery(runOnceCommand);
            }
            catch (DbException dbException)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
	                throw ExceptionHandler.CreateUserExceptionWithErrorMessage(
		                ErrorCode.OAuthClientAlreadyExists,
		                dbException,
		                client.Settings.ProviderType == OAuthClientProviderType.AgilityCMS ? ErrorStringResources.OAuthClientAlreadyExists : ErrorStringResources.OAuthExternalClientAlreadyExists);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
                }
            }
        }

		/// <summary>
		/// Encrypts setting if needed
		/// </summary>
		/// <param name="oldSecurityKey">Old Security Key</param>
		/// <param name="newSecurityKey">New Security Key</param>
        /// <param name="updatedOAuthServerCollection">OAuth Server Collection</param>
		/// <param name="oAuthServer">OAuth Server</param>
		private void EncryptSettings(
			string oldSecurityKey,
			string newSecurityKey,
            OAuthServerCollection updatedOAuthServerCollection,
			OAuthServer oAuthServer)
		{
            // generate salt for each server
            string secretKeySalt = PasswordEncryption.GetAesSaltValue(oAuthServer.Identity.Id);
            
			// Every value of this server is decrypted and re-encrypted with a salt derived from
			// its Id, so the old and new ciphertexts share that salt. requiresUpdate records
			// whether any field was converted, which keeps servers with no secrets and no tokens
			// out of the save list.
			bool requiresUpdate = false;
			if (null != oAuthServer.Settings)
			{
                // Each of the five values follows the same pattern: it is skipped when null or
                // empty; otherwise it is decrypted with the old key and salt and replaced by hex
                // ciphertext from the new key and the same salt. For example, a server with only a
                // ClientSecret and an AccessToken converts those two and is added to the save list
                // once.
                if (!string.IsNullOrEmpty(oAuthServer.Settings.ClientId))
				{
					// decrypt in old key
                    string oldClientId = PasswordEncryption.Decrypt(oAuthServer.Settings.ClientId, secretKeySalt, oldSecurityKey);

                    // encrypt clientId in new key
                    // treat it as hex string during encryption
                    oAuthServer.Settings.ClientId = CryptoHelper.EncryptAsHexString(oldClientId, newSecurityKey, secretKeySalt);

                    requiresUpdate = true;
				}

                if (!string.IsNullOrEmpty(oAuthServer.Settings.ClientSecret))
				{
					// decrypt in old key
                    string oldClientSecret = PasswordEncryption.Decrypt(oAuthServer.Settings.ClientSecret, secretKeySalt, oldSecurityKey);

                    // encrypt clientSecret in new key
                    // treat it as hex string during encryption
                    oAuthServer.Settings.ClientSecret = CryptoHelper.EncryptAsHexString(oldClientSecret, newSecurityKey, secretKeySalt);

                    requiresUpdate = true;
				}

                // AssertionSettings is dereferenced without a null check, so whenever Settings is
                // present it must carry a non-null AssertionSettings.
                if (!string.IsNullOrEmpty(oAuthServer.Settings.AssertionSettings.PrivateKeyXml))
                {
                    // decrypt in old key
                    string oldPrivateKey = PasswordEncryption.Decrypt(oAuthServer.Settings.AssertionSettings.PrivateKeyXml, secretKeySalt, oldSecurityKey);

                    // encrypt privateKeyXml in new key
                    // treat it as hex string during encryption
                    oAuthServer.Settings.AssertionSettings.PrivateKeyXml = CryptoHelper.EncryptAsHexString(oldPrivateKey, newSecurityKey, secretKeySalt);
                    
                    requiresUpdate = true;
                }
			}

            // Tokens are converted with the same salt and keys as the settings.
            // UpdateOAuthServerSettings stores them in the same UPDATE as the settings, so both
            // sides of a server switch keys together.
            if (null != oAuthServer.AccessTokenInfo)
            {
                if (!string.IsNullOrEmpty(oAuthServer.AccessTokenInfo.AccessToken))
                {
                    // decrypt in old key
                    string oldAccessToken = PasswordEncryption.Decrypt(oAuthServer.AccessTokenInfo.AccessToken, secretKeySalt, oldSecurityKey);

                    // encrypt accessToken in new key
                    // treat it as hex string during encryption
                    oAuthServer.AccessTokenInfo.AccessToken = CryptoHelper.EncryptAsHexString(oldAccessToken, newSecurityKey, secretKeySalt);

                    requiresUpdate = true;
                }

                if (!string.IsNullOrEmpty(oAuthServer.AccessTokenInfo.RefreshToken))
                {
                    // decrypt in old key
                    string oldrefreshToken = PasswordEncryption.Decrypt(oAuthServer.AccessTokenInfo.RefreshToken, secretKeySalt, oldSecurityKey);

                    // encrypt refreshToken in new key
                    // treat it as hex string during encryption
                    oAuthServer.AccessTokenInfo.RefreshToken = CryptoHelper.EncryptAsHexString(oldrefreshToken, newSecurityKey, secretKeySalt);

                    requiresUpdate = true;
                }
            }

			// A server is added at most once, after all its fields are converted, so the save loop
			// writes each changed server a single time.
			if (requiresUpdate)
			{
				// save oAuth settings
                updatedOAuthServerCollection.Add(oAuthServer);
			}		
		}

        /// <summary>
        /// Encrypts setting if needed
        /// </summary>
        /// <param name="oldSecurityKey">Old Security Key</param>
        /// <param name="newSecurityKey">New Security Key</param>
        /// <param name="updatedOAuthClientCollection">OAuth Client Collection</param>
        /// <param name="oAuthClient">OAuth Client</param>
        private void EncryptSettings(
            string oldSecurityKey,
            string newSecurityKey,
            OAuthClientCollection updatedOAuthClientCollection,
            OAuthClient oAuthClient)
        {
            // generate salt for each client
            string secretKeySalt = PasswordEncryption.GetAesSaltValue(oAuthClient.ClientId);

            // The client's ClientId supplies the salt, and it is the same value UpdateClient uses
            // to find the row. Only ClientSecret and the assertion SharedSecret are rotated. The
            // null-conditional on Settings skips the shared secret when Settings is null, but a
            // non-null Settings with a null AssertionSettings throws.
            bool requiresUpdate = false;
            if (!string.IsNullOrEmpty(oAuthClient.ClientSecret))
            {
                // decrypt in old key
                string oldClientSecret = PasswordEncryption.Decrypt(oAuthClient.ClientSecret, secretKeySalt, oldSecurityKey);

                // encrypt clientSecret in new key
                // treat it as hex string during encryption
                oAuthClient.ClientSecret = CryptoHelper.EncryptAsHexString(oldClientSecret, newSecurityKey, secretKeySalt);

                requiresUpdate = true;
            }

            // encrypt sharedsecret in new key, if present
            if (!string.IsNullOrEmpty(oAuthClient.Settings?.AssertionSettings.SharedSecret))
            {
                // decrypt in old key
                string oldSharedSecret = PasswordEncryption.Decrypt(oAuthClient.Settings.AssertionSettings.SharedSecret, secretKeySalt, oldSecurityKey);

                // encrypt sharedSecret in new key
                // treat it as hex string during encryption
                oAuthClient.Settings.AssertionSettings.SharedSecret = CryptoHelper.EncryptAsHexString(oldSharedSecret, newSecurityKey, secretKeySalt);

                requiresUpdate = true;
            }

            if (requiresUpdate)
            {
                // save oAuth settings
                updatedOAuthClientCollection.Add(oAuthClient);
            }
        }

        /// <summary>
        /// Check for the linked integrations and clear AccessToken of resources if required
        /// </summary>
        /// <param name="oAuthServer">OAuthServer</param>
        private void CheckAndClearResourcesAccessToken(OAuthServer oAuthServer)
        {
            // check for linked integrations
            IntegrationAssociationCollection integrationAssociations = RepositoryFactory.CreateIntegrationRepository().GetIntegrationAssociations(oAuthServer.Identity.Name, IntegrationType.OpenIDProvider);

            // Looks up OpenIDProvider integration associations for this server by its current
            // name. If any association is of the Resource type, the resource repository's
            // ClearAccessTokensForResources is called once; associations of other types cause
            // nothing here.
            if (null != integrationAssociations && integrationAssociations.Count > 0)
            {
                // if a resource is associated then clear up resource tokens
                if (null != integrationAssociations.Find(item => item.AssociationType == IntegrationAssociationType.Resource))
                {
                    RepositoryFactory.CreateResourceRepository().ClearAccessTokensForResources();
                }
            }
        }
        #endregion

        #region Service Instance State Information

        /// <summary>
        /// Update OAuth server settings
        /// </summary>
        /// <param name="oAuthServer">OAuth server</param>
        private void UpdateOAuthServerSettings(OAuthServer oAuthServer)
        {
            // Writes only SETTINGS_XML and the two token columns of the row with this Id, which
            // are exactly the fields EncryptSettings changes, and leaves expiries, lock state,
            // name and category untouched. AccessTokenInfo must be non-null because its tokens are
            // read directly.
            ArgumentValidator.ValidateForNotNull("oAuthServer", oAuthServer);

            try
            {
                string commandText =
                    @" UPDATE OAUTH_SERVER SET
                                SETTINGS_XML = @SETTINGS_XML, 
                                ACCESS_TOKEN = @ACCESS_TOKEN,
                                REFRESH_TOKEN = @REFRESH_TOKEN
                                WHERE UNIQUE_ID = @UNIQUE_ID";

                // Open database connection
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand runOnceCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(runOnceCommand, "@UNIQUE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(oAuthServer.Identity.Id));
                databaseAccessor.AddInParameter(runOnceCommand, "@SETTINGS_XML", DbType.Xml, XmlConverter.ConvertToXml(oAuthServer.Settings));
                databaseAccessor.AddInParameter(runOnceCommand, "@ACCESS_TOKEN", DbType.String, oAuthServer.AccessTokenInfo.AccessToken);
                databaseAccessor.AddInParameter(runOnceCommand, "@REFRESH_TOKEN", DbType.String, oAuthServer.AccessTokenInfo.RefreshToken);

                // Execute the Query
                databaseAccessor.ExecuteNonQuery(runOnceCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorWhileExecutingDbCommand, dbException);
            }
        }

        #endregion
        
        #region Private methods

        /// <summary>
        /// set values from reader
        /// </summary>
        /// <param name="currentOAuthServer">OAuth Server</param>
        /// <param name="databaseAccessor">Database Accessor</param>
        /// <param name="databaseCommand">Database Command</param>
        private void ExecuteOAuthServerDataReaderForUpdate(OAuthServer currentOAuthServer, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            // Executing the UPDATE ... OUTPUT command through ExecuteReader is what performs the
            // update. The column positions follow the OUTPUT list built in UpdateOAuthServer:
            // name, URL, category, settings, then modification time. If that list changes, these
            // indexes must change with it. When no row was updated, Read returns false and
            // currentOAuthServer is left as the caller built it.
            using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                if (reader.Read())
                {
                    currentOAuthServer.Identity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    currentOAuthServer.Identity.AccessTokenUrl = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                    currentOAuthServer.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));

                    currentOAuthServer.Settings = XmlConverter.ConvertFromXml<OAuthServerSettings>(Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim());
                    currentOAuthServer.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                }
            }
        }
        #endregion
    }

	#endregion
}
