/*
 * Gives ActivityCommonRepository its private SQL Server readers and XML helpers. Each helper opens
 * its own DatabaseAccessor on MainDBConnectionString, binds typed parameters to a fixed or
 * formatted statement, and maps result columns by position onto model objects such as
 * LiveActivity, JobActivityIdentity and Variable. Some helpers build on others: ReadActivity runs
 * its statement through the row mapper ReadActivitiesWithStatus, the resource overload of
 * ReadActivitiesWithStatus feeds ReadUniqueIDsOfActivities, and GetNonStandardActivityVariables
 * combines GetActivityVariables with GetDisplayName. Because columns are read by index, any change
 * to a SELECT list must be matched in the reader that consumes it. GetResources,
 * GetTimedOutActivities and GetActivityVariables wrap DbException as an SQLError system exception,
 * while the other helpers let it pass.
 */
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
			// Only the identity is checked here. usableResources is written to and read below, so
			// the caller must supply a collection.
			ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

			// The result is true when the activity has no in-progress assignment row, or when at
			// least one resource in usableResources passes the validity check.
			bool activityCanComplete;
			try {
				// We've still not concluded that the activity cannot complete, 
				// atleast 1 possible resource will need to be checked
				bool noResourcesAssignedSoFar = true;
				// The result starts as false. Only the empty-result branch or a resource accepted
				// in the loop below can turn it true, and nothing turns it back to false.
				activityCanComplete = false;
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
				string selectQuery = string.Empty;
				// The wider query LEFT JOINs AW_RESOURCE, so an assignment whose resource row is
				// missing is still returned. Its NULL name and type are skipped by the IsDBNull
				// checks further down.
				if (retrieveResourceNameAndType) {
					selectQuery = "SELECT DISTINCT LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID " +
							", AW_RESOURCE.RESOURCE_NAME" +
							", AW_RESOURCE.RESOURCE_TYPE" +
							" FROM LIVE_ACTIVITY_RESOURCE " +
							"LEFT OUTER JOIN AW_RESOURCE ON LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID " +
							" WHERE JOB_ID = @JobId AND NODE_ID = @NodeId" +
							" AND EMBEDDED_PROCESS_COUNT = @EPC" +
							" AND STATUS = @Status";
				} else {
					// The short form reads only the resource id. The rest of the method is the
					// same for both forms, except for the optional name and type columns.
					selectQuery = "SELECT DISTINCT ASSIGNED_RESOURCE_ID FROM LIVE_ACTIVITY_RESOURCE WHERE JOB_ID = @JobId" +
						" AND NODE_ID = @NodeId AND EMBEDDED_PROCESS_COUNT = @EPC AND STATUS = @Status";
				}

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(selectQuery);
				// Node id and embedded process count are narrowed to Int16 to match the parameter
				// types. A value outside -32768..32767 makes Convert.ToInt16 throw
				// OverflowException before any query runs.
				databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(dbCommand, "@EPC", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
				// Only assignment rows whose STATUS equals the numeric value of
				// JobStatus.InProgress are considered.
				databaseAccessor.AddInParameter(dbCommand, "@Status", DbType.Int16, Convert.ToInt16((Int16)JobStatus.InProgress, CultureInfo.InvariantCulture));

				IResourceRepository resourceManager = RepositoryFactory.CreateResourceRepository();
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand)) {
					// if no active activities found in activities, then quit.
					bool assignedResourcesFound = false;
					// DISTINCT in the query means a resource assigned by several matching rows
					// appears once. Each row becomes a new ResourceIdentity.
					while (reader.Read()) {
						assignedResourcesFound = true;
						ResourceIdentity usableResource = new ResourceIdentity();
						// Column 0 holds the binary ASSIGNED_RESOURCE_ID, which is turned into the
						// string id form used by the model.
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
						// Rows are appended to the caller's collection. Anything it already held
						// is also checked by the loop below and stays in it on return.
						usableResources.Add(usableResource);
					}

					// In case no usable resource found, quit.
					if (assignedResourcesFound == false) {
						// No in-progress assignment at all counts as completable. For example, a
						// query returning zero rows gives true, and the loop below cannot change
						// that.
						activityCanComplete = true;
					}
				}

				// The loop stops evaluating once one resource is accepted, because
				// noResourcesAssignedSoFar turns false and later iterations skip their body. For
				// example, with three resources where the second is valid, the third is never
				// checked.
				foreach (ResourceIdentity resourceIdentity in usableResources) {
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
							// A UserException whose message differs from the generic
							// unexpected-error text is treated the same as a valid resource. Only
							// the generic unexpected error leaves the resource rejected, and the
							// loop moves on to the next one.
							if (exp.Message != ErrorStrings.GetErrorString(ErrorCode.UnexpectedError)) {
								noResourcesAssignedSoFar = false;
								activityCanComplete = true;
							}
						}
					}
				}
			} catch (DbException e) {
				// Database failures are wrapped as an SQLError system exception. Other exception
				// types from the query or the resource repository pass through unchanged.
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
			// The element is created up front and appended at the end. The live item therefore
			// always receives a liveresources element, left empty when no node matches or the
			// matching node has no activitydata.
			XmlElement resourceNode = xmlDoc.CreateElement("liveresources");
			XmlData xmlDesigntimeMap = new XmlData(cachedMapControlXml);
			XPathNavigator nav = xmlDesigntimeMap.XmlDocument.CreateNavigator();
			// The loop walks every node of the design-time map until it reaches the one whose
			// nodedata/nodeid equals nodeId.
			XPathNodeIterator iter = nav.Select("//processmap/nodelist/node");
			while (iter.MoveNext()) {
				// Every node walked must carry nodedata/nodeid, because the chained
				// SelectSingleNode calls assume it. The integer is passed through Convert.ToInt16,
				// so an id outside the Int16 range throws OverflowException.
				int designTimeNodeId = Convert.ToInt16(iter.Current.SelectSingleNode("nodedata").SelectSingleNode("nodeid").ValueAsInt, CultureInfo.InvariantCulture);
				if (designTimeNodeId == nodeId) {
					XPathNavigator itemNode = iter.Current.SelectSingleNode("activitydata");
					// A matching node without activitydata is passed over. The walk then continues
					// with any later node carrying the same id.
					if (itemNode != null) {
						// activitydata must contain usableresources. Each resource child that has
						// a resourcename becomes one liveresource, and resource children without
						// one are skipped.
						XPathNodeIterator resourceIter = itemNode.SelectSingleNode("usableresources").Select("resource");
						while (resourceIter.MoveNext()) {
							if (resourceIter.Current.SelectSingleNode("resourcename") != null) {
								XmlElement item = xmlDoc.CreateElement("liveresource");

								XmlElement liveResourceName = xmlDoc.CreateElement("liveresourcename");
								// live resource name
								liveResourceName.InnerText = resourceIter.Current.SelectSingleNode("resourcename").Value;
								item.AppendChild(liveResourceName);

								// The serverlocation element stays empty for design-time
								// resources, while GetLiveActivityResourcesXml fills the same
								// element from KNOWN_SERVERS. The element is still written, so
								// every liveresource has all four children.
								XmlElement serverLocation = xmlDoc.CreateElement("serverlocation");
								//live server location
								item.AppendChild(serverLocation);

								XmlElement resID = xmlDoc.CreateElement("resourceid");
								// A resource that has a resourcename must also carry resourceid
								// and resourcetype children. Their text is copied unchanged.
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
						// This break leaves the outer node walk, so only the first matching node
						// that has activitydata contributes resources.
						break;
					}
				}
			}
			liveItemNode.AppendChild(resourceNode);
		}

		/// <summary>
		/// Collects the live activities with one AUTOMATIC value that have run past their allowed
		/// time, using two queries. Activities with no expected duration time out
		/// activityTimeoutIntervalInMinutes after TAKEN_TIME, and the others time out
		/// EXPECTED_DURATION_IN_SECONDS after TAKEN_TIME. Only Locked, Taken and
		/// ActiveActivityPendingCompletion activities are returned, as identities that carry reset
		/// and timeout-action data.
		/// </summary>
		private JobActivityIdentityCollection GetTimedOutActivities(LockActivitiesFilter activityFilter, int activityTimeoutIntervalInMinutes) {
			string query = string.Empty;
			JobActivityIdentityCollection jobActivityCollection = new JobActivityIdentityCollection();
			try {
				DateTime currentTime = DateTime.Now;
				// This is a second reading of the local clock, kept unshifted for the
				// duration-based query. It can differ from the first reading by the time that
				// passes between the two calls.
				DateTime currentDateTime = DateTime.Now;
				// The cutoff is now minus the interval. For example, a 30-minute interval at 10:00
				// gives 09:30, so a zero-duration activity taken at 09:20 is returned and one
				// taken at 09:40 is not.
				currentTime = currentTime.AddMinutes(-activityTimeoutIntervalInMinutes);
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
				// This query takes EXPECTED_DURATION_IN_SECONDS = 0 and the second takes <> 0, so
				// a row can match only one of them. Both must keep the same column list, because
				// identical mapping code reads them.
				query = @"SELECT JOB_ID, EMBEDDED_PROCESS_COUNT, NODE_ID,SUB_NODE_ID, RESET_LIMIT, RESET_COUNT, TIME_OUT_ACTION_TYPE, NODE_NAME  FROM LIVE_ACTIVITY  WITH (NOLOCK)
                                    WHERE 
                                        EXPECTED_DURATION_IN_SECONDS = 0  
                                        AND ACTIVITY_STATUS  IN (@LockedStatus, @TakenStatus, @PendingCompletion) 
                                        AND TAKEN_TIME <= @CutoffTime 
                                        AND AUTOMATIC = @ActivityType"; //with the NOLOCK hint, the query gets executed even if other user is updating data

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

				databaseAccessor.AddInParameter(databaseCommand, "@CutoffTime", DbType.DateTime, currentTime);
				// activityFilter must not be null. Its ActivityType is compared directly with the
				// AUTOMATIC column.
				databaseAccessor.AddInParameter(databaseCommand, "@ActivityType", DbType.Int32, activityFilter.ActivityType);
				databaseAccessor.AddInParameter(databaseCommand, "@LockedStatus", DbType.Int32, (int)LiveActivityStatus.Locked);
				databaseAccessor.AddInParameter(databaseCommand, "@TakenStatus", DbType.Int32, (int)LiveActivityStatus.Taken);
				databaseAccessor.AddInParameter(databaseCommand, "@PendingCompletion", DbType.Int32, (int)LiveActivityStatus.ActiveActivityPendingCompletion);

				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand)) {
					while (databaseReader.Read()) {
						JobActivityIdentity jobActivityIdentity = new JobActivityIdentity();

						// Columns are mapped by position, from 0 JOB_ID through 7 NODE_NAME. Node
						// names are trimmed of surrounding whitespace.
						jobActivityIdentity.JobId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
						jobActivityIdentity.EmbeddedProcessCount = Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						jobActivityIdentity.NodeId = Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						jobActivityIdentity.SubNodeId = Convert.ToInt16(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
						jobActivityIdentity.ResetLimit = Convert.ToInt16(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
						jobActivityIdentity.ResetCount = Convert.ToInt16(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
						// TIME_OUT_ACTION_TYPE is cast straight to ActivityTimedOutAction. A
						// stored number outside the enum's named values still produces an enum
						// value of that number.
						jobActivityIdentity.ActivityTimedOutAction = (ActivityTimedOutAction)Convert.ToInt16(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);
						jobActivityIdentity.NodeName = Convert.ToString(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
						jobActivityCollection.Add(jobActivityIdentity);
					}
				}

				// The duration-based timeout uses DATEADD to place the due moment at TAKEN_TIME
				// plus the expected seconds. For example, an activity taken at 09:45 with 600
				// seconds is due at 09:55 and is returned when @Now is 10:00.
				query = @"SELECT JOB_ID, EMBEDDED_PROCESS_COUNT, NODE_ID,SUB_NODE_ID, RESET_LIMIT, RESET_COUNT, TIME_OUT_ACTION_TYPE, NODE_NAME  FROM LIVE_ACTIVITY  WITH (NOLOCK)
                                    WHERE 
                                        EXPECTED_DURATION_IN_SECONDS <> 0 
                                        AND ACTIVITY_STATUS  IN (@LockedStatus, @TakenStatus, @PendingCompletion) 
                                        AND DATEADD(second, EXPECTED_DURATION_IN_SECONDS, TAKEN_TIME) <= @Now  
                                        AND AUTOMATIC = @ActivityType"; //with the NOLOCK hint, the query gets executed even if other user is updating data

				// A fresh command is built for the second statement, so every status and type
				// parameter is bound again alongside @Now.
				databaseCommand = databaseAccessor.GetSqlStringCommand(query);

				databaseAccessor.AddInParameter(databaseCommand, "@Now", DbType.DateTime, currentDateTime);
				databaseAccessor.AddInParameter(databaseCommand, "@ActivityType", DbType.Int32, activityFilter.ActivityType);
				databaseAccessor.AddInParameter(databaseCommand, "@LockedStatus", DbType.Int32, (int)LiveActivityStatus.Locked);
				databaseAccessor.AddInParameter(databaseCommand, "@TakenStatus", DbType.Int32, (int)LiveActivityStatus.Taken);
				databaseAccessor.AddInParameter(databaseCommand, "@PendingCompletion", DbType.Int32, (int)LiveActivityStatus.ActiveActivityPendingCompletion);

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
						// Results of the second query are appended after those of the first. No
						// duplicate check is made, since the two duration conditions cannot both
						// hold for one row.
						jobActivityCollection.Add(jobActivityIdentity);
					}
				}
			} catch (DbException e) {
				throw ExceptionHandler.CreateSystemException(ErrorCode.SQLError, e);
			}
			return jobActivityCollection;
		}

		/// <summary>
		/// Maps each row of a prepared command onto a LiveActivity by column position, from 0
		/// JOB_ID to 26 USE_ADV_WORKFLOW_RULES in the order ReadActivity selects them. An optional
		/// column 27 is read as PendingTime when getPendingTime is true. The caller builds the
		/// command and binds its parameters, and this method only executes and reads it.
		/// </summary>
		private LiveActivityCollection ReadActivitiesWithStatus(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand, bool getPendingTime) {
			LiveActivityCollection liveActivityCollection = new LiveActivityCollection();
			using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand)) {
				while (reader.Read()) {
					LiveActivity liveActivity = new LiveActivity();
					// JOB_ID and PROCESS_ID are cast to byte[] without a NULL check, so the
					// statement must return them non-null.
					liveActivity.Identity.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
					liveActivity.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
					liveActivity.Identity.NodeId = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
					// Columns read without an IsDBNull guard, such as DUE_DATE, PRIORITY, VERSION
					// and MONITORING_DUE_DATE, must be non-null for Convert to succeed.
					liveActivity.DueDate = Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
					liveActivity.Priority = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
					liveActivity.Identity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
					liveActivity.Version = Convert.ToDouble(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
					liveActivity.NodeName = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
					liveActivity.HelpText = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
					liveActivity.ActivityStatus = (LiveActivityStatus)Convert.ToInt32(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
					// Taken time, offered time and the performing and offered resources may be
					// NULL. Each then keeps the value a new LiveActivity starts with.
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
					// Column 20 holds the column ReadActivity selects as SPP_ID.
					liveActivity.TaldeRoId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(20));
					liveActivity.Identity.JobType = (JobType)Convert.ToInt32(reader.GetColumnValue(21), CultureInfo.InvariantCulture);
					liveActivity.Automatic = Convert.ToBoolean(reader.GetColumnValue(22), CultureInfo.InvariantCulture);
					liveActivity.DesignTimeType = Convert.ToInt16(reader.GetColumnValue(23), CultureInfo.InvariantCulture);
					liveActivity.ProcessName = Convert.ToString(reader.GetColumnValue(24), CultureInfo.InvariantCulture);
					liveActivity.SubNodeId = Convert.ToInt16(reader.GetColumnValue(25), CultureInfo.InvariantCulture);
					liveActivity.UseAdvancedWorkflowRules = Convert.ToInt16(reader.GetColumnValue(26), CultureInfo.InvariantCulture);
					// Column 27 is read only when getPendingTime is true. Statements without it,
					// such as ReadActivity's, must therefore pass false.
					if (getPendingTime && !reader.IsDBNull(27)) {
						liveActivity.PendingTime = Convert.ToDateTime(reader.GetColumnValue(27), CultureInfo.InvariantCulture);
					}
					liveActivityCollection.Add(liveActivity);
				}
			}
			return liveActivityCollection;
		}


		/// <summary>
		/// Returns how long an activity spent pending: from PendingTime to currentDate while it is
		/// not taken, or from PendingTime to TakenTime once it is taken. The result is zero when
		/// PendingTime is null. For example, pending at 09:00 and taken at 09:20 gives 20 minutes,
		/// and pending at 09:00 with no taker at 10:00 gives one hour.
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
				// {0} is a placeholder filled below with an optional VARIABLE_ORDER condition.
				// Rows come back ordered by VARIABLE_ORDER and then VAR_ID, which fixes the order
				// of both returned lists.
				string query = @"
						SELECT VAR_ID, INPUT_OUTPUT, BASE_VARIABLE_TYPE
									FROM ACTIVITY_VARIABLE 
									WHERE PROCESS_ID = @ProcessId AND
                                    VERSION = @Version AND 
									NODE_ID = @NodeId {0} 
                                    ORDER BY VARIABLE_ORDER, VAR_ID";
				string variableOrder = string.Empty;
				if (order != null) {
					// The order number is placed into the statement text. For example, order 3
					// gives " AND VARIABLE_ORDER =3 ". With no order the placeholder becomes empty
					// and every variable of the node is returned.
					variableOrder = " AND VARIABLE_ORDER =" + order + " ";
				}
				query = string.Format(CultureInfo.InvariantCulture, query, variableOrder);
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				// The version is converted to double and bound with DbType.Decimal.
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, Convert.ToDouble(processIdentity.Version));
				databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int32, Convert.ToInt32(nodeId));
				using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand)) {
					while (dbReader.Read()) {
						Variable variable = new Variable();
						// VAR_ID is trimmed, so padded stored ids come back without trailing
						// spaces.
						variable.Identity.Id = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
						Int16 inputOuput = Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						// BASE_VARIABLE_TYPE may be NULL, in which case the variable keeps its
						// default base type.
						if (!dbReader.IsDBNull(2)) {
							variable.BaseVariableType = ((VariableType)Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture));
						}
						// An INPUT_OUTPUT value of 0 puts the variable in the input list, and any
						// other value puts it in the output list.
						if (inputOuput == 0) {
							inputOutputVariables.InputVariables.Add(variable);
						} else {
							inputOutputVariables.OutputVariables.Add(variable);
						}

					}
				}
			} catch (DbException e) {
				// Only database errors are wrapped. A null processIdentity fails validation before
				// the try block.
				throw ExceptionHandler.CreateSystemException(ErrorCode.SQLError, e);
			}
			return inputOutputVariables;
		}
		#endregion
	}
}

namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// The private readers of ActivityCommonRepository that its partials share.
    /// </summary>
    public partial class ActivityCommonRepository
    {
        /// <summary>
        /// The comma-separated list of stored statuses for a status, to go inside IN (...).
        /// </summary>
        private string ConstructActivityStatuses(short status)
        {
            // A new generator is created on each call. The short is cast to LiveActivityStatus, so
            // any short value is accepted, and the generator builds the list.
            return new SqlGenerators.ActivitySqlGenerator().ConstructActivityStatuses((LiveActivityStatus)status);
        }

        /// <summary>
        /// The LIVE_ACTIVITY predicate that selects the activities of a runtime activity type by
        /// their AUTOMATIC column (0 manual, 1 automatic, 2 system invoked or scheduled, 3 export
        /// end process; see GetAutomaticValue) and straight-through TYPE flag.
        /// </summary>
        private static string GetAutomaticQuerySelect(RuntimeActivityType activityType)
        {
            // This is a bitwise test on TYPE. It is true whenever the StraightThrough flag bit is
            // set, whatever other flags the row carries.
            string straightThrough = string.Format(CultureInfo.InvariantCulture, "(LIVE_ACTIVITY.TYPE & {0}) <> 0", (int)LiveActivityType.StraightThrough);
            switch (activityType)
            {
                case RuntimeActivityType.NotAutomatic:
                    return "LIVE_ACTIVITY.AUTOMATIC = 0";
                case RuntimeActivityType.OnlySTNode:
                    return straightThrough;
                // An activity that is either automatic or straight-through is selected. The
                // parentheses keep the OR self-contained when the predicate is joined to other
                // conditions with AND.
                case RuntimeActivityType.AutomaticAndSTNode:
                    return "(LIVE_ACTIVITY.AUTOMATIC > 0 OR " + straightThrough + ")";
                // Every other RuntimeActivityType value falls back to selecting all non-zero
                // AUTOMATIC values.
                default:
                    return "LIVE_ACTIVITY.AUTOMATIC > 0";
            }
        }

        /// <summary>
        /// The query of a create-new-job or create-sub-job node (ACTIVITY_NEW_JOB, written by
        /// AddCreateNewJobActivity): target process, selected variable, create type, reference
        /// type, selected variable name, then the process-id variable and the process-name
        /// variable with their names. Parameters @ProcessId, @Version and @NodeId.
        /// </summary>
        private static string GetCreateJobSQLString()
        {
            // Three LEFT JOINs to VARIABLE resolve the display names of the selected, process-id
            // and process-name variables within the same process and version. A variable with no
            // matching row yields a NULL name instead of removing the node's row.
            return @"SELECT ANJ.PROCESS_TO_BASE_JOB_ON, ANJ.VAR_ID, ANJ.JOB_TYPE, ANJ.REF_TYPE, SV.DISPLAY_NAME,
                            ANJ.PROCESS_ID_VAR_ID, IV.DISPLAY_NAME, ANJ.PROCESS_NAME_VAR_ID, NV.DISPLAY_NAME
                       FROM ACTIVITY_NEW_JOB ANJ WITH (NOLOCK)
                       LEFT OUTER JOIN VARIABLE SV WITH (NOLOCK) ON SV.VAR_ID = ANJ.VAR_ID AND SV.OWNER_ID = ANJ.PROCESS_ID AND SV.VERSION = ANJ.VERSION
                       LEFT OUTER JOIN VARIABLE IV WITH (NOLOCK) ON IV.VAR_ID = ANJ.PROCESS_ID_VAR_ID AND IV.OWNER_ID = ANJ.PROCESS_ID AND IV.VERSION = ANJ.VERSION
                       LEFT OUTER JOIN VARIABLE NV WITH (NOLOCK) ON NV.VAR_ID = ANJ.PROCESS_NAME_VAR_ID AND NV.OWNER_ID = ANJ.PROCESS_ID AND NV.VERSION = ANJ.VERSION
                      WHERE ANJ.PROCESS_ID = @ProcessId AND ANJ.VERSION = @Version AND ANJ.NODE_ID = @NodeId";
        }

        /// <summary>
        /// The display name of a variable used by a node: looked up among the case's variables
        /// when a case id is given, else among the process version's, then the server's.
        /// </summary>
        private string GetDisplayName(string variableId, ProcessIdentity processIdentity, string caseId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            VariableIdentity variableIdentity = new VariableIdentity();
            variableIdentity.Id = variableId;
            // Without a case id the variable is looked up under the process and its version. With
            // a case id it is looked up under the case at version 0.
            if (string.IsNullOrEmpty(caseId))
            {
                variableIdentity.OwnerId = processIdentity.Id;
                variableIdentity.Version = processIdentity.Version;
            }
            else
            {
                variableIdentity.OwnerId = caseId;
                variableIdentity.Version = 0d;
            }

            IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();
            string displayName = variableRepository.GetVariableDisplayName(variableIdentity);
            // A null or empty name triggers a second lookup at server level, with owner ServerId
            // and version 0. That second result is returned as it is, even if it is also empty.
            if (string.IsNullOrEmpty(displayName))
            {
                variableIdentity.OwnerId = GlobalSettings.ServerId;
                variableIdentity.Version = 0d;
                displayName = variableRepository.GetVariableDisplayName(variableIdentity);
            }

            return displayName;
        }

        /// <summary>
        /// Reads back the variables AddNonStandardActivityVariables stored for a node: a script
        /// node keeps its inputs and outputs apart; any other node stores its input list with the
        /// Output direction.
        /// </summary>
        private void GetNonStandardActivityVariables(ProcessIdentity processIdentity, ActivityNode activityNode)
        {
            // processIdentity is validated later, by GetActivityVariables and GetDisplayName.
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);

            // All of the node's variables are read, without an order filter.
            InputOutputVariables variables = this.GetActivityVariables(processIdentity, activityNode.Identity.Id);
            if (activityNode.NodeType == NodeType.ScriptActivity)
            {
                activityNode.InputVariables = variables.InputVariables;
                activityNode.OutputVariables = variables.OutputVariables;
            }
            else
            {
                // For non-script nodes, the list stored with the output direction is the node's
                // input list. OutputVariables keeps whatever the node already had.
                activityNode.InputVariables = variables.OutputVariables;
            }

            foreach (Variable variable in activityNode.InputVariables)
            {
                // Each name costs one or two repository lookups. A null case id means the process
                // scope is tried first, then the server scope.
                variable.Identity.DisplayName = this.GetDisplayName(variable.Identity.Id, processIdentity, null);
            }

            // OutputVariables may still be null for a non-script node, so it is checked before
            // naming its variables.
            if (activityNode.OutputVariables != null)
            {
                foreach (Variable variable in activityNode.OutputVariables)
                {
                    variable.Identity.DisplayName = this.GetDisplayName(variable.Identity.Id, processIdentity, null);
                }
            }
        }

        /// <summary>
        /// Loads the XML expression behind an XML activity's expression variable (XML_EXPRESSION
        /// row of that expression id, owned by the process or the server) into its explicit
        /// expression.
        /// </summary>
        private void GetXmlExpressionVariableDetails(XmlActivity xmlActivity)
        {
            ArgumentValidator.ValidateForNotNull("xmlActivity", xmlActivity);

            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            string sqlCommand = @"SELECT VAR_ID, SCHEMA_VAR_ID, SCHEMA_TEXT, XML_EXPRESSION, NAMESPACE
                                    FROM XML_EXPRESSION WITH (NOLOCK)
                                   WHERE EXPRESSION_ID = @ExpressionId AND (OWNER_ID = @ProcessId OR OWNER_ID = @ServerId)";
            DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sqlCommand);
            // xmlActivity must already hold ExpressionVariable, Process with its Identity, and
            // ExplicitExpression with SourceVariable and SchemaVariable, because they are
            // dereferenced without checks.
            dbAccessor.AddInParameter(cmd, "@ExpressionId", DbType.String, xmlActivity.ExpressionVariable.Id);
            dbAccessor.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(xmlActivity.Process.Identity.Id));
            // The expression may be owned by the process or by the server. Binding both ids lets
            // one query find either.
            dbAccessor.AddInParameter(cmd, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

            using (DatabaseReader dataReader = dbAccessor.ExecuteReader(cmd))
            {
                // Only the first row is read. The query has no ORDER BY, so when both owners have
                // a row, the database decides which one is used. No row leaves ExplicitExpression
                // unchanged.
                if (dataReader.Read())
                {
                    // Each NULL column leaves the matching property as it was. Non-null text is
                    // trimmed before it is stored.
                    if (!dataReader.IsDBNull(0))
                    {
                        xmlActivity.ExplicitExpression.SourceVariable.Id = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    }

                    if (!dataReader.IsDBNull(1))
                    {
                        xmlActivity.ExplicitExpression.SchemaVariable.Id = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                    }

                    if (!dataReader.IsDBNull(2))
                    {
                        xmlActivity.ExplicitExpression.SchemaText = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                    }

                    if (!dataReader.IsDBNull(3))
                    {
                        xmlActivity.ExplicitExpression.ExpressionText = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                    }

                    if (!dataReader.IsDBNull(4))
                    {
                        xmlActivity.ExplicitExpression.NamespaceBindings = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                    }
                }
            }
        }

        /// <summary>
        /// Adds the activity identities (JOB_ID, EMBEDDED_PROCESS_COUNT, NODE_ID, the first three
        /// columns) the command returns. Unless the command already yields unique ids
        /// (isUniqueIdCalculated), an identity already in the collection is not added again.
        /// </summary>
        private void ReadUniqueIDsOfActivities(DatabaseAccessor dbAccessor, DatabaseCommand dbCommand, bool isUniqueIdCalculated,
            string resources, JobActivityIdentityCollection activityIdentities)
        {
            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    JobActivityIdentity activityIdentity = new JobActivityIdentity();
                    activityIdentity.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    activityIdentity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    activityIdentity.NodeId = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                    bool found = false;
                    // The duplicate check scans the whole collection for each row and compares job
                    // id, embedded process count and node id. For example, two rows for job A,
                    // count 0, node 5 add one identity. With isUniqueIdCalculated true, every row
                    // is added.
                    if (!isUniqueIdCalculated)
                    {
                        foreach (JobActivityIdentity existing in activityIdentities)
                        {
                            if (existing.JobId == activityIdentity.JobId && existing.EmbeddedProcessCount == activityIdentity.EmbeddedProcessCount
                                && existing.NodeId == activityIdentity.NodeId)
                            {
                                found = true;
                                break;
                            }
                        }
                    }

                    if (!found)
                    {
                        // Identities already in the collection before this call also count as
                        // duplicates, so one collection can be filled by several commands in turn.
                        activityIdentities.Add(activityIdentity);
                    }
                }
            }
        }

        /// <summary>
        /// The identities of at most maxActivities live activities with the given status that
        /// the resource performs (LIVE_ACTIVITY.PERFORMING_RESOURCE_ID) or, when nobody
        /// performs them, that are assigned to the resource (LIVE_ACTIVITY_RESOURCE).
        /// </summary>
        private JobActivityIdentityCollection ReadActivitiesWithStatus(ResourceIdentity resourceIdentity, LiveActivityStatus status, int maxActivities)
        {
            JobActivityIdentityCollection activityIdentities = new JobActivityIdentityCollection();
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            // The INNER JOIN leaves out an activity that has no LIVE_ACTIVITY_RESOURCE row, even
            // when its PERFORMING_RESOURCE_ID matches. TOP limits the rows remaining after
            // DISTINCT, so at most maxActivities distinct identities come back.
            string sqlStatement = @"SELECT DISTINCT TOP (@MaxActivities) LA.JOB_ID, LA.EMBEDDED_PROCESS_COUNT, LA.NODE_ID
                                      FROM LIVE_ACTIVITY LA WITH (NOLOCK)
                                     INNER JOIN LIVE_ACTIVITY_RESOURCE LAR WITH (NOLOCK) ON LA.JOB_ID = LAR.JOB_ID
                                           AND LA.EMBEDDED_PROCESS_COUNT = LAR.EMBEDDED_PROCESS_COUNT AND LA.NODE_ID = LAR.NODE_ID
                                     WHERE (LA.PERFORMING_RESOURCE_ID = @ResourceId OR (LA.PERFORMING_RESOURCE_ID IS NULL AND LAR.RESOURCE_ID = @ResourceId)) AND LA.ACTIVITY_STATUS = @ActivityStatus";
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
            dbAccessor.AddInParameter(dbCommand, "@MaxActivities", DbType.Int32, maxActivities);
            dbAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
            // Convert.ToInt16 reads the numeric value of the status enum.
            dbAccessor.AddInParameter(dbCommand, "@ActivityStatus", DbType.Int16, Convert.ToInt16(status, CultureInfo.InvariantCulture));
            // DISTINCT already removes repeated identities, so the in-memory duplicate scan is
            // switched off by passing true.
            this.ReadUniqueIDsOfActivities(dbAccessor, dbCommand, true, string.Empty, activityIdentities);
            return activityIdentities;
        }

        /// <summary>
        /// The live activity of an identity, in the column layout ReadActivitiesWithStatus reads.
        /// </summary>
        /// <exception cref="UserException">ErrorCode.ExceptionNoActivityFound when there is no such activity.</exception>
        private LiveActivity ReadActivity(JobActivityIdentity jobActivityIdentity)
        {
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            // The column list must stay in the order ReadActivitiesWithStatus reads. SPP_ID fills
            // column 20 there.
            string sqlStatement = @"SELECT JOB_ID, PROCESS_ID, NODE_ID, DUE_DATE, PRIORITY, EMBEDDED_PROCESS_COUNT, VERSION, NODE_NAME, HELP_TEXT,
                                           ACTIVITY_STATUS, TAKEN_TIME, OFFERED_TIME, PERFORMING_RESOURCE_ID, SKILL, SECURITY, OFFERED_RESOURCE_ID,
                                           EXPECTED_DURATION_IN_SECONDS, TYPE, MONITORING_DUE_DATE, LIBRARY, SPP_ID, JOB_TYPE, AUTOMATIC,
                                           DESIGN_TIME_TYPE, PROCESS_NAME, SUB_NODE_ID, USE_ADV_WORKFLOW_RULES
                                      FROM LIVE_ACTIVITY WITH (NOLOCK)
                                     WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EmbeddedProcessCount AND NODE_ID = @NodeId";
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
            dbAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
            dbAccessor.AddInParameter(dbCommand, "@EmbeddedProcessCount", DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
            dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, jobActivityIdentity.NodeId);

            // false is passed because this statement has no pending-time column 27.
            LiveActivityCollection liveActivities = this.ReadActivitiesWithStatus(dbAccessor, dbCommand, false);
            if (liveActivities.Count == 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ExceptionNoActivityFound, null);
            }

            // Only the first row is returned. Any further rows for the same key are ignored.
            return liveActivities[0];
        }

        /// <summary>
        /// Removes the delegated assignment rows (STATUS Delegated) of a resource on an activity,
        /// once its own assignment row has gone.
        /// </summary>
        private void DeleteDelegateActivityResource(JobActivityIdentity jobActivityIdentity, string resourceId)
        {
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            string commandText = @"DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EmbeddedProcessCount
                                   AND NODE_ID = @NodeId AND RESOURCE_ID = @ResourceId AND STATUS = @ResourceStatus";
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);
            dbAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
            dbAccessor.AddInParameter(dbCommand, "@EmbeddedProcessCount", DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
            dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, jobActivityIdentity.NodeId);
            dbAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
            // Only rows in Delegated status are removed, and other assignment rows of the same
            // resource stay. A delete that matches no rows completes without error.
            dbAccessor.AddInParameter(dbCommand, "@ResourceStatus", DbType.Int16, Convert.ToInt16(ResourceStatus.Delegated, CultureInfo.InvariantCulture));
            dbAccessor.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Fills the resource of a pending activity from its LIVE_ACTIVITY_RESOURCE rows: the
        /// first resource's id and name, and whether there are more than one.
        /// </summary>
        private void GetResourceDetailsForPendingActivity(JobIdentity jobIdentity, JobActivitySummary jobActivity)
        {
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            string sqlStatement = @"SELECT LAR.RESOURCE_ID, R.RESOURCE_NAME
                                      FROM LIVE_ACTIVITY_RESOURCE LAR WITH (NOLOCK)
                                      LEFT OUTER JOIN AW_RESOURCE R WITH (NOLOCK) ON R.RESOURCE_ID = LAR.RESOURCE_ID
                                     WHERE LAR.JOB_ID = @JobId AND LAR.EMBEDDED_PROCESS_COUNT = @EmbeddedProcessCount AND LAR.NODE_ID = @NodeId";
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
            // The job id comes from jobIdentity while the embedded process count and node id come
            // from jobActivity, so both must describe the same activity.
            dbAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
            dbAccessor.AddInParameter(dbCommand, "@EmbeddedProcessCount", DbType.Int16, jobActivity.EmbeddedProcessCount);
            dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, jobActivity.NodeId);

            int count = 0;
            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    // Only the first row fills the id and name, and later rows are only counted.
                    // With no ORDER BY, the database decides which resource comes first.
                    if (count == 0)
                    {
                        jobActivity.ResourceId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // RESOURCE_NAME comes through a LEFT JOIN, so it is NULL when the assigned
                        // resource has no AW_RESOURCE row.
                        jobActivity.ResourceName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                    }

                    count++;
                }
            }

            // Three rows give the first resource and true, and one row gives that resource and
            // false. No rows leave ResourceId and ResourceName as they were and set false.
            jobActivity.MultipleResources = count > 1;
        }

        /// <summary>
        /// Reads the live activities of a statement whose columns are, in order: JOB_ID,
        /// PROCESS_ID, NODE_ID, DUE_DATE, PRIORITY, EMBEDDED_PROCESS_COUNT, VERSION, NODE_NAME,
        /// HELP_TEXT, ACTIVITY_STATUS, TAKEN_TIME, OFFERED_TIME, PERFORMING_RESOURCE_ID, SKILL,
        /// SECURITY, OFFERED_RESOURCE_ID, EXPECTED_DURATION_IN_SECONDS, TYPE, MONITORING_DUE_DATE,
        /// LIBRARY, PROCESS_NAME, USE_ADV_WORKFLOW_RULES, SUB_NODE_ID (further columns unread).
        /// </summary>
        private LiveActivityCollection ReadActivitiesInJob(string sqlStatement)
        {
            LiveActivityCollection liveActivityCollection = new LiveActivityCollection();
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            // No parameters are bound, so the statement must already contain every value it
            // filters on.
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    LiveActivity liveActivity = new LiveActivity();
                    liveActivity.Identity.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    liveActivity.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                    liveActivity.Identity.NodeId = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    // DUE_DATE, PRIORITY, VERSION, MONITORING_DUE_DATE and LIBRARY are read
                    // without IsDBNull guards, so the statement must return them non-null.
                    liveActivity.DueDate = Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    liveActivity.Priority = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    liveActivity.Identity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    liveActivity.Version = Convert.ToDouble(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                    liveActivity.NodeName = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                    liveActivity.HelpText = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                    liveActivity.ActivityStatus = (LiveActivityStatus)Convert.ToInt32(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                    if (!reader.IsDBNull(10))
                    {
                        liveActivity.TakenTime = Convert.ToDateTime(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(11))
                    {
                        liveActivity.OfferedTime = Convert.ToDateTime(reader.GetColumnValue(11), CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(12))
                    {
                        liveActivity.PerformingResource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(12));
                    }

                    liveActivity.Skill = Convert.ToInt16(reader.GetColumnValue(13), CultureInfo.InvariantCulture);
                    liveActivity.Security = Convert.ToInt16(reader.GetColumnValue(14), CultureInfo.InvariantCulture);
                    if (!reader.IsDBNull(15))
                    {
                        liveActivity.OfferedResource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(15));
                    }

                    liveActivity.ExpectedDurationInSeconds = Convert.ToInt32(reader.GetColumnValue(16), CultureInfo.InvariantCulture);
                    liveActivity.ActivityType = (LiveActivityType)Convert.ToInt32(reader.GetColumnValue(17), CultureInfo.InvariantCulture);
                    liveActivity.MonitoringDueDate = Convert.ToDateTime(reader.GetColumnValue(18), CultureInfo.InvariantCulture);
                    liveActivity.IsLibrary = Convert.ToBoolean(reader.GetColumnValue(19), CultureInfo.InvariantCulture);
                    // From column 20 on, this layout differs from ReadActivitiesWithStatus: it has
                    // PROCESS_NAME, then USE_ADV_WORKFLOW_RULES, then SUB_NODE_ID. It has no
                    // TaldeRoId, job type, automatic flag or design-time type.
                    liveActivity.ProcessName = Convert.ToString(reader.GetColumnValue(20), CultureInfo.InvariantCulture);
                    liveActivity.UseAdvancedWorkflowRules = Convert.ToInt16(reader.GetColumnValue(21), CultureInfo.InvariantCulture);
                    liveActivity.SubNodeId = Convert.ToInt16(reader.GetColumnValue(22), CultureInfo.InvariantCulture);
                    liveActivityCollection.Add(liveActivity);
                }
            }

            return liveActivityCollection;
        }

        /// <summary>
        /// Reads the activities of a job from a statement of GetActivitiesForJobWithStatus: the
        /// live layout (LIVE_ACTIVITY) or, for Completed, the history layout (JOB_HISTORY joined
        /// to ACTIVITY), both 22 columns with NULL where the history has no value. @JobId is
        /// bound, and @ActivityStatus unless the status is InProgress or Completed.
        /// </summary>
        private LiveActivityCollection ReadActivities(string commandText, JobIdentity jobIdentity, LiveActivityStatus status)
        {
            LiveActivityCollection liveActivityCollection = new LiveActivityCollection();
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);
            dbAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
            // @ActivityStatus is bound only for statuses other than InProgress and Completed, so
            // the parameter list matches the statement text built for that status.
            if (status != LiveActivityStatus.InProgress && status != LiveActivityStatus.Completed)
            {
                dbAccessor.AddInParameter(dbCommand, "@ActivityStatus", DbType.Int16, Convert.ToInt16(status, CultureInfo.InvariantCulture));
            }

            using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    LiveActivity liveActivity = new LiveActivity();
                    liveActivity.Identity.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    liveActivity.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                    liveActivity.Identity.NodeId = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    // The history layout may return NULL for these columns, and each such property
                    // keeps its default.
                    if (!reader.IsDBNull(3))
                    {
                        liveActivity.DueDate = Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(4))
                    {
                        liveActivity.Priority = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    }

                    liveActivity.Identity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    liveActivity.Version = Convert.ToDouble(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                    liveActivity.NodeName = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                    liveActivity.HelpText = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                    // A NULL status, as history rows may have, is replaced by the requested
                    // status. For example, Completed rows come back marked Completed.
                    liveActivity.ActivityStatus = reader.IsDBNull(9) ? status : (LiveActivityStatus)Convert.ToInt32(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                    if (!reader.IsDBNull(10))
                    {
                        liveActivity.TakenTime = Convert.ToDateTime(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(11))
                    {
                        liveActivity.OfferedTime = Convert.ToDateTime(reader.GetColumnValue(11), CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(12))
                    {
                        liveActivity.PerformingResource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(12));
                    }

                    // SKILL, SECURITY and TYPE are read without NULL checks, so both layouts must
                    // supply them.
                    liveActivity.Skill = Convert.ToInt16(reader.GetColumnValue(13), CultureInfo.InvariantCulture);
                    liveActivity.Security = Convert.ToInt16(reader.GetColumnValue(14), CultureInfo.InvariantCulture);
                    if (!reader.IsDBNull(15))
                    {
                        liveActivity.OfferedResource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(15));
                    }

                    if (!reader.IsDBNull(16))
                    {
                        liveActivity.ExpectedDurationInSeconds = Convert.ToInt32(reader.GetColumnValue(16), CultureInfo.InvariantCulture);
                    }

                    liveActivity.ActivityType = (LiveActivityType)Convert.ToInt32(reader.GetColumnValue(17), CultureInfo.InvariantCulture);
                    if (!reader.IsDBNull(18))
                    {
                        liveActivity.MonitoringDueDate = Convert.ToDateTime(reader.GetColumnValue(18), CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(19))
                    {
                        liveActivity.IsLibrary = Convert.ToBoolean(reader.GetColumnValue(19), CultureInfo.InvariantCulture);
                    }

                    // Column 20 here is the associated file, not the process name read at that
                    // position by ReadActivitiesInJob.
                    liveActivity.AssociatedFile = Convert.ToString(reader.GetColumnValue(20), CultureInfo.InvariantCulture);
                    liveActivity.ProcessName = Convert.ToString(reader.GetColumnValue(21), CultureInfo.InvariantCulture);
                    liveActivityCollection.Add(liveActivity);
                }
            }

            return liveActivityCollection;
        }

        /// <summary>
        /// The activity filter with the same selection as a summary filter: every criterion the
        /// two share is copied; the grouping and aggregation stay with the summary generator.
        /// </summary>
        private static JobActivityFilter ConvertJobActivitySummaryFilterToJobActivityFilter(JobActivitySummaryFilter activitySummaryFilter)
        {
            ArgumentValidator.ValidateForNotNull("activitySummaryFilter", activitySummaryFilter);

            JobActivityFilter jobActivityFilter = new JobActivityFilter();
            jobActivityFilter.StatusFilter = activitySummaryFilter.StatusFilter;
            jobActivityFilter.UseResourceId = activitySummaryFilter.UseResourceId;
            jobActivityFilter.ResourceId = activitySummaryFilter.Resource;
            jobActivityFilter.UseProcessDetails = activitySummaryFilter.UseProcessDetails;
            jobActivityFilter.Process = activitySummaryFilter.Process;
            jobActivityFilter.MachineName = activitySummaryFilter.MachineName;
            jobActivityFilter.UseNodeName = activitySummaryFilter.UseNodeName;
            jobActivityFilter.NodeName = activitySummaryFilter.NodeName;
            jobActivityFilter.UseStartDate = activitySummaryFilter.UseStartDate;
            jobActivityFilter.StartDateTime = activitySummaryFilter.StartDateTime;
            jobActivityFilter.UseEndDate = activitySummaryFilter.UseEndDate;
            jobActivityFilter.EndDateTime = activitySummaryFilter.EndDateTime;
            jobActivityFilter.UseCategory = activitySummaryFilter.UseCategory;
            jobActivityFilter.Category = activitySummaryFilter.Category;
            jobActivityFilter.WorkQueueDefinition = activitySummaryFilter.WorkQueueDefinition;
            jobActivityFilter.FieldFilter = activitySummaryFilter.FieldFilter;
            jobActivityFilter.UsePrioritySetting = activitySummaryFilter.UsePrioritySetting;
            jobActivityFilter.Priority = activitySummaryFilter.Priority;
            jobActivityFilter.JobIdsFilter = activitySummaryFilter.JobIdsFilter;
            jobActivityFilter.UseJobRagStatus = activitySummaryFilter.UseJobRagStatus;
            jobActivityFilter.JobRagStatus = activitySummaryFilter.JobRagStatus;
            jobActivityFilter.UseActivityRagStatus = activitySummaryFilter.UseActivityRagStatus;
            jobActivityFilter.ActivityRagStatus = activitySummaryFilter.ActivityRagStatus;
            jobActivityFilter.UseJobState = activitySummaryFilter.UseJobState;
            jobActivityFilter.JobState = activitySummaryFilter.JobState;
            jobActivityFilter.UseLoanResource = activitySummaryFilter.UseLoanResource;
            jobActivityFilter.LoanResource = activitySummaryFilter.LoanResource;
            jobActivityFilter.AggregateMetadataField = activitySummaryFilter.AggregateMetadataField;
            jobActivityFilter.ActivityStatus = activitySummaryFilter.ActivityStatus;
            jobActivityFilter.AssignedResourceFilter = activitySummaryFilter.AssignedResourceFilter;
            jobActivityFilter.StartPendingTime = activitySummaryFilter.StartPendingTime;
            jobActivityFilter.ActivityTypeFilters = activitySummaryFilter.ActivityTypeFilters;
            jobActivityFilter.ScoreFilter = activitySummaryFilter.ScoreFilter;
            jobActivityFilter.UseScoreFilter = activitySummaryFilter.UseScoreFilter;
            jobActivityFilter.NodeId = activitySummaryFilter.NodeId;
            jobActivityFilter.PendingTimeFilter = activitySummaryFilter.PendingTimeFilter;
            jobActivityFilter.UseActivityDesignType = activitySummaryFilter.UseActivityDesignType;
            jobActivityFilter.ActivityDesignType = activitySummaryFilter.ActivityDesignType;
            jobActivityFilter.PriorityType = activitySummaryFilter.PriorityType;
            jobActivityFilter.DueDateType = activitySummaryFilter.DueDateType;
            jobActivityFilter.CaseTasksOnly = activitySummaryFilter.CaseTasksOnly;
            jobActivityFilter.Case = activitySummaryFilter.Case;
            jobActivityFilter.ReturnJobRag = activitySummaryFilter.ReturnJobRag;
            jobActivityFilter.CompletedWork = activitySummaryFilter.CompletedWork;
            jobActivityFilter.CompletedResourceFilter = activitySummaryFilter.CompletedResourceFilter;
            jobActivityFilter.IsSystemQuery = activitySummaryFilter.IsSystemQuery;
            // AggregateStandardField is the only property converted on copy. It is cast by numeric
            // value from the summary filter's type to ActivityStandardField.
            jobActivityFilter.AggregateStandardField = (ActivityStandardField)activitySummaryFilter.AggregateStandardField;
            return jobActivityFilter;
        }
    }
}

namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Globalization;
    using System.Xml;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Activities.CaptureActivities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Integration.Garrotix;
    using DalsaTix.Core.Model.Interfaces.Repository;

    /// <summary>
    /// Activity repository: the settings class of a capture activity type and the live resources
    /// of an activity as XML.
    /// </summary>
    public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
    {
        /// <summary>
        /// Gets the design-time settings class that SETTINGS_XML of an activity of this type
        /// holds; ActivitySettings itself for types without their own settings class.
        /// </summary>
        /// <param name="activityType">The stored ACTIVITY_TYPE.</param>
        /// <returns>The settings class.</returns>
        private static Type GetActivitySettingsClassTypeBasedOnActivityType(ActivityType activityType)
        {
            // Each listed capture or document activity type maps to one settings class. For
            // example, OCRActivity gives OCRActivitySettings and GarrotixSignDocumentsActivity
            // gives SignDocumentsActivitySettings.
            switch (activityType)
            {
                case ActivityType.ScanCaptureActivity:
                    return typeof(ScanCaptureActivitySettings);
                case ActivityType.SeparationClassificationCaptureActivity:
                    return typeof(SeparationClassificationCaptureActivitySettings);
                case ActivityType.ExtractionCaptureActivity:
                    return typeof(ExtractionCaptureActivitySettings);
                case ActivityType.ValidationCaptureActivity:
                    return typeof(ValidationCaptureActivitySettings);
                case ActivityType.VerificationCaptureActivity:
                    return typeof(VerificationCaptureActivitySettings);
                case ActivityType.DocumentReviewCaptureActivity:
                    return typeof(DocumentReviewCaptureActivitySettings);
                case ActivityType.ImageProcessingCaptureActivity:
                    return typeof(ImageProcessingActivitySettings);
                case ActivityType.ImageQualityAnalysisCaptureActivity:
                    return typeof(ImageQualityAnalysisActivitySettings);
                case ActivityType.BarcodePatchcodeDetection:
                    return typeof(BarcodePatchcodeDetectionActivitySettings);
                case ActivityType.OCRActivity:
                    return typeof(OCRActivitySettings);
                case ActivityType.DocumentConversionActivity:
                    return typeof(DocumentConversionCaptureActivitySettings);
                case ActivityType.CompositeCaptureActivity:
                    return typeof(CompositeCaptureActivitySettings);
                case ActivityType.PDFGenerationActivity:
                    return typeof(PdfActivitySettings);
                case ActivityType.GarrotixSignDocumentsActivity:
                    return typeof(SignDocumentsActivitySettings);
                // Every ActivityType value not listed, including unnamed numeric values, falls
                // back to the base ActivitySettings.
                default:
                    return typeof(ActivitySettings);
            }
        }

        /// <summary>
        /// Adds the resources assigned to a live activity to the live item xml, in the same shape
        /// as the design-time resources (liveresources/liveresource with liveresourcename,
        /// serverlocation, resourceid and resourcetype).
        /// </summary>
        /// <param name="jobId">Job id.</param>
        /// <param name="nodeId">Node id of the activity.</param>
        /// <param name="embeddedProcessCount">Embedded process count of the activity.</param>
        /// <param name="liveItemNode">Element receiving the resources.</param>
        /// <param name="xmlDoc">Document used to create the elements.</param>
        private void GetLiveActivityResourcesXml(string jobId, int nodeId, short embeddedProcessCount, XmlElement liveItemNode, XmlDocument xmlDoc)
        {
            // The INNER JOIN to AW_RESOURCE drops assignments whose resource row is missing. The
            // LEFT JOIN to KNOWN_SERVERS keeps resources without a known server, giving a NULL
            // server name. Unlike GetResources there is no STATUS filter, so every assignment row
            // of the activity is listed.
            const string QueryString = @"SELECT AW_RESOURCE.RESOURCE_NAME, KNOWN_SERVERS.SERVER_NAME, LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID, AW_RESOURCE.RESOURCE_TYPE
                        FROM LIVE_ACTIVITY_RESOURCE WITH (NOLOCK)
                        INNER JOIN AW_RESOURCE WITH (NOLOCK) ON AW_RESOURCE.RESOURCE_ID = LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID
                        LEFT OUTER JOIN KNOWN_SERVERS WITH (NOLOCK) ON KNOWN_SERVERS.SERVER_ID = AW_RESOURCE.SERVER_ID
                        WHERE LIVE_ACTIVITY_RESOURCE.JOB_ID = @JobId AND LIVE_ACTIVITY_RESOURCE.NODE_ID = @NodeId
                            AND LIVE_ACTIVITY_RESOURCE.EMBEDDED_PROCESS_COUNT = @EPC";

            // The liveresources element is always appended, even when no resource is assigned.
            XmlElement resourceNode = xmlDoc.CreateElement("liveresources");

            var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(QueryString);
            accessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
            // The cast to short keeps only the low 16 bits in an unchecked context. For example,
            // 70000 becomes 4464.
            accessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, (short)nodeId);
            accessor.AddInParameter(dbCommand, "@EPC", DbType.Int16, embeddedProcessCount);

            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    XmlElement item = xmlDoc.CreateElement("liveresource");

                    XmlElement liveResourceName = xmlDoc.CreateElement("liveresourcename");
                    // A NULL name or server yields an empty element rather than a missing one, so
                    // every liveresource keeps all four children, as the design-time form does.
                    liveResourceName.InnerText = reader.IsDBNull(0) ? string.Empty : Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    item.AppendChild(liveResourceName);

                    XmlElement serverLocation = xmlDoc.CreateElement("serverlocation");
                    serverLocation.InnerText = reader.IsDBNull(1) ? string.Empty : Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                    item.AppendChild(serverLocation);

                    XmlElement resID = xmlDoc.CreateElement("resourceid");
                    // The assigned id is part of the inner-join condition, so it cannot be NULL in
                    // a returned row.
                    resID.InnerText = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                    item.AppendChild(resID);

                    XmlElement resType = xmlDoc.CreateElement("resourcetype");
                    // RESOURCE_TYPE is written as the text of the stored value, with no NULL
                    // check.
                    resType.InnerText = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    item.AppendChild(resType);

                    resourceNode.AppendChild(item);
                }
            }

            liveItemNode.AppendChild(resourceNode);
        }
    }
}
