using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Transactions;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Assets;
using DalsaTix.Core.Categories;
using DalsaTix.Core.DocumentTypeVariants;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Server;
using DalsaTix.Core.Tags;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

namespace DalsaTix.Core.Capture
{                
    /// <summary>
    /// Contains methods for writing information about capture solutions.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class CaptureConfigurationWriter
    {
        /// <summary>
        /// Saves the folder type.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="folderType">Type of the folder.</param>
        /// <param name="status">The item's current status.</param>
        public void SaveFolderType(ResourceIdentity resourceIdentity, FolderType folderType, CaptureItemStatus status)
        {
            // Any exception from the repository skips Complete, so the scope rolls the save back.
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateCaptureConfigurationRepository().SaveFolderType(resourceIdentity, folderType, status);
                scope.Complete();
            }
        }

        /// <summary>
        /// Locks the Folder Type.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="folderTypeIdentity">The Folder Type identity.</param>
        public void LockFolderType(ResourceIdentity resourceIdentity, FolderTypeIdentity folderTypeIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateCaptureConfigurationRepository().LockFolderType(resourceIdentity, folderTypeIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Unlocks the Folder Type.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="folderTypeIdentity">The Folder Type identity.</param>
        public void UnlockFolderType(ResourceIdentity resourceIdentity, FolderTypeIdentity folderTypeIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateCaptureConfigurationRepository().UnlockFolderType(resourceIdentity, folderTypeIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Forces the unlocking of the Folder Type.
        /// </summary>
        /// <param name="folderTypeIdentity">The Folder Type identity.</param>
        public void ForceUnlockFolderType(FolderTypeIdentity folderTypeIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // A forced unlock takes no resource identity, so it is not tied to whoever holds
                // the lock.
                RepositoryFactory.CreateCaptureConfigurationRepository().ForceUnlockFolderType(folderTypeIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Deletes a folder type.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        /// <param name="deletePreviousVersions">if set to <c>true</c> [delete previous versions].</param>
        /// <param name="isLatestVersion">Specifies if its the latest version</param>
        /// <param name="tags">The Tags to be deleted.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification="This needs to be a default parameter.")]
        public void DeleteFolderType(ResourceIdentity resourceIdentity, FolderTypeIdentity folderTypeIdentity, bool deletePreviousVersions, bool isLatestVersion, TagIdentityCollection tags = null)
        {
            // Only the folder type identity is checked. A null resource identity is passed through
            // to the repository.
            ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

            // Deletes use the configurable custom database timeout, because they cascade over
            // variants and other related records. Simple lock and save calls use the default.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, ApplicationSettings.CustomDatabaseTimeoutInSeconds))
            {
                RepositoryFactory.CreateCaptureConfigurationRepository().DeleteFolderType(resourceIdentity, folderTypeIdentity, deletePreviousVersions);

                // All tag associations and the source control entry are removed only when the
                // latest version is deleted, since older versions do not own them.
                if (isLatestVersion)
                {
                    RepositoryFactory.CreateTagRepository().DeleteItemAssociation(folderTypeIdentity.Id);
                    this.DeleteItemFromSourceControl(null, folderTypeIdentity, null, SourceControlItemType.FolderType);
                }

                // The given tags are detached only when earlier versions are kept and rollback is
                // allowed. If tags is null, the repository receives null.
                if (!deletePreviousVersions && GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback)
                {
                    RepositoryFactory.CreateTagRepository().DeleteTagItemAssociations(tags, folderTypeIdentity.Id);
                }

                scope.Complete();
            }           
        }

        /// <summary>
        /// Saves the document group.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="documentGroup">The document group.</param>
        /// <param name="status">The the this item's current status.</param>
        /// <param name="releaseAssociatedClassificationGroups">Release any autoclassification groups associated 
        /// with the doc types in this document group.
        /// </param>
        /// <returns>A collection of version mismatches, if any.</returns>
        public CaptureErrorCollection SaveDocumentGroup(ResourceIdentity resourceIdentity, DocumentGroup documentGroup, CaptureItemStatus status, bool releaseAssociatedClassificationGroups)
        {
            // Both the group and its identity must be non-null, because the identity's version
            // decides whether the previous group is loaded.
            ArgumentValidator.ValidateForNotNull("DocumentGroup", documentGroup);
            ArgumentValidator.ValidateForNotNull("DocumentGroupIdentity", documentGroup.Identity);

            CaptureErrorCollection captureErrorCollection = null;
            // This runs before the transaction and only changes the in-memory document types, so
            // the save below stores the resolved template images.
            this.UpdateTemplateImagesForSave(documentGroup);

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                ITransConfigRepository captureRepository = RepositoryFactory.CreateCaptureConfigurationRepository();
                DocumentGroup originalDocumentGroup = null;

                // The stored version is loaded before the save overwrites it, so the comparisons
                // below see the state from before the save. A version of 0 or less means a new
                // group with nothing to compare against.
                if (documentGroup.Identity.Version > 0)
                {
                    originalDocumentGroup = captureRepository.GetDocumentGroup(documentGroup.Identity);
                }

				// The repository's mismatch list is returned to the caller as-is. The variant and
				// zoom updates below do not add to it.
				captureErrorCollection = captureRepository.SaveDocumentGroup(resourceIdentity, documentGroup, status, releaseAssociatedClassificationGroups);
						
				// Duplicate errors are not ignored here, so any UserException from saving a
				// variant rolls back the whole save.
				this.UpdateAssociatedVariants(documentGroup, false);
				// Variant inheritance and zoom cleanup need the previous version, so they are
				// skipped for a group saved for the first time.
				if (originalDocumentGroup != null)
				{
					// This runs after UpdateAssociatedVariants, so inherited copies are saved with
					// the new document type's identity and are not touched by the version bump
					// above.
					this.UpdateNewChildDocumentTypesWithVariantsFromParent(documentGroup, originalDocumentGroup, false);
					this.UpdateFieldZoomSettings(documentGroup, originalDocumentGroup, resourceIdentity);
				}
					
                scope.Complete();
            }

            return captureErrorCollection;
        }

        /// <summary>
        /// Creates a new capture solution classification group.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="categoryIdentity">The category identity.</param>
        /// <param name="solutionName">Solutioname which is going to be created automatically.</param>
        /// <returns>
        /// Newly created Capture Solution Classification Group ID.
        /// </returns>
        public ClassificationGroupIdentity CreateCaptureSolutionClassificationGroup(ResourceIdentity resourceIdentity, CategoryIdentity categoryIdentity, string solutionName)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                ClassificationGroupIdentity solutionClassificationGroupIdentity = RepositoryFactory.CreateCaptureConfigurationRepository().CreateCaptureSolutionClassificationGroup(resourceIdentity, categoryIdentity, solutionName);
                scope.Complete();
                // Complete is called before the value is returned, so leaving the using block
                // commits the creation.
                return solutionClassificationGroupIdentity;
            }
        }

        /// <summary>
        /// Imports the specified capture data export.
        /// Will throw exceptions if anything goes wrong.
        /// </summary>
        /// <param name="captureDataExport">The capture data export.</param>
        /// <returns>Any import messages.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId="captureDataExport", Justification="Temporary change")]
        public Collection<CaptureImportResult> Import(CaptureDataExport captureDataExport)
        {   
            ArgumentValidator.ValidateForNotNull("CaptureDataExport", captureDataExport);

            Collection<CaptureImportResult> captureImportResults = new Collection<CaptureImportResult>();
            // Import uses the custom timeout because a single call can write many resources and
            // groups in one transaction.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, ApplicationSettings.CustomDatabaseTimeoutInSeconds))
            {
                // Insert or Update Capture resources, doc groups and class groups
                captureImportResults = RepositoryFactory.CreateCaptureConfigurationRepository().Import(captureDataExport);
                // If the import throws, Complete is never reached and the whole import rolls back.
                scope.Complete();
            }

            return captureImportResults;
        }

        /// <summary>
        /// Locks a document group.
        /// (Note: this will not lock already locked by other users document group).
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="documentGroupIdentity">The document group id.</param>
        public void LockDocumentGroup(ResourceIdentity resourceIdentity, DocumentGroupIdentity documentGroupIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateCaptureConfigurationRepository().LockDocumentGroup(resourceIdentity, documentGroupIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Unlocks a document group.
        /// (Note: this will not unlock document group unless it was locked by the current user).
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="documentGroupIdentity">The document group id.</param>
        public void UnlockDocumentGroup(ResourceIdentity resourceIdentity, DocumentGroupIdentity documentGroupIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateCaptureConfigurationRepository().UnlockDocumentGroup(resourceIdentity, documentGroupIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Forces the unlocking of the document group.
        /// </summary>
        /// <param name="documentGroupIdentity">The document group id.</param>
        public void ForceUnlockDocumentGroup(DocumentGroupIdentity documentGroupIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // Unlike UnlockDocumentGroup, this takes no resource identity and so ignores which
                // user holds the lock.
                RepositoryFactory.CreateCaptureConfigurationRepository().ForceUnlockDocumentGroup(documentGroupIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Deletes a document group.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <param name="deletePreviousVersions">if set to <c>true</c> [delete previous versions].</param>
        /// <param name="isLatestVersion">Specifies if its the latest version</param>
        /// <param name="tags">The Tags to be deleted.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification="The default parameters are required. ")]
        public void DeleteDocumentGroup(ResourceIdentity resourceIdentity, DocumentGroupIdentity documentGroupIdentity, bool deletePreviousVersions, bool isLatestVersion, TagIdentityCollection tags = null)
        {
            ArgumentValidator.ValidateForNotNull("DocumentGroupIdentity", documentGroupIdentity);

            ITransConfigRepository configReader = RepositoryFactory.CreateCaptureConfigurationRepository();
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, ApplicationSettings.CustomDatabaseTimeoutInSeconds))
            {                
                // Variants, field zoom and chunk settings all load the document group from the
                // store. They must therefore run before the group row itself is deleted on the
                // next line.
                this.DeleteAssociatedVariants(resourceIdentity, documentGroupIdentity, true, deletePreviousVersions);
                this.DeleteFieldZoomSetting(documentGroupIdentity);
                this.DeleteDocumentChunkSettings(documentGroupIdentity, resourceIdentity);
                // The group is deleted last inside the scope, because the three cleanup steps
                // above still need to read it.
                configReader.DeleteDocumentGroup(resourceIdentity, documentGroupIdentity, deletePreviousVersions);

                if (isLatestVersion)
                {
                    RepositoryFactory.CreateTagRepository().DeleteItemAssociation(documentGroupIdentity.Id);
                    this.DeleteItemFromSourceControl(documentGroupIdentity, null, null, SourceControlItemType.DocumentGroup);
                }

                // Tag associations for the given tags are removed only when previous versions are
                // kept and solution rollback is enabled.
                if (!deletePreviousVersions && GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback)
                {
                    RepositoryFactory.CreateTagRepository().DeleteTagItemAssociations(tags, documentGroupIdentity.Id);
                }

                scope.Complete();
            }

            // This check runs after the scope has completed, so it is outside the transaction. The
            // benchmark set is removed only once no version of the group remains. If this step
            // fails, the group deletion is already committed.
            if (!configReader.DoesCaptureObjectExist(documentGroupIdentity.Id))
            {
                DeleteBenchmarkSet(resourceIdentity, documentGroupIdentity.Id);
            }
        }

        /// <summary>
        /// Saves the classification group.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="classificationGroup">The classification group.</param>
        /// <param name="status">The the this item's current status.</param>
        public void SaveClassificationGroup(ResourceIdentity resourceIdentity, ClassificationGroup classificationGroup, CaptureItemStatus status)
        {
            ArgumentValidator.ValidateForNotNull("ClassificationGroup", classificationGroup);
            ArgumentValidator.ValidateForNotNull("ClassificationGroupIdentity", classificationGroup.Identity);

            // Saving a classification group uses the custom timeout, unlike saving a folder type
            // or document group.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, ApplicationSettings.CustomDatabaseTimeoutInSeconds))
            {
                RepositoryFactory.CreateCaptureConfigurationRepository().SaveClassificationGroup(resourceIdentity, classificationGroup, status);
                scope.Complete();
            }
        }

        /// <summary>
        /// Locks a classification group.
        /// (Note: this will not lock already locked by other users classification group).
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="classificationGroupIdentity">The classification group id.</param>
        public void LockClassificationGroup(ResourceIdentity resourceIdentity, ClassificationGroupIdentity classificationGroupIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateCaptureConfigurationRepository().LockClassificationGroup(resourceIdentity, classificationGroupIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Unlocks a classification group.
        /// (Note: this will not unlock classification group unless it was locked by the current user).
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="classificationGroupIdentity">The classification group id.</param>
        public void UnlockClassificationGroup(ResourceIdentity resourceIdentity, ClassificationGroupIdentity classificationGroupIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateCaptureConfigurationRepository().UnlockClassificationGroup(resourceIdentity, classificationGroupIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Forces the unlocking of the classification group.
        /// </summary>
        /// <param name="classificationGroupIdentity">The classification group id.</param>
        public void ForceUnlockClassificationGroup(ClassificationGroupIdentity classificationGroupIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // This has no resource identity, so the lock is released regardless of its owner.
                RepositoryFactory.CreateCaptureConfigurationRepository().ForceUnlockClassificationGroup(classificationGroupIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Deletes a classification group.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <param name="deletePreviousVersions">if set to <c>true</c> [delete previous versions].</param>
        /// <param name="isLatestVersion">Specifies if its the latest version</param>
        /// <param name="tags">The Tags to be deleted.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification="The default parameters are required. ")]
        public void DeleteClassificationGroup(ResourceIdentity resourceIdentity, ClassificationGroupIdentity classificationGroupIdentity, bool deletePreviousVersions, bool isLatestVersion, TagIdentityCollection tags = null)
        {
            ArgumentValidator.ValidateForNotNull("ClassificationGroupIdentity", classificationGroupIdentity);

            ITransConfigRepository configReader = RepositoryFactory.CreateCaptureConfigurationRepository();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, ApplicationSettings.CustomDatabaseTimeoutInSeconds))
            {
                // Variant and zoom cleanup read the classification group through the repository.
                // They must run before the group is deleted below.
                this.RemoveAssociatedVariants(classificationGroupIdentity, configReader, resourceIdentity, deletePreviousVersions);
                this.RemoveAssociatedFieldZoomSettings(classificationGroupIdentity, configReader);
                configReader.DeleteClassificationGroup(resourceIdentity, classificationGroupIdentity, deletePreviousVersions);

                if (isLatestVersion)
                {
                    RepositoryFactory.CreateTagRepository().DeleteItemAssociation(classificationGroupIdentity.Id);
                    this.DeleteItemFromSourceControl(null, null, classificationGroupIdentity, SourceControlItemType.ClassificationGroup);
                }

                // This matches the document group rule: tags are removed only when previous
                // versions survive and rollback is allowed.
                if (!deletePreviousVersions && GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback)
                {
                    RepositoryFactory.CreateTagRepository().DeleteTagItemAssociations(tags, classificationGroupIdentity.Id);
                }
                
                scope.Complete();
            }

            // This runs after the transaction has committed. The benchmark set is deleted only
            // when no version of the classification group is left in the store.
            if (!configReader.DoesCaptureObjectExist(classificationGroupIdentity.Id))
            {
                DeleteBenchmarkSet(resourceIdentity, classificationGroupIdentity.Id);
            }
        }

		/// <summary>
		/// Sets the online learning folder id.
		/// </summary>
		/// <param name="documentGroupIdentity">The document group identity.</param>
		/// <param name="onlineLearningFolderId">The online learning folder id.</param>
		public void SetOnlineLearningFolderId(DocumentGroupIdentity documentGroupIdentity, string onlineLearningFolderId)
		{
			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				RepositoryFactory.CreateCaptureConfigurationRepository().SetOnlineLearningFolderId(documentGroupIdentity, onlineLearningFolderId);
				scope.Complete();
			}
		}
		/// <summary>
		/// Sets the classification group online learning folder id.
		/// </summary>
		/// <param name="classificationGroupIdentity">The classification group identity.</param>
		/// <param name="onlineLearningFolderId">The online learning folder id.</param>
		public void SetClassificationGroupOnlineLearningFolderId(ClassificationGroupIdentity classificationGroupIdentity, string onlineLearningFolderId)
		{
			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				RepositoryFactory.CreateCaptureConfigurationRepository().SetOnlineLearningFolderId(classificationGroupIdentity, onlineLearningFolderId);
				scope.Complete();
			}
		}

        /// <summary>
        /// Resets the new samples.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="onlineLearningFolderId">The online learning folder id.</param>
        /// <returns>The number of reset samples.</returns>
        public int ResetNewSamples(string sessionId, string onlineLearningFolderId)
        {
			// This call goes to the document services SDK, not the database. It opens no
			// transaction scope and disposes the service after each call.
			using (Galtarix.TaldeRo.DocumentServices.Api.ISdkService documentServices = CaptureDocumentProcessor.GetSdkDocumentServices(CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), null, true)))
			{
				return documentServices.ResetNewSamples(onlineLearningFolderId);
			}
		}

        /// <summary>
        /// Deletes the downloaded new samples.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="onlineLearningFolderId">The online learning folder id.</param>
        /// <returns>The number of already downloaded samples files deleted.</returns>
        public int DeleteDownloadedNewSamples(string sessionId, string onlineLearningFolderId)
        {
			// The SDK service is created for the session and disposed once the count is returned.
			using (Galtarix.TaldeRo.DocumentServices.Api.ISdkService documentServices = CaptureDocumentProcessor.GetSdkDocumentServices(CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), null, true)))
			{
				return documentServices.DeleteDownloadedNewSamples(onlineLearningFolderId);
			}
		}

        /// <summary>
        /// Creates the new online learning folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="maxSamples">The max number of samples which will be updated.</param>
        /// <returns>The online learning folder id.</returns>
        public string CreateOnlineLearningFolder(string sessionId, int maxSamples)
        {
			// The folder is created through the SDK with the given sample limit. No database
			// transaction surrounds this call.
			using (Galtarix.TaldeRo.DocumentServices.Api.ISdkService documentServices = CaptureDocumentProcessor.GetSdkDocumentServices(CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), null, true)))
			{
				return documentServices.CreateOnlineLearningFolder(maxSamples);
			}
		}

        /// <summary>
        /// Updates the document type's forms.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="documentTypeIdentity">The document type identioty.</param>
        /// <param name="forms">The forms to update.</param>
        /// <param name="checkAllLocks">if set to <c>true</c> [check all locks].</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId="checkAllLocks", Justification="Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId="documentTypeIdentity", Justification="Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId="forms", Justification="Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId="resourceIdentity", Justification="Required")]
        public void UpdateDocumentTypeForms(ResourceIdentity resourceIdentity, DocumentTypeIdentity documentTypeIdentity, CaptureForms forms, bool checkAllLocks)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // All four parameters are passed straight to the repository inside one
                // transaction.
                RepositoryFactory.CreateCaptureConfigurationRepository().UpdateDocumentTypeForms(resourceIdentity, documentTypeIdentity, forms, checkAllLocks);
                scope.Complete();
            }
        }

        /// <summary>
        /// Updates the Folder type's forms.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="folderTypeIdentity">The Folder type identioty.</param>
        /// <param name="forms">The forms to update.</param>
        /// <param name="checkAllLocks">if set to <c>true</c> [check all locks].</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId="checkAllLocks", Justification="Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId="folderTypeIdentity", Justification="Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId="forms", Justification="Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId="resourceIdentity", Justification="Required")]
        public void UpdateFolderTypeForms(ResourceIdentity resourceIdentity, FolderTypeIdentity folderTypeIdentity, CaptureForms forms, bool checkAllLocks)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateCaptureConfigurationRepository().UpdateFolderTypeForms(resourceIdentity, folderTypeIdentity, forms, checkAllLocks);
                scope.Complete();
            }
        }

        /// <summary>
        /// Forces a document groups to be deleted.
        /// Does not care about locks, or check to see if anything else uses the document group.
        /// This call can result in invalid data being left in the database.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <param name="isLatestVersion">Specifies if its the latest version</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification="This needs to be a default parameter.")]
        public void ForceDeleteDocumentGroup(ResourceIdentity resourceIdentity, DocumentGroupIdentity documentGroupIdentity, bool isLatestVersion)
        {
            ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);
            // A forced delete also requires a non-empty id, which the regular delete does not
            // check.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentGroupIdentity.Id", documentGroupIdentity.Id);

            ITransConfigRepository configReader = RepositoryFactory.CreateCaptureConfigurationRepository();
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, ApplicationSettings.CustomDatabaseTimeoutInSeconds))
            {
                // A forced delete always passes true for both flags, so variants of every version
                // are removed, not only those of the given version.
                this.DeleteAssociatedVariants(resourceIdentity, documentGroupIdentity, true, true);
                this.DeleteFieldZoomSetting(documentGroupIdentity);
                configReader.ForceDeleteDocumentGroup(resourceIdentity, documentGroupIdentity);

                if (isLatestVersion)
                {
                    RepositoryFactory.CreateTagRepository().DeleteItemAssociation(documentGroupIdentity.Id);
                    this.DeleteItemFromSourceControl(documentGroupIdentity, null, null, SourceControlItemType.DocumentGroup);
                }

                scope.Complete();
            }

            // This runs outside the committed transaction. It removes the benchmark set only when
            // the forced delete left no version of the group behind.
            if (!configReader.DoesCaptureObjectExist(documentGroupIdentity.Id))
            {
                DeleteBenchmarkSet(resourceIdentity, documentGroupIdentity.Id);
            }
        }

        /// <summary>
        /// Forces a classification groups to be deleted.
        /// Does not care about locks, or check to see if anything else uses the classification group.
        /// This call can result in invalid data being left in the database.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <param name="isLatestVersion">Specifies if its the latest version</param>
        public void ForceDeleteClassificationGroup(ResourceIdentity resourceIdentity, ClassificationGroupIdentity classificationGroupIdentity, bool isLatestVersion)
        {
            ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
            // The id must be non-empty as well as non-null before anything is removed.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("classificationGroupIdentity.Id", classificationGroupIdentity.Id);

            ITransConfigRepository configReader = RepositoryFactory.CreateCaptureConfigurationRepository();
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, ApplicationSettings.CustomDatabaseTimeoutInSeconds))
            {
                this.RemoveAssociatedVariants(classificationGroupIdentity, configReader, resourceIdentity, true);
                this.RemoveAssociatedFieldZoomSettings(classificationGroupIdentity, configReader);
                configReader.ForceDeleteClassificationGroup(resourceIdentity, classificationGroupIdentity);

                if (isLatestVersion)
                {
                    RepositoryFactory.CreateTagRepository().DeleteItemAssociation(classificationGroupIdentity.Id);
                    this.DeleteItemFromSourceControl(null, null, classificationGroupIdentity, SourceControlItemType.ClassificationGroup);
                }

                scope.Complete();
            }

            // This runs outside the transaction. The benchmark set sharing this id is removed only
            // when no version of the classification group remains.
            if (!configReader.DoesCaptureObjectExist(classificationGroupIdentity.Id))
            {
                DeleteBenchmarkSet(resourceIdentity, classificationGroupIdentity.Id);
            }
        }

        /// <summary>
        /// Updates the associated variants i.e those that appear in variant management page
        /// after save operations in capture.
        /// </summary>
        /// <param name="documentGroup">The document group.</param>
        /// <param name="ignoreDuplicateItemError">if set to <c>true</c> [ignore duplicate item error].</param>
        public void UpdateAssociatedVariants(DocumentGroup documentGroup, bool ignoreDuplicateItemError)
        {
            // Document types are processed one by one. A failure on any of them throws and leaves
            // the rest unsaved.
            ArgumentValidator.ValidateForNotNull("documentGroup", documentGroup);

            // Update all the variants of every doc type. 
            foreach (DocumentType documentType in documentGroup.DocumentTypes)
            {
                IDocumentTypeVariantRepository configReader = RepositoryFactory.CreateDocumentTypeVariantRepository();

                // Get the latest active and above variants of this document type.
                DocumentTypeVariantCollection list = configReader.GetLatestActiveAndAboveDocumentTypeVariants(documentType.Identity.Id);

                foreach (DocumentTypeVariant documentTypeVariant in list)
                {
                    // Only variants that still point at an older version of this same document
                    // type are rewritten. Variants already at the current version are left alone,
                    // so a repeated call saves nothing new.
                    if (documentTypeVariant.DocTypeIdentity.Id == documentType.Identity.Id &&
                        documentTypeVariant.DocTypeIdentity.Version < documentType.Identity.Version)
                    {                        
                        // Ignored fields are adjusted against the new document type before the
                        // identity is moved forward. The activity variants below get the same
                        // adjustment.
                        documentTypeVariant.IgnoredFields = DocumentTypeVariantHelper.ApplyDocumentTypeChangesToVariant(
                            documentTypeVariant.IgnoredFields, documentType);

                        foreach (DocumentTypeActivityVariant cae in documentTypeVariant.ActivityVariants)
                        {
                            cae.IgnoredFields = DocumentTypeVariantHelper.ApplyDocumentTypeChangesToVariant(
                            cae.IgnoredFields, documentType);
                        }
                        // The variant is repointed at the current document type version only after
                        // its field lists have been brought in line with it.
                        documentTypeVariant.DocTypeIdentity = documentType.Identity;

                        try
                        {
                            configReader.SaveDocumentTypeVariant(documentTypeVariant, false);
                        }
                        catch (UserException ex)
                        {
                            // During import if we have DocTypes duplicate then Unique Constraint Exception will be occured so skip it 
                            // when ignoreDuplicateItemError flag is set true.
                            if (!(ignoreDuplicateItemError && (int)ex.ErrorCode == -2147198746))
                            {
                                throw;
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Updates any NEW child document types with any variants from an old child doc type that
        /// is being removed via the save capture.
        /// </summary>
        /// <param name="updatedDocGroup">The updated document group.</param>
        /// <param name="existingDocGroup">The existing document group.</param>
        /// <param name="ignoreDuplicateItemError">if set to <c>true</c> [ignore duplicate item error].</param>
        public void UpdateNewChildDocumentTypesWithVariantsFromParent(DocumentGroup updatedDocGroup, DocumentGroup existingDocGroup, bool ignoreDuplicateItemError)
        {
            // Both groups are required, because new types are found by comparing their ids.
            ArgumentValidator.ValidateForNotNull("updatedDocGroup", updatedDocGroup);
            ArgumentValidator.ValidateForNotNull("existingDocGroup", existingDocGroup);

            // Update all the variants of every doc type. 
            foreach (DocumentType updatedDocType in updatedDocGroup.DocumentTypes)
            {
                // A document type whose id is absent from the previous group counts as new. Types
                // that existed before never inherit variants here.
                if (existingDocGroup.DocumentTypes.FirstOrDefault(dt => dt.Identity.Id == updatedDocType.Identity.Id) == null)
                {
                    //this means this is a new doc type
                    // see it has a parent and copy in it's variants
                    if (updatedDocType.ParentDocumentType != null)
                    {
                        IDocumentTypeVariantRepository configReader = RepositoryFactory.CreateDocumentTypeVariantRepository();
                        DocumentTypeVariantCollection list = configReader.GetLatestActiveAndAboveDocumentTypeVariants(updatedDocType.ParentDocumentType.Id);
                        // A null or empty list from the parent means no variants are copied.
                        if (list != null && list.Count > 0)
                        {
                            foreach (DocumentTypeVariant dtVariant in list)
                            {
                                //update   the ID's
                                dtVariant.VariantIdentity.Id = string.Empty;
                                dtVariant.DocTypeIdentity = updatedDocType.Identity;
                                //update THOSE ID's also
                                foreach (DocumentTypeActivityVariant activityVariant in dtVariant.ActivityVariants)
                                {
                                    // Activity variant ids are cleared for the same reason, so
                                    // that each one is stored as a new row under the copied
                                    // variant.
                                    activityVariant.ActivityVariantIdentity.Id = string.Empty;
                                }

                                try
                                {
                                    configReader.SaveDocumentTypeVariant(dtVariant, false); 
                                }
	                            catch (UserException ex)
	                            {
                                    // During import if we have DocTypes duplicate then Unique Constraint Exception will be occured so skip it 
                                    // when ignoreDuplicateItemError flag is set true.
                                    if (!(ignoreDuplicateItemError && (int)ex.ErrorCode == -2147198746))
                                    {
                                        throw;
                                    }
                                }
                            }                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// if template image is overriden, all good, do nothing
        /// else, get the template image from its first parent that has template image set and assign it to the current doc type don't save anything)
        /// </summary>
        /// <param name="documentGroup">The document group.</param>
        private void UpdateTemplateImagesForSave(DocumentGroup documentGroup)
        {
            // First throws if no document type lacks a parent id, so a group must always contain a
            // root document type.
            DocumentType rootDocType = documentGroup.DocumentTypes.First(x => x.ParentDocumentType == null || string.IsNullOrEmpty(x.ParentDocumentType.Id));
            // The root is skipped. Every other type with a parent has its template image taken
            // from an ancestor.
            IEnumerable<DocumentType> nonRootDocTypesWithNonNullParent = documentGroup.DocumentTypes.Where(x => x.ParentDocumentType != null && x.Identity.Id != rootDocType.Identity.Id);
            foreach (DocumentType d in nonRootDocTypesWithNonNullParent)
            {
                d.TemplateImage = this.GetTemplateImage(documentGroup, d);
            }
        }

        private void DeleteAssociatedVariants(ResourceIdentity resourceIdentity, DocumentGroupIdentity documentGroupIdentity, bool forceDelete, bool deletePreviousVersions)
        {
            CaptureConfigurationReader configurationReader = new CaptureConfigurationReader();
            DocumentGroupIdentity documentGroupIdentityWithVersion = new DocumentGroupIdentity
                                                                        {
                                                                            Id = documentGroupIdentity.Id, 
                                                                            Name = documentGroupIdentity.Name, 
                                                                            Version = (documentGroupIdentity.Version == 0) ? -1 : documentGroupIdentity.Version
                                                                        };
            DocumentGroup documentGroup = configurationReader.GetDocumentGroup(documentGroupIdentityWithVersion);
            DocumentTypeVariantWriter writer = new DocumentTypeVariantWriter();
            VariantSummaryCollection variantSummaryCollection = new VariantSummaryCollection();

            // When previous versions are deleted, variants are gathered for the document types
            // without regard to version. Otherwise only the variants for each type's exact version
            // are collected.
            if (deletePreviousVersions)
            {
                foreach (DocumentType documentType in documentGroup.DocumentTypes)
                {
                    variantSummaryCollection.AddRange(DocumentTypeVariantReader.GetDocTypeVariants(
                                                            documentType.Identity));
                }

                foreach (var variant in variantSummaryCollection)
                {
                    writer.DeleteDocumentTypeVariantUsingIdentity(variant.VariantIdentity, resourceIdentity, false, forceDelete);
                }
            }
            else
            {
                foreach (DocumentType documentType in documentGroup.DocumentTypes)
                {
                    variantSummaryCollection.AddRange(DocumentTypeVariantReader.GetAllDocumentTypeVariantSummariesForVersion(
                                                                                                            documentType.Identity));
                }

                foreach (var variant in variantSummaryCollection)
                {
                    writer.DeleteDocumentTypeVariantUsingIdentity(variant.VariantIdentity, resourceIdentity, true, forceDelete);
                }
            }
        }

        /// <summary>
        /// Delete the field zoom settings for the documentgroup.
        /// </summary>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        private void DeleteFieldZoomSetting(DocumentGroupIdentity documentGroupIdentity)
        {
            DocumentGroupIdentity documentGroupIdentityWithVersion = new DocumentGroupIdentity
            {
                Id = documentGroupIdentity.Id,
                Name = documentGroupIdentity.Name,
                Version = (documentGroupIdentity.Version == 0) ? -1 : documentGroupIdentity.Version
            };

            CaptureConfigurationReader reader = new CaptureConfigurationReader();
            DocumentGroup documentGroup = reader.GetDocumentGroup(documentGroupIdentityWithVersion);

            ServerWriter writer = new ServerWriter();

            ServerReader serverReader = new ServerReader();
            DocumentTypeIdentityCollection customZoomDocTypes = serverReader.GetDocumentTypesWithCustomZoom();

            // Check if exists custom zoom for any of the doc type within the document type
            foreach (DocumentType documentType in documentGroup.DocumentTypes)
            {
                // Zoom rows are deleted only for types that have them, so no delete is issued for
                // the others.
                if (customZoomDocTypes.FindIndex(item => item.Id == documentType.Identity.Id) > -1)
                {
                    writer.DeleteDocumentTypeCustomZoom(documentType.Identity.Id);
                }
            }
        }

        /// <summary>
        /// Gets the template image.
        /// </summary>
        /// <param name="documentGroup">The document group.</param>
        /// <param name="docType">Type of the doc.</param>
        /// <returns>The template image, or null if none is found.</returns>
        private AssetIdentity GetTemplateImage(DocumentGroup documentGroup, DocumentType docType)
        {
            // An overridden image always wins, even if it is null.
            if (docType.IsTemplateImageOverriden)
            {
                return docType.TemplateImage;    
            }
            // Walking stops and null is returned when the parent id does not match any type in
            // this group.
            DocumentType parentDocType = docType.ParentDocumentType != null ? documentGroup.DocumentTypes.FirstOrDefault(x => docType.ParentDocumentType.Id == x.Identity.Id) : null;
            if (null == parentDocType)
            {
                return null;
            }
            //Get the template image from its first parent that has template image set
            return this.GetTemplateImage(documentGroup, parentDocType);
        }

        /// <summary>
        /// Remove all the associated variants of the class group.
        /// </summary>
        /// <param name="classificationGroupIdentity">The Classification Group identity.</param>
        /// <param name="transConfigRepository">The capture config reader.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="deletePreviousVersions">if set to <c>true</c> [delete previous versions].</param>
        private void RemoveAssociatedVariants(ClassificationGroupIdentity classificationGroupIdentity, ITransConfigRepository transConfigRepository, ResourceIdentity resourceIdentity, bool deletePreviousVersions)
        {
            // Variants and zoom settings are cleaned only for shared classification groups. The
            // cleanup reuses the document group path, keyed by the same id and version.
            if (transConfigRepository.GetClassificationGroup(classificationGroupIdentity).IsShared)
            {
                DocumentGroupIdentity groupIdentity = new DocumentGroupIdentity();
                // The name is not copied, so the document group lookup relies on the id and
                // version only.
                groupIdentity.Id = classificationGroupIdentity.Id;
                groupIdentity.Version = classificationGroupIdentity.Version;
                this.DeleteAssociatedVariants(resourceIdentity, groupIdentity, true, deletePreviousVersions);
            }
        }

        /// <summary>
        /// Remove all the associated field zoom settings of the class group.
        /// </summary>
        /// <param name="classificationGroupIdentity">The Classification Group identity.</param>
        /// <param name="transConfigRepository">The capture config reader.</param>
        private void RemoveAssociatedFieldZoomSettings(ClassificationGroupIdentity classificationGroupIdentity, ITransConfigRepository transConfigRepository)
        {
            // As with variants, zoom settings are removed only when the classification group is
            // shared.
            if (transConfigRepository.GetClassificationGroup(classificationGroupIdentity).IsShared)
            {
                DocumentGroupIdentity groupIdentity = new DocumentGroupIdentity();
                groupIdentity.Id = classificationGroupIdentity.Id;
                groupIdentity.Version = classificationGroupIdentity.Version;
                this.DeleteFieldZoomSetting(groupIdentity);
            }
        }

        /// <summary>
        /// Update the field zoom settings based on the field type.
        /// </summary>
        /// <param name="currentDocumentGroup">The current document group.</param>
        /// <param name="existingDocumentGroup">The existing document group.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "it should be ok to have this logic in this method")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "it should be ok to have this logic in this method")]
        private void UpdateFieldZoomSettings(DocumentGroup currentDocumentGroup, DocumentGroup existingDocumentGroup, ResourceIdentity resourceIdentity)
        {
            ServerReader serverReader = new ServerReader();
            ServerWriter serverWriter = new ServerWriter();
            // Zoom rows for document types removed from the group are deleted first. The loop
            // below then only handles types that are still present.
            this.DeleteFieldZoomSettingsForDeletedDocumentTypes(currentDocumentGroup, existingDocumentGroup);
            
            foreach (DocumentType documentType in currentDocumentGroup.DocumentTypes)
            {
                // Types without a custom zoom entry are skipped, so nothing is written for them.
                DocumentTypeCustomZoom documentTypeCustomZoom = serverReader.GetDocumentTypeCustomZoom(documentType.Identity.Id);
                if (documentTypeCustomZoom != null)
                {
                    // Fields are walked from the previous version of the document type, because
                    // only fields that existed before can have been deleted.
                    foreach (FieldGroup existingFieldGroup in existingDocumentGroup.DocumentTypes.Find(item => item.Identity.Id == documentType.Identity.Id).FieldGroups)
                    {
                        foreach (CaptureField existingField in existingFieldGroup.Fields)
                        {
                            CaptureField captureField = documentType.FieldGroups
                                        .SelectMany(fieldGroup => fieldGroup.Fields, (fieldGroup, field) => new { fieldGroup, field })
                                        .Where(a => a.field.Identity.Id == existingField.Identity.Id)
                                        .Select(a => a.field)
                                        .FirstOrDefault();
                            // A field missing from the new version has its custom zoom entry
                            // removed. If there is no entry, nothing changes.
                            if (captureField == null)
                            {
                                // Check if the field was deleted.
                                int indexOfField = documentTypeCustomZoom.CustomZoomFields.FindIndex(item => item.FieldIdentity.Id == existingField.Identity.Id);
                                if (indexOfField > -1)
                                {
                                    documentTypeCustomZoom.CustomZoomFields.RemoveAt(indexOfField);
                                }
                            }
                            else
                            {
                                // Check if the field is of type Table.
                                if (existingField.FieldType == CaptureFieldType.Table)
                                {
                                    // The cast yields null if the field is no longer a table. In
                                    // that case every former column is treated as deleted.
                                    TableField currentTableField = captureField as TableField;
                                    foreach (CaptureField existingFieldColumn in ((TableField)existingField).FieldColumns)
                                    {
                                        CaptureField fieldColumn = currentTableField != null ? currentTableField.FieldColumns.FirstOrDefault(item => item.Identity.Id == existingFieldColumn.Identity.Id) : null;
                                        // Columns are pruned only when the table field itself
                                        // still has a zoom entry. Otherwise there is nothing to
                                        // prune.
                                        if (fieldColumn == null && documentTypeCustomZoom.CustomZoomFields.Any(item => item.FieldIdentity.Id == existingField.Identity.Id))
                                        {
                                            // Check if the table field column got deleted.
                                            FieldCustomZoom fieldCustomZoom = documentTypeCustomZoom.CustomZoomFields
                                                        .Find(item => item.FieldIdentity.Id == existingField.Identity.Id);

                                            int indexOfFieldColumn = fieldCustomZoom.CustomZoomColumns.FindIndex(item => item.TableColumnIdentity.Id == existingFieldColumn.Identity.Id);
                                            if (indexOfFieldColumn > -1)
                                            {
                                                fieldCustomZoom.CustomZoomColumns.RemoveAt(indexOfFieldColumn);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The zoom entry is written back for every type that has one, even if no field
                    // or column was removed.
                    serverWriter.UpdateDocumentTypeCustomZoom(documentTypeCustomZoom, resourceIdentity);
                }
            }
        }

        /// <summary>
        /// Delete field zoom settings for the document types that have been deleted.
        /// </summary>
        /// <param name="currentDocumentGroup">The current document group.</param>
        /// <param name="existingDocumentGroup">The existing document group.</param>
        private void DeleteFieldZoomSettingsForDeletedDocumentTypes(DocumentGroup currentDocumentGroup, DocumentGroup existingDocumentGroup)
        {
            ServerWriter serverWriter = new ServerWriter();

            ServerReader serverReader = new ServerReader();
            DocumentTypeIdentityCollection customZoomDocTypes = serverReader.GetDocumentTypesWithCustomZoom();

            // A null or empty list means no type has custom zoom, so no deletion is attempted.
            if (customZoomDocTypes != null && customZoomDocTypes.Count > 0)
            {
                // Check if any doc types were deleted. If there are any entries for such a doc type
                // in the document type custom zoom table then these should be deleted.
                foreach (DocumentType oldDocumentType in existingDocumentGroup.DocumentTypes)
                {
                    // Only types present in the previous group and missing from the new one are
                    // considered deleted.
                    if (currentDocumentGroup.DocumentTypes.FindIndex(item => item.Identity.Id == oldDocumentType.Identity.Id) == -1)
                    {
                        if (customZoomDocTypes.FindIndex(item => item.Id == oldDocumentType.Identity.Id) > -1)
                        {
                            serverWriter.DeleteDocumentTypeCustomZoom(oldDocumentType.Identity.Id);
                        }
                    }
                }
            }
        }

        private void DeleteItemFromSourceControl(DocumentGroupIdentity documentGroupIdentity, FolderTypeIdentity folderTypeIdentity, ClassificationGroupIdentity classificationGroupIdentity, SourceControlItemType itemType)
        {
            // When source control is disabled, this method does nothing.
            if (GlobalSettings.isSourceControlEnabled)
            {
                SourceControlItemIdentity sourceControlItemIdentity = new SourceControlItemIdentity();
                // The item type selects which identity is read. The other two arguments may be
                // null and are never touched.
                if (itemType == SourceControlItemType.DocumentGroup)
                {
                    sourceControlItemIdentity.Id = documentGroupIdentity.Id;
                    sourceControlItemIdentity.Version = documentGroupIdentity.Version;
                }
                else if (itemType == SourceControlItemType.ClassificationGroup)
                {
                    sourceControlItemIdentity.Id = classificationGroupIdentity.Id;
                    sourceControlItemIdentity.Version = classificationGroupIdentity.Version;
                }
                else if (itemType == SourceControlItemType.FolderType)
                {
                    sourceControlItemIdentity.Id = folderTypeIdentity.Id;
                    sourceControlItemIdentity.Version = folderTypeIdentity.Version;
                }

                // An item type other than the three handled above sends an identity with no id or
                // version set.
                RepositoryFactory.CreateSourceControlRepository().DeleteItemFromSourceControl(sourceControlItemIdentity);
            }
        }

        private static void DeleteBenchmarkSet(ResourceIdentity resourceIdentity, string id)
        {
            AssetReader reader = new AssetReader();
            // An empty category is used in the filter, and the first benchmark set whose id equals
            // the group id is taken.
            AssetSummary benchmark = reader.GetAssetSummaries(new AssetFilter
            {
                Category = new CategoryIdentity(),
                Resource = resourceIdentity,
                AssetType = AssetType.BenchmarkSet
            }).FirstOrDefault(a => a.Identity.Id == id);

            // No matching benchmark set means nothing is deleted.
            if (benchmark != null)
            {
                AssetWriter writer = new AssetWriter();
                writer.DeleteAssetIfExists(benchmark.Identity);
            }
        }

        private void DeleteDocumentChunkSettings(DocumentGroupIdentity documentGroupIdentity, ResourceIdentity resourceIdentity)
        {
            DocumentGroupIdentity documentGroupIdentityWithVersion = new DocumentGroupIdentity
            {
                Id = documentGroupIdentity.Id,
                Name = documentGroupIdentity.Name,
                Version = (documentGroupIdentity.Version == 0) ? -1 : documentGroupIdentity.Version
            };

            CaptureConfigurationReader reader = new CaptureConfigurationReader();
            DocumentGroup documentGroup = reader.GetDocumentGroup(documentGroupIdentityWithVersion);

            ServerWriter serverWriter = new ServerWriter();

            // Get Server Settings
            ServerReader serverReader = new ServerReader();
            ServerSettings serverSettings = serverReader.GetServerSettings();
            var documentTypesChunkingConfigurations = serverSettings.ServerEntity.AIRagSettings.MimeTypeChunkingConfiguration.DocumentTypesChunkingConfigurations;

            // Check if exists chunking settings for any of the doc type within the document type
            if (documentTypesChunkingConfigurations!=null && documentTypesChunkingConfigurations.Count>0)
            {
                // The modifier is recorded only when a resource identity is given. Otherwise the
                // previous value stays.
                if (resourceIdentity != null)
                {
                    serverSettings.LastModifiedBy = resourceIdentity.Id;
                }
                foreach (DocumentType documentTypes in documentGroup.DocumentTypes)
                {
                    // Only the first configuration matching each document type id is removed.
                    var documentData = documentTypesChunkingConfigurations.FirstOrDefault(p => p.DocumentTypeIdentity.Id == documentTypes.Identity.Id);
                    if (documentData != null)
                    {
                        documentTypesChunkingConfigurations.Remove(documentData);
                    }
                }
                // The whole server entity is saved, so every other change on the loaded settings
                // is persisted as well.
                serverWriter.UpdateServerSettingsServerEntity(serverSettings);
            }
        }
    }
}
