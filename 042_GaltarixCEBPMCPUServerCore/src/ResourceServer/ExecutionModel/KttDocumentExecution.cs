/*
 * Runs one document through a KTT transformation task and supplies the shared helpers for the
 * concrete executions built on it. The constructor keeps the step, document, due date, priority
 * and repository, and reads once from app settings whether failed folders are copied to a sandbox.
 * The transformation project and Dskb are fetched lazily from the parent activity and held through
 * handles, which the setters, PostClean and Dispose release. The helpers fit one run:
 * SaveDocumentToDisk writes the document folder, ProcessTransformationTask hands a SchedulerTask
 * to a TransformationProcess, HandleReturnTask turns the result into metrics, a rejection or an
 * exception, HandleDocumentSandboxFunctionality keeps a copy of a failed folder, and PostClean
 * deletes the folder and unlocks the process.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DalsaTix.Core.Model.Enumerations;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.Licensing;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.OnlineLearning;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ActivityExecution;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools;
using Galtarix.CEBPM.CPUServer.Core.ScriptSecurity;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Extensions;
using Galtarix.Server.Scheduler.Interface;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel
{
    /// <summary>
    /// Holds the per-document state shared by the KTT execution helpers; subclasses set it up
    /// through the constructor and the protected setters.
    /// </summary>
    public abstract class KttDocumentExecution : KTTDocumentExecutionAbstract, IDisposable
    {
        /// <summary>
        /// Separate performance logger; LogMetrics writes the timing summary and slow-phase lines
        /// here, apart from the class logger.
        /// </summary>
        private static readonly Logger PerfLogger = Logger.GetAssemblyPerformanceLogger();
        private static readonly Logger Logger = Logger.GetAssemblyLogger<KttDocumentExecution>();
        private readonly IRepository _repository;
        /// <summary>
        /// Fixed for the lifetime of the instance, because the setting is read only in the
        /// constructor.
        /// </summary>
        private readonly bool _sandboxEnabled;
        /// <summary>
        /// Handles keep the project and Dskb data alive while this execution uses them; each one is
        /// released by a setter, PostClean (Dskb only) or Dispose.
        /// </summary>
        private TransformationProjectHandle _transformationProjectHandle;
        private DynamicSpecificKnowledgebaseHandle _dskbHandle;
        private bool _disposed;

        protected KttDocumentExecution(
            KttExecutionStep parentStep,
            IDocument document,
            ICaptureProjectServiceManager projectManager,
            DateTime dueDate,
            short priority,
            IRepository repository)
        {
            // ParentStep and ParentKTTStep point to the same object; the typed copy gives access
            // to ParentActivity without a cast.
            ParentStep = parentStep;
            ParentKTTStep = parentStep;
            Document = document;
            CaptureProjectServiceManager = projectManager;
            ActivityDueDate = dueDate;
            ActivityPriority = priority;
            _repository = repository;

            // A missing or unparsable setting leaves the sandbox off; only text that bool.TryParse
            // accepts, such as "true" in any case, turns it on.
            if(!bool.TryParse(ConfigurationManager.AppSettings["EnableDocumentsSandBoxFeature"], out _sandboxEnabled))
            {
                _sandboxEnabled = false;
            }
        }

        /// <summary>
        /// Loaded on first read from the parent activity and cached in a handle; the getter uses
        /// the lookup result without a null check, so the parent activity must be a
        /// BaseTransformationActivityExecution that returns a project.
        /// </summary>
        public override sealed TransformationProjectData TransformationProject
        {
            get
            {
                if(_transformationProjectHandle == null)
                {
                    TransformationProjectData proj = GetTransformationProject(Document);
                    _transformationProjectHandle = proj.GetNewHandle();
                }

                return _transformationProjectHandle.Item;
            }
            protected set
            {
                // The old handle is released before a new one is taken, so swapping projects never
                // leaves the previous handle open.
                if(_transformationProjectHandle != null)
                {
                    _transformationProjectHandle.Dispose();
                    _transformationProjectHandle = null;
                }

                // Assigning null only clears the handle, so the next read loads the project again.
                if(value != null)
                {
                    _transformationProjectHandle = value.GetNewHandle();
                }
            }
        }

        /// <summary>
        /// Unlike TransformationProject, a null lookup result is allowed: the handle stays null,
        /// the getter returns null, and every later read tries the lookup again.
        /// </summary>
        public override sealed DynamicSpecificKnowledgebaseData Dskb
        {
            get
            {
                if(_dskbHandle == null)
                {
                    DynamicSpecificKnowledgebaseData dskb = GetDynamicSpecificKnowledgebaseData();
                    if(dskb != null)
                    {
                        _dskbHandle = dskb.GetNewHandle();
                    }
                }

                if(_dskbHandle == null)
                {
                    return null;
                }

                return _dskbHandle.Item;
            }
            protected set
            {
                if(_dskbHandle != null)
                {
                    _dskbHandle.Dispose();
                    _dskbHandle = null;
                }

                if(value != null)
                {
                    _dskbHandle = value.GetNewHandle();
                }
            }
        }

        public override sealed IExecutionStep ParentStep { get; protected set; }
        public KttExecutionStep ParentKTTStep { get; protected set; }
        public override sealed DateTime ActivityDueDate { get; protected set; }

        public override sealed short ActivityPriority { get; protected set; }

        public override sealed IDocument Document { get; protected set; }

        protected ICaptureProjectServiceManager CaptureProjectServiceManager { get; private set; }

        protected IRepository Repository
        {
            get { return _repository; }
        }

        /// <summary>
        /// Reading Dskb here may trigger the lazy Dskb load, which in turn may load the
        /// transformation project.
        /// </summary>
        protected string OnlineLearningFolderFromProject
        {
            get
            {
                if(Dskb == null)
                {
                    return null;
                }

                return Dskb.FolderPath;
            }
        }

        /// <summary>
        /// True only when the document has a type, that type's id differs from the fixed id below,
        /// and its name is not empty; for example a type with an empty name counts as unclassified.
        /// The document itself must not be null.
        /// </summary>
        public static bool IsClassifiedDocument(IDocument document)
        {
            return document.DocumentType != null && document.DocumentType.Id != "298D0A0CFE2342A4BB66E240E9E2967D"
                                                 && !string.IsNullOrEmpty(document.DocumentType.Name);
        }

        /// <summary>
        /// Returns null when the service process is not a TransformationProcess, and
        /// HandleReturnTask turns a null task into a critical exception.
        /// </summary>
        protected SchedulerTask ProcessTransformationTask(
            IServiceProcess serviceProcess, SchedulerTask task)
        {
            SchedulerTask returnTask = null;

            var specificServiceProcess = serviceProcess as TransformationProcess;

            if(specificServiceProcess != null)
            {
                try
                {
                    returnTask = specificServiceProcess.ProcessTask(task);
                }
                catch(Exception ex)
                {
                    // Exceptions become a rejection only when the tenant rejects on exceptions and
                    // the task is not in extraction or extraction optimization; then the incoming
                    // task is returned in place of a result, so the caller still gets a non-null
                    // task.
                    if(ParentStep.ParentTask.Tenant.RejectDocumentsOnExceptions && task.TaskState != eTask.KTT_EXTRACTION &&
                        task.TaskState != eTask.KTT_EXTRACTION_OPTIMIZATION)
                    {
                        RejectDocument(ex.Message);
                        returnTask = task;
                    }
                    else
                    {
                        throw;
                    }
                }
            }

            return returnTask;
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Handle all exception in single manner")]
        protected static void CleanUp(string folderPath)
        {
            using(ActivityScope activityScope = Logger.StartNewActivity("Clean up after processing document"))
            {
                string temporaryDirectory = string.Empty;

                try
                {
                    temporaryDirectory = Path.GetDirectoryName(folderPath);

                    if(Directory.Exists(temporaryDirectory))
                    {
                        Directory.Delete(temporaryDirectory, true);
                    }
                }
                catch(Exception)
                {
                    Logger.LogWarning("Failed to delete {0}", temporaryDirectory);
                }
            }
        }

        /// <summary>
        /// For each listed volume license, looks up the project feature it belongs to and asks the
        /// licensing support to check that license only when the project uses that feature; does
        /// nothing without licensing support.
        /// </summary>
        protected void CheckForVolumeLicenseAvailability()
        {
            IVolumeLicensingSupport volumeLicensingSupport = ParentKTTStep.ParentActivity.VolumeLicensingSupport;

            if(volumeLicensingSupport != null)
            {
                foreach(LicenseCode licenseCode in new[]
                {
                    LicenseCode.CheckRecognitionVolume,
                    LicenseCode.CursivePageVolume,
                    LicenseCode.CursiveFieldVolume,
                    LicenseCode.ArabicRecognitionVolume,
                    LicenseCode.KtaTransformation,
                    LicenseCode.KtaImaging
                })
                {
                    // Starts at 0 for every code; a case that does not assign a feature keeps 0.
                    ProjectLicenseFeatures projectFeature = 0;

                    switch(licenseCode)
                    {
                        case LicenseCode.CheckRecognitionVolume:
                            projectFeature = ProjectLicenseFeatures.CheckRecognition;
                            break;

                        case LicenseCode.CursiveFieldVolume:
                            projectFeature = ProjectLicenseFeatures.CursiveFieldExtraction;
                            break;

                        case LicenseCode.CursivePageVolume:
                            projectFeature = ProjectLicenseFeatures.CursiveRecognition;
                            break;

                        case LicenseCode.ArabicRecognitionVolume:
                            projectFeature = ProjectLicenseFeatures.Arabic;
                            break;

                        // Skipped unless the project uses the Transformation feature; when it
                        // does, projectFeature stays 0, HasFlag of 0 is true, and the license
                        // check below runs.
                        case LicenseCode.KtaTransformation:
                            if(!TransformationProject.Data.UsedLicenseFeatures.HasFlag(ProjectLicenseFeatures.Transformation))
                            {
                                continue;
                            }

                            break;

                        // KtaImaging is also tied to the Transformation feature, so a project with
                        // that flag causes both the KtaTransformation and the KtaImaging checks.
                        case LicenseCode.KtaImaging:
                            projectFeature = ProjectLicenseFeatures.Transformation;
                            break;

                        case LicenseCode.CheckRecognitionPage:
                        case LicenseCode.CheckRecognitionServerLicence:
                            break;
                    }

                    // HasFlag is true when every bit of projectFeature is set in the project's
                    // used features.
                    if(TransformationProject.Data.UsedLicenseFeatures.HasFlag(projectFeature))
                    {
                        Logger.LogInfo(
                            "Project '{0}', version {1:0.##} has {2} feature enabled.", TransformationProject.Data.Identity.Id,
                            TransformationProject.Data.Identity.Version, projectFeature.ToString("F"));

                        volumeLicensingSupport.CheckForLicenseAvailability(licenseCode, ParentStep.ParentTask.Tenant);
                    }
                }
            }
        }

        protected void CheckForImagingLicenseAvailability()
        {
            // Checks only the imaging license, with no project feature test; does nothing without
            // licensing support.
            IVolumeLicensingSupport volumeLicensingSupport = ParentKTTStep.ParentActivity.VolumeLicensingSupport;
            if(volumeLicensingSupport != null)
            {
                volumeLicensingSupport.CheckForLicenseAvailability(LicenseCode.KtaImaging, ParentStep.ParentTask.Tenant);
            }
        }

        /// <summary>
        /// Saves with no conversion options; see the overload for the folder layout.
        /// </summary>
        protected string SaveDocumentToDisk(IDocument document)
        {
            return SaveDocumentToDisk(document, ConvertOptions.None);
        }

        /// <summary>
        /// Writes the document under the tenant's XData folder in a subfolder named after the
        /// document id and returns the .xfd path inside it; for id "A1" the result is
        /// &lt;xdata&gt;/A1/A1.xfd. That path's parent is what CleanUp deletes and what the sandbox
        /// copy reads.
        /// </summary>
        protected string SaveDocumentToDisk(IDocument document, ConvertOptions convertOptions)
        {
            using(ActivityScope activityScope = Logger.StartNewActivity(
                "Save document {0} with {1} pages to disk with {2} conversion options", document.Id, document.Pages.Count, convertOptions))
            {
                string dataPath = Path.Combine(Singleton<TenantFileSystem>.Instance.GetXDataFolder(ParentStep.ParentTask.Tenant), document.Id);

                if(!Directory.Exists(dataPath))
                {
                    Directory.CreateDirectory(dataPath);
                }

                // Task values are passed to the converter as a plain dictionary, with null values
                // replaced by empty strings.
                var taskContext = new Dictionary<string, string>();
                if(ParentKTTStep.ParentActivity.Task.Values != null)
                {
                    foreach(string key in ParentKTTStep.ParentActivity.Task.Values.AllKeys)
                    {
                        taskContext.Add(key, ParentKTTStep.ParentActivity.Task.Values[key] ?? string.Empty);
                    }
                }

                Converter.SaveToDisk(document, dataPath, convertOptions, taskContext);

                // Only builds the path; this method does not create the .xfd entry, which is left
                // to the converter.
                string processedFolder = Path.Combine(dataPath, document.Id + ".xfd");
                return processedFolder;
            }
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "If this fail, it's ok")]
        protected void HandleDocumentSandboxFunctionality(string folderPath, Exception ex)
        {
            if(_sandboxEnabled && ex != null)
            {
                try
                {
                    string failedDocumentsDir = CopyDocumentsToSandbox(folderPath, ex, ParentStep.ParentTask.Tenant);

                    // The format arguments are out of order on purpose: {2} is the sandbox folder,
                    // {0} the source path and {1} the document id.
                    Logger.LogInfo(
                        "Exceptional XFolder has been saved to the sandbox folder ({2}).\nXFolder path: {0}\nDocument ID={1}",
                        folderPath, Document.Id, failedDocumentsDir);
                }
                catch(Exception sandboxEx)
                {
                    Logger.LogError(
                        "Failed to move erroneous XFolder to the sandbox folder: {2}\nXFolder path: {0}\nDocument ID={1}",
                        folderPath, Document.Id, sandboxEx);
                }
            }
        }

        /// <summary>
        /// Throws when the task is null, stops and logs its metrics, then treats an error or
        /// warning completion as a failure; the returned TaskMetrics may be null when none can be
        /// found.
        /// </summary>
        protected TaskMetrics HandleReturnTask(SchedulerTask returnTask)
        {
            using(ActivityScope activityScope = Logger.StartNewActivity("Handle returned KTT task for {0}", NameForLogging))
            {
                TaskMetrics taskMetrics = null;

                if(returnTask == null)
                {
                    throw new CPUServerException("Critical KTT exception occured");
                }

                if(returnTask.Metrics != null)
                {
                    // Metrics are stopped before being read so the logged timings are final.
                    returnTask.Metrics.Stop();

                    // Without a document nothing is logged and null is returned even when metrics
                    // exist.
                    if(Document != null)
                    {
                        taskMetrics = GetTaskMetrics(returnTask.Metrics, Document);
                        LogMetrics(Document.Id, returnTask.Metrics);
                    }
                }

                // Only KTT_ERROR_COMPLETE and KTT_WARNING_COMPLETE are failures; a warning
                // completion fails the same way an error does, and every other code returns
                // normally.
                if(returnTask.ErrorCode == eReturnCode.KTT_ERROR_COMPLETE || returnTask.ErrorCode == eReturnCode.KTT_WARNING_COMPLETE)
                {
                    // Same rejection rule as in ProcessTransformationTask: reject unless the
                    // tenant disallows it or the task is in extraction or extraction optimization,
                    // in which case an exception carrying the task's error message is thrown.
                    if(ParentStep.ParentTask.Tenant.RejectDocumentsOnExceptions && returnTask.TaskState != eTask.KTT_EXTRACTION &&
                        returnTask.TaskState != eTask.KTT_EXTRACTION_OPTIMIZATION)
                    {
                        RejectDocument(returnTask.ErrorMessage);
                    }
                    else
                    {
                        string exceptionMessage = string.Format(
                            CultureInfo.InvariantCulture, "KTT processing failure: {0}\n", returnTask.ErrorMessage);

                        throw new CPUServerException(exceptionMessage);
                    }
                }

                return taskMetrics;
            }
        }

        /// <summary>
        /// Returns null when the parent activity is not a BaseTransformationActivityExecution; the
        /// lookup is timed by the PerformanceExecutor scope.
        /// </summary>
        protected TransformationProjectData GetTransformationProject(IDocument document)
        {
            TransformationProjectData project;
            using(new PerformanceExecutor("Getting project data"))
            {
                var baseTransformationActivity = ParentKTTStep.ParentActivity as BaseTransformationActivityExecution;
                project = baseTransformationActivity != null ? baseTransformationActivity.GetTransformationProject(document) : null;
            }

            return project;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not appropriate")]
        protected DynamicSpecificKnowledgebaseData GetDynamicSpecificKnowledgebaseData()
        {
            DynamicSpecificKnowledgebaseData data;
            using(new PerformanceExecutor("Getting DSKB data"))
            {
                var baseTransformationActivity = ParentKTTStep.ParentActivity as BaseTransformationActivityExecution;
                data = baseTransformationActivity != null
                    ? baseTransformationActivity.GetDskbOrEmptyFolderFromProject(Repository, TransformationProject)
                    : null;
            }

            return data;
        }

        /// <summary>
        /// Deletes the document folder, releases the Dskb handle so the next Dskb read fetches
        /// fresh data, and unlocks the process if busy; the project handle is kept. serviceProcess
        /// must not be null.
        /// </summary>
        protected void PostClean(string folderPath, IServiceProcess serviceProcess)
        {
            using(ActivityScope activityScope =
                    Logger.StartNewActivity("Remove temporary folders/files and unlock service process after execution of {0}", NameForLogging))
            {
                if(!string.IsNullOrEmpty(folderPath))
                {
                    CleanUp(folderPath);
                }

                // The field is cleared after disposal so Dispose does not release the same handle
                // a second time.
                if(_dskbHandle != null)
                {
                    _dskbHandle.Dispose();
                    _dskbHandle = null;
                }

                if(serviceProcess.IsBusy)
                {
                    serviceProcess.Unlock();
                }
            }
        }

        /// <summary>
        /// Creates a fresh folder named prefix plus a new GUID under the tenant's failed-documents
        /// folder in DocumentsSandbox, copies the files of folderPath's parent directory into it
        /// and adds exceptions_info.txt with the exception text; returns the new folder's path.
        /// </summary>
        private static string CopyDocumentsToSandbox(string folderPath, Exception executionException, TenantInformation tenant,
            string prefix = "")
        {
            string sandboxFolder = Path.Combine(
                Singleton<TenantFileSystem>.Instance.GetFailedDocumentsFolder(tenant), "DocumentsSandbox");

            if(!Directory.Exists(sandboxFolder))
            {
                Directory.CreateDirectory(sandboxFolder);
            }

            string movedDocumentsFolder = Path.Combine(sandboxFolder, prefix + Guid.NewGuid().ToString("D"));

            // A directory with a fresh GUID name is not expected to exist; deleting it anyway
            // guarantees the copy starts empty.
            if(Directory.Exists(movedDocumentsFolder))
            {
                Directory.Delete(movedDocumentsFolder, true);
            }

            Directory.CreateDirectory(movedDocumentsFolder);

            // Only files directly in the directory are copied; subdirectories are not.
            var xfdFolder = new DirectoryInfo(Path.GetDirectoryName(Path.GetFullPath(folderPath)));

            foreach(FileInfo file in xfdFolder.GetFiles())
            {
                file.CopyTo(Path.Combine(movedDocumentsFolder, file.Name), true);
            }

            if(executionException != null)
            {
                File.WriteAllText(Path.Combine(movedDocumentsFolder, "exceptions_info.txt"), executionException.ToString());
            }

            return movedDocumentsFolder;
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "All exceptions can be handled in the same way")]
        private static TaskMetrics GetTaskMetrics(IEnumerable<IMetrics> metricsList, IDocument document)
        {
            TaskMetrics taskMetrics;

            try
            {
                taskMetrics = metricsList.Single(metrics => metrics is TaskMetrics) as TaskMetrics;

                if(taskMetrics != null)
                {
                    Logger.LogVerbose("TaskMetrics.ProjectLoadingTime = {0} ms", taskMetrics.ProjectLoadingTime.TotalMilliseconds);
                    Logger.LogVerbose("TaskMetrics.UsedExtractionProcess = {0}", taskMetrics.UsedExtractionProcess);
                    Logger.LogVerbose("TaskMetrics.UsedPartition = {0}", taskMetrics.UsedPartition);
                    Logger.LogVerbose("TaskMetrics.ProjectReloaded = {0}", taskMetrics.ProjectReloaded);
                    Logger.LogVerbose("TaskMetrics.TimeInClassification = {0} ms", taskMetrics.TimeInClassification.TotalMilliseconds);
                    Logger.LogVerbose("TaskMetrics.TimeInExtraction = {0} ms", taskMetrics.TimeInExtraction.TotalMilliseconds);
                    Logger.LogVerbose("TaskMetrics.TimeInExtractionProcess = {0} ms", taskMetrics.TimeInExtractionProcess.TotalMilliseconds);
                    Logger.LogVerbose("TaskMetrics.TimeInOcr = {0} ms", taskMetrics.TimeInOcr.TotalMilliseconds);
                    Logger.LogVerbose("TaskMetrics.TimeInPdfGeneration = {0} ms", taskMetrics.TimeInPdfGeneration.TotalMilliseconds);
                    Logger.LogVerbose("TaskMetrics.TimeInSeparation = {0} ms", taskMetrics.TimeInSeparation.TotalMilliseconds);
                }
            }
            catch(Exception)
            {
                //ok, taskMetrics is null.
                Logger.LogWarning("There is no task metrics for document {0}.", document.Id);
                return null;
            }

            return taskMetrics;
        }

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "We don't.")]
        private static void LogMetrics(string id, IEnumerable<IMetrics> metrics)
        {
            var stringBuilder = new StringBuilder();

            stringBuilder.AppendLine("\n-------------------------------------");
            stringBuilder.AppendFormat(CultureInfo.CurrentCulture, "\nDocument ID: {0}", id);

            foreach(IMetrics metric in metrics)
            {
                // Entries of other metric types are skipped, so the block holds only the id when
                // the list has no TaskMetrics.
                if(metric is TaskMetrics)
                {
                    var taskMetrics = metric as TaskMetrics;

                    stringBuilder.AppendFormat(CultureInfo.CurrentCulture, "\nProjectLoadingTime: {0}", taskMetrics.ProjectLoadingTime);
                    stringBuilder.AppendFormat(CultureInfo.CurrentCulture, "\nProjectReloaded: {0}", taskMetrics.ProjectReloaded);
                    stringBuilder.AppendFormat(CultureInfo.CurrentCulture, "\nTimeInExtractionProcess: {0}", taskMetrics.TimeInExtractionProcess);
                    stringBuilder.AppendFormat(CultureInfo.CurrentCulture, "\nTimeInScheduler: {0}", taskMetrics.TimeInScheduler);
                    stringBuilder.AppendFormat(CultureInfo.CurrentCulture, "\nTimeInOcr: {0}", taskMetrics.TimeInOcr);
                    stringBuilder.AppendFormat(CultureInfo.CurrentCulture, "\nUsedPartition: {0}", taskMetrics.UsedPartition);
                    stringBuilder.AppendFormat(CultureInfo.CurrentCulture, "\nTimeInPdfGeneration: {0}", taskMetrics.TimeInPdfGeneration);

                    if(taskMetrics.TimeInExtractionProcess.TotalMilliseconds > 50)
                    {
                        PerfLogger.LogInfo("TimeInExtractionProcess: {0}", taskMetrics.TimeInExtractionProcess);
                    }

                    if(taskMetrics.TimeInClassification.TotalMilliseconds > 50)
                    {
                        PerfLogger.LogInfo("TimeInClassification: {0}", taskMetrics.TimeInClassification);
                    }

                    if(taskMetrics.TimeInPdfGeneration.TotalMilliseconds > 50)
                    {
                        PerfLogger.LogInfo("TimeInPdfGeneration: {0}", taskMetrics.TimeInPdfGeneration);
                    }

                    if(taskMetrics.TimeInOcr.TotalMilliseconds > 50)
                    {
                        PerfLogger.LogInfo("TimeInOcr: {0}", taskMetrics.TimeInOcr);
                    }
                }
            }

            stringBuilder.AppendLine("\n-------------------------------------");
            PerfLogger.LogInfo(stringBuilder.ToString());
        }

        /// <summary>
        /// Standard dispose pattern; releases both handles and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// _disposed is set first, so repeated calls do nothing; handles are released only when
        /// disposing is true.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if(!_disposed)
            {
                _disposed = true;

                if(disposing)
                {
                    if(_dskbHandle != null)
                    {
                        _dskbHandle.Dispose();
                    }

                    if(_transformationProjectHandle != null)
                    {
                        _transformationProjectHandle.Dispose();
                    }
                }
            }
        }
    }
}
