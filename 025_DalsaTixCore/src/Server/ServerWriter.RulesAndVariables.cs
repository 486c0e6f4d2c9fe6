using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Processes;
using System;
using System.Linq;
using System.Transactions;
using ITransConfigRepository = DalsaTix.Core.Model.Interfaces.Repository.ITransConfigRepository;

namespace DalsaTix.Core.Server
{
    public partial class ServerWriter
    {

        #region CurrencyCode From Release 6.0

        /// <summary>
        /// Convenience overload for a plain, non-import add. It passes isImport and overwrite as
        /// false along with a fresh null rollback log, and it discards the validation data the
        /// repository returns.
        /// </summary>
        public void AddCurrencyCode(CurrencyCode currencyCode, ResourceIdentity lastModifiedResource)
        {
            ArgumentValidator.ValidateForNotNull("currencyCode", currencyCode);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {

                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                // The repository takes the log by ref. Starting from null keeps whatever it
                // records local to this call, since nothing here reads the log afterwards.
                RollbackLog rollbackLog = null;

                serverRepository.AddCurrencyCode(currencyCode, lastModifiedResource, false, false, ref rollbackLog);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Import-capable add. The caller's isImport and overwrite flags and rollback log go
        /// straight to the repository, so any entries it records in rollbackLog are visible to the
        /// caller after return. The validation data returned is the repository's; if the repository
        /// throws, the exception propagates and nothing is returned.
        /// </summary>
        public ProcessImportItemValidationData AddCurrencyCode(CurrencyCode currencyCode, ResourceIdentity lastModifiedResource, bool isImport, bool overwrite, ref RollbackLog rollbackLog)
        {

            ArgumentValidator.ValidateForNotNull("currencyCode", currencyCode);
            ProcessImportItemValidationData validationData = new ProcessImportItemValidationData();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                validationData = RepositoryFactory.CreateServerRepository().AddCurrencyCode(currencyCode, lastModifiedResource, isImport, overwrite, ref rollbackLog);
                transaction.Complete();
            }
            return validationData;
        }

        /// <summary>
        /// Updates an existing currency code. overwrite comes from the caller, while the
        /// repository's last flag is always false on this path.
        /// </summary>
        public void UpdateCurrencyCode(CurrencyCode currencyCode, ResourceIdentity lastModifiedResource, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("currencyCode", currencyCode);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateServerRepository().UpdateCurrencyCode(currencyCode, lastModifiedResource, overwrite, false);
                transaction.Complete();
            }
        }

        #endregion

        #region Entity From Release 6.0

        /// <summary>
        /// Passes overwrite, dataFormat and isImport unchanged to the repository inside one
        /// Required scope. This layer adds only the null check on entityDefinition.
        /// </summary>
        public void UpdateEntityDefinition(SPPEntityDefinition entityDefinition, ResourceIdentity lastModifiedResource, bool overwrite
                                         , DataFormat dataFormat, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("entityDefinition", entityDefinition);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateServerRepository().UpdateEntityDefinition(entityDefinition, lastModifiedResource, overwrite, dataFormat, isImport);
                transaction.Complete();
            }
        }

        #endregion

        #region Lookup

        /// <summary>
        /// Returns the repository's own deleted flag. The false preset is replaced on success, and
        /// a repository exception propagates instead of turning into a false result.
        /// </summary>
        public bool DeleteLookup(LookupIdentity lookupIdentity)
        {
            ArgumentValidator.ValidateForNotNull("lookupIdentity", lookupIdentity);

            bool wasLookupDeleted = false;

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                wasLookupDeleted = RepositoryFactory.CreateServerRepository().DeleteLookup(lookupIdentity);
                transaction.Complete();
            }

            return wasLookupDeleted;
        }

        #endregion

        #region CurrencyCode
        /// <summary>
        /// Takes the currency code as a plain string rather than an identity object. A null or
        /// empty string is rejected before any transaction is opened.
        /// </summary>
        public bool DeleteCurrencyCode(String currencyCode)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("currencyCode", currencyCode);

            bool currencyCodeWasDeleted = false;

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                currencyCodeWasDeleted = RepositoryFactory.CreateServerRepository().DeleteCurrencyCode(currencyCode);
                transaction.Complete();
            }

            return currencyCodeWasDeleted;
        }
        #endregion

        #region Reporting

        /// <summary>
        /// Deletes data from reporting staging tables
        /// </summary>
        public void DeleteReportingStagingData()
        {
            // Unlike the other methods, this one asks the factory for
            // TransactionScopeOption.Suppress rather than Required. Under System.Transactions
            // rules a suppressed scope has no ambient transaction, so when the option is honoured
            // the staging delete does not enlist in a caller's surrounding transaction.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateServerRepository().DeleteReportingStagingData();
                transaction.Complete();
            }
        }

        #endregion

        #region EntityDefinition

        /// <summary>
        /// Same shape as DeleteLookup: the repository's boolean is returned as is, and the scope is
        /// completed whether it reports true or false.
        /// </summary>
        public bool DeleteEntityDefinition(SPPEntityDefinitionIdentity entityDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);

            bool entityDefinitionWasDeleted = false;

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                entityDefinitionWasDeleted = RepositoryFactory.CreateServerRepository().DeleteEntityDefinition(entityDefinitionIdentity);
                transaction.Complete();
            }

            return entityDefinitionWasDeleted;
        }

        #endregion

        #region Business Rules -- From 4.0

        /// <summary>
        /// Takes no arguments and runs the repository's business rule upgrade inside a single
        /// Required scope. A repository exception leaves that scope uncompleted.
        /// </summary>
        public void UpdateBusinessRulesTo42()
        {

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateServerRepository().UpdateBusinessRulesTo42();
                transaction.Complete();
            }

        }

        /// <summary>
        /// Wraps the single rule in a one-item BusinessRuleCollection and hands it to
        /// AddBusinessRules, so single and batch adds share one path. The rule's LastModifiedUser
        /// becomes the Id of a new ResourceIdentity, which is passed as the modifying resource. No
        /// transaction scope is opened at this level.
        /// </summary>
        public ProcessImportItemValidationData AddBusinessRule(BusinessRule businessRule, bool isFromImport, bool overwrite)
        {


            ArgumentValidator.ValidateForNotNull("businessRule", businessRule);
            // A logic rule is converted into its process, as the collection path converts it.
            return this.AddBusinessRules(new BusinessRuleCollection { businessRule }, overwrite, isFromImport, new ResourceIdentity { Id = businessRule.LastModifiedUser });
        }

        /// <summary>
        /// Delegates to a new ProcessWriter without argument checks and without a transaction scope
        /// of its own. resource comes before process in the SaveProcess call, and the two trailing
        /// false flags are fixed for this path.
        /// </summary>
        public SavedProcess SaveBusinessRuleProcess(Process process, ResourceIdentity resource, SaveProcessOptions saveProcessOptions)
        {
            ProcessWriter processWriter = new ProcessWriter();
            return processWriter.SaveProcess(resource, process, saveProcessOptions, false, false);
        }
        #endregion

        #region Server Group

        /// <summary>
        /// Adds the group through the repository in one Required scope. The method returns nothing,
        /// so the caller sees success only as the absence of an exception.
        /// </summary>
        public void AddServerGroup(Grouping group)
        {
            ArgumentValidator.ValidateForNotNull("group", group);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateServerRepository().AddServerGroup(group);
                transaction.Complete();
            }
        }
        #endregion

        #region Variable

        /// <summary>
        /// Validates only that the summary is non-null; everything else about the variable is left
        /// to the repository. The method returns nothing, so a failed add surfaces to the caller
        /// only as an exception.
        /// </summary>
        public void AddServerVariable(VariableSummary variableSummaryEntity)
        {
            ArgumentValidator.ValidateForNotNull("variableSummaryEntity", variableSummaryEntity);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateServerRepository().AddServerVariable(variableSummaryEntity);
                transaction.Complete();
            }
        }
        #endregion

        #region EntityDefinition

        /// <summary>
        /// sessionId is forwarded without validation, so a null or empty value reaches the
        /// repository; only the definition argument is checked. The returned value is the
        /// definition the repository hands back from the add.
        /// </summary>
        public SPPEntityDefinition AddTAEntityDefinition(String sessionId, SPPEntityDefinition taldeRoEntityDefinition)
        {
            ArgumentValidator.ValidateForNotNull("taldeRoEntityDefinition", taldeRoEntityDefinition);

            SPPEntityDefinition entityDefinition = new SPPEntityDefinition();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                entityDefinition = RepositoryFactory.CreateServerRepository().AddTAEntityDefinition(sessionId, taldeRoEntityDefinition);
                transaction.Complete();
            }

            return entityDefinition;
        }

        #endregion

        #region AddIn

        /// <summary>
        /// Passes the whole identity object, not just its Id, to the repository delete inside one
        /// Required scope.
        /// </summary>
        public void DeleteAddIn(AddInIdentity addInRefEntity)
        {
            ArgumentValidator.ValidateForNotNull("addInRefEntity", addInRefEntity);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateServerRepository().DeleteAddIn(addInRefEntity);
                transaction.Complete();
            }
        }

        #endregion

        #region BusinessRule

        /// <summary>
        /// Deletes the rule, and removes it from settings as well only when this is not a solution
        /// rollback and the repository reports success. Both steps share one scope, so an exception
        /// from RemoveFromSettings stops Complete and the delete is undone with it. The optional
        /// tags default to null and are forwarded unchanged.
        /// </summary>
        public void DeleteBusinessRule(BusinessRuleIdentity businessRuleIdentity, ResourceIdentity callingResource, bool isSolutionRollback, TagIdentityCollection tags = null)
        {
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var deleteSuccessful = RepositoryFactory.CreateServerRepository().DeleteBusinessRule(businessRuleIdentity, callingResource, isSolutionRollback, tags);
                // Example: isSolutionRollback false with deleteSuccessful true removes the
                // settings entry. If either value is flipped, the settings step is skipped, yet
                // the scope is still completed.
                if (!isSolutionRollback && deleteSuccessful)
                {
                    RemoveFromSettings(businessRuleIdentity, callingResource);
                }
                transaction.Complete();
            }
        }


        #endregion

        #region DotNetReference
        /// <summary>
        /// Deletes the .NET reference in one Required scope. Unlike the web service delete, no
        /// integration references are cleared here.
        /// </summary>
        public void DeleteDotNetReference(DotNetReferenceIdentity reference)
        {
            ArgumentValidator.ValidateForNotNull("reference", reference);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateServerRepository().DeleteDotNetReference(reference);
                transaction.Complete();
            }
        }
        #endregion

        #region ServerGroup

        /// <summary>
        /// Takes the whole Grouping rather than an identity and forwards it to the repository for
        /// deletion.
        /// </summary>
        public void DeleteServerGroup(Grouping entity)
        {
            ArgumentValidator.ValidateForNotNull("entity", entity);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateServerRepository().DeleteServerGroup(entity);
                transaction.Complete();
            }
        }

        #endregion

        #region Variable

        /// <summary>
        /// Deletion is driven by the full VariableSummary passed in; only a null summary is
        /// rejected here.
        /// </summary>
        public void DeleteServerVariable(VariableSummary variableSummaryEntity)
        {
            ArgumentValidator.ValidateForNotNull("variableSummaryEntity", variableSummaryEntity);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateServerRepository().DeleteServerVariable(variableSummaryEntity);
                transaction.Complete();
            }
        }
        #endregion

        #region WebServiceReference
        /// <summary>
        /// Deletes the web service reference and then the integration references keyed by its Id,
        /// both in the same scope. An exception from either step leaves the scope uncompleted. The
        /// Id comes from the argument, so the second step does not depend on what the repository
        /// delete returns.
        /// </summary>
        public void DeleteWebServiceIdentity(WebServiceIdentity webServiceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("webServiceIdentity", webServiceIdentity);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateServerRepository().DeleteWebServiceIdentity(webServiceIdentity);
                new IntegrationWriter().DeleteIntegrationReferences(webServiceIdentity.Id);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Edits the reference with the repository flag fixed to false, then refreshes integration
        /// references for the edited service in the same scope. A failure in the refresh therefore
        /// also prevents Complete.
        /// </summary>
        public void EditWebServiceReference(WebService webService)
        {
            ArgumentValidator.ValidateForNotNull("webService", webService);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateServerRepository().EditWebServiceReference(webService, false);
                UpdateIntegrationReferencesForWebService(webService);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Differs from EditWebServiceReference in two ways: it also requires a non-null resource,
        /// passed to the repository's EditWebService, and it calls that method instead. The
        /// integration refresh that follows is the same call.
        /// </summary>
        public void EditWebService(WebService webService, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("webService", webService);
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resource);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateServerRepository().EditWebService(webService, resource);
                UpdateIntegrationReferencesForWebService(webService);
                transaction.Complete();
            }
        }

        #endregion

        #region Schedule
        /// <summary>
        /// Both ids must be non-empty before the lock is written in one Required scope.
        /// </summary>
        public void LockSchedule(string resourceId, string scheduleId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("scheduleId", scheduleId);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateServerRepository().LockSchedule(resourceId, scheduleId);

                transaction.Complete();
            }
        }

        /// <summary>
        /// Returns the reference the repository produces. overwrite and isImport are forwarded as
        /// given. Although this method sits in the Schedule region, it touches only .NET
        /// references.
        /// </summary>
        public DotNetReference ModifyDotNetReferences(DotNetReference reference, bool overwrite, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("reference", reference);

            DotNetReference updatedReference = new DotNetReference();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                updatedReference = RepositoryFactory.CreateServerRepository().ModifyDotNetReferences(reference, overwrite, isImport);

                transaction.Complete();
            }

            return updatedReference;
        }

        /// <summary>
        /// Only resourceId is validated. scheduleId may therefore be null or empty when it reaches
        /// the repository along with the force flag, and the repository decides what force
        /// overrides.
        /// </summary>
        public void UnlockSchedule(string resourceId, string scheduleId, bool force)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateServerRepository().UnlockSchedule(resourceId, scheduleId, force);

                transaction.Complete();
            }
        }
        #endregion

        #region BusinessRule

        /// <summary>
        /// The revert flag and the rule are passed as given. The result is the header the
        /// repository returns after the update, not the argument object.
        /// </summary>
        public BusinessRule UpdateBusinessRule(bool revert, BusinessRule businessRule)
        {
            ArgumentValidator.ValidateForNotNull("businessRule", businessRule);

            BusinessRule updatedHeader = new BusinessRule();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {

                updatedHeader = RepositoryFactory.CreateServerRepository().UpdateBusinessRule(revert, businessRule);

                transaction.Complete();
            }

            return updatedHeader;
        }

        /// <summary>
        /// Parameterless repository pass over flow business rule versions, run in one Required
        /// scope.
        /// </summary>
        public void UpdateFlowBusinessRuleVersion()
        {

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {

                RepositoryFactory.CreateServerRepository().UpdateFlowBusinessRuleVersion();
                transaction.Complete();
            }
        }

        #endregion

        #region Server

        /// <summary>
        /// Forwards the definition to the repository's server entity update; only a null definition
        /// is rejected here.
        /// </summary>
        public void UpdateServerEntity(SPPEntityDefinition entityDefinition)
        {
            ArgumentValidator.ValidateForNotNull("entityDefinition", entityDefinition);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateServerRepository().UpdateServerEntity(entityDefinition);
                transaction.Complete();
            }
        }

        #endregion

        #region Variable

        /// <summary>
        /// The three false flags are fixed for this entry point, so callers of this method cannot
        /// set them.
        /// </summary>
        public void UpdateServerVariable(VariableSummary variableSummary)
        {
            ArgumentValidator.ValidateForNotNull("variableSummary", variableSummary);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateServerRepository().UpdateServerVariable(variableSummary, false, false, false);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Sends the whole collection to the repository in one call and one scope, so a failure on
        /// any item leaves the scope uncompleted. Only null is rejected here, so an empty
        /// collection is passed through to the repository.
        /// </summary>
        public void UpdateServerVariables(VariableValueCollection updatedVariables)
        {
            ArgumentValidator.ValidateForNotNull("updatedVariables", updatedVariables);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateServerRepository().UpdateServerVariables(updatedVariables);
                transaction.Complete();
            }
        }
        #endregion

        #region PollServer

        /// <summary>
        /// Writes the given time to the repository in one Required scope. The value is stored as
        /// passed, with no conversion applied at this layer.
        /// </summary>
        public void UpdateLastMonitorRuntime(DateTime dateTime)
        {
            ArgumentValidator.ValidateForNotNull("DateTime", dateTime);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateServerRepository().UpdateLastMonitorRuntime(dateTime);
                transaction.Complete();
            }


        }
        #endregion

        #region WorkQueueDefinition

        /// <summary>
        /// The result comes from the repository, and the scope is completed whether that result is
        /// true or false.
        /// </summary>
        public Boolean UpdateWorkQueueDefinition(WorkQueueDefinition workQueueDefinition)
        {
            Boolean result = false;
            ArgumentValidator.ValidateForNotNull("workQueueDefinition", workQueueDefinition);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                result = RepositoryFactory.CreateServerRepository().UpdateWorkQueueDefinition(workQueueDefinition);

                transaction.Complete();
            }
            return result;
        }
        #endregion

        #region Note

        /// <summary>
        /// creatorId, ownerId, noteTypeId and noteText must be non-empty, but subject is not
        /// checked and may be null or empty. The method returns the new note's id as produced by
        /// the repository.
        /// </summary>
        public string AddNote(string creatorId, string ownerId, string noteTypeId, string subject, string noteText)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("creatorId", creatorId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("noteTypeId", noteTypeId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("noteText", noteText);

            string newNoteId = string.Empty;

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                newNoteId = RepositoryFactory.CreateServerRepository().AddNote(creatorId, ownerId, noteTypeId, subject, noteText);
                transaction.Complete();
            }

            return newNoteId;
        }

        #endregion

        #region Security

        /// <summary>
        /// Dispatches by ItemType. Each case copies Id and Name from the summary into the identity
        /// type its helper expects. An item type with no case falls out of the switch, and nothing
        /// is deleted and no error is raised. No scope is opened here; each helper is called on its
        /// own.
        /// </summary>
        public void DeleteProtectedItem(ResourceIdentity userIdentity, ProtectedItemSummary itemToDelete)
        {
            ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("userIdentity Id", userIdentity.Id);
            ArgumentValidator.ValidateForNotNull("itemToDelete", itemToDelete);

            switch (itemToDelete.ItemType)
            {
                case SpaPackageItemType.Process:

                    ProcessIdentity processIdentity = new ProcessIdentity();
                    processIdentity.Id = itemToDelete.Id;
                    processIdentity.Name = itemToDelete.Name;
                    DeleteProtectedProcess(userIdentity, processIdentity);
                    break;

                // A business rule is carried in a ProcessIdentity, the same type the process case
                // uses, but it goes to DeleteProtectedBusinessRule.
                case SpaPackageItemType.BusinessRule:

                    ProcessIdentity businessRuleIdentity = new ProcessIdentity();
                    businessRuleIdentity.Id = itemToDelete.Id;
                    businessRuleIdentity.Name = itemToDelete.Name;
                    DeleteProtectedBusinessRule(userIdentity, businessRuleIdentity);
                    break;

                case SpaPackageItemType.Form:

                    FormIdentity formIdentity = new FormIdentity();
                    formIdentity.Id = itemToDelete.Id;
                    formIdentity.Name = itemToDelete.Name;
                    DeleteProtectedForm(userIdentity, formIdentity);
                    break;

                case SpaPackageItemType.FormTemplate:

                    FormTemplateIdentity formTemplateIdentity = new FormTemplateIdentity();
                    formTemplateIdentity.Id = itemToDelete.Id;
                    formTemplateIdentity.Name = itemToDelete.Name;
                    DeleteProtectedFormTemplate(userIdentity, formTemplateIdentity);
                    break;

                // The three capture types share one branch and pass on the whole summary, because
                // DeleteProtectedCaptureItem makes its own switch on ItemType.
                case SpaPackageItemType.CaptureDocumentGroup:

                case SpaPackageItemType.CaptureDocumentClass:

                case SpaPackageItemType.CaptureFolderType:

                    DeleteProtectedCaptureItem(userIdentity, itemToDelete);
                    break;

                case SpaPackageItemType.CustomService:
                    CustomServiceIdentity customServiceIdentity = new CustomServiceIdentity();
                    customServiceIdentity.Id = itemToDelete.Id;
                    customServiceIdentity.Name = itemToDelete.Name;
                    DeleteProtectedCustomService(userIdentity, customServiceIdentity);
                    break;
            }

        }

        /// <summary>
        /// Deletes one capture configuration item through the capture configuration repository,
        /// choosing the call by ItemType. The repository is created before the scope opens, and
        /// every delete gets deleteItem as true. A summary of any other type passes the checks,
        /// deletes nothing and still completes the scope.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needed")]
        public void DeleteProtectedCaptureItem(ResourceIdentity userIdentity, ProtectedItemSummary itemToDelete)
        {
            ArgumentValidator.ValidateForNotNull("itemToDelete", itemToDelete);
            ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("userIdentity Id", userIdentity.Id);

            ITransConfigRepository transConfigRepository = RepositoryFactory.CreateCaptureConfigurationRepository();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // Always true here; it is passed as the last argument of each repository delete
                // below.
                Boolean deleteItem = true;
                switch (itemToDelete.ItemType)
                {
                    case SpaPackageItemType.CaptureDocumentClass:

                        // A document class is deleted as a classification group, using the
                        // summary's Id and Name.
                        ClassificationGroupIdentity captureClassificationGroupIdentity = new ClassificationGroupIdentity();
                        captureClassificationGroupIdentity.Id = itemToDelete.Id;
                        captureClassificationGroupIdentity.Name = itemToDelete.Name;
                        transConfigRepository.DeleteClassificationGroup(userIdentity, captureClassificationGroupIdentity, deleteItem);
                        break;

                    case SpaPackageItemType.CaptureDocumentGroup:

                        // A document group maps directly to a DocumentGroupIdentity built from the
                        // summary.
                        DocumentGroupIdentity captureDocumentGroupIdentity = new DocumentGroupIdentity();
                        captureDocumentGroupIdentity.Id = itemToDelete.Id;
                        captureDocumentGroupIdentity.Name = itemToDelete.Name;
                        transConfigRepository.DeleteDocumentGroup(userIdentity, captureDocumentGroupIdentity, deleteItem);
                        break;

                    case SpaPackageItemType.CaptureFolderType:

                        // A folder type is deleted through DeleteFolderType with an identity built
                        // the same way.
                        FolderTypeIdentity captureFolderTypeIdentity = new FolderTypeIdentity();
                        captureFolderTypeIdentity.Id = itemToDelete.Id;
                        captureFolderTypeIdentity.Name = itemToDelete.Name;
                        transConfigRepository.DeleteFolderType(userIdentity, captureFolderTypeIdentity, deleteItem);
                        break;
                }

                transaction.Complete();
            }
        }

        #endregion
    }
}
