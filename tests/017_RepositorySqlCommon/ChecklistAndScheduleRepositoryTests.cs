using DalsaTix.Core.Checklists;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Server;
using DalsaTix.Repository.SqlCommon;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// The checklist and job schedule repositories as the core readers reach them. SQL Server does
    /// not run here (and Microsoft.Data.SqlClient does not start under Mono), so a call ends in the
    /// database layer, at the connection to the main database of tests/App.config.
    /// </summary>
    public class ChecklistAndScheduleRepositoryTests
    {
        private const string DatabaseLayer = "DalsaTix.Common.Database.DatabaseAccessor.ExecuteReader";

        [Fact]
        public void AChecklistItemIsReadFromTheMainDatabase()
        {
            Assert.IsType<ChecklistCommonRepository>(RepositoryFactory.CreateChecklistRepository());

            var error = Record.Exception(() => new ChecklistReader().GetChecklistItem(new ChecklistItemIdentity { Id = "0123456789ABCDEF0123456789ABCDEF" }));

            Assert.True(error.ToString().Contains(DatabaseLayer), error.ToString());
        }

        [Fact]
        public void TheScheduleEntriesAreReadFromTheMainDatabase()
        {
            Assert.IsType<JobSchedulerCommonRepository>(RepositoryFactory.CreateJobSchedulerRepository());

            var error = Record.Exception(() => new ServerReader().GetAllScheduleEntries());

            Assert.True(error.ToString().Contains(DatabaseLayer), error.ToString());
        }
    }
}
