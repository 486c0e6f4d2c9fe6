using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.ServiceModel;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Annotations;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Pdf;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Integration.Common.ErrorHandling;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using DocumentContentSummary = DalsaTix.Core.Model.Capture.DocumentContentSummary;
using DocumentIdentity = DalsaTix.Core.Model.Capture.DocumentIdentity;
using Folder = DalsaTix.Core.Model.Capture.Folder;
using FileRetrievingOptions = DalsaTix.Core.Model.Capture.FileRetrievingOptions;
using DocumentDataInput = DalsaTix.Core.Model.Capture.DocumentDataInput;
using PropertyData = DalsaTix.Core.Model.Capture.PropertyData;
using FieldIdentity = DalsaTix.Core.Model.Capture.FieldIdentity;
using BinaryData = DalsaTix.Core.Model.Capture.BinaryData;
using DocumentSortResult = DalsaTix.Core.Model.Capture.DocumentSortResult;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Public web service interface for Capture documents.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(MemoryStream))]
    [ServiceKnownType(typeof(FieldAlternativeCollection))]
    [ServiceKnownType(typeof(ClassificationResultCollection))]
    [ServiceKnownType(typeof(CaptureAnnotationCollection))]
    [ServiceKnownType(typeof(BarcodeCollection))]
    [ServiceKnownType(typeof(PatchcodeCollection))]
    [ServiceKnownType(typeof(TextLineCollection))]
    [ServiceKnownType(typeof(WordCollection))]
    [ServiceKnownType(typeof(PageRectangleCollection))]
    [ServiceKnownType(typeof(RuntimeTableColumnCollection))]
    [ServiceKnownType(typeof(RuntimeTableRowCollection))]
    [ServiceKnownType(typeof(RuntimeFieldDataCollection))]
    [ServiceKnownType(typeof(PageCollection))]
    [ServiceKnownType(typeof(StringCollection))]
    [ServiceKnownType(typeof(List<string>))]
    [ServiceKnownType(typeof(IEnumerable<Tuple<string, double>>))]
    [ServiceKnownType(typeof(Dictionary<int, PageAnnotationEntities>))]
    [ServiceKnownType(typeof(List<Galtarix.CEBPM.ThinClient.DocumentServices.Annotate.BaseAnnotation>))]
    [ServiceKnownType(typeof(List<Galtarix.CEBPM.ThinClient.DocumentServices.PageMask>))]
    [ServiceKnownType(typeof(List<StickyNote>))]
    [ServiceKnownType(typeof(Galtarix.CEBPM.ThinClient.DocumentServices.PageMask))]
    [ServiceKnownType(typeof(StickyNote))]
    public interface ICaptureDocumentService
    {
        /// <summary>
        /// Tests a field validator.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="value">The field value</param>
        /// <param name="validator">The validator to test.</param>
        /// <returns>The validation result.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ValidationResult TestFieldValidator(string sessionId, string value, Validator validator);

        /// <summary>
        /// Tests a field validator.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="value">The field value</param>
        /// <param name="validatorIdentity">The validator identity to test.</param>
        /// <returns>The validation result.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ValidationResult TestFieldValidator2(string sessionId, string value, ValidatorIdentity validatorIdentity);

        /// <summary>
        /// Validates a document. This will use the current document type to perform validation against the fields in that document type.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="documentId">The Document oid to validate.</param>
        /// <returns>The validation outcome.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool ValidateDocument(string sessionId, string documentId);

        /// <summary>
        /// Validates a document using the provided document type and a variant reference for the document.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="documentId">The unique identifier for the document.</param>
        /// <param name="documentTypeIdentity">The document type to use for validation.</param>
        /// <param name="dataLayerDocument">The document in Java, the object must implement IDocumentReproductor interface.</param>
        /// <param name="dataLayerRepository">The repository in Java, the object must implement IRepositoryReproductor interface.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ObjectValidationResult ValidateDocumentWithType(string sessionId, string documentId, DocumentTypeIdentity documentTypeIdentity, object dataLayerDocument, object dataLayerRepository);

        /// <summary>
        /// Validates a folder. This will use the current folder type to perform validation against the fields in that folder type.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="folderId">The Folder oid to validate.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool ValidateFolder(string sessionId, string folderId);

        /// <summary>
        /// Validates a folder using the provided folder type.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="folderId">The unique identifier for the document.</param>
        /// <param name="folderTypeIdentity">The folder type to use for validation.</param>
        /// <param name="dataLayerFolder">The document in Java, the object must implement IFolderReproductor interface.</param>
        /// <param name="dataLayerRepository">The repository in Java, the object must implement IRepositoryReproductor interface.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ObjectValidationResult ValidateFolderWithType(string sessionId, string folderId, FolderTypeIdentity folderTypeIdentity, object dataLayerFolder, object dataLayerRepository);

        /// <summary>
        /// Retrieves the list of values of the indicated fields found at the indicated capture object.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="captureObject">The identification object on the values will be retrieved.</param>
        /// <param name="fieldIdentities">The identification of the fields of the DocumentField object that have their values retrieved, if their size equals 0 it retrieves all fields.</param>
        /// <param name="resourceIdentity">The container Group's ID.</param>
        /// <param name="associatedResourceGroups">The Associated Resource Groups</param>
        /// <returns>An instance of the DocumentFieldValueCollection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentFieldValueCollection GetDocumentFieldValues(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentityCollection fieldIdentities, ResourceIdentity resourceIdentity, ResourceSummaryCollection associatedResourceGroups);

        /// <summary>
        /// Retrieves the list of values of the indicated fields found at the indicated capture object.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="captureObject">The identification object on the values will be retrieved.</param>
        /// <param name="fieldIdentity">The identification of the fields of the RuntimeField object that have their values retrieved, if their size equals 0 it retrieves all fields.</param>
        /// <param name="resourceIdentity">The container Group's ID.</param>
        /// <param name="isCreateJobSync">Indicates if the new job should be sync</param>
        /// <returns>An instance of the DocumentFieldValue.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        DocumentFieldValue GetDocumentFieldValue(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentity fieldIdentity, ResourceIdentity resourceIdentity, bool isCreateJobSync = false);

        /// <summary>
        /// Retrieves the list of values of the indicated fields found at the indicated capture object.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="captureObject">The identification object on the values will be retrieved.</param>
        /// <param name="fieldIdentities">The identification of the fields of the DocumentField object that have their values retrieved, if their size equals 0 it retrieves all fields.</param>
        /// <param name="resourceIdentity">The container Group's ID.</param>        
        /// <param name="associatedResourceGroups">The Associated Resource Groups</param>
        /// <returns>An instance of the FolderFieldValueCollection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]        
        FolderFieldValueCollection GetFolderFieldValues(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentityCollection fieldIdentities, ResourceIdentity resourceIdentity, ResourceSummaryCollection associatedResourceGroups);

        /// <summary>
        /// Retrieves the list of values of the indicated fields found at the indicated capture object.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="captureObject">The identification object on the values will be retrieved.</param>
        /// <param name="fieldIdentity">The identification of the fields of the RuntimeField object that have their values retrieved, if their size equals 0 it retrieves all fields.</param>
        /// <param name="resourceIdentity">The container Group's ID.</param>
        /// <returns>An instance of the FolderFieldValue.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]        
        FolderFieldValue GetFolderFieldValue(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentity fieldIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets the folder information based on the identification provided.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="captureObject">The identification object of the folder.</param>
        /// <returns>An instance of the Folder object.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Folder GetFolder(string sessionId, ReportingData reportingData, CaptureObject captureObject);

        /// <summary>
        /// Returns a list of folders that fit the criteria indicated in the Folder Search Criteria object.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="folderSearchCriteria">A set of fields about the search criteria of folders.</param>
        /// <returns>An instance of the FolderCollection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FolderCollection SearchFolders(string sessionId, ReportingData reportingData, FolderSearchCriteria folderSearchCriteria);

        /// <summary>
        /// Updates the values of a specific field in a given document.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="captureObject">The capture object.</param>
        /// <param name="runtimeFields">A list of RuntimeFields whose values will be updated.</param>
        /// <param name="resourceIdentity">The container Group's ID.</param>
        /// <param name="associatedResourceGroups">The Associated Resource Groups</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentFieldValues(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldCollection runtimeFields, ResourceIdentity resourceIdentity, ResourceSummaryCollection associatedResourceGroups);

        /// <summary>
        /// Updates the values of a specific field in a given document.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="captureObject">The capture object.</param>
        /// <param name="runtimeField">The RuntimeField whose value will be updated.</param>        
        /// <param name="resourceIdentity">The container Group's ID.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]        
        void UpdateDocumentFieldValue(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeField runtimeField, ResourceIdentity resourceIdentity);
        
        /// <summary>
        /// Updates the document field's status.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="captureObject">The capture object. It will normally be a new Document object, given that at this point there should be no other objects identified besides the parent objects (the current batch and / or project).</param>
        /// <param name="fieldIdentity">The ID of the RuntimeField whose status will be updated.</param>
        /// <param name="documentFieldStatus">The status to be updated.</param>
        /// <param name="message">The message that indicates what happened to the document.</param>
        /// <param name="fieldValue">The field value to be set.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]        
        void SetDocumentFieldStatus(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentity fieldIdentity, FieldStatusUpdateAction documentFieldStatus, string message, object fieldValue);

        /// <summary>
        /// Updates the document fields' status.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="documentId">The ID of the document whose fileds statuses will be updated.</param>
        /// <param name="fieldsStatus">The collection of the fields statuses to be updated.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SetDocumentFieldsStatus(string sessionId, ReportingData reportingData, string documentId, FieldStatusCollection fieldsStatus);

        /// <summary>
        /// Update the document status.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="documentId">The document ID</param>
        /// <param name="documentStatus">The status to be updated.</param>
        /// <param name="message">The message that indicates what happened to the document.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SetDocumentStatus(string sessionId, ReportingData reportingData, string documentId, short documentStatus, string message);

        /// <summary>
        /// Update the folder status.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="folderId">The folder ID</param>
        /// <param name="folderStatus">The status to be updated.</param>
        /// <param name="message">The message that indicates what happened to the document.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SetFolderStatus(string sessionId, ReportingData reportingData, string folderId, short folderStatus, string message);
        
        /// <summary>
        /// Moves a Document object from one project/batch to another. It is also possible to move the document to a specific position within a batch.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="documentId">The ID of the document.</param>
        /// <param name="folderId">The target folder ID.</param>
        /// <param name="insertIndex">The position within the new batch where the document will be located. If the insertIndex is -1, then the new document is added at the end of the batch. If the insertIndex is greater or equal than 0, then the new document is added before the existing document at the same position. If the insertIndex is greater or equal to the number of documents within the batch, the document is the last inserted. The index is 0 based.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void MoveDocument(string sessionId, ReportingData reportingData, string documentId, string folderId, int insertIndex);

        /// <summary>
        /// Deletes the Document.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="documentId">The ID of the document to delete.</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="failOnError">Determines if the method should throw an exception if the entity cannot be deleted due to attachments.</param>
        /// <param name="allowDeleteOnlineLearningDocument"> Determines if we ought to delete an implicit Learning document. DO NOT use; implementers are not required to do anything with this.</param>
        /// <returns>Result of delete document opperation.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeletionResult DeleteDocument(string sessionId, string documentId, ReportingData reportingData, bool failOnError, bool allowDeleteOnlineLearningDocument);

        /// <summary>
        /// Deletes the List of Documents.
        /// </summary>
        /// <param name="documentIds">The collection of document IDs to delete </param>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="ignoreError">When an error occurs during deletion, ignore the error and continue. The failed document ID and exception message will be added to the result</param>
        /// <param name="allowDeleteOnlineLearningDocument">Determines if we ought to delete an implicit Learning document.</param>
        /// <returns>Result of delete documents opperation.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeletionResult DeleteDocuments(string sessionId, StringCollection documentIds, ReportingData reportingData, bool ignoreError, bool allowDeleteOnlineLearningDocument);

        /// <summary>
        /// Splits a document in two parts, every page from the page referred in the Document object to the end of the document will be send to a new document with the same document type in the same project/batch.
        /// It is also possible to move the document to a specific position within a batch.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="documentId">The ID of the document to be splitted.</param>
        /// <param name="pageIndex">The page number where the document is split. The index is 0 based.</param>
        /// <returns>The ID of the new document.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string SplitDocument(string sessionId, ReportingData reportingData, string documentId, int pageIndex);

        /// <summary>
        /// Deletes the document's pages specified.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="documentId">The ID of the document that contains pages to moved.</param>
        /// <param name="pageIndexes">The pages indexes to delete.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeletePages(string sessionId, ReportingData reportingData, string documentId, PageIndexCollection pageIndexes);

        /// <summary>
        /// Update Words if the word already exists otherwise create new words.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="documentId">The Document ID of the document that the page belongs to</param>
        /// <param name="pageId">The ID of the page that contains the word</param>
        /// <param name="wordUpdates">Collection of words to update</param>
        void UpdateWords(string sessionId, ReportingData reportingData, string documentId, string pageId, WordUpdateCollection wordUpdates);

        /// <summary>
        /// Gets the image information with a given identification.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="imageId">A String that identifies the image. This identification a foreign-key in another object.</param>
        /// <param name="desiredWidth">The maximum width of the image returned.</param>
        /// <param name="desiredHeight">The maximum height of the image returned.</param>
        /// /// <param name="desiredFormat">The desired format of the image returned.</param>
        /// <returns>A Image object with the information of image found.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentImage GetImage(string sessionId, ReportingData reportingData, string imageId, int desiredWidth, int desiredHeight, string desiredFormat);

        /// <summary>
        /// Gets the image information with a given identification.
        /// </summary>
        /// <param name="sessionId">The session Identifier.</param>
        /// <param name="docId">The Document identifier.</param>
        /// <param name="pageId">The page Identifier.</param>
        /// <param name="desiredWidth">The maximum width of the image returned.</param>
        /// <param name="desiredHeight">The maximum height of the image returned.</param>
        /// <param name="desiredFormat">The desired format of the image returned.</param>
        /// <returns>A Image object with the information of image found.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Stream GetPageImage(string sessionId, string docId, string pageId, int desiredWidth, int desiredHeight, string desiredFormat);

        /// <summary>
        /// Gets the image information with a given rendition number, with the mask applied if it exists.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="documentId">The unique identifier for the document.</param>
        /// <param name="pageId">The unique identifier for the page.</param>
        /// <param name="desiredWidth">The maximum width of the image returned.</param>
        /// <param name="desiredHeight">The maximum height of the image returned.</param>
        /// <param name="desiredFormat">The desired format of the image returned.</param>
        /// <returns>A DocumentImage object with the information of the image found.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentImage GetMaskedPageImage(string sessionId, ReportingData reportingData, string documentId, string pageId, int desiredWidth, int desiredHeight, string desiredFormat);

        /// <summary>
        /// Gets the images based on the given imageIds.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="imageIds">A collection of image IDs.</param>
        /// <param name="desiredWidth">The maximum width of the image returned.</param>
        /// <param name="desiredHeight">The maximum height of the image returned.</param>
        /// <param name="desiredFormat">The desired format of the image returned.</param>
        /// <returns>DocumentImageCollection based on the given ids.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentImageCollection GetImages(string sessionId, ReportingData reportingData, StringCollection imageIds, int desiredWidth, int desiredHeight, string desiredFormat);

        /// <summary>
        /// Moves the document's pages specified in the PageIndexes field of the DocumentMoveAndSortInfo object from one document to another. 
        /// It is also possible to move the pages to a specific position within the target document.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="documentId">The source document Id from which pages rejected.</param>
        /// <param name="toDocumentId">The target document Id to where pages are rejected.</param>
        /// <param name="pageIndexes">The index of the pages to move from the document. Any pages that should be ignored have a OxFFFFFFFF value (-1 cast to an unsigned int).</param>
        /// <param name="insertIndex">The position within the new document where the pages will be located. If the insertIndex is -1, then the new document is added at the end of the batch. If the insertIndex is greater or equal than 0, then the new document is added before the existing document at the same position. If the insertIndex is greater or equal to the number of pages within the document, the page is the last inserted. The index is 0 based.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void MovePages(string sessionId, ReportingData reportingData, string documentId, string toDocumentId, PageIndexCollection pageIndexes, int insertIndex);
        
        /// <summary>
        /// Updates the folder field's status.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="folderId">The ID of the folder whose fileds statuses will be updated.</param>
        /// <param name="fieldIdentity">The ID of the RuntimeField whose status will be updated.</param>
        /// <param name="folderFieldStatus">The status to be updated.</param>
        /// <param name="message">The message that indicates what happened to the document.</param>
        /// <param name="fieldValue">The field value to be set.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]        
        void SetFolderFieldStatus(string sessionId, ReportingData reportingData, string folderId, RuntimeFieldIdentity fieldIdentity, short folderFieldStatus, string message, object fieldValue);

        /// <summary>
        /// Updates the folder fields' status.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="folderId">The ID of the folder whose fileds statuses will be updated.</param>
        /// <param name="fieldsStatus">The collection of the fields statuses to be updated.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SetFolderFieldsStatus(string sessionId, ReportingData reportingData, string folderId, FieldStatusCollection fieldsStatus);
        
        /// <summary>
        /// Deletes the Folder.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="folderId">The ID of the folder to be deleted.</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="failOnError">Determines if the method should throw an exception if the entity cannot be deleted due to attachments.</param>
        /// <param name="allowDeleteOnlineLearningFolder">Determines if we ought to delete an implicit Learning folder. DO NOT use; implementers are not required to do anything with this.</param>
        /// <returns>Result of delete folder opperation.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeletionResult DeleteFolder(string sessionId, string folderId, ReportingData reportingData, bool failOnError, bool allowDeleteOnlineLearningFolder);

        /// <summary>
        ///  Splits a folder in two parts. Optionally, the split is allowed at the root level.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="folderId">The ID of the folder to be splitted.</param>
        /// <param name="index">The index of the subfolder where folder is split. The index is 0 based.</param>
        /// <param name="allowRootFolderSplit">The flag for controlling the split at the root folder level.</param>
        /// <returns>The ID of the new folder.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string SplitFolder(string sessionId, ReportingData reportingData, string folderId, int index, bool allowRootFolderSplit);

        /// <summary>
        /// Moves a Folder object from one project/batch to another. It is also possible to move the folder to a specific position within a batch.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="folderId">The ID of the folder to move.</param>
        /// <param name="toFolderId">The Folder ID of the folder that the subfolder being moved</param>
        /// <param name="insertIndex">The position within the new folder where the subfolder (or document) will be moved. If the insertIndex is -1, then the folder is added at the end of the parent's level. If the insertIndex is greater or equal than 0, then the new folder is added before the existing folder at the same position. If the insertIndex is greater or equal to the number of folders within the parent's level, the folder is the last inserted. The index is 0 based.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void MoveFolder(string sessionId, ReportingData reportingData, string folderId, string toFolderId, int insertIndex);

        /// <summary>
        /// Gets the document information based on the identification provided.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="captureObject">The identification object of the document.</param>
        /// <param name="isCreateJobSync">Indicates if the new job should be sync</param>
        /// <returns>An instance of the Document object.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        DalsaTix.Core.Model.Capture.Document GetDocument(string sessionId, ReportingData reportingData, CaptureObject captureObject, bool isCreateJobSync = false); 

        /// <summary>
        /// Returns a list of documents that fit the criteria indicated in the Document Search Criteria object.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="documentSearchCriteria">A set of fields about the search criteria of documents.</param>
        /// <returns>An instance of the DocumentCollection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentCollection SearchDocuments(string sessionId, ReportingData reportingData, DocumentSearchCriteria documentSearchCriteria);

        /// <summary>
        /// Creates a folder.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="parentId">The parent ID of the folder.</param>
        /// <param name="runtimeFields">The RuntimeFields used to populate the folder's fields (description is optional).</param>
        /// <param name="insertIndex">The position for new folder within the parent folder where the folder will be located. If the insertIndex is -1, then the new folder is added at the end of the parent's level. If the insertIndex is greater or equal than 0, then the new folder is added before the existing folder at the same position. If the insertIndex is greater or equal to the number of folders within the parent's level, the folder is the last inserted. The index is 0 based.</param>
        /// <param name="folderTypeCategory">The folder type category.</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string CreateFolder(string sessionId, ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFields, int insertIndex, CategoryIdentity folderTypeCategory, FolderTypeIdentity folderTypeIdentity);

        /// <summary>
        /// Updates the values of a specific field in a given folder.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="captureObject">The capture object. May be a Job Capture Object.</param>
        /// <param name="runtimeField">The RuntimeField whose value will be updated.</param>
        /// <param name="resourceIdentity">The container Group's ID.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateFolderFieldValue(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeField runtimeField, ResourceIdentity resourceIdentity);
        
        /// <summary>
        /// Inserts a new row into a table field.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="documentId">The document ID.</param>
        /// <param name="tableFieldId">The table field ID to be updated.</param>
        /// <param name="insertIndex">The index the rows are to be inserted.</param>
        /// <param name="rowsNumber">The number of rows to be inserted.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void InsertTableFieldRows(string sessionId, ReportingData reportingData, string documentId, string tableFieldId, int insertIndex, int rowsNumber);

        /// <summary>
        /// Deletes the rows of a table field.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="documentId">The document ID.</param>
        /// <param name="tableFieldId">The table field ID to be updated.</param>        
        /// <param name="rowIndexes">An array containing the indexes of the rows to be deleted.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTableFieldRow(string sessionId, ReportingData reportingData, string documentId, string tableFieldId, RowIndexCollection rowIndexes);

        /// <summary>
        /// Interpolates the values of a table field.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="documentId">The document ID.</param>
        /// <param name="tableFieldId">The table field ID.</param>
        /// <param name="selectedIndex">The index of the selected field in the table field.</param>        
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void InterpolateTableField(string sessionId, ReportingData reportingData, string documentId, string tableFieldId, int selectedIndex);

        /// <summary>
        /// Updates the values of a specific folder's fields in a given folder.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="captureObject">The capture object.</param>
        /// <param name="runtimeFields">A collection of the values of a specific folder's fields in a given folder.</param>
        /// <param name="resourceIdentity">The container Group's ID.</param>
        /// <param name="associatedResourceGroups">The Associated Resource Groups</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateFolderFieldValues(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldCollection runtimeFields, ResourceIdentity resourceIdentity, ResourceSummaryCollection associatedResourceGroups);
        
        /// <summary>
        /// Updates the pages information in a document.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="docId">The document Id.</param>
        /// <param name="pageDataCollection">The page information to be updated. The following fields will be updated on a page: pageId, rotation, and transformations.</param>
        [OperationContract]
        void UpdatePages(string sessionId, ReportingData reportingData, string docId, PageDataCollection pageDataCollection);

        /// <summary>
        /// Creates a document in the batch.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="parentCaptureObject">The batch capture object.</param>
        /// <param name="runtimeDocumentFields">The runtime fields to be populated into the document fields. If a field cannot be associated, it will be ignored.</param>
        /// <param name="runtimeFolderFields">The runtime fields to be populated into the folder fields. If a field cannot be associated, it will be ignored.</param>
        /// <param name="filePath">The file path of the document file that will be added to the document.</param>
        /// <param name="insertIndex">The reordering of the document within the containing batch. If the insertIndex is -1, then the new document is added at the end of the batch. If the insertIndex is greater or equal than 0, then the new document is added before the existing document at the same position. If the insertIndex is greater or equal to the number of documents within the batch, the document is the last inserted. The index is 0 based.</param>
        /// <param name="documentTypeId">The document type id.</param>
        /// <param name="folderTypeId">The folder type id, if folder does not exist.</param>       
        /// <param name="activityType">The activityType that defines where the document will be routed.</param>
        /// <param name="pageImages">The page images.</param>
        /// <param name="pageDataList">The page data.</param>
        /// <returns>The identity information of the document within the CaptureObject structure.</returns>
        [OperationContract]
        CaptureObject CreateDocument(string sessionId, ReportingData reportingData, CaptureObject parentCaptureObject, RuntimeFieldCollection runtimeDocumentFields, RuntimeFieldCollection runtimeFolderFields, string filePath, int insertIndex, string documentTypeId, string folderTypeId, ActivityType activityType, PageImageDataCollection pageImages, PageDataCollection pageDataList);

        /// <summary>
        /// Creates a document in the batch.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="parentId">The parent folder ID.</param>
        /// <param name="runtimeDocumentFields">The runtime fields to be populated into the document fields. If a field cannot be associated, it will be ignored.</param>
        /// <param name="runtimeFolderFields">The runtime fields to be populated into the folder fields. If a field cannot be associated, it will be ignored.</param>
        /// <param name="filePath">The file path of the document file that will be added to the document.</param>
        /// <param name="insertIndex">The reordering of the document within the containing batch. If the insertIndex is -1, then the new document is added at the end of the batch. If the insertIndex is greater or equal than 0, then the new document is added before the existing document at the same position. If the insertIndex is greater or equal to the number of documents within the batch, the document is the last inserted. The index is 0 based.</param>
        /// <param name="documentTypeId">The document type id.</param>
        /// <param name="folderTypeId">The folder type id, if folder does not exist.</param>
        /// <param name="activityType">The activityType that defines where the document will be routed.</param>
        /// <param name="runtimeFieldProperties">The runtime fields properties to be populated into the document fields.</param>
        /// <param name="pageImages">The page images.</param>
        /// <param name="pageDataList">The page data.</param>
        /// <returns>The identity information of the document within the CaptureObject structure.</returns>
        [OperationContract]
        DocumentIdentity CreateDocument2(string sessionId, ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeDocumentFields, RuntimeFieldCollection runtimeFolderFields, string filePath, int insertIndex, string documentTypeId, string folderTypeId, FieldPropertiesCollection runtimeFieldProperties, ActivityType activityType, PageImageDataCollection pageImages, PageDataCollection pageDataList);
        
        /// <summary>
        /// Creates a document in the batch.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="activityType">The activity type that defines where the document will be routed.</param>
        /// <param name="parentId">The parent folder ID.</param>
        /// <param name="runtimeFolderFields">The runtime fields to be populated into the folder fields. If a field cannot be associated, it will be ignored.</param>
        /// <param name="folderTypeId">The folder type id, if folder does not exist.</param>
        /// <param name="documentDataInput">The data for the new document to create</param>
        /// <param name="insertIndex">The reordering of the document within the containing folder. If the insertIndex is -1, then the new document is added at the end of the folder. If the insertIndex is greater or equal than 0, then the new document is added before the existing document at the same position. If the insertIndex is greater or equal to the number of documents within the folder, the document is the last inserted. The index is 0 based.</param>
        /// <returns>The identity information of the document.</returns>
        [OperationContract]        
        DocumentIdentity CreateDocument3(string sessionId, ReportingData reportingData, ActivityType activityType, string parentId, RuntimeFieldCollection runtimeFolderFields, string folderTypeId, DocumentDataInput documentDataInput, int insertIndex);
        
        /// <summary>
        /// Creates one or more documents in the batch.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="parentCaptureObject">The batch capture object.</param>
        /// <param name="runtimeFolderFields">The runtime fields to be populated into the folder fields. If a field cannot be associated, it will be ignored.</param>
        /// <param name="documentTypeId">The document type id.</param>
        /// <param name="folderTypeId">The folder type id, if folder does not exist.</param>        
        /// <param name="activityType">The activityType that defines where the document will be routed.</param>
        /// <param name="documentData">The information used for the creation of the documents, including which document type to create.</param>
        /// <returns>The CaptureObject of all the newly created documents.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        List<CaptureObject> CreateDocuments(string sessionId, ReportingData reportingData, CaptureObject parentCaptureObject, RuntimeFieldCollection runtimeFolderFields, string documentTypeId, string folderTypeId, ActivityType activityType, DocumentDataInputCollection documentData);

        /// <summary>
        /// Creates one or more documents in the batch.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="parentCaptureObject">The batch capture object.</param>
        /// <param name="runtimeFolderFields">The runtime fields to be populated into the folder fields. If a field cannot be associated, it will be ignored.</param>
        /// <param name="folderTypeId">The folder type id, if folder does not exist.</param>        
        /// <param name="activityType">The activityType that defines where the document will be routed.</param>
        /// <param name="documentData">The information used for the creation of the documents, including which document type to create.</param>
        /// <param name="isCreateJobSync">Indicates if the new job should be sync</param>
        /// <returns>The identity information of all the newly created documents.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        DocumentIdentityCollection CreateDocuments2(string sessionId, ReportingData reportingData, CaptureObject parentCaptureObject, RuntimeFieldCollection runtimeFolderFields, string folderTypeId, ActivityType activityType, DocumentDataInputCollection documentData, bool isCreateJobSync = false);

        /// <summary>
        /// Creates a document in the batch.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="parentCaptureObject">The batch or folder capture object.</param>
        /// <param name="runtimeDocumentFields">The runtime fields to be populated into the document fields. If a field cannot be associated, it will be ignored.</param>
        /// <param name="runtimeFolderFields">The runtime fields to be populated into the folder fields. If a field cannot be associated, it will be ignored.</param>
        /// <param name="documentTypeId">The document type id.</param>
        /// <param name="folderTypeId">The folder type id, if folder does not exist.</param>
        /// <param name="activityType">The activityType that defines where the document will be routed.</param>
        /// <param name="pages">The pages.</param>
        /// <returns>The identity information of the document within the CaptureObject structure.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureObject CreateDocumentWithPages(string sessionId, ReportingData reportingData, CaptureObject parentCaptureObject, RuntimeFieldCollection runtimeDocumentFields, RuntimeFieldCollection runtimeFolderFields, string documentTypeId, string folderTypeId, ActivityType activityType, PageDataCollection pages);

        /// <summary>
        /// Creates a document in the batch using a stream as the source.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="parentCaptureObject">The batch capture object.</param>
        /// <param name="runtimeFolderFields">The runtime fields to be populated into the folder fields. If a field cannot be associated, it will be ignored.</param>
        /// <param name="runtimeDocumentFields">The runtime fields to be populated into the to be associated with the document</param>
        /// <param name="data">The byte arrays containing the document data.</param>
        /// <param name="insertIndex">The reordering of the document within the containing batch. If the insertIndex is -1, then the new document is added at the end of the batch. If the insertIndex is greater or equal than 0, then the new document is added before the existing document at the same position. If the insertIndex is greater or equal to the number of documents within the batch, the document is the last inserted. The index is 0 based.</param>        
        /// <param name="documentTypeId">The document type id.</param>
        /// <param name="mimeType">The content mime type.</param>
        /// <param name="folderTypeId">The folder type id, if folder does not exist.</param>        
        /// <param name="activityType">The activityType that defines where the document will be routed.</param>
        /// <returns>The identity information of the document within the CaptureObject structure.</returns>        
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureObject CreateDocumentUsingStream(string sessionId, ReportingData reportingData, CaptureObject parentCaptureObject, RuntimeFieldCollection runtimeFolderFields, RuntimeFieldCollection runtimeDocumentFields, byte[] data, int insertIndex, string documentTypeId, string mimeType, string folderTypeId, ActivityType activityType);
        
        /// <summary>
        /// Add a new page to the end of a specified document using a stream as the page source.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The Document ID of the document to update.</param>
        /// <param name="runtimeFields">The fields to be set into the new page. If a field cannot be associated, it will be ignored.</param>
        /// <param name="data">The byte arrays containing the page data.</param>
        /// <param name="insertIndex">The reordering of the page within the containing document. If the insertIndex is -1, then the new page is added at the end of the document. If the insertIndex is greater or equal than 0, then the new page is added before the existing page at the same position. If the insertIndex is greater or equal to the number of page within the document, the page is the last inserted. The index is 0 based.</param>                
        /// <param name="mimeType">The content mime type.</param>
        /// <param name="fromImport">Used to indicate that the source input file is an image, so do not convert the file, just accept it "as is".</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CreatePageUsingStream(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldCollection runtimeFields, byte[] data, int insertIndex, string mimeType, bool fromImport);

        /// <summary>
        /// Create a new page in a document using a rectangle snippet from another page or file.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document ID to insert the page</param>
        /// <param name="runtimeFields">The the fields to be set into the new page.</param>
        /// <param name="rectangleJson">The Json string with the source page or file and rectangle location.</param>
        /// <param name="insertIndex">The reordering of the page within the containing document. If the insertIndex is -1, then the new page is added at the end of the document. If the insertIndex is greater or equal than 0, then the new page is added before the existing page at the same position. If the insertIndex is greater or equal to the number of page within the document, the page is the last inserted. The index is 0 based.</param>                
        void CreatePageFromSnippetRectangle(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldCollection runtimeFields, string rectangleJson, int insertIndex);

        /// <summary>
        /// Creates a page in a document.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The ID of the document to update.</param>
        /// <param name="runtimeFields">The fields to be set into the new page. If a field cannot be associated, it will be ignored.</param>
        /// <param name="filePath">The file path of the document file that will be added to the document.</param>
        /// <param name="insertIndex">The reordering of the page within the containing document. If the insertIndex is -1, then the new page is added at the end of the document. If the insertIndex is greater or equal than 0, then the new page is added before the existing page at the same position. If the insertIndex is greater or equal to the number of page within the document, the page is the last inserted. The index is 0 based.</param>                
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CreatePage(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldCollection runtimeFields, string filePath, int insertIndex);

        /// <summary>
        /// Retrieves the source file (PDF, TIFF, or other) related to the document with the specified oid.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The Id of the document. The returned source file is related to this document.</param>
        /// <returns>The document's source file.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentSourceFile GetSourceFile(string sessionId, ReportingData reportingData, string documentId);

        /// <summary>
        /// Gets the property values of an Document or Folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="captureObject">The identification object of the document.</param>
        /// <param name="runtimeFieldIdentities">Filter the values of the properties to be retrieved.</param>
        /// <returns>A PropertyDataCollection object with the containing all the property data information of the folder.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PropertyDataCollection GetFolderProperties(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentityCollection runtimeFieldIdentities);

        /// <summary>
        /// Gets the property values of an Document or Folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="captureObject">The identification object of the document.</param>
        /// <param name="runtimeFieldIdentities">Filter the values of the properties to be retrieved.</param>
        /// <returns>A PropertyDataCollection object with the containing all the property data information of the document.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PropertyDataCollection GetDocumentProperties(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentityCollection runtimeFieldIdentities);

        /// <summary>
        /// Gets the field's property value of an Document or Folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="captureObject">The identification object of the document.</param>
        /// <param name="isFolder">If is a folder.</param>
        /// <param name="runtimeFieldId">The field identification.</param>
        /// <param name="runtimeFieldAttribute">The property identification.</param>
        /// <returns>A PropertyData object with the field's property value.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PropertyData GetFieldPropertyValue(string sessionId, ReportingData reportingData, CaptureObject captureObject, bool isFolder, RuntimeFieldIdentity runtimeFieldId, RuntimeFieldIdentity runtimeFieldAttribute);

        /// <summary>
        /// Tests a field formatter.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="value">The field value</param>
        /// <param name="fieldFormatter">The formatter to test.</param>
        /// <param name="ruleInputs">The rule inputs.</param>
        /// <returns>The formatting result.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormattingResult TestFieldFormatter(string sessionId, string value, FieldFormatter fieldFormatter, Model.BusinessRules.BusinessRuleInputCollection ruleInputs);

        /// <summary>
        /// Review a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The Document ID to validate for review.</param>
        /// <returns>The validation result.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ReviewValidationResult ValidateDocumentForReview(string sessionId, string documentId);

        /// <summary>
        /// Review a folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderId">The Folder ID to validate for review.</param>
        /// <returns>The validation result.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ReviewValidationResult ValidateFolderForReview(string sessionId, string folderId);

        /// <summary>
        /// Review a document using the provided document type.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document ID to validate for review.</param>
        /// <param name="documentTypeIdentity">The document type identity to use for validation.</param>
        /// <returns>The validation result.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ReviewValidationResult ValidateDocumentForReviewWithType(string sessionId, string documentId, DocumentTypeIdentity documentTypeIdentity);

        /// <summary>
        /// Reviews a folder using the provided folder type.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderId">The folder ID to validate for review.</param>
        /// <param name="folderTypeIdentity">The folder type identity identity to use for validation.</param>
        /// <returns>The validation result.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ReviewValidationResult ValidateFolderForReviewWithType(string sessionId, string folderId, FolderTypeIdentity folderTypeIdentity);

        /// <summary>
        /// Validates a document field.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentTypeId">The document type identity to use for validation.</param>
        /// <param name="field">The field value to validate.</param>
        /// <returns>The validation result.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ValidationResult ValidateDocumentField(string sessionId, string documentTypeId, RuntimeFieldValue field);

        /// <summary>
        /// Validate the given fields at Document level.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentTypeId">The document type id.</param>
        /// <param name="fields">The fields data.</param>
        /// <returns>The list of validation results for the given fields.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ValidationResultCollection ValidateDocumentFields(string sessionId, string documentTypeId, RuntimeFieldValueCollection fields);

        /// <summary>
        /// Validates a folder field.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderTypeId">The folder type identity to use for validation.</param>
        /// <param name="field">The field value to validate.</param>
        /// <returns>The validation result.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ValidationResult ValidateFolderField(string sessionId, string folderTypeId, RuntimeFieldValue field);

        /// <summary>
        /// Validate the given fields at Folder level.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderTypeId">The folder type id.</param>
        /// <param name="fields">The fields data.</param>
        /// <returns>The list of validation results for the given fields.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ValidationResultCollection ValidateFolderFields(string sessionId, string folderTypeId, RuntimeFieldValueCollection fields);

        /// <summary>
        /// Formats a field.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="value">The value to format.</param>
        /// <param name="formatterIdentity">The formatter ID.</param>
        /// <param name="ruleInputs">The rule inputs.</param>
        /// <returns>The formatting result.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormattingResult FormatField(string sessionId, string value, FormatterIdentity formatterIdentity, Model.BusinessRules.BusinessRuleInputCollection ruleInputs);

        /// <summary>
        /// Gets the document image based on the density and index list.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The Document ID.</param>
        /// <param name="options">The options to get the DocumentAsFile.</param>
        /// <param name="saveToFileSystem">True to store to file sytem otherwise false to store into database.</param>
        /// <returns>The document source file.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentSourceFile GetDocumentAsFile(string sessionId, string documentId, DocumentAsFileOptions options, bool saveToFileSystem);

        /// <summary>
        /// Creates an online learning folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="maxSamples">The maximum number of samples to save.</param>
        /// <returns>The created folder.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string CreateOnlineLearningFolder(string sessionId, int maxSamples);

        /// <summary>
        /// Runs a search with a fuzzy database.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="databaseIdentity">The identity of the fuzzy database.</param>
        /// <param name="query">The query with the information of the search.</param>
        /// <param name="documentTypeIdentity">The document type identity for this fuzzy database.</param>
        /// <returns>The results from the search.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SearchResult SearchFuzzyDatabase(string sessionId, FuzzyDatabaseIdentity databaseIdentity, SearchQuery query, DocumentTypeIdentity documentTypeIdentity);

        /// <summary>
        /// Retrieves a file with the information of a document binaries.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document Id.</param>
        /// <param name="documentFileOptions">The options.</param>
        /// <returns>A stream with the document file.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Stream GetDocumentFile(string sessionId, ReportingData reportingData, string documentId, DocumentFileOptions documentFileOptions);

        /// <summary>
        /// Retrieves the renditions file of a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document Id.</param>
        /// <param name="renditionName">The rendition.</param>
        /// <param name="fileType">The file type to get the file.</param>
        /// <returns>A stream with the document renditions file.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Stream GetDocumentRenditionsFile(string sessionId, string documentId, string renditionName, string fileType);

        /// <summary>
        /// Gets the documents of a folder sorted by up to three fields.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="field1NameForSort">The name of the first field to sort by.</param>
        /// <param name="field2NameForSort">The name of the second field to sort by.</param>
        /// <param name="field3NameForSort">The name of the third field to sort by.</param>
        /// <param name="ascending">True to sort in ascending order.</param>
        /// <returns>The sort result.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentSortResult GetDocumentsInOrder(string sessionId, string folderId, string field1NameForSort, string field2NameForSort, string field3NameForSort, bool ascending);

        /// <summary>
        /// Gets the alternatives of a document field.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="fieldIdentity">The field identity.</param>
        /// <param name="numberOfRowsToReturn">The number of alternatives to return.</param>
        /// <returns>The field alternatives.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldAlternativeCollection GetDocumentFieldAlternatives(string sessionId, string documentId, FieldIdentity fieldIdentity, int numberOfRowsToReturn);

        /// <summary>
        /// Gets the alternatives of several document fields.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="fields">The field identities.</param>
        /// <param name="numberOfRowsToReturn">The number of alternatives to return per field.</param>
        /// <returns>The alternatives of each field.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldAlternativesCollection GetDocumentFieldsAlternatives(string sessionId, string documentId, FieldIdentityCollection fields, int numberOfRowsToReturn);

        /// <summary>
        /// Saves a text extension at the document level.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="name">The extension name.</param>
        /// <param name="text">The text.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveTextExtension(string sessionId, ReportingData reportingData, string documentId, string name, string text);

        /// <summary>
        /// Gets a text extension at the document level.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="name">The extension name.</param>
        /// <returns>The extension text.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetTextExtension(string sessionId, ReportingData reportingData, string documentId, string name);

        /// <summary>
        /// Gets a text extension at the document level without throwing when it is missing.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="name">The extension name.</param>
        /// <returns>The extension text.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetTextExtensionNoThrow(string sessionId, ReportingData reportingData, string documentId, string name);

        /// <summary>
        /// Gets a collection of document text extensions by their names.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="names">The extension names.</param>
        /// <returns>The extension texts.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetTextExtensions(string sessionId, ReportingData reportingData, string documentId, string[] names);

        /// <summary>
        /// Gets a collection of document text extensions by their names without throwing when one is missing.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="names">The extension names.</param>
        /// <returns>The extension texts.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetTextExtensionsNoThrow(string sessionId, ReportingData reportingData, string documentId, string[] names);

        /// <summary>
        /// Gets the value of a document table field.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="captureObject">The identification object of the document.</param>
        /// <param name="tableFieldIdentity">The table field identity.</param>
        /// <param name="resourceIdentity">The container Group's ID.</param>
        /// <returns>The table field value.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DataSet GetDocumentTableFieldValue(string sessionId, ReportingData reportingData, CaptureObject captureObject, TableFieldIdentity tableFieldIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets the lock status of the items of a job.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="includeHierarchy">True to include the hierarchy.</param>
        /// <returns>The locked items.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LockedItemCollection GetJobVariableLockStatus(string sessionId, ReportingData reportingData, JobIdentity jobIdentity, bool includeHierarchy);

        /// <summary>
        /// Forces the unlock of an item.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="identity">The identity of the locked item.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ForceUnlockItem(string sessionId, ReportingData reportingData, LockedItemIdentity identity);

        /// <summary>
        /// Reports the exported documents.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="dataToReport">The data to report.</param>
        /// <param name="markCompleted">True to mark the documents as completed.</param>
        /// <param name="startTime">The start time of the export.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ReportExportDocuments(string sessionId, Core.Model.Capture.CommonInfo commonInfo, IList<ReportConnectorData> dataToReport, bool markCompleted, DateTime startTime);

        /// <summary>
        /// Marks the processing of the given documents as completed.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentIds">The document ids.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentsProcessingCompleted(string sessionId, StringCollection documentIds);

        /// <summary>
        /// Retrieves the source file of a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document id.</param>
        /// <returns>The document's source file.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentSourceFile GetDocumentSourceFile(string sessionId, ReportingData reportingData, string documentId);

        /// <summary>
        /// Retrieves the file data of a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="tiffIfNoFileType">True to use TIFF when no file type is given.</param>
        /// <param name="fileType">The file type.</param>
        /// <returns>The document file data.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentSourceFile GetDocumentFileData2(string sessionId, string documentId, bool tiffIfNoFileType, string fileType);

        /// <summary>
        /// Updates the document type for a given document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The ID of the document.</param>
        /// <param name="documentTypeIdentity">The new document type identity.</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentType(string sessionId, ReportingData reportingData, string documentId, DocumentTypeIdentity documentTypeIdentity, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>
        /// Retrieves the file data of a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="fileType">The file type.</param>
        /// <returns>The document file data.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentSourceFile GetDocumentFileData(string sessionId, ReportingData reportingData, string documentId, string fileType);

        /// <summary>
        /// Retrieves a document page as an image and optionally includes annotations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document Id.</param>
        /// <param name="renditionName">The rendition.</param>
        /// <param name="pageNumber">The page to retrieve.</param>
        /// <param name="includeAnnotations">True to include annotations surface.</param>
        /// <param name="fileType">The file type to get the file.</param>
        /// <param name="rotationType">The rotation type.</param>
        /// <returns>The stream with the document as jpg.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Stream GetDocumentPageAsImage(string sessionId, string documentId, string renditionName, int pageNumber, bool includeAnnotations, string fileType, AutorotationType rotationType);

        /// <summary>
        /// Merges multiple documents into one.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentIds">The list of document id that will be the rejected from another document.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void MergeDocuments(string sessionId, StringCollection documentIds);

        /// <summary>
        /// Rejects a set of documents to an online learning batch within the same project.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentIds">The document Ids to be rejected.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="reason">The reason.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RejectDocuments(string sessionId, StringCollection documentIds, ReportingData reportingData, string reason);

        /// <summary>
        /// Unrejects one or more documents previously rejected to another project.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentIds">The document Ids to be unrejected.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnrejectDocuments(string sessionId, StringCollection documentIds, ReportingData reportingData);

        /// <summary>
        /// Updates the document type for a given document, also setting confidence level and classification state.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The ID of the document</param>
        /// <param name="documentTypeIdentity">The new document type identity that the document should be updated.</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <param name="confidenceLevel">The confidence level.</param>
        /// <param name="classificationConfident">The flag to indicate the classification state.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentTypeWithConfidence(string sessionId, ReportingData reportingData, string documentId, DocumentTypeIdentity documentTypeIdentity, ClassificationGroupIdentity classificationGroupIdentity, double confidenceLevel, bool classificationConfident);

        /// <summary>
        /// Splits the document and classifies each piece.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document ID to split.</param>
        /// <param name="splitDocumentInfoCollection">The split information collection.</param>
        /// <returns>The document identities for each new document after split.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentIdentityCollection SplitDocumentAndClassify(string sessionId, ReportingData reportingData, string documentId, SplitDocumentInfoCollection splitDocumentInfoCollection);

        /// <summary>
        /// Copy all field values from a source document to a destination
        /// </summary>
        /// <param name="sessionId"> The session id</param>
        /// <param name="sourceDocumentId">The ID of the source document.</param>
        /// <param name="targetDocumentId">The ID of the target document.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CopyDocumentFieldValues(string sessionId, string sourceDocumentId, string targetDocumentId);

        /// <summary>
        /// Gets a new structure of a Capture CommonInfo filled with Dto values.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreCommonInfo">The core CommonInfo.</param>
        /// <returns>The CommonInfo object filled with Dto values.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo PopulateCommonInfo(string sessionId, Core.Model.Capture.CommonInfo coreCommonInfo);

        /// <summary>
        /// Rejects a document to the online learning batch within the same project.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document Id to be rejected.</param>
        /// <param name="reason"> The reason.</param>
        [OperationContract]
        void RejectDocument(string sessionId, string documentId, string reason);

        /// <summary>
        /// Copies a set of fields from a source document to a target document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="sourceDocumentId">The source document id.</param>
        /// <param name="targetDocumentId">The target document id.</param>
        /// <param name="fieldNames">The list of fields to copy.</param>
        /// <param name="copyDocumentOptions">The various options to control the copy.</param>
        /// <returns>The resultant document identity.</returns>
        [OperationContract]
        string CopyDocument(string sessionId, string sourceDocumentId, string targetDocumentId, StringCollection fieldNames, Core.Model.Enumerations.CopyDocumentOptions copyDocumentOptions);

        /// <summary>
        /// Save annotation entities from annotations xml then do page redaction based on rectangle Redactions annotation
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="documentId">The document id</param>
        /// <param name="annotationsXml">The annotation entity xml</param>
        [OperationContract]
        void SaveAnnotationEntitiesAndRedactImages(string sessionId, string documentId, string annotationsXml);

        /// <summary>
        /// Deletes all annotations for a document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document Id.</param>
        [OperationContract]
        void DeleteAnnotationEntities(string sessionId, string documentId);

        /// <summary>
        /// Gets annotation file and decodes it into the XML
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document identifier</param>
        /// <returns>The decoded annotation entities</returns>
        [OperationContract]
        IReadOnlyDictionary<int, PageAnnotationEntities> GetAnnotationEntities(string sessionId, string documentId);

        /// <summary>
        /// Gets Page Masks of current thread groupped in a dictionary by page index.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="documentId">The document id</param>
        /// <returns>The annotation data that contains data of masked regions.</returns>
        [OperationContract]
        Dictionary<int, AnnotationDataCollection> GetPageMasks(string sessionId, string documentId);

        /// <summary>
        /// Rejects a set of pages of a document to the online learning batch within the same project.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document Id.</param>
        /// <param name="pageIndexes">The index of the pages to move from the document.</param>
        /// <param name="reason">The reason.</param>
        [OperationContract]
        void RejectPages(string sessionId, string documentId, PageIndexCollection pageIndexes, string reason);

        /// <summary>
        /// Unrejects a set of pages of a document previously rejected to another project.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document Id.</param>
        /// <param name="pageIndexes">The index of the pages to move from the document.</param>
        [OperationContract]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Unreject", Justification = "needed")]
        void UnrejectPages(string sessionId, string documentId, PageIndexCollection pageIndexes);

        /// <summary>
        /// Retrieves a set of pages previously rejected to another project.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document Id.</param>
        [OperationContract]
        RejectedPages GetRejectedPages(string sessionId, string documentId);

        /// <summary>
        /// Bulk deletion of folders with their documents.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="retentionData">Folder info to delete. In comparison with the "DeleteFolder"-method,
        /// this input DTO is optmimized for sending a massive amount of information and thus more efficient.</param>
        [OperationContract]
        void DeleteFolderDocuments(string sessionId, FolderRetentionDataCollection retentionData);

        /// <summary>
        /// Checks existence of specified document types in Capture.
        /// Will take into account a possible user defined CaptureObjectLocator (Legacy) in an Integration Server SDK or external Web Service-SDK channel. In the case of Scripting/NodeJS channel, it will run on the specific tenants database.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentTypeIdentities">The list of document type identities to find.</param>
        /// <returns>True if all of the types could be located, else false</returns>
        [OperationContract]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Avoiding build dependency problem.")]
        bool CheckDocumentTypeExistence(string sessionId, DocumentTypeIdentityCollection documentTypeIdentities);

        /// <summary>
        /// Save a page image to the blob DB
        /// </summary>
        /// <param name="sessionId">The session ID</param> 
        /// <param name="batchId">The batch ID</param> 
        /// <param name="data">The image data</param> 
        /// <param name="mimeType">The mime type of the image</param> 
        /// <param name="initializeBatch">Initialize Blob batch if it does not exist</param> 
        /// <param name="alwaysTryInitializeBatch">Use raised isolation level for Blob batch initialization on MSSQL</param> 
        /// <returns>The page image record</returns>
        [OperationContract]
        PageImageData SavePageImage(string sessionId, string batchId, byte[] data, string mimeType, bool initializeBatch, bool alwaysTryInitializeBatch);

        /// <summary>
        /// Validate the given fields at Document level.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentTypeIdentity">The document type identity containing document type id and type.</param>
        /// <param name="documentFields">The list of document fields to validate.</param>
        /// <param name="documentSystemProperties">The document system properties.</param>
        /// <returns>The list of validation results for the given fields.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldValidationResult2Collection ValidateAllDocumentFields(string sessionId, DocumentTypeIdentity documentTypeIdentity, RuntimeField2Collection documentFields, DocumentSystemProperties documentSystemProperties);

        /// <summary>
        /// Saves the page rendition.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="documentId">The document id</param>
        /// <param name="pageId">The page id</param>
        /// <param name="renditionNumber">The rendition number</param>
        /// <param name="mimeType">The mime type</param>
        /// <param name="imageStream">The image stream</param>
        [OperationContract]
        void SavePageRendition(string sessionId, string documentId, string pageId, short renditionNumber, string mimeType, byte[] imageStream);

        /// <summary>
        /// Gets the page rendition.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="documentId">The document id</param>
        /// <param name="pageId">The page id</param>
        /// <param name="renditionNumber">The rendition number</param>
        /// <returns>The image data</returns>
        [OperationContract]
        byte[] GetPageRendition(string sessionId, string documentId, string pageId, short renditionNumber);

        /// <summary>
        /// This method sets the rendition as the new master rendition for a specific page. The SourceFileID over the page will be updated to AgilityAssembledDocId. This method also removes all the renditions after the new master rendition is set, including rendition of the original master.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="documentId">The document id</param>
        /// <param name="pageId">The page id</param>
        /// <param name="renditionNumber">The rendition number</param>
        [OperationContract]
        void SetPageSourceImageFromRendition(string sessionId, string documentId, string pageId, short renditionNumber);

        /// <summary>
        /// Deletes the page rendition.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="documentId">The document id</param>
        /// <param name="pageId">The page id</param>
        /// <param name="renditionNumber">The rendition number</param>
        [OperationContract]
        void DeletePageRendition(string sessionId, string documentId, string pageId, short renditionNumber);

        /// <summary>
        /// Adds a mask for a specific field.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="documentId">The document id</param>
        /// <param name="pageIndex">The page index</param>
        /// <param name="fieldName">The field name</param>
        /// <param name="color">The color to replace</param>
        /// <returns>True if it adds the mask</returns>
        [OperationContract]
        bool AddPageMaskForField(string sessionId, string documentId, int pageIndex, string fieldName, int color);

        /// <summary>
        /// Adds page mask for a certain region.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="documentId">The document id</param>
        /// <param name="pageIndex">The page index</param>
        /// <param name="left">The left coordinate</param>
        /// <param name="top">The top coordinate</param>
        /// <param name="right">The right coordinate</param>
        /// <param name="bottom">The bottom coordinate</param>
        /// <param name="color">The color to fill</param>
        /// <returns>True if it adds the mask</returns>
        [OperationContract]
        bool AddPageMaskForRegion(string sessionId, string documentId, int pageIndex, int left, int top, int right, int bottom, int color);

        /// <summary>
        /// Removes all masks found in the given region.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="documentId">The document id</param>
        /// <param name="pageIndex">The page index</param>
        /// <param name="left">The left coordinate</param>
        /// <param name="top">The top coordinate</param>
        /// <param name="right">The right coordinate</param>
        /// <param name="bottom">The bottom coordinate</param>
        /// <returns>The amount of masks removed</returns>
        [OperationContract]
        int RemovePageMasks(string sessionId, string documentId, int pageIndex, int left, int top, int right, int bottom);

        /// <summary>
        /// Removes all page masks.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="documentId">The document id</param>
        /// <param name="pageIndex">The page index</param>
        /// <returns>True if it removed the masks</returns>
        [OperationContract]
        bool RemoveAllPageMasks(string sessionId, string documentId, int pageIndex);

        /// <summary>
        /// Gets all masked words.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="documentId">The document id</param>
        /// <param name="pageIndex">The page index</param>
        /// <returns>The words</returns>
        [OperationContract]
        WordCollection GetAllMaskedWords(string sessionId, string documentId, int pageIndex);

        /// <summary>
        /// Gets all page masks.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="documentId">The document id</param>
        /// <param name="pageIndex">The page index</param>
        /// <returns>The page masks</returns>
        [OperationContract]
        PageMaskCollection GetAllPageMasks(string sessionId, string documentId, int pageIndex);

        /// <summary>
        /// Determines whether [is page rendition defined] [the specified session id].
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="documentId">The document id</param>
        /// <param name="pageId">The page id</param>
        /// <param name="renditionNumber">The rendition number</param>
        /// <returns>True if is page rendition defined</returns>
        [OperationContract]
        bool IsPageRenditionDefined(string sessionId, string documentId, string pageId, short renditionNumber);

        /// <summary>
        /// Retrieves the image of a given document type.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentTypeIdentity">The document type identity containing document type id and type.</param>
        /// <returns>The byte array of the image of the requested document type.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        byte[] GetDocumentTypeImage(string sessionId, DocumentTypeIdentity documentTypeIdentity);

        /// <summary>
        /// Retrieves the document fields properties.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="captureObject">The CaptureObject.</param>
        /// <param name="fields">The list of field ids to filter its properties.</param>
        /// <returns>The list of fields with default property values.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RuntimeField2Collection GetDocumentFieldsProperties(string sessionId, CaptureObject captureObject, RuntimeFieldIdentityCollection fields);

        /// <summary>
        /// This method return a summary for a given page rendition, with the list of new created and/or removed rendition, the name of the file used to create it and the image size.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="documentId">The document id</param>
        /// <param name="pageId">The page id</param>
        /// <param name="renditionNumber">The rendition number</param>
        /// <returns>The image summary created for the specific page rendition.</returns>
        [OperationContract]
        ImageSummary GetPageRenditionImageSummary(string sessionId, string documentId, string pageId, short renditionNumber);

        /// <summary>
        /// Retrieves the document page summary
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="captureObject">The CaptureObject.</param>
        /// <param name="pageId">The pageId to get the page summary.</param>
        /// <returns>The page summary.</returns>
        [OperationContract]
        PageSummary GetPageSummary(string sessionId, CaptureObject captureObject, string pageId);

        /// <summary>
        /// Copies a document with its pages.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document Id to copy with its pages.</param>
        /// <param name="insertIndex">The index to insert the new document at the same container where the original document is.</param>
        /// <returns>The newly created document identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string CopyDocumentWithPages(string sessionId, string documentId, int insertIndex);

        /// <summary>
        /// Retrieves the document field proeprties values
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="fieldProperties">A collection of field properties with group resource id and list of field identities.</param>
        /// <returns>The values of the field properties</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldPropertiesCollection GetDocumentFieldPropertyValues(string sessionId, ReportingData reportingData, string documentId, FieldPropertiesIdentityCollection fieldProperties);

        /// <summary>
        /// Update the document field's property value.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="documentId">The document Id.</param>
        /// <param name="fieldProperties">A collection of field properties with group resource id and list of field identities with their property values.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]        
        void UpdateDocumentFieldPropertyValues(string sessionId, ReportingData reportingData, string documentId, FieldPropertiesCollection fieldProperties);

        /// <summary>
        /// Update the folder fields property values.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="fieldProperties">A collection of field properties with group resource id and list of field identities with their property values.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateFolderFieldPropertyValues(string sessionId, ReportingData reportingData, string folderId, FieldPropertiesCollection fieldProperties);
        
        /// <summary>
        /// Gets the annotations of a particular document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document Id.</param>
        /// <param name="includeStickyNotes">True if Sticky Notes should be included</param>
        /// <returns>The list of annotations.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AnnotationDataCollection GetAnnotations(string sessionId, string documentId, bool includeStickyNotes);

        /// <summary>
        /// Retrieves the files for export from the content manager.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="streamProvider">The provider for creating streams.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="renditionNumber">The rendition number.</param>
        /// <param name="options">The options to get the files.</param>
        /// <returns>The export document data.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        IEnumerable<ExportDocumentData> GetDocumentFilesForExport(string sessionId, ExportFileProvider streamProvider, string documentId, short renditionNumber, FileRetrievingOptions options);

        /// <summary>
        /// Gets the document content summary.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document id.</param>
        /// <returns>The document content summary.</returns>
        [OperationContract]
        DocumentContentSummary GetDocumentContentSummary(string sessionId, string documentId);

        /// <summary>
        /// Deletes an extension.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="name">The extension name.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteExtension(string sessionId, ReportingData reportingData, string documentId, string name);

        /// <summary>
        /// Saves a binary extension at the document level.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageId">The page identifier.</param>
        /// <param name="name">The extension name.</param>
        /// <param name="mimeType">The mime type.</param>
        /// <param name="data">The extension data.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SavePageBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string name, string mimeType, byte[] data);

        /// <summary>
        /// Gets a binary extension at the document level.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageId">The page identifier.</param>
        /// <param name="name">The extension name.</param>
        /// <returns>The extension binary data.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BinaryData GetPageBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string name);

        /// <summary>
        /// Saves a text extension at the page level.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageId">The page identifier.</param>
        /// <param name="name">The extension name.</param>
        /// <param name="text">The text.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SavePageTextExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string name, string text);

        /// <summary>
        /// Gets a text extension at the page level.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageId">The page identifier.</param>
        /// <param name="name">The extension name.</param>
        /// <returns>The extension text.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetPageTextExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string name);

        /// <summary>
        /// Gets a collection of page text extensions by their names.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageId">The page identifier.</param>
        /// <param name="names">The extension names.</param>
        /// <returns>The extension texts.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetPageTextExtensions(string sessionId, ReportingData reportingData, string documentId, string pageId, string[] names);

        /// <summary>
        /// Deletes an extension.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageId">The page identifier.</param>
        /// <param name="extensionName">The extension name.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeletePageExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string extensionName);

        /// <summary>
        /// Gets the value of page property.
        /// </summary>
        /// <param name="sessionId">The session id</param>        
        /// <param name="documentId">The document identity</param>
        /// <param name="pagePropertyIdentityValues">the identity values of page properties.</param>
        /// <returns>The page property value.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PagePropertiesCollection GetPagePropertyValues(string sessionId, string documentId, PagePropertiesIdentityCollection pagePropertyIdentityValues);

        /// <summary>
        /// Saves a binary extension at the document level.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="name">The extension name.</param>
        /// <param name="mimeType">The mime type.</param>
        /// <param name="data">The extension data.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void  SaveBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string name, string mimeType, byte[] data);

        /// <summary>
        /// Gets a binary extension at the document level.
        /// </summary>              
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="name">The extension name.</param>
        /// <returns>The extension binary data.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BinaryData GetBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string name); 
        
        /// <summary>
        /// Saves a binary extension at the folder level.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="name">The extension name.</param>
        /// <param name="mimeType">The mime type.</param>
        /// <param name="data">The extension data.</param>
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        void SaveFolderBinaryExtension(string sessionId, ReportingData reportingData, string folderId, string name, string mimeType, byte[] data);

        /// <summary>
        /// Gets a binary extension at the folder level.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="name">The extension name.</param>
        /// <returns>The extension binary data.</returns>
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        BinaryData GetFolderBinaryExtension(string sessionId, ReportingData reportingData, string folderId, string name);

        /// <summary>
        /// Saves a text extension at the folder level.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="name">The extension name.</param>
        /// <param name="text">The text.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveFolderTextExtension(string sessionId, ReportingData reportingData, string folderId, string name, string text);

        /// <summary>
        /// Gets a text extension at the folder level.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="name">The extension name.</param>
        /// <returns>The extension text.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetFolderTextExtension(string sessionId, ReportingData reportingData, string folderId, string name);

        /// <summary>
        /// Deletes an extension at folder level.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="name">The extension name.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteFolderExtension(string sessionId, ReportingData reportingData, string folderId, string name);

        /// <summary>
        /// Update the source file.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document id</param>
        /// <param name="sourceFile">The source file.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSourceFile(string sessionId, ReportingData reportingData, string documentId, DocumentSourceFile sourceFile);

        /// <summary>
        /// Update the source file using file id.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document id</param>
        /// <param name="sourceFileId">The source file id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSourceFileUsingFileId(string sessionId, ReportingData reportingData, string documentId, string sourceFileId);

        /// <summary>
        /// Deletes the document source file.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSourceFile(string sessionId, ReportingData reportingData, string documentId);

        /// <summary>
        /// Given a list of words, a top, left , height and width description we return the list of words in the provided list on that given rectangle.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="words">The list of words.</param>
        /// <param name="top">The top box position.</param>
        /// <param name="left">The left box position.</param>
        /// <param name="height">The height.</param>
        /// <param name="width">The width.</param>
        /// <returns>The list of words in the given rectangle.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WordCollection GetWordsInRectangle(string sessionId, WordCollection words, int top, int left, int height, int width);

        /// <summary>
        /// Updates the document variant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="variantName">The variant name.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Unreject", Justification = "needed")]
        void UpdateDocumentVariant(string sessionId, string documentId, string variantName);

        /// <summary>
        /// Validate the given fields at Document or Folder level.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="captureObject">The capture object containing document or folder ids</param>
        /// <param name="runtimeFields">The list of document or folder fields to validate.</param>
        /// <returns>The list of validation results for the given fields.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]        
        FieldValidationResult2Collection ValidateDocumentOrFolderFields(string sessionId, CaptureObject captureObject, RuntimeFieldIdentityCollection runtimeFields);

        /// <summary>
        /// Gets validation execution context.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>The validation execution context.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ValidationExecutionContext GetValidationExecutionContext(string sessionId);

        /// <summary>
        /// Rotates document page images before review and stores rotation in Rotate transformation
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The document reporting data.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="pageIndexes">The pages indexes.</param>
        /// <param name="rotationAngle">Rotation angle in degrees [90, 180, 270].</param>        
        /// <param name="preserveTextData">True if text data should be rotatted accordingly.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RotatePages(string sessionId, ReportingData reportingData, string documentId, PageIndexCollection pageIndexes, short rotationAngle, bool preserveTextData);

        /// <summary>
        /// Rotates document page rendition images.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The document reporting data.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="pageIndexes">The pages indexes.</param>
        /// <param name="rotationAngle">Rotation angle in degrees [90, 180, 270].</param>        
        /// <param name="renditionNumber">The rendition rumber.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RotatePagesRendition(string sessionId, ReportingData reportingData, string documentId, PageIndexCollection pageIndexes, short rotationAngle, short renditionNumber);

        /// <summary>
        /// Validates the given document xml data using the given document type
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentTypeIdentity">The document type.</param>
        /// <param name="documentXml">The document Xml data.</param>
        /// <param name="sourceFileBinaries">The source file binaries.</param>
        /// <returns>The validation result xml document data</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string ValidateDocumentData(string sessionId, DocumentTypeIdentity documentTypeIdentity, string documentXml, List<byte[]> sourceFileBinaries);

        /// <summary>
        /// Searches all (by given depth) root-level folders with no content.
        /// - Depth 1 means [hierarchy][element][sub-element] 
        /// - Depth 2 means [hierarchy][element][folder][sub-folder] 
        /// </summary>
        /// <param name="sessionId">The session id.</param>        
        /// <param name="fromTime">The point in time from where export timestamps are counted</param>        
        /// <param name="folderIdsToSkip">Folders that should not be checked</param>        
        /// <returns>Returns list of folder ids with no content.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        IReadOnlyList<long> SearchEmptyFolders(string sessionId, DateTime fromTime, IReadOnlyList<string> folderIdsToSkip);

        /// <summary>
        /// Does bulk-deletion of given root-level folders including all possible child objects.
        /// - Depth 1 means [hierarchy][element][sub-element] 
        /// - Depth 2 means [hierarchy][element][folder][sub-folder] 
        /// </summary>
        /// <param name="sessionId">The session id.</param> 
        /// <param name="emptyRootFolderIds">Folders metadata to use in search.</param>        
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteEmptyFolders(string sessionId, IReadOnlyList<long> emptyRootFolderIds);

        /// <summary>
        /// Calculates the total blob storage size.
        /// </summary>
        /// <param name="sessionId">The session id.</param>          
        /// <returns> The amount of bytes taken up by the binary entities</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        long GetBlobStorageSize(string sessionId);

        /// <summary>
        /// This is a way to mark a document as finished if it does not need any more changes. It removes out the loop to wait for possible changes in the associated documents.
        /// This method shall not be called when flow is within Export Integration Server
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="documentId">The document id</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void MarkDocumentAsFinished(string sessionId, ReportingData reportingData, string documentId);

        /// <summary>
        /// This is a way to mark all subfolders and documents in a root folder as finished if they does not need any more changes. It removes out the loop to wait for possible changes in the associated documents.
        /// This method shall not be called when flow is within Export Integration Server
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The Reporting Data object.</param>
        /// <param name="folderId">The root folder id</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void MarkFolderDocumentsAsFinished(string sessionId, ReportingData reportingData, string folderId);

        /// <summary>
        /// Creates exported zip file. It can zip a folder or a document. Only one parameter can be passed.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderId">The folder id to be zipped.</param>
        /// <param name="documentId">The document id to be zipped.</param>
        /// <param name="fileLocation">The source file location to be zipped.</param>
        /// <param name="fileName">The source file name to be zipped.</param>
        /// <param name="isIntegrationServer">The identification if the call is done from an Integration Server.</param>
        /// <returns>Document export details.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportZip CreateExportZip(string sessionId, string folderId, string documentId, string fileLocation, string fileName, bool isIntegrationServer);

        /// <summary>
        /// Gets the document type identities.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="classificationGroups">The classification group identities.</param>
        /// <returns>The list of document type identities.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeIdentityCollection GetDocumentTypeIdentities(string sessionId, ClassificationGroupIdentityCollection classificationGroups);

        /// <summary>
        /// Stores a binary blob chunk until it is merged into a complete blob.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="chunkGroupId">Unique Identifier which binds together all chunks of a blob.</param>        
        /// <param name="chunkIndex">Index of the chunk within a group (comparing to index of other chunks from a same group).</param>
        /// <param name="data">The chunk content.</param>
        /// <param name="offset">The index offset within a chunk.</param>
        /// <param name="length">The number of bytes to be written.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void StoreBinaryChunk(string sessionId, string chunkGroupId, int chunkIndex, byte[] data, int offset, int length);

        /// <summary>
        /// Merges all chunks from a same group into one single blob.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="chunkGroupId">Unique Identifier which binds together all chunks belonging to a blob.</param>        
        /// <param name="mimeType">Mime type of the blob.</param>
        /// <returns>Unical identifier for a new blob.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string MergeBinaryChunks(string sessionId, string chunkGroupId, string mimeType);

        /// <summary>
        /// Deletes all chunks belonging to a group.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="chunkGroupId">Unique Identifier which binds together all chunks belonging to a blob.</param>        
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteBinaryChunks(string sessionId, string chunkGroupId);

        /// <summary>
        /// Gets the number of chunks related to a group.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="chunkGroupId">Unique Identifier which binds together all chunks belonging to a blob.</param>        
        /// <returns>The number of blob chunks assotiated with a specific group id.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetBinaryChunksCount(string sessionId, string chunkGroupId);

        /// <summary>
        /// Update the generated pdf into the document as the Agility.Pdf binary.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="data">The byte array of the generated pdf document.</param>
        /// <param name="binaryDataId">The binary data id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateGeneratedPdf(string sessionId, ReportingData reportingData, string documentId, byte[] data, string binaryDataId);

        /// <summary>
        /// Gets the number of pending delete binaries.
        /// This call is executed without authentication.
        /// </summary>                
        /// <param name="sessionId">The session id.</param>        
        /// <returns>The number of pending delete binaries.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetNumberOfPendingDeleteBinaries(string sessionId);

        /// <summary>
        /// Removes a bundle of pending delete binaries that are about to go through eventual deletion.
        /// This call is executed without authentication.
        /// </summary>                
        /// <param name="sessionId">The session id.</param>        
        /// <param name="takeChunkSize">Desired amount of binary ids to be taken for cleanup.</param>        
        /// <param name="resultChunkSize">Maximum amount of binary ids to be returned.</param>        
        /// <returns>The number of pending delete binaries and related data about</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PendingDeleteBinaryChunkCollection TakePendingDeleteBinariesForCleanUp(string sessionId, int takeChunkSize, int resultChunkSize);

        /// <summary>
        /// Removes pending delete records that are about to go through eventual deletion.
        /// This call is executed without authentication.
        /// </summary>                
        /// <param name="sessionId">The session id.</param>
        /// <param name="binaryChunk">The bundle of old records.</param>                
        /// <param name="timeLimit">Maximum desired time to be spent on evaluation of database records and cleaning missing blob files.</param>        
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CleanUpPendingDeleteBinaries(string sessionId, PendingDeleteBinaryChunk binaryChunk, TimeSpan timeLimit);

        /// <summary>
        /// Deletes an existing binaries clean-up chunk record.
        /// This call is executed without authentication.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="binaryChunk">The bundle of old records.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeletePendingDeleteBinariesChunk(string sessionId, PendingDeleteBinaryChunk binaryChunk);

        /// <summary>
        /// Indicates if the current user has access to hierarchy given folder is in.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderId">The folder id.</param>
        /// <returns>Returns the outcome of hierarchy rights evaluation.</returns>
        [OperationContract]        
        [FaultContract(typeof(CustomExceptionDetail))]
        bool ValidateHierarchy(string sessionId, string folderId);

        /// <summary>
        /// Returns the number of documents created for a given timespan
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="fromTime">The point in time from where to search</param>  
        /// <param name="toTime">The point in time to where to search</param>  
        /// <returns>Returns the number of documents created in the timespan</returns>
        [OperationContract]        
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetNumberOfCreatedDocuments(string sessionId, DateTime fromTime, DateTime toTime);

        /// <summary>
        /// Add the bookmarks to the pdf file.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The documentId.</param>
        /// <param name="bookmarks">The list of bookmarks that must contains page and title.</param>
        /// <param name="target">The target rendition number.</param>
        /// <param name="options">The list of options to control the process of adding bookmarks.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddPdfBookmarks(string sessionId, string documentId, PdfBookmarkCollection bookmarks, short target, PdfBookmarksOptions options);
    }
}
