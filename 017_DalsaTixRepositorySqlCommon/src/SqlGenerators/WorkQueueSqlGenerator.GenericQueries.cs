/*
 * Builds the SQL text for live, completed and archived work-queue queries by appending a select
 * list, a from clause and a where clause, in that order, to one StringBuilder. Each of the three
 * entry methods first records filter-derived state in instance fields (inactiveResource,
 * resourceSkill, securityUsage, resources, activityTypeFilters, useActivityStatus and, on one
 * path, isWorkTypeFieldSpecifiedInSorting), and only then calls the From and Where generators. The
 * select list comes from mainActivitySummarySqlGenerator when that field is set, and otherwise
 * from this class's own select builders. Smaller helpers emit where-clause fragments, adding bound
 * parameters to a shared DatabaseParameterInfoCollection passed by ref, and use a skipAndStatement
 * flag to decide whether a fragment opens with AND.
 */
using System;
using System.Text;
using System.Data;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;

namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    /// <summary>
    /// This is the primary responsibility of the WorkQueueSqlGenerator, to generate the necessary Sql statements to support the WorkQueue.
    /// All code relating to work queue object access will be maintained within this generator.
    /// These objects are implemented in either static or non-static classes.
    /// </summary>
    public partial class WorkQueueSqlGenerator
    {
        /// <summary>
        /// Builds the live work-queue query as select, then GenerateWorkQueueFrom, then
        /// GenerateWorkQueueWhere. The instance fields set before the From and Where calls carry
        /// the resource list, activity type filters and status flag for this call. The where
        /// generator may append to parameters, so the caller must pass the same collection it later
        /// binds to the command.
        /// </summary>
        private string GenerateWorkQueueGenericSql(ResourceIdentity resource, JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters)
        {
            StringBuilder sbSqlCommand = new StringBuilder();

            // The Inactive node status is turned into its Int16 value and written as
            // invariant-culture text, so the digits never depend on the current culture's number
            // formatting.
            inactiveResource = Convert.ToInt16(NodeStatusType.Inactive, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            
            // The resource lookup and the skill and security settings are only worked out when a
            // filter is supplied. With a null filter, the resources, resourceSkill and
            // securityUsage fields keep the values they already held on this instance.
            if (activityFilter != null)
            {
                // Copies the filter's resource-selection settings into a DynamicResourceFilter.
                // Only the live query sets RetrieveAllIndirectSubordinates to true; the completed
                // and archived builders leave it at its default.
                DynamicResourceFilter drf = new DynamicResourceFilter();
                drf.ResourceIdentity = activityFilter.ResourceId;
                drf.LoanResourceIdentity = activityFilter.LoanResource;
                drf.UseCombinedWorkQueue = activityFilter.UseCombinedWorkQueue;
                drf.UseLoanResource = activityFilter.UseLoanResource;
                drf.AssignedResourceFilter = activityFilter.AssignedResourceFilter;
                drf.UseResourceId = activityFilter.UseResourceId;
                drf.RetrieveAllIndirectSubordinates = true;

                // Skill and security filtering is turned off when the filter is restricted to a
                // design node type that is automatic.
                bool useSkillSecurityFlag = true;

                if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
                {
                    useSkillSecurityFlag = false;
                }

                // resourceSkill and securityUsage are only refreshed when the query is not limited
                // to automatic activities and skill and security filtering is still on. In every
                // other case they keep their previous values.
                if (!activityFilter.ReturnOnlyAutomatic && useSkillSecurityFlag)
                {
                    resourceSkill = GetResourceSkill(activityFilter.UseSkillUsage);
                    // GetResourceSecurityFlag returns its argument unchanged, so securityUsage
                    // always ends up equal to UseSkillUsage.
                    securityUsage = GetResourceSecurityFlag(activityFilter.UseSkillUsage);
                }

                // if combined workqueue are assigned manager, should not check skill or security usage
                if (activityFilter.UseCombinedWorkQueue && activityFilter.ResourceId.ResourceType != ResourceType.Manager)
                {
                    // This replaces the AssignedResourceFilter copied above. A Manager's combined
                    // queue keeps the filter's own setting, while any other resource type's
                    // combined queue is widened to AllAssigned.
                    drf.AssignedResourceFilter = DynamicResourceFilterType.AllAssigned;
                }

                // The resource list for this query is computed from the adjusted filter and the
                // requesting resource, and stored in the resources field.
                resources = resourceSqlGenerator.GetDynamicResources(drf, resource);
            }

            // When a summary generator is set, it supplies the select text. Otherwise this class
            // builds the select itself from the filter.
            if (mainActivitySummarySqlGenerator != null)
            {
                // GetCountForAutomatics picks the automatic-count select over the summary
                // generator's normal select.
                if (GetCountForAutomatics(activityFilter))
                {
                    // The machine-name statement is written ahead of the count select only in a
                    // single-tenant deployment, for a system query, and when a machine name is
                    // given.
                    if (!ApplicationSettings.IsMultitenantDeployment && !String.IsNullOrEmpty(activityFilter.MachineName) && activityFilter.IsSystemQuery)
                    {
                        sbSqlCommand.Append(mainActivitySummarySqlGenerator.ConstructMachineNameSqlStatement(activityFilter));
                    }
                    sbSqlCommand.Append(mainActivitySummarySqlGenerator.GenerateAutomaticCountSelectSql());
                }
                else
                {
                    sbSqlCommand.Append(mainActivitySummarySqlGenerator.GenerateSelectSql(activityFilter));
                }

                // These two checks run in this order, so the second one has the last word.
                // Example: a system query with AllAvailableUsers and a machine name is first set
                // to false, then back to true. A non-system query with a machine name stays false.
                if (activityFilter.IsSystemQuery == false || activityFilter.AssignedResourceFilter == DynamicResourceFilterType.AllAvailableUsers || activityFilter.AssignedResourceFilter == DynamicResourceFilterType.UsersFromGroupsWorkbasket)
                {
                    activityFilter.UseMachineName = false;
                }
                if (!String.IsNullOrEmpty(activityFilter.MachineName) && activityFilter.IsSystemQuery == true)
                {
                    activityFilter.UseMachineName = true;
                }
            }
            else
            {
                // This flag is only recomputed on this path. When the summary generator supplies
                // the select, it keeps its earlier value.
                isWorkTypeFieldSpecifiedInSorting = IsWorkTypeFieldSpecifiedInSorting(activityFilter);
                
                sbSqlCommand.Append(this.GenerateWorkQueueSelect(activityFilter));
            }

            // The from clause is appended on both select paths, directly after the select list.
            sbSqlCommand.Append(this.GenerateWorkQueueFrom(activityFilter));

            if (activityFilter != null)
            {
                // isHistory is true only for a completed-work system query.
                bool isHistory = activityFilter.CompletedWork && activityFilter.IsSystemQuery;
                if (!activityFilter.UseActivityDesignType)
                {
                    // Without a design type, the activity type filters are built with
                    // NodeType.Unknown, false and 0 in place of the design-type arguments.
                    activityTypeFilters = CreateActivityTypeFilters(activityFilter.ActivityTypeFilters, true, isHistory, NodeType.Unknown, false, 0);
                }
                else
                {
                    // Only IDPIntegration passes the filter's CustomServiceGroupDesignTimeType.
                    // Every other design type passes 0 in that position.
                    if (activityFilter.ActivityDesignType == NodeType.IDPIntegration)
                    {
                        activityTypeFilters = CreateActivityTypeFilters(activityFilter.ActivityTypeFilters,
                            true, isHistory, activityFilter.ActivityDesignType, activityFilter.UseActivityDesignType,
                            activityFilter.CustomServiceGroupDesignTimeType);
                    }
                    else
                    {
                        activityTypeFilters = CreateActivityTypeFilters(activityFilter.ActivityTypeFilters,
                            true, isHistory, activityFilter.ActivityDesignType, activityFilter.UseActivityDesignType,
                            0);
                    }
                }
            }
            // useActivityStatus is reset to true on every call. It is only cleared further down
            // when a filter is present.
            useActivityStatus = true;
            // The expected text is "(" plus the Int16 value of ActivityStatusType.Complete plus
            // ")", which is the form activityStatuses takes when it lists only that one status.
            string activityStatusType = "(" + Convert.ToInt16(ActivityStatusType.Complete, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + ")";
            if (activityFilter != null)
            {
                // The status condition is switched off when activityStatuses is null or empty, or
                // when it holds exactly that single Complete entry. A list of two or more statuses
                // leaves the flag true.
                if (activityStatuses == activityStatusType ||
                    String.IsNullOrEmpty(activityStatuses))
                {
                    useActivityStatus = false;
                }
            }

            // The where clause is appended last, and it may add entries to parameters.
            sbSqlCommand.Append(GenerateWorkQueueWhere(resource, activityFilter, ref parameters));

            return sbSqlCommand.ToString();
        }

        /// <summary>
        /// Builds the completed-work query with the same order of steps as the live builder, but
        /// uses the Completed select, from, where and activity-type-filter variants. This version
        /// sets no RetrieveAllIndirectSubordinates and does no machine-name handling.
        /// </summary>
        private string GenerateCompletedWorkQueueGenericSql(ResourceIdentity resource, JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters)
        {
            StringBuilder sbSqlCommand = new StringBuilder();

            // The Inactive status is stored as invariant-culture Int16 text, as in the live
            // builder.
            inactiveResource = Convert.ToInt16(NodeStatusType.Inactive, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                        

            if (activityFilter != null)
            {
                DynamicResourceFilter drf = new DynamicResourceFilter();
                drf.ResourceIdentity = activityFilter.ResourceId;
                drf.LoanResourceIdentity = activityFilter.LoanResource;
                drf.UseCombinedWorkQueue = activityFilter.UseCombinedWorkQueue;
                drf.UseLoanResource = activityFilter.UseLoanResource;
                drf.AssignedResourceFilter = activityFilter.AssignedResourceFilter;
                drf.UseResourceId = activityFilter.UseResourceId;

                bool useSkillSecurityFlag = true;

                // Skill and security filtering is skipped for an automatic design node type, the
                // same way as in the live builder.
                if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
                {
                    useSkillSecurityFlag = false;
                }

                if (!activityFilter.ReturnOnlyAutomatic && useSkillSecurityFlag)
                {
                    resourceSkill = GetResourceSkill(activityFilter.UseSkillUsage);
                    securityUsage = GetResourceSecurityFlag(activityFilter.UseSkillUsage);
                }

                // Unlike the live builder, a combined work queue is always widened to AllAssigned
                // here, including for a Manager resource.
                if (activityFilter.UseCombinedWorkQueue)
                {
                    drf.AssignedResourceFilter = DynamicResourceFilterType.AllAssigned;
                }

                resources = resourceSqlGenerator.GetDynamicResources(drf, resource);
            }

            if (mainActivitySummarySqlGenerator != null)
            {
                if (GetCountForAutomatics(activityFilter))
                {
                    // The completed automatic count select receives the filter, while the live and
                    // archived count selects take no arguments.
                    sbSqlCommand.Append(mainActivitySummarySqlGenerator.GenerateCompletedAutomaticCountSelectSql(activityFilter));
                }
                else
                {
                    sbSqlCommand.Append(mainActivitySummarySqlGenerator.GenerateCompletedSelectSql(activityFilter));
                }
            }
            else
            {
                // This flag is only recomputed when this class builds the select itself.
                isWorkTypeFieldSpecifiedInSorting = IsWorkTypeFieldSpecifiedInSorting(activityFilter);
                
                sbSqlCommand.Append(GenerateWorkQueueCompletedSelect(activityFilter));
            }
            sbSqlCommand.Append(this.GenerateCompletedWorkQueueFrom(activityFilter));

            if (activityFilter != null)
            {
                // isHistory is true only for a completed-work system query.
                bool isHistory = activityFilter.CompletedWork && activityFilter.IsSystemQuery;
                if (!activityFilter.UseActivityDesignType)
                {
                    activityTypeFilters = CreateCompletedActivityTypeFilters(activityFilter.ActivityTypeFilters, true, isHistory, NodeType.Unknown, false, 0);
                }
                else
                {
                    // The custom service group design time type is passed only for IDPIntegration;
                    // every other design type passes 0.
                    if (activityFilter.ActivityDesignType == NodeType.IDPIntegration)
                    {
                        activityTypeFilters = CreateCompletedActivityTypeFilters(activityFilter.ActivityTypeFilters,
                            true, isHistory, activityFilter.ActivityDesignType, activityFilter.UseActivityDesignType,
                            activityFilter.CustomServiceGroupDesignTimeType);
                    }
                    else
                    {
                        activityTypeFilters = CreateCompletedActivityTypeFilters(activityFilter.ActivityTypeFilters,
                            true, isHistory, activityFilter.ActivityDesignType, activityFilter.UseActivityDesignType,
                            0);
                    }
                }
            }
            // The status condition starts on and is turned off for an empty list or one that holds
            // only the Complete value.
            useActivityStatus = true;
            string activityStatusType = "(" + Convert.ToInt16(ActivityStatusType.Complete, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + ")";
            if (activityFilter != null)
            {
                if (activityStatuses == activityStatusType ||
                    String.IsNullOrEmpty(activityStatuses))
                {
                    useActivityStatus = false;
                }
            }

            // The completed where clause is appended last and may add parameters.
            sbSqlCommand.Append(GenerateWorkQueueCompletedWhere(resource, activityFilter, ref parameters));

            return sbSqlCommand.ToString();
        }

        /// <summary>
        /// Builds the archived-work query in the same sequence as the completed builder: resources,
        /// select, archived from, archived activity type filters, status flag, archived where. As
        /// there, a combined work queue is always widened to AllAssigned, whatever the resource
        /// type.
        /// </summary>
        private string GenerateArchivedWorkQueueGenericSql(ResourceIdentity resource, JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters)
        {
            StringBuilder sbSqlCommand = new StringBuilder();

            inactiveResource = Convert.ToInt16(NodeStatusType.Inactive, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            if (activityFilter != null)
            {
                DynamicResourceFilter drf = new DynamicResourceFilter();
                drf.ResourceIdentity = activityFilter.ResourceId;
                drf.LoanResourceIdentity = activityFilter.LoanResource;
                drf.UseCombinedWorkQueue = activityFilter.UseCombinedWorkQueue;
                drf.UseLoanResource = activityFilter.UseLoanResource;
                drf.AssignedResourceFilter = activityFilter.AssignedResourceFilter;
                drf.UseResourceId = activityFilter.UseResourceId;

                bool useSkillSecurityFlag = true;

                // Skill and security filtering is off when the filter names an automatic design
                // node type.
                if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
                {
                    useSkillSecurityFlag = false;
                }

                if (!activityFilter.ReturnOnlyAutomatic && useSkillSecurityFlag)
                {
                    resourceSkill = GetResourceSkill(activityFilter.UseSkillUsage);
                    securityUsage = GetResourceSecurityFlag(activityFilter.UseSkillUsage);
                }

                // The override applies to every resource type, including Manager.
                if (activityFilter.UseCombinedWorkQueue)
                {
                    drf.AssignedResourceFilter = DynamicResourceFilterType.AllAssigned;
                }

                resources = resourceSqlGenerator.GetDynamicResources(drf, resource);
            }

            if (mainActivitySummarySqlGenerator != null)
            {
                if (GetCountForAutomatics(activityFilter))
                {
                    // The archived count select takes no filter, so the filter's settings only
                    // reach this query through the from and where clauses.
                    sbSqlCommand.Append(mainActivitySummarySqlGenerator.GenerateArchivedAutomaticCountSelectSql());
                }
                else
                {
                    sbSqlCommand.Append(mainActivitySummarySqlGenerator.GenerateArchivedSelectSql(activityFilter));
                }
            }
            else
            {
                // This flag is only set when the summary generator is absent.
                isWorkTypeFieldSpecifiedInSorting = IsWorkTypeFieldSpecifiedInSorting(activityFilter);
                
                sbSqlCommand.Append(GenerateWorkQueueArchivedSelect(activityFilter));
            }
            sbSqlCommand.Append(this.GenerateArchivedWorkQueueFrom(activityFilter));

            if (activityFilter != null)
            {
                bool isHistory = activityFilter.CompletedWork && activityFilter.IsSystemQuery;
                if (!activityFilter.UseActivityDesignType)
                {
                    activityTypeFilters = CreateArchivedActivityTypeFilters(activityFilter.ActivityTypeFilters, true, isHistory, NodeType.Unknown, false, 0);
                }
                else
                {
                    // Only IDPIntegration forwards CustomServiceGroupDesignTimeType.
                    if (activityFilter.ActivityDesignType == NodeType.IDPIntegration)
                    {
                        activityTypeFilters = CreateArchivedActivityTypeFilters(activityFilter.ActivityTypeFilters,
                            true, isHistory, activityFilter.ActivityDesignType, activityFilter.UseActivityDesignType,
                            activityFilter.CustomServiceGroupDesignTimeType);
                    }
                    else
                    {
                        activityTypeFilters = CreateArchivedActivityTypeFilters(activityFilter.ActivityTypeFilters,
                            true, isHistory, activityFilter.ActivityDesignType, activityFilter.UseActivityDesignType,
                            0);
                    }
                }
            }
            // The same single-Complete-status test as the other builders decides whether the where
            // clause filters on activity status.
            useActivityStatus = true;
            string activityStatusType = "(" + Convert.ToInt16(ActivityStatusType.Complete, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + ")";
            if (activityFilter != null)
            {
                if (activityStatuses == activityStatusType ||
                    String.IsNullOrEmpty(activityStatuses))
                {
                    useActivityStatus = false;
                }
            }

            sbSqlCommand.Append(GenerateWorkQueueArchivedWhere(resource, activityFilter, ref parameters));

            return sbSqlCommand.ToString();
        }

        /// <summary>
        /// Returns true only when three things hold. Custom sorting must be enabled for the
        /// matching query kind: work-queue sorting for non-system queries, workload sorting for
        /// system queries. The first sort option must carry a field other than None. And at least
        /// one sort option must use WorkType. Example: options [field A, WorkType] with A not None
        /// return true, while [None, WorkType] returns false because only the first option is
        /// checked for None. Null or empty SortOptions return false.
        /// </summary>
        private bool IsWorkTypeFieldSpecifiedInSorting(JobActivityFilter activityFilter)
        {
            if (((DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.CustomSorting.EnableWorkQueueCustomSorting && activityFilter.IsSystemQuery == false) ||
                (DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.CustomSorting.EnableWorkloadCustomSorting && activityFilter.IsSystemQuery == true)) &&
                (activityFilter.SortOptions != null && activityFilter.SortOptions.Count > 0 &&
                activityFilter.SortOptions[0].ActivityField != null &&
                activityFilter.SortOptions[0].ActivityField.FieldType != ActivityStandardField.None))
            {
                if (activityFilter.SortOptions.Exists(x => x.ActivityField != null && x.ActivityField.FieldType == ActivityStandardField.WorkType))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The case id is formatted by mainDatabaseAccessor.FormatGuid and written into the SQL as
        /// text rather than bound as a parameter. The fragment always opens with AND.
        /// </summary>
        private string GetGenericCaseWhereClause(string caseId)
        {
           return " AND JOB.ASSOCIATED_CASE_ID = " + mainDatabaseAccessor.FormatGuid(caseId);
        }

        /// <summary>
        /// A null or empty name adds no condition. Otherwise each single quote is doubled,
        /// SQL-literal style, so Bob's becomes 'Bob''s'.
        /// </summary>
        private string GetUseWorkQueueNameSql(string workQueueName)
        {
            string sql = string.Empty;

            if (!String.IsNullOrEmpty(workQueueName))
            {
                sql = " AND LIVE_WORK_QUEUE_DEFINITION.DEFINITION_NAME = '" + workQueueName.Replace("'", "''") + "' ";
            }
            return sql;
        }

        private string GenerateJobIdsSearchSql(JobIdentityCollection jobIdsFilter, ref DatabaseParameterInfoCollection parameters, ref bool skipAndStatement)
        {
            StringBuilder jobIdsSqlCommand = new StringBuilder();
            if (jobIdsFilter != null && jobIdsFilter.Count > 0)
            {
                // The leading AND is left out only for the first condition of a where clause. The
                // flag is then cleared, so the caller's later fragments start with AND.
                if (skipAndStatement)
                {
                    jobIdsSqlCommand.Append(" LIVE_ACTIVITY.JOB_ID IN ( ");
                    skipAndStatement = false;
                }
                else
                {
                    jobIdsSqlCommand.Append(" AND LIVE_ACTIVITY.JOB_ID IN ( ");
                }

                int i = 0;
                foreach (JobIdentity jobIdentity in jobIdsFilter)
                {
                    DatabaseParameterInfo parameter = new DatabaseParameterInfo();

                    parameter.ParameterName = "@JobIdFilter" + i.ToString(CultureInfo.InvariantCulture);
                    parameter.ParameterType = DbType.Binary;
                    parameter.ParameterValue = jobIdentity.Id;
                    parameters.Add(parameter);

                    jobIdsSqlCommand.Append(parameter.ParameterName);
                    // A comma is written after every name except the last, so the list has no
                    // trailing separator.
                    if (i < jobIdsFilter.Count - 1)
                    {
                        jobIdsSqlCommand.Append(",");
                    }
                    i++;
                }

                jobIdsSqlCommand.Append(")");
            }

            return jobIdsSqlCommand.ToString();
        }

        private string GetJobIdWhereClause(string jobId, ref DatabaseParameterInfoCollection parameters, ref bool skipAndStatement)
        {
            string sql = string.Empty;

            DatabaseParameterInfo parameter = new DatabaseParameterInfo();

            parameter.ParameterName = "@JobIdFilter";
            parameter.ParameterType = DbType.Binary;
            parameter.ParameterValue = jobId;
            parameters.Add(parameter);

            if (skipAndStatement)
            {
                sql += " LIVE_ACTIVITY.JOB_ID = " + parameter.ParameterName + " ";
            }
            else
            {
                sql += " AND LIVE_ACTIVITY.JOB_ID = " + parameter.ParameterName + " ";
            }
            return sql;
        }

        private string GetNodeIdWhereClause(short NodeId, ref DatabaseParameterInfoCollection parameters, bool skipAndStatement)
        {
            string sql = string.Empty;

            DatabaseParameterInfo parameter = new DatabaseParameterInfo();

            parameter.ParameterName = "@NodeId";
            parameter.ParameterType = DbType.Int16;
            parameter.ParameterValue = NodeId;
            parameters.Add(parameter);

            if (skipAndStatement)
            {
                sql += " LIVE_ACTIVITY.NODE_ID= @NodeId ";
            }
            else
            {
                sql += " AND LIVE_ACTIVITY.NODE_ID= @NodeId ";
            }
            return sql;
        }

        private string GenerateCompletedJobIdsSearchSql(JobIdentityCollection jobIdsFilter, ref DatabaseParameterInfoCollection parameters, ref bool skipAndStatement)
        {
            StringBuilder jobIdsSqlCommand = new StringBuilder();
            if (jobIdsFilter != null && jobIdsFilter.Count > 0)
            {
                if (skipAndStatement)
                {
                    jobIdsSqlCommand.Append(" JOB.JOB_ID IN ( ");
                    skipAndStatement = false;
                }
                else
                {
                    jobIdsSqlCommand.Append(" AND JOB.JOB_ID IN ( ");
                }

                int i = 0;
                foreach (JobIdentity jobIdentity in jobIdsFilter)
                {
                    DatabaseParameterInfo parameter = new DatabaseParameterInfo();

                    parameter.ParameterName = "@JobIdFilter" + i.ToString(CultureInfo.InvariantCulture);
                    parameter.ParameterType = DbType.Binary;
                    parameter.ParameterValue = jobIdentity.Id;
                    parameters.Add(parameter);

                    jobIdsSqlCommand.Append(parameter.ParameterName);
                    if (i < jobIdsFilter.Count - 1)
                    {
                        jobIdsSqlCommand.Append(",");
                    }
                    i++;
                }

                jobIdsSqlCommand.Append(")");
            }

            return jobIdsSqlCommand.ToString();
        }

        /// <summary>
        /// Works like GenerateJobIdsSearchSql, but tests FINISHED_JOB.JOB_ID for the archived-work
        /// query.
        /// </summary>
        private string GenerateArchivedJobIdsSearchSql(JobIdentityCollection jobIdsFilter, ref DatabaseParameterInfoCollection parameters, ref bool skipAndStatement)
        {
            StringBuilder jobIdsSqlCommand = new StringBuilder();
            if (jobIdsFilter != null && jobIdsFilter.Count > 0)
            {
                if (skipAndStatement)
                {
                    jobIdsSqlCommand.Append(" FINISHED_JOB.JOB_ID IN ( ");
                    skipAndStatement = false;
                }
                else
                {
                    jobIdsSqlCommand.Append(" AND FINISHED_JOB.JOB_ID IN ( ");
                }

                int i = 0;
                foreach (JobIdentity jobIdentity in jobIdsFilter)
                {
                    DatabaseParameterInfo parameter = new DatabaseParameterInfo();

                    parameter.ParameterName = "@JobIdFilter" + i.ToString(CultureInfo.InvariantCulture);
                    parameter.ParameterType = DbType.Binary;
                    parameter.ParameterValue = jobIdentity.Id;
                    parameters.Add(parameter);

                    jobIdsSqlCommand.Append(parameter.ParameterName);
                    if (i < jobIdsFilter.Count - 1)
                    {
                        jobIdsSqlCommand.Append(",");
                    }
                    i++;
                }

                jobIdsSqlCommand.Append(")");
            }

            return jobIdsSqlCommand.ToString();
        }

        /// <summary>
        /// Returns the value it is given, so the security flag always mirrors the skill usage
        /// setting.
        /// </summary>
        private bool GetResourceSecurityFlag(bool useSkillUsage)
        {
            if (useSkillUsage == true)
            {
                return true;
            }
            return false;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private string GenerateWorkQueueSelect(JobActivityFilter activityFilter)
        {
            StringBuilder sb = new StringBuilder();

            SqlGeneratorResources sqlResourcesGenerator = new SqlGeneratorResources();

            // The row select is the only form that accepts a null filter. The two aggregate
            // branches read the filter directly.
            if (activityFilter == null || (activityFilter != null && activityFilter.GetQueryActivitiesCount == false))
            {

                // In a single-tenant deployment with UseMachineName set, the select becomes
                // DISTINCT. A MACHINE_NAMES CTE is put in front of it only when the summary
                // generator aggregates by Activity.
                if (!ApplicationSettings.IsMultitenantDeployment && activityFilter != null && activityFilter.UseMachineName)
                {
                    if (mainActivitySummarySqlGenerator != null && mainActivitySummarySqlGenerator.AggregateType == AggregateType.Activity)
                    {
                        sb.Append("WITH MC_NAME_UNIQUE AS (SELECT DISTINCT MACHINE_ID,MACHINE_NAME FROM MACHINE_NAMES) ");
                    }

                    sb.Append(@"SELECT DISTINCT TOP ");
                }
                else
                {
                    sb.Append(@"SELECT TOP ");
                }

                // The literal token NUMBER_OF_ROWS_REQUIRED is written where the row count goes;
                // this method never replaces it with a number.
                sb.Append("NUMBER_OF_ROWS_REQUIRED");
                
                sb.Append(@" LIVE_ACTIVITY.JOB_ID, LIVE_ACTIVITY.PROCESS_ID, LIVE_ACTIVITY.NODE_ID,");
                
                // The priority, due date and pending time columns go between NODE_ID's trailing
                // comma and the next column list. No separator is added on either side here.
                sb.Append(PriorityDueDatePendingTimeSqlGenerator.GenerateGenericSelectSql(activityFilter, GeneratorClause.Column, GeneratorClause.OrderByColumn));

                bool useSkillSecurityFlag = true;

                if (activityFilter != null && activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
                {
                    useSkillSecurityFlag = false;
                }

                // There are three column variants. When resource data is not to be returned, the
                // AW_RESOURCE columns are left out. For AllAvailableUsers they are wrapped in
                // ISNULL with defaults 'None' and '0'. Otherwise they are selected as they are.
                if (activityFilter != null && sqlResourcesGenerator.DoNotReturnResourceData(activityFilter, useSkillSecurityFlag))
                {
                    sb.Append(@" LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT, LIVE_ACTIVITY.VERSION, LIVE_ACTIVITY.NODE_NAME, LIVE_ACTIVITY.HELP_TEXT, LIVE_ACTIVITY.PROCESS_NAME, LIVE_ACTIVITY.SKILL , LIVE_ACTIVITY.SECURITY, JOB.SCORE,
                                            LIVE_ACTIVITY.ASSOCIATED_FILE, LIVE_ACTIVITY.USE_ADV_WORKFLOW_RULES,LIVE_ACTIVITY.PENDING_TIME,CASE_INSTANCE.CASE_REFERENCE,LIVE_ACTIVITY.DATA_PROCESS_ID, LIVE_ACTIVITY.TYPE, LIVE_ACTIVITY.DESIGN_TIME_TYPE, LIVE_ACTIVITY.DOCUMENT_COUNT, LIVE_ACTIVITY.PAGE_COUNT");
                }
                else if (activityFilter != null && activityFilter.AssignedResourceFilter == DynamicResourceFilterType.AllAvailableUsers)
                {
                    sb.Append(@" LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT, LIVE_ACTIVITY.VERSION, LIVE_ACTIVITY.NODE_NAME, LIVE_ACTIVITY.HELP_TEXT, LIVE_ACTIVITY.PROCESS_NAME, LIVE_ACTIVITY.SKILL , LIVE_ACTIVITY.SECURITY, JOB.SCORE,
                                      ISNULL(AW_RESOURCE.RESOURCE_NAME, 'None') 'RESOURCE_NAME', ISNULL(AW_RESOURCE.RESOURCE_TYPE, '0') 'RESOURCE_TYPE', LIVE_ACTIVITY.ASSOCIATED_FILE, LIVE_ACTIVITY.USE_ADV_WORKFLOW_RULES,LIVE_ACTIVITY.PENDING_TIME,CASE_INSTANCE.CASE_REFERENCE,LIVE_ACTIVITY.DATA_PROCESS_ID, LIVE_ACTIVITY.TYPE, LIVE_ACTIVITY.DESIGN_TIME_TYPE, LIVE_ACTIVITY.DOCUMENT_COUNT, LIVE_ACTIVITY.PAGE_COUNT");
                }
                else
                {
                    sb.Append(@" LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT, LIVE_ACTIVITY.VERSION, LIVE_ACTIVITY.NODE_NAME, LIVE_ACTIVITY.HELP_TEXT, LIVE_ACTIVITY.PROCESS_NAME, LIVE_ACTIVITY.SKILL , LIVE_ACTIVITY.SECURITY, JOB.SCORE,
                                      AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.RESOURCE_TYPE, LIVE_ACTIVITY.ASSOCIATED_FILE, LIVE_ACTIVITY.USE_ADV_WORKFLOW_RULES,LIVE_ACTIVITY.PENDING_TIME,CASE_INSTANCE.CASE_REFERENCE,LIVE_ACTIVITY.DATA_PROCESS_ID, LIVE_ACTIVITY.TYPE, LIVE_ACTIVITY.DESIGN_TIME_TYPE, LIVE_ACTIVITY.DOCUMENT_COUNT, LIVE_ACTIVITY.PAGE_COUNT");
                }

                if (activityFilter != null)
                {
                    sb.Append(GetAdditionalColumnInWorkQueueSelect(activityFilter));
                }

                // An automatic-only completed-work query appends AW_RESOURCE.RESOURCE_NAME once
                // more, with its own leading comma.
                if (activityFilter != null && activityFilter.ReturnOnlyAutomatic && activityFilter.CompletedWork)
                {
                    sb.Append(", AW_RESOURCE.RESOURCE_NAME ");
                }

                // Custom sorting columns are added last in the row select, and this call is also
                // made when the filter is null.
                IncludeColumnsForCustomSorting(activityFilter, sb);
            }
            else if (activityFilter != null && activityFilter.CompletedWork)
            {
                if (activityFilter.AggregateType == AggregateFunction.Count)
                {
                    // Counts distinct concatenations of job id, node id, embedded process count
                    // and SET_TIME converted to a string, so each such combination counts once.
                    sb.Append("SELECT COUNT (DISTINCT concat(JOB_ID, NODE_ID, EMBEDDED_PROCESS_COUNT, "+DatabaseAccessor.ConvertDateTimeToString("SET_TIME")+"))");
                }
                else
                {
                    // Aggregates other than Count on completed work are built by
                    // BuildAggregateTypeForHistoricalActivities with an empty string argument.
                    BuildAggregateTypeForHistoricalActivities(activityFilter, sb, string.Empty);
                }
            }
            else
            {
                // With HideDuplicateActivities on, a count takes only distinct UNIQUE_ID values.
                // With it off, every live activity row is counted. Both settings use the same
                // builder for aggregates other than Count.
                if (DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.HideDuplicateActivities)
                {
                    if (activityFilter.AggregateType == AggregateFunction.Count)
                    {
                        sb.Append("SELECT COUNT(DISTINCT LIVE_ACTIVITY.UNIQUE_ID) ");
                    }
                    else
                    {
                        BuildAggregateTypeForUniqueLiveActivities(activityFilter, sb);
                    }
                }
                else
                {
                    if (activityFilter.AggregateType == AggregateFunction.Count)
                    {
                        sb.Append("SELECT COUNT(LIVE_ACTIVITY.UNIQUE_ID) ");
                    }
                    else
                    {
                        BuildAggregateTypeForUniqueLiveActivities(activityFilter, sb);
                    }
                }
            }

            return sb.ToString();
        }
    }
}
