/*
 * Declares the WCF service contract that clients call to have remote work done on activities,
 * documents, folders and capture solutions. Every operation takes a tenant code and an environment
 * name first, followed by its own arguments, which cross the wire by serialization. No operation
 * is marked one-way, so each call waits for a reply, even when it returns void, and can end in a
 * fault. All operations declare the same three typed fault contracts, so a client can catch each
 * of them as a separate FaultException of that detail type. The contract holds no state and
 * imposes no order between calls.
 */
namespace DalsaTix.Core.Model.Interfaces.Services
{
    using System.ServiceModel;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// With no arguments, the contract name defaults to the interface name, and each operation name
    /// defaults to its method name. Renaming the interface or a method therefore changes the wire
    /// contract and breaks clients built against the current names.
    /// </summary>
    [ServiceContract()]
    public interface ITransformationServerExternalService
    {

        /// <summary>
        /// Returns nothing, so a caller learns of failure only through one of the three declared
        /// faults. A reply without a fault is the only sign that the push was accepted. Because the
        /// operation is request-reply, the caller blocks until that reply arrives.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        void PushActivityForExecution(string tenantCode, string environmentName, DalsaTix.Core.Model.Activities.JobActivity jobActivity);

        /// <summary>
        /// Takes three structured arguments besides the tenant and environment, and each must be
        /// serializable for the call to be sent. The SearchResult the client receives is a
        /// deserialized copy built from the reply message.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        DalsaTix.Core.Model.Forms.Events.SearchResult SearchFuzzyDatabase(string tenantCode, string environmentName, DalsaTix.Core.Model.Forms.Events.FuzzyDatabaseIdentity databaseIdentity, DalsaTix.Core.Model.Forms.Events.SearchQuery query, DalsaTix.Core.Model.Capture.DocumentTypeIdentity documentTypeIdentity);

        /// <summary>
        /// Both settings values are plain strings, so the contract does not check their format. A
        /// malformed string still reaches the service and can come back only as one of the declared
        /// faults. The target is named by folderId, while ImageProcessDocument below takes the same
        /// kind of settings string for a single document id.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        void PerformDeviceSeparation(string tenantCode, string environmentName, string imageProcessingSettings, string separationProfile, DalsaTix.Core.Model.Capture.ClassificationGroupIdentity classificationGroupIdentity, string folderId);

        /// <summary>
        /// The folder data goes in as an argument and comes back as the return value. Arguments are
        /// serialized across the boundary, so the caller sees the service's changes only through
        /// the returned SerializedFolderData, not through the object it passed in.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        Galtarix.TaldeRo.DocumentServices.Context.InMemoryContext.SerializedFolderData PushInMemoryActivityForExecution(string tenantCode, string environmentName, DalsaTix.Core.Model.Activities.JobActivity jobActivity, Galtarix.TaldeRo.DocumentServices.Context.InMemoryContext.SerializedFolderData serializedFolderData);

        /// <summary>
        /// Uses the same imageProcessingSettings string parameter as PerformDeviceSeparation, but
        /// targets a single document by its string id. Nothing comes back beyond the reply.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        void ImageProcessDocument(string tenantCode, string environmentName, string imageProcessingSettings, string documentId);

        /// <summary>
        /// Takes no arguments beyond the tenant code and environment name that every operation
        /// requires. The result comes back as a StringCollection.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        DalsaTix.Core.Model.StringCollection GetRecognitionLanguages(string tenantCode, string environmentName);

        /// <summary>
        /// Shaped like GetRecognitionLanguages: it takes only the tenant and environment and
        /// returns a StringCollection. As with every operation here, it can still fail with any of
        /// the three declared faults.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        DalsaTix.Core.Model.StringCollection GetBarcodeTypes(string tenantCode, string environmentName);

        /// <summary>
        /// This operation and the two recognition variants below carry distinct method names. WCF
        /// does not allow two operations in one contract to share a name unless one is renamed, so
        /// overloading them would break the contract.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        void RecognizeDocument(string tenantCode, string environmentName, string language, string documentId);

        /// <summary>
        /// Adds an OCRProvider argument to the parameters of RecognizeDocument. Its value must be
        /// serializable, like every non-string argument in this contract.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        void RecognizeDocumentWithProvider(string tenantCode, string environmentName, string language, DalsaTix.Core.Model.Integration.OCR.OCRProvider ocrProvider, string documentId);

        /// <summary>
        /// Sends a whole CaptureSolution object graph in the request message. A large solution
        /// makes the message larger and can exceed the binding's maximum message size, which fails
        /// the call before the service ever runs.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationTrainingResultCollection AnalyzeClassificationQuality(string tenantCode, string environmentName, string userSessionId, DalsaTix.Core.Model.CaptureSolutions.CaptureSolution captureSolution);

        /// <summary>
        /// Combines a projectId string with a DocumentTypeCollection and returns an
        /// ExtractionTrainingResultCollection. Both collections travel as serialized copies.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        DalsaTix.Core.Model.CaptureSolutions.Extraction.ExtractionTrainingResultCollection TrainAndExtract(string tenantCode, string environmentName, string userSessionId, string projectId, DalsaTix.Core.Model.CaptureSolutions.DocumentTypeCollection documentTypes);

        /// <summary>
        /// Returns a bool but still declares the three faults. A caller therefore has to handle
        /// three outcomes: true, false, and a fault in place of any answer.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        bool IsTransformationServerInstanceAvailable(string tenantCode, string environmentName);

        /// <summary>
        /// Takes the full CaptureSolution and a separate projectId string together. The contract
        /// does not require the two to match, so a caller must pass a consistent pair.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        void PublishProject(string tenantCode, string environmentName, string userSessionId, DalsaTix.Core.Model.CaptureSolutions.CaptureSolution captureSolution, string projectId);

        /// <summary>
        /// Takes a classificationGroupId string instead of the language argument that
        /// RecognizeDocument takes.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        void RecognizeDocumentWithDefaultProfile(string tenantCode, string environmentName, string classificationGroupId, string documentId);

        /// <summary>
        /// Takes peerDocumentTypes and returns a DocumentTypeCollection. The returned collection is
        /// deserialized from the reply and is a different object from the one the caller passed in.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        DalsaTix.Core.Model.CaptureSolutions.DocumentTypeCollection UploadClassificationTrainingDocuments(string tenantCode, string environmentName, string destinationFolderId, string classificationGroupId, DalsaTix.Core.Model.CaptureSolutions.DocumentTypeCollection peerDocumentTypes);

        /// <summary>
        /// Returns the same ClassificationTrainingResultCollection type as
        /// AnalyzeClassificationQuality but takes QuickClassificationInfo instead of a
        /// CaptureSolution. Its method name, including the 2, is also its wire operation name.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationTrainingResultCollection AnalyzeQuickClassificationQuality2(string tenantCode, string environmentName, string userSessionId, DalsaTix.Core.Model.QuickClassification.QuickClassificationInfo quickClassificationInfo);

        /// <summary>
        /// The contract puts no range on status. Any short value from -32768 to 32767 passes this
        /// layer, and any further check can only come back as a fault.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        void PublishQuickClassificationProject(string tenantCode, string environmentName, string userSessionId, DalsaTix.Core.Model.QuickClassification.QuickClassificationInfo quickClassificationInfo, short status);

        /// <summary>
        /// Identified by a document id alone. Like the other void operations, it gives the caller
        /// no result beyond a reply that arrives without a fault.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        void QuickCaptureQueueDocumentProcessing(string tenantCode, string environmentName, string documentId);

        /// <summary>
        /// Returns a double, but the contract states neither its unit nor its range.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        double BenchmarkQuickClassificationProject(string tenantCode, string environmentName, string userSessionId, DalsaTix.Core.Model.QuickClassification.QuickClassificationInfo quickClassificationInfo);

        /// <summary>
        /// The contract does not rule out a null string in the reply, so callers should not assume
        /// the text is non-null.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        string GetNarrativeText(string tenantCode, string environmentName, string documentId);

        /// <summary>
        /// Like the two list getters above, it needs only the tenant and environment and returns a
        /// collection type.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        DalsaTix.Core.Model.CaptureSolutions.PredefinedDocumentTypeCollection GetPredefinedDocumentTypes(string tenantCode, string environmentName);

        /// <summary>
        /// Sends both a whole CaptureSolution and a CaptureDocumentCollection in one request
        /// message, so the message grows with both the solution and the number of test documents.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationTestResultCollection TestClassification(string tenantCode, string environmentName, DalsaTix.Core.Model.CaptureSolutions.CaptureSolution captureSolution, DalsaTix.Core.Model.CaptureSolutions.CaptureDocumentCollection testDocuments);

        /// <summary>
        /// Sends a single DocumentType rather than a whole CaptureSolution, with the same kind of
        /// test document collection that TestClassification takes.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        DalsaTix.Core.Model.CaptureSolutions.Extraction.DocumentTrainAndExtractResultCollection TestExtraction(string tenantCode, string environmentName, DalsaTix.Core.Model.CaptureSolutions.DocumentType documentType, DalsaTix.Core.Model.CaptureSolutions.CaptureDocumentCollection testDocuments);

        /// <summary>
        /// Takes one document id and returns a single DocumentTrainAndExtractResult, whereas
        /// TestExtraction returns the collection type.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TaskProcessingFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(DalsaTix.Core.Model.CustomException.TransformationServerFault))]
        DalsaTix.Core.Model.CaptureSolutions.Extraction.DocumentTrainAndExtractResult DetectTables(string tenantCode, string environmentName, string documentId);
    }
}
