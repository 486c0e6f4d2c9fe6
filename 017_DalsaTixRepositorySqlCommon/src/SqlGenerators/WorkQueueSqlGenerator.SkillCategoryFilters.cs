#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Data;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
	public partial class WorkQueueSqlGenerator
	{
        /// <summary>
        /// Constructs the not used security skill with and without status.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <param name="resourceSummary">The resource summary.</param>
        /// <param name="databaseParameterInfos">The database parameter infos.</param>
        /// <returns>The where clause of the sql statement.</returns>
        private string GetNotUsedSecuritySkillWithAndWithoutStatus(JobActivityFilter activityFilter, ResourceSummary resourceSummary, ref DatabaseParameterInfoCollection databaseParameterInfos)
	    {
            StringBuilder query = new StringBuilder();

            query.Append(" AND LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID AND ");
            query.Append(GetActivityStatus());

            if (!activityFilter.UseCombinedWorkQueue)
            {
                query.Append("((LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID = LIVE_ACTIVITY_RESOURCE.RESOURCE_ID AND LIVE_ACTIVITY_RESOURCE.RESOURCE_ID");
            }
            else
            {
                query.Append("((LIVE_ACTIVITY_RESOURCE.RESOURCE_ID");
            }
            query.Append(resources.GetDynamicResourceInClause(ref databaseParameterInfos));
            query.Append(" AND LIVE_ACTIVITY.SECURITY >= ");
            query.Append(resourceSummary.SecurityLevel);
            query.Append(" AND LIVE_ACTIVITY_RESOURCE.STATUS <> ");
            query.Append(inactiveResource);
            query.Append("))");
            
        	query.Append(activityTypeFilters);

            return query.ToString();
        }

        /// <summary>
        /// Constructs the not used skill with and without status.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <param name="databaseParameterInfos">The database parameter infos.</param>
        /// <returns>The where clause of the sql statement.</returns>
        private string GetNotUsedSkillWithAndWithoutStatus(JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection databaseParameterInfos)
        {
            StringBuilder query = new StringBuilder();

            query.Append(" AND LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID AND ");
            query.Append(GetActivityStatus());

            if (!activityFilter.UseCombinedWorkQueue)
            {
                query.Append("((LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID = LIVE_ACTIVITY_RESOURCE.RESOURCE_ID AND LIVE_ACTIVITY_RESOURCE.RESOURCE_ID");
            }
            else
            {
                query.Append("((LIVE_ACTIVITY_RESOURCE.RESOURCE_ID");
            }
            query.Append(resources.GetDynamicResourceInClause(ref databaseParameterInfos));
            query.Append(" AND LIVE_ACTIVITY_RESOURCE.STATUS <> ");
            query.Append(inactiveResource);
            query.Append("))");
            
        	query.Append(activityTypeFilters);

            return query.ToString();
        }

        /// <summary>
        /// Depending on whether activity status is needed or not, this method returns the portion of 
        /// the sql statement that has Activity Status.
        /// </summary>
        /// <returns>The activity status portion of the where clause of the sql statement.</returns>
        private string GetActivityStatus()
        {
            StringBuilder activityStatus = new StringBuilder();

            if (useActivityStatus)
            {
                activityStatus.Append("(LIVE_ACTIVITY.ACTIVITY_STATUS IN ");
                activityStatus.Append(activityStatuses);
                activityStatus.Append(") AND ");
            }

            return activityStatus.ToString();
        }

        /// <summary>
        /// Gets the server skill with status.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <param name="resourceSummary">The resource summary.</param>
        /// <param name="databaseParameterInfos">The database parameter infos.</param>
        /// <returns>The where clause of the sql statement.</returns>
        private string GetServerSkillWithStatus(JobActivityFilter activityFilter, ResourceSummary resourceSummary, ref DatabaseParameterInfoCollection databaseParameterInfos)
        {
            StringBuilder skill = new StringBuilder();

            skill.Append(" AND LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID AND "); skill.Append(GetActivityStatus());

            if (!activityFilter.UseCombinedWorkQueue)
            {
                skill.Append("((LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID = LIVE_ACTIVITY_RESOURCE.RESOURCE_ID AND LIVE_ACTIVITY_RESOURCE.RESOURCE_ID");
            }
            else
            {
                skill.Append("((LIVE_ACTIVITY_RESOURCE.RESOURCE_ID");
            }
            skill.Append(resources.GetDynamicResourceInClause(ref databaseParameterInfos));

            skill.Append(" AND (LIVE_ACTIVITY.SKILL BETWEEN ");
            skill.Append(resourceSummary.SkillLevelMax);
            skill.Append(" AND ");
            skill.Append(resourceSummary.SkillLevelMin);
            skill.Append(") AND LIVE_ACTIVITY.SECURITY >= ");
            skill.Append(resourceSummary.SecurityLevel);
            skill.Append(" AND LIVE_ACTIVITY_RESOURCE.STATUS <> ");
            skill.Append(inactiveResource);
            skill.Append("))");

        	skill.Append(activityTypeFilters);

        	return skill.ToString();
        }

        /// <summary>
        /// Gets the activity name filters.
        /// </summary>
        /// <param name="useActivityName"></param>
        /// <param name="activityName">Name of the activity.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="skipAndStatement">If this is true, the method will not append the "AND" keyword to the generated string. This can happen when this string is the first condition in the filters after the "WHERE" keyword.</param>
        /// <returns>This method can return empty string or a string with filter for Activity Name.</returns>
        private string GetActivityNameFilter(bool useActivityName, string activityName, ref DatabaseParameterInfoCollection parameters, ref Boolean skipAndStatement)
        {
            string activityNameFilter = String.Empty;
        	
        	if (useActivityName)
        	{
        		ArgumentValidator.ValidateStringForNotNullOrEmpty("activityName", activityName);
				
				DatabaseParameterInfo param = new DatabaseParameterInfo();
                param.ParameterName = "@ActivityNameFilter";
                param.ParameterType = DbType.String;
                param.ParameterValue = activityName;
                parameters.Add(param);
				
				if (skipAndStatement)
				{
					activityNameFilter = " NODE_NAME = @ActivityNameFilter ";
					skipAndStatement = false;
				}
				else
				{
					activityNameFilter = " AND NODE_NAME = @ActivityNameFilter ";
				}
        	}

            return activityNameFilter;
        }

        /// <summary>
        /// Gets the process skill level filter.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="skipAndStatement">If this is true, the method will not append the "AND" keyword to the generated string. This can happen when this string is the first condition in the filters after the "WHERE" keyword.</param>
        /// <returns>This method can return empty string or a string with process skill filter.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need to remove dataFormat")]
        private string GetProcessSkillLevelFilter(JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters, ref Boolean skipAndStatement)
        {
            string processSkillLevelFilter = String.Empty;

            if (activityFilter != null)
            {
                if (activityFilter.ReturnResourceProcessSkill && this.resourceSkill == SkillUsage.ProcessLevel)
                {
                    if (activityFilter.UseResourceId)
                    {
                        if (skipAndStatement)
                        {
                            processSkillLevelFilter = " RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL = SKILL_LEVEL.LEVEL";
                            skipAndStatement = false;
                        }
                        else
                        {
                            processSkillLevelFilter = " AND RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL = SKILL_LEVEL.LEVEL";
                        }
                    }
                    else
                    {
                        if (skipAndStatement)
                        {
                            processSkillLevelFilter = " LIVE_ACTIVITY.SKILL = SKILL_LEVEL.LEVEL";
                            skipAndStatement = false;
                        }
                        else
                        {
                            processSkillLevelFilter = " AND LIVE_ACTIVITY.SKILL = SKILL_LEVEL.LEVEL";
                        }
                    }
                }
            }

            return processSkillLevelFilter;
        }

        /// <summary>
        /// Gets the resource status for embedded jobs.
        /// </summary>
        /// <param name="getEmbeddedJobs">if set to <c>true</c> [get embedded jobs].</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="skipAndStatement">If this is true, the method will not append the "AND" keyword to the generated string. This can happen when this string is the first condition in the filters after the "WHERE" keyword.</param>
        /// <returns>This method can return empty string or a string with resource status for embedded jobs.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need to remove dataFormat")]
        private string GetResourceStatusForEmbeddedJobs(bool getEmbeddedJobs, ref DatabaseParameterInfoCollection parameters, ref Boolean skipAndStatement)
        {
            string status = String.Empty;

            if (getEmbeddedJobs)
            {
                if (skipAndStatement)
                {
                    //NOT NULL IS NOT THE SAME AS <> 1 IN SQL SERVER SO CHANGING THE WHERE CLAUSE CONDITION
                    status = " LIVE_ACTIVITY_RESOURCE.STATUS = 0";
                    skipAndStatement = false;
                }
                else
                {
                    status = " AND LIVE_ACTIVITY_RESOURCE.STATUS = 0";
                }
            }

            return status;
        }

        /// <summary>
        /// Gets the resource skill table.
        /// </summary>
        /// <returns>This method returns an empty string or a 'RES_PROCESS_SKILL_LEVEL' table.</returns>
        private string GetresourceSkillTable()
        {
            string resourceSkillTable = string.Empty;

            if (this.resourceSkill == SkillUsage.ProcessLevel)
            {
                resourceSkillTable = " RES_PROCESS_SKILL_LEVEL WITH (NOLOCK) , ";
            }

            return resourceSkillTable;
        }

        /// <summary>
        /// Gets the RAG columns.
        /// </summary>
        /// <param name="returnActivitiesByRagCount">If this is true, it will get Red, Amber, Green columns.</param>
        /// <returns>This method can return either this combination of columns: 'SLA_STATUS2_DATE', 'SLA_STATUS3_DATE', 'SLA_STATUS4_DATE', 'SLA_STATUS5_DATE'; or an empty string.</returns>
        private string GetRagColumns(bool returnActivitiesByRagCount)
        {
            string ragColumns = string.Empty;

            if (returnActivitiesByRagCount)
            {
                ragColumns = ", LIVE_ACTIVITY.SLA_STATUS2_DATE,LIVE_ACTIVITY.SLA_STATUS3_DATE,LIVE_ACTIVITY.SLA_STATUS4_DATE,LIVE_ACTIVITY.SLA_STATUS5_DATE ";
            }

            return ragColumns;
        }

        /// <summary>
        /// Generates the from clause.
        /// </summary>
        /// <param name="activityFilter"></param>
        /// <param name="getAdditionalData"></param>
        /// <returns>The from clause of the sql statement.</returns>
        private string GenerateFromClause(JobActivityFilter activityFilter, bool getAdditionalData)
        {
            StringBuilder query = new StringBuilder();
            string resourceSkillTable = GetresourceSkillTable();
            string ragColums = GetRagColumns(activityFilter.ReturnActivitiesByRagCount);
            query.Append(" , LIVE_ACTIVITY.NODE_NAME");
            query.Append(ragColums);

            query.Append(" FROM ");
            query.Append(resourceSkillTable);
            query.Append("LIVE_ACTIVITY WITH (NOLOCK), LIVE_ACTIVITY_RESOURCE WITH (NOLOCK) ");

            if (getAdditionalData)
            {
                query.Clear();

                query.Append(",LIVE_WORK_QUEUE_DEFINITION.DEFINITION_ID, LIVE_WORK_QUEUE_DEFINITION.DEFINITION_NAME , LIVE_ACTIVITY.NODE_NAME ");
                query.Append(ragColums);

                query.Append(@" FROM {OJ LIVE_ACTIVITY WITH (NOLOCK) 
                                LEFT OUTER JOIN LIVE_WORK_QUEUE_DEFINITION WITH (NOLOCK) ON 
                                LIVE_ACTIVITY.JOB_ID = LIVE_WORK_QUEUE_DEFINITION.JOBID },");
                query.Append(resourceSkillTable);
                query.Append("LIVE_ACTIVITY_RESOURCE WITH (NOLOCK) ");
            }
            query.Append(", JOB WITH (NOLOCK) ");

            if (activityFilter.UseCategory)
            {
                query.Append(GetCategoryColumn());
            }
            return query.ToString();
        }

        /// <summary>
        /// Gets the category column.
        /// </summary>
        /// <returns>'BUSINESS_PROCESS' - this is the category column name in the database</returns>
        private string GetCategoryColumn()
        {
            return ", BUSINESS_PROCESS  WITH (NOLOCK) ";
        }

        /// <summary>
        /// Gets the resource skill clause.
        /// </summary>
        /// <param name="resourceSummary">The resource summary.</param>
        /// <returns></returns>
        private string GetResourceSkillClause(ResourceSummary resourceSummary)
        {
            string requiredSkillsColumn;

            if (resourceSkill == SkillUsage.ProcessLevel)
            {
                requiredSkillsColumn =
                    @" (LIVE_ACTIVITY.SKILL >= RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL  
				AND RES_PROCESS_SKILL_LEVEL.PROCESS_ID = LIVE_ACTIVITY.DATA_PROCESS_ID ) AND ";
            }
            else if (resourceSkill == SkillUsage.NotUsed)
            {
                requiredSkillsColumn = string.Empty;
            }
            else
            {
                requiredSkillsColumn = " (LIVE_ACTIVITY.SKILL BETWEEN " + resourceSummary.SkillLevelMax.ToString() + " AND " + resourceSummary.SkillLevelMin.ToString() + ") AND ";
            }
            return requiredSkillsColumn;
        }

        /// <summary>
        /// Gets the generic category where clause.
        /// </summary>
        /// <param name="categoryId">The category id.</param>
        /// <returns>This method returns a string containing a sql statement to filter activity based on category.</returns>
        private string GetGenericCategoryWhereClause(string categoryId)
        {
            return @" BUSINESS_PROCESS.PROCESS_ID = LIVE_ACTIVITY.PROCESS_ID  
								 AND BUSINESS_PROCESS.VERSION = LIVE_ACTIVITY.VERSION AND 
								 BUSINESS_PROCESS.CATEGORY_ID = " + mainDatabaseAccessor.FormatGuid(categoryId) + @"  AND ";
        }

        /// <summary>
        /// Constructs the category where clause.
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="parameters"></param>
        /// <param name="skipAndStatement"></param>
        /// <returns>This method returns a string containing a sql statement to filter activity based on category.</returns>
        private string ConstructCategoryWhereClause(string categoryId, ref DatabaseParameterInfoCollection parameters, ref Boolean skipAndStatement)
        {
            DatabaseParameterInfo param = new DatabaseParameterInfo();
            param.ParameterName = "@CategoryIdFilter";
            param.ParameterType = DbType.Binary;
            param.ParameterValue = categoryId;
            parameters.Add(param);

            string whereClause = string.Empty;

            if (skipAndStatement)
            {
                whereClause = @"  BUSINESS_PROCESS.PROCESS_ID = LIVE_ACTIVITY.PROCESS_ID  
								 AND BUSINESS_PROCESS.VERSION = LIVE_ACTIVITY.VERSION AND 
								 BUSINESS_PROCESS.CATEGORY_ID = @CategoryIdFilter ";
                skipAndStatement = false;
            }
            else
            {
                whereClause = @"  AND BUSINESS_PROCESS.PROCESS_ID = LIVE_ACTIVITY.PROCESS_ID  
								 AND BUSINESS_PROCESS.VERSION = LIVE_ACTIVITY.VERSION AND 
								 BUSINESS_PROCESS.CATEGORY_ID = @CategoryIdFilter ";
            }

            return whereClause;
        }

        /// <summary>
        /// Constructs the completed category where clause.
        /// </summary>
        /// <param name="categoryId">The category id.</param>
        /// <param name="parameters"></param>
        /// <param name="skipAndStatement"></param>
        /// <returns>This method returns a string containing a sql statement to filter activity based on category.</returns>
        private string ConstructCompletedCategoryWhereClause(string categoryId, ref DatabaseParameterInfoCollection parameters, ref Boolean skipAndStatement)
        {
            DatabaseParameterInfo param = new DatabaseParameterInfo();
            param.ParameterName = "@CategoryIdFilter";
            param.ParameterType = DbType.Binary;
            param.ParameterValue = categoryId;
            parameters.Add(param);

            string whereClause = string.Empty;

            if (skipAndStatement)
            {
                whereClause = @"  BUSINESS_PROCESS.PROCESS_ID = JOB.PROCESS_ID  
								 AND BUSINESS_PROCESS.VERSION = JOB.VERSION AND 
								 BUSINESS_PROCESS.CATEGORY_ID = @CategoryIdFilter ";
                skipAndStatement = false;
            }
            else
            {
                whereClause = @"  AND BUSINESS_PROCESS.PROCESS_ID = JOB.PROCESS_ID  
								 AND BUSINESS_PROCESS.VERSION = JOB.VERSION AND 
								 BUSINESS_PROCESS.CATEGORY_ID = @CategoryIdFilter ";
            }

            return whereClause;
        }

        /// <summary>
        /// Constructs the archived category where clause.
        /// </summary>
        /// <param name="categoryId">The category id.</param>
        /// <param name="parameters"></param>
        /// <param name="skipAndStatement"></param>
        /// <returns>This method returns a string containing a sql statement to filter activity based on category.</returns>
        private string ConstructArchivedCategoryWhereClause(string categoryId, ref DatabaseParameterInfoCollection parameters, ref Boolean skipAndStatement)
        {
            DatabaseParameterInfo param = new DatabaseParameterInfo();
            param.ParameterName = "@CategoryIdFilter";
            param.ParameterType = DbType.Binary;
            param.ParameterValue = categoryId;
            parameters.Add(param);

            string whereClause = string.Empty;

            if (skipAndStatement)
            {
                whereClause = @"  BUSINESS_PROCESS.PROCESS_ID = FINISHED_JOB.PROCESS_ID  
								 AND BUSINESS_PROCESS.VERSION = FINISHED_JOB.VERSION AND 
								 BUSINESS_PROCESS.CATEGORY_ID = @CategoryIdFilter ";
                skipAndStatement = false;
            }
            else
            {
                whereClause = @"  AND BUSINESS_PROCESS.PROCESS_ID = FINISHED_JOB.PROCESS_ID  
								 AND BUSINESS_PROCESS.VERSION = FINISHED_JOB.VERSION AND 
								 BUSINESS_PROCESS.CATEGORY_ID = @CategoryIdFilter ";
            }

            return whereClause;
        }

        /// <summary>
        /// Gets the generic where clause.
        /// </summary>
        /// <returns>This method returns the filtering part of a sql statement to filter the live activities based on various parameters.</returns>
        private string GetGenericWhereClause()
        {
            return @" WHERE  LIVE_ACTIVITY.JOB_ID = LIVE_ACTIVITY_RESOURCE.JOB_ID AND 
								    LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = LIVE_ACTIVITY_RESOURCE.EMBEDDED_PROCESS_COUNT AND 
								    LIVE_ACTIVITY.NODE_ID = LIVE_ACTIVITY_RESOURCE.NODE_ID AND 
									LIVE_ACTIVITY.SUB_NODE_ID = LIVE_ACTIVITY_RESOURCE.SUB_NODE_ID AND 
                                    LIVE_ACTIVITY.JOB_ID = JOB.JOB_ID AND 
									(LIVE_ACTIVITY.ACTIVITY_STATUS IN " + activityStatuses + @") AND
                                    (JOB.JOB_STATUS = " + activeJobStatus + @") AND
									((LIVE_ACTIVITY_RESOURCE.RESOURCE_ID IN " + resources.Resources + @" AND LIVE_ACTIVITY_RESOURCE.STATUS <> " + inactiveResource + @" AND ";
        }

        /// <summary>
        /// Gets the generic select and from clause.
        /// </summary>
        /// <param name="activityFilter"></param>
        /// <param name="fromClause">The from clause.</param>
        /// <returns>This method returns the select and from clause of a sql statement concatenated to a string.</returns>
        private string GetGenericSelectAndFromClause(JobActivityFilter activityFilter, string fromClause)
        {
            string workQueueIdColumn = string.Empty;

            if (!String.IsNullOrWhiteSpace(activityFilter.SuspendReason))
            {
                workQueueIdColumn = ", JOB.SUSPEND_REASON ";
            }

            return "SELECT DISTINCT TOP " + activityFilter.MaxActivitiesCount.ToString() + @" LIVE_ACTIVITY.JOB_ID, LIVE_ACTIVITY.NODE_ID, " 
                + PriorityDueDatePendingTimeSqlGenerator.GenerateGenericSelectSql(activityFilter, GeneratorClause.Orderby) +
                " LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT, LIVE_ACTIVITY.USE_ADV_WORKFLOW_RULES, LIVE_ACTIVITY.PROCESS_ID, LIVE_ACTIVITY.VERSION, " 
                + PriorityDueDatePendingTimeSqlGenerator.GenerateGenericSelectSql(activityFilter, GeneratorClause.Select) +
                " LIVE_ACTIVITY.EXPECTED_DURATION_IN_SECONDS, LIVE_ACTIVITY.ACTIVITY_STATUS,LIVE_ACTIVITY.TYPE,LIVE_ACTIVITY.DESIGN_TIME_TYPE " +
                workQueueIdColumn + fromClause;
        }

        /// <summary>
        /// This method appends the query order clause to the string builder object that is passed in.
        /// </summary>
        /// <param name="activityFilter"></param>
        /// <returns></returns>
        private string AppendQueryOrderClause(JobActivityFilter activityFilter)
        {            
            StringBuilder query = new StringBuilder();
            string ascendingOrDescending = string.Empty;

            if (activityFilter.UsePrioritySetting == UsePrioritySetting.MANUAL)
            {
                query.Append(" ORDER BY LIVE_ACTIVITY.PRIORITY, LIVE_ACTIVITY.DUE_DATE " + ascendingOrDescending);
            }
            else
            {
                query.Append(query + " ORDER BY LIVE_ACTIVITY.DUE_DATE " + ascendingOrDescending);
            }

            return query.ToString();
        }

        /// <summary>
        /// This is a version that has been refactored to reduce code duplication.
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="activityFilter"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private string GenericConstructSqlStatement(ResourceIdentity resource, JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters)
        {
            StringBuilder query = new StringBuilder();

			//set up activity filter
			if (activityFilter != null)
			{
				if (activityFilter.UseResourceId && activityFilter.Grouping == ResourceToIncludeType.Resource)
				{
					activityFilter.UseCombinedWorkQueue = true;
				}
			}

			ActivityStatusFilters statusFilter = ActivityStatusFilters.Active;

			if (activityFilter != null)
			{
				statusFilter = activityFilter.StatusFilter;
			}

			if (activityFilter != null)
			{
                if (activityFilter.CompletedWork == false)
                {
                    activityStatuses = activitySqlGenerator.GetCommaSeparatedActivityStatusesFilter1(statusFilter);
                }
			}

			if (activityFilter != null)
			{
				activityFilter.ReturnAdditionalInformation = true;	//we always want this info
				activityFilter.GetEmbeddedJobs = true;				//we always want this info
				activityFilter.ExtendedWorkQueueAsStandard = true;	//we always want this info
				activityFilter.ReturnStatus = true;					//we always want this info
			}

            //append first half of query
			query.Append(GenerateWorkQueueGenericSql(resource, activityFilter, ref parameters));
			
			//if process details were specified, append those filters
			if (activityFilter != null && activityFilter.UseProcessDetails)
			{
				string processDetailsProcessId = activityFilter.Process.Id;
				
				if (activityFilter.Process.Version == -1 || activityFilter.Process.Version == 0)
				{
					DatabaseParameterInfo param1 = new DatabaseParameterInfo();
					param1.ParameterName = "@ProcessDetailsFilter1";
					param1.ParameterType = DbType.Binary;
					param1.ParameterValue = processDetailsProcessId;
					parameters.Add(param1);

					DatabaseParameterInfo param2 = new DatabaseParameterInfo();
					param2.ParameterName = "@ProcessDetailsFilter2";
					param2.ParameterType = DbType.Binary;
					param2.ParameterValue = processDetailsProcessId;
					parameters.Add(param2);

					query.Append(" AND (JOB.PROCESS_ID = @ProcessDetailsFilter1 OR JOB.SKIN_ID = @ProcessDetailsFilter2)");
				}
				else
				{
					DatabaseParameterInfo param1 = new DatabaseParameterInfo();
					param1.ParameterName = "@ProcessDetailsFilter11";
					param1.ParameterType = DbType.Binary;
					param1.ParameterValue = processDetailsProcessId;
					parameters.Add(param1);

					DatabaseParameterInfo param2 = new DatabaseParameterInfo();
					param2.ParameterName = "@ProcessDetailsFilter12";
					param2.ParameterType = DbType.Binary;
					param2.ParameterValue = processDetailsProcessId;
					parameters.Add(param2);

					DatabaseParameterInfo param3 = new DatabaseParameterInfo();
					param3.ParameterName = "@ProcessDetailsVersion";
					param3.ParameterType = DbType.Decimal;
					param3.ParameterValue = activityFilter.Process.Version;
					parameters.Add(param3);

					query.Append(" AND ((JOB.PROCESS_ID = @ProcessDetailsFilter11 AND JOB.VERSION = @ProcessDetailsVersion) OR (JOB.SKIN_ID = @ProcessDetailsFilter12))");
				}
			}
			
            if (activityFilter != null)
            {
                query.Append(PriorityDueDatePendingTimeSqlGenerator.GetStartDueDateFilterSql(activityFilter));
                query.Append(PriorityDueDatePendingTimeSqlGenerator.GenerateGenericPriorityFilterSql(activityFilter));
                query.Append(PriorityDueDatePendingTimeSqlGenerator.GetEndDueDateFilterSql(activityFilter));
            }

			if (activityFilter.NodeId > 0)
			{
                query.Append(" AND LIVE_ACTIVITY.NODE_ID = ");
                query.Append(activityFilter.NodeId);
			}

            //apply document count and page count filter if specified by client
            ApplyDocumentCountAndPageCountFilter(activityFilter, query);

            if (useActivityStatus)
            {
                query.Append(" AND (LIVE_ACTIVITY.ACTIVITY_STATUS IN");
                query.Append(activityStatuses);
                query.Append(") AND JOB.JOB_STATUS NOT IN ( ").Append((int)JobStatus.Closed).Append(", ").Append((int)JobStatus.Suspended).Append(", ").Append((int)JobStatus.Faulted).Append(") ");
                query.Append(" ");
            }

            //Closing paren for subquery to calculate average
            if (activityFilter != null && activityFilter.AggregateType != AggregateFunction.None)
            {
                if (activityFilter.CompletedWork == false)
                {
                    query.Append(" ) AS UniqueActivities");
                }
            }

            return query.ToString();
        }
	}
}
