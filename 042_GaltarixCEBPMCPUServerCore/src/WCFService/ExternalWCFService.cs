using System;
using System.Globalization;
using System.ServiceModel;
using System.Threading;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.CaptureSolutions.Classification;
using DalsaTix.Core.Model.CaptureSolutions.Extraction;
using DalsaTix.Core.Model.Capture;
using DocumentType = DalsaTix.Core.Model.CaptureSolutions.DocumentType;
using DocumentTypeCollection = DalsaTix.Core.Model.CaptureSolutions.DocumentTypeCollection;
using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Integration.OCR;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.QuickClassification;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.CEBPMServer;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.TaldeRo.DocumentServices.Context.InMemoryContext;

namespace Galtarix.CEBPM.CPUServer.Core.WCFService
{
    /// <summary>
    /// The server's WCF endpoint: an activity pushed by the workflow server runs at once on this
    /// instance and the call returns when it is processed (or gives up before the caller's channel
    /// times out). The operations that need the recognition engine itself answer with a fault, as
    /// that engine is not part of this server.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ExternalWCFService : ITransformationServerExternalService
    {
        private static readonly Logger Logger = Logger.GetAssemblyLogger<ExternalWCFService>();
        private readonly ActivityAndTaskProcessor _activityProcessor;
        private readonly ActivityFactory _activityFactory;
        private readonly int _timeoutWaitMs;

        public ExternalWCFService(ActivityAndTaskProcessor activityAndTaskProcessor, ActivityFactory activityFactory, int timeoutWaitMs)
        {
            if (activityAndTaskProcessor == null) throw new ArgumentNullException("activityAndTaskProcessor");
            if (activityFactory == null) throw new ArgumentNullException("activityFactory");

            _activityProcessor = activityAndTaskProcessor;
            _activityFactory = activityFactory;
            _timeoutWaitMs = timeoutWaitMs;
        }

        public void PushActivityForExecution(string tenantCode, string environmentName, JobActivity jobActivity)
        {
            if (jobActivity == null)
            {
                throw new FaultException<TaskProcessingFault>(new TaskProcessingFault("No activity", null), "No activity");
            }

            using (var tenant = new TenantSpecificScope(new TenantInformation(tenantCode ?? string.Empty, environmentName ?? string.Empty)))
            using (var processed = new ManualResetEvent(false))
            {
                ITaskExecution execution;
                try
                {
                    var sdkJobActivity = new Agility.Sdk.Model.Activities.JobActivity();
                    sdkJobActivity.ConvertFromCoreModel(jobActivity);
                    execution = _activityFactory.CreateActivityExecution(new JobActivityTask(sdkJobActivity), tenant);
                    execution.IsFromSynchronousCall = true;
                    _activityProcessor.PutActivityForProcessing(execution, processed);
                }
                catch (Exception ex)
                {
                    Logger.LogError("Failed to start the pushed activity: {0}", ex);
                    throw new FaultException<TransformationServerFault>(new TransformationServerFault(ex.Message, ex.ToString()), ex.Message);
                }

                if (!processed.WaitOne(_timeoutWaitMs))
                {
                    string message = string.Format(CultureInfo.InvariantCulture, "The activity was not processed within {0} ms", _timeoutWaitMs);
                    throw new FaultException<TaskProcessingFault>(new TaskProcessingFault(message, null), message);
                }

                if (!string.IsNullOrEmpty(execution.SuspendedCause))
                {
                    throw new FaultException<TaskProcessingFault>(new TaskProcessingFault(execution.SuspendedCause, null), execution.SuspendedCause);
                }
            }
        }

        public bool IsTransformationServerInstanceAvailable(string tenantCode, string environmentName)
        {
            return !_activityProcessor.IsStopping;
        }

        public StringCollection GetBarcodeTypes(string tenantCode, string environmentName)
        {
            var types = new StringCollection();
            foreach (string name in Enum.GetNames(typeof(ProcessingService.Interfaces.BarcodeType)))
            {
                types.Add(name);
            }
            return types;
        }

        public SearchResult SearchFuzzyDatabase(string tenantCode, string environmentName, FuzzyDatabaseIdentity databaseIdentity, SearchQuery query, DocumentTypeIdentity documentTypeIdentity)
        {
            throw EngineFault("SearchFuzzyDatabase");
        }

        public void PerformDeviceSeparation(string tenantCode, string environmentName, string imageProcessingSettings, string separationProfile, ClassificationGroupIdentity classificationGroupIdentity, string folderId)
        {
            throw EngineFault("PerformDeviceSeparation");
        }

        public SerializedFolderData PushInMemoryActivityForExecution(string tenantCode, string environmentName, JobActivity jobActivity, SerializedFolderData serializedFolderData)
        {
            throw EngineFault("PushInMemoryActivityForExecution");
        }

        public void ImageProcessDocument(string tenantCode, string environmentName, string imageProcessingSettings, string documentId)
        {
            throw EngineFault("ImageProcessDocument");
        }

        public StringCollection GetRecognitionLanguages(string tenantCode, string environmentName)
        {
            throw EngineFault("GetRecognitionLanguages");
        }

        public void RecognizeDocument(string tenantCode, string environmentName, string language, string documentId)
        {
            throw EngineFault("RecognizeDocument");
        }

        public void RecognizeDocumentWithProvider(string tenantCode, string environmentName, string language, OCRProvider ocrProvider, string documentId)
        {
            throw EngineFault("RecognizeDocumentWithProvider");
        }

        public ClassificationTrainingResultCollection AnalyzeClassificationQuality(string tenantCode, string environmentName, string userSessionId, CaptureSolution captureSolution)
        {
            throw EngineFault("AnalyzeClassificationQuality");
        }

        public ExtractionTrainingResultCollection TrainAndExtract(string tenantCode, string environmentName, string userSessionId, string projectId, DocumentTypeCollection documentTypes)
        {
            throw EngineFault("TrainAndExtract");
        }

        public void PublishProject(string tenantCode, string environmentName, string userSessionId, CaptureSolution captureSolution, string projectId)
        {
            throw EngineFault("PublishProject");
        }

        public void RecognizeDocumentWithDefaultProfile(string tenantCode, string environmentName, string classificationGroupId, string documentId)
        {
            throw EngineFault("RecognizeDocumentWithDefaultProfile");
        }

        public DocumentTypeCollection UploadClassificationTrainingDocuments(string tenantCode, string environmentName, string destinationFolderId, string classificationGroupId, DocumentTypeCollection peerDocumentTypes)
        {
            throw EngineFault("UploadClassificationTrainingDocuments");
        }

        public ClassificationTrainingResultCollection AnalyzeQuickClassificationQuality2(string tenantCode, string environmentName, string userSessionId, QuickClassificationInfo quickClassificationInfo)
        {
            throw EngineFault("AnalyzeQuickClassificationQuality2");
        }

        public void PublishQuickClassificationProject(string tenantCode, string environmentName, string userSessionId, QuickClassificationInfo quickClassificationInfo, short status)
        {
            throw EngineFault("PublishQuickClassificationProject");
        }

        public void QuickCaptureQueueDocumentProcessing(string tenantCode, string environmentName, string documentId)
        {
            throw EngineFault("QuickCaptureQueueDocumentProcessing");
        }

        public double BenchmarkQuickClassificationProject(string tenantCode, string environmentName, string userSessionId, QuickClassificationInfo quickClassificationInfo)
        {
            throw EngineFault("BenchmarkQuickClassificationProject");
        }

        public string GetNarrativeText(string tenantCode, string environmentName, string documentId)
        {
            throw EngineFault("GetNarrativeText");
        }

        public PredefinedDocumentTypeCollection GetPredefinedDocumentTypes(string tenantCode, string environmentName)
        {
            throw EngineFault("GetPredefinedDocumentTypes");
        }

        public ClassificationTestResultCollection TestClassification(string tenantCode, string environmentName, CaptureSolution captureSolution, CaptureDocumentCollection testDocuments)
        {
            throw EngineFault("TestClassification");
        }

        public DocumentTrainAndExtractResultCollection TestExtraction(string tenantCode, string environmentName, DocumentType documentType, CaptureDocumentCollection testDocuments)
        {
            throw EngineFault("TestExtraction");
        }

        public DocumentTrainAndExtractResult DetectTables(string tenantCode, string environmentName, string documentId)
        {
            throw EngineFault("DetectTables");
        }

        private static FaultException<TransformationServerFault> EngineFault(string operation)
        {
            string message = string.Format(CultureInfo.InvariantCulture, "{0} needs the recognition engine, which this server does not hold", operation);
            return new FaultException<TransformationServerFault>(new TransformationServerFault(message, null), message);
        }
    }
}
