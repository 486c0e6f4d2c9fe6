/*
 * Server-side write operations that validate their arguments and then delegate to repositories
 * obtained from RepositoryFactory, usually inside a TransactionScope from TransactionFactory that
 * is completed only after the repository call returns. The protected-delete methods for forms,
 * form templates, business rules and processes first take or reuse the caller's lock on the item.
 * They turn a lock conflict into an "another user in session" error, ask the server repository
 * whether deletion is allowed, and only then delete. Business-rule deletion also relies on a scan
 * of current capture document groups and folder types for validators that reference the rule.
 * Custom-service deletion checks process and form references and running jobs, and the remaining
 * note, rendition, text code, tag, setting, allocation rule, note type and navigation menu methods
 * each wrap one repository call in a transaction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.CustomActivityType;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.Capture;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Server.TextCodes;

namespace DalsaTix.Core.Server
{
    /// <summary>
    /// Defines the server Writer methods
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "For now it is ok")]
    public partial class ServerWriter
    {
        #region public methods
        
        /// <summary>
        /// Deletes the form based on the form identity.
        /// </summary>
        /// <param name="userIdentity">ResourceIdentity</param>
        /// <param name="formIdentity">Form Identity</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needed")]
        public void DeleteProtectedForm(ResourceIdentity userIdentity, FormIdentity formIdentity)
        {
            // Both identity objects and their Id strings must be present; these checks run before
            // any repository is created, so bad input fails without touching storage.
            ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("userIdentity Id", userIdentity.Id);
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formIdentity", formIdentity.Id);

            // Lock acquisition, the protection check and both deletes share this scope; any
            // exception thrown inside it skips Complete, so the scope is disposed uncompleted and
            // its transaction rolls back.
            using (TransactionScope parentTransaction = TransactionFactory.CreateTransaction())
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
                // IsFormLocked returns the identity of the current lock holder; a null result, or
                // one whose Id is null, is treated as unlocked.
                ResourceIdentity lockedUserIdentity = formRepository.IsFormLocked(formIdentity);
                // Three cases follow: unlocked, so lock for the caller; locked by the caller, so
                // nothing is done and the existing lock is reused; locked by someone else, so a
                // lock attempt is made and may fail.
                if (lockedUserIdentity == null || lockedUserIdentity.Id == null)
                {
                    formRepository.LockForm(formIdentity, userIdentity);
                }
                else
                {
                    // Another lock attempt is made only when CompareStrings returns false for the
                    // holder's Id and the caller's Id; when it returns true the caller already
                    // holds the lock and the branch is skipped.
                    if (!StringHelper.CompareStrings(lockedUserIdentity.Id, userIdentity.Id))
                    {
                        try
                        {
                            formRepository.LockForm(formIdentity, userIdentity);
                        }
                        catch (UserException userEx)
                        {
                            // A FormInUse failure becomes the delete-specific error that names the
                            // form; any other UserException is rethrown unchanged by the bare
                            // throw, keeping its stack, and exceptions of other types are not
                            // caught at all.
                            if (userEx.ErrorCode.Equals(ErrorCode.FormInUse))
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.CannotDeleteWithAnotherUserInsession,
                                                                           null, formIdentity.Name);
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                }

                // formIdentity is passed by ref, so the repository may replace it, and the deletes
                // and the error message below use whatever it leaves. A true result lets deletion
                // proceed; false raises the used-by-processes error.
                if (serverRepository.CheckIfFormProtected(ref formIdentity))
                {
                    // The form is deleted before its localisation rows, both with false as the
                    // second argument and both in the same transaction, so a failure in the second
                    // call also undoes the first when the scope rolls back.
                    formRepository.DeleteForm(formIdentity, false, null);
                    formRepository.DeleteFormLocalisation(formIdentity, false);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotDeleteProtectedFormUsedByProcesses,
                                                               null, formIdentity.Name);
                }
                // Reached only when no earlier step threw; without this call the scope rolls back
                // on dispose.
                parentTransaction.Complete();
            }
        }

        /// <summary>
        /// Deletes the formTemplate based on the given identity.
        /// </summary>
        /// <param name="userIdentity">ResourceIdentity</param>
        /// <param name="formTemplateIdentity">FormTemplate Identity</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needed")]
        public void DeleteProtectedFormTemplate(ResourceIdentity userIdentity, FormTemplateIdentity formTemplateIdentity)
        {
            // Validation mirrors DeleteProtectedForm: both identities and both Id strings must be
            // present before any repository is created.
            ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("userIdentity Id", userIdentity.Id);
            ArgumentValidator.ValidateForNotNull("formTemplateIdentity", formTemplateIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formTemplateIdentity Id", formTemplateIdentity.Id);

            // As with forms, the lock step, the protection check and the delete share one scope,
            // and an exception anywhere inside skips Complete.
            using (TransactionScope parentTransaction = TransactionFactory.CreateTransaction())
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
                // The template's lock holder is read; a null holder or a null holder Id counts as
                // unlocked and the caller takes the lock directly.
                ResourceIdentity lockedUserIdentity = formRepository.IsFormTemplateLocked(formTemplateIdentity);
                if (lockedUserIdentity == null || lockedUserIdentity.Id == null)
                {
                    formRepository.LockFormTemplate(formTemplateIdentity, userIdentity);
                }
                else
                {
                    // A lock attempt is made only for a holder that CompareStrings does not match
                    // to the caller; a matching holder keeps the existing lock.
                    if (!StringHelper.CompareStrings(lockedUserIdentity.Id, userIdentity.Id))
                    {
                        try
                        {
                            formRepository.LockFormTemplate(formTemplateIdentity, userIdentity);
                        }
                        catch (UserException userEx)
                        {
                            // Here the conflict code is FormTemplateInUse rather than FormInUse,
                            // and it maps to the template-specific in-session error naming the
                            // template; other UserExceptions are rethrown as they are.
                            if (userEx.ErrorCode.Equals(ErrorCode.FormTemplateInUse))
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.CannotDeleteFormTemplateWithAnotherUserInsession,
                                                                           null, formTemplateIdentity.Name);
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                }
                // formTemplateIdentity is passed by ref and may be replaced before the delete and
                // the error message use it; true allows deletion, false throws the used-by-forms
                // error.
                if (serverRepository.CheckIfFormTemplateProtected(ref formTemplateIdentity))
                {
                    // Unlike form deletion, only the template itself is deleted, with no
                    // localisation step.
                    formRepository.DeleteFormTemplate(formTemplateIdentity, false);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotDeleteProtectedFormTemplateUsedByForms,
                                                               null, formTemplateIdentity.Name);
                }
                // Commits only after the delete returned; otherwise dispose rolls the scope back.
                parentTransaction.Complete();
            }
        }

        /// <summary>
        /// Checks if Business Rule is in use
        /// </summary>
        /// <param name="businessRuleIdentity">BusinessRuleIdentity</param>
        /// <returns>true-in use else not</returns>
        public bool IsBusinessRuleInUse(BusinessRuleIdentity businessRuleIdentity)
        {
            // Only the ServerReader result can reach the return statement; a use found in capture
            // configuration is signalled by an exception instead of by this flag.
            bool isInUse = false;

            // Everything, including the argument check and the BusinessRuleUsedInCapture
            // exceptions thrown below, runs inside this try, so every failure leaves through
            // ProcessExceptionAsFault.
            try
            {
                ArgumentValidator.ValidateForNotNull("businessRule", businessRuleIdentity);
                ServerReader serverReader = new ServerReader();
                // When the reader already reports use, the whole capture scan is skipped and true
                // is returned.
                isInUse = serverReader.IsBusinessRuleInUse(businessRuleIdentity);
                if (isInUse == false)
                {
                    CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();
                    DocumentGroupFilter documentGroupFilter = new DocumentGroupFilter();
                    // Only document groups with Current status are scanned; each summary is then
                    // loaded in full through GetDocumentGroup to reach its document types.
                    documentGroupFilter.Status = CaptureItemStatus.Current;
                    //get latest document groups
                    foreach (DocumentGroupSummary documentGroupSummary in captureConfigurationReader.GetDocumentGroups(documentGroupFilter))
                    {
                        //iterate through document types
                        foreach (DocumentType documentType in captureConfigurationReader.GetDocumentGroup(documentGroupSummary.Identity).DocumentTypes)
                        {
                            //iterate through field validators
                            foreach (BusinessRuleFieldValidator document in documentType.FieldValidators.FindAll(
                                delegate(FieldValidator x) { return x.FieldValidatorType == FieldValidatorType.BusinessRule; }))
                            {
                                // Ids are matched ordinally and case-insensitively, so ids that
                                // differ only in letter case count as the same rule, and the first
                                // match throws and ends the scan. foreach casts each validator the
                                // filter keeps to BusinessRuleFieldValidator, so every validator
                                // whose type is BusinessRule must be of that class or the cast
                                // throws.
                                if (string.Equals(businessRuleIdentity.Id, document.BusinessRule.Id, StringComparison.OrdinalIgnoreCase))
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.BusinessRuleUsedInCapture, null);
                                }
                            }
                        }
                    }

                    // Folder types with Current status are checked the same way, but their
                    // validators sit directly on the folder type rather than on document types.
                    FolderTypeFilter folderTypeFilter = new FolderTypeFilter();
                    folderTypeFilter.Status = CaptureItemStatus.Current;
                    //get latest folder types
                    foreach (FolderTypeSummary folderTypeSummary in captureConfigurationReader.GetFolderTypes(folderTypeFilter))
                    {
                        //iterate through field validators
                        foreach (BusinessRuleFieldValidator folder in captureConfigurationReader.GetFolderType(folderTypeSummary.Identity).FieldValidators.FindAll(
                            delegate(FieldValidator x) { return x.FieldValidatorType == FieldValidatorType.BusinessRule; }))
                        {
                            if (string.Equals(businessRuleIdentity.Id, folder.BusinessRule.Id, StringComparison.OrdinalIgnoreCase))
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.BusinessRuleUsedInCapture, null);
                            }
                        }
                    }
                }               
            }
            catch (System.Exception ex)
            {
                // The exception built by ProcessExceptionAsFault, with true as its flag, is what
                // the caller receives; a capture match therefore arrives as that exception, never
                // as a true or false result.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            // False only when the reader reported no use and neither scan found a matching
            // validator.
            return isInUse;
        }

        /// <summary>
        /// Deletes the custom service based on the given identity.
        /// </summary>
        /// <param name="resourceIdentity">ResourceIdentity</param>
        /// <param name="customServiceIdentity">CustomServiceIdentity</param>
        public void DeleteProtectedCustomService(ResourceIdentity resourceIdentity, CustomServiceIdentity customServiceIdentity)
        {
            // Both identities and both Id strings are required; a null Name is not checked and is
            // copied into the process identity as is.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
            ArgumentValidator.ValidateForNotNull("customServiceIdentity", customServiceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", customServiceIdentity.Id);

            // No TransactionScope is opened in this method, so the reference checks, the
            // protection check and the delete are not grouped into one transaction here.
            IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
         
            // The custom service is handled as a process map: its Id and Name are copied into a
            // new ProcessIdentity so that the process repository can be queried.
            ProcessIdentity processIdentity = new ProcessIdentity();
            processIdentity.Id = customServiceIdentity.Id;
            processIdentity.Name = customServiceIdentity.Name;
            // The latest Production version, fetched with false as the third argument, becomes the
            // Version of both identities, which overwrites the Version on the caller's
            // customServiceIdentity object.
            double version = processRepository.GetLatestMapVersion(processIdentity, ProcessStatusType.Production, false).LatestVersion;
            processIdentity.Version = version;
            customServiceIdentity.Version = version;

            ProcessReader processReader = new ProcessReader();
            // References are looked for first in processes and, only if none are found, in forms;
            // the enum values are cast to short because both readers take the reference type as a
            // short.
            bool used = processReader.IsReferenceUsedInProcess(customServiceIdentity.Id, (short)ProcessReferenceType.CustomService);
            if (used == false)
            {
                FormReader formReader = new FormReader();
                used = formReader.IsReferenceUsedInForms(customServiceIdentity.Id, (short)FormReferenceType.CustomService);
            }
            if (used == false)
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                // processIdentity is passed by ref and may be replaced. True allows deletion, and
                // false throws the used-by-processes error with the process name.
                if (serverRepository.CheckIfCustomServiceProtected(ref processIdentity))
                {
                    JobReader jobReader = new JobReader();
                    // When the map is involved in jobs, neither branch throws, so the method
                    // returns without deleting and without signalling the caller.
                    if (!jobReader.IsMapInvolvedInJobs(processIdentity, false)) //check that map not involved in running jobs
                    {
                        CustomActivityTypeWriter customActivityTypeWriter = new CustomActivityTypeWriter();
                        // Deletion is handed to CustomActivityTypeWriter with the caller's
                        // customServiceIdentity, now carrying the production version, plus false
                        // and null as the last two arguments.
                        customActivityTypeWriter.DeleteCustomService(customServiceIdentity, resourceIdentity,false,null);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotDeleteProtectedProcessUsedByProcesses, null, processIdentity.Name);
                }
            }
            else
            {
                // Reached when either reader found a reference; this error carries no item name.
                throw ExceptionHandler.CreateUserException(ErrorCode.CannotDeleteBecauseCustomServiceUsed, null);
            }
        }

        /// <summary>
        /// Deletes the business rule based on the given identity.
        /// </summary>
        /// <param name="userIdentity">ResourceIdentity</param>
        /// <param name="processIdentity">ProcessIdentity</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needed")]
        public void DeleteProtectedBusinessRule(ResourceIdentity userIdentity, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("userIdentity Id", userIdentity.Id);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            // Both repositories are created up front because the version lookup, the lock and the
            // delete each need one of them.
            IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
            IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();

            // This new instance is always replaced by the GetRuleIdentity result below.
            BusinessRuleIdentity businessRuleIdentity = new BusinessRuleIdentity();
            //retrieve the business rule based on the name and latest version of the associated process
            double version = processRepository.GetLatestMapVersion(processIdentity, ProcessStatusType.Production, false).LatestVersion;
            // The caller's processIdentity is updated in place with its latest Production version,
            // so the lock and protection calls later use that version.
            processIdentity.Version = version;
            string businessRuleName = processIdentity.Name;
            // The rule is found by the process Name together with that version. The process Id and
            // the version are then copied onto the returned identity so that the usage check and
            // the delete refer to the owning process.
            businessRuleIdentity = serverRepository.GetRuleIdentity(businessRuleName, version);
            businessRuleIdentity.ProcessId = processIdentity.Id;
            businessRuleIdentity.Version = processIdentity.Version;

            // A rule reported in use stops deletion before any lock is taken; IsBusinessRuleInUse
            // can also throw for a capture use, so this check may end the method either by this
            // throw or by its own.
            if (this.IsBusinessRuleInUse(businessRuleIdentity))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.BusinessRuleUsedInCapture, null);
            }

            // Locking follows the same three cases as for forms, here with ProcessAlreadyLocked as
            // the conflict code; these lock calls run before any TransactionScope exists.
            ResourceIdentity lockedUserIdentity = processRepository.IsProcessLocked(processIdentity);
            if (lockedUserIdentity == null || lockedUserIdentity.Id == null)
            {
                processRepository.LockProcess(processIdentity, userIdentity);
            }
            else
            {
                if (!StringHelper.CompareStrings(lockedUserIdentity.Id, userIdentity.Id))
                {
                    try
                    {
                        processRepository.LockProcess(processIdentity, userIdentity);
                    }
                    catch (UserException userEx)
                    {
                        // ProcessAlreadyLocked maps to the process in-session error naming the
                        // process; any other UserException is rethrown unchanged.
                        if (userEx.ErrorCode.Equals(ErrorCode.ProcessAlreadyLocked))
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.CannotDeleteProcessWithAnotherUserInsession,
                                                                  null, processIdentity.Name);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }

            // This check takes processIdentity by value, unlike the ref checks used for forms and
            // processes; true allows deletion, false throws the used-by-processes error.
            if (serverRepository.CheckIfBusinessRuleProtected(processIdentity))
            {
                // Only the delete itself is wrapped in a transaction; the version lookup, the
                // usage check and the lock have already run outside it.
                using (TransactionScope parentTransaction = TransactionFactory.CreateTransaction())
                {

                    // The rule identity, carrying the process Id and version, is deleted on behalf
                    // of userIdentity with false and null as the final arguments.
                    serverRepository.DeleteBusinessRule(businessRuleIdentity,userIdentity,false,null);
                    parentTransaction.Complete();
                }
            }
            else
            {
                // The same used-by-processes error code as process deletion is raised, named after
                // the process.
                throw ExceptionHandler.CreateUserException(ErrorCode.CannotDeleteProtectedProcessUsedByProcesses, null, processIdentity.Name);
            }
        }

        /// <summary>
        /// Deletes the process based on the process identity.
        /// </summary>
        /// <param name="userIdentity">ResourceIdentity</param>
        /// <param name="processIdentity">ProcessIdentity</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needed")]
        public void DeleteProtectedProcess(ResourceIdentity userIdentity, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("userIdentity Id", userIdentity.Id);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            // As with business rules, the repositories are created once and used for locking,
            // checking and deleting.
            IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
            IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();

            // Same three-way lock handling as the other protected deletes: unlocked, held by the
            // caller, or held by another user.
            ResourceIdentity lockedUserIdentity = processRepository.IsProcessLocked(processIdentity);
            if (lockedUserIdentity == null || lockedUserIdentity.Id == null)
            {
                processRepository.LockProcess(processIdentity, userIdentity);
            }
            else
            {
                if (!StringHelper.CompareStrings(lockedUserIdentity.Id, userIdentity.Id))
                {
                    try
                    {
                        processRepository.LockProcess(processIdentity, userIdentity);
                    }
                    catch (UserException userEx)
                    {
                        // A ProcessAlreadyLocked conflict becomes the in-session error naming the
                        // process; other UserExceptions pass through unchanged.
                        if (userEx.ErrorCode.Equals(ErrorCode.ProcessAlreadyLocked))
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.CannotDeleteProcessWithAnotherUserInsession,
                                                                  null, processIdentity.Name);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }

            // processIdentity is passed by ref, so the job check and the delete below use whatever
            // identity the repository leaves; false throws the used-by-processes error.
            if (serverRepository.CheckIfProcessProtected(ref processIdentity))
            {
                JobReader jobReader = new JobReader();
                // When the map is involved in jobs, the method returns without deleting and
                // without throwing.
                if (!jobReader.IsMapInvolvedInJobs(processIdentity, false)) //check that map not involved in running jobs
                {
                    // The transaction covers only DeleteMap; the lock and the checks above run
                    // outside it.
                    using (TransactionScope parentTransaction = TransactionFactory.CreateTransaction())
                    {

                        // The map is deleted with false and null as its extra arguments, and
                        // Complete commits it only after that call returns.
                        processRepository.DeleteMap(processIdentity, false, null);
                        parentTransaction.Complete();
                    }
                }
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CannotDeleteProtectedProcessUsedByProcesses, null, processIdentity.Name);
            }
        }

        /// <summary>
        /// Deletes the notes for the given note ids.
        /// </summary>
        /// <param name="noteIds">List of Note ids</param>
        public void DeleteNotes(List<string> noteIds)
        {
            // The list must not be null, but an empty list is passed straight to the repository
            // without a check.
            ArgumentValidator.ValidateForNotNull("noteIds", noteIds);
            using (TransactionScope parentTransaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().DeleteNotes(noteIds);
                parentTransaction.Complete();
            }
        }

        /// <summary>
        /// Deletes the notes of the given owner with the given status.
        /// </summary>
        /// <param name="ownerId">Note owner identity</param>
        /// <param name="status">Note status</param>
        public void DeleteNotesUsingStatus(string ownerId, short status)
        {
            // Only ownerId is validated; status is passed as given, so any short value reaches the
            // repository.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);
            using (TransactionScope parentTransaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().DeleteNotesUsingStatus(ownerId, status);
                parentTransaction.Complete();
            }
        }

        /// <summary>
        /// Update the status for the Note Ids
        /// </summary>
        /// <param name="noteIds">Note ids to be updated</param>
        /// <param name="status">Status to be updated</param>
        public void UpdateNotes(NoteIdentityCollection noteIds, short status)
        {
            // The collection must not be null, and status is passed unchecked, like in
            // DeleteNotesUsingStatus.
            ArgumentValidator.ValidateForNotNull("noteIds", noteIds);
            using (TransactionScope parentTransaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().UpdateNotes(noteIds, status);
                parentTransaction.Complete();
            }
        }

        /// <summary>
        /// Saves the page renditions.
        /// </summary>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <param name="pageRenditionCollection">Page rendition collection</param>
        /// <param name="isImport">Is it via import</param>
        /// <returns>List of page rendition identities</returns>
        public PageRenditionCollection SavePageRenditions(ResourceIdentity resourceIdentity, PageRenditionCollection pageRenditionCollection, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("pageRenditionCollection", pageRenditionCollection);
            // This empty collection is replaced by the repository result whenever the call
            // succeeds; if the call throws, the exception propagates and nothing is returned.
            PageRenditionCollection pageRenditionIdCollection = new PageRenditionCollection();
            using (TransactionScope parentTransaction = TransactionFactory.CreateTransaction())
            {
                // resourceIdentity, the renditions and isImport are handed over unchanged, and the
                // repository decides which identities come back.
                pageRenditionIdCollection = RepositoryFactory.CreateServerRepository().SavePageRenditions(resourceIdentity, pageRenditionCollection, isImport);
                parentTransaction.Complete();
            }
            return pageRenditionIdCollection;
        }

        /// <summary>
        /// Deletes the page renditions.
        /// </summary>
        public void DeletePageRenditions()
        {
            // Takes no arguments and calls the repository with false; which renditions are removed
            // is decided there.
            using (TransactionScope parentTransaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().DeletePageRenditions(false);
                parentTransaction.Complete();
            }
        }

        /// <summary>
        /// Saves the TextCode.
        /// </summary>
        /// <param name="textCode">TextCode</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <param name="overwrite">Whether an existing item can be overwritten</param>
        /// <param name="isImport">Is it via import</param>
        /// <param name="rollbackLog">Roll back log.</param>
        public void SaveTextCode(TextCode textCode, ResourceIdentity resourceIdentity, bool overwrite, bool isImport, ref RollbackLog rollbackLog)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("textCode", textCode);
            // rollbackLog is passed by ref, so the repository can record into or replace the log
            // the caller holds; overwrite and isImport pass through unchanged.
            using (TransactionScope parentTransaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().AddTextCode(textCode, resourceIdentity, overwrite, isImport, ref rollbackLog);
                parentTransaction.Complete();
            }
        }

        /// <summary>
        /// Saves the reporting tags.
        /// </summary>
        /// <param name="reportingTagCollection">Reporting tag collection</param>
        public void SaveReportingTags(ReportingTagCollection reportingTagCollection)
        {
            // The whole collection is saved in one repository call inside one transaction, so a
            // failure commits none of it through this scope.
            ArgumentValidator.ValidateForNotNull("reportingTagCollection", reportingTagCollection);
            using (TransactionScope parentTransaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().SaveReportingTags(reportingTagCollection);
                parentTransaction.Complete();
            }
        }

        /// <summary>
        /// Updates the Server Settings
        /// </summary>
        /// <param name="serverSettings">Server Settings</param>
        public void UpdateServerRuntimeSettings(ServerSettings serverSettings)
        {
            // The settings object must not be null; its contents are not checked here.
            ArgumentValidator.ValidateForNotNull("serverSettings", serverSettings);
            using (TransactionScope parentTransaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().UpdateServerRuntimeSettings(serverSettings);
                parentTransaction.Complete();
            }
        }

        /// <summary>
        /// Updates the work allocation rule.
        /// </summary>
        /// <param name="workAllocationRuleEntity">WorkAllocationRuleEntity</param>
        /// <param name="useLastModifiedResource">Use resource as modifier</param>
        /// <param name="isImport">Is import</param>
        /// <returns>Updated WorkAllocationRuleEntity</returns>
        public WorkAllocationRuleEntity UpdateWorkAllocationRule(WorkAllocationRuleEntity workAllocationRuleEntity, bool useLastModifiedResource, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("workAllocationRuleEntity", workAllocationRuleEntity);
            // Stays null only if the repository returns null; an exception leaves the method
            // before the return.
            WorkAllocationRuleEntity workAllocationRueResultEntity = null;
            using (TransactionScope parentTransaction = TransactionFactory.CreateTransaction())
            {
                // useLastModifiedResource and isImport pass through unchanged, and the
                // repository's returned entity, not the argument, is what the caller gets.
                workAllocationRueResultEntity = RepositoryFactory.CreateServerRepository().UpdateWorkAllocationRule(workAllocationRuleEntity, useLastModifiedResource, isImport);
                parentTransaction.Complete();
            }
            return workAllocationRueResultEntity;
        }

        /// <summary>
        /// Deletes the work allocation rule.
        /// </summary>
        /// <param name="workAllocationRuleId">WorkAllocationRuleId</param>
        public void DeleteWorkAllocationRule(string workAllocationRuleId)
        {
            // The id must be neither null nor empty before the delete is attempted.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("workAllocationRuleId", workAllocationRuleId);
            using (TransactionScope parentTransaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().DeleteWorkAllocationRule(workAllocationRuleId);
                parentTransaction.Complete();
            }
        }

        /// <summary>
        /// Adds the notetype.
        /// </summary>
        /// <param name="noteType">NoteType</param>
        /// <param name="overwrite">Is it overwritable</param>
        /// <param name="isImport">Is it via import</param>
        /// <param name="rollbackLog">Roll back log.</param>
        public void AddNoteType(NoteType noteType, bool overwrite, bool isImport, ref RollbackLog rollbackLog)
        {
            ArgumentValidator.ValidateForNotNull("noteType", noteType);
            using (TransactionScope parentTransaction = TransactionFactory.CreateTransaction())
            {
                // rollbackLog is passed by ref, so changes the repository makes to it are visible
                // to the caller after a successful commit or a thrown exception alike.
                RepositoryFactory.CreateServerRepository().AddNoteType(noteType, overwrite, isImport, ref rollbackLog);
                parentTransaction.Complete();
            }
        }

        /// <summary>
        /// Deletes the notetype.
        /// </summary>
        /// <param name="noteType">NoteType</param>
        public void DeleteNoteType(NoteType noteType)
        {
            ArgumentValidator.ValidateForNotNull("noteType", noteType);
            using (TransactionScope parentTransaction = TransactionFactory.CreateTransaction())
            {
                // Only the Id of the note type is passed, so its other fields play no part in
                // which record is deleted.
                RepositoryFactory.CreateServerRepository().DeleteNoteType(noteType.Id);
                parentTransaction.Complete();
            }
        }

        /// <summary>
        /// Delete navigation menu 
        /// </summary>
        /// <param name="navigationMenuIdentity">NavigationMenuIdentity</param>
        /// <param name="categoryIdentity">CategoryIdentity</param>
        public void DeleteNoteType(NavigationMenuIdentity navigationMenuIdentity, CategoryIdentity categoryIdentity)
        {
            // Despite sharing the DeleteNoteType name, this overload deletes a navigation menu
            // within a category; it differs from the other overload only by its parameter types.
            ArgumentValidator.ValidateForNotNull("navigationMenuIdentity", navigationMenuIdentity);
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
            using (TransactionScope parentTransaction = TransactionFactory.CreateTransaction())
            {
                // Both identities are passed unchanged, with null as the third argument.
                RepositoryFactory.CreateServerRepository().DeleteNavigationMenu(navigationMenuIdentity, categoryIdentity, null);
                parentTransaction.Complete();
            }
        }

        /// <summary>
        /// Update Navigation Menu
        /// </summary>
        /// <param name="navigationMenu">NavigationMenu</param>
        /// <param name="newNavigationMenuId">New navigation menu id</param>
        /// <param name="isImport">Is it via import</param>
        /// <returns>The modified datetime of the updated navigation menu</returns>
        public DateTime UpdateNavigationMenu(NavigationMenu navigationMenu, string newNavigationMenuId, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("navigationMenuIdentity", navigationMenu);
            // This default DateTime is never returned: on success it is replaced by the
            // repository's value, and on failure the exception escapes first.
            DateTime modifiedDateTime = new DateTime();
            using (TransactionScope parentTransaction = TransactionFactory.CreateTransaction())
            {
                // newNavigationMenuId is not validated, so null or empty reaches the repository;
                // the third argument is always null.
                modifiedDateTime = RepositoryFactory.CreateServerRepository().UpdateNavigationMenu(navigationMenu, newNavigationMenuId, null, isImport);
                parentTransaction.Complete();
            }
            return modifiedDateTime;
        }

        #endregion
    }
}
