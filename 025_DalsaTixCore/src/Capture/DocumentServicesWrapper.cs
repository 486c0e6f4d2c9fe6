/*
 * Routes document and folder operations for field validation, property values and review status to
 * one of three back ends, and makes the choice again on every call. The internal SDK service
 * always wins when it is assigned. Otherwise IsAtomic picks the atomic service when true and the
 * plain service when false. The constructor sets only the mode, so the caller must assign the
 * needed service property before calling any method. Many methods also take an isFolder flag that
 * picks the folder or document form of the same operation, and the SDK forms leave out CommonInfo
 * and the data-layer arguments.
 */
using System.Diagnostics.CodeAnalysis;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.TaldeRo.DocumentServices.Api;
using Galtarix.TaldeRo.DocumentServices.Context;
using System.Collections.Generic;
using Folder = Galtarix.CEBPM.ThinClient.DocumentServices.Folder;

namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// Caches nothing between calls. Every method reads SdkDocumentService and IsAtomic again, so
    /// changing either property between two calls switches the back end used by the next one.
    /// </summary>
    public class DocumentServicesWrapper
    {
        /// <summary>
        /// Sets only the mode. All three service properties start as null, so a call that reaches a
        /// branch whose service was never assigned throws NullReferenceException.
        /// </summary>
        public DocumentServicesWrapper(bool isAtomic)
        {
            IsAtomic = isAtomic;
        }

        /// <summary>
        /// Read only when SdkDocumentService is null. True sends the call to DocumentServiceAtomic
        /// and false sends it to DocumentService, and the property can be flipped after
        /// construction.
        /// </summary>
        public bool IsAtomic { get; set; }

        /// <summary>
        /// Used only when SdkDocumentService is null and IsAtomic is true. It is the only back end
        /// that receives the data-layer document or folder in
        /// UpdateDocumentOrFolderFieldValidationData.
        /// </summary>
        public IDocumentServicesAtomic DocumentServiceAtomic { get; set; }

        public IDocumentServices DocumentService { get; set; }

        /// <summary>
        /// Internal, so only code in this assembly can assign it. When it is non-null it takes
        /// precedence over IsAtomic in every method, and most of its calls take no CommonInfo.
        /// </summary>
        internal ISdkService SdkDocumentService { get; set; }

        /// <summary>
        /// Marks one field of a folder (isFolder true) or a document (isFolder false) as invalid,
        /// and docFolId names that folder or document. Each branch returns straight after its call,
        /// so exactly one back end runs. Example: isFolder false, no SDK service and IsAtomic true
        /// leads to one call to DocumentServiceAtomic.SetDocumentFieldAsInvalid with the message.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Fol", Justification = "Ported as is")]
        public void SetDocumentFolderFieldAsInvalid(CommonInfo commonInfo, bool isFolder, string docFolId, FieldIdentity fieldIdentity, string errorMessage)
        {
            if (isFolder)
            {
                if (SdkDocumentService != null)
                {
                    // The SDK form takes only the id, field and message, so commonInfo is dropped
                    // on this path.
                    SdkDocumentService.SetFolderFieldAsInvalid(docFolId, fieldIdentity, errorMessage);
                    return;
                }
                if (IsAtomic)
                {
                    DocumentServiceAtomic.SetFolderFieldAsInvalid(commonInfo, docFolId, fieldIdentity, errorMessage);
                    return;
                }
                // Reached only when there is no SDK service and IsAtomic is false.
                DocumentService.SetFolderFieldAsInvalid(commonInfo, docFolId, fieldIdentity, errorMessage);
            }
            else
            {
                if (SdkDocumentService != null)
                {
                    SdkDocumentService.SetDocumentFieldAsInvalid(docFolId, fieldIdentity, errorMessage);
                    return;
                }
                if (IsAtomic)
                {
                    DocumentServiceAtomic.SetDocumentFieldAsInvalid(commonInfo, docFolId, fieldIdentity, errorMessage);
                    return;
                }
                DocumentService.SetDocumentFieldAsInvalid(commonInfo, docFolId, fieldIdentity, errorMessage);
            }
        }

        /// <summary>
        /// Counterpart of SetDocumentFolderFieldAsInvalid with the same isFolder split and the same
        /// order of SDK, then atomic, then plain, but no error message is passed.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Fol", Justification = "Ported as is")]
        public void SetDocumentFolderFieldAsValid(CommonInfo commonInfo, bool isFolder, string docFolId, FieldIdentity fieldIdentity)
        {
            if (isFolder)
            {
                if (SdkDocumentService != null)
                {
                    SdkDocumentService.SetFolderFieldAsValid(docFolId, fieldIdentity);
                    return;
                }
                if (IsAtomic)
                {
                    DocumentServiceAtomic.SetFolderFieldAsValid(commonInfo, docFolId, fieldIdentity);
                    return;
                }
                DocumentService.SetFolderFieldAsValid(commonInfo, docFolId, fieldIdentity);
            }
            else
            {
                if (SdkDocumentService != null)
                {
                    SdkDocumentService.SetDocumentFieldAsValid(docFolId, fieldIdentity);
                    return;
                }
                if (IsAtomic)
                {
                    DocumentServiceAtomic.SetDocumentFieldAsValid(commonInfo, docFolId, fieldIdentity);
                    return;
                }
                DocumentService.SetDocumentFieldAsValid(commonInfo, docFolId, fieldIdentity);
            }
        }

        /// <summary>
        /// Reads the listed fields of a folder or document and returns the array that the chosen
        /// back end produced, unchanged. An if/else-if chain replaces early returns so that one
        /// return at the end hands back the result of whichever branch ran.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Fol", Justification = "Ported as is")]
        public object[] GetDocumentFolderPropertyValues(CommonInfo commonInfo, bool isFolder, string docFolId, List<FieldIdentity> fieldIdentities)
        {
            object[] propertyValues;
            if (isFolder)
            {
                if (SdkDocumentService != null)
                {
                    propertyValues = SdkDocumentService.GetFolderPropertyValues(docFolId, fieldIdentities);
                }
                else if (IsAtomic)
                {
                    propertyValues = DocumentServiceAtomic.GetFolderPropertyValues(commonInfo, docFolId, fieldIdentities);
                }
                else
                {
                    propertyValues = DocumentService.GetFolderPropertyValues(commonInfo, docFolId, fieldIdentities);
                }
            }
            else
            {
                if (SdkDocumentService != null)
                {
                    propertyValues = SdkDocumentService.GetDocumentPropertyValues(docFolId, fieldIdentities);
                }
                else if (IsAtomic)
                {
                    propertyValues = DocumentServiceAtomic.GetDocumentPropertyValues(commonInfo, docFolId, fieldIdentities);
                }
                else
                {
                    propertyValues = DocumentService.GetDocumentPropertyValues(commonInfo, docFolId, fieldIdentities);
                }
            }
            return propertyValues;
        }

        /// <summary>
        /// Writes the given field/value pairs to a folder or a document. The list is forwarded as
        /// is, so its contents are whatever the back end receives.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Fol", Justification = "Ported as is")]
        public void UpdateDocumentFolderPropertyValues(CommonInfo commonInfo, bool isFolder, string docFolId, List<FieldIdentityValuePair> fieldValues)
        {
            if (isFolder)
            {
                if (SdkDocumentService != null)
                {
                    SdkDocumentService.UpdateFolderPropertyValues(docFolId, fieldValues);
                    return;
                }
                if (IsAtomic)
                {
                    DocumentServiceAtomic.UpdateFolderPropertyValues(commonInfo, docFolId, fieldValues);
                    return;
                }
                DocumentService.UpdateFolderPropertyValues(commonInfo, docFolId, fieldValues);
            }
            else
            {
                if (SdkDocumentService != null)
                {
                    SdkDocumentService.UpdateDocumentPropertyValues(docFolId, fieldValues);
                    return;
                }
                if (IsAtomic)
                {
                    DocumentServiceAtomic.UpdateDocumentPropertyValues(commonInfo, docFolId, fieldValues);
                    return;
                }
                DocumentService.UpdateDocumentPropertyValues(commonInfo, docFolId, fieldValues);
            }
        }

        /// <summary>
        /// Loads a folder without an isFolder choice. Only the SDK path takes load options, and it
        /// asks for both Documents and SubFolders by combining the FolderLoadFlags values with a
        /// bitwise OR. The atomic and plain services take just CommonInfo and the id.
        /// </summary>
        public Folder GetFolder(CommonInfo commonInfo, string folderId) {
            if (SdkDocumentService != null) {
                return SdkDocumentService.GetFolder(folderId, FolderLoadFlags.Documents | FolderLoadFlags.SubFolders);
            }
            if (IsAtomic) {
                return DocumentServiceAtomic.GetFolder(commonInfo, folderId);
            }
            return DocumentService.GetFolder(commonInfo, folderId);
        }

        /// <summary>
        /// Returns the same summary as GetDocumentValidationSummary(commonInfo, documentId, false,
        /// null, false). Field results are turned off, and on the non-SDK paths no data-layer
        /// document is passed and no lock is applied.
        /// </summary>
        public DocumentValidationSummary GetDocument(CommonInfo commonInfo, string documentId) {
            if (SdkDocumentService != null)
            {
                return SdkDocumentService.GetDocumentValidationSummary(documentId, false);
            }
            return IsAtomic ? DocumentServiceAtomic.GetDocumentValidationSummary(commonInfo, documentId, false, null, false) : DocumentService.GetDocumentValidationSummary(commonInfo, documentId, false, null, false);
        }

        /// <summary>
        /// Writes field validation data to a folder or a document. dataLayerFolder matters only
        /// when isFolder is true and dataLayerDocument only when it is false. Only the atomic path
        /// forwards that data-layer object. The plain path forwards the commit and lock flags but
        /// not the object, and the SDK path forwards none of them.
        /// </summary>
        public void UpdateDocumentOrFolderFieldValidationData(CommonInfo commonInfo, bool isFolder, string documentOrFolderId, Galtarix.CEBPM.ThinClient.DocumentServices.FieldValidationData fieldValidationData, IDocument dataLayerDocument, IFolder dataLayerFolder, bool commitDataLayerFolderOrDocument, bool preserveDataLayerLock)
        {
            if (isFolder)
            {
                if (SdkDocumentService != null)
                {
                    SdkDocumentService.UpdateFolderFieldValidationData(documentOrFolderId, fieldValidationData);
                    return;
                }
                if (IsAtomic)
                {
                    DocumentServiceAtomic.UpdateFolderFieldValidationData(commonInfo, documentOrFolderId, fieldValidationData, dataLayerFolder, commitDataLayerFolderOrDocument, preserveDataLayerLock);
                    return;
                }
                // The plain service gets null in place of dataLayerFolder, so a data-layer folder
                // passed by the caller does not reach it.
                DocumentService.UpdateFolderFieldValidationData(commonInfo, documentOrFolderId, fieldValidationData, null, commitDataLayerFolderOrDocument, preserveDataLayerLock);
            }
            else
            {
                if (SdkDocumentService != null)
                {
                    SdkDocumentService.UpdateDocumentFieldValidationData(documentOrFolderId, fieldValidationData);
                    return;
                }
                if (IsAtomic)
                {
                    DocumentServiceAtomic.UpdateDocumentFieldValidationData(commonInfo, documentOrFolderId, fieldValidationData, dataLayerDocument, commitDataLayerFolderOrDocument, preserveDataLayerLock);
                    return;
                }
                // As with folders, the plain document path passes null where the atomic path
                // passes dataLayerDocument.
                DocumentService.UpdateDocumentFieldValidationData(commonInfo, documentOrFolderId, fieldValidationData, null, commitDataLayerFolderOrDocument, preserveDataLayerLock);
            }
        }

        /// <summary>
        /// Updates folder and document validation data in one call. This method takes the folder id
        /// and data before the document ones, but every back end takes documentId before folderId
        /// and document data before folder data, so the arguments are reordered when forwarded.
        /// Unlike UpdateDocumentOrFolderFieldValidationData, the plain path here does forward both
        /// data-layer objects.
        /// </summary>
        public void UpdateFieldValidationData(CommonInfo commonInfo, string folderId, Galtarix.CEBPM.ThinClient.DocumentServices.FieldValidationData folderFieldValidationData, string documentId, Galtarix.CEBPM.ThinClient.DocumentServices.FieldValidationData documentFieldValidationData, IDocument dataLayerDocument, IFolder dataLayerFolder, bool commitDataLayerFolderAndDocument, bool preserveDataLayerLock)
        {
            if (SdkDocumentService != null)
            {
                SdkDocumentService.UpdateFieldValidationData(documentId, folderId, documentFieldValidationData, folderFieldValidationData);
            }
            else if (IsAtomic)
            {
                DocumentServiceAtomic.UpdateFieldValidationData(commonInfo, documentId, folderId, documentFieldValidationData, folderFieldValidationData, dataLayerDocument, dataLayerFolder, commitDataLayerFolderAndDocument, preserveDataLayerLock);
            }
            else
            {
                DocumentService.UpdateFieldValidationData(commonInfo, documentId, folderId, documentFieldValidationData, folderFieldValidationData, dataLayerDocument, dataLayerFolder, commitDataLayerFolderAndDocument, preserveDataLayerLock);
            }
        }

        /// <summary>
        /// Passes the handler unchanged to the chosen back end and returns the FieldValidationData
        /// it gives back. This is the only SDK call in the class that also receives commonInfo.
        /// </summary>
        public Galtarix.CEBPM.ThinClient.DocumentServices.FieldValidationData UpdateFieldValidationDataWithPostValidationChanges(CommonInfo commonInfo, string documentId, UpdateFieldValidationHandler updateFieldValidationData) {
            if (SdkDocumentService != null) {
                return SdkDocumentService.UpdateFieldValidationDataWithPostValidationChanges(commonInfo, documentId, updateFieldValidationData);
            }
            return IsAtomic ? DocumentServiceAtomic.UpdateFieldValidationDataWithPostValidationChanges(commonInfo, documentId, updateFieldValidationData) : DocumentService.UpdateFieldValidationDataWithPostValidationChanges(commonInfo, documentId, updateFieldValidationData);
        }

        /// <summary>
        /// baseFolderId defaults to null and is forwarded only to the SDK and atomic back ends. The
        /// plain service always receives null, so a base folder given by the caller has no effect
        /// on that path.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Need method with optional parameter")]
        public void UpdateFolderReviewValidationData(CommonInfo commonInfo, IEnumerable<FolderReviewValidationData> folderReviewValidationData, string baseFolderId = null)
        {
            if (SdkDocumentService != null)
            {
                SdkDocumentService.UpdateFolderReviewValidationData(folderReviewValidationData, baseFolderId);
            }
            else if (IsAtomic)
            {
                DocumentServiceAtomic.UpdateFolderReviewValidationData(commonInfo, folderReviewValidationData, baseFolderId);
            }
            else
            {
                DocumentService.UpdateFolderReviewValidationData(commonInfo, folderReviewValidationData, null);
            }
        }

        /// <summary>
        /// Fetches validation data for the listed fields of a folder or a document. Like
        /// GetDocumentFolderPropertyValues, it assigns the result in one of six branches and
        /// returns it once, passing on whatever the back end returned.
        /// </summary>
        public Galtarix.CEBPM.ThinClient.DocumentServices.FieldValidationData GetDocumentOrFolderFieldValidationData(CommonInfo commonInfo, bool isFolder, string documentOrFolderId, IEnumerable<FieldIdentity> fieldIdentities)
        {
            Galtarix.CEBPM.ThinClient.DocumentServices.FieldValidationData validationData;
            if (isFolder)
            {
                if (SdkDocumentService != null)
                {
                    validationData = SdkDocumentService.GetFolderFieldValidationData(documentOrFolderId, fieldIdentities);
                }
                else if (IsAtomic)
                {
                    validationData = DocumentServiceAtomic.GetFolderFieldValidationData(commonInfo, documentOrFolderId, fieldIdentities);
                }
                else
                {
                    validationData = DocumentService.GetFolderFieldValidationData(commonInfo, documentOrFolderId, fieldIdentities);
                }
            }
            else
            {
                if (SdkDocumentService != null)
                {
                    validationData = SdkDocumentService.GetDocumentFieldValidationData(documentOrFolderId, fieldIdentities);
                }
                else if (IsAtomic)
                {
                    validationData = DocumentServiceAtomic.GetDocumentFieldValidationData(commonInfo, documentOrFolderId, fieldIdentities);
                }
                else
                {
                    validationData = DocumentService.GetDocumentFieldValidationData(commonInfo, documentOrFolderId, fieldIdentities);
                }
            }

            return validationData;
        }

        /// <summary>
        /// Marks a whole folder as passing review, using the usual order of SDK, then atomic, then
        /// plain. The SDK form needs only the folder id.
        /// </summary>
        public void SetFolderAsReviewValid(CommonInfo commonInfo, string folderId)
        {
            if (SdkDocumentService != null)
            {
                SdkDocumentService.SetFolderAsReviewValid(folderId);
            }
            else if (IsAtomic)
            {
                DocumentServiceAtomic.SetFolderAsReviewValid(commonInfo, folderId);
            }
            else
            {
                DocumentService.SetFolderAsReviewValid(commonInfo, folderId);
            }
        }

        /// <summary>
        /// Marks a folder as failing review with errorMessage, using the same routing as
        /// SetFolderAsReviewValid.
        /// </summary>
        public void SetFolderAsReviewInvalid(CommonInfo commonInfo, string folderId, string errorMessage)
        {
            if (SdkDocumentService != null)
            {
                SdkDocumentService.SetFolderAsReviewInvalid(folderId, errorMessage);
            }
            else if (IsAtomic)
            {
                DocumentServiceAtomic.SetFolderAsReviewInvalid(commonInfo, folderId, errorMessage);
            }
            else
            {
                DocumentService.SetFolderAsReviewInvalid(commonInfo, folderId, errorMessage);
            }
        }

        /// <summary>
        /// Nested conditional with the same priority as the other methods. The SDK form forwards
        /// only documentId and getFieldValidationResults, so dataLayerDocument and applyLock affect
        /// only the atomic and plain services.
        /// </summary>
        public DocumentValidationSummary GetDocumentValidationSummary(CommonInfo commonInfo, string documentId, bool getFieldValidationResults, IDocument dataLayerDocument, bool applyLock)
        {
            return SdkDocumentService != null ? SdkDocumentService.GetDocumentValidationSummary(documentId, getFieldValidationResults) :
            IsAtomic
                       ? DocumentServiceAtomic.GetDocumentValidationSummary(commonInfo, documentId, getFieldValidationResults, dataLayerDocument, applyLock)
                       : DocumentService.GetDocumentValidationSummary(commonInfo, documentId, getFieldValidationResults, dataLayerDocument, applyLock);
        }

        /// <summary>
        /// getDocuments and getSubFolders choose what the folder summary includes and reach all
        /// three back ends in that order. dataLayerFolder and applyLock are forwarded only on the
        /// atomic and plain paths.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "SubFolders", Justification = "needed")]
        public FolderValidationSummary GetFolderValidationSummary(CommonInfo commonInfo, string folderId, bool getDocuments, bool getSubFolders, bool getFieldValidationResults, IFolder dataLayerFolder, bool applyLock)
        {
            return SdkDocumentService != null
                ? SdkDocumentService.GetFolderValidationSummary(folderId, getDocuments, getSubFolders, getFieldValidationResults)
                : IsAtomic
                    ? DocumentServiceAtomic.GetFolderValidationSummary(commonInfo, folderId, getDocuments, getSubFolders, getFieldValidationResults, dataLayerFolder, applyLock)
                    : DocumentService.GetFolderValidationSummary(commonInfo, folderId, getDocuments, getSubFolders, getFieldValidationResults, dataLayerFolder, applyLock);
        }

        /// <summary>
        /// Builds a combined document-and-folder summary. This method's parameters list
        /// getSubFolders before getDocuments, while every back-end call receives getDocuments
        /// first, so callers must follow this method's own order. The SDK form drops commonInfo,
        /// both data-layer objects and applyLock.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "SubFolders", Justification = "needed")]
        public ValidationSummary GetValidationSummary(CommonInfo commonInfo, string documentId, string folderId, bool getSubFolders, bool getDocuments, bool getFolderFieldValidationResults, bool getDocumentFieldValidationResults, IDocument dataLayerDocument, IFolder dataLayerFolder, bool applyLock)
        {
            return SdkDocumentService != null
                ? SdkDocumentService.GetValidationSummary(documentId, folderId, getDocuments, getSubFolders, getFolderFieldValidationResults, getDocumentFieldValidationResults)
                : IsAtomic
                    ? DocumentServiceAtomic.GetValidationSummary(commonInfo, documentId, folderId, getDocuments, getSubFolders, getFolderFieldValidationResults, getDocumentFieldValidationResults, dataLayerDocument, dataLayerFolder, applyLock)
                    : DocumentService.GetValidationSummary(commonInfo, documentId, folderId, getDocuments, getSubFolders, getFolderFieldValidationResults, getDocumentFieldValidationResults, dataLayerDocument, dataLayerFolder, applyLock);
        }
    }
}
