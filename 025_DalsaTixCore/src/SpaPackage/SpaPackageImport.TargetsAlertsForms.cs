/*
 * Imports an SPA package's target definitions, alert definitions, localisation strings and forms,
 * one method each, all writing to one shared SpaPackageImportResult. Targets and alerts are read
 * from the XML of the first exported item and filtered by CanImportItem. Each is then checked for
 * a duplicate name and for a category that is either in the package result or already on the
 * server, and is handed to importExportHelper. Localisation files are first stripped of strings
 * belonging to forms left out of the import options, and forms are narrowed by GetFormsToImport
 * before FormImporterExporter imports them. Caught UserExceptions and problems reported by the
 * helpers become SpaPackageItemImportError entries on the result, and the result's RollbackLog is
 * passed to the helpers by reference.
 */
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.SpaPackage;
using DalsaTix.Core.WorkQueueDefinitions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DalsaTix.Core.SpaPackage
{
    /// <summary>Spa package import class.</summary>
    public partial class SpaPackageImport
    {
        /// <summary>Imports the targets.</summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="exportedTargets">The exported targets.</param>
        /// <param name="importOptions">The import options.</param>
        /// <param name="spaPackageImportResult">The spa package import result.</param>
        /// <param name="spaPackageImportExportData">The spa package import export data.</param>
        /// <param name="childPackagesToImport">The child packages to import.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "ok")]
        public void InternalImportTargets(
                                            string sessionId,
                                            SpaExportedItemCollection exportedTargets,
                                            SpaPackageImportOptions importOptions,
                                            SpaPackageImportResult spaPackageImportResult,
                                            SpaPackageImportExportData spaPackageImportExportData,
                                            IList<SpaPackageImportExportData> childPackagesToImport)
        {
            // The method does nothing unless importOptions, exportedTargets,
            // spaPackageImportResult and spaPackageImportExportData are non-null and
            // exportedTargets holds at least one item.
            if (importOptions != null && exportedTargets != null && exportedTargets.Count > 0 && spaPackageImportResult != null &&
                spaPackageImportExportData != null)
            {
                var categoryReader = new Categories.CategoryReader();
                // Only the first exported item is read. Its XML is deserialised as the whole
                // collection of targets paired with their events, and any further items in
                // exportedTargets are not read.
                var exportedTargetAndEvents = (Model.BusinessEvents.ExportTargetsAndEventsCollection)
                                              Common.Xml.XmlConverter.ConvertFromXml(exportedTargets[0].Xml, typeof(Model.BusinessEvents.ExportTargetsAndEventsCollection));

                var exportedTargetAndEventsColl = new Model.BusinessEvents.ExportTargetsAndEventsCollection();
                foreach (Model.BusinessEvents.ExportTargetsAndEvents targetAndEvent in exportedTargetAndEvents)
                {
                    // CanImportItem decides, from the target id, package data, child packages and
                    // options, whether this target is selected; an unselected target adds no entry
                    // to the result.
                    if (CanImportItem(
                                        targetAndEvent.TargetDefinition.Identity.Id,
                                        SpaPackageArtifactType.Target,
                                        spaPackageImportExportData,
                                        childPackagesToImport,
                                        importOptions))
                    {
                        string categoryId = targetAndEvent.TargetDefinition.CategoryIdentity.Id;

                        string eventId = targetAndEvent.TargetDefinition.EventId;
                        exportedTargetAndEventsColl.Add(targetAndEvent);
                        // The helper takes the rollback log by reference, so the result's log is
                        // held in a local that can be passed with ref.
                        RollbackLog rollbackLog = spaPackageImportResult.RollbackLog;
                        // hasError records a caught UserException or a true return from
                        // ImportTarget, and hasWarning records that ImportTarget was called.
                        // Together they decide whether an overwrite warning is added after the
                        // try.
                        bool hasError = false;
                        bool hasWarning = false;
                        try
                        {
                            var businessEventReader = new BusinessEvents.BusinessEventReader();
                            // A target whose name already exists on the server is rejected before
                            // any category or event check. The exception is caught below and
                            // becomes an error entry.
                            if (businessEventReader.DoesTargetDefinitionNameAlreadyExist(targetAndEvent.TargetDefinition.Identity))
                            {
                                throw ExceptionHandler.CreateUserException(
                                    ErrorCode.TargetDefinitionNameAlreadyExists,
                                    null,
                                    targetAndEvent.TargetDefinition.Identity.Name);
                            }

                            // Both the server category check and the import call are nested here.
                            // A target whose category id is already in the result's Categories is
                            // therefore neither checked nor imported by this method and gets no
                            // entry. Otherwise, a category missing on the server aborts this
                            // target with CategoryNotExists.
                            if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId) == -1)
                            {
                                CategoryIdentity categoryIdentity = new CategoryIdentity();
                                categoryIdentity.Id = categoryId;
                                if (!categoryReader.CheckCategoryIdExists(categoryIdentity))
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.CategoryNotExists, null);
                                }

                                // ImportTarget runs only when the target's event id is not among
                                // the result's Events. hasWarning is set before the call so that a
                                // false return still yields the overwrite warning. A UserException
                                // from the helper reaches the generic branch, which sets hasError.
                                if (spaPackageImportResult.Events.FindIndex(x => x.Identity.Id == eventId) == -1)
                                {
                                    hasWarning = true;
                                    hasError = this.importExportHelper.ImportTarget(
                                                                                sessionId,
                                                                                targetAndEvent,
                                                                                importOptions.OverwriteNonVersionedItems,
                                                                                ref rollbackLog);
                                }
                            }
                        }
                        catch (UserException ex)
                        {
                            // Each caught UserException yields exactly one error entry on Targets
                            // carrying the target's identity; the error code chooses the message
                            // text.
                            SpaPackageItemImportError<Model.BusinessEvents.TargetDefinitionIdentity> errorInfo =
                                new SpaPackageItemImportError<Model.BusinessEvents.TargetDefinitionIdentity>();
                            errorInfo.Identity = targetAndEvent.TargetDefinition.Identity;
                            if (ex.ErrorCode == ErrorCode.TargetDefinitionNameAlreadyExists)
                            {
                                errorInfo.Error = new ImportErrorsInfo();
                                errorInfo.Error.Errors.Add(string.Format(
                                    CultureInfo.InvariantCulture,
                                    ErrorStrings.GetErrorString(ErrorCode.TargetDefinitionNameAlreadyExists),
                                    targetAndEvent.TargetDefinition.Identity.Name));
                                spaPackageImportResult.Targets.Add(errorInfo);
                                hasError = true;
                            }
                            else if (ex.ErrorCode == ErrorCode.CategoryNotExists)
                            {
                                // A missing category reports the category-association failure text
                                // without arguments and leaves hasError false. hasWarning is also
                                // still false because the throw comes before it, so no warning
                                // follows.
                                errorInfo.Error = new ImportErrorsInfo();
                                errorInfo.Error.Errors.Add(string.Format(
                                    CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ImportFailureCategoryAssociated)));
                                spaPackageImportResult.Targets.Add(errorInfo);
                            }
                            else
                            {
                                // Any other UserException, including one raised inside
                                // ImportTarget, is reported with its own message.
                                errorInfo.Error = new ImportErrorsInfo();
                                errorInfo.Error.Errors.Add(ex.Message);
                                spaPackageImportResult.Targets.Add(errorInfo);
                                hasError = true;
                            }
                        }

                        // A warning is added only when ImportTarget was called and returned false
                        // without throwing. Example: the name is free, the category is absent from
                        // the result but exists on the server, the event is absent, and the helper
                        // returns false. Then hasWarning is true and hasError false, giving one
                        // warning entry with the target's name.
                        if (hasError == false && hasWarning)
                        {
                            // Had overwritten, add warning
                            SpaPackageItemImportError<Model.BusinessEvents.TargetDefinitionIdentity> warningInfo =
                                new SpaPackageItemImportError<Model.BusinessEvents.TargetDefinitionIdentity>();
                            warningInfo.Identity = targetAndEvent.TargetDefinition.Identity;
                            warningInfo.Warning = new ImportWarningsInfo();
                            warningInfo.Warning.Warnings.Add(
                                string.Format(
                                    CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ImportWarningOverwrite),
                                    targetAndEvent.TargetDefinition.Identity.Name));
                            spaPackageImportResult.Targets.Add(warningInfo);
                        }
                    }
                }
            }
        }

        /// <summary>Imports the alerts.</summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="exportedAlerts">The exported alerts.</param>
        /// <param name="importOptions">The import options.</param>
        /// <param name="spaPackageImportResult">The spa package import result.</param>
        /// <param name="spaPackageImportExportData">The spa package import export data.</param>
        /// <param name="childPackagesToImport">The child packages to import.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "As this method involved in importing of associated process, so it is ok to have")]
        public void InternalImportAlerts(
                                            string sessionId,
                                            SpaExportedItemCollection exportedAlerts,
                                            SpaPackageImportOptions importOptions,
                                            SpaPackageImportResult spaPackageImportResult,
                                            SpaPackageImportExportData spaPackageImportExportData,
                                            IList<SpaPackageImportExportData> childPackagesToImport)
        {
            // Same guard as for targets: options, exported items, result and package data must be
            // present, with at least one exported item.
            if (importOptions != null && exportedAlerts != null && exportedAlerts.Count > 0 && spaPackageImportResult != null &&
                spaPackageImportExportData != null)
            {
                var categoryReader = new Categories.CategoryReader();
                // As with targets, only the first exported item's XML is deserialised, and alerts
                // are read from the same ExportTargetsAndEvents type through its
                // AlertDefinitionData.
                var exportedTargetAndEvents = (Model.BusinessEvents.ExportTargetsAndEventsCollection)
                                              Common.Xml.XmlConverter.ConvertFromXml(exportedAlerts[0].Xml, typeof(Model.BusinessEvents.ExportTargetsAndEventsCollection));
                foreach (Model.BusinessEvents.ExportTargetsAndEvents alert in exportedTargetAndEvents)
                {
                    if (CanImportItem(
                                        alert.AlertDefinitionData.Identity.Id,
                                        SpaPackageArtifactType.Alert,
                                        spaPackageImportExportData,
                                        childPackagesToImport,
                                        importOptions))
                    {
                        // The category id is read as a plain string from AlertDefinitionData,
                        // whereas targets read it from a category identity.
                        string categoryId = alert.AlertDefinitionData.CategoryId;
                        string eventId = alert.AlertDefinitionData.EventId;
                        RollbackLog rollbackLog = spaPackageImportResult.RollbackLog;
                        // rst starts as a freshly constructed result, so the check after the try
                        // can run even when ImportAlert is never called or an exception is thrown
                        // first.
                        Model.BusinessEvents.ImportAlertsResult rst = new Model.BusinessEvents.ImportAlertsResult();
                        try
                        {
                            var businessEventReader = new BusinessEvents.BusinessEventReader();
                            // An alert whose name already exists on the server is rejected before
                            // the category and event checks.
                            if (businessEventReader.DoesAlertDefinitionNameAlreadyExist(alert.AlertDefinitionData.Identity))
                            {
                                throw ExceptionHandler.CreateUserException(
                                    ErrorCode.AlertDefinitionNameAlreadyExists,
                                    null, alert.EventDefinition.Identity.Name);
                            }

                            // As for targets, the server check and ImportAlert run only when the
                            // category id is absent from the result's Categories. ImportAlert
                            // additionally requires the event id to be absent from the result's
                            // Events.
                            if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId) == -1)
                            {
                                CategoryIdentity categoryIdentity = new CategoryIdentity();
                                categoryIdentity.Id = categoryId;
                                if (!categoryReader.CheckCategoryIdExists(categoryIdentity))
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.CategoryNotExists, null);
                                }

                                if (spaPackageImportResult.Events.FindIndex(x => x.Identity.Id == eventId) == -1)
                                {
                                    // ImportAlert receives null and false for its two extra
                                    // arguments. Its returned result replaces rst only when the
                                    // call completes.
                                    rst = this.importExportHelper.ImportAlert(
                                                                                sessionId,
                                                                                alert,
                                                                                importOptions.OverwriteNonVersionedItems,
                                                                                null, false,
                                                                                ref rollbackLog);
                                }
                            }
                        }
                        catch (UserException ex)
                        {
                            // Unlike targets there is no error flag: every caught UserException
                            // adds one error entry to Alerts, and the later warning depends only
                            // on rst.
                            SpaPackageItemImportError<Model.BusinessEvents.AlertDefinitionIdentity> error =
                                                            new SpaPackageItemImportError<Model.BusinessEvents.AlertDefinitionIdentity>();
                            error.Identity = alert.AlertDefinitionData.Identity;
                            if (ex.ErrorCode == ErrorCode.AlertDefinitionNameAlreadyExists)
                            {
                                error.Error = new ImportErrorsInfo();
                                error.Error.Errors.Add(string.Format(
                                    CultureInfo.InvariantCulture,
                                    ErrorStrings.GetErrorString(ErrorCode.AlertDefinitionNameAlreadyExists),
                                    alert.AlertDefinitionData.Identity.Name));
                                spaPackageImportResult.Alerts.Add(error);
                            }
                            else if (ex.ErrorCode == ErrorCode.CategoryNotExists)
                            {
                                error.Error = new ImportErrorsInfo();
                                error.Error.Errors.Add(string.Format(
                                                                        CultureInfo.InvariantCulture,
                                                                        ErrorStrings.GetErrorString(ErrorCode.ImportFailureCategoryAssociated)));
                                spaPackageImportResult.Alerts.Add(error);
                            }
                            else
                            {
                                error.Error = new ImportErrorsInfo();
                                error.Error.Errors.Add(ex.Message);
                                spaPackageImportResult.Alerts.Add(error);
                            }
                        }

                        // The individual errors reported by ImportAlert are not copied. Any
                        // non-empty AlertImportErrors list becomes a single overwrite warning
                        // naming the alert, and this can follow an error entry for the same alert
                        // only if rst was already filled.
                        if (rst.AlertImportErrors != null && rst.AlertImportErrors.Errors != null && rst.AlertImportErrors.Errors.Count > 0)
                        {
                            SpaPackageItemImportError<Model.BusinessEvents.AlertDefinitionIdentity> warn =
                                                            new SpaPackageItemImportError<Model.BusinessEvents.AlertDefinitionIdentity>();
                            warn.Identity = alert.AlertDefinitionData.Identity;
                            warn.Warning = new ImportWarningsInfo();
                            warn.Warning.Warnings.Add(string.Format(
                                CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ImportWarningOverwrite),
                                alert.AlertDefinitionData.Identity.Name));
                            spaPackageImportResult.Alerts.Add(warn);
                        }
                    }
                }
            }
        }

        /// <summary>Imports the localisation files.</summary>
        /// <param name="resource">The resource.</param>
        /// <param name="packageInformation">The package information.</param>
        /// <param name="importOptions">The import options.</param>
        /// <param name="spaPackageImportResult">The spa package import result.</param>
        /// <param name="spaPackageImportExportData">The spa package import export data.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
                                                            "Microsoft.Naming",
                                                            "CA1704:IdentifiersShouldBeSpelledCorrectly",
                                                            MessageId = "Localisation",
                                                            Justification = "Required")]
        public void InternalImportLocalisationFiles(
                                                    ResourceIdentity resource,
                                                    PackageInformation packageInformation,
                                                    SpaPackageImportOptions importOptions,
                                                    SpaPackageImportResult spaPackageImportResult,
                                                    SpaPackageImportExportData spaPackageImportExportData)
        {
            // Nothing happens unless the options carry a Localisations value, package data exists,
            // and there is at least one exported localisation file; spaPackageImportResult may be
            // null.
            if ((importOptions != null && importOptions.Localisations != null) && spaPackageImportExportData != null && packageInformation != null &&
                packageInformation.ExportedLocalisationStringsCollection != null &&
                packageInformation.ExportedLocalisationStringsCollection.Count > 0)
            {
                // Selects forms present in the package data but not chosen in importOptions.Forms,
                // matched by id. The query is lazy and is re-evaluated for each file RemoveAll
                // tests.
                var excludedForms = spaPackageImportExportData.Forms.Where(x => !importOptions.Forms.Exists(y => y.Identity.Id == x.Identity.Id));
                // Removes, from the package's own collection, every file belonging to an excluded
                // form. The form id is the text before the first underscore in the last '/'
                // segment of FileName. Example: "loc/f42_fr-FR.xml" gives segment "f42_fr-FR.xml"
                // and id "f42", while a name with neither '/' nor '_' is compared whole.
                packageInformation.ExportedLocalisationStringsCollection.RemoveAll(x => excludedForms.Any(y => y.Identity.Id == x.FileName.Split('/').Last().Split('_')[0]));
                // Without a result there is no rollback log, so the helper is given a null log by
                // reference.
                RollbackLog rollbackLog = null;
                if (spaPackageImportResult != null)
                {
                    rollbackLog = spaPackageImportResult.RollbackLog;
                }

                // The remaining strings are imported into the resource with the overwrite option,
                // the literal flags false and true, and the selected Localisations.
                LocalisationStringsImportErrorCollection localisationStringsImportErrorCollection = this.importExportHelper.InternalImportLocalisationStrings(
                                                                                    resource,
                                                                                    packageInformation.ExportedLocalisationStringsCollection,
                                                                                    importOptions.OverwriteNonVersionedItems,
                                                                                    false,
                                                                                    ref rollbackLog,
                                                                                    true,
                                                                                    importOptions.Localisations);
                // Errors are recorded only when a result exists. LocalisationStrings is replaced
                // by a new collection, so any entries set on it earlier are not kept.
                if (localisationStringsImportErrorCollection != null && localisationStringsImportErrorCollection.Count > 0 && spaPackageImportResult != null)
                {
                    spaPackageImportResult.LocalisationStrings = new SpaPackageItemImportErrorCollection<LocalisationIdentity>();
                    foreach (LocalisationStringsImportError error in localisationStringsImportErrorCollection)
                    {
                        // Each helper error becomes a warning rather than an error. Its identity
                        // carries only Language, taken from the error's Name, and its single
                        // message is the error text.
                        SpaPackageItemImportError<LocalisationIdentity> item = new SpaPackageItemImportError<LocalisationIdentity>();

                        item.Identity = new LocalisationIdentity();
                        item.Identity.Language = error.Name;
                        item.Warning = new ImportWarningsInfo();
                        item.Warning.Warnings = new StringCollection();
                        item.Warning.Warnings.Add(error.Error);
                        spaPackageImportResult.LocalisationStrings.Add(item);
                    }
                }
            }
        }

        /// <summary>Import forms.</summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="resource">Resource to import forms into.</param>
        /// <param name="exportedFormInfo">Exported form information.</param>
        /// <param name="formImportOptions">Form import options.</param>
        /// <param name="spaPackageImportResult">SPA package import result.</param>
        /// <param name="formsInPackage">SForms in package.</param>
        /// <param name="spaPackageImportExportData">SPA package import export data.</param>
        /// <param name="workQueueDefinitionIdentityCollection">Work queue definition identity collection.</param>
        /// <param name="isFormTemplateImport">Is form templates import.</param>
        /// <param name="isQuickAppPackage">Is quick app package.</param>
        /// <param name="isPackageDeployment">Indicates if is package deployment.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
                                                            "Microsoft.Design",
                                                            "CA1062:Validate arguments of public methods",
                                                            Justification = "Ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
                                                            "Microsoft.Maintainability",
                                                            "CA1506:AvoidExcessiveClassCoupling",
                                                            Justification = "Okay for now")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
                                                            "Microsoft.Usage",
                                                             "CA1801:ReviewUnusedParameters",
                                                             Justification = "This is Ok.")]
        public void InternalImportForms(
                                            string sessionId,
                                            ResourceIdentity resource,
                                            ExportedFormInfo exportedFormInfo,
                                            FormImportOptions formImportOptions,
                                            SpaPackageImportResult spaPackageImportResult,
                                            List<string> formsInPackage,
                                            SpaPackageImportExportData spaPackageImportExportData,
                                            WorkQueueDefinitionIdentityCollection workQueueDefinitionIdentityCollection,
                                            bool isFormTemplateImport,
                                            bool isQuickAppPackage,
                                            bool isPackageDeployment)
        {
            // Only the options and at least one exported form are required here; resource, result
            // and the remaining arguments are not checked by this guard.
            if (formImportOptions != null && exportedFormInfo != null && exportedFormInfo.ExportedForms != null
                && exportedFormInfo.ExportedForms.Count > 0)
            {
                Categories.CategoryReader categoryReader = new Categories.CategoryReader();
                // The importer is constructed for the target resource and is given the same
                // resource again in ImportForms.
                ImportExport.FormImporterExporter formImporterExporter = new ImportExport.FormImporterExporter(resource);
                ExportedFormCollection exportedFormCollection = new ExportedFormCollection();
                // GetFormsToImport receives the empty collection along with the result, the
                // formsInPackage names, the template flag and a category reader. The import
                // proceeds only if the collection holds forms afterwards.
                this.GetFormsToImport(exportedFormInfo, spaPackageImportResult, formsInPackage, isFormTemplateImport, categoryReader, exportedFormCollection);
                if (exportedFormCollection != null && exportedFormCollection.Count > 0)
                {
                    // The caller's objects are modified: exportedFormInfo.ExportedForms is
                    // replaced by the narrowed collection and formImportOptions.IsSpaPackage is
                    // set, so later use of either sees these values.
                    exportedFormInfo.ExportedForms = exportedFormCollection;
                    formImportOptions.IsSpaPackage = true;
                    // The result's rollback log is passed by reference through a local, as in the
                    // target and alert imports.
                    RollbackLog rollbackLog = spaPackageImportResult.RollbackLog;

                    FormImportErrorCollection formErrors = formImporterExporter.ImportForms(
                        exportedFormInfo,
                        resource,
                        formImportOptions,
                        false,
                        workQueueDefinitionIdentityCollection,
                        isFormTemplateImport,
                        ref rollbackLog,
                        false);

                    // Each FormImportError becomes one entry on FormTemplates or on Forms, chosen
                    // by isFormTemplateImport. An entry may carry an error, a warning, both, or
                    // neither.
                    if (formErrors != null && formErrors.Count > 0)
                    {
                        foreach (FormImportError formError in formErrors)
                        {
                            if (isFormTemplateImport)
                            {
                                SpaPackageItemImportError<FormTemplateIdentity> error = new SpaPackageItemImportError<FormTemplateIdentity>();

                                error.Identity = new FormTemplateIdentity
                                {
                                    Id = formError.Form.Id,
                                    Name = formError.Form.Name,
                                    Version = formError.Form.Version
                                };

                                // An error is attached only when the importer supplied non-empty
                                // error text.
                                if (!string.IsNullOrEmpty(formError.Error))
                                {
                                    error.Error = new ImportErrorsInfo();
                                    error.Error.Errors.Add(formError.Error);
                                }

                                // Only the first message of the first warning group is kept;
                                // further warnings reported for the template are dropped.
                                if (formError.Warnings != null && formError.Warnings.Count > 0)
                                {
                                    error.Warning = new ImportWarningsInfo();
                                    error.Warning.Warnings.Add(formError.Warnings[0].Warnings[0]);
                                }

                                // Entries are stored only when a result was supplied.
                                if (spaPackageImportResult != null)
                                {
                                    spaPackageImportResult.FormTemplates.Add(error);
                                }
                            }
                            else
                            {
                                SpaPackageItemImportError<FormIdentity> error = new SpaPackageItemImportError<FormIdentity>();

                                error.Identity = new FormIdentity
                                {
                                    Id = formError.Form.Id,
                                    Name = formError.Form.Name,
                                    Version = formError.Form.Version
                                };

                                if (!string.IsNullOrEmpty(formError.Error))
                                {
                                    error.Error = new ImportErrorsInfo();
                                    error.Error.Errors.Add(formError.Error);
                                }

                                if (formError.Warnings != null && formError.Warnings.Count > 0)
                                {
                                    // With && binding before ||, the test reads: (quick app and
                                    // the message differs from the duplicate master form name
                                    // text) or package deployment or not quick app. The warning is
                                    // therefore dropped only for a quick app package outside
                                    // package deployment whose first warning equals that text. The
                                    // entry itself is still added, possibly with neither error nor
                                    // warning.
                                    if ((isQuickAppPackage && (ErrorStrings.GetErrorString(ErrorCode.ErrorDuplicateMasterFormName) !=
                                         formError.Warnings[0].Warnings[0]) || isPackageDeployment) || (isQuickAppPackage == false))
                                    {
                                        error.Warning = new ImportWarningsInfo();
                                        error.Warning.Warnings.Add(formError.Warnings[0].Warnings[0]);
                                    }
                                }

                                if (spaPackageImportResult != null)
                                {
                                    spaPackageImportResult.Forms.Add(error);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
