/*
 * Deploys one stored package to each remote deployment server listed on a designer deployment, and
 * records the outcome when the run comes from a deployment schedule.
 * InternalGetPackageAndDeployToRemoteServers builds the package stream and import options once,
 * then calls InternalDeployPackageToRemoteServer for each server. That method logs on to the
 * remote server, saves the import options there, streams the package to the remote import service,
 * and logs off. Failures are either written into the shared schedule history with an audit entry
 * or rethrown as a fault, depending on whether a schedule is running.
 * AddAuditEntrieForDeploymentSchedule writes the audit line for each scheduled outcome.
 */
#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Xml;
using System.Xml.Serialization;

using Agility.Sdk.Model.Factories;

using DalsaTix.Azure.Common;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Services;

using Activities = DalsaTix.Core.Activities;
using Forms = DalsaTix.Core.Forms;
using IntegrationCommon = DalsaTix.Integration.Common;
using Model = DalsaTix.Core.Model;
using Processes = DalsaTix.Core.Processes;
using Scripting = DalsaTix.Scripting;
using Server = DalsaTix.Core;


#endregion

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// PackageService class
    /// </summary>
    public partial class PackageService : DefaultServiceBehavior, IPackageService
    {
        #region Methods

        /// <summary>
        /// Returns the result of the last server in the list, because importArtifactsResult is
        /// replaced on every pass of the loop. In a scheduled run, errors from each server go into
        /// deploymentScheduleHistory and the loop moves on to the next server. In an unscheduled
        /// run, HandleExceptionDuringDeployment rethrows, so the first failing server stops the
        /// remaining servers.
        /// </summary>
        private Model.ImportArtifacts.ImportArtifactsResult InternalGetPackageAndDeployToRemoteServers(String sessionId, Model.SpaPackages.DesignerDeployment deployment, Model.Resources.ResourceIdentity resourceIdentity, bool isDeploymentScheduleExecution, bool performRollback, Model.BusinessRules.BusinessRuleCollection cachedBusinessRules, Model.SpaPackages.SpaPackageCollection allPackages, Model.DeploymentSchedules.DeploymentScheduleHistory deploymentScheduleHistory)
        {
            // If the server list is empty, the loop never runs and this empty result is returned,
            // with the history attached in scheduled mode.
            Model.ImportArtifacts.ImportArtifactsResult importArtifactsResult = new Model.ImportArtifacts.ImportArtifactsResult();

            // This changes the caller's deployment object. Its ImportOptions are later converted
            // and saved on each remote server, so those saved options carry no web service
            // references.
            deployment.ImportOptions.WebServiceReferences.Clear();
            Model.ImportArtifacts.ArtifactImportOptions artifactImportOptions = new Model.ImportArtifacts.ArtifactImportOptions();
            artifactImportOptions.ArtifactType = Model.Enumerations.PackageImportType.ProcessAndForm;
            artifactImportOptions.ProcessAndFormImportOptions = new Model.Package.PackageImportOptions();
            artifactImportOptions.ProcessAndFormImportOptions.ProcessImportOptions = new Model.Processes.ProcessImportOptions();
            artifactImportOptions.ProcessAndFormImportOptions.FormImportOptions = new Model.Forms.FormImportOptions();
            // The final process and form options are the deployment's own, set over the empty
            // instances created on the two lines above.
            artifactImportOptions.ProcessAndFormImportOptions.ProcessImportOptions = deployment.ImportOptions.ProcessImportOptions;
            artifactImportOptions.ProcessAndFormImportOptions.FormImportOptions = deployment.ImportOptions.FormImportOptions;

            // The package stream is built once and shared by every server.
            // InternalDeployPackageToRemoteServer rewinds it before each import.
            Stream streamData = GetSpaPackageDataStream(sessionId, deployment.PackageIdentity, deployment.PackageDeploymentIdentity, false, resourceIdentity, allPackages, cachedBusinessRules);

            // artifactImportOptions is also shared by every server. Each remote call overwrites
            // its SpaPackageImportOptionsIdentity with that server's saved-options identity.
            foreach (Model.SpaPackages.DeploymentServerIdentity deploymentServerIdentity in deployment.DeploymentServers)
            {
                try
                {
                    // Exceptions from this call, and from the rollback below, are caught by the
                    // handler at the end of the loop body, so one server's failure is handled
                    // before the next server is tried.
                    importArtifactsResult = this.InternalDeployPackageToRemoteServer(sessionId, deployment, artifactImportOptions, deploymentServerIdentity, streamData);
                    // Unscheduled runs skip all of this checking and only keep the returned
                    // result.
                    if (isDeploymentScheduleExecution)
                    {
                        if (importArtifactsResult.SpaPackageImportResult != null)
                        {
                            // A single failed artefact marks the whole schedule run as failed. Its
                            // errors and warnings are stored against this server in the history.
                            if (importArtifactsResult.SpaPackageImportResult.CheckIfAnyArtefactFailedToImport())
                            {
                                Model.DeploymentSchedules.DeploymentScheduleImportResult deploymentScheduleImportResult = new Model.DeploymentSchedules.DeploymentScheduleImportResult();
                                deploymentScheduleImportResult.DeploymentServerIdentity = deploymentServerIdentity;
                                deploymentScheduleImportResult.ImportItemResults = this.BuildErrorsAndWarnings(importArtifactsResult, new Model.SpaPackages.ImportItemResultCollection());
                                deploymentScheduleHistory.ErrorResult.DeploymentItemsResult.Add(deploymentScheduleImportResult);
                                // The status is set to Failed before the audit call, so that call
                                // receives Failed and writes a failure entry naming this server.
                                deploymentScheduleHistory.Status = Model.Enumerations.DeploymentScheduleStatusType.Failed;
                                this.AddAuditEntrieForDeploymentSchedule(deploymentScheduleHistory.Status, resourceIdentity, deploymentServerIdentity, deploymentScheduleHistory.ScheduleIdentity, null);
                                deploymentScheduleHistory.Status = Model.Enumerations.DeploymentScheduleStatusType.Failed;

                                // A rollback runs only when the remote import returned a rollback
                                // log and the caller asked for one. The log is tagged with this
                                // server so RollbackPackage targets it.
                                if (importArtifactsResult.SpaPackageImportResult.RollbackLog != null && performRollback)
                                {
                                    // Rollback the package if scheduler failed to deploy.
                                    importArtifactsResult.SpaPackageImportResult.RollbackLog.DeploymentServerIdentity = deploymentServerIdentity;

                                    try
                                    {
                                        this.RollbackPackage(sessionId, importArtifactsResult.SpaPackageImportResult.RollbackLog);
                                    }
                                    catch (Common.ErrorHandling.UserException ex)
                                    {
                                        // A rollback that reports an empty deployment package is
                                        // ignored. Any other user error is rethrown into the
                                        // loop's catch, which records it as a deployment failure.
                                        if (ex.ErrorCode != ErrorCode.DeploymentPackageEmpty)
                                        {
                                            throw;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Once any server has failed, Failed sticks. For example, if
                                // server A fails and server B then succeeds, the history stays
                                // Failed, but B still gets its own success audit entry on the next
                                // line.
                                if (deploymentScheduleHistory.Status != Model.Enumerations.DeploymentScheduleStatusType.Failed)
                                {
                                    deploymentScheduleHistory.Status = Model.Enumerations.DeploymentScheduleStatusType.Completed;
                                }
                                this.AddAuditEntrieForDeploymentSchedule(Model.Enumerations.DeploymentScheduleStatusType.Completed, resourceIdentity, deploymentServerIdentity, deploymentScheduleHistory.ScheduleIdentity, null);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The optional server identity is passed here, so the history entry names the
                    // server that threw.
                    this.HandleExceptionDuringDeployment(ex, isDeploymentScheduleExecution, resourceIdentity, deploymentScheduleHistory, deploymentServerIdentity);
                }
            }

            // The history is returned only for scheduled runs. Otherwise the field is null.
            importArtifactsResult.DeploymentScheduleHistoryDetails = isDeploymentScheduleExecution == true ? deploymentScheduleHistory : null;
            return importArtifactsResult;
        }

        /// <summary>
        /// Converts a deployment exception into a schedule failure record, or rethrows it. In
        /// scheduled mode it never throws, which lets the caller's loop continue to the next
        /// server.
        /// </summary>
        private void HandleExceptionDuringDeployment(Exception ex, bool isDeploymentScheduleExecution, Model.Resources.ResourceIdentity resourceIdentity, Model.DeploymentSchedules.DeploymentScheduleHistory deploymentScheduleHistory, Model.SpaPackages.DeploymentServerIdentity deploymentServerIdentity = null)
        {
            // Scheduled mode records the failure and returns without throwing.
            if (isDeploymentScheduleExecution)
            {
                // Add failure to deployment schedule scheduler logs
                Model.DeploymentSchedules.DeploymentScheduleImportResult deploymentScheduleImportResult = new Model.DeploymentSchedules.DeploymentScheduleImportResult();
                // This may be null when no server identity was passed.
                deploymentScheduleImportResult.DeploymentServerIdentity = deploymentServerIdentity;
                deploymentScheduleImportResult.DeploymentError = ex.Message;
                deploymentScheduleHistory.ErrorResult.DeploymentItemsResult.Add(deploymentScheduleImportResult);
                // The audit call below passes a null server identity. The audit description is
                // therefore the exception message, or the DeploymentServerDoesNotExist text when
                // that message is empty.
                deploymentScheduleHistory.Status = Model.Enumerations.DeploymentScheduleStatusType.Failed;

                // Add to audit logs
                this.AddAuditEntrieForDeploymentSchedule(Model.Enumerations.DeploymentScheduleStatusType.Failed, resourceIdentity, null, deploymentScheduleHistory.ScheduleIdentity, ex.Message);
            }
            else
            {
                // Unscheduled runs surface the error to the service caller as a fault.
                throw ExceptionHandler.ProcessExceptionAsFault((ex), true);
            }
        }

        /// <summary>
        /// Resolves the server record, then opens a remote session in one of two ways. Windows
        /// authentication is used when a "Username" setting exists with an empty value and
        /// "UserNameSecret" is missing or empty. In every other case, including when there is no
        /// "Username" setting at all, a user name and password are used. Next it saves the import
        /// options remotely and streams the package to the import endpoint. The remote session is
        /// logged off on success and on every caught failure.
        /// </summary>
        private Model.ImportArtifacts.ImportArtifactsResult InternalDeployPackageToRemoteServer(String sessionId, Model.SpaPackages.DesignerDeployment deployment, Model.ImportArtifacts.ArtifactImportOptions artifactImportOptions, Model.SpaPackages.DeploymentServerIdentity deploymentServerIdentity, Stream streamData)
        {
            Model.ImportArtifacts.ImportArtifactsResult importArtifactsResult = new Model.ImportArtifacts.ImportArtifactsResult();
            // remoteSessionId stays empty when the logon call itself throws. In that case logOff
            // and useExistingSession are both still false, so no log-off is attempted.
            string remoteSessionId = String.Empty;
            bool logOff = false;
            Model.SpaPackages.DeploymentServer deploymentServer = new Model.SpaPackages.DeploymentServer();
            bool useExistingSession = false;
            String remoteServerUrl = String.Empty;
            try
            {
                // The server settings and URL read below all come from this record.
                deploymentServer = this.GetDeploymentServer(sessionId, deploymentServerIdentity, false);
                // remoteServerUrl is set only when the record has an Id. Otherwise LogOff later
                // receives an empty URL, while the remote calls still use deploymentServer.URL.
                if (!String.IsNullOrEmpty(deploymentServer.ServerIdentity.Id))
                {
                    // The resolved Id and Name are written back into the caller's identity object.
                    // History entries and audit text built by the caller afterwards therefore show
                    // the stored server name.
                    deploymentServerIdentity.Id = deploymentServer.ServerIdentity.Id;
                    deploymentServerIdentity.Name = deploymentServer.ServerIdentity.Name;
                    remoteServerUrl = deploymentServer.URL;
                }

                // Check if we have to deploy using Username token.
                Model.SpaPackages.DeployServerSetting usernameSetting = deploymentServer.DeployServerSettings.FirstOrDefault(x => x.Name == "Username");
                Model.SpaPackages.DeployServerSetting userNameSecret = deploymentServer.DeployServerSettings.FirstOrDefault(x => x.Name == "UserNameSecret");

                // The user name setting must exist and be empty, and the secret must be missing or
                // empty. A non-empty user name, a non-empty secret, or a missing "Username"
                // setting all lead to the password branch.
                if (usernameSetting != null && String.IsNullOrEmpty(usernameSetting.Value) && (userNameSecret == null || String.IsNullOrEmpty(userNameSecret.Value)))
                {
                    // Each channel factory is disposed after its single call. Only the session id
                    // string is carried forward to the later calls.
                    using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IWindowsUserService> windowsUserServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkWindowsUserServiceChannelFactory(deploymentServer.URL, CaptureRuntimeProcessor.CreateBinding(deploymentServer.URL, false, true, false)))
                    {
                        Agility.Sdk.Model.Interfaces.Services.IWindowsUserService windowsUserServiceClient = windowsUserServiceChannelFactory.CreateChannel();
                        using (OperationContextScope scope = new OperationContextScope((IContextChannel)windowsUserServiceClient))
                        {
                            Logger.LogMessage("Before calling Windows Authentication");
                            // The arguments are passed as given. The session is always marked for
                            // log-off after a Windows logon.
                            remoteSessionId = windowsUserServiceClient.LogOnWithWindowsAuthentication(5, true).SessionId;
                            logOff = true;
                            Logger.LogMessage("After calling Windows Authentication");
                        }
                    }

                    using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IPackageService> packageServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(deploymentServer.URL, CaptureRuntimeProcessor.CreateBinding(deploymentServer.URL, false, true, false)))
                    {
                        Agility.Sdk.Model.Interfaces.Services.IPackageService packageServiceClient = packageServiceChannelFactory.CreateChannel();
                        using (OperationContextScope scope = new OperationContextScope((IContextChannel)packageServiceClient))
                        {
                            Agility.Sdk.Model.SpaPackages.SpaPackageImportOptions sdkSpaPackageImportOptions = new Agility.Sdk.Model.SpaPackages.SpaPackageImportOptions();
                            sdkSpaPackageImportOptions.ConvertFromCoreModel(deployment.ImportOptions);
                            // The remote server returns an identity for the saved options. Storing
                            // it in artifactImportOptions lets it travel in the
                            // ArtifactImportOptions header of the streaming call.
                            artifactImportOptions.SpaPackageImportOptionsIdentity = packageServiceClient.SavePackageImportOptions(remoteSessionId, sdkSpaPackageImportOptions);
                        }
                    }
                }
                else
                {
                    // Logon remotely.
                    using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IUserService> userServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(deploymentServer.URL, CaptureRuntimeProcessor.CreateBinding(deploymentServer.URL, false, false, false)))
                    {
                        Agility.Sdk.Model.Interfaces.Services.IUserService userServiceClient = userServiceChannelFactory.CreateChannel();
                        using (OperationContextScope scope = new OperationContextScope((IContextChannel)userServiceClient))
                        {
                            Agility.Sdk.Model.Users.UserIdentityWithPassword userIdentity = new Agility.Sdk.Model.Users.UserIdentityWithPassword();
                            // Check if we have to deploy using Username token.
                            Model.SpaPackages.DeployServerSetting deployServerSetting = deploymentServer.DeployServerSettings.FirstOrDefault(x => x.Name == "Username");
                            // A "Username" setting with an empty value leaves UserId unset, so the
                            // external storage lookup below is used.
                            if (deployServerSetting != null && !string.IsNullOrEmpty(deployServerSetting.Value))
                            {
                                userIdentity.UserId = deployServerSetting.Value;
                            }
                            // If UserId is still empty, this password is replaced by the one from
                            // external storage.
                            userIdentity.Password = GetPassword(deploymentServer);

                            if (string.IsNullOrEmpty(userIdentity.UserId))
                            {
                                // Element 0 is read as the user id and element 1 as the password.
                                var userNameAndPassword = GetUserNameAndPasswordFromExternalStorage(deploymentServer);
                                userIdentity.UserId = userNameAndPassword[0];
                                userIdentity.Password = userNameAndPassword[1];
                            }

                            userIdentity.LogOnProtocol = (Int16)DalsaTix.Core.Model.Enumerations.LogOnProtocol.Ide;
                            Logger.LogMessage("Before calling with username and password");
                            // The server may hand back a session that already exists. That flag is
                            // kept and later also triggers a log-off.
                            Agility.Sdk.Model.Users.Session remoteSession = userServiceClient.GetSessionWithPassword(userIdentity);
                            remoteSessionId = remoteSession.SessionId;
                            useExistingSession = remoteSession.UsingExistingSession;
                            Logger.LogMessage("After calling with username and password");
                        }
                    }

                    // This binding uses the same flags as the user-service binding above. The
                    // Windows branch builds its bindings with a different third flag.
                    using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IPackageService> packageServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(deploymentServer.URL, CaptureRuntimeProcessor.CreateBinding(deploymentServer.URL, false, false, false)))
                    {
                        Agility.Sdk.Model.Interfaces.Services.IPackageService packageServiceClient = packageServiceChannelFactory.CreateChannel();
                        using (OperationContextScope scope = new OperationContextScope((IContextChannel)packageServiceClient))
                        {
                            // Save the package import options
                            Agility.Sdk.Model.SpaPackages.SpaPackageImportOptions sdkSpaPackageImportOptions = new Agility.Sdk.Model.SpaPackages.SpaPackageImportOptions();
                            sdkSpaPackageImportOptions.ConvertFromCoreModel(deployment.ImportOptions);
                            artifactImportOptions.SpaPackageImportOptionsIdentity = packageServiceClient.SavePackageImportOptions(remoteSessionId, sdkSpaPackageImportOptions);
                        }
                    }
                }

                string serviceAddress = deploymentServer.URL;
                // The suffix match ignores case, so a URL already ending in "/taldero" is
                // used as is. Only the streaming service uses the suffixed address; the other
                // services use the raw URL.
                if (!deploymentServer.URL.EndsWith("/TaldeRo", StringComparison.OrdinalIgnoreCase))
                {
                    serviceAddress = deploymentServer.URL + "/TaldeRo";
                }
                // Unlike the logon and options calls, the streaming service is reached at the
                // suffixed address, and its binding is created with the first flag set.
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IPackageStreamingService> packageServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkPackageStreamingServiceChannelFactory(serviceAddress, CaptureRuntimeProcessor.CreateBinding(serviceAddress, true, false, false)))
                {
                    Agility.Sdk.Model.Interfaces.Services.IPackageStreamingService packageServiceClient = packageServiceChannelFactory.CreateChannel();
                    using (OperationContextScope scope = new OperationContextScope((IContextChannel)packageServiceClient))
                    {
                        Agility.Sdk.Model.ImportArtifacts.ImportArtifactsResult sdkImportArtifactsResult = null;
                        // Inside the scope above, the current operation context belongs to this
                        // channel, so the headers added here go on the import request.
                        if (WebOperationContext.Current != null)
                        {
                            Agility.Sdk.Model.ImportArtifacts.ArtifactImportOptions sdkArtifactImportOptions = new Agility.Sdk.Model.ImportArtifacts.ArtifactImportOptions();
                            // The converted options include the remote options identity saved in
                            // the previous step.
                            sdkArtifactImportOptions.ConvertFromCoreModel(artifactImportOptions);
                            string serializedArtifactImportOptions = DalsaTix.Common.Xml.JsonConverter.ConvertToJson(sdkArtifactImportOptions, false, false, false);
                            WebOperationContext.Current.OutgoingRequest.Headers.Add("ArtifactImportOptions", serializedArtifactImportOptions);

                            Agility.Sdk.Model.LinkedServers.UserCredentials userCreds = new Agility.Sdk.Model.LinkedServers.UserCredentials();

                            // Check if we have to deploy using Username token.
                            Model.SpaPackages.DeployServerSetting deployServerSetting = deploymentServer.DeployServerSettings.FirstOrDefault(x => x.Name == "Username");
                            if (deployServerSetting != null && !string.IsNullOrEmpty(deployServerSetting.Value))
                            {
                                userCreds.UserName = deployServerSetting.Value;
                            }
                            // This sends the configured password even when the session came from
                            // external storage credentials. The user name is sent only when the
                            // "Username" setting is non-empty.
                            userCreds.Password = GetPassword(deploymentServer);

                            string serializedUserCredentials = DalsaTix.Common.Xml.JsonConverter.ConvertToJson(userCreds, false, false, false);
                            WebOperationContext.Current.OutgoingRequest.Headers.Add("UserCredentials", serializedUserCredentials);
                            // The remote session opened above is passed in a header rather than in
                            // the streamed body.
                            WebOperationContext.Current.OutgoingRequest.Headers.Add("SessionId", remoteSessionId);
                            WebOperationContext.Current.OutgoingRequest.Headers.Add("IsPackageDeploymentMode", "true");
                        }

                        // The same stream is imported to every server in the caller's loop, and
                        // each import reads it to the end. Without rewinding, every server after
                        // the first would receive nothing.
                        streamData.Position = 0;

                        Logger.LogMessage("Before calling Import");
                        sdkImportArtifactsResult = packageServiceClient.ImportArtifacts(streamData);
                        Logger.LogMessage("After calling Import");

                        // A null reply leaves the empty result created at the start of the method.
                        if (sdkImportArtifactsResult != null)
                        {
                            importArtifactsResult = sdkImportArtifactsResult.ConvertToCoreModel();
                        }
                    }
                }
                // Log off if we created a remote session
                if (logOff | useExistingSession)
                {
                    // This runs when this method opened a Windows session, or when the password
                    // logon reported an existing session.
                    LogOff(remoteSessionId, remoteServerUrl);
                }
            }
            catch (ProtocolException ex)
            {
                // Protocol errors are logged, then reported to the caller as an authentication
                // failure instead of the raw WCF error.
                ExceptionHandler.ProcessException(ex);
                if (logOff | useExistingSession)
                {
                    LogOff(remoteSessionId, remoteServerUrl);
                }
                // The caller then handles this as a user exception, either recording it in the
                // schedule history or rethrowing it.
                throw ExceptionHandler.CreateUserException(ErrorCode.AuthenticationFailed);
            }
            catch (EndpointNotFoundException ex)
            {
                ExceptionHandler.ProcessException(ex);
                if (logOff | useExistingSession)
                {
                    LogOff(remoteSessionId, remoteServerUrl);
                }
                // An unreachable endpoint is reported with the same authentication-failed code as
                // a protocol error.
                throw ExceptionHandler.CreateUserException(ErrorCode.AuthenticationFailed);
            }
            catch (Exception ex)
            {
                // incase of failure logoff.
                if (logOff | useExistingSession)
                {
                    LogOff(remoteSessionId, remoteServerUrl);
                }
                // Any other failure, including an import error, is rethrown as a fault after the
                // log-off.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return importArtifactsResult;
        }

        /// <summary>
        /// Writes one batch deployment-schedule audit entry. Its parameters are the trimmed
        /// schedule name followed by a description.
        /// </summary>
        private void AddAuditEntrieForDeploymentSchedule(Model.Enumerations.DeploymentScheduleStatusType deploymentScheduleStatus, Model.Resources.ResourceIdentity resourceIdentity, Model.SpaPackages.DeploymentServerIdentity deploymentServerIdentity, Model.JobSchedulers.JobScheduleIdentity jobScheduleIdentity, String exceptionMessage = null)
        {
            string description = string.Empty;
            // Every status other than Completed, such as Failed, keeps this default entry type.
            DalsaTix.Common.Audit.AuditEntryType auditEntryType = DalsaTix.Common.Audit.AuditEntryType.DepoloyScheduleForBatch;

            if (deploymentScheduleStatus == Model.Enumerations.DeploymentScheduleStatusType.Completed)
            {
                auditEntryType = DalsaTix.Common.Audit.AuditEntryType.DepoloyScheduleSuccessForBatch;
            }


            // The description is chosen in this order: an exception message first, then the
            // missing-server text when no server identity is given, and otherwise the success or
            // failure text that names the server.
            if (!string.IsNullOrEmpty(exceptionMessage))
            {
                description = exceptionMessage;
            }
            else if (deploymentServerIdentity == null)
            {
                description = ErrorStrings.GetErrorString(ErrorCode.DeploymentServerDoesNotExist);
            }
            else
            {
                // For example, a Completed status for a server named in the identity produces the
                // DeploySuccessScheduleToServer text with that name. Any other status produces the
                // DeployFailedScheduleToServer text.
                description = deploymentScheduleStatus == Model.Enumerations.DeploymentScheduleStatusType.Completed ? ErrorStrings.GetErrorString(ErrorCode.DeploySuccessScheduleToServer, deploymentServerIdentity.Name) : ErrorStrings.GetErrorString(ErrorCode.DeployFailedScheduleToServer, deploymentServerIdentity.Name);
            }

            // The schedule identity and its Name must both be set, because Trim is called on the
            // Name directly.
            object[] newParams = new object[] { jobScheduleIdentity.Name.Trim(), description };
            Model.Audit.AuditEntry auditEntry = new Model.Audit.AuditEntry(auditEntryType, resourceIdentity);
            DalsaTix.Core.Audit.AuditWriter auditWriter = new DalsaTix.Core.Audit.AuditWriter();
            auditWriter.AddAuditEntry(auditEntry, newParams);
        }

        #endregion
    }
}
