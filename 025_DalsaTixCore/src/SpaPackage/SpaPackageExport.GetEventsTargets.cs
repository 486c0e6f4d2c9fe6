/*
 * Gathers server-side objects into a SpaPackageExportHelper so they can be written into an
 * exported package. Most methods follow one pattern: collect the requested ids, fetch them from a
 * reader in one batch, check that every requested identity came back, then append the results to
 * one of the helper's collections. Scan and separation profiles are instead read one identity at a
 * time. The parameterless methods copy whole server-wide sets, such as page renditions, reporting
 * tags, text codes and node colors. The isSourceControlExport flag changes how data models are
 * read and which ones are allowed.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.BusinessEvents;
using DalsaTix.Core.CaptureSolutions;
using DalsaTix.Core.Categories;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.Integration.GenerativeAI;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Capture;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Processes;
using DalsaTix.Core.QuickApps;
using DalsaTix.Core.Server;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;


namespace DalsaTix.Core.SpaPackage
{
    public partial class SpaPackageExport
    {
        /// <summary>
        /// Reads the target definitions listed in package.Data.Targets and adds one
        /// ExportTargetsAndEvents entry per definition to spaPackageExportHelper.Targets, attaching
        /// the linked event where the package type allows it. package and package.Data are used
        /// without checks, so they must not be null. Nothing is added when there are no targets or
        /// the helper is null.
        /// </summary>
        public void GetTargets(DalsaTix.Core.Model.SpaPackages.SpaPackage package, SpaPackageExportHelper spaPackageExportHelper)
        {

            // Entries are built in this local collection and copied into the helper only at the
            // end, so a not-found exception leaves helper.Targets unchanged.
            ExportTargetsAndEventsCollection targetAndEvents = new ExportTargetsAndEventsCollection();
            if (package.Data.Targets != null && package.Data.Targets.Count > 0 && spaPackageExportHelper != null)
            {

                StringCollection targetIds = new StringCollection();
                // Only the ids go to the reader; the identities' names are kept for the error
                // message below.
                targetIds.AddRange(package.Data.Targets.Select(a => a.Id));

                BusinessEventReader reader = new BusinessEventReader();
                TargetDefinitionCollection targetDefinitions = reader.GetTargetDefinitions(targetIds);

                foreach (var targetIdentity in package.Data.Targets)
                {
                    // Every requested id must be among the returned definitions. The first missing
                    // one stops the export with an ImportExportObjectNotFound user exception
                    // naming the target. For example, ids A and B where only A exists fails on B.
                    if (targetDefinitions.Find(x => x.Identity.Id == targetIdentity.Id) == null) throw ExceptionHandler.CreateUserException(
                        string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ImportExportObjectNotFound), "Target", targetIdentity.Name));
                }

                if (targetDefinitions != null && targetDefinitions.Count > 0)
                {
                    foreach (TargetDefinition targetData in targetDefinitions)
                    {
                        ExportTargetsAndEvents targetAndEvent = new ExportTargetsAndEvents();
                        // The returned definition is changed in place: LastModifiedBy takes the
                        // value of LastModifiedById, so the exported field holds the id.
                        targetData.LastModifiedBy = targetData.LastModifiedById;
                        targetAndEvent.TargetDefinition = targetData;
                        // The event identity gets its Id from EventId here, because
                        // GetEventDefinition below looks the event up by that identity.
                        // EventDefinitionIdentity must therefore already exist on the definition.
                        targetData.EventDefinitionIdentity.Id = targetData.EventId;
                        if (string.IsNullOrEmpty(targetData.EventId) == false)
                        {
                            // A BPMProcess package always gets the linked event. A BPMContent
                            // package gets it only when its own Events list contains the same id.
                            // Any other package type, or an empty EventId, leaves the entry with
                            // the target alone.
                            if (package.SpaPackageType == SpaPackageType.BPMProcess || (package.SpaPackageType == SpaPackageType.BPMContent && package.Data.Events.Find(i => i.Id == targetData.EventId) != null))
                            {
                                EventDefinition eventData = reader.GetEventDefinition(targetData.EventDefinitionIdentity);
                                targetAndEvent.EventDefinition = eventData;
                                // Node mappings are cleared on the fetched event before export. A
                                // null event from the reader is left as null on the entry.
                                if (targetAndEvent.EventDefinition != null) targetAndEvent.EventDefinition.NodeMappings = null;
                            }
                        }
                        targetAndEvents.Add(targetAndEvent);
                    }
                }
                spaPackageExportHelper.Targets.AddRange(targetAndEvents);
            }
        }


        /// <summary>
        /// Batch-reads the listed event definitions, fails on the first requested event that wasn't
        /// returned, and adds one entry per event to spaPackageExportHelper.Events. Each entry has
        /// only EventDefinition set. A null or empty list, or a null helper, adds nothing.
        /// </summary>
        public void GetEvents(EventDefinitionIdentityCollection eventDefinitionIdCollection, SpaPackageExportHelper spaPackageExportHelper)
        {

            ExportTargetsAndEventsCollection targetAndEvents = new ExportTargetsAndEventsCollection();
            if (eventDefinitionIdCollection != null && eventDefinitionIdCollection.Count > 0 && spaPackageExportHelper != null)
            {

                StringCollection eventIds = new StringCollection();
                eventIds.AddRange(eventDefinitionIdCollection.Select(a => a.Id));

                BusinessEventReader reader = new BusinessEventReader();
                EventDefinitionCollection eventDefinitions = reader.GetEventDefinitionsByIdentities(eventIds);

                foreach (var eventIdentity in eventDefinitionIdCollection)
                {
                    if (eventDefinitions.Find(x => x.Identity.Id == eventIdentity.Id) == null) throw ExceptionHandler.CreateUserException(
                        string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ImportExportObjectNotFound), "Event", eventIdentity.Name));
                }

                if (eventDefinitions != null && eventDefinitions.Count > 0)
                {
                    foreach (EventDefinition eventData in eventDefinitions)
                    {
                        ExportTargetsAndEvents targetAndEvent = new ExportTargetsAndEvents();
                        targetAndEvent.EventDefinition = eventData;

                        targetAndEvents.Add(targetAndEvent);
                    }
                }
                spaPackageExportHelper.Events.AddRange(targetAndEvents);
            }
        }
        

        /// <summary>
        /// Reads the listed global data models and appends them to
        /// spaPackageExportHelper.DataModels. Missing models always fail. Disabled models fail only
        /// for a source-control export.
        /// </summary>
        public void GetGlobalDataModels(DataModelIdentityCollection dataModelIdentityCollection, SpaPackageExportHelper spaPackageExportHelper)
        {
            DataModelCollection dataModels = new DataModelCollection();
            if (dataModelIdentityCollection != null && dataModelIdentityCollection.Count > 0 && spaPackageExportHelper != null)
            {

                StringCollection dataModelIds = new StringCollection();
                // AddUniqueRange means an id listed twice is sent to the reader once, while the
                // check loop below still visits each listed identity.
                dataModelIds.AddUniqueRange(dataModelIdentityCollection.Select(x => x.Id));

                DataModelReader reader = new DataModelReader();
                // Worked case: with isSourceControlExport true, includeSchema is false and the
                // models are read without their schema. An ordinary export reads them with it.
                bool includeSchema = !(isSourceControlExport);
                dataModels = reader.GetGlobalDataModels(dataModelIds, includeSchema);

                foreach (var dataModelIdentity in dataModelIdentityCollection)
                {
                    DalsaTix.Core.Model.Server.DataModel dataModel = dataModels.Find(x => x.Identity.Id == dataModelIdentity.Id);
                    if (dataModel == null) throw ExceptionHandler.CreateUserException(
                        string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ImportExportObjectNotFound), "DataModel", dataModelIdentity.Name));

                    // This status check runs only for source-control exports, so an ordinary
                    // export includes disabled models.
                    if (isSourceControlExport && dataModel.Status == DataModelStatus.Disabled)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DataModelCannotBeAddedToSourceControlAsDisabled, null, dataModel.Identity.Name);
                    }
                }
                spaPackageExportHelper.DataModels.AddRange(dataModels) ;
            }
        }

        /// <summary>
        /// Batch-reads the listed work allocation rules, throws ImportExportObjectNotFound for the
        /// first requested rule not returned, and merges the result into the helper with
        /// AddUniqueRange. Null or empty input, or a null helper, does nothing.
        /// </summary>
        public void GetWorkAllocationRules(WorkAllocationRuleIdentityCollection workAllocationRuleIdCollection, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (workAllocationRuleIdCollection != null && workAllocationRuleIdCollection.Count > 0 && spaPackageExportHelper != null)
            {
                StringCollection workAllocationIds = new StringCollection();
                workAllocationIds.AddRange(workAllocationRuleIdCollection.Select(a => a.Id));

                ServerReader reader = new ServerReader();
                WorkAllocationRuleEntityCollection workAllocationRules = reader.GetWorkAllocationRules(workAllocationIds);

                foreach (var workAllocationRule in workAllocationRuleIdCollection)
                {
                    if (workAllocationRules.Find(x => x.Identity.Id == workAllocationRule.Id) == null) throw ExceptionHandler.CreateUserException(
                        string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ImportExportObjectNotFound), "WorkAllocationRule", workAllocationRule.Name));
                }
                spaPackageExportHelper.WorkAllocationRules.AddUniqueRange(workAllocationRules);
            }
        }

        /// <summary>
        /// Flattens the document types of all given groups into new identities holding Id, Name and
        /// Version, adding each one through AddUnique. Returns null, not an empty collection, when
        /// documentGroups is null or empty, so callers must check for null.
        /// </summary>
        public DocumentTypeIdentityCollection GetDocumentTypesOfDocumentGroups(DocumentGroupCollection documentGroups)
        {
            DocumentTypeIdentityCollection documentTypeIdentities = null;
            if (documentGroups != null && documentGroups.Count > 0)
            {
                documentTypeIdentities = new DocumentTypeIdentityCollection();

                foreach (DocumentGroup group in documentGroups)
                {
                    foreach (DocumentType documentType in group.DocumentTypes)
                    {
                        documentTypeIdentities.AddUnique(new DocumentTypeIdentity
                        {
                            Id = documentType.Identity.Id,
                            Name = documentType.Identity.Name,
                            Version = documentType.Identity.Version
                        });
                    }
                }
            }
            return documentTypeIdentities;
        }

        /// <summary>
        /// Reads one capture solution, passing isExport and resourceIdentity through to the reader,
        /// and stores it as spaPackageExportHelper.CaptureSolution, replacing any earlier value. A
        /// null identity, an empty Id or a null helper makes it do nothing. The returned solution
        /// is used without a null check.
        /// </summary>
        public void GetCaptureSolution(string sessionId, CaptureSolutionIdentity captureSolutionIdentity, SpaPackageExportHelper spaPackageExportHelper, ResourceIdentity resourceIdentity, bool isExport)
        {
            if (captureSolutionIdentity != null && !string.IsNullOrEmpty(captureSolutionIdentity.Id) && spaPackageExportHelper != null)
            {
                CaptureSolutionReader reader = new CaptureSolutionReader();
                CaptureSolution solution = reader.GetCaptureSolution(sessionId, captureSolutionIdentity, resourceIdentity, isExport);
                if (solution.AzureBlobStorageImportSettings != null)
                {
                    // The storage account access key is blanked on the exported copy so the
                    // package never carries it. This happens whether or not blob import is enabled.
                    solution.AzureBlobStorageImportSettings.StorageAccountAccessKey = string.Empty;
                }
                spaPackageExportHelper.CaptureSolution = solution;
            }
        }

        /// <summary>
        /// Unlike most methods here, a null identity or helper raises a validation error instead of
        /// being skipped. An identity with an empty Id is silently ignored. The read QuickApp
        /// replaces spaPackageExportHelper.QuickApp.
        /// </summary>
        public void GetQuickApp(string sessionId, QuickAppIdentity quickAppIdentity, SpaPackageExportHelper spaPackageExportHelper, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);
            ArgumentValidator.ValidateForNotNull("spaPackageExportHelper", spaPackageExportHelper);
            if (!string.IsNullOrEmpty(quickAppIdentity.Id))
            {
                QuickAppReader reader = new QuickAppReader();
                QuickApp solution = reader.GetQuickApp(sessionId, quickAppIdentity, resourceIdentity, false, true);
                spaPackageExportHelper.QuickApp = solution;
            }
        }

        /// <summary>
        /// Both arguments are validated, so a null collection throws rather than being skipped. Ids
        /// are de-duplicated before the batch read. Ids the reader doesn't return raise no error
        /// here; whatever it does return is merged into helper.AIProviders.
        /// </summary>
        public void GetAIProviders(AIProviderIdentityCollection aiAgentProviders, SpaPackageExportHelper spaPackageExportHelper)
        {
            ArgumentValidator.ValidateForNotNull("spaPackageExportHelper", spaPackageExportHelper);
            ArgumentValidator.ValidateForNotNull("aiAgentProviders", aiAgentProviders);

            if (aiAgentProviders.Count > 0)
            {
                var reader = new AIReader();

                var possibleAIProviderNames = new StringCollection();
                possibleAIProviderNames.AddUniqueRange(aiAgentProviders.Select(x => x.Id));

                var possibleAIProviders = reader.GetAIProvidersByIdentities(possibleAIProviderNames);
                spaPackageExportHelper.AIProviders.AddUniqueRange(possibleAIProviders);
            }
        }

        /// <summary>
        /// Batch-reads the listed categories by de-duplicated id and merges them into
        /// spaPackageExportHelper.Categories. A requested category that wasn't found aborts the
        /// export unless it is exempt.
        /// </summary>
        public void GetCategories(CategoryIdentityCollection categories, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (categories != null && categories.Count > 0 && spaPackageExportHelper != null)
            {
                CategoryReader reader = new CategoryReader();

                StringCollection possibleCategoryNames = new StringCollection();
                possibleCategoryNames.AddUniqueRange(categories.Select(x => x.Id));
                CategoryCollection possibleCategories = reader.GetCategoriesByIdentities(possibleCategoryNames);

                foreach (var category in categories)
                {
                    // A category is exempt from the existence check when its Id is empty or equals
                    // this one hardcoded Id. Any other requested category missing from the result
                    // throws ImportExportObjectNotFound with its Name.
                    if (!string.IsNullOrEmpty(category.Id) && category.Id != "DF6F07856D1D47BBB68F35901162EAD1" && possibleCategories.Find(x => x.Identity.Id == category.Id) == null) throw ExceptionHandler.CreateUserException(
                        string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ImportExportObjectNotFound), "Category", category.Name));
                }
                spaPackageExportHelper.Categories.AddUniqueRange(possibleCategories);
            }
        }

        /// <summary>
        /// Reads each scan profile by its own identity. The Find on the local collection skips
        /// identities whose Id is already loaded, so [P1, P1, P2] makes two reads. A null read
        /// throws ImportExportObjectNotFound. The loaded profiles are then merged into the helper.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "Required")]
        public void GetScanVrsProfiles(ScanVrsProfileIdentityCollection scanVrsProfiles, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (scanVrsProfiles != null && scanVrsProfiles.Count > 0 && spaPackageExportHelper != null)
            {
                ServerReader reader = new ServerReader();
                ScanVrsProfileCollection scanVrsProfilesCollection = new ScanVrsProfileCollection();
                foreach (ScanVrsProfileIdentity identity in scanVrsProfiles)
                {
                    if (scanVrsProfilesCollection.Find(x => x.Identity.Id == identity.Id) == null)
                    {
                        ScanVrsProfile scanVrsProfile = reader.GetScanVrsProfile(identity);
                        if (scanVrsProfile == null) throw ExceptionHandler.CreateUserException(
                            string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ImportExportObjectNotFound), "ScanVrsProfile", identity.Name));
                        scanVrsProfilesCollection.Add(scanVrsProfile);
                    }
                }
                spaPackageExportHelper.ScanVrsProfiles.AddUniqueRange(scanVrsProfilesCollection);
            }
        }

        /// <summary>
        /// Copies every page rendition on the server into the helper, with no filtering. A null or
        /// empty result leaves the helper unchanged.
        /// </summary>
        public void GetPageRenditions(SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null)
            {
                ServerReader reader = new ServerReader();
                PageRenditionCollection pageRenditions = reader.GetPageRenditions();
                if (pageRenditions != null && pageRenditions.Count > 0)
                {
                    spaPackageExportHelper.PageRenditions.AddRange(pageRenditions);
                }
            }
        }

        /// <summary>
        /// Merges all reporting tags from the server into helper.ReportingTags with AddUniqueRange.
        /// A null or empty read adds nothing.
        /// </summary>
        public void GetReportingTags(SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null)
            {
                ServerReader reader = new ServerReader();
                ReportingTagCollection reportingTags = reader.GetReportingTags();
                if (reportingTags != null && reportingTags.Count > 0)
                {
                    spaPackageExportHelper.ReportingTags.AddUniqueRange(reportingTags);
                }
            }
        }

        /// <summary>
        /// Reads text codes with a null argument and appends whatever comes back to
        /// helper.TextCodes. A null or empty result adds nothing.
        /// </summary>
        public void GetErrorCodes(SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null)
            {
                ServerReader reader = new ServerReader();
                TextCodeCollection errorCodes = reader.GetTextCodes(null);
                if (errorCodes != null && errorCodes.Count > 0)
                {
                    spaPackageExportHelper.TextCodes.AddRange(errorCodes);
                }
            }
        }

        /// <summary>
        /// Node colors come from the system settings' ServerSettings, both used without null
        /// checks. Only a null or empty color collection is skipped.
        /// </summary>
        public void GetNodeColors(SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null)
            {
                ProcessReader reader = new ProcessReader();
                NodeColorCollection nodeColors = reader.GetSystemSettings().ServerSettings.NodeColors;
                if (nodeColors != null && nodeColors.Count > 0)
                {
                    spaPackageExportHelper.NodeColors.AddRange(nodeColors);
                }
            }
        }

        /// <summary>
        /// Same per-identity pattern as the scan profiles. Each distinct Id is read once, a null
        /// read throws ImportExportObjectNotFound naming the profile, and the results are merged
        /// into helper.SeparationProfiles.
        /// </summary>
        public void GetSeparationProfiles(SeparationProfileIdentityCollection separationProfiles, SpaPackageExportHelper spaPackageExportHelper)
        {

            if (separationProfiles != null && separationProfiles.Count > 0 && spaPackageExportHelper != null)
            {
                ServerReader reader = new ServerReader();
                SeparationProfileCollection separationProfileCollection = new SeparationProfileCollection();
                foreach (SeparationProfileIdentity identity in separationProfiles)
                {
                    if (separationProfileCollection.Find(x => x.Identity.Id == identity.Id) == null)
                    {
                        SeparationProfile separationProfile = reader.GetSeparationProfile(identity);
                        if (separationProfile == null) throw ExceptionHandler.CreateUserException(
                            string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ImportExportObjectNotFound), "SeparationProfile", identity.Name));
                        separationProfileCollection.Add(separationProfile);
                    }
                }
                spaPackageExportHelper.SeparationProfiles.AddUniqueRange(separationProfileCollection);
            }
        }
    }
}
