/*
 * Builds SQL text fragments for job and activity queries: ORDER BY clauses for live, completed and
 * archived items, priority and due date select columns and filters, pending time filters and
 * grouping CASE expressions, keyset paging conditions, and the select, FROM and ORDER BY text used
 * to lock the next auto activities. Public methods pick columns through private name helpers keyed
 * on PriorityDueDateType (activity versus job columns) and on ActivityStandardField. The same
 * logical field therefore maps to LIVE_ACTIVITY/JOB, JOB_HISTORY or FINISHED_* tables depending on
 * the query kind. Several methods write back into the JobActivityFilter they receive:
 * GeneratePageClauseSql sets SortOrder before GeneratePagingClause reads it, and GetFilterSql
 * clamps StartDateTime and StartPendingTime. Most values are written into the text as literals;
 * GeneratePriorityFilterSqlWithDatabaseParameter instead adds a @PriorityFilter parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;


namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    /// <summary>
    /// This class contains methods useful for generating priority, due date and pending time related where clauses.  
    /// These methods will generate where clauses that will return all jobs/activities outside the priority and/or due date filters. 
    /// The caller of these methods is responsible for determining how the where clause generated will be used.
    /// </summary>
    public static class PriorityDueDatePendingTimeSqlGenerator
    {
        #region Public Methods

        /// <summary>
        /// Generates the order by clause for job activity filter for the workloads based on the activityFilter
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <returns>returns sql string for order by clause</returns>
        public static string GenerateGenericOrderBySql(JobActivityFilter activityFilter)
        {
            // The result stays empty in one case only: custom sorting is on and sort options
            // exist, but the first option's field is null or has the None type; the caller then
            // receives an empty string instead of any ORDER BY.
            string sql = string.Empty;
            
            // A null filter throws through ArgumentValidator before the global settings are read,
            // so the private builders reached below can dereference the filter without further
            // checks.
            ArgumentValidator.ValidateForNotNull( "activityFilter", activityFilter );

            // Custom sorting is switched on separately per query kind:
            // EnableWorkQueueCustomSorting governs non-system queries and
            // EnableWorkloadCustomSorting governs system queries. For example, a system query on a
            // server with only the work queue flag set takes the default order.
            if ((GlobalSettings.ServerSettings.ServerEntity.CustomSorting.EnableWorkQueueCustomSorting && !activityFilter.IsSystemQuery)
                || (GlobalSettings.ServerSettings.ServerEntity.CustomSorting.EnableWorkloadCustomSorting && activityFilter.IsSystemQuery))  //Custom sorting
            {
                if (activityFilter.SortOptions != null && activityFilter.SortOptions.Count > 0)
                {
                    // Only the first sort option decides between custom ordering and none; the
                    // later options are examined inside GetCustomOrderByClause, which also throws
                    // if any of the first three names a field that IsValidSortField rejects.
                    if (activityFilter.SortOptions[0].ActivityField != null
                        && activityFilter.SortOptions[0].ActivityField.FieldType != ActivityStandardField.None) //creates custom order by if there is any custom sorting
                    {
                        sql = GetCustomOrderByClause(activityFilter);
                    }
                }
                else
                {
                    // With custom sorting enabled but no sort options, the same default priority,
                    // due date and pending time order is used as when custom sorting is off.
                    sql = GetDefaultOrderByClause(activityFilter);
                }
            }
            else
            {
                sql = GetDefaultOrderByClause(activityFilter);
            }
           
            return sql.ToString();
        }

        /// <summary>
        /// Generates the Order by clause for Completed jobs for the workloads based on the activityFilter
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <returns>returns sql string for order by clause</returns>
        public static string GenerateCompletedGenericOrderBySql(JobActivityFilter activityFilter)
        {
            // Mirrors GenerateGenericOrderBySql for completed history rows: custom ordering comes
            // from GetCompletedCustomOrderByClause over JOB_HISTORY columns, and the fallback
            // orders by the history row's SET_TIME ascending instead of by priority and due date.
            string orderBy = string.Empty;


            ArgumentValidator.ValidateForNotNull( "activityFilter", activityFilter );

            if ((GlobalSettings.ServerSettings.ServerEntity.CustomSorting.EnableWorkQueueCustomSorting && !activityFilter.IsSystemQuery)
                || (GlobalSettings.ServerSettings.ServerEntity.CustomSorting.EnableWorkloadCustomSorting && activityFilter.IsSystemQuery))  //Custom sorting
            {
                if (activityFilter.SortOptions != null && activityFilter.SortOptions.Count > 0)
                {
                    // As in the live variant, a first option with a null field or a None field
                    // leaves the result empty rather than falling back to SET_TIME.
                    if (activityFilter.SortOptions[0].ActivityField != null
                        && activityFilter.SortOptions[0].ActivityField.FieldType != ActivityStandardField.None)  //creates custom order by if there is any custom sorting
                    {
                        orderBy = GetCompletedCustomOrderByClause(activityFilter);
                    }
                }
                else
                {
                    // This fallback is used both when custom sorting is off and when it is on
                    // without sort options, so completed lists always have a stable time order in
                    // those cases.
                    orderBy = " ORDER BY JOB_HISTORY.SET_TIME ASC";
                }
            }
            else
            {
                orderBy = " ORDER BY JOB_HISTORY.SET_TIME ASC";
            }
          
            return orderBy.ToString();
        }

        /// <summary>
        /// Generates the Order by clause for Archived jobs for the workloads based on the activityFilter
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <returns>returns sql string for order by clause</returns>
        public static string GenerateArchivedGenericOrderBySql(JobActivityFilter activityFilter)
        {
            // Archived variant with the same decision flow: FINISHED_JOB_HISTORY columns come from
            // GetArchivedCustomOrderByClause, and FINISHED_JOB_HISTORY.SET_TIME ascending is the
            // fallback.
            string orderBy = string.Empty;


            ArgumentValidator.ValidateForNotNull( "activityFilter", activityFilter );

            if ((GlobalSettings.ServerSettings.ServerEntity.CustomSorting.EnableWorkQueueCustomSorting && !activityFilter.IsSystemQuery)
                || (GlobalSettings.ServerSettings.ServerEntity.CustomSorting.EnableWorkloadCustomSorting && activityFilter.IsSystemQuery))  //Custom sorting
            {
                if (activityFilter.SortOptions != null && activityFilter.SortOptions.Count > 0)
                {
                    if (activityFilter.SortOptions[0].ActivityField != null
                        && activityFilter.SortOptions[0].ActivityField.FieldType != ActivityStandardField.None)  //creates custom order by if there is any custom sorting
                    {
                        orderBy = GetArchivedCustomOrderByClause(activityFilter);
                    }
                }
                else
                {
                    orderBy = " ORDER BY FINISHED_JOB_HISTORY.SET_TIME ASC";
                }
            }
            else
            {
                orderBy = " ORDER BY FINISHED_JOB_HISTORY.SET_TIME ASC";
            }
          
            return orderBy.ToString();
        }

        /// <summary>
        /// Generates the priority and due date columns if specified.
        /// </summary>
        /// <param name="activityFilter">Filters objects.</param>
        /// <param name="generatorClauses">Specifies the generator clauses to generate.</param>
        /// <returns>a string with the sql generated</returns>
        public static string GenerateGenericSelectSql(JobActivityFilter activityFilter, params GeneratorClause[] generatorClauses)
        {
            // Each requested clause adds one column followed by a comma, so the text is meant to
            // sit before further select columns. For example, Priority then DueDate with worktype
            // attributes gives ' LIVE_ACTIVITY.PRIORITY, LIVE_ACTIVITY.DUE_DATE,'. A null or empty
            // clause list yields an empty string.
            StringBuilder selectCriteria = new StringBuilder();

            if (generatorClauses != null && generatorClauses.Length > 0)
            {
                foreach (GeneratorClause clause in generatorClauses)
                {
                    // Reset for every clause. With a null filter both columns come from the
                    // activity table; with a filter, priority and due date each follow their own
                    // type, so the two columns can come from different tables.
                    PriorityDueDateType pddtype = PriorityDueDateType.WorktypeAttributes;
                    // Only Priority and DueDate are handled; PendingTime and any other clause add
                    // nothing to the select list.
                    switch (clause)
                    {
                        case GeneratorClause.Priority:
                            if (activityFilter != null)
                            {
                                pddtype = activityFilter.PriorityType;
                            }
                            selectCriteria.Append(GetPriorityColumnName(pddtype) + ",");
                            break;
                        case GeneratorClause.DueDate:
                            if (activityFilter != null)
                            {
                                pddtype = activityFilter.DueDateType;
                            }
                            selectCriteria.Append(GetDueDateColumnName(pddtype) + ",");
                            break;
                    }
                }
            }
            return selectCriteria.ToString();
        }

        /// <summary>
        /// Generates the priority filter sql.
        /// </summary>
        /// <param name="usePrioritySetting">The use priority setting.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="priorityType">Type of the priority.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="skipAndStatement">if set to <c>true</c> [skip and statement].</param>
        /// <returns>priority filter sql</returns>
        [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "ok" )]
        public static string GeneratePriorityFilterSqlWithDatabaseParameter(UsePrioritySetting usePrioritySetting, short priority, PriorityDueDateType priorityType , ref DatabaseParameterInfoCollection parameters, ref bool skipAndStatement)
        {
            // Adds the @PriorityFilter Int16 parameter and returns an equality test against it
            // only when a parameter collection is supplied and the setting is SetPriority;
            // otherwise it returns an empty string and leaves both ref arguments untouched.
            string priorityFilter = string.Empty;

            if ((parameters != null) && (usePrioritySetting == UsePrioritySetting.SetPriority))
            {
                DatabaseParameterInfo parameter = new DatabaseParameterInfo();
                parameter.ParameterName = "@PriorityFilter";
                parameter.ParameterType = DbType.Int16;
                parameter.ParameterValue = priority;
                // The priority value travels as a parameter rather than as text, while the column
                // name still comes from GetPriorityColumnName for the given priority type.
                parameters.Add( parameter );

                // skipAndStatement tells whether this fragment opens the condition. When true, the
                // leading AND is left out and the flag is cleared, so the next fragment built with
                // the same flag knows it must start with AND.
                if (skipAndStatement)
                {
                    priorityFilter = " " + GetPriorityColumnName(priorityType) + " = @PriorityFilter ";
                    skipAndStatement = false;
                }
                else
                {
                    priorityFilter = " AND " + GetPriorityColumnName(priorityType) + " = @PriorityFilter ";
                }
            }

            return priorityFilter;
        }

        /// <summary>
        /// Generates the generic priority filter.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <returns>the priority filter sql string for where clause</returns>
        public static string GenerateGenericPriorityFilterSql(JobActivityFilter activityFilter)
        {
            // Unlike the parameterized version, this writes the priority into the text as a
            // literal and keeps rows at or above it: priority 3 with job attributes gives ' AND
            // JOB.PRIORITY >= 3 '. A null filter or any setting other than SetPriority gives an
            // empty string.
            string priorityFilter = string.Empty;

            if ((activityFilter != null) && (activityFilter.UsePrioritySetting == UsePrioritySetting.SetPriority))
            {
                priorityFilter = string.Format(CultureInfo.InvariantCulture, " AND {0} >= {1} ", GetPriorityColumnName(activityFilter.PriorityType), activityFilter.Priority);
            }

            return priorityFilter;
        }

        /// <summary>
        /// Gets the start due date filter SQL.
        /// </summary>
        /// <param name="jobActivityFilter">The job activity filter.</param>
        /// <returns>the start due date filter sql string</returns>
        public static string GetStartDueDateFilterSql(JobActivityFilter jobActivityFilter)
        {
            // An explicit start date takes precedence over a start date expression; when neither
            // applies, or the filter is null, the result is empty. Both the expression test and
            // its SQL value come from WorkQueueDefinitionSqlGenerator.
            string dateFilter = string.Empty;
            WorkQueueDefinitionSqlGenerator workQueueDefinitionSqlGenerator = new WorkQueueDefinitionSqlGenerator();

            if (jobActivityFilter != null)
            {
                if (jobActivityFilter.UseStartDate && jobActivityFilter.StartDateTime.HasValue)
                {
                    // The literal date goes through GetDateAsString, giving text such as ' AND
                    // LIVE_ACTIVITY.DUE_DATE>= {ts'...'}' for worktype attributes, or the same
                    // test on JOB.EXPECTED_FINISH_TIME for job attributes.
                    dateFilter = " AND " + GetDueDateColumnName(jobActivityFilter.DueDateType) + ">= " + GetDateAsString(jobActivityFilter.StartDateTime.Value);
                }

                else if (workQueueDefinitionSqlGenerator.IsDateExpression(jobActivityFilter.StartDueDateTimeExpression))
                {
                    dateFilter = " AND " + GetDueDateColumnName(jobActivityFilter.DueDateType) + ">= " 
                                + workQueueDefinitionSqlGenerator.GetDateFieldFilterValue(jobActivityFilter.StartDueDateTimeExpression);
                }
            }

            return dateFilter;
        }

        /// <summary>
        /// Gets the completed start due date filter SQL.
        /// </summary>
        /// <param name="jobActivityFilter">The job activity filter.</param>
        /// <returns>the start due date filter sql string</returns>
        public static string GetCompletedStartDueDateFilterSql(JobActivityFilter jobActivityFilter)
        {
            // Same precedence as GetStartDueDateFilterSql, but the column comes from
            // GetCompletedDueDateColumnName: JOB_HISTORY.SET_TIME for worktype attributes and
            // JOB.EXPECTED_FINISH_TIME for job attributes.
            string dateFilter = string.Empty;
            WorkQueueDefinitionSqlGenerator workQueueDefinitionSqlGenerator = new WorkQueueDefinitionSqlGenerator();

            if (jobActivityFilter != null)
            {
                if (jobActivityFilter.UseStartDate && jobActivityFilter.StartDateTime.HasValue)
                {
                    dateFilter = " AND " + GetCompletedDueDateColumnName(jobActivityFilter.DueDateType) + ">= " + GetDateAsString(jobActivityFilter.StartDateTime.Value);
                }

                else if (workQueueDefinitionSqlGenerator.IsDateExpression(jobActivityFilter.StartDueDateTimeExpression))
                {
                    dateFilter = " AND " + GetCompletedDueDateColumnName(jobActivityFilter.DueDateType) + ">= "
                                + workQueueDefinitionSqlGenerator.GetDateFieldFilterValue(jobActivityFilter.StartDueDateTimeExpression);
                }
            }

            return dateFilter;
        }

        /// <summary>
        /// Gets the archived start due date filter SQL.
        /// </summary>
        /// <param name="jobActivityFilter">The job activity filter.</param>
        /// <returns>the start due date filter sql string</returns>
        public static string GetArchivedStartDueDateFilterSql(JobActivityFilter jobActivityFilter)
        {
            // Archived form: the lower bound applies to FINISHED_JOB_HISTORY.SET_TIME or to
            // FINISHED_JOB.FINISH_TIME, chosen by the filter's DueDateType.
            string dateFilter = string.Empty;
            WorkQueueDefinitionSqlGenerator workQueueDefinitionSqlGenerator = new WorkQueueDefinitionSqlGenerator();

            if (jobActivityFilter != null)
            {
                if (jobActivityFilter.UseStartDate && jobActivityFilter.StartDateTime.HasValue)
                {
                    dateFilter = " AND " + GetArchivedDueDateColumnName(jobActivityFilter.DueDateType) + ">= " + GetDateAsString(jobActivityFilter.StartDateTime.Value);
                }

                else if (workQueueDefinitionSqlGenerator.IsDateExpression(jobActivityFilter.StartDueDateTimeExpression))
                {
                    dateFilter = " AND " + GetArchivedDueDateColumnName(jobActivityFilter.DueDateType) + ">= "
                                + workQueueDefinitionSqlGenerator.GetDateFieldFilterValue(jobActivityFilter.StartDueDateTimeExpression);
                }
            }

            return dateFilter;
        }

        /// <summary>
        /// Gets the end due date filter SQL.
        /// </summary>
        /// <param name="jobActivityFilter">The job activity filter.</param>
        /// <returns>the end due date filter sql string</returns>
        public static string GetEndDueDateFilterSql(JobActivityFilter jobActivityFilter)
        {
            // Upper-bound twin of GetStartDueDateFilterSql using '<='; the explicit EndDateTime
            // wins over EndDueDateTimeExpression. GetFilterSql also appends this text after every
            // due date paging key when paging forward, so forward pages keep this upper bound.
            string dateFilter = string.Empty;
            WorkQueueDefinitionSqlGenerator workQueueDefinitionSqlGenerator = new WorkQueueDefinitionSqlGenerator();

            if (jobActivityFilter != null)
            {
                if (jobActivityFilter.UseEndDate && jobActivityFilter.EndDateTime.HasValue)
                {
                    dateFilter = " AND " + GetDueDateColumnName(jobActivityFilter.DueDateType) + "<= " + GetDateAsString(jobActivityFilter.EndDateTime.Value);
                }

                else if (workQueueDefinitionSqlGenerator.IsDateExpression(jobActivityFilter.EndDueDateTimeExpression))
                {
                    dateFilter = " AND " + GetDueDateColumnName(jobActivityFilter.DueDateType) + "<= "
                                + workQueueDefinitionSqlGenerator.GetDateFieldFilterValue(jobActivityFilter.EndDueDateTimeExpression);
                }
            }

            return dateFilter;
        }

        /// <summary>
        /// Gets the completed end due date filter SQL.
        /// </summary>
        /// <param name="jobActivityFilter">The job activity filter.</param>
        /// <returns>the end due date filter sql string</returns>
        public static string GetCompletedEndDueDateFilterSql(JobActivityFilter jobActivityFilter)
        {
            // Completed counterpart of GetEndDueDateFilterSql, bounding the column chosen by
            // GetCompletedDueDateColumnName with the same precedence between date and expression.
            string dateFilter = string.Empty;
            WorkQueueDefinitionSqlGenerator workQueueDefinitionSqlGenerator = new WorkQueueDefinitionSqlGenerator();

            if (jobActivityFilter != null)
            {
                if (jobActivityFilter.UseEndDate && jobActivityFilter.EndDateTime.HasValue)
                {
                    dateFilter = " AND " + GetCompletedDueDateColumnName(jobActivityFilter.DueDateType) + "<= " + GetDateAsString(jobActivityFilter.EndDateTime.Value);
                }

                else if (workQueueDefinitionSqlGenerator.IsDateExpression(jobActivityFilter.EndDueDateTimeExpression))
                {
                    dateFilter = " AND " + GetCompletedDueDateColumnName(jobActivityFilter.DueDateType) + "<= "
                                + workQueueDefinitionSqlGenerator.GetDateFieldFilterValue(jobActivityFilter.EndDueDateTimeExpression);
                }
            }

            return dateFilter;
        }

        /// <summary>
        /// Gets the archived end due date filter SQL.
        /// </summary>
        /// <param name="jobActivityFilter">The job activity filter.</param>
        /// <returns>the end due date filter sql string</returns>
        public static string GetArchivedEndDueDateFilterSql(JobActivityFilter jobActivityFilter)
        {
            // Archived counterpart of GetEndDueDateFilterSql, bounding
            // FINISHED_JOB_HISTORY.SET_TIME or FINISHED_JOB.FINISH_TIME.
            string dateFilter = string.Empty;
            WorkQueueDefinitionSqlGenerator workQueueDefinitionSqlGenerator = new WorkQueueDefinitionSqlGenerator();

            if (jobActivityFilter != null)
            {
                if (jobActivityFilter.UseEndDate && jobActivityFilter.EndDateTime.HasValue)
                {
                    dateFilter = " AND " + GetArchivedDueDateColumnName(jobActivityFilter.DueDateType) + "<= " + GetDateAsString(jobActivityFilter.EndDateTime.Value);
                }

                else if (workQueueDefinitionSqlGenerator.IsDateExpression(jobActivityFilter.EndDueDateTimeExpression))
                {
                    dateFilter = " AND " + GetArchivedDueDateColumnName(jobActivityFilter.DueDateType) + "<= "
                                + workQueueDefinitionSqlGenerator.GetDateFieldFilterValue(jobActivityFilter.EndDueDateTimeExpression);
                }
            }

            return dateFilter;
        }

        /// <summary>
        /// Gets the completed pending time filter SQL.
        /// </summary>
        /// <param name="jobActivityFilter">The job activity filter.</param>
        /// <returns>the pending time filter sql string</returns>
        public static string GetCompletedPendingTimeFilterSql(JobActivityFilter jobActivityFilter)
        {
            // Completed items store pending time as a number of seconds, so each filter value
            // becomes a threshold in seconds plus an operator: the LessThan values use '<' and the
            // Over values use '>'. For example NotPendingOver1Hour gives ' AND
            // JOB_HISTORY.TIME_PENDING_IN_SECS > 3600'. A null filter or Unspecified gives an
            // empty string.
            string pendingTimeFilter = string.Empty;

            if (jobActivityFilter != null && jobActivityFilter.PendingTimeFilter != PendingTimeFilterType.Unspecified)
            {
                string targetSecs = string.Empty;
                string operatorSign = string.Empty;

                switch (jobActivityFilter.PendingTimeFilter)
                {
                    case PendingTimeFilterType.NotPendingLessThan5Minutes:
                        // TimeSpan.FromMinutes(5).TotalSeconds is 300; the cases below likewise
                        // yield 900, 1800, 3600, 86400, 604800 and 2592000 seconds.
                        targetSecs = TimeSpan.FromMinutes(5).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " < ";
                        break;
                    case PendingTimeFilterType.NotPendingLessThan15Minutes:
                        targetSecs = TimeSpan.FromMinutes(15).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " < ";
                        break;
                    case PendingTimeFilterType.NotPendingLessThan30Minutes:
                        targetSecs = TimeSpan.FromMinutes(30).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " < ";
                        break;
                    case PendingTimeFilterType.NotPendingLessThan1Hour:
                        targetSecs = TimeSpan.FromMinutes(60).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " < ";
                        break;
                    case PendingTimeFilterType.NotPendingLessThan1Day:
                        targetSecs = TimeSpan.FromDays(1).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " < ";
                        break;
                    case PendingTimeFilterType.NotPendingLessThan7Days:
                        targetSecs = TimeSpan.FromDays(7).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " < ";
                        break;
                    case PendingTimeFilterType.NotPendingLessThan30Days:
                        targetSecs = TimeSpan.FromDays(30).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " < ";
                        break;
                    case PendingTimeFilterType.NotPendingOver5Minutes:
                        // The Over cases reuse the same thresholds as the LessThan cases; only the
                        // operator flips to '>'.
                        targetSecs = TimeSpan.FromMinutes(5).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " > ";
                        break;
                    case PendingTimeFilterType.NotPendingOver15Minutes:
                        targetSecs = TimeSpan.FromMinutes(15).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " > ";
                        break;
                    case PendingTimeFilterType.NotPendingOver30Minutes:
                        targetSecs = TimeSpan.FromMinutes(30).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " > ";
                        break;
                    case PendingTimeFilterType.NotPendingOver1Hour:
                        targetSecs = TimeSpan.FromMinutes(60).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " > ";
                        break;
                    case PendingTimeFilterType.NotPendingOver1Day:
                        targetSecs = TimeSpan.FromDays(1).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " > ";
                        break;
                    case PendingTimeFilterType.NotPendingOver7Days:
                        targetSecs = TimeSpan.FromDays(7).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " > ";
                        break;
                    case PendingTimeFilterType.NotPendingOver30Days:
                        targetSecs = TimeSpan.FromDays(30).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " > ";
                        break;
                }

                // An enum value not listed in the switch leaves both strings empty, and then no
                // filter is returned rather than a comparison with a missing side.
                if (!string.IsNullOrEmpty(targetSecs) && !string.IsNullOrEmpty(operatorSign))
                {
                    // The column name begins with a space, so the result reads ' AND
                    // JOB_HISTORY.TIME_PENDING_IN_SECS < 300' for NotPendingLessThan5Minutes.
                    pendingTimeFilter = " AND " + GetCompletedPendingTimeColumnName() + operatorSign + targetSecs;
                }
            }

            return pendingTimeFilter;
        }

        /// <summary>
        /// Gets the archived pending time filter SQL.
        /// </summary>
        /// <param name="jobActivityFilter">The job activity filter.</param>
        /// <returns>the pending time filter sql string</returns>
        public static string GetArchivedPendingTimeFilterSql(JobActivityFilter jobActivityFilter)
        {
            // Same thresholds and operators as GetCompletedPendingTimeFilterSql, applied to
            // FINISHED_JOB_HISTORY.TIME_PENDING_IN_SECS instead.
            string pendingTimeFilter = string.Empty;

            if (jobActivityFilter != null && jobActivityFilter.PendingTimeFilter != PendingTimeFilterType.Unspecified)
            {
                string targetSecs = string.Empty;
                string operatorSign = string.Empty;

                switch (jobActivityFilter.PendingTimeFilter)
                {
                    case PendingTimeFilterType.NotPendingLessThan5Minutes:
                        targetSecs = TimeSpan.FromMinutes(5).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " < ";
                        break;
                    case PendingTimeFilterType.NotPendingLessThan15Minutes:
                        targetSecs = TimeSpan.FromMinutes(15).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " < ";
                        break;
                    case PendingTimeFilterType.NotPendingLessThan30Minutes:
                        targetSecs = TimeSpan.FromMinutes(30).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " < ";
                        break;
                    case PendingTimeFilterType.NotPendingLessThan1Hour:
                        targetSecs = TimeSpan.FromMinutes(60).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " < ";
                        break;
                    case PendingTimeFilterType.NotPendingLessThan1Day:
                        targetSecs = TimeSpan.FromDays(1).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " < ";
                        break;
                    case PendingTimeFilterType.NotPendingLessThan7Days:
                        targetSecs = TimeSpan.FromDays(7).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " < ";
                        break;
                    case PendingTimeFilterType.NotPendingLessThan30Days:
                        targetSecs = TimeSpan.FromDays(30).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " < ";
                        break;
                    case PendingTimeFilterType.NotPendingOver5Minutes:
                        targetSecs = TimeSpan.FromMinutes(5).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " > ";
                        break;
                    case PendingTimeFilterType.NotPendingOver15Minutes:
                        targetSecs = TimeSpan.FromMinutes(15).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " > ";
                        break;
                    case PendingTimeFilterType.NotPendingOver30Minutes:
                        targetSecs = TimeSpan.FromMinutes(30).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " > ";
                        break;
                    case PendingTimeFilterType.NotPendingOver1Hour:
                        targetSecs = TimeSpan.FromMinutes(60).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " > ";
                        break;
                    case PendingTimeFilterType.NotPendingOver1Day:
                        targetSecs = TimeSpan.FromDays(1).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " > ";
                        break;
                    case PendingTimeFilterType.NotPendingOver7Days:
                        targetSecs = TimeSpan.FromDays(7).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " > ";
                        break;
                    case PendingTimeFilterType.NotPendingOver30Days:
                        targetSecs = TimeSpan.FromDays(30).TotalSeconds.ToString(CultureInfo.CurrentCulture);
                        operatorSign = " > ";
                        break;
                }

                if (!string.IsNullOrEmpty(targetSecs) && !string.IsNullOrEmpty(operatorSign))
                {
                    // As in the completed version, an unhandled filter value leaves targetSecs
                    // empty and the method returns an empty string.
                    pendingTimeFilter = " AND " + GetArchivedPendingTimeColumnName() + operatorSign + targetSecs;
                }
            }

            return pendingTimeFilter;
        }
        #endregion

        #region Create Auto Activities SQLs
        /// <summary>
        /// Whether to use the priority and due date from the job record.
        /// </summary>
        /// <param name="selectOrder">LockActivitiesOrder.</param>
        /// <returns>True if priority and due date should be taken from Job record, false otherwise.</returns>
        public static bool UseJobPriorityDueDateSetting( LockActivitiesOrder selectOrder )
        {
            // True only for the four Job* orders, meaning priority and due date come from the JOB
            // row; the Activity* orders and any other value return false. The three auto activity
            // builders below all branch on this, which keeps their columns, join and ORDER BY
            // consistent.
            bool usePriorityDueSetting = false;

            switch (selectOrder)
            {
                case LockActivitiesOrder.JobPriority:
                case LockActivitiesOrder.JobPriorityDueDate:
                case LockActivitiesOrder.JobDueDate:
                case LockActivitiesOrder.JobDueDatePriority:
                    usePriorityDueSetting = true;
                    break;
            }
            return usePriorityDueSetting;
        }

        /// <summary>
        /// Generates the auto activities order by SQL.
        /// </summary>
        /// <param name="selectOrder">The select order.</param>
        /// <param name="tableAlias">The table alias.</param>
        /// <returns>The order by clause to return activities based on priority and/or due date in ascending or descending order.</returns>
        public static string GenerateAutoActivitiesOrderBySql( LockActivitiesOrder selectOrder, string tableAlias )
        {
            // Builds the ORDER BY for locking auto activities. No direction is written, so each
            // key sorts ascending by SQL default; JobDueDatePriority with alias '1' gives ' ORDER
            // BY  JOB1.EXPECTED_FINISH_TIME, JOB1.PRIORITY '.
            PriorityDueDateType pddType = PriorityDueDateType.WorktypeAttributes;
            string orderByClause = " ORDER BY ";

            // The Job* orders switch the columns to the JOB table, which relies on the JOB join
            // that GenerateAutoActivitiesPriorityDueDateFromSql adds for the same order and alias.
            if (UseJobPriorityDueDateSetting(selectOrder))
            {
                pddType = PriorityDueDateType.JobAttributes;
            }

            // Activity and Job orders share cases because only the table differs. Callers need to
            // pass one of the eight handled orders; any other value leaves just the ORDER BY
            // keyword with no columns.
            switch (selectOrder)
            {
                case LockActivitiesOrder.ActivityPriority:
                case LockActivitiesOrder.JobPriority:
                    orderByClause = orderByClause + GetPriorityColumnName(pddType, tableAlias);
                    break;
                case LockActivitiesOrder.ActivityDueDate :
                case LockActivitiesOrder.JobDueDate:
                    orderByClause = orderByClause + GetDueDateColumnName(pddType, tableAlias);
                    break;
                case LockActivitiesOrder.ActivityPriorityDueDate:
                case LockActivitiesOrder.JobPriorityDueDate:
                    // Priority first, due date breaking ties; the DueDatePriority cases below
                    // reverse the two keys.
                    orderByClause = orderByClause + GetPriorityColumnName(pddType, tableAlias) + ","
                            + GetDueDateColumnName(pddType, tableAlias);
                    break;
                case LockActivitiesOrder.ActivityDueDatePriority:
                case LockActivitiesOrder.JobDueDatePriority:
                    orderByClause = orderByClause + GetDueDateColumnName(pddType, tableAlias) + ","
                            + GetPriorityColumnName(pddType, tableAlias);
                    break;
            }
            // The trailing space lets the caller append further SQL directly after the clause.
            orderByClause = orderByClause + " ";

            return orderByClause;
        }

        /// <summary>
        /// Generates the auto activities priority or due date select SQL.
        /// </summary>
        /// <param name="selectOrder">The select order.</param>
        /// <returns>The select statement when auto activities query is used to lock and get the next activities for a resource.</returns>
        public static string GenerateAutoActivitiesPriorityDueDateSelectSql( LockActivitiesOrder selectOrder )
        {
            // Returns the priority and due date columns selected when locking auto activities; the
            // two branches read them from different sources.
            string selectSql = string.Empty;

            if (UseJobPriorityDueDateSetting(selectOrder))
            {
                // Job* orders select JOB.PRIORITY and JOB.EXPECTED_FINISH_TIME; no alias is
                // applied here, unlike in the ORDER BY and FROM builders.
                selectSql = GetPriorityColumnName(PriorityDueDateType.JobAttributes) + "," + GetDueDateColumnName(PriorityDueDateType.JobAttributes);
            }
            else
            {
                // The INSERTED prefix is the pseudo-table SQL Server exposes in an OUTPUT clause
                // or trigger, so this text only fits that kind of statement.
                selectSql =  "INSERTED.PRIORITY, INSERTED.DUE_DATE";
            }

            return selectSql;
        }

        /// <summary>
        /// Generates the auto activities priority or due date from SQL with needed joins.
        /// </summary>
        /// <param name="selectOrder">The select order.</param>
        /// <param name="tableAlias">The table alias.</param>
        /// <returns>The from sql (including joins) for the auto activities lock and get next activity query.</returns>
        public static string GenerateAutoActivitiesPriorityDueDateFromSql( LockActivitiesOrder selectOrder, string tableAlias )
        {
            // The table hints are SQL Server's: ROWLOCK and UPDLOCK take row update locks and
            // READPAST skips rows other sessions hold locked, so concurrent lockers do not take
            // the same activity. The alias is appended to the table name, so alias '2' gives
            // LIVE_ACTIVITY LIVE_ACTIVITY2.
            string fromSql = string.Format(CultureInfo.InvariantCulture, " FROM LIVE_ACTIVITY LIVE_ACTIVITY{0} WITH (ROWLOCK, READPAST, UPDLOCK) ", tableAlias);

            if (UseJobPriorityDueDateSetting(selectOrder))
            {
                // The inner JOIN on JOB_ID locks the job row with the same hints and drops
                // activities with no matching JOB row; the alias has to match the one given to
                // GenerateAutoActivitiesOrderBySql.
                fromSql = string.Format(CultureInfo.InvariantCulture, "{0} JOIN JOB JOB{1} WITH (ROWLOCK, READPAST, UPDLOCK) ON LIVE_ACTIVITY{1}.JOB_ID = JOB{1}.JOB_ID", fromSql, tableAlias);
            }

            return fromSql;
        }
        #endregion

        /// <summary>
        /// Generates the page clause sql.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <param name="performDefaultSort">if set to <c>true</c> [perform default sort].</param>
        /// <returns>the page clause sql string</returns>
        public static string GeneratePageClauseSql(JobActivityFilter activityFilter, bool performDefaultSort)
        {
            // Decides two things from the filter's start values: the full ORDER BY key order,
            // written into activityFilter.SortOrder for GeneratePagingClause to read, and the
            // subset of keys used as paging boundaries. Priority leads the order when the setting
            // is SetPriority, or SortPriority with no start date and no start pending time;
            // otherwise due date leads. A null filter returns an empty string.
            string pageClause = string.Empty;

            if (activityFilter != null)
            {
                // All three boundaries are known, so the page is bounded on priority, then due
                // date, then pending time.
                if (activityFilter.UseStartDate && activityFilter.UsePrioritySetting == UsePrioritySetting.SetPriority
                                && activityFilter.UseStartPendingTime)
                {
                    activityFilter.SortOrder = new List<GeneratorClause> { GeneratorClause.Priority, GeneratorClause.DueDate, GeneratorClause.PendingTime };
                    pageClause = GeneratePagingClause(activityFilter, performDefaultSort, new List<GeneratorClause> { GeneratorClause.Priority, GeneratorClause.DueDate, GeneratorClause.PendingTime });
                }
                else
                {
                    // With a start date but not all three conditions, the boundary keys are the
                    // due date plus priority or pending time, whichever is also set.
                    if (activityFilter.UseStartDate)
                    {
                        if (activityFilter.UsePrioritySetting == UsePrioritySetting.SetPriority)
                        {
                            activityFilter.SortOrder = new List<GeneratorClause> { GeneratorClause.Priority, GeneratorClause.DueDate, GeneratorClause.PendingTime };
                            // The sort order still ends with pending time even though only
                            // priority and due date bound the page.
                            pageClause = GeneratePagingClause(activityFilter, performDefaultSort, new List<GeneratorClause> { GeneratorClause.Priority, GeneratorClause.DueDate });
                        }
                        else if (activityFilter.UseStartPendingTime)
                        {
                            activityFilter.SortOrder = new List<GeneratorClause> { GeneratorClause.DueDate, GeneratorClause.Priority, GeneratorClause.PendingTime };
                            pageClause = GeneratePagingClause(activityFilter, performDefaultSort, new List<GeneratorClause> { GeneratorClause.DueDate, GeneratorClause.PendingTime });
                        }
                        else
                        {
                            activityFilter.SortOrder = new List<GeneratorClause> { GeneratorClause.DueDate, GeneratorClause.Priority, GeneratorClause.PendingTime };
                            // Only a start date: a single due date boundary, with priority and
                            // pending time ordering rows inside it.
                            pageClause = GeneratePagingClause(activityFilter, performDefaultSort, new List<GeneratorClause> { GeneratorClause.DueDate });
                        }
                    }
                    else if (activityFilter.UsePrioritySetting == UsePrioritySetting.SetPriority)
                    {
                        // Without a start date but with SetPriority, pending time joins priority
                        // as a boundary only when a start pending time is in use.
                        if (activityFilter.UseStartPendingTime)
                        {
                            activityFilter.SortOrder = new List<GeneratorClause> { GeneratorClause.Priority, GeneratorClause.DueDate, GeneratorClause.PendingTime };
                            // Priority and pending time bound the page while due date stays in the
                            // middle of the sort order.
                            pageClause = GeneratePagingClause(activityFilter, performDefaultSort, new List<GeneratorClause> { GeneratorClause.Priority, GeneratorClause.PendingTime });
                        }
                        else
                        {
                            activityFilter.SortOrder = new List<GeneratorClause> { GeneratorClause.Priority, GeneratorClause.DueDate, GeneratorClause.PendingTime };
                            // The first page: the priority filter holds the priority, so no key pages past it.
                            pageClause = GeneratePagingClause(activityFilter, performDefaultSort, new List<GeneratorClause>());
                        }
                    }
                    else if (activityFilter.UseStartPendingTime)
                    {
                        // Only a start pending time gives one boundary, roughly ' AND (
                        // LIVE_ACTIVITY.PENDING_TIME > value )' when paging forward.
                        activityFilter.SortOrder = new List<GeneratorClause> { GeneratorClause.DueDate, GeneratorClause.Priority, GeneratorClause.PendingTime };
                        pageClause = GeneratePagingClause(activityFilter, performDefaultSort, new List<GeneratorClause> { GeneratorClause.PendingTime });
                    }
                    else if (activityFilter.UsePrioritySetting == UsePrioritySetting.SortPriority)
                    {
                        // SortPriority only makes priority the first sort key; it supplies no
                        // boundary, so no paging condition is written, only the ORDER BY when
                        // requested.
                        activityFilter.SortOrder = new List<GeneratorClause> { GeneratorClause.Priority, GeneratorClause.DueDate, GeneratorClause.PendingTime };
                        pageClause = GeneratePagingClause(activityFilter, performDefaultSort, new List<GeneratorClause>());
                    }
                    else
                    {
                        // No priority use and no start values: the default due date first order
                        // with no paging condition.
                        activityFilter.SortOrder = new List<GeneratorClause> { GeneratorClause.DueDate, GeneratorClause.Priority, GeneratorClause.PendingTime };
                        pageClause = GeneratePagingClause(activityFilter, performDefaultSort, new List<GeneratorClause>());
                    }
                }
            }

            return pageClause;

        }

        /// <summary>
        /// Creates the pending time filter sql..
        /// </summary>
        /// <param name="activityFilter">The Job Activity Filter.</param>
        public static string CreatePendingTimeFilter(JobActivityFilter activityFilter)
        {
            // Throws on a null filter and returns an empty string for Unspecified.
            ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);

            if (activityFilter.PendingTimeFilter == PendingTimeFilterType.Unspecified)
            {
                return string.Empty;
            }

            // A set pending time filter combined with a start pending time throws
            // QueryAmbiguousPendingTimeCriteria; past the check above, the second half of this
            // test is always true.
            if (activityFilter.UseStartPendingTime && activityFilter.PendingTimeFilter != PendingTimeFilterType.Unspecified)
            {
                throw ExceptionHandler.CreateUserException( ErrorCode.QueryAmbiguousPendingTimeCriteria );
            }

            string filterSql = string.Empty;
            // Both times are local DateTime.Now values; GetDateAsString converts them before they
            // reach the SQL.
            DateTime adjustedTime = DateTime.Now;
            DateTime currentTime = DateTime.Now;
            // The helpers below overwrite StartPendingTime to pass their bounds into GetFilterSql,
            // so the caller's value is saved here and restored before returning.
            DateTime? startPendingTime = activityFilter.StartPendingTime;

            switch (activityFilter.PendingTimeFilter)
            {
                // LessThan cases keep activities whose PENDING_TIME lies between now minus the
                // span and now; at 10:00 with NotPendingLessThan5Minutes that range is 09:55 to
                // 10:00.
                case PendingTimeFilterType.NotPendingLessThan5Minutes:
                    adjustedTime = currentTime - new TimeSpan(0, 5, 0);
                    filterSql = GetLessThanFilterSql(activityFilter, currentTime, adjustedTime);
                    break;

                // Over cases keep PENDING_TIME at or before now minus the span, meaning activities
                // pending at least that long; at 10:00 with five minutes that is 09:55 or earlier.
                case PendingTimeFilterType.NotPendingOver5Minutes:
                    adjustedTime = currentTime - new TimeSpan(0, 5, 0);
                    filterSql = GetMoreThanFilterSql(activityFilter, adjustedTime);
                    break;

                case PendingTimeFilterType.NotPendingLessThan15Minutes:
                    adjustedTime = currentTime - new TimeSpan(0, 15, 0);
                    filterSql = GetLessThanFilterSql(activityFilter, currentTime, adjustedTime);
                    break;

                case PendingTimeFilterType.NotPendingOver15Minutes:
                    adjustedTime = currentTime - new TimeSpan(0, 15, 0);
                    filterSql = GetMoreThanFilterSql(activityFilter, adjustedTime);
                    break;

                case PendingTimeFilterType.NotPendingLessThan30Minutes:
                    adjustedTime = currentTime - new TimeSpan(0, 30, 0);
                    filterSql = GetLessThanFilterSql(activityFilter, currentTime, adjustedTime);
                    break;

                case PendingTimeFilterType.NotPendingOver30Minutes:
                    adjustedTime = currentTime - new TimeSpan(0, 30, 0);
                    filterSql = GetMoreThanFilterSql(activityFilter, adjustedTime);
                    break;

                case PendingTimeFilterType.NotPendingLessThan1Hour:
                    adjustedTime = currentTime - new TimeSpan(1, 0, 0);
                    filterSql = GetLessThanFilterSql(activityFilter, currentTime, adjustedTime);
                    break;

                case PendingTimeFilterType.NotPendingOver1Hour:
                    adjustedTime = currentTime - new TimeSpan(1, 0, 0);
                    filterSql = GetMoreThanFilterSql(activityFilter, adjustedTime);
                    break;

                case PendingTimeFilterType.NotPendingLessThan1Day:
                    // TimeSpan(1, 0, 0, 0) is one day; the three-argument form used above takes
                    // hours, minutes and seconds.
                    adjustedTime = currentTime - new TimeSpan(1, 0, 0, 0);
                    filterSql = GetLessThanFilterSql(activityFilter, currentTime, adjustedTime);
                    break;

                case PendingTimeFilterType.NotPendingOver1Day:
                    adjustedTime = currentTime - new TimeSpan(1, 0, 0, 0);
                    filterSql = GetMoreThanFilterSql(activityFilter, adjustedTime);
                    break;

                case PendingTimeFilterType.NotPendingLessThan7Days:
                    adjustedTime = currentTime - new TimeSpan(7, 0, 0, 0);
                    filterSql = GetLessThanFilterSql(activityFilter, currentTime, adjustedTime);
                    break;

                case PendingTimeFilterType.NotPendingOver7Days:
                    adjustedTime = currentTime - new TimeSpan(7, 0, 0, 0);
                    filterSql = GetMoreThanFilterSql(activityFilter, adjustedTime);
                    break;

                case PendingTimeFilterType.NotPendingLessThan30Days:
                    adjustedTime = currentTime - new TimeSpan(30, 0, 0, 0);
                    filterSql = GetLessThanFilterSql(activityFilter, currentTime, adjustedTime);
                    break;

                case PendingTimeFilterType.NotPendingOver30Days:
                    adjustedTime = currentTime - new TimeSpan(30, 0, 0, 0);
                    filterSql = GetMoreThanFilterSql(activityFilter, adjustedTime);
                    break;
            }

            // Restores the caller's start pending time, undoing the overwrite by
            // GetLessThanFilterSql or GetMoreThanFilterSql; an unhandled enum value returns an
            // empty string and changes nothing.
            activityFilter.StartPendingTime = startPendingTime;
            return filterSql;
        }

        /// <summary>
        /// Create the pending time GROUP BY as text.
        /// </summary>
        public static string CreatePendingTimeGroupByAsText()
        {
            // Returns a SQL Server CASE expression that buckets live activities by minutes since
            // PENDING_TIME, with GETDATE() as now, and labels each bucket with a localized string
            // from Strings.GetString. WHEN branches are tested in order and the first true one
            // wins, so 45 minutes fails <= 30 and takes the <= 60 branch. Rows beyond 43200
            // minutes, or with a NULL PENDING_TIME, fall to the ELSE label.
            StringBuilder selectColumns = new StringBuilder();

            selectColumns.Append("Case ");
            // The minute bounds here must stay identical to those in
            // CreatePendingTimeGroupByAsNumber so both expressions split rows at the same points;
            // a change to one needs the same change to the other.
            selectColumns.Append("When DateDiff(Minute, PENDING_TIME, GetDate()) <= 30 Then '");
            selectColumns.Append(Strings.GetString(StringName.UnprocessedOver5Min));
            selectColumns.Append("'");
            selectColumns.Append("When DateDiff(Minute, PENDING_TIME, GetDate()) <= 60 Then '");
            selectColumns.Append(Strings.GetString(StringName.UnprocessedOver15Min));
            selectColumns.Append("'");
            selectColumns.Append("When DateDiff(Minute, PENDING_TIME, GetDate()) <= 1440 Then '");
            selectColumns.Append(Strings.GetString(StringName.UnprocessedOver30Min));
            selectColumns.Append("'");
            selectColumns.Append("When DateDiff(Minute, PENDING_TIME, GetDate()) <= 10080 Then '");
            selectColumns.Append(Strings.GetString(StringName.UnprocessedOver1Hour));
            selectColumns.Append("'");
            selectColumns.Append("When DateDiff(Minute, PENDING_TIME, GetDate()) <= 43200 Then '");
            selectColumns.Append(Strings.GetString(StringName.UnprocessedOver1Day));
            selectColumns.Append("'");
            // ELSE catches every row past the last bound, and also NULL pending times, because
            // DATEDIFF then returns NULL and no WHEN test is true.
            selectColumns.Append("Else '");
            selectColumns.Append(Strings.GetString(StringName.UnprocessedOver30Day));
            selectColumns.Append("'");
            // No space follows End, so the caller supplies the separator before whatever comes
            // next.
            selectColumns.Append("End");

            return selectColumns.ToString();
        }

        /// <summary>
        /// Create the pending time GROUP BY as number.
        /// </summary>
        public static string CreatePendingTimeGroupByAsNumber()
        {
            // Numeric twin of CreatePendingTimeGroupByAsText: same bounds and order, but each
            // bucket yields a number instead of a label. A row pending 100 minutes fails <= 30 and
            // <= 60 and matches <= 1440, yielding 9.
            StringBuilder selectColumns = new StringBuilder();

            selectColumns.Append("Case ");
            selectColumns.Append("When DateDiff(Minute, PENDING_TIME, GetDate()) <= 30 Then 5 ");
            selectColumns.Append("When DateDiff(Minute, PENDING_TIME, GetDate()) <= 60 Then 7 ");
            selectColumns.Append("When DateDiff(Minute, PENDING_TIME, GetDate()) <= 1440 Then 9 ");
            selectColumns.Append("When DateDiff(Minute, PENDING_TIME, GetDate()) <= 10080 Then 11 ");
            selectColumns.Append("When DateDiff(Minute, PENDING_TIME, GetDate()) <= 43200 Then 13 ");
            // As in the text form, a NULL PENDING_TIME makes every WHEN unknown and lands here.
            selectColumns.Append("Else 6 ");
            selectColumns.Append("End");

            return selectColumns.ToString();
        }

        /// <summary>
        /// Create the completed pending time GROUP BY as text.
        /// </summary>
        public static string CreateCompletedPendingTimeGroupByAsText()
        {
            // Completed form of the text grouping: buckets come from the stored
            // TIME_PENDING_IN_SECS seconds instead of a date difference, so no current time is
            // involved and a row's bucket does not change over time. 5000 seconds fails <= 180 and
            // <= 3600 and matches <= 86400, taking the third label.
            StringBuilder selectColumns = new StringBuilder();

            selectColumns.Append("Case ");
            selectColumns.Append("When TIME_PENDING_IN_SECS <= 180 Then '");
            selectColumns.Append(Strings.GetString(StringName.UnprocessedOver5Min));
            selectColumns.Append("'");
            selectColumns.Append("When TIME_PENDING_IN_SECS <= 3600 Then '");
            selectColumns.Append(Strings.GetString(StringName.UnprocessedOver15Min));
            selectColumns.Append("'");
            selectColumns.Append("When TIME_PENDING_IN_SECS <= 86400 Then '");
            selectColumns.Append(Strings.GetString(StringName.UnprocessedOver30Min));
            selectColumns.Append("'");
            selectColumns.Append("When TIME_PENDING_IN_SECS <= 604800 Then '");
            selectColumns.Append(Strings.GetString(StringName.UnprocessedOver1Hour));
            selectColumns.Append("'");
            selectColumns.Append("When TIME_PENDING_IN_SECS <= 2592000 Then '");
            selectColumns.Append(Strings.GetString(StringName.UnprocessedOver1Day));
            selectColumns.Append("'");
            // Rows above 2592000 seconds, or with a NULL seconds value, get this last label.
            selectColumns.Append("Else '");
            selectColumns.Append(Strings.GetString(StringName.UnprocessedOver30Day));
            selectColumns.Append("'");
            selectColumns.Append("End");

            return selectColumns.ToString();
        }

        /// <summary>
        /// Create the completed pending time GROUP BY as number.
        /// </summary>
        public static string CreateCompletedPendingTimeGroupByAsNumber()
        {
            // Numeric twin of CreateCompletedPendingTimeGroupByAsText with the same second bounds;
            // 5000 seconds yields 9. Keep both lists aligned when changing a bound.
            StringBuilder selectColumns = new StringBuilder();

            selectColumns.Append("Case ");
            selectColumns.Append("When TIME_PENDING_IN_SECS <= 180 Then 5 ");
            selectColumns.Append("When TIME_PENDING_IN_SECS <= 3600 Then 7 ");
            selectColumns.Append("When TIME_PENDING_IN_SECS <= 86400 Then 9 ");
            selectColumns.Append("When TIME_PENDING_IN_SECS <= 604800 Then 11 ");
            selectColumns.Append("When TIME_PENDING_IN_SECS <= 2592000 Then 13 ");
            selectColumns.Append("Else 6 ");
            selectColumns.Append("End");

            return selectColumns.ToString();
        }

        /// <summary>
        /// Creates custom sort columns to co-relate with the work queue item selected order by.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <returns>Return the order by clause for IWQ</returns>
        public static string GetCustomOrderByClause(JobActivityFilter activityFilter)
        {
            // The ORDER BY form appends each column's sort direction after it.
            return GetCustomQuery( new StringBuilder( " ORDER BY " ), activityFilter, true );
        }

        /// <summary>
        /// Creates custom sort columns to co-relate with the work queue item selected columns.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <returns>Return the custom sort columns</returns>
        public static string GetCustomSelectColumnsForCustomSorting(JobActivityFilter activityFilter)
        {
            // The select form starts with ', ' so the columns can be appended to an existing
            // select list, and it leaves directions out. Both forms share GetCustomQuery, so the
            // selected columns match the ordering columns.
            return GetCustomQuery( new StringBuilder( ", " ), activityFilter, false );
        }

        /// <summary>
        /// Creates custom sort columns to co-relate with the work queue item selected order by.
        /// </summary>
        /// <param name="activityFilter">Activity Filter Criteria.</param>
        /// <returns>Return the order by clause for IWQ</returns>
        public static string GetCompletedCustomOrderByClause(JobActivityFilter activityFilter)
        {
            // Builds an ORDER BY from up to the first three sort options using JOB_HISTORY
            // columns. A null filter or no options leaves just ' ORDER BY '; the caller in this
            // class reaches it only after checking that options exist.
            StringBuilder orderBy = new StringBuilder( " ORDER BY " );

            if ((activityFilter != null) && (activityFilter.SortOptions != null) && (activityFilter.SortOptions.Count > 0))
            {
                // tempCount counts options that passed the checks and decides the comma;
                // completedCount counts every option, so options from the fourth onward are
                // ignored even when earlier ones were skipped for a null field.
                int tempCount = 1;
                int completedCount = 1;
                string sortClause = string.Empty;

                foreach (ActivitySortOptions sortOptions in activityFilter.SortOptions)
                {
                    if (completedCount > 3 || (sortOptions.ActivityField == null))
                    {
                        completedCount++;
                        continue;
                    }
                    // Any of the first three options whose field IsValidSortField rejects aborts
                    // with IWQInvalidSortField; system-only fields pass only for system queries.
                    if (IsValidSortField( sortOptions.ActivityField.FieldType, activityFilter.IsSystemQuery ) == false)
                    {
                        throw ExceptionHandler.CreateUserException( ErrorCode.IWQInvalidSortField );
                    }

                    sortClause = GetCompletedColumnName( sortOptions.ActivityField.FieldType, sortOptions.ActivityField.MetaDataFieldName,  activityFilter.WorkQueueDefinition );
                    // A substring test over the text built so far skips duplicates:
                    // AssignedUserName and CompletedUserName map to the same ISNULL expression, so
                    // only the first is written. Fields with no case in GetCompletedColumnName
                    // return an empty string, which Contains always finds, so they add no text.
                    if (orderBy.ToString().Contains( sortClause ) == false)
                    {
                        if ((tempCount > 1) && (tempCount <= activityFilter.SortOptions.Count))
                        {
                            orderBy.Append( "," );
                        }

                        // Each entry is the column text followed by the description text of the
                        // option's SortOrder value.
                        orderBy.Append(sortClause  + sortOptions.SortOrder.GetEnumDescription());
                    }

                    tempCount++;
                    completedCount++;
                }
            }
           
            return orderBy.ToString();
        }

        /// <summary>
        /// Creates Order By Clause for Archived custom sort columns.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <returns>Return the order by clause for IWQ</returns>
        public static string GetArchivedCustomOrderByClause(JobActivityFilter activityFilter)
        {
            // Same algorithm as GetCompletedCustomOrderByClause, with column names from
            // GetArchivedColumnName over the FINISHED_* tables.
            StringBuilder orderBy = new StringBuilder(" ORDER BY ");

            if ((activityFilter != null) && (activityFilter.SortOptions != null) && (activityFilter.SortOptions.Count > 0))
            {
                int tempCount = 1;
                int completedCount = 1;
                string sortClause = string.Empty;

                foreach (ActivitySortOptions sortOptions in activityFilter.SortOptions)
                {
                    if (completedCount > 3 || (sortOptions.ActivityField == null))
                    {
                        completedCount++;
                        continue;
                    }
                    if (IsValidSortField(sortOptions.ActivityField.FieldType, activityFilter.IsSystemQuery) == false)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.IWQInvalidSortField);
                    }

                    sortClause = GetArchivedColumnName(sortOptions.ActivityField.FieldType, sortOptions.ActivityField.MetaDataFieldName, activityFilter.WorkQueueDefinition);
                    // Substring duplicate check as in the completed builder; empty names from
                    // unmapped fields are found by Contains and add nothing.
                    if (orderBy.ToString().Contains(sortClause) == false)
                    {
                        if ((tempCount > 1) && (tempCount <= activityFilter.SortOptions.Count))
                        {
                            orderBy.Append(",");
                        }

                        orderBy.Append(sortClause + sortOptions.SortOrder.GetEnumDescription());
                    }

                    tempCount++;
                    completedCount++;
                }
            }

            return orderBy.ToString();
        }

        #region Private Methods

        /// <summary>
        /// Generates the priority and/or due date where if specified.
        /// </summary>
        /// <param name="activityFilter">Filters the priority and due date.</param>
        /// <param name="generatorClause">Specifies the generator clause to generate.</param>
        /// <param name="comparisonOperator">Specifies the comparison operator.</param>
        /// <param name="andOrOperator">Specifies the logical operator between this result with other result.</param>
        /// <param name="startBrackets">Specifies the start bracket.</param>
        /// <param name="endBrackets">Specifies the end bracket.</param>
        /// <returns>a string of sql statement</returns>
        private static string GetFilterSql(JobActivityFilter activityFilter, GeneratorClause generatorClause, string comparisonOperator, string andOrOperator, string startBrackets, string endBrackets)
        {
            // Writes one comparison of the form ' AND ( column op value ) ' from a clause,
            // operator, joining word and brackets, reading the value from the filter: Priority as
            // a number, due date from StartDateTime, pending time from StartPendingTime. The
            // filter must be non-null. GeneratePagingClause chains several calls to form its
            // bracketed conditions.
            StringBuilder filterString = new StringBuilder();

            string sortColumn = string.Empty;
            object sortValue = null;

            switch (generatorClause)
            {
                case GeneratorClause.Priority:
                    sortColumn = GetPriorityColumnName(activityFilter.PriorityType);
                    sortValue = activityFilter.Priority;
                    break;
                case GeneratorClause.DueDate:
                    sortColumn = GetDueDateColumnName(activityFilter.DueDateType);
                    // Writes the clamped date back into the filter, so a missing StartDateTime
                    // becomes 1900-01-01 both here and for later readers of the filter.
                    activityFilter.StartDateTime = GetDefaultBeginDate(activityFilter.StartDateTime.GetValueOrDefault( ));
                    sortValue = GetDateAsString(activityFilter.StartDateTime.Value);
                    break;
                case GeneratorClause.PendingTime:
                    sortColumn = "LIVE_ACTIVITY.PENDING_TIME";
                    // Same clamping for StartPendingTime; CreatePendingTimeFilter saves and
                    // restores this property because of this write.
                    activityFilter.StartPendingTime = GetDefaultBeginDate(activityFilter.StartPendingTime.GetValueOrDefault( ));
                    sortValue = GetDateAsString(activityFilter.StartPendingTime.Value);
                    break;
            }

            // An empty operator writes no comparison, leaving only the due date upper bound below
            // when it applies.
            if (string.IsNullOrEmpty(comparisonOperator) == false)
            {
                // The bracket arguments are placed around the comparison as given, so callers
                // balance '((' and ')' across several calls.
                filterString.AppendFormat(CultureInfo.CurrentCulture, " {0} {1} {2} {3} {4} {5} ", andOrOperator, startBrackets, sortColumn, comparisonOperator, sortValue, endBrackets);
            }

            // When paging forward, every due date key is followed by the end due date bound from
            // GetEndDueDateFilterSql, which is empty when no end date or expression is set.
            if ((generatorClause == GeneratorClause.DueDate) && (activityFilter.PageDirection == PageDirection.Next))
            {
                filterString.Append(GetEndDueDateFilterSql(activityFilter));
            }

            return filterString.ToString();

        }

        /// <summary>
        /// Clamps a date to no earlier than 1900-01-01 00:00. DateTime.Compare returns 1 when the
        /// minimum is later, so default(DateTime) from GetValueOrDefault becomes 1900-01-01, while
        /// any later date comes back unchanged.
        /// </summary>
        private static DateTime GetDefaultBeginDate(DateTime date)
        {
            DateTime min = new DateTime(1900, 1, 1, 0, 0, 0);
            return DateTime.Compare(min, date) == 1 ? min : date;
        }

        /// <summary>
        /// Gets the date as string.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns>the date as a string</returns>
        private static string GetDateAsString(DateTime date)
        {
            // Passes the date through VariableConverter.ConvertToUniversalTime with the DbDateTime
            // format and wraps the text in the ODBC timestamp escape {ts'...'}, which the driver
            // reads as a date literal.
            return "{ts'" + VariableConverter.ConvertToUniversalTime(date, VariableDateFormat.DbDateTime).ToString() + "'}";
        }

        /// <summary>
        /// Gets the name of the due date column.
        /// </summary>
        /// <param name="duedateType">Type of the duedate.</param>
        /// <param name="tableAlias">The table alias.</param>
        /// <returns>the due date column name</returns>
        private static string GetDueDateColumnName(PriorityDueDateType duedateType, string tableAlias = null)
        {
            // A null alias is treated as empty, so the default gives ' LIVE_ACTIVITY.DUE_DATE',
            // and alias '1' gives ' LIVE_ACTIVITY1.DUE_DATE' or ' JOB1.EXPECTED_FINISH_TIME'. The
            // leading space lets callers concatenate directly after keywords; any other type value
            // returns an empty string.
            string columnName = string.Empty;
            if (tableAlias == null)
            {
                tableAlias = string.Empty;
            }

            switch (duedateType)
            {
                case PriorityDueDateType.WorktypeAttributes:
                    columnName = string.Format(CultureInfo.InvariantCulture, " LIVE_ACTIVITY{0}.DUE_DATE", tableAlias);
                    break;
                case PriorityDueDateType.JobAttributes:
                    columnName = string.Format(CultureInfo.InvariantCulture, " JOB{0}.EXPECTED_FINISH_TIME", tableAlias);
                    break;
            }

            return columnName;
        }

        /// <summary>
        /// Gets the name of the completed due date column.
        /// </summary>
        /// <param name="duedateType">Type of the duedate.</param>
        /// <param name="tableAlias">The table alias.</param>
        /// <returns>the due date column name</returns>
        private static string GetCompletedDueDateColumnName(PriorityDueDateType duedateType, string tableAlias = null)
        {
            // Completed mapping: worktype attributes compare against the history row's SET_TIME
            // rather than a due date column, while job attributes still use
            // JOB.EXPECTED_FINISH_TIME.
            string columnName = string.Empty;
            if (tableAlias == null)
            {
                tableAlias = string.Empty;
            }

            switch (duedateType)
            {
                case PriorityDueDateType.WorktypeAttributes:
                    columnName = string.Format(CultureInfo.InvariantCulture, " JOB_HISTORY{0}.SET_TIME", tableAlias);
                    break;
                case PriorityDueDateType.JobAttributes:
                    columnName = string.Format(CultureInfo.InvariantCulture, " JOB{0}.EXPECTED_FINISH_TIME", tableAlias);
                    break;
            }

            return columnName;
        }

        /// <summary>
        /// Gets the name of the completed pending time column.
        /// </summary>
        /// <param name="tableAlias">The table alias.</param>
        /// <returns>the pending time column name</returns>
        private static string GetCompletedPendingTimeColumnName(string tableAlias = null)
        {
            // Completed pending time is a stored seconds count, so comparisons against this column
            // take numbers rather than dates.
            if (tableAlias == null)
            {
                tableAlias = string.Empty;
            }

            return string.Format(CultureInfo.InvariantCulture, " JOB_HISTORY{0}.TIME_PENDING_IN_SECS", tableAlias);
        }

        /// <summary>
        /// Gets the name of the archived pending time column.
        /// </summary>
        /// <param name="tableAlias">The table alias.</param>
        /// <returns>the archived pending time column name</returns>
        private static string GetArchivedPendingTimeColumnName(string tableAlias = null)
        {
            // Archived counterpart reading TIME_PENDING_IN_SECS from FINISHED_JOB_HISTORY, with
            // the same null alias handling.
            if (tableAlias == null)
            {
                tableAlias = string.Empty;
            }

            return string.Format(CultureInfo.InvariantCulture, " FINISHED_JOB_HISTORY{0}.TIME_PENDING_IN_SECS", tableAlias);
        }

        /// <summary>
        /// Gets the name of the archived due date column.
        /// </summary>
        /// <param name="duedateType">Type of the duedate.</param>
        /// <param name="tableAlias">The table alias.</param>
        /// <returns>the archived due date column name</returns>
        private static string GetArchivedDueDateColumnName(PriorityDueDateType duedateType, string tableAlias = null)
        {
            // Archived mapping: FINISHED_JOB_HISTORY.SET_TIME for worktype attributes and
            // FINISHED_JOB.FINISH_TIME for job attributes; other type values give an empty string.
            string columnName = string.Empty;
            if (tableAlias == null)
            {
                tableAlias = string.Empty;
            }

            switch (duedateType)
            {
                case PriorityDueDateType.WorktypeAttributes:
                    columnName = string.Format(CultureInfo.InvariantCulture, " FINISHED_JOB_HISTORY{0}.SET_TIME", tableAlias);
                    break;
                case PriorityDueDateType.JobAttributes:
                    columnName = string.Format(CultureInfo.InvariantCulture, " FINISHED_JOB{0}.FINISH_TIME", tableAlias);
                    break;
            }

            return columnName;
        }

        /// <summary>
        /// Gets the name of the priority column.
        /// </summary>
        /// <param name="priorityType">Type of the priority.</param>
        /// <param name="tableAlias">The table alias.</param>
        /// <returns>the priority column name</returns>
        private static string GetPriorityColumnName(PriorityDueDateType priorityType, string tableAlias = null)
        {
            // Priority columns follow the same alias rule as the due date helpers: '
            // LIVE_ACTIVITY.PRIORITY' or ' JOB.PRIORITY' with the alias after the table name, and
            // an empty string for other type values.
            string columnName = string.Empty;
            if (tableAlias == null)
            {
                tableAlias = string.Empty;
            }

            switch (priorityType)
            {
                case PriorityDueDateType.WorktypeAttributes:
                    columnName = string.Format(CultureInfo.InvariantCulture, " LIVE_ACTIVITY{0}.PRIORITY", tableAlias);
                    break;
                case PriorityDueDateType.JobAttributes:
                    columnName = string.Format(CultureInfo.InvariantCulture, " JOB{0}.PRIORITY", tableAlias);
                    break;
            }

            return columnName;
        }

        /// <summary>
        /// Builds ' ORDER BY ' plus the given keys, each followed by its direction when that entry
        /// is non-empty. sortDirections must hold exactly one entry per key, or only ' ORDER BY '
        /// comes back. With usePrioritySetting false the Priority key is left out: a comma already
        /// written before it is trimmed, and displayPriorityClause suppresses the comma the next
        /// key would add.
        /// </summary>
        private static string GetOrderByClause(JobActivityFilter activityFilter, string[] sortDirections, bool usePrioritySetting, params GeneratorClause[] generatorClauses)
        {
            StringBuilder orderBy = new StringBuilder(" ORDER BY ");

            if (generatorClauses != null && generatorClauses.Length > 0 && sortDirections != null && sortDirections.Length == generatorClauses.Length)
            {
                int indx = 0;
                bool displayPriorityClause = true;

                foreach (GeneratorClause clause in generatorClauses)
                {
                    // A comma precedes every key after the first unless the previous key was a
                    // dropped priority.
                    if ((indx > 0) && displayPriorityClause)
                    {
                        orderBy.Append(",");
                    }

                    switch (clause)
                    {
                        case GeneratorClause.Priority:
                            if (usePrioritySetting)
                            {
                                orderBy.Append(GetPriorityColumnName(activityFilter.PriorityType));
                                displayPriorityClause = true;
                            }
                            else
                            {
                                displayPriorityClause = false;
                                // Trims the comma written just before a dropped priority key so
                                // the next key follows the previous one without a doubled
                                // separator.
                                if (orderBy.ToString().EndsWith(",", StringComparison.OrdinalIgnoreCase))
                                {
                                    orderBy = new StringBuilder(orderBy.ToString().TrimEnd(new char[] { ',' }));
                                }
                            }
                            break;
                        case GeneratorClause.DueDate:
                            orderBy.Append(GetDueDateColumnName(activityFilter.DueDateType));
                            displayPriorityClause = true;
                            break;
                        case GeneratorClause.PendingTime:
                            orderBy.Append("LIVE_ACTIVITY.PENDING_TIME");
                            displayPriorityClause = true;
                            break;
                    }

                    // Directions are matched by position, so sortDirections[i] belongs to
                    // generatorClauses[i]; an empty entry leaves the SQL default ascending order.
                    if (string.IsNullOrEmpty(sortDirections[indx]) == false)
                    {
                        orderBy.Append( " " );
                        orderBy.Append(sortDirections[indx]);
                    }

                    indx++;
                }
            }

            return orderBy.ToString();
        }

        /// <summary>
        /// Determines whether [is valid sortable column] [the specified column name].
        /// </summary>
        /// <param name="sortField">The identifier.</param>
        /// <param name="isSystemQuery">if set to <c>true</c> [is system query].</param>
        /// <returns>
        ///   <c>true</c> if [is valid sortable column] [the specified column name]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsValidSortField(ActivityStandardField sortField, bool isSystemQuery)
        {
            // Fields in this first group are accepted for any query.
            switch (sortField)
            {
                case ActivityStandardField.WorkType:
                case ActivityStandardField.ProcessName:
                case ActivityStandardField.ActivityVersion:
                case ActivityStandardField.Priority:
                case ActivityStandardField.DueDate:
                case ActivityStandardField.AssignedUserName:
                case ActivityStandardField.JobId:
                case ActivityStandardField.JobState:
                case ActivityStandardField.JobCustomData:
                case ActivityStandardField.HelpText:
                case ActivityStandardField.CaseName:
                case ActivityStandardField.ActivityPendingTime:
                case ActivityStandardField.ServiceLevelStatus:
                case ActivityStandardField.JobServiceLevelStatus:
                case ActivityStandardField.WorkQueue:
                case ActivityStandardField.JobPriority:
                case ActivityStandardField.SuspendReason:
                case ActivityStandardField.DocumentCount:
                case ActivityStandardField.PageCount:
                    return true;

                // This group is accepted only for system queries and falls through to false
                // otherwise; None and any unlisted field are always rejected, which makes callers
                // throw IWQInvalidSortField.
                case ActivityStandardField.ActivityStatus:
                case ActivityStandardField.ActivityType:
                case ActivityStandardField.CompletedUserName:
                case ActivityStandardField.FormattedDate:
                case ActivityStandardField.MachineName:
                case ActivityStandardField.SortablePendingTime:
                case ActivityStandardField.TimeSpent:
                    if (isSystemQuery)
                    {
                        return true;
                    }
                    break;

                case ActivityStandardField.None:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Returns the name of the activity column to order of group activities by
        /// </summary>
        /// <param name="sortField">Identity of work queue definition field to sort by</param>
        /// <param name="metaDataFieldName">The Meta Data Field Name</param>
        /// <param name="addSortOrder">Add the sortOrder</param>
        /// <param name="workQueueDefinition">Work Queue Definition</param>
        /// <param name="activityFilter">Activity Filter</param>
        /// <param name="activitySortOptions">The activity sort options for indivudual column sort order.</param>
        /// <returns> column name for identityInColumn's sort value in the activity table</returns>
        [SuppressMessage( "Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int16.ToString", Justification = "required" )]
        [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Refactoring not feasible at this time")]
        private static string GetColumnName(ActivityStandardField sortField, string metaDataFieldName, WorkQueueDefinition workQueueDefinition, ActivitySortOptions activitySortOptions, bool addSortOrder, JobActivityFilter activityFilter)
        {
            // Maps a sort field to the live activity column text, padded with spaces. Priority and
            // DueDate follow the filter's priority and due date types, while JobPriority always
            // reads JOB.PRIORITY. Fields with no case here, such as CompletedUserName,
            // FormattedDate, TimeSpent or None, return an empty string.
            string sortClause = string.Empty;

            switch (sortField)
            {
                case ActivityStandardField.ProcessName:
                {
                    sortClause = " LIVE_ACTIVITY.PROCESS_NAME ";
                    break;
                }
                case ActivityStandardField.WorkType:
                {
                    sortClause = " LIVE_ACTIVITY.NODE_NAME ";
                    break;
                }

                case ActivityStandardField.Priority:
                {
                    sortClause = GetPriorityColumnName(activityFilter.PriorityType) + " ";
                    break;
                }

                case ActivityStandardField.JobPriority:
                {
                    sortClause = " JOB.PRIORITY ";
                    break;
                }

                case ActivityStandardField.DueDate:
                {
                    sortClause = GetDueDateColumnName(activityFilter.DueDateType) + " ";
                    break;
                }

                case ActivityStandardField.MachineName:
                {
                    // MACHINE_NAME has no table prefix, so the enclosing query has to expose
                    // exactly one column by that name.
                    sortClause = " MACHINE_NAME ";
                    break;
                }

                case ActivityStandardField.AssignedUserName:
                {
                    sortClause = " AW_RESOURCE.RESOURCE_NAME ";
                    break;
                }
                case ActivityStandardField.JobId:
                {
                    sortClause = " LIVE_ACTIVITY.JOB_ID ";
                    break;
                }

                case ActivityStandardField.ActivityVersion:
                {
                    sortClause = " LIVE_ACTIVITY.VERSION ";
                    break;
                }

                case ActivityStandardField.JobState:
                {
                    sortClause = "  JOB.STATE  ";
                    break;
                }

                case ActivityStandardField.JobCustomData:
                {
                    sortClause = " JOB.CUST_DATA ";
                    break;
                }

                case ActivityStandardField.HelpText:
                {
                    sortClause = " LIVE_ACTIVITY.HELP_TEXT ";
                    break;
                }
                case ActivityStandardField.CaseName:
                {
                    sortClause = " CASE_INSTANCE.CASE_REFERENCE ";
                    break;
                }
                case ActivityStandardField.ActivityPendingTime:
                {
                    sortClause = " LIVE_ACTIVITY.PENDING_TIME ";
                    break;
                }
                case ActivityStandardField.ActivityType:
                {
                    sortClause = " LIVE_ACTIVITY.TYPE ";
                    break;
                }
                case ActivityStandardField.ActivityStatus:
                {
                    sortClause = " LIVE_ACTIVITY.ACTIVITY_STATUS ";
                    break;
                }
                case ActivityStandardField.WorkQueue:
                {
                    // WorkQueue sorts on a metadata column: each such option makes a repository
                    // call for the field's position in the definition, position 4 yielding '
                    // LIVE_WORK_QUEUE_DEFINITION.FIELD4VALUE ', and that text then goes through
                    // GetWorkQueueFieldOrderBy with the returned field. A null definition, or one
                    // with neither Name nor Id, throws IWQInvalidworkQueueDefinition.
                    if (workQueueDefinition != null &&
                        (!string.IsNullOrEmpty(workQueueDefinition.Name) || !string.IsNullOrEmpty(workQueueDefinition.Id)))
                    {
                        IWorkQueueDefinitionRepository workQueueDefinitionRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();
                        WorkQueueDefinitionField wqDefinitionField = new WorkQueueDefinitionField();
                        wqDefinitionField.Name = metaDataFieldName;

                        // Retrieves the position and field type of the sorting field in the definition.
                        wqDefinitionField = workQueueDefinitionRepository.GetPositionAndTypeForFieldInDefinition(workQueueDefinition.Identity, wqDefinitionField);
                        
                        sortClause = " LIVE_WORK_QUEUE_DEFINITION.FIELD" + wqDefinitionField.Position.ToString() + "VALUE ";

                        WorkQueueDefinitionSqlGenerator generator = new WorkQueueDefinitionSqlGenerator();
                        sortClause = generator.GetWorkQueueFieldOrderBy(wqDefinitionField,sortClause);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException( ErrorCode.IWQInvalidworkQueueDefinition );
                    }

                    break;
                }
                  case ActivityStandardField.ServiceLevelStatus:
                {
                    // Service level sorts expand into four SLA_STATUS date columns on the given
                    // table; GetSlaColumnName explains how the directions are placed.
                    sortClause = GetSlaColumnName("LIVE_ACTIVITY", activitySortOptions.SortOrder, addSortOrder);
                    break;
                }

                  case ActivityStandardField.JobServiceLevelStatus:
                {
                    sortClause = GetSlaColumnName("JOB", activitySortOptions.SortOrder, addSortOrder);
                    break;
                }
                case ActivityStandardField.SuspendReason:
                {
                    sortClause = " JOB.SUSPEND_REASON ";
                    break;
                }
                case ActivityStandardField.SortablePendingTime:
                {
                    // TIME_PENDING_CALCULATED has no table prefix, so the enclosing query has to
                    // supply a column or alias by that name.
                    sortClause = " TIME_PENDING_CALCULATED ";
                    break;
                }
                case ActivityStandardField.DocumentCount:
                    {
                        sortClause = " LIVE_ACTIVITY.DOCUMENT_COUNT ";
                        break;
                    }

                case ActivityStandardField.PageCount:
                    {
                        sortClause = " LIVE_ACTIVITY.PAGE_COUNT ";
                        break;
                    }
            }

            return sortClause;
        }

        /// <summary>
        /// Expands to four columns, SLA_STATUS2_DATE through SLA_STATUS5_DATE, on the given table.
        /// With addSortOrder the first three get the direction inline; the fourth gets none here
        /// because GetCustomQuery appends the direction after the whole returned text. For 'JOB'
        /// without sort order: '  JOB.SLA_STATUS2_DATE , JOB.SLA_STATUS3_DATE ,
        /// JOB.SLA_STATUS4_DATE , JOB.SLA_STATUS5_DATE '.
        /// </summary>
        private static string GetSlaColumnName(string slaType, SortOrder order, bool addSortOrder)
        {
            return string.Format(CultureInfo.InvariantCulture, "  {0}.SLA_STATUS2_DATE " + (addSortOrder ? order.GetEnumDescription() : string.Empty) + ", {0}.SLA_STATUS3_DATE " + (addSortOrder ? order.GetEnumDescription() : string.Empty)
                                   + ", {0}.SLA_STATUS4_DATE " + (addSortOrder ? order.GetEnumDescription() : string.Empty) + ", {0}.SLA_STATUS5_DATE ", slaType);
        }

        /// <summary>
        /// Completed mapping over JOB_HISTORY, with JOB and CASE_INSTANCE for job state, custom
        /// data and case name. Fields without a case, such as Priority, HelpText or the service
        /// level fields, return an empty string, which the callers' duplicate check then leaves
        /// out.
        /// </summary>
        private static string GetCompletedColumnName(ActivityStandardField sortField, string metaDataFieldName, WorkQueueDefinition workQueueDefinition )
        {
            string sortClause = string.Empty;

            switch (sortField)
            {
                case ActivityStandardField.WorkType:
                {
                    sortClause = " JOB_HISTORY.NODE_NAME ";
                    break;
                }

                case ActivityStandardField.ProcessName:
                {
                    sortClause = " JOB_HISTORY.PROCESS_NAME ";
                    break;
                }

                case ActivityStandardField.DueDate:
                {
                    sortClause = " JOB_HISTORY.DUE_DATE ";
                    break;
                }

                case ActivityStandardField.FormattedDate:
                {
                    sortClause = " JOB_HISTORY.SET_TIME ";
                    break;
                }

                case ActivityStandardField.MachineName:
                {
                    sortClause = " MACHINE_NAME ";
                    break;
                }

                case ActivityStandardField.AssignedUserName:
                {
                    // A missing resource sorts as the literal 'None'; CompletedUserName uses the
                    // identical expression, so only one of the two can appear in an ORDER BY.
                    sortClause = " ISNULL(AW_RESOURCE.RESOURCE_NAME, 'None') ";
                    break;
                }

                case ActivityStandardField.CompletedUserName:
                {
                    sortClause = " ISNULL(AW_RESOURCE.RESOURCE_NAME, 'None') ";
                    break;
                }
                case ActivityStandardField.JobId:
                {
                    sortClause = " JOB_HISTORY.JOB_ID ";
                    break;
                }

                case ActivityStandardField.ActivityVersion:
                {
                    sortClause = " JOB_HISTORY.VERSION ";
                    break;
                }

                case ActivityStandardField.JobState:
                {
                    sortClause = "  JOB.STATE  ";
                    break;
                }

                case ActivityStandardField.JobCustomData:
                {
                    sortClause = " JOB.CUST_DATA ";
                    break;
                }

                case ActivityStandardField.CaseName:
                {
                    sortClause = " CASE_INSTANCE.CASE_REFERENCE ";
                    break;
                }
                case ActivityStandardField.ActivityType:
                {
                    sortClause = " JOB_HISTORY.ACTIVITY_TYPE ";
                    break;
                }
                // Both pending time fields sort on the stored seconds count for completed items.
                case ActivityStandardField.ActivityPendingTime:
                case ActivityStandardField.SortablePendingTime:
                {
                    sortClause = " JOB_HISTORY.TIME_PENDING_IN_SECS ";
                    break;
                }
                case ActivityStandardField.TimeSpent:
                {
                    sortClause = " JOB_HISTORY.TIME_SPENT_IN_SECONDS ";
                    break;
                }
                case ActivityStandardField.WorkQueue:
                {
                    if (workQueueDefinition != null &&
                        (!string.IsNullOrEmpty(workQueueDefinition.Name) || !string.IsNullOrEmpty(workQueueDefinition.Id)))
                    {
                        IWorkQueueDefinitionRepository workQueueDefinitionRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();
                        WorkQueueDefinitionField wqDefinitionField = new WorkQueueDefinitionField();
                        wqDefinitionField.Name = metaDataFieldName;

                        // Retrieves the position and field type of the sorting field in the definition.
                        wqDefinitionField = workQueueDefinitionRepository.GetPositionAndTypeForFieldInDefinition(workQueueDefinition.Identity, wqDefinitionField);

                        // Completed work queue sorts still read LIVE_WORK_QUEUE_DEFINITION, built
                        // the same way as in GetColumnName, so that table must be joined in the
                        // completed query.
                        sortClause = " LIVE_WORK_QUEUE_DEFINITION.FIELD" + wqDefinitionField.Position.ToString() + "VALUE ";

                        WorkQueueDefinitionSqlGenerator generator = new WorkQueueDefinitionSqlGenerator();
                        sortClause = generator.GetWorkQueueFieldOrderBy(wqDefinitionField, sortClause);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.IWQInvalidworkQueueDefinition);
                    }
                    break;
                }
            }

            return sortClause;
        }

        /// <summary>
        /// Archived mapping over FINISHED_JOB_HISTORY, FINISHED_JOB and FINISHED_CASE_INSTANCE.
        /// Unlike the completed mapping, CompletedUserName reads the resource name stored on the
        /// history row and AssignedUserName is not wrapped in ISNULL.
        /// </summary>
        private static string GetArchivedColumnName(ActivityStandardField sortField, string metaDataFieldName, WorkQueueDefinition workQueueDefinition)
        {
            string sortClause = string.Empty;

            switch (sortField)
            {
                case ActivityStandardField.WorkType:
                    {
                        sortClause = " FINISHED_JOB_HISTORY.NODE_NAME ";
                        break;
                    }

                case ActivityStandardField.ProcessName:
                    {
                        sortClause = " FINISHED_JOB_HISTORY.PROCESS_NAME ";
                        break;
                    }

                case ActivityStandardField.DueDate:
                    {
                        sortClause = " FINISHED_JOB_HISTORY.DUE_DATE ";
                        break;
                    }

                case ActivityStandardField.FormattedDate:
                    {
                        sortClause = " FINISHED_JOB_HISTORY.SET_TIME ";
                        break;
                    }

                case ActivityStandardField.MachineName:
                    {
                        sortClause = " MACHINE_NAME ";
                        break;
                    }

                case ActivityStandardField.AssignedUserName:
                    {
                        sortClause = " AW_RESOURCE.RESOURCE_NAME ";
                        break;
                    }

                case ActivityStandardField.CompletedUserName:
                    {
                        sortClause = " FINISHED_JOB_HISTORY.RESOURCE_NAME ";
                        break;
                    }
                case ActivityStandardField.JobId:
                    {
                        sortClause = " FINISHED_JOB_HISTORY.JOB_ID ";
                        break;
                    }

                case ActivityStandardField.ActivityVersion:
                    {
                        sortClause = " FINISHED_JOB_HISTORY.VERSION ";
                        break;
                    }

                case ActivityStandardField.JobState:
                    {
                        sortClause = "  FINISHED_JOB.STATE  ";
                        break;
                    }

                case ActivityStandardField.JobCustomData:
                    {
                        sortClause = " FINISHED_JOB.CUST_DATA ";
                        break;
                    }

                case ActivityStandardField.CaseName:
                    {
                        sortClause = " FINISHED_CASE_INSTANCE.CASE_REFERENCE ";
                        break;
                    }
                case ActivityStandardField.ActivityType:
                    {
                        sortClause = " FINISHED_JOB_HISTORY.ACTIVITY_TYPE ";
                        break;
                    }
                case ActivityStandardField.ActivityPendingTime:
                case ActivityStandardField.SortablePendingTime:
                    {
                        sortClause = " FINISHED_JOB_HISTORY.TIME_PENDING_IN_SECS ";
                        break;
                    }
                case ActivityStandardField.TimeSpent:
                    {
                        sortClause = " FINISHED_JOB_HISTORY.TIME_SPENT_IN_SECONDS ";
                        break;
                    }
                case ActivityStandardField.WorkQueue:
                    {
                        if (workQueueDefinition != null &&
                            (!string.IsNullOrEmpty(workQueueDefinition.Name) || !string.IsNullOrEmpty(workQueueDefinition.Id)))
                        {
                            IWorkQueueDefinitionRepository workQueueDefinitionRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();
                            WorkQueueDefinitionField wqDefinitionField = new WorkQueueDefinitionField();
                            wqDefinitionField.Name = metaDataFieldName;

                            // Retrieves the position and field type of the sorting field in the definition.
                            wqDefinitionField = workQueueDefinitionRepository.GetPositionAndTypeForFieldInDefinition(workQueueDefinition.Identity, wqDefinitionField);

                            // Archived work queue fields come from FINISHED_JOB_META_DATA at the
                            // position the repository returns.
                            sortClause = " FINISHED_JOB_META_DATA.FIELD" + wqDefinitionField.Position.ToString() + "VALUE ";

                            WorkQueueDefinitionSqlGenerator generator = new WorkQueueDefinitionSqlGenerator();
                            sortClause = generator.GetWorkQueueFieldOrderBy(wqDefinitionField, sortClause);
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.IWQInvalidworkQueueDefinition);
                        }
                        break;
                    }
            }

            return sortClause;
        }

        /// <summary>
        /// Default live order: priority, due date, pending time when the setting is SetPriority or
        /// SortPriority, otherwise due date, priority, pending time. With worktype attributes and
        /// SortPriority the result is ' ORDER BY  LIVE_ACTIVITY.PRIORITY, LIVE_ACTIVITY.DUE_DATE
        /// ASC,LIVE_ACTIVITY.PENDING_TIME ASC'.
        /// </summary>
        private static string GetDefaultOrderByClause(JobActivityFilter activityFilter)
        {
            string orderBy;
            // The first key has no explicit direction, so it sorts ascending by SQL default; the
            // other two state ASC.
            string[] sortDirections = new string[] { string.Empty, "ASC", "ASC" };
            bool usePrioritySetting = activityFilter != null && (activityFilter.UsePrioritySetting == UsePrioritySetting.SetPriority || activityFilter.UsePrioritySetting == UsePrioritySetting.SortPriority);

            if (usePrioritySetting)
            {
                orderBy = GetOrderByClause(activityFilter, sortDirections, usePrioritySetting, GeneratorClause.Priority, GeneratorClause.DueDate, GeneratorClause.PendingTime);
            }
            else
            {
                // Passes true so priority still appears as the second key when the filter does not
                // use priority.
                orderBy = GetOrderByClause(activityFilter, sortDirections, true, GeneratorClause.DueDate, GeneratorClause.Priority, GeneratorClause.PendingTime);
            }

            return orderBy;
        }

        /// <summary>
        /// Returns the generated sql filter if the pending time filter is set to less than the specified filter
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <param name="currentTime">The current time.</param>
        /// <param name="adjustedTime">The adjusted Time.</param>
        /// <returns>The Generated Filter</returns>
        private static string GetLessThanFilterSql(JobActivityFilter activityFilter, DateTime currentTime, DateTime adjustedTime)
        {
            // Writes two bounds through GetFilterSql by setting StartPendingTime before each call:
            // first PENDING_TIME >= adjustedTime, then PENDING_TIME <= currentTime.
            string filterSql = string.Empty;
            activityFilter.StartPendingTime = adjustedTime;
            filterSql = GetFilterSql(activityFilter, GeneratorClause.PendingTime, ">=", "AND", string.Empty, string.Empty);

            // The property is left holding currentTime afterwards; CreatePendingTimeFilter
            // restores the caller's value.
            activityFilter.StartPendingTime = currentTime;
            filterSql += GetFilterSql(activityFilter, GeneratorClause.PendingTime, "<=", "AND", string.Empty, string.Empty);

            return filterSql;
        }

        /// <summary>
        /// Returns the generated sql filter if the pending time filter is set to greater than the specified filter
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <param name="adjustedTime">The adjusted time.</param>
        /// <returns>the generated filter</returns>
        private static string GetMoreThanFilterSql(JobActivityFilter activityFilter, DateTime adjustedTime)
        {
            // A single bound PENDING_TIME <= adjustedTime keeps activities pending at least the
            // span; at 10:00 with five minutes, PENDING_TIME at or before 09:55.
            string filterSql = string.Empty;
            activityFilter.StartPendingTime = adjustedTime;
            filterSql = GetFilterSql(activityFilter, GeneratorClause.PendingTime, "<=", "AND", string.Empty, string.Empty);

            return filterSql;
        }

        /// <summary>
        /// Generates the paging clause.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <param name="performDefaultSort">If set to <c>true</c> [perform default sort].</param>
        /// <param name="clauses">The clauses.</param>
        /// <returns>paging clause string</returns>
        private static string GeneratePagingClause(JobActivityFilter activityFilter, bool performDefaultSort, List<GeneratorClause> clauses)
        {
            // Builds a keyset paging condition from the listed keys and, when performDefaultSort
            // is set, the ORDER BY from activityFilter.SortOrder, which must already be set, as
            // GeneratePageClauseSql does. Forward pages use >=, > and ASC; backward pages use <=,
            // < and DESC.
            List<string> sortDirections;
            StringBuilder pagingClause = new StringBuilder();
            
            string nextSortOperator = activityFilter.PageDirection == PageDirection.Next ? ">=" : "<=";
            string prevSortOperator = activityFilter.PageDirection == PageDirection.Next ? ">" : "<";
            string sortDirection  = activityFilter.PageDirection == PageDirection.Next ? "ASC" : "DESC";

            // generate where clause for page direction
            switch (clauses.Count)
            {
                // Three keys give ' AND (( k0 = v0 AND k1 >= v1 AND k2 > v2 ) OR k0 > v0 )'
                // forward: rows equal on the first key are tested on the later keys, and rows past
                // the first key pass outright.
                case 3:
                    pagingClause.Append(GetFilterSql(activityFilter, clauses[0], "=", "AND", "((", string.Empty));
                    pagingClause.Append(GetFilterSql(activityFilter, clauses[1], nextSortOperator, "AND", string.Empty, string.Empty));
                    pagingClause.Append(GetFilterSql(activityFilter, clauses[2], prevSortOperator, "AND", string.Empty, ")"));
                    pagingClause.Append(GetFilterSql(activityFilter, clauses[0], prevSortOperator, "OR", string.Empty, ")"));
                    break;
                // Two keys give ' AND (( k0 = v0 AND k1 > v1 ) OR k0 > v0 )' forward, with < in
                // place of > backward.
                case 2:
                    pagingClause.Append(GetFilterSql(activityFilter, clauses[0], "=", "AND", "((", string.Empty));
                    pagingClause.Append(GetFilterSql(activityFilter, clauses[1], prevSortOperator, "AND", string.Empty, ")"));
                    pagingClause.Append(GetFilterSql(activityFilter, clauses[0], prevSortOperator, "OR", string.Empty, ")"));
                    break;
                case 1: // Only one page clause.
                    // Gives ' AND ( k0 > v0 )' forward; an empty key list writes no condition at
                    // all, which GeneratePageClauseSql uses when no start value bounds the page.
                    pagingClause.Append(GetFilterSql(activityFilter, clauses[0], prevSortOperator, "AND", "(", ")"));
                    break;
            }

            // Every ORDER BY key gets the page's direction, and passing true keeps priority in the
            // order.
            if (performDefaultSort && activityFilter.SortOrder.Count > 0)
            {
                sortDirections = new List<string>();

                activityFilter.SortOrder.ForEach(x => sortDirections.Add(sortDirection));

                pagingClause.Append(GetOrderByClause(activityFilter, sortDirections.ToArray(), true, activityFilter.SortOrder.ToArray()));
            }

            return pagingClause.ToString();
        }

        /// <summary>
        /// Creates sort columns to co-relate with the work queue item selected columns and order by.
        /// </summary>
        /// <param name="selectColumns">The select columns.</param>
        /// <param name="activityFilter">The activity filter.</param>
        /// <param name="addSortOrder">Add the sortOrder</param>
        /// <returns>Return the custom sort columns or order by clause for IWQ</returns>
        private static string GetCustomQuery(StringBuilder selectColumns, JobActivityFilter activityFilter, bool addSortOrder)
        {
            // Shared by the custom ORDER BY and select-column builders: appends columns from the
            // first three sort options to the given builder, adding directions only when
            // addSortOrder is set. Null or empty options return the builder's initial text. JobId
            // then WorkType without directions and with prefix ', ' gives ',  LIVE_ACTIVITY.JOB_ID
            // , LIVE_ACTIVITY.NODE_NAME '.
            if ((activityFilter != null) && (activityFilter.SortOptions != null) && (activityFilter.SortOptions.Count > 0))
            {
                int tempCount = 1;
                // activeCount counts every option, so only the first three positions are
                // considered; tempCount counts non-empty columns, written or duplicate, and
                // decides whether a comma is needed.
                int activeCount = 1;

                foreach (ActivitySortOptions sortInfo in activityFilter.SortOptions)
                {
                    if (activeCount > 3 || (sortInfo.ActivityField == null))
                    {
                        activeCount++;
                        continue;
                    }
                    // An invalid field among the first three throws IWQInvalidSortField instead of
                    // being skipped.
                    if (IsValidSortField(sortInfo.ActivityField.FieldType, activityFilter.IsSystemQuery) == false)
                    {
                        throw ExceptionHandler.CreateUserException( ErrorCode.IWQInvalidSortField );
                    }

                    // For WorkQueue fields this call reaches the work queue definition repository,
                    // so building the clause can involve a database lookup.
                    string colName = GetColumnName( sortInfo.ActivityField.FieldType, sortInfo.ActivityField.MetaDataFieldName, activityFilter.WorkQueueDefinition, sortInfo, addSortOrder, activityFilter );

                    // If AssignedResourceFilter equals dynamic dropdown or text based on resource caret sort order is dropped as the column name does not 
                    // have corresponding sqlalias in the query, table joins are also dropped for this query.
                    if (sortInfo.ActivityField.FieldType == ActivityStandardField.AssignedUserName)
                    {
                        if ((activityFilter.AssignedResourceFilter == DynamicResourceFilterType.DynamicDropDown || activityFilter.AssignedResourceFilter == DynamicResourceFilterType.DynamicText || activityFilter.AssignedResourceFilter == DynamicResourceFilterType.DynamicDropDownBasedOnResource || activityFilter.AssignedResourceFilter == DynamicResourceFilterType.DynamicTextBasedOnResource))
                        {
                            // An emptied column is never appended, because Contains finds an empty
                            // string, and it does not advance tempCount, so no stray comma follows
                            // it.
                            colName = string.Empty;

                            // Order by clause cannot be empty for the main query.
                            if (activityFilter.SortOptions.Count == 1)
                            {
                                // When the resource column is the only option, even the ' ORDER BY
                                // ' or ', ' prefix is dropped and an empty string is returned.
                                return string.Empty;
                            }
                        }
                    }
                    // A substring test over all text so far, prefix included, skips a column
                    // already present, such as the same SLA expansion requested twice.
                    if (selectColumns.ToString().Contains(colName) == false)
                    {
                        if ((tempCount > 1) && (tempCount <= activityFilter.SortOptions.Count))
                        {
                            selectColumns.Append(",");
                        }

                        // For the IWQResource filter the assigned user column is set to
                        // AW_RESOURCE.RESOURCE_NAME; this happens after the duplicate check, so
                        // that check used the name from GetColumnName.
                        if (activityFilter != null && activityFilter.AssignedResourceFilter == DynamicResourceFilterType.IWQResource && sortInfo.ActivityField.FieldType == ActivityStandardField.AssignedUserName)
                        {
                            colName = " AW_RESOURCE.RESOURCE_NAME ";
                        }

                        selectColumns.Append(colName);

                        // For service level fields this direction lands after the fourth SLA
                        // column, the only one GetSlaColumnName leaves without one.
                        if (addSortOrder)
                        {
                            selectColumns.Append(sortInfo.SortOrder.GetEnumDescription());
                        }
                    }
                    if (string.IsNullOrEmpty(colName) == false)
                    {
                        tempCount++;
                    }

                    activeCount++;
                }
            }

            return selectColumns.ToString();
        }
        #endregion
    }
}
