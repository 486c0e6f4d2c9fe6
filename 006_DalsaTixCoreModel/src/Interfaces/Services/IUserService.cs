namespace DalsaTix.Core.Model.Interfaces.Services
{
    using System.CodeDom;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Authentication;
    using DalsaTix.Core.Model.Authentication.Saml;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// Contains all methods related to user log on and user processes.
    /// </summary>
    [ServiceContract]
    public interface IUserService
    {
        /// <summary>
        /// Called by clients as the first step in establishing a Process Server session.
        /// This method logs the specified user into the Process Server, returning an object describing the newly-established session.
        /// </summary>
        /// <param name="userIdentity">Identifies the user to log on.  The userIdentity.Id property is optional, if a valid userIdentity.Name is supplied.</param>
        /// <param name="authenticationProviderIdentity">Identifies the external (or 'Forms') authentication provider.</param>
        /// <param name="checkIsLogOnWithoutPasswordDisabled">If set to <c>true</c> this method will fail on a Resource that has IsLogOnWithoutPasswordDisabled set to true.</param>
        /// <param name="isSingleSignOnSession">If set to <c>true</c> when the user is using an External (or 'Forms') authentication provider we are performing single sign on for them.
        /// To do this it registers a one-time connector which adds a set of relaybacks to the session which can be reused for a timelimit."
        /// </param>
        /// <param name="loggedOnUserSettings">Client settings for logon user.</param>
        /// <returns>
        /// A session object, required for all subsequent service calls.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Session LogOn(
            UserIdentity userIdentity,
            AuthenticationProviderIdentity authenticationProviderIdentity = null,
            bool checkIsLogOnWithoutPasswordDisabled = false,
            bool isSingleSignOnSession = false,
            LoggedOnUserSettings loggedOnUserSettings = null);

        /// <summary>
        /// This Service method is also provided to log a user onto the Process Server, returning an object describing the newly-established session.
        /// </summary>
        /// <param name="userIdentityWithPassword">The user identity and password this session will be associated with.</param>
        /// <returns>A session object, required for all subsequent service calls.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Session LogOnWithPassword(UserIdentityWithPassword userIdentityWithPassword);

        /// <summary>
        /// This Service method is also provided to log a user onto the Process Server, returning an object describing the newly-established session.
        /// </summary>
        /// <param name="userEmailIdentity">The user identity and email address this session will be associated with.</param>
        /// <param name="authenticationProviderIdentity">The authentication provider identity this session will be associated with.</param>
        /// <param name="checkIsLogOnWithoutPasswordDisabled">If set to <c>true</c> this method will fail on a Resource that has IsLogOnWithoutPasswordDisabled set to true.</param>
        /// <returns>
        /// A session object, required for all subsequent service calls.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Session LogOnWithEmailAddress(
            UserEmailIdentity userEmailIdentity,
            AuthenticationProviderIdentity authenticationProviderIdentity = null,
            bool checkIsLogOnWithoutPasswordDisabled = false);

        /// <summary>
        /// Gets the logged on user name.
        /// </summary>
        /// <param name="sessionId">The session id for the logged on user.</param>
        /// <returns>The logged on userName.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetLoggedOnUserName(string sessionId);

        /// <summary>
        /// Retrieves a collection of summary-level information describing all published or tagged Processes accessible to the currently logged-on user.
        /// </summary>
        /// <param name="sessionId">Identifies the session in which to retrieve the process maps.</param>
        /// <returns>Collection of published or tagged process map summaries.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentityCollection GetMinMapsForUser(string sessionId);

        /// <summary>
        /// Retrieves a collection of information describing all published or tagged Processes accessible to the currently logged-on user.
        /// </summary>
        /// <param name="sessionId">Identifies the session in which to retrieve the process maps.</param>
        /// <param name="accessType">The set of processes you need - <see cref="AccessType"/>.
        /// Note that accessType is ignored by documentManagement as currently all maps are visible which might confuse a user,
        /// but they will be able to open all maps they are given.
        /// True 'who can view these maps' type logic would be expected to be implemented by the UIserver/3rd party developer.</param>
        /// <param name="allVersions">Identifies whether to include versions other than the current version in the list.</param>
        /// <returns>Collection of published or tagged process map summaries.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessDataCollection GetMapsForUser(string sessionId, AccessType accessType, bool allVersions);

        /// <summary>
        /// Retrieves a collection of information describing all published or tagged Processes accessible to the currently logged-on user.
        /// </summary>
        /// <param name="sessionId">Identifies the session in which to retrieve the process maps.</param>
        /// <param name="accessType">The set of processes you need - <see cref="AccessType"/>.
        /// Note that accessType is ignored by documentManagement as currently all maps are visible which might confuse a user,
        /// but they will be able to open all maps they are given.
        /// True 'who can view these maps' type logic would be expected to be implemented by the UIserver/3rd party developer.</param>
        /// <param name="allVersions">Identifies whether to include versions other than the current version in the list.</param>
        /// <param name="categoryIdentity">Category Identity.</param>
        /// <returns>Collection of published or tagged process map summaries.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessDataCollection GetMapsForUserUsingCategory(string sessionId, AccessType accessType, bool allVersions, CategoryIdentity categoryIdentity);

        /// <summary>
        /// This method allows client applications to fetch an array of revisions for a single process instance state.
        /// </summary>
        /// <param name="sessionId">Identifies the session in which to retrieve the process maps.</param>
        /// <param name="accessType">The set of processes you need - <see cref="AccessType"/>.
        /// Note that accessType is ignored by documentManagement as currently all maps are visible which might confuse a user,
        /// but they will be able to open all maps they are given.
        /// True 'who can view these maps' type logic would be expected to be implemented by the UIserver/3rd party developer.</param>
        /// <param name="processType">The type of the Process.</param>
        /// <param name="allVersions">Identifies whether to include versions other than the current version in the list.</param>
        /// <returns>Collection of published or tagged process map summaries.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessDataCollection GetMapsForUserBasedOnType(string sessionId, AccessType accessType, ProcessType processType, bool allVersions);

        /// <summary>
        /// Retrieves a collection of summary-level information describing all published or tagged Processes accessible
        /// to the currently logged-on user and belong to specific category.
        /// </summary>
        /// <param name="sessionId">Identifies the session in which to retrieve the process maps.</param>
        /// <param name="processType">The type of the Process.</param>
        /// <param name="categoryIdentity">Category Identity.</param>
        /// <returns>Collection of published or tagged process map summaries.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentityCollection GetMinMapsForUserUsingCategory(string sessionId, ProcessType processType, CategoryIdentity categoryIdentity);

        /// <summary>
        /// Call this to close down a Process Server session with a logged (or not) in User.
        /// </summary>
        /// <param name="sessionId">Identifies the session to terminate.</param>
        /// <param name="logOnStateType">The log on state the session will be in after the call is complete.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LogOff(string sessionId, LogonStateType logOnStateType = LogonStateType.LoggedOn);

        /// <summary>
        /// Gets the federated authentication sign out URL.
        /// </summary>
        /// <param name="providerIdentity">The provider identity.</param>
        /// <param name="loggedOnUserSettings">The logged on user settings.</param>
        /// <returns>The federated authentication sign out URL as a string.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1055:UriReturnValuesShouldNotBeStrings",
            Justification = "This is the intended return type")]
        string GetFederatedAuthenticationSignOutUrl(AuthenticationProviderIdentity providerIdentity, LoggedOnUserSettings loggedOnUserSettings);

        /// <summary>
        /// Called by clients wishing to log off a Process Server session started using a federated ID provider.
        /// This method will return a URI that should be navigated to by the browser used to initiate
        /// the session.  The URI will contain parameters that will determine the path that the user needs to follow among the
        /// page visits that will happen in the user's browser on their way to logging off.
        /// </summary>
        /// <param name="sessionId">Identifies the session being logged off.</param>
        /// <returns>
        /// URI as a string.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string FederatedLogOff(string sessionId);

        /// <summary>
        /// This is used to get the authentication provider for the user logged on with a session id using the 'Forms' logon. For example the login to Deployment Manager in KIT
        /// </summary>
        /// <param name="sessionId">Identifies the session we are getting the authentication provider for.</param>
        /// <param name="loggedOnUserSettings">Client settings for logon user.</param>
        /// <returns>The authentication provider.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AuthenticationProvider GetAuthenticationProviderForLoggedOnUser(
            string sessionId,
            ref LoggedOnUserSettings loggedOnUserSettings);

        /// <summary>
        /// Validates a session.
        /// </summary>
        /// <param name="sessionId">Unique session id used to identify a user.</param>
        /// <param name="validateWithDataCenterSystemSessionId">Is a content session being used?</param>
        /// <param name="aclType">Session requested to check if of this aclType.</param>
        /// <param name="permissionToCheck">The user permission to check.</param>
        /// <param name="logOnProtocol">Indicates if to perform a cfg or pseudo logon operations.</param>
        /// <param name="populateLogonState">Indicates whether to populate the session.LogonState or not. Will not change the logonState in backend, but provides population of logonState for the ValidateSession call. Currently needed for Deployment Manager (theDesk).</param>
        /// <returns>
        /// A session object.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "Logon", Justification = "This is the correct casing here")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        Session ValidateSession(
            string sessionId,
            bool validateWithDataCenterSystemSessionId = false,
            AclType aclType = AclType.None,
            PermissionType permissionToCheck = PermissionType.FullControl,
            LogOnProtocol logOnProtocol = LogOnProtocol.NotSet,
            bool populateLogonState = false);

        /// <summary>
        /// Gets the activities completed by resource.
        /// </summary>
        /// <param name="sessionId">Identifies the session in which to complete activities.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="completedActivitiesFilter">The completed activities filter.</param>
        /// <returns>Returns the job history includes a list of activities completed by the resource from which the session was started. The Activity Status would be Closed and not Faulted or Cancelled.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobHistoryCollection GetActivitiesCompletedByResource(string sessionId, ResourceIdentity resourceIdentity, CompletedActivitiesFilter completedActivitiesFilter);

        /// <summary>
        /// Gets the number of activities assigned to resource.
        /// </summary>
        /// <param name="sessionId">Identifies the session in which to get number of activities assigned to resource.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="useActivityName">if set to <c>true</c> configures filtering with activity name which is mandatory in that case.<para />
        /// Setting this to <c>true</c> makes the call 2 times slower, but provides correct results.</param>
        /// <param name="activityName">The activity name.</param>
        /// <param name="useProcessId">if set to <c>true</c> configures filtering with process id which is mandatory in that case.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="resourcesIncludeType">The resources include type.<para /> tranalted to a where clause in the SQL query</param>
        /// <returns>Returns the number of activities assigned to credentials which match the ServerNode and group / resource members matching the resources include type from which the Session was started.<para />
        /// It can be used by clients to check the number of activities they have pending so they can limit how many Offered activites they accept for example.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        long GetNumberOfActivitiesAssignedToResource(
            string sessionId,
            ResourceIdentity resourceIdentity,
            bool useActivityName,
            NodeIdentity activityName,
            bool useProcessId,
            ProcessIdentity processIdentity,
            ResourceToIncludeType resourcesIncludeType);

        /// <summary>
        /// Gets the number of activities assigned to resource using res name.
        /// </summary>
        /// <param name="sessionId">Identifies the session in which to get number of activities assigned to resource.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="useActivityName">if set to <c>true</c> configures filtering with activity name which is mandatory in that case.<para />
        /// Setting this to <c>true</c> makes the call 2 times slower, but provides correct results.</param>
        /// <param name="activityName">The activity name.</param>
        /// <param name="useProcessId">if set to <c>true</c> configures filtering with process id which is mandatory in that case.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="resourcesIncludeType">The resources include type.</param>
        /// <returns>Returns the number of activities assigned to credentials which match the ServerNode and group / resource members matching the resources include type from which the Session was started using resource name.<para />
        /// It can be used by clients to check the number of activities they have pending so they can limit how many Offered activites they accept for example.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        long GetNumberOfActivitiesAssignedToResourceUsingResName(
            string sessionId,
            ResourceIdentity resourceIdentity,
            bool useActivityName,
            NodeIdentity activityName,
            bool useProcessId,
            ProcessIdentity processIdentity,
            ResourceToIncludeType resourcesIncludeType);

        /// <summary>
        /// Declines the offered activity.
        /// </summary>
        /// <param name="sessionId">Identifies the session in which to decline an offered activity.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="resource">The resource.</param>
        /// <param name="serverIdentity">The server identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeclineOfferedActivity(string sessionId, JobActivityIdentity jobActivityIdentity, ProcessIdentity processIdentity, ResourceIdentity resource, ServerIdentity serverIdentity);

        /// <summary>
        /// Logs off the user.
        /// </summary>
        /// <param name="sessionId">Identifies the session.</param>
        /// <param name="sessionIds">Unique session ids used to identify users.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LogOffUsers(string sessionId, StringCollection sessionIds);

        /// <summary>
        /// Logs off the user.
        /// </summary>
        /// <param name="sessionId">Identifies the session.</param>
        /// <param name="resourceIds">Unique resource ids used to identify users - see ResourceId stored on the LoggedOnUser object.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LogOffUsers2(string sessionId, StringCollection resourceIds);

        /// <summary>
        /// Release the license for the session.
        /// </summary>
        /// <param name="sessionId">The Id of the session.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ReleaseLicense(string sessionId);

        /// <summary>
        /// Gets the windows user.
        /// </summary>
        /// <returns>Logon windows account.</returns>
        [OperationContract]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Properties not required.")]
        string GetWindowsUser();

        /// <summary>
        /// Gets the session with password.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="password">The password.</param>
        /// <param name="logOnType">The log on type.</param>
        /// <returns>
        /// The ServerSession object.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Session GetSessionWithPassword(string userId, string password, short logOnType);

        /// <summary>
        /// Changes the password.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="oldPassword">The old password.</param>
        /// <param name="newPassword">The new password.</param>
        /// <returns>Change password status.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LogonState ChangePassword(string sessionId, string oldPassword, string newPassword);

        /// <summary>
        /// Updates the session state.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="logonState">State of the logon.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSessionState(string sessionId, short logonState);

        /// <summary>
        /// Returns a siteminder redirect, that will sign the user in using a callback URK
        /// </summary>
        /// <param name="callbackUrl">The url to return to once the user has been signed in.</param>
        /// <param name="authenticationProviderIdentity">The identity of the siteminder authenticationprovider</param>
        /// <param name="callbackProtocol">The type of return sign in page</param>
        /// /// <param name="origin">The origin.</param>
        /// <param name="relayStates">The relaytate names, and values.</param>
        /// <returns>A sminder siginin url</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1054:UriParametersShouldNotBeStrings",
            Justification = "This is the intended parameter type")]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1055:UriReturnValuesShouldNotBeStrings",
            Justification = "This is the intended return type")]
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1650:ElementDocumentationMustBeSpelledCorrectly",
            Justification = "Reviewed.")]
        SignInUrl GetFederatedAuthenticationSignInUrl(
            string callbackUrl,
            AuthenticationProviderIdentity authenticationProviderIdentity,
            AuthProviderCallbackProtocol callbackProtocol,
            string origin,
            RelayStateCollection relayStates);

        /// <summary>
        /// Returns any federated authentication providers registered against a particular NodeSpace
        /// </summary>
        /// <param name="callbackUrl">The url to return to once the user has been signed in.</param>
        /// <param name="callbackProtocol">The callback protocol.</param>
        /// <param name="origin">The origin.</param>
        /// <param name="relayStates">The relaytate names, and values.</param>
        /// <returns>A list of federated authentication providers.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1054:UriParametersShouldNotBeStrings",
            Justification = "This is the intended parameter type")]
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1650:ElementDocumentationMustBeSpelledCorrectly",
            Justification = "Reviewed.")]
        AuthenticationProvidersForSignIn GetFederatedAuthenticationProvidersForSignIn(string callbackUrl, AuthProviderCallbackProtocol callbackProtocol, string origin, RelayStateCollection relayStates);

        /// <summary>
        /// Returns any federated authentication providers registered against a particular NodeSpace
        /// </summary>
        /// <param name="callbackUrl">The url to return to once the user has been signed in.</param>
        /// <param name="callbackProtocol">The callback protocol.</param>
        /// <param name="origin">The origin.</param>
        /// <param name="relayStates">The relaytate names, and values.</param>
        /// <returns>A list of federated authentication providers.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1054:UriParametersShouldNotBeStrings",
            Justification = "This is the intended parameter type")]
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1650:ElementDocumentationMustBeSpelledCorrectly",
            Justification = "Reviewed.")]
        AuthenticationProvidersForSignIn2 GetFederatedAuthenticationProvidersForSignIn2(string callbackUrl, AuthProviderCallbackProtocol callbackProtocol, string origin, RelayStateCollection relayStates);

        /// <summary>
        /// Forgot the password.
        /// </summary>
        /// <param name="emailAddress">The email address.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ForgotPassword(string emailAddress);

        /// <summary>
        /// Changes the forgotten password.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="newPassword">The new password.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ChangeForgottenPassword(string sessionId, string newPassword);

        /// <summary>
        /// Supplies the passcode.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="passcode">The passcode.</param>
        /// <returns>the state of the logon.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LogonState SupplyPasscode(string sessionId, string passcode);

        /// <summary>
        /// Validates the client session.
        /// </summary>
        /// <param name="sessionId">The session unique identifier.</param>
        /// <returns>True if valid.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool ValidateClientSession(string sessionId);

        /// <summary>
        /// Gets the list if logged on users on all servers.
        /// </summary>
        /// <param name="sessionId">The sessin ID user to talk to the server.</param>
        /// <returns>logged on user list.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LoggedOnUser2Collection GetLoggedOnUsers2(string sessionId);

        /// <summary>
        /// Returns Home Page URL
        /// </summary>
        /// <param name="sessionId">Unique session id used to identify a user.</param>
        /// <param name="siteName">Name of the site.</param>
        /// <returns>
        /// A url object.
        /// </returns>
        string GetHomePageUrl(
            string sessionId,
            string siteName);
    }
}
