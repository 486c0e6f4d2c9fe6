/*
 * Compares a stored package with what is already on a remote deployment server, and assembles the
 * items a package deployment would carry. InternalCompareDeployments resolves the package,
 * deployment and server identities, logs on to the remote server, streams the package there and
 * converts the returned SDK summary to the core model. GetDeploymentItemsForPackage sends each
 * package item to a type-specific populate method that fills one shared PackageDeploymentItems;
 * two of those methods are defined here for capture classification and extraction groups. Device
 * overridable settings are copied from the device package service with password values encrypted.
 * UnlockPackageByForce checks the session for Manage permission before releasing a package lock.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Data;
using Microsoft.Win32;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Security;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.SecureStorage;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.Devices;
using DalsaTix.Core.Model.ImportArtifacts;
using DalsaTix.Core.SpaPackage;
using DalsaTix.Core.Integration.Sharepoint;
using DalsaTix.Core.Model.LinkedServers;
using System.ServiceModel.Channels;
using Galtarix.Reporting.Integration;
using Galtarix.TaldeRo.Common.Interfaces.Device;
using Galtarix.TaldeRo.Common.Interfaces.Device.Services;
using Galtarix.TaldeRo.Common.Model.DeviceDataModels;
using Agility.Sdk.Model;
using Galtarix.TaldeRo.DocumentServices.Common;
using System.ServiceModel.Web;
using DalsaTix.Core.Model;
using DalsaTix.Common.CustomAttributes;
using Agility.Sdk.Model.Factories;
using DalsaTix.Core.Model.Factories;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// [Documentation] Business logic related to the Deployment Package.
    /// Provides APIs dealing with retrieving process, form, queue, process associated with form and queue, security groups & role dependencies 
    /// </summary>
    public partial class PackageService : DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.IPackageService
    {
        #region Implementation of IPackageService
        /// <summary>
        /// Compares a package with the system on the first configured deployment server and returns
        /// the core-model summary. The steps run in order: the package and deployment identities
        /// are resolved, then the server, then a remote session is opened (Windows or
        /// username/password), the package stream is read locally and posted to the remote
        /// streaming service. The remote session is logged off on success and in every catch block
        /// when it was opened for this call or when no existing session was reused. If the remote
        /// call returns null, the empty summary created at the start is returned.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is agreed with Arch team")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is agreed with Arch team")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is agreed with Arch team")]
        public SpaPackageComparisonSummary2 InternalCompareDeployments(string sessionId, DesignerDeployment deployment, ResourceIdentity resourceIdentity)
        {
            // Starts empty, so a null SDK result still gives the caller a non-null summary.
            SpaPackageComparisonSummary2 spaPackageComparisonSummary = new SpaPackageComparisonSummary2();
            string deploymentServerSessionId = string.Empty;
            string deploymentServerUrl = string.Empty;
            // Set only by the Windows-authentication branch; it also becomes the third
            // CreateBinding argument for the streaming channel and forces a log-off afterwards.
            bool logoffApplicationSession = false;
            // Set from the remote Session in the username/password branch; a reused session is
            // left open unless logoffApplicationSession is also true.
            bool usingExistingSession = false;
            try
            {
                SpaPackageReader spaPackageReader = new SpaPackageReader();
                DeploymentServer deploymentServer = new DeploymentServer();
                // At least one of the package id or name is required; either one is enough for the
                // reader to look up the package.
                if (String.IsNullOrEmpty(deployment.PackageIdentity.Id) && String.IsNullOrEmpty(deployment.PackageIdentity.Name))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SpaPackageIdOrNameEmpty);
                }
                // When the package is found, both id and name on the caller's object are
                // overwritten, so later calls see a fully resolved identity.
                SpaPackageIdentity sourcePackageIdentity = spaPackageReader.GetPackageIdentity(deployment.PackageIdentity);
                if (sourcePackageIdentity != null)
                {
                    deployment.PackageIdentity.Id = sourcePackageIdentity.Id;
                    deployment.PackageIdentity.Name = sourcePackageIdentity.Name;
                }
                // A deployment is only resolved when an id or name was given; with both empty, the
                // package's own data is read later.
                if (!string.IsNullOrEmpty(deployment.PackageDeploymentIdentity.Id) || !string.IsNullOrEmpty(deployment.PackageDeploymentIdentity.Name))
                {
                    PackageDeploymentIdentityCollection packageDeployments = GetPackageDeployments(sessionId, deployment.PackageIdentity);
                    if (packageDeployments != null && packageDeployments.Count > 0)
                    {
                        //package deployment collection will not contain local package deployment. 
                        PackageDeploymentIdentity selectedPackageDeployment = packageDeployments.Find(packageDeployment => packageDeployment.Name == deployment.PackageDeploymentIdentity.Name || packageDeployment.Id == deployment.PackageDeploymentIdentity.Id);
                        if (selectedPackageDeployment != null)
                        {
                            deployment.PackageDeploymentIdentity.Id = selectedPackageDeployment.Id;
                            deployment.PackageDeploymentIdentity.Name = selectedPackageDeployment.Name;
                        }

                        // After resolution, this fixed deployment id is cleared to empty id and
                        // name, the same state as when no deployment was given.
                        if (deployment.PackageDeploymentIdentity.Id == "3989954464B84D9A844E3274020D2CC4")
                        {
                            deployment.PackageDeploymentIdentity.Id = deployment.PackageDeploymentIdentity.Name = string.Empty;
                        }
                    }
                    //in case of system production deployment, list service may return empty collection.
                    else if (deployment.PackageDeploymentIdentity.Id == "3989954464B84D9A844E3274020D2CC4")
                    {
                        deployment.PackageDeploymentIdentity.Id = deployment.PackageDeploymentIdentity.Name = String.Empty;
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SpaPackageDeploymentIdOrNameMissing);
                    }
                }
                // Only the first entry of DeploymentServers is used; it must carry an id or a
                // name.
                if (String.IsNullOrEmpty(deployment.DeploymentServers[0].Id) && String.IsNullOrEmpty(deployment.DeploymentServers[0].Name))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SpaPackageDeploymentServerIdOrNameEmpty);
                }

                // The server id is written back only when the lookup returned one, and the URL
                // kept for LogOff is recorded at the same time, so LogOff gets an empty URL
                // otherwise.
                deploymentServer = GetDeploymentServer(sessionId, deployment.DeploymentServers[0], false);
                if (!string.IsNullOrEmpty(deploymentServer.ServerIdentity.Id))
                {
                    deployment.DeploymentServers[0].Id = deploymentServer.ServerIdentity.Id;
                    deploymentServerUrl = deploymentServer.URL;
                }
                // These options are filled from the deployment's process and form import options,
                // replacing the new instances assigned just before.
                ArtifactImportOptions packageArtifactImportOptions = new ArtifactImportOptions();
                packageArtifactImportOptions.ArtifactType = PackageImportType.SpaPackage;
                packageArtifactImportOptions.ProcessAndFormImportOptions = new PackageImportOptions();
                packageArtifactImportOptions.ProcessAndFormImportOptions.ProcessImportOptions = new Model.Processes.ProcessImportOptions();
                packageArtifactImportOptions.ProcessAndFormImportOptions.FormImportOptions = new FormImportOptions();
                packageArtifactImportOptions.ProcessAndFormImportOptions.ProcessImportOptions = deployment.ImportOptions.ProcessImportOptions;
                packageArtifactImportOptions.ProcessAndFormImportOptions.FormImportOptions = deployment.ImportOptions.FormImportOptions;

                //if windows authenfication is enabled for package server session service, then call windows authentication
                DeployServerSetting deployServerSetting = deploymentServer.DeployServerSettings.FirstOrDefault(x => x.Name == "Username");
                DeployServerSetting username = deploymentServer.DeployServerSettings.FirstOrDefault(x => x.Name == "UserNameSecret");
                // Windows authentication is chosen only when a Username setting exists with an
                // empty value and no UserNameSecret value is configured; every other combination
                // takes the username/password branch.
                if (deployServerSetting != null && string.IsNullOrEmpty(deployServerSetting.Value) && (username == null || string.IsNullOrEmpty(username.Value)))
                {
                    // The binding for the Windows logon passes true as its third argument, the
                    // same value later passed for the streaming binding through
                    // logoffApplicationSession.
                    using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IWindowsUserService> sdkFactoryForSessionServices = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkWindowsUserServiceChannelFactory(deploymentServer.URL,
                        CaptureRuntimeProcessor.CreateBinding(deploymentServer.URL, false, true, false)))
                    {
                        Agility.Sdk.Model.Interfaces.Services.IWindowsUserService serverSessionIdentityService = sdkFactoryForSessionServices.CreateChannel();

                        using (new System.ServiceModel.OperationContextScope((System.ServiceModel.IContextChannel)serverSessionIdentityService))
                        {
                            short logOnProtocol = (short)DalsaTix.Core.Model.Enumerations.LogOnProtocol.Ide;
                            Logger.LogMessage("Before calling Windows Authentication", LogCategory.SdkCall);
                            // The Windows logon always creates a new session here, so
                            // logoffApplicationSession is set and the session is closed at the
                            // end.
                            deploymentServerSessionId = serverSessionIdentityService.LogOnWithWindowsAuthentication(logOnProtocol, true).SessionId;
                            logoffApplicationSession = true;
                            Logger.LogMessage("After calling Windows Authentication", LogCategory.SdkCall);
                        }
                    }
                }
                //if windows authentication is not enabled then calling with username and password
                else
                {
                    using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IUserService> sdkFactoryForSessionServices = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(deploymentServer.URL,
                        CaptureRuntimeProcessor.CreateBinding(deploymentServer.URL, false, false, false)))
                    {
                        var serverSessionIdentityService = sdkFactoryForSessionServices.CreateChannel();
                        using (new System.ServiceModel.OperationContextScope((System.ServiceModel.IContextChannel)serverSessionIdentityService))
                        {
                            Agility.Sdk.Model.Users.UserIdentityWithPassword userIdentityWithPassword = new Agility.Sdk.Model.Users.UserIdentityWithPassword();
                            // The configured Username wins; the password comes from GetPassword
                            // regardless of where the user name came from.
                            DeployServerSetting deploymentServerUserName = deploymentServer.DeployServerSettings.FirstOrDefault(x => x.Name == "Username");
                            if (deploymentServerUserName != null && !String.IsNullOrEmpty(deploymentServerUserName.Value))
                            {
                                userIdentityWithPassword.UserId = deploymentServerUserName.Value;
                            }
                            userIdentityWithPassword.Password = GetPassword(deploymentServer);

                            //if username is not confugured then get username password from external storage
                            if (String.IsNullOrEmpty(userIdentityWithPassword.UserId))
                            {
                                StringCollection usernamePassword = GetUserNameAndPasswordFromExternalStorage(deploymentServer);
                                userIdentityWithPassword.UserId = usernamePassword[0];
                                userIdentityWithPassword.Password = usernamePassword[1];
                            }

                            userIdentityWithPassword.LogOnProtocol = (short)DalsaTix.Core.Model.Enumerations.LogOnProtocol.Ide;
                            Logger.LogMessage("Before calling with username and password", LogCategory.SdkCall);
                            // The server may hand back an already open session;
                            // UsingExistingSession records this so that session is not logged off.
                            Agility.Sdk.Model.Users.Session session = serverSessionIdentityService.GetSessionWithPassword(userIdentityWithPassword);
                            deploymentServerSessionId = session.SessionId;
                            usingExistingSession = session.UsingExistingSession;
                            Logger.LogMessage("After calling with username and password", LogCategory.SdkCall);
                        }
                    }
                }

                //Read package from current context.
                Stream packageStream = GetSpaPackageDataStream(sessionId, deployment.PackageIdentity, deployment.PackageDeploymentIdentity, false, resourceIdentity);
                //Call api to destination server to import package
                string deploymentServerEndPointAddress = deploymentServer.URL;
                bool additionalPathAdded = false;

                // Required for TaskServer since deployment URL does not have TaldeRo appended to the address.
                if (!deploymentServer.URL.EndsWith("/TaldeRo", StringComparison.OrdinalIgnoreCase))
                {
                    deploymentServerEndPointAddress = deploymentServer.URL + "/TaldeRo";
                    additionalPathAdded = true;
                }

                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IStreamingService> sdkFactoryForDevicePackageServices = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkStreamingServiceChannelFactory(deploymentServerEndPointAddress,
                        CaptureRuntimeProcessor.CreateBinding(deploymentServerEndPointAddress, additionalPathAdded, logoffApplicationSession, false)))
                {
                    Agility.Sdk.Model.Interfaces.Services.IStreamingService spaPackageService = sdkFactoryForDevicePackageServices.CreateChannel();
                    using (new System.ServiceModel.OperationContextScope((System.ServiceModel.IContextChannel)spaPackageService))
                    {
                        // Add Username and Password for outgoing http request...if the incoming request had an Authentication header
                        if (WebOperationContext.Current != null)
                        {
                            Agility.Sdk.Model.LinkedServers.UserCredentials userCredentials = new Agility.Sdk.Model.LinkedServers.UserCredentials();
                            DeployServerSetting destinationUserName = deploymentServer.DeployServerSettings.FirstOrDefault(x => x.Name == "Username");
                            if (destinationUserName != null && !String.IsNullOrEmpty(destinationUserName.Value))
                            {
                                userCredentials.UserName = destinationUserName.Value;
                            }

                            // The password is taken from GetPassword even when the user name was
                            // left empty because no Username value is configured.
                            userCredentials.Password = GetPassword(deploymentServer);
                            string jsonUser = DalsaTix.Common.Xml.JsonConverter.ConvertToJson(userCredentials, false, false, false);
                            WebOperationContext.Current.OutgoingRequest.Headers.Add("UserCredentials", jsonUser);

                            // This session id is an SDK session, NOT from the the original client!
                            WebOperationContext.Current.OutgoingRequest.Headers.Add("SessionId", deploymentServerSessionId);
                        }

                        // Rewinds the stream so the remote service receives the package from its
                        // first byte.
                        packageStream.Position = 0;
                        Logger.LogMessage("Before calling Compare Package", LogCategory.SdkCall);
                        Agility.Sdk.Model.SpaPackages.SpaPackageComparisonSummary2 sdkSummary = new Agility.Sdk.Model.SpaPackages.SpaPackageComparisonSummary2();
                        sdkSummary = spaPackageService.ComparePackageWithSystem(packageStream);
                        Logger.LogMessage("After calling Compare Package", LogCategory.SdkCall);
                        // A null reply keeps the empty summary created at the start of the method.
                        if (sdkSummary != null)
                        {
                            spaPackageComparisonSummary = sdkSummary.ConvertToCoreModel();
                        }
                        Logger.LogMessage("After calling convert to core model", LogCategory.SdkCall);
                    }
                }

                // Same log-off rule as the catch blocks: close the remote session if it was opened
                // for this call or if it was not a reused one.
                if (logoffApplicationSession || !usingExistingSession)
                {
                    LogOff(deploymentServerSessionId, deploymentServerUrl);
                }
            }
            catch (System.ServiceModel.ProtocolException ex)
            {
                ExceptionHandler.ProcessException(ex);
                if (logoffApplicationSession || !usingExistingSession)
                {
                    LogOff(deploymentServerSessionId, deploymentServerUrl);
                }
                throw ExceptionHandler.CreateUserException(ErrorCode.WindowsAuthFaultCurrentSessionCredentialFails);
            }
            catch (System.ServiceModel.EndpointNotFoundException ex)
            {
                ExceptionHandler.ProcessException(ex);
                if (logoffApplicationSession || !usingExistingSession)
                {
                    LogOff(deploymentServerSessionId, deploymentServerUrl);
                }
                throw ExceptionHandler.CreateUserException(ErrorCode.WindowsAuthFaultCurrentSessionCredentialFails);
            }
            catch (Exception ex)
            {
                if (logoffApplicationSession || !usingExistingSession)
                {
                    LogOff(deploymentServerSessionId, deploymentServerUrl);
                }
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return spaPackageComparisonSummary;
        }

        /// <summary>
        /// Creates the user name and password using external storage values
        /// </summary>
        /// <param name="deploymentServer"></param>
        /// <returns></returns>
        private StringCollection GetUserNameAndPasswordFromExternalStorage(DeploymentServer deploymentServer)
        {
            DeployServerSetting userNameExternalStorage = deploymentServer.DeployServerSettings.FirstOrDefault(x => x.Name == "UserNameSecret");
            DeployServerSetting passwordExternalStorage = deploymentServer.DeployServerSettings.FirstOrDefault(x => x.Name == "PasswordSecret");
            RetrieveSecureStorageHelper retrieveSecureStorageHelper = new RetrieveSecureStorageHelper();
            return retrieveSecureStorageHelper.GetTwoValuesFromExternalStorage(userNameExternalStorage.Value, passwordExternalStorage.Value);
        }

        /// <summary>
        /// [Documentation] Gets the process, forms, queues, and workflows to be deployed for the supplied spa packages.
        /// </summary>
        /// <param name="sessionId">User session id</param>
        /// <param name="spaPackageItems">Package items list of spa packages</param>
		/// <param name="includeDeviceSettings">Should device settings be included in deployment package items</param>
        /// <returns>Returns PackageDeploymentItems object containing all items to be deployed</returns>
        public PackageDeploymentItems GetDeploymentItemsForPackage(string sessionId, SpaPackageItemCollection spaPackageItems, bool includeDeviceSettings)
        {
            Core.Users.SessionValidator.ValidateSession(ref sessionId, false, AclType.ClassType_SpaPackage, PermissionType.View);
            PackageDeploymentItems packageDeploymentItems = new PackageDeploymentItems();
            try
            {
                // A null or empty item list is not an error; the device settings and web service
                // steps below still run.
                if ((spaPackageItems != null) && (spaPackageItems.Count > 0))
                {
                    foreach (var item in spaPackageItems)
                    {
                        switch (item.ItemType)
                        {
                            case SpaPackageItemType.UserExit:
                                // Associated processes are looked up without a session id; when
                                // none are found the item adds nothing.
                                ProcessIdentityCollection businessRules = InternalGetBusinessRuleAssociations(null, item);

                                if (businessRules.Count > 0)
                                {
                                    StringCollection businessRuleIds = new StringCollection();
                                    // Ids are added uniquely, so a process linked to several
                                    // business rules is listed once before its details are
                                    // populated.
                                    businessRuleIds.AddUniqueRange(businessRules.Select(a => a.Id));
                                    SpaPackageItem tempSpaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.UserExit, ItemIds = businessRuleIds };
                                    PopulateProcessDetailsForDeployment(packageDeploymentItems, tempSpaPackageItem);
                                }
                                break;
                            case SpaPackageItemType.WebService:
                                // Same expansion as for user exits, but for processes associated
                                // with custom services.
                                ProcessIdentityCollection customServices = InternalGetCustomServiceAssociations(null, item);

                                if (customServices.Count > 0)
                                {
                                    StringCollection customServiceIds = new StringCollection();
                                    customServiceIds.AddUniqueRange(customServices.Select(a => a.Id));
                                    SpaPackageItem tempSpaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.WebService, ItemIds = customServiceIds };
                                    PopulateProcessDetailsForDeployment(packageDeploymentItems, tempSpaPackageItem);
                                }
                                break;
                            case SpaPackageItemType.Process:
                                PopulateProcessDetailsForDeployment(packageDeploymentItems, item);
                                // Process items also contribute export connector deployment
                                // properties, which need the session id.
                                PopulateProcessExportConnectorDeploymentProperties(sessionId, item, packageDeploymentItems);
                                break;
                            case SpaPackageItemType.Form:
                                PopulateFormDetailsForDeployment(packageDeploymentItems, item);
                                break;
                            case SpaPackageItemType.FormTemplate:
                                PopulateFormTemplateDetailsForDeployment(packageDeploymentItems, item);
                                break;
                            case SpaPackageItemType.CaptureClassificationGroup:
                                PopulateCaptureProjectSettingsDetailsForClassificationGroup(packageDeploymentItems, item);
                                break;
                            case SpaPackageItemType.CaptureExtractionGroup:
                                PopulateCaptureProjectSettingsDetailsForExtractionGroup(packageDeploymentItems, item);
                                break;
                            // E-form processes and queues contribute nothing, and item types not
                            // named in the switch are skipped silently.
                            case SpaPackageItemType.EformProcess:
                            case SpaPackageItemType.EformQueue:
                                break;
                        }
                    }
                }

                if (includeDeviceSettings)
                {
                    // Settings are appended to the collection already on packageDeploymentItems.
                    PopulateDeviceOverridableSettings(sessionId, packageDeploymentItems.DeviceOverridableSettings);
                }
                PopulateWebServiceDetails(packageDeploymentItems.WebServices);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return packageDeploymentItems;
        }

        /// <summary>
        /// Populates the CaptureProject ExtractionSettings information for document groups into the deploymaent items.
        /// </summary>
        /// <param name="packageItem">Registered Document Groups.</param>
        /// <param name="packageDeploymentItems">Destination object to holds capture project.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public void PopulateCaptureProjectSettingsDetailsForExtractionGroup(PackageDeploymentItems packageDeploymentItems, SpaPackageItem packageItem)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("packageDeploymentItems", packageDeploymentItems);
                ArgumentValidator.ValidateForNotNull("packageItem", packageItem);
                CaptureDataExport captureProject = null;
                CaptureConfigurationReader captureConfigurationRead = new CaptureConfigurationReader();
                StringCollection distinctDocumentIds = new StringCollection();
                DocumentGroupIdentityCollection distinctDocumentGroupIds = new DocumentGroupIdentityCollection();
                // distinctDocumentIds tracks ids already seen so each document group identity is
                // created once.
                foreach (string itemId in packageItem.ItemIds)
                {
                    if (!distinctDocumentIds.Contains(itemId))
                    {
                        distinctDocumentIds.AddUniqueString(itemId);
                        DocumentGroupIdentity docGroup = new DocumentGroupIdentity { Id = itemId };
                        distinctDocumentGroupIds.AddUnique(docGroup);
                    }
                }

                SpaPackageExport export = new SpaPackageExport();
                SpaPackageExportHelper helper = new SpaPackageExportHelper();
                // The helper collects the extraction groups, which are then used to find the
                // document types to export.
                export.GetExtractionGroups(distinctDocumentGroupIds, helper);
                DocumentTypeIdentityCollection extractionDocumentTypes = export.GetDocumentTypesOfDocumentGroups(helper.ExtractionGroups);
                // Only the document type argument is supplied; classification groups and the other
                // filters are null.
                captureProject = captureConfigurationRead.Export(null, extractionDocumentTypes, null, null, false, false, packageDeploymentItems.ExcludeCaptureProjectTrainingSets);

                if (captureProject != null)
                {
                    UpdateCaptureProjectDataDetails(captureProject, packageDeploymentItems);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Populates the CaptureProject ClassificationSettings information for classification group into the deploymaent items.
        /// </summary>
        /// <param name="packageItem">Registered Classification Group.</param>
        /// <param name="packageDeploymentItems">Destination object to holds capture project.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public void PopulateCaptureProjectSettingsDetailsForClassificationGroup(PackageDeploymentItems packageDeploymentItems, SpaPackageItem packageItem)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("packageDeploymentItems", packageDeploymentItems);
                ArgumentValidator.ValidateForNotNull("packageItem", packageItem);
                CaptureDataExport captureProject = null;
                CaptureConfigurationReader captureConfigurationRead = new CaptureConfigurationReader();
                StringCollection distinctClassificationIds = new StringCollection();
                ClassificationGroupIdentityCollection distinctClassificationGroupIds = new ClassificationGroupIdentityCollection();
                foreach (string itemId in packageItem.ItemIds)
                {
                    if (!distinctClassificationIds.Contains(itemId))
                    {
                        distinctClassificationIds.AddUniqueString(itemId);
                        ClassificationGroupIdentity classifyGroup = new ClassificationGroupIdentity { Id = itemId };
                        distinctClassificationGroupIds.AddUnique(classifyGroup);
                    }
                }

                // Only the classification group argument is supplied; document types and the other
                // filters are null.
                captureProject = captureConfigurationRead.Export(distinctClassificationGroupIds, null, null, null, false, false, packageDeploymentItems.ExcludeCaptureProjectTrainingSets);
                if (captureProject != null)
                {
                    UpdateCaptureProjectDataDetails(captureProject, packageDeploymentItems);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Populates device overridable settings from capture.  If there are no settings captures this collection type will just be empty.
        /// </summary>
        /// <param name="sessionId">The agility session identifier</param>
        /// <param name="deviceOverridableSettings">Settings provided by capture</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Required")]
        public void PopulateDeviceOverridableSettings(string sessionId, DeviceOverridableSettingsCollection deviceOverridableSettings)
        {
            try
            {
                using (Core.Model.Factories.CoreServiceChannelFactory<IDevicePackageService> factoryForDevicePackageServices = Core.Model.CoreServicesCommunicator.CreateDevicePackageServiceChannelFactory())
                {
                    IDevicePackageService devicePackageService = factoryForDevicePackageServices.CreateChannel();
                    string getOverridableSettingsRequest = String.Format(CultureInfo.InvariantCulture, "{0}={1}", "session_id", sessionId);
                    using (Stream settingsStream = new MemoryStream(new UTF8Encoding().GetBytes(getOverridableSettingsRequest)))
                    {
                        GetOverridableSettingResponse overridableSettingsResponse = devicePackageService.GetOverridableSettings(settingsStream);
                        if ((overridableSettingsResponse != null) && (overridableSettingsResponse.Settings != null))
                        {
                            foreach (OverridableSetting ocSetting in overridableSettingsResponse.Settings)
                            {
                                DeviceOverridableSettings setting = new DeviceOverridableSettings();
                                setting.IsAllowUpload = ocSetting.IsAllowUpload;
                                setting.IsObscured = ocSetting.IsObscured;
                                setting.IsOverridable = ocSetting.IsOverridable;
                                setting.IsPreviewable = ocSetting.IsPreviewable;
                                setting.Name = ocSetting.Name;
                                setting.Namespace = ocSetting.Namespace;
                                setting.UploadFileExtension = ocSetting.UploadFileExtension;

                                // Every copied setting starts as unchanged, whether or not its
                                // value was encrypted.
                                setting.PasswordChanged = false;
                                // Only settings whose name ends in ".password", compared ignoring
                                // case, and that have a non-empty value are encrypted with the
                                // global security key; an empty password value is copied as is.
                                if (setting.Name.EndsWith(".password", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(ocSetting.Value))
                                {
                                    setting.Value = PasswordEncryption.Encrypt(ocSetting.Value, "<default-security-password>", GlobalSettings.SecurityKey);
                                }
                                else
                                {
                                    setting.Value = ocSetting.Value;
                                }

                                deviceOverridableSettings.Add(setting);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// [Documentation] Unlocks the package with ID or name specified in the packageMetaDataIdentity.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="packageIdentity"></param>
        public void UnlockPackageByForce(string sessionId, SpaPackageIdentity packageIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);
                Core.Users.SessionValidator.Validate(ref sessionId, false, AclType.ClassType_SpaPackage, PermissionType.Manage);
                checkIfPackageIsCheckedOut(packageIdentity);
                SpaPackageWriter spaPackageWriteAdapter = new SpaPackageWriter();
                spaPackageWriteAdapter.UnlockPackageByForce(packageIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

        }
        #endregion
    }
}
