using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.CloudOCR;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.CloudOCR;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.RecentItems;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Resource;
using DalsaTix.Integration.Common.Xml;

namespace DalsaTix.Core.Server
{
    using DalsaTix.Core.CustomSecureStorage;

    using Model.BusinessRules;
    using Model.Processes;

    public partial class ServerWriter
    {
        #region EXTENDED_ATTRIBUTES[Import Connections]

        /// <summary>
        /// Deletes the import connection.
        /// </summary>
        /// <param name="importConnectionToDelete">The import connection to delete.</param>
        public void DeleteImportConnection(ImportConnectionIdentity importConnectionToDelete)
        {
            ArgumentValidator.ValidateForNotNull("importConnectionToDelete", importConnectionToDelete);

            using (var scope = TransactionFactory.CreateTransaction())
            {
                // The connection and its integration references are removed in one transaction, so
                // references never outlive the connection, and a failed reference delete keeps the
                // connection.
                RepositoryFactory.CreateServerRepository().DeleteImportConnection(importConnectionToDelete);
                var integrationWriter = new IntegrationWriter();
                integrationWriter.DeleteIntegrationReferences(importConnectionToDelete.Id);
                scope.Complete();
            }
        }

        #endregion

        #region EXTENDED_ATTRIBUTES[ServerSettings]

        /// <summary>
        /// Forces all users to change password on next logon.
        /// </summary>
        public void ForceAllUsersToChangePasswordOnNextLogon(ResourceIdentity resource)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().ForceAllUsersToChangePasswordOnNextLogon(resource);
                scope.Complete();
            }
        }

        /// <summary>
        /// Updates the status for FederatedAuthentication in the server settings
        /// </summary>
        public void UpdateFederatedAuthenticationSetting(bool useFederatedAuthentication)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().UpdateFederatedAuthenticationSetting(useFederatedAuthentication);
                scope.Complete();
            }
        }

        /// <summary>
        /// Updates the upgrade time stamp.
        /// </summary>
        /// <param name="upgradeStamp">The upgrade stamp.</param>
        public void UpdateUpgradeTimestamp(string upgradeStamp)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().UpdateUpgradeTimestamp(upgradeStamp);
                scope.Complete();
            }
        }

        /// <summary>
        /// Sets the security key.
        /// </summary>
        /// <param name="securityKey">The security key.</param>
        public void SetSecurityKey(string securityKey)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                // The setting name string selects which server setting receives the value.
                RepositoryFactory.CreateServerRepository().UpdateServerSettingsWithNewKey("SecurityKey", securityKey);
                scope.Complete();
            }
        }

        /// <summary>
        /// Updates the telemetry API key value if it's passed
        /// </summary>
        public void UpdateTelemetryAPIKey(string telemetryAPIKeyValue)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().UpdateServerSettingsWithNewKey("TelemetryAPIKey", telemetryAPIKeyValue);
                scope.Complete();
            }
        }

        /// <summary>
        /// Updates the AI Proxy service API Key value if it is passed
        /// </summary>
        public void UpdateAIProxyServiceAPIKey(string aiProxyServiceAPIKeyValue)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().UpdateServerSettingsWithNewKey("AIProxyServiceAPIKey", aiProxyServiceAPIKeyValue);
                scope.Complete();
            }
        }

        /// <summary>
        /// Updates the use security key for resource passwords.
        /// </summary>
        /// <param name="useSecurityKeyForResourcePasswords">if set to <c>true</c> [use security key for resource passwords].</param>
        /// <param name="updateUseSecurityKeyValue">True to update y flag otherwise false, when its false other input parameters are ignored</param>
        /// <param name="oldSecurityKey">Old security key in plain text</param>
        /// <remarks>
        /// 1. We should update the flag before converting the password as we want to decrypt with new algo
        /// 2. we need to set the "change password on next logon" during the toggle to use  SecurityKeyForResourcePasswords
        /// </remarks>
        /// <param name="validatePasswordUpdatesPending">If this paramerter set as true, then method will validate if UpdateUseSecurityKeyForResourcePasswords is pending for the resource or not</param>
        public void UpdateUseSecurityKeyForResourcePasswords(bool useSecurityKeyForResourcePasswords, bool updateUseSecurityKeyValue, string oldSecurityKey, bool validatePasswordUpdatesPending)
        {
            // Callers that have already checked for pending password changes pass false to avoid
            // running the same check twice.
            if (validatePasswordUpdatesPending)
            {
                ValidateIfResourcesPasswordUpdatePending();
            }

            using (var scope = TransactionFactory.CreateTransaction())
            {
                var resourceWriter = new ResourceWriter();
                // Per the remarks, the change-password flag is set on resources before the
                // key-usage setting is changed. Both are in one transaction, so neither is kept if
                // the other fails.
                resourceWriter.UpdateChangePasswordOnNextLogOn();

                RepositoryFactory.CreateServerRepository().UpdateUseSecurityKeyForResourcePasswords(useSecurityKeyForResourcePasswords, updateUseSecurityKeyValue, oldSecurityKey);
                scope.Complete();
            }
        }

        private void ValidateIfResourcesPasswordUpdatePending()
        {
            /*
                   * Logic
                   * 1. if any resource password update is pending (checked by looking at UPDATE_PWD_ON_NEXT_LOGON flag), then an error listing the pending resourceNames is raised
                   *            2. In case if no update is pending nothing is raised
                   */
            var resourceReader = new ResourceReader();
            var resources = resourceReader.GetResourcesWithChangePasswordOnNextLogOn();
            // Any resource still flagged for a password change blocks the operation. The error
            // lists every such resource name, one per line.
            if (resources.Count > 0)
            {
                var resourceNames = resources.Select(x => x.Name).ToList();
                string resourceNameCSV = string.Join("\n", resourceNames);
                throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ChangePasswordOnNextLogon), resourceNameCSV));
            }
        }

        /// <summary>
        /// Updates the Cloud ExtractClient Secret Key value if it is passed
        /// </summary>
        public void UpdateCloudClientSecretKey(string cloudClientSecretKeyValue)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().UpdateServerSettingsWithNewKey("CloudExtractClientSecret", cloudClientSecretKeyValue);
                scope.Complete();
            }
        }

        /// <summary>
        /// Generates a new security key.
        /// </summary>
        /// <param name="updateArtefactsToUseNewKey">if set to <c>true</c> all the artefacts will be updated to use the new key.</param>
        public void GenerateNewSecurityKey(bool updateArtefactsToUseNewKey)
        {
            // The key is generated outside the scope. It is written below whether or not existing
            // artefacts are re-encrypted.
            var newSecurityKey = CryptoHelper.GenerateSecurityKey();

            using (var scope = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();

                // Re-encryption is skipped when no key is set yet, because there is nothing
                // encrypted with an old key. In that case the new key simply replaces the setting.
                if (updateArtefactsToUseNewKey && !String.IsNullOrEmpty(GlobalSettings.SecurityKey))
                {
                    bool useSecurityKeyForResourcePasswords = serverRepository.GetSystemSettings().ServerSettings.UseSecurityKeyForResourcePasswords;

                    if (useSecurityKeyForResourcePasswords)
                    {
                        ValidateIfResourcesPasswordUpdatePending();
                    }

                    // The old key is read inside the scope before it is overwritten below. The
                    // re-encryption needs both keys.
                    var oldSecurityKey = serverRepository.GetSecurityKey();
                    UpdateSecurityKeyForExistingArtefactItems(oldSecurityKey, newSecurityKey, useSecurityKeyForResourcePasswords, serverRepository);
                }

                // The new key is stored only after all re-encryption steps, all in the same
                // transaction, so a failure leaves both the key and the data on the old values.
                serverRepository.UpdateServerSettingsWithNewKey("SecurityKey", newSecurityKey);

                // In Cloud OCR mode the forms are not touched.
                if (!DalsaTix.Common.Configuration.ApplicationSettings.IsInCloudOCRMode)
                {
                    RepositoryFactory.CreateFormRepository().UpdateLastModifiedDateOfAllForms();
                }

                scope.Complete();
            }
        }

        /// <summary>
        /// Generates a new security keys and update in CEBPM settings.
        /// </summary>
        public void GenerateAndUpdateThinClientSecurityKeys()
        {
            // Two separately generated keys, one for SecurityKey and one for AuthKey.
            var securityKey = CryptoHelper.GenerateSecurityKey();
            var authKey = CryptoHelper.GenerateSecurityKey();

            using (var scope = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                // The settings are kept as one XML document. Both keys are written into it and
                // saved in a single update, so they are replaced together.
                var xml = serverRepository.GetCEBPMSettingsXml();

                var xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.LoadXml(xml);
                XmlHelper.UpdateSettingValue(xmlDoc, @"//CEBPM_Settings/ThinClientServer_Settings/ThinClientGeneralSettings/setting[@name='SecurityKey']", securityKey);
                XmlHelper.UpdateSettingValue(xmlDoc, @"//CEBPM_Settings/ThinClientServer_Settings/ThinClientGeneralSettings/setting[@name='AuthKey']", authKey);
                serverRepository.UpdateCEBPMSettings(xmlDoc.OuterXml);

                scope.Complete();
            }
        }

        /// <summary>
        /// Generates a new session Id for debugging mode.
        /// </summary>
        public void GenerateRecoveryModeSessionId()
        {
            // Each call replaces the previous recovery-mode session id, so an earlier id no longer
            // matches the stored one.
            var sessionId = BinaryConverter.GenerateGuid();

            using (var scope = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                serverRepository.UpdateServerSettingsWithNewKey("RecoveryModeSessionId", sessionId);
                scope.Complete();
            }
        }

        /// <summary>
        /// Registers machine on DalsaTix.
        /// </summary>
        public Machine RegisterMachine(Machine machine, ServiceType serviceType)
        {
            // RequiresNew gives the registration its own transaction. It commits even if a
            // caller's ambient transaction later rolls back.
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.RequiresNew))
            {
                Machine result = RepositoryFactory.CreateServerRepository().RegisterMachine(machine, serviceType);
                scope.Complete();
                return result;
            }
        }

        #endregion

        #region EXTENDED_ATTRIBUTES[Logging]

        /// <summary>
        /// Updates rule logging configuration
        /// </summary>
        public void UpdateLoggingConfig(RuleLoggingConfig logging)
        {
            // Suppress runs the update outside any ambient transaction. It is neither part of nor
            // undone by a caller's rollback.
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateServerRepository().UpdateLoggingConfig(logging);
                scope.Complete();
            }
        }

        #endregion

        /// <summary>
        /// Updates forms internal last modified date
        /// </summary>
        public void UpdateFormsInternalLastModifiedDate()
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().UpdateFormsInternalLastModifiedDate();
                scope.Complete();
            }
        }

        #region EXTENDED_ATTRIBUTES[RecentItems]
        public void DeleteRecentItems(ResourceIdentity resourceIdentity)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().DeleteRecentItems(resourceIdentity);
                scope.Complete();
            }
        }

        public void DeleteRecentItem(RecentItemIdentity recentItemIdentity)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().DeleteRecentItem(recentItemIdentity);
                scope.Complete();
            }
        }

        public void SaveRecentItem(ResourceIdentity resourceIdentity, RecentItem recentItem)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().SaveRecentItem(resourceIdentity, recentItem);
                scope.Complete();
            }
        }
        #endregion

        #region EXTENDED_ATTRIBUTES[Machines]

        /// <summary>
        /// Sets machine service status as active or inactive.
        /// </summary>
        /// <param name="isActive">if set to <c>true</c> machine service is active.</param>
        /// <param name="serviceType">The service type.</param>
        /// <param name="machineName">The machine name.</param>
        public void SetMachineStatus(bool isActive, ServiceType serviceType, string machineName)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().SetMachineStatus(isActive, serviceType, machineName);
                scope.Complete();
            }
        }

        #endregion

        #region EXTENDED_ATTRIBUTES[DocumentTypeCustomZoom]

        /// <summary>
        /// Adds the custom zoom.
        /// </summary>
        /// <param name="documentTypeCustomZoom">The document type custom zoom.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        public DocumentTypeCustomZoom AddDocumentTypeCustomZoom(DocumentTypeCustomZoom documentTypeCustomZoom,
            ResourceIdentity resourceIdentity, bool isImport, bool overwrite)
        {
            DocumentTypeCustomZoom documentCustomZoom = null;
            using (var scope = TransactionFactory.CreateTransaction())
            {
                // The repository result is returned after the scope completes and is disposed.
                documentCustomZoom =  RepositoryFactory.CreateServerRepository().AddDocumentTypeCustomZoom(documentTypeCustomZoom,
                     resourceIdentity, isImport, overwrite);
                scope.Complete();
            }
            return documentCustomZoom;
        }

        /// <summary>
        /// Updates the custom zoom.
        /// </summary>
        /// <param name="documentTypeCustomZoom">The document type custom zoom.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        public void UpdateDocumentTypeCustomZoom(DocumentTypeCustomZoom documentTypeCustomZoom, ResourceIdentity resourceIdentity)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                // This path always passes false for the third repository argument.
                RepositoryFactory.CreateServerRepository().UpdateDocumentTypeCustomZoom(documentTypeCustomZoom,
                    resourceIdentity, false);
                scope.Complete();
            }
        }

        /// <summary>
        /// Deletes the custom zoom.
        /// </summary>
        /// <param name="documentTypeId">The document type id.</param>
        public void DeleteDocumentTypeCustomZoom(string documentTypeId)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().DeleteDocumentTypeCustomZoom(documentTypeId);
                scope.Complete();
            }
        }
        #endregion

        #region EXTENDED_ATTRIBUTES[Import Connection associated resource]

        /// <summary>
        /// Updates the integration references for import connections.
        /// </summary>
        /// <param name="importConnectionIdentities">The import connection identities.</param>
        public void UpdateIntegrationReferencesForImportConnections(ImportConnectionIdentityCollection importConnectionIdentities)
        {
            ArgumentValidator.ValidateForNotNull("importConnectionIdentities", importConnectionIdentities);

            // Each connection is handled in its own call with no scope around the loop. A failure
            // partway leaves earlier connections already updated.
            foreach (ImportConnectionIdentity item in importConnectionIdentities)
            {
                // Import sources are re-read from the server for each identity, so only the
                // identity needs to be supplied by the caller.
                var importSources = new ServerReader().GetImportSources(item.Id);
                var importConnection = new ImportConnection()
                {
                    Identity = item,
                    ImportSources = importSources
                };

                // reset the previous integration reference and reinsert integration references
                UpdateIntegrationReferencesForImportConnection(importConnection);
            }
        }

        #endregion

        #region EXTENDED_ATTRIBUTES[Request token]

        /// <summary>
        /// Adds the collection of request tokens into the [REQUEST_TOKENS] table.
        /// No input parameters are passed to the stored procedure.
        /// </summary>
        /// <returns>String collection of request tokens GUID formatted strings.</returns>
        public StringCollection AddRequestTokens()
        {
            // This initial collection is replaced by the repository result.
            StringCollection requestTokens = new StringCollection();
            using (var scope = TransactionFactory.CreateTransaction())
            {
                requestTokens = RepositoryFactory.CreateServerRepository().AddRequestTokens();
                scope.Complete();
            }

            return requestTokens;
        }


        /// <summary>
        /// Adds a single request token into the [REQUEST_TOKENS] table.
        /// No input parameters are passed to the stored procedure.
        /// </summary>
        /// <returns>String GUID formatted unique request token.</returns>
        public string AddRequestToken()
        {
            // The empty string is returned only if the repository call throws before assignment,
            // which then propagates anyway.
            string requestToken = string.Empty;
            using (var scope = TransactionFactory.CreateTransaction())
            {
                requestToken = RepositoryFactory.CreateServerRepository().AddRequestToken();
                scope.Complete();
            }

            return requestToken;
        }


        /// <summary>
        /// Deletes the request token from the [REQUEST_TOKENS] table.
        /// </summary>
        /// <param name="requestToken">The request token to delete.</param>
        public bool DeleteRequestToken(string requestToken)
        {
            // A null or empty token is rejected before a transaction is opened.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("requestToken", requestToken);
            bool isDeleted = false;
            using (var scope = TransactionFactory.CreateTransaction())
            {
                // The result reports whether a matching token was deleted.
                isDeleted = RepositoryFactory.CreateServerRepository().DeleteRequestToken(requestToken);
                scope.Complete();
            }

            return isDeleted;
        }
        /// <summary>
        /// Deletes selected number of request tokens exceeded time out minutes in REQUEST_TOKENS table.
        /// </summary>
        /// <param name="requestTokenTimeoutIntervalInMinutes">The request token timeout interval in minutes.</param>
        public void DeleteRequestTokensExceededTimeout(int requestTokenTimeoutIntervalInMinutes)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                // The interval is given in minutes.
                RepositoryFactory.CreateServerRepository().DeleteRequestTokensExceededTimeout(requestTokenTimeoutIntervalInMinutes);
                scope.Complete();
            }
        }
        #endregion

        #region EXTENDED_ATTRIBUTES[Custom Authentication]

        /// <summary>
        /// Saves the custom security storage processes settings.
        /// </summary>
        /// <param name="customSecureStorageProcesses">custom secure storage processes</param>
        public void SaveCustomSecurityStorageSettings(CustomSecureStorageProcesses customSecureStorageProcesses)
        {
            ArgumentValidator.ValidateForNotNull("customSecureStorageProcesses", customSecureStorageProcesses);
            // Rotation happens only when the save process has an Id or a Name. Otherwise the call
            // returns without changing anything.
            if (!string.IsNullOrEmpty(customSecureStorageProcesses.SaveSecurityKeyProcess.Id) || !string.IsNullOrEmpty(customSecureStorageProcesses.SaveSecurityKeyProcess.Name))
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                bool useSecurityKeyForResourcePasswords = serverRepository.GetSystemSettings().ServerSettings.UseSecurityKeyForResourcePasswords;

                // With resource passwords tied to the key, rotation is refused while any resource
                // still has a pending password change. Re-encrypting on top of that pending state
                // is not attempted.
                if (useSecurityKeyForResourcePasswords)
                {
                    ValidateIfResourcesPasswordUpdatePending();
                }

                string newSecurityKey = CryptoHelper.GenerateSecurityKey();
                //get old security key
                var oldSecurityKey = serverRepository.GetSecurityKey();

                JobVariable saveableVariable = new JobVariable();
                saveableVariable.Id = newSecurityKey;
                saveableVariable.Value = newSecurityKey;

                //set the security key using custom process
                CustomSecureStorageHelper customSecureStorageHelper = new CustomSecureStorageHelper();
                // The new key is handed to the custom save process before any transaction opens.
                // If a later step throws, the database rolls back but whatever that process stored
                // stays. The old key therefore remains the one the database rows are encrypted
                // with.
                customSecureStorageHelper.SetSecurityKeyUsingCustomProcess(customSecureStorageProcesses.SaveSecurityKeyProcess, saveableVariable);

                using (var scope = TransactionFactory.CreateTransaction())
                {
                    //set the custom process for retrieve security key as this is required for testing if the key is retrieved successfully.
                    //If set fails due to any reason old process is kept intact
                    ServerReader serverReader = new ServerReader();
                    var serverSettings = serverReader.GetServerSettings();
                    // These values come from the in-memory settings rather than the database read,
                    // because the cache update below needs them on the settings object.
                    serverSettings.ProductVersionDetails = GlobalSettings.ServerSettings.ProductVersionDetails; // the action from user needed them for server settings update (in the next step)
                    serverSettings.AuthenticationProviders = GlobalSettings.ServerSettings.AuthenticationProviders;
                    serverSettings.IsSourceControlEnabled = GlobalSettings.ServerSettings.IsSourceControlEnabled;

                    // backup the old retrieve processes
                    CustomSecureStorageProcesses backup = new CustomSecureStorageProcesses();
                    if (serverSettings.ServerEntity.CustomSecureStorageProcesses != null)
                    {
                        backup.RetrieveDBConnectionProcess = serverSettings.ServerEntity.CustomSecureStorageProcesses.RetrieveDBConnectionProcess;
                        backup.RetrieveCredentialsProcess = serverSettings.ServerEntity.CustomSecureStorageProcesses.RetrieveCredentialsProcess;
                        backup.RetrieveSecurityKeyProcess = serverSettings.ServerEntity.CustomSecureStorageProcesses.RetrieveSecurityKeyProcess;
                        backup.SaveSecurityKeyProcess = serverSettings.ServerEntity.CustomSecureStorageProcesses.SaveSecurityKeyProcess;
                        backup.ExternalKeyStorage = serverSettings.ServerEntity.CustomSecureStorageProcesses.ExternalKeyStorage;
                    }
                    else
                    {
                        serverSettings.ServerEntity.CustomSecureStorageProcesses = new CustomSecureStorageProcesses();
                    }
                    // update the new retreive process
                    serverSettings.ServerEntity.CustomSecureStorageProcesses.RetrieveSecurityKeyProcess = customSecureStorageProcesses.RetrieveSecurityKeyProcess;
                    // The cache briefly holds the new retrieve process so
                    // GetSecurityKeyUsingCustomProcess runs against it. The finally block below
                    // puts the previous processes back whether the test succeeds or throws.
                    GlobalSettings.UpdateServerSettingsCache(serverSettings);

                    string key = string.Empty;
                    try
                    {
                        // test the new retreive process
                        key = customSecureStorageHelper.GetSecurityKeyUsingCustomProcess(customSecureStorageProcesses.RetrieveSecurityKeyProcess);
                    }
                    finally
                    {
                        // revert to the old retrieve process in the cache
                        serverSettings.ServerEntity.CustomSecureStorageProcesses = backup;
                        GlobalSettings.UpdateServerSettingsCache(serverSettings);
                    }

                    // The round trip must return exactly the key that was just saved. Otherwise
                    // nothing is re-encrypted and the stored processes are left unchanged.
                    if (key != newSecurityKey)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.UnableToRetrieveSecurityKey);
                    }

                    //even if there is an exception from subsequent operation, the transaction is waiting to be completed so variables/sites with old key will remain intact
                    UpdateSecurityKeyForExistingArtefactItems(oldSecurityKey, newSecurityKey, useSecurityKeyForResourcePasswords, serverRepository);

                    //change the last modified date of forms
                    RepositoryFactory.CreateFormRepository().UpdateLastModifiedDateOfAllForms();

                    // update the new save process and also the new retrieve process
                    serverRepository.UpdateServerSettingsWithCustomProcesses(customSecureStorageProcesses);

                    scope.Complete();
                }
            }
        }

        #endregion

        #region EXTENDED_ATTRIBUTES[QuickApps]


        /// <summary>
        /// Updates a QuickApps process settings.
        /// </summary>
        /// <param name="allowedProcess">Allowed process Object.</param>
        /// <param name="quickAppProcessSettings">QuickApps process settings.</param>
        /// <param name="associatedBusinessRule">Associated business rule.</param>
        public void UpdateQuickAppProcessSettings(AllowedProcess allowedProcess, QuickAppProcessSettings quickAppProcessSettings, BusinessRuleIdentity associatedBusinessRule)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().UpdateQuickAppProcessSettings(allowedProcess, quickAppProcessSettings, associatedBusinessRule);
                scope.Complete();
            }
        }

        #endregion

        #region EXTENDED_ATTRIBUTES[Task Core - Machine Service Monitoring]

        /// <summary>
        /// Updates machines' IsActive column status based on retentionInterval
        /// </summary>
        /// <param name="currentDateTime">Current date time.</param>
        /// <param name="inactiveMachineRetentionInterval">The inactiveMachine retention intervale in minutes</param>
        public void UpdateInactiveMachinesBasedOnRetentionInterval(DateTime currentDateTime, short inactiveMachineRetentionInterval)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                // The retention interval is in minutes and is measured against the supplied time
                // rather than the clock, so callers control the reference point.
                RepositoryFactory.CreateServerRepository().UpdateInactiveMachinesBasedOnRetentionInterval(currentDateTime, inactiveMachineRetentionInterval);
                scope.Complete();
            }
        }

        #endregion

        #region EXTENDED_ATTRIBUTES[CloudOCR]

        public void DeleteTimedOutOcrResults()
        {
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // Complete only marks the scope. The commit happens when the using block disposes,
                // after the blob loop below. Because Complete was already called, an exception
                // thrown while removing a blob still lets the rows be deleted on dispose, and the
                // blobs after it in the collection are not removed.
                AzureBlobsCollection blobCollection = RepositoryFactory.CreateServerRepository().DeleteTimedOutOcrResults();
                scope.Complete();

                //Deleting the blobs from the Azure storage
                CloudOCRHelper cloudOCRHelper = new CloudOCRHelper();
                foreach (AzureBlobs blob in blobCollection)
                {
                    // Each result may have neither, one or both blob ids. Blank or whitespace ids
                    // are skipped.
                    if (!string.IsNullOrWhiteSpace(blob.PerfectedImageBlobId))
                    {
                        cloudOCRHelper.RemoveFromBlobStorage(blob.PerfectedImageBlobId);
                    }

                    if (!string.IsNullOrWhiteSpace(blob.GeneratedPdfBlobId))
                    {
                        cloudOCRHelper.RemoveFromBlobStorage(blob.GeneratedPdfBlobId);
                    }
                }
            }
        }
        #endregion

        #region EXTENDED_ATTRIBUTES[Worker Tasks]
        /// <summary>
        /// Updates the worker task status.
        /// </summary>
        public void UpdateWorkerTaskStatus(WorkerTaskType workerTaskType, WorkerTaskActiveStatus workerTaskActiveStatus)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().UpdateWorkerTaskStatus(workerTaskType, workerTaskActiveStatus);
                scope.Complete();
            }
        }
        #endregion

        #region EXTENDED_ATTRIBUTES[Private methods]

        /// <summary>
        /// Updates the security key for existing artefact items.
        /// </summary>
        /// <param name="oldSecurityKey">The old security key.</param>
        /// <param name="newSecurityKey">The new security key.</param>
        /// <param name="useSecurityKeyForResourcePasswords">Flag to UseSecurityKeyForResourcePasswords</param>
        /// <param name="serverRepository">The server repository.</param>
        private void UpdateSecurityKeyForExistingArtefactItems(string oldSecurityKey, string newSecurityKey, bool useSecurityKeyForResourcePasswords, IServerRepository serverRepository)
        {
            //1. first update the flag irrespective of the change old vs new
            //2. set the ChangePasswordOnNextLogon flag to true and decrypt old values using old key
            if (useSecurityKeyForResourcePasswords)
            {
                // The pending-password check was already done by the callers, so false is passed
                // here. updateUseSecurityKeyValue is false, so the stored flag itself is left as
                // is, and the old key is used to decrypt the existing passwords.
                UpdateUseSecurityKeyForResourcePasswords(useSecurityKeyForResourcePasswords, false, oldSecurityKey, false);
            }

            // re-encrypt the variables with new key.
            RepositoryFactory.CreateVariableRepository().UpdateSecureServerVariableValuesWithNewSecurityKey(oldSecurityKey, newSecurityKey);

            // re-encrypts the integration connection password with the new key
            RepositoryFactory.CreateIntegrationRepository().EncryptIntegrationSitesPassword(oldSecurityKey, newSecurityKey);

            // Re-encrypt the linked connections password with the new key
            RepositoryFactory.CreateLinkedServerRepository().EncryptLinkedServersPassword(oldSecurityKey, newSecurityKey);

            // Re-encrypt the export connectors password with the new key
            RepositoryFactory.CreateExportConnectorRepository().EncryptExportConnectorMappings(oldSecurityKey, newSecurityKey);

            // Re-encrypt the OAuthServerRepository password and secrets with the new key
            var oAuthServerRepository = RepositoryFactory.CreateOAuthServerRepository();
            // Both OAuth servers and OAuth clients hold encrypted values, so each is re-encrypted
            // separately.
            oAuthServerRepository.EncryptOAuthServers(oldSecurityKey, newSecurityKey);
            oAuthServerRepository.EncryptOAuthClients(oldSecurityKey, newSecurityKey);

            // re-encrypt the resources GIT details with the new key
            RepositoryFactory.CreateResourceRepository().EncryptResourcesGITDetails(oldSecurityKey, newSecurityKey);

            // Re-encrypt the Authentication provider password and Client Secret with the new key
            RepositoryFactory.CreateSecurityRepository().EncryptAuthenticationProviders(oldSecurityKey, newSecurityKey);

            // re-encrypt the import connection password with the new key
            serverRepository.EncryptImportConnectionsPassword(oldSecurityKey, newSecurityKey);

            // re-encrypt the web services password with the new key
            serverRepository.EncryptWebServicesPassword(oldSecurityKey, newSecurityKey);

            // re-encrypt the SMTP email password with the new key
            serverRepository.EncryptSmtpEmailPassword(oldSecurityKey, newSecurityKey);

            //Re-encrypt the deployment server password with the new key
            RepositoryFactory.CreateSpaPackageRepository().EncryptDeploymentServerPassword(oldSecurityKey, newSecurityKey);

            //Re-encrypts the jwt certificate passowrd of restful nodelets
            RepositoryFactory.CreateNodeRepository().UpdateJWTCertificatePasswordForRestfulNode(oldSecurityKey, newSecurityKey);

            //Re-encrypts the capture solution shared locations with new owner RCAs
            RepositoryFactory.CreateCaptureSolutionRepository().EncryptWithNewSecurityKey(oldSecurityKey, newSecurityKey);
        }
        #endregion
    }
}
