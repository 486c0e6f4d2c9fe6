/*
 * Base class for running one document through a transformation (KTT) step: it builds scheduler
 * tasks, hands them to a transformation service process, turns the returned task into metrics or
 * an exception, and cleans up afterwards. A derived class is expected to call SaveDocumentToDisk
 * to get an .xfd path, CreateTask with that path, ProcessTransformationTask, then
 * HandleReturnTask. On failure it calls HandleDocumentSandboxFunctionality, and in every case
 * PostClean. Project data and the dynamic knowledge base (DSKB) are loaded lazily through the
 * parent activity and cached in fields. Those cached objects are shared by the licence checks, the
 * online-learning folder lookup and the final unlock in PostClean.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Agility.Sdk.Model.Variables;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.Execution;
using Galtarix.CEBPM.CPUServer.Core.Licensing;
using Galtarix.CEBPM.CPUServer.Core.OnlineLearning;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ActivityExecution;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools;
using Galtarix.CEBPM.CPUServer.Core.ScriptSecurity;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Extensions;
using Galtarix.Server.Scheduler.Interface;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;
using ProjectLicenseFeatures = DalsaTix.Core.Model.Enumerations.ProjectLicenseFeatures;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel
{
    /// <summary>
    /// Derived classes supply the concrete execution. The constructor only stores its arguments and
    /// reads the sandbox switch; nothing is loaded until a property needs it.
    /// </summary>
    public abstract class KTTDocumentExecution : KTTDocumentExecutionAbstract
    {
        private readonly IRepository _repository;
        /// <summary>
        /// Stays false unless the app setting holds a value that bool.TryParse accepts, so a
        /// missing or malformed setting disables the sandbox copy.
        /// </summary>
        private readonly bool _sandboxEnabled;
        /// <summary>
        /// Cache behind TransformationProject; null means "not loaded yet", so a null result from
        /// the loader is fetched again on the next read.
        /// </summary>
        private TransformationProjectData _transformationProjectData;
        /// <summary>
        /// Cache behind Dskb with the same null-means-reload rule as the project cache.
        /// </summary>
        private DynamicSpecificKnowledgebaseData _dskb;

        /// <summary>
        /// Receives the metric summary and any slow-phase lines written by LogMetrics.
        /// </summary>
        private static readonly Logger PerfLogger = Logger.GetAssemblyPerformanceLogger();
        private static readonly Logger Logger = Logger.GetAssemblyLogger<KTTDocumentExecution>();

        protected KTTDocumentExecution(
            KTTExecutionStep parentStep, IDocument document, ICaptureProjectServiceManager projectManager,
            DateTime dueDate, short priority, IRepository repository)
        {
            ParentStep = parentStep;
            // The same step is kept twice: ParentStep exposes it through the IExecutionStep
            // interface, and ParentKTTStep keeps the concrete type for access to the
            // transformation task and activity.
            ParentKTTStep = parentStep;
            Document = document;
            CaptureProjectServiceManager = projectManager;
            ActivityDueDate = dueDate;
            ActivityPriority = priority;
            _repository = repository;

            // <appSettings>
            //     <add key="EnableDocumentsSandBoxFeature" value="true" />
            // </appSettings>
            //  add sandbox functionality 
            string enableSandbox =
                ConfigurationManager.AppSettings["EnableDocumentsSandBoxFeature"];
            bool value;
            // bool.TryParse ignores case, so "True" and "true" both enable the feature; any other
            // text leaves the default false.
            if (!string.IsNullOrEmpty(enableSandbox) && bool.TryParse(enableSandbox, out value))
            {
                _sandboxEnabled = value;
            }
        }

        public sealed override TransformationProjectData TransformationProject
        {
            // Lazy load: the first read asks the parent activity for the project of the current
            // Document. Because ?? retries on null, a project that cannot be found is looked up
            // again on each access.
            get { return _transformationProjectData ?? (_transformationProjectData = GetTransformationProject(Document)); }
            protected set { _transformationProjectData = value; }
        }

        public sealed override DynamicSpecificKnowledgebaseData Dskb
        {
            // Lazy load via GetDynamicSpecificKnowledgebaseData, which itself reads
            // TransformationProject first. A null DSKB is not cached, so every read retries the
            // lookup.
            get { return _dskb ?? (_dskb = GetDynamicSpecificKnowledgebaseData()); }
            protected set { _dskb = value; }
        }

        public sealed override IExecutionStep ParentStep { get; protected set; }
        public KTTExecutionStep ParentKTTStep { get; protected set; }
        public sealed override DateTime ActivityDueDate { get; protected set; }
        public sealed override short ActivityPriority { get; protected set; }
        public sealed override IDocument Document { get; protected set; }
        protected ICaptureProjectServiceManager CaptureProjectServiceManager { get; private set; }

        protected IRepository Repository => _repository;

        /// <summary>
        /// Returns null when the project has online learning switched off.
        /// </summary>
        protected string OnlineLearningFolderFromProject
        {
            get
            {
                string path = null;
                if (TransformationProject.Data.IsOnlineLearningEnabled)
                {
                    // An empty temp folder for the tenant is always requested first and becomes
                    // the result unless a DSKB folder replaces it below.
                    path = ParentKTTStep.ParentTransformationTask.DSKBManager.GetEmptyTempFolder(ParentStep.ParentTask.Tenant.TenantCode);
                    // The DSKB folder wins only when the project names an online-learning folder
                    // and the DSKB was loaded. Evaluating Dskb here may trigger the lazy load.
                    if (!string.IsNullOrEmpty(TransformationProject.Data.OnlineLearningFolderId) && (Dskb != null))
                    {
                        path = Dskb.FolderPath;
                    }
                }

                return path;
            }
        }

        /// <summary>
        /// True only when the document has a type, that type's Id differs from the one fixed Id
        /// below, and the type has a non-empty name.
        /// </summary>
        public static bool IsClassifiedDocument(IDocument document)
        {
            return document.DocumentType != null &&
                   document.DocumentType.Id != "298D0A0CFE2342A4BB66E240E9E2967D" &&
                   !string.IsNullOrEmpty(document.DocumentType.Name);
        }

        /// <summary>
        /// Gets the DSKB from project. If it is not set, an empty folder is returned.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="manager">The manager.</param>
        /// <param name="project">The project data.</param>
        public static DynamicSpecificKnowledgebaseData GetDSKBOrEmptyFolderFromProject(IRepository repository,
            IDynamicSpecificKnowledgebaseManager manager, TransformationProjectData project)
        {
            return GetDSKBOrEmptyFolderFromProject(repository, manager, project, true);
        }

        /// <summary>
        /// Gets the DSKB from project. If it is not set, an empty folder is returned.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="manager">The manager.</param>
        /// <param name="project">The project data.</param>
        /// <param name="incrementLock">if set to <c>true</c> [increment lock].</param>
        public static DynamicSpecificKnowledgebaseData GetDSKBOrEmptyFolderFromProject(IRepository repository,
            IDynamicSpecificKnowledgebaseManager manager, TransformationProjectData project, bool incrementLock)
        {
            // Stays null when the manager finds no DSKB or the repository cannot be reached, so
            // callers must handle a null return.
            DynamicSpecificKnowledgebaseData dskb = null;

            try
            {
                dskb = manager.GetLatestDskbExtensionForRead(repository, project.Data.OnlineLearningFolderId, project.Identity.Tenant);

                if (dskb != null)
                {
                    // Locking marks the DSKB as in use; PostClean later calls MarkAsFree on the
                    // cached Dskb to release it.
                    if (incrementLock)
                    {
                        dskb.MarkAsLocked();
                    }
                }
            }
            catch (RepositoryAccessException ex)
            {
                Logger.LogWarning("Cannot access online learning folder '{0}' used in KTT project {1}.{2}: {3}",
                    project.Data.OnlineLearningFolderId, project.Data.Identity.Id,
                    project.Data.Identity.Version, ex.Message);
            }

            return dskb;
        }

        /// <summary>
        /// Builds the scheduler request for one processing phase. The tracking file name is
        /// folderPath plus ".tai", so "C:\x\doc1\doc1.xfd" becomes "C:\x\doc1\doc1.xfd.tai".
        /// </summary>
        protected static SchedulerTask CreateTask(
            ServerExecutionTask task, string folderPath, string projectFileName, string onlineLearningPath,
            string pdfSettingsData, int pageCount)
        {
            var schedulerTask = new SchedulerTask
            {
                TrackActionItems = true,
                TrackingFilename = folderPath + ".tai",
            };

            switch (task)
            {
                case ServerExecutionTask.Separation:
                    schedulerTask.InitForSeparateDocument(folderPath, projectFileName, 1, 0, pageCount,
                        onlineLearningPath);
                    break;

                // Classification and Extraction share InitForProcessDocument and differ only in
                // which of the first two flags is true.
                case ServerExecutionTask.Classification:
                    schedulerTask.InitForProcessDocument(folderPath, projectFileName, 1, 0, true, false,
                        false, pageCount, onlineLearningPath);
                    break;

                case ServerExecutionTask.Extraction:
                    schedulerTask.InitForProcessDocument(folderPath, projectFileName, 1, 0, false, true,
                        false, pageCount, onlineLearningPath);
                    break;

                // pageCount is not passed for OnlineLearning or PdfGeneration, and pdfSettingsData
                // is used only by PdfGeneration.
                case ServerExecutionTask.OnlineLearning:
                    schedulerTask.InitForOnlineLearning(folderPath, projectFileName, 1, onlineLearningPath);
                    break;

                case ServerExecutionTask.PdfGeneration:
                    schedulerTask.InitForPdfGeneration(folderPath, projectFileName, 1, 0, pdfSettingsData, onlineLearningPath);
                    break;

                default:
                    // Any other ServerExecutionTask value is rejected before metrics are started.
                    throw new NotSupportedException();
            }

            // Metrics are started after initialisation, so the measured time covers scheduling and
            // processing; HandleReturnTask stops them.
            schedulerTask.Metrics = MetricsExtensions.StartNew();

            return schedulerTask;
        }

        /// <summary>
        /// Returns null when the service process is not a TransformationProcess. HandleReturnTask
        /// treats that null as a critical failure.
        /// </summary>
        protected static SchedulerTask ProcessTransformationTask(IServiceProcess serviceProcess, SchedulerTask task)
        {
            SchedulerTask returnTask = null;
            var transformationProcess = serviceProcess as TransformationProcess;
            if (transformationProcess != null)
            {
                returnTask = transformationProcess.ProcessTask(task);
            }

            return returnTask;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
                         Justification = "Handle all exception in single manner")]
        protected static void CleanUp(string folderPath)
        {
            using (Logger.StartNewActivity("Clean up after processing document"))
            {
                string folderName = string.Empty;
                try
                {
                    folderName = Path.GetDirectoryName(folderPath);

                    if (Directory.Exists(folderName))
                    {
                        Directory.Delete(folderName, true);
                    }
                }
                catch (Exception)
                {
                    // folderName is still empty here if Path.GetDirectoryName itself threw.
                    Logger.LogWarning("Failed to delete {0}", folderName);
                }
            }
        }

        /// <summary>
        /// For each volume licence, checks availability with the tenant's licence checker when the
        /// project's used licence features include the matching feature. Nothing is checked when
        /// the activity has no checker.
        /// </summary>
        protected void CheckForVolumeLicenseAvailability()
        {
            IVolumeLicensingSupport licenseChecker = ParentKTTStep.ParentActivity.VolumeLicensingSupport;

            if (licenseChecker != null)
            {
                LicenseCode[] licensesToCheck = new[]
                {
                    LicenseCode.CheckRecognitionVolume, LicenseCode.CursivePageVolume, LicenseCode.CursiveFieldVolume,
                    LicenseCode.ArabicRecognitionVolume, LicenseCode.KtaTransformation, LicenseCode.KtaImaging
                };
                foreach (LicenseCode licenseCode in licensesToCheck)
                {
                    ProjectLicenseFeatures projectFeatures = ProjectLicenseFeatures.None;

                    // Maps each licence code to the project feature that requires it. The mapping
                    // is used exactly as written, including CursivePageVolume to Logo.
                    switch (licenseCode)
                    {
                        case LicenseCode.CheckRecognitionVolume:
                            projectFeatures = ProjectLicenseFeatures.Checkbox;
                            break;

                        case LicenseCode.CursiveFieldVolume:
                            projectFeatures = ProjectLicenseFeatures.Icr;
                            break;

                        case LicenseCode.CursivePageVolume:
                            projectFeatures = ProjectLicenseFeatures.Logo;
                            break;

                        case LicenseCode.ArabicRecognitionVolume:
                            projectFeatures = ProjectLicenseFeatures.Arabic;
                            break;

                        case LicenseCode.KtaTransformation:
                            // Projects that use KtaImaging skip the KtaTransformation check; the
                            // KtaImaging entry later in the loop covers them.
                            if (((ProjectLicenseFeatures)TransformationProject.Data.UsedLicenseFeatures).HasFlag(ProjectLicenseFeatures.KtaImaging))
                            {
                                // KTA Transformation capacity should be checked only for KTA Transformation
                                continue;
                            }

                            // Enum.HasFlag with a zero value is always true, so with None the
                            // check below always runs. For example, a project with only Icr set
                            // still has KtaTransformation capacity checked.
                            projectFeatures = ProjectLicenseFeatures.None;
                            break;

                        case LicenseCode.KtaImaging:
                            projectFeatures = ProjectLicenseFeatures.KtaImaging;
                            break;
                    }

                    if (((ProjectLicenseFeatures)TransformationProject.Data.UsedLicenseFeatures).HasFlag(projectFeatures))
                    {
                        Logger.LogInfo("Project '{0}', version {1:0.##} has {2} feature enabled.",
                             TransformationProject.Data.Identity.Id, TransformationProject.Data.Identity.Version, projectFeatures.ToString("F"));

                        // The shown code only calls this method; whether it throws or records when
                        // capacity is exhausted is decided by the licence checker.
                        licenseChecker.CheckForLicenseAvailability(licenseCode, ParentStep.ParentTask.Tenant);
                    }
                }
            }
        }

        /// <summary>
        /// Checks only the KtaImaging licence, without looking at the project's features; it does
        /// nothing when the activity has no checker.
        /// </summary>
        protected void CheckForImagingLicenseAvailability()
        {
            IVolumeLicensingSupport licenseChecker = ParentKTTStep.ParentActivity.VolumeLicensingSupport;

            if (licenseChecker != null)
            {
                licenseChecker.CheckForLicenseAvailability(LicenseCode.KtaImaging, ParentStep.ParentTask.Tenant);
            }
        }

        protected string SaveDocumentToDisk(IDocument document)
        {
            return SaveDocumentToDisk(document, ConvertOptions.Default);
        }

        /// <summary>
        /// Writes the document into a per-tenant folder named after the document Id and returns
        /// "&lt;folder&gt;\&lt;Id&gt;.xfd". The path is built here, not checked against what
        /// SaveToDisk wrote.
        /// </summary>
        protected string SaveDocumentToDisk(IDocument document, ConvertOptions convertOptions)
        {
            using (Logger.StartNewActivity("Save document {0} with {1} pages to disk with {2} conversion options",
                   document.Id, document.Pages.Count, convertOptions))
            {
                string xDataFolder = Path.Combine(Singleton<TenantFileSystem>.Instance.GetXDataFolder(
                    ParentStep.ParentTask.Tenant.TenantCode), document.Id);
                // The folder is reused if it already exists; leftover files from an earlier run
                // are not removed here.
                if (!Directory.Exists(xDataFolder))
                {
                    Directory.CreateDirectory(xDataFolder);
                }

                // The job's input variables are passed to SaveToDisk as name/value pairs keyed by
                // display name.
                Dictionary<string, string> globalConfigurations = new Dictionary<string, string>();
                InputOutputVariables docVariables = ParentKTTStep.ParentActivity.JobActivity.InputOutputVariables;
                JobVariableCollection inputVariables = docVariables?.InputVariables;

                if (inputVariables != null)
                {
                    foreach (JobVariable inputVariable in inputVariables)
                    {
                        // A null value becomes an empty string. Dictionary.Add throws
                        // ArgumentException if two input variables share a display name.
                        globalConfigurations.Add(inputVariable.DisplayName, inputVariable.Value == null ? string.Empty : inputVariable.Value.ToString());
                    }
                }

                document.SaveToDisk(xDataFolder, convertOptions, globalConfigurations);

                return Path.Combine(xDataFolder, document.Id + ".xfd");
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
                         Justification = "If this fail, it's ok")]
        protected void HandleDocumentSandboxFunctionality(string folderPath, Exception ex)
        {
            // Copies the working folder only when the sandbox setting is on and a real exception
            // is supplied; otherwise it does nothing.
            if (_sandboxEnabled && ex != null)
            {
                try
                {
                    // If something has been wrong XFD has to be save in sandbox folder
                    // it allows to detect what exactly has been wrong.

                    // sandbox is enabled
                    string path = CopyDocumentsToSandbox(folderPath, ex, ParentStep.ParentTask.Tenant.TenantCode);
                    // The placeholders are out of order: {2} is the sandbox path, {0} the XFolder
                    // path and {1} the document Id.
                    Logger.LogInfo("Exceptional XFolder has been saved to the sandbox folder ({2}).\nXFolder path: {0}\nDocument ID={1}",
                                    folderPath, Document.Id, path);
                }
                catch (Exception moveEx)
                {
                    Logger.LogError("Failed to move erroneous XFolder to the sandbox folder: {2}\nXFolder path: {0}\nDocument ID={1}",
                                 folderPath, Document.Id, moveEx);
                }
            }
        }

        /// <summary>
        /// Converts the scheduler's answer into metrics or an exception. The order is fixed: null
        /// check, stopping and logging metrics, then the error code check.
        /// </summary>
        protected TaskMetrics HandleReturnTask(SchedulerTask returnTask)
        {
            using (Logger.StartNewActivity("Handle returned KTT task for {0}", NameForLogging))
            {
                TaskMetrics taskMetrics = null;

                if (returnTask == null)
                {
                    // A null task is what ProcessTransformationTask returns for a process that is
                    // not a TransformationProcess.
                    throw new CPUServerException("Critical KTT exception occured");
                }

                if (returnTask.Metrics != null)
                {
                    // Metrics are stopped and logged before the error check, so timings are
                    // recorded even for a failed task.
                    returnTask.Metrics.Stop();

                    if (Document != null)
                    {
                        taskMetrics = GetTaskMetrics(returnTask.Metrics, Document);
                        LogMetrics(Document.Id, returnTask.Metrics);
                    }
                }

                // Only Error and SysError are fatal; any other return code counts as success and
                // returns the metrics, which may be null.
                if ((returnTask.ErrorCode == eReturnCode.Error) || (returnTask.ErrorCode == eReturnCode.SysError))
                {
                    string message = string.Format(CultureInfo.InvariantCulture,
                        "KTT processing failure: {0}\n", returnTask.ErrorMessage);
                    throw new CPUServerException(message);
                }

                return taskMetrics;
            }
        }

        protected TransformationProjectData GetTransformationProject(IDocument document)
        {
            using (new PerformanceExecutor("Getting project data"))
            {
                // The direct cast throws InvalidCastException if the parent activity is of another
                // type; ?. only guards against a null activity.
                var activity = (BaseTransformationActivityExecution)ParentKTTStep.ParentActivity;
                return activity?.GetTransformationProject(document);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not appropriate")]
        protected DynamicSpecificKnowledgebaseData GetDynamicSpecificKnowledgebaseData()
        {
            using (new PerformanceExecutor("Getting DSKB data"))
            {
                var activity = (BaseTransformationActivityExecution)ParentKTTStep.ParentActivity;
                // Reading TransformationProject here may itself trigger the project lazy load
                // first.
                return activity?.GetDSKBOrEmptyFolderFromProject(Repository, TransformationProject);
            }
        }

        /// <summary>
        /// Call after every execution attempt. It removes the folder holding folderPath, frees the
        /// DSKB and unlocks the process if it is still busy.
        /// </summary>
        protected void PostClean(string folderPath, IServiceProcess serviceProcess)
        {
            using (Logger.StartNewActivity("Remove temporary folders/files and unlock service process after execution of {0}", NameForLogging))
            {
                if (!string.IsNullOrEmpty(folderPath))
                {
                    CleanUp(folderPath);
                }

                // Reading Dskb here can start a DSKB lookup if none was loaded during execution.
                if (Dskb != null)
                {
                    Dskb.MarkAsFree();
                }

                // Unlock is called only while the process reports busy, so calling PostClean on an
                // already unlocked process is harmless.
                if (serviceProcess.IsBusy)
                {
                    serviceProcess.Unlock();
                }
            }
        }

        /// <summary>
        /// Returns the new sandbox folder: "&lt;failed documents
        /// folder&gt;\DocumentsSandbox\&lt;prefix&gt;&lt;new GUID&gt;".
        /// </summary>
        private static string CopyDocumentsToSandbox(string folderPath, Exception executionException, string tenantId,
            string prefix = "")
        {
            string sandboxFolder = Path.Combine(Singleton<TenantFileSystem>.Instance.GetFailedDocumentsFolder(tenantId), "DocumentsSandbox");

            if (!Directory.Exists(sandboxFolder))
            {
                Directory.CreateDirectory(sandboxFolder);
            }

            string targetFolder = Path.Combine(sandboxFolder, prefix + Guid.NewGuid().ToString("D"));
            // A fresh GUID makes an existing folder unlikely; if one exists, it is replaced rather
            // than merged.
            if (Directory.Exists(targetFolder))
            {
                Directory.Delete(targetFolder, true);
            }

            Directory.CreateDirectory(targetFolder);

            // Like CleanUp, this works on the directory that contains folderPath. Only its
            // top-level files are copied, not subdirectories.
            var di = new DirectoryInfo(Path.GetDirectoryName(Path.GetFullPath(folderPath)));
            FileInfo[] fileInfos = di.GetFiles();
            foreach (FileInfo file in fileInfos)
            {
                file.CopyTo(Path.Combine(targetFolder, file.Name), true);
            }

            if (executionException != null)
            {
                // The full exception text, including the stack trace, is stored next to the copied
                // files.
                File.WriteAllText(Path.Combine(targetFolder, "exceptions_info.txt"), executionException.ToString());
            }

            return targetFolder;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
                            Justification = "All exceptions can be handled in the same way")]
        private static TaskMetrics GetTaskMetrics(IEnumerable<IMetrics> metricsList, IDocument document)
        {
            // Single throws when the list has no TaskMetrics or more than one. The catch turns
            // both cases into a warning and a null result.
            try
            {
                // The as cast cannot fail after the type test in the predicate, so this null check
                // only matters for defensive reasons.
                var taskMetrics = metricsList.Single(metrics => (metrics is TaskMetrics)) as TaskMetrics;
                if (taskMetrics != null)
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

                return taskMetrics;
            }
            catch (Exception)
            {
                Logger.LogWarning("There is no task metrics for document {0}.", document.Id);
            }

            return null;
        }

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "We don't.")]
        private static void LogMetrics(string id, IEnumerable<IMetrics> metrics)
        {
            var msg = new StringBuilder();

            msg.AppendLine("\n-------------------------------------");
            msg.AppendFormat(CultureInfo.CurrentCulture, "\nDocument ID: {0}", id);

            foreach (IMetrics m in metrics)
            {
                if (m is TaskMetrics)
                {
                    var tm = m as TaskMetrics;

                    msg.AppendFormat(CultureInfo.CurrentCulture, "\nProjectLoadingTime: {0}", tm.ProjectLoadingTime);
                    msg.AppendFormat(CultureInfo.CurrentCulture, "\nProjectReloaded: {0}", tm.ProjectReloaded);
                    msg.AppendFormat(CultureInfo.CurrentCulture, "\nTimeInExtractionProcess: {0}", tm.TimeInExtractionProcess);
                    msg.AppendFormat(CultureInfo.CurrentCulture, "\nTimeInScheduler: {0}", tm.TimeInScheduler);
                    msg.AppendFormat(CultureInfo.CurrentCulture, "\nTimeInOcr: {0}", tm.TimeInOcr);
                    msg.AppendFormat(CultureInfo.CurrentCulture, "\nUsedPartition: {0}", tm.UsedPartition);
                    msg.AppendFormat(CultureInfo.CurrentCulture, "\nTimeInPdfGeneration: {0}", tm.TimeInPdfGeneration);

                    // Separate performance lines are written only for phases longer than 50 ms.
                    // For example, 120 ms of OCR gets its own line, while 30 ms appears only in
                    // the summary block.
                    if (tm.TimeInExtractionProcess.TotalMilliseconds > 50)
                    {
                        PerfLogger.LogInfo("TimeInExtractionProcess: {0}", tm.TimeInExtractionProcess);
                    }

                    if (tm.TimeInClassification.TotalMilliseconds > 50)
                    {
                        PerfLogger.LogInfo("TimeInClassification: {0}", tm.TimeInClassification);
                    }

                    if (tm.TimeInPdfGeneration.TotalMilliseconds > 50)
                    {
                        PerfLogger.LogInfo("TimeInPdfGeneration: {0}", tm.TimeInPdfGeneration);
                    }

                    if (tm.TimeInOcr.TotalMilliseconds > 50)
                    {
                        PerfLogger.LogInfo("TimeInOcr: {0}", tm.TimeInOcr);
                    }
                }
            }

            msg.AppendLine("\n-------------------------------------");

            PerfLogger.LogInfo(msg.ToString());
        }
    }
}
