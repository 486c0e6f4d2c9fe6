/*
 * Keeps a project's training set archive in one row of a file-stream table, keyed by the project's
 * object id. Reading runs one SELECT and wraps the bytes in a read-only memory stream. Writing
 * buffers everything in memory, and on Dispose one MERGE either updates the row or inserts it. The
 * caller must dispose the write stream for anything to be stored, and call SetError before that to
 * throw the data away.
 */
using System;
using System.Data;
using System.IO;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.SqlFileStream
{
    /// <summary>
    /// The training set of a project in the file-stream table CAPTURE_TRAINING_SETS_FILE_STORAGE.
    /// A write stream stores what was written when it is closed, adding the row when the project
    /// has none, unless SetError marked the write as failed.
    /// </summary>
    internal class TrainingSetStream : MemoryStream
    {
        private const string SelectStatement = @"SELECT [TRAINING_SETS_ZIP]
                                    FROM [CAPTURE_TRAINING_SETS_FILE_STORAGE]
                                    WHERE [CAPTURE_OBJECT_ID] = @Id";

        /// <summary>
        /// Keyed on the id, so a second write for the same project replaces the archive rather than
        /// adding a row.
        /// </summary>
        private const string MergeStatement = @"MERGE INTO [CAPTURE_TRAINING_SETS_FILE_STORAGE] AS Target
                                    USING (VALUES (@Id)) AS Source (Id)
                                    ON Target.[CAPTURE_OBJECT_ID] = Source.Id
                                    WHEN MATCHED THEN
                                        UPDATE SET [TRAINING_SETS_ZIP] = @Data
                                    WHEN NOT MATCHED BY TARGET THEN
                                        INSERT ([CAPTURE_OBJECT_ID], [TRAINING_SETS_ZIP]) VALUES (Source.Id, @Data);";

        private readonly Guid _id;
        private bool _failed;
        /// <summary>
        /// Set before the write, so a second Dispose, as with using plus an explicit Close, does
        /// not store twice.
        /// </summary>
        private bool _stored;

        private TrainingSetStream(Guid id)
        {
            _id = id;
        }

        public static TrainingSetStream OpenWrite(Guid id)
        {
            // The constructor is private, so only this path gives a stream that stores on close;
            // reads go through OpenRead.
            return new TrainingSetStream(id);
        }

        /// <summary>
        /// Stream.Null when the project has no training set in the table.
        /// </summary>
        public static Stream OpenRead(Guid id)
        {
            var databaseAccessor = new DatabaseAccessor(GlobalSettings.MainDBConnectionString, DatabaseType.SqlServer);
            object data = databaseAccessor.ExecuteScalar(CreateCommand(databaseAccessor, SelectStatement, id));
            // A NULL column, a missing row or a zero-length array all give Stream.Null; otherwise
            // the result is a read-only stream over the fetched bytes.
            return data is byte[] bytes && bytes.Length > 0 ? new MemoryStream(bytes, false) : Stream.Null;
        }

        public void SetError()
        {
            // Only blocks the store at Dispose; what was written stays in memory until then.
            _failed = true;
        }

        protected override void Dispose(bool disposing)
        {
            // disposing is false when a finalizer calls this, so the database is written only on
            // an explicit dispose.
            if (disposing && !_failed && !_stored)
            {
                _stored = true;
                var databaseAccessor = new DatabaseAccessor(GlobalSettings.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = CreateCommand(databaseAccessor, MergeStatement, _id);
                // ToArray takes the whole buffer whatever the Position, so seeking back before
                // closing does not cut the data short.
                databaseAccessor.AddInParameter(command, "@Data", DbType.Binary, ToArray());
                databaseAccessor.ExecuteNonQuery(command);
            }
            base.Dispose(disposing);
        }

        private static DatabaseCommand CreateCommand(DatabaseAccessor databaseAccessor, string sql, Guid id)
        {
            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
            command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
            // Both statements find the row by this one Guid parameter.
            databaseAccessor.AddInParameter(command, "@Id", DbType.Guid, id);
            return command;
        }
    }
}
