/*
 * Tracks embedded processes by their EmbeddedProcessCount, each with an action chosen for it.
 * RemoveEmbeddedProcesses looks up one process by node id and map count in the given
 * EmbeddedProcessCollection. It gathers that process and the ones nested in it, and marks each
 * count Remove or Delete depending on whether it still has active activities. It adds each count
 * here unless it is already present, and removes the matching pending nodes. FindEmbeddedProcess
 * is the linear search that keeps counts unique here.
 */
using System;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;

namespace DalsaTix.Core.Model.EmbeddedProcesses
{
    public class EmbeddedProcessInfoCollection : BaseCollection<EmbeddedProcessInfo>
    {
        #region Methods

        #region FindEmbeddedProcess
        /// <summary>
        /// Linear scan comparing EmbeddedProcessCount; an empty collection returns false.
        /// </summary>
        public bool FindEmbeddedProcess(short embeddedProcessCount)
        {
            foreach (var embeddedProcessInfo in this)
            {
                if (embeddedProcessInfo.EmbeddedProcessCount == embeddedProcessCount)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region RemoveEmbeddedProcesses
        public bool RemoveEmbeddedProcesses(Job job, short nodeId, short mapEmbeddedProcessCount, EmbeddedProcessCollection embeddedProcessCollection, NodeCollection pendingNodes)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("embeddedProcessCollection", embeddedProcessCollection);
            ArgumentValidator.ValidateForNotNull("PendingNodes", pendingNodes);
            var isFound = false;

            // When no process matches both the node id and the map count, the method returns false
            // and leaves this collection and pendingNodes unchanged.
            var embeddedProcess = embeddedProcessCollection.FindEmbeddedProcess(nodeId, mapEmbeddedProcessCount);
            if (embeddedProcess != null)
            {
                isFound = true;
                var endedNodeId = (short)0;

                // A separate working list, so gathered counts reach this collection only after
                // their action has been decided.
                var currentEmbeddedProcessCounts = new EmbeddedProcessInfoCollection();

                // First add self
                var embeddedProcessInfo = new EmbeddedProcessInfo { EmbeddedProcessCount = embeddedProcess.EmbeddedProcessCount };
                currentEmbeddedProcessCounts.Add(embeddedProcessInfo);

                // The list is handed over so further counts can be appended; the loop below walks
                // whatever the list holds afterward.
                embeddedProcess.GetEmbeddedEmbeddedProcessCounts(currentEmbeddedProcessCounts);

                foreach (var embeddedProcessInfo2 in currentEmbeddedProcessCounts)
                {
                    endedNodeId = embeddedProcessInfo2.EmbeddedProcessCount;

                    var activityRepository = RepositoryFactory.CreateActivityRepository();
                    var jobActivityIdentity = new JobActivityIdentity(job.JobIdentity, nodeId);
                    jobActivityIdentity.EmbeddedProcessCount = endedNodeId;
                    // Every count is checked with the same job and the passed nodeId, and only
                    // EmbeddedProcessCount changes. For example, count 3 with two active
                    // activities gets Remove, and one with none gets Delete.
                    var hasActivities = activityRepository.GetNumberOfActivitiesInProcessWithStatus(jobActivityIdentity, LiveActivityStatus.Active) != 0;

                    // Add to the EmbeddedProcessInfoCollection for the UnitOfWorkProcessor
                    var epInfo = new EmbeddedProcessInfo { EmbeddedProcessCount = endedNodeId };
                    if (hasActivities)
                    {
                        epInfo.Action = EmbeddedProcessAction.Remove;
                    }
                    else
                    {
                        epInfo.Action = EmbeddedProcessAction.Delete;
                    }

                    // A count already recorded keeps its earlier entry and action, but its pending
                    // node is still removed below.
                    if (!FindEmbeddedProcess(endedNodeId))
                    {
                        Add(epInfo);
                    }

                    // The pending node of each process recorded, the found one and every one
                    // embedded in it, is removed.
                    pendingNodes.RemoveNodeUsingEmbeddedProcessCount(endedNodeId);
                }
            }

            return isFound;
        }
        #endregion RemoveEmbeddedProcesses

        #endregion
    }
}
