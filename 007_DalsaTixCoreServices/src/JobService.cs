/*
 * Provides the job operations of a service endpoint: suspending jobs whose activities timed out,
 * archiving, deleting jobs and cases, creating jobs from a process identity or together with
 * captured documents, and reading sub-job details. Each public method validates its arguments and
 * the session through SessionValidator, which yields the caller's resource identity, then hands
 * the work to JobWriter, JobReader, CaseReader or creation helpers. Database writes run inside
 * RetryHandler.ExecuteAction with ApplicationSettings.DatabaseRetryCount. Every method turns a
 * caught exception into a fault with ExceptionHandler.ProcessExceptionAsFault. DeleteCase is built
 * on DeleteJob, which in turn calls GetJobSubJobIds, so deleting a case validates the session
 * again for every job it removes.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Activation;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Users;
using DalsaTix.Common.Configuration;

using System.Linq;

using DalsaTix.Core.Model.Common;

namespace DalsaTix.Core.Services
{
  using Exception = System.Exception;
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Simple method happens to be highly coupled.")]
  [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
  public partial class JobService : DefaultServiceBehavior, IJobService
  {
    
    /// <summary>
    /// Handles each timed-out activity in collection order, applying a note to its job through
    /// JobWriter.PerformAction as the session's resource with JobOperator access. A failure on one
    /// activity leaves the loop, so later activities are not handled while earlier ones stay
    /// applied. An empty collection still validates the session but writes nothing.
    /// </summary>
    public void SuspendJobsForTimedOutActivities(string sessionId, JobActivityIdentityCollection timedOutActivities)
    {
      // Runs before the try, so whatever the validator throws is not passed through
      // ProcessExceptionAsFault.
      ArgumentValidator.ValidateForNotNull("timedOutActivities", timedOutActivities);

      try
      {
        ResourceIdentity resourceIdentity = new ResourceIdentity();

        // The session is validated once for the whole batch, and the resource returned here is
        // recorded on every note and in every ResourceAccess built below.
        resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.__AnyAclType, PermissionType.NONE);

        foreach (JobActivityIdentity activity in timedOutActivities)
        {
          // The job is addressed by the same three parts the activity carries (job id, sub-job id
          // and embedded process count), so embedded or sub-job activities reach the matching job
          // instance.
          JobIdentity jobIdentity = new JobIdentity();
          jobIdentity.Id = activity.JobId;
          jobIdentity.EmbeddedProcessCount = activity.EmbeddedProcessCount;

          jobIdentity.SubJobId = activity.SubJobId;

          AccessType accessType = AccessType.JobOperator;
          JobWriter jobWriter = new JobWriter();

          // The note text comes from the localized string table, and the note type id is a fixed
          // identifier passed on unchanged.
          string jobNoteText = Strings.GetString(StringName.TaxError_SuspendedTheJob);
          string jobNoteTypeId = "BFA2271830084C368E1DFB83418D464E";
          ServerIdentity serverIdentity = new ServerIdentity();
          // The acting server is the one set in GlobalSettings, not one taken from the activity.
          serverIdentity.Id = GlobalSettings.ServerId;

          ResourceAccess resourceAccess = new ResourceAccess();
          resourceAccess.ResourceIdentity = resourceIdentity;
          resourceAccess.AccessType = accessType;

          // The note names the job and records the validated resource's id and name as its author.
          JobNote timedOutJobNote = new JobNote
          {
            JobId = jobIdentity.Id,
            JobNoteText = jobNoteText,
            NoteTypeId = jobNoteTypeId,
            ResourceId = resourceAccess.ResourceIdentity.Id,
            ResourceName = resourceAccess.ResourceIdentity.Name
          };

          // DateTime.Now is read inside the lambda, so each retry attempt stamps its own current
          // time. Each job is retried on its own, and the note object is reused across the
          // attempts.
          DalsaTix.Common.ErrorHandling.RetryHandler.ExecuteAction(()=>{jobWriter.PerformAction(jobIdentity, resourceAccess, serverIdentity, DateTime.Now, timedOutJobNote, false, null, null, null);}, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
        }
      }
      catch (Exception ex)
      {
        // Every exception, including one from session validation, leaves as a processed fault.
        throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
      }
    }

    
    /// <summary>
    /// Archives one job through JobWriter.ArchiveJob, handing over preArchivingJobStatus unchanged.
    /// The audit entry below is written only when the archive fails; a successful archive adds no
    /// entry here.
    /// </summary>
    public void ArchiveJob(string sessionId, JobIdentity jobId, short preArchivingJobStatus)
    {
      // Argument checks run outside the try, so a null identity or empty id is not audited or
      // converted into a fault.
      ArgumentValidator.ValidateForNotNull("jobId", jobId);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("job Id", jobId.Id);
      // Declared outside the try so the catch can hand it to the audit log; it is still null there
      // when session validation itself threw.
      ResourceIdentity resourceIdentity = null;

      try
      {
        resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.__AnyAclType, PermissionType.NONE);
        DalsaTix.Common.ErrorHandling.RetryHandler.ExecuteAction(() => { new JobWriter().ArchiveJob(jobId, preArchivingJobStatus); }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
      }
      catch (Exception ex)
      {
        // Records a failed-archive audit entry of type S before the exception is rethrown as a
        // fault.
        AuditExecutor.AddArchiveJobAuditLog(AuditEntryType.S, jobId.Id, resourceIdentity);
        throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
      }
    }

    /// <summary>
    /// Follows the ArchiveJob pattern but calls JobWriter.ArchiveCase and hands the caller's job
    /// summary collection through, so the caller decides which associated jobs are archived with
    /// the case.
    /// </summary>
    public void ArchiveCase(string sessionId, JobIdentity jobId, short preArchivingJobStatus, JobSummaryCollection jobSummaryCollection)
    {
      ArgumentValidator.ValidateForNotNull("jobId", jobId);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("job Id", jobId.Id);
      ResourceIdentity resourceIdentity = null;

      try
      {
        resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.__AnyAclType, PermissionType.NONE);
        DalsaTix.Common.ErrorHandling.RetryHandler.ExecuteAction(() => { new JobWriter().ArchiveCase(jobId, preArchivingJobStatus, jobSummaryCollection); }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
      }
      catch (Exception ex)
      {
        // Uses the same archive audit call as ArchiveJob, keyed by the case's id, and only on
        // failure.
        AuditExecutor.AddArchiveJobAuditLog(AuditEntryType.S, jobId.Id, resourceIdentity);
        throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
      }
    }
    #region Common Methods

    /// <summary>
    /// Deletes a job together with its sub-jobs: validates, collects the sub-job ids with
    /// business-rule jobs ignored, deletes in a retried write, then writes a type C audit entry.
    /// The audit line is reached only after the delete succeeds.
    /// </summary>
    public void DeleteJob(string sessionId, JobIdentity jobIdentity)
    {
      ResourceIdentity resourceIdenetity = null;      
      try
      {
        // Unlike the archive methods, validation sits inside the try, so argument errors also come
        // back as processed faults.
        ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
        ArgumentValidator.ValidateStringForNotNullOrEmpty("jobIdentity id", jobIdentity.Id);

        resourceIdenetity = SessionValidator.Validate(ref sessionId, false, AclType.__AnyAclType, PermissionType.NONE);
        // Validates the session a second time inside GetJobSubJobIds, using the id left by the ref
        // call above.
        var subJobIds = GetJobSubJobIds(sessionId, jobIdentity, true);
        
        // The sub-job list is captured before the retry, so each attempt deletes the same list
        // without rereading it.
        DalsaTix.Common.ErrorHandling.RetryHandler.ExecuteAction(() => { new JobWriter().Delete(jobIdentity, subJobIds); }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
        // The variable spelled resourceIdenetity holds the resource returned by session validation
        // and is the identity written to the audit entry.
        AuditExecutor.AddJobAuditLog(AuditEntryType.C, jobIdentity, resourceIdenetity);
      }
      catch (Exception ex)
      {
        throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
      }
    }

    
    /// <summary>
    /// Deletes every job associated with a case and then the case's own job, each through
    /// DeleteJob, so each deletion validates the session, removes its sub-jobs and writes its own
    /// audit entry.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
    [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
    public void DeleteCase(string sessionId, JobIdentity jobIdentity)
    {
       try
      {
        ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
        ArgumentValidator.ValidateStringForNotNullOrEmpty("jobIdentity id", jobIdentity.Id);
        var caseService = new DalsaTix.Core.CaseProcesses.CaseReader();
        var caseId = new CaseIdentity();
        caseId.CaseId = jobIdentity.Id;
        // The associated jobs are read with the flag false first; only when that yields null or no
        // entries is the read repeated with true, so the two results are never combined.
        var jobSummaryCollection = caseService.GetAssociatedJobsOfCase(caseId, false);

        if (jobSummaryCollection == null || jobSummaryCollection.Count == 0)
        {
          jobSummaryCollection = caseService.GetAssociatedJobsOfCase(caseId, true);
        }

        if (jobSummaryCollection != null && jobSummaryCollection.Count > 0)
        {
          // A failure deleting one associated job ends the loop, leaving jobs already deleted
          // removed while the remaining ones and the case job itself stay in place.
          foreach (JobSummary jobSum in jobSummaryCollection)
          {
            JobIdentity ident = new JobIdentity();
            ident.Id = jobSum.Id;
            ident.SubJobId = jobSum.SubJobId;
            ident.EmbeddedProcessCount = jobSum.EmbeddedProcessCount;
            DeleteJob(sessionId, ident);
          }
        }
        // The case's own identity is deleted last, after all of its associated jobs.
        DeleteJob(sessionId, jobIdentity);
      }
      catch (Exception ex)
      {
        // Faults thrown by the nested DeleteJob calls arrive here already processed and pass
        // through ProcessExceptionAsFault a second time.
        throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
      }
    }
    /// <summary>
    /// Returns the sub-job identities that JobReader finds for the job, with ignoreBusinessRuleJobs
    /// passed through unchanged. A failure is thrown as a fault instead of returning null.
    /// </summary>
    public JobIdentityCollection GetJobSubJobIds(string sessionId, JobIdentity jobIdentity, bool ignoreBusinessRuleJobs)
    {
      JobIdentityCollection jobId = null;
      try
      {
        ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
        ArgumentValidator.ValidateStringForNotNullOrEmpty("jobIdentity id", jobIdentity.Id);

        // Only the check matters here; the returned resource identity is not used.
        SessionValidator.Validate(ref sessionId, false,AclType.__AnyAclType,PermissionType.NONE);
        JobReader jobReader = new JobReader();
        jobId = jobReader.GetJobSubJobIds(jobIdentity, ignoreBusinessRuleJobs);
      }
      catch (Exception ex)
      {
        throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
      }
      return jobId;
    }

    #endregion
    #region Create Job

    /// <summary>
    /// Validates the session while bypassing the session cache, wraps the arguments and the chosen
    /// evaluation type in a CreateJobInput, and creates the job through InternalCreateJob with
    /// false.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
    public JobIdentity CreateJob(string sessionId, ProcessIdentity processIdentity, ProcessInitialization processInitialization, DataFormat dataFormat, JobEvaluationType jobEvaluationType = JobEvaluationType.UsePollingEvaluationForLocalStepsAndEventEvaluationForLongRunningSteps)
    {
      JobIdentity jobIdentity = null;
      try
      {
        ResourceIdentity resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId,bypassSessionCache:true), AclType.__AnyAclType, PermissionType.NONE);
        CreateJobInput createJobInput = new CreateJobInput(processIdentity, processInitialization, dataFormat, resourceIdentity, jobEvaluationType);

        jobIdentity = InternalCreateJob(createJobInput, false);
      }
      catch (Exception ex)
      {
        throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
      }
      return jobIdentity;
    }

    /// <summary>
    /// Chooses a creation path from which of Id and Name are set, whether Version is positive and
    /// whether a start date is given. Checking Id before Name when Version is 0 means an identity
    /// with both set, such as Id P1 and Name Map, is created by Id. With Version 3 the
    /// Name-and-version branch is tested first, so the same identity is created by map name and
    /// version.
    /// </summary>
    public JobIdentity CreateJob2(string sessionId, ProcessIdentity processIdentity, ProcessInitialization processInitialization, DataFormat dataFormat)
    {
      JobIdentity jobIdentity = null;
      ResourceIdentity resourceIdentity = null;
      

      ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
      // The Id check is reached only when both Id and Name are empty, so the validator sees an
      // empty Id and rejects the call under the processIdentity name.
      if (string.IsNullOrEmpty(processIdentity.Id) && string.IsNullOrEmpty(processIdentity.Name))
      {
        ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity", processIdentity.Id);
      }

      try
      {
        // Validation runs outside any argument-dependent branch, so a bad session fails before any
        // routing.
        resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId,bypassSessionCache:true), AclType.__AnyAclType, PermissionType.NONE);
        // A null initialization counts as having no start date, so the date branch below is only
        // taken with a non-null initialization whose StartDate has a value.
        if (processInitialization == null || !processInitialization.StartDate.HasValue)
        {
          if (!string.IsNullOrEmpty(processIdentity.Id) && processIdentity.Version <= 0)
          {
           
            CreateJobInput createJobInput = new CreateJobInput(processIdentity, processInitialization, dataFormat, resourceIdentity);

            jobIdentity = InternalCreateJob(createJobInput, false);
          }
          else if (!string.IsNullOrEmpty(processIdentity.Name) && processIdentity.Version <= 0)
          {
            jobIdentity = CreateNewJobUsingMapName(processIdentity, processInitialization, dataFormat, resourceIdentity);
          }
          else if (!string.IsNullOrEmpty(processIdentity.Name) && processIdentity.Version > 0)
          {
            jobIdentity = CreateNewJobUsingMapNameAndVersion(processIdentity, processInitialization, dataFormat, resourceIdentity);
          }
          else if (!string.IsNullOrEmpty(processIdentity.Id) && processIdentity.Version > 0)
          {
            jobIdentity = CreateNewJobUsingVersion(processIdentity, processInitialization, dataFormat, resourceIdentity);
          }
        }
        else
        {
          // With a start date only Id-based identities are routed; an identity given only by Name
          // with a start date matches no branch and the method returns null.
          if (!string.IsNullOrEmpty(processIdentity.Id) && processIdentity.Version <= 0)
          {
            if (processInitialization.StartDate.HasValue)
            {
              jobIdentity = CreateNewJobUsingStartDate(processIdentity, processInitialization, dataFormat, resourceIdentity);
            }
          }
          else if (!string.IsNullOrEmpty(processIdentity.Id) && processIdentity.Version > 0)
          {
            if (processInitialization.StartDate.HasValue)
            {
              jobIdentity = CreateNewJobUsingStartDateUsingVersion(processIdentity, processInitialization, dataFormat, resourceIdentity);
            }
          }
        }
      }
      catch (Exception ex)
      {
        throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
      }
      return jobIdentity;
    }

    /// <summary>
    /// Create a job in an existing case with documents
    /// </summary>
    /// <param name="sessionId"></param>
    /// <param name="processIdentity"></param>
    /// <param name="caseJobIdentity"></param>
    /// <param name="processWithDocumentsInitialization"></param>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required now")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required now")]
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InCase", Justification = "ok")]
    public CreateJobWithDocumentsOutputs CreateJobInCaseWithDocuments(string sessionId, ProcessIdentity caseProcessIdentity, CaseIdentity caseJobIdentity, ProcessWithDocumentsInitialization processWithDocumentsInitialization)
    {
      ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
      ArgumentValidator.ValidateForNotNull("caseProcessIdentity", caseProcessIdentity);
      ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
      ArgumentValidator.ValidateForNotNull("processWithDocumentsInitialization", processWithDocumentsInitialization);

      CreateJobWithDocumentsOutputs output = new CreateJobWithDocumentsOutputs();
      ResourceIdentity resourceIdentity = null;
      // Filled through ref by GetJobVariable to say whether the chosen document variable takes
      // many documents.
      bool docVarIsMultiDoc = false; // or is a single doc

      // Create a Job in a Case
      try
      {
        // The session is validated before the id swap below, so the id the caller passed is the
        // one checked.
        resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId, true), AclType.__AnyAclType, PermissionType.NONE);

        // Handle case where Globals was passed to this method and a new Session ID is required
        if (sessionId.Equals(GlobalSettings.TaldeRoCustomerSessionId, StringComparison.OrdinalIgnoreCase))
        {
          sessionId = GlobalSettings.SystemSessionId;
        }

        JobVariable jobVariable = null;
        CaptureObject createdDocument = null;


        if (processWithDocumentsInitialization.Documents != null && processWithDocumentsInitialization.Documents.Count > 0)
        {
          // Picks the case process variable that will receive the documents, using the documents
          // and input variables.
          jobVariable = CaptureDocumentServiceHelper.GetJobVariable(sessionId, caseProcessIdentity, processWithDocumentsInitialization.Documents, processWithDocumentsInitialization.InputVariables, ref docVarIsMultiDoc);

          if (jobVariable != null)
          {
            // A Document variable gets one document from CreateDocument and a Folder variable gets
            // CreateDocuments; any other type, or no variable, leaves createdDocument null.
            if (jobVariable.VariableType == VariableType.Document)
            {
              createdDocument = CaptureDocumentServiceHelper.CreateDocument(sessionId, processWithDocumentsInitialization.Documents, processWithDocumentsInitialization.FolderFields, jobVariable, GetThinClientActivityTypeForDocumentServices(processWithDocumentsInitialization));
            }
            else if (jobVariable.VariableType == VariableType.Folder)
            {
              createdDocument = CaptureDocumentServiceHelper.CreateDocuments(sessionId, processWithDocumentsInitialization.Documents, processWithDocumentsInitialization.FolderFields, jobVariable, GetThinClientActivityTypeForDocumentServices(processWithDocumentsInitialization));
            }
          }

          // In the case path a missing created document aborts with TransactionAborted, which the
          // catch turns into a fault, so no job is created in the case.
          if (createdDocument == null)
          {
            throw ExceptionHandler.CreateUserException(ErrorCode.TransactionAborted, null);
          }

          output.DocumentId = createdDocument.DocumentId;
          output.FolderId = createdDocument.FolderId;
        }
        else
        {
          // Document does not exist, check to see if folderFields are being provided for the caseProcess document variable.  if so create the folder.
          // This will allow creating a job "in the case" in the converse folder.
          output.FolderId = CaptureDocumentServiceHelper.CreateFolder(sessionId, caseProcessIdentity, processWithDocumentsInitialization);
        }

        // The new initialization carries only the input variables and start date, and the job is
        // created in the case only after the documents or folder exist.
        ProcessInitialization createCaseJobProcessInit = new ProcessInitialization();
        createCaseJobProcessInit.InputVariables = processWithDocumentsInitialization.InputVariables;
        createCaseJobProcessInit.StartDate = processWithDocumentsInitialization.StartDate;
        output.JobIdentity = InternalCreateJobInCase(caseProcessIdentity, caseJobIdentity, createCaseJobProcessInit, resourceIdentity);
      }
      catch (Exception ex)
      {
        throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
      }

      return output;
    }

    /// <summary>
    /// Create a new job of given Process and given Documents
    /// </summary>
    /// <param name="sessionId"></param>
    /// <param name="processIdentity"></param>
    /// <param name="processWithDocumentsInitialization"></param>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required now")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required now")]
    public CreateJobWithDocumentsOutputs CreateJobWithDocuments(string sessionId, ProcessIdentity processIdentity, ProcessWithDocumentsInitialization processWithDocumentsInitialization)
    {
      ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
      ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
      ArgumentValidator.ValidateForNotNull("processWithDocsInitialization", processWithDocumentsInitialization);

      CreateJobWithDocumentsOutputs output = new CreateJobWithDocumentsOutputs();
      ResourceIdentity resourceIdentity = null;
      // Filled through ref by GetJobVariable, as in the case variant.
      bool docVarIsMultiDoc = false; // or is a single doc


      try
      {
        resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId,bypassSessionCache:true), AclType.__AnyAclType, PermissionType.NONE);

        // Handle case where Globals was passed to this method and a new Session ID is required  
        if (sessionId.Equals(GlobalSettings.TaldeRoCustomerSessionId, StringComparison.OrdinalIgnoreCase))
        {
          // Swapped after validation, so the original id is the one checked and only the document
          // and folder calls use the system session.
          sessionId = GlobalSettings.SystemSessionId;
        }

        JobVariable jobVariable = null;
        CaptureObject createdDocument = null;

        if (processWithDocumentsInitialization.Documents != null && processWithDocumentsInitialization.Documents.Count > 0)
        {
          
          // Pass the documentList to the Process with the createJob method
          jobVariable = CaptureDocumentServiceHelper.GetJobVariable(sessionId, processIdentity, processWithDocumentsInitialization.Documents, processWithDocumentsInitialization.InputVariables, ref docVarIsMultiDoc); 

          if (jobVariable != null)
          {

            // The same variable-type dispatch as the case variant chooses between a single
            // document and a folder of documents.
            if (jobVariable.VariableType == VariableType.Document)
            {
              createdDocument = CaptureDocumentServiceHelper.CreateDocument(sessionId, processWithDocumentsInitialization.Documents, processWithDocumentsInitialization.FolderFields, jobVariable, GetThinClientActivityTypeForDocumentServices(processWithDocumentsInitialization));
            }
            else if (jobVariable.VariableType == VariableType.Folder)
            {
              createdDocument = CaptureDocumentServiceHelper.CreateDocuments(sessionId, processWithDocumentsInitialization.Documents, processWithDocumentsInitialization.FolderFields, jobVariable, GetThinClientActivityTypeForDocumentServices(processWithDocumentsInitialization));
            }
          }

          // Unlike the case variant, a null created document is not an error here: the output
          // keeps its default ids and the job is still created.
          if (createdDocument != null)
          {
            output.DocumentId = createdDocument.DocumentId;
            output.FolderId = createdDocument.FolderId;
          }
        }
        else
        {
          // Document does not exist, check to see if folderFields are being provided for the caseProcess document variable.  if so create the folder.
          // This will allow creating a job "in the case" in the converse folder.
          output.FolderId = CaptureDocumentServiceHelper.CreateFolder(sessionId, processIdentity, processWithDocumentsInitialization);
        } 

        // Besides input variables and start date, this path also copies the caller's JobIdentity,
        // which CreateJobBasedOnParameters receives together with the process identity.
        ProcessInitialization createJobProcessInit = new ProcessInitialization();
        createJobProcessInit.InputVariables = processWithDocumentsInitialization.InputVariables;
        createJobProcessInit.StartDate = processWithDocumentsInitialization.StartDate;
        createJobProcessInit.JobIdentity = processWithDocumentsInitialization.JobIdentity;
        output.JobIdentity = CreateJobBasedOnParameters(processIdentity, createJobProcessInit, resourceIdentity);
      }
      catch (Exception ex)
      {
        throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
      }
      return output;
    }

    #endregion

    #region Get SubJob Details

    /// <summary>
    /// Call to get the details of SubJob
    /// </summary>
    /// <param name="sessionId">sessionId of the session hosting the call</param>
    /// <param name="jobIdentity">job identity of subjob for which we want details</param>
    /// <param name="databaseType">indicates whether the call is to be fetched from history database or live database </param>
    /// <returns>job properties</returns>
    public JobProperties GetSubJobDetails(string sessionId, JobIdentity jobIdentity, DatabaseConnectionType databaseType)
    {
      // Only the identity object is checked; its Id and SubJobId go straight into the filter
      // below.
      ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
      JobProperties jobProperties = null;
      bool useLiveDB = true;
      try
      {
        // Validate3 returns session data whose resource identity scopes the reads and whose log-on
        // protocol decides localization.
        var sessionData = SessionValidator.Validate3(ref sessionId, AclType.__AnyAclType, PermissionType.NONE);
        JobReader jobReader = new JobReader();
        ProcessIdentity process = new ProcessIdentity();
        // The process id and version are read from the requested database and become part of the
        // filter.
        process = jobReader.ReadProcessIdAndVersion(jobIdentity, databaseType);
        JobFilter jobFilter = new JobFilter();
        jobFilter.Id = jobIdentity.Id;
        jobFilter.SubJobId = jobIdentity.SubJobId;
        jobFilter.Process = process;
        // Only HistoryConnection turns off the live database; any other connection type reads live
        // data.
        if (databaseType == DatabaseConnectionType.HistoryConnection)
        {
          useLiveDB = false;
        }
        jobFilter.UseLiveDB = useLiveDB;

        jobProperties = jobReader.GetSubJobDetails(jobFilter, sessionData.ResourceIdentity);
        // A result with an empty HistoryCollection is read again with UseLiveDB false, and that
        // second result is returned whatever it holds; a history request with no entries repeats
        // the same read.
        if (jobProperties.HistoryCollection.Count == 0)
        {
          jobFilter.UseLiveDB = false;
          jobProperties = jobReader.GetSubJobDetails(jobFilter, sessionData.ResourceIdentity);
        }

        // Job properties are localized for every log-on protocol except ClientServices and
        // SmartLogin, which receive them as read.
        if (sessionData != null && sessionData.LogOnProtocol!=LogOnProtocol.ClientServices && sessionData.LogOnProtocol!=LogOnProtocol.SmartLogin)
        {
          Localization.LocalizationHelper.LocalizeJobProperties(jobProperties);
        }
      }
      catch (Exception ex)
      {
        throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
      }

      return jobProperties;
    }
    #endregion
  }
}
