/*
 * Merges the items gathered for one package item, held in a temporary SpaPackageData, into the
 * package being built, and records each of them against that package item.
 * PopulateAssociationsData goes through the item collections in a fixed order. For each non-empty
 * collection it first merges the temporary entries into spaPackagedata, then appends one
 * AssociatedItem per temporary entry to packageItemAssociation, with the entry's id, its name and
 * the item kind as an int. Last of all the filled association is stored in
 * spaPackagedata.PackageItemAssociations. For export calls, any association already stored under
 * the same Id is removed first.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.SpaPackages;

namespace DalsaTix.Core.Services
{
    public partial class PackageService : DefaultServiceBehavior, IPackageService
    {
        /// <summary>
        /// Populates the package entity identities to the spaPackagedata and packageItemAssociation.
        /// </summary>
        /// <param name="spaPackagedata">The spa packagedata.</param>
        /// <param name="tempSpaPackagedata">The temporary spa packagedata.</param>
        /// <param name="packageItemAssociation">The package item association.</param>
        /// <param name="isExportCall">if set to <c>true</c> [is export call].</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        private void PopulateAssociationsData(ref SpaPackageData spaPackagedata, SpaPackageData tempSpaPackagedata,
            PackageItemAssociation packageItemAssociation, bool isExportCall)
        {
            // An empty collection is skipped as a whole, so neither spaPackagedata nor
            // packageItemAssociation changes for that kind. The same guard opens every block
            // below.
            if (tempSpaPackagedata.Alerts.Count > 0)
            {
                // The merge runs before the loop, and the loop reads tempSpaPackagedata rather
                // than the merged spaPackagedata. Every temporary entry therefore gets an
                // AssociatedItem, even one that spaPackagedata already held from an earlier call.
                spaPackagedata.Alerts.AddUniqueRange(tempSpaPackagedata.Alerts);
                foreach (var identity in tempSpaPackagedata.Alerts)
                {
                    // ItemType holds the enum cast to int, so the association keeps the numeric
                    // value of SpaPackageItemType.Alert, not the enum itself.
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Alert
                    });
                }
            }

            // Assets are the one kind in this method whose recorded type depends on a property of
            // each entry rather than on the collection alone.
            if (tempSpaPackagedata.Assets.Count > 0)
            {
                // Reports and other assets share the single spaPackagedata.Assets collection; they
                // are told apart only in the AssociatedItem type chosen below.
                spaPackagedata.Assets.AddUniqueRange(tempSpaPackagedata.Assets);
                foreach (var identity in tempSpaPackagedata.Assets)
                {
                    // An asset whose AssetType is Report is recorded as
                    // SpaPackageItemType.Reports. For example, a report asset and an image asset
                    // in the same temporary list yield one Reports item and one Asset item.
                    if (identity.AssetType == AssetType.Report)
                    {
                        packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                        {
                            Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Reports
                        });
                    }
                    else
                    {
                        // Every asset type other than Report falls to this branch, so a new
                        // AssetType value is recorded as a plain Asset unless another case is
                        // added above.
                        packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                        {
                            Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Asset
                        });
                    }
                }
            }

            // Business rules follow the common pattern: merge into the package, then one
            // association entry per temporary rule, using its Id and Name.
            if (tempSpaPackagedata.BusinessRules.Count > 0)
            {
                spaPackagedata.BusinessRules.AddUniqueRange(tempSpaPackagedata.BusinessRules);
                foreach (var identity in tempSpaPackagedata.BusinessRules)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.BusinessRule
                    });
                }
            }

            // Capture control layouts are merged with AddUniqueRange, and each one is recorded
            // under SpaPackageItemType.CaptureControlLayout.
            if (tempSpaPackagedata.CaptureControlLayouts.Count > 0)
            {
                spaPackagedata.CaptureControlLayouts.AddUniqueRange(tempSpaPackagedata.CaptureControlLayouts);
                foreach (var identity in tempSpaPackagedata.CaptureControlLayouts)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.CaptureControlLayout
                    });
                }
            }

            if (tempSpaPackagedata.Categories.Count > 0)
            {
                // Categories merged here join any categories the package already holds. The loop
                // below still lists only the categories of this one package item.
                spaPackagedata.Categories.AddUniqueRange(tempSpaPackagedata.Categories);
                foreach (var identity in tempSpaPackagedata.Categories)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Categories
                    });
                }
            }

            if (tempSpaPackagedata.ChecklistItems.Count > 0)
            {
                // From here on, several collections merge through AddUniqueData instead of
                // AddUniqueRange. Either way, the AssociatedItem loop that follows reads the
                // temporary list in the same manner.
                spaPackagedata.ChecklistItems.AddUniqueData(tempSpaPackagedata.ChecklistItems);
                foreach (var identity in tempSpaPackagedata.ChecklistItems)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.ChecklistItems
                    });
                }
            }

            if (tempSpaPackagedata.Checklists.Count > 0)
            {
                // Checklists are handled separately from checklist items and carry their own item
                // type, so one checklist and its items give separate association entries.
                spaPackagedata.Checklists.AddUniqueData(tempSpaPackagedata.Checklists);
                foreach (var identity in tempSpaPackagedata.Checklists)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Checklists
                    });
                }
            }

            if (tempSpaPackagedata.ClassificationGroups.Count > 0)
            {
                // Classification groups use AddUniqueData, and each is recorded as
                // SpaPackageItemType.ClassificationGroup.
                spaPackagedata.ClassificationGroups.AddUniqueData(tempSpaPackagedata.ClassificationGroups);
                foreach (var identity in tempSpaPackagedata.ClassificationGroups)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name,
                        ItemType = (int) SpaPackageItemType.ClassificationGroup
                    });
                }
            }

            if (tempSpaPackagedata.CustomServiceGroupIdentities.Count > 0)
            {
                // The merge call is split over two lines only for length; it is a single
                // AddUniqueRange call.
                spaPackagedata.CustomServiceGroupIdentities.AddUniqueRange(tempSpaPackagedata
                    .CustomServiceGroupIdentities);
                // This foreach has no braces, so only the Add call is its body. A statement added
                // after it would run once after the loop, not once per entry.
                foreach (var identity in tempSpaPackagedata.CustomServiceGroupIdentities)
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.CustomServiceGroup
                    });
            }

            if (tempSpaPackagedata.CustomServiceIdentities.Count > 0)
            {
                spaPackagedata.CustomServiceIdentities.AddUniqueRange(tempSpaPackagedata.CustomServiceIdentities);
                // As above, the loop body is only the single Add statement. Add braces before
                // putting more steps inside the loop.
                foreach (var identity in tempSpaPackagedata.CustomServiceIdentities)
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.CustomService
                    });
            }

            if (tempSpaPackagedata.DataModels.Count > 0)
            {
                // Data models merge through AddUniqueData, and each one is recorded with its Id
                // and Name.
                spaPackagedata.DataModels.AddUniqueData(tempSpaPackagedata.DataModels);
                foreach (var identity in tempSpaPackagedata.DataModels)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.DataModel
                    });
                }
            }

            if (tempSpaPackagedata.GlobalVariables.Count > 0)
            {
                // Global variables are distinct from the server variables handled near the end.
                // The two go to different collections and are recorded with different item types.
                spaPackagedata.GlobalVariables.AddUniqueRange(tempSpaPackagedata.GlobalVariables);
                foreach (var identity in tempSpaPackagedata.GlobalVariables)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.GlobalVariables
                    });
                }
            }

            if (tempSpaPackagedata.DotNetReferences.Count > 0)
            {
                spaPackagedata.DotNetReferences.AddUniqueRange(tempSpaPackagedata.DotNetReferences);
                // .NET references have no Id or Name members here. Their ReferenceId and
                // ReferenceName fill the association entry instead.
                foreach (var reference in tempSpaPackagedata.DotNetReferences)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = reference.ReferenceId, Name = reference.ReferenceName,
                        ItemType = (int) SpaPackageItemType.DotnetReference
                    });
                }
            }

            if (tempSpaPackagedata.DocumentConversionProfiles.Count > 0)
            {
                // Document conversion profiles merge with AddUniqueData, and each is recorded
                // under DocumentConversionProfiles.
                spaPackagedata.DocumentConversionProfiles.AddUniqueData(tempSpaPackagedata
                    .DocumentConversionProfiles);
                foreach (var profile in tempSpaPackagedata.DocumentConversionProfiles)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = profile.Id, Name = profile.Name,
                        ItemType = (int) SpaPackageItemType.DocumentConversionProfiles
                    });
                }
            }

            if (tempSpaPackagedata.DocumentTypeVariantCollection.Count > 0)
            {
                spaPackagedata.DocumentTypeVariantCollection.AddUniqueRange(tempSpaPackagedata
                    .DocumentTypeVariantCollection);
                // A document type variant carries its id and name inside VariantIdentity, so the
                // association reads those nested members rather than members of the variant
                // itself.
                foreach (var variant in tempSpaPackagedata.DocumentTypeVariantCollection)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = variant.VariantIdentity.Id, Name = variant.VariantIdentity.Name,
                        ItemType = (int) SpaPackageItemType.DocumentTypeVariants
                    });
                }
            }

            if (tempSpaPackagedata.Entities.Count > 0)
            {
                spaPackagedata.Entities.AddUniqueRange(tempSpaPackagedata.Entities);
                // Entities expose their id as ID in capitals; its value goes into the
                // association's Id field like the others.
                foreach (var identity in tempSpaPackagedata.Entities)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.ID, Name = identity.Name, ItemType = (int) SpaPackageItemType.Entities
                    });
                }
            }

            if (tempSpaPackagedata.Events.Count > 0)
            {
                // Events merge through AddUniqueData and are recorded as SpaPackageItemType.Event.
                spaPackagedata.Events.AddUniqueData(tempSpaPackagedata.Events);
                foreach (var identity in tempSpaPackagedata.Events)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Event
                    });
                }
            }

            if (tempSpaPackagedata.ExtractionGroups.Count > 0)
            {
                // Extraction groups, field validators, folders and formatters below all merge
                // through AddUniqueData, each followed by its own association loop.
                spaPackagedata.ExtractionGroups.AddUniqueData(tempSpaPackagedata.ExtractionGroups);
                foreach (var identity in tempSpaPackagedata.ExtractionGroups)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.ExtractionGroup
                    });
                }
            }

            if (tempSpaPackagedata.FieldValidators.Count > 0)
            {
                spaPackagedata.FieldValidators.AddUniqueData(tempSpaPackagedata.FieldValidators);
                foreach (var identity in tempSpaPackagedata.FieldValidators)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.FieldValidators
                    });
                }
            }

            if (tempSpaPackagedata.Folders.Count > 0)
            {
                // Folders are recorded under SpaPackageItemType.Folder here. No FolderType value
                // is used in this method.
                spaPackagedata.Folders.AddUniqueData(tempSpaPackagedata.Folders);
                foreach (var identity in tempSpaPackagedata.Folders)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Folder
                    });
                }
            }

            if (tempSpaPackagedata.Formatters.Count > 0)
            {
                // Formatters follow the same merge-then-record pattern, one AssociatedItem per
                // temporary formatter.
                spaPackagedata.Formatters.AddUniqueData(tempSpaPackagedata.Formatters);
                foreach (var identity in tempSpaPackagedata.Formatters)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Formatters
                    });
                }
            }

            if (tempSpaPackagedata.Forms.Count > 0)
            {
                // Forms and form templates are kept in separate collections and recorded with
                // different item types, so a form and its template appear as two association
                // entries.
                spaPackagedata.Forms.AddUniqueRange(tempSpaPackagedata.Forms);
                foreach (var identity in tempSpaPackagedata.Forms)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Form
                    });
                }
            }

            if (tempSpaPackagedata.FormTemplates.Count > 0)
            {
                spaPackagedata.FormTemplates.AddUniqueRange(tempSpaPackagedata.FormTemplates);
                foreach (var identity in tempSpaPackagedata.FormTemplates)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.FormTemplate
                    });
                }
            }

            if (tempSpaPackagedata.ImportConnections.Count > 0)
            {
                // Import connections merge through AddUniqueData and are recorded as
                // ImportConnection.
                spaPackagedata.ImportConnections.AddUniqueData(tempSpaPackagedata.ImportConnections);
                foreach (var identity in tempSpaPackagedata.ImportConnections)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name,
                        ItemType = (int) SpaPackageItemType.ImportConnection
                    });
                }
            }

            if (tempSpaPackagedata.ImportSources.Count > 0)
            {
                spaPackagedata.ImportSources.AddUniqueData(tempSpaPackagedata.ImportSources);
                // Import sources wrap their id and name in an Identity property, so the
                // association reads Identity.Id and Identity.Name.
                foreach (var identity in tempSpaPackagedata.ImportSources)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Identity.Id, Name = identity.Identity.Name,
                        ItemType = (int) SpaPackageItemType.ImportSource
                    });
                }
            }

            if (tempSpaPackagedata.JobSchedules.Count > 0)
            {
                spaPackagedata.JobSchedules.AddUniqueData(tempSpaPackagedata.JobSchedules);
                foreach (var identity in tempSpaPackagedata.JobSchedules)
                {
                    // The schedule's ScheduleId becomes a string with the invariant culture, so
                    // the stored Id text does not depend on the server's culture settings. For
                    // example, a ScheduleId of 12 is stored as "12".
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = Convert.ToString(identity.ScheduleId, System.Globalization.CultureInfo.InvariantCulture),
                        Name = identity.Name, ItemType = (int) SpaPackageItemType.JobSchedule
                    });
                }
            }

            if (tempSpaPackagedata.Lookups.Count > 0)
            {
                // Lookups merge through AddUniqueRange and are recorded as Lookup.
                spaPackagedata.Lookups.AddUniqueRange(tempSpaPackagedata.Lookups);
                foreach (var identity in tempSpaPackagedata.Lookups)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Lookup
                    });
                }
            }

            if (tempSpaPackagedata.Navigations.Count > 0)
            {
                // Navigations follow the common pattern and are recorded under
                // SpaPackageItemType.Navigation.
                spaPackagedata.Navigations.AddUniqueRange(tempSpaPackagedata.Navigations);
                foreach (var identity in tempSpaPackagedata.Navigations)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Navigation
                    });
                }
            }

            if (tempSpaPackagedata.Packages.Count > 0)
            {
                // Packages can themselves be items of a package. Those entries are merged into
                // spaPackagedata.Packages and recorded as Package like any other kind.
                spaPackagedata.Packages.AddUniqueRange(tempSpaPackagedata.Packages);
                foreach (var identity in tempSpaPackagedata.Packages)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Package
                    });
                }
            }

            if (tempSpaPackagedata.PdfGenerationProfiles.Count > 0)
            {
                // PDF generation profiles merge through AddUniqueData and are recorded under
                // PdfGenerationProfiles.
                spaPackagedata.PdfGenerationProfiles.AddUniqueData(tempSpaPackagedata.PdfGenerationProfiles);
                foreach (var identity in tempSpaPackagedata.PdfGenerationProfiles)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.PdfGenerationProfiles
                    });
                }
            }

            if (tempSpaPackagedata.Personas.Count > 0)
            {
                // Personas merge through AddUniqueData, and processes in the next block through
                // AddUniqueRange. Both record each entry's Id and Name.
                spaPackagedata.Personas.AddUniqueData(tempSpaPackagedata.Personas);
                foreach (var identity in tempSpaPackagedata.Personas)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Persona
                    });
                }
            }

            if (tempSpaPackagedata.Processes.Count > 0)
            {
                spaPackagedata.Processes.AddUniqueRange(tempSpaPackagedata.Processes);
                foreach (var identity in tempSpaPackagedata.Processes)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Process
                    });
                }
            }

            if (tempSpaPackagedata.Queries.Count > 0)
            {
                spaPackagedata.Queries.AddUniqueRange(tempSpaPackagedata.Queries);
                // Queries, like import sources, keep id and name under Identity, and those nested
                // values fill the association entry.
                foreach (var identity in tempSpaPackagedata.Queries)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Identity.Id, Name = identity.Identity.Name, ItemType = (int) SpaPackageItemType.Queries
                    });
                }
            }

            if (tempSpaPackagedata.RegularExpressions.Count > 0)
            {
                // Regular expressions, resources, scan profiles and separation profiles below all
                // use AddUniqueRange, followed by the usual per-entry loop.
                spaPackagedata.RegularExpressions.AddUniqueRange(tempSpaPackagedata.RegularExpressions);
                foreach (var identity in tempSpaPackagedata.RegularExpressions)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.RegularExpressions
                    });
                }
            }

            if (tempSpaPackagedata.Resources.Count > 0)
            {
                spaPackagedata.Resources.AddUniqueRange(tempSpaPackagedata.Resources);
                foreach (var identity in tempSpaPackagedata.Resources)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Resource
                    });
                }
            }

            if (tempSpaPackagedata.ScanVrsProfiles.Count > 0)
            {
                spaPackagedata.ScanVrsProfiles.AddUniqueRange(tempSpaPackagedata.ScanVrsProfiles);
                foreach (var identity in tempSpaPackagedata.ScanVrsProfiles)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.ScanVrsProfiles
                    });
                }
            }

            if (tempSpaPackagedata.SeparationProfiles.Count > 0)
            {
                spaPackagedata.SeparationProfiles.AddUniqueRange(tempSpaPackagedata.SeparationProfiles);
                foreach (var identity in tempSpaPackagedata.SeparationProfiles)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.SeparationProfiles
                    });
                }
            }

            if (tempSpaPackagedata.BarcodePatchcodeProfiles.Count > 0)
            {
                // Barcode and patch code profiles merge through AddUniqueData; the blank line
                // before the loop has no effect.
                spaPackagedata.BarcodePatchcodeProfiles.AddUniqueData(tempSpaPackagedata.BarcodePatchcodeProfiles);

                foreach (var identity in tempSpaPackagedata.BarcodePatchcodeProfiles)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name,
                        ItemType = (int) SpaPackageItemType.BarcodePatchcodeProfiles
                    });
                }
            }

            if (tempSpaPackagedata.Sites.Count > 0)
            {
                // Sites, skins, targets and themes each get their own block and item type. Their
                // relative order fixes where their entries sit in AssociatedItems.
                spaPackagedata.Sites.AddUniqueRange(tempSpaPackagedata.Sites);
                foreach (var identity in tempSpaPackagedata.Sites)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Site
                    });
                }
            }

            if (tempSpaPackagedata.Skins.Count > 0)
            {
                spaPackagedata.Skins.AddUniqueRange(tempSpaPackagedata.Skins);
                foreach (var identity in tempSpaPackagedata.Skins)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Skin
                    });
                }
            }

            if (tempSpaPackagedata.Targets.Count > 0)
            {
                spaPackagedata.Targets.AddUniqueRange(tempSpaPackagedata.Targets);
                foreach (var identity in tempSpaPackagedata.Targets)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Target
                    });
                }
            }

            if (tempSpaPackagedata.Themes.Count > 0)
            {
                spaPackagedata.Themes.AddUniqueRange(tempSpaPackagedata.Themes);
                foreach (var identity in tempSpaPackagedata.Themes)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Theme
                    });
                }
            }

            if (tempSpaPackagedata.WorkAllocationRules.Count > 0)
            {
                // Work allocation rules and work types below follow the common pattern with
                // AddUniqueRange.
                spaPackagedata.WorkAllocationRules.AddUniqueRange(tempSpaPackagedata.WorkAllocationRules);
                foreach (var identity in tempSpaPackagedata.WorkAllocationRules)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.WorkAllocationRule
                    });
                }
            }

            if (tempSpaPackagedata.WorkTypes.Count > 0)
            {
                spaPackagedata.WorkTypes.AddUniqueRange(tempSpaPackagedata.WorkTypes);
                foreach (var identity in tempSpaPackagedata.WorkTypes)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.WorkTypes
                    });
                }
            }

            if (tempSpaPackagedata.ServerVariables.Count > 0)
            {
                // Server variables are merged with AddRange rather than any of the AddUnique calls
                // used for the other collections. Their association entries are still produced one
                // per temporary entry.
                spaPackagedata.ServerVariables.AddRange(tempSpaPackagedata.ServerVariables);
                foreach (var identity in tempSpaPackagedata.ServerVariables)
                {
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Id, Name = identity.Name, ItemType = (int) SpaPackageItemType.Variables
                    });
                }
            }

            // Currency codes are the last kind handled, so their AssociatedItem entries always
            // come at the end of the list.
            if (tempSpaPackagedata.CurrencyCodes.Count > 0)
            {
                spaPackagedata.CurrencyCodes.AddUniqueRange(tempSpaPackagedata.CurrencyCodes);
                foreach (var identity in tempSpaPackagedata.CurrencyCodes)
                {
                    // A currency code has no Id member here; its Code value serves as the
                    // association's Id.
                    packageItemAssociation.AssociatedItems.Add(new AssociatedItem
                    {
                        Id = identity.Code, Name = identity.Name, ItemType = (int) SpaPackageItemType.CurrencyCodes
                    });
                }
            }

            // Only an export call replaces an existing association. Other callers append, so
            // calling twice for the same package item leaves two associations with the same Id.
            if (isExportCall)
            {
                // FindIndex returns the position of the first association with a matching Id, or
                // -1 when none exists. For example, with stored Ids "a", "b", "c" and an incoming
                // "b", index is 1.
                var index = spaPackagedata.PackageItemAssociations.FindIndex(item => item.Id == packageItemAssociation.Id);
                if (index > -1)
                {
                    // Only that first match is removed. Any later association with the same Id
                    // stays in the list.
                    spaPackagedata.PackageItemAssociations.RemoveAt(index);
                }
            }

            // The association is added on every path, including when all collections were empty.
            // In that case it goes in with no entries added by this method.
            spaPackagedata.PackageItemAssociations.Add(packageItemAssociation);
        }
    }
}
