/*
 * Reads capture document types from the CAPTURE_DOCUMENT_TYPE table in SQL Server, either as
 * lightweight identities (id and version), as group and category relations, or as full objects
 * deserialized from their stored XML. Each public method opens its own DatabaseAccessor on the
 * main connection string and builds one command, either from fixed SQL with bound parameters or
 * through DocumentTypeSqlClauseGenerator when a whole identity collection must be matched. It then
 * executes a single reader and maps the rows positionally. Any DbException raised inside the try
 * blocks is rethrown as a DatabaseError system exception. No state is kept between calls apart
 * from the shared logger.
 */
using System;
using System.Data;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Interfaces.Repository;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Extension;
using System.Globalization;
using System.Text;
using DalsaTix.Core.Model.Categories;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    /// <summary>
    /// Stateless apart from the inherited MainDBConnectionString, so every call is independent and
    /// needs no set-up order.
    /// </summary>
    internal class DocumentTypeAccessor : BaseRepository
    {
        private static readonly Logger Log = Logger.GetTransConfLogger();

        #region GetDocumentTypeIdentities

        /// <summary>
        /// Get all available DocumentTypeIdentity for a particular DocumentGroup
        /// </summary>
        public DocumentTypeIdentityCollection GetLatestDocumentTypeIdentities(byte[] documentGroupIdentityAsByte)
        {
            // Created before the query runs, so a group with no rows yields an empty collection
            // rather than null.
            DocumentTypeIdentityCollection ret = new DocumentTypeIdentityCollection();
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The subquery picks the highest VERSION stored for the group, so if the group has
                // rows at versions 1.0 and 2.0 only the 2.0 rows come back; the group's own
                // version is never supplied by the caller.
                string txt = @"SELECT
                                      ID
                                    , VERSION
                                    FROM CAPTURE_DOCUMENT_TYPE
                                    WHERE
                                    DOCUMENT_GROUP_ID = @DocGroupId
                                    AND VERSION = (SELECT MAX(VERSION) FROM CAPTURE_DOCUMENT_TYPE WHERE DOCUMENT_GROUP_ID = @DocGroupId)";

                DatabaseCommand cmd = accessor.GetSqlStringCommand(txt);
                cmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                // DG ID
                accessor.AddInParameter(cmd, "@DocGroupId", DbType.Binary, documentGroupIdentityAsByte);

                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        DocumentTypeIdentity identity = new DocumentTypeIdentity();
                        // Column positions follow the SELECT list: 0 is ID (binary, turned into
                        // its string form) and 1 is VERSION.
                        identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        identity.Version = reader.GetColumnDoubleValue(1);
                        ret.Add(identity);
                    }
                }
                return ret;
            }
            catch (System.Data.Common.DbException dbException)
            {
                // Only database exceptions are translated; anything else thrown here, such as a
                // failed cast, propagates unchanged.
                throw ExceptionHandlerWrapper.CreateSystemException(DalsaTix.Common.ErrorHandling.ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Get all available DocumentTypeIdentity for a particular DocumentGroup
        /// </summary>
        public DocumentTypeIdentityCollection GetDocumentTypeIdentities(DocumentGroupIdentity documentGroupIdentity)
        {
            // Unlike GetLatestDocumentTypeIdentities, this matches the exact version carried by
            // the caller's identity, so an older group version returns its own type rows.
            DocumentTypeIdentityCollection ret = new DocumentTypeIdentityCollection();
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string txt = @"SELECT
                                      ID
                                    , VERSION
                                    FROM CAPTURE_DOCUMENT_TYPE
                                    WHERE
                                    DOCUMENT_GROUP_ID = @DocGroupId
                                    AND VERSION = @Version";

                DatabaseCommand cmd = accessor.GetSqlStringCommand(txt);
                cmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                // DG ID
                accessor.AddInParameter(cmd, "@DocGroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentGroupIdentity.Id));
                // DG Version
                accessor.AddInParameter(cmd, "@Version", DbType.Decimal, documentGroupIdentity.Version);

                using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        DocumentTypeIdentity identity = new DocumentTypeIdentity();
                        identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        identity.Version = reader.GetColumnDoubleValue(1);
                        ret.Add(identity);
                    }
                }
                return ret;
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(DalsaTix.Common.ErrorHandling.ErrorCode.DatabaseError, dbException);
            }
        }
        #endregion GetDocumentTypeIdentities

        #region GetDocumentTypeGroups

        /// <summary>
        /// Get DocumentTypeGroup relation objects for the specified child DocumentTypeIdentity objects
        /// The specified DocumentTypeIdentity and version will be included
        /// Exactly maximum one (only one) DocumentTypeGroup will be returned for the specified DocumentTypeIdentity
        /// </summary>
        public DocumentTypeGroupCollection GetDocumentTypeGroups(DocumentTypeIdentityCollection documentTypeIdentities)
        {
            // Returned as is for null or empty input, which also skips logging and any database
            // round trip.
            DocumentTypeGroupCollection ret = new DocumentTypeGroupCollection();

            if (documentTypeIdentities == null || documentTypeIdentities.Count == 0)
            {
                return ret;
            }
            Log.LogVerboseFunc("Get DocumentTypeGroup relations for {0}", LazyPrint.ListDocumentTypeIdentities(documentTypeIdentities));

            try
            {
                // The SQL prefix stops at WHERE; the generator receives the identity collection
                // together with the connection string, and its prepared accessor and command are
                // what get executed below.
                DocumentTypeSqlClauseGenerator sqlGenerator = DocumentTypeSqlClauseGenerator.Create(
                    @"SELECT
                                      DG.ID
                                    , DG.VERSION
                                    , DG.NAME
                                    , C.CATEGORY_ID
                                    , C.NAME
                                    , DT.ID
                                    , DT.NAME 
                                FROM CAPTURE_DOCUMENT_TYPE DT 
                                    LEFT JOIN CAPTURE_OBJECT DG 
                                        ON DT.DOCUMENT_GROUP_ID = DG.ID AND DT.VERSION = DG.VERSION
                                    LEFT JOIN CATEGORY C ON DG.CATEGORY_ID = C.CATEGORY_ID
                                WHERE ",
                    this.MainDBConnectionString, documentTypeIdentities);

                // Logs the final command text, including whatever the generator added after WHERE.
                Log.LogVerbose("DocumentTypeAccessor::GetDocumentTypeGroups sql statement: {0}{1}", Environment.NewLine, sqlGenerator.DatabaseCommand.Command.CommandText);

                // The generator's own accessor is used, so the command runs on the connection it
                // was built for.
                using (DatabaseReader reader = sqlGenerator.DatabaseAccessor.ExecuteReader(sqlGenerator.DatabaseCommand))
                {
                    while (reader.Read())
                    {
                        DocumentTypeGroup relation = new DocumentTypeGroup();

                        // One row per matched document type; its group and category come from LEFT
                        // JOINs, so a type whose group or category row is missing yields NULL
                        // columns here; the group byte[] casts below would then throw, while a
                        // missing category id leaves the category Id null.
                        DocumentGroupIdentity docGroupIdentity = new DocumentGroupIdentity()
                        {
                            Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)),
                            Version = reader.GetColumnDoubleValue(1),
                            Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture)
                        };

                        // Convert.ToString turns a null or DBNull name into an empty string, so
                        // the Trim call does not fail when no category row matched.
                        CategoryIdentity category = new CategoryIdentity()
                        {
                            Id = reader.GetColumnValue(3) is byte[] ? DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3)) : null,
                            Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim()
                        };

                        // The type's version is taken from the group column; the join requires
                        // DT.VERSION to equal DG.VERSION, so for a matched group both values are
                        // the same.
                        DocumentTypeIdentity docTypeIdentity = new DocumentTypeIdentity()
                        {
                            Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5)),
                            Version = docGroupIdentity.Version,
                            Name = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture)
                        };

                        // Each relation ties one document type to its group and category, giving
                        // one entry per returned row.
                        relation.DocumentGroup = docGroupIdentity;
                        relation.Category = category;
                        relation.DocumentType = docTypeIdentity;

                        ret.Add(relation);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(DalsaTix.Common.ErrorHandling.ErrorCode.DatabaseError, dbException);
            }
            return ret;
        }
        #endregion GetDocumentTypeGroups

        #region LoadDocumentTypes

        /// <summary>
        /// Load a list of DocumentType objects for the given DoctypeIdentityCollection
        /// </summary>
        /// <returns>DocumentType objects, or empty list if the documentTypeIdentities is empty.</returns>
        public DocumentTypeCollection LoadDocumentTypes(DocumentTypeIdentityCollection documentTypeIdentities)
        {
            // Null or empty input gives an empty collection without querying, matching the
            // documented return value.
            if (documentTypeIdentities == null || documentTypeIdentities.Count == 0)
            {
                return new DocumentTypeCollection();
            }
            Log.LogVerboseFunc("Get DocumentTypes for document type identities: {0}", LazyPrint.ListDocumentTypeIdentities(documentTypeIdentities));

            DocumentTypeCollection ret;
            try
            {
                // Selects columns in the order ReadCollectionQueryResults expects: ID, VERSION,
                // NAME, DOCUMENT_GROUP_ID, DATA_XML.
                DocumentTypeSqlClauseGenerator sqlGenerator = DocumentTypeSqlClauseGenerator.Create(new StringBuilder(@"SELECT
                                                      [ID]
                                                    , [VERSION]
                                                    , [NAME]
                                                    , [DOCUMENT_GROUP_ID]
                                                    , [DATA_XML]
                                                FROM 
                                                     CAPTURE_DOCUMENT_TYPE DT
                                                WHERE ").ToString(), this.MainDBConnectionString, documentTypeIdentities);

                DatabaseAccessor accessor = sqlGenerator.DatabaseAccessor;
                DatabaseCommand cmd = sqlGenerator.DatabaseCommand;
                // The timeout is applied to the generator's command before it is handed to the
                // shared reader routine.
                cmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                ret = ReadCollectionQueryResults(accessor, cmd);
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(DalsaTix.Common.ErrorHandling.ErrorCode.DatabaseError, dbException);
            }

            return ret;

        }

        /// <summary>
        /// Load the list of DocumentType objects for the given document version
        /// </summary>
        public DocumentTypeCollection LoadDocumentTypes(DocumentGroupIdentity documentGroupIdentity)
        {
            // Unlike the collection overload, there is no guard for a null or empty argument
            // before the group's id and version are read.
            Log.LogVerboseFunc("Get DocumentTypes for document group {0}", LazyPrint.PrintDocumentGroupInfo(documentGroupIdentity));
            DocumentTypeCollection ret;
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Returns every type of one exact group version, in the same column order as the
                // collection overload so both can share ReadCollectionQueryResults.
                string txt = @" SELECT 
                                    DT.ID, 
                                    DT.VERSION,
                                    DT.NAME,
                                    DT.DOCUMENT_GROUP_ID,
                                    DT.DATA_XML
                                FROM
                                    CAPTURE_DOCUMENT_TYPE DT
                                WHERE
                                    DT.DOCUMENT_GROUP_ID = @DocGroupId
                                    AND DT.VERSION = @DocGroupVersion;";

                DatabaseCommand cmd = accessor.GetSqlStringCommand(txt);
                cmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                // DG ID
                accessor.AddInParameter(cmd, "@DocGroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentGroupIdentity.Id));
                // DG Version
                accessor.AddInParameter(cmd, "@DocGroupVersion", DbType.Decimal, documentGroupIdentity.Version);

                // Mapping and the empty XML check are done in one shared place for both overloads.
                ret = ReadCollectionQueryResults(accessor, cmd);
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(DalsaTix.Common.ErrorHandling.ErrorCode.DatabaseError, dbException);
            }
            return ret;
        }

        /// <summary>
        /// Expects the column layout ID, VERSION, NAME, DOCUMENT_GROUP_ID, DATA_XML; column 3 is
        /// selected but not read here.
        /// </summary>
        private static DocumentTypeCollection ReadCollectionQueryResults(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            // Rows are added in the order the reader returns them.
            DocumentTypeCollection ret = new DocumentTypeCollection();
            using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (reader.Read())
                {
                    // DATA_XML is read first because the object is built from it; a NULL value
                    // converts to an empty string.
                    string xmlData = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    if (string.IsNullOrEmpty(xmlData))
                    {
                        // A single row without XML aborts the whole load, and the rows read so far
                        // are discarded; the using block still disposes the reader.
                        throw ExceptionHandlerWrapper.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.MissingCEEntity, innerException: null);
                    }

                    // After deserialization, id, version and name are overwritten from the table
                    // columns, so the column values take precedence over anything stored in the
                    // XML.
                    DocumentType documentType = XmlConverter.ConvertFromXml<DocumentType>(xmlData);
                    // The binary ID column is stored as the string form used throughout the model.
                    documentType.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    documentType.Identity.Version = reader.GetColumnDoubleValue(1);
                    documentType.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                    ret.Add(documentType);
                }
            }
            return ret;
        }
        #endregion LoadDocumentTypes
    }
}
