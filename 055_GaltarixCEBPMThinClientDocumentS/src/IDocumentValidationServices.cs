/*
 * Declares validation-side reads and updates for folders, documents, pages and page items:
 * property values, field validation data and states, review state, problem overrides, table rows
 * and word updates. Most folder members have a document counterpart of the same shape keyed by a
 * document id, and most single-item reads and writes have batch forms over sequences of
 * identities. Several updates accept an already loaded data layer folder or document together with
 * commit and lock-preserving flags, so a caller can keep working on one loaded item.
 * UpdateFieldValidationHandler lets a caller compute validation data from a data layer document.
 */
using System.Collections.Generic;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Receives a data layer document and returns the FieldValidationData to apply;
    /// UpdateFieldValidationDataWithPostValidationChanges takes one as its last argument.
    /// </summary>
    public delegate FieldValidationData UpdateFieldValidationHandler(IDocument dlDocument);
    
    public interface IDocumentValidationServices
    {
        object GetFolderPropertyValue(CommonInfo info, string folderId, FieldIdentity fieldIdentity);
        /// <summary>
        /// Batch reads take a sequence of identities and return an array, either of object values
        /// or of PropertyData records.
        /// </summary>
        object[] GetFolderPropertyValues(CommonInfo info, string folderId, IEnumerable<FieldIdentity> fieldIdentities);
        PropertyData GetFolderProperty(CommonInfo info, string folderId, FieldIdentity fieldIdentity);
        PropertyData[] GetFolderProperties(CommonInfo info, string folderId, IEnumerable<FieldIdentity> fieldIdentities);
        void SetFolderAsReviewInvalid(CommonInfo info, string folderId, string errorMsg);
        void SetFolderAsReviewValid(CommonInfo info, string folderId);
        /// <summary>
        /// textValue is optional and null unless passed, alongside the typed propertyValue.
        /// </summary>
        void UpdateFolderPropertyValue(CommonInfo info, string folderId, FieldIdentity fieldIdentity, object propertyValue, string textValue=null);
        void UpdateFolderPropertyValue(CommonInfo info, string folderId, FieldIdentityValuePair field);
        /// <summary>
        /// Identities, values and optional text values come as separate sequences here; the next
        /// overload carries each identity and value together as a FieldIdentityValuePair.
        /// </summary>
        void UpdateFolderPropertyValues(CommonInfo info, string folderId, IEnumerable<FieldIdentity> fieldIdentities, IEnumerable<object> propertyValues, IEnumerable<string> textValues = null);
        void UpdateFolderPropertyValues(CommonInfo info, string folderId, IEnumerable< FieldIdentityValuePair> fields);
        FieldValidationData GetFolderFieldValidationData(CommonInfo info, string folderId, IEnumerable<FieldIdentity> fieldIdentities);
        /// <summary>
        /// dataLayerFolder defaults to null, commitDataLayerFolder to true and
        /// preserveDataLayerLock to false; the document form uses the same three defaults.
        /// </summary>
        void UpdateFolderFieldValidationData(CommonInfo info, string folderId, FieldValidationData fieldValidationData, IFolder dataLayerFolder = null, bool commitDataLayerFolder = true, bool preserveDataLayerLock = false);
        /// <summary>
        /// Three bools choose what the summary includes; lockFolder defaults to false, and an
        /// already loaded folder may be passed.
        /// </summary>
        FolderValidationSummary GetFolderValidationSummary(CommonInfo info, string folderId, bool getDocuments, bool getSubFolders, 
                                                            bool getFieldValidationResults, IFolder dataLayerFolder = null, bool lockFolder = false);
        /// <summary>
        /// Takes review data for several folders in one call; baseFolderId is optional.
        /// </summary>
        void UpdateFolderReviewValidationData(CommonInfo info, IEnumerable<FolderReviewValidationData> folderReviewValidationData, string baseFolderId = null);

        void SetFolderFieldAsInvalid(CommonInfo info, string folderId, FieldIdentity fieldIdentity, string errorMsg);
        void SetFolderFieldAsValid(CommonInfo info, string folderId, FieldIdentity fieldIdentity);
        /// <summary>
        /// Among the folder field setters, only the confirm form also takes a field value, and only
        /// the invalid form takes an error message.
        /// </summary>
        void SetFolderFieldAsConfirmed(CommonInfo info, string folderId, FieldIdentity fieldIdentity, string fieldValue);
        void SetFolderFieldAsForcedValid(CommonInfo info, string folderId, FieldIdentity fieldIdentity);
        void SetFolderFieldAsUnverified(CommonInfo info, string folderId, FieldIdentity fieldIdentity);
        void SetFolderFieldAsVerified(CommonInfo info, string folderId, FieldIdentity fieldIdentity);
        /// <summary>
        /// reason is optional; RestoreFolderProblem takes no reason.
        /// </summary>
        void OverrideFolderProblem(CommonInfo info, string folderId, string reason = null);
        void RestoreFolderProblem(CommonInfo info, string folderId);

        object GetDocumentPropertyValue(CommonInfo info, string docId, FieldIdentity fieldIdentity);
        object[] GetDocumentPropertyValues(CommonInfo info, string docId, IEnumerable<FieldIdentity> fieldIdentities);
        PropertyData GetDocumentProperty(CommonInfo info, string docId, FieldIdentity fieldIdentity);
        PropertyData[] GetDocumentProperties(CommonInfo info, string docId, IEnumerable<FieldIdentity> fieldIdentities);
        void SetDocumentAsReviewInvalid(CommonInfo info, string docId, string errorMsg);
        void SetDocumentAsReviewValid(CommonInfo info, string docId);
        /// <summary>
        /// Takes the document type as XML, the same form that UpdateDocumentType takes.
        /// </summary>
        void SetDocumentTypeAsConfirmed(CommonInfo info, string docId, string documentTypeXml);
        void UpdateDocumentPropertyValue(CommonInfo info, string docId, FieldIdentity fieldIdentity, object propertyValue, string textValue=null);
        void UpdateDocumentPropertyValue(CommonInfo info, string docId, FieldIdentityValuePair field);
        void UpdateDocumentPropertyValues(CommonInfo info, string docId, IEnumerable<FieldIdentity> fieldIdentities, IEnumerable<object> propertyValues, IEnumerable<string> textValues = null);
        void UpdateDocumentPropertyValues(CommonInfo info, string docId, IEnumerable<FieldIdentityValuePair> fields);
        FieldValidationData GetDocumentFieldValidationData(CommonInfo info, string docId, IEnumerable<FieldIdentity> fieldIdentities);
        void UpdateDocumentFieldValidationData(CommonInfo info, string docId, FieldValidationData fieldValidationData, IDocument dataLayerDocument = null, bool commitDataLayerDocument = true, bool preserveDataLayerLock = false);        
        /// <summary>
        /// Updates document and folder validation data in one call; a single flag, default true,
        /// covers committing either loaded object, and preserveDataLayerLock defaults to false.
        /// </summary>
        void UpdateFieldValidationData(CommonInfo info, string docId, string parentFolderId,
                                        FieldValidationData docFieldData, FieldValidationData folderFieldData,
                                        IDocument dataLayerDocument = null, IFolder dataLayerFolder = null, 
                                        bool commitDataLayerDocumentOrFolder = true, bool preserveDataLayerLock = false);
        /// <summary>
        /// Instead of passing the data, the caller supplies a handler that produces it from a data
        /// layer document; the resulting FieldValidationData is returned.
        /// </summary>
        FieldValidationData UpdateFieldValidationDataWithPostValidationChanges(
                CommonInfo info, string docId, UpdateFieldValidationHandler updateFieldValidationData);

        /// <summary>
        /// lockDocument defaults to false; an already loaded document may be passed as
        /// dataLayerDocument.
        /// </summary>
        DocumentValidationSummary GetDocumentValidationSummary(CommonInfo info, string docId,
            bool getFieldValidationResults, IDocument dataLayerDocument = null, bool lockDocument = false);
        void SetDocumentFieldAsInvalid(CommonInfo info, string docId, FieldIdentity fieldIdentity, string errorMsg);
        void SetDocumentFieldAsValid(CommonInfo info, string docId, FieldIdentity fieldIdentity);
        void SetDocumentFieldAsConfirmed(CommonInfo info, string docId, FieldIdentity fieldIdentity, string fieldValue);
        void SetDocumentFieldAsForcedValid(CommonInfo info, string docId, FieldIdentity fieldIdentity);
        void SetDocumentFieldAsUnverified(CommonInfo info, string docId, FieldIdentity fieldIdentity);
        void SetDocumentFieldAsVerified(CommonInfo info, string docId, FieldIdentity fieldIdentity);
        void OverrideDocumentProblem(CommonInfo info, string docId, string reason = null);
        void RestoreDocumentProblem(CommonInfo info, string docId);


        /// <summary>
        /// These field-property members take one id with an isFolder flag instead of separate
        /// folder and document overloads, plus one FieldIdentity for the field and further ones for
        /// its system properties.
        /// </summary>
        object GetFieldPropertyValue(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentityToGetField,
                                     FieldIdentity systemFieldIdentity);

        void SetFieldPropertyValue(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentityToSetField,
                                   FieldIdentitySystemPropertyPair fieldIdentitySystemPropertyPair);

        void SetFieldPropertyValues(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentityToSetField,
                                    IEnumerable<FieldIdentitySystemPropertyPair> fieldIdentitySystemPropertyPairs);

        object[] GetFieldPropertyValues(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentityToGetField,
                                        IEnumerable<FieldIdentity> systemFieldIdentities);

        /// <summary>
        /// Takes and returns sequences of FieldProperties; UpdateDocumentFieldPropertyValues writes
        /// the same type back.
        /// </summary>
        IEnumerable<FieldProperties> GetDocumentFieldPropertyValues(CommonInfo info, string id,
                                                                    IEnumerable<FieldProperties> fieldProperties);

        void UpdateDocumentFieldPropertyValues(CommonInfo info, string id, IEnumerable<FieldProperties> fieldProperties);
        
        /// <summary>
        /// Combines folder and document summaries in one call, with separate flags for subfolders,
        /// documents and each level's field results; lockObjects defaults to false.
        /// </summary>
        ValidationSummary GetValidationSummary(CommonInfo info, string docId, string parentFolderId, 
                                            bool getSubFolders, bool getDocuments, 
                                            bool getFolderFieldValidationResults, bool getDocumentFieldValidationResults,
                                            IDocument dataLayerDocument = null, IFolder dataLayerFolder = null, bool lockObjects = false);

        object GetPagePropertyValue(CommonInfo info, string docId, string pageId, FieldIdentity fieldIdentity);
        object[] GetPagePropertyValues(CommonInfo info, string docId, string pageId, IEnumerable<FieldIdentity> fieldIdentities);
        /// <summary>
        /// Page-level reads take a docId and a pageId; annotation, barcode and word reads add an
        /// int itemIndex to pick one item on that page.
        /// </summary>
        IEnumerable<PageProperties> GetPagePropertyValues(CommonInfo info, string docId, IEnumerable<PageProperties> pageProperties);

        object GetAnnotationPropertyValue(CommonInfo info, string docId, string pageId, int itemIndex, FieldIdentity fieldIdentity);
        object[] GetAnnotationPropertyValues(CommonInfo info, string docId, string pageId, int itemIndex, IEnumerable<FieldIdentity> fieldIdentities);

        object GetBarcodePropertyValue(CommonInfo info, string docId, string pageId, int itemIndex, FieldIdentity fieldIdentity);
        object[] GetBarcodePropertyValues(CommonInfo info, string docId, string pageId, int itemIndex, IEnumerable<FieldIdentity> fieldIdentities);

        object GetWordPropertyValue(CommonInfo info, string docId, string pageId, int itemIndex, FieldIdentity fieldIdentity);
        object[] GetWordPropertyValues(CommonInfo info, string docId, string pageId, int itemIndex, IEnumerable<FieldIdentity> fieldIdentities);
        /// <summary>
        /// Word updates are passed as a sequence of Word values for one page.
        /// </summary>
        void UpdateWords(CommonInfo info, string docId, string pageId, IEnumerable<Word> wordUpdates);

        /// <summary>
        /// Returns a ChangeContainer; data is an optional sequence of string-keyed values and is
        /// null unless passed.
        /// </summary>
        ChangeContainer InsertTableRow(CommonInfo info, string docId, FieldIdentity fieldIdentity, int rowIndex, IEnumerable<KeyValuePair<string, object>> data = null);
        /// <summary>
        /// Several rows can be removed in one call by their int indexes.
        /// </summary>
        void DeleteTableRow(CommonInfo info, string docId, FieldIdentity fieldIdentity, IEnumerable<int> rows);

        /// <summary>
        /// selectedIndex is an int, and the result is a ChangeContainer, as with InsertTableRow.
        /// </summary>
        ChangeContainer Interpolate(CommonInfo info, string docId, FieldIdentity fieldIdentity, int selectedIndex);
        /// <summary>
        /// Returns a bool and the page indexes through out; C# requires an out value to be assigned
        /// before any normal return, so callers can read it even when the result is false.
        /// </summary>
        bool GetDocumentHasRejectedPages(CommonInfo info, string docId, out IEnumerable<int> pageIndexes);
    }
}
