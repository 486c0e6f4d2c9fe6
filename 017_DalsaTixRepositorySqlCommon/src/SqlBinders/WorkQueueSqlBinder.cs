/*
 * Reads rows from caller-supplied work queue SQL into work queue, activity list and overview
 * objects, taking every column by position. ReadWorkQueue picks a column layout for each row from
 * the filter flags and from whether the SQL text contains "FINISHED". It reads the fixed leading
 * columns through a generic reader, then walks the optional trailing columns with one running
 * index whose order must match the SELECT. Rows flagged for advanced workflow rules trigger an
 * extra per-row query, and matching rows are dropped and recorded in ExcludedActivities, which
 * persists across calls. ReadGetActivities repackages ReadWorkQueue's result, while
 * ReadWorkQueueOverview tallies counts from its own simpler layout.
 */
using System;

using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

using Agility.Common.Validation;

using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

namespace DalsaTix.Repository.SqlCommon.SqlBinders
{
	/// <summary>
	/// This class is used to handle the SQL read operations for the work queue.
	/// This supports all operations in the work queue.
	/// </summary>
	public class WorkQueueSqlBinder 
	{
		#region Instance Variables

		/// <summary>
		/// Accessor used for every command, reader and GUID formatting call in this class; the
		/// caller supplies it and nothing here disposes it.
		/// </summary>
		private DatabaseAccessor mainDatabaseAccessor;
		/// <summary>
		/// Supplies the resource list (GetResources) and the group list (RetrieveGroups) that the
		/// advanced workflow exclusion checks compare against.
		/// </summary>
		private ResourceSqlGenerator resourceSqlGenerator;
		/// <summary>
		/// Used only to cap how many work queue definition field columns each row carries.
		/// </summary>
		private WorkQueueDefinitionSqlGenerator workQueueDefinitionSqlGenerator;
		/// <summary>
		/// Turns four SLA boundary dates into an SLAStatus for the job and activity RAG values.
		/// </summary>
		private SLASqlGenerator slaSqlGenerator;
		/// <summary>
		/// Result of the most recent GetResources call, shared by ReadWorkQueue and
		/// GetAdvancedWorkFlowDetails. ReadWorkQueue refreshes it the first time a flagged row
		/// appears in a call and only reads it after that refresh, so a value left by an earlier
		/// call is not used there.
		/// </summary>
		private SqlGeneratorResources resources;

		#endregion


		#region Constructors

		/// <summary>
		/// Builds the SQL helpers around the same accessor and starts with an empty exclusion list;
		/// nothing touches the database until a Read method runs.
		/// </summary>
		public WorkQueueSqlBinder(DatabaseAccessor databaseAccessor)
		{
			mainDatabaseAccessor = databaseAccessor;
			resourceSqlGenerator = new ResourceSqlGenerator(databaseAccessor);
			workQueueDefinitionSqlGenerator = new WorkQueueDefinitionSqlGenerator();
			slaSqlGenerator = new SLASqlGenerator();
			ExcludedActivities = new JobActivityIdentityCollection();
		}

		#endregion


		#region Properties

		/// <summary>
		/// Reset to false at the start of each ReadWorkQueue call and set true only when
		/// AddExcludedActivitiesToLookup adds a new entry. ReadWorkQueueOverview overwrites it with
		/// the result for the last flagged row it checks.
		/// </summary>
		public bool DoesActivitiesExcluded { get; set; }

		/// <summary>
		/// Accumulates excluded activities over every call made on this instance. Entries are
		/// unique on job, node, embedded process count and performing resource, and nothing in this
		/// class clears the list.
		/// </summary>
		public JobActivityIdentityCollection ExcludedActivities { get; set; }

		public int SqlExecutionCount { get; set; }

		#endregion


		#region Service Methods

		#region ReadWorkQueue

		/// <summary>
		/// This method is used to retrieve a list of activities that are attached to a
		/// given resource in the work queue; the core massage wall/workbox.
		/// </summary>
		/// <param name="sql">This is the sql to retrieve the work queue.</param>
		/// <param name="resource">This is the resource we wish to retrieve the work queue for.</param>
		/// <param name="activityFilter">This class is used to works the data retrieval mechanism.</param>
		/// <param name="parameters">Class containing the DatabaseParameterInfoCollection.</param>
		/// <returns>An array of info class objects that represent the the activities attached to the resource in the agility system.</returns>
		/// <exception cref="UserException">A valid error code in the UserException.</exception>
		/// <exception cref="SystemException">A valid error code in the UserException.</exception>
		[SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification="No changes required")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid Cyclomatic complexity", Scope = "class", Justification = "No need to avoid excessive class coupling")]
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to allow build")]
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmantainableCode", Justification = "No changes required.")]

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification="Needed")]
		public WorkQueue ReadWorkQueue(string sql,	ResourceIdentity resource,	JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters)
		{
			// Created per call and used only to map the filter's skill usage setting, which
			// decides whether a resource process skill column is present.
			var workQueueSqlGenerator = new WorkQueueSqlGenerator(mainDatabaseAccessor);
			WorkQueue workQueue = new WorkQueue();
			JobIdentityCollection jobIds = new JobIdentityCollection();
			JobActivitySummaryCollection jobActivities = new JobActivitySummaryCollection();
			JobActivitySummary jobActivity = null;

			// Reset before each row's exclusion check so a previous row's result never carries
			// over.
			bool doesExcludeActivity = false;						
			// Passed by reference to SetFirstAndLastRowItems, which clears it after the first row
			// that survives filtering.
			bool isFirstRow = true;
			
			// Paging bookmarks start at default(DateTime), which is a value and not null. Rows
			// overwrite them, or the empty-result fallback after the loop replaces the dates.
			// Priorities stay 0 when no row is kept.
			DateTime? firstDueDateRetrieved = default(DateTime);
			DateTime firstPendingTimeRetrieved = default(DateTime);
			int firstPriorityRetrieved = 0;

			DateTime? lastDueDateRetrieved = default(DateTime);
			DateTime lastPendingTimeRetrieved = default(DateTime);
			int lastPriorityRetrieved = 0;

			// Workload totals start at zero and grow only through ProcessWorkloadData when the
			// filter asks for workload data.
			workQueue.WorkloadTotalSeconds = 0;

			// Key of the last row counted for workload. Because it starts empty, the first kept
			// row always differs from it and is counted.
			string previousJobId = string.Empty;
			Int16 previousNodeId = 0;
			Int16 previousEpc = 0;

			try
			{
				// Arguments are checked before any command is built, so a bad argument never
				// reaches the database.
				ArgumentValidator.ValidateForNotNull("resource", resource);
				ArgumentValidator.ValidateForNotNull("sql", sql);

				// These local flags make the resource and group lookups run at most once per call,
				// even though the check sits inside the per-row loop.
				bool doesResourceGroupTableProcessed = false;
				bool doesResourcesFormatted = false;

				string formattedResources = string.Empty;

				// Decides per row whether the resource columns (name and type) are part of the
				// layout, which shifts every later column index.
				SqlGeneratorResources sqlGeneratorResources = new SqlGeneratorResources();

				DoesActivitiesExcluded = false;
				// The SQL is run as-is; only the parameters added next are bound, so the text and
				// the parameter names must agree.
				DatabaseCommand databaseCommand = mainDatabaseAccessor.GetSqlStringCommand(sql);

				AddParameters(ref databaseCommand, ref parameters);

				// Holds the job-node-embedded count keys already seen, so duplicate rows can be
				// skipped when the server setting asks for it.
				HashSet<string> jobNodeDetails = new HashSet<string>();

				using (DatabaseReader databaseReader = mainDatabaseAccessor.ExecuteReader(databaseCommand))
				{
					while (databaseReader.Read())
					{
						// Normal reads return activity rows; when GetQueryActivitiesCount is set,
						// each row holds only an aggregate or count in column 0, handled in the
						// else branch below.
						if (!activityFilter.GetQueryActivitiesCount)
						{
							// The duplicate check runs before the MaxActivitiesCount test, so
							// skipped duplicates never take up a slot. For example, rows for job X
							// node 3 count 0 arriving twice yield the key "X-3-0" once, and the
							// second row is ignored.
							if (GlobalSettings.ServerSettings.ServerEntity.HideDuplicateActivities)
							{
								string jobNodeDetailKey = (BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue("JOB_ID")) + "-" + (databaseReader.GetColumnValue("NODE_ID")).ToString() + "-" + ((databaseReader.GetColumnValue("EMBEDDED_PROCESS_COUNT")))?.ToString()); //Unique key to identify each job instance for the node

								if (jobNodeDetails.Contains(jobNodeDetailKey))
								{
									continue; //skip this record, go to next record
								}

								jobNodeDetails.Add(jobNodeDetailKey);
							}

							// Completed work reads either the archived layout, chosen when the SQL
							// text contains "FINISHED", or the completed live layout. Otherwise
							// the live work queue layout in the else branch is read.
							if (activityFilter.CompletedWork)
							{
								// Stops reading once the kept list reaches the limit; excluded
								// rows are not added, so they do not count. With a limit of 0 the
								// first row breaks at once and the list stays empty. A negative
								// limit never matches, so all rows are read.
								if (activityFilter is not null && jobActivities.Count == activityFilter.MaxActivitiesCount)
								{
									break;
								}

								jobActivity = new JobActivitySummary();

								// A plain substring test on the whole SQL text: any occurrence of
								// "FINISHED", even inside a name, switches to the archived reader
								// and its column positions.
								if (sql.ToString().Contains("FINISHED"))
								{
									jobActivity = ReadGenericArchiviedWorkQueueColumns(activityFilter, databaseReader);
								}
								else
								{
									jobActivity = ReadGenericWorkQueueColumns(activityFilter, databaseReader);
								}

								// DoesJobIdExists reports true only when ReturnJobIds is on and
								// the id is already present, so with that flag each job id is kept
								// once.
								if (!DoesJobIdExists(activityFilter, jobActivity.JobId, jobIds))
								{
									JobIdentity jobId = new JobIdentity();
									jobId.Id = jobActivity.JobId;

									jobIds.Add(jobId);
								}

								// Position of the rules flag column: 12 normally and 9 when
								// resource data is not returned. Archived rows have no flag
								// column, and their expected duration sits at 9.
								int advancedWorkflowRulesIndex = 12;

								bool useActivityDesignType = true;

								// An automatic design node with UseActivityDesignType set is read
								// without resource columns. The same decision is made inside the
								// generic readers, so both agree on the layout.
								if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
								{
									useActivityDesignType = false;
								}

								if (sqlGeneratorResources.DoNotReturnResourceData(activityFilter, useActivityDesignType) || sql.ToString().Contains("FINISHED"))
								{
									advancedWorkflowRulesIndex = 9;
								}

								Int16 useAdvancedWorkflowRules = 0;

								// Only live rows carry the rules flag; the post-increment moves
								// the index to the duration column. For example, 12 reads the flag
								// and the duration is taken from 13. Archived rows leave the flag
								// at 0, so the exclusion check below never runs for them.
								if (!sql.ToString().Contains("FINISHED"))
								{
									useAdvancedWorkflowRules = Convert.ToInt16(databaseReader.GetColumnValue(advancedWorkflowRulesIndex++), CultureInfo.InvariantCulture);
								}

								int expectedDuration = Convert.ToInt32(databaseReader.GetColumnValue(advancedWorkflowRulesIndex), CultureInfo.InvariantCulture);

								// Completed rows have no stored pending time, so it is derived by
								// going back from the completion by the expected duration. For
								// example, completed at 10:00:00 with a duration of 300 gives
								// 09:55:00.
								jobActivity.PendingTime = jobActivity.CompletedDate.AddSeconds(-expectedDuration);

								// This is the first optional trailing column. Its position depends
								// on the layout: 20 or 18 for archived rows and 22 or 19 for the
								// others, with the smaller value used when resource data is not
								// returned; the completed select puts the custom data first where
								// it is asked for.
								int digitalAssistantIndex = 0;

								if (sql.ToString().Contains("FINISHED"))
								{
									digitalAssistantIndex = 20;

									if (sqlGeneratorResources.DoNotReturnResourceData(activityFilter, useActivityDesignType))
									{
										digitalAssistantIndex = 18;
									}
								}
								else
								{
									digitalAssistantIndex = 22;

									if (sqlGeneratorResources.DoNotReturnResourceData(activityFilter, useActivityDesignType))
									{
										digitalAssistantIndex = 19;
									}

									if (activityFilter.ReturnCustomData)
									{
										jobActivity.CustomData = Convert.ToString(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										digitalAssistantIndex++;
									}
								}

								// When present, this column holds the completing resource's id; a
								// database null leaves CompletedById unset, but the column is
								// consumed either way so later positions stay aligned.
								if (activityFilter is not null && activityFilter.ReturnAdditionalInformation && sqlGeneratorResources.ReturnResourceData(activityFilter, useActivityDesignType, false))
								{
									// The type name test detects DBNull.Value without IsDBNull;
									// any other value is expected to be a byte array.
									if (databaseReader.GetColumnValue(digitalAssistantIndex).GetType().Name.ToUpper(CultureInfo.InvariantCulture) != "DBNULL")
									{
										jobActivity.CompletedById = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(digitalAssistantIndex));
									}

									digitalAssistantIndex++;
								}

								doesExcludeActivity = false;

								// The row's flag value is ANDed with this setting, and any shared
								// bit means the activity's assigned resources must be checked
								// against the reader's resources.
								Int16 AdvancedWorkflowRuleSettings = Convert.ToInt16(Core.Model.Enumerations.AdvancedWorkflowRuleSettings.LiveActivityAssignedAllResourceId, CultureInfo.InvariantCulture);

								if (Convert.ToBoolean(useAdvancedWorkflowRules & AdvancedWorkflowRuleSettings))
								{
									// This dereferences ResourceId and LoanResource on the filter,
									// so both must be set whenever a flagged row appears.
									if (activityFilter is not null && !doesResourcesFormatted)
									{
										resources = resourceSqlGenerator.GetResources(activityFilter.UseResourceId,
																					activityFilter.ResourceId.Id,
																					activityFilter.UseCombinedWorkQueue,
																					activityFilter.UseLoanResource,
																					activityFilter.LoanResource.Id,
																					false);
										doesResourcesFormatted = true;
									}

									// The group list is the resource's groups followed by a comma
									// and the resource's own formatted id, built only when there
									// is no resource list or the caller wants the work queue view.
									if (!doesResourceGroupTableProcessed)
									{
										if (string.IsNullOrEmpty(resources.AllResources) || (activityFilter != null && activityFilter.GetWorkQueue))
										{
											formattedResources = resourceSqlGenerator.RetrieveGroups(resource.Id);
											formattedResources = formattedResources + "," + mainDatabaseAccessor.FormatGuid(resource.Id);
											doesResourceGroupTableProcessed = true;
										}
									}

									// The group list is used when GetResources gave nothing or
									// GetWorkQueue is set; otherwise the full resource list from
									// GetResources is used.
									if (string.IsNullOrEmpty(resources.AllResources))
									{
										doesExcludeActivity = IsExcludedFromActivity(formattedResources, jobActivity.JobId, jobActivity.NodeId, jobActivity.EmbeddedProcessCount);
									}
									else 
									{
										if (activityFilter is not null && activityFilter.GetWorkQueue)
										{
											doesExcludeActivity = IsExcludedFromActivity(formattedResources, jobActivity.JobId, jobActivity.NodeId, jobActivity.EmbeddedProcessCount);
										}
										else
										{
											doesExcludeActivity = IsExcludedFromActivity(resources.AllResources, jobActivity.JobId, jobActivity.NodeId, jobActivity.EmbeddedProcessCount);
										}
									}

									// A matching activity is remembered in ExcludedActivities and
									// skipped below, so none of its trailing columns are read.
									if (doesExcludeActivity)
									{
										AddExcludedActivitiesToLookup(jobActivity.JobId, jobActivity.NodeId, jobActivity.EmbeddedProcessCount, jobActivity.ResourceId);
									}
								}
								if (!doesExcludeActivity)
								{
									// Completed rows are marked Completed without reading a status
									// column, so no index advance happens here.
									if (activityFilter is not null && activityFilter.ReturnStatus)
									{
										jobActivity.LiveActivityStatus = LiveActivityStatus.Completed;
									}

									// Four SLA dates in the order 5, 4, 3, 2, then the job state,
									// occupy consecutive columns; the dates go to the SLA
									// generator in that same order.
									if (activityFilter is not null && activityFilter.ReturnJobRag)
									{
										DateTime jobSlaStatus5Date = Convert.ToDateTime(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										digitalAssistantIndex++;

										DateTime jobSlaStatus4Date = Convert.ToDateTime(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										digitalAssistantIndex++;

										DateTime jobSlaStatus3Date = Convert.ToDateTime(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										digitalAssistantIndex++;

										DateTime jobSlaStatus2Date = Convert.ToDateTime(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										digitalAssistantIndex++;

										SLAStatus jobSlaStatus = slaSqlGenerator.GetSLAStatusBasedOnCurrentTime(jobSlaStatus5Date, jobSlaStatus4Date, jobSlaStatus3Date, jobSlaStatus2Date);

										jobActivity.JobSlaStatus = jobSlaStatus;
										jobActivity.JobState = Convert.ToString(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										digitalAssistantIndex++;
									}

									// AnyResource is the default; a resource process skill column
									// exists only when the mapped setting is SpecificResource.
									var skillUsageOverride = SkillUsage.AnyResource;

									if (activityFilter is not null)
									{
										skillUsageOverride = workQueueSqlGenerator.GetResourceSkill(activityFilter.UseSkillUsage);
									}

									if (activityFilter is not null && activityFilter.ReturnResourceProcessSkill && skillUsageOverride == SkillUsage.SpecificResource)
									{
										jobActivity.ResourceProcessSkill = Convert.ToString(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										digitalAssistantIndex++;
									}

									// The same column fills both the expected duration and the
									// time spent. Pending time moves back again by the time spent:
									// from 09:55:00 with 120 seconds spent it becomes 09:53:00.
									// Time saved is target minus spent, floored at zero: target
									// 600 and spent 120 give 480, and no target gives 0.
									if (activityFilter is not null && activityFilter.ReturnActivityExpectedDuration)
									{
										jobActivity.ActivityExpectedDuration = Convert.ToInt32(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										jobActivity.TimeSpentInSeconds = new TimePeriod(Convert.ToInt32(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture));
										digitalAssistantIndex++;

										jobActivity.PendingTime = jobActivity.PendingTime.AddSeconds(-jobActivity.TimeSpentInSeconds.TotalSeconds);

										int timeSavedInSeconds = 0;

										if (jobActivity.TargetDuration.TotalSeconds > 0)
										{
											timeSavedInSeconds = jobActivity.TargetDuration.TotalSeconds - jobActivity.TimeSpentInSeconds.TotalSeconds;

											timeSavedInSeconds = timeSavedInSeconds > 0 ? timeSavedInSeconds : 0;
										}

										jobActivity.TimeSavedByDigitalAssistant = new TimePeriod(timeSavedInSeconds);
									}

									// Reads the definition field columns and advances the running
									// index by the number of fields read.
									jobActivity.Fields = ReadWorkQueueDefinitionFields(activityFilter, databaseReader, ref digitalAssistantIndex);

									// Only non-archived rows carry the suspend reason and, with
									// resource data, the profile picture name.
									if (!sql.ToString().Contains("FINISHED"))
									{
										jobActivity.SuspendReason = Convert.ToString(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture).Trim();
										digitalAssistantIndex++;

										if (!activityFilter.CompletedWork)
										{
											jobActivity.TimePendingInSeconds = new TimePeriod(Convert.ToInt32(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture));
											digitalAssistantIndex++;
										}

										if (sqlGeneratorResources.ReturnResourceData(activityFilter, useActivityDesignType, false))
										{
											jobActivity.ResourceProfilePictureName = Convert.ToString(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture).Trim();
											digitalAssistantIndex++;
										}
									}

									// The machine name column exists only outside multitenant
									// deployments; a database null becomes "Unknown", and the
									// column is consumed in both cases.
									if (!ApplicationSettings.IsMultitenantDeployment)
									{
										if (!databaseReader.IsDBNull(digitalAssistantIndex))
										{
											jobActivity.MachineName = Convert.ToString(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture).Trim();
										}
										else
										{
											jobActivity.MachineName = "Unknown";
										}

										digitalAssistantIndex++;
									}

									// These five organisation and loan filters add a completing
									// resource name column at the end of the row.
									if (activityFilter.AssignedResourceFilter == DynamicResourceFilterType.CurrentResourceWithLoan 
										|| activityFilter.AssignedResourceFilter == DynamicResourceFilterType.OrganizationWorkBox 
										|| activityFilter.AssignedResourceFilter == DynamicResourceFilterType.OrganizationWorkBoxWithLoan 
										|| activityFilter.AssignedResourceFilter == DynamicResourceFilterType.CurrentResourceWorkBoxWithOrganization 
										|| activityFilter.AssignedResourceFilter == DynamicResourceFilterType.ActivityPrimaryAndSecondaryUsers)
									{
										jobActivity.CompletedByName = Convert.ToString(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture).Trim();
										digitalAssistantIndex++;
									}								

									// Updates the paging bookmarks from this kept row; see
									// SetFirstAndLastRowItems for how page direction decides which
									// end moves.
									SetFirstAndLastRowItems(activityFilter, jobActivity, ref lastDueDateRetrieved, ref lastPendingTimeRetrieved, ref lastPriorityRetrieved, ref firstDueDateRetrieved, ref firstPendingTimeRetrieved, ref firstPriorityRetrieved, ref isFirstRow);

									// Workload is counted once per run of consecutive rows that
									// share job, node and embedded count; the previous key is
									// tracked only while workload data is requested.
									if (activityFilter is not null && activityFilter.GetWorkloadData)
									{
										ProcessWorkloadData(workQueue, jobActivity, previousJobId, previousNodeId, previousEpc);
										previousJobId = jobActivity.JobId;
										previousNodeId = jobActivity.NodeId;
										previousEpc = jobActivity.EmbeddedProcessCount;
									}

									// Only rows that survive duplicate and exclusion checks are
									// kept and count toward MaxActivitiesCount.
									jobActivities.Add(jobActivity);
								}

							}
							else
							{
								if (activityFilter is not null && jobActivities.Count == activityFilter.MaxActivitiesCount)
								{
									break;
								}

								jobActivity = new JobActivitySummary();
								// The live layout is read for work still in the queue; the generic
								// reader consumes the fixed leading columns.
								jobActivity = ReadGenericWorkQueueColumns(activityFilter, databaseReader);

								if (!DoesJobIdExists(activityFilter, jobActivity.JobId, jobIds))
								{
									JobIdentity jobId = new JobIdentity();
									jobId.Id = jobActivity.JobId;

									jobIds.Add(jobId);
								}

								// The rules flag sits at 16, or at 14 when the two resource
								// columns are absent.
								int digitalAssistantIndex = 16;

								bool useActivityDesignType = true;

								if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
								{
									useActivityDesignType = false;
								}

								if (sqlGeneratorResources.DoNotReturnResourceData(activityFilter, useActivityDesignType))
								{
									digitalAssistantIndex = 14;
								}

								Int16 useAdvancedWorkflowRules = Convert.ToInt16(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);

								// Document and page counts are read again from 22 and 23, or from
								// 20 and 21 without resource columns, overwriting what the generic
								// reader set, and the optional columns follow them.
								digitalAssistantIndex = 22;

								if (sqlGeneratorResources.DoNotReturnResourceData(activityFilter, useActivityDesignType))
								{
									digitalAssistantIndex = 20;
								}

								jobActivity.DocumentCount = Convert.ToInt16(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
								digitalAssistantIndex++;

								jobActivity.PageCount = Convert.ToInt16(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
								digitalAssistantIndex++;

								if (activityFilter is not null && activityFilter.ReturnCustomData)
								{
									jobActivity.CustomData = Convert.ToString(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
									digitalAssistantIndex++;
								}

								// In the live layout this column is the assigned resource id and
								// fills ResourceId instead of CompletedById.
								if (activityFilter is not null && activityFilter.ReturnAdditionalInformation && sqlGeneratorResources.ReturnResourceData(activityFilter, useActivityDesignType, false))
								{
									if (databaseReader.GetColumnValue(digitalAssistantIndex).GetType().Name.ToUpper(CultureInfo.InvariantCulture) != "DBNULL")
									{
										jobActivity.ResourceId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(digitalAssistantIndex));
									}

									digitalAssistantIndex++;
								}

								doesExcludeActivity = false;

								Int16 AdvancedWorkflowRuleSettings = Convert.ToInt16(Core.Model.Enumerations.AdvancedWorkflowRuleSettings.LiveActivityAssignedAllResourceId, CultureInfo.InvariantCulture);

								if (Convert.ToBoolean(useAdvancedWorkflowRules & AdvancedWorkflowRuleSettings))
								{
									// With no resource on the filter, flagged rows are never
									// checked, so nothing is excluded.
									if (activityFilter.ResourceId != null)
									{
										if (activityFilter is not null && !doesResourcesFormatted)
										{
											resources = resourceSqlGenerator.GetResources(activityFilter.UseResourceId,
																			activityFilter.ResourceId.Id,
																			activityFilter.UseCombinedWorkQueue,
																			activityFilter.UseLoanResource,
																			activityFilter.LoanResource.Id,
																			false);

											doesResourcesFormatted = true;
										}

										if (!doesResourceGroupTableProcessed)
										{
											if (string.IsNullOrEmpty(resources.AllResources) || (activityFilter != null && activityFilter.GetWorkQueue))
											{
												formattedResources = resourceSqlGenerator.RetrieveGroups(resource.Id);
												formattedResources = formattedResources + "," + mainDatabaseAccessor.FormatGuid(resource.Id);
												doesResourceGroupTableProcessed = true;
											}
										}

										if (string.IsNullOrEmpty(resources.AllResources))
										{
											doesExcludeActivity = IsExcludedFromActivity(formattedResources, jobActivity.JobId, jobActivity.NodeId, jobActivity.EmbeddedProcessCount);
										}
										else
										{
											if (activityFilter is not null && activityFilter.GetWorkQueue)
											{
												doesExcludeActivity = IsExcludedFromActivity(formattedResources, jobActivity.JobId, jobActivity.NodeId, jobActivity.EmbeddedProcessCount);
											}
											else
											{
												doesExcludeActivity = IsExcludedFromActivity(resources.AllResources, jobActivity.JobId, jobActivity.NodeId, jobActivity.EmbeddedProcessCount);
											}
										}

										if (doesExcludeActivity)
										{
											AddExcludedActivitiesToLookup(jobActivity.JobId, jobActivity.NodeId, jobActivity.EmbeddedProcessCount, jobActivity.ResourceId);
										}
									}
								}

								if (!doesExcludeActivity)
								{
									// Live rows carry their status as a number cast to
									// LiveActivityStatus.
									if (activityFilter is not null && activityFilter.ReturnStatus)
									{
										jobActivity.LiveActivityStatus = (LiveActivityStatus)Convert.ToInt16(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										digitalAssistantIndex++;
									}

									if (activityFilter is not null && activityFilter.ReturnJobRag)
									{
										DateTime jobSlaStatus5Date = Convert.ToDateTime(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										digitalAssistantIndex++;

										DateTime jobSlaStatus4Date = Convert.ToDateTime(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										digitalAssistantIndex++;

										DateTime jobSlaStatus3Date = Convert.ToDateTime(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										digitalAssistantIndex++;

										DateTime jobSlaStatus2Date = Convert.ToDateTime(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										digitalAssistantIndex++;

										SLAStatus jobSlaStatus = slaSqlGenerator.GetSLAStatusBasedOnCurrentTime(jobSlaStatus5Date, jobSlaStatus4Date, jobSlaStatus3Date, jobSlaStatus2Date);
										jobActivity.JobSlaStatus = jobSlaStatus;
										jobActivity.JobState = Convert.ToString(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										digitalAssistantIndex++;
									}

									var skillUsageOverride = SkillUsage.AnyResource;

									if (activityFilter is not null)
									{
										skillUsageOverride = workQueueSqlGenerator.GetResourceSkill(activityFilter.UseSkillUsage);
									}

									if (activityFilter is not null && activityFilter.ReturnResourceProcessSkill && skillUsageOverride == SkillUsage.SpecificResource)
									{
										jobActivity.ResourceProcessSkill = Convert.ToString(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										digitalAssistantIndex++;
									}

									if (activityFilter is not null && activityFilter.ReturnActivityExpectedDuration)
									{
										jobActivity.ActivityExpectedDuration = Convert.ToInt32(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										jobActivity.TimeSpentInSeconds = new TimePeriod(Convert.ToInt32(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture));
										digitalAssistantIndex++;
									}

									// Activity RAG uses four more SLA dates in the order 5, 4, 3,
									// 2, after the job RAG and duration columns.
									if (activityFilter is not null && activityFilter.ReturnActivityRag)
									{
										DateTime activitySlaStatus5Date = Convert.ToDateTime(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										digitalAssistantIndex++;

										DateTime activitySlaStatus4Date = Convert.ToDateTime(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										digitalAssistantIndex++;

										DateTime activitySlaStatus3Date = Convert.ToDateTime(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										digitalAssistantIndex++;

										DateTime activitySlaStatus2Date = Convert.ToDateTime(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										digitalAssistantIndex++;

										SLAStatus activitySlaStatus = slaSqlGenerator.GetSLAStatusBasedOnCurrentTime(activitySlaStatus5Date, activitySlaStatus4Date, activitySlaStatus3Date, activitySlaStatus2Date);
										jobActivity.ActivitySlaStatus = activitySlaStatus;
									}

									// When requested, the score column overwrites the score the
									// generic reader took from column 12.
									if (activityFilter is not null && activityFilter.ReturnScore)
									{
										jobActivity.Score = Convert.ToInt16(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture);
										digitalAssistantIndex++;
									}

									jobActivity.Fields = ReadWorkQueueDefinitionFields(activityFilter, databaseReader, ref digitalAssistantIndex);

									// Every live row carries the suspend reason and the pending
									// seconds after the definition fields.
									jobActivity.SuspendReason = Convert.ToString(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture).Trim();
									digitalAssistantIndex++;

									jobActivity.TimePendingInSeconds = new TimePeriod(Convert.ToInt32(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture));
									digitalAssistantIndex++;

									if (sqlGeneratorResources.ReturnResourceData(activityFilter, useActivityDesignType, false))
									{
										jobActivity.ResourceProfilePictureName = Convert.ToString(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture).Trim();
										digitalAssistantIndex++;
									}

									// Unlike the completed branch, the live layout includes the
									// machine name only when the filter also sets UseMachineName.
									if (!ApplicationSettings.IsMultitenantDeployment && activityFilter.UseMachineName)
									{
										if (!databaseReader.IsDBNull(digitalAssistantIndex))
										{
											jobActivity.MachineName = Convert.ToString(databaseReader.GetColumnValue(digitalAssistantIndex), CultureInfo.InvariantCulture).Trim();
										}
										else
										{
											jobActivity.MachineName = "Unknown";
										}

										digitalAssistantIndex++;
									}

									// These four filters replace the resource name with a fixed
									// text without reading any column.
									if (activityFilter.AssignedResourceFilter == DynamicResourceFilterType.CurrentResourceWithLoan 
										|| activityFilter.AssignedResourceFilter == DynamicResourceFilterType.OrganizationWorkBox 
										|| activityFilter.AssignedResourceFilter == DynamicResourceFilterType.OrganizationWorkBoxWithLoan 
										|| activityFilter.AssignedResourceFilter == DynamicResourceFilterType.CurrentResourceWorkBoxWithOrganization)
									{
										jobActivity.ResourceName = "TaldeRo";
									}

									// This filter adds a name column and a type column. A non-zero
									// type gives the fixed text, a non-empty name replaces the
									// generic reader's value, and an empty name keeps it.
									if (activityFilter.AssignedResourceFilter == DynamicResourceFilterType.ActivityPrimaryAndSecondaryUsers)
									{
										string resourceName = Convert.ToString(databaseReader.GetColumnValue(digitalAssistantIndex++), CultureInfo.InvariantCulture).Trim();

										int resourceType = Convert.ToInt16(databaseReader.GetColumnValue(digitalAssistantIndex++), CultureInfo.InvariantCulture);

										if (activityFilter is not null && resourceType != 0)
										{
											jobActivity.ResourceName = "TaldeRo";
										}
										else if (!string.IsNullOrEmpty(resourceName))
										{
											jobActivity.ResourceName = resourceName;
										}
									}

									SetFirstAndLastRowItems(activityFilter, jobActivity, ref lastDueDateRetrieved, ref lastPendingTimeRetrieved, ref lastPriorityRetrieved, ref firstDueDateRetrieved, ref firstPendingTimeRetrieved, ref firstPriorityRetrieved, ref isFirstRow);

									if (activityFilter is not null && activityFilter.GetWorkloadData)
									{
										ProcessWorkloadData(workQueue, jobActivity, previousJobId, previousNodeId, previousEpc);
										previousJobId = jobActivity.JobId;
										previousNodeId = jobActivity.NodeId;
										previousEpc = jobActivity.EmbeddedProcessCount;
									}

									jobActivities.Add(jobActivity);
								}
							}
						}
						else
						{
							// Aggregate queries return their value in column 0, with a database
							// null giving 0; otherwise column 0 is the total activity count. Each
							// row overwrites the value, so the last row read wins.
							if (activityFilter.AggregateStandardField != ActivityStandardField.NoGrouping)
							{
								if (!databaseReader.IsDBNull(0))
								{
									workQueue.QueryResultValue = Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
								}
								else
								{
									workQueue.QueryResultValue = 0;
								}
							}
							else
							{
								workQueue.TotalActivityCount = Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
							}
						}
					}
				}
			}
			catch (DbException dbException)
			{
				// A database error whose message contains the text for ShownColumnNumberExceeded
				// becomes a StaleVersion user error; every other database error becomes a
				// DatabaseException system error. Exceptions of other types are not wrapped here.
				if (dbException.Message.Contains(ErrorStrings.GetErrorString(ErrorCode.ShownColumnNumberExceeded)))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.StaleVersion, dbException);
				}
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, dbException);
			}

			// Job ids are returned only when asked for.
			if (activityFilter != null && activityFilter.ReturnJobIds)
			{
				workQueue.JobIdentityCollection = jobIds;
			}

			// With no kept rows, the bookmarks come from the filter's start values instead. A
			// missing start date or pending time is set to now on the caller's filter object. For
			// example, UseStartDate with 10:00:00 paging Down gives a first date of 10:00:01 and a
			// last date of 10:00:00.
			if (jobActivities.Count <= 0)
			{
				if (activityFilter != null)
				{
					if (!activityFilter.StartDateTime.HasValue)
					{
						activityFilter.StartDateTime = DateTime.Now;
					}
				}

				if (activityFilter != null)
				{
					if (!activityFilter.StartPendingTime.HasValue)
					{
						activityFilter.StartPendingTime = DateTime.Now;
					}
				}

				if (activityFilter != null)
				{
					firstDueDateRetrieved = GetFirstDateTime(activityFilter.UseStartDate, activityFilter.StartDateTime.Value, activityFilter.PageDirection);
					firstPendingTimeRetrieved = GetFirstDateTime(activityFilter.UseStartPendingTime, activityFilter.StartPendingTime.Value, activityFilter.PageDirection);
					lastDueDateRetrieved = GetLastDateTime(activityFilter.UseStartDate, activityFilter.StartDateTime.Value, activityFilter.PageDirection);
					lastPendingTimeRetrieved = GetLastDateTime(activityFilter.UseStartPendingTime, activityFilter.StartPendingTime.Value, activityFilter.PageDirection);
				}
			}

			workQueue.FirstDueDate = firstDueDateRetrieved;
			workQueue.FirstPendingTime = firstPendingTimeRetrieved;
			workQueue.LastDueDate = lastDueDateRetrieved;
			workQueue.LastPendingTime = lastPendingTimeRetrieved;
			workQueue.FirstPriority = firstPriorityRetrieved;
			workQueue.LastPriority = lastPriorityRetrieved;
			// Sorting only reorders the list, so the obtained count is the number of kept rows
			// either way.
			workQueue.JobActivitySummaryCollection = SortJobActivitySummaryCollection(jobActivities, activityFilter);
			workQueue.NumberOfActivitiesObtained = jobActivities.Count;

			return workQueue;
		}
		#endregion

		#region ReadWorkQueueOverview
		/// <summary>
		/// This method is used to retrieve a list of activities that are attached to a
		/// given resource in the work queue; the core massage wall/workbox.
		/// </summary>
		/// <param name="sql">This is the sql to retrieve the work queue.</param>
		/// <param name="resource">This is the resource we wish to retrieve the work queue for.</param>
		/// <param name="activityFilter">This class is used to works the data retrieval mechanism.</param>
		/// <returns>An array of info class objects that represent the the activities attached to the resource in the agility system.</returns>
		/// <exception cref="UserException">A valid error code in the UserException.</exception>
		/// <exception cref="SystemException">A valid error code in the UserException.</exception>
		public WorkQueueOverview ReadWorkQueueOverview(string sql,
											  ResourceIdentity resource,
											  JobActivityFilter activityFilter,
											  bool getAdditionalData)
		{
			// Per-definition workloads gather here and are attached to the overview by
			// ProcessRuntimeWorkloadData.
			WorkQueueOverview workQueueOverview = new WorkQueueOverview();
			WorkQueueDefinitionWorkloadCollection workQueueDefinitionWorkloadCollection = new WorkQueueDefinitionWorkloadCollection();

			try
			{
				ArgumentValidator.ValidateForNotNull("resource", resource);
				ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);
				ArgumentValidator.ValidateForNotNull("sql", sql);
				DatabaseCommand databaseCommand = mainDatabaseAccessor.GetSqlStringCommand(sql);
				// The simulation id is bound only when the filter has one, so the SQL must
				// reference @SimulationId only in that case.
				if (!string.IsNullOrEmpty(activityFilter.SimulationId))
				{
					mainDatabaseAccessor.AddInParameter(databaseCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(activityFilter.SimulationId));
				}

				// Previous key for counting workload once per run of consecutive rows with the
				// same job, node and embedded count.
				string previousJobId = string.Empty;
				Int16 previousNodeId = 0;
				Int16 previousEpc = 0;

				using (DatabaseReader databaseReader = mainDatabaseAccessor.ExecuteReader(databaseCommand))
				{
					while (databaseReader.Read())
					{
						JobActivitySummary currentJobActivity = new JobActivitySummary();
						// The overview layout is 0 job, 1 node, 2 due date, 3 embedded count, 4
						// rules flag, 5 process, 6 version, 7 priority, 8 expected duration, 9
						// status and 10 type. Column 11 is never read.
						currentJobActivity = PopulateJobActivities(databaseReader);

						Int16 useAdvancedWorkflowRules = Convert.ToInt16(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);

						// GetAdvancedWorkFlowDetails returns true for an excluded row, which is
						// then skipped entirely and counted nowhere.
						if (!GetAdvancedWorkFlowDetails(resource, activityFilter, currentJobActivity, useAdvancedWorkflowRules))
						{
							int expectedDuration = Convert.ToInt32(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture);

							// Optional columns start at 12: definition id, definition name and one
							// skipped column when additional data is requested, then the four SLA
							// dates. Without additional data, the dates start at 12.
							int columnIndex = 12;

							string workQueueDefinitionId = string.Empty;
							string workQueueDefinitionName = string.Empty;

							if (getAdditionalData)
							{
								if (!databaseReader.IsDBNull(columnIndex))
								{
									workQueueDefinitionId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(columnIndex));
								}

								columnIndex++;

								if (!databaseReader.IsDBNull(columnIndex))
								{
									workQueueDefinitionName = Convert.ToString(databaseReader.GetColumnValue(columnIndex), CultureInfo.InvariantCulture).Trim();
								}

								columnIndex++;

								columnIndex++;

								currentJobActivity.ActivityExpectedDuration = expectedDuration;

								currentJobActivity.WorkQueueDefinitionName = workQueueDefinitionName;
							}

							// Placeholder dates; they are only used when
							// ReturnActivitiesByRagCount is set, and then they are replaced from
							// the row.
							DateTime jobSlaStatus5Date = DateTime.Now;
							DateTime jobSlaStatus4Date = DateTime.Now;
							DateTime jobSlaStatus3Date = DateTime.Now;
							DateTime jobSlaStatus2Date = DateTime.Now;

							if (activityFilter.ReturnActivitiesByRagCount)
							{
								jobSlaStatus5Date = Convert.ToDateTime(databaseReader.GetColumnValue(columnIndex), CultureInfo.InvariantCulture);
								columnIndex++;

								jobSlaStatus4Date = Convert.ToDateTime(databaseReader.GetColumnValue(columnIndex), CultureInfo.InvariantCulture);
								columnIndex++;

								jobSlaStatus3Date = Convert.ToDateTime(databaseReader.GetColumnValue(columnIndex), CultureInfo.InvariantCulture);
								columnIndex++;

								jobSlaStatus2Date = Convert.ToDateTime(databaseReader.GetColumnValue(columnIndex), CultureInfo.InvariantCulture);
								columnIndex++;
							}

							// Without additional data, the id and name stay empty, and the
							// per-definition workload step is skipped because the name is empty.
							WorkQueueDefinitionIdentity workQueueDefinitionIdentity = new WorkQueueDefinitionIdentity();
							workQueueDefinitionIdentity.Id = workQueueDefinitionId;
							workQueueDefinitionIdentity.Name = workQueueDefinitionName;

							// The date arguments are passed in 2, 3, 4, 5 order into parameters
							// named 5, 4, 3, 2. The method then passes them on in reverse, so the
							// SLA generator receives the 5, 4, 3, 2 order that ReadWorkQueue uses.
							ProcessRuntimeWorkloadData(expectedDuration,
													   currentJobActivity,
													   workQueueDefinitionIdentity,
													   workQueueOverview,
													   activityFilter,
													   workQueueDefinitionWorkloadCollection,
													   previousJobId,
													   previousNodeId,
													   previousEpc,
													   jobSlaStatus2Date,
													   jobSlaStatus3Date,
													   jobSlaStatus4Date,
													   jobSlaStatus5Date);

							// Updated for every kept row, so workload counting in the next row
							// compares against this one.
							previousJobId = currentJobActivity.JobId;
							previousNodeId = currentJobActivity.NodeId;
							previousEpc = currentJobActivity.EmbeddedProcessCount;

							// Pending, alert and overdue counts are per row; unlike the workload
							// counts, they are not limited to changes in the job, node and
							// embedded count key.
							if (currentJobActivity.LiveActivityStatus == LiveActivityStatus.Pending)
							{
								GetPendingActivitiesCount(activityFilter.UseCombinedWorkQueue, workQueueOverview);

							}

							if (currentJobActivity.LiveActivityType == LiveActivityType.Notification)
							{
								workQueueOverview.AlertsPending++;
							}

							// The due date is compared with local now, so it must be stored in
							// local time for this count to be right.
							if (currentJobActivity.DueDate < DateTime.Now)
							{
								GetActivitiesOverDue(activityFilter.UseCombinedWorkQueue, workQueueOverview);
							}

							if (activityFilter.PopulateActivities)
							{
								workQueueOverview.Activities.Add(currentJobActivity);
							}
						}
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, dbException);
			}

			return workQueueOverview;
		}
		#endregion

		#region ReadGetActivities

		/// <summary>
		/// This method is used to retrieve batches activities
		/// of what was retrieved from the work queue
		/// </summary>
		/// <param name="sql">This is the sql to retrieve the work queue.</param>
		/// <param name="resource">This is the resource we wish to retrieve the work queue for.</param>
		/// <param name="activityFilter">This class is used to works the data retrieval mechanism.</param>
		/// <param name="parameters">This is the collection of parameters we are going to use in the query.</param>
		/// <returns>a collection of Activities.</returns>
		/// <exception cref="UserException">A valid error code in the UserException.</exception>
		/// <exception cref="SystemException">A valid error code in the UserException.</exception>
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required")]
		public JobActivities ReadGetActivities(string sql,
											   ResourceIdentity resource,
											   JobActivityFilter activityFilter,
											   ref DatabaseParameterInfoCollection parameters)
		{
			// These checks run outside any try, so their exceptions reach the caller unwrapped by
			// the database error handling.
			ArgumentValidator.ValidateForNotNull("resource", resource);
			ArgumentValidator.ValidateForNotNull("sql", sql);
			JobActivities jobActivities = new JobActivities();

			// Forces the caller's filter to request additional information, extended definition
			// fields, status and pending time, which changes the column layout ReadWorkQueue
			// expects. The changes stay on the caller's object after the call.
			if (activityFilter != null)
			{
				activityFilter.ReturnAdditionalInformation = true;
				activityFilter.ExtendedWorkQueueAsStandard = true;
				activityFilter.ReturnStatus = true;
				activityFilter.ReturnPendingTime = true;
			}
			
			WorkQueue workQueue = ReadWorkQueue(sql, resource, activityFilter, ref parameters);

			jobActivities.JobActivitySummaryCollection = workQueue.JobActivitySummaryCollection;
			jobActivities.JobIdentityCollection = workQueue.JobIdentityCollection;
			jobActivities.WorkloadActivityCount = workQueue.WorkloadActivityCount;
			jobActivities.WorkloadTotalSeconds = workQueue.WorkloadTotalSeconds;
			// Workload seconds are wrapped as a TimePeriod; the aggregate value and total count
			// are filled only when the filter ran a count query.
			TimePeriod workload = new TimePeriod(jobActivities.WorkloadTotalSeconds);
			jobActivities.Workload = workload;
			jobActivities.TotalAggregateValue = workQueue.QueryResultValue;
			jobActivities.TotalActivityCount = workQueue.TotalActivityCount;

			return jobActivities;
		}
		#endregion

		#region CalculateWorkQueueRows

		/// <summary>
		/// In case of considering Digital Assistant Execution Count, we need to calculate what rows needs to be retrieved from the Work Queue
		/// </summary>
		/// <param name="rowsToRetrieve">The number rows to be retrieved</param>
		/// <param name="sqlExecutionCount">Digital Assistant Execution Count</param>
		/// <param name="doesRowsUpdated">This output will be used to track if "rowstoretrieve" value has been updated or not</param>
		/// <returns>Updated Record Count for rowstoretrieve value</returns>
		[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId="2#", Justification="we need it here")]
		public int CalculateWorkQueueRows(int rowsToRetrieve, int sqlExecutionCount,out bool doesRowsUpdated)
		{
			// Multiplies the row count by twice the execution count when the product fits in an
			// int. For example, 50 rows and a count of 3 give 300 with the flag set. For
			// 400,000,000 rows, int.MaxValue / 6 is 357,913,941, so the input is returned
			// unchanged with the flag false. A count of 0 throws DivideByZeroException, and a
			// count above int.MaxValue / 2 throws OverflowException.
			doesRowsUpdated = false;
			int updatedRowsToRetrieve = rowsToRetrieve;

			if ((int.MaxValue / checked(2 * sqlExecutionCount)) >= rowsToRetrieve)
			{
				updatedRowsToRetrieve = checked(rowsToRetrieve * 2 * sqlExecutionCount);
				doesRowsUpdated = true;
			}
			return updatedRowsToRetrieve;
		}
		#endregion

		#endregion


		#region Helper Methods

		/// <summary>
		/// Generic WorkQueue columns
		/// </summary>
		/// <param name="activityFilter">Filter to specify which column to select</param>
		/// <param name="databaseReader">The database Reader</param>
		/// <returns>JobActivitySummary</returns>
		private JobActivitySummary ReadGenericWorkQueueColumns(JobActivityFilter activityFilter, DatabaseReader databaseReader)
		{
			// Completed rows use columns 0 to 8, skip 9 and continue from 10. Live rows use
			// columns 0 to 12 and continue from 13. Each branch then reads a variable run of
			// columns with a running index.
			JobActivitySummary jobActivity = new JobActivitySummary();

			if (activityFilter.CompletedWork)
			{
				jobActivity.JobId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
				jobActivity.ProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(1));
				jobActivity.NodeId = Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
				jobActivity.CompletedDate = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);

				// A database null converts to an empty string, so a missing due date falls back to
				// the completion date in column 3.
				if (!string.IsNullOrEmpty(databaseReader.GetColumnValue(4).ToString()))
				{
					jobActivity.DueDate = Convert.ToDateTime(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
				}
				else
				{
					jobActivity.DueDate = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
				}

				jobActivity.EmbeddedProcessCount = Convert.ToInt16(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
				jobActivity.Version = Convert.ToDouble(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);

				jobActivity.NodeName = Convert.ToString(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
				jobActivity.ProcessName = Convert.ToString(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();


				// With resource columns, the name, the type and one skipped column take 10 to 12,
				// and pending seconds land at 13; without them, pending seconds are at 10.
				int index = 10;

				bool useActivityDesignType = true;
				
				if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
				{
					useActivityDesignType = false;
				}

				
				if (!activityFilter.ReturnOnlyAutomatic)
				{
					if (useActivityDesignType)
					{
						string resourceName = Convert.ToString(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture).Trim();

						// An empty resource name falls back to the filter's user resource name.
						if (!string.IsNullOrEmpty(resourceName))
						{
							jobActivity.CompletedByName = resourceName;
						}
						else
						{
							if (activityFilter is not null)
							{
								jobActivity.CompletedByName = activityFilter.UsersResourceName;
							}
						}

						jobActivity.CompletedByType = (ResourceType)Convert.ToInt16(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture);
						index++;
					}
				}

				jobActivity.TimePendingInSeconds = new TimePeriod(Convert.ToInt32(databaseReader.GetColumnValue(index), CultureInfo.InvariantCulture));
				index++;

				string caseReference = Convert.ToString(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture).Trim();

				if (!string.IsNullOrEmpty(caseReference))
				{
					jobActivity.AssociatedCase = new CaseIdentity();
					jobActivity.AssociatedCase.CaseReference = caseReference;
				}
				// The column after the case reference is skipped; live type, node type, digital
				// assistant flag, target duration, document count and page count follow in that
				// order.
				index++;

				jobActivity.LiveActivityType = (LiveActivityType)Convert.ToInt32(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture);
				jobActivity.NodeType = Convert.ToInt16(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture);
				jobActivity.CompletedByDigitalAssistant = Convert.ToBoolean(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture);
				jobActivity.TargetDuration = new TimePeriod(Convert.ToInt32(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture));
				jobActivity.DocumentCount = Convert.ToInt16(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture);
				jobActivity.PageCount = Convert.ToInt16(databaseReader.GetColumnValue(index), CultureInfo.InvariantCulture);
			}
			else
			{
				jobActivity.JobId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
				jobActivity.ProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(1));
				jobActivity.NodeId = Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
				jobActivity.DueDate = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
				jobActivity.Priority = Convert.ToInt16(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
				jobActivity.EmbeddedProcessCount = Convert.ToInt16(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
				jobActivity.Version = Convert.ToDouble(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);
				jobActivity.NodeName = Convert.ToString(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
				jobActivity.Description = Convert.ToString(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture);
				jobActivity.SecurityLevel = Convert.ToInt16(databaseReader.GetColumnValue(10), CultureInfo.InvariantCulture);
				jobActivity.SkillLevel = Convert.ToInt16(databaseReader.GetColumnValue(11), CultureInfo.InvariantCulture);
				jobActivity.Score = Convert.ToInt16(databaseReader.GetColumnValue(12), CultureInfo.InvariantCulture);
				// Help text is a copy of the description; the process name comes from column 9,
				// which the completed layout leaves unread.
				jobActivity.HelpText = jobActivity.Description;

				jobActivity.ProcessName = Convert.ToString(databaseReader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();

				// With resource data, the name and type occupy 13 and 14. The associated file
				// follows, then one skipped column, the pending time when requested, the case
				// reference and the data process id.
				int index = 13;

				bool useActivityDesignType = true;

				if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
				{
					useActivityDesignType = false;
				}

				if (!activityFilter.ReturnOnlyAutomatic)
				{
					if (useActivityDesignType)
					{
						string resourceName = Convert.ToString(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture).Trim();

						if (!string.IsNullOrEmpty(resourceName))
						{
							jobActivity.ResourceName = resourceName;
						}
						else
						{
							if (activityFilter is not null)
							{
								jobActivity.ResourceName = activityFilter.UsersResourceName;
							}
						}

						jobActivity.ResourceType = (ResourceType)Convert.ToInt16(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture);
					}
				}

				jobActivity.AssociatedFile = Convert.ToString(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture);
				index++;

				// The pending time column exists only when ReturnPendingTime is set;
				// ReadGetActivities always sets it.
				if (activityFilter is not null && activityFilter.ReturnPendingTime)
				{
					jobActivity.PendingTime = Convert.ToDateTime(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture);
				}

				string caseReference = Convert.ToString(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture).Trim();

				if (!string.IsNullOrEmpty(caseReference))
				{
					jobActivity.AssociatedCase = new CaseIdentity();
					jobActivity.AssociatedCase.CaseReference = caseReference;
				}

				// The as-cast yields null instead of throwing when the column is not a byte array,
				// such as a database null.
				jobActivity.DataProcessId = BinaryConverter.ConvertByteToString(databaseReader.GetColumnValue(index++) as byte[]);

				jobActivity.LiveActivityType = (LiveActivityType)Convert.ToInt32(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture);
				jobActivity.NodeType = Convert.ToInt16(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture);

				jobActivity.DocumentCount = Convert.ToInt16(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture);
				jobActivity.PageCount = Convert.ToInt16(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture);
			}

			return jobActivity;
		}

		/// <summary>
		/// Helper method to read Generic Work Queue columns
		/// </summary>
		/// <param name="activityFilter">The Activity Filter</param>
		/// <param name="databaseReader">The Record Set of returned records</param>
		/// <returns>Generic Work Queue info</returns>
		private JobActivitySummary ReadGenericArchiviedWorkQueueColumns(JobActivityFilter activityFilter, DatabaseReader databaseReader)
		{
			// The archived layout has pending seconds fixed at column 9; the optional resource
			// name sits at 11 with column 10 skipped, so the case reference is at 12 with it and
			// at 10 without it.
			JobActivitySummary jobActivity = new JobActivitySummary();

			jobActivity.JobId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
			jobActivity.ProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(1));
			jobActivity.NodeId = Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
			jobActivity.CompletedDate = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);

			// As in the completed live layout, an empty due date falls back to the completion
			// date.
			if (!string.IsNullOrEmpty(databaseReader.GetColumnValue(4).ToString()))
			{
				jobActivity.DueDate = Convert.ToDateTime(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
			}
			else
			{
				jobActivity.DueDate = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
			}

			jobActivity.EmbeddedProcessCount = Convert.ToInt16(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
			jobActivity.Version = Convert.ToDouble(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);

			jobActivity.NodeName = Convert.ToString(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
			jobActivity.ProcessName = Convert.ToString(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();

			jobActivity.TimePendingInSeconds = new TimePeriod(Convert.ToInt32(databaseReader.GetColumnValue(9), CultureInfo.InvariantCulture));

			int index = 10;

			bool useActivityDesignType = true;

			if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
			{
				useActivityDesignType = false;
			}

			if (!activityFilter.ReturnOnlyAutomatic)
			{
				if (useActivityDesignType)
				{
					index = 11;

					string resourceName = Convert.ToString(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture).Trim();

					if (!string.IsNullOrEmpty(resourceName))
					{
						jobActivity.CompletedByName = resourceName;
					}
					else
					{
						if (activityFilter is not null)
						{
							jobActivity.CompletedByName = activityFilter.UsersResourceName;
						}
					}
				}
			}

			
			string caseReference = Convert.ToString(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture).Trim();

			if (!string.IsNullOrEmpty(caseReference))
			{
				jobActivity.AssociatedCase = new CaseIdentity();
				jobActivity.AssociatedCase.CaseReference = caseReference;
			}

			// Skips one column after the case reference before the activity type and the remaining
			// fixed columns.
			index++;

			jobActivity.LiveActivityType = (LiveActivityType)Convert.ToInt32(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture);
			jobActivity.NodeType = Convert.ToInt16(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture);
			jobActivity.CompletedByDigitalAssistant = Convert.ToBoolean(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture);
			jobActivity.TargetDuration = new TimePeriod(Convert.ToInt32(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture));
			jobActivity.DocumentCount = Convert.ToInt16(databaseReader.GetColumnValue(index++), CultureInfo.InvariantCulture);
			jobActivity.PageCount = Convert.ToInt16(databaseReader.GetColumnValue(index), CultureInfo.InvariantCulture);

			return jobActivity;
		}

		/// <summary>
		/// Gets the basic Job Activity info
		/// </summary>
		/// <param name="databaseReader">The Record Set of returned records</param>
		/// <returns>Job Activity Summary info</returns>
		private JobActivitySummary PopulateJobActivities(DatabaseReader databaseReader)
		{
			// Reads the fixed overview columns; columns 4 and 8 are read by the caller, and 11 is
			// not read.
			return new JobActivitySummary()
			{
				JobId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0)),
				NodeId = Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture),
				DueDate = Convert.ToDateTime(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture),
				EmbeddedProcessCount = Convert.ToInt16(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture),
				ProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(5)),
				Version = Convert.ToDouble(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture),
				Priority = Convert.ToInt16(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture),
				LiveActivityStatus = (LiveActivityStatus)Convert.ToInt16(databaseReader.GetColumnValue(9), CultureInfo.InvariantCulture),
				LiveActivityType = (LiveActivityType)Convert.ToInt32(databaseReader.GetColumnValue(10), CultureInfo.InvariantCulture)
			};
		}

		/// <summary>
		/// Checks whether a job id exists in the list
		/// </summary>
		/// <param name="activityFilter">Filter to check whether to return Job ids</param>
		/// <param name="jobId">Job Id to check</param>
		/// <param name="jobIds">The list of Job ids to check</param>
		/// <returns>true is exists</returns>
		private bool DoesJobIdExists(JobActivityFilter activityFilter, string jobId, JobIdentityCollection jobIds)
		{
			// Returns false whenever the filter is null or ReturnJobIds is off, so callers add ids
			// only in that case without duplicates; the scan is linear in the ids gathered so far.
			bool doesExist = false;
						
			if (activityFilter != null && activityFilter.ReturnJobIds && jobIds.Any(id => id.Id == jobId))
			{
				doesExist = true;
			}

			return doesExist;
		}

		/// <summary>
		/// Gets the workflow definition field count
		/// </summary>
		/// <param name="activityFilter">Filter which specifies Work queue definitions and number of fields to return</param>
		/// <returns>Definition field count</returns>
		private short GetWorkQueueDefinitionFieldCount(JobActivityFilter activityFilter)
		{
			// The count is capped by the definition generator when the definition has fields,
			// equals the filter maximum for extended standard queues, and is 0 otherwise. The
			// definition and its field list must not be null.
			short workQueueDefinitionFieldCount = 0;

			short numberOfFields = (short)activityFilter.WorkQueueDefinition.Fields.Count;

			if (numberOfFields > 0)
			{
				workQueueDefinitionFieldCount = workQueueDefinitionSqlGenerator.GetMaximumWorkQueueFieldCount(numberOfFields, activityFilter.MaximumWorkQueueDefinitionFieldCount);
			}
			else if (activityFilter.ExtendedWorkQueueAsStandard)
			{
				workQueueDefinitionFieldCount = activityFilter.MaximumWorkQueueDefinitionFieldCount;
			}

			return workQueueDefinitionFieldCount;
		}

		/// <summary>
		/// Reads the workflow definition fields
		/// </summary>
		/// <param name="activityFilter">The filter which specifies Work queue definitions and number of fields to return</param>
		/// <param name="databaseReader">The Record Set of returned records</param>
		/// <returns>Definition fields with values</returns>
		private WorkQueueDefinitionFieldCollection ReadWorkQueueDefinitionFields(JobActivityFilter activityFilter, DatabaseReader databaseReader, ref int columnIndex)
		{
			// Reads consecutive field columns starting at the caller's index and leaves the index
			// just past the last one, so later columns stay aligned.
			WorkQueueDefinitionFieldCollection workQueueDefinitionFieldCollection = new WorkQueueDefinitionFieldCollection();

			WorkQueueDefinitionField workQueueDefinitionField = null;

			short workQueueDefinitionFieldCount = GetWorkQueueDefinitionFieldCount(activityFilter);
		
			for (int fieldCount = 0; fieldCount < workQueueDefinitionFieldCount; fieldCount++)
			{
				workQueueDefinitionField = new WorkQueueDefinitionField();
				workQueueDefinitionField.Value = Convert.ToString(databaseReader.GetColumnValue(columnIndex), CultureInfo.InvariantCulture);

				// Names and display names come from the definition by position, so field i labels
				// the i-th column. Date and datetime values are reformatted through
				// VariableConverter, and empty values are left as read.
				if (activityFilter.WorkQueueDefinition != null 
					&& !string.IsNullOrEmpty(activityFilter.WorkQueueDefinition.Id) 
					&& activityFilter.WorkQueueDefinition.Fields != null 
					&& activityFilter.WorkQueueDefinition.Fields.Count > 0)
				{
					if (workQueueDefinitionField.Value != null && !string.IsNullOrEmpty(workQueueDefinitionField.Value.ToString()))
					{
						if (activityFilter.WorkQueueDefinition.Fields[fieldCount].FieldType == VariableType.Date)
						{
							workQueueDefinitionField.Value = Convert.ToString(VariableConverter.ConvertVariableValue(workQueueDefinitionField.Value, VariableType.Date, activityFilter.Process.Name, activityFilter.WorkQueueDefinition.Fields[fieldCount].DisplayName, false, false, false, false, false, false, false), CultureInfo.InvariantCulture);
						}
						else if (activityFilter.WorkQueueDefinition.Fields[fieldCount].FieldType == VariableType.DateTime || activityFilter.WorkQueueDefinition.Fields[fieldCount].FieldType == VariableType.LegacyDateTime)
						{
							workQueueDefinitionField.Value = Convert.ToString(VariableConverter.ConvertVariableValue(workQueueDefinitionField.Value, VariableType.DateTime, activityFilter.Process.Name, activityFilter.WorkQueueDefinition.Fields[fieldCount].DisplayName, false, false, false, false, false, false, false), CultureInfo.InvariantCulture);
						}
					}

					workQueueDefinitionField.Name = activityFilter.WorkQueueDefinition.Fields[fieldCount].Name;
					workQueueDefinitionField.DisplayName = activityFilter.WorkQueueDefinition.Fields[fieldCount].DisplayName;
				}

				workQueueDefinitionFieldCollection.Add(workQueueDefinitionField);
				columnIndex = columnIndex + 1;
			}

			return workQueueDefinitionFieldCollection;
		}

		/// <summary>
		/// Helper method to process Work Queue Workload data
		/// </summary>
		/// <param name="workQueue">The work queue</param>
		/// <param name="jobActivitySummary">Job Activity</param>
		/// <param name="previousJobId">Job Id of the previous Activity</param>
		/// <param name="previousNodeId">Node Id of the previous Activity</param>
		/// <param name="previousEpc">EmbeddedProcess count of the previous Activity</param>
		private void ProcessWorkloadData(WorkQueue workQueue, JobActivitySummary jobActivitySummary, string previousJobId, Int16 previousNodeId, Int16 previousEpc)
		{
			// Counts an activity once per run of consecutive rows with the same key. For example,
			// rows A, A, B add two activities, while A, B, A add three. Each adds the expected
			// duration, which is only read when ReturnActivityExpectedDuration is set.
			if (jobActivitySummary.JobId != previousJobId || jobActivitySummary.NodeId != previousNodeId || jobActivitySummary.EmbeddedProcessCount != previousEpc)
			{
				workQueue.WorkloadTotalSeconds += jobActivitySummary.ActivityExpectedDuration;
				workQueue.WorkloadActivityCount++;
			}
		}

		/// <summary>
		/// Checks if the activity is excluded from performing by the assigned resource
		/// </summary>
		/// <param name="formattedResources">Formatted resources of the assigned resource</param>
		/// <param name="jobId">The Job Id</param>
		/// <param name="nodeId">The Node Id</param>
		/// <param name="epc">The Embedded Process count</param>
		/// <returns>true if excluded</returns>
		private bool IsExcludedFromActivity(string formattedResources, string jobId, int nodeId, int epc)
		{
			// Returns true when any entry in the comma-separated list exactly matches a formatted
			// id of a resource with an active assignment on the activity. Entries are not trimmed,
			// so spacing must match FormatGuid output.
			bool excludeActivity = false;

			// Runs one extra query per checked row.
			ResourceIdentityCollection resourceIds = GetResourcesForJob(jobId, nodeId, epc);

			string[] tempResourceIds = formattedResources.Split(',');

			List<string> tempResourceId = new List<string>();

			foreach (ResourceIdentity currentResource in resourceIds)
			{
				tempResourceId.Add(mainDatabaseAccessor.FormatGuid(currentResource.Id));
			}

			// Once a match is found, later entries are still visited but cannot clear the result.
			foreach (string resource in tempResourceIds)
			{
				if (!excludeActivity)
				{
					excludeActivity = tempResourceId.Any(resourceId => resourceId == resource);
				}
			}

			return excludeActivity;
		}

		/// <summary>
		/// Gets the assigned resources for an activity
		/// </summary>
		/// <param name="jobId">The Job Id</param>
		/// <param name="nodeId">The Node Id</param>
		/// <param name="epc">The Embedded Process count</param>
		/// <returns>The assigned resources</returns>
		private ResourceIdentityCollection GetResourcesForJob(string jobId, int nodeId, int epc)
		{
			ResourceIdentityCollection resourceIds = new ResourceIdentityCollection();

			StringBuilder sqlBuilder = new StringBuilder();
			// Job id, node id and embedded count are written into the SQL text rather than bound
			// as parameters; the status filter limits results to assignments with that stored
			// status.
			sqlBuilder.Append(@"SELECT RESOURCE_ID FROM LIVE_ACTIVITY_RESOURCE 
				          WHERE JOB_ID = ");
			sqlBuilder.Append(mainDatabaseAccessor.FormatGuid(jobId));
			sqlBuilder.Append(" AND NODE_ID = ");
			sqlBuilder.Append(nodeId);
			sqlBuilder.Append(" AND  EMBEDDED_PROCESS_COUNT = ");
			sqlBuilder.Append(epc);
			sqlBuilder.Append(" AND STATUS = 1");


			DatabaseCommand databaseCommand = mainDatabaseAccessor.GetSqlStringCommand(sqlBuilder.ToString());

			try
			{
				using (DatabaseReader databaseReader = mainDatabaseAccessor.ExecuteReader(databaseCommand))
				{
					while (databaseReader.Read())
					{
						ResourceIdentity resourceId = new ResourceIdentity();
						// A database null resource id is kept as an empty string entry.
						resourceId.Id = databaseReader.IsDBNull(0) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));

						resourceIds.Add(resourceId);
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, dbException);
			}

			return resourceIds;
		}


		/// <summary>
		/// Returns the start or the end date of a given activity to start retreiving.
		/// </summary>
		/// <param name="dateTime">This is the date time to check whether its the first or last for pagination.</param>
		/// <param name="pageDirection">The page direction of the resource queue.</param>
		/// <returns>a DateTime.</returns>
		private DateTime GetFirstDateTime(bool useDateTime, DateTime dateTime, PageDirection pageDirection)
		{
			// Without a start value, the bookmark is now. Paging Down moves one second past the
			// start: 10:00:00 becomes 10:00:01. Paging Up keeps 10:00:00.
			DateTime firstDateTime = default(DateTime);
			var currentDateTime =  DateTime.Now;

			if (!useDateTime)
			{
				firstDateTime = currentDateTime;
			}
			else if (pageDirection == PageDirection.Down)
			{
				firstDateTime = dateTime.AddSeconds(1);
			}
			else
			{
				firstDateTime = dateTime;
			}

			return firstDateTime;
		}


		/// <summary>
		/// Returns the last date of a given activity to start retreiving.
		/// </summary>
		/// <param name="dateTime">This is the date time to check whether its the first or last for pagination.</param>
		/// <param name="pageDirection">The page direction of the resource queue.</param>
		/// <returns>a DateTime.</returns>
		private DateTime GetLastDateTime(bool useDateTime, DateTime dateTime, PageDirection pageDirection)
		{
			// Without a start value, the bookmark is now. Paging Down keeps the start, while
			// paging Up moves back one second: 10:00:00 becomes 09:59:59.
			DateTime endDateTime = default(DateTime);
			DateTime currentDateTime =  DateTime.Now;

			if (!useDateTime)
			{
				endDateTime = currentDateTime;
			}
			else if (pageDirection == PageDirection.Down)
			{
				endDateTime = dateTime;
			}
			else
			{
				endDateTime = dateTime.AddSeconds(-1);
			}

			return endDateTime;
		}

		/// <summary>
		/// helper method to sort the JobActivitySummaryCollection based on the Activity Filter Filter of the WebClient if available
		/// </summary>
		/// <param name="jobActivities"> JobActivitySummaryCollection dbResult</param>
		/// <param name="activityFilter"> The Activity Filter</param>
		/// <returns>Sorted JobActivitySummaryCollection</returns>
		private JobActivitySummaryCollection SortJobActivitySummaryCollection(JobActivitySummaryCollection jobActivities, JobActivityFilter activityFilter)
		{
			JobActivitySummaryCollection sortedJobActivities = new JobActivitySummaryCollection();

			// Only pages read upward with a Priority or DueDate first sort key are reordered,
			// ascending by that key, then the other, then pending time; OrderBy is stable, so full
			// ties keep row order.
			if (activityFilter != null && activityFilter.PageDirection == PageDirection.Up && activityFilter.SortOrder != null && activityFilter.SortOrder.Count != 0)
			{
				 if (activityFilter.SortOrder[0] == Core.Model.Enumerations.GeneratorClause.Priority)
				{
					List<JobActivitySummary> sortedActivities = jobActivities.OrderBy(jobActivity => jobActivity.Priority).
					 ThenBy(jobActivity => jobActivity.DueDate).
					 ThenBy(jobActivity => jobActivity.PendingTime).ToList();
					sortedJobActivities.AddRange(sortedActivities);
				}
				 else if (activityFilter.SortOrder[0] == Core.Model.Enumerations.GeneratorClause.DueDate)
				{
					List<JobActivitySummary> sortedActivities = jobActivities.OrderBy(jobActivity => jobActivity.DueDate).
					 ThenBy(jobActivity => jobActivity.Priority).
					 ThenBy(jobActivity => jobActivity.PendingTime).ToList();
					sortedJobActivities.AddRange(sortedActivities);
				}
				 
			}

			// When no sort applies, or the input is empty, the original collection instance is
			// returned unchanged.
			if (sortedJobActivities.Count == 0)
			{
				sortedJobActivities = jobActivities;
			}

			return sortedJobActivities;
		}

		/// <summary>
		/// Helper method to process Work Queue Workload data for an Activity for the runtime api
		/// </summary>
		/// <param name="expectedDuration">The expectedDuration for a daw job</param>
		/// <param name="jobActivitySummary">Job Activity</param>
		/// <param name="workQueueDefinitionIdentity">The work queue definition</param>
		/// <param name="workQueueOverview">The work queue overview</param>
		/// <param name="activityFilter">The Activity Filter</param>
		/// <param name="workloadCollection">Work Queue Definition Workload Collection</param>
		/// <param name="previousJobId">Job Id of the previous Activity</param>
		/// <param name="previousNodeId">Node Id of the previous Activity</param>
		/// <param name="previousEpc">EmbeddedProcess count of the previous Activity</param>
		/// <param name="jobSlaStatus5Date">The end date time for SLA Status 5 - Overdue.</param>
		/// <param name="jobSlaStatus4Date">The end date time for SLA Status 4 - at risk.</param>
		/// <param name="jobSlaStatus3Date">The end date time for SLA Status 3 - Active.</param>
		/// <param name="jobSlaStatus2Date">The end date time for SLA Status 2 - Fastest Completion.</param>
		private void ProcessRuntimeWorkloadData(int expectedDuration,
												JobActivitySummary jobActivitySummary,
												WorkQueueDefinitionIdentity workQueueDefinitionIdentity,
												WorkQueueOverview workQueueOverview,
												JobActivityFilter activityFilter,
												WorkQueueDefinitionWorkloadCollection workloadCollection,
												string previousJobId,
												Int16 previousNodeId,
												Int16 previousEpc,
												DateTime jobSlaStatus5Date,
												DateTime jobSlaStatus4Date,
												DateTime jobSlaStatus3Date,
												DateTime jobSlaStatus2Date)
		{

			// Counting happens only when the key differs from the previous row; the totals go to
			// the combined or individual fields depending on the filter.
			if (jobActivitySummary.JobId != previousJobId || jobActivitySummary.NodeId != previousNodeId || jobActivitySummary.EmbeddedProcessCount != previousEpc)
			{
				if (activityFilter.UseCombinedWorkQueue)
				{
					workQueueOverview.CombinedActivityCount++;
					workQueueOverview.CombinedWorkloadTotalSeconds += expectedDuration;
				}
				else
				{
					workQueueOverview.IndividualActivityCount++;
					workQueueOverview.IndividualWorkloadTotalSeconds += expectedDuration;
				}

				if (activityFilter.GetWorkQueueDefinitionWorkloads && !string.IsNullOrEmpty(workQueueDefinitionIdentity.Name))
				{
					// Per-definition workloads are found by name with a linear search and created
					// on first use.
					WorkQueueDefinitionWorkload workLoad = workloadCollection.Find(delegate (WorkQueueDefinitionWorkload item) { return item.WorkQueueDefinitionName == workQueueDefinitionIdentity.Name; });

					if (workLoad == null)
					{
						workLoad = new WorkQueueDefinitionWorkload();
						workLoad.WorkQueueDefinitionName = workQueueDefinitionIdentity.Name;
						workloadCollection.Add(workLoad);
					}

					if (activityFilter.UseCombinedWorkQueue)
					{
						workLoad.CombinedActivityCount++;
						workLoad.CombinedWorkloadTotalSeconds += expectedDuration;
					}
					else
					{
						workLoad.IndividualActivityCount++;
						workLoad.IndividualWorkloadTotalSeconds += expectedDuration;
					}
				}

				if (activityFilter.GetWorkQueueDefinitionWorkloads)
				{
					// The same collection is reassigned on each counted row, so the overview
					// always holds the running list.
					workQueueOverview.WorkQueueDefinitionWorkloads = workloadCollection;
				}

				if (activityFilter.ReturnActivitiesByRagCount)
				{
					// The parameters received the caller's dates in reverse, so this passes them
					// in the caller's 5, 4, 3, 2 order.
					SLAStatus jobSlaStatus = slaSqlGenerator.GetSLAStatusBasedOnCurrentTime(jobSlaStatus2Date, jobSlaStatus3Date, jobSlaStatus4Date, jobSlaStatus5Date);

					jobActivitySummary.JobSlaStatus = jobSlaStatus;

					// Levels 0 to 4 map to the SLA status 1 to 5 counters; any other level is not
					// counted.
					switch (jobActivitySummary.JobSlaStatus.Level)
					{

						case 0:
							if (!activityFilter.UseCombinedWorkQueue)
							{
								workQueueOverview.RagActivityOverview.SlaStatus1IndividualActivityCount++;
							}
							else
							{
								workQueueOverview.RagActivityOverview.SlaStatus1CombinedActivityCount++;
							}

							break;

						case 1:
							if (!activityFilter.UseCombinedWorkQueue)
							{
								workQueueOverview.RagActivityOverview.SlaStatus2IndividualActivityCount++;
							}
							else
							{
								workQueueOverview.RagActivityOverview.SlaStatus2CombinedActivityCount++;
							}
							break;

						case 2:
							if (!activityFilter.UseCombinedWorkQueue)
							{
								workQueueOverview.RagActivityOverview.SlaStatus3IndividualActivityCount++;
							}
							else
							{
								workQueueOverview.RagActivityOverview.SlaStatus3CombinedActivityCount++;
							}
							break;

						case 3:
							if (!activityFilter.UseCombinedWorkQueue)
							{
								workQueueOverview.RagActivityOverview.SlaStatus4IndividualActivityCount++;
							}
							else
							{
								workQueueOverview.RagActivityOverview.SlaStatus4CombinedActivityCount++;
							}
							break;

						case 4:
							if (!activityFilter.UseCombinedWorkQueue)
							{
								workQueueOverview.RagActivityOverview.SlaStatus5IndividualActivityCount++;
							}
							else
							{
								workQueueOverview.RagActivityOverview.SlaStatus5CombinedActivityCount++;
							}
							break;
					}
					// The workload TimePeriods are refreshed only inside the RAG branch, so
					// without ReturnActivitiesByRagCount only the second totals change.
					if (activityFilter.UseCombinedWorkQueue)
					{
						workQueueOverview.CombinedWorkload = new TimePeriod(workQueueOverview.CombinedWorkloadTotalSeconds);
					}
					else
					{
						workQueueOverview.IndividualWorkload = new TimePeriod(workQueueOverview.IndividualWorkloadTotalSeconds);
					}
				}
			}

		}

		/// <summary>
		/// Helper method to get the Advanced Work Flow Rules from the runtime api
		/// </summary>
		/// <param name="resource">The resource assigned to the activity</param>
		/// <param name="activityFilter">The Activity Filter</param>
		/// <param name="jobActivitySummary">Job Activity</param>
		/// <param name="useAdvancedWorkflowRules">Advanced Work Flow Rules</param>
		/// <returns>Does the resource have the required Advanced Work Flow Rules</returns>
		private bool GetAdvancedWorkFlowDetails(ResourceIdentity resource, JobActivityFilter activityFilter, JobActivitySummary jobActivitySummary, Int16 useAdvancedWorkflowRules)
		{
			bool doesExcludeActivity = false;

			Int16 AdvancedWorkflowRuleSettings = Convert.ToInt16(Core.Model.Enumerations.AdvancedWorkflowRuleSettings.LiveActivityAssignedAllResourceId, CultureInfo.InvariantCulture);
			
			// Unlike ReadWorkQueue, this calls GetResources again for every flagged row and
			// replaces the shared resources field each time. It also dereferences ResourceId and
			// LoanResource on the filter.
			if (Convert.ToBoolean(useAdvancedWorkflowRules & AdvancedWorkflowRuleSettings))
			{
				resources = resourceSqlGenerator.GetResources(activityFilter.UseResourceId,
											activityFilter.ResourceId.Id,
											activityFilter.UseCombinedWorkQueue,
											activityFilter.UseLoanResource,
											activityFilter.LoanResource.Id,
											false);

				if (string.IsNullOrEmpty(resources.AllResources))
				{
					string formattedResources = string.Empty;

					formattedResources = resourceSqlGenerator.RetrieveGroups(resource.Id);
					formattedResources = formattedResources + "," + mainDatabaseAccessor.FormatGuid(resource.Id);
					doesExcludeActivity = IsExcludedFromActivity(formattedResources, jobActivitySummary.JobId, jobActivitySummary.NodeId, jobActivitySummary.EmbeddedProcessCount);
				}
				else
				{
					doesExcludeActivity = IsExcludedFromActivity(resources.AllResources, jobActivitySummary.JobId, jobActivitySummary.NodeId, jobActivitySummary.EmbeddedProcessCount);
				}

				// The flag reflects only this row, so after the overview loop it holds the last
				// flagged row's result, and no entry is added to ExcludedActivities.
				DoesActivitiesExcluded = doesExcludeActivity;
			}

			return doesExcludeActivity;
		}

		/// <summary>
		/// Helper Method to Get Activities Over Due for the Work Queue Overview
		/// </summary>
		/// <param name="useCombinedWorkQueue">Are we counting combined work queues</param>
		/// <param name="workQueueOverview">The Workqueue Overview</param>
		private void GetActivitiesOverDue(bool useCombinedWorkQueue, WorkQueueOverview workQueueOverview)
		{
			// Adds one overdue activity to the combined or the individual counter, depending on
			// the flag.
			if (useCombinedWorkQueue)
			{
				workQueueOverview.CombinedActivitiesOverdue++;
			}
			else
			{
				workQueueOverview.IndividualActivitiesOverdue++;
			}
		}

		/// <summary>
		/// Helper Method to Get Pending Activities Count for the Work Queue Overview
		/// </summary>
		/// <param name="useCombinedWorkQueue">Are we counting combined work queues</param>
		/// <param name="workQueueOverview">The Workqueue Overview</param>
		private void GetPendingActivitiesCount(bool useCombinedWorkQueue, WorkQueueOverview workQueueOverview)
		{
			// Adds one pending activity to the combined or the individual counter, depending on
			// the flag.
			if (useCombinedWorkQueue)
			{
				workQueueOverview.CombinedActivitiesPending++;
			}
			else
			{
				workQueueOverview.IndividualActivitiesPending++;
			}
		}

		private bool DoesExcludedActivityAlreadyExists(JobActivityIdentity excludedActivity)
		{
			bool doesActivityExist = false;

			// Matches on all four keys with a linear scan of every exclusion gathered on this
			// instance.
			List<JobActivityIdentity> existingResults = ExcludedActivities.Where(activity => activity.JobId == excludedActivity.JobId &&
				activity.NodeId == excludedActivity.NodeId &&
				activity.EmbeddedProcessCount == excludedActivity.EmbeddedProcessCount &&
				activity.PerformingResourceId == excludedActivity.PerformingResourceId).ToList();

			if (existingResults.Count != 0)
			{
				doesActivityExist = true;
			}

			return doesActivityExist;
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid Cyclomatic complexity", Scope = "class", Justification = "No need to avoid excessive class coupling")]
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required")]
		public void AddParameters(ref DatabaseCommand databaseCommand, ref DatabaseParameterInfoCollection parameters)
		{
			// Binds only Binary, Int16, Decimal and String parameters in list order; other types
			// are skipped. Binary values must be strings, Int16 values boxed shorts and Decimal
			// values boxed doubles, or the casts throw InvalidCastException.
			ArgumentValidator.ValidateForNotNull("parameters", parameters);

			foreach (DatabaseParameterInfo parameter in parameters)
			{
				switch (parameter.ParameterType)
				{
					case DbType.Binary:
					{
						mainDatabaseAccessor.AddInParameter(databaseCommand, parameter.ParameterName, DbType.Binary, BinaryConverter.ConvertStringToByte((string)parameter.ParameterValue));
						break;
					}
					case DbType.Int16:
					{
						mainDatabaseAccessor.AddInParameter(databaseCommand, parameter.ParameterName, DbType.Int16, Convert.ToInt16((Int16)parameter.ParameterValue, CultureInfo.InvariantCulture));
						break;
					}
					case DbType.Decimal:
					{
						mainDatabaseAccessor.AddInParameter(databaseCommand, parameter.ParameterName, DbType.Decimal, (double)parameter.ParameterValue);
						break;
					}
					case DbType.String:
					{
						mainDatabaseAccessor.AddInParameter(databaseCommand, parameter.ParameterName, DbType.String, (string)parameter.ParameterValue);
						break;
					}
				}
			}
		}

		private void AddExcludedActivitiesToLookup(string jobId, Int16 nodeId, Int16 embeddedProcessCount, string resourceId)
		{
			// The performing resource is part of the identity, so the same activity excluded for
			// another resource is stored again.
			JobActivityIdentity excludedActivity = new JobActivityIdentity();

			excludedActivity.JobId = jobId;
			excludedActivity.NodeId = nodeId;
			excludedActivity.EmbeddedProcessCount = embeddedProcessCount;
			excludedActivity.PerformingResourceId = resourceId;

			// An exclusion already stored, even by an earlier call, is neither added nor sets
			// DoesActivitiesExcluded again.
			if (!DoesExcludedActivityAlreadyExists(excludedActivity))
			{
				ExcludedActivities.Add(excludedActivity);
				DoesActivitiesExcluded = true;
			}
		}

		private void SetFirstAndLastRowItems(JobActivityFilter activityFilter, JobActivitySummary jobActivitySummary, ref DateTime? lastDueDateRetrieved, ref DateTime lastPendingTimeRetrieved, ref int lastPriorityRetrieved, ref DateTime? firstDueDateRetrieved, ref DateTime firstPendingTimeRetrieved, ref int firstPriorityRetrieved, ref bool isFirstRow)
		{
			// Paging Down, the last bookmark follows every kept row and the first is fixed by the
			// first row. Paging Up reverses this: for rows R1, R2 and R3, last is R1 and first
			// ends as R3. A null filter takes the Up path.
			if (activityFilter is not null && activityFilter.PageDirection == PageDirection.Down)
			{
				lastDueDateRetrieved = jobActivitySummary.DueDate;
				lastPendingTimeRetrieved = jobActivitySummary.PendingTime;
				lastPriorityRetrieved = jobActivitySummary.Priority;

				if (isFirstRow)
				{
					firstDueDateRetrieved = jobActivitySummary.DueDate;
					firstPendingTimeRetrieved = jobActivitySummary.PendingTime;
					firstPriorityRetrieved = jobActivitySummary.Priority;
					isFirstRow = false;
				}
			}
			else
			{
				if (isFirstRow)
				{
					lastDueDateRetrieved = jobActivitySummary.DueDate;
					lastPendingTimeRetrieved = jobActivitySummary.PendingTime;
					lastPriorityRetrieved = jobActivitySummary.Priority;
					isFirstRow = false;
				}

				firstDueDateRetrieved = jobActivitySummary.DueDate;
				firstPendingTimeRetrieved = jobActivitySummary.PendingTime;
				firstPriorityRetrieved = jobActivitySummary.Priority;
			}
		}

		#endregion
	}
}
