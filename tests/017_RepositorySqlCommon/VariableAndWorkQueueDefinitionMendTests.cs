/*
 * Checks two reads of VariableCommonRepository: where a variable is used as a member of complex
 * variables, and whether it exists in a process. It also checks that
 * WorkQueueDefinitionCommonRepository reads a job's work queue fields row by row and refuses to
 * delete a definition still in use. Each test hands the recording database hand-built tables for
 * the queries it cares about. The constructor first stores a server id in ServerSettingsCache, and
 * the deletion test registers a process repository answer for each process's latest version.
 */
using System.Data;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// What 017 reads of a variable's usages in complex variables and of a job's work queue fields, and whether it lets
    /// a work queue definition go, as the rows answer.
    /// </summary>
    public class VariableAndWorkQueueDefinitionMendTests
    {
        private const string Job = "0123456789ABCDEF0123456789ABCDEF";

        /// <summary>The internal usages of a server variable are sought under the server's id.</summary>
        public VariableAndWorkQueueDefinitionMendTests()
        {
            ServerSettingsCache.UpdateItem(new ServerSettings { ServerId = "FEDCBA9876543210FEDCBA9876543210" });
        }

        [Fact]
        public void AMemberOfComplexVariablesInTwoProcessesNamesEachProcess()
        {
            // One row per complex variable that has STREET as a member, each naming a different
            // process.
            var rows = new DataTable();
            rows.Columns.Add("VAR_ID", typeof(string));
            rows.Columns.Add("PROCESS_NAME", typeof(string));
            rows.Rows.Add("ADDRESS", "Claims");
            rows.Rows.Add("CUSTOMER", "Orders");
            var maps = new VariableAssociationCollection();
            using (new RecordingDatabase { Rows = c => c.CommandText.Contains("FROM VARIABLE_MEMBERS, BUSINESS_PROCESS") ? rows : new DataTable() })
            {
                // maps is the first of three collections the repository fills in place; the other
                // two are not checked.
                new VariableCommonRepository().GetServerVariableAssociations(new VariableIdentity { Id = "STREET" }, maps, new VariableAssociationCollection(), new VariableAssociationCollection());
            }

            // Each association must keep the process of its own row, not one process for all.
            Assert.Equal("Claims", maps.Single(a => a.ParentVariable.Id == "ADDRESS").Name);
            Assert.Equal("Orders", maps.Single(a => a.ParentVariable.Id == "CUSTOMER").Name);
        }

        [Fact]
        public void AVariableOfTheLatestVersionOfAProcessExistsInThatProcess()
        {
            using (new RecordingDatabase { Rows = c => c.CommandText.Contains("SELECT COUNT (*) FROM VARIABLE") ? RecordingDatabase.Row(1) : new DataTable() })
            {
                // A count of 1 from the variable query must read as true.
                Assert.True(new VariableCommonRepository().DoesVariableExistsInProcess("22222222222222222222222222222222", new VariableIdentity { Id = "TOTAL" }));
            }
        }

        [Fact]
        public void EachWorkQueueRowOfAJobKeepsOnlyItsOwnFields()
        {
            // Two definitions, each with one field column; a field list carried over from row to
            // row would give a summary two fields.
            var rows = new DataTable();
            rows.Columns.Add("DEFINITION_NAME", typeof(string));
            rows.Columns.Add("UPDATE_ID", typeof(byte[]));
            rows.Columns.Add("FIELD1", typeof(string));
            rows.Rows.Add("Claims", BinaryConverter.ConvertStringToByte("11111111111111111111111111111111"), "Open");
            rows.Rows.Add("Payments", BinaryConverter.ConvertStringToByte("22222222222222222222222222222222"), "Paid");
            WorkQueueDefinitionSummaryCollection summaries;
            using (new RecordingDatabase { Rows = c => c.CommandText.Contains("FROM LIVE_WORK_QUEUE_DEFINITION") ? rows : new DataTable() })
            {
                summaries = new WorkQueueDefinitionCommonRepository().GetJobWorkQueueDefinitionFields(new JobIdentity { Id = Job }, 1, false);
            }

            Assert.Equal(2, summaries.Count);
            // Summaries follow the row order: Claims first, Payments second.
            Assert.Equal("Open", Assert.Single(summaries[0].Fields).Value);
            Assert.Equal("Paid", Assert.Single(summaries[1].Fields).Value);
        }

        [Fact]
        public void AWorkQueueDefinitionThatTheMiddleOfThreeProcessesStillUsesIsNotDeleted()
        {
            const string Definition = "33333333333333333333333333333333";
            // Three processes refer to the definition; only the middle one still holds it in its
            // latest version.
            string[] processes = { "44444444444444444444444444444444", "55555555555555555555555555555555", "66666666666666666666666666666666" };
            var referrers = new DataTable();
            referrers.Columns.Add("PROCESS_ID", typeof(byte[]));
            referrers.Columns.Add("NAME", typeof(string));
            foreach (string process in processes)
            {
                referrers.Rows.Add(BinaryConverter.ConvertStringToByte(process), "Claims");
            }

            // Every process reports latest version 1, so each is checked at that version.
            Repositories.Register<IProcessRepository>().On("GetLatestMapVersion", args => new ProcessVersion { LatestVersion = 1 });
            using (var database = new RecordingDatabase())
            {
                // The DISTINCT query lists all three referrers, but the definition query answers
                // only for the second process, so a check that stopped after the first would find
                // no use.
                database.Rows = c => c.CommandText.Contains("SELECT DISTINCT BUSINESS_PROCESS.PROCESS_ID") ? referrers
                    : c.CommandText.Contains("SELECT DEFINITION_ID FROM BUSINESS_PROCESS") && BinaryConverter.ConvertByteToString((byte[])c.Parameters["@ProcessMapId"].Value) == processes[1] ? RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(Definition))
                    : new DataTable();
                var error = Assert.Throws<UserException>(() => new WorkQueueDefinitionCommonRepository().DeleteWorkQueueDefinition(new WorkQueueDefinitionIdentity { Id = Definition }, false, null));
                Assert.Equal(ErrorCode.CanNotDeleteWorkqueueDefinition, error.ErrorCode);
                // The refusal must come before any DELETE of the definition is sent.
                Assert.DoesNotContain(database.Commands, c => c.CommandText.StartsWith("DELETE FROM WORK_QUEUE_DEFINITION"));
            }
        }
    }
}
