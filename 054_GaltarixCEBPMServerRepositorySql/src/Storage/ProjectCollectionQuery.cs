/*
 * Reads capture project rows from the main database with SQL built piece by piece and turns them
 * into identity or info collections. Each method opens a DatabaseAccessor on
 * MainDBConnectionString, appends SQL fragments to a StringBuilder, binds parameters and applies
 * the configured command timeout. Reader columns are then mapped by ordinal, so the SELECT order
 * and the ordinals must change together. The per-project XML in PROJECT_DATA_XML is deserialized
 * to ProjectInfo to read flags that have no column of their own. LoadAllAvailableProjectInfos also
 * derives read-only state from ACCESS_TOKEN rows and, for a querying resource, asks AccessToken a
 * second time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Extension;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    internal class ProjectCollectionQuery : BaseRepository
    {
        /// <summary>
        /// Returns the projects taking part in online learning. These are the highest released
        /// version of each object that has a mapping row with a folder id and whose XML has
        /// IsOnlineLearningEnabled set.
        /// </summary>
        public ProjectIdentityCollection GetProjectsForOnlineLearningTask()
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                StringBuilder sb =
                    new StringBuilder(
                        @" SELECT
                                   O.[ID]
                                  ,O.[VERSION]
                                  ,O.[NAME]
                                  ,P.[PROJECT_DATA_XML]
                                FROM
                                    CAPTURE_OBJECT O ");
                sb.Append(
                    @" INNER JOIN 
                                    CAPTURE_PROJECT P 
                                ON 
                                    O.ID = P.ID
                                    AND O.VERSION = P.VERSION ");

                // The derived table picks, for each ID, the highest VERSION among rows with
                // released status. Joining on both ID and VERSION keeps only that version, so an
                // object whose newest version is not released still appears with its last released
                // one. For example, version 1 released and version 2 not released yields version
                // 1.
                sb.Append(
                    @" INNER JOIN (
                                        SELECT ID, MAX(VERSION) as VERSION FROM CAPTURE_OBJECT WHERE STATUS = @ReleasedStatus GROUP BY ID
                                        ) o2 
                                    ON O.ID = o2.ID AND O.VERSION = o2.VERSION");

                // The inner join drops objects that have no mapping row. The mapping is matched on
                // the object ID only, not on the version.
                sb.Append(
                    @" INNER JOIN 
                                    CAPTURE_ONLINE_LEARNING_MAPPING L 
                                ON 
                                    O.ID = L.CAPTURE_OBJECT_ID ");

                sb.Append(
                    @" WHERE
                                    L.[ONLINE_LEARNING_FOLDER_ID] IS NOT NULL ");

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sb.ToString());
                sqlCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                databaseAccessor.AddInParameter(sqlCommand, "@ReleasedStatus", DbType.Int16, (short)CaptureItemStatus.Released);
                ProjectIdentityCollection projectCollection = new ProjectIdentityCollection();

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (dataReader.Read())
                    {
                        // A row without project XML cannot be checked for the online learning
                        // flag, so it is skipped.
                        if (dataReader.IsDBNull(3))
                        {
                            // ignore
                        }
                        else
                        {
                            string projectDataXml = dataReader.GetColumnValue(3).ToString();
                            // Only the deserialized flag is used here; the identity fields come
                            // from the reader columns.
                            var projectInfo = projectDataXml.ConvertFromXml<ProjectInfo>();
                            if (projectInfo.IsOnlineLearningEnabled)
                            {
                                ProjectIdentity projectIdentity = new ProjectIdentity
                                {
                                    Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0)),
                                    Version = dataReader.GetColumnDoubleValue(1, 3),
                                    Name = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture)
                                };
                                projectCollection.Add(projectIdentity);
                            }
                        }
                    }
                }

                return projectCollection;
            }
            catch (DbException ex)
            {
                // Only DbException is wrapped here; exceptions of other types pass through
                // unchanged.
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseAccessFailed, ex);
            }
        }

        /// <summary>
        /// Builds ProjectInfo for the newest version of each non-folder capture object. When the
        /// querying resource has an Id, only write tokens held by that resource or its groups
        /// count. In that case only objects in categories that the resource or its groups can
        /// access are returned. With a null resource or an empty Id, every write token counts and
        /// no category filter is applied.
        /// </summary>
        public ProjectInfoCollection LoadAllAvailableProjectInfos(ResourceIdentity queryingResource)
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

                StringBuilder sb = new StringBuilder(
                                     @" SELECT
                                   O.[ID]
                                  ,O.[VERSION]
                                  ,O.[NAME]
                                  ,O.[DESCRIPTION]
                                  ,O.[STATUS]
                                  ,O.[CATEGORY_ID]
                                  ,O.[OBJECT_TYPE]
                                  ,O.[LAST_MODIFIED_DATE]
                                  ,O.[LAST_MODIFIED_USER]
                                  ,O.[LOCKED_BY_USER]
                                  ,O.[LOCKED_BY_MODULE]
                                  ,P.[LAST_MODIFIED_FOLDER]
                                  ,P.[IS_SIMPLE_PROJECT]
                                  ,P.[PROJECT_DATA_XML]
                                  ,L.[ONLINE_LEARNING_FOLDER_ID] ");
                // MAX_PERMISSION comes from the OUTER APPLY below and is read back as column 15.
                sb.Append(
                    @", AT.MAX_PERMISSION
                                FROM
                                    CAPTURE_OBJECT O ");
                sb.Append(
                    @" JOIN 
                                    CAPTURE_PROJECT P 
                                ON 
                                    O.ID = P.ID
                                    AND O.VERSION = P.VERSION ");
                // The left join keeps projects that have no online learning mapping; for those,
                // the folder id column is NULL.
                sb.Append(
                    @" LEFT JOIN 
                                    CAPTURE_ONLINE_LEARNING_MAPPING L 
                                ON 
                                    O.ID = L.CAPTURE_OBJECT_ID ");

                // OUTER APPLY yields one value per object: the highest PERMISSION_TYPE among write
                // tokens for that exact ID and version. It yields NULL when no token matches.
                sb.Append(@" OUTER APPLY (SELECT MAX(PERMISSION_TYPE) AS MAX_PERMISSION FROM ACCESS_TOKEN AT WHERE O.ID = AT.OWNER_ID AND O.VERSION = AT.VERSION AND AT.ACCESS_TYPE = @AccessType ");

                // The same null/empty test guards the token filter, the category filter and the
                // @ResourceID parameter. The parameter is therefore bound only when the SQL refers
                // to it.
                if (queryingResource != null && !string.IsNullOrEmpty(queryingResource.Id))
                {
                    sb.Append(@" AND (AT.RESOURCE_ID = @ResourceID OR AT.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID))");
                }

                // Closes the OUTER APPLY subquery, whether or not the resource filter was
                // appended.
                sb.Append(@") AS AT ");

                // The correlated subquery keeps only the highest version of each ID, whatever its
                // status. This differs from the released-only choice in
                // GetProjectsForOnlineLearningTask.
                sb.Append(
                    @" WHERE
                                    O.OBJECT_TYPE <> @CaptureFolderType
                                    AND O.[VERSION] = (SELECT MAX(VERSION) FROM  CAPTURE_OBJECT O2 WHERE O.ID = O2.ID) ");

                if (queryingResource != null && !string.IsNullOrEmpty(queryingResource.Id))
                {
                    sb.Append(@" AND O.CATEGORY_ID IN (
                            SELECT DISTINCT CATEGORY_ID FROM CATEGORY_ACCESS 
                                WHERE CATEGORY_ACCESS.RESOURCE_ID = @ResourceID
                                OR CATEGORY_ACCESS.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID))");
                }

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sb.ToString());
                sqlCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                databaseAccessor.AddInParameter(sqlCommand, "@CaptureFolderType", DbType.Int16, (short)CaptureObjectType.Folder);
                databaseAccessor.AddInParameter(sqlCommand, "@AccessType", DbType.Int16, (short)AccessType.Write);

                if (queryingResource != null && !string.IsNullOrEmpty(queryingResource.Id))
                {
                    // The resource id string is turned back into bytes so it can be compared with
                    // the binary RESOURCE_ID and MEMBER_RESOURCE_ID columns.
                    databaseAccessor.AddInParameter(sqlCommand, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(queryingResource.Id));
                }

                ProjectInfoCollection projectCollection = new ProjectInfoCollection();

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (dataReader.Read())
                    {
                        // Columns 0 to 8 are read without NULL checks; from column 9 on, nullable
                        // columns are tested before they are read.
                        ProjectInfo projectInfo = new ProjectInfo
                        {
                            Identity = new ProjectIdentity
                            {
                                Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0)),
                                Version = dataReader.GetColumnDoubleValue(1, 3),
                                Name = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture)
                            },
                            Description = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture),
                            Status = (CaptureItemStatus)Convert.ToInt16(dataReader.GetColumnValue(4)),
                            Category = { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5)) },
                            ProjectType = (ProjectType)Convert.ToInt16(dataReader.GetColumnValue(6)),
                            LastModifiedProjectFile = Convert.ToDateTime(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture),
                            LastModifiedUser = new ResourceIdentity
                            {
                                Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(8))
                            }
                        };
                        // LockedByModule is read only when LOCKED_BY_USER is not NULL; otherwise
                        // both lock fields keep their defaults.
                        if (!dataReader.IsDBNull(9))
                        {
                            projectInfo.LockedBy = new ResourceIdentity
                            {
                                Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(9))
                            };
                            projectInfo.LockedByModule = (TransConfModule)Convert.ToInt16(dataReader.GetColumnValue(10));
                        }

                        if (!dataReader.IsDBNull(11))
                        {
                            projectInfo.LastModifiedProjectFolderZip = Convert.ToDateTime(dataReader.GetColumnValue(11), CultureInfo.InvariantCulture);
                        }

                        // The stored value is a string that Hasher checks against the project id
                        // and version. A NULL or non-matching value makes IsSimpleProject false.
                        projectInfo.IsSimpleProject = !dataReader.IsDBNull(12) && Hasher.VerifySimpleProjectHash(
                                                          projectInfo.Identity.Id,
                                                          projectInfo.Identity.Version,
                                                          (string)dataReader.GetColumnValue(12));

                        // Only four settings are copied from the XML; the rest of the deserialized
                        // object is discarded. Identity, status and the other fields keep the
                        // values read from the columns.
                        if (!dataReader.IsDBNull(13))
                        {
                            string projectDataXml = dataReader.GetColumnValue(13).ToString();
                            var loadedProjectInfo = projectDataXml.ConvertFromXml<ProjectInfo>();
                            projectInfo.UsedLicenseFeatures = loadedProjectInfo.UsedLicenseFeatures;
                            projectInfo.IsOnlineLearningEnabled = loadedProjectInfo.IsOnlineLearningEnabled;
                            projectInfo.IsSeparationEnabled = loadedProjectInfo.IsSeparationEnabled;
                            projectInfo.GenerativeAIClassificationType = loadedProjectInfo.GenerativeAIClassificationType;
                        }

                        if (!dataReader.IsDBNull(14))
                        {
                            projectInfo.OnlineLearningFolderId = Convert.ToString(dataReader.GetColumnValue(14), CultureInfo.InvariantCulture);
                        }

                        // A NULL MAX_PERMISSION means no matching write token, and such a project
                        // is never added. A None permission is also left out, so only projects
                        // with some write-type token come back.
                        if (!dataReader.IsDBNull(15))
                        {
                            PermissionType permissionType = (PermissionType)Convert.ToInt16(dataReader.GetColumnValue(15));
                            // IsReadOnly is true for every permission except Promote, Full and
                            // OnlineLearning.
                            projectInfo.IsReadOnly = !AccessToken.IsWriteAllowed(permissionType);
                            projectInfo.IsLimitedToOnlineLearning = permissionType == PermissionType.OnlineLearning;

                            if (permissionType != PermissionType.None)
                            {
                                projectCollection.Add(projectInfo);
                            }
                        }
                    }
                }

                // For a querying resource, projects that came back read-only or limited to online
                // learning are asked about again through the security repository, using the
                // project id and version. Its answer replaces both flags. Projects that are
                // already writable are not rechecked.
                if (queryingResource != null && !string.IsNullOrEmpty(queryingResource.Id))
                {
                    foreach (ProjectInfo projInfo in projectCollection)
                    {
                        if (projInfo.IsReadOnly || projInfo.IsLimitedToOnlineLearning)
                        {
                            PermissionType permissionType = AccessToken.GetResourcePermissionType(queryingResource, AccessType.Write, projInfo.Identity.Id, projInfo.Identity.Version);
                            projInfo.IsReadOnly = !AccessToken.IsWriteAllowed(permissionType);
                            projInfo.IsLimitedToOnlineLearning = permissionType == PermissionType.OnlineLearning;
                        }
                    }
                }

                return projectCollection;
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseAccessFailed, ex);
            }
        }

        /// <summary>
        /// Counts the projects whose newest version records a generative AI classification type
        /// other than 'GenerativeAIClsNotUsed'.
        /// </summary>
        public int GetProjectsCountWithGenerativeAiClassificationEnabled()
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);
                StringBuilder sb = new StringBuilder(
                     @"
                                     WITH RankedProjects AS 
                                    (
                                        SELECT 
                                            ID,  
                                            VERSION,  
                                            PROJECT_DATA_XML,  
                                            ROW_NUMBER() OVER (PARTITION BY ID ORDER BY VERSION DESC) AS ROWNUMBER  
                                        FROM   
                                            CAPTURE_PROJECT
                                    )");

                // ROW_NUMBER over each ID, ordered by VERSION descending, gives 1 to the newest
                // version. Versions 1, 2 and 3 are numbered 3, 2 and 1, so only version 3 is
                // tested. If the element is missing from the XML, value() returns NULL, the <>
                // test is unknown and the project is not counted.
                sb.Append(
                    @"
                                    SELECT 
                                        COUNT(ID)  
                                    FROM 
                                        RankedProjects
                                    WHERE 
                                        ROWNUMBER = 1 
                                        AND PROJECT_DATA_XML.value('(/ProjectInfo/GenerativeAIClassificationType/text())[1]', 'NVARCHAR(50)') <> 'GenerativeAIClsNotUsed';");
                var sqlCommand = databaseAccessor.GetSqlStringCommand(sb.ToString());
                sqlCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                // ExecuteScalar returns the single COUNT value, which is converted to int.
                return Convert.ToInt32(databaseAccessor.ExecuteScalar(sqlCommand), CultureInfo.InvariantCulture);
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseAccessFailed, ex);
            }
        }
    }
}
