/*
 * Builds work-queue summaries for a resource by running SQL from WorkQueueSqlGenerator and reading
 * the results through WorkQueueSqlBinder. Both public methods first overwrite flags on the
 * caller's JobActivityFilter, which decide what gets queried, and then call
 * InternalGetRuntimeWorkQueue. That method repeats the query with a recalculated row limit while
 * the binder reports excluded activities. GetWorkQueueOverview can run it twice, once for the
 * combined queue and once for the individual queue, and merges the counts, while
 * GetRuntimeWorkQueue returns only the activity list. Database errors are turned into a system
 * exception with the database error code.
 */
using System;
using System.Data.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Common.Configuration;
using DalsaTix.Repository.SqlCommon.SqlBinders;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

namespace DalsaTix.Repository.SqlCommon
{   
    /// <summary>
    /// Repository class for handling job workItem requests.
    /// </summary>
    public class WorkQueueCommonRepository : BaseRepository, IWorkQueueRepository
    {        
        #region Get Methods
        /// <summary>
        /// Retrieves all the job work items from the job database according to the criteria.
        /// </summary>
        /// <param name="resource">Resource identity of the resource that want to query the job items.</param>
        /// <param name="activityFilter">jobWorkItem Criteria.</param>
        /// <returns>WorkQueueOverview object</returns>
        public WorkQueueOverview GetWorkQueueOverview(ResourceIdentity resource, JobActivityFilter activityFilter)
        {
            // Each flag set below changes the caller's filter, which keeps these values after the
            // call. If neither UseCombinedWorkQueue nor GetIndividualWorkQueue is set, no query
            // runs and an empty overview is returned.
            WorkQueueOverview workQueueOverview = new WorkQueueOverview();
            try
            {
                ArgumentValidator.ValidateForNotNull("LogonResource", resource);
                ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);
                // The filter's own ResourceId must be non-null, as must the logon resource.
                ArgumentValidator.ValidateForNotNull("PassedResource", activityFilter.ResourceId);


                activityFilter.UseResourceId = true;
                //Note: Need to always use skill filter
                activityFilter.UseSkillUsage = true;
                activityFilter.UseCategory = !string.IsNullOrEmpty(activityFilter.Category.Id);
                activityFilter.GetWorkloadData = true;
                activityFilter.GetAdditionalData = true;
                activityFilter.PopulateActivities = false;
                // With MaxActivitiesCount at int.MaxValue, the first query's row limit is
                // int.MaxValue. The loop in InternalGetRuntimeWorkQueue then ends only when the
                // binder reports no exclusions, or when the row recalculation stops it.
                activityFilter.MaxActivitiesCount = int.MaxValue;
                // Each date filter is switched on only when its nullable date has a value.
                activityFilter.UseStartDate = activityFilter.StartDateTime.HasValue;
                activityFilter.UseEndDate = activityFilter.EndDateTime.HasValue;

                WorkQueueOverview combinedWorkQueueSummary = new WorkQueueOverview();
                // Only the combined counts and the combined SLA status counts are copied from this
                // run. Its activities are used below only when no individual run replaces
                // combinedWorkQueueSummary.
                if (activityFilter.UseCombinedWorkQueue)
                {
                    combinedWorkQueueSummary = InternalGetRuntimeWorkQueue(resource, activityFilter);
                    workQueueOverview.CombinedActivitiesOverdue = combinedWorkQueueSummary.CombinedActivitiesOverdue;
                    workQueueOverview.CombinedActivitiesPending = combinedWorkQueueSummary.CombinedActivitiesPending;
                    workQueueOverview.CombinedActivityCount = combinedWorkQueueSummary.CombinedActivityCount;
                    workQueueOverview.CombinedWorkload = combinedWorkQueueSummary.CombinedWorkload;
                    workQueueOverview.CombinedWorkloadTotalSeconds = combinedWorkQueueSummary.CombinedWorkloadTotalSeconds;
                    if (combinedWorkQueueSummary.RagActivityOverview != null)
                    {
                        workQueueOverview.RagActivityOverview.SlaStatus1CombinedActivityCount = combinedWorkQueueSummary.RagActivityOverview.SlaStatus1CombinedActivityCount;
                        workQueueOverview.RagActivityOverview.SlaStatus2CombinedActivityCount = combinedWorkQueueSummary.RagActivityOverview.SlaStatus2CombinedActivityCount;
                        workQueueOverview.RagActivityOverview.SlaStatus3CombinedActivityCount = combinedWorkQueueSummary.RagActivityOverview.SlaStatus3CombinedActivityCount;
                        workQueueOverview.RagActivityOverview.SlaStatus4CombinedActivityCount = combinedWorkQueueSummary.RagActivityOverview.SlaStatus4CombinedActivityCount;
                        workQueueOverview.RagActivityOverview.SlaStatus5CombinedActivityCount = combinedWorkQueueSummary.RagActivityOverview.SlaStatus5CombinedActivityCount;
                    }

                }

                if (activityFilter.GetIndividualWorkQueue)
                {
                    //Note: Need to always use either combined or individual work queue not both
                    activityFilter.UseCombinedWorkQueue = !activityFilter.GetIndividualWorkQueue;
                    // This second run replaces combinedWorkQueueSummary, so the activities, alerts
                    // and workload definitions copied below come from the individual queue.
                    combinedWorkQueueSummary = InternalGetRuntimeWorkQueue(resource, activityFilter);

                    workQueueOverview.IndividualActivitiesOverdue = combinedWorkQueueSummary.IndividualActivitiesOverdue;
                    workQueueOverview.IndividualActivitiesPending = combinedWorkQueueSummary.IndividualActivitiesPending;
                    workQueueOverview.IndividualActivityCount = combinedWorkQueueSummary.IndividualActivityCount;
                    workQueueOverview.IndividualWorkload = combinedWorkQueueSummary.IndividualWorkload;
                    workQueueOverview.IndividualWorkloadTotalSeconds = combinedWorkQueueSummary.IndividualWorkloadTotalSeconds;
                    if (combinedWorkQueueSummary.RagActivityOverview != null)
                    {
                        workQueueOverview.RagActivityOverview.SlaStatus1IndividualActivityCount = combinedWorkQueueSummary.RagActivityOverview.SlaStatus1IndividualActivityCount;
                        workQueueOverview.RagActivityOverview.SlaStatus2IndividualActivityCount = combinedWorkQueueSummary.RagActivityOverview.SlaStatus2IndividualActivityCount;
                        workQueueOverview.RagActivityOverview.SlaStatus3IndividualActivityCount = combinedWorkQueueSummary.RagActivityOverview.SlaStatus3IndividualActivityCount;
                        workQueueOverview.RagActivityOverview.SlaStatus4IndividualActivityCount = combinedWorkQueueSummary.RagActivityOverview.SlaStatus4IndividualActivityCount;
                        workQueueOverview.RagActivityOverview.SlaStatus5IndividualActivityCount = combinedWorkQueueSummary.RagActivityOverview.SlaStatus5IndividualActivityCount;
                    }
                }

                //Populate other values with combined activities result set
                workQueueOverview.Activities = combinedWorkQueueSummary.Activities;
                // Alerts and workload definitions, like the activities, come from the last run.
                // That is the individual run when requested, otherwise the combined run, otherwise
                // an empty overview.
                workQueueOverview.AlertsPending = combinedWorkQueueSummary.AlertsPending;
                workQueueOverview.WorkQueueDefinitionWorkloads = combinedWorkQueueSummary.WorkQueueDefinitionWorkloads;
            }
            catch (DbException dbException)
            {

                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionDatabaseError, dbException);
            }
            return workQueueOverview;
        }

        /// <summary>
        /// Retrieves all the runtime job tasks from the job database according to the criteria.
        /// </summary>
        /// <param name="resource">Resource identity of the resource that want to query the job items.</param>
        /// <param name="activityFilter">JobWorkQueue Criteria</param>
        /// <returns>JobActivitySummaryCollection collection.</returns>
        public JobActivitySummaryCollection GetRuntimeWorkQueue(ResourceIdentity resource, JobActivityFilter activityFilter)
        {
            // Unlike GetWorkQueueOverview, this leaves UseCombinedWorkQueue, MaxActivitiesCount
            // and the date and resource flags as the caller set them. It only turns activity
            // population on, and turns workload, workload-definition, RAG-count and category
            // filtering off.
            WorkQueueOverview workQueueOverview = new WorkQueueOverview();
            try
            {
                ArgumentValidator.ValidateForNotNull("resource", resource);
                ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);

                activityFilter.GetWorkQueueDefinitionWorkloads = false;
                activityFilter.PopulateActivities = true;
                activityFilter.GetWorkloadData = false;
                activityFilter.ReturnActivitiesByRagCount = false;
                activityFilter.UseCategory = false;
                workQueueOverview = InternalGetRuntimeWorkQueue(resource, activityFilter);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionDatabaseError, dbException);
            }

            // Only Activities is returned, and the rest of the overview is dropped.
            return workQueueOverview.Activities;
        }

        /// <summary>
        /// Retrieves all the work items from the job database according to the criteria.
        /// </summary>
        /// <param name="resource">Resource identity of the resource that want to query the job items.</param>
        /// <param name="activityFilter">jobWorkItem Criteria.</param>
        /// <returns>Workqueue data</returns>
        private WorkQueueOverview InternalGetRuntimeWorkQueue(ResourceIdentity resource, JobActivityFilter activityFilter)
        {
            // The accessor, generator and binder are created once and reused on every pass.
            // DoesActivitiesExcluded is read right after each ReadWorkQueueOverview call, so it
            // reflects the latest pass.
            WorkQueueOverview workQueueOverview = new WorkQueueOverview();
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.RepositoryType);
            WorkQueueSqlGenerator workQueueSqlGenerator = new WorkQueueSqlGenerator(databaseAccessor);
            WorkQueueSqlBinder workQueueSqlBinder = new WorkQueueSqlBinder(databaseAccessor);

            int executeIndex = 1;
            int numRows = activityFilter.MaxActivitiesCount;
            bool keepOnLooking = true;
            while (keepOnLooking)
            {
                string sql = workQueueSqlGenerator.GenerateGetWorkQueueOverviewSql(resource, activityFilter, activityFilter.GetAdditionalData);
                // The generated SQL contains the literal token NUMBER_OF_ROWS_REQUIRED, replaced
                // here by the current row limit in invariant culture; on the first pass that limit
                // is MaxActivitiesCount.
                sql = sql.Replace("NUMBER_OF_ROWS_REQUIRED", numRows.ToString(System.Globalization.CultureInfo.InvariantCulture));

                workQueueOverview = workQueueSqlBinder.ReadWorkQueueOverview(sql, resource, activityFilter, activityFilter.GetAdditionalData);

                // The loop ends when exactly MaxActivitiesCount activities come back or the binder
                // excluded none. Otherwise CalculateWorkQueueRows gives a new limit from the
                // maximum and the pass number; for example, with a maximum of 20, a first pass
                // that returns 15 with exclusions calls CalculateWorkQueueRows(20, 1, ...). If
                // that call reports the upper bound as not exceeded, the loop breaks and returns
                // this pass's result. Otherwise the result is cleared and the query reruns with
                // the new limit.
                if (workQueueOverview.Activities.Count == activityFilter.MaxActivitiesCount
                    || !workQueueSqlBinder.DoesActivitiesExcluded)
                {
                    keepOnLooking = false;
                }
                else
                {
                    bool isExceededUpperBound = false;
                    numRows = workQueueSqlBinder.CalculateWorkQueueRows(activityFilter.MaxActivitiesCount, executeIndex, out isExceededUpperBound);
                    if (!isExceededUpperBound)
                    {
                        break;
                    }

                    workQueueOverview = new WorkQueueOverview();
                }

                // executeIndex counts passes from 1 and goes to CalculateWorkQueueRows on the next
                // pass.
                executeIndex++;
            }

            return workQueueOverview;
        }
        #endregion
    }
}
