using System.Collections.Generic;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace Galtarix.TaldeRo.DocumentServices.Api
{
    /// <summary>
    /// Field and review validation state for folders and documents.
    /// </summary>
    public interface ISdkValidationService
    {
        #region Folder Validation Operations

        /// <summary>
        /// Updates the validation information for specific fields.
        /// </summary>
        /// <param name="parentFolderId"> parent folder id.  Pass null if its not a child document</param>
        /// <param name="folderFieldData"> Parent folder where this docId is at.  Pass null if it has no parent. </param>
        void UpdateFieldValidationData(
            string docId,
            string parentFolderId,
            FieldValidationData docFieldData,
            FieldValidationData folderFieldData);

        /// <summary>
        /// The handler applies changes made after validation, and the resulting field data is
        /// returned.
        /// </summary>
        FieldValidationData UpdateFieldValidationDataWithPostValidationChanges(CommonInfo commonInfo, string docId, UpdateFieldValidationHandler updateFieldValidationData);

        /// <summary>
        /// The four flags choose which parts of the summary are filled in, so a caller can leave
        /// out costly sections.
        /// </summary>
        ValidationSummary GetValidationSummary(string docId, string parentFolderId,
            bool getSubFolders, bool getDocuments, bool getFolderFieldValidationResults, bool getDocumentFieldValidationResults);

        /// <summary>
        /// Confirming a field also records the value it was confirmed with.
        /// </summary>
        void SetFolderFieldAsConfirmed(string folderId, FieldIdentity fieldIdentity, string fieldValue);

        void SetFolderFieldAsInvalid(string folderId, FieldIdentity fieldIdentity, string errorMsg);

        void SetFolderFieldAsValid(string folderId, FieldIdentity fieldIdentity);

        void SetFolderFieldAsForcedValid(string folderId, FieldIdentity fieldIdentity);

        void SetFolderFieldAsVerified(string folderId, FieldIdentity fieldIdentity);

        void SetFolderFieldAsUnverified(string folderId, FieldIdentity fieldIdentity);

        void SetFolderAsReviewInvalid(string folderId, string errorMsg);

        void SetFolderAsReviewValid(string folderId);

        /// <summary>
        /// An override can be undone with RestoreFolderProblem, and likewise for documents.
        /// </summary>
        void OverrideFolderProblem(string folderId);

        void RestoreFolderProblem(string folderId);

        FieldValidationData GetFolderFieldValidationData(string folderId, IEnumerable<FieldIdentity> fieldIdentities);

        void UpdateFolderFieldValidationData(string folderId, FieldValidationData fieldValidationData);

        /// <summary>
        /// When baseFolderId is null no base folder is given for the update.
        /// </summary>
        void UpdateFolderReviewValidationData(IEnumerable<FolderReviewValidationData> folderReviewValidationData, string baseFolderId = null);

        FolderValidationSummary GetFolderValidationSummary(string folderId, bool getDocuments, bool getSubFolders, bool getFieldValidationResults);

        /// <summary>
        /// The summary of a folder the caller has already loaded.
        /// </summary>
        FolderValidationSummary GetFolderValidationSummary(Galtarix.CEBPM.DataLayer.Api.IFolder folder, bool getDocuments, bool getSubFolders, bool getFieldValidationResults);

        #endregion

        #region Document Validation Operations

        void SetDocumentFieldAsInvalid(string docId, FieldIdentity fieldIdentity, string errorMsg);

        void SetDocumentFieldAsValid(string docId, FieldIdentity fieldIdentity);

        void SetDocumentFieldAsConfirmed(string docId, FieldIdentity fieldIdentity, string fieldValue);

        void SetDocumentFieldAsForcedValid(string docId, FieldIdentity fieldIdentity);

        void SetDocumentFieldAsUnverified(string docId, FieldIdentity fieldIdentity);

        void SetDocumentFieldAsVerified(string docId, FieldIdentity fieldIdentity);

        FieldValidationData GetDocumentFieldValidationData(string docId, IEnumerable<FieldIdentity> fieldIdentities);

        void UpdateDocumentFieldValidationData(string docId, FieldValidationData fieldValidationData);

        DocumentValidationSummary GetDocumentValidationSummary(string docId, bool getFieldValidationResults);

        /// <summary>
        /// The summary of a document the caller has already loaded.
        /// </summary>
        DocumentValidationSummary GetDocumentValidationSummary(Galtarix.CEBPM.DataLayer.Api.IDocument document, bool getFieldValidationResults);

        /// <summary>
        /// The activity type of the context the service was opened in.
        /// </summary>
        ActivityType GetActivityType();

        void SetDocumentAsReviewInvalid(string docId, string errorMsg);

        void SetDocumentAsReviewValid(string docId);

        void OverrideDocumentProblem(string docId);

        void RestoreDocumentProblem(string docId);

        /// <summary>
        /// Stores the field validation results (binary and text) on a document or folder the caller
        /// has loaded; the caller saves the object.
        /// </summary>
        void SaveFieldValidationResults(Galtarix.CEBPM.DataLayer.Api.IExtendedData dataObject, System.IO.Stream validationResults, string textValidationResults);
        #endregion
    }
}
