using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using DalsaTix.Core.Model.Client;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Users;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Interfaces.Services {
    /// <summary>
    /// Interface representing the NgClient Service
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Ng", Justification = "name should start with Ng")]
    [ServiceContract]
    public interface INgClientService {
        /// <summary>
        /// Logons using windows authentication.
        /// </summary>
        /// <param name="clientIdentity">The client identity.</param>
        /// <param name="windowsAuthenticationFailed">If true, user will be asked to logon without windows authentication.</param>
        /// <returns>The ng client session.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NgClientSession LogOnUsingWindowsAuthentication(ClientIdentity clientIdentity, bool windowsAuthenticationFailed);

        /// <summary>
        /// Logon using a password.
        /// </summary>
        /// <param name="userIdentityWithPassword">User identity with password.</param>
        /// <returns>The ng client session.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NgClientSession LogOnWithPassword(UserIdentityWithPassword userIdentityWithPassword);

        /// <summary>
        /// Validate the session is valid for the user identity and that they have the necessary permission to perform such action.
        /// </summary>
        /// <param name="aclTypes">The acl types.</param>
        /// <param name="permissionType">The permission type.</param>
        /// <returns>The ng client session.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NgClientSession ValidateSession(AclTypeCollection aclTypes, PermissionType permissionType);

        /// <summary>
        /// Log the user off using the session identity.
        /// </summary>
        /// <returns>The user display name.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string LogOff();

        /// <summary>
        /// Validates the recovery mode session using the recovery mode session identity.
        /// </summary>
        /// <param name="recoveryModeSessionId">The recovery mode session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ValidateRecoveryModeSession(string recoveryModeSessionId);

        /// <summary>
        /// Logon in recovery mode.
        /// </summary>
        /// <param name="userIdentityWithPassword">The user identity with password.</param>
        /// <returns>The ng client session.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NgClientSession RecoveryLogOnWithPassword(UserIdentityWithPassword userIdentityWithPassword);

        /// <summary>
        /// Gets the client worker service for a specified resource (currently not Report Resource).
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>Client worker resource.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClientWorkerResource GetClientWorkerResource(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets the form supporting data, along with the supporting for start from email/folder view is requested.
        /// </summary>
        /// <param name="securityTokenFilter">The security token file.</param>
        /// <returns>Form supporting data.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormSupportingData GetFormSupportingData(SecurityTokenFilter securityTokenFilter);

        /// <summary>
        /// Saves the default designer setting for the user
        /// </summary>
        /// <param name="sessionId">The session id. This parameter can be set to null or empty string for operations that do not require securing.</param>
        /// <param name="defaultDesigner">The new default designer.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveDefaultDesigner(string sessionId, short defaultDesigner);
    }
}
