/*
 * Builds the WHERE-clause text for work-queue queries over job rows (JOB and JOB_HISTORY columns)
 * and over FINISHED_JOB and FINISHED_JOB_HISTORY rows, collecting matching DatabaseParameterInfo
 * entries in the caller's parameters collection. Each construct method first sets flags on the
 * JobActivityFilter, then appends the generic SQL for its table set, then appends process,
 * due-date, pending-time, activity-type, performed and node conditions in a fixed order. The
 * process-version helpers emit one version condition and use a shared skipAndStatement flag to
 * decide whether a leading AND is needed. The machine helpers pick the machine-name table from the
 * summary generator's aggregate type, and the join and the service-type condition apply the same
 * test so they name the same table.
 */
using System;
using System.Globalization;
using System.Text;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Client;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using DalsaTix.Repository.SqlCommon.SqlBinders;

namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
	/// <summary>
	/// Summary description for WorkQueueSqlGenerator.	
	/// </summary>	
	public partial class WorkQueueSqlGenerator
	{
        /// <summary>
        /// Builds the filter for completed work and sets several flags on activityFilter as a side
        /// effect, so the caller sees a changed filter. A null filter gives only the generic SQL.
        /// </summary>
        private string GenericCompletedConstructSqlStatement(ResourceIdentity resource, JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters)
        {
            StringBuilder workQueueSql = new StringBuilder();
            // When grouping by process title on resource id, the combined work queue is switched
            // on; the change is written to the caller's filter object and stays after the call
            // returns.
            if (activityFilter != null)
            {
                if (activityFilter.UseResourceId)
                {
                    if (activityFilter.Grouping == ResourceToIncludeType.ResourceIdTypeProcessTitle)
                    {
                        activityFilter.UseCombinedWorkQueue = true;
                    }
                }
            }

            // Closed is only a starting value; it is replaced by the filter's own status whenever
            // a filter is given.
            ActivityStatusFilters statusFilter = ActivityStatusFilters.Closed;
            if (activityFilter != null)
            {
                statusFilter = activityFilter.StatusFilter;
            }

            // Set the filters before the Search filter is applied.
            //
            if (activityFilter != null &&
                activityFilter.CompletedWork == false)
            {
                // The comma separated status list is stored on the generator instance, not in
                // parameters, and is only refreshed when CompletedWork is false; when
                // CompletedWork is true the field keeps whatever value it already had.
                this.activityStatuses = this.activitySqlGenerator.GetCommaSeparatedActivityStatusesFilter1(statusFilter);
            }

            // Return the Process Name and Folder Name information to the Calling method.
            //
            if (activityFilter != null)
            {
                // These flags are set before the generic SQL is generated, and that call receives
                // this same filter object, so it sees them.
                activityFilter.ReturnAdditionalInformation = true;

                activityFilter.GetEmbeddedJobs = true;
                activityFilter.ExtendedWorkQueueAsStandard = true;
                activityFilter.ReturnStatus = true;
            }


            // Every clause appended after this starts with AND, so the generic SQL must end inside
            // a WHERE clause that already holds a condition. With a null filter nothing further is
            // appended and this text is the whole result.
            workQueueSql.Append(this.GenerateCompletedWorkQueueGenericSql(resource, activityFilter, ref parameters));

            if (activityFilter != null &&
                activityFilter.UseProcessDetails == true)
            {
                // Process must be non-null whenever UseProcessDetails is true, because its Id and
                // Version are read without a check. The Id string is declared Binary, so a binder
                // that handles Binary, such as AddParameters, converts it to bytes.
                string name = activityFilter.Process.Id;
                // Version -1 or 0 means no specific version: a job matches when either its process
                // id or its skin id equals the Id, at any version. The same value is bound twice
                // under two names because each placeholder appears once in the SQL.
                if (activityFilter.Process.Version == -1 ||
                    activityFilter.Process.Version == 0)
                {
                    DatabaseParameterInfo parameterInfo = new DatabaseParameterInfo();
                    parameterInfo.ParameterName = "@ProcessDetailsFilter1";
                    parameterInfo.ParameterType = System.Data.DbType.Binary;
                    parameterInfo.ParameterValue = name;

                    parameters.Add(parameterInfo);

                    parameterInfo = new DatabaseParameterInfo();
                    parameterInfo.ParameterName = "@ProcessDetailsFilter2";
                    parameterInfo.ParameterType = System.Data.DbType.Binary;
                    parameterInfo.ParameterValue = name;

                    parameters.Add(parameterInfo);

                    workQueueSql.Append(" AND (JOB.PROCESS_ID = @ProcessDetailsFilter1 OR JOB.SKIN_ID = @ProcessDetailsFilter2)");
                }
                else
                {
                    // For a concrete version, say 3, the process id must match together with
                    // VERSION = 3, while a skin id match is accepted at any version; the version
                    // is bound as Decimal from the numeric Version.
                    DatabaseParameterInfo parameterInfo = new DatabaseParameterInfo();
                    parameterInfo.ParameterName = "@ProcessDetailsFilter11";
                    parameterInfo.ParameterType = System.Data.DbType.Binary;
                    parameterInfo.ParameterValue = name;

                    parameters.Add(parameterInfo);

                    parameterInfo = new DatabaseParameterInfo();
                    parameterInfo.ParameterName = "@ProcessDetailsFilter12";
                    parameterInfo.ParameterType = System.Data.DbType.Binary;
                    parameterInfo.ParameterValue = name;

                    parameters.Add(parameterInfo);

                    parameterInfo = new DatabaseParameterInfo();
                    parameterInfo.ParameterName = "@ProcessDetailsVersion";
                    parameterInfo.ParameterType = System.Data.DbType.Decimal;
                    parameterInfo.ParameterValue = activityFilter.Process.Version;

                    parameters.Add(parameterInfo);

                    workQueueSql.Append(" AND ((JOB.PROCESS_ID = @ProcessDetailsFilter11 AND JOB.VERSION = @ProcessDetailsVersion) OR (JOB.SKIN_ID = @ProcessDetailsFilter12))");
                }
            }

            //
            // Apply the relevant Priority/ DueDate filter.
            //

            if (activityFilter != null)
            {
                // setup the date filters
                if (activityFilter.DueDateFilterType == DueDateFilter.ThisWeek)
                {
                    // DayOfWeek counts from Sunday as 0, so on a Wednesday (3) the start is the
                    // preceding Sunday at midnight and EndDateTime becomes the following Saturday
                    // at 23:59:59.
                    activityFilter.UseEndDate = true;
                    
                    var today = DateTime.Today;
                    DateTime startOfWeek = today.AddDays(-(int)today.DayOfWeek);
                    activityFilter.EndDateTime = startOfWeek.AddDays(7).AddSeconds(-1);
                }
                else if (activityFilter.DueDateFilterType == DueDateFilter.ThisYear)
                {
                    // On day-of-year 40, AddDays(-39) gives the first day of the year; adding a
                    // year and taking away one second gives the last day of the year at 23:59:59.
                    activityFilter.UseEndDate = true;
                    
                    var today = DateTime.Today;
                    DateTime startOfYear = today.AddDays(1 - today.DayOfYear);
                    activityFilter.EndDateTime = startOfYear.AddYears(1).AddSeconds(-1);
                }
                else if (activityFilter.DueDateFilterType == DueDateFilter.ThisMonth)
                {
                    // On the 17th, AddDays(-16) lands on the 1st; adding a month and taking away
                    // one second gives the last day of the month at 23:59:59, whatever the month's
                    // length.
                    activityFilter.UseEndDate = true;
                    
                    var today = DateTime.Today;
                    DateTime startOfMonth = today.AddDays(1 - today.Day);
                    activityFilter.EndDateTime = startOfMonth.AddMonths(1).AddSeconds(-1);
                }
                else if (activityFilter.DueDateFilterType == DueDateFilter.Today)
                {
                    // Today needs no arithmetic: the end is built directly as today at 23:59:59.
                    // None of the presets change the start of the range; only EndDateTime and
                    // UseEndDate are set.
                    var today = DateTime.Today;
                    activityFilter.EndDateTime = new DateTime(today.Year, today.Month, today.Day, 23, 59, 59);
                    activityFilter.UseEndDate = true;
                }

                // Any due-date type other than the invalid marker adds both the start and end
                // conditions, built from the filter after the end date was set above; the
                // pending-time condition that follows is appended for every non-null filter.
                if (activityFilter.DueDateFilterType != DueDateFilter.InvalidDueDateFilter)
                {
                    workQueueSql.Append(PriorityDueDatePendingTimeSqlGenerator.GetCompletedStartDueDateFilterSql(activityFilter));
                    workQueueSql.Append(PriorityDueDatePendingTimeSqlGenerator.GetCompletedEndDueDateFilterSql(activityFilter));
                }

                workQueueSql.Append(PriorityDueDatePendingTimeSqlGenerator.GetCompletedPendingTimeFilterSql(activityFilter));
                workQueueSql.Append(" AND ACTIVITY_TYPE != 0");

                    
                    // if only completed work, only selected completed work (as opposed to suspended or routed work)
                if (activityFilter.CompletedWork == true)
                { 
                    workQueueSql.Append(" AND PERFORMED = 1");
                }
            }

            //add this in as a global filter after all the others exist.
            if (activityFilter != null && activityFilter.NodeId > 0)
            {
                // NodeId is written into the SQL as a literal number rather than bound as a
                // parameter, and a value of 0 or below leaves the node unrestricted.
                workQueueSql.Append(" AND JOB_HISTORY.NODE_ID = ");
                workQueueSql.Append(activityFilter.NodeId);
            }

            return workQueueSql.ToString();
        }

        /// <summary>
        /// Same as the completed variant, but every column is qualified with the FINISHED_JOB
        /// tables and the archived helper methods are used. It has the same side effects on
        /// activityFilter.
        /// </summary>
        private string GenericArchivedConstructSqlStatement(ResourceIdentity resource, JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters)
        {
            StringBuilder workQueueSql = new StringBuilder();

            // Grouping by process title on resource id turns on the combined work queue in the
            // caller's filter here as well.
            if (activityFilter != null)
            {
                if (activityFilter.UseResourceId)
                {
                    if (activityFilter.Grouping == ResourceToIncludeType.ResourceIdTypeProcessTitle)
                    {
                        activityFilter.UseCombinedWorkQueue = true;
                    }
                }
            }

            ActivityStatusFilters statusFilter = ActivityStatusFilters.Closed;
            if (activityFilter != null)
            {
                statusFilter = activityFilter.StatusFilter;
            }

            // Set the filters before the Search filter is applied.
            //
            if (activityFilter != null &&
                activityFilter.CompletedWork == false)
            {
                // The status list on the instance is overwritten by this call too, so afterwards
                // it reflects this filter's StatusFilter whenever CompletedWork is false.
                this.activityStatuses = this.activitySqlGenerator.GetCommaSeparatedActivityStatusesFilter1(statusFilter);
            }

            // Return the Process Name and Folder Name information to the Calling method.
            //
            if (activityFilter != null)
            {
                activityFilter.ReturnAdditionalInformation = true;

                activityFilter.GetEmbeddedJobs = true;
                activityFilter.ExtendedWorkQueueAsStandard = true;
                activityFilter.ReturnStatus = true;
            }

            // The archived generic SQL receives the filter after its flags are set; later clauses
            // start with AND and rely on it ending in an open WHERE condition.
            workQueueSql.Append(this.GenerateArchivedWorkQueueGenericSql(resource, activityFilter, ref parameters));


            if (activityFilter != null &&
                activityFilter.UseProcessDetails == true)
            {
                string name = activityFilter.Process.Id;
                // Unversioned (-1 or 0) matches the process or skin id on the finished job row at
                // any version; otherwise the version restricts only the process-id match.
                if (activityFilter.Process.Version == -1 ||
                    activityFilter.Process.Version == 0)
                {
                    DatabaseParameterInfo parameterInfo = new DatabaseParameterInfo();
                    parameterInfo.ParameterName = "@ProcessDetailsFilter1";
                    parameterInfo.ParameterType = System.Data.DbType.Binary;
                    parameterInfo.ParameterValue = name;

                    parameters.Add(parameterInfo);

                    parameterInfo = new DatabaseParameterInfo();
                    parameterInfo.ParameterName = "@ProcessDetailsFilter2";
                    parameterInfo.ParameterType = System.Data.DbType.Binary;
                    parameterInfo.ParameterValue = name;

                    parameters.Add(parameterInfo);

                    workQueueSql.Append(" AND (FINISHED_JOB.PROCESS_ID = @ProcessDetailsFilter1 OR FINISHED_JOB.SKIN_ID = @ProcessDetailsFilter2)");
                }
                else
                {
                    DatabaseParameterInfo parameterInfo = new DatabaseParameterInfo();
                    parameterInfo.ParameterName = "@ProcessDetailsFilter11";
                    parameterInfo.ParameterType = System.Data.DbType.Binary;
                    parameterInfo.ParameterValue = name;

                    parameters.Add(parameterInfo);

                    parameterInfo = new DatabaseParameterInfo();
                    parameterInfo.ParameterName = "@ProcessDetailsFilter12";
                    parameterInfo.ParameterType = System.Data.DbType.Binary;
                    parameterInfo.ParameterValue = name;

                    parameters.Add(parameterInfo);

                    parameterInfo = new DatabaseParameterInfo();
                    parameterInfo.ParameterName = "@ProcessDetailsVersion";
                    parameterInfo.ParameterType = System.Data.DbType.Decimal;
                    parameterInfo.ParameterValue = activityFilter.Process.Version;

                    parameters.Add(parameterInfo);

                    workQueueSql.Append(" AND ((FINISHED_JOB.PROCESS_ID = @ProcessDetailsFilter11 AND FINISHED_JOB.VERSION = @ProcessDetailsVersion) OR (FINISHED_JOB.SKIN_ID = @ProcessDetailsFilter12))");
                }
            }


            //
            // Apply the relevant Priority/ DueDate filter.
            //

            if (activityFilter != null)
            {
                // setup the date filters
                if (activityFilter.DueDateFilterType == DueDateFilter.ThisWeek)
                {
                    // The end-of-period times are worked out exactly as in the completed variant:
                    // the end of the week is the Saturday after the most recent Sunday, at
                    // 23:59:59.
                    activityFilter.UseEndDate = true;

                    var today = DateTime.Today;
                    DateTime startOfWeek = today.AddDays(-(int)today.DayOfWeek);
                    activityFilter.EndDateTime = startOfWeek.AddDays(7).AddSeconds(-1);
                }
                else if (activityFilter.DueDateFilterType == DueDateFilter.ThisYear)
                {
                    activityFilter.UseEndDate = true;

                    var today = DateTime.Today;
                    DateTime startOfYear = today.AddDays(1 - today.DayOfYear);
                    activityFilter.EndDateTime = startOfYear.AddYears(1).AddSeconds(-1);
                }
                else if (activityFilter.DueDateFilterType == DueDateFilter.ThisMonth)
                {
                    activityFilter.UseEndDate = true;

                    var today = DateTime.Today;
                    DateTime startOfMonth = today.AddDays(1 - today.Day);
                    activityFilter.EndDateTime = startOfMonth.AddMonths(1).AddSeconds(-1);
                }
                else if (activityFilter.DueDateFilterType == DueDateFilter.Today)
                {
                    var today = DateTime.Today;
                    activityFilter.EndDateTime = new DateTime(today.Year, today.Month, today.Day, 23, 59, 59);
                    activityFilter.UseEndDate = true;
                }

                // Start and end due-date conditions come from the archived helper variants, which
                // see the EndDateTime and UseEndDate values set just above.
                if (activityFilter.DueDateFilterType != DueDateFilter.InvalidDueDateFilter)
                {
                    workQueueSql.Append(PriorityDueDatePendingTimeSqlGenerator.GetArchivedStartDueDateFilterSql(activityFilter));
                    workQueueSql.Append(PriorityDueDatePendingTimeSqlGenerator.GetArchivedEndDueDateFilterSql(activityFilter));
                }

                workQueueSql.Append(PriorityDueDatePendingTimeSqlGenerator.GetArchivedPendingTimeFilterSql(activityFilter));
                workQueueSql.Append(" AND ACTIVITY_TYPE != 0");

                // if only completed work, only selected completed work (as opposed to suspended or routed work)
                if (activityFilter.CompletedWork == true)
                {
                    workQueueSql.Append(" AND PERFORMED = 1");
                }
            }

            //add this in as a global filter after all the others exist.
            if (activityFilter != null && activityFilter.NodeId > 0)
            {
                // The node restriction here targets FINISHED_JOB_HISTORY; a NodeId of 0 or below
                // adds nothing.
                workQueueSql.Append(" AND FINISHED_JOB_HISTORY.NODE_ID = ");
                workQueueSql.Append(activityFilter.NodeId);
            }

            return workQueueSql.ToString();
        }


        #region Process Version specific code
        private string GetProcessVersionFilter(double processVersion, ref DatabaseParameterInfoCollection parameters, ref bool skipAndStatement)
        {
            string processVersionFilter = string.Empty;
            if (processVersion != -1 && processVersion > 0)
            {
                DatabaseParameterInfo parameterInfo = new DatabaseParameterInfo();
                parameterInfo.ParameterName = "@ProcessVersionFilter";
                parameterInfo.ParameterType = System.Data.DbType.Decimal;
                parameterInfo.ParameterValue = processVersion;

                parameters.Add(parameterInfo);

                if (skipAndStatement == true)
                {
                    processVersionFilter = " LIVE_ACTIVITY.VERSION = @ProcessVersionFilter ";
                    skipAndStatement = false;
                }
                else
                {
                    processVersionFilter = " AND LIVE_ACTIVITY.VERSION = @ProcessVersionFilter ";
                }
            }

            return processVersionFilter;
        }

        private string GetCompletedProcessVersionFilter(double processVersion, ref DatabaseParameterInfoCollection parameters, ref bool skipAndStatement)
        {
            string processVersionFilter = string.Empty;
            if (processVersion != -1 && processVersion > 0)
            {
                DatabaseParameterInfo parameterInfo = new DatabaseParameterInfo();
                parameterInfo.ParameterName = "@ProcessVersionFilter";
                parameterInfo.ParameterType = System.Data.DbType.Decimal;
                parameterInfo.ParameterValue = processVersion;

                parameters.Add(parameterInfo);

                if (skipAndStatement == true)
                {
                    processVersionFilter = " JOB.VERSION = @ProcessVersionFilter ";
                    skipAndStatement = false;
                }
                else
                {
                    processVersionFilter = " AND JOB.VERSION = @ProcessVersionFilter ";
                }
            }

            return processVersionFilter;
        }

        /// <summary>
        /// Same rules again, qualified with FINISHED_JOB.VERSION to match the tables used by the
        /// archived construct method.
        /// </summary>
        private string GetArchivedProcessVersionFilter(double processVersion, ref DatabaseParameterInfoCollection parameters, ref bool skipAndStatement)
        {
            string processVersionFilter = string.Empty;
            if (processVersion != -1 && processVersion > 0)
            {
                DatabaseParameterInfo parameterInfo = new DatabaseParameterInfo();
                parameterInfo.ParameterName = "@ProcessVersionFilter";
                parameterInfo.ParameterType = System.Data.DbType.Decimal;
                parameterInfo.ParameterValue = processVersion;

                parameters.Add(parameterInfo);

                if (skipAndStatement == true)
                {
                    processVersionFilter = " FINISHED_JOB.VERSION = @ProcessVersionFilter ";
                    skipAndStatement = false;
                }
                else
                {
                    processVersionFilter = " AND FINISHED_JOB.VERSION = @ProcessVersionFilter ";
                }
            }

            return processVersionFilter;
        }
        #endregion

        /// <summary>
        /// Appends the machine-name join: MC_NAME_UNIQUE when a summary generator is set and uses
        /// MinAggregate, MACHINE_NAMES in every other case, including when no summary generator is
        /// set. Both joins read MACHINE_ID from LIVE_ACTIVITY, so the FROM text must already
        /// include LIVE_ACTIVITY.
        /// </summary>
        private void GenerateMachineNameJoinSQL(StringBuilder workQueueFrom)
        {
            if (this.mainActivitySummarySqlGenerator != null &&
                this.mainActivitySummarySqlGenerator.AggregateType == AggregateType.MinAggregate)
            {
                // The left outer join keeps activities with no matching machine row, whose machine
                // columns come back null; NOLOCK reads the table without taking shared locks.
                workQueueFrom.Append(" LEFT OUTER JOIN MC_NAME_UNIQUE WITH (NOLOCK) ON LIVE_ACTIVITY.MACHINE_ID = MC_NAME_UNIQUE.MACHINE_ID ");
            }
            else
            {
                workQueueFrom.Append(" LEFT OUTER JOIN MACHINE_NAMES WITH (NOLOCK) ON LIVE_ACTIVITY.MACHINE_ID = MACHINE_NAMES.MACHINE_ID ");
            }
        }

        /// <summary>
        /// Appends a SERVICE_TYPE condition to existingSqlClause for the service type chosen by
        /// resourceFilter, written as its short number in invariant culture. The table is chosen by
        /// the same test as GenerateMachineNameJoinSQL, so the condition names the table that join
        /// brought in and relies on that join having been added.
        /// </summary>
        private void GenerateMachineServiceTypeSQL(ref string existingSqlClause, DynamicResourceFilterType resourceFilter)
        {
            string serviceTypeFilter = string.Empty;

            switch (resourceFilter)
            {
                case (DynamicResourceFilterType.BASIC_SERVICE):
                    serviceTypeFilter = ((short)ServiceType.Basic).ToString(CultureInfo.InvariantCulture);
                    break;
                case (DynamicResourceFilterType.INTERACTIVE_SERVICE):
                    serviceTypeFilter = ((short)ServiceType.Interactive).ToString(CultureInfo.InvariantCulture);
                    break;
                case (DynamicResourceFilterType.INTEGRATION_SERVICE_EXISTING_SDK):
                    serviceTypeFilter = ((short)ServiceType.Integration).ToString(CultureInfo.InvariantCulture);
                    break;
            }

            if (this.mainActivitySummarySqlGenerator != null &&
                this.mainActivitySummarySqlGenerator.AggregateType == AggregateType.MinAggregate)
            {
                existingSqlClause += " AND MC_NAME_UNIQUE.SERVICE_TYPE = " + serviceTypeFilter + " ";
            }
            else
            {
                existingSqlClause += " AND MACHINE_NAMES.SERVICE_TYPE = " + serviceTypeFilter + " ";
            }
        }
	}
}
