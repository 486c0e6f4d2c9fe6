/*
 * Imports exported definitions of many kinds (business alerts, events and targets, lookups, custom
 * service groups and services, entity definitions, .NET references and data models) by handing
 * each to a reader or writer. Most Save and Add methods catch failures and report them through a
 * shared SpaPackageImportResult, adding one entry per item to the collection for that kind: an
 * Error holding the exception message, or a Warning built from an error-code string when the
 * writer reports duplicates. When the server setting AllowSolutionRollback is on and a rollback
 * log is present, each successful save records either the new item's identity or the prior state
 * of an overwritten item. The alert, event and target paths instead call ImportAlert, ImportEvent
 * and ImportTarget with a local rollback log that starts as null and is dropped afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.CustomActivityType;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Rules;
using DalsaTix.Core.Server;
using DalsaTix.Core.SourceControl;

namespace DalsaTix.Core.ImportExport
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ImportExportHelper
    {
        private RuleUpgrader ruleUpgrader = new RuleUpgrader();
        /// <summary>
        /// Starts as a fresh instance, so reading DatabaseVersionInfo before any assignment gives
        /// an empty object rather than null; the setter stores whatever it is given without a
        /// check.
        /// </summary>
        private ProductVersionInfo databaseVersionInfo = new ProductVersionInfo();

        #region Constructor
        public ImportExportHelper() { }
        #endregion

        #region ProductVersionInfo
        public ProductVersionInfo DatabaseVersionInfo { get { return this.databaseVersionInfo; } set { databaseVersionInfo = value; } }
        #endregion
        #region Business Alert
        /// <summary>
        /// Validates that xml has text, then picks between a single export and a collection.
        /// Entries without AlertDefinitionData are skipped, and if nothing is imported a new empty
        /// ImportAlertsResult is returned. In the collection case each imported entry replaces
        /// result, so with three alert entries only the third entry's result reaches the caller.
        /// </summary>
        public ImportAlertsResult ImportBusinessAlert(string sessionId, string xml, bool overwrite, ExportedProcessCollection exportedProcessCollection, bool importAlertAssociatedProcesses)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace(nameof(xml), xml);
            ImportAlertsResult result = new ImportAlertsResult();
            // This is a plain substring test on the raw text, not a parse. Any occurrence of the
            // collection root name anywhere in the XML sends it down the collection branch.
            if (!xml.Contains("ArrayOfExportTargetsAndEvents"))
            {
                ExportTargetsAndEvents exportTargetsAndEvents = XmlConverter.ConvertFromXml(xml, typeof(ExportTargetsAndEvents)) as ExportTargetsAndEvents;
                if (exportTargetsAndEvents.AlertDefinitionData != null)
                {
                    // A fresh null log is passed by ref for each import and discarded afterwards,
                    // so nothing ImportAlert writes into it is kept by this method.
                    RollbackLog rollbackLog = null;
                    result = this.ImportAlert(sessionId, exportTargetsAndEvents, overwrite, exportedProcessCollection, importAlertAssociatedProcesses, ref rollbackLog);
                }
            }
            else
            {
                ExportTargetsAndEventsCollection exportTargetsAndEventsCollection = XmlConverter.ConvertFromXml(xml, typeof(ExportTargetsAndEventsCollection)) as ExportTargetsAndEventsCollection;
                foreach (ExportTargetsAndEvents exportTargetsAndEvents in exportTargetsAndEventsCollection)
                {
                    if (exportTargetsAndEvents.AlertDefinitionData != null)
                    {
                        RollbackLog rollbackLog = null;
                        result = this.ImportAlert(sessionId, exportTargetsAndEvents, overwrite, exportedProcessCollection, importAlertAssociatedProcesses, ref rollbackLog);
                    }
                }
            }
            return result;
        }
        #endregion

        #region Business Event
        /// <summary>
        /// Returns null when the event imports successfully. On failure it returns an
        /// ImportErrorsInfo whose Errors list holds the event's name. An event whose XML yields no
        /// Identity or no Identity.Id counts as a failure without ImportEvent being called.
        /// </summary>
        public ImportErrorsInfo ImportBusinessEvent(string sessionId, string xml, bool overwrite)
        {
            ImportErrorsInfo importErrorsInfo = null;
            bool flag = false;
            EventDefinition eventDefinition = new EventDefinition();
            // The XML string is wrapped and loaded into a new, empty EventDefinition, so any field
            // the XML lacks keeps its default value.
            XmlData xml2 = new XmlData(xml);
            eventDefinition.ConvertFromXml(xml2);
            if (eventDefinition != null && eventDefinition.Identity != null && eventDefinition.Identity.Id != null)
            {
                RollbackLog rollbackLog = null;
                flag = this.ImportEvent(sessionId, eventDefinition, overwrite, ref rollbackLog);
            }
            else
            {
                flag = false;
            }
            if (!flag)
            {
                importErrorsInfo = new ImportErrorsInfo();
                if (eventDefinition != null)
                {
                    importErrorsInfo.Errors.Add(eventDefinition.Name);
                }
            }
            return importErrorsInfo;
        }
        #endregion

        #region Business Target
        /// <summary>
        /// Returns null both for a successful import and for a null exportTargetsAndEvents, so
        /// callers cannot tell those two cases apart. A missing TargetDefinition gives an
        /// ImportErrorsInfo with an empty Errors list, because there is no name to report.
        /// </summary>
        public ImportErrorsInfo ImportBusinessTarget(string sessionId, ExportTargetsAndEvents exportTargetsAndEvents, bool overwrite)
        {
            bool bSuccess = false;
            ImportErrorsInfo importErrorsInfo = null;
            if (exportTargetsAndEvents != null)
            {
                if (exportTargetsAndEvents.TargetDefinition != null)
                {
                    // The target's GeneratedSql is blanked before import, so ImportTarget always
                    // receives the target without the exported SQL text.
                    exportTargetsAndEvents.TargetDefinition.GeneratedSql = string.Empty;
                    RollbackLog rollbackLog = null;
                    bSuccess = this.ImportTarget(sessionId, exportTargetsAndEvents, overwrite, ref rollbackLog);
                }
                else
                {
                    bSuccess = false;
                }
                if (!bSuccess)
                {
                    importErrorsInfo = new ImportErrorsInfo();
                    if (exportTargetsAndEvents.TargetDefinition != null)
                    {
                        // The failure entry is the target's Identity.Name, which matches what the
                        // caller sees in the export.
                        importErrorsInfo.Errors.Add(exportTargetsAndEvents.TargetDefinition.Identity.Name);
                    }
                }
            }
            return importErrorsInfo;
        }
        #endregion

        #region Lookups And Lookup Items
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        public ProcessImportItemValidationData SaveLookup(Lookup lookup, ResourceIdentity resource, bool overwrite, bool isFromImport, SpaPackageImportResult spaPackageImportResult)
        {
            ProcessImportItemValidationData lookupError = null;
            if (lookup != null && spaPackageImportResult != null)
            {
                try
                {
                    ServerWriter sWriter = new ServerWriter();
                    // previousLookupData is seeded with the incoming id and name and passed by
                    // ref, so AddLookup can fill in the stored state it replaces. The rollback
                    // entry below relies on that filled-in copy.
                    Lookup previousLookupData = new Lookup();
                    previousLookupData.Identity.Id = lookup.Identity.Id;
                    previousLookupData.Identity.Name = lookup.Identity.Name;
                    lookupError = sWriter.AddLookup(lookup, resource, isFromImport, overwrite, ref previousLookupData);
                    // For an update, the prior lookup is stored in ModifiedItems so it can be
                    // restored. For a new lookup, only its identity goes to NewItems so it can be
                    // removed. Each Initialize call comes right before the add it prepares.
                    if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                    {
                        if (lookupError.IsUpdate)
                        {
                            spaPackageImportResult.RollbackLog.InitializeModifiedItems();
                            spaPackageImportResult.RollbackLog.ModifiedItems.AddUniqueLookups(previousLookupData);
                        }
                        else if (previousLookupData.Identity != null)
                        {
                            spaPackageImportResult.RollbackLog.InitializeNewItems();
                            spaPackageImportResult.RollbackLog.NewItems.AddUniqueLookups(previousLookupData.Identity);
                        }
                    }
                    // Each duplicate value the writer reports becomes its own warning entry, all
                    // carrying the same lookup identity. With two duplicate values, two warnings
                    // naming those values are added.
                    if (lookupError?.DuplicateData != null && lookupError.DuplicateData.Count > 0)
                    {
                        foreach (ProcessImportDuplicateItem processImportDuplicate in lookupError.DuplicateData)
                        {
                            SpaPackageItemImportError<LookupIdentity> lookupImportError = new SpaPackageItemImportError<LookupIdentity>();
                            lookupImportError.Identity = lookup.Identity;
                            lookupImportError.Warning = new ImportWarningsInfo();
                            lookupImportError.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.INFO_PROCESSEXCHANGE_IMPORT_IGNORE_OR_OVERWRITE_LOOKUP_VALUE), processImportDuplicate.Name));
                            spaPackageImportResult.Lookups.Add(lookupImportError);
                        }
                    }
                }
                catch (System.Exception expError)
                {
                    SpaPackageItemImportError<LookupIdentity> lookupImportError = new SpaPackageItemImportError<LookupIdentity>();
                    lookupImportError.Identity = lookup.Identity;
                    lookupImportError.Error = new ImportErrorsInfo();
                    lookupImportError.Error.Errors.Add(expError.Message);
                    spaPackageImportResult.Lookups.Add(lookupImportError);
                }
            }
            return lookupError;
        }
        #endregion

        #region CustomServiceGroup Import/Export

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "This is required as agreed with Arch team")]
        public void SaveCustomServiceGroup(ResourceIdentity resource,
             CustomServiceGroup customServiceGroup,
             SpaPackageImportResult spaPackageImportResult, ref Dictionary<CustomServiceGroup, CustomServiceGroup> customServiceGroups, bool overwrite = false)
        {
            ArgumentValidator.ValidateForNotNull(nameof(customServiceGroup), customServiceGroup);
            ArgumentValidator.ValidateForNotNull(nameof(spaPackageImportResult), spaPackageImportResult);
            try
            {
                CustomActivityTypeWriter customActivityTypeWriter = new CustomActivityTypeWriter();
                ProcessImportItemValidationData processImportItemValidationData = customActivityTypeWriter.ImportCustomServiceGroup(customServiceGroup, resource, ref customServiceGroups, overwrite);
                if (processImportItemValidationData.DuplicateData != null && processImportItemValidationData.DuplicateData.Count > 0)
                {
                    foreach (ProcessImportDuplicateItem processImportDuplicate in processImportItemValidationData.DuplicateData)
                    {
                        SpaPackageItemImportError<CustomServiceGroupIdentity> duplicateCustomServiceGroup = new SpaPackageItemImportError<CustomServiceGroupIdentity>();
                        duplicateCustomServiceGroup.Identity = customServiceGroup.Identity;
                        // A name clash gets a plain duplicate-name warning. Any other duplicate is
                        // marked CustomServiceGroupOverwriteWarning and names the clashing item,
                        // which lets it be told apart from a name clash.
                        if (processImportDuplicate.IsDuplicateName)
                        {
                            duplicateCustomServiceGroup.Warning = new ImportWarningsInfo();
                            duplicateCustomServiceGroup.Warning.Warnings.Add(ErrorStrings.GetErrorString(ErrorCode.ERRMSG_PROCESSEXCHANGE_IMPORT_DUPLICATE_NAME_CUSTOMSERVICE));
                            spaPackageImportResult.CustomServiceGroups.Add(duplicateCustomServiceGroup);
                        }
                        else
                        {
                            duplicateCustomServiceGroup.Warning = new ImportWarningsInfo();
                            duplicateCustomServiceGroup.Warning.ImportWarningType = ImportWarningType.CustomServiceGroupOverwriteWarning;
                            duplicateCustomServiceGroup.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.INFO_PROCESSEXCHANGE_IMPORT_IGNORE_OR_OVERWRITE_LOOKUP_VALUE), processImportDuplicate.Name));
                            spaPackageImportResult.CustomServiceGroups.Add(duplicateCustomServiceGroup);
                        }
                    }
                }
                else if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                {
                    spaPackageImportResult.RollbackLog.InitializeNewItems();
                    spaPackageImportResult.RollbackLog.NewItems.AddUniqueCustomServiceGroup(customServiceGroup.Identity);
                }
            }
            catch (System.Exception expError)
            {
                SpaPackageItemImportError<CustomServiceGroupIdentity> errorcustomServiceGroup = new SpaPackageItemImportError<CustomServiceGroupIdentity>();
                errorcustomServiceGroup.Identity = customServiceGroup.Identity;
                errorcustomServiceGroup.Error = new ImportErrorsInfo();
                errorcustomServiceGroup.Error.Errors.Add(expError.Message);
                spaPackageImportResult.CustomServiceGroups.Add(errorcustomServiceGroup);
            }
        }
        #endregion

        #region CustomService Import/Export
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        public void SaveCustomService(ResourceIdentity resource,
            CustomService customService,
            SpaPackageImportResult spaPackageImportResult, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull(nameof(customService), customService);
            ArgumentValidator.ValidateForNotNull(nameof(spaPackageImportResult), spaPackageImportResult);
            try
            {
                RollbackLog rollbackLog = spaPackageImportResult.RollbackLog;
                bool allowSolutionRollback = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback;
                CustomActivityTypeWriter customActivityTypeWriter = new CustomActivityTypeWriter();
                ProcessImportItemValidationData processImportItemValidationData = customActivityTypeWriter.AddCustomService(customService, resource, isImport);
                if (processImportItemValidationData.DuplicateData != null && processImportItemValidationData.DuplicateData.Count > 0)
                {
                    foreach (ProcessImportDuplicateItem processImportDuplicate in processImportItemValidationData.DuplicateData)
                    {
                        SpaPackageItemImportError<CustomServiceIdentity> duplicateCustomService = new SpaPackageItemImportError<CustomServiceIdentity>();
                        duplicateCustomService.Identity = customService.Identity;
                        if (processImportDuplicate.IsDuplicateName)
                        {
                            duplicateCustomService.Warning = new ImportWarningsInfo();
                            duplicateCustomService.Warning.Warnings.Add(ErrorStrings.GetErrorString(ErrorCode.ERRMSG_PROCESSEXCHANGE_IMPORT_DUPLICATE_NAME_CUSTOMSERVICE));
                            spaPackageImportResult.CustomServices.Add(duplicateCustomService);
                        }
                        else
                        {
                            duplicateCustomService.Warning = new ImportWarningsInfo();
                            // The overwrite warning type lets the duplicate be treated separately
                            // from the name-clash case above, which has no ImportWarningType set.
                            duplicateCustomService.Warning.ImportWarningType = ImportWarningType.CustomServiceOverwriteWarning;
                            duplicateCustomService.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.INFO_PROCESSEXCHANGE_IMPORT_IGNORE_OR_OVERWRITE_LOOKUP_VALUE), processImportDuplicate.Name));
                            spaPackageImportResult.CustomServices.Add(duplicateCustomService);
                        }
                    }
                }
                else if (allowSolutionRollback && rollbackLog != null)
                {
                    rollbackLog.InitializeNewItems();
                    rollbackLog.NewItems.AddUniqueCustomService(customService.Identity);
                }
            }
            catch (System.Exception expError)
            {
                SpaPackageItemImportError<CustomServiceIdentity> errorcustomService = new SpaPackageItemImportError<CustomServiceIdentity>();
                errorcustomService.Identity = customService.Identity;
                errorcustomService.Error = new ImportErrorsInfo();
                errorcustomService.Error.Errors.Add(expError.Message);
                spaPackageImportResult.CustomServices.Add(errorcustomService);
            }
        }
        #endregion

        #region Entity Definitions
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        public void AddEntityDefinition(SPPEntityDefinition entityDefinition,
            ResourceIdentity resource, bool overwrite, bool isFromImport, SpaPackageImportResult spaPackageImportResult)
        {
            if (entityDefinition != null && spaPackageImportResult != null)
            {
                try
                {
                    ServerWriter sWriter = new ServerWriter();
                    sWriter.AddEntityDefinition(entityDefinition, resource, isFromImport, overwrite, DataFormat.None, false);
                }
                catch (System.Exception expError)
                {
                    SpaPackageItemImportError<SPPEntityDefinitionIdentity> definitionError = new SpaPackageItemImportError<SPPEntityDefinitionIdentity>();
                    definitionError.Identity = entityDefinition.Identity;
                    definitionError.Error = new ImportErrorsInfo();
                    definitionError.Error.Errors.Add(expError.Message);
                    spaPackageImportResult.Entities.Add(definitionError);
                }
            }
        }
        #endregion

        #region Reference Type
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "Required to pass rollbackLog as ref parameter.")]
        public void SaveReferences(DotNetReferenceCollection dotNetReferenceCollection, bool raisePrimaryKeyError, ref RollbackLog rollbackLog)
        {
            ServerWriter sWriter = new ServerWriter();
            sWriter.AddDotNetReferences(dotNetReferenceCollection, raisePrimaryKeyError, true);
            if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && rollbackLog != null)
            {
                rollbackLog.InitializeNewItems();
                rollbackLog.NewItems.AddUniqueDotNetReferences(dotNetReferenceCollection);
            }
        }
        #endregion

        #region Data Model
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "required")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "required")]
        public void SaveDataModel(Model.Server.DataModel dataModel, SpaPackageImportResult spaPackageImportResult,ref SpaPackageImportExportData spaPackageImportExportData)
        {
            ArgumentValidator.ValidateForNotNull(nameof(spaPackageImportExportData), spaPackageImportExportData);
            if (dataModel != null && spaPackageImportResult != null)
            {
                DataModelWriter dataModelWriter = new DataModelWriter();
                try
                {
                    bool isCheckedOut = false;
                    if (dataModel.Status == DataModelStatus.CheckedOut)
                    {
                        isCheckedOut = true;
                    }
                    // The lock holder comes from source control when it is enabled, and otherwise
                    // from the data model store. Either way it overwrites any LockedBy value
                    // carried in the imported model.
                    if (GlobalSettings.isSourceControlEnabled)
                    {
                        SourceControlItemIdentity dataModelIdentity = new SourceControlItemIdentity();
                        dataModelIdentity.Id = dataModel.Identity.Id;
                        ResourceIdentity lockedBy = new SourceControlReader().GetItemCheckedOutToResourceDetails(dataModelIdentity);
                        dataModel.LockedBy = lockedBy;
                    }
                    else
                    {
                        ResourceIdentity lockedBy = new DataModelReader().GetDataModelLockedByUser(dataModel.Identity);
                        dataModel.LockedBy = lockedBy;
                    }
                    // The identity the writer returns, rather than the incoming one, is what the
                    // rollback log records as a new item.
                    DataModelIdentity dataModelIdentityForSaveDataModel = dataModelWriter.SaveDataModel(dataModel, isCheckedOut, false);
                    if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                    {
                        spaPackageImportResult.RollbackLog.InitializeNewItems();
                        spaPackageImportResult.RollbackLog.NewItems.AddUniqueDataModels(dataModelIdentityForSaveDataModel);
                    }
                }
                catch (System.Exception expError)
                {
                    SpaPackageItemImportError<DataModelIdentity> errorDataModel = new SpaPackageItemImportError<DataModelIdentity>();
                    errorDataModel.Identity = dataModel.Identity;
                    // Only a UserException with one of these two codes is mapped to a fixed
                    // message. Every other exception, including a UserException with a different
                    // code, falls through to its raw message.
                    UserException userException = expError as UserException;
                    // A save warning is reported as an ignore-or-overwrite warning that names the
                    // data model, and not as an error.
                    if (userException != null && userException.ErrorCode == ErrorCode.ERRMSG_DATAMODEL_SAVE_WARNING)
                    {
                        errorDataModel.Warning = new ImportWarningsInfo();
                        errorDataModel.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.INFO_PROCESSEXCHANGE_IMPORT_IGNORE_OR_OVERWRITE_LOOKUP_VALUE), errorDataModel.Identity.Name));
                        spaPackageImportResult.DataModels.Add(errorDataModel);
                    }
                    else if (userException != null && userException.ErrorCode == ErrorCode.ERRMSG_DATAMODEL_SAVE_DATASTORE_WARNING)
                    {
                        errorDataModel.Error = new ImportErrorsInfo();
                        errorDataModel.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ERRMSG_PROCESSEXCHANGE_IMPORT_DATAMODEL_DATASTORE_SAVE_ERROR), errorDataModel.Identity.Name));
                        spaPackageImportResult.DataModels.Add(errorDataModel);
                    }
                    else
                    {
                        errorDataModel.Error = new ImportErrorsInfo();
                        errorDataModel.Error.Errors.Add(expError.Message);
                        spaPackageImportResult.DataModels.Add(errorDataModel);
                    }
                }
            }
        }
        #endregion
    }
}
