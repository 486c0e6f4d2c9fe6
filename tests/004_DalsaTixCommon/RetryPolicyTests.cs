/*
 * Creates a job through the job service with its outside parties faked. The user repository
 * validates the session, a hosted server service answers machine details, and a recording database
 * answers reads through Answer and keeps every command. The test then reads the JOB insert's
 * parameters to check the process name and job id written. The constructor and Dispose both reset
 * dependency injection.
 */
using System;
using System.Data;
using System.Data.Common;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.DalsaTixCommon
{
    /// <summary>
    /// 007's job service creates a job of an ordinary (asynchronous) process "Ordinary" as 017 reads it,
    /// under the retry type its first-commit line asks for (TransientActiveOnly, which has no policy).
    /// </summary>
    [Collection("Repositories")]
    public sealed class RetryPolicyTests : IDisposable
    {
        /// <summary>
        /// The same session id is registered as valid and passed to CreateJob, so session
        /// validation succeeds.
        /// </summary>
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30213";

        public RetryPolicyTests()
        {
            // Clears earlier registrations so fakes left by other tests cannot answer here.
            DependencyInjector.Uninitialize();
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = Session, ResourceId = "7DF43CCDF24611D2804B00104B71BD10" });
        }

        public void Dispose()
        {
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void AJobOfAnOrdinaryProcessIsWrittenUnderARetryTypeWithoutAPolicy()
        {
            // The settings are added before the job is created and removed in finally, so a
            // failing test leaves none behind.
            ServerSettingsCache.AddItem(new ServerSettings());
            try
            {
                using (new CoreServiceListener().Host<IServerService>("ServerService").On("GetMachineDetails", a => new Machine { Id = 1, Name = "M" }))
                using (var database = new RecordingDatabase { Rows = Answer })
                {
                    var process = new ProcessIdentity { Id = "3C2B1A09F8E7D6C5B4A3928170F6E5D4", Version = 1 };
                    JobIdentity job = new JobService().CreateJob(Session, process, new ProcessInitialization(), DataFormat.DotNet, JobEvaluationType.NoEvaluation);

                    Assert.Equal("Ordinary", database.Parameter("Insert INTO JOB(", "@ProcessName"));
                    // JobId is written as bytes, and converted back to text it must equal the id
                    // that CreateJob returned.
                    Assert.Equal(job.Id, BinaryConverter.ConvertByteToString((byte[])database.Parameter("Insert INTO JOB(", "@JobId")));
                }
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }
        }

        /// <summary>
        /// Picks a result by the SQL text. The version query gets version 1.0 with no validity
        /// dates, and the process query gets one row named Ordinary of type BusinessProcess. Any
        /// other command gets an empty table. Row values are positional, so their order must follow
        /// the columns the reader expects.
        /// </summary>
        private static DataTable Answer(DbCommand command)
        {
            string sql = command.CommandText;
            return sql.StartsWith("SELECT MAX(VERSION) AS VER, VALID_FROM, VALID_TO") ? RecordingDatabase.Row(1.0, DBNull.Value, DBNull.Value)
                : sql.Contains("MILESTONE, MILESTONE_SCOPE") ? RecordingDatabase.Row(new byte[16], "Ordinary", 0.0, 0, false, (short)ProcessType.BusinessProcess, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, (short)0, DBNull.Value, 0.0, 0, 0, 0, 0, (short)1, DBNull.Value, DBNull.Value, false, DBNull.Value, (short)0, false, false, false, false, false, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, false, DBNull.Value)
                : new DataTable();
        }
    }
}
