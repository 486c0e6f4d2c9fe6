/*
 * Builds, for each kind of item in an imported package, one comparison entry per package item that
 * sets the package's copy against what this server holds now. Each Populate method passes one or
 * more package collections, the matching collection of the comparison summary and a reader
 * delegate to CompareWithSystem. That method gathers the distinct non-empty ids, calls the reader
 * once, and treats a UserException as an empty read. CompareWithSystemItems then turns whatever
 * came back into summaries by reflection and adds one PackageComparisonSummary to the target per
 * package item. The Build methods skip the read and take server items that the caller has already
 * fetched.
 */
namespace DalsaTix.Core.Services
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.SpaPackages;
    using StringCollection = DalsaTix.Core.Model.StringCollection;

    /// <summary>
    /// The package-against-system comparison of the kinds of items that the package service's
    /// BuildSystemPackageComparisonSummary lists: each item of the package is matched with the item of
    /// the same id read from this server (see <see cref="PackageComparisonSummary{TIdentityClass}"/>),
    /// so it comes out New (not on the server), Same or Old.
    /// </summary>
    public partial class PackageService
    {
        private void PopulateSystemComparisonAlerts(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            // Alerts are read by identity through the business event reader. Each call creates a
            // new reader, as most of the methods below do.
            CompareWithSystem(left.Alerts, summary.Alerts, ids => new DalsaTix.Core.BusinessEvents.BusinessEventReader().GetAlertsByIdentities(ids));
        }

        private void PopulateSystemComparisonAssets(SpaPackageImportExportData left, SpaPackageComparisonSummary summary, bool isAssetDataRequired)
        {
            // Only identities and dates are compared, so the asset data is never needed here.
            CompareWithSystem(left.Assets, summary.Assets, ids => new DalsaTix.Core.Assets.AssetReader().GetAssetsByIdentities(ids));
        }

        private void PopulateSystemComparisonMiscellaneousFiles(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            // Miscellaneous files are read with the same asset reader and call as assets, but
            // their results go into their own summary collection.
            CompareWithSystem(left.MiscellaneousFiles, summary.MiscellaneousFiles, ids => new DalsaTix.Core.Assets.AssetReader().GetAssetsByIdentities(ids));
        }

        private void PopulateSystemComparisonDotNetReferences(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.DotNetReferences, summary.DotNetReferences, ids => new DalsaTix.Core.Server.ServerReader().GetDotNetReferencesByIdentities(ids));
        }

        private void PopulateSystemComparisonBusinessRules(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.BusinessRules, summary.BusinessRules, ids => new DalsaTix.Core.Server.ServerReader().GetBusinessRuleByIdentities(ids));
        }

        private void PopulateSystemComparisonCategories(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.Categories, summary.Categories, ids => new DalsaTix.Core.Categories.CategoryReader().GetCategoriesByIdentities(ids));
        }

        private void PopulateSystemComparisonCaptureControlLayouts(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.CaptureControlLayouts, summary.CaptureControlLayouts, ids => new DalsaTix.Core.Forms.FormReader().GetCaptureControlLayoutsByIdentities(ids));
        }

        private void PopulateSystemComparisonChecklistItems(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.ChecklistItems, summary.ChecklistItems, ids => new DalsaTix.Core.Checklists.ChecklistReader().GetChecklistItemsByIdentities(ids));
        }

        private void PopulateSystemComparisonChecklists(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.Checklists, summary.Checklists, ids => new DalsaTix.Core.Checklists.ChecklistReader().GetChecklistTemplatesByIdentities(ids));
        }

        private void PopulateSystemComparisionClassificationGroups(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            // The reader is created once, outside the lambda, and ReadEach reuses it for every
            // per-id call.
            var reader = new DalsaTix.Core.Capture.CaptureConfigurationReader();
            // This reader has no call that takes a list of ids, so ReadEach reads one group per
            // id. With three ids it makes three reads, and an id that throws UserException is
            // dropped instead of ending the whole comparison.
            CompareWithSystem(left.ClassificationGroups, summary.ClassificationGroups, ids => ReadEach(ids, id => reader.GetClassificationGroup(new DalsaTix.Core.Model.Capture.ClassificationGroupIdentity { Id = id, Version = -1 })));
        }

        private void PopulateSystemComparisonCustomServices(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.CustomServices, summary.CustomServices, ids => new DalsaTix.Core.CustomActivityType.CustomActivityTypeReader().GetCustomServicesByIdentities(ids));
        }

        private void PopulateSystemComparisonCustomServiceGroups(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.CustomServiceGroups, summary.CustomServiceGroups, ids => new DalsaTix.Core.CustomActivityType.CustomActivityTypeReader().GetCustomServiceGroupsByIdentities(ids));
        }

        private void PopulateSystemComparisonEntities(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.Entities, summary.Entities, ids => new DalsaTix.Core.Server.ServerReader().GetEntityDefinitionsByIdentities(ids));
        }

        private void PopulateSystemComparisonGlobalFieldValidators(SpaPackageImportExportData left, SpaPackageComparisonSummary summary, bool isCompare)
        {
            // isCompare is passed to the reader unchanged and has no other effect here.
            CompareWithSystem(left.FieldValidators, summary.FieldValidators, ids => new DalsaTix.Core.Server.ServerReader().GetFieldValidatorsByIdentities(ids, isCompare));
        }

        private void PopulateSystemComparisonJobSchedules(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            // Job schedules are matched by name (see PackageComparisonSummary), so all of them are read.
            CompareWithSystem(left.JobSchedules, summary.JobSchedules, ids => new DalsaTix.Core.Server.ServerReader().GetJobSchedules(new DalsaTix.Core.Model.JobSchedulers.JobScheduleFilter()));
        }

        private void PopulateSystemComparisonLookups(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.Lookups, summary.Lookups, ids => new DalsaTix.Core.Server.ServerReader().GetLookupsByIdentities(ids));
        }

        private void PopulateSystemComparisonNavigations(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.Navigations, summary.Navigations, ids => new DalsaTix.Core.Server.ServerReader().GetNavigationMenusByIdentities(ids));
        }

        private void PopulateSystemComparisonProfiles(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            // One reader serves all five profile kinds, and each kind is compared into its own
            // summary collection.
            var reader = new DalsaTix.Core.Server.ServerReader();
            // Scan, separation, PDF generation and document conversion profiles are read without
            // the ids, so the server returns all of its profiles of that kind. Matching to each
            // package item still happens per item in PackageComparisonSummary.
            CompareWithSystem(left.ScanVrsProfiles, summary.ScanVrsProfiles, ids => reader.GetScanVrsProfiles());
            CompareWithSystem(left.SeparationProfiles, summary.SeparationProfiles, ids => reader.GetSeparationProfileSummaries());
            CompareWithSystem(left.PdfGenerationProfiles, summary.PdfGenerationProfiles, ids => reader.GetPdfGenerationProfileIdentities());
            // The package side is DocConversionProfiles and the summary side is
            // DocumentConversionProfiles. These two names belong together even though they differ.
            CompareWithSystem(left.DocConversionProfiles, summary.DocumentConversionProfiles, ids => reader.GetDocConversionProfiles());
            // Barcode/patchcode profiles are read one id at a time, with only Id set on the lookup
            // identity.
            CompareWithSystem(left.BarcodePatchcodeProfiles, summary.BarcodePatchcodeProfiles, ids => ReadEach(ids, id => reader.GetBarcodePatchcodeProfile(new DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity { Id = id })));
        }

        private void PopulateSystemComparisonRegularExpressions(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.RegularExpressions, summary.RegularExpressions, ids => new DalsaTix.Core.Server.ServerReader().GetRegularExpressions(ids));
        }

        private void PopulateSystemComparisonResources(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            // Resources are read with GetResourcesAssociatedCategories, and its result is treated
            // like any other item list. Only Identity, LastModifiedDate, LastModified and
            // LastModifiedBy are taken from it.
            CompareWithSystem(left.Resources, summary.Resources, ids => new DalsaTix.Core.Resource.ResourceReader().GetResourcesAssociatedCategories(ids));
        }

        private void PopulateSystemComparisonServerVariables(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            // The identity of this server comes from GlobalSettings.ServerId with an empty Name.
            // The same instance is passed both as the server argument and inside the filter.
            var server = new DalsaTix.Core.Model.Server.ServerIdentity { Id = DalsaTix.Core.Model.GlobalSettings.ServerId, Name = string.Empty };
            // The ids are ignored, and every variable of this server is read and compared against
            // the package's server variables.
            CompareWithSystem(left.ServerVariables, summary.ServerVariables, ids => new DalsaTix.Core.Server.ServerReader().GetServerVariables(server, new DalsaTix.Core.Model.Server.ServerVariablesFilter { ServerIdentity = server }));
        }

        private void PopulateSystemComparisonSites(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.Sites, summary.Sites, ids => new DalsaTix.Core.Forms.FormReader().GetSitesByIdentities(ids));
        }

        private void PopulateSystemComparisonTargets(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.Targets, summary.Targets, ids => new DalsaTix.Core.BusinessEvents.BusinessEventReader().GetTargetDefinitions(ids));
        }

        private void PopulateSystemComparisonThemes(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.Themes, summary.Themes, ids => new DalsaTix.Core.Forms.FormReader().GetThemes(ids, false));
        }

        private void PopulateSystemComparisonThreadPools(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.ThreadPools, summary.ThreadPools, ids => new DalsaTix.Core.Server.ServerReader().GetThreadPools(ids));
        }

        private void PopulateSystemComparisonWorkAllocationRules(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.WorkAllocationRules, summary.WorkAllocationRules, ids => new DalsaTix.Core.Server.ServerReader().GetWorkAllocationRules(ids));
        }

        private void PopulateSystemComparisonWorkTypes(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.WorkTypes, summary.WorkTypes, ids => new DalsaTix.Core.WorkQueueDefinitions.WorkQueueDefinitionReader().GetWorkQueueDefinitions(ids));
        }

        private void PopulateSystemComparisonImportSettings(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            var reader = new DalsaTix.Core.Server.ServerReader();
            // Import connections are read in full, ignoring the ids, while import sources are read
            // only for the ids that the package holds.
            CompareWithSystem(left.ImportConnections, summary.ImportConnections, ids => reader.GetImportConnections());
            CompareWithSystem(left.ImportSources, summary.ImportSources, ids => reader.GetImportSourcesBySourceIdentities(ids));
        }

        private void PopulateSystemComparisonOAuthServers(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.OAuthServers, summary.OAuthServers, ids => new DalsaTix.Core.OAuthServer.OAuthServerReader().GetOAuthServerCollection(ids));
        }

        private void PopulateSystemComparisonAIAgentProviders(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            CompareWithSystem(left.AIAgentProviders, summary.AIAgentProviders, ids => new DalsaTix.Core.Integration.GenerativeAI.AIReader().GetAIProvidersByIdentities(ids));
        }

        private void PopulateSystemComparisonQuickAppSolutions(SpaPackageImportExportData left, SpaPackageComparisonSummary summary)
        {
            // A package without a quick app, or with one whose Id is empty, returns here. In that
            // case summary.QuickApp and all three quick app collections are left untouched.
            if (left.QuickApp == null || string.IsNullOrEmpty(left.QuickApp.Id))
            {
                return;
            }

            PackageComparisonSummaryCollection<DalsaTix.Core.Model.QuickApps.QuickAppIdentity> target;
            // QuickRpa goes to the RPA list and QuickAIAgent to the AI agent list. Every other
            // QuickAppType value falls to the workflow list.
            switch (left.QuickAppType)
            {
                case DalsaTix.Core.Model.Enumerations.QuickAppType.QuickRpa:
                    target = summary.QuickRPASolutions;
                    break;
                case DalsaTix.Core.Model.Enumerations.QuickAppType.QuickAIAgent:
                    target = summary.QuickAIAgentSolutions;
                    break;
                default:
                    target = summary.QuickWorkflowSolutions;
                    break;
            }

            // The package holds a single quick app and not a collection, so it is wrapped in a
            // one-item collection. That lets it go through CompareWithSystem like the other kinds.
            var packageItems = new ImportExportPackageSummaryCollection<DalsaTix.Core.Model.QuickApps.QuickAppIdentity>();
            // The date for the comparison comes from QuickAppLastModified on the package data, not
            // from the identity.
            packageItems.Add(new ImportExportPackageSummary<DalsaTix.Core.Model.QuickApps.QuickAppIdentity> { Identity = left.QuickApp, LastModified = left.QuickAppLastModified });
            // summary.QuickApp is set before the server read, so it is filled even when the read
            // finds nothing.
            summary.QuickApp = left.QuickApp;
            // At most one id reaches the reader here. A UserException leaves the read empty, and
            // the item is still added to the target.
            CompareWithSystem(packageItems, target, ids => ReadEach(ids, id => new DalsaTix.Core.QuickApps.QuickAppReader().GetQuickAppSummary(new DalsaTix.Core.Model.QuickApps.QuickAppIdentity { Id = id })));
        }

        private void BuildDataModels(SpaPackageImportExportData left, SpaPackageComparisonSummary summary, IEnumerable systemDataModels)
        {
            // The caller supplies the server's data models, so no read and no UserException
            // handling happen here. A null enumerable is compared as an empty one.
            CompareWithSystemItems(left.DataModels, summary.DataModels, systemDataModels);
        }

        private void BuildCurrencyCodes(SpaPackageImportExportData left, SpaPackageComparisonSummary summary, IEnumerable systemCurrencyCodes)
        {
            CompareWithSystemItems(left.CurrencyCodes, summary.CurrencyCodes, systemCurrencyCodes);
        }

        private void BuildFolderTypes(SpaPackageImportExportData left, SpaPackageComparisonSummary summary, IEnumerable systemFolderTypes)
        {
            CompareWithSystemItems(left.Folders, summary.Folders, systemFolderTypes);
        }

        /// <summary>
        /// Reads the server's items of the package items' ids and compares each package item with them.
        /// An item that the server does not have (the reader reports it as not found) stays New.
        /// </summary>
        private static void CompareWithSystem<T>(ImportExportPackageSummaryCollection<T> packageItems, PackageComparisonSummaryCollection<T> target, Func<StringCollection, IEnumerable> readSystemItems)
        {
            // With no package items or no target, the method returns before any read, and the
            // target gets no entries.
            if (packageItems == null || packageItems.Count == 0 || target == null)
            {
                return;
            }

            var ids = new StringCollection();
            foreach (ImportExportPackageSummary<T> item in packageItems)
            {
                // T has no constraint, so Id is read by reflection. A null identity, or one with
                // no Id property, gives null, which Convert.ToString turns into an empty string,
                // and that item is left out of the ids. For package ids "A", "A" and "", the
                // reader gets only "A".
                string id = Convert.ToString(PropertyOf(item.Identity, "Id"), System.Globalization.CultureInfo.InvariantCulture);
                if (!string.IsNullOrEmpty(id) && !ids.Contains(id))
                {
                    ids.Add(id);
                }
            }

            // systemItems stays null when the reader throws UserException. Any other exception
            // leaves this method unhandled.
            IEnumerable systemItems = null;
            try
            {
                systemItems = readSystemItems(ids);
            }
            catch (UserException)
            {
                // None of the items is on this server.
            }

            // This runs even after a failed read, so every package item still gets an entry in the
            // target.
            CompareWithSystemItems(packageItems, target, systemItems);
        }

        /// <summary>
        /// Compares each package item with the server's items already read: either identities
        /// themselves or objects that carry one (Identity) with their LastModifiedDate and LastModifiedBy.
        /// </summary>
        private static void CompareWithSystemItems<T>(ImportExportPackageSummaryCollection<T> packageItems, PackageComparisonSummaryCollection<T> target, IEnumerable systemItems)
        {
            // systemItems is not checked here. A null read is handled below by iterating an empty
            // array instead.
            if (packageItems == null || target == null)
            {
                return;
            }

            var systemSummaries = new ImportExportPackageSummaryCollection<T>();
            foreach (object systemItem in systemItems ?? new object[0])
            {
                // A server item that is itself a T is used as its own identity. Otherwise its
                // Identity property is read.
                object identity = systemItem is T ? systemItem : PropertyOf(systemItem, "Identity");
                // Server items whose identity is null or of another type are skipped without
                // notice, so they can never match a package item.
                if (!(identity is T))
                {
                    continue;
                }

                var systemSummary = new ImportExportPackageSummary<T> { Identity = (T)identity };
                // LastModifiedDate wins over LastModified. LastModified is read only when
                // LastModifiedDate is missing or null, as with a null DateTime?.
                object lastModified = PropertyOf(systemItem, "LastModifiedDate") ?? PropertyOf(systemItem, "LastModified");
                // Only a DateTime value is kept. Any other type leaves LastModified at its
                // default, and so does a bare identity with neither property.
                if (lastModified is DateTime)
                {
                    systemSummary.LastModified = (DateTime)lastModified;
                }

                // If the value is not a ResourceIdentity, or is missing, LastModifiedBy stays
                // null.
                systemSummary.LastModifiedBy = PropertyOf(systemItem, "LastModifiedBy") as DalsaTix.Core.Model.Resources.ResourceIdentity;
                systemSummaries.Add(systemSummary);
            }

            // Each package item gets one entry, compared against the full list of server
            // summaries. Duplicates and items with an empty Id are included even though they were
            // left out of the read.
            foreach (ImportExportPackageSummary<T> item in packageItems)
            {
                target.Add(new PackageComparisonSummary<T>(item, systemSummaries));
            }
        }

        /// <summary>
        /// Reads the server's item of each id one by one; ids the server does not have are left out.
        /// </summary>
        private static IEnumerable ReadEach(StringCollection ids, Func<string, object> read)
        {
            // The results keep the order of the ids, minus those that were dropped.
            var items = new List<object>();
            foreach (string id in ids)
            {
                try
                {
                    object item = read(id);
                    // A null result is treated the same as a not-found id and is not added.
                    if (item != null)
                    {
                        items.Add(item);
                    }
                }
                catch (UserException)
                {
                    // Not on this server: the package item stays New.
                }
            }

            return items;
        }

        private static object PropertyOf(object item, string name)
        {
            // A null item gives null with no lookup. GetProperty with no binding flags finds only
            // public properties.
            System.Reflection.PropertyInfo property = item == null ? null : item.GetType().GetProperty(name);
            // Indexers are rejected and return null, because GetValue without index arguments
            // would throw for them. An exception thrown by a getter still propagates.
            return property == null || property.GetIndexParameters().Length > 0 ? null : property.GetValue(item, null);
        }
    }
}
