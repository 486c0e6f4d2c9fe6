  /*
   * Gives activity-level transformation steps two helpers that open reporting batch sessions for a
   * folder, one for extraction and one for classification. Both pass the parent task's capture
   * project and configuration services and the parent activity to the reporting session. Any
   * failure is logged with the step type, activity name and job id, then rethrown as a
   * CPUServerException that keeps the original as its inner exception.
   */
  using System;
  using System.Globalization;
  using Galtarix.CEBPM.CPUServer.Common;
  using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
  using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ActivityExecution;
  using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
  using Galtarix.CEBPM.CPUServer.Core.Reporting;
  using Galtarix.CEBPM.DataLayer.Api;
  
  namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps
  {
    /// <summary>
    /// Abstract base; derived steps call these helpers to get the batch session they report
    /// documents into.
    /// </summary>
    public abstract class KTTActivityExecutionStep : KTTExecutionStep
    {
      private readonly Logger _logger = Logger.GetAssemblyLogger<KTTActivityExecutionStep>();
  
      #region Constructors
  
      protected KTTActivityExecutionStep(ITaskExecution activityExecution, KTTExecutionConfig config, ReportingSession reportingSession)
        : base(activityExecution, config, reportingSession)
      {
      }
      #endregion
  
      #region Protected methods
        
      /// <summary>
      /// Opens the session used to report extraction results for the given folder.
      /// </summary>
      protected BatchSession CreateExtractionBatchSession(ReportingSession reportingSession, IFolder folder)
      {
        try
        {
          return reportingSession.OpenRecognitionBatchSession(
                    this.ParentTask.ApiFactory.CaptureProjectService,
                    this.ParentTask.ApiFactory.CaptureConfigurationService,
                    this.ParentActivity,
                    folder);
        }
        catch (Exception e)
        {
          _logger.LogError("Failed to open reporting extraction batch session in step {0} for activity {1} from job {2} due to: {3}",
            this.GetType().Name, this.ParentActivity.JobActivity.Identity.ActivityName, this.ParentActivity.JobActivity.Identity.JobId, e.ToString());
          // Wrapping keeps the original exception as the inner one, while callers see a single
          // exception type with a step-specific message.
          throw new CPUServerException("Failed to open extraction batch session for extraction step.", e);
        }
      }
  
      /// <summary>
      /// Also passes the classification group's name, version, id and category from the step
      /// configuration.
      /// </summary>
      protected BatchSession CreateClassificationBatchSession(ReportingSession reportingSession, IFolder folder)
      {
        try
        {
          // The group version is formatted with the invariant culture, so its text does not depend
          // on the server's locale.
          return reportingSession.OpenClassificationBatchSession(
                    this.ParentTask.ApiFactory.CaptureProjectService,
                    this.ParentTask.ApiFactory.CaptureConfigurationService,
                    this.ParentActivity,
                    folder,
                    this.Configuration.ClassificationGroupName,
                    this.Configuration.ClassificationGroupVersion.ToString(CultureInfo.InvariantCulture),
                    this.Configuration.ClassificationGroupId,
                    this.Configuration.ClassificationGroupCategoryId,
                    this.Configuration.ClassificationGroupCategoryName);
        }
        catch (Exception e)
        {
          // Logs the same context as the extraction helper, so failures from both session kinds
          // can be traced to a job and activity.
          _logger.LogError("Failed to open reporting classification batch session in step {0} for activity {1} from job {2} due to: {3}",
            this.GetType().Name, this.ParentActivity.JobActivity.Identity.ActivityName, this.ParentActivity.JobActivity.Identity.JobId, e.ToString());
          throw new CPUServerException("Failed to open batch session for classification step.", e);
        }
      }
        #endregion
    }
  }
