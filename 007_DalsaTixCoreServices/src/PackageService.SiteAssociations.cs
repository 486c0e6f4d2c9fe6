/*
 * Gathers everything that the selected package items depend on and records it in a SpaPackageData,
 * one method per kind of item (alerts, events, targets, packages, import connections and sources,
 * formatters, job schedules, themes, data models, resources, sites). Each method loads its
 * definitions by ID from a reader, skips any ID already in associationsRead, and adds the item's
 * identity to the matching collection on SpaPackageData. When the package type is Migration, the
 * method also adds the item's categories and builds a temporary SpaPackageItem of dependent IDs
 * (processes, events, business rules, navigations, forms, assets). It then passes that item to the
 * matching association method, so the whole walk follows the dependency graph. associationsRead is
 * shared by every call in the walk, so an ID handled once is not expanded again.
 */
#region Namespaces

using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.SpaPackages;
using System;
using System.ServiceModel.Activation;
#endregion Namespaces

// Resharper disable once CheckNamespace
namespace DalsaTix.Core.Services
{
    /// <summary>
    /// Service layer for <see cref="IPackageService"/>.
    /// </summary>
    public partial class PackageService : DefaultServiceBehavior, IPackageService
    {
        #region Private

        /// <summary>
        /// Reads the alert definitions for packageItem.ItemIds and adds each new alert to
        /// spaPackageData.Alerts. For Migration packages it also collects the alert's categories,
        /// process and event definition, and expands the process and event IDs only after the loop.
        /// Gathering first means GetProcessAssociations and GetEventAssociations run once for the
        /// whole batch rather than once per alert.
        /// </summary>
        private void GetAlertAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, ResourceIdentity resourceIdentity, ItemAssociationsOptions itemAssociations, StringCollection associationsRead)
        {
            var alertDefinitionCollection = new DalsaTix.Core.BusinessEvents.BusinessEventReader().GetAlertsByIdentities(packageItem.ItemIds);
            var processSpaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.ProcessDefinition, ItemIds = new StringCollection() };
            var eventSpaPackageItem = new SpaPackageItem() { ItemType = SpaPackageItemType.EventDefinition, ItemIds = new StringCollection() };

            foreach (var alertDefinition in alertDefinitionCollection)
            {
                // associationsRead is the shared visited set for the whole walk, so an alert
                // reached earlier through another item is neither added nor expanded again.
                if (associationsRead.Contains(alertDefinition.Identity.Id)) continue;
                spaPackageData.Alerts.AddUnique(alertDefinition.Identity);

                // Only Migration packages pull in dependencies; for other package types the alert
                // itself is recorded and nothing more.
                if (itemAssociations.SpaPackageType == SpaPackageType.Migration)
                {
                    // The category identity is built from the ID alone with an empty name;
                    // AddAssociatedCategories receives only the ID to work with.
                    AddAssociatedCategories(spaPackageData, new CategoryIdentity(alertDefinition.CategoryId, string.Empty));
                    if (!string.IsNullOrEmpty(alertDefinition.ProcessCategoryId))
                    {
                        AddAssociatedCategories(spaPackageData, new CategoryIdentity(alertDefinition.ProcessCategoryId, string.Empty));
                    }

                    if (!string.IsNullOrEmpty(alertDefinition.ProcessId))
                    {
                        processSpaPackageItem.ItemIds.AddUniqueString(alertDefinition.ProcessId);
                    }

                    if (!string.IsNullOrEmpty(alertDefinition.EventDefinitionIdentity.Id))
                    {
                        eventSpaPackageItem.ItemIds.AddUniqueString(alertDefinition.EventDefinitionIdentity.Id);
                    }
                }

                // The alert is marked as read after its dependencies are queued, and before the
                // recursive calls below, so a path that loops back to this alert stops at the
                // check above.
                associationsRead.AddUniqueString(alertDefinition.Identity.Id);
            }

            // The Migration test repeats here, but the lists can only be filled inside the
            // Migration branch. The false argument is passed through to GetProcessAssociations
            // unchanged.
            if (processSpaPackageItem.ItemIds.Count > 0 && itemAssociations.SpaPackageType == SpaPackageType.Migration)
            {
                GetProcessAssociations(spaPackageData, processSpaPackageItem, resourceIdentity, associationsRead, itemAssociations, false);
            }

            if (eventSpaPackageItem.ItemIds.Count > 0 && itemAssociations.SpaPackageType == SpaPackageType.Migration)
            {
                GetEventAssociations(spaPackageData, eventSpaPackageItem, associationsRead, itemAssociations);
            }
        }

        /// <summary>
        /// Adds each event definition that is not yet read to spaPackageData.Events, plus its
        /// category for Migration packages. Unlike alerts, an event has no further dependencies to
        /// follow, so there is no recursion.
        /// </summary>
        private void GetEventAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
        {
            var definitionCollection = new DalsaTix.Core.BusinessEvents.BusinessEventReader().GetEventDefinitionsByIdentities(packageItem.ItemIds);
            foreach (var eventDefinition in definitionCollection)
            {
                // IDs come from packageItem.ItemIds, and for events reached from alerts those IDs
                // were already de-duplicated with AddUniqueString.
                if (associationsRead.Contains(eventDefinition.Identity.Id)) continue;

                if (itemAssociations.SpaPackageType == SpaPackageType.Migration)
                {
                    AddAssociatedCategories(spaPackageData, new CategoryIdentity(eventDefinition.CategoryId, string.Empty));
                }

                // Marking the event as read here keeps another alert that points to the same event
                // from adding its category a second time.
                associationsRead.AddUniqueString(eventDefinition.Identity.Id);
                spaPackageData.Events.AddUnique(eventDefinition.Identity);
            }
        }

        /// <summary>
        /// Same pattern as events, but for target definitions: mark each new one as read, add its
        /// identity, and, for Migration only, add its CategoryIdentity directly as stored on the
        /// definition.
        /// </summary>
        private void GetTargetAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
        {
            var definitionCollection = new DalsaTix.Core.BusinessEvents.BusinessEventReader().GetTargetDefinitions(packageItem.ItemIds);
            foreach (var targetDefinition in definitionCollection)
            {
                if (associationsRead.Contains(targetDefinition.Identity.Id)) continue;

                if (itemAssociations.SpaPackageType == SpaPackageType.Migration)
                {
                    AddAssociatedCategories(spaPackageData, targetDefinition.CategoryIdentity);
                }

                associationsRead.AddUniqueString(targetDefinition.Identity.Id);
                spaPackageData.Targets.AddUnique(targetDefinition.Identity);
            }
        }

        /// <summary>
        /// Records nested package definitions. Each one found by ID is added to
        /// spaPackageData.Packages as a new SpaPackageIdentity, and for Migration packages its
        /// category is added too.
        /// </summary>
        private void GetPackageAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
        {
            DalsaTix.Core.SpaPackage.SpaPackageReader spaPackageReader = new DalsaTix.Core.SpaPackage.SpaPackageReader();
            var spaPackageDefinitionCollection = spaPackageReader.GetPackagesByIdentities(packageItem.ItemIds);
            foreach (var packageDefinition in spaPackageDefinitionCollection)
            {
                if (associationsRead.Contains(packageDefinition.SpaPackageIdentity.Id)) continue;

                if (itemAssociations.SpaPackageType == SpaPackageType.Migration)
                {
                    AddAssociatedCategories(spaPackageData, packageDefinition.CategoryIdentity);
                }

                associationsRead.AddUniqueString(packageDefinition.SpaPackageIdentity.Id);
                // Only Id and Name are copied into the identity that goes into the package data;
                // no other members of the stored identity are set on this new object.
                SpaPackageIdentity identity = new SpaPackageIdentity
                {
                    Id = packageDefinition.SpaPackageIdentity.Id,
                    Name = packageDefinition.SpaPackageIdentity.Name
                };

                spaPackageData.Packages.AddUnique(identity);
            }
        }

        /// <summary>
        /// The item IDs here are import connection IDs. Every import source under those connections
        /// is recorded, and the job processes that each source's destination mapping would create
        /// are collected. Those processes are then expanded as process associations for Migration
        /// packages.
        /// </summary>
        private void GetImportConnectionAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, ResourceIdentity resourceIdentity, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
        {
            // One connection ID can return several import sources, so the read check below works
            // per source, keyed by the source's own identity rather than the connection's.
            var importSourcesCollection = new DalsaTix.Core.Server.ServerReader().GetImportSourcesByConnectionIdentities(packageItem.ItemIds);
            var processSpaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.ProcessDefinition, ItemIds = new StringCollection() };

            foreach (var importSource in importSourcesCollection)
            {
                if (associationsRead.Contains(importSource.Identity.Id)) continue;

                // A destination mapping can name a create-job process in three places: the main
                // mapping, the partial-import action and the failed-import action. An ID is taken
                // from any of them that is present and non-empty, and AddUniqueString merges
                // repeats across sources.
                if (importSource.DestinationMapping.CreateJobProcess != null && !string.IsNullOrEmpty(importSource.DestinationMapping.CreateJobProcess.Id))
                {
                    processSpaPackageItem.ItemIds.AddUniqueString(importSource.DestinationMapping.CreateJobProcess.Id);
                }
                if (importSource.DestinationMapping.PartialImportAssociatedAction.CreateJobProcess != null && !string.IsNullOrEmpty(importSource.DestinationMapping.PartialImportAssociatedAction.CreateJobProcess.Id))
                {
                    processSpaPackageItem.ItemIds.AddUniqueString(importSource.DestinationMapping.PartialImportAssociatedAction.CreateJobProcess.Id);
                }
                if (importSource.DestinationMapping.FailedImportAssociatedAction.CreateJobProcess != null && !string.IsNullOrEmpty(importSource.DestinationMapping.FailedImportAssociatedAction.CreateJobProcess.Id))
                {
                    processSpaPackageItem.ItemIds.AddUniqueString(importSource.DestinationMapping.FailedImportAssociatedAction.CreateJobProcess.Id);
                }
                // The source is marked as read before its summary is stored. The summary carries
                // only the connection identity and the source identity.
                associationsRead.AddUniqueString(importSource.Identity.Id);
                
                
                ImportSourceSummary importSourceSummary = new ImportSourceSummary
                {
                    ImportConnectionIdentity = importSource.ImportConnectionIdentity,
                    Identity = importSource.Identity
                };

                spaPackageData.ImportSources.AddUniqueImportSummary(importSourceSummary);
            }

            // Every requested connection ID is added as an ImportConnectionIdentity, even if no
            // import source was found for it. Only the Id is set on the identity.
            foreach (string id in packageItem.ItemIds)
            {
                var importConnectionIdentity = new ImportConnectionIdentity
                {
                    Id = id
                };

                spaPackageData.ImportConnections.AddUniqueImportConnection(importConnectionIdentity);
            }

            // Process IDs are collected for every package type, but they are only followed for
            // Migration packages. For other types the collected list is simply discarded.
            if (processSpaPackageItem.ItemIds.Count > 0 && itemAssociations.SpaPackageType == SpaPackageType.Migration)
            {
                GetProcessAssociations(spaPackageData, processSpaPackageItem, resourceIdentity, associationsRead, itemAssociations, false);
            }
        }

        /// <summary>
        /// Works like the import connection method, but looks up import sources by their own
        /// identities. It records the sources and their create-job processes, and does not add any
        /// ImportConnections entry.
        /// </summary>
        private void GetImportSourceAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, ResourceIdentity resourceIdentity, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
        {
            var importSourcesCollection = new DalsaTix.Core.Server.ServerReader().GetImportSourcesBySourceIdentities(packageItem.ItemIds);
            var processSpaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.ProcessDefinition, ItemIds = new StringCollection() };

            foreach (var importSource in importSourcesCollection)
            {
                if (associationsRead.Contains(importSource.Identity.Id)) continue;

                if (importSource.DestinationMapping.CreateJobProcess != null && !string.IsNullOrEmpty(importSource.DestinationMapping.CreateJobProcess.Id))
                {
                    processSpaPackageItem.ItemIds.AddUniqueString(importSource.DestinationMapping.CreateJobProcess.Id);
                }
                if (importSource.DestinationMapping.PartialImportAssociatedAction.CreateJobProcess != null && !string.IsNullOrEmpty(importSource.DestinationMapping.PartialImportAssociatedAction.CreateJobProcess.Id))
                {
                    processSpaPackageItem.ItemIds.AddUniqueString(importSource.DestinationMapping.PartialImportAssociatedAction.CreateJobProcess.Id);
                }
                if (importSource.DestinationMapping.FailedImportAssociatedAction.CreateJobProcess != null && !string.IsNullOrEmpty(importSource.DestinationMapping.FailedImportAssociatedAction.CreateJobProcess.Id))
                {
                    processSpaPackageItem.ItemIds.AddUniqueString(importSource.DestinationMapping.FailedImportAssociatedAction.CreateJobProcess.Id);
                }
                associationsRead.AddUniqueString(importSource.Identity.Id);
                
                
                ImportSourceSummary importSourceSummary = new ImportSourceSummary
                {
                    ImportConnectionIdentity = importSource.ImportConnectionIdentity,
                    Identity = importSource.Identity
                };

                spaPackageData.ImportSources.AddUniqueImportSummary(importSourceSummary);
            }

            if (processSpaPackageItem.ItemIds.Count > 0 && itemAssociations.SpaPackageType == SpaPackageType.Migration)
            {
                GetProcessAssociations(spaPackageData, processSpaPackageItem, resourceIdentity, associationsRead, itemAssociations, false);
            }
        }

        /// <summary>
        /// Reads the field formatters for the given IDs and adds each one to
        /// spaPackageData.Formatters. Formatters of the BusinessRule type also contribute the ID of
        /// the business rule they wrap. For Migration packages those rule IDs are expanded through
        /// GetBusinessRuleAssociations.
        /// </summary>
        private void GetFieldFormatterAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, ResourceIdentity resourceIdentity, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
        {
            var fieldFormatterCollection = new DalsaTix.Core.Server.ServerReader().GetFieldFormatterUsingIdentities(packageItem.ItemIds);
            var businessRuleSpaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.BusinessRule, ItemIds = new StringCollection() };

            foreach (var fieldFormatter in fieldFormatterCollection)
            {
                if (associationsRead.Contains(fieldFormatter.Identity.Id)) continue;

                if (itemAssociations.SpaPackageType == SpaPackageType.Migration)
                {
                    AddAssociatedCategories(spaPackageData, fieldFormatter.Category);
                }

                // The cast to BusinessRuleFormatter relies on FormatterType matching the actual
                // formatter object; only this type has a BusinessRule to follow.
                if (fieldFormatter.FormatterType == FieldFormatterType.BusinessRule)
                {
                    businessRuleSpaPackageItem.ItemIds.AddUniqueString(((BusinessRuleFormatter)fieldFormatter.Formatter).BusinessRule.Id);
                }

                spaPackageData.Formatters.AddUniqueFormatter(fieldFormatter.Identity);
            }

            if (businessRuleSpaPackageItem.ItemIds.Count > 0 && itemAssociations.SpaPackageType == SpaPackageType.Migration)
            {
                this.GetBusinessRuleAssociations(spaPackageData, businessRuleSpaPackageItem, resourceIdentity, associationsRead, itemAssociations);
            }
        }

        /// <summary>
        /// Reads job schedule details for the given IDs; true is passed through to
        /// GetScheduleDetailsByIdentities. Each schedule's business process is collected and, for
        /// Migration packages, expanded through GetProcessAssociations.
        /// </summary>
        private void GetJobSchedulesAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, ResourceIdentity resourceIdentity, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
        {
            var jobScheduleCollection = new DalsaTix.Core.Server.ServerReader().GetScheduleDetailsByIdentities(packageItem.ItemIds, true);
            var processSpaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.ProcessDefinition, ItemIds = new StringCollection() };

            foreach (var jobSchedule in jobScheduleCollection)
            {
                // ScheduleId is turned into a string with the invariant culture because
                // associationsRead holds strings. The same conversion is used for the check and
                // for the mark below, so a schedule with ID 42 is stored and found as "42" on any
                // server culture.
                if (associationsRead.Contains(Convert.ToString(jobSchedule.Identity.ScheduleId, System.Globalization.CultureInfo.InvariantCulture))) continue;

                if (itemAssociations.SpaPackageType == SpaPackageType.Migration)
                {
                    AddAssociatedCategories(spaPackageData, jobSchedule.Category);

                    // For Migration packages, every init parameter's VariableToUse is added to
                    // ServerVariables, so the server variables the schedule starts with travel
                    // with the package.
                    foreach (var variable in jobSchedule.InitParameters)
                    {
                        spaPackageData.ServerVariables.AddUnique(variable.VariableToUse);
                    }
                }

                // The business process ID is added for every schedule, but, like the other
                // collected IDs, it is only expanded when the package type is Migration.
                processSpaPackageItem.ItemIds.AddUniqueString(jobSchedule.BusinessProcessId);
                associationsRead.AddUniqueString(Convert.ToString(jobSchedule.Identity.ScheduleId, System.Globalization.CultureInfo.InvariantCulture));
                spaPackageData.JobSchedules.AddUniqueSchedule(jobSchedule.Identity);
            }

            if (processSpaPackageItem.ItemIds.Count > 0 && itemAssociations.SpaPackageType == SpaPackageType.Migration)
            {
                GetProcessAssociations(spaPackageData, processSpaPackageItem, resourceIdentity, associationsRead, itemAssociations, false);
            }
        }

        /// <summary>
        /// Reads the themes for the given IDs; false is passed through to GetThemes. Each theme is
        /// recorded, and the asset ID of its default stylesheet is looked up by name with the
        /// StyleSheet asset type.
        /// </summary>
        private void GetThemeAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
        {
            ThemeCollection themeCollection = new DalsaTix.Core.Forms.FormReader().GetThemes(packageItem.ItemIds, false);
            var assetReader = new DalsaTix.Core.Assets.AssetReader();
            SpaPackageItem assetSpaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.Asset, ItemIds = new StringCollection() };
            foreach (var theme in themeCollection)
            {
                if (associationsRead.Contains(theme.ThemeIdentity.Id)) continue;

                if (itemAssociations.SpaPackageType == SpaPackageType.Migration)
                {
                    AddAssociatedCategories(spaPackageData, theme.CategoryIdentity);
                }

                // Only a null location skips the lookup here; the asset ID returned for the name
                // is added to the asset list as given.
                if (theme.DefaultAssociatedStyleSheetLocation != null)
                {
                    var cssId = assetReader.GetAssetId(new DalsaTix.Core.Model.Assets.AssetIdentity { Name = theme.DefaultAssociatedStyleSheetLocation, AssetType = AssetType.StyleSheet });
                    assetSpaPackageItem.ItemIds.Add(cssId);
                }

                spaPackageData.Themes.AddUniqueTheme(theme.ThemeIdentity);
            }

            // get theme's CSS as asset too
            if (assetSpaPackageItem.ItemIds.Count > 0 && itemAssociations.SpaPackageType == SpaPackageType.Migration)
            {
                // GetAssetAssociations receives a fresh, default ItemAssociationsOptions rather
                // than the caller's options. The stylesheet assets are therefore handled under
                // default options whatever this package's type is.
                this.GetAssetAssociations(spaPackageData, assetSpaPackageItem, associationsRead, new ItemAssociationsOptions());
            }
        }

        /// <summary>
        /// Records each data model that is not yet read and, for Migration packages, its category.
        /// Data models have no further dependencies to follow here.
        /// </summary>
        private void GetDataModelAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
        {
            DalsaTix.Core.DataModel.DataModelReader dataModelReader = new DalsaTix.Core.DataModel.DataModelReader();
            var dataModelCollection = dataModelReader.GetDataModels(packageItem.ItemIds);
            foreach (var dataModel in dataModelCollection)
            {
                if (associationsRead.Contains(dataModel.Identity.Id)) continue;

                if (itemAssociations.SpaPackageType == SpaPackageType.Migration)
                {
                    AddAssociatedCategories(spaPackageData, dataModel.Category);
                }

                associationsRead.AddUniqueString(dataModel.Identity.Id);
                spaPackageData.DataModels.AddUnique(dataModel.Identity);
            }
        }

        /// <summary>
        /// Reads resources together with their categories. For Migration packages, each new
        /// resource adds its own category, triggers the expansion of the package's categories that
        /// have not yet been read, and then adds its working category.
        /// </summary>
        private void GetResourceAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, StringCollection associationsRead, ResourceIdentity resourceIdentity, ItemAssociationsOptions itemAssociations)
        {
            var resourceCollection = new DalsaTix.Core.Resource.ResourceReader().GetResourcesAssociatedCategories(packageItem.ItemIds);
            // This list is created once, outside the loop, so the IDs gathered for earlier
            // resources stay in it. Each later GetAssociatedCategories call receives them again
            // together with the new ones.
            StringCollection categoryCollection = new StringCollection();

            foreach (var resource in resourceCollection)
            {
                if (associationsRead.Contains(resource.Identity.Id)) continue;

                if (itemAssociations.SpaPackageType == SpaPackageType.Migration)
                {
                    AddAssociatedCategories(spaPackageData, resource.Category);

                    // The loop scans every category on the package so far, not only this
                    // resource's category. Categories added by alerts, processes and others are
                    // picked up too, as long as their ID is not yet in associationsRead.
                    foreach (var iterationCategory in spaPackageData.Categories)
                    {
                        if (associationsRead.Contains(iterationCategory.Id)) continue;

                        categoryCollection.AddUniqueString(iterationCategory.Id);
                    }

                    // Category expansion is optional: it runs only when ShowCategoryAssociations
                    // is set and the package holds at least one category.
                    if (categoryCollection != null && spaPackageData.Categories.Count > 0 && itemAssociations != null && itemAssociations.ShowCategoryAssociations)
                    {
                        this.GetAssociatedCategories(spaPackageData, categoryCollection, resourceIdentity, associationsRead, itemAssociations);
                    }

                    // The working category is added after the expansion step, so it is not part of
                    // this pass's categoryCollection. It is only expanded if a later resource
                    // finds it unread on the package.
                    if (!string.IsNullOrEmpty(resource.WorkingCategory.Id))
                    {
                        AddAssociatedCategories(spaPackageData, resource.WorkingCategory);
                    }
                }

                // The resource is marked as read only after its categories are handled, for every
                // package type.
                associationsRead.AddUniqueString(resource.Identity.Id);
                spaPackageData.Resources.AddUnique(resource.Identity);
            }
        }

        /// <summary>
        /// For each new site, this records the site itself. For Migration packages it also records
        /// the themes, navigation menus and forms used by its desktop, tablet and mobile layouts
        /// and expands them, then adds the site's category. After all sites are handled, the
        /// stylesheet assets of the collected themes are added.
        /// </summary>
        private void GetSiteAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, ResourceIdentity resourceIdentity, ItemAssociationsOptions itemAssociations, StringCollection associationsRead)
        {
            var formReader = new DalsaTix.Core.Forms.FormReader();
            var assetReader = new DalsaTix.Core.Assets.AssetReader();
            var siteCollection = formReader.GetSitesByIdentities(packageItem.ItemIds);
            // These three lists live outside the loop, so they gather IDs across all sites. Each
            // navigation and form call after a later site also receives the IDs found for the
            // earlier sites.
            StringCollection themeCollection = new StringCollection();
            StringCollection navigationCollection = new StringCollection();
            StringCollection formCollection = new StringCollection();

            foreach (var site in siteCollection)
            {
                if (associationsRead.Contains(site.SiteIdentity.Id)) continue;

                // The site is added before the Settings and package type checks, so a site with no
                // settings, or any site in a non-Migration package, is still listed but pulls in
                // nothing else.
                spaPackageData.Sites.AddUniqueSite(site.SiteIdentity);

                if (site.Settings == null) continue;
                if (itemAssociations.SpaPackageType != SpaPackageType.Migration) continue;

                // Each of the three layouts is optional. A theme counts only when its identity
                // exists and has a non-empty Id, and the Id is kept for the stylesheet lookup
                // after the loop.
                if (site.Settings.DesktopSite != null)
                {
                    if (site.Settings.DesktopSite.ThemeIdentity != null && !string.IsNullOrEmpty(site.Settings.DesktopSite.ThemeIdentity.Id))
                    {
                        spaPackageData.Themes.AddUniqueTheme(site.Settings.DesktopSite.ThemeIdentity);
                        themeCollection.AddUniqueString(site.Settings.DesktopSite.ThemeIdentity.Id);
                    }
                }

                if (site.Settings.TabletSite != null)
                {
                    if (site.Settings.TabletSite.ThemeIdentity != null && !string.IsNullOrEmpty(site.Settings.TabletSite.ThemeIdentity.Id))
                    {
                        spaPackageData.Themes.AddUniqueTheme(site.Settings.TabletSite.ThemeIdentity);
                        themeCollection.AddUniqueString(site.Settings.TabletSite.ThemeIdentity.Id);
                    }
                }

                if (site.Settings.MobileSite != null)
                {
                    if (site.Settings.MobileSite.ThemeIdentity != null && !string.IsNullOrEmpty(site.Settings.MobileSite.ThemeIdentity.Id))
                    {
                        spaPackageData.Themes.AddUniqueTheme(site.Settings.MobileSite.ThemeIdentity);
                        themeCollection.AddUniqueString(site.Settings.MobileSite.ThemeIdentity.Id);
                    }
                }

                // Both helpers add to spaPackageData directly and fill the shared ID lists that
                // drive the expansion calls just below.
                GetNavigationsAssociatedWithSite(spaPackageData, navigationCollection, site);
                GetFormsAssociatedWithSite(spaPackageData, formCollection, site);

                // A new SpaPackageItem is created before the form call, so the navigation item
                // passed earlier is not changed while GetNavigationAssociations might still use
                // it.
                SpaPackageItem spaPackageItem = new SpaPackageItem();
                if (navigationCollection.Count > 0)
                {
                    spaPackageItem.ItemIds = navigationCollection;
                    spaPackageItem.ItemType = SpaPackageItemType.Navigation;
                    this.GetNavigationAssociations(spaPackageData, spaPackageItem, resourceIdentity, associationsRead, itemAssociations);
                }

                if (formCollection.Count > 0)
                {
                    spaPackageItem = new SpaPackageItem();
                    spaPackageItem.ItemIds = formCollection;
                    spaPackageItem.ItemType = SpaPackageItemType.Form;
                    // spaPackageData.Forms, null and false are passed through to
                    // GetFormAssociations unchanged.
                    this.GetFormAssociations(spaPackageData, spaPackageItem, resourceIdentity, associationsRead, itemAssociations, spaPackageData.Forms, null, false);
                }

                // The site category is added last and without a Migration check of its own,
                // because non-Migration packages have already skipped to the next site.
                AddAssociatedCategories(spaPackageData, site.CategoryIdentity);
            }

            // get site's themes CSS too
            if (themeCollection.Count > 0 && itemAssociations.SpaPackageType == SpaPackageType.Migration)
            {
                // Themes are read again by ID to get their stylesheet location; false is passed to
                // GetThemes as it is in GetThemeAssociations. The asset identity is added directly
                // instead of going through GetAssetAssociations.
                foreach (var theme in formReader.GetThemes(themeCollection, false))
                {
                    if (!string.IsNullOrWhiteSpace(theme.DefaultAssociatedStyleSheetLocation))
                    {
                        // A UserException from the asset lookup is swallowed, so a theme whose
                        // stylesheet cannot be loaded adds no asset and the remaining themes are
                        // still processed. Other exception types are not caught.
                        try
                        {
                            var asset = assetReader.GetAsset(new DalsaTix.Core.Model.Assets.AssetIdentity { AssetType = AssetType.StyleSheet, Name = theme.DefaultAssociatedStyleSheetLocation });
                            if (asset != null)
                            {
                                spaPackageData.Assets.AddUniqueAssetIdentity(asset.Identity);
                            }
                        }
                        catch (DalsaTix.Common.ErrorHandling.UserException) { }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the caller, this reads DesktopSite and the menus of each present layout
        /// without null checks; a null TabletSite or MobileSite is skipped. It therefore assumes
        /// DesktopSite and the menus exist on every site with non-null Settings, and a null one
        /// throws NullReferenceException.
        /// </summary>
        private static void GetNavigationsAssociatedWithSite(SpaPackageData spaPackageData, StringCollection navigationCollection, DalsaTix.Core.Model.Forms.Site site)
        {
            // Each layout has a horizontal and a vertical menu. A menu is recorded only when its
            // Id is non-empty, and it goes both into spaPackageData.Navigations and into
            // navigationCollection for the caller's GetNavigationAssociations call.
            if (!string.IsNullOrEmpty(site.Settings.DesktopSite.HorizontalNavigationMenu.Id))
            {
                spaPackageData.Navigations.AddUniqueNavigationMenu(site.Settings.DesktopSite.HorizontalNavigationMenu);
                navigationCollection.AddUniqueString(site.Settings.DesktopSite.HorizontalNavigationMenu.Id);
            }

            if (!string.IsNullOrEmpty(site.Settings.DesktopSite.VerticalNavigationMenu.Id))
            {
                spaPackageData.Navigations.AddUniqueNavigationMenu(site.Settings.DesktopSite.VerticalNavigationMenu);
                navigationCollection.AddUniqueString(site.Settings.DesktopSite.VerticalNavigationMenu.Id);
            }

            // The null test and the Id test share one condition, so a missing tablet layout skips
            // both of its menus without reading them.
            if (site.Settings.TabletSite != null && !string.IsNullOrEmpty(site.Settings.TabletSite.HorizontalNavigationMenu.Id))
            {
                spaPackageData.Navigations.AddUniqueNavigationMenu(site.Settings.TabletSite.HorizontalNavigationMenu);
                navigationCollection.AddUniqueString(site.Settings.TabletSite.HorizontalNavigationMenu.Id);
            }

            if (site.Settings.TabletSite != null && !string.IsNullOrEmpty(site.Settings.TabletSite.VerticalNavigationMenu.Id))
            {
                spaPackageData.Navigations.AddUniqueNavigationMenu(site.Settings.TabletSite.VerticalNavigationMenu);
                navigationCollection.AddUniqueString(site.Settings.TabletSite.VerticalNavigationMenu.Id);
            }

            if (site.Settings.MobileSite != null && !string.IsNullOrEmpty(site.Settings.MobileSite.HorizontalNavigationMenu.Id))
            {
                spaPackageData.Navigations.AddUniqueNavigationMenu(site.Settings.MobileSite.HorizontalNavigationMenu);
                navigationCollection.AddUniqueString(site.Settings.MobileSite.HorizontalNavigationMenu.Id);
            }

            if (site.Settings.MobileSite != null && !string.IsNullOrEmpty(site.Settings.MobileSite.VerticalNavigationMenu.Id))
            {
                spaPackageData.Navigations.AddUniqueNavigationMenu(site.Settings.MobileSite.VerticalNavigationMenu);
                navigationCollection.AddUniqueString(site.Settings.MobileSite.VerticalNavigationMenu.Id);
            }
        }
        #endregion Private
    }
}
