/*
 * Builds and resets the association list that records what a package contains.
 * ClearPackageItemData empties the item lists on a package's data in place.
 * AddAllMainItemsAsAssociatedItems walks those same lists and turns each item into a
 * PackageItemAssociation through AddPackageItemAssociation, which appends to
 * Data.PackageItemAssociations. The two run on opposite branches of
 * GetAndUpdatePackageAssociationsOnExport. When a package already has associations, its lists are
 * cleared and later refilled from those associations. When it has none, the association list is
 * instead filled from the current lists, and the lists are left intact. PackageItemAssociations is
 * the shared state, and only the fill side writes to it.
 */
#define CODE_ANALYSIS
using System;
using System.Data.SqlClient;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web.Http;

using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Integration.Common;


namespace DalsaTix.Core.Services
{
    using SpaPackage = DalsaTix.Core.Model.SpaPackages.SpaPackage;
    /// <summary>
    /// PackageService WCF Service
    /// </summary>
    public partial class PackageService : DefaultServiceBehavior, IPackageService
    {
        /// <summary>
        /// PackageItemAssociations is not cleared here, so associations already recorded from the
        /// item lists remain after this call. A null list throws NullReferenceException and leaves
        /// the lists after it uncleared.
        /// </summary>
        private void ClearPackageItemData(SpaPackageData spaPackageData)
        {
            // Each list is emptied in place with Clear rather than replaced, so any other
            // reference to the same list object also sees it empty.
            spaPackageData.Alerts.Clear();
            // Assets are emptied here and rebuilt during export by GetPackageDataForAssociations.
            // Entries that come back without an Id are then removed by
            // GetAndUpdatePackageAssociationsOnExport.
            spaPackageData.Assets.Clear();
            spaPackageData.BarcodePatchcodeProfiles.Clear();
            spaPackageData.BusinessRules.Clear();
            spaPackageData.CaptureControlLayouts.Clear();
            // Categories are refilled on export in one of two ways: through association
            // resolution, or, when category associations are off, through AddUniqueCategory in the
            // export switch.
            spaPackageData.Categories.Clear();
            // ChecklistItems and Checklists are refilled on export through AddUniqueItemIdentity
            // and AddUniqueTemplateIdentity. Clearing them first stops stale identities from
            // sitting beside the new ones.
            spaPackageData.ChecklistItems.Clear();
            spaPackageData.Checklists.Clear();
            spaPackageData.ClassificationGroups.Clear();
            spaPackageData.CurrencyCodes.Clear();
            spaPackageData.CustomServiceGroupIdentities.Clear();
            spaPackageData.CustomServiceIdentities.Clear();
            spaPackageData.DataModels.Clear();
            spaPackageData.DocumentConversionProfiles.Clear();
            spaPackageData.DocumentTypeVariantCollection.Clear();
            spaPackageData.DotNetReferences.Clear();
            spaPackageData.Entities.Clear();
            spaPackageData.Events.Clear();
            spaPackageData.ExtractionGroups.Clear();
            // FieldValidators is refilled on export through AddUniqueValidator, straight from
            // FieldValidator associations.
            spaPackageData.FieldValidators.Clear();
            spaPackageData.Folders.Clear();
            spaPackageData.Formatters.Clear();
            spaPackageData.Forms.Clear();
            spaPackageData.FormTemplates.Clear();
            spaPackageData.GlobalVariables.Clear();
            spaPackageData.ImportConnections.Clear();
            spaPackageData.ImportSources.Clear();
            spaPackageData.JobSchedules.Clear();
            spaPackageData.Lookups.Clear();
            spaPackageData.Navigations.Clear();
            spaPackageData.OAuthServers.Clear();
            spaPackageData.Packages.Clear();
            // PdfGenerationProfiles, SeparationProfiles, DocumentConversionProfiles,
            // BarcodePatchcodeProfiles and CaptureControlLayouts are refilled on export by
            // AddUnique, directly from the matching associations. Clearing them first means only
            // entries named by current associations remain.
            spaPackageData.PdfGenerationProfiles.Clear();
            spaPackageData.Personas.Clear();
            spaPackageData.Processes.Clear();
            spaPackageData.Queries.Clear();
            // RegularExpressions is likewise refilled by AddUnique in the export switch rather
            // than through association resolution.
            spaPackageData.RegularExpressions.Clear();
            spaPackageData.Resources.Clear();
            spaPackageData.ScanVrsProfiles.Clear();
            spaPackageData.SeparationProfiles.Clear();
            spaPackageData.ServerVariables.Clear();
            spaPackageData.Sites.Clear();
            spaPackageData.Skins.Clear();
            spaPackageData.Targets.Clear();
            spaPackageData.Themes.Clear();
            spaPackageData.WorkAllocationRules.Clear();
            // AIAgentProviders is read by AddAllMainItemsAsAssociatedItems but is not emptied
            // here, so its entries remain after this method returns.
            spaPackageData.WorkTypes.Clear();
        }

        /// <summary>
        /// Appends to Data.PackageItemAssociations without clearing it first, so running this twice
        /// on the same package records every association twice. Only PackageItemAssociations is
        /// written while the item lists are enumerated, so it must never be one of the enumerated
        /// lists, or the enumeration can throw. Empty lists add nothing; a null list throws
        /// NullReferenceException.
        /// </summary>
        private void AddAllMainItemsAsAssociatedItems(SpaPackage spaPackage)
        {
            // Associations are appended in the order of these loops, grouped by item type, and
            // within a type in the order of the source list.
            foreach (var process in spaPackage.Data.Processes)
            {
                // spaPackage is passed by ref on every call, and AddPackageItemAssociation never
                // reassigns it, so every append lands on the same package object. Example: two
                // processes p1 and p2 plus one skin s1 give the associations Process/p1,
                // Process/p2 and Skin/s1, in that order. All three come ahead of anything added by
                // later loops.
                AddPackageItemAssociation(ref spaPackage, PackageItemType.Process, process.Id);
            }
            foreach (var skin in spaPackage.Data.Skins)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.Skin, skin.Id);
            }
            foreach (var customFunction in spaPackage.Data.CustomServiceIdentities)
            {
                // Custom service identities are recorded under CustomService. Their groups are
                // recorded separately under CustomServiceGroup, after the DotNetReferences loop.
                AddPackageItemAssociation(ref spaPackage, PackageItemType.CustomService, customFunction.Id);
            }
            foreach (var businessRule in spaPackage.Data.BusinessRules)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.BusinessRule, businessRule.Id);
            }
            foreach (var form in spaPackage.Data.Forms)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.Form, form.Id);
            }
            foreach (var formTemplate in spaPackage.Data.FormTemplates)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.FormTemplate, formTemplate.Id);
            }
            foreach (var navigation in spaPackage.Data.Navigations)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.Navigation, navigation.Id);
            }
            foreach (var themes in spaPackage.Data.Themes)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.Theme, themes.Id);
            }
            foreach (var site in spaPackage.Data.Sites)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.Site, site.Id);
            }
            foreach (var globalVariable in spaPackage.Data.GlobalVariables)
            {
                // Global variables are recorded under GlobalVariables; server variables have their
                // own ServerVariables type further down.
                AddPackageItemAssociation(ref spaPackage, PackageItemType.GlobalVariables, globalVariable.Id);
            }
            // Currency codes are keyed by their Code, so the association Id is the code itself.
            foreach (var currency in spaPackage.Data.CurrencyCodes)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.CurrencyCode, currency.Code);
            }
            foreach (var asset in spaPackage.Data.Assets)
            {
                // Assets with an empty Id still get an association here, carrying that null or
                // empty Id, because AddPackageItemAssociation stores the Id as given.
                AddPackageItemAssociation(ref spaPackage, PackageItemType.Asset, asset.Id);
            }
            foreach (var workAllocationRule in spaPackage.Data.WorkAllocationRules)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.WorkAllocationRule, workAllocationRule.Id);
            }
            foreach (var persona in spaPackage.Data.Personas)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.Persona, persona.Id);
            }
            foreach (var resource in spaPackage.Data.Resources)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.Resource, resource.Id);
            }
            foreach (var extractionGroup in spaPackage.Data.ExtractionGroups)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.ExtractionGroup, extractionGroup.Id);
            }
            foreach (var classificationGroup in spaPackage.Data.ClassificationGroups)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.ClassificationGroup, classificationGroup.Id);
            }
            // Folder entries are recorded under the CLASSIFICATION_MODEL type.
            foreach (var folderMetadataModel in spaPackage.Data.Folders)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.CLASSIFICATION_MODEL, folderMetadataModel.Id);
            }
            foreach (var formatter in spaPackage.Data.Formatters)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.FieldFormatter, formatter.Id);
            }
            foreach (var validator in spaPackage.Data.FieldValidators)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.GlobalFieldValidator, validator.Id);
            }
            foreach (var scanVrsProfile in spaPackage.Data.PdfGenerationProfiles)
            {
                // Entries of PdfGenerationProfiles are recorded under the PdfProfile type.
                AddPackageItemAssociation(ref spaPackage, PackageItemType.PdfProfile, scanVrsProfile.Id);
            }
            foreach (var scanVrsProfile in spaPackage.Data.ScanVrsProfiles)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.ScanVrsProfile, scanVrsProfile.Id);
            }
            // DocumentConversionProfiles are recorded under DOCUMENT_CONVERSION_PROFILE.
            foreach (var separationProfile in spaPackage.Data.DocumentConversionProfiles)
            {
                // Each entry of DocumentConversionProfiles is recorded under the
                // DocumentConversionProfile type.
                AddPackageItemAssociation(ref spaPackage, PackageItemType.DocumentConversionProfile, separationProfile.Id);
            }
            foreach (var barcodeProfile in spaPackage.Data.BarcodePatchcodeProfiles)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.BarcodePatchcodeProfile, barcodeProfile.Id);
            }
            foreach (var captureControlLayout in spaPackage.Data.CaptureControlLayouts)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.CaptureControlLayout, captureControlLayout.Id);
            }
            foreach (var captureControlConnection in spaPackage.Data.ImportConnections)
            {
                // Import connections supply their Id directly, unlike import sources, which are
                // read through Identity.
                AddPackageItemAssociation(ref spaPackage, PackageItemType.ImportConnection, captureControlConnection.Id);
            }
            // Import sources carry their Id on an Identity object; a null Identity throws here.
            foreach (var captureControlConnection in spaPackage.Data.ImportSources)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.ImportSource, captureControlConnection.Identity.Id);
            }
            // Alerts, events and targets are each recorded under their own BOUNDARY_ type, one
            // association per definition.
            foreach (var alertDefinition in spaPackage.Data.Alerts)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.Alert, alertDefinition.Id);
            }
            foreach (var eventDefinition in spaPackage.Data.Events)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.Event, eventDefinition.Id);
            }
            foreach (var targetDefinition in spaPackage.Data.Targets)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.Target, targetDefinition.Id);
            }
            foreach (var checklistItem in spaPackage.Data.ChecklistItems)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.ChecklistItem, checklistItem.Id);
            }
            foreach (var checklist in spaPackage.Data.Checklists)
            {
                // Entries of Checklists are recorded as ChecklistTemplate, which matches the
                // template identities the export switch adds back into Checklists.
                AddPackageItemAssociation(ref spaPackage, PackageItemType.ChecklistTemplate, checklist.Id);
            }
            // Entities expose their key as ID, which is used as the association Id unchanged.
            foreach (var entity in spaPackage.Data.Entities)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.Entity, entity.ID);
            }
            foreach (var lookup in spaPackage.Data.Lookups)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.Lookup, lookup.Id);
            }
            foreach (var regularExpression in spaPackage.Data.RegularExpressions)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.RegularExpression, regularExpression.Id);
            }
            foreach (var workType in spaPackage.Data.WorkTypes)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.WorkType, workType.Id);
            }
            foreach (var dataModel in spaPackage.Data.DataModels)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.DataModel, dataModel.Id);
            }
            foreach (var serverVariable in spaPackage.Data.ServerVariables)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.ServerVariables, serverVariable.Id);
            }
            foreach (var packageIdentity in spaPackage.Data.Packages)
            {
                // Each child package identity becomes a Package association. A child listed twice
                // in Packages therefore yields two associations.
                AddPackageItemAssociation(ref spaPackage, PackageItemType.Package, packageIdentity.Id);
            }
            // Queries also carry their Id on an Identity object; a null Identity throws here.
            foreach (var query in spaPackage.Data.Queries)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.Query, query.Identity.Id);
            }
            foreach (var category in spaPackage.Data.Categories)
            {
                // Categories are recorded here whatever ShowCategoryAssociations is set to. That
                // flag only decides how the export switch handles them when it reads them back.
                AddPackageItemAssociation(ref spaPackage, PackageItemType.Category, category.Id);
            }
            // ScheduleId is converted to its string form because association Ids are strings.
            foreach (var jobSchedule in spaPackage.Data.JobSchedules)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.JobSchedule, jobSchedule.ScheduleId.ToString());
            }
            foreach (var dotNetReference in spaPackage.Data.DotNetReferences)
            {
                // DotNetReferences use ReferenceId as the association Id.
                AddPackageItemAssociation(ref spaPackage, PackageItemType.DotnetReference, dotNetReference.ReferenceId);
            }
            foreach (var customServiceGroup in spaPackage.Data.CustomServiceGroupIdentities)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.CustomServiceGroup, customServiceGroup.Id);
            }
            // AIAgentProviders is the last list walked, so its associations always follow those of
            // every other type.
            foreach (var ai in spaPackage.Data.AIAgentProviders)
            {
                AddPackageItemAssociation(ref spaPackage, PackageItemType.AIProvider, ai.Id);
            }
        }

        /// <summary>
        /// Appends one association per call with no check for an existing entry, so the same Id and
        /// type passed twice are stored twice. A null itemId is stored as given.
        /// </summary>
        private void AddPackageItemAssociation(ref SpaPackage spaPackage, PackageItemType spaPackageArtifactType, String itemId)
        {
            // A new association object is made on each call, so no two appended entries share an
            // instance.
            PackageItemAssociation spaPackageItemAssociation = new PackageItemAssociation();
            spaPackageItemAssociation.Id = itemId;
            // The enum is stored as its Int16 value, so every PackageItemType member must have a
            // value within Int16 range.
            spaPackageItemAssociation.ItemType = (Int16)spaPackageArtifactType;

            // Data.PackageItemAssociations must already exist, because this method adds to it
            // without creating it.
            spaPackage.Data.PackageItemAssociations.Add(spaPackageItemAssociation);
        }
    }
}
