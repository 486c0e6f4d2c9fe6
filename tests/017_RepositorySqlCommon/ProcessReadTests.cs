/*
 * Checks two readers on hand-made rows. The first reads the primary process of a job whose case
 * columns are NULL. The second reads a linked-process node, which keeps its own id and type and
 * takes a name only when the name lookup answers. Rows are installed after the RecordingDatabase
 * is created and are matched by command text.
 */
using System.Data;
using System.Linq;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// What 017 reads of a process, its nodes and its jobs, as the rows answer.
    /// </summary>
    public class ProcessReadTests
    {
        private const string ProcessId = "0123456789ABCDEF0123456789ABCDEF";

        [Fact]
        public void AJobWithoutACaseReadsItsProcess()
        {
            ProcessData data;
            using (var database = new RecordingDatabase())
            {
                // Process id bytes, version 1.0 as decimal, a zero short, then three NULL case
                // columns.
                var job = RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(ProcessId), 1.0m, (short)0, System.DBNull.Value, System.DBNull.Value, System.DBNull.Value);
                database.Rows = command => command.CommandText.Contains("JOB.ASSOCIATED_CASE_ID") ? job : new DataTable();
                // The job id reuses the process id string; both out values are discarded.
                data = new ProcessCommonRepository().GetPrimaryProcessInformation(new JobIdentity { Id = ProcessId }, out bool _, out short _);
            }

            Assert.Equal(ProcessId, data.Identity.Id);
            Assert.True(string.IsNullOrEmpty(data.AssociatedCase.CaseId));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ALinkedProcessNodeKeepsItsIdentityAndTakesTheLinkedProcessName(bool named)
        {
            NodeSummary node;
            using (var database = new RecordingDatabase())
            {
                // Node type LinkedProcess, node id 5, and the linked process id as a string.
                var row = RecordingDatabase.Row((short)NodeType.LinkedProcess, (short)5, ProcessId);
                // When named is false the name query gets an empty table, which must neither fail
                // the read nor change the node's id or type.
                database.Rows = command => command.CommandText.Contains("FROM BP_NODE") ? row
                    : named && command.CommandText.StartsWith("SELECT PROCESS_NAME") ? RecordingDatabase.Row("Linked") : new DataTable();
                node = new NodeCommonRepository().GetProcessNodes(new ProcessIdentity { Id = ProcessId }, false).Cast<NodeSummary>().Single();
            }

            Assert.Equal(5, node.Identity.Id);
            Assert.Equal(NodeType.LinkedProcess, node.Identity.NodeType);
            // The name is only checked when the lookup answered it.
            if (named)
            {
                Assert.Equal("Linked", node.EmbeddedProcess.Name);
            }
        }
    }
}
