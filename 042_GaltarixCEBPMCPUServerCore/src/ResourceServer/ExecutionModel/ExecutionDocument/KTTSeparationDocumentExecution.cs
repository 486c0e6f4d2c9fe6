  /*
   * Runs page separation for one document through an external transformation task and then reloads
   * the separated result from disk. Execute records the start time, checks that the document can
   * be separated, checks volume licensing and validates the document. It then saves the document,
   * runs the separation task with the online learning folder, stores separation and OCR times from
   * the returned metrics, and reloads the document. An unseparable or invalid document is not an
   * error: it is logged and, if invalid, marked and recorded, and the result is still success.
   * Only exceptions produce a failed result, and the finally block hands over sandbox handling and
   * folder cleanup.
   */
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.IO;
  using Galtarix.CEBPM.CPUServer.Common;
  using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
  using Galtarix.CEBPM.CPUServer.Core.Execution;
  using Galtarix.CEBPM.CPUServer.Core.Model;
  using Galtarix.CEBPM.CPUServer.Core.OnlineLearning;
  using Galtarix.CEBPM.CPUServer.Core.Projects;
  using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps;
  using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
  using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools;
  using Galtarix.CEBPM.DataLayer.Api;
  using Galtarix.CEBPM.DataLayer.Extensions;
  using Galtarix.Server.Scheduler.Interface;
  
  namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument
  {
    /// <summary>
    /// Unlike PDF generation, this execution takes no exclusive lock, so its cleanup has no unlock
    /// step.
    /// </summary>
    public class KTTSeparationDocumentExecution : KTTDocumentExecution
    {
      private readonly Logger _logger = Logger.GetAssemblyLogger<KTTSeparationDocumentExecution>();
  
      public KTTSeparationDocumentExecution(
        KTTExecutionStep parentStep, TransformationProjectData transProject, DynamicSpecificKnowledgebaseData dskb,
        IDocument document, ICaptureProjectServiceManager projectManager, DateTime dueDate, short priority, IRepository repository)
        :
        base(parentStep, document, projectManager, dueDate, priority, repository)
      {
        // Both values are set by this constructor, so the task below uses the project and
        // knowledge base chosen by the caller.
        Dskb = dskb;
        TransformationProject = transProject;
      }
  
      [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
      public override void Execute(IServiceProcess serviceProcess)
      {
        using (var scope = _logger.StartNewActivity("Perform KTT separation on document {0}", Document.Id))
        {
          DocumentExecutedEventArgs docExecutedEventArgs = null;
          var xfolderPath = string.Empty;
  
          try
          {
            // The start time is written onto the document before any check, so skipped and failed
            // documents carry it too.
            Document.SetProcessingStartedAt(ProcessingStartedAt);
  
            // When this check fails, nothing is saved and no task runs, yet the result below is
            // still success.
            if (SeparationCommon.CanSeparateDocument(Document))
            {
              CheckForVolumeLicenseAvailability();
  
              string error;
              if (ValidateDocumentCorrectness(out error))
              {
                // Saved without extra options, unlike the PDF path; the returned path drives the
                // reload and the cleanup.
                xfolderPath = base.SaveDocumentToDisk(Document);
                // Initialize task instance 
                var separationTask = KTTDocumentExecution.CreateTask(ServerExecutionTask.Separation, xfolderPath,
                  TransformationProject.FolderPath,
                  OnlineLearningFolderFromProject, string.Empty, Document.Pages.Count
                  );
  
                // The separation task gets the online learning folder where PDF generation gets a
                // temp result folder, and an empty settings string.
                SchedulerTask problemFilesTask = null;
                using (new PerformanceExecutor("Create/Execute/Handle KTT separation task"))
                {
                  using (_logger.StartNewActivity("Process KTT separation task for document {0}", Document.Id))
                  { 
                    problemFilesTask = KTTDocumentExecution.ProcessTransformationTask(serviceProcess, separationTask);
                  }
                  var metrics = HandleReturnTask(problemFilesTask);
                  // The casts to int drop fractional milliseconds, so 12.7 ms is stored as 12.
                  Document.SetTimeInSeparation((int)metrics.TimeInSeparation.TotalMilliseconds);
                  Document.SetTimeInOcr((int)metrics.TimeInOcr.TotalMilliseconds);
                }
                using (_logger.StartNewActivity("Loading document {0} from disk", Document.Id))
                {
                  var activity = ParentStep.ParentTask;
  
                  // The document is reloaded from the saved folder, so its pages reflect the
                  // separation output.
                  Document.LoadFromDisk(Path.GetDirectoryName(xfolderPath), new ConverterCallback(
                    activity.ServerOptions, base.CaptureProjectServiceManager,
                    activity.ApiFactory.CaptureConfigurationService,
                    ParentStep.ParentTask.ApiFactory.ServerService,
                    TransformationProject.Data.Identity.Id, TransformationProject.Data.Identity.Version,
                    ParentKTTStep.ParentActivity.VolumeLicensingSupport,
                    ParentStep.ParentTask.Tenant, ParentStep.ParentTask.Repository));
                }
              }
              else
              {
                _logger.LogWarning("Document {0} isn't validated and its processing is skipped: {1}", Document.Id, error);
                // An invalid document is marked with the error and recorded in the separation
                // history with itself as both source and result, instead of failing the execution.
                MarkDocumentAsInvalid(error);
                ParentStep.BatchSession.AddToSeparationHistory(Document, Document);
              }
            }
            else
            {
              _logger.LogWarning("Document {0} contains PDF but no images and can't be separated. Separation is skipped", Document.Id);
            }

            // Reached on the separate, unseparable and invalid paths alike, all reported as
            // success.
            docExecutedEventArgs = new DocumentExecutedEventArgs(this, true, null);
          }
          catch (Exception ex)
          {
            _logger.LogError("Failed to perform KTT separation document {0}: {1}", Document.Id, ex.ToString());
            // Only exceptions produce a failed result carrying the exception.
            docExecutedEventArgs = new DocumentExecutedEventArgs(this, false, ex);
          }
          finally
          {
              // Sandbox handling gets the recorded error, then PostClean removes the saved folder,
              // which may still be empty if nothing was saved.
              SafelyFinishDocumentProcessing(docExecutedEventArgs, () =>
              {
                  if (docExecutedEventArgs != null)
                  {
                      this.HandleDocumentSandboxFunctionality(xfolderPath, docExecutedEventArgs.Error);
                  }

                  this.PostClean(xfolderPath, serviceProcess);
              });
          }
        }
      }
    }
  }
