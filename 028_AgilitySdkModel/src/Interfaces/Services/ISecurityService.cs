using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using DalsaTix.Integration.Common.ErrorHandling;
using Agility.Sdk.Model.Authentication;
using Agility.Sdk.Model.Security;
using Agility.Sdk.Model.Server;
using Resources = Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.Interfaces.Services
{
    /// <summary>
    /// Service contract to handle Security functionality like Security Token Security Role and Authentication Provider
    /// </summary>
    [ServiceContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "ISecurityService")]
    public interface ISecurityService
    {
        /// <summary>
        /// Gets the ACL permission.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="aclType">ACL type.</param>
        /// <returns>ACL value</returns>
        [OperationContract(Name = "GetACLPermission")]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "iOS is a technology platform")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        short GetACLPermission(string sessionId, Resources.ResourceIdentity resourceIdentity, short aclType);

        /// <summary>
        /// This method is used to Get the entire SecurityRole object
        /// </summary>
        /// <param name="sessionId">string.Session Id</param>
        /// <param name="securityRoleIdentity">The security role identity.</param>
        /// <returns>Security Role</returns>
        [OperationContract(Name = "GetSecurityRole")]
        [FaultContract(typeof(CustomExceptionDetail))]
        SecurityRole GetSecurityRole(string sessionId, SecurityRoleIdentity securityRoleIdentity);

        /// <summary>
        /// This method is used to Get the entire SecurityToken object
        /// </summary>
        /// <param name="sessionId">string.Session Id</param>
        /// <param name="securityTokenIdentity">The security token identity.</param>
        /// <returns>Security Token</returns>
        [OperationContract(Name = "GetSecurityToken")]
        [FaultContract(typeof(CustomExceptionDetail))]
        SecurityToken GetSecurityToken(string sessionId, SecurityTokenIdentity securityTokenIdentity);

        /// <summary>
        /// This method is used to Get the entire AuthenticationProvider object
        /// </summary>
        /// <param name="sessionId">string.Session Id</param>
        /// <param name="authenticationProviderIdentity">The authentication provider identity.</param>
        /// <returns>AuthenticationProvider</returns>
        [OperationContract(Name = "GetAuthenticationProvider")]
        [FaultContract(typeof(CustomExceptionDetail))]
        AuthenticationProvider GetAuthenticationProvider(string sessionId, AuthenticationProviderIdentity authenticationProviderIdentity);

        /// <summary>
        /// This method is used to Get SecurityTokens from the DB for a particular filter
        /// </summary>
        /// <param name="sessionId">Unique Session Id</param>
        /// <param name="securityTokenFilter">The security token filter.</param>
        /// <returns>SecurityTokenCollection</returns>
        [OperationContract(Name = "GetSecurityTokens")]
        [FaultContract(typeof(CustomExceptionDetail))]
        SecurityTokenCollection GetSecurityTokens(string sessionId, SecurityTokenFilter securityTokenFilter);

        /// <summary>
        /// Retrieves all Authentication Providers
        /// </summary>
        /// <param name="sessionId">Unique Session Id</param>
        /// <returns>AuthenticationProviderCollection</returns>
        [OperationContract(Name = "GetAuthenticationProviders")]
        [FaultContract(typeof(CustomExceptionDetail))]
        AuthenticationProviderCollection GetAuthenticationProviders(string sessionId);

        /// <summary>
        /// Retrieves all Authentication Provider Summaries
        /// </summary>
        /// <param name="sessionId">string.Session Id</param>
        /// <returns>AuthenticationProviderIdentityCollection</returns>
        [OperationContract(Name = "GetAuthenticationProvidersSummary")]
        [FaultContract(typeof(CustomExceptionDetail))]
        AuthenticationProviderIdentityCollection GetAuthenticationProvidersSummary(string sessionId);

        /// <summary>
        /// This method is used to Get SecurityRole from the DB for a particular securityToken
        /// </summary>
        /// <param name="sessionId">Unique session Id</param>
        /// <param name="securityRoleFilter">Security Role Filter</param>
        /// <returns>SecurityRoleCollection</returns>
        [OperationContract(Name = "GetSecurityRoles")]
        [FaultContract(typeof(CustomExceptionDetail))]
        SecurityRoleCollection GetSecurityRoles(
            string sessionId,
            SecurityRoleFilter securityRoleFilter);

        /// <summary>
        /// This method is used to Insert SecurityRole into the DB
        /// </summary>
        /// <param name="sessionId">Unique session Id</param>
        /// <param name="securityRole">Security Role object</param>
        /// <returns>SecurityRoleIdentity object</returns>
        [OperationContract(Name = "AddSecurityRole")]
        [FaultContract(typeof(CustomExceptionDetail))]
        SecurityRoleIdentity AddSecurityRole(string sessionId, SecurityRole securityRole);

        /// <summary>
        /// This method is used to Insert SecurityToken into the DB
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="securityToken">Security Token object</param>
        /// <returns>The SecurityTokenIdentity object</returns>
        [OperationContract(Name = "AddSecurityToken")]
        [FaultContract(typeof(CustomExceptionDetail))]
        SecurityTokenIdentity AddSecurityToken(string sessionId, SecurityToken securityToken);

        /// <summary>
        /// This method is used to Insert AuthenticationProvider into the DB
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="authenticationProvider">AuthenticationProvider object</param>
        /// <returns>AuthenticationProviderIdentity object</returns>
        [OperationContract(Name = "AddAuthenticationProvider")]
        [FaultContract(typeof(CustomExceptionDetail))]
        AuthenticationProviderIdentity AddAuthenticationProvider(string sessionId, AuthenticationProvider authenticationProvider);

        /// <summary>
        /// This method is used to Delete Security Role from the DB
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="securityRoleIdentity">Security Role Identity object</param>
        [OperationContract(Name = "DeleteSecurityRole")]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSecurityRole(string sessionId, SecurityRoleIdentity securityRoleIdentity);

        /// <summary>
        /// This method is used to Delete SecurityToken from the DB
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="securityTokenIdentity">Security Token Identity object</param>
        [OperationContract(Name = "DeleteSecurityToken")]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSecurityToken(string sessionId, SecurityTokenIdentity securityTokenIdentity);

        /// <summary>
        /// This method is used to Delete AuthenticationProvider from the DB
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="authenticationProviderIdentity">AuthenticationProvider Identity object</param>
        [OperationContract(Name = "DeleteAuthenticationProvider")]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteAuthenticationProvider(string sessionId, AuthenticationProviderIdentity authenticationProviderIdentity);

        /// <summary>
        /// This method is used to Update SecurityRole into the DB
        /// </summary>
        /// <param name="sessionId">string.Session Id</param>
        /// <param name="securityRole">SecurityRole object</param>
        [OperationContract(Name = "UpdateSecurityRole")]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSecurityRole(string sessionId, SecurityRole securityRole);

        /// <summary>
        /// This method is used to Update SecurityToken into the DB
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="securityToken">SecurityToken object</param>
        [OperationContract(Name = "UpdateSecurityToken")]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSecurityToken(string sessionId, SecurityToken securityToken);

        /// <summary>
        /// This method is used to Update AuthenticationProvider into the DB
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="authenticationProvider">AuthenticationProvider object</param>
        [OperationContract(Name = "UpdateAuthenticationProvider")]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateAuthenticationProvider(string sessionId, AuthenticationProvider authenticationProvider);

        /// <summary>
        /// Gets the resource ACL info.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>ResourceAclCollection</returns>
        [OperationContract]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACLs", Justification = "ACL is a technology platform")]
        [FaultContract(typeof(CustomExceptionDetail))]
        Resources.ResourceAclCollection GetResourceACLs(string sessionId, Resources.ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets acl info.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="aclType">Type of the acl.</param>
        /// <returns>ResourceAclCollection</returns>
        [OperationContract]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "ACL is a technology platform")]
        [FaultContract(typeof(CustomExceptionDetail))]
        Resources.ResourceAclCollection GetACLInfo(string sessionId, short aclType);

        /// <summary>
        /// Saves the acl info.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="aclInfo">The acl info.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveAclInfo(string sessionId, Resources.ResourceAclCollection aclInfo);

        /// <summary>
        /// This method is used to Get the SecurityToken identities which are assigned for a particular resource.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>The SecurityTokenIdentity collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SecurityTokenIdentityCollection GetSecurityTokensForResource(string sessionId);

        /// <summary>
        /// Gets acl info.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>ResourceAclCollection</returns>
        [OperationContract]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "ACL is a technology platform")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        [FaultContract(typeof(CustomExceptionDetail))]
        Resources.ResourceAclCollection GetCaptureACLInfo(string sessionId);

        /// <summary>
        /// This method is used to encrypt strings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="unencryptedData">Collection of unencrypted string data which needs to be encrypted</param>
        /// <returns>StringCollection with encrypted data</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection EncryptStrings(string sessionId, StringCollection unencryptedData);
    }
}
