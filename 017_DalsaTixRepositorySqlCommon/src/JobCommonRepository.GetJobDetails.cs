/*
 * Reads job, job-history and case data from the live database and, for some queries, the archive
 * database. Each query method opens a DatabaseAccessor on MainDBConnectionString or
 * ArchiveDBConnectionString, binds job ids as binary through BinaryConverter, and reads the result
 * set or scalar into a plain value or model collection. The remaining methods validate their
 * arguments and pass them to internal helpers. Where a method has a try block, DbException is
 * turned into a system exception with ErrorCode.General. Several wrappers catch every exception
 * but rethrow UserException and SystemException unchanged, so errors already translated keep their
 * type and stack.
 */
namespace DalsaTix.Repository.SqlCommon
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.Common;
  using System.Data.SqlClient;
  using System.Text;
  using Agility.Common.Validation;
  using DalsaTix.Common;
  using DalsaTix.Common.Database;
  using DalsaTix.Common.ErrorHandling;
  using DalsaTix.Common.Utilities;
  using DalsaTix.Core.Model;
  using DalsaTix.Core.Model.Activities;
  using DalsaTix.Core.Model.BusinessCalendars;
  using DalsaTix.Core.Model.Enumerations;
  using DalsaTix.Core.Model.Interfaces.Repository;
  using DalsaTix.Core.Model.Jobs;
  using DalsaTix.Core.Model.Resources;
  using DalsaTix.Core.Model.Rules;
  using DalsaTix.Core.Model.Variables;
  using DalsaTix.Core.Model.EmbeddedProcesses;
  using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.CaseProcesses;
  using SystemException = DalsaTix.Common.ErrorHandling.SystemException;

  /// <summary>
  /// Repository class which contains job specific details.
  /// </summary>
  public partial class JobCommonRepository : BaseRepository, IJobRepository
  {
    #region Public Methods
    /// <summary>
    /// This method gets the Time and Spend details required for the Duration and Cost formula
    /// </summary>
    /// <param name="jobFilter">jobFilter</param>
    /// <returns> Retruns Double Value</returns>
    public double GetSpendDetailsForJobCostAndDuration(JobFilter jobFilter)
    {
      // Only DbException is caught below, so validation failures and conversion errors reach the
      // caller unwrapped.
      try
      {
        ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);
        DatabaseAccessor db = null;
        StringBuilder builder = new StringBuilder();
        // Stays 0.0 when no row matches the job id, so an unknown job reads as zero spend rather
        // than an error.
        double spendDetails = 0.0;
        // UseLiveDB chooses both the connection and the source: JOB.SPEND_SO_FAR for live jobs,
        // FINISHED_JOB.SPEND for archived ones. Each fragment ends in a space so the shared WHERE
        // clause appended next joins correctly.
        if (jobFilter.UseLiveDB)
        {
          db = new DatabaseAccessor(MainDBConnectionString);
          builder.Append("SELECT SPEND_SO_FAR FROM JOB ");
        }
        else
        {
          db = new DatabaseAccessor(ArchiveDBConnectionString);
          builder.Append("SELECT SPEND FROM FINISHED_JOB ");
        }

        builder.Append("WHERE JOB_ID = @JobId");
        DatabaseCommand dbCommand = db.GetSqlStringCommand(builder.ToString());

        // JOB_ID is stored as binary, so the string id is converted to bytes before binding.
        db.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobFilter.Id));
        using (DatabaseReader dbReader = db.ExecuteReader(dbCommand))
        {
          // If more than one row came back, the value from the last row read is the one returned.
          while (dbReader.Read())
          {
            // InvariantCulture keeps the numeric conversion independent of the server's regional
            // settings.
            spendDetails = Convert.ToDouble(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
          }
        }

        return spendDetails;
      }
      catch (DbException e)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.General, e);
      }
    }

    /// <summary>
    /// This method finds the resources who performed an activity in past
    /// </summary>
    /// <param name="activity">job activity</param>
    /// <returns>list of Resource Identity</returns>
    public ResourceIdentityCollection FindResourceWhoPerformedActivity(JobActivityIdentity activity)
    {
      // Created before the try so that an activity with no matching history rows returns an empty
      // collection, not null.
      ResourceIdentityCollection resourceCollection = new ResourceIdentityCollection();

      try
      {
        ArgumentValidator.ValidateForNotNull("JobActivityIdentity", activity);
        var db = new DatabaseAccessor(MainDBConnectionString);
        // Matches history rows for one activity instance, identified by job, embedded process
        // count and node, whose status is Performed or ActivityReadyForEvaluation. Newest SET_TIME
        // comes first, so the first entry is the most recent performer. A resource that acted
        // several times appears once per row; duplicates are kept.
        string queryString = "SELECT RESOURCE_ID FROM JOB_HISTORY WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @Epc AND NODE_ID = @NodeId AND (PERFORMED = @PerformedStatus OR PERFORMED = @ReadyForEval) ORDER BY SET_TIME DESC";
        DatabaseCommand dbCommand = db.GetSqlStringCommand(queryString.ToString());
        db.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(activity.JobId));
        db.AddInParameter(dbCommand, "@NodeId", DbType.Int16, activity.NodeId);
        db.AddInParameter(dbCommand, "@Epc", DbType.Int16, activity.EmbeddedProcessCount);
        db.AddInParameter(dbCommand, "@PerformedStatus", DbType.Int16, (short)JobHistoryStatus.Performed);
        db.AddInParameter(dbCommand, "@ReadyForEval", DbType.Int16, (short)JobHistoryStatus.ActivityReadyForEvaluation);
        using (DatabaseReader dbReader = db.ExecuteReader(dbCommand))
        {
          while (dbReader.Read())
          {
            ResourceIdentity resource = new ResourceIdentity();
            // RESOURCE_ID comes back as a byte array and is turned back into the string form used
            // by ResourceIdentity.Id.
            resource.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
            resourceCollection.Add(resource);
          }
        }
      }
      catch (DbException e)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.General, e);
      }

      return resourceCollection;
    }

    /// <summary>
    /// Gets the total time and cost associated with a subjob
    /// </summary>
    /// <param name="jobId">Job Id</param>
    /// <param name="subJobId">Sub Job Id</param>
    /// <param name="totalCost">Job Value</param>
    /// <param name="totalWorkTime">Work Time</param>
    public void GetTotalsForSubJobAsync(string jobId, string subJobId, out double totalCost, out long totalWorkTime)
    {
      // These checks sit outside the try, so their exceptions are never wrapped.
      ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("subJobId", subJobId);
      try
      {
        // Both out parameters must be assigned before any exit. These zeros are also what callers
        // get when the sums are NULL.
        totalCost = 0;
        totalWorkTime = 0;

        var db = new DatabaseAccessor(MainDBConnectionString);

        // An aggregate with no GROUP BY returns one row even when nothing matches, with NULL sums.
        // In that case Read succeeds, both IsDBNull checks are true and the totals stay at zero.
        string queryString = @"SELECT SUM(COST) , 
							   SUM(WORKING_TIME_SPENT_IN_SECONDS)  
							   FROM JOB_HISTORY WHERE JOB_ID = @JobId AND 
							   SUB_JOB_ID = @SubJobId";

        DatabaseCommand dbCommand = db.GetSqlStringCommand(queryString.ToString());

        db.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
        db.AddInParameter(dbCommand, "@SubJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(subJobId));
        using (DatabaseReader dbReader = db.ExecuteReader(dbCommand))
        {
          if (dbReader.Read())
          {
            // Each sum is checked separately because either column can be NULL on its own.
            if (!dbReader.IsDBNull(0))
            {
              totalCost = Convert.ToDouble(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
            }

            if (!dbReader.IsDBNull(1))
            {
              // The working-time sum is converted through Int32 and then widened into the long out
              // parameter.
              totalWorkTime = Convert.ToInt32(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
            }
          }
          else
          {
            // This UserException is thrown inside the try but is not a DbException, so it passes
            // to the caller as it is.
            throw ExceptionHandler.CreateUserException(ErrorCode.IdNotFound, null);
          }
        }
      }
      catch (DbException e)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.General, e);
      }
    }

    /// <summary>
    /// This method gets total Item Count in Job History table
    /// </summary>
    /// <param name="activity">JobActivityIdentity</param>
    /// <returns>returnes total Item Count</returns>
    public int GetItemCountInJobHistory(JobActivityIdentity activity)
    {
      ArgumentValidator.ValidateForNotNull("JobActivityIdentity", activity);
      int itemCount = 0;
      try
      {
        var db = new DatabaseAccessor(MainDBConnectionString);
        // Counts history rows for one activity instance that are marked as dependency-included and
        // are in one of four statuses: Performed, JobComplete, ActivityReadyForEvaluation or
        // AdvancedWorkflowRulesSatisfied.
        string queryString = @"SELECT COUNT(JOB_ID) FROM JOB_HISTORY WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @Epc 
						AND NODE_ID =@NodeId 
						AND DEPENDENCY_INCLUDE = @DependencyInclude 
						AND (PERFORMED = @Performed OR PERFORMED = @JobComplete OR PERFORMED = @ActivityReadyForEvaluation OR PERFORMED = @AdvancedWorkflowRulesSatisfied)";
        DatabaseCommand dbCommand = db.GetSqlStringCommand(queryString.ToString());
        db.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(activity.JobId));
        db.AddInParameter(dbCommand, "@NodeId", DbType.Int16, activity.NodeId);
        db.AddInParameter(dbCommand, "@Epc", DbType.Int16, activity.EmbeddedProcessCount);
        db.AddInParameter(dbCommand, "@DependencyInclude", DbType.Int16, (int)DependencyStatus.DependentOn);
        db.AddInParameter(dbCommand, "@Performed", DbType.Int16, (short)JobHistoryStatus.Performed);
        db.AddInParameter(dbCommand, "@JobComplete", DbType.Int16, (short)JobHistoryStatus.JobComplete);
        db.AddInParameter(dbCommand, "@ActivityReadyForEvaluation", DbType.Int16, (short)JobHistoryStatus.ActivityReadyForEvaluation);
        db.AddInParameter(dbCommand, "@AdvancedWorkflowRulesSatisfied", DbType.Int16, (short)JobHistoryStatus.AdvancedWorkflowRulesSatisfied);
        // ExecuteScalar returns the single COUNT value. COUNT yields 0 rather than NULL when no
        // rows match, so itemCount is 0 in that case.
        itemCount = Convert.ToInt32(db.ExecuteScalar(dbCommand), System.Globalization.CultureInfo.InvariantCulture);
      }
      catch (DbException e)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.General, e);
      }

      return itemCount;
    }

    /// <summary>
    /// This method checks whether specified job could be updated with work item or not
    /// </summary>
    /// <param name="jobIdentity">job identity</param>
    /// <returns>return true if job can be updated with work item else false</returns>
    public bool CanUpdateJob(JobIdentity jobIdentity)
    {
      // The default status is replaced only when a row is read. A missing row throws before
      // canUpdateJob is used.
      JobStatus jobStatus = JobStatus.Unknown;
      bool canUpdateJob = false;
      ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
      try
      {
        string queryString = @"SELECT JOB_STATUS FROM JOB WHERE JOB_ID = @jobId";
        var db = new DatabaseAccessor(MainDBConnectionString);
        DatabaseCommand dbCommand = db.GetSqlStringCommand(queryString);
        db.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
        using (DatabaseReader dbReader = db.ExecuteReader(dbCommand))
        {
          if (dbReader.Read())
          {
            jobStatus = (JobStatus)Convert.ToInt16(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);

            // Only the five terminal statuses listed block updates. Any other value, including
            // Unknown or a status not listed here, allows the update. For example, Completed gives
            // false and an active status gives true.
            switch (jobStatus)
            {
              case JobStatus.Closed:
              case JobStatus.Deleted:
              case JobStatus.Completed:
              case JobStatus.Terminated:
              case JobStatus.CompletedWithError:
                canUpdateJob = false;
                break;
              default:
                canUpdateJob = true;
                break;
            }
          }
          else
          {
            // A job id with no JOB row is reported as a user error, IdNotFound, rather than as
            // false.
            throw ExceptionHandler.CreateUserException(ErrorCode.IdNotFound, null);
          }
        }
      }
      catch (Exception e)
      {
        // Exceptions that are already translated, such as the IdNotFound above, are rethrown with
        // their original stack. Anything else, including DbException, is wrapped as a General
        // system exception.
        if (e is UserException || e is SystemException)
        {
          throw;
        }

        throw ExceptionHandler.CreateSystemException(ErrorCode.General, e);
      }

      return canUpdateJob;
    }

    /// <summary>
    /// This method gets Process ID,Process VersionID etc JobSummay
    /// </summary>
    /// <param name="jobIdentity">JobIdentity</param>
    /// <returns>returns JobSummay</returns>
    public JobSummary GetProcessIdVersionAndArchiveStatus(JobIdentity jobIdentity)
    {
      JobSummary jobSummary = new JobSummary();

      try
      {
        ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
        // The empty summary created above is always replaced by the helper's result. If the helper
        // fails, the method throws instead of returning it.
        jobSummary = ReadProcessIDVersionAndArchiveFlag(jobIdentity);
      }
      catch (DbException e)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.General, e);
      }

      return jobSummary;
    }

    /// <summary>
    /// This method finds out the case reference of given case id
    /// </summary>
    /// <param name="caseId">Case Id</param>
    /// <param name="databaseType">Database type</param>
    /// <returns>returns the case reference</returns>
    public string GetCaseReference(string caseId, DatabaseConnectionType databaseType)
    {
      ArgumentValidator.ValidateStringForNotNullOrEmpty("caseId", caseId);
      string caseReference = string.Empty;
      // Records whether the live lookup found a row, so LiveAndArchive falls back to the archive
      // only on a live miss.
      bool readRecords = false;
      try
      {
        string queryString = string.Empty;

        // Live and LiveAndArchive both try the live CASE_INSTANCE table first.
        if (databaseType == DatabaseConnectionType.Live || databaseType == DatabaseConnectionType.LiveAndArchive)
        {
          var db = new DatabaseAccessor(MainDBConnectionString);

          queryString = "SELECT CASE_REFERENCE FROM CASE_INSTANCE WHERE JOB_ID = @JobId";
          DatabaseCommand dbCommand = db.GetSqlStringCommand(queryString);
          db.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseId));
          using (DatabaseReader dbReader = db.ExecuteReader(dbCommand))
          {
            if (dbReader.Read())
            {
              caseReference = Convert.ToString(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
              // Trimmed so that padding stored with the reference is not returned to callers.
              caseReference = caseReference.Trim();
              readRecords = true;
            }
            else if (databaseType == DatabaseConnectionType.Live)
            {
              throw ExceptionHandler.CreateUserException(ErrorCode.InvalidCaseId, null);
            }
          }
        }

        // Archive always queries FINISHED_CASE_INSTANCE, while LiveAndArchive does so only after a
        // live miss. For example, with LiveAndArchive, a live miss followed by an archive miss
        // ends in InvalidCaseId. Any other connection type runs neither block and returns the
        // empty string.
        if (databaseType == DatabaseConnectionType.Archive || (databaseType == DatabaseConnectionType.LiveAndArchive && !readRecords))
        {
          var db = new DatabaseAccessor(ArchiveDBConnectionString);

          queryString = "SELECT CASE_REFERENCE FROM FINISHED_CASE_INSTANCE WHERE JOB_ID = @jobId ";
          DatabaseCommand dbCommand = db.GetSqlStringCommand(queryString);
          db.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseId));
          using (DatabaseReader dbReader = db.ExecuteReader(dbCommand))
          {
            if (dbReader.Read())
            {
              caseReference = Convert.ToString(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
              caseReference = caseReference.Trim();
            }
            else
            {
              // Reached for Archive, or for LiveAndArchive after both lookups missed.
              throw ExceptionHandler.CreateUserException(ErrorCode.InvalidCaseId, null);
            }
          }
        }
      }
      catch (DbException e)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.General, e);
      }

      return caseReference;
    }

    /// <summary>
    /// Gets Job Events
    /// </summary>
    /// <param name="jobId">Job ID</param>
    /// <param name="callerResId">The resource that is calling</param>
    /// <returns>The job events</returns>
    public JobEventCollection GetEvents(string jobId, string callerResId)
    {
      JobEventCollection childEvents = new JobEventCollection();

      try
      {
        // Validation runs inside the try, but only DbException is caught, so validation errors are
        // not wrapped.
        ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
        ArgumentValidator.ValidateStringForNotNullOrEmpty("callerResID", callerResId);
        JobFilter filter = new JobFilter();
        filter.Id = jobId;
        JobIdentity jobId1 = new JobIdentity();
        jobId1.Id = jobId;
        ResourceIdentity resId = new ResourceIdentity();
        resId.Id = callerResId;
        // The same job id fills both the filter and the identity given to the helper, together
        // with the caller's resource and the flags true and false.
        childEvents = InternalGetEvents(filter, jobId1, resId, true, false);
      }
      catch (DbException e)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.General, e);
      }

      return childEvents;
    }

    /// <summary>
    /// This method gets JobProperties
    /// </summary>
    /// <param name="jobIdentity">jobIdentity</param>
    /// <param name="filter">filter</param>
    /// <param name="callerResId">callerResId</param>
    /// <param name="maxWQFieldCount">maxWQFieldCount</param>
    /// <param name="isDebugMode">Is Debug Mode</param>
    /// <param name="notRetrieveVariables">Not Retrieve Variables</param>
    /// <returns>returns JobProperties</returns>
    [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required to avoid too many changes in calling function code")]
    public JobProperties GetJobDetails(JobIdentity jobIdentity, JobHistoryFilter filter, ResourceIdentity callerResId, short maxWQFieldCount, bool isDebugMode = false, bool notRetrieveVariables = false)
    {
      // Both checks run before the try, so their exceptions are not wrapped. The filter is not
      // checked for null here.
      ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
      ArgumentValidator.ValidateForNotNull("callerResId", callerResId);
      try
      {
        // The helper takes callerResId before filter, unlike this method's parameter order. The
        // optional flags are passed through unchanged.
        return InternalGetJobDetails(jobIdentity, callerResId, filter, isDebugMode, notRetrieveVariables);
      }
      catch (Exception e)
      {
        // Same translation rule as CanUpdateJob: already-translated exceptions are rethrown, and
        // all others become General system exceptions.
        if (e is UserException || e is SystemException)
        {
          throw;
        }

        throw ExceptionHandler.CreateSystemException(ErrorCode.General, e);
      }
    }

    /// <summary>
    /// This method gets JobVariables
    /// </summary>
    /// <param name="jobIdentity">jobIdentity</param>
    /// <param name="callerResId">callerResId</param>
    /// <returns>returns VariableCollection</returns>
    public VariableCollection GetJobVariables(JobIdentity jobIdentity, ResourceIdentity callerResId)
    {
      ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
      ArgumentValidator.ValidateForNotNull("callerResId", callerResId);
      try
      {
        // Variable loading is done by the helper. This wrapper only adds argument checks and
        // exception translation.
        return InternalGetJobVariables(jobIdentity, callerResId);
      }
      catch (Exception e)
      {
        if (e is UserException || e is SystemException)
        {
          throw;
        }

        throw ExceptionHandler.CreateSystemException(ErrorCode.General, e);
      }
    }

    /// <summary>
    /// This method gets JobVariables and WorkqueueId of the job
    /// </summary>
    /// <param name="jobIdentity">jobIdentity</param>
    /// <param name="callerResId">callerResId</param>
    /// <returns>returns VariableCollectionWithWorkqueueId</returns>
    public VariableCollectionWithWorkqueueId GetJobVariablesWithWorkqueueId(JobIdentity jobIdentity, ResourceIdentity callerResId)
    {
      ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
      ArgumentValidator.ValidateForNotNull("callerResId", callerResId);
      try
      {
        // Same wrapper pattern as GetJobVariables, but the helper's result also carries the job's
        // work queue id.
        return InternalGetJobVariablesWithWorkqueueId(jobIdentity, callerResId);
      }
      catch (Exception e)
      {
        if (e is UserException || e is SystemException)
        {
          throw;
        }

        throw ExceptionHandler.CreateSystemException(ErrorCode.General, e);
      }
    }

    /// <summary>
    /// This method gets SubJobProperties for job viewer
    /// </summary>
    /// <param name="jobIdentity">jobIdentity</param>
    /// <param name="filter">filter</param>
    /// <param name="callerResId">callerResId</param>
    /// <returns>returns SubJobProperties</returns>
    public SubJobProperties GetSubJobProperties(JobIdentity jobIdentity, JobHistoryFilter filter, ResourceIdentity callerResId)
    {
      ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
      ArgumentValidator.ValidateForNotNull("callerResId", callerResId);
      // Unlike GetJobDetails, this method requires a non-null filter before calling the job-viewer
      // helper.
      ArgumentValidator.ValidateForNotNull("filter", filter);
      try
      {
        // Only DbException is translated here, so any other exception from the helper reaches the
        // caller unchanged.
        return InternalGetSubJobDetailsForJobViewer(jobIdentity, callerResId, filter);
      }
      catch (DbException e)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.General, e);
      }
    }

    /// <summary>
    /// This method gets CaseSummary
    /// </summary>
    /// <param name="jobIdentity">Job Identity</param>
    /// <param name="resourceIdentity">Resource Identity</param>
    /// <returns>returns CaseSummary</returns>
    public CaseSummary GetCaseSummary(JobIdentity jobIdentity, ResourceIdentity resourceIdentity)
    {
      ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
      ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
      try
      {
        // Already-translated exceptions from the helper keep their type. All others are wrapped by
        // the catch below.
        return InternalGetCaseSummary(jobIdentity, resourceIdentity);
      }
      catch (Exception e)
      {
        if (e is UserException || e is SystemException)
        {
          throw;
        }

        throw ExceptionHandler.CreateSystemException(ErrorCode.General, e);
      }
    }

    /// <summary>
    /// This method gets Embedded processes
    /// </summary>
    /// <param name="jobId">Job ID</param>
    /// <param name="parentEmbeddedProcessCount">Parent Embedded Process Count</param>
    /// <returns>EmbeddedProcessCollection based on inputs</returns>
    public EmbeddedProcessCollection GetEmbeddedProcesses(string jobId, int parentEmbeddedProcessCount)
    {
      // There is no try block, so any exception from the helper propagates unwrapped.
      // parentEmbeddedProcessCount is passed on without range checks.
      ArgumentValidator.ValidateStringForNotNullOrEmpty("job id", jobId);
      return InternalGetEmbeddedProcesses(jobId, parentEmbeddedProcessCount);
    }

    /// <summary>
    /// Gets the job events
    /// </summary>
    /// <param name="jobId">The job id</param>
    /// <param name="caseId">The case id</param>
    /// <param name="jobType">The job type</param>
    /// <returns>A collection of job events</returns>
    public JobEventCollection GetJobEvents(string jobId, string caseId, JobType jobType)
    {
      ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
      // Because caseId is validated as non-empty here, only the caseId != jobId test below can
      // skip the case events.
      ArgumentValidator.ValidateStringForNotNullOrEmpty("caseId", caseId);
      JobEventCollection jobEvents = new JobEventCollection();
      try
      {
        // CustomActivity jobs fetch events using the job type's short value as the second
        // argument. Every other job type fetches the job's events with 0 and then the case's
        // events with 1.
        if (jobType == JobType.CustomActivity)
        {
          jobEvents.AddRange(this.GetEventsForJob(jobId, (short)jobType));
        }
        else
        {
          jobEvents.AddRange(this.GetEventsForJob(jobId, 0));
          // Case events are added only when the case is a different id from the job, so the same
          // id is not queried twice.
          if ((!string.IsNullOrEmpty(caseId)) && caseId != jobId)
          {
            JobEventCollection caseEvents = new JobEventCollection();
            // This result replaces the empty collection created on the line above.
            caseEvents = this.GetEventsForJob(caseId, 1);
            // Case events are appended after the job's own events, so callers see job events
            // first.
            if (caseEvents.Count > 0)
            {
              jobEvents.AddRange(caseEvents);
            }
          }
        }
      }
      catch (DbException e)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.General, e);
      }

      return jobEvents;
    }
    #endregion

  }
}
