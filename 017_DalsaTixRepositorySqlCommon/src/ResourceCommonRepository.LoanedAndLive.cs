/*
 * Computes today's productivity totals from the process-intelligence views, both for a team's own
 * members and for resources on loan to it, and reads role and group data from the main database.
 * Each productivity method first resolves the team's category id through GetTeamCategoryId. It
 * then fills the {inResourceIds} placeholder through a helper given the resource list, binds one
 * numbered binary @ResourceIdN parameter per resource and the midnight-to-dateNow window, and
 * converts each grouped row of summed seconds into hours and whole minutes. The loaned-history
 * method merges finished-job totals into a collection the caller passes in. The two live methods
 * build new collections and add zero entries for listed resources that returned no rows.
 */
#region Using

using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Data.Common;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Productivity;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using Agility.Common.Validation;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        #region Public Methods

        /// <summary>
        /// Adds today's finished-job totals for resources on loan to the team into the supplied
        /// collection. It updates entries whose Resource.Id matches a returned row and appends new
        /// entries for the rest, so it can run after another method has already filled the
        /// collection.
        /// </summary>
        public ResourceProductivityInfoCollection PopulateLoanedHistoryInfo(ResourceIdentity team, DateTime dateNow,
            ResourceProductivityInfoCollection loanedResourceCollection)
        {
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", team);
            ArgumentValidator.ValidateForNotNull("DateTime", dateNow);
            ArgumentValidator.ValidateForNotNull("ResourceProductivityInfoCollection", loanedResourceCollection);
            // The category lookup is its own database query and runs before the loan check, so it
            // happens even when the method returns early with no loaned resources.
            string groupCategoryId = GetTeamCategoryId(team).Id;
            // Column 0 sums seconds for PERFORMED 1 and 11, column 1 sums target seconds only for
            // 1, and column 2 counts rows with 1. Rows with PERFORMED 2 pass the filter but add
            // zero to every sum, so a resource with only such rows still yields a row of zeros.
            // NODE_ID -1 rows are excluded, and results are grouped and ordered by resource id.
            string sql = @"SELECT SUM(case FJH.PERFORMED when 1 then FJH.TIME_SPENT_IN_SECONDS when 11 then FJH.TIME_SPENT_IN_SECONDS else 0 end),
                                  SUM(case FJH.PERFORMED when 1 then FJH.TARGET_TIME_IN_SECONDS else 0 end),
                                  SUM(case FJH.PERFORMED when 1 then 1 else 0 end),
                                  FJH.RESOURCE_ID,
                                  AW.RESOURCE_NAME
						   FROM PI_VW_FINISHED_JOB_HISTORY FJH, PI_VW_FINISHED_JOB FJ, PI_VW_AW_RESOURCE AW
                           WHERE ( FJH.RESOURCE_ID = AW.RESOURCE_ID
                                    AND FJH.JOB_ID = FJ.JOB_ID
                                   AND FJH.SET_TIME <= @CurrentTime
                                   AND FJH.SET_TIME >= @StartOfDay
				                    AND FJH.NODE_ID <> -1
								   AND (FJH.PERFORMED = 1 or FJH.PERFORMED = 2 or FJH.PERFORMED = 11)
                                      AND FJ.CATEGORY_ID = @TeamCategoryID
                                 {inResourceIds}
                                 )
                           GROUP BY FJH.RESOURCE_ID, AW.RESOURCE_NAME
                           ORDER BY FJH.RESOURCE_ID";
            // The loan window is built from DateTime.Now, while the SQL time window at the
            // parameter step is built from dateNow. The two windows match only when dateNow falls
            // on today's date.
            DateTime dtNow = DateTime.Now;
            var startDay = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, 0, 0, 0, 0);
            // A null result is treated the same as an empty list through LRCount.
            var resOnLoan = GetResourcesOnLoanBetweenDates(startDay, dtNow, team);
           int  LRCount = 0;
            if (resOnLoan != null)
                LRCount = resOnLoan.Count;
            // With no loaned resources, no job query runs and the caller's collection comes back
            // unchanged.
            if (LRCount == 0)
                return loanedResourceCollection;

            // The prefix passed here must match the names bound in the loop below, @ResourceId0,
            // @ResourceId1 and so on, or the command will reference unbound parameters.
            sql = ProcessInClauseForFJHLoanResourceIds(sql, "@ResourceId", resOnLoan);

            var databaseAccessor = new DatabaseAccessor(ProcessIntelligenceDBConnectionString);
            var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(databaseCommand, "@CurrentTime", DbType.DateTime, dateNow);
            // Truncating to midnight keeps the window within dateNow's day. For example, a dateNow
            // of 14:35 gives a range from 00:00 to 14:35 on that date.
            var startOfDay = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day);
            databaseAccessor.AddInParameter(databaseCommand, "@StartOfDay", DbType.DateTime, startOfDay);
            // Category and resource ids are held as strings and sent as binary, matching binary id
            // columns in the views.
            databaseAccessor.AddInParameter(databaseCommand, "@TeamCategoryID", DbType.Binary,
                BinaryConverter.ConvertStringToByte(groupCategoryId));

            // Binds one parameter per loaned resource, in list order. Invariant culture keeps the
            // suffix as plain digits whatever the thread culture is.
            for (int j = 0; j < LRCount; j++)
            {
                string tempResourceString = "@ResourceId" + j.ToString(CultureInfo.InvariantCulture);
                string lrStr = resOnLoan[j].Identity.Id;
                databaseAccessor.AddInParameter(databaseCommand, tempResourceString, DbType.Binary,
                    BinaryConverter.ConvertStringToByte(lrStr));
            }

            // The using block disposes the reader even if a conversion inside the loop throws.
            using (var dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dataReader.Read())
                {
                    // Columns are read by position, so reordering the SELECT list would silently
                    // swap time, target and count.
                    int totalTimeSpent = Convert.ToInt32(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    int totalActivities = Convert.ToInt32(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    int totalTargetTimeSpent = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    string resId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3));
                    bool resIdMatched = false;
                    // The loop does not stop at the first match, so if the collection holds the
                    // same resource id twice, each of those entries receives the full totals.
                    for (int j = 0; j < loanedResourceCollection.Count; j++)
                    {
                        if (loanedResourceCollection[j].Resource != null && resId == loanedResourceCollection[j].Resource.Id)
                        {
                            // Today's whole minutes are added to the existing minutes, and whole
                            // hours in that sum carry into Hours, so Minutes stays below 60.
                            loanedResourceCollection[j].ActivitiesCompletedActualDuration.Hours =
                                loanedResourceCollection[j].ActivitiesCompletedActualDuration.Hours +
                                (loanedResourceCollection[j].ActivitiesCompletedActualDuration.Minutes + totalTimeSpent / 60) / 60;
                            // Whole minutes left after carrying whole hours, e.g. 5430 s gives
                            // 90 min, so 1 h and 30 min. The remaining 30 s are dropped.
                            loanedResourceCollection[j].ActivitiesCompletedActualDuration.Minutes =
                                (loanedResourceCollection[j].ActivitiesCompletedActualDuration.Minutes +
                                totalTimeSpent / 60) % 60;
                            // Activity counts simply add, because column 2 already counts only
                            // PERFORMED 1 rows.
                            loanedResourceCollection[j].TotalActivitiesCompleted = loanedResourceCollection[j].TotalActivitiesCompleted + totalActivities;
                            // Target time uses the same carry as the actual time. For example, an
                            // existing 2 h 50 min plus 1200 s (20 min) gives 70 min, which becomes
                            // 3 h 10 min.
                            loanedResourceCollection[j].ActivitiesCompletedTargetDuration.Hours =
                                loanedResourceCollection[j].ActivitiesCompletedTargetDuration.Hours +
                                (loanedResourceCollection[j].ActivitiesCompletedTargetDuration.Minutes + totalTargetTimeSpent / 60) / 60;
                            loanedResourceCollection[j].ActivitiesCompletedTargetDuration.Minutes =
                                (loanedResourceCollection[j].ActivitiesCompletedTargetDuration.Minutes +
                                totalTargetTimeSpent / 60) % 60;
                            // The flag decides, after the scan, whether the row needs a new entry.
                            resIdMatched = true;
                        }
                    }

                    // validating if the user has no data
                    if (!resIdMatched)
                    {
                        // Builds a new entry straight from the seconds. For example, 5430 s gives
                        // 5430/3600 = 1 h, then (5430 − 3600)/60 = 30 min, and leftover seconds
                        // are dropped by integer division.
                        var temp = new ResourceProductivityInfo();
                        temp.ActivitiesCompletedActualDuration = new TimePeriod();
                        temp.ActivitiesCompletedActualDuration.Hours = totalTimeSpent / 60 / 60;
                        temp.ActivitiesCompletedActualDuration.Minutes = (totalTimeSpent - 3600 * (temp.ActivitiesCompletedActualDuration.Hours)) / 60;
                        temp.TotalActivitiesCompleted = totalActivities;
                        temp.ActivitiesCompletedTargetDuration = new TimePeriod();
                        temp.ActivitiesCompletedTargetDuration.Hours = totalTargetTimeSpent / 60 / 60;
                        temp.ActivitiesCompletedTargetDuration.Minutes = (totalTargetTimeSpent - 3600 * (temp.ActivitiesCompletedTargetDuration.Hours)) / 60;
                        // The id is read again from column 3 and gives the same value as resId.
                        // The name comes from column 4 and is not trimmed here.
                        temp.Resource = new ResourceIdentity
                        {
                            Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3)),
                            Name = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture)
                        };
                        // Appending to the collection the caller passed in makes that entry
                        // visible to later matches in this same loop, although GROUP BY returns
                        // each resource only once.
                        loanedResourceCollection.Add(temp);
                    }
                }
            }

            // The same instance that was passed in is returned, now mutated.
            return loanedResourceCollection;
        }



    /// <summary>
    /// Returns a new collection of today's in-progress job totals, one entry per loaned resource.
    /// It reads the live job views rather than the finished ones, and its column 0 counts only
    /// PERFORMED 1, not 11. Unlike the history query, it has no NODE_ID filter.
    /// </summary>
    public ResourceProductivityInfoCollection PopulateLoanedLiveInfo(ResourceIdentity team, DateTime dateNow)
        {
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", team);
            ArgumentValidator.ValidateForNotNull("DateTime", dateNow);
            var resourceCollection = new ResourceProductivityInfoCollection();
            string categoryId = GetTeamCategoryId(team).Id;
            // This query has the same shape as the history query, but it reads PI_VW_JOB_HISTORY
            // and PI_VW_JOB. Column 0 includes only PERFORMED 1 seconds.
            string sql = @"SELECT SUM(case JH.PERFORMED when 1 then JH.TIME_SPENT_IN_SECONDS else 0 end),
                                  SUM(case JH.PERFORMED when 1 then JH.TARGET_TIME_IN_SECONDS else 0 end),
                                  SUM(case JH.PERFORMED when 1 then 1 else 0 end),
                                  JH.RESOURCE_ID,
                                  AW.RESOURCE_NAME
						   FROM PI_VW_JOB_HISTORY JH, PI_VW_JOB J, PI_VW_AW_RESOURCE AW
                           WHERE ( JH.RESOURCE_ID = AW.RESOURCE_ID
                                   AND JH.JOB_ID = J.JOB_ID
                                   AND JH.SET_TIME <= @CurrentTime
                                   AND JH.SET_TIME >= @StartOfDay
								   AND (JH.PERFORMED = 1 or JH.PERFORMED = 2 or JH.PERFORMED = 11)
                                   AND J.CATEGORY_ID = @TeamCategoryID
                                  {inResourceIds}
                                 )
                           GROUP BY JH.RESOURCE_ID, AW.RESOURCE_NAME
                           ORDER BY JH.RESOURCE_ID";
            // As in the history method, the loan window uses the machine's current date, while the
            // SQL window below uses dateNow.
            DateTime dtNow = DateTime.Now;
            var startDay = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, 0, 0, 0, 0);
            var resOnLoan = GetResourcesOnLoanBetweenDates(startDay, dtNow, team);
            int LRCount = 0;
            if (resOnLoan != null)
                LRCount = resOnLoan.Count;
            // With no loaned resources, the result is an empty collection and no job query runs.
            if (LRCount == 0)
                return resourceCollection;

            // This helper variant is used with the JH alias. Its prefix must match the
            // @ResourceIdN names bound in the loop below.
            sql = ProcessInClauseForLoanResourceIds(sql, "@ResourceId", resOnLoan);
            var databaseAccessor = new DatabaseAccessor(ProcessIntelligenceDBConnectionString);
            var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(databaseCommand, "@CurrentTime", DbType.DateTime, dateNow);
            var startOfDay = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day);
            databaseAccessor.AddInParameter(databaseCommand, "@StartOfDay", DbType.DateTime, startOfDay);
            databaseAccessor.AddInParameter(databaseCommand, "@TeamCategoryID", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));

            // Binds @ResourceId0 through @ResourceId(LRCount−1), one per loaned resource, in list
            // order.
            for (int j = 0; j < LRCount; j++)
            {
                string tempResourceString = "@ResourceId" + j.ToString(CultureInfo.InvariantCulture);
                string lrs = resOnLoan[j].Identity.Id;
                databaseAccessor.AddInParameter(databaseCommand, tempResourceString, DbType.Binary,
                                                         BinaryConverter.ConvertStringToByte(lrs));
            }

            using (var dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dataReader.Read())
                {
                    // Each row becomes a new entry. The durations are initialised with
                    // TimePeriod(0) before their fields are set, and the Resource assigned here is
                    // replaced once the id has been read.
                    var temp = new ResourceProductivityInfo();
                    temp.ActivitiesCompletedActualDuration = new TimePeriod(0);
                    temp.ActivitiesCompletedTargetDuration = new TimePeriod(0);
                    temp.Resource = new ResourceIdentity();
                    temp.TotalActivitiesDuration = new TimePeriod(0);
                    int totalTimeSpent = Convert.ToInt32(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    // Whole hours first, then the remaining whole minutes. For example, 7325 s
                    // gives 2 h and (7325 − 7200)/60 = 2 min, and the last 5 s are dropped.
                    temp.ActivitiesCompletedActualDuration.Hours = totalTimeSpent / 60 / 60;
                    temp.ActivitiesCompletedActualDuration.Minutes = (totalTimeSpent - 3600 * (temp.ActivitiesCompletedActualDuration.Hours)) / 60;
                    int totalActivities = Convert.ToInt32(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    // The row's count is added to the starting value of the newly created entry.
                    temp.TotalActivitiesCompleted = temp.TotalActivitiesCompleted + totalActivities;
                    int totalTargetTimeSpent = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    temp.ActivitiesCompletedTargetDuration.Hours = totalTargetTimeSpent / 60 / 60;
                    temp.ActivitiesCompletedTargetDuration.Minutes = (totalTargetTimeSpent - 3600 * (temp.ActivitiesCompletedTargetDuration.Hours)) / 60;
                    string resId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3));
                    temp.Resource = new ResourceIdentity
                    {
                        Id = resId,
                        Name = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture)
                    };
                    resourceCollection.Add(temp);
                }
            }

            // Pads the result so that every loaned resource appears, adding zero entries with the
            // identity from the loan record for those without rows. The Any scan makes this
            // quadratic in the number of loaned resources.
            for (int resIndex = 0; resIndex < LRCount; resIndex++)
            {
                if (!resourceCollection.Any(s => s.Resource.Id == resOnLoan[resIndex].Identity.Id))
                {
                    var temp = new ResourceProductivityInfo();
                    temp.ActivitiesCompletedActualDuration = new TimePeriod() { Hours = 0, Minutes = 0 };
                    temp.TotalActivitiesCompleted = 0;
                    temp.ActivitiesCompletedTargetDuration = new TimePeriod() { Hours = 0, Minutes = 0 };

                    temp.Resource = new ResourceIdentity
                    {
                        Id = resOnLoan[resIndex].Identity.Id,
                        Name = resOnLoan[resIndex].Identity.Name
                    };
                    resourceCollection.Add(temp);
                }
            }
            // Entries appear in query order, sorted by resource id, followed by padded zero
            // entries in loan-list order.
            return resourceCollection;
        }

        /// <summary>
        /// Provides today's productivity information for the members of a team
        /// </summary>
        /// <param name="team">Team whose members' information is required</param>
        /// <param name="dateNow">Current date time</param>
        /// <returns>ResourceProductivityInfoCollection</returns>
        /// <exception cref="PersistenceException">PersistenceException</exception>
        public ResourceProductivityInfoCollection PopulateResourceLiveInfo(ResourceIdentity team, DateTime dateNow)
        {
            // Neither this method nor the loaned methods catch DbException, so database errors
            // from these queries reach the caller unwrapped, unlike the supplementary methods
            // below.
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", team);
            ArgumentValidator.ValidateForNotNull("DateTime", dateNow);
            var resourceCollection = new ResourceProductivityInfoCollection();
            string categoryId = GetTeamCategoryId(team).Id;
            // This query is identical to the loaned live query. Only the resource list used to
            // fill {inResourceIds} differs.
            string sql = @"SELECT SUM(case JH.PERFORMED when 1 then JH.TIME_SPENT_IN_SECONDS else 0 end),
                                  SUM(case JH.PERFORMED when 1 then JH.TARGET_TIME_IN_SECONDS else 0 end),
                                  SUM(case JH.PERFORMED when 1 then 1 else 0 end),
                                  JH.RESOURCE_ID,
                                  AW.RESOURCE_NAME
						   FROM PI_VW_JOB_HISTORY JH, PI_VW_JOB J, PI_VW_AW_RESOURCE AW
                           WHERE (JH.RESOURCE_ID = AW.RESOURCE_ID
                                   AND JH.JOB_ID = J.JOB_ID
                                   AND JH.SET_TIME <= @CurrentTime
                                   AND JH.SET_TIME >= @StartOfDay
  								   AND (JH.PERFORMED = 1 or JH.PERFORMED = 2 or JH.PERFORMED = 11)
                                   AND J.CATEGORY_ID = @TeamCategoryID
                                  {inResourceIds}
                                 )
                           GROUP BY JH.RESOURCE_ID, AW.RESOURCE_NAME
                           ORDER BY JH.RESOURCE_ID";
            // Team membership supplies the resource list here instead of the loan records.
            var resMem = GetMembersOfGroup(team, false, false);
            int MemCount = 0;
            if (resMem != null)
                MemCount = resMem.Count;
            // There is no early return on zero members, so the job query runs whatever MemCount
            // is.
            sql = ProcessInClauseForResourceIds(sql, "@ResourceId", resMem);
            var databaseAccessor = new DatabaseAccessor(ProcessIntelligenceDBConnectionString);

            var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(databaseCommand, "@CurrentTime", DbType.DateTime, dateNow);
            var startOfDay = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day);
            databaseAccessor.AddInParameter(databaseCommand, "@StartOfDay", DbType.DateTime, startOfDay);
            databaseAccessor.AddInParameter(databaseCommand, "@TeamCategoryID", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
            // Besides the numbered member parameters, this binds an unnumbered @ResourceId holding
            // the team's own id.
            databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(team.Id));
            // One binary parameter is bound per member, with its suffix matching the member's
            // index in resMem.
            for (int j = 0; j < MemCount; j++)
            {
                string tempResourceString = "@ResourceId" + j.ToString(CultureInfo.InvariantCulture);
                    string mem = resMem[j].Identity.Id;
                databaseAccessor.AddInParameter(databaseCommand, tempResourceString, DbType.Binary, BinaryConverter.ConvertStringToByte(mem));
            }

            using (var databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (databaseReader.Read())
                {
                    var temp = new ResourceProductivityInfo();
                    // The conversion is the same as in the loaned live method. For example, 3725 s
                    // gives 1 h 2 min.
                    int totalTimeSpent = Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    temp.ActivitiesCompletedActualDuration = new TimePeriod();
                    temp.ActivitiesCompletedActualDuration.Hours = totalTimeSpent / 60 / 60;
                    temp.ActivitiesCompletedActualDuration.Minutes = (totalTimeSpent - 3600 * (temp.ActivitiesCompletedActualDuration.Hours)) / 60;
                    int totalActivities = Convert.ToInt32(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    temp.TotalActivitiesCompleted = temp.TotalActivitiesCompleted + totalActivities;
                    temp.ActivitiesCompletedTargetDuration = new TimePeriod();
                    int totalTargetTimeSpent = Convert.ToInt32(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    temp.ActivitiesCompletedTargetDuration.Hours = totalTargetTimeSpent / 60 / 60;
                    temp.ActivitiesCompletedTargetDuration.Minutes = (totalTargetTimeSpent - 3600 * (temp.ActivitiesCompletedTargetDuration.Hours)) / 60;
                    // Column 3 holds the binary resource id and is converted back to the string
                    // form used for matching below.
                    string resId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(3));
                    temp.Resource = new ResourceIdentity
                    {
                        Id = resId,
                        Name = Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture).TrimEnd()
                    };
                    resourceCollection.Add(temp);
                }
            }

            // Every team member appears in the result. Members with no rows today get zero
            // durations and the identity from the membership list.
            for (int resIndex = 0; resIndex < MemCount; resIndex++)
            {
                if (!resourceCollection.Any(s => s.Resource.Id == resMem[resIndex].Identity.Id))
                {
                    var temp = new ResourceProductivityInfo();
                    temp.ActivitiesCompletedActualDuration = new TimePeriod() { Hours = 0, Minutes = 0 };
                    // Padded entries here also get a zero TotalActivitiesDuration.
                    temp.TotalActivitiesDuration = new TimePeriod(0);
                    temp.ActivitiesCompletedTargetDuration = new TimePeriod() { Hours = 0, Minutes = 0 };
                    temp.Resource = new ResourceIdentity
                    {
                        Id = resMem[resIndex].Identity.Id,
                        Name = resMem[resIndex].Identity.Name
                    };
                    resourceCollection.Add(temp);
                }
            }

            // Row entries come first in resource-id order, followed by padded members in list
            // order.
            return resourceCollection;
        }

        /// <summary>
        /// Provides the category id of the team
        /// </summary>
        /// <param name="team">Team resource, whose category is required</param>
        /// <returns>Category id of the team</returns>
        /// <exception cref="PersistenceException">Database execute exception occurred</exception>
        public CategoryIdentity GetTeamCategoryId(ResourceIdentity team)
        {
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", team);
            var groupCategoryId = new CategoryIdentity();
            // Looks up the team's own resource row and takes its category.
            string sql = @"SELECT AW.CATEGORY_ID
						   FROM PI_VW_AW_RESOURCE AW
                           WHERE AW.RESOURCE_ID = @TeamID";

            var databaseAccessor = new DatabaseAccessor(ProcessIntelligenceDBConnectionString);
            var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(databaseCommand, "@TeamID", DbType.Binary, BinaryConverter.ConvertStringToByte(team.Id));
            // ExecuteScalar returns the first column of the first row. The result is cast to a
            // byte array and converted to the string form that the productivity methods send back
            // as @TeamCategoryID.
            groupCategoryId.Id = BinaryConverter.ConvertByteToString((byte[])databaseAccessor.ExecuteScalar(databaseCommand));
            return groupCategoryId;
        }
        #endregion

        #region Supplement public methods

        /// <summary>
        /// Gets the process id and role type for the resource
        /// </summary>
        /// <param name="roleId">Id of the role</param>
        /// <returns>RoleSummary</returns>
        /// <exception cref="PersistenceException">PersistenceException</exception>
        public RoleSummary GetProcessAndRoleType(string roleId)
        {
            // Empty strings are rejected as well as null, before any database work starts.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("roleId", roleId);
            // These defaults are returned, with status false, when no row matches the role.
            RoleType type = RoleType.Automatic;
            ProcessType processType = ProcessType.Partial;
            var status = false;

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                // Joins each role to its process and keeps only the highest VERSION of each
                // PROCESS_ID, so older process versions do not produce rows.
                const string SQL = @"SELECT BPR.TYPE,BP.PROCESS_TYPE  FROM BUSINESS_PROCESS_ROLES BPR INNER JOIN BUSINESS_PROCESS BP ON (BP.PROCESS_ID = BPR.PROCESS_ID) AND
                              BPR.ROLE_ID =@RoleId AND BP.VERSION = (SELECT MAX(VERSION) FROM
                              BUSINESS_PROCESS WHERE BUSINESS_PROCESS.PROCESS_ID = BPR.PROCESS_ID)";
                var databaseCommand = databaseAccessor.GetSqlStringCommand(SQL.ToString());
                databaseAccessor.AddInParameter(databaseCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(roleId));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first row is read. If the role belongs to several processes, which
                    // one is used depends on the row order the database returns.
                    if (dataReader.Read())
                    {
                        // Values are converted through Int16 and cast to the enums. A number with
                        // no matching member still casts, giving an unnamed enum value.
                        type = (RoleType)Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        processType = (ProcessType)Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        status = true;
                    }
                }
            }
            catch (DbException exception)
            {
                // Only DbException is wrapped as a database system exception. Argument validation
                // failures and any other exceptions propagate unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, exception);
            }
            // Status lets the caller tell a found role apart from the default values.
            return new RoleSummary(status, type, processType);
        }

        /// <summary>
        /// Provides the members associated with the provided parent group
        /// </summary>
        /// <param name="parentGroupResourceId">id of the parent group</param>
        /// <returns>resource collection</returns>
        public WorkerGroupResourceMemberCollection GetResourcesAssociatedWithGroup(string parentGroupResourceId)
        {
            // Only null is rejected, so an empty id passes validation and reaches the conversion
            // and the query.
            ArgumentValidator.ValidateForNotNull("parentGroupResourceId", parentGroupResourceId);
            var resourceGroupMembers = new WorkerGroupResourceMemberCollection();
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                // NOLOCK reads without taking shared locks, so the rows can include uncommitted
                // changes. Only members whose RESOURCE_TYPE equals the bound value are returned.
                string sql = @"SELECT MEMBER_RESOURCE_ID,SOURCE_RESOURCE_ID,INTERNAL FROM GROUP_MEMBERS_DESIGN WITH (NOLOCK) WHERE
						     GROUP_RESOURCE_ID = @GroupResourceId and RESOURCE_TYPE = @ResourceType";
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@GroupResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(parentGroupResourceId));
                // The resource type is bound as Int16 from the Worker enumeration value.
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceType", DbType.Int16, (Int16)ResourceType.Worker);

                using (DatabaseReader resourceReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (resourceReader.Read())
                    {
                        var row = new WorkerGroupResourceMember();
                        row.MemberResourceId = BinaryConverter.ConvertByteToString((byte[])resourceReader.GetColumnValue(0));
                        row.SourceResourceId = BinaryConverter.ConvertByteToString((byte[])resourceReader.GetColumnValue(1));
                        // The parent id is copied from the argument rather than read from the row.
                        // It always equals the queried GROUP_RESOURCE_ID.
                        row.ParentGroupId = parentGroupResourceId;
                        // INTERNAL is converted with Convert.ToBoolean, which maps a zero number
                        // to false and a nonzero number to true.
                        row.Internal = Convert.ToBoolean(resourceReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // Every returned member is tagged as a worker, matching the query's type
                        // filter.
                        row.ResourceType = (Int16)ResourceType.Worker;
                        resourceGroupMembers.Add(row);
                    }
                }
                // A group with no worker members yields an empty collection, not null.
                return resourceGroupMembers;
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, exception);
            }
        }
        #endregion
    }
}
