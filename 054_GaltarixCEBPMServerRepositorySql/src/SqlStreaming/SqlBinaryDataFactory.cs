/*
 * Builds read and write access to one binary column of one row, with the SQL put together from the
 * table and column names that a Take method fixes. A Take method creates a Builder, WithId and
 * WithVersion fill in the key, and Finish checks the key and wraps the builder in a BinaryData.
 * That BinaryData shares the builder with every stream it opens. Reads run one SELECT into a
 * read-only memory stream; writes buffer in memory and run one UPDATE on dispose.
 */
using System;
using System.Data;
using System.IO;
using DalsaTix.Core.Model;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.SqlStreaming
{
    /// <summary>
    /// Reaches the binary column of one row of a capture table: Take... names the table, With...
    /// the row, Finish gives the data. A read gives the column's bytes (empty when the row or its
    /// data is missing); a write replaces them when the stream is closed, on a row that exists.
    /// </summary>
    internal static class SqlBinaryDataFactory
    {
        public static Builder TakeTrainingSetsTable()
        {
            // No version column: the row is found by id alone, and WithVersion has no effect on
            // the SQL.
            return new Builder("CAPTURE_TRAINING_SETS", "CAPTURE_OBJECT_ID", null, "TRAINING_SETS_ZIP");
        }

        public static Builder TakeCaptureProjectTable()
        {
            // Keyed by id and version, so Finish requires both.
            return new Builder("CAPTURE_PROJECT", "ID", "VERSION", "PROJECT_FOLDER_ZIP");
        }

        internal class Builder
        {
            private readonly string _table;
            private readonly string _idColumn;
            private readonly string _versionColumn;
            private readonly string _dataColumn;
            /// <summary>
            /// Taken as raw bytes and bound as Binary.
            /// </summary>
            private byte[] _id;
            /// <summary>
            /// Nullable so that Finish can tell a version that was never set from a version of
            /// zero.
            /// </summary>
            private double? _version;

            public Builder(string table, string idColumn, string versionColumn, string dataColumn)
            {
                _table = table;
                _idColumn = idColumn;
                _versionColumn = versionColumn;
                _dataColumn = dataColumn;
            }

            public Builder WithId(byte[] id)
            {
                _id = id;
                return this;
            }

            public Builder WithVersion(double version)
            {
                _version = version;
                return this;
            }

            /// <summary>
            /// Checks only that the key parts this table needs were given, not that a matching row
            /// exists.
            /// </summary>
            public IBinaryData Finish()
            {
                if (_id == null)
                {
                    throw new InvalidOperationException("The row of " + _table + " must be given by its id.");
                }
                if (_versionColumn != null && !_version.HasValue)
                {
                    throw new InvalidOperationException("The row of " + _table + " must be given by its version.");
                }
                return new BinaryData(this);
            }

            internal string WhereClause => " WHERE [" + _idColumn + "] = @Id" + (_versionColumn == null ? string.Empty : " AND [" + _versionColumn + "] = @Version");

            internal DatabaseCommand CreateCommand(DatabaseAccessor databaseAccessor, string sql)
            {
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
                command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                databaseAccessor.AddInParameter(command, "@Id", DbType.Binary, _id);
                if (_versionColumn != null)
                {
                    // The double version is bound as Decimal, as ProjectDatabaseWriter also binds
                    // it.
                    databaseAccessor.AddInParameter(command, "@Version", DbType.Decimal, _version.Value);
                }
                return command;
            }

            /// <summary>
            /// Table and column names come only from the Take methods; the key values go in as
            /// parameters.
            /// </summary>
            internal string SelectStatement => "SELECT [" + _dataColumn + "] FROM [" + _table + "]" + WhereClause;

            /// <summary>
            /// An UPDATE only: when no row matches, nothing is stored and no error is raised here.
            /// </summary>
            internal string UpdateStatement => "UPDATE [" + _table + "] SET [" + _dataColumn + "] = @Data" + WhereClause;
        }

        private class BinaryData : IBinaryData
        {
            /// <summary>
            /// Shared rather than copied, so calling WithId or WithVersion after Finish changes
            /// which row later streams reach.
            /// </summary>
            private readonly Builder _builder;

            public BinaryData(Builder builder)
            {
                _builder = builder;
            }

            public Stream OpenRead()
            {
                var databaseAccessor = new DatabaseAccessor(GlobalSettings.MainDBConnectionString, DatabaseType.SqlServer);
                object data = databaseAccessor.ExecuteScalar(_builder.CreateCommand(databaseAccessor, _builder.SelectStatement));
                // A missing row or a NULL column gives an empty stream instead of null.
                return new MemoryStream(data as byte[] ?? new byte[0], false);
            }

            public Stream OpenWrite()
            {
                // Each call gives a new buffer; nothing reaches the column until that stream is
                // disposed.
                return new WriteStream(_builder);
            }
        }

        /// <summary>
        /// Collects what is written and stores it in the column when closed.
        /// </summary>
        private class WriteStream : MemoryStream
        {
            private readonly Builder _builder;
            private bool _stored;

            public WriteStream(Builder builder)
            {
                _builder = builder;
            }

            protected override void Dispose(bool disposing)
            {
                // No write when a finalizer calls this, and at most one write per stream.
                if (disposing && !_stored)
                {
                    _stored = true;
                    var databaseAccessor = new DatabaseAccessor(GlobalSettings.MainDBConnectionString, DatabaseType.SqlServer);
                    DatabaseCommand command = _builder.CreateCommand(databaseAccessor, _builder.UpdateStatement);
                    // ToArray takes the whole buffer whatever the Position.
                    databaseAccessor.AddInParameter(command, "@Data", DbType.Binary, ToArray());
                    databaseAccessor.ExecuteNonQuery(command);
                }
                base.Dispose(disposing);
            }
        }
    }
}
