/*
 * Writes capture solutions and keeps the artefacts they aggregate in step with them: the process,
 * forms, classification group, OAuth server, import channel settings, resource access, recent
 * items and association rows, all inside ambient transactions. SaveCaptureSolution is the core
 * path. It assigns an id when missing, encrypts the email import password with the server security
 * key, picks the version, resolves the lock, saves through the capture solution repository and
 * then refreshes the associations. SaveCaptureSolutionForImport runs that path with isImport true
 * and records the given process and form associations in the same transaction.
 * DeleteCaptureSolution removes a solution and, on request, its artefacts, and deletes the
 * uploaded documents folder only after its transaction completes. The three lock methods change
 * the lock on the solution row first, then on each artefact read back from the store, and every
 * public method opens a Required scope, so it joins any outer transaction.
 */
using System;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Users;
using DalsaTix.Core.Security;
using DalsaTix.Common.Logging;
using System.Security.AccessControl;
using System.Transactions;
using System.Diagnostics;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.OAuthServer;
using DalsaTix.Core.Model.RecentItems;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Reporting;
using DalsaTix.Common.Security;
using DalsaTix.Core.Capture;
using DalsaTix.Integration.Common;
using Agility.Common;
using MailKit.Security;

namespace DalsaTix.Core.CaptureSolutions
{
    /// <summary>
    /// A class to help write a CaptureSolution.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    public partial class CaptureSolutionWriter
    {
        #region Constants

        /// <summary>
        /// The revision to be restored
        /// </summary>
        private const double AbsoluteLatest = -1.0;
        /// <summary>
        /// The epsilon to be used for double comparisions
        /// </summary>
        private const double Epsilon = 0.0001;

        #endregion Constants

        #region public methods

        /// <summary>
        /// Saves a capture solution.  Creates a new Capture Solution if the CaptureSolutionManager of the given
        /// id is not found; otherwise, saves a new version of the given capture solution.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="captureSolution">The capture solution.</param>
        /// <param name="processIdentity">the process identity</param>
        /// <param name="formCollection">the collection of the forms</param>
        /// <returns>The identity of the saved capture solution.</returns>
        public CaptureSolutionIdentity SaveCaptureSolutionForImport(ResourceIdentity resourceIdentity,
            CaptureSolution captureSolution, ProcessIdentity processIdentity, FormIdentityCollection formCollection)
        {
            // All four arguments are checked before any transaction is opened, so a null argument
            // throws without touching the store.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("formCollection", formCollection);
            CaptureSolutionIdentity captureSolutionIdentity = null;
            // A Required scope joins an existing ambient transaction. The scope opened inside
            // SaveCaptureSolution and the association inserts below therefore commit or roll back
            // as one unit, and an exception before Complete discards all of them.
            using (TransactionScope txn = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                // Passes a null session id and isImport true. On that path the solution is stored
                // with an empty LockedBy and no version lookup, and no earlier associations are
                // copied, which is why the process and form associations are added here instead.
                captureSolutionIdentity = SaveCaptureSolution(null, resourceIdentity, captureSolution, true).Id;
                // Only a process identity with a non-empty id produces an association row.
                if (processIdentity != null && string.IsNullOrEmpty(processIdentity.Id) == false)
                {
                    AddAssociationToDB(captureSolutionIdentity, CaptureSolutionArtefactType.ProcessIdentity,
                    processIdentity.Id);
                }
                if (formCollection != null)
                {
                    // One association row is requested per form identity, so a form listed twice
                    // in the collection is passed to AddAssociationToDB twice.
                    foreach (FormIdentity id in formCollection)
                    {
                        AddAssociationToDB(captureSolutionIdentity, CaptureSolutionArtefactType.FormIdentity,
                       id.Id);
                    }
                }
                // Marks the scope to commit. If an outer ambient transaction exists, the real
                // commit happens only when that outer scope completes.
                txn.Complete();
            }
            // Only the identity is returned. The summary's ProcessIdentity is set only on the
            // non-import check-in path, so it is always empty here.
            return captureSolutionIdentity;
        }

        /// <summary>
        /// Saves a capture solution.  Creates a new Capture Solution if the CaptureSolutionManager of the given
        /// id is not found; otherwise, saves a new version of the given capture solution.
        /// </summary>
        /// <param name="sessionId">the session Id</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="captureSolution">The capture solution.</param>
        /// <returns>The identity of the saved capture solution.</returns>
        public CaptureSolutionSummary SaveCaptureSolution(string sessionId, ResourceIdentity resourceIdentity,
            CaptureSolution captureSolution, bool isImport)
        {
            // isImport selects between the import path (no lock ownership, no version lookup) and
            // the check-in path (version from the store, lock checks, copied associations,
            // optional process save).
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);
            // Collects the saved solution identity and, only for a check-in with a customized
            // workflow, the identity of the process saved through the process service.
            CaptureSolutionSummary captureSolutionSummary = new CaptureSolutionSummary();
            CaptureSolutionIdentity captureSolutionIdentity = null;
            ResourceIdentity lockedBy = null;
            CaptureSolutionReader csReader = new CaptureSolutionReader();
            var captureSolutionRepository = RepositoryFactory.CreateCaptureSolutionRepository();

            ServerReader serverReader = new ServerReader();
            // The security key is read before the transaction starts. Together with the solution
            // id, it is an input to password encryption.
            string key = serverReader.GetSecurityKey();
            // The id must exist before encryption because Encrypt takes it as an input. A new
            // solution gets a fresh GUID here, written onto the caller's object.
            if (string.IsNullOrEmpty(captureSolution.Id))
                captureSolution.Id = BinaryConverter.GenerateGuid();

            // Expects EmailImportSettings to be non-null, because it is read without a check. Only
            // a non-empty password is encrypted.
            if (!string.IsNullOrEmpty(captureSolution.EmailImportSettings.Password))
            {
                // The caller's object carries the encrypted password from this point on, and that
                // is the value later steps and the repository receive.
                captureSolution.EmailImportSettings.Password = PasswordEncryption.Encrypt(captureSolution.EmailImportSettings.Password, captureSolution.Id, key);
            }
            CaptureSolutionIdentity saveCaptureSolutionIdentity = new CaptureSolutionIdentity();
            saveCaptureSolutionIdentity.Id = captureSolution.Id;
            saveCaptureSolutionIdentity.Name = captureSolution.Name;
            saveCaptureSolutionIdentity.Version = captureSolution.Version;

            using (TransactionScope txn = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                // On import, LockedBy becomes a fresh ResourceIdentity with no id set here,
                // instead of the saving resource.
                if (isImport)
                {
                    captureSolution.LockedBy = new ResourceIdentity();
                }
                else
                {
                    // For a check-in, the caller's version is replaced by the stored maximum, so
                    // the branch at the version test depends on the store. For example, a returned
                    // 2.0 takes the update branch, while a value below 1, such as 0.01, takes the
                    // blank-row branch.
                    captureSolution.Version = csReader.GetCaptureSolutionMaxVersion(captureSolution.Id, false);
                    ResetProcessIdentity(captureSolution);
                    // A check-in records the saving resource as the lock holder on the object that
                    // is about to be saved.
                    captureSolution.LockedBy = resourceIdentity;

                }
                // Runs on both paths, so on import it receives the null session id passed by
                // SaveCaptureSolutionForImport.
                HandlingOAuthServerCreation(sessionId, captureSolution);
                ImportChannelHelper importChannelHelper = new ImportChannelHelper();
                // Receives the solution's process identity and the import flag in both boolean
                // positions.
                importChannelHelper.HandleImportChannelImportSettings(captureSolution, resourceIdentity, captureSolution.ProcessIdentity, isImport ? true : false, isImport);
                //Updating the actual CS solution or creating a new version
                if (captureSolution.Version >= 1)
                {
                    // Associations are read with the snapshot identity before the save, so they
                    // describe the version that existed before this call.
                    CaptureSolutionReader captureSolutionReader = new CaptureSolutionReader();
                    CaptureSolutionArtefacts csArtefacts = captureSolutionReader.GetAssociatedArtefacts(saveCaptureSolutionIdentity, false);
                    ProcessWithData processwithdata = captureSolution.AssociatedProcess;
                    if (!isImport)
                    {
                        // On check-in, the solution's artefacts are locked for the resource before
                        // the lock state is examined.
                        LockSolutionArtefacts(resourceIdentity, captureSolution, csReader, csArtefacts);
                    }
                    // The lock holder is read after any locking above, using the snapshot
                    // identity.
                    lockedBy = csReader.IsCaptureSolutionLocked(saveCaptureSolutionIdentity);
                    if (lockedBy != null && resourceIdentity.Id != lockedBy.Id)
                    {
                        // Another resource holds the lock. The user exception leaves the scope
                        // without Complete, so every change made so far in this transaction rolls
                        // back.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ArtifactIsLocked, null);
                    }
                    else if (lockedBy != null)
                    {
                        // The caller already holds the lock, so it is released before the new
                        // version is written.
                        captureSolutionRepository.UnlockCaptureSolution(saveCaptureSolutionIdentity, resourceIdentity);
                    }
                    captureSolution.AssociatedProcess = null;
                    // The identity returned by the repository, not the snapshot, is the one the
                    // associations and the artefact table update are attached to.
                    captureSolutionIdentity = captureSolutionRepository.SaveCaptureSolution(resourceIdentity, captureSolution);
                    if (!isImport)//Only update the CapsoludefratfactsTable for checkin,
                    {
                        // Copies each form association found before the save onto the newly saved
                        // identity.
                        if (csArtefacts.FormIdentities != null)
                        {
                            csArtefacts.FormIdentities.ForEach(formIdentity =>
                            {
                                AddAssociationToDB(captureSolutionIdentity,
                                    CaptureSolutionArtefactType.FormIdentity, formIdentity.Id);
                            });
                        }
                        // The process association is copied only when the earlier process identity
                        // has a non-empty id.
                        if (csArtefacts.ProcessIdentity != null && string.IsNullOrEmpty(csArtefacts.ProcessIdentity.Id) == false)
                        {
                            AddAssociationToDB(captureSolutionIdentity,
                                CaptureSolutionArtefactType.ProcessIdentity, csArtefacts.ProcessIdentity.Id);
                        }
                        captureSolution.LastModified = DateTime.Now;
                        // The workflow is saved through the process service only on check-in and
                        // only when CustomizeWorkflow is true.
                        if (captureSolution.CustomizeWorkflow == true)
                        {
                            SavedProcess processResult;
                            // The process is saved unreleased, with save warnings ignored and
                            // flagged as part of a capture solution publish.
                            SaveProcessOptions options = new SaveProcessOptions
                            {
                                Release = false,
                                IgnoreSaveWarnings = true,
                                IsCaptureSolutionPublish = true
                            };
                            // The channel factory is disposed as soon as the single SaveProcess2
                            // call returns or throws.
                            using (var processService = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                            {
                                processResult = processService.CreateChannel().SaveProcess2(sessionId, processwithdata.Process, options, false);
                            }
                            // The only place the summary's ProcessIdentity is filled.
                            captureSolutionSummary.ProcessIdentity = processResult.Identity;
                        }
                    }
                }
                //Creating blank row(version 0.01) if the solution is being created fo rthe first time (or just the row when imported)
                else
                {
                    // The lock is released before saving only on check-in, and only when the
                    // version is not exactly 0.01 under double equality. An import or a version of
                    // exactly 0.01 skips the unlock.
                    if (!isImport && captureSolution.Version != 0.01)
                    {
                        captureSolutionRepository.UnlockCaptureSolution(saveCaptureSolutionIdentity, resourceIdentity);
                    }
                    // This branch performs no lock-holder check and copies no associations. It
                    // only writes the row.
                    captureSolutionIdentity = captureSolutionRepository.SaveCaptureSolution(resourceIdentity, captureSolution);
                }
                // Runs for both branches and both paths, using the solution object as modified
                // above.
                AddRecourceAccess(captureSolution);
                if (isImport)
                {
                    // Quick capture system settings are updated only for imports.
                    UpdateQuickCaptureSystemSettings(captureSolution, resourceIdentity);
                }
                // Uses the identity returned by the repository save from whichever branch ran.
                UpdateArtefactTable(captureSolution, captureSolutionIdentity);
                txn.Complete();
            }
            // Filled after the scope is disposed. When an outer transaction exists, the data may
            // still be uncommitted at this point.
            captureSolutionSummary.Id = captureSolutionIdentity;
            return captureSolutionSummary;
        }

        /// <summary>
        /// Deletes the capture solution.
        /// </summary>
        /// <param name="sessionId">The ID of the current session.</param>
        /// <param name="captureSolution">The capture solution to delete.</param>
        /// <param name="resourceIdentity">The resource that's deleting the forms.</param>
        /// <param name="formsToDelete">The forms to delete.</param>
        /// <param name="deleteAllVersions">if set to <c>true</c> [delete all versions].</param>
        /// <param name="deleteArtefacts">if set to <c>true</c> [delete artefacts].</param>
        /// <param name="isSolutionRollback">Is Capture solution being rolled back.</param>
        public void DeleteCaptureSolution(string sessionId, CaptureSolution captureSolution, ResourceIdentity resourceIdentity,
            FormIdentityCollection formsToDelete, bool deleteAllVersions, bool deleteArtefacts, bool isSolutionRollback)
        {
            // resourceIdentity is not validated here, although it is passed to the unlock and to
            // every artefact deletion below.
            ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);
            ArgumentValidator.ValidateForNotNull("formsToDelete", formsToDelete);

            // Captured inside the transaction but used only after it. A rolled-back delete
            // therefore never removes the uploaded documents, but a failure while deleting the
            // folder does not undo the committed delete.
            string uploadedDocsFolderIdToDelete = null;

            using (TransactionScope txn = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                ICaptureSolutionRepository captureSolutionRepository = RepositoryFactory.CreateCaptureSolutionRepository();
                // The identity is built from the solution's own id, name and version, and is
                // reused for the repository delete, access tokens and association removal.
                CaptureSolutionIdentity deleteCaptureSolutionIdentity = new CaptureSolutionIdentity();
                deleteCaptureSolutionIdentity.Id = captureSolution.Id;
                deleteCaptureSolutionIdentity.Name = captureSolution.Name;
                deleteCaptureSolutionIdentity.Version = captureSolution.Version;
                // The solution is unlocked for the resource before anything is deleted.
                captureSolutionRepository.UnlockCaptureSolution(deleteCaptureSolutionIdentity, resourceIdentity);
                // Process, forms, classification group and the uploaded documents folder are
                // removed only when deleteArtefacts is true.
                if (deleteArtefacts)
                {
                    // Forms in formsToDelete are deleted only inside this block, so they are kept
                    // when the solution has no process id.
                    if (captureSolution.ProcessIdentity != null && string.IsNullOrEmpty(captureSolution.ProcessIdentity.Id) == false)
                    {
                        ProcessWriter processWriter = new ProcessWriter();
                        FormWriter formWriter = new FormWriter();
                        ProcessReader processReader = new ProcessReader();

                        var getProcessVersion = processReader.GetProcessLatestVersion(captureSolution.ProcessIdentity);
                        // The process identity on the caller's object is moved to the process's
                        // maximum released version before it is locked and deleted.
                        captureSolution.ProcessIdentity.Version = getProcessVersion.MaxReleasedVersion;

                        // The process is locked for the resource before its map is deleted.
                        processWriter.LockProcess(captureSolution.ProcessIdentity, resourceIdentity);
                        processWriter.DeleteMap(captureSolution.ProcessIdentity, resourceIdentity, false, false, null, null, false);
                        foreach (FormIdentity formIdentity in formsToDelete)
                        {
                            // Each form's write access is validated before it is deleted. A failed
                            // validation throws and rolls back the whole delete.
                            SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.Modify, PermissionType.Write, formIdentity.Id, formIdentity.Version);
                            formWriter.DeleteForm(formIdentity, resourceIdentity, false, false, null, null);
                        }
                    }

                    uploadedDocsFolderIdToDelete = captureSolution.UploadedDocsFolderId;
                    if (captureSolution.ClassificationGroupIdentity != null && string.IsNullOrEmpty(captureSolution.ClassificationGroupIdentity.Id) == false)
                    {
                        CaptureConfigurationWriter writer = new CaptureConfigurationWriter();
                        // A separate identity is built so that adjusting the version below leaves
                        // the caller's ClassificationGroupIdentity unchanged.
                        ClassificationGroupIdentity classificationGroupIdentity = new ClassificationGroupIdentity();
                        classificationGroupIdentity.Id = captureSolution.ClassificationGroupIdentity.Id;
                        classificationGroupIdentity.Version = captureSolution.ClassificationGroupIdentity.Version;

                        CaptureConfigurationReader reader = new CaptureConfigurationReader();
                        ClassificationGroupIdentity identity = new ClassificationGroupIdentity();
                        identity.Id = captureSolution.ClassificationGroupIdentity.Id;
                        // AbsoluteLatest (-1.0) asks the reader for the latest version of the
                        // group.
                        identity.Version = AbsoluteLatest;
                        var cgWithLatestVersion = reader.GetClassificationGroup(identity);
                        // When the latest version is below 1, that version is deleted instead of
                        // the solution's. For example, if the solution refers to 2.0 and the
                        // latest is 0.01, then 0.01 is deleted; if the latest is 3.0, the
                        // solution's 2.0 stays.
                        if (cgWithLatestVersion != null && cgWithLatestVersion.Identity.Version < 1)
                        {
                            classificationGroupIdentity.Version = cgWithLatestVersion.Identity.Version;
                        }
                        // The session must hold write permission for DeleteClassificationGroup.
                        // The reference parameter lets validation replace sessionId, and that
                        // value is also used for the folder delete later.
                        SessionValidator.Validate(ref sessionId, false, AclType.DeleteClassificationGroup, PermissionType.Write);
                        SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.Modify, PermissionType.Write, classificationGroupIdentity.Id, classificationGroupIdentity.Version);
                        // deleteAllVersions is forwarded, so the group's versions go along with
                        // the solution's when it is set.
                        writer.DeleteClassificationGroup(resourceIdentity, classificationGroupIdentity, deleteAllVersions, true, null);
                    }
                }

                if (isSolutionRollback)
                {
                    ProcessWriter processWriter = new ProcessWriter();
                    // On rollback, the solution's process identity is removed from settings,
                    // whether or not artefacts were deleted.
                    processWriter.RemoveFromSettings(captureSolution.ProcessIdentity, resourceIdentity);
                }

                ImportChannelHelper importChannelHelper = new ImportChannelHelper();
                // Runs on every delete, regardless of deleteArtefacts.
                importChannelHelper.CheckAndDeleteImportConnection(captureSolution);

                if (captureSolution.EmailImportSettings != null)
                {
                    // The OAuth server is deleted only when email settings exist and name a
                    // non-empty server id.
                    if (!string.IsNullOrEmpty(captureSolution.EmailImportSettings.OAuthServerIdentity?.Id))
                    {
                        OAuthServerWriter writer = new OAuthServerWriter();
                        writer.DeleteOAuthServer(captureSolution.EmailImportSettings.OAuthServerIdentity);
                    }
                }
                // Deletes either the single version in the identity or all versions, depending on
                // deleteAllVersions.
                captureSolutionRepository.DeleteCaptureSolution(deleteCaptureSolutionIdentity, deleteAllVersions);
                ServerWriter writer1 = new ServerWriter();
                // The recent item is matched only by solution id, with no version set.
                var solutionRecentItem = new RecentItemIdentity();
                solutionRecentItem.Id = deleteCaptureSolutionIdentity.Id;
                writer1.DeleteRecentItem(solutionRecentItem);
                SecurityWriter writer2 = new SecurityWriter();
                // Access tokens are removed for the same version, or for every version when
                // deleteAllVersions is set.
                writer2.DeleteResourceAccessTokens(deleteCaptureSolutionIdentity.Id, deleteCaptureSolutionIdentity.Version, deleteAllVersions);
                // Removes the association rows for this solution, passing no artefact type.
                RemoveAssociationFromDB(deleteCaptureSolutionIdentity, null, true, deleteAllVersions);
                txn.Complete();
            }

            // Delete all uploaded documents associated with document processes in the solution
            if (!string.IsNullOrEmpty(uploadedDocsFolderIdToDelete))
            {
                // Runs only after the transaction has completed and only when a folder id was
                // captured, which happens only with deleteArtefacts.
                CaptureDocumentProcessor documentProcessor = new CaptureDocumentProcessor();
                ReportingData reportingData = new ReportingData();
                AclTypeCollection aclTypes = new AclTypeCollection();
                aclTypes.Add(AclType.AccessCapture);
                // The session must hold read access for AccessCapture before the folder and its
                // documents are deleted.
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Read, false, false, true);
                documentProcessor.DeleteFolder(sessionId, reportingData, uploadedDocsFolderIdToDelete, true);
            }
        }

        /// <summary>
        /// Tries to lock the given capture solution and artefacts aggregated in it.
        /// </summary>
        /// <param name="captureSolutionIdentity">The capture solution.</param>
        /// <param name="resourceIdentity">The resource.</param>
        public void LockCaptureSolution(
            CaptureSolutionIdentity captureSolutionIdentity, ResourceIdentity resourceIdentity)
        {
            // The solution and every artefact are locked in one scope, so a failure on any
            // artefact rolls back the earlier locks.
            using (TransactionScope txn = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                ICaptureSolutionRepository captureSolutionRepository = RepositoryFactory.CreateCaptureSolutionRepository();
                // The solution row is locked before its artefacts are read. The associations are
                // then read through the same identity.
                captureSolutionRepository.LockCaptureSolution(captureSolutionIdentity, resourceIdentity);
                CaptureSolutionReader captureSolutionReader = new CaptureSolutionReader();

                CaptureSolutionArtefacts artefacts = captureSolutionReader.GetAssociatedArtefacts(captureSolutionIdentity, false);


                FormWriter formWriter = new FormWriter();
                if (artefacts.FormIdentities != null)
                {
                    // Every associated form is locked for the same resource.
                    artefacts.FormIdentities.ForEach(formIdentity =>
                        {
                            formWriter.LockForm(formIdentity, resourceIdentity);
                        });
                }
                if (artefacts.ProcessIdentity != null && string.IsNullOrEmpty(artefacts.ProcessIdentity.Id) == false)
                {
                    ProcessWriter processWriter = new ProcessWriter();
                    processWriter.LockProcess(artefacts.ProcessIdentity, resourceIdentity);
                }
                if (artefacts.ClassificationGroupIdentity != null && string.IsNullOrEmpty(artefacts.ClassificationGroupIdentity.Id) == false)
                {
                    CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();
                    var latestVersion = captureConfigurationReader.GetClassificationGroup(artefacts.ClassificationGroupIdentity);
                    // The group is locked in three cases: it has no holder, it is held by another
                    // resource, or it is held by this resource through the CaptureSolution module.
                    // It is skipped only when this resource already holds it through another
                    // module. The value returned by GetClassificationGroup is read without a null
                    // check.
                    if (latestVersion.LockedBy == null || latestVersion.LockedBy.Id != resourceIdentity.Id || latestVersion.LockedByModule == TransConfModule.CaptureSolution)
                    {
                        CaptureConfigurationWriter writer = new CaptureConfigurationWriter();
                        writer.LockClassificationGroup(resourceIdentity, artefacts.ClassificationGroupIdentity);
                    }
                }
                txn.Complete();
            }
        }

        /// <summary>
        /// Unlocks the given capture solution and artefacts aggregated in it.
        /// </summary>
        /// <param name="captureSolutionIdentity">The capture solution.</param>
        /// <param name="resourceIdentity">The resource.</param>
        public void UnlockCaptureSolution(
            CaptureSolutionIdentity captureSolutionIdentity, ResourceIdentity resourceIdentity)
        {
            using (TransactionScope txn = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                ICaptureSolutionRepository captureSolutionRepository = RepositoryFactory.CreateCaptureSolutionRepository();
                // The solution row is unlocked for the resource before its artefacts are visited.
                captureSolutionRepository.UnlockCaptureSolution(captureSolutionIdentity, resourceIdentity);
                CaptureSolutionReader captureSolutionReader = new CaptureSolutionReader();
                CaptureSolutionArtefacts artefacts = captureSolutionReader.GetAssociatedArtefacts(captureSolutionIdentity, false);
                FormWriter formWriter = new FormWriter();
                if (artefacts.FormIdentities != null)
                {
                    artefacts.FormIdentities.ForEach(formIdentity =>
                    {
                        // A new FormReader is created per form. A form with a current holder is
                        // unlocked on behalf of that holder, not the caller, and a form with no
                        // holder is skipped.
                        ResourceIdentity resourceIdentity2 = new FormReader().IsFormLocked(formIdentity);
                        if (resourceIdentity2 != null && string.IsNullOrEmpty(resourceIdentity2.Id) == false)
                        {
                            formWriter.UnLockForm(formIdentity, false, resourceIdentity2);
                        }
                    });
                }
                if (artefacts.ProcessIdentity != null && string.IsNullOrEmpty(artefacts.ProcessIdentity.Id) == false)
                {
                    ProcessReader processReader = new ProcessReader();
                    // The process is unlocked only when it has a holder with a non-empty id. The
                    // unlock itself passes the caller's identity rather than the holder's.
                    ResourceIdentity resourceIdentity2 = processReader.IsProcessLocked(artefacts.ProcessIdentity);
                    if (resourceIdentity2 != null && string.IsNullOrEmpty(resourceIdentity2.Id) == false)
                    {
                        ProcessWriter processWriter = new ProcessWriter();
                        processWriter.UnlockProcess(artefacts.ProcessIdentity, resourceIdentity);
                    }
                }
                if (artefacts.ClassificationGroupIdentity != null && string.IsNullOrEmpty(artefacts.ClassificationGroupIdentity.Id) == false)
                {
                    // The classification group follows the same rule as the process: it needs a
                    // current holder, and the unlock passes the caller's identity.
                    ResourceIdentity resourceIdentity2 = captureSolutionReader.IsClassificationGroupLocked(artefacts.ClassificationGroupIdentity);
                    if (resourceIdentity2 != null && string.IsNullOrEmpty(resourceIdentity2.Id) == false)
                    {
                        CaptureConfigurationWriter writer = new CaptureConfigurationWriter();
                        writer.UnlockClassificationGroup(resourceIdentity, artefacts.ClassificationGroupIdentity);
                    }
                }
                // All unlocks commit together. An exception from any artefact unlock rolls back
                // the solution unlock as well.
                txn.Complete();
            }
        }

        /// <summary>
        /// Forces the unlock a capture solution and artefacts aggregated to it.
        /// </summary>
        /// <param name="captureSolutionIdentity">The capture solution.</param>
        public void ForceUnlockCaptureSolution(
            CaptureSolutionIdentity captureSolutionIdentity)
        {
            using (TransactionScope txn = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
            {
                ICaptureSolutionRepository captureSolutionRepository = RepositoryFactory.CreateCaptureSolutionRepository();
                // Clears the solution lock without naming a resource.
                captureSolutionRepository.ForceUnlockCaptureSolution(captureSolutionIdentity);
                CaptureSolutionReader captureSolutionReader = new CaptureSolutionReader();
                CaptureSolutionArtefacts artefacts = captureSolutionReader.GetAssociatedArtefacts(captureSolutionIdentity, false);
                FormWriter formWriter = new FormWriter();
                if (artefacts.FormIdentities != null)
                {
                    artefacts.FormIdentities.ForEach(formIdentity =>
                    {
                        // Each form is unlocked using its own current holder, so the method needs
                        // no caller identity.
                        ResourceIdentity resourceIdentity = new FormReader().IsFormLocked(formIdentity);
                        if (resourceIdentity != null && string.IsNullOrEmpty(resourceIdentity.Id) == false)
                        {
                            formWriter.UnLockForm(formIdentity, false, resourceIdentity);
                        }
                    });
                }
                if (artefacts.ProcessIdentity != null && string.IsNullOrEmpty(artefacts.ProcessIdentity.Id) == false)
                {
                    ProcessReader processReader = new ProcessReader();
                    // The process is unlocked on behalf of whoever currently holds it.
                    ResourceIdentity resourceIdentity = processReader.IsProcessLocked(artefacts.ProcessIdentity);
                    if (resourceIdentity != null && string.IsNullOrEmpty(resourceIdentity.Id) == false)
                    {
                        ProcessWriter processWriter = new ProcessWriter();
                        processWriter.UnlockProcess(artefacts.ProcessIdentity, resourceIdentity);
                    }
                }
                if (artefacts.ClassificationGroupIdentity != null && string.IsNullOrEmpty(artefacts.ClassificationGroupIdentity.Id) == false)
                {
                    // The classification group is likewise released for its current holder, only
                    // when one with a non-empty id is found.
                    ResourceIdentity resourceIdentity = captureSolutionReader.IsClassificationGroupLocked(artefacts.ClassificationGroupIdentity);
                    if (resourceIdentity != null && string.IsNullOrEmpty(resourceIdentity.Id) == false)
                    {
                        CaptureConfigurationWriter writer = new CaptureConfigurationWriter();
                        writer.UnlockClassificationGroup(resourceIdentity, artefacts.ClassificationGroupIdentity);
                    }
                }
                // As in the other lock methods, the solution and artefact unlocks commit or roll
                // back together.
                txn.Complete();
            }
        }
        #endregion
    }
}
