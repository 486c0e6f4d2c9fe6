/*
 * Keeps cache entries in a SQL Server Compact file under the user's temp folder, one file per
 * tenant and deployment type, creating the file and its TC_Data table the first time. Every stored
 * row is tagged with the batch id given to the constructor; Clear and Dispose delete only rows of
 * that batch, while lookups and deletes by id see rows of every batch in the file. Each operation
 * opens its own SqlCeConnection from the connection string built at construction. Storing replaces
 * a row by deleting it and inserting it again inside one TransactionScope, and bulk reads bind ids
 * as @id0, @id1, ... parameters in batches of at most 2000.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Text;
using System.Transactions;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching
{
    /// <summary> Provides data caching support using local database </summary>
    class LocalDatabaseCache : DatabaseCacheBase
    {
        /// <summary>
        /// Points at the .cache file in the temp folder; fixed at construction.
        /// </summary>
        private readonly String _connectionString;
        /// <summary>
        /// Written into the BatchID column of every row this instance stores and used by Clear to
        /// choose which rows to delete.
        /// </summary>
        private readonly String _batchId;

        /// <summary>
        /// Only the database file and table are prepared here; failures are logged and rethrown, so
        /// no instance is returned without a usable file.
        /// </summary>
        public LocalDatabaseCache(String batchId, String tenantId, String deploymentType, TCDataSerializeOption tcDataSerializeOption = TCDataSerializeOption.Xml)
            : base(tcDataSerializeOption)
        {
            try
            {
                _batchId = batchId;
                _connectionString = ConnectOrCreateLocalDatabase(tenantId, deploymentType);
            }
            catch (Exception ex)
            {
                LogTool.LogExceptionError(ex, "LocalDatabaseCache initialization failure");
                throw;
            }
        }

        /// <summary>
        /// Disposing removes this batch's rows but leaves the file and rows of other batches in
        /// place; an exception from Clear escapes Dispose.
        /// </summary>
        public override void Dispose()
        {
            Clear();
        }

        /// <summary> Attempts to create a local database using SqlCe. If the database already exists, the exception is caught and creation is skipped </summary>
        private static String ConnectOrCreateLocalDatabase(String tenantId, String deploymentType)
        {
            // The same name rules are used here and for the existence check below, so both refer
            // to the same file.
            String connectionString = BuildConnectionString(tenantId, deploymentType);
            bool databaseCreated = false;
            using (SqlCeEngine en = new SqlCeEngine { LocalConnectionString = connectionString })
            {
                try
                {
                    en.CreateDatabase();
                    // Set before the table is created, so a SqlCeException thrown by
                    // CreateCacheTable is always rethrown, even with the already-exists error
                    // code.
                    databaseCreated = true;
                    CreateCacheTable(connectionString);
                    string databaseFilePath = GetDatabaseFilePath(GetDatabaseFileName(tenantId, deploymentType));
                    LogTool.LogInfo("LocalDatabaseCache database is created at path '{0}'", databaseFilePath);
                }
                catch (SqlCeException ex)
                {
                    // 0x80004005 is the error code expected when the database file already exists;
                    // it is ignored only when CreateDatabase itself failed and the file is present.
                    // Any other failure is logged and rethrown. Because the table is created only
                    // right after CreateDatabase succeeds, a file left from an earlier run is
                    // assumed to already hold TC_Data.
                    if (databaseCreated || ex.ErrorCode != unchecked((int)0x80004005)
                        || !File.Exists(GetDatabaseFilePath(GetDatabaseFileName(tenantId, deploymentType))))
                    {
                        LogTool.LogExceptionError(ex, "Failed to create database");
                        throw;
                    }
                    LogTool.LogInfo("Local database is already exists. Skipping creation ({0})", ex.Message);
                }
            }

            return connectionString;
        }

        /// <summary>
        /// For tenant "t1" and deployment type "prod" this gives Data Source='&lt;temp
        /// folder&gt;\tcdata_t1_prod.cache'; the quotes keep a path with spaces as one value.
        /// </summary>
        private static String BuildConnectionString(String tenantId, String deploymentType)
        {
            var databaseFileName = GetDatabaseFileName(tenantId, deploymentType);
            var databaseFilePath = GetDatabaseFilePath(databaseFileName);

            return String.Format("Data Source='{0}'", databaseFilePath);
        }

        private static string GetDatabaseFilePath(string databaseFileName)
        {
            // Path.GetTempPath is per user, so different Windows accounts get separate cache
            // files.
            return Path.Combine(System.IO.Path.GetTempPath(), databaseFileName);
        }

        private static string GetDatabaseFileName(string tenantId, string deploymentType)
        {
            // An empty, null or "tenant-on-premise" tenant shares the single file tcdata.cache and
            // the deployment type is ignored.
            if (String.IsNullOrEmpty(tenantId) || tenantId == "tenant-on-premise")
                return String.Format("{0}.cache", "tcdata");

            // Example: tenant "t1", deployment "prod" gives tcdata_t1_prod.cache; a null
            // deployment type formats as empty, giving tcdata_t1_.cache.
            return String.Format("{0}_{1}_{2}.cache", "tcdata", tenantId, deploymentType);
        }
        
        /// <summary> Creates TC_DATA Table. If the table already exists, an exception is caught in Cache constructor </summary>
        private static void CreateCacheTable(String connectionString)
        {
            // ID carries no key or unique constraint, so one row per ID is kept only by
            // StoreItemInCache deleting before it inserts; Data is NOT NULL, so an entry must have
            // bytes.
            const string SQL_EXECUTE =
                "CREATE TABLE [TC_Data] (" +
                "[ID] UNIQUEIDENTIFIER NOT NULL, " +
                "[BatchID] NVARCHAR(255), " +
                "[Data] IMAGE NOT NULL," +
                "[Type] NVARCHAR (255) NOT NULL, " +
                "[LastUpdated] DATETIME NOT NULL);";

            using (SqlCeConnection conn = new SqlCeConnection(connectionString))
            {
                conn.Open();

                using (SqlCeCommand cmrinit = conn.CreateCommand())
                {
                    cmrinit.CommandText = SQL_EXECUTE;
                    cmrinit.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Only rows tagged with this instance's batch id are deleted; rows of other batches in the
        /// same file stay.
        /// </summary>
        public override void Clear()
        {
            ClearImpl(_connectionString, _batchId);
        }
        
        /// <summary>
        /// Takes the connection string and batch id as arguments rather than reading fields;
        /// failures are logged and rethrown.
        /// </summary>
        private static void ClearImpl(String connectionString, String batchId)
        {
            try
            {
                using (SqlCeConnection conn = new SqlCeConnection(connectionString))
                {
                    conn.Open();
                    using (SqlCeCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "DELETE FROM TC_DATA WHERE BatchId = @BATCHID";
                        cmd.Parameters.AddWithValue("@BATCHID", batchId);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                LogTool.LogExceptionError(ex, "LocalDatabaseCache.Clear failure");
                throw;
            }
        }

        /// <summary>
        /// Deletes by ID alone, so a matching row is removed even when another batch stored it.
        /// </summary>
        protected override void DeleteItemFromCache(String id)
        {
            using (SqlCeConnection conn = new SqlCeConnection(_connectionString))
            {
                conn.Open();

                var command = "DELETE FROM TC_DATA WHERE ID=@ID";

                using (SqlCeCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = command;
                    cmd.Parameters.AddWithValue("@ID", id);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The IN list holds one parameter per id, all in a single statement.
        /// </summary>
        protected override void DeleteItemsFromCache(IList<String> ids)
        {
            using (SqlCeConnection conn = new SqlCeConnection(_connectionString))
            {
                conn.Open();

                using (SqlCeCommand cmd = conn.CreateCommand())
                {
                    StringBuilder deleteByIdQuery = new StringBuilder("DELETE FROM TC_DATA WHERE ID in (");
                    AppendParameterList(deleteByIdQuery, cmd, ids).Append(")");

                    cmd.CommandText = deleteByIdQuery.ToString();
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// After this call the row belongs to this instance's batch and its LastUpdated is the
        /// client's current UTC time.
        /// </summary>
        protected override void StoreItemInCache(String id, Byte[] data, Type type)
        {
            using (TransactionScope transactionScope = new TransactionScope())
            {
                using (SqlCeConnection conn = new SqlCeConnection(_connectionString))
                {
                    conn.Open();

                    // Delete is applied to the row and then insert is used to add the row again. 
                    var command = "DELETE FROM TC_DATA WHERE ID=@ID";
                    using (SqlCeCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = command;
                        cmd.Parameters.AddWithValue("@ID", id);
                        cmd.ExecuteNonQuery();
                    }

                    command = "INSERT INTO TC_DATA (ID,BATCHID,DATA,TYPE,LASTUPDATED) VALUES (@ID,@BATCHID,@DATA,@TYPE,@LASTUPD)";

                    using (SqlCeCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = command;
                        cmd.Parameters.AddWithValue("@ID", id);
                        cmd.Parameters.AddWithValue("@BATCHID", _batchId);
                        cmd.Parameters.AddWithValue("@DATA", data);
                        cmd.Parameters.AddWithValue("@TYPE", type.FullName + ", " + type.Assembly.GetName().Name);
                        cmd.Parameters.AddWithValue("@LASTUPD", DateTime.UtcNow);
                        cmd.ExecuteNonQuery();
                    }
                    // Complete is reached only after both commands succeed; if either throws, the
                    // scope is disposed without it and the transaction is rolled back, so the
                    // delete does not stand alone.
                    transactionScope.Complete();
                }
            }
        }

        /// <summary>
        /// Checks across every batch in the file, not only this instance's.
        /// </summary>
        protected override bool IsInCache(String id)
        {
            using (SqlCeConnection conn = new SqlCeConnection(_connectionString))
            {
                conn.Open();

                var command = "Select ID from TC_DATA where ID=@ID";

                using (SqlCeCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = command;
                    cmd.Parameters.AddWithValue("@ID", id);
                    return cmd.ExecuteScalar() != null;
                }
            }
        }

        /// <summary>
        /// A missing row returns null with type left null; the stored Type value is resolved again
        /// on every read.
        /// </summary>
        protected override Byte[] GetItemFromCache(String id, out Type type)
        {
            type = null;
            using (SqlCeConnection conn = new SqlCeConnection(_connectionString))
            {
                conn.Open();

                var command = "Select DATA,TYPE from TC_DATA where ID=@ID";

                using (SqlCeCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = command;
                    cmd.Parameters.AddWithValue("@ID", id);
                    using (SqlCeDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            var binary = reader.GetSqlBinary(0);
                            // Type.GetType receives the FullName and assembly name written at store
                            // time. It returns null for types whose assembly cannot be loaded.
                            type = Type.GetType(reader.GetString(1));
                            return !binary.IsNull ? binary.Value : null;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same batching as the server cache: 2000 ids give one pass, 2001 give two passes
        /// of 2000 and 1. Only ids present in the file come back, in the order the reader returns
        /// them.
        /// </summary>
        protected override IEnumerable<TCData> GetItemsFromCache(ICollection<String> ids)
        {
            var result = new List<TCData>();

            if (ids.Count <= 0)
            {
                return result;
            }

            using (SqlCeConnection conn = new SqlCeConnection(_connectionString))
            {
                conn.Open();

                using (SqlCeCommand cmd = conn.CreateCommand())
                {
                    var processedCounter = 0;

                    do
                    {
                        var takeCount = (ids.Count - processedCounter > 2000) ? 2000 : (ids.Count - processedCounter);
                        var idsPart = ids.Skip(processedCounter).Take(takeCount).ToList();
                        if (ids.Count - processedCounter > 2000)
                        {
                            processedCounter += 2000;
                        }
                        else
                        {
                            processedCounter += takeCount;
                        }

                        StringBuilder getByIdQuery = new StringBuilder("Select id,DATA,TYPE from TC_DATA where ID in (");
                        // Reusing one command means the previous batch's @id parameters must be
                        // dropped before the new ones with the same names are bound.
                        cmd.Parameters.Clear();
                        AppendParameterList(getByIdQuery, cmd, idsPart).Append(")");
                        cmd.CommandText = getByIdQuery.ToString();

                        using (SqlCeDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var id = reader.GetSqlGuid(0).ToString();
                                var binary = reader.GetSqlBinary(1);
                                var type = Type.GetType(reader.GetString(2));
                                result.Add(new TCData(id, (binary.IsNull ? null : binary.Value), type));
                            }
                        }
                    } while (processedCounter != ids.Count);
                }
            }

            return result;
        }

        private static StringBuilder AppendParameterList(StringBuilder builder, SqlCeCommand command, IList<string> list)
        {
            for (var index = 0; index < list.Count; index++)
            {
                string parameterName = "@id" + index;
                builder.Append(parameterName).Append(',');
                command.Parameters.AddWithValue(parameterName, list[index]);
            }

            // Drops the trailing comma left by the loop: "in (@id0,@id1," becomes "in (@id0,@id1",
            // and the caller then appends ")".
            builder.Length -= 1;
            return builder;
        }
    }
}
