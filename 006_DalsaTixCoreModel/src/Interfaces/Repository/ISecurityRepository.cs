#region Namespaces

using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;

#endregion

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Interface to handle all operations related to Security Roles and Security Tokens.
    /// </summary>
    public interface ISecurityRepository
    {
        #region AccessControlList related apis

        /// <summary>
        /// Method to IsAccessPermitted for the Resource.
        /// </summary>
        /// <param name="resourceIdentity"></param>
        /// <param name="aclType"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL",
            Justification = "iOS is a technology platform")]
        PermissionType GetACLPermission(ResourceIdentity resourceIdentity, AclType aclType);

        /// <summary>
        /// Method to Add ACL Data 
        /// </summary>
        /// <param name="securityTokenCollection"></param>
        /// <param name="aclType"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL",
            Justification = "iOS is a technology platform")]
        void AddACLData(ACLSecurityTokenCollection securityTokenCollection, AclType aclType);

        /// <summary>
        /// Method to Get ACL Data 
        /// </summary>
        /// <param name="aclType"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL",
            Justification = "iOS is a technology platform")]
        ACLSecurityTokenCollection GetACLByType(AclType aclType);

        /// <summary>
        /// Method to Add Security Role
        /// </summary>
        /// <param name="securityRole"></param>
        /// <returns></returns>
        SecurityRoleIdentity AddSecurityRole(SecurityRole securityRole);

        /// <summary>
        /// Method to Add Security Token
        /// </summary>
        /// <param name="securityToken"></param>
        /// <returns></returns>
        SecurityTokenIdentity AddSecurityToken(SecurityToken securityToken);

        /// <summary>
        /// Method to Add Authentication provider
        /// </summary>
        /// <param name="authenticationProvider"></param>
        /// <returns></returns>
        AuthenticationProviderIdentity AddAuthenticationProvider(AuthenticationProvider authenticationProvider);

        /// <summary>
        /// Returns a list of security tokens with the specified filter.
        /// </summary>
        /// <param name="resourceId">resource Id for which security tokens are required</param>
        /// <param name="groupsList">list of groups in which the resource lies</param>
        /// <returns>Collection of Securitytokens </returns>
        SolutionSecurityTokenIdentityCollection GetSecurityTokensForResource(string resourceId,
            ResourceIdentityCollection groupsList);

        /// <summary>
        /// Method to Delete Security Role
        /// </summary>
        /// <param name="securityRoleIdentity"></param>
        void DeleteSecurityRole(SecurityRoleIdentity securityRoleIdentity);

        /// <summary>
        /// Method to Delete Security Token
        /// </summary>
        /// <param name="securityTokenIdentity"></param>
        void DeleteSecurityToken(SecurityTokenIdentity securityTokenIdentity);

        /// <summary>
        /// Method to Delete Authentication Provider
        /// </summary>
        /// <param name="authenticationProviderIdentity"></param>
        void DeleteAuthenticationProvider(AuthenticationProviderIdentity authenticationProviderIdentity);

        /// <summary>
        /// Returns the security role with the specified GUID
        /// </summary>
        /// <param name="securityRoleIdentity"></param>
        /// <returns></returns>
        SecurityRole GetSecurityRole(SecurityRoleIdentity securityRoleIdentity);

        /// <summary>
        /// Returns a list of security roles
        /// </summary>
        /// <returns></returns>
        SecurityRoleCollection GetSecurityRoles(SecurityRoleFilter securityRoleFilter);

        /// <summary>
        /// Returns a SecurityToken with the specified id.
        /// </summary>
        /// <param name="securityTokenIdentity"></param>
        /// <returns></returns>
        SecurityToken GetSecurityToken(SecurityTokenIdentity securityTokenIdentity);

        /// <summary>
        /// Returns a list of security tokens with the specified filter.
        /// </summary>
        /// <param name="resourceId">Resource ID of the resource that has the security tokens associated with it</param>
        /// <param name="securityTokenFilter">The filter for the security tokens</param>
        /// <returns>Collection of Securitytokens </returns>
        SecurityTokenCollection GetSecurityTokens(string resourceId, SecurityTokenFilter securityTokenFilter);

        /// <summary>
        /// Returns the specified Authentication Provider
        /// </summary>
        /// <param name="authenticationProviderIdentity"></param>
        /// <returns></returns>
        AuthenticationProvider GetAuthenticationProvider(
            AuthenticationProviderIdentity authenticationProviderIdentity);

        /// <summary>
        /// Returns a list of Authentication Providers
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "By Design")]
        AuthenticationProviderIdentityCollection GetAuthenticationProvidersSummary();

        /// <summary>
        /// Returns a list of Authentication Providers
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "By Design")]
        AuthenticationProviderCollection GetAuthenticationProviders(AuthenticationProviderFilter providerFilter);

        /// <summary>
        /// Returns a list of Authentication Providers
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This is Okay")]
        AuthenticationProviderCollection GetAuthenticationProvidersSettings();


        /// <summary>
        /// Updates a SecurityRole with new data, and sets the rollback log.
        /// </summary>
        /// <param name="securityRole"></param>
        /// <param name="getRollbackLogData"></param>
        /// <returns></returns>
        SecurityRole UpdateSecurityRole(SecurityRole securityRole, bool getRollbackLogData);

        /// <summary>
        /// Updates a security token
        /// </summary>
        /// <param name="securityToken"></param>
        /// <param name="getRollbackLogData"></param>
        /// <returns></returns>
        SecurityToken UpdateSecurityToken(SecurityToken securityToken, bool getRollbackLogData);

        /// <summary>
        /// Updates an authentication provider
        /// </summary>
        /// <param name="authenticationProvider"></param>
        void UpdateAuthenticationProvider(AuthenticationProvider authenticationProvider);

        /// <summary>
        /// Checks if Security Token in in Use
        /// </summary>
        /// <param name="securityTokenIdentity"></param>
        /// <returns></returns>
        bool IsSecurityTokenInUse(SecurityTokenIdentity securityTokenIdentity);


        /// <summary>
        /// Gets the resource AC ls.
        /// </summary>
        /// <param name="resourceIdentity">Resource identity for the ACL</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name",
            Justification = "For Now no change in method name")]
        ResourceAclCollection GetResourceACLs(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Returns a list of security roles to export.
        /// </summary>
        /// <returns></returns>
        SecurityRoleCollection GetSecurityRolesToExport(StringCollection securityTokenIds, bool includeRoleMembers);

        /// <summary>
        /// Returns a list of security tokens to export.
        /// </summary>
        /// <returns></returns>
        SecurityTokenCollection GetSecurityTokensToExport(StringCollection securityTokenIds);

        /// <summary>
        /// Get has access resource ACL for the Access control.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="aclType">Type of the ACL.</param>
        /// <returns></returns>
        PermissionType GetHasAccessResourceACL(ResourceIdentity resourceIdentity, AclType aclType);

        #endregion

        #region Resource Access related apis

        /// <summary>
        /// This method returns the captureresource ACL
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACLs",
            Justification = "ACL is a technical term")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "acl",
            Justification = "ACL is a technical term")]
        ResourceAclCollection GetCaptureResourceACLs(ResourceIdentity resourceIdentity,
            AclTypeCollection aclTypeCollection);

        /// <summary>
        /// Add resource access token.
        /// </summary>
        /// <param name="resourceAccessTokens">Resource Access Tokens</param>
        /// <param name="ownerId">Id of resource or capture object owner</param>
        /// <param name="version">Version of the resource or capture object</param>
        void AddResourceAccessTokens(ResourceAccessCollection resourceAccessTokens, string ownerId,
            double version);

        /// <summary>
        /// Gets resource access token for request resource or capture item
        /// </summary>
        /// <param name="ownerId">Identity of the owner solution, task or class etc.</param>
        /// <param name="version">Required version of the resource.</param>
        /// <returns>ResourceAccessCollection</returns>
        ResourceAccessCollection GetResourceAccessTokens(string ownerId, double version);

        /// <summary>
        /// Delete resource access tokens for a access type.
        /// </summary>
        /// <param name="ownerId">Id of resource or capture object owner</param>
        /// <param name="version">Version of the resource or capture object</param>
        /// <param name="accessType">Access type.</param>
        void DeleteResourceAccessTokensForType(string ownerId, double version, AccessType accessType);

        /// <summary>
        /// Deletes resource access tokens for the resource or capture item.
        /// </summary>
        /// <param name="ownerId">Id of resource or capture object owner</param>
        /// <param name="version">Version of the resource or capture object</param>
        /// <param name="deletePreviousVersions">Whether to delete existing records with different versions</param>
        void DeleteResourceAccessTokens(string ownerId, double version, bool deletePreviousVersions);

        /// <summary>
        /// Get resource artifact permission for resource or capture item
        /// </summary>
        /// <param name="resourceIdentity">Identity of the resource.</param>
        /// <param name="accessType">Type of the access artifact.</param>
        /// <param name="artifactId">Artifact ID</param>
        /// <param name="version">Version of the resource or artifact</param>
        /// <returns></returns>
        PermissionType GetResourceArtifactPermission(ResourceIdentity resourceIdentity, AccessType accessType, string artifactId, double version);

        #region SAML Methods

        /// <summary>
        /// Method to Get Signature Settings
        /// </summary>
        /// <param name="providerIdentity">Identity of Provider</param>
        /// <returns></returns>
        SignatureSettings GetSamlSignatureSettings(AuthenticationProviderIdentity providerIdentity);

        /// <summary>
        /// Method to GetDecryption Settings
        /// </summary>
        /// <param name="providerIdentity">Identity of Provider</param>
        /// <returns></returns>
        ResponseDecryption GetSamlResponseDecryptionSettings(AuthenticationProviderIdentity providerIdentity);

        /// <summary>
        /// Encrypts entire AP table with new security key.
        /// </summary>
        /// <param name="oldSecurityKey">The old security key.</param>
        /// <param name="newSecurityKey">The new security key.</param>
        void EncryptAuthenticationProviders(string oldSecurityKey, string newSecurityKey);

        #endregion

        #endregion
    }
}
