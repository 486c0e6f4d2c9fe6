/*
 * Reads server-side data from the main database: recent items of a resource, custom zoom settings
 * per document type stored as XML, monitor reporting counts, worker tasks and the latest
 * localisation version. Most methods open their own DatabaseAccessor on MainDBConnectionString,
 * build a parameterised SQL command, read rows by column position into model objects and return
 * them, so calls share no state. Each try block rethrows a DbException as a system exception with
 * ErrorCode.GeneralDatabaseError, and other exceptions pass through unchanged.
 * GetMonitorReportingCountDetails does not query here; it gathers live counts from the reporting
 * and reporting-staging repositories.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.RecentItems;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Server;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DalsaTix.Repository.SqlCommon
{
	public partial class ServerCommonRepository : BaseRepository, IServerRepository
	{
        /// <summary>
        /// Returns the recent items of one resource, newest access first, narrowed by an optional
        /// filter; a null filter returns every item for the resource.
        /// </summary>
        public RecentItemCollection GetRecentItems(ResourceIdentity resourceIdentity, RecentItemFilter recentItemFilter)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            RecentItemCollection recentItemCollection = new RecentItemCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                // {0} receives an optional TOP clause and {1} receives extra AND conditions, so
                // the placeholders must stay in these positions. The LEFT OUTER JOIN keeps items
                // whose resource has no AW_RESOURCE row.
                string commandText = @"SELECT{0} ITEM_ID, NAME, ITEM_TYPE, RECENT_ITEM.RESOURCE_ID, LAST_ACCESSED_DATE, AW_RESOURCE.RESOURCE_NAME FROM RECENT_ITEM 
                                LEFT OUTER JOIN AW_RESOURCE ON RECENT_ITEM.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID	
                                WHERE RECENT_ITEM.RESOURCE_ID = @resourceId {1} ORDER BY LAST_ACCESSED_DATE DESC";
                string topClause = string.Empty;
                string filters = string.Empty;
                // Each condition added here has a matching parameter added below under the same
                // test, and the two blocks must stay in step or the command references an
                // undeclared parameter. Example: SearchText "inv", a type other than Any and
                // MaxNumberToRetrieve 5 give "SELECT TOP 5 ... WHERE RECENT_ITEM.RESOURCE_ID =
                // @resourceId AND NAME LIKE @searchText AND ITEM_TYPE = @ItemType ORDER BY ...".
                if (recentItemFilter != null)
                {
                    if (!string.IsNullOrEmpty(recentItemFilter.SearchText))
                    {
                        filters += "AND NAME LIKE @searchText ";
                    }
                    if (recentItemFilter.RecentItemType != RecentItemType.Any)
                    {
                        filters += "AND ITEM_TYPE = @ItemType ";
                    }
                    // A limit of zero or less adds no TOP clause, so all matching rows are
                    // returned. The limit is an integer formatted invariantly, which is why it can
                    // be written into the text rather than passed as a parameter.
                    if (recentItemFilter.MaxNumberToRetrieve > 0)
                    {
                        topClause = " TOP " + recentItemFilter.MaxNumberToRetrieve.ToString(CultureInfo.InvariantCulture);
                    }

                }
                commandText = string.Format(CultureInfo.InvariantCulture, commandText, topClause, filters);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
    
                databaseAccessor.AddInParameter(dbCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                if (recentItemFilter != null)
                {
                    if (!string.IsNullOrEmpty(recentItemFilter.SearchText))
                    {
                        // Wrapping the text in % makes the LIKE a substring match, so "inv"
                        // matches any name containing it.
                        databaseAccessor.AddInParameter(dbCommand, "@searchText", DbType.String, "%" + recentItemFilter.SearchText + "%");
                    }
                    if (recentItemFilter.RecentItemType != RecentItemType.Any)
                    {
                        databaseAccessor.AddInParameter(dbCommand, "@ItemType", DbType.Int16, Convert.ToInt16(recentItemFilter.RecentItemType, CultureInfo.InvariantCulture));
                    }
                }

                var reader = databaseAccessor.ExecuteReader(dbCommand);
                using (reader)
                {
                    // Column indexes follow the SELECT list: 0 item id, 1 name, 2 type, 3 resource
                    // id, 4 access date, 5 resource name. Reordering the SELECT requires changing
                    // these reads.
                    while (reader.Read())
                    {
                        RecentItem recentItem = new RecentItem();
                        recentItem.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // Names are trimmed of surrounding whitespace before they are stored on
                        // the item.
                        recentItem.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        recentItem.RecentItemType = (RecentItemType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        recentItem.LastAccessedResource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                        recentItem.LastAccessedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        recentItem.LastAccessedResource.Name = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();

                        recentItemCollection.Add(recentItem);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseError, dbException);
            }
            return recentItemCollection;
        }

  
        /// <summary>
        /// Returns the custom zoom settings of one document type, or null when the type has no row
        /// in DOC_TYPE_CUSTOM_ZOOM.
        /// </summary>
        public DocumentTypeCustomZoom GetDocumentTypeCustomZoom(string documentTypeId)
        {
            DocumentTypeCustomZoom documentTypeCustomZoom = null;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                string commandText = @"SELECT ZOOM_SETTINGS_XML 
                               FROM DOC_TYPE_CUSTOM_ZOOM WHERE DOC_TYPE_ID =@DocTypeId ";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(dbCommand, "@DocTypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeId));
                var reader = databaseAccessor.ExecuteReader(dbCommand);
                using (reader)
                {
                    // Only the first row is read. The id is copied from the argument rather than
                    // read back, and the stored XML is deserialised into a
                    // FieldCustomZoomCollection.
                    if (reader.Read())
                    {
                        documentTypeCustomZoom = new DocumentTypeCustomZoom();
                        documentTypeCustomZoom.DocumentTypeId = documentTypeId;
                        string zoomXml = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        documentTypeCustomZoom.CustomZoomFields = (FieldCustomZoomCollection)XmlConverter.ConvertFromXml(zoomXml, typeof(FieldCustomZoomCollection));
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseError, dbException);
            }
            return documentTypeCustomZoom;
        }

        /// <summary>
        /// Fetches the zoom settings of several document types in one round trip and returns an
        /// empty list when none match. Ids without a row are simply absent, and no order is imposed
        /// on the result.
        /// </summary>
        public List<DocumentTypeCustomZoom> GetMultipleDocumentTypeCustomZoom(List<string> documentTypeIds)
        {
            List<DocumentTypeCustomZoom> documentTypeCustomZooms = new List<DocumentTypeCustomZoom>();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                // CONVERT with style 2 renders the binary id as hex digits without a 0x prefix, so
                // a 16-byte id becomes 32 characters. That text becomes DocumentTypeId, because
                // each row must be matched back to its type.
                string commandText = @"SELECT ZOOM_SETTINGS_XML, CONVERT(VARCHAR(32), DOC_TYPE_ID, 2) 
                               FROM DOC_TYPE_CUSTOM_ZOOM WHERE DOC_TYPE_ID in (SELECT Id from @DocTypeIds) ";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                // The ids are converted to bytes and passed as a table-valued parameter that the
                // IN subquery reads. A null list fails in Select before any query runs, and that
                // exception is not wrapped.
                databaseAccessor.AddTableInParameter(dbCommand, "DocTypeIds", documentTypeIds.Select(documentTypeId => BinaryConverter.ConvertStringToByte(documentTypeId)).ToList());
                var reader = databaseAccessor.ExecuteReader(dbCommand);
                using (reader)
                {
                    while (reader.Read())
                    {
                        DocumentTypeCustomZoom documentTypeCustomZoom = new DocumentTypeCustomZoom();
                        string zoomXml = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        documentTypeCustomZoom.DocumentTypeId = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        documentTypeCustomZoom.CustomZoomFields = (FieldCustomZoomCollection)XmlConverter.ConvertFromXml(zoomXml, typeof(FieldCustomZoomCollection));
                        documentTypeCustomZooms.Add(documentTypeCustomZoom);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseError, dbException);
            }
            return documentTypeCustomZooms;
        }

        /// <summary>
        /// Returns every stored MONITOR_REPORTING snapshot with its creation time and its five
        /// counts, in no set order.
        /// </summary>
        public MonitorReportingCountCollection GetMonitorReportingCounts()
        {
            MonitorReportingCountCollection countCollection = new MonitorReportingCountCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                string commandText = @"SELECT CREATED_DATE_TIME, WSA_MESSAGES_COUNT,OBJECT_AUDIT_FACT_COUNT,
                                EVENT_DATA_DIM_COUNT,DOC_SESS_SNAPSHOT_FACT_COUNT,
                                FIELD_ACCUM_FACT_COUNT FROM MONITOR_REPORTING";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                var reader = databaseAccessor.ExecuteReader(dbCommand);
                using (reader)
                {
                    while (reader.Read())
                    {
                        MonitorReportingCount monitorReportingCount = new MonitorReportingCount();
                        monitorReportingCount.CreationDate = Convert.ToDateTime(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        monitorReportingCount.WsaMessagesCount = Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        monitorReportingCount.ObjectAuditFactCount = Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        monitorReportingCount.EventDataDimCount = Convert.ToInt32(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        monitorReportingCount.DocSessSnapshotFactCount = Convert.ToInt32(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        monitorReportingCount.FieldAccumFactCount = Convert.ToInt32(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        countCollection.Add(monitorReportingCount);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseError, dbException);
            }
            return countCollection;
        }

        /// <summary>
        /// Builds one snapshot from live counts: four come from the reporting repository and the
        /// WSA message count comes from the staging repository. CreationDate is not set here, and
        /// nothing is caught, so repository errors propagate as thrown.
        /// </summary>
        public MonitorReportingCount GetMonitorReportingCountDetails()
        {
            MonitorReportingCount monitorReportingCount = new MonitorReportingCount();
            IReportingRepository reportingRepository = RepositoryFactory.CreateReportingRepository();
            monitorReportingCount.ObjectAuditFactCount = reportingRepository.GetObjectAuditCount();
            monitorReportingCount.EventDataDimCount = reportingRepository.GetEventDataCount();
            monitorReportingCount.DocSessSnapshotFactCount = reportingRepository.GetDocSessCount();
            monitorReportingCount.FieldAccumFactCount = reportingRepository.GetFieldAccumCount();
            IReportingStagingRepository reportingStagingRepository = RepositoryFactory.CreateReportingStagingRepository();
            monitorReportingCount.WsaMessagesCount = reportingStagingRepository.GetWsaMessageCount(); 
            return monitorReportingCount;
        }

        /// <summary>
        /// COUNT on a column counts only rows whose CREATED_DATE_TIME is not null, so the result is
        /// the number of dated snapshots.
        /// </summary>
        public int GetMonitorReportingCount()
        {
            int monitorReportingCount = 0;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                string commandText = @"SELECT COUNT(CREATED_DATE_TIME) FROM MONITOR_REPORTING";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                monitorReportingCount = Convert.ToInt32(databaseAccessor.ExecuteScalar(dbCommand), CultureInfo.InvariantCulture);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseError, dbException);
            }
            return monitorReportingCount;
        }

        /// <summary>
        /// Returns today's most recent WSA message count, or 0 when no snapshot was recorded today.
        /// The value is the count itself, and callers compare it to a threshold.
        /// </summary>
        public int IsDailyThresholdExceeded()
        {
            int todayCount = 0;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                // DATEADD(dd, 0, DATEDIFF(dd, 0, GETDATE())) truncates the server's current time
                // to midnight. For example, at 14:30 the bound is 00:00 of the same day. TOP 1
                // with descending order picks the latest snapshot of the day.
                string commandText = @"SELECT TOP 1 WSA_MESSAGES_COUNT FROM MONITOR_REPORTING WHERE CREATED_DATE_TIME >= DATEADD(dd, 0, DATEDIFF(dd, 0, GETDATE())) ORDER BY CREATED_DATE_TIME DESC ";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                var reader = databaseAccessor.ExecuteReader(dbCommand);
                using (reader)
                {
                    // At most one row comes back, so the loop assigns at most once.
                    while (reader.Read())
                    {
                        todayCount = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseError, dbException);
            }
            return todayCount;
        }

        /// <summary>
        /// Returns 1 when each of the differences supplied by CheckConsecutiveIncreases passes
        /// MaxSingleIncrease, and 0 otherwise.
        /// </summary>
        public int IsConsecutiveIncreasesExceeded(int MaxSingleIncrease, short ConsecutiveIncreases)
        {
            int isConsecutiveIncreases = 0;
            try
            {
                int count = 0;
                List<int> diffCounts = new List<int>();
                diffCounts = CheckConsecutiveIncreases(ConsecutiveIncreases);
                // Nothing is counted unless the helper returned exactly ConsecutiveIncreases
                // entries.
                if (diffCounts.Count == ConsecutiveIncreases)
                {
                    for (int i = 0; i < ConsecutiveIncreases; i++)
                    {
                        // The first entry is compared directly, and each later entry counts when
                        // the previous entry minus it reaches the limit. Example:
                        // MaxSingleIncrease 10, ConsecutiveIncreases 3 and entries [50, 35, 20]
                        // give 50 ≥ 10, 50 − 35 = 15 and 35 − 20 = 15, so count is 3 and the
                        // result is 1.
                        if ((i == 0 && diffCounts[i] >= MaxSingleIncrease) || (i > 0 && (diffCounts[i - 1] - diffCounts[i]) >= MaxSingleIncrease))
                        {
                            count++;
                        }
                    }
                }
                // When ConsecutiveIncreases is zero or negative, count stays 0, this test already
                // holds and the result is 1, provided the helper returns a list.
                if (count >= ConsecutiveIncreases)
                {
                    isConsecutiveIncreases = 1;
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseError, dbException);
            }
            return isConsecutiveIncreases;
        }

        /// <summary>
        /// Lists the id of every document type that has custom zoom settings. Only Id is filled;
        /// name and version are left unset.
        /// </summary>
        public DocumentTypeIdentityCollection GetDocumentTypesWithCustomZoom()
        {
            DocumentTypeIdentityCollection documentTypesWithCustomZoom = new DocumentTypeIdentityCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                string commandText = @"SELECT DOC_TYPE_ID FROM DOC_TYPE_CUSTOM_ZOOM ";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                var reader = databaseAccessor.ExecuteReader(dbCommand);
                using (reader)
                {
                    while (reader.Read())
                    {
                        DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity();
                        documentTypeIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        documentTypesWithCustomZoom.Add(documentTypeIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseError, dbException);
            }
            return documentTypesWithCustomZoom;
        }

        /// <summary>
        /// Searches the document types that have custom zoom settings and are visible to the
        /// filter's resource, either directly or through its groups. Each hit becomes a search
        /// result described as "group - type". Resource must be set, because its Id is read
        /// unconditionally.
        /// </summary>
        public SearchArtifactsResultCollection SearchDocumentTypesWithCustomZoom(DocumentGroupFilter documentGroupFilter)
        {
            ArgumentValidator.ValidateForNotNull("documentGroupFilter", documentGroupFilter);
            bool isCategoryFilterExists = false;
            SearchArtifactsResultCollection searchArtifactsResultCollection = new SearchArtifactsResultCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                StringBuilder commandText = new StringBuilder();
                // A document type with an empty or null name is reported under the localised root
                // name supplied as @RootDocumentType. This happens inside the subquery so that the
                // outer LIKE can also match that substituted name.
                commandText.Append(@"SELECT DISTINCT DOC_TYPE_ID, DOCTYPENAME, VERSION, DOCUMENTGROUP_NAME FROM (SELECT CZ.DOC_TYPE_ID, CASE WHEN CDT.NAME = '' OR CDT.NAME IS NULL THEN ");
                commandText.Append("@RootDocumentType");
                // Only the latest version of each document group is kept, and the document type
                // must carry the same version. Access is granted through CATEGORY_ACCESS rows for
                // the resource or any group it belongs to. ACCESS_TOKEN is joined by comma and
                // constrained in the WHERE appended below.
                commandText.Append(@" ELSE CDT.NAME END AS DOCTYPENAME , CDT.VERSION, CO.NAME AS DOCUMENTGROUP_NAME FROM DOC_TYPE_CUSTOM_ZOOM CZ 
                                            JOIN CAPTURE_DOCUMENT_TYPE CDT ON CZ.DOC_TYPE_ID = CDT.ID 
                                            JOIN CAPTURE_OBJECT CO on CO.ID = CDT.DOCUMENT_GROUP_ID AND CO.VERSION = CDT.VERSION
                                            LEFT JOIN CATEGORY_ACCESS ON CO.CATEGORY_ID = CATEGORY_ACCESS.CATEGORY_ID, ACCESS_TOKEN
                                            WHERE  CO.VERSION = (SELECT MAX(VERSION) FROM CAPTURE_OBJECT CO2 WHERE CO.ID = CO2.ID)
                                            AND(OBJECT_TYPE = @ObjectTypeDocGroup OR OBJECT_TYPE = @ObjectTypeShared)
                                        AND(
                                                CATEGORY_ACCESS.RESOURCE_ID = @ResourceId

                                                OR CATEGORY_ACCESS.RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId)
                                            )");
                // The category filter is added only for a non-empty category id that differs from
                // this fixed id; otherwise every category is searched. isCategoryFilterExists
                // keeps the parameter below in step with the text.
                if ((documentGroupFilter.Category != null) && !string.IsNullOrEmpty(documentGroupFilter.Category.Id) && documentGroupFilter.Category.Id != "DF6F07856D1D47BBB68F35901162EAD1")
                {
                    commandText.Append(" AND CO.CATEGORY_ID = @CategoryId ");
                    isCategoryFilterExists = true;
                }
                // This closes the subquery, so it must be appended after the optional category
                // condition. Token and category rows can match several times, and DISTINCT in the
                // outer SELECT removes the duplicate rows this produces.
                commandText.Append(@" AND CO.ID = ACCESS_TOKEN.OWNER_ID AND CO.VERSION = ACCESS_TOKEN.VERSION 
                                    AND ACCESS_TOKEN.ACCESS_TYPE = @AccessType AND (ACCESS_TOKEN.RESOURCE_ID = @ResourceId 
                                    OR ACCESS_TOKEN.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId))) TEMP
                                    WHERE DOCTYPENAME LIKE @SearchText ");
                
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText.ToString());
                databaseAccessor.AddInParameter(dbCommand, "@RootDocumentType", DbType.String, Strings.GetString(StringName.DocumentTypeRootName));
                databaseAccessor.AddInParameter(dbCommand, "@ObjectTypeDocGroup", DbType.Int16, Convert.ToInt16(CaptureObjectType.DocumentGroup, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(dbCommand, "@ObjectTypeShared", DbType.Int16, Convert.ToInt16(CaptureObjectType.Shared, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentGroupFilter.Resource.Id));
                if (isCategoryFilterExists)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentGroupFilter.Category.Id));
                }
                // @AccessType 0 limits the join to access tokens of that type.
                databaseAccessor.AddInParameter(dbCommand, "@AccessType", DbType.Int16, 0);
                // A null SearchText becomes "%%", which matches every non-null name.
                databaseAccessor.AddInParameter(dbCommand, "@SearchText", DbType.String, "%" + documentGroupFilter.SearchText + "%");
                var reader = databaseAccessor.ExecuteReader(dbCommand);

                using (reader)
                {
                    while (reader.Read())
                    {
                        // Columns are read by position: 0 id, 1 name, 2 version, 3 group name. The
                        // id and version are copied into both the result and its
                        // DocumentTypeIdentity.
                        string id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        double version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        string documentTypeName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        string documentGroupName = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        SearchArtifactsResult searchArtifactsResult = new SearchArtifactsResult();

                        searchArtifactsResult.Id = id;
                        searchArtifactsResult.Name = documentTypeName;
                        searchArtifactsResult.Version = version;
                        searchArtifactsResult.DocumentTypeIdentity = new DocumentTypeIdentity() { Id = id, Name = documentTypeName, Version = version };
                        searchArtifactsResult.SearchItemType = SearchItemType.CaptureDocumentType;
                        // For example, group "Invoices" and type "Header" give the description
                        // "Invoices - Header".
                        string description = documentGroupName + " - " + documentTypeName;
                        searchArtifactsResult.Description = description;

                        searchArtifactsResultCollection.Add(searchArtifactsResult);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseError, dbException);
            }
            return searchArtifactsResultCollection;
        }

        /// <summary>
        /// Loads one worker task by id, or returns null when no row matches. NOLOCK reads the row
        /// without taking shared locks, so uncommitted changes can be seen.
        /// </summary>
        public DalsaTix.Core.Model.Server.WorkerTask GetWorkerTask(string taskId)
        {

            WorkerTask task = null;
            try
            {
                string commandText = @"SELECT STATUS, TASK_TYPE, NAME, DUE_DATE_TIME, TAKEN_DATE_TIME, CREATED_DATE_TIME FROM WORKER_TASK (NOLOCK) WHERE ID = @TaskId";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(dbCommand, "@TaskId", DbType.Binary, BinaryConverter.ConvertStringToByte(taskId));
                var reader = databaseAccessor.ExecuteReader(dbCommand);
                using (reader)
                {
                    if (reader.Read())
                    {
                        task = new WorkerTask();
                        short status = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        task.Status = (Core.Model.Enumerations.WorkerTaskStatus)status;
                        short taskType = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        task.TaskType = (Core.Model.Enumerations.WorkerTaskType)taskType;
                        task.Identity = new Core.Model.Server.WorkerTaskIdentity();
                        task.Identity.Id = taskId;
                        task.Identity.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        task.DueDateTime = Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // TAKEN_DATE_TIME may be null for a task that has not been taken, and then
                        // TakenDateTime keeps its default value. The other date columns are
                        // converted without a null check.
                        if (!reader.IsDBNull(4))
                        {
                            task.TakenDateTime = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }
                        task.CreatedDateTime = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);

                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseError, dbException);
            }
            return task;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage
            ("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="0",
                Justification="ok")]
        public double GetLatestLocalisationVersion(LocalisationIdentity identity)
        {
            double latestVersion = 0;
            try
            {
                string commandText = @"SELECT MAX(VERSION) FROM UI_LOCALISATION WHERE OWNER_ID = @OwnerId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText.ToString());
                databaseAccessor.AddInParameter(dbCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));

                var reader = databaseAccessor.ExecuteReader(dbCommand);
                using (reader)
                {
                    // MAX always yields one row, which holds NULL when no versions exist; the
                    // IsDBNull check then leaves the result at 0.
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                            latestVersion = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseError, dbException);
            }
            return latestVersion;
        }
    }
}
