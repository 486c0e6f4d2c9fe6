using System;
using System.Linq;
using System.Diagnostics;

using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Processes;

namespace Galtarix.ApAgility.Kta
{
    /// <summary>
    /// This class allows the user to find live activities and manual activities
    /// </summary>
    public class ActivityLookup
    {
        private readonly KtaContext ktaContext;

        public ActivityLookup(KtaContext ktaContext)
        {
            this.ktaContext = ktaContext;
        }

        /// <summary>
        /// Find job's pending activity
        /// </summary>
        /// <param name="jobId">Job Id</param>
        /// <param name="processId">Current Process Id</param>
        /// <param name="activityName">Current Activity Name</param>
        /// <returns>jobId, node id, node name, embedded process count and associated file</returns>
        public virtual LiveActivityInfo FindPendingActivity(string jobId, string processId, string activityName)
        {
            // Notified activities (status 0) take priority over scheduled ones (status 10); when
            // neither status has any activity, the method returns null.
            JobActivityInfoCollection liveNotifiedActivities = ktaContext.GetActivitiesInJobWithStatus(jobId, 0);
            // Both statuses are always queried, even when a notified activity is found first, so
            // every call makes two service round trips.
            JobActivityInfoCollection liveScheduledActivities = ktaContext.GetActivitiesInJobWithStatus(jobId, 10);

            JobActivityInfo resultActivity = null;
            // Only the first activity of each status is taken, so a job with several live
            // activities yields whichever one the server lists first.
            if (liveNotifiedActivities.Count > 0)
                resultActivity = liveNotifiedActivities.First();

            if (resultActivity == null && liveScheduledActivities.Count > 0)
                resultActivity = liveScheduledActivities.First();

            LiveActivityInfo liveActivity = null;
            if (resultActivity != null)
            {
                // processId and activityName are not used for the match, so the result describes
                // whatever activity is pending in the job.
                liveActivity = new LiveActivityInfo
                {
                    JobId = jobId,
                    NodeId = resultActivity.NodeId,
                    NodeName = resultActivity.NodeName,
                    EmbeddedProcessCount = resultActivity.EmbeddedProcessCount,
                    AssociatedFile = resultActivity.AssociatedFile
                };
            }

            return liveActivity;
        }

        /// <summary>
        /// Find manual activity node by processId and activity name
        /// </summary>
        /// <param name="jobId">Job Id</param>
        /// <param name="processId">Current Process Id</param>
        /// <param name="activityName">Current Activity Name</param>
        /// <returns></returns>
        public virtual LiveActivityInfo FindManualActivity(string jobId, string processId, string activityName)
        {
            //Obtain the Process Activity Information
            JobActivityInfoCollection jobActivities = ktaContext.GetActivitiesInJobWithStatus(jobId, 128);

            // Only the first status-128 activity whose process id equals processId is used; a null
            // Process on any activity would throw here.
            JobActivityInfo resultActivity = jobActivities.FirstOrDefault(activity => activity.Process.Id == processId);

            LiveActivityInfo liveActivity = null;
            if (resultActivity != null)
            {
                // Activity type 2 is the type this lookup treats as manual; a named activity of
                // any other type is reported as not found.
                ProcessActivitySummary activity = GetActivity(resultActivity.Process, activityName, 2);
                if (activity != null)
                {
                    liveActivity = new LiveActivityInfo
                    {
                        JobId = jobId,
                        NodeId = activity.ProcessActivityIdentity.NodeId,
                        NodeName = activityName,
                        EmbeddedProcessCount = resultActivity.EmbeddedProcessCount,
                        AssociatedFile = activity.AssociatedFile
                    };
                }
                else
                    Trace.TraceWarning($"Activity {activityName} is not found in process {resultActivity.Process.Name}({resultActivity.Process.Id}) ver. {resultActivity.Process.Version}");
            }
            else
                Trace.TraceWarning($"Process {processId} doesn't have live activities");

            return liveActivity;
        }

        /// <summary>
        /// Find an Activity by process ID and activity name
        /// </summary>
        /// <param name="processIdentity">Process Id</param>
        /// <param name="activityName"></param>
        /// <param name="activityType"></param>
        /// <returns></returns>
        private ProcessActivitySummary GetActivity(ProcessIdentity processIdentity, string activityName, short activityType)
        {
            // A type filter of -1 fetches every activity of the process, so the name and type are
            // matched locally below.
            ProcessActivityFilter filter = new ProcessActivityFilter { ActivityTypeFilter = -1, CheckAssociatedMaps = false };

            ProcessActivitySummaryCollection processActivitySummaryCollection =
                ktaContext.GetActivitiesForProcess(processIdentity, filter);
            // Activity names are compared with ordinal, case-sensitive equality, and the first
            // match wins.
            return processActivitySummaryCollection.FirstOrDefault(a =>
                a.ProcessActivityIdentity.ActivityName == activityName && a.ActivityType == activityType);
        }
    }
}
