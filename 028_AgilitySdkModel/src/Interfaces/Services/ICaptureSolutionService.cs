using System.ServiceModel;
using System.ServiceModel.Channels;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Assets;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.CaptureSolutions;
using Agility.Sdk.Model.CaptureSolutions.Classification;
using Agility.Sdk.Model.CaptureSolutions.Extraction;
using Agility.Sdk.Model.CaptureSolutions.Validation;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Server;

namespace Agility.Sdk.Model.Interfaces.Services
{
    /// <summary>
    /// WCF contract for managing capture solutions; every operation takes a session id first and
    /// reports server errors as a CustomExceptionDetail fault.
    /// </summary>
    [ServiceContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "ICaptureSolutionService")]
    public interface ICaptureSolutionService
    {
        /// <summary>
        /// Solution names and ids can be checked before saving through ValidateCaptureSolutionName.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        CaptureSolution GetCaptureSolution(string sessionId, CaptureSolutionIdentity identity);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        CaptureSolutionSummaryCollection GetCaptureSolutions(string sessionId, CaptureSolutionFilter captureSolutionFilter);

        /// <summary>
        /// Returns only a summary of what was stored, not the full solution, so callers needing the
        /// saved detail must fetch it again.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        CaptureSolutionSummary SaveCaptureSolution(string sessionId, CaptureSolution captureSolution);

        /// <summary>
        /// The flag chooses between removing just the identified version and removing every version
        /// of the solution.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void DeleteCaptureSolution(string sessionId, CaptureSolutionIdentity captureSolutionIdentity, bool deleteAllVersions);

        /// <summary>
        /// Takes only a folder id; CreateExportZip2 takes a richer input object. Both return an
        /// asset identity rather than the zip bytes.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        AssetIdentity CreateExportZip(string sessionId, string folderId);

        /// <summary>
        /// Kept beside CreateExportZip so existing clients of the older signature still bind to it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        AssetIdentity CreateExportZip2(string sessionId, ExportZipInput exportZipInput);

        /// <summary>
        /// Takes both the identity and the solution body, so publishing can carry the caller's
        /// current copy along with the target.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        CaptureSolutionPublishResult PublishCaptureSolution(string sessionId, CaptureSolutionIdentity captureSolutionIdentity, CaptureSolution captureSolution);

        /// <summary>
        /// Lock and unlock are separate calls; a client that locks should always pair it with an
        /// unlock.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void LockCaptureSolution(string sessionId, CaptureSolutionIdentity identity);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UnlockCaptureSolution(string sessionId, CaptureSolutionIdentity identity);

        /// <summary>
        /// Separate from UnlockCaptureSolution so a lock held by another session can still be
        /// cleared.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void ForceUnlockCaptureSolution(string sessionId, CaptureSolutionIdentity identity);


        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        StringCollection GetRecognitionLanguages(string sessionId);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        StringCollection GetBarcodeTypes(string sessionId);

        /// <summary>
        /// Takes the solution id and classification group as well as the name, so the check can be
        /// scoped to them.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        CaptureSolutionValidationResult ValidateCaptureSolutionName(string sessionId, string captureSolutionName, string captureSolutionId, ClassificationGroupIdentity classificationGroupIdentity);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ClassificationTrainingResultCollection AnalyzeClassificationTraining(string sessionId, CaptureSolution captureSolution);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        CaptureSolutionArtefacts GetAssociatedArtefacts(string sessionId, CaptureSolutionIdentity captureSolutionIdentity);

        /// <summary>
        /// Works on a capture project id plus document types rather than on a saved solution.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ExtractionTrainingResultCollection TrainAndExtract(string sessionId, string captureProjectId, DocumentTypeCollection documentTypes);

        /// <summary>
        /// Lets a client check for a transformation server instance before calling training or test
        /// operations.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        bool IsTransformationServerInstanceAvailable(string sessionId);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        PredefinedDocumentTypeCollection GetPredefinedDocumentTypes(string sessionId);

        /// <summary>
        /// Test documents are passed in the call, so the solution need not be saved first.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ClassificationTestResultCollection TestClassification(string sessionId, CaptureSolution captureSolution, CaptureDocumentCollection testDocuments);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DocumentTrainAndExtractResultCollection TestExtraction(string sessionId, DocumentType documentType, CaptureDocumentCollection testDocuments);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DocumentTrainAndExtractResult DetectTables(string sessionId, string documentId);
    }
}
