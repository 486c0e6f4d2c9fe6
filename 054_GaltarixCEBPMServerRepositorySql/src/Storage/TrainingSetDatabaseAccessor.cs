/*
 * Stores one training set per project in CAPTURE_TRAINING_SETS, keyed by the project id converted
 * to bytes. Saving first makes sure a row with that key exists, then streams the data into it
 * through the SQL binary data factory. Reads return Stream.Null when the stored data is empty, and
 * the byte variant turns that into null. Database errors from the SQL statements are rethrown as
 * system exceptions with an unexpected-database-error code.
 */
using System;
using System.Data.Common;
using System.IO;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Interfaces.Repository;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.SqlStreaming;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    internal class TrainingSetDatabaseAccessor : BaseRepository, ITrainingSetDatabaseAccessor, IDatabaseService
    {
        private static readonly Logger Log = Logger.GetTransConfLogger();

        /// <summary>
        /// The row must exist before UpdateTrainingSet opens its write stream, so these two calls
        /// cannot be swapped.
        /// </summary>
        public void SaveTrainingSet(ProjectIdentity projectIdentity, Stream trainingSet)
        {
            CreateTrainingSetRow(projectIdentity);
            UpdateTrainingSet(projectIdentity, trainingSet);
        }

        private void CreateTrainingSetRow(ProjectIdentity projectIdentity)
        {
            ArgumentValidator.ValidateForNotNull(nameof(projectIdentity), projectIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(
                nameof(projectIdentity) + "." + nameof(projectIdentity.Id), projectIdentity.Id);

            Log.LogInfo("TrainingSetDatabaseAccessor::Save training set for project id {0}", projectIdentity.Id);

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // The merge inserts only when no row has the id, so saving twice for one project
                // keeps a single row and does not fail on a duplicate key; an existing row is not
                // touched by this statement.
                const string mergeStatement = @"MERGE INTO [CAPTURE_TRAINING_SETS] AS Target
                                            USING (VALUES (@NewId))
                                                   AS Source (NewId)
                                            ON Target.[CAPTURE_OBJECT_ID] = Source.NewId
                                            WHEN NOT MATCHED BY TARGET THEN
                                                INSERT ([CAPTURE_OBJECT_ID]) VALUES (NewId);";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(mergeStatement);
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                databaseAccessor.AddInParameter(dbCommand, "@NewId", System.Data.DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(projectIdentity.Id));
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.UnexpectedDBError, ex);
            }
        }

        private void UpdateTrainingSet(ProjectIdentity projectIdentity, Stream trainingSet)
        {
            // A null stream leaves the row created by the merge holding only its id.
            if (trainingSet == null)
            {
                // nothing to do
                return;
            }

            Log.LogInfo("Writing the training set stream to the database.");
            using (Stream tableWriteStream =
                    SqlBinaryDataFactory.TakeTrainingSetsTable().WithId(
                    BinaryConverter.ConvertStringToByte(projectIdentity.Id)).Finish().OpenWrite())
            {
                // CopyTo copies from the input's current position, in 32768-byte chunks.
                trainingSet.CopyTo(tableWriteStream, 32768);
            }
        }

        /// <summary>
        /// There is no argument check here, so a null identity fails with a NullReferenceException
        /// at the first log call.
        /// </summary>
        public Stream GetTrainingSet(ProjectIdentity projectIdentity)
        {
            Log.LogInfo("TrainingSetDatabaseAccessor::Get the training set for project '{0}'", projectIdentity.Id);


            var stream = SqlBinaryDataFactory.TakeTrainingSetsTable()
                    .WithId(BinaryConverter.ConvertStringToByte(projectIdentity.Id)).Finish().OpenRead();
            // An empty result counts as missing: the opened stream is disposed and the shared
            // Stream.Null is returned, which callers test by reference.
            if (stream.Length > 0)
            {
                return stream;
            }

            Log.LogInfo("TrainingSet does not exist for project '{0}'", projectIdentity.Id);
            stream.Dispose();
            return Stream.Null;

        }

        public byte[] GetTrainingSetBytes(ProjectIdentity projectIdentity)
        {
            Log.LogInfo("TrainingSetDatabaseAccessor::Get the training set for project '{0}'", projectIdentity.Id);

            using (Stream tableStream = GetTrainingSet(projectIdentity))
            {
                // Stream.Null means nothing is stored, and that is reported as null rather than as
                // an empty array.
                if (tableStream == Stream.Null)
                    return null;

                // The buffer is sized from Length and wrapped in a fixed-size MemoryStream, which
                // cannot grow, so Length must match the bytes the stream actually yields.
                var result = new byte[tableStream.Length];
                using (var ms = new MemoryStream(result))
                {
                    tableStream.CopyTo(ms);
                }

                return result;
            }
        }

        public void DeleteTrainingSet(ProjectIdentity projectIdentity)
        {
            Log.LogInfo("TrainingSetDatabaseAccessor::Deleting the training set for project '{0}'",
                        projectIdentity.Id);

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                const string deleteStatement = @"DELETE FROM
                                    CAPTURE_TRAINING_SETS
                                WHERE 
                                    CAPTURE_OBJECT_ID = @Id;";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(deleteStatement);
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                databaseAccessor.AddInParameter(dbCommand, "@Id", System.Data.DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(projectIdentity.Id));
                // A count other than 1 is only logged, so deleting a training set that does not
                // exist is not an error.
                if (databaseAccessor.ExecuteNonQuery(dbCommand) != 1)
                {
                    Log.LogInfo("The training set for project '{0}' did not exist.", projectIdentity.Id);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.UnexpectedDBError, ex);
            }
        }
    }
}
