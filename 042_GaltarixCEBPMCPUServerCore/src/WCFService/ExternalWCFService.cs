using System;
using System.Globalization;
using System.ServiceModel;
using System.Threading;
using System.Xml.Linq;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.CaptureSolutions.Classification;
using DalsaTix.Core.Model.CaptureSolutions.Extraction;
using DalsaTix.Core.Model.Capture;
using DocumentType = DalsaTix.Core.Model.CaptureSolutions.DocumentType;
using DocumentTypeCollection = DalsaTix.Core.Model.CaptureSolutions.DocumentTypeCollection;
using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Integration.OCR;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.QuickClassification;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.CEBPMServer;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools;
using Galtarix.CEBPM.CPUServer.Core.SmartMobileComponents;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.Server.Scheduler.Interface;
using Galtarix.TaldeRo.DocumentServices.Context.InMemoryContext;
using SdkJobActivity = Agility.Sdk.Model.Activities.JobActivity;
using SdkVariableType = Agility.Sdk.Model.Variables.VariableType;

namespace Galtarix.CEBPM.CPUServer.Core.WCFService
{
    /// <summary>
    /// The server's WCF endpoint: an activity pushed by the workflow server runs at once on this
    /// instance and the call returns when it is processed (or gives up before the caller's channel
    /// times out). Image processing, device separation and recognition with a classification
    /// group's profile run the same way, as capture activities of their own outside any job; fuzzy
    /// search runs on an extraction worker (023) of the server's process pool, and the other
    /// recognition operations take one and are then refused.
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

            Run(tenantCode, environmentName, () => ToSdk(jobActivity), null);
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

        /// <summary>
        /// The fuzzy search task of an extraction worker, in the project of the document type's
        /// document group; each row found is a record.
        /// </summary>
        public SearchResult SearchFuzzyDatabase(string tenantCode, string environmentName, FuzzyDatabaseIdentity databaseIdentity, SearchQuery query, DocumentTypeIdentity documentTypeIdentity)
        {
            return OnExtractionWorker(tenantCode, environmentName,
                tenant => _activityFactory.GetTransformationProject(new Agility.Sdk.Model.Capture.DocumentTypeIdentity { Id = documentTypeIdentity.Id, Version = documentTypeIdentity.Version }, tenant),
                worker =>
                {
                    var task = new SchedulerTask();
                    task.InitForFuzzySearch(worker.TransformationProject.FolderPath, databaseIdentity.Name, query.SearchWords, query.NumberOfRowsToReturn, 1, null);
                    task.Metrics = MetricsExtensions.StartNew();
                    var result = new SearchResult();
                    foreach (string[] row in worker.ProcessTask(task).DbData)
                    {
                        result.RecordItems.Add(new FuzzyRecordItem { Columns = row });
                    }
                    return result;
                });
        }

        /// <summary>
        /// The folder's pages are image processed, then separated with the profile and classified
        /// in the classification group.
        /// </summary>
        public void PerformDeviceSeparation(string tenantCode, string environmentName, string imageProcessingSettings, string separationProfile, ClassificationGroupIdentity classificationGroupIdentity, string folderId)
        {
            Run(tenantCode, environmentName, () => Activity("PerformDeviceSeparation", SdkVariableType.Folder, folderId,
                ImageProcessingAction(imageProcessingSettings),
                ClassificationAction(classificationGroupIdentity.Id, classificationGroupIdentity.Version, separationProfile)), null);
        }

        /// <summary>
        /// The pushed activity runs on the folder data it brings, held in an in-memory repository;
        /// the folder data as the activity leaves it is the answer.
        /// </summary>
        public SerializedFolderData PushInMemoryActivityForExecution(string tenantCode, string environmentName, JobActivity jobActivity, SerializedFolderData serializedFolderData)
        {
            var repository = new InMemoryRepository(serializedFolderData);
            Run(tenantCode, environmentName, () => ToSdk(jobActivity), repository);
            return repository.SerializedFolderData;
        }

        public void ImageProcessDocument(string tenantCode, string environmentName, string imageProcessingSettings, string documentId)
        {
            Run(tenantCode, environmentName, () => Activity("ImageProcessDocument", SdkVariableType.Document, documentId, ImageProcessingAction(imageProcessingSettings)), null);
        }

        public StringCollection GetRecognitionLanguages(string tenantCode, string environmentName)
        {
            throw EngineFault(tenantCode, environmentName, "GetRecognitionLanguages");
        }

        public void RecognizeDocument(string tenantCode, string environmentName, string language, string documentId)
        {
            throw EngineFault(tenantCode, environmentName, "RecognizeDocument");
        }

        public void RecognizeDocumentWithProvider(string tenantCode, string environmentName, string language, OCRProvider ocrProvider, string documentId)
        {
            throw EngineFault(tenantCode, environmentName, "RecognizeDocumentWithProvider");
        }

        public ClassificationTrainingResultCollection AnalyzeClassificationQuality(string tenantCode, string environmentName, string userSessionId, CaptureSolution captureSolution)
        {
            throw EngineFault(tenantCode, environmentName, "AnalyzeClassificationQuality");
        }

        public ExtractionTrainingResultCollection TrainAndExtract(string tenantCode, string environmentName, string userSessionId, string projectId, DocumentTypeCollection documentTypes)
        {
            throw EngineFault(tenantCode, environmentName, "TrainAndExtract");
        }

        public void PublishProject(string tenantCode, string environmentName, string userSessionId, CaptureSolution captureSolution, string projectId)
        {
            throw EngineFault(tenantCode, environmentName, "PublishProject");
        }

        /// <summary>
        /// The document is classified in the classification group and its fields extracted.
        /// </summary>
        public void RecognizeDocumentWithDefaultProfile(string tenantCode, string environmentName, string classificationGroupId, string documentId)
        {
            Run(tenantCode, environmentName, () => Activity("RecognizeDocumentWithDefaultProfile", SdkVariableType.Document, documentId,
                ClassificationAction(classificationGroupId, 0, null), CaptureAction("ExtractionCapture", "Extraction")), null);
        }

        public DocumentTypeCollection UploadClassificationTrainingDocuments(string tenantCode, string environmentName, string destinationFolderId, string classificationGroupId, DocumentTypeCollection peerDocumentTypes)
        {
            throw EngineFault(tenantCode, environmentName, "UploadClassificationTrainingDocuments");
        }

        public ClassificationTrainingResultCollection AnalyzeQuickClassificationQuality2(string tenantCode, string environmentName, string userSessionId, QuickClassificationInfo quickClassificationInfo)
        {
            throw EngineFault(tenantCode, environmentName, "AnalyzeQuickClassificationQuality2");
        }

        public void PublishQuickClassificationProject(string tenantCode, string environmentName, string userSessionId, QuickClassificationInfo quickClassificationInfo, short status)
        {
            throw EngineFault(tenantCode, environmentName, "PublishQuickClassificationProject");
        }

        public void QuickCaptureQueueDocumentProcessing(string tenantCode, string environmentName, string documentId)
        {
            throw EngineFault(tenantCode, environmentName, "QuickCaptureQueueDocumentProcessing");
        }

        public double BenchmarkQuickClassificationProject(string tenantCode, string environmentName, string userSessionId, QuickClassificationInfo quickClassificationInfo)
        {
            throw EngineFault(tenantCode, environmentName, "BenchmarkQuickClassificationProject");
        }

        public string GetNarrativeText(string tenantCode, string environmentName, string documentId)
        {
            throw EngineFault(tenantCode, environmentName, "GetNarrativeText");
        }

        public PredefinedDocumentTypeCollection GetPredefinedDocumentTypes(string tenantCode, string environmentName)
        {
            throw EngineFault(tenantCode, environmentName, "GetPredefinedDocumentTypes");
        }

        public ClassificationTestResultCollection TestClassification(string tenantCode, string environmentName, CaptureSolution captureSolution, CaptureDocumentCollection testDocuments)
        {
            throw EngineFault(tenantCode, environmentName, "TestClassification");
        }

        public DocumentTrainAndExtractResultCollection TestExtraction(string tenantCode, string environmentName, DocumentType documentType, CaptureDocumentCollection testDocuments)
        {
            throw EngineFault(tenantCode, environmentName, "TestExtraction");
        }

        public DocumentTrainAndExtractResult DetectTables(string tenantCode, string environmentName, string documentId)
        {
            throw EngineFault(tenantCode, environmentName, "DetectTables");
        }

        /// <summary>
        /// Runs an activity on this instance and waits until it is processed: its documents come
        /// from the tenant's repository, or from the one given.
        /// </summary>
        private void Run(string tenantCode, string environmentName, Func<SdkJobActivity> jobActivity, IRepository repository)
        {
            using (var tenant = new TenantSpecificScope(new TenantInformation(tenantCode ?? string.Empty, environmentName ?? string.Empty)))
            using (var processed = new ManualResetEvent(false))
            {
                ITaskExecution execution;
                try
                {
                    execution = _activityFactory.CreateActivityExecution(new JobActivityTask(jobActivity()), tenant, repository);
                    execution.IsFromSynchronousCall = true;
                    _activityProcessor.PutActivityForProcessing(execution, processed);
                }
                catch (Exception ex)
                {
                    Logger.LogError("Failed to start the pushed activity: {0}", ex);
                    throw Fault(ex.Message, ex.ToString());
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

        private static SdkJobActivity ToSdk(JobActivity jobActivity)
        {
            var sdkJobActivity = new SdkJobActivity();
            sdkJobActivity.ConvertFromCoreModel(jobActivity);
            return sdkJobActivity;
        }

        /// <summary>
        /// A composite capture activity of the actions on one folder or document; it belongs to no
        /// job, so it runs as a generic task.
        /// </summary>
        private static SdkJobActivity Activity(string name, short inputType, string inputId, params XElement[] actions)
        {
            var activity = new SdkJobActivity { SettingsXml = new XElement("RuntimeActions", actions).ToString() };
            activity.Identity.ActivityName = name;
            activity.InputOutputVariables.InputVariables.Add(new Agility.Sdk.Model.Variables.JobVariable { Id = name, VariableType = { Value = inputType }, Value = inputId });
            return activity;
        }

        private static XElement CaptureAction(string actionType, string name, params object[] settings)
        {
            return new XElement("RuntimeAction", new XElement("ActionType", actionType), new XElement("Name", name), settings);
        }

        /// <summary>
        /// The image processing of the settings the core services send (the XML of
        /// ImageProcessingRuntimeActivitySettings, marked at its end when it is for a QC node);
        /// without settings the pages are processed with the action's defaults.
        /// </summary>
        private static XElement ImageProcessingAction(string imageProcessingSettings)
        {
            if (imageProcessingSettings == null)
            {
                return CaptureAction("ImageProcessingCapture", "ImageProcessing");
            }

            var settings = (ImageProcessingRuntimeActivitySettings)XmlConverter.ConvertFromXml(imageProcessingSettings.Replace(QcNodeMark, string.Empty), typeof(ImageProcessingRuntimeActivitySettings));
            return CaptureAction("ImageProcessingCapture", "ImageProcessing",
                new XElement("DiscardBlankPages", settings.ScanVrsProfile.DiscardBlankPages),
                XElement.Parse(XmlConverter.ConvertToXml(settings.ScanVrsProfile)),
                new XElement("ConvertPageImages", settings.ConvertPageImagesToTiff),
                new XElement("ForceGenerateImageThumbnails", settings.GenerateImageThumbnails),
                new XElement("PdfTextExtractionMode", settings.PdfTextExtractionMode == ExtractionBehaviorType.Disable ? "Disabled" : "Native"));
        }

        private static XElement ClassificationAction(string classificationGroupId, double classificationGroupVersion, string separationProfile)
        {
            return CaptureAction("SeparationClassificationCapture", "Classification",
                new XElement("ClassificationGroupId", classificationGroupId),
                new XElement("ClassificationGroupVersion", classificationGroupVersion),
                string.IsNullOrEmpty(separationProfile) ? null : XElement.Parse(separationProfile));
        }

        /// <summary>
        /// Hands a request to an extraction worker of the server's process pool for the tenant and
        /// the project, as the dispatcher hands it a document of a pushed activity. The worker
        /// activates its engine's licence as it starts; a refusal is the answer.
        /// </summary>
        private T OnExtractionWorker<T>(string tenantCode, string environmentName, Func<TenantInformation, TransformationProjectData> project, Func<TransformationProcess, T> request)
        {
            using (var tenant = new TenantSpecificScope(new TenantInformation(tenantCode ?? string.Empty, environmentName ?? string.Empty)))
            {
                try
                {
                    var worker = _activityProcessor.GetTransformationProcess(project(tenant.CurrentTenantInformation), tenant.CurrentTenantInformation);
                    try
                    {
                        return request((TransformationProcess)worker);
                    }
                    finally
                    {
                        worker.Unlock();
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError("Failed to run the request on an extraction worker: {0}", ex);
                    throw Fault(ex.Message, ex.ToString());
                }
            }
        }

        /// <summary>
        /// The recognition operations that are no task of an extraction worker (its tasks are batch,
        /// document, online learning, PDF and fuzzy search work): a worker is taken for the tenant,
        /// outside any project, so a refusal of the engine (e.g. its licence, checked when a worker
        /// starts) is the answer; otherwise the operation is refused here, as the worker has no task
        /// for it.
        /// </summary>
        private FaultException<TransformationServerFault> EngineFault(string tenantCode, string environmentName, string operation)
        {
            OnExtractionWorker(tenantCode, environmentName, tenant => null, worker => worker);
            return Fault(string.Format(CultureInfo.InvariantCulture, "{0} is not a task of the extraction worker", operation), null);
        }

        private static FaultException<TransformationServerFault> Fault(string message, string details)
        {
            return new FaultException<TransformationServerFault>(new TransformationServerFault(message, details), message);
        }

        /// <summary>The mark the core services put after image processing settings for a QC node.</summary>
        private const string QcNodeMark = "__QC___";
    }
}
