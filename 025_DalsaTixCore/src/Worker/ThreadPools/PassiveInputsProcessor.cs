/*
 * Registers the configured passive import sources (mailboxes, fax servers, watched folders and
 * cloud storage) as inputs on a remote albinService SOAP endpoint, and refreshes their
 * credentials. CheckPassiveInputAccountStatus drives the flow: it points a new service client at
 * the connector URL and asks IsPassiveInputListUpdateRequired whether the remote input count
 * matches the local active sources. On a mismatch it resets the remote list and re-adds every
 * input; otherwise it sends token-only updates. SetupPassiveInputs sends each source through
 * ConvertImportSourceToInputSettings to SetupEmails, SetupFax or SetupFolder, which build on
 * CreateInputSettingType and SetPassiveInputCredentials2. Static state persists across calls: a
 * counter that assigns input ids, a map from input id to a SHA-256 hash of the last OAuth token
 * sent, and a map of temporary AWS credentials read from the EC2 instance metadata service.
 */
namespace DalsaTix.Core.Worker.ThreadPools
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Net.Http;
    using System.Runtime.Serialization;
    using System.Security.Cryptography;
    using System.Text;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.OAuthServer;
    using DalsaTix.Core.Model.SecureStorage;
    using DalsaTix.Core.TestingService2;
    using Newtonsoft.Json.Linq;
    using AlbinService2 = DalsaTix.Core.TestingService2;

    public partial class PassiveInputsProcessor
    {
        /// <summary>
        /// Stored as its integer value in the input's general AuthType; SetupEmails sets OAuth2 (1)
        /// when the source names an OAuth server.
        /// </summary>
        public enum AuthType
        {
            [EnumMember]
            Password = 0,

            [EnumMember]
            OAuth2 = 1,

            [EnumMember]
            AmazonS3IAM = 2,
        }

        /// <summary>
        /// SetupFolder tests the source's setting against the Model.Enumerations type of the same
        /// name, not against this nested enum.
        /// </summary>
        public enum AwsS3StorageAuthenticationType
        {
            [EnumMember]
            AccessKey = 0,

            [EnumMember]
            IAMAssumeRole = 1,
        }

        /// <summary>
        /// One set of temporary AWS credentials parsed from the instance metadata JSON by
        /// GetTempCredsFromServerAndUpdateDict; every field stays empty or zero when that fetch
        /// returns nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "This is valid")]
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "This is Ok")]
        public class AmazonIAMTemporaryCredentials
        {
            public AmazonIAMTemporaryCredentials()
            {
            }

            [CLSCompliant(false)]
            public string AccessKeyId = string.Empty;

            [CLSCompliant(false)]
            public string SecretAccessKey = string.Empty;

            [CLSCompliant(false)]
            public string SessionToken = string.Empty;

            /// <summary>
            /// Expiry time formatted with _DateTimeOffsetFormat, so it has whole seconds and no
            /// offset.
            /// </summary>
            [CLSCompliant(false)]
            public string ExpiresOn = string.Empty;

            /// <summary>
            /// Seconds left between ExpiresOn and the current UTC time at the moment of fetching;
            /// it is not updated afterwards.
            /// </summary>
            [CLSCompliant(false)]
            public double ExpiresInSeconds = 0;
        }

        // Max Sub Folder Levels for FileTrawling to stop System Crash
        private static uint maxSubFolderLevel = 30;

        // Use static variables so they point to the same address in memory
        // Need a counter for passive input id, so inputs can be refreshed by webservice
        private static int passiveInputIdCounter = 0;

        /// <summary>
        /// Keyed by PassiveInputId; the value is the lowercase hex SHA-256 of the last OAuth access
        /// token sent for that input, so a later refresh can tell whether the token changed without
        /// keeping the token itself.
        /// </summary>
        private static IDictionary<string, string> tokens = new Dictionary<string, string>();

        /// <summary>
        /// Keyed by PassiveInputId and overwritten each time SetupFolder fetches credentials for a
        /// cloud source that uses the instance's IAM role.
        /// </summary>
        private static IDictionary<string, AmazonIAMTemporaryCredentials> amazonIAMTemporaryCredentials = new Dictionary<string, AmazonIAMTemporaryCredentials>();

        // Set Date Time Format in string to allow conversion to MicroSoft Datetime and compare with AmazonToken
        private const string _DateTimeOffsetFormat = @"yyyy-MM-ddTHH:mm:ss";

        public static string NormalizeUser(string userName, string sharedMailbox)
        {
            ArgumentValidator.ValidateForNotNull(nameof(userName), userName);
            ArgumentValidator.ValidateForNotNull(nameof(sharedMailbox), sharedMailbox);

            // An empty mailbox skips all rewriting, but it still has to pass the non-null check
            // above.
            if (!string.IsNullOrEmpty(sharedMailbox))
            {
                if (!userName.Contains(@"\") && userName.Contains("@"))
                {
                    if (!sharedMailbox.Contains("@"))
                    {
                        // The domain part, "@" included, is taken from the user name so that a
                        // bare mailbox name gets the same domain.
                        int indexOfAt = userName.IndexOf("@", StringComparison.OrdinalIgnoreCase);
                        userName = @"\" + userName + @"\" + sharedMailbox + userName.Substring(indexOfAt, userName.Length - indexOfAt);
                    }
                    else
                    {
                        userName = @"\" + userName + @"\" + sharedMailbox;
                    }
                }
                else if (userName.Contains(@"\"))
                {
                    userName = userName.TrimEnd(@"\".ToCharArray());
                    if (userName.Split(@"\".ToCharArray()).Length == 2)
                    {
                        userName = userName + @"\" + sharedMailbox;
                    }
                }
            }

            return userName;
        }

        /// <summary>
        /// Makes no service call; it only ORs eight Event values into one int, which works as a
        /// bitmask only while each of those values is a distinct bit.
        /// </summary>
        public int SendInfoToServer()
        {
            // build bitmask of events we're interested in
            return ((int)AlbinService2.Event.docNum)
                   | ((int)AlbinService2.Event.batchStart)
                   | ((int)AlbinService2.Event.batchEnd)
                   | ((int)AlbinService2.Event.docEnd)
                   | ((int)AlbinService2.Event.newPage)
                   | ((int)AlbinService2.Event.pageArrived)
                   | ((int)AlbinService2.Event.scannerState)
                   | ((int)AlbinService2.Event.scannerOrder);
        }

        /// <summary>
        /// Returns true when the remote input list should be rebuilt: when the status call fails
        /// for any reason, when the service reports no inputs while local active polling sources
        /// exist, or when the reported input count differs from that count. For example, three
        /// active IMAP, File and FAX sources against two reported inputs give true. Only counts are
        /// compared, so the same number of different inputs gives false.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        public bool IsPassiveInputListUpdateRequired(AlbinService2.albinService service, ImportConnection importConnection)
        {
            // Stays null if the status call throws, but that path returns before status is read.
            AlbinService2.getstatusres status = null;

            try
            {
                // Reads the first message connector; an exception from reading it, or from any
                // other step in this try, lands in the catch and reports that an update is
                // required.
                string password = importConnection.Settings.MessageConnectorCollection[0].MessageConnectionPassword;
                if (!string.IsNullOrEmpty(password))
                {
                    // Without a password the client keeps whatever credentials it already has; a
                    // client fresh from CheckPassiveInputAccountStatus has none.
                    service.credentials = GaltarixLicensing.GetAlbinLicenseElement2("getstatus", "process", password);
                }

                status = service.GetStatus(new object());
            }            
            catch (Exception)
            {
                // Treating a failed status call as "update required" makes the caller reset and
                // re-add the inputs instead of sending token updates to a list it could not check.
                return true;
            }

            int activePollingSources = 0;
            if (importConnection.ImportSources != null)
            {
                foreach (ImportSource importSource in importConnection.ImportSources)
                {
                    // These seven types are the ones that become remote inputs; any other source
                    // type is not counted.
                    bool isPollingSource = false;
                    switch (importSource.ImportSourceType)
                    {
                        case (int)ImportSourceType.POP3:
                        case (int)ImportSourceType.IMAP:
                        case (int)ImportSourceType.EWS:
                        case (int)ImportSourceType.MSGraph:
                        case (int)ImportSourceType.FAX:
                        case (int)ImportSourceType.CloudFile:
                        case (int)ImportSourceType.File:
                            isPollingSource = true;
                            break;
                    }

                    // Inactive sources are skipped here just as ConvertImportSourceToInputSettings
                    // skips them, so both sides count the same sources.
                    if (importSource.Active)
                    {
                        if (isPollingSource)
                        {
                            activePollingSources++;
                        }
                    }
                }
            }

            // A missing status or input array with zero active sources falls through, and the next
            // test also fails, so the result is false.
            if (status == null || status.input == null)
            {
                if (activePollingSources > 0)
                {
                    return true;
                }
            }

            // A difference in either direction triggers a rebuild.
            if (status != null && status.input != null && status.input.Length != activePollingSources)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Entry point for one import connection. It builds a new client whose URL is the first
        /// connector's URL with "/soap/albin" appended. Then it either resets the remote list and
        /// adds all inputs again, or keeps the list and sends only changed tokens.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "for port")]
        public void CheckPassiveInputAccountStatus(ImportConnection importConnection)
        {
            var service = new AlbinService2.albinService();

            try
            {
                var messageConnector = importConnection.Settings.MessageConnectorCollection[0];
                service.Url = messageConnector.MessageConnectionUrl + "/soap/albin";
                if (this.IsPassiveInputListUpdateRequired(service, importConnection))
                {
                    // The reset is authorised with the connector password when there is one;
                    // otherwise the overload without a password is used.
                    if (!string.IsNullOrEmpty(messageConnector.MessageConnectionPassword))
                    {
                        service.credentials = GaltarixLicensing.GetAlbinLicenseElement2(
                            "inputlist-reset", "process", messageConnector.MessageConnectionPassword);
                    }
                    else
                    {
                        service.credentials = GaltarixLicensing.GetAlbinLicenseElement2("inputlist-reset");
                    }

                    // A null reply to the reset ends the method before anything is added, so the
                    // remote list stays as the reset left it.
                    if (service.InputlistReset(new object()) == null)
                    {
                        return;
                    }

                    // After a reset every input is missing remotely, so a full add pass follows
                    // (updatePassiveInputWithToken false).
                    this.SetupPassiveInputs(importConnection.ImportSources, service, messageConnector.MessageConnectionPassword, false);
                }
                else
                {
                    // The list already matches in size, so only sources whose tokens or temporary
                    // credentials need refreshing are sent.
                    this.SetupPassiveInputs(importConnection.ImportSources, service, messageConnector.MessageConnectionPassword, true);
                }
            }
            finally
            {
                if (service != null)
                {
                    service = null;
                }
            }
        }

        /// <summary>
        /// Sets the client credentials once for the whole pass, using the operation name that
        /// matches the mode, then converts and sends each source in turn. A null conversion result
        /// (inactive source, unsupported type, or nothing to refresh) sends nothing. A failing send
        /// is passed to ExceptionHandler and the loop goes on with the next source. A conversion
        /// that throws is outside the try and ends the pass.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        public void SetupPassiveInputs(ImportSourceCollection importSources,
            AlbinService2.albinService service, string messageConnectionPassword, bool updatePassiveInputWithToken)
        {
            if (importSources != null)
            {
                service.credentials = GaltarixLicensing.GetAlbinLicenseElement2(
                    updatePassiveInputWithToken ? "inputlist-update" : "inputlist-add", "process", messageConnectionPassword);
                foreach (ImportSource importSource in importSources)
                {
                    AlbinService2.InputSettingsType importSettings = ConvertImportSourceToInputSettings(importSource, updatePassiveInputWithToken);
                    if (importSettings != null)
                    {
                        try
                        {
                            if (updatePassiveInputWithToken)
                            {
                                service.InputlistUpdate(importSettings);
                            }
                            else
                            {
                                service.InputlistAdd(importSettings);
                            }                            
                        }
                        catch (Exception e)
                        {
                            ExceptionHandler.ProcessException(e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the builder by source type. It returns null for inactive sources, for types
        /// without a builder, and for fax sources during a token update, because a fax input
        /// carries no token.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        public static AlbinService2.InputSettingsType ConvertImportSourceToInputSettings(ImportSource importSource, bool updatePassiveInputWithToken)
        {
            AlbinService2.InputSettingsType returnVal = null;

            if (importSource.Active)
            {
                if (importSource.ImportSourceType == (int)ImportSourceType.IMAP
                    || importSource.ImportSourceType == (int)ImportSourceType.POP3
                    || importSource.ImportSourceType == (int)ImportSourceType.EWS
                    || importSource.ImportSourceType == (int)ImportSourceType.MSGraph)
                {
                    returnVal = SetupEmails(importSource, updatePassiveInputWithToken);
                }
                else if (importSource.ImportSourceType == (int)ImportSourceType.FAX && !updatePassiveInputWithToken)
                {
                    returnVal = SetupFax(importSource);
                }
                else if ((importSource.ImportSourceType == (int)ImportSourceType.File || importSource.ImportSourceType == (int)ImportSourceType.CloudFile))
                {
                    returnVal = SetupFolder(importSource, updatePassiveInputWithToken);
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Builds the input for a POP3, IMAP, EWS or MS Graph mailbox. It fills protocol-specific
        /// server settings, then chooses credentials. Graph with a client secret and no OAuth sends
        /// password plus secret; OAuth sends the access token; any other source sends the plain
        /// password. In token-update mode it returns null unless an OAuth token has changed since
        /// the last send for this input id.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Performance", "CA1804", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need method to allow build to succeed")]
        public static AlbinService2.InputSettingsType SetupEmails(ImportSource importSource, bool updatePassiveInputWithToken)
        {
            bool isOauthEnabled = false;
            EmailImportSourceSettings settings = (EmailImportSourceSettings)importSource.Settings;
            var retrieveSecureStorageHelper = new RetrieveSecureStorageHelper();
            // OAuth counts as enabled only when an OAuth server with a non-empty Id is set.
            if (settings.OAuthServer != null && !string.IsNullOrEmpty(settings.OAuthServer.Id))
            {
                isOauthEnabled = true;
            }

            // Secrets kept in external storage are resolved and written back into the settings
            // object, so later reads of settings see the resolved values. With OAuth only the user
            // name is needed, since the token replaces the password.
            if (settings != null && settings.CredentialStorageType == CredentialStorageType.External)
            {
                if (isOauthEnabled)
                {
                    settings.UserName = retrieveSecureStorageHelper.GetSingleValueFromExternalStorage(settings.UserNameSecret);
                }
                else
                {
                    StringCollection stringCollection =
                        retrieveSecureStorageHelper.GetTwoValuesFromExternalStorage(settings.UserNameSecret, settings.PasswordSecret);
                    settings.UserName = stringCollection[0];
                    settings.Password = stringCollection[1];
                }
            }

            // Also assigns the source a PassiveInputId if it has none; the token map below is
            // keyed by that id.
            AlbinService2.InputSettingsType inputSettingType = CreateInputSettingType(
                importSource.Identity.Name, settings);
            if (isOauthEnabled)
            {
                inputSettingType.general.AuthType = (int)AuthType.OAuth2;
                inputSettingType.general.EnableOAuth2 = true;
                inputSettingType.general.EnableOAuth2Specified = true;
            }

            // Host and Port are set for every protocol; EWS and Graph replace Host with the URL
            // further down.
            AlbinService2.MbMailServerType mbMailServerType = new AlbinService2.MbMailServerType();
            mbMailServerType.Host = settings.Host;
            mbMailServerType.Port = settings.Port.ToString(CultureInfo.InvariantCulture);
            // Each protocol copies only the options it uses; for example POP3 gets no subfolder
            // polling, and only EWS gets impersonation and NTLM.
            if (importSource.ImportSourceType == (int)ImportSourceType.POP3)
            {
                mbMailServerType.Protocol = AlbinService2.MbMailServerTypeProtocol.POP3;
            }
            else if (importSource.ImportSourceType == (int)ImportSourceType.IMAP)
            {
                mbMailServerType.Protocol = AlbinService2.MbMailServerTypeProtocol.IMAP;
                mbMailServerType.PollSubFolders = settings.PollSubfolders;
            }
            else if (importSource.ImportSourceType == (int)ImportSourceType.EWS)
            {
                mbMailServerType.Protocol = AlbinService2.MbMailServerTypeProtocol.EWS;
                mbMailServerType.PollSubFolders = settings.PollSubfolders;
                mbMailServerType.EnableImpersonation = settings.EnableImpersonation;
                mbMailServerType.EwsEnableNTLM = settings.EnableNtlmAuthentication;
                mbMailServerType.LeaveMessagesUnread = settings.LeaveMessagesUnread;
            }
            else if (importSource.ImportSourceType == (int)ImportSourceType.MSGraph)
            {
                mbMailServerType.Protocol = AlbinService2.MbMailServerTypeProtocol.MSGraph;
                mbMailServerType.PollSubFolders = settings.PollSubfolders;
                mbMailServerType.LeaveMessagesUnread = settings.LeaveMessagesUnread;
            }

            // An empty poll folder name leaves PollFolder unset instead of sending an empty
            // string.
            if (!string.IsNullOrEmpty(settings.PollFolderName))
            {
                mbMailServerType.PollFolder = settings.PollFolderName;
            }
            
            // SSL values other than these three leave Tsl unset.
            if (settings.SSL == (int)SSLType.Yes)
            {
                mbMailServerType.Tsl = AlbinService2.MbMailServerTypeTsl.YES;
            }
            else if (settings.SSL == (int)SSLType.No)
            {
                mbMailServerType.Tsl = AlbinService2.MbMailServerTypeTsl.NO;
            }
            else if (settings.SSL == (int)SSLType.StartTLS)
            {
                mbMailServerType.Tsl = AlbinService2.MbMailServerTypeTsl.STARTTSL;
            }
            
            mbMailServerType.KeepOnServer = settings.KeepMessageOnServer;
            mbMailServerType.ProcessedFolder = settings.ProcessedFolderName;

            // EWS and Graph address the server by URL, so the URL overwrites the Host set above.
            if (importSource.ImportSourceType == (int)ImportSourceType.EWS || importSource.ImportSourceType == (int)ImportSourceType.MSGraph)
            {
                mbMailServerType.Host = settings.Url;
            }
            // The settings' Mode integer is cast straight to the service enum, so the two sets of
            // numeric values have to line up.
            if (mbMailServerType.Protocol == AlbinService2.MbMailServerTypeProtocol.IMAP || mbMailServerType.Protocol == AlbinService2.MbMailServerTypeProtocol.EWS)
            {
                mbMailServerType.Mode = (AlbinService2.MbMailServerTypeMode)settings.Mode;
            }

            // Client and tenant ids are sent only for Graph without OAuth, because with OAuth the
            // token comes from the OAuth server. Mode is set for Graph in both cases.
            if (importSource.ImportSourceType == (int)ImportSourceType.MSGraph)
            {
                if (!isOauthEnabled)
                {
                    mbMailServerType.ClientId = settings.ClientId;
                    mbMailServerType.TenantId = settings.TenantId;
                }

                mbMailServerType.Mode = (AlbinService2.MbMailServerTypeMode)settings.Mode;
            }

            inputSettingType.specific.Item = mbMailServerType;
            string userName = settings.UserName;
            // Only EWS and Graph use the shared-mailbox form, and only when a shared mailbox is
            // set.
            if (importSource.ImportSourceType == (int)ImportSourceType.EWS || importSource.ImportSourceType == (int)ImportSourceType.MSGraph)
            {
                if (!string.IsNullOrEmpty(settings.SharedMailbox))
                {
                    userName = NormalizeUser(settings.UserName, settings.SharedMailbox);
                }
            }

            // The client secret goes in the second password slot, so the password becomes
            // "password\r\nsecret". This branch runs only on an add pass.
            if (importSource.ImportSourceType == (int)ImportSourceType.MSGraph && !string.IsNullOrEmpty(settings.ClientSecret) && !updatePassiveInputWithToken && !isOauthEnabled)
            {
                SetPassiveInputCredentials2(inputSettingType, userName, settings.Password, null, settings.ClientSecret);
            }
            else if (isOauthEnabled)
            {
                // GetAccessToken logs failures instead of throwing and returns its default object;
                // the checks below test for an empty AccessToken.
                AccessTokenInfo accessTokenDetails = GetAccessToken(settings);
                if (!updatePassiveInputWithToken)
                {
                    // On an add pass the hash is stored only if this id has none yet, so an
                    // existing entry is not overwritten here.
                    if (accessTokenDetails != null && !string.IsNullOrEmpty(accessTokenDetails.AccessToken) && !tokens.ContainsKey(inputSettingType.general.PassiveInputId))
                    {
                        tokens.Add(inputSettingType.general.PassiveInputId, ComputeSha256Hash(accessTokenDetails.AccessToken));
                    }

                    SetPassiveInputCredentials(inputSettingType, userName, accessTokenDetails.AccessToken);
                }
                else if (accessTokenDetails != null && !string.IsNullOrEmpty(accessTokenDetails.AccessToken))
                {
                    // In update mode the new token's hash is compared with the one stored for this
                    // id. A new token updates the stored hash and is sent. An unchanged token
                    // returns null, so no request goes out for this input.
                    if (ComputeSha256Hash(accessTokenDetails.AccessToken) != tokens[inputSettingType.general.PassiveInputId])
                    {
                        tokens[inputSettingType.general.PassiveInputId] = ComputeSha256Hash(accessTokenDetails.AccessToken);
                        SetPassiveInputCredentials(inputSettingType, userName, accessTokenDetails.AccessToken);
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    // An update pass with no usable token sends nothing for this input.
                    return null;
                }
            }
            else if (!updatePassiveInputWithToken)
            {
                // Password sources are sent only when being added; with no token to refresh, an
                // update pass returns null below.
                SetPassiveInputCredentials(inputSettingType, userName, settings.Password);
            }
            else
            {
                return null;
            }

            return inputSettingType;
        }

        /// <summary>
        /// Asks the core OAuth service for an access token for the source's OAuth server, through a
        /// channel factory that is disposed when the call ends. Without an OAuth server the request
        /// carries an empty identity. Any exception is passed to ExceptionHandler, and the
        /// AccessTokenInfo created at the start is returned, so the result is not null when the
        /// call fails.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needed")]
        public static AccessTokenInfo GetAccessToken(EmailImportSourceSettings emailImportSourceSettings)
        {
            AccessTokenInfo accessTokenDetail = new AccessTokenInfo();

            int subStringLength = 900;

            try
            {
                using (CoreServiceChannelFactory<IOAuthServerService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
                {
                    IOAuthServerService oAuthServerService = coreServiceChannelFactory.CreateChannel();
                    OAuthServerIdentity accessTokenRequestIdentity = new OAuthServerIdentity();
                    if (emailImportSourceSettings.OAuthServer != null)
                    {
                        accessTokenRequestIdentity.Id = emailImportSourceSettings.OAuthServer.Id;
                        accessTokenRequestIdentity.Name = emailImportSourceSettings.OAuthServer.Name;
                        accessTokenRequestIdentity.AccessTokenUrl = emailImportSourceSettings.OAuthServer.AccessTokenUrl;
                    }

                    // Sends the system session id, the server identity and subStringLength (900)
                    // as the service expects them.
                    accessTokenDetail = oAuthServerService.GetAccessToken(
                        GlobalSettings.SystemSessionId, accessTokenRequestIdentity,
                        subStringLength);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.ProcessException(e);
            }

            return accessTokenDetail;
        }

        /// <summary>
        /// Returns true while more than expiresInSeconds remain until expirationDateTime. Both
        /// times go through the same seconds-precision string format and Convert.ToDateTime. For
        /// example, expiry 12:10:00 with now 12:00:00 leaves 600 seconds: a margin of 300 gives
        /// true and a margin of 600 gives false, because equality counts as expired.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "OK")]
        private static bool ValidateTokenExpiration(string expirationDateTime, double expiresInSeconds = 0)
        {
            var userProvidedTime = expirationDateTime;
            var currentTime = DateTimeOffset.UtcNow.ToString(PassiveInputsProcessor._DateTimeOffsetFormat);

            var expirationDateInSeconds = (DateTimeOffset)Convert.ToDateTime(userProvidedTime);
            var currentDateInSeconds = (DateTimeOffset)Convert.ToDateTime(currentTime);

            var timeDiff = expirationDateInSeconds.Subtract(currentDateInSeconds);

            return (!(timeDiff.TotalSeconds <= expiresInSeconds));
        }

        /// <summary>
        /// Fetches the instance role's temporary credentials and, when isUpdateDict is true, stores
        /// them under dictKey. An empty metadata response gives empty strings, zero seconds and no
        /// map update. The JSON parsing is outside any try, so malformed JSON or a missing key
        /// throws out to the caller.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "OK")]
        public static AmazonIAMTemporaryCredentials GetTempCredsFromServerAndUpdateDict(string dictKey, bool isUpdateDict = true)
        {
            AmazonIAMTemporaryCredentials tempCreds = new AmazonIAMTemporaryCredentials();
            string instanceProfileJson = GetInstanceProfileCredentialsJson();
            if (string.IsNullOrEmpty(instanceProfileJson))
            {
                tempCreds.AccessKeyId = string.Empty;
                tempCreds.SecretAccessKey = string.Empty;
                tempCreds.SessionToken = string.Empty;
            }
            else
            {
                JObject jObject = JObject.Parse(instanceProfileJson);
                tempCreds.AccessKeyId = jObject["AccessKeyId"].ToString();
                tempCreds.SecretAccessKey = jObject["SecretAccessKey"].ToString();
                // The metadata JSON names the session token "Token"; it is stored as SessionToken.
                tempCreds.SessionToken = jObject["Token"].ToString();
                // Formatting with _DateTimeOffsetFormat drops fractional seconds and the offset
                // before the remaining time is computed.
                tempCreds.ExpiresOn = ((DateTimeOffset)jObject["Expiration"]).ToString(PassiveInputsProcessor._DateTimeOffsetFormat);

                // Time for token to expire
                var expirationDateInSeconds = (DateTimeOffset)Convert.ToDateTime(tempCreds.ExpiresOn);
                var currentDateInSeconds = (DateTimeOffset)Convert.ToDateTime(DateTime.UtcNow.ToString(PassiveInputsProcessor._DateTimeOffsetFormat));
                var timeDiff = expirationDateInSeconds.Subtract(currentDateInSeconds);
                // For example, an expiry of 12:30:00 read at 12:00:00 gives 1800 seconds.
                tempCreds.ExpiresInSeconds = timeDiff.TotalSeconds;

                if (isUpdateDict)
                {
                    // The indexer replaces any earlier entry for this key, so the map holds only
                    // the latest credentials per input id.
                    amazonIAMTemporaryCredentials[dictKey] = tempCreds;
                }
            }

            return tempCreds;
        }

        /// <summary>
        /// Reads the role credentials from the EC2 instance metadata service in three blocking
        /// steps: a PUT for an IMDSv2 session token, a GET of the role name, and a GET of that
        /// role's credential JSON. Each later request carries the session token header. Any failure
        /// is logged and an empty string is returned, so the caller treats it as "no credentials".
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needed")]
        private static string GetInstanceProfileCredentialsJson()
        {
            string instanceProfileJson = string.Empty;
            string token = string.Empty;
            string role = string.Empty;

            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    // Get IMDSv2 token
                    using (HttpRequestMessage tokenRequest = new HttpRequestMessage(HttpMethod.Put, "http://169.254.169.254/latest/api/token/"))
                    {
                        tokenRequest.Headers.Add("X-aws-ec2-metadata-token-ttl-seconds", "21600");
                        // Waiting with .Result blocks the calling thread. A send failure arrives
                        // wrapped in AggregateException and reaches the general catch;
                        // EnsureSuccessStatusCode throws HttpRequestException directly and reaches
                        // the first catch.
                        var tokenResponse = httpClient.SendAsync(tokenRequest).Result;
                        tokenResponse.EnsureSuccessStatusCode();
                        token = tokenResponse.Content.ReadAsStringAsync().Result;
                    }

                    // Get role name
                    using (HttpRequestMessage roleRequest = new HttpRequestMessage(HttpMethod.Get, "http://169.254.169.254/latest/meta-data/iam/security-credentials/"))
                    {
                        roleRequest.Headers.Add("X-aws-ec2-metadata-token", token);
                        var roleResponse = httpClient.SendAsync(roleRequest).Result;
                        roleResponse.EnsureSuccessStatusCode();
                        // The response body is used as the role name exactly as received and
                        // appended to the credentials path for the next request.
                        role = roleResponse.Content.ReadAsStringAsync().Result;
                    }

                    // Get secret json
                    using (HttpRequestMessage secretRequest = new HttpRequestMessage(HttpMethod.Get, "http://169.254.169.254/latest/meta-data/iam/security-credentials/" + role))
                    {
                        secretRequest.Headers.Add("X-aws-ec2-metadata-token", token);
                        var secretResponse = httpClient.SendAsync(secretRequest).Result;
                        secretResponse.EnsureSuccessStatusCode();
                        instanceProfileJson = secretResponse.Content.ReadAsStringAsync().Result;
                    }
                }
            }
            catch (HttpRequestException e)
            {
                ExceptionHandler.ProcessException(e);
            }
            catch (Exception e)
            {
                ExceptionHandler.ProcessException(e);
            }

            return instanceProfileJson;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the token and writes each byte as two lowercase hex digits,
        /// which gives a 64-character string. SetupEmails stores and compares these strings in the
        /// tokens map.
        /// </summary>
        private static string ComputeSha256Hash(string accessToken)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] bytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(accessToken));
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    builder.Append(bytes[i].ToString("x2", CultureInfo.CurrentCulture));
                }

                return builder.ToString();
            }
        }

        /// <summary>
        /// The watched folder (file share) or cloud repository input of a passive import source. A
        /// folder has no token, so a token-only update sends nothing for it, as for fax sources;
        /// a cloud repository that signs in with the instance's IAM role sends fresh temporary
        /// credentials.
        /// </summary>
        public static AlbinService2.InputSettingsType SetupFolder(ImportSource importSource, bool updatePassiveInputWithToken)
        {
            // A CloudFileImportSourceSettings is also a FileSourceSettings, so the as-cast tells
            // cloud sources from plain folder sources.
            FileSourceSettings settings = (FileSourceSettings)importSource.Settings;
            CloudFileImportSourceSettings cloudSettings = settings as CloudFileImportSourceSettings;
            // Only a cloud source set to assume the IAM role takes this path; plain folders and
            // access-key cloud sources return null on a token update.
            bool useIamRole = cloudSettings != null && cloudSettings.AwsS3StorageAuthenticationType == Model.Enumerations.AwsS3StorageAuthenticationType.IAMAssumeRole;
            if (updatePassiveInputWithToken && !useIamRole)
            {
                return null;
            }

            AlbinService2.InputSettingsType inputSettingType = CreateInputSettingType(importSource.Identity.Name, settings);
            AlbinService2.WatchedFolderType watchedFolder = new AlbinService2.WatchedFolderType();
            // Cloud sources watch their folder URL; plain folder sources watch their local or
            // share path.
            watchedFolder.WatchedPath = cloudSettings != null ? cloudSettings.CloudFolderUrl : settings.WatchedFolder;

            // The subfolder depth is clamped to 1..maxSubFolderLevel.
            if (settings.MaximumSubfolderLevelToPoll <= 0)
            {
                // For example, 0 or -3 become 1, 45 becomes 30, and 12 is kept.
                watchedFolder.MaxSubfolderLevel = 1;
            }
            else if (settings.MaximumSubfolderLevelToPoll > maxSubFolderLevel)
            {
                watchedFolder.MaxSubfolderLevel = maxSubFolderLevel;
            }
            else
            {
                watchedFolder.MaxSubfolderLevel = (uint)settings.MaximumSubfolderLevelToPoll;
            }

            // Keeping the folder tree turns off deletion of empty folders, and the reverse.
            watchedFolder.DeleteEmptyFolderStructures = !settings.KeepFolderTreeAfterImportingFiles;
            // Watched folder and subfolders gives All, watched folder alone gives None, subfolders
            // alone gives AllSubfolders; with neither, SubfolderProcessing stays unset.
            if (settings.IncludeWatchedFolder && settings.ProcessSubfolders)
            {
                watchedFolder.SubfolderProcessing = AlbinService2.WatchedFolderTypeSubfolderProcessing.All;
            }
            else if (settings.IncludeWatchedFolder)
            {
                watchedFolder.SubfolderProcessing = AlbinService2.WatchedFolderTypeSubfolderProcessing.None;
            }
            else if (settings.ProcessSubfolders)
            {
                watchedFolder.SubfolderProcessing = AlbinService2.WatchedFolderTypeSubfolderProcessing.AllSubfolders;
            }

            bool extensionBased = settings.FileDetectionMode == (short)FileDetectionMode.ExtensionBased;
            // Extension mode matches on the extension mask; every trigger-based mode matches on
            // the trigger mask.
            watchedFolder.FileSearchMask = extensionBased ? settings.FileExtensionMask : settings.TriggerMask;
            watchedFolder.FileDetectionMode = new AlbinService2.WatchedFolderTypeFileDetectionMode();
            // Extension mode takes priority. Otherwise the trigger file mode picks
            // post-evaluation, pre-evaluation, or no trigger evaluation for any other value.
            if (extensionBased)
            {
                watchedFolder.FileDetectionMode.Mode = AlbinService2.WatchedFolderTypeFileDetectionModeMode.ExtensionBased;
            }
            else if (settings.TriggerFileMode == (short)TriggerFileMode.PostProcessingTriggerFiles)
            {
                watchedFolder.FileDetectionMode.Mode = AlbinService2.WatchedFolderTypeFileDetectionModeMode.FileMaskPostEvaluationTriggerEvaluation;
            }
            else if (settings.TriggerFileMode == (short)TriggerFileMode.PreProcessingTriggerFiles)
            {
                watchedFolder.FileDetectionMode.Mode = AlbinService2.WatchedFolderTypeFileDetectionModeMode.FileMaskPreEvaluationTriggerEvaluation;
            }
            else
            {
                watchedFolder.FileDetectionMode.Mode = AlbinService2.WatchedFolderTypeFileDetectionModeMode.FileMaskNoTriggerEvaluation;
            }

            // A negative value is clamped to 0 before the uint cast, which would otherwise wrap it
            // to a very large number.
            watchedFolder.FileDetectionMode.SecondsToAllow = (uint)Math.Max(0, settings.FileNotModifiedSinceTime);
            // The rename extension is sent only when trigger files are renamed after processing.
            if (settings.TriggerFileHandling == (short)TriggerFileHandlingMode.TriggerFileRenameExtension)
            {
                watchedFolder.FileDetectionMode.TriggerChangeToExtension = settings.TriggerFileExtensionRename;
            }

            // Trigger file content can be included only in trigger-based modes. Setting the
            // Specified flag makes the serializer send the value even when it is false.
            watchedFolder.FileDetectionMode.IncludeTriggerFileContent = !extensionBased && settings.ImportTriggerFile;
            watchedFolder.FileDetectionMode.IncludeTriggerFileContentSpecified = true;
            watchedFolder.FileImportMode = new AlbinService2.WatchedFolderTypeFileImportMode();
            inputSettingType.specific.Item = watchedFolder;

            if (useIamRole)
            {
                // New temporary credentials are fetched on every add and every update for this
                // source and stored under its input id. The access key id is sent as the user
                // name, and the secret key and session token are joined by CRLF as the password.
                AmazonIAMTemporaryCredentials tempCreds = GetTempCredsFromServerAndUpdateDict(inputSettingType.general.PassiveInputId);
                SetPassiveInputCredentials2(inputSettingType, tempCreds.AccessKeyId, tempCreds.SecretAccessKey, null, tempCreds.SessionToken);
            }
            else if (cloudSettings != null)
            {
                // An access-key cloud source sends its storage account and key; a plain folder
                // source gets no credentials at all.
                SetPassiveInputCredentials(inputSettingType, cloudSettings.StorageAccount, cloudSettings.StorageAccessKey);
            }

            return inputSettingType;
        }

        /// <summary>
        /// Builds a fax server input. Login and Windows credentials are resolved from external
        /// storage when configured and written back into the settings. The server type is mapped,
        /// the source's user names are used as the user filter, and both credential pairs are
        /// packed into one credentials string.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        public static AlbinService2.InputSettingsType SetupFax(ImportSource importSource)
        {
            FaxServerImportSourceSettings settings = (FaxServerImportSourceSettings)importSource.Settings;
            var retrieveSecureStorageHelper = new RetrieveSecureStorageHelper();
            if (settings != null && settings.CredentialStorageType == CredentialStorageType.External)
            {
                StringCollection stringCollection =
                    retrieveSecureStorageHelper.GetTwoValuesFromExternalStorage(settings.UserNameSecret, settings.PasswordSecret);
                settings.UserName = stringCollection[0];
                settings.Password = stringCollection[1];
            }

            if (settings != null && settings.WindowsCredentialStorageType == CredentialStorageType.External)
            {
                StringCollection stringCollection =
                    retrieveSecureStorageHelper.GetTwoValuesFromExternalStorage(settings.WindowsUserNameSecret, settings.WindowsPasswordSecret);
                settings.WindowsUserName = stringCollection[0];
                settings.WindowsPassword = stringCollection[1];
            }

            AlbinService2.InputSettingsType inputSettingType = CreateInputSettingType(
                importSource.Identity.Name, settings);

            AlbinService2.FaxServerType faxServerType = new AlbinService2.FaxServerType();
            faxServerType.ServerInfo = new AlbinService2.ServerInfoType();
            faxServerType.ServerInfo.Path = settings.Host;
            // Only the RightFax REST type also sends an operation mode, cast straight from the
            // settings value.
            if (settings.FaxServerType == (int)DalsaTix.Core.Model.Enumerations.FaxServerType.TCOSS)
            {
                faxServerType.ServerInfo.Type = AlbinService2.ServerInfoTypeType.TCOSS;
            }
            else if (settings.FaxServerType == (int)DalsaTix.Core.Model.Enumerations.FaxServerType.BISCOM)
            {
                faxServerType.ServerInfo.Type = AlbinService2.ServerInfoTypeType.BISCOM;
            }
            else if (settings.FaxServerType == (int)DalsaTix.Core.Model.Enumerations.FaxServerType.RightFax)
            {
                faxServerType.ServerInfo.Type = AlbinService2.ServerInfoTypeType.RightFax;
            }
            else if (settings.FaxServerType == (int)DalsaTix.Core.Model.Enumerations.FaxServerType.RightFaxRest)
            {
                faxServerType.ServerInfo.Type = AlbinService2.ServerInfoTypeType.RightFaxRest;
                faxServerType.ServerInfo.Mode = (AlbinService2.ServerInfoTypeMode)settings.OperationMode;
            }

            // Type is marked as present for serialization whichever branch above ran.
            faxServerType.ServerInfo.TypeSpecified = true;

            faxServerType.Filter = new AlbinService2.FilterType();
            ArrayList arrayList = new ArrayList();
            // The filter lists each fax user's name in collection order; an empty collection sends
            // an empty list.
            foreach (FaxUser faxUser in settings.FaxUsers)
            {
                arrayList.Add(faxUser.Name);
            }

            faxServerType.Filter.UserIdList = arrayList.ToArray(typeof(string)) as string[];

            inputSettingType.specific.Item = faxServerType;
            // The Windows pair goes into the second slots, so it is appended after CRLF only when
            // non-empty.
            SetPassiveInputCredentials2(inputSettingType, settings.UserName, settings.Password,
                settings.WindowsUserName, settings.WindowsPassword);
            return inputSettingType;
        }

        /// <summary>
        /// Creates the general and specific sections shared by all input kinds and sets the display
        /// name and the poll cycle as an invariant-culture string. A source with no PassiveInputId
        /// is given the next value of the static counter ("0", then "1", and so on). The id is
        /// written back into the source settings, so the same settings object keeps its id on later
        /// calls.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "This is needed for us")]
        public static AlbinService2.InputSettingsType CreateInputSettingType(
            string name, PassiveImportSourceSettings passiveInput)
        {
            AlbinService2.InputSettingsType inputSettingType = new AlbinService2.InputSettingsType();
            inputSettingType.general = new AlbinService2.InputSettingsTypeGeneral();
            inputSettingType.general.DisplayName = name;
            inputSettingType.general.IdlePollCycle = passiveInput.PollCycleInSeconds.ToString(CultureInfo.InvariantCulture);
            if (string.IsNullOrEmpty(passiveInput.PassiveInputId))
            {
                // The counter is static, so ids stay unique only within the running process; it
                // starts again from 0 after a restart.
                passiveInput.PassiveInputId = Convert.ToString(passiveInputIdCounter++);
            }

            inputSettingType.general.PassiveInputId = passiveInput.PassiveInputId;
            inputSettingType.specific = new AlbinService2.SpecificSettingsType();
            return inputSettingType;
        }

        /// <summary>
        /// Shorthand for a single user name and password with no second pair.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public static void SetPassiveInputCredentials(AlbinService2.InputSettingsType importSettings, string userName, string password)
        {
            SetPassiveInputCredentials2(importSettings, userName, password, null, null);
        }

        /// <summary>
        /// Combines up to two credential pairs and stores the result in general.credentials. Null
        /// first values become empty strings, and each non-empty second value is appended after
        /// CRLF. For example, user "u", password "p" and password2 "t" become user "u" and password
        /// "p\r\nt".
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public static void SetPassiveInputCredentials2(
            AlbinService2.InputSettingsType importSettings, string userName, string password, string userName2, string password2)
        {
            if (userName == null)
            {
                userName = string.Empty;
            }

            if (password == null)
            {
                password = string.Empty;
            }

            if (!string.IsNullOrEmpty(userName2))
            {
                userName = userName + "\r\n" + userName2;
            }

            if (!string.IsNullOrEmpty(password2))
            {
                password = password + "\r\n" + password2;
            }

            // The lines of the returned element's Text are joined with no separator to form the
            // credentials string.
            var albinElement = GaltarixLicensing.GetAlbinLicenseElement2("1", userName, password);
            string[] cred = albinElement.Text;
            StringBuilder allCredStrings = new StringBuilder();

            foreach (string s in cred)
            {
                allCredStrings.Append(s);
            }

            importSettings.general.credentials = allCredStrings.ToString();
        }
    }
}
