using System.ServiceModel;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Every operation takes sessionId as its first argument, so each call is authorised on its own
    /// rather than through channel state. Operations that declare the fault contract report server
    /// errors to the client as CustomExceptionDetail. Renaming an operation or changing its
    /// parameters changes the wire contract, and clients must regenerate their proxies.
    /// </summary>
    [ServiceContract]
    public interface ISecurityService
    {
        /// <summary>
        /// Get ACL Permission.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="resourceIdentity">Refernece the resource.</param>
        /// <param name="aclType">Reference the ACLType.</param>
        /// <returns>Returns the Permissions bit.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        short GetACLPermission(string sessionId, ResourceIdentity resourceIdentity, short aclType);

        /// <summary>
        /// Add Security Data.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="securityTokenCollection">Securioty Token Collection.</param>
        /// <param name="aclType">Reference the ACLType.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "ACL",
            Justification = "iOS is a technology platform")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddACLData(string sessionId, ACLSecurityTokenCollection securityTokenCollection, short aclType);

        /// <summary>
        /// Add Entry.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="userId">Ref user.</param>
        /// <param name="type">Ref type.</param>
        /// <param name="securityTokenCollection">Security Token Collection.</param>
        /// <returns>Returns true if entry added otherwise false.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1045:Does Not Require ReferenceParameter",
            Justification = "Mathed should return two return types")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool AddEntry(string sessionId, string userId, short type, ref ACLSecurityTokenCollection securityTokenCollection);

        /// <summary>
        /// Because the token collection is passed by ref, WCF sends it in the request and returns
        /// the server's version in the reply. Callers must use the returned collection rather than
        /// the one they passed in. The CA1045 suppression exists because the operation hands back
        /// this collection in place of a return value. Removing ref changes the message shape and
        /// breaks existing clients.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1045:Does Not Require ReferenceParameter",
            Justification = "Mathed should return two return types")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ChangeEntry(string sessionId, string userId, short type, ref ACLSecurityTokenCollection securityTokenCollection);

        /// <summary>
        /// Unlike AddEntry and ChangeEntry, this operation takes the collection by value and
        /// returns the updated collection. Callers must replace their copy with the return value,
        /// because changes made on the server are not written back to the argument.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ACLSecurityTokenCollection DeleteEntry(string sessionId, string userId, ACLSecurityTokenCollection securityTokenCollection);

        /// <summary>
        /// Get ACL For Resources.
        /// </summary>
        /// <param name="sessionId">Session ID.</param>
        /// <param name="resourceIdentity">Resource Identity.</param>
        /// <returns>Returns ACLSecurity
        /// TokenCollection.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "ACL",
            Justification = "ACL is a technology platform")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ACLSecurityTokenCollection GetACLForResource(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get ACLByType.
        /// </summary>
        /// <param name="sessionId">Ref SessionId.</param>
        /// <param name="aclType">Ref ACLType.</param>
        /// <returns>Returns ACLSecurityTokenCollection.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "ACL",
            Justification = "ACL is a technology platform")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ACLSecurityTokenCollection GetACLByType(string sessionId, short aclType);

        /// <summary>
        /// Gets SecurityRole.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="securityRoleIdentity">Security Role Identity.</param>
        /// <returns>Returns SecutityRole.</returns>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SecurityRole GetSecurityRole(string sessionId, SecurityRoleIdentity securityRoleIdentity);

        /// <summary>
        /// Gets SecurityToken.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="securityTokenIdentity">Security Token Identity.</param>
        /// <returns>Returns SecurityToken.</returns>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SecurityToken GetSecurityToken(string sessionId, SecurityTokenIdentity securityTokenIdentity);

        /// <summary>
        /// Gets Security Tokens for resource.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <returns>Returns Security Tokens for resource.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SolutionSecurityTokenIdentityCollection GetSecurityTokensForResource(string sessionId);

        /// <summary>
        /// Gets SecurityTokens.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="securityTokenFilter">Security Token Filter.</param>
        /// <returns>Returns SecurityTokenCollection.</returns>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SecurityTokenCollection GetSecurityTokens(string sessionId, SecurityTokenFilter securityTokenFilter);

        /// <summary>
        /// Gets AuthenticationProvider.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="authenticationProviderIdentity">Authentication Provider Identity.</param>
        /// <returns>Returns AuthenticationProvider.</returns>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AuthenticationProvider GetAuthenticationProvider(string sessionId, AuthenticationProviderIdentity authenticationProviderIdentity);

        /// <summary>
        /// Gets AuthenticationProviders.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <returns>Returns AuthenticationProviderCollection.</returns>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AuthenticationProviderCollection GetAuthenticationProviders(string sessionId);

        /// <summary>
        /// Gets AuthenticationProvidersSummary.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <returns>Returns AuthenticationProviderIdentityCollection.</returns>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AuthenticationProviderIdentityCollection GetAuthenticationProvidersSummary(string sessionId);

        /// <summary>
        /// Gets SecurityRoles.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="securityRoleFilter">Security Role Filter.</param>
        /// <returns>Returns SecurityRoleCollection.</returns>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SecurityRoleCollection GetSecurityRoles(string sessionId, SecurityRoleFilter securityRoleFilter);

        /// <summary>
        /// Adds SecurityRole.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="securityRole">Security Role.</param>
        /// <returns>Returns SecurityRoleIdentity.</returns>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SecurityRoleIdentity AddSecurityRole(string sessionId, SecurityRole securityRole);

        /// <summary>
        /// Adds SecurityToken.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="securityToken">Security Token.</param>
        /// <returns>Returns SecurityTokenIdentity.</returns>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SecurityTokenIdentity AddSecurityToken(string sessionId, SecurityToken securityToken);

        /// <summary>
        /// Adds AuthenticationProvider.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="authenticationProvider">Authentication Provider.</param>
        /// <returns>Returns AuthenticationProviderIdentity.</returns>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AuthenticationProviderIdentity AddAuthenticationProvider(string sessionId, AuthenticationProvider authenticationProvider);

        /// <summary>
        /// Deletes SecurityRole.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="securityRoleIdentity">Security Role Identity.</param>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSecurityRole(string sessionId, SecurityRoleIdentity securityRoleIdentity);

        /// <summary>
        /// Deletes SecurityToken.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="securityTokenIdentity">Security Token Identity.</param>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSecurityToken(string sessionId, SecurityTokenIdentity securityTokenIdentity);

        /// <summary>
        /// Deletes AuthenticationProvider.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="authenticationProviderIdentity">Security Token Identity.</param>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteAuthenticationProvider(string sessionId, AuthenticationProviderIdentity authenticationProviderIdentity);

        /// <summary>
        /// Updates SecurityRole.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="securityRole">Security Role.</param>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSecurityRole(string sessionId, SecurityRole securityRole);

        /// <summary>
        /// Updates SecurityToken.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="securityToken">Security Token.</param>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSecurityToken(string sessionId, SecurityToken securityToken);

        /// <summary>
        /// Updates AuthenticationProvider.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="authenticationProvider">Authentication Provider.</param>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateAuthenticationProvider(string sessionId, AuthenticationProvider authenticationProvider);

        /// <summary>
        /// Determines if a SecurityToken is in use.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="securityTokenIdentity">Security Token.</param>
        /// <returns>Returns true if in use otherwiseFalse.</returns>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsSecurityTokenInUse(string sessionId, SecurityTokenIdentity securityTokenIdentity);

        /// <summary>
        /// Gets the resource ACLs based on the resource identity.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="resourceIdentity">Resource identity.</param>
        /// <returns>Resource acl collection.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
         "Microsoft.Naming",
         "CA1704:Correct spelling in method name",
         Justification = "For Now no change in method name")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResourceAclCollection GetResourceACLs(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Unlike the other operations, this one declares no FaultContract, so WCF clients cannot
        /// receive a typed FaultException&lt;CustomExceptionDetail&gt; from it. Any
        /// CustomExceptionDetail fault raised here reaches the caller as a general fault. Adding
        /// the attribute changes the contract, so generated proxies must be refreshed.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "ACLs",
            Justification = "ACL is a technology platform")]
        [OperationContract]
        ResourceAclCollection GetCaptureResourceACLs(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets ACLInfo.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="aclType">ACL Type.</param>
        /// <returns>Returns ResourceAclCollection.</returns>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "ACL",
            Justification = "ACL is a technology platform")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResourceAclCollection GetACLInfo(string sessionId, short aclType);

        /// <summary>
        /// Saves ACLInfo.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="resourceAclCollection">Resource Acl Collection.</param>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveAclInfo(string sessionId, ResourceAclCollection resourceAclCollection);

        /// <summary>
        /// This takes only the session, with no ACL type or resource filter, which separates it
        /// from GetACLInfo. CA1024 is suppressed so that it stays a WCF operation: a property
        /// cannot carry OperationContract and could not be called remotely.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
         "Microsoft.Naming",
         "CA1709:IdentifiersShouldBeCasedCorrectly",
         MessageId = "ACL",
         Justification = "ACL is a technology platform")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
         "Microsoft.Design",
         "CA1024:UsePropertiesWhereAppropriate",
         Justification = "This should be a method not a property")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResourceAclCollection GetCaptureACLInfo(string sessionId);

        /// <summary>
        /// Strings are encrypted on the server for the caller's session, so the key never leaves
        /// the server. The returned collection is a separate object from the input; the contract
        /// does not say how its order or count relates to unencryptedData.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection EncryptStrings(string sessionId, StringCollection unencryptedData);

        /// <summary>
        /// Gets the SAML response decryption settings related to the given authentication provider.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="provider">Identity of the authentication provider which SAML response decryption settings to get.</param>
        /// <returns>SAML response decryption settings defining decryption certificates and is related to the given authentication provider.</returns>
        /// <exception cref="CustomException">Thrown, if some error occured during fetching the settings.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResponseDecryption GetSamlResponseDecryptionSettings(string sessionId, AuthenticationProviderIdentity provider);
    }

    /// <summary>
    /// Operations here act on external systems: SMTP, storage nodes and REST endpoints. A fault may
    /// therefore come after part of the work is already done outside the server, so retrying a call
    /// can repeat those effects. As in the security contract, sessionId comes first on every
    /// operation, and failures arrive as CustomExceptionDetail faults.
    /// </summary>
    [ServiceContract]
    public interface IServerIntegrationService
    {
        /// <summary>
        /// Sends the Email.
        /// </summary>
        /// <param name="sessionId">Session token.</param>
        /// <param name="emailInfo">Email info.</param>
        /// <param name="smtpServerName">SMTP Server name.</param>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SendEmail(string sessionId, DalsaTix.Core.Model.Email.EmailInfo emailInfo, string smtpServerName);

        /// <summary>
        /// ExecuteAutoStoreNode.
        /// </summary>
        /// <param name="sessionId">Session token.</param>
        /// <param name="integrationSiteIdentity">Integration SiteIdentity.</param>
        /// <param name="documentId">DocumentID.</param>
        /// <param name="folderId">folder ID.</param>
        /// <param name="fileType">File Type.</param>
        /// <param name="submitRejectedDocuments">Should rejected documents be submitted.</param>
        /// <exception cref="CustomException">Custom Exception.</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ExecuteAutoStoreNode(string sessionId, DalsaTix.Core.Model.Integration.IntegrationSiteIdentity integrationSiteIdentity, string documentId, string folderId, DalsaTix.Core.Model.Enumerations.DocumentFileType fileType, bool submitRejectedDocuments);

        /// <summary>
        /// Executes the Restful web service.
        /// </summary>
        /// <param name="sessionId">Ref sessionId.</param>
        /// <param name="restfulWebService">Ref RestfulWebService.</param>
        /// <param name="restfulWebServiceInputs">Ref RestfulWebserviceInputs.</param>
        /// <param name="expressionVariables">Ref ServiceExpression.</param>
        /// <returns>Returns RestfulWebServiceOutput.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.References.WebServices.RestfulWebServiceOutput ExecuteRestfulWebService(string sessionId, DalsaTix.Core.Model.References.WebServices.RestfulWebService restfulWebService, DalsaTix.Core.Model.References.WebServices.RestfulWebServiceInputCollection restfulWebServiceInputs, DalsaTix.Core.Model.References.WebServices.RestfulServiceExpressionCollection expressionVariables);

        /// <summary>
        /// Executes the Restful web service.
        /// </summary>
        /// <param name="sessionId">Ref sessionId.</param>
        /// <param name="restfulServiceInput">Ref RestfulServiceInput.</param>
        /// <returns>Returns RestfulWebServiceOutputData.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.References.WebServices.RestfulWebServiceOutputData ExecuteRestfulWebService2(
            string sessionId,
            DalsaTix.Core.Model.References.WebServices.RestfulServiceInputData restfulServiceInput);
    }
}
