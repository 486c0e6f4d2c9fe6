namespace DalsaTix.Core.Model.Activities
{
    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Runtime collection of assigned, active and in-progress activities
    /// </summary>
    [CollectionDataContract]
    public class LiveActivityCollection : BaseCollection<LiveActivity>
    {
        /// <summary>
        /// Retrieves the active and saved counts. Also extracts the saved activities from the collection.
        /// </summary>
        /// <param name="savedActivitiesCollection">The saved activities collection.</param>
        /// <returns>Number of active and saved activities in the collection</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "SavedActivity collection is initialized")]
        public ActivityCount RetrieveActiveAndSavedActivityCounts(LiveActivityCollection savedActivitiesCollection)
        {
            int totalActiveCount = 0, totalSavedCount = 0;

            foreach (LiveActivity activity in this)
            {
                // Active and ActiveActivityPendingCompletion both count as active; any other
                // status is neither counted nor collected.
                if (activity.ActivityStatus == LiveActivityStatus.Active || activity.ActivityStatus == LiveActivityStatus.ActiveActivityPendingCompletion)
                {
                    totalActiveCount++;
                }
                else if (activity.ActivityStatus == LiveActivityStatus.Saved)
                {
                    totalSavedCount++;
                    // The caller's collection is appended to, not cleared, so items it already
                    // holds remain; a null collection throws here only once a saved item is met.
                    savedActivitiesCollection.Add(activity);
                }
            }

            return new ActivityCount(totalActiveCount, totalSavedCount);
        }

        /// <summary>
        /// Finds the specified activity.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        /// <returns>LiveActivity</returns>
        public LiveActivity FindActivity(Int16 nodeId)
        {
            // Returns the first item with this NodeId regardless of process or nesting level, or
            // null when none matches.
            foreach (LiveActivity liveActivity in this)
            {
                if (liveActivity.Identity.NodeId == nodeId)
                {
                    return liveActivity;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the specified activity
        /// </summary>
        /// <param name="processId">The process id.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="embeddedProcessCount">The embedded process count.</param>
        /// <returns>Activity</returns>
        public LiveActivity FindActivity(String processId, Int16 nodeId, Int16 embeddedProcessCount)
        {
            foreach (LiveActivity liveActivity in this)
            {
                // Unlike the node-only overload, this narrows by process and nesting level;
                // SubNodeId is not compared, so the first of several sub-nodes wins.
                if (liveActivity.Identity.NodeId == nodeId && liveActivity.ProcessId == processId && liveActivity.Identity.EmbeddedProcessCount == embeddedProcessCount)
                {
                    return liveActivity;
                }
            }

            return null;
        }

        /// <summary>
        /// Adds the unique collection.
        /// </summary>
        /// <param name="collectionToAdd">The collection to add.</param>
        /// <returns>Live Activitities</returns>
        public LiveActivityCollection AddUniqueRange(LiveActivityCollection collectionToAdd)
        {
            // A null collection is ignored and this collection is returned unchanged.
            if (collectionToAdd != null)
            {
                foreach (LiveActivity activity in collectionToAdd)
                {
                    // Uniqueness is by JobId, NodeId, EmbeddedProcessCount and SubNodeId only;
                    // ProcessId and status are ignored. Each added item is checked against items
                    // added earlier in this same call, so duplicates inside collectionToAdd are
                    // also dropped, first one kept.
                    if (Find(act => act.Identity.JobId == activity.Identity.JobId && act.Identity.NodeId == activity.Identity.NodeId && act.Identity.EmbeddedProcessCount == activity.Identity.EmbeddedProcessCount && act.Identity.SubNodeId == activity.Identity.SubNodeId) == null)
                    {
                        Add(activity);
                    }
                }
            }

            // Returns this same instance so calls can be chained.
            return this;
        }

        /// <summary>
        /// Removes the activity.
        /// </summary>
        /// <param name="activity">The activity.</param>
        /// <returns>Live Activities</returns>
        public LiveActivityCollection RemoveActivity(LiveActivity activity)
        {
            if (activity != null)
            {
                // Matches on the same four identity fields as AddUniqueRange, so a different
                // instance with equal identity is removed; only the first match goes.
                Int32 activityIndex = FindIndex(act => act.Identity.JobId == activity.Identity.JobId && act.Identity.NodeId == activity.Identity.NodeId && act.Identity.EmbeddedProcessCount == activity.Identity.EmbeddedProcessCount && act.Identity.SubNodeId == activity.Identity.SubNodeId);

                if (activityIndex >= 0)
                {
                    RemoveAt(activityIndex);
                }
            }

            return this;
        }
    }
}
