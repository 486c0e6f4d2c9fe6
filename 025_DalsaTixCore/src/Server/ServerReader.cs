/*
 * Reads server-wide settings and assorted lookups from the repositories and returns them as model
 * objects. Most methods follow one pattern: validate an argument, open a TransactionScope from
 * TransactionFactory with TransactionScopeOption.Suppress, make one repository call, complete the
 * scope and return the result. GetServerSettings is the central path. It loads the settings,
 * attaches resource access tokens to each separation and PDF generation profile, refreshes logon
 * state form names outside cloud OCR mode, and replaces the LastModifiedBy id with a resource
 * name. GetServerSettings2 adds licensing data to that result, GetServerSettings3 copies one
 * requested section of it into a fresh object, and GetProtectedItems merges several protected-item
 * sources into one collection.
 */
namespace DalsaTix.Core.Server
{
    #region Using Directives

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Transactions;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.BusinessEvents;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.PdfGeneration;
    using DalsaTix.Core.Model.Capture.Separation;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Exception;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Scripting;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Variables;

    #endregion Using Directives

    /// <summary>
    /// This class is responsible for reading information for the Server Library from database and passing it on to the
    /// Model.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ServerReader
    {
        /// <summary>
        /// Method to retrieve all the server settings for TaldeRo.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ServerSettings GetServerSettings()
        {
            // This empty instance is replaced by the repository result inside the scope, so the
            // caller only ever receives the repository's object.
            ServerSettings serverSettings = new ServerSettings();

            // The scope is requested with the Suppress option, so the reads below run outside any
            // ambient transaction the caller may have open. Complete is reached only if every read
            // succeeds; if one throws, the using block disposes the scope without it and the
            // exception propagates.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository builds the settings object, including ServerEntity and its
                // capture profiles; the boolean argument is passed through as it stands.
                serverSettings = RepositoryFactory.CreateServerRepository().GetServerSettings(false);
                // Both profile collections are taken from the settings object just loaded, so the
                // loops below change the same profile instances the caller will receive.
                SeparationProfileCollection separationProfiles = serverSettings.ServerEntity.CaptureProfiles.SeparationProfiles;
                PdfGenerationProfileCollection pdfGenerationProfiles = serverSettings.ServerEntity.CaptureProfiles.PdfGenerationProfiles;

                // One token lookup is made per separation profile, keyed by its identity id, all
                // inside the same scope. With five separation profiles this loop makes five
                // lookups, and an empty collection makes none.
                foreach (SeparationProfile separationProfile in separationProfiles)
                {
                    separationProfile.ResourceAccessTokens = this.GetResourceAccessTokensForCaptureProfile(separationProfile.Identity.Id);
                }

                // PDF generation profiles get the same per-profile token lookup by identity id,
                // independently of the separation profiles above.
                foreach (PdfGenerationProfile pdfGenerationProfile in pdfGenerationProfiles)
                {
                    pdfGenerationProfile.ResourceAccessTokens = this.GetResourceAccessTokensForCaptureProfile(pdfGenerationProfile.Identity.Id);
                }

                // Logon state form names are refreshed only when
                // ApplicationSettings.IsInCloudOCRMode is false; in cloud OCR mode
                // LogonStateFormSettings is returned exactly as the repository loaded it.
                if (!ApplicationSettings.IsInCloudOCRMode)
                {
                    PopoulateLogonStateFormsWithLatestFormNames(serverSettings.ServerEntity.LogonStateFormSettings);
                }

                // On load LastModifiedBy holds a resource id; the steps below turn it into a name
                // for display.
                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                ResourceIdentity resourceIdentity = new ResourceIdentity { Id = serverSettings.LastModifiedBy };
                // The existence check comes first so that an id with no matching resource gets a
                // fixed label and is not looked up by name.
                if (resourceRepository.CheckIfResourceExists(resourceIdentity))
                {
                    // After this assignment LastModifiedBy holds a resource name, not an id, so
                    // callers of this method must not use it as an identifier.
                    serverSettings.LastModifiedBy = resourceRepository.GetResourceNameUsingId(serverSettings.LastModifiedBy);
                }
                else
                {
                    // A missing resource, such as one removed after it last edited the settings,
                    // yields the literal "Unknown".
                    serverSettings.LastModifiedBy = "Unknown";
                }
                
                // Complete is the last step, after all enrichment, so it is only reached once
                // every repository call above has returned.
                scope.Complete();
            }

            return serverSettings;
        }

       
        /// <summary>
        /// Method to retrieve all the server settings for TaldeRo.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ServerSettings2 GetServerSettings2()
        {
            // The new wrapper is filled in two steps: the fully enriched result of
            // GetServerSettings, then licensing data.
            ServerSettings2 serverSettings2 = new ServerSettings2();
            // Tokens, logon form names and the LastModifiedBy name are therefore already in place,
            // and this call runs inside GetServerSettings' own Suppress scope.
            serverSettings2.ServerSettings = this.GetServerSettings();

            if (!ApplicationSettings.IsInCloudOCRMode)
            {
                // Licensing data is filled only outside cloud OCR mode, and null is passed as the
                // second argument. In cloud OCR mode the wrapper carries only ServerSettings.
                this.PopulateLicensingData(serverSettings2, null);
            }
            
            return serverSettings2;
        }

        /// <summary>
        /// Method to retrieve partial server settings for TaldeRo.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ServerSettings2 GetServerSettings3(short settingsSection)
        {
            // The full settings are loaded and enriched on every call, whatever section is asked
            // for, so a request for a single small section costs as much as GetServerSettings.
            ServerSettings2 fullServerSettings = new ServerSettings2();
            fullServerSettings.ServerSettings = this.GetServerSettings();

            // A separate object is returned so that the caller receives only the requested section
            // and not the whole settings graph.
            ServerSettings2 partialServerSettings = new ServerSettings2();
            // The audit fields are copied for every section. LastModifiedBy is already the
            // resolved resource name or "Unknown" from GetServerSettings.
            partialServerSettings.ServerSettings.LastModifiedBy = fullServerSettings.ServerSettings.LastModifiedBy;
            partialServerSettings.ServerSettings.LastModifiedDate = fullServerSettings.ServerSettings.LastModifiedDate;

            // The short is cast directly to ServerSettingsSection. C# allows any short value in
            // such a cast, so a number with no matching case below, including one outside the
            // enum's defined values, falls through to the default branch.
            switch ((ServerSettingsSection)settingsSection)
            {
                case ServerSettingsSection.DBSettings:
                    {
                        // Each Populate helper reads from the full settings and receives the
                        // partial object by ref, so it may fill the existing partial object or
                        // replace it entirely.
                        PopulateDatabaseSettingsSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.NodeColors:
                    {
                        PopulateNodeColorsSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.ProcessExceptions:
                    {
                        PopulateProcessExceptionsSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.RetentionPolicy:
                    {
                        PopulateRetentionPolicySection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.ReportingServer:
                    {
                        PopulateReportingServerSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.PasswordLogon:
                    {
                        PopulatePasswordLogonSettingsSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.MultiFactorAuthentication:
                    {
                        PopulateMFASettingsSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.Forms:
                    {
                        PopulateFormsSettingsSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.ScanForms:
                    {
                        PopulateScanFormsSettingsSection(fullServerSettings, ref partialServerSettings);
                        // ScanForms is the only case that sets an extra field here:
                        // BlobStorageType is read from GlobalSettings.GetBlobStorageType rather
                        // than from the loaded settings.
                        partialServerSettings.ServerSettings.BlobStorageType = GlobalSettings.GetBlobStorageType;
                        break;
                    }
                case ServerSettingsSection.ActivityForms:
                    {
                        PopulateActivityFormsSettingsSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.ThreadPools:
                    {
                        PopulateThreadPoolsSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.Whitelist:
                    {
                        PopulateWhitelistSettingsSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.Email:
                    {
                        PopulateEmailSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.Scripting:
                    {
                        PopulateScriptingSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.ResourceExtensionId:
                    {
                        PopulateResourceExtensionId(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.LicenseServerSection:
                    {
                        PopulateLicenseServerSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.DocumentConversionProfile:
                    {
                        PopulateDocumentConversionProfileSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.ScanVRSProfile:
                    {
                        PopulateScanVrsProfileSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                
                case ServerSettingsSection.ConfigureCaptureGroups:
                    {
                        PopulateConfigureCaptureGroupsSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.PdfGenerationProfile:
                    {
                        this.PopulatePdfGenerationProfileSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.SeparationProfile:
                    {
                        this.PopulateSeparationProfileSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.CaptureConfigureKeys:
                    {
                        PopulateCaptureConfigureKeysSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.LicenseStatistics:
                    {
                        PopulateLicenseStatisticsSection(fullServerSettings, ref partialServerSettings);
                        // LicenseStatistics runs a second step that receives only the full
                        // settings and not the partial object; it runs after the section has been
                        // copied into the partial object.
                        PopulateVolumeLicenseUsedCount(fullServerSettings);
                        break;
                    }
                case ServerSettingsSection.SystemAndUserSessions:
                    {
                        PopulateSystemAndUserSessionsSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.SystemSettings:
                    {
                        PopulateSystemSettingsSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.WorkProcessSettings:
                    {
                        PopulateWorkProcessSettingsSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.QuickApps:
                    {
                        PopulateQuickAppsSettingsSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.ProcessAutoArrange:
                    {
                        PopulateProcessAutoArrangeSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.SolutionRollback:
                    {
                        this.PopulateSolutionRollbackSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.IntegrationVaultSettings:
                    {
                        this.PopulateIntegrationVaultSettingsSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.SecurityKeySettings:
                    {
                        this.PopulateSecurityKeySettingsSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.QueryDefaultSettings:
                    // This case has no braces but behaves like the others: one helper call and
                    // then break.
                    PopulateQueryDefaultSettingsSection(fullServerSettings, ref partialServerSettings);
                    break;
                case ServerSettingsSection.Acl:
                    {
                        PopulateCustomFormsAclSettingsSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.AIProxyServiceRegion:
                    {
                        PopulateAIProxyServiceRegionSettingsSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                case ServerSettingsSection.ChunkingSettings:
                    {
                        this.PopulateChunkingSettingsSection(fullServerSettings, ref partialServerSettings);
                        break;
                    }
                
                // If the case is not recognized, throw a client error instead of a server error.
                // Because it would be nice to know what requests are causing this error as its not
                // possible to put a breakpoint here.
                default:
                    {
                        // An unrecognised section raises a user exception with
                        // CommonErrorCodes.InvalidEnumArgumentError cast to ErrorCode, so no
                        // partial object is returned for it.
                        throw ExceptionHandler.CreateUserException((ErrorCode)CommonErrorCodes.InvalidEnumArgumentError);
                    }
            }

            // For every recognised section the result holds the two audit fields plus whatever
            // that section's helper put in place.
            return partialServerSettings;
        }
        
        /// <summary>
        /// Method to retrieve the Server last monitor check run time
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public DateTime GetLastMonitorRuntime()
        {
            // The default DateTime is overwritten by the repository value inside the scope and is
            // returned only if that assignment is skipped, which happens only when the repository
            // throws and nothing is returned at all.
            DateTime lastMonitorRuntime = new DateTime();
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The run time comes straight from the server repository with no conversion.
                lastMonitorRuntime = RepositoryFactory.CreateServerRepository().GetLastMonitorRuntime();
                
                scope.Complete();
            }

            return lastMonitorRuntime;
        }

        /// <summary>
        /// This returns the list of all the TA Servers Servers in the enviornment.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public KnownServerCollection GetEngineList()
        {
            // The collection created here is discarded once the repository returns its own
            // collection.
            KnownServerCollection knownServers = new KnownServerCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The engine list is returned exactly as the repository builds it, without
                // filtering.
                knownServers = RepositoryFactory.CreateServerRepository().GetEngineList();
                
                scope.Complete();
            }

            return knownServers;
        }

        /// <summary>
        /// This method returns location of server on the basis of Server Id.
        /// </summary>
        /// <param name="serverId">This is the unique Id of the Server.</param>
        /// <returns>Location of the Server.</returns>
        public string GetLocation(string serverId)
        {
            // A null or empty serverId is rejected before any scope is opened or repository
            // created.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("serverId", serverId);
            string location = string.Empty;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Whatever the repository returns for the id, including null or an empty string,
                // is passed back unchanged.
                location = RepositoryFactory.CreateServerRepository().GetLocation(serverId);
                
                scope.Complete();
            }

            return location;
        }

        /// <summary>
        /// Method to retrieve all the catalog based protected items in Built-in folder and system entities in TaldeRo.
        /// </summary>
        /// <param name="protectedItemFilter">Item filter carrying type, name and id.</param>
        /// <returns>List o protected items.</returns>
        public ProtectedItemSummaryCollection GetProtectedItems(ProtectedItemFilter protectedItemFilter)
        {
            // A null filter is rejected up front, because its ApplyItemTypeFilter, ItemType and
            // Name are read below.
            ArgumentValidator.ValidateForNotNull("protectedItemFilter", protectedItemFilter);
            // The result stays null until the repository assigns it. If the repository returns
            // null and no extra items are found, null is returned and not an empty collection.
            ProtectedItemSummaryCollection protectedCollection = null;

            // When true, all three extra item groups below are added regardless of ItemType.
            bool fetchAll = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository's own protected items come first in the result, and the entries
                // gathered below are appended after them.
                protectedCollection = RepositoryFactory.CreateServerRepository().GetProtectedItems(protectedItemFilter);

                // Fetch all protected items returned by the TA Attribute db proc
                ITransConfigRepository transConfigRepository = RepositoryFactory.CreateCaptureConfigurationRepository();

                // If the item-type filter is off, ItemType is ignored. For example,
                // ApplyItemTypeFilter false with ItemType set to TAFolderType still adds
                // classification groups, document groups and folder types.
                if (!protectedItemFilter.ApplyItemTypeFilter)
                {
                    fetchAll = true;
                }

                // TA Class now added to Protected Item    
                // Get protected classification groups.
                if (fetchAll || protectedItemFilter.ItemType == SpaPackageItemType.TAClass)
                {
                    // Initialize filter.
                    ClassificationGroupFilter classificationGroupFilter = new ClassificationGroupFilter();
                    // Only protected groups are requested, and the filter's Name is passed on as
                    // search text; the filter's id is not used for this query.
                    classificationGroupFilter.ProtectedOnly = true;
                    classificationGroupFilter.SearchText = protectedItemFilter.Name;

                    // Get classification group summary.
                    ClassificationGroupSummaryCollection classificationGroupCollection = transConfigRepository.GetClassificationGroups(classificationGroupFilter);

                    // A null or empty group collection adds nothing, and the result is left as the
                    // repository returned it.
                    if (classificationGroupCollection != null && classificationGroupCollection.Count > 0)
                    {
                        foreach (ClassificationGroupSummary classificationGroupSummary in classificationGroupCollection)
                        {
                            // Each group summary is mapped to a protected item with the same Id
                            // and Name, tagged as TAClass so callers can tell the sources apart.
                            ProtectedItemSummary protectedItemSummary = new ProtectedItemSummary();
                            protectedItemSummary.Id = classificationGroupSummary.Id;
                            protectedItemSummary.Name = classificationGroupSummary.Name;
                            protectedItemSummary.ItemType = SpaPackageItemType.TAClass;

                            // The collection is created lazily, only when an item is about to be
                            // added to a null repository result. This same check is repeated in
                            // the two blocks below.
                            if (protectedCollection == null)
                            {
                                protectedCollection = new ProtectedItemSummaryCollection();
                            }

                            protectedCollection.Add(protectedItemSummary);
                        }
                    }
                }

                // TA Capture Documents. 
                // Get protected document groups.
                if (fetchAll || protectedItemFilter.ItemType == SpaPackageItemType.TACaptureDocument)
                {
                    // Initialize filter.
                    DocumentGroupFilter documentGroupFilter = new DocumentGroupFilter();
                    // Document groups are queried the same way: protected only, with the filter's
                    // Name as search text.
                    documentGroupFilter.ProtectedOnly = true;
                    documentGroupFilter.SearchText = protectedItemFilter.Name;

                    // Get document group summary.
                    DocumentGroupSummaryCollection documentGroupCollection = transConfigRepository.GetDocumentGroups(documentGroupFilter);
                    // Each returned document group becomes a protected item tagged
                    // TACaptureDocument and is appended after any classification groups already
                    // added.
                    if (documentGroupCollection != null && documentGroupCollection.Count > 0)
                    {
                        foreach (DocumentGroupSummary documentGroupSummary in documentGroupCollection)
                        {
                            ProtectedItemSummary protectedItemSummary = new ProtectedItemSummary();
                            protectedItemSummary.Id = documentGroupSummary.Id;
                            protectedItemSummary.Name = documentGroupSummary.Name;
                            protectedItemSummary.ItemType = SpaPackageItemType.TACaptureDocument;

                            // Creating the collection here covers the case where both the
                            // repository result and the classification block left it null.
                            if (protectedCollection == null)
                            {
                                protectedCollection = new ProtectedItemSummaryCollection();
                            }

                            protectedCollection.Add(protectedItemSummary);
                        }
                    }
                }

                // TA Folder Type.
                // Get protected folder types.
                if (fetchAll || protectedItemFilter.ItemType == SpaPackageItemType.TAFolderType)
                {
                    // Initialize filter.
                    FolderTypeFilter folderTypeFilter = new FolderTypeFilter();
                    // Folder types are the last source, again protected only and searched by the
                    // filter's Name.
                    folderTypeFilter.ProtectedOnly = true;
                    folderTypeFilter.SearchText = protectedItemFilter.Name;

                    // Get folder type summary.
                    FolderTypeSummaryCollection folderTypeCollection = transConfigRepository.GetFolderTypes(folderTypeFilter);
                    // Each folder type becomes a protected item tagged TAFolderType and is
                    // appended at the end. With ApplyItemTypeFilter true and ItemType
                    // TAFolderType, this is the only block that runs.
                    if (folderTypeCollection != null && folderTypeCollection.Count > 0)
                    {
                        foreach (FolderTypeSummary folderTypeSummary in folderTypeCollection)
                        {
                            ProtectedItemSummary protectedItemSummary = new ProtectedItemSummary();
                            protectedItemSummary.Id = folderTypeSummary.Id;
                            protectedItemSummary.Name = folderTypeSummary.Name;
                            protectedItemSummary.ItemType = SpaPackageItemType.TAFolderType;

                            // The same lazy creation is used here, so a null result becomes a
                            // collection as soon as one folder type is found.
                            if (protectedCollection == null)
                            {
                                protectedCollection = new ProtectedItemSummaryCollection();
                            }

                            protectedCollection.Add(protectedItemSummary);
                        }
                    }
                }

                // Complete runs only after all the queries that apply to the filter have returned.
                scope.Complete();
            }

            // The order of the result is: repository items, then classification groups, then
            // document groups, then folder types. Any source may contribute nothing, and none is
            // checked for duplicates.
            return protectedCollection;
        }

        /// <summary>
        /// Method to get all the instance data for a given TaldeRo instance.
        /// </summary>
        /// <param name="entityInstanceIdentity">TaldeRo instance identifier for which the instance data needs to be retrieved.</param>
        /// <param name="dataFormat">Format of the data.</param>
        /// <returns>SPPEntityInstance object containing the instance data</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public SPPEntityInstance GetEntityInstance(SPPEntityInstanceIdentity entityInstanceIdentity, DataFormat dataFormat, string language = null)
        {
            // A null identity is rejected before the language default is worked out.
            ArgumentValidator.ValidateForNotNull("entityInstanceIdentity", entityInstanceIdentity);
            SPPEntityInstance sppEntityInstance = null;
            // When no language is passed, the current thread's culture name is used instead, so
            // the repository receives names such as "en-US" taken from the request thread.
            if (string.IsNullOrEmpty(language))
            {
                // Both a null and an empty language take this default, so the repository is never
                // given an empty language string by this method.
                language = System.Threading.Thread.CurrentThread.CurrentCulture.ToString();
            }

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The identity, the data format and the resolved language go to the repository
                // unchanged, and its instance is returned as is.
                sppEntityInstance = RepositoryFactory.CreateServerRepository().GetEntityInstance(entityInstanceIdentity, dataFormat, language);
                
                scope.Complete();
            }

            return sppEntityInstance;
        }

        /// <summary>
        /// Method to get instance data for all the TaldeRo instances for a given entity and filters
        /// </summary>
        /// <param name="entityInstancesIdentity">Values to be used to filter the result</param>
        /// <param name="dataFormat">Enumeration determines the structure of the data returned</param>
        /// <returns>SPPEntityInstanceCollection containing all the instance data matching the filters</returns>
        public SPPEntityInstanceCollection GetEntityInstances(SPPEntityInstancesIdentity entityInstancesIdentity, DataFormat dataFormat)
        {
            // This collection is replaced by the repository result. The identity argument is not
            // validated in this method and is passed straight to the repository.
            SPPEntityInstanceCollection entityInstanceCollection = new SPPEntityInstanceCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Filtering happens in the repository using both the identity filters and the
                // requested data format.
                entityInstanceCollection = RepositoryFactory.CreateServerRepository().GetEntityInstances(entityInstancesIdentity, dataFormat);
                
                scope.Complete();
            }

            return entityInstanceCollection;
        }

        /// <summary>
        /// Method to get instance data for a TaldeRo entity instance whose key field matches key field mapping
        /// </summary>
        /// <param name="entityIdentity">Entity to which instance belongs</param>
        /// <param name="keyFields">Either Remote key, Primary key or TA instance ID</param>
        /// <returns>TaldeRo instance on which instance data is retrieved</returns>
        public string GetEntityDefinitionSingleInstance(SPPEntityDefinitionIdentity entityIdentity, EntityFieldMappingCollection keyFields)
        {
            // Only entityIdentity is checked here; keyFields goes to the helper as given.
            ArgumentValidator.ValidateForNotNull("entityIdentity", entityIdentity);
            // The helper builds a filter identity from the key field mappings and the entity
            // definition's ID.
            SPPEntityInstancesIdentity sppEntityInstancesIdentity = this.CreateInstancesIdentityFromFieldMappings(keyFields, entityIdentity.ID);

            // Setting entityInstanceIdentity's Id as null to retrieve data for any TaldeRo instance of the given entity
            sppEntityInstancesIdentity.SPPEntityInstanceIdentity.Id = null;

            // Retrieving instance data of all the TaldeRo instances and efficient filters on sppEntityInstancesIdentity
            SPPEntityInstanceCollection sppEntityInstanceCollection = this.GetEntityInstances(sppEntityInstancesIdentity, DataFormat.Flat);

            // If the collection is not null, which means it has at least one instance data, return the Id of the first element. Else return an empty string
            if (sppEntityInstanceCollection != null && sppEntityInstanceCollection.Count > 0)
            {
                // When several instances match the key fields, the first one in the repository's
                // order is chosen, and only its Id is returned.
                return sppEntityInstanceCollection[0].Identity.Id;
            }
            else
            {
                // No match, or a null collection, gives String.Empty rather than null, so callers
                // test for an empty string.
                return String.Empty;
            }
        }

        /// <summary>
        /// Method to get instance data for entity Instance
        /// </summary>
        /// <param name="entityDefinitionIdentity">Entity to which instance belongs</param>
        /// <param name="entityInstanceIdentity">Id of the instance</param>
        /// <returns>TaldeRo instance on which instance data is retrieved</returns>
        public SPPEntityInstance GetPreviousInstanceForEntity(SPPEntityDefinitionIdentity entityDefinitionIdentity, SPPEntityInstanceIdentity entityInstanceIdentity)
        {
            // Both identities are checked before the repository is created; the validation
            // messages name them sppEntityInstanceIdentity and SPPEntityDefinitionIdentity.
            ArgumentValidator.ValidateForNotNull("sppEntityInstanceIdentity", entityInstanceIdentity);
            ArgumentValidator.ValidateForNotNull("SPPEntityDefinitionIdentity", entityDefinitionIdentity);
            SPPEntityInstance sppEntityInstance = new SPPEntityInstance();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Only the definition's ID and the instance's Id string reach the repository, and
                // its result replaces the empty instance created above.
                sppEntityInstance = RepositoryFactory.CreateServerRepository().GetPreviousInstanceForEntity(entityDefinitionIdentity.ID, entityInstanceIdentity.Id);
                
                scope.Complete();
            }

            return sppEntityInstance;
        }

        /// <summary>
        /// Get Instance of the Entity
        /// </summary>
        /// <param name="entityInstanceIdentities"></param>
        /// <returns>TaldeRo instance on which instance data is retrieved</returns>
        public SPPEntityInstanceCollection GetEntityInstancesData(SPPEntityInstanceIdentityCollection entityInstanceIdentities)
        {
            // A null identity collection is rejected, while an empty one is passed through to the
            // repository.
            ArgumentValidator.ValidateForNotNull("sppEntityInstanceIdentities", entityInstanceIdentities);
            SPPEntityInstanceCollection sppEntityInstances = new SPPEntityInstanceCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The data format is fixed to Flat here, unlike GetEntityInstances, where the
                // caller chooses it.
                sppEntityInstances = RepositoryFactory.CreateServerRepository().GetEntityInstancesData(entityInstanceIdentities, DataFormat.Flat);
                
                scope.Complete();
            }

            return sppEntityInstances;
        }

        /// <summary>
        /// Retrieves the Resource Entity Definition.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public SPPEntityDefinition GetResourceEntityDef()
        {
            // The empty definition is replaced by whatever the repository returns.
            SPPEntityDefinition sppEntityDefinition = new SPPEntityDefinition();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The resource entity definition is read with no parameters, so every call returns
                // the same definition from the repository.
                sppEntityDefinition = RepositoryFactory.CreateServerRepository().GetResourceEntityDef();

                scope.Complete();
            }

            return sppEntityDefinition;
        }

        /// <summary>
        /// Method to get the target runtime value. 
        /// </summary>
        /// <param name="targetDefinitionIdentity">Identity of the target definition.</param>
        /// <param name="userFrequency">User frequency.</param>
        /// <returns>target runtime value as request.</returns>
        public object GetTargetRuntimeValue(TargetDefinitionIdentity targetDefinitionIdentity, Frequency userFrequency)
        {
            // A null target definition identity is rejected, because its Id is read below.
            ArgumentValidator.ValidateForNotNull("targetDefinitionIdentity", targetDefinitionIdentity);
            object targetValue = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The value is returned as an untyped object, so callers must cast it to the type
                // they expect for this target.
                targetValue = RepositoryFactory.CreateServerRepository().GetTargetRuntimeValue(targetDefinitionIdentity.Id, userFrequency);
                
                scope.Complete();
            }

            return targetValue;
        }

        /// <summary>
        /// Method to check if resource is in administrator group.
        /// </summary>
        /// <param name="sessionId">Session id of currently logged-in user.</param>
        /// <returns>Boolean indicating if resource is in administrator group or not.</returns>
        public bool IsResourceInAdministratorGroup(string sessionId)
        {
            // False is returned only if the repository reports false; the session id is not
            // validated in this method.
            bool isResourceAdministrator = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The session id is passed as given, and the group check is done in the
                // repository.
                isResourceAdministrator = RepositoryFactory.CreateServerRepository().IsResourceInAdministratorGroup(sessionId);
                
                scope.Complete();
            }

            return isResourceAdministrator;
        }

        /// <summary>
        /// Method to check if custom exception code map value.
        /// </summary>
        /// <param name="exceptionCode">Exception code.</param>
        /// <returns>CustomExceptionSummary</returns>
        public CustomExceptionSummary GetExceptionMap(string exceptionCode)
        {
            // The empty summary is replaced by the repository result, which may differ from a new
            // instance, for example when no mapping exists for the code.
            var exceptionRecord = new CustomExceptionSummary();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The exception code is looked up through the repository's GetExceptionMapId
                // method.
                exceptionRecord = RepositoryFactory.CreateServerRepository().GetExceptionMapId(exceptionCode);

                scope.Complete();
            }

            return exceptionRecord;
        }

        /// <summary>
        /// Does business rule exist.
        /// </summary>
        /// <param name="businessRuleIdentity">Business Rule Identity.</param>
        /// <returns>Flag indicating whether Business Rule Exists</returns>
        public bool DoesBusinessRuleExist(BusinessRuleIdentity businessRuleIdentity)
        {
            // The flag starts as false and only changes when the repository reports that the rule
            // exists.
            bool doesBusinessRuleExist = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The whole identity is passed, so the repository decides which of its fields to
                // match on.
                doesBusinessRuleExist = RepositoryFactory.CreateServerRepository().DoesBusinessRuleExist(businessRuleIdentity);
                
                scope.Complete();
            }

            return doesBusinessRuleExist;
        }

        /// <summary>
        /// Reports whether the server repository finds a version for the given business rule
        /// identity, using the same Suppress-scope pattern as the other lookups.
        /// </summary>
        public bool BusinessRuleVersionExists(BusinessRuleIdentity businessRuleIdentity)
        {
            bool businessRuleVersionExist = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                businessRuleVersionExist = RepositoryFactory.CreateServerRepository().BusinessRuleVersionExists(businessRuleIdentity);

                scope.Complete();
            }

            return businessRuleVersionExist;
        }

        /// <summary>
        /// Check whether business rule name already exists; only applicable to non-caselaw rules.
        /// </summary>
        /// <param name="businessRuleIdentity">Business Rule Identity with name which is to be checked</param>        
        /// <returns>bool indicating whether business rule exists</returns>
        public bool BusinessRuleNameExists(BusinessRuleIdentity businessRuleIdentity)
        {
            // As with the other rule checks, the identity is not validated here before being
            // passed on.
            bool businessRuleExist = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The name check is made in the repository. The summary above limits it to
                // non-caselaw rules, and nothing in this method enforces that.
                businessRuleExist = RepositoryFactory.CreateServerRepository().BusinessRuleNameExists(businessRuleIdentity);

                scope.Complete();
            }

            return businessRuleExist;
        }

        /// <summary>
        /// Is business target exists.
        /// </summary>
        /// <param name="targetDefinition">Target Definition.</param>
        /// <returns>Flag indicating whether business target exists</returns>
        public bool IsBusinessTargetExists(TargetDefinition targetDefinition)
        {
            bool isBusinessTargetExists = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The whole target definition object is passed to the repository for the existence
                // check.
                isBusinessTargetExists = RepositoryFactory.CreateServerRepository().IsBusinessTargetExists(targetDefinition);
                
                scope.Complete();
            }

            return isBusinessTargetExists;
        }
       
        /// <summary>
        /// Get list of supported script engines for script language
        /// </summary>
        /// <param name="language">object of ScriptLanguage</param>
        /// <returns>collection of supported script engines with script language</returns>
        public ScriptingLanguageCollection GetNormalScriptLanguages(ScriptLanguage language)
        {
            // A null language is rejected, because its ScriptEngineName is read below.
            ArgumentValidator.ValidateForNotNull("language", language);
            ScriptingLanguageCollection supportEngines = new ScriptingLanguageCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Only the engine name from the ScriptLanguage object is used for the lookup; its
                // other members are ignored.
                supportEngines = RepositoryFactory.CreateServerRepository().GetNormalScriptLanguages(language.ScriptEngineName);
                
                scope.Complete();
            }

            return supportEngines;
        }

        /// <summary>
        /// Retrieves script references
        /// </summary>
        /// <param name="serverRef">flag to indicate server or client script reference</param>
        /// <returns>list of string referencves</returns>
        public StringCollection GetReferences(bool serverRef)
        {
            StringCollection references = new StringCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The flag selects whether server or client reference paths are fetched, and the
                // collection comes back from the repository unchanged.
                references = RepositoryFactory.CreateServerRepository().RetrieveReferencePaths(serverRef);
                
                scope.Complete();
            }

            return references;
        }

        /// <summary>
        /// Get values of server variables.
        /// </summary>
        /// <param name="variableCollection">Collection of variables for which values are required</param>
        public void GetServerVariablesValues(VariableCollection variableCollection)
        {
            // A null collection is rejected before the scope is opened.
            ArgumentValidator.ValidateForNotNull("variableCollection", variableCollection);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The method returns nothing and hands the caller's collection to the variable
                // repository, so any values reach the caller only through that same collection
                // object.
                RepositoryFactory.CreateVariableRepository().GetServerVariablesValues(variableCollection);
                
                scope.Complete();
            }
        }

    }
}
