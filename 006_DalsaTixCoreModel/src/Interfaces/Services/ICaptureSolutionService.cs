using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.CaptureSolutions.Classification;
using DalsaTix.Core.Model.CaptureSolutions.Extraction;
using DalsaTix.Core.Model.CaptureSolutions.Validation;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Integration.Common.ErrorHandling;
using System.IO;
using System.ServiceModel;
using DocumentType = DalsaTix.Core.Model.CaptureSolutions.DocumentType;
using DocumentTypeCollection = DalsaTix.Core.Model.CaptureSolutions.DocumentTypeCollection;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    ///<summary>
    ///	Interface defining service operations for capture solutions
    ///</summary>
    [ServiceContract]
    public interface ICaptureSolutionService
    {
        /// <summary>
        /// Returns details of a capture solution.
        /// If the CaptureSolutionId is not provided, retrieves the latest version of the capture solution.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="identity">CaptureSolutionIdentity, capture solution identifier</param>
        /// <param name="isImport">If this method is being called from an import</param>
        /// <returns>Returns details of a capture solution.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        CaptureSolution GetCaptureSolution(string sessionId, CaptureSolutionIdentity identity, bool isImport);

        /// <summary>
        /// Returns a list of capture solutions including all versions.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="captureSolutionFilter">Filter used to specify which categories to search for capture solutions in.
        /// Null will return all capture solutions. Include filter will return any capture solutions in an included category.
        /// Exlude filter will be applied before include filter</param>
        /// <returns>Returns a list of capture solutions including all versions.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        CaptureSolutionSummaryCollection GetCaptureSolutions(string sessionId, CaptureSolutionFilter captureSolutionFilter);

        /// <summary>
        /// Saves a capture solution to the database
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="captureSolution">CaptureSolution, Capture solution to save</param>
        /// <param name="isImport">Whether the capture solution is being imported. Pass true if processing is being done in import.</param>
        /// <returns>CaptureSolutionSummary - the saved capture solution</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        CaptureSolutionSummary SaveCaptureSolution(string sessionId, CaptureSolution captureSolution, bool isImport);

        /// <summary>
        /// Creates a ZIP file for a folder
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="folderId">The folder id of the files to zip</param>
        /// <returns>AssetIdentity, Identifier of ZIP file created. To get the download URL use METHOD</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        AssetIdentity CreateExportZip(string sessionId, string folderId);

        /// <summary>
        /// Creates a ZIP file for a folder with Serial Number Details
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="exportZipInput">The input parameters for creating a ZIP file for a folder</param>
        /// <returns>AssetIdentity, Identifier of ZIP file created. To get the download URL use GetAssetUrl</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        AssetIdentity CreateExportZip2(string sessionId, ExportZipInput exportZipInput);

        /// <summary>
        /// Publishes a capture solution
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="captureSolutionIdentity">CaptureSolutionIdentity, capture solution identifier</param>
        /// <param name="solution">The capture solution</param>
        /// <returns>CaptureSolutionPublishResult</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        CaptureSolutionPublishResult PublishCaptureSolution(string sessionId, CaptureSolutionIdentity captureSolutionIdentity, CaptureSolution solution);

        /// <summary>
        /// Deletes a capture solution
        /// If deleteAllVersions is true, deletes all the versions of capture solution 
        /// Otherwise only the latest version is removed
        /// Also, if deleteArtefacts is true, it updates all the categories having capture solution as a non-existent artefact
        /// If no non-existent artefacts exist, category is deleted
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="captureSolutionIdentity">CaptureSolutionIdentity, capture solution identifier</param>
        /// <param name="deleteAllVersions">Boolean, Whether to delete all versions or just the latest version. Pass true to delete all versions.</param>
        /// <param name="deleteArtefacts">Boolean, Whether to delete category artefacts of the non-existent artefacts</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void DeleteCaptureSolution(string sessionId, CaptureSolutionIdentity captureSolutionIdentity, bool deleteAllVersions, bool deleteArtefacts);

        /// <summary>
        /// This method is used to check if the requested capture solution exists and lock it if nobody else had it
        /// locked. All modification operations for a capture solution must be performed by 
        /// first locking the capture solution, performing the modification,
        /// and then unlocking the capture solution.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="identity">The capture solution identity of the capture solution to be locked (See CaptureSolution.CaptureSolutionIdentity)</param>
        /// <exception cref="ResourceNotFoundException">Requested capture solution doesn't exist in db</exception>
        /// <exception cref="CaptureSolutionLockedException">If requested capture solution is locked by another user</exception>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void LockCaptureSolution(string sessionId, CaptureSolutionIdentity identity);

        /// <summary>
        /// This method is used to check if the requested capture solution exists and unlock it if we had it
        /// locked. Should be called after doing modification to a capture solution
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="identity">The capture solution identity of the capture solution to be unlocked (See CaptureSolution.CaptureSolutionIdentity)</param>
        /// <exception cref="ResourceNotFoundException">Requested capture solution doesn't exist in db</exception>
        /// <exception cref="CaptureSolutionNotLockedException">If requested capture solution is not locked by anybody</exception>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UnlockCaptureSolution(string sessionId, CaptureSolutionIdentity identity);

        /// <summary>
        /// Unlocks a capture solution without checking who it is locked by.
        /// This should only be used in cases where there is no other option.
        /// The system will wait 3 minutes after an import before unlocking the capture solution.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="identity">The capture solution identity of the capture solution to be force unlocked (See CaptureSolution.CaptureSolutionIdentity)</param>
        /// <exception cref="ResourceNotFoundException">Requested capture solution doesn't exist in db</exception>
        /// <exception cref="CaptureSolutionNotLockedException">If requested capture solution is not locked by anybody</exception>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void ForceUnlockCaptureSolution(string sessionId, CaptureSolutionIdentity identity);

        /// <summary>
        /// Returns a list of supported languages for OCR.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <returns>Returns a list of supported languages for OCR.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetRecognitionLanguages(string sessionId);

        /// <summary>
        /// Returns a list of supported barcode types for OCR.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <returns>Returns a list of supported barcode types for OCR.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetBarcodeTypes(string sessionId);

        /// <summary>
        /// Validates capture solution name.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="captureSolutionName">The capture solutioin name to process</param>
        /// <param name="captureSolutionId">The solution identifier</param>
        /// <param name="classificationGroupIdentity">The classification group identifier</param>
        /// <returns>Returns number of words matching a threshold.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        CaptureSolutionValidationResult ValidateCaptureSolutionName(string sessionId, string captureSolutionName, string captureSolutionId, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>
        /// Analyzes class distribution for binary and document type classification models
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="captureSolution">Capture Solution with classification groups to analyze</param>
        /// <returns>Returns result object of performed analysis.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ClassificationTrainingResultCollection AnalyzeClassificationTraining(string sessionId, CaptureSolution captureSolution);

        /// <summary>
        /// Trains document type models with given CaptureProject and does Extraction
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="captureProjectId">CaptureProject Id which has DocumentType and the Fields</param>
        /// <param name="documentTypes">Documents to test - if not provided we pick from current class</param>
        /// <returns>Returns result object of performed Training and extraction</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ExtractionTrainingResultCollection TrainAndExtract(string sessionId, string captureProjectId, DocumentTypeCollection documentTypes);

        /// <summary>
        /// Checks if there's a TransformationServer available to process transformation jobs.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <returns>boolean</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        bool IsTransformationServerInstanceAvailable(string sessionId);

        /// <summary>
        /// Retrieves all artefacts related to a capture solution
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="captureSolutionIdentity">CaptureSolutionIdentity, capture solution identifier</param>
        /// <param name="allVersions">True or false whether to return the artefacts for all versions. True to return artefacts for all versions.</param>
        /// <returns>CaptureSolutionArtefacts, the artefacts matching the criteria</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        CaptureSolutionArtefacts GetAssociatedArtefacts(string sessionId, CaptureSolutionIdentity captureSolutionIdentity, bool allVersions);

        /// <summary>
        /// Returns all predefined document types.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <returns>PredefinedDocumentTypeCollection of supported document types for OCR.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        PredefinedDocumentTypeCollection GetPredefinedDocumentTypes(string sessionId);

        /// <summary>
        /// Returns a memory stream representing a zip file. The zip contains a csv folder containing metadata 
        /// related to the current document version (doc id, job id, csv, correction app link) and the ABBYY xml files
        /// of every page of the current version.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="jobIdentity">The capture job id of the document to export.</param>
        /// <returns>The memory stream to be downloaded.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        MemoryStream ExportCaptureDocuments(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Tests Classification with given test documents
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="captureSolution">Capture Solution representing the current step.</param>
        /// <param name="testDocuments">Documents to test - if not provided we pick from current class</param>
        /// <returns>Returns result object of performed test. Test classification test results matching the criteria.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ClassificationTestResultCollection TestClassification(string sessionId, CaptureSolution captureSolution, CaptureDocumentCollection testDocuments);

        /// <summary>
        /// Test Extraction with given test documents against the given document type
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="documentType">The documentType to test extraction with</param>
        /// <param name="testDocuments">Documents to test - Current Step's documents will be included</param>
        /// <returns>Returns result object of performed test. Test extraction results matching the criteria.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        DocumentTrainAndExtractResultCollection TestExtraction(string sessionId, DocumentType documentType, CaptureDocumentCollection testDocuments);

        /// <summary>
        /// This will return the DocumentTrainAndExtractResult with the table locations for a document.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="documentId">Identity of the document to find tables in.</param>
        /// <returns>DocumentTrainAndExtractResultCollection containing table locations for a single document.</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        DocumentTrainAndExtractResult DetectTables(string sessionId, string documentId);
    }
}
