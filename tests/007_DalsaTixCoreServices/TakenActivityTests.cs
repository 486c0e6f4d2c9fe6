/*
 * Drives two users' taking, cancelling, resetting, listing and summarising of live activities
 * through 007's ActivityService and the SDK's, then checks the rows left in the shared fixture's
 * store. Each test first seeds jobs with Job, each holding a live "Review" at node 2 that names
 * both Ann and Bob in LIVE_ACTIVITY_RESOURCE, and sometimes adjusts the seeded rows. Run then adds
 * the users, hosts a listener that forwards the SDK's calls to 007 and hands the action both
 * sessions. Tests whose service issues work-queue SQL set users.Answers inside Run so that Queue
 * answers it from rows joined here. State reads back an activity's status and performer
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// Ann and Bob (<see cref="AccessCheckTests"/>, logged on through 007's UserService) take and give back the activity
    /// "Review" (node 2) of ordinary jobs whose queue names them both (LIVE_ACTIVITY_RESOURCE), through the SDK's (002) and
    /// 007's ActivityService, the LIVE_ACTIVITY rows kept as SQL Server keeps them.
    /// </summary>
    [Collection("Repositories")]
    public sealed class TakenActivityTests : IDisposable
    {
        /// <summary>
        /// Ids are 32-character hex strings; BinaryConverter turns them into the byte arrays that
        /// the store's id columns hold.
        /// </summary>
        private const string Ann = "A1B2C3D4E5F60718293A4B5C6D7E8F90";
        private const string Bob = "B1B2C3D4E5F60718293A4B5C6D7E8F90";
        private const string Flow = "F1B2C3D4E5F60718293A4B5C6D7E8F90";
        /// <summary>
        /// Shared fixture that owns the store every test seeds and checks, and that logs users on;
        /// the four table names are passed to it as they stand.
        /// </summary>
        private readonly AccessCheckTests users = new AccessCheckTests("LIVE_ACTIVITY", "LIVE_ACTIVITY_RESOURCE", "JOB_HISTORY", "WORK_ALLOCATION_RULE");

        public TakenActivityTests()
        {
            // Gives the cached server settings a fresh ServerEntity before any service in the
            // tests reads it.
            ServerSettingsCache.GetItem<ServerSettings>().ServerEntity = new ServerSettingsServerEntity();
            // The store's Joined values answer columns taken from joined tables; MACHINE_NAME "M"
            // is the same name that GetMachineDetails returns in Run.
            this.users.store.Joined["MACHINE_NAME"] = "M";
            // The single Flow process row that every job and live activity seeded by Job points to
            // through PROCESS_ID and VERSION 1.0.
            this.users.store["BUSINESS_PROCESS"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(Flow), ["VERSION"] = 1.0m, ["PROCESS_TYPE"] = (short)ProcessType.BusinessProcess, ["ARCHIVE_TO_PI"] = (short)0, ["CATEGORY_ID"] = new byte[16] });
        }

        /// <summary>
        /// Disposing the fixture is the only cleanup; the listener is disposed inside Run.
        /// </summary>
        public void Dispose() => this.users.Dispose();

        [Fact]
        public void ACancelledActivityIsPendingAndTakenAgainByItsHolderAndAnotherUser()
        {
            // The activity starts Pending with no performer, so either user may take it.
            var review = this.Job("C1000000000000000000000000000001", LiveActivityStatus.Pending, null);
            this.Run((ann, bob) =>
            {
                // The SDK's service does not touch the store itself; its calls reach 007 through
                // the listener that Run hosts.
                var sdk = new Agility.Sdk.Services.ActivityService();
                // The SDK identifies the activity by job id and node 2 alone.
                var sdkReview = new Agility.Sdk.Model.Activities.JobActivityIdentity { JobId = review.JobId, NodeId = 2 };
                sdk.TakeActivity(ann, sdkReview);
                sdk.CancelActivity(ann, sdkReview);
                // The expected text ends in a space because State writes an empty performer once
                // cancelling clears PERFORMING_RESOURCE_ID.
                Assert.Equal($"{(short)LiveActivityStatus.Pending} ", this.State(review.JobId));

                // The second round mixes the SDK's take with 007's cancel, then Bob takes it, so
                // an activity Ann has cancelled must be open to another user of the same queue.
                sdk.TakeActivity(ann, sdkReview);
                new ActivityService().CancelActivity(ann, review);
                new ActivityService().TakePendingActivity(bob, review, DataFormat.Default);
            });

            // The last take is Bob's, so the row must be Active and name Bob as performer.
            Assert.Equal($"{(short)LiveActivityStatus.Active} {Bob}", this.State(review.JobId));
        }

        [Fact]
        public void AUsersTakenActivitiesAreResetToPendingAndAnotherUsersStaysTaken()
        {
            // Ann holds two taken activities and Bob holds one; only Ann's should be reset.
            var first = this.Job("C4000000000000000000000000000004", LiveActivityStatus.Active, Ann);
            var second = this.Job("C5000000000000000000000000000005", LiveActivityStatus.Active, Ann);
            var bobs = this.Job("C6000000000000000000000000000006", LiveActivityStatus.Active, Bob);
            this.Run((ann, bob) =>
            {
                // 007's reset is called directly and returns the activities it reset.
                var reset = new ActivityService().ResetAllTakenActivitiesForResourceToPending(ann, new ResourceIdentity { Id = Ann });
                // Job ids are sorted before comparing because the order in which reset returns
                // them is not fixed here; "C4…" sorts before "C5…".
                Assert.Equal(new[] { first.JobId, second.JobId }, reset.Select(a => a.JobId).OrderBy(j => j));
            });

            // Each reset activity yields "status " with an empty performer, so joining with " "
            // leaves two spaces after each Pending value; Bob's stays "Active Bob".
            Assert.Equal($"{(short)LiveActivityStatus.Pending}  {(short)LiveActivityStatus.Pending}  {(short)LiveActivityStatus.Active} {Bob}", this.State(first.JobId) + " " + this.State(second.JobId) + " " + this.State(bobs.JobId));
        }

        /// <summary>A job's live activity "Review", of the given status and performer, in Ann's and Bob's queue.</summary>
        private JobActivityIdentity Job(string job, LiveActivityStatus status, string performer)
        {
            // A null id becomes DBNull.Value, so a pending activity with no performer gets no
            // PERFORMING_RESOURCE_ID bytes.
            Func<string, object> id = value => value == null ? (object)DBNull.Value : BinaryConverter.ConvertStringToByte(value);
            // The job row is active, at embedded process count 0 and its own root; its expected
            // finish time is a day ahead.
            this.users.store["JOB"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["JOB_ID"] = id(job), ["PROCESS_ID"] = id(Flow), ["VERSION"] = 1.0m, ["EMBEDDED_PROCESS_COUNT"] = (short)0, ["JOB_STATUS"] = (short)JobStatus.Active, ["PROCESS_NAME"] = "Flow", ["ARCHIVE_FINISHED_JOB"] = (short)0, ["ASSOCIATED_CASE_ID"] = new byte[16], ["TYPE"] = (short)0, ["PRIORITY"] = (short)1, ["TEST_DEBUG_MODE"] = (short)0, ["EXPECTED_FINISH_TIME"] = DateTime.Now.AddDays(1), ["ROOT_JOB_ID"] = id(job) });
            // Live activity "Review" at node 2 and count 0 of Flow; TAKEN_TIME is set only when a
            // performer is given, and MACHINE_ID 1 matches the machine GetMachineDetails answers
            // in Run.
            this.users.store["LIVE_ACTIVITY"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                ["JOB_ID"] = id(job), ["EMBEDDED_PROCESS_COUNT"] = (short)0, ["NODE_ID"] = (short)2, ["SUB_NODE_ID"] = (short)0, ["NODE_NAME"] = "Review", ["PROCESS_ID"] = id(Flow), ["DATA_PROCESS_ID"] = id(Flow), ["VERSION"] = 1.0m, ["PROCESS_NAME"] = "Flow",
                ["TYPE"] = (int)LiveActivityType.Manual, ["ACTIVITY_STATUS"] = (short)status, ["PREVIOUS_STATUS"] = (short)LiveActivityStatus.Pending, ["PERFORMING_RESOURCE_ID"] = id(performer), ["TAKEN_TIME"] = performer == null ? (object)DBNull.Value : DateTime.Now,
                ["PRIORITY"] = (short)1, ["SKILL"] = (short)10, ["SECURITY"] = (short)10, ["DUE_DATE"] = DateTime.Now.AddDays(1), ["AUTOMATIC"] = false, ["LIBRARY"] = (short)0, ["USE_ADV_WORKFLOW_RULES"] = false, ["EXPECTED_DURATION_IN_SECONDS"] = 3600.0, ["DESIGN_TIME_TYPE"] = (short)0,
                ["PENDING_TIME"] = DateTime.Now, ["MONITORING_DUE_DATE"] = DateTime.Now.AddDays(1), ["SLA_STATUS2_DATE"] = DateTime.Now.AddDays(1), ["SLA_STATUS3_DATE"] = DateTime.Now.AddDays(1), ["SLA_STATUS4_DATE"] = DateTime.Now.AddDays(1), ["SLA_STATUS5_DATE"] = DateTime.Now.AddDays(1),
                ["EXPECTED_COST"] = 0.0, ["FIXED_COST"] = 0.0, ["MACHINE_ID"] = (short)1,
            });
            // One LIVE_ACTIVITY_RESOURCE row per user puts the activity in both Ann's and Bob's
            // queues; Queue later yields one joined row for each of these.
            foreach (string resource in new[] { Ann, Bob })
            {
                this.users.store["LIVE_ACTIVITY_RESOURCE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["JOB_ID"] = id(job), ["EMBEDDED_PROCESS_COUNT"] = (short)0, ["NODE_ID"] = (short)2, ["RESOURCE_ID"] = id(resource) });
            }

            // ProcessVersion 1 matches the VERSION 1.0 stored above for Flow.
            return new JobActivityIdentity { JobId = job, NodeId = 2, NodeName = "Review", ProcessId = Flow, ProcessVersion = 1, ProcessName = "Flow" };
        }

        /// <summary>The status and performer of a job's live activity.</summary>
        private string State(string job)
        {
            // Single throws if the job has no LIVE_ACTIVITY row or more than one, so tests that
            // add a second row to a job do not call State.
            var row = this.users.store["LIVE_ACTIVITY"].Single(r => BinaryConverter.ConvertByteToString((byte[])r["JOB_ID"]) == job);
            // A performer that is not a byte array, such as DBNull after a cancel, gives an empty
            // name; an Active row taken by Bob reads "<Active> B1B2…".
            return Convert.ToInt16(row["ACTIVITY_STATUS"]) + " " + (row["PERFORMING_RESOURCE_ID"] is byte[] performer ? BinaryConverter.ConvertByteToString(performer) : string.Empty);
        }

        /// <summary>Runs the action with Ann's and Bob's sessions, the SDK calling 007 at its address.</summary>
        private void Run(Action<string, string> action)
        {
            // Users are added inside the fixture's run, before either logs on.
            this.users.Run(() =>
            {
                this.users.AddUsers();
                // Each On maps an operation name to a handler that casts the argument array in
                // call order and calls 007's ActivityService; void operations return null.
                // GetMachineDetails answers machine 1 named "M", which matches the seeded
                // MACHINE_ID and MACHINE_NAME.
                using (new CoreServiceListener().Host<IServerService>("ServerService").On("GetMachineDetails", a => new Machine { Id = 1, Name = "M" })
                    .Host<IActivityService>("ActivityService")
                    .On("TakePendingActivity", a => new ActivityService().TakePendingActivity((string)a[0], (JobActivityIdentity)a[1], (DataFormat)a[2]))
                    .On("CancelActivity", a => { new ActivityService().CancelActivity((string)a[0], (JobActivityIdentity)a[1]); return null; })
                    .On("ResetTakenActivitiesForResource", a => { new ActivityService().ResetTakenActivitiesForResource((string)a[0], (ResourceIdentity)a[1]); return null; })
                    .On("TakeNextActivity", a => new ActivityService().TakeNextActivity((string)a[0], (TakeNextActivityFilter)a[1]))
                    .On("GetWorkQueue", a => new ActivityService().GetWorkQueue((string)a[0], (JobActivityFilter)a[1])))
                {
                    // Ann logs on before Bob, and the two sessions are handed to the action in
                    // that order; the listener is disposed when the action returns.
                    action(this.users.LogOn("ann"), this.users.LogOn("bob"));
                }
            });
        }

        /// <summary>Ann's two taken activities are reset to Pending through the SDK; a pending one naming her and Bob's taken one stay as they are.</summary>
        [Fact]
        public void AUsersTakenActivitiesAreResetThroughTheSdkAndAnotherUsersStaysTaken()
        {
            // d2 is Pending but still names Ann as performer, so it shows that only taken
            // activities are reset.
            var d1 = this.Job("D1000000000000000000000000000001", LiveActivityStatus.Active, Ann);
            var d2 = this.Job("D2000000000000000000000000000002", LiveActivityStatus.Pending, Ann);
            var d3 = this.Job("D3000000000000000000000000000003", LiveActivityStatus.Active, Ann);
            var bobs = this.Job("D4000000000000000000000000000004", LiveActivityStatus.Active, Bob);
            // The SDK's ResetTakenActivitiesForResource reaches 007 through the listener's handler
            // of the same name.
            this.Run((ann, bob) => new Agility.Sdk.Services.ActivityService().ResetTakenActivitiesForResource(ann, new Agility.Sdk.Model.Resources.ResourceIdentity { Id = Ann }));

            // Pending with its performer cleared reads "status "; d2 keeps Ann appended because it
            // was not taken.
            string pending = (short)LiveActivityStatus.Pending + " ";
            Assert.Equal(new[] { pending, pending + Ann, pending, (short)LiveActivityStatus.Active + " " + Bob }, new[] { d1, d2, d3, bobs }.Select(a => this.State(a.JobId)));
        }

        /// <summary>Ann's saved work-queue query of Flow's pending, awaiting-allocation and saved activities, summarised through 007 by priority, alone and with a merged filter: her queue's two pending activities (Bob's taken one aside).</summary>
        [Fact]
        public void AUsersWorkQueueQueryIsSummarisedByPriority()
        {
            // Two pending activities without performer and one taken by Bob; Bob's is Active, so
            // the status filter below leaves it out.
            this.Job("E1000000000000000000000000000001", LiveActivityStatus.Pending, null);
            this.Job("E2000000000000000000000000000002", LiveActivityStatus.Pending, null);
            this.Job("E3000000000000000000000000000003", LiveActivityStatus.Active, Bob);
            // Job does not set MFP_READY, so every row is given it before the queue's SQL is read
            // against these rows.
            this.users.store["LIVE_ACTIVITY"].ForEach(a => a["MFP_READY"] = (short)0);
            var summaries = new List<string>();
            this.Run((ann, bob) =>
            {
                // The query is saved with full control and functional access for Ann, so she may
                // run it.
                var query = new DalsaTix.Core.Model.Queries.Query { QueryType = QueryType.WorkQueue, Category = new DalsaTix.Core.Model.Categories.CategoryIdentity { Id = "201F370CA5164F76ADDD8EEEFF666AF7" } };
                query.Identity.Name = "Flow activities";
                query.ResourcePermissions.Add(new ResourcePermission { ResourceIdentity = new ResourceIdentity { Id = Ann }, PermissionType = PermissionType.FullControl });
                query.FunctionalAccess.Add(new ResourcePermission { ResourceIdentity = new ResourceIdentity { Id = Ann }, PermissionType = PermissionType.FullControl });
                // The filter limits the query to Flow and to pending, awaiting-allocation and
                // saved activities.
                query.Data.WorkQueueFilter = new JobActivityFilter { UseProcessDetails = true, Process = new DalsaTix.Core.Model.Processes.ProcessIdentity { Id = Flow }, StatusFilter = ActivityStatusFilters.Pending | ActivityStatusFilters.AwaitingAllocation | ActivityStatusFilters.Saved };
                new QueryService().AddQuery(ann, query, false);
                // Set after AddQuery, so only the grouped summary command is answered from Queue;
                // for every other command this hook returns null.
                this.users.Answers = c => c.CommandText.Contains(" GROUP BY LIVE_ACTIVITY.PRIORITY") ? this.Queue(c) : null;
                var service = new ActivityService();
                // Both summaries are computed, the second with an empty override, so merging no
                // extra filter must give the same result as the saved query alone.
                foreach (var results in new[] { service.GetActivitiesSummaryWithQuery(ann, query.Identity, new ActivityField { FieldType = ActivityStandardField.Priority }), service.GetActivitiesSummaryWithQueryAndMergedFilter(ann, query.Identity, new ActivityField { FieldType = ActivityStandardField.Priority }, new JobActivityFilterOverride()) })
                {
                    // Each group reads "hidden value:aggregate", followed by the total; one
                    // priority-1 group of two activities with a total of 2 reads "1:2 2".
                    summaries.Add(string.Join(" ", results.QueryResults.Select(r => r.GroupByHiddenValue + ":" + r.AggregateValue)) + " " + results.TotalCount);
                }
            });

            Assert.Equal(new[] { "1:2 2", "1:2 2" }, summaries);
        }

        /// <summary>
        /// A work queue's query as SQL Server answers it: each live activity joined with its job and with its
        /// LIVE_ACTIVITY_RESOURCE rows (each assigned to its resource, as 017 allocates, and joined with its AW_RESOURCE row),
        /// its seconds pending counted, kept where the query's conditions hold, grouped as it asks.
        /// </summary>
        private System.Data.DataTable Queue(System.Data.Common.DbCommand command)
        {
            // A new store is built on each call, so the joined rows reflect the statuses current
            // at that moment.
            var queue = new JobLifecycleTests.Store("LIVE_ACTIVITY");
            // Both values are turned into strings, with byte arrays converted to hex, so ids
            // compare by content and a short and an int of equal value compare equal.
            Func<Dictionary<string, object>, Dictionary<string, object>, string, bool> same = (a, b, column) => Convert.ToString(a[column] is byte[] x ? BinaryConverter.ConvertByteToString(x) : a[column]) == Convert.ToString(b[column] is byte[] y ? BinaryConverter.ConvertByteToString(y) : b[column]);
            foreach (var activity in this.users.store["LIVE_ACTIVITY"])
            {
                // Resources are matched to the activity by JOB_ID and NODE_ID, so an activity
                // named in two resource rows yields two joined rows.
                foreach (var resource in this.users.store["LIVE_ACTIVITY_RESOURCE"].Where(r => same(r, activity, "JOB_ID") && same(r, activity, "NODE_ID")))
                {
                    // The joined row copies the activity and records the resource as assigned,
                    // with STATUS 0. The DATEDIFF key is the SQL expression's own text, so the
                    // store can answer that selected expression as a column; its value is the
                    // whole seconds since PENDING_TIME.
                    var row = new Dictionary<string, object>(activity, StringComparer.OrdinalIgnoreCase) { ["RESOURCE_ID"] = resource["RESOURCE_ID"], ["ASSIGNED_RESOURCE_ID"] = resource["RESOURCE_ID"], ["STATUS"] = (short)0, ["DATEDIFF(SECOND,LIVE_ACTIVITY.PENDING_TIME,GETDATE())"] = (int)(DateTime.Now - (DateTime)activity["PENDING_TIME"]).TotalSeconds };
                    // Job and AW_RESOURCE columns are added only where the row lacks the key, so
                    // columns the activity shares with its job, such as PRIORITY, keep the
                    // activity's value.
                    foreach (var column in this.users.store["JOB"].Where(j => same(j, activity, "JOB_ID")).Concat(this.users.store["AW_RESOURCE"].Where(r => same(r, resource, "RESOURCE_ID"))).SelectMany(r => r).Where(c => !row.ContainsKey(c.Key)))
                    {
                        row[column.Key] = column.Value;
                    }

                    // The joined rows all go into the new store's LIVE_ACTIVITY table, which the
                    // command is then read against.
                    queue["LIVE_ACTIVITY"].Add(row);
                }
            }

            // The common table expression of machine names that a summary query opens with names none of the columns it groups.
            string text = command.CommandText;
            // Everything before the SELECT that follows the expression is dropped: for "WITH M AS
            // (…) SELECT X" the index points at ")", and skipping two characters keeps "SELECT X".
            // With no match the text is left as it is.
            int select = text.IndexOf(") SELECT ", StringComparison.Ordinal);
            command.CommandText = select < 0 ? text : text.Substring(select + 2);
            // The command's own text is put back in the finally block, so its caller still sees
            // the SQL it built even if reading throws.
            try
            {
                return queue.Read(command);
            }
            finally
            {
                command.CommandText = text;
            }
        }

        /// <summary>Bob's rule "Priority first" (ByPriority), added and assigned to him through 007, takes the pending activity in his queue (Ann's taken one aside) and then answers no activity.</summary>
        [Fact]
        public void TakingTheNextActivityByAWorkAllocationRuleTakesThePendingActivityAndThenNone()
        {
            // A pending activity with no performer, and Ann's taken one that Bob must not get.
            var pending = this.Job("F1000000000000000000000000000001", LiveActivityStatus.Pending, null);
            this.Job("F2000000000000000000000000000002", LiveActivityStatus.Active, Ann);
            // The work-queue SQL reads MFP_READY, DOCUMENT_COUNT, PAGE_COUNT and the job's SCORE,
            // which Job does not set, so they are filled here.
            this.users.store["LIVE_ACTIVITY"].ForEach(a => { a["MFP_READY"] = (short)0; a["DOCUMENT_COUNT"] = (short)0; a["PAGE_COUNT"] = (short)0; });
            this.users.store["JOB"].ForEach(j => j["SCORE"] = (short)0);
            var taken = new List<string>();
            this.Run((ann, bob) =>
            {
                // The rule is added and assigned in the administrator's session, not Bob's.
                string administrator = this.users.LogOn("administrator");
                var rule = new WorkAllocationRuleEntity { Id = "F3000000000000000000000000000003", Name = "Priority first", CategoryID = "201F370CA5164F76ADDD8EEEFF666AF7", LastModifiedResourceId = "7DF43CCDF24611D2804B00104B71BD10" };
                // A single ByPriority rule entry at rule priority 1 for activities of priority 1,
                // which every seeded activity has.
                rule.RuleData.Add(new WorkAllocationRuleData { Type = WorkAllocationRuleType.ByPriority, RulePriority = 1, ActivityPriority = 1 });
                new ServerService().AddWorkAllocationRule(administrator, rule);
                // The rule is assigned with Bob's resource id as the group identity.
                new ResourceService().AssignWorkAllocationRuleToGroup(administrator, new ResourceIdentity { Id = Bob }, rule.Identity);
                // Only the queue's "TOP 11" select is answered from Queue, so each take sees the
                // statuses current at that moment.
                this.users.Answers = c => c.CommandText.StartsWith("SELECT DISTINCT TOP 11 LIVE_ACTIVITY.JOB_ID") ? this.Queue(c) : null;
                // The second take runs after the first has made the pending activity Active, so no
                // activity is left for Bob.
                for (int i = 0; i < 2; i++)
                {
                    NextActivity next = new ActivityService().TakeNextActivity(bob, new TakeNextActivityFilter { UseWorkAllocationRules = true, UseCombinedWorkQueue = true });
                    // A take that finds nothing has no job id, and concatenation turns that into
                    // "False ".
                    taken.Add(next.FoundActivity + " " + next.JobId);
                }
            });

            Assert.Equal(new[] { "True " + pending.JobId, "False " }, taken);
            // The activity taken in the first round is now Active with Bob as performer.
            Assert.Equal($"{(short)LiveActivityStatus.Active} {Bob}", this.State(pending.JobId));
        }

        /// <summary>Bob, whose resource and working group have no work allocation rule, takes the pending activity in his queue (Ann's taken one aside) through 007 by rules, as his plain queue gives it.</summary>
        [Fact]
        public void AUserWithNoWorkAllocationRuleTakesThePendingActivityByRules()
        {
            var pending = this.Job("F4000000000000000000000000000004", LiveActivityStatus.Pending, null);
            this.Job("F5000000000000000000000000000005", LiveActivityStatus.Active, Ann);
            this.users.store["LIVE_ACTIVITY"].ForEach(a => { a["MFP_READY"] = (short)0; a["DOCUMENT_COUNT"] = (short)0; a["PAGE_COUNT"] = (short)0; });
            this.users.store["JOB"].ForEach(j => j["SCORE"] = (short)0);
            NextActivity next = null;
            this.Run((ann, bob) =>
            {
                // Besides the queue's select, the SERVER_DATA read is answered with a fixed
                // six-column row.
                this.users.Answers = c => c.CommandText.StartsWith("SELECT DISTINCT TOP 11 LIVE_ACTIVITY.JOB_ID") ? this.Queue(c)
                    : c.CommandText.Contains("MAX_ACTIVITY_ROWS_TO_RETRIEVE FROM SERVER_DATA") ? RecordingDatabase.Row(new byte[16], (short)0, (short)0, (short)24, (short)48, (short)100) : null;
                // With no rule for Bob, taking by rules must still give the pending activity of
                // his queue.
                next = new ActivityService().TakeNextActivity(bob, new TakeNextActivityFilter { UseWorkAllocationRules = true, UseCombinedWorkQueue = true });
            });

            Assert.Equal("True " + pending.JobId, next.FoundActivity + " " + next.JobId);
            Assert.Equal($"{(short)LiveActivityStatus.Active} {Bob}", this.State(pending.JobId));
        }

        /// <summary>Bob's rule "Priority one" (ByPriority, activity priority 1), added and assigned to him through 007, takes his priority-1 pending activity (the priority-3 one listed first aside) and then none.</summary>
        [Fact]
        public void TakingTheNextActivityByAPriorityRuleTakesOnlyThatPrioritysActivitiesAndThenNone()
        {
            this.Job("A7000000000000000000000000000001", LiveActivityStatus.Pending, null);
            var first = this.Job("A8000000000000000000000000000002", LiveActivityStatus.Pending, null);
            this.users.store["LIVE_ACTIVITY"].ForEach(a => { a["MFP_READY"] = (short)0; a["DOCUMENT_COUNT"] = (short)0; a["PAGE_COUNT"] = (short)0; });
            // Job appends rows in call order, so index 0 is the A7 job's activity, set here to
            // priority 3; the A8 one stays at priority 1.
            this.users.store["LIVE_ACTIVITY"][0]["PRIORITY"] = (short)3;
            this.users.store["JOB"].ForEach(j => j["SCORE"] = (short)0);
            var taken = new List<string>();
            this.Run((ann, bob) =>
            {
                string administrator = this.users.LogOn("administrator");
                var rule = new WorkAllocationRuleEntity { Id = "A9000000000000000000000000000003", Name = "Priority one", CategoryID = "201F370CA5164F76ADDD8EEEFF666AF7", LastModifiedResourceId = "7DF43CCDF24611D2804B00104B71BD10" };
                rule.RuleData.Add(new WorkAllocationRuleData { Type = WorkAllocationRuleType.ByPriority, RulePriority = 1, ActivityPriority = 1 });
                new ServerService().AddWorkAllocationRule(administrator, rule);
                new ResourceService().AssignWorkAllocationRuleToGroup(administrator, new ResourceIdentity { Id = Bob }, rule.Identity);
                this.users.Answers = c => c.CommandText.StartsWith("SELECT DISTINCT TOP 11 LIVE_ACTIVITY.JOB_ID") ? this.Queue(c) : null;
                // The rule wants priority 1, so the first take gets A8 and the second finds none,
                // even though the priority-3 activity is still pending.
                for (int i = 0; i < 2; i++)
                {
                    NextActivity next = new ActivityService().TakeNextActivity(bob, new TakeNextActivityFilter { UseWorkAllocationRules = true, UseCombinedWorkQueue = true });
                    taken.Add(next.FoundActivity + " " + next.JobId);
                }
            });

            Assert.Equal(new[] { "True " + first.JobId, "False " }, taken);
        }

        /// <summary>Ann's saved work-queue query of Flow's pending activities, read through 007 with the priority value 3: her priority-3 activity only.</summary>
        [Fact]
        public void AUsersWorkQueueQueryWithAPriorityValueListsThatPrioritysActivitiesOnly()
        {
            var third = this.Job("B7000000000000000000000000000001", LiveActivityStatus.Pending, null);
            this.Job("B8000000000000000000000000000002", LiveActivityStatus.Pending, null);
            this.users.store["LIVE_ACTIVITY"].ForEach(a => { a["MFP_READY"] = (short)0; a["DOCUMENT_COUNT"] = (short)0; a["PAGE_COUNT"] = (short)0; });
            // Index 0 is the B7 job's activity, given priority 3; B8's stays at priority 1.
            this.users.store["LIVE_ACTIVITY"][0]["PRIORITY"] = (short)3;
            this.users.store["JOB"].ForEach(j => j["SCORE"] = (short)0);
            var listed = new List<string>();
            this.Run((ann, bob) =>
            {
                var query = new DalsaTix.Core.Model.Queries.Query { QueryType = QueryType.WorkQueue, Category = new DalsaTix.Core.Model.Categories.CategoryIdentity { Id = "201F370CA5164F76ADDD8EEEFF666AF7" } };
                query.Identity.Name = "Flow activities";
                query.ResourcePermissions.Add(new ResourcePermission { ResourceIdentity = new ResourceIdentity { Id = Ann }, PermissionType = PermissionType.FullControl });
                query.FunctionalAccess.Add(new ResourcePermission { ResourceIdentity = new ResourceIdentity { Id = Ann }, PermissionType = PermissionType.FullControl });
                query.Data.WorkQueueFilter = new JobActivityFilter { UseProcessDetails = true, Process = new DalsaTix.Core.Model.Processes.ProcessIdentity { Id = Flow }, StatusFilter = ActivityStatusFilters.Pending, MaxActivitiesCount = 10 };
                new QueryService().AddQuery(ann, query, false);
                // Any "SELECT DISTINCT TOP" is answered, whatever count follows, along with a
                // fixed six-column SERVER_DATA row.
                this.users.Answers = c => c.CommandText.StartsWith("SELECT DISTINCT TOP ") ? this.Queue(c) : c.CommandText.Contains("MAX_ACTIVITY_ROWS_TO_RETRIEVE FROM SERVER_DATA") ? RecordingDatabase.Row(new byte[16], (short)0, (short)0, (short)0, (short)0, (short)100) : null;
                // The priority value 3 must narrow the saved query's pending activities to B7's.
                var activities = new ActivityService().GetActivitiesWithQueryAndFilter(ann, query.Identity, new ActivityFieldValue(ActivityStandardField.Priority, 3));
                // Distinct collapses any repeated entries for one job before comparing.
                listed.AddRange(activities.JobActivitySummaryCollection.Select(a => a.JobId).Distinct());
            });

            Assert.Equal(new[] { third.JobId }, listed);
        }

        /// <summary>Ann's saved work-queue query, read through 007's GetWorkQueueWithQuery, lists her queue's pending activity; Bob, who holds no right to it, is refused.</summary>
        [Fact]
        public void AUsersSavedWorkQueueQueryIsReadByHerAndRefusedToAnotherUser()
        {
            var pending = this.Job("B9000000000000000000000000000003", LiveActivityStatus.Pending, null);
            this.users.store["LIVE_ACTIVITY"].ForEach(a => { a["MFP_READY"] = (short)0; a["DOCUMENT_COUNT"] = (short)0; a["PAGE_COUNT"] = (short)0; });
            this.users.store["JOB"].ForEach(j => j["SCORE"] = (short)0);
            var listed = new List<string>();
            this.Run((ann, bob) =>
            {
                var query = new DalsaTix.Core.Model.Queries.Query { QueryType = QueryType.WorkQueue, Category = new DalsaTix.Core.Model.Categories.CategoryIdentity { Id = "201F370CA5164F76ADDD8EEEFF666AF7" } };
                query.Identity.Name = "Ann's work";
                query.ResourcePermissions.Add(new ResourcePermission { ResourceIdentity = new ResourceIdentity { Id = Ann }, PermissionType = PermissionType.FullControl });
                query.FunctionalAccess.Add(new ResourcePermission { ResourceIdentity = new ResourceIdentity { Id = Ann }, PermissionType = PermissionType.FullControl });
                // The filter names no process, only pending status and at most ten activities.
                query.Data.WorkQueueFilter = new JobActivityFilter { StatusFilter = ActivityStatusFilters.Pending, MaxActivitiesCount = 10 };
                new QueryService().AddQuery(ann, query, false);
                this.users.Answers = c => c.CommandText.StartsWith("SELECT DISTINCT TOP ") ? this.Queue(c) : c.CommandText.Contains("MAX_ACTIVITY_ROWS_TO_RETRIEVE FROM SERVER_DATA") ? RecordingDatabase.Row(new byte[16], (short)0, (short)0, (short)0, (short)0, (short)100) : null;
                // The ref flag is only passed through here and is not checked.
                bool total = false;
                listed.Add(string.Join(" ", new ActivityService().GetWorkQueueWithQuery(ann, false, query.Identity, null, ref total).JobActivitySummaryCollection.Select(a => a.JobId)));
                // The fault message's text before its first colon is its code; a message without a
                // colon is kept whole.
                listed.Add(Assert.Throws<System.ServiceModel.FaultException<DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail>>(() => new ActivityService().GetWorkQueueWithQuery(bob, false, query.Identity, null, ref total)).Message.Split(':')[0]);
            });

            Assert.Equal(new[] { pending.JobId, "RequestorDoesntHaveProperAccessForExecutingQuery" }, listed);
        }

        /// <summary>Taking from a job whose queue holds two pending activities, "Review" (node 2) and "Check" (node 3), through 007 answers the activity taken with its own node.</summary>
        [Fact]
        public void TakingFromAJobAnswersTheActivityTakenWithItsOwnNode()
        {
            var review = this.Job("B5000000000000000000000000000005", LiveActivityStatus.Pending, null);
            // A copy of the job's activity as node 3, "Check", so the job holds two pending
            // activities.
            this.users.store["LIVE_ACTIVITY"].Add(new Dictionary<string, object>(this.users.store["LIVE_ACTIVITY"][0], StringComparer.OrdinalIgnoreCase) { ["NODE_ID"] = (short)3, ["NODE_NAME"] = "Check" });
            // ToList takes a snapshot of the list first, because adding to a List while
            // enumerating it throws; each resource row is copied at node 3.
            this.users.store["LIVE_ACTIVITY_RESOURCE"].AddRange(this.users.store["LIVE_ACTIVITY_RESOURCE"].ToList().Select(r => new Dictionary<string, object>(r, StringComparer.OrdinalIgnoreCase) { ["NODE_ID"] = (short)3 }));
            JobActivity taken = null;
            this.Run((ann, bob) =>
            {
                // The job's candidate activities are answered as two rows, nodes 2 and 3, of this
                // job at count 0.
                this.users.Answers = c => c.CommandText.StartsWith("SELECT DISTINCT LIVE_ACTIVITY.JOB_ID, LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT, LIVE_ACTIVITY.NODE_ID") ? JobLifecycleTests.Rows(new[] { 2, 3 }.Select(n => new object[] { BinaryConverter.ConvertStringToByte(review.JobId), (short)0, (short)n, false })) : null;
                taken = new ActivityService().TakeActivityFromJob(ann, new DalsaTix.Core.Model.Jobs.JobIdentity { Id = review.JobId });
            });

            // Single also asserts that exactly one of the two activities became Active.
            var active = this.users.store["LIVE_ACTIVITY"].Single(a => Convert.ToInt16(a["ACTIVITY_STATUS"]) == (short)LiveActivityStatus.Active);
            // The returned node and name must be those of the activity actually made Active,
            // whichever node that is.
            Assert.Equal(active["NODE_ID"] + " " + active["NODE_NAME"], taken.NodeId + " " + taken.ActivityName);
        }

        /// <summary>Taking by an activity name that the job's live activities lack is refused ActivityNotFound through 007 (no activity is no answer); by "Review", Ann takes it.</summary>
        [Fact]
        public void TakingByAnActivityNameTheJobLacksIsRefusedAndByItsNameTheActivityIsTaken()
        {
            var review = this.Job("B6000000000000000000000000000006", LiveActivityStatus.Pending, null);
            string refused = null;
            this.Run((ann, bob) =>
            {
                // "Approve" names no live activity of the job, so the call must fault rather than
                // return nothing.
                refused = Assert.Throws<System.ServiceModel.FaultException<DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail>>(() => new ActivityService().TakeActivityUsingActivityName(ann, new JobActivityIdentity { JobId = review.JobId, NodeName = "Approve" })).Message;
                Assert.Equal(review.JobId, new ActivityService().TakeActivityUsingActivityName(ann, new JobActivityIdentity { JobId = review.JobId, NodeName = "Review" }).JobId);
            });

            // The message is compared as it stands, placeholder included.
            Assert.Equal("Activity with id {0} does not exist", refused);
            // The later take by "Review" leaves the activity Active with Ann as performer.
            Assert.Equal($"{(short)LiveActivityStatus.Active} {Ann}", this.State(review.JobId));
        }

        /// <summary>A job whose embedded process Sub also holds a live "Review" (node 5), read first: by its name and the process Flow, Ann takes Flow's "Review" (node 2) through 007.</summary>
        [Fact]
        public void TakingByAnActivityNameAndProcessTakesThatProcesssActivity()
        {
            var review = this.Job("B7000000000000000000000000000007", LiveActivityStatus.Pending, null);
            // Inserted at index 0 so it is read first: a copy of the activity, still named
            // "Review", moved to embedded process count 1, node 5 and another process named Sub.
            this.users.store["LIVE_ACTIVITY"].Insert(0, new Dictionary<string, object>(this.users.store["LIVE_ACTIVITY"][0], StringComparer.OrdinalIgnoreCase) { ["EMBEDDED_PROCESS_COUNT"] = (short)1, ["NODE_ID"] = (short)5, ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte("E1B2C3D4E5F60718293A4B5C6D7E8F90"), ["PROCESS_NAME"] = "Sub" });
            JobActivity taken = null;
            // The job now has two LIVE_ACTIVITY rows, so State cannot be used here and the answer
            // is checked instead.
            this.Run((ann, bob) => taken = new ActivityService().TakeActivityUsingActivityNameAndProcess(ann, new JobActivityIdentity { JobId = review.JobId, NodeName = "Review", ProcessId = Flow }));

            // Flow's activity is node 2 at count 0; node 5 at count 1 would mean Sub's was taken.
            Assert.Equal("2 0", taken.NodeId + " " + taken.EmbeddedProcessCount);
        }

        /// <summary>Bob, whose resource and working group have no work allocation rule, takes the ordinary manual activity pending in his queue through the SDK's (002) TakeNextActivity2.</summary>
        [Fact]
        public void AUserWithNoWorkAllocationRuleTakesThePendingActivityThroughTheSdk()
        {
            var pending = this.Job("F6000000000000000000000000000006", LiveActivityStatus.Pending, null);
            // Every row is made a manual ordinary activity before the SDK's take.
            this.users.store["LIVE_ACTIVITY"].ForEach(a => { a["TYPE"] = (int)LiveActivityType.ManualOrdinary; a["MFP_READY"] = (short)0; a["DOCUMENT_COUNT"] = (short)0; a["PAGE_COUNT"] = (short)0; });
            this.users.store["JOB"].ForEach(j => j["SCORE"] = (short)0);
            Agility.Sdk.Model.Activities.NextActivity next = null;
            this.Run((ann, bob) =>
            {
                this.users.Answers = c => c.CommandText.StartsWith("SELECT DISTINCT TOP 11 LIVE_ACTIVITY.JOB_ID") ? this.Queue(c)
                    : c.CommandText.Contains("MAX_ACTIVITY_ROWS_TO_RETRIEVE FROM SERVER_DATA") ? RecordingDatabase.Row(new byte[16], (short)0, (short)0, (short)24, (short)48, (short)100) : null;
                // TakeNextActivity2 asks only for the combined queue; the listener's
                // TakeNextActivity handler carries it to 007.
                next = new Agility.Sdk.Services.ActivityService().TakeNextActivity2(bob, new Agility.Sdk.Model.Activities.TakeNextActivityFilter { UseCombinedWorkQueue = true });
            });

            Assert.Equal("True " + pending.JobId, next.FoundActivity + " " + next.JobId);
            Assert.Equal($"{(short)LiveActivityStatus.Active} {Bob}", this.State(pending.JobId));
        }

        /// <summary>
        /// Ann's queue of three priority-1 activities (due in 300, 30 and 120 minutes) and a priority-3 one: the first page, with
        /// priority 1 or 3 picked, read through the SDK's (002) GetWorkQueue2 as the work-queue form sends it (priority setting 3,
        /// no start due date) and through 007's GetWorkQueue, lists that priority's activities in due-date order.
        /// </summary>
        [Fact]
        public void AWorkQueuesFirstPageWithAPriorityPickedListsThatPrioritysActivitiesInDueDateOrder()
        {
            var late = this.Job("C7000000000000000000000000000001", LiveActivityStatus.Pending, null);
            var third = this.Job("C8000000000000000000000000000002", LiveActivityStatus.Pending, null);
            var soon = this.Job("C9000000000000000000000000000003", LiveActivityStatus.Pending, null);
            var middle = this.Job("CA000000000000000000000000000004", LiveActivityStatus.Pending, null);
            // Minutes until due by seeded order: late 300, third 60, soon 30, middle 120.
            var minutes = new[] { 300, 60, 30, 120 };
            for (int i = 0; i < 4; i++)
            {
                // Index i is the i-th Job call's activity, because Job appends rows in order.
                var row = this.users.store["LIVE_ACTIVITY"][i];
                row["MFP_READY"] = (short)0;
                row["DOCUMENT_COUNT"] = (short)0;
                row["PAGE_COUNT"] = (short)0;
                row["DUE_DATE"] = DateTime.Now.AddMinutes(minutes[i]);
            }

            // Index 1 is "third", the only priority-3 activity.
            this.users.store["LIVE_ACTIVITY"][1]["PRIORITY"] = (short)3;
            this.users.store["JOB"].ForEach(j => j["SCORE"] = (short)0);
            var listed = new List<string>();
            this.Run((ann, bob) =>
            {
                this.users.Answers = c => c.CommandText.StartsWith("SELECT DISTINCT TOP ") ? this.Queue(c) : c.CommandText.Contains("MAX_ACTIVITY_ROWS_TO_RETRIEVE FROM SERVER_DATA") ? RecordingDatabase.Row(new byte[16], (short)0, (short)0, (short)0, (short)0, (short)100) : null;
                // For each priority both the SDK and 007 are read, so the list holds SDK 1, 007 1,
                // SDK 3, 007 3.
                foreach (short priority in new short[] { 1, 3 })
                {
                    // The SDK filter passes priority setting 3 with the chosen priority, as the
                    // work-queue form sends it.
                    var sdk = new Agility.Sdk.Services.ActivityService().GetWorkQueue2(ann, new Agility.Sdk.Model.Activities.JobActivityFilter3 { UsePrioritySetting = 3, Priority = priority, MaxActivitiesCount = 10 });
                    listed.Add(string.Join(" ", sdk.JobActivitySummaryCollection.Select(a => a.JobId)));
                    // 007's filter asks for the specific priority directly.
                    var core = new ActivityService().GetWorkQueue(ann, new JobActivityFilter { UsePrioritySetting = UsePrioritySetting.UsingSpecificPriority, Priority = priority, MaxActivitiesCount = 10 });
                    listed.Add(string.Join(" ", core.JobActivitySummaryCollection.Select(a => a.JobId)));
                }
            });

            // Priority 1 in due-date order: soon (30), middle (120), late (300); third is left out
            // at priority 3.
            string first = string.Join(" ", soon.JobId, middle.JobId, late.JobId);
            Assert.Equal(new[] { first, first, third.JobId, third.JobId }, listed);
        }
    }
}
