/*
 * Saves, publishes, locks, unlocks and deletes quick apps together with the artefacts generated
 * for them: a process map, a create-new-job (CNJ) form, activity forms, a work type, a work-queue
 * query and a job query, and for AI-agent apps a landing-page form and an AI provider. Each public
 * write opens one scope from TransactionFactory and completes it only after every step inside has
 * returned, so an exception part way leaves the scope uncompleted. PublishQuickApp runs the
 * longest chain: lock checks, stale-form deletion, work-type build, process release, form builds,
 * query creation, repository publish, access tokens and server settings. That order matters
 * because later steps read identities that earlier ones write back into the QuickApp and
 * QuickAppSummary objects. A lock held by another resource on the app or any artefact raises a
 * user exception instead of being taken over.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Transactions;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Integration.GenerativeAI;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Queries;
using DalsaTix.Core.Server;
using DalsaTix.Core.Variables;
using DalsaTix.Core.WorkQueueDefinitions;
using ProcessType = DalsaTix.Core.Model.Enumerations.ProcessType;

namespace DalsaTix.Core.QuickApps
{
    /// <summary>
    /// Declares no fields. Every method creates the readers, writers, repositories and service
    /// channel factories it needs, so an instance carries no state between calls. All data shared
    /// between steps travels through the QuickApp, QuickAppSummary and QuickAppAssociations objects
    /// passed along.
    /// </summary>
    public class QuickAppWriter
    {
        #region Public
        /// <summary>
        /// Saves a draft (isImport false) or an imported quick app (isImport true) and returns the
        /// repository's summary. A missing Id marks a new app and gets a fresh GUID before any
        /// identity is built. Draft saves check and renew the caller's lock, pass a category change
        /// on to the associated forms, queries and work type, and save the process unreleased.
        /// Imports skip locking; they rebuild the process from its identity and merge the allowed
        /// processes into server settings.
        /// </summary>
        public QuickAppSummary SaveQuickApp(string sessionId, ResourceIdentity resourceIdentity, QuickApp quickApp, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("quickApp", quickApp);

            // updatedArtefactCategory stays null unless the category changed; it then carries the
            // CNJ form identity that the category update rewrote.
            QuickAppSummary quickAppSummary = null;
            QuickAppSummary updatedArtefactCategory = null;
            ResourceIdentity lockedBy = null;
            QuickAppReader reader = new QuickAppReader();
            IQuickAppRepository quickAppRepository = RepositoryFactory.CreateQuickAppRepository();
            bool createQuickApp = false;

            // Filled only on import, from the stored process's input variables, and passed to
            // UpdateSystemSettings; draft saves leave it empty.
            JobVariableCollection initializationVariables = new JobVariableCollection();

            if (string.IsNullOrEmpty(quickApp.Id))
            {
                // createQuickApp decides below whether lock checks and association reads run: a
                // freshly generated Id has nothing stored to lock or read.
                quickApp.Id = BinaryConverter.GenerateGuid();
                createQuickApp = true;
            }

            // Built after the Id is settled, so the lock and association lookups below use the
            // generated Id for new apps.
            var quickAppIdentity = new QuickAppIdentity { Id = quickApp.Id, Name = quickApp.Name, Version = quickApp.Version };

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                if (isImport)
                {
                    // An import starts unlocked: LockedBy becomes an empty identity and
                    // LastModifiedBy carries only the importing resource's Id.
                    quickApp.LockedBy = new ResourceIdentity();
                    quickApp.LastModifiedBy = new ResourceIdentity();
                    quickApp.LastModifiedBy.Id = resourceIdentity.Id;
                }
                else
                {
                    // Draft saves replace the client's version with the maximum version read from
                    // storage. The reader is called with false here, while PublishQuickApp calls
                    // it with true after releasing.
                    quickApp.Version = reader.GetQuickAppMaxVersion(quickApp.Id, false);
                    // Must run after the version is read, because it resets the process artefacts
                    // only when that version is exactly 0.01.
                    ResetProcessArtefacts(quickApp);
                    // The caller becomes the lock holder in the saved record, and LastModified
                    // takes the server's local time.
                    quickApp.LockedBy = resourceIdentity;
                    quickApp.LastModified = DateTime.Now;
                }

                if (!isImport)
                {
                    if (!createQuickApp)
                    {
                        // A lock held by any other resource aborts the save. The caller's own lock
                        // is released here; the saved record then carries quickApp.LockedBy, set
                        // to the caller above.
                        lockedBy = IsQuickAppLocked(quickAppIdentity);

                        if (lockedBy != null)
                        {
                            if (resourceIdentity.Id != lockedBy.Id)
                            {
                                var exception = ExceptionHandler.CreateUserException(ErrorCode.WorkflowArtefactLockedByAnotherUser, null);
                                throw exception;
                            }
                            quickAppRepository.UnlockQuickApp(quickAppIdentity, resourceIdentity);
                        }

                        // Reads the stored associations (process, forms, queries, work type,
                        // category). They are compared with the incoming category and also decide
                        // which artefacts get locked.
                        QuickAppAssociations associatedData = reader.GetAssociatedArtefacts(quickAppIdentity, false);
                        // Only a category change triggers the update. The CNJ form identity is
                        // taken from the incoming process data, so the form the client holds is
                        // the one recategorised.
                        if (associatedData.CategoryId != quickApp.CategoryIdentity.Id)
                        {
                            associatedData.CreateNewJobFormIdentity = quickApp.AssociatedProcess.Data.CnjFormIdentity;
                            updatedArtefactCategory = UpdateArtefactsCategory(sessionId, resourceIdentity, associatedData, quickApp.CategoryIdentity);
                        }
                        // Cleared before locking, so LockQuickAppArtefacts skips the CNJ form
                        // (LockForms ignores null entries). Only the process, the take-activity
                        // forms and, for AI agents, the landing page are locked.
                        associatedData.CreateNewJobFormIdentity = null;

                        LockQuickAppArtefacts(resourceIdentity, associatedData);
                    }
                }
                else
                {
                    // Imports replace the associated process with one constructed from
                    // ProcessIdentity and read that process's input variables for
                    // UpdateSystemSettings.
                    quickApp.AssociatedProcess = new Model.Processes.Process(quickApp.ProcessIdentity);

                    VariableReader variableReader = new VariableReader();
                    initializationVariables = variableReader.GetProcessInputVariables(quickApp.ProcessIdentity);
                }

                // The repository save runs after all lock checks, so a lock conflict throws before
                // this write.
                quickAppSummary = quickAppRepository.SaveQuickApp(resourceIdentity, quickApp);
                // Access tokens are registered against the Id and version in the summary returned
                // by the save, not the incoming values.
                AddRecourceAccess(quickApp, quickAppSummary);

                if (!isImport)
                {
                    // When the category update rewrote the CNJ form (version bumped and saved),
                    // the summary reports that newer identity instead of the repository's.
                    if (updatedArtefactCategory != null && !string.IsNullOrEmpty(updatedArtefactCategory.CNJForm.Id))
                    {
                        quickAppSummary.CNJForm = updatedArtefactCategory.CNJForm;
                    }

                    // Draft saves store the process unreleased with save warnings ignored. The
                    // quick-workflow-solution flag is set, as in PublishQuickApp.
                    var options = new SaveProcessOptions
                    {
                        Release = false,
                        IgnoreSaveWarnings = true,
                        IsQuickWorkflowSolutionPublish = true
                    };

                    // Turns off the process service's duplicate-name check for this save, in the
                    // same way PublishQuickApp does for re-publishes.
                    quickApp.AssociatedProcess.Data.IgnoreDuplicateNameCheck = true;
                    
                    using (var factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                    {
                        var result = factory.CreateChannel().SaveProcess2(sessionId, quickApp.AssociatedProcess, options, false);
                        // The summary reports the process identity returned by the process service
                        // rather than the one that was sent.
                        quickAppSummary.ProcessIdentity = result.Identity;
                    }
                }
                else
                {
                    // Imports first merge the app's allowed processes into server settings.
                    // UpdateSystemSettings then adds the process itself if no entry with its Id
                    // exists.
                    UpdateQuickAppSystemSettings(quickApp.AssociatedItems, resourceIdentity);
                    UpdateSystemSettings(quickApp, quickApp.AssociatedProcess.ProcessIdentity, resourceIdentity, isImport, initializationVariables);
                }
                // Reached only when every step above has returned; any exception leaves the scope
                // uncompleted.
                transaction.Complete();
            }
            return quickAppSummary;
        }

        /// <summary>
        /// Publishes a quick app: releases its process, rebuilds every generated artefact and
        /// returns a summary with the new identities. Stale activity forms are deleted before new
        /// ones are built, so their identities can be reused. The work type is built before the
        /// process is saved, so the process carries the work-type identity. The released process
        /// identity is copied back before the AI provider and the forms are built from it.
        /// </summary>
        public QuickAppSummary PublishQuickApp(string sessionId, ResourceIdentity resourceIdentity, QuickApp quickApp)
        {
            ArgumentValidator.ValidateForNotNull("quickApp", quickApp);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            // Filled step by step below: work-type identity, app identity, process identity, CNJ
            // form, query Ids and, for AI agents, the provider.
            var quickAppSummary = new QuickAppSummary();
            var createNewQuickApp = false;
            // Forms deleted by DeleteNodeAssociatedFile; stays empty for a new app.
            // ConstructActivityForms and CreateCaptureActivityNode match new forms to these by
            // name to reuse their Id and version.
            FormIdentityCollection deletedForms = new FormIdentityCollection();
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                IQuickAppRepository quickAppRepository = RepositoryFactory.CreateQuickAppRepository();
                QuickAppReader reader = new QuickAppReader();
                QuickAppDesignSettings existingQuickAppDesignSettings = null;

                QuickAppIdentity quickAppIdentity = new QuickAppIdentity { Id = quickApp.Id, Name = quickApp.Name, Version = quickApp.Version };

                // Lock checks and form clean-up apply only to an app that already has an Id.
                if (!string.IsNullOrEmpty(quickApp.Id))
                {
                    ResourceIdentity lockedBy = IsQuickAppLocked(quickAppIdentity);

                    if (lockedBy != null)
                    {
                        if (resourceIdentity.Id != lockedBy.Id)
                        {
                            var exception = ExceptionHandler.CreateUserException(ErrorCode.WorkflowArtefactLockedByAnotherUser, null);
                            throw exception;
                        }
                        quickAppRepository.UnlockQuickApp(quickAppIdentity, resourceIdentity);
                    }

                    var associatedData = reader.GetAssociatedArtefacts(quickAppIdentity, false);

                    // Kept so that the previous design settings' access tokens can be removed from
                    // the work type and queries before the current tokens are applied.
                    existingQuickAppDesignSettings = associatedData.QuickAppDesignSettings;
                    // Unlike SaveQuickApp, the CNJ form stays in the associations here, so it is
                    // locked along with the other artefacts.
                    associatedData.CreateNewJobFormIdentity = quickApp.AssociatedProcess.Data.CnjFormIdentity;

                    // Runs before the form builds below. Forms of nodes that need rebuilding are
                    // deleted, and their identities are returned for reuse.
                    deletedForms = DeleteNodeAssociatedFile(sessionId, associatedData.Nodes, quickApp);

                    LockQuickAppArtefacts(resourceIdentity, associatedData);
                }

                // Checked after the lock block, so a GUID is generated only for a new app.
                // createNewQuickApp later fixes the new app's version at 1.
                if (string.IsNullOrEmpty(quickApp.Id))
                {
                    createNewQuickApp = true;
                    quickApp.Id = BinaryConverter.GenerateGuid();
                }

                // Must run before SaveProcess2, because BuildWorkType writes a new work-type
                // identity into the process data that is saved next.
                var workQueueDefinition = BuildOrRegenerateWorkType(sessionId, quickApp, quickAppSummary, existingQuickAppDesignSettings);

                var publishOptions = new SaveProcessOptions
                {
                    Release = true
                };

                SavedProcess saveResult = null;

                publishOptions.IgnoreSaveWarnings = true;
                publishOptions.IsQuickWorkflowSolutionPublish = true;
                // DORDALIX-232858 Do not check for duplicates, if the quick app is being re-published.
                quickApp.AssociatedProcess.Data.IgnoreDuplicateNameCheck = true;

                using (var processFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    // Release is true here, unlike the draft save. The returned identity is the
                    // released process version that every later step uses.
                    saveResult = processFactory.CreateChannel().SaveProcess2(sessionId, quickApp.AssociatedProcess, publishOptions, false);
                }
                // A new app is version 1; otherwise the version is read again from storage with
                // the true flag, after the release.
                if (createNewQuickApp)
                {
                    quickApp.Version = 1;
                }
                else
                {
                    quickApp.Version = reader.GetQuickAppMaxVersion(quickApp.Id, true);
                }
                // The summary Id uses the version just settled; AddRecourceAccess later keys the
                // access tokens on it.
                quickAppSummary.Id = new QuickAppIdentity { Id = quickApp.Id, Name = quickApp.Name, Version = quickApp.Version };
                quickAppSummary.ProcessIdentity = saveResult.Identity;

                //Update the latest process version to quick app object for CEBPM client.
                quickApp.AssociatedProcess.ProcessIdentity.Id = saveResult.Identity.Id;
                quickApp.AssociatedProcess.ProcessIdentity.Name = saveResult.Identity.Name;
                quickApp.AssociatedProcess.ProcessIdentity.Version = saveResult.Identity.Version;
                // The business rule returned by the save also replaces the one on the client's
                // process object.
                quickApp.AssociatedProcess.AssociatedBusinessRule = saveResult.AssociatedBusinessRule;

                // Build AI Agent provider
                // build Form
                if (quickApp.AppType == QuickAppType.QuickAIAgent)
                {
                    // AI-agent apps get a landing-page form and an AI provider instead of a CNJ
                    // form. The provider is built after the process identity update above, so its
                    // settings point at the released process.
                    BuildAIAgentLandingPageForm(sessionId, quickApp);
                    BuildQuickAIAgentProvider(sessionId, quickApp, quickAppSummary);
                }
                else if (quickApp.Version == 1 || quickApp.AppType == QuickAppType.CaptureBasedWorkflow)
                {
                    // Built for a first version or for every capture-based publish. For example,
                    // re-publishing a standard app at version 3 skips this and reuses the CNJ form
                    // already named in the process data.
                    BuildCreateNewJobForm(sessionId, quickApp, quickAppSummary);
                }
                else
                {
                    // Later publishes of a standard app keep the existing CNJ form identity, so
                    // BuildActivityForms can keep activity forms off its name.
                    quickAppSummary.CNJForm = quickApp.AssociatedProcess.Data.CnjFormIdentity;
                }

                // Receives the CNJ form so that capture-type activity forms avoid its name, and
                // deletedForms so that rebuilt forms keep their previous Id and version.
                BuildActivityForms(sessionId, quickApp, deletedForms, quickAppSummary.CNJForm);

                // Runs after the work type exists, so the queries are built against it.
                // existingQuickAppDesignSettings is null for a new app.
                CreateAndAssociateQueries(sessionId, quickApp, quickAppSummary, resourceIdentity, workQueueDefinition, existingQuickAppDesignSettings);

                // The repository publish comes after all generated artefacts, so the stored app
                // holds the query Ids, landing page and provider set above.
                quickAppRepository.PublishQuickApp(resourceIdentity, quickApp);
                AddRecourceAccess(quickApp, quickAppSummary);
                // Registers the released process among the quick-app allowed processes; with
                // isImport false, no variable collection is needed.
                UpdateSystemSettings(quickApp, saveResult.Identity, resourceIdentity, false, null);
                transaction.Complete();
            }
            return quickAppSummary;
        }
        /// <summary>
        /// Adds the process to the QuickAppsSettings allowed-process list as a main process. The
        /// section is written back only when no entry with the same Id exists. For example, two
        /// calls for one process write once and then return without an update.
        /// </summary>
        public void AddProcessToQuickAppSystemSettings(ProcessIdentity processIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            var serverReader = new ServerReader();
            ServerSettings2 serverSettings = serverReader.GetServerSettings3((short)ServerSettingsSection.QuickAppsSettings);
            // Matching is by process Id alone, so a new version of an already listed process adds
            // no second entry.
            int allowedProcessIndex = serverSettings.ServerSettings.ServerEntity.QuickAppsSettings.AllowedProcesses.FindIndex(allowedProcess => allowedProcess.Id == processIdentity.Id);
            if (allowedProcessIndex == -1)
            {
                var allowedProcess = BuildAllowedProcess(processIdentity);

                serverSettings.ServerSettings.ServerEntity.QuickAppsSettings.AllowedProcesses.Add(allowedProcess);

                var serverWriter = new ServerWriter();
                serverWriter.UpdateServerSettings4(serverSettings, resourceIdentity, ServerSettingsSection.QuickAppsSettings);
            }
        }

        /// <summary>
        /// Returns the lock holder that the repository reports for the app; the identity and its Id
        /// must be non-empty.
        /// </summary>
        public ResourceIdentity IsQuickAppLocked(QuickAppIdentity quickAppIdentity)
        {
            ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("quickAppIdentity", quickAppIdentity.Id);

            var resourceIdentity = new ResourceIdentity();
            // Requested with TransactionScopeOption.Suppress, so the lock read does not join an
            // ambient transaction, such as the one SaveQuickApp and PublishQuickApp hold when they
            // call this.
            using (var Transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                resourceIdentity = RepositoryFactory.CreateQuickAppRepository().IsQuickAppLocked(quickAppIdentity);

                Transaction.Complete();
            }

            return resourceIdentity;
        }

        /// <summary>
        /// Reports the quick app that the repository links to the given artefact. Only artefactId
        /// is validated; artefactType is passed on as is.
        /// </summary>
        public QuickAppIdentity IsArtefactInQuickWorkflowSolution(QuickWorkflowSolutionArtefactType artefactType, string artefactId)
        {
            ArgumentValidator.ValidateForNotNull("artefactId", artefactId);

            QuickAppIdentity quickAppIdentity = null;
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                quickAppIdentity = RepositoryFactory.CreateQuickAppRepository().IsArtefactInQuickWorkflowSolution(artefactType, artefactId);

                transaction.Complete();
            }
            return quickAppIdentity;
        }
        /// <summary>
        /// Locks the app record, then its associated process and forms through
        /// LockQuickAppArtefacts. A lock held by another resource on any of them throws before the
        /// scope is completed.
        /// </summary>
        public void LockQuickApp(QuickAppIdentity quickAppIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateQuickAppRepository().LockQuickApp(quickAppIdentity, resourceIdentity);

                QuickAppReader reader = new QuickAppReader();
                QuickAppAssociations associatedData = reader.GetAssociatedArtefacts(quickAppIdentity, false);
                LockQuickAppArtefacts(resourceIdentity, associatedData);

                transaction.Complete();
            }
        }
        /// <summary>
        /// Releases the app lock, then the process lock (only when the process Id is non-empty) and
        /// the form locks. UnLockForms unlocks only forms that currently have a lock holder. The
        /// landing page is included only for AI-agent apps.
        /// </summary>
        public void UnlockQuickApp(QuickAppIdentity quickAppIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateQuickAppRepository().UnlockQuickApp(quickAppIdentity, resourceIdentity);

                QuickAppReader reader = new QuickAppReader();
                QuickAppAssociations associatedData = reader.GetAssociatedArtefacts(quickAppIdentity, false);
                if (associatedData.ProcessIdentity != null && !string.IsNullOrEmpty(associatedData.ProcessIdentity.Id))
                {
                    ProcessWriter processWriter = new ProcessWriter();
                    processWriter.UnlockProcess(associatedData.ProcessIdentity, resourceIdentity);
                }
                FormIdentityCollection formIdentityCollection = new FormIdentityCollection();
                // The CNJ form is wrapped in a one-item collection so it goes through the same
                // UnLockForms path as the take-activity forms.
                formIdentityCollection.Add(associatedData.CreateNewJobFormIdentity);
                this.UnLockForms(formIdentityCollection, resourceIdentity);

                this.UnLockForms(associatedData.TakeActivityForms, resourceIdentity);

                if (associatedData.QuickAppType == QuickAppType.QuickAIAgent && associatedData.LandingPageFormIdentity != null)
                {
                    FormIdentityCollection landingPageFormIdentityCollection = new FormIdentityCollection();
                    landingPageFormIdentityCollection.Add(associatedData.LandingPageFormIdentity);
                    this.UnLockForms(landingPageFormIdentityCollection, resourceIdentity);
                }

                transaction.Complete();
            }
        }
        /// <summary>
        /// Releases every lock on the app and its artefacts without checking who holds them; each
        /// form is unlocked in the name of its current holder.
        /// </summary>
        public void ForceUnlockQuickApp(QuickAppIdentity quickAppIdentity)
        {
            ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateQuickAppRepository().ForceUnlockQuickApp(quickAppIdentity);

                QuickAppReader reader = new QuickAppReader();
                QuickAppAssociations associatedData = reader.GetAssociatedArtefacts(quickAppIdentity, false);
                if (associatedData.ProcessIdentity != null && !string.IsNullOrEmpty(associatedData.ProcessIdentity.Id))
                {
                    ProcessWriter processWriter = new ProcessWriter();
                    processWriter.UnlockProcessForce(associatedData.ProcessIdentity);
                }
                if (associatedData.CreateNewJobFormIdentity != null && !string.IsNullOrEmpty(associatedData.CreateNewJobFormIdentity.Id))
                {
                    ForceUnlockForm(associatedData.CreateNewJobFormIdentity);
                }
                if (associatedData.TakeActivityForms != null && associatedData.TakeActivityForms.Count > 0)
                {
                    associatedData.TakeActivityForms.ForEach(formIdentity =>
                    {
                        ForceUnlockForm(formIdentity);
                    });
                }
                if (associatedData.QuickAppType == QuickAppType.QuickAIAgent && associatedData.LandingPageFormIdentity != null)
                {
                    ForceUnlockForm(associatedData.LandingPageFormIdentity);
                }
                transaction.Complete();
            }
        }

        /// <summary>
        /// Deletes the app record and, when deleteAllVersions and deleteArtefacts are both true,
        /// every generated artefact first. For example, deleteAllVersions true with deleteArtefacts
        /// false removes only the records, leaving the process, forms, work type and queries in
        /// place.
        /// </summary>
        public void DeleteQuickApp(QuickAppIdentity quickAppIdentity, ResourceIdentity resourceIdentity, bool deleteAllVersions,
            bool deleteArtefacts, bool isSolutionRollback)
        {
            ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                IQuickAppRepository quickAppRepository = RepositoryFactory.CreateQuickAppRepository();
                QuickAppReader reader = new QuickAppReader();

                // The app is unlocked before anything is deleted, whatever the flags.
                quickAppRepository.UnlockQuickApp(quickAppIdentity, resourceIdentity);

                if (deleteAllVersions && deleteArtefacts)
                {
                    QuickAppAssociations associatedData = reader.GetAssociatedArtefacts(quickAppIdentity, false);
                    // The AI provider and landing-page form belong only to AI-agent apps, so they
                    // are removed only for that type, each when its identity is present.
                    if (associatedData.QuickAppType == DalsaTix.Core.Model.Enumerations.QuickAppType.QuickAIAgent)
                    {
                        if (associatedData.AIAgentProvider != null)
                        {
                            AIWriter aiWriter = new AIWriter();
                            aiWriter.DeleteAIProvider(associatedData.AIAgentProvider);
                        }
                        if (associatedData.LandingPageFormIdentity != null)
                        {
                            FormIdentityCollection formIdentityCollection = new FormIdentityCollection();
                            formIdentityCollection.Add(associatedData.LandingPageFormIdentity);
                            DeleteForms(formIdentityCollection, resourceIdentity);
                        }
                    }
                    if (associatedData.ProcessIdentity != null && !string.IsNullOrEmpty(associatedData.ProcessIdentity.Id))
                    {
                        ProcessWriter processWriter = new ProcessWriter();
                        processWriter.DeleteMap(associatedData.ProcessIdentity, resourceIdentity, false, false, null, null, true);
                    }

                    FormIdentityCollection formIdentityCol = new FormIdentityCollection();
                    formIdentityCol.Add(associatedData.CreateNewJobFormIdentity);

                    this.DeleteForms(formIdentityCol, resourceIdentity);

                    this.DeleteForms(associatedData.TakeActivityForms, resourceIdentity);

                    if (associatedData.WorkType != null && !string.IsNullOrEmpty(associatedData.WorkType.Id))
                    {
                        WorkQueueDefinitionWriter workqueueDefWriter = new WorkQueueDefinitionWriter();
                        workqueueDefWriter.DeleteWorkQueueDefinition(associatedData.WorkType, true, associatedData.ProcessIdentity);
                    }

                    // Each query is deleted only when an Id is recorded for it; whether it still
                    // exists is not checked first.
                    if (associatedData.WorkQueueQuery != null && !string.IsNullOrEmpty(associatedData.WorkQueueQuery.Id))
                    {
                        QueryWriter queryWriter = new QueryWriter();
                        queryWriter.DeleteQuery(associatedData.WorkQueueQuery, false);
                    }

                    if (associatedData.JobQuery != null && !string.IsNullOrEmpty(associatedData.JobQuery.Id))
                    {
                        QueryWriter queryWriter = new QueryWriter();
                        queryWriter.DeleteQuery(associatedData.JobQuery, false);
                    }
                }

                // A solution rollback reads the associations again and removes the process from
                // server settings, whether or not artefacts were deleted above.
                if (isSolutionRollback)
                {
                    QuickAppAssociations associatedData = reader.GetAssociatedArtefacts(quickAppIdentity, false);
                    ProcessWriter processWriter = new ProcessWriter();
                    processWriter.RemoveFromSettings(associatedData.ProcessIdentity, resourceIdentity);
                }

                // The record delete comes last, so the association reads above can still find the
                // app's links.
                quickAppRepository.DeleteQuickApp(quickAppIdentity, deleteAllVersions);

                transaction.Complete();
            }
        }

        /// <summary>
        /// Ensures the process is in the allowed-process list, then walks the input variables
        /// looking for folder-filter variables. On import the variables come from the jobVariables
        /// collection read in SaveQuickApp, and the method returns after that pass. Otherwise each
        /// input-variable identity is resolved by Id against the process's Variables.
        /// </summary>
        private void UpdateSystemSettings(QuickApp quickApp, ProcessIdentity processIdentity, ResourceIdentity resourceIdentity, bool isImport, JobVariableCollection jobVariables)
        {
            AddProcessToQuickAppSystemSettings(processIdentity, resourceIdentity);

            short fCount = 0;
            if (isImport)
            {
                jobVariables.ForEach(initializationVariable =>
                {
                    if ((initializationVariable != null) && (initializationVariable.VariableType == VariableType.FolderFilter))
                    {
                        fCount += 1;
                    }
                });
                return;
            }

            quickApp.AssociatedProcess.Data.InputVariables.ForEach(initializationVariable =>
            {
                var processVariable = quickApp.AssociatedProcess.Variables.FirstOrDefault(variable => variable.Identity.Id == initializationVariable.Id);
                if ((processVariable != null) && (processVariable.VariableType == VariableType.FolderFilter))
                {
                    fCount += 1;
                }
            });
        }

        /// <summary>
        /// Allowed processes built here are always typed as Main.
        /// </summary>
        private AllowedProcess BuildAllowedProcess(ProcessIdentity processIdentity)
        {
            return new AllowedProcess
            {
                Id = processIdentity.Id,
                ProcessType = (short)ProcessType.Main
            };
        }

        #region Private
        /// <summary>
        /// Moves the CNJ form, take-activity forms, both queries and the work type into the given
        /// category. Returns a summary that holds only the rewritten CNJ form identity. Forms are
        /// bumped one version and set under construction. Queries and the work type are updated
        /// through their services only when they still exist.
        /// </summary>
        private QuickAppSummary UpdateArtefactsCategory(string sessionId, ResourceIdentity resourceIdentity, QuickAppAssociations associatedData, CategoryIdentity category)
        {
            var savedArtefactsSummary = new QuickAppSummary();
            FormIdentityCollection associatedForms = new FormIdentityCollection();
            // The CNJ form goes in alone with isCreateNewJobForm true, so its new identity is
            // recorded in the summary; the take-activity forms pass false.
            associatedForms.Add(associatedData.CreateNewJobFormIdentity);
            this.UpdateFormsCategory(associatedForms, category, savedArtefactsSummary, resourceIdentity, true);
            this.UpdateFormsCategory(associatedData.TakeActivityForms, category, savedArtefactsSummary, resourceIdentity, false);

            // The query channel is opened only when at least one of the two queries still exists;
            // each query is checked again inside before it is updated.
            if ((associatedData.JobQuery != null && DoesQueryExist(associatedData.JobQuery.Id))
                || (associatedData.WorkQueueQuery != null && DoesQueryExist(associatedData.WorkQueueQuery.Id)))
            {
                using (var factory = CoreServicesCommunicator.CreateCoreQueryServiceChannelFactory())
                {
                    var queryService = factory.CreateChannel();
                    if (associatedData.JobQuery != null && DoesQueryExist(associatedData.JobQuery.Id))
                    {
                        Query jobQuery = queryService.GetQuery(sessionId, associatedData.JobQuery);
                        jobQuery.Category = category;
                        queryService.UpdateQuery(sessionId, jobQuery, true);
                    }
                    if (associatedData.WorkQueueQuery != null && DoesQueryExist(associatedData.WorkQueueQuery.Id))
                    {
                        Query workQueueQuery = queryService.GetQuery(sessionId, associatedData.WorkQueueQuery);
                        workQueueQuery.Category = category;
                        queryService.UpdateQuery(sessionId, workQueueQuery, true);
                    }
                }
            }

            if (associatedData.WorkType != null)
            {
                using (var factory = CoreServicesCommunicator.CreateCoreWorkQueueDefinitionChannelFactory())
                {
                    var workQueueService = factory.CreateChannel();
                    WorkTypeOptions options = new WorkTypeOptions();
                    options.ApplyMaintenanceAccess = false;
                    WorkQueueDefinition workQueueDef = workQueueService.GetWorkQueueDefinition(sessionId, associatedData.WorkType, options);
                    // An empty Id back from the service means the work type no longer exists, so
                    // nothing is updated.
                    if (!string.IsNullOrEmpty(workQueueDef.Identity.Id))
                    {
                        UpdateWorkQueueDefinitionOptions updateOptions = new UpdateWorkQueueDefinitionOptions();
                        updateOptions.IsQuickWorkflowSolutionPublish = true;
                        workQueueDef.CategoryIdentity = category;
                        workQueueService.UpdateWorkQueueDefinition(sessionId, workQueueDef, true, updateOptions);
                    }
                }
            }
            return savedArtefactsSummary;
        }


        /// <summary>
        /// Raises the form's version by 1 and gives its mobile and tablet variants that same
        /// number. For example, a form at 2 with a tablet variant ends with both at 3, whatever
        /// version the tablet variant had before.
        /// </summary>
        private void UpdateFormVersion(Form form)
        {
            double version = form.FormIdentity.Version;
            form.FormIdentity.Version = version + 1;
            if (form.MobileForm != null)
            {
                form.MobileForm.FormIdentity.Version = version + 1;
            }

            if (form.TabletForm != null)
            {
                form.TabletForm.FormIdentity.Version = version + 1;
            }
        }

        /// <summary>
        /// Only an app at version 0.01 has its process reset: the process version returns to 0.01
        /// and its status to under construction. The CNJ form, work type and both query Ids are
        /// cleared, so publishing builds them anew. Any other version leaves everything as it is.
        /// </summary>
        private void ResetProcessArtefacts(QuickApp quickApp)
        {
            if (quickApp.Version == 0.01)
            {
                quickApp.AssociatedProcess.ProcessIdentity.Version = 0.01;
                quickApp.AssociatedProcess.Data.Status = ProcessStatusType.UnderConstruction;
                quickApp.AssociatedProcess.Data.CnjFormIdentity = new FormIdentity();
                quickApp.AssociatedProcess.Data.WorkQueueDefinition = new WorkQueueDefinition();
                quickApp.JobQueryId = null;
                quickApp.WorkQueueQueryId = null;
            }
        }

        /// <summary>
        /// Locks the process map, if it exists, and then each associated form for the given
        /// resource. The process is locked only when nobody holds it, left as is when the same
        /// resource holds it, and any other holder raises ProcessLockedByAnotherUser. Forms follow
        /// the same rule through LockForms; null identities and missing forms are skipped.
        /// </summary>
        private void LockQuickAppArtefacts(ResourceIdentity resourceIdentity, QuickAppAssociations associatedData)
        {
            ResourceIdentity processLockedBy = null;
            if (associatedData.ProcessIdentity != null)
            {
                ProcessReader processReader = new ProcessReader();
                if (processReader.ProcessMapExists(associatedData.ProcessIdentity))
                {
                    processLockedBy = processReader.IsProcessLocked(associatedData.ProcessIdentity);
                    if (processLockedBy != null && resourceIdentity.Id != processLockedBy.Id)
                    {
                        var exception = ExceptionHandler.CreateUserException(ErrorCode.ProcessLockedByAnotherUser, null);
                        throw exception;
                    }
                    if (processLockedBy == null)
                    {
                        ProcessWriter processWriter = new ProcessWriter();
                        processWriter.LockProcess(associatedData.ProcessIdentity, resourceIdentity);
                    }
                }
            }

            FormIdentityCollection formIdentityCollection = new FormIdentityCollection();
            formIdentityCollection.Add(associatedData.CreateNewJobFormIdentity);
            this.LockForms(formIdentityCollection, resourceIdentity);

            this.LockForms(associatedData.TakeActivityForms, resourceIdentity);
            if (associatedData.QuickAppType == QuickAppType.QuickAIAgent && associatedData.LandingPageFormIdentity != null)
            {
                FormReader formReader = new FormReader();
                // The landing page's name is read from the stored form by Id before locking.
                associatedData.LandingPageFormIdentity.Name = formReader.GetFormName(associatedData.LandingPageFormIdentity.Id);
                FormIdentityCollection landingPageFormIdentityCollection = new FormIdentityCollection();
                landingPageFormIdentityCollection.Add(associatedData.LandingPageFormIdentity);
                this.LockForms(landingPageFormIdentityCollection, resourceIdentity);
            }
        }

        /// <summary>
        /// Returns true when the reader resolves the identity to one with a non-null Id. Returns
        /// false when that Id is null or FormDoesNotExist is raised; any other user exception
        /// propagates.
        /// </summary>
        private bool DoesFormExist(FormReader formReader, FormIdentity formIdentity)
        {
            try
            {
                var forminIden = formReader.GetFormIdentity(formIdentity);
                if (forminIden.Id != null)
                    return true;
            }
            catch (UserException ex)
            {
                if (ex.ErrorCode != ErrorCode.FormDoesNotExist)
                    throw;
            }
            return false;
        }

        /// <summary>
        /// Probes the query by reading its name: success means it exists and QueryDoesNotExist
        /// means it does not. Any other user exception propagates.
        /// </summary>
        private bool DoesQueryExist(string queryId)
        {
            try
            {
                QueryReader reader = new QueryReader();
                reader.GetQueryName(queryId);
                return true;
            }
            catch (UserException ex)
            {
                if (ex.ErrorCode != ErrorCode.QueryDoesNotExist)
                    throw;
            }
            return false;
        }

        /// <summary>
        /// Creates or updates the released landing-page form for an AI-agent app and stores its Id
        /// in quickApp.LandingPageId. An Id that no longer resolves to a form (FormDoesNotExist)
        /// counts as no form, so a new one is built.
        /// </summary>
        private void BuildAIAgentLandingPageForm(string sessionId, QuickApp quickApp)
        {
            Form existingForm = null;
            FormIdentity referenceForm = null;
            using (var factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                var channel = factory.CreateChannel();
                if (!string.IsNullOrEmpty(quickApp.LandingPageId))
                {
                    try
                    {
                        var formReader = new FormReader();
                        existingForm = formReader.GetForm(new FormIdentity() { Id = quickApp.LandingPageId }, false);
                    }
                    catch (UserException ex)
                    {
                        if (ex.ErrorCode != ErrorCode.FormDoesNotExist)
                            throw;
                    }
                }

                if (existingForm != null)
                {
                    // Go forward to update the default info on the form.
                    QuickAppFormBuilder updateFormBuilder = new QuickAppFormBuilder();
                    updateFormBuilder.UpdateCopilotInsights(existingForm, quickApp.Name);
                    updateFormBuilder.UpdateForm(existingForm, quickApp.Name);
                    var options = new SaveArtefactOptions();

                    existingForm.Status = FormStatus.Released;
                    // The existing form is saved as its next version; for example, 4 becomes 5.
                    existingForm.FormIdentity.Version += 1;
                    referenceForm = channel.SaveForm(sessionId, existingForm, options).FormIdentity;
                }
                else
                {
                    //Create the form from builder.
                    QuickAppFormBuilder formBuilder = new QuickAppFormBuilder();
                    var aiAgentForm = formBuilder.Build(quickApp.Name, quickApp.CategoryIdentity, quickApp.DesignSettings.ResourceAccessTokens);
                    var saveOptions = new SaveArtefactOptions();
                    aiAgentForm.Status = FormStatus.Released;
                    // A new landing page takes the app's version, which PublishQuickApp has
                    // already set; for example, 1 on a first publish.
                    aiAgentForm.FormIdentity.Version = quickApp.Version;
                    referenceForm = channel.SaveForm(sessionId, aiAgentForm, saveOptions).FormIdentity;
                }
            }
            quickApp.LandingPageId = referenceForm.Id;
        }

        /// <summary>
        /// Collects the process variables that the process data lists as inputs, matching by Id and
        /// skipping variables without an identity, then builds the CNJ form from them. For a
        /// capture-based workflow that already has a CNJ form, a form with the default CNJ name is
        /// deleted first. If no such form exists, the name is checked against the stored quick app
        /// instead.
        /// </summary>
        private void BuildCreateNewJobForm(string sessionId, QuickApp quickApp, QuickAppSummary quickAppSummary)
        {
            VariableCollection inputVariables = new VariableCollection();

            foreach (VariableIdentity inputVariable in quickApp.AssociatedProcess.Data.InputVariables)
            {
                Variable variable = quickApp.AssociatedProcess.Variables.Find(delegate (Variable item)
                { if (item.Identity != null) { return item.Identity.Id == inputVariable.Id; } return false; });
                if (variable != null)
                    inputVariables.Add(variable);
            }

            if (quickApp.AppType == QuickAppType.CaptureBasedWorkflow && quickApp.AssociatedProcess.Data.CnjFormIdentity != null
                && !string.IsNullOrEmpty(quickApp.AssociatedProcess.Data.CnjFormIdentity.Id))
            {
                FormReader formReader = new FormReader();
                // The default CNJ name is the process name from the summary followed by the
                // localized create-new-job string, the same name InternalBuildCNJForm gives.
                string formName = quickAppSummary.ProcessIdentity.Name + Strings.GetString(StringName.CreateNewJob);
                var deleteFormIdentity = new FormIdentity()
                {
                    Name = formName,
                    Version = 0
                };

                if (DoesFormExist(formReader, deleteFormIdentity))
                {
                    using (var factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                    {
                        var channel = factory.CreateChannel();
                        DeleteArtefactOptions options = new DeleteArtefactOptions();
                        channel.DeleteForm(sessionId, deleteFormIdentity, true, options);
                    }
                }
                else
                {
                    // Raises SaveFormNameAlreadyExist under the conditions described at that
                    // method; its return value is not needed here.
                    this.DoesFormUsedInQuickWorkFlowAlreadyExistsWithSameName(quickApp, deleteFormIdentity);
                }
            }
            BuildCNJForm(sessionId, quickAppSummary, inputVariables, quickApp);
        }

        /// <summary>
        /// Returns true when a form with the given identity exists and the stored quick app with
        /// this Id has a different name. Throws SaveFormNameAlreadyExist when the stored app has
        /// the same name. FormDoesNotExist yields false; any other user exception, including
        /// SaveFormNameAlreadyExist raised inside the try, is rethrown.
        /// </summary>
        public bool DoesFormUsedInQuickWorkFlowAlreadyExistsWithSameName(QuickApp quickApp, FormIdentity formIdentity)
        {
            bool IsEditForm = false;
            try
            {
                QuickAppReader quickAppReader = new QuickAppReader();
                if (this.DoesFormExist(new FormReader(), formIdentity))
                {
                    QuickAppIdentity QuickappIdentity = new QuickAppIdentity()
                    {
                        Id = quickApp.Id,
                        Version = 0
                    };
                    // The lookup passes the app Id with version 0; the returned identity's Name is
                    // compared with the incoming app name.
                    var idenResult = quickAppReader.GetQuickAppIdentity(QuickappIdentity);
                    if (idenResult != null && idenResult.Name == quickApp.Name)
                    {
                        var exception = ExceptionHandler.CreateUserException(ErrorCode.SaveFormNameAlreadyExist, null);
                        throw exception;
                    }
                    IsEditForm = true;
                }
            }
            catch (UserException ex)
            {
                if (ex.ErrorCode != ErrorCode.FormDoesNotExist)
                    throw;
            }

            return IsEditForm;
        }

        /// <summary>
        /// Registers the app's access list against the saved summary's Id and version.
        /// Design-setting tokens are added as they are, and each functional-access resource becomes
        /// a user-type grant.
        /// </summary>
        private void AddRecourceAccess(QuickApp quickApp, QuickAppSummary quickAppSummary)
        {
            ResourceAccessCollection resAccessCollection = new ResourceAccessCollection();
            quickApp.DesignSettings.ResourceAccessTokens.ForEach(resourceAccessToken =>
            {
                resAccessCollection.Add(resourceAccessToken);
            });

            quickApp.DesignSettings.FunctionalAccessResources.ForEach(functionalAccessResource =>
            {
                resAccessCollection.Add(BuildResourceAccess(functionalAccessResource, AccessType.User));
            });

            var sr = RepositoryFactory.CreateSecurityRepository();
            sr.AddResourceAccessTokens(resAccessCollection, quickAppSummary.Id.Id, quickAppSummary.Id.Version);
        }

        /// <summary>
        /// The permission type is always Grant; only the access type varies between callers.
        /// </summary>
        private ResourceAccess BuildResourceAccess(ResourceIdentity resourceIdentity, AccessType accessType)
        {
            ResourceAccess resourceAccess = new ResourceAccess
            {
                AccessType = accessType,
                PermissionType = PermissionType.Grant,
                ResourceIdentity = resourceIdentity,
            };

            return resourceAccess;
        }

        /// <summary>
        /// Chooses the scan variant when the process has capture enabled and the app is not
        /// capture-based, and the regular CNJ variant otherwise. Builds that single form through
        /// the form service and records the first returned form as the CNJ form. Any build error
        /// aborts with QuickAppBuildFormsFailed carrying the errors' text.
        /// </summary>
        private void BuildCNJForm(string sessionId, QuickAppSummary quickAppSummary, VariableCollection inputVariables, QuickApp quickApp)
        {
            bool enabledScanCreateNewJob = quickApp.AssociatedProcess.Data.CaptureEnabled;
            BuildFormInfoCollection buildFormInfoCollection = new BuildFormInfoCollection();
            BuildFormInfo buildFormInfo;
            if (enabledScanCreateNewJob && quickApp.AppType != QuickAppType.CaptureBasedWorkflow)
            {
                buildFormInfo = InternalBuildScanCreateNewJob(quickAppSummary.ProcessIdentity, inputVariables, quickApp.DesignSettings);
            }
            else
            {
                buildFormInfo = InternalBuildCNJForm(quickAppSummary.ProcessIdentity, inputVariables, quickApp.CategoryIdentity, quickApp.DesignSettings);
            }

            buildFormInfoCollection.Add(buildFormInfo);
            using (var factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                var channel = factory.CreateChannel();
                // Passes no process, unlike BuildActivityForms.
                var result = channel.BuildForms2(sessionId, buildFormInfoCollection, null);
                if (result.Errors.Count > 0)
                {
                    var exception = ExceptionHandler.CreateUserException(ErrorCode.QuickAppBuildFormsFailed, null, result.Errors.ToString());
                    throw exception;
                }
                quickAppSummary.CNJForm = result.Forms[0];
            }
        }

        /// <summary>
        /// Ensures the app has a work-queue query and a job query. A query is created when its Id
        /// is empty or names a query that no longer exists. Otherwise an identity-only Query is
        /// built, and SaveOrUpdateQuery fetches the stored one. New queries start from the default
        /// query for the work type, plus preset custom columns and the widths listed below.
        /// </summary>
        private void CreateAndAssociateQueries(string sessionId, QuickApp quickApp, QuickAppSummary quickAppSummary, ResourceIdentity resourceIdentity,
            WorkQueueDefinition workQueueDefinition, QuickAppDesignSettings quickAppDesignSettings)
        {
            bool createNewQuery = false;
            Query workQueueQuery = new Query();
            if (string.IsNullOrEmpty(quickApp.WorkQueueQueryId) || (!string.IsNullOrEmpty(quickApp.WorkQueueQueryId) && !DoesQueryExist(quickApp.WorkQueueQueryId)))
            {
                createNewQuery = true;
                workQueueQuery.CreateDefaultQuery(quickApp.Name, QueryType.WorkQueue, quickApp.CategoryIdentity, resourceIdentity, workQueueDefinition);
                workQueueQuery.SetCustomColumns(ServerConstants.WorkQueueQuickAppQueryDefaultColumns);
                QueryColumnCollection queryColumns = new QueryColumnCollection();
                // Column widths: the SLA indicator column is 40 wide and the other columns 180.
                queryColumns.Add(BuildQueryColumn("ActivitySlaStatus", 40, DateFormat.LongForm));
                queryColumns.Add(BuildQueryColumn("NodeName", 180, DateFormat.LongForm));
                queryColumns.Add(BuildQueryColumn("ProcessName", 180, DateFormat.LongForm));
                queryColumns.Add(BuildQueryColumn("DueDate", 180, DateFormat.LongForm));
                queryColumns.Add(BuildQueryColumn("ResourceName", 180, DateFormat.LongForm));
                workQueueQuery.Data.UpdateQueryColumnWidths(queryColumns);
            }
            else
            {
                workQueueQuery.Identity.Id = quickApp.WorkQueueQueryId;
                workQueueQuery.QueryType = workQueueQuery.Identity.QueryType = QueryType.WorkQueue;
            }
            this.SaveOrUpdateQuery(sessionId, quickApp, quickAppSummary, createNewQuery, workQueueQuery, workQueueDefinition, quickAppDesignSettings);

            // Reset so the job query decides on its own whether it is new.
            createNewQuery = false;
            Query jobQuery = new Query();
            if (string.IsNullOrEmpty(quickApp.JobQueryId) || (!string.IsNullOrEmpty(quickApp.JobQueryId) && !DoesQueryExist(quickApp.JobQueryId)))
            {
                createNewQuery = true;
                jobQuery.CreateDefaultQuery(quickApp.Name, QueryType.Job, quickApp.CategoryIdentity, resourceIdentity, workQueueDefinition);
                jobQuery.SetCustomColumns(ServerConstants.JobListQuickAppQueryDefaultColumns);
                QueryColumnCollection queryColumns = new QueryColumnCollection();
                queryColumns.Add(BuildQueryColumn("JobSLA", 40, DateFormat.LongForm));
                queryColumns.Add(BuildQueryColumn("ProcessName", 180, DateFormat.LongForm));
                queryColumns.Add(BuildQueryColumn("ExpectedDuration", 180, DateFormat.LongForm));
                queryColumns.Add(BuildQueryColumn("Status", 150, DateFormat.LongForm));
                jobQuery.Data.UpdateQueryColumnWidths(queryColumns);
            }
            else
            {
                jobQuery.Identity.Id = quickApp.JobQueryId;
                jobQuery.QueryType = jobQuery.Identity.QueryType = QueryType.Job;
            }
            SaveOrUpdateQuery(sessionId, quickApp, quickAppSummary, createNewQuery, jobQuery, workQueueDefinition, quickAppDesignSettings);

        }

        private QueryColumn BuildQueryColumn(string name, short width, DateFormat dateFormat)
        {
            return new QueryColumn
            {
                Name = name,
                Width = width,
                DateFormat = dateFormat
            };
        }

        /// <summary>
        /// Adds a new query or updates the stored one. In both cases it writes the resulting Id
        /// into the quick app and its summary: WorkQueueQueryId or JobQueryId, by query type. An
        /// update fetches the stored query, points it at the current work type and category,
        /// reapplies the key-data columns and permissions, and saves it back.
        /// </summary>
        private void SaveOrUpdateQuery(string sessionId, QuickApp quickApp, QuickAppSummary quickAppSummary,
            bool createNewQuery, Query query, WorkQueueDefinition workQueueDef, QuickAppDesignSettings quickAppDesignSettings)
        {
            if (createNewQuery)
            {
                AddSelectedQueryFields(quickApp, query);
                AddQueryAccessPermissions(quickApp, query, quickAppDesignSettings);
                using (var factory = CoreServicesCommunicator.CreateCoreQueryServiceChannelFactory())
                {
                    var channel = factory.CreateChannel();
                    channel.AddQuery(sessionId, query, true);

                    if (query.QueryType == QueryType.WorkQueue)
                    {
                        // The Id is read from the query object after AddQuery has returned.
                        quickAppSummary.WorkQueueQueryId = quickApp.WorkQueueQueryId = query.Identity.Id;
                    }
                    else
                    {
                        quickAppSummary.JobQueryId = quickApp.JobQueryId = query.Identity.Id;
                    }
                }
            }
            else
            {
                using (var factory = CoreServicesCommunicator.CreateCoreQueryServiceChannelFactory())
                {
                    var channel = factory.CreateChannel();
                    QueryIdentity queryIdentity = new QueryIdentity { Id = query.Identity.Id, };
                    Query apiQuery = channel.GetQuery(sessionId, queryIdentity);
                    apiQuery.UpdateWorkQueueDefinition(workQueueDef);
                    apiQuery.Category = quickApp.CategoryIdentity;
                    if (query.QueryType == QueryType.WorkQueue)
                    {
                        quickAppSummary.WorkQueueQueryId = quickApp.WorkQueueQueryId = query.Identity.Id;
                    }
                    else
                    {
                        quickAppSummary.JobQueryId = quickApp.JobQueryId = query.Identity.Id;
                    }
                    AddSelectedQueryFields(quickApp, apiQuery);
                    AddQueryAccessPermissions(quickApp, apiQuery, quickAppDesignSettings);
                    channel.UpdateQuery(sessionId, apiQuery, true);
                }
            }
        }

        /// <summary>
        /// Reconciles the query's columns with the key-data fields. A field flagged for this query
        /// type is added if missing, and an unflagged one is removed if present. A width setting of
        /// 100 is added only when the query already has column settings and none for that field.
        /// Finally the Actions column is moved to the end.
        /// </summary>
        private void AddSelectedQueryFields(QuickApp quickApp, Query query)
        {
            quickApp.DesignSettings.KeyDataFields.ForEach(keyDataField =>
            {
                int index = query.Data.Columns.FindIndex(delegate (string field) { return field == keyDataField.VarId; });
                
                bool useKeyDataField = false;
                // && binds tighter than ||, so this reads as (work-queue query and
                // UseInWorkQueueQuery) or (job query and UseInJobQuery).
                if (query.QueryType == QueryType.WorkQueue && keyDataField.UseInWorkQueueQuery == true || query.QueryType == QueryType.Job && keyDataField.UseInJobQuery == true)
                {
                    useKeyDataField = true;
                }

                if (useKeyDataField && index == -1)
                {
                    query.Data.Columns.Add(keyDataField.VarId);
                    if (query.Data.ColumnsSettings.Count > 0 && query.Data.ColumnsSettings.FindIndex(delegate (QueryColumn columnSetting)
                        { return columnSetting.Name == keyDataField.VarId; }) == -1)
                    {
                        var queryColumn = new QueryColumn
                        {
                            Name = keyDataField.VarId,
                            Width = 100,
                            DateFormat = DateFormat.LongForm
                        };
                        query.Data.ColumnsSettings.Add(queryColumn);
                    }
                }
                else if (!useKeyDataField && index > -1)
                {
                    query.Data.Columns.RemoveAt(index);
                }
            });

            // For example, columns A, Actions, B become A, B, Actions; when Actions is already
            // last or absent, nothing moves.
            int actions = query.Data.Columns.FindIndex(delegate (string field) { return field == "Actions"; });
            if (actions > -1 && actions != query.Data.Columns.Count - 1)
            {
                query.Data.Columns.RemoveAt(actions);
                query.Data.Columns.Add("Actions");
            }
        }

        /// <summary>
        /// Ends with the query's resource permissions replaced by one entry per current
        /// design-setting token, keeping each token's permission type. Its functional access
        /// becomes one Grant per functional-access resource.
        /// </summary>
        private void AddQueryAccessPermissions(QuickApp quickApp, Query query, QuickAppDesignSettings quickAppDesignSettings)
        {
            if (quickAppDesignSettings != null)
            {
                RemoveExistingResourceAccessTokens(query, quickAppDesignSettings.ResourceAccessTokens);
            }
            RemoveExistingResourceAccessTokens(query, quickApp.DesignSettings.ResourceAccessTokens);
            query.ResourcePermissions = new ResourcePermissionCollection();
            quickApp.DesignSettings.ResourceAccessTokens.ForEach(resourceAccessToken =>
            {
                var resourcePermission = new ResourcePermission
                {
                    PermissionType = resourceAccessToken.PermissionType,
                    ResourceIdentity = resourceAccessToken.ResourceIdentity,
                };
                query.ResourcePermissions.Add(resourcePermission);
            });

            query.FunctionalAccess = new ResourcePermissionCollection();
            quickApp.DesignSettings.FunctionalAccessResources.ForEach(functionalAccessToken =>
            {
                var resourcePermission = new ResourcePermission
                {
                    PermissionType = PermissionType.Grant,
                    ResourceIdentity = functionalAccessToken,
                };
                query.FunctionalAccess.Add(resourcePermission);
            });
        }

        /// <summary>
        /// For each token, removes only the first permission whose resource Id matches, so a
        /// resource listed twice keeps its later entry.
        /// </summary>
        private void RemoveExistingResourceAccessTokens(Query query, ResourceAccessCollection resourceAccessCollection)
        {
            resourceAccessCollection.ForEach(resourceAccessToken =>
            {
                int resourcePermissionIndex =
                    query.ResourcePermissions.FindIndex(resourcePermission => resourcePermission.ResourceIdentity.Id == resourceAccessToken.ResourceIdentity.Id);
                if (resourcePermissionIndex != -1)
                {
                    query.ResourcePermissions.RemoveAt(resourcePermissionIndex);
                }
            });
        }

        /// <summary>
        /// Returns the work type for the publish. When the process data names one and the service
        /// returns it with an Id, it is updated in place, with category, key-data fields and access
        /// tokens refreshed. When no Id is named, or the named one comes back with an empty Id, a
        /// new work type is built.
        /// </summary>
        private WorkQueueDefinition BuildOrRegenerateWorkType(string sessionId, QuickApp quickApp, QuickAppSummary quickAppSummary, QuickAppDesignSettings quickAppDesignSettings)
        {
            WorkQueueDefinition workQueueDef = null;
            if (!string.IsNullOrEmpty(quickApp.AssociatedProcess.Data.WorkQueueDefinition.Identity.Id))
            {
                using (var factory = CoreServicesCommunicator.CreateCoreWorkQueueDefinitionChannelFactory())
                {
                    var channel = factory.CreateChannel();
                    WorkTypeOptions options = new WorkTypeOptions();
                    options.ApplyMaintenanceAccess = false;
                    workQueueDef = channel.GetWorkQueueDefinition(sessionId, quickApp.AssociatedProcess.Data.WorkQueueDefinition.Identity, options);
                    if (!string.IsNullOrEmpty(workQueueDef.Identity.Id))
                    {
                        workQueueDef.CategoryIdentity = quickApp.CategoryIdentity;
                        this.AddWorkQueueDefinitionFields(quickApp, workQueueDef);

                        var updateOptions = new UpdateWorkQueueDefinitionOptions();
                        updateOptions.IsQuickWorkflowSolutionPublish = true;

                        AddWorkTypeMaintenanceAccess(quickApp, workQueueDef, quickAppDesignSettings);
                        channel.UpdateWorkQueueDefinition(sessionId, workQueueDef, true, updateOptions);
                        // The summary takes the identity from the process data, which already
                        // names this work type.
                        quickAppSummary.WorkQueueDefinitionIdentity = quickApp.AssociatedProcess.Data.WorkQueueDefinition.Identity;
                    }
                    else
                    {
                        workQueueDef = this.BuildWorkType(sessionId, quickApp, quickAppSummary);
                    }
                }
            }
            else
            {
                workQueueDef = this.BuildWorkType(sessionId, quickApp, quickAppSummary);
            }
            return workQueueDef;
        }

        /// <summary>
        /// Creates a new work type under a fresh GUID, named after the process with spaces turned
        /// into underscores (Expense Claim becomes Expense_Claim). Writes its identity into both
        /// the summary and the process data, so the process saved next refers to it.
        /// </summary>
        private WorkQueueDefinition BuildWorkType(string sessionId, QuickApp quickApp, QuickAppSummary quickAppSummary)
        {
            var workQueueDef = new WorkQueueDefinition();
            using (var factory = CoreServicesCommunicator.CreateCoreWorkQueueDefinitionChannelFactory())
            {
                var channel = factory.CreateChannel();
                string name = quickApp.AssociatedProcess.Data.Identity.Name.Replace(' ', '_');
                workQueueDef.Name = name;
                workQueueDef.Id = BinaryConverter.GenerateGuid();
                workQueueDef.CategoryIdentity = quickApp.CategoryIdentity;
                this.AddWorkQueueDefinitionFields(quickApp, workQueueDef);
                // The design-setting token collection is assigned directly, so the work type
                // starts with exactly the app's current tokens.
                workQueueDef.ResourceAccessTokens = quickApp.DesignSettings.ResourceAccessTokens;
                channel.AddWorkQueueDefinition(sessionId, workQueueDef, false, true);
                var workTypeIdentity = new WorkQueueDefinitionIdentity { Name = workQueueDef.Name, Id = workQueueDef.Id, };
                quickAppSummary.WorkQueueDefinitionIdentity = workTypeIdentity;
                quickApp.AssociatedProcess.Data.WorkQueueDefinition.Identity = workTypeIdentity;
            }

            return workQueueDef;
        }

        /// <summary>
        /// Removes the tokens of the previous and current design settings by resource Id, then
        /// appends the current ones, so re-publishing does not duplicate them. For example,
        /// previous {A, B}, current {B, C} and work type {A, B, X} end as {X, B, C}.
        /// </summary>
        private void AddWorkTypeMaintenanceAccess(QuickApp quickApp, WorkQueueDefinition workQueueDefinition, QuickAppDesignSettings quickAppDesignSettings)
        {
            if (quickAppDesignSettings != null)
            {
                RemoveExistingResourceAccessTokens(workQueueDefinition, quickAppDesignSettings.ResourceAccessTokens);
            }
            RemoveExistingResourceAccessTokens(workQueueDefinition, quickApp.DesignSettings.ResourceAccessTokens);
            quickApp.DesignSettings.ResourceAccessTokens.ForEach(resourceAccessToken =>
            {
                workQueueDefinition.ResourceAccessTokens.Add(resourceAccessToken);
            });
        }

        /// <summary>
        /// As for queries, only the first token per matching resource Id is removed.
        /// </summary>
        private void RemoveExistingResourceAccessTokens(WorkQueueDefinition workQueueDefinition, ResourceAccessCollection resourceAccessCollection)
        {
            resourceAccessCollection.ForEach(resourceAccessToken =>
            {
                int resourceAccessIndex =
                    workQueueDefinition.ResourceAccessTokens.FindIndex(currentAccessToken => currentAccessToken.ResourceIdentity.Id == resourceAccessToken.ResourceIdentity.Id);
                if (resourceAccessIndex != -1)
                {
                    workQueueDefinition.ResourceAccessTokens.RemoveAt(resourceAccessIndex);
                }
            });
        }

        /// <summary>
        /// Adds a field for each key-data field not yet on the work type, matched by field Name
        /// against the variable Id. Fields that already exist get their display name and default
        /// value refreshed. New fields are numbered after the existing ones: with 3 fields present,
        /// the next new fields get positions 4, then 5.
        /// </summary>
        private void AddWorkQueueDefinitionFields(QuickApp quickApp, WorkQueueDefinition workQueueDefinition)
        {
            short fieldPosition = 1;
            if (workQueueDefinition.Fields.Count > 0)
            {
                fieldPosition = (short)(workQueueDefinition.Fields.Count + 1);
            }

            quickApp.DesignSettings.KeyDataFields.ForEach(keyDataField =>
            {
                var fieldExists = workQueueDefinition.Fields.Find(workQueueDefField => workQueueDefField.Name == keyDataField.VarId);
                // The matching process variable supplies display name, type and default value, so
                // each key-data field is expected to name a variable of the process.
                var processVariable = quickApp.AssociatedProcess.Variables.Find(variable => variable.Identity.Id == keyDataField.VarId);

                if (fieldExists == null)
                {
                    // Set on the key-data field only when a new work-type field is created for it.
                    keyDataField.UsedInWorkType = true;
                    object defaultvalue = processVariable.Value;
                    // A date default containing @Today is stored as the current UTC time. A
                    // boolean default becomes 1 for "true" in any letter case and 0 otherwise
                    // ("True" becomes "1"). Every value is then stringified with the invariant
                    // culture.
                    if ((processVariable.VariableType == VariableType.Date) && defaultvalue.ToString().Contains("@Today"))
                        defaultvalue = DateTime.UtcNow;
                    else if (processVariable.VariableType == VariableType.Boolean)
                    {
                        int boolValue = defaultvalue.ToString().Equals("true", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
                        defaultvalue = boolValue;
                    }
                    var workQueueField = new WorkQueueDefinitionField
                    {
                        Name = keyDataField.VarId,
                        DisplayName = processVariable.Identity.DisplayName,
                        FieldType = processVariable.VariableType,
                        DefaultValue = Convert.ToString(defaultvalue, CultureInfo.InvariantCulture),
                        Position = fieldPosition,
                    };
                    ++fieldPosition;
                    workQueueDefinition.Fields.Add(workQueueField);
                }
                else
                {
                    // Existing fields keep their position and type; only the display name and the
                    // default, converted as above, are refreshed.
                    fieldExists.DisplayName = processVariable.Identity.DisplayName;
                    object defaultvalue = processVariable.Value;
                    if ((processVariable.VariableType == VariableType.Date) && defaultvalue.ToString().Contains("@Today"))
                        defaultvalue = DateTime.UtcNow;
                    else if (processVariable.VariableType == VariableType.Boolean)
                    {
                        int boolValue = defaultvalue.ToString().Equals("true", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
                        defaultvalue = boolValue;
                    }
                    fieldExists.DefaultValue = Convert.ToString(defaultvalue, CultureInfo.InvariantCulture);
                }
            });
        }

        /// <summary>
        /// Describes a released capture CNJ form for one process, named after the process plus the
        /// localized create-new-job string, in the app's category and with the design-setting
        /// access tokens.
        /// </summary>
        private BuildFormInfo InternalBuildCNJForm(ProcessIdentity processIdentity, VariableCollection inputVariables, CategoryIdentity categoryIdentity, QuickAppDesignSettings quickAppDesignSettings)
        {
            BuildFormInfo buildFormInfo = new BuildFormInfo();
            buildFormInfo.FormType = FormType.CaptureCreateNewJob;

            BuildCNJFormData buildCNJFormData = new BuildCNJFormData();
            buildCNJFormData.BuildAndRelease = true;
            buildCNJFormData.UpdateAssociatedFilePathForProcess = true;
            buildCNJFormData.Processes = new ProcessSummaryCollection();
            buildCNJFormData.FormIdentity.AutomaticallyPopulate = false;
            buildCNJFormData.FormIdentity.Name = processIdentity.Name + Strings.GetString(StringName.CreateNewJob);
            buildCNJFormData.CategoryIdentity = categoryIdentity;

            ProcessSummary buildFormProcess = new ProcessSummary();
            buildFormProcess.Identity = new ProcessIdentity
            {
                Id = processIdentity.Id,
                Version = processIdentity.Version,
                Name = processIdentity.Name,
            };
            buildCNJFormData.NewResourceAccessTokens = quickAppDesignSettings.ResourceAccessTokens;
            buildCNJFormData.Processes.Add(buildFormProcess);
            buildCNJFormData.InputVariables = inputVariables;
            buildFormInfo.BuildFormData = buildCNJFormData;

            return buildFormInfo;
        }

        /// <summary>
        /// Describes a released scan CNJ form. The process summary is marked capture-enabled, and
        /// the name joins the process name, an underscore, the localized scan-queue string and CNJ,
        /// with illegal characters removed. No category is set, unlike InternalBuildCNJForm.
        /// </summary>
        private BuildFormInfo InternalBuildScanCreateNewJob(ProcessIdentity processIdentity, VariableCollection inputVariables, QuickAppDesignSettings quickAppDesignSettings)
        {
            BuildFormInfo buildFormInfo = new BuildFormInfo();
            buildFormInfo.FormType = FormType.ScanCreateNewJob;

            BuildScanCNJFormData buildCNJFormData = new BuildScanCNJFormData();
            buildCNJFormData.BuildAndRelease = true;
            buildCNJFormData.UpdateAssociatedFilePathForProcess = true;
            buildCNJFormData.Processes = new ProcessSummaryCollection();

            ProcessSummary buildFormProcess = new ProcessSummary();
            buildFormProcess.Identity = new ProcessIdentity
            {
                Id = processIdentity.Id,
                Version = processIdentity.Version,
                Name = processIdentity.Name,
            };
            buildFormProcess.CaptureEnabled = true;
            buildCNJFormData.NewResourceAccessTokens = quickAppDesignSettings.ResourceAccessTokens;
            buildCNJFormData.Processes.Add(buildFormProcess);
            buildCNJFormData.InputVariables = inputVariables;
            buildCNJFormData.FormIdentity.Name = DalsaTix.Common.Constants.FormConstants.RemoveIllegalCharacters(processIdentity.Name + "_" + Strings.GetString(StringName.ScanQueue) + "CNJ", false);
            buildFormInfo.BuildFormData = buildCNJFormData;

            return buildFormInfo;
        }

        /// <summary>
        /// Merges the given allowed processes into the whole server settings entity and writes it
        /// back. Entries whose Id is already present are skipped. When the stored list is empty,
        /// the given collection itself becomes the list. LastModifiedBy is set only when a resource
        /// is supplied.
        /// </summary>
        private void UpdateQuickAppSystemSettings(AllowedProcessCollection associatedItems, ResourceIdentity resourceIdentity)
        {
            ServerWriter serverWriter = new ServerWriter();
            ServerReader serverReader = new ServerReader();

            var serverSettings = serverReader.GetServerSettings();
            QuickAppSettings quickAppsSettings = serverSettings.ServerEntity.QuickAppsSettings;

            if (resourceIdentity != null)
            {
                serverSettings.LastModifiedBy = resourceIdentity.Id;
            }

            if ((quickAppsSettings.AllowedProcesses.Count > 0))
            {
                foreach (var allowedProcess in associatedItems)
                {
                    if (quickAppsSettings.AllowedProcesses.FirstOrDefault(item => item.Id == allowedProcess.Id) == null)
                    {
                        quickAppsSettings.AllowedProcesses.Add(allowedProcess);
                    }
                }
            }
            else
            {
                quickAppsSettings.AllowedProcesses = associatedItems;
            }

            serverWriter.UpdateServerSettingsServerEntity(serverSettings);
        }

        /// <summary>
        /// Finds the activity nodes that need forms and rejects duplicate activity names across
        /// them and the capture nodes. Then builds all activity forms in one form-service call,
        /// with the process passed in. Any build error aborts with QuickAppBuildFormsFailed.
        /// </summary>
        private void BuildActivityForms(string sessionId, QuickApp quickApp, FormIdentityCollection deletedForms, FormIdentity CNJForm)
        {
            NodeCollection p_CaptureNodes = new NodeCollection();
            NodeCollection actNodes = this.GetNodesUsingDataObjects(quickApp.AssociatedProcess, false, p_CaptureNodes, quickApp.AppType);
            // After this call p_CaptureNodes also holds the data-object nodes, which
            // ValidateActivityName appends to it.
            this.ValidateActivityName(actNodes, p_CaptureNodes);
            BuildFormInfoCollection buildFormInfoCollection = new BuildFormInfoCollection();
            buildFormInfoCollection = ConstructActivityForms(quickApp, actNodes, deletedForms, CNJForm);
            using (var factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                var channel = factory.CreateChannel();
                var result = channel.BuildForms2(sessionId, buildFormInfoCollection, quickApp.AssociatedProcess);
                if (result.Errors.Count > 0)
                {
                    var exception = ExceptionHandler.CreateUserException(ErrorCode.QuickAppBuildFormsFailed, null, result.Errors.ToString());
                    throw exception;
                }
            }
        }

        /// <summary>
        /// Creates or renames the AI provider for an AI-agent app and stores its identity in both
        /// the app and the summary. A lookup that fails with the provider-not-found message counts
        /// as no provider, so a new one is added; any other exception propagates.
        /// </summary>
        private void BuildQuickAIAgentProvider(string sessionId, QuickApp quickApp, QuickAppSummary quickAppSummary)
        {
            AIProviderIdentity aiProviderIdentity;
            using (var factory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
            {
                var channel = factory.CreateChannel();
                AIProvider existingAIProvider = null;
                if (quickApp.AIAgentProvider != null)
                {
                    try
                    {
                        existingAIProvider = channel.GetAIProvider(sessionId, new AIProviderIdentity() { Id = quickApp.AIAgentProvider.Id });
                    }
                    catch (System.Exception ex)
                    {
                        // Every exception type is caught, so not-found is recognised by comparing
                        // the message with the localized AIProviderNotFound error string.
                        if (ErrorStrings.GetErrorString(ErrorCode.AIProviderNotFound) != ex.Message)
                        {
                            throw;
                        }
                    }
                }

                if (existingAIProvider != null)
                {
                    existingAIProvider.Summary.DisplayName = quickApp.Name;
                    existingAIProvider.Summary.Identity.Name = quickApp.Name;
                    aiProviderIdentity = existingAIProvider.Summary.Identity;
                    channel.UpdateAIProvider(sessionId, existingAIProvider);
                }
                else
                {
                    //Create AI Provider
                    AIAgentProviderSettings settings = new AIAgentProviderSettings()
                    {
                        CustomService = null,
                        Process = quickApp.AssociatedProcess.ProcessIdentity
                    };
                    // A new provider reuses the quick app's Id and name, is used for neither
                    // CoPilot nor extraction, and points at the process identity just updated from
                    // the release.
                    AIProviderSummary summary = new AIProviderSummary()
                    {
                        Identity = new AIProviderIdentity()
                        {
                            Id = quickApp.Id,
                            Name = quickApp.Name
                        },
                        UseForCoPilot = false,
                        UseForExtraction = false,
                        AIProviderType = AIProviderType.AIAgent,
                        DisplayName = quickApp.Name,
                    };
                    existingAIProvider = new AIProvider();
                    existingAIProvider.Settings = settings;
                    existingAIProvider.Summary = summary;
                    aiProviderIdentity = channel.AddAIProvider(sessionId, existingAIProvider);
                }
            }

            quickApp.AIAgentProvider = aiProviderIdentity;
            quickAppSummary.AIAgentProvider = aiProviderIdentity;
        }

        /// <summary>
        /// Sorts the non-automatic activity nodes of the process. A node uses a data object when an
        /// input variable, or failing that an output variable, maps to a root-level data-object
        /// process variable. Such nodes are returned, except capture, validation, verification and
        /// scan nodes of capture-based workflows. Capture-type nodes without one go into
        /// captureNodes, again not for capture-based workflows, and other node types without one
        /// are left out. With isDeleteForm true, each node is also compared against the latest
        /// released version.
        /// </summary>
        private NodeCollection GetNodesUsingDataObjects(Core.Model.Processes.Process process, bool isDeleteForm, NodeCollection captureNodes, QuickAppType quickAppType)
        {
            NodeCollection activityNodes = new NodeCollection(process);
            ProcessReader processReader = new ProcessReader();
            ProcessIdentity processIdentity = new ProcessIdentity();
            processIdentity.Id = process.ProcessIdentity.Id;

            processIdentity.Name = process.ProcessIdentity.Name;
            if (isDeleteForm)
            {
                try
                {
                    // Asks for the latest released version; a ProcessDoesNotExist error is
                    // tolerated, while other user errors propagate.
                    var iden = processReader.GetLatestProcessVersion(processIdentity, ProcessStatusType.Released, false);
                    processIdentity.Version = iden.LatestVersion;
                }
                catch (UserException ex)
                {
                    if (ex.ErrorCode != ErrorCode.ProcessDoesNotExist)
                        throw;
                }
            }
            foreach (var node in process.Nodes)
            {
                ActivityNode activityNode = node as ActivityNode;
                if (activityNode != null && !activityNode.Automatic)
                {
                    // A null variable list counts as empty.
                    bool isUsingDataObject = DetermineIfNodeVariablesUseRootLevelDataObject(activityNode.InputVariables ?? new VariableCollection(),
                        process.Variables);
                    if (!isUsingDataObject)
                    {
                        isUsingDataObject = DetermineIfNodeVariablesUseRootLevelDataObject(activityNode.OutputVariables ?? new VariableCollection(),
                            process.Variables);
                    }
                    if (isUsingDataObject)
                    {
                        if (activityNode.NodeType == NodeType.CaptureActivity
                            || activityNode.NodeType == NodeType.ValidationActivity
                            || activityNode.NodeType == NodeType.VerificationActivity
                            || activityNode.NodeType == NodeType.ScanActivity)
                        {
                            if (quickAppType != QuickAppType.CaptureBasedWorkflow)
                            {
                                activityNodes.Add(activityNode);
                            }
                        }
                        else
                        {
                            activityNodes.Add(activityNode);
                        }
                    }
                    else
                    {
                        if (activityNode.NodeType == NodeType.CaptureActivity
                            || activityNode.NodeType == NodeType.ValidationActivity
                            || activityNode.NodeType == NodeType.VerificationActivity
                            || activityNode.NodeType == NodeType.ScanActivity)
                        {
                            if (quickAppType != QuickAppType.CaptureBasedWorkflow)
                            {
                                captureNodes.Add(activityNode);
                            }
                        }
                    }
                    if (isDeleteForm)
                    {
                        this.ValidateAndRemoveFormForDataObjectVariable(processIdentity, activityNode, activityNodes);
                    }
                }
            }
            return activityNodes;
        }

        /// <summary>
        /// Runs only for a released process version (above 0). Compares the activity's current
        /// variables with those stored for that version. If a data-object variable in the stored
        /// inputs, or failing that outputs, is missing from the current ones, AssociatedFile is
        /// cleared and the node is added to the result, so its form is deleted and rebuilt.
        /// </summary>
        private void ValidateAndRemoveFormForDataObjectVariable(ProcessIdentity processIdentity, ActivityNode activity, NodeCollection nodes)
        {
            if (processIdentity.Version > 0)
            {
                ProcessReader processReader = new ProcessReader();
                bool variableRemoved = false;
                VariableCollection ipVariables = new VariableCollection();
                VariableCollection opVariables = new VariableCollection();
                processReader.GetInputAndOutputVariablesForActivity(processIdentity, activity.Identity.Id, ipVariables, opVariables);
                if (ipVariables.Count > 0 && activity.InputVariables != null)
                {
                    variableRemoved = CheckDataObjectVariablesRemoved(activity.InputVariables, ipVariables);
                }

                if (!variableRemoved)
                {
                    if (opVariables.Count > 0 && activity.OutputVariables != null)
                    {
                        variableRemoved = CheckDataObjectVariablesRemoved(activity.OutputVariables, opVariables);
                    }
                }

                if (variableRemoved)
                {
                    activity.AssociatedFile = null;
                    if (!nodes.Contains(activity))
                    {
                        nodes.Add(activity);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as one node variable matches, by Id, a DataObject process variable
        /// whose value points at the root object.
        /// </summary>
        private bool DetermineIfNodeVariablesUseRootLevelDataObject(VariableCollection nodeVariables, VariableCollection processVariables)
        {
            foreach (Variable variable in nodeVariables)
            {
                Variable processVariable = processVariables.Find(v => v.Identity.Id == variable.Identity.Id);
                if (processVariable != null && processVariable.VariableType == Model.Enumerations.VariableType.DataObject
                    && this.DetermineIfDataObjectVariablePointsToRoot(processVariable))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when any DataObject variable in existingVariables has no variable with the
        /// same Id in nodeVariables. For example, stored {Order (data object), Note} against
        /// current {Note} gives true.
        /// </summary>
        private bool CheckDataObjectVariablesRemoved(VariableCollection nodeVariables, VariableCollection existingVariables)
        {
            List<Variable> dataObjectVariables = existingVariables.FindAll(item => item.VariableType == Model.Enumerations.VariableType.DataObject);
            foreach (Variable variable in dataObjectVariables)
            {
                if (nodeVariables.FindIndex(item => item.Identity.Id == variable.Identity.Id) == -1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The variable value is parsed as DataObject JSON. A blank ModelObjectType marks the root
        /// object; a model type name marks a nested one.
        /// </summary>
        private bool DetermineIfDataObjectVariablePointsToRoot(Variable dataObjectVariable)
        {
            DataObject dataObject = JsonConverter.ConvertFromJson<DataObject>(dataObjectVariable.Value.ToString());

            return string.IsNullOrWhiteSpace(dataObject.ModelObjectType);
        }

        /// <summary>
        /// Groups the nodes into one build request per form type. Capture-type nodes without root
        /// data objects are included only while they have no associated file. Data-object nodes are
        /// always included, and take-activity nodes come only from them. A request is added only
        /// when its group has members, in the order take activity, doc review, validation,
        /// verification, scan.
        /// </summary>
        private BuildFormInfoCollection ConstructActivityForms(QuickApp quickApp, NodeCollection nodes, FormIdentityCollection deletedForms, FormIdentity CNJForm)
        {
            BuildFormInfoCollection buildFormInfos = new BuildFormInfoCollection();
            Core.Model.Processes.Process process = quickApp.AssociatedProcess;
            BuildTakeActivityFormData buildTakeActivityFormData = this.CreateTakeActivityFormData(quickApp);
            BuildDocReviewFormData buildDocReviewFormData = this.CreateDocReviewFormData();
            BuildValidationFormData buildValidationFormData = this.CreateValidationFormData();
            BuildVerificationFormData buildVerificationFormData = this.CreateVerificationData();
            BuildScanActivityFormData buildScanActivityFormData = this.CreateScanFormData();

            // Capture Nodes
            NodeCollection p_CaptureNodes = new NodeCollection();
            // Repeats the node classification to collect the capture nodes; the data-object nodes
            // it also returns are already in the nodes argument.
            GetNodesUsingDataObjects(quickApp.AssociatedProcess, false, p_CaptureNodes, quickApp.AppType);

            foreach (var node in p_CaptureNodes)
            {
                var activityNode = node as ActivityNode;
                // A capture node that already has an associated file keeps its form and is not
                // rebuilt.
                if (activityNode.AssociatedFile == null)
                {
                    var nodeType = node.NodeType;
                    switch (nodeType)
                    {
                        case NodeType.CaptureActivity:
                            {
                                var captureActivity = this.CreateCaptureActivityNode(activityNode, quickApp.AssociatedProcess.Data.Category,
                        process.ProcessIdentity, quickApp, deletedForms, node.NodeType, CNJForm);

                                buildDocReviewFormData.CaptureActivities.Add(captureActivity);
                                break;
                            }
                        case NodeType.ValidationActivity:
                            {
                                var validationActivity = this.CreateCaptureActivityNode(activityNode, quickApp.AssociatedProcess.Data.Category,
                        process.ProcessIdentity, quickApp, deletedForms, node.NodeType, CNJForm);

                                buildValidationFormData.Nodes.Add(validationActivity);
                                break;
                            }
                        case NodeType.VerificationActivity:
                            {
                                var verificationActivity = this.CreateCaptureActivityNode(activityNode, quickApp.AssociatedProcess.Data.Category,
                        process.ProcessIdentity, quickApp, deletedForms, node.NodeType, CNJForm);

                                buildVerificationFormData.Nodes.Add(verificationActivity);
                                break;
                            }
                        case NodeType.ScanActivity:
                            {
                                var scanActivity = this.CreateCaptureActivityNode(activityNode, quickApp.AssociatedProcess.Data.Category,
                        process.ProcessIdentity, quickApp, deletedForms, node.NodeType, CNJForm);

                                buildScanActivityFormData.Nodes.Add(scanActivity);
                                break;
                            }
                    }
                }
            }

            foreach (var node in nodes)
            {
                var activityNode = node as ActivityNode;
                var nodeType = node.NodeType;
                switch (nodeType)
                {
                    case NodeType.CaptureActivity:
                        {
                            var captureActivity = this.CreateCaptureActivityNode(activityNode, quickApp.AssociatedProcess.Data.Category,
                                process.ProcessIdentity, quickApp, deletedForms, node.NodeType, CNJForm);

                            buildDocReviewFormData.CaptureActivities.Add(captureActivity);
                            break;
                        }
                    case NodeType.ValidationActivity:
                        {
                            var validationActivity = this.CreateCaptureActivityNode(activityNode, quickApp.AssociatedProcess.Data.Category,
                                process.ProcessIdentity, quickApp, deletedForms, node.NodeType, CNJForm);

                            buildValidationFormData.Nodes.Add(validationActivity);
                            break;
                        }
                    case NodeType.VerificationActivity:
                        {
                            var verificationActivity = this.CreateCaptureActivityNode(activityNode, quickApp.AssociatedProcess.Data.Category,
                                process.ProcessIdentity, quickApp, deletedForms, node.NodeType, CNJForm);

                            buildVerificationFormData.Nodes.Add(verificationActivity);
                            break;
                        }
                    case NodeType.ScanActivity:
                        {
                            var scanActivity = this.CreateCaptureActivityNode(activityNode, quickApp.AssociatedProcess.Data.Category,
                                process.ProcessIdentity, quickApp, deletedForms, node.NodeType, CNJForm);

                            buildScanActivityFormData.Nodes.Add(scanActivity);
                            break;
                        }
                    case NodeType.TakeActivity:
                        {
                            var takeActivity = new TakeActivityProcessActivityHelper();
                            takeActivity.Activity = node.Identity;
                            takeActivity.CategoryIdentity = process.Data.Category;
                            takeActivity.ProcessIdentity = process.ProcessIdentity;
                            UpdateVariableType(activityNode.InputVariables, quickApp.AssociatedProcess.Variables);
                            UpdateVariableType(activityNode.OutputVariables, quickApp.AssociatedProcess.Variables);
                            takeActivity.InputVariables = activityNode.InputVariables;
                            takeActivity.OutputVariables = activityNode.OutputVariables;
                            takeActivity.FormIdentity = new FormIdentity();
                            takeActivity.FormIdentity.AutomaticallyPopulate = false;
                            // Take-activity forms are named with the process name followed
                            // directly by the activity name (Claims and Review give ClaimsReview).
                            // Capture-type forms put an underscore between the two.
                            activityNode.AssociatedFile = process.ProcessIdentity.Name + activityNode.Identity.Name;
                            takeActivity.FormIdentity.Name = activityNode.AssociatedFile;

                            // A form deleted earlier in this publish with the same name, ignoring
                            // case, lends its Id and version, so the rebuilt form takes its place.
                            var form = deletedForms.Find(f => f.Name.Equals(activityNode.AssociatedFile, StringComparison.OrdinalIgnoreCase));
                            if (form != null)
                            {
                                takeActivity.FormIdentity.Id = form.Id;
                                takeActivity.FormIdentity.Version = form.Version;
                            }

                            buildTakeActivityFormData.Activities.Add(takeActivity);
                            break;
                        }
                }
            }

            if (buildTakeActivityFormData.Activities.Count > 0)
            {
                BuildFormInfo takeActivityBuildFormInfo = new BuildFormInfo();
                takeActivityBuildFormInfo.FormType = FormType.TakeActivity;
                takeActivityBuildFormInfo.BuildFormData = buildTakeActivityFormData;
                buildFormInfos.Add(takeActivityBuildFormInfo);
            }

            if (buildDocReviewFormData.CaptureActivities.Count > 0)
            {
                BuildFormInfo docReviewBuildFormInfo = new BuildFormInfo();
                docReviewBuildFormInfo.FormType = FormType.DocReviewQueue;
                docReviewBuildFormInfo.BuildFormData = buildDocReviewFormData;
                buildFormInfos.Add(docReviewBuildFormInfo);
            }

            if (buildValidationFormData.Nodes.Count > 0)
            {
                BuildFormInfo validationBuildFormInfo = new BuildFormInfo();
                validationBuildFormInfo.FormType = FormType.ValidationProcessQueue;
                validationBuildFormInfo.BuildFormData = buildValidationFormData;
                buildFormInfos.Add(validationBuildFormInfo);
            }

            if (buildVerificationFormData.Nodes.Count > 0)
            {
                BuildFormInfo verificationBuildFormInfo = new BuildFormInfo();
                verificationBuildFormInfo.FormType = FormType.VerificationProcessQueue;
                verificationBuildFormInfo.BuildFormData = buildVerificationFormData;
                buildFormInfos.Add(verificationBuildFormInfo);
            }

            if (buildScanActivityFormData.Nodes.Count > 0)
            {
                BuildFormInfo buildScanActivityFormInfo = new BuildFormInfo();
                buildScanActivityFormInfo.FormType = FormType.ScanActivity;
                buildScanActivityFormInfo.BuildFormData = buildScanActivityFormData;
                buildFormInfos.Add(buildScanActivityFormInfo);
            }

            return buildFormInfos;
        }

        /// <summary>
        /// Copies each node variable's type and display name from the process variable with the
        /// same Id. Unmatched node variables are left alone, and a null list is ignored.
        /// </summary>
        private void UpdateVariableType(VariableCollection nodeVariables, VariableCollection processVariables)
        {
            if (nodeVariables != null)
            {
                foreach (Variable variable in nodeVariables)
                {
                    Variable processVariable = processVariables.Find(v => v.Identity.Id == variable.Identity.Id);
                    if (processVariable != null)
                    {
                        variable.VariableType = processVariable.VariableType;
                        variable.Identity.DisplayName = processVariable.Identity.DisplayName;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the forms of stored activity nodes whose current node is among the nodes needing
        /// a new form, and returns the deleted identities for reuse. The .form extension is
        /// stripped from AssociatedFile to get the form name (Claims_Review.form gives
        /// Claims_Review). Names that resolve to no form go to the name check instead.
        /// </summary>
        private FormIdentityCollection DeleteNodeAssociatedFile(string sessionId, List<ActivityNode> existingNodes, QuickApp quickApp)
        {
            FormIdentityCollection deletedForms = new FormIdentityCollection();
            NodeCollection captureNodes = new NodeCollection();
            // With isDeleteForm true, the result also includes nodes whose data-object variables
            // were removed since the last release.
            NodeCollection actNodes = this.GetNodesUsingDataObjects(quickApp.AssociatedProcess, true, captureNodes, quickApp.AppType);
            foreach (var node in existingNodes)
            {
                if (!string.IsNullOrWhiteSpace(node.AssociatedFile))
                {
                    var formIdentity = new FormIdentity
                    {
                        Name = node.AssociatedFile.Replace(".form", string.Empty),
                        Version = 0
                    };

                    if (DoesFormExist(new FormReader(), formIdentity))
                    {
                        if (actNodes.FirstOrDefault(n => n.Identity.Id == node.Identity.Id) != null)
                        {
                            using (var factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                            {
                                var channel = factory.CreateChannel();
                                var deletedForm = channel.DeleteForm(sessionId, formIdentity, true, new DeleteArtefactOptions());
                                deletedForms.Add(deletedForm);
                            }
                        }
                    }
                    else
                    {
                        this.DoesFormUsedInQuickWorkFlowAlreadyExistsWithSameName(quickApp, formIdentity);
                    }
                }
            }
            return deletedForms;
        }

        /// <summary>
        /// Deletes each non-null form whose Id is non-blank and still resolves to a form name; null
        /// entries and missing forms are skipped.
        /// </summary>
        private void DeleteForms(FormIdentityCollection forms, ResourceIdentity resourceIdentity)
        {
            foreach (var formIdentity in forms)
            {
                if (formIdentity != null)
                {
                    formIdentity.AutomaticallyPopulate = false;
                    if (!string.IsNullOrWhiteSpace(formIdentity.Id) && !string.IsNullOrEmpty(new FormReader().GetFormName(formIdentity.Id)))
                    {
                        var formWriter = new FormWriter();
                        formWriter.DeleteForm(formIdentity, resourceIdentity);
                    }
                }
            }
        }

        /// <summary>
        /// Moves each existing form into the category. The form is locked for the resource if
        /// unlocked, and a lock by another resource throws. It is then bumped one version, set
        /// under construction and saved. For the CNJ form the new identity is recorded in the
        /// summary.
        /// </summary>
        private void UpdateFormsCategory(FormIdentityCollection forms, CategoryIdentity category, QuickAppSummary savedArtefactsSummary, ResourceIdentity resource, bool isCreateNewJobForm)
        {
            FormReader formReader = new FormReader();
            FormWriter formWriter = new FormWriter();
            foreach (var formIdentity in forms)
            {
                if (formIdentity != null)
                {
                    formIdentity.AutomaticallyPopulate = false;
                    if (!string.IsNullOrWhiteSpace(formIdentity.Id) && DoesFormExist(formReader, formIdentity))
                    {
                        ResourceIdentity lockedBy = formReader.IsFormLocked(formIdentity);
                        if (lockedBy == null || string.IsNullOrWhiteSpace(lockedBy.Id))
                        {
                            formWriter.LockForm(formIdentity, resource);
                        }
                        else if (resource.Id != lockedBy.Id)
                        {
                            var exception = ExceptionHandler.CreateUserException(ErrorCode.WorkflowArtefactLockedByAnotherUser, null);
                            throw exception;
                        }

                        Form form = formReader.GetForm(formIdentity, false);
                        form.CategoryId = category.Id;

                        this.UpdateFormVersion(form);
                        if (isCreateNewJobForm)
                        {
                            savedArtefactsSummary.CNJForm = form.FormIdentity;
                        }
                        form.Status = FormStatus.UnderConstruction;
                        formWriter.SaveForm(resource, form, true);
                    }
                }
            }
        }

        /// <summary>
        /// Locks each existing form for the resource unless it already holds the lock. A lock held
        /// by another resource throws WorkflowArtefactLockedByAnotherUser; null identities and
        /// missing forms are skipped.
        /// </summary>
        private void LockForms(FormIdentityCollection forms, ResourceIdentity resource)
        {
            FormReader formReader = new FormReader();
            FormWriter formWriter = new FormWriter();
            foreach (var formIdentity in forms)
            {
                if (formIdentity != null)
                {
                    formIdentity.AutomaticallyPopulate = false;
                    if (!string.IsNullOrWhiteSpace(formIdentity.Id) && DoesFormExist(formReader, formIdentity))
                    {
                        ResourceIdentity lockedBy = formReader.IsFormLocked(formIdentity);
                        if (lockedBy == null || string.IsNullOrWhiteSpace(lockedBy.Id))
                        {
                            formWriter.LockForm(formIdentity, resource);
                        }
                        else if (resource.Id != lockedBy.Id)
                        {
                            var exception = ExceptionHandler.CreateUserException(ErrorCode.WorkflowArtefactLockedByAnotherUser, null);
                            throw exception;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Take-activity forms use the process category and the design-setting access tokens, and
        /// start with an empty activity list for ConstructActivityForms to fill.
        /// </summary>
        private BuildTakeActivityFormData CreateTakeActivityFormData(QuickApp quickApp)
        {
            return new BuildTakeActivityFormData
            {
                BuildAndRelease = true,
                UpdateAssociatedFilePath = true,
                CategoryIdentity = quickApp.AssociatedProcess.Data.Category,
                NavigationMenuText = null,
                NewResourceAccessTokens = quickApp.DesignSettings.ResourceAccessTokens,
                Activities = new System.Collections.ObjectModel.ObservableCollection<TakeActivityProcessActivityHelper>(),
                IsQuickApp = true
            };
        }

        private BuildDocReviewFormData CreateDocReviewFormData()
        {
            return new BuildDocReviewFormData
            {
                BuildAndRelease = true,
                UpdateAssociatedFilePath = true,
                CaptureActivities = new CaptureActivityNodeHelperCollection(),
                IsQuickApp = true
            };
        }

        /// <summary>
        /// The take-activity and doc-review requests set IsQuickApp; the validation, verification
        /// and scan requests leave it unset.
        /// </summary>
        private BuildValidationFormData CreateValidationFormData()
        {
            return new BuildValidationFormData
            {
                BuildAndRelease = true,
                UpdateAssociatedFilePath = true,
                Nodes = new CaptureActivityNodeHelperCollection()
            };
        }

        private BuildVerificationFormData CreateVerificationData()
        {
            return new BuildVerificationFormData
            {
                BuildAndRelease = true,
                UpdateAssociatedFilePath = true,
                Nodes = new CaptureActivityNodeHelperCollection()
            };
        }

        private BuildScanActivityFormData CreateScanFormData()
        {
            return new BuildScanActivityFormData
            {
                BuildAndRelease = true,
                UpdateAssociatedFilePath = true,
                Nodes = new CaptureActivityNodeHelperCollection()
            };
        }

        /// <summary>
        /// Builds the request entry for a capture, validation, verification or scan form and
        /// settles the form's name. A name deleted earlier in this publish reuses that form's Id
        /// and version. A name already used by another activity form of the process, or equal to
        /// the CNJ form's name, gets a numeric suffix. Otherwise an existing form with the base
        /// name is deleted so the build can recreate it.
        /// </summary>
        private CaptureActivityNodeHelper CreateCaptureActivityNode(ActivityNode activityNode, CategoryIdentity categoryIdentity, ProcessIdentity processIdentity,
                                                                    QuickApp quickApp, FormIdentityCollection deletedForms, NodeType nodeType, FormIdentity CNJForm)
        {
            CaptureActivityNodeHelper captureActivity = new CaptureActivityNodeHelper();
            captureActivity.Node = new NodeSummary();
            captureActivity.Node.Identity = new NodeIdentity();
            captureActivity.Node.Identity.Name = activityNode.Identity.Name;
            captureActivity.Node.Identity.Id = activityNode.Identity.Id;
            captureActivity.Node.Identity.NodeType = nodeType;
            captureActivity.Process = new ProcessIdentity();
            captureActivity.Process = processIdentity;
            captureActivity.CategoryIdentity = categoryIdentity;
            captureActivity.FormIdentity = new FormIdentity();
            captureActivity.FormIdentity.AutomaticallyPopulate = false;
            // The base name joins process and activity names with an underscore; process Claims
            // with activity Review gives Claims_Review.
            activityNode.AssociatedFile = processIdentity.Name + "_" + activityNode.Identity.Name;
            captureActivity.FormIdentity.Name = activityNode.AssociatedFile;
            captureActivity.UseNode = true;
            captureActivity.IsQuickApp = true;
            this.UpdateVariableType(activityNode.InputVariables, quickApp.AssociatedProcess.Variables);
            this.UpdateVariableType(activityNode.OutputVariables, quickApp.AssociatedProcess.Variables);
            bool isFormAvailable = true;
            captureActivity.InputVariables = activityNode.InputVariables;
            captureActivity.OutputVariables = activityNode.OutputVariables;

            FormIdentity releasedForm = null;
            if (deletedForms.Count > 0)
            {
                releasedForm = deletedForms.Find(f => f.Name.Equals(activityNode.AssociatedFile, StringComparison.OrdinalIgnoreCase));
            }

            if (releasedForm != null)
            {
                captureActivity.FormIdentity.Id = releasedForm.Id;
                captureActivity.FormIdentity.Version = releasedForm.Version;
            }
            else
            {
                FormIdentity referenceFormIdentity = new FormIdentity
                {
                    Name = activityNode.AssociatedFile + ".form",
                };

                // The in-use check looks for the name with the .form extension, while the CNJ
                // comparison uses the bare name.
                if (new ProcessReader().IsActivityFormInUse(referenceFormIdentity, processIdentity) || (CNJForm != null && CNJForm.Name == activityNode.AssociatedFile))
                {
                    short formFamilyName = 1;
                    StringCollection nameResults = new FormReader().GetFormNames(new FormIdentity
                    {
                        Name = activityNode.AssociatedFile,
                    });

                    // With no stored names, the CNJ form name is added as the only entry. A CNJ
                    // form named exactly like the activity form then leads to the _1 suffix below.
                    if (nameResults.Count == 0)
                    {
                        nameResults.Add(CNJForm.Name);
                    }

                    // When the only match is the base name itself, the suffix is _1 and
                    // AssociatedFile takes the suffixed name too; Claims_Review becomes
                    // Claims_Review_1.
                    if (nameResults.Count == 1 && nameResults[0] == activityNode.AssociatedFile)
                    {
                        captureActivity.FormIdentity.Name = activityNode.AssociatedFile + "_"
                                                                + formFamilyName.ToString(CultureInfo.InvariantCulture);
                        activityNode.AssociatedFile = activityNode.AssociatedFile + "_"
                                                                + formFamilyName.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (nameResults.Count > 0)
                    {
                        foreach (var name in nameResults)
                        {
                            string[] tokens = name.Split('_');
                            if (tokens.Length != 0)
                            {
                                // The suffix is read from the last underscore token of each
                                // matching name, and the last name in the list wins. For example,
                                // with "Claims_Review_1" then "Claims_Review_2" returned, the new
                                // form is named "Claims_Review_3". A name whose last token is not
                                // a number is skipped; when none has one, the suffix is "_1".
                                short nameSuffix;
                                if (short.TryParse(tokens[tokens.Length - 1], NumberStyles.Integer, CultureInfo.InvariantCulture, out nameSuffix))
                                {
                                    formFamilyName = (short)(nameSuffix + 1);
                                }
                            }
                        }

                        captureActivity.FormIdentity.Name = activityNode.AssociatedFile + "_" + formFamilyName.ToString(CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    var formIdentity = new FormIdentity
                    {
                        Name = activityNode.AssociatedFile,
                        Version = 0
                    };

                    FormIdentity imIdentity = null;

                    try
                    {
                        imIdentity = new FormReader().GetFormIdentity(formIdentity);
                    }
                    catch (UserException ex)
                    {
                        // Any user exception marks the form as unavailable; only FormDoesNotExist
                        // is swallowed.
                        isFormAvailable = false;
                        if (ex.ErrorCode != ErrorCode.FormDoesNotExist)
                            throw;
                    }
                    if (imIdentity != null && isFormAvailable)
                    {
                        using (var factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                        {
                            var channel = factory.CreateChannel();
                            // The deletion runs under GlobalSettings.SystemSessionId, not the
                            // caller's session.
                            channel.DeleteForm(GlobalSettings.SystemSessionId, formIdentity, true, new DeleteArtefactOptions());
                        }
                    }
                }
            }
            return captureActivity;
        }

        /// <summary>
        /// Unlocks, without force, each non-null form whose current lock holder has a non-empty Id.
        /// </summary>
        private void UnLockForms(FormIdentityCollection forms, ResourceIdentity resource)
        {
            foreach (var formIdentity in forms)
            {
                if (formIdentity != null && !string.IsNullOrEmpty(new FormReader().IsFormLocked(formIdentity).Id))
                {
                    var formWriter = new FormWriter();
                    formWriter.UnLockForm(formIdentity, false, resource);
                }
            }
        }

        /// <summary>
        /// Names are grouped ignoring case, so Review and review count as duplicates and raise the
        /// create-new-job error.
        /// </summary>
        private void ThrowIfDuplicateActivityNameFound(NodeCollection nodes)
        {
            if (nodes.GroupBy(n => n.Identity.Name.ToString(), StringComparer.OrdinalIgnoreCase)
                .Where(g => g.Count() > 1)
                .Select(n => n.Key)
                .Any())
            {
                var exception = ExceptionHandler.CreateUserException(ErrorCode.DefaultCreateNewJobNOtPossibleDueToDuplicateActivities, null);
                throw exception;
            }
        }

        /// <summary>
        /// Unlocks with force in the name of the current holder; a form nobody holds is left alone.
        /// </summary>
        private void ForceUnlockForm(FormIdentity formIdentity)
        {
            ResourceIdentity lockedBy = new FormReader().IsFormLocked(formIdentity);
            if (lockedBy != null && !string.IsNullOrEmpty(lockedBy.Id))
            {
                new FormWriter().UnLockForm(formIdentity, true, lockedBy);
            }
        }

        /// <summary>
        /// Appends the data-object nodes into the captureNodes collection itself, then checks all
        /// of them together for duplicate names.
        /// </summary>
        private void ValidateActivityName(NodeCollection nodes, NodeCollection captureNodes)
        {
            var allNodes = captureNodes;
            foreach (var node in nodes)
            {
                allNodes.Add(node);
            }
            this.ThrowIfDuplicateActivityNameFound(allNodes); //Find duplicate names among capture, validation, verification, scan and take activities.
        }
        #endregion
    }
}
#endregion
