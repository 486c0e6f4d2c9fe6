using System;
using System.Data;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// A core worker that set itself active in MACHINE_NAMES is found running by the status the
    /// running check asks for.
    /// </summary>
    public class CoreWorkerRunningTests
    {
        [Fact]
        public void AnActiveCoreWorkerIsRunning()
        {
            ServerSettingsCache.UpdateItem(new ServerSettings());
            var repository = new ServerCommonRepository();
            using (var database = new RecordingDatabase())
            {
                repository.SetMachineStatus(true, ServiceType.CoreWorkerService, "WORKER1");
                short stored = Convert.ToInt16(database.Parameter("UPDATE MACHINE_NAMES", "@Status"));

                // The table answers the row only when the asked status (an Int16 column) is the stored one.
                database.Rows = command => command.CommandText.Contains("FROM MACHINE_NAMES") && Convert.ToInt16(command.Parameters["@Status"].Value) == stored
                    ? RecordingDatabase.Row(stored) : new DataTable();

                Assert.True(repository.IsCoreWorkerRunning());
            }
        }
    }
}
