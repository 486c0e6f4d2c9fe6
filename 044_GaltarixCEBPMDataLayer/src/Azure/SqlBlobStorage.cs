using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Collections.Generic;

using NHibernate.Engine;
using NHibernate.SqlAzure;

using System.Data.SqlClient;
using System.Data.SqlTypes;

using Galtarix.CEBPM.DataLayer.Data;
using Galtarix.CEBPM.DataLayer.Data.Hibernate;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Properties;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;


namespace Galtarix.CEBPM.DataLayer.Azure
{
    /// <summary>
    /// Implementation of the BLOB storage as special table in database, uses specified DB schema
    /// </summary>
    internal class SqlBlobStorage : ISqlStorage
    {
        private static readonly Logger Logger = Logger.GetAssemblyLogger<SqlBlobStorage>();

        private string _databaseSchema;

        private string _insertUpdateBlobCommand;

        private string _insertBlobCommand;

        private string _updateBlobCommand;

        private string _selectBinaryDataCommand;

        private string _deleteBuinarySqlCommand;

        /// <summary>
        /// 2097152 bytes is 2 * 1024 * 1024, so each uploaded block is at most 2 MB.
        /// </summary>
        private const int MaxBlobBlockSize = 2097152;

        private const string InsertBlobCommand = @"Insert into [{0}].[BlobStorage] (BlobId, BlockId, Contents) values(@id, @blockId, @content)";

        private const string UpdateBlobCommand =
               @"Update [{0}].[BlobStorage] set  BlockId = @blockId, Contents = @content where BlobId = @id";

        /// <summary>
        /// Performs an upsert in one batch: a row with the same BlobId is overwritten, including
        /// its BlockId, so each blob keeps a single row and the last block written replaces the
        /// earlier contents.
        /// </summary>
        private const string InsertUpdateBlobCommand =
               @"if exists (select BlobId from [{0}].[BlobStorage] where BlobId = @id)
                                begin Update [{0}].[BlobStorage] set  BlockId = @blockId, Contents = @content where BlobId = @id end else
                                begin Insert into [{0}].[BlobStorage] (BlobId, BlockId, Contents) values(@id, @blockId, @content) end";

        private const string SelectBinaryDataCommand =
              @"Select Contents from [{0}].[BlobStorage] where BlobId=@id";

        private const string DeleteBuinarySqlCommand =
              @"Delete from [{0}].[BlobStorage] where BlobId=@id";


        /// <summary>
        /// Initialize blob storage parameters, initialization should be repeated every time when we switch users / tenants schemas in SQL
        /// </summary>
        /// <param name="initParameters">DatabaseSchema parameter should be initialized</param>
        public void Init(BlobStorageParameters initParameters)
        {
            // A null parameter object and an empty schema are both reported as
            // ArgumentNullException on initParameters.
            if (initParameters == null || string.IsNullOrEmpty(initParameters.DatabaseSchema))
                throw new ArgumentNullException("initParameters");

            using (var activity = Logger.StartNewActivity("SqlBlobStorage.Init({0})", initParameters.DatabaseSchema))
            {
                _databaseSchema = initParameters.DatabaseSchema;
                // Doubling the closing bracket keeps the schema name inside the [ ] delimiters, so
                // a name containing ']' cannot end the identifier early. For example, a]b becomes
                // [a]]b].
                var quotedSchema = _databaseSchema.Replace("]", "]]");
                // All command texts are rebuilt from the same schema on each Init call, so
                // switching tenants replaces every statement together.
                _deleteBuinarySqlCommand = string.Format(CultureInfo.InvariantCulture, DeleteBuinarySqlCommand, quotedSchema);
                _selectBinaryDataCommand = string.Format(CultureInfo.InvariantCulture, SelectBinaryDataCommand, quotedSchema);
                _insertUpdateBlobCommand = string.Format(CultureInfo.InvariantCulture, InsertUpdateBlobCommand, quotedSchema);
                _insertBlobCommand = string.Format(CultureInfo.InvariantCulture, InsertBlobCommand, quotedSchema);
                _updateBlobCommand = string.Format(CultureInfo.InvariantCulture, UpdateBlobCommand, quotedSchema);
            }
        }

        /// <summary>
        /// Create new blob and save it to the storage
        /// </summary>
        /// <param name="stream">Stream to be saved to the storage</param>
        /// <param name="session">NHibernate session scope, will be used for database underlying connection</param>
        /// <returns>BlobId of the newly created blob</returns>
        public string CreateBlob(Stream stream, ISessionScope session)
        {
            using (Logger.StartNewActivity("SqlBlobStorage.CreateBlob()"))
            {
                // The id is generated before the insert, so the caller receives a key that is
                // known to be new. The insert passes a null block id.
                var blobId = Guid.NewGuid().ToString();

                UploadStream(GetSessionConnection(session), blobId, null, stream, _insertBlobCommand);

                return blobId;
            }
        }

        /// <summary>
        /// Update existing blob with the new data from the stream
        /// </summary>
        /// <param name="blobId">Existing blob id</param>
        /// <param name="stream">Stream to be saved to the storage</param>
        /// <param name="session">NHibernate session scope, will be used for database underlying connection</param>
        public void UpdateBlob(string blobId, Stream stream, ISessionScope session)
        {
            using (Logger.StartNewActivity("SqlBlobStorage.UpdateBlob({0})", blobId))
            {
                // The update statement matches by BlobId only. A missing blob affects zero rows,
                // and UploadStream turns that into a RepositoryAccessException.
                UploadStream(GetSessionConnection(session), blobId, null, stream, _updateBlobCommand);
            }
        }

        /// <summary>
        /// Download blob by it's blob id
        /// </summary>
        /// <param name="blobId">Existing blob id</param>
        /// <param name="stream">Output stream where blob data will be transfered to</param>
        /// <param name="session">NHibernate session scope, will be used for database underlying connection</param>
        public void Download(string blobId, Stream stream, ISessionScope session)
        {
            using (Logger.StartNewActivity("SqlBlobStorage.Download({0})", blobId))
            {
                if (string.IsNullOrEmpty(blobId))
                    throw new ArgumentNullException("blobId");

                try
                {
                    var connection = GetSessionConnection(session);

                    var command = connection.CreateCommand();
                    command.CommandText = _selectBinaryDataCommand;
                    command.Parameters.AddWithValue("@id", blobId);

                    // SequentialAccess lets the contents be streamed through GetStream instead of
                    // being loaded into memory in full. The column must then be read in order,
                    // which is satisfied because only column 0 is read.
                    using (var blobReader = command.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SingleRow | CommandBehavior.SequentialAccess))
                    {
                        // No row means the id does not exist, which is reported as not found
                        // rather than as a general database error.
                        if (!blobReader.Read())
                            throw new RepositoryAccessException(string.Format(CultureInfo.InvariantCulture, Resources.ObjectNotFoundById, blobId));

                        using (var blobDataStream = blobReader.GetStream(0))
                        {
                            blobDataStream.CopyTo(stream);
                        }
                    }
                }
                catch (RepositoryAccessException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    throw new RepositoryAccessException(Resources.DatabaseAccessError, exception);
                }
            }
        }

        /// <summary>
        /// Delete blob by it's blob id
        /// </summary>
        /// <param name="blobId">Existing blob id</param>
        /// <param name="session">NHibernate session scope, will be used for database underlying connection</param>
        public void Delete(string blobId, ISessionScope session)
        {
            using (Logger.StartNewActivity("SqlBlobStorage.Delete({0})", blobId))
            {
                if (string.IsNullOrEmpty(blobId))
                    throw new ArgumentNullException("blobId");

                try
                {
                    var connection = GetSessionConnection(session);

                    var command = connection.CreateCommand();
                    command.CommandText = _deleteBuinarySqlCommand;
                    command.Parameters.AddWithValue("@id", blobId);

                    // Deleting an id that does not exist affects zero rows and raises no error.
                    command.ExecuteNonQuery();
                }
                catch (RepositoryAccessException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    throw new RepositoryAccessException(Resources.DatabaseAccessError, exception); ;
                }
            }
        }

        /// <summary>
        /// Massive upload of the specified blob in small portions (e.g. when massively updating 256Mb of data)
        /// </summary>
        /// <param name="blobId">Existing blob id</param>
        /// <param name="blobBlockId">Block id which contains the data</param>
        /// <param name="buffer">Blob block data which is being uploaded in this operation</param>
        /// <param name="offset">Data offset in buffer</param>
        /// <param name="count">Blob data length</param>
        /// <param name="session">NHibernate session scope, will be used for database underlying connection</param>
        public void UploadBlock(string blobId, string blobBlockId, byte[] buffer, int offset, int count, ISessionScope session)
        {
            using (Logger.StartNewActivity("SqlBlobStorage.UploadBlock({0}, {1})", blobId, blobBlockId))
            {
                // Wraps only the range [offset, offset + count) of the caller's buffer, so no copy
                // is made before it is sent.
                using (var stream = new MemoryStream(buffer, offset, count))
                {
                    // blobId is passed in the block id position, so the stored BlockId equals the
                    // blob id and blobBlockId only appears in the log.
                    UploadStream(GetSessionConnection(session), blobId, blobId, stream, _insertUpdateBlobCommand);
                }
            }
        }

        /// <summary>
        /// Massive upload commit
        /// </summary>
        /// <param name="blobId">Existing blob id</param>
        /// <param name="blockList">List of the block ids which must be merged</param>
        public void CommitBlocks(string blobId, IList<string> blockList)
        {
            throw new NotSupportedException("Use IFileDao to trigger commit blocks procedure since we already have already opened connection there.");
        }

        /// <summary>
        /// Maximum blob block size to be used with massive upload (e.g. 2Mb)
        /// </summary>
        /// <returns>Maximum block size in bytes.</returns>
        public int MaximumBlobBlockSize()
        {
            return MaxBlobBlockSize;
        }

        /// <summary>
        /// Upload stream to a table specified by commandText
        /// </summary>
        /// <param name="connection">Underlying connection to use</param>
        /// <param name="blobId">Existing blob id</param>
        /// <param name="blockId">Blob block identifier used for massive data upload</param>
        /// <param name="stream">Source stream</param>
        /// <param name="commandText">SQL command text</param>
        private static void UploadStream(SqlConnection connection, string blobId, string blockId, Stream stream, string commandText)
        {
            if (string.IsNullOrEmpty(blobId))
                throw new ArgumentNullException("blobId");

            var command = connection.CreateCommand();
            command.CommandText = commandText;
            command.Parameters.AddWithValue("@id", blobId);
            // An empty or null block id is stored as SQL NULL, so whole-blob writes leave BlockId
            // unset.
            command.Parameters.AddWithValue("@blockId", string.IsNullOrEmpty(blockId) ? DBNull.Value : (object)blockId);
            var sizeParam = new SqlParameter("@content", SqlDbType.VarBinary);
            // SqlBytes over the stream passes the stream itself as the parameter value rather than
            // a byte array built beforehand.
            sizeParam.Value = new SqlBytes(stream);
            command.Parameters.Add(sizeParam);

            // Zero affected rows means nothing was written, for example an update of an id that
            // does not exist, and is reported as an error.
            var rowCount = command.ExecuteNonQuery();
            if (rowCount == 0)
                throw new RepositoryAccessException(Resources.DatabaseAccessError);
        }

        /// <summary>
        /// Return current connection from the session scope
        /// </summary>
        /// <param name="session">NHibernate session scope</param>
        /// <returns>Sql connection opened by NHibernate</returns>
        private static SqlConnection GetSessionConnection(ISessionScope session)
        {
            // Get a connection from NH session
            ISessionImplementor impl = ((NHibernateSessionScope)session).Session.GetSessionImplementation();
            // The connection belongs to the NHibernate session, so commands run in its current
            // transaction and the connection is never disposed here.
            var conn = impl.Connection;

            // NHibernate.SqlAzure wraps the SqlConnection in a retrying connection. The current
            // inner SqlConnection is taken from it because a SqlCommand needs a SqlConnection.
            ReliableSqlDbConnection reliableConn = conn as ReliableSqlDbConnection;
            SqlConnection cnn =
                 (reliableConn != null) && (reliableConn.ReliableConnection != null) ? reliableConn.ReliableConnection.Current : conn as SqlConnection;

            // Fails early when no SqlConnection can be obtained or it is closed, instead of
            // failing later when a command is executed.
            if ((cnn == null) || (cnn.State == ConnectionState.Closed))
                throw new RepositoryAccessException(Resources.DatabaseAccessError);

            return cnn;
        }
    }
}
