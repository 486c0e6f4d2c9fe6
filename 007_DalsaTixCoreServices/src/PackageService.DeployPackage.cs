/*
 * Deploys a stored package to a remote deployment server through SDK service channels, and
 * prepares designer package deployments for that step. InternalDeployPackage first resolves the
 * package, package-deployment and server identities against stored records. It signs in to the
 * remote server and saves the import options there. It then optionally runs test plans, builds the
 * package data stream and sends it to a streaming import endpoint, with the options, credentials
 * and remote session carried in request headers. The remote session is logged off on each exit
 * path once sign-in has set a flag. DeployDesignerPackage repeats the identity resolution and
 * test-plan step, turning the last test output into an import error. Otherwise it hands the
 * fetched packages and rule collection to InternalGetPackageAndDeployToRemoteServers, sharing one
 * schedule history object with it and with the exception handler.
 */
namespace DalsaTix.Core.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Configuration;
    using System.ServiceModel.Web;
    using System.Xml;
    using System.Xml.Serialization;

    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core;
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Authentication;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.DeploymentSchedules;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.ImportArtifacts;
    using DalsaTix.Core.Model.JobSchedulers;
    using DalsaTix.Core.Model.Package;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Processes.Test;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Services.Capture;    
    using DalsaTix.Core.SpaPackage;
    using DalsaTix.Scripting;
    using Agility.Sdk.Model;
    using Galtarix.Reporting.Integration;
    using Sdk = Agility.Sdk;


    /// <summary>
    /// Implementation to support the commnication between SDK service and the DataLayer under the hood
    /// </summary>
    /// <seealso cref="DalsaTix.Common.CustomAttributes.DefaultServiceBehavior" />
    /// <seealso cref="DalsaTix.Core.Model.Interfaces.Services.IPackageService"/>.
    public partial class PackageService : DefaultServiceBehavior, Model.Interfaces.Services.IPackageService
    {
        /// <summary>
        /// Deploys the package.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deployment">The deployment.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="packageDeploymentResult">The package deployment result.</param>
        /// <returns>
        /// <see cref="PackageDeploymentResult"/>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "For logging")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        public PackageDeploymentResult InternalDeployPackage(string sessionId, Deployment deployment, ResourceIdentity resourceIdentity, ref PackageDeploymentResult packageDeploymentResult)
        {
            // The result is filled in place on every exit path (test outputs, platform-access
            // items or merged import items) and the same instance is returned.
            ArgumentValidator.ValidateForNotNull("packageDeploymentResult", packageDeploymentResult);
            // Stays an empty result when the remote import returns null, so BuildErrorsAndWarnings
            // still receives a non-null value.
            var remoteImportArtifactResult = new ImportArtifactsResult();
            // Holds the session opened on the remote server; it is used to save import options, is
            // sent as the SessionId header and is passed to LogOff. It stays empty until a sign-in
            // call returns.
            var tempSessionId = string.Empty;
            // Only set when the resolved server record has a non-empty Id; otherwise LogOff
            // receives an empty URL.
            var deployServerUrl = string.Empty;
            // These two flags decide every LogOff call below; each is set only after a sign-in
            // call has returned, so a failure before or during sign-in skips log off.
            var isNewUser = false;
            var isUsingExistingSession = false;
            try
            {
                var spaPackageReader = new SpaPackageReader();
                // This instance is replaced by the GetDeploymentServer result before any of its
                // members are read.
                var deploymentServer = new DeploymentServer();

                // Either Id or Name is enough to identify the package; only a request with both
                // empty is rejected, before any lookup runs.
                if (string.IsNullOrEmpty(deployment.PackageIdentity.Id) && string.IsNullOrEmpty(deployment.PackageIdentity.Name))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DeploymentPackageIdAndNameCannotBeEmpty, null);
                }

                // When the stored package is found, both Id and Name are overwritten with its
                // values, so a caller giving only the Name continues with the full pair. When
                // nothing is found, the caller's values are kept.
                var packageIdentityInDesigner = spaPackageReader.GetPackageIdentity(deployment.PackageIdentity);

                if (packageIdentityInDesigner != null)
                {
                    deployment.PackageIdentity.Id = packageIdentityInDesigner.Id;
                    deployment.PackageIdentity.Name = packageIdentityInDesigner.Name;
                }

                // A package deployment is optional; the lookup runs only when the caller set its
                // Id or its Name.
                if (!string.IsNullOrEmpty(deployment.PackageDeploymentIdentity.Id) || !string.IsNullOrEmpty(deployment.PackageDeploymentIdentity.Name))
                {
                    var packageDeployments = GetPackageDeployments(sessionId, deployment.PackageIdentity);
                    if (packageDeployments != null && packageDeployments.Count > 0)
                    {
                        // Takes the first stored deployment whose Name or whose Id equals the
                        // caller's value, so a match on either field is enough.
                        var packageDeployment = packageDeployments.Find(packageDeploymentIdentity => packageDeploymentIdentity.Name == deployment.PackageDeploymentIdentity.Name || packageDeploymentIdentity.Id == deployment.PackageDeploymentIdentity.Id);

                        // With no match, the caller's identity is kept as given and no error is
                        // raised here.
                        if (packageDeployment != null)
                        {
                            deployment.PackageDeploymentIdentity.Id = packageDeployment.Id;
                            deployment.PackageDeploymentIdentity.Name = packageDeployment.Name;
                        }
                    }
                    else
                    {
                        // This error is raised only when the package has no deployments at all
                        // (null or an empty list).
                        throw ExceptionHandler.CreateUserException(ErrorCode.DeploymentPackageDeploymentIdAndNameDoesNotExist, null);
                    }
                }

                if (string.IsNullOrEmpty(deployment.DeploymentServerIdentity.Id) && string.IsNullOrEmpty(deployment.DeploymentServerIdentity.Name))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DeploymentServerIdAndNameCannotBeEmpty, null);
                }

                // The resolved server supplies the URL, the settings and the password used by
                // every remote call below.
                deploymentServer = this.GetDeploymentServer(sessionId, deployment.DeploymentServerIdentity, false);

                // The Id is copied back and the URL kept for log off only when the record carries
                // an Id.
                if (!string.IsNullOrEmpty(deploymentServer.ServerIdentity.Id))
                {
                    deployment.DeploymentServerIdentity.Id = deploymentServer.ServerIdentity.Id;
                    deployServerUrl = deploymentServer.URL;
                }

                // The process and form option objects created here are replaced below by the ones
                // built for spaPackageImportOptions.
                var remoteImportOptions = new ArtifactImportOptions();
                remoteImportOptions.ArtifactType = PackageImportType.Spa;
                remoteImportOptions.ProcessAndFormImportOptions = new PackageImportOptions();
                remoteImportOptions.ProcessAndFormImportOptions.ProcessImportOptions = new ProcessImportOptions();
                remoteImportOptions.ProcessAndFormImportOptions.FormImportOptions = new FormImportOptions();

                // Each flag is copied from the caller's deployment.ImportOptions; these options
                // are the ones saved on the remote server.
                var spaPackageImportOptions = new SpaPackageImportOptions();
                spaPackageImportOptions.ProcessImportOptions = new ProcessImportOptions();
                spaPackageImportOptions.FormImportOptions = new FormImportOptions();
                spaPackageImportOptions.ProcessImportOptions.OverwriteExistingRoles = deployment.ImportOptions.OverwriteExistingRoles;
                spaPackageImportOptions.ProcessImportOptions.IncludeExportConnectorMappings = deployment.ImportOptions.IncludeExportConnectorMappings;
                spaPackageImportOptions.FormImportOptions.OverwriteExistingGlobalVariables = deployment.ImportOptions.OverwriteExistingGlobalVariables;
                spaPackageImportOptions.FormImportOptions.ImportRoleMembers = deployment.ImportOptions.ImportRoleMembers;
                spaPackageImportOptions.FormImportOptions.ImportSecurityRoles = deployment.ImportOptions.ImportSecurityRoles;
                spaPackageImportOptions.FormImportOptions.ImportSecurityTokens = deployment.ImportOptions.ImportSecurityTokens;
                spaPackageImportOptions.OverwriteExistingDeviceProfiles = deployment.ImportOptions.OverwriteExistingDeviceProfiles;
                spaPackageImportOptions.OverwriteExistingDevices = deployment.ImportOptions.OverwriteExistingDevices;
                spaPackageImportOptions.OverwriteExistingDeviceSettings = deployment.ImportOptions.OverwriteExistingDeviceSettings;
                spaPackageImportOptions.OverwriteExistingServerVariables = deployment.ImportOptions.OverwriteExistingServerVariables;
                spaPackageImportOptions.OverwriteNonVersionedItems = deployment.ImportOptions.OverwriteNonVersionedItems;
                spaPackageImportOptions.OverwriteWebServiceReferences = deployment.ImportOptions.OverwriteWebServiceReferences;
                // Both option sets now refer to the same process and form option objects, so they
                // carry identical settings.
                remoteImportOptions.ProcessAndFormImportOptions.FormImportOptions = spaPackageImportOptions.FormImportOptions;
                remoteImportOptions.ProcessAndFormImportOptions.ProcessImportOptions = spaPackageImportOptions.ProcessImportOptions;
                // Picks the sign-in mode: a "Username" setting that exists with an empty value
                // selects Windows authentication. A missing setting or a non-empty value selects
                // sign-in with user name and password.
                var usernameDeploymentServerSetting = deploymentServer.DeployServerSettings.FirstOrDefault(x => x.Name == "Username");
                if (usernameDeploymentServerSetting != null && string.IsNullOrEmpty(usernameDeploymentServerSetting.Value))
                {
                    // The factory is disposed when this block ends, so the sign-in call is
                    // completed within it.
                    using (var createWindowsUserChannel = SdkServicesCommunicator.CreateSdkWindowsUserServiceChannelFactory(deploymentServer.URL, CaptureRuntimeProcessor.CreateBinding(deploymentServer.URL, false, true)))
                    {
                        var windowUserServiceClient = createWindowsUserChannel.CreateChannel();

                        // The scope makes the channel's operation context current for the call
                        // made inside it.
                        using (var scope = new OperationContextScope((IContextChannel)windowUserServiceClient))
                        {
                            // The SDK call takes the logon protocol as a short, so the enumeration
                            // value is cast.
                            short authenticationProtocol = (short)DalsaTix.Core.Model.Enumerations.LogOnProtocol.Ide;
                            Logger.LogMessage("Before calling Windows Authentication");
                            tempSessionId = windowUserServiceClient.LogOnWithWindowsAuthentication(authenticationProtocol, true).SessionId;
                            // Marks the remote session as opened by this call, so it is logged off
                            // after the import, on an early return or on a failure.
                            isNewUser = true;
                            Logger.LogMessage("After calling Windows Authentication");
                        }
                    }

                    // Saves the import options on the remote server under the new session; the
                    // identity it returns is stored in remoteImportOptions, which is later sent
                    // with the import request.
                    using (var createPackageChannel = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(deploymentServer.URL, CaptureRuntimeProcessor.CreateBinding(deploymentServer.URL, false, true)))
                    {
                        var packageServiceClient = createPackageChannel.CreateChannel();
                        using (new OperationContextScope((IContextChannel)packageServiceClient))
                        {
                            var packageImportOptions = new Sdk.Model.SpaPackages.SpaPackageImportOptions();
                            // Converts the core options to the SDK model that the remote service
                            // accepts.
                            packageImportOptions.ConvertFromCoreModel(spaPackageImportOptions);
                            remoteImportOptions.SpaPackageImportOptionsIdentity = packageServiceClient.SavePackageImportOptions(tempSessionId, packageImportOptions);
                        }
                    }
                }
                else
                {
                    // Password branch: here the "Username" setting is either missing or non-empty,
                    // because an empty value took the branch above.
                    using (var createUserFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(deploymentServer.URL, CaptureRuntimeProcessor.CreateBinding(deploymentServer.URL, false, false)))
                    {
                        var userClient = createUserFactory.CreateChannel();

                        using (new OperationContextScope((IContextChannel)userClient))
                        {
                            // UserId is left unset when the setting is missing; in this branch
                            // that is the only way it is not set.
                            var userCredentails = new Sdk.Model.Users.UserIdentityWithPassword();
                            var usernameDeployServerSetting = deploymentServer.DeployServerSettings.FirstOrDefault(x => x.Name == "Username");
                            if (usernameDeployServerSetting != null && !string.IsNullOrEmpty(usernameDeployServerSetting.Value))
                            {
                                userCredentails.UserId = usernameDeployServerSetting.Value;
                            }

                            userCredentails.Password = this.GetPassword(deploymentServer);
                            userCredentails.LogOnProtocol = (short)DalsaTix.Core.Model.Enumerations.LogOnProtocol.Ide;
                            Logger.LogMessage("Before calling with username and password");
                            // The returned session may be one that already existed on the remote
                            // server; the flag read below records that.
                            var session = userClient.GetSessionWithPassword(userCredentails);
                            tempSessionId = session.SessionId;
                            // A reused session sets this flag, and that is the only way a session
                            // from this branch gets logged off below.
                            isUsingExistingSession = session.UsingExistingSession;
                            Logger.LogMessage("After calling with username and password");
                        }
                    }

                    using (var createPackageServiceFactory = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(deploymentServer.URL, CaptureRuntimeProcessor.CreateBinding(deploymentServer.URL, false, false)))
                    {
                        var packageServiceClient = createPackageServiceFactory.CreateChannel();

                        using (new OperationContextScope((IContextChannel)packageServiceClient))
                        {
                            var packageImportOptions = new Sdk.Model.SpaPackages.SpaPackageImportOptions();
                            packageImportOptions.ConvertFromCoreModel(spaPackageImportOptions);
                            remoteImportOptions.SpaPackageImportOptionsIdentity = packageServiceClient.SavePackageImportOptions(tempSessionId, packageImportOptions);
                        }
                    }
                }

                // Declared outside the inner try so the import step below can read the stream
                // built inside it.
                Stream spaDataStream = null;
                // The inner try separates package preparation from the remote import, so a
                // platform-access error can be returned as a result item instead of a fault.
                try
                {
                    // Packages are read with the caller's local session, not the remote session.
                    var packages = this.GetSpaPackages(sessionId, deployment.PackageIdentity);

                    var testplanOutputs = new TestPlanOutputCollection();
                    // The same rule collection is passed to ExecuteTestPlans and to
                    // GetSpaPackageDataStream, linking the test step to the built stream.
                    var brsToExecute = new BusinessRuleCollection();

                    // When test cases are off, testplanOutputs stays an empty collection and
                    // deployment goes on to the import.
                    if (deployment.ExecuteTestCases)
                    {
                        testplanOutputs = this.ExecuteTestPlans(sessionId, packages, brsToExecute);
                    }

                    // Any test plan output stops the deployment: the outputs are returned and
                    // nothing is imported. A null return from ExecuteTestPlans lets the import
                    // proceed.
                    if (testplanOutputs != null && testplanOutputs.Count > 0)
                    {
                        packageDeploymentResult.TestPlanOutputs = testplanOutputs;

                        // The remote session is logged off before this early return.
                        if (isNewUser || isUsingExistingSession)
                        {
                            this.LogOff(tempSessionId, deployServerUrl);
                        }

                        return packageDeploymentResult;
                    }

                    spaDataStream = this.GetSpaPackageDataStream(sessionId, deployment.PackageIdentity, deployment.PackageDeploymentIdentity, false, resourceIdentity, packages, brsToExecute);
                }
                catch (Exception exception)
                {
                    // A platform-access error is recorded as a Connector import item that carries
                    // the exception message and a value of zero. The session is logged off and the
                    // method returns normally instead of failing.
                    if (ExceptionHandler.GetErrorCode(exception) == ErrorCode.InvalidAccessForPlatform)
                    {
                        packageDeploymentResult.ImportItemResults.Add(CreateImportResult(string.Empty, string.Empty, 0D, SpaPackageArtifactType.Connector, exception.Message));
                        if (isNewUser || isUsingExistingSession)
                        {
                            this.LogOff(tempSessionId, deployServerUrl);
                        }

                        return packageDeploymentResult;
                    }

                    // Other preparation errors become a fault that reaches one of the outer
                    // handlers, each of which logs the remote session off.
                    throw ExceptionHandler.ProcessExceptionAsFault(exception);
                }

                var url = deploymentServer.URL;

                // The streaming import service is addressed under "/TaldeRo". A URL ending
                // "/Server" becomes "/Server/TaldeRo", while one already ending in
                // "/taldero" (any case) is used unchanged. The sign-in and options calls
                // above use the URL as stored.
                if (!deploymentServer.URL.EndsWith("/TaldeRo", StringComparison.OrdinalIgnoreCase))
                {
                    url = deploymentServer.URL + "/TaldeRo";
                }

                // The streaming import uses the adjusted URL, while the sign-in and option calls
                // above used the stored one.
                using (var createSdkPackageServiceChannelFactory = SdkServicesCommunicator.CreateSdkPackageStreamingServiceChannelFactory(url, CaptureRuntimeProcessor.CreateBinding(url, true)))
                {
                    var client = createSdkPackageServiceChannelFactory.CreateChannel();

                    using (new OperationContextScope((IContextChannel)client))
                    {
                        // Headers are added only when a current web operation context exists;
                        // otherwise the import is sent with the stream alone.
                        if (WebOperationContext.Current != null)
                        {
                            var sdkModelImportArtifactOptions = new Sdk.Model.ImportArtifacts.ArtifactImportOptions();
                            sdkModelImportArtifactOptions.ConvertFromCoreModel(remoteImportOptions);
                            // The options, including the identity saved remotely above, are sent
                            // as a JSON header because the request body carries only the package
                            // stream.
                            var serializedSackageOptions = JsonConverter.ConvertToJson(sdkModelImportArtifactOptions);
                            WebOperationContext.Current.OutgoingRequest.Headers.Add("ArtifactImportOptions", serializedSackageOptions);

                            // The credentials are built like the password sign-in: UserName is set
                            // only for a non-empty "Username" setting. In the
                            // Windows-authentication case it stays unset.
                            var remoteUserCredential = new Sdk.Model.LinkedServers.UserCredentials();
                            var userNameDeployServerSetting = deploymentServer.DeployServerSettings.FirstOrDefault(x => x.Name == "Username");
                            if (userNameDeployServerSetting != null && !string.IsNullOrEmpty(userNameDeployServerSetting.Value))
                            {
                                remoteUserCredential.UserName = userNameDeployServerSetting.Value;
                            }

                            remoteUserCredential.Password = this.GetPassword(deploymentServer);

                            var serializedUserCredential = JsonConverter.ConvertToJson(remoteUserCredential);
                            WebOperationContext.Current.OutgoingRequest.Headers.Add("UserCredentials", serializedUserCredential);
                            // The session comes from whichever sign-in branch ran above.
                            WebOperationContext.Current.OutgoingRequest.Headers.Add("SessionId", tempSessionId);
                        }

                        // The stream is rewound so the whole package is sent from its first byte,
                        // whatever position it was left at.
                        spaDataStream.Position = 0;
                        Logger.LogMessage("Before calling Import");
                        var remoteImportResult = client.ImportArtifacts(spaDataStream);
                        Logger.LogMessage("After calling Import");

                        // A null import result leaves the empty default in place.
                        if (remoteImportResult != null)
                        {
                            remoteImportArtifactResult = remoteImportResult.ConvertToCoreModel();
                        }
                    }
                }

                // Log off on the normal path, after the import has returned.
                if (isNewUser || isUsingExistingSession)
                {
                    this.LogOff(tempSessionId, deployServerUrl);
                }

                // The remote import's errors and warnings are merged with any items already in the
                // result, and the merged list replaces the list held by the result.
                packageDeploymentResult.ImportItemResults = BuildErrorsAndWarnings(remoteImportArtifactResult, packageDeploymentResult.ImportItemResults);
            }
            catch (ProtocolException exception)
            {
                // The protocol error is passed to ExceptionHandler.ProcessException and the
                // session logged off; the caller then receives only a user error code, not the
                // original exception.
                ExceptionHandler.ProcessException(exception);
                if (isNewUser || isUsingExistingSession)
                {
                    this.LogOff(tempSessionId, deployServerUrl);
                }

                throw ExceptionHandler.CreateUserException(ErrorCode.ProtocolExceptionInDeploymentProcess, null);
            }
            catch (EndpointNotFoundException exception)
            {
                // An unreachable endpoint is mapped to the same user error code as a protocol
                // error.
                ExceptionHandler.ProcessException(exception);
                if (isNewUser || isUsingExistingSession)
                {
                    this.LogOff(tempSessionId, deployServerUrl);
                }

                throw ExceptionHandler.CreateUserException(ErrorCode.ProtocolExceptionInDeploymentProcess, null);
            }
            catch (Exception exception)
            {
                // All other failures, including faults rethrown by the inner handler, log the
                // session off and are rethrown as a fault.
                if (isNewUser || isUsingExistingSession)
                {
                    this.LogOff(tempSessionId, deployServerUrl);
                }

                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            // This is the same instance the caller passed by reference.
            return packageDeploymentResult;
        }

        /// <summary>
        /// Deploys the designer package.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deployment">The deployment.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="isDeploymentScheduleExecution">if set to <c>true</c> [is deployment schedule execution].</param>
        /// <param name="jobScheduleIdentity">The job schedule identity.</param>
        /// <param name="performRollback">if set to <c>true</c> [perform roll back].</param>
        /// <returns>
        /// <see cref="ImportArtifactsResult" />
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "For logging")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        public ImportArtifactsResult DeployDesignerPackage(string sessionId, DesignerDeployment deployment, ResourceIdentity resourceIdentity, bool isDeploymentScheduleExecution, JobScheduleIdentity jobScheduleIdentity, bool performRollback)
        {
            // Returned on the test-failure path and after an exception has been handled; otherwise
            // the hand-off's result is returned instead.
            var serviceResult = new ImportArtifactsResult();
            // The history is shared with the hand-off and the exception handler, and is attached
            // to the result only for scheduled runs.
            var scheduleHistory = new DeploymentScheduleHistory();
            if (isDeploymentScheduleExecution)
            {
                // The schedule identity is recorded only when the run comes from a deployment
                // schedule.
                scheduleHistory.ScheduleIdentity = jobScheduleIdentity;
            }

            try
            {
                var spaPackageReader = new SpaPackageReader();

                // As in InternalDeployPackage, either Id or Name is enough; both empty is rejected
                // before any lookup.
                if (string.IsNullOrEmpty(deployment.PackageIdentity.Id) && string.IsNullOrEmpty(deployment.PackageIdentity.Name))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DeploymentPackageIdAndNameCannotBeEmpty, null);
                }

                // When found, the stored package's Id and Name replace the caller's values;
                // otherwise the caller's values are kept.
                var packageIdentityInDesigner = spaPackageReader.GetPackageIdentity(deployment.PackageIdentity);
                if (packageIdentityInDesigner != null)
                {
                    deployment.PackageIdentity.Id = packageIdentityInDesigner.Id;
                    deployment.PackageIdentity.Name = packageIdentityInDesigner.Name;
                }

                // The package deployment lookup runs only when the caller set its Id or its Name.
                if (!string.IsNullOrEmpty(deployment.PackageDeploymentIdentity.Id) || !string.IsNullOrEmpty(deployment.PackageDeploymentIdentity.Name))
                {
                    var packageDeployments = this.GetPackageDeployments(sessionId, deployment.PackageIdentity);
                    if (packageDeployments != null && packageDeployments.Count > 0)
                    {
                        // Takes the first stored deployment matching the caller's Name or Id; with
                        // no match, the caller's identity is kept.
                        var packageDeployment = packageDeployments.Find(packageDeploymentIdentity => packageDeploymentIdentity.Name == deployment.PackageDeploymentIdentity.Name || packageDeploymentIdentity.Id == deployment.PackageDeploymentIdentity.Id);

                        if (packageDeployment != null)
                        {
                            deployment.PackageDeploymentIdentity.Id = packageDeployment.Id;
                            deployment.PackageDeploymentIdentity.Name = packageDeployment.Name;
                        }

                        // When the Id equals this fixed value, after any match, both Id and Name
                        // are cleared to empty strings.
                        if (deployment.PackageDeploymentIdentity.Id == "3989954464B84D9A844E3274020D2CC4")
                        {
                            deployment.PackageDeploymentIdentity.Id = deployment.PackageDeploymentIdentity.Name = string.Empty;
                        }
                    }
                    else if (deployment.PackageDeploymentIdentity.Id == "3989954464B84D9A844E3274020D2CC4")
                    {
                        deployment.PackageDeploymentIdentity.Id = deployment.PackageDeploymentIdentity.Name = string.Empty;
                    }
                    else
                    {
                        // Any other identity on a package with no deployments is rejected.
                        throw ExceptionHandler.CreateUserException(ErrorCode.DeploymentPackageDeploymentIdAndNameDoesNotExist, null);
                    }
                }

                // Checked only for runs not started by a schedule, and only on the first listed
                // server. An empty server list passes this check.
                if (!isDeploymentScheduleExecution && deployment.DeploymentServers.Count > 0 && string.IsNullOrEmpty(deployment.DeploymentServers[0].Id) && string.IsNullOrEmpty(deployment.DeploymentServers[0].Name))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DeploymentServerIdAndNameCannotBeEmpty, null);
                }

                // Fetched once here and handed to the test step and the deployment step, so they
                // are not read again.
                var packages = this.GetSpaPackages(sessionId, deployment.PackageIdentity);

                ////Assuming only one package is there for deployment at a time.
                var brsToExecute = new BusinessRuleCollection();
                // Stays null unless test cases run, and null skips the failure block below.
                TestPlanOutputCollection testPlanOutputs = null;
                if (deployment.ExecuteTestCases)
                {
                    testPlanOutputs = this.ExecuteTestPlans(sessionId, packages, brsToExecute);
                }

                // Any test output is treated as a failed deployment and stops it before anything
                // is deployed.
                if (testPlanOutputs != null && testPlanOutputs.Count > 0)
                {
                    // Only the last output is reported. For example, with three outputs only the
                    // third's process identity and error text become the process import error;
                    // scheduled runs keep all three in the history.
                    var testPlanOutput = testPlanOutputs[testPlanOutputs.Count - 1];
                    serviceResult.SpaPackageImportResult = new SpaPackageImportResultResponse();
                    var spaPackageItemImportError = new SpaPackageItemImportError<ProcessIdentity>
                    {
                        Identity = testPlanOutput.TestProcessIdentity,
                        Error = new ImportErrorsInfo()
                    };

                    spaPackageItemImportError.Error.Errors.Add(testPlanOutput.TestCaseResult.ErrorText);
                    serviceResult.SpaPackageImportResult.Processes.Add(spaPackageItemImportError);
                    // Marks the import result so the caller can tell a test-plan failure from an
                    // import error.
                    serviceResult.SpaPackageImportResult.HasTestPlanErrors = true;
                    if (isDeploymentScheduleExecution)
                    {
                        scheduleHistory.ErrorResult.TestPlanOutputs = testPlanOutputs;
                        scheduleHistory.Status = DeploymentScheduleStatusType.Failed;
                        // Scheduled runs get an audit entry with the Failed status set on the line
                        // above.
                        this.AddAuditEntrieForDeploymentSchedule(scheduleHistory.Status, resourceIdentity, null, scheduleHistory.ScheduleIdentity);
                    }

                    // Unscheduled runs get no history attached.
                    serviceResult.DeploymentScheduleHistoryDetails = isDeploymentScheduleExecution ? scheduleHistory : null;
                    return serviceResult;
                }

                // Hands off the resolved deployment, the fetched packages, the rule collection and
                // the shared history; its result is returned unchanged.
                return this.InternalGetPackageAndDeployToRemoteServers(sessionId, deployment, resourceIdentity, isDeploymentScheduleExecution, performRollback, brsToExecute, packages, scheduleHistory);
            }
            catch (Exception exception)
            {
                // The exception is passed to HandleExceptionDuringDeployment with the shared
                // history; when that call returns, the method returns a result carrying only the
                // history for scheduled runs.
                this.HandleExceptionDuringDeployment(exception, isDeploymentScheduleExecution, resourceIdentity, scheduleHistory);
                serviceResult.DeploymentScheduleHistoryDetails = isDeploymentScheduleExecution ? scheduleHistory : null;
            }

            return serviceResult;
        }
    }
}
