/*
 * Writes the document types of one document group into the CAPTURE_DOCUMENT_TYPE table, either by
 * updating existing rows or by inserting new ones. The constructor converts the group id to bytes
 * once, and every update and insert then binds that value as the row's DOCUMENT_GROUP_ID. An
 * update is one single-row command matched on id and version. Inserts are split into chunks of at
 * most 200, and each chunk becomes one multi-row INSERT. GetInsertString writes that INSERT's
 * index-suffixed placeholders, and FillDatabaseCommand binds the matching parameters in the same
 * order. An unexpected affected-row count raises a user exception, and a DbException is rethrown
 * as a system exception.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using System;
using System.Collections;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Extension;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Interfaces.Repository;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using System.Linq;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    internal class DocumentTypeDatabaseWriter : BaseRepository
    {
        /// <summary>
        /// Group identity kept for the insert log messages; its id is also the source of the byte
        /// array below.
        /// </summary>
        private readonly DocumentGroupIdentity _documentGroupIdentity;
        private readonly Byte[] _documentGroupId;

        public DocumentTypeDatabaseWriter(DocumentGroupIdentity parentDocumentGroupIdentity)
        {
            _documentGroupIdentity = parentDocumentGroupIdentity;
            _documentGroupId = BinaryConverter.ConvertStringToByte(_documentGroupIdentity.Id);
        }

        /// <summary>
        /// Each element is updated by its own command, in collection order; if one update throws,
        /// the elements after it are not processed.
        /// </summary>
        public void UpdateDocumentTypes(DocumentTypeCollection existingDocumentTypes)
        {
            foreach (DocumentType document in existingDocumentTypes)
            {
                UpdateDocumentType(document);
            }
        }

        /// <summary>
        /// For sql bugfix and an overall safety small chunk size is hardcoded instead of being configurable.
        /// </summary>
        public const int ChunkSizeLimitToPreventSqlMaxParameterException = 200;

        /// <summary>
        /// A null or empty collection returns before any database access. Otherwise each chunk is
        /// executed and checked as its own command, so when a later chunk throws, the earlier
        /// chunks have already been executed.
        /// </summary>
        public void InsertDocumentTypes(DocumentTypeCollection newDocumentTypes)
        {
            if (newDocumentTypes == null || newDocumentTypes.Count == 0)
            {
                return;
            }

            foreach (DocumentTypeCollection newDocumentTypeChunk in GetChunkedDocumentTypeCollection(newDocumentTypes))
            {
                InsertBatchOfDocumentTypes(newDocumentTypeChunk);
            }
        }

        /// <summary>
        /// Iterator method, so the chunks are produced lazily while the caller enumerates, and a
        /// null argument only fails at the first Count access during enumeration. For Count 450 the
        /// loop yields 200 (index 0), 200 (index 200) and 50 (index 400), then stops at index 450;
        /// an empty collection yields no chunk.
        /// </summary>
        public IEnumerable<DocumentTypeCollection> GetChunkedDocumentTypeCollection(DocumentTypeCollection bigDocumentTypesCollection)
        {
            int index = 0;
            while (index < bigDocumentTypesCollection.Count)
            {
                var sizeOfTheRest = bigDocumentTypesCollection.Count - index;
                // The chunk is the limit or the remainder, whichever is smaller; with six
                // parameters per row, a full chunk binds 1200 parameters in one command.
                var nextChunkSize = sizeOfTheRest > ChunkSizeLimitToPreventSqlMaxParameterException ? ChunkSizeLimitToPreventSqlMaxParameterException : sizeOfTheRest;

                var chunk = new DocumentTypeCollection();
                chunk.AddRange(bigDocumentTypesCollection.GetRange(index, nextChunkSize));

                yield return chunk;

                index += nextChunkSize;
            }
        }

        /// <summary>
        /// The passed object is changed before the write, so the caller's instance holds the new
        /// forms even when the database update then throws.
        /// </summary>
        public void UpdateDocumentTypeForms(DocumentType documentType, CaptureForms updatedForms)
        {
            documentType.Forms = updatedForms;

            UpdateDocumentType(documentType);
        }

        /// <summary>
        /// Serializes the whole document type to XML and overwrites name, XML, status and group of
        /// the row with the same ID and VERSION; the group is always set to this writer's group.
        /// Zero matched rows, for example an id/version pair that is not stored, gives a count
        /// other than 1 and raises the user exception.
        /// </summary>
        private void UpdateDocumentType(DocumentType documentType)
        {
            Log.LogInfo("DocumentTypeDatabaseWriter::UpdateDocumentType: {0} ({1}/{2:F3})",
                        documentType.Name, documentType.Identity.Id, documentType.Identity.Version);
            try
            {
                DatabaseAccessor DBA = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

                string documentTypeXml = documentType.ConvertToXml();

                DatabaseCommand dbCommand = DBA.GetSqlStringCommand(
                                    @" UPDATE 
                                     CAPTURE_DOCUMENT_TYPE
                                SET
                                    DOCUMENT_GROUP_ID = @DocGroupId
                                    ,NAME = @DocTypeName
                                    ,DATA_XML = @DataXml
                                    ,STATUS = @Status
                                WHERE
                                    ID = @DocTypeId
                                    AND VERSION = @Version;"
                );

                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                DBA.AddInParameter(dbCommand, "@DocTypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentType.Identity.Id));
                DBA.AddInParameter(dbCommand, "@Version", DbType.Decimal, documentType.Identity.Version);
                DBA.AddInParameter(dbCommand, "@DocTypeName", DbType.String, documentType.Name);
                DBA.AddInParameter(dbCommand, "@DataXml", DbType.String, documentTypeXml);
                DBA.AddInParameter(dbCommand, "@DocGroupId", DbType.Binary, _documentGroupId);
                // Status is cast to short to match the Int16 parameter type.
                DBA.AddInParameter(dbCommand, "@Status", DbType.Int16, (short)documentType.Status);

                if (DBA.ExecuteNonQuery(dbCommand) != 1)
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
        /// Inserts one chunk with a single statement: the placeholder tuples are built first, then
        /// bound row by row, and the affected-row count must equal the chunk size.
        /// </summary>
        private void InsertBatchOfDocumentTypes(DocumentTypeCollection newDocumentTypes)
        {
            Log.LogInfo("Inserting {3} document types for the document group {0} ({1}/{2})",
                _documentGroupIdentity.Name, _documentGroupIdentity.Id, _documentGroupIdentity.Version, newDocumentTypes.Count);
            Log.LogVerboseFunc("Inserting following document types: {0}",
                Diagnostics.LazyPrint.ListDocumentTypes(newDocumentTypes));
            try
            {
                DatabaseAccessor DBA = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

                //this was changed to a batch insert QUICK FIX StringBuilder
                StringBuilder sbSQL = new StringBuilder(
                                     @"     INSERT INTO 
                                         CAPTURE_DOCUMENT_TYPE (
                                                  ID
                                                , VERSION
                                                , DOCUMENT_GROUP_ID
                                                , NAME
                                                , DATA_XML
                                                , STATUS
                                                )
                                    VALUES "
                );

                // Each row gets its own placeholder tuple, suffixed with its position; for two
                // rows the text ends "VALUES ( @DocTypeId0, … ),( @DocTypeId1, … ),", and the
                // trailing comma is trimmed below.
                for (int index = 0; index < newDocumentTypes.Count; index++)
                {
                    sbSQL.Append(GetInsertString(index));
                    sbSQL.Append(",");
                }
                //Cut out last unneded comma ','
                sbSQL.Length -= 1;

                DatabaseCommand dbCommand = DBA.GetSqlStringCommand(sbSQL.ToString());
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                Log.LogVerbose("Used SQL command:{0}{1}.", Environment.NewLine, sbSQL);

                // This counter must produce the same 0-based positions as the loop above, because
                // FillDatabaseCommand binds @…{index1} to the element at that position in
                // enumeration order.
                int index1 = 0;
                foreach (DocumentType newDocumentType in newDocumentTypes)
                {
                    FillDatabaseCommand(index1, DBA, dbCommand, newDocumentType);
                    index1++;
                }

                // Rows that a single multi-row INSERT does insert are counted together, so any
                // shortfall against the chunk size is logged and turned into a user exception.
                int insertedRowsCount = DBA.ExecuteNonQuery(dbCommand);
                if (insertedRowsCount != newDocumentTypes.Count)
                {
                    Log.LogError("Failed to insert all {0} document types. Only {1} were inserted.",
                                 newDocumentTypes.Count, insertedRowsCount);
                    throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.TransConf_DocumentTypeInsertionFailed, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.TransConf_RepositoryOperationFailed, dbException);
            }
        }

        private string GetInsertString(int index)
        {
            return string.Format(@"( @DocTypeId{0}, @Version{0}, @DocGroupId{0}, @DocTypeName{0}, @DocTypeDataXml{0}, @Status{0} )",
                    index);
        }

        /// <summary>
        /// Binds the six parameters for the row at position index. Every row gets the same group id
        /// bytes, and here the XML is bound as DbType.Xml.
        /// </summary>
        private void FillDatabaseCommand(int index, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand, DocumentType documentType)
        {
            Byte[] documentTypeId = BinaryConverter.ConvertStringToByte(documentType.Identity.Id);
            string documentTypeXml = documentType.ConvertToXml();

            databaseAccessor.AddInParameter(databaseCommand, string.Format(@"@DocTypeId{0}", index), DbType.Binary, documentTypeId);
            databaseAccessor.AddInParameter(databaseCommand, string.Format(@"@DocGroupId{0}", index), DbType.Binary, _documentGroupId);
            databaseAccessor.AddInParameter(databaseCommand, string.Format(@"@Version{0}", index), DbType.Decimal, documentType.Identity.Version);
            databaseAccessor.AddInParameter(databaseCommand, string.Format(@"@DocTypeName{0}", index), DbType.String, documentType.Name);
            databaseAccessor.AddInParameter(databaseCommand, string.Format(@"@DocTypeDataXml{0}", index), DbType.Xml, documentTypeXml);
            databaseAccessor.AddInParameter(databaseCommand, string.Format(@"@Status{0}", index), DbType.Int16, (short)documentType.Status);
        }

        /// <summary>
        /// One static logger is shared by all instances; both update and insert write their
        /// messages through it.
        /// </summary>
        private static readonly Logger Log = Logger.GetTransConfLogger();
    }
}
