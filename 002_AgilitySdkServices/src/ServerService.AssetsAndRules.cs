using System;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.Import;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Scripting;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Capture.Scanning;
using Agility.Sdk.Model.Variables;
using DalsaTix.Core.Model.Variables;
using Agility.Sdk.Model.RecentItems;
using QuickAppAccessSettings = Agility.Sdk.Model.QuickApps.QuickAppAccessSettings;
using CoreServicesCommunicator = DalsaTix.Core.Model.CoreServicesCommunicator;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Lookups;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Search;
using System.Diagnostics.CodeAnalysis;
using Agility.Sdk.Model.Audit;
using DalsaTix.Integration.Common;
using Agility.Sdk.Model.Server.TextCodes;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Rules;
using Agility.Sdk.Model.Users;
using DalsaTix.Core.Model.Users;
using Agility.Sdk.Model.Categories;
using DalsaTix.Core.Model.QuickApps;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Defines the <see cref="ServerService" />
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ServerService : DefaultSdkServiceBehavior, IServerService
    {
        /// <summary>
        /// Gets the projects that are enabled for preloading, and have active processes.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>The <see cref="Model.Capture.ProjectIdentityCollection" />.</returns>
        public ProjectIdentityCollection GetCaptureProjectsToPreload(string sessionId)
        {
            // Created before the try so the method can return it after the factory is disposed. If
            // anything fails, the exception is rethrown and this empty collection is never
            // returned.
            var projectsToPreload = new ProjectIdentityCollection();

            try
            {
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    // Converting the core result and disposing the factory happen on every call. A
                    // caller gets a fresh collection each time.
                    projectsToPreload.ConvertFromCoreModel(serverService.GetCaptureProjectsToPreload(sessionId));
                }
            }
            catch (Exception exception)
            {
                // Any failure, from the core call or the conversion, leaves as a fault built by
                // ExceptionHandler rather than as the raw exception.
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return projectsToPreload;
        }

        /// <summary>
        /// Gets the lookups for the specified identities.
        /// </summary>
        /// <param name="lookupIdentityCollection">A collection of lookup identities.</param>
        /// <returns>The lookups with items.</returns>
        public LookupCollection GetLookups2(LookupIdentityCollection lookupIdentityCollection)
        {
            var lookups = new LookupCollection();

            try
            {
                // Validation sits inside the try, so a null argument also reaches the client as a
                // processed fault, not as a bare ArgumentException.
                ArgumentValidator.ValidateForNotNull(nameof(lookupIdentityCollection), lookupIdentityCollection);

                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    // The core call takes its own identity type, so the SDK identities are copied
                    // into a new core collection first.
                    var lookupIdentities = new DalsaTix.Core.Model.Lookups.LookupIdentityCollection();
                    lookupIdentityCollection.ConvertCollectionToCoreModel(lookupIdentities);

                    var coreLookups = serverService.GetLookupsForLookupIdentityCollection(lookupIdentities);

                    lookups.ConvertFromCoreModel(coreLookups);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return lookups;
        }

        /// <summary>
        /// Returns a collection of AuditEntry2 from the Core Server..
        /// </summary>
        /// <param name="sessionId">SessionId.</param>
        /// <param name="fromDate">fromdate.</param>
        /// <param name="toDate">todate.</param>
        /// <param name="auditTypes">Collection of AuditType.</param>
        /// <param name="category">category.</param>
        /// <param name="level">level.</param>
        /// <returns>Collection of AuditEntry2.</returns>
        public AuditEntry2Collection GetAuditEntries2(string sessionId, AuditTypeCollection auditTypes, DateTime fromDate, DateTime toDate, short category, short level)
        {
            var auditEntriesCollection = new AuditEntry2Collection();

            try
            {
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    var coreAuditType = new DalsaTix.Core.Model.Audit.AuditTypeCollection();

                    // A null or empty auditTypes list still sends an empty core collection, never
                    // null. The core server always gets a collection to filter on.
                    if (auditTypes != null)
                    {
                        if (auditTypes.Count > 0)
                        {
                            foreach (var auditType in auditTypes)
                            {
                                // Each SDK audit type is converted one at a time, so the core list
                                // keeps the client's order and any duplicates.
                                var coreAudit = auditType.ConvertToCoreModel();
                                coreAuditType.Add(coreAudit);
                            }
                        }
                    }

                    // Dates, category and level are passed through unchanged. Any range or
                    // ordering checks on fromDate and toDate are left to the core server.
                    var auditEntries = serverService.GetAuditEntries(sessionId, coreAuditType, fromDate, toDate, category, level);
                    auditEntriesCollection.ConvertFromCoreModel(auditEntries);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return auditEntriesCollection;
        }

        /// <summary>
        /// Gets Audit Entries.
        /// </summary>
        /// <param name="sessionId">Session Id as string.</param>
        /// <param name="filter">Filter to get the audit entries.</param>
        /// <returns>An array of audit entries returned.</returns>
        public AuditEntry2Collection GetAuditEntries3(string sessionId, AuditEntriesFilter filter)
        {
            var auditEntriesCollection = new AuditEntry2Collection();

            try
            {
                // Unlike GetAuditEntries2, the filter here is required. It is converted whole, so
                // it must be non-null before ConvertToCoreModel is called on it.
                ArgumentValidator.ValidateForNotNull(nameof(filter), filter);

                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();

                    var auditEntries = serverService.GetAuditEntries2(sessionId, filter.ConvertToCoreModel());
                    auditEntriesCollection.ConvertFromCoreModel(auditEntries);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return auditEntriesCollection;
        }

        /// <summary>
        /// Gets the Categorisaions of the Audit Entries.
        /// </summary>
        /// <param name="sessionId">SessionId.</param>
        /// <returns>The AuditCategorisations.</returns>
        public AuditCategorisations GetAuditCategorisations(string sessionId)
        {
            // Created up front and only filled from the core result, so the method returns it once
            // conversion succeeds.
            var audirCategorisations = new AuditCategorisations();

            try
            {
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();

                    var auditEntries = serverService.GetAuditCategorisations(sessionId);
                    audirCategorisations.ConvertFromCoreModel(auditEntries);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return audirCategorisations;
        }

        /// <summary>
        /// Get a collection of ScanVrsProfile instances that represent Vrs profile configuration.
        /// </summary>
        /// <param name="sessionId">SessionId as string.</param>
        /// <param name="vrsProfileIdentities">Profile IDs as ScanVrsProfileIdentityCollection.</param>
        /// <returns>ScanVrsProfile collection in ScanVrsProfileCollection.</returns>
        public ScanVrsProfileCollection GetScanVrsProfilesConfiguration(string sessionId, ScanVrsProfileIdentityCollection vrsProfileIdentities)
        {
            try
            {
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    var vrsProfileIdCollection = new DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentityCollection();

                    // A null identity list is replaced with an empty one so that
                    // ConvertCollectionToCoreModel has something to run on. The core server then
                    // receives an empty collection rather than null.
                    vrsProfileIdentities = vrsProfileIdentities ?? new ScanVrsProfileIdentityCollection();

                    vrsProfileIdentities.ConvertCollectionToCoreModel(vrsProfileIdCollection);

                    var coreScanvrsProfileConfig = serverService.GetScanVrsProfilesConfiguration(sessionId, vrsProfileIdCollection);
                    var scanvrsProfileConfig = new ScanVrsProfileCollection();

                    scanvrsProfileConfig.ConvertFromCoreModel(coreScanvrsProfileConfig);

                    // The value is returned from inside the using block. It is read before the
                    // factory is disposed, and dispose still runs on the way out.
                    return scanvrsProfileConfig;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Get details on the best matching VRS profile for a scan job.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="scanVrsProfileIdentity">The scan job Id and scan source Id.</param>
        /// <returns>Details on the matching VRS profile.</returns>
        public ScanVrsProfileAssociations GetScanVrsProfileAssociations(string sessionId, ScanVrsProfileIdentity scanVrsProfileIdentity)
        {
            var profileAssociations = new ScanVrsProfileAssociations();

            try
            {
                // The identity is needed both for its scan job and its scan source, so a null is
                // rejected before any channel is opened.
                ArgumentValidator.ValidateForNotNull(nameof(scanVrsProfileIdentity), scanVrsProfileIdentity);

                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();

                    var coreScanvrsProfileIdentity = scanVrsProfileIdentity.ConvertToCoreModel();

                    var coreScanVrsProfileAssociations = serverService.GetScanVrsProfileAssociations(sessionId, coreScanvrsProfileIdentity);

                    profileAssociations.ConvertFromCoreModel(coreScanVrsProfileAssociations);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return profileAssociations;
        }

        /// <summary>
        /// Get the access settings of QuickaAppps.
        /// </summary>
        /// <param name="sessionId">seesion Id.</param>
        /// <returns>The QuickApp access settings.</returns>
        public QuickAppAccessSettings GetQuickAppAccessSettings(string sessionId)
        {
            var settings = new QuickAppAccessSettings();

            try
            {
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    var coreSettings = serverService.GetQuickAppAccessSettings(sessionId);

                    settings.ConvertFromCoreModel(coreSettings);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return settings;
        }

        /// <summary>
        /// Gets the binary asset data.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="assetId">The Asset identity.</param>
        /// <returns>Array of bytes containing the content.</returns>
        public byte[] GetAssetData(string sessionId, string assetId)
        {
            try
            {
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    // The byte array from the core server is passed straight back to the caller
                    // without copying or conversion.
                    return serverService.GetAssetData(sessionId, assetId);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Adds the asset data.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="assetName">Name of asset data to be added.</param>
        /// <param name="assetData">Data of asset to be added.</param>
        /// <returns>The ID of the created asset.</returns>
        public string AddAssetData(string sessionId, string assetName, byte[] assetData)
        {
            try
            {
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    // This older overload always stores the asset as AssetType.Generic with no
                    // category. Use AddAssetData2 to set either one.
                    return serverService.AddAssetData(sessionId, assetName, assetData, AssetType.Generic, null);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Adds the asset data.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="assetName">Name of asset data to be added.</param>
        /// <param name="assetData">Data of asset to be added.</param>
        /// <param name="assetType"> type of the asset.</param>
        /// <param name="categoryIdentity"> CategoryIdentity of the asset.</param>
        /// <returns>The ID of the created asset.</returns>
        public string AddAssetData2(string sessionId, string assetName, byte[] assetData, short assetType, CategoryIdentity categoryIdentity)
        {
            try
            {
                // Stays null when no category is supplied, and the core server is then called with
                // a null category.
                DalsaTix.Core.Model.Categories.CategoryIdentity coreCategoryIdentity = null;
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    if (categoryIdentity != null)
                    {
                        coreCategoryIdentity = categoryIdentity.ConvertToCoreModel();
                    }

                    // The short is cast straight to AssetType. Any short value passes, including
                    // one with no named member, and the core server decides what to do with it.
                    var cast = (AssetType)assetType;
                    return serverService.AddAssetData(sessionId, assetName, assetData, cast, coreCategoryIdentity);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Gets the asset data.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="assetName">Name of asset.</param>
        /// <param name="assetType"> type of the asset.</param>
        /// <returns>Data of the asset.</returns>
        public byte[] GetAssetDataByNameAndType(string sessionId, string assetName, short assetType)
        {
            try
            {
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    // Same unchecked short-to-AssetType cast as AddAssetData2. Name and type
                    // together pick the asset.
                    var cast = (AssetType)assetType;
                    return serverService.GetAssetDataByNameAndType(sessionId, assetName, cast);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Deletes the asset data.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="assetId">The Asset identity.</param>
        public void DeleteAssetData(string sessionId, string assetId)
        {
            try
            {
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    // No value comes back. Success is known only by the absence of a fault.
                    serverService.DeleteAssetData(sessionId, assetId);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Gets the latest import connections.
        /// </summary>
        /// <param name="sessionId">Session ID.</param>
        /// <returns>Latest import connections.</returns>
        public LatestImportConnections GetLatestImportConnections(string sessionId)
        {
            try
            {
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    var coreLatestImpCon = serverService.GetLatestImportConnections(sessionId);
                    // Built after the core call returns, so a failed call never allocates a
                    // result.
                    var latestImpCon = new LatestImportConnections();
                    latestImpCon.ConvertFromCoreModel(coreLatestImpCon);

                    return latestImpCon;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Validate a rule.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="rule">A rule.</param>
        /// <returns>The RuleValidationResult.</returns>
        public RuleValidationResult ValidateRule(string sessionId, Rule rule)
        {
            var ruleValidationResult = new Model.Rules.RuleValidationResult();

            try
            {
                // The rule is converted as a single object. A null would fail inside conversion,
                // so it is rejected here with a named argument.
                ArgumentValidator.ValidateForNotNull(nameof(rule), rule);

                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();

                    // Conversion happens after the channel is created. A bad rule therefore still
                    // costs a factory, which is disposed by the using block.
                    var coreRule = rule.ConvertToCoreModel();

                    var conditionValidationResult = serverService.ValidateRule(sessionId, coreRule);

                    ruleValidationResult.ConvertFromCoreModel(conditionValidationResult);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return ruleValidationResult;
        }

        /// <summary>
        /// Validate rules.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="rules">Rules.</param>
        /// <returns>A collection of RuleValidationResults.</returns>
        public RuleValidationResultCollection ValidateRules(string sessionId, RuleCollection rules)
        {
            var ruleValidationResults = new Model.Rules.RuleValidationResultCollection();

            try
            {
                // A null collection is rejected. An empty one is allowed and is sent to the core
                // server as an empty core RuleCollection.
                ArgumentValidator.ValidateForNotNull(nameof(rules), rules);

                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();

                    var coreRules = new DalsaTix.Core.Model.Rules.RuleCollection();

                    rules.ConvertCollectionToCoreModel(coreRules);

                    var conditionValidationResults = serverService.ValidateRules(sessionId, coreRules);

                    // One SDK result collection is built from the core results. The count and
                    // order follow whatever the core server returns.
                    ruleValidationResults.ConvertFromCoreModel(conditionValidationResults);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return ruleValidationResults;
        }

        /// <summary>
        /// Gets the recent items.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="recentItemFilter">The recent item filter.</param>
        /// <returns>The recent items.</returns>
        public RecentItemCollection GetRecentItems(string sessionId, RecentItemFilter recentItemFilter)
        {
            var recentItemCollection = new RecentItemCollection();

            try
            {
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();

                    // A missing filter becomes a default RecentItemFilter, so the core server
                    // always gets a filter object, never null.
                    recentItemFilter = recentItemFilter ?? new RecentItemFilter();

                    var coreFilter = recentItemFilter.ConvertToCoreModel();

                    var coreRecentItems = serverService.GetRecentItems(sessionId, coreFilter);

                    recentItemCollection.ConvertFromCoreModel(coreRecentItems);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return recentItemCollection;
        }

        /// <summary>
        /// Deletes all the recent items for the current user.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        public void DeleteRecentItems(string sessionId)
        {
            try
            {
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();

                    // Deletes every recent item for the user tied to this session. Nothing is
                    // passed to narrow the scope.
                    serverService.DeleteRecentItems(sessionId);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Execute an instance of the AutoStore node.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="integrationSiteIdentity">The integration site identity.</param>
        /// <param name="documentId">The identity of the document to save in ApplicationServer.</param>
        /// <param name="folderId">The identity of the folder to save document in CaptureServer.</param>
        /// <param name="fileType">The filetype to use when saving in CaptureServer.</param>
        /// <param name="submitRejectedDocuments">A value indicating whether to submit rejected documents or not.</param>
        public void ExecuteAutoStoreNode(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity, string documentId, string folderId, short fileType, bool submitRejectedDocuments)
        {
            try
            {
                // Validation and core errors reach the caller as processed faults, like the other
                // methods here.
                ArgumentValidator.ValidateForNotNull(nameof(integrationSiteIdentity), integrationSiteIdentity);

                // It uses the integration service channel factory, not the core server service factory
                // used by every other method here.
                using (var factory = CoreServicesCommunicator.CreateCoreServerIntegrationServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    var site = integrationSiteIdentity.ConvertToCoreModel();
                    // fileType is cast to DocumentFileType without a range check, like the asset type
                    // casts above.
                    var cast = (DocumentFileType)fileType;
                    serverService.ExecuteAutoStoreNode(sessionId, site, documentId, folderId, cast, submitRejectedDocuments);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Check if the license is Available.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="licenseId">ID of the License.</param>
        /// <returns>Returns status.</returns>
        public bool IsFeatureLicenseAvailable(string sessionId, int licenseId)
        {
            // Starts false, but it is only returned after a successful core call overwrites it. On
            // failure a fault is thrown instead.
            bool available = false;
            try
            {
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    // licenseId is passed as given. Whether an unknown id yields false or a fault
                    // is up to the core server.
                    available = serverService.IsFeatureLicenseAvailable(sessionId, licenseId);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return available;
        }

        /// <summary>
        /// Gets the capture repository configuration.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <returns>The capture repository configuration.</returns>
        public CaptureRepositoryConfiguration GetCaptureRepositoryConfiguration(string sessionId)
        {
            var repositoryConfiguration = new CaptureRepositoryConfiguration();

            try
            {
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();

                    // The configuration for the session is fetched and converted into the SDK
                    // model.
                    var coreRepositoryConfiguration = serverService.GetCaptureRepositoryConfiguration(sessionId);
                    repositoryConfiguration.ConvertFromCoreModel(coreRepositoryConfiguration);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return repositoryConfiguration;
        }

        /// <summary>
        /// Test an expression.
        /// </summary>
        /// <param name="sessionId">Session ID.</param>
        /// <param name="inputVariables">The input variables to be used in the test execution.</param>
        /// <param name="ruleText">Text of the rule to be executed.</param>
        /// <returns>VariableValue of the test execution.</returns>
        public VariableValue2 TestExpression(string sessionId, VariableValue3Collection inputVariables, string ruleText)
        {
            VariableValue2 variableValue = new VariableValue2();

            try
            {
                // inputVariables must be non-null. An empty collection is allowed, and the
                // expression then runs with no inputs.
                ArgumentValidator.ValidateForNotNull(nameof(inputVariables), inputVariables);

                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();

                    var coreInputVariables = new DalsaTix.Core.Model.Variables.VariableValueCollection();
                    // The SDK variables are copied into a new core VariableValueCollection.
                    // ruleText is sent as is, with no null check here.
                    inputVariables.ConvertCollectionToCoreModel(coreInputVariables);

                    var coreVariableValue = serverService.TestExpression(sessionId, coreInputVariables, ruleText);

                    variableValue.ConvertFromCoreModel(coreVariableValue);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return variableValue;
        }

        /// <summary>
        /// Gets the machine services.
        /// </summary>
        /// <param name="sessionId">Session ID.</param>
        /// <param name="machineServiceFilter">The machine Service Filter.</param>
        /// <returns>The machine services.</returns>
        public MachineServiceCollection GetMachineServices(string sessionId, MachineServiceFilter machineServiceFilter)
        {
            var machineServices = new MachineServiceCollection();

            try
            {
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();

                    // Unlike GetRecentItems, a missing filter stays null and is passed to the core
                    // server as null.
                    DalsaTix.Core.Model.Server.MachineServiceFilter filter = null;
                    if (machineServiceFilter != null)
                    {
                        filter = machineServiceFilter.ConvertToCoreModel();
                    }

                    var coreMachineServices = serverService.GetMachineServices(sessionId, filter);
                    machineServices.ConvertFromCoreModel(coreMachineServices);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return machineServices;
        }

        /// <summary>
        /// Encrypts a set of strings.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="unencryptedData">The strings to encrypt.</param>
        /// <returns>Corresponding encrypted strings.</returns>
        public Agility.Sdk.Model.Server.StringCollection EncryptStrings(string sessionId, Agility.Sdk.Model.Server.StringCollection unencryptedData)
        {
            Agility.Sdk.Model.Server.StringCollection sdkCollection = new Agility.Sdk.Model.Server.StringCollection();
            try
            {
                // A null input is rejected. An empty one makes a core call with an empty list and
                // returns an empty collection.
                ArgumentValidator.ValidateForNotNull(nameof(unencryptedData), unencryptedData);
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();

                    // The strings are copied one by one into the core StringCollection, keeping
                    // their order, so the outputs can match the inputs by position.
                    var coreCollection = new DalsaTix.Core.Model.StringCollection();
                    // unencrypted data from Sdk to core model
                    foreach (var stringObject in unencryptedData)
                    {
                        coreCollection.Add(stringObject);
                    }
                    // The plain strings cross to the core server here. Encryption is done there,
                    // not in this layer.
                    var encryptedData = serverService.EncryptStrings(sessionId, coreCollection);

                    // encrypted data from core to Sdk model
                    foreach (var stringObj in encryptedData)
                    {
                        // Results are copied in the order the core server returns them. The caller
                        // relies on the n-th output matching the n-th input.
                        sdkCollection.Add(stringObj);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return sdkCollection;
        }

        /// <summary>
        /// Adds a TextCode to the Server.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="textCode">The text code.</param>
        public void AddTextCode(string sessionId, TextCode textCode)
        {
            try
            {
                // The whole text code object is required because it is converted before it is
                // sent.
                ArgumentValidator.ValidateForNotNull(nameof(textCode), textCode);

                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();

                    var coreTextCode = textCode.ConvertToCoreModel();

                    serverService.AddTextCode(sessionId, coreTextCode);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Deletes a text code.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="textCodeID">The text code ID required to delete the text code.</param>
        public void DeleteTextCode(string sessionId, string textCodeID)
        {
            try
            {
                // Only null is rejected. An empty or unknown ID still goes to the core server,
                // which decides the outcome.
                ArgumentValidator.ValidateForNotNull(nameof(textCodeID), textCodeID);

                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    serverService.DeleteTextCode(sessionId, textCodeID);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }
    }
}
