/*
 * Runs JobLifecycleTests' flow to make one job, allocates its activity on node 2 to the user, then
 * lists activities three ways: for the job's case, with the default filter and with a Completed
 * filter. The flow's Recording hooks are wrapped in two steps. First, writes to
 * LIVE_ACTIVITY_RESOURCE are diverted into `allocated`. After the allocation, the list query is
 * answered by List, which joins the flow's rows with `allocated` and lets a store apply the
 * query's conditions. Each listing is reduced to one string and compared at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// 007's activity lists of a running job of <see cref="JobLifecycleTests"/>' "Flow", its activity "Review" allocated to
    /// the system user (Pending): 017's list query is answered as SQL Server answers it, each LIVE_ACTIVITY row joined with
    /// its JOB and LIVE_ACTIVITY_RESOURCE rows and kept where the query's conditions on their columns hold.
    /// </summary>
    [Collection("Repositories")]
    public sealed class ActivityListTests : IDisposable
    {
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30275";
        private const string User = "7DF43CCDF24611D2804B00104B71BD10";
        private const string Case = "C0A5E0000000000000000000000000C5";
        private readonly JobLifecycleTests flow = new JobLifecycleTests();
        /// <summary>
        /// Holds only the LIVE_ACTIVITY_RESOURCE rows written by the allocation; the Changed hook
        /// fills it and List reads it.
        /// </summary>
        private readonly JobLifecycleTests.Store allocated = new JobLifecycleTests.Store("LIVE_ACTIVITY_RESOURCE");

        public void Dispose() => this.flow.Dispose();

        [Fact]
        public void TheActivityListsOfARunningJobListItsLiveActivityAndACompletedFilterAsksForCompletedActivities()
        {
            var listed = new List<string>();
            // The cached server settings' work-queue row cap is set to 10, the same cap each
            // filter asks for through MaxActivitiesCount.
            ServerSettingsCache.GetItem<ServerSettings>().WQSettings.MaxWorkQueueRows = 10;
            this.flow.Run(() =>
            {
                var changed = this.flow.Recording.Changed;
                // The previous handler is captured first, so only commands whose table the
                // allocated store holds go to it and every other write still reaches the flow's
                // own handler.
                this.flow.Recording.Changed = c => this.allocated.TableOf(c) != null ? this.allocated.Write(c) : changed(c);
                this.flow.CreateJob();
                // CreateJob must leave exactly one JOB row; Assert.Single fails otherwise and
                // hands back that row for editing.
                var job = Assert.Single(this.flow.Database["JOB"]);
                job["ASSOCIATED_CASE_ID"] = BinaryConverter.ConvertStringToByte(Case); // the job is a fragment of the case
                // The allocation's LIVE_ACTIVITY_RESOURCE insert is caught by the hook above,
                // giving List the row it joins on.
                new ActivityService().AllocateActivity(Session, new ResourceIdentity { Id = User }, new JobActivityIdentity { JobId = BinaryConverter.ConvertByteToString((byte[])job["JOB_ID"]), NodeId = 2 });
                var rows = this.flow.Recording.Rows;
                // Installed after the allocation, so only commands with the list query's FROM text
                // are answered by List; every other read keeps the earlier handler.
                this.flow.Recording.Rows = c => c.CommandText.Contains("FROM LIVE_ACTIVITY WITH (NOLOCK)  LEFT OUTER JOIN MACHINE_NAMES") ? this.List(c) : rows(c);

                var standard = new JobActivityFilter();
                standard.CreateDefaultFilterForQuery();
                standard.MaxActivitiesCount = 10;
                // Records the summaries as "node:status" pairs, then the numbers inside the last
                // command's ACTIVITY_STATUS IN (...) with spaces removed. An empty listing
                // therefore yields a string starting with a space, as in the third expected entry.
                Action<JobActivities> list = activities => listed.Add(string.Join(" ", activities.JobActivitySummaryCollection.Select(a => a.NodeName + ":" + a.LiveActivityStatus)) + " " + Regex.Match(this.flow.Recording.Commands.Last().CommandText, @"ACTIVITY_STATUS IN\s*\(([^)]*)\)").Groups[1].Value.Replace(" ", string.Empty));
                list(new ActivityService().GetActivitiesForCase(Session, new ResourceIdentity { Id = User }, new CaseIdentity { CaseId = Case }, new JobActivityFilter { MaxActivitiesCount = 10 }));
                list(new ActivityService().GetActivities(Session, standard));
                // Checked right after the default listing, while its command is still the last one
                // recorded.
                Assert.Contains($"JOB.JOB_STATUS NOT IN ( {(int)JobStatus.Closed}, {(int)JobStatus.Suspended}, {(int)JobStatus.EvaluationFailed})", this.flow.Recording.Commands.Last().CommandText);
                // The store keeps only rows whose status is Completed or Cancelled, so the Pending
                // activity drops out and the summary part is empty.
                list(new ActivityService().GetActivities(Session, new JobActivityFilter { MaxActivitiesCount = 10, StatusFilter = ActivityStatusFilters.Completed }));
            });

            Assert.Equal(new[]
            {
                $"Review:Pending {(short)LiveActivityStatus.Pending},{(short)LiveActivityStatus.Active},{(short)LiveActivityStatus.AwaitingEvent}",
                $"Review:Pending {(short)LiveActivityStatus.Pending},{(short)LiveActivityStatus.Saved}",
                $" {(short)LiveActivityStatus.Completed},{(short)LiveActivityStatus.Cancelled}",
            }, listed);
        }

        /// <summary>The list query: each live activity beside its job and its LIVE_ACTIVITY_RESOURCE rows, filtered by the query.</summary>
        private DataTable List(DbCommand command)
        {
            // A fresh store per query holds the joined rows under the LIVE_ACTIVITY name, so its
            // Read evaluates the command's conditions against them.
            var joined = new JobLifecycleTests.Store("LIVE_ACTIVITY");
            // Joined supplies columns of tables the query joins that the rows themselves lack:
            // here the resource's name and type.
            joined.Joined["RESOURCE_NAME"] = "System";
            joined.Joined["RESOURCE_TYPE"] = (short)ResourceType.User;
            joined.Joined["PENDING_TIME,GETDATE())"] = 0; // DATEDIFF(SECOND, LIVE_ACTIVITY.PENDING_TIME, GETDATE()) of an activity just pending
            // Job ids are compared as hex strings because byte arrays compare by reference.
            Func<Dictionary<string, object>, string> job = r => BinaryConverter.ConvertByteToString((byte[])r["JOB_ID"]);
            foreach (var activity in this.flow.Database["LIVE_ACTIVITY"])
            {
                // Acts as an inner join on job id and node id: an activity with no allocation row
                // produces no row. Both node ids are read as short whatever numeric type each row
                // holds.
                foreach (var resource in this.allocated["LIVE_ACTIVITY_RESOURCE"].Where(r => job(r) == job(activity) && Convert.ToInt16(r["NODE_ID"]) == Convert.ToInt16(activity["NODE_ID"])))
                {
                    var row = new Dictionary<string, object>(activity, StringComparer.OrdinalIgnoreCase);
                    // Resource and job columns are added only where the row lacks that name, so
                    // shared columns such as JOB_ID and NODE_ID keep the activity's values. First
                    // throws if the activity's job is missing.
                    foreach (var column in resource.Concat(this.flow.Database["JOB"].First(j => job(j) == job(activity))).Where(c => !row.ContainsKey(c.Key)))
                    {
                        row[column.Key] = column.Value;
                    }

                    joined["LIVE_ACTIVITY"].Add(row);
                }
            }

            return joined.Read(command);
        }
    }
}
