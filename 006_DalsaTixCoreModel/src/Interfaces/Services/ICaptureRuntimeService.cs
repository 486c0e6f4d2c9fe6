/*
 * Declares the WCF service contract a client calls to work on a capture batch: loading, unloading
 * and cancelling it, confirming, verifying and saving field values, restructuring documents,
 * folders and pages, editing table rows, importing content and fetching setup data for the web
 * capture control. Every operation takes a session id as its first argument, and every one except
 * MovePage declares CustomExceptionDetail as its typed fault. Many operations come in numbered
 * variants that widen the parameter list, usually by replacing one document or folder id with a
 * group of source, destination and parent ids, or by appending a flag. Most edit operations take
 * and return untyped object values, so this contract does not fix the concrete payload shapes.
 */
using System.ServiceModel;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Integration.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Interfaces.Services
{
  /// <summary>
  /// Only members carrying OperationContract are exposed through this contract. WCF requires each
  /// operation name in a contract to be unique, so a new variant needs a distinct method name, as
  /// the numbered ones have, or an explicit OperationContract Name; a plain overload will not work.
  /// Parameter names become message element names by default, so renaming a parameter changes the
  /// wire format for existing clients.
  /// </summary>
  [ServiceContract]
  public interface ICaptureRuntimeService
  {
    #region Field actions

    /// <summary>
    /// Returns void but is not marked IsOneWay, so the call is still request-reply: the caller
    /// blocks until the service finishes and can receive a CustomExceptionDetail fault.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(CustomExceptionDetail))]
    void ConfirmField(
      string sessionId,
      CommonInfo coreCommonInfo,
      string id,
      bool isFolder,
      object fieldIdentity,
      object baseField,
      object changes);

    /// <summary>
    /// Takes exactly the same arguments as ConfirmField, in the same order, but returns an object
    /// instead of void; the empty parentheses on OperationContract mean the same as the bare
    /// attribute.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object ConfirmField2(
      string sessionId,
      CommonInfo coreCommonInfo,
      string id,
      bool isFolder,
      object fieldIdentity,
      object baseField,
      object changes);

    /// <summary>
    /// Shares its full parameter list with ConfirmField, so only the operation name tells the
    /// service which action is requested.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    void ForceValidField(
      string sessionId,
      CommonInfo coreCommonInfo,
      string id,
      bool isFolder,
      object fieldIdentity,
      object baseField,
      object changes);

    /// <summary>
    /// Object-returning counterpart of ForceValidField with an identical parameter list, matching
    /// the ConfirmField and ConfirmField2 pair.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object ForceValidField2(
      string sessionId,
      CommonInfo coreCommonInfo,
      string id,
      bool isFolder,
      object fieldIdentity,
      object baseField,
      object changes);


    /// <summary>
    /// Adds a bool isVerified between isFolder and fieldIdentity; parameters are written into the
    /// message body in declaration order, so inserting one shifts the layout that clients built
    /// against the old order expect.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    void VerifyField(
      string sessionId,
      CommonInfo coreCommonInfo,
      string id,
      bool isFolder,
      bool isVerified,
      object fieldIdentity,
      object baseField,
      object changes);

    /// <summary>
    /// Same arguments as VerifyField, including isVerified, but returns an object rather than void.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object VerifyField2(
      string sessionId,
      CommonInfo coreCommonInfo,
      string id,
      bool isFolder,
      bool isVerified,
      object fieldIdentity,
      object baseField,
      object changes);

    /// <summary>
    /// Carries no document or field id of its own, only the session, the common info and an untyped
    /// changes object.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    void SaveChanges(
      string sessionId,
      CommonInfo coreCommonInfo,
      object changes);

    /// <summary>
    /// Object-returning form of SaveChanges with identical arguments.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object SaveChanges2(
      string sessionId,
      CommonInfo coreCommonInfo,
      object changes);

    /// <summary>
    /// Has the same parameter list and return type as SaveChanges2; only the operation name
    /// distinguishes the two on the wire.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(CustomExceptionDetail))]
    object GetPostValidationUpdates(
      string sessionId,
      CommonInfo coreCommonInfo,
      object changes);

    /// <summary>
    /// Unlike most operations here, takes batchEditResults before coreCommonInfo, so callers must
    /// not assume the common info always comes second.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(CustomExceptionDetail))]
    object GetUpdatedDocument(
      string sessionId,
      object batchEditResults,
      CommonInfo coreCommonInfo,
      string id);

    /// <summary>
    /// Takes the same five-id group that the numbered variants below use (source document and
    /// folder, destination document and folder, parent folder), together with batchEditResults.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(CustomExceptionDetail))]
    object GetPostBatchEditUpdates(
      string sessionId,
      CommonInfo coreCommonInfo,
      object batchEditResults,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId);

    /// <summary>
    /// Page positions travel as an untyped pageIndexes object alongside a single documentId, and
    /// reportingData comes last, after the common info.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object DeletePages(
      string sessionId,
      string documentId,
      object pageIndexes,
      CommonInfo commonInfo,
      ReportingData reportingData);

    /// <summary>
    /// Replaces the single documentId of DeletePages with the five-id group and places pageIndexes
    /// after it; commonInfo and reportingData stay at the end in the same order.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object DeletePages2(
      string sessionId,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      object pageIndexes,
      CommonInfo coreCommonInfo,
      ReportingData reportingData);

    /// <summary>
    /// Returns typed CaptureInitializationData rather than an untyped object; the activity type is
    /// a short code and the available volume a string, and the contract sets no range for either.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    CaptureInitializationData LoadBatch(
      string sessionId,
      short activityType,
      JobActivityIdentity jobActivityIdentity,
      ProcessIdentity processIdentity,
      string availableVolume);

    /// <summary>
    /// Differs from LoadBatch only in its last argument: a typed BatchSettings takes the place of
    /// the availableVolume string, and the return type is the same.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    CaptureInitializationData InternalLoadBatch(
      string sessionId,
      short activityType,
      JobActivityIdentity jobActivityIdentity,
      ProcessIdentity processIdentity,
      BatchSettings batchSettings);

    /// <summary>
    /// Names the batch directly by batchId rather than through common info, passes extra data as a
    /// JSON string along with a short session state code, and returns a string.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(CustomExceptionDetail))]
    string UnloadBatch(string sessionId, string batchId, string jsonData, short sessionState);

    /// <summary>
    /// Has the same four arguments as UnloadBatch but returns void; without IsOneWay the caller
    /// still waits for completion and can receive a fault.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]      
    void CancelBatch(
      string sessionId,
      string batchId,
      string jsonData,
      short sessionState);

    /// <summary>
    /// Splits at a single int pageIndex in the document named by documentId; reportingData comes
    /// before coreCommonInfo here, the reverse of the order DeletePages uses.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object SplitDocument(
      string sessionId,
      ReportingData reportingData,
      CommonInfo coreCommonInfo,
      string documentId,
      int pageIndex,
      object changeContainer);

    /// <summary>
    /// Five-id form of SplitDocument; pageIndex and changeContainer keep their relative order after
    /// the id group.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object SplitDocument2(
      string sessionId,
      ReportingData reportingData,
      CommonInfo coreCommonInfo,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      int pageIndex,
      object changeContainer);

    /// <summary>
    /// Same arguments as SplitDocument2 plus a trailing preserveDocumentType flag, so every earlier
    /// argument keeps its position.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(CustomExceptionDetail))]
    object SplitDocument3(
      string sessionId,
      ReportingData reportingData,
      CommonInfo commonInfo,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      int pageIndex,
      object changeContainer,
      bool preserveDocumentType);

    /// <summary>
    /// Takes both a source documentId and a destinationDocId, several page indexes and one
    /// insertIndex, so a single call names a set of pages, a target document and a position in it.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object MovePages(
      string sessionId,
      ReportingData reportingData,
      CommonInfo coreCommonInfo,
      string documentId,
      string destinationDocId,
      object pageIndexes,
      int insertIndex,
      object changeContainer);

    /// <summary>
    /// Five-id form of MovePages; pageIndexes, insertIndex and changeContainer follow the id group
    /// in that order.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object MovePages2(
      string sessionId,
      ReportingData reportingData,
      CommonInfo coreCommonInfo,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      object pageIndexes,
      int insertIndex,
      object changeContainer);

    /// <summary>
    /// Pages are passed as an untyped pageImages object rather than as indexes, and rotationType is
    /// a short code whose values the contract does not constrain.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object RotatePages(
      string sessionId,
      string documentId,
      CommonInfo coreCommonInfo,
      object pageImages,
      short rotationType,
      object changeContainer);

    /// <summary>
    /// Five-id form of RotatePages that also appends renditionName after changeContainer.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object RotatePages2(
      string sessionId,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      CommonInfo coreCommonInfo,
      object pageImages,
      short rotationType,
      object changeContainer,
      string renditionName);

    /// <summary>
    /// Extends RotatePages2 with a trailing preserveOcrData flag; the SuppressMessage attribute
    /// only silences a code-analysis spelling rule and does not affect the service contract.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Code analysys dictionary does not know 'OCR'")]
    object RotatePages3(
      string sessionId,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      CommonInfo coreCommonInfo,
      object pageImages,
      short rotationType,
      object changeContainer,
      string renditionName,
      bool preserveOcrData);

    /// <summary>
    /// Folder operations put commonInfo before reportingData, the opposite of SplitDocument; the
    /// folder is named by folderId and changeContainer comes last.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object DeleteFolder(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string folderId,
      object changeContainer);

    /// <summary>
    /// Five-id form of DeleteFolder; changeContainer stays the last argument.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object DeleteFolder2(
      string sessionId,
      CommonInfo coreCommonInfo,
      ReportingData reportingData,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      object changeContainer);

    /// <summary>
    /// Same shape as DeleteFolder, with a documentId where the folder id was.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object DeleteDocument(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string documentId,
      object changeContainer);

    /// <summary>
    /// Five-id form of DeleteDocument, with parameters identical in type and order to
    /// DeleteFolder2.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object DeleteDocument2(
      string sessionId,
      CommonInfo coreCommonInfo,
      ReportingData reportingData,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      object changeContainer);

    /// <summary>
    /// Handles several documents in one call through an untyped documentIds object; this operation
    /// has no numbered five-id variant.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object DeleteDocuments(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      object documentIds,
      object changeContainer);

    /// <summary>
    /// Like DeleteDocuments, but inserts a reason string before changeContainer.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object RejectDocuments(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      object documentIds,
      string reason,
      object changeContainer);

    /// <summary>
    /// Takes the same arguments as DeleteDocuments, with no reason.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object UnrejectDocuments(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      object documentIds,
      object changeContainer);

    /// <summary>
    /// Unlike the other folder edits, takes no changeContainer: only the session, common and
    /// reporting data, and the folder id.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object CreateFolder(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string folderId);

    /// <summary>
    /// Five-id form of CreateFolder, also without a changeContainer.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object CreateFolder2(
      string sessionId,
      CommonInfo coreCommonInfo,
      ReportingData reportingData,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId);

    /// <summary>
    /// Names the folder, the destination folder and an insertIndex, with no changeContainer.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object MoveFolder(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string folderId,
      string destinationFolderId,
      int insertIndex);

    /// <summary>
    /// Five-id form of MoveFolder; destinationFolderId now sits inside the id group, and
    /// insertIndex stays last.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object MoveFolder2(
      string sessionId,
      CommonInfo coreCommonInfo,
      ReportingData reportingData,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      int insertIndex);

    /// <summary>
    /// Unlike MoveFolder, also takes a changeContainer after insertIndex.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object MoveDocument(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string documentId,
      string destinationFolderId,
      int insertIndex,
      object changeContainer);

    /// <summary>
    /// Five-id form of MoveDocument; its reporting parameter is named coreReportingData, and since
    /// parameter names become message element names, clients must send that name rather than
    /// reportingData.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object MoveDocument2(
      string sessionId,
      CommonInfo coreCommonInfo,
      ReportingData coreReportingData,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      int insertIndex,
      object changeContainer);

    /// <summary>
    /// The new type is given as a string id plus a double version, and changeContainer comes before
    /// commonInfo and reportingData, unlike the folder operations.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object ChangeDocumentType(
      string sessionId,
      string documentId,
      string documentTypeId,
      double documentTypeVersion,
      object changeContainer,
      CommonInfo commonInfo,
      ReportingData reportingData);

    /// <summary>
    /// Five-id form of ChangeDocumentType, with the type id and version following the id group.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object ChangeDocumentType2(
      string sessionId,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      string documentTypeId,
      double documentTypeVersion,
      object changeContainer,
      CommonInfo coreCommonInfo,
      ReportingData reportingData);

    /// <summary>
    /// Same argument order as ChangeDocumentType, minus the type id and version.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object ConfirmDocumentType(
      string sessionId,
      string documentId,
      object changeContainer,
      CommonInfo commonInfo,
      ReportingData reportingData);

    /// <summary>
    /// Five-id form of ConfirmDocumentType, keeping changeContainer ahead of the common and
    /// reporting data.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object ConfirmDocumentType2(
      string sessionId,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      object changeContainer,
      CommonInfo coreCommonInfo,
      ReportingData reportingData);

    /// <summary>
    /// Takes no changeContainer, only the document id, common info and reporting data.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object OverrideDocumentProblem(
      string sessionId,
      string documentId,
      CommonInfo commonInfo,
      ReportingData reportingData);

    /// <summary>
    /// Five-id form of OverrideDocumentProblem.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object OverrideDocumentProblem2(
      string sessionId,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      CommonInfo coreCommonInfo,
      ReportingData reportingData);

    /// <summary>
    /// Has the same arguments as OverrideDocumentProblem, so only the operation name tells the
    /// service which of the two actions is requested.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object RestoreDocumentProblem(
      string sessionId,
      string documentId,
      CommonInfo commonInfo,
      ReportingData reportingData);

    /// <summary>
    /// Five-id form of RestoreDocumentProblem, identical in parameters to OverrideDocumentProblem2.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object RestoreDocumentProblem2(
      string sessionId,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      CommonInfo coreCommonInfo,
      ReportingData reportingData);

    /// <summary>
    /// Folder counterpart of OverrideDocumentProblem, with a folderId in the same position.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object OverrideFolderProblem(
      string sessionId,
      string folderId,
      CommonInfo commonInfo,
      ReportingData reportingData);

    /// <summary>
    /// Five-id form of OverrideFolderProblem; its parameters match OverrideDocumentProblem2
    /// exactly.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object OverrideFolderProblem2(
      string sessionId,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      CommonInfo coreCommonInfo,
      ReportingData reportingData);

    /// <summary>
    /// Same arguments as OverrideFolderProblem; the operation name alone separates the two.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object RestoreFolderProblem(
      string sessionId,
      string folderId,
      CommonInfo commonInfo,
      ReportingData reportingData);

    /// <summary>
    /// Five-id form of RestoreFolderProblem.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object RestoreFolderProblem2(
      string sessionId,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      CommonInfo coreCommonInfo,
      ReportingData reportingData);

    /// <summary>
    /// Names a document and a sheetId within the call; the SuppressMessage attribute only silences
    /// a casing rule in code analysis.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "This is the appropriate name")]
    object SwapFrontAndBackSides(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string documentId,
      string sheetId,
      object changeContainer);

    /// <summary>
    /// Five-id form of SwapFrontAndBackSides; sheetId and changeContainer follow the id group.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "This is the appropriate name")]
    object SwapFrontAndBackSides2(
      string sessionId,
      CommonInfo coreCommonInfo,
      ReportingData reportingData,
      string sourceDocumentId,
      string sourceFolderId,
      string destinationDocId,
      string destinationFolderId,
      string parentFolderId,
      string sheetId,
      object changeContainer);

    /// <summary>
    /// Addresses a table by fieldIdentity and a row by int rowIndex, with id placed after the row
    /// index rather than before the field.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object CaptureTableInsertRow(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      object fieldIdentity,
      int rowIndex,
      string id,
      object changeContainer);

    /// <summary>
    /// Has exactly the same parameters as CaptureTableInsertRow; the two differ only by operation
    /// name, as do the first two interpolate operations.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object CaptureTableInsertRow2(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      object fieldIdentity,
      int rowIndex,
      string id,
      object changeContainer);

    /// <summary>
    /// Appends a columnDefinitions object to the CaptureTableInsertRow2 parameter list.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object CaptureTableInsertRow3(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      object fieldIdentity,
      int rowIndex,
      string id,
      object changeContainer,
      object columnDefinitions);

    /// <summary>
    /// Takes a documentId ahead of fieldIdentity and the row content as an untyped data object, but
    /// no row index.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object CaptureTableInsertPopulatedRow(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string documentId,
      object fieldIdentity,
      object data,
      object changeContainer);

    /// <summary>
    /// Same parameters, in the same order, as CaptureTableInsertPopulatedRow.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object CaptureTableInsertPopulatedRow2(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string documentId,
      object fieldIdentity,
      object data,
      object changeContainer);

    /// <summary>
    /// Adds a replace flag before changeContainer to the populated-row parameters, with data
    /// holding several rows.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object CaptureTableAddPopulatedRows(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string documentId,
      object fieldIdentity,
      object data,
      bool replace,
      object changeContainer);

    /// <summary>
    /// Rows to delete travel as an untyped rows object; id, rows and changeContainer share one
    /// source line but are ordinary separate parameters.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object CaptureTableDeleteRow(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      object fieldIdentity,
      string id, object rows, object changeContainer);

    /// <summary>
    /// Same parameters, in the same order, as CaptureTableDeleteRow.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object CaptureTableDeleteRow2(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      object fieldIdentity,
      string id,
      object rows,
      object changeContainer);

    /// <summary>
    /// Takes a single rowIndex, with id following it as in the insert operations.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object CaptureTableInterpolate(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      object fieldIdentity,
      int rowIndex,
      string id,
      object changeContainer);

    /// <summary>
    /// Identical in parameters to CaptureTableInterpolate.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object CaptureTableInterpolate2(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      object fieldIdentity,
      int rowIndex,
      string id,
      object changeContainer);

    /// <summary>
    /// Adds an int endRow after rowIndex, so the call carries both a start and an end row.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object CaptureTableInterpolate3(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      object fieldIdentity,
      int rowIndex,
      int endRow,
      string id,
      object changeContainer);

    #endregion

    #region Import

    /// <summary>
    /// Receives the content as a base64 string rather than a stream, so the text is about four
    /// thirds the size of the data: 300 KB of content arrives as roughly 400 KB of characters.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    CaptureInfo CreateDocumentUsingStream(
      string sessionId,
      string base64,  
      string mimeType,
      CaptureInfo captureInfo);

    /// <summary>
    /// Takes a MemoryStream beside other parameters, so this is not the single-Stream-body form
    /// that WCF streams, and the content travels buffered inside the message.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    CaptureInfo CreateDocumentUsingMemoryStream(
      string sessionId,
      System.IO.MemoryStream stream,
      string mimeType,
      CaptureInfo captureInfo);

    /// <summary>
    /// Same as CreateDocumentUsingMemoryStream but uses BatchInfo instead of CaptureInfo for both
    /// the argument and the result.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    BatchInfo CreateDocumentUsingStreamWithBatchId(
      string sessionId,
      System.IO.MemoryStream stream,
      string mimeType,
      BatchInfo batchInfo);

    /// <summary>
    /// Returns the fully qualified Capture.Document type, the only operation here that hands back a
    /// typed document.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    DalsaTix.Core.Model.Capture.Document GetDocument(
      string sessionId,
      string documentId,
      CommonInfo coreCommonInfo);

    /// <summary>
    /// Names one document to merge from and one to merge into.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object MergeDocument(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string fromDocumentId,
      string toDocumentId,
      object changeContainer);

    /// <summary>
    /// Takes the documents as an untyped documentIds object instead of a from/to pair.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object MergeDocuments(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      object documentIds,
      object changeContainer);

    /// <summary>
    /// Uses a reduced id set of source document, destination document and parent folder, without
    /// the two folder ids the other numbered variants take.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object MergeDocument2(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string sourceDocumentId,
      string destinationDocId,
      string parentFolderId,
      object changeContainer);

    /// <summary>
    /// Adds a sourceDocumentId and parentFolderId ahead of documentIds.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object MergeDocuments2(
      string sessionId,
      CommonInfo commonInfo,
      ReportingData reportingData,
      string sourceDocumentId,
      string parentFolderId,
      object documentIds,
      object changeContainer);

    /// <summary>
    /// Works with a CaptureInfo and a single int pageIndex instead of common info and a change
    /// container, and returns void.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    void DeletePage(
      string sessionId,
      CaptureInfo captureInfo,
      string documentId,
      int pageIndex);

    /// <summary>
    /// The only operation in the contract without a FaultContract, so CustomExceptionDetail is not
    /// among its declared faults; it returns a CaptureInfo.
    /// </summary>
    [OperationContract()]
    CaptureInfo MovePage(
      string sessionId,
      CaptureInfo captureInfo,
      string sourceDocumentId,
      string destinationDocId,
      int pageIndex,
      int insertIndex);

    /// <summary>
    /// Takes no reportingData, unlike RejectDocuments, and the reason string comes before
    /// changeContainer.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    object RejectPages(
      string sessionId,
      CommonInfo commonInfo,
      string documentId,
      object pageIndexes,
      string reason,
      object changeContainer);

    /// <summary>
    /// Same arguments as RejectPages without the reason; the SuppressMessage attribute only affects
    /// code analysis.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Unreject", Justification = "needed")]
    object UnrejectPages(
      string sessionId,
      CommonInfo commonInfo,
      string documentId,
      object pageIndexes,
      object changeContainer);

    #endregion

    #region WCC Support (Web Capture Control)

    /// <summary>
    /// Needs only the session id and a profile id string, and returns typed WccInitializationData.
    /// </summary>
    [OperationContract()]
    [FaultContract(typeof(CustomExceptionDetail))]
    [SuppressMessage("Microsoft.Naming", "CA1704", Justification = "WCC stands for WebCapture Control here")]
    WccInitializationData GetWccInitializationData(
      string sessionId,
      string scanVrsProfileId);

    #endregion
  }
}
