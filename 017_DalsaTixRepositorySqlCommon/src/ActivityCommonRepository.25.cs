#region Using directives

using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;

using System.Linq;

#endregion

namespace DalsaTix.Repository.SqlCommon {
	/// <summary>
	/// Class furnishing activities related services to all database formats.
	/// </summary>
	public partial class ActivityCommonRepository : BaseRepository, IActivityRepository {
		# region Private methods
		/// <summary>
		/// Check if an activity can be completed
		/// </summary>
		/// <param name="jobActivityIdentity">JobActivityIdentity</param>
		/// <param name="usableResources">Usable resources</param>
		/// <param name="retrieveResourceNameAndType">Retriev resource information also if true.</param>
		/// <returns>Var if it can be completed.</returns>
		private bool GetResources(
				JobActivityIdentity jobActivityIdentity,
				ResourceIdentityCollection usableResources,
				bool retrieveResourceNameAndType) {
			ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

			bool activityCanComplete;
			try {
				// We've still not concluded that the activity cannot complete, 
				// atleast 1 possible resource will need to be checked
				bool noResourcesAssignedSoFar = true;
				activityCanComplete = false;
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
				string selectQuery = string.Empty;
				if (retrieveResourceNameAndType) {
					// The LEFT OUTER JOIN keeps assignments whose resource has no AW_RESOURCE row.
					// Their name and type come back NULL, and the IsDBNull checks below leave
					// those fields unset.
					selectQuery = "SELECT DISTINCT LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID " +
							", AW_RESOURCE.RESOURCE_NAME" +
							", AW_RESOURCE.RESOURCE_TYPE" +
							" FROM LIVE_ACTIVITY_RESOURCE " +
							"LEFT OUTER JOIN AW_RESOURCE ON LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID " +
							" WHERE JOB_ID = @JobId AND NODE_ID = @NodeId" +
							" AND EMBEDDED_PROCESS_COUNT = @EPC" +
							" AND STATUS = @Status";
				} else {
					selectQuery = "SELECT DISTINCT ASSIGNED_RESOURCE_ID FROM LIVE_ACTIVITY_RESOURCE WHERE JOB_ID = @JobId" +
						" AND NODE_ID = @NodeId AND EMBEDDED_PROCESS_COUNT = @EPC AND STATUS = @Status";
				}

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(selectQuery);
				// Convert.ToInt16 throws OverflowException for ids outside the Int16 range. That
				// exception is not a DbException, so it is not wrapped below.
				databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(dbCommand, "@EPC", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
				databaseAccessor.AddInParameter(dbCommand, "@Status", DbType.Int16, Convert.ToInt16((Int16)JobStatus.InProgress, CultureInfo.InvariantCulture));

				IResourceRepository resourceManager = RepositoryFactory.CreateResourceRepository();
				// The reader is disposed before validation starts, so IsValidResourceForActivity
				// is never called while this result set is open.
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand)) {
					// if no active activities found in activities, then quit.
					bool assignedResourcesFound = false;
					while (reader.Read()) {
						assignedResourcesFound = true;
						ResourceIdentity usableResource = new ResourceIdentity();
						usableResource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						if (retrieveResourceNameAndType) {
							if (!reader.IsDBNull(1)) {
								// get the name of the resource
								usableResource.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
							}
							if (!reader.IsDBNull(2)) {
								// get the type of the resource
								usableResource.ResourceType = (ResourceType)Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
							}
						}
						usableResources.Add(usableResource);
					}

					// In case no usable resource found, quit.
					if (assignedResourcesFound == false) {
						// No in-progress assignment rows means nothing limits who may complete, so
						// the result is true even though no resource gets validated.
						activityCanComplete = true;
					}
				}

				// The loop goes over the whole collection, including any entries the caller put in
				// before this call.
				foreach (ResourceIdentity resourceIdentity in usableResources) {
					// Once one resource is accepted, this flag skips validation for every later
					// entry. The loop still runs to the end but does no further checks.
					if (noResourcesAssignedSoFar) {
						// See if resource is valid...
						// some asignments are not valid if the percent assgined is not enough
						try {
							// since the userId isn't known it's better to just send an empty param
							ServerIdentity serverIdentity = new ServerIdentity();
							if (resourceManager.IsValidResourceForActivity(resourceIdentity, serverIdentity)) {
								noResourcesAssignedSoFar = false;
								activityCanComplete = true;
							}
						} catch (UserException exp) {
							// Any UserException whose message differs from the unexpected-error
							// text counts the same as a valid resource and ends the search with
							// true. Only the unexpected-error message leaves the search going on
							// to the next resource.
							if (exp.Message != ErrorStrings.GetErrorString(ErrorCode.UnexpectedError)) {
								noResourcesAssignedSoFar = false;
								activityCanComplete = true;
							}
						}
					}
				}
			} catch (DbException e) {
				// Only database errors become the SQL system exception. Every other exception
				// propagates unchanged.
				throw ExceptionHandler.CreateSystemException(ErrorCode.SQLError, e);
			}
			return activityCanComplete;
		}
		#endregion

		#region Private Method


		/// <summary>
		/// Adds the design time resources of a node to the live item xml.
		/// </summary>
		/// <param name="cachedMapControlXml">Design time process map xml.</param>
		/// <param name="nodeId">Node id.</param>
		/// <param name="liveItemNode">Element receiving the resources.</param>
		/// <param name="xmlDoc">Document used to create the elements.</param>
		private void AddDesigntimeResourcesToXml(string cachedMapControlXml, int nodeId, XmlElement liveItemNode, XmlDocument xmlDoc) {
			// The liveresources element is always appended, even when no node matches, so the
			// caller gets an empty element rather than none.
			XmlElement resourceNode = xmlDoc.CreateElement("liveresources");
			XmlData xmlDesigntimeMap = new XmlData(cachedMapControlXml);
			XPathNavigator nav = xmlDesigntimeMap.XmlDocument.CreateNavigator();
			XPathNodeIterator iter = nav.Select("//processmap/nodelist/node");
			while (iter.MoveNext()) {
				// The node id is narrowed to Int16, so an id outside -32768 to 32767 throws
				// OverflowException.
				int designTimeNodeId = Convert.ToInt16(iter.Current.SelectSingleNode("nodedata").SelectSingleNode("nodeid").ValueAsInt, CultureInfo.InvariantCulture);
				if (designTimeNodeId == nodeId) {
					XPathNavigator itemNode = iter.Current.SelectSingleNode("activitydata");
					if (itemNode != null) {
						// An activitydata element must have a usableresources child, because
						// SelectSingleNode returns null otherwise and Select on it throws.
						XPathNodeIterator resourceIter = itemNode.SelectSingleNode("usableresources").Select("resource");
						while (resourceIter.MoveNext()) {
							// Resources without a resourcename are skipped. Once a resourcename is
							// present, resourceid and resourcetype are read without a null check
							// and must exist.
							if (resourceIter.Current.SelectSingleNode("resourcename") != null) {
								XmlElement item = xmlDoc.CreateElement("liveresource");

								XmlElement liveResourceName = xmlDoc.CreateElement("liveresourcename");
								// live resource name
								liveResourceName.InnerText = resourceIter.Current.SelectSingleNode("resourcename").Value;
								item.AppendChild(liveResourceName);

								// The server location is left empty, because design-time data
								// holds no location.
								XmlElement serverLocation = xmlDoc.CreateElement("serverlocation");
								//live server location
								item.AppendChild(serverLocation);

								XmlElement resID = xmlDoc.CreateElement("resourceid");
								resID.InnerText = resourceIter.Current.SelectSingleNode("resourceid").Value;
								// live resource id
								item.AppendChild(resID);

								XmlElement resType = xmlDoc.CreateElement("resourcetype");
								resType.InnerText = resourceIter.Current.SelectSingleNode("resourcetype").Value;
								//live resource type
								item.AppendChild(resType);
								resourceNode.AppendChild(item);
							}
						}
						// The search stops at the first node with a matching id that has
						// activitydata. A matching node without activitydata does not end the
						// search.
						break;
					}
				}
			}
			liveItemNode.AppendChild(resourceNode);
		}

		private JobActivityIdentityCollection GetTimedOutActivities(LockActivitiesFilter activityFilter, int activityTimeoutIntervalInMinutes) {
			string query = string.Empty;
			JobActivityIdentityCollection jobActivityCollection = new JobActivityIdentityCollection();
			try {
				DateTime currentTime = DateTime.Now;
				DateTime currentDateTime = DateTime.Now;
				// This is the cutoff for activities with no expected duration. With a 30-minute
				// interval and now at 10:00, the cutoff is 09:30, and anything taken at or before
				// 09:30 has timed out.
				currentTime = currentTime.AddMinutes(-activityTimeoutIntervalInMinutes);
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
				query = @"SELECT JOB_ID, EMBEDDED_PROCESS_COUNT, NODE_ID,SUB_NODE_ID, RESET_LIMIT, RESET_COUNT, TIME_OUT_ACTION_TYPE, NODE_NAME  FROM LIVE_ACTIVITY  WITH (NOLOCK)
                                    WHERE 
                                        EXPECTED_DURATION_IN_SECONDS = 0  
                                        AND ACTIVITY_STATUS  IN (@LockedStatus, @TakenStatus, @PendingCompletion) 
                                        AND TAKEN_TIME <= @CutoffTime 
                                        AND AUTOMATIC = @ActivityType"; //with the NOLOCK hint, the query gets executed even if other user is updating data

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

				databaseAccessor.AddInParameter(databaseCommand, "@CutoffTime", DbType.DateTime, currentTime);
				// The filter's ActivityType is compared against the AUTOMATIC column.
				databaseAccessor.AddInParameter(databaseCommand, "@ActivityType", DbType.Int32, activityFilter.ActivityType);
				databaseAccessor.AddInParameter(databaseCommand, "@LockedStatus", DbType.Int32, (int)LiveActivityStatus.Locked);
				databaseAccessor.AddInParameter(databaseCommand, "@TakenStatus", DbType.Int32, (int)LiveActivityStatus.Taken);
				databaseAccessor.AddInParameter(databaseCommand, "@PendingCompletion", DbType.Int32, (int)LiveActivityStatus.PendingCompletion);

				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand)) {
					while (databaseReader.Read()) {
						JobActivityIdentity jobActivityIdentity = new JobActivityIdentity();

						jobActivityIdentity.JobId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
						jobActivityIdentity.EmbeddedProcessCount = Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						jobActivityIdentity.NodeId = Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						jobActivityIdentity.SubNodeId = Convert.ToInt16(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
						jobActivityIdentity.ResetLimit = Convert.ToInt16(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
						jobActivityIdentity.ResetCount = Convert.ToInt16(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
						jobActivityIdentity.ActivityTimedOutAction = (ActivityTimedOutAction)Convert.ToInt16(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);
						// The node name is trimmed here, in both result sets, before it is stored.
						jobActivityIdentity.NodeName = Convert.ToString(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
						jobActivityCollection.Add(jobActivityIdentity);
					}
				}

				// Rows with a non-zero expected duration time out once TAKEN_TIME plus that
				// duration is at or before now. For example, taken at 09:00 with 3600 seconds is
				// due at 10:00 and is picked up when now is 10:00.
				query = @"SELECT JOB_ID, EMBEDDED_PROCESS_COUNT, NODE_ID,SUB_NODE_ID, RESET_LIMIT, RESET_COUNT, TIME_OUT_ACTION_TYPE, NODE_NAME  FROM LIVE_ACTIVITY  WITH (NOLOCK)
                                    WHERE 
                                        EXPECTED_DURATION_IN_SECONDS <> 0 
                                        AND ACTIVITY_STATUS  IN (@LockedStatus, @TakenStatus, @PendingCompletion) 
                                        AND DATEADD(second, EXPECTED_DURATION_IN_SECONDS, TAKEN_TIME) <= @Now  
                                        AND AUTOMATIC = @ActivityType"; //with the NOLOCK hint, the query gets executed even if other user is updating data

				databaseCommand = databaseAccessor.GetSqlStringCommand(query);

				// The second query compares against the current time itself, not the shifted
				// cutoff.
				databaseAccessor.AddInParameter(databaseCommand, "@Now", DbType.DateTime, currentDateTime);
				databaseAccessor.AddInParameter(databaseCommand, "@ActivityType", DbType.Int32, activityFilter.ActivityType);
				databaseAccessor.AddInParameter(databaseCommand, "@LockedStatus", DbType.Int32, (int)LiveActivityStatus.Locked);
				databaseAccessor.AddInParameter(databaseCommand, "@TakenStatus", DbType.Int32, (int)LiveActivityStatus.Taken);
				databaseAccessor.AddInParameter(databaseCommand, "@PendingCompletion", DbType.Int32, (int)LiveActivityStatus.PendingCompletion);

				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand)) {
					while (databaseReader.Read()) {
						JobActivityIdentity jobActivityIdentity = new JobActivityIdentity();

						jobActivityIdentity.JobId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
						jobActivityIdentity.EmbeddedProcessCount = Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						jobActivityIdentity.NodeId = Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						jobActivityIdentity.SubNodeId = Convert.ToInt16(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
						jobActivityIdentity.ResetLimit = Convert.ToInt16(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
						jobActivityIdentity.ResetCount = Convert.ToInt16(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
						jobActivityIdentity.ActivityTimedOutAction = (ActivityTimedOutAction)Convert.ToInt16(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);
						jobActivityIdentity.NodeName = Convert.ToString(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
						jobActivityCollection.Add(jobActivityIdentity);
					}
				}
			} catch (DbException e) {
				throw ExceptionHandler.CreateSystemException(ErrorCode.SQLError, e);
			}
			return jobActivityCollection;
		}

		/// <summary>
		/// The command must return the columns in exactly this order, 0 to 26. Only 10, 11, 12 and
		/// 15 may be NULL; any other NULL fails its cast or conversion.
		/// </summary>
		private LiveActivityCollection ReadActivitiesWithStatus(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand, bool getPendingTime) {
			LiveActivityCollection liveActivityCollection = new LiveActivityCollection();
			using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand)) {
				while (reader.Read()) {
					LiveActivity liveActivity = new LiveActivity();
					liveActivity.Identity.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
					liveActivity.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
					liveActivity.Identity.NodeId = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
					liveActivity.DueDate = Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
					liveActivity.Priority = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
					liveActivity.Identity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
					liveActivity.Version = Convert.ToDouble(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
					liveActivity.NodeName = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
					liveActivity.HelpText = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
					liveActivity.ActivityStatus = (LiveActivityStatus)Convert.ToInt32(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
					if (!reader.IsDBNull(10)) {
						liveActivity.TakenTime = Convert.ToDateTime(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
					}
					if (!reader.IsDBNull(11)) {
						liveActivity.OfferedTime = Convert.ToDateTime(reader.GetColumnValue(11), CultureInfo.InvariantCulture);
					}
					if (!reader.IsDBNull(12)) {
						liveActivity.PerformingResource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(12));
					}
					liveActivity.Skill = Convert.ToInt16(reader.GetColumnValue(13), CultureInfo.InvariantCulture);
					liveActivity.Security = Convert.ToInt16(reader.GetColumnValue(14), CultureInfo.InvariantCulture);
					if (!reader.IsDBNull(15)) {
						liveActivity.OfferedResource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(15));
					}
					liveActivity.ExpectedDurationInSeconds = Convert.ToInt32(reader.GetColumnValue(16), CultureInfo.InvariantCulture);
					liveActivity.ActivityType = (LiveActivityType)Convert.ToInt32(reader.GetColumnValue(17), CultureInfo.InvariantCulture);
					liveActivity.MonitoringDueDate = Convert.ToDateTime(reader.GetColumnValue(18), CultureInfo.InvariantCulture);
					liveActivity.IsLibrary = Convert.ToBoolean(reader.GetColumnValue(19), CultureInfo.InvariantCulture);
					liveActivity.TaldeRoId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(20));
					liveActivity.Identity.JobType = (JobType)Convert.ToInt32(reader.GetColumnValue(21), CultureInfo.InvariantCulture);
					liveActivity.Automatic = Convert.ToBoolean(reader.GetColumnValue(22), CultureInfo.InvariantCulture);
					liveActivity.DesignTimeType = Convert.ToInt16(reader.GetColumnValue(23), CultureInfo.InvariantCulture);
					liveActivity.ProcessName = Convert.ToString(reader.GetColumnValue(24), CultureInfo.InvariantCulture);
					liveActivity.SubNodeId = Convert.ToInt16(reader.GetColumnValue(25), CultureInfo.InvariantCulture);
					liveActivity.UseAdvancedWorkflowRules = Convert.ToInt16(reader.GetColumnValue(26), CultureInfo.InvariantCulture);
					// Column 27 is read only when getPendingTime is true. A command that does not
					// select a pending time must pass false.
					if (getPendingTime && !reader.IsDBNull(27)) {
						liveActivity.PendingTime = Convert.ToDateTime(reader.GetColumnValue(27), CultureInfo.InvariantCulture);
					}
					liveActivityCollection.Add(liveActivity);
				}
			}
			return liveActivityCollection;
		}


		/// <summary>
		/// The result is zero when there is no pending time. If the activity was pending at 09:00
		/// and taken at 09:20, the result is 20 minutes whatever currentDate is. If it was pending
		/// at 09:00, is not yet taken, and currentDate is 09:45, the result is 45 minutes.
		/// </summary>
		private TimeSpan CalculatePendingDuration(DateTime currentDate, LiveActivitySummary liveActivityInfo) {
			TimeSpan pendingDuration = new TimeSpan(0, 0, 0);
			if (liveActivityInfo.PendingTime != null && liveActivityInfo.TakenTime == null) { //Holding on and not taken
				pendingDuration = currentDate - (DateTime)liveActivityInfo.PendingTime;
			} else if (liveActivityInfo.PendingTime != null && liveActivityInfo.TakenTime != null) { //Holding and got taken
				pendingDuration = (DateTime)liveActivityInfo.TakenTime - (DateTime)liveActivityInfo.PendingTime;
			}
			return pendingDuration;
		}
		/// <summary>
		/// Returns variable information for a given process activity
		/// </summary>
		/// <param name="processIdentity">Process identity.</param>
		/// <param name="nodeId">Node id of the activity.</param>
		/// <param name="order">Optional variable order to filter on.</param>
		/// <returns>Input and output variables of the activity.</returns>
		private InputOutputVariables GetActivityVariables(ProcessIdentity processIdentity, Int16 nodeId, Int16? order = null) {
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			InputOutputVariables inputOutputVariables = new InputOutputVariables();
			try {
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
				string query = @"
						SELECT VAR_ID, INPUT_OUTPUT, BASE_VARIABLE_TYPE
									FROM ACTIVITY_VARIABLE 
									WHERE PROCESS_ID = @ProcessId AND
                                    VERSION = @Version AND 
									NODE_ID = @NodeId {0} 
                                    ORDER BY VARIABLE_ORDER, VAR_ID";
				string variableOrder = string.Empty;
				if (order != null) {
					// The optional VARIABLE_ORDER filter fills the {0} placeholder. Without it,
					// variables of every order are returned.
					variableOrder = " AND VARIABLE_ORDER =" + order + " ";
				}
				query = string.Format(CultureInfo.InvariantCulture, query, variableOrder);
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, Convert.ToDouble(processIdentity.Version));
				databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int32, Convert.ToInt32(nodeId));
				using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand)) {
					while (dbReader.Read()) {
						Variable variable = new Variable();
						// The id is trimmed before it is used as the variable identity.
						variable.Identity.Id = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
						Int16 inputOuput = Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						if (!dbReader.IsDBNull(2)) {
							variable.BaseVariableType = ((VariableType)Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture));
						}
						// An INPUT_OUTPUT of 0 means input. Any other value is treated as output.
						if (inputOuput == 0) {
							inputOutputVariables.InputVariables.Add(variable);
						} else {
							inputOutputVariables.OutputVariables.Add(variable);
						}

					}
				}
			} catch (DbException e) {
				throw ExceptionHandler.CreateSystemException(ErrorCode.SQLError, e);
			}
			return inputOutputVariables;
		}
		#endregion
	}
}
