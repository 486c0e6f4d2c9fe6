/*
 * Builds the XML sections of a job's property document: embedded processes, process history with
 * per-node partial completion markers, and a job summary. Each method receives the same
 * caller-created XmlDocument, appends one section under its root "jobproperties" element, and
 * returns the whole document serialized, so sections added by earlier calls appear in later
 * results. The history and embedded-process methods read rows through DatabaseAccessor by column
 * ordinal, while the summary is copied from an in-memory Job. The history method calls the partial
 * completion check once per distinct node id. A DbException is rethrown as a system exception
 * carrying ErrorCode.DBServerError.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Database;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Utilities;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        #region Private Methods


        /// <summary>
        /// Turns each EMBEDDED_PROCESS row of the job into one embeddedprocess element inside a
        /// single embeddedprocesses container. The result is the document's outer XML after that
        /// container is added under jobproperties.
        /// </summary>
        private string GetEmbeddedProcessesAsXml(string jobId, XmlDocument xmlDoc)
        {
            string xmlResult = string.Empty;
            try
            {
                // The {oj ...} wrapper is the ODBC outer join escape. The left join keeps embedded
                // processes that have no matching AW_RESOURCE row; their RESOURCE_NAME comes back
                // null. The reader below reads by ordinal, so the column order here must not
                // change without updating those indexes.
                string sql = @"SELECT
									PARENT_IDENTIFIER, 
									EMBEDDED_PROCESS_COUNT,
									NODE_ID,
									PROCESS_ID,
									VERSION ,
									STATUS, 
									SUB_JOB_ID,
									SUB_JOB_RESOURCE_ID, 
                                    PROCESS_NAME,
									AW_RESOURCE.RESOURCE_NAME
                                    FROM 
									{oj EMBEDDED_PROCESS
									LEFT OUTER JOIN 
									AW_RESOURCE 
									ON 
									(EMBEDDED_PROCESS.SUB_JOB_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID)} 
									WHERE JOB_ID = @JobId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sql);
                // The job id arrives as a string and is turned into bytes by BinaryConverter so it
                // can be compared with the binary JOB_ID column.
                databaseAccessor.AddInParameter(sqlCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                // The container is created before reading, so it is still appended, empty, when
                // the job has no embedded processes.
                XmlElement embeddedProcessesXmlEle = xmlDoc.CreateElement("embeddedprocesses");

                using (DatabaseReader embeddedProcesses = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (embeddedProcesses.Read())
                    {
                        //create root elements
                        XmlElement embeddedProcessXmlEle = xmlDoc.CreateElement("embeddedprocess");
                        XmlElement parentIdentifierXmlEle = xmlDoc.CreateElement("parentidentifier");
                        // Convert.ToString on a DBNull value returns an empty string, so nullable
                        // text columns read this way give an empty element instead of failing.
                        parentIdentifierXmlEle.InnerText = Convert.ToString(embeddedProcesses.GetColumnValue(0), CultureInfo.InvariantCulture);
                        embeddedProcessXmlEle.AppendChild(parentIdentifierXmlEle);

                        XmlElement embeddedProcessCountXmlEle = xmlDoc.CreateElement("embeddedprocesscount");
                        embeddedProcessCountXmlEle.InnerText = Convert.ToString(embeddedProcesses.GetColumnValue(1), CultureInfo.InvariantCulture);
                        embeddedProcessXmlEle.AppendChild(embeddedProcessCountXmlEle);

                        XmlElement nodeIdXmlEle = xmlDoc.CreateElement("nodeid");
                        nodeIdXmlEle.InnerText = Convert.ToString(embeddedProcesses.GetColumnValue(2), CultureInfo.InvariantCulture);
                        embeddedProcessXmlEle.AppendChild(nodeIdXmlEle);

                        XmlElement processIdXmlEle = xmlDoc.CreateElement("processid");
                        // PROCESS_ID is cast to byte[] with no null check, unlike the sub job
                        // columns below, so every row is expected to carry a process id.
                        processIdXmlEle.InnerText = BinaryConverter.ConvertByteToString((byte[])embeddedProcesses.GetColumnValue(3));
                        embeddedProcessXmlEle.AppendChild(processIdXmlEle);

                        XmlElement processNameXmlEle = xmlDoc.CreateElement("processname");
                        // PROCESS_NAME is ordinal 8 but is written before version, so element
                        // order in the XML does not follow column order.
                        processNameXmlEle.InnerText = Convert.ToString(embeddedProcesses.GetColumnValue(8), CultureInfo.InvariantCulture);
                        embeddedProcessXmlEle.AppendChild(processNameXmlEle);

                        XmlElement versionXmlEle = xmlDoc.CreateElement("version");
                        versionXmlEle.InnerText = Convert.ToString(embeddedProcesses.GetColumnValue(4), CultureInfo.InvariantCulture);
                        embeddedProcessXmlEle.AppendChild(versionXmlEle);

                        XmlElement statusXmlEle = xmlDoc.CreateElement("status");
                        statusXmlEle.InnerText = Convert.ToString(embeddedProcesses.GetColumnValue(5), CultureInfo.InvariantCulture);
                        embeddedProcessXmlEle.AppendChild(statusXmlEle);

                        XmlElement subJobIdXmlEle = xmlDoc.CreateElement("subjobid");
                        // A null SUB_JOB_ID still produces an empty subjobid element, so every
                        // embeddedprocess has the same set of children.
                        if (!embeddedProcesses.IsDBNull(6))
                        {
                            subJobIdXmlEle.InnerText = BinaryConverter.ConvertByteToString((byte[])embeddedProcesses.GetColumnValue(6));
                        }
                        embeddedProcessXmlEle.AppendChild(subJobIdXmlEle);

                        XmlElement subJobResourceIdXmlEle = xmlDoc.CreateElement("subjobresourceid");
                        if (!embeddedProcesses.IsDBNull(7))
                        {
                            subJobResourceIdXmlEle.InnerText = BinaryConverter.ConvertByteToString((byte[])embeddedProcesses.GetColumnValue(7));
                        }
                        embeddedProcessXmlEle.AppendChild(subJobResourceIdXmlEle);

                        XmlElement resourceNameXmlEle = xmlDoc.CreateElement("resourcename");
                        // RESOURCE_NAME is null whenever the left join found no resource, for
                        // example when SUB_JOB_RESOURCE_ID is itself null.
                        if (!embeddedProcesses.IsDBNull(9))
                        {
                            resourceNameXmlEle.InnerText = Convert.ToString(embeddedProcesses.GetColumnValue(9), CultureInfo.InvariantCulture);
                        }
                        embeddedProcessXmlEle.AppendChild(resourceNameXmlEle);

                        embeddedProcessesXmlEle.AppendChild(embeddedProcessXmlEle);
                    }
                }
                // SelectSingleNode on the document finds the root element only if it is named
                // jobproperties; the caller has to create that root before calling.
                xmlDoc.SelectSingleNode("jobproperties").AppendChild(embeddedProcessesXmlEle);
                xmlResult = xmlDoc.OuterXml;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBServerError, dbException);
            }
            return xmlResult;
        }

        /// <summary>
        /// Builds a processhistory element with one item per history row of the job or of one sub
        /// job, newest first. It then adds one partialcompletionlist element per distinct node id,
        /// and the result is the document's inner XML after the section is added.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required")]
        private string GetHistoryDetailsAsXml(JobIdentity jobIdentity, string processId, double version, bool useLiveDB, XmlDocument xmlDoc , bool isSubJob)
        {
            string xmlResult = string.Empty;
            try
            {
                // The accessor starts on the main database and is replaced below when archived
                // history is requested.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sql = string.Empty;
                //query for Job_History table
                if (useLiveDB)
                {
                    // Live history comes from JOB_HISTORY, with the resource name supplied by the
                    // joined AW_RESOURCE row, so a row with no matching resource gets a null name.
                    sql = @"SELECT JOB_HISTORY.NODE_NAME , 
							AW_RESOURCE.RESOURCE_NAME , 
							JOB_HISTORY.PROCESS_NAME , 
							JOB_HISTORY.VERSION , 
							JOB_HISTORY.PERFORMED ,
							JOB_HISTORY.TIME_SPENT_IN_SECONDS, 
                            JOB_HISTORY.NODE_ID ,
							JOB_HISTORY.NODE_ID_AFTER_DECISION ,
							JOB_HISTORY.PROCESS_ID, 
							JOB_HISTORY.SET_TIME, 
							JOB_HISTORY.EMBEDDED_PROCESS_COUNT, 
							JOB_HISTORY.SUB_JOB_ID, 
							JOB_HISTORY.RESOURCE_ID, 
							JOB_HISTORY.STARTED_SUB_JOB_ID, 
                            JOB_HISTORY.OUTCOME_NODE_INFO,				
                            JOB_HISTORY.DESIGN_TIME_TYPE,
                            JOB_HISTORY.PERF_RES_INCLUDE,
                            JOB_HISTORY.TARGET_PROCESS_ID
							FROM 
							{oj JOB_HISTORY 
							LEFT OUTER JOIN AW_RESOURCE ON 
							JOB_HISTORY.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID 
							LEFT OUTER JOIN KNOWN_SERVERS ON AW_RESOURCE.SERVER_ID = 
							KNOWN_SERVERS.SERVER_ID} 
							WHERE (JOB_ID = @JobId)";
                }
                else//query for Archive data Finished_Job_Table	
                {
                    databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
                    // Archived history reads FINISHED_JOB_HISTORY, which already holds
                    // RESOURCE_NAME. The columns are listed in the same order as the live query,
                    // so one set of ordinals serves both queries.
                    sql = @"SELECT NODE_NAME ,
							RESOURCE_NAME , 
							PROCESS_NAME , 
							VERSION , 
							PERFORMED , 
							TIME_SPENT_IN_SECONDS, 
							NODE_ID ,
							NODE_ID_AFTER_DECISION ,
							PROCESS_ID, 
							SET_TIME, 
							EMBEDDED_PROCESS_COUNT, 
							SUB_JOB_ID, 
							RESOURCE_ID, 
							STARTED_SUB_JOB_ID,
                            OUTCOME_NODE_INFO,
                            DESIGN_TIME_TYPE,
                            PERF_RES_INCLUDE,
                            TARGET_PROCESS_ID
							FROM 
							FINISHED_JOB_HISTORY 
							WHERE JOB_ID = @JobId";
                }

                // Top-level history keeps only rows with no sub job; sub job history keeps rows
                // for the given sub job id. Both are sorted by SET_TIME and then
                // SET_TIME_MILLISECS, descending, so the newest entries come first, and the
                // grouping pass below relies on that order.
                if (!isSubJob)
                {
                    sql = sql + @" AND SUB_JOB_ID IS NULL ORDER BY SET_TIME DESC,SET_TIME_MILLISECS DESC ";
                }
                else
                {
                    sql = sql + @" AND (SUB_JOB_ID = @SubJobId) ORDER BY SET_TIME DESC,SET_TIME_MILLISECS DESC";
                }

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
				// @SubJobId is added only when the sub-job filter uses it. An empty SubJobId binds
				// DBNull, and under standard SQL null semantics an equality test against NULL is
				// never true, so that case returns no rows.
				if (isSubJob)
                {
                    if (string.IsNullOrEmpty(jobIdentity.SubJobId))
                    {
                        databaseAccessor.AddInParameter(dbCommand, "@SubJobId", DbType.Binary, DBNull.Value);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(dbCommand, "@SubJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.SubJobId));
                    }
                }

                //Create root elements
                XmlElement jobDetailsXmlEle = xmlDoc.CreateElement("processhistory");
                // Collects the node id and embedded process count of every history row, in read
                // order, for the partial completion pass after the reader closes.
                JobNodeIdentityCollection jobNodeIdentityCollection = new JobNodeIdentityCollection();

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        XmlElement nodeItemXmlEle = xmlDoc.CreateElement("item");

                        XmlElement nodeNameXmlEle = xmlDoc.CreateElement("nodename");
                        nodeNameXmlEle.InnerText = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture); // node name
                        nodeItemXmlEle.AppendChild(nodeNameXmlEle);

                        XmlElement nodeIDXmlEle = xmlDoc.CreateElement("nodeid");
                        nodeIDXmlEle.InnerText = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture); //node id
                        nodeItemXmlEle.AppendChild(nodeIDXmlEle);

                        XmlElement processIdXmlEle = xmlDoc.CreateElement("processid");
                        processIdXmlEle.InnerText = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8));
                        nodeItemXmlEle.AppendChild(processIdXmlEle);

                        XmlElement processNameXmlEle = xmlDoc.CreateElement("processname");
                        processNameXmlEle.InnerText = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture); //Process name
                        nodeItemXmlEle.AppendChild(processNameXmlEle);

                        XmlElement versionNoXmlEle = xmlDoc.CreateElement("version");
                        versionNoXmlEle.InnerText = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        nodeItemXmlEle.AppendChild(versionNoXmlEle);

                        //resourcename
                        XmlElement resourceNmXmlEle = xmlDoc.CreateElement("resourcename");
                        // The name is trimmed, and a null or blank name becomes "Unknown".
                        // Convert.ToString of DBNull gives an empty string, so a live row with no
                        // joined resource shows "Unknown".
                        string resourceName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        if (String.IsNullOrEmpty(resourceName))
                        {
                            resourceName = "Unknown";
                        }
                        resourceNmXmlEle.InnerText = resourceName;
                        nodeItemXmlEle.AppendChild(resourceNmXmlEle);

                        XmlElement nodeIdAfterDecisionXmlEle = xmlDoc.CreateElement("nodeidafterdecision");
                        nodeIdAfterDecisionXmlEle.InnerText = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        nodeItemXmlEle.AppendChild(nodeIdAfterDecisionXmlEle);

                        XmlElement outcomeNodeInfoXmlEle = xmlDoc.CreateElement("outcomesnodeinfo");
                        outcomeNodeInfoXmlEle.InnerText = Convert.ToString(reader.GetColumnValue(14), CultureInfo.InvariantCulture);
                        nodeItemXmlEle.AppendChild(outcomeNodeInfoXmlEle);

                        //jobduration
                        XmlElement jobTimeSpentInSecsXmlEle = xmlDoc.CreateElement("jobtimespentinsecs");
                        jobTimeSpentInSecsXmlEle.InnerText = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        nodeItemXmlEle.AppendChild(jobTimeSpentInSecsXmlEle);

                        XmlElement performedXmlEle = xmlDoc.CreateElement("performed");
                        performedXmlEle.InnerText = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        nodeItemXmlEle.AppendChild(performedXmlEle);

                        XmlElement perfResIncludeXmlEle = xmlDoc.CreateElement("perf_res_include");
                        perfResIncludeXmlEle.InnerText = Convert.ToString(reader.GetColumnValue(16), CultureInfo.InvariantCulture);
                        nodeItemXmlEle.AppendChild(perfResIncludeXmlEle);

                        //settime
                        XmlElement setTimeXmlEle = xmlDoc.CreateElement("settime");
                        // Convert.ToDateTime cannot convert DBNull, so SET_TIME must be present.
                        // The parameterless ToString below formats with the current thread
                        // culture, so the text depends on where the code runs.
                        DateTime setTimeColumn = Convert.ToDateTime(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        setTimeXmlEle.InnerText = VariableConverter.ConvertToUniversalTime(setTimeColumn, VariableDateFormat.DBLocaleSpecific).ToString();
                        nodeItemXmlEle.AppendChild(setTimeXmlEle);

                        //ep
                        XmlElement epXmlEle = xmlDoc.CreateElement("ep");
                        epXmlEle.InnerText = Convert.ToString(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        nodeItemXmlEle.AppendChild(epXmlEle);

                        //SubJobId
                        XmlElement subJobIdXmlEle = xmlDoc.CreateElement("subjobid");
                        if (!reader.IsDBNull(11))
                            subJobIdXmlEle.InnerText = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(11));
                        nodeItemXmlEle.AppendChild(subJobIdXmlEle);

                        //ResourceId
                        XmlElement resourceIdXmlEle = xmlDoc.CreateElement("resourceid");
                        // RESOURCE_ID is read without a null check. Its converted text is reused
                        // below as the key for the server location lookup.
                        resourceIdXmlEle.InnerText = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(12));
                        nodeItemXmlEle.AppendChild(resourceIdXmlEle);
                       
                       // StartedSubJobId
                        XmlElement startedSubJobIdXmlEle = xmlDoc.CreateElement("startedsubjobid");
                        if (!reader.IsDBNull(13))
                            startedSubJobIdXmlEle.InnerText = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(13));
                        nodeItemXmlEle.AppendChild(startedSubJobIdXmlEle);

                        //DesignTimeType
                        XmlElement designTimeTypeXmlEle = xmlDoc.CreateElement("designtimetype");
                        designTimeTypeXmlEle.InnerText = Convert.ToString(reader.GetColumnValue(15), CultureInfo.InvariantCulture);
                        nodeItemXmlEle.AppendChild(designTimeTypeXmlEle);

                        XmlElement targetProcessIdEle = xmlDoc.CreateElement("targetprocessid");
                        if (!reader.IsDBNull(17))
                        {
                            targetProcessIdEle.InnerText = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(17));
                        }
                        nodeItemXmlEle.AppendChild(targetProcessIdEle);

                        //serverlocation
                        XmlElement serverLocationXmlEle = xmlDoc.CreateElement("serverlocation");
                        // A server repository is created, and one location lookup made, for every
                        // history row.
                        IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                        serverLocationXmlEle.InnerText = serverRepository.GetServerLocationForResource(resourceIdXmlEle.InnerText);
                        nodeItemXmlEle.AppendChild(serverLocationXmlEle);

                        //Add root element to jobDetails element
                        jobDetailsXmlEle.AppendChild(nodeItemXmlEle);

                        JobNodeIdentity jobNodeIdentity = new JobNodeIdentity();
                        jobNodeIdentity.AutomaticallyPopulate = false;
                        // Node id and embedded process count must fit in Int16; the grouping below
                        // keys on the node id.
                        jobNodeIdentity.NodeId = Convert.ToInt16(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        jobNodeIdentity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        jobNodeIdentity.JobId = jobIdentity.Id;
                        jobNodeIdentityCollection.Add(jobNodeIdentity);
                    }
                }

                //should look at all grouping (by node id) and should see which all node has location as partial completion
                using (IEnumerator<IGrouping<short, JobNodeIdentity>> nodeIds = jobNodeIdentityCollection.GroupBy(currentNode => currentNode.NodeId).GetEnumerator())
                {
                    while (nodeIds.MoveNext())
                    {
                        var node = nodeIds.Current;

                        // Because the rows are sorted newest first, this is the node's most recent
                        // history row, and its embedded process count picks which rows are counted
                        // below.
                        JobNodeIdentity existingNode = jobNodeIdentityCollection.FirstOrDefault(currentNode => currentNode.NodeId == node.Key);

                        XmlElement partialCompletionListXmlEle = xmlDoc.CreateElement("partialcompletionlist");
                        // The check uses the processId and version parameters, not values from the
                        // history rows, so all nodes are checked against the same process
                        // definition.
                        if (GetPartialCompletionDetailsForNode(processId, version, node.Key))
                        {
                            XmlElement completionNodeXmlEle = xmlDoc.CreateElement("partialcompletionnode");
                            //nodeid
                            XmlElement partialCompletionNodeIdXmlEle = xmlDoc.CreateElement("nodeid");
                            partialCompletionNodeIdXmlEle.InnerText = Convert.ToString(node.Key, CultureInfo.InvariantCulture); //node id
                            completionNodeXmlEle.AppendChild(partialCompletionNodeIdXmlEle);

                            // Counts the rows of this node whose embedded process count equals
                            // that of the newest row. Example: node 5 with counts 2, 2, 1 (newest
                            // first) gives 2.
                            var jobIdentities = (from partialNode in jobNodeIdentityCollection
                                                 where partialNode.NodeId == existingNode.NodeId && partialNode.EmbeddedProcessCount == existingNode.EmbeddedProcessCount
                                                 select partialNode.JobId);

                            XmlElement partialCompletionCount = xmlDoc.CreateElement("count");
                            partialCompletionCount.InnerText = Convert.ToString(jobIdentities.Count(), CultureInfo.InvariantCulture);
                            completionNodeXmlEle.AppendChild(partialCompletionCount);

                            partialCompletionListXmlEle.AppendChild(completionNodeXmlEle);
                        }

                        // The lists are appended after all item elements, so processhistory holds
                        // every item first and then one list per node.
                        jobDetailsXmlEle.AppendChild(partialCompletionListXmlEle);
                    }
                }

                xmlDoc.SelectSingleNode("jobproperties").AppendChild(jobDetailsXmlEle);
                // InnerXml of the document includes every section appended so far, not only
                // processhistory.
                xmlResult = xmlDoc.InnerXml;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBServerError, dbException);
            }
            return xmlResult;
        }

        //Check if this node has partial completion details
        private bool GetPartialCompletionDetailsForNode(string processId, double version, short nodeId)
        {
            bool hasPartialCompletion = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sql = @"SELECT RUNTIME_SETTINGS FROM ACTIVITY  WHERE PROCESS_ID = @ProcessId AND NODE_ID = @NodeId AND VERSION = @Version";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                // The double version is bound as Decimal to match the VERSION column.
                databaseAccessor.AddInParameter(databaseCommand, "@Version", System.Data.DbType.Decimal, version);
                databaseAccessor.AddInParameter(databaseCommand, "@NodeId", System.Data.DbType.Int16, nodeId);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (reader.Read())
                    {
                        // Only the first returned row is examined, and its value must convert to
                        // Int16.
                        hasPartialCompletion = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture) == 4; 
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBServerError, dbException);
            }
            return hasPartialCompletion;
        }

        /// <summary>
        /// Copies fields of an in-memory Job into a jobsummary element without any database call.
        /// It returns the whole document as inner XML, including sections added earlier.
        /// </summary>
        private string RetrieveJobSummaryXml(DalsaTix.Core.Model.Jobs.Job job, XmlDocument xmlDoc)
        {
            // Only the job itself is checked for null. job.Creator is dereferenced below without a
            // check, so a job with no creator would fail there.
            ArgumentValidator.ValidateForNotNull("job id", job);

            XmlElement jobsummary = xmlDoc.CreateElement("jobsummary");

            XmlElement jobIdXmlEle = xmlDoc.CreateElement("jobid");
            jobIdXmlEle.InnerText = job.Id;
            jobsummary.AppendChild(jobIdXmlEle);

            XmlElement processIdXmlEle = xmlDoc.CreateElement("primaryprocessid");
            processIdXmlEle.InnerText = job.ProcessId;
            jobsummary.AppendChild(processIdXmlEle);

            XmlElement processNameXmlEle = xmlDoc.CreateElement("primaryprocessname");
            processNameXmlEle.InnerText = job.ProcessName;
            jobsummary.AppendChild(processNameXmlEle);

            XmlElement processVersionXmlEle = xmlDoc.CreateElement("primaryprocessversion");
            processVersionXmlEle.InnerText = job.ProcessVersion.ToString(CultureInfo.InvariantCulture);
            jobsummary.AppendChild(processVersionXmlEle);

            XmlElement jobRequestorIdXmlEle = xmlDoc.CreateElement("creatorid");
            jobRequestorIdXmlEle.InnerText = job.Creator.Id;
            jobsummary.AppendChild(jobRequestorIdXmlEle);

            XmlElement jobRequestorNameXmlEle = xmlDoc.CreateElement("jobcreatorname");
            jobRequestorNameXmlEle.InnerText = job.Creator.Name;
            jobsummary.AppendChild(jobRequestorNameXmlEle);

            XmlElement jobCreatedDateXmlEle = xmlDoc.CreateElement("createddate");
            // The date goes through the JSON converter, and then every backslash and double quote
            // is removed, so the element holds the bare date text instead of a quoted JSON string.
            // The two dates below are handled the same way.
            jobCreatedDateXmlEle.InnerText = JsonConverter.ConvertToJson(job.CreationTime,false,false,false).Replace("\\", string.Empty).Replace("\"", string.Empty);
            jobsummary.AppendChild(jobCreatedDateXmlEle);

            XmlElement jobTimeSpentInSecsXmlEle = xmlDoc.CreateElement("jobtimespentinsecs");
            jobTimeSpentInSecsXmlEle.InnerText = job.ActualDurationInSeconds.ToString(CultureInfo.InvariantCulture);
            jobsummary.AppendChild(jobTimeSpentInSecsXmlEle);

            XmlElement finishedDateXmlEle = xmlDoc.CreateElement("finisheddate");
            finishedDateXmlEle.InnerText = JsonConverter.ConvertToJson(job.FinishTime,false,false,false).Replace("\\", string.Empty).Replace("\"", string.Empty);
            jobsummary.AppendChild(finishedDateXmlEle);

            XmlElement expectedFinishDateXmlEle = xmlDoc.CreateElement("expectedfinishtime");
            expectedFinishDateXmlEle.InnerText = JsonConverter.ConvertToJson(job.ExpFinishTime,false,false,false).Replace("\\", string.Empty).Replace("\"", string.Empty);
            jobsummary.AppendChild(expectedFinishDateXmlEle);

            XmlElement jobStuatsCodeXmlEle = xmlDoc.CreateElement("jobstatus");
            // Status is converted to Int16 and then to text, so the element holds the numeric
            // form; a status of 3 is written as "3".
            jobStuatsCodeXmlEle.InnerText = Convert.ToString(Convert.ToInt16(job.Status, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            jobsummary.AppendChild(jobStuatsCodeXmlEle);

            // This element name is camel-cased, unlike the others, and XML names are
            // case-sensitive, so readers must use this exact spelling.
            XmlElement jobDebugModeXmlEle = xmlDoc.CreateElement("jobDebugMode");
            jobDebugModeXmlEle.InnerText = Convert.ToString(Convert.ToInt16(job.TestDebugMode, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            jobsummary.AppendChild(jobDebugModeXmlEle);

            // The summary goes under the same jobproperties root as the other sections, so the
            // document must already have that root.
            xmlDoc.SelectSingleNode("jobproperties").AppendChild(jobsummary);

            return xmlDoc.InnerXml;
        }

        #endregion Private Methods
    }
}
