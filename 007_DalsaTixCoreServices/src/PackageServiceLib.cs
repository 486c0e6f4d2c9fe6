/*
 * Flattens the per-artifact outcome of a package import into one list of error and warning rows.
 * BuildErrorsAndWarnings walks every artifact collection on
 * importArtifactsResult.SpaPackageImportResult in a fixed order, alerts first and local .NET
 * assemblies last. For each item it turns the error texts into ImportItemResult rows built by
 * CreateImportResult and tagged through ImportResultType; only an item with no errors has its
 * warning texts turned into rows instead. The rows are appended to the collection the caller
 * passes in, which is also the value returned, so rows already in that collection stay ahead of
 * the new ones. Local .NET assemblies go to AddErrorsAndWarnings together with that same
 * collection, and are not expanded inline.
 */
#region Using

using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.ImportArtifacts;
using DalsaTix.Core.Model.Interfaces.Services;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;

#endregion

namespace DalsaTix.Core.Services
{
    public partial class PackageService : DefaultServiceBehavior, IPackageService
    {
        #region Methods

        /// <summary>
        /// Builds the errors and warnings.
        /// </summary>
        /// <param name="importArtifactsResult">The import artifacts result.</param>
        /// <param name="packageImportResults">The package import results.</param>
        /// <returns>ImportItemResultCollection.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        private ImportItemResultCollection BuildErrorsAndWarnings(ImportArtifactsResult importArtifactsResult, ImportItemResultCollection packageImportResults)
        {
            ImportItemResultCollection importResults = new ImportItemResultCollection();
            // From here importResults refers to packageImportResults itself, so every Add below
            // writes into the caller's collection, and the method returns that same object. A
            // caller that holds packageImportResults sees the new rows even if it discards the
            // return value. Add is called on it directly, so packageImportResults must not be null
            // whenever at least one error or warning is found.
            importResults = packageImportResults;
            // Both the outer result and its SpaPackageImportResult must be present before any
            // collection is walked. When either is null the method returns packageImportResults
            // unchanged, and that value may itself be null. Inside this guard each artifact
            // collection is enumerated without its own null check, so every collection property
            // must be non-null, though it may be empty.
            if (importArtifactsResult != null && importArtifactsResult.SpaPackageImportResult != null)
            {
                // Alerts              
                foreach (var alertItem in importArtifactsResult.SpaPackageImportResult.Alerts)
                {
                    // Errors take precedence. An alert with at least one error yields only error
                    // rows, and its warnings are never reported. Only an alert with zero errors
                    // has its warnings examined, and an alert with neither produces no row. Error
                    // and Warning are dereferenced without a null check, so both must be set on
                    // every alert; the same holds for every collection below except Processes.
                    if (alertItem.Error.Errors.Count > 0)
                    {
                        // The description starts as the item-level FailedReason. When that is
                        // non-empty it is used for every error row of this alert, and the
                        // individual error strings then decide only how many rows are written.
                        string errorDescription = alertItem.Error.FailedReason;
                        // One row is written per entry in Errors, so three errors produce three
                        // rows even when all three carry the same description. The lambda captures
                        // errorDescription and may overwrite it, so a value set in one iteration
                        // carries into the next.
                        alertItem.Error.Errors.ForEach(error =>
                        {
                            // The current description is kept unless it is null or empty, in which
                            // case it takes this error's text. Trace with FailedReason empty and
                            // Errors ["A", "B"]: the first pass sets "A" and the second keeps it,
                            // so both rows read "A". With Errors ["", "B"] the first row gets an
                            // empty description and the second gets "B".
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Id and Name come straight from the alert's Identity. The version
                            // argument is the literal 0, not a value read from the identity.
                            ImportItemResult importItemResult = CreateImportResult(alertItem.Identity.Id, alertItem.Identity.Name, 0, SpaPackageArtifactType.Alert, errorDescription);
                            // CreateImportResult takes no argument for the result kind, so the
                            // Error tag is assigned here on the row it returns, before the row is
                            // added.
                            importItemResult.ResultType = ImportResultType.Error;
                            // Rows go in the order the errors are listed, after everything already
                            // in the caller's collection and after rows from earlier collections
                            // in this method.
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (alertItem.Warning.Warnings.Count > 0)
                    {
                        // Each warning string becomes its own row with its text used as given.
                        // Unlike the error path there is no FailedReason fallback, so an empty
                        // warning string produces a row with an empty description.
                        alertItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(alertItem.Identity.Id, alertItem.Identity.Name, 0, SpaPackageArtifactType.Alert, warning);
                            // The Warning tag is the only thing that distinguishes these rows from
                            // the error rows above, since both paths call CreateImportResult with
                            // the same identity arguments.
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Assets
                foreach (var assetItem in importArtifactsResult.SpaPackageImportResult.Assets)
                {
                    // Assets follow the same rule as alerts: if an asset has any error, its
                    // warnings are skipped.
                    if (assetItem.Error.Errors.Count > 0)
                    {
                        // errorDescription is declared inside this block, so the fallback chain
                        // restarts for each asset. A description picked for one asset never
                        // carries over to the next.
                        string errorDescription = assetItem.Error.FailedReason;
                        assetItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Assets, like alerts, pass 0 for the version and take Id and Name
                            // from the identity, tagged with SpaPackageArtifactType.Asset.
                            ImportItemResult importItemResult = CreateImportResult(assetItem.Identity.Id, assetItem.Identity.Name, 0, SpaPackageArtifactType.Asset, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
					else if (assetItem.Warning.Warnings.Count > 0)
                    {
                        // Runs only when the asset has no errors. One warning row is written per
                        // string, in list order.
                        assetItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(assetItem.Identity.Id, assetItem.Identity.Name, 0, SpaPackageArtifactType.Asset, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Business Rules
                foreach (var businessRuleItem in importArtifactsResult.SpaPackageImportResult.BusinessRules)
                {
                    // Business rules are the first collection here whose identity Version is
                    // forwarded. Both the error path and the warning path pass Identity.Version to
                    // CreateImportResult.
                    if (businessRuleItem.Error.Errors.Count > 0)
                    {
                        // With a non-empty FailedReason, every error row for this rule reads that
                        // same text, whatever the individual errors say.
                        string errorDescription = businessRuleItem.Error.FailedReason;
                        businessRuleItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Id, Name and Version all come from the rule's identity, so two
                            // versions of the same rule produce separately identifiable rows.
                            ImportItemResult importItemResult = CreateImportResult(businessRuleItem.Identity.Id, businessRuleItem.Identity.Name, businessRuleItem.Identity.Version, SpaPackageArtifactType.BusinessRule, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (businessRuleItem.Warning.Warnings.Count > 0)
                    {
                        // Warnings for a rule are listed only when its Errors list is empty. A
                        // rule with one error and five warnings yields exactly one row.
                        businessRuleItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(businessRuleItem.Identity.Id, businessRuleItem.Identity.Name, businessRuleItem.Identity.Version, SpaPackageArtifactType.BusinessRule, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Custom Services
                foreach (var customServiceItem in importArtifactsResult.SpaPackageImportResult.CustomServices)
                {
                    // Custom services carry a version on both paths and are tagged with the plural
                    // SpaPackageArtifactType.CustomServices.
                    if (customServiceItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = customServiceItem.Error.FailedReason;
                        customServiceItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Version comes from the identity here, unlike the custom service
                            // groups below, which pass 0.
                            ImportItemResult importItemResult = CreateImportResult(customServiceItem.Identity.Id, customServiceItem.Identity.Name, customServiceItem.Identity.Version, SpaPackageArtifactType.CustomServices, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (customServiceItem.Warning.Warnings.Count > 0)
                    {
                        // Warning rows reuse the same identity triple as the error rows, so only
                        // ResultType and the description differ between the two paths.
                        customServiceItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(customServiceItem.Identity.Id, customServiceItem.Identity.Name, customServiceItem.Identity.Version, SpaPackageArtifactType.CustomServices, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Custom Service Groups
                foreach (var customServiceGroupItem in importArtifactsResult.SpaPackageImportResult.CustomServiceGroups)
                {
                    // Custom service groups are handled like services except that the version
                    // argument is fixed at 0.
                    if (customServiceGroupItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = customServiceGroupItem.Error.FailedReason;
                        customServiceGroupItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Tagged SpaPackageArtifactType.CustomServiceGroups, with Id and Name
                            // from the group's identity.
                            ImportItemResult importItemResult = CreateImportResult(customServiceGroupItem.Identity.Id, customServiceGroupItem.Identity.Name, 0, SpaPackageArtifactType.CustomServiceGroups, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (customServiceGroupItem.Warning.Warnings.Count > 0)
                    {
                        // Reached only when the group reported no errors.
                        customServiceGroupItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(customServiceGroupItem.Identity.Id, customServiceGroupItem.Identity.Name, 0, SpaPackageArtifactType.CustomServiceGroups, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Categories
                foreach (var categoryItem in importArtifactsResult.SpaPackageImportResult.Categories)
                {
                    // Categories have no version in this mapping. Errors still suppress warnings
                    // for the same category.
                    if (categoryItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = categoryItem.Error.FailedReason;
                        categoryItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Example: a category with FailedReason "X" and two errors yields two
                            // Category rows, both described as "X".
                            ImportItemResult importItemResult = CreateImportResult(categoryItem.Identity.Id, categoryItem.Identity.Name, 0, SpaPackageArtifactType.Category, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (categoryItem.Warning.Warnings.Count > 0)
                    {
                        // A category with no errors but two warnings yields two Warning rows, one
                        // per warning text.
                        categoryItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(categoryItem.Identity.Id, categoryItem.Identity.Name, 0, SpaPackageArtifactType.Category, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Checklists Templates
                foreach (var checklistTemplateItem in importArtifactsResult.SpaPackageImportResult.CheckLists)
                {
                    // The CheckLists collection is reported under
                    // SpaPackageArtifactType.ChecklistTemplate, and its items come from
                    // ChecklistItems in the next loop.
                    if (checklistTemplateItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = checklistTemplateItem.Error.FailedReason;
                        checklistTemplateItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Version is fixed at 0 for checklist templates.
                            ImportItemResult importItemResult = CreateImportResult(checklistTemplateItem.Identity.Id, checklistTemplateItem.Identity.Name, 0, SpaPackageArtifactType.ChecklistTemplate, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (checklistTemplateItem.Warning.Warnings.Count > 0)
                    {
                        checklistTemplateItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(checklistTemplateItem.Identity.Id, checklistTemplateItem.Identity.Name, 0, SpaPackageArtifactType.ChecklistTemplate, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // CheckList Items
                foreach (var checklistItem in importArtifactsResult.SpaPackageImportResult.ChecklistItems)
                {
                    // Checklist items are walked as their own collection with the ChecklistItem
                    // tag. A template and its items therefore produce separate rows under
                    // different artifact types.
                    if (checklistItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = checklistItem.Error.FailedReason;
                        checklistItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Id and Name come from the item's own identity, with version 0.
                            ImportItemResult importItemResult = CreateImportResult(checklistItem.Identity.Id, checklistItem.Identity.Name, 0, SpaPackageArtifactType.ChecklistItem, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (checklistItem.Warning.Warnings.Count > 0)
                    {
                        checklistItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(checklistItem.Identity.Id, checklistItem.Identity.Name, 0, SpaPackageArtifactType.ChecklistItem, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Classifications Group
                foreach (var classificationGroupItem in importArtifactsResult.SpaPackageImportResult.ClassificationGroups)
                {
                    // Classification groups carry their identity Version on both paths.
                    if (classificationGroupItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = classificationGroupItem.Error.FailedReason;
                        classificationGroupItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Tagged ClassificationGroup. Errors win over warnings here as in
                            // every other loop.
                            ImportItemResult importItemResult = CreateImportResult(classificationGroupItem.Identity.Id, classificationGroupItem.Identity.Name, classificationGroupItem.Identity.Version, SpaPackageArtifactType.ClassificationGroup, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (classificationGroupItem.Warning.Warnings.Count > 0)
                    {
                        classificationGroupItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(classificationGroupItem.Identity.Id, classificationGroupItem.Identity.Name, classificationGroupItem.Identity.Version, SpaPackageArtifactType.ClassificationGroup, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Entities
                foreach (var entityItem in importArtifactsResult.SpaPackageImportResult.Entities)
                {
                    // Entities are the first collection reported without an Id.
                    if (entityItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = entityItem.Error.FailedReason;
                        entityItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // string.Empty is passed as the id, so entity rows are identified only
                            // by Name. Two entities with the same name produce rows that differ
                            // only in their descriptions.
                            ImportItemResult importItemResult = CreateImportResult(string.Empty, entityItem.Identity.Name, 0, SpaPackageArtifactType.Entity, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (entityItem.Warning.Warnings.Count > 0)
                    {
                        entityItem.Warning.Warnings.ForEach(warning =>
                        {
                            // The warning path also passes an empty id, so error and warning rows
                            // for an entity match in identity.
                            ImportItemResult importItemResult = CreateImportResult(string.Empty, entityItem.Identity.Name, 0, SpaPackageArtifactType.Entity, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Extraction Groups
                foreach (var docGroupItem in importArtifactsResult.SpaPackageImportResult.ExtractionGroups)
                {
                    // The ExtractionGroups collection is reported under
                    // SpaPackageArtifactType.DocumentGroup, not under a type named after
                    // extraction groups.
                    if (docGroupItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = docGroupItem.Error.FailedReason;
                        docGroupItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Id, Name and Version are all taken from the group's identity.
                            ImportItemResult importItemResult = CreateImportResult(docGroupItem.Identity.Id, docGroupItem.Identity.Name, docGroupItem.Identity.Version, SpaPackageArtifactType.DocumentGroup, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (docGroupItem.Warning.Warnings.Count > 0)
                    {
                        docGroupItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(docGroupItem.Identity.Id, docGroupItem.Identity.Name, docGroupItem.Identity.Version, SpaPackageArtifactType.DocumentGroup, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Folders
                foreach (var folderItem in importArtifactsResult.SpaPackageImportResult.Folders)
                {
                    // Folders forward their identity Version, like forms and data models.
                    if (folderItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = folderItem.Error.FailedReason;
                        folderItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Tagged Folder. One row is written per error string, and all of them
                            // share the description worked out on the previous line.
                            ImportItemResult importItemResult = CreateImportResult(folderItem.Identity.Id, folderItem.Identity.Name, folderItem.Identity.Version, SpaPackageArtifactType.Folder, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (folderItem.Warning.Warnings.Count > 0)
                    {
                        folderItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(folderItem.Identity.Id, folderItem.Identity.Name, folderItem.Identity.Version, SpaPackageArtifactType.Folder, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Data Model Extensions
                foreach (var dataModelItem in importArtifactsResult.SpaPackageImportResult.DataModels)
                {
                    // The DataModels collection maps to SpaPackageArtifactType.DataModelExtension
                    // and forwards the identity Version.
                    if (dataModelItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = dataModelItem.Error.FailedReason;
                        dataModelItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // The description rule is the same as elsewhere: FailedReason if set,
                            // otherwise the first non-empty error seen so far.
                            ImportItemResult importItemResult = CreateImportResult(dataModelItem.Identity.Id, dataModelItem.Identity.Name, dataModelItem.Identity.Version, SpaPackageArtifactType.DataModelExtension, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (dataModelItem.Warning.Warnings.Count > 0)
                    {
                        dataModelItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(dataModelItem.Identity.Id, dataModelItem.Identity.Name, dataModelItem.Identity.Version, SpaPackageArtifactType.DataModelExtension, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Forms
                foreach (var formItem in importArtifactsResult.SpaPackageImportResult.Forms)
                {
                    // Forms carry their version on both the error and the warning path.
                    if (formItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = formItem.Error.FailedReason;
                        formItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Tagged Form. If three errors are listed and FailedReason is empty,
                            // all three rows use the first non-empty error text.
                            ImportItemResult importItemResult = CreateImportResult(formItem.Identity.Id, formItem.Identity.Name, formItem.Identity.Version, SpaPackageArtifactType.Form, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (formItem.Warning.Warnings.Count > 0)
                    {
                        formItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(formItem.Identity.Id, formItem.Identity.Name, formItem.Identity.Version, SpaPackageArtifactType.Form, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Formatters
                foreach (var formatterItem in importArtifactsResult.SpaPackageImportResult.Formatters)
                {
                    // Formatters pass version 0 and are tagged Formatter.
                    if (formatterItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = formatterItem.Error.FailedReason;
                        formatterItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(formatterItem.Identity.Id, formatterItem.Identity.Name, 0, SpaPackageArtifactType.Formatter, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (formatterItem.Warning.Warnings.Count > 0)
                    {
                        formatterItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(formatterItem.Identity.Id, formatterItem.Identity.Name, 0, SpaPackageArtifactType.Formatter, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Global Variables
                foreach (var globalVariableItem in importArtifactsResult.SpaPackageImportResult.GlobalVariables)
                {
                    // Global variables are tagged GlobalVariable with version 0. The
                    // ServerVariables collection further down uses the Variable tag and forwards a
                    // version instead.
                    if (globalVariableItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = globalVariableItem.Error.FailedReason;
                        globalVariableItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Id and Name come from the identity, the same as the warning path
                            // below.
                            ImportItemResult importItemResult = CreateImportResult(globalVariableItem.Identity.Id, globalVariableItem.Identity.Name, 0, SpaPackageArtifactType.GlobalVariable, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (globalVariableItem.Warning.Warnings.Count > 0)
                    {
                        globalVariableItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(globalVariableItem.Identity.Id, globalVariableItem.Identity.Name, 0, SpaPackageArtifactType.GlobalVariable, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // JobSchedules
                foreach (var jobScheduleItem in importArtifactsResult.SpaPackageImportResult.JobSchedules)
                {
                    // Job schedules are identified by ScheduleId, not by an Id property.
                    if (jobScheduleItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = jobScheduleItem.Error.FailedReason;
                        jobScheduleItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // ScheduleId is turned into text with Convert.ToString under the
                            // invariant culture, so the id string does not depend on the culture
                            // of the running thread. The same conversion appears on the warning
                            // path, so both kinds of row carry identical id text.
                            ImportItemResult importItemResult = CreateImportResult(Convert.ToString(jobScheduleItem.Identity.ScheduleId, CultureInfo.InvariantCulture), jobScheduleItem.Identity.Name, 0, SpaPackageArtifactType.JobSchedule, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (jobScheduleItem.Warning.Warnings.Count > 0)
                    {
                        jobScheduleItem.Warning.Warnings.ForEach(warning =>
                        {
                            // Converts the id the same way as the error path, then passes version
                            // 0 and the JobSchedule tag.
                            ImportItemResult importItemResult = CreateImportResult(Convert.ToString(jobScheduleItem.Identity.ScheduleId, CultureInfo.InvariantCulture), jobScheduleItem.Identity.Name, 0, SpaPackageArtifactType.JobSchedule, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Localisations
                foreach (var localisationItem in importArtifactsResult.SpaPackageImportResult.LocalisationStrings)
                {
                    // Localisation strings use the identity Language where other collections use
                    // Name.
                    if (localisationItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = localisationItem.Error.FailedReason;
                        localisationItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Arguments are Id, then Language in the name position, then Version.
                            // Example: a localisation with Language "fr" and two errors yields two
                            // Localisation rows whose name is "fr".
                            ImportItemResult importItemResult = CreateImportResult(localisationItem.Identity.Id, localisationItem.Identity.Language, localisationItem.Identity.Version, SpaPackageArtifactType.Localisation, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (localisationItem.Warning.Warnings.Count > 0)
                    {
                        localisationItem.Warning.Warnings.ForEach(warning =>
                        {
                            // The warning rows use the same Id, Language and Version triple as the
                            // error rows.
                            ImportItemResult importItemResult = CreateImportResult(localisationItem.Identity.Id, localisationItem.Identity.Language, localisationItem.Identity.Version, SpaPackageArtifactType.Localisation, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Lookups
                foreach (var lookupItem in importArtifactsResult.SpaPackageImportResult.Lookups)
                {
                    // Lookups pass version 0 and are tagged Lookup.
                    if (lookupItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = lookupItem.Error.FailedReason;
                        lookupItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(lookupItem.Identity.Id, lookupItem.Identity.Name, 0, SpaPackageArtifactType.Lookup, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (lookupItem.Warning.Warnings.Count > 0)
                    {
                        lookupItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(lookupItem.Identity.Id, lookupItem.Identity.Name, 0, SpaPackageArtifactType.Lookup, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Navigations
                foreach (var navigationItem in importArtifactsResult.SpaPackageImportResult.Navigations)
                {
                    // Navigations follow the standard pattern: errors suppress warnings, and the
                    // version is 0.
                    if (navigationItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = navigationItem.Error.FailedReason;
                        navigationItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(navigationItem.Identity.Id, navigationItem.Identity.Name, 0, SpaPackageArtifactType.Navigation, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (navigationItem.Warning.Warnings.Count > 0)
                    {
                        navigationItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(navigationItem.Identity.Id, navigationItem.Identity.Name, 0, SpaPackageArtifactType.Navigation, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // PdfGenerations
                foreach (var pdfGenerationItem in importArtifactsResult.SpaPackageImportResult.PdfGenerationProfiles)
                {
                    // The PdfGenerationProfiles collection is tagged PdfGenerationProfile, with
                    // version 0.
                    if (pdfGenerationItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = pdfGenerationItem.Error.FailedReason;
                        pdfGenerationItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Id and Name come from the profile identity.
                            ImportItemResult importItemResult = CreateImportResult(pdfGenerationItem.Identity.Id, pdfGenerationItem.Identity.Name, 0, SpaPackageArtifactType.PdfGenerationProfile, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (pdfGenerationItem.Warning.Warnings.Count > 0)
                    {
                        pdfGenerationItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(pdfGenerationItem.Identity.Id, pdfGenerationItem.Identity.Name, 0, SpaPackageArtifactType.PdfGenerationProfile, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Personas
                foreach (var personaItem in importArtifactsResult.SpaPackageImportResult.Personas)
                {
                    // Personas are tagged Persona, and the version argument is 0.
                    if (personaItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = personaItem.Error.FailedReason;
                        personaItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(personaItem.Identity.Id, personaItem.Identity.Name, 0, SpaPackageArtifactType.Persona, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (personaItem.Warning.Warnings.Count > 0)
                    {
                        personaItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(personaItem.Identity.Id, personaItem.Identity.Name, 0, SpaPackageArtifactType.Persona, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Processes
                foreach (var processItem in importArtifactsResult.SpaPackageImportResult.Processes)
                {
                    // Processes is the one collection that checks Error for null. A process whose
                    // Error is null skips the error path and goes on to the warning check. Warning
                    // is still dereferenced unguarded, so it must be set.
                    if (processItem.Error != null && processItem.Error.Errors.Count > 0)
                    {
                        // Reached only with a non-null Error that has at least one entry.
                        string errorDescription = processItem.Error.FailedReason;
                        processItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Processes forward their identity Version along with Id and Name.
                            ImportItemResult importItemResult = CreateImportResult(processItem.Identity.Id, processItem.Identity.Name, processItem.Identity.Version, SpaPackageArtifactType.Process, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (processItem.Warning.Warnings.Count > 0)
                    {
                        // Warnings are reported when Error is null or when its Errors list is
                        // empty.
                        processItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(processItem.Identity.Id, processItem.Identity.Name, processItem.Identity.Version, SpaPackageArtifactType.Process, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Queries 
                foreach (var queryItem in importArtifactsResult.SpaPackageImportResult.Queries)
                {
                    // Queries are tagged Query with version 0.
                    if (queryItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = queryItem.Error.FailedReason;
                        queryItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(queryItem.Identity.Id, queryItem.Identity.Name, 0, SpaPackageArtifactType.Query, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (queryItem.Warning.Warnings.Count > 0)
                    {
                        queryItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(queryItem.Identity.Id, queryItem.Identity.Name, 0, SpaPackageArtifactType.Query, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // RegularExpressions
                foreach (var regularExpressionItem in importArtifactsResult.SpaPackageImportResult.RegularExpressions)
                {
                    // Regular expressions are tagged RegularExpression and pass version 0.
                    if (regularExpressionItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = regularExpressionItem.Error.FailedReason;
                        regularExpressionItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(regularExpressionItem.Identity.Id, regularExpressionItem.Identity.Name, 0, SpaPackageArtifactType.RegularExpression, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (regularExpressionItem.Warning.Warnings.Count > 0)
                    {
                        regularExpressionItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(regularExpressionItem.Identity.Id, regularExpressionItem.Identity.Name, 0, SpaPackageArtifactType.RegularExpression, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Resource
                foreach (var resourceItem in importArtifactsResult.SpaPackageImportResult.Resources)
                {
                    // Resources are tagged Resource and pass version 0.
                    if (resourceItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = resourceItem.Error.FailedReason;
                        resourceItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(resourceItem.Identity.Id, resourceItem.Identity.Name, 0, SpaPackageArtifactType.Resource, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (resourceItem.Warning.Warnings.Count > 0)
                    {
                        resourceItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(resourceItem.Identity.Id, resourceItem.Identity.Name, 0, SpaPackageArtifactType.Resource, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Capture ControlLayouts
                foreach (var captureControlLayoutItem in importArtifactsResult.SpaPackageImportResult.CaptureControlLayouts)
                {
                    // Capture control layouts are tagged CaptureControlLayout, with Id and Name
                    // from the identity and version 0.
                    if (captureControlLayoutItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = captureControlLayoutItem.Error.FailedReason;
                        captureControlLayoutItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(captureControlLayoutItem.Identity.Id, captureControlLayoutItem.Identity.Name, 0, SpaPackageArtifactType.CaptureControlLayout, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (captureControlLayoutItem.Warning.Warnings.Count > 0)
                    {
                        captureControlLayoutItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(captureControlLayoutItem.Identity.Id, captureControlLayoutItem.Identity.Name, 0, SpaPackageArtifactType.CaptureControlLayout, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // ScanProfiles
                foreach (var scanProfileItem in importArtifactsResult.SpaPackageImportResult.ScanVrsProfiles)
                {
                    // The ScanVrsProfiles collection is tagged ScanVrsProfile, with version 0.
                    if (scanProfileItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = scanProfileItem.Error.FailedReason;
                        scanProfileItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(scanProfileItem.Identity.Id, scanProfileItem.Identity.Name, 0, SpaPackageArtifactType.ScanVrsProfile, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (scanProfileItem.Warning.Warnings.Count > 0)
                    {
                        scanProfileItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(scanProfileItem.Identity.Id, scanProfileItem.Identity.Name, 0, SpaPackageArtifactType.ScanVrsProfile, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // SeparationProfiles
                foreach (var separationProfileItem in importArtifactsResult.SpaPackageImportResult.SeparationProfiles)
                {
                    // Separation profiles are tagged SeparationProfile and pass version 0.
                    if (separationProfileItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = separationProfileItem.Error.FailedReason;
                        separationProfileItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(separationProfileItem.Identity.Id, separationProfileItem.Identity.Name, 0, SpaPackageArtifactType.SeparationProfile, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (separationProfileItem.Warning.Warnings.Count > 0)
                    {
                        separationProfileItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(separationProfileItem.Identity.Id, separationProfileItem.Identity.Name, 0, SpaPackageArtifactType.SeparationProfile, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Variables
                foreach (var variableItem in importArtifactsResult.SpaPackageImportResult.ServerVariables)
                {
                    // The ServerVariables collection is reported under
                    // SpaPackageArtifactType.Variable and forwards the identity Version.
                    if (variableItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = variableItem.Error.FailedReason;
                        variableItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Id, Name and Version all come from the identity.
                            ImportItemResult importItemResult = CreateImportResult(variableItem.Identity.Id, variableItem.Identity.Name, variableItem.Identity.Version, SpaPackageArtifactType.Variable, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (variableItem.Warning.Warnings.Count > 0)
                    {
                        variableItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(variableItem.Identity.Id, variableItem.Identity.Name, variableItem.Identity.Version, SpaPackageArtifactType.Variable, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Sites
                foreach (var siteItem in importArtifactsResult.SpaPackageImportResult.Sites)
                {
                    // Sites are tagged Site and pass version 0.
                    if (siteItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = siteItem.Error.FailedReason;
                        siteItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(siteItem.Identity.Id, siteItem.Identity.Name, 0, SpaPackageArtifactType.Site, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (siteItem.Warning.Warnings.Count > 0)
                    {
                        siteItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(siteItem.Identity.Id, siteItem.Identity.Name, 0, SpaPackageArtifactType.Site, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Skins
                foreach (var skinItem in importArtifactsResult.SpaPackageImportResult.Skins)
                {
                    // Skins forward their identity Version, while themes further down pass 0.
                    if (skinItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = skinItem.Error.FailedReason;
                        skinItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Tagged Skin.
                            ImportItemResult importItemResult = CreateImportResult(skinItem.Identity.Id, skinItem.Identity.Name, skinItem.Identity.Version, SpaPackageArtifactType.Skin, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (skinItem.Warning.Warnings.Count > 0)
                    {
                        skinItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(skinItem.Identity.Id, skinItem.Identity.Name, skinItem.Identity.Version, SpaPackageArtifactType.Skin, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Target Definitions
                foreach (var targetItem in importArtifactsResult.SpaPackageImportResult.Targets)
                {
                    // The Targets collection is tagged Target and passes version 0.
                    if (targetItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = targetItem.Error.FailedReason;
                        targetItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(targetItem.Identity.Id, targetItem.Identity.Name, 0, SpaPackageArtifactType.Target, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (targetItem.Warning.Warnings.Count > 0)
                    {
                        targetItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(targetItem.Identity.Id, targetItem.Identity.Name, 0, SpaPackageArtifactType.Target, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Themes
                foreach (var themeItem in importArtifactsResult.SpaPackageImportResult.Themes)
                {
                    // Themes are tagged Theme and pass version 0.
                    if (themeItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = themeItem.Error.FailedReason;
                        themeItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(themeItem.Identity.Id, themeItem.Identity.Name, 0, SpaPackageArtifactType.Theme, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (themeItem.Warning.Warnings.Count > 0)
                    {
                        themeItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(themeItem.Identity.Id, themeItem.Identity.Name, 0, SpaPackageArtifactType.Theme, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // ThreadPool
                foreach (var threadPoolItem in importArtifactsResult.SpaPackageImportResult.ThreadPools)
                {
                    // Thread pools, like job schedules, convert their id to text before building
                    // the row.
                    if (threadPoolItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = threadPoolItem.Error.FailedReason;
                        threadPoolItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Identity.Id is converted with Convert.ToString under the invariant
                            // culture, so the id text is the same whatever the thread's culture.
                            ImportItemResult importItemResult = CreateImportResult(Convert.ToString(threadPoolItem.Identity.Id, CultureInfo.InvariantCulture), threadPoolItem.Identity.Name, 0, SpaPackageArtifactType.ThreadPool, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (threadPoolItem.Warning.Warnings.Count > 0)
                    {
                        threadPoolItem.Warning.Warnings.ForEach(warning =>
                        {
                            // Uses the same id conversion on the warning path, so error and
                            // warning rows for one pool carry identical id text.
                            ImportItemResult importItemResult = CreateImportResult(Convert.ToString(threadPoolItem.Identity.Id, CultureInfo.InvariantCulture), threadPoolItem.Identity.Name, 0, SpaPackageArtifactType.ThreadPool, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // WorkAllocationRule
                foreach (var workAllocationRuleItem in importArtifactsResult.SpaPackageImportResult.WorkAllocationRules)
                {
                    // Work allocation rules are tagged WorkAllocationRule and pass version 0.
                    if (workAllocationRuleItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = workAllocationRuleItem.Error.FailedReason;
                        workAllocationRuleItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(workAllocationRuleItem.Identity.Id, workAllocationRuleItem.Identity.Name, 0, SpaPackageArtifactType.WorkAllocationRule, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (workAllocationRuleItem.Warning.Warnings.Count > 0)
                    {
                        workAllocationRuleItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(workAllocationRuleItem.Identity.Id, workAllocationRuleItem.Identity.Name, 0, SpaPackageArtifactType.WorkAllocationRule, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // WorkQueueDefinitions
                foreach (var workTypeItem in importArtifactsResult.SpaPackageImportResult.WorkTypes)
                {
                    // The WorkTypes collection is tagged WorkType, with version 0.
                    if (workTypeItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = workTypeItem.Error.FailedReason;
                        workTypeItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(workTypeItem.Identity.Id, workTypeItem.Identity.Name, 0, SpaPackageArtifactType.WorkType, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (workTypeItem.Warning.Warnings.Count > 0)
                    {
                        workTypeItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(workTypeItem.Identity.Id, workTypeItem.Identity.Name, 0, SpaPackageArtifactType.WorkType, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Events
                foreach (var eventItem in importArtifactsResult.SpaPackageImportResult.Events)
                {
                    // Events are tagged Event and pass version 0.
                    if (eventItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = eventItem.Error.FailedReason;
                        eventItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(eventItem.Identity.Id, eventItem.Identity.Name, 0, SpaPackageArtifactType.Event, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (eventItem.Warning.Warnings.Count > 0)
                    {
                        eventItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(eventItem.Identity.Id, eventItem.Identity.Name, 0, SpaPackageArtifactType.Event, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // NoteType
                foreach (var noteTypeItem in importArtifactsResult.SpaPackageImportResult.NoteTypes)
                {
                    // Note types are reported with an Id only.
                    if (noteTypeItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = noteTypeItem.Error.FailedReason;
                        noteTypeItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // string.Empty is passed in the name position, so a note type row
                            // shows only its Id and the description.
                            ImportItemResult importItemResult = CreateImportResult(noteTypeItem.Identity.Id, string.Empty, 0, SpaPackageArtifactType.NoteType, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (noteTypeItem.Warning.Warnings.Count > 0)
                    {
                        noteTypeItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(noteTypeItem.Identity.Id, string.Empty, 0, SpaPackageArtifactType.NoteType, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // HotKeys
                foreach (var hotKeyItem in importArtifactsResult.SpaPackageImportResult.HotKeys)
                {
                    // Hot key items take no identity data into their rows.
                    if (hotKeyItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = hotKeyItem.Error.FailedReason;
                        hotKeyItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // Every hot key row gets an empty id and the literal name "HotKeys".
                            // Example: two hot key items with one error each give two
                            // HotKeyMapping rows, both named "HotKeys", which can be told apart
                            // only by their descriptions.
                            ImportItemResult importItemResult = CreateImportResult(string.Empty, "HotKeys", 0, SpaPackageArtifactType.HotKeyMapping, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (hotKeyItem.Warning.Warnings.Count > 0)
                    {
                        hotKeyItem.Warning.Warnings.ForEach(warning =>
                        {
                            // The warning path uses the same fixed empty id and "HotKeys" name.
                            ImportItemResult importItemResult = CreateImportResult(string.Empty, "HotKeys", 0, SpaPackageArtifactType.HotKeyMapping, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Variants
                foreach (var variantItem in importArtifactsResult.SpaPackageImportResult.Variants)
                {
                    // Variants forward their identity Version and are tagged Variant.
                    if (variantItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = variantItem.Error.FailedReason;
                        variantItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(variantItem.Identity.Id, variantItem.Identity.Name, variantItem.Identity.Version, SpaPackageArtifactType.Variant, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (variantItem.Warning.Warnings.Count > 0)
                    {
                        variantItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(variantItem.Identity.Id, variantItem.Identity.Name, variantItem.Identity.Version, SpaPackageArtifactType.Variant, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Packages
                foreach (var packageItem in importArtifactsResult.SpaPackageImportResult.Packages)
                {
                    // Packages forward Id, Name and Version from the identity and are tagged
                    // Package.
                    if (packageItem.Error.Errors.Count > 0)
                    {
                        // The same first-non-empty description rule applies to a package's errors
                        // as to any other artifact's.
                        string errorDescription = packageItem.Error.FailedReason;
                        packageItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(packageItem.Identity.Id, packageItem.Identity.Name, packageItem.Identity.Version, SpaPackageArtifactType.Package, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (packageItem.Warning.Warnings.Count > 0)
                    {
                        packageItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(packageItem.Identity.Id, packageItem.Identity.Name, packageItem.Identity.Version, SpaPackageArtifactType.Package, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Web Services
                foreach (var webServiceItem in importArtifactsResult.SpaPackageImportResult.WebServices)
                {
                    // Web services are tagged WebService and pass version 0.
                    if (webServiceItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = webServiceItem.Error.FailedReason;
                        webServiceItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(webServiceItem.Identity.Id, webServiceItem.Identity.Name, 0, SpaPackageArtifactType.WebService, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (webServiceItem.Warning.Warnings.Count > 0)
                    {
                        webServiceItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(webServiceItem.Identity.Id, webServiceItem.Identity.Name, 0, SpaPackageArtifactType.WebService, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Device Settings
                foreach (var deviceItem in importArtifactsResult.SpaPackageImportResult.DeviceSettings)
                {
                    // Device settings, like entities, are reported without an Id.
                    if (deviceItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = deviceItem.Error.FailedReason;
                        deviceItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            // string.Empty is the id and Identity.Name is the only identifying
                            // text in these rows.
                            ImportItemResult importItemResult = CreateImportResult(string.Empty, deviceItem.Identity.Name, 0, SpaPackageArtifactType.DeviceSetting, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (deviceItem.Warning.Warnings.Count > 0)
                    {
                        deviceItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(string.Empty, deviceItem.Identity.Name, 0, SpaPackageArtifactType.DeviceSetting, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Document Conversion Profiles 
                foreach (var docConversionItem in importArtifactsResult.SpaPackageImportResult.DocumentConversionProfiles)
                {
                    // Document conversion profiles are tagged DocumentConversionProfile and pass
                    // version 0.
                    if (docConversionItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = docConversionItem.Error.FailedReason;
                        docConversionItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(docConversionItem.Identity.Id, docConversionItem.Identity.Name, 0, SpaPackageArtifactType.DocumentConversionProfile, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (docConversionItem.Warning.Warnings.Count > 0)
                    {
                        docConversionItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(docConversionItem.Identity.Id, docConversionItem.Identity.Name, 0, SpaPackageArtifactType.DocumentConversionProfile, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Import Connections
                foreach (var importConnectionItem in importArtifactsResult.SpaPackageImportResult.ImportConnections)
                {
                    // Import connections are tagged ImportConnection and pass version 0.
                    if (importConnectionItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = importConnectionItem.Error.FailedReason;
                        importConnectionItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(importConnectionItem.Identity.Id, importConnectionItem.Identity.Name, 0, SpaPackageArtifactType.ImportConnection, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (importConnectionItem.Warning.Warnings.Count > 0)
                    {
                        importConnectionItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(importConnectionItem.Identity.Id, importConnectionItem.Identity.Name, 0, SpaPackageArtifactType.ImportConnection, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // Import Sources
                foreach (var importSourceItem in importArtifactsResult.SpaPackageImportResult.ImportSources)
                {
                    // Import sources are tagged ImportSource and pass version 0.
                    if (importSourceItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = importSourceItem.Error.FailedReason;
                        importSourceItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(importSourceItem.Identity.Id, importSourceItem.Identity.Name, 0, SpaPackageArtifactType.ImportSource, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (importSourceItem.Warning.Warnings.Count > 0)
                    {
                        importSourceItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(importSourceItem.Identity.Id, importSourceItem.Identity.Name, 0, SpaPackageArtifactType.ImportSource, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }

                // OAuth Servers
                foreach (var oAuthServerItem in importArtifactsResult.SpaPackageImportResult.OAuthServers)
                {
                    // OAuth servers are tagged OAuthServer and pass version 0. This is the last
                    // collection expanded inline.
                    if (oAuthServerItem.Error.Errors.Count > 0)
                    {
                        string errorDescription = oAuthServerItem.Error.FailedReason;
                        oAuthServerItem.Error.Errors.ForEach(error =>
                        {
                            errorDescription = !string.IsNullOrEmpty(errorDescription) ? errorDescription : error;
                            ImportItemResult importItemResult = CreateImportResult(oAuthServerItem.Identity.Id, oAuthServerItem.Identity.Name, 0, SpaPackageArtifactType.OAuthServer, errorDescription);
                            importItemResult.ResultType = ImportResultType.Error;
                            importResults.Add(importItemResult);
                        });
                    }
                    else if (oAuthServerItem.Warning.Warnings.Count > 0)
                    {
                        oAuthServerItem.Warning.Warnings.ForEach(warning =>
                        {
                            ImportItemResult importItemResult = CreateImportResult(oAuthServerItem.Identity.Id, oAuthServerItem.Identity.Name, 0, SpaPackageArtifactType.OAuthServer, warning);
                            importItemResult.ResultType = ImportResultType.Warning;
                            importResults.Add(importItemResult);
                        });
                    }
                }



                // Local DotNet Assemblies
                foreach (var dotNetItem in importArtifactsResult.SpaPackageImportResult.LocalDotNetAssemblies)
                {
                    // Local .NET assemblies are passed whole to AddErrorsAndWarnings, with
                    // ReferenceId and ReferencePath as their identity and the shared importResults
                    // as the target. Any rows that call adds therefore come after every inline
                    // collection above.
                    AddErrorsAndWarnings(dotNetItem.Identity.ReferenceId, dotNetItem.Identity.ReferencePath, dotNetItem, importResults);
                }
            }
            // Returns the same instance that was passed in as packageImportResults, now holding
            // any appended rows. Without both result objects present it is returned as it came in.
            return importResults;
        }

        #endregion
    }
}
