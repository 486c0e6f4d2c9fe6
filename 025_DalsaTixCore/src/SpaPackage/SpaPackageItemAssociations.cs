/*
 * Gathers the identities of artifacts a package needs, by two routes. One route walks the
 * references held inside forms, processes, entities, skins and capture types. The other asks
 * readers for the artifacts in the selected categories. Most form walkers add to a collection the
 * caller owns and recurse into the form's MobileForm and TabletForm, so one call covers every
 * device variant. Business rules and custom services that cannot be found are recorded as missing
 * associations, and the walk goes on. SearchArtifacts settles the category set first, then runs
 * category collectors chosen by artifact type; each collector creates its own reader and merges
 * its results into the package data.
 */
namespace DalsaTix.Core.SpaPackage
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using DalsaTix.Integration.Common;
    using ErrorHandling = DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Assets;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture;
    using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
    using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
    using DalsaTix.Core.Model.Capture.Formatting;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Capture.PdfGeneration;
    using DalsaTix.Core.Model.Capture.Scanning;
    using DalsaTix.Core.Model.Capture.Separation;
    using DalsaTix.Core.Model.Capture.Validation;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.CurrencyCodes;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
    using DalsaTix.Core.Model.Forms.Controls.MobileControls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.JobSchedulers;
    using DalsaTix.Core.Model.Lookups;
    using DalsaTix.Core.Model.Navigation;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Queries;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.Triggers;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using DalsaTix.Core.ImportExport;
    using DalsaTix.Core.CustomActivityType;
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.Categories;
    using DalsaTix.Core.DataModel;
    using DalsaTix.Core.Forms;
    using DalsaTix.Core.Nodes;
    using DalsaTix.Core.Personas;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Resource;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.WorkQueueDefinitions;

    /// <summary>
    /// Contains methods for obtaining the associated items with a package
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
    public class SpaPackageItemAssociations
    {
        /// <summary>
        /// Helper used only by GetDocumentAndFolderTypesValidators. It is created with the object,
        /// so every call on one instance goes through the same helper.
        /// </summary>
        private ImportExportHelper importExportHelper = new ImportExportHelper();

        /// <summary>
        /// Get entities associated with entity lists and maps
        /// </summary>
        /// <param name="processDetails">Process containing entities</param>
        /// <param name="associatedProcesses">Associated procdess</param>
        /// <returns>SPPEntityDefinitionCollection containing the entities</returns>
        public SPPEntityDefinitionCollection GetEntitiesAssociatedWithProcess(Process processDetails, ProcessIdentityCollection associatedProcesses)
        {
            // The result starts empty, so a null process yields an empty collection, not null.
            var processEntities = new SPPEntityDefinitionCollection();
            if (processDetails != null)
            {
                var processReader = new ProcessReader();
                // These two collections are created once and passed into every
                // GetEntityDefinitionAssociatedWithMap call below, so what one call adds is still
                // there for the next. The AddUniqueRange after each call merges the running
                // contents without repeating definitions that an earlier call already supplied.
                var processEntityMaps = new StringCollection();
                var processReferencedEntityDefinitions = new SPPEntityDefinitionCollection();
                if (associatedProcesses != null)
                {
                    // Associated processes are read before the main process. The order only
                    // changes insertion order in the result, because every batch is merged
                    // uniquely.
                    foreach (var associatedProcess in associatedProcesses)
                    {
                        processReader.GetEntityDefinitionAssociatedWithMap(associatedProcess, false, processEntityMaps, processReferencedEntityDefinitions);
                        processEntities.AddUniqueRange(processReferencedEntityDefinitions);
                    }
                }

                // The main process is read by its ProcessIdentity with the same false flag and the
                // same accumulating collections as the associated processes.
                processReader.GetEntityDefinitionAssociatedWithMap(processDetails.ProcessIdentity, false, processEntityMaps, processReferencedEntityDefinitions);
                processEntities.AddUniqueRange(processReferencedEntityDefinitions);
            }

            return processEntities;
        }

        /// <summary>
        /// Get business rule identities used in form action
        /// </summary>
        /// <param name="form">Form containing business rules as an action</param>
        /// <param name="bruleIds">Identities of business rules</param>
        /// <param name="spaPackageData">Package Model</param>
        public void GetBusinessRulesUsedInFormAction(Form form, BusinessRuleIdentityCollection bruleIds, SpaPackageData spaPackageData)
        {
            // One reader serves every business rule lookup for this form. Each recursive call for
            // a device variant creates its own reader.
            ServerReader reader = new ServerReader();
            // Declared outside the loop, this holds the most recently resolved rule. Each
            // successful lookup overwrites it before it is used.
            BusinessRuleIdentity businessRuleIdentity = null;
            // Nothing happens, not even the device-variant recursion, unless both the form and the
            // target collection are present.
            if (form != null && bruleIds != null)
            {
                foreach (var action in form.Actions)
                {
                    // Only business-rule actions are inspected. Other action types are skipped
                    // without any server call.
                    if (action.Identity.ActionType == FormActionType.BusinessRule)
                    {
                        BusinessRuleIdentity identity = new BusinessRuleIdentity();
                        bool invokeGetBru = false;
                        // Each supported method keeps the rule id in a different place in its
                        // parameter tree. The first method uses the first member of the second
                        // parameter, the second uses the first member of the first parameter, and
                        // the third uses that member's first sub-member. An action whose method
                        // name matches none of the three leaves invokeGetBru false and is ignored.
                        if (action.Method.Name == "EvaluateBusinessRule")
                        {
                            identity.Id = action.Method.Parameters[1].Member[0].Value;
                            // A null or empty id means the action has no rule bound, so no lookup
                            // is made for it.
                            if (!string.IsNullOrEmpty(action.Method.Parameters[1].Member[0].Value))
                            {
                                invokeGetBru = true;
                            }
                        }
                        else if (action.Method.Name == "EvaluateBusinessRule2")
                        {
                            identity.Id = action.Method.Parameters[0].Member[0].Value;
                            if (!string.IsNullOrEmpty(action.Method.Parameters[0].Member[0].Value))
                            {
                                invokeGetBru = true;
                            }

                        }
                        else if (action.Method.Name == "EvaluateBusinessRule3")
                        {
                            identity.Id = action.Method.Parameters[0].Member[0].SubMember[0].Value;
                            if (!string.IsNullOrEmpty(identity.Id))
                            {
                                invokeGetBru = true;
                            }

                        }

                        // Only actions that yielded a non-empty rule id reach the server.
                        if (invokeGetBru)
                        {
                            try
                            {
                                businessRuleIdentity = reader.GetBusinessRuleIdentity(identity);
                            }
                            catch (DalsaTix.Common.ErrorHandling.SystemException ex)
                            {
                                // Both codes are cast to uint, so they are compared as unsigned
                                // 32-bit values. unchecked allows the constant conversion to
                                // compile even if the enum value is negative.
                                if ((uint)ex.ErrorCode == unchecked((uint)DalsaTix.Common.ErrorHandling.ErrorCode.ItemNotFound))
                                {
                                    // A missing rule is recorded only when package data was
                                    // supplied. Without package data the rule is skipped and the
                                    // walk continues.
                                    if (spaPackageData != null)
                                    {
                                        SpaPackageItem businessRule = new SpaPackageItem
                                        {
                                            ItemIds = new StringCollection(),
                                            ItemType = SpaPackageItemType.BusinessRule
                                        };
                                        // The stored entry is the BusinessRuleNotFound message
                                        // with the rule id inserted, not the bare id, so readers
                                        // of MissingAssociations get message text. Invariant
                                        // culture keeps the formatting independent of the current
                                        // thread's culture.
                                        businessRule.ItemIds.Add(string.Format(
                                             System.Globalization.CultureInfo.InvariantCulture,
                                             DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.BusinessRuleNotFound), identity.Id));
                                        spaPackageData.MissingAssociations.Add(businessRule);
                                    }

                                    // continue moves on to the next form action, so one missing
                                    // rule does not stop the rest of the form or its device
                                    // variants from being read.
                                    continue;
                                }
                                else
                                {
                                    // Any other server error propagates to the caller unchanged
                                    // and ends the walk.
                                    throw;
                                }
                            }

                            businessRuleIdentity.Version = 0;
                            if (businessRuleIdentity != null)
                            {
                                // The resolved identity, with Version set to 0, is added uniquely,
                                // so a rule referenced by several actions or variants appears
                                // once.
                                bruleIds.AddUnique(businessRuleIdentity);
                            }
                        }
                    }
                }

                // Extracting any business calls referenced in a mobile form
                if (form.MobileForm != null)
                {
                    // Device variants share the same bruleIds and spaPackageData, so their rules
                    // and missing entries land in the caller's collections.
                    this.GetBusinessRulesUsedInFormAction(
                        form.MobileForm,
                        bruleIds,
                        spaPackageData);
                }

                // Extracting any business calls referenced in a tablet form
                if (form.TabletForm != null)
                {
                    this.GetBusinessRulesUsedInFormAction(
                        form.TabletForm,
                        bruleIds,
                        spaPackageData);
                }
            }
        }

        /// <summary>
        /// Get Custom Services used in forms
        /// </summary>
        /// <param name="form">Form containing custom services</param>
        /// <param name="customServiceIdentities">All Custom Services</param>
        /// <param name="spaPackageData">Package Model</param>
        public void GetCustomServicesUsedInforms(Form form, CustomServiceIdentityCollection customServiceIdentities, SpaPackageData spaPackageData)
        {
            // One reader serves every custom service lookup on this form.
            CustomActivityTypeReader reader = new CustomActivityTypeReader();
            // Starts as an empty instance and is overwritten by each successful lookup.
            CustomService customService = new CustomService();
            if (form != null && customServiceIdentities != null)
            {
                foreach (var action in form.Actions)
                {
                    if (action.Identity.ActionType == FormActionType.CustomService)
                    {
                        CustomServiceIdentity identity = new CustomServiceIdentity();
                        bool invokeGetBru = false;
                        // ExecuteCustomService keeps the service id in the first member of the
                        // second parameter. ExecuteCustomService2 keeps it one level deeper, in
                        // that member's first sub-member. Any other method name leaves the action
                        // unread.
                        if (action.Method.Name == "ExecuteCustomService")
                        {
                            identity.Id = action.Method.Parameters[1].Member[0].Value;
                            if (!string.IsNullOrEmpty(action.Method.Parameters[1].Member[0].Value))
                            {
                                invokeGetBru = true;
                            }
                        }
                        else if (action.Method.Name == "ExecuteCustomService2")
                        {
                            identity.Id = action.Method.Parameters[1].Member[0].SubMember[0].Value;
                            if (!string.IsNullOrEmpty(action.Method.Parameters[1].Member[0].SubMember[0].Value))
                            {
                                invokeGetBru = true;
                            }
                        }

                        if (invokeGetBru)
                        {
                            try
                            {
                                customService = reader.GetCustomService(identity);
                            }
                            catch (DalsaTix.Common.ErrorHandling.SystemException ex)
                            {
                                // This walk treats only CustomServiceNotFound as a missing
                                // reference, while the business-rule walk matches ItemNotFound.
                                // Any other error code is rethrown.
                                if ((uint)ex.ErrorCode == unchecked((uint)DalsaTix.Common.ErrorHandling.ErrorCode.CustomServiceNotFound))
                                {
                                    if (spaPackageData != null)
                                    {
                                        SpaPackageItem customServiceitem = new SpaPackageItem
                                        {
                                            ItemIds = new StringCollection(),
                                            ItemType = SpaPackageItemType.CSharpCustomService
                                        };
                                        // The missing entry is typed CSharpCustomService and holds
                                        // the formatted CustomServiceNotFound message containing
                                        // the service id.
                                        customServiceitem.ItemIds.Add(string.Format(
                                            System.Globalization.CultureInfo.InvariantCulture,
                                            DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.CustomServiceNotFound), identity.Id));
                                        spaPackageData.MissingAssociations.Add(customServiceitem);
                                    }

                                    // Moves on to the next action after the missing service is
                                    // recorded.
                                    continue;
                                }
                                else
                                {
                                    throw;
                                }
                            }

                            customService.Identity.Version = 0;
                            if (customService != null && customService.Identity != null)
                            {
                                // The stored value is the fetched service's own Identity, with
                                // Version forced to 0, not the identity built from the action
                                // parameters.
                                customServiceIdentities.AddUnique(customService.Identity);
                            }
                        }
                    }
                }

                // Mobile and tablet variants feed the same identity collection and the same
                // missing-association list.
                if (form.MobileForm != null)
                {
                    this.GetCustomServicesUsedInforms(
                        form.MobileForm,
                        customServiceIdentities,
                        spaPackageData);
                }

                if (form.TabletForm != null)
                {
                    this.GetCustomServicesUsedInforms(
                        form.TabletForm,
                        customServiceIdentities,
                        spaPackageData);
                }
            }
        }

        /// <summary>
        /// Get form identities used in redirect action
        /// </summary>
        /// <param name="form">Form containing redirect action</param>
        /// <param name="formIds">All form identities</param>
        public void GetFormUsedInRedirectAction(Form form, FormIdentityCollection formIds)
        {
            // Both arguments must be present; otherwise neither this form nor its variants are
            // read.
            if (form != null && formIds != null)
            {
                foreach (var action in form.Actions)
                {
                    // Redirect actions are cast to RedirectAction to reach the internal redirect
                    // target.
                    if (action.Identity.ActionType == FormActionType.Redirect)
                    {
                        RedirectAction redirectAction = action as RedirectAction;
                        // Redirects that carry no internal form identity or a blank id are
                        // skipped, so only redirects that name another form contribute.
                        if (redirectAction.Redirect.InternalRedirectFormIdentity != null && !string.IsNullOrEmpty(redirectAction.Redirect.InternalRedirectFormIdentity.Id))
                        {
                            // AddUniqueForm keeps a form targeted by several redirects from being
                            // listed more than once.
                            formIds.AddUniqueForm(redirectAction.Redirect.InternalRedirectFormIdentity);
                        }
                    }
                }

                // Extracting any form used in redirect action calls referenced in a mobile form
                if (form.MobileForm != null)
                {
                    this.GetFormUsedInRedirectAction(
                        form.MobileForm,
                        formIds);
                }

                // Extracting any form used in redirect action calls referenced in a tablet form
                if (form.TabletForm != null)
                {
                    this.GetFormUsedInRedirectAction(
                        form.TabletForm,
                        formIds);
                }
            }
        } 

        /// <summary>
        /// Get entity definition used in save entity and open entity action
        /// </summary>
        /// <param name="form">Form containing the entities</param>
        /// <param name="allEntityDefinitionCollection">All available Entity Definition</param>
        /// <param name="formEntityDefinitionCollection">Entity Definition in Form</param>
        public void GetEntitiesUsedInFormAction(Form form, SPPEntityDefinitionCollection allEntityDefinitionCollection, SPPEntityDefinitionCollection formEntityDefinitionCollection)
        {
            // Every reference is resolved against the full definition set. With that set null or
            // empty nothing could match, so the whole walk, device variants included, is skipped.
            if (form != null && allEntityDefinitionCollection != null && allEntityDefinitionCollection.Count > 0 && formEntityDefinitionCollection != null)
            {
                foreach (var action in form.Actions)
                {
                    switch (action.Identity.ActionType)
                    {
                        // Save-entity and unbind actions carry the entity definition id in the
                        // first member of their second parameter.
                        case FormActionType.SaveEntity:
                        case FormActionType.Unbind:
                            {
                                if (!string.IsNullOrEmpty(action.Method.Parameters[1].Member[0].Value))
                                {
                                    // Ids with no matching definition in the full set are dropped
                                    // without error.
                                    SPPEntityDefinition entityDefinition = allEntityDefinitionCollection.FindEntityDefinition(action.Method.Parameters[1].Member[0].Value);
                                    if (entityDefinition != null)
                                    {
                                        formEntityDefinitionCollection.AddUniqueEntityDefinition(entityDefinition);
                                    }
                                }
                            }

                            break;

                        // Create-or-open and open actions expose the definition id directly
                        // through EntityDefinitionId.
                        case FormActionType.CreateOrOpenEntity:
                        case FormActionType.OpenEntity:
                            {
                                if (!string.IsNullOrEmpty(action.EntityDefinitionId))
                                {
                                    SPPEntityDefinition entityDefinition = allEntityDefinitionCollection.FindEntityDefinition(action.EntityDefinitionId);
                                    if (entityDefinition != null)
                                    {
                                        // AddUniqueEntityDefinition keeps an entity used by
                                        // several actions from repeating.
                                        formEntityDefinitionCollection.AddUniqueEntityDefinition(entityDefinition);
                                    }
                                }
                            }

                            break;
                    }
                }

                // Extracting any action used in mobile form
                if (form.MobileForm != null)
                {
                    this.GetEntitiesUsedInFormAction(
                        form.MobileForm,
                        allEntityDefinitionCollection,
                        formEntityDefinitionCollection);
                }

                // Extracting any actions used in tablet form
                if (form.TabletForm != null)
                {
                    this.GetEntitiesUsedInFormAction(
                        form.TabletForm,
                        allEntityDefinitionCollection,
                        formEntityDefinitionCollection);
                }
            }
        }

        /// <summary>
        /// Get entity definition used in boarded form control
        /// </summary>
        /// <param name="form">Form containing the entities</param>
        /// <param name="allEntityDefinitionCollection">All available Entity Definition</param>
        /// <param name="formEntityDefinitionCollection">Entity Definition in Form</param>
        public void GetEntitiesUsedInFormControl(Form form, SPPEntityDefinitionCollection allEntityDefinitionCollection, SPPEntityDefinitionCollection formEntityDefinitionCollection)
        {
            if (form != null && allEntityDefinitionCollection != null && allEntityDefinitionCollection.Count > 0 && formEntityDefinitionCollection != null)
            {
                // Entity-instance controls are collected from the form, and the loop casts each
                // one to EntityInstanceControl.
                var entityInstanceControls = form.GetFormControlsBasedOnType(FormControlType.EntityInstance);

                foreach (EntityInstanceControl entityControl in entityInstanceControls)
                {
                    // The control's bound definition ID is resolved against the full set; unknown
                    // IDs add nothing.
                    SPPEntityDefinition entity = allEntityDefinitionCollection.FindEntityDefinition(entityControl.EntityDefinitionID.ID);
                    if (entity != null)
                    {
                        formEntityDefinitionCollection.AddUniqueEntityDefinition(entity);
                    }
                }

                // Extracting any entity used in mobile form
                if (form.MobileForm != null)
                {
                    this.GetEntitiesUsedInFormControl(
                        form.MobileForm,
                        allEntityDefinitionCollection,
                        formEntityDefinitionCollection);
                }

                // Extracting any entity used in tablet form
                if (form.TabletForm != null)
                {
                    this.GetEntitiesUsedInFormControl(
                        form.TabletForm,
                        allEntityDefinitionCollection,
                        formEntityDefinitionCollection);
                }
            }
        }

        /// <summary>
        /// Get all the entities used transitively
        /// </summary>
        /// <param name="formEntities">Form containing the entities</param>
        /// <param name="allEntityDefinitionCollection">All available Entity Definition</param>
        public void GetEmbeddedEntities(SPPEntityDefinitionCollection formEntities, SPPEntityDefinitionCollection allEntityDefinitionCollection)
        {
            // formEntities receives the transitive result. Nothing is done when the full set is
            // null or empty.
            if (formEntities != null && allEntityDefinitionCollection != null && allEntityDefinitionCollection.Count > 0)
            {
                // This fresh collection is both the result and the visited set for the recursive
                // walk, so an entity reached from several roots is expanded only once.
                SPPEntityDefinitionCollection embeddedEntities = new SPPEntityDefinitionCollection();

                // The walk starts from every definition in the full set, not from the entries
                // already in formEntities; formEntities is only where the result goes.
                foreach (SPPEntityDefinition entityDefinition in allEntityDefinitionCollection)
                {
                    this.GetEmbeddedEntities(entityDefinition, embeddedEntities, allEntityDefinitionCollection);
                }

                // The merge is unique, so entities already in formEntities are not duplicated.
                formEntities.AddUniqueRange(embeddedEntities);
            }
        }

        /// <summary>
        /// Get Lookup Identities from entities
        /// </summary>
        /// <param name="entityDefinitionCollection">List of Entity Definition</param>
        /// <returns>List of Lookup</returns>
        public LookupIdentityCollection GetLookupsAssociatedWithEntities(SPPEntityDefinitionCollection entityDefinitionCollection)
        {
            // The result is empty, not null, when the input is null or empty.
            LookupIdentityCollection lookUpIdentityCollection = new LookupIdentityCollection();
            ProcessReader processReader = new ProcessReader();
            if (entityDefinitionCollection != null && entityDefinitionCollection.Count > 0)
            {
                // One reader call covers the whole entity set, and only the lookups' identities
                // are kept from its result.
                var lookupCollection = processReader.GetStaticDataListsAssociatedWithMap(entityDefinitionCollection);
                if (lookupCollection.Count > 0)
                {
                    lookUpIdentityCollection.AddRange(lookupCollection.Select(a => a.Identity));
                }
            }

            return lookUpIdentityCollection;
        }

        /// <summary>
        /// Get Nagivation Menu Identities used in form
        /// </summary>
        /// <param name="form">Form containing navigation menus</param>
        /// <returns>Navigation Menus used in form</returns>
        public NavigationMenuIdentityCollection GetNavigationMenuIdsOfForm(Form form)
        {
            // Menus are taken from this form only. Unlike most walkers here, this method does not
            // visit MobileForm or TabletForm.
            var navigationMenuIds = new NavigationMenuIdentityCollection();
            if (form != null)
            {
                // Horizontal and vertical menus are added whenever they are set, with no id check,
                // unlike the navigation actions below.
                if (form.HorizontalNavigationMenu != null)
                {
                    navigationMenuIds.AddUniqueNavigationMenu(form.HorizontalNavigationMenu);
                }

                if (form.VerticalNavigationMenu != null)
                {
                    navigationMenuIds.AddUniqueNavigationMenu(form.VerticalNavigationMenu);
                }

                // Show-navigation actions are read only on touch-enabled forms; on other forms
                // such actions add nothing.
                if (form.TouchEnabled)
                {
                    var showNavigationActions = form.Actions
                       .Where(x => x.Identity.ActionType == FormActionType.ShowNavigationAction);
                    foreach (var action in showNavigationActions)
                    {
                        var navAction = (ShowNavigationAction)action;
                        // Ids that are blank or only whitespace count as unset here, a stricter
                        // test than the empty-string checks used elsewhere in this class.
                        if (navAction.NavigationMenuIdentity != null && !string.IsNullOrWhiteSpace(navAction.NavigationMenuIdentity.Id))
                        {
                            navigationMenuIds.AddUniqueNavigationMenu(navAction.NavigationMenuIdentity);
                        }
                    }
                }
            }

            return navigationMenuIds;
        }

        /// <summary>
        /// Get scan profile usead in form actions
        /// </summary>
        /// <param name="form">Form containing web scan profile</param>
        /// <param name="scanProfiles">All Web scan profiles</param>
        public void GetScanProfilesUsedInFormActions(Form form, ScanVrsProfileIdentityCollection scanProfiles)
        {
            if (form != null && scanProfiles != null)
            {
                // The ActionType test comes first and && stops at the first false term, so
                // ScanVrsProfileIdentity is read only on actions of type MFPScan.
                var scanVrsProfileIdentities = from action in form.Actions
                                         let scanAction = action as MFPScanAction
                                         where action.Identity.ActionType == FormActionType.MFPScan 
                                               && scanAction.ScanVrsProfileIdentity != null 
                                               && !string.IsNullOrEmpty(scanAction.ScanVrsProfileIdentity.Id)
                                                     select scanAction.ScanVrsProfileIdentity;

                // Profiles from this form are merged into the caller's collection with
                // AddUniqueData.
                scanProfiles.AddUniqueData(scanVrsProfileIdentities);

                if (form.MobileForm != null)
                {
                    this.GetScanProfilesUsedInFormActions(form.MobileForm, scanProfiles);
                }

                if (form.TabletForm != null)
                {
                    this.GetScanProfilesUsedInFormActions(form.TabletForm, scanProfiles);
                }
            }
        }

        /// <summary>
        /// Get scan profiles referenced by form controls
        /// </summary>
        /// <param name="form">Form containing web scan profile</param>
        /// <param name="scanProfiles">All Web scan profiles</param>
        public void GetScanProfilesUsedInFormWebCaptureControl(Form form, ScanVrsProfileIdentityCollection scanProfiles)
        {
            if (form != null && scanProfiles != null)
            {
                // Document viewers and mobile capture controls are the two control types read for
                // a scan profile, on this form and on each device variant.
                var documentViewerControls = form.GetFormControlsBasedOnType(FormControlType.DocumentViewer);
                var mobileScanControls = form.GetFormControlsBasedOnType(FormControlType.MobileCapture);

                foreach (DocumentViewerControl control in documentViewerControls)
                {
                    // Document viewer controls expose the profile through the member
                    // ScanVrsProfileIdenity; blank ids are skipped.
                    if (control.ScanVrsProfileIdenity != null && !string.IsNullOrEmpty(control.ScanVrsProfileIdenity.Id))
                    {
                        scanProfiles.AddUnique(control.ScanVrsProfileIdenity);
                    }
                }

                foreach (MobileCaptureControl control in mobileScanControls)
                {
                    // Mobile capture controls expose the profile as ScanVrsProfileIdentity and are
                    // filtered the same way.
                    if (control.ScanVrsProfileIdentity != null && !string.IsNullOrEmpty(control.ScanVrsProfileIdentity.Id))
                    {
                        scanProfiles.AddUnique(control.ScanVrsProfileIdentity);
                    }
                }

                if (form.MobileForm != null)
                {
                    this.GetScanProfilesUsedInFormWebCaptureControl(form.MobileForm, scanProfiles);
                }

                if (form.TabletForm != null)
                {
                    this.GetScanProfilesUsedInFormWebCaptureControl(form.TabletForm, scanProfiles);
                }
            }
        }

        /// <summary>
        /// Get process identity from business rules
        /// </summary>
        /// <param name="businessRules">List of business rule</param>
        /// <returns>Process identity</returns>
        public ProcessIdentityCollection GetProcessIdentityFromBusinessRules(BusinessRuleIdentityCollection businessRules)
        {
            // An empty collection is returned when there are no rules.
            ProcessIdentityCollection processIdentities = new ProcessIdentityCollection();
            if (businessRules != null && businessRules.Count > 0)
            {
                ServerReader serverReader = new ServerReader();
                // Rule ids are deduplicated before the single batched server request.
                StringCollection businessRuleIds = new StringCollection();
                businessRuleIds.AddUniqueRange(businessRules.Select(x => x.Id));

                var businessRulesList = serverReader.GetBusinessRuleByIdentities(businessRuleIds);
                // Each returned rule adds its process identity through AddRange, with no duplicate
                // check, so two rules in one process give two equal entries.
                processIdentities.AddRange(businessRulesList.Select(a => a.ProcessIdentity));
            }

            return processIdentities;
        }

        /// <summary>
        /// Get process identity from custom services
        /// </summary>
        /// <param name="customServiceIdentities">List of custom service identity</param>
        /// <returns>Process identity</returns>
        public ProcessIdentityCollection GetProcessIdentityFromCustomServices(CustomServiceIdentityCollection customServiceIdentities)
        {
            // An empty collection is returned for null or empty input.
            ProcessIdentityCollection processIdentities = new ProcessIdentityCollection();
            if (customServiceIdentities != null && customServiceIdentities.Count > 0)
            {
                CustomActivityTypeReader reader = new CustomActivityTypeReader();
                StringCollection identitiesIds = new StringCollection();
                // Ids are deduplicated so each service is fetched once, in one batched call.
                identitiesIds.AddUniqueRange(customServiceIdentities.Select(x => x.Id));

                var customServices = reader.GetCustomServicesByIdentities(identitiesIds);
                foreach (CustomService service in customServices)
                {
                    // The process identity is built from the custom service's own Id, Name and
                    // Version, so each service maps to a process identity with the same id.
                    // AddUnique drops repeats.
                    processIdentities.AddUnique(new ProcessIdentity { Id = service.Identity.Id, Name = service.Identity.Name, Version = service.Identity.Version });
                }
            }

            return processIdentities;
        }

        /// <summary>
        /// Get custom service group identity from custom services
        /// </summary>
        /// <param name="customServiceIdentities">List of custom service identity</param>
        /// <returns>Custom service group identity</returns>
        public CustomServiceGroupIdentityCollection GetCustomServiceGroupsFromCustomServices(CustomServiceIdentityCollection customServiceIdentities)
        {
            CustomServiceGroupIdentityCollection customServiceGroupIdentities = new CustomServiceGroupIdentityCollection();
            if (customServiceIdentities != null && customServiceIdentities.Count > 0)
            {
                CustomActivityTypeReader reader = new CustomActivityTypeReader();
                StringCollection identitiesIds = new StringCollection();
                // The group id of each service is collected; several services in one group yield a
                // single id.
                identitiesIds.AddUniqueRange(customServiceIdentities.Select(x => x.Group.Id));

                var customServices = reader.GetCustomServiceGroupsByIdentities(identitiesIds);
                foreach (CustomServiceGroup service in customServices)
                {
                    // Group identities are rebuilt from the fetched groups with only Id and Name
                    // set.
                    customServiceGroupIdentities.AddUnique(new CustomServiceGroupIdentity { Id = service.Identity.Id, Name = service.Identity.Name });
                }
            }

            return customServiceGroupIdentities;
        }

        /// <summary>
        /// Get lookup identities from form controls
        /// </summary>
        /// <param name="form">Form containing lookups</param>
        /// <param name="lookupIds">Lookup Identity</param>
        public void GetLookupsUsedInFormControls(Form form, LookupIdentityCollection lookupIds)
        {
            if (form != null && lookupIds != null)
            {
                // Seven control types are scanned. Plain and touch drop-downs bind a lookup
                // directly, and five capture controls use a lookup as their list of rejection
                // reasons.
                FormControlCollection dropDowns = form.GetFormControlsBasedOnType(FormControlType.DropDown);
                FormControlCollection mobileDropDowns = form.GetFormControlsBasedOnType(FormControlType.MobileTouchDropDown);
                FormControlCollection dropDownLists = form.GetFormControlsBasedOnType(FormControlType.VerificationDropDownList);
                FormControlCollection validationDropDownLists = form.GetFormControlsBasedOnType(FormControlType.ValidationDropDownList);
                FormControlCollection documentReviewDropDownLists = form.GetFormControlsBasedOnType(FormControlType.DocumentReviewDropDownList);
                FormControlCollection createNewActivityScanDropDownLists = form.GetFormControlsBasedOnType(FormControlType.CreateNewActivityScanDropDownList);
                FormControlCollection createNewJobScanDropDownLists = form.GetFormControlsBasedOnType(FormControlType.CreateNewJobScanDropDownList);
                // Reassigned for every candidate, so each identity passed on is a separate object.
                LookupIdentity lookupId = new LookupIdentity();

                foreach (DropDownListControl dropDownControl in dropDowns)
                {
                    if (!string.IsNullOrEmpty(dropDownControl.Lookup.Id))
                    {
                        lookupId = new LookupIdentity();
                        lookupId.Id = dropDownControl.Lookup.Id;
                        // For drop-downs the stored name is the lookup's DisplayMember as text,
                        // not a lookup name.
                        lookupId.Name = dropDownControl.Lookup.DisplayMember.ToString();

                        // Each candidate costs one server existence check. Lookups that do not
                        // exist on the server are left out.
                        this.AddUniqueLookupsIfExists(lookupIds, lookupId);
                    }
                }

                foreach (TouchDropDownListControl mobileDropDownControl in mobileDropDowns)
                {
                    if (!string.IsNullOrEmpty(mobileDropDownControl.Lookup.Id))
                    {
                        lookupId = new LookupIdentity();
                        lookupId.Id = mobileDropDownControl.Lookup.Id;
                        lookupId.Name = mobileDropDownControl.Lookup.DisplayMember.ToString();

                        this.AddUniqueLookupsIfExists(lookupIds, lookupId);
                    }
                }

                foreach (VerificationCaptureControl dropDownListControl in dropDownLists)
                {
                    // Capture controls take both the id and the name from their RejectionReasons
                    // identity.
                    if (!string.IsNullOrEmpty(dropDownListControl.RejectionReasons.Id))
                    {
                        lookupId = new LookupIdentity();
                        lookupId.Id = dropDownListControl.RejectionReasons.Id;
                        lookupId.Name = dropDownListControl.RejectionReasons.Name;

                        this.AddUniqueLookupsIfExists(lookupIds, lookupId);
                    }
                }

                foreach (ValidationCaptureControl dropDownListControl in validationDropDownLists)
                {
                    if (!string.IsNullOrEmpty(dropDownListControl.RejectionReasons.Id))
                    {
                        lookupId = new LookupIdentity();
                        lookupId.Id = dropDownListControl.RejectionReasons.Id;
                        lookupId.Name = dropDownListControl.RejectionReasons.Name;

                        this.AddUniqueLookupsIfExists(lookupIds, lookupId);
                    }
                }

                foreach (DocumentReviewCaptureControl dropDownListControl in documentReviewDropDownLists)
                {
                    if (!string.IsNullOrEmpty(dropDownListControl.RejectionReasons.Id))
                    {
                        lookupId = new LookupIdentity();
                        lookupId.Id = dropDownListControl.RejectionReasons.Id;
                        lookupId.Name = dropDownListControl.RejectionReasons.Name;

                        this.AddUniqueLookupsIfExists(lookupIds, lookupId);
                    }
                }

                foreach (CreateNewActivityScanCaptureControl dropDownListControl in createNewActivityScanDropDownLists)
                {
                    if (!string.IsNullOrEmpty(dropDownListControl.RejectionReasons.Id))
                    {
                        lookupId = new LookupIdentity();
                        lookupId.Id = dropDownListControl.RejectionReasons.Id;
                        lookupId.Name = dropDownListControl.RejectionReasons.Name;

                        this.AddUniqueLookupsIfExists(lookupIds, lookupId);
                    }
                }

                foreach (CreateNewJobScanCaptureControl dropDownListControl in createNewJobScanDropDownLists)
                {
                    // This control type also tests RejectionReasons for null before reading its
                    // Id.
                    if (dropDownListControl.RejectionReasons != null && !string.IsNullOrEmpty(dropDownListControl.RejectionReasons.Id))
                    {
                        lookupId = new LookupIdentity();
                        lookupId.Id = dropDownListControl.RejectionReasons.Id;
                        lookupId.Name = dropDownListControl.RejectionReasons.Name;

                        this.AddUniqueLookupsIfExists(lookupIds, lookupId);
                    }
                }

                // Extracting any lookup used in mobile form
                if (form.MobileForm != null)
                {
                    // Device variants add to the same lookupIds.
                    this.GetLookupsUsedInFormControls(form.MobileForm, lookupIds);
                }

                // Extracting any  lookup used in tablet form
                if (form.TabletForm != null)
                {
                    this.GetLookupsUsedInFormControls(form.TabletForm, lookupIds);
                }
            }
        }

        /// <summary>
        /// Get currency charatcters used in form text contol
        /// </summary>
        /// <param name="form">Form containing currency characters</param>
        /// <returns>All currency characters with associated culture</returns>
        public CurrencyCodeCollection GetCurrencyCodesUsedInFormControls(Form form)
        {
            // Each call builds and returns its own collection, and results from device variants
            // are merged into it.
            CurrencyCodeCollection currencyCodes = new CurrencyCodeCollection();
            if (form != null)
            {
                // Text boxes, touch text boxes and text-field capture controls are the controls
                // read for a currency code.
                FormControlCollection textControls = form.GetFormControlsBasedOnType(FormControlType.TextBox);
                FormControlCollection mobileTextControls = form.GetFormControlsBasedOnType(FormControlType.MobileTouchTextBox);
                FormControlCollection textCaptureControls = form.GetFormControlsBasedOnType(FormControlType.TextFieldCapture);
                CurrencyCode currencyCode = new CurrencyCode();

                foreach (TextBoxControl control in textControls)
                {
                    if (!string.IsNullOrEmpty(control.CurrencyCode))
                    {
                        currencyCode = new CurrencyCode();
                        currencyCode.Code = control.CurrencyCode;
                        // Only Code is set on the new entry; its other members keep their
                        // defaults.
                        currencyCodes.AddUniqueCurrencyCode(currencyCode);
                    }
                }

                foreach (TouchTextBoxControl control in mobileTextControls)
                {
                    if (!string.IsNullOrEmpty(control.CurrencyCode))
                    {
                        currencyCode = new CurrencyCode();
                        currencyCode.Code = control.CurrencyCode;
                        currencyCodes.AddUniqueCurrencyCode(currencyCode);
                    }
                }

                foreach (TextFieldCaptureControl control in textCaptureControls)
                {
                    if (!string.IsNullOrEmpty(control.CurrencyCode))
                    {
                        currencyCode = new CurrencyCode();
                        currencyCode.Code = control.CurrencyCode;
                        currencyCodes.AddUniqueCurrencyCode(currencyCode);
                    }
                }
                // Extracting any currency code used in mobile form
                if (form.MobileForm != null)
                {
                    // A variant's codes are appended with AddRange, not AddUniqueCurrencyCode, so
                    // a code used on both the main form and a variant can appear more than once.
                    currencyCodes.AddRange(this.GetCurrencyCodesUsedInFormControls(form.MobileForm));
                }

                // Extracting any currency code used in tablet form
                if (form.TabletForm != null)
                {
                    currencyCodes.AddRange(this.GetCurrencyCodesUsedInFormControls(form.TabletForm));
                }
            }

            return currencyCodes;
        }

        /// <summary>
        /// Get lookup identities used in process variables
        /// </summary>
        /// <param name="variableDisplayPropertiesCollection">Display properties of the variables</param>
        /// <param name="lookupIdentities">Lookup Identities</param>
        public void GetLookupsUsedInProcessVariables(VariableDisplayPropertiesCollection variableDisplayPropertiesCollection, ref LookupIdentityCollection lookupIdentities)
        {
            // Display properties whose lookup id is empty are ignored. Each remaining candidate is
            // checked on the server before it is added.
            if (variableDisplayPropertiesCollection.Count > 0 && lookupIdentities != null)
            {
                LookupIdentity lookupIdentity = new LookupIdentity();
                foreach (VariableDisplayProperties variableDisplayProperties in variableDisplayPropertiesCollection)
                {
                    // The lookup is taken from each variable's string display properties.
                    if (!string.IsNullOrEmpty(variableDisplayProperties.StringVariableDisplayProperties.LookupIdentity.Id))
                    {
                        lookupIdentity = new LookupIdentity();
                        lookupIdentity.Id = variableDisplayProperties.StringVariableDisplayProperties.LookupIdentity.Id;
                        lookupIdentity.Name = variableDisplayProperties.StringVariableDisplayProperties.LookupIdentity.Name;

                        this.AddUniqueLookupsIfExists(lookupIdentities, lookupIdentity);
                    }
                }
            }
        }

        /// <summary>
        /// Get query identities from form controls
        /// </summary>
        /// <param name="form">Form containing form queries</param>
        /// <returns>Query identities</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok")]
        public QueryInfoCollection GetQueryUsedInFormControls(Form form)
        {
            // Each call returns a new collection, and device-variant results are appended to it.
            QueryInfoCollection queryInfoCollection = new QueryInfoCollection();
            if (form != null && queryInfoCollection != null)
            {
                // Seven control types can reference a query. Chart and tile controls carry the
                // query's own type; workload, work queue and job list controls get a fixed type
                // that matches the control.
                FormControlCollection chartControls = form.GetFormControlsBasedOnType(FormControlType.Chart);
                FormControlCollection mobileChartControls = form.GetFormControlsBasedOnType(FormControlType.MobileTouchChart);
                FormControlCollection workloadControls = form.GetFormControlsBasedOnType(FormControlType.Workload);
                FormControlCollection workqueueControls = form.GetFormControlsBasedOnType(FormControlType.WorkQueue);
                FormControlCollection joblistControls = form.GetFormControlsBasedOnType(FormControlType.JobList);
                FormControlCollection tileControls = form.GetFormControlsBasedOnType(FormControlType.Tile);
                FormControlCollection mobileTileControls = form.GetFormControlsBasedOnType(FormControlType.MobileTouchTile);

                foreach (ChartControl chartControl in chartControls)
                {
                    // Chart controls nest the id under Query.Identity, whereas tile controls
                    // expose it directly as Query.Id.
                    if (chartControl.Query != null && !string.IsNullOrEmpty(chartControl.Query.Identity.Id))
                    {
                        // New QueryInfo and QueryIdentity objects are built, so the result holds
                        // copies of the id, name and type only.
                        QueryInfo controlQuery = new QueryInfo();
                        QueryIdentity queryIdentity = new QueryIdentity();
                        queryIdentity.Id = chartControl.Query.Identity.Id;
                        queryIdentity.Name = chartControl.Query.Identity.Name;
                        controlQuery.Identity = queryIdentity;
                        controlQuery.QueryType = chartControl.Query.QueryType;
                        // Add does no duplicate check, so a query used by two controls appears
                        // twice.
                        queryInfoCollection.Add(controlQuery);
                    }
                }

                foreach (TouchChartControl mobileChartControl in mobileChartControls)
                {
                    if (mobileChartControl.Query != null && !string.IsNullOrEmpty(mobileChartControl.Query.Identity.Id))
                    {
                        QueryInfo controlQuery = new QueryInfo();
                        QueryIdentity queryIdentity = new QueryIdentity();
                        queryIdentity.Id = mobileChartControl.Query.Identity.Id;
                        queryIdentity.Name = mobileChartControl.Query.Identity.Name;
                        controlQuery.Identity = queryIdentity;
                        controlQuery.QueryType = mobileChartControl.Query.QueryType;
                        queryInfoCollection.Add(controlQuery);
                    }
                }

                foreach (WorkloadControl workloadControl in workloadControls)
                {
                    if (workloadControl.InitializeQuery != null && !string.IsNullOrEmpty(workloadControl.InitializeQuery.Id))
                    {
                        QueryInfo controlQuery = new QueryInfo();
                        QueryIdentity queryIdentity = new QueryIdentity();
                        queryIdentity.Id = workloadControl.InitializeQuery.Id;
                        queryIdentity.Name = workloadControl.InitializeQuery.Name;
                        controlQuery.Identity = queryIdentity;
                        // Workload controls reference only an initialise query, so the type is
                        // fixed to Workload.
                        controlQuery.QueryType = QueryType.Workload;
                        queryInfoCollection.Add(controlQuery);
                    }
                }

                foreach (WorkQueueControl workQueueControl in workqueueControls)
                {
                    if (workQueueControl.InitializeQuery != null && !string.IsNullOrEmpty(workQueueControl.InitializeQuery.Id))
                    {
                        QueryInfo controlQuery = new QueryInfo();
                        QueryIdentity queryIdentity = new QueryIdentity();
                        queryIdentity.Id = workQueueControl.InitializeQuery.Id;
                        queryIdentity.Name = workQueueControl.InitializeQuery.Name;
                        controlQuery.Identity = queryIdentity;
                        // Work queue controls get the WorkQueue query type.
                        controlQuery.QueryType = QueryType.WorkQueue;
                        queryInfoCollection.Add(controlQuery);
                    }
                }

                foreach (JobListControl jobControl in joblistControls)
                {
                    if (jobControl.InitializeQuery != null && !string.IsNullOrEmpty(jobControl.InitializeQuery.Id))
                    {
                        QueryInfo controlQuery = new QueryInfo();
                        QueryIdentity queryIdentity = new QueryIdentity();
                        queryIdentity.Id = jobControl.InitializeQuery.Id;
                        queryIdentity.Name = jobControl.InitializeQuery.Name;
                        controlQuery.Identity = queryIdentity;
                        // Job list initialise queries are tagged as Job queries.
                        controlQuery.QueryType = QueryType.Job;
                        queryInfoCollection.Add(controlQuery);
                    }
                }

                foreach (TileControl tileControl in tileControls)
                {
                    if (tileControl.Query != null && !string.IsNullOrEmpty(tileControl.Query.Id))
                    {
                        QueryInfo controlQuery = new QueryInfo();
                        QueryIdentity queryIdentity = new QueryIdentity();
                        queryIdentity.Id = tileControl.Query.Id;
                        queryIdentity.Name = tileControl.Query.Name;
                        controlQuery.Identity = queryIdentity;
                        // Tile queries keep the type stored on the query itself.
                        controlQuery.QueryType = tileControl.Query.QueryType;
                        queryInfoCollection.Add(controlQuery);
                    }
                }

                foreach (TouchTileControl mobileTileControl in mobileTileControls)
                {
                    if (mobileTileControl.Query != null && !string.IsNullOrEmpty(mobileTileControl.Query.Id))
                    {
                        QueryInfo controlQuery = new QueryInfo();
                        QueryIdentity queryIdentity = new QueryIdentity();
                        queryIdentity.Id = mobileTileControl.Query.Id;
                        queryIdentity.Name = mobileTileControl.Query.Name;
                        controlQuery.Identity = queryIdentity;
                        controlQuery.QueryType = mobileTileControl.Query.QueryType;
                        queryInfoCollection.Add(controlQuery);
                    }
                }

                // Extracting any query used in the mobile form control
                if (form.MobileForm != null)
                {
                    // The variant's queries are appended without deduplication.
                    queryInfoCollection.AddRange(this.GetQueryUsedInFormControls(form.MobileForm));
                }

                // Extracting any query used in the tablet form control
                if (form.TabletForm != null)
                {
                    queryInfoCollection.AddRange(this.GetQueryUsedInFormControls(form.TabletForm));
                }
            }

            return queryInfoCollection;
        }

        /// <summary>
        /// Get lookup identities from form table controls
        /// </summary>
        /// <param name="form">Form containing lookups</param>
        /// <param name="lookupIds">Lookup Identity</param>
        public void GetLookupsUsedInFormTable(Form form, LookupIdentityCollection lookupIds)
        {
            if (form != null && lookupIds != null)
            {
                // Only table controls are read. Their lookup-backed columns supply the candidates.
                FormControlCollection tableControls = form.GetFormControlsBasedOnType(FormControlType.Table);
                List<TableControlColumn> columns = new List<TableControlColumn>();

                foreach (TableControl control in tableControls)
                {
                    // A column counts as lookup-backed when its DataSource equals "Lookup"
                    // ignoring case, so "lookup" and "LOOKUP" also match.
                    columns.AddRange(control.Columns.FindAll(x => string.Compare(x.DataSource, "Lookup", StringComparison.OrdinalIgnoreCase) == 0));

                    foreach (TableControlColumn column in columns)
                    {
                        LookupIdentity lookupId = new LookupIdentity();
                        // Columns without a bound lookup id are skipped.
                        if (column.Lookup != null && !string.IsNullOrEmpty(column.Lookup.Id))
                        {
                            lookupId.Id = column.Lookup.Id;
                            // As with drop-downs, the name is the lookup's DisplayMember as text.
                            lookupId.Name = column.Lookup.DisplayMember.ToString();

                            this.AddUniqueLookupsIfExists(lookupIds, lookupId);
                        }
                    }
                }

                // Extracting any lookup used in mobile form
                if (form.MobileForm != null)
                {
                    this.GetLookupsUsedInFormTable(form.MobileForm, lookupIds);
                }

                // Extracting any  lookup used in tablet form
                if (form.TabletForm != null)
                {
                    this.GetLookupsUsedInFormTable(form.TabletForm, lookupIds);
                }
            }
        }

        /// <summary>
        /// Extracts .NET Component Assets from a list of AssetIdentities.
        /// </summary>
        /// <param name="assetIds">A list of AssetIdentities.</param>
        /// <returns>List of assetids</returns>
        public AssetIdentityCollection GetDotNetAssets(AssetIdentityCollection assetIds)
        {
            // Entries of type DotNetComponent are checked against the server. The given collection
            // is changed in place and the same instance is returned; null input comes back as
            // null.
            DalsaTix.Core.Assets.AssetReader assetReader = new DalsaTix.Core.Assets.AssetReader();
            if ((assetIds != null) && (assetIds.Count > 0))
            {
                // Assets of other types are not looked up and pass through unchanged.
                List<AssetIdentity> tempAssetCollection = assetIds.FindAll(x => x.AssetType == AssetType.DotNetComponent);
                if (tempAssetCollection.Count > 0)
                {
                    StringCollection tempAssetIds = new StringCollection();
                    foreach (AssetIdentity assetIdentity in tempAssetCollection)
                    {
                        // Ids are deduplicated before the batched fetch.
                        tempAssetIds.AddUniqueString(assetIdentity.Id);
                    }

                    foreach (Asset asset in assetReader.GetAssetsByIdentities(tempAssetIds))
                    {
                        // Every input identity that has the fetched asset's id receives its name,
                        // so duplicated entries are all filled.
                        foreach (AssetIdentity identity in assetIds)
                        {
                            if (identity.Id == asset.Identity.Id && asset.Identity.AssetType == AssetType.DotNetComponent)
                            {
                                identity.Name = asset.Identity.Name;
                            }
                        }
                    }

                    // A .NET entry that still has no name after the fetch is removed. Example: A
                    // and B are unnamed .NET components and C is an image; the server returns only
                    // A, so A gets its name, B is removed and C stays. An entry that arrived
                    // already named is kept even if the server did not return it.
                    assetIds.RemoveAll(i => i.AssetType == AssetType.DotNetComponent && string.IsNullOrEmpty(i.Name));
                }
            }

            return assetIds;
        }

        /// <summary>
        /// Extracts Folder and document types used in the form
        /// </summary>
        /// <param name="form">Form containing the lookups</param>
        /// <param name="formFolderTypes">Folder Types collection</param>
        /// <param name="formDocumentTypes">Document Types collection</param>
        public void GetFolderAndDocumentTypesUsedInForm(Form form, FolderTypeIdentityCollection formFolderTypes, DocumentTypeIdentityCollection formDocumentTypes)
        {
            // All three collections must be present, or nothing is read.
            if (form != null && formFolderTypes != null && formDocumentTypes != null)
            {
                // Mobile capture and document viewer controls are the two sources, and each can
                // carry a folder type and a document type.
                FormControlCollection controls = form.GetFormControlsBasedOnType(FormControlType.MobileCapture);
                FormControlCollection documentViewerControls = form.GetFormControlsBasedOnType(FormControlType.DocumentViewer);

                foreach (MobileCaptureControl control in controls)
                {
                    // Folder types and document types are checked separately, so a control with
                    // only one of them set still contributes it.
                    if (control.FolderType != null && !string.IsNullOrEmpty(control.FolderType.Id))
                    {
                        formFolderTypes.AddUnique(control.FolderType);
                    }

                    if (control.DocumentType != null && !string.IsNullOrEmpty(control.DocumentType.Id))
                    {
                        // AddUnique keeps a document type shared by several controls or variants
                        // from repeating.
                        formDocumentTypes.AddUnique(control.DocumentType);
                    }
                }

                foreach (DocumentViewerControl control in documentViewerControls)
                {
                    if (control.FolderType != null && !string.IsNullOrEmpty(control.FolderType.Id))
                    {
                        formFolderTypes.AddUnique(control.FolderType);
                    }

                    if (control.DocumentType != null && !string.IsNullOrEmpty(control.DocumentType.Id))
                    {
                        formDocumentTypes.AddUnique(control.DocumentType);
                    }
                }

                // Extracting folder and document type used in mobile form
                if (form.MobileForm != null)
                {
                    this.GetFolderAndDocumentTypesUsedInForm(form.MobileForm, formFolderTypes, formDocumentTypes);
                }

                // Extracting folder and document type used in tablet form
                if (form.TabletForm != null)
                {
                    this.GetFolderAndDocumentTypesUsedInForm(form.TabletForm, formFolderTypes, formDocumentTypes);
                }
            }
        }

        /// <summary>
        /// Gets the Data Models used in a list of Forms.
        /// </summary>
        /// <param name="form">A list of forms.</param>
        /// <returns>List of Data model ids</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InForms", Justification = "required")]
        public DataModelIdentityCollection GetGlobalDataModelsUsedInForms(Form form)
        {
            // The form is used without a null check.
            DataModelIdentityCollection dataModelCollection = new DataModelIdentityCollection();
            // Variable types are compared by their enum names as strings, so only variables whose
            // type name equals GlobalDataModel are read.
            foreach (var variable in form.FormVariables.FindAll(x => x.VariableType.ToString() == FormVariableType.GlobalDataModel.ToString()))
            {
                // The variable's value is parsed from JSON into a dynamic object that is expected
                // to hold ModelIdentity with Id and Name; .Value reads each token's raw value. A
                // value lacking these members fails at run time.
                dynamic value = DalsaTix.Common.Xml.JsonConverter.ConvertToObject(variable.Value.ToString(), typeof(object));
                DataModelIdentity dataModelIdentity = new DataModelIdentity
                {
                    Id = value.ModelIdentity.Id.Value,
                    Name = value.ModelIdentity.Name.Value
                };
                dataModelCollection.AddUnique(dataModelIdentity);
            }

            DataModelReader dataReader = new DataModelReader();
            StringCollection dataModelIds = new StringCollection();
            // Only the distinct ids go into the server request. The names parsed from the form are
            // not used after this point.
            dataModelIds.AddUniqueRange(dataModelCollection.Select(x => x.Id));

            // The collection is replaced, so the result holds only identities returned by the
            // reader, which resolves the ids to their latest global data model identities. Ids the
            // reader does not return are dropped.
            dataModelCollection = new DataModelIdentityCollection();
            if (dataModelIds.Count > 0)
            {
                // With no global data model variables the reader is not called and an empty
                // collection is returned.
                var latestModelList = dataReader.GetLatestGlobalDataModelIdentities(dataModelIds);
                if (latestModelList != null && latestModelList.Count > 0)
                {
                    foreach (DataModelIdentity identity in latestModelList)
                    {
                        dataModelCollection.AddUnique(identity);
                    }
                }
            }

            return dataModelCollection;
        }

        /// <summary>
        /// Get work types used in tile controls to export on summary
        /// </summary>
        /// <param name="form">Form containing work types</param>
        /// <param name="summaryWorkTypes">Work types on summary</param>
        public void GetWorkTypesUsedInForm(Form form, WorkQueueDefinitionIdentityCollection summaryWorkTypes)
        {
            if (form != null && summaryWorkTypes != null)
            {
                // Summary, work queue and job list controls each reference a work type in a
                // different place: the control's Identity, WorkQueueInfo.Identity and
                // Metadata.Identity.
                FormControlCollection summaryControls = form.GetFormControlsBasedOnType(FormControlType.Summary);
                foreach (SummaryControl control in summaryControls)
                {
                    if (control.Identity != null && !string.IsNullOrEmpty(control.Identity.Id))
                    {
                        WorkQueueDefinitionIdentity identity = control.Identity as WorkQueueDefinitionIdentity;
                        summaryWorkTypes.AddUnique(identity);
                    }
                }

                FormControlCollection workQueueControls = form.GetFormControlsBasedOnType(FormControlType.WorkQueue);
                foreach (WorkQueueControl control in workQueueControls)
                {
                    // Each level of the reference chain is null-checked before the id is read.
                    if (control.WorkQueueInfo != null && control.WorkQueueInfo.Identity != null && !string.IsNullOrEmpty(control.WorkQueueInfo.Identity.Id))
                    {
                        summaryWorkTypes.AddUnique(control.WorkQueueInfo.Identity);
                    }
                }

                FormControlCollection jobListControls = form.GetFormControlsBasedOnType(FormControlType.JobList);
                foreach (JobListControl control in jobListControls)
                {
                    if (control.Metadata != null && control.Metadata.Identity != null && !string.IsNullOrEmpty(control.Metadata.Identity.Id))
                    {
                        summaryWorkTypes.AddUnique(control.Metadata.Identity);
                    }
                }

                // Extracting any summary used in mobile form
                if (form.MobileForm != null)
                {
                    // Device variants add to the same summaryWorkTypes.
                    this.GetWorkTypesUsedInForm(form.MobileForm, summaryWorkTypes);
                }

                // Extracting any summary used in tablet form
                if (form.TabletForm != null)
                {
                    this.GetWorkTypesUsedInForm(form.TabletForm, summaryWorkTypes);
                }
            }
        }

        /// <summary>
        /// Extracts Document Templates used in a Process
        /// </summary>
        /// <param name="nodes">A list of process nodes.</param>
        /// <returns>List of document templates</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Boolean.TryParse(System.String,System.Boolean@)", Justification = "Ok")]
        public StringCollection GetDocumentTemplatesUsedInProcess(NodeCollection nodes)
        {
            // An empty collection is returned for null input or when no node matches.
            StringCollection documentTemplates = new StringCollection();
            if (nodes != null)
            {
                // Only .NET activity nodes are considered, and each is cast to DotNetActivity.
                var dotNetNodes = nodes.FindAll(node => node.NodeType == NodeType.DotNet);
                foreach (DalsaTix.Core.Model.Activities.DotNetActivity node in dotNetNodes)
                {
                    // Only one class name and method name pair counts as document generation;
                    // other .NET nodes are skipped.
                    if (node.ClassName == "TaldeRo.Sdk.DocumentGenerationService" && node.MethodName == "CreateDocument3")
                    {
                        string paramsXmlString = node.ParamsMappingXML;
                        // The parameter mapping is parsed from the node's XML string into an
                        // XDocument.
                        XDocument paramsXml = DalsaTix.Integration.Common.Xml.XmlHelper.GetXDocument(paramsXmlString);

                        var createDocumentParams = paramsXml.Descendants("param");
                        foreach (XElement parameter in createDocumentParams)
                        {
                            // The parameter of interest is recognised by its datatype attribute,
                            // so every param element is expected to carry that attribute.
                            if (parameter.Attribute("datatype").Value == "Agility.Sdk.Model.Document.CreateDocumentInfo2")
                            {
                                bool loadTemplate = false;
                                // The load flag is the first descendant whose first attribute has
                                // the value LoadFromStore. Its own value attribute holds the flag.
                                XElement loadDocument = parameter.Descendants().FirstOrDefault(i => i.FirstAttribute.Value == "LoadFromStore");
                                // TryParse gives false for a missing or non-boolean value, so a
                                // missing element or attribute leaves loadTemplate false. The
                                // method's return value is not needed for that.
                                bool.TryParse(loadDocument?.Attribute("value")?.Value, out loadTemplate);
                                // Templates are collected only when loading from the store is
                                // true; otherwise the scan of this node's parameters stops.
                                if (loadDocument is null || !loadTemplate)
                                {
                                    break;
                                }

                                // The template path element is found the same way, by a first
                                // attribute equal to TemplatePath.
                                XElement templatePath = parameter.Descendants().FirstOrDefault(i => i.FirstAttribute.Value == "TemplatePath");
                                if (templatePath is null)
                                {
                                    break;
                                }

                                // Paths are deduplicated across all nodes in the collection.
                                documentTemplates.AddUniqueString(templatePath.Attribute("value").Value);
                                // Only the first parameter with the matching datatype is read per
                                // node, because each branch leaves the parameter loop whether or
                                // not a template was found.
                                break;
                            }
                        }
                    }
                }
            }

            return documentTemplates;
        }

        /// <summary>
        /// Validates selected skins, and gather all associated resources from those skins
        /// get User Inbox stage (in all nodes of all processes) information for each of the user's skins and then go through each one
        /// </summary>
        /// <param name="skinCollection">Selected skins.</param>
        /// <param name="associatedProcesses">Process List</param>
        /// <param name="associatedResourcesOfSkin">Resource List</param>
        /// <param name="associatedFormsOfSkin">Forms List</param>
        /// <param name="associatedClassificationGroupsIds">Clasification Group ids</param>
        /// <param name="mappedVariables">Variable ids</param>
        /// <returns>List of skin identities.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "5#", Justification = "required for readability")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required for readability")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "required for readability")]
        public SkinIdentityCollection GetAssociationsOfSkins(SkinCollection skinCollection, ProcessIdentityCollection associatedProcesses, ResourceIdentityCollection associatedResourcesOfSkin, FormIdentityCollection associatedFormsOfSkin,ClassificationGroupIdentityCollection associatedClassificationGroupsIds, ref VariableIdentityCollection mappedVariables)
        {
            // These two collections are validated before any other work. The remaining collection
            // arguments may be null, and the code checks each where it is used.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("associatedClassificationGroupsIds", associatedClassificationGroupsIds);
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("mappedVariables", mappedVariables);
            // Skins come back as identities; every other finding is written into the caller's
            // collections.
            SkinIdentityCollection skinIdentities = new SkinIdentityCollection();

            // Without skins or a process collection, only the validation runs and an empty
            // collection is returned.
            if (skinCollection != null && associatedProcesses != null)
            {
                var nodeReader = new NodeReader();

                // get User Inbox stage (in all nodes of all processes) information for each of the user's skins and then go through each one
                foreach (Skin skin in skinCollection)
                {
                    // Each skin's identity is built from SkinId and SkinName and added uniquely.
                    SkinIdentity skinIdentity = new SkinIdentity();
                    skinIdentity.Id = skin.SkinId;
                    skinIdentity.Name = skin.SkinName;
                    skinIdentities.AddUnique(skinIdentity);

                    // Skin nodes are loaded on demand, using a process identity that holds only
                    // the skin's ProcessId. They are stored back on the skin, so the caller's skin
                    // object changes and a later call reuses the loaded nodes.
                    if (skin.SkinNodes == null)
                    {
                        ProcessIdentity process = new ProcessIdentity();
                        process.Id = skin.ProcessId;
                        skin.SkinNodes = nodeReader.GetSkinNodes(process, skinIdentity);
                    }

                    foreach (SkinNodeEntity node in skin.SkinNodes)
                    {
                        // A node's own process is added when it has an id.
                        if (node.Process != null && !string.IsNullOrEmpty(node.Process.Id))
                        {
                            associatedProcesses.AddUnique(node.Process);
                        }

                        // The node's associated file name becomes a form name with ".form"
                        // removed, so "Invoice.form" becomes "Invoice". Replace removes every
                        // occurrence, not only a trailing one. The resulting identity has a name
                        // but no id.
                        if (!string.IsNullOrEmpty(node.AssociatedFile) && associatedFormsOfSkin != null)
                        {
                            associatedFormsOfSkin.AddUniqueForm(new FormIdentity { Name = node.AssociatedFile.Replace(".form", string.Empty) });
                        }

                        if (node.ActivityTriggers != null && node.ActivityTriggers.Count > 0)
                        {
                            foreach (Trigger trigger in node.ActivityTriggers)
                            {
                                // Activity triggers go through the shared helper, which adds
                                // exception-map processes and alert resources.
                                GetAssociatedProcessAndResources(associatedProcesses, associatedResourcesOfSkin, trigger);
                            }
                        }

                        // Usable resources are read only when ResourcingModified is the text
                        // "true" in any case, the resource collection was supplied, and the node
                        // has at least one usable resource.
                        if (string.Compare(node.ResourcingModified, "true", StringComparison.OrdinalIgnoreCase) == 0
                            && associatedResourcesOfSkin != null && node.Resources != null && node.Resources.UsableResources != null && node.Resources.UsableResources.Count > 0)
                        {
                            foreach (ActivityResource resource in node.Resources.UsableResources)
                            {
                                // Empty ids and one fixed resource id are left out. The value
                                // stored is the resource's StaticResource.
                                if (!string.IsNullOrEmpty(resource.Id) && resource.Id != "7DF43CCDF24611D2804B00104B71BD15")
                                {
                                    associatedResourcesOfSkin.AddUnique(resource.StaticResource);
                                }
                            }
                        }

                        // The classification group and its variable are collected only when the
                        // node overrides the inherited group. The group and the variable are
                        // checked independently, so either can be added without the other.
                        if (node.InheritClassificationGroupFromProcessModified && node.ClassificationGroup != null)
                        {
                            associatedClassificationGroupsIds.AddUnique(node.ClassificationGroup);
                        }

                        if (node.InheritClassificationGroupFromProcessModified && !string.IsNullOrEmpty(node.ClassificationGroupVarId))
                        {
                            VariableIdentity variableIdentity = new VariableIdentity();
                            variableIdentity.Id = node.ClassificationGroupVarId;
                            // The variable identity carries only its id.
                            mappedVariables.AddUnique(variableIdentity);
                        }
                    }

                    // Skin-level property data is optional; without it only the node findings are
                    // recorded for this skin.
                    if (skin.PropertyData != null)
                    {
                        // Escalation triggers are read only when the escalation flag is "true" in
                        // any case, and they go through the same helper as node triggers.
                        if (string.Compare(skin.PropertyData.BpEscalationEntityModified, "true", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            foreach (Trigger trigger in skin.PropertyData.BusinessProcessEscalationEntity)
                            {
                                GetAssociatedProcessAndResources(associatedProcesses, associatedResourcesOfSkin, trigger);
                            }
                        }

                        if (string.Compare(skin.PropertyData.ProcessOwnerModified, "true", StringComparison.OrdinalIgnoreCase) == 0
                                            && associatedResourcesOfSkin != null)
                        {
                            // The process owner's id, name and type are copied into a new resource
                            // identity, and the numeric type is cast directly to ResourceType. The
                            // fixed id excluded for node resources is excluded here too.
                            ResourceIdentity processOwner = new ResourceIdentity();
                            processOwner.Id = skin.PropertyData.ProcessOwner.ID;
                            processOwner.Name = skin.PropertyData.ProcessOwner.Name;
                            processOwner.ResourceType = (ResourceType)skin.PropertyData.ProcessOwner.Type;
                            if (processOwner.Id != "7DF43CCDF24611D2804B00104B71BD15")
                            {
                                associatedResourcesOfSkin.AddUnique(processOwner);
                            }
                        }

                        // The skin-level classification group needs ClassificationGroupModified
                        // and a non-empty group id. Its variable is added independently of the
                        // group.
                        if (skin.PropertyData.ClassificationGroupModified && skin.PropertyData.ClassificationGroup != null && !string.IsNullOrEmpty(skin.PropertyData.ClassificationGroup.Id))
                        {
                            associatedClassificationGroupsIds.AddUnique(skin.PropertyData.ClassificationGroup);
                        }

                        if (skin.PropertyData.ClassificationGroupModified && !string.IsNullOrEmpty(skin.PropertyData.ClassificationGroupVarId))
                        {
                            VariableIdentity variableIdentity = new VariableIdentity();
                            variableIdentity.Id = skin.PropertyData.ClassificationGroupVarId;
                            mappedVariables.AddUnique(variableIdentity);
                        }
                    }
                }
            }

            return skinIdentities;
        }

        /// <summary>
        /// Shared by node triggers and escalation triggers. It adds the trigger's exception-map
        /// process when one is set, and for some alert task resources it adds a resource identity
        /// whose name is read from the server.
        /// </summary>
        private static void GetAssociatedProcessAndResources(ProcessIdentityCollection associatedProcesses, ResourceIdentityCollection associatedResourcesOfSkin, Trigger trigger)
        {
            // The process identity carries only the exception map id, and the trigger's
            // ExceptionMap is read without a null check.
            ProcessIdentity processIdentity = new ProcessIdentity();
            processIdentity.Id = trigger.ExceptionMap.Id;
            if (!string.IsNullOrEmpty(processIdentity.Id))
            {
                associatedProcesses.AddUnique(processIdentity);
            }

            if (trigger.AlertTaskDetails.ResourceId != null)
            {
                // Only alert resource types 0 and 3 are collected; other types add nothing.
                if (trigger.AlertTaskDetails.ResourceType == 0
                    || trigger.AlertTaskDetails.ResourceType == 3)
                {
                    // The same fixed id used elsewhere is skipped here. Nothing is added when no
                    // resource collection was passed, but the exception-map process above is still
                    // collected.
                    if (trigger.AlertTaskDetails.ResourceId != "7DF43CCDF24611D2804B00104B71BD15" && associatedResourcesOfSkin != null)
                    {
                        ResourceIdentity associatedResource = new ResourceIdentity();
                        associatedResource.Id = trigger.AlertTaskDetails.ResourceId;
                        DalsaTix.Core.Resource.ResourceReader resourceReader = new DalsaTix.Core.Resource.ResourceReader();
                        // A new resource reader is created and queried for each qualifying trigger
                        // to fill in the resource name.
                        associatedResource.Name = resourceReader.GetResourceName(associatedResource);
                        associatedResource.ResourceType = (ResourceType)trigger.AlertTaskDetails.ResourceType;
                        associatedResourcesOfSkin.AddUnique(associatedResource);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the process used in select and open process action
        /// </summary>
        /// <param name="form">Form containing the process</param>
        /// <param name="associatedProcesses">Associated Process List</param>
        public void GetProcessesUsedInFormControls(Form form, ProcessIdentityCollection associatedProcesses)
        {
            if (form != null && associatedProcesses != null)
            {
                // Three control types name a process. Resource trees use ProcessId, work queues
                // use a process name, and job lists use Process.
                FormControlCollection formControls = form.GetFormControlsBasedOnType(FormControlType.ResourceTree);

                foreach (ResourceTreeControl formControl in formControls)
                {
                    if (formControl.ProcessId != null && !string.IsNullOrEmpty(formControl.ProcessId.Id))
                    {
                        associatedProcesses.AddUnique(formControl.ProcessId);
                    }
                }

                FormControlCollection workqueues = form.GetFormControlsBasedOnType(FormControlType.WorkQueue);
                var processReader = new ProcessReader();
                foreach (WorkQueueControl workqueue in workqueues)
                {
                    if (!string.IsNullOrEmpty(workqueue.Process))
                    {
                        // Work queue controls hold only the process name, so ProcessReader
                        // resolves the full identity by name before it is added.
                        associatedProcesses.AddUnique(processReader.GetProcessIdentity(new ProcessIdentity() { Name = workqueue.Process }));
                    }
                }

                FormControlCollection joblists = form.GetFormControlsBasedOnType(FormControlType.JobList);
                foreach (JobListControl joblist in joblists)
                {
                    if (joblist.Process != null && !string.IsNullOrEmpty(joblist.Process.Id))
                    {
                        // Job list processes are added only when an id is present.
                        associatedProcesses.AddUnique(joblist.Process);
                    }
                }

                // Get process stages used in mobile form
                if (form.MobileForm != null)
                {
                    this.GetProcessesUsedInFormControls(form.MobileForm, associatedProcesses);
                }

                // Get process stages used in tablet form
                if (form.TabletForm != null)
                {
                    this.GetProcessesUsedInFormControls(form.TabletForm, associatedProcesses);
                }
            }
        }

        /// <summary>
        /// Get regular expressions used in validators configured to folder and document types
        /// </summary>
        /// <param name="folderTypes">All Folder Types</param>
        /// <param name="documentGroups">All Document Types</param>
        public RegularExpressionIdentityCollection GetDocumentAndFolderTypesRegularExpressions(FolderTypeCollection folderTypes, DocumentGroupCollection documentGroups)
        {
            // The result is empty when both inputs are null.
            RegularExpressionIdentityCollection regularExpressionIdentityCollection = new RegularExpressionIdentityCollection();

            if (folderTypes != null)
            {
                foreach (FolderType folderType in folderTypes)
                {
                    // Only regular-expression validators are passed on, for each folder type and
                    // for each document type inside each group.
                    var regularExpressionValidators = folderType.FieldValidators.FindAll(x => x.FieldValidatorType == FieldValidatorType.RegularExpression);

                    this.PopulateRegularExpresions(regularExpressionIdentityCollection, regularExpressionValidators);
                }
            }

            if (documentGroups != null)
            {
                foreach (DocumentGroup documentGroup in documentGroups)
                {
                    // Document types are reached through their groups.
                    foreach (DocumentType documentType in documentGroup.DocumentTypes)
                    {
                        var regularExpressionValidators = documentType.FieldValidators.FindAll(x => x.FieldValidatorType == FieldValidatorType.RegularExpression);

                        this.PopulateRegularExpresions(regularExpressionIdentityCollection, regularExpressionValidators);
                    }
                }
            }

            return regularExpressionIdentityCollection;
        }

        /// <summary>
        /// Get formatters used in validators configured to folder and document types
        /// </summary>
        /// <param name="folderTypes">All Folder Types</param>
        /// <param name="documentGroups">All Document Types</param>
        public FormatterIdentityCollection GetDocumentAndFolderTypesDateFormatters(FolderTypeCollection folderTypes, DocumentGroupCollection documentGroups)
        {
            // Same walk as the regular-expression method, but for date validators, keeping each
            // validator's formatter identity.
            FormatterIdentityCollection dateFormatters = new FormatterIdentityCollection();
            if (folderTypes != null)
            {
                foreach (FolderType folderType in folderTypes)
                {
                    var dateValidators = folderType.FieldValidators.FindAll(x => x.FieldValidatorType == FieldValidatorType.Date);
                    foreach (DateValidator validator in dateValidators)
                    {
                        // AddUniqueFormatter keeps a formatter shared by several validators from
                        // repeating.
                        dateFormatters.AddUniqueFormatter(validator.FormatterIdentity);
                    }
                }
            }

            if (documentGroups != null)
            {
                foreach (DocumentGroup documentGroup in documentGroups)
                {
                    foreach (DocumentType documentType in documentGroup.DocumentTypes)
                    {
                        var dateValidators = documentType.FieldValidators.FindAll(x => x.FieldValidatorType == FieldValidatorType.Date);
                        foreach (DateValidator validator in dateValidators)
                        {
                            dateFormatters.AddUniqueFormatter(validator.FormatterIdentity);
                        }
                    }
                }
            }
            
            return dateFormatters;
        }

        /// <summary>
        /// Get all validators used in folder and doucmetn types
        /// </summary>
        /// <param name="folderTypes">All Folder Types</param>
        /// <param name="documentGroups">All Document Types</param>
        /// <returns>Validator Identities</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId="documentType", Justification = "OK")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId="folderType", Justification = "OK")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "allGlobalValidators", Justification = "OK")]
        public ValidatorIdentityCollection GetDocumentAndFolderTypesValidators(FolderTypeCollection folderTypes, DocumentGroupCollection documentGroups)
        {
            // The helper takes document groups first and folder types second, the reverse of this
            // method's parameter order.
            return importExportHelper.GetValidatorsInDocumentAndFolderTypes(documentGroups, folderTypes);
        }

        /// <summary>
        /// Gets the Global Formatters uesd in Global Validators.
        /// </summary>
        /// <param name="validatorIdentityCollection">A list of fields of validatorIdentityCollection.</param>
        /// <returns>List of formatter identities</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="0", Justification = "Required")]
        public FormatterIdentityCollection GetFormattersInGlobalValidators(ValidatorIdentityCollection validatorIdentityCollection)
        {
            // The collection is used without a null check; its Count is read directly.
            ServerReader serverreader = new ServerReader();
            FormatterIdentityCollection dateFormatters = new FormatterIdentityCollection();
            if (validatorIdentityCollection.Count > 0)
            {
                StringCollection validatorIds = new StringCollection();
                // Validator ids are deduplicated for the server request.
                validatorIds.AddUniqueRange(validatorIdentityCollection.Select(x => x.Id));

                // Only date validators are kept from the fetched global validators, and each one
                // is cast to DateValidator to reach its formatter.
                foreach (GlobalFieldValidator validator in serverreader.GetFieldValidatorsByIdentities(validatorIds, false).Where(x => x.Validator.FieldValidatorType == FieldValidatorType.Date))
                {
                    // Formatter identities are added with Add, so two date validators that share a
                    // formatter give two entries.
                    dateFormatters.Add(((DateValidator)validator.Validator).FormatterIdentity);
                }
            }

            return dateFormatters;
        }

        /// <summary>
        /// Populates the category associations.
        /// </summary>
        /// <param name="spaPackageData">SPA Package data</param>
        /// <param name="packageArtifactFilter">Package search filter</param>
        public void PopulateCategoryAssociations(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            // Runs the category collectors for assets, navigation, sites, themes, resources,
            // personas, work allocation, capture, checklists, entities, formatters, validators,
            // lookups, work types, queries, data models, alerts, events, targets and packages.
            // Processes, business rules, custom services, forms and form templates are not
            // collected here. Unlike SearchArtifacts, this method does not fill in the user's
            // categories, so the filter is used as it stands.
            this.GetAssetsForCategories(spaPackageData, packageArtifactFilter);
            this.GetNavigationIdentitiesForCategories(spaPackageData, packageArtifactFilter);
            this.GetSiteIdentitiesForCategories(spaPackageData, packageArtifactFilter);
            this.GetThemeIdentitiesForCategories(spaPackageData, packageArtifactFilter);
            this.GetResourceIdentitiesForCategories(spaPackageData, packageArtifactFilter);
            this.GetPersonaIdentitiesForCategories(spaPackageData, packageArtifactFilter);
            this.GetWorkAllocationIdentitiesForCategories(spaPackageData, packageArtifactFilter);
            this.GetCaptureDataForCategories(spaPackageData, packageArtifactFilter);
            this.GetChecklistTemplateIdentitiesForCategories(spaPackageData, packageArtifactFilter);
            this.GetChecklistItemIdentitiesForCategories(spaPackageData, packageArtifactFilter);
            this.GetEntityIdentitiesForCategories(spaPackageData, packageArtifactFilter);
            this.GetFormatterIdentitiesForCategories(spaPackageData, packageArtifactFilter);
            this.GetGlobalFieldValidatorsForCategories(spaPackageData, packageArtifactFilter);
            this.GetLookupIdentitiesForCategories(spaPackageData, packageArtifactFilter);
            this.GetWorkTypeIdentitiesForCategories(spaPackageData, packageArtifactFilter);
            this.GetJobQueryAndWorkQueueQueryIdentitiesForCategories(spaPackageData, packageArtifactFilter);
            this.GetDataModelIdentitiesForCategories(spaPackageData, packageArtifactFilter);
            this.GetAlertIdentitiesForCategories(spaPackageData, packageArtifactFilter);
            this.GetEventIdentitiesForCategories(spaPackageData, packageArtifactFilter);
            this.GetTargetIdentitiesForCategories(spaPackageData, packageArtifactFilter);
            // Packages are queried with no resource identity here, while SearchArtifacts passes
            // the user's.
            this.GetPackageIdentitiesForCategories(spaPackageData, packageArtifactFilter, null);
        }

        /// <summary>
        /// Searches the artifacts.
        /// </summary>
        /// <param name="spaPackageData">The spa package data.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="packageArtifactFilter">The package artifact filter.</param>
        public void SearchArtifacts(SpaPackageData spaPackageData, ResourceIdentity resourceIdentity, PackageArtifactFilter packageArtifactFilter)
        {
            // Without a filter the method does nothing, not even category resolution.
            if (packageArtifactFilter == null)
            {
                return;
            }

            // Holds the category identities, including subcategories, that are added to the
            // package only for the All, Data and Jobs artifact types.
            CategoryIdentityCollection categories = new CategoryIdentityCollection();
            CategoryReader categoryReader = new CategoryReader();
            if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
            {
                // Each requested id is resolved to its full identity, then its subcategories in
                // the last-modified range are added. The filter's Categories list is not extended,
                // so the collectors below still see only the requested ids.
                foreach (string categoryId in packageArtifactFilter.Categories)
                {
                    CategoryIdentity categoryIdentity = categoryReader.GetCategory(new CategoryIdentity { Id = categoryId }).Identity;
                    categories.AddUniqueCategory(categoryIdentity);
                    // AddRange does no duplicate check, so a subcategory reached from two
                    // requested categories can appear twice.
                    categories.AddRange(categoryReader.GetSubcategoriesForCategoryWithLastModifiedDateFilter(categoryIdentity, resourceIdentity, packageArtifactFilter.StartLastModifiedDate, packageArtifactFilter.EndLastModifiedDate));
                }

                // The entry for the first requested category is taken back out of the result.
                // SingleOrDefault throws when more than one entry has that id and returns null
                // when none has it.
                CategoryIdentity oldCategoryIdentity = categories.SingleOrDefault(cat => cat.Id == packageArtifactFilter.Categories[0]);
                categories.Remove(oldCategoryIdentity);
            }
            else
            {
                // When no categories were requested, every category available to the user is
                // written into the filter, replacing its list, so the collectors below cover all
                // of the user's categories.
                CategorySummaryCollection availableCategories = categoryReader.RetrieveCategoriesForUser(resourceIdentity);
                packageArtifactFilter.Categories = new StringCollection();
                foreach (var category in availableCategories)
                {
                    packageArtifactFilter.Categories.AddUniqueString(category.Identity.Id);
                }

                // Get all categories associated with a user and filter it by last modified date.
                CategorySummaryCollection categoriesForUserWithModifiedDateFilter = categoryReader.RetrieveCategoriesForUserWithLastModifiedDateFilter(resourceIdentity, packageArtifactFilter.StartLastModifiedDate, packageArtifactFilter.EndLastModifiedDate);
                foreach (CategorySummary categorySummary in categoriesForUserWithModifiedDateFilter)
                {
                    categories.AddUniqueCategory(categorySummary.Identity);
                }
            }

            // Package data is needed for any collection. Without it only the category work above
            // takes effect, including the change made to the filter.
            if (spaPackageData != null)
            {
                // The artifact type decides which collectors run; a type with no case here adds
                // nothing.
                switch (packageArtifactFilter.ArtifactType)
                {
                    case PackageType.All:
                        {
                            // All runs every collector: process, rule, service and form queries
                            // done inline, plus capture profiles and regular expressions read
                            // without the filter, and import settings filtered only by date.
                            spaPackageData.Processes.AddUniqueRange(this.GetProcessesForCategories(packageArtifactFilter, resourceIdentity));
                            spaPackageData.BusinessRules.AddUniqueRange(this.GetBusinessRuleIdentitiesForCategories(packageArtifactFilter));
                            spaPackageData.CustomServiceIdentities.AddUniqueRange(this.GetCustomServiceIdentitiesForCategories(packageArtifactFilter));
                            spaPackageData.CustomServiceGroupIdentities.AddUniqueRange(this.GetCustomServiceGroupIdentitiesForCategories(packageArtifactFilter));
                            spaPackageData.Forms.AddUniqueRange(this.GetFormIdentitiesForCategories(packageArtifactFilter));
                            this.GetFormTemplateIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetAssetsForCategories(spaPackageData, packageArtifactFilter);
                            this.GetNavigationIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetSiteIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetThemeIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetResourceIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetPersonaIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetWorkAllocationIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetCaptureDataForCategories(spaPackageData, packageArtifactFilter);
                            this.GetChecklistTemplateIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetChecklistItemIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetEntityIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetFormatterIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetGlobalFieldValidatorsForCategories(spaPackageData, packageArtifactFilter);
                            this.GetLookupIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetWorkTypeIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetJobQueryAndWorkQueueQueryIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetDataModelIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetAlertIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetEventIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetTargetIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetPackageIdentitiesForCategories(spaPackageData, packageArtifactFilter, resourceIdentity);
                            // The resolved category identities are added to the package uniquely.
                            spaPackageData.Categories.AddUniqueRange(categories);
                            this.GetJobSchedulessForCategories(spaPackageData, packageArtifactFilter);
                            this.GetSystemCaptureData(spaPackageData);
                            this.GetRegularExpressions(spaPackageData);
                            this.GetImportSettings(spaPackageData, packageArtifactFilter);
                            break;
                        }

                    // Processes brings processes, business rules and custom services, but not
                    // custom service groups.
                    case PackageType.Processes:
                        {
                            spaPackageData.Processes.AddUniqueRange(this.GetProcessesForCategories(packageArtifactFilter, resourceIdentity));
                            spaPackageData.BusinessRules.AddUniqueRange(this.GetBusinessRuleIdentitiesForCategories(packageArtifactFilter));
                            spaPackageData.CustomServiceIdentities.AddUniqueRange(this.GetCustomServiceIdentitiesForCategories(packageArtifactFilter));
                            break;
                        }

                    // Forms brings forms with their assets, navigation, sites, themes and
                    // templates. GetAssetsForCategories limits the assets to images, styles and
                    // scripts.
                    case PackageType.Forms:
                        {
                            spaPackageData.Forms.AddUniqueRange(this.GetFormIdentitiesForCategories(packageArtifactFilter));
                            this.GetAssetsForCategories(spaPackageData, packageArtifactFilter);
                            this.GetNavigationIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetSiteIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetThemeIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetFormTemplateIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            break;
                        }

                    // Resources brings resources, personas and work allocation rules.
                    case PackageType.Resources:
                        {
                            this.GetResourceIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetPersonaIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetWorkAllocationIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            break;
                        }

                    // Capture brings capture types, formatters, validators, every server capture
                    // profile and the date-filtered import settings.
                    case PackageType.Capture:
                        {
                            this.GetCaptureDataForCategories(spaPackageData, packageArtifactFilter);
                            this.GetFormatterIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetGlobalFieldValidatorsForCategories(spaPackageData, packageArtifactFilter);
                            this.GetSystemCaptureData(spaPackageData);
                            this.GetImportSettings(spaPackageData, packageArtifactFilter);
                            break;
                        }

                    // Business events brings alerts, events and targets.
                    case PackageType.Business_Events:
                        {
                            this.GetAlertIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetEventIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetTargetIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            break;
                        }

                    // Data brings font assets, checklists, entities, lookups, work types,
                    // categories, every regular expression and data models.
                    case PackageType.Data:
                        {
                            this.GetAssetsForCategories(spaPackageData, packageArtifactFilter);
                            this.GetChecklistTemplateIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetChecklistItemIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetEntityIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetLookupIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            this.GetWorkTypeIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            if (spaPackageData != null)
                            {
                                spaPackageData.Categories.AddUniqueRange(categories);
                            }

                            this.GetRegularExpressions(spaPackageData);
                            this.GetDataModelIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            break;
                        }

                    // Jobs brings .NET component assets, job schedules and categories.
                    case PackageType.Jobs:
                        {
                            this.GetAssetsForCategories(spaPackageData, packageArtifactFilter);
                            this.GetJobSchedulessForCategories(spaPackageData, packageArtifactFilter);
                            spaPackageData.Categories.AddUniqueRange(categories);
                            break;
                        }

                    // Key phrasing brings only keyword listing assets.
                    case PackageType.KeyPhrasing:
                        {
                            this.GetAssetsForCategories(spaPackageData, packageArtifactFilter);
                            break;
                        }
                    // SPA brings the other packages in the categories, scoped to the user.
                    case PackageType.SPA:
                        {
                            this.GetPackageIdentitiesForCategories(spaPackageData, packageArtifactFilter, resourceIdentity);
                            break;
                        }

                    case PackageType.Query:
                        {
                            this.GetJobQueryAndWorkQueueQueryIdentitiesForCategories(spaPackageData, packageArtifactFilter);
                            break;
                        }

                    // C# custom services brings the service groups only.
                    case PackageType.CSharp_CustomServices:
                        {
                            spaPackageData.CustomServiceGroupIdentities.AddUniqueRange(this.GetCustomServiceGroupIdentitiesForCategories(packageArtifactFilter));
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Adds lookup into provided identity collection
        /// </summary>
        /// <param name="lookUpsToExport">Collection to which the lookup will be added to.</param>
        /// <param name="lookupIdentity">Lookup identity.</param>
        private void AddUniqueLookupsIfExists(LookupIdentityCollection lookUpsToExport, LookupIdentity lookupIdentity)
        {
            // A reader is created for each call, so every candidate lookup costs one server
            // existence check before it is added uniquely.
            ServerReader serverReader = new ServerReader();
            if (serverReader.DoesLookupExist(lookupIdentity))
            {
                lookUpsToExport.AddUniqueLookup(lookupIdentity);
            }
        }

        /// <summary>
        /// Gets all entities used transitively
        /// </summary>
        /// <param name="entityDefinition">Entity Definition</param>
        /// <param name="embeddedEntities">List of embedded entities</param>
        /// <param name="allEntityDefinitionCollection">All affected entities</param>
        private void GetEmbeddedEntities(SPPEntityDefinition entityDefinition, SPPEntityDefinitionCollection embeddedEntities, SPPEntityDefinitionCollection allEntityDefinitionCollection)
        {
            // Reused across fields; each qualifying field overwrites it before it is read.
            string entityId = string.Empty;
            // Only fields typed as entity instance or entity instance collection point to other
            // entities.
            foreach (ProcessDataFieldEntity dataField in entityDefinition.Entity.DataFieldsEntity.Fields)
            {
                // Cannot do a direct comparision because it is loading much more data than needed
                if (dataField.Field.Type == ProcessDataType.EntityInstance || dataField.Field.Type == ProcessDataType.EntityInstanceCollection)
                {
                    if (dataField.Field.Type == ProcessDataType.EntityInstanceCollection)
                    {
                        // A collection field's value is deserialised from XML into an array of
                        // entity fields. The first element's definition id stands for the whole
                        // collection, and an empty array adds nothing.
                        EntityField[] entityFields = DalsaTix.Common.Xml.XmlConverter.ConvertFromXml(dataField.Field.Value.ToString(), typeof(EntityField[])) as EntityField[];
                        if (entityFields.Length == 0)
                        {
                            continue;
                        }
                        entityId = entityFields[0].EntityID.DefinitionID;
                    }
                    else
                    {
                        // A single entity field is deserialised the same way and gives its
                        // definition id.
                        EntityField entityField = DalsaTix.Common.Xml.XmlConverter.ConvertFromXml(dataField.Field.Value.ToString(), typeof(EntityField)) as EntityField;
                        entityId = entityField.EntityID.DefinitionID;
                    }

                    // embeddedEntities also serves as the visited set, which ends the recursion on
                    // cycles. Example: A has a field of B and B a field of A. Walking A, B is
                    // absent, so B is added and walked. In B, A is absent, so A is added and
                    // walked. In A, B is present, so the walk stops.
                    if (embeddedEntities.FindEntityDefinition(entityId) == null)
                    {
                        // Ids not found in the full set are ignored and not recursed into.
                        SPPEntityDefinition entity = allEntityDefinitionCollection.FindEntityDefinition(entityId);
                        if (entity != null)
                        {
                            embeddedEntities.AddUniqueEntityDefinition(entity);
                            this.GetEmbeddedEntities(entity, embeddedEntities, allEntityDefinitionCollection);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Extracts Form Validators used in the form
        /// </summary>
        /// <param name="regularExpressionIdentityCollection">List of regex identites in the form</param>
        /// <param name="fieldValidators">fieldvalidators used in form</param>
        private void PopulateRegularExpresions(RegularExpressionIdentityCollection regularExpressionIdentityCollection, List<FieldValidator> fieldValidators)
        {
            // Each validator is cast to RegularExpressionValidator; both callers pass only
            // regular-expression validators.
            foreach (FieldValidator validator in fieldValidators)
            {
                RegularExpressionValidator regex = validator as RegularExpressionValidator;

                foreach (FieldRegularExpression expression in regex.Expressions)
                {
                    // Expressions without a format are skipped, and the format's identity is added
                    // uniquely.
                    if (expression.Format != null)
                    {
                        regularExpressionIdentityCollection.AddUnique(expression.Format.Identity);
                    }
                }
            }
        }

        /// <summary>
        /// Populate Assets for the inclusion on the SPA package
        /// </summary>
        /// <param name="spaPackageData">SPA package data</param>
        /// <param name="packageArtifactFilter">Athe search filter</param>
        private void GetAssetsForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            // Assets in the filter's categories are fetched once and then filtered by the filter's
            // ArtifactType.
            var assetReader = new DalsaTix.Core.Assets.AssetReader();
            AssetIdentityCollection tempAssetCollection = assetReader.GetAssetIdentitiesByCategories(packageArtifactFilter);
            if (tempAssetCollection != null)
            {
                // All takes every asset, Jobs keeps .NET components, Forms keeps images, styles
                // and scripts, Data keeps fonts and KeyPhrasing keeps keyword listings. Any other
                // artifact type adds no assets.
                if (packageArtifactFilter.ArtifactType == PackageType.All)
                {
                    // All merges the whole batch with AddUniqueRange; the other branches add one
                    // asset at a time with AddUniqueAssetIdentity.
                    spaPackageData.Assets.AddUniqueRange(tempAssetCollection);
                }
                else if (packageArtifactFilter.ArtifactType == PackageType.Jobs)
                {
                    foreach (AssetIdentity asset in tempAssetCollection)
                    {
                        if (asset.AssetType == AssetType.DotNetComponent)
                        {
                            spaPackageData.Assets.AddUniqueAssetIdentity(asset);
                        }
                    }
                }
                else if (packageArtifactFilter.ArtifactType == PackageType.Forms)
                {
                    foreach (AssetIdentity asset in tempAssetCollection)
                    {
                        if (asset.AssetType == AssetType.Image || asset.AssetType == AssetType.Style || asset.AssetType == AssetType.Script)
                        {
                            spaPackageData.Assets.AddUniqueAssetIdentity(asset);
                        }
                    }
                }
                else if (packageArtifactFilter.ArtifactType == PackageType.Data)
                {
                    foreach (AssetIdentity asset in tempAssetCollection)
                    {
                        if (asset.AssetType == AssetType.Font)
                        {
                            spaPackageData.Assets.AddUniqueAssetIdentity(asset);
                        }
                    }
                }
                else if (packageArtifactFilter.ArtifactType == PackageType.KeyPhrasing)
                {
                    foreach (AssetIdentity asset in tempAssetCollection)
                    {
                        if (asset.AssetType == AssetType.KeywordListing)
                        {
                            spaPackageData.Assets.AddUniqueAssetIdentity(asset);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets System Capture Configuration data to export with the package
        /// Gets the PDFGeneration Profiles, Scan VRS profiles and Separation profiles
        /// </summary>
        /// <param name="spaPackageData">Spa Package model</param>
        private void GetSystemCaptureData(SpaPackageData spaPackageData)
        {
            // Capture profiles come from the server settings, without any category or date filter.
            ServerReader reader = new ServerReader();
            CaptureProfiles captureConfiguration = reader.GetServerSettings2().ServerSettings.ServerEntity.CaptureProfiles;
            //Pdf Generation profiles
            spaPackageData.PdfGenerationProfiles = new PdfGenerationProfileIdentityCollection();
            // Each profile collection on the package is replaced with a new one before filling, so
            // earlier contents are discarded and the package ends up with exactly the server's
            // current profiles of each kind.
            foreach (PdfGenerationProfile profile in captureConfiguration.PdfGenerationProfiles)
            {
                spaPackageData.PdfGenerationProfiles.AddUnique(profile.Identity);
            }

            //Web scan profiles
            spaPackageData.ScanVrsProfiles = new ScanVrsProfileIdentityCollection();
            foreach (ScanVrsProfile profile in captureConfiguration.ScanVrsProfiles)
            {
                spaPackageData.ScanVrsProfiles.AddUnique(profile.Identity);
            }

            //Separation Profiles
            spaPackageData.SeparationProfiles = new SeparationProfileIdentityCollection();
            foreach (SeparationProfile profile in captureConfiguration.SeparationProfiles)
            {
                spaPackageData.SeparationProfiles.AddUnique(profile.Identity);
            }

            //Barcode Patch code profiles
            spaPackageData.BarcodePatchcodeProfiles = new BarcodePatchcodeProfileIdentityCollection();
            foreach (BarcodePatchcodeProfile profile in captureConfiguration.BarcodePatchcodeProfiles)
            {
                spaPackageData.BarcodePatchcodeProfiles.AddUnique(profile.Identity);
            }

            //Document conversion profiles
            spaPackageData.DocumentConversionProfiles = new DocConversionProfileIdentityCollection();
            foreach (DocumentConversionProfile profile in captureConfiguration.DocConversionProfiles)
            {
                spaPackageData.DocumentConversionProfiles.AddUnique(profile.Identity);
            }

            //Capture Control Layout Formats
            FormReader formReader = new FormReader();
            spaPackageData.CaptureControlLayouts = new CaptureControlLayoutIdentityCollection();
            // Capture control layouts come from the form reader, also unfiltered, and replace any
            // earlier layout list.
            foreach (CaptureControlLayoutSummary summary in formReader.GetAllCaptureControlLayouts())
            {
                spaPackageData.CaptureControlLayouts.AddUnique(summary.Identity);
            }
        }

        /// <summary>
        /// Get latest process from categories
        /// </summary>       
        /// <param name="packageArtifactFilter">search filter</param>
        /// <param name="resource">User Identity</param>
        /// <returns>Latest process identities</returns>
        private ProcessIdentityCollection GetProcessesForCategories(PackageArtifactFilter packageArtifactFilter, ResourceIdentity resource)
        {
            // Each wrapper below creates its own reader and passes the filter on. This one also
            // passes the user, so the reader can scope processes to that resource.
            var processReader = new ProcessReader();
            return processReader.GetProcessIdentitiesForCategories(packageArtifactFilter, resource);
        }

        /// <summary>
        /// Get business rule from categories
        /// </summary>     
        /// <param name="packageArtifactFilter">search filter</param>
        /// <returns>Business Rules</returns>
        private BusinessRuleIdentityCollection GetBusinessRuleIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            var processReader = new ProcessReader();
            // Business rules in the filter's categories, passed back as the reader returns them.
            return processReader.GetBusinessRuleIdentitiesForCategories(packageArtifactFilter);
        }

        /// <summary>
        /// Get Custom Service from categories
        /// </summary>     
        /// <param name="packageArtifactFilter">search filter</param>
        /// <returns>Custom Services</returns>
        private CustomServiceIdentityCollection GetCustomServiceIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            var processReader = new ProcessReader();
            // Custom services in the filter's categories; SearchArtifacts merges them uniquely.
            return processReader.GetCustomServiceIdentitiesForCategories(packageArtifactFilter);
        }

        /// <summary>
        /// Get Custom Service Group from categories
        /// </summary>     
        /// <param name="packageArtifactFilter">search filter</param>
        /// <returns>Custom Services</returns>
        private CustomServiceGroupIdentityCollection GetCustomServiceGroupIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            var processReader = new ProcessReader();
            // Custom service groups in the filter's categories.
            return processReader.GetCustomServiceGroupIdentitiesForCategories(packageArtifactFilter);
        }

        /// <summary>
        /// Get form from categories
        /// </summary>   
        /// <param name="packageArtifactFilter">search filter</param>
        /// <returns>Custom Services</returns>
        private FormIdentityCollection GetFormIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            var formReader = new FormReader();
            // Form identities in the filter's categories.
            return formReader.GetFormIdentitiesForCategories(packageArtifactFilter);
        }

        /// <summary>
        /// Get resource from categories
        /// </summary>     
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
       private void GetResourceIdentitiesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            ResourceReader resourceReader = new ResourceReader();
            // AddUniqueData merges the reader's resources into the package's existing list.
            spaPackageData.Resources.AddUniqueData(resourceReader.GetResourceIdentitiesForCategories(packageArtifactFilter));
        }

        /// <summary>
        /// Get SLARule policy from categories
        /// </summary>  
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetWorkAllocationIdentitiesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            var serverReader = new ServerReader();
            // Work allocation rules are merged uniquely with AddUniqueRange.
            spaPackageData.WorkAllocationRules.AddUniqueRange(serverReader.GetWorkAllocationIdentitiesForCategories(packageArtifactFilter));
        }

        /// <summary>
        /// Get Persona from categories
        /// </summary>  
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetPersonaIdentitiesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            PersonaReader personaReader = new PersonaReader();
            // Personas are merged with AddUniqueData.
            spaPackageData.Personas.AddUniqueData(personaReader.GetPersonaIdentitiesForCategories(packageArtifactFilter));
        }

        /// <summary>
        /// Get capture data from categories
        /// </summary>
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetCaptureDataForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            // The filter's string ids are turned into category identities. With no ids, the loops
            // below make no reader calls and nothing is added.
            CategoryIdentityCollection captureCategories = new CategoryIdentityCollection();
            if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
            {
                foreach (string category in packageArtifactFilter.Categories)
                {
                    captureCategories.Add(new CategoryIdentity { Id = category });
                }
            }

            CaptureConfigurationReader reader = new CaptureConfigurationReader();
            ClassificationGroupSummaryCollection classificationGroups = new ClassificationGroupSummaryCollection();
            FolderTypeSummaryCollection folderTypes = new FolderTypeSummaryCollection();
            DocumentGroupSummaryCollection documentGroups = new DocumentGroupSummaryCollection();
            // The three filters are shared across categories. Each iteration overwrites Category,
            // and the results are appended.
            ClassificationGroupFilter classificationGroupFilter = new ClassificationGroupFilter();
            FolderTypeFilter folderTypeFilter = new FolderTypeFilter();
            DocumentGroupFilter documentGroupFilter = new DocumentGroupFilter();
            classificationGroupFilter.Status = CaptureItemStatus.Active;
            classificationGroupFilter.UseStatus = true;
            folderTypeFilter.Status = CaptureItemStatus.Active;
            folderTypeFilter.UseStatus = true;
            documentGroupFilter.Status = CaptureItemStatus.Active;
            documentGroupFilter.UseStatus = true;

            // Dates are applied only when date filtering is on and at least one bound is set. Both
            // branches then query per category in the same way; only the first puts the date
            // bounds on the filters.
            if (packageArtifactFilter.UseModifiedDateFilter && (packageArtifactFilter.StartLastModifiedDate != null || packageArtifactFilter.EndLastModifiedDate != null))
            {
                classificationGroupFilter.StartDate = packageArtifactFilter.StartLastModifiedDate;
                classificationGroupFilter.EndDate = packageArtifactFilter.EndLastModifiedDate;
                folderTypeFilter.StartDate = packageArtifactFilter.StartLastModifiedDate;
                folderTypeFilter.EndDate = packageArtifactFilter.EndLastModifiedDate;
                documentGroupFilter.StartDate = packageArtifactFilter.StartLastModifiedDate;
                documentGroupFilter.EndDate = packageArtifactFilter.EndLastModifiedDate;

                foreach (var category in captureCategories)
                {
                    classificationGroupFilter.Category = category;
                    folderTypeFilter.Category = category;
                    documentGroupFilter.Category = category;
                    classificationGroups.AddRange(reader.GetClassificationGroups(classificationGroupFilter));
                    folderTypes.AddRange(reader.GetFolderTypes(folderTypeFilter));
                    documentGroups.AddRange(reader.GetDocumentGroups(documentGroupFilter));
                }
            }
            else
            {
                foreach (var captureCategory in captureCategories)
                {
                    classificationGroupFilter.Category = captureCategory;
                    folderTypeFilter.Category = captureCategory;
                    documentGroupFilter.Category = captureCategory;
                    classificationGroups.AddRange(reader.GetClassificationGroups(classificationGroupFilter));
                    folderTypes.AddRange(reader.GetFolderTypes(folderTypeFilter));
                    documentGroups.AddRange(reader.GetDocumentGroups(documentGroupFilter));
                }
            }

            // Summaries are reduced to identities and merged uniquely, which removes items
            // returned for more than one category.
            foreach (FolderTypeSummary folder in folderTypes)
            {
                spaPackageData.Folders.AddUnique(folder.Identity);
            }

            foreach (ClassificationGroupSummary group in classificationGroups)
            {
                spaPackageData.ClassificationGroups.AddUnique(group.Identity);
            }

            // Document groups are stored as the package's extraction groups.
            foreach (DocumentGroupSummary group in documentGroups)
            {
                spaPackageData.ExtractionGroups.AddUnique(group.Identity);
            }
        }

        /// <summary>
        /// Get business event and targets from categories
        /// </summary>
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetTargetIdentitiesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            var businessEventReader = new DalsaTix.Core.BusinessEvents.BusinessEventReader();
            // Targets are merged uniquely; events and alerts below each use their own business
            // event reader.
            spaPackageData.Targets.AddUniqueRange(businessEventReader.GetTargetIdentitiesForCategories(packageArtifactFilter));
        }
        
        /// <summary>
        /// Get event from categories
        /// </summary>
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetEventIdentitiesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            var businessEventReader = new DalsaTix.Core.BusinessEvents.BusinessEventReader();
            // Events are merged with AddUniqueData.
            spaPackageData.Events.AddUniqueData(businessEventReader.GetEventIdentitiesForCategories(packageArtifactFilter));
        }

        /// <summary>
        /// Get alert system from categories
        /// </summary>
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetAlertIdentitiesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            var businessEventReader = new DalsaTix.Core.BusinessEvents.BusinessEventReader();
            // Alerts are merged with AddUniqueRange.
            spaPackageData.Alerts.AddUniqueRange(businessEventReader.GetAlertIdentitiesForCategories(packageArtifactFilter));
        }

        /// <summary>
        /// Get queries from categories
        /// </summary>   
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetJobQueryAndWorkQueueQueryIdentitiesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            // Categories are built from the filter's ids as in GetCaptureDataForCategories, but
            // here an empty list still produces a query.
            CategoryIdentityCollection queryCategories = new CategoryIdentityCollection();
            if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
            {
                foreach (string category in packageArtifactFilter.Categories)
                {
                    queryCategories.Add(new CategoryIdentity { Id = category });
                }
            }

            DalsaTix.Core.Queries.QueryReader queryReader = new DalsaTix.Core.Queries.QueryReader();
            // Each category is queried once per query type, so two categories give six calls.
            // Results are appended with AddRange, with no duplicate check.
            if (queryCategories.Count > 0)
            {
                foreach (var category in queryCategories)
                {
                    spaPackageData.Queries.AddRange(queryReader.GetAllQueries(new QuerySearchFilter { Category = category, QueryType = QueryType.Job }, packageArtifactFilter, null));
                    spaPackageData.Queries.AddRange(queryReader.GetAllQueries(new QuerySearchFilter { Category = category, QueryType = QueryType.WorkQueue }, packageArtifactFilter, null));
                    spaPackageData.Queries.AddRange(queryReader.GetAllQueries(new QuerySearchFilter { Category = category, QueryType = QueryType.Workload }, packageArtifactFilter, null));
                }
            }
            else
            {
                // With no categories, the three query types are requested once each with a null
                // category.
                spaPackageData.Queries.AddRange(queryReader.GetAllQueries(new QuerySearchFilter { Category = null, QueryType = QueryType.Job }, packageArtifactFilter, null));
                spaPackageData.Queries.AddRange(queryReader.GetAllQueries(new QuerySearchFilter { Category = null, QueryType = QueryType.WorkQueue }, packageArtifactFilter, null));
                spaPackageData.Queries.AddRange(queryReader.GetAllQueries(new QuerySearchFilter { Category = null, QueryType = QueryType.Workload }, packageArtifactFilter, null));
            }
        }

        /// <summary>
        /// Get Work Queue Definitions from categories
        /// </summary>  
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetWorkTypeIdentitiesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            WorkQueueDefinitionReader workQueueReader = new WorkQueueDefinitionReader();
            // Work types are merged uniquely.
            spaPackageData.WorkTypes.AddUniqueRange(workQueueReader.GetWorkTypeIdentitiesForCategories(packageArtifactFilter));
        }

        /// <summary>
        /// Get Packages from categories
        /// </summary>    
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        /// <param name="resource">User Identity</param>
        private void GetPackageIdentitiesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter, ResourceIdentity resource)
        {
            var spaPackageReader = new SpaPackageReader();
            // The resource is passed through and may be null, as PopulateCategoryAssociations
            // passes.
            spaPackageData.Packages.AddUniqueRange(spaPackageReader.GetPackageIdentitiesForCategories(packageArtifactFilter, resource));
        }

        /// <summary>
        /// Get Lookups from categories
        /// </summary>   
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetLookupIdentitiesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            ServerReader serverReader = new ServerReader();
            // Lookups are merged uniquely.
            spaPackageData.Lookups.AddUniqueRange(serverReader.GetLookupIdentitiesForCategories(packageArtifactFilter));
        }

        /// <summary>
        /// Get formatrers from categories
        /// </summary> 
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetFormatterIdentitiesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            ServerReader serverReader = new ServerReader();
            // Formatters are merged with AddUniqueData.
            spaPackageData.Formatters.AddUniqueData(serverReader.GetFormatterIdentitiesForCategories(packageArtifactFilter));
        }

        /// <summary>
        /// Get global validators from categories
        /// </summary> 
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetGlobalFieldValidatorsForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            ServerReader serverReader = new ServerReader();
            // Global validator identities are merged with AddUniqueData.
            spaPackageData.FieldValidators.AddUniqueData(serverReader.GetGlobalValidatorIdentitiesForCategories(packageArtifactFilter));
        }

        /// <summary>
        /// Get entities from categories
        /// </summary> 
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetEntityIdentitiesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            ServerReader serverReader = new ServerReader();
            // Entities are merged uniquely.
            spaPackageData.Entities.AddUniqueRange(serverReader.GetEntityIdentitiesForCategories(packageArtifactFilter));
        }

        /// <summary>
        /// Get Checklist templates from categories
        /// </summary> 
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetChecklistTemplateIdentitiesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            DalsaTix.Core.Checklists.ChecklistReader checklistReader = new DalsaTix.Core.Checklists.ChecklistReader();
            // Checklist templates and the checklist items below each use their own checklist
            // reader.
            spaPackageData.Checklists.AddUniqueData(checklistReader.GetChecklistTemplateIdentitiesForCategories(packageArtifactFilter));
        }

        /// <summary>
        /// Get Checklist items from categories
        /// </summary> 
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetChecklistItemIdentitiesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            DalsaTix.Core.Checklists.ChecklistReader checklistReader = new DalsaTix.Core.Checklists.ChecklistReader();
            spaPackageData.ChecklistItems.AddUniqueData(checklistReader.GetChecklistItemIdentitiesForCategories(packageArtifactFilter));
        }

        /// <summary>
        /// Get themes from categories
        /// </summary> 
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetThemeIdentitiesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            FormReader formReader = new FormReader();
            // Themes, form templates, sites and navigations each come from a new form reader and
            // are merged uniquely.
            spaPackageData.Themes.AddUniqueRange(formReader.GetThemeIdentitiesForCategories(packageArtifactFilter));
        }

        /// <summary>
        /// Get form templates from categories
        /// </summary> 
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetFormTemplateIdentitiesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            FormReader formReader = new FormReader();
            spaPackageData.FormTemplates.AddUniqueRange(formReader.GetFormTemplateIdentitiesForCategories(packageArtifactFilter));
        }

        /// <summary>
        /// Get site from categories
        /// </summary> 
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetSiteIdentitiesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            FormReader formReader = new FormReader();
            spaPackageData.Sites.AddUniqueRange(formReader.GetSiteIdentitiesForCategories(packageArtifactFilter));
        }

        /// <summary>
        /// Get navigations from categories
        /// </summary> 
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetNavigationIdentitiesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            FormReader formReader = new FormReader();
            spaPackageData.Navigations.AddUniqueRange(formReader.GetNavigationIdentitiesForCategories(packageArtifactFilter));
        }

        /// <summary>
        /// Get dta model from categories
        /// </summary> 
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetDataModelIdentitiesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            DataModelReader dataModelReader = new DataModelReader();
            // Data models are merged with AddUniqueData.
            spaPackageData.DataModels.AddUniqueData(dataModelReader.GetDataModelIdentitiesForCategories(packageArtifactFilter));
        }

        /// <summary>
        /// Get job schedule from categories
        /// </summary> 
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetJobSchedulessForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            ServerReader serverReader = new ServerReader();
            // Job schedules are appended with AddRange, with no duplicate check.
            spaPackageData.JobSchedules.AddRange(serverReader.GetJobSchedulesForCategories(packageArtifactFilter));
        }

        /// <summary>
        /// Gets the regular expressions.
        /// </summary>
        /// <param name="spaPackageData">The spa package data.</param>
        private void GetRegularExpressions(SpaPackageData spaPackageData)
        {
            ServerReader serverReader = new ServerReader();
            // Every regular expression on the server is added, with no category filter and no
            // duplicate check, so calling this twice on one package repeats them.
            var regularExpressions = serverReader.GetRegularExpressions();
            regularExpressions.ForEach(x => { spaPackageData.RegularExpressions.Add(x.Identity); });
        }

        /// <summary>
        /// Get import settings from categories
        /// </summary> 
        /// <param name="spaPackageData">SPA Package</param>
        /// <param name="packageArtifactFilter">search filter</param>
        private void GetImportSettings(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            ServerReader serverReader = new ServerReader();
            // Import connections are filtered by last-modified date only; categories play no part.
            // When UseModifiedDateFilter is off, no connection is added.
            foreach (ImportConnection connection in serverReader.GetImportConnections2())
            {
                if (packageArtifactFilter.UseModifiedDateFilter)
                {
                    // OnOrBefore requires both bounds and a modification date inside the inclusive
                    // range. With a range of day 1 to day 10, a connection modified on day 5 is
                    // added and one modified on day 11 is not. If either bound is missing, none
                    // are added.
                    if (packageArtifactFilter.ModifiedDateFilterType == DueDateFilter.OnOrBefore)
                    {
                        if (packageArtifactFilter.StartLastModifiedDate != null && connection.LastModifiedDate >= packageArtifactFilter.StartLastModifiedDate
                        && packageArtifactFilter.EndLastModifiedDate != null && connection.LastModifiedDate <= packageArtifactFilter.EndLastModifiedDate)
                        {
                            // The connection identity is added, then each of its sources as a
                            // summary holding the source identity and its connection identity.
                            spaPackageData.ImportConnections.Add(connection.Identity);

                            foreach (ImportSource source in connection.ImportSources)
                            {
                                ImportSourceSummary sourseSummary = new ImportSourceSummary();
                                sourseSummary.Identity = source.Identity;
                                sourseSummary.ImportConnectionIdentity = source.ImportConnectionIdentity;
                                spaPackageData.ImportSources.Add(sourseSummary);
                            }
                        }
                    }
                    else
                    {
                        // && binds tighter than ||, so this reads as (start set and date >= start)
                        // or (end set and date <= end). With day 1 to day 10, a connection
                        // modified on day 11 passes the first test and is added. When both bounds
                        // are set and start is not after end, every date passes one of the tests.
                        if (packageArtifactFilter.StartLastModifiedDate != null && connection.LastModifiedDate >= packageArtifactFilter.StartLastModifiedDate
                                             || packageArtifactFilter.EndLastModifiedDate != null && connection.LastModifiedDate <= packageArtifactFilter.EndLastModifiedDate)
                        {
                            // Accepted connections and their sources are added the same way as in
                            // the OnOrBefore branch.
                            spaPackageData.ImportConnections.Add(connection.Identity);

                            foreach (ImportSource source in connection.ImportSources)
                            {
                                ImportSourceSummary sourseSummary = new ImportSourceSummary();
                                sourseSummary.Identity = source.Identity;
                                sourseSummary.ImportConnectionIdentity = source.ImportConnectionIdentity;
                                spaPackageData.ImportSources.Add(sourseSummary);
                            }
                        }
                    }
                }
            }
        }
    }
}
