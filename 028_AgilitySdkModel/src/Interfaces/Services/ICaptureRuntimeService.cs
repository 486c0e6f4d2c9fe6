/*
 * Declares the WCF service contract through which a client drives a capture session: loading,
 * unloading and cancelling a batch, editing and confirming fields, and restructuring pages,
 * documents, folders and table rows. Every operation takes a session id as its first argument,
 * many also carry CommonInfo and ReportingData, and most editing calls send an untyped change
 * container and return their result as object. Because so many parameters and results are declared
 * as object, the ServiceKnownType attributes register two extra types so the data contract
 * serializer can carry them through those slots. Numbered forms are separate wire operations with
 * their own names; some extend the base signature, some change only the result, and some repeat it
 * exactly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using DalsaTix.Integration.Common.ErrorHandling;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Capture;

namespace Agility.Sdk.Model.Interfaces.Services
{
    using Document = Agility.Sdk.Model.Capture.Document;
    /// <summary>
    /// Service interface for capture runtime service operations
    /// </summary>
    [ServiceContract(Name = "ICaptureRuntimeService", Namespace = "http://www.vendor.example/agility/services/sdk")]
    [ServiceKnownType(typeof(Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults))]
    [ServiceKnownType(typeof(Galtarix.CEBPM.ThinClient.DocumentServices.ValidationDataContainer))]
    public interface ICaptureRuntimeService
    {
        /// <summary>
        /// Field identity, base field and changes all travel as object, so their runtime types must
        /// be known to the serializer. This void form returns nothing, and a failure can reach the
        /// caller as a typed CustomExceptionDetail fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ConfirmField(string sessionId, CommonInfo commonInfo, String id, bool isFolder, object fieldIdentity, object baseField, object changes);

        /// <summary>
        /// Takes the same arguments as ConfirmField but returns an object. It needs its own name
        /// because C# cannot overload on return type alone, and a WCF contract cannot hold two
        /// operations with the same name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object ConfirmField2(string sessionId, CommonInfo commonInfo, String id, bool isFolder, object fieldIdentity, object baseField, object changes);

        /// <summary>
        /// ForceValidField and ForceValidField2 repeat the ConfirmField parameter list exactly and
        /// differ from each other only in their void versus object result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ForceValidField(String sessionId, CommonInfo commonInfo, String id, bool isFolder, object fieldIdentity, object baseField, object changes);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object ForceValidField2(String sessionId, CommonInfo commonInfo, String id, bool isFolder, object fieldIdentity, object baseField, object changes);

        /// <summary>
        /// The verify pair adds isVerified directly after isFolder. Both are bool, so swapping them
        /// at a call site compiles without complaint.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void VerifyField(String sessionId, CommonInfo commonInfo, String id, bool isFolder, bool isVerified, object fieldIdentity, object baseField, object changes);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object VerifyField2(String sessionId, CommonInfo commonInfo, String id, bool isFolder, bool isVerified, object fieldIdentity, object baseField, object changes);

        /// <summary>
        /// SaveChanges sends only the session, CommonInfo and the change object. SaveChanges2
        /// returns an object for the same input.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveChanges(String sessionId, CommonInfo commonInfo, object changes);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object SaveChanges2(String sessionId, CommonInfo commonInfo, object changes);

        /// <summary>
        /// Has the same three arguments as SaveChanges2 and also returns an object.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object GetPostValidationUpdates(String sessionId, CommonInfo commonInfo, object changes);

        /// <summary>
        /// Here batchEditResults comes before commonInfo, while GetPostBatchEditUpdates takes them
        /// in the other order. BatchEditResults is one of the registered known types, so an
        /// instance can be passed in this object parameter.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object GetUpdatedDocument(String sessionId, object batchEditResults, CommonInfo commonInfo, String id);

        /// <summary>
        /// The five string ids seen across the numbered operations appear here: source document and
        /// folder, destination document and folder, and parent folder. Single-id forms such as
        /// DeletePages take one documentId instead.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object GetPostBatchEditUpdates(String sessionId, CommonInfo commonInfo, object batchEditResults, String sourceDocumentId, String sourceFolderId, String destinationDocId, String destinationFolderId, String parentFolderId);

        /// <summary>
        /// Page indexes travel as object together with ReportingData. DeletePages2 replaces the
        /// single documentId with the five-id set.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object DeletePages(String sessionId, String documentId, object pageIndexes, CommonInfo commonInfo, ReportingData reportingData);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object DeletePages2(String sessionId, String sourceDocumentId, String sourceFolderId, String destinationDocId, String destinationFolderId, String parentFolderId, object pageIndexes, CommonInfo commonInfo, ReportingData reportingData);

        /// <summary>
        /// Unlike most operations here, the result is the typed CaptureInitializationData rather
        /// than object. activityType is a short, so only values from -32768 to 32767 can be sent.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureInitializationData LoadBatch(String sessionId, short activityType, JobActivityIdentity jobActivityIdentity, ProcessIdentity processIdentity);

        /// <summary>
        /// LoadBatch2 adds an availableVolume string, and LoadBatch3 adds a BatchSettings object
        /// instead. All three return CaptureInitializationData.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureInitializationData LoadBatch2(String sessionId, short activityType, JobActivityIdentity jobActivityIdentity, ProcessIdentity processIdentity, String availableVolume);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureInitializationData LoadBatch3(String sessionId, short activityType, JobActivityIdentity jobActivityIdentity, ProcessIdentity processIdentity, BatchSettings batchSettings);

        /// <summary>
        /// Batch state is sent as a JSON string plus a short sessionState. UnloadBatch2 takes the
        /// same four arguments and returns a string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnloadBatch(string sessionId, string batchId, string jsonData, short sessionState);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        String UnloadBatch2(string sessionId, string batchId, string jsonData, short sessionState);

        /// <summary>
        /// Has the same signature as UnloadBatch, so which of the two happens depends only on the
        /// operation called, not on the arguments.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CancelBatch(string sessionId, string batchId, string jsonData, short sessionState);

        /// <summary>
        /// Puts ReportingData before CommonInfo, the reverse of most operations here; RotatePages
        /// and MovePages share this order. A positional call with the two swapped would not
        /// compile, because their types differ.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object SplitDocument(string sessionId, ReportingData reportingData, CommonInfo commonInfo, string documentId, int pageIndex, object changeContainer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object SplitDocument2(string sessionId, ReportingData reportingData, CommonInfo commonInfo, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, int pageIndex, object changeContainer);

        /// <summary>
        /// Extends SplitDocument2 with a preserveDocumentType flag as its final argument.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object SplitDocument3(string sessionId, ReportingData reportingData, CommonInfo commonInfo, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, int pageIndex, object changeContainer, bool preserveDocumentType);

        /// <summary>
        /// Page images are passed as object together with a short rotationType. RotatePages2 swaps
        /// the documentId for the five-id set.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object RotatePages(String sessionId, ReportingData reportingData, String documentId, CommonInfo commonInfo, object pageImages, short rotationType, object changeContainer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object RotatePages2(String sessionId, ReportingData reportingData, String sourceDocumentId, String sourceFolderId, String destinationDocId, String destinationFolderId, String parentFolderId, CommonInfo commonInfo, object pageImages, short rotationType, object changeContainer);

        /// <summary>
        /// Drops ReportingData and adds renditionName. It has no FaultContract attribute, so no
        /// typed CustomExceptionDetail fault is declared for it in the contract.
        /// </summary>
        [OperationContract]
        object RotatePages3(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, CommonInfo commonInfo, object pageImages, short rotationType, object changeContainer, string renditionName);

        /// <summary>
        /// Adds preserveOcrData after renditionName and likewise declares no fault contract. The
        /// SuppressMessage attribute affects only code analysis and leaves the service contract
        /// unchanged.
        /// </summary>
        [OperationContract]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Code analysys dictionary does not know 'OCR'")]
        object RotatePages4(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, CommonInfo commonInfo, object pageImages, short rotationType, object changeContainer, string renditionName, bool preserveOcrData);

        /// <summary>
        /// Sends the page indexes as object with an int insertIndex and the destination document
        /// id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object MovePages(String sessionId, ReportingData reportingData, CommonInfo commonInfo, String documentId, String destinationDocId, object pageIndexes, int insertIndex, object changeContainer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object MovePages2(String sessionId, ReportingData reportingData, CommonInfo commonInfo, String sourceDocumentId, String sourceFolderId, String destinationDocId, String destinationFolderId, String parentFolderId, object pageIndexes, int insertIndex, object changeContainer);

        /// <summary>
        /// DeleteFolder and DeleteDocument take CommonInfo, ReportingData, one id and a change
        /// container, and return object. Their numbered forms take the five-id set instead of the
        /// single id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object DeleteFolder(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string folderId, object changeContainer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object DeleteFolder2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, object changeContainer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object DeleteDocument(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string documentId, object changeContainer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object DeleteDocument2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, object changeContainer);

        /// <summary>
        /// Document ids arrive as one object-typed collection rather than a single string, so
        /// several documents are handled in one call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object DeleteDocuments(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object documentIds, object changeContainer);

        /// <summary>
        /// RejectDocuments adds a reason string. UnrejectDocuments takes the same arguments without
        /// it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object RejectDocuments(String sessionId, CommonInfo commonInfo, ReportingData reportingData, object documentIds, string reason, object changeContainer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object UnrejectDocuments(String sessionId, CommonInfo commonInfo, ReportingData reportingData, object documentIds, object changeContainer);

        /// <summary>
        /// CreateFolder and CreateFolder2 take no change container, unlike most editing operations
        /// in this contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object CreateFolder(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string folderId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object CreateFolder2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId);

        /// <summary>
        /// MoveFolder sends a folder id, a destination folder id and an int insertIndex.
        /// MoveFolder2 replaces the two ids with the five-id set and keeps insertIndex.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object MoveFolder(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string folderId, string destinationFolderId, int insertIndex);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object MoveFolder2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, int insertIndex);

        /// <summary>
        /// documentTypeVersion is a double, so a version such as 2.1 is sent as a floating-point
        /// value. The ids come first, followed by the type id and version, then changeContainer,
        /// CommonInfo and ReportingData.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object ChangeDocumentType(string sessionId, String documentId, String documentTypeId, double documentTypeVersion, object changeContainer, CommonInfo commonInfo, ReportingData reportingData);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object ChangeDocumentType2(string sessionId, String sourceDocumentId, String sourceFolderId, String destinationDocId, String destinationFolderId, String parentFolderId, String documentTypeId, double documentTypeVersion, object changeContainer, CommonInfo commonInfo, ReportingData reportingData);

        /// <summary>
        /// Uses the ChangeDocumentType layout without the type id and version.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object ConfirmDocumentType(string sessionId, String documentId, object changeContainer, CommonInfo commonInfo, ReportingData reportingData);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object ConfirmDocumentType2(string sessionId, String sourceDocumentId, String sourceFolderId, String destinationDocId, String destinationFolderId, String parentFolderId, object changeContainer, CommonInfo commonInfo, ReportingData reportingData);

        /// <summary>
        /// The problem operations form override and restore pairs for documents and folders, each
        /// with a single-id form and a five-id form, and none of them takes a change container.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object OverrideDocumentProblem(string sessionId, String documentId, CommonInfo commonInfo, ReportingData reportingData);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object OverrideDocumentProblem2(string sessionId, String sourceDocumentId, String sourceFolderId, String destinationDocId, String destinationFolderId, String parentFolderId, CommonInfo commonInfo, ReportingData reportingData);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object RestoreDocumentProblem(string sessionId, String documentId, CommonInfo commonInfo, ReportingData reportingData
            );

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object RestoreDocumentProblem2(string sessionId, String sourceDocumentId, String sourceFolderId, String destinationDocId, String destinationFolderId, String parentFolderId, CommonInfo commonInfo, ReportingData reportingData);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object OverrideFolderProblem(string sessionId, String folderId, CommonInfo commonInfo, ReportingData reportingData);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object OverrideFolderProblem2(string sessionId, String sourceDocumentId, String sourceFolderId, String destinationDocId, String destinationFolderId, String parentFolderId, CommonInfo commonInfo, ReportingData reportingData);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object RestoreFolderProblem(string sessionId, String folderId, CommonInfo commonInfo, ReportingData reportingData);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object RestoreFolderProblem2(string sessionId, String sourceDocumentId, String sourceFolderId, String destinationDocId, String destinationFolderId, String parentFolderId, CommonInfo commonInfo, ReportingData reportingData);

        /// <summary>
        /// MoveDocument sends a destination folder id with an int insertIndex and a change
        /// container. MoveDocument2 uses the five-id set plus insertIndex.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object MoveDocument(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string documentId, string destinationFolderId, int insertIndex, object changeContainer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object MoveDocument2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, int insertIndex, object changeContainer);

        /// <summary>
        /// Names a sheet by sheetId in addition to the document id. The SuppressMessage attribute
        /// only silences a naming rule.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "This is the appropriate name")]
        object SwapFrontAndBackSides(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string documentId, string sheetId, object changeContainer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "This is the appropriate name")]
        object SwapFrontAndBackSides2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, string sheetId, object changeContainer);

        /// <summary>
        /// CaptureTableInsertRow and CaptureTableInsertRow2 have identical parameter lists. Only
        /// InsertRow3 adds columnDefinitions, passed as object.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object CaptureTableInsertRow(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object fieldIdentity, int rowIndex, string id, object changeContainer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object CaptureTableInsertRow2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object fieldIdentity, int rowIndex, string id, object changeContainer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object CaptureTableInsertRow3(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object fieldIdentity, int rowIndex, string id, object changeContainer, object columnDefinitions);

        /// <summary>
        /// The populated-row operations send row data as object together with the document id.
        /// CaptureTableInsertPopulatedRow2 repeats this signature exactly.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object CaptureTableInsertPopulatedRow(String sessionId, CommonInfo commonInfo, ReportingData reportingData, String documentId, object fieldIdentity, object data, object changeContainer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object CaptureTableInsertPopulatedRow2(String sessionId, CommonInfo commonInfo, ReportingData reportingData, String documentId, object fieldIdentity, object data, object changeContainer);

        /// <summary>
        /// Adds a replace flag before the change container, alongside the object-typed row data.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object CaptureTableAddPopulatedRows(String sessionId, CommonInfo commonInfo, ReportingData reportingData, String documentId, object fieldIdentity, object data, bool replace, object changeContainer);

        /// <summary>
        /// Rows to delete are passed as object. CaptureTableDeleteRow2 has the same parameter list.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object CaptureTableDeleteRow(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object fieldIdentity, string id, object rows, object changeContainer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object CaptureTableDeleteRow2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object fieldIdentity, string id, object rows, object changeContainer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object CaptureTableInterpolate(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object fieldIdentity, int rowIndex, string id, object changeContainer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object CaptureTableInterpolate2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object fieldIdentity, int rowIndex, string id, object changeContainer);

        /// <summary>
        /// Adds an int endRow after rowIndex, so the call carries a start row and an end row
        /// instead of the single rowIndex used by the first two forms.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object CaptureTableInterpolate3(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object fieldIdentity, int rowIndex, int endRow, string id, object changeContainer);

        /// <summary>
        /// File content arrives as a base64 string with its MIME type, and the updated CaptureInfo
        /// comes back. Base64 uses 4 characters for every 3 bytes, so a 3 MB file becomes a 4 MB
        /// string in the message.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureInfo CreateDocumentUsingStream(string sessionId, string base64, string mimeType, CaptureInfo captureInfo);

        /// <summary>
        /// The Document return type resolves through the using alias at the top of the namespace to
        /// the Capture model's Document.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Document GetDocument(string sessionId, string documentId, CommonInfo commonInfo);

        /// <summary>
        /// MergeDocument merges one document id into another. MergeDocuments takes an object-typed
        /// collection of ids instead.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object MergeDocument(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string fromDocumentId, string toDocumentId, object changeContainer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object MergeDocuments(string sessionId, CommonInfo commonInfo, ReportingData reportingData, object documentIds, object changeContainer);

        /// <summary>
        /// The numbered merge forms use only part of the five-id set: source document, destination
        /// document and parent folder here, and source document, parent folder and the id
        /// collection in MergeDocuments2.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object MergeDocument2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, string sourceDocumentId, string destinationDocId, String parentFolderId, object changeContainer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object MergeDocuments2(string sessionId, CommonInfo commonInfo, ReportingData reportingData, String sourceDocumentId, String parentFolderId, object documentIds, object changeContainer);

        /// <summary>
        /// DeletePage and MovePage take a CaptureInfo rather than CommonInfo. DeletePage returns
        /// nothing, while MovePage returns a CaptureInfo.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeletePage(String sessionId, CaptureInfo captureInfo, string documentId, int pageIndex);

        /// <summary>
        /// Declares no FaultContract, so no typed CustomExceptionDetail fault is part of this
        /// operation's contract.
        /// </summary>
        [OperationContract]
        CaptureInfo MovePage(string sessionId, CaptureInfo captureInfo, string sourceDocumentId, string destinationDocId, int pageIndex, int insertIndex);

        /// <summary>
        /// Takes page indexes as object and a reason string. Unlike RejectDocuments, it carries no
        /// ReportingData.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object RejectPages(string sessionId, CommonInfo commonInfo, string documentId, object pageIndexes, string reason, object changeContainer);

        [OperationContract]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Unreject", Justification = "needed")]
        [FaultContract(typeof(CustomExceptionDetail))]
        object UnrejectPages(string sessionId, CommonInfo commonInfo, string documentId, object pageIndexes, object changeContainer);

        /// <summary>
        /// Takes only the session and a profile id string, with no CommonInfo, and returns the
        /// typed WccInitializationData.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704", Justification = "WCC stands for WebCapture Control here")]
        WccInitializationData GetWccInitializationData(string sessionId, string scanVrsProfileId);
    }
}
