/*
 * Writes one project version as a pair of rows, CAPTURE_OBJECT and CAPTURE_PROJECT, in a single
 * SQL batch, after first writing its access tokens. Insert and InsertAndCopyPreviousFolderZip both
 * go through InsertVersion and share InsertObjectStatement; they differ only in where the folder
 * archive comes from. Update rewrites the latest stored version in place under the new version
 * number. Execute builds the command, binds every project value through AddProjectParameters and
 * treats any total row count other than two as a failed write.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Extension;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    /// <summary>
    /// Writes the CAPTURE_OBJECT and CAPTURE_PROJECT rows of a project version and its access
    /// tokens. The comments of the object are those of its document group.
    /// </summary>
    internal class ProjectDatabaseWriter : BaseRepository
    {
        /// <summary>
        /// Put in front of the CAPTURE_PROJECT statement of either insert, so both rows come from
        /// one command with one row count.
        /// </summary>
        private const string InsertObjectStatement = @"INSERT INTO CAPTURE_OBJECT (
                                    [ID], [VERSION], [NAME], [DESCRIPTION], [STATUS], [OBJECT_TYPE], [CATEGORY_ID],
                                    [LAST_MODIFIED_DATE], [LAST_MODIFIED_USER], [LOCKED_BY_USER], [LOCKED_BY_MODULE], [COMMENTS] )
                                VALUES (
                                    @ProjectId, @ProjectVersion, @Name, @Description, @Status, @ObjectType, @CategoryId,
                                    @LastModified, @LastUserId, @LockedByUser, @LockedByModule, @Comments );";

        private readonly ProjectDefinition _projectDefinition;
        private readonly Stream _projectFolderZip;
        private readonly DocumentGroup _documentGroup;
        private readonly ClassificationGroup _classificationGroup;
        /// <summary>
        /// Handed to AccessToken before the rows are written, both on insert and on update.
        /// </summary>
        private readonly ResourceAccessCollection _accessTokens;
        private readonly bool _createDefaultAccess;

        public ProjectDatabaseWriter(ProjectDefinition projectDefinition, Stream projectFolderZip, DocumentGroup documentGroup, ClassificationGroup classificationGroup, ResourceAccessCollection accessTokens, bool createDefaultAccess)
        {
            _projectDefinition = projectDefinition;
            _projectFolderZip = projectFolderZip;
            _documentGroup = documentGroup;
            _classificationGroup = classificationGroup;
            _accessTokens = accessTokens;
            _createDefaultAccess = createDefaultAccess;
        }

        /// <summary>
        /// Id, version and name are bound from _projectDefinition.Identity; the other columns come
        /// from Info.
        /// </summary>
        private ProjectInfo Info => _projectDefinition.Info;

        /// <summary>
        /// A new version with the given folder archive (none when no stream is given).
        /// </summary>
        public void Insert()
        {
            // true: the folder archive and its date are bound from the stream.
            InsertVersion(@"INSERT INTO CAPTURE_PROJECT (
                                    [ID], [VERSION], [PROJECT_FILE], [PROJECT_FOLDER_ZIP], [LAST_MODIFIED_FOLDER], [IS_SIMPLE_PROJECT], [PROJECT_DATA_XML] )
                                VALUES (
                                    @ProjectId, @ProjectVersion, @ProjectFile, @FolderZip, @LastModifiedFolder, @IsSimpleProject, @DataXml );",
                true);
        }

        /// <summary>
        /// A new version that keeps the folder archive of the latest stored version.
        /// </summary>
        public void InsertAndCopyPreviousFolderZip()
        {
            // When no version of the project is stored yet, the SELECT gives no row, so only
            // CAPTURE_OBJECT gets a row, the count is 1 and Execute throws.
            InsertVersion(@"INSERT INTO CAPTURE_PROJECT (
                                    [ID], [VERSION], [PROJECT_FILE], [PROJECT_FOLDER_ZIP], [LAST_MODIFIED_FOLDER], [IS_SIMPLE_PROJECT], [PROJECT_DATA_XML] )
                                SELECT TOP 1
                                    @ProjectId, @ProjectVersion, @ProjectFile, P.[PROJECT_FOLDER_ZIP], P.[LAST_MODIFIED_FOLDER], @IsSimpleProject, @DataXml
                                FROM CAPTURE_PROJECT P
                                WHERE P.[ID] = @ProjectId
                                ORDER BY P.[VERSION] DESC;",
                false);
        }

        /// <summary>
        /// Moves the latest stored version to the project's version; the folder archive is replaced
        /// only when a stream is given. Another user's lock makes the update fail.
        /// </summary>
        public void Update()
        {
            // Read before anything changes; the access token update and both UPDATE statements are
            // keyed to this version.
            var previousVersion = new CaptureObjectSearch().GetMaxVersion(_projectDefinition.Identity.Id);
            AccessToken.UpdateAccessTokens(_projectDefinition.Identity.Id, _projectDefinition.Identity.Version, _accessTokens, previousVersion, _createDefaultAccess);

            // Without a stream, the stored archive and its date keep their values.
            string folderColumns = _projectFolderZip == null ? string.Empty : @", [PROJECT_FOLDER_ZIP] = @FolderZip, [LAST_MODIFIED_FOLDER] = @LastModifiedFolder";
            // The lock condition sits only on the CAPTURE_OBJECT update. For example, if another
            // user holds the lock, that statement matches 0 rows while the CAPTURE_PROJECT one
            // matches 1, so the total is 1 and Execute throws.
            string sql = @"UPDATE CAPTURE_OBJECT SET
                                    [VERSION] = @ProjectVersion, [NAME] = @Name, [DESCRIPTION] = @Description, [STATUS] = @Status,
                                    [OBJECT_TYPE] = @ObjectType, [CATEGORY_ID] = @CategoryId, [LAST_MODIFIED_DATE] = @LastModified,
                                    [LAST_MODIFIED_USER] = @LastUserId, [LOCKED_BY_USER] = @LockedByUser, [LOCKED_BY_MODULE] = @LockedByModule,
                                    [COMMENTS] = @Comments
                                WHERE [ID] = @ProjectId AND [VERSION] = @PreviousVersion
                                    AND ([LOCKED_BY_USER] = @LockedByUser OR [LOCKED_BY_USER] IS NULL);

                                UPDATE CAPTURE_PROJECT SET
                                    [VERSION] = @ProjectVersion, [PROJECT_FILE] = @ProjectFile, [IS_SIMPLE_PROJECT] = @IsSimpleProject,
                                    [PROJECT_DATA_XML] = @DataXml" + folderColumns + @"
                                WHERE [ID] = @ProjectId AND [VERSION] = @PreviousVersion;";

            // true binds @FolderZip and @LastModifiedFolder even when folderColumns is empty; in
            // that case the SQL does not refer to them.
            Execute(sql, true, command => command.Item1.AddInParameter(command.Item2, "@PreviousVersion", DbType.Decimal, previousVersion));
        }

        private void InsertVersion(string projectStatement, bool withFolderZip)
        {
            // The tokens are written before the rows.
            AccessToken.AddAccessTokens(_projectDefinition.Identity.Id, _projectDefinition.Identity.Version, _accessTokens, _createDefaultAccess);
            Execute(InsertObjectStatement + projectStatement, withFolderZip, null);
        }

        private void Execute(string sql, bool withFolderZip, Action<Tuple<DatabaseAccessor, DatabaseCommand>> addParameters)
        {
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
                command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                AddProjectParameters(databaseAccessor, command, withFolderZip);
                addParameters?.Invoke(Tuple.Create(databaseAccessor, command));

                // One row in each of the two tables.
                if (databaseAccessor.ExecuteNonQuery(command) != 2)
                {
                    // Raised inside the try but is not a DbException, so it leaves unwrapped.
                    throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.TransConf_DBRowInsertionFailed, null);
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped; other exceptions pass through unchanged.
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.TransConf_RepositoryOperationFailed, dbException);
            }
        }

        private void AddProjectParameters(DatabaseAccessor databaseAccessor, DatabaseCommand command, bool withFolderZip)
        {
            var identity = _projectDefinition.Identity;
            // The id string is converted to bytes for the binary ID columns.
            databaseAccessor.AddInParameter(command, "@ProjectId", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
            databaseAccessor.AddInParameter(command, "@ProjectVersion", DbType.Decimal, identity.Version);
            databaseAccessor.AddInParameter(command, "@Name", DbType.String, identity.Name);
            databaseAccessor.AddInParameter(command, "@Description", DbType.String, Info.Description);
            databaseAccessor.AddInParameter(command, "@Status", DbType.Int16, (short)Info.Status);
            databaseAccessor.AddInParameter(command, "@ObjectType", DbType.Int16, (short)GetObjectType(Info.ProjectType));
            databaseAccessor.AddInParameter(command, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(Info.Category.Id));
            databaseAccessor.AddInParameter(command, "@LastModified", DbType.DateTime, Info.LastModifiedProjectFile);
            databaseAccessor.AddInParameter(command, "@LastUserId", DbType.Binary, Info.LastModifiedUser == null ? null : BinaryConverter.ConvertStringToByte(Info.LastModifiedUser.Id));
            // Update compares LOCKED_BY_USER with this value. When Info has no LockedBy it is
            // NULL, the equality never holds, and only a row that is unlocked can be updated.
            databaseAccessor.AddInParameter(command, "@LockedByUser", DbType.Binary, Info.LockedBy == null ? null : BinaryConverter.ConvertStringToByte(Info.LockedBy.Id));
            databaseAccessor.AddInParameter(command, "@LockedByModule", DbType.Int16, (short)Info.LockedByModule);
            // Comments come from the document group; with no document group the column is NULL.
            databaseAccessor.AddInParameter(command, "@Comments", DbType.String, _documentGroup?.Comments);
            databaseAccessor.AddInParameter(command, "@ProjectFile", DbType.Binary, _projectDefinition.ProjectFile);
            // A simple project stores a hash of id and version instead of a flag, and any other
            // project stores NULL. The hash is computed from the version being written, so Update
            // stores one that matches the new version.
            databaseAccessor.AddInParameter(command, "@IsSimpleProject", DbType.String, Info.IsSimpleProject ? Hasher.GetSimpleProjectHash(identity.Id, identity.Version) : null);
            databaseAccessor.AddInParameter(command, "@DataXml", DbType.Xml, XmlConverter.ConvertToXml(Info));
            if (withFolderZip)
            {
                // The stream is read while parameters are bound, before the command runs.
                databaseAccessor.AddInParameter(command, "@FolderZip", DbType.Binary, Converter.GetByteFromStream(_projectFolderZip));
                // NULL when no stream is given, so LAST_MODIFIED_FOLDER holds a date only when an
                // archive was given.
                databaseAccessor.AddInParameter(command, "@LastModifiedFolder", DbType.DateTime, _projectFolderZip == null ? (object)null : Info.LastModifiedProjectFolderZip);
            }
        }

        /// <summary>
        /// Same mapping as the import results: Classification to ClassificationGroup, Extraction to
        /// DocumentGroup, any other type to Shared.
        /// </summary>
        private static CaptureObjectType GetObjectType(ProjectType projectType)
        {
            switch (projectType)
            {
                case ProjectType.Classification:
                    return CaptureObjectType.ClassificationGroup;
                case ProjectType.Extraction:
                    return CaptureObjectType.DocumentGroup;
                default:
                    return CaptureObjectType.Shared;
            }
        }
    }
}
