using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.XPath;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Activities;
using DalsaTix.Core.BusinessRules;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Checklists;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Processes;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Queries;
using DalsaTix.Core.WorkQueueDefinitions;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.SpaPackages;

namespace DalsaTix.Core.SpaPackage
{
    /// <summary> 
    ///   Class that implements the import operation for the our content packages.
    /// </summary>
    public partial class SpaPackageImport
    {
        #region private members

        private ImportExportHelper importExportHelper = new ImportExportHelper();
        private ImportedElementsCollection importedCategories = new ImportedElementsCollection();
        private ImportedElementsCollection importedResources = new ImportedElementsCollection();

        ///<summary>
        ///  Method to create or modify entities in the system.
        ///</summary>
        ///<param name="entityDefinitionLists">entities being imported</param>
        ///<param name="resource">the import resource</param>
        ///<param name="allProcesses">collection of all processes in the package</param>
        ///<param name="spaPackageImportResult">an instance (null if we are importing entities and cms entities).</param>
        ///<param name="spaPackageImportExportData">SPA package import export data with complete information</param>
        ///<param name="childPackagesToImport">List of SPA Package Import export data.</param>
        ///<param name="importOptions">Package import options.</param>
        private void CreateOrModifyEntities(SPPEntityDefinitionCollection entityDefinitionLists, ResourceIdentity resource, ImportExportPackageSummaryCollection<ProcessIdentity> allProcesses, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport, SpaPackageImportOptions importOptions)
        {
            // A null list means the package has no entity definitions, and the method does
            // nothing.
            if (entityDefinitionLists != null)
            {
                foreach (var entityDefinition in entityDefinitionLists)
                {
                    // check for the naming collision.
                    if (entityDefinition.EventProcess != null && !string.IsNullOrEmpty(entityDefinition.EventProcess.Id) && allProcesses != null)
                    {
                        // get the process name from the id.
                        if (allProcesses.Find(x => x.Identity.Id == entityDefinition.EventProcess.Id) == null)
                        {
                            // not imporing process. clean the process binding.
                            entityDefinition.EventProcess.Name = null;
                            entityDefinition.EventProcess.Id = null;
                        }
                    }

                    // The package and child-package selections with the import options decide
                    // whether each entity is imported. The process binding above is cleaned even
                    // for entities that are then skipped.
                    if (CanImportItem(entityDefinition.Identity.ID, SpaPackageArtifactType.EntityDefinition, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        // Passing true and the result object lets the helper record per-entity
                        // outcomes in spaPackageImportResult. That result may be null when
                        // entities are imported together with cms entities.
                        importExportHelper.AddEntityDefinition(entityDefinition, resource, importOptions.OverwriteNonVersionedItems, true, spaPackageImportResult);
                    }
                }
            }
        }

        /// <summary>
        /// Method whih gets the worktype used in the query.
        /// </summary>
        ///<param name="query">Query with reference to worktypes</param>
        ///<param name="workQueueDefinitionIdentityCollection">Collection of worktype ids which are referenced in the query.</param>
        private void GetWorkTypeUsedInQuery(Query query, WorkQueueDefinitionIdentityCollection workQueueDefinitionIdentityCollection)
        {
            // filters again work queue.
            if (query.Data.WorkQueueFilter != null && query.Data.WorkQueueFilter.WorkQueueDefinition != null && query.Data.WorkQueueFilter.WorkQueueDefinition.Identity != null && !string.IsNullOrEmpty(query.Data.WorkQueueFilter.WorkQueueDefinition.Identity.Id))
            {
                // AddUnique keeps each work queue id once across all queries passed in with the
                // same collection.
                workQueueDefinitionIdentityCollection.AddUnique(new WorkQueueDefinitionIdentity() { Id = query.Data.WorkQueueFilter.WorkQueueDefinition.Identity.Id });
            }

            // job filter.
            else if (query.Data.JobFilter != null && query.Data.JobFilter.WorkQueueDefinition != null && query.Data.JobFilter.WorkQueueDefinition.Identity != null && !string.IsNullOrEmpty(query.Data.JobFilter.WorkQueueDefinition.Identity.Id))
            {
                workQueueDefinitionIdentityCollection.AddUnique(new WorkQueueDefinitionIdentity() { Id = query.Data.JobFilter.WorkQueueDefinition.Identity.Id });
            }
        }

        /// <summary>
        /// Method to populate the web service settings from xml.
        /// </summary>
        ///<param name="webService"></param>
        private void PopulateWebServiceSettings(WebService webService)
        {
            webService.WebServiceSettingsEntity = new WebServiceSettingsEntity();
            // The raw settings XML from the web service is parsed into a fresh settings entity,
            // replacing any entity already set.
            var xmlData = new XmlData(webService.WebServiceSettings);
            webService.WebServiceSettingsEntity.ConvertFromXml(xmlData, null);
        }

        /// <summary>
        /// Method to update the designtime types of the nodes which are using Custom Service.
        /// </summary>
        ///<param name="processXmlData">Process Xml</param>
        ///<param name="customServiceGroups">Service Groups</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok for now.")]
        private XPathNavigator UpdateDesignTimeTypeOfCustomServiceNode(XPathNavigator processXmlData, Dictionary<CustomServiceGroup, CustomServiceGroup> customServiceGroups)
        {
            // The descendant axes match nodedata at any depth under processmap, nodelist and node.
            // Edits through the navigator change the same document that is returned.
            XPathNodeIterator designTimeTypesList = processXmlData.Select("//processmap//nodelist//node//nodedata");
            while (designTimeTypesList.MoveNext())
            {
                // get current navigator
                XPathNavigator nav = designTimeTypesList.Current;

                // get value of the node.
                XPathNavigator designTimeTypeNode = nav.SelectSingleNode("designtimetype");
                // Convert.ToInt16 throws FormatException for non-numeric text and
                // OverflowException above 32767, and a nodedata with no designtimetype child fails
                // on the null navigator, so every node must carry a short-range numeric type.
                int designTimeType = Convert.ToInt16(designTimeTypeNode.Value, CultureInfo.InvariantCulture);
                // Only values of 10001 and above are treated as custom service types; built-in
                // node types below that are left untouched.
                if (designTimeType >= 10001)
                {
                    // need to update.
                    foreach (KeyValuePair<CustomServiceGroup, CustomServiceGroup> cgs in customServiceGroups)
                    {
                        // Once a match is found, the new value is written and the remaining
                        // pairs are skipped, so a node is renumbered at most once.
                        if (designTimeType == cgs.Key.DesignTimeType)
                        {
                            designTimeType = cgs.Value.DesignTimeType;
                            designTimeTypeNode.SetValue(designTimeType.ToString(CultureInfo.InvariantCulture));
                            break;
                        }

                        // The value is written back on every pass through the pairs. A node with
                        // no matching key still gets its original number rewritten in invariant
                        // form.
                        designTimeTypeNode.SetValue(designTimeType.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
            // The same navigator is returned, now holding the renumbered types, so callers can
            // chain on it or ignore the result.
            return processXmlData;
        }

        /// <summary>
        /// Method to empty the passwords in the import sources.
        /// We should always export the blank password and user, copying it will be a security risk.
        /// These details should be entered only after finding where it is being copied to.
        /// </summary>
        ///<param name="importSource">Import Source for which password need to be zeroed</param>
        private void EmptyImportSourcePasswords(ImportSource importSource)
        {
            // The order of the type checks matters if these settings types derive from one
            // another. The first matching branch wins and the others are skipped.
            if (importSource.Settings is EmailImportSourceSettings)
            {
                var emailSettings = importSource.Settings as EmailImportSourceSettings;
                
                ((PassiveImportSourceSettings)emailSettings).Password = string.Empty;
                emailSettings.ClientSecret = string.Empty;

            }
            else if (importSource.Settings is FaxServerImportSourceSettings)
            {
                var faxSettings = importSource.Settings as FaxServerImportSourceSettings;

                ((PassiveImportSourceSettings)faxSettings).Password = string.Empty;
            }
            else if (importSource.Settings is CloudFileImportSourceSettings)
            {
                var cloudSettings = importSource.Settings as CloudFileImportSourceSettings;
                // Cloud sources carry a storage access key as well as a password, and both are
                // blanked.
                cloudSettings.StorageAccessKey = string.Empty;
                ((PassiveImportSourceSettings)cloudSettings).Password = string.Empty;
            }
            else if (importSource.Settings is FileSourceSettings)
            {
                var fileSettings = importSource.Settings as FileSourceSettings;

                ((PassiveImportSourceSettings)fileSettings).Password = string.Empty;
            }
        }

        /// <summary>
        /// Add export or import error or warning details in the spa Package import results based on error code.
        /// </summary>
        ///<param name="spaPackageImportResult"></param>
        ///<param name="variant"></param>
        ///<param name="errorCode"></param>
        private void AddErrorOrWarningForDocumentTypeVariant(SpaPackageImportResult spaPackageImportResult, DocumentTypeVariant variant, Common.ErrorHandling.ErrorCode errorCode)
        {
            SpaPackageItemImportError<VariantIdentity> spaPackageItemImportWarning;

            switch (errorCode)
            {
                // These three codes are warnings. The variant is still reported, and the message
                // goes into Warnings with the variant name filled in.
                case ErrorCode.IMCMD007_WARN_CANNOT_IMPORT_VALIDATION_ALIASES:
                case ErrorCode.IMCMD007_WARN_CANNOT_IMPORT_FUNCTION_ALIASES:
                case ErrorCode.IMCMD007_WARN_UDF_OBJECT_NOT_FOUND:
                    spaPackageItemImportWarning = new SpaPackageItemImportError<VariantIdentity>();
                    spaPackageItemImportWarning.Identity = new VariantIdentity();
                    spaPackageItemImportWarning.Identity = variant.VariantIdentity;
                    spaPackageItemImportWarning.Warning = new ImportWarningsInfo();
                    spaPackageItemImportWarning.Warning.Warnings = new StringCollection();
                    // The error string is a format with the variant name as its first argument.
                    spaPackageItemImportWarning.Warning.Warnings.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(errorCode), variant.VariantIdentity.Name));
                    spaPackageImportResult.Variants.Add(spaPackageItemImportWarning);
                    break;

                // Every other code is recorded as an error entry on the variant rather than as a
                // warning.
                default:
                    spaPackageItemImportWarning = new SpaPackageItemImportError<VariantIdentity>();
                    spaPackageItemImportWarning.Identity = new VariantIdentity();
                    spaPackageItemImportWarning.Identity = variant.VariantIdentity;
                    spaPackageItemImportWarning.Warning = new ImportWarningsInfo();
                    spaPackageItemImportWarning.Warning.Warnings = new StringCollection();
                    spaPackageItemImportWarning.Error.Errors.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(errorCode), variant.VariantIdentity.Name));
                    spaPackageImportResult.Variants.Add(spaPackageItemImportWarning);
                    break;
            }
        }

        /// <summary>
        /// Method remove the business rules that exist in ASC repository.
        /// </summary>
        ///<param name="packageBusinessRuleCollection"></param>
        ///<param name="businessRuleCollection"></param>
        private void RemoveDuplicateBusinessRules(BusinessRuleCollection packageBusinessRuleCollection, BusinessRuleCollection businessRuleCollection)
        {
            // The loop adds into businessRuleCollection, which acts as the output.
            // packageBusinessRuleCollection itself is not changed.
            foreach (BusinessRule rule in packageBusinessRuleCollection)
            {
                // A rule counts as present only when both Id and Version match. The same Id at
                // another version is still added, and matching package rules are skipped, not
                // merged.
                if (businessRuleCollection.Find(x => x.Identity.Id == rule.Identity.Id && x.Identity.Version == rule.Identity.Version) == null)
                {
                    businessRuleCollection.Add(rule);
                }
            }
        }

        /// <summary>
        /// Method to remove the systems business which exists in ASC.
        /// </summary>
        ///<param name="packageBusinessRules">Business rule to be imported</param>
        private BusinessRuleCollection RemoveSavedBusinessRules(BusinessRuleCollection packageBusinessRules)
        {
            // A new collection is built, so the package collection passed in is left unchanged.
            BusinessRuleCollection businessRules = new BusinessRuleCollection();
            // remove all minor revision business rules.
            foreach (BusinessRule br in packageBusinessRules)
            {
                // The whole-number test keeps major versions and drops minor revisions, so 3.0 is
                // kept and 3.1 is dropped.
                if (br.Identity.Version % 1 == 0)
                {
                    businessRules.Add(br);
                }
            }

            return businessRules;
        }

        /// <summary>
        /// Method to import the cms checklist item.
        /// </summary>
        ///<param name="checklistItem"></param>
        ///<param name="spaPackageImportResult"></param>
        ///<param name="resource"></param>
        ///<param name="importOptions"></param>
        ///<param name="categoryId"></param>
        private void ImportChecklistItem(ChecklistItem checklistItem, SpaPackageImportResult spaPackageImportResult, ResourceIdentity resource, SpaPackageImportOptions importOptions, string categoryId)
        {
            ChecklistReader checklistReader = new ChecklistReader();
            CategoryReader categoryReader = new CategoryReader();

            try
            {
                // An item that already exists under this category is never overwritten here,
                // whatever OverwriteNonVersionedItems says. It is raised as a user error and
                // reported below.
                bool success = checklistReader.DoesChecklistItemExist(checklistItem.Identity, categoryId);
                if (success == true)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ASC0593_CHECKLIST_ITEM_EXISTS, null, checklistItem.Identity.Name);
                }

                // The item is saved only when its category is not among the categories recorded in
                // this import's result. When the category was imported in this package, nothing is
                // saved here.
                int count = spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId);
                if (count == -1)
                {
                    CategoryIdentity categoryIdentity = new CategoryIdentity();
                    categoryIdentity.Id = categoryId;
                    // For a category outside the package, it must already exist in the system.
                    // Otherwise the item is reported as an error rather than saved.
                    if (!categoryReader.CheckCategoryIdExists(categoryIdentity))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ASC0689_CATEGORY_DOES_NOT_EXISTS, null);
                    }
                    importExportHelper.SaveChecklistItem(checklistItem, resource, importOptions.OverwriteNonVersionedItems, spaPackageImportResult);
                }
            }
            catch (UserException userEx)
            {
                var checklist = new SpaPackageItemImportError<ChecklistItemIdentity>();
                checklist.Identity = checklistItem.Identity;
                if (userEx.ErrorCode == ErrorCode.ASC0593_CHECKLIST_ITEM_EXISTS)
                {
                    checklist.Error = new ImportErrorsInfo();
                    checklist.Error.Errors.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ASC0593_CHECKLIST_ITEM_EXISTS), checklistItem.Identity.Name));
                    spaPackageImportResult.ChecklistItems.Add(checklist);
                }
                else if (userEx.ErrorCode == ErrorCode.ASC0689_CATEGORY_DOES_NOT_EXISTS)
                {
                    checklist.Error = new ImportErrorsInfo();
                    checklist.Error.Errors.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ASC0575_CHECKLIST_ITEM_AND_CATEGORY_NAME_EXISTS)));
                    spaPackageImportResult.ChecklistItems.Add(checklist);
                }
                else
                {
                    checklist.Error = new ImportErrorsInfo();
                    // Any other user error is reported with its own message text.
                    checklist.Error.Errors.Add(userEx.Message);
                    spaPackageImportResult.ChecklistItems.Add(checklist);
                }
            }
        }

        #endregion
    }
}
