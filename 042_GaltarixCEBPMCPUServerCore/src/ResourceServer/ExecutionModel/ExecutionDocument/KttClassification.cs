/*
 * Runs KTT classification, extraction or both on one document. The document is written to a folder
 * on disk, a scheduler task built from the transformation project is sent through the service
 * process, the changed document is read back from the folder, and it is committed. Execute
 * validates the flags and reporting sessions, checks the volume license and locks the document,
 * then either processes it or, when ValidateDocumentCorrectness fails, marks it invalid. Both
 * paths end by reporting to the classification and extraction batch sessions, and any exception
 * becomes a failed DocumentExecutedEventArgs. The two subclasses fix the flags to classification
 * only or extraction only.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.Execution;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.OnlineLearning;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.Reporting;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;
using Galtarix.Reporting.Integration;
using Galtarix.Server.Scheduler.Interface;
using IDocument = Galtarix.CEBPM.DataLayer.Api.IDocument;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument
{
  /// <summary>
  /// DoClassification and DoExtraction start false. At least one must be set, together with the
  /// matching reporting session, before Execute is called; ValidateState enforces this.
  /// </summary>
  public class KTTClassificationExtractionBaseExecution : KTTDocumentExecution
  {
    private readonly Logger _logger = Logger.GetAssemblyLogger<KTTClassificationExtractionBaseExecution>();

    public KTTClassificationExtractionBaseExecution(KTTExecutionStep parentStep, TransformationProjectData transProject, DynamicSpecificKnowledgebaseData dskb, IDocument document, IRepository repository, ICaptureProjectServiceManager manager, DateTime dueDate, short priority)
      : base(parentStep, document, manager, dueDate, priority, repository)
    {
      Dskb = dskb;
      TransformationProject = transProject;
      DoClassification = false;
      DoExtraction = false;
    }

    public bool DoClassification { get; set; }

    public bool DoExtraction { get; set; }

    /// <summary>
    /// Receives one classified-document record per execution when DoClassification is set.
    /// </summary>
    public BatchSession ClassificationReportingBatchSession { get; set; }

    /// <summary>
    /// Receives one extracted-document record per execution when DoExtraction is set.
    /// </summary>
    public BatchSession ExtractionReportingBatchSession { get; set; }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
    public override void Execute(IServiceProcess serviceProcess)
    {
      // Runs before the try block, so an invalid flag or session combination throws straight to
      // the caller, without locking, reporting or the finish callback.
      ValidateState();
      string processorName = string.Empty;
      // Example: both flags set gives "classification and extraction", and only DoExtraction gives
      // "extraction". ValidateState guarantees at least one flag is set. The name is used only in
      // log and timing text.
      if (DoExtraction && DoClassification)
      {
        processorName = "classification and extraction";
      }
      else
      {
        processorName = DoClassification ? "classification" : "extraction";
      }

      using (_logger.StartNewActivity("Perform KTT {0} on document {1}", processorName, Document.Id))
      {
        // This is needed for handling execution task for invalid one, when
        // the task is already locked
        DocumentExecutedEventArgs docExecutedEventArgs = null;
        // Declared outside the try block so the finally callback can pass it to sandbox handling
        // and PostClean; it stays empty if the document was never saved to disk.
        string xfolderPath = string.Empty;
        try
        {
          // License check first, then the exclusive lock. The finally callback unlocks whether or
          // not either step succeeded.
          this.CheckForVolumeLicenseAvailability();
          this.ApplyExclusiveLockToDocument();

          string reason;
          TaskMetrics taskMatrics;
          // When validation fails, the task is not run: the document is marked invalid and
          // committed with tagging, and empty metrics are reported.
          if (ValidateDocumentCorrectness(out reason))
          {
            // The directory of the returned path is what LoadFromDisk reads back below, so the
            // same folder carries the task's output.
            xfolderPath = SaveDocumentToDisk(Document);

            // The task's metrics start measuring here. The call passes the saved path, the project
            // file, the configuration set name, both flags and the page count.
            var schedulerTask = new SchedulerTask { Metrics = MetricsExtensions.StartNew() };
            schedulerTask.InitForProcessDocument(
                xfolderPath,
                this.TransformationProject.ProjectFile,
                "DefaultTAConfigSet",
                1,
                0,
                DoClassification,
                DoExtraction,
                false,
                Document.Pages.Count,
                OnlineLearningFolderFromProject);

            using (var performanceExecution = new PerformanceExecutor(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Create/Execute/Handle KTT {0} task", processorName)))
            {
              SchedulerTask resultTask;
              using (_logger.StartNewActivity("Process KTT {0} task for document {1}", processorName, Document.Id))
              {
                // Returns the task as it comes back from the service process; its metrics are
                // turned into the TaskMetrics used for reporting.
                resultTask = ProcessTransformationTask(serviceProcess, schedulerTask);
              }

              taskMatrics = HandleReturnTask(resultTask);
            }

            using (var loadFromDiskSection = new PerformanceExecutor("Loading document from disk"))
            {
              using (_logger.StartNewActivity("Loading document {0} from disk", Document.Id))
              {
                var task = ParentStep.ParentTask;
                var convHelper = new ConverterCallback(task.ServerOptions, CaptureProjectServiceManager, task.ApiFactory.CaptureConfigurationService, ParentStep.ParentTask.ApiFactory.ServerService, TransformationProject.Data.Identity.Id, TransformationProject.Data.Identity.Version, ParentKTTStep.ParentActivity.VolumeLicensingSupport, ParentStep.ParentTask.Tenant, ParentStep.ParentTask.Repository);
                // Reads the document back into Document from the folder the task worked in, using
                // a callback built from the task's options and services, the project identity and
                // version, and the parent activity's volume licensing support.
                Converter.LoadFromDisk(Document, Path.GetDirectoryName(xfolderPath), convHelper);
                _logger.LogInfo("Document is loaded. Pages count = " + Document.Pages.Count);
              }
            }

            // Runs after the reload, so it sees the document as the task left it.
            ClassificationHelper.UpdateDocumentTypeVariant(Document, ParentStep.ParentTask);

            using (_logger.StartNewActivity("EnsureConsistency {0}", Document.Id))
            {
              // Consistency is ensured before HandleAfterTaskProcessed commits the document.
              LogicalLayerApi.EnsureConsistency(Document);
            }

            HandleAfterTaskProcessed(taskMatrics);
          }
          else
          {
            _logger.LogInfo("Document {0} isn't validated and its processing is skipped: {1}", Document.Id, reason);

            MarkDocumentAsInvalid(reason);
            CommitDocumentWithTagging();
            // Empty metrics let the invalid document still be reported below in the same way as a
            // processed one.
            taskMatrics = new TaskMetrics();
          }

          // perform reporting 
          ReportClassifiedExtractedDocument(taskMatrics);

          // Success completed
          docExecutedEventArgs = new DocumentExecutedEventArgs(this, true, null);
        }
        catch (Exception ex)
        {
          _logger.LogError("Failed to perform KTT {2} on document {0}: {1}", Document.Id, ex.ToString(), processorName);

          // Abnormally completed
          docExecutedEventArgs = new DocumentExecutedEventArgs(this, false, ex);
        }
        finally
        {
          SafelyFinishDocumentProcessing(docExecutedEventArgs,
          delegate()
          {
            this.UnlockDocument(this.Document);

            // Sandbox handling receives the exception on failure and null on success.
            if (docExecutedEventArgs != null)
            {
              HandleDocumentSandboxFunctionality(xfolderPath, docExecutedEventArgs.Error);
            }

            // PostClean runs last, after sandbox handling has used the folder.
            PostClean(xfolderPath, serviceProcess);
          });
        }
      }
    }

    /// <summary>
    /// Commit rules by flag. Classification with extraction and a found type commits without
    /// tagging, then relocks, validates fields and commits with tagging. Classification alone, or
    /// classification with no type found, commits with tagging only. Extraction alone validates and
    /// commits with tagging. Extraction is skipped when classification ran and found no type.
    /// </summary>
    protected virtual void HandleAfterTaskProcessed(TaskMetrics taskMetrics)
    {
      bool validDocTypePresence = true;
      if (DoClassification && !KTTDocumentExecution.IsClassifiedDocument(Document))
      {
        _logger.LogInfo("Document type for document {0} was not determined during classification", Document.Id);
        validDocTypePresence = false;
      }

      bool docCommitted = false;
      if (DoClassification)
      {
        if (DoExtraction && validDocTypePresence)
        {
          this.CommitDocument();
        }
        else
        {
          this.CommitDocumentWithTagging();
        }

        docCommitted = true;

        // additional validations
        Model.ClassificationHelper.ValidateDocumentAfterClassification(Document, ParentStep.ParentTask);
      }

      if (DoExtraction)
      {
        if (validDocTypePresence)
        {
          if (docCommitted)
          {
            // Relocked only when the document was committed above, before validation changes it
            // again.
            ApplyExclusiveLockToDocument();
          }

          // Field validation
          using (var performanceMeasurement = new PerformanceExecutor("Document field validation"))
          {
            using (_logger.StartNewActivity("Validate document {0}", Document.Id))
            {
              var captureDocumentService = ParentStep.ParentTask.ApiFactory.CaptureDocumentService;
              var dt = new DalsaTix.Core.Model.Capture.DocumentTypeIdentity { Id = Document.DocumentType.Id, Name = Document.DocumentType.Name, Version = Document.DocumentType.Version };

              var repo = ParentStep.ParentTask.Repository;
              // When the task's repository is an InMemoryRepository, its inner Repository is
              // passed to validation instead.
              if (repo is SmartMobileComponents.InMemoryRepository)
              {
                repo = ((SmartMobileComponents.InMemoryRepository)repo).Repository;
              }
              // The returned document replaces Document. isValid only selects the log message; the
              // document is committed either way.
              Document = captureDocumentService.ValidateDocumentWithType(ParentStep.ParentTask.Tenant, dt, Document, repo, out var isValid);

              if (!isValid)
              {
                _logger.LogInfo(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Document {0} is not valid.", Document.Id));
              }
              else
              {
                _logger.LogVerbose(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Document {0} is valid", Document.Id));
              }
            }
          }

          this.CommitDocumentWithTagging();
        }
      }
    }

    /// <summary>
    /// Both reporting records are created before either is added, so a failure while creating the
    /// extraction record means neither record is added. Creation errors are logged and rethrown, so
    /// Execute reports the step as failed.
    /// </summary>
    private void ReportClassifiedExtractedDocument(TaskMetrics taskMetrics)
    {
      Galtarix.Reporting.Integration.IDocument reportingDocExtracted = null;
      Galtarix.Reporting.Integration.IDocument reportingDocClassified = null;
      if (DoClassification)
      {
        try
        {
          // The duration is the elapsed local time from ProcessingStartedAt to now.
          reportingDocClassified = ClassificationReportingBatchSession.CreateClassifiedDocument(Document, DateTime.Now - ProcessingStartedAt, taskMetrics);
        }
        catch (Exception exc)
        {
          _logger.LogError("Error while preparing reporting document during classification of document {0}: {1}", Document.Id, exc.ToString());
          throw;
        }
      }

      if (DoExtraction)
      {
        try
        {
          reportingDocExtracted = ExtractionReportingBatchSession.CreateExtractedDocument(Document, DateTime.Now - ProcessingStartedAt, taskMetrics);
        }
        catch (Exception exc)
        {
          _logger.LogError("Error while preparing reporting document during extraction of document {0}: {1}", Document.Id, exc.ToString());
          throw;
        }
      }

      if (reportingDocClassified != null)
      {
        ClassificationReportingBatchSession.AddDocument(reportingDocClassified);
      }

      if (reportingDocExtracted != null)
      {
        ExtractionReportingBatchSession.AddDocument(reportingDocExtracted);
      }
    }

    /// <summary>
    /// Rejects three states: neither flag set, extraction without its reporting session, and
    /// classification without its reporting session. Each is logged and thrown as
    /// InvalidOperationException.
    /// </summary>
    private void ValidateState()
    {
      if (!DoExtraction && !DoClassification)
      {
        const string Error = "Either DoExtraction or DoClassification must be set to true";
        _logger.LogError(Error);
        throw new InvalidOperationException(Error);
      }

      if (DoExtraction && ExtractionReportingBatchSession == null)
      {
        const string Error = "If DoExtraction is set you must set ExtractionReportingBatchSession";
        _logger.LogError(Error);
        throw new InvalidOperationException(Error);
      }

      if (DoClassification && ClassificationReportingBatchSession == null)
      {
        const string Error = "If DoClassification is set you must set ClassificationReportingBatchSession ";
        _logger.LogError(Error);
        throw new InvalidOperationException(Error);
      }
    }
  }

  /// <summary>
  /// KTT Classification only execution for new version of Task Execution pipeline (TE 2.0)
  /// </summary>
  public class KTTClassificationDocumentExecution : KTTClassificationExtractionBaseExecution
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="parentStep"></param>
    /// <param name="transProject"></param>
    /// <param name="dskb"></param>
    /// <param name="document"></param>
    /// <param name="repository"></param>
    /// <param name="manager"></param>
    /// <param name="dueDate"></param>
    /// <param name="priority"></param>
    public KTTClassificationDocumentExecution(KTTExecutionStep parentStep, TransformationProjectData transProject, DynamicSpecificKnowledgebaseData dskb, IDocument document, IRepository repository, ICaptureProjectServiceManager manager, DateTime dueDate, short priority)
      : base(parentStep, transProject, dskb, document, repository, manager, dueDate, priority)
    {
      // Set after the base constructor, which initializes both flags to false.
      DoClassification = true;
      DoExtraction = false;
    }
  }

  /// <summary>
  /// KTT Extraction only execution for new version of Task Execution pipeline (TE 2.0)
  /// </summary>
  public class KTTExtractionDocumentExecution : KTTClassificationExtractionBaseExecution
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="parentStep"></param>
    /// <param name="document"></param>
    /// <param name="repository"></param>
    /// <param name="manager"></param>
    /// <param name="dueDate"></param>
    /// <param name="priority"></param>
    public KTTExtractionDocumentExecution(KTTExecutionStep parentStep, IDocument document, IRepository repository, ICaptureProjectServiceManager manager, DateTime dueDate, short priority)
      : base(parentStep, null, null, document, repository, manager, dueDate, priority)
    {
      // The transformation project and dskb passed to the base are null for this extraction-only
      // case.
      DoExtraction = true;
      DoClassification = false;
    }
  }
}
