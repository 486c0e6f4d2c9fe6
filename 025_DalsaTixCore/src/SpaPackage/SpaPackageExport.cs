/*
 * Collects the full definitions of the items chosen for a package export and adds them to the
 * shared collections of a SpaPackageExportHelper. Most methods dedupe the requested Ids, fetch the
 * definitions in one batched reader call, and check that every requested identity came back,
 * throwing a user exception that names the first missing item. Extraction groups are the
 * exception: they are read one at a time. Business rules, custom services and alerts also record
 * process identities in the helper's ProcessIdentities, so the helper builds up across calls. Set
 * isSourceControlExport before calling GetExtractionGroups, because it changes the requested
 * versions and adds a checked-out check.
 */
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.CustomActivityType;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Server;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.SpaPackages;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalsaTix.Core.Processes;
using DalsaTix.Core.BusinessEvents;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Checklists;
using DalsaTix.Core.Model.Lookups;

namespace DalsaTix.Core.SpaPackage
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
    public partial class SpaPackageExport
    {
        /// <summary>
        /// Returns if spa package is getting exported from source control or not
        /// </summary>
        public bool isSourceControlExport;

        /// <summary>
        /// Retrieves the Business Rule Definitions
        /// </summary>
        /// <param name="businessRules">the business rule identity collection</param>
        /// <param name="spaPackageExportHelper">Spa package export helper object</param>
        /// <param name="cachedBusinessRules">Cached business rules in the DalsaTix</param>
        public void GetBusinessRules(BusinessRuleIdentityCollection businessRules, SpaPackageExportHelper spaPackageExportHelper, BusinessRuleCollection cachedBusinessRules)
        {
            // Identities that the cache cannot supply are gathered here so they can be read from
            // the server in one batched call.
            BusinessRuleIdentityCollection missingBusinessRuleIdentities = new BusinessRuleIdentityCollection();
            // A null or empty identity list, or a null helper, makes the method do nothing. This
            // differs from GetCustomServices, which throws on null arguments.
            if (businessRules != null && businessRules.Count > 0 && spaPackageExportHelper != null)
            {
                // Separate cached business rule identities from non-cached ones
                if (cachedBusinessRules != null && cachedBusinessRules.Count > 0)
                {
                    // Cached rules are matched by Id only; the requested version plays no part in
                    // the match.
                    foreach (BusinessRuleIdentity businessRuleIdentity in businessRules)
                    {
                        BusinessRule cachedBusinessRule = cachedBusinessRules.Find(x => x.Identity.Id == businessRuleIdentity.Id);
                        if (cachedBusinessRule == null)
                        {
                            // The continue skips the tag and process steps for this identity; they
                            // run later, after the server read.
                            missingBusinessRuleIdentities.Add(businessRuleIdentity);
                            continue;
                        }

                        spaPackageExportHelper.BusinessRules.AddUniqueRule(cachedBusinessRule);

                        // Tags are looked up for the rule's owning process rather than for the
                        // rule itself, using TagItemType.Process, and are appended to the helper's
                        // TaggedItems.
                        this.importExportHelper.GetTagsForItem(cachedBusinessRule.ProcessIdentity.Id, TagItemType.Process, spaPackageExportHelper.TaggedItems);

                        spaPackageExportHelper.ProcessIdentities.AddUnique(cachedBusinessRule.ProcessIdentity);
                    }
                }
                else
                {
                    // With no usable cache, every requested identity is read from the server.
                    missingBusinessRuleIdentities.AddUniqueRange(businessRules);
                }

                if (missingBusinessRuleIdentities.Count > 0)
                {
                    ServerReader serverReader = new ServerReader();
                    StringCollection ids = new StringCollection();
                    // Ids are deduplicated before the read, so a request for rules A, A and B asks
                    // the server only for A and B.
                    ids.AddUniqueRange(missingBusinessRuleIdentities.Select(x => x.Id));
                    BusinessRuleCollection businessRuleCollection = serverReader.GetBusinessRuleByIdentities(ids);

                    // The whole batch is validated before any of it is added. If a rule is
                    // missing, the exception leaves the helper holding only the cached rules
                    // already added above.
                    foreach (BusinessRuleIdentity businessRuleIdentity in missingBusinessRuleIdentities)
                    {
                        if (businessRuleCollection.Find(x => x.Identity.Id == businessRuleIdentity.Id) == null)
                        {
                            // Specified Rule was not found in the system.
                            throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ItemDoesNotExist), "BusinessRule", businessRuleIdentity.Name));
                        }
                    }

                    // Add rules to Spa Package
                    spaPackageExportHelper.BusinessRules.AddUniqueRange(businessRuleCollection);

                    foreach (BusinessRule businessRule in businessRuleCollection)
                    {
                        // This looks for a helper entry with the same Id whose Identity.Version is
                        // 0 and gives it the server's version. For example, an earlier entry for
                        // rule R at version 0 becomes version 3 when the server returns R at
                        // version 3.
                        BusinessRule existingRuleIdentity = spaPackageExportHelper.BusinessRules.Find(x => x.Identity.Id == businessRule.Identity.Id && x.Identity.Version == 0);
                        if (existingRuleIdentity != null)
                        {
                            existingRuleIdentity.Version = businessRule.Version;
                            existingRuleIdentity.Identity.Version = businessRule.Version;
                        }

                        // Non-cached rules get the same process tag and process identity steps
                        // that cached rules got in the first loop.
                        this.importExportHelper.GetTagsForItem(businessRule.ProcessIdentity.Id, TagItemType.Process, spaPackageExportHelper.TaggedItems);
                        spaPackageExportHelper.ProcessIdentities.AddUnique(businessRule.ProcessIdentity);
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the Custom service Definitions.
        /// </summary>
        /// <param name="customServiceIdentityCollection">the Custom service identity collection.</param>
        /// <param name="spaPackageExportHelper">Spa package export helper object.</param>
        public void GetCustomServices(CustomServiceIdentityCollection customServiceIdentityCollection, SpaPackageExportHelper spaPackageExportHelper)
        {
            // Null arguments throw here, whereas most other methods in this class silently do
            // nothing.
            ArgumentValidator.ValidateForNotNull("customServiceIdentityCollection", customServiceIdentityCollection);
            ArgumentValidator.ValidateForNotNull("spaPackageExportHelper", spaPackageExportHelper);

            CustomActivityTypeReader customActivityTypeReader = new CustomActivityTypeReader();            
            StringCollection identites = new StringCollection();
            identites.AddUniqueRange(customServiceIdentityCollection.Select(x => x.Id));
            CustomServiceCollection customServiceCollection = new CustomServiceCollection();

            // The reader is called only when there are Ids. An empty request leaves the collection
            // empty, the check loop runs zero times and nothing is added.
            if (identites.Count > 0)
            {
                customServiceCollection = customActivityTypeReader.GetCustomServicesByIdentities(identites);
            }

            // Every requested identity must match a returned service by Id; the first one without
            // a match aborts the export before anything is added.
            foreach (CustomServiceIdentity customServiceIdentity in customServiceIdentityCollection)
            {
                if (customServiceCollection.Find(x => x.Identity.Id == customServiceIdentity.Id) == null)
                {
                    throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ItemDoesNotExist), "CustomService", customServiceIdentity.Name));
                }
            }

            spaPackageExportHelper.CustomServices.AddUniqueRange(customServiceCollection);

            foreach (CustomService customService in customServiceCollection)
            {
                // Each custom service is also recorded as a process identity, built from the
                // service's own Id, Name and Version.
                spaPackageExportHelper.ProcessIdentities.AddUnique(new ProcessIdentity { Id = customService.Identity.Id, Name = customService.Identity.Name, Version = customService.Identity.Version });
            }
        }

        /// <summary>
        /// Retrieves the Custom service groups Definitions.
        /// </summary>
        /// <param name="customServiceGroupIdentityCollection">the Custom service groups identity collection.</param>
        /// <param name="spaPackageExportHelper">Spa package export helper object.</param>
        public void GetCustomServiceGroups(CustomServiceGroupIdentityCollection customServiceGroupIdentityCollection, SpaPackageExportHelper spaPackageExportHelper)
        {
            ArgumentValidator.ValidateForNotNull("customServiceGroupIdentityCollection", customServiceGroupIdentityCollection);
            ArgumentValidator.ValidateForNotNull("spaPackageExportHelper", spaPackageExportHelper);

            CustomActivityTypeReader customActivityTypeReader = new CustomActivityTypeReader();
            StringCollection identites = new StringCollection();
            identites.AddUniqueRange(customServiceGroupIdentityCollection.Select(x => x.Id));
            // Unlike GetCustomServices, the reader is called even when the Id list is empty.
            CustomServiceGroupCollection customServiceCollection = customActivityTypeReader.GetCustomServiceGroupsByIdentities(identites);

            // The check runs before the add below, so a missing group leaves the helper's
            // CustomServiceGroups unchanged.
            foreach (CustomServiceGroupIdentity customServiceGroupIdentity in customServiceGroupIdentityCollection)
            {
                if (customServiceCollection.Find(x => x.Identity.Id == customServiceGroupIdentity.Id) == null)
                {
                    throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ItemDoesNotExist), "CustomServiceGroup", customServiceGroupIdentity.Name));
                }
            }

            spaPackageExportHelper.CustomServiceGroups.AddUniqueRange(customServiceCollection);
        }

        /// <summary>
        /// Retrieves the Checklist Templates.
        /// </summary>
        /// <param name="checklists">Identity information of Checklists</param>
        /// <param name="spaPackageExportHelper">Spa package export helper object.</param>
        public void GetChecklistTemplates(ChecklistTemplateIdentityCollection checklists, SpaPackageExportHelper spaPackageExportHelper)
        {
            // Null or empty input, or a null helper, makes this a no-op.
            if (checklists != null && checklists.Count > 0 && spaPackageExportHelper != null)
            {
                ChecklistReader checklistReader = new ChecklistReader();
                StringCollection identites = new StringCollection();
                identites.AddUniqueRange(checklists.Select(x => x.Id));
                // One batched read covers all deduplicated template Ids.
                ChecklistTemplateCollection checklistTemplateCollection = checklistReader.GetChecklistTemplatesByIdentities(identites);
                
                // Duplicate identities in the input are each checked, but they match the same
                // fetched template.
                foreach (ChecklistTemplateIdentity checklistTemplateIdentity in checklists)
                {
                    if (checklistTemplateCollection.Find(x => x.Identity.Id == checklistTemplateIdentity.Id) == null)
                    {
                        throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ItemDoesNotExist), "ChecklistTemplate", checklistTemplateIdentity.Name));
                    }
                }

                spaPackageExportHelper.ChecklistTemplates.AddUniqueData(checklistTemplateCollection);
            }
        }

        /// <summary>
        /// Retrieves the Checklist Items.
        /// </summary>
        /// <param name="checklistItems">Identity information of Checklist items</param>
        /// <param name="spaPackageExportHelper">Spa package export helper object.</param>
        public void GetChecklistItems(ChecklistItemIdentityCollection checklistItems, SpaPackageExportHelper spaPackageExportHelper)
        {
            // This follows the same guard, read, check and add sequence as GetChecklistTemplates,
            // applied to checklist items.
            if (checklistItems != null && checklistItems.Count > 0 && spaPackageExportHelper != null)
            {
                ChecklistReader checklistReader = new ChecklistReader();
                StringCollection identites = new StringCollection();
                identites.AddUniqueRange(checklistItems.Select(x => x.Id));
                ChecklistItemCollection checklistItemCollection = checklistReader.GetChecklistItemsByIdentities(identites);

                foreach (ChecklistItemIdentity checklistItemIdentity in checklistItems)
                {
                    // Matching is by Id only, so a returned item satisfies every requested
                    // identity that shares its Id.
                    if (checklistItemCollection.Find(x => x.Identity.Id == checklistItemIdentity.Id) == null)
                    {
                        throw ExceptionHandler.CreateUserException(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ItemDoesNotExist), "ChecklistItem", checklistItemIdentity.Name));
                    }
                }

                spaPackageExportHelper.ChecklistItems.AddUniqueData(checklistItemCollection);
            }
        }

        /// <summary>
        /// Retrieves the Entity Definitions
        /// </summary>
        /// <param name="entities">the SPP Entities identity collection</param>
        /// <param name="spaPackageExportHelper">Spa package export helper object</param>
        public void GetEntityDefinitions(SPPEntityDefinitionIdentityCollection entities, SpaPackageExportHelper spaPackageExportHelper)
        {
            // Null or empty input, or a null helper, makes this a no-op.
            if (entities != null && entities.Count > 0 && spaPackageExportHelper != null)
            {
                ServerReader serverReader = new ServerReader();
                ProcessReader processReader = new ProcessReader();

                StringCollection ids = new StringCollection();
                // Entity identities expose their key as ID rather than Id, and matching below uses
                // that property.
                ids.AddUniqueRange(entities.Select(x => x.ID));
                SPPEntityDefinitionCollection entityDefinitionCollection = serverReader.GetEntityDefinitionsByIdentities(ids);

                foreach (SPPEntityDefinitionIdentity entityIdentity in entities)
                {
                    if (entityDefinitionCollection.Find(x => x.Identity.ID == entityIdentity.ID) == null)
                    {
                        throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ItemDoesNotExist), "EntityDefinition", entityIdentity.Name));
                    }
                }

                if (entityDefinitionCollection != null && entityDefinitionCollection.Count > 0)
                {
                    // The static data lists (lookups) associated with the fetched definitions are
                    // added to the helper's Lookups only when at least one is found.
                    LookupCollection lookups = processReader.GetStaticDataListsAssociatedWithMap(entityDefinitionCollection);
                    if (lookups.Count > 0)
                    {
                        spaPackageExportHelper.Lookups.AddUniqueRange(lookups);
                    }
                }

                SPPEntityDefinitionCollection entities2 = new SPPEntityDefinitionCollection();
                StringCollection browseMaps = new StringCollection();
                // The reader fills entities2 with definitions associated with the fetched ones,
                // and it also receives the browseMaps collection.
                processReader.GetEntityDefinitionAssociatedWithEntity(entities2, entityDefinitionCollection, browseMaps);
                if (entities2.Count > 0)
                {
                    // Associated definitions go into the helper's Entities before the requested
                    // definitions themselves.
                    spaPackageExportHelper.Entities.AddUniqueRange(entities2);
                }

                spaPackageExportHelper.Entities.AddUniqueRange(entityDefinitionCollection);
            }
        }

        /// <summary>
        /// Retrieves the Document Groups Definitions
        /// </summary>
        /// <param name="documentGroups">the Document Groups identity collection</param>
        /// <param name="spaPackageExportHelper">Spa package export helper object</param>
        public void GetExtractionGroups(DocumentGroupIdentityCollection documentGroups, SpaPackageExportHelper spaPackageExportHelper)
        {
            // Null or empty input, or a null helper, makes this a no-op.
            if (documentGroups != null && documentGroups.Count > 0 && spaPackageExportHelper != null)
            {
                CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();
                DocumentGroupCollection cachedGroups = new DocumentGroupCollection();
                // The caller's identity objects are changed in place. Version becomes -1 for a
                // source control export and 0 otherwise before each group is read.
                foreach (DocumentGroupIdentity identity in documentGroups)
                {
                    if (this.isSourceControlExport)
                    {
                        identity.Version = -1;
                    }
                    else
                    {
                        identity.Version = 0;
                    }
                    // Groups already read in this call are skipped, so a repeated identity Id is
                    // read only once.
                    if (cachedGroups.Find(x => x.Identity.Id == identity.Id) == null)
                    {
                        DocumentGroup group = null;

                        // A UserException from the reader is swallowed and leaves group null, so
                        // the ItemDoesNotExist error below is the one reported. Exceptions of
                        // other types propagate.
                        try
                        {
                            group = captureConfigurationReader.GetDocumentGroup(identity);
                        }
                        catch (UserException exc)
                        {
                            // Exception is being re-thrown in next line and is shown to
                            // the user, thus the Exception can be ignored and stored in the
                            // unused variable for the moment.
                            var unused = exc.ErrorCode;
                        }

                        if (group == null)
                        {
                            // Specified Group was not found in the system.
                            throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ItemDoesNotExist), "ExtractionGroup", identity.Name));
                        }

                        if (this.isSourceControlExport)
                        {
                            // In a source control export, a group with Builtin status throws
                            // unless its Id appears in sourceControlItemsNotCheckedOut; a null
                            // list counts as not listed. Groups with any other status pass.
                            if ((this.sourceControlItemsNotCheckedOut == null || !this.sourceControlItemsNotCheckedOut.Exists(item => item.SourceControlItemIdentity.Id == group.Identity.Id)) && group.Status == CaptureItemStatus.Builtin)
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.SpaPackageImportNotCheckedOutSourceControlItem, null, group.Identity.Name);
                            }
                        }
                        // Only the first top-level document type with a non-empty name is
                        // affected. A top-level type is one whose ParentDocumentType is null.
                        DocumentType documentType = group.DocumentTypes.Find(item => item.ParentDocumentType == null && !string.IsNullOrEmpty(item.Name));                        
                        if (documentType != null && documentType.Identity != null)
                        {
                            // The fetched group is altered before export: that document type's
                            // Identity.Name is blanked.
                            documentType.Identity.Name = string.Empty;
                        }
                        cachedGroups.Add(group);
                    }
                }

                // Groups are added in one call only after every requested identity has been read
                // and checked.
                spaPackageExportHelper.ExtractionGroups.AddUniqueRange(cachedGroups);
            }
        }

        /// <summary>
        /// creates list objects out of all object identities to be exported
        /// </summary>
        /// <param name="package">
        /// Spa package  object
        /// </param>
        /// <param name="spaPackageExportHelper">Spa package export helper object</param>
        /// <param name="alertExportOptions">Alert export options</param>
        public void GetAlerts(DalsaTix.Core.Model.SpaPackages.SpaPackage package, SpaPackageExportHelper spaPackageExportHelper, AlertExportOptions alertExportOptions)
        {
            ExportTargetsAndEventsCollection alertDefinitionCollection = new ExportTargetsAndEventsCollection();
            // package itself is not null-checked, so a null package fails here. A null or empty
            // Alerts list, or a null helper, makes this a no-op.
            if (package.Data.Alerts != null && package.Data.Alerts.Count > 0 && spaPackageExportHelper != null)
            {
                StringCollection ids = new StringCollection();
                // The Ids are added without deduplication, unlike the other readers in this class.
                ids.AddRange(package.Data.Alerts.Select(a => a.Id));

                BusinessEventReader businessEventReader = new BusinessEventReader();
                AlertDefinitionCollection alertDefinition = businessEventReader.GetAlertsByIdentities(ids);

                foreach (AlertDefinitionIdentity alertIdentity in package.Data.Alerts)
                {
                    // Every requested alert must come back from the batched read; otherwise the
                    // export stops before any alert is added.
                    if (alertDefinition.Find(x => x.Identity.Id == alertIdentity.Id) == null)
                    {
                        // Specified Alert was not found in the system.
                        throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ItemDoesNotExist), "Alert", alertIdentity.Name));
                    }
                }

                if (alertDefinition != null && alertDefinition.Count > 0)
                {                    
                    foreach (AlertDefinition alertData in alertDefinition)
                    {
                        ExportTargetsAndEvents alertDef = new ExportTargetsAndEvents();
                        // The fetched definition is altered for export: LastModifiedBy is replaced
                        // with the value of LastModifiedById.
                        alertData.LastModifiedBy = alertData.LastModifiedById;
                        
                        if (!String.IsNullOrEmpty(alertData.ProcessId))
                        {
                            // Any alert tied to a process is marked CreateNewJob, whatever its
                            // stored setting was.
                            alertData.CreateNewJob = true;
                        }

                        alertDef.AlertDefinitionData = alertData;

                        // The associated process is queued only when options are given and
                        // ExportAssociatedProcess is true. The queued identity carries just the
                        // Id, with no name or version.
                        if (alertExportOptions != null && alertExportOptions.ExportAssociatedProcess && !String.IsNullOrEmpty(alertData.ProcessId))
                        {
                            string processId = alertData.ProcessId;
                            ProcessIdentity processIdentity = new ProcessIdentity();
                            processIdentity.Id = processId;
                            spaPackageExportHelper.ProcessIdentities.AddUnique(processIdentity);
                        }

                        if (!String.IsNullOrEmpty(alertData.EventId))
                        {
                            // A SolutionProject package always includes the event. A Default
                            // package includes it only when its own Events list holds that
                            // EventId. Any other package type gets no event definition.
                            if (package.SpaPackageType == SpaPackageType.SolutionProject || (package.SpaPackageType == SpaPackageType.Default && package.Data.Events.Find(i => i.Id == alertData.EventId) != null))
                            {
                                // The identity's Id is set from EventId before the lookup, so the
                                // read uses EventId whatever the identity held before.
                                alertData.EventDefinitionIdentity.Id = alertData.EventId;
                                EventDefinition eventDefinitionData = businessEventReader.GetEventDefinition(alertData.EventDefinitionIdentity);
                                alertDef.EventDefinition = eventDefinitionData;

                                if (alertDef.EventDefinition != null)
                                {
                                    // Node mappings are stripped from the exported event
                                    // definition.
                                    alertDef.EventDefinition.NodeMappings = null;
                                }
                            }                                                                                   
                        }
                        // Each alert is added whether or not an event definition was attached.
                        alertDefinitionCollection.Add(alertDef);
                    }
                }

                // The gathered alerts are appended with AddRange rather than one of the unique
                // adds used elsewhere in this class.
                spaPackageExportHelper.Alerts.AddRange(alertDefinitionCollection);
            }
        }
    }
}
