/*
 * Reads folder types from the main database. GetRootFolder loads one root folder type row for a
 * chosen version and rebuilds the type from its stored XML. It then fills in lock and
 * last-modified details from joined resource rows and copies them onto each child folder type.
 * FindRootFolderId finds which root folder type lists a given folder type as a child. Both methods
 * build SQL text with a version filter chosen by RequestedVersion and then bind the parameters
 * that filter uses, so each method's two switches must stay in step. Database errors inside the
 * query are wrapped as SqlCommandFailed system exceptions.
 */
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Extension;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces;
using System;
using System.Data.Common;
using System.Globalization;
using System.Text;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    class FolderTypeDatabaseReader : BaseRepository, IFolderTypeDatabaseReader, IDatabaseService
    {
        /// <summary>
        /// Gets the root folder type from the storage.
        /// </summary>
        /// <param name="rootFolderId">The root folder type's id.</param>
        /// <param name="version">The version if requestVersion is specific.</param>
        /// <returns>
        /// The retrieved root folder type;
        /// <c>null</c> if no root folder type is associated with the id.
        /// </returns>
        public FolderType GetRootFolder(RequestedVersion requestedVersion, string rootFolderId, double version)
        {
            // Stays null when no row matches; that null is returned and also skips the
            // access-token lookup at the end.
            FolderType rootFolderType = null;

            try
            {
                // A new accessor is created on each call, so no connection state is kept between
                // calls.
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                // The reader below reads by column index, so this order is binding: 2 is the XML,
                // 4 and 5 the modified date and user, 6 and 7 the lock user and module, 8 and 9
                // the lock user's resource name and type, and 10 and 11 the modifier's name and
                // type. The resource joins are outer joins, so those columns can be null, which is
                // why they are null-checked.
                var query = new StringBuilder(
                    @"SELECT
                                                            CO.[NAME]
                                                        , CO.[STATUS]
                                                        , F.[DATA_XML]
                                                        , CO.[CATEGORY_ID]
                                                        , CO.[LAST_MODIFIED_DATE]
                                                        , CO.[LAST_MODIFIED_USER]
                                                        , CO.[LOCKED_BY_USER]
                                                        , CO.[LOCKED_BY_MODULE]
                                                        , LockedBy.RESOURCE_NAME
                                                        , LockedBy.RESOURCE_TYPE
                                                        , LastModifiedBy.RESOURCE_NAME
                                                        , LastModifiedBy.RESOURCE_TYPE
                                                FROM
                                                            CAPTURE_OBJECT CO
                                                LEFT JOIN CAPTURE_FOLDER_TYPE F
                                                                ON CO.ID = F.ID AND CO.VERSION = F.VERSION
                                                LEFT OUTER JOIN AW_RESOURCE LockedBy ON LockedBy.RESOURCE_ID = CO.LOCKED_BY_USER
                                                LEFT OUTER JOIN AW_RESOURCE LastModifiedBy ON LastModifiedBy.RESOURCE_ID = CO.LAST_MODIFIED_USER
                                                WHERE
                                                        CO.ID = @RootFolderId");

                // Adds the version filter. LatestReleased matches the highest version whose status
                // is released, AbsoluteLatest the highest version of any status, and Specific the
                // exact version passed in. Any other value adds no filter, so every version of the
                // id can match and only the first row returned is used.
                switch (requestedVersion)
                {
                    case RequestedVersion.LatestReleased:
                        query.Append(" AND CO.VERSION = (SELECT MAX([VERSION]) FROM CAPTURE_OBJECT WHERE [ID] = @RootFolderId AND STATUS = @ReleasedStatus)");
                        break;
                    case RequestedVersion.AbsoluteLatest:
                        query.Append(" AND CO.VERSION = (SELECT MAX([VERSION]) FROM CAPTURE_OBJECT WHERE [ID] = @RootFolderId)");
                        break;
                    case RequestedVersion.Specific:
                        query.Append(" AND CO.VERSION = @RootFolderVersion");
                        break;
                }

                DatabaseCommand command = database.GetSqlStringCommand(query.ToString());
                command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                // The string id is bound as binary to match the binary ID column; the subqueries
                // reuse the same parameter.
                database.AddInParameter(command, "@RootFolderId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(rootFolderId));
                // Only the parameters the chosen filter refers to are bound: AbsoluteLatest needs
                // nothing beyond the id, and the version argument is ignored unless Specific is
                // requested.
                switch (requestedVersion)
                {
                    case RequestedVersion.LatestReleased:
                        database.AddInParameter(command, "@ReleasedStatus", System.Data.DbType.Int16, CaptureItemStatus.Released);
                        break;
                    case RequestedVersion.Specific:
                        database.AddInParameter(command, "@RootFolderVersion", System.Data.DbType.Decimal, version);
                        break;
                }

                using (DatabaseReader reader = database.ExecuteReader(command))
                {
                    // Only one row is read, so a missing row leaves the result null.
                    if (reader.Read())
                    {
                        // The XML rebuilds the whole folder type, including its child folder
                        // types; the columns read next overwrite its audit and lock fields.
                        rootFolderType = Extension.XmlConverter.ConvertFromXml<FolderType>(Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture));

                        // The modified date and user are cast without a null check, so these
                        // columns are expected to hold values, unlike the lock columns.
                        rootFolderType.LastModifiedDate = (DateTime)reader.GetColumnValue(4);
                        rootFolderType.LastModifiedUser = new ResourceIdentity() { Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(5)) };
                        if (!reader.IsDBNull(10))
                        {
                            rootFolderType.LastModifiedUser.Name = Convert.ToString(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                            var resourceType = Convert.ToInt16(reader.GetColumnValue(11), CultureInfo.InvariantCulture);
                            // The numeric type is turned into an invariant string and parsed back,
                            // so a stored 2 becomes the enum value 2.
                            rootFolderType.LastModifiedUser.ResourceType = (ResourceType)Enum.Parse(typeof(ResourceType), resourceType.ToString(CultureInfo.InvariantCulture));
                        }

                        // A non-null lock user means the object is locked; the lock module in
                        // column 7 is read only in that case.
                        if (!reader.IsDBNull(6))
                        {
                            string lockedById = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(6));
                            rootFolderType.LockedBy = new ResourceIdentity() { Id = lockedById };
                            rootFolderType.LockedByModule = (TransConfModule)Convert.ToInt16(reader.GetColumnValue(7));

                            if (!reader.IsDBNull(8))
                            {
                                rootFolderType.LockedBy.Name = (string)reader.GetColumnValue(8);
                            }
                            if (!reader.IsDBNull(9))
                            {
                                var resourceType = Convert.ToInt16(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                                rootFolderType.LockedBy.ResourceType = (ResourceType)Enum.Parse(typeof(ResourceType), resourceType.ToString(CultureInfo.InvariantCulture));
                            }
                        }
                        else
                        {
                            // An unlocked object gets no lock user and module value 0.
                            rootFolderType.LockedBy = null;
                            rootFolderType.LockedByModule = (TransConfModule)0;
                        }

                        // Every child is given the root's lock and last-modified values, so
                        // children report the same audit state as their root.
                        foreach (FolderType folderType in rootFolderType.ChildFolderTypes)
                        {
                            folderType.LockedBy = rootFolderType.LockedBy;
                            folderType.LockedByModule = rootFolderType.LockedByModule;
                            folderType.LastModifiedDate = rootFolderType.LastModifiedDate;
                            folderType.LastModifiedUser = rootFolderType.LastModifiedUser;
                        }
                    }
                }
            }
            catch (DbException exception)
            {
                // Only DbException is wrapped; other exception types, such as failed casts,
                // propagate unchanged.
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.SqlCommandFailed, exception);
            }

            if(rootFolderType != null) 
            { 
                // This runs outside the try block, so its errors are not wrapped. It uses the
                // identity rebuilt from the XML, not the id and version passed in.
                rootFolderType.ResourceAccessTokens = AccessToken.GetAccessTokens(rootFolderType.Identity.Id, rootFolderType.Identity.Version);
            }

            return rootFolderType;
        }

        /// <summary>
        /// Returns the id of the root folder type that lists the given folder type as a child, or
        /// an empty string when none does.
        /// </summary>
        public string FindRootFolderId(RequestedVersion requestedVersion, FolderTypeIdentity folderTypeIdentity)
        {
            string rootFolderTypeId;
            try
            {
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                var query = new StringBuilder(
                    @"SELECT
                                                                        ROOT_FOLDER_TYPE_ID
                                                                FROM
                                                                         CAPTURE_FOLDER_TYPE_MEMBERS
                                                                WHERE
                                                                        CHILD_FOLDER_TYPE_ID = @ChildFolderTypeId");

                // LatestReleased and AbsoluteLatest behave the same here: both take the highest
                // root version that contains the child, and release status is not checked.
                switch (requestedVersion)
                {
                    case RequestedVersion.LatestReleased:
                    case RequestedVersion.AbsoluteLatest:
                        query.Append(@" AND ROOT_FOLDER_TYPE_VERSION =
                                        (SELECT
                                                 MAX([ROOT_FOLDER_TYPE_VERSION])
                                            FROM
                                                 CAPTURE_FOLDER_TYPE_MEMBERS
                                            WHERE
                                                 [CHILD_FOLDER_TYPE_ID] = @ChildFolderTypeId)");
                        break;
                    case RequestedVersion.Specific:
                        // With Specific, the identity's Version is compared against the root
                        // folder type version column.
                        query.Append(@" AND ROOT_FOLDER_TYPE_VERSION = @ChildFolderVersion;");
                        break;
                }

                DatabaseCommand command = database.GetSqlStringCommand(query.ToString());
                command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                database.AddInParameter(command, "@ChildFolderTypeId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(folderTypeIdentity.Id));
                // The version is bound in every case, even when the query text does not refer to
                // it.
                database.AddInParameter(command, "@ChildFolderVersion", System.Data.DbType.Decimal, folderTypeIdentity.Version);

                using (DatabaseReader reader = database.ExecuteReader(command))
                {
                    // Only the first matching row is used, and an empty string, not null, reports
                    // that no membership was found.
                    rootFolderTypeId = reader.Read() 
                        ? BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0)) 
                        : string.Empty;
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.SqlCommandFailed, exception);
            }

            return rootFolderTypeId;
        }
    }
}
