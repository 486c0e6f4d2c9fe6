/*
 * Tests two job evaluation paths. An activity that needs two resources advances only depending on
 * whether a sub-job has just completed. Removing an embedded process also removes pending nodes
 * belonging to processes nested inside it. Repository calls are recorded so the test can count how
 * often runtime data and live resource counts are read.
 */
using DalsaTix.Core.JobEvaluation;
using DalsaTix.Core.Model.EmbeddedProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Resources;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    [Collection("Repositories")]
    public class JobEvaluationTests
    {
        /// <summary>
        /// Evaluates an activity node that needs two resources by its own settings, with every
        /// other input null or default, and returns whether the job moves to the next node.
        /// </summary>
        private static bool MovesOn(bool subJobJustCompleted)
        {
            var node = new ActivityNode
            {
                Resources = new ActivityResources
                {
                    AdvanceWorkflowRules = new AdvancedWorkflowRules { UseResourceSettings = true, NoOfResourcesRequired = 2 },
                },
            };

            var result = new WorkflowRulesEvaluator().Evaluate(null, new WorkflowRuleEvaluatorInput(new Job(), default(AdvancedWorkflowRuleSettings), null, node, null, null, null), default(SyncType), null, subJobJustCompleted, null);
            return result.GetNextNode;
        }

        [Fact]
        public void AnActivityNeedingTwoResourcesHoldsTheJobUntilTheSecondCompletes()
        {
            var nodes = Repositories.Register<INodeRepository>();
            // The job and activity repositories report one completed and one live resource, short
            // of the two required.
            Repositories.Register<IJobRepository>().On("GetNumberOfResourcesWhoCompletedActivity", args => 1);
            var activities = Repositories.Register<IActivityRepository>().On("GetLiveActivityResourceCount", args => 1);

            Assert.False(MovesOn(false));
            // The counts are the same in both calls, so the just-completed flag alone decides
            // between holding and moving on.
            Assert.True(MovesOn(true));
            Assert.Equal(2, nodes.CallsOf("GetRuntimeDataForNode").Count);
            // Node runtime data is read by both evaluations, but the live resource count is
            // queried only once across them.
            Assert.Single(activities.CallsOf("GetLiveActivityResourceCount"));
        }

        [Fact]
        public void RemovingAnEmbeddedProcessAlsoDropsThePendingNodesOfTheProcessesEmbeddedInIt()
        {
            Repositories.Register<IActivityRepository>();
            // The outer process sits at node 5 with count 1 and holds a nested process with count
            // 2.
            var outer = new EmbeddedProcess { EmbeddedProcessCount = 1, NodeId = 5 };
            outer.EmbeddedProcessCollection.Add(new EmbeddedProcess { EmbeddedProcessCount = 2, NodeId = 3 });
            var pending = new NodeCollection { new Node { EmbeddedProcessCount = 1 }, new Node { EmbeddedProcessCount = 2 } };

            // Removing at node 5 drops the count 1 node of the outer process and also the count 2
            // node of the nested one, leaving nothing pending.
            Assert.True(new EmbeddedProcessInfoCollection().RemoveEmbeddedProcesses(new Job(), 5, 0, new EmbeddedProcessCollection { outer }, pending));
            Assert.Empty(pending);
        }
    }
}
