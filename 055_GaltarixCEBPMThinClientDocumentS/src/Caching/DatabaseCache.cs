/*
 * Stores, reads and deletes cache entries in the TC_DATA table of a SQL Server database named by
 * the application configuration. The static constructor installs a default retry manager, and each
 * instance takes its SQL connection retry policy and connection string from it once at
 * construction. Each operation opens its own ReliableSqlConnection and runs one command, or one
 * command per batch of ids, then disposes it, so no connection is held between calls. Entries are
 * keyed by ID and carry serialized bytes plus the type name used to rebuild the object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Transactions;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching
{
    /// <summary> Provides data caching support using SQL database </summary>
    internal class DatabaseCache : DatabaseCacheBase
    {
        /// <summary>
        /// Default SQL connection retry policy from the retry manager; every connection this class
        /// opens is built with it.
        /// </summary>
        private readonly RetryPolicy _retryPolicy;
        /// <summary>
        /// Read once from configuration in the constructor and shared by every operation.
        /// </summary>
        private readonly String _connectionString;

        /// <summary>
        /// MERGE turns the store into a single statement: an existing id has its DATA, TYPE and
        /// LASTUPDATED replaced. ROWLOCK limits locking to the row being
        /// changed. No BatchID is written here, so this store does not group items by batch.
        /// </summary>
        private static readonly String UPDATE_SQL = new StringBuilder()
            .Append("MERGE INTO TC_DATA WITH (ROWLOCK) AS tgt ")
            .Append("USING (SELECT @ID) AS src (ID) ")
            .Append("  ON tgt.ID = src.ID ")
            .Append("WHEN MATCHED THEN ")
            .Append("  UPDATE SET DATA=@DATA,TYPE=@TYPE,LASTUPDATED=GETUTCDATE() ")
            .Append("WHEN NOT MATCHED THEN ")
            .Append("  INSERT (ID,DATA,TYPE,LASTUPDATED) VALUES (@ID,@DATA,@TYPE,GETUTCDATE());")
            .ToString();

        /// <summary>
        /// Runs once per AppDomain before the first instance is built, so RetryManager.Instance is
        /// available to the instance constructor.
        /// </summary>
        [SuppressMessage("Microsoft.Documentation", "CA1600:DoNotUseSuppressionAttributes")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        static DatabaseCache()
        {
            try
            {
                // The default policy comes from configuration; an InvalidOperationException raised
                // here is swallowed so type initialisation still completes.
                RetryManager.SetDefault(RetryPolicyFactory.CreateDefault(), false);
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// The serialize option is passed to the base class; any failure to get the policy or
        /// connection string is logged and rethrown, so no instance without them is returned.
        /// </summary>
        public DatabaseCache(TCDataSerializeOption tcDataSerializeOption = TCDataSerializeOption.Xml)
            : base(tcDataSerializeOption)
        {
            try
            {
                RetryManager manager = RetryManager.Instance;
                _retryPolicy = manager.GetDefaultSqlConnectionRetryPolicy();
                _connectionString = ConfigurationManager.GetInstance().GetDbConnectionString();
                // This logs that the connection string was loaded, at debug level.
                LogTool.LogDebug("DatabaseCache ctor: connection string loaded");
            }
            catch (Exception ex)
            {
                LogTool.LogExceptionError(ex, "DatabaseCache ctor failure");
                throw;
            }
        }

        /// <summary>
        /// Removes every row in TC_DATA, whatever code stored it; failures are logged and rethrown
        /// to the caller.
        /// </summary>
        public override void Clear()
        {
            try
            {
                using (ReliableSqlConnection conn = new ReliableSqlConnection(_connectionString, _retryPolicy))
                {
                    conn.Open();

                    using (SqlCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "DELETE FROM TC_DATA";
                        // The retrying execute repeats the statement on transient faults as the
                        // connection's policy allows.
                        cmd.ExecuteNonQueryWithRetry();
                    }
                }
            }
            catch (Exception ex)
            {
                LogTool.LogExceptionError(ex, "DatabaseCache.Clear failure");
                throw;
            }
        }

        /// <summary>
        /// Deletes the single row whose ID equals id; an id with no row is not an error, the
        /// statement just affects nothing.
        /// </summary>
        protected override void DeleteItemFromCache(String id)
        {
            using (ReliableSqlConnection conn = new ReliableSqlConnection(_connectionString, _retryPolicy))
            {
                conn.Open();

                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "DELETE FROM TC_DATA WHERE ID=@ID";
                    cmd.Parameters.AddWithValue("@ID", id);
                    cmd.ExecuteNonQueryWithRetry();
                }
            }
        }

        protected override void DeleteItemsFromCache(IList<String> ids)
        {
            using (ReliableSqlConnection conn = new ReliableSqlConnection(_connectionString, _retryPolicy))
            {
                conn.Open();

                using (SqlCommand cmd = conn.CreateCommand())
                {
                    StringBuilder deleteByIdQuery = new StringBuilder("DELETE FROM TC_DATA WHERE ID in (");
                    AppendParameterList(deleteByIdQuery, cmd, ids).Append(")");

                    cmd.CommandText = deleteByIdQuery.ToString();
                    cmd.ExecuteNonQueryWithRetry();
                }
            }
        }

        /// <summary>
        /// Writes or replaces one entry through the MERGE in UPDATE_SQL, so calling it twice with
        /// the same id leaves a single row holding the latest data.
        /// </summary>
        protected override void StoreItemInCache(String id, Byte[] data, Type type)
        {
            using (ReliableSqlConnection conn = new ReliableSqlConnection(_connectionString, _retryPolicy))
            {
                conn.Open();
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = UPDATE_SQL;
                    cmd.Parameters.AddWithValue("@ID", id);
                    cmd.Parameters.AddWithValue("@DATA", data);
                    // Stored as "Namespace.Type, AssemblyName", a form Type.GetType can resolve
                    // when the entry is read back.
                    cmd.Parameters.AddWithValue("@TYPE", type.FullName + ", " + type.Assembly.GetName().Name);

                    cmd.ExecuteNonQueryWithRetry();
                }
            }
        }

        /// <summary>
        /// Returns true when a row with this ID exists; ExecuteScalar yields null when the query
        /// returns no row.
        /// </summary>
        protected override Boolean IsInCache(String id)
        {
            using (ReliableSqlConnection conn = new ReliableSqlConnection(_connectionString, _retryPolicy))
            {
                conn.Open();

                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "Select ID from TC_DATA where ID=@ID";
                    cmd.Parameters.AddWithValue("@ID", id);
                    return cmd.ExecuteScalar() != null;
                }
            }
        }

        /// <summary>
        /// Returns null with type left null when no row matches; when the row exists but DATA is
        /// NULL, null is returned but type is still filled in.
        /// </summary>
        protected override Byte[] GetItemFromCache(String id, out Type type)
        {
            type = null;
            using (ReliableSqlConnection conn = new ReliableSqlConnection(_connectionString, _retryPolicy))
            {
                conn.Open();

                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "Select DATA,TYPE from TC_DATA where ID=@ID";
                    cmd.Parameters.AddWithValue("@ID", id);
                    using (SqlDataReader reader = cmd.ExecuteReaderWithRetry())
                    {
                        if (reader.Read())
                        {
                            var binary = reader.GetSqlBinary(0);
                            // The type is resolved from the stored FullName and assembly name;
                            // Type.GetType returns null when that assembly cannot be loaded.
                            type = Type.GetType(reader.GetString(1));
                            return !binary.IsNull ? binary.Value : null;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns entries for the ids that exist, in the order the database returns them; ids with
        /// no row are simply absent and an empty collection gives an empty list without touching
        /// the database.
        /// </summary>
        protected override IEnumerable<TCData> GetItemsFromCache(ICollection<String> ids)
        {
            IList<TCData> result = new List<TCData>();

            if (ids.Count <= 0)
            {
                return result;
            }

            using (ReliableSqlConnection conn = new ReliableSqlConnection(_connectionString, _retryPolicy))
            {
                conn.Open();

                using (SqlCommand cmd = conn.CreateCommand())
                {
                    var processedCounter = 0;

                    do
                    {
                        // Ids are sent in batches of at most 2000 parameters, below SQL Server's
                        // limit of 2100 per request. For 4500 ids the loop runs three times with
                        // 2000, 2000 and 500 ids, and stops when processedCounter reaches 4500.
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
                        // The same command is reused for every batch, so the previous batch's
                        // parameters must be removed before new ones with the same names are
                        // added.
                        cmd.Parameters.Clear();
                        AppendParameterList(getByIdQuery, cmd, idsPart).Append(")");
                        cmd.CommandText = getByIdQuery.ToString();

                        using (SqlDataReader reader = cmd.ExecuteReaderWithRetry())
                        {
                            while (reader.Read())
                            {
                                // The returned id is taken from the stored GUID, not from the
                                // caller's string.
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
    }
}
