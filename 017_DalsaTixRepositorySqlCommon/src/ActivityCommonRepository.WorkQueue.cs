/*
 * Serves the work-queue and activity-lookup side of the activity repository against SQL Server,
 * through a new DatabaseAccessor built from MainDBConnectionString (or ArchiveDBConnectionString
 * for archived work) in each method. Public methods either run fixed parameterized SQL or hand SQL
 * building to WorkQueueSqlGenerator and row reading to WorkQueueSqlBinder. In that second path,
 * the generated text carries a NUMBER_OF_ROWS_REQUIRED placeholder that is replaced by a row count
 * just before execution, and a DatabaseParameterInfoCollection is passed by ref through generator
 * and binder. Private helpers build comma-separated resource lists, compare resource sets, rewrite
 * site parameters in XML, compose LIVE_ACTIVITY filters and change activity statuses per job. A
 * DbException caught in a try is rethrown as a system exception from ExceptionHandler.
 */
#define CODE_ANALYSIS

namespace DalsaTix.Repository.SqlCommon
{
  #region USING DIRECTIVES

  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.Common;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.Text;
  using System.Xml;

  using Agility.Common.Validation;
  using DalsaTix.Common;
  using DalsaTix.Common.Database;
  using DalsaTix.Common.ErrorHandling;
  using DalsaTix.Common.Logging;
  using DalsaTix.Common.Utilities;
  using DalsaTix.Core.Model;
  using DalsaTix.Core.Model.Activities;
  using DalsaTix.Core.Model.Enumerations;
  using DalsaTix.Core.Model.Events;
  using DalsaTix.Core.Model.Interfaces.Repository;
  using DalsaTix.Core.Model.Jobs;
  using DalsaTix.Core.Model.Nodes;
  using DalsaTix.Core.Model.Resources;
  using DalsaTix.Core.Model.Rules;
  using DalsaTix.Core.Model.Server;
  using DalsaTix.Core.Model.Triggers;
  using DalsaTix.Core.Model.WorkQueueDefinitions;
  using DalsaTix.Repository.SqlCommon.SqlBinders;
  using DalsaTix.Repository.SqlCommon.SqlGenerators;

  #endregion

  public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
  {
    #region Public Methods

    /// <summary>
    /// Reports whether any id in a comma-separated resource list is among the resources with STATUS
    /// = 1 in LIVE_ACTIVITY_RESOURCE for this job, node and embedded process count. Database ids
    /// pass through FormatGuid and are compared with ==, so the list must hold ids in the same
    /// formatted shape, as CalculateResources produces. Split(',') does not trim, so "A, B" yields
    /// " B" and that entry will not match B.
    /// </summary>
    public bool IsExcludedFromActivity(string resourcesString, JobActivityIdentity jobActivity)
    {
      // 1-check for valid args
      Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("jobActivity", jobActivity);
      // JobId is checked as well because it is converted to bytes for the @JobId binary parameter
      // below.
      Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("JobId", jobActivity.JobId);
      Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resourcesString", resourcesString);
      bool bCheck = false;
      try
      {
        DatabaseAccessor dbAccessor;
        DatabaseCommand dbCommand;

        // STATUS = 1 narrows the read to rows with that status. The other filters identify one
        // live activity by job, node and embedded process count.
        StringBuilder strQry = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "SELECT ASSIGNED_RESOURCE_ID FROM LIVE_ACTIVITY_RESOURCE WHERE JOB_ID = @JobId AND NODE_ID = @NodeId AND EMBEDDED_PROCESS_COUNT = @EPC AND STATUS = 1"));

        dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

        dbCommand = dbAccessor.GetSqlStringCommand(strQry.ToString());
        // NodeId and EmbeddedProcessCount are bound as Int16, so values outside the short range
        // make Convert.ToInt16 throw an OverflowException, which the DbException handler does not
        // catch.
        dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivity.NodeId, CultureInfo.InvariantCulture));
        dbAccessor.AddInParameter(dbCommand, "@EPC", DbType.Int16, Convert.ToInt16(jobActivity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
        dbAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivity.JobId));

        ResourceIdentityCollection usableResources = new ResourceIdentityCollection();

        using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
        {
          while (dbReader.Read())
          {
            ResourceIdentity resourceId = new ResourceIdentity();
            // The stored id is binary. It is turned into a string and then through FormatGuid so
            // it matches the form used in the incoming list.
            resourceId.Id = dbAccessor.FormatGuid(BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0)));
            usableResources.Add(resourceId);
          }
        }

        // Example: with "X,Y" and Y assigned, X finds nothing, Y sets bCheck, and the result is
        // true. An empty string splits into one empty entry and yields false unless an empty id
        // was read.
        string[] resourceIdStatus = resourcesString.Split(',');
        for (int i = 0; i < resourceIdStatus.Length; i++)
        {
          string resourceIdString = resourceIdStatus[i];
          // Once a match is found, the remaining entries are skipped without searching, though the
          // loop still runs to the end of the array.
          if (!bCheck)
          {
            if (usableResources.Find(delegate(ResourceIdentity resourceId) { return resourceId.Id == resourceIdString; }) != null)
            {
              bCheck = true;
            }
          }
        }

      }
      catch (DbException dbException)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.NotSpecified, dbException);
      }
      return bCheck;
    }

    #endregion Public Methods

    #region Private Methods
    
    #region IsExcludedFromActivityMethods

    /// <summary>
    /// Chooses the reset limit and compares the activity's ResetCount to it. A node limit of -1
    /// falls back to the server-wide ActivityResetLimit. Example: count 2 and limit 3 returns
    /// false, count 3 and limit 3 returns true. Only exact equality with the limit returns true.
    /// </summary>
    private bool CheckIfResetLimitReached(JobActivityIdentity activityIdentity)
    {
      short resetLimit = activityIdentity.ResetLimit;

      //if no limit per node defined in workflow then refer from Server
      if (resetLimit == -1)
      {
        resetLimit = GlobalSettings.ServerSettings.ServerEntity.ActivityResetLimit;
      }

      if (activityIdentity.ResetCount < resetLimit)
      {
        return false; //if limit is not reached then return false
      }
      if (activityIdentity.ResetCount == resetLimit)
      {
        return true; //if reset limit is reached then it should not consider that resource for activity
        //so that the activity will go suspended
      }
      return false;
    }

    /// <summary>
    /// Returns false only when the id equals the fixed constant, compared ordinally and ignoring
    /// case. Any other id, including an empty one, returns true.
    /// </summary>
    private bool IsLoggedOn(ResourceIdentity resourceId)
    {
      return string.Compare(resourceId.Id, "7DF43CCDF24611D2804B00104B71BD10", StringComparison.OrdinalIgnoreCase) == 0 ? false : true;
    }

    /// <summary>
    /// Puts the given resource's formatted id first and appends the associated ids after a comma.
    /// Example: X with associated Y and Z gives "X,Y,Z". An empty associated collection gives just
    /// "X", with no trailing comma.
    /// </summary>
    private string CalculateResources(ResourceIdentity resource, ResourceSummaryCollection assocaiatedResources)
    {

      string usableResources = string.Empty;

      DatabaseAccessor dbAccessor;
      dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

      usableResources += dbAccessor.FormatGuid(resource.Id);
      if (assocaiatedResources.Count > 0)
      {
        usableResources += ",";
        usableResources += CalculateResources(assocaiatedResources);
      }
      return usableResources;
    }

    /// <summary>
    /// Joins the formatted ids of the associated resources with commas. The counter i keeps a comma
    /// off the last entry. Example: Y and Z give "Y,Z", and an empty collection gives an empty
    /// string.
    /// </summary>
    private string CalculateResources(ResourceSummaryCollection assocaiatedResources)
    {
      string usableResources = string.Empty;

      int i = 0;
      DatabaseAccessor dbAccessor;
      dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

      foreach (ResourceSummary resource in assocaiatedResources)
      {
        string tempResources = string.Empty;
        tempResources = dbAccessor.FormatGuid(resource.Identity.Id);

        if (i < (assocaiatedResources.Count - 1))
        {
          tempResources += ",";
        }

        usableResources += tempResources;
        i++;
      }

      return usableResources;
    }

    /// <summary>
    /// Wraps the text in parentheses without changing it. Example: "X,Y" becomes "(X,Y)".
    /// </summary>
    private string EncloseInBrackets(string resource)
    {
      return "(" + resource + ")";
    }

    /// <summary>
    /// Returns true as soon as one subordinate's id equals the id of one usable resource, checked
    /// by ordinal string equality in a nested loop. Either collection being empty gives false.
    /// </summary>
    private bool IsSupervisorforUsableResource(SubordinateCollection subordinateList, ResourceIdentityCollection usableResources)
    {
      int usableResourcesCount = usableResources.Count;
      //1. If current user has any subordinates then only iterate them
      if (subordinateList.Count > 0)
      {
        int numSubordinates = subordinateList.Count;
        // 2. Iterate all subordinates
        for (int i = 0; i < numSubordinates; i++)
        {
          string subordinateId = subordinateList[i].Identity.Id;

          // 3. if subordinate is exist in current user's usable resources
          for (int j = 0; j < usableResourcesCount; j++)
          {
            if (usableResources[j].Id == subordinateId)
            {
              return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Searches parameters//param nodes for the first parameter named "siteId" or "siteID" whose
    /// source is "inline". If that node's datatype is System.Int32, its integer value is looked up
    /// in siteIdDetails. When a GUID is found, the datatype becomes System.String and the value
    /// becomes the GUID, and the method returns false. In every other case, including no matching
    /// node, a non-Int32 datatype or an unknown site id, it returns true.
    /// </summary>
    private bool UpdateParamsMappingXml(ref XmlDocument doc, IntegrationSiteIdDetailsCollection siteIdDetails)
    {
      bool isGuidRetrived = true;

      try
      {
        XmlNodeList paramNodes = doc.SelectNodes("parameters//param");
        if (paramNodes != null)
        {
          foreach (XmlNode paramNode in paramNodes)
          {
            XmlAttribute nameAttribute = paramNode.Attributes["name"];
            XmlAttribute sourceAttribute = paramNode.Attributes["source"];

            if (nameAttribute != null)
            {
              if (nameAttribute.Value == "siteId" || nameAttribute.Value == "siteID")
              {
                // sourceAttribute is read without a null check, so a siteId param with no source
                // attribute raises a NullReferenceException here.
                if (sourceAttribute.Value == "inline")
                {
                  if (paramNode.Attributes["datatype"].Value == "System.Int32")
                  {
                    isGuidRetrived = false;

                    //retrieve the corresponding site guid
                    int siteId = Convert.ToInt32(paramNode.Attributes["value"].Value, CultureInfo.InvariantCulture);
                    string siteGUID = this.RetrieveGuidforSiteId(siteId, siteIdDetails);

                    //if guid is retrived then update datatype and value param nodes
                    if (siteGUID != null)
                    {
                      paramNode.Attributes["datatype"].Value = "System.String";
                      paramNode.Attributes["value"].Value = siteGUID;
                    }
                    else
                    {
                      isGuidRetrived = true;
                    }
                  }
                  // Only the first inline siteId parameter is processed. Later matches keep their
                  // original values.
                  break;
                }
              }
            }
          }
        }

        //return the result whether guid is found or not
        return isGuidRetrived;
      }
      catch (DbException dbException)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.NotSpecified, dbException);
      }
    }

    /// <summary>
    /// Linear search that returns the GUID of the first entry whose SiteId matches, so with
    /// duplicate site ids the earliest entry wins.
    /// </summary>
    private string RetrieveGuidforSiteId(int siteId, IntegrationSiteIdDetailsCollection siteIdDetails)
    {
      foreach (IntegrationSiteIdDetails siteDetails in siteIdDetails)
      {
        if (siteDetails.SiteId == siteId)
        {
          return siteDetails.SiteGuid;
        }
      }
      //if site id is not found then return null
      return null;
    }

    /// <summary>
    /// Adds each trigger through AddLiveActivityTrigger with the same due date, passing true for
    /// its outside-transaction flag. The validation sits inside the try, but its exceptions are not
    /// DbExceptions and pass straight out.
    /// </summary>
    private void UpdateLiveActivityTriggers(JobActivityIdentity jobActivity, TriggerCollection triggers, DateTime dueDate)
    {
      try
      {
        bool isOutsideTransaction = true;
        // 2. Validate for nulls
        ArgumentValidator.ValidateForNotNull("jobActivity", jobActivity);
        ArgumentValidator.ValidateForNotNull("triggers", triggers);

        foreach (Trigger trigger in triggers)
        {
          this.AddLiveActivityTrigger(jobActivity, trigger, isOutsideTransaction, dueDate);
        }
      }
      catch (DbException dbException)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.NotSpecified, dbException);
      }
    }


    private string GenerateWhereClause(LockActivitiesFilter activityFilter, string tableAlias, bool isLockedActivityCall, ref bool useThreadpoolFilter)
    {
      string strWhere = string.Empty;
      string whereClauseForPoolId = string.Empty;
      if (isLockedActivityCall)
      {
        strWhere = string.Format(CultureInfo.InvariantCulture, " WHERE LIVE_ACTIVITY{0}.ACTIVITY_STATUS = 0 AND LIVE_ACTIVITY{0}.AUTOMATIC = @ActivityType", tableAlias);
      }
      else
      {
        strWhere = string.Format(CultureInfo.InvariantCulture, " WHERE (LIVE_ACTIVITY{0}.ACTIVITY_STATUS = @LockedStatus OR LIVE_ACTIVITY{0}.ACTIVITY_STATUS = @TakenStatus) AND LIVE_ACTIVITY{0}.AUTOMATIC = @ActivityType", tableAlias);
      }

      // Any PoolId of -1 or above adds the @PoolId condition and sets useThreadpoolFilter, so the
      // caller knows it must bind @PoolId. Lower values leave the pool unfiltered.
      if (activityFilter.PoolId >= -1)
      {
        whereClauseForPoolId = string.Format(CultureInfo.InvariantCulture, " AND LIVE_ACTIVITY{0}.POOLID = @PoolId ", tableAlias);
        useThreadpoolFilter = true;
      }

      if (activityFilter.ExcludedPoolId.HasValue)
      {
        // The excluded pool id is written inline as text rather than bound. Example:
        // ExcludedPoolId 5 with an empty alias adds " AND LIVE_ACTIVITY.POOLID <> 5".
        whereClauseForPoolId += string.Format(CultureInfo.InvariantCulture, " AND LIVE_ACTIVITY{0}.POOLID <> {1}", tableAlias, activityFilter.ExcludedPoolId);
      }

      // Pool -2 is excluded in every case, whatever the filter holds.
      string excludedPooldId = string.Format(CultureInfo.InvariantCulture, " AND LIVE_ACTIVITY{0}.POOLID <> {1}", tableAlias, -2);

      strWhere = strWhere + whereClauseForPoolId + excludedPooldId;

      return strWhere;
    }

    private bool IsResourceTypeValid(ResourceType resourceType, bool testDebugMode)
    {
      bool isValid = resourceType != ResourceType.Undefined;
      if (testDebugMode)
      {
        isValid = isValid && resourceType != ResourceType.Debug;
      }

      return isValid;
    }

    /// <summary>
    /// Updates every LIVE_ACTIVITY row of the job in one statement and returns the updated rows
    /// through OUTPUT INSERTED, each mapped to a LiveActivity. Passing Undefined restores earlier
    /// states rather than setting a new one. MACHINE_ID is stamped with this machine's
    /// GlobalSettings.MachineId. A job with no rows returns an empty collection, not null.
    /// </summary>
    private LiveActivityCollection InternalChangeStatusOfActivitiesInJob(JobIdentity jobIdentity, LiveActivityStatus status)
    {
      LiveActivityCollection activities = null;
      short machineId = GlobalSettings.MachineId;
      DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
      // Read once before the update, so every activity that comes back Suspended gets the same
      // SuspendedDateTime.
      DateTime suspendTime = System.DateTime.Now;
      string strChangeStateSql = "UPDATE LIVE_ACTIVITY SET {0}, MACHINE_ID = @MachineId \r\n" +
                               "OUTPUT INSERTED.JOB_ID, INSERTED.EMBEDDED_PROCESS_COUNT, \r\n" +
                               "INSERTED.NODE_ID,  INSERTED.NODE_NAME,\r\n" +
                               "INSERTED.TYPE, INSERTED.DESIGN_TIME_TYPE,\r\n" +
                               "INSERTED.TAKEN_TIME,INSERTED.AUTOMATIC,INSERTED.DUE_DATE,\r\n" +
                               "INSERTED.PENDING_TIME, INSERTED.ACTIVITY_STATUS WHERE JOB_ID = @JobId";

      if (status == LiveActivityStatus.Undefined)
      {
        // SQL Server evaluates every SET expression against the row's pre-update values, so
        // PREVIOUS_STATUS receives the old ACTIVITY_STATUS while the CASE reads the old
        // PREVIOUS_STATUS. Example: previous Locked and current Suspended becomes Pending.
        // Previous not Locked restores the previous status. Previous Locked with any other current
        // status keeps the current status.
        strChangeStateSql = string.Format(CultureInfo.InvariantCulture, strChangeStateSql, "ACTIVITY_STATUS = CASE WHEN PREVIOUS_STATUS = @LockedStatus AND ACTIVITY_STATUS = @SuspendedStatus THEN @PendingStatus WHEN PREVIOUS_STATUS <> @LockedStatus THEN PREVIOUS_STATUS ELSE ACTIVITY_STATUS END, PREVIOUS_STATUS = ACTIVITY_STATUS");
      }
      else
      {
        // Same swap with a fixed target: the old status is saved to PREVIOUS_STATUS and @NewStatus
        // becomes current, so a later Undefined call can restore it.
        strChangeStateSql = string.Format(CultureInfo.InvariantCulture, strChangeStateSql, "PREVIOUS_STATUS = ACTIVITY_STATUS, ACTIVITY_STATUS = @NewStatus");
      }

      DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(strChangeStateSql);
      // The parameters bound must match the placeholders each SQL form uses. The Undefined form
      // needs the three status values, and the other form needs only @NewStatus.
      if (status == LiveActivityStatus.Undefined)
      {
        dbAccessor.AddInParameter(dbCommand, "@PendingStatus", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Pending, CultureInfo.InvariantCulture));
        dbAccessor.AddInParameter(dbCommand, "@SuspendedStatus", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Suspended, CultureInfo.InvariantCulture));
        dbAccessor.AddInParameter(dbCommand, "@LockedStatus", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Locked, CultureInfo.InvariantCulture));
      }

      if (status != LiveActivityStatus.Undefined)
      {
        dbAccessor.AddInParameter(dbCommand, "@NewStatus", DbType.Int16, Convert.ToInt16(status, CultureInfo.InvariantCulture));
      }

      dbAccessor.AddInParameter(dbCommand, "@MachineId", DbType.Int16, machineId);
      dbAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

      DataSet ds = dbAccessor.ExecuteDataSet(dbCommand);

      // Only the first table of the DataSet is read. It holds the OUTPUT rows in the column order
      // listed above.
      int numActivities = ds.Tables[0].Rows.Count;
      activities = new LiveActivityCollection();
      for (int i = 0; i < numActivities; i++)
      {
        LiveActivity activity = new LiveActivity();
        activity.Identity.JobId = BinaryConverter.ConvertByteToString((byte[])ds.Tables[0].Rows[i]["JOB_ID"]);
        activity.Identity.EmbeddedProcessCount = short.Parse(ds.Tables[0].Rows[i]["EMBEDDED_PROCESS_COUNT"].ToString(), CultureInfo.InvariantCulture);
        activity.Identity.NodeId = short.Parse(ds.Tables[0].Rows[i]["NODE_ID"].ToString(), CultureInfo.InvariantCulture);
        activity.Identity.NodeName = ds.Tables[0].Rows[i]["NODE_NAME"].ToString();
        activity.Identity.NodeType = (NodeType)short.Parse(ds.Tables[0].Rows[i]["DESIGN_TIME_TYPE"].ToString(), CultureInfo.InvariantCulture);
        activity.ActivityType = (LiveActivityType)int.Parse(ds.Tables[0].Rows[i]["TYPE"].ToString(), CultureInfo.InvariantCulture);
        // AUTOMATIC is stored as a number. Zero maps to false and any other value maps to true.
        if (short.Parse(ds.Tables[0].Rows[i]["AUTOMATIC"].ToString(), CultureInfo.InvariantCulture) == 0)
        {
          activity.Automatic = false;
        }
        else
        {
          activity.Automatic = true;
        }

        activity.ActivityStatus = (LiveActivityStatus)int.Parse(ds.Tables[0].Rows[i]["ACTIVITY_STATUS"].ToString(), CultureInfo.InvariantCulture);
        if (activity.ActivityStatus == LiveActivityStatus.Suspended)
        {
          activity.SuspendedDateTime = suspendTime;
        }

        // TAKEN_TIME and PENDING_TIME may be null and are left unset when they are.
        if (ds.Tables[0].Rows[i]["TAKEN_TIME"] != DBNull.Value)
        {
          activity.TakenTime = (DateTime)ds.Tables[0].Rows[i]["TAKEN_TIME"];
        }
        if (ds.Tables[0].Rows[i]["PENDING_TIME"] != DBNull.Value)
        {
          activity.PendingTime = (DateTime)ds.Tables[0].Rows[i]["PENDING_TIME"];
        }
        // DUE_DATE is cast directly, so each returned row needs a non-null due date or the cast
        // throws.
        activity.DueDate = (DateTime)ds.Tables[0].Rows[i]["DUE_DATE"];

        activities.Add(activity);
      }

      return activities;
    }

    /// <summary>
    /// Counts LIVE_ACTIVITY rows that are Locked or Taken, of the filter's activity type, with the
    /// same pool rules as GenerateWhereClause. NOLOCK reads without waiting on row locks, so the
    /// count may include uncommitted changes. Returns 0 if the reader yields no row.
    /// </summary>
    private long GetActiveActivityCount(LockActivitiesFilter activityFilter)
    {
      string strSql = string.Empty;
      long count = 0;
      try
      {
        DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

        strSql = @"SELECT COUNT(1) FROM LIVE_ACTIVITY  WITH (NOLOCK) ";


        bool useThreadpollFilter = false;
        // The empty alias makes the clause refer to LIVE_ACTIVITY itself, and false selects the
        // Locked-or-Taken status form, whose status parameters are bound next.
        strSql += this.GenerateWhereClause(activityFilter, string.Empty, false, ref useThreadpollFilter);

        DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(strSql);
        dbAccessor.AddInParameter(dbCommand, "@TakenStatus", DbType.Int32, (int)LiveActivityStatus.Taken);
        dbAccessor.AddInParameter(dbCommand, "@LockedStatus", DbType.Int32, (int)LiveActivityStatus.Locked);
        dbAccessor.AddInParameter(dbCommand, "@ActivityType", DbType.Int32, (int)activityFilter.ActivityType);

        // @PoolId is bound only when the WHERE clause asked for it, which keeps parameters and
        // placeholders in step.
        if (useThreadpollFilter)
        {
          dbAccessor.AddInParameter(dbCommand, "@PoolId", DbType.Int32, (int)activityFilter.PoolId);
        }

        using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
        {
          if (dbReader.Read())
          {
            count = Convert.ToInt64(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
          }
        }
      }
      catch (DbException dbException)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.NotSpecified, dbException);
      }

      return count;
    }

    #endregion IsExcludedFromActivityMethods

    #endregion Private Methods

    #region WorkQueue

    [SuppressMessage("Microsoft.Maintainability", "CA1506:Class Coupling", Justification = "Required")]
    public WorkQueue GetWorkQueue(ResourceIdentity resource, JobActivityFilter activityFilter)
    {
      WorkQueue workQueue = new WorkQueue();

      try
      {
        // 1-check for valid args
        ArgumentValidator.ValidateForNotNull("resource", resource);
        ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);

        DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

        // Create Workqueue SqlGenerator
        WorkQueueSqlGenerator workQueueSqlGenerator = new WorkQueueSqlGenerator(dbAccessor);

        WorkQueueSqlBinder workQueueSqlBinder = new WorkQueueSqlBinder(dbAccessor);

        // Find the workload status id
        short workloadStatusId = 1;

        // get the activity filter's max activities count
        int maxActivitiesCount = activityFilter.MaxActivitiesCount;

        //iterate once
        bool iterateOnce = true;

        // If assigned resource filter is My Items, then use combined workqueue
        if (activityFilter.AssignedResourceFilter == DynamicResourceFilterType.MyItems)
        {
          // This changes the caller's filter object, so the flag stays set after the call.
          activityFilter.UseCombinedWorkQueue = true;
        }

        DatabaseParameterInfoCollection processedTablesForWorkQueue = new DatabaseParameterInfoCollection();

        // Build SQL
        string strSql = workQueueSqlGenerator.GenerateGetWorkQueueSql(resource, activityFilter, ref processedTablesForWorkQueue);

        while (iterateOnce)
        {
          // Example: MaxActivitiesCount 20 fills the placeholder with 20 on the first pass. If
          // exclusions leave 17 rows, the count returned by CalculateWorkQueueRows is used on the
          // next pass.
          string sqlNew = strSql.Replace("NUMBER_OF_ROWS_REQUIRED", maxActivitiesCount.ToString(CultureInfo.InvariantCulture));
          // The same processed-tables collection is passed by ref to the binder on every pass,
          // after the generator filled it.
          workQueue = workQueueSqlBinder.ReadWorkQueue(sqlNew, resource, activityFilter, ref processedTablesForWorkQueue);
          if (workQueue.JobActivitySummaryCollection.Count == activityFilter.MaxActivitiesCount || !workQueueSqlBinder.DoesActivitiesExcluded)
          {
            iterateOnce = false;
          }
          else
          {
            bool isCalculated;
            maxActivitiesCount = workQueueSqlBinder.CalculateWorkQueueRows(activityFilter.MaxActivitiesCount, workloadStatusId, out isCalculated);
            if (!isCalculated)
            {
              break;
            }
            // Discards the short result so the next pass starts empty. This runs only when a retry
            // will really happen.
            workQueue = new WorkQueue();
          }
          ++workloadStatusId;
        }
      }
      catch (DbException dbException)
      {
        throw ExceptionHandler.CreateSystemException(ErrorCode.NotSpecified, dbException);
      }

      return workQueue;
    }

    #endregion WorkQueue

    #region GetActivities
    /// <summary>
    /// Reads activities for the resource from the main database. When CompletedWork is set, it also
    /// reads archived activities from the archive database and appends them, adding their totals.
    /// Both queries get the same row count in their placeholder, and the merged lists are not
    /// trimmed afterward. With a count of 50, the result can therefore hold up to 100 summaries.
    /// The filter is changed in place: UseSkillUsage is set, and MyItems sets UseCombinedWorkQueue.
    /// </summary>
    public JobActivities GetActivities(ResourceIdentity resource, JobActivityFilter activityFilter)
    {
      JobActivities jobActivities = new JobActivities();

      try
      {
        // 1. Check for valid args
        ArgumentValidator.ValidateForNotNull("resource", resource);
        ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);

        // 4. Get the max activities count to be fetched.
        int maxActivitiesCount = int.MaxValue;
        if (activityFilter != null)
        {
          maxActivitiesCount = activityFilter.MaxActivitiesCount;
          // If assigned resource filter is My Items, then use combined workqueue
          if (activityFilter.AssignedResourceFilter == DynamicResourceFilterType.MyItems)
          {
            activityFilter.UseCombinedWorkQueue = true;
          }
        }

        DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

        WorkQueueSqlGenerator workQueueSqlGenerator = new WorkQueueSqlGenerator(dbAccessor);
        WorkQueueSqlBinder workQueueSqlBinder = new WorkQueueSqlBinder(dbAccessor);

        if (activityFilter != null)
        {
          activityFilter.UseSkillUsage = true;
        }

        DatabaseParameterInfoCollection processedTables = new DatabaseParameterInfoCollection();
        if (activityFilter.CompletedWork)
        {

          string strSql = workQueueSqlGenerator.GenerateGetCompletedActivitiesSql(resource, activityFilter, ref processedTables);
          WorkQueueDefinitionSqlGenerator workQueueDefSqlGenerator = new WorkQueueDefinitionSqlGenerator();
          short workQueueDefCount = 0;
          // The definition's field count is cast to short, so more than 32767 fields would wrap.
          if (activityFilter != null && activityFilter.WorkQueueDefinition != null && activityFilter.WorkQueueDefinition.Fields != null)
          {
            workQueueDefCount = (short)activityFilter.WorkQueueDefinition.Fields.Count;
          }
          short maximumFields = 0;
          if (activityFilter != null && activityFilter.MaximumWorkQueueDefinitionFieldCount != 0)
          {
            maximumFields = activityFilter.MaximumWorkQueueDefinitionFieldCount;
          }
          workQueueDefSqlGenerator.GetMaximumWorkQueueFieldCount(workQueueDefCount, maximumFields);

          string strFinalSql = strSql.Replace("NUMBER_OF_ROWS_REQUIRED", maxActivitiesCount.ToString(CultureInfo.InvariantCulture));
          jobActivities = workQueueSqlBinder.ReadGetActivities(strFinalSql, resource, activityFilter, ref processedTables);

          /*****************************************
          * 2. Get the archived completed activities
          *****************************************/

          // 3. This will be executed in the archive DB.
          DatabaseAccessor archivedDbAccessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);

          // reset the parameters
          processedTables = new DatabaseParameterInfoCollection();

          // WorkQueue Sql Generator
          WorkQueueSqlGenerator archivedWorkQueueSqlGenerator = new WorkQueueSqlGenerator(archivedDbAccessor);

          // WorkQueue Sql Binder
          WorkQueueSqlBinder archivedWorkQueueSqlBinder = new WorkQueueSqlBinder(archivedDbAccessor);

          // 4. Generate the archived completed activities SQL.
          string strArchivedSql = archivedWorkQueueSqlGenerator.GenerateGetArchivedActivitiesSql(resource, activityFilter, ref processedTables);

          string strArchivedFinalSql = strArchivedSql.Replace("NUMBER_OF_ROWS_REQUIRED", maxActivitiesCount.ToString(CultureInfo.InvariantCulture));
          JobActivities archivedActivities = archivedWorkQueueSqlBinder.ReadGetActivities(strArchivedFinalSql, resource, activityFilter, ref processedTables);

          // 5. Merge the two result sets - activities and jobs
          jobActivities.JobActivitySummaryCollection.AddRange(archivedActivities.JobActivitySummaryCollection);

          jobActivities.JobIdentityCollection.AddRange(archivedActivities.JobIdentityCollection);
          // TotalActivityCount, TotalAggregateValue and WorkloadActivityCount are each summed
          // across the two sources.
          jobActivities.TotalActivityCount = jobActivities.TotalActivityCount + archivedActivities.TotalActivityCount;
          jobActivities.TotalAggregateValue = jobActivities.TotalAggregateValue + archivedActivities.TotalAggregateValue;
          jobActivities.WorkloadActivityCount = jobActivities.WorkloadActivityCount + archivedActivities.WorkloadActivityCount;
        }
        else
        {
          // Without CompletedWork, only live activities are read, following the same steps as the
          // live half of the branch above.
          string strSql = workQueueSqlGenerator.GenerateGetActivitiesSql(resource, activityFilter, ref processedTables);
          WorkQueueDefinitionSqlGenerator workQueueDefSqlGenerator = new WorkQueueDefinitionSqlGenerator();
          short workQueueDefCount = 0;
          if (activityFilter != null && activityFilter.WorkQueueDefinition != null && activityFilter.WorkQueueDefinition.Fields != null)
          {
            workQueueDefCount = (short)activityFilter.WorkQueueDefinition.Fields.Count;
          }
          short maximumFields = 0;
          if (activityFilter != null && activityFilter.MaximumWorkQueueDefinitionFieldCount != 0)
          {
            maximumFields = activityFilter.MaximumWorkQueueDefinitionFieldCount;
          }
          workQueueDefSqlGenerator.GetMaximumWorkQueueFieldCount(workQueueDefCount, maximumFields);

          string strFinalSql = strSql.Replace("NUMBER_OF_ROWS_REQUIRED", maxActivitiesCount.ToString(CultureInfo.InvariantCulture));
          jobActivities = workQueueSqlBinder.ReadGetActivities(strFinalSql, resource, activityFilter, ref processedTables);
        }
      }
      catch (DbException dbException)
      {

        // A DbException from either database, including the archive read, leaves the method as a
        // system exception, and no partial result is returned.
        throw ExceptionHandler.CreateSystemException(ErrorCode.NotSpecified, dbException);
      }

      return jobActivities;
    }
    #endregion GetActivities
  }
}
