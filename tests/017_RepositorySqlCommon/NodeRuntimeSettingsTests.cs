/*
 * Round-trips a node's runtime flags through the RUNTIME_SETTINGS value. The @RuntimeSettings
 * value recorded from AddNode is fed back as the matching column of the row GetNode reads. A
 * second test checks that a flag already stored for the node survives a new save. NewNode builds a
 * fresh node with the same process and node id for each use, so the saved and loaded objects share
 * nothing.
 */
using System;
using System.Data;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// A node's runtime settings (BP_NODE.RUNTIME_SETTINGS) as AddNode stores them and GetNode
    /// reads them back.
    /// </summary>
    public class NodeRuntimeSettingsTests
    {
        private static Node NewNode() => new Node(new ProcessSummary { Identity = new ProcessIdentity { Id = "0123456789ABCDEF0123456789ABCDEF", Version = 1 } }) { Identity = new NodeIdentity { Id = 3 } };

        [Fact]
        public void TheXorAndScoreFlagsOfASavedNodeComeBackWhenItIsLoaded()
        {
            var saved = NewNode();
            saved.ShouldEvaluateScoreWhenAvailable = true;
            saved.ShouldEvaluateScoreWhenCompleted = true;
            saved.BranchingRules = new BranchingRules { BranchingRuleXor = true, DefaultNode = new NodeIdentity { Id = 4 } };
            var loaded = NewNode();
            using (var database = new RecordingDatabase())
            {
                new NodeCommonRepository().AddNode(saved);
                object settings = database.Parameter("INSERT INTO BP_NODE", "@RuntimeSettings");
                object n = DBNull.Value;
                // Only the columns this read uses are filled: 4 in the thirteenth, the recorded
                // settings in the fifteenth and 100 after it. All others are NULL.
                var row = RecordingDatabase.Row(n, n, n, n, n, n, n, n, n, n, n, n, (short)4, n, Convert.ToInt16(settings), (short)100);
                // Matched by the column list of GetNode's select, so no other command gets the
                // row.
                database.Rows = command => command.CommandText.Contains("STATE_SCOPE,RUNTIME_SETTINGS, ACTIVATION") ? row : new DataTable();
                new NodeCommonRepository().GetNode(loaded);
            }

            Assert.True(loaded.ShouldEvaluateScoreWhenAvailable);
            Assert.True(loaded.ShouldEvaluateScoreWhenCompleted);
            Assert.True(loaded.BranchingRules.BranchingRuleXor);
        }

        [Fact]
        public void TheStoredEventProcessedFlagIsKeptWhenTheNodeIsSavedAgain()
        {
            // The stored flag is answered to the SELECT RUNTIME_SETTINGS read. The insert must
            // still carry it, although the new node sets no flags.
            short processed = (short)NodeRuntimeSettings.AVAILABLE_EVENT_PROCESSED;
            using (var database = new RecordingDatabase { Rows = c => c.CommandText.Contains("SELECT RUNTIME_SETTINGS") ? RecordingDatabase.Row(processed) : new DataTable() })
            {
                new NodeCommonRepository().AddNode(NewNode());
                Assert.Equal(processed, Convert.ToInt16(database.Parameter("INSERT INTO BP_NODE", "@RuntimeSettings")));
            }
        }
    }
}
