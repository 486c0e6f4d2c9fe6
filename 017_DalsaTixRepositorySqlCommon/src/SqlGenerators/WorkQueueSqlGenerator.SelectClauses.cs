/*
 * Builds the SELECT-clause text for work queue queries as plain strings, either as a row listing
 * or as a single aggregate over live, completed or archived activities.
 * GenerateWorkQueueCompletedSelect and GenerateWorkQueueArchivedSelect choose among three shapes
 * from the filter: a TOP row listing, an aggregate over history rows, or an aggregate over live
 * activities. The aggregate shapes come from the two BuildAggregateType methods, which both
 * resolve their column through GetDBColumnName. Optional columns are added as fragments that each
 * begin with a comma, so they can follow the fixed column list in any order. The filter and the
 * instance fields resourceSkill, workQueueDefinitionSqlGenerator and
 * mainActivitySummarySqlGenerator decide which fragments appear.
 */
#region Using Directives

using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Integration.Model;

#endregion Using Directives

namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
  /// <summary>
  /// Responsible for building SQL query for WorkQueues
  /// </summary>
  public partial class WorkQueueSqlGenerator
  {
    /// <summary>
    /// Writes the opening of a two-level aggregate for live activities: an outer aggregate over the
    /// alias UniqueActivities, and the start of an inner SELECT that is left with its parenthesis
    /// open. Whatever text is appended next must complete the inner query and close it under that
    /// alias. For a metadata field at position 3 with Sum, the text is "SELECT
    /// SUM(UniqueActivities.WQFIELD) AS FIELD3VALUE FROM (SELECT SUM(CAST(FIELD3VALUE AS DECIMAL))
    /// AS WQFIELD ".
    /// </summary>
    private void BuildAggregateTypeForUniqueLiveActivities(JobActivityFilter activityFilter, StringBuilder workQueueSelect)
    {
      // Only Sum, Average, Max and Min are handled here. Any other AggregateFunction, including
      // Count, falls through and appends nothing, which is why both callers route Count to their
      // own COUNT text first.
      switch (activityFilter.AggregateType)
      {
        case AggregateFunction.Sum:
          {
            string dbColumnName = GetDBColumnName(activityFilter);
            if (activityFilter.AggregateStandardField == ActivityStandardField.MetadataField)
            {
              workQueueSelect.Append("SELECT SUM(UniqueActivities.WQFIELD) AS FIELD" + dbColumnName + "VALUE FROM (SELECT SUM(CAST(FIELD" + dbColumnName + "VALUE AS DECIMAL)) AS WQFIELD ");
            }
            else
            {
              // For a standard field, the inner query selects the raw column and the outer query
              // aggregates it under the same name. For WaitTime with Sum this gives "SELECT
              // SUM(UniqueActivities.TIME_PENDING_IN_SECS) AS TIME_PENDING_IN_SECS FROM (SELECT
              // (LIVE_ACTIVITY.TIME_PENDING_IN_SECS) ".
              workQueueSelect.Append("SELECT SUM(UniqueActivities." + dbColumnName + ") AS " + dbColumnName + " FROM (SELECT (LIVE_ACTIVITY." + dbColumnName + ") ");
            }

            break;
          }
        case AggregateFunction.Average:
          {
            string dbColumnName = GetDBColumnName(activityFilter);
            if (activityFilter.AggregateStandardField == ActivityStandardField.MetadataField)
            {
              workQueueSelect.Append("SELECT AVG(UniqueActivities.WQFIELD) AS FIELD" + dbColumnName + "VALUE FROM (SELECT AVG(CAST(FIELD" + dbColumnName + "VALUE AS DECIMAL)) AS WQFIELD ");
            }
            else
            {
              workQueueSelect.Append("SELECT AVG(UniqueActivities." + dbColumnName + ") AS " + dbColumnName + " FROM (SELECT (LIVE_ACTIVITY." + dbColumnName + ") ");
            }

            break;
          }

        case AggregateFunction.Max:
          {
            string dbColumnName = GetDBColumnName(activityFilter);
            if (activityFilter.AggregateStandardField == ActivityStandardField.MetadataField)
            {
              workQueueSelect.Append("SELECT MAX(UniqueActivities.WQFIELD) AS FIELD" + dbColumnName + "VALUE FROM (SELECT MAX(CAST(FIELD" + dbColumnName + "VALUE AS DECIMAL)) AS WQFIELD ");
            }
            else
            {
              workQueueSelect.Append("SELECT MAX(UniqueActivities." + dbColumnName + ") AS " + dbColumnName + " FROM (SELECT (LIVE_ACTIVITY." + dbColumnName + ") ");
            }

            break;
          }

        case AggregateFunction.Min:
          {
            string dbColumnName = GetDBColumnName(activityFilter);
            if (activityFilter.AggregateStandardField == ActivityStandardField.MetadataField)
            {
              workQueueSelect.Append("SELECT MIN(UniqueActivities.WQFIELD) AS FIELD" + dbColumnName + "VALUE FROM (SELECT MIN(CAST(FIELD" + dbColumnName + "VALUE AS DECIMAL)) AS WQFIELD ");
            }
            else
            {
              workQueueSelect.Append("SELECT MIN(UniqueActivities." + dbColumnName + ") AS " + dbColumnName + " FROM (SELECT (LIVE_ACTIVITY." + dbColumnName + ") ");
            }

            break;
          }
      }
    }

    /// <summary>
    /// Writes a single-level aggregate over history rows. tableName must carry its own trailing
    /// dot, because it is joined directly to the column name: "JOB_HISTORY." with PageCount and Max
    /// gives "SELECT MAX(JOB_HISTORY.PAGE_COUNT) ". As in the live version, Count and any other
    /// unlisted function append nothing.
    /// </summary>
    private void BuildAggregateTypeForHistoricalActivities(JobActivityFilter activityFilter, StringBuilder workQueueSelect, string tableName)
    {
      switch (activityFilter.AggregateType)
      {
        case AggregateFunction.Sum:
          {
            string dbColumnName = GetDBColumnName(activityFilter);
            if (activityFilter.AggregateStandardField == ActivityStandardField.MetadataField)
            {
              // Metadata values are cast to DECIMAL before aggregating, and this branch does not
              // use tableName. For position 7 with Sum the text is "SELECT SUM(CAST(FIELD7VALUE AS
              // DECIMAL)) ", so the column name is left unqualified.
              workQueueSelect.Append("SELECT SUM(CAST(FIELD" + dbColumnName + "VALUE AS DECIMAL)) ");
            }
            else
            {
              workQueueSelect.Append("SELECT SUM(" + tableName + dbColumnName + ") ");
            }

            break;
          }

        case AggregateFunction.Average:
          {
            string dbColumnName = GetDBColumnName(activityFilter);
            if (activityFilter.AggregateStandardField == ActivityStandardField.MetadataField)
            {
              workQueueSelect.Append("SELECT AVG(CAST(FIELD" + dbColumnName + "VALUE AS DECIMAL)) ");
            }
            else
            {
              workQueueSelect.Append("SELECT AVG(" + tableName + dbColumnName + ") ");
            }

            break;
          }

        case AggregateFunction.Max:
          {
            string dbColumnName = GetDBColumnName(activityFilter);
            if (activityFilter.AggregateStandardField == ActivityStandardField.MetadataField)
            {
              workQueueSelect.Append("SELECT MAX(CAST(FIELD" + dbColumnName + "VALUE AS DECIMAL)) ");
            }
            else
            {
              workQueueSelect.Append("SELECT MAX(" + tableName + dbColumnName + ") ");
            }

            break;
          }

        case AggregateFunction.Min:
          {
            string dbColumnName = GetDBColumnName(activityFilter);
            if (activityFilter.AggregateStandardField == ActivityStandardField.MetadataField)
            {
              workQueueSelect.Append("SELECT MIN(CAST(FIELD" + dbColumnName + "VALUE AS DECIMAL)) ");
            }
            else
            {
              workQueueSelect.Append("SELECT MIN(" + tableName + dbColumnName + ") ");
            }

            break;
          }
      }
    }

    /// <summary>
    /// Maps the filter's AggregateStandardField to the column text used by both aggregate builders.
    /// Standard fields map to fixed column names. A metadata field maps to its numeric position in
    /// the work queue definition, which the callers wrap as FIELD{n}VALUE.
    /// </summary>
    private string GetDBColumnName(JobActivityFilter activityFilter)
    {
      string dbColumnName = string.Empty;
      switch (activityFilter.AggregateStandardField)
      {
        case ActivityStandardField.WaitTime:
          dbColumnName = "TIME_PENDING_IN_SECS";
          break;
        case ActivityStandardField.WorkingTime:
          dbColumnName = "TIME_SPENT_IN_SECONDS";
          break;
        case ActivityStandardField.DocumentCount:
          dbColumnName = "DOCUMENT_COUNT";
          break;
        case ActivityStandardField.PageCount:
          dbColumnName = "PAGE_COUNT";
          break;
        case ActivityStandardField.MetadataField:
          // A new WorkQueueDefinitionSqlGenerator is built on each call just to search the
          // definition's Fields by name. The search is given a throwaway field that carries only
          // the name from AggregateMetadataField.
          WorkQueueDefinitionSqlGenerator sqlGenerator = new WorkQueueDefinitionSqlGenerator();
          WorkQueueDefinitionField fieldToSearch = new WorkQueueDefinitionField();
          fieldToSearch.Name = activityFilter.AggregateMetadataField;
          fieldToSearch = sqlGenerator.FindWorkQueueDefinitionFieldUsingName(fieldToSearch, activityFilter.WorkQueueDefinition.Fields);
          if (fieldToSearch == null)
          {
            // A metadata name that is not among WorkQueueDefinition.Fields stops SQL generation
            // with a user exception instead of producing a column reference.
            throw ExceptionHandler.CreateUserException(ErrorCode.AggregateFieldNameDoesnotExistInWQD, null);
          }
          // The position is formatted with the invariant culture, so position 1200 becomes "1200"
          // with no group separator and the column name reads FIELD1200VALUE.
          dbColumnName = fieldToSearch.Position.ToString(CultureInfo.InvariantCulture);
          break;
        // The three working-day and due-date fields, and any field not listed in this switch,
        // leave dbColumnName as the empty string set at the start.
        case ActivityStandardField.WaitTimeInWorkingDays:
          //Not Valid for aggregation when UniqueActivities is required(Is a runtime property).
          break;
        case ActivityStandardField.WorkingTimeInWorkingDays:
          //Not Valid for aggregation when UniqueActivities is required(Is a runtime property).
          break;
        case ActivityStandardField.TimeRemainingToDueDate:
          //Not Valid for aggregation when UniqueActivities is required(Is a runtime property).
          break;
      }
      // The returned value is concatenated straight into SQL text by the callers.
      return dbColumnName;
    }

    /// <summary>
    /// Include additional columns required for custom sorting
    /// </summary>
    /// <param name="activityFilter">The activity filter.</param>
    /// <param name="selectQuery">The select query.</param>
    private void IncludeColumnsForCustomSorting(JobActivityFilter activityFilter, StringBuilder selectQuery)
    {
      // Custom sorting is switched on separately for the two query kinds: the work queue setting
      // governs non-system queries and the workload setting governs system queries.
      if ((GlobalSettings.ServerSettings.ServerEntity.CustomSorting.EnableWorkQueueCustomSorting && !activityFilter.IsSystemQuery) ||
          (GlobalSettings.ServerSettings.ServerEntity.CustomSorting.EnableWorkloadCustomSorting && activityFilter.IsSystemQuery))
      {
        // Only the first sort option is inspected. Its field decides whether extra columns are
        // needed, and a null field or FieldType None adds nothing.
        if (activityFilter.SortOptions != null && (activityFilter.SortOptions.Count > 0) && (activityFilter.SortOptions[0].ActivityField != null) && (activityFilter.SortOptions[0].ActivityField.FieldType != ActivityStandardField.None))
        {
          selectQuery.Append(PriorityDueDatePendingTimeSqlGenerator.GetCustomSelectColumnsForCustomSorting(activityFilter));
        }
      }
    }

    /// <summary>
    /// Generates the work queue completed select.
    /// </summary>
    /// <param name="activityFilter">The activity filter.</param>
    /// <returns></returns>
    private string GenerateWorkQueueCompletedSelect(JobActivityFilter activityFilter)
    {
      StringBuilder selectQuery = new StringBuilder();
      SqlGeneratorResources sqlGeneratorResources = new SqlGeneratorResources();

      // When the filter is not asking for an activity count, the result is a row listing.
      // Otherwise it is a single aggregate, over JOB_HISTORY when CompletedWork is set and over
      // LIVE_ACTIVITY when it is not.
      if (activityFilter == null || (activityFilter != null && !activityFilter.GetQueryActivitiesCount))
      {
        // DISTINCT is used here but not in the archived listing.
        selectQuery.Append("SELECT DISTINCT TOP ");
        selectQuery.Append("NUMBER_OF_ROWS_REQUIRED");
        selectQuery.Append(" JOB_HISTORY.JOB_ID, JOB_HISTORY.PROCESS_ID, JOB_HISTORY.NODE_ID, JOB_HISTORY.SET_TIME, JOB_HISTORY.DUE_DATE, ");

        // Resource information for automatic activities is dropped only when the filter uses the
        // design type and the design node is automatic. This flag is passed on to the resource
        // checks below.
        bool returnResourceInfoForAutomatic = true;
        if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
        {
          returnResourceInfoForAutomatic = false;
        }

        // There are three variants of the fixed column list. The first has no resource columns.
        // The second, for jobs filtered by creating resource, defaults a missing resource to the
        // name 'None' and the type '0'. The third returns AW_RESOURCE columns as stored.
        if (activityFilter != null && sqlGeneratorResources.DoNotReturnResourceData(activityFilter, returnResourceInfoForAutomatic))
        {
          selectQuery.Append(" JOB_HISTORY.EMBEDDED_PROCESS_COUNT, JOB_HISTORY.VERSION, JOB_HISTORY.NODE_NAME, JOB_HISTORY.PROCESS_NAME, JOB_HISTORY.USE_ADV_WORKFLOW_RULES,JOB_HISTORY.TIME_PENDING_IN_SECS,CASE_INSTANCE.CASE_REFERENCE," +
              "JOB_HISTORY.PROCESS_ID, JOB_HISTORY.ACTIVITY_TYPE, JOB_HISTORY.DESIGN_TIME_TYPE, JOB_HISTORY.COMPLETED_BY_DA, JOB_HISTORY.TARGET_TIME_IN_SECONDS, JOB_HISTORY.DOCUMENT_COUNT, JOB_HISTORY.PAGE_COUNT");
        }
        else if (activityFilter != null && activityFilter.CompletedResourceFilter == DynamicResourceFilterType.ResourceCreatedTheJob)
        {
          // The ISNULL defaults keep RESOURCE_NAME and RESOURCE_TYPE non-null when the job-creator
          // resource row is absent, while keeping the same column aliases as the plain variant.
          selectQuery.Append(@" JOB_HISTORY.EMBEDDED_PROCESS_COUNT, JOB_HISTORY.VERSION, JOB_HISTORY.NODE_NAME, JOB_HISTORY.PROCESS_NAME, JOB.SCORE,
                                      ISNULL(AW_RESOURCE.RESOURCE_NAME, 'None') 'RESOURCE_NAME', ISNULL(AW_RESOURCE.RESOURCE_TYPE, '0') 'RESOURCE_TYPE', JOB_HISTORY.USE_ADV_WORKFLOW_RULES,JOB_HISTORY.TIME_PENDING_IN_SECS,CASE_INSTANCE.CASE_REFERENCE," +
                                     "JOB_HISTORY.PROCESS_ID, JOB_HISTORY.ACTIVITY_TYPE, JOB_HISTORY.DESIGN_TIME_TYPE, JOB_HISTORY.COMPLETED_BY_DA, JOB_HISTORY.TARGET_TIME_IN_SECONDS, JOB_HISTORY.DOCUMENT_COUNT, JOB_HISTORY.PAGE_COUNT");
        }
        else
        {
          selectQuery.Append(@" JOB_HISTORY.EMBEDDED_PROCESS_COUNT, JOB_HISTORY.VERSION, JOB_HISTORY.NODE_NAME,  JOB_HISTORY.PROCESS_NAME, JOB.SCORE,
                               AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.RESOURCE_TYPE, JOB_HISTORY.USE_ADV_WORKFLOW_RULES,JOB_HISTORY.TIME_PENDING_IN_SECS,CASE_INSTANCE.CASE_REFERENCE," +
                               "JOB_HISTORY.PROCESS_ID, JOB_HISTORY.ACTIVITY_TYPE, JOB_HISTORY.DESIGN_TIME_TYPE, JOB_HISTORY.COMPLETED_BY_DA, JOB_HISTORY.TARGET_TIME_IN_SECONDS, JOB_HISTORY.DOCUMENT_COUNT, JOB_HISTORY.PAGE_COUNT");
        }

        if (activityFilter != null)
        {
          // Every column list above ends without a trailing comma, and every additional fragment
          // begins with one, so the two join into valid SQL.
          selectQuery.Append(this.GetAdditionalColumnInWorkQueueSelect(activityFilter));
        }

        // Adds RESOURCE_NAME after the optional columns for automatic-only results, even when the
        // resource variant above already selected that column.
        if (activityFilter != null && activityFilter.ReturnOnlyAutomatic)
        {
          selectQuery.Append(", AW_RESOURCE.RESOURCE_NAME ");
        }
      }
      else if (activityFilter != null && activityFilter.CompletedWork)
      {
        if (activityFilter.AggregateType == AggregateFunction.Count)
        {
          // Completed history rows are counted by the distinct concatenation of job, node,
          // embedded process count and set time, with the set time turned to text by
          // DatabaseAccessor. Two history rows therefore count once only when all four parts
          // match.
          selectQuery.Append("SELECT COUNT (DISTINCT concat(JOB_HISTORY.JOB_ID, JOB_HISTORY.NODE_ID, JOB_HISTORY.EMBEDDED_PROCESS_COUNT, " + DatabaseAccessor.ConvertDateTimeToString("JOB_HISTORY.SET_TIME") + "))");
        }
        else
        {
          this.BuildAggregateTypeForHistoricalActivities(activityFilter, selectQuery, "JOB_HISTORY.");
        }
      }
      else
      {
        // Live activities are counted by distinct UNIQUE_ID. Any other aggregate goes through the
        // two-level UniqueActivities form.
        if (activityFilter.AggregateType == AggregateFunction.Count)
        {
          selectQuery.Append("SELECT COUNT(DISTINCT LIVE_ACTIVITY.UNIQUE_ID) ");
        }
        else
        {
          this.BuildAggregateTypeForUniqueLiveActivities(activityFilter, selectQuery);
        }
      }

      return selectQuery.ToString();
    }

    /// <summary>
    /// Generates the work queue archived select.
    /// </summary>
    /// <param name="activityFilter">The activity filter.</param>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "The complexity is necessary for the required functionality.")]
    private string GenerateWorkQueueArchivedSelect(JobActivityFilter activityFilter)
    {
      // Mirrors the completed select but reads the FINISHED_ tables and adds its optional columns
      // inline instead of calling GetAdditionalColumnInWorkQueueSelect. Resource names come from
      // FINISHED_JOB_HISTORY.RESOURCE_NAME rather than AW_RESOURCE.
      StringBuilder archivedSelectQuery = new StringBuilder();
      SqlGeneratorResources sqlGeneratorResources = new SqlGeneratorResources();

      if (activityFilter == null || (activityFilter != null && !activityFilter.GetQueryActivitiesCount))
      {
        // Unlike the completed listing, this one has no DISTINCT.
        archivedSelectQuery.Append("SELECT TOP ");
        archivedSelectQuery.Append("NUMBER_OF_ROWS_REQUIRED");
        archivedSelectQuery.Append(" FINISHED_JOB_HISTORY.JOB_ID, FINISHED_JOB_HISTORY.PROCESS_ID, FINISHED_JOB_HISTORY.NODE_ID, FINISHED_JOB_HISTORY.SET_TIME, FINISHED_JOB_HISTORY.DUE_DATE, ");

        bool returnResourceInfoForAutomatic = true;
        if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
        {
          returnResourceInfoForAutomatic = false;
        }

        if (activityFilter != null && sqlGeneratorResources.DoNotReturnResourceData(activityFilter, returnResourceInfoForAutomatic))
        {
          archivedSelectQuery.Append(" FINISHED_JOB_HISTORY.EMBEDDED_PROCESS_COUNT, FINISHED_JOB_HISTORY.VERSION, FINISHED_JOB_HISTORY.NODE_NAME, FINISHED_JOB_HISTORY.PROCESS_NAME, FINISHED_JOB_HISTORY.TIME_PENDING_IN_SECS,FINISHED_CASE_INSTANCE.CASE_REFERENCE," +
              "FINISHED_JOB_HISTORY.PROCESS_ID, FINISHED_JOB_HISTORY.ACTIVITY_TYPE, FINISHED_JOB_HISTORY.DESIGN_TIME_TYPE, FINISHED_JOB_HISTORY.COMPLETED_BY_DA, FINISHED_JOB_HISTORY.TARGET_TIME_IN_SECONDS, FINISHED_JOB_HISTORY.DOCUMENT_COUNT, FINISHED_JOB_HISTORY.PAGE_COUNT");
        }
        else if (activityFilter != null && activityFilter.CompletedResourceFilter == DynamicResourceFilterType.ResourceCreatedTheJob)
        {
          // Only RESOURCE_NAME is defaulted to 'None' here. No resource type column is selected in
          // any archived variant.
          archivedSelectQuery.Append(@" FINISHED_JOB_HISTORY.EMBEDDED_PROCESS_COUNT, FINISHED_JOB_HISTORY.VERSION, FINISHED_JOB_HISTORY.NODE_NAME,  FINISHED_JOB_HISTORY.PROCESS_NAME,FINISHED_JOB_HISTORY.TIME_PENDING_IN_SECS,FINISHED_JOB.SCORE,
                                      ISNULL(FINISHED_JOB_HISTORY.RESOURCE_NAME, 'None') 'RESOURCE_NAME',FINISHED_CASE_INSTANCE.CASE_REFERENCE," +
                                     "FINISHED_JOB_HISTORY.PROCESS_ID, FINISHED_JOB_HISTORY.ACTIVITY_TYPE, FINISHED_JOB_HISTORY.DESIGN_TIME_TYPE, FINISHED_JOB_HISTORY.COMPLETED_BY_DA, FINISHED_JOB_HISTORY.TARGET_TIME_IN_SECONDS,FINISHED_JOB_HISTORY.DOCUMENT_COUNT, FINISHED_JOB_HISTORY.PAGE_COUNT");
        }
        else
        {
          archivedSelectQuery.Append(@" FINISHED_JOB_HISTORY.EMBEDDED_PROCESS_COUNT, FINISHED_JOB_HISTORY.VERSION, FINISHED_JOB_HISTORY.NODE_NAME, FINISHED_JOB_HISTORY.PROCESS_NAME,FINISHED_JOB_HISTORY.TIME_PENDING_IN_SECS,FINISHED_JOB.SCORE,
                                      FINISHED_JOB_HISTORY.RESOURCE_NAME,FINISHED_CASE_INSTANCE.CASE_REFERENCE," +
                                     "FINISHED_JOB_HISTORY.PROCESS_ID, FINISHED_JOB_HISTORY.ACTIVITY_TYPE, FINISHED_JOB_HISTORY.DESIGN_TIME_TYPE, FINISHED_JOB_HISTORY.COMPLETED_BY_DA, FINISHED_JOB_HISTORY.TARGET_TIME_IN_SECONDS, FINISHED_JOB_HISTORY.DOCUMENT_COUNT, FINISHED_JOB_HISTORY.PAGE_COUNT");
        }

        if (activityFilter != null)
        {
          // The optional columns follow the same rules as the completed branch of
          // GetAdditionalColumnInWorkQueueSelect, with FINISHED_JOB and FINISHED_JOB_HISTORY in
          // place of JOB and JOB_HISTORY.
          if (activityFilter.ReturnAdditionalInformation && sqlGeneratorResources.ReturnResourceData(activityFilter, returnResourceInfoForAutomatic, false))
          {
            archivedSelectQuery.Append(", FINISHED_JOB_HISTORY.RESOURCE_ID ");
          }

          if (activityFilter.ReturnJobRag)
          {
            archivedSelectQuery.Append(", FINISHED_JOB.SLA_STATUS2_DATE,FINISHED_JOB.SLA_STATUS3_DATE,FINISHED_JOB.SLA_STATUS4_DATE,FINISHED_JOB.SLA_STATUS5_DATE,FINISHED_JOB.STATE  ");
          }

          // The skill column is added only when the instance's resourceSkill setting is
          // ProcessWorkload, whatever the filter asks.
          if (activityFilter.ReturnResourceProcessSkill && this.resourceSkill == SkillUsage.ProcessWorkload)
          {
            archivedSelectQuery.Append(", SKILL_LEVEL.NAME ");
          }

          if (activityFilter.ReturnActivityExpectedDuration)
          {
            archivedSelectQuery.Append(", FINISHED_JOB_HISTORY.TIME_SPENT_IN_SECONDS ");
          }

          if (activityFilter.ReturnScore)
          {
            archivedSelectQuery.Append(", FINISHED_JOB.SCORE ");
          }

          // When the definition has fields, the number of FIELD columns is bounded through
          // GetMaximumWorkQueueFieldCount using the filter's maximum. With no fields, they are
          // added only when ExtendedWorkQueueAsStandard is set, and then the filter's maximum is
          // used directly.
          short configuredWorkQueueFieldCount = (short)activityFilter.WorkQueueDefinition.Fields.Count;
          if (configuredWorkQueueFieldCount > 0)
          {
            short maxWorkQueueFieldCount = workQueueDefinitionSqlGenerator.GetMaximumWorkQueueFieldCount(configuredWorkQueueFieldCount, activityFilter.MaximumWorkQueueDefinitionFieldCount);
            archivedSelectQuery.Append(workQueueDefinitionSqlGenerator.GetCommaSeparatedFields(maxWorkQueueFieldCount, false));
          }
          else if (activityFilter.ExtendedWorkQueueAsStandard)
          {
            archivedSelectQuery.Append(workQueueDefinitionSqlGenerator.GetCommaSeparatedFields(activityFilter.MaximumWorkQueueDefinitionFieldCount, false));
          }

          // MACHINE_NAME is read from the archived history row itself, and only for completed
          // work.
          if (activityFilter.CompletedWork)
          {
            archivedSelectQuery.Append(", FINISHED_JOB_HISTORY.MACHINE_NAME ");
          }
          if (activityFilter != null && activityFilter.ReturnOnlyAutomatic)
          {
            archivedSelectQuery.Append(", FINISHED_JOB_HISTORY.RESOURCE_NAME ");
          }
        }
      }
      else if (activityFilter != null && activityFilter.CompletedWork)
      {
        if (activityFilter.AggregateType == AggregateFunction.Count)
        {
          // JOB_ID is converted with CONVERT style 2 before concatenation. Note that the key order
          // here puts set time before embedded process count, the reverse of the completed count.
          archivedSelectQuery.Append("SELECT COUNT (DISTINCT concat(CONVERT(VARCHAR(32), FINISHED_JOB_HISTORY.JOB_ID, 2), FINISHED_JOB_HISTORY.NODE_ID, " + DatabaseAccessor.ConvertDateTimeToString("FINISHED_JOB_HISTORY.SET_TIME") + ", FINISHED_JOB_HISTORY.EMBEDDED_PROCESS_COUNT))");
        }
        else
        {
          // The archived aggregate qualifies standard columns with FINISHED_JOB_HISTORY.
          this.BuildAggregateTypeForHistoricalActivities(activityFilter, archivedSelectQuery, "FINISHED_JOB_HISTORY.");
        }
      }
      else
      {
        if (activityFilter.AggregateType == AggregateFunction.Count)
        {
          // This live-activity aggregate is the same as in the completed select.
          archivedSelectQuery.Append("SELECT COUNT(DISTINCT LIVE_ACTIVITY.UNIQUE_ID) ");
        }
        else
        {
          this.BuildAggregateTypeForUniqueLiveActivities(activityFilter, archivedSelectQuery);
        }
      }

      return archivedSelectQuery.ToString();
    }

    /// <summary>
    /// Gets the additional column in work queue select.
    /// </summary>
    /// <param name="activityFilter">The activity filter.</param>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need if here")]
    private string GetAdditionalColumnInWorkQueueSelect(JobActivityFilter activityFilter)
    {
      // Returns only comma-prefixed fragments and never a leading SELECT, so its output can be
      // appended after any base column list. Columns come from JOB_HISTORY for completed work, and
      // from LIVE_ACTIVITY and LIVE_ACTIVITY_RESOURCE for live work.
      SqlGeneratorResources sqlGeneratorResources = new SqlGeneratorResources();
      StringBuilder selectQuery = new StringBuilder();

      if (activityFilter.ReturnCustomData)
      {
        selectQuery.Append(", JOB.CUST_DATA ");
      }

      // Computed with the same rule as in the two select builders, so the resource checks here
      // agree with the base column list.
      bool returnResourceInfoForAutomatic = true;
      if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
      {
        returnResourceInfoForAutomatic = false;
      }

      // For completed work the resource is taken from the history row. For live work it is the
      // assigned resource on LIVE_ACTIVITY_RESOURCE.
      if (activityFilter.CompletedWork)
      {
        if (activityFilter.ReturnAdditionalInformation && sqlGeneratorResources.ReturnResourceData(activityFilter, returnResourceInfoForAutomatic, false))
        {
          selectQuery.Append(", JOB_HISTORY.RESOURCE_ID ");
        }

        if (activityFilter.ReturnJobRag)
        {
          selectQuery.Append(", JOB.SLA_STATUS2_DATE,JOB.SLA_STATUS3_DATE,JOB.SLA_STATUS4_DATE,JOB.SLA_STATUS5_DATE,JOB.STATE  ");
        }

        if (activityFilter.ReturnResourceProcessSkill && this.resourceSkill == SkillUsage.ProcessWorkload)
        {
          selectQuery.Append(", SKILL_LEVEL.NAME ");
        }

        if (activityFilter.ReturnActivityExpectedDuration)
        {
          selectQuery.Append(", JOB_HISTORY.TIME_SPENT_IN_SECONDS ");
        }

        if (activityFilter.ReturnScore)
        {
          selectQuery.Append(", JOB.SCORE ");
        }
      }
      else
      {
        if (activityFilter.ReturnAdditionalInformation && sqlGeneratorResources.ReturnResourceData(activityFilter, returnResourceInfoForAutomatic, false))
        {
          selectQuery.Append(", LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID ");
        }

        // Activity status and activity-level SLA dates exist only in the live branch.
        if (activityFilter.ReturnStatus)
        {
          selectQuery.Append(", LIVE_ACTIVITY.ACTIVITY_STATUS ");
        }

        if (activityFilter.ReturnJobRag)
        {
          selectQuery.Append(", JOB.SLA_STATUS2_DATE,JOB.SLA_STATUS3_DATE,JOB.SLA_STATUS4_DATE,JOB.SLA_STATUS5_DATE,JOB.STATE  ");
        }

        if (activityFilter.ReturnResourceProcessSkill && this.resourceSkill == SkillUsage.ProcessWorkload)
        {
          selectQuery.Append(", SKILL_LEVEL.NAME ");
        }

        if (activityFilter.ReturnActivityExpectedDuration)
        {
          selectQuery.Append(", LIVE_ACTIVITY.EXPECTED_DURATION_IN_SECONDS ");
        }

        if (activityFilter.ReturnActivityRag)
        {
          selectQuery.Append(", LIVE_ACTIVITY.SLA_STATUS2_DATE, LIVE_ACTIVITY.SLA_STATUS3_DATE, LIVE_ACTIVITY.SLA_STATUS4_DATE, LIVE_ACTIVITY.SLA_STATUS5_DATE   ");
        }

        if (activityFilter.ReturnScore)
        {
          selectQuery.Append(", JOB.SCORE ");
        }
      }

      // The same field-count rule as the archived select. GetCommaSeparatedFields is called here
      // without the false second argument used there.
      short configuredWorkQueueFieldCount = (short)activityFilter.WorkQueueDefinition.Fields.Count;
      if (configuredWorkQueueFieldCount > 0)
      {
        short maxWorkQueueFieldCount = workQueueDefinitionSqlGenerator.GetMaximumWorkQueueFieldCount(configuredWorkQueueFieldCount, activityFilter.MaximumWorkQueueDefinitionFieldCount);
        selectQuery.Append(workQueueDefinitionSqlGenerator.GetCommaSeparatedFields(maxWorkQueueFieldCount));
      }
      else if (activityFilter.ExtendedWorkQueueAsStandard)
      {
        selectQuery.Append(workQueueDefinitionSqlGenerator.GetCommaSeparatedFields(activityFilter.MaximumWorkQueueDefinitionFieldCount));
      }

      // SUSPEND_REASON is appended for every filter.
      selectQuery.Append(", JOB.SUSPEND_REASON ");

      if (!activityFilter.CompletedWork)
      {
        // For live work, pending time is computed at query time in whole seconds. For example, a
        // PENDING_TIME of 10:00:00 with GETDATE() at 10:05:30 yields 330.
        selectQuery.Append(", DATEDIFF(SECOND,LIVE_ACTIVITY.PENDING_TIME,GETDATE()) AS TIME_PENDING_CALCULATED");
      }

      // The profile picture column is tied to the same ReturnResourceData check, with the
      // automatic flag worked out above.
      if (sqlGeneratorResources.ReturnResourceData(activityFilter, returnResourceInfoForAutomatic, false))
      {
        selectQuery.Append(", AW_RESOURCE.PROFILE_PICTURE_FILENAME ");
      }

      // Machine names are never selected in a multitenant deployment. Otherwise the source alias
      // depends on whether the main summary generator is set and builds a summary of summaries.
      if (!ApplicationSettings.IsMultitenantDeployment && activityFilter.UseMachineName)
      {
        if (this.mainActivitySummarySqlGenerator != null && this.mainActivitySummarySqlGenerator.AggregateType == AggregateType.SummaryOfSummaries)
        {
          selectQuery.Append(", MC_NAME_UNIQUE.MACHINE_NAME ");
        }
        else
        {
          selectQuery.Append(", MACHINE_NAMES.MACHINE_NAME ");
        }
      }
      // Live results filtered to automatic outcomes get a 'None'-defaulted RESOURCE_NAME together
      // with the AUTOMATIC flag. Completed work never receives these columns.
      if (activityFilter.AssignedResourceFilter == DynamicResourceFilterType.ResultFromAutomatic && !activityFilter.CompletedWork)
      {
        selectQuery.Append(", ISNULL(AW_RESOURCE.RESOURCE_NAME, 'None') 'RESOURCE_NAME' , LIVE_ACTIVITY.AUTOMATIC");
      }

      return selectQuery.ToString();
    }
  }
}
