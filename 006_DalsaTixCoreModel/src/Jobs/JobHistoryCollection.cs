using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using Agility.Common.Validation;
using System.Xml.Serialization;
using DalsaTix.Common.Utilities;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Defines the <see cref="JobHistoryCollection"/> class.
    /// </summary>
    [CollectionDataContract]
    public class JobHistoryCollection : BaseCollection<JobHistory>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JobHistoryCollection"/> class.
       
        /// </summary>
        public JobHistoryCollection()
        {
        }

        /// <summary>
        /// Adds the node.
        /// </summary>
        /// <param name="node">The node.</param>
        public void AddNode(Node node)
        {
            // Throws before a history entry is built, so a null node never reaches the JobHistory
            // constructor.
            ArgumentValidator.ValidateForNotNull("node", node);
            JobHistory newNode = new JobHistory(node);
            Add(newNode);
        }

        /// <summary>
        /// Gets the last executed item.
        /// </summary>
        /// <returns></returns>
        public JobHistory LastExecutedItem()
        {
            // An empty collection returns null rather than throwing, so callers must check the
            // result before use.
            if (Count > 0)
            {
                // Items are appended in execution order by Add, AddItem and UpdateHistory, so the
                // final index is the most recent entry.
                return this[(Count - 1)];
            }

            return null;
        }

        /// <summary>
        /// Gets the cost of the cumulative.
        /// </summary>
        /// <param name="subJobId">The sub job id.</param>
        /// <param name="cost">The cost.</param>
        /// <param name="timeSpent">The time spent.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1021", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Design", "CA1045", Justification = "Mathed should return two return types")]
        public void GetTotalCostAndDurationForSubJobAsync(string subJobId, ref double cost, ref long timeSpent)
        {
            // Only completed entries of the given sub-job count; the totals are added onto
            // whatever the caller passed in, so pass zeros for a fresh sum. Example: cost 5 in,
            // entries of 2 and 3 give 10.
            foreach (JobHistory cl in this)
            {
                if (cl.SubJobId == subJobId && cl.Status == JobHistoryStatus.JobComplete)
                {
                    cost = cost + cl.Cost;
                    timeSpent = timeSpent + cl.TimeSpentInSeconds;
                }
            }
        }
        
        /// <summary>
        /// Adds the item to database.
        /// </summary>
        /// <param name="historyNode">The history node.</param>
        public void AddItemToDb(JobHistory historyNode)
        {
            ArgumentValidator.ValidateForNotNull("historyNode", historyNode);
            // Add a new entry into the table
            historyNode.AddItemToDb();
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="historyNode">The history node.</param>
        public void AddItem(JobHistory historyNode)
        {
            // The timing check is skipped when empty because there is nothing an entry could clash
            // with.
            if (Count > 0)
            {
                // Determine if this date and time conflicts with another
                UpdateTimeIfRequired(historyNode);
            }

            // Adds after any time adjustment, so the stored SetTime is already unique for this
            // job, node and embedded count.
            Add(historyNode);
        }

        /// <summary>
        /// Saves the history.
        /// </summary>
        public void SaveHistory()
        {
            foreach (JobHistory jh in this)
            {
                // Entries are included by default; only those not under advanced workflow rules
                // and not yet complete are excluded.
                jh.PerformedResourceInclude = true;
                if (jh.UseAdvWorkflowRules == 0 && jh.Status != JobHistoryStatus.JobComplete)
                {
                    jh.PerformedResourceInclude = false;
                }

                // Each entry is written separately through AddItemToDb, so a failure part way
                // leaves earlier entries already saved.
                AddItemToDb(jh);
            }
        }

        /// <summary>
        /// Ins the list cache count.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="embeddedProcessCount">The embedded process count.</param>
        /// <returns></returns>
        public short InListCacheCount(JobIdentity jobIdentity, short nodeId, short embeddedProcessCount)
        {
            // The count starts at zero and only entries flagged with DependencyInclude are
            // counted.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            short count = 0;


            foreach (JobHistory cl in this)
            {
                // All four conditions must match: same node, same embedded process level, same job
                // and included for dependency.
                if (cl.NodeId == nodeId && cl.EmbeddedProcessCount == embeddedProcessCount && cl.JobId == jobIdentity.Id && cl.DependencyInclude == true)
                {
                    count++;
                }
            }
            
            // The result is a short, so it wraps past 32767 matching entries.
            return count;
        }

        /// <summary>
        /// Ins the list decision path cache count.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="originNodeId">The origin node id.</param>
        /// <param name="destinationNodeId">The destination node id.</param>
        /// <param name="embeddedProcessCount">The embedded process count.</param>
        /// <returns></returns>
        public short InListDecisionPathCacheCount(JobIdentity jobIdentity, short originNodeId, short destinationNodeId, short embeddedProcessCount)
        {
            // Validated first because jobIdentity.Id is read inside the loop for every entry.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            short count = 0;

            foreach (JobHistory cl in this)
            {
                // Counts only the path from this origin to this destination node; the same origin
                // with another decision outcome is not counted.
                if (cl.NodeId == originNodeId && cl.EmbeddedProcessCount == embeddedProcessCount && cl.JobId == jobIdentity.Id && cl.NodeIdAfterDecision == destinationNodeId && cl.DependencyInclude == true)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Updates the history.
        /// </summary>
        /// <param name="jobHistoryCollection">The job history collection.</param>
        public void UpdateHistory(JobHistoryCollection jobHistoryCollection)
        {
            // Appends without a timing check, so entries added here bypass the conflict adjustment
            // in AddItem.
            ArgumentValidator.ValidateForNotNull("jobHistoryCollection", jobHistoryCollection);
            
            AddRange(jobHistoryCollection);
        }

        /// <summary>
        /// Populates the sub job id.
        /// </summary>
        /// <returns></returns>
        public JobIdentityCollection PopulateSubJobId()
        {
            JobIdentityCollection jobIds = new JobIdentityCollection();
            foreach (JobHistory jh in this)
            {   
                // A new identity is built per entry so Contains can test for an existing sub-job
                // id before adding.
                JobIdentity jid = new JobIdentity();
                jid.Id = jh.StartedSubJobId;
                // Entries that started no sub-job are skipped and repeats are dropped, so each
                // sub-job id appears once in first-seen order.
                if ((string.IsNullOrEmpty(jh.StartedSubJobId) == false) && (jobIds.Contains(jid) == false))
                {
                    jobIds.Add(jid);
                }
            }

            return jobIds;
        }

        /// <summary>
        /// Gets the time spent on activities by the request resource.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is valid for this method.")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "builderInstallLocation", Justification="This is valid for this method.")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId="Initialised", Justification="This is valid for this method.")]
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification="This is valid for this method.")]
        public int GetTimeSpentOnActivitiesByResource() 
        {
            int totalTimeSpent = 0;
            foreach (JobHistory jh in this)
            {
                // Each entry's seconds are cast to int before summing; values beyond int range are
                // truncated and the sum can overflow.
                totalTimeSpent += (int)jh.TimeSpentInSeconds;
            }

            return totalTimeSpent;
        }

        /// <summary>
        /// Updates the parent process details.
        /// </summary>
        /// <param name="parentProcessHistory">The parent process history.</param>
        public void UpdateParentProcessDetails(JobActivityHistory parentProcessHistory)
        {
            // A null parent leaves every entry unchanged.
            if (parentProcessHistory != null)
            {
                foreach (JobHistory jh in this)
                {
                    // Only top-level entries, with embedded process count zero, take the parent's
                    // process details.
                    if (jh.EmbeddedProcessCount == 0)
                    {
                        // An entry missing either its process id or name gets a whole new
                        // identity, replacing any part that was set.
                        if (string.IsNullOrEmpty(jh.ProcessId) || string.IsNullOrEmpty(jh.ProcessName))
                        {
                            jh.Process = new Processes.ProcessIdentity();
                            jh.Process.Id = parentProcessHistory.ProcessIdentity.Id;
                            jh.Process.Name = parentProcessHistory.ProcessIdentity.Name;
                            jh.Process.Version = parentProcessHistory.ProcessIdentity.Version;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the time if required.
        /// </summary>
        /// <param name="newHistoryItem">New history item.</param>
        public void UpdateTimeIfRequired(JobHistory newHistoryItem)
        {
            if (newHistoryItem != null)
            {
                foreach (JobHistory jh in this)
                {
                    // Two entries clash when job, node and embedded count match and both the
                    // date-time and the stored millisecond value are equal.
                    if (jh.JobId == newHistoryItem.JobId && jh.NodeId == newHistoryItem.NodeId && jh.EmbeddedProcessCount == newHistoryItem.EmbeddedProcessCount &&
                        DateHelper.CompareDateTimesWithMilliseconds(jh.SetTime, newHistoryItem.SetTime) && jh.SetTimeInMilliseconds == newHistoryItem.SetTimeInMilliseconds)
                    {
                        // A clash moves the new entry on by one millisecond and keeps the
                        // millisecond field in step. Example: 10:00:00.999 becomes 10:00:01.000
                        // with milliseconds 0.
                        newHistoryItem.SetTime = newHistoryItem.SetTime.AddMilliseconds(1);
                        newHistoryItem.SetTimeInMilliseconds = newHistoryItem.SetTime.Millisecond;
                        // Rechecks from the start, since the shifted time may clash with another
                        // entry; each step adds one more millisecond until no clash remains.
                        UpdateTimeIfRequired(newHistoryItem);
                    }
                }
            }
        }
    }
}
