/*
 * Implements the passcode step of multi-factor sign-in and the forgotten-password notice for
 * resources. GenerateAndSendPasscode builds a random eight-character passcode, starts the
 * configured notification process as a job with it, then stores its hashed form on the resource;
 * ValidatePasscode later checks a typed passcode against that stored value and the configured
 * active interval. After verification, AddCookieDetails issues a cookie holding the resource id,
 * encrypted under a key derived from the verification time. IsPasscodeAuthenticationRequired
 * decrypts that cookie with the user's stored verification time to decide whether a new passcode
 * is needed. The class keeps no state of its own and reads the internal or external MFA settings
 * from GlobalSettings on each call, choosing between them by resource type.
 */
#define CODE_ANALYSIS
// This is a part of Security related implementations
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;
using System.Web;
using DalsaTix.Common;
using DalsaTix.Core.Model;
using DalsaTix.Common.Configuration;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Server;
using DalsaTix.Integration.Common.Utilities;
using DalsaTix.Core.Server;
using System.ServiceModel;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Users;

namespace DalsaTix.Core.Security
{
    /// <summary>
    /// Helper class for passcode
    /// </summary>
    public static class PasscodeHelper
    {
        /// <summary>
        /// Common method to generate and send forgot password notification
        /// </summary>
        /// <param name="resourceIdentity"></param>
        /// <param name="sessionId"></param>
        public static string SendForgottenPasswordNotification(ResourceIdentity resourceIdentity, string sessionId)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            // When no reset-password notification process is configured nothing is sent. In both
            // cases the method returns string.Empty, so callers never get the link back.
            if (GlobalSettings.ServerSettings.ServerEntity.ResetPasswordNotificationProcess != null)
            {
                // The form name is looked up from the logon state recorded for this session and
                // resource under LogonStateType.ResetPassword.
                string formName = new ServerReader().GetLogonStateFormName(sessionId, resourceIdentity.Id, LogonStateType.ResetPassword);
                Uri uri = PasscodeHelper.GetFormUrl();
                // The base address comes from the incoming request (a message header or the HTTP
                // context, see GetFormUrl) and is checked against the public host whitelist before
                // it is used in the link.
                WhitelistValidator.ValidatePublicHostUrl(uri.AbsoluteUri);
                string applicationVirtualPath = ApplicationSettings.WebsiteBaseName;

                if (!string.IsNullOrWhiteSpace(applicationVirtualPath))
                {
                    // A slash is appended only when a base name exists, so a blank base name gives
                    // "/Forms/..." with no doubled slash.
                    applicationVirtualPath += "/";
                }

                string formUrl = uri.Scheme + "://" + uri.Host + ":" + uri.Port + "/" + applicationVirtualPath + "Forms/" + formName + "?resetvar=" + sessionId;

                // Starts the notification job with the resource id, session id and link as its
                // first three inputs (see
                // GetInitialisationVariablesForForgotPasswordNotificationProcess).
                PasscodeHelper.SendForgottenPassword(resourceIdentity, formUrl, sessionId);
            }
            return string.Empty;
        }

        /// <summary>
        /// Multiple steps are executed in order to accomplish a significant task of verifying the integrity of the two factor authentication process.
        /// Generate passcode, send notification to assigned resource of the passcode, then update the passcode inside the resource 
        /// </summary>
        /// <param name="resourceIdentity"></param>
        public static string GenerateAndSendPasscode(ResourceIdentity resourceIdentity)
        {
            string passcode = PasscodeHelper.GeneratePasscode();
            // The job is requested before the passcode is stored, so if sending throws, the
            // resource keeps its previous stored passcode. Only the hashed form is written to the
            // resource; the plain passcode goes to the job and back to the caller.
            PasscodeHelper.SendPasscode(resourceIdentity, passcode);
            PasscodeHelper.UpdateResourcePasscode(resourceIdentity, passcode);

            return passcode;
        }

        /// <summary>
        /// Updates the resource passcode
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="passcode"></param>
        public static void UpdateResourcePasscode(ResourceIdentity resourceId, string passcode)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("passcode", passcode);

            string encryptPasscode = string.Empty;
            // Only the value from EncryptPasscode, which mixes in the resource id and the server
            // security key, is persisted through ResourceWriter.
            encryptPasscode = PasscodeHelper.EncryptPasscode(resourceId, passcode);

            ResourceWriter resourceWriter = new ResourceWriter();
            resourceWriter.UpdatePasscode(resourceId, encryptPasscode);
        }

        /// <summary>
        /// Add passcode cookie details
        /// </summary>
        /// <param name="resourceIdentity"></param>
        /// <param name="verifiedDate"></param>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "expiryTime", Justification = "ok")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "verifiedDate", Justification = "ok")]
        public static void AddCookieDetails(ResourceIdentity resourceIdentity, DateTime verifiedDate)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            // The verification time feeds the encryption key. The cookie can later be read only if
            // the user's stored PasscodeVerifiedDateTime formats to the same second as
            // verifiedDate (see IsResourceFoundInTheCookie).
            string encryptedResourceId = PasscodeHelper.EncryptResourceId(resourceIdentity, verifiedDate);

            Duration cookieExpiryDuration = GetCookieExpiryDuration(resourceIdentity);
            // Only the days, hours, minutes and seconds of the configured Duration are used. For
            // example, 1 day and 2 hours give a 26-hour TimeSpan and a cookie that expires 26
            // hours after local now.
            TimeSpan timeSpan = new TimeSpan(cookieExpiryDuration.Days, cookieExpiryDuration.Hours, cookieExpiryDuration.Minutes, cookieExpiryDuration.Seconds);
            DateTime expiryTime = DateTime.Now.Add(timeSpan);

            // The resource id is passed alongside the encrypted value, and CookieHelper writes the
            // cookie.
            CookieHelper.AddPasscodeCookie(encryptedResourceId, expiryTime, resourceIdentity.Id);
        }
        /// <summary>
        /// Decides whether a fresh passcode must be asked for. Internal users outside the
        /// configured MFA group never need one. Otherwise a passcode is required if the cookie is
        /// missing, the cookie lifetime is zero, the cookie does not decrypt to this user's id, or
        /// the verification is older than the lifetime. For example, with a 3600-second lifetime
        /// and verification at 09:00, a request at 09:30 returns false and one at 10:01 returns
        /// true.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "isPasscodeAuthenticationRequired", Justification = "ok")]
        public static bool IsPasscodeAuthenticationRequired(string passcodeCookie, UserSummary userSummary)
        {
            ArgumentValidator.ValidateForNotNull("userSummary", userSummary);
            int cookieExpiryTimeInSeconds = 0;

            //For internal user check whether two factor authentication is enabled or not.
            if (userSummary.ResourceIdentity.ResourceType == ResourceType.User)
            {
                ResourceIdentity userGroupIdentity = GlobalSettings.ServerSettings.ServerEntity.MFASettingsForInternalUsers.GroupIdentity;
                ResourceReader resourceReader = new ResourceReader();

                // Group membership is checked only for ResourceType.User; every other resource
                // type goes straight to the cookie checks.
                if (!resourceReader.IsResourceInGroup(userSummary.ResourceIdentity, userGroupIdentity))
                {
                    return false;
                }
            }

            // The lifetime is chosen by resource type through the same GetCookieExpiryDuration
            // that AddCookieDetails uses, so issuing and checking agree on the settings.
            cookieExpiryTimeInSeconds = Duration.ConvertIntoSeconds(GetCookieExpiryDuration(userSummary.ResourceIdentity));

            // A zero lifetime means no cookie can exempt the user, so a passcode is required on
            // every sign-in.
            if (string.IsNullOrEmpty(passcodeCookie) || cookieExpiryTimeInSeconds == 0)
            {
                return true;
            }

            try
            {
                // A cookie that decrypts to a different id, compared ignoring case, counts the
                // same as no cookie.
                if (!IsResourceFoundInTheCookie(passcodeCookie, userSummary))
                {
                    return true;
                }
            }
            catch (UserException uException)
            {
                // A cookie that fails to decrypt is treated as absent. Any other UserException is
                // rethrown to the caller.
                if (uException.ErrorCode == ErrorCode.DecryptionOperationFailed)
                    return true;
                else
                    throw;
            }

            // A passcode is required once the stored verification time plus the lifetime lies in
            // the past, in local time. This reads PasscodeVerifiedDateTime.Value directly, so it
            // needs a stored verification time.
            return userSummary.PasscodeVerifiedDateTime.Value.AddSeconds(cookieExpiryTimeInSeconds) < DateTime.Now ? true : false;
        }

        /// <summary>
        /// Encrypts the resourceId with the date formatted and returns the encrypted value 
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="verifiedDate"></param>
        /// <returns></returns>
        public static string EncryptResourceId(ResourceIdentity resource, DateTime verifiedDate)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            // The key material is the verification time formatted as yyyyMMddHHmmss plus "00" (16
            // characters), written twice to give 32 characters. Fractional seconds are dropped, so
            // any two times within the same second yield the same material.
            string formattedDate = PasscodeHelper.GetFormattedDate(verifiedDate) + PasscodeHelper.GetFormattedDate(verifiedDate);

            // DecryptResourceId must derive the same material and use the same
            // GlobalSettings.SecurityKey for the id to come back.
            return PasswordEncryption.Encrypt(resource.Id, formattedDate, GlobalSettings.SecurityKey);
        }


        /// <summary>
        /// Decrypts the resourceId with the date formatted and returns the decrypted value 
        /// </summary>
        /// <param name="encryptedResourceId"></param>
        /// <param name="resource"></param>
        /// <param name="verifiedDate"></param>
        /// <returns></returns>
        public static string DecryptResourceId(string encryptedResourceId, ResourceIdentity resource, DateTime verifiedDate)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("encryptedResourceId", encryptedResourceId);
            ArgumentValidator.ValidateForNotNull("resource", resource);
            
            // Rebuilds exactly the same 32-character material as EncryptResourceId, so
            // verifiedDate here must match the time used at encryption, to the second.
            string formattedDate = PasscodeHelper.GetFormattedDate(verifiedDate) + PasscodeHelper.GetFormattedDate(verifiedDate);
            return PasswordEncryption.Decrypt(encryptedResourceId, formattedDate, GlobalSettings.SecurityKey);
        }

        /// <summary>
        /// Encrypt the Passcode with the resourceId as an extra hash string and returns the encrypted value
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="passcode"></param>
        /// <returns></returns>
        public static string EncryptPasscode(ResourceIdentity resource, string passcode)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);

            ServerReader serverReader = new ServerReader();
            string securityKey = serverReader.GetSecurityKey();

            SecurityReader securityReader = new SecurityReader();

            // The resource id is passed as extra input to the hash, so the same passcode gives a
            // different stored value for each resource.
            string hashedPassword = securityReader.HashPasswordUsingLatestHashingAlgorithm(passcode, resource.Id, securityKey);

            return hashedPassword;
        }

        /// <summary>
        /// Validates the given passcode with the resource
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="passcode"></param>
        /// <returns></returns>
        public static bool ValidatePasscode(ResourceIdentity resource, string passcode)
        {
            ArgumentValidator.ValidateForNotNull("passcode", passcode);
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resource id", resource.Id);

            ResourceReader resourceReader = new ResourceReader();
            // Reads the stored hashed passcode and the time the passcode was sent for this
            // resource.
            PasscodeSummary passcodeSummary = resourceReader.GetPasscodeDetails(resource);

            SecurityReader securityReader = new SecurityReader();

            // The hash is checked first, and only a matching passcode is then tested for expiry. A
            // wrong passcode therefore reports WrongPasscode even if it would also be expired.
            bool isValid = securityReader.ValidateHashedPasswordUsingLatestHashingAlgorithm(passcode, passcodeSummary.Passcode, resource.Id, GlobalSettings.SecurityKey);

            if (isValid)
            {
                if (resource.ResourceType == ResourceType.ExternalUser)
                {
                    // For external users the passcode expires PasscodeActiveIntervalInMinutes
                    // after PasscodeSentDateTime. For example, with a send at 10:00 and an
                    // interval of 5, a check at 10:06 throws PasscodeExpired. The .Value call
                    // needs a stored send time.
                    if (passcodeSummary.PasscodeSentDateTime.Value.AddMinutes(GlobalSettings.ServerSettings.ServerEntity.MFASettingsForExternalUsers.ExpirationIntervals.PasscodeActiveIntervalInMinutes) < DateTime.Now)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.PasscodeExpired, null);
                    }
                }
                else if (resource.ResourceType == ResourceType.User)
                {

                    // Internal users follow the same rule, with the interval cast to int and the
                    // nullable send time added through a lifted operator. A null send time makes
                    // the comparison false, so no expiry is raised. Resource types other than User
                    // and ExternalUser skip the expiry check entirely.
                    if (passcodeSummary.PasscodeSentDateTime + new TimeSpan(0, (int)((MultiFactorAuthenticationSettings)GlobalSettings.ServerSettings.ServerEntity.MFASettingsForInternalUsers).ExpirationIntervals.PasscodeActiveIntervalInMinutes, 0) < DateTime.Now)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.PasscodeExpired, null);
                    }
                }
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.WrongPasscode, null);
            }

            // Always true at this point, because every failing case has already thrown.
            return isValid;
        }

        /// <summary>
        /// Check whether multi factor authentication is enabled for resource users(internal and external)
        /// </summary>
        /// <param name="userSummary"></param>
        /// <returns></returns>
        public static bool IsPasscodeAuthenticationEnabled(UserSummary userSummary)
        {
            ArgumentValidator.ValidateForNotNull("userSummary", userSummary);

            bool isPasscodeAuthenticationEnabled = false;

            // ResourceType.User reads the internal flag; every other type, not only ExternalUser,
            // reads the external flag.
            if (userSummary.ResourceIdentity.ResourceType == ResourceType.User)
            {
                isPasscodeAuthenticationEnabled = GlobalSettings.ServerSettings.ServerEntity.UseMultiFactorAuthenticationForInternalUsers;
            }
            else
            {
                isPasscodeAuthenticationEnabled = GlobalSettings.ServerSettings.ServerEntity.UseMultiFactorAuthenticationForExternalUsers;
            }

            return isPasscodeAuthenticationEnabled;
        }

        /// <summary>
        /// Returns how the passcode cookie expires for this kind of resource. The Time default is
        /// overwritten in both branches: User reads the internal MFA settings and every other type
        /// reads the external ones.
        /// </summary>
        public static CookieExpiryType GetCookieExpiryType(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            CookieExpiryType cookieExpiryType = CookieExpiryType.Time;

            if (resourceIdentity.ResourceType == ResourceType.User)
            {
                cookieExpiryType = ((MultiFactorAuthenticationSettings)GlobalSettings.ServerSettings.ServerEntity.MFASettingsForInternalUsers).ExpirationIntervals.CookieExpiry.CookieExpiryType;
            }
            else
            {
                cookieExpiryType = GlobalSettings.ServerSettings.ServerEntity.MFASettingsForExternalUsers.ExpirationIntervals.CookieExpiry.CookieExpiryType;
            }

            return cookieExpiryType;
        }

        /// <summary>
        /// Get Cookie Expiry Duration
        /// </summary>
        /// <param name="resourceIdentity"></param>
        private static Duration GetCookieExpiryDuration(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            Duration cookieExpiry = new Duration();

            // Uses the same split as GetCookieExpiryType: User reads the internal settings and any
            // other type the external ones. The new Duration is always replaced.
            if (resourceIdentity.ResourceType == ResourceType.User)
            {
                cookieExpiry = ((MultiFactorAuthenticationSettings)GlobalSettings.ServerSettings.ServerEntity.MFASettingsForInternalUsers).ExpirationIntervals.CookieExpiry.Interval;
            }
            else
            {
                cookieExpiry = GlobalSettings.ServerSettings.ServerEntity.MFASettingsForExternalUsers.ExpirationIntervals.CookieExpiry.Interval;
            }

            return cookieExpiry;
        }

        /// <summary>
        /// Returns the formatted date
        /// </summary>
        /// <param name="date"></param>
        private static string GetFormattedDate(DateTime date)
        {
            // The invariant culture keeps the digits independent of the server locale. Removing
            // spaces, colons and dashes leaves yyyyMMddHHmmss, then "00" is appended, for 16
            // characters in all.
            string formatteDate = date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture).Replace(" ", string.Empty).Replace(":", string.Empty).Replace("-", string.Empty).Replace("-", string.Empty) + "00";
            return formatteDate;
        }

        /// <summary>
        /// Decrypts the cookie using the user's verification time and checks whether it yields this
        /// user's id. Decryption errors are not caught here, so IsPasscodeAuthenticationRequired
        /// sees them.
        /// </summary>
        private static bool IsResourceFoundInTheCookie(string passcodeCookie, UserSummary userSummary)
        {
            bool isResourceFound = false;

            // When no verification time is stored, the current local time is used to build the key
            // instead.
            DateTime passcodeVerifiedDateTime = userSummary.PasscodeVerifiedDateTime.HasValue ? Convert.ToDateTime(userSummary.PasscodeVerifiedDateTime, CultureInfo.InvariantCulture) : DateTime.Now;
            string resourceId = PasscodeHelper.DecryptResourceId(passcodeCookie, userSummary.ResourceIdentity, passcodeVerifiedDateTime);

            // Ids are compared ordinally, ignoring case.
            if (String.Compare(userSummary.ResourceIdentity.Id, resourceId, StringComparison.OrdinalIgnoreCase) == 0)
            {
                isResourceFound = true;
            }

            return isResourceFound;
        }

        /// <summary>
        /// Generate Passcode
        /// </summary>
        /// <returns></returns>
        private static string GeneratePasscode()
        {
            // Character array of symbols, numbers, lower and upper case letters without similar characters.
            char[][] validValues = new char[][] {
            "abcdefgijkmnopqrstwxyz".ToCharArray(),
            "ABCDEFGHJKLMNPQRSTWXYZ".ToCharArray(),
            "23456789".ToCharArray(),
            "*$-+?_&=!%{}/".ToCharArray() };

            // Builds an eight-character passcode in two blocks of four, and within each block the
            // four character sets are each used once, in random order. The result therefore always
            // holds two lowercase letters, two uppercase letters, two digits and two symbols. A
            // picked character is swapped out of its set's window, so the two characters taken
            // from one set always differ.
            int rangeMaxValue;
            int randomValueRangeIndex;
            int randomValueIndex;
            int characterMaxValue;
            int characterIndex;

            char[] randomValue;

            //Count of available characters.
            int[] randomValueRangeGetAvailableValues = new int[validValues.Length];

            //Assigns the max values for the first of Jagged array
            for (int i = 0; i < randomValueRangeGetAvailableValues.Length; i++)
            {
                // Each entry counts the unused characters of that set in this call. The unused
                // ones always sit at the front of the set's array.
                randomValueRangeGetAvailableValues[i] = validValues[i].Length;
            }

            //Used for choosing the next range
            int[] randomValueRangeIndices = new int[validValues.Length];

            //Assigns the range for index
            for (int i = 0; i < randomValueRangeIndices.Length; i++)
            {
                // Starts as 0,1,2,3. The entries at positions 0..rangeMaxValue are the sets not
                // yet used in the current block.
                randomValueRangeIndices[i] = i;
            }

            // Window of availability.
            randomValue = new char[8];

            // Top of the window of unused sets: 3 at the start of each block.
            rangeMaxValue = randomValueRangeIndices.Length - 1;

            // RNGCryptoServiceProvider supplies all the randomness and is disposed after the loop.
            using (RNGCryptoServiceProvider rngCryptoServiceProvider = new RNGCryptoServiceProvider())
            {
                for (int i = 0; i < randomValue.Length; i++)
                {
                    // When only one set is left in the block, it is taken without a draw.
                    if (rangeMaxValue == 0)
                    {
                        randomValueIndex = 0;
                    }
                    else
                    {
                        // The draw covers 0 to rangeMaxValue - 1, never rangeMaxValue itself, and
                        // the chosen set is then swapped up to that top position. For example,
                        // with a window top of 3, a draw of 1 picks randomValueRangeIndices[1],
                        // which is then swapped with position 3.
                        randomValueIndex = GetRandomInt(rngCryptoServiceProvider, rangeMaxValue);
                    }

                    // Get the valid range indice.
                    randomValueRangeIndex = randomValueRangeIndices[randomValueIndex];

                    // Highest index among the set's unused characters. For example, the digit set
                    // starts with 8 available, which gives 7.
                    characterMaxValue = randomValueRangeGetAvailableValues[randomValueRangeIndex] - 1;

                    // A set with a single unused character needs no draw.
                    if (characterMaxValue == 0)
                    {
                        characterIndex = 0;
                    }
                    else
                    {
                        // Unlike the set draw, this draw includes the top index, giving
                        // characterMaxValue + 1 possible values: 0..7 for a fresh digit set.
                        characterIndex = GetRandomInt(rngCryptoServiceProvider, characterMaxValue + 1);
                    }

                    // Assign the randomized characters
                    randomValue[i] = validValues[randomValueRangeIndex][characterIndex];

                    // If this is the end then there is no point to move characters
                    if (characterMaxValue == 0)
                    {
                        // Re assigns the pool back to the original size, since we depleted it (for this instance)
                        randomValueRangeGetAvailableValues[randomValueRangeIndex] = validValues[randomValueRangeIndex].Length;
                    }
                    else
                    {
                        // Move the random value so that we don't use it again (for this instance)
                        if (characterMaxValue != characterIndex)
                        {
                            // The used character is swapped to the end of the window so it can't
                            // be picked again in this call. The arrays come from ToCharArray on
                            // each call, so every passcode starts from full sets.
                            char temp = validValues[randomValueRangeIndex][characterMaxValue];
                            validValues[randomValueRangeIndex][characterMaxValue] = validValues[randomValueRangeIndex][characterIndex];
                            validValues[randomValueRangeIndex][characterIndex] = temp;
                        }

                        // Decrement because we are reducing the pool of use
                        randomValueRangeGetAvailableValues[randomValueRangeIndex] = randomValueRangeGetAvailableValues[randomValueRangeIndex] - 1;
                    }

                    // Range check
                    if (rangeMaxValue == 0)
                    {
                        // After the last set of a block is used, the window reopens to all four
                        // sets in their current order.
                        rangeMaxValue = randomValueRangeIndices.Length - 1;
                    }
                    else
                    {
                        // If there are available ranges, lets rotate them, this is so we get a good spread
                        if (rangeMaxValue != randomValueIndex)
                        {
                            // Moves the chosen set above the shrinking window so it can't be
                            // chosen again in this block.
                            int temp = randomValueRangeIndices[rangeMaxValue];
                            randomValueRangeIndices[rangeMaxValue] = randomValueRangeIndices[randomValueIndex];
                            randomValueRangeIndices[randomValueIndex] = temp;
                        }
                        rangeMaxValue = rangeMaxValue - 1;
                    }
                }
            }

            return new string(randomValue);
        }

        /// <summary>
        /// Returns a cryptographically secure random value from 0 (inclusive) to maxValue (exclusive)
        /// </summary>
        /// <param name="randomNumberGenerator"></param>
        /// <param name="maxValue"></param>
        /// <returns></returns>
        private static int GetRandomInt(RandomNumberGenerator randomNumberGenerator, int maxValue)
        {
            byte[] randomBuffer = new byte[4];
            // This is rejection sampling. The limit is the largest multiple of maxValue not above
            // uint.MaxValue, and values at or above it are redrawn so every remainder is equally
            // likely. For maxValue 3, uint.MaxValue divides evenly, so only 4294967295 is redrawn.
            // For maxValue 8 the remainder is 7 and the limit is 4294967288. maxValue must be
            // positive, and callers here pass at least 1.
            uint limit = uint.MaxValue - (uint.MaxValue % (uint)maxValue);
            uint value;

            do
            {
                randomNumberGenerator.GetBytes(randomBuffer);
                // Reads the four random bytes as one unsigned 32-bit value.
                value = BitConverter.ToUInt32(randomBuffer, 0);
            }
            while (value >= limit);

            return (int)(value % (uint)maxValue);
        }

        /// <summary>
        /// Starts the passcode notification process as a job under the system session. ExternalUser
        /// resources use the external MFA notification process and every other type uses the
        /// internal one.
        /// </summary>
        private static void SendPasscode(ResourceIdentity resourceIdentity, string passcode)
        {
            ProcessIdentity processIdentity = new ProcessIdentity();

            //Check whether internal or external user
            if (resourceIdentity.ResourceType == ResourceType.ExternalUser)
            {
                processIdentity.Id = GlobalSettings.ServerSettings.ServerEntity.MFASettingsForExternalUsers.NotificationProcessIdentity.Id;
            }
            else
            {
                processIdentity.Id = ((MultiFactorAuthenticationSettings)GlobalSettings.ServerSettings.ServerEntity.MFASettingsForInternalUsers).NotificationProcessIdentity.Id;
            }

            ProcessInitialization processInitialization = new ProcessInitialization();

            // The inputs follow the process's own init variable list, with the resource id and
            // passcode placed first.
            processInitialization.InputVariables = GetInitialisationVariablesForPasscodeNotificationProcess(processIdentity, resourceIdentity, passcode);

            // The channel factory is disposed when the using block ends, after the single
            // CreateJob call.
            using (CoreServiceChannelFactory<IJobService> channel = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                channel.CreateChannel().CreateJob(GlobalSettings.SystemSessionId, processIdentity, processInitialization, DataFormat.None, JobEvaluationType.WhenPossible);
            }
        }

        /// <summary>
        /// Uses the configured reset-password process, which SendForgottenPasswordNotification has
        /// already checked for null, and starts it the same way SendPasscode does.
        /// </summary>
        private static void SendForgottenPassword(ResourceIdentity resourceIdentity, string formUrl, string sessionId)
        {
            ProcessIdentity processIdentity = GlobalSettings.ServerSettings.ServerEntity.ResetPasswordNotificationProcess;

            ProcessInitialization processInitialization = new ProcessInitialization();

            processInitialization.InputVariables = GetInitialisationVariablesForForgotPasswordNotificationProcess(processIdentity, resourceIdentity, formUrl, sessionId);

            using (CoreServiceChannelFactory<IJobService> channel = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                channel.CreateChannel().CreateJob(GlobalSettings.SystemSessionId, processIdentity, processInitialization, DataFormat.None, JobEvaluationType.WhenPossible);
            }
        }

        /// <summary>
        /// Fills the process's init variables by position: the first three receive the resource id,
        /// session id and form URL, each converted to that variable's type. The process must
        /// declare them in that order. With fewer than three variables none is filled and the
        /// result is empty, because the later loop also starts at 3.
        /// </summary>
        private static JobVariableCollection GetInitialisationVariablesForForgotPasswordNotificationProcess(ProcessIdentity processIdentity, ResourceIdentity resourceIdentity, String formUrl, String sessionId)
        {
            JobVariableCollection jobVariableCollection = new JobVariableCollection();

            // Get Process Init variables

            ProcessReader processReader = new ProcessReader();

            String flagText;
            String displayFlagText;

            VariableCollection processInitVarCollection = processReader.GetInitVarList(processIdentity, false, false, false, out flagText, out displayFlagText, true, true);

            try
            {
                if (processInitVarCollection.Count >= 3)
                {
                    JobVariable jobVariable = new JobVariable { Id = processInitVarCollection[0].Identity.Id };
                    jobVariable.Value = VariableConverter.ConvertVariableValue(resourceIdentity.Id, processInitVarCollection[0].VariableType, processIdentity.Name, processInitVarCollection[0].Identity.DisplayName, false, false, false, false, false, false, false);
                    jobVariableCollection.Add(jobVariable);

                    jobVariable = new JobVariable { Id = processInitVarCollection[1].Identity.Id };
                    jobVariable.Value = VariableConverter.ConvertVariableValue(sessionId, processInitVarCollection[1].VariableType, processIdentity.Name, processInitVarCollection[1].Identity.DisplayName, false, false, false, false, false, false, false);
                    jobVariableCollection.Add(jobVariable);

                    jobVariable = new JobVariable { Id = processInitVarCollection[2].Identity.Id };
                    jobVariable.Value = VariableConverter.ConvertVariableValue(formUrl, processInitVarCollection[2].VariableType, processIdentity.Name, processInitVarCollection[2].Identity.DisplayName, false, false, false, false, false, false, false);
                    jobVariableCollection.Add(jobVariable);
                }
            }
            catch (System.Exception)
            {
                // Any failure while converting the first three variables becomes
                // PasscodeNotificationFailed, and the inner exception is not passed on.
                throw ExceptionHandler.CreateUserException(ErrorCode.PasscodeNotificationFailed, null);
            }

            //Remaining initialisation variables (optional)

            for (int i = 3; i < processInitVarCollection.Count; i++)
            {
                // Further variables keep their defined default values, while KeyValuePairList
                // variables are sent with a null value rather than converted.
                object value = null;

                if (processInitVarCollection[i].VariableType != VariableType.KeyValuePairList) //FOR KEY 
                {
                    value = VariableConverter.ConvertVariableValue(processInitVarCollection[i].Value, processInitVarCollection[i].VariableType, processIdentity.Name, processInitVarCollection[i].Identity.DisplayName, false, false, false, false, false, false, false);
                }

                JobVariable jobVariable = new JobVariable { Id = processInitVarCollection[i].Identity.Id, Value = value };

                jobVariableCollection.Add(jobVariable);
            }

            return jobVariableCollection;
        }
        /// <summary>
        /// Uses the same positional mapping as the forgot-password builder but with two leading
        /// inputs: resource id first, passcode second. With fewer than two init variables the
        /// collection comes back empty.
        /// </summary>
        private static JobVariableCollection GetInitialisationVariablesForPasscodeNotificationProcess(ProcessIdentity processIdentity, ResourceIdentity resourceIdentity, String passcode)
        {
            JobVariableCollection jobVariableCollection = new JobVariableCollection();

            // Get Process Init variables

            ProcessReader processReader = new ProcessReader();

            String flagText;
            String displayFlagText;

            VariableCollection processInitVarCollection = processReader.GetInitVarList(processIdentity, false, false, false, out flagText, out displayFlagText, true, true);

            //There should be only one variable of type "resource" which is the target.

            try
            {
                if (processInitVarCollection.Count >= 2)
                {
                    JobVariable jobVariable = new JobVariable { Id = processInitVarCollection[0].Identity.Id };
                    jobVariable.Value = VariableConverter.ConvertVariableValue(resourceIdentity.Id, processInitVarCollection[0].VariableType, processIdentity.Name, processInitVarCollection[0].Identity.DisplayName, false, false, false, false, false, false, false);
                    jobVariableCollection.Add(jobVariable);

                    jobVariable = new JobVariable { Id = processInitVarCollection[1].Identity.Id };
                    jobVariable.Value = VariableConverter.ConvertVariableValue(passcode, processInitVarCollection[1].VariableType, processIdentity.Name, processInitVarCollection[1].Identity.DisplayName, false, false, false, false, false, false, false);
                    jobVariableCollection.Add(jobVariable);
                }
            }
            catch (System.Exception)
            {
                // A conversion failure on either leading variable is reported as
                // PasscodeNotificationFailed.
                throw ExceptionHandler.CreateUserException(ErrorCode.PasscodeNotificationFailed, null);
            }

            //Remaining initialisation variables (optional)

            for (int i = 2; i < processInitVarCollection.Count; i++)
            {
                // Remaining variables are handled the same way as in the forgot-password builder.
                object value = null;

                if (processInitVarCollection[i].VariableType != VariableType.KeyValuePairList) //FOR KEY 
                {
                    value = VariableConverter.ConvertVariableValue(processInitVarCollection[i].Value, processInitVarCollection[i].VariableType, processIdentity.Name, processInitVarCollection[i].Identity.DisplayName, false, false, false, false, false, false, false);
                }

                JobVariable jobVariable = new JobVariable { Id = processInitVarCollection[i].Identity.Id, Value = value };

                jobVariableCollection.Add(jobVariable);
            }

            return jobVariableCollection;
        }

        /// <summary>
        /// Return the form URL that the user landed on
        /// </summary>
        /// <returns></returns>
        private static Uri GetFormUrl()
        {
            bool recoveredFromCache = false;
            Uri uri = null;

            if (OperationContext.Current != null && OperationContext.Current.IncomingMessageHeaders != null)
            {
                // Inside a WCF call, a header named RequestUrlHeader with an empty namespace
                // carries the page URL and takes precedence. FindHeader returns -1 when the header
                // is absent.
                int headerIndex = OperationContext.Current.IncomingMessageHeaders.FindHeader("RequestUrlHeader", String.Empty);
                if (headerIndex > -1)
                {
                    recoveredFromCache = true;
                    // The header value must be an absolute URI, or the Uri constructor throws.
                    uri = new Uri(OperationContext.Current.IncomingMessageHeaders.GetHeader<String>(headerIndex));
                }
            }

            if(!recoveredFromCache)
            {
                // Otherwise the URL of the current HTTP request is used, so this path requires
                // HttpContext.Current to be set.
                uri = HttpContext.Current.Request.Url;
            }

            return uri;
        }


    }
}
