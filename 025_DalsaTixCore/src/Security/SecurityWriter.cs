/*
 * Writes security data to the database: ACL lists, security roles and tokens, resource access
 * tokens and authentication providers. Most methods wrap one security repository call in a
 * Required transaction scope that is completed only after that call returns. AddEntry, ChangeEntry
 * and DeleteEntry instead edit an in-memory ACLSecurityTokenCollection, and GetLastRoWCount stops
 * the sole ReadOnly token from being changed or removed. Before an authentication provider is
 * added or updated, helpers process its SAML signing and response decryption settings: they
 * validate uploaded certificates, store them as assets, encrypt changed passwords, restore
 * unchanged ones and delete assets that are no longer referenced. Only after that is the provider
 * record written, and deleting a provider removes its certificate assets before its record.
 */
namespace DalsaTix.Core.Security
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data.SqlClient;
    using System.Diagnostics.CodeAnalysis;
    using System.Transactions;
    using Agility.Common.Validation;
    using DalsaTix.Azure.Common;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Assets;
    using DalsaTix.Core.Model.Assets;
    using DalsaTix.Core.Model.Authentication;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Core.Model.Users;

    /// <summary>
    /// This class contains the function to add, update and delete security related entities and entries from the database.
    /// </summary>
    public class SecurityWriter
    {
        /// <summary>
        /// Function to add User/Group access control list details into the database
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "iOS is a technology platform")]
        public void AddACLData(ACLSecurityTokenCollection securityTagCollection, AclType aclType)
        {
            ArgumentValidator.ValidateForNotNull("securityTagCollection", securityTagCollection);

            // If the repository throws, Complete is never reached and disposing the scope leaves
            // the transaction uncommitted. The other repository-backed methods below follow the
            // same pattern.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateSecurityRepository().AddACLData(securityTagCollection, aclType);
                scope.Complete();
            }
        }

        /// <summary>
        /// Function to add an entry (for a user) with the given access type. Like ChangeEntry and
        /// DeleteEntry, only the tokens passed in change; false when the user already has one.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        public bool AddEntry(string userId, short type, ref ACLSecurityTokenCollection securityTokenCollection)
        {
            ArgumentValidator.ValidateForNotNull("securityTagCollection", securityTokenCollection);

            // The duplicate check uses ordinal, case-sensitive equality, so "Abc" and "abc" count
            // as different users here, unlike the case-insensitive comparison in GetLastRoWCount.
            foreach (ACLSecurityToken securityToken in securityTokenCollection)
            {
                if (securityToken.ResourceIdentity.Id == userId)
                {
                    return false;
                }
            }

            ACLSecurityToken newSecurityToken = new ACLSecurityToken();
            newSecurityToken.ResourceIdentity.Id = userId;
            // Convert.ToInt16 of a short returns the same value, and the cast does not check that
            // it names a defined PermissionType member. The new token is appended to the caller's
            // collection, which is how the result reaches the caller.
            newSecurityToken.AccessType = (PermissionType)Convert.ToInt16(type, System.Globalization.CultureInfo.InvariantCulture);
            securityTokenCollection.Add(newSecurityToken);
            return true;
        }

        /// <summary>
        /// Function to change the last remaining entry(for a user)
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void ChangeEntry(string userId, short type, ref ACLSecurityTokenCollection securityTokenCollection)
        {
            ArgumentValidator.ValidateForNotNull("securityTagCollection", securityTokenCollection);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                bool flag = false;
                // GetLastRoWCount returns false only when the collection holds exactly one
                // ReadOnly token and that token belongs to userId, compared ignoring case. In that
                // case the else branch throws instead of changing the token.
                if (this.GetLastRoWCount(userId, ref securityTokenCollection))
                {
                    // Every token whose id equals userId (case-sensitive) gets the new access
                    // type, edited in place on the caller's collection. If no token matches,
                    // nothing changes and no error is raised.
                    foreach (ACLSecurityToken securityToken in securityTokenCollection)
                    {
                        if (securityToken.ResourceIdentity.Id == userId)
                        {
                            flag = true;
                            securityToken.AccessType = (PermissionType)Convert.ToInt16(type, System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                }
                else
                {
                    // flag is set only inside the other branch, so it is still false here and
                    // UserNotFound is always thrown when the guard returns false.
                    if (!flag)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.UserNotFound, null);
                    }
                }

                // This method makes no repository call, so completing the scope commits nothing
                // from here; the change exists only in the caller's collection.
                scope.Complete();
            }
        }

        /// <summary>
        /// Function to delete a user/role from the database
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public ACLSecurityTokenCollection DeleteEntry(string userId, ACLSecurityTokenCollection securityTokenCollection)
        {
            ArgumentValidator.ValidateForNotNull("securityTagCollection", securityTokenCollection);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                bool flag = false;
                // This is the same guard as in ChangeEntry: removing the only ReadOnly token when
                // it is userId's is refused with UserNotFound.
                if (this.GetLastRoWCount(userId, ref securityTokenCollection))
                {
                    // Iterating over an array copy lets Remove run inside the loop without
                    // disturbing the enumeration. Every matching token is removed, not just the
                    // first.
                    foreach (ACLSecurityToken securityToken in securityTokenCollection.ToArray())
                    {
                        if (securityToken.ResourceIdentity.Id == userId)
                        {
                            flag = true;
                            securityTokenCollection.Remove(securityToken);
                        }
                    }
                }
                else
                {
                    if (!flag)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.UserNotFound, null);
                    }
                }

                scope.Complete();
            }

            // The method returns the same collection instance that was passed in, now without
            // userId's tokens.
            return securityTokenCollection;
        }

        /// <summary>
        /// Function to add the security role details into the database
        /// </summary>
        public SecurityRoleIdentity AddSecurityRole(SecurityRole securityRole)
        {
            ArgumentValidator.ValidateForNotNull("securityRole", securityRole);
            SecurityRoleIdentity srId = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                srId = RepositoryFactory.CreateSecurityRepository().AddSecurityRole(securityRole);
                scope.Complete();
            }

            return srId;
        }

        /// <summary>
        /// Function to add the security token details into the database
        /// </summary>
        public SecurityTokenIdentity AddSecurityToken(SecurityToken securityToken)
        {
            ArgumentValidator.ValidateForNotNull("securityToken", securityToken);
            SecurityTokenIdentity stId = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                stId = RepositoryFactory.CreateSecurityRepository().AddSecurityToken(securityToken);
                scope.Complete();
            }

            return stId;
        }

        /// <summary>
        /// Function to delete the security role from the database
        /// </summary>
        public void DeleteSecurityRole(SecurityRoleIdentity securityRoleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("securityRoleIdentity", securityRoleIdentity);
            // An identity with a null or empty Id is rejected before any transaction is opened.
            // The token and provider delete methods below do the same.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("RoleId", securityRoleIdentity.Id);
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateSecurityRepository().DeleteSecurityRole(securityRoleIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Function to delete the security token details from the database
        /// </summary>
        public void DeleteSecurityToken(SecurityTokenIdentity securityTokenIdentity)
        {
            ArgumentValidator.ValidateForNotNull("securityTokenIdentity", securityTokenIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("TokenId", securityTokenIdentity.Id);
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateSecurityRepository().DeleteSecurityToken(securityTokenIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Function to update the security role details into the database
        /// </summary>
        public void UpdateSecurityRole(SecurityRole securityRole)
        {
            ArgumentValidator.ValidateForNotNull("securityRole", securityRole);
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateSecurityRepository().UpdateSecurityRole(securityRole, false);
                scope.Complete();
            }
        }

        /// <summary>
        /// Function to update the security token details into the database
        /// </summary>
        public void UpdateSecurityToken(SecurityToken securityToken)
        {
            ArgumentValidator.ValidateForNotNull("securityToken", securityToken);
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateSecurityRepository().UpdateSecurityToken(securityToken, false);
                scope.Complete();
            }
        }

        /// <summary>
        /// Function to add the authentication provider details into the database
        /// </summary>
        public AuthenticationProviderIdentity AddAuthenticationProvider(AuthenticationProvider authenticationProvider)
        {
            ArgumentValidator.ValidateForNotNull("authenticationProvider", authenticationProvider);
            AuthenticationProviderIdentity authId = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // Settings are saved before the provider record, so the record written next holds
                // asset ids and encrypted passwords, and the raw certificate bytes have already
                // been cleared. Passing isAdd true skips reading and cleaning up previously stored
                // assets.
                this.SaveSignatureAndResponseDecryptionSettings(authenticationProvider, true);
                authId = RepositoryFactory.CreateSecurityRepository().AddAuthenticationProvider(authenticationProvider);
                scope.Complete();
            }

            return authId;
        }

        /// <summary>
        /// Function to update the authentication provider details into the database
        /// </summary>
        public void UpdateAuthenticationProvider(AuthenticationProvider authenticationProvider)
        {
            ArgumentValidator.ValidateForNotNull("authenticationProvider", authenticationProvider);
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // On update, the helpers read the stored provider to find old assets and
                // passwords, so this call must run before the repository overwrites that record.
                this.SaveSignatureAndResponseDecryptionSettings(authenticationProvider, false);
                RepositoryFactory.CreateSecurityRepository().UpdateAuthenticationProvider(authenticationProvider);
                scope.Complete();
            }
        }

        /// <summary>
        /// Signature settings are handled before response decryption settings. Both mutate the
        /// provider's settings in place and run inside the caller's transaction scope.
        /// </summary>
        private void SaveSignatureAndResponseDecryptionSettings(AuthenticationProvider authenticationProvider, bool isAdd)
        {
            this.SaveSignatureSettings(authenticationProvider, isAdd);
            this.SaveResponseDecryptionSettings(authenticationProvider, isAdd);
        }

        /// <summary>
        /// Function to delete the authentication provider from the database
        /// </summary>
        public void DeleteAuthenticationProvider(AuthenticationProviderIdentity authenticationProviderIdentity)
        {
            ArgumentValidator.ValidateForNotNull("authenticationProviderIdentity", authenticationProviderIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("authenticationProviderID", authenticationProviderIdentity.Id);
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // Assets are deleted first because the helper finds their ids by reading the
                // stored provider through SecurityReader while its record still exists.
                this.DeleteAssociatedCertificateAssets(authenticationProviderIdentity);
                RepositoryFactory.CreateSecurityRepository().DeleteAuthenticationProvider(authenticationProviderIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Function to update the access tokens details into the database
        /// </summary>
        public void UpdateAccessTokens(string id, double version, AccessType accessType, ResourceAccessCollection accessTokens)
        {
            ArgumentValidator.ValidateForNotNull("accessTokens", accessTokens);
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var repo = RepositoryFactory.CreateSecurityRepository();
                // Existing tokens of this access type for the id and version are deleted before
                // the new collection is added. Both calls run in one scope, which is completed
                // only after the add returns.
                repo.DeleteResourceAccessTokensForType(id, version, accessType);
                repo.AddResourceAccessTokens(accessTokens, id, version);
                scope.Complete();
            }
        }

        /// <summary>
        /// Function to add the access tokens details into the database
        /// </summary>
        public void AddResourceAccessTokens(string id, double version, ResourceAccessCollection accessTokens)
        {
            ArgumentValidator.ValidateForNotNull("accessTokens", accessTokens);
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateSecurityRepository().AddResourceAccessTokens(accessTokens, id, version);
                scope.Complete();
            }
        }

        /// <summary>
        /// Function to delete the access tokens details from the database
        /// </summary>
        public void DeleteResourceAccessTokens(string ownerId, double version, bool deletePreviousVersions)
        {
            // Unlike the other methods, this one validates no argument; ownerId, version and
            // deletePreviousVersions go to the repository as given.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateSecurityRepository().DeleteResourceAccessTokens(ownerId, version, deletePreviousVersions);
                scope.Complete();
            }
        }

        /// <summary>
        /// Counts tokens whose AccessType is ReadOnly and remembers the last one seen. It returns
        /// true when there are two or more such tokens, when there are none, or when the single one
        /// belongs to another user. It returns false only when exactly one exists and its id equals
        /// userId ignoring case. For example, tokens A and B both ReadOnly give true for userId A,
        /// while only A ReadOnly gives false for userId "a".
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private bool GetLastRoWCount(string userId, ref ACLSecurityTokenCollection securityTokenCollection)
        {
            int count = 0;
            ACLSecurityToken lastRWGroupFound = null;

            try
            {
                foreach (ACLSecurityToken securityToken in securityTokenCollection)
                {
                    if (securityToken.AccessType == PermissionType.ReadOnly)
                    {
                        lastRWGroupFound = securityToken;
                        count++;
                    }
                }

                // A count above one means another ReadOnly token would remain, so the caller may
                // proceed whatever userId is.
                if (count > 1)
                {
                    return true;
                }
                else
                {
                    if (lastRWGroupFound != null)
                    {
                        // Id is converted with ToString and compared ordinally ignoring case, so
                        // "User1" matches "user1".
                        if (string.Compare(userId, lastRWGroupFound.ResourceIdentity.Id.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void SaveSignatureSettings(AuthenticationProvider provider, bool isAdd)
        {
            SignatureSettings settings = provider.Settings.SamlRequestSignatureSettings;
            // A changed certificate is stored, or its asset is deleted when the certificate is
            // null, and then the flag is cleared so a repeat save skips the asset work. This step
            // runs before the password step because validation needs the password before it is
            // encrypted below.
            if (settings.CertificateChanged)
            {
                this.SaveSignatureCertificate(provider, isAdd);
                settings.CertificateChanged = false;
            }

            if (settings.PasswordChanged)
            {
                // A changed password is encrypted with the key from the server repository and its
                // flag is cleared, so the provider record stores only the encrypted value.
                string key = RepositoryFactory.CreateServerRepository().GetSecurityKey();
                settings.CertificatePassword = settings.EncryptCertificatePassword(key);
                settings.PasswordChanged = false;
            }
            else if (provider.HasRequestSignature())
            {
                // An unchanged password that still equals this fixed literal is replaced with the
                // value stored for this provider, read through SecurityReader, so the literal is
                // not saved in its place.
                if (settings.CertificatePassword == "***************")
                {
                    settings.CertificatePassword = new SecurityReader().GetSamlSignatureSettings(provider.Identity).CertificatePassword;
                }
            }
        }

        private void SaveResponseDecryptionSettings(AuthenticationProvider provider, bool isAdd)
        {
            ResponseDecryption settings = provider.Settings.ResponseDecryption;
            // On add the original list stays empty, so nothing is looked up or deleted from it
            // later. On update it holds the stored entries, which are used to restore passwords
            // and to find assets that are no longer referenced.
            ResponseDecryptionSettingsCollection originalDecryptionSettings = new ResponseDecryptionSettingsCollection();
            if (!isAdd)
            {
                originalDecryptionSettings = new SecurityReader().GetSamlResponseDecryptionSettings(provider.Identity).AssertionDecryptionSettings;
            }

            // addedAssetNames collects the identities of assets created during this call, so later
            // entries with the same certificate name reuse one asset instead of adding another.
            var addedAssetNames = new AssetIdentityCollection();
            foreach (ResponseDecryptionSettings responseDecryptionSettings in settings.AssertionDecryptionSettings)
            {
                if (responseDecryptionSettings.CertificateChanged)
                {
                    // sameNameAsset comes from another entry in the current list that already has
                    // an asset id different from this entry's but the same certificate name; it is
                    // null when no such entry exists. For example, if new entries E1 and E2 are
                    // both named x, E1 gets new id G, and E2 then finds E1 here and is given G.
                    AssetIdentity sameNameAsset = settings.AssertionDecryptionSettings.Find((ResponseDecryptionSettings item) =>
                    {
                        return !string.IsNullOrEmpty(item.CertificateAsset.Id)
                               && item.CertificateAsset.Id != responseDecryptionSettings.CertificateAsset.Id
                               && item.CertificateAsset.Name == responseDecryptionSettings.CertificateAsset.Name;
                    })?.CertificateAsset;

                    this.SaveResponseDecryptionCertificate(provider.Identity, responseDecryptionSettings, addedAssetNames, sameNameAsset);
                    responseDecryptionSettings.CertificateChanged = false;
                }

                // Passwords follow the same rule as the signing password: a changed one is
                // encrypted with the server key and its flag cleared.
                if (responseDecryptionSettings.PasswordChanged)
                {
                    string key = RepositoryFactory.CreateServerRepository().GetSecurityKey();
                    responseDecryptionSettings.CertificatePassword = responseDecryptionSettings.EncryptCertificatePassword(key);
                    responseDecryptionSettings.PasswordChanged = false;
                }
                else if (responseDecryptionSettings.CertificatePassword == "***************")
                {
                    // An unchanged password equal to the literal is restored from the original
                    // entry that has the same certificate asset id.
                    responseDecryptionSettings.CertificatePassword = originalDecryptionSettings.Find((ResponseDecryptionSettings item) => item.CertificateAsset.Id == responseDecryptionSettings.CertificateAsset.Id).CertificatePassword;
                }
            }

            // Original entries whose asset id no current entry uses have their asset deleted. This
            // loop runs after the one above, so ids just assigned to reused assets count as still
            // in use. deletedAssetIds keeps an asset shared by several original entries from being
            // deleted twice.
            var deletedAssetIds = new StringCollection();
            foreach (ResponseDecryptionSettings currentResponseDecryption in originalDecryptionSettings)
            {
                if (settings.AssertionDecryptionSettings.Find((ResponseDecryptionSettings item) => { return item.CertificateAsset.Id == currentResponseDecryption.CertificateAsset.Id; }) == null
                    && !deletedAssetIds.Contains(currentResponseDecryption.CertificateAsset.Id))
                {
                    new AssetWriter().DeleteAssetIfExists(currentResponseDecryption.CertificateAsset);
                    deletedAssetIds.Add(currentResponseDecryption.CertificateAsset.Id);
                }
            }
        }

        private void SaveSignatureCertificate(AuthenticationProvider provider, bool isAdd)
        {
            SignatureSettings settings = provider.Settings.SamlRequestSignatureSettings;
            if (settings.Certificate != null)
            {
                // Validation runs before any asset is written, so an unreadable certificate or a
                // wrong password throws SigningCertificateInvalid with nothing stored.
                this.ValidateCertificate(settings.Certificate, settings.CertificatePassword, ErrorCode.SigningCertificateInvalid);
                Asset asset = new Asset();
                // asset.Identity is the same object as settings.CertificateAsset, so the Id
                // assigned below is also the asset's id when AddAsset runs.
                asset.Identity = settings.CertificateAsset;
                asset.AssetData = settings.Certificate;
                asset.Category = new CategoryIdentity() { Id = "201F370CA5164F76ADDD8EEEFF666AF7" };

                // An empty Id means no asset is stored yet, so a new GUID id is generated and the
                // asset added. On update, the previously stored signing asset is then deleted,
                // since its id differs from the fresh one.
                if (string.IsNullOrEmpty(settings.CertificateAsset.Id))
                {
                    settings.CertificateAsset.Id = BinaryConverter.GenerateGuid();
                    new AssetWriter().AddAsset(asset, false);

                    // If it is an add function, we dont want to delete old assets
                    if (!isAdd)
                    {
                        this.DeleteAssociatedSigningCertificateAsset(provider.Identity, settings.CertificateAsset);
                    }
                }
                else
                {
                    // A non-empty Id overwrites the existing asset's data in place.
                    new AssetWriter().UpdateAsset(asset, false, false);
                }

                // Clearing the bytes keeps them out of the provider record that is written after
                // the settings are saved.
                settings.Certificate = null;
            }
            else
            {
                // A changed setting with no certificate means removal, so any signing asset
                // recorded for the stored provider is deleted.
                this.DeleteAssociatedSigningCertificateAsset(provider.Identity, null);
            }
        }

        private void SaveResponseDecryptionCertificate(AuthenticationProviderIdentity providerIdentity, ResponseDecryptionSettings responseDecryptionSettings, AssetIdentityCollection addedAssetNames, AssetIdentity sameNameAsset)
        {
            // Unlike the signing path, a null certificate does nothing here; the caller's cleanup
            // loop removes decryption assets that are no longer referenced.
            if (responseDecryptionSettings.Certificate != null)
            {
                this.ValidateCertificate(responseDecryptionSettings.Certificate, responseDecryptionSettings.CertificatePassword, ErrorCode.DecryptingCertError);
                Asset asset = new Asset();
                asset.Identity = responseDecryptionSettings.CertificateAsset;
                asset.AssetData = responseDecryptionSettings.Certificate;
                asset.Category = new CategoryIdentity() { Id = "201F370CA5164F76ADDD8EEEFF666AF7" };

                if (string.IsNullOrEmpty(responseDecryptionSettings.CertificateAsset.Id))
                {
                    // Reuse is tried in this order: an asset added earlier in this call with the
                    // same name, then sameNameAsset from the caller, and only otherwise a new
                    // asset. In the reuse cases this entry's bytes are validated but not written,
                    // and the entry points at the existing asset.
                    var sameNameAssetIdentity = addedAssetNames.Find((AssetIdentity item) => { return item.Name == asset.Identity.Name; });
                    if (sameNameAssetIdentity != null)
                    {
                        responseDecryptionSettings.CertificateAsset.Id = sameNameAssetIdentity.Id;
                    }
                    else if (sameNameAsset != null)
                    {
                        responseDecryptionSettings.CertificateAsset.Id = sameNameAsset.Id;
                    }
                    else
                    {
                        responseDecryptionSettings.CertificateAsset.Id = BinaryConverter.GenerateGuid();
                        new AssetWriter().AddAsset(asset, false);
                        // Recording the identity lets later entries in the same save match this
                        // name.
                        addedAssetNames.Add(asset.Identity);
                    }
                }
                else
                {
                    // An entry that already has an asset id overwrites that asset's data in place.
                    new AssetWriter().UpdateAsset(asset, false, false);
                }

                responseDecryptionSettings.Certificate = null;
            }
        }

        private void ValidateCertificate(byte[] certificate, string password, ErrorCode errorCode)
        {
            try
            {
                // The certificate object is built only to check that the bytes load with the
                // password, and it is disposed at once. A CryptographicException becomes a user
                // exception with the caller's error code, while other exception types pass through
                // unchanged.
                using (var cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(certificate, password))
                {
                }
            }
            catch (System.Security.Cryptography.CryptographicException ex)
            {
                throw ExceptionHandler.CreateUserException(errorCode, ex);
            }
        }

        private void DeleteAssociatedSigningCertificateAsset(AuthenticationProviderIdentity provider, AssetIdentity newAsset = null)
        {
            var settingsReader = new SecurityReader();
            // The stored provider is read, not the one being saved, so the id found is the one
            // recorded before this update.
            var authenticationProvider = settingsReader.GetAuthenticationProvider(provider);

            AssetIdentity assetId = authenticationProvider.Settings.SamlRequestSignatureSettings.CertificateAsset;
            if (!string.IsNullOrEmpty(assetId.Id))
            {
                // The stored asset is kept only when its id matches newAsset's. When newAsset is
                // null, the stored asset is deleted whenever an id is recorded.
                if (newAsset == null || assetId.Id != newAsset.Id)
                {
                    new AssetWriter().DeleteAssetIfExists(assetId);
                }
            }
        }

        /// <summary>
        /// Removes the assets the stored provider references: the signing asset when its id is
        /// non-empty, and each decryption asset once. deletedAssetIds skips ids that were already
        /// deleted when several entries share one asset.
        /// </summary>
        private void DeleteAssociatedCertificateAssets(AuthenticationProviderIdentity provider)
        {
            var settingsReader = new SecurityReader();
            var authenticationProvider = settingsReader.GetAuthenticationProvider(provider);

            AssetIdentity assetId = authenticationProvider.Settings.SamlRequestSignatureSettings.CertificateAsset;
            if (!string.IsNullOrEmpty(assetId.Id))
            {
                new AssetWriter().DeleteAssetIfExists(assetId);
            }

            // A null ResponseDecryption or a null entry list leaves no decryption assets to
            // remove.
            if (authenticationProvider.Settings.ResponseDecryption != null && authenticationProvider.Settings.ResponseDecryption.AssertionDecryptionSettings != null)
            {
                var deletedAssetIds = new StringCollection();
                foreach (ResponseDecryptionSettings responseDecryptionSettings in authenticationProvider.Settings.ResponseDecryption.AssertionDecryptionSettings)
                {
                    if (!deletedAssetIds.Contains(responseDecryptionSettings.CertificateAsset.Id))
                    {
                        new AssetWriter().DeleteAssetIfExists(responseDecryptionSettings.CertificateAsset);
                        deletedAssetIds.Add(responseDecryptionSettings.CertificateAsset.Id);
                    }
                }
            }
        }
    }
}
