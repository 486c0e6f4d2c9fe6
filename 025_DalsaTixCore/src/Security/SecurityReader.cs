using System;
using System.Collections.Generic;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.Security;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Security;
using DalsaTix.Core.Server;

namespace DalsaTix.Core.Security
{
    public class SecurityReader
    {
        #region ACL methods

        /// <summary>
        /// Returns a value indicating whether the active user has access to a given resource 
        /// or to a specific object, (e.g. page, form, list, URL, etc.), within a given resource via an ACL.
        /// </summary>
        /// <param name="resourceIdentity"></param>
        /// <param name="aclType"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL",
            Justification = "ACL is a technology platform")]
        public PermissionType GetACLPermission(ResourceIdentity resourceIdentity, AclType aclType)
        {
            // A null identity throws before the administrator identifier check and before any
            // database access.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            // if we are getting information about the builtin AOS-Administrator security token, return that we have permissions.
            if (resourceIdentity.Id == "7DF43CCDF24611D2804B00104B71BD10")
            {
                return PermissionType.Allow;
            }

            // make the default to be deny.
            PermissionType accessType = PermissionType.Deny;

            // Suppress runs the read outside any ambient transaction, so a caller's open
            // transaction neither enlists this read nor is rolled back by it. Complete is called
            // for symmetry with the factory's scopes. Every reader method in this class follows
            // this pattern.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // get the resource acl
                accessType = RepositoryFactory.CreateSecurityRepository().GetACLPermission(resourceIdentity, aclType);

                // Complete
                scope.Complete();
            }

            return accessType;
        }

        /// <summary>
        /// Returns a value indicating whether the active user has access to a resource, or part of a resource, on its ACL.  The resource could be a folder, object instance, automation, etc.
        /// </summary>
        /// <param name="resourceIdentity"></param>
        /// <param name="aclType"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL",
            Justification = "ACL is a technology platform")]
        public PermissionType GetHasAccessResourceACL(ResourceIdentity resourceIdentity, AclType aclType)
        {
            // Only null is rejected here. An empty Id is passed on to the repository.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            // make the default to be deny.
            PermissionType accessType = PermissionType.Deny;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // get the HasAccess Resource Acl
                accessType = RepositoryFactory.CreateSecurityRepository().GetHasAccessResourceACL(resourceIdentity, aclType);

                // Complete
                scope.Complete();
            }

            return accessType;
        }

        public PermissionType GetResourceArtifactPermission(ResourceIdentity resourceIdentity, AccessType accessType, string artifactId, double version)
        {
            // artifactId and version are not validated here and reach the repository as given.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            // make the default to be deny.
            PermissionType permissionType = PermissionType.Deny;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // get the Resource Artifact Permission
                permissionType = RepositoryFactory.CreateSecurityRepository().GetResourceArtifactPermission(resourceIdentity, accessType, artifactId, version);

                // Complete
                scope.Complete();
            }

            return permissionType;
        }

        /// <summary>
        /// Returns all the ACL for a given acl type along will all the permissions and access type.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL",
            Justification = "iOS is a technology platform")]
        public ACLSecurityTokenCollection GetACLByType(AclType aclType)
        {
            // This initial collection is replaced by the repository result. It is only visible if
            // the call throws, and then it is never returned.
            ACLSecurityTokenCollection acls = new ACLSecurityTokenCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // get the resource acl
                acls = RepositoryFactory.CreateSecurityRepository().GetACLByType(aclType);

                // Complete
                scope.Complete();
            }

            return acls;
        }

        /// <summary>
        /// Neither argument is validated. Null values go straight to the repository.
        /// </summary>
        public SolutionSecurityTokenIdentityCollection GetSecurityTokensForResource(string resourceId, ResourceIdentityCollection groupsList)
        {
            SolutionSecurityTokenIdentityCollection tokens = new SolutionSecurityTokenIdentityCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // get the resource acl
                tokens = RepositoryFactory.CreateSecurityRepository().GetSecurityTokensForResource(resourceId, groupsList);

                // Complete
                scope.Complete();
            }

            return tokens;
        }

        /// <summary>
        /// Returns ACLs for a given resource. Possible ACL Types are:
        /// 
        ///  All = -1,
        ///  Design = 0,
        ///  AccessRead = 1,
        ///  AccessReadWrite = 2,
        ///  AccessReadWriteAdmin = 3,
        ///  Execute = 4,
        ///  Release = 5,
        ///  Administrator = 6
        /// </summary>
        /// <param name="resourceIdentity"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL",
            Justification = "ACL is a technology platform")]
        public ACLSecurityTokenCollection GetACLForResource(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            ACLSecurityTokenCollection acls = new ACLSecurityTokenCollection();

            // create an acl object
            ACLSecurityToken acl;
            PermissionType permission;

            // Each GetACLPermission call below opens its own Suppress scope inside this one. The
            // Administrator identifier short-circuit applies to every check, so that identifier
            // gets all seven entries.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // check to see if the user has rights to design
                if (PermissionType.Deny != (permission = GetACLPermission(resourceIdentity, AclType.Design)))
                {
                    acl = new ACLSecurityToken();
                    // OwnerId carries the ACL type number cast to short, not a resource owner.
                    // Design is stored as 0.
                    acl.OwnerId = (short)AclType.Design;
                    acl.AccessType = permission;
                    acl.ResourceIdentity = resourceIdentity;

                    acls.Add(acl);
                }

                // check to see if the user has rights to access a read
                if (PermissionType.Deny != (permission = GetACLPermission(resourceIdentity, AclType.AccessRead)))
                {
                    acl = new ACLSecurityToken();
                    acl.OwnerId = (short)AclType.AccessRead;
                    acl.AccessType = permission;
                    acl.ResourceIdentity = resourceIdentity;

                    acls.Add(acl);
                }

                // check to see if the user has rights to access a read/write
                if (PermissionType.Deny != (permission = GetACLPermission(resourceIdentity, AclType.AccessReadWrite)))
                {
                    acl = new ACLSecurityToken();
                    acl.OwnerId = (short)AclType.AccessReadWrite;
                    acl.AccessType = permission;
                    acl.ResourceIdentity = resourceIdentity;

                    acls.Add(acl);
                }

                // check to see if the user has rights to access a read/write/admin
                if (PermissionType.Deny != (permission = GetACLPermission(resourceIdentity, AclType.AccessReadWriteAdmin)))
                {
                    acl = new ACLSecurityToken();
                    acl.OwnerId = (short)AclType.AccessReadWriteAdmin;
                    acl.AccessType = permission;
                    acl.ResourceIdentity = resourceIdentity;

                    acls.Add(acl);
                }

                // check to see if the user has rights to execute an object
                if (PermissionType.Deny != (permission = GetACLPermission(resourceIdentity, AclType.Execute)))
                {
                    acl = new ACLSecurityToken();
                    acl.OwnerId = (short)AclType.Execute;
                    acl.AccessType = permission;
                    acl.ResourceIdentity = resourceIdentity;

                    acls.Add(acl);
                }

                // check to see if the user has rights to release a resource
                if (PermissionType.Deny != (permission = GetACLPermission(resourceIdentity, AclType.Release)))
                {
                    acl = new ACLSecurityToken();
                    acl.OwnerId = (short)AclType.Release;
                    acl.AccessType = permission;
                    acl.ResourceIdentity = resourceIdentity;

                    acls.Add(acl);
                }

                // check to see if the user has administrator access to the resource
                if (PermissionType.Deny != (permission = GetACLPermission(resourceIdentity, AclType.Administrator)))
                {
                    acl = new ACLSecurityToken();
                    acl.OwnerId = (short)AclType.Administrator;
                    acl.AccessType = permission;
                    acl.ResourceIdentity = resourceIdentity;

                    acls.Add(acl);
                }

                // Complete
                scope.Complete();
            }

            return acls;
        }

        #endregion

        #region Security Assignment methods

        /// <summary>
        /// Returns a security role and all of its properties.
        /// </summary>
        /// <param name="securityRoleIdentity"></param>
        /// <returns></returns>
        public SecurityRole GetSecurityRole(SecurityRoleIdentity securityRoleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("securityRoleIdentity", securityRoleIdentity);
            // The identity object and its Id are both checked before any database work. An empty
            // Id fails the same way as a null one.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("RoleId", securityRoleIdentity.Id);

             SecurityRole securityRole = null;

             using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
             {
                 securityRole = RepositoryFactory.CreateSecurityRepository().GetSecurityRole(securityRoleIdentity);

                 // Complete
                 scope.Complete();
             }

             return securityRole;
        }

        /// <summary>
        /// Returns a collection of security roles and their properties.
        /// </summary>
        /// <param name="securityRoleFilter"></param>
        /// <returns></returns>
        public SecurityRoleCollection GetSecurityRoles(SecurityRoleFilter securityRoleFilter)
        {
            ArgumentValidator.ValidateForNotNull("securityRoleFilter", securityRoleFilter);
            // Category must be non-null here. A null Category throws a NullReferenceException from
            // the property access, not a validation error.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CategoryId", securityRoleFilter.Category.Id);

             SecurityRoleCollection securityRoles = new SecurityRoleCollection();

             using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
             {
                 securityRoles = RepositoryFactory.CreateSecurityRepository().GetSecurityRoles(securityRoleFilter);

                 // Complete
                 scope.Complete();
             }

             return securityRoles;
        }

        /// <summary>
        /// Returns a security token and all of its properties.
        /// </summary>
        /// <param name="securityTokenIdentity"></param>
        /// <returns></returns>
        public SecurityToken GetSecurityToken(SecurityTokenIdentity securityTokenIdentity)
        {
            ArgumentValidator.ValidateForNotNull("securityTokenIdentity", securityTokenIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("TokenId", securityTokenIdentity.Id);

             SecurityToken securityToken = null;

             using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
             {
                 securityToken = RepositoryFactory.CreateSecurityRepository().GetSecurityToken(securityTokenIdentity);

                 // Complete
                 scope.Complete();
             }

             return securityToken;
        }

        /// <summary>
        /// Returns a collection security tokens.
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="securityTokenFilter"></param>
        /// <returns></returns>
        public SecurityTokenCollection GetSecurityTokens(string resourceId, SecurityTokenFilter securityTokenFilter)
        {
            SecurityTokenCollection securityTokens = new SecurityTokenCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                securityTokens = RepositoryFactory.CreateSecurityRepository().GetSecurityTokens(resourceId, securityTokenFilter);

                // Complete
                scope.Complete();
            }

            return securityTokens;
        }

        /// <summary>
        /// Returns a value indicating whether a security token is in use on any ACLs for any resource within the Agility Resource Platform.
        /// </summary>
        /// <param name="securityTokenIdentity"></param>
        /// <returns></returns>
        public bool IsSecurityTokenInUse(SecurityTokenIdentity securityTokenIdentity)
        {
            ArgumentValidator.ValidateForNotNull("securityTokenIdentity", securityTokenIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("TokenId", securityTokenIdentity.Id);
            // Both the token Id and its Category Id are required. As above, a null Category fails
            // on the property access.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CategoryId", securityTokenIdentity.Category.Id);

            bool securityTokenIdentityInUs = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                securityTokenIdentityInUs = RepositoryFactory.CreateSecurityRepository().IsSecurityTokenInUse(securityTokenIdentity);

                // Complete
                scope.Complete();
            }

            return securityTokenIdentityInUs;
        }


        /// <summary>
        /// Returns the resource acls that are available for a given resource.  This function
        /// only returns back the top level AclTypes.  For example, if the ResourceIdentity is an 
        /// InstanceIdentity then only Execute, Release, and Administrator is returned back.  
        /// </summary>
        /// <param name="resourceIdentity"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL",
            Justification = "ACL is a technology platform")]
        public ResourceAclCollection GetResourceAcls(ResourceIdentity resourceIdentity)
        {
            ResourceAclCollection resourceAcls = new ResourceAclCollection();

            // Validation runs after the empty collection is created, so a null identity still
            // throws before any repository call.
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceIdentity.Id);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                resourceAcls = RepositoryFactory.CreateSecurityRepository().GetResourceACLs(resourceIdentity);

                // Complete
                scope.Complete();
            }

            return resourceAcls;
        }

        #endregion

        #region Authentication methods

        /// <summary>
        /// Gets an authentication provider and all its properties.
        /// </summary>
        /// <param name="authenticationProviderIdentity"></param>
        /// <returns></returns>
        public AuthenticationProvider GetAuthenticationProvider(AuthenticationProviderIdentity authenticationProviderIdentity)
        {
            ArgumentValidator.ValidateForNotNull("authenticationProviderIdentity", authenticationProviderIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("AuthenticationProviderID", authenticationProviderIdentity.Id);

            AuthenticationProvider provider = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                provider = RepositoryFactory.CreateSecurityRepository().GetAuthenticationProvider(authenticationProviderIdentity);

                // Complete
                scope.Complete();
            }

            return provider;
        }


        /// <summary>
        /// Gets all the authentication providers that can be used when logging into Agility. This method only 
        /// returns the fields that are needed to build a UI to allow users to choose and external provider in order
        /// to log into Agility.  The fields returned are the provider id, friendly name, and asset.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "By Design")]
        public AuthenticationProviderIdentityCollection GetAuthenticationProvidersSummary()
        {
            // Starts as null, unlike the other collection readers, so whatever the repository
            // returns, null included, is handed back.
            AuthenticationProviderIdentityCollection loginUIData = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                loginUIData = RepositoryFactory.CreateSecurityRepository().GetAuthenticationProvidersSummary();

                // Complete
                scope.Complete();
            }

            return loginUIData;
        }

        /// <summary>
        /// Gets all the external authentication providers an all their properties
        /// </summary>
        /// <param name="providerFilter"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "By Design")]
        public AuthenticationProviderCollection GetAuthenticationProviders(AuthenticationProviderFilter providerFilter)
        {
            // providerFilter is not validated and may reach the repository as null.
            AuthenticationProviderCollection authenticationProviders = new AuthenticationProviderCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                authenticationProviders = RepositoryFactory.CreateSecurityRepository().GetAuthenticationProviders(providerFilter);

                // Complete
                scope.Complete();
            }

            return authenticationProviders;
        }

        /// <summary>
        /// Gets SAML signature settings
        /// </summary>
        /// <param name="provider"></param>
        /// <returns></returns>
        public SignatureSettings GetSamlSignatureSettings(AuthenticationProviderIdentity provider)
        {
            // The new instance is replaced by the repository result before the certificate is
            // read.
            SignatureSettings signatureSettings = new SignatureSettings();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                signatureSettings = RepositoryFactory.CreateSecurityRepository().GetSamlSignatureSettings(provider);
                // The certificate bytes come from a second lookup by asset, made inside the same
                // suppressed scope. If the repository returns null settings, or the asset is not
                // found, this line throws before Complete.
                signatureSettings.Certificate = new Assets.AssetReader().GetAsset(signatureSettings.CertificateAsset).AssetData;

                // Complete
                scope.Complete();
            }

            return signatureSettings;
        }

        /// <summary>
        /// Gets SAML response decryption settings
        /// </summary>
        /// <param name="provider"></param>
        /// <returns></returns>
        public ResponseDecryption GetSamlResponseDecryptionSettings(AuthenticationProviderIdentity provider)
        {
            ResponseDecryption signatureSettings = new ResponseDecryption();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                signatureSettings = RepositoryFactory.CreateSecurityRepository().GetSamlResponseDecryptionSettings(provider);

                // Null settings or a null list are returned as they are, with no certificates
                // loaded. Each entry in the list loads its own certificate asset, one lookup per
                // entry.
                if (signatureSettings != null && signatureSettings.AssertionDecryptionSettings != null)
                {
                    foreach (var assertion in signatureSettings.AssertionDecryptionSettings)
                    {
                        // A missing asset for any entry throws and aborts the whole call, so a
                        // partially filled list is never returned.
                        assertion.Certificate = new Assets.AssetReader().GetAsset(assertion.CertificateAsset).AssetData;
                    }
                }

                // Complete
                scope.Complete();
            }

            return signatureSettings;
        }

        #endregion

        #region Password Methods
        /// <summary>
        /// This method is used when setting or changing the password of a resource/user leveraging the SecurityKey to encrypt the password
        /// </summary>
        /// <param name="password">The password that is to be hashed</param>
        /// <param name="salt">The salt that is to be used as part of the hashed process for the password</param>
        /// <returns>Returns a hashed password</returns>
        public string HashPassword(string password, string salt)
        {
            // Get the server key
            SystemSettings systemSettings = GetSystemSettings();

            // Starts as string.Empty and is passed as is when the server key is not used for
            // resource passwords.
            string SecuirtyKey = string.Empty;
            PasswordHashingAlgorithm hashingAlgorithm = systemSettings.ServerSettings.PasswordHashingAlgorithm;
            // The server key is fetched only when the setting asks for it. Otherwise the key stays
            // string.Empty. A hash made here must be validated by ValidateHashedPassword with the
            // same setting state, or the first key it tries will differ.
            if (systemSettings.ServerSettings.UseSecurityKeyForResourcePasswords)
            {
                ServerReader serverReader = new ServerReader();
                SecuirtyKey = serverReader.GetSecurityKey();
            }

            return PasswordEncryption.HashPassword(password, salt, hashingAlgorithm, SecuirtyKey);
        }

        /// <summary>
        /// This is a backwards compatible password validation method.
        /// The password is hashed with each of the keys used over time and compared with the original hash:
        /// - Using AOS Security Key (when enabled for resource passwords)
        /// - Using the old AOS Security Key
        /// - Using AES Key
        /// </summary>
        /// <param name="password">The password that is to be hashed</param>
        /// <param name="originalHash">The hashed password stored when setting the password</param>
        /// <param name="salt">The salt that is to be used as part of the hashed process for the password</param>
        /// <returns></returns>
        public bool ValidateHashedPassword(string password, string originalHash, string salt)
        {
            // Defaults to false so that an empty key list, or a list of only empty keys, reports a
            // mismatch.
            bool isValid = false;

            // Get the server key
            SystemSettings systemSettings = GetSystemSettings();

            // The algorithm is read from the settings once, and every key is tried with that same
            // algorithm. A hash stored under a different algorithm will not match here.
            PasswordHashingAlgorithm hashingAlgorithm = systemSettings.ServerSettings.PasswordHashingAlgorithm;
            List<string> securityKeys = new List<string>();
            // The order of this list is the order in which keys are tried. The current server key
            // comes first only when resource passwords use it. The old security key and the AES
            // key follow as fallbacks, so hashes stored under an earlier key still validate. For
            // example, with the setting on and an empty old key, the tries are the server key,
            // then the AES key.
            if (systemSettings.ServerSettings.UseSecurityKeyForResourcePasswords)
            {
                ServerReader serverReader = new ServerReader();
                securityKeys.Add(serverReader.GetSecurityKey());
                securityKeys.Add(systemSettings.ServerSettings.OldSecurityKey);
                securityKeys.Add(ApplicationSettings.AesKey);
            }
            else
            {
                securityKeys.Add(systemSettings.ServerSettings.OldSecurityKey);
                securityKeys.Add(ApplicationSettings.AesKey);
            }

            foreach (string securityKey in securityKeys)
            {
                // A null or empty key is skipped, not hashed. If every key is empty, the loop
                // never hashes and the method returns false, so an unset key can never validate a
                // password.
                if (!string.IsNullOrEmpty(securityKey))
                {
                    // The stored hash is compared without regard to case, so a hash stored in
                    // upper case still matches one produced in lower case. The first key that
                    // reproduces the stored hash ends the loop. If no key matches, isValid keeps
                    // the result of the last key tried, which is false.
                    isValid = PasswordEncryption.HashPassword(password, salt, hashingAlgorithm, securityKey).Equals(originalHash, StringComparison.OrdinalIgnoreCase);
                    if (isValid)
                    {
                        break;
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// This method is to be used by product when they enhance the hash process for additional security
        /// </summary>
        /// <param name="password">The password that is to be hashed</param>
        /// <param name="salt">The salt that is to be used as part of the hashed process for the password</param>
        /// <param name="securityKey">The serverKey / securityKey to encrypt the password</param>
        /// <returns>Returns a hashed password</returns>
        public string HashPasswordUsingLatestHashingAlgorithm(string password, string salt, string securityKey)
        {
            // The algorithm is fixed here instead of read from the system settings. Hashes from
            // this method therefore ignore the configured PasswordHashingAlgorithm and must be
            // checked with ValidateHashedPasswordUsingLatestHashingAlgorithm.
            PasswordHashingAlgorithm latestHashingAlgorithm = PasswordHashingAlgorithm.FiveHundredKRounds;
            return PasswordEncryption.HashPassword(password, salt, latestHashingAlgorithm, securityKey);
        }

        /// <summary>
        /// This method is to be used by product when they enhance the hash process for additional security
        /// </summary>
        /// <param name="password">The password that is to be hashed</param>
        /// <param name="salt">The salt that is to be used as part of the hashed process for the password</param>
        /// <returns>Returns a hashed password</returns>
        public string HashPasswordUsingLatestHashingAlgorithmWithAesKey(string password, string salt)
        {
            // Same fixed algorithm, with string.Empty as the key. Only
            // ValidateHashedPasswordUsingLatestHashingAlgorithmWithAesKey, which also passes
            // string.Empty, validates these hashes.
            PasswordHashingAlgorithm latestHashingAlgorithm = PasswordHashingAlgorithm.FiveHundredKRounds;
            return PasswordEncryption.HashPassword(password, salt, latestHashingAlgorithm, string.Empty);
        }

        /// <summary>
        /// Validates a password against a hash produced with the latest hashing algorithm without a security key.
        /// </summary>
        /// <param name="password">The password that is to be hashed</param>
        /// <param name="hashedPassword"></param>
        /// <param name="salt"></param>
        /// <returns>Returns a value indicating whether the password matches the hash</returns>
        public bool ValidateHashedPasswordUsingLatestHashingAlgorithmWithAesKey(string password, string hashedPassword, string salt)
        {
            // Must use the same algorithm and the same string.Empty key as
            // HashPasswordUsingLatestHashingAlgorithmWithAesKey, or no hash it produced will
            // match.
            PasswordHashingAlgorithm latestHashingAlgorithm = PasswordHashingAlgorithm.FiveHundredKRounds;
            return PasswordEncryption.ValidateHashedPassword(password, hashedPassword, salt, latestHashingAlgorithm, string.Empty);
        }

        /// <summary>
        /// Validates a password against a hash produced with the latest hashing algorithm and the given security key.
        /// </summary>
        /// <param name="password">The password that is to be hashed</param>
        /// <param name="hashedPassword">The hashed password stored when setting the password</param>
        /// <param name="salt">The salt that is to be used as part of the hashed process for the password</param>
        /// <param name="securityKey">The serverKey / securityKey used when hashing the password</param>
        /// <returns>Returns a value indicating whether the password matches the hash</returns>
        public bool ValidateHashedPasswordUsingLatestHashingAlgorithm(string password, string hashedPassword, string salt, string securityKey)
        {
            // Must use the same algorithm as HashPasswordUsingLatestHashingAlgorithm. The caller
            // supplies the same key that was used to hash.
            PasswordHashingAlgorithm latestHashingAlgorithm = PasswordHashingAlgorithm.FiveHundredKRounds;
            return PasswordEncryption.ValidateHashedPassword(password, hashedPassword, salt, latestHashingAlgorithm, securityKey);
        }

        #endregion

        #region Capture SecurityToken Methods

        /// <summary>
        /// Returns the capture ACLs of a resource for the given ACL types.
        /// </summary>
        /// <param name="resourceIdentity"></param>
        /// <param name="aclTypes"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACLs",
            Justification = "ACL is a technical term")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "acl",
            Justification = "ACL is a technical term")]
        public ResourceAclCollection GetCaptureResourceACLs(ResourceIdentity resourceIdentity, AclTypeCollection aclTypes)
        {
            // aclTypes is not validated. Only the identity must be non-null.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            ResourceAclCollection resourceAcls = new ResourceAclCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                resourceAcls = RepositoryFactory.CreateSecurityRepository().GetCaptureResourceACLs(resourceIdentity, aclTypes);
                
                // Complete
                scope.Complete();
            }

            return resourceAcls;
        }
        #endregion

        // Returns the resource access tokens for a given owner and version.
        public ResourceAccessCollection GetResourceAccessTokens(string ownerId, double version)
        {
            ResourceAccessCollection resourceAccesses = new ResourceAccessCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                resourceAccesses = RepositoryFactory.CreateSecurityRepository().GetResourceAccessTokens(ownerId, version);

                // Complete
                scope.Complete();
            }

            return resourceAccesses;
        }
        /// <summary>
        /// Settings are read fresh on every call, with no caching, so each hash or validation sees
        /// the current algorithm and key settings. The read is suppressed from any ambient
        /// transaction like the other reads.
        /// </summary>
        private SystemSettings GetSystemSettings()
        {
            SystemSettings systemSettings = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                systemSettings = RepositoryFactory.CreateServerRepository().GetSystemSettings();

                // Complete
                scope.Complete();
            }

            return systemSettings;
        }

    }
}
