/*
 * Stores and reads security roles, security tokens, access control entries, per-owner access
 * tokens and authentication provider records through SQL commands on the main database. Most
 * methods build their own DatabaseAccessor from MainDBConnectionString, create one or more
 * commands, and pass every id to the database as binary through
 * BinaryConverter.ConvertStringToByte; ids read back are turned into strings with
 * ConvertByteToString. Role writes fan out: the SECURITY_ROLE row is written first, and private
 * helpers then write the SECURITY_ROLE_RES and SECURITY_ROLE_TOKEN link rows; a role delete clears
 * those link rows before removing the role row. Permission lookups check a resource's own rows
 * first and fall back to the groups it belongs to through GROUP_MEMBERS. A DbException is rethrown
 * through ExceptionHandler, and the add and update methods map unique, primary-key and foreign-key
 * violations to specific user error codes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Data;
using System.Data.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Security;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;


namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// SQL repository for security roles, security tokens, access control entries and authentication providers.
    /// </summary>
    public class SecurityCommonRepository : BaseRepository, ISecurityRepository
    {
        /// <summary>
        /// Adds the ACL data.
        /// </summary>
        /// <param name="securityTokenCollection">The security token collection.</param>
        /// <param name="aclType">Type of the acl.</param>

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "iOS is a technology platform")]
        public void AddACLData(ACLSecurityTokenCollection securityTokenCollection, AclType aclType)
        {
            // A null collection is rejected here, before the delete below runs, so a bad argument
            // cannot clear the existing entries for the type.
            ArgumentValidator.ValidateForNotNull("securityTagCollection", securityTokenCollection);

            try
            {
                // Builds a new accessor for this call. AddACLPermission builds its own accessor
                // for each token, so the delete and the inserts are issued as separate commands.
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                // The whole list for one ACL type is replaced. Every row with this ACL_TYPE is
                // removed first, then one row is inserted for each token in the collection.
                // Passing an empty collection therefore leaves no entries of that type. Entries of
                // other ACL types are not touched.
                string deleteSQL = "Delete from ACCESS_CONTROL_ENTRY where ACL_TYPE = @AclType";

                DatabaseCommand deleteCommand = target.GetSqlStringCommand(deleteSQL);

                // The enum is cast to a 16-bit value. AddACLPermission and GetACLByType write and
                // filter ACL_TYPE with the same cast, so all three agree on the stored number.
                target.AddInParameter(deleteCommand, "@AclType", DbType.Int16, (short)aclType);

                target.ExecuteNonQuery(deleteCommand);

                // Elements are not de-duplicated here. Each element of the collection produces its
                // own insert through AddACLPermission, in collection order.
                foreach (ACLSecurityToken securityTag in securityTokenCollection)
                {
                    AddACLPermission(securityTag, aclType);
                }
            }
            catch (DbException dbException)
            {
                // Every database failure from the delete or the inserts is reported as an internal
                // system error. Constraint violations are not told apart here, unlike in the add
                // methods further down.
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }
        }

        /// <summary>
        /// Adds the security role.
        /// </summary>
        /// <param name="securityRole">The security role.</param>
        /// <returns>Security Role Identity</returns>
        public SecurityRoleIdentity AddSecurityRole(SecurityRole securityRole)
        {
            // The method returns this only on success. It is then the caller's own Identity
            // object, with its Id filled in by this method.
            SecurityRoleIdentity securityRoleIdentity = null;
            try
            {
                // All of these must be present before any SQL is built: the role, its identity,
                // its name, the category and category id, and the last modifier's id. Description
                // is not checked and is written as given.
                ArgumentValidator.ValidateForNotNull("securityRole", securityRole);
                ArgumentValidator.ValidateForNotNull("securityRole", securityRole.Identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Name", securityRole.Name);
                ArgumentValidator.ValidateForNotNull("Category", securityRole.Identity.Category);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Category Id", securityRole.Identity.Category.Id);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("LastModified User", securityRole.LastModifiedUser.Id);


                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                string roleId = string.Empty;
                // An empty id gets a freshly generated GUID string. A supplied id is inserted
                // unchanged, so reusing the id of a stored role fails on the primary key, and the
                // catch below reports that as DuplicateRecordError.
                if (string.IsNullOrEmpty(securityRole.Identity.Id))
                {
                    roleId = BinaryConverter.GenerateGuid();
                }
                else
                {
                    roleId = securityRole.Identity.Id;
                }

                string SQL = @"INSERT INTO SECURITY_ROLE(ID, NAME, DESCRIPTION, CATEGORY_ID, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE)
                                VALUES(@Id, @Name, @Description, @CategoryId, @LastModifiedDate, @ResourceId)";

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                // The model keeps ids as strings and the table stores them as binary. Every id
                // column in this class goes through ConvertStringToByte on writes and
                // ConvertByteToString on reads, so the string format produced by a read is what
                // later writes and comparisons expect.
                target.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(roleId));
                target.AddInParameter(dbCommand, "@Name", DbType.String, securityRole.Name);
                target.AddInParameter(dbCommand, "@Description", DbType.String, securityRole.Description);
                target.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityRole.Identity.Category.Id));
                // The last-modified date is taken from this process's local clock at insert time,
                // not from the role object. Later reads return this value as LastModifiedDate.
                target.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                target.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityRole.LastModifiedUser.Id));

                target.ExecuteNonQuery(dbCommand);
                // The id is written back into the caller's role only after the role row is
                // inserted. The link inserts below and the returned identity both rely on this id
                // being set.
                securityRole.Identity.Id = roleId;

                securityRoleIdentity = new SecurityRoleIdentity();
                // The fresh instance from the line above is discarded at once. The method returns
                // the role's own Identity object, so changes to the returned identity also show on
                // securityRole.Identity.
                securityRoleIdentity = securityRole.Identity;

                // Resource links are written only after the role row exists. The ArrayList holds
                // the ids already inserted so that repeats are skipped. For the ids A, B, A, only
                // A and B get SECURITY_ROLE_RES rows.
                if (securityRole.Resources != null && securityRole.Resources.Count > 0)
                {
                    ArrayList addedResources = new ArrayList();

                    foreach (ResourceIdentity resourceIdentity in securityRole.Resources)
                    {
                        // ArrayList.Contains compares with Equals, which is an ordinal,
                        // case-sensitive match for string ids. Two ids that differ only in letter
                        // case are both inserted.
                        if (!addedResources.Contains(resourceIdentity.Id))
                        {
                            this.AddRoleResource(securityRole.Identity, resourceIdentity);
                            addedResources.Add(resourceIdentity.Id);
                        }
                    }
                }

                // Only tokens whose Selected flag is true become SECURITY_ROLE_TOKEN rows, so a
                // full token list with some entries marked (as GetSecurityRole returns it) can be
                // passed straight in. Unlike resources, selected tokens are not de-duplicated
                // here.
                if (securityRole.Tokens != null && securityRole.Tokens.Count > 0)
                {
                    foreach (SecurityToken securityToken in securityRole.Tokens)
                    {
                        if (securityToken.Selected == true)
                        {
                            this.AddRoleToken(securityToken.Identity, securityRole.Identity);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // The checks run in this order: unique, primary key, foreign key. The first match
                // picks the user error code, and anything else becomes an internal system error.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.Default))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.UniqueConstraintError, dbException);
                }
                else if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.Default))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.DuplicateRecordError, dbException);
                }
                else if (DatabaseAccessor.IsForeignKeyConstraintError(dbException, DatabaseType.Default))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.DependencyExists, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
                }
            }

            return securityRoleIdentity;
        }

        /// <summary>
        /// Adds the security token.
        /// </summary>
        /// <param name="securityToken">The security token.</param>
        /// <returns></returns>
        public SecurityTokenIdentity AddSecurityToken(SecurityToken securityToken)
        {
            // The id is generated before the try block and stored on the caller's token. If the
            // insert later fails, the generated id stays on the caller's object.
            ArgumentValidator.ValidateForNotNull("securityToken", securityToken);
            SecurityTokenIdentity securityTokenIdentity = null;

            if (string.IsNullOrEmpty(securityToken.Identity.Id))
            {
                securityToken.Identity.Id = BinaryConverter.GenerateGuid();
            }

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                // The SECURITY_TOKEN columns match those of SECURITY_ROLE in AddSecurityRole: id,
                // name, description, category, modification date and modifying resource.
                string SQL = @"INSERT INTO SECURITY_TOKEN(ID, NAME, DESCRIPTION, CATEGORY_ID, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE)
                                VALUES(@Id, @Name, @Description, @CategoryId, @LastModifiedDate, @ResourceId)";

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@Id", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(securityToken.Identity.Id));
                target.AddInParameter(dbCommand, "@Name", DbType.String, securityToken.Name);
                target.AddInParameter(dbCommand, "@Description", DbType.String, securityToken.Description);
                target.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(securityToken.Identity.Category.Id));
                target.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                target.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(securityToken.LastModifiedUser.Id));

                securityTokenIdentity = new SecurityTokenIdentity();
                // The caller's own Identity object is returned, not a copy. It is assigned before
                // the insert runs, but the method returns it only when ExecuteNonQuery succeeds,
                // because any DbException is rethrown below.
                securityTokenIdentity = securityToken.Identity;

                target.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.Default))
                {
                    // A unique violation on SECURITY_TOKEN is reported as SecurityTokenNameExists.
                    // For roles, the generic UniqueConstraintError is used instead.
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.SecurityTokenNameExists, dbException);
                }
                else if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.Default))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.DuplicateRecordError, dbException);
                }
                else if (DatabaseAccessor.IsForeignKeyConstraintError(dbException, DatabaseType.Default))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.DependencyExists, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
                }
            }

            return securityTokenIdentity;
        }

        /// <summary>
        /// Adds the authentication provider.
        /// </summary>
        /// <param name="authenticationProvider">The authentication provider.</param>
        /// <returns>Authentication Provider Identity</returns>
        public AuthenticationProviderIdentity AddAuthenticationProvider(AuthenticationProvider authenticationProvider)
        {
            ArgumentValidator.ValidateForNotNull("authenticationProvider", authenticationProvider);
            AuthenticationProviderIdentity authenticationProviderIdentity = null;

            // Same id rule as for roles and tokens. An empty id is replaced by a new GUID string
            // on the caller's object before anything is written.
            if (string.IsNullOrEmpty(authenticationProvider.Identity.Id))
            {
                authenticationProvider.Identity.Id = DalsaTix.Common.Utilities.BinaryConverter.GenerateGuid();
            }

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                string SQL = @"INSERT INTO AUTH_PROVIDER(PROVIDER_ID, PROVIDER_NAME, ACTIVE, ENDPOINT_TYPE, ENDPOINT_URL, ISSUER, CERTIFICATION, LAST_MODIFIED_RESOURCE, LAST_MODIFIED_DATE, SIGNOUT_URL, SETTINGS_XML)
                                VALUES(@ProviderId, @ProviderName, @Active, @EndpointType, @EndpointURL, @Issuer, @CertThumbprint, @LastModifiedResource, @LastModifiedDate, @SignOut, @SettingsXML)";

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@ProviderId", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(authenticationProvider.Identity.Id));
                target.AddInParameter(dbCommand, "@ProviderName", DbType.String, authenticationProvider.Identity.Name);

                // IsActive is stored as 1 or 0 in a 16-bit column. The readers convert the column
                // back with Convert.ToBoolean, so any non-zero value read from the table counts as
                // active.
                if (authenticationProvider.IsActive)
                {
                    target.AddInParameter(dbCommand, "@Active", DbType.Int16, 1);
                }
                else
                {
                    target.AddInParameter(dbCommand, "@Active", DbType.Int16, 0);
                }

                // EndpointType goes in as a 16-bit number. GetAuthenticationProvider and
                // GetAuthenticationProviders cast that number back to AuthProviderEndpointType.
                target.AddInParameter(dbCommand, "@EndpointType", DbType.Int16, authenticationProvider.EndpointType);
                target.AddInParameter(dbCommand, "@EndpointURL", DbType.String, authenticationProvider.EndpointUrl);
                target.AddInParameter(dbCommand, "@Issuer", DbType.String, authenticationProvider.Issuer);
                // The Certificate property is stored in the CERTIFICATION column through the
                // @CertThumbprint parameter. The readers fill Certificate from that column.
                target.AddInParameter(dbCommand, "@CertThumbprint", DbType.String, authenticationProvider.Certificate);
                target.AddInParameter(dbCommand, "@SignOut", DbType.String, authenticationProvider.SignOutUrl);

                // The settings are serialised before the null test. GetSettingsXmlInternal returns
                // null for null settings, and in that case the branch below binds DBNull instead.
                string settingsXmlInternal = this.GetSettingsXmlInternal(authenticationProvider.Settings);

                // The readers test this column with IsDBNull and also skip blank text, so a
                // provider stored without settings comes back with Settings left at its default.
                if (authenticationProvider.Settings != null)
                {
                    target.AddInParameter(dbCommand, "@SettingsXml", DbType.String, settingsXmlInternal);
                }
                else
                {
                    target.AddInParameter(dbCommand, "@SettingsXml", DbType.String, DBNull.Value);
                }

                target.AddInParameter(dbCommand, "@LastModifiedResource", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(authenticationProvider.LastModifiedResource.Id));
                target.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);

                authenticationProviderIdentity = new AuthenticationProviderIdentity();
                authenticationProviderIdentity = authenticationProvider.Identity;

                target.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.Default))
                {
                    // A unique violation on AUTH_PROVIDER is reported as AuthProviderNameExists,
                    // so the caller can tell a name clash apart from other constraint errors.
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.AuthProviderNameExists, dbException);
                }
                else if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.Default))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.DuplicateRecordError, dbException);
                }
                else if (DatabaseAccessor.IsForeignKeyConstraintError(dbException, DatabaseType.Default))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.DependencyExists, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
                }
            }

            return authenticationProviderIdentity;
        }

        /// <summary>
        /// Adds the resource access tokens.
        /// </summary>
        /// <param name="resourceAccessTokens">The resource access tokens.</param>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="version">The version.</param>
        public void AddResourceAccessTokens(ResourceAccessCollection resourceAccessTokens, string ownerId, double version)
        {
            try
            {
                // Both checks run inside the try. The owner id must be a non-empty string, because
                // it is converted to binary for every inserted row.
                ArgumentValidator.ValidateForNotNull("ResourceAccessCollection", resourceAccessTokens);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);

                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                // The caller does not supply SERVER_ID. The subquery copies it from SERVER_DATA
                // into each inserted row.
                string SQL = @"INSERT INTO ACCESS_TOKEN(OWNER_ID, VERSION, ACCESS_TYPE, RESOURCE_ID, PERMISSION_TYPE, SERVER_ID)
                                 VALUES(@OwnerId, @Version, @AccessType, @ResourceId, @PermissionType, (SELECT SERVER_ID FROM SERVER_DATA))";

                // A new command is built for each element so that each insert gets its own
                // parameter set. Each row uses the same owner id and version and its own access
                // type, resource and permission.
                foreach (ResourceAccess resourceAccess in resourceAccessTokens)
                {
                    DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                    target.AddInParameter(dbCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));
                    // The double version is bound as a Decimal. The delete and read methods bind
                    // version the same way and compare VERSION with = or <=, so a version written
                    // here is found by those methods when the same number is passed.
                    target.AddInParameter(dbCommand, "@Version", DbType.Decimal, version);
                    target.AddInParameter(dbCommand, "@AccessType", DbType.Int16, resourceAccess.AccessType);
                    target.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceAccess.ResourceIdentity.Id));
                    target.AddInParameter(dbCommand, "@PermissionType", DbType.Int16, resourceAccess.PermissionType);

                    // The when filter catches only primary-key violations for the current row.
                    // That row is skipped and the loop goes on. For tokens A, B and C where B is
                    // already stored, A and C are inserted. Any other DbException leaves the loop
                    // and reaches the outer handler.
                    try
                    {
                        target.ExecuteNonQuery(dbCommand);
                    }
                    catch (DbException tokenException) when (DatabaseAccessor.IsPrimaryKeyConstraintError(tokenException, DatabaseType.Default))
                    {
                        // This token row is already stored; move on to the next token.
                    }
                }
            }
            catch (DbException dbException)
            {
                // A foreign-key failure, such as a resource id with no matching row, becomes
                // DependencyExists. A primary-key error is ignored here as well. Any other failure
                // becomes an internal error.
                if (DatabaseAccessor.IsForeignKeyConstraintError(dbException, DatabaseType.Default))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.DependencyExists, dbException);
                }
                else if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.Default))
                {
                    //Possible in case of Batch processing, so ignore this error
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
                }
            }
        }

        #region Private Commands

        /// <summary>
        /// Gets the SettingsXml
        /// </summary>
        /// <param name="authenticationProviderSettings">The authentication provider settings instance.</param>
        private string GetSettingsXmlInternal(AuthenticationProviderSettings authenticationProviderSettings)
        {
            // Returns null for null settings. Otherwise it returns the XML text that XmlConverter
            // produces for the settings object, which the readers turn back with ConvertFromXml.
            string settingsXml = null;
            if (authenticationProviderSettings != null)
            {
                settingsXml = XmlConverter.ConvertToXml(authenticationProviderSettings);
            }
            return settingsXml;
        }

        /// <summary>
        /// Adds the role resource.
        /// </summary>
        /// <param name="securityRoleIdentity">The security role instance.</param>
        /// <param name="resourceIdentity">The resource identity instance.</param>
        private void AddRoleResource(SecurityRoleIdentity securityRoleIdentity, ResourceIdentity resourceIdentity)
        {
            // The role identity and the resource identity are checked for null only. Their ids are
            // converted without a separate emptiness check.
            ArgumentValidator.ValidateForNotNull("securityRoleIdentity", securityRoleIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                // Writes one link row for each call. If the role and resource are already linked,
                // the unique violation becomes UniqueConstraintError. AddSecurityRole and
                // UpdateSecurityRole remove repeats within one list before calling this.
                string SQL = @"INSERT INTO SECURITY_ROLE_RES(ROLE_ID, RESOURCE_ID)
                                 VALUES(@RoleId, @ResourceId)";

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityRoleIdentity.Id));
                target.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                target.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.Default))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.UniqueConstraintError, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
                }
            }

        }

        /// <summary>
        /// Adds the role token.
        /// </summary>
        /// <param name="securityTokenIdentity">The security token instance</param>
        /// <param name="securityRoleIdentity">The security role instance.</param>
        private void AddRoleToken(SecurityTokenIdentity securityTokenIdentity, SecurityRoleIdentity securityRoleIdentity)
        {
            try
            {
                // These checks run inside the try, ahead of the accessor. Both the role id and the
                // token id must be non-empty strings.
                ArgumentValidator.ValidateForNotNull("SecurityToken", securityTokenIdentity);
                ArgumentValidator.ValidateForNotNull("SecurityRoleIdentity", securityRoleIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("SecurityRole Id", securityRoleIdentity.Id);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("SecurityToken Id", securityTokenIdentity.Id);

                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                string SQL = @"INSERT INTO SECURITY_ROLE_TOKEN(ROLE_ID, TOKEN_ID)
                                 VALUES( @RoleId, @TokenId)";

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityRoleIdentity.Id));
                target.AddInParameter(dbCommand, "@TokenId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityTokenIdentity.Id));

                target.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                // A foreign-key failure, such as a token id with no SECURITY_TOKEN row, is
                // reported as DependencyExists. Other failures become internal errors.
                if (DatabaseAccessor.IsForeignKeyConstraintError(dbException, DatabaseType.Default))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.DependencyExists, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
                }
            }
        }

        /// <summary>
        /// Adds the ACL permission.
        /// </summary>
        /// <param name="securityTag">The security tag.</param>
        /// <param name="aclType">Type of the acl.</param>

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "iOS is a technology platform")]
        private void AddACLPermission(ACLSecurityToken securityTag, AclType aclType)
        {
            // The tag must not be null, and its resource id is checked for null only. An empty id
            // is not rejected here.
            ArgumentValidator.ValidateForNotNull("securityTag", securityTag);
            ArgumentValidator.ValidateForNotNull("ResourceId", securityTag.ResourceIdentity.Id);

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                // The tag's AccessType goes into ACCESS_PERMISSION as a 16-bit number.
                // GetACLByType casts that number back to PermissionType when it rebuilds the
                // tokens.
                string SQL = "Insert into ACCESS_CONTROL_ENTRY(ACL_TYPE, RESOURCE_ID,ACCESS_PERMISSION) values (@AclType, @ResourceId , @AccessPermission)";

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@AclType", DbType.Int16, (short)aclType);
                target.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(securityTag.ResourceIdentity.Id));
                target.AddInParameter(dbCommand, "@AccessPermission", DbType.Int16, (short)securityTag.AccessType);

                target.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                // Every failure, including a repeated resource within the same ACL type, is
                // reported as an internal error and ends the loop in AddACLData.
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

        }

        #endregion

        /// <summary>
        /// Deletes the security role.
        /// </summary>
        /// <param name="securityRoleIdentity">The security role instance.</param>
        public void DeleteSecurityRole(SecurityRoleIdentity securityRoleIdentity)
        {
            // The identity and its id are checked up front. The category is read later without its
            // own check and narrows the delete when its id is non-empty.
            ArgumentValidator.ValidateForNotNull("securityRoleIdentity", securityRoleIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("RoleId", securityRoleIdentity.Id);

            try
            {
                // The role is loaded before anything is deleted. GetSecurityRole throws
                // RecourceNoLongerExist when no row matches the id, and the category when one is
                // given, so a missing role fails here without any row being removed.
                SecurityRole securityRole = GetSecurityRole(securityRoleIdentity);

                // GetSecurityRole fills Tokens with every row of SECURITY_TOKEN and only flags the
                // linked ones. This branch therefore runs whenever any token exists, whether or
                // not the role has links. Passing false deletes without reading the removed ids
                // back.
                if (securityRole != null && securityRole.Tokens != null && securityRole.Tokens.Count > 0)
                {
                    this.DeleteSecurityRoleTokenData(securityRoleIdentity, false);
                }

                // Resources holds only this role's SECURITY_ROLE_RES rows, so the resource links
                // are cleared only when the role has at least one.
                if (securityRole != null && securityRole.Resources != null && securityRole.Resources.Count > 0)
                {
                    this.DeleteSecurityRoleResourceData(securityRoleIdentity, false);
                }

                // The link rows are removed before this statement, so no SECURITY_ROLE_RES or
                // SECURITY_ROLE_TOKEN row is left pointing at the deleted role id.
                string SQL = "DELETE FROM SECURITY_ROLE WHERE ID = @RoleID";

                // When the identity carries a category id, the delete also requires CATEGORY_ID to
                // match. A role R in category C is removed only when the stored category is C.
                bool checkCategoryId = !string.IsNullOrEmpty(securityRoleIdentity.Category.Id);

                if (checkCategoryId)
                {
                    SQL += " AND CATEGORY_ID = @CategoryId";
                }

                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@RoleId", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(securityRoleIdentity.Id));

                if (checkCategoryId)
                {
                    target.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(securityRoleIdentity.Category.Id));
                }

                // The row count from ExecuteNonQuery tells whether the id and category matched a
                // row when the delete ran.
                int affectedRecordCount = target.ExecuteNonQuery(dbCommand);

                // Zero rows becomes RecourceNoLongerExist as a user exception. The link rows
                // deleted above have already been removed by this point.
                if (affectedRecordCount == 0)
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.RecourceNoLongerExist, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }
        }

        /// <summary>
        /// Deletes the security token.
        /// </summary>
        /// <param name="securityTokenIdentity">The security token instance.</param>
        public void DeleteSecurityToken(SecurityTokenIdentity securityTokenIdentity)
        {
            ArgumentValidator.ValidateForNotNull("securityTokenIdentity", securityTokenIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("TokenId", securityTokenIdentity.Id);

            // Deletion is refused with RecourceInUse while any role still links the token. The
            // check and the delete are separate commands.
            if (this.IsSecurityTokenInUse(securityTokenIdentity) == true)
            {
                throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.RecourceInUse, null);
            }

            string SQL = "DELETE SECURITY_TOKEN WHERE ID = @TokenId";

            // Uses the same category rule as DeleteSecurityRole. A non-empty category id adds
            // CATEGORY_ID to the condition.
            bool checkCategoryId = !string.IsNullOrEmpty(securityTokenIdentity.Category.Id);

            if (checkCategoryId)
            {
                SQL += " AND CATEGORY_ID = @CategoryId";
            }

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@TokenId", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(securityTokenIdentity.Id));

                if (checkCategoryId)
                {
                    target.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(securityTokenIdentity.Category.Id));
                }

                int affectedRecordCount = target.ExecuteNonQuery(dbCommand);

                // No row matched the id, and the category when given. This is reported as
                // SecurityTokenNoLongerExist.
                if (affectedRecordCount == 0)
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.SecurityTokenNoLongerExist, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

        }

        /// <summary>
        /// Deletes the authentication provider.
        /// </summary>
        /// <param name="authenticationProviderIdentity">The authentication provider instance.</param>
        public void DeleteAuthenticationProvider(AuthenticationProviderIdentity authenticationProviderIdentity)
        {
            ArgumentValidator.ValidateForNotNull("authenticationProviderIdentity", authenticationProviderIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("authenticationProviderId", authenticationProviderIdentity.Id);

            string SQL = "DELETE FROM AUTH_PROVIDER WHERE PROVIDER_ID = @ProviderId";

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@ProviderId", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(authenticationProviderIdentity.Id));

                // The row count is not checked, so deleting a provider id that has no row
                // completes without an error.
                target.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }
        }

        /// <summary>
        /// Deletes the resource access tokens for type.
        /// </summary>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="version">The version.</param>
        /// <param name="accessType">Type of the access.</param>
        public void DeleteResourceAccessTokensForType(string ownerId, double version, AccessType accessType)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);

            try
            {
                // Only rows matching the owner, the exact version and the access type are removed.
                // Rows of other access types for the same owner and version stay.
                string SQL = "DELETE FROM ACCESS_TOKEN WHERE OWNER_ID = @OwnerId AND VERSION = @Version AND ACCESS_TYPE = @AccessType";

                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);
                // The command timeout comes from ApplicationSettings and not from the accessor
                // default. DeleteResourceAccessTokens sets the same value.
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                target.AddInParameter(dbCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));
                target.AddInParameter(dbCommand, "@Version", DbType.Decimal, version);
                target.AddInParameter(dbCommand, "@AccessType", DbType.Int16, accessType);

                target.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }
        }

        /// <summary>
        /// Deletes the resource access tokens.
        /// </summary>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="version">The version.</param>
        /// <param name="deletePreviousVersions"></param>
        public void DeleteResourceAccessTokens(string ownerId, double version, bool deletePreviousVersions)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);

            try
            {
                string SQL = "DELETE FROM ACCESS_TOKEN ";
                // Three cases. If version is 0 or less, every version of the owner is deleted. If
                // deletePreviousVersions is true, VERSION <= version applies, so version 3 removes
                // versions 1, 2 and 3. Otherwise only the exact version is deleted. The @Version
                // parameter is bound in all three cases.
                if (version <= 0)
                {
                    SQL += "WHERE OWNER_ID = @OwnerId";
                }
                else if (deletePreviousVersions)
                {
                    SQL += "WHERE OWNER_ID = @OwnerId AND VERSION <= @Version";
                }
                else
                {
                    SQL += "WHERE OWNER_ID = @OwnerId AND VERSION = @Version";
                }

                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                target.AddInParameter(dbCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));
                target.AddInParameter(dbCommand, "@Version", DbType.Decimal, version);

                target.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }
        }

        /// <summary>
        /// Removes every SECURITY_ROLE_RES row of the role. When getRollbackLogData is true, an
        /// OUTPUT DELETED.RESOURCE_ID clause makes the delete return the removed resource ids.
        /// ExecuteSecurityRoleResourcesCollectionDataReaderForDelete reads them. Otherwise the
        /// result is an empty collection.
        /// </summary>
        private ResourceIdentityCollection DeleteSecurityRoleResourceData(SecurityRoleIdentity securityRoleIdentity, bool getRollbackLogData)
        {
            ArgumentValidator.ValidateForNotNull("securityRoleIdentity", securityRoleIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("RoleId", securityRoleIdentity.Id);
            ResourceIdentityCollection resourceIdentityCollection = new ResourceIdentityCollection();
            try
            {
                string SQL = "DELETE FROM SECURITY_ROLE_RES ";

                if (getRollbackLogData)
                {
                    // The OUTPUT clause sits between the table name and WHERE, the position SQL
                    // Server requires for DELETE. The WHERE clause is appended after it so the
                    // text stays in that order.
                    SQL += @" OUTPUT
                                DELETED.RESOURCE_ID ";
                }

                SQL += " WHERE ROLE_ID = @RoleID ";

                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityRoleIdentity.Id));

                // With OUTPUT present, the delete is run as a reader so the removed rows can be
                // read. ExecuteNonQuery would run the delete but discard those rows.
                if (getRollbackLogData)
                {
                    resourceIdentityCollection = this.ExecuteSecurityRoleResourcesCollectionDataReaderForDelete(target, dbCommand);
                }
                else
                {
                    target.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }
            return resourceIdentityCollection;
        }

        /// <summary>
        /// Same pattern for SECURITY_ROLE_TOKEN. All links of the role are removed, and with
        /// getRollbackLogData the removed token ids are returned through OUTPUT DELETED.TOKEN_ID.
        /// </summary>
        private SecurityTokenCollection DeleteSecurityRoleTokenData(SecurityRoleIdentity securityRoleIdentity, bool getRollbackLogData)
        {
            ArgumentValidator.ValidateForNotNull("securityRoleIdentity", securityRoleIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", securityRoleIdentity.Id);

            SecurityTokenCollection securityTokenIdentityCollection = new SecurityTokenCollection();

            try
            {
                string SQL = "DELETE FROM SECURITY_ROLE_TOKEN";

                if (getRollbackLogData)
                {
                    SQL += @" OUTPUT
                                DELETED.TOKEN_ID ";
                }

                SQL += " WHERE ROLE_ID = @RoleId ";

                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityRoleIdentity.Id));

                if (getRollbackLogData)
                {
                    // Each returned token is marked Selected. If the collection is passed back as
                    // a role's Tokens to AddSecurityRole or UpdateSecurityRole, exactly these
                    // links are recreated.
                    securityTokenIdentityCollection = this.ExecuteSecurityRoleTokensCollectionDataReaderForDelete(target, dbCommand);
                }
                else
                {
                    target.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

            return securityTokenIdentityCollection;
        }

        /// <summary>
        /// Reads the single OUTPUT column as a binary id and builds one ResourceIdentity per
        /// removed row. Only Id is set.
        /// </summary>
        private ResourceIdentityCollection ExecuteSecurityRoleResourcesCollectionDataReaderForDelete(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            ResourceIdentityCollection resourceIdentityCollection = new ResourceIdentityCollection();

            using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dbReader.Read())
                {
                    ResourceIdentity resourceIdentity = new ResourceIdentity();

                    resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));

                    resourceIdentityCollection.Add(resourceIdentity);
                }
            }
            return resourceIdentityCollection;
        }

        /// <summary>
        /// Builds one SecurityToken per removed link with only its id set and Selected true. Name
        /// and description stay at their defaults.
        /// </summary>
        private SecurityTokenCollection ExecuteSecurityRoleTokensCollectionDataReaderForDelete(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            SecurityTokenCollection securityTokenIdentityCollection = new SecurityTokenCollection();

            using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dbReader.Read())
                {
                    SecurityToken securityToken = new SecurityToken();

                    securityToken.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                    securityToken.Selected = true;

                    securityTokenIdentityCollection.Add(securityToken);
                }
            }

            return securityTokenIdentityCollection;
        }


        /// <summary>
        /// Gets the ACL permission.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity instance.</param>
        /// <param name="aclType">Type of the acl.</param>
        /// <returns></returns>

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "iOS is a technology platform")]
        public PermissionType GetACLPermission(ResourceIdentity resourceIdentity, AclType aclType)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // NoAccess is returned when neither the resource nor any of its groups has an entry of
            // this ACL type.
            PermissionType aclPermissionType = PermissionType.NoAccess;

            bool isEntryFound = false;

            try
            {


                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                String sql = @"SELECT ACL_TYPE, ACCESS_PERMISSION FROM ACCESS_CONTROL_ENTRY
			                    WHERE ACL_TYPE = @AclType and RESOURCE_ID = @ResourceId";


                DatabaseCommand dbParent = dbAccessor.GetSqlStringCommand(sql);

                dbAccessor.AddInParameter(dbParent, "@AclType", DbType.Int16, aclType);
                dbAccessor.AddInParameter(dbParent, "@ResourceId", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                // With several direct rows for the same type, the last one read wins. There is no
                // ORDER BY, so the database decides which row comes last.
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbParent))
                {
                    while (dbReader.Read())
                    {
                        aclPermissionType = (PermissionType)Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        isEntryFound = true;

                    }
                }

                // The group fallback runs only when the resource has no entry of its own. A direct
                // entry always takes precedence, even one holding NoAccess when a group would
                // grant more.
                if (!isEntryFound)
                {
                    // Uses the highest permission found among the groups the resource belongs to.
                    sql = "SELECT ACL_TYPE, MAX(ACCESS_PERMISSION) FROM ACCESS_CONTROL_ENTRY " +
                          "WHERE ACL_TYPE = @AclType AND RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID " +
                          "FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId) GROUP BY ACL_TYPE";

                    // Grouping by ACL_TYPE while filtering on a single type gives at most one row.
                    // MAX compares the stored numbers, so groups holding 1 and 3 yield 3. With no
                    // group entries the query returns nothing and NoAccess stays.
                    DatabaseCommand dbParent1 = dbAccessor.GetSqlStringCommand(sql);

                    dbAccessor.AddInParameter(dbParent1, "@AclType", DbType.Int16, aclType);
                    dbAccessor.AddInParameter(dbParent1, "@ResourceId", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                    using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbParent1))
                    {
                        while (dbReader.Read())
                        {
                            aclPermissionType = (PermissionType)Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        }
                    }

                }



            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

            return aclPermissionType;


        }

        /// <summary>
        /// Same direct-then-groups lookup as GetACLPermission. The direct query's reader is still
        /// open when the group fallback below runs.
        /// </summary>
        public PermissionType GetHasAccessResourceACL(ResourceIdentity resourceIdentity, AclType aclType)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            PermissionType aclPermissionType = PermissionType.NoAccess;

            bool isEntryFound = false;

            try
            {


                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                String sql = @"SELECT ACL_TYPE, ACCESS_PERMISSION FROM ACCESS_CONTROL_ENTRY
			                    WHERE ACL_TYPE = @AclType and RESOURCE_ID = @ResourceId";


                DatabaseCommand dbParent = dbAccessor.GetSqlStringCommand(sql);

                dbAccessor.AddInParameter(dbParent, "@AclType", DbType.Int16, aclType);
                dbAccessor.AddInParameter(dbParent, "@ResourceId", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbParent))
                {
                    while (dbReader.Read())
                    {
                        aclPermissionType = (PermissionType)Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        isEntryFound = true;

                    }

                    if (!isEntryFound)
                    {
                        // If the role(s) you belong to are marked as HasAccess = false for this asset instance, you cannot grant access through other security roles.
                        // Uses the least restrictive permission in security roles to check for hasaccess records on the shared assets.
                        sql = "SELECT ACL_TYPE, MIN(ACCESS_PERMISSION) FROM ACCESS_CONTROL_ENTRY " +
                              "WHERE ACL_TYPE = @AclType AND RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID " +
                              "FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId) GROUP BY ACL_TYPE";

                        // The fallback takes MIN over the member's groups, so groups holding 1 and
                        // 3 yield 1. A group with no entry of this type does not count toward the
                        // minimum.
                        DatabaseCommand dbParent1 = dbAccessor.GetSqlStringCommand(sql);

                        dbAccessor.AddInParameter(dbParent1, "@AclType", DbType.Int16, aclType);
                        dbAccessor.AddInParameter(dbParent1, "@ResourceId", DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                        using (DatabaseReader dbReader1 = dbAccessor.ExecuteReader(dbParent1))
                        {
                            while (dbReader1.Read())
                            {
                                aclPermissionType = (PermissionType)Convert.ToInt16(dbReader1.GetColumnValue(1), CultureInfo.InvariantCulture);

                            }
                        }

                    }
                }


            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

            return aclPermissionType;


        }

        /// <summary>
        /// Gets the resource artifact permission.
        /// </summary>
        /// <param name="resourceIdentity">The permission resource instance.</param>
        /// <param name="accessType">Type of the application access.</param>
        /// <param name="artifactId">The artifact id.</param>
        /// <param name="version">The version.</param>
        /// <returns>Permission Type</returns>
        public PermissionType GetResourceArtifactPermission(ResourceIdentity resourceIdentity, AccessType accessType, string artifactId, double version)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            // NoAccess is returned when neither the resource nor its groups has a matching token
            // for this artifact.
            PermissionType permissionType = PermissionType.NoAccess;

            bool isEntryFound = false;

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                // The artifact id is compared against OWNER_ID, so this reads the token that
                // AddResourceAccessTokens wrote for that owner, resource and access type.
                string SQL = @"SELECT PERMISSION_TYPE 
                               FROM ACCESS_TOKEN 
                               WHERE RESOURCE_ID = @ResourceId
                                 AND OWNER_ID = @OwnerId
                                 AND ACCESS_TYPE = @AccessType";
                // A version of 0 or less selects the newest version stored for the owner, across
                // all access types. If the owner has versions 1 and 2 but this access type exists
                // only at 1, version 2 is chosen and the direct lookup finds nothing.
                if (version <= 0)
                {
                    SQL += " AND VERSION = (SELECT MAX(VERSION) FROM ACCESS_TOKEN WHERE OWNER_ID = @OwnerId)";
                }
                else
                {
                    SQL += " AND VERSION = @Version";
                }

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                target.AddInParameter(dbCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(artifactId));
                // @Version is bound even when the SQL text uses the MAX subquery instead.
                target.AddInParameter(dbCommand, "@Version", DbType.Decimal, version);
                target.AddInParameter(dbCommand, "@AccessType", DbType.Int16, accessType);

                using (DatabaseReader dbReader = target.ExecuteReader(dbCommand))
                {
                    // If several rows match, the last one read sets the result.
                    while (dbReader.Read())
                    {
                        permissionType = (PermissionType)Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        isEntryFound = true;
                    }
                }

                // The fallback looks at the resource's groups and takes the numerically highest
                // permission. An aggregate without GROUP BY returns one row even when nothing
                // matches, holding NULL. The IsDBNull test below keeps NoAccess in that case.
                if (!isEntryFound)
                {
                    SQL = @"SELECT MAX(PERMISSION_TYPE) 
                               FROM ACCESS_TOKEN 
                               WHERE RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId)
                                 AND OWNER_ID = @OwnerId
                                 AND ACCESS_TYPE = @AccessType";
                    // The same version rule as in the direct lookup, so both queries compare
                    // against the same version.
                    if (version <= 0)
                    {
                        SQL += " AND VERSION = (SELECT MAX(VERSION) FROM ACCESS_TOKEN WHERE OWNER_ID = @OwnerId)";
                    }
                    else
                    {
                        SQL += " AND VERSION = @Version";
                    }

                    DatabaseCommand dbCommand2 = target.GetSqlStringCommand(SQL);

                    target.AddInParameter(dbCommand2, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                    target.AddInParameter(dbCommand2, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(artifactId));
                    target.AddInParameter(dbCommand2, "@Version", DbType.Decimal, version);
                    target.AddInParameter(dbCommand2, "@AccessType", DbType.Int16, accessType);

                    using (DatabaseReader dbReader = target.ExecuteReader(dbCommand2))
                    {
                        while (dbReader.Read())
                        {
                            if (!dbReader.IsDBNull(0))
                            {
                                permissionType = (PermissionType)Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

            return permissionType;
        }

        /// <summary>
        /// Gets the ACL by resource.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity instance.</param>
        /// <param name="aclTypeCollection">The acl types.</param>
        /// <returns>List of ResourceAcl</returns>

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACLs", Justification = "For Now no change in method name")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "acl", Justification = "For Now no change in method name")]
        public ResourceAclCollection GetCaptureResourceACLs(ResourceIdentity resourceIdentity, AclTypeCollection aclTypeCollection)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("aclTypeCollection", aclTypeCollection);

            ResourceAclCollection resourceAclCollection = new ResourceAclCollection();
            // isBeamer is set once any direct entry is read. When it stays false, the group
            // fallback below runs.
            bool isBeamer = false;

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                // The ACL types become a comma-separated list of numbers placed directly inside IN
                // (...). Types 1 and 4 produce "1,4". Only numbers from the short casts in
                // RetrieveACLs reach the SQL text.
                string aclTypeList = this.RetrieveACLs(aclTypeCollection);

                string SQL = @"SELECT ACL_TYPE, ACCESS_PERMISSION FROM ACCESS_CONTROL_ENTRY
			                    WHERE ACL_TYPE IN (" + aclTypeList +
                            ") AND RESOURCE_ID = @ResourceId";

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                // Each direct row becomes a ResourceAcl that references the caller's
                // resourceIdentity object, with the type and permission read from the row.
                using (DatabaseReader dbReader = target.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        ResourceAcl resourceAcl = new ResourceAcl();
                        resourceAcl.ResourceIdentity = resourceIdentity;
                        resourceAcl.AclType = (AclType)Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        resourceAcl.PermissionType = (PermissionType)Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        resourceAclCollection.Add(resourceAcl);
                        isBeamer = true;
                    }
                }

                // The fallback is all-or-nothing. If any requested type has a direct entry, no
                // type falls back to groups. For types 1 and 4 with a direct entry only for type
                // 1, only type 1 is returned.
                if (!isBeamer)
                {
                    // One row per requested type that has group entries, holding the lowest
                    // numeric permission among the resource's groups. Types with no group entries
                    // are left out of the result.
                    SQL = @"SELECT ACL_TYPE, MIN(ACCESS_PERMISSION) FROM ACCESS_CONTROL_ENTRY 
                                WHERE ACL_TYPE IN (" + aclTypeList +
                    ") AND RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId) GROUP BY ACL_TYPE";

                    DatabaseCommand dbCommand1 = target.GetSqlStringCommand(SQL);

                    target.AddInParameter(dbCommand1, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                    using (DatabaseReader dbReader = target.ExecuteReader(dbCommand1))
                    {
                        while (dbReader.Read())
                        {
                            ResourceAcl resourceAcl = new ResourceAcl();
                            resourceAcl.ResourceIdentity = resourceIdentity;
                            resourceAcl.AclType = (AclType)Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            resourceAcl.PermissionType = (PermissionType)Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                            resourceAclCollection.Add(resourceAcl);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

            return resourceAclCollection;
        }

        /// <summary>
        /// Gets the ACL by acl type.
        /// </summary>
        /// <param name="aclType">The acl type.</param>
        /// <returns></returns>

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "iOS is a technology platform")]
        public ACLSecurityTokenCollection GetACLByType(AclType aclType)
        {
            // Tokens are rebuilt from ACCESS_CONTROL_ENTRY joined with AW_RESOURCE. An entry whose
            // resource has no AW_RESOURCE row is left out by the inner join.
            ACLSecurityTokenCollection securityTagCollection = new ACLSecurityTokenCollection();

            string SQL = @"SELECT ACCESS_CONTROL_ENTRY.RESOURCE_ID, 
                        ACCESS_CONTROL_ENTRY.ACCESS_PERMISSION,
						AW_RESOURCE.RESOURCE_NAME, 
                        AW_RESOURCE.RESOURCE_TYPE
						FROM ACCESS_CONTROL_ENTRY , AW_RESOURCE
                        WHERE ACL_TYPE = @ACLType AND
						AW_RESOURCE.RESOURCE_ID = ACCESS_CONTROL_ENTRY.RESOURCE_ID";

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                // The ACL type is bound as a short with the same cast AddACLData used, so the same
                // number is matched.
                target.AddInParameter(dbCommand, "@ACLType", DbType.Int16, (short)aclType);

                using (DatabaseReader dataReader = target.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        ACLSecurityToken securityTag = new ACLSecurityToken();
                        securityTag.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        securityTag.AccessType = (PermissionType)Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // A NULL resource name becomes an empty string. Otherwise trailing spaces
                        // are trimmed from the name.
                        securityTag.ResourceIdentity.Name = dataReader.IsDBNull(2) ? string.Empty : Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).TrimEnd();
                        securityTag.ResourceIdentity.ResourceType = (ResourceType)Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // OwnerId is set to the numeric ACL type rather than an id read from the
                        // table.
                        securityTag.OwnerId = (short)aclType;
                        securityTagCollection.Add(securityTag);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

            return securityTagCollection;
        }


        /// <summary>
        /// Gets the security role.
        /// </summary>
        /// <param name="securityRoleIdentity">The security role identity.</param>
        /// <returns>Security Role</returns>
        public SecurityRole GetSecurityRole(SecurityRoleIdentity securityRoleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("securityRoleIdentity", securityRoleIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("RoleId", securityRoleIdentity.Id);
            SecurityRole securityRole = null;

            string SQL = @"SELECT ID, NAME, DESCRIPTION, CATEGORY_ID, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE 
                        FROM SECURITY_ROLE WHERE ID = @RoleId";

            // When the identity carries a category id, the role must also belong to that category.
            // Otherwise only the id is matched.
            bool checkCategoryId = !string.IsNullOrEmpty(securityRoleIdentity.Category.Id);

            if (checkCategoryId)
            {
                SQL += " AND CATEGORY_ID = @CategoryId";
            }

            // The id identifies at most one row. The ORDER BY has no effect on which row is read,
            // and only the first row is used.
            SQL += " ORDER BY NAME";

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                // Get the SecurityRole information
                DatabaseCommand dpCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dpCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityRoleIdentity.Id));

                if (checkCategoryId)
                {
                    target.AddInParameter(dpCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityRoleIdentity.Category.Id));
                }

                using (DatabaseReader dbReader = target.ExecuteReader(dpCommand))
                {
                    // No matching row raises RecourceNoLongerExist as a system exception.
                    // DeleteSecurityRole relies on this to stop before deleting anything.
                    if (dbReader.Read())
                    {
                        securityRole = new SecurityRole();
                        securityRole.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        securityRole.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        securityRole.Description = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        securityRole.Identity.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                        securityRole.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        securityRole.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
                    }
                    else
                    {
                        throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.RecourceNoLongerExist, null);
                    }
                }

                // Get the SecurityRole Resources information
                SQL = "SELECT RESOURCE_ID FROM SECURITY_ROLE_RES WHERE ROLE_ID = @RoleId";

                DatabaseCommand dbResourcesCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbResourcesCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityRoleIdentity.Id));

                // Resource links are read as ids only. Names and types of the member resources
                // stay unset.
                using (DatabaseReader dbResourcesDataReader = target.ExecuteReader(dbResourcesCommand))
                {
                    while (dbResourcesDataReader.Read())
                    {
                        ResourceIdentity resource = new ResourceIdentity();
                        resource.Id = BinaryConverter.ConvertByteToString((byte[])dbResourcesDataReader.GetColumnValue(0));
                        securityRole.Resources.Add(resource);
                    }
                }

                // Get the SecurityTokens information of resource tokens.

                SQL = "SELECT ID, NAME, DESCRIPTION FROM SECURITY_TOKEN AS TOKENS ORDER BY NAME";

                // Every token in SECURITY_TOKEN is added, sorted by name, with Selected left
                // unset. The next query flags the ones linked to this role. Tokens is therefore
                // the full list with a selection mark, which AddSecurityRole and
                // UpdateSecurityRole read through Selected.
                DatabaseCommand dbSecurityRoleTokenCommand = target.GetSqlStringCommand(SQL);

                using (DatabaseReader resSecurityRoleTokenReader = target.ExecuteReader(dbSecurityRoleTokenCommand))
                {
                    while (resSecurityRoleTokenReader.Read())
                    {
                        SecurityToken securityToken = new SecurityToken();
                        securityToken.Identity.Id = BinaryConverter.ConvertByteToString((byte[])resSecurityRoleTokenReader.GetColumnValue(0));
                        securityToken.Name = Convert.ToString(resSecurityRoleTokenReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        // Description stays at its default when the column is NULL. Name is
                        // converted without a NULL test.
                        if (!resSecurityRoleTokenReader.IsDBNull(2))
                        {
                            securityToken.Description = Convert.ToString(resSecurityRoleTokenReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }

                        securityRole.Tokens.Add(securityToken);
                    }
                }

                // Check to see if the token is selected.

                SQL = "SELECT TOKEN_ID FROM SECURITY_ROLE_TOKEN WHERE ROLE_ID = @RoleId";

                DatabaseCommand dbSelectedCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbSelectedCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityRoleIdentity.Id));

                using (DatabaseReader dbSelectedReader = target.ExecuteReader(dbSelectedCommand))
                {
                    while (dbSelectedReader.Read())
                    {
                        // Both queries produce their id strings through ConvertByteToString, so
                        // the == comparison matches like for like. Each linked id is checked
                        // against the whole token list.
                        string tockenId = BinaryConverter.ConvertByteToString((byte[])dbSelectedReader.GetColumnValue(0));

                        foreach (SecurityToken securityToken in securityRole.Tokens)
                        {
                            if (securityToken.Identity.Id == tockenId)
                            {
                                securityToken.Selected = true;
                            }
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

            return securityRole;
        }

        /// <summary>
        /// Gets the security roles.
        /// </summary>
        /// <returns>Security Roles</returns>

        public SecurityRoleCollection GetSecurityRoles(SecurityRoleFilter securityRoleFilter)
        {
            // A category id is required, and the result holds the roles of that category sorted by
            // name. Resources and Tokens are not loaded here.
            ArgumentValidator.ValidateForNotNull("securityRoleFilter", securityRoleFilter);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CategoryId", securityRoleFilter.Category.Id);

            SecurityRoleCollection securityRoleCollection = new SecurityRoleCollection();

            string SQL = @"SELECT E.ID, E.NAME, E.DESCRIPTION, E.CATEGORY_ID, E.LAST_MODIFIED_DATE, 
                        E.LAST_MODIFIED_RESOURCE 
                        FROM SECURITY_ROLE AS E 
                        WHERE E.CATEGORY_ID = @CategoryId 
                        ORDER BY E.NAME";

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityRoleFilter.Category.Id));

                using (DatabaseReader dbReader = target.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        SecurityRole securityRole = new SecurityRole();
                        securityRole.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        securityRole.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        securityRole.Description = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        securityRole.Identity.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                        securityRole.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        securityRole.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
                        securityRoleCollection.Add(securityRole);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }
            return securityRoleCollection;
        }

        /// <summary>
        /// Gets the security roles to export.
        /// </summary>
        /// <returns>Security Roles</returns>
        public SecurityRoleCollection GetSecurityRolesToExport(StringCollection securityTokenIds, bool includeRoleMembers)
        {
            // The collection must not be null. An empty collection returns an empty result without
            // touching the database.
            ArgumentValidator.ValidateForNotNull("securityTokenIds", securityTokenIds);

            SecurityRoleCollection securityRoleCollection = new SecurityRoleCollection();
            StringCollection securityRoleIdCollection = new StringCollection();

            string SQL = @"SELECT DISTINCT SR.ID, SR.CATEGORY_ID FROM SECURITY_ROLE_TOKEN SRT INNER JOIN SECURITY_ROLE SR ON SRT.ROLE_ID = SR.ID AND SRT.TOKEN_ID  IN ";

            string securityTokenIdList = "(";

            // Builds a literal list such as (x,y,z) from each id as formatted by
            // StringHelper.FormatGuid. The same text is passed to
            // InternalGetSecurityRolesToExport, so the roles and their tokens are filtered by the
            // same list.
            if (securityTokenIds != null && securityTokenIds.Count > 0)
            {
                int index = 1;
                foreach (string securityTokenId in securityTokenIds)
                {
                    securityTokenIdList += DalsaTix.Common.Utilities.StringHelper.FormatGuid(securityTokenId);

                    // A comma is added while the counter is below the count. For three ids: after
                    // the first, 1 < 3 adds a comma and the counter becomes 2. After the second, 2
                    // < 3 adds a comma and it becomes 3. After the third, 3 < 3 is false, so there
                    // is no trailing comma.
                    if (index < securityTokenIds.Count)
                    {
                        securityTokenIdList += ",";
                        index++;
                    }
                }

                securityTokenIdList += ")";
                SQL += securityTokenIdList;
            }
            else
            {
                return securityRoleCollection;
            }

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                using (DatabaseReader dbReader = target.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        // A role linked to several of the given tokens appears once in this list.
                        string securityRoleId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        securityRoleIdCollection.Add(securityRoleId);
                    }
                }

                // The second phase loads each role found above by id, with its tokens limited to
                // the exported ones and, when includeRoleMembers is set, its member resources.
                securityRoleCollection = InternalGetSecurityRolesToExport(securityRoleIdCollection, securityTokenIdList, includeRoleMembers);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

            return securityRoleCollection;
        }

        /// <summary>
        /// Gets the security tokens for a resource.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <returns></returns>
        public SolutionSecurityTokenIdentityCollection GetSecurityTokensForResource(string resourceId, ResourceIdentityCollection groupsList)
        {
            // groupsList may be empty but not null. resourceId must be a non-empty string.
            ArgumentValidator.ValidateForNotNull("groupsList", groupsList);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);

            SolutionSecurityTokenIdentityCollection securityTokenIds = new SolutionSecurityTokenIdentityCollection();

            // The {0} placeholder is replaced with a list of parameter names, not values. Each
            // group id is still bound as a binary parameter.
            string SQL = @"SELECT DISTINCT TOKEN_ID 
                            FROM SECURITY_ROLE_TOKEN RT
                            WHERE RT.ROLE_ID IN (SELECT ROLE_ID FROM SECURITY_ROLE_RES 
									                                WHERE (RESOURCE_ID = @ResourceId 
										                                        OR 	RESOURCE_ID IN 
											                                    ( {0})) ) ";

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);
                StringBuilder groupList = new StringBuilder();
                int groupIndex = 0;

                // Groups A and B give "@GroupId0,@GroupId1," and the trailing comma is removed
                // below. The names must match the ones bound in the second loop.
                foreach (ResourceIdentity identity in groupsList)
                {
                    groupList.Append("@GroupId" + groupIndex.ToString(CultureInfo.InvariantCulture) + ",");
                    groupIndex++;
                }

                if (groupList.Length > 0)
                {
                    // remove the trailing ','
                    groupList = groupList.Remove(groupList.Length - 1, 1);
                }
                else
                {
                    // With no groups, IN (NULL) matches no row, so only roles linked directly to
                    // the resource are counted.
                    groupList.Append("NULL");
                }

                SQL = string.Format(CultureInfo.InvariantCulture, SQL, groupList.ToString());
                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                // The counter is reset so the bound names pair up with the text built above. Both
                // loops walk groupsList in the same order.
                groupIndex = 0;
                foreach (ResourceIdentity identity in groupsList)
                {
                    target.AddInParameter(dbCommand, "@GroupId" + groupIndex.ToString(CultureInfo.InvariantCulture), DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
                    groupIndex++;
                }

                using (DatabaseReader dbReader = target.ExecuteReader(dbCommand))
                {
                    // DISTINCT in the query returns a token once even when several of the
                    // resource's roles link it.
                    while (dbReader.Read())
                    {
                        SolutionSecurityTokenIdentity identity = new SolutionSecurityTokenIdentity();
                        identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        securityTokenIds.Add(identity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

            return securityTokenIds;
        }

        /// <summary>
        /// Gets the security token.
        /// </summary>
        /// <param name="securityTokenIdentity">The security token instance.</param>
        /// <returns>Security Token</returns>
        public SecurityToken GetSecurityToken(SecurityTokenIdentity securityTokenIdentity)
        {
            ArgumentValidator.ValidateForNotNull("securityTokenIdentity", securityTokenIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("TokenId", securityTokenIdentity.Id);
            SecurityToken securityToken = null;

            string SQL = @"SELECT ID, NAME, DESCRIPTION, CATEGORY_ID, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE 
                        FROM  SECURITY_TOKEN 
                        WHERE ID = @TokenId";

            // When the identity carries a category id, the token must also be in that category.
            // Otherwise only the id is matched.
            bool checkCategoryId = !string.IsNullOrEmpty(securityTokenIdentity.Category.Id);

            if (checkCategoryId)
            {
                SQL += " AND CATEGORY_ID = @CategoryId";
            }

            SQL += " ORDER BY ID ASC";

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@TokenId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityTokenIdentity.Id));

                if (checkCategoryId)
                {
                    target.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityTokenIdentity.Category.Id));
                }

                using (DatabaseReader dbReader = target.ExecuteReader(dbCommand))
                {
                    // Only the first row is read. No row raises SecurityTokenNoLongerExist as a
                    // system exception, so a missing token causes an exception rather than a null
                    // return.
                    if (dbReader.Read())
                    {
                        securityToken = new SecurityToken();
                        securityToken.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        securityToken.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        securityToken.Description = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        securityToken.Identity.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                        securityToken.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        securityToken.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
                    }
                    else
                    {
                        throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.SecurityTokenNoLongerExist, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

            return securityToken;
        }

        /// <summary>
        /// Gets the security tokens.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="securityTokenFilter">The security token filter.</param>
        /// <returns>Security Token Collection</returns>
        public SecurityTokenCollection GetSecurityTokens(string resourceId, SecurityTokenFilter securityTokenFilter)
        {
            SecurityTokenCollection securityTokenCollection = new SecurityTokenCollection();

            try
            {
                // Returns the tokens whose category the resource can reach through
                // CATEGORY_ACCESS, either directly or through a group it belongs to. DISTINCT
                // returns each token once even when several access rows grant its category.
                string SQL = @"SELECT DISTINCT ID, NAME, DESCRIPTION, ST.CATEGORY_ID, ST.LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE
						        FROM SECURITY_TOKEN ST, CATEGORY_ACCESS CA, AW_RESOURCE RES 
                                WHERE ST.CATEGORY_ID = CA.CATEGORY_ID 
                                    AND (CA.RESOURCE_ID = @ResourceId OR CA.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WITH (NOLOCK) WHERE MEMBER_RESOURCE_ID = @ResourceId)) ";

                // The category filter is added only for a filter with a non-null category id that
                // differs, ignoring case, from the fixed value compared here. With that value,
                // tokens of every reachable category are returned. The same condition is repeated
                // below to bind the parameter, so the two tests must stay identical.
                if (securityTokenFilter != null &&
                    securityTokenFilter.Category.Id != null &&
                    string.Compare(securityTokenFilter.Category.Id, "DF6F07856D1D47BBB68F35901162EAD1", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    SQL += " AND ST.CATEGORY_ID = @CategoryId ";
                }

                // A null filter or empty search text adds no name condition.
                if (securityTokenFilter != null && !string.IsNullOrEmpty(securityTokenFilter.SearchText))
                {
                    SQL += " AND NAME LIKE @SearchText ";
                }

                SQL += " ORDER BY NAME ASC ";

                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                if (securityTokenFilter != null &&
                    securityTokenFilter.Category.Id != null &&
                    string.Compare(securityTokenFilter.Category.Id, "DF6F07856D1D47BBB68F35901162EAD1", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    target.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityTokenFilter.Category.Id));
                }

                if (securityTokenFilter != null && !string.IsNullOrEmpty(securityTokenFilter.SearchText))
                {
                    // The text is wrapped in % for a contains match, so "adm" becomes "%adm%". Any
                    // % or _ typed into the search text also acts as a LIKE wildcard.
                    target.AddInParameter(dbCommand, "@SearchText", DbType.String, "%" + securityTokenFilter.SearchText + "%");
                }

                using (DatabaseReader dbReader = target.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        SecurityToken securityToken = new SecurityToken();
                        securityToken.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        securityToken.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        securityToken.Description = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        securityToken.Identity.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                        securityToken.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        securityToken.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
                        securityTokenCollection.Add(securityToken);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }
            return securityTokenCollection;
        }

        /// <summary>
        /// Gets the security tokens to export.
        /// </summary>
        /// <param name="securityTokenIds">The security token ids.</param>
        /// <returns>Security Token Collection</returns>
        public SecurityTokenCollection GetSecurityTokensToExport(StringCollection securityTokenIds)
        {
            // Returns an empty collection when the id list is null or empty, without running a
            // query.
            SecurityTokenCollection securityTokenCollection = new SecurityTokenCollection();

            string SQL = @"SELECT ID, NAME, DESCRIPTION, CATEGORY_ID, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE
                            FROM SECURITY_TOKEN WHERE ID IN (";


            // Starts empty because the opening parenthesis is already part of the SQL. The comma
            // rule is the same as in GetSecurityRolesToExport.
            string securityTokenIdList = String.Empty;

            if (securityTokenIds != null && securityTokenIds.Count > 0)
            {
                int index = 1;
                foreach (string securityTokenId in securityTokenIds)
                {
                    securityTokenIdList += DalsaTix.Common.Utilities.StringHelper.FormatGuid(securityTokenId);

                    if (index < securityTokenIds.Count)
                    {
                        securityTokenIdList += ",";
                        index++;
                    }
                }

                securityTokenIdList += ")";
                SQL += securityTokenIdList;
            }
            else
            {
                return securityTokenCollection;
            }

            SQL += " ORDER BY NAME ASC";

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                using (DatabaseReader dbReader = target.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        SecurityToken securityToken = new SecurityToken();
                        securityToken.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        securityToken.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        securityToken.Description = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        securityToken.Identity.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                        securityToken.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        securityToken.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));

                        securityTokenCollection.Add(securityToken);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

            return securityTokenCollection;

        }

        /// <summary>
        /// Determines whether [is security token in use] [the specified security token instance].
        /// </summary>
        /// <param name="securityTokenIdentity">The security token instance.</param>
        /// <returns></returns>
        public bool IsSecurityTokenInUse(SecurityTokenIdentity securityTokenIdentity)
        {
            ArgumentValidator.ValidateForNotNull("securityTokenIdentity", securityTokenIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("TokenId", securityTokenIdentity.Id);

            bool isSecurityTokenInUse = false;

            // The token counts as in use when at least one role links it. Only the first row is
            // read to decide.
            string SQL = @"SELECT TOKEN_ID FROM SECURITY_ROLE_TOKEN 
                            WHERE TOKEN_ID = @TokenId";

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@TokenId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityTokenIdentity.Id));

                using (DatabaseReader dbReader = target.ExecuteReader(dbCommand))
                {
                    if (dbReader.Read())
                    {
                        isSecurityTokenInUse = true;
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

            return isSecurityTokenInUse;
        }


        /// <summary>
        /// Gets the authentication provider.
        /// </summary>
        /// <param name="authenticationProviderIdentity">The authentication provider instance.</param>
        /// <returns>Authentication Provider</returns>
        public AuthenticationProvider GetAuthenticationProvider(AuthenticationProviderIdentity authenticationProviderIdentity)
        {
            ArgumentValidator.ValidateForNotNull("authenticationProviderIdentity", authenticationProviderIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("AuthenticationProviderId", authenticationProviderIdentity.Id);

            AuthenticationProvider authenticationProvider = null;

            // Returns null when no row matches the id. GetSecurityToken throws instead in that
            // case, and UpdateAuthenticationProvider relies on the null to pick its error code.
            string SQL = @"SELECT PROVIDER_ID, PROVIDER_NAME, ACTIVE, ENDPOINT_TYPE, ENDPOINT_URL, ISSUER, CERTIFICATION, LAST_MODIFIED_RESOURCE, LAST_MODIFIED_DATE, SIGNOUT_URL, SETTINGS_XML 
                        FROM  AUTH_PROVIDER 
                        WHERE PROVIDER_ID = @ProviderId";
            SQL += " ORDER BY PROVIDER_ID ASC";

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@ProviderId", DbType.Binary, BinaryConverter.ConvertStringToByte(authenticationProviderIdentity.Id));

                using (DatabaseReader dbReader = target.ExecuteReader(dbCommand))
                {
                    if (dbReader.Read())
                    {
                        authenticationProvider = new AuthenticationProvider();
                        authenticationProvider.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        authenticationProvider.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        // Any non-zero stored value reads as active.
                        short isActive = Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        authenticationProvider.IsActive = Convert.ToBoolean(isActive);

                        authenticationProvider.EndpointType = (AuthProviderEndpointType)Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        authenticationProvider.EndpointUrl = Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        authenticationProvider.Issuer = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        authenticationProvider.Certificate = Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        authenticationProvider.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(7));
                        authenticationProvider.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        authenticationProvider.SignOutUrl = Convert.ToString(dbReader.GetColumnValue(9), CultureInfo.InvariantCulture);

                        string authenticationSettingsXml = null;

                        if (!dbReader.IsDBNull(10))
                        {
                            authenticationSettingsXml = Convert.ToString(dbReader.GetColumnValue(10), CultureInfo.InvariantCulture).Trim();

                            if (!string.IsNullOrEmpty(authenticationSettingsXml))
                            {
                                // The stored XML is turned back into the settings object. A NULL
                                // or blank column leaves Settings at its default.
                                authenticationProvider.Settings = (AuthenticationProviderSettings)XmlConverter.ConvertFromXml(authenticationSettingsXml, typeof(AuthenticationProviderSettings));

                                // Do not return the certificate bytes and password
                                authenticationProvider.Settings.SamlRequestSignatureSettings.Certificate = null;
                                authenticationProvider.Settings.SamlRequestSignatureSettings.CertificatePassword = "***************";

                                // Each assertion decryption entry has its certificate cleared and
                                // its password replaced by the same mask. GetSamlSignatureSettings
                                // and GetSamlResponseDecryptionSettings read through
                                // GetAuthProviderSettings and do not mask.
                                if (authenticationProvider.Settings.ResponseDecryption != null && authenticationProvider.Settings.ResponseDecryption.AssertionDecryptionSettings != null)
                                {
                                    foreach (ResponseDecryptionSettings decryptionSettings in authenticationProvider.Settings.ResponseDecryption.AssertionDecryptionSettings)
                                    {
                                        decryptionSettings.Certificate = null;
                                        decryptionSettings.CertificatePassword = "***************";
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

            return authenticationProvider;
        }

        /// <summary>
        /// Gets the auth provider settings
        /// </summary>
        /// <param name="providerIdentity">The authentication provider identity.</param>
        private AuthenticationProviderSettings GetAuthProviderSettings(AuthenticationProviderIdentity providerIdentity)
        {
            ArgumentValidator.ValidateForNotNull("providerIdentity", providerIdentity);

            // A new default settings object is returned instead of null when the row is missing,
            // the column is NULL or the XML is blank.
            AuthenticationProviderSettings authenticationProviderSettings = new AuthenticationProviderSettings();

            string SQL = @"SELECT SETTINGS_XML FROM AUTH_PROVIDER WHERE PROVIDER_ID = @ProviderId";

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@ProviderId", DbType.Binary, BinaryConverter.ConvertStringToByte(providerIdentity.Id));

                using (DatabaseReader dbReader = target.ExecuteReader(dbCommand))
                {
                    // The NULL test comes after Read succeeds, so a missing row and a NULL column
                    // both keep the default object.
                    if (dbReader.Read() == true && !dbReader.IsDBNull(0))
                    {
                        string authenticationSettingsXml = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();

                        if (!string.IsNullOrEmpty(authenticationSettingsXml))
                        {
                            authenticationProviderSettings = XmlConverter.ConvertFromXml<AuthenticationProviderSettings>(authenticationSettingsXml);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

            return authenticationProviderSettings;
        }

        /// <summary>
        /// Get the saml request signature settings
        /// </summary>
        /// <param name="providerIdentity">The authentication provider identity.</param>
        public SignatureSettings GetSamlSignatureSettings(AuthenticationProviderIdentity providerIdentity)
        {
            ArgumentValidator.ValidateForNotNull("providerIdentity", providerIdentity);

            // Returns the signature settings as stored, with the certificate and password
            // unmasked, unlike GetAuthenticationProvider.
            return this.GetAuthProviderSettings(providerIdentity).SamlRequestSignatureSettings;
        }

        /// <summary>
        /// Get the saml response decryption settings
        /// </summary>
        /// <param name="providerIdentity">The authentication provider identity.</param>
        public ResponseDecryption GetSamlResponseDecryptionSettings(AuthenticationProviderIdentity providerIdentity)
        {
            ArgumentValidator.ValidateForNotNull("providerIdentity", providerIdentity);

            // Returns the decryption settings as stored, unmasked.
            return this.GetAuthProviderSettings(providerIdentity).ResponseDecryption;
        }

        /// <summary>
        /// Gets the authentication providers summary.
        /// </summary>
        /// <returns>Authentication Provider Identity Collection</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "By Design")]
        public AuthenticationProviderIdentityCollection GetAuthenticationProvidersSummary()
        {
            AuthenticationProviderIdentityCollection authenticationProviderIdentityCollection = new AuthenticationProviderIdentityCollection();

            // Only the id and name are read, so no settings XML is parsed for the summary.
            string SQL = @"SELECT PROVIDER_ID, PROVIDER_NAME FROM  AUTH_PROVIDER";
            SQL += " ORDER BY PROVIDER_ID ASC";

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                using (DatabaseReader dbReader = target.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        AuthenticationProviderIdentity authenticationProviderIdentity = new AuthenticationProviderIdentity();
                        authenticationProviderIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        authenticationProviderIdentity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        authenticationProviderIdentityCollection.Add(authenticationProviderIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

            return authenticationProviderIdentityCollection;
        }

        /// <summary>
        /// Gets the authentication providers.
        /// </summary>
        /// <param name="providerFilter">The provider filter.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "By Design")]
        public AuthenticationProviderCollection GetAuthenticationProviders(AuthenticationProviderFilter providerFilter)
        {
            AuthenticationProviderCollection authenticationProviderCollection = new AuthenticationProviderCollection();

            string SQL = @"SELECT PROVIDER_ID, PROVIDER_NAME, ACTIVE, ENDPOINT_TYPE, ENDPOINT_URL, ISSUER, CERTIFICATION, LAST_MODIFIED_RESOURCE, LAST_MODIFIED_DATE, SIGNOUT_URL, SETTINGS_XML 
                        FROM  AUTH_PROVIDER";

            // Any non-null filter adds the ACTIVE condition. IsActive true compares with 1,
            // otherwise with 0. A null filter returns every provider.
            if (providerFilter != null)
            {
                SQL += " WHERE ACTIVE = @Active";
            }

            SQL += " ORDER BY PROVIDER_ID ASC";

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                if (providerFilter != null)
                {
                    short isActive = providerFilter.IsActive == true ? (short)1 : (short)0;
                    target.AddInParameter(dbCommand, "@Active", DbType.Int16, isActive);
                }

                using (DatabaseReader dbReader = target.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        AuthenticationProvider authenticationProvider = new AuthenticationProvider();
                        authenticationProvider.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        authenticationProvider.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        short isActive = Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        authenticationProvider.IsActive = Convert.ToBoolean(isActive);

                        authenticationProvider.EndpointType = (AuthProviderEndpointType)Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        authenticationProvider.EndpointUrl = Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        authenticationProvider.Issuer = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        authenticationProvider.Certificate = Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        authenticationProvider.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(7));
                        authenticationProvider.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        authenticationProvider.SignOutUrl = Convert.ToString(dbReader.GetColumnValue(9), CultureInfo.InvariantCulture);

                        string authenticationSettingsXml = null;

                        // The same NULL-and-blank handling and masking as
                        // GetAuthenticationProvider, applied to each provider in the list.
                        if (!dbReader.IsDBNull(10))
                        {
                            authenticationSettingsXml = Convert.ToString(dbReader.GetColumnValue(10), CultureInfo.InvariantCulture).Trim();

                            if (!string.IsNullOrEmpty(authenticationSettingsXml))
                            {
                                authenticationProvider.Settings = (AuthenticationProviderSettings)XmlConverter.ConvertFromXml(authenticationSettingsXml, typeof(AuthenticationProviderSettings));

                                // do not return the certificate bytes and password
                                authenticationProvider.Settings.SamlRequestSignatureSettings.Certificate = null;
                                authenticationProvider.Settings.SamlRequestSignatureSettings.CertificatePassword = "***************";

                                if (authenticationProvider.Settings.ResponseDecryption != null && authenticationProvider.Settings.ResponseDecryption.AssertionDecryptionSettings != null)
                                {
                                    foreach (ResponseDecryptionSettings decryptionSettings in authenticationProvider.Settings.ResponseDecryption.AssertionDecryptionSettings)
                                    {
                                        decryptionSettings.Certificate = null;
                                        decryptionSettings.CertificatePassword = "***************";
                                    }
                                }
                            }
                        }

                        authenticationProviderCollection.Add(authenticationProvider);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }
            return authenticationProviderCollection;
        }

        /// <summary>
        /// Reads the id, name and raw settings of every provider without masking.
        /// EncryptAuthenticationProviders needs the stored encrypted passwords from here. Other
        /// provider fields stay at their defaults.
        /// </summary>
        public AuthenticationProviderCollection GetAuthenticationProvidersSettings()
        {
            AuthenticationProviderCollection authenticationProviderCollection = new AuthenticationProviderCollection();

            string SQL = @"SELECT PROVIDER_ID, PROVIDER_NAME, SETTINGS_XML 
                        FROM  AUTH_PROVIDER";

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                using (DatabaseReader dbReader = target.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        AuthenticationProvider authenticationProvider = new AuthenticationProvider();
                        authenticationProvider.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        authenticationProvider.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        string authenticationSettingsXml = null;

                        if (!dbReader.IsDBNull(2))
                        {
                            authenticationSettingsXml = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();

                            if (!string.IsNullOrEmpty(authenticationSettingsXml))
                            {
                                authenticationProvider.Settings = (AuthenticationProviderSettings)XmlConverter.ConvertFromXml(authenticationSettingsXml, typeof(AuthenticationProviderSettings));
                            }
                        }

                        authenticationProviderCollection.Add(authenticationProvider);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }
            return authenticationProviderCollection;
        }

        /// <summary>
        /// Gets the resource ACLs.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>List of ResourceAcl</returns>

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public ResourceAclCollection GetResourceACLs(ResourceIdentity resourceIdentity)
        {

            ResourceAclCollection resourceAclCollection = new ResourceAclCollection();

            // The identity and its id are validated after the result collection is created. No
            // query runs when they are missing.
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceIdentity.Id);

            // Returns the resource's own entries of every ACL type, with no group fallback and no
            // filtering by type.
            string SQL = @"SELECT 
                            ACCESS_PERMISSION, 
                            ACL_TYPE 
                            FROM ACCESS_CONTROL_ENTRY WHERE						
							RESOURCE_ID = @ResourceId";

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                using (DatabaseReader dbReader = target.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        ResourceAcl resourceAcl = new ResourceAcl();
                        resourceAcl.PermissionType = (PermissionType)Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        resourceAcl.AclType = (AclType)Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        resourceAcl.ResourceIdentity = resourceIdentity;
                        resourceAclCollection.Add(resourceAcl);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

            return resourceAclCollection;
        }

        /// <summary>
        /// Gets the resource access tokens.
        /// </summary>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="version">The version.</param>
        /// <returns>Resource Access Collection</returns>
        public ResourceAccessCollection GetResourceAccessTokens(string ownerId, double version)
        {
            ResourceAccessCollection resourceAccessCol = new ResourceAccessCollection();

            ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);

            string SQL = @"SELECT AT.ACCESS_TYPE, AT.RESOURCE_ID, AT.PERMISSION_TYPE, RES.RESOURCE_NAME, RES.RESOURCE_TYPE
                           FROM ACCESS_TOKEN AT
                           LEFT OUTER JOIN AW_RESOURCE RES
                           ON AT.RESOURCE_ID = RES.RESOURCE_ID
                           WHERE AT.OWNER_ID = @OwnerId";
            // A version of 0 or less picks the owner's highest stored version, so owner versions 1
            // and 2 give the rows of version 2. Otherwise the exact version is used.
            if (version <= 0)
            {
                SQL += " AND VERSION = (SELECT MAX(VERSION) FROM ACCESS_TOKEN WHERE OWNER_ID = @OwnerId)";
            }
            else
            {
                SQL += " AND VERSION = @Version";
            }

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));
                target.AddInParameter(dbCommand, "@Version", DbType.Decimal, version);

                using (DatabaseReader dbReader = target.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        ResourceAccess resourceAccessToken = new ResourceAccess();
                        resourceAccessToken.ResourceIdentity = new ResourceIdentity();
                        // The outer join keeps tokens whose resource has no AW_RESOURCE row. Those
                        // come back named "Unknown" with resource type 0.
                        resourceAccessToken.ResourceIdentity.Name = (!dbReader.IsDBNull(3)) ? dbReader.GetColumnValue(3).ToString() : "Unknown";
                        resourceAccessToken.ResourceIdentity.ResourceType = dbReader.IsDBNull(4) ? 0 : (ResourceType)Convert.ToInt16(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        resourceAccessToken.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(1));
                        resourceAccessToken.AccessType = (AccessType)Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        resourceAccessToken.PermissionType = (PermissionType)Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        resourceAccessCol.Add(resourceAccessToken);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

            return resourceAccessCol;
        }

        /// <summary>
        /// For each role id, this reads the role row, then its member resources when
        /// includeRoleMembers is set, then only its links to tokens in the formatted export list.
        /// Each such token is marked Selected. The list text is appended to the SQL in the form
        /// GetSecurityRolesToExport built it.
        /// </summary>
        private SecurityRoleCollection InternalGetSecurityRolesToExport(StringCollection securityRoleIdCollection, string formatedSecurityTokenIds, bool includeRoleMembers)
        {
            ArgumentValidator.ValidateForNotNull("securityRoleIdentity", securityRoleIdCollection);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formatedSecurityTokenIds", formatedSecurityTokenIds);

            SecurityRoleCollection securityRoles = new SecurityRoleCollection();

            try
            {
                // Each id is loaded separately. An id listed twice yields the role twice.
                foreach (string roleId in securityRoleIdCollection)
                {
                    // Get the SecurityRole information
                    string securityRoleSQL = @"SELECT ID, NAME, DESCRIPTION, CATEGORY_ID, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE 
                        FROM SECURITY_ROLE WHERE ID = @RoleId ORDER BY NAME";

                    // A new accessor is built for each role id. All three queries for that role
                    // run through it.
                    DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                    DatabaseCommand dbCommand = target.GetSqlStringCommand(securityRoleSQL);

                    target.AddInParameter(dbCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(roleId));

                    SecurityRole securityRole = null;

                    using (DatabaseReader dbReader = target.ExecuteReader(dbCommand))
                    {
                        if (dbReader.Read())
                        {
                            securityRole = new SecurityRole();
                            securityRole.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                            securityRole.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            securityRole.Description = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            securityRole.Identity.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                            securityRole.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                            securityRole.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));

                            securityRoles.Add(securityRole);
                        }
                    }

                    // Member resources are loaded only on request. Otherwise Resources stays as
                    // the new role created it.
                    if (includeRoleMembers)
                    {
                        // Get the SecurityRole Resources information
                        string securityRoleResourceSQL = "SELECT RESOURCE_ID FROM SECURITY_ROLE_RES WHERE ROLE_ID = @RoleId";

                        DatabaseCommand dbResourcesCommand = target.GetSqlStringCommand(securityRoleResourceSQL);

                        target.AddInParameter(dbResourcesCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(roleId));

                        using (DatabaseReader dbResourcesDataReader = target.ExecuteReader(dbResourcesCommand))
                        {
                            while (dbResourcesDataReader.Read())
                            {
                                ResourceIdentity resource = new ResourceIdentity();
                                resource.Id = BinaryConverter.ConvertByteToString((byte[])dbResourcesDataReader.GetColumnValue(0));
                                securityRole.Resources.Add(resource);
                            }
                        }
                    }

                    // Get the SecurityTokens information of resource tokens.
                    string SQL = "SELECT ID, NAME, DESCRIPTION FROM SECURITY_TOKEN ST INNER JOIN SECURITY_ROLE_TOKEN SRT ON ST.ID = SRT.TOKEN_ID AND SRT.ROLE_ID = @RoleId AND ST.ID IN " + formatedSecurityTokenIds;

                    // Only links to tokens in the export list are read. A role also linked to
                    // other tokens carries just the exported ones. Because they are marked
                    // Selected, passing the role to AddSecurityRole recreates exactly those links.
                    DatabaseCommand dbSecurityRoleTokenCommand = target.GetSqlStringCommand(SQL);
                    target.AddInParameter(dbSecurityRoleTokenCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(roleId));

                    using (DatabaseReader resSecurityRoleTokenReader = target.ExecuteReader(dbSecurityRoleTokenCommand))
                    {
                        while (resSecurityRoleTokenReader.Read())
                        {
                            SecurityToken securityToken = new SecurityToken();
                            securityToken.Selected = true;
                            securityToken.Identity.Id = BinaryConverter.ConvertByteToString((byte[])resSecurityRoleTokenReader.GetColumnValue(0));
                            securityToken.Name = Convert.ToString(resSecurityRoleTokenReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                            if (!resSecurityRoleTokenReader.IsDBNull(2))
                            {
                                securityToken.Description = Convert.ToString(resSecurityRoleTokenReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            }
                            securityRole.Tokens.Add(securityToken);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }

            return securityRoles;
        }

        #region Private Methods

        /// <summary>
        /// Retrieve ACLs and append ANd to build the query string
        /// </summary>
        /// <returns>RetrieveACLs</returns>

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACLs", Justification = "ACL is a technical term")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "acl", Justification = "ACL is a technical term")]
        private string RetrieveACLs(AclTypeCollection aclTypes)
        {
            // A null collection gives an empty string.
            string identifiers = string.Empty;

            if (null != aclTypes)
            {
                foreach (AclType accessType in aclTypes)
                {
                    // A comma goes before every value except the first, so types 2, 5 and 7 become
                    // "2,5,7".
                    if (!string.IsNullOrEmpty(identifiers))
                    {
                        identifiers += ",";
                    }

                    identifiers += Convert.ToString((short)accessType, CultureInfo.InvariantCulture);
                }
            }

            return identifiers;
        }

        /// <summary>
        /// Updates the security role.
        /// </summary>
        /// <param name="securityRole">The security role instance.</param>
        /// <param name="getRollbackLogData">Specify whether to get the rollbacklog data</param>
        /// <returns>Security Role</returns>
        public SecurityRole UpdateSecurityRole(SecurityRole securityRole, bool getRollbackLogData)
        {
            ArgumentValidator.ValidateForNotNull("securityRole", securityRole);
            // Without rollback data the method returns this empty role. Its Resources and Tokens
            // are replaced below by the empty results of the delete helpers.
            SecurityRole securityRoleUpdated = new SecurityRole();

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                // The row is matched by ID alone. The category is one of the columns being set,
                // not part of the condition.
                string SQL = @"UPDATE SECURITY_ROLE SET NAME = @Name, DESCRIPTION = @Description, CATEGORY_ID = @CategoryId, 
                            LAST_MODIFIED_DATE = @LastModifiedDate, LAST_MODIFIED_RESOURCE = @ResourceId";

                // OUTPUT DELETED returns the column values from before the update. With rollback
                // data the returned role describes the previous state: for a rename from "A" to
                // "B", its Name is "A".
                if (getRollbackLogData)
                {
                    SQL += @" OUTPUT
                                  DELETED.NAME, DELETED.DESCRIPTION, DELETED.CATEGORY_ID, DELETED.LAST_MODIFIED_DATE, DELETED.LAST_MODIFIED_RESOURCE";
                }

                SQL += " WHERE ID = @Id ";

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(securityRole.Identity.Id));
                target.AddInParameter(dbCommand, "@Name", DbType.String, securityRole.Name);
                target.AddInParameter(dbCommand, "@Description", DbType.String, securityRole.Description);
                target.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityRole.Identity.Category.Id));
                target.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                target.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityRole.LastModifiedUser.Id));

                if (getRollbackLogData)
                {
                    // The reader helper does not set the id, so it is copied from the input role.
                    securityRoleUpdated = this.ExecuteSecurityRoleDataReaderForUpdate(target, dbCommand);
                    securityRoleUpdated.Identity.Id = securityRole.Identity.Id;
                }
                else
                {
                    target.ExecuteNonQuery(dbCommand);
                }
                // Resource links are replaced as a whole. With old links {A,B} and new {B,C}, both
                // A and B are deleted and B and C are inserted. With rollback data, the returned
                // Resources is {A,B}.
                securityRoleUpdated.Resources = this.DeleteSecurityRoleResourceData(securityRole.Identity, getRollbackLogData);

                if (securityRole.Resources != null && securityRole.Resources.Count > 0)
                {
                    ArrayList addedResources = new ArrayList();

                    foreach (ResourceIdentity resourceIdentity in securityRole.Resources)
                    {
                        if (!addedResources.Contains(resourceIdentity.Id))
                        {
                            this.AddRoleResource(securityRole.Identity, resourceIdentity);
                            addedResources.Add(resourceIdentity.Id);
                        }
                    }
                }

                // Token links are replaced the same way. The removed links come back marked
                // Selected, and only the selected tokens of the input are linked again.
                securityRoleUpdated.Tokens = this.DeleteSecurityRoleTokenData(securityRole.Identity, getRollbackLogData);

                if (securityRole.Tokens != null && securityRole.Tokens.Count > 0)
                {

                    foreach (SecurityToken securityToken in securityRole.Tokens)
                    {
                        if (securityToken.Selected == true)
                        {
                            this.AddRoleToken(securityToken.Identity, securityRole.Identity);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // Update errors are mapped without a primary-key branch. A foreign-key violation
                // here is reported as ForeignKeyConstraintError, not DependencyExists.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.Default))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.UniqueConstraintError, dbException);
                }
                else if (DatabaseAccessor.IsForeignKeyConstraintError(dbException, DatabaseType.Default))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.ForeignKeyConstraintError, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
                }
            }

            return securityRoleUpdated;
        }

        /// <summary>
        /// Updates the security token.
        /// </summary>
        /// <param name="securityToken">The security token instance.</param>
        /// <param name="getRollbackLogData">Specify whether to get the rollback data</param>
        /// <returns>Security Token</returns>
        public SecurityToken UpdateSecurityToken(SecurityToken securityToken, bool getRollbackLogData)
        {
            ArgumentValidator.ValidateForNotNull("securityToken", securityToken);
            SecurityToken securityTokenUpdated = new SecurityToken();

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                string SQL = @"UPDATE SECURITY_TOKEN
                                SET NAME = @Name,
                                DESCRIPTION = @Description,
                                CATEGORY_ID = @CategoryId,
                                LAST_MODIFIED_DATE = @LastModifiedDate,
                                LAST_MODIFIED_RESOURCE = @ResourceId";

                // Same OUTPUT DELETED technique as for roles. securityTokenUpdated receives the
                // values from before the update.
                if (getRollbackLogData)
                {
                    SQL += @" OUTPUT
                                  DELETED.NAME, DELETED.DESCRIPTION, DELETED.CATEGORY_ID, DELETED.LAST_MODIFIED_DATE, DELETED.LAST_MODIFIED_RESOURCE";
                }

                SQL += " WHERE ID= @Id ";

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(securityToken.Identity.Id));
                target.AddInParameter(dbCommand, "@Name", DbType.String, securityToken.Name);
                target.AddInParameter(dbCommand, "@Description", DbType.String, securityToken.Description);
                target.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityToken.Identity.Category.Id));
                target.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                target.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(securityToken.LastModifiedUser.Id));

                // With rollback data the count comes from ExecuteSecurityTokenDataReaderForUpdate:
                // 1 when OUTPUT returned a row, otherwise 0.
                int affectedRecordCount = 0;

                if (getRollbackLogData)
                {
                    affectedRecordCount = this.ExecuteSecurityTokenDataReaderForUpdate(securityTokenUpdated, target, dbCommand);
                    securityTokenUpdated.Identity.Id = securityToken.Identity.Id;
                }
                else
                {
                    affectedRecordCount = target.ExecuteNonQuery(dbCommand);
                }

                // Zero rows means the update matched nothing. GetSecurityToken is called to choose
                // between the two concurrency error codes.
                if (affectedRecordCount <= 0)
                {
                    if (this.GetSecurityToken(securityToken.Identity) != null)
                    {
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.SecurityTokenConcurrenctlyUpdateBySomeOne, null);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.SecurityTokenConcurrenctlyDeleteBySomeOne, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.Default))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.UniqueConstraintError, dbException);
                }
                else if (DatabaseAccessor.IsForeignKeyConstraintError(dbException, DatabaseType.Default))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.ForeignKeyConstraintError, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
                }
            }

            return securityTokenUpdated;
        }

        /// <summary>
        /// Updates the authentication provider.
        /// </summary>
        /// <param name="authenticationProvider">The authentication provider instance.</param>
        public void UpdateAuthenticationProvider(AuthenticationProvider authenticationProvider)
        {
            ArgumentValidator.ValidateForNotNull("authenticationProvider", authenticationProvider);

            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                string SQL = @"UPDATE AUTH_PROVIDER
                                SET PROVIDER_NAME = @ProviderName,
                                ACTIVE = @Active,
                                ENDPOINT_TYPE = @EndpointType,
                                ENDPOINT_URL = @EndpointURL,
                                ISSUER = @Issuer,
                                CERTIFICATION = @CertThumbprint,
                                LAST_MODIFIED_RESOURCE = @LastModifiedResource,
                                LAST_MODIFIED_DATE = @LastModifiedDate,
                                SIGNOUT_URL = @SignOut,
                                SETTINGS_XML = @SettingsXML
						        WHERE PROVIDER_ID= @ProviderId";

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@ProviderId", DbType.Binary, BinaryConverter.ConvertStringToByte(authenticationProvider.Identity.Id));
                target.AddInParameter(dbCommand, "@ProviderName", DbType.String, authenticationProvider.Identity.Name);

                if (authenticationProvider.IsActive)
                {
                    target.AddInParameter(dbCommand, "@Active", DbType.Int16, 1);
                }
                else
                {
                    target.AddInParameter(dbCommand, "@Active", DbType.Int16, 0);
                }
                target.AddInParameter(dbCommand, "@EndpointType", DbType.Int16, authenticationProvider.EndpointType);
                target.AddInParameter(dbCommand, "@EndpointURL", DbType.String, authenticationProvider.EndpointUrl);
                target.AddInParameter(dbCommand, "@Issuer", DbType.String, authenticationProvider.Issuer);
                target.AddInParameter(dbCommand, "@CertThumbprint", DbType.String, authenticationProvider.Certificate);
                target.AddInParameter(dbCommand, "@SignOut", DbType.String, authenticationProvider.SignOutUrl);

                // Settings are serialised and stored as in AddAuthenticationProvider. Null
                // settings clear the column to NULL.
                string settingsXmlInternal = this.GetSettingsXmlInternal(authenticationProvider.Settings);

                if (authenticationProvider.Settings != null)
                {
                    target.AddInParameter(dbCommand, "@SettingsXml", DbType.String, settingsXmlInternal);
                }
                else
                {
                    target.AddInParameter(dbCommand, "@SettingsXml", DbType.String, DBNull.Value);
                }

                target.AddInParameter(dbCommand, "@LastModifiedResource", DbType.Binary, BinaryConverter.ConvertStringToByte(authenticationProvider.LastModifiedResource.Id));
                target.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);

                int affectedRecordCount = target.ExecuteNonQuery(dbCommand);

                // Zero rows means no provider has this id. GetAuthenticationProvider returns null
                // in that case, which selects AuthProviderConcurrentlyDeleteBySomeOne.
                if (affectedRecordCount <= 0)
                {
                    if (this.GetAuthenticationProvider(authenticationProvider.Identity) != null)
                    {
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.AuthProviderConcurrentlyUpdateBySomeOne, null);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.AuthProviderConcurrentlyDeleteBySomeOne, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.Default))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.UniqueConstraintError, dbException);
                }
                else if (DatabaseAccessor.IsForeignKeyConstraintError(dbException, DatabaseType.Default))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.ForeignKeyConstraintError, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
                }
            }
        }

        /// <summary>
        /// Create a new encrypted string and update the AUTH_PROVIDER table 
        /// </summary>
        /// <param name="oldSecurityKey">Old Encryption Key</param>
        /// <param name="newSecurityKey">New encryption Key</param>
        public void EncryptAuthenticationProviders(string oldSecurityKey, string newSecurityKey)
        {
            try
            {
                // Only the new key is checked. The old key is handed to PasswordEncryption.Decrypt
                // as given.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("newSecurityKey", newSecurityKey);

                // Reads the unmasked settings of every provider, because the stored encrypted
                // passwords are needed for decryption.
                AuthenticationProviderCollection authenticationProviders = this.GetAuthenticationProvidersSettings();

                AuthenticationProviderCollection authenticationProvidersRecordsUpdated = new AuthenticationProviderCollection();

                if (authenticationProviders != null && authenticationProviders.Count > 0)
                {
                    foreach (AuthenticationProvider ap in authenticationProviders)
                    {
                        bool isRecordUpdated = false;
                        // The signature password is re-keyed only when a password and a
                        // certificate asset id are both present. Both the salt and the decryption
                        // depend on them.
                        if (ap.Settings != null &&
                            ap.Settings.SamlRequestSignatureSettings != null &&
                            !string.IsNullOrEmpty(ap.Settings.SamlRequestSignatureSettings.CertificatePassword) &&
                            !string.IsNullOrEmpty(ap.Settings.SamlRequestSignatureSettings.CertificateAsset.Id))
                        {

                            // Decrypt the certificatePassword from old the security key
                            string saltAes = PasswordEncryption.GetAesSaltValue(ap.Settings.SamlRequestSignatureSettings.CertificateAsset.Id);
                            // The salt comes from the certificate asset id and is used again for
                            // the new encryption, so only the key changes between the old and new
                            // ciphertext.
                            string certificatePassword = PasswordEncryption.Decrypt(ap.Settings.SamlRequestSignatureSettings.CertificatePassword, saltAes, oldSecurityKey);

                            // encrypt the certificatePassword with a new security key
                            ap.Settings.SamlRequestSignatureSettings.CertificatePassword = CryptoHelper.EncryptAsHexString(certificatePassword, newSecurityKey, saltAes);

                            isRecordUpdated = true;
                        }

                        // Every assertion decryption entry is re-keyed without a test on its own
                        // password. A non-empty list alone marks the provider for writing.
                        if (ap.Settings != null &&
                            ap.Settings.ResponseDecryption != null &&
                            ap.Settings.ResponseDecryption.AssertionDecryptionSettings != null &&
                            ap.Settings.ResponseDecryption.AssertionDecryptionSettings.Count > 0)
                        {
                            foreach (ResponseDecryptionSettings decryptionSetting in ap.Settings.ResponseDecryption.AssertionDecryptionSettings)
                            {
                                string saltAes = PasswordEncryption.GetAesSaltValue(decryptionSetting.CertificateAsset.Id);
                                string certificatePassword = PasswordEncryption.Decrypt(decryptionSetting.CertificatePassword, saltAes, oldSecurityKey);
                                decryptionSetting.CertificatePassword = CryptoHelper.EncryptAsHexString(certificatePassword, newSecurityKey, saltAes);
                            }

                            isRecordUpdated = true;
                        }

                        // Providers with nothing to re-key are not written, so their SETTINGS_XML
                        // stays as it was.
                        if (isRecordUpdated)
                        {
                            authenticationProvidersRecordsUpdated.Add(ap);
                        }
                    }

                    // Writing starts only after every provider has been re-keyed in memory, so an
                    // exception during decryption stops the method before any row is written.
                    if (authenticationProvidersRecordsUpdated != null && authenticationProvidersRecordsUpdated.Count > 0)
                    {
                        foreach (AuthenticationProvider authenticationProvider in authenticationProvidersRecordsUpdated)
                        {
                            this.UpdateAuthenticationProviderSettings(authenticationProvider);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }
        }


        /// <summary>
        /// Updates the auth providers settings.
        /// </summary>
        /// <param name="authenticationProvider">The authentication provider instance.</param>
        private void UpdateAuthenticationProviderSettings(AuthenticationProvider authenticationProvider)
        {
            // Only SETTINGS_XML is rewritten. The last-modified columns stay as they were and the
            // row count is not checked.
            ArgumentValidator.ValidateForNotNull("authenticationProvider", authenticationProvider);
            try
            {
                DatabaseAccessor target = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                string SQL = @"UPDATE AUTH_PROVIDER
                                SET SETTINGS_XML = @SettingsXML
						        WHERE PROVIDER_ID= @ProviderId";

                DatabaseCommand dbCommand = target.GetSqlStringCommand(SQL);

                target.AddInParameter(dbCommand, "@ProviderId", DbType.Binary, BinaryConverter.ConvertStringToByte(authenticationProvider.Identity.Id));
                // Serialises the re-keyed settings with the same converter that the readers
                // reverse.
                string settingsXmlInternal = this.GetSettingsXmlInternal(authenticationProvider.Settings);
                target.AddInParameter(dbCommand, "@SettingsXml", DbType.String, settingsXmlInternal);

                target.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException((ErrorCode)ErrorCode.InternalError, dbException);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Executes the security token data reader.
        /// </summary>
        /// <param name="currentSecurityToken">The current security token instance.</param>
        /// <param name="databaseAccessor">The database accessor instance.</param>
        /// <param name="databaseCommand">The database command instance.</param>
        /// <returns>The count of records affected.</returns>
        private int ExecuteSecurityTokenDataReaderForUpdate(SecurityToken currentSecurityToken, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            // Returns 1 when the OUTPUT clause produced a row and 0 otherwise. UpdateSecurityToken
            // uses this in place of the ExecuteNonQuery row count.
            int affectedRecordCount = 0;
            using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // The old values are copied into the caller's token object. Its id is set
                // afterwards by UpdateSecurityToken.
                if (dbReader.Read())
                {
                    currentSecurityToken.Name = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    currentSecurityToken.Description = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    currentSecurityToken.Identity.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(2));
                    currentSecurityToken.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    currentSecurityToken.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
                    affectedRecordCount++;
                }
            }

            return affectedRecordCount;
        }

        /// <summary>
        /// Executes the security role data reader.
        /// </summary>
        /// <param name="databaseAccessor">The database accessor instance.</param>
        /// <param name="databaseCommand">The database command instance.</param>
        /// <returns>The security role values returned by the command.</returns>
        private SecurityRole ExecuteSecurityRoleDataReaderForUpdate(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            // Returns an empty role when no row comes back. UpdateSecurityRole then sets its id.
            SecurityRole securityRole = new SecurityRole();
            using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // Reads the five DELETED columns in the order the OUTPUT clause lists them: name,
                // description, category, date and modifying resource.
                if (dbReader.Read())
                {
                    securityRole.Name = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    securityRole.Description = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    securityRole.Identity.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(2));
                    securityRole.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    securityRole.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
                }
            }

            return securityRole;
        }
        #endregion
    }
}
