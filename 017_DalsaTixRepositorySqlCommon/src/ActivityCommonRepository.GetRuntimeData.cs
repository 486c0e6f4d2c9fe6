/*
 * Reads activity data from SQL Server through DatabaseAccessor and copies it into model objects.
 * Performance statistics come from a caller-named stored procedure, run once per requested item
 * and read back through output parameters. Design and runtime settings for one activity node come
 * from a single ACTIVITY row. Live activities of a job are read from LIVE_ACTIVITY. A DbException
 * raised inside these reads is rethrown as a system exception carrying ErrorCode.DatabaseError.
 * Performance statistics read from the archive database when ServerSettings.ArchiveFinishedJobs is
 * set, and the other reads use the main database.
 */
namespace DalsaTix.Repository.SqlCommon
{
	using System;
	using System.Data.Common;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using Agility.Common.Validation;
	using DalsaTix.Common;
	using DalsaTix.Common.Database;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.Activities;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Model.Nodes;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Targets;
	using DalsaTix.Core.Model.Variables;
	using DalsaTix.Core.Model.Resources;
	using System.Data;
	using DalsaTix.Core.Model.Jobs;
	using DalsaTix.Common.Configuration;
	using DalsaTix.Common.Xml;
	using DalsaTix.Common.Utilities;
	using DalsaTix.Core.Model.Skins;
	using DalsaTix.Core.Model.Factories;
	using DalsaTix.Repository.SqlCommon.SqlGenerators;


	public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
	{
		#region IActivityRepository Members

		/// <summary>
		/// Fills each PerformanceDetails in place and returns the same collection instance it was
		/// given. A property keeps its previous value when its output parameter comes back null or
		/// empty. An empty collection makes no database call and is returned unchanged.
		/// </summary>
		public PerformanceDetailsCollection GetActivityPerformanceStats(PerformanceDetailsCollection performanceDetails, string storedProcName)
		{
			ArgumentValidator.ValidateForNotNull("performanceDetails", performanceDetails);
			try
			{
				// The connection is picked once for the whole loop: the archive database when
				// ArchiveFinishedJobs is set, otherwise the main database.
				DatabaseAccessor dAccess = null;
				if (!ServerSettings.ArchiveFinishedJobs)
				{
					dAccess = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				}
				else
				{
					dAccess = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
				}

				foreach (PerformanceDetails details in performanceDetails)
				{
					// A fresh command is built for each item, so parameters added for one item
					// never carry over to the next.
					DatabaseCommand dCmd = dAccess.GetStoredProcCommand(storedProcName);
					// The process id string is converted to bytes so that it can be sent as a
					// binary parameter.
					dAccess.AddInParameter(dCmd, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(details.ProcessId));

					// The current version sends a single @ProcessVersion, and any other version
					// sends a @MinVersion to @MaxVersion range. @IsCurrentVersion is sent as the
					// upper-case string TRUE or FALSE.
					if (details.IsCurrentVersion)
					{
						dAccess.AddInParameter(dCmd, "@IsCurrentVersion", DbType.String, "True".ToUpper(CultureInfo.InvariantCulture));
						dAccess.AddInParameter(dCmd, "@ProcessVersion", DbType.Decimal, details.Version);
					}
					else
					{
						dAccess.AddInParameter(dCmd, "@IsCurrentVersion", DbType.String, "False".ToUpper(CultureInfo.InvariantCulture));
						dAccess.AddInParameter(dCmd, "@MinVersion", DbType.Decimal, details.MinVersion);
						dAccess.AddInParameter(dCmd, "@MaxVersion", DbType.Decimal, details.MaxVersion);
					}

					dAccess.AddInParameter(dCmd, "@NodeId", System.Data.DbType.Int32, details.NodeId);
					// Each statistic comes back as a 4-byte Int32 output parameter rather than as
					// a result-set column.
					dAccess.AddOutParameter(dCmd, "@PercentOccurences", System.Data.DbType.Int32, 4);
					dAccess.AddOutParameter(dCmd, "@PercentageWithinDuration", System.Data.DbType.Int32, 4);
					dAccess.AddOutParameter(dCmd, "@AverageNodeDurationSecs", System.Data.DbType.Int32, 4);
					dAccess.AddOutParameter(dCmd, "@AveragePendingTimeSecs", System.Data.DbType.Int32, 4);

					// The timeframe filter and the last-jobs filter are independent, so both, one
					// or neither may be added. When a flag is off, its parameter is not sent at
					// all.
					if (details.IsUseTimeframe)
					{
						dAccess.AddInParameter(dCmd, "@FromDate", System.Data.DbType.DateTime, details.FromDate);
						dAccess.AddInParameter(dCmd, "@ToDate", System.Data.DbType.DateTime, details.ToDate);
					}

					if (details.IsUseLastNumberOfJobs)
					{
						dAccess.AddInParameter(dCmd, "@LastNumJobs", System.Data.DbType.Int32, details.LastNumberJobs);
					}

					dAccess.AddOutParameter(dCmd, "@NumOccurences", System.Data.DbType.Int32, 4);
					dAccess.AddOutParameter(dCmd, "@NodesInDuration", System.Data.DbType.Int32, 4);
					// The reader only executes the procedure, and no rows are read from it.
					using (DatabaseReader reader = dAccess.ExecuteReader(dCmd))
					{
						// Output values are filled in only once the reader is closed.
						reader.Close();
						Object obj = dAccess.GetOutputParameterValue(dCmd, "@PercentOccurences");

						// DBNull.Value.ToString() yields an empty string, so a NULL output leaves
						// the property as it was. For example, an output of 75 sets
						// PercentOccurrences to 75.
						if (obj != null && !string.IsNullOrEmpty(obj.ToString()))
						{
							details.PercentOccurrences = Convert.ToInt32(obj.ToString(), CultureInfo.InvariantCulture);
						}



						obj = dAccess.GetOutputParameterValue(dCmd, "@PercentageWithinDuration");

						if (obj != null && !string.IsNullOrEmpty(obj.ToString()))
						{
							details.PercentageInDuration = Convert.ToInt32(obj.ToString(), CultureInfo.InvariantCulture);
						}

						obj = dAccess.GetOutputParameterValue(dCmd, "@AverageNodeDurationSecs");

						if (obj != null && !string.IsNullOrEmpty(obj.ToString()))
						{
							details.AverageDuration = Convert.ToInt32(obj.ToString(), CultureInfo.InvariantCulture);
						}

						obj = dAccess.GetOutputParameterValue(dCmd, "@AveragePendingTimeSecs");

						if (obj != null && !string.IsNullOrEmpty(obj.ToString()))
						{
							details.AveragePendingTime = Convert.ToInt32(obj.ToString(), CultureInfo.InvariantCulture);
						}

						obj = dAccess.GetOutputParameterValue(dCmd, "@NumOccurences");

						if (obj != null && !string.IsNullOrEmpty(obj.ToString()))
						{
							details.NumberOfNodeOccurrences = Convert.ToInt32(obj.ToString(), CultureInfo.InvariantCulture);
						}


						obj = dAccess.GetOutputParameterValue(dCmd, "@NodesInDuration");

						if (obj != null && !string.IsNullOrEmpty(obj.ToString()))
						{
							details.NumberOfNodesInDuration = Convert.ToInt32(obj.ToString(), CultureInfo.InvariantCulture);
						}
					}
				}
			}
			catch (DbException dbEx)
			{
				// Only database errors are wrapped here. Conversion or validation errors propagate
				// as they are.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
			}

			return performanceDetails;
		}

		/// <summary>
		/// Loads the ACTIVITY row for the node's process id, process version and node id into
		/// runtimeData and its ActivityNode. When no row matches, nothing is changed and no error
		/// is raised. Each GetColumnValue index below is a position in the SELECT list, so changing
		/// that list means renumbering every index after the change.
		/// </summary>
		public void GetActivityRuntimeData(NodeRuntimeData runtimeData, bool loadActivitySettings = true)
		{
			try
			{
				// These validation failures are not DbExceptions, so the catch below lets them
				// pass through unwrapped.
				ArgumentValidator.ValidateForNotNull("runtimeData", runtimeData);
				ArgumentValidator.ValidateForNotNull("activityNode", runtimeData.ActivityNode);
				DatabaseAccessor dAccess = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				String sqlQuery = @"Select ACTIVITY_NAME,ACTIVITY_TYPE,CREATION_DATE,USE_PREVIOUS_USER,
                               SKILL_LEVEL,SECURITY_LEVEL,TARGET_TIME_IN_SECONDS,SCRIPT,DESCRIPTION,
                               HELP_TEXT,CREATOR,PRIORITY,AUTOMATIC,DELAY_TIME_IN_SECONDS,FIXED_COST,
                               EXPECTED_COST,USE_PRELOAD_SCRIPT,SCRIPT_ENGINE_NAME,ACTIVITY.POOLID,ASSOCIATED_FILE,
                               DESIGN_INFO,USE_DUE_DATE_VARID,STORE_VARIABLE_HISTORY,SLEEP_PERIOD_IN_SECONDS,
                               NEGATIVELAG,JOB_OWNER_ID,JOB_OWNER_VARID,HAS_DUEDATE_ESCALATIONS,PRECONDITION_TEXT,
                               RUNTIME_SETTINGS,TARGET_TIME_VARID,SLA_STATUS2_THRES_IN_SECS,SLA_STATUS3_THRES_IN_SECS, 
                               SLA_STATUS4_THRES_IN_SECS,SLA_STATUS5_THRES_IN_SECS,DESIGN_TIME_TYPE, RESET_LIMIT, TIME_OUT_ACTION_TYPE, SUSPEND_REASON_TEXT, SUSPEND_REASON_VARID,
                                FORM, SETTINGS_XML, THREADPOOL.POOLNAME, PENDING_DELAY_TIME_IN_SECS FROM
                               ACTIVITY LEFT OUTER JOIN THREADPOOL ON ACTIVITY.POOLID = THREADPOOL.POOLID WHERE PROCESS_ID =@PROCESSID AND NODE_ID = @NODEID
                                AND VERSION = @VERSION";

				DatabaseCommand dcmd = dAccess.GetSqlStringCommand(sqlQuery);
				dAccess.AddInParameter(dcmd, "@PROCESSID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(runtimeData.ActivityNode.Process.Identity.Id));
				dAccess.AddInParameter(dcmd, "@VERSION", DbType.Decimal, runtimeData.ActivityNode.Process.Identity.Version);
				// The node id is sent as Int16, so it must fit in that range.
				dAccess.AddInParameter(dcmd, "@NODEID", System.Data.DbType.Int16, runtimeData.ActivityNode.Identity.Id);
				using (DatabaseReader reader = dAccess.ExecuteReader(dcmd))
				{
					// Only the first matching row is used.
					if (reader.Read())
					{
						runtimeData.ActivityNode.Identity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						// Boolean settings are stored as numbers and pass through Int16 into
						// Boolean, so any nonzero value becomes true. For example, 1 gives true
						// and 0 gives false.
						runtimeData.ActivityNode.Automatic = Convert.ToBoolean(Convert.ToInt16(reader.GetColumnValue(12), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
						// The stored ACTIVITY_TYPE number is cast to ActivityType and then mapped
						// to the node's NodeType. The settings branch further down depends on this
						// value.
						runtimeData.ActivityNode.NodeType = Enums.GetNodeTypeFromActivityType((ActivityType)Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture));
						runtimeData.ActivityNode.CreationDate = Convert.ToDateTime(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						runtimeData.ActivityNode.UsePreviousUser = Convert.ToBoolean(Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
						runtimeData.ActivityNode.SkillLevel = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
						runtimeData.ActivityNode.SecurityLevel = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
						runtimeData.ActivityNode.TargetDuration = new Duration(Convert.ToInt32(reader.GetColumnValue(6), CultureInfo.InvariantCulture));
						runtimeData.ScriptText = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
						runtimeData.ActivityNode.Description = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
						runtimeData.ActivityNode.HelpText = Convert.ToString(reader.GetColumnValue(9), CultureInfo.InvariantCulture);

						// Creator is converted from binary to a string only when the column is not
						// NULL. Otherwise it keeps its current value.
						if (!reader.IsDBNull(10))
						{
							runtimeData.Creator = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(10));
						}

						runtimeData.ActivityNode.Priority = Convert.ToInt16(reader.GetColumnValue(11), CultureInfo.InvariantCulture);
						runtimeData.ActivityNode.LagDuration = Duration.ConvertFromSeconds(Convert.ToInt32(reader.GetColumnValue(13), CultureInfo.InvariantCulture));
						runtimeData.ActivityNode.FixedCost = Convert.ToDouble(reader.GetColumnValue(14), CultureInfo.InvariantCulture);
						runtimeData.ActivityNode.ExpectedCost = Convert.ToDouble(reader.GetColumnValue(15), CultureInfo.InvariantCulture);
						runtimeData.UsePreloadScript = Convert.ToBoolean(Convert.ToInt16(reader.GetColumnValue(16), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
						runtimeData.ScriptEngineName = Convert.ToString(reader.GetColumnValue(17), CultureInfo.InvariantCulture);
						runtimeData.ActivityNode.ThreadPool = new ThreadPoolIdentity();
						// One pool id is stored both in runtimeData.PoolId and in a new
						// ThreadPoolIdentity. Any previously assigned pool object is replaced.
						runtimeData.ActivityNode.ThreadPool.Id = runtimeData.PoolId = Convert.ToInt16(reader.GetColumnValue(18), CultureInfo.InvariantCulture);

						// Column 42 comes from the left join on THREADPOOL and is NULL when no
						// pool row matches, so the pool name is then left unset.
						if (!reader.IsDBNull(42))
						{
							runtimeData.ActivityNode.ThreadPool.Name = Convert.ToString(reader.GetColumnValue(42), CultureInfo.InvariantCulture).Trim();
						}
						runtimeData.ActivityNode.AssociatedFile = Convert.ToString(reader.GetColumnValue(19), CultureInfo.InvariantCulture);
						runtimeData.DesignInfo = Convert.ToString(reader.GetColumnValue(20), CultureInfo.InvariantCulture);
						runtimeData.ActivityNode.UseDueDateVaried = Convert.ToBoolean(Convert.ToInt16(reader.GetColumnValue(21), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
						runtimeData.StoreVariableHistory = Convert.ToInt16(reader.GetColumnValue(22), CultureInfo.InvariantCulture);
						runtimeData.SleepDuration = Convert.ToInt32(reader.GetColumnValue(23), CultureInfo.InvariantCulture);
						runtimeData.NegativeLag = Convert.ToInt16(reader.GetColumnValue(24), CultureInfo.InvariantCulture);

						if (!reader.IsDBNull(25))
						{
							runtimeData.JobOwnerId = Convert.ToString(reader.GetColumnValue(25), CultureInfo.InvariantCulture).Trim();
						}

						runtimeData.JobOwnerVarId = Convert.ToString(reader.GetColumnValue(26), CultureInfo.InvariantCulture);
						runtimeData.ActivityNode.HasDueDateTriggers = Convert.ToBoolean(Convert.ToInt16(reader.GetColumnValue(27), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
						runtimeData.ActivityNode.PreconditionText = Convert.ToString(reader.GetColumnValue(28), CultureInfo.InvariantCulture);
						runtimeData.ActivityNode.RuntimeSettings = Convert.ToInt16(reader.GetColumnValue(29), CultureInfo.InvariantCulture);
						// The raw number is kept in RuntimeSettings, and the same value is cast to
						// the ActivityRuntimeSetting flags for the tests below.
						runtimeData.ActivityNode.RuntimeSetting = (ActivityRuntimeSetting)runtimeData.ActivityNode.RuntimeSettings;

						// Allocate, MobileFriendly and PartialCompletion follow one rule: each is
						// true when no flag is set at all (value 0) or when its own flag is set.
						// For example, 0 makes all three true, while a value holding only
						// AllocateToGroup makes Allocate true and the other two false.
						runtimeData.ActivityNode.Allocate = ((int)runtimeData.ActivityNode.RuntimeSetting == 0 || ((int)runtimeData.ActivityNode.RuntimeSetting & (int)ActivityRuntimeSetting.AllocateToGroup) == (int)ActivityRuntimeSetting.AllocateToGroup);
						runtimeData.ActivityNode.MobileFriendly = ((int)runtimeData.ActivityNode.RuntimeSetting == 0 || ((int)runtimeData.ActivityNode.RuntimeSetting & (int)ActivityRuntimeSetting.MobileFriendly) == (int)ActivityRuntimeSetting.MobileFriendly);

						bool isPhoneReady = runtimeData.ActivityNode.RuntimeSetting.HasFlag(ActivityRuntimeSetting.PhoneReady);
						bool isTabletReady = runtimeData.ActivityNode.RuntimeSetting.HasFlag(ActivityRuntimeSetting.TabletReady);
						bool isWatchReady = runtimeData.ActivityNode.RuntimeSetting.HasFlag(ActivityRuntimeSetting.WatchReady);

						// Only one device is recorded, chosen in the order Phone, Tablet, Watch. A
						// value with both the Phone and Tablet flags set yields Phone.
						if (isPhoneReady)
						{
							runtimeData.ActivityNode.MFPReady = MFPReady.Phone;
						}
						else if (isTabletReady)
						{
							runtimeData.ActivityNode.MFPReady = MFPReady.Tablet;
						}
						else if (isWatchReady)
						{
							runtimeData.ActivityNode.MFPReady = MFPReady.Watch;
						}
						else
						{
							runtimeData.ActivityNode.MFPReady = MFPReady.None;
						}

						runtimeData.ActivityNode.PartialCompletion = ((int)runtimeData.ActivityNode.RuntimeSetting == 0 || ((int)runtimeData.ActivityNode.RuntimeSetting & (int)ActivityRuntimeSetting.ConsolidatedSingleJob) == (int)ActivityRuntimeSetting.ConsolidatedSingleJob);
						runtimeData.ActivityNode.TargetTimeVaried = Convert.ToString(reader.GetColumnValue(30), CultureInfo.InvariantCulture);
						runtimeData.ActivityNode.Rag.SlaStatus2Threshold = new Duration(Convert.ToInt32(reader.GetColumnValue(31), CultureInfo.InvariantCulture));
						runtimeData.ActivityNode.Rag.SlaStatus3Threshold = new Duration(Convert.ToInt32(reader.GetColumnValue(32), CultureInfo.InvariantCulture));
						runtimeData.ActivityNode.Rag.SlaStatus4Threshold = new Duration(Convert.ToInt32(reader.GetColumnValue(33), CultureInfo.InvariantCulture));
						runtimeData.ActivityNode.Rag.SlaStatus5Threshold = new Duration(Convert.ToInt32(reader.GetColumnValue(34), CultureInfo.InvariantCulture));
						runtimeData.DesignTimeType = Convert.ToInt16(reader.GetColumnValue(35), CultureInfo.InvariantCulture);
						// The design-time type read from the row is copied to both runtimeData and
						// the node, so the two stay equal.
						runtimeData.ActivityNode.DesignTimeType = runtimeData.DesignTimeType;
						runtimeData.ActivityNode.ResetLimit = Convert.ToInt16(reader.GetColumnValue(36), CultureInfo.InvariantCulture);
						runtimeData.ActivityNode.ActivityTimedOutAction = (ActivityTimedOutAction)Convert.ToInt16(reader.GetColumnValue(37), CultureInfo.InvariantCulture);

						if (!reader.IsDBNull(38))
						{
							runtimeData.ActivityNode.SuspendReasonText = Convert.ToString(reader.GetColumnValue(38), CultureInfo.InvariantCulture);
						}

						if (!reader.IsDBNull(39))
						{
							runtimeData.ActivityNode.SuspendReasonVarId = Convert.ToString(reader.GetColumnValue(39), CultureInfo.InvariantCulture);
						}

						if (!reader.IsDBNull(40))
						{
							runtimeData.ActivityNode.Form = Convert.ToString(reader.GetColumnValue(40), CultureInfo.InvariantCulture).Trim();
						}

						// Getting Settings XML.
						String XMLString = null;
						// Settings XML is parsed only when loadActivitySettings is true and the
						// column is not NULL. When XML is not parsed, ActivitySettings keeps
						// whatever object it already held.
						if (!reader.IsDBNull(41) & loadActivitySettings)
						{
							XMLString = Convert.ToString(reader.GetColumnValue(41), CultureInfo.InvariantCulture).Trim();

							if (!string.IsNullOrEmpty(XMLString))
							{
								// For an OrdinaryActivity that is not a group, the type to
								// deserialise into is taken from a temporary node built by
								// NodeFactory for the NodeType just read. It is not taken from the
								// node's current ActivitySettings, and the temporary node serves
								// only to supply that type.
								if (runtimeData.ActivityNode is OrdinaryActivity && runtimeData.ActivityNode.NodeType != NodeType.Group)
								{
									Node tempNode = NodeFactory.CreateNode(runtimeData.ActivityNode.NodeType, runtimeData.ActivityNode.Process, null);
									runtimeData.ActivityNode.ActivitySettings = (ActivitySettings)XmlConverter.ConvertFromXml(XMLString, ((ActivityNode)tempNode).ActivitySettings.GetType());
								}
								else
								{
									// In this branch the existing ActivitySettings object supplies
									// the target type, so it must already be non-null here.
									runtimeData.ActivityNode.ActivitySettings = (ActivitySettings)XmlConverter.ConvertFromXml(XMLString, runtimeData.ActivityNode.ActivitySettings.GetType());
								}
							}
						}

						// The stored pending delay is in seconds and is converted into a Duration.
						runtimeData.ActivityNode.PendingDelayDuration = Duration.ConvertFromSeconds(Convert.ToInt32(reader.GetColumnValue(43), CultureInfo.InvariantCulture));
					}
				}
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
			}
		}

		/// <summary>
		/// Replaces, rather than merges, the node's input and output variable collections with
		/// those that GetActivityVariables returns for this node id. That call is made under the
		/// given process identity, which is not null-checked here.
		/// </summary>
		public void GetStandardActivityVariables(ProcessIdentity processIdentity, ActivityNode activityNode)
		{
			ArgumentValidator.ValidateForNotNull("activityNode", activityNode);

			InputOutputVariables vars = GetActivityVariables(processIdentity, activityNode.Identity.Id);

			activityNode.InputVariables = vars.InputVariables;
			activityNode.OutputVariables = vars.OutputVariables;
		}

		/// <summary>
		/// Returns one LiveActivity for each LIVE_ACTIVITY row of the job that passes the status
		/// filter and, when requested, the embedded-process-count filter. When no rows match, the
		/// result is an empty collection.
		/// </summary>
		public LiveActivityCollection GetActivityCountAndDetailsInJobWithStatus(JobIdentity jobIdentity, ActivityStatusCollection activityStatuses, bool useEmbeddedProcessCount)
		{
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
			ArgumentValidator.ValidateForNotNull("activityStatuses", activityStatuses);

			LiveActivityCollection liveActivities = new LiveActivityCollection();

			try
			{
				DatabaseAccessor dAccess = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				bool allStatuses = false;
				var activitySqlGenerator = new ActivitySqlGenerator();
				string statusesCriteria = string.Empty;
				// Builds a comma-separated list from the SQL fragment that
				// ConstructActivityStatuses returns for each status. If All appears anywhere in
				// the collection, allStatuses is set, and the list that was built is not used.
				foreach (LiveActivityStatus status in activityStatuses)
				{
					if (!String.IsNullOrEmpty(statusesCriteria))
					{
						statusesCriteria += ",";
					}

					if (status == LiveActivityStatus.All)
					{
						allStatuses = true;
					}
					else
					{
						statusesCriteria += activitySqlGenerator.ConstructActivityStatuses(status);
					}
				}

				string sqlQuery = String.Empty;
				string statusCondition = String.Empty;
				string processCountCond = String.Empty;

				// The IN clause is appended only when All was not requested. With All present,
				// every status of the job is returned.
				if (!allStatuses)
				{
					statusCondition = " AND ACTIVITY_STATUS IN (" + statusesCriteria + ")";
				}

				// The count is formatted with the invariant culture before being placed in the
				// SQL. For example, a count of 2 adds " AND EMBEDDED_PROCESS_COUNT = 2".
				if (useEmbeddedProcessCount)
				{
					processCountCond = " AND EMBEDDED_PROCESS_COUNT = " + jobIdentity.EmbeddedProcessCount.ToString(CultureInfo.InvariantCulture);
				}

				// Both optional conditions are joined with AND after the JOB_ID test, so each one
				// only narrows the job's rows.
				sqlQuery = @"SELECT ACTIVITY_STATUS,
								   PROCESS_ID,
								   PROCESS_NAME,
								   VERSION,
								   NODE_NAME,
								   PERFORMING_RESOURCE_ID,
								   TAKEN_TIME,
								   EXPECTED_DURATION_IN_SECONDS,
								   EXPECTED_COST,
								   FIXED_COST,
								   NODE_ID,
								   SAVED_ACTIVITY 
								   FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId " + processCountCond + statusCondition;

				DatabaseCommand dCmd = dAccess.GetSqlStringCommand(sqlQuery);
				// The job id string is converted to bytes, because JOB_ID is compared as a binary
				// parameter.
				dAccess.AddInParameter(dCmd, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

				using (DatabaseReader reader = dAccess.ExecuteReader(dCmd))
				{
					while (reader.Read())
					{
						LiveActivity liveActivity = new LiveActivity();
						// The stored status number is cast directly to LiveActivityStatus.
						liveActivity.ActivityStatus = (LiveActivityStatus)Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						liveActivity.ProcessId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(1));
						liveActivity.ProcessName = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
						liveActivity.Version = Convert.ToDouble(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						liveActivity.NodeName = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();

						// The performing resource, taken time and expected duration may be NULL.
						// Each is set only when the column holds a value, and otherwise keeps the
						// LiveActivity's initial value.
						if (!reader.IsDBNull(5))
						{
							liveActivity.PerformingResource = new ResourceIdentity();
							liveActivity.PerformingResource.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(5));
						}

						if (!reader.IsDBNull(6))
						{
							liveActivity.TakenTime = Convert.ToDateTime(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
						}

						if (!reader.IsDBNull(7))
						{
							liveActivity.ExpectedDurationInSeconds = Convert.ToInt32(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
						}

						liveActivity.ExpectedCost = Convert.ToDouble(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
						liveActivity.FixedCost = Convert.ToDouble(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
						// The node id is read back as Int16, matching the size used when node ids
						// are sent as parameters above.
						liveActivity.Identity.NodeId = Convert.ToInt16(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
						liveActivity.SavedVariables = Convert.ToString(reader.GetColumnValue(11), CultureInfo.InvariantCulture);
						liveActivities.Add(liveActivity);
					}
				}
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
			}

			return liveActivities;
		}
		#endregion
	}
}
