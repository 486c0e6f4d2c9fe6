/*
 * Persists a folder type and its links to child folder types through four independent operations,
 * each with its own command. Inserting writes one CAPTURE_OBJECT row and one CAPTURE_FOLDER_TYPE
 * row in one command and expects 2 affected rows. Updating looks up the highest stored version and
 * moves both rows from that version to the folder type's current version. Both of these first pass
 * the access tokens to AccessToken. The member methods add or remove CAPTURE_FOLDER_TYPE_MEMBERS
 * rows for this root with one statement each, and require the affected count to equal the input
 * count. A DbException raised inside their try blocks is rethrown as a system exception.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using DalsaTix.Common.Utilities;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Extension;
using DalsaTix.Common.Database;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    /// <summary>
    /// This class is creating the db record.
    /// We have to do it separately from filling out the FolderType object, because FolderType
    /// object need to return version, and we get its after the database insert.
    /// </summary>
    internal class FolderTypeDatabaseWriter : BaseRepository
    {
        /// <summary>
        /// The folder type whose id, version and fields fill every command; the member methods use
        /// it as the root of the link rows.
        /// </summary>
        private readonly FolderType _rootFolderType;
        /// <summary>
        /// Passed unchanged to AccessToken when adding or updating the access tokens.
        /// </summary>
        private readonly bool _createDefaultAccess;

        public FolderTypeDatabaseWriter(FolderType rootFolderType, bool createDefaultAccess)
        {
            this._rootFolderType = rootFolderType;
            _createDefaultAccess = createDefaultAccess;
        }

        /// <summary>
        /// The access-token call runs before and outside the try block, so a DbException thrown by
        /// it is not wrapped into the system exception used below.
        /// </summary>
        internal void InsertRootFolderType()
        {
            AccessToken.AddAccessTokens(_rootFolderType.Identity.Id, _rootFolderType.Identity.Version, _rootFolderType.ResourceAccessTokens, _createDefaultAccess);

            try
            {
                DatabaseAccessor DBA = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

                StringBuilder sbSQL = new StringBuilder(
                                    @"
                                INSERT INTO  CAPTURE_OBJECT (
                                                            [ID] 
                                                        , [VERSION]
                                                        , [NAME]
                                                        , [DESCRIPTION]
                                                        , [STATUS]
                                                        , [OBJECT_TYPE]
                                                        , [CATEGORY_ID]
                                                        , [LAST_MODIFIED_DATE]
                                                        , [LAST_MODIFIED_USER]
                                                        , [LOCKED_BY_USER]
                                                        , [LOCKED_BY_MODULE]
                                                        , [COMMENTS] )
                                                VALUES (
                                                                    @FolderTypeId
                                                                , @FolderTypeVersion
                                                                , @FolderTypeName
                                                                , @Description
                                                                , @Status
                                                                , @ObjectTypeFolder
                                                                , @CategoryId
                                                                , @LastModified
                                                                , @LastUserId
                                                                , @LockedByUser
                                                                , @LockedByModule
                                                                , @Comments );

                                INSERT INTO CAPTURE_FOLDER_TYPE (
                                                            [ID]
                                                        , [VERSION]
                                                        , [DATA_XML])
                                            VALUES (
                                                                    @FolderTypeId
                                                                , @FolderTypeVersion
                                                                , @DataXml );"
                                );

                //Create cabinet and folder type objects.
                DatabaseCommand dbCommand = DBA.GetSqlStringCommand(sbSQL.ToString());
                // Both INSERT statements share @FolderTypeId and @FolderTypeVersion, so the two
                // rows always have the same id and version.
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                DBA.AddInParameter(dbCommand, "@FolderTypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(_rootFolderType.Identity.Id));
                DBA.AddInParameter(dbCommand, "@FolderTypeVersion", DbType.Decimal, _rootFolderType.Identity.Version);
                DBA.AddInParameter(dbCommand, "@FolderTypeName", DbType.String, _rootFolderType.Name);
                DBA.AddInParameter(dbCommand, "@Description", DbType.String, _rootFolderType.Description);
                DBA.AddInParameter(dbCommand, "@ObjectTypeFolder", DbType.Int16, CaptureObjectType.FolderType);
                DBA.AddInParameter(dbCommand, "@Status", DbType.Int16, _rootFolderType.Status);
                DBA.AddInParameter(dbCommand, "@DataXml", DbType.Xml, _rootFolderType.ConvertToXml());
                DBA.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(_rootFolderType.Category.Id));
                DBA.AddInParameter(dbCommand, "@LastModified", DbType.DateTime, _rootFolderType.LastModifiedDate);
                DBA.AddInParameter(dbCommand, "@LastUserId", DbType.Binary, BinaryConverter.ConvertStringToByte(_rootFolderType.LastModifiedUser.Id));
                // An unlocked folder type (LockedBy null) binds a null value, storing
                // LOCKED_BY_USER as NULL.
                DBA.AddInParameter(dbCommand, "@LockedByUser", DbType.Binary, _rootFolderType.LockedBy == null ? null : BinaryConverter.ConvertStringToByte(_rootFolderType.LockedBy.Id));
                DBA.AddInParameter(dbCommand, "@LockedByModule", DbType.Int16, (short)_rootFolderType.LockedByModule);
                DBA.AddInParameter(dbCommand, "@Comments", DbType.String, _rootFolderType.Comments);

                // Each of the two statements inserts one row, so 2 is the only accepted total; any
                // other count raises the user exception.
                if (DBA.ExecuteNonQuery(dbCommand) != 2)
                {
                    throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.TransConf_DBRowInsertionFailed, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.TransConf_RepositoryOperationFailed, dbException);
            }
        }

        /// <summary>
        /// Moves the stored rows from the highest existing version to the folder type's current
        /// version. For example, if stored version 3 is found and Identity.Version is 4, the
        /// CAPTURE_OBJECT row (id, 3) and the highest CAPTURE_FOLDER_TYPE row both become version
        /// 4. The access tokens receive both the old and the new version before the SQL runs.
        /// </summary>
        internal void UpdateRootFolderType()
        {
            // Do not rely on multi ping pong flag to get checked out object
            var previousVersion = new CaptureObjectSearch().GetMaxVersion(_rootFolderType.Identity.Id);

            AccessToken.UpdateAccessTokens(_rootFolderType.Identity.Id, _rootFolderType.Identity.Version, _rootFolderType.ResourceAccessTokens, previousVersion, _createDefaultAccess);

            try
            {
                DatabaseAccessor DBA = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

                StringBuilder sbSQL = new StringBuilder(
                                    @"UPDATE CAPTURE_OBJECT SET
                                              [VERSION] = @UpdatedVersion
                                            , [NAME] = @FolderTypeName
                                            , [DESCRIPTION] = @Description
                                            , [STATUS] = @Status
                                            , [OBJECT_TYPE] = @ObjectTypeFolder
                                            , [CATEGORY_ID] = @CategoryId
                                            , [LAST_MODIFIED_DATE] = @LastModified
                                            , [LAST_MODIFIED_USER] = @LastUserId
                                            , [LOCKED_BY_USER] = @LockedByUser
                                            , [LOCKED_BY_MODULE] = @LockedByModule
                                            , [COMMENTS] = @Comments
                                    WHERE 
                                                    ID = @RootFolderId
                                            AND VERSION = @PreviousVersion
                                            AND ([LOCKED_BY_USER] = @LockedByUser OR [LOCKED_BY_USER] IS NULL);

                                    UPDATE CAPTURE_FOLDER_TYPE SET
                                                [VERSION] = @UpdatedVersion
                                            , [DATA_XML] = @DataXml
                                    WHERE 
                                                    ID = @RootFolderId
                                            AND VERSION = ( SELECT MAX(VERSION) FROM CAPTURE_FOLDER_TYPE WHERE ID = @RootFolderId );");

                // The first UPDATE matches only when the row is unlocked or locked by the same
                // user; under standard SQL null comparison a null @LockedByUser matches only rows
                // whose LOCKED_BY_USER IS NULL. The second UPDATE selects its row by MAX(VERSION)
                // in CAPTURE_FOLDER_TYPE, not by @PreviousVersion.
                DatabaseCommand dbCommand = DBA.GetSqlStringCommand(sbSQL.ToString());
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                DBA.AddInParameter(dbCommand, "@RootFolderId", DbType.Binary, BinaryConverter.ConvertStringToByte(_rootFolderType.Identity.Id));
                DBA.AddInParameter(dbCommand, "@UpdatedVersion", DbType.Decimal, _rootFolderType.Identity.Version);
                // Value from GetMaxVersion above; it selects which CAPTURE_OBJECT row is updated.
                DBA.AddInParameter(dbCommand, "@PreviousVersion", DbType.Decimal, previousVersion);
                DBA.AddInParameter(dbCommand, "@FolderTypeName", DbType.String, _rootFolderType.Name);
                DBA.AddInParameter(dbCommand, "@Description", DbType.String, _rootFolderType.Description);
                DBA.AddInParameter(dbCommand, "@ObjectTypeFolder", DbType.Int16, (short)CaptureObjectType.FolderType);
                DBA.AddInParameter(dbCommand, "@Status", DbType.Int16, _rootFolderType.Status);
                DBA.AddInParameter(dbCommand, "@DataXml", DbType.Xml, _rootFolderType.ConvertToXml());
                DBA.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(_rootFolderType.Category.Id));
                DBA.AddInParameter(dbCommand, "@LastModified", DbType.DateTime, _rootFolderType.LastModifiedDate);
                DBA.AddInParameter(dbCommand, "@LastUserId", DbType.Binary, BinaryConverter.ConvertStringToByte(_rootFolderType.LastModifiedUser.Id));
                DBA.AddInParameter(dbCommand, "@LockedByUser", DbType.Binary, _rootFolderType.LockedBy == null ? null : BinaryConverter.ConvertStringToByte(_rootFolderType.LockedBy.Id));
                // Unlike the insert, the module is derived here: ViewEditor when a lock holder is
                // set, None otherwise; the object's own LockedByModule is not used.
                DBA.AddInParameter(dbCommand, "@LockedByModule", DbType.Int16, _rootFolderType.LockedBy == null ? TransConfModule.None : TransConfModule.ViewEditor);
                DBA.AddInParameter(dbCommand, "@Comments", DbType.String, _rootFolderType.Comments);

                // If the row is locked by another user, the first UPDATE matches nothing, the
                // total is 1 instead of 2, and the user exception is raised; the second UPDATE may
                // already have run by then.
                if (DBA.ExecuteNonQuery(dbCommand) != 2)
                {
                    throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.TransConf_DBRowUpdateFailed, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.TransConf_RepositoryOperationFailed, dbException);
            }
        }

        /// <summary>
        /// An empty collection returns without database access; a null one throws at the Count
        /// check. All rows share the root id and version parameters, and only the child id is bound
        /// per row. So the command binds two parameters plus one per child, in a single statement
        /// with no chunking.
        /// </summary>
        internal void InsertFolderTypeMembers(FolderTypeCollection childFolderTypes)
        {
            if (childFolderTypes.Count == 0)
            {
                return;
            }

            try
            {
                DatabaseAccessor DBA = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

                StringBuilder sbSQL = new StringBuilder(
                                    @"INSERT INTO [CAPTURE_FOLDER_TYPE_MEMBERS]
                                                ( [ROOT_FOLDER_TYPE_ID] 
                                                , [ROOT_FOLDER_TYPE_VERSION]
                                                , [CHILD_FOLDER_TYPE_ID] )
                                              VALUES "
                                    );

                // For three children the text becomes " (@RootFolderId, @RootFolderVersion,
                // @ChildId0), (…@ChildId1), (…@ChildId2),", and the final comma is trimmed next.
                for (int index = 0; index < childFolderTypes.Count; index++)
                {
                    sbSQL.Append(string.Format(@" (@RootFolderId, @RootFolderVersion, @ChildId{0}),", index));
                }
                sbSQL.Length -= 1; //remove last comma

                DatabaseCommand dbCommand = DBA.GetSqlStringCommand(sbSQL.ToString());
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                DBA.AddInParameter(dbCommand, "@RootFolderId", DbType.Binary, BinaryConverter.ConvertStringToByte(_rootFolderType.Identity.Id));
                DBA.AddInParameter(dbCommand, "@RootFolderVersion", DbType.Decimal, _rootFolderType.Identity.Version);

                // memberSequence must follow the same 0-based order as the placeholders above, so
                // that @ChildId{n} holds the id of the n-th child in enumeration order.
                int memberSequence = 0;
                foreach (FolderType folderType in childFolderTypes)
                {
                    DBA.AddInParameter(dbCommand, string.Format(@"@ChildId{0}", memberSequence), DbType.Binary, BinaryConverter.ConvertStringToByte(folderType.Identity.Id));
                    memberSequence++;
                }

                // One row per child is expected; any other count raises the user exception.
                if (DBA.ExecuteNonQuery(dbCommand) != childFolderTypes.Count)
                {
                    throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.TransConf_FolderTypeMemberInsertionFailed, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.TransConf_RepositoryOperationFailed, dbException);
            }
        }

        /// <summary>
        /// Removes the link rows between this root and the given children with one DELETE whose
        /// child filter is an OR chain. An empty collection returns before any database access.
        /// </summary>
        internal void DeleteFolderTypeMembers(FolderTypeIdentityCollection memberIdentities)
        {
            if (memberIdentities.Count == 0)
            {
                return;
            }

            try
            {
                DatabaseAccessor DBA = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

                StringBuilder sbSQL = new StringBuilder(
                                    @"DELETE FROM
                                                CAPTURE_FOLDER_TYPE_MEMBERS
                                           WHERE
                                                ROOT_FOLDER_TYPE_ID = @RootFolderId AND ROOT_FOLDER_TYPE_VERSION = @FolderTypeVersion AND ( ");

                // For two identities the text ends "AND (  CHILD_FOLDER_TYPE_ID =
                // @ChildFolderTypeId0 OR CHILD_FOLDER_TYPE_ID = @ChildFolderTypeId1 OR"; trimming
                // two characters drops the final OR before the closing parenthesis is added.
                for (int index = 0; index < memberIdentities.Count; index++)
                {
                    sbSQL.Append(string.Format(@" CHILD_FOLDER_TYPE_ID = @ChildFolderTypeId{0} OR", index));
                }
                sbSQL.Length -= 2; //remove last OR
                sbSQL.Append(@" )");

                DatabaseCommand dbCommand = DBA.GetSqlStringCommand(sbSQL.ToString());
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                // The filter uses the root folder id, the root version and the child ids, so links
                // under other roots at that version are left in place.
                DBA.AddInParameter(dbCommand, "@RootFolderId", DbType.Binary, BinaryConverter.ConvertStringToByte(_rootFolderType.Identity.Id));
                // The root version in the filter is the Version of the first member identity; the
                // versions of the other identities are not bound.
                DBA.AddInParameter(dbCommand, "@FolderTypeVersion", DbType.Decimal, memberIdentities.First().Version);

                // loopIndex mirrors the index of the placeholder loop, binding
                // @ChildFolderTypeId{n} to the n-th identity.
                int loopIndex = 0;
                foreach (FolderTypeIdentity folderTypeIdentity in memberIdentities)
                {
                    DBA.AddInParameter(dbCommand, string.Format(@"@ChildFolderTypeId{0}", loopIndex),
                                                DbType.Binary, BinaryConverter.ConvertStringToByte(folderTypeIdentity.Id));
                    loopIndex++;
                }

                // The deleted count must equal the number of identities. A duplicated id matches
                // its row only once, and a link that is not present deletes nothing; either case
                // gives a lower count and raises the user exception.
                if (DBA.ExecuteNonQuery(dbCommand) != memberIdentities.Count)
                {
                    throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.TransConf_DBRowDeletionFailed, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.TransConf_RepositoryOperationFailed, dbException);
            }
        }

    }
}
