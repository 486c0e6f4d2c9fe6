/*
 * Keeps a capture solution's server-side import connection in step with its Azure Blob Storage and
 * email import settings. HandleImportChannelImportSettings is the entry point: it prepares the
 * Azure access key, then creates a connection under a unique name from
 * GenerateImportConnectionName, rebuilds the sources of an existing one, or deletes the connection
 * when no channel is enabled. GetImportSources builds one source per enabled channel, decrypting
 * stored secrets with a vector derived from the solution id. CheckAndDeleteImportConnection and
 * CheckAndDeleteOAuthServer remove the connection and the OAuth server tied to a solution.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Email;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Server;
using System;
using System.Globalization;
using System.Linq;

namespace DalsaTix.Core.CaptureSolutions
{
    public partial class ImportChannelHelper
    {
        /// <summary>
        /// Both isImport and resource are passed through to every server write. When
        /// saveImportConnection is false, only the Azure key step runs for an enabled solution, and
        /// no connection is created or updated.
        /// </summary>
        public void HandleImportChannelImportSettings(CaptureSolution captureSolution, ResourceIdentity resource,
            ProcessIdentity process, bool saveImportConnection,bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);
            ArgumentValidator.ValidateForNotNull("process", process);

            // A solution with neither settings object is only given empty settings and nothing is
            // sent to the server. Because both objects are non-null afterwards, a later call takes
            // the normal path.
            if (IsOldCaptureSolution(captureSolution))
            {
                InitializeOldCaptureSolution(captureSolution);
                return;
            }

            var isAzureEnabled = IsAzureBlobStorageEnabled(captureSolution);
            var isEmailEnabled = IsEmailImportEnabled(captureSolution);

            // The Azure id wins over the email id. The result may be empty, in which case the
            // existence check below decides whether a new connection is built.
            var importConnectionId = GetImportConnectionId(captureSolution);

            // This runs before any connection work, so the key in the settings is in the encrypted
            // form that SetupCloudFileImportSource decrypts later.
            if (isAzureEnabled)
            {
                UpdateOrGetAzureBlobStorageKey(captureSolution.AzureBlobStorageImportSettings,
                    captureSolution.Id, isImport);
            }

            if ((isAzureEnabled || isEmailEnabled))
            {
                if (saveImportConnection)
                {
                    // The tuple's connection object is null unless a connection with
                    // importConnectionId was found. In that case the name is simply the solution
                    // name.
                    var (importConnectionName, importConnectionExists, importConnection) =
                        GenerateImportConnectionName(importConnectionId, captureSolution.Name);

                    if (!importConnectionExists)
                    {
                        // The process name defaults to the solution name only when it is empty.
                        // The change is made on the caller's object, so it is visible after the
                        // call returns.
                        process.Name = string.IsNullOrEmpty(process.Name)
                            ? captureSolution.Name
                            : process.Name;

                        // The new connection reuses importConnectionId, which may be empty here,
                        // rather than generating an id of its own.
                        var newConnection = InitializeAndGetImportConnection(resource, importConnectionId,
                            importConnectionName, process,isImport);

                        // This must follow InitializeAndGetImportConnection, because it overwrites
                        // the connector type that method set and adds the pool identity.
                        SetMultitenantConnectorSettings(newConnection, captureSolution, isAzureEnabled,
                            isEmailEnabled);

                        var importSources = GetImportSources(isAzureEnabled, isEmailEnabled,
                            captureSolution, resource, process, isImport);

                        newConnection.ImportSources.AddRange(importSources);
                        var ic = new ImportConnection();
                        new ServerWriter().AddImportConnection(newConnection, resource, false, isImport, ref ic);
                        return;
                    }

                    // This is reached only when the lookup by id found a connection, so
                    // importConnection is not null here.
                    UpdateImportConnection(captureSolution, resource, importConnectionId, isAzureEnabled,
                        isEmailEnabled, process, importConnection, isImport);
                }
            }
            else if (!string.IsNullOrEmpty(importConnectionId))
            {
                // Neither channel is enabled but an id is still recorded, so the server-side
                // connection is removed. The ids stored in the settings are left as they are.
                DeleteImportConnection(importConnectionId);
            }
        }

        public void CheckAndDeleteImportConnection(CaptureSolution captureSolution)
        {
            ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);
            // Old solutions have no settings holding an id, so there is nothing to delete.
            if (IsOldCaptureSolution(captureSolution))
            {
                return;
            }

            var connectionId = GetImportConnectionId(captureSolution);
            if (!string.IsNullOrEmpty(connectionId))
            {
                DeleteImportConnection(connectionId);
            }
        }

        public void CheckAndDeleteOAuthServer(CaptureSolution captureSolution)
        {
            ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);

            if (null == captureSolution.EmailImportSettings)
            {
                return;
            }

            // The server is deleted only when the identity exists and its Id is not empty.
            if (null != captureSolution.EmailImportSettings.OAuthServerIdentity &&
                !string.IsNullOrEmpty(captureSolution.EmailImportSettings.OAuthServerIdentity.Id))
            {
                var sw = new DalsaTix.Core.OAuthServer.OAuthServerWriter();
                var id = captureSolution.EmailImportSettings.OAuthServerIdentity;
                // The identity is cleared only after DeleteOAuthServer returns. If that call
                // throws, the solution still references the server.
                sw.DeleteOAuthServer(id);

                //Set OAuthServerId to null so nothing is saved in the solution settings.
                captureSolution.EmailImportSettings.OAuthServerIdentity = null;
            }
        }

        private static bool IsOldCaptureSolution(CaptureSolution captureSolution)
        {
            // Both objects must be null. A solution with either one present is handled as current,
            // and the other one may still be null.
            return captureSolution.AzureBlobStorageImportSettings == null &&
                   captureSolution.EmailImportSettings == null;
        }

        private static void InitializeOldCaptureSolution(CaptureSolution captureSolution)
        {
            captureSolution.AzureBlobStorageImportSettings = new AzureBlobStorageImportSettings();
            captureSolution.EmailImportSettings = new ImportChannelEmailSettings();
        }

        private static bool IsAzureBlobStorageEnabled(CaptureSolution captureSolution)
        {
            return captureSolution.AzureBlobStorageImportSettings != null &&
                   captureSolution.AzureBlobStorageImportSettings.Enabled;
        }

        private static bool IsEmailImportEnabled(CaptureSolution captureSolution)
        {
            return captureSolution.EmailImportSettings != null && captureSolution.EmailImportSettings.Enabled;
        }

        private static string GetImportConnectionId(CaptureSolution captureSolution)
        {
            // The Azure id is checked first, so when both settings carry an id, the email id is
            // ignored.
            if (captureSolution.AzureBlobStorageImportSettings != null &&
                !string.IsNullOrEmpty(captureSolution.AzureBlobStorageImportSettings.ImportConnectionId))
            {
                return captureSolution.AzureBlobStorageImportSettings.ImportConnectionId;
            }

            if (captureSolution.EmailImportSettings != null &&
                !string.IsNullOrEmpty(captureSolution.EmailImportSettings.ImportConnectionId))
            {
                return captureSolution.EmailImportSettings.ImportConnectionId;
            }

            return string.Empty;
        }

        private void SetMultitenantConnectorSettings(ImportConnection importConnection,
            CaptureSolution captureSolution, bool isAzureEnabled, bool isEmailEnabled)
        {
            // Outside multitenant deployments this changes nothing, and the connector set up by
            // InitializeAndGetImportConnection stays.
            if (ApplicationSettings.IsMultitenantDeployment)
            {
                importConnection.Settings.ConnectorType = ImportMessageConnectorType.DatabaseConnector;
                importConnection.Settings.MessageConnectorPoolIdentity = new MessageConnectorPoolIdentity();
                if (isAzureEnabled)
                {
                    importConnection.Settings.MessageConnectorPoolIdentity.Id =
                        captureSolution.AzureBlobStorageImportSettings.MessageConnectorPoolId;
                }

                // This is assigned after the Azure branch, so when both channels are enabled, the
                // email pool id is the one kept.
                if (isEmailEnabled)
                {
                    importConnection.Settings.MessageConnectorPoolIdentity.Id =
                        captureSolution.EmailImportSettings.MessageConnectorPoolId;
                }
            }
        }

        private void UpdateOrGetAzureBlobStorageKey(AzureBlobStorageImportSettings settings, string solutionId, bool isImport)
        {
            // A changed key or an import brings a plaintext key in the settings, which is
            // encrypted here. Otherwise the settings carry no usable key, and the stored value is
            // read back from the repository by solution id.
            if ((settings.AccessKeyChanged || isImport))
            {
                settings.StorageAccountAccessKey =
                    EncryptDecryptPassword(settings.StorageAccountAccessKey, solutionId, true);
            }
            else
            {
                var repository = RepositoryFactory.CreateCaptureSolutionRepository();
                settings.StorageAccountAccessKey = repository.GetAzureBlobStorageAccessKey(solutionId);
            }
        }

        private string EncryptDecryptPassword(string password, string captureSolutionId, bool shouldEncrypt)
        {
            // A null or empty secret yields an empty string without touching the cipher. An unset
            // key or password therefore reaches the source settings as empty.
            if (String.IsNullOrEmpty(password))
            {
                return string.Empty;
            }

            // The vector comes from the solution id, so a secret encrypted for one solution must
            // be decrypted with that same id.
            var initVector = PasswordEncryption.GetAesSaltValue(captureSolutionId);
            var encryptionKey = GlobalSettings.SecurityKey;

            if (!shouldEncrypt)
            {
                return PasswordEncryption.DecryptPassword(password, initVector, encryptionKey);
            }

            return PasswordEncryption.EncryptPassword(password, initVector, encryptionKey);
        }

        private void DeleteImportConnection(string importConnectionId)
        {
            if (!string.IsNullOrEmpty(importConnectionId))
            {
                new ServerWriter().DeleteImportConnection(new ImportConnectionIdentity()
                    {
                        Id = importConnectionId
                    }
                );
            }
        }

        private ImportSourceCollection GetImportSources(bool isAzureEnabled, bool isEmailEnabled,
            CaptureSolution captureSolution, ResourceIdentity resource, ProcessIdentity process,bool isImport)
        {
            var importSourceCollection = new ImportSourceCollection();
            if (isAzureEnabled)
            {
                // The Azure source is always added first. UpdateImportConnection matches sources
                // by type, so the order does not affect which ids are kept.
                var importSource = InitializeAndGetImportSource(captureSolution, resource, process,
                    ImportSourceType.CloudStorage);

                SetupCloudFileImportSource(captureSolution.Id, captureSolution.AzureBlobStorageImportSettings,
                    ref importSource, captureSolution.ProcessingMode);

                importSourceCollection.Add(importSource);
            }

            if (isEmailEnabled)
            {
                // Only MicrosoftExchange maps to ExchangeOnline. Every other provider,
                // Office365Email included, gets the plain Mail source type.
                var sourceType = captureSolution.EmailImportSettings.ProviderType ==
                                 ImportChannelProvider.MicrosoftExchange
                    ? ImportSourceType.ExchangeOnline
                    : ImportSourceType.Mail;

                var importSource = InitializeAndGetImportSource(captureSolution, resource,
                    process, sourceType);
                SetupEmailImportSource(captureSolution.Id, captureSolution.EmailImportSettings,
                    ref importSource);
                // Because && binds tighter than ||, an Office365Email source is always added. Any
                // other provider's source is added only when an OAuth server identity with a
                // non-empty id is set, so without one the email channel contributes no source.
                if (captureSolution.EmailImportSettings.OAuthServerIdentity != null &&
                    !string.IsNullOrEmpty(captureSolution.EmailImportSettings.OAuthServerIdentity.Id) &&
                    captureSolution.EmailImportSettings.ProviderType != ImportChannelProvider.Office365Email ||
                    captureSolution.EmailImportSettings.ProviderType == ImportChannelProvider.Office365Email)
                {
                    importSourceCollection.Add(importSource);
                }
            }

            return importSourceCollection;
        }

        /// <summary>
        /// The connection keeps its identity; its sources are rebuilt from the solution's current
        /// settings, each one keeping the id of the existing source of the same type.
        /// </summary>
        private void UpdateImportConnection(CaptureSolution captureSolution, ResourceIdentity resource, string importConnectionId,
            bool isAzureEnabled, bool isEmailEnabled, ProcessIdentity process, ImportConnection importConnection, bool isImport)
        {
            SetMultitenantConnectorSettings(importConnection, captureSolution, isAzureEnabled, isEmailEnabled);
            importConnection.Identity.Id = importConnectionId;
            importConnection.Active = true;
            importConnection.LastModifiedResource = resource;

            var importSources = GetImportSources(isAzureEnabled, isEmailEnabled, captureSolution, resource, process, isImport);
            foreach (var importSource in importSources)
            {
                // The first existing source of the same type donates its identity. New sources
                // with no match keep the fresh GUID from InitializeAndGetImportSource.
                var existing = importConnection.ImportSources.FirstOrDefault(s => s.ImportSourceType == importSource.ImportSourceType);
                if (existing != null)
                {
                    importSource.Identity = existing.Identity;
                }

                importSource.ImportConnectionIdentity = importConnection.Identity;
            }

            // Clearing before adding drops any existing source whose type is no longer produced,
            // such as the Azure source after the Azure channel was disabled.
            importConnection.ImportSources.Clear();
            importConnection.ImportSources.AddRange(importSources);
            new ServerWriter().UpdateImportConnection(importConnection, resource, false, isImport);
        }

        /// <summary>
        /// A new active source of the given type that starts a new job of the solution's process
        /// for each import.
        /// </summary>
        private ImportSource InitializeAndGetImportSource(CaptureSolution captureSolution, ResourceIdentity resource,
            ProcessIdentity process, ImportSourceType importSourceType)
        {
            var importSource = new ImportSource
            {
                Active = true,
                Identity = new ImportSourceIdentity
                {
                    Id = BinaryConverter.GenerateGuid(),
                    Name = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", captureSolution.Name, importSourceType)
                },
                ImportSourceType = (short)importSourceType,
                LastModifiedResource = resource
            };
            importSource.DestinationMapping.CreateJobType = (short)CreateJobType.CreateNewJob;
            importSource.DestinationMapping.CreateJobProcess = process;
            return importSource;
        }

        private void SetupEmail(dynamic emailObj)
        {
            emailObj.Body.RuleType = RuleEditorType.ImportMessageData;
            emailObj.Body.RuleInputs = new RuleInputCollection();

            var from = new Recipient() {EmailTarget = "no-reply@ta.import"};
            emailObj.FromField.Add(from);
            emailObj.Subject.RuleInputs = new RuleInputCollection();
            emailObj.Subject.RuleType = RuleEditorType.ImportMessageData;
        }

        private void SetupCloudFileImportSource(string solutionId, AzureBlobStorageImportSettings settings,
            ref ImportSource importSource, CaptureSolutionProcessingMode processingMode)
        {
            var cloudFileImportSourceSettings = new CloudFileImportSourceSettings
            {
                CloudFolderUrl = settings.BlobContainerUrl,
                Password = EncryptDecryptPassword(settings.StorageAccountAccessKey, solutionId, false),
                PasswordChanged = true,
                StorageAccessKey = EncryptDecryptPassword(settings.StorageAccountAccessKey, solutionId, false),
                StorageAccount = settings.StorageAccountName,
                StorageType = CloudFileStorageType.MicrosoftAzureBlobStorage,
                UserName = settings.StorageAccountName,
                WatchedFolder = settings.BlobContainerUrl,
                NormalizeImages = true
            };

            // Only BestMatch selects detection mode 0. Every other processing mode uses the
            // trigger-file convention described below.
            if (processingMode == CaptureSolutionProcessingMode.BestMatch)
            {
                // best matching
                cloudFileImportSourceSettings.FileDetectionMode = 0;
            }
            else
            {
                // normal = perfectly matched files with filename.trigger convention
                cloudFileImportSourceSettings.FileDetectionMode = 1;
                cloudFileImportSourceSettings.TriggerFileMode = 1;
            }

            // The parameter is passed by ref, but only its Settings property is replaced; the
            // caller's object keeps its identity and destination mapping.
            importSource.Settings = cloudFileImportSourceSettings;
        }

        private void SetupEmailImportSource(string solutionId, ImportChannelEmailSettings settings,
            ref ImportSource importSource)
        {
            var emailImportSourceSettings = new EmailImportSourceSettings
            {
                Host = settings.HostServer,
                PollFolderName = settings.Folder,
                PollSubfolders = settings.IncludeSubFolders,
                UserName = settings.MailBox,
                Password = EncryptDecryptPassword(settings.Password, solutionId, false),
                PasswordChanged = true,
                Mode = (short) 0,
                MaxConcurrentPollSize = (short) 1,
                SSL = 0,
                Port = Convert.ToInt32(settings.Port, CultureInfo.InvariantCulture),
                PollCycleInSeconds = 5,
                CredentialStorageType = CredentialStorageType.ApplicationSpecific,
                OAuthServer = settings.OAuthServerIdentity
            };

            // Only DeleteEmails removes messages. Every other action keeps them and moves them to
            // MoveToFolder, which may be unset.
            if (settings.PostProcessingAction == ImportChannelPostProcessingAction.DeleteEmails)
            {
                emailImportSourceSettings.KeepMessageOnServer = false;
            }
            else
            {
                emailImportSourceSettings.KeepMessageOnServer = true;
                emailImportSourceSettings.ProcessedFolderName = settings.MoveToFolder;
            }

            importSource.Settings = emailImportSourceSettings;
        }

        private ImportConnection InitializeAndGetImportConnection(ResourceIdentity resource, string importConnectionId,
            string importConnectionName, ProcessIdentity process,bool isImport)
        {
            var importConnection = new ImportConnection()
            {
                Active = true,
                Identity = new ImportConnectionIdentity()
                {
                    Id = importConnectionId,
                    Name = importConnectionName
                },
                LastModifiedResource = resource
            };

            importConnection.Settings.ConnectionMode = 1;
            
            // Multitenant connections get no connector entries here.
            // SetMultitenantConnectorSettings adds the pool identity they use instead.
            if (ApplicationSettings.IsMultitenantDeployment)
            {
                importConnection.Settings.ConnectorType = ImportMessageConnectorType.DatabaseConnector;
            }
            else
            {
                SetupImportMessageConnector(importConnection.Settings);
            }

            return importConnection;
        }

        private void SetupImportMessageConnector(ImportConnectionSettings settings)
        {
            var connector = new ImportMessageConnector
            {
                Active = true,
                Identity =
                {
                    Id = BinaryConverter.GenerateGuid(),
                    Name = Agility.Common.Strings.GetString(StringName.DefaultImportMessageConnector)
                },
                MessageConnectionUrl =
                    "http://localhost:25086/" //Make import connection valid by adding invalid connector.
            };
            // The connector is added to whatever the new settings object already holds; each call
            // adds one connector with a fresh GUID.
            settings.MessageConnectorCollection.Add(connector);
        }

        private (string importConnectionName, bool importConnectionExists, ImportConnection importConnection) GenerateImportConnectionName(
            string importConnectionId, string solutionName)
        {
            ImportConnection importConnection = null;
            var importConnectionExists = false;
            var importConnectionName = solutionName;
            // This counter supplies the numeric suffixes, starting at 1 for the first name after
            // the bare solution name.
            short counter = 1;

            var reader = new ServerReader();
            try
            {
                // check if a connection already exists and return it
                importConnection = reader.GetImportConnection(new ImportConnectionIdentity()
                {
                    Id = importConnectionId
                });
                importConnectionExists = true;
                return (importConnectionName, importConnectionExists, importConnection);
            }
            catch (UserException e)
            {
                // Only this one error code is treated as no match; any other UserException
                // propagates to the caller.
                if ((int)e.ErrorCode == -2147198130)
                {
                    importConnectionExists = false;
                }
                else
                {
                    throw;
                }
            }

            // otherwise find an appropriate name
            do
            {
                try
                {
                    new ServerReader().GetImportConnection(new ImportConnectionIdentity()
                    {
                        Name = importConnectionName
                    });
                    importConnectionExists = true;
                    // Suffixes are always appended to the bare solution name, never to the
                    // previous candidate, so "Invoices_1" is followed by "Invoices_2", not
                    // "Invoices_1_2".
                    importConnectionName = string.Format("{0}_{1}", solutionName, counter++);
                }

                catch (UserException e)
                {
                    if ((int)e.ErrorCode == -2147198130)
                    {
                        importConnectionExists = false;
                    }
                    else
                    {
                        throw;
                    }
                }
            } while (importConnectionExists);

            // On this path the exists flag is always false and the connection is always null,
            // which is what sends the caller to create a new connection.
            return (importConnectionName, importConnectionExists, importConnection);
        }
    }
}
