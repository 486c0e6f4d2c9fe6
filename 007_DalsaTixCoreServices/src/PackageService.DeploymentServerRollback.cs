/*
 * Builds the custom-service part of a package export and rolls back a package on a remote
 * deployment server. On export, group identities can be expanded into their member services, and
 * services and groups are loaded into the shared export helper. Package categories, server
 * variables, web service references and protected-item entries are then added from what the helper
 * holds. On rollback, the code logs on to the deployment server with either Windows authentication
 * or a user name and password. It then sends the converted rollback log over an SDK channel and
 * returns the session id, logging the session off only if the rollback fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.Logging;
using DalsaTix.Core.SpaPackage;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Variables;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Users;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Server;

namespace DalsaTix.Core.Services
{
    public partial class PackageService : DefaultServiceBehavior, IPackageService
    {
        /// <summary>
        /// Mutates both spaPackage.Data and spaPackageExportHelper. The steps run in order: expand
        /// groups, load services and groups into the helper, then derive categories, variables, web
        /// services and protection from the helper's contents.
        /// </summary>
        private void HandleCustomServicesAndGroupsAssociationExport(DalsaTix.Core.Model.SpaPackages.SpaPackage spaPackage, SpaPackageExportHelper spaPackageExportHelper, SpaPackageExport spaPackageExport, ProtectedItemCollection protectedCustomServices, bool shouldExportEntireCustomServiceGroups)
        {
            // Returns early only when all sources are empty. The helper may already hold groups
            // even though the package lists no group identities.
            if (spaPackage.Data.CustomServiceGroupIdentities.Count == 0 && spaPackageExportHelper.CustomServiceGroups.Count == 0 && spaPackage.Data.CustomServiceIdentities.Count == 0)
                return;

            // Both collections stay empty unless entire groups are exported; they are only read
            // inside the shouldExportEntireCustomServiceGroups branches.
            VariableCollection customServiceServerVariables = new VariableCollection();
            WebServiceCollection customServiceWebServices = new WebServiceCollection();

            if (shouldExportEntireCustomServiceGroups)
            {
                // Collects the ids of the package's listed groups. These are resolved into the
                // custom services those groups contain.
                StringCollection groupIds = new StringCollection();
                groupIds.AddRange(spaPackage.Data.CustomServiceGroupIdentities.Select(x => x.Id).ToList());

                CustomServiceIdentityCollection customServiceIdsInGroups = new CustomActivityType.CustomActivityTypeReader().GetCustomServicesInGroups(groupIds);
                // Must run before GetCustomServices below, so that services found only through
                // their group are exported too.
                spaPackage.Data.CustomServiceIdentities.AddUniqueRange(customServiceIdsInGroups);
            }

            spaPackageExport.GetCustomServices(spaPackage.Data.CustomServiceIdentities, spaPackageExportHelper);
            // Groups are loaded only when the package lists group identities, but the loop further
            // down still walks whatever groups the helper holds.
            if (spaPackage.Data.CustomServiceGroupIdentities.Count > 0)
            {
                spaPackageExport.GetCustomServiceGroups(spaPackage.Data.CustomServiceGroupIdentities, spaPackageExportHelper);
            }

            if (shouldExportEntireCustomServiceGroups)
            {
                // Variables of the current server and the web service references are each fetched
                // once here. Each group is then matched against these in-memory lists by category
                // id rather than queried again.
                customServiceServerVariables = new ServerReader().GetServerVariables(new ServerIdentity { Id = GlobalSettings.ServerId, Name = GlobalSettings.ServerName }, new ServerVariablesFilter());
                customServiceWebServices = new ServerReader().GetWebServiceReferencesToExport();
            }

            // For example, groups with categories A and B add both categories to the package. With
            // entire-group export they also pull in every server variable and web service whose
            // category id is A or B.
            foreach (var customServiceGroup in spaPackageExportHelper.CustomServiceGroups)
            {
                spaPackage.Data.Categories.AddUniqueCategory(customServiceGroup.Category);

                if (shouldExportEntireCustomServiceGroups)
                {
                    AddCustomServiceAssociatedServerVariables(spaPackageExportHelper, customServiceServerVariables, customServiceGroup.Category.Id);
                    AddCustomServiceAssociatedWebServiceReferences(spaPackageExportHelper, customServiceWebServices, customServiceGroup.Category.Id);
                }
            }

            // Categories of all exported services are added too, covering services whose category
            // is not a group in the helper.
            spaPackage.Data.Categories.AddUniqueRange(spaPackageExportHelper.CustomServices.Select(c => c.Category).ToList());

            // Runs last because it reads the helper's CustomServices, which are loaded by the
            // calls above.
            AddProtectedCustomServices(spaPackage, spaPackageExportHelper, protectedCustomServices);
        }

        /// <summary>
        /// Selects the variables whose Category.Id equals categoryId exactly and merges them into
        /// the helper through AddUniqueRange.
        /// </summary>
        private void AddCustomServiceAssociatedServerVariables(SpaPackageExportHelper spaPackageExportHelper, DalsaTix.Core.Model.Variables.VariableCollection serverVariables, string categoryId)
        {
            List<Variable> associatedVariables = serverVariables.Where<Variable>(v => v.Category.Id == categoryId).ToList();
            spaPackageExportHelper.ServerVariables.AddUniqueRange(associatedVariables);
        }

        /// <summary>
        /// Same matching as for variables, but on each web service's CategoryIdentity.Id, merged
        /// through AddUniqueData.
        /// </summary>
        private void AddCustomServiceAssociatedWebServiceReferences(SpaPackageExportHelper spaPackageExportHelper, DalsaTix.Core.Model.References.WebServices.WebServiceCollection webServices, string categoryId)
        {
            List<WebService> associatedWebServices = webServices.Where<WebService>(ws => ws.CategoryIdentity.Id == categoryId).ToList();
            spaPackageExportHelper.WebServices.AddUniqueData(associatedWebServices);
        }

        /// <summary>
        /// Adds a protected-item entry of type CustomService for each protected id that matches an
        /// exported service. A protected id with no matching exported service adds nothing. Null or
        /// empty inputs skip the whole step.
        /// </summary>
        private void AddProtectedCustomServices(DalsaTix.Core.Model.SpaPackages.SpaPackage spaPackage, SpaPackageExportHelper spaPackageExportHelper, ProtectedItemCollection protectedCustomServices)
        {
            if (spaPackageExportHelper.CustomServices != null && spaPackageExportHelper.CustomServices.Count > 0 && protectedCustomServices != null && protectedCustomServices.Count > 0)
            {
                foreach (ProtectedItem protectedCustomService in protectedCustomServices)
                {
                    foreach (CustomService customService in spaPackageExportHelper.CustomServices)
                    {
                        if (protectedCustomService.Id == customService.Identity.Id)
                        {
                            ProtectedItem protectedItem = new ProtectedItem(customService.Identity.Id, SpaPackageItemType.CustomService);
                            spaPackage.Data.ProcessExportOption.ProtectedItems.Add(protectedItem);
                            // Stops scanning services once this protected id has matched.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On success the session stays open and its id goes back to the caller; on failure it is
        /// logged off before the exception is rethrown.
        /// </summary>
        private string RollbackPackageInDeploymentServer(DeploymentServer deploymentServer, RollbackLog rollbackLog)
        {
            string sessionId = String.Empty;

            // Copies the server id into the log only when it is non-empty, so an existing id in
            // the log is not cleared by an empty one.
            if (!string.IsNullOrEmpty(deploymentServer.ServerIdentity.Id))
            {
                rollbackLog.DeploymentServerIdentity.Id = deploymentServer.ServerIdentity.Id;
            }

            // A "Username" setting that exists with an empty value selects Windows logon. A
            // missing setting or a non-empty value takes the credentials path; for example, with
            // no such setting the credentials logon runs with UserId left unset.
            var username = deploymentServer.DeployServerSettings.FirstOrDefault(x => x.Name == "Username");
            if (username != null && string.IsNullOrEmpty(username.Value))// it means login with windows login
            {
                Session2 loginResult = LogOnWithWindowsAuthenticationIntoDeploymentServer(deploymentServer.URL);
                sessionId = loginResult.SessionId;
            }
            else// username is present already
            {
                Session loginResult = LogOnWithUserCredentialsIntoDeploymentServer(deploymentServer);
                sessionId = loginResult.SessionId;
            }

            // The session obtained by either logon path authorises the rollback call on the
            // deployment server. If that call fails, the session is logged off here, since the
            // caller never receives its id.
            try
            {
                InternalRollbackPackageInDeploymentServer(sessionId, deploymentServer.URL, rollbackLog);
            }
            catch
            {
                LogOff(sessionId, deploymentServer.URL);
                throw;
            }

            return sessionId;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "For logging")]
        private Session2 LogOnWithWindowsAuthenticationIntoDeploymentServer(string deploymentServerURL)
        {
            Session2 result = null;
            // The Windows logon and the rollback call use CreateBinding with the same flag values
            // (false, true, false). The credentials logon passes false for all three.
            using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IWindowsUserService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkWindowsUserServiceChannelFactory(deploymentServerURL, (Binding)CaptureRuntimeProcessor.CreateBinding(deploymentServerURL, false, true, false)))
            {
                Agility.Sdk.Model.Interfaces.Services.IWindowsUserService userService = sdkServiceChannelFactory.CreateChannel();
                // The scope makes this channel the current operation context for the logon call
                // made inside it.
                using (new OperationContextScope((IContextChannel)userService))
                {
                    // Same logon protocol value as the credentials path uses.
                    short logonProtocol = 5;
                    Logger.LogMessage("Before calling Windows Authentication", LogCategory.Debug);
                    result = userService.LogOnWithWindowsAuthentication(logonProtocol, true);
                    Logger.LogMessage("After calling Windows Authentication", LogCategory.Debug);
                }
            }
            return result;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "For logging")]
        private Session LogOnWithUserCredentialsIntoDeploymentServer(DeploymentServer deploymentServer)
        {
            Session result = null;
            using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IUserService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(deploymentServer.URL, (Binding)CaptureRuntimeProcessor.CreateBinding(deploymentServer.URL, false, false, false)))
            {
                Agility.Sdk.Model.Interfaces.Services.IUserService userService = sdkServiceChannelFactory.CreateChannel();
                using (new OperationContextScope((IContextChannel)userService))
                {
                    UserIdentityWithPassword userIdentityWithPassword = new UserIdentityWithPassword();

                    // Repeats the setting lookup done by the caller; UserId is assigned only for a
                    // non-empty value.
                    var username = deploymentServer.DeployServerSettings.FirstOrDefault(x => x.Name == "Username");
                    if (username != null && !string.IsNullOrEmpty(username.Value))
                    {
                        userIdentityWithPassword.UserId = username.Value;
                    }

                    // The password comes back from GetPassword as plain text and goes into the
                    // request object unchanged.
                    var plainTextPassword = GetPassword(deploymentServer);

                    userIdentityWithPassword.Password = plainTextPassword;
                    userIdentityWithPassword.LogOnProtocol = 5;
                    Logger.LogMessage("Before calling with username and password", LogCategory.Debug);
                    result = userService.GetSessionWithPassword(userIdentityWithPassword);
                    Logger.LogMessage("After calling with username and password", LogCategory.Debug);
                }
            }

            return result;
        }

        /// <summary>
        /// Changes the caller's log object: the id set in RollbackPackageInDeploymentServer is
        /// nulled here, so the caller sees no deployment server identity after this call.
        /// </summary>
        private void InternalRollbackPackageInDeploymentServer(string deploymentServerSessionId, string deploymentServerURL, RollbackLog coreRollbackLog)
        {
            // no need to send the deployment server Identities
            coreRollbackLog.DeploymentServerIdentity = null;

            using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IPackageService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkPackageServiceChannelFactory(deploymentServerURL, (Binding)CaptureRuntimeProcessor.CreateBinding(deploymentServerURL, false, true, false)))
            {
                Agility.Sdk.Model.Interfaces.Services.IPackageService packageService = sdkServiceChannelFactory.CreateChannel();
                using (new OperationContextScope((IContextChannel)packageService))
                {
                    // The core rollback log is converted into the SDK's rollback model, which the
                    // remote package service accepts with the session id.
                    Agility.Sdk.Model.Package.RollbackLog rollbackLog = new Agility.Sdk.Model.Package.RollbackLog();
                    rollbackLog.ConvertFromCoreModel(coreRollbackLog);
                    packageService.RollbackPackage(deploymentServerSessionId, rollbackLog);
                }
            }
        }
    }
}
