/*
 * Drives a job's life through the core's JobService, ActivityService and CaseService: creation and
 * first evaluation, completion of activities, a decision's choice of end, suspension, resumption,
 * termination, deletion and the creation of cases. Each test sets the process's shape in nodes,
 * links and processType, then calls Run. Run hosts stubs of the core's own service calls and a
 * RecordingDatabase that sends each command either to Store, which interprets the SQL of the six
 * job tables over in-memory rows, or to Answer, which returns the process definition built from
 * those same fields. Answer reads the fields while the action runs, so a test changes them before
 * Run, or during it to alter what later evaluations see. Assertions then read the rows Store kept,
 * which remain after Run disposes the database; the constructor registers the session check and
 * server settings, and Dispose removes them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Services;
using DalsaTix.Integration.Common.ErrorHandling;
using Tests.Common;
using Xunit;
using Rule = DalsaTix.Core.Model.Rules.Rule;

namespace Tests.CoreServices
{
    /// <summary>
    /// A job's life through 007's own operations on 017's repositories over the recording database. The processes are
    /// stored as the designer stores them (017 NodeCommonRepository.AddNode: every activity kind as OrdinaryActivity in BP_NODE,
    /// the nodes after the start marked START_NODE_STATUS 1, an activity's own row in ACTIVITY): "Flow", start 1, ordinary
    /// activity "Review" 2, end 3 (or "Review" 2, "Approve" 3, end 4); "Branch", start 1, decision 2, end 3 or end 4. The
    /// jobs' JOB, LIVE_ACTIVITY, JOB_HISTORY and WORKER_TASK rows are kept as SQL Server keeps them.
    /// </summary>
    [Collection("Repositories")]
    public sealed class JobLifecycleTests : IDisposable
    {
        /// <summary>
        /// The session every service call presents; the server settings carry it as the system
        /// session, and the stubbed ValidateSession answers with it whatever id it is given.
        /// </summary>
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30275";
        /// <summary>
        /// The resource the validated session belongs to, and the one CompleteActivity allocates
        /// each live activity to before taking it.
        /// </summary>
        private const string User = "7DF43CCDF24611D2804B00104B71BD10";
        internal readonly string processId = Guid.NewGuid().ToString("N").ToUpperInvariant();
        /// <summary>
        /// Node id to node type for the process Answer describes: start 1, ordinary activity 2, end
        /// 3 unless a test replaces it. Answer and NameOf read it on every query during Run, so a
        /// change made mid-run alters what the next evaluation sees.
        /// </summary>
        internal Dictionary<short, NodeType> nodes = new Dictionary<short, NodeType> { { 1, NodeType.StartPoint }, { 2, NodeType.OrdinaryActivity }, { 3, NodeType.EndPoint } };
        /// <summary>
        /// Directed links as (source, destination). Answer takes the start's successors as the
        /// links from node 1, a node's destinations as its outgoing links, and its sources as its
        /// incoming ones.
        /// </summary>
        internal List<Tuple<short, short>> links = new List<Tuple<short, short>> { Tuple.Create((short)1, (short)2), Tuple.Create((short)2, (short)3) };

        /// <summary>
        /// Holds the rows of the tables the program writes. A read of any other table goes to
        /// Answer instead, and a write to any other table counts as one changed row (see Run).
        /// </summary>
        internal Store Database { get; } = new Store("JOB", "LIVE_ACTIVITY", "JOB_HISTORY", "JOB_VARIABLE_HISTORY", "WORKER_TASK", "CASE_INSTANCE");

        /// <summary>The process's type: an ordinary process, or the case definition of the case tests.</summary>
        internal ProcessType processType = ProcessType.BusinessProcess;

        /// <summary>
        /// Set and disposed by Run, so outside Run it refers to a disposed database.
        /// </summary>
        internal RecordingDatabase Recording { get; private set; }

        /// <summary>The core's services that <see cref="Run"/> hosts, which a test may answer more operations of.</summary>
        internal CoreServiceListener Listener { get; private set; }

        /// <summary>
        /// Joined supplies columns that a SELECT lists from the process's tables but that no stored
        /// row has; Project falls back to these by bare column name. MACHINE_NAME agrees with the
        /// name the stubbed GetMachineDetails gives in Run.
        /// </summary>
        public JobLifecycleTests()
        {
            this.Database.Joined["ARCHIVE_TO_PI"] = (short)0;
            this.Database.Joined["MACHINE_NAME"] = "M";
            this.Database.Joined["CATEGORY_ID"] = new byte[16];
            // Paired with the call in Dispose, so each test's registrations begin and end with an
            // uninitialized injector.
            DependencyInjector.Uninitialize();
            // The lambda ignores its arguments, so any session id validates as Session belonging
            // to User.
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = Session, ResourceId = User });
            // The server's SLA indicators as it is installed with them: level 0 (on time) at least.
            ServerSettingsCache.AddItem(new ServerSettings { SystemSessionId = Session, ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975", ServerEntity = new ServerSettingsServerEntity { SLA = new SLAStatusCollection { new SLAStatus { Level = 0, IsIncluded = true } } } });
        }

        /// <summary>
        /// Undoes the constructor in reverse order: first the server settings it cached, then the
        /// injector.
        /// </summary>
        public void Dispose()
        {
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        /// <summary>
        /// With the default links, node 1's only successor is node 2, an ordinary activity.
        /// Creation therefore leaves one live activity there, awaiting allocation.
        /// </summary>
        [Fact]
        public void ANewJobOfAnOrdinaryProcessReachesItsFirstActivity()
        {
            this.Run(this.CreateJob);

            // Assert.Single also proves that no live activity was made for the end node.
            var activity = Assert.Single(this.Database["LIVE_ACTIVITY"]);
            Assert.Equal((short)2, Convert.ToInt16(activity["NODE_ID"]));
            Assert.Equal(LiveActivityStatus.AwaitingAllocation, (LiveActivityStatus)Convert.ToInt32(activity["ACTIVITY_STATUS"]));
        }

        /// <summary>
        /// JOB_STATUS is read through Convert.ToInt16, so the assertion holds whether the write
        /// stored a short or an int.
        /// </summary>
        [Fact]
        public void ANewJobIsActiveAfterItsFirstEvaluation()
        {
            this.Run(this.CreateJob);

            Assert.Equal(JobStatus.Active, (JobStatus)Convert.ToInt16(Assert.Single(this.Database["JOB"])["JOB_STATUS"]));
        }

        /// <summary>
        /// The job created with APPROVED true ends at node 3 and the one with false at node 4. With
        /// two end nodes, NameOf names them End 3 and End 4, and the decision is recorded under the
        /// decision name Answer serves.
        /// </summary>
        [Fact]
        public void ADecisionProcesssJobEndsAtTheEndItsDecisionPicks()
        {
            // Must precede Run, because Answer reads nodes and links while the jobs are being
            // created.
            this.Branch();
            this.Run(() =>
            {
                this.CreateJob(true);
                this.CreateJob(false);
            });

            // JOB rows keep insertion order, so the true job's string comes first. Each string is
            // the job's status number, then its history's node names, all joined by spaces.
            Assert.Equal(new[] { $"{(short)JobStatus.Completed} Approved? End 3", $"{(short)JobStatus.Completed} Approved? End 4" }, this.Database["JOB"].Select(job => Convert.ToInt16(job["JOB_STATUS"]) + " " + string.Join(" ", this.HistoryOf(job))));
        }

        /// <summary>
        /// Completing Review moves the job along the link from 2 to 3, which reaches the end node.
        /// </summary>
        [Fact]
        public void AJobEndsAtItsEndNodeWhenItsActivityIsCompleted()
        {
            this.Run(() =>
            {
                this.CreateJob();
                this.CompleteActivity();
            });

            var job = Assert.Single(this.Database["JOB"]);
            Assert.Equal(JobStatus.Completed, (JobStatus)Convert.ToInt16(job["JOB_STATUS"]));
            // Both times come from the writes: a parameter, or getDate(), which the store reads as
            // DateTime.Now. That is why both cast to DateTime.
            Assert.True((DateTime)job["FINISH_TIME"] >= (DateTime)job["START_TIME"]);
            Assert.Equal(new[] { "Review", "End" }, this.HistoryOf(job));
            // The completed activity's LIVE_ACTIVITY row is deleted rather than kept with a
            // finished status.
            Assert.Empty(this.Database["LIVE_ACTIVITY"]);
            // Last() picks the most recent WORKER_TASK insert, because the store appends rows in
            // the order they are written.
            Assert.Equal(WorkerTaskType.ArchiveJobTask, (WorkerTaskType)Convert.ToInt32(this.Database["WORKER_TASK"].Last()["TASK_TYPE"]));
        }

        /// <summary>
        /// Replaces the default process before Run with start 1, Review 2, Approve 3 (NameOf names
        /// node 3 Approve) and end 4.
        /// </summary>
        [Fact]
        public void AJobOfTwoActivitiesInARowGoesThroughBothAndEnds()
        {
            this.nodes = new Dictionary<short, NodeType> { { 1, NodeType.StartPoint }, { 2, NodeType.OrdinaryActivity }, { 3, NodeType.OrdinaryActivity }, { 4, NodeType.EndPoint } };
            this.links = new List<Tuple<short, short>> { Tuple.Create((short)1, (short)2), Tuple.Create((short)2, (short)3), Tuple.Create((short)3, (short)4) };
            // The snapshots are taken inside Run, before each completion, so the assertion also
            // sees the state between the two activities.
            var live = new List<string>();
            this.Run(() =>
            {
                this.CreateJob();
                // Each pass records every live activity as NODE:STATUS, then the job's status, and
                // then completes the one live activity. CompleteActivity's Assert.Single fails if
                // a completion left more than one live activity or none.
                for (int i = 0; i < 2; i++)
                {
                    live.Add(string.Join(" ", this.Database["LIVE_ACTIVITY"].Select(r => Convert.ToInt16(r["NODE_ID"]) + ":" + Convert.ToInt16(r["ACTIVITY_STATUS"]))) + " " + Convert.ToInt16(Assert.Single(this.Database["JOB"])["JOB_STATUS"]));
                    this.CompleteActivity();
                }
            });

            var job = Assert.Single(this.Database["JOB"]);
            Assert.Equal(new[] { $"2:{(short)LiveActivityStatus.AwaitingAllocation} {(short)JobStatus.Active}", $"3:{(short)LiveActivityStatus.AwaitingAllocation} {(short)JobStatus.Active}" }, live);
            Assert.Equal(JobStatus.Completed, (JobStatus)Convert.ToInt16(job["JOB_STATUS"]));
            // The history lists both activities and the end, in the order the job visited them.
            Assert.Equal(new[] { "Review", "Approve", "End" }, this.HistoryOf(job));
            Assert.Empty(this.Database["LIVE_ACTIVITY"]);
        }

        [Fact]
        public void AJobWhoseEvaluationFailsReadsEvaluationFailed()
        {
            this.Run(() =>
            {
                this.CreateJob();
                // Only the dictionary entry is removed; the link from 2 to 3 stays. Answer's next
                // lookup of node 3's type therefore throws KeyNotFoundException, and the
                // completion's evaluation meets that exception.
                this.nodes.Remove(3); // the completion's evaluation finds no end node
                this.CompleteActivity();
            });

            // The test expects the completion to return normally, with the failure recorded in the
            // job's status.
            Assert.Equal(JobStatus.EvaluationFailed, (JobStatus)Convert.ToInt16(Assert.Single(this.Database["JOB"])["JOB_STATUS"]));
        }

        [Fact]
        public void AJobSuspendedAndTerminatedShowsEachStateInItsRowsAndHistoryAndIsDeleted()
        {
            // Each state() snapshot lists the JOB statuses, then the LIVE_ACTIVITY statuses, then
            // the history's node names, each in store order.
            var states = new List<string>();
            this.Run(() =>
            {
                this.CreateJob();
                // JOB_ID is stored as bytes, while the services take the id as text;
                // BinaryConverter converts it back.
                var job = new JobIdentity { Id = BinaryConverter.ConvertByteToString((byte[])Assert.Single(this.Database["JOB"])["JOB_ID"]) };
                Action state = () => states.Add(string.Join(" ", this.Database["JOB"].Select(r => Convert.ToInt16(r["JOB_STATUS"]).ToString())
                    .Concat(this.Database["LIVE_ACTIVITY"].Select(r => Convert.ToInt16(r["ACTIVITY_STATUS"]).ToString()))
                    .Concat(this.Database["JOB_HISTORY"].Select(r => (string)r["NODE_NAME"]))));

                new JobService().SuspendJob(Session, new SuspendJobInfo { JobIdentity = job });
                state();
                // Resuming puts the live activity back to awaiting allocation. The second
                // suspension then adds a second Job Suspended row to the history.
                new JobService().PerformAction(Session, job, AccessType.Resume);
                state();
                new JobService().SuspendJob(Session, new SuspendJobInfo { JobIdentity = job });
                state();
                // Aborting terminates the job: its LIVE_ACTIVITY row is deleted and a Job
                // Terminated history row is added, as the fourth expected state shows.
                new JobService().PerformAction(Session, job, AccessType.Abort);
                state();
                // DeleteJob runs on another task with one minute allowed, so a delete that blocks
                // fails the assertion instead of hanging the test run.
                Assert.True(Task.Run(() => new JobService().DeleteJob(Session, job)).Wait(TimeSpan.FromMinutes(1)));
                // After the delete, no JOB, LIVE_ACTIVITY or JOB_HISTORY rows remain, so the last
                // snapshot is the empty string.
                state();
            });

            // JOB and LIVE_ACTIVITY statuses, then the history.
            Assert.Equal(new[]
            {
                $"{(short)JobStatus.Suspended} {(short)LiveActivityStatus.Suspended} Job Suspended",
                $"{(short)JobStatus.Active} {(short)LiveActivityStatus.AwaitingAllocation} Job Suspended",
                $"{(short)JobStatus.Suspended} {(short)LiveActivityStatus.Suspended} Job Suspended Job Suspended",
                $"{(short)JobStatus.Terminated} Job Suspended Job Suspended Job Terminated",
                string.Empty,
            }, states);
        }

        [Fact]
        public void AJobOfAProcessGivenWithoutAVersionStartsOnItsReleasedVersion()
        {
            // The ProcessIdentity has no Version, so the service asks for the released one.
            // Answer's MAX(VERSION) query returns 1.0 when no @Status is bound or @Status asks for
            // Released, and the job's row stores that version.
            this.Run(() => new JobService().CreateJob(Session, new ProcessIdentity { Id = this.processId }, new ProcessInitialization(), DataFormat.Default));

            Assert.Equal(1.0, Convert.ToDouble(Assert.Single(this.Database["JOB"])["VERSION"]));
        }

        [Fact]
        public void ARunningCasesPropertiesAndSummaryAreFound()
        {
            // Set before Run, so the process is a case definition both in Joined's PROCESS_TYPE
            // and in Answer's process rows.
            this.processType = ProcessType.CaseDefinition;
            this.Run(() =>
            {
                JobIdentity job = new JobService().CreateNewCase(Session, new ProcessIdentity { Id = this.processId }, "C-1", new ProcessInitialization(), DataFormat.Default);
                // The properties' identity and the case summary's status are read back through the
                // services from the stored rows. They are compared with the created job's id and
                // with the JOB row's status.
                Assert.Equal(job.Id, new JobService().GetJobProperties(Session, job, null, DataFormat.Default).JobIdentity.Id);
                Assert.Equal((JobStatus)Convert.ToInt16(Assert.Single(this.Database["JOB"])["JOB_STATUS"]), new CaseService().GetCaseSummary(Session, new CaseIdentity { CaseId = job.Id }).Status);
            });
        }

        [Fact]
        public void ACaseReferenceInUseIsRefusedAndANewOneTaken()
        {
            this.processType = ProcessType.CaseDefinition;
            this.Run(() =>
            {
                new JobService().CreateNewCase(Session, new ProcessIdentity { Id = this.processId }, "C-1", new ProcessInitialization(), DataFormat.Default);
                // The second C-1 is refused with a FaultException whose Message is the error
                // code's name. The refused attempt leaves no JOB row, since JOB ends with two
                // rows: C-1's and C-2's.
                Assert.Equal(ErrorCode.CreateCaseRefExists.ToString(), Assert.ThrowsAny<FaultException<CustomExceptionDetail>>(() => new JobService().CreateNewCase(Session, new ProcessIdentity { Id = this.processId }, "C-1", new ProcessInitialization(), DataFormat.Default)).Message);
                new JobService().CreateNewCase(Session, new ProcessIdentity { Id = this.processId }, "C-2", new ProcessInitialization(), DataFormat.Default);
            });

            // CASE_INSTANCE holds one row per accepted reference, in creation order.
            Assert.Equal(new[] { "C-1", "C-2" }, this.Database["CASE_INSTANCE"].Select(r => (string)r["CASE_REFERENCE"]));
            Assert.Equal(2, this.Database["JOB"].Count);
        }

        /// <summary>The names of the nodes in a job's history, in order.</summary>
        private IEnumerable<string> HistoryOf(Dictionary<string, object> job) =>
            this.Database["JOB_HISTORY"].Where(h => ((byte[])h["JOB_ID"]).SequenceEqual((byte[])job["JOB_ID"])).Select(h => (string)h["NODE_NAME"]);

        /// <summary>The job's live activity is allocated to the user, who takes it and completes it, each through 007.</summary>
        internal void CompleteActivity()
        {
            // Assert.Single requires exactly one live activity, so this helper serves only jobs
            // that stand at a single activity.
            var activity = Assert.Single(this.Database["LIVE_ACTIVITY"]);
            short node = Convert.ToInt16(activity["NODE_ID"]);
            // The identity names the process Flow at version 1, whatever the test's process is,
            // and takes the node's name from NameOf. It therefore agrees with the rows Answer
            // describes.
            var identity = new JobActivityIdentity { JobId = BinaryConverter.ConvertByteToString((byte[])activity["JOB_ID"]), NodeId = node, NodeName = this.NameOf(node), ProcessId = this.processId, ProcessVersion = 1, ProcessName = "Flow" };
            var service = new ActivityService();
            // The three calls follow the activity's course: it is allocated to User, taken by the
            // session's user, then completed with an empty output.
            service.AllocateActivity(Session, new ResourceIdentity { Id = User }, identity);
            service.TakePendingActivity(Session, identity, DataFormat.Default);
            service.CompleteActivity(Session, identity, new JobActivityOutput(), DataFormat.Default);
        }

        /// <summary>Creates a job of the process through 007 with the default evaluation.</summary>
        internal void CreateJob()
        {
            // Version 1 is the only version Answer describes.
            new JobService().CreateJob(Session, new ProcessIdentity { Id = this.processId, Version = 1 }, new ProcessInitialization(), DataFormat.Default);
        }

        /// <summary>The process "Branch": start 1, decision 2 on the Bool input APPROVED, end 3 when true, end 4 when false.</summary>
        internal void Branch()
        {
            // Two end nodes make NameOf name them End 3 and End 4. Answer serves its variable rows
            // only while nodes holds a Decision.
            this.nodes = new Dictionary<short, NodeType> { { 1, NodeType.StartPoint }, { 2, NodeType.Decision }, { 3, NodeType.EndPoint }, { 4, NodeType.EndPoint } };
            this.links = new List<Tuple<short, short>> { Tuple.Create((short)1, (short)2), Tuple.Create((short)2, (short)3), Tuple.Create((short)2, (short)4) };
        }

        /// <summary>
        /// Creates a job whose Bool input APPROVED holds the given value; the decision reads it to
        /// choose between end 3 and end 4.
        /// </summary>
        internal void CreateJob(bool approved)
        {
            new JobService().CreateJob(Session, new ProcessIdentity { Id = this.processId, Version = 1 }, new ProcessInitialization { InputVariables = new JobVariableCollection { new JobVariable("APPROVED", VariableType.Bool, approved) } }, DataFormat.Default);
        }

        /// <summary>
        /// Runs the action with the core's services at hand (it evaluates a job by calling its own EvaluateAndProcessJob, which
        /// 007's JobService answers here) and 017's repositories on the recording database, whose JOB and LIVE_ACTIVITY rows
        /// the store keeps and whose process rows are the process's.
        /// </summary>
        internal void Run(Action action)
        {
            // Written into Joined on each Run, so a processType the test set before Run is what
            // every projected PROCESS_TYPE column reads.
            this.Database.Joined["PROCESS_TYPE"] = (short)this.processType;
            // The listener answers the core's calls to itself: GetMachineDetails with machine 1
            // named M, and EvaluateAndProcessJob by running a new JobService with the session
            // (a[0]) and the evaluation input (a[1]), so evaluations run against the same store.
            // The RecordingDatabase sends each read to Store.Read when TableOf names a store table
            // and to Answer otherwise. It sends each write to Store.Write, or reports one changed
            // row for any other table.
            using (this.Listener = new CoreServiceListener().Host<IServerService>("ServerService").On("GetMachineDetails", a => new Machine { Id = 1, Name = "M" })
                .Host<IJobService>("JobService").On("EvaluateAndProcessJob", a => { new JobService().EvaluateAndProcessJob((string)a[0], (JobEvaluationInput)a[1]); return null; }))
            using (this.Recording = new RecordingDatabase { Rows = c => this.Database.TableOf(c) != null ? this.Database.Read(c) : this.Answer(c), Changed = c => this.Database.TableOf(c) != null ? this.Database.Write(c) : 1 })
            {
                // Both are disposed after the action, including when it throws. The store's rows
                // outlive them for the test's assertions.
                action();
            }
        }

        /// <summary>
        /// The rows the program's own writes leave in the tables named, kept as SQL Server would keep them: INSERT adds a row of
        /// its columns (VALUES, or a SELECT of values alone), UPDATE and DELETE change the rows their WHERE matches (on the columns' values; other conditions hold),
        /// SELECT answers with the columns it lists (aggregates without GROUP BY with one row, with GROUP BY with one a group), in its ORDER BY's order; a command naming a parameter that
        /// it does not bind fails as on SQL Server, and so do the reads the tests answer (Answer).
        /// </summary>
        internal sealed class Store
        {
            /// <summary>
            /// Maps table name to rows, with names matched without regard to case. Each row is a
            /// column-to-value dictionary, and the list's insertion order is the order reads return
            /// before any ORDER BY.
            /// </summary>
            private readonly Dictionary<string, List<Dictionary<string, object>>> tables = new Dictionary<string, List<Dictionary<string, object>>>(StringComparer.OrdinalIgnoreCase);

            /// <summary>
            /// Only the named tables exist; the indexer below throws KeyNotFoundException for any
            /// other name.
            /// </summary>
            public Store(params string[] names)
            {
                foreach (string name in names)
                {
                    tables[name] = new List<Dictionary<string, object>>();
                }
            }

            public List<Dictionary<string, object>> this[string table] => tables[table];

            /// <summary>The values of the columns that a query joins from other tables (the process's).</summary>
            public Dictionary<string, object> Joined { get; } = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

            /// <summary>The table a command works on, when it is one of the store's.</summary>
            public string TableOf(DbCommand command)
            {
                // Masking blanks the text inside parentheses, so a subquery's FROM in the select
                // list cannot be taken for the table; the lazy SELECT ... FROM stops at the first
                // FROM left. For example, UPDATE [dbo].[JOB] SET ... yields JOB, and SELECT X FROM
                // BP_NODE yields null because the store has no such table.
                Match m = Regex.Match(Masked(Unwrapped(command.CommandText)), @"^\s*(?:INSERT\s+INTO|UPDATE|DELETE(?:\s+TOP\s*\([^)]*\))?(?:\s+FROM)?|SELECT\s.*?\sFROM)\s+(?:\{OJ\s+)?(?:\[dbo\]\.\[)?(\w+)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                return m.Success && tables.ContainsKey(m.Groups[1].Value) ? m.Groups[1].Value : null;
            }

            /// <summary>
            /// Returns the changed-row count a non-query reports: 1 for an INSERT, otherwise the
            /// number of rows the WHERE matched. Bound, reached through Unquoted, throws first if
            /// the text names an unbound parameter.
            /// </summary>
            public int Write(DbCommand command)
            {
                string sql = Unwrapped(Unquoted(command));
                // Split ignores semicolons inside parentheses. Empty pieces, such as the one after
                // a trailing semicolon, are dropped.
                string[] statements = Split(sql, ';').Where(s => s.Length > 0).ToArray();
                // Only a batch made wholly of writes is split; any other multi-statement text goes
                // on as one command.
                if (statements.Length > 1 && statements.All(s => Regex.IsMatch(s, @"^(INSERT|UPDATE|DELETE)\s", RegexOptions.IgnoreCase)))
                {
                    // Writes run one after another; the rows each changes are counted together.
                    string text = command.CommandText;
                    try
                    {
                        // Each statement runs through Write with the command's text swapped in, so
                        // all of them share the same parameters. For example, an UPDATE that
                        // matches 2 rows followed by an INSERT returns 3.
                        return statements.Sum(statement => { command.CommandText = statement; return this.Write(command); });
                    }
                    finally
                    {
                        // Restored even when a statement throws, so the caller's command keeps its
                        // text.
                        command.CommandText = text;
                    }
                }

                string table = TableOf(command);
                // The columns come from the parenthesized list. The values come from VALUES (...),
                // taken greedily to the last parenthesis so that calls inside stay whole, or from
                // an INSERT ... SELECT of plain values with no parentheses.
                Match insert = Regex.Match(sql, @"INSERT\s+INTO\s+[\w\[\].]+\s*\(([^)]*)\)\s*(?:VALUES\s*\((.*)\)|SELECT\s+([^()]*)$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (insert.Success)
                {
                    string[] columns = Split(insert.Groups[1].Value);
                    string[] values = Split(insert.Groups[2].Success ? insert.Groups[2].Value : insert.Groups[3].Value);
                    // Values pair with columns by position: INSERT INTO JOB (JOB_ID, JOB_STATUS)
                    // VALUES (@Id, 1) adds a row whose JOB_ID is the parameter's value and whose
                    // JOB_STATUS is the int 1. Columns the insert omits are absent; Matches reads
                    // them as NULL, and Project looks them up in Joined before answering DBNull.
                    tables[table].Add(columns.Select((c, i) => new { c, v = Value(command, values[i]) }).ToDictionary(x => x.c, x => x.v, StringComparer.OrdinalIgnoreCase));
                    return 1;
                }

                // With no WHERE, Where returns an empty condition, and every row meets it.
                var rows = tables[table].Where(r => Matches(command, r, Where(sql))).ToList();
                // An UPDATE is recognised by SET ... WHERE, with the assignment list ending before
                // any OUTPUT clause.
                Match update = Regex.Match(sql, @"\bSET\s+(.*?)\s+(?:OUTPUT\s.*?\s)?WHERE\s", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (update.Success)
                {
                    // As on SQL Server, every right-hand side reads the row as it was before the UPDATE.
                    var before = rows.ToDictionary(r => r, r => new Dictionary<string, object>(r, StringComparer.OrdinalIgnoreCase));
                    foreach (string assignment in Split(update.Groups[1].Value))
                    {
                        // Assignments are split on commas outside parentheses, then each is split
                        // at its first '='. An '=' inside a CASE therefore stays in the right
                        // side.
                        string[] parts = assignment.Split(new[] { '=' }, 2);
                        // The target loses any prefix (J.STATUS becomes STATUS) and all
                        // whitespace. A right side that Value cannot evaluate gives null and
                        // leaves the column as it was, while NULL or a null parameter writes
                        // DBNull.
                        rows.ForEach(r => { object value = Value(command, parts[1], before[r]); if (value != null) r[Regex.Replace(parts[0], @"^\s*\w+\.|\s", string.Empty)] = value; });
                    }
                }
                else
                {
                    // Without a SET ... WHERE, the command is taken as a DELETE and the matched
                    // rows are removed.
                    rows.ForEach(r => tables[table].Remove(r));
                }

                return rows.Count;
            }

            public DataTable Read(DbCommand command)
            {
                // Reads run in SQL's order: the rows from From, then WHERE, then aggregates or
                // GROUP BY, then ORDER BY, the projection and DISTINCT. A read that finds no rows
                // answers a table with no columns, because Project adds columns only from the
                // first row.
                string sql = Unwrapped(Unquoted(command));
                Match output = Regex.Match(sql, @"^\s*UPDATE\s.*\sOUTPUT\s+(.*?)\s+(?:FROM\s+[\w\[\].]+(?:\s+WITH\s*\([^)]*\))?\s+)?WHERE\s", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (output.Success)
                {
                    // An UPDATE ... OUTPUT INSERTED.* [FROM TABLE WITH (hints)] answers with the changed rows as they are after it.
                    var changed = tables[TableOf(command)].Where(r => Matches(command, r, Where(sql))).ToList();
                    this.Write(command);
                    // Each OUTPUT item is projected by the name after its last dot, so
                    // INSERTED.TASK_ID reads the row's TASK_ID.
                    return Project(Split(output.Groups[1].Value), changed);
                }

                // Masked text keeps the original's length, so union.Index is also a position in
                // sql. A UNION ALL inside parentheses is not found.
                Match union = Regex.Match(Masked(sql), @"\sUNION\s+ALL\s", RegexOptions.IgnoreCase);
                if (union.Success)
                {
                    // UNION ALL: the first SELECT's rows, then the next's (a table the store lacks holds none).
                    string text = command.CommandText;
                    try
                    {
                        command.CommandText = sql.Substring(0, union.Index);
                        DataTable first = this.Read(command);
                        command.CommandText = sql.Substring(union.Index + union.Length);
                        // A SELECT on a table outside the store adds no rows here; Answer is not
                        // asked.
                        DataTable rest = this.TableOf(command) != null ? this.Read(command) : new DataTable();
                        // first has no columns only when it had no rows, and then rest is the
                        // answer as it stands. Otherwise rest's rows are appended by position: 2
                        // rows and then 1 give 3.
                        foreach (DataRow row in first.Columns.Count == 0 ? new DataRow[0] : rest.Rows.Cast<DataRow>().ToArray())
                        {
                            first.Rows.Add(row.ItemArray);
                        }

                        return first.Columns.Count == 0 ? rest : first;
                    }
                    finally
                    {
                        command.CommandText = text;
                    }
                }

                // The select list is found in the masked text but cut from sql at the same
                // positions, so a subquery in the list keeps its text.
                Group list = Regex.Match(Masked(sql), @"SELECT\s+(?:DISTINCT\s+)?(?:TOP\s+\d+\s+)?(.*?)\s+FROM\s", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups[1];
                string[] columns = Split(sql.Substring(list.Index, list.Length));
                // From gives the table's own rows or the joined rows, and WHERE filters them
                // before any grouping.
                var matched = this.From(command, sql).Where(r => Matches(command, r, Where(sql))).ToList();
                // For example, SELECT COUNT(*), MAX(VERSION) FROM JOB WHERE ... with no matching
                // rows answers one row: 0 and DBNull.
                if (columns.All(c => Regex.IsMatch(c, @"^(SUM|AVG|MAX|MIN|COUNT)\s*\(", RegexOptions.IgnoreCase)) && !Regex.IsMatch(sql, @"\sGROUP\s+BY\s", RegexOptions.IgnoreCase))
                {
                    // Aggregates without GROUP BY answer one row, over no rows too (NULL, COUNT 0).
                    return RecordingDatabase.Row(columns.Select(c => Aggregate(c, matched)).ToArray());
                }

                Match groupBy = Regex.Match(Masked(sql), @"\sGROUP\s+BY\s+(.*?)(?:\s+ORDER\s+BY\s.*)?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (groupBy.Success)
                {
                    // GROUP BY: a row for each group, its aggregates over the group's rows.
                    string[] keys = Split(groupBy.Groups[1].Value).Select(k => Regex.Replace(k, @"^\w+\.", string.Empty)).ToArray();
                    // Rows are grouped by their key values joined with '|', each formatted by Key,
                    // so an enum and a number of the same value share a group; a missing column
                    // joins as empty text. Each group's row copies its first row, and each
                    // aggregate item is stored under its text less any AS alias, where Project
                    // finds it by that qualified name.
                    matched = matched.GroupBy(r => string.Join("|", keys.Select(k => Key(r.TryGetValue(k, out object v) ? v : null)))).Select(g =>
                    {
                        var row = new Dictionary<string, object>(g.First(), StringComparer.OrdinalIgnoreCase);
                        foreach (string aggregate in columns.Where(c => Regex.IsMatch(c, @"^(SUM|AVG|MAX|MIN|COUNT)\s*\(", RegexOptions.IgnoreCase)))
                        {
                            row[Regex.Replace(aggregate, @"\s+AS\s+\w+$", string.Empty, RegexOptions.IgnoreCase)] = Aggregate(aggregate, g.ToList());
                        }

                        return row;
                    }).ToList();
                }

                Match orderBy = Regex.Match(Masked(sql), @"\sORDER\s+BY\s+(.*?)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                // ORDER BY applies after grouping. With no ORDER BY, rows keep their insertion
                // order.
                foreach (string key in orderBy.Success ? Split(orderBy.Groups[1].Value).Reverse() : new string[0])
                {
                    // ORDER BY: sorted by the last key first, each later sort stable, so the first key leads.
                    Match part = Regex.Match(key.Trim(), @"^(?:(\w+)\.)?(\w+)(?:\s+(ASC|DESC))?$", RegexOptions.IgnoreCase);
                    // Tries prefix.column first, which joined rows carry, and then the bare
                    // column; an absent column gives null.
                    Func<Dictionary<string, object>, object> value = r => r.TryGetValue(part.Groups[1].Value + "." + part.Groups[2].Value, out object v) || r.TryGetValue(part.Groups[2].Value, out v) ? v : null;
                    int sign = part.Groups[3].Value.Equals("DESC", StringComparison.OrdinalIgnoreCase) ? -1 : 1;
                    // LINQ's OrderBy is stable, and values Order cannot compare count as equal.
                    // For example, ORDER BY A, B DESC sorts by B descending first and then by A,
                    // so rows with equal A stay in descending B.
                    matched = !part.Success ? matched : matched.OrderBy(r => r, Comparer<Dictionary<string, object>>.Create((a, b) => sign * (Order(value(a), value(b)) ?? 0))).ToList();
                }

                // SELECT DISTINCT answers each row once.
                DataTable table = Project(columns, matched);
                return Regex.IsMatch(sql, @"^\s*SELECT\s+DISTINCT\s", RegexOptions.IgnoreCase) ? table.DefaultView.ToTable(true) : table;
            }

            /// <summary>
            /// The rows a SELECT reads: its table's, or, when the store holds each table it joins (T1, T2 or T1 [INNER|LEFT
            /// [OUTER]] JOIN T2 ON ...), the joined rows, each column under its name (the first table's first) and under
            /// TABLE.COL and ALIAS.COL.
            /// </summary>
            private IEnumerable<Dictionary<string, object>> From(DbCommand command, string sql)
            {
                // Positions are found in masked text and the clauses are cut from sql, so ON
                // conditions that contain parentheses keep their text.
                string masked = Masked(sql);
                // The FROM clause runs to the first WHERE, GROUP BY or ORDER BY outside
                // parentheses, or to the end of the text.
                Match from = Regex.Match(masked, @"\sFROM\s+(.*?)(?=\sWHERE\s|\sGROUP\s+BY\s|\sORDER\s+BY\s|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                var parts = new List<string>();
                int start = from.Groups[1].Index;
                // Cuts fall at commas and at the whitespace before [INNER | LEFT [OUTER]] JOIN,
                // but not after INNER, LEFT or OUTER, and cuts before the clause, such as
                // select-list commas, are skipped. For example, FROM JOB J INNER JOIN
                // LIVE_ACTIVITY LA ON LA.JOB_ID = J.JOB_ID gives JOB J and INNER JOIN
                // LIVE_ACTIVITY LA ON LA.JOB_ID = J.JOB_ID.
                foreach (Match cut in Regex.Matches(masked.Substring(0, from.Groups[1].Index + from.Groups[1].Length), @",|(?<!\b(?:INNER|LEFT|OUTER)\s*)\s+(?=(?:INNER\s+|LEFT\s+(?:OUTER\s+)?)?JOIN\s)", RegexOptions.IgnoreCase).Cast<Match>().Where(c => c.Index > start))
                {
                    parts.Add(sql.Substring(start, cut.Index - start).Trim());
                    start = cut.Index + cut.Length;
                }

                parts.Add(sql.Substring(start, from.Groups[1].Index + from.Groups[1].Length - start).Trim());
                // Group 1 is the join kind, 2 the table, 3 an alias that is neither ON nor WITH,
                // and 4 the ON condition. Table hints in WITH (...) are passed over.
                var joins = parts.Select(part => Regex.Match(part, @"^(?:(INNER|LEFT(?:\s+OUTER)?)\s+)?(?:JOIN\s+)?(?:\{OJ\s+)?(\w+)(?:\s+(?:AS\s+)?(?!ON\b|WITH\b)(\w+))?(?:\s+WITH\s*\([^)]*\))?(?:\s+ON\s+(.*))?$", RegexOptions.IgnoreCase | RegexOptions.Singleline)).ToList();
                // A single table, or any part naming a table the store lacks, reads the first
                // table's own rows; Project then fills the other tables' columns from Joined.
                if (joins.Count < 2 || joins.Any(j => !j.Success || !tables.ContainsKey(j.Groups[2].Value)))
                {
                    return tables[TableOf(command)];
                }

                // Joining starts from one empty row, so the first part's rows are copied in as
                // they are and each later part multiplies them by its matches.
                IEnumerable<Dictionary<string, object>> rows = new[] { new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) };
                foreach (Match join in joins)
                {
                    rows = rows.SelectMany(left =>
                    {
                        var joined = tables[join.Groups[2].Value].Select(right =>
                        {
                            var row = new Dictionary<string, object>(left, StringComparer.OrdinalIgnoreCase);
                            foreach (var column in right)
                            {
                                // A bare column keeps the value of the first table that has it.
                                // Every column is also stored as TABLE.COL and, when the table has
                                // an alias, as ALIAS.COL, which the ON and WHERE conditions use.
                                row[column.Key] = row.TryGetValue(column.Key, out object first) ? first : column.Value;
                                row[join.Groups[2].Value + "." + column.Key] = column.Value;
                                if (join.Groups[3].Success)
                                {
                                    row[join.Groups[3].Value + "." + column.Key] = column.Value;
                                }
                            }

                            return row;
                        }).Where(row => !join.Groups[4].Success || Matches(command, row, join.Groups[4].Value)).ToList();
                        // A LEFT join with no matching right row keeps the left row alone, so its
                        // right-hand columns are absent and read as NULL. An inner join drops that
                        // row.
                        return joined.Count == 0 && join.Groups[1].Value.StartsWith("LEFT", StringComparison.OrdinalIgnoreCase) ? new List<Dictionary<string, object>> { left } : joined;
                    }).ToList();
                }

                return rows;
            }

            private static object Aggregate(string item, List<Dictionary<string, object>> rows)
            {
                // Parses FUNC([DISTINCT] [prefix.]column or *). Absent columns and DBNull values
                // are left out, as SQL's aggregates skip NULLs.
                Match m = Regex.Match(item, @"^(\w+)\s*\(\s*(DISTINCT\s+)?(?:\w+\.)?([\w*]+)\s*\)", RegexOptions.IgnoreCase);
                var values = rows.Select(r => r.TryGetValue(m.Groups[3].Value, out object v) ? v : DBNull.Value).Where(v => v != DBNull.Value).ToList();
                string function = m.Groups[1].Value.ToUpperInvariant();
                // COUNT(*) counts rows, COUNT(DISTINCT c) counts distinct values by Key without
                // regard to case, and COUNT(c) counts non-null values. Over no values the other
                // functions give DBNull. SUM and AVG compute in double, while MAX and MIN use the
                // values' own ordering: MAX over 1, 3, 2 is 3.
                return function == "COUNT" ? (m.Groups[3].Value == "*" ? rows.Count : m.Groups[2].Success ? values.Select(Key).Distinct(StringComparer.OrdinalIgnoreCase).Count() : values.Count)
                    : values.Count == 0 ? DBNull.Value
                    : function == "SUM" ? values.Sum(v => Convert.ToDouble(v))
                    : function == "AVG" ? values.Average(v => Convert.ToDouble(v))
                    : function == "MAX" ? values.OrderBy(v => v).Last() : values.OrderBy(v => v).First();
            }

            private DataTable Project(IEnumerable<string> items, IEnumerable<Dictionary<string, object>> rows)
            {
                // Each item loses an AS alias and is looked up first by its qualified text, then
                // by the name after its last dot, then in Joined, and otherwise reads DBNull. An
                // item that is an integer literal, as in SELECT 1 FROM ..., gives that int on each
                // row.
                string[] qualified = items.Select(c => Regex.Replace(c, @"\s+AS\s+\w+$", string.Empty, RegexOptions.IgnoreCase).Trim()).ToArray();
                string[] columns = qualified.Select(c => Regex.Replace(c, @"^.*\.", string.Empty).Trim()).ToArray();
                var result = new DataTable();
                foreach (var row in rows)
                {
                    // A column that is a number is that number on each row.
                    object[] values = columns.Select((c, i) => Regex.IsMatch(c, @"^-?\d+$") ? int.Parse(c) : row.TryGetValue(qualified[i], out object v) || row.TryGetValue(c, out v) || this.Joined.TryGetValue(c, out v) ? v : DBNull.Value).ToArray();
                    // Columns are made only on the first row, so no rows give a table with no
                    // columns; Read's UNION ALL relies on that.
                    if (result.Columns.Count == 0)
                    {
                        for (int i = 0; i < values.Length; i++)
                        {
                            // Column types come from the first row's values, or object where the
                            // value is DBNull. A repeated name is added as empty, which DataTable
                            // replaces with a default name, so two items ending in the same column
                            // both stay.
                            result.Columns.Add(result.Columns.Contains(columns[i]) ? string.Empty : columns[i], values[i] == DBNull.Value ? typeof(object) : values[i].GetType());
                        }
                    }

                    result.Rows.Add(values);
                }

                return result;
            }

            private static string Where(string sql)
            {
                // Returns the text from just after the first WHERE outside parentheses to the end,
                // including any GROUP BY or ORDER BY. The match is found in masked text and cut
                // from sql; the result is empty when there is no WHERE.
                Match m = Regex.Match(Masked(sql), @"\sWHERE\s(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                return m.Success ? sql.Substring(m.Groups[1].Index) : string.Empty;
            }

            /// <summary>The command's text with what stands in parentheses (a subquery's FROM and WHERE) blanked out.</summary>
            private static string Masked(string sql)
            {
                int depth = 0;
                // Each character inside parentheses becomes '_', while '(' and ')' stay and the
                // length is kept, so positions found here apply to the unmasked text. For example,
                // 'A (B C) D' becomes 'A (___) D'.
                return new string(sql.Select(c => (depth += c == '(' ? 1 : c == ')' ? -1 : 0) > 0 && c != '(' ? '_' : c).ToArray());
            }

            /// <summary>Whether a row meets each condition on one of its columns (COL = x, COL <> x, COL != x, COL > x (>=, <, <=), {fn F(COL)} = x, COL [NOT] IN (...), COL IS [NOT] NULL, (... OR ...), NOT (...)).</summary>
            private static bool Matches(DbCommand command, Dictionary<string, object> row, string where)
            {
                // Conditions are treated as joined by AND; the word AND itself is never read. NOT
                // (...) groups come first: one that holds fails the row, and one that does not is
                // removed so its inner conditions are not tested again. For example, in JOB_ID =
                // @Id AND (S = 1 OR S = 2) the OR group is tested and removed, then JOB_ID is
                // tested.
                foreach (Match negated in Regex.Matches(where, @"NOT\s*\(((?:[^()]|\([^()]*\))*)\)", RegexOptions.IgnoreCase))
                {
                    if (Matches(command, row, negated.Groups[1].Value))
                    {
                        return false;
                    }

                    where = where.Replace(negated.Value, string.Empty);
                }

                // Each parenthesized group containing OR, with at most one further level of
                // parentheses inside, needs one alternative to hold. The group is then removed.
                foreach (Match group in Regex.Matches(where, @"\(((?:[^()]|\([^()]*\))*\sOR\s(?:[^()]|\([^()]*\))*)\)", RegexOptions.IgnoreCase))
                {
                    if (!Regex.Split(group.Groups[1].Value, @"\sOR\s", RegexOptions.IgnoreCase).Any(part => Matches(command, row, part)))
                    {
                        return false;
                    }

                    where = where.Replace(group.Value, string.Empty);
                }

                // Group 2 is the NOT. The row fails when whether the value is null or DBNull
                // equals whether NOT is present, so IS NULL fails on a value and IS NOT NULL fails
                // on NULL.
                foreach (Match m in Regex.Matches(where, @"(?:\w+\.)?(\w+)\s+IS\s+(NOT\s+)?NULL\b", RegexOptions.IgnoreCase))
                {
                    // A column the row lacks is NULL, as a column no insert names is on SQL Server (a subquery's own conditions aside).
                    if ((row.TryGetValue(m.Groups[1].Value, out object actual) || !Nested(where, m.Index)) && (actual == null || actual == DBNull.Value) == m.Groups[2].Success)
                    {
                        return false;
                    }
                }

                // The left side is an optional {fn F(...)} wrapper, whose function is not applied,
                // then an optional prefix and the column. The right side is a parenthesized list,
                // a parameter, a hex literal, an integer, or PREFIX.COL. Conditions whose right
                // side is none of these, such as quoted text, are not tested.
                foreach (Match m in Regex.Matches(where, @"(?:\{fn\s+\w+\()?(\w+\.)?(\w+)(?:\)\})?\s*(=|<>|!=|>=|<=|>|<|NOT\s+IN|IN)\s*(\([^)]*\)|@[\w@]+|0x[0-9A-F]+|-?\d+|\w+\.\w+)", RegexOptions.IgnoreCase))
                {
                    // The prefixed name, which joined rows carry, is tried before the bare name.
                    bool present = row.TryGetValue(m.Groups[1].Value + m.Groups[2].Value, out object actual) || row.TryGetValue(m.Groups[2].Value, out actual);
                    // Skipped: a column the row lacks when the condition sits inside parentheses,
                    // when the left side is a number (1 = 1), or when the right side is a column.
                    // Any comparison with a (SELECT ...) subquery is skipped too.
                    if ((!present && (Nested(where, m.Index) || Regex.IsMatch(m.Groups[2].Value, @"^\d+$") || Regex.IsMatch(m.Groups[4].Value, @"^[A-Z_]\w*\.\w+$", RegexOptions.IgnoreCase))) || m.Groups[4].Value.StartsWith("(SELECT", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    if (!present)
                    {
                        // The row lacks the column: NULL, which no comparison holds for.
                        return false;
                    }

                    // A right side of the form NAME.COL names a column, not a value.
                    if (Regex.IsMatch(m.Groups[4].Value, @"^[A-Z_]\w*\.\w+$", RegexOptions.IgnoreCase))
                    {
                        // TABLE.COL = OTHER.COL holds on a joined row whose both columns are there by their tables.
                        if (row.TryGetValue(m.Groups[1].Value + m.Groups[2].Value, out actual) && row.TryGetValue(m.Groups[4].Value, out object other) && !Same(actual, other))
                        {
                            return false;
                        }

                        continue;
                    }

                    // The whitespace in NOT  IN collapses to a single space, so the operator can
                    // be compared by its text.
                    string op = Regex.Replace(m.Groups[3].Value.ToUpperInvariant(), @"\s+", " ");
                    if (op[0] == '>' || (op[0] == '<' && op != "<>"))
                    {
                        // COL > x, COL >= x, COL < x, COL <= x: numbers by value, dates by date; NULL meets none.
                        int? order = Order(actual, Value(command, m.Groups[4].Value));
                        // For example, with a stored 5 and x 5, Order gives 0, so only >= and <=
                        // (two characters long) hold. A pair Order cannot compare, such as a date
                        // against a number, is passed over.
                        if (actual == DBNull.Value || (order != null && !((op[0] == '>' ? order > 0 : order < 0) || (op.Length == 2 && order == 0))))
                        {
                            return false;
                        }

                        continue;
                    }

                    // The right side loses its outer parentheses and is split into values. STATUS
                    // IN (1, 2) holds for a stored short 2, because Same compares their Key texts.
                    // = and IN need a match; <>, != and NOT IN need none.
                    bool any = Split(m.Groups[4].Value.Trim('(', ')')).Any(v => Same(actual, Value(command, v)));
                    if ((op == "=" || op == "IN") != any)
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>Whether a place in a condition's text stands inside parentheses (a subquery's or a group's).</summary>
            private static bool Nested(string where, int index) => where.Take(index).Count(c => c == '(') > where.Take(index).Count(c => c == ')');

            /// <summary>
            /// The value of a parameter, a number, a binary literal, getDate(), or (in an UPDATE's SET, given the row) another
            /// column of the row or a CASE WHEN ... THEN ... [ELSE ...] END; null for an expression that keeps the column's value.
            /// </summary>
            private static object Value(DbCommand command, string text, Dictionary<string, object> row = null)
            {
                // Only an UPDATE's SET passes a row. There, a CASE takes the THEN of the first
                // WHEN whose condition the row before the update meets, else its ELSE, else
                // DBNull. Each THEN or ELSE is a single token that Value evaluates again.
                text = text.Trim();
                Match choice = Regex.Match(text, @"^CASE\s+(.*)\s+END$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (row != null && choice.Success)
                {
                    Match when = Regex.Matches(choice.Groups[1].Value, @"WHEN\s+(.*?)\s+THEN\s+(\S+)", RegexOptions.IgnoreCase | RegexOptions.Singleline).Cast<Match>().FirstOrDefault(w => Matches(command, row, w.Groups[1].Value));
                    Match otherwise = Regex.Match(choice.Groups[1].Value, @"\sELSE\s+(\S+)$", RegexOptions.IgnoreCase);
                    return when != null ? Value(command, when.Groups[2].Value, row) : otherwise.Success ? Value(command, otherwise.Groups[1].Value, row) : DBNull.Value;
                }

                // A bare name of letters and underscores that the row has reads that column. A
                // Boolean parameter holding an int or short becomes a bool, a Stream its bytes,
                // SqlXml its text, and null DBNull. 0x hex gives bytes, an integer an int,
                // getDate() the current local time, and NULL DBNull. Anything else gives null,
                // which Write takes as keeping the column.
                string column = Regex.Replace(text, @"^\w+\.", string.Empty);
                return row != null && Regex.IsMatch(column, @"^[A-Z_]+$", RegexOptions.IgnoreCase) && row.ContainsKey(column) ? row[column]
                    : text.StartsWith("@") && !text.Contains(" ") ? (command.Parameters[text].DbType == DbType.Boolean && command.Parameters[text].Value is int or short ? Convert.ToBoolean(command.Parameters[text].Value)
                        : command.Parameters[text].Value is Stream stream ? Bytes(stream) : command.Parameters[text].Value is System.Data.SqlTypes.SqlXml xml ? xml.Value : command.Parameters[text].Value) ?? DBNull.Value
                    : Regex.IsMatch(text, @"^0x[0-9A-F]+$", RegexOptions.IgnoreCase) ? BinaryConverter.ConvertStringToByte(text.Substring(2))
                    : Regex.IsMatch(text, @"^-?\d+$") ? (object)int.Parse(text)
                    : text.Equals("getDate()", StringComparison.OrdinalIgnoreCase) ? (object)DateTime.Now
                    : text.Equals("NULL", StringComparison.OrdinalIgnoreCase) ? DBNull.Value
                    : null;
            }

            /// <summary>
            /// The command's text; an UPDATE of the rows a common table expression picks (WITH N AS (SELECT TOP (...) * FROM T
            /// ... WHERE ... ORDER BY ...) UPDATE N SET ... OUTPUT ...) as the UPDATE of T's rows that the WHERE picks.
            /// </summary>
            private static string Unwrapped(string sql)
            {
                // For example, WITH N AS (SELECT TOP (1) * FROM T WITH (READPAST) WHERE S = 0
                // ORDER BY K) UPDATE N SET S = 1 OUTPUT INSERTED.ID becomes UPDATE T SET S = 1
                // OUTPUT INSERTED.ID WHERE S = 0. The TOP count and the ORDER BY do not carry
                // over, and the \1 requires the UPDATE to name the expression itself.
                Match cte = Regex.Match(sql, @"^\s*WITH\s+(\w+)\s+AS\s*\(\s*SELECT\s+TOP\s*\([^)]*\)\s*\*\s+FROM\s+(\w+)(?:\s+WITH\s*\([^)]*\))?(.*?)(?:\s+ORDER\s+BY\s+[^)]*)?\)\s*UPDATE\s+\1\s+SET\s+(.*?)\s+OUTPUT\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                return cte.Success ? "UPDATE " + cte.Groups[2].Value + " SET " + cte.Groups[4].Value + " OUTPUT " + cte.Groups[5].Value + " " + cte.Groups[3].Value.Trim() : sql;
            }

            /// <summary>The bytes of a stream a parameter gives, which SQL Server reads for a binary column.</summary>
            private static byte[] Bytes(Stream stream)
            {
                // Rewinds first, so a stream already read to its end still yields all its bytes;
                // the stream must allow seeking.
                var bytes = new MemoryStream();
                stream.Position = 0;
                stream.CopyTo(bytes);
                return bytes.ToArray();
            }

            /// <summary>The command's text, once each parameter it names is bound.</summary>
            internal static string Bound(DbCommand command)
            {
                // Every @name in the text must be a bound parameter. Value relies on this when it
                // indexes command.Parameters by name.
                foreach (Match m in Regex.Matches(command.CommandText, @"@[\w@]+"))
                {
                    if (!command.Parameters.Contains(m.Value))
                    {
                        throw new InvalidOperationException("Must declare the scalar variable \"" + m.Value + "\": " + command.CommandText);
                    }
                }

                return command.CommandText;
            }

            /// <summary>The command's bound text, with names quoted in brackets ([ID]) as plain names.</summary>
            private static string Unquoted(DbCommand command) => Regex.Replace(Bound(command), @"\[(\w+)\]", "$1");

            /// <summary>How two values order (numbers by value, dates, texts), or null where SQL Server would not compare them as they stand here.</summary>
            private static int? Order(object a, object b)
            {
                // Dates and texts compare only with a value of the same type, so two DateTimes
                // compare by time, while a date against a string gives null. Other pairs compare
                // as decimals when both are IConvertible and neither is DBNull, so short 3 against
                // int 5 is negative. A null on either side gives null.
                if (a is DateTime || b is DateTime || a is string || b is string)
                {
                    return a != null && a.GetType() == b?.GetType() ? ((IComparable)a).CompareTo(b) : (int?)null;
                }

                return a is IConvertible && b is IConvertible && !(a is DBNull) && !(b is DBNull) ? Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b)) : (int?)null;
            }

            /// <summary>Whether two values are equal, text compared without regard to case (as SQL Server's default collation does), a bit as 1 or 0.</summary>
            private static bool Same(object a, object b) => string.Equals(Key(a), Key(b), StringComparison.OrdinalIgnoreCase);

            /// <summary>
            /// Formats a value for equality and grouping. Bytes become hyphenated hex, a bool 1 or
            /// 0, and enums, integral numbers and decimals Int64 text, so JobStatus.Active equals
            /// its stored short. Anything else goes through Convert.ToString, where null gives
            /// empty text.
            /// </summary>
            private static string Key(object v) => v is byte[] bytes ? BitConverter.ToString(bytes) : v is bool bit ? (bit ? "1" : "0") : v is Enum || v is short || v is int || v is long || v is decimal ? Convert.ToInt64(v).ToString() : Convert.ToString(v);

            /// <summary>The items of a list separated by commas (or another separator), outside parentheses.</summary>
            private static string[] Split(string list, char separator = ',')
            {
                // Tracks parenthesis depth and cuts only at depth 0, trimming each item. For
                // example, 'A, F(B, C), D' gives A, F(B, C) and D, and an empty list gives one
                // empty item.
                var items = new List<string>();
                int depth = 0, start = 0;
                for (int i = 0; i < list.Length; i++)
                {
                    depth += list[i] == '(' ? 1 : list[i] == ')' ? -1 : 0;
                    if (list[i] == separator && depth == 0)
                    {
                        items.Add(list.Substring(start, i - start).Trim());
                        start = i + 1;
                    }
                }

                items.Add(list.Substring(start).Trim());
                return items.ToArray();
            }
        }

        /// <summary>
        /// Answers reads of tables the store does not hold with a process definition drawn from
        /// nodes, links, processId and processType. The row set is chosen by fragments of the
        /// query's text, where the first fragment that matches wins, and any other read gets an
        /// empty table. Rows are built by position, and Row leaves DBNull at every index it is not
        /// given.
        /// </summary>
        internal DataTable Answer(DbCommand command)
        {
            // Called only for its check: an unbound parameter throws before any answer is chosen.
            string sql = Store.Bound(command);
            // The decision's rule takes the Bool input APPROVED, and its XML is the decision text
            // that both decision queries return.
            var rule = new Rule { Script = "¬APPROVED¬ = true" };
            rule.RuleInputs.Add(new RuleInput { Id = "APPROVED", VariableType = VariableType.Bool });
            // The process id as bytes. The process query is answered only when its @ProcessId
            // equals these bytes, and each variable row carries them as its owner.
            byte[] owner = BinaryConverter.ConvertStringToByte(this.processId);
            // Builds a variable row of 12 columns: the id at 0 and 3, the type as a short at 1,
            // the owner at 7 and the value at 10, with DBNull or false elsewhere.
            Func<string, VariableType, object, object[]> variable = (id, type, value) => new object[] { id, (short)type, false, id, DBNull.Value, DBNull.Value, DBNull.Value, owner, false, DBNull.Value, value, DBNull.Value };
            // The node a query asks about: the first parameter whose name, with underscores
            // removed, is @NodeId in any case, so both @NODE_ID and @NodeId count; 0 when none is
            // bound. Destinations are then the links from this node, sources the links to it, and
            // START_NODE_STATUS is 1 when a link runs from 1 to it.
            short node = command.Parameters.Cast<DbParameter>().Where(p => string.Equals(p.ParameterName.Replace("_", string.Empty), "@NodeId", StringComparison.OrdinalIgnoreCase)).Select(p => Convert.ToInt16(p.Value)).FirstOrDefault();
            // The process's one version (1) is released.
            return sql.StartsWith("SELECT MAX(VERSION) AS VER, VALID_FROM, VALID_TO") ? (!command.Parameters.Contains("@Status") || Convert.ToInt16(command.Parameters["@Status"].Value) == (short)ProcessStatusType.Released ? RecordingDatabase.Row(1.0, DBNull.Value, DBNull.Value, "Flow") : new DataTable())
                : sql.Contains("CAPTURE_ENABLED, BP1.SETTINGS_XML") ? !owner.SequenceEqual((byte[])command.Parameters["@ProcessId"].Value) ? new DataTable() : Row(38, 0, BinaryConverter.ConvertStringToByte(this.processId), 1, "Flow", 2, 0.0, 3, 0, 4, false, 5, (short)this.processType, 8, new byte[16], 10, (short)0, 12, 0.0, 13, 0, 14, 0, 15, 0, 16, 0, 17, (short)1, 20, false, 22, (short)0, 24, false, 25, false, 26, false, 27, false)
                : sql.Contains("hasdocumentset)[1]', 'nvarchar(5)') FROM BUSINESS_PROCESS") ? RecordingDatabase.Row(false, false, false, (short)0, DBNull.Value, (short)1, (short)this.processType, DBNull.Value, false, false, false, false, false, false, "Flow", DBNull.Value)
                : sql.Contains("START_NODE_STATUS = 1") ? Rows(this.links.Where(l => l.Item1 == 1).Select(l => new object[] { (short)this.nodes[l.Item2], l.Item2 }))
                : sql.Contains("SELECT NODE_TYPE, NODE_ID") && sql.Contains("AND NODE_ID = @NODE_ID") ? RecordingDatabase.Row((short)this.nodes[node], node)
                : sql.Contains("SELECT NODE_TYPE, DESTINATION_ID") ? Rows(this.links.Where(l => l.Item1 == node).Select(l => new object[] { (short)this.nodes[l.Item2], l.Item2 }))
                : sql.Contains("SELECT START_NODE_STATUS, STATE") ? RecordingDatabase.Row((short)(this.links.Contains(Tuple.Create((short)1, node)) ? 1 : 0), DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, (short)0, (short)100, "<designtimesettings><name>" + this.NameOf(node) + "</name></designtimesettings>", DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, (short)this.nodes[node], (short)0, (short)0)
                : sql.Contains("SELECT DESTINATION.DESTINATION_ID, BP_NODE.NODE_TYPE, BP_NODE.COMBINED_ACTIVITY_TYPE ") ? Rows(this.links.Where(l => l.Item1 == node).Select(l => new object[] { l.Item2, (short)this.nodes[l.Item2], this.nodes[l.Item2] == NodeType.OrdinaryActivity ? (int)LiveActivityType.ManualOrdinary : 0 }))
                : sql.Contains("SELECT DESTINATION_ID, NODE_TYPE") ? Rows(this.links.Where(l => l.Item1 == node).Select(l => new object[] { l.Item2, (short)this.nodes[l.Item2] }))
                : sql.Contains("SELECT NODE_ID, NODE_TYPE") && sql.Contains("FROM DESTINATION") ? Rows(this.links.Where(l => l.Item2 == node).Select(l => new object[] { l.Item1, (short)this.nodes[l.Item1] }))
                : sql.Contains("Select ACTIVITY_NAME,ACTIVITY_TYPE,CREATION_DATE") ? Row(44, 0, this.NameOf(node), 1, (short)ActivityType.OrdinaryActivity, 2, DateTime.Now, 3, (short)0, 4, (short)10, 5, (short)10, 6, 0, 11, (short)1, 12, (short)0, 13, 0, 14, 0.0, 15, 0.0, 16, (short)0, 18, (short)0, 21, (short)0, 22, (short)0, 23, 0, 24, (short)0, 27, (short)0, 29, (short)0, 31, 0, 32, 0, 33, 0, 34, 0, 35, (short)ActivityType.OrdinaryActivity, 36, (short)-1, 37, (short)0, 43, 0)
                : sql.Contains("SELECT NODE_ID, DECISION_NAME , CASE_SENSITIVE,  DECISION_TEXT") ? RecordingDatabase.Row((short)2, "Approved?", false, rule.ConvertToXml(), 0)
                : sql.Contains("SELECT DECISION_NAME, STORE_VARIABLE_HISTORY") ? RecordingDatabase.Row("Approved?", 0, "", (short)3, rule.ConvertToXml(), false)
                : sql.Contains("FROM VARIABLE  LEFT OUTER JOIN ENTITY") && this.nodes.ContainsValue(NodeType.Decision) ? RecordingDatabase.Row(variable("APPROVED", VariableType.Bool, DBNull.Value))
                : sql.Contains("VARIABLE.VAR_TYPE ,VARIABLE.DYNAMIC, VARIABLE.DISPLAY_NAME,VARIABLE.VAR_VALUE") && this.nodes.ContainsValue(NodeType.Decision) ? RecordingDatabase.Row("APPROVED", (short)VariableType.Bool, false, "APPROVED", DBNull.Value)
                : sql.Contains("VARIABLE.VAR_TYPE ,VARIABLE.VAR_VALUE,VARIABLE.DISPLAY_NAME,ACTIVITY_VARIABLE.BASE_VARIABLE_TYPE") && this.nodes.ContainsValue(NodeType.Decision) ? RecordingDatabase.Row("APPROVED", (short)VariableType.Bool, DBNull.Value, "APPROVED", (short)VariableType.Bool)
                : sql.Contains("AV.INPUT_OUTPUT = @InputVars") && node == 2 && this.nodes.ContainsValue(NodeType.Decision) ? RecordingDatabase.Row("APPROVED", (short)VariableType.Bool, "APPROVED", owner, (short)1)
                : sql.StartsWith("SELECT RESOURCE_NAME from AW_RESOURCE") ? RecordingDatabase.Row("Ann")
                : sql.Contains("SELECT TARGET_DURATION_IN_SECONDS, FORM, FORM_SECTIONS") ? RecordingDatabase.Row(0, string.Empty, string.Empty)
                : sql.Contains("SELECT SETTINGS_XML") ? RecordingDatabase.Row(new BusinessProcessSettings().ConvertToXml())
                : sql.Contains("ASSOCIATED_CASE_PROCESS_ID FROM") ? RecordingDatabase.Row(DBNull.Value)
                : sql.Contains("FROM DATA_MODEL") ? RecordingDatabase.Row(new byte[16], 1.0, 0, DBNull.Value, "Set", "", new DataModelData().ConvertToXml(), DateTime.Now, new byte[16], DBNull.Value, DBNull.Value)
                : new DataTable();
        }

        /// <summary>A node's name: "Review" (node 3: "Approve") for an activity or decision, "End" (beside another end "End n") for an end.</summary>
        private string NameOf(short node) => this.nodes[node] != NodeType.EndPoint ? (node == 3 ? "Approve" : "Review") : this.nodes.Values.Count(t => t == NodeType.EndPoint) > 1 ? "End " + node : "End";

        /// <summary>
        /// Builds one table from rows of equal length: the first row's RecordingDatabase.Row makes
        /// the columns, and later rows are appended. No rows give a table with no columns, which
        /// serves as an empty answer.
        /// </summary>
        internal static DataTable Rows(IEnumerable<object[]> rows)
        {
            var table = new DataTable();
            foreach (object[] row in rows)
            {
                if (table.Columns.Count == 0)
                {
                    table = RecordingDatabase.Row(row);
                }
                else
                {
                    table.Rows.Add(row);
                }
            }

            return table;
        }

        /// <summary>A row of the given number of columns, null but where an index and its value follow.</summary>
        private static DataTable Row(int columns, params object[] values)
        {
            // Values alternate index and value, so their count must be even. For example, Row(4,
            // 1, "x", 3, 2) gives DBNull, "x", DBNull, 2.
            object[] row = Enumerable.Repeat<object>(DBNull.Value, columns).ToArray();
            for (int i = 0; i < values.Length; i += 2)
            {
                row[(int)values[i]] = values[i + 1];
            }

            return RecordingDatabase.Row(row);
        }
    }
}
