/*
 * Imports queries, checklist items and templates, field formatters, global field validators and
 * variables from a solution package into the server, one item per call. Each Save method writes
 * its item through a writer or repository. When the server allows solution rollback and the import
 * result carries a rollback log, it then records the item in that log: as new, by identity, so a
 * rollback can delete it, or as modified, by the copy the writer or lookup hands back, so a
 * rollback can restore it. Most failures are caught per item and become error or warning entries
 * on the shared SpaPackageImportResult, so processing continues with the next item. The variable
 * methods either delegate to a variable writer or return their own validation data.
 */
using DalsaTix.Core.Checklists;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Server;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace DalsaTix.Core.ImportExport
{
    /// <summary>
    /// Utility helper class to save global items required during Solutions and SolutionPackage export.
    /// </summary>
    public partial class ImportExportHelper
    {
        /// <summary>
        /// Save query from solution
        /// </summary>
        /// <param name="query"></param>
        /// <param name="resource"></param>
        /// <param name="spaPackageImportResult"></param>
        /// <param name="overwrite"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        public void SaveQuery(Query query, ResourceIdentity resource, SpaPackageImportResult spaPackageImportResult, bool overwrite)
        {
            // A null query or a null import result makes the method return with nothing written
            // and nothing reported, since there is no result to record an error on.
            if (query != null && spaPackageImportResult != null)
            {
                try
                {
                    // The permission list must exist before the Read entries below are appended to
                    // it.
                    if (query.ResourcePermissions == null)
                    {
                        query.ResourcePermissions = new Model.Resources.ResourcePermissionCollection();
                    }
                    // SharedResources must be non-null here, because its Count is read directly.
                    // Each shared resource adds a Read permission on top of any permissions
                    // already present. For example, a query shared with two groups gains two Read
                    // entries, while an unshared query with no permissions gains one Read entry
                    // for its Owner.
                    if (query.SharedResources.Count > 0)
                    {
                        foreach (ResourceIdentity sharedResource in query.SharedResources)
                        {
                            query.ResourcePermissions.Add(new DalsaTix.Core.Model.Resources.ResourcePermission { PermissionType = Model.Enumerations.PermissionType.Read, ResourceIdentity = sharedResource });
                        }
                    }
                    else if (query.SharedResources.Count == 0 && query.ResourcePermissions.Count == 0)
                    {
                        //Check this condition: No share with user and No share with group
                        query.ResourcePermissions.Add(new DalsaTix.Core.Model.Resources.ResourcePermission { PermissionType = Model.Enumerations.PermissionType.Read, ResourceIdentity = query.Owner });
                    }

                    // Permissions are settled before these two calls and before the write. The
                    // query object then carries them both into AddQuery and into any later
                    // UpdateQuery in the overwrite branch.
                    UpdateSystemQuery(query);
                    UpdateQueryWithfunctionalAccess(query);

                    // A new writer is created for each call; no writer state is shared between
                    // items.
                    Queries.QueryWriter queryWriter = new Queries.QueryWriter();
                    // An existing query is expected to surface as a UserException with
                    // QueryAlreadyExists. That code sends control into the overwrite branch of the
                    // handler rather than straight to an error entry.
                    queryWriter.AddQuery(query, resource, true);
                    // Only a freshly added query is logged as new, by identity. Both the
                    // server-wide rollback setting and a present rollback log are required; if
                    // either is missing, nothing is logged.
                    if (Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                    {
                        // InitializeNewItems is called before NewItems is touched, the same
                        // pattern every rollback entry in this file follows.
                        spaPackageImportResult.RollbackLog.InitializeNewItems();
                        spaPackageImportResult.RollbackLog.NewItems.AddUniqueQueries(query.Identity);
                    }
                }
                catch (Common.ErrorHandling.UserException ex)
                {
                    // NoRowsAffectedPerOperation and a failed overwrite update are reported as
                    // import errors. QueryAlreadyExists with overwrite off is skipped without any
                    // entry, and so is any other UserException code.
                    Model.SpaPackages.SpaPackageItemImportError<QueryIdentity> importError = new SpaPackageItemImportError<QueryIdentity>();
                    // Starts false so that only NoRowsAffectedPerOperation sets it. The
                    // QueryAlreadyExists path reports its own update failure inline instead.
                    var addImportError = false;
                    if (ex.ErrorCode == Common.ErrorHandling.ErrorCode.QueryAlreadyExists)
                    {
                        // With overwrite off, the stored query is left as it is and no entry is
                        // added for this query.
                        if (overwrite)
                        {
                            try
                            {
                                Queries.QueryWriter queryWriter = new Queries.QueryWriter();
                                // The value UpdateQuery returns, not the incoming query, goes into
                                // the modified-items log, so a rollback works from what the writer
                                // hands back.
                                var dbquery = queryWriter.UpdateQuery(query, resource, true);

                                if (Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                                {
                                    spaPackageImportResult.RollbackLog.InitializeModifiedItems();
                                    spaPackageImportResult.RollbackLog.ModifiedItems.AddUniqueQueries(dbquery);
                                }
                            }
                            catch (System.Exception updateEx)
                            {
                                // The entry gets a new identity holding only Id and Name. It
                                // carries the update's own message, not the QueryAlreadyExists
                                // message that led here.
                                importError.Identity = new QueryIdentity()
                                {
                                    Id = query.Identity.Id,
                                    Name = query.Identity.Name
                                };
                                // Both the error info and its Errors list are created explicitly
                                // before the message is added.
                                importError.Error = new Model.Processes.ImportErrorsInfo();
                                importError.Error.Errors = new Model.StringCollection();
                                importError.Error.Errors.Add(updateEx.Message);
                                spaPackageImportResult.Queries.Add(importError);
                            }
                        }
                    }
                    else if (ex.ErrorCode == Common.ErrorHandling.ErrorCode.NoRowsAffectedPerOperation)
                    {
                        addImportError = true;
                    }
                    if (addImportError)
                    {
                        // Reached only for NoRowsAffectedPerOperation; the entry records the
                        // UserException's own message under a copied Id and Name.
                        importError.Identity = new QueryIdentity()
                        {
                            Id = query.Identity.Id,
                            Name = query.Identity.Name
                        };
                        importError.Error = new Model.Processes.ImportErrorsInfo();
                        importError.Error.Errors = new Model.StringCollection();
                        importError.Error.Errors.Add(ex.Message);
                        spaPackageImportResult.Queries.Add(importError);
                    }
                }
                catch (System.Exception ex)
                {
                    // Any exception other than UserException is reported here with the query's own
                    // identity object and the exception message. This includes one thrown by the
                    // permission setup or by the rollback log calls after a successful add.
                    Model.SpaPackages.SpaPackageItemImportError<QueryIdentity> importError = new SpaPackageItemImportError<QueryIdentity>();
                    importError.Identity = query.Identity;
                    importError.Error = new Model.Processes.ImportErrorsInfo();
                    importError.Error.Errors.Add(ex.Message);
                    spaPackageImportResult.Queries.Add(importError);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        public void SaveChecklistItem(Model.Checklists.ChecklistItem checklistItem, ResourceIdentity resource, bool overwrite, SpaPackageImportResult spaPackageImportResult)
        {
            // Same guard as SaveQuery: a null item or a null result returns with nothing done.
            if (checklistItem != null && spaPackageImportResult != null)
            {
                try
                {
                    // A new writer is created for each call.
                    ChecklistWriter checklistWriter = new ChecklistWriter();
                    // checklistData starts with only the incoming Id and Name and is passed by
                    // ref. The writer can then fill or replace it, and what it holds after the
                    // call is what the rollback log stores.
                    Model.Checklists.ChecklistItem checklistData = new Model.Checklists.ChecklistItem();
                    checklistData.Identity.Id = checklistItem.Identity.Id;
                    checklistData.Identity.Name = checklistItem.Identity.Name;
                    // The returned validation data tells whether an existing item was updated and
                    // lists any duplicate entries met during the write. The overwrite flag is
                    // passed through unchanged.
                    Model.Processes.ProcessImportItemValidationData importStatus = checklistWriter.AddChecklistItem(checklistItem, resource, true, overwrite, ref checklistData);

                    if (Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                    {
                        // An update logs the ref-filled checklistData as modified so a rollback
                        // can restore it. Otherwise, when an identity is present, that identity is
                        // logged as new so a rollback can delete it.
                        if (importStatus.IsUpdate)
                        {
                            spaPackageImportResult.RollbackLog.InitializeModifiedItems();
                            spaPackageImportResult.RollbackLog.ModifiedItems.AddUniqueChecklistItems(checklistData);
                        }
                        else if (checklistData.Identity != null)
                        {
                            spaPackageImportResult.RollbackLog.InitializeNewItems();
                            spaPackageImportResult.RollbackLog.NewItems.AddUniqueChecklistItems(checklistData.Identity);
                        }
                    }

                    // Duplicates do not fail the item; each one becomes a separate warning entry.
                    // For example, duplicates named X and Y add two entries to ChecklistItems,
                    // with warnings built from the ItemAlreadyExists text and X and Y
                    // respectively.
                    if (importStatus != null && importStatus.DuplicateData != null && importStatus.DuplicateData.Count > 0)
                    {
                        foreach (Model.Processes.ProcessImportDuplicateItem item in importStatus.DuplicateData)
                        {
                            Model.SpaPackages.SpaPackageItemImportError<Model.Checklists.ChecklistItemIdentity> importError = new Model.SpaPackages.SpaPackageItemImportError<Model.Checklists.ChecklistItemIdentity>();
                            // The warning's identity comes from the duplicate entry, not from the
                            // checklist item being imported.
                            importError.Identity = new Model.Checklists.ChecklistItemIdentity()
                            {
                                Id = item.Id,
                                Name = item.Name
                            };
                            importError.Warning = new Model.Processes.ImportWarningsInfo();
                            // The message names each duplicate entry.
                            importError.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, Common.ErrorHandling.ErrorStrings.GetErrorString(Common.ErrorHandling.ErrorCode.ItemAlreadyExists), item.Name));
                            spaPackageImportResult.ChecklistItems.Add(importError);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Every exception, a UserException included, is reported here as an error
                    // under the incoming item's identity with the exception message.
                    Model.SpaPackages.SpaPackageItemImportError<Model.Checklists.ChecklistItemIdentity> importError = new Model.SpaPackages.SpaPackageItemImportError<Model.Checklists.ChecklistItemIdentity>();
                    importError.Identity = checklistItem.Identity;
                    importError.Error = new Model.Processes.ImportErrorsInfo();
                    importError.Error.Errors.Add(ex.Message);
                    spaPackageImportResult.ChecklistItems.Add(importError);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        public void SaveChecklistTemplate(Model.Checklists.ChecklistTemplate checklistTemplate, ResourceIdentity resource, bool overwrite, SpaPackageImportResult spaPackageImportResult)
        {
            // Same guard as the other Save methods: a null template or a null result returns
            // silently.
            if (checklistTemplate != null && spaPackageImportResult != null)
            {
                try
                {
                    ChecklistWriter checklistWriter = new ChecklistWriter();
                    // As with checklist items, this copy goes by ref into the writer and
                    // afterwards becomes the rollback record.
                    Model.Checklists.ChecklistTemplate checklistData = new Model.Checklists.ChecklistTemplate();
                    checklistData.Identity.Id = checklistTemplate.Identity.Id;
                    checklistData.Identity.Name = checklistTemplate.Identity.Name;
                    // The overwrite flag is forwarded, and the returned data decides the rollback
                    // branch and the duplicate warnings below.
                    Model.Processes.ProcessImportItemValidationData importStatus = checklistWriter.AddChecklistTemplate(checklistTemplate, resource, true, overwrite, ref checklistData);

                    if (Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                    {
                        // An update logs the ref-filled template as modified; otherwise its
                        // identity, when present, is logged as new.
                        if (importStatus.IsUpdate)
                        {
                            spaPackageImportResult.RollbackLog.InitializeModifiedItems();
                            spaPackageImportResult.RollbackLog.ModifiedItems.AddUniqueChecklistTemplates(checklistData);
                        }
                        else if (checklistData.Identity != null)
                        {
                            spaPackageImportResult.RollbackLog.InitializeNewItems();
                            spaPackageImportResult.RollbackLog.NewItems.AddUniqueChecklistTemplates(checklistData.Identity);
                        }
                    }
                    // Each duplicate entry becomes its own warning, keyed by the duplicate's Id
                    // and Name.
                    if (importStatus != null && importStatus.DuplicateData != null && importStatus.DuplicateData.Count > 0)
                    {
                        foreach (Model.Processes.ProcessImportDuplicateItem item in importStatus.DuplicateData)
                        {
                            Model.SpaPackages.SpaPackageItemImportError<Model.Checklists.ChecklistTemplateIdentity> importError = new Model.SpaPackages.SpaPackageItemImportError<Model.Checklists.ChecklistTemplateIdentity>();
                            importError.Identity = new Model.Checklists.ChecklistTemplateIdentity()
                            {
                                Id = item.Id,
                                Name = item.Name
                            };
                            importError.Warning = new Model.Processes.ImportWarningsInfo();
                            // Like the checklist item warning, this one names each duplicate
                            // entry.
                            importError.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, Common.ErrorHandling.ErrorStrings.GetErrorString(Common.ErrorHandling.ErrorCode.ItemAlreadyExists), item.Name));
                            // Template warnings and errors go to CheckLists, not to
                            // ChecklistItems.
                            spaPackageImportResult.CheckLists.Add(importError);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Every exception is reported as an error under the incoming template's
                    // identity.
                    Model.SpaPackages.SpaPackageItemImportError<Model.Checklists.ChecklistTemplateIdentity> importError = new Model.SpaPackages.SpaPackageItemImportError<Model.Checklists.ChecklistTemplateIdentity>();
                    importError.Identity = checklistTemplate.Identity;
                    importError.Error = new Model.Processes.ImportErrorsInfo();
                    importError.Error.Errors.Add(ex.Message);
                    spaPackageImportResult.CheckLists.Add(importError);
                }
            }
        }

        /// <summary>
        /// Save fieldFormatter from solution
        /// </summary>
        /// <param name="fieldFormatter"></param>
        /// <param name="overwrite"></param>
        /// <param name="spaPackageImportResult"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        public void SaveFieldFormatter(Model.Capture.Formatting.FieldFormatter fieldFormatter, bool import, bool overwrite, SpaPackageImportResult spaPackageImportResult)
        {
            // A null formatter or a null result returns with nothing written or reported.
            if (fieldFormatter != null && spaPackageImportResult != null)
            {
                try
                {
                    Categories.CategoryReader categoryReader = new Categories.CategoryReader();
                    //Other than Official or local category ids in solution file we are not creating any such categories during spapackage import.
                    if (categoryReader.CheckCategoryIdExists(fieldFormatter.Category) == false)
                    {
                        // A category id the server does not know is replaced with this fixed id,
                        // because categories are not created during import. The change is made on
                        // the caller's object, so it remains visible after the call returns.
                        fieldFormatter.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                    }

                    // originalFormatter starts with only the incoming identity and is passed by
                    // ref into AddFieldFormatter. What the writer leaves in it decides new versus
                    // modified below.
                    Model.Capture.Formatting.FieldFormatter originalFormatter = new Model.Capture.Formatting.FieldFormatter();
                    originalFormatter.Identity = fieldFormatter.Identity;

                    ServerWriter serverWriter = new ServerWriter();
                    // The import and overwrite flags pass through unchanged; an existing formatter
                    // is expected to surface as a UserException when the writer refuses it.
                    serverWriter.AddFieldFormatter(fieldFormatter, import, overwrite, ref originalFormatter);
                    if (Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                    {
                        if (originalFormatter.Category != null) // Not a new one, we need to restore the old copy
                        {
                            // The ref copy left by the writer is what gets logged for restoring.
                            spaPackageImportResult.RollbackLog.InitializeModifiedItems();
                            spaPackageImportResult.RollbackLog.ModifiedItems.AddUniqueFieldFormatter(originalFormatter);

                        }
                        else
                        {
                            // A new formatter is logged by originalFormatter's identity, which
                            // began as the incoming identity unless the writer replaced it.
                            spaPackageImportResult.RollbackLog.InitializeNewItems();
                            spaPackageImportResult.RollbackLog.NewItems.AddUniqueFieldFormatter(originalFormatter.Identity); //This is a new one simply delete it
                        }
                    }
                }
                //Case where server throws error to indicate that formatter already exists in the system.
                catch (Common.ErrorHandling.UserException ex)
                {
                    Model.SpaPackages.SpaPackageItemImportError<Model.Capture.Formatting.FormatterIdentity> importError = new Model.SpaPackages.SpaPackageItemImportError<Model.Capture.Formatting.FormatterIdentity>();
                    // The entry is built before the error code is checked, but it is added to the
                    // result only on the branch below.
                    importError.Identity = new Model.Capture.Formatting.FormatterIdentity()
                    {
                        Id = fieldFormatter.Identity.Id,
                        Name = fieldFormatter.Identity.Name
                    };
                    // Only FormatterAlreadyExists is reported, using the generic ItemAlreadyExists
                    // text filled with the formatter name. Any other UserException code leaves no
                    // entry at all.
                    if (ex.ErrorCode == Common.ErrorHandling.ErrorCode.FormatterAlreadyExists)
                    {
                        importError.Error = new Model.Processes.ImportErrorsInfo();
                        importError.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, Common.ErrorHandling.ErrorStrings.GetErrorString(Common.ErrorHandling.ErrorCode.ItemAlreadyExists), fieldFormatter.Identity.Name));
                        spaPackageImportResult.Formatters.Add(importError);
                    }
                }
                catch (System.Exception ex)
                {
                    // Any other exception is reported with a copied Id and Name and the exception
                    // message.
                    Model.SpaPackages.SpaPackageItemImportError<Model.Capture.Formatting.FormatterIdentity> importError = new Model.SpaPackages.SpaPackageItemImportError<Model.Capture.Formatting.FormatterIdentity>();
                    importError.Identity = new Model.Capture.Formatting.FormatterIdentity()
                    {
                        Id = fieldFormatter.Identity.Id,
                        Name = fieldFormatter.Identity.Name
                    };
                    importError.Error = new Model.Processes.ImportErrorsInfo();
                    importError.Error.Errors.Add(ex.Message);
                    spaPackageImportResult.Formatters.Add(importError);
                }
            }
        }

        /// <summary>
        /// Save global field validator from solution
        /// </summary>
        /// <param name="globalFieldValidator"></param>
        /// <param name="import"></param>
        /// <param name="overwrite"></param>
        /// <param name="spaPackageImportResult"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK")]
        public void SaveGlobalFieldValidator(Model.Capture.Validation.GlobalFieldValidator globalFieldValidator, bool import, bool overwrite, SpaPackageImportResult spaPackageImportResult)
        {
            // Unlike the other Save methods, null arguments are checked through ArgumentValidator,
            // outside the try. Whatever it raises reaches the caller instead of becoming an import
            // entry.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("globalFieldValidator", globalFieldValidator);
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);
            try
            {
                Categories.CategoryReader categoryReader = new Categories.CategoryReader();
                //Other than Official or local category ids in solution file we are not creating any such categories during spapackage import.
                if (categoryReader.CheckCategoryIdExists(globalFieldValidator.Category) == false)
                {
                    // As for formatters, an unknown category id is overwritten in place with this
                    // fixed id, since no categories are created during import.
                    globalFieldValidator.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                }

                // This copy starts with the incoming identity and goes by ref into
                // AddFieldValidator. Its Category afterwards tells an existing validator from a
                // new one.
                Model.Capture.Validation.GlobalFieldValidator originalValidator = new Model.Capture.Validation.GlobalFieldValidator();
                originalValidator.Identity = globalFieldValidator.Identity;

                ServerWriter serverWriter = new ServerWriter();
                // The import and overwrite flags are forwarded unchanged.
                serverWriter.AddFieldValidator(globalFieldValidator, import, overwrite, ref originalValidator);
                if (Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                {
                    if (originalValidator.Category != null) // Not a new one, we need to restore the old copy
                    {
                        spaPackageImportResult.RollbackLog.InitializeModifiedItems();
                        spaPackageImportResult.RollbackLog.ModifiedItems.AddUniqueFieldValidator(originalValidator);

                    }
                    else
                    {
                        spaPackageImportResult.RollbackLog.InitializeNewItems();
                        // Unlike the formatter method, the new-item log uses the incoming
                        // validator's identity, not the ref copy's.
                        spaPackageImportResult.RollbackLog.NewItems.AddUniqueFieldValidator(globalFieldValidator.Identity); //This is a new one simply delete it
                    }
                }
            }
            //Case where server throws error to indicate that validator already exists in the system.
            catch (Common.ErrorHandling.UserException ex)
            {
                Model.SpaPackages.SpaPackageItemImportError<Model.Capture.Validation.ValidatorIdentity> importError = new Model.SpaPackages.SpaPackageItemImportError<Model.Capture.Validation.ValidatorIdentity>();
                // The entry is prepared for every UserException, but it is added only for
                // ValidatorAlreadyExists.
                importError.Identity = new Model.Capture.Validation.ValidatorIdentity()
                {
                    Id = globalFieldValidator.Identity.Id,
                    Name = globalFieldValidator.Identity.Name
                };
                // Only ValidatorAlreadyExists is reported, with the ItemAlreadyExists text and the
                // validator name; other UserException codes add nothing.
                if (ex.ErrorCode == Common.ErrorHandling.ErrorCode.ValidatorAlreadyExists)
                {
                    importError.Error = new Model.Processes.ImportErrorsInfo();
                    importError.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, Common.ErrorHandling.ErrorStrings.GetErrorString(Common.ErrorHandling.ErrorCode.ItemAlreadyExists), globalFieldValidator.Identity.Name));
                    spaPackageImportResult.FieldValidators.Add(importError);
                }
            }
            catch (System.Exception ex)
            {
                // Any other exception is reported with a copied Id and Name and the exception
                // message under FieldValidators.
                Model.SpaPackages.SpaPackageItemImportError<Model.Capture.Validation.ValidatorIdentity> importError = new Model.SpaPackages.SpaPackageItemImportError<Model.Capture.Validation.ValidatorIdentity>();
                importError.Identity = new Model.Capture.Validation.ValidatorIdentity()
                {
                    Id = globalFieldValidator.Identity.Id,
                    Name = globalFieldValidator.Identity.Name
                };
                importError.Error = new Model.Processes.ImportErrorsInfo();
                importError.Error.Errors.Add(ex.Message);
                spaPackageImportResult.FieldValidators.Add(importError);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Based on the Overwrite flag we update the Server Variable value during spapackage import")]
        public Model.Variables.VariableSummaryCollection SaveServerVariables(Model.Processes.ProcessIdentity processIdentity, Model.Variables.VariableCollection serverVariables, bool overwrite = false, Model.SpaPackages.SpaPackageImportResult spaPackageImportResult = null)
        {
            // Delegates to AddServerVariables with isImport fixed to true. The overwrite flag and
            // the import result pass through, and the writer's summary is returned unchanged.
            var vr = new DalsaTix.Core.Variables.VariableWriter();
            var resultSummary = vr.AddServerVariables(processIdentity, serverVariables, isImport: true, overwrite: overwrite, spaPackageImportResult: spaPackageImportResult);
            return resultSummary;
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        public Model.Variables.VariableSummaryCollection SaveExpressionVariables(Model.Processes.ProcessIdentity processIdentity, DalsaTix.Core.Model.Variables.VariableCollection serverExpressionVariables, bool overwrite = false, Model.SpaPackages.SpaPackageImportResult spaPackageImportResult = null)
        {
            // Same delegation as for server variables, but through
            // AddServerXmlExpressionVariables; isImport is fixed to true and the summary is
            // returned unchanged.
            var vr = new DalsaTix.Core.Variables.VariableWriter();
            var resultSummary = vr.AddServerXmlExpressionVariables(processIdentity, serverExpressionVariables, isImport: true, overwrite: overwrite, spaPackageImportResult: spaPackageImportResult);
            return resultSummary;
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        public Model.Processes.ProcessImportItemValidationData SaveGlobalVariables(DalsaTix.Core.Model.Variables.SessionVariableCollection globalVariables, bool overwrite, bool isSpaPackageImport, bool overwriteGlobalVariable = false, Model.SpaPackages.SpaPackageImportResult spaPackageImportResult = null)
        {
            // Collects per-variable failures during package imports. It is returned in every
            // completed case; when globalVariables is null, nothing is added to it.
            Model.Processes.ProcessImportItemValidationData validationData = new Model.Processes.ProcessImportItemValidationData();

            // One repository instance serves every variable in the loop.
            var variableRepository = DalsaTix.Core.Model.Factories.RepositoryFactory.CreateVariableRepository();

            // Without an import result there is no rollback log, so nothing is logged, whatever
            // the server setting says.
            var rollbackLog = spaPackageImportResult != null ? spaPackageImportResult.RollbackLog : null;

            if (globalVariables != null)
            {
                foreach (Model.Variables.SessionVariable sessionVariable in globalVariables)
                {
                    // Declared outside the try so the UserException handler can log it. It stays
                    // null if the lookup itself threw.
                    Model.Variables.SessionVariable originalValue = null;
                    try
                    {
                        originalValue = variableRepository.GetSessionVariableByName(sessionVariable.Identity);
                        // The lookup decides between add and update. A missing variable is added
                        // and logged as new by identity. An existing one is updated only when
                        // overwriteGlobalVariable is set, and the value read before the update is
                        // logged as modified.
                        if (originalValue == null)
                        {
                            variableRepository.AddSessionVariable(sessionVariable, true);
                            if (DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && rollbackLog != null)
                            {
                                rollbackLog.InitializeNewItems();
                                rollbackLog.NewItems.AddUniqueSessionVariable(sessionVariable.Identity);
                            }
                        }
                        else
                        {
                            // With overwriteGlobalVariable false, an existing variable is left
                            // untouched, but the forms date below is still updated.
                            if (overwriteGlobalVariable)
                            {
                                variableRepository.UpdateSessionVariable(sessionVariable, true);
                                if (DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && rollbackLog != null)
                                {
                                    rollbackLog.InitializeModifiedItems();
                                    rollbackLog.ModifiedItems.AddUniqueSessionVariable(originalValue);
                                }
                            }
                        }
                        // Runs once for every variable that gets through the try, even when
                        // nothing was written. For example, three variables that all exist, with
                        // overwriteGlobalVariable off, still trigger three calls.
                        new ServerWriter().UpdateFormsInternalLastModifiedDate();
                    }
                    catch (DalsaTix.Common.ErrorHandling.UserException ex)
                    {
                        // SessionVariableAlreadyExists is governed by the overwrite flag, not by
                        // overwriteGlobalVariable. Any other UserException code skips the variable
                        // without a record in validationData.
                        if (ex.ErrorCode == DalsaTix.Common.ErrorHandling.ErrorCode.SessionVariableAlreadyExists)
                        {
                            if (overwrite)
                            {
                                // This update and the calls after it run inside the handler, so an
                                // exception they throw leaves the method rather than being
                                // recorded.
                                variableRepository.UpdateSessionVariable(sessionVariable, true);
                                if (DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && rollbackLog != null)
                                {
                                    rollbackLog.InitializeModifiedItems();
                                    rollbackLog.ModifiedItems.AddUniqueSessionVariable(originalValue);
                                }
                                new ServerWriter().UpdateFormsInternalLastModifiedDate();
                            }
                        }
                        // Moves on to the next variable; no UserException adds anything to
                        // validationData.
                        continue;
                    }
                    catch (System.Exception ex)
                    {
                        //CCSR-35046/CCSR-35340 - Changed exception handling - won't process rest of the solution/package items when exception caught
                        if (isSpaPackageImport)
                        {
                            //collect failed variables
                            Model.Processes.ImportErrorDetails errorDetails = new Model.Processes.ImportErrorDetails();
                            // For package imports, the failure is recorded with the Id formatted
                            // invariantly, the Name and the message, and the loop continues. For
                            // example, one failing variable out of five yields one error detail
                            // while the other four are still processed.
                            errorDetails.Id = sessionVariable.Identity.Id.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            errorDetails.Name = sessionVariable.Identity.Name;
                            errorDetails.Error = ex.Message;
                            validationData.ImportErrorDetailsCollection.Add(errorDetails);
                            continue;
                        }
                        else
                        {
                            // Outside package imports, the first such failure is rethrown with its
                            // original stack, and the remaining variables are not processed.
                            throw;
                        }
                    }
                }
            }
            // Callers read ImportErrorDetailsCollection on this result to learn which variables
            // failed; successful adds and updates leave no trace in it.
            return validationData;
        }
    }
}
