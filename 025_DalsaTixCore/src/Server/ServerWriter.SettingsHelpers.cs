/*
 * Private helpers that ServerWriter uses when saving server settings. InternalUpdateServerSettings
 * first checks the password hashing algorithm. It then works out which resources need a default
 * password, gives ids to named separation profiles and gives scan VRS profiles a default access
 * entry. Inside one transaction it reads the stored settings and hands their license API keys back
 * to the caller. It then saves the new settings, writes access tokens for separation and PDF
 * profiles and applies default passwords. RemoveFromSettings takes a business rule out of the
 * QuickApps allowed processes and saves only that section.
 */
using System;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Transactions;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Utilities;

using DalsaTix.Core.Model.Activities;

using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Documents;

using DalsaTix.Core.Tenants;


using DalsaTix.Core.ImportExport;
using System.Diagnostics.CodeAnalysis;

using System.Collections.Concurrent;
using Agility.Common.Validation;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.Interfaces.Capture;
using System.Security.Cryptography.X509Certificates;


namespace DalsaTix.Core.Server
{
    /// <summary>
    /// Writer interactions with the server
    /// </summary>
    public partial class ServerWriter
    {
        #region Private Methods

        /// <summary>
        /// Only NotAssigned is rejected; every other enum value passes this check.
        /// </summary>
        private void ValidateUnSupportedPasswordHashingAlgorithm(PasswordHashingAlgorithm algorithm)
        {
            if (algorithm == PasswordHashingAlgorithm.NotAssigned)
            {
                throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.NotSupportedPasswordHashingAlgorithm));
            }
        }

        private void RemoveFromSettings(BusinessRuleIdentity businessRuleIdentity, ResourceIdentity resourceIdentity)
        {
            ServerReader serverReader = new ServerReader();
            // Only the QuickApps section is read, and only that section is written back.
            ServerSettings2 serverSettings2 = serverReader.GetServerSettings3((int)ServerSettingsSection.QuickAppsSettings);

            // FindIndex returns the first match, so only one entry with this id is removed and any
            // duplicates stay.
            int index = serverSettings2.ServerSettings.ServerEntity.QuickAppsSettings.AllowedProcesses.FindIndex(allowedProcess => (allowedProcess.Id == businessRuleIdentity.Id));

            // When the rule is not listed, nothing is written.
            if (index != -1)
            {
                serverSettings2.ServerSettings.ServerEntity.QuickAppsSettings.AllowedProcesses.RemoveAt(index);

                ServerWriter serverWriter = new ServerWriter();
                // The removal is saved through a new writer, with resourceIdentity passed as the
                // caller.
                serverWriter.UpdateServerSettings4(serverSettings2, resourceIdentity, ServerSettingsSection.QuickAppsSettings);
            }
        }

        private void InternalUpdateServerSettings(ServerSettings serverSettings, ResourceIdentity callerResource, bool isImport, ref LicenseAPIKeyCollection oldLicenseAPIKeys)
        {
            #region Argument Validation

            ArgumentValidator.ValidateForNotNull("serverSettings", serverSettings);
            // Runs before any change is made, so a NotAssigned algorithm leaves settings, ids and
            // passwords untouched.
            ValidateUnSupportedPasswordHashingAlgorithm(serverSettings.ServerEntity.PasswordHashingAlgorithm);

            #endregion


            // Password needs to be changed in case PasswordHashingAlgorithm changed
            bool isUpdateDefaultPassword;

            // Validate if the caller has permission to change main settings password or not
            UserSummaryCollection resourcesToBeUpdatedWithDefaultPassword = this.GetResourcesToBeUpdatedWithDefaultPassword(serverSettings, callerResource, out isUpdateDefaultPassword);

            // Generate ids for separation profiles that have a name but no id.

            var separationProfiles = serverSettings?.ServerEntity?.CaptureProfiles?.SeparationProfiles;
            // The null-conditional Count is null for a missing collection, and null > 0 is false,
            // so the loop is skipped.
            if (separationProfiles?.Count > 0)
            {
                foreach (var separationProfile in separationProfiles)
                {
                    // Only profiles with a name and no id get a GUID. A profile with neither keeps
                    // its empty id.
                    if (string.IsNullOrEmpty(separationProfile.Identity.Id) && !string.IsNullOrEmpty(separationProfile.Identity.Name))
                    {
                        // Ids are generated here, before the save, so
                        // AddCaptureProfileAccessTokens later receives a real id for new named
                        // profiles.
                        separationProfile.Identity.Id = BinaryConverter.GenerateGuid();
                    }
                }
            }
            // Add in User site functional resource access token for Scan VRS pages.
            var scanVrsProfiles = serverSettings?.ServerEntity?.CaptureProfiles?.ScanVrsProfiles;
            if (scanVrsProfiles?.Count > 0)
            {
                foreach (var scanVrsProfile in scanVrsProfiles)
                {
                    // Apply default of Functional View Toolbar and Scan Page with Everyone full control on create
                    if (scanVrsProfile.FunctionalAccess.Count == 0)
                    {
                        // The default is added only when FunctionalAccess is empty, so existing
                        // entries are never merged or replaced.
                        var resourcePermission = new ResourcePermission();
                        resourcePermission.ResourceIdentity = new ResourceIdentity
                        {
                            Id = "7DF43CCDF24611D2804B00104B71BD15",
                            ResourceType = ResourceType.AccessRole,
                            Name = "Everyone"
                        };
                        // It grants full control to the access role named Everyone.
                        resourcePermission.PermissionType = PermissionType.FullControl;
                        scanVrsProfile.FunctionalAccess.Add(resourcePermission);
                    }
                }
            }
            // Complete is reached only after every step below succeeds. An exception leaves the
            // scope without completing, so reads, saves and password updates commit together or
            // not at all.
            using (var transactionScope = TransactionFactory.CreateTransaction())
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();

                ServerSettings2 existingServerSettings = new ServerSettings2();
                // The stored settings are read before the save, so the keys captured below are the
                // ones in place before this update.
                existingServerSettings.ServerSettings = serverRepository.GetServerSettings(true);

                // Keys with a null or empty id get a GUID, so every key is saved with an id.
                foreach (LicenseAPIKey licenseAPIKey in serverSettings.ServerEntity.LicenseAPIKeys)
                {
                    if (String.IsNullOrEmpty(licenseAPIKey.Id))
                    {
                        licenseAPIKey.Id = BinaryConverter.GenerateGuid();
                    }
                }

                // Handed back to the caller through the ref parameter, taken from the settings as
                // they were before the save.
                oldLicenseAPIKeys = existingServerSettings.ServerSettings.ServerEntity.LicenseAPIKeys;

                // Clear the payload before saving
                serverSettings.ServerEntity.DefaultPasswordForChangedHashingAlgorithm = null;

                // isImport is forwarded unchanged to the repository.
                serverRepository.UpdateServerSettings(serverSettings, isImport);
                var captureProfiles = serverSettings.ServerEntity.CaptureProfiles;
                var separationProfileCollection = captureProfiles.SeparationProfiles;
                var pdfProfileCollection = captureProfiles.PdfGenerationProfiles;

                // Tokens are written for every separation profile after the main save, including
                // profiles whose tokens were not changed.
                foreach (var separationProfile in separationProfileCollection)
                {
                    // Add default resource access tokens to profiles that have none.
                    AddDefaultResourceAccessTokensForCaptureProfiles(separationProfile.ResourceAccessTokens);

                    // The profile id used here may be the one generated earlier in this method.
                    serverRepository.AddCaptureProfileAccessTokens(separationProfile.Identity.Id, separationProfile.ResourceAccessTokens);
                }

                foreach (var pdfProfile in pdfProfileCollection)
                {
                    AddDefaultResourceAccessTokensForCaptureProfiles(pdfProfile.ResourceAccessTokens);
                    serverRepository.AddCaptureProfileAccessTokens(pdfProfile.Identity.Id, pdfProfile.ResourceAccessTokens);
                }

                // The flag was set by GetResourcesToBeUpdatedWithDefaultPassword, so passwords are
                // reset only when it decided they must be.
                if (isUpdateDefaultPassword)
                {
                    UpdateResourcesWithDefaultPassword(resourcesToBeUpdatedWithDefaultPassword);
                }

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Helper method to add defaults for resource access token only if the count is zero.
        /// <para>
        /// This applies to Separation profiles and PDF Generation profiles.
        /// </para>
        /// </summary>
        /// <param name="resourceAccessTokens">Collection of ResourceAccess tokens to add to.</param>
        private void AddDefaultResourceAccessTokensForCaptureProfiles(ResourceAccessCollection resourceAccessTokens)
        {
            // A collection that already has any entry is left untouched. Only an empty one gets
            // the single default grant.
            if (resourceAccessTokens.Count == 0)
            {
                var resourceAccess = new ResourceAccess();
                // This is the same role id as the Everyone entry given to scan VRS profiles. Here
                // it is given a Grant access type with full control and no name.
                resourceAccess.ResourceIdentity = new ResourceIdentity { Id = "7DF43CCDF24611D2804B00104B71BD15", ResourceType = ResourceType.AccessRole };
                resourceAccess.AccessType = AccessType.Grant;
                resourceAccess.PermissionType = PermissionType.FullControl;
                resourceAccessTokens.Add(resourceAccess);
            }
        }

        #endregion Private Methods
    }
}
