/*
 * Runs SQL text on connections obtained from a SqlConnectionProvider. Each method takes a
 * connection through CreateConnection, builds a command, lets caller delegates bind parameters or
 * consume rows, and then disposes the wrapper, so inside a provider scope the shared connection
 * stays open while outside one it is closed. Merge bulk-copies a DataTable into a global temporary
 * table, then generates and runs a MERGE that updates matching rows and inserts the rest. Every
 * public method except the constructor is virtual, so a subclass can replace execution, and
 * verbose trace events record queries and counts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Diagnostics;

namespace Galtarix.ApAgility.DatabaseLib
{
    /// <summary>
    /// Executes SQL commands.
    /// </summary>
    public class SqlExecutor
    {
        /// <summary>
        /// Trace source.
        /// </summary>
        private static readonly TraceSource TraceSource = new TraceSource("Galtarix.ApAgility.DatabaseLib");

        /// <summary>
        /// The <see cref="SqlConnectionProvider"/> object.
        /// </summary>
        private readonly SqlConnectionProvider connectionProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlExecutor"/> class.
        /// </summary>
        /// <param name="connectionProvider">The connection provider.</param>
        public SqlExecutor(SqlConnectionProvider connectionProvider)
        {
            // The provider is shared, not owned: the executor never disposes it, and the
            // provider's scope state decides whether each call reuses a connection.
            this.connectionProvider = connectionProvider;
        }

        /// <summary>
        /// Executes a database query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="bindParameters">The delegate to add parameters.</param>
        /// <param name="getResults">The delegate to process the retrieved record.</param>
        public virtual void ExecuteReader(string query, Action<SqlCommand> bindParameters, Action<IDataRecord> getResults)
        {
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, $"ExecuteReader, query:\n{query}");
            // Disposing this wrapper closes the connection only when the provider opened it
            // outside a scope; an external connection, or one held by an open scope, stays alive
            // for later calls.
            using (SqlConnectionWrapper connection = connectionProvider.CreateConnection())
            using (SqlCommand command = new SqlCommand(query, connection.Connection))
            {
                // Parameters must be bound before the command runs; a delegate that adds nothing
                // suits parameterless queries.
                bindParameters(command);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    int recordsCount = 0;
                    while (reader.Read())
                    {
                        // The reader itself is passed as the record, so getResults must copy
                        // values out during the call, because the same object moves to the next
                        // row afterwards.
                        getResults(reader);
                        recordsCount++;
                    }

                    // Logged only when reading ends without an exception; an empty result logs a
                    // count of 0.
                    TraceSource.TraceEvent(TraceEventType.Verbose, 0, $"ExecuteReader, number of read records: {recordsCount}");
                }
            }
        }

        /// <summary>
        /// Executes a database command.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="bindParameters">The delegate to add parameters.</param>
        /// <returns>The number of updated records.</returns>
        public virtual int ExecuteNonQuery(string query, Action<SqlCommand> bindParameters)
        {
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, $"ExecuteNonQuery, query:\n{query}");
            using (SqlConnectionWrapper connection = connectionProvider.CreateConnection())
            using (SqlCommand command = new SqlCommand(query, connection.Connection))
            {
                bindParameters(command);
                // SqlCommand reports rows affected by INSERT, UPDATE or DELETE statements and -1
                // for other statement types.
                int updatedCount = command.ExecuteNonQuery();
                TraceSource.TraceEvent(TraceEventType.Verbose, 0, $"ExecuteNonQuery, updated records: {updatedCount}");
                return updatedCount;
            }
        }

        /// <summary>
        /// Executes query returning single value.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="bindParameters">The delegate to add parameters.</param>
        /// <returns>The SQL command result.</returns>
        public virtual object ExecuteScalar(string query, Action<SqlCommand> bindParameters)
        {
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, $"ExecuteScalar, query:\n{query}");
            using (SqlConnectionWrapper connection = connectionProvider.CreateConnection())
            using (SqlCommand command = new SqlCommand(query, connection.Connection))
            {
                bindParameters(command);
                // The first column of the first row comes back, null when there are no rows and
                // DBNull.Value when that cell is a database null; RecordReaderHelper.IsNull treats
                // both as null.
                object result = command.ExecuteScalar();
                TraceSource.TraceEvent(TraceEventType.Verbose, 0, $"ExecuteScalar, result: {result}");
                return result;
            }
        }

        /// <summary>
        /// Inserts a collection of items.
        /// </summary>
        /// <typeparam name="TItem">The inserted items type.</typeparam>
        /// <param name="query">The query.</param>
        /// <param name="collection">The collection.</param>
        /// <param name="createParameters">The delegate to add parameters.</param>
        /// <param name="setParameters">The delegate to set the argument as command parameter.</param>
        public virtual void InsertCollection<TItem>(string query, IEnumerable<TItem> collection, Action<SqlCommand> createParameters, Action<SqlCommand, TItem> setParameters)
        {
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, $"InsertCollection, query:\n{query}");
            using (SqlConnectionWrapper connection = connectionProvider.CreateConnection())
            using (SqlCommand command = new SqlCommand(query, connection.Connection))
            {
                // createParameters runs once to declare the parameters and setParameters reassigns
                // their values per item, so one command object and one connection serve every row.
                createParameters(command);
                int recordsCount = 0;
                foreach (TItem item in collection)
                {
                    setParameters(command, item);
                    // Each item is a separate round trip; an exception ends the loop, and items
                    // executed before it are not undone by this method.
                    command.ExecuteNonQuery();
                    recordsCount++;
                }

                TraceSource.TraceEvent(TraceEventType.Verbose, 0, $"InsertCollection, number of inserted records: {recordsCount}");
            }
        }

        /// <summary>
        /// Upserts importedDataTable into tableName and returns the MERGE row count, which covers
        /// both updated and inserted rows. createTempTableStatement must create the table named
        /// ##tableName with columns named as in importedDataTable, and mergeColumns name the key
        /// columns that match source rows to target rows.
        /// </summary>
        public virtual int Merge(DataTable importedDataTable, string tableName, string createTempTableStatement, string[] mergeColumns)
        {
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, $"SQL Merge for {tableName}");
            // Empty strings and an empty key array are also rejected with ArgumentNullException
            // rather than ArgumentException.
            if (importedDataTable == null)
            {
                throw new ArgumentNullException(nameof(importedDataTable));
            }

            if (string.IsNullOrEmpty(tableName))
            {
                throw new ArgumentNullException(nameof(tableName));
            }

            if (string.IsNullOrEmpty(createTempTableStatement))
            {
                throw new ArgumentNullException(nameof(createTempTableStatement));
            }

            if (mergeColumns == null || mergeColumns.Length == 0)
            {
                throw new ArgumentNullException(nameof(mergeColumns));
            }


            // A tableName of Orders gives ##Orders; a global temporary table is visible to other
            // sessions, so concurrent merges into the same table use the same temporary name.
            string tempTable = $"##{tableName}";
            // Creation, bulk copy, MERGE and DROP all run on this one connection, so the temporary
            // table exists for every step.
            using (SqlConnectionWrapper connection = connectionProvider.CreateConnection())
            {
                using (SqlCommand createTableHandle = new SqlCommand(createTempTableStatement, connection.Connection))
                {
                    createTableHandle.ExecuteNonQuery();
                }

                using (SqlBulkCopy bulkCopy = new SqlBulkCopy(connection.Connection))
                {
                    // The bulk copy may run up to 1800 seconds and sends rows to the server in
                    // batches of 10000.
                    bulkCopy.BulkCopyTimeout = 1800;
                    bulkCopy.BatchSize = 10000;
                    bulkCopy.EnableStreaming = true;
                    bulkCopy.DestinationTableName = tempTable;
                    // Setup Column Mappings
                    for (int i = 0; i < importedDataTable.Columns.Count; i++)
                    {
                        DataColumn col = importedDataTable.Columns[i];
                        // Columns are mapped by name to the same name, so the temporary table's
                        // column order does not matter but its names must match.
                        bulkCopy.ColumnMappings.Add(col.ToString(), col.ToString());
                    }

                    bulkCopy.WriteToServer(importedDataTable);
                }

                DataColumnCollection dataColumnCollection = importedDataTable.Columns;
                List<string> columns = new List<string>(dataColumnCollection.Count);
                foreach (DataColumn column in dataColumnCollection)
                {
                    string columnName = column.ColumnName;
                    columns.Add(columnName);
                }

                // Three lists are built in the same column order; columns Id and Name give "Id,
                // Name", "Target.Id = Source.Id, Target.Name = Source.Name" and "Source.Id,
                // Source.Name".
                StringBuilder targetColumns = new StringBuilder();
                StringBuilder targetSetColumns = new StringBuilder();
                StringBuilder selectColumns = new StringBuilder();
                foreach (string column in columns)
                {
                    // The set list is empty only before the first column, so it serves as the
                    // separator flag for all three builders at once.
                    if (targetSetColumns.Length > 0)
                    {
                        targetColumns.Append(", ");
                        targetSetColumns.Append(", ");
                        selectColumns.Append(", ");
                    }

                    targetColumns.Append(column);
                    targetSetColumns.Append($"Target.{column} = Source.{column}");
                    selectColumns.Append($"Source.{column}");
                }

                // Keys Id and Region give "Target.Id = Source.Id and Target.Region =
                // Source.Region".
                StringBuilder setKeysEqualsCondition = new StringBuilder();
                for (int i = 0; i < mergeColumns.Length; i++)
                {
                    if (i > 0)
                    {
                        setKeysEqualsCondition.Append(" and ");
                    }

                    setKeysEqualsCondition.Append($"Target.{mergeColumns[i]} = Source.{mergeColumns[i]}");
                }

                // Every imported column, key columns included, is assigned on a match; SQL Server
                // requires the terminating semicolon after a MERGE statement.
                string mergeQuery = $"MERGE INTO {tableName} AS Target " +
                                    $"USING {tempTable} AS Source " +
                                    $"ON {setKeysEqualsCondition} " +
                                    $"WHEN MATCHED THEN " +
                                    $"UPDATE SET {targetSetColumns} " +
                                    $"WHEN NOT MATCHED THEN " +
                                    $"INSERT ({targetColumns}) VALUES ({selectColumns});";

                TraceSource.TraceEvent(TraceEventType.Verbose, 0, $"Merge statement\n:{mergeQuery}");
                int result;
                using (SqlCommand command = new SqlCommand(mergeQuery, connection.Connection))
                {
                    // Allows the MERGE the same 1800 seconds as the bulk copy, replacing the
                    // command's default timeout.
                    command.CommandTimeout = 1800;
                    result = command.ExecuteNonQuery();
                }

                using (SqlCommand dropTableHandle = new SqlCommand($"DROP TABLE {tempTable};", connection.Connection))
                {
                    // The global temporary table is removed once merged so the name is free for the next import.
                    dropTableHandle.ExecuteNonQuery();
                }

                TraceSource.TraceEvent(TraceEventType.Verbose, 0, $"Merge, number of merged records: {result}");
                
                // The value from the DROP is discarded; only the MERGE count is returned.
                return result;
            }
        }
    }
}
