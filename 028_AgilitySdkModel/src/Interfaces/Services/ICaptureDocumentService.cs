/*
 * Declares the WCF service contract through which clients work remotely on captured documents,
 * folders, pages, fields, tables, extensions, renditions, masks and binary uploads, creating,
 * reading, searching, changing, validating, formatting and deleting them. Every operation takes
 * the caller's session identifier as its first argument, and many take a ReportingData value as
 * well, usually right after it. Items are addressed by string identifiers, while pages, table rows
 * and insert positions also use integer indexes. When an operation gained parameters, the contract
 * keeps the older one and adds a numbered variant beside it, because WCF requires operation names
 * to be unique within a contract.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.ServiceModel;
using Agility.Sdk.Model.BusinessRules;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.Annotations;
using Agility.Sdk.Model.Capture.Formatting;
using Agility.Sdk.Model.Capture.Validation;
using Agility.Sdk.Model.Capture.Pdf;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Server;
using DalsaTix.Integration.Common.ErrorHandling;

namespace Agility.Sdk.Model.Interfaces.Services
{
    using BinaryData = Agility.Sdk.Model.Capture.BinaryData;
    using Document = Agility.Sdk.Model.Capture.Document;
    /// <summary>
    /// ServiceContract publishes this interface as a WCF contract under the given namespace and
    /// name, so changing either changes the contract identity that existing client proxies bind to.
    /// Each ServiceKnownType adds its type to the serializer's known types for every operation,
    /// which lets those types travel where a declared type is object or a base type, as with the
    /// object fieldValue arguments. The CA1506 suppression silences the class-coupling analysis
    /// warning raised by the large number of types this contract references.
    /// </summary>
    [ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ICaptureDocumentService")]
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
    [ServiceKnownType(typeof(Server.StringCollection))]
    [ServiceKnownType(typeof(object[][]))]
    [ServiceKnownType(typeof(List<string>))]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public interface ICaptureDocumentService
    {
        // Document Type Validators
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ValidationResult TestFieldValidator(string sessionId, string value, Validator validator);

        /// <summary>
        /// Takes a ValidatorIdentity where TestFieldValidator takes a whole Validator, so the
        /// client sends a reference instead of the validator's definition; both return the same
        /// ValidationResult type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ValidationResult TestFieldValidator2(string sessionId, string value, ValidatorIdentity validatorIdentity);

        /// <summary>
        /// ValidateDocument and ValidateFolder return only a bool; the ForReview operations return
        /// a ReviewValidationResult, and the WithType operations also take an explicit type
        /// identity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool ValidateDocument(string sessionId, string documentId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool ValidateFolder(string sessionId, string folderId);


        /// <summary>
        /// Document field values can be read in bulk with a RuntimeFieldIdentityCollection or one
        /// at a time with a single RuntimeFieldIdentity; the folder operations that follow mirror
        /// this with the same parameter order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentFieldValueCollection GetDocumentFieldValues(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldIdentityCollection fieldIdentities);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentFieldValue GetDocumentFieldValue(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldIdentity fieldIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FolderFieldValueCollection GetFolderFieldValues(string sessionId, ReportingData reportingData, string folderId, RuntimeFieldIdentityCollection fieldIdentities);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FolderFieldValue GetFolderFieldValue(string sessionId, ReportingData reportingData, string folderId, RuntimeFieldIdentity fieldIdentity);

        /// <summary>
        /// GetFolder fetches one folder by id, and SearchFolders selects folders through a
        /// FolderSearchCriteria object instead of an id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Folder GetFolder(string sessionId, ReportingData reportingData, string folderId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FolderCollection SearchFolders(string sessionId, ReportingData reportingData, FolderSearchCriteria folderSearchCriteria);


        /// <summary>
        /// Bulk and single document field updates sit together here; the folder equivalents are
        /// UpdateFolderFieldValue and UpdateFolderFieldValues further down.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentFieldValues(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldCollection runtimeFields);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentFieldValue(string sessionId, ReportingData reportingData, string documentId, RuntimeField runtimeField);

        /// <summary>
        /// The status is a raw short rather than an enum, so this contract carries no list of valid
        /// values, and callers must pass codes the service accepts; SetFolderStatus follows the
        /// same pattern.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SetDocumentStatus(string sessionId, ReportingData reportingData, string documentId, short documentStatus, string message);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SetFolderStatus(string sessionId, ReportingData reportingData, string folderId, short folderStatus, string message);

        /// <summary>
        /// Takes the target folderId and an insertIndex giving the document's position within that
        /// folder.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void MoveDocument(string sessionId, ReportingData reportingData, string documentId, string folderId, int insertIndex);

        /// <summary>
        /// Unlike most operations here, reportingData comes after the item id. Because the two
        /// arguments have different types, the compiler catches a swap. DeleteDocument2 adds
        /// allowDeleteOnlineLearningDocument.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeletionResult DeleteDocument(string sessionId, string documentId, ReportingData reportingData, bool failOnError);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeletionResult DeleteDocument2(string sessionId, string documentId, ReportingData reportingData, bool failOnError, bool allowDeleteOnlineLearningDocument);

        /// <summary>
        /// The batch deletes take a flag named ignoreError where the single-item deletes take
        /// failOnError, so read each flag by its own name rather than passing one value across
        /// both.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeletionResult DeleteDocuments(string sessionId, StringCollection documentIds, ReportingData reportingData, bool ignoreError);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeletionResult DeleteDocuments2(string sessionId, StringCollection documentIds, ReportingData reportingData, bool ignoreError, bool allowDeleteOnlineLearningDocument);


        /// <summary>
        /// Splits at pageIndex and returns a single string, whereas SplitDocumentAndClassify
        /// returns a DocumentIdentityCollection.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string SplitDocument(string sessionId, ReportingData reportingData, string documentId, int pageIndex);

        /// <summary>
        /// GetImage addresses an image by imageId and returns a DocumentImage, while GetPageImage
        /// addresses it by document and page ids and takes no ReportingData.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentImage GetImage(string sessionId, ReportingData reportingData, string imageId, int desiredWidth, int desiredHeight, string desiredFormat);

        /// <summary>
        /// The returned Stream becomes the WCF response body; the caller owns it and should read it
        /// and dispose of it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Stream GetPageImage(string sessionId, string docId, string pageId, int desiredWidth, int desiredHeight, string desiredFormat);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void MovePages(string sessionId, ReportingData reportingData, string documentId, string toDocumentId, PageIndexCollection pageIndexes, int insertIndex);

        /// <summary>
        /// Pages are chosen by position through a PageIndexCollection, not by page id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeletePages(string sessionId, ReportingData reportingData, string documentId, PageIndexCollection pageIndexes);


        /// <summary>
        /// Applies a WordUpdateCollection to one page, named by pageId within documentId.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateWords(string sessionId, ReportingData reportingData, string documentId, string pageId, WordUpdateCollection wordUpdates);

        /// <summary>
        /// Takes the words from the caller instead of a document id, so it can only filter the
        /// collection it is given. The rectangle arguments come in the order top, left, height,
        /// width, unlike the page mask operations, which take left, top, right, bottom.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WordCollection GetWordsInRectangle(string sessionId, WordCollection words, int top, int left, int height, int width);

        /// <summary>
        /// fieldValue is typed object, so its runtime type must be one the serializer knows, such
        /// as the ServiceKnownType entries on the contract. SetDocumentFieldsStatus carries several
        /// fields in one FieldStatusCollection.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SetDocumentFieldStatus(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldIdentity fieldIdentity, short documentFieldStatus, string message, object fieldValue);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SetDocumentFieldsStatus(string sessionId, ReportingData reportingData, string documentId, FieldStatusCollection fieldsStatus);

        /// <summary>
        /// Folder counterpart of SetDocumentFieldStatus, with the same parameter order and the same
        /// object-typed fieldValue.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SetFolderFieldStatus(string sessionId, ReportingData reportingData, string folderId, RuntimeFieldIdentity fieldIdentity, short folderFieldStatus, string message, object fieldValue);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SetFolderFieldsStatus(string sessionId, ReportingData reportingData, string folderId, FieldStatusCollection fieldsStatus);

        /// <summary>
        /// Like DeleteDocument, it takes reportingData after the id; DeleteFolder2 adds
        /// allowDeleteOnlineLearningFolder.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeletionResult DeleteFolder(string sessionId, string folderId, ReportingData reportingData, bool failOnError);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeletionResult DeleteFolder2(string sessionId, string folderId, ReportingData reportingData, bool failOnError, bool allowDeleteOnlineLearningFolder);

        /// <summary>
        /// SplitFolder and SplitFolder2 have identical parameter lists and return types, so the
        /// operation name is the only thing that tells them apart on the wire.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string SplitFolder(string sessionId, ReportingData reportingData, string folderId, int index);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string SplitFolder2(string sessionId, ReportingData reportingData, string folderId, int index);

        /// <summary>
        /// Moves folderId under toFolderId at position insertIndex.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void MoveFolder(string sessionId, ReportingData reportingData, string folderId, string toFolderId, int insertIndex);


        /// <summary>
        /// Creates one document from a filePath with its fields, document type and folder type, at
        /// insertIndex under parentId. CreateDocument2 adds per-field properties, and
        /// CreateDocument3 takes a single DocumentDataInput2 instead.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentIdentity CreateDocument(string sessionId, ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFields, string filePath, int insertIndex, string documentTypeId, string folderTypeId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentIdentity CreateDocument2(string sessionId, ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFields, string filePath, int insertIndex, string documentTypeId, string folderTypeId, FieldPropertiesCollection runtimeFieldProperties);

        /// <summary>
        /// Takes the folder fields and folder type once, plus a collection of per-document inputs,
        /// and returns a collection of identities instead of one; CreateDocuments2 uses the
        /// DocumentDataInput2 element type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentIdentityCollection CreateDocuments(string sessionId, ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFolderFields, string folderTypeId, DocumentDataInputCollection documentData);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentIdentityCollection CreateDocuments2(string sessionId, ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFolderFields, string folderTypeId, DocumentDataInput2Collection documentData);

        /// <summary>
        /// Builds the document from a PageDataCollection rather than from a single file path.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentIdentity CreateDocumentWithPages(string sessionId, ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFields, string documentTypeId, string folderTypeId, PageDataCollection pages);

        /// <summary>
        /// Adds a page to an existing document from a filePath at insertIndex and returns nothing;
        /// CreatePageUsingStream is the variant that sends the bytes in the call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CreatePage(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldCollection runtimeFields, string filePath, int insertIndex);


        /// <summary>
        /// Reads the source file of a document; UpdateSourceFile, UpdateSourceFileUsingFileId and
        /// DeleteSourceFile change it further down.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentSourceFile GetSourceFile(string sessionId, ReportingData reportingData, string documentId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Document GetDocument(string sessionId, ReportingData reportingData, string documentId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentCollection SearchDocuments(string sessionId, ReportingData reportingData, DocumentSearchCriteria documentSearchCriteria);

        /// <summary>
        /// Takes both a category identity and a folder type identity for the new folder, and
        /// returns a string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string CreateFolder(string sessionId, ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFields, int insertIndex, CategoryIdentity folderTypeCategory, FolderTypeIdentity folderTypeIdentity);


        /// <summary>
        /// Single-field folder update; the bulk version is UpdateFolderFieldValues.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateFolderFieldValue(string sessionId, ReportingData reportingData, string folderId, RuntimeField runtimeField);

        /// <summary>
        /// Table fields are named here by a tableFieldId string, whereas GetDocumentTableFieldValue
        /// uses a TableFieldIdentity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void InsertTableFieldRow(string sessionId, ReportingData reportingData, string documentId, string tableFieldId, int rowIndex);

        /// <summary>
        /// Takes a starting insertIndex and a rowsNumber count, so one call can add several rows.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void InsertTableFieldRows(string sessionId, ReportingData reportingData, string documentId, string tableFieldId, int insertIndex, int rowsNumber);

        /// <summary>
        /// Despite its singular name, it takes a RowIndexCollection and so can remove several rows
        /// in one call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTableFieldRow(string sessionId, ReportingData reportingData, string documentId, string tableFieldId, RowIndexCollection rowIndexes);

        /// <summary>
        /// Works on one table field, with the row chosen by selectedIndex.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void InterpolateTableField(string sessionId, ReportingData reportingData, string documentId, string tableFieldId, int selectedIndex);

        /// <summary>
        /// Bulk folder field update, matching UpdateDocumentFieldValues for documents.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateFolderFieldValues(string sessionId, ReportingData reportingData, string folderId, RuntimeFieldCollection runtimeFields);

        /// <summary>
        /// Unlike its neighbours, this operation declares no FaultContract, so
        /// CustomExceptionDetail is not part of its contract.
        /// </summary>
        [OperationContract]
        void UpdatePages(string sessionId, ReportingData reportingData, string docId, PageData2Collection pageData2Collection);

        /// <summary>
        /// TestFieldFormatter takes a whole FieldFormatter, while FormatField takes only a
        /// FormatterIdentity; each 2 variant adds a BusinessRuleInputCollection.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormattingResult TestFieldFormatter(string sessionId, string value, FieldFormatter fieldFormatter);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormattingResult TestFieldFormatter2(string sessionId, string value, FieldFormatter fieldFormatter, BusinessRuleInputCollection ruleInputs);

        /// <summary>
        /// Returns a ReviewValidationResult instead of the bool that ValidateDocument returns.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ReviewValidationResult ValidateDocumentForReview(string sessionId, string documentId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ReviewValidationResult ValidateFolderForReview(string sessionId, string folderId);

        /// <summary>
        /// The WithType operations validate against the DocumentTypeIdentity or FolderTypeIdentity
        /// passed in by the caller.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool ValidateDocumentWithType(string sessionId, string documentId, DocumentTypeIdentity documentTypeIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool ValidateFolderWithType(string sessionId, string folderId, FolderTypeIdentity folderTypeIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ReviewValidationResult ValidateDocumentForReviewWithType(string sessionId, string documentId, DocumentTypeIdentity documentTypeIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ReviewValidationResult ValidateFolderForReviewWithType(string sessionId, string folderId, FolderTypeIdentity folderTypeIdentity);

        /// <summary>
        /// Takes a documentTypeId and field values but no document id, so only the values supplied
        /// in the call are checked.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ValidationResult ValidateDocumentField(string sessionId, string documentTypeId, RuntimeFieldValue field);

        /// <summary>
        /// Batch form of ValidateDocumentField, returning one ValidationResultCollection; the
        /// folder operations that follow mirror the pair.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ValidationResultCollection ValidateDocumentFields(string sessionId, string documentTypeId, RuntimeFieldValueCollection fields);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ValidationResult ValidateFolderField(string sessionId, string folderTypeId, RuntimeFieldValue field);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ValidationResultCollection ValidateFolderFields(string sessionId, string folderTypeId, RuntimeFieldValueCollection fields);

        /// <summary>
        /// Formats a value with a formatter chosen by identity; FormatField2 adds business rule
        /// inputs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormattingResult FormatField(string sessionId, string value, FormatterIdentity formatterIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormattingResult FormatField2(string sessionId, string value, FormatterIdentity formatterIdentity, BusinessRuleInputCollection ruleInputs);

        /// <summary>
        /// Takes a target location and file name and returns a string; GetDocumentAsFile2 puts its
        /// settings in a DocumentAsFileOptions object.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetDocumentAsFile(string sessionId, string documentId, string fileLocation, string fileName);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetDocumentAsFile2(string sessionId, string documentId, DocumentAsFileOptions options);

        /// <summary>
        /// Takes only a maxSamples count besides the session and returns a string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string CreateOnlineLearningFolder(string sessionId, int maxSamples);

        /// <summary>
        /// Forms.Events is not imported with a using directive, so the compiler resolves these
        /// types through the enclosing namespaces.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Forms.Events.SearchResult SearchFuzzyDatabase(string sessionId, Forms.Events.FuzzyDatabaseIdentity databaseIdentity, Forms.Events.SearchQuery query, DocumentTypeIdentity documentTypeIdentity);

        /// <summary>
        /// Takes up to three field names to sort by and one ascending flag that covers all three.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentSortResult GetDocumentsInOrder(string sessionId, string folderId, string field1NameForSort, string field2NameForSort, string field3NameForSort, bool ascending);


        /// <summary>
        /// numberOfRowsToReturn limits how many alternatives come back. The 2 variants return the
        /// FieldAlternative2 collection types, and the plural Fields variants take a
        /// FieldIdentityCollection.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldAlternativeCollection GetDocumentFieldAlternatives(string sessionId, string documentId, FieldIdentity fieldIdentity, int numberOfRowsToReturn);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldAlternative2Collection GetDocumentFieldAlternatives2(string sessionId, string documentId, FieldIdentity fieldIdentity, int numberOfRowsToReturn);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldAlternativesCollection GetDocumentFieldsAlternatives(string sessionId, string documentId, FieldIdentityCollection fields, int numberOfRowsToReturn);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldAlternatives2Collection GetDocumentFieldsAlternatives2(string sessionId, string documentId, FieldIdentityCollection fields, int numberOfRowsToReturn);




        /// <summary>
        /// Text extensions are named strings attached to a document; GetTextExtensions takes an
        /// array of names and returns a StringCollection.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveTextExtension(string sessionId, ReportingData reportingData, string documentId, string name, string text);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetTextExtension(string sessionId, ReportingData reportingData, string documentId, string name);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetTextExtensions(string sessionId, ReportingData reportingData, string documentId, string[] names);


        /// <summary>
        /// Despite its name, the page content arrives as a byte[] with a mimeType, and WCF
        /// serializes the whole array into the request message, so the binding's message size
        /// limits apply.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CreatePageUsingStream(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldCollection runtimeFields, byte[] data, int insertIndex, string mimeType);


        /// <summary>
        /// The rectangle arrives as a JSON string, so the contract itself does no type checking on
        /// its shape.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CreatePageFromSnippetRectangle(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldCollection runtimeFields, string pageSnippetRectangleJson, int insertIndex);

        /// <summary>
        /// Returns a System.Data DataSet, which the serializer sends together with its schema, so
        /// clients need System.Data to read it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DataSet GetDocumentTableFieldValue(string sessionId, ReportingData reportingData, string documentId, TableFieldIdentity tableFieldIdentity);


        /// <summary>
        /// Reports locked items for a job; the WithHierarchy variant has the same parameters and
        /// return type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LockedItemCollection GetJobVariableLockStatus(string sessionId, ReportingData reportingData, JobIdentity jobIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LockedItemCollection GetJobVariableLockStatusWithHierarchy(string sessionId, ReportingData reportingData, JobIdentity jobIdentity);


        /// <summary>
        /// Takes a single LockedItemIdentity and returns nothing.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ForceUnlockItem(string sessionId, ReportingData reportingData, LockedItemIdentity identity);

        /// <summary>
        /// The file kind is chosen by the fileType string; GetDocumentFile2 takes a
        /// DocumentFileOptions object instead, and every such Stream should be disposed by the
        /// caller.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Stream GetDocumentFile(string sessionId, ReportingData reportingData, string documentId, string fileType);

        /// <summary>
        /// Takes no ReportingData; the rendition is chosen by renditionName and the format by
        /// fileType.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Stream GetDocumentRenditionsFile(string sessionId, string documentId, string renditionName, string fileType);

        /// <summary>
        /// UpdateDocumentType2 adds ReportingData, and UpdateDocumentType3 also adds a
        /// ClassificationGroupIdentity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentType(string sessionId, string documentId, DocumentTypeIdentity documentTypeIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentType2(string sessionId, ReportingData reportingData, string documentId, DocumentTypeIdentity documentTypeIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentType3(string sessionId, ReportingData reportingData, string documentId, DocumentTypeIdentity documentTypeIdentity, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>
        /// Takes only the document ids, with no ReportingData and no target, and returns nothing.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void MergeDocuments(string sessionId, StringCollection documentIds);

        /// <summary>
        /// Batch reject with one reason for all listed documents; UnrejectDocuments takes the same
        /// id list without a reason.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RejectDocuments(string sessionId, StringCollection documentIds, ReportingData reportingData, string reason);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnrejectDocuments(string sessionId, StringCollection documentIds, ReportingData reportingData);

        /// <summary>
        /// The four WithConfidence variants build on one another: 2 adds classificationConfident, 3
        /// adds ReportingData, and 4 also adds a ClassificationGroupIdentity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentTypeWithConfidence(string sessionId, string documentId, DocumentTypeIdentity documentTypeIdentity, double confidenceLevel);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentTypeWithConfidence2(string sessionId, string documentId, DocumentTypeIdentity documentTypeIdentity, double confidenceLevel, bool classificationConfident);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentTypeWithConfidence3(string sessionId, ReportingData reportingData, string documentId, DocumentTypeIdentity documentTypeIdentity, double confidenceLevel, bool classificationConfident);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentTypeWithConfidence4(string sessionId, ReportingData reportingData, string documentId, DocumentTypeIdentity documentTypeIdentity, ClassificationGroupIdentity classificationGroupIdentity, double confidenceLevel, bool classificationConfident);

        /// <summary>
        /// Copies field values from sourceDocumentId into targetDocumentId and returns nothing.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CopyDocumentFieldValues(string sessionId, string sourceDocumentId, string targetDocumentId);

        /// <summary>
        /// Takes a SplitDocumentInfoCollection and returns the identities of the resulting
        /// documents.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentIdentityCollection SplitDocumentAndClassify(string sessionId, ReportingData reportingData, string documentId, SplitDocumentInfoCollection splitDocumentInfoCollection);

        /// <summary>
        /// Takes a list of document ids and no ReportingData.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentsProcessingCompleted(string sessionId, StringCollection documentIds);

        /// <summary>
        /// Single-document reject, with no ReportingData and no FaultContract, unlike
        /// RejectDocuments.
        /// </summary>
        [OperationContract]
        void RejectDocument(string sessionId, string documentId, string reason);

        /// <summary>
        /// Fields to copy are listed by name, and copyDocumentOptions is a raw short code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string CopyDocument(string sessionId, string sourceDocumentId, string targetDocumentId, StringCollection fieldNames, short copyDocumentOptions);

        /// <summary>
        /// Page rejects address pages by position, with one reason for all listed pages;
        /// RejectPages, UnrejectPages and GetRejectedPages declare no FaultContract.
        /// </summary>
        [OperationContract]
        void RejectPages(string sessionId, string documentId, PageIndexCollection pageIndexes, string reason);

        /// <summary>
        /// The CA1704 suppression stops the spelling analyzer from flagging "Unreject" in the
        /// operation name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Unreject", Justification = "needed")]
        [OperationContract]
        void UnrejectPages(string sessionId, string documentId, PageIndexCollection pageIndexes);

        [OperationContract]
        RejectedPages GetRejectedPages(string sessionId, string documentId);

        /// <summary>
        /// Addressed by batchId rather than a document; SavePageImage2 adds initializeBatch. The
        /// whole byte array travels in the request message.
        /// </summary>
        [OperationContract]
        PageImageData SavePageImage(string sessionId, string batchId, byte[] data, string mimeType);

        [OperationContract]
        PageImageData SavePageImage2(string sessionId, string batchId, byte[] data, string mimeType, bool initializeBatch);


        /// <summary>
        /// Takes the field values and system properties directly together with the type identity,
        /// with no document id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldValidationResult2Collection ValidateAllDocumentFields(string sessionId, DocumentTypeIdentity documentTypeIdentity, RuntimeField2Collection documentFields, DocumentSystemProperties documentSystemProperties);

        /// <summary>
        /// Renditions are addressed by document id, page id string and a short renditionNumber.
        /// None of the rendition or mask operations through IsPageRenditionDefined declares a
        /// FaultContract.
        /// </summary>
        [OperationContract]
        void SavePageRendition(string sessionId, string documentId, string pageId, short renditionNumber, string mimeType, byte[] imageStream);

        [OperationContract]
        byte[] GetPageRendition(string sessionId, string documentId, string pageId, short renditionNumber);

        [OperationContract]
        void SetPageSourceImageFromRendition(string sessionId, string documentId, string pageId, short renditionNumber);

        [OperationContract]
        void DeletePageRendition(string sessionId, string documentId, string pageId, short renditionNumber);

        /// <summary>
        /// Mask operations address pages by integer pageIndex, whereas the rendition operations use
        /// a pageId string. Regions are given as left, top, right, bottom edges, with an int color.
        /// </summary>
        [OperationContract]
        bool AddPageMaskForField(string sessionId, string documentId, int pageIndex, string fieldName, int color);

        [OperationContract]
        bool AddPageMaskForRegion(string sessionId, string documentId, int pageIndex, int left, int top, int right, int bottom, int color);

        /// <summary>
        /// Uses the same edge order as AddPageMaskForRegion and returns an int instead of the bool
        /// returned by the add operations.
        /// </summary>
        [OperationContract]
        int RemovePageMasks(string sessionId, string documentId, int pageIndex, int left, int top, int right, int bottom);

        [OperationContract]
        bool RemoveAllPageMasks(string sessionId, string documentId, int pageIndex);

        /// <summary>
        /// Returns masked words as the same WordCollection type that GetWordsInRectangle uses.
        /// </summary>
        [OperationContract]
        WordCollection GetAllMaskedWords(string sessionId, string documentId, int pageIndex);

        [OperationContract]
        PageMaskCollection GetAllPageMasks(string sessionId, string documentId, int pageIndex);

        [OperationContract]
        bool IsPageRenditionDefined(string sessionId, string documentId, string pageId, short renditionNumber);

        /// <summary>
        /// Returns raw bytes for a document type, not a Stream, so the whole image is buffered in
        /// the response.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        byte[] GetDocumentTypeImage(string sessionId, DocumentTypeIdentity documentTypeIdentity);

        /// <summary>
        /// Returns RuntimeField2Collection for the requested field identities of one document.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RuntimeField2Collection GetDocumentFieldsProperties(string sessionId, string documentId, RuntimeFieldIdentityCollection fields);

        /// <summary>
        /// Returns an ImageSummary for one rendition, addressed the same way as the other rendition
        /// operations.
        /// </summary>
        [OperationContract]
        ImageSummary GetPageRenditionImageSummary(string sessionId, string documentId, string pageId, short renditionNumber);

        [OperationContract]
        PageSummary GetPageSummary(string sessionId, string documentId, string pageId);

        /// <summary>
        /// Takes a source document and an insertIndex and returns a string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string CopyDocumentWithPages(string sessionId, string documentId, int insertIndex);


        /// <summary>
        /// Reads and writes field property values in bulk through the FieldProperties collection
        /// types.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldPropertiesCollection GetDocumentFieldPropertyValues(string sessionId, ReportingData reportingData, string documentId, FieldPropertiesIdentityCollection fieldProperties);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentFieldPropertyValues(string sessionId, ReportingData reportingData, string documentId, FieldPropertiesCollection fieldProperties);

        /// <summary>
        /// GetAnnotations and GetAnnotations2 have identical parameters and return types, so only
        /// the operation name distinguishes them.
        /// </summary>
        [OperationContract]
        AnnotationDataCollection GetAnnotations(string sessionId, string documentId);

        [OperationContract]
        AnnotationDataCollection GetAnnotations2(string sessionId, string documentId);

        /// <summary>
        /// Takes only a name, with no text-or-binary distinction, so one call covers a document
        /// extension saved either way.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteExtension(string sessionId, ReportingData reportingData, string documentId, string name);

        /// <summary>
        /// Stores a named binary extension with its mimeType; GetBinaryExtension reads it back as
        /// BinaryData.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string name, string mimeType, byte[] data);

        /// <summary>
        /// Page-level extensions add a pageId to the document id and otherwise match the
        /// document-level save, get and delete operations.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SavePageBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string name, string mimeType, byte[] data);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BinaryData GetPageBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string name);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SavePageTextExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string name, string text);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetPageTextExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string name);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetPageTextExtensions(string sessionId, ReportingData reportingData, string documentId, string pageId, string[] names);

        /// <summary>
        /// Reads page properties for one document through an identity collection, without
        /// ReportingData.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PagePropertiesCollection GetPagePropertyValues(string sessionId, string documentId, PagePropertiesIdentityCollection pagePropertyIdentityValues);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeletePageExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string extensionName);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BinaryData GetBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string name);


        /// <summary>
        /// Folder-level extensions use a folderId in place of a documentId and otherwise match the
        /// document-level save, get and delete operations.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveFolderBinaryExtension(string sessionId, ReportingData reportingData, string folderId, string name, string mimeType, byte[] data);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BinaryData GetFolderBinaryExtension(string sessionId, ReportingData reportingData, string folderId, string name);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveFolderTextExtension(string sessionId, ReportingData reportingData, string folderId, string name, string text);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetFolderTextExtension(string sessionId, ReportingData reportingData, string folderId, string name);


        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteFolderExtension(string sessionId, ReportingData reportingData, string folderId, string name);

        /// <summary>
        /// UpdateSourceFile sends a whole DocumentSourceFile, while UpdateSourceFileUsingFileId
        /// passes only a string id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSourceFile(string sessionId, ReportingData reportingData, string documentId, DocumentSourceFile sourceFile);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSourceFileUsingFileId(string sessionId, ReportingData reportingData, string documentId, string sourceFileId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSourceFile(string sessionId, ReportingData reportingData, string documentId);

        /// <summary>
        /// Sets the variant by name and takes no ReportingData.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Unreject", Justification = "needed")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentVariant(string sessionId, string documentId, string variantName);

        /// <summary>
        /// Both Run operations choose fields by identity and return the same
        /// FieldValidationResult2Collection type as ValidateAllDocumentFields.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldValidationResult2Collection RunFolderFieldsValidation(string sessionId, string folderId, RuntimeFieldIdentityCollection runtimeFields);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldValidationResult2Collection RunDocumentFieldsValidation(string sessionId, string documentId, RuntimeFieldIdentityCollection runtimeFields);

        /// <summary>
        /// Takes only the session id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ValidationExecutionContext GetValidationExecutionContext(string sessionId);

        /// <summary>
        /// Single-document form of CreateDocuments2 with an explicit insertIndex, returning one
        /// DocumentIdentity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentIdentity CreateDocument3(string sessionId, ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFolderFields, string folderTypeId, DocumentDataInput2 documentDataInput, int insertIndex);

        /// <summary>
        /// The angle is a raw short. RotatePagesRendition replaces preserveTextData with a
        /// renditionNumber.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RotatePages(string sessionId, ReportingData reportingData, string documentId, PageIndexCollection pageIndexes, short rotationAngle, bool preserveTextData);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RotatePagesRendition(string sessionId, ReportingData reportingData, string documentId, PageIndexCollection pageIndexes, short rotationAngle, short renditionNumber);

        /// <summary>
        /// The document arrives as an XML string plus a list of source file byte arrays, all
        /// serialized into one request, and the result comes back as a string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string ValidateDocumentData(string sessionId, DocumentTypeIdentity documentTypeIdentity, string documentXml, List<byte[]> sourceFileBinaries);

        /// <summary>
        /// MarkDocumentAsFinished works on one document, and MarkFolderDocumentsAsFinished on a
        /// folder id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void MarkDocumentAsFinished(string sessionId, ReportingData reportingData, string documentId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void MarkFolderDocumentsAsFinished(string sessionId, ReportingData reportingData, string folderId);

        /// <summary>
        /// Takes both a folderId and a documentId, plus a target location and file name, and
        /// returns a string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string CreateExportZip(string sessionId, string folderId, string documentId, string fileLocation, string fileName);

        /// <summary>
        /// Takes classification groups and returns document type identities.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeIdentityCollection GetDocumentTypeIdentities(string sessionId, ClassificationGroupIdentityCollection classificationGroups);

        /// <summary>
        /// Validates from a folderId and returns a bool.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool ValidateHierarchy(string sessionId, string folderId);

        /// <summary>
        /// Options-object form of GetDocumentFile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Stream GetDocumentFile2(string sessionId, ReportingData reportingData, string documentId, DocumentFileOptions documentFileOptions);

        /// <summary>
        /// The chunk operations are all keyed by the same chunkGroupId string. WCF serializes the
        /// full data array whatever offset and length hold, so a large buffer costs its full size
        /// on the wire.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void StoreBinaryChunk(string sessionId, ReportingData reportingData, string chunkGroupId, int chunkIndex, byte[] data, int offset, int length);

        /// <summary>
        /// Takes the chunkGroupId and a mimeType and returns a string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string MergeBinaryChunks(string sessionId, ReportingData reportingData, string chunkGroupId, string mimeType);

        /// <summary>
        /// Deletes the chunks under a chunkGroupId; GetBinaryChunksCount returns their number as an
        /// int.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteBinaryChunks(string sessionId, ReportingData reportingData, string chunkGroupId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetBinaryChunksCount(string sessionId, ReportingData reportingData, string chunkGroupId);

        /// <summary>
        /// Takes PDF bytes and a binaryDataId string together, with ReportingData.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateGeneratedPdf(string sessionId, ReportingData reportingData, string documentId, byte[] data, string binaryDataId);

        /// <summary>
        /// Adds a bookmark collection to a document; target is a raw short code, and the call takes
        /// no ReportingData.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddPdfBookmarks(string sessionId, string documentId, PdfBookmarkCollection bookmarks, short target, PdfBookmarksOptions options);
    }
}
