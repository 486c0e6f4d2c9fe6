/*
 * Implements the linked server service, which pairs this server with a peer over SDK service
 * channels. Session-checked add, update and delete calls first mirror the change on the peer by
 * invoking its credential-based counterparts. Those counterparts swap each current and target
 * setting, so the peer's record describes the link from its own side. Only then is the local
 * record written, and the peer registration is deleted again if that write fails. Proxy calls load
 * a stored record, resolve and decrypt its target credentials, open a client-certificate or plain
 * channel and query the peer. Transfer and reporting calls move documents, folders and usage data
 * between peers, gated by a licence match.
 */
#define CODE_ANALYSIS

namespace DalsaTix.Core.Services
{
    using Sdk = Agility.Sdk;
    #region References

    using System;
    using System.Collections.Generic;
    using System.DirectoryServices.AccountManagement;
    using System.Globalization;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Principal;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using Agility.Common.Validation;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Factories;
    using Agility.Sdk.Model.Interfaces.Services;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Security;
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.Licensing;
    using DalsaTix.Core.LinkedServers;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.CaseProcesses;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Constants;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Licensing;
    using DalsaTix.Core.Model.LinkedServers;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Security;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.Users;

    #endregion

    /// <summary>
    ///     Linked Server Service
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class LinkedServerService : DefaultServiceBehavior, Model.Interfaces.Services.ILinkedServerService
    {
        
        /// <summary>
        ///     Adds the linked server.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="linkedServer">The linked server.</param>
        /// <returns></returns>
        public LinkedServerIdentity AddLinkedServer(string sessionId, LinkedServer linkedServer)
        {
            // Registers a new link on both servers. The peer is contacted before anything is
            // stored locally, so the local record can reuse the Id the peer assigns. If the local
            // write then fails, the peer registration is deleted so the two sides do not drift
            // apart. Validation runs first: session and ACL, the URL whitelist, the
            // single-reporting-server rule and the https requirement for client-certificate
            // credentials.
            LinkedServerIdentity linkedServerIdentity;
            try
            {
                ArgumentValidator.ValidateForNotNull("linkedServer", linkedServer);

                // Validate takes the session id by ref, so the variable may hold a different value
                // afterwards. It demands LinkedServerAdministration access with ReadAccessEntry
                // permission before any linked server state is touched.
                SessionValidator.Validate(ref sessionId, false, AclType.LinkedServerAdministration, PermissionType.ReadAccessEntry);

                // The whitelist check is skipped when TargetUrl is null or empty. A non-empty URL
                // that the validator rejects stops the call before the peer is contacted.
                if (!string.IsNullOrEmpty(linkedServer.TargetUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(linkedServer.TargetUrl);
                }
                
                // An error is thrown if another linked server is already enabled for SendData
                if(linkedServer.SendReportingData)
                {
                    this.CheckIfLinkedServerWithSendReportingDataAlreadyExists(linkedServer);
                }

                if (linkedServer.Settings.CurrentServerCredentialType == CredentialType.ClientCertificate)
                {
                    if (linkedServer.Settings.CurrentUrl.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                    {
                        linkedServer.Settings.CurrentServerClientCertificate.ValidateSignatureCertificate();
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerWrongCurrentServerAddressProtocol, null);
                    }
                }

                // Same rule for the target side, but checked against TargetUrl rather than
                // Settings.CurrentUrl and reported with
                // LinkedServerWrongTargetServerAddressProtocol.
                if (linkedServer.Settings.TargetServerCredentialType == CredentialType.ClientCertificate)
                {
                    if (linkedServer.TargetUrl.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                    {
                        linkedServer.Settings.TargetServerClientCertificate.ValidateSignatureCertificate();
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerWrongTargetServerAddressProtocol, null);
                    }
                }

                // Calls the peer's AddRemoteLinkedServer, retrying once on a licence mismatch. The
                // peer stores its own mirrored copy and returns its identity. Its Id is then
                // copied onto the local record, so both servers address the link with the same Id,
                // which is also the value passed to PasswordEncryption.Decrypt for this record's
                // secrets.
                linkedServerIdentity = this.InternalAddRemoteLinkedServer(linkedServer);

                LinkedServerWriter linkedServerWriter = new LinkedServerWriter();
                linkedServer.Identity.Id = linkedServerIdentity.Id;

                try
                {
                    // Local persist of the same object. The object may already carry credentials
                    // resolved from external storage during the peer call, because
                    // InternalAddRemoteServerServiceCall writes them back into it.
                    linkedServerIdentity = linkedServerWriter.AddLinkedServer(linkedServer);
                }
                catch (Exception exception)
                {
                    // Rollback path. The delete call authenticates with the target credentials, so
                    // the Basic target password is first decrypted with the record Id and the
                    // server security key. This catch treats the password on the object as
                    // encrypted at this point. The original error is then logged and rethrown as a
                    // user exception with its message, which the outer catch turns into a service
                    // fault.
                    ServerReader sReader = new ServerReader();
                    string securityKey = sReader.GetSecurityKey();

                    if (linkedServer.Settings.TargetServerCredentialType == CredentialType.Basic)
                    {
                        linkedServer.Settings.TargetServerCredentials.Password = PasswordEncryption.Decrypt(
                            linkedServer.Settings.TargetServerCredentials.Password, 
                            linkedServer.Identity.Id, 
                            securityKey);
                    }

                    this.deleteRemoteLinkedServerServiceCall(linkedServer);
                    ExceptionHandler.ProcessException(exception);
                    throw ExceptionHandler.CreateUserException(exception.Message);
                }                
             
                // clear the applicaton settings cache
                ApplicationSettings.ClearTenantCache();               
            }
            catch (Exception e)
            {
                // Every exception, including the user exceptions raised above, leaves the service
                // as a fault built by ProcessExceptionAsFault; no partial identity is returned.
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return linkedServerIdentity;
        }

        /// <summary>
        ///     Adds the remote linked server.
        /// </summary>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="linkedServer">The linked server.</param>
        /// <param name="linkedServerProductCode">The linked server product code.</param>
        /// <param name="linkedServerSerialNumber">The linked server serial number.</param>
        /// <returns></returns>
        public LinkedServerIdentity AddRemoteLinkedServer(UserCredentials userCredentials, LinkedServer linkedServer, string linkedServerProductCode, string linkedServerSerialNumber)
        {
            // Runs on the peer when another server's AddLinkedServer registers a link with it. The
            // null check sits outside the try, so a null linkedServer surfaces without the fault
            // conversion used by the rest of the method.
            ArgumentValidator.ValidateForNotNull("linkedServer", linkedServer);
            LinkedServerIdentity linkedServerIdentity;
            try
            {
                // Unless the link is one-way, this server calls back to the caller's CurrentUrl
                // and has it validate the current server credentials. A two-way link is therefore
                // stored only when the caller can be reached with what it sent.
                if (!linkedServer.Settings.OneWay)
                {
                    this.ValidateCurrentServer(linkedServer, linkedServer.Settings.CurrentServerCredentialType);
                }

                // The caller passes its own licence product code and serial. A mismatch with this
                // server's licence server throws ServerLicenseNotMatching, which the calling side
                // recognises by fault code name and answers with one retry.
                this.HasCommonLicenseServers(linkedServerProductCode, linkedServerSerialNumber);

                if (!string.IsNullOrEmpty(linkedServer.TargetUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(linkedServer.TargetUrl);
                }

              // Only the Basic and Windows target credential types have the supplied user
              // credentials checked here. Any failure, whatever its cause, is logged and replaced
              // by LinkedServerInvalidTargetServerCredentials, so the caller gets one uniform
              // error.
              try
                { if (linkedServer.Settings.TargetServerCredentialType == CredentialType.Basic || linkedServer.Settings.TargetServerCredentialType == CredentialType.Windows)
                    {
                        this.ValidateCredentials(userCredentials, true);
                    }
                }
                catch (System.Exception exception)
                {
                    ExceptionHandler.ProcessException(exception);
                 throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerInvalidTargetServerCredentials, null);
                }

              // Mirrors the record to this server's point of view. Example: server A at urlA
              // registering server B at urlB sends CurrentUrl=urlA and TargetUrl=urlB; after the
              // swap B stores TargetUrl=urlA and CurrentUrl=urlB. The caller's current credentials
              // become B's target credentials for reaching A. The credentials just validated
              // against B become B's current credentials.
              string targetUrl = linkedServer.TargetUrl;
              linkedServer.TargetUrl = linkedServer.Settings.CurrentUrl;
              linkedServer.Settings.CurrentUrl = targetUrl;
              linkedServer.Settings.TargetServerCredentials = linkedServer.Settings.CurrentServerCredentials;
              linkedServer.Settings.CurrentServerCredentials = userCredentials;

                // Credential types and client certificates are swapped as pairs, so whichever
                // server used a certificate keeps it attached to the same server after the swap.
                var targetServerClientCertificate = linkedServer.Settings.TargetServerClientCertificate;
                var currentServerClientCertificate = linkedServer.Settings.CurrentServerClientCertificate;
                var targetServerCredentialType = linkedServer.Settings.TargetServerCredentialType;
                var currentServerCredentialType = linkedServer.Settings.CurrentServerCredentialType;
                linkedServer.Settings.CurrentServerCredentialType = targetServerCredentialType;
                linkedServer.Settings.CurrentServerClientCertificate = targetServerClientCertificate;
                linkedServer.Settings.TargetServerCredentialType = currentServerCredentialType;
                linkedServer.Settings.TargetServerClientCertificate = currentServerClientCertificate;

                // External-storage secret names and flags are swapped as well. Otherwise
                // credential resolution on this server would fetch the secrets of the opposite
                // side.
                var targetServerCredentialsSecretNameVars = linkedServer.Settings.TargetServerCredentialsSecretNameVars;
                var currentServerCredentialsSecretNameVars = linkedServer.Settings.CurrentServerCredentialsSecretNameVars;
                linkedServer.Settings.CurrentServerCredentialsSecretNameVars = targetServerCredentialsSecretNameVars;
                linkedServer.Settings.TargetServerCredentialsSecretNameVars = currentServerCredentialsSecretNameVars;

                var targetServerCredentialsExternalStorage = linkedServer.Settings.TargetServerCredentialsExternalStorage;
                var currentServerCredentialsExternalStorage = linkedServer.Settings.CurrentServerCredentialsExternalStorage;
                linkedServer.Settings.CurrentServerCredentialsExternalStorage = targetServerCredentialsExternalStorage;
                linkedServer.Settings.TargetServerCredentialsExternalStorage = currentServerCredentialsExternalStorage;

                // The reporting-data flag is cleared on the mirrored copy, so only the server
                // where it was set sends reporting data over this link.
                linkedServer.SendReportingData = false;
                // Stores the mirrored record and returns its identity; AddLinkedServer on the
                // caller copies this Id onto its own record before writing it.
                linkedServerIdentity = new LinkedServerWriter().AddLinkedServer(linkedServer);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return linkedServerIdentity;
        }

        /// <summary>
        ///     Gets the linked servers.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        public LinkedServerIdentityCollection GetLinkedServers(string sessionId)
        {
            // Lists the stored links after the same session and ACL check used by the other
            // administration calls; no peer is contacted.
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.LinkedServerAdministration, PermissionType.ReadAccessEntry);
                return new LinkedServerReader().GetLinkedServers();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        ///     Updates the linked server.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="linkedServer">The linked server.</param>
        public void UpdateLinkedServer(string sessionId, LinkedServer linkedServer)
        {
            // Updates a link on both servers. Stored passwords are restored for fields the client
            // did not change, certificate data is prepared, the peer is updated first, and then
            // the local record is written. If the local write fails, the peer registration is
            // deleted.
            try
            {
                ArgumentValidator.ValidateForNotNull("linkedServer", linkedServer);

                SessionValidator.Validate(ref sessionId, false, AclType.LinkedServerAdministration, PermissionType.ReadAccessEntry);
                ServerReader serverReader = new ServerReader();
                string securityKey = serverReader.GetSecurityKey();
                // Starts as an empty record and is loaded from the store only when at least one
                // password was left unchanged, since only then are stored passwords needed. When
                // both flags are true the store is not read here.
                LinkedServer oldLinkedServerInfo = new LinkedServer();

                if (!linkedServer.CurrentServerPasswordChanged || !linkedServer.TargetServerPasswordChanged)
                {
                    oldLinkedServerInfo = new LinkedServerReader().GetLinkedServer(linkedServer.Identity);
                }

                // An error is thrown if another linked server is already enabled for SendData
                if (linkedServer.SendReportingData)
                {
                    this.CheckIfLinkedServerWithSendReportingDataAlreadyExists(linkedServer);
                }

                if (!string.IsNullOrEmpty(linkedServer.TargetUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(linkedServer.TargetUrl);
                }

                // A client that left the current password unchanged sends back the masked value
                // from GetLinkedServer. For Basic credentials, the stored encrypted password
                // replaces it and is decrypted with the record Id and security key. The flag is
                // then set, so from here on the object holds a plain-text password exactly as if
                // the user had entered it again.
                if (!linkedServer.CurrentServerPasswordChanged && linkedServer.Settings.CurrentServerCredentialType == CredentialType.Basic)
                {
                    linkedServer.Settings.CurrentServerCredentials.Password = oldLinkedServerInfo.Settings.CurrentServerCredentials.Password;

                    linkedServer.Settings.CurrentServerCredentials.Password =
                        PasswordEncryption.Decrypt(linkedServer.Settings.CurrentServerCredentials.Password, linkedServer.Identity.Id, securityKey);
                    
                    linkedServer.CurrentServerPasswordChanged = true;
                }

                // Same restoration for the target server password. The remote update below
                // authenticates with these target credentials, so they must be plain text before
                // InternalUpdateRemoteServer runs.
                if (!linkedServer.TargetServerPasswordChanged && linkedServer.Settings.TargetServerCredentialType == CredentialType.Basic)
                {
                    linkedServer.Settings.TargetServerCredentials.Password = oldLinkedServerInfo.Settings.TargetServerCredentials.Password;

                    linkedServer.Settings.TargetServerCredentials.Password =
                        PasswordEncryption.Decrypt(linkedServer.Settings.TargetServerCredentials.Password, linkedServer.Identity.Id, securityKey);

                    linkedServer.TargetServerPasswordChanged = true;
                }
                
                // Must run before the remote update. It loads or validates certificate bytes and
                // decrypts certificate passwords, which the client-certificate channel in
                // InternalUpdateRemoteLinkedServerServiceCall reads directly. It also clears the
                // certificate of any side not using certificate credentials.
                this.validateLinkedServerCertificateCredentials(linkedServer, securityKey);

                // The peer is updated before the local write, with one retry on a licence
                // mismatch, so the local record is not changed when the peer refuses the update.
                this.InternalUpdateRemoteServer(linkedServer);

                LinkedServerWriter linkedServerWriter = new LinkedServerWriter();

                try
                {
                    linkedServerWriter.UpdateLinkedServer(linkedServer);
                }
                catch (Exception exception)
                {
                    // On local failure the target password is decrypted and the whole peer
                    // registration is deleted rather than reverted. The error is then logged and
                    // rethrown as a user exception with the original message.
                    if (linkedServer.Settings.TargetServerCredentialType == CredentialType.Basic)
                    {
                        linkedServer.Settings.TargetServerCredentials.Password = PasswordEncryption.Decrypt(
                            linkedServer.Settings.TargetServerCredentials.Password, linkedServer.Identity.Id, securityKey);
                    }

                    this.deleteRemoteLinkedServerServiceCall(linkedServer);
                    ExceptionHandler.ProcessException(exception);
                    throw ExceptionHandler.CreateUserException(exception.Message);
                }                

                // clear the applicaton settings cache
                ApplicationSettings.ClearTenantCache();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        ///     Updates the remote linked server.
        /// </summary>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="linkedServer">The linked server.</param>
        /// <param name="linkedServerProductCode">The linked server product code.</param>
        /// <param name="linkedServerSerialNumber">The linked server serial number.</param>
        public void UpdateRemoteLinkedServer(UserCredentials userCredentials, LinkedServer linkedServer, string linkedServerProductCode, string linkedServerSerialNumber)
        {
            // Runs on the peer when another server's UpdateLinkedServer pushes a change. It
            // repeats the checks of AddRemoteLinkedServer, mirrors the record, and writes it while
            // keeping this server's own reporting-data setting.
            try
            {
                ArgumentValidator.ValidateForNotNull("linkedServer", linkedServer);

                if (!linkedServer.Settings.OneWay)
                {
                    this.ValidateCurrentServer(linkedServer, linkedServer.Settings.CurrentServerCredentialType);
                }

                this.HasCommonLicenseServers(linkedServerProductCode, linkedServerSerialNumber);

                if (!string.IsNullOrEmpty(linkedServer.TargetUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(linkedServer.TargetUrl);
                }

                // As in AddRemoteLinkedServer, only the Basic and Windows target types have the
                // supplied credentials validated, and every failure becomes
                // LinkedServerInvalidTargetServerCredentials.
                try
                {
                    if (linkedServer.Settings.TargetServerCredentialType == CredentialType.Basic || linkedServer.Settings.TargetServerCredentialType == CredentialType.Windows)
                    {
                        this.ValidateCredentials(userCredentials, true);
                    }
                }
                catch (System.Exception exception)
                {
                    ExceptionHandler.ProcessException(exception);
                    throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerInvalidTargetServerCredentials, null);
                }

                // Unlike the add path, both credential sets from the incoming record are kept and
                // exchanged. The password-changed flags move with them, so each flag still
                // describes the credentials it arrived with.
                string targetUrl = linkedServer.TargetUrl;
                linkedServer.TargetUrl = linkedServer.Settings.CurrentUrl;
                linkedServer.Settings.CurrentUrl = targetUrl;
                UserCredentials tsc = linkedServer.Settings.TargetServerCredentials;
                linkedServer.Settings.TargetServerCredentials = linkedServer.Settings.CurrentServerCredentials;
                linkedServer.Settings.CurrentServerCredentials = tsc;
                var tscp = linkedServer.TargetServerPasswordChanged;
                linkedServer.TargetServerPasswordChanged = linkedServer.CurrentServerPasswordChanged;
                linkedServer.CurrentServerPasswordChanged = tscp;

                // Credential types, certificates, secret names and external-storage flags are
                // exchanged in pairs, as in AddRemoteLinkedServer.
                var targetServerClientCertificate = linkedServer.Settings.TargetServerClientCertificate;
                var currentServerClientCertificate = linkedServer.Settings.CurrentServerClientCertificate;
                var targetServerCredentialType = linkedServer.Settings.TargetServerCredentialType;
                var currentServerCredentialType = linkedServer.Settings.CurrentServerCredentialType;
                linkedServer.Settings.CurrentServerCredentialType = targetServerCredentialType;
                linkedServer.Settings.CurrentServerClientCertificate = targetServerClientCertificate;
                linkedServer.Settings.TargetServerCredentialType = currentServerCredentialType;
                linkedServer.Settings.TargetServerClientCertificate = currentServerClientCertificate;

                var targetServerCredentialsSecretNameVars = linkedServer.Settings.TargetServerCredentialsSecretNameVars;
                var currentServerCredentialsSecretNameVars = linkedServer.Settings.CurrentServerCredentialsSecretNameVars;
                linkedServer.Settings.CurrentServerCredentialsSecretNameVars = targetServerCredentialsSecretNameVars;
                linkedServer.Settings.TargetServerCredentialsSecretNameVars = currentServerCredentialsSecretNameVars;

                var targetServerCredentialsExternalStorage = linkedServer.Settings.TargetServerCredentialsExternalStorage;
                var currentServerCredentialsExternalStorage = linkedServer.Settings.CurrentServerCredentialsExternalStorage;
                linkedServer.Settings.CurrentServerCredentialsExternalStorage = targetServerCredentialsExternalStorage;
                linkedServer.Settings.TargetServerCredentialsExternalStorage = currentServerCredentialsExternalStorage;
                
                // Reads this server's own copy by identity. The shared Id copied during the add is
                // what lets the incoming identity find it.
                LinkedServer oldLinkedServerinfo = new LinkedServerReader().GetLinkedServer(linkedServer.Identity);
                bool oldlinkedServerSendRevData = oldLinkedServerinfo.SendReportingData;

                // Cases: incoming true with stored true throws
                // LinkedServerSourceDataAlreadyDisabled; incoming true with stored false passes;
                // incoming false passes. In every passing case the stored value is written back
                // below, so the caller cannot change this flag through this call.
                if (linkedServer.SendReportingData)
                {
                    if (oldlinkedServerSendRevData)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerSourceDataAlreadyDisabled, null);
                    }
                }

                // Send Data setting will not be included in UpdateRemoteLinkedServer call
                // This is to ensure that the target has options to enable/disable the setting if they have a linked server configured to send reporting data
                // If the target wants to send reporting data to the source(if unlicensed source sends report data) they can update the serever to do so
                linkedServer.SendReportingData = oldlinkedServerSendRevData;

                LinkedServerWriter linkedServerWriter = new LinkedServerWriter();
                // Persists the mirrored record; any failure leaves as a service fault that reaches
                // the calling server.
                linkedServerWriter.UpdateLinkedServer(linkedServer);
                }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        ///     Deletes the linked server.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="linkedServerIdentity">The linked server identity.</param>
        public void DeleteLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity)
        {
            // Removes a link on both servers. The peer delete is attempted first with the stored
            // target credentials; the local record is deleted afterwards and the settings cache
            // cleared.
            try
            {
                ArgumentValidator.ValidateForNotNull("linkedServer", linkedServerIdentity);

                SessionValidator.Validate(ref sessionId, false, AclType.LinkedServerAdministration, PermissionType.ReadAccessEntry);

                LinkedServer linkedServer = new LinkedServerReader().GetLinkedServer(linkedServerIdentity);

                // Basic target passwords are stored encrypted. The password is therefore decrypted
                // with the record Id and GlobalSettings.SecurityKey before the peer delete
                // authenticates with it.
                if (linkedServer.Settings.TargetServerCredentialType == CredentialType.Basic)
                {
                    linkedServer.Settings.TargetServerCredentials.Password = PasswordEncryption.Decrypt(
                        linkedServer.Settings.TargetServerCredentials.Password,
                        linkedServer.Identity.Id,
                        GlobalSettings.SecurityKey);
                }

                // Only EndpointNotFoundException is swallowed, so an unreachable peer still lets
                // the local record be deleted. Any other error from the peer aborts before the
                // local delete and reaches the outer catch.
                try
                {
                    this.deleteRemoteLinkedServerServiceCall(linkedServer);
                }
                catch (EndpointNotFoundException)
                {
                }

                new LinkedServerWriter().DeleteLinkedServer(linkedServerIdentity);

                // clear the applicaton settings cache
                ApplicationSettings.ClearTenantCache();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        ///     Deletes the remote linked server.
        /// </summary>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="linkedServerIdentity">The linked server identity.</param>
        public void DeleteRemoteLinkedServer(UserCredentials userCredentials, LinkedServerIdentity linkedServerIdentity)
        {
            // Peer side of DeleteLinkedServer. Credentials are validated only when they are
            // present with a non-empty user name; the record with the given identity is then
            // deleted from this server's store.
            try
            {
                if (userCredentials != null && !string.IsNullOrEmpty(userCredentials.UserName))
                {
                    this.ValidateCredentials(userCredentials, true);
                }

                new LinkedServerWriter().DeleteLinkedServer(linkedServerIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        ///     Gets the linked server.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="linkedServerIdentity">The linked server identity.</param>
        /// <returns></returns>
        public LinkedServer GetLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity)
        {
            // Returns the stored record with both credential passwords replaced by a fixed mask.
            // UpdateLinkedServer uses its password-changed flags to restore the real values, which
            // is what lets a client send this masked object back unchanged. A null record is
            // returned as null without masking.
            LinkedServer linkedServer;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.LinkedServerAdministration, PermissionType.ReadAccessEntry);
                LinkedServerReader linkedServerReader = new LinkedServerReader();
                linkedServer = linkedServerReader.GetLinkedServer(linkedServerIdentity);

                if (linkedServer != null)
                {        
                    // For all remote linked server password it should be masked
                    linkedServer.Settings.CurrentServerCredentials.Password = "***************";
                    linkedServer.Settings.TargetServerCredentials.Password = "***************";
                }                
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return linkedServer;
        }

        /// <summary>
        ///     Gets the categories for linked server.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="linkedServerIdentity">The linked server identity.</param>
        /// <param name="categoryFilter">The category filter.</param>
        /// <returns></returns>
        public CategorySummaryCollection GetCategoriesForLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity, CategoryFilter categoryFilter)
        {
            // Proxy for the peer's categories. The stored record is loaded, credentials held in
            // external storage are resolved, and the target URL is whitelist-checked. A channel is
            // then opened either with a client certificate or with a plain binding. The peer's
            // GetCategories authenticates the target credentials, and its results are converted
            // into this server's model.
            CategorySummaryCollection categories = new CategorySummaryCollection();

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.LinkedServerAdministration, PermissionType.ReadAccessEntry);

                LinkedServer linkedServer = new LinkedServerReader().GetLinkedServer(linkedServerIdentity);

                // For external storage, the first two entries of the secret name list give the
                // names handed to GetCredentials. Index 0 of the result becomes the user name and
                // index 1 the password. A list with fewer than two entries throws an index error
                // that ends as a fault.
                if (linkedServer.Settings.CurrentServerCredentialsExternalStorage)
                {
                    var resolvedCredentials = CaptureRuntimeProcessor.GetCredentials(
                        linkedServer.Settings.CurrentServerCredentialsSecretNameVars[0].Value.ToString(),
                        linkedServer.Settings.CurrentServerCredentialsSecretNameVars[1].Value.ToString()
                    );
                    linkedServer.Settings.CurrentServerCredentials.UserName = resolvedCredentials[0];
                    linkedServer.Settings.CurrentServerCredentials.Password = resolvedCredentials[1];
                }

                // The target side is resolved the same way; these are the credentials that reach
                // the peer below.
                if (linkedServer.Settings.TargetServerCredentialsExternalStorage)
                {
                    var resolvedCredentials = CaptureRuntimeProcessor.GetCredentials(
                        linkedServer.Settings.TargetServerCredentialsSecretNameVars[0].Value.ToString(),
                        linkedServer.Settings.TargetServerCredentialsSecretNameVars[1].Value.ToString()
                    );
                    linkedServer.Settings.TargetServerCredentials.UserName = resolvedCredentials[0];
                    linkedServer.Settings.TargetServerCredentials.Password = resolvedCredentials[1];
                }

                if (!string.IsNullOrEmpty(linkedServer.TargetUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(linkedServer.TargetUrl);
                }

                // Certificate branch. The stored record holds the certificate as base64 text and
                // its password in encrypted form. Both are turned into usable values before the
                // X509Certificate2 is built, with the record Id as the decryption input.
                if (linkedServer.Settings.TargetServerCredentialType == CredentialType.ClientCertificate)
                {
                    linkedServer.Settings.TargetServerClientCertificate.Certificate = Convert.FromBase64String(linkedServer.Settings.TargetServerClientCertificate.Base64CertificateString);
                    linkedServer.Settings.TargetServerClientCertificate.CertificatePassword =
                        linkedServer.Settings.TargetServerClientCertificate.DecryptCertificatePassword(linkedServer.Identity.Id);

                    // Both the factory and the certificate are disposed when their using blocks
                    // end, after the peer call has returned and its result has been converted.
                    using (SdkServiceChannelFactory<ILinkedServerService> channelFactory =
                            SdkServicesCommunicator.CreateRemoteClientCertSdkLinkedServerServiceChannelFactory(
                                linkedServer.TargetUrl,
                                CaptureRuntimeProcessor.CreateWSCertificateBinding(linkedServer.TargetUrl)))
                    {
                        using (X509Certificate2 certificate =
                            new X509Certificate2(
                                linkedServer.Settings.TargetServerClientCertificate.Certificate,
                                linkedServer.Settings.TargetServerClientCertificate.CertificatePassword))
                        {
                            channelFactory.ClientCredentials = new System.ServiceModel.Description.ClientCredentials();
                            channelFactory.ClientCredentials.ClientCertificate.Certificate = certificate;
                            ILinkedServerService linkedServerService = channelFactory.CreateChannel();

                            // The core filter and record are converted into the SDK model types
                            // the channel contract expects. The peer's reply is copied into the
                            // collection created at the top of the method.
                            Sdk.Model.Categories.CategoryFilter linkedCategoryFilter = new Sdk.Model.Categories.CategoryFilter();
                            Sdk.Model.LinkedServers.LinkedServer localLinkedServer = new Sdk.Model.LinkedServers.LinkedServer();
                            localLinkedServer.ConvertFromCoreModel(linkedServer);
                            linkedCategoryFilter.ConvertFromCoreModel(categoryFilter);

                            var returnedCollection = linkedServerService.GetCategories(localLinkedServer.Settings.TargetServerCredentials, linkedCategoryFilter);
                            returnedCollection.ConvertCollectionToCoreModel(categories);
                        }
                    }
                }
                else
                {
                    // Plain branch: Basic target passwords are decrypted, and other credential
                    // types are passed on as read.
                    if (linkedServer.Settings.TargetServerCredentialType == CredentialType.Basic)
                    {
                        linkedServer.Settings.TargetServerCredentials.Password = PasswordEncryption.Decrypt(
                            linkedServer.Settings.TargetServerCredentials.Password,
                            linkedServer.Identity.Id,
                            GlobalSettings.SecurityKey);
                    }

                    using (SdkServiceChannelFactory<ILinkedServerService> channelFactory =
                        SdkServicesCommunicator.CreateRemoteSdkLinkedServerServiceChannelFactory(linkedServer.TargetUrl, CaptureRuntimeProcessor.CreateBinding(linkedServer.TargetUrl, false, false, false)))
                    {
                        ILinkedServerService linkedServerService = channelFactory.CreateChannel();

                        Sdk.Model.Categories.CategoryFilter linkedCategoryFilter = new Sdk.Model.Categories.CategoryFilter();
                        Sdk.Model.LinkedServers.LinkedServer localLinkedServer = new Sdk.Model.LinkedServers.LinkedServer();
                        localLinkedServer.ConvertFromCoreModel(linkedServer);
                        linkedCategoryFilter.ConvertFromCoreModel(categoryFilter);
                        // The peer's GetCategories opens a session from these credentials, or uses
                        // its system session when the user name is empty, and runs its category
                        // service under that session.
                        var returnedCollection =linkedServerService.GetCategories(localLinkedServer.Settings.TargetServerCredentials, linkedCategoryFilter);
                        returnedCollection.ConvertCollectionToCoreModel(categories);
                    }
                }                
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return categories;
        }

        /// <summary>
        ///     Gets the categories.
        /// </summary>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="categoryFilter">The category filter.</param>
        /// <returns></returns>
        public CategorySummaryCollection GetCategories(UserCredentials userCredentials, CategoryFilter categoryFilter)
        {
            // Peer side of GetCategoriesForLinkedServer. The caller's credentials are turned into
            // a session by getUserSession, and the category query runs locally under that session
            // id.
            CategorySummaryCollection returnCategories;
            try
            {
                ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);

                Session bindingInfo = this.getUserSession(userCredentials);
                CategoryService categoryService = new CategoryService();

                returnCategories = categoryService.GetCategories(bindingInfo.SessionId, categoryFilter);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnCategories;
        }

        /// <summary>
        ///     Gets the processes for linked server.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="linkedServerIdentity">The linked server identity.</param>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public ProcessSummaryCollection GetProcessesForLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity, ProcessFilter filter)
        {
            // Proxy for the peer's processes. It follows the same load, resolve, whitelist and
            // channel steps as GetCategoriesForLinkedServer, with a process filter and the peer's
            // GetProcesses.
            ProcessSummaryCollection processes = new ProcessSummaryCollection();

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.LinkedServerAdministration, PermissionType.ReadAccessEntry);

                LinkedServer linkedServer = new LinkedServerReader().GetLinkedServer(linkedServerIdentity);

                if (linkedServer.Settings.CurrentServerCredentialsExternalStorage)
                {
                    var resolvedCredentials = CaptureRuntimeProcessor.GetCredentials(
                        linkedServer.Settings.CurrentServerCredentialsSecretNameVars[0].Value.ToString(),
                        linkedServer.Settings.CurrentServerCredentialsSecretNameVars[1].Value.ToString()
                    );
                    linkedServer.Settings.CurrentServerCredentials.UserName = resolvedCredentials[0];
                    linkedServer.Settings.CurrentServerCredentials.Password = resolvedCredentials[1];
                }

                if (linkedServer.Settings.TargetServerCredentialsExternalStorage)
                {
                    var resolvedCredentials = CaptureRuntimeProcessor.GetCredentials(
                        linkedServer.Settings.TargetServerCredentialsSecretNameVars[0].Value.ToString(),
                        linkedServer.Settings.TargetServerCredentialsSecretNameVars[1].Value.ToString()
                    );
                    linkedServer.Settings.TargetServerCredentials.UserName = resolvedCredentials[0];
                    linkedServer.Settings.TargetServerCredentials.Password = resolvedCredentials[1];
                }

                if (!string.IsNullOrEmpty(linkedServer.TargetUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(linkedServer.TargetUrl);
                }

                // Certificate branch: certificate bytes and password are rebuilt from the stored
                // record before the X509Certificate2 is created, as in the categories proxy.
                if (linkedServer.Settings.TargetServerCredentialType == CredentialType.ClientCertificate)
                {
                    linkedServer.Settings.TargetServerClientCertificate.Certificate = Convert.FromBase64String(linkedServer.Settings.TargetServerClientCertificate.Base64CertificateString);
                    linkedServer.Settings.TargetServerClientCertificate.CertificatePassword =
                        linkedServer.Settings.TargetServerClientCertificate.DecryptCertificatePassword(linkedServer.Identity.Id);

                    using (SdkServiceChannelFactory<ILinkedServerService> channelFactory =
                            SdkServicesCommunicator.CreateRemoteClientCertSdkLinkedServerServiceChannelFactory(
                                linkedServer.TargetUrl,
                                CaptureRuntimeProcessor.CreateWSCertificateBinding(linkedServer.TargetUrl)))
                    {
                        using (X509Certificate2 certificate =
                            new X509Certificate2(
                                linkedServer.Settings.TargetServerClientCertificate.Certificate,
                                linkedServer.Settings.TargetServerClientCertificate.CertificatePassword))
                        {
                            channelFactory.ClientCredentials = new System.ServiceModel.Description.ClientCredentials();
                            channelFactory.ClientCredentials.ClientCertificate.Certificate = certificate;
                            ILinkedServerService linkedServerService = channelFactory.CreateChannel();

                            Sdk.Model.Processes.ProcessFilter linkedProcessFilter = new Sdk.Model.Processes.ProcessFilter();
                            Sdk.Model.LinkedServers.LinkedServer localLinkedServer = new Sdk.Model.LinkedServers.LinkedServer();
                            localLinkedServer.ConvertFromCoreModel(linkedServer);
                            linkedProcessFilter.ConvertFromCoreModel(filter);

                            var returnedCollection = linkedServerService.GetProcesses(localLinkedServer.Settings.TargetServerCredentials, linkedProcessFilter);
                            returnedCollection.ConvertCollectionToCoreModel(processes);
                        }
                    }
                }
                else
                {
                    if (linkedServer.Settings.TargetServerCredentialType == CredentialType.Basic)
                    {
                        linkedServer.Settings.TargetServerCredentials.Password = PasswordEncryption.Decrypt(
                            linkedServer.Settings.TargetServerCredentials.Password,
                            linkedServer.Identity.Id,
                            GlobalSettings.SecurityKey);
                    }

                    using (SdkServiceChannelFactory<ILinkedServerService> channelFactory =
                        SdkServicesCommunicator.CreateRemoteSdkLinkedServerServiceChannelFactory(linkedServer.TargetUrl, CaptureRuntimeProcessor.CreateBinding(linkedServer.TargetUrl, false, false, false)))
                    {
                        ILinkedServerService linkedServerService = channelFactory.CreateChannel();

                        Sdk.Model.Processes.ProcessFilter linkedProcessFilter = new Sdk.Model.Processes.ProcessFilter();
                        Sdk.Model.LinkedServers.LinkedServer localLinkedServer = new Sdk.Model.LinkedServers.LinkedServer();
                        localLinkedServer.ConvertFromCoreModel(linkedServer);
                        linkedProcessFilter.ConvertFromCoreModel(filter);
                        var returnedCollection = linkedServerService.GetProcesses(localLinkedServer.Settings.TargetServerCredentials, linkedProcessFilter);
                        returnedCollection.ConvertCollectionToCoreModel(processes);
                    }
                }                
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return processes;
        }

        /// <summary>
        ///     Gets the processes.
        /// </summary>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public ProcessSummaryCollection GetProcesses(UserCredentials userCredentials, ProcessFilter filter)
        {
            // Peer side of GetProcessesForLinkedServer: authenticates through getUserSession, then
            // queries processes locally with the resulting session id.
            ProcessSummaryCollection processes = new ProcessSummaryCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);
                Session bindingInfo = this.getUserSession(userCredentials);
                ProcessService processService = new ProcessService();
                processes = processService.GetProcesses(bindingInfo.SessionId, filter);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return processes;
        }

        /// <summary>
        ///Gets Process Type from linked server
        /// </summary>
        /// <param name="userCredentials">User Credentials</param>
        /// <param name="processId">Process ID</param>
        /// <returns>Process Type</returns>
        public short GetProcessType(UserCredentials userCredentials, string processId)
        {
            // Peer side of GetLinkedServerProcessType. It resolves a session from the credentials
            // and returns, as a short, the map process type for processId from the local process
            // service.
            short processType = (short)ProcessType.MapProcess;
            try
            {
                ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);
                Session bindingInfo = this.getUserSession(userCredentials);
                ProcessService processService = new ProcessService();

                processType = processService.GetMapProcessType(bindingInfo.SessionId, processId);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return processType;
        }

        /// <summary>
        ///Gets Process Type from linked server
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="linkedServerIdentity">Linked Server Identity</param>
        /// <param name="processId">Process ID</param>
        /// <returns>Process Type</returns>
        public short GetLinkedServerProcessType(string sessionId, LinkedServerIdentity linkedServerIdentity, string processId)
        {
            // Proxy that asks the peer for a process type, with the same credential resolution and
            // channel selection as the other proxies. The short value from the peer's
            // GetProcessType is returned unchanged.
            short processType = (short)ProcessType.MapProcess;

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.LinkedServerAdministration, PermissionType.ReadAccessEntry);

                LinkedServer linkedServer = new LinkedServerReader().GetLinkedServer(linkedServerIdentity);

                // External-storage credentials are resolved as in GetCategoriesForLinkedServer,
                // from entries 0 and 1 of the secret name list.
                if (linkedServer.Settings.CurrentServerCredentialsExternalStorage)
                {
                    var resolvedCredentials = CaptureRuntimeProcessor.GetCredentials(
                        linkedServer.Settings.CurrentServerCredentialsSecretNameVars[0].Value.ToString(),
                        linkedServer.Settings.CurrentServerCredentialsSecretNameVars[1].Value.ToString()
                    );
                    linkedServer.Settings.CurrentServerCredentials.UserName = resolvedCredentials[0];
                    linkedServer.Settings.CurrentServerCredentials.Password = resolvedCredentials[1];
                }

                if (linkedServer.Settings.TargetServerCredentialsExternalStorage)
                {
                    var resolvedCredentials = CaptureRuntimeProcessor.GetCredentials(
                        linkedServer.Settings.TargetServerCredentialsSecretNameVars[0].Value.ToString(),
                        linkedServer.Settings.TargetServerCredentialsSecretNameVars[1].Value.ToString()
                    );
                    linkedServer.Settings.TargetServerCredentials.UserName = resolvedCredentials[0];
                    linkedServer.Settings.TargetServerCredentials.Password = resolvedCredentials[1];
                }

                if (!string.IsNullOrEmpty(linkedServer.TargetUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(linkedServer.TargetUrl);
                }

                // Certificate branch as in the other proxies. Only the SDK record is converted,
                // since processId is passed to the peer as a plain string.
                if (linkedServer.Settings.TargetServerCredentialType == CredentialType.ClientCertificate)
                {
                    linkedServer.Settings.TargetServerClientCertificate.Certificate = Convert.FromBase64String(linkedServer.Settings.TargetServerClientCertificate.Base64CertificateString);
                    linkedServer.Settings.TargetServerClientCertificate.CertificatePassword =
                        linkedServer.Settings.TargetServerClientCertificate.DecryptCertificatePassword(linkedServer.Identity.Id);

                    using (SdkServiceChannelFactory<ILinkedServerService> channelFactory =
                            SdkServicesCommunicator.CreateRemoteClientCertSdkLinkedServerServiceChannelFactory(
                                linkedServer.TargetUrl,
                                CaptureRuntimeProcessor.CreateWSCertificateBinding(linkedServer.TargetUrl)))
                    {
                        using (X509Certificate2 certificate =
                            new X509Certificate2(
                                linkedServer.Settings.TargetServerClientCertificate.Certificate,
                                linkedServer.Settings.TargetServerClientCertificate.CertificatePassword))
                        {
                            channelFactory.ClientCredentials = new System.ServiceModel.Description.ClientCredentials();
                            channelFactory.ClientCredentials.ClientCertificate.Certificate = certificate;
                            ILinkedServerService linkedServerService = channelFactory.CreateChannel();

                            Sdk.Model.LinkedServers.LinkedServer localLinkedServer = new Sdk.Model.LinkedServers.LinkedServer();
                            localLinkedServer.ConvertFromCoreModel(linkedServer);
                            processType = linkedServerService.GetProcessType(localLinkedServer.Settings.TargetServerCredentials, processId);
                        }
                    }
                }
                else
                {
                    if (linkedServer.Settings.TargetServerCredentialType == CredentialType.Basic)
                    {
                        linkedServer.Settings.TargetServerCredentials.Password = PasswordEncryption.Decrypt(
                            linkedServer.Settings.TargetServerCredentials.Password,
                            linkedServer.Identity.Id,
                            GlobalSettings.SecurityKey);
                    }

                    using (SdkServiceChannelFactory<ILinkedServerService> channelFactory =
                        SdkServicesCommunicator.CreateRemoteSdkLinkedServerServiceChannelFactory(linkedServer.TargetUrl, CaptureRuntimeProcessor.CreateBinding(linkedServer.TargetUrl, false, false, false)))
                    {
                        ILinkedServerService linkedServerService = channelFactory.CreateChannel();

                        Sdk.Model.LinkedServers.LinkedServer localLinkedServer = new Sdk.Model.LinkedServers.LinkedServer();
                        localLinkedServer.ConvertFromCoreModel(linkedServer);
                        processType = linkedServerService.GetProcessType(localLinkedServer.Settings.TargetServerCredentials, processId);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return processType;
        }

        /// <summary>
        ///     Gets the process initialization for linked server.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="linkedServerIdentity">The linked server identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is ok")]
        public ProcessInitialization GetProcessInitializationForLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity, ProcessIdentity processIdentity)
        {
            // Proxy that fetches the initialization data for a process on the peer. The process
            // identity is converted to the SDK model for the call. The peer's answer is converted
            // back with ConvertToCoreModel, replacing the empty instance created here.
            ProcessInitialization processInitialization = new ProcessInitialization();

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.LinkedServerAdministration, PermissionType.ReadAccessEntry);

                LinkedServer linkedServer = new LinkedServerReader().GetLinkedServer(linkedServerIdentity);

                if (linkedServer.Settings.CurrentServerCredentialsExternalStorage)
                {
                    var resolvedCredentials = CaptureRuntimeProcessor.GetCredentials(
                        linkedServer.Settings.CurrentServerCredentialsSecretNameVars[0].Value.ToString(),
                        linkedServer.Settings.CurrentServerCredentialsSecretNameVars[1].Value.ToString()
                    );
                    linkedServer.Settings.CurrentServerCredentials.UserName = resolvedCredentials[0];
                    linkedServer.Settings.CurrentServerCredentials.Password = resolvedCredentials[1];
                }

                if (linkedServer.Settings.TargetServerCredentialsExternalStorage)
                {
                    var resolvedCredentials = CaptureRuntimeProcessor.GetCredentials(
                        linkedServer.Settings.TargetServerCredentialsSecretNameVars[0].Value.ToString(),
                        linkedServer.Settings.TargetServerCredentialsSecretNameVars[1].Value.ToString()
                    );
                    linkedServer.Settings.TargetServerCredentials.UserName = resolvedCredentials[0];
                    linkedServer.Settings.TargetServerCredentials.Password = resolvedCredentials[1];
                }

                if (!string.IsNullOrEmpty(linkedServer.TargetUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(linkedServer.TargetUrl);
                }

                // Certificate branch: both the linked server record and the process identity are
                // converted to SDK types before the call.
                if (linkedServer.Settings.TargetServerCredentialType == CredentialType.ClientCertificate)
                {
                    linkedServer.Settings.TargetServerClientCertificate.Certificate = Convert.FromBase64String(linkedServer.Settings.TargetServerClientCertificate.Base64CertificateString);
                    linkedServer.Settings.TargetServerClientCertificate.CertificatePassword =
                        linkedServer.Settings.TargetServerClientCertificate.DecryptCertificatePassword(linkedServer.Identity.Id);

                    using (SdkServiceChannelFactory<ILinkedServerService> channelFactory =
                            SdkServicesCommunicator.CreateRemoteClientCertSdkLinkedServerServiceChannelFactory(
                                linkedServer.TargetUrl,
                                CaptureRuntimeProcessor.CreateWSCertificateBinding(linkedServer.TargetUrl)))
                    {
                        using (X509Certificate2 certificate =
                            new X509Certificate2(
                                linkedServer.Settings.TargetServerClientCertificate.Certificate,
                                linkedServer.Settings.TargetServerClientCertificate.CertificatePassword))
                        {
                            channelFactory.ClientCredentials = new System.ServiceModel.Description.ClientCredentials();
                            channelFactory.ClientCredentials.ClientCertificate.Certificate = certificate;
                            ILinkedServerService linkedServerService = channelFactory.CreateChannel();

                            Sdk.Model.Processes.ProcessIdentity linkedProcessIdentity = new Sdk.Model.Processes.ProcessIdentity();
                            Sdk.Model.LinkedServers.LinkedServer localLinkedServer = new Sdk.Model.LinkedServers.LinkedServer();
                            localLinkedServer.ConvertFromCoreModel(linkedServer);
                            linkedProcessIdentity.ConvertFromCoreModel(processIdentity);

                            var localProcessInitialization = linkedServerService.GetProcessInitialization(localLinkedServer.Settings.TargetServerCredentials, linkedProcessIdentity);
                            processInitialization = localProcessInitialization.ConvertToCoreModel();
                        }
                    }
                }
                else
                {
                    if (linkedServer.Settings.TargetServerCredentialType == CredentialType.Basic)
                    {
                        linkedServer.Settings.TargetServerCredentials.Password = PasswordEncryption.Decrypt(
                            linkedServer.Settings.TargetServerCredentials.Password,
                            linkedServer.Identity.Id,
                            GlobalSettings.SecurityKey);
                    }

                    using (SdkServiceChannelFactory<ILinkedServerService> channelFactory =
                            SdkServicesCommunicator.CreateRemoteSdkLinkedServerServiceChannelFactory(linkedServer.TargetUrl, CaptureRuntimeProcessor.CreateBinding(linkedServer.TargetUrl, false, false, false)))
                    {
                        ILinkedServerService linkedServerService = channelFactory.CreateChannel();

                        Sdk.Model.Processes.ProcessIdentity linkedProcessIdentity = new Sdk.Model.Processes.ProcessIdentity();
                        Sdk.Model.LinkedServers.LinkedServer localLinkedServer = new Sdk.Model.LinkedServers.LinkedServer();
                        localLinkedServer.ConvertFromCoreModel(linkedServer);
                        linkedProcessIdentity.ConvertFromCoreModel(processIdentity);

                        var localProcessInitialization = linkedServerService.GetProcessInitialization(localLinkedServer.Settings.TargetServerCredentials, linkedProcessIdentity);
                        processInitialization = localProcessInitialization.ConvertToCoreModel();
                    }
                }                
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return processInitialization;
        }

        /// <summary>
        ///     Gets the process initialization.
        /// </summary>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns></returns>
        public ProcessInitialization GetProcessInitialization(UserCredentials userCredentials, ProcessIdentity processIdentity)
        {
            // Peer side of GetProcessInitializationForLinkedServer: the session comes from
            // getUserSession, and the initialization is requested from the local process service
            // in the CDONT data format.
            ProcessInitialization processInitialization;
            try
            {
                ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);
                Session bindingInfo = this.getUserSession(userCredentials);
                ProcessService processService = new ProcessService();

                processInitialization = processService.GetProcessInitialization(bindingInfo.SessionId, processIdentity, DataFormat.CDONT);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return processInitialization;
        }

        /// <summary>
        ///     Executes the transfer activity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="linkedServerIdentity">The linked server identity.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="documentsReceivedProcess">The documents received process.</param>
        /// <param name="jobType">Type of the job.</param>
        /// <param name="caseJobIdentity">The case job identity.</param>
        /// <param name="documentsReceivedProcessInputs">The documents received process inputs.</param>
        /// <param name="failOnError">if set to <c>true</c> [fail on error].</param>
        /// <param name="transferBatchId">The transfer batch id.</param>
        /// <returns>The job identity</returns>
        public TransferActivityOutput ExecuteTransferActivity(string sessionId, LinkedServerIdentity linkedServerIdentity, string folderId, string documentId, ProcessIdentity documentsReceivedProcess, short jobType, CaseIdentity caseJobIdentity, ProcessInitialization documentsReceivedProcessInputs, bool failOnError, string transferBatchId)
        {
            // Starts a transfer of a folder or document to the linked server through
            // CaptureRuntimeProcessor and returns the resulting job id. With failOnError false,
            // errors are reported through the response's ErrorCode instead of a fault.
            TransferActivityOutput response = new TransferActivityOutput();

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.LinkedServerAdministration, PermissionType.ReadAccessEntry);

                LinkedServer linkedServer = new LinkedServerReader().GetLinkedServer(linkedServerIdentity);

                // The record is loaded here only so its target URL can be whitelist-checked; the
                // transfer itself is passed only the identity.
                if (!string.IsNullOrEmpty(linkedServer.TargetUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(linkedServer.TargetUrl);
                }

                var localJobIdentity = new CaptureRuntimeProcessor().ExecuteTransferActivity(
                    linkedServerIdentity, 
                    folderId, 
                    documentId, 
                    documentsReceivedProcess, 
                    jobType, 
                    caseJobIdentity, 
                    documentsReceivedProcessInputs,
                    transferBatchId);

                // Only the job id is copied into the response; ErrorCode stays unset on success.
                response.JobId = localJobIdentity.Id;
            }
            catch (Exception e)
            {
                // When failOnError is false, the first matching exception type decides the code,
                // written as a decimal string in the invariant culture. For example, a
                // UserException whose ErrorCode has value 42 yields "42". Document-services errors
                // are first mapped through CaptureConstants.GetTAErrorCode. Any other exception
                // yields LinkedServerTransferActivityFailed, and JobId stays unset in these
                // responses.
                if (!failOnError)
                {
                    if (e is UserException)
                    {
                        response.ErrorCode = ((int)((UserException)e).ErrorCode).ToString(CultureInfo.InvariantCulture);
                        return response;
                    }

                    if (e is DalsaTix.Common.ErrorHandling.SystemException)
                    {
                        response.ErrorCode = ((int)((DalsaTix.Common.ErrorHandling.SystemException)e).ErrorCode).ToString(CultureInfo.InvariantCulture);
                        return response;
                    }

                    if (e is DalsaTix.Common.ErrorHandling.ApplicationException)
                    {
                        response.ErrorCode = ((int)((DalsaTix.Common.ErrorHandling.ApplicationException)e).ErrorCode).ToString(CultureInfo.InvariantCulture);
                        return response;
                    }

                    if (e is Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException)
                    {
                        response.ErrorCode = ((int)CaptureConstants.GetTAErrorCode(((Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException)e).ErrorCode)).ToString(CultureInfo.InvariantCulture);
                        return response;
                    }

                    response.ErrorCode = ((int)ErrorCode.LinkedServerTransferActivityFailed).ToString(CultureInfo.InvariantCulture);
                    return response;
                }

                // With failOnError true, the error leaves as a service fault like in every other
                // method.
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return response;
        }

        /// <summary>
        /// Peer entry point for a transfer. The SDK TransformationInfo is copied into the
        /// document-services TransformationInformation: data, batch id, binary id mappings and
        /// completion flag. The work is then handed to TransferFolder or TransferDocument according
        /// to isFolder.
        /// </summary>
        public JobIdentity TransferDocumentOrFolder(
            UserCredentials userCredentials, 
            TransformationInfo transformationInfo, 
            ProcessIdentity documentsReceivedProcess, 
            short jobType, 
            CaseIdentity caseJobIdentity, 
            ProcessInitialization documentsReceivedProcessInputs, 
            string transferBatchId, 
            string linkedServerProductCode, 
            string linkedServerSerialNumber,
            string jobIdentity,
            bool isWindowsAuthenticationRequired,
            bool isFolder)
        {
            JobIdentity returnIdentity = new JobIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);
                ArgumentValidator.ValidateForNotNull("transformationInfo", transformationInfo);

                Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization.TransformationInformation transformationInformation = new Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization.TransformationInformation();
                transformationInformation.TransferStatus = new Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization.TransferStatus();
                transformationInformation.Data = transformationInfo.Data;
                transformationInformation.TransferStatus.BatchId = transformationInfo.TransferBinaryInfo.BatchId;

                transformationInformation.TransferStatus.BinaryMappings = new Dictionary<string, string>();

                // Each mapping becomes a source-to-target dictionary entry. Two mappings with the
                // same SourceBinaryId make Dictionary.Add throw ArgumentException, which ends the
                // call as a fault before anything is transferred.
                foreach (var item in transformationInfo.TransferBinaryInfo.BinaryMappings)
                {
                    transformationInformation.TransferStatus.BinaryMappings.Add(item.SourceBinaryId, item.TargetBinaryId);
                }

                // The completion flag comes from the same TransferBinaryInfo as the batch id and
                // mappings, so the receiving side sees one consistent transfer state.
                transformationInformation.TransferStatus.Completed = transformationInfo.TransferBinaryInfo.Completed;

                if (isFolder)
                {
                    returnIdentity = this.TransferFolder(
                        userCredentials,
                        transformationInformation,
                        documentsReceivedProcess,
                        jobType,
                        caseJobIdentity,
                        documentsReceivedProcessInputs,
                        transferBatchId,
                        linkedServerProductCode,
                        linkedServerSerialNumber,
                        jobIdentity,
                        isWindowsAuthenticationRequired);
                }
                else
                {
                    returnIdentity = this.TransferDocument( 
                        userCredentials,
                        transformationInformation,
                        documentsReceivedProcess,
                        jobType,
                        caseJobIdentity,
                        documentsReceivedProcessInputs,
                        transferBatchId,
                        linkedServerProductCode,
                        linkedServerSerialNumber,
                        jobIdentity,
                        isWindowsAuthenticationRequired);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnIdentity;
        }

        /// <summary>
        ///     Forces the deletion of the transferred document or folder.
        /// </summary>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="captureObjectId">The capture object id.</param>
        /// <param name="isFolder">if set to<c>true</c> [is folder].</param>
        /// <param name="transferBatchId">The transfer batch id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        public void ForceDeleteTransferredDocumentOrFolder(UserCredentials userCredentials, string captureObjectId, bool isFolder, string transferBatchId, string jobIdentity)
        {
            // Deletes an object left by a transfer. The user name handed to
            // CaptureRuntimeProcessor comes from validated credentials when a user name is
            // supplied. Otherwise it is the name of the Windows identity the service thread runs
            // as.
            try
            {
                // captureObjectId is checked first, so a null object id is reported before a null
                // credentials object.
                ArgumentValidator.ValidateForNotNull("captureObjectId", captureObjectId);
                ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);

                string userName;

                // User authentication is enabled
                if (!string.IsNullOrEmpty(userCredentials.UserName))
                {
                    this.ValidateCredentials(userCredentials, true);
                    userName = userCredentials.UserName;
                }
                else
                {
                    userName = WindowsIdentity.GetCurrent().Name;
                }

                new CaptureRuntimeProcessor().ForceDeleteDocumentOrFolder(captureObjectId, isFolder, transferBatchId, jobIdentity, userName);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        ///     Transfers the binary.
        /// </summary>
        /// <param name="transferBinaryData">The transfer binary data.</param>
        /// <returns>Transferbinaryinfo contains the batch id and the mapped binaries</returns>
        public TransferBinaryInfo TransferBinary(TransferBinaryData transferBinaryData)
        {
            // Peer entry point for the binary content of a transfer. After this block the data
            // carries a user name: either the validated one that was supplied, or the current
            // Windows identity's name set on a fresh UserCredentials object.
            try
            {
                ArgumentValidator.ValidateForNotNull("transferBinaryData", transferBinaryData);

                // User authentication is enabled
                if (transferBinaryData.UserCredentials != null && !string.IsNullOrEmpty(transferBinaryData.UserCredentials.UserName))
                {
                    this.ValidateCredentials(transferBinaryData.UserCredentials, true);
                }

                // User authentication is disabled
                else
                {
                    transferBinaryData.UserCredentials = new UserCredentials();
                    transferBinaryData.UserCredentials.UserName = WindowsIdentity.GetCurrent().Name;
                }

                return new CaptureRuntimeProcessor().TransferBinary(transferBinaryData);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        ///     Transfers the document.
        /// </summary>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="docInfo">The document info.</param>
        /// <param name="documentsReceivedProcess">The documents received process.</param>
        /// <param name="jobType">Type of the job.</param>
        /// <param name="caseJobIdentity">The case job identity.</param>
        /// <param name="documentsReceivedProcessInputs">The documents received process inputs.</param>
        /// <param name="transferBatchId">The transfer batch id.</param>
        /// <param name="linkedServerProductCode">The linked server product code.</param>
        /// <param name="linkedServerSerialNumber">The linked server serial number.</param>
        /// <param name="jobId">The job id.</param>
        /// <param name="isWindowsAuthenticationRequired"></param>
        public JobIdentity TransferDocument(
            UserCredentials userCredentials, 
            Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization.TransformationInformation docInfo, 
            ProcessIdentity documentsReceivedProcess, 
            short jobType,
            CaseIdentity caseJobIdentity, 
            ProcessInitialization documentsReceivedProcessInputs, 
            string transferBatchId, 
            string linkedServerProductCode, 
            string linkedServerSerialNumber,
            string jobId,
            bool isWindowsAuthenticationRequired)
        {
            // Receives a transferred document and then optionally starts work on it. Steps run in
            // a fixed order: session, user name, licence match, document transfer, job creation. A
            // failure in job creation therefore happens after the document has already been
            // transferred.
            JobIdentity jobIdentity = new JobIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);

                string userName = string.Empty;

                // getUserSession logs in with the supplied user name and password, or returns the
                // system session when the user name is empty. It runs before the transfer, so its
                // errors stop the call before any content is moved.
                Session userSession = this.getUserSession(userCredentials);

                    // User authentication is enabled
                    if (!string.IsNullOrEmpty(userCredentials.UserName))
                    {
                        userName = userCredentials.UserName;
                    }

                    // User authentication is disabled
                    else
                    {
                        userName = WindowsIdentity.GetCurrent().Name;
                    }

                // The licence codes come from the sending server; a mismatch that persists after
                // one refresh throws ServerLicenseNotMatching.
                this.HasCommonLicenseServers(linkedServerProductCode, linkedServerSerialNumber);

                new CaptureRuntimeProcessor().TransferDocument(userName, docInfo, transferBatchId, jobId);

                // A job is created only when a documents-received process with a non-empty Id is
                // given; otherwise the empty JobIdentity created at the top is returned.
                if (documentsReceivedProcess != null && !string.IsNullOrEmpty(documentsReceivedProcess.Id))
                {
                    JobService jobService = new JobService();

                    // Job type selection. SingleJob creates a queued job under the session.
                    // NewCase creates a case from caseJobIdentity.CaseReference and is skipped
                    // when no case identity is given. MultipleJobs adds a job to an existing case,
                    // by reference when CaseReference is non-empty and otherwise by case identity,
                    // owned by the session's resource id. Any other job type leaves the identity
                    // empty.
                    if (jobType == (short)JobType.SingleJob)
                    {
                        jobIdentity = jobService.CreateJob(userSession.SessionId, documentsReceivedProcess, documentsReceivedProcessInputs, DataFormat.CDONT, JobEvaluationType.JobQueue);
                    }
                    else if (jobType == (short)JobType.NewCase)
                    {
                        if (caseJobIdentity != null)
                        {
                            jobIdentity = jobService.CreateNewCase(userSession.SessionId, documentsReceivedProcess, caseJobIdentity.CaseReference, documentsReceivedProcessInputs, DataFormat.CDONT);
                        }
                    }
                    else if (jobType == (short)JobType.MultipleJobs && caseJobIdentity != null)
                    {
                            if (!string.IsNullOrEmpty(caseJobIdentity.CaseReference))
                            {
                                jobIdentity = jobService.CreateJobInCaseUsingRef(documentsReceivedProcess, caseJobIdentity, documentsReceivedProcessInputs, DataFormat.CDONT, new ResourceIdentity { Id = userSession.ResourceId });
                            }
                            else
                            {
                                jobIdentity = jobService.CreateJobInCase(documentsReceivedProcess, caseJobIdentity, documentsReceivedProcessInputs, DataFormat.CDONT, new ResourceIdentity { Id = userSession.ResourceId });
                            }                        
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return jobIdentity;
        }

        /// <summary>
        ///     Transfers the folder.
        /// </summary>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="folderInfo">The folder info.</param>
        /// <param name="documentsReceivedProcess">The documents received process.</param>
        /// <param name="jobType">Type of the job.</param>
        /// <param name="caseJobIdentity">The case job identity.</param>
        /// <param name="documentsReceivedProcessInputs">The documents received process inputs.</param>
        /// <param name="transferBatchId">The transfer batch id.</param>
        /// <param name="linkedServerProductCode">The linked server product code.</param>
        /// <param name="linkedServerSerialNumber">The linked server serial number.</param>
        /// <param name="jobId">The job id.</param>
        /// <param name="isWindowsAuthenticationRequired"></param>
        public JobIdentity TransferFolder(
            UserCredentials userCredentials,
            Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization.TransformationInformation folderInfo,
            ProcessIdentity documentsReceivedProcess,
            short jobType,
            CaseIdentity caseJobIdentity,
            ProcessInitialization documentsReceivedProcessInputs,
            string transferBatchId,
            string linkedServerProductCode,
            string linkedServerSerialNumber,
            string jobId,
            bool isWindowsAuthenticationRequired)
        {
            // Folder counterpart of TransferDocument, with the same order of steps and the same
            // job-type rules. It differs in calling ValidateCredentials and
            // CaptureRuntimeProcessor.TransferFolder.
            JobIdentity jobIdentity = new JobIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);

                string userName = string.Empty;

                Session userSession = this.getUserSession(userCredentials);

                // User authentication is enabled
                if (!string.IsNullOrEmpty(userCredentials.UserName))
                {
                    this.ValidateCredentials(userCredentials, false);
                    userName = userCredentials.UserName;
                }

                // User authentication is disabled
                else
                {
                    userName = WindowsIdentity.GetCurrent().Name;
                }

                // The licence match is checked after the user is resolved but before the folder is
                // transferred.
                this.HasCommonLicenseServers(linkedServerProductCode, linkedServerSerialNumber);

                new CaptureRuntimeProcessor().TransferFolder(userName, folderInfo, transferBatchId, jobId);

                if (documentsReceivedProcess != null && !string.IsNullOrEmpty(documentsReceivedProcess.Id))
                {
                    JobService jobService = new JobService();

                    // Same job-type selection as TransferDocument: SingleJob, NewCase with a case
                    // identity, or MultipleJobs added by reference or by identity.
                    if (jobType == (short)JobType.SingleJob)
                    {
                        jobIdentity = jobService.CreateJob(userSession.SessionId, documentsReceivedProcess, documentsReceivedProcessInputs, DataFormat.CDONT, JobEvaluationType.JobQueue);
                    }
                    else if (jobType == (short)JobType.NewCase)
                    {
                        if (caseJobIdentity != null)
                        {
                            jobIdentity = jobService.CreateNewCase(userSession.SessionId, documentsReceivedProcess, caseJobIdentity.CaseReference, documentsReceivedProcessInputs, DataFormat.CDONT);
                        }
                    }
                    else if (jobType == (short)JobType.MultipleJobs && caseJobIdentity != null)
                    {
                            if (!string.IsNullOrEmpty(caseJobIdentity.CaseReference))
                            {
                                jobIdentity = jobService.CreateJobInCaseUsingRef(documentsReceivedProcess, caseJobIdentity, documentsReceivedProcessInputs, DataFormat.CDONT, new ResourceIdentity { Id = userSession.ResourceId });
                            }
                            else
                            {
                                jobIdentity = jobService.CreateJobInCase(documentsReceivedProcess, caseJobIdentity, documentsReceivedProcessInputs, DataFormat.CDONT, new ResourceIdentity { Id = userSession.ResourceId });
                            }
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return jobIdentity;
        }

        /// <summary>
        ///     Gets the remote product license.
        /// </summary>
        /// <param name="userCredentials">The user credentials.</param>
        /// <returns></returns>
        public ProductLicenseSettings GetRemoteProductLicense(UserCredentials userCredentials)
        {
            // Returns this server's product licence to a peer; credentials are validated only when
            // a user name is supplied.
            try
            {
                ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);

                if (!string.IsNullOrEmpty(userCredentials.UserName))
                {
                    this.ValidateCredentials(userCredentials, true);
                }

                ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();

                return productLicenseHelper.GetProductLicense();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        ///     Sends the reporting data.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="functionName">The function name.</param>
        /// <param name="data">The data.</param>
        /// <param name="isCompressed">if set to <c>true</c> [is compressed].</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "needed")]
        public void SendReportingData(string sessionId, string functionName, byte[] data, bool isCompressed)
        {
            // Sends a block of reporting data to the one linked server marked for it. Credentials
            // are resolved and decrypted, and this server's licence info is attached. A
            // licence-mismatch reply from the peer leads to a single refresh and resend.
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.LinkedServerAdministration, PermissionType.ReadAccessEntry);

                LinkedServerReader linkedServerReader = new LinkedServerReader();

                LinkedServer linkedServer = linkedServerReader.GetLinkedServerForSendingReportData();

                // No marked link means there is nowhere to send, which is reported as
                // LinkedServerTargetUrlNotSpecified.
                if (linkedServer == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerTargetUrlNotSpecified, null);
                }

                // Credentials for either side held in external storage are resolved before the
                // decrypt and the send.
                if (linkedServer.Settings.CurrentServerCredentialsExternalStorage)
                {
                    var resolvedCredentials = CaptureRuntimeProcessor.GetCredentials(
                        linkedServer.Settings.CurrentServerCredentialsSecretNameVars[0].Value.ToString(),
                        linkedServer.Settings.CurrentServerCredentialsSecretNameVars[1].Value.ToString()
                    );
                    linkedServer.Settings.CurrentServerCredentials.UserName = resolvedCredentials[0];
                    linkedServer.Settings.CurrentServerCredentials.Password = resolvedCredentials[1];
                }

                if (linkedServer.Settings.TargetServerCredentialsExternalStorage)
                {
                    var resolvedCredentials = CaptureRuntimeProcessor.GetCredentials(
                        linkedServer.Settings.TargetServerCredentialsSecretNameVars[0].Value.ToString(),
                        linkedServer.Settings.TargetServerCredentialsSecretNameVars[1].Value.ToString()
                    );
                    linkedServer.Settings.TargetServerCredentials.UserName = resolvedCredentials[0];
                    linkedServer.Settings.TargetServerCredentials.Password = resolvedCredentials[1];
                }

                if (!string.IsNullOrEmpty(linkedServer.TargetUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(linkedServer.TargetUrl);
                }

                // Basic target passwords are stored encrypted and are decrypted here with the
                // record Id and GlobalSettings.SecurityKey before being sent.
                if (linkedServer.Settings.TargetServerCredentialType == CredentialType.Basic)
                {
                    linkedServer.Settings.TargetServerCredentials.Password = PasswordEncryption.Decrypt(
                        linkedServer.Settings.TargetServerCredentials.Password, 
                        linkedServer.Identity.Id, 
                        GlobalSettings.SecurityKey);
                }

                // This server's licence product code and display serial travel with the data, so
                // the peer's HasCommonLicenseServers can compare them.
                LicenseServerInfo license = new LicenseProxyHelper().GetServerInfo2(false, false);

                try
                {
                    // Runs inside the inner try, so a failure here is mapped by the catch clauses
                    // below just like a failed send.
                    CertificateHelper.ApplyCertificateCheck();
                    this.sendReportingDataServiceCall(linkedServer, functionName, data, isCompressed, license);
                }
                catch (FaultException<ExceptionDetail> faultException)
                {
                    // A peer licence mismatch is recognised by comparing the fault code name with
                    // the enum member's name. The licence server is checked, its info reread, and
                    // the send repeated once. An exception from the resend is thrown inside this
                    // catch, so the sibling catch clauses below do not see it and it goes straight
                    // to the outer catch.
                    if (faultException.Code.Name == ErrorCode.ServerLicenseNotMatching.ToString())
                    {
                        ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
                        productLicenseHelper.CheckServerAvailability();

                        license = new LicenseProxyHelper().GetServerInfo2(false, false);
                        this.sendReportingDataServiceCall(linkedServer, functionName, data, isCompressed, license);
                    }
                    else
                    {
                        // Any other fault is converted here, and then converted again by the outer
                        // catch.
                        throw ExceptionHandler.ProcessExceptionAsFault(faultException, true);
                    }
                }
                catch (EndpointNotFoundException communicationException)
                {
                    ExceptionHandler.ProcessException(communicationException);
                    throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerInvalidServerUrl, null);
                }
                catch (Exception exception)
                {
                    ExceptionHandler.ProcessException(exception);
                    throw ExceptionHandler.CreateUserException(exception.Message);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Sends remote reporting data
        /// </summary>
        /// <param name="userCredentials"></param>
        /// <param name="functionName"></param>
        /// <param name="data"></param>
        /// <param name="licenseProductCode"></param>
        /// <param name="licenseDisplaySerialNumber"></param>
        /// <param name="isCompressed"></param>
        public void SendRemoteReportingData(UserCredentials userCredentials, string functionName, byte[] data, string licenseProductCode, string licenseDisplaySerialNumber, bool isCompressed)
        {
            // Peer side of SendReportingData. The licence match is checked before the credentials.
            // The data is then handed, unchanged and with its compression flag, to the reporting
            // integration's direct sender for the staging connection in GlobalSettings.
            try
            {
                this.HasCommonLicenseServers(licenseProductCode, licenseDisplaySerialNumber);
                
                // User authentication is enabled
                try
                {
                    // Credentials are checked only when a user name is present; a check failure of
                    // any kind is reported as LinkedServerInvalidTargetServerCredentials.
                    if(userCredentials != null && !string.IsNullOrEmpty(userCredentials.UserName))
                    {
                        this.ValidateCredentials(userCredentials, true);
                    }
                }
                catch(Exception exception)
                {
                    ExceptionHandler.ProcessException(exception);
                    throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerInvalidTargetServerCredentials, null);
                }

                Galtarix.Reporting.Integration.Reporting.GetInternalHelpers().CreateDirectDataSender(GlobalSettings.ReportingStagingConnectionString).SendData(functionName, data, isCompressed);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        ///     Gets the linked server for sending report data.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public LinkedServer GetLinkedServerForSendingReportData()
        {
            // Thin wrapper over the reader that converts errors into service faults;
            // SendReportingData reads the same record directly and treats null as no marked link.
            try
            {
                LinkedServerReader linkedServerReader = new LinkedServerReader();
                return linkedServerReader.GetLinkedServerForSendingReportData();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        ///     Validates the credentials.
        /// </summary>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="validateAgainstKTA">if set to <c>true</c> [validate against this].</param>
        public void ValidateCredentials(UserCredentials userCredentials, bool validateAgainstKTA)
        {
            // Checks credentials sent by a peer. When validateAgainstKTA is false, nothing is
            // checked and the call returns. When true, Windows authentication must pass first if
            // AuthenticateAgainstWindows is set. The user must then exist locally and the password
            // must match the stored hash, and each step throws its own user exception.
            try
            {
                if (validateAgainstKTA)
                {
                    ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);

                    // Authentcated against Windows                
                    if (userCredentials.AuthenticateAgainstWindows && !this.AuthenticateWindowsUser(userCredentials.UserName, userCredentials.Password))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerInvalidWindowsCredentials, null);
                    }

                     // The user is looked up with the Windows logon protocol whatever
                     // AuthenticateAgainstWindows says. The identity carries the plain password,
                     // which is compared below against the stored hash.
                     UserIdentityWithPassword userIdentityWithPassword = new UserIdentityWithPassword
                        {
                            LogOnProtocol = LogOnProtocol.Windows,
                            Password = userCredentials.Password,
                            UserId = userCredentials.UserName
                        };

                    // Validate if it's a valid 'KTA' users and also active

                    UserSummary userSummary = new UserReader().GetUserSummary(userIdentityWithPassword.ConvertToUserIdentity());
                    // An unknown user yields LinkedServerInvalidWindowsCredentials, while a wrong
                    // password yields LinkedServerInvalidServerCredentials.
                    if (userSummary == null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerInvalidWindowsCredentials, null);
                    }

                    // The plain password is checked against the stored hash, with the user's
                    // resource id as the third input.
                    if (!new SecurityReader().ValidateHashedPassword(userIdentityWithPassword.Password, userSummary.UserIdentityWithPassword.Password, userSummary.ResourceIdentity.Id))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerInvalidServerCredentials, null);
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        #region Local Helper Methods

        /// <summary>
        ///     Haves the common license servers.
        /// </summary>
        /// <param name="linkedServerProductCode">The linked server product code.</param>
        /// <param name="linkedServerSerialNumber">The linked server serial number.</param>
        private void HasCommonLicenseServers(string linkedServerProductCode, string linkedServerSerialNumber)
        {
            // Confirms that the calling server shares this server's licence server. The comparison
            // is ordinal and case-sensitive, so "ABC" and "abc" differ, and a null code matches
            // only a null value. On a first mismatch, licence server availability is checked, its
            // info reread and the comparison repeated. Only a second mismatch throws
            // ServerLicenseNotMatching.
            ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
            var licenseServerInfo = productLicenseHelper.GetServerInfoUsingClientConnection(null, false);

            if (!string.Equals(linkedServerProductCode, licenseServerInfo.ProductCode, StringComparison.Ordinal) ||
                !string.Equals(linkedServerSerialNumber, licenseServerInfo.DisplaySerialNumber, StringComparison.Ordinal))
            {
                productLicenseHelper.CheckServerAvailability();
                licenseServerInfo = productLicenseHelper.GetServerInfoUsingClientConnection(null, false);

                if (!string.Equals(linkedServerProductCode, licenseServerInfo.ProductCode, StringComparison.Ordinal) || !string.Equals(linkedServerSerialNumber, licenseServerInfo.DisplaySerialNumber, StringComparison.Ordinal))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.ServerLicenseNotMatching, null);
                }
            }
        }

        /// <summary>
        ///     Validates the current server.
        /// </summary>
        /// <param name="linkedServer">The linked server.</param>
        /// <param name="userCredentialsType">Type of the user credentials.</param>
        private void ValidateCurrentServer(LinkedServer linkedServer, CredentialType userCredentialsType)
        {
            // Calls back to the caller's CurrentUrl to confirm it can be reached with the
            // credentials it sent. Windows or Basic types use a plain binding and ask the far side
            // to validate the current credentials. Other types connect with the current server
            // certificate and pass false, so the far side's ValidateCredentials checks nothing and
            // success rests on the certificate channel being accepted.
            try
            {
                if (userCredentialsType == CredentialType.Windows || userCredentialsType == CredentialType.Basic)
                {
                    using (SdkServiceChannelFactory<ILinkedServerService> channelFactory = SdkServicesCommunicator.CreateRemoteSdkLinkedServerServiceChannelFactory(
                        linkedServer.Settings.CurrentUrl,
                        CaptureRuntimeProcessor.CreateBinding(linkedServer.Settings.CurrentUrl, false, false, false)))
                    {
                        ILinkedServerService linkedServerService = channelFactory.CreateChannel();

                        Sdk.Model.LinkedServers.UserCredentials userCredentials = new Sdk.Model.LinkedServers.UserCredentials();

                        userCredentials.ConvertFromCoreModel(linkedServer.Settings.CurrentServerCredentials);

                        linkedServerService.ValidateCredentials(userCredentials, true);
                    }
                }
                else
                {
                    using (SdkServiceChannelFactory<ILinkedServerService> channelFactory =
                        SdkServicesCommunicator.CreateRemoteClientCertSdkLinkedServerServiceChannelFactory(
                            linkedServer.Settings.CurrentUrl,
                            CaptureRuntimeProcessor.CreateWSCertificateBinding(linkedServer.Settings.CurrentUrl)))
                    {
                        using (X509Certificate2 certificate = new X509Certificate2(linkedServer.Settings.CurrentServerClientCertificate.Certificate,
                            linkedServer.Settings.CurrentServerClientCertificate.CertificatePassword))
                        {
                            channelFactory.ClientCredentials = new System.ServiceModel.Description.ClientCredentials();
                            channelFactory.ClientCredentials.ClientCertificate.Certificate = certificate;
                            ILinkedServerService linkedServerService = channelFactory.CreateChannel();

                            Sdk.Model.LinkedServers.UserCredentials userCredentials = new Sdk.Model.LinkedServers.UserCredentials();

                            userCredentials.ConvertFromCoreModel(linkedServer.Settings.CurrentServerCredentials);

                            linkedServerService.ValidateCredentials(userCredentials, false);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // An unreachable current server gives
                // LinkedServerInvalidWebServiceExceptionCurrentServer; every other failure,
                // including rejected credentials, gives LinkedServerInvalidCurrentServer.
                if (exception is EndpointNotFoundException)
                {
                    ExceptionHandler.ProcessException(exception);
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.LinkedServerInvalidWebServiceExceptionCurrentServer, null);
                }

                ExceptionHandler.ProcessException(exception);
                throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerInvalidCurrentServer, null);
            }
        }

        //Checks if the linked server which is trying to get added already exists with the "sendreportingDataSettings" enabled.
        private void CheckIfLinkedServerWithSendReportingDataAlreadyExists(LinkedServer linkedServer)
        {
            // At most one link may be marked for reporting data. A marked link with the same Id as
            // this one is allowed, which lets an update keep the flag. A different marked link
            // raises LinkedServerSourceDataAlreadyEnabled with this link's name as the message
            // argument.
            LinkedServer findLinkedServer = new LinkedServerReader().GetLinkedServerForSendingReportData();
            if (findLinkedServer != null && findLinkedServer.Identity.Id != linkedServer.Identity.Id)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerSourceDataAlreadyEnabled, null, linkedServer.Identity.Name);
            }
        }

        #region Remove Remote Server
        /// <summary>
        ///     Internals the add remote linked server.
        /// </summary>
        /// <param name="linkedServer">The linked server.</param>
        /// <returns></returns>
        private LinkedServerIdentity InternalAddRemoteLinkedServer(LinkedServer linkedServer)
        {
            // Sends the new link to the peer with this server's licence codes. If the peer answers
            // with a ServerLicenseNotMatching fault, the local licence server is checked, its info
            // reread and the call repeated once. A second failure propagates from inside the
            // catch. Unreachable peers map to LinkedServerInvalidServerUrl, and other errors to a
            // user exception with their message.
            LinkedServerIdentity linkedServerIdentity;
            ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
            LicenseServerInfo licenseServerInfo = productLicenseHelper.GetServerInfoUsingClientConnection(null, false);

            try
            {
                linkedServerIdentity = this.InternalAddRemoteServerServiceCall(linkedServer, licenseServerInfo);
            }
            catch (FaultException<ExceptionDetail> faultException)
            {
                if (faultException.Code.Name == ErrorCode.ServerLicenseNotMatching.ToString())
                {
                    productLicenseHelper.CheckServerAvailability();
                    licenseServerInfo = productLicenseHelper.GetServerInfoUsingClientConnection(null, false);
                    linkedServerIdentity = this.InternalAddRemoteServerServiceCall(linkedServer, licenseServerInfo);
                }
                else
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(faultException, true);
                }
            }
            catch (EndpointNotFoundException communicationException)
            {
                ExceptionHandler.ProcessException(communicationException);
                throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerInvalidServerUrl, null);
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw ExceptionHandler.CreateUserException(exception.Message);
            }

            return linkedServerIdentity;
        }

        /// <summary>
        ///     Internals the add remote server service call.
        /// </summary>
        /// <param name="linkedServer">The linked server.</param>
        /// <param name="license">The license.</param>
        /// <returns></returns>
        private LinkedServerIdentity InternalAddRemoteServerServiceCall(LinkedServer linkedServer, LicenseServerInfo license)
        {
            // Builds the SDK copy and calls the peer's AddRemoteLinkedServer. The target
            // credentials are passed both as the caller credentials and inside the record,
            // together with this server's licence codes.
            Sdk.Model.LinkedServers.LinkedServer localLinkedServer = new Sdk.Model.LinkedServers.LinkedServer();
            Sdk.Model.LinkedServers.LinkedServerIdentity localIdentity = new Sdk.Model.LinkedServers.LinkedServerIdentity();

            // Certificate branch: uses the certificate bytes and password already set on the
            // object, which AddLinkedServer received from its caller and signature-checked.
            if (linkedServer.Settings.TargetServerCredentialType == CredentialType.ClientCertificate)
            {
                using (SdkServiceChannelFactory<ILinkedServerService> channelFactory = SdkServicesCommunicator.CreateRemoteClientCertSdkLinkedServerServiceChannelFactory(
                    linkedServer.TargetUrl,
                    CaptureRuntimeProcessor.CreateWSCertificateBinding(linkedServer.TargetUrl)))
                {
                    using (X509Certificate2 certificate = new X509Certificate2(linkedServer.Settings.TargetServerClientCertificate.Certificate, linkedServer.Settings.TargetServerClientCertificate.CertificatePassword))
                    {
                        channelFactory.ClientCredentials = new System.ServiceModel.Description.ClientCredentials();
                        channelFactory.ClientCredentials.ClientCertificate.Certificate = certificate;
                        ILinkedServerService linkedServerService = channelFactory.CreateChannel();

                        localLinkedServer.ConvertFromCoreModel(linkedServer);

                        localIdentity = linkedServerService.AddRemoteLinkedServer(localLinkedServer.Settings.TargetServerCredentials, localLinkedServer, license.ProductCode, license.DisplaySerialNumber);
                    }
                }
            }
            else
            {
                using (SdkServiceChannelFactory<ILinkedServerService> channelFactory = SdkServicesCommunicator.CreateRemoteSdkLinkedServerServiceChannelFactory(linkedServer.TargetUrl, CaptureRuntimeProcessor.CreateBinding(linkedServer.TargetUrl, false, false, false)))
                {
                    // Externally stored credentials are resolved into both copies. The core record
                    // must receive them because the conversion further down rebuilds the SDK copy
                    // from it, dropping values set only on the SDK copy. Since the object is
                    // shared with AddLinkedServer, the resolved values are also present when the
                    // local record is written.
                    if (linkedServer.Settings.CurrentServerCredentialsExternalStorage)
                    {
                        localLinkedServer.ConvertFromCoreModel(linkedServer);
                        var resolvedCredentials = CaptureRuntimeProcessor.GetCredentials(
                            localLinkedServer.Settings.CurrentServerCredentialsSecretNameVars[0].Value.ToString(),
                            localLinkedServer.Settings.CurrentServerCredentialsSecretNameVars[1].Value.ToString()
                            );
                        localLinkedServer.Settings.CurrentServerCredentials.UserName = resolvedCredentials[0];
                        localLinkedServer.Settings.CurrentServerCredentials.Password = resolvedCredentials[1];
                        linkedServer.Settings.CurrentServerCredentials.UserName = resolvedCredentials[0];
                        linkedServer.Settings.CurrentServerCredentials.Password = resolvedCredentials[1];
                    }

                    if (linkedServer.Settings.TargetServerCredentialsExternalStorage)
                    {
                        localLinkedServer.ConvertFromCoreModel(linkedServer);
                        var resolvedCredentials = CaptureRuntimeProcessor.GetCredentials(
                            localLinkedServer.Settings.TargetServerCredentialsSecretNameVars[0].Value.ToString(),
                            localLinkedServer.Settings.TargetServerCredentialsSecretNameVars[1].Value.ToString()
                            );
                        localLinkedServer.Settings.TargetServerCredentials.UserName = resolvedCredentials[0];
                        localLinkedServer.Settings.TargetServerCredentials.Password = resolvedCredentials[1];
                        linkedServer.Settings.TargetServerCredentials.UserName = resolvedCredentials[0];
                        linkedServer.Settings.TargetServerCredentials.Password = resolvedCredentials[1];
                    }

                    ILinkedServerService linkedServerService = channelFactory.CreateChannel();

                    localLinkedServer.ConvertFromCoreModel(linkedServer);

                    localIdentity = linkedServerService.AddRemoteLinkedServer(localLinkedServer.Settings.TargetServerCredentials, localLinkedServer, license.ProductCode, license.DisplaySerialNumber);
                }
            }

            // The SDK identity returned by the peer is converted to the core model; its Id becomes
            // the local record's Id in AddLinkedServer.
            return localIdentity.ConvertToCoreModel();
        }
        #endregion

        /// <summary>
        ///     Internals the update remote server.
        /// </summary>
        /// <param name="linkedServer">The linked server.</param>
        private void InternalUpdateRemoteServer(LinkedServer linkedServer)
        {
            // Update counterpart of InternalAddRemoteLinkedServer, with the same licence retry and
            // error mapping; nothing is returned because the peer's update returns nothing.
            ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
            LicenseServerInfo licenseServerInfo = productLicenseHelper.GetServerInfoUsingClientConnection(null, false);

            try
            {
                this.InternalUpdateRemoteLinkedServerServiceCall(linkedServer, licenseServerInfo);
            }
            catch (FaultException<ExceptionDetail> faultException)
            {
                if (faultException.Code.Name == ErrorCode.ServerLicenseNotMatching.ToString())
                {
                    productLicenseHelper.CheckServerAvailability();
                    licenseServerInfo = productLicenseHelper.GetServerInfoUsingClientConnection(null, false);
                    this.InternalUpdateRemoteLinkedServerServiceCall(linkedServer, licenseServerInfo);
                }
                else
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(faultException, true);
                }
            }
            catch (EndpointNotFoundException communicationException)
            {
                ExceptionHandler.ProcessException(communicationException);
                throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerInvalidServerUrl, null);
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw ExceptionHandler.CreateUserException(exception.Message);
            }
        }

        #region Remote delete calls
        /// <summary>
        /// Deletes the remote linked server service call.
        /// </summary>
        /// <param name="linkedServer">The Linked Server</param>
        private void deleteRemoteLinkedServerServiceCall(LinkedServer linkedServer)
        {
            // Asks the peer to delete its copy of the link using the target credentials. It serves
            // DeleteLinkedServer and also rolls back failed local writes in the add and update
            // paths.
            Sdk.Model.LinkedServers.LinkedServer localLinkedServer = new Sdk.Model.LinkedServers.LinkedServer();

            if (linkedServer.Settings.TargetServerCredentialType == CredentialType.ClientCertificate)
            {
                // When CertificateChanged is false, the object is treated as read from the store,
                // so the certificate bytes are decoded from base64 and the password decrypted. On
                // the update path, validateLinkedServerCertificateCredentials has already set the
                // flag and prepared both values, so they are used as they are.
                if (!linkedServer.Settings.TargetServerClientCertificate.CertificateChanged)
                {
                    linkedServer.Settings.TargetServerClientCertificate.Certificate = Convert.FromBase64String(linkedServer.Settings.TargetServerClientCertificate.Base64CertificateString);
                    linkedServer.Settings.TargetServerClientCertificate.CertificatePassword = linkedServer.Settings.TargetServerClientCertificate.DecryptCertificatePassword(linkedServer.Identity.Id);
                }

                using (SdkServiceChannelFactory<ILinkedServerService> channelFactory = SdkServicesCommunicator.CreateRemoteClientCertSdkLinkedServerServiceChannelFactory(
                    linkedServer.TargetUrl,
                    CaptureRuntimeProcessor.CreateWSCertificateBinding(linkedServer.TargetUrl)))
                {
                    using (X509Certificate2 certificate = new X509Certificate2(linkedServer.Settings.TargetServerClientCertificate.Certificate, linkedServer.Settings.TargetServerClientCertificate.CertificatePassword))
                    {
                        channelFactory.ClientCredentials = new System.ServiceModel.Description.ClientCredentials();
                        channelFactory.ClientCredentials.ClientCertificate.Certificate = certificate;
                        ILinkedServerService linkedServerService = channelFactory.CreateChannel();

                        localLinkedServer.ConvertFromCoreModel(linkedServer);
                        linkedServerService.DeleteRemoteLinkedServer(localLinkedServer.Settings.TargetServerCredentials, localLinkedServer.Identity);
                    }
                }
            }
            else
            {
                // Plain branch. Unlike the add and update calls, no external-storage credentials
                // are resolved here, and the target credentials on the object are sent as they
                // are.
                using (SdkServiceChannelFactory<ILinkedServerService> channelFactory = SdkServicesCommunicator.CreateRemoteSdkLinkedServerServiceChannelFactory(linkedServer.TargetUrl, CaptureRuntimeProcessor.CreateBinding(linkedServer.TargetUrl, false, false, false)))
                {
                    ILinkedServerService linkedServerService = channelFactory.CreateChannel();

                    localLinkedServer.ConvertFromCoreModel(linkedServer);
                    linkedServerService.DeleteRemoteLinkedServer(localLinkedServer.Settings.TargetServerCredentials, localLinkedServer.Identity);
                }
            }
        }
        #endregion

        #region Send usage data methods
        /// <summary>
        /// Forwards reporting data to the peer's SendRemoteReportingData together with this
        /// server's licence codes. The SDK copy is made once, before the channel is chosen. In the
        /// certificate branch, the certificate is rebuilt from the stored base64 text and decrypted
        /// password on each call.
        /// </summary>
        private void sendReportingDataServiceCall(LinkedServer linkedServer, string functionName, byte[] data, bool isCompressed, LicenseServerInfo license)
        {
            Sdk.Model.LinkedServers.LinkedServer localLinkedServer = new Sdk.Model.LinkedServers.LinkedServer();
            localLinkedServer.ConvertFromCoreModel(linkedServer);

            if (linkedServer.Settings.TargetServerCredentialType == CredentialType.ClientCertificate)
            {
                using (SdkServiceChannelFactory<ILinkedServerService> channelFactory = SdkServicesCommunicator.CreateRemoteClientCertSdkLinkedServerServiceChannelFactory(
                    linkedServer.TargetUrl,
                    CaptureRuntimeProcessor.CreateWSCertificateBinding(linkedServer.TargetUrl)))
                {
                    using (X509Certificate2 certificate = new X509Certificate2(Convert.FromBase64String(linkedServer.Settings.TargetServerClientCertificate.Base64CertificateString), 
                        linkedServer.Settings.TargetServerClientCertificate.DecryptCertificatePassword(linkedServer.Identity.Id)))
                    {
                        channelFactory.ClientCredentials = new System.ServiceModel.Description.ClientCredentials();
                        channelFactory.ClientCredentials.ClientCertificate.Certificate = certificate;
                        ILinkedServerService linkedServerService = channelFactory.CreateChannel();

                        linkedServerService.SendRemoteReportingData(localLinkedServer.Settings.TargetServerCredentials, functionName, data, license.ProductCode, license.DisplaySerialNumber, isCompressed);
                    }
                }
            }
            else
            {
                using (SdkServiceChannelFactory<ILinkedServerService> channelFactory = SdkServicesCommunicator.CreateRemoteSdkLinkedServerServiceChannelFactory(linkedServer.TargetUrl, CaptureRuntimeProcessor.CreateBinding(linkedServer.TargetUrl, false, false, false)))
                {
                    ILinkedServerService linkedServerService = channelFactory.CreateChannel();

                    linkedServerService.SendRemoteReportingData(localLinkedServer.Settings.TargetServerCredentials, functionName, data, license.ProductCode, license.DisplaySerialNumber, isCompressed);
                }
            }
        }
        #endregion

        /// <summary>
        ///     Gets the user session.
        /// </summary>
        /// <param name="userCredentials">The user credentials.</param>
        /// <returns></returns>
        private Session getUserSession(UserCredentials userCredentials)
        {
            // Turns peer credentials into a session. A non-empty user name logs in through the
            // core user service with the internal logon protocol, sent as a short. An empty one
            // yields the system session id with a fixed resource id and UsingExistingSession set,
            // so later job creation runs under that resource.
            Session bindingInfo = new Session();

            // User authentication is enabled
            if (!string.IsNullOrEmpty(userCredentials.UserName))
            {
                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> userServiceChannelFactory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    bindingInfo = userServiceChannelFactory.CreateChannel().GetSessionWithPassword(userCredentials.UserName, userCredentials.Password, Convert.ToInt16(LogOnProtocol.Internal, CultureInfo.InvariantCulture));
                }
            }
            else
            {
                bindingInfo.SessionId = GlobalSettings.SystemSessionId;
                bindingInfo.ResourceId = "7DF43CCDF24611D2804B00104B71BD10";
                bindingInfo.UsingExistingSession = true;
            }

            return bindingInfo;
        }

        /// <summary>
        /// This validates the linked servers which needs to be updated 
        /// Along with it, reencrypts the certificates as well.
        /// </summary>
        /// <param name="linkedServer"></param>
        /// <param name="securityKey"></param>
        private void validateLinkedServerCertificateCredentials(LinkedServer linkedServer, string securityKey)
        {
            // Prepares certificate data for an update. For each side using certificates the
            // address must be https. An unchanged password is decrypted, an unchanged certificate
            // is reloaded from the stored record, and a changed certificate has its signature
            // validated. Both flags are then true, which tells deleteRemoteLinkedServerServiceCall
            // not to decode again.
            LinkedServer dbLinkedServerInfo = new LinkedServerReader().GetLinkedServer(linkedServer.Identity);

            if (linkedServer.Settings.CurrentServerCredentialType == CredentialType.ClientCertificate)
            {
                if (linkedServer.Settings.CurrentUrl.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    // An unchanged password is decrypted here with the record Id and key; setting
                    // PasswordChanged marks the value as plain text from now on.
                    if (!linkedServer.Settings.CurrentServerClientCertificate.PasswordChanged)
                    {
                        linkedServer.Settings.CurrentServerClientCertificate.CertificatePassword = PasswordEncryption.Decrypt(
                            linkedServer.Settings.CurrentServerClientCertificate.CertificatePassword, linkedServer.Identity.Id, securityKey);

                        linkedServer.Settings.CurrentServerClientCertificate.PasswordChanged = true;
                    }

                    if (linkedServer.Settings.CurrentServerClientCertificate.CertificateChanged)
                    {
                        linkedServer.Settings.CurrentServerClientCertificate.ValidateSignatureCertificate();
                    }
                    else
                    {
                        // The certificate bytes come from the database copy read at the top of the
                        // method, not from the incoming object.
                        linkedServer.Settings.CurrentServerClientCertificate.Certificate = Convert.FromBase64String(dbLinkedServerInfo.Settings.CurrentServerClientCertificate.Base64CertificateString);
                        linkedServer.Settings.CurrentServerClientCertificate.CertificateChanged = true;
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerWrongCurrentServerAddressProtocol, null);
                }
            }
            else
            {
                // Non-certificate credentials carry no certificate, so the field is set to null
                // before the record is sent to the peer and written locally.
                linkedServer.Settings.CurrentServerClientCertificate = null;
            }

            if (linkedServer.Settings.TargetServerCredentialType == CredentialType.ClientCertificate)
            {
                if (linkedServer.TargetUrl.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    if (!linkedServer.Settings.TargetServerClientCertificate.PasswordChanged)
                    {
                        linkedServer.Settings.TargetServerClientCertificate.CertificatePassword = PasswordEncryption.Decrypt(
                            linkedServer.Settings.TargetServerClientCertificate.CertificatePassword, linkedServer.Identity.Id, securityKey);

                        linkedServer.Settings.TargetServerClientCertificate.PasswordChanged = true;
                    }

                    if (linkedServer.Settings.TargetServerClientCertificate.CertificateChanged)
                    {
                        linkedServer.Settings.TargetServerClientCertificate.ValidateSignatureCertificate();
                    }
                    else
                    {
                        linkedServer.Settings.TargetServerClientCertificate.Certificate = Convert.FromBase64String(dbLinkedServerInfo.Settings.TargetServerClientCertificate.Base64CertificateString);
                        linkedServer.Settings.TargetServerClientCertificate.CertificateChanged = true;
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.LinkedServerWrongTargetServerAddressProtocol, null);
                }
            }
            else
            {
                linkedServer.Settings.TargetServerClientCertificate = null;
            }
        }

        /// <summary>
        /// Builds the SDK copy and calls the peer's UpdateRemoteLinkedServer with the target
        /// credentials and this server's licence codes. In the certificate branch, the bytes and
        /// password prepared by validateLinkedServerCertificateCredentials are used.
        /// </summary>
        private void InternalUpdateRemoteLinkedServerServiceCall(LinkedServer linkedServer, LicenseServerInfo license)
        {
            Sdk.Model.LinkedServers.LinkedServer localLinkedServer = new Sdk.Model.LinkedServers.LinkedServer();

            if (linkedServer.Settings.TargetServerCredentialType == CredentialType.ClientCertificate)
            {
                using (SdkServiceChannelFactory<ILinkedServerService> channelFactory = SdkServicesCommunicator.CreateRemoteClientCertSdkLinkedServerServiceChannelFactory(
                    linkedServer.TargetUrl,
                    CaptureRuntimeProcessor.CreateWSCertificateBinding(linkedServer.TargetUrl)))
                {
                    using (X509Certificate2 certificate = new X509Certificate2(
                        linkedServer.Settings.TargetServerClientCertificate.Certificate,
                        linkedServer.Settings.TargetServerClientCertificate.CertificatePassword))
                    {
                        channelFactory.ClientCredentials = new System.ServiceModel.Description.ClientCredentials();
                        channelFactory.ClientCredentials.ClientCertificate.Certificate = certificate;

                        ILinkedServerService linkedServerService = channelFactory.CreateChannel();

                        localLinkedServer.ConvertFromCoreModel(linkedServer);

                        linkedServerService.UpdateRemoteLinkedServer(localLinkedServer.Settings.TargetServerCredentials, localLinkedServer, license.ProductCode, license.DisplaySerialNumber);
                    }
                }
            }
            else
            {
                using (SdkServiceChannelFactory<ILinkedServerService> channelFactory = SdkServicesCommunicator.CreateRemoteSdkLinkedServerServiceChannelFactory(linkedServer.TargetUrl, CaptureRuntimeProcessor.CreateBinding(linkedServer.TargetUrl, false, false, false)))
                {
                    ILinkedServerService linkedServerService = channelFactory.CreateChannel();
                    
                    // Externally stored credentials are resolved into both copies. As in the add
                    // call, the final conversion rebuilds the SDK copy from the core record, so
                    // the core record must hold the resolved values.
                    if (linkedServer.Settings.CurrentServerCredentialsExternalStorage)
                    {
                        localLinkedServer.ConvertFromCoreModel(linkedServer);
                        var resolvedCredentials = CaptureRuntimeProcessor.GetCredentials(
                            localLinkedServer.Settings.CurrentServerCredentialsSecretNameVars[0].Value.ToString(),
                            localLinkedServer.Settings.CurrentServerCredentialsSecretNameVars[1].Value.ToString()
                            );
                        localLinkedServer.Settings.CurrentServerCredentials.UserName = resolvedCredentials[0];
                        localLinkedServer.Settings.CurrentServerCredentials.Password = resolvedCredentials[1];
                        linkedServer.Settings.CurrentServerCredentials.UserName = resolvedCredentials[0];
                        linkedServer.Settings.CurrentServerCredentials.Password = resolvedCredentials[1];
                    }

                    if (linkedServer.Settings.TargetServerCredentialsExternalStorage)
                    {
                        localLinkedServer.ConvertFromCoreModel(linkedServer);
                        var resolvedCredentials = CaptureRuntimeProcessor.GetCredentials(
                            localLinkedServer.Settings.TargetServerCredentialsSecretNameVars[0].Value.ToString(),
                            localLinkedServer.Settings.TargetServerCredentialsSecretNameVars[1].Value.ToString()
                            );
                        localLinkedServer.Settings.TargetServerCredentials.UserName = resolvedCredentials[0];
                        localLinkedServer.Settings.TargetServerCredentials.Password = resolvedCredentials[1];
                        linkedServer.Settings.TargetServerCredentials.UserName = resolvedCredentials[0];
                        linkedServer.Settings.TargetServerCredentials.Password = resolvedCredentials[1];
                    }

                    localLinkedServer.ConvertFromCoreModel(linkedServer);

                    linkedServerService.UpdateRemoteLinkedServer(localLinkedServer.Settings.TargetServerCredentials, localLinkedServer, license.ProductCode, license.DisplaySerialNumber);
                }
            }
        }

        /// <summary>
        ///     Authenticates the user against windows.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="password">The password.</param>
        /// <returns></returns>
        private bool AuthenticateWindowsUser(string userId, string password)
        {
            // Checks a user name and password against the local machine's accounts, since the
            // context type is Machine rather than Domain. It returns the result of
            // PrincipalContext.ValidateCredentials, and the context is disposed after the check.
            bool returnValue = false;

            using (PrincipalContext ctx = new PrincipalContext(ContextType.Machine))
            {
                returnValue = ctx.ValidateCredentials(userId, password);
            }

            return returnValue;
        }
        #endregion
        
    }
}
