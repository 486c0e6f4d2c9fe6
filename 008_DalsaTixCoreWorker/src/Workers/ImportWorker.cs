/*
 * Polls a tenant's message connectors for passive import messages and hands each message to the
 * custom-job thread pool. On each DoWork pass, the server's import-connection summary is compared
 * with the last load. When the connections or shared pools have changed, InitializeConnectors
 * rebuilds them through GetMessageConnectors, resets the input list of storage-mode connections
 * and collects every other mode into a DirectModeConfiguration. CheckForMessageConnectorMessages
 * then drains storage-mode connections in parallel, and ReceiveMessage maps each message to an
 * import source by name or by the legacy recipient rules. The static mutex serialises
 * configuration refreshes and additions to the shared result collection, and StopPassiveInputs
 * shuts direct mode down and resets the input lists.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DalsaTix.Common;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Server;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Worker.ThreadPools;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Common.Configuration;
using System.Threading.Tasks;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Security;
using System.Threading;
using System.Timers;
using System.Diagnostics;
using System.IO;
using DalsaTix.Core.Model.SecureStorage;
using DalsaTix.Core.Model.MessageConnector;
using DalsaTix.Core.MessageConnector;
using DalsaTix.Core.TestingService2;


namespace DalsaTix.Core.Worker.Workers
{
    /// <summary>The ImportWorker class.</summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class ImportWorker
    {

        #region Data Members

        /// <summary>
        /// Static, so one lock is shared by every ImportWorker instance. A configuration refresh in
        /// one tenant's DoWork blocks refreshes in other tenants, and it also blocks result
        /// additions made by ReceiveAllMessagesForConnection in any instance.
        /// </summary>
        private static Object mutex = new Object();

        /// <summary>
        /// Copied into every ThreadPoolEntry this class creates, both the per-message entries in
        /// DoWork and the direct-mode entry in CheckForMessageConnectorMessages.
        /// </summary>
        internal WorkerTask SystemWorkerTask = null;
        /// <summary>
        /// Must be assigned before DoWork runs. DoWork and CheckForMessageConnectorMessages read
        /// CustomJobThreadPoolManager from it whenever they have entries to queue.
        /// </summary>
        internal CoreWorkerThreadPools ThreadPools = null;

        // set by the constructor
        internal string tenantId;
        /// <summary>
        /// Given to each DirectModeConfiguration that InitializeConnectors builds, and used to
        /// build logPrefix.
        /// </summary>
        internal int tenantNumber;
        /// <summary>
        /// Prepended to most log lines of this worker. For tenant number 3 it reads "Import[3.x]".
        /// </summary>
        internal string logPrefix;

        // Keep track of last time this tenant was read from the database
        private DateTime lastConnectionConfigurationUpdate = DateTime.MinValue;


        // Last time pool connection configurations have changed.
        private DateTime lastSharedPoolsModificationDate = DateTime.MinValue;

        // 1=true, 0=false
        internal int isActive;                  // only use it with Thread.Volatile

        #region Passive Animas

        // keep track of the number of connections last fetched from database
        private int lastConnectionCount;

        // Import connections currently in use
        private ImportConnectionCollection importConnectionCollection;

        // Keep track of direct-mode configuration
        private DirectModeConfiguration directModeConfiguration;

        #endregion Passive Animas

        #endregion Data Members


        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportWorker"/> class.
        /// Initialize an import worker for a tenant.
        /// </summary>
        /// <param name="tenantId">Id of the tenant.</param>
        /// <param name="tenantNumber">The tenant number.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "TenantId")]
        public ImportWorker(string tenantId, int tenantNumber)
        {
            // Only stores identity values and logs them. No connection is loaded until the first
            // DoWork pass.
            this.tenantId = tenantId;
            this.tenantNumber = tenantNumber;

            // Invariant culture keeps the number's format independent of machine settings:
            // tenantNumber 12 gives "Import[12.x]".
            this.logPrefix = string.Format(CultureInfo.InvariantCulture, "Import[{0}.x]", tenantNumber);

            // Logs the tenant code from GlobalSettings next to the id passed in, so the two can be
            // matched in debug logs.
            Logger.LogMessage(logPrefix + " New tenant " + GlobalSettings.GetTenantCode() + ", Id=" + tenantId, LogCategory.Debug);
        }

        #endregion Constructor

        #region External Methods

        /// <summary>Runs the import worker.<br />
        ///  1) Check if any connection configuration has changed and load them.<br />
        ///  2) Receive messages.<br />
        ///  3) Write 'imports' messages to thread pools from (2).<br />
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object[])")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "TenantId")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        internal void DoWork()
        {

            // Used whenever the configured CoreWorkerSettings.MaximumNumberOfMessagesToImport is
            // zero or negative. The limit applies per connection, not per pass.
            const Int32 DefaultMaximumNumberOfMessagesToImport = 50;

            // Every exception in the pass, including an AggregateException raised by the parallel
            // receive, ends up in ProcessException at the bottom. Entries built before the failure
            // are then not queued, and the next call starts a fresh pass.
            try
            {
                int maximumNumberOfMessagesToImport = DefaultMaximumNumberOfMessagesToImport;


                // The server-service factory is disposed when this block ends, so the proxy
                // created from it is used only for the summary check below.
                using (CoreServiceChannelFactory<IServerService> serverServiceClientFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // Check if there are any recent modifications in connection configuration
                    IServerService serverServiceClientProxy = serverServiceClientFactory.CreateChannel();
                    // The summary carries only a last-modified date and a total count. Both are
                    // compared against the values recorded after the last successful load.
                    LatestImportConnections syncObject = serverServiceClientProxy.GetLatestImportConnections(GlobalSettings.SystemSessionId);

                    // A missing date becomes MinValue, so the comparison below and the later
                    // .Value read cannot fail. Since lastConnectionConfigurationUpdate also starts
                    // at MinValue, a missing date never triggers a reload by itself; the count
                    // test decides. For example, a stored count of 3 and a Total of 4 reload the
                    // connections.
                    if (!syncObject.LastModifiedDate.HasValue)
                    {
                        syncObject.LastModifiedDate = DateTime.MinValue;
                    }

                    // The change test, the reload and the reuse branch all run under the static
                    // mutex. The shared-pool test inside the condition calls the tenant service
                    // only when lastSharedPoolsModificationDate is not MinValue, that is, when the
                    // last load met a shared-pool connection. That remote call is therefore made
                    // while the lock is held.
                    lock (mutex)
                    {
                        // Check if there is configuration change, change of message connector pools, or tenant is first time here
                        if ((syncObject.LastModifiedDate > lastConnectionConfigurationUpdate) ||
                            (syncObject.Total != lastConnectionCount) ||
                             ((lastSharedPoolsModificationDate != DateTime.MinValue) && (lastSharedPoolsModificationDate < ImportWorker.GetLastSharedPoolsModificationDate())))
                        {
                            // A running direct-mode configuration must shut down before
                            // connections are rebuilt. If Shutdown returns false, the field is
                            // kept, the reload below is skipped and the timestamps stay old, so
                            // the same change test succeeds again and the reload is retried on a
                            // later pass.
                            if (directModeConfiguration != null)
                            {
                                if (directModeConfiguration.Shutdown())
                                {
                                    directModeConfiguration = null;
                                }
                            }

                            if (directModeConfiguration == null)
                            {
                                Logger.LogMessage(logPrefix + " Apply new/changed configuration", LogCategory.Debug);
                                // Besides returning the connections, InitializeConnectors replaces
                                // directModeConfiguration, or leaves it null when there are no
                                // direct-mode inputs.
                                this.importConnectionCollection = this.InitializeConnectors();
                                // The timestamps are recorded only when InitializeConnectors
                                // returned a collection, so a load that threw is repeated next pass.
                                if (this.importConnectionCollection != null)
                                {
                                    // Recording both values only after a non-null load makes the
                                    // change test false on later passes until the server reports a
                                    // newer date or a different total.
                                    this.lastConnectionConfigurationUpdate = syncObject.LastModifiedDate.Value;
                                    this.lastConnectionCount = syncObject.Total;
                                }
                            }
                        }
                        else
                        {
                            // On an unchanged pass, a new importer is given the current collection
                            // again, still under the mutex. The collection may be null if no load
                            // has succeeded yet.
                            MessageConnectorImporter mci = new MessageConnectorImporter();
                            mci.SetupConnectors(this.importConnectionCollection);
                        }
                    }
                }



                // A positive configured value overrides the default of 50. With a setting of 10,
                // each storage-mode connection yields at most 10 messages this pass.
                if (CoreWorkerSettings.MaximumNumberOfMessagesToImport > 0)
                {
                    maximumNumberOfMessagesToImport = CoreWorkerSettings.MaximumNumberOfMessagesToImport;
                }

                // May be filled concurrently by several connections. It returns only storage-mode
                // messages; the direct-mode entry is queued inside the call itself.
                ImportInfoCollection importInfoCollection = this.CheckForMessageConnectorMessages(maximumNumberOfMessagesToImport);

                // All entries for this pass are gathered first so they can be handed to the pool
                // in a single AddEntries call.
                ThreadPoolEntryCollection threadPoolEntryCollection = new ThreadPoolEntryCollection();
                foreach (ImportInfo importInfo in importInfoCollection)
                {
                    // Each ImportInfo receives its own WorkerTask typed ImportPassiveInput,
                    // separate from the SystemWorkerTask stored on the entry.
                    importInfo.WorkerTask = new WorkerTask();
                    importInfo.WorkerTask.TaskType = WorkerTaskType.ImportPassiveInput;

                    // Each entry gets a distinct plain object as Data2, so no two entries share
                    // that slot.
                    object obj = new object();
                    ThreadPoolEntry threadPoolEntry = new ThreadPoolEntry();
                    threadPoolEntry.Data1 = importInfo;
                    threadPoolEntry.Data2 = obj;
                    threadPoolEntry.WorkerTask = this.SystemWorkerTask;
                    // Every passive-import entry is queued with priority 0.
                    threadPoolEntry.Priority = 0;

                    threadPoolEntryCollection.Add(threadPoolEntry);
                }

                // AddEntries is called only when at least one message was received, so a pass with
                // no messages queues nothing.
                if (threadPoolEntryCollection.Count > 0)
                {
                    // Messages go to the custom-job pool tagged ImportPassiveInput, the same task
                    // type set on each ImportInfo's own WorkerTask above.
                    this.ThreadPools.CustomJobThreadPoolManager.AddEntries(threadPoolEntryCollection, WorkerTaskType.ImportPassiveInput);
                }
            }
            catch (System.Exception ex)
            {
                // The pass swallows the exception after handing it on, so the caller's loop keeps
                // running. Recorded timestamps are unchanged when the failure happened before they
                // were set.
                ExceptionHandler.ProcessException(true, ex);
            }
        }
        #endregion External Methods

        #region Internal Methods


        /// <summary>
        /// Gets the last shared pools modification date.
        /// This is called by another thread in the GetMessageConnectors, and ok.
        /// </summary>
        /// <returns>System.DateTime.</returns>
        internal static DateTime GetLastSharedPoolsModificationDate()
        {
            // Opens a fresh tenant-service factory for each call and disposes it when the value is
            // read. This method is called from DoWork under the mutex and from
            // GetMessageConnectors during a load.
            using (CoreServiceChannelFactory<ITenantService> tenantServiceClientFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
            {
                // Uses the tenants' system session id rather than the worker's own. A pool summary
                // with no date yields MinValue, which the callers treat as "no shared pools seen".
                return tenantServiceClientFactory.CreateChannel().GetLatestMessageConnectorPoolsInfo(GlobalSettings.TenantsSystemSessionId).LastModifiedDate ?? DateTime.MinValue;
            }
        }
        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        ///   Add a folder import source.
        /// </summary>
        /// <param name="number">The address of the source.</param>
        /// <param name="fileSourceSettings">The settings for the import source.</param>
        /// <returns>Success.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Need this this code")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        private bool AddFolderImportSource(string number, FileSourceSettings fileSourceSettings)
        {
            // Returns true only when both the folder test and the extension test pass. Here number
            // is the incoming file path, which is compared with the source's watched folder and
            // masks.
            bool retVal = false;
            bool folderMatch = false;
            bool extensionMatch = false;


            // Check for folder match
            if (number.ToUpper(CultureInfo.InvariantCulture) == fileSourceSettings.WatchedFolder.ToUpper(CultureInfo.InvariantCulture))
            {
                folderMatch = true;
            }

            // The second way is a prefix test. A separator is appended when the folder lacks one,
            // so the folder C:\In matches C:\In\a.pdf and C:\In\sub\a.pdf but not C:\Inbox\a.pdf.
            if (fileSourceSettings.WatchedFolder.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
            {
                if (number.ToUpper(CultureInfo.InvariantCulture).IndexOf(fileSourceSettings.WatchedFolder.ToUpper(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    folderMatch = true;
                }
            }
            else
            {
                if (number.ToUpper(CultureInfo.InvariantCulture).IndexOf(fileSourceSettings.WatchedFolder.ToUpper(CultureInfo.InvariantCulture) + "\\", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    folderMatch = true;
                }
            }


            // Check for file extension mask match
            string archiveExtensionFilter = string.Empty;
            // Only the part after the last dot of the mask is kept: "*.pdf" gives ".pdf", "*.*"
            // gives ".*", "*" gives an empty string, and "*.pdf;*.tif" gives ".tif".
            if (!string.IsNullOrEmpty(fileSourceSettings.FileExtensionMask))
            {
                archiveExtensionFilter = Path.GetExtension(fileSourceSettings.FileExtensionMask);
            }

            bool triggerExists = false;
            string triggerExtensionFilter = string.Empty;
            // Any detection mode other than FileArrived uses a trigger file, whose extension comes
            // from TriggerMask in the same way: "*.trg" gives ".trg".
            if ((FileDetectionMode)fileSourceSettings.FileDetectionMode != FileDetectionMode.FileArrived)
            {
                triggerExists = true;
                triggerExtensionFilter = Path.GetExtension(fileSourceSettings.TriggerMask);
            }

            // Without a trigger, a mask that is empty, "*" or "*.*" accepts every extension, so
            // the folder test alone decides.
            if (!triggerExists && (archiveExtensionFilter == ".*" || archiveExtensionFilter == "*" || string.IsNullOrEmpty(archiveExtensionFilter)))
            {
                extensionMatch = true;
            }
            else
            {
                string actualExtension = string.Empty;
                // An empty archive filter leads here only when a trigger exists. The extension
                // test then stays false, so such a source never matches.
                if (!string.IsNullOrEmpty(archiveExtensionFilter) && !string.IsNullOrEmpty(number))
                {
                    actualExtension = Path.GetExtension(number);

                    // With a trigger, a file matches when its extension equals either the trigger
                    // extension or the archive filter. For the mask "*.pdf;*.tif", that filter
                    // holds only ".tif".
                    if (triggerExists)
                    {
                        if (triggerExtensionFilter.ToUpper(CultureInfo.InvariantCulture) == actualExtension.ToUpper(CultureInfo.InvariantCulture))
                        {
                            extensionMatch = true;
                        }
                        else if (archiveExtensionFilter.ToUpper(CultureInfo.InvariantCulture) == actualExtension.ToUpper(CultureInfo.InvariantCulture))
                        {
                            extensionMatch = true;
                        }
                    }
                    else if (!string.IsNullOrEmpty(fileSourceSettings.FileExtensionMask))
                    {
                        // Without a trigger, the mask is split on commas and semicolons and each
                        // piece is tested. An empty piece, for example the tail of "*.pdf;", keeps
                        // the previous filter, so ".pdf" is tested again.
                        char[] separators = { ',', ';' };
                        string[] extensions = fileSourceSettings.FileExtensionMask.Split(separators);
                        foreach (string extension in extensions)
                        {
                            if (!string.IsNullOrEmpty(extension))
                            {
                                archiveExtensionFilter = Path.GetExtension(extension);
                            }

                            // The comparison is case-insensitive: mask "*.pdf;*.tif" and file
                            // "scan.PDF" match on the first piece and the loop stops.
                            if (archiveExtensionFilter.ToUpper(CultureInfo.InvariantCulture) == actualExtension.ToUpper(CultureInfo.InvariantCulture))
                            {
                                extensionMatch = true;
                                break;
                            }
                        }
                    }
                }
            }

            // Both tests must hold. A matching extension in the wrong folder, or the right folder
            // with another extension, yields false.
            if (folderMatch && extensionMatch)
            {
                retVal = true;
            }
            return retVal;
        }


        /// <summary>Provides a method to load balance import workers.</summary>
        /// <param name="number"></param>
        /// <param name="serviceValue"></param>
        /// <param name="recipientList"></param>
        /// <param name="messageConnectionUrl">tsl2_addr</param>
        /// <param name="importConnections"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Need this this code")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        private ImportSourceCollection DetermineImportSourceLegacy(string number, string serviceValue, string recipientList, string messageConnectionUrl, ImportConnection[] importConnections)
        {
            // Never returns null. Callers receive an empty collection when no connection or source
            // matches, and ReceiveMessage takes only the first element.
            ImportSourceCollection importSources = new ImportSourceCollection();

            if (importConnections != null && importConnections.Length > 0)
            {
                foreach (ImportConnection importConnection in importConnections)
                {
                    // A connection is chosen by the URL of its first message connector.
                    // GetMessageConnectors keeps only connections whose connector list is
                    // non-empty, so index 0 exists for collections it built.
                    if (importConnection.Settings != null && importConnection.Settings.MessageConnectorCollection[0].MessageConnectionUrl == messageConnectionUrl)
                    {
                        foreach (ImportSource importSource in importConnection.ImportSources)
                        {
                            if (importSource.Active)
                            {
                                // Email sources are matched by mailbox user name. With external
                                // credential storage, the user name, and the password unless an
                                // OAuth server id is set, are fetched and written onto the shared
                                // settings object each time a message is resolved.
                                if (importSource.Settings is EmailImportSourceSettings)
                                {
                                    EmailImportSourceSettings passiveSettings = (EmailImportSourceSettings)importSource.Settings;
                                    RetrieveSecureStorageHelper secureStorageHelper = new RetrieveSecureStorageHelper();
                                    if (passiveSettings != null && passiveSettings.CredentialStorageType == CredentialStorageType.External)
                                    {
                                        //credential Securitystore usage
                                        if (passiveSettings.OAuthServer != null && !string.IsNullOrEmpty(passiveSettings.OAuthServer.Id))
                                        {
                                            passiveSettings.UserName = secureStorageHelper.GetSingleValueFromExternalStorage(passiveSettings.UserNameSecret);
                                        }
                                        else
                                        {
                                            // The secret store returns the user name first and the
                                            // password second, matching the order in which the two
                                            // secret names are passed.
                                            StringCollection credentialsFromStore = secureStorageHelper.GetTwoValuesFromExternalStorage(passiveSettings.UserNameSecret, passiveSettings.PasswordSecret);
                                            passiveSettings.UserName = credentialsFromStore[0];
                                            passiveSettings.Password = credentialsFromStore[1];
                                        }
                                    }

                                    if ((ImportSourceType)importSource.ImportSourceType == ImportSourceType.Email)
                                    {
                                        string[] recipients = recipientList.Split(new char[] { ',' });
                                        foreach (string recipient in recipients)
                                        {
                                            if (!string.IsNullOrWhiteSpace(recipient))
                                            {
                                                string[] recipientParts = recipient.Split(new char[] { '@' });
                                                if (string.Compare(recipientParts[0].ToUpper(CultureInfo.InvariantCulture), number.ToUpper(CultureInfo.InvariantCulture), StringComparison.Ordinal) == 0)
                                                {
                                                    number = recipient;
                                                    break;
                                                }
                                            }

                                        }
                                    }
                                    // The source is added only for EMAIL service when the mailbox
                                    // user name equals the resolved number, ignoring case.
                                    if (serviceValue == "EMAIL" && passiveSettings.UserName.ToUpper(CultureInfo.InvariantCulture) == number.ToUpper(CultureInfo.InvariantCulture))
                                    {
                                        importSources.Add(importSource);
                                    }
                                }
                                else if (importSource.Settings is FaxServerImportSourceSettings)
                                {
                                    FaxServerImportSourceSettings faxSettings = (FaxServerImportSourceSettings)importSource.Settings;
                                    // Fax sources are matched against their fax user names. The
                                    // same source is added once for each user whose name equals
                                    // number.
                                    if (serviceValue == "FAX" && faxSettings.FaxUsers != null && faxSettings.FaxUsers.Count > 0)
                                    {
                                        foreach (FaxUser faxUser in faxSettings.FaxUsers)
                                        {
                                            if (faxUser.Name.ToUpper(CultureInfo.InvariantCulture) == number.ToUpper(CultureInfo.InvariantCulture))
                                            {
                                                importSources.Add(importSource);
                                            }
                                        }
                                    }
                                }
                                else if (importSource.Settings is FileSourceSettings)
                                {
                                    // File sources apply only to FILE or FOLDER service, and
                                    // AddFolderImportSource decides the folder and extension
                                    // match.
                                    if (serviceValue == "FILE" || serviceValue == "FOLDER")
                                    {
                                        FileSourceSettings fileSourceSettings = (FileSourceSettings)importSource.Settings;
                                        if (this.AddFolderImportSource(number, fileSourceSettings))
                                        {
                                            importSources.Add(importSource);
                                        }
                                    }
                                }
                            }
                        }

                        // If we have any import sources by this point then we're done
                        if (importSources.Count > 0)
                        {
                            // The first connection that yields any direct match ends the search.
                            // Later connections with the same URL are then not examined.
                            return importSources;
                        }

                        // If no import sources by definition discovered then check for Active Input types
                        // If connection has Email Server settings then apply wild card
                        if (serviceValue == "EMAIL" && importConnection.Settings != null && importConnection.Settings.SmtpSettings != null)
                        {
                            foreach (ImportSource importSource in importConnection.ImportSources)
                            {
                                if (importSource.Settings is SMTPImportSourceSettings)
                                {
                                    importSources.Clear();
                                    importSources.Add(importSource);
                                    break;
                                }
                            }
                        }

                        // If connection has Fax Server settings then apply wild card
                        if (serviceValue == "FAX" && importConnection.Settings != null && importConnection.Settings.FOIPSettings != null)
                        {
                            // Same fallback for FAX on a connection with FOIP settings, using the
                            // first FOIP source.
                            foreach (ImportSource importSource in importConnection.ImportSources)
                            {
                                if (importSource.Settings is FOIPImportSourceSettings)
                                {
                                    importSources.Clear();
                                    importSources.Add(importSource);
                                    break;
                                }
                            }
                        }
                    }
                }

            }
            // Empty unless a fallback added a source or no connection matched the URL.
            return importSources;
        }


        /// <summary>Provides a method to load balance import workers.</summary>
        /// <param name="serviceValue"></param>
        /// <param name="sourceName"></param>
        /// <param name="messageConnectionUrl">tsl2_addr</param>
        /// <param name="importConnections"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Need this this code")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        private ImportSource DetermineImportSource(string serviceValue, string sourceName, string messageConnectionUrl, ImportConnection[] importConnections)
        {
            // Unlike the legacy method, this returns from the first connection whose first
            // connector URL matches, even when it found nothing. Later connections with the same
            // URL are never tried.
            if (importConnections != null && importConnections.Length > 0)
            {
                foreach (ImportConnection importConnection in importConnections)
                {
                    if (importConnection.Settings != null && importConnection.Settings.MessageConnectorCollection[0].MessageConnectionUrl == messageConnectionUrl)
                    {

                        // Fetch the import source whose name matches
                        ImportSource matchingImportSource = null;

                        // Passive active inputs will set source name to "ACTIVE_INPUT"
                        if (string.IsNullOrEmpty(sourceName))
                        {
                            // ReceiveMessage calls this only with a non-empty source name, so this
                            // null return only guards direct callers.
                            return null;
                        }


                        // Active inputs carry the fixed name "ACTIVE_INPUT". For them, EMAIL picks
                        // the first SMTP source and FAX the first FOIP source; any other service
                        // falls through to the Default lookup.
                        if ("ACTIVE_INPUT" == sourceName)
                        {
                            if ("EMAIL" == serviceValue)
                            {
                                matchingImportSource = importConnection.ImportSources.Find(x => (x.Settings != null && x.Settings is SMTPImportSourceSettings));
                            }
                            else if ("FAX" == serviceValue)
                            {
                                matchingImportSource = importConnection.ImportSources.Find(x => (x.Settings != null && x.Settings is FOIPImportSourceSettings));
                            }
                        }
                        else
                        {
                            // Any other name is compared exactly and case-sensitively with each
                            // source's identity name.
                            matchingImportSource = importConnection.ImportSources.Find(x => x.Identity.Name == sourceName);
                        }
                        if (matchingImportSource == null)
                        {
                            // When nothing matched, a source named "Default" in any letter case is
                            // used. A message for an unknown source name "Invoices" lands on such
                            // a source if the connection has one.
                            matchingImportSource = importConnection.ImportSources.Find(x => x.Identity.Name.Equals("Default", StringComparison.OrdinalIgnoreCase));
                        }
                        return matchingImportSource;
                    }
                }
            }

            return null;
        }

        /// <summary>Receives a SOAP message from a message connector server.<br />
        ///  1) Call Receive message via Galtarix Message Connector<br />
        ///  2) Load balance according to conversation id with import sources mapping.<br />
        ///  3) Write message to thread pool queue.<br />
        /// </summary>
        /// <param name="messageConnectionUrl"></param>
        /// <param name="messageConnectorPassword"></param>
        /// <param name="importConnections"></param>
        /// <returns>An ImportInfo object if successful, otherwise, null.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:LiteralsShouldBeSpelledCorrectly", Justification = "this spelling is valid for us.")]
        private ImportInfo ReceiveMessage(string messageConnectionUrl, string messageConnectorPassword, ImportConnection[] importConnections)
        {
            // Declared outside the try so the catch can tell whether a message was already taken
            // from the connector and must be confirmed as failed.
            byte[] correlationId = null;
            DalsaTix.Core.Worker.ConnectorService.tsl1Service tsl1ServiceClient = null;
            ImportInfo importInfo = null;

            try
            {
                // Applied before each SOAP call made through this method.
                CertificateHelper.ApplyCertificateCheck();

                DalsaTix.Core.Worker.ConnectorService.ReceiveMessageResponse receiveMessageResponse = new DalsaTix.Core.Worker.ConnectorService.ReceiveMessageResponse();
                DalsaTix.Core.Worker.ConnectorService.ReceiveMessage receiveMessageRequest = new DalsaTix.Core.Worker.ConnectorService.ReceiveMessage();

                tsl1ServiceClient = new DalsaTix.Core.Worker.ConnectorService.tsl1Service();
                // The tsl endpoint is the connector's base URL followed by /soap/tsl.
                tsl1ServiceClient.Url = messageConnectionUrl + "/soap/tsl";

                // With a connector password, the licensing helper builds the credentials with the
                // "process" value and that password; without one, only the operation name is
                // passed.
                if (!string.IsNullOrEmpty(messageConnectorPassword))
                {
                    tsl1ServiceClient.credentials = GaltarixLicensing.GetLicenseElement("ReceiveMessage", "process", messageConnectorPassword);
                }
                else
                {
                    tsl1ServiceClient.credentials = GaltarixLicensing.GetLicenseElement("ReceiveMessage");
                }


                // Sends an empty request. Each call takes at most one message, so
                // ReceiveAllMessagesForConnection calls this in a loop.
                receiveMessageResponse = tsl1ServiceClient.ReceiveMessage(receiveMessageRequest);

                Logger.LogMessage("Message Received", LogCategory.Debug);

                // A null response or header leaves importInfo null, and an empty header array
                // means no message. In both cases the caller's receive loop ends.
                if (receiveMessageResponse != null && receiveMessageResponse.Header != null)
                {
                    if (receiveMessageResponse.Header.Length == 0)
                    {
                        Logger.LogMessage("No Response Received", LogCategory.Debug);
                    }
                    else
                    {
                        // Only the first header is read. Its correlation identifies the message
                        // for the later error confirmation.
                        correlationId = receiveMessageResponse.Header[0].Correlation;

                        // A header without a correlation also yields null, which the caller treats
                        // as the end of the list.
                        if (correlationId != null)
                        {
                            // Created as soon as a correlation exists. If matching fails below,
                            // this empty ImportInfo is what the method returns, and the caller's
                            // Count check then ends its loop for this connection.
                            importInfo = new ImportInfo();

                            string serviceValue = string.Empty;
                            string sourceNameValue = string.Empty;
                            // Service and source name are read only when the recipient has at
                            // least one address. Otherwise both stay empty and the legacy path
                            // below is taken.
                            if (receiveMessageResponse.Header[0].Recipient != null && receiveMessageResponse.Header[0].Recipient.Address != null && receiveMessageResponse.Header[0].Recipient.Address.Length > 0)
                            {
                                serviceValue = receiveMessageResponse.Header[0].Recipient.Address[0].Service;
                                sourceNameValue = receiveMessageResponse.Header[0].Recipient.Correlation1;
                            }


                            ImportSource importSource = null;
                            if (!string.IsNullOrEmpty(sourceNameValue))
                            {
                                importSource = this.DetermineImportSource(serviceValue, sourceNameValue, messageConnectionUrl, importConnections);
                            }
                            else
                            {
                                // Legacy support hack for EMAIL
                                string number = receiveMessageResponse.Header[0].Recipient.Address[0].Number;
                                // The legacy path matches on the recipient number and the original
                                // recipient list, then takes the first source found.
                                string recipientList = receiveMessageResponse.Header[0].Routing.OriginalRecipientList;
                                ImportSourceCollection importSources = this.DetermineImportSourceLegacy(number, serviceValue, recipientList, messageConnectionUrl, importConnections);
                                if (importSources != null && importSources.Count > 0)
                                {
                                    importSource = importSources[0];
                                }
                            }

                            if (importSource == null)
                            {
                                // A message that maps to no source is treated as an error. The
                                // catch confirms it back to the connector with Error status, and
                                // receiving from this connection stops for the current pass.
                                throw new Common.ErrorHandling.ApplicationException("Cannot find matching import source for message: " + sourceNameValue);
                            }

                            // Keeping the list-format now, although we currently only store one.
                            importInfo = new ImportInfo();
                            // Copies everything the thread-pool job needs: the correlation for
                            // later confirmation, the message id, retry count, connector URL and
                            // password, plus the source's mappings, settings and type.
                            ImportInfoInterior importInfoInterior = new ImportInfoInterior()
                            {
                                Correlation = correlationId,
                                MessageId = receiveMessageResponse.Header[0].General.MessageID,
                                OpenRetries = receiveMessageResponse.Header[0].State.OpenRetries,
                                MessageConnectorId = messageConnectionUrl,
                                ImportDestinationMappings = importSource.DestinationMapping,
                                ImportSourceSettings = importSource.Settings,
                                ImportSourceType = importSource.ImportSourceType,
                                MessageConnectorPassword = messageConnectorPassword
                            };
                            // Exactly one interior entry is added per received message.
                            importInfo.ImportInfoInteriorCollection.Add(importInfoInterior);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // If there was error within the correlation update the message status
                if (correlationId != null)
                {
                    // Reports the failure on the connector, using the exception text as the note.
                    // If this call throws, the exception leaves the method after the finally block
                    // runs, and it reaches DoWork through the parallel loop.
                    tsl1ServiceClient.ConfirmMessage(new DalsaTix.Core.Worker.ConnectorService.ConfirmMessage() { Correlation = correlationId, Status = DalsaTix.Core.Worker.ConnectorService.ConfirmMessageStatus.Error, Note = ex.Message });
                }
                else
                {
                    Logger.LogMessage("CorrelationId is null", LogCategory.Debug);
                }

                // Runs after the confirmation, so a failed message is both reported to the
                // connector and logged here.
                ExceptionHandler.ProcessException(true, ex);
            }
            finally
            {
                // The SOAP client is disposed on every path, including after an error
                // confirmation.
                if (tsl1ServiceClient != null)
                {
                    tsl1ServiceClient.Dispose();
                    tsl1ServiceClient = null;
                }

            }

            return importInfo;
        }


        /// <summary>Checks for passive message connector messages to be imported.</summary>
        /// <param name="maximumNumberOfMessagesToImport">The maximum number of messages to import.</param>
        /// <returns>The import info collection of all found 'import' messages ready for thread pools queues.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Need this this code")]
        private ImportInfoCollection CheckForMessageConnectorMessages(int maximumNumberOfMessagesToImport)
        {
            // Shared by all parallel receivers below. Additions to it are made under the static
            // mutex.
            ImportInfoCollection importInfoCollection = new ImportInfoCollection();

            // Nothing is received until a load has succeeded, because a failed
            // InitializeConnectors leaves the field null.
            if (this.importConnectionCollection != null)
            {
                ImportConnectionCollection importConnections = this.DetermineIfAnyActiveInputSources();
                if (importConnections == null || importConnections.Count == 0)
                {
                    Logger.LogMessage("No active connector is available for service", LogCategory.Debug);
                    return importInfoCollection;
                }

                // Regular import workers threads
                Parallel.ForEach(importConnections, (currentImportConnection) =>
                {
                    if (currentImportConnection.Settings.ConnectionMode == ConnectionMode.Storage)
                    {
                        this.ReceiveAllMessagesForConnection(currentImportConnection, maximumNumberOfMessagesToImport, importInfoCollection);
                    }
                });

                // Optionally spawn a thread to run direct-mode inputs
                if (directModeConfiguration != null && directModeConfiguration.WorkerThreadMustBeStarted())
                {
                    Logger.LogMessage(logPrefix + " Start direct-mode worker thread", LogCategory.Debug);

                    ImportInfo importInfo = new ImportInfo();
                    // This flag, together with the attached configuration, is what sets the
                    // direct-mode entry apart from per-message entries, which carry no interior
                    // data.
                    importInfo.DirectModeWorker = true;
                    importInfo.WorkerTask = new WorkerTask();
                    importInfo.DirectModeConfiguration = directModeConfiguration;
                    importInfo.WorkerTask.TaskType = WorkerTaskType.ImportPassiveInput;

                    ThreadPoolEntry threadPoolEntry = new ThreadPoolEntry();
                    threadPoolEntry.Data1 = importInfo;
                    threadPoolEntry.Data2 = new Object();
                    threadPoolEntry.WorkerTask = this.SystemWorkerTask;
                    threadPoolEntry.Priority = 0;

                    ThreadPoolEntryCollection threadPoolEntryCollection = new ThreadPoolEntryCollection();
                    threadPoolEntryCollection.Add(threadPoolEntry);
                    // Queued on the same custom-job pool and task type as the passive messages,
                    // but in its own call.
                    this.ThreadPools.CustomJobThreadPoolManager.AddEntries(threadPoolEntryCollection, WorkerTaskType.ImportPassiveInput);
                }



            }

            return importInfoCollection;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Required.")]
        private void ReceiveAllMessagesForConnection(ImportConnection importConnection, int maximumNumberOfMessagesToImport, ImportInfoCollection importInfoCollection)
        {
            // Counts only messages that were actually added. It is compared with the limit and
            // logged at the end.
            int NbrMessagesImported = 0;
            bool endOfList = false;

            // Pro-active check to make sure there is a connector running.  This check initializes the apache axis
            // and prevents a hang state when a connector is not available for communication.
            // Bug fix for #19256
            ImportMessageConnector messageConnector = importConnection.Settings.MessageConnectorCollection[0];
            // Only the first connector of the connection is probed and read, which after
            // GetMessageConnectors is its first active connector with a URL.
            DalsaTix.Core.TestingService2.albinService albinServiceClient = new DalsaTix.Core.TestingService2.albinService();
            albinServiceClient.Url = messageConnector.MessageConnectionUrl + "/soap/albin";
            try
            {
                if (!string.IsNullOrEmpty(messageConnector.MessageConnectionPassword))
                {
                    // Credentials are set only when a password exists. Otherwise the client keeps
                    // its default credentials.
                    albinServiceClient.credentials = GaltarixLicensing.GetAlbinLicenseElement2("getstatus", "process", messageConnector.MessageConnectionPassword);
                }
                albinServiceClient.GetStatus(new object());
            }
            catch (System.Exception)
            {
                // Any probe failure skips this connection for the whole pass without logging. The
                // other parallel connections are not affected.
                return;
            }

            // Stops at the first empty receive or when the limit is reached. With a limit of 50
            // and 80 waiting messages, 50 are taken and the rest wait for the next pass. Each
            // receive is given the full loaded connection list, not only the active subset, for
            // source matching.
            while ((!endOfList) && (NbrMessagesImported < maximumNumberOfMessagesToImport))
            {
                // Retrieve messages from message connector.
                ImportInfo importInfo = this.ReceiveMessage(messageConnector.MessageConnectionUrl, messageConnector.MessageConnectionPassword, importConnectionCollection.ToArray());

                // If we received no work then exit
                if (importInfo != null && importInfo.ImportInfoInteriorCollection != null && importInfo.ImportInfoInteriorCollection.Count > 0)
                {
                    // Parallel.ForEach runs this method on several threads against one collection,
                    // so each add is serialised on the static mutex.
                    lock (mutex)
                    {
                        importInfoCollection.Add(importInfo);
                    }
                    NbrMessagesImported++;
                }
                else
                {
                    endOfList = true;
                }
            }

            // Logged once per connection per pass, including when zero messages were received.
            Logger.LogMessage("Total Number of messages received in this parse: " + NbrMessagesImported.ToString(CultureInfo.CurrentCulture), LogCategory.Debug);
        }


        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        private ImportConnectionCollection DetermineIfAnyActiveInputSources()
        {
            // Returns an empty collection rather than null when nothing has been loaded, so
            // callers can test Count directly.
            ImportConnectionCollection allActiveInputConnections = new ImportConnectionCollection();

            if (this.importConnectionCollection != null)
            {
                allActiveInputConnections = this.importConnectionCollection.FindActiveConnectors();
            }

            return allActiveInputConnections;
        }


        /// <summary>Gets the message connector objects.</summary>
        /// <returns>The list of message connector objects.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Ported code")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Ported code")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Ported code")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to be Ported")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        private ImportConnectionCollection InitializeConnectors()
        {
            // A single albin client is reused for all storage-mode connections in this load, and
            // its URL and credentials are overwritten for each one.
            DalsaTix.Core.TestingService2.albinService albinServiceClient = null;

            try
            {
                // Loads and filters the connections first. This also resets
                // lastSharedPoolsModificationDate, which DoWork's pool-change test relies on.
                ImportConnectionCollection importConnections = GetMessageConnectors();

                CertificateHelper.ApplyCertificateCheck();
                albinServiceClient = new DalsaTix.Core.TestingService2.albinService();

                // A fresh direct-mode configuration replaces the field on every load. Non-storage
                // connections are added to it below, and the finally block drops it when none were
                // added.
                this.directModeConfiguration = new DirectModeConfiguration();
                this.directModeConfiguration.TenantNumber = this.tenantNumber;
                this.directModeConfiguration.LogPrefix = this.logPrefix;

                if (importConnections != null)
                {
                    // Setup message connectors
                    foreach (ImportConnection importConnection in importConnections)
                    {
                        // Each connection has its own handler, so one failure is logged and the
                        // loop moves on. The failed connection still stays in the returned
                        // collection.
                        try
                        {
                            RetrieveSecureStorageHelper secureStorageHelper = new RetrieveSecureStorageHelper();
                            // With external storage, the message-connection and admin passwords of
                            // the first connector are fetched from the secret store and written
                            // into its settings before any call uses them.
                            if (importConnection.Settings.MessageConnectorCollection[0].CredentialStorageType == CredentialStorageType.External)
                            {
                                if (!string.IsNullOrEmpty(importConnection.Settings.MessageConnectorCollection[0].MessageConnectionPasswordSecret))
                                {
                                    importConnection.Settings.MessageConnectorCollection[0].MessageConnectionPassword = secureStorageHelper.GetSingleValueFromExternalStorage(importConnection.Settings.MessageConnectorCollection[0].MessageConnectionPasswordSecret);
                                }

                                if (!string.IsNullOrEmpty(importConnection.Settings.MessageConnectorCollection[0].AdminPasswordSecret))
                                {
                                    importConnection.Settings.MessageConnectorCollection[0].AdminPassword = secureStorageHelper.GetSingleValueFromExternalStorage(importConnection.Settings.MessageConnectorCollection[0].AdminPasswordSecret);
                                }
                            }

                            // Storage-mode connections have their input list reset on the
                            // connector before the importer sets them up. When the reset returns
                            // null, a warning is logged and setup is skipped.
                            if (importConnection.Settings.ConnectionMode == ConnectionMode.Storage)
                            {
                                Logger.LogMessage(logPrefix + " Initialize storage-mode connection " + importConnection.Settings.Description, LogCategory.Debug);

                                ImportMessageConnector messageConnector = importConnection.Settings.MessageConnectorCollection[0];

                                albinServiceClient.Url = messageConnector.MessageConnectionUrl + "/soap/albin";
                                if (!string.IsNullOrEmpty(messageConnector.MessageConnectionPassword))
                                {
                                    albinServiceClient.credentials = GaltarixLicensing.GetAlbinLicenseElement2("inputlist-reset", "process", messageConnector.MessageConnectionPassword);
                                }
                                else
                                {
                                    albinServiceClient.credentials = GaltarixLicensing.GetAlbinLicenseElement2("inputlist-reset");
                                }

                                inputlistresetres inputListReset = albinServiceClient.InputlistReset(new object());
                                if (inputListReset != null)
                                {
                                    MessageConnectorImporter mci = new MessageConnectorImporter();
                                    mci.SetupConnector(importConnection, albinServiceClient);
                                }
                                else
                                {
                                    Logger.LogMessage(logPrefix + " Failed to reset input list", LogCategory.Warning);
                                }
                            }
                            else
                            {
                                // Every other connection mode is handed to the direct-mode
                                // configuration instead of being polled by ReceiveMessage.
                                this.directModeConfiguration.AddConnection(importConnection);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            ExceptionHandler.ProcessException(ex);
                        }

                    }

                    // Returned even when individual connections failed, so DoWork records the new
                    // timestamps and does not retry them until the configuration changes again.
                    return importConnections;
                }

            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
            }
            finally
            {
                if (albinServiceClient != null)
                {
                    albinServiceClient = null;
                }

                // Runs after the return value is chosen. A configuration without inputs is
                // dropped, so DoWork and CheckForMessageConnectorMessages treat direct mode as
                // absent.
                if (directModeConfiguration != null && !directModeConfiguration.HasInputs())
                {
                    Logger.LogMessage("Import: No direct-mode inputs are configured", LogCategory.Debug);
                    directModeConfiguration = null;
                }
            }
            // Reached only after an exception in the outer try. DoWork then keeps its old
            // timestamps, and the change test triggers another load on the next pass.
            return null;
        }

        /// <summary>Gets the message connector objects.</summary>
        /// <returns>The list of message connector objects.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        private ImportConnectionCollection GetMessageConnectors()
        {
            // Stays null if the retried call never assigns it, and in that case an empty active
            // collection is returned.
            ImportConnectionCollection allConnections = null;
            ImportConnectionCollection activeConnections = new ImportConnectionCollection();

            // Reset the shared Pools modification date
            lastSharedPoolsModificationDate = DateTime.MinValue;

            // Shares one factory and proxy for the connection list and all pool lookups, and
            // disposes them when loading ends.
            using (CoreServiceChannelFactory<IServerService> serverServiceClientFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {

                IServerService serverServiceClientProxy = serverServiceClientFactory.CreateChannel();

                // The call is repeated according to the WCF retry type and the configured retry
                // count. It uses the worker's system session id, not the tenants' one.
                RetryHandler.ExecuteAction(() => allConnections = serverServiceClientProxy.GetImportConnections2(CoreWorker.SystemSessionId, false), RetryType.WcfService, ApplicationSettings.WcfServiceRetryCount);


                if (allConnections != null)

                {
                    foreach (ImportConnection importConnection in allConnections)
                    {
                        // Connections failing IsValidConnector are only logged as disabled and
                        // never reach the active list.
                        if (importConnection.IsValidConnector())
                        {
                            // Check if the connection uses a shared message connector pool, if so, fetch pool connections
                            if ((importConnection.Settings.ConnectorType == ImportMessageConnectorType.Shared) && importConnection.Settings.MessageConnectorPoolIdentity != null)
                            {
                                // Look for changes in pool configuration when importing message-connector connections
                                if (lastSharedPoolsModificationDate == DateTime.MinValue)
                                {
                                    // The pool date is fetched once per load, at the first
                                    // shared-pool connection. It stays MinValue when no connection
                                    // uses a pool, which switches off DoWork's pool-change test.
                                    lastSharedPoolsModificationDate = ImportWorker.GetLastSharedPoolsModificationDate();
                                }

                                MessageConnectorPool messageConnectorPool = null;
                                // The pool's connectors replace the connection's own list, so a
                                // change to the pool reaches the connection only on the next load.
                                RetryHandler.ExecuteAction(
                                        () => messageConnectorPool = serverServiceClientProxy.GetMessageConnectorPool(CoreWorker.SystemSessionId, importConnection.Settings.MessageConnectorPoolIdentity),
                                        RetryType.WcfService,
                                        ApplicationSettings.WcfServiceRetryCount);

                                importConnection.Settings.MessageConnectorCollection = messageConnectorPool.MessageConnectorCollection;
                            }

                            // Exclude inactive message connectors and those with no specified URL
                            if (importConnection.Settings.MessageConnectorCollection != null)
                            {
                                // After this filter, index 0 is the first active connector with a
                                // URL. The receive, reset and matching code all read that index.
                                importConnection.Settings.MessageConnectorCollection.RemoveAll(x => !x.Active || string.IsNullOrWhiteSpace(x.MessageConnectionUrl));
                            }

                            // Only add active import sources with maps to destinations
                            ImportSourceCollection updatedImportSources = new ImportSourceCollection();
                            // Keeps only active sources of the listed types. Email is kept only
                            // when the connection has SMTP settings and FAX only with FOIP
                            // settings; any other type is dropped.
                            foreach (ImportSource importSource in importConnection.ImportSources)
                            {
                                if (importSource.Active)
                                {
                                    switch ((ImportSourceType)importSource.ImportSourceType)
                                    {
                                        case ImportSourceType.DLM:
                                        case ImportSourceType.File:
                                        case ImportSourceType.FTP:
                                        case ImportSourceType.FTPS:
                                        case ImportSourceType.AmazonS3:
                                        case ImportSourceType.ODBCClient:
                                        case ImportSourceType.EWS:
                                            updatedImportSources.Add(importSource);
                                            break;
                                        case ImportSourceType.Email:
                                            if (importConnection.Settings.SmtpSettings != null)
                                            {
                                                updatedImportSources.Add(importSource);
                                            }
                                            break;
                                        case ImportSourceType.FAX:
                                            if (importConnection.Settings.FOIPSettings != null)
                                            {
                                                updatedImportSources.Add(importSource);
                                            }
                                            break;
                                    }
                                }
                            }
                            // Replaces the list on the connection object itself, so later source
                            // matching sees only the filtered sources.
                            importConnection.ImportSources = updatedImportSources;

                            // A connection needs at least one usable connector and at least one
                            // kept source to be used. Otherwise it is logged at Information level
                            // and left out.
                            if (importConnection.Settings.MessageConnectorCollection == null || importConnection.Settings.MessageConnectorCollection.Count == 0)
                            {
                                Logger.LogMessage(logPrefix + " Import connection '" + importConnection.Identity.Name + " will be ignored because no Message Connector is active", LogCategory.Information);
                            }
                            else if (importConnection.ImportSources.Count == 0)
                            {
                                Logger.LogMessage(logPrefix + " Import connection '" + importConnection.Identity.Name + " will be ignored because no import source is active", LogCategory.Information);
                            }
                            else
                            {
                                Logger.LogMessage(logPrefix + " Import connection '" + importConnection.Identity.Name + "' will be used", LogCategory.Debug);
                                // Only connections that passed every check are returned, each with
                                // a non-empty connector list.
                                activeConnections.Add(importConnection);
                            }
                        }
                        else
                        {
                            // Invalid connections are logged at Debug level only and take no
                            // further part in the load.
                            Logger.LogMessage(logPrefix + " Import connection '" + importConnection.Identity.Name + "' is disabled or will be ignored on this machine", LogCategory.Debug);
                        }
                    }
                }
            }
            return activeConnections;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Ported code")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Ported code")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Ported code")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to be Ported")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        internal void StopPassiveInputs()
        {
            // One albin client is reused for every connection reset during shutdown.
            DalsaTix.Core.TestingService2.albinService albinServiceClient = null;

            Logger.LogMessage(logPrefix + " Shutdown input", LogCategory.Debug);

            try
            {
                // Direct mode is shut down first, and its result is not checked, unlike in DoWork.
                if (directModeConfiguration != null)
                {
                    directModeConfiguration.Shutdown();
                }

                // The importer is told to stop before the input lists are reset.
                MessageConnectorImporter.SetStopping();

                CertificateHelper.ApplyCertificateCheck();
                albinServiceClient = new DalsaTix.Core.TestingService2.albinService();

                if (importConnectionCollection != null)
                {
                    foreach (ImportConnection importConnection in importConnectionCollection)
                    {
                        // Only storage-mode connections have input lists to reset. Direct-mode
                        // connections were handled by the shutdown above.
                        if (importConnection.Settings.ConnectionMode == ConnectionMode.Storage)
                        {
                            ImportMessageConnector messageConnector = importConnection.Settings.MessageConnectorCollection[0];
                            albinServiceClient.Url = messageConnector.MessageConnectionUrl + "/soap/albin";
                            if (!string.IsNullOrEmpty(messageConnector.MessageConnectionPassword))
                            {
                                albinServiceClient.credentials = GaltarixLicensing.GetAlbinLicenseElement2("inputlist-reset", "process", messageConnector.MessageConnectionPassword);
                            }
                            else
                            {
                                albinServiceClient.credentials = GaltarixLicensing.GetAlbinLicenseElement2("inputlist-reset");
                            }

                            // The first null reset response ends shutdown, so connections later in
                            // the collection keep their input lists.
                            inputlistresetres inputListReset = albinServiceClient.InputlistReset(new object());
                            if (inputListReset == null)
                            {
                                return;
                            }
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                // An exception also stops the loop, leaving the remaining connections unreset. It
                // is only logged.
                ExceptionHandler.ProcessException(ex);

            }
            finally
            {
                if (albinServiceClient != null)
                {
                    albinServiceClient = null;
                }
            }
        }

        #endregion Private Methods


    }
}
