/*
 * Reads document group data from the main SQL Server database for the capture object model. Each
 * method opens its own accessor on the main connection string, builds a parameterised SQL string
 * (extended by version-selection clauses where needed), applies the configured command timeout and
 * maps the reader rows into identity or document group objects. GetDocumentGroupIdentity resolves
 * a document type to its group, and LoadDocumentGroupShell turns a group identity into a populated
 * DocumentGroup, so callers typically chain the two. Database failures surfacing as DbException
 * are rethrown as a DatabaseOperationFailed system exception, while rows that are not found raise
 * a CaptureObjectNotFound user exception.
 */
namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    using Agility.Common.Validation;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Resources;
    using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
    using Galtarix.CEBPM.Server.Repository.SqlCommon.Extension;
    using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces;
    using System;
    using System.Data.Common;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Document Group Database Accessor Class
    /// </summary>
    internal class DocumentGroupDatabaseAccessor : BaseRepository, IDocumentGroupDatabaseAccessor
    {
        #region Private Fields
        /// <summary>
        /// Declaring the logger for this class
        /// </summary>
        private static readonly Logger Log = Logger.GetTransConfLogger();
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the Online Learning Enabled Document Group Ids
        /// </summary>
        /// <returns>A collection of doc group identities for online learning enabled document groups</returns>
        public DocumentGroupIdentityCollection GetOnlineLearningEnabledGroups()
        {
            // Assigned only inside the reader block; the compiler accepts the final return because
            // the catch always throws.
            DocumentGroupIdentityCollection documentGroupIdentities;

            try
            {

                // A new accessor is created for each call, so no connection state is shared
                // between methods.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // A mapped capture object qualifies when its row version is either its own highest
                // released version or the highest DOCUMENT_GROUP_VERSION referenced for it by
                // members of classification groups at their latest released version; the join to
                // the online learning mapping limits results to objects that have a mapping row.
                const String SelectStatementFormat =
                             @"SELECT
                                      CO.[ID]
                                    , CO.[VERSION]
                                    , CO.[NAME]
                                FROM
                                     CAPTURE_OBJECT CO
                                JOIN
                                    CAPTURE_ONLINE_LEARNING_MAPPING C
                                ON
                                    C.CAPTURE_OBJECT_ID = CO.ID
                                WHERE
                                    VERSION = (SELECT MAX([VERSION])
                                                        FROM CAPTURE_OBJECT D2
                                                        WHERE
                                                            D2.ID = CO.ID
                                                            AND D2.STATUS = @ReleasedStatus)
                                    OR version = (SELECT MAX(cm.DOCUMENT_GROUP_VERSION) FROM CAPTURE_OBJECT c 
                                        LEFT JOIN CAPTURE_CLASSIFICATION_GROUP_MEMBERS cm ON 
                                            (c.ID = cm.CLASSIFICATION_GROUP_ID and c.VERSION = cm.CLASSIFICATION_GROUP_VERSION)
                                        WHERE
                                            c.Version = 
                                                (SELECT MAX(version) FROM CAPTURE_OBJECT WHERE ID = c.ID and STATUS = @ReleasedStatus)
                                            AND cm.DOCUMENT_GROUP_ID = CO.ID
                )";

                // The SQL text contains only the @ReleasedStatus placeholder, so exactly one
                // parameter has to be added below.
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SelectStatementFormat);

                // Without this the provider default timeout would apply, which can be too short
                // for the nested MAX subqueries.
                databaseCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                databaseAccessor.AddInParameter(databaseCommand, "@ReleasedStatus", System.Data.DbType.Int16, (short)CaptureItemStatus.Released);

                // Disposing the reader at the end of the block releases the underlying command
                // resources even if mapping a row throws.
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Created inside the reader block, so a query that returns no rows yields an
                    // empty collection rather than null.
                    documentGroupIdentities = new DocumentGroupIdentityCollection();

                    // One identity is added per returned row, in the order the database returns
                    // them; column positions 0 to 2 follow the SELECT list ID, VERSION, NAME.
                    while (dataReader.Read())
                    {
                        //populate the DocumentGroupIdentity object
                        DocumentGroupIdentity documentGroupIdentity = new DocumentGroupIdentity
                        {
                            Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0)),
                            Version = dataReader.GetColumnDoubleValue(1, 3),
                            Name = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture)
                        };
                        documentGroupIdentities.Add(documentGroupIdentity);
                    }
                }

            }
            catch (DbException dbException)
            {
                // Only DbException is translated; any other exception, such as a cast failure on
                // the ID column, propagates unchanged.
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            return documentGroupIdentities;
        }

        /// <summary>
        /// Returns the Document Group identity for this document type identity
        /// </summary>
        /// <param name="documentTypeIdentity">The Document Type Id and Version</param>
        /// <returns>The Document Group</returns>
        /// <remarks>
        /// If version is 0 = Latest Released Document group of the Document Type will be returned
        /// </remarks>
        public DocumentGroupIdentity GetDocumentGroupIdentity(DocumentTypeIdentity documentTypeIdentity)
        {
            // Both checks run before the shortcut below, so a null identity or empty Id fails even
            // for the special case.
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeIdentity.Id", documentTypeIdentity.Id);

            //Hack for DummyDocument
            if (documentTypeIdentity.Id == "298D0A0CFE2342A4BB66E240E9E2967D")
            {
                // Returned without touching the database; the result has no Name and carries
                // version -1.
                return new DocumentGroupIdentity { Id = "866731FB0855416F8791BFE69057E3DD", Version = -1 };
            }

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The join requires the group row version to equal the document type version, so a
                // document type at version 3 only matches its group at version 3; the version
                // condition is appended next.
                string queryText = @"     SELECT 
                                        CO.ID,
                                        CO.VERSION,
                                        CO.NAME
                                    FROM 
                                        CAPTURE_DOCUMENT_TYPE DT
                                    INNER JOIN 
                                        CAPTURE_OBJECT CO 
                                    ON 
                                        DT.DOCUMENT_GROUP_ID = CO.ID 
                                        AND CO.VERSION = DT.VERSION
                                    WHERE
                                        DT.ID = @Id
                                ";

                // A version of 0 selects the latest released document type, e.g. Version 0 appends
                // the MAX subquery filtered by @ReleasedStatus, while Version 2.5 appends
                // DT.VERSION = @Version with 2.5 as its value.
                if (Compare.VersionsAreEqual(0, documentTypeIdentity.Version))
                {
                    queryText += @"               AND DT.VERSION = (SELECT MAX(VERSION) FROM CAPTURE_DOCUMENT_TYPE WHERE ID = @Id AND STATUS = @ReleasedStatus)";
                }
                else
                {
                    queryText += @"               AND DT.VERSION = @Version";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryText);
                databaseCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                // The string Id is stored as a binary column, so it is converted to bytes here and
                // converted back with ConvertByteToString when reading.
                databaseAccessor.AddInParameter(databaseCommand, "@Id", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeIdentity.Id));

                // Repeats the same version test as the SQL construction so that exactly the
                // placeholders present in the text get parameters.
                if (Compare.VersionsAreEqual(0, documentTypeIdentity.Version))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ReleasedStatus", System.Data.DbType.Int16, CaptureItemStatus.Released);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", System.Data.DbType.Decimal, documentTypeIdentity.Version);
                }

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first row is read; any further rows are ignored.
                    if (dataReader.Read())
                    {
                        DocumentGroupIdentity documentGroupIdentity = new DocumentGroupIdentity
                        {
                            Id = BinaryConverter.ConvertByteToString((Byte[])dataReader.GetColumnValue(0)),
                            Version = Convert.ToDouble(dataReader.GetColumnValue(1)),
                            Name = Convert.ToString(dataReader.GetColumnValue(2))
                        };

                        // Placeholders {0} and {1} are the document type id and version, {2} the
                        // found group description.
                        Log.LogInfo("DocumentGroupDatabaseAccessor::GetDocumentGroupIdentity: Found the document group {2} for document type {0} / {1:F3}", documentTypeIdentity.Id, documentTypeIdentity.Version, documentGroupIdentity.PrettyPrintInfo());

                        return documentGroupIdentity;
                    }

                    // Reached when the query returns no row, for example when no released version
                    // exists for a version-0 request.
                    throw ExceptionHandlerWrapper.CreateUserExceptionWithTraceComment(ErrorCode.CaptureObjectNotFound, "DocumentGroupDatabaseAccessor::GetDocumentGroupIdentity: Cannot find the document group for document type " + documentTypeIdentity.Id + " / " + documentTypeIdentity.Version.ToString("F3", CultureInfo.InvariantCulture), string.Empty);
                }

            }
            catch (DbException dbException)
            {
                // The catch handles only DbException, so the not-found exception thrown above
                // reaches the caller as it was created.
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }
        }

        /// <summary>
        /// Loads the document group object.
        /// </summary>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <param name="requestedVersion">Requested version</param>
        /// <returns>The document group object</returns>
        public DocumentGroup LoadDocumentGroupShell(DocumentGroupIdentity documentGroupIdentity, RequestedVersion requestedVersion)
        {
            // Only the identity object is validated; its Id is used for every query variant and
            // its Version only for RequestedVersion.Specific.
            ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);

            DocumentGroup documentGroup;
            try
            {
                DatabaseAccessor dbProvider = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The SELECT column order fixes the ordinal positions used when reading below,
                // e.g. GROUP_DATA_XML is ordinal 13 and ONLINE_LEARNING_FOLDER_ID ordinal 14, so
                // adding or reordering columns requires updating those indexes.
                StringBuilder sb = new StringBuilder(@"SELECT
                                      D1.[NAME]
                                    , D1.[STATUS]
                                    , D1.[OBJECT_TYPE]
                                    , D1.[CATEGORY_ID]
                                    , D1.[LAST_MODIFIED_DATE]
                                    , D1.[LAST_MODIFIED_USER]
                                    , D1.[LOCKED_BY_USER]
                                    , D1.[LOCKED_BY_MODULE]
                                    , D1.[VERSION]
                                    , D1.[DESCRIPTION]
                                    , LockedBy.[RESOURCE_NAME] As LockedByUserName
                                    , LastModified.[RESOURCE_NAME] As LastModifiedName
                                    , C1.[NAME] As CategoryName
                                    , P.[GROUP_DATA_XML]
                                    , O.[ONLINE_LEARNING_FOLDER_ID]
                                FROM
                                     CAPTURE_OBJECT D1
                                LEFT JOIN CAPTURE_PROJECT P
                                            ON P.ID = D1.ID AND P.VERSION = D1.VERSION
                                LEFT JOIN  AW_RESOURCE LockedBy ON LockedBy.RESOURCE_ID = D1.LOCKED_BY_USER
                                LEFT JOIN  AW_RESOURCE LastModified ON LastModified.RESOURCE_ID = D1.LAST_MODIFIED_USER
                                LEFT JOIN CATEGORY C1 ON C1.CATEGORY_ID = D1.CATEGORY_ID
                                LEFT JOIN CAPTURE_ONLINE_LEARNING_MAPPING O ON 
                                        D1.ID = O.CAPTURE_OBJECT_ID
                                WHERE
                                    D1.ID = @DocGroupId");

                // LatestReleased picks the highest released version, AbsoluteLatest the highest
                // version regardless of status, and Specific the version stored in
                // documentGroupIdentity.
                if (requestedVersion == RequestedVersion.LatestReleased)
                {
                    sb.Append(" AND d1.[VERSION] = (SELECT MAX([VERSION]) FROM CAPTURE_OBJECT D2 WHERE D2.STATUS = @ReleasedStatus AND D2.[ID] = @DocGroupId)");
                }
                else if (requestedVersion == RequestedVersion.AbsoluteLatest)
                {
                    sb.Append(" AND d1.[VERSION] = (SELECT MAX([VERSION]) FROM CAPTURE_OBJECT D2 WHERE D2.[ID] = @DocGroupId)");
                }
                else if (requestedVersion == RequestedVersion.Specific)
                {
                    sb.Append(" AND D1.[VERSION] = @DocGroupVersion");
                }

                DatabaseCommand dbCommand = dbProvider.GetSqlStringCommand(sb.ToString());
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                dbProvider.AddInParameter(dbCommand, "@DocGroupId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(documentGroupIdentity.Id));

                // AbsoluteLatest needs no parameter beyond @DocGroupId, so it has no branch here;
                // each added parameter must match a placeholder appended above.
                if (requestedVersion == RequestedVersion.LatestReleased)
                {
                    dbProvider.AddInParameter(dbCommand, "@ReleasedStatus", System.Data.DbType.Int16, CaptureItemStatus.Released);
                }
                else if (requestedVersion == RequestedVersion.Specific)
                {
                    dbProvider.AddInParameter(dbCommand, "@DocGroupVersion", System.Data.DbType.Decimal, documentGroupIdentity.Version);
                }

                using (DatabaseReader dataReader = dbProvider.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        // The stored XML supplies the bulk of the group, such as its fuzzy
                        // databases; without it an empty DocumentGroup is used and only the column
                        // values below are filled in.
                        if (!dataReader.IsDBNull(13))
                        {
                            documentGroup = ((String)dataReader.GetColumnValue(13)).ConvertFromXml<DocumentGroup>();
                        }
                        else
                        {
                            documentGroup = new DocumentGroup();
                        }

                        // The identity keeps the caller's Id but takes the version from the row,
                        // so a LatestReleased request returns the version actually resolved by the
                        // query.
                        documentGroup.Identity = new DocumentGroupIdentity
                        {
                            Id = documentGroupIdentity.Id,
                            Version = Convert.ToDouble(dataReader.GetColumnValue(8)),
                        };
                        documentGroup.Name = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        documentGroup.Status = (CaptureItemStatus)(Int16)dataReader.GetColumnValue(1);
                        documentGroup.Description = Convert.ToString(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        // IsShared is true only when OBJECT_TYPE is 0; a value of 1, for example,
                        // marks the group as not shared.
                        documentGroup.IsShared = 0 == Convert.ToInt16(dataReader.GetColumnValue(2));
                        documentGroup.Category = new CategoryIdentity
                        {
                            Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3)),
                            Name = dataReader.IsDBNull(12) ? string.Empty : dataReader.GetColumnValue(12).ToString().Trim()
                        };
                        documentGroup.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        documentGroup.LastModifiedUser = new ResourceIdentity
                        {
                            Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5)),
                            Name = dataReader.IsDBNull(11) ? string.Empty : (String)dataReader.GetColumnValue(11)
                        };

                        // The lock module and lock user name are read only when LOCKED_BY_USER is
                        // present; otherwise the lock fields are cleared, overriding anything
                        // deserialised from the XML.
                        if (!dataReader.IsDBNull(6))
                        {
                            string lockedByUserId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(6));
                            documentGroup.LockedBy = new ResourceIdentity { Id = lockedByUserId };
                            documentGroup.LockedByModule = (TransConfModule)Convert.ToInt16(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);

                            if (!dataReader.IsDBNull(10))
                            {
                                documentGroup.LockedBy.Name = (String)dataReader.GetColumnValue(10);
                            }
                        }
                        else
                        {
                            documentGroup.LockedBy = null;
                            documentGroup.LockedByModule = TransConfModule.NULL;
                        }

                        // A mapping row overrides the folder id from the XML, and settings are
                        // created first when the XML supplied none, so the assignment below never
                        // runs against a null object.
                        if (!dataReader.IsDBNull(14))
                        {
                            if (documentGroup.OnlineLearningSettings == null)
                            {
                                documentGroup.OnlineLearningSettings = new OnlineLearningSettings();
                            }

                            documentGroup.OnlineLearningSettings.OnlineLearningFolderId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(14));
                        }
                    }
                    else
                    {
                        // The identity's Name is passed as the extra argument, so the message can
                        // name the group even when only its Id matched nothing.
                        throw ExceptionHandlerWrapper.CreateUserExceptionWithTraceComment(ErrorCode.CaptureObjectNotFound, "DocumentGroup " + documentGroupIdentity.PrettyPrintInfo() + " does not exist.", documentGroupIdentity.Name);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            // set the remaining items
            documentGroup.ResourceAccessTokens = AccessToken.GetAccessTokens(documentGroup.Identity.Id, documentGroup.Identity.Version);

            return documentGroup;
        }
        #endregion
    }
}
