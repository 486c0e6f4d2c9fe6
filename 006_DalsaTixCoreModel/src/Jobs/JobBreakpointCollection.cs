/*
 * Breakpoint list that recognises a node or live activity by matching process id, node id and job
 * id against each entry's JobBreakpointIdentity. Process and job ids go through CompareData, an
 * ordinal case-insensitive comparison that first passes both strings to a not-null check; node ids
 * must be equal. Execution state is kept in each breakpoint's IsExecuted flag:
 * MarkBreakpointAsExecuted sets it and IsBreakpointExecuted reads it across the whole list.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Processes;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Jobs
{
    [CollectionDataContract]
    public class JobBreakpointCollection : BaseCollection<JobBreakpoint>
    {
        #region Methods
        /// <summary>
        /// Mark breakpoint as executed based upon the provided params
        /// </summary>
        public void MarkBreakpointAsExecuted(Node node, string jobId)
        {
            // node.Process is checked as well, because the loop reads node.Process.Identity for
            // every entry.
            ArgumentValidator.ValidateForNotNull("node", node);
            ArgumentValidator.ValidateForNotNull("process", node.Process);

            foreach (JobBreakpoint breakpoint in this)
            {
                // Find the right breakpoint
                if (CompareData(breakpoint.JobBreakpointIdentity.ProcessId, node.Process.Identity.Id) && 
                       breakpoint.JobBreakpointIdentity.NodeId == node.Identity.Id && CompareData(breakpoint.JobBreakpointIdentity.JobId, jobId))
                {
                    // Only the first match is flagged; a later entry with the same identity stays
                    // unexecuted, and no match leaves every entry unchanged.
                    breakpoint.IsExecuted = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Check if the breakpoint has been executed
        /// </summary>
        public bool IsBreakpointExecuted()
        {
            // True once any entry has been executed, whatever its job, process or node.
            return this.Exists(delegate(JobBreakpoint x)
            { 
                return x.IsExecuted; 
            });
        }

        public bool IsBreakpoint(Node node, string jobId)
        {
            ArgumentValidator.ValidateForNotNull("node", node);

            // Same three-part match as MarkBreakpointAsExecuted, but it only reports a hit and
            // changes no flag.
            return this.Exists(delegate(JobBreakpoint breakpoint)
            {
                return CompareData(breakpoint.JobBreakpointIdentity.ProcessId, node.Process.Identity.Id) &&
                    breakpoint.JobBreakpointIdentity.NodeId == node.Identity.Id && CompareData(breakpoint.JobBreakpointIdentity.JobId, jobId);
            });
        }

        public LiveActivity FindLiveActivity(LiveActivityCollection liveActivities)
        {
            ArgumentValidator.ValidateForNotNull("liveActivities", liveActivities);

            // Live activities are scanned in collection order, so the first matching one wins;
            // null is returned if none matches.
            foreach (LiveActivity liveActivity in liveActivities)
            {
                if (this.Exists(delegate(JobBreakpoint breakpoint)
                {
                    return CompareData(breakpoint.JobBreakpointIdentity.ProcessId, liveActivity.ProcessId) &&
                        breakpoint.JobBreakpointIdentity.NodeId == liveActivity.Identity.NodeId && CompareData(breakpoint.JobBreakpointIdentity.JobId, liveActivity.Identity.JobId);
                }))
                {
                    // Skip an embedded activity that is on sub node 0
                    if ((liveActivity.UseAdvancedWorkflowRules & 16) == 16 && liveActivity.SubNodeId == 0)
                    {
                        // Bit 16 set on sub node 0 is passed over: UseAdvancedWorkflowRules 18 (16
                        // + 2) with SubNodeId 0 is skipped, while the same value with SubNodeId 1
                        // is returned.
                        continue;
                    }

                    // Match found then return;
                    return liveActivity;
                }
            }

            // No match found
            return null;
        }

        /// <summary>
        /// Compare Data
        /// </summary>
        private bool CompareData(string text1, string text2)
        {
            ArgumentValidator.ValidateForNotNull("text1", text1);
            ArgumentValidator.ValidateForNotNull("text2", text2);

            // Ordinal and case-insensitive, so "Job1" and "JOB1" match.
            if (string.Compare(text1, text2, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }
            return false;
        }
        #endregion Methods
    }
}
