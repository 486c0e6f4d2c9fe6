/*
 * Loads export connector settings and connectors for a batch of documents, and holds cross-process
 * locks on connectors that cannot run in more than one instance at a time. OpenDocuments resets
 * the per-batch state, fetches each document's settings (cached per document id), collects one
 * settings entry per document type and one connector per connector id, then calls
 * AcquireConnectors. Connectors come from the static ExportConnectorCache first and from the core
 * export connector service on a miss. CloseDocuments must follow each OpenDocuments, because it
 * releases and disposes the named mutexes before Reset drops the dictionaries that hold them. An
 * instance is not synchronised, so one batch at a time is expected.
 */
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Export.ImageAdapter;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    public class ExportIntegrationServiceHelper
    {
        /// <summary>
        /// Captured once per process and put in every log line, so log entries from several export
        /// processes running side by side can be told apart.
        /// </summary>
        static string exportProcessId = System.Diagnostics.Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Initializes a new instance of the ExportIntegrationServiceHelper class.
        /// </summary>
        /// <param name="sessionId">the session Id for Core Server Service Access.</param>
        public ExportIntegrationServiceHelper(string sessionId, ProcessIdentity processIdentity)
        {
            this.sessionId = sessionId;
            this.ProcessId= processIdentity;
        }

        public ProcessIdentity ProcessId { get; private set; }

        string sessionId;
        /// <summary>
        /// Set by OpenDocuments and read by getDocuments, so getDocuments needs a prior
        /// OpenDocuments call with a non-null collection.
        /// </summary>
        DocumentCollection openedDocuments;
        /// <summary>
        /// Keyed by connector identity id, so a connector mapped from several document types is
        /// only fetched and locked once.
        /// </summary>
        Dictionary<string, ExportConnector> activeConnectors = new Dictionary<string, ExportConnector>();
        /// <summary>
        /// Keyed by document id, not by document type, so each distinct document costs one service
        /// call per batch.
        /// </summary>
        Dictionary<string, ExportConnectorSettings> activeConnectorSettingsCache = new Dictionary<string, ExportConnectorSettings>();
        /// <summary>
        /// Keyed by connector Identity.Name, which is also the mutex name; lockedResourceNames uses
        /// the same keys so the display name can be logged on release.
        /// </summary>
        Dictionary<string, Mutex> lockedResources = new Dictionary<string, Mutex>();
        Dictionary<string, string> lockedResourceNames = new Dictionary<string, string>();
        List<ExportConnectorSettings> exportConnectorSettingss = new List<ExportConnectorSettings>();

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is ok.")]
        #region IExportService Methods

        public void OpenDocuments(DocumentCollection documents)
        {
            // Stored before the null check, so a null collection clears openedDocuments but leaves
            // the rest of the previous batch state as it was.
            openedDocuments = documents;
            if (documents != null)
            {
                Logger.LogMessage("Export Process - " + exportProcessId + ": Open " + documents.Count + " document(s) of process " + ProcessId.Name, LogCategory.General);
                // Clears the state of any earlier batch before the new documents are read, so
                // settings, connectors and locks never mix across batches.
                Reset();

                List<string> documentTypeIds = new List<string>();
                foreach (var document in documents)
                {
                    var exportConnectorSettings = GetExportConnectorSettings(document);

                    // Example: documents of types A, A, B fetch settings three times (one per
                    // document id) but add only two entries to exportConnectorSettingss, one for A
                    // and one for B.
                    if (!documentTypeIds.Contains(document.DocumentType.Identity.Id))
                    {
                        exportConnectorSettingss.Add(exportConnectorSettings);
                        documentTypeIds.Add(document.DocumentType.Identity.Id);
                    }

                    var exportConnectorMappings = exportConnectorSettings.ExportConnectorMappings;
                    if (exportConnectorMappings != null && exportConnectorMappings.Count > 0)
                    {
                        foreach (var exportConnectorMapping in exportConnectorMappings)
                        {
                            var activeConnector = GetConnector(exportConnectorMapping);
                            // A null connector is skipped, and a connector id already seen from
                            // another document or mapping keeps its first instance.
                            if (activeConnector != null && !activeConnectors.ContainsKey(exportConnectorMapping.ConnectorIdentity.Id))
                            {
                                activeConnectors.Add(exportConnectorMapping.ConnectorIdentity.Id, activeConnector);
                            }
                        }
                    }
                }

                // Runs after every document has been read, so each lock is taken once per
                // connector for the whole batch, not once per document.
                AcquireConnectors();
            }
        }

        public ExportConnectorSettings GetExportConnectorSettings(Document document)
        {
            // A null document gets an empty settings object rather than null, so callers can read
            // ExportConnectorMappings without a null check on the settings.
            var result = new ExportConnectorSettings();
            if (document != null)
            {
                if (activeConnectorSettingsCache.ContainsKey(document.Id))
                    result = activeConnectorSettingsCache[document.Id];
                else
                {
                    using (CoreServiceChannelFactory<IExportConnectorService> channelFactory = CoreServicesCommunicator.CreateCoreExportConnectorServiceChannelFactory())
                    {
                        // The service resolves settings by the document's type identity and this
                        // helper's process identity.
                        result = channelFactory.CreateChannel().GetExportConnectorSettings(sessionId, document.DocumentType.Identity, ProcessId);
                    }
                    activeConnectorSettingsCache.Add(document.Id, result);
                }

            }
            return result;
        }

        public ExportConnector GetConnector(ExportConnectorMapping mapping)
        {
            ExportConnector result = null;
            if (mapping != null)
            {
                // The cache key joins the connector id with the ticks of its LastModifiedDate, so
                // once a connector is saved with a new timestamp the lookup misses and the newer
                // version is fetched.
                result = ExportConnectorCache.GetItem(mapping.ConnectorIdentity.Id, mapping.ConnectorIdentity.LastModifiedDate);

                if (result == null)
                {

                    using (CoreServiceChannelFactory<IExportConnectorService> channelFactory = CoreServicesCommunicator.CreateCoreExportConnectorServiceChannelFactory())
                    {
                        result = channelFactory.CreateChannel().GetExportConnector(sessionId, mapping.ConnectorIdentity);
                    }

                    // Whatever the service returned is stored under the id and timestamp, so later
                    // batches in this process skip the service call for that version.
                    ExportConnectorCache.AddItem(mapping.ConnectorIdentity.Id, mapping.ConnectorIdentity.LastModifiedDate, result);    
                }
            }
            return result;
        }

        /// <summary>
        /// Internal function to support unit testing.
        /// </summary>
        internal List<ExportConnectorSettings> getExportConnectorSettingss() {
            return exportConnectorSettingss;
        }

        /// <summary>
        /// Internal function to support unit testing.
        /// </summary>
        internal List<Document> getDocuments(ExportConnectorMapping exportConnectorMapping)
        {
            List<Document> documents = new List<Document>();

            foreach (Document document in openedDocuments)
            {
                var mappings = GetExportConnectorSettings(document).ExportConnectorMappings;
                if (mappings == null)
                    continue;
                foreach (ExportConnectorMapping mapping in mappings)
                { 
                    // A document is added once for each of its own mappings whose document type id
                    // matches case-insensitively and whose Order is equal, so two such mappings
                    // add it twice.
                    if (mapping.DocumentTypeId.Equals(exportConnectorMapping.DocumentTypeId, StringComparison.OrdinalIgnoreCase)
                        && mapping.Order == exportConnectorMapping.Order)
                    {
                        documents.Add(document);
                    }
                }
            }

            return documents;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is ok.")]
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "This is ok.")]
        public void UseConnector(ExportConnector connector, int documentIndex)
        {
            if (connector != null)
            {
                // Only logs which document goes to which connector; no export work happens here.
                Logger.LogMessage("Export Process - " + exportProcessId + ": Export document " + documentIndex + " to Export Connector " + connector.Identity.DisplayName, LogCategory.General);
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is ok.")]
        public void CloseDocuments()
        {
            // Must run before Reset, which replaces lockedResources; afterwards the mutexes could
            // no longer be released or disposed.
            ReleaseConnectors();

            Logger.LogMessage("Export Process - " + exportProcessId + ": Close documents of process " + ProcessId.Name + ".", LogCategory.General);
            Reset();

            // Unloads the release controllers and clears the content summary cache, both
            // process-wide, as the last steps of closing the batch.
            Core.Capture.Export.ReleaseControllerLoader.Instance.UnloadAllControllers();
            DocumentContentSummaryCache.Clear();

        }

        #endregion IExportService Methods

        private void AcquireConnectors()
        {
            foreach (ExportConnector connector in activeConnectors.Values)
            {
                // Only connectors that cannot run as several instances are locked; the others
                // export in parallel across processes without a mutex.
                if (!connector.SupportsMultipleInstances)
                {
                    string connectorName = connector.Identity.Name;
                    string connectorDisplayName = connector.Identity.DisplayName;

                    // Blocks until the named mutex is held, so a second export process that needs
                    // the same connector waits here inside OpenDocuments.
                    Mutex mutex = LockResource(connectorName, connectorDisplayName);

                    if (mutex != null)
                    {
                        lockedResources.Add(connectorName, mutex);  //Add to Active list of Connectors
                        lockedResourceNames.Add(connectorName, connectorDisplayName);   //Add to Blocked list of Connectors
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok.")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is ok.")]
        private void ReleaseConnectors()
        {
            foreach (KeyValuePair<string, Mutex> item in lockedResources)
            {
                string connectorDisplayName = lockedResourceNames[item.Key];
                try
                {
                    // ReleaseMutex works only on the thread that took the mutex, so CloseDocuments
                    // is expected on the same thread as OpenDocuments; a failure is logged and the
                    // loop goes on with the remaining locks.
                    item.Value.ReleaseMutex();
                    Logger.LogMessage("Export Process - " + exportProcessId + ": release lock " + connectorDisplayName, LogCategory.General);
                }
                catch (Exception ex)
                {
                    Logger.LogMessage("Export Process - " + exportProcessId + ": unable to release lock " + connectorDisplayName + ". Error:" + ex.Message, LogCategory.General);
                }
                finally
                {
                    // Disposed whether or not the release succeeded, so the handle is freed in
                    // both cases.
                    item.Value.Dispose();
                }
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "This is ok.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok.")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is ok.")]
        private Mutex LockResource(string resourceID, string resourceName)
        {
            Mutex mutex = null;
            try
            {
                bool acquiredNamedMutex = false;

                // Keeps retrying in two-second waits with no upper limit, logging each attempt,
                // until the mutex is held.
                while (!acquiredNamedMutex)
                {
                    try
                    {
                        Logger.LogMessage("Export Process - " + exportProcessId + ": attempt to lock " + resourceName, LogCategory.General);
                        bool doesNotExist = false;
                        // Opens the mutex by name if another process created it, else creates it
                        // unowned; once mutex is set, later loop passes reuse it instead of
                        // opening it again.
                        if (mutex == null && !Mutex.TryOpenExisting(resourceID, out mutex))
                        {
                            mutex = new Mutex(false, resourceID, out doesNotExist);
                        }
                        acquiredNamedMutex = mutex.WaitOne(2000);
                    }
                    catch (AbandonedMutexException)
                    {
                        Logger.LogMessage("Export Process - " + exportProcessId + ": the export process that owns " + resourceName + " has shutdown.", LogCategory.General);
                        acquiredNamedMutex = true;
                    }
                }
                Logger.LogMessage("Export Process - " + exportProcessId + ": successfully lock " + resourceName, LogCategory.General);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Export Process - " + exportProcessId + ": unable to lock " + resourceName + ". Error:" + ex.Message, LogCategory.General);
            }
            // Returns the mutex as it stands; it is null only if opening or creating it failed,
            // and AcquireConnectors then records no lock for that connector.
            return mutex;
        }

        private void Reset()
        {
            // Gives fresh collections for every piece of per-batch state; openedDocuments and the
            // static ExportConnectorCache are left untouched.
            activeConnectorSettingsCache = new Dictionary<string, ExportConnectorSettings>();
            activeConnectors = new Dictionary<string, ExportConnector>();
            lockedResources = new Dictionary<string, Mutex>();
            lockedResourceNames = new Dictionary<string, string>();
            exportConnectorSettingss = new List<ExportConnectorSettings>();
        }
    }
}
