/*
 * Writes export connectors and their document-type mappings through the export connector
 * repository, with each public write running inside a transaction created with
 * TransactionScopeOption.Required. The transaction is completed only after the repository call
 * returns. An import first matches the stored connector, named by the configuration's first entry,
 * against the entries' program IDs and versions. Unless overwrite is true, it then resolves each
 * entry's process and document type and looks for existing mappings. The writes follow in one
 * transaction: the connector is updated, each entry's mapping is deleted when overwriting, and
 * each entry's mapping is added, all through RetryHandler.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Transactions;

namespace DalsaTix.Core.Capture.Export
{
    /// <summary>
    /// Has no fields; each public method gets its repositories from RepositoryFactory when called,
    /// and an import shares one set of them across its helpers.
    /// </summary>
    public class ExportConnectorWriter
    {
        /// <summary>
        /// The null check runs before the transaction opens, so a null connector throws without
        /// reaching the repository. Complete is reached only when the repository call returns, so a
        /// throw leaves the transaction uncompleted when the using block disposes it.
        /// </summary>
        public void AddExportConnector(ExportConnector exportConnector)
        {
            ArgumentValidator.ValidateForNotNull(ParamName.exportConnector.ToString(), exportConnector);

            using (var transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateExportConnectorRepository().AddExportConnector(exportConnector);

                transaction.Complete();
            }
        }

        /// <summary>
        /// Also called once per connector by UpdateConnector during an import, where its scope is
        /// opened inside the import's own transaction and under RetryHandler.
        /// </summary>
        public void UpdateExportConnector(ExportConnector exportConnector)
        {
            ArgumentValidator.ValidateForNotNull(ParamName.exportConnector.ToString(), exportConnector);

            using (var transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateExportConnectorRepository().UpdateExportConnector(exportConnector);

                transaction.Complete();
            }
        }

        public void DeleteExportConnector(ExportConnectorIdentity exportConnectorIdentity)
        {
            ArgumentValidator.ValidateForNotNull(ParamName.exportConnectorIdentity.ToString(), exportConnectorIdentity);

            using (var transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateExportConnectorRepository().DeleteExportConnector(exportConnectorIdentity);

                transaction.Complete();
            }
        }

        /// <summary>
        /// Only the mapping collection and the process are null-checked;
        /// rollbackExportConnectorMappings goes to the repository as given.
        /// </summary>
        public void SaveExportConnectorMappings(ExportConnectorDocTypeMappingCollection mappingCollection, ProcessIdentity processIdentity, ExportConnectorMappingCollection rollbackExportConnectorMappings)
        {
            ArgumentValidator.ValidateForNotNull(ParamName.mappingCollection.ToString(), mappingCollection);
            ArgumentValidator.ValidateForNotNull(ParamName.processIdentity.ToString(), processIdentity);

            using (var transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateExportConnectorRepository().SaveExportConnectorMappings(mappingCollection, processIdentity, rollbackExportConnectorMappings);

                transaction.Complete();
            }
        }

        /// <summary>
        /// overwrite has three cases. Null looks up existing mappings and throws if any entry
        /// already has one, otherwise it proceeds as true. False resolves processes and document
        /// types but tolerates existing mappings and skips deletion. True skips the lookups and
        /// deletes each entry's mapping before adding it. The final bool is also passed to the
        /// repository's AddMapping.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need to refactor")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to refactor")]
        public void ImportConnectorConfiguration(ExportConnectorConfigurationCollection exportConnectorConfiguration, bool? overwrite)
        {
            ArgumentValidator.ValidateForNotNull(ParamName.exportConnectorConfiguration.ToString(), exportConnectorConfiguration);
            var exportConnectorRepository = RepositoryFactory.CreateExportConnectorRepository();
            var processRepository = RepositoryFactory.CreateProcessRepository();
            var reader = new CaptureConfigurationReader();
            // Must run before the lookups below, because it points every entry at the stored
            // connector's identity and versions. PopulateProcessDocType, the mapping comparison
            // and GetConnectors all read those values.
            CheckProgIdAndVersionMatches(exportConnectorConfiguration, exportConnectorRepository);

            var existingExportConnectors = new List<ExportConnector>();
            var existingProcessIdentities = new ProcessIdentityCollection();
            var existingDocumentTypes = new DocumentTypeCollection();
            // These lookups run outside the transaction. Besides filling the lists, they copy
            // stored process and document type names into the entries' identities and throw when a
            // process or document type is not found.
            if (!overwrite.HasValue || !overwrite.Value)
            {
                PopulateProcessDocType(exportConnectorConfiguration, existingExportConnectors, existingProcessIdentities, existingDocumentTypes, exportConnectorRepository, processRepository, reader, overwrite);
                if (!overwrite.HasValue)
                {
                    // A null overwrite has passed the duplicate check by this point, so it
                    // continues as an overwrite.
                    overwrite = true;
                }
            }

            using (var transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // All three steps run inside this one scope, and Complete is reached only if each
                // of them returns.
                UpdateConnector(exportConnectorConfiguration);
                if (overwrite.Value)
                {
                    // Deletion is keyed by each entry's process, document type and connector
                    // identity.
                    DeleteMapping(exportConnectorConfiguration, exportConnectorRepository);
                }
                AddMapping(exportConnectorConfiguration, exportConnectorRepository, overwrite.Value);

                transaction.Complete();
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to refactor")]
        private void PopulateProcessDocType(
          ExportConnectorConfigurationCollection exportConnectorConfiguration,
          List<ExportConnector> existingExportConnectors,
          ProcessIdentityCollection existingProcessIdentities,
          DocumentTypeCollection existingDocumentTypes,
          IExportConnectorRepository exportConnectorRepository,
          IProcessRepository processRepository,
          CaptureConfigurationReader reader,
          bool? overwrite)
        {
            // Set when any entry already has a mapping for the same connector Id under its
            // document type and process; one match is enough.
            var mappingExists = false;
            exportConnectorConfiguration.ForEach(x =>
            {
                // ExportConnectors
                ExportConnector savedConnector = exportConnectorRepository.GetExportConnector(x.ExportConnectorMapping.ConnectorIdentity);
                // Looks the connector up by the identity CheckProgIdAndVersionMatches assigned, so
                // every entry fetches the same connector.
                existingExportConnectors.Add(savedConnector);

                // ProcessIdentity
                ProcessExists(x.ProcessIdentity, processRepository, ref existingProcessIdentities);

                // DocumentTypeIdentity
                DocumentTypeExists(x.DocumentTypeIdentity, ref existingDocumentTypes, reader);

                var existingMapping = exportConnectorRepository.GetExportConnectorMappings(x.DocumentTypeIdentity, x.ProcessIdentity);
                // A mapping counts only when its connector Id matches; mappings of other
                // connectors for the same document type and process are ignored.
                if (existingMapping.Count > 0 && existingMapping.Find(mapping => mapping.ConnectorIdentity.Id == x.ExportConnectorMapping.ConnectorIdentity.Id) != null)
                {
                    mappingExists = true;
                }
            });

            // Only a null overwrite rejects duplicates; false also reaches this check but
            // continues. The error carries the code's message without naming the entry.
            if (mappingExists && !overwrite.HasValue)
            {
                var errorDescription = new StringBuilder();
                errorDescription.Append(ErrorStrings.GetErrorString(ErrorCode.ExportConnectorMappingAlreadyExist));

                throw new UserException(ErrorCode.ExportConnectorMappingAlreadyExist, errorDescription.ToString());
            }
        }


        /// <summary>
        /// When the document type is found, its stored name is copied into the entry's identity; a
        /// null result leaves the name unchanged and adds nothing. A UserException from the reader
        /// is replaced with the incorrect document type message.
        /// </summary>
        private void DocumentTypeExists(DocumentTypeIdentity documentTypeIdentity, ref DocumentTypeCollection existingDocumentTypes, CaptureConfigurationReader reader)
        {
            try
            {
                var documentType = reader.GetDocumentType(documentTypeIdentity);
                if (documentType != null)
                {
                    documentTypeIdentity.Name = documentType.Identity.Name;

                    // Deduplicates by Id, so entries sharing a document type add it once.
                    if (existingDocumentTypes.Find(doc => doc.Identity.Id == documentTypeIdentity.Id) == null)
                    {
                        existingDocumentTypes.Add(documentType);
                    }
                }
            }
            catch (UserException)
            {
                throw new UserException(Strings.GetString(StringName.IncorrectDocumentTypeIdMessage));
            }
        }

        /// <summary>
        /// Overwrites the entry's process name with the stored one and records the identity through
        /// AddUnique. Any UserException from the summary lookup is replaced with the incorrect
        /// process message.
        /// </summary>
        private void ProcessExists(ProcessIdentity processIdentity, IProcessRepository processRepository, ref ProcessIdentityCollection existingProcessIdentities)
        {
            try
            {
                var existingProcess = processRepository.GetProcessSummary(processIdentity, false, true);
                processIdentity.Name = existingProcess.Identity.Name;
                existingProcessIdentities.AddUnique(existingProcess.Identity);
            }
            catch (UserException)
            {
                throw new UserException(Strings.GetString(StringName.IncorrectProcessIdMessage));
            }
        }

        /// <summary>
        /// Looks the connector up only by the first entry's name, using a new identity that carries
        /// just that name. The other entries are not checked against it, but all of them are
        /// pointed at it afterwards.
        /// </summary>
        private void CheckProgIdAndVersionMatches(ExportConnectorConfigurationCollection exportConnectorConfiguration, IExportConnectorRepository exportConnectorRepository)
        {
            ArgumentValidator.ValidateForNotNull(ParamName.exportConnectorConfiguration.ToString(), exportConnectorConfiguration);

            var exportConnectorIdentity = new ExportConnectorIdentity();
            exportConnectorIdentity.Name = exportConnectorConfiguration[0].ExportConnectorMapping.ConnectorIdentity.Name;
            var exportConnector = exportConnectorRepository.GetExportConnector(exportConnectorIdentity);

            if (exportConnector == null)
            {
                throw new UserException(Strings.GetString(StringName.ConnectorNotFoundMessage));
            }

            // Program IDs must match ignoring case, and a stored version older than the entry's is
            // rejected, while equal or newer stored versions pass. For example, stored 2.1 with
            // entry 2.0 passes, and stored 2.0 with entry 2.1 fails.
            if (!exportConnector.ReleaseProgId.Equals(exportConnectorConfiguration[0].ReleaseProgId, StringComparison.OrdinalIgnoreCase)
                || isVersionOlderThan(exportConnector.ReleaseVersion, exportConnectorConfiguration[0].ReleaseVersion)
                || !exportConnector.SetupProgId.Equals(exportConnectorConfiguration[0].SetupProgId, StringComparison.OrdinalIgnoreCase)
                || isVersionOlderThan(exportConnector.SetupVersion, exportConnectorConfiguration[0].SetupVersion))
            {
                throw new UserException(Strings.GetString(StringName.ConnectorModuleNotSameAsSpecifiedMessage));
            }

            foreach (var connector in exportConnectorConfiguration)
            {
                // assign ExportConnectorId in preparation for insert in ExportConnectorStep of export connector configuration
                connector.ExportConnectorMapping.ConnectorIdentity = exportConnector.Identity;

                // Entries then carry the stored versions, so GetConnectors writes back the stored
                // versions rather than the imported ones.
                connector.ReleaseVersion = exportConnector.ReleaseVersion;
                connector.SetupVersion = exportConnector.SetupVersion;
            }
        }

        /// <summary>
        /// Returns true when version1 is lower than version2, comparing the dot-separated parts as
        /// integers from left to right and reading missing parts as 0. For example, 1.2 against
        /// 1.10 compares 1 with 1, then 2 with 10, and returns true; 1.0 against 1 compares equal
        /// and returns false. A part that is not an integer makes int.Parse throw FormatException.
        /// </summary>
        private bool isVersionOlderThan(string version1, string version2)
        {
            string[] ver1Strings = version1.Split('.');
            string[] ver2Strings = version2.Split('.');

            int maxLength = Math.Max(ver1Strings.Length, ver2Strings.Length);

            for (int i = 0; i < maxLength; i++)
            {
                int num1 = (i < ver1Strings.Length) ? int.Parse(ver1Strings[i].Trim(), System.Globalization.CultureInfo.CurrentCulture) : 0;
                int num2 = (i < ver2Strings.Length) ? int.Parse(ver2Strings[i].Trim(), System.Globalization.CultureInfo.CurrentCulture) : 0;

                if (num1 < num2)
                {
                    return true; // is older
                }
                else if (num1 > num2)
                {
                    // The first higher part decides the result and later parts are not compared,
                    // so 2.0 against 1.9 returns false.
                    break; // is newer
                }
            }

            return false;
        }

        /// <summary>
        /// Builds one ExportConnector per distinct connector Id, copying the listed properties from
        /// the first entry with that Id; later entries with the same Id add nothing. After
        /// CheckProgIdAndVersionMatches every entry shares one identity, so an import yields a
        /// single connector.
        /// </summary>
        private List<ExportConnector> GetConnectors(ExportConnectorConfigurationCollection configurationCollection)
        {
            var connectorList = new List<ExportConnector>();
            foreach (var connector in configurationCollection)
            {
                if (connectorList.Find(x => x.Identity.Id == connector.ExportConnectorMapping.ConnectorIdentity.Id) == null)
                {
                    var newConnector = new ExportConnector();
                    newConnector.Identity = connector.ExportConnectorMapping.ConnectorIdentity;
                    newConnector.ReleaseProgId = connector.ReleaseProgId;
                    newConnector.ReleaseVersion = connector.ReleaseVersion;
                    newConnector.ReleaseModule = connector.ReleaseModule;
                    newConnector.SetupProgId = connector.SetupProgId;
                    newConnector.SetupVersion = connector.SetupVersion;
                    newConnector.SetupModule = connector.SetupModule;
                    newConnector.ScriptId = connector.ScriptId;
                    newConnector.RemainLoaded = connector.RemainLoaded;
                    newConnector.SupportsMultipleInstances = connector.SupportsMultipleInstances;
                    newConnector.SupportsOriginalFileName = connector.SupportsOriginalFileName;
                    newConnector.SupportsNonImageFiles = connector.SupportsNonImageFiles;

                    connectorList.Add(newConnector);
                }
            }

            return connectorList;
        }

        /// <summary>
        /// Each update goes through UpdateExportConnector, which opens its own Required scope
        /// inside the caller's transaction. RetryHandler is given the configured database retry
        /// count.
        /// </summary>
        private void UpdateConnector(ExportConnectorConfigurationCollection configurationCollection)
        {
            var connectors = GetConnectors(configurationCollection);

            foreach (ExportConnector connector in connectors)
            {
                RetryHandler.ExecuteAction(() => { UpdateExportConnector(connector); },RetryType.Database,ApplicationSettings.DatabaseRetryCount);
            }
        }

        private void DeleteMapping(ExportConnectorConfigurationCollection configurationCollection, IExportConnectorRepository exportConnectorRepository)
        {
            foreach (var configuration in configurationCollection)
            {
                RetryHandler.ExecuteAction(() => { exportConnectorRepository.DeleteMapping(configuration.ProcessIdentity, configuration.DocumentTypeIdentity, configuration.ExportConnectorMapping.ConnectorIdentity); },RetryType.Database,ApplicationSettings.DatabaseRetryCount);
            }
        }

        /// <summary>
        /// The same overwrite value goes to the repository for every entry, along with that entry's
        /// order and settings.
        /// </summary>
        private void AddMapping(ExportConnectorConfigurationCollection configurationCollection, IExportConnectorRepository exportConnectorRepository, bool overwrite)
        {
            foreach (var configuration in configurationCollection)
            {
                RetryHandler.ExecuteAction(() => { exportConnectorRepository.AddMapping(configuration.ProcessIdentity, configuration.DocumentTypeIdentity, configuration.ExportConnectorMapping.ConnectorIdentity, configuration.ExportConnectorMapping.Order, configuration.ExportConnectorMapping.Settings, overwrite); },RetryType.Database,ApplicationSettings.DatabaseRetryCount);
            }
        }
    }
}
