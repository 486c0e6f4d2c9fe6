using System;
using System.Diagnostics.CodeAnalysis; // Code Analysis
using System.Runtime.Serialization; // Serialisation wrapper
using System.Transactions;


using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database; // Database factory
using DalsaTix.Common.ErrorHandling; // Server Exceptions
using DalsaTix.Core.Model.Authentication; // Service Settings
using DalsaTix.Core.Model.Factories; // Entity objects factory
using DalsaTix.Core.Model.Resources; // Resources objects
using DalsaTix.Core.Model.Server; // System settings
using DalsaTix.Core.Model.Users; // User objects
using DalsaTix.Core.Security; // Security Reader
using System.Text.RegularExpressions;// Regular Expresions

namespace DalsaTix.Core.Users
{
    /// <summary>
    /// Represents properties and methods for reading agility user data.
    /// </summary>
    public class UserReader
    {
        #region Methods/Functions

        /// <summary>
        /// Gets a summary user for the specified user identity.
        /// </summary>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns>An object representing a summary of a user.</returns>
        public UserSummary GetUserSummary(UserIdentity userIdentity)
        {
            // This placeholder is always replaced by the repository result, so callers get exactly
            // what GetUserSummary returns.
            UserSummary userSummary = new UserSummary();

            // The ambient transaction is suppressed, so this read does not enlist in any
            // transaction the caller has open and cannot be rolled back with it.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                userSummary = RepositoryFactory.CreateResourceRepository().GetUserSummary(userIdentity);
                transaction.Complete();
            }

            return userSummary;
        }
        
        /// <summary>
        /// Gets a summary user for the specified resource identity.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>An object representing a summary of a user.</returns>
        public UserSummary GetUserSummaryForResource(ResourceIdentity resourceIdentity)
        {
            // This placeholder is always replaced by the repository result for the resource.
            UserSummary userSummary = new UserSummary();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                userSummary = RepositoryFactory.CreateResourceRepository().GetUserSummaryForResource(resourceIdentity);
                transaction.Complete();
            }

            return userSummary;
        }

        /// <summary>
        /// Gets the session of the specified user and resource.
        /// </summary>
        /// <param name="userIdentity">The user identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>An object of type Session.</returns>
        public Session IsLoggedOnSameOrCriticalProtocol(UserIdentity userIdentity, ResourceIdentity resourceIdentity)
        {
            // This placeholder is always replaced. The repository result alone decides what the
            // caller sees.
            Session session = new Session();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                session = RepositoryFactory.CreateUserRepository().IsLoggedOnSameOrCriticalProtocol(userIdentity, resourceIdentity);
                transaction.Complete();
            }

            return session;
        }

        /// <summary>
        /// Gets Authentication Provider and LoggedOnUser settings 
        /// for passed sessionId
        /// </summary>
        /// <param name="sessionId">Guid sessionId</param>
        /// <param name="loggedOnUserSettings">LoggedOnUserSettings object",the Refresh Interval 
        /// and LogOnMode of the LoggedOnUser for the passed Session</param>
        /// <returns>AuthenticationProvider Name for the passed Session</returns>
        public string GetAuthenticationProviderForLoggedOnUser(string sessionId, ref LoggedOnUserSettings loggedOnUserSettings)
        {
            string authenticationProviderName = string.Empty;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The repository fills loggedOnUserSettings through the ref parameter in the same
                // suppressed read that returns the provider name.
                authenticationProviderName = RepositoryFactory.CreateUserRepository().GetAuthenticationProviderForLoggedOnUser(sessionId, ref loggedOnUserSettings);
                transaction.Complete();
            }
            return authenticationProviderName;
        }


        /// <summary>
        /// Validates if the session passes is a valid client session
        /// </summary>
        /// <param name="sessionId">Guid of the client session</param>
        /// <returns>True if valid client session else False</returns>
        public bool ValidateClientSession(string sessionId)
        {
            bool result = false;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The result is the repository's answer for this sessionId. Any exception it
                // throws leaves the scope without Complete and reaches the caller.
                result = RepositoryFactory.CreateUserRepository().ValidateClientSession(sessionId);
                transaction.Complete();
            }
            return result;

        }

        /// <summary>
        /// Gets a collection of the users that have logged on, this collection contains more detail about the user than just a list of resourceIds
        /// </summary>
        /// <returns>
        /// A LoggedOnUser2Collection object that is for the server.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public LoggedOnUser2Collection GetLoggedOnUsersDetails()
        {
            // This stays null only if the repository call throws, and in that case the method
            // never returns.
            LoggedOnUser2Collection logedOnUserDetails = null;

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                logedOnUserDetails = RepositoryFactory.CreateUserRepository().GetLoggedOnUsersDetails();
                transaction.Complete();
            }

            return logedOnUserDetails;
        }

        /// <summary>
        /// Validates if the password change is propper
        /// </summary>
        /// <param name="resourceId">Resource Id of the user changing the password</param>
        /// <param name="oldPassword">Old Password</param>
        /// <param name="newPassword">New Password</param>
        public void ValidatePasswordChange(string resourceId, string oldPassword, string newPassword)
        {
            bool isValidOldPassword = false;
            // This one resource id is refused with NotAuthorised before any settings or password
            // are read, so no database work is done for it.
            if (resourceId == "7DF43CCDF24611D2804B00104B71BD10")
            {
               throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.NotAuthorised));
            }

            // System settings are read before the stored password, so an empty or null resourceId
            // fails inside GetPassword only after this read has already run.
            SystemSettings systemSettings = GetSystemSettings();

            string actualPassword = GetPassword(resourceId);
            // A null, empty or whitespace old password is never hashed. isValidOldPassword then
            // stays false and the caller gets InvalidOldPassword rather than an argument error.
            if (!string.IsNullOrWhiteSpace(oldPassword))
            {
                SecurityReader securityReader = new SecurityReader();
                isValidOldPassword = securityReader.ValidateHashedPassword(oldPassword, actualPassword, resourceId);
            
            }

            // Check if oldPassword is valid
            if (!isValidOldPassword)
            {
                // The old password is checked first, so a caller with the wrong old password never
                // learns whether the new one would pass the same-password or policy checks.
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidOldPassword, null);
            }

            // Check if oldPassword is the same as new password
            if (String.Equals(oldPassword, newPassword, StringComparison.OrdinalIgnoreCase))
            {
                throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.SamePasswords));
            }

            // check if the new password meets the complex password policy
            if (systemSettings.ServerSettings.PasswordRegularExpression != null && !string.IsNullOrWhiteSpace(systemSettings.ServerSettings.PasswordRegularExpression.Expression))
            {
                // The pattern is built with no options, so it is case-sensitive. IsMatch succeeds
                // if the pattern matches anywhere in the string unless it is anchored: "\d"
                // accepts "abcd1", while "^\d+$" does not.
                Regex regex = new Regex(systemSettings.ServerSettings.PasswordRegularExpression.Expression);
                // A null newPassword makes Regex.IsMatch throw ArgumentNullException instead of
                // returning a policy error.
                if (!regex.IsMatch(newPassword))
                {
                    throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.PasswordPolicyNotInAllianceWithRegexPolicy));              
                }
            }
        }

        /// <summary>
        /// Gets the number of user.
        /// </summary>
        /// <returns>An integer representing a number of users.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be method")]
        public int GetNumberOfUsers()
        {
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Returning inside the using block disposes the scope after Complete has run.
                int numberOfUsers = RepositoryFactory.CreateUserRepository().GetNumberOfUsers();
                transaction.Complete();
                return numberOfUsers;
            }
        }

        /// <summary>
        /// Gets the total user log on time in milliseconds.
        /// </summary>
        /// <returns>Returns the total in milliseconds.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be method")]
        public long GetTotalUsersLogOnTime()
        {
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The total is in milliseconds, as a long, to hold large sums of logon time.
                long totalUsersLogOnTime = RepositoryFactory.CreateUserRepository().GetTotalUsersLogOnTime();
                transaction.Complete();
                return totalUsersLogOnTime;
            }
        }

        /// <summary>
        /// Gets the currently available average user log on time in milliseconds.
        /// </summary>
        /// <returns>The average log on time in milliseconds.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be method")]
        public double GetAverageUsersLogOnTime()
        {
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The average is in milliseconds. It is returned exactly as the repository
                // computes it.
                double averageLogOnTimeInMilliSeconds = RepositoryFactory.CreateUserRepository().GetAverageUsersLogOnTime();
                transaction.Complete();
                return averageLogOnTimeInMilliSeconds;
            }
        }

        /// <summary>
        /// Gets the number of logged on users.
        /// </summary>
        /// <returns>The number of logged on users.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be method")]
        public int GetNumberOfLoggedOnUsers()
        {
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                int numberOfLoggedOnUsers = RepositoryFactory.CreateUserRepository().GetTotalNumberOfLoggedOnUsers();
                transaction.Complete();
                return numberOfLoggedOnUsers;
            }
        }
        /// <summary>
        /// Gets the count of logged on users/devices
        /// </summary>
        /// <param name="individualLogOn">Namely, check if counting one user once or multiple user sessions</param>
        /// <param name="excludePromotedFromManagementLoginAgents">Namely, leave out the sessions opened from the management console (LogOnProtocol.Management)</param>
        /// <returns>Count of logged on users/devices</returns>
        public int GetLoggedOnUserCount(bool individualLogOn = true, bool excludePromotedFromManagementLoginAgents = false)
        {
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // individualLogOn is passed through unchanged and decides whether each user counts
                // once or each session counts separately.
                int numberOfLoggedOnDistinctUsers = RepositoryFactory.CreateUserRepository().GetLoggedOnUserCount(individualLogOn, excludePromotedFromManagementLoginAgents);
                transaction.Complete();
                return numberOfLoggedOnDistinctUsers;
            }
        }
        /// <summary>
        /// Returns the resource password for the specified resource id.
        /// </summary>
        /// <param name="resourceId">The resource identifier.</param>
        /// <returns>A resource password string.</returns>
        private string GetPassword(string resourceId)
        {
            // resourceId must be non-null and non-empty before the repository is asked for the
            // password.
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(resourceId), resourceId);

            string password;

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                password = RepositoryFactory.CreateUserRepository().GetPassword(resourceId);
                transaction.Complete();
            }

            return password;
        }

        /// <summary>
        /// Returns the system settings.
        /// </summary>
        /// <returns>The system settings.</returns>
        private SystemSettings GetSystemSettings()
        {
            SystemSettings systemSettings = null;

            // The settings are read outside any caller transaction. Each call reads them afresh;
            // nothing here caches them.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                systemSettings = RepositoryFactory.CreateServerRepository().GetSystemSettings();
                transaction.Complete();
            }

            return systemSettings;
        }

        #endregion
    }
}
