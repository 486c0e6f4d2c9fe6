using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Users;
using System;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    ///  This interface defines the functions for accessing Core security data.
    /// </summary>
    public interface IUserRepository
    {
        /// <summary>
        /// state sets the logon state recorded for the new session. GetLogonState and
        /// UpdateSessionState later read and change that state.
        /// </summary>
        Session LogOn(UserIdentity userIdentity,
                                     ResourceIdentity resourceIdentity,
                                     LogonStateType state,
                                     AuthenticationProviderIdentity authenticationProviderIdentity,
                                     LoggedOnUserSettings loggedOnUserSettings
            );
        /// <summary>
        /// Sessions are ended by session id only.
        /// </summary>
        void LogOff(string sessionId);
        /// <summary>
        /// This overload takes only the session summary. The longer overload adds getResourceName
        /// and validateLogonState.
        /// </summary>
        Session ValidateSession(SessionSummary sessionInfo);

        /// <summary>
        /// validateLogonState defaults to true. Passing false skips the logon state check.
        /// </summary>
        Session ValidateSession(SessionSummary sessionInfo, bool getResourceName, bool validateLogonState = true);

        /// <summary>
        /// Returns a Session for the given user and resource.
        /// </summary>
        Session IsLoggedOnSameOrCriticalProtocol(UserIdentity userIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// individualLogOn selects which kind of logon is counted.
        /// </summary>
        int GetLoggedOnUserCount(bool individualLogOn, bool excludeManagementLogOns = false);
        bool IsLoggedOn(ResourceIdentity resourceIdentity);
        /// <summary>
        /// Releases a license by session id.
        /// </summary>
        void ReleaseLicense(string sessionId);
        /// <summary>
        /// Takes the new password as a plain string keyed by resource id.
        /// </summary>
        void ChangePassword(string resourceId, string newPassword);
        LogonStateType GetLogonState(string sessionId);
        /// <summary>
        /// Takes the logon state as a short, while GetLogonState returns LogonStateType.
        /// </summary>
        void UpdateSessionState(string sessionId, short logonState);

        /// <summary>
        /// Returns the session details when the session is in one of the given states.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InState", Justification = "Required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "logon", Justification = "This is required")]
        SessionDetails ValidateSessionIsInState(string sessionId, LogonStateType[] logonStates);

        /// <summary>
        /// Sets whether the user must change their password at next logon.
        /// </summary>
        void UpdateChangePasswordOnNextLogon(string resourceId, bool changePasswordOnNextLogon);

        /// <summary>
        /// resetToken defaults to null, so callers that are not resetting a password can leave it
        /// out.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "need to use default as it could be optional")]
        ResourceIdentity ValidateSessionWithState(string sessionId, LogonStateType logOnState, string resetToken = null);

        #region failed log on attempts

        /// <summary>
        /// Stores the failed attempt count together with the lock.
        /// </summary>
        void LockUser(UserIdentity userIdentity, short failedLogOnAttempts);

        /// <summary>
        /// Clears the lock that LockUser set.
        /// </summary>
        void UnLockUser(UserIdentity userIdentity);

        /// <summary>
        /// Records the failed attempt count without locking the user.
        /// </summary>
        void UpdateFailedLogOnAttempts(UserIdentity userIdentity, short failedLogOnAttempts);

        #endregion

        /// <summary>
        /// Returns the stored password by resource id.
        /// </summary>
        string GetPassword(string resourceId);

        /// <summary>
        /// Forgot the password and generate an email updating the password
        /// </summary>
        string ForgotPassword(string emailAddress);

        /// <summary>
        /// Returns a string by resource id as part of the forgotten password flow.
        /// </summary>
        string LogOnForgotPassword(string resourceId);

        /// <summary>
        /// Needs both the session id and the resource id to change a forgotten password.
        /// </summary>
        void ChangeForgottenPassword(string sessionId, string resourceId, string newPassword);

        /// <summary>
        /// Records the time the passcode was verified for the resource.
        /// </summary>
        void UpdatePasscodeVerifiedTime(ResourceIdentity resourceIdentity, DateTime verifiedDate);

        /// <summary>
        /// loggedOnUserSettings is passed by ref, so the call can replace the caller's settings
        /// object.
        /// </summary>
        string GetAuthenticationProviderForLoggedOnUser(string sessionId, ref LoggedOnUserSettings loggedOnUserSettings);

        /// <summary>
        /// Checks a client session by session id and returns true or false.
        /// </summary>
        bool ValidateClientSession(string sessionId);

        /// <summary>
        /// Returns details for the users that are logged on now.
        /// </summary>
        LoggedOnUser2Collection GetLoggedOnUsersDetails();

        #region load back log on sessions
        /// <summary>
        /// Returns the logged on sessions for the given resource ids.
        /// </summary>
        LoggedOnUserCollection GetLoggedOnUserSessions(StringCollection resourceIds);
        /// <summary>
        /// The CA1024 suppression keeps this as a method rather than a property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be method")]
        int GetNumberOfUsers();
        #endregion

        #region stat collection methods
        /// <summary>
        /// This will get the total log on time for all the logged on users.
        /// This is used by the stats collection service.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be method")]
        long GetTotalUsersLogOnTime();

        /// <summary>
        /// This will get the average log on time for all users that have logged on.
        /// This is used by the stats collection service.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be method")]
        double GetAverageUsersLogOnTime();

        /// <summary>
        /// This will get the total number of logged on users.
        /// This is used by the stats collection service.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be method")]
        int GetTotalNumberOfLoggedOnUsers();

        #endregion
    }
}
