/*
 * Reads activity data from the main SQL Server database: the stored settings XML of a design-time
 * activity, the activities of a case, the live activities of a job written into an XML document,
 * one live activity by its full key, and pending automatic activities. Each method builds its own
 * DatabaseAccessor from MainDBConnectionString, binds its values as named parameters, and reads
 * rows through a reader that a using block disposes. Database failures surface as DbException and
 * are rethrown as system exceptions with ErrorCode.ExecuteSqlError, while other exceptions pass
 * through unchanged. Defining CODE_ANALYSIS keeps the SuppressMessage attribute below in the
 * compiled code, because that attribute is conditional on this symbol.
 */
#define CODE_ANALYSIS
namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// Represents the Activity SQL Repository.
	/// </summary>
	public partial class ActivityCommonRepository : DalsaTix.Core.Model.Interfaces.Repository.BaseRepository, DalsaTix.Core.Model.Interfaces.Repository.IActivityRepository
	{
		/// <summary>
		/// Gets the capture activity settings of an Aggregation activity/Decision activity/Display Activity.
		/// </summary>
		/// <remarks>
		/// This works only for Aggregation/Decision/Display activities.
		/// </remarks>
		/// <param name="activityIdentity">Activity Identity.</param>
		/// <returns>Activity settings of an Aggregation/Decision/Display activity.</returns>
		public DalsaTix.Core.Model.Activities.ActivitySettings GetCaptureActivitySettings(DalsaTix.Core.Model.Activities.ProcessActivityIdentity activityIdentity)
		{
			// Validation runs before the try, so a null identity fails at once. The identity is
			// later written to, so the caller's object can come back with a resolved Version.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("activityIdentity", activityIdentity);
			// Stays null when no row matches or when SETTINGS_XML is null or blank, and null is
			// then returned.
			DalsaTix.Core.Model.Activities.ActivitySettings captureActivitySettings = null;
			// This starting value is only a placeholder; it is replaced from the row before it is
			// used to pick the settings class.
			DalsaTix.Core.Model.Enumerations.ActivityType activityType = DalsaTix.Core.Model.Enumerations.ActivityType.CaptureValueActivity;
			try
			{
				DalsaTix.Common.Database.DatabaseAccessor dbAccessor = new DalsaTix.Common.Database.DatabaseAccessor(
					this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

				// Only the first matching row is read, so one row per process, node and version is
				// expected.
				string sqlQuery = @"SELECT ACTIVITY_TYPE, SETTINGS_XML
							FROM ACTIVITY WHERE PROCESS_ID = @PROCESSID AND NODE_ID = @NODEID AND VERSION = @VERSION";

				DalsaTix.Common.Database.DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlQuery);
				// Parameters are bound by name, so @PROCESSID can be added here even though
				// @VERSION must wait until the version is resolved below.
				dbAccessor.AddInParameter(dbCommand, "@PROCESSID", System.Data.DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(activityIdentity.ProcessId));

				// A Version of zero or less means the latest active version. For Version 0 where
				// the latest active map version is 3, the query uses 3 and
				// activityIdentity.Version is left at 3. With an empty ProcessId no lookup happens
				// and the query runs with the given Version.
				if (!string.IsNullOrEmpty(activityIdentity.ProcessId) && activityIdentity.Version <= 0)
				{
					DalsaTix.Core.Model.Processes.ProcessIdentity processIdentity = new DalsaTix.Core.Model.Processes.ProcessIdentity();
					processIdentity.Id = activityIdentity.ProcessId;

					DalsaTix.Core.Model.Processes.ProcessVersion processVersion = DalsaTix.Core.Model.Factories.RepositoryFactory.CreateProcessRepository().GetLatestMapVersion(
						processIdentity, DalsaTix.Core.Model.Enumerations.ProcessStatusType.Active, false);

					activityIdentity.Version = processVersion.LatestVersion;
				}

				// The resolved version is bound as Decimal and the node id as Int16, in step with
				// the column types the query compares.
				dbAccessor.AddInParameter(dbCommand, "@VERSION", System.Data.DbType.Decimal, activityIdentity.Version);
				dbAccessor.AddInParameter(dbCommand, "@NODEID", System.Data.DbType.Int16, activityIdentity.NodeId);

				using (DalsaTix.Common.Database.DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
				{
					if (dbReader.Read())
					{
						// The stored ACTIVITY_TYPE is read through Int32 into the enumeration. It
						// decides which settings class the XML is turned into.
						activityType = (DalsaTix.Core.Model.Enumerations.ActivityType)System.Convert.ToInt32(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);

						string xml = null;
						// A null SETTINGS_XML column leaves the result null rather than failing.
						if (!dbReader.IsDBNull(1))
						{
							// Trimming makes a whitespace-only value count as empty, so such a row
							// also yields null.
							xml = System.Convert.ToString(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).Trim();
							if (string.IsNullOrEmpty(xml) == false)
							{
								// GetActivitySettingsClassTypeBasedOnActivityType supplies the
								// concrete type for XmlConverter. The object it produces is cast
								// to the ActivitySettings base type, so the chosen class must
								// derive from it.
								captureActivitySettings = (DalsaTix.Core.Model.Activities.ActivitySettings)DalsaTix.Common.Xml.XmlConverter.ConvertFromXml(xml, GetActivitySettingsClassTypeBasedOnActivityType(activityType));
							}
						}
					}
				}
			}
			catch (System.Data.Common.DbException exception)
			{
				// Only database errors are wrapped here. An exception from the version lookup or
				// from XML conversion propagates as it is.
				throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateSystemException(
					DalsaTix.Common.ErrorHandling.ErrorCode.ExecuteSqlError, exception);
			}

			return captureActivitySettings;
		}

		/// <summary>
		/// Gets the activities for the case.
		/// </summary>
		/// <param name="resource">Resource identity.</param>
		/// <param name="caseIdentity">Case Identity.</param>
		/// <param name="activityFilter">Activity filter.</param>
		/// <returns>List of activities.</returns>
		public DalsaTix.Core.Model.Activities.JobActivities GetActivitiesForCase(DalsaTix.Core.Model.Resources.ResourceIdentity resource, DalsaTix.Core.Model.CaseProcesses.CaseIdentity caseIdentity, DalsaTix.Core.Model.Activities.JobActivityFilter activityFilter)
		{
			DalsaTix.Core.Model.Activities.JobActivities jobActivities = new DalsaTix.Core.Model.Activities.JobActivities();

			try
			{
				Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
				Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
				Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);

				DalsaTix.Common.Database.DatabaseAccessor dbAccessor = new DalsaTix.Common.Database.DatabaseAccessor(
					this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

				// The caller's filter is changed before the SQL is generated, so the generator
				// sees UseSkillUsage as true and the caller keeps that value afterwards.
				activityFilter.UseSkillUsage = true;

				//Get the Sql for the given search criteria
				DalsaTix.Repository.SqlCommon.SqlGenerators.WorkQueueSqlGenerator sqlGenerator = new DalsaTix.Repository.SqlCommon.SqlGenerators.WorkQueueSqlGenerator(dbAccessor);
				// The generator and the binder share one accessor, so the binder runs the query on
				// the same connection settings the generator was built with.
				DalsaTix.Repository.SqlCommon.SqlBinders.WorkQueueSqlBinder sqlBinder = new DalsaTix.Repository.SqlCommon.SqlBinders.WorkQueueSqlBinder(dbAccessor);

				// The same collection is passed by ref first to the SQL generator and then to the
				// binder, so whatever the generator leaves in it reaches the binder.
				DalsaTix.Core.Model.Activities.DatabaseParameterInfoCollection dbParamInfoCollection = new DalsaTix.Core.Model.Activities.DatabaseParameterInfoCollection();

				// The returned text may contain the NUMBER_OF_ROWS_REQUIRED token, which is
				// replaced with the row limit before the query runs.
				string sqlQuery = sqlGenerator.GenerateGetActivitiesForCaseSql(resource, caseIdentity, activityFilter, ref dbParamInfoCollection);

				//Get the maxcolumn count int he workqueue definition field table
				DalsaTix.Repository.SqlCommon.SqlGenerators.WorkQueueDefinitionSqlGenerator workQueueDefinitionGenerator = new DalsaTix.Repository.SqlCommon.SqlGenerators.WorkQueueDefinitionSqlGenerator();
				// The filter's WorkQueueDefinition and its Fields must be set, or this line throws
				// before any query runs.
				short numberOfWQDFields = (short)activityFilter.WorkQueueDefinition.Fields.Count;

				workQueueDefinitionGenerator.GetMaximumWorkQueueFieldCount(numberOfWQDFields, activityFilter.MaximumWorkQueueDefinitionFieldCount);

				// This is set after the SQL text is generated but before the binder reads, so the
				// binder sees GetWorkloadData as false. The caller's filter keeps false
				// afterwards.
				activityFilter.GetWorkloadData = false;

				// Replace changes every occurrence of the token. With MaxActivitiesCount 50, each
				// NUMBER_OF_ROWS_REQUIRED becomes 50, and the invariant culture keeps the digits
				// free of grouping separators.
				string sqlWithRows = sqlQuery.Replace("NUMBER_OF_ROWS_REQUIRED", activityFilter.MaxActivitiesCount.ToString(System.Globalization.CultureInfo.InvariantCulture));

				// The binder runs the final SQL with the collected parameters and builds the
				// returned activities.
				jobActivities = sqlBinder.ReadGetActivities(sqlWithRows, resource, activityFilter, ref dbParamInfoCollection);
			}
			catch (System.Data.Common.DbException exception)
			{
				throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateSystemException(
					DalsaTix.Common.ErrorHandling.ErrorCode.ExecuteSqlError, exception);
			}

			return jobActivities;
		}

		/// <summary>
		/// Gets live activities with the specified status as xml.
		/// </summary>
		/// <param name="jobId">Job Id.</param>
		/// <param name="status">Status.</param>
		/// <param name="xmlDoc">The Xml Document to be populated.</param>
		/// <param name="cachedMapControlXml">cached Map control Xml.</param>
		/// <param name="processId">Process Id.</param>
		/// <returns>Xml with the live activities.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		public string GetXmlActivitiesForJobWithStatus(string jobId, DalsaTix.Core.Model.Enumerations.LiveActivityStatus status, System.Xml.XmlDocument xmlDoc, string cachedMapControlXml, string processId)
		{
			string liveActivityXml = string.Empty;

			//Validate
			Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("Jobid", jobId);

			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("document ", xmlDoc);

			try
			{
				// Only the six named statuses and All are accepted. Any other value, such as an
				// integer cast to the enumeration, raises InvalidActivityStatus, which is not a
				// DbException and so is not rewrapped.
				if (status != DalsaTix.Core.Model.Enumerations.LiveActivityStatus.Pending &&
					status != DalsaTix.Core.Model.Enumerations.LiveActivityStatus.Allocated &&
					status != DalsaTix.Core.Model.Enumerations.LiveActivityStatus.Started &&
					status != DalsaTix.Core.Model.Enumerations.LiveActivityStatus.Suspended &&
					status != DalsaTix.Core.Model.Enumerations.LiveActivityStatus.Completed &&
					status != DalsaTix.Core.Model.Enumerations.LiveActivityStatus.Cancelled && status != DalsaTix.Core.Model.Enumerations.LiveActivityStatus.All)
				{
					throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateSystemException(
						DalsaTix.Common.ErrorHandling.ErrorCode.InvalidActivityStatus, null);
				}

				// The container is created from xmlDoc so that it can be appended there. It is
				// attached only after every row has been read.
				System.Xml.XmlElement liveActivitiesXmlNode = xmlDoc.CreateElement("liveactivities");

				// Column positions used below: 0 process id, 1 node id, 2 due date, 3 priority, 4
				// embedded process count, 5 version, 6 status, 7 taken time, 8 sub node id, 9
				// advanced workflow flag, 10 resource name, 11 expected duration, 12 server name,
				// 13 type. The outer joins keep activities that have no performing resource, and
				// those rows get a null resource name.
				string liveActivityQuery = @"SELECT LIVE_ACTIVITY.PROCESS_ID,
									   LIVE_ACTIVITY.NODE_ID ,
									   LIVE_ACTIVITY.DUE_DATE,
									   LIVE_ACTIVITY.PRIORITY,
									   LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT,
									   LIVE_ACTIVITY.VERSION,
			                           LIVE_ACTIVITY.ACTIVITY_STATUS,
									   LIVE_ACTIVITY.TAKEN_TIME,
									   LIVE_ACTIVITY.SUB_NODE_ID, 
									   LIVE_ACTIVITY.USE_ADV_WORKFLOW_RULES, 
								       AW_RESOURCE.RESOURCE_NAME,
			                           LIVE_ACTIVITY.EXPECTED_DURATION_IN_SECONDS, 
									   KNOWN_SERVERS.SERVER_NAME,
                                       LIVE_ACTIVITY.TYPE 
									   FROM ( LIVE_ACTIVITY LEFT OUTER JOIN AW_RESOURCE ON 
												  AW_RESOURCE.RESOURCE_ID = LIVE_ACTIVITY.PERFORMING_RESOURCE_ID LEFT OUTER JOIN 
												  KNOWN_SERVERS ON KNOWN_SERVERS.SERVER_ID = AW_RESOURCE.SERVER_ID)
												  WHERE JOB_ID = @JobId
												  {0}{1}";

				string statusCondition = string.Empty;

				if (status != DalsaTix.Core.Model.Enumerations.LiveActivityStatus.All)
				{
					// This has no leading space. It stays apart from @JobId because the verbatim
					// literal puts a line break and indentation before {0}, and the process
					// condition carries its own leading space so that it can follow directly.
					statusCondition += "AND ACTIVITY_STATUS = @Status";
				}

				string processCondition = string.Empty;

				if (string.IsNullOrEmpty(processId) == false)
				{
					processCondition += " AND PROCESS_ID = @ProcessId";
				}

				// For status Started and a given process id, the WHERE clause becomes JOB_ID =
				// @JobId AND ACTIVITY_STATUS = @Status AND PROCESS_ID = @ProcessId. With All and
				// no process id, both placeholders become empty.
				liveActivityQuery = string.Format(
					System.Globalization.CultureInfo.InvariantCulture, liveActivityQuery, statusCondition, processCondition);

				DalsaTix.Common.Database.DatabaseAccessor dbAccessor = new DalsaTix.Common.Database.DatabaseAccessor(
					this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

				DalsaTix.Common.Database.DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(liveActivityQuery);

				dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(jobId));

				// These parameter conditions mirror the text conditions above and must stay in
				// step with them. A placeholder in the query without a parameter, or the reverse,
				// breaks the command.
				if (status != DalsaTix.Core.Model.Enumerations.LiveActivityStatus.All)
				{
					// The enumeration is cast to short so that the value matches the Int16
					// parameter type.
					dbAccessor.AddInParameter(dbCommand, "@Status", System.Data.DbType.Int16, (short)status);
				}

				if (string.IsNullOrEmpty(processId) == false)
				{
					dbAccessor.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(processId));
				}

				using (DalsaTix.Common.Database.DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
				{
					while (dbReader.Read())
					{
						System.Xml.XmlElement liveActivityItemXmlNode = xmlDoc.CreateElement("liveitem");

						System.Xml.XmlElement processIdXmlElement = xmlDoc.CreateElement("processid");
						// PROCESS_ID comes back as bytes and is converted to its string form for
						// the element text.
						processIdXmlElement.InnerText = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));

						liveActivityItemXmlNode.AppendChild(processIdXmlElement);

						System.Xml.XmlElement versionXmlElement = xmlDoc.CreateElement("version");
						versionXmlElement.InnerText = System.Convert.ToString(dbReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);

						liveActivityItemXmlNode.AppendChild(versionXmlElement);

						System.Xml.XmlElement nodeidXmlElement = xmlDoc.CreateElement("nodeid");
						// The NODE_ID value is kept as an integer as well as written as text. That
						// integer is what gets passed to the resource helpers below.
						int activityType = System.Convert.ToInt32(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
						nodeidXmlElement.InnerText = System.Convert.ToString(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);

						liveActivityItemXmlNode.AppendChild(nodeidXmlElement);

						System.Xml.XmlElement duedateXmlElement = xmlDoc.CreateElement("duedate");
						// The due date is passed through VariableConverter.ConvertToUniversalTime
						// with the DDMonYYHHMMSSAMPM format, and the ToString result becomes the
						// element text.
						System.DateTime dueDate = System.Convert.ToDateTime(dbReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
						duedateXmlElement.InnerText = DalsaTix.Core.Model.Variables.VariableConverter.ConvertToUniversalTime(dueDate, DalsaTix.Core.Model.Enumerations.VariableDateFormat.DDMonYYHHMMSSAMPM).ToString();

						liveActivityItemXmlNode.AppendChild(duedateXmlElement);

						System.Xml.XmlElement priorityXmlElement = xmlDoc.CreateElement("priority");
						priorityXmlElement.InnerText = System.Convert.ToString(dbReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);

						liveActivityItemXmlNode.AppendChild(priorityXmlElement);

						System.Xml.XmlElement epXmlElement = xmlDoc.CreateElement("ep");
						// The embedded process count is kept as a short for the live resource
						// lookup, in addition to being written as text.
						short returnedEmbeddedProcessCount = System.Convert.ToInt16(dbReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
						epXmlElement.InnerText = System.Convert.ToString(dbReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);

						liveActivityItemXmlNode.AppendChild(epXmlElement);

						System.Xml.XmlElement statusXmlElement = xmlDoc.CreateElement("status");
						// The status is written as its stored number, not as the enumeration name.
						statusXmlElement.InnerText = System.Convert.ToString(dbReader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);

						liveActivityItemXmlNode.AppendChild(statusXmlElement);

						System.Xml.XmlElement useAdvancedWorkflowXmlElement = xmlDoc.CreateElement("useadvancedworkflow");
						// The advanced workflow value is written as text here and parsed again as
						// a short below to choose where the resources come from.
						useAdvancedWorkflowXmlElement.InnerText = System.Convert.ToString(dbReader.GetColumnValue(9), System.Globalization.CultureInfo.InvariantCulture);

						liveActivityItemXmlNode.AppendChild(useAdvancedWorkflowXmlElement);

						System.Xml.XmlElement subNodeIdXmlElement = xmlDoc.CreateElement("subnodeid");
						// Convert.ToString turns a DBNull into an empty string, so a null sub node
						// id or taken time gives an empty element rather than an error.
						subNodeIdXmlElement.InnerText = System.Convert.ToString(dbReader.GetColumnValue(8), System.Globalization.CultureInfo.InvariantCulture);

						liveActivityItemXmlNode.AppendChild(subNodeIdXmlElement);

						System.Xml.XmlElement timeTakenXmlElement = xmlDoc.CreateElement("timetaken");
						timeTakenXmlElement.InnerText = System.Convert.ToString(dbReader.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture);

						liveActivityItemXmlNode.AppendChild(timeTakenXmlElement);

						System.Xml.XmlElement performedXmlElement = xmlDoc.CreateElement("performed");
						// The performed element is always appended. It stays empty when the outer
						// join found no performing resource.
						if (!dbReader.IsDBNull(10))
						{
							performedXmlElement.InnerText = System.Convert.ToString(dbReader.GetColumnValue(10), System.Globalization.CultureInfo.InvariantCulture);
						}

						liveActivityItemXmlNode.AppendChild(performedXmlElement);

						System.Xml.XmlElement expectedDurationInSecsXmlElement = xmlDoc.CreateElement("expecteddurationinsecs");

						expectedDurationInSecsXmlElement.InnerText = System.Convert.ToString(dbReader.GetColumnValue(11), System.Globalization.CultureInfo.InvariantCulture);

						liveActivityItemXmlNode.AppendChild(expectedDurationInSecsXmlElement);

						// The TYPE value is compared with 0x8000 as a whole, not tested as a
						// single bit.
						int activityTypeFlag = System.Convert.ToInt32(dbReader.GetColumnValue(13), System.Globalization.CultureInfo.InvariantCulture);
						short useAdvancedWorkflow = System.Convert.ToInt16(dbReader.GetColumnValue(9), System.Globalization.CultureInfo.InvariantCulture);

						// Design-time resources come from the cached map control XML only when
						// that cache is non-empty, the advanced workflow value is above zero and
						// the type equals 0x8000. In every other case, such as a flag of 1 and
						// type 0x8000 with an empty cache, the live resources for this job, node
						// and embedded process count are read instead. Both helpers add their
						// output to the current item.
						if (string.IsNullOrEmpty(cachedMapControlXml) == false && useAdvancedWorkflow > 0 && activityTypeFlag == 0x8000)
						{
							this.AddDesigntimeResourcesToXml(cachedMapControlXml, activityType, liveActivityItemXmlNode, xmlDoc);
						}
						else
						{
							this.GetLiveActivityResourcesXml(jobId, activityType, returnedEmbeddedProcessCount, liveActivityItemXmlNode, xmlDoc);
						}

						// An empty serverlocation element is appended after the resource elements
						// of each item.
						System.Xml.XmlElement serverLocationXmlElement = xmlDoc.CreateElement("serverlocation");

						liveActivityItemXmlNode.AppendChild(serverLocationXmlElement);

						// Items keep the order the reader returns them in, since the query has no
						// ORDER BY.
						liveActivitiesXmlNode.AppendChild(liveActivityItemXmlNode);
					}
				}

				// SelectSingleNode looks for a jobproperties element directly under the document
				// node. The caller must supply a document whose root is jobproperties, or this
				// call fails on a null node.
				xmlDoc.SelectSingleNode("jobproperties").AppendChild(liveActivitiesXmlNode);

				// The whole document is returned, not just the new fragment. Each call appends
				// another liveactivities element to the caller's document.
				liveActivityXml = xmlDoc.OuterXml;
			}
			catch (System.Data.Common.DbException exception)
			{
				throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateSystemException(
					DalsaTix.Common.ErrorHandling.ErrorCode.ExecuteSqlError, exception);
			}

			return liveActivityXml;
		}

		/// <summary>
		/// Gets the specified live activity.
		/// </summary>
		/// <param name="jobActivityIdentity">The job activity identity.</param>
		/// <returns>LiveActivity.</returns>
		public DalsaTix.Core.Model.Activities.LiveActivity GetLiveActivity(DalsaTix.Core.Model.Activities.JobActivityIdentity jobActivityIdentity)
		{
			DalsaTix.Core.Model.Activities.LiveActivity liveActivity = null;

			try
			{
				// Validation runs inside the try, but its exceptions are not DbException and pass
				// through unchanged.
				Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobActivityIdentity);

				DalsaTix.Common.Database.DatabaseAccessor dbAccessor = new DalsaTix.Common.Database.DatabaseAccessor(
					this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

				// The four-part key of job, embedded process count, node and sub node picks the
				// row. The column order here fixes the indexes read below.
				string sqlQuery = @"SELECT PRIORITY, ACTIVITY_STATUS, DUE_DATE, TAKEN_TIME, 
							PERFORMING_RESOURCE_ID, LIBRARY, USE_ADV_WORKFLOW_RULES, PROCESS_ID, 
							VERSION, DATA_PROCESS_ID, TYPE, NODE_NAME, HELP_TEXT, ASSOCIATED_FILE, SAVED_ACTIVITY 
							FROM LIVE_ACTIVITY WHERE 
							JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EmbeddedProcessCount AND
                             NODE_ID = @NodeId AND SUB_NODE_ID = @SubNodeId";

				DalsaTix.Common.Database.DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlQuery);

				dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
				// Convert.ToInt16 throws OverflowException for a key part outside the short range,
				// before any query runs.
				dbAccessor.AddInParameter(dbCommand, "@EmbeddedProcessCount", System.Data.DbType.Int16, System.Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, System.Globalization.CultureInfo.InvariantCulture));
				dbAccessor.AddInParameter(dbCommand, "@NodeId", System.Data.DbType.Int16, System.Convert.ToInt16(jobActivityIdentity.NodeId, System.Globalization.CultureInfo.InvariantCulture));
				dbAccessor.AddInParameter(dbCommand, "@SubNodeId", System.Data.DbType.Int16, System.Convert.ToInt16(jobActivityIdentity.SubNodeId, System.Globalization.CultureInfo.InvariantCulture));

				using (DalsaTix.Common.Database.DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
				{
					// Only the first matching row is used.
					if (dbReader.Read())
					{
						liveActivity = new DalsaTix.Core.Model.Activities.LiveActivity();

						// The identity is copied from the request rather than read from the row,
						// since the row was matched on exactly these values.
						liveActivity.Identity.JobId = jobActivityIdentity.JobId;
						liveActivity.Identity.EmbeddedProcessCount = jobActivityIdentity.EmbeddedProcessCount;
						liveActivity.Identity.NodeId = jobActivityIdentity.NodeId;
						liveActivity.Identity.SubNodeId = jobActivityIdentity.SubNodeId;

						liveActivity.Priority = System.Convert.ToInt16(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
						liveActivity.ActivityStatus = (DalsaTix.Core.Model.Enumerations.LiveActivityStatus)System.Convert.ToInt16(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
						liveActivity.DueDate = System.Convert.ToDateTime(dbReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);

						// TAKEN_TIME is optional. When it is null, TakenTime is left as the new
						// object set it.
						if (!dbReader.IsDBNull(3))
						{
							liveActivity.TakenTime = System.Convert.ToDateTime(dbReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
						}

						// A performing resource identity is created only when the column is not
						// null. Otherwise this method leaves PerformingResource unset.
						if (!dbReader.IsDBNull(4))
						{
							liveActivity.PerformingResource = new DalsaTix.Core.Model.Resources.ResourceIdentity();
							liveActivity.PerformingResource.Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
						}

						// LIBRARY is turned into a Boolean and USE_ADV_WORKFLOW_RULES is kept as
						// its short value.
						liveActivity.IsLibrary = System.Convert.ToBoolean(dbReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);
						liveActivity.UseAdvancedWorkflowRules = System.Convert.ToInt16(dbReader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);
						liveActivity.ProcessId = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(7));
						liveActivity.Version = System.Convert.ToDouble(dbReader.GetColumnValue(8), System.Globalization.CultureInfo.InvariantCulture);
						liveActivity.DataProcessId = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(9));
						// TYPE is read through Int32 into the live activity type enumeration.
						liveActivity.ActivityType = (DalsaTix.Core.Model.Enumerations.LiveActivityType)System.Convert.ToInt32(dbReader.GetColumnValue(10), System.Globalization.CultureInfo.InvariantCulture);
						// NODE_NAME is read without a null check; Convert.ToString gives an empty
						// string for DBNull, so Trim still works on a null column.
						liveActivity.NodeName = System.Convert.ToString(dbReader.GetColumnValue(11), System.Globalization.CultureInfo.InvariantCulture).Trim();

						if (!dbReader.IsDBNull(12))
						{
							liveActivity.HelpText = System.Convert.ToString(dbReader.GetColumnValue(12), System.Globalization.CultureInfo.InvariantCulture).Trim();
						}

						if (!dbReader.IsDBNull(13))
						{
							// Unlike the help text, the associated file and the saved variables
							// are stored without trimming.
							liveActivity.AssociatedFile = System.Convert.ToString(dbReader.GetColumnValue(13), System.Globalization.CultureInfo.InvariantCulture);
						}

						if (!dbReader.IsDBNull(14))
						{
							liveActivity.SavedVariables = System.Convert.ToString(dbReader.GetColumnValue(14), System.Globalization.CultureInfo.InvariantCulture);
						}
					}
					else
					{
						// A missing row is a user error (NoJobActivityFound), not a database
						// error. It escapes the DbException handler unchanged, so callers never
						// receive null from this method.
						throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(
							DalsaTix.Common.ErrorHandling.ErrorCode.NoJobActivityFound, null);
					}
				}
			}
			catch (System.Data.Common.DbException exception)
			{
				throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateSystemException(
					DalsaTix.Common.ErrorHandling.ErrorCode.ExecuteSqlError, exception);
			}

			return liveActivity;
		}

		/// <summary>
		/// Gets the auto activities.
		/// </summary>
		/// <param name="activityFilter">Activity filter.</param>
		/// <returns>Auto activities.</returns>
		public DalsaTix.Core.Model.Activities.JobActivitySummaryCollection GetAutoActivities(DalsaTix.Core.Model.Activities.JobActivityFilter activityFilter)
		{
			// Validation runs before the try, so a null filter fails before any database work.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);

			DalsaTix.Core.Model.Activities.JobActivitySummaryCollection jobActivities = new DalsaTix.Core.Model.Activities.JobActivitySummaryCollection();

			try
			{
				DalsaTix.Common.Database.DatabaseAccessor dbAccessor = new DalsaTix.Common.Database.DatabaseAccessor(
					this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

				// The {0} is filled with the filter's row limit, so MaxActivitiesCount 25 gives
				// SELECT TOP 25. NOLOCK reads without taking shared locks, so uncommitted rows can
				// be returned. Rows are ordered by due date and then by pending time, earliest
				// first.
				string sqlQuery = @"SELECT TOP {0} LIVE_ACTIVITY.JOB_ID, LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT, LIVE_ACTIVITY.NODE_ID, 
                                LIVE_ACTIVITY.SUB_NODE_ID, LIVE_ACTIVITY.ACTIVITY_STATUS, LIVE_ACTIVITY.TYPE,
                                LIVE_ACTIVITY.PROCESS_NAME, LIVE_ACTIVITY.PROCESS_ID, LIVE_ACTIVITY.VERSION, 
                                LIVE_ACTIVITY.PRIORITY, LIVE_ACTIVITY.NODE_NAME, LIVE_ACTIVITY.DUE_DATE, 
                                LIVE_ACTIVITY.ASSOCIATED_FILE  
                                FROM LIVE_ACTIVITY WITH (NOLOCK) WHERE (LIVE_ACTIVITY.ACTIVITY_STATUS IN (@LiveActivityStatusPending)) AND         
                                LIVE_ACTIVITY.TYPE IN (@AutoCOM, @AutoScript, @AutoTransactional,
                                                       @AutoCreateNewJob, @StraightThrough, @EmbeddedStraightThrough, 
                                                       @AutoDotNet, @AutoWebService, @AutoXML, @AutoCSharp, 
                                                       @AutoVBNet, @AutoDataAccess, @AutoDesign, @AutoSynch, 
                                                       @AutoSleep, @AutoJobOwner, @AutoGetJobVariableNode, 
                                                       @AutoBAM, @AutoResInfo)
                                ORDER BY LIVE_ACTIVITY.DUE_DATE, LIVE_ACTIVITY.PENDING_TIME ASC";

				// Only the TOP value is formatted into the text. Everything else in the query is
				// bound as a parameter.
				sqlQuery = string.Format(
					System.Globalization.CultureInfo.InvariantCulture, sqlQuery, activityFilter.MaxActivitiesCount);

				DalsaTix.Common.Database.DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlQuery);

				// Only pending activities are selected, through this single status parameter.
				dbAccessor.AddInParameter(dbCommand, "@LiveActivityStatusPending", System.Data.DbType.Int16, DalsaTix.Core.Model.Enumerations.LiveActivityStatus.Pending);

				// Each placeholder in the TYPE IN list is bound to its enumeration value as Int32.
				// Adding a type needs both a new placeholder in the query and a matching parameter
				// here.
				dbAccessor.AddInParameter(dbCommand, "@AutoCOM", System.Data.DbType.Int32, (int)DalsaTix.Core.Model.Enumerations.LiveActivityType.AutoCom);
				dbAccessor.AddInParameter(dbCommand, "@AutoScript", System.Data.DbType.Int32, (int)DalsaTix.Core.Model.Enumerations.LiveActivityType.AutoScript);
				dbAccessor.AddInParameter(dbCommand, "@AutoTransactional", System.Data.DbType.Int32, (int)DalsaTix.Core.Model.Enumerations.LiveActivityType.AutoTransactional);
				dbAccessor.AddInParameter(dbCommand, "@AutoCreateNewJob", System.Data.DbType.Int32, (int)DalsaTix.Core.Model.Enumerations.LiveActivityType.AutoCreateNewJob);
				dbAccessor.AddInParameter(dbCommand, "@StraightThrough", System.Data.DbType.Int32, (int)DalsaTix.Core.Model.Enumerations.LiveActivityType.StraightThrough);
				dbAccessor.AddInParameter(dbCommand, "@EmbeddedStraightThrough", System.Data.DbType.Int32, (int)DalsaTix.Core.Model.Enumerations.LiveActivityType.EmbeddedStraightThrough);
				dbAccessor.AddInParameter(dbCommand, "@AutoDotNet", System.Data.DbType.Int32, (int)DalsaTix.Core.Model.Enumerations.LiveActivityType.AutoDotNet);
				dbAccessor.AddInParameter(dbCommand, "@AutoWebService", System.Data.DbType.Int32, (int)DalsaTix.Core.Model.Enumerations.LiveActivityType.AutoWebService);
				dbAccessor.AddInParameter(dbCommand, "@AutoXML", System.Data.DbType.Int32, (int)DalsaTix.Core.Model.Enumerations.LiveActivityType.AutoXml);
				dbAccessor.AddInParameter(dbCommand, "@AutoCSharp", System.Data.DbType.Int32, (int)DalsaTix.Core.Model.Enumerations.LiveActivityType.AutoCSharp);
				dbAccessor.AddInParameter(dbCommand, "@AutoVBNet", System.Data.DbType.Int32, (int)DalsaTix.Core.Model.Enumerations.LiveActivityType.AutoVBNet);
				dbAccessor.AddInParameter(dbCommand, "@AutoDataAccess", System.Data.DbType.Int32, (int)DalsaTix.Core.Model.Enumerations.LiveActivityType.AutoDataAccess);
				dbAccessor.AddInParameter(dbCommand, "@AutoDesign", System.Data.DbType.Int32, (int)DalsaTix.Core.Model.Enumerations.LiveActivityType.AutoDesignASP);
				dbAccessor.AddInParameter(dbCommand, "@AutoSynch", System.Data.DbType.Int32, (int)DalsaTix.Core.Model.Enumerations.LiveActivityType.AutoSynch);
				dbAccessor.AddInParameter(dbCommand, "@AutoSleep", System.Data.DbType.Int32, (int)DalsaTix.Core.Model.Enumerations.LiveActivityType.AutoSleep);
				dbAccessor.AddInParameter(dbCommand, "@AutoJobOwner", System.Data.DbType.Int32, (int)DalsaTix.Core.Model.Enumerations.LiveActivityType.AutoJobOwner);
				dbAccessor.AddInParameter(dbCommand, "@AutoGetJobVariableNode", System.Data.DbType.Int32, (int)DalsaTix.Core.Model.Enumerations.LiveActivityType.AutoGetJobVariableNode);
				dbAccessor.AddInParameter(dbCommand, "@AutoBAM", System.Data.DbType.Int32, (int)DalsaTix.Core.Model.Enumerations.LiveActivityType.AutoBam);
				dbAccessor.AddInParameter(dbCommand, "@AutoResInfo", System.Data.DbType.Int32,(int)DalsaTix.Core.Model.Enumerations.LiveActivityType.AutoResInfo);

				using (DalsaTix.Common.Database.DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
				{
					while (dbReader.Read())
					{
						DalsaTix.Core.Model.Activities.JobActivitySummary activitySummary = new DalsaTix.Core.Model.Activities.JobActivitySummary();

						// JOB_ID, PROCESS_ID and the other binary identifiers are converted from
						// bytes to their string form.
						activitySummary.JobId = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						activitySummary.EmbeddedProcessCount = System.Convert.ToInt16(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
						activitySummary.NodeId = System.Convert.ToInt16(dbReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
						activitySummary.SubNodeId = System.Convert.ToInt16(dbReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
						activitySummary.LiveActivityStatus = (DalsaTix.Core.Model.Enumerations.LiveActivityStatus)System.Convert.ToInt16(dbReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
						DalsaTix.Core.Model.Enumerations.LiveActivityType liveActivityType = (DalsaTix.Core.Model.Enumerations.LiveActivityType)System.Convert.ToInt32(dbReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);
						// The stored live activity type is mapped to the general activity type
						// through Enums.GetActivityTypeFromLiveActivityType.
						activitySummary.ActivityType = DalsaTix.Core.Model.Enumerations.Enums.GetActivityTypeFromLiveActivityType(liveActivityType);
						// ToString on a DBNull value gives an empty string, so a null process
						// name, node name or associated file becomes an empty string after Trim.
						activitySummary.ProcessName = dbReader.GetColumnValue(6).ToString().Trim();
						activitySummary.ProcessId = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(7));
						activitySummary.Version = System.Convert.ToDouble(dbReader.GetColumnValue(8), System.Globalization.CultureInfo.InvariantCulture);
						activitySummary.Priority = System.Convert.ToInt16(dbReader.GetColumnValue(9), System.Globalization.CultureInfo.InvariantCulture);
						activitySummary.NodeName = dbReader.GetColumnValue(10).ToString().Trim();
						activitySummary.DueDate = System.Convert.ToDateTime(dbReader.GetColumnValue(11), System.Globalization.CultureInfo.InvariantCulture);

						activitySummary.AssociatedFile = dbReader.GetColumnValue(12).ToString().Trim();

						// Summaries are added in the query's due date and pending time order.
						jobActivities.Add(activitySummary);
					}
				}
			}
			catch (System.Data.Common.DbException exception)
			{
				throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateSystemException(
					DalsaTix.Common.ErrorHandling.ErrorCode.ExecuteSqlError, exception);
			}

			// An empty collection is returned when no pending automatic activity matches.
			return jobActivities;
		}
	}
}
