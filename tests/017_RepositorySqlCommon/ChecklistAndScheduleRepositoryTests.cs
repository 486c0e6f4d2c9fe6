using System;
using DalsaTix.Core.Checklists;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Server;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// The checklist and job schedule repositories as the core readers reach them: each reader's
    /// query, as it is handed to the database layer for the main database, reads that database's tables.
    /// </summary>
    public class ChecklistAndScheduleRepositoryTests
    {
        [Fact]
        public void AChecklistItemIsReadFromTheMainDatabase()
        {
            Assert.IsType<ChecklistCommonRepository>(RepositoryFactory.CreateChecklistRepository());
            const string id = "0123456789ABCDEF0123456789ABCDEF";
            ChecklistItem item;
            using (var database = new RecordingDatabase())
            {
                item = new ChecklistReader().GetChecklistItem(new ChecklistItemIdentity { Id = id });

                Assert.Contains("FROM CHECKLIST_ITEM I", Assert.Single(database.Commands).CommandText);
                Assert.Equal(id, BitConverter.ToString((byte[])database.Parameter("WHERE I.UNIQUE_ID = @Id", "@Id")).Replace("-", string.Empty));
            }

            // The table holds no such item.
            Assert.Null(item);
        }

        [Fact]
        public void TheScheduleEntriesAreReadFromTheMainDatabase()
        {
            Assert.IsType<JobSchedulerCommonRepository>(RepositoryFactory.CreateJobSchedulerRepository());
            using (var database = new RecordingDatabase())
            {
                Assert.Empty(new ServerReader().GetAllScheduleEntries());

                Assert.Contains("FROM JOB_CREATION_SCHEDULE S", Assert.Single(database.Commands).CommandText);
            }
        }
    }
}
