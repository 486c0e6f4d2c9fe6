namespace Agility.Sdk.Model.Interfaces.Services
{
    using Agility.Sdk.Model.Client;
    using Agility.Sdk.Model.Forms;
    using Agility.Sdk.Model.Resources;
    using Agility.Sdk.Model.Security;
    using Agility.Sdk.Model.Users;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Integration.Common.ErrorHandling;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// the specific calls for the client
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Ng", Justification = "should start with Ng")]
    [ServiceContract(Name = "INgClientService", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public interface INgClientService
    {
        /// <summary>
        /// Logs on with password
        /// </summary>
        /// <param name="userIdentityWithPassword">the identity and password</param>
        /// <returns>the session with acl types</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NgClientSession LogOnWithPassword(UserIdentityWithPassword userIdentityWithPassword);

        /// <summary>
        /// Log on using windows authentication
        /// </summary>
        /// <param name="logOnProtocol">weter to logon as Designer, Client or Service</param>
        /// <param name="unconditionalLogOn">should an unconditional log on occur</param>
        /// <param name="checkForSecureSession">whether to check for secure session</param>
        /// <returns>the session with acl types</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NgClientSession LogOnUsingWindowsAuthentication(short logOnProtocol, bool unconditionalLogOn, bool checkForSecureSession);

        /// <summary>
        /// validate the session
        /// </summary>
        /// <param name="aclTypes">the Acl types</param>
        /// <param name="permissionType">the permission to evaluate true, false or inconclusive</param>
        /// <returns>the new session if one is needed</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NgClientSession ValidateSession(AclTypeCollection aclTypes, PermissionType permissionType);

        /// <summary>
        /// log the current tenant session off
        /// </summary>
        /// <returns>the new tenant or empty string</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string LogOff();

        /// <summary>
        /// validates the feature availability for the current session.
        /// </summary>
        /// <param name="recoveryModeSessionId">the session.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ValidateRecoveryModeSession(string recoveryModeSessionId);

        /// <summary>
        /// Logs a user on and gives back a session.
        /// </summary>
        /// <param name="userIdentityWithPassword">the user identity with password.</param>
        /// <returns>the session</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NgClientSession RecoveryLogOnWithPassword(UserIdentityWithPassword userIdentityWithPassword);

        /// <summary>
        /// Gets the client worker resource
        /// </summary>
        /// <param name="resourceIdentity">the resource identity</param>
        /// <returns>the client worker resource</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClientWorkerResource GetClientWorkerResource(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Get form supporting data
        /// </summary>
        /// <param name="securityTokenFilter">the security token filter</param>
        /// <returns>the supporting data</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormSupportingData GetFormSupportingData(SecurityTokenFilter securityTokenFilter);

        /// <summary>
        /// Get Resources
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="resourceFilter">the resource filter</param>
        /// <param name="resourceIconSettings">the resource icon settings</param>
        /// <param name="maxNumberToRetrieve">the max number to retrieve</param>
        /// <returns>the resource summaries</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResourceSummaryCollection GetResources(string sessionId, ResourceFilter2 resourceFilter, ResourceIconSettings resourceIconSettings, int maxNumberToRetrieve);

        /// <summary>
        /// Gets the group resource members
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="resourceIdentity">the resource identity</param>
        /// <param name="maxNumberToRetrieve">the max number to retrieve</param>
        /// <returns>the resource summaries</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResourceSummaryCollection GetGroupResourceMembers(string sessionId, ResourceIdentity resourceIdentity, int maxNumberToRetrieve);

        /// <summary>
        /// Saves the user's default designer
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="defaultDesigner">the default designer</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveDefaultDesigner(string sessionId, short defaultDesigner);
    }
}
