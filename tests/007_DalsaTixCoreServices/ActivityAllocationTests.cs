/*
 * Runs the activity and job services against a scripted database and checks allocation, take,
 * completion, automatic allocation and resume on the live activities of one job. Each test seeds
 * `live`, the node-keyed rows that stand for that job's live activities. It then calls a service
 * inside a hosted ServerService listener and a RecordingDatabase wired to Answer for queries and
 * Change for other commands. Both callbacks read and rewrite the same rows through Set, so a write
 * by one service call changes what the next call reads. The constructor registers a session lookup
 * and server settings that Dispose removes, and every test depends on both.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.ServiceModel;
using DalsaTix.Common.Caching;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// 007's activity and job operations on the live activities (LIVE_ACTIVITY rows) of one job of
    /// process "Flow", its nodes 2 and 3 manual activities, over the recording database: the rows
    /// are kept here and the repositories' reads and writes of them answered as SQL Server does.
    /// </summary>
    [Collection("Repositories")]
    public sealed class ActivityAllocationTests : IDisposable
    {
        /// <summary>
        /// Sessions resolve to resources through the constructor's ValidateSession stub: AnnSession
        /// gives Ann, BobSession gives Bob, and any other id, Supervisor included, gives
        /// SystemResource.
        /// </summary>
        private const string Supervisor = "6D1E2F3A4B5C46E8A9B7C6D5E4F30276";
        private const string AnnSession = "A0000000000000000000000000000076";
        private const string BobSession = "B0000000000000000000000000000076";
        private const string Job = "0A0B0C0D0E0F10111213141516171876";
        private const string Process = "5A5B5C5D5E5F60616263646566676876";
        private const string Ann = "A1A2A3A4A5A6A7A8A9AAABACADAEAF76";
        private const string Bob = "B1B2B3B4B5B6B7B8B9BABBBCBDBEBF76";
        private const string Clerks = "C1C2C3C4C5C6C7C8C9CACBCCCDCECF76";
        private const string SystemResource = "7DF43CCDF24611D2804B00104B71BD10";

        /// <summary>Status, previous status and performing resource of each live activity, by node.</summary>
        private readonly Dictionary<short, object[]> live = new Dictionary<short, object[]>();

        public ActivityAllocationTests()
        {
            // Dispose repeats this call, so each test starts and ends with an uninitialized
            // injector around its own repository registration.
            DependencyInjector.Uninitialize();
            Repositories.Register<IUserRepository>().On("ValidateSession", a =>
            {
                string id = ((SessionSummary)a[0]).SessionId;
                // Only the SessionId of the incoming summary is read; the rest of the returned
                // Session is left at its defaults.
                return new Session { SessionId = id, ResourceId = id == AnnSession ? Ann : id == BobSession ? Bob : SystemResource };
            });
            ServerSettingsCache.AddItem(new ServerSettings());
        }

        public void Dispose()
        {
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void AnActivityAllocatedToAUserIsTakenAndCompletedByThemAloneAndOneAllocatedToAGroupWaitsForIt()
        {
            // Both nodes begin unallocated, with previous status None and no performer.
            this.Live(2, LiveActivityStatus.AwaitingAllocation);
            this.Live(3, LiveActivityStatus.AwaitingAllocation);
            var review = new JobActivityIdentity { JobId = Job, NodeId = 2, ProcessId = Process, ProcessVersion = 1 };
            var service = new ActivityService();

            // The hosted ServerService answers GetMachineDetails with machine 1 named "M", the
            // same name the activity query in Answer returns as its last column.
            using (new CoreServiceListener().Host<IServerService>("ServerService").On("GetMachineDetails", a => new Machine { Id = 1, Name = "M" }))
            using (var database = new RecordingDatabase { Rows = this.Answer, Changed = this.Change })
            {
                service.AllocateActivity(Supervisor, new ResourceIdentity { Id = Ann }, review);
                service.AllocateActivity(Supervisor, new ResourceIdentity { Id = Clerks }, new JobActivityIdentity { JobId = Job, NodeId = 3 });
                // The expected pairs are compared in order, so node 2's insert must be recorded
                // before node 3's.
                Assert.Equal(new[] { "2:" + Ann, "3:" + Clerks }, database.Commands.Where(c => c.CommandText.StartsWith("INSERT INTO LIVE_ACTIVITY_RESOURCE")).Select(c => c.Parameters["@nodeId"].Value + ":" + Show(c.Parameters["@resourceId"].Value)));
                // Pending is set by Change, which turns each matching status update into a Set on
                // the row.
                Assert.Equal(LiveActivityStatus.Pending, this.Status(2));
                Assert.Equal(LiveActivityStatus.Pending, this.Status(3));

                service.TakePendingActivity(AnnSession, review, DataFormat.Default);
                // Bob's take fails because Ann's take left the row Active, which is none of the
                // four statuses the take's IN list accepts, so Change reports 0 rows.
                var refused = Assert.ThrowsAny<FaultException>(() => service.TakePendingActivity(BobSession, review, DataFormat.Default));
                Assert.Equal(LiveActivityStatus.Active, this.Status(2));
                Assert.Equal(Ann, Show(this.live[2][2]));
                Assert.Equal((int)ErrorCode.ErrorTakenByAlreadyOccurred, int.Parse(refused.Code.Name));

                // Bob cannot complete Ann's activity, whomever his call names as performing it.
                var notHis = Assert.ThrowsAny<FaultException>(() => service.CompleteActivity(BobSession, new JobActivityIdentity { JobId = Job, NodeId = 2, ProcessId = Process, ProcessVersion = 1, PerformingResourceId = Ann }, new JobActivityOutput(), DataFormat.Default));
                // The completion finds no record because Answer returns the machine-details row
                // only when the row's performer equals @ResourceId, and here the row names Ann
                // while the test expects the session's resource, Bob, to be used.
                Assert.Equal((int)ErrorCode.NoRecordFound + " " + LiveActivityStatus.Active, int.Parse(notHis.Code.Name) + " " + this.Status(2));
                // Without the DELETE, the row stays in place for Ann's completion below.
                Assert.DoesNotContain(database.Commands, c => c.CommandText.StartsWith("DELETE FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId"));

                service.CompleteActivity(AnnSession, review, new JobActivityOutput(), DataFormat.Default);
                Assert.Contains(database.Commands, c => c.CommandText.StartsWith("DELETE FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId"));
                // Completion is expected to queue a job evaluation, recognised by that element
                // name in any parameter of the WORKER_TASK insert.
                Assert.Contains(database.Commands, c => c.CommandText.StartsWith("INSERT INTO WORKER_TASK") && c.Parameters.Cast<DbParameter>().Any(p => Convert.ToString(p.Value).Contains("<JobEvaluationWorkerTask")));
            }
        }

        [Fact]
        public void AutomaticAllocationGivesTheCallersActivityAwaitingAllocationToATeamMember()
        {
            // Only node 2 exists, so the allocation query finds just this one activity.
            this.Live(2, LiveActivityStatus.AwaitingAllocation);

            using (new CoreServiceListener().Host<IServerService>("ServerService").On("GetMachineDetails", a => new Machine { Id = 1, Name = "M" }))
            using (var database = new RecordingDatabase { Rows = this.Answer, Changed = this.Change })
            {
                // The activity lookup matches rows by their stored status against @ActivityStatus,
                // and the team query returns Ann and Bob as the supervisor's members.
                new ActivityService().PerformAutoWorkAllocation(Supervisor, new AutoWorkAllocationFilter { StartDate = DateTime.Today, EndDate = DateTime.Today.AddDays(7) });

                Assert.Equal(LiveActivityStatus.Pending, this.Status(2));
                // Either member is accepted, since the test does not depend on which one the
                // service picks.
                Assert.Contains(Show(database.Parameter("INSERT INTO LIVE_ACTIVITY_RESOURCE", "@resourceId")), new[] { Ann, Bob });
            }
        }

        [Fact]
        public void ASuspendedJobResumesWithItsActivityAsItWasBefore()
        {
            // Suspended with Pending as the previous status is the state that resuming must
            // restore.
            this.Live(2, LiveActivityStatus.Suspended, LiveActivityStatus.Pending);

            using (new CoreServiceListener().Host<IServerService>("ServerService").On("GetMachineDetails", a => new Machine { Id = 1, Name = "M" }))
            using (var database = new RecordingDatabase { Rows = this.Answer, Changed = this.Change })
            {
                // Resume runs the job-wide UPDATE that Answer handles; with no @NewStatus bound,
                // each row goes back to its previous status.
                new JobService().PerformAction(Supervisor, new JobIdentity { Id = Job }, AccessType.Resume);

                Assert.Equal(LiveActivityStatus.Pending, this.Status(2));
                // The job status is read from the bound parameter of the JOB update, not from a
                // row.
                Assert.Equal(JobStatus.Ready, (JobStatus)database.Parameter("UPDATE JOB SET JOB_STATUS", "@JobStatus"));
            }
        }

        /// <summary>
        /// Identifiers arrive as byte arrays in parameters and rows, so they are turned into
        /// strings before being compared with the id constants.
        /// </summary>
        private static string Show(object value) => value is byte[] bytes ? BinaryConverter.ConvertByteToString(bytes) : Convert.ToString(value);

        private static byte[] Bytes(string id) => BinaryConverter.ConvertStringToByte(id);

        /// <summary>
        /// The services spell the node parameter in two casings, so either one is accepted.
        /// </summary>
        private static short Node(DbCommand command) => Convert.ToInt16(command.Parameters[command.Parameters.Contains("@NodeId") ? "@NodeId" : "@nodeId"].Value);

        private void Live(short node, LiveActivityStatus status, LiveActivityStatus previous = LiveActivityStatus.None)
        {
            // Layout of every row: [0] status, [1] previous status, [2] performer, all as shorts
            // or DBNull, so that Equals against Convert.ToInt16 values compares short with short.
            this.live[node] = new object[] { (short)status, (short)previous, DBNull.Value };
        }

        private LiveActivityStatus Status(short node) => (LiveActivityStatus)(short)this.live[node][0];

        /// <summary>
        /// Shifts the current status into previous and stores the new one, keeping the performer
        /// unless one is given; e.g. {AwaitingAllocation, None, DBNull} with Pending becomes
        /// {Pending, AwaitingAllocation, DBNull}.
        /// </summary>
        private void Set(object[] row, object status, object performer = null)
        {
            // A caller may pass row[1] as the status; that value was read when the argument was
            // evaluated, so overwriting row[1] here does not change the status written.
            row[1] = row[0];
            row[0] = Convert.ToInt16(status);
            row[2] = performer ?? row[2];
        }

        /// <summary>The LIVE_ACTIVITY updates: a status change from a given status, a take, and the job-wide change that OUTPUT INSERTED reads back.</summary>
        private int Change(DbCommand command)
        {
            // Commands are told apart by the text that Store.Bound gives for them, compared by
            // prefix or substring.
            string sql = JobLifecycleTests.Store.Bound(command);
            // A status change applies only if the row still has @OriginalStatus; otherwise 0 rows
            // changed tells the service that the update missed.
            if (sql.StartsWith("UPDATE LIVE_ACTIVITY SET PREVIOUS_STATUS") && command.Parameters.Contains("@OriginalStatus"))
            {
                object[] row = this.live[Node(command)];
                if (!row[0].Equals(Convert.ToInt16(command.Parameters["@OriginalStatus"].Value)))
                {
                    return 0;
                }

                this.Set(row, command.Parameters["@NewStatus"].Value);
            }
            else if (sql.Contains("LIVE_ACTIVITY.ACTIVITY_STATUS IN (@PendingStatus, @OfferedStatus, @SavedStatus, @Locked)"))
            {
                object[] row = this.live[Node(command)];
                if (!new[] { "@PendingStatus", "@OfferedStatus", "@SavedStatus", "@Locked" }.Any(p => row[0].Equals(Convert.ToInt16(command.Parameters[p].Value))))
                {
                    return 0;
                }

                this.Set(row, command.Parameters["@ActivityStatus"].Value, command.Parameters["@ResourceId"].Value);
            }

            // Every other command, matched or not, reports one changed row.
            return 1;
        }

        private DataTable Answer(DbCommand command)
        {
            // Status parameters are converted to short so that they compare equal to the boxed
            // shorts stored in rows.
            string sql = JobLifecycleTests.Store.Bound(command);
            Func<string, short> status = name => Convert.ToInt16(command.Parameters[name].Value);
            // A job-wide update changes every live row at once and returns the changed rows, as
            // the OUTPUT clause of the real UPDATE would.
            if (sql.StartsWith("UPDATE LIVE_ACTIVITY SET") && sql.Contains("OUTPUT INSERTED.JOB_ID"))
            {
                foreach (object[] row in this.live.Values)
                {
                    // Without @NewStatus each row goes back to its previous status; e.g.
                    // {Suspended, Pending, DBNull} becomes {Pending, Suspended, DBNull}.
                    this.Set(row, command.Parameters.Contains("@NewStatus") ? command.Parameters["@NewStatus"].Value : row[1]);
                }

                DataTable table = JobLifecycleTests.Rows(this.live.Select(l => new object[] { Bytes(Job), (short)0, l.Key, "Review", (int)LiveActivityType.Manual, (short)NodeType.Activity, DBNull.Value, (short)0, DateTime.Now.AddDays(1), DateTime.Now, l.Value[0] }));
                string[] names = { "JOB_ID", "EMBEDDED_PROCESS_COUNT", "NODE_ID", "NODE_NAME", "TYPE", "DESIGN_TIME_TYPE", "TAKEN_TIME", "AUTOMATIC", "DUE_DATE", "PENDING_TIME", "ACTIVITY_STATUS" };
                // The columns are renamed by position, so the names must follow the value order of
                // the row built above.
                for (int i = 0; i < names.Length; i++)
                {
                    table.Columns[i].ColumnName = names[i];
                }

                return table;
            }

            object[] activity = null;
            // The activity row is looked up only for commands that bind a node id, and stays null
            // when the node is not seeded.
            if (sql.Contains("@NodeId") || sql.Contains("@nodeId"))
            {
                this.live.TryGetValue(Node(command), out activity);
            }

            object[] resource = { (short)ResourceType.Worker, 1, 10, 1, "Ann", 0.0, 0.0, (short)0, DBNull.Value, new byte[16], (short)0, DBNull.Value, DBNull.Value, DBNull.Value, DateTime.Now, DBNull.Value, 3600.0, 3600.0, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value };
            // Order matters: the queries before the activity == null test are answered whatever
            // the node is, and every query after it gets an empty table when the command names no
            // seeded node.
            return sql.StartsWith("SELECT RESOURCE_NAME from AW_RESOURCE") ? RecordingDatabase.Row("Name")
                : sql.StartsWith("SELECT RES1.RESOURCE_TYPE, RES1.SKILL_LEVEL_MAX") ? RecordingDatabase.Row(resource)
                : sql.Contains("AW_RESOURCE.SUPERVISOR_ID = @ResourceID") ? JobLifecycleTests.Rows(new[] { new object[] { Bytes(Ann), "Ann", new byte[16], "S", (short)0, DBNull.Value }, new object[] { Bytes(Bob), "Bob", new byte[16], "S", (short)0, DBNull.Value } })
                : sql.StartsWith("SELECT JOB.PROCESS_ID, JOB.VERSION, JOB.TYPE,") ? RecordingDatabase.Row(Bytes(Process), 1.0, (short)0, DBNull.Value, DBNull.Value, new byte[16])
                : sql.StartsWith("SELECT JOB.PROCESS_ID, JOB.VERSION, JOB.JOB_STATUS") ? RecordingDatabase.Row(Bytes(Process), 1.0, (short)JobStatus.Active, Bytes(Process), 1.0, (short)0, DBNull.Value, new byte[16], DBNull.Value, DBNull.Value, "Flow", (short)0, (short)1, (short)0, (short)0, (short)1, (short)0, DBNull.Value)
                : sql.Contains("SELECT DISTINCT TOP (@MaxActivities) LA.JOB_ID") ? JobLifecycleTests.Rows(this.live.Where(l => l.Value[0].Equals(status("@ActivityStatus"))).Select(l => new object[] { Bytes(Job), (short)0, l.Key }))
                : sql.StartsWith("SELECT LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT, LIVE_ACTIVITY.NODE_ID, LIVE_ACTIVITY.TYPE FROM LIVE_ACTIVITY WHERE ACTIVITY_STATUS = @ActivityStatus") ? JobLifecycleTests.Rows(this.live.Where(l => l.Value[0].Equals(status("@ActivityStatus"))).Select(l => new object[] { (short)0, l.Key, (int)LiveActivityType.Manual }))
                : activity == null ? new DataTable()
                : sql.StartsWith("SELECT LIBRARY , NODE_NAME, TYPE, USE_ADV_WORKFLOW_RULES FROM LIVE_ACTIVITY") ? RecordingDatabase.Row((short)0, "Review", (int)LiveActivityType.Manual, (short)0)
                : sql.StartsWith("SELECT EXPECTED_DURATION_IN_SECONDS, SKILL, SECURITY,DATA_PROCESS_ID,PROCESS_ID,VERSION FROM LIVE_ACTIVITY") ? RecordingDatabase.Row(3600.0, (short)1, (short)1, Bytes(Process), Bytes(Process), 1.0)
                : sql.StartsWith("SELECT PRIORITY, ACTIVITY_STATUS, DUE_DATE, TAKEN_TIME,") ? RecordingDatabase.Row((short)1, activity[0], DateTime.Now.AddDays(1), DBNull.Value, activity[2], false, (short)0, Bytes(Process), 1.0, Bytes(Process), (int)LiveActivityType.Manual, "Review", DBNull.Value, DBNull.Value, DBNull.Value)
                : sql.StartsWith("SELECT PRIORITY, ACTIVITY_STATUS,") && sql.Contains("DESIGN_TIME_TYPE") ? RecordingDatabase.Row((short)1, activity[0], DateTime.Now.AddDays(1), DBNull.Value, activity[2], false, (short)0, Bytes(Process), 1.0, Bytes(Process), (int)LiveActivityType.Manual, "Review", DBNull.Value, DBNull.Value, DBNull.Value, "Flow", (short)NodeType.Activity, DateTime.Now, DateTime.Now, DateTime.Now, DateTime.Now, 3600, DBNull.Value)
                : sql.StartsWith("SELECT TAKEN_TIME, RESOURCE_NAME, AW_RESOURCE.RESOURCE_ID") && new[] { "@ActiveStatus", "@SavedStatus", "@ActivePendingCompletionStatus" }.Any(p => activity[0].Equals(status(p))) ? RecordingDatabase.Row(DateTime.Now, "Ann", activity[2])
                : sql.Contains("LIVE_ACTIVITY.MACHINE_ID, AUTOMATIC, MACHINE_NAMES.MACHINE_NAME") && Show(activity[2]) == Show(command.Parameters["@ResourceId"].Value) ? RecordingDatabase.Row(DateTime.Now, (short)0, "Review", (int)LiveActivityType.Manual, activity[0], DateTime.Now.AddDays(1), (short)0, (short)0, DateTime.Now, DateTime.Now.AddDays(1), 0.0, 0.0, 0.0, DBNull.Value, (short)NodeType.Activity, (short)1, (short)0, "M")
                : new DataTable();
        }
    }
}
