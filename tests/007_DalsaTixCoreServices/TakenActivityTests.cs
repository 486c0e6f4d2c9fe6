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
        private const string Ann = "A1B2C3D4E5F60718293A4B5C6D7E8F90";
        private const string Bob = "B1B2C3D4E5F60718293A4B5C6D7E8F90";
        private const string Flow = "F1B2C3D4E5F60718293A4B5C6D7E8F90";
        private readonly AccessCheckTests users = new AccessCheckTests("LIVE_ACTIVITY", "LIVE_ACTIVITY_RESOURCE", "JOB_HISTORY");

        public TakenActivityTests()
        {
            ServerSettingsCache.GetItem<ServerSettings>().ServerEntity = new ServerSettingsServerEntity();
            this.users.store.Joined["MACHINE_NAME"] = "M";
            this.users.store["BUSINESS_PROCESS"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(Flow), ["VERSION"] = 1.0m, ["PROCESS_TYPE"] = (short)ProcessType.BusinessProcess, ["ARCHIVE_TO_PI"] = (short)0, ["CATEGORY_ID"] = new byte[16] });
        }

        public void Dispose() => this.users.Dispose();

        [Fact]
        public void ACancelledActivityIsPendingAndTakenAgainByItsHolderAndAnotherUser()
        {
            var review = this.Job("C1000000000000000000000000000001", LiveActivityStatus.Pending, null);
            this.Run((ann, bob) =>
            {
                var sdk = new Agility.Sdk.Services.ActivityService();
                var sdkReview = new Agility.Sdk.Model.Activities.JobActivityIdentity { JobId = review.JobId, NodeId = 2 };
                sdk.TakeActivity(ann, sdkReview);
                sdk.CancelActivity(ann, sdkReview);
                Assert.Equal($"{(short)LiveActivityStatus.Pending} ", this.State(review.JobId));

                sdk.TakeActivity(ann, sdkReview);
                new ActivityService().CancelActivity(ann, review);
                new ActivityService().TakePendingActivity(bob, review, DataFormat.Default);
            });

            Assert.Equal($"{(short)LiveActivityStatus.Active} {Bob}", this.State(review.JobId));
        }

        [Fact]
        public void AUsersTakenActivitiesAreResetToPendingAndAnotherUsersStaysTaken()
        {
            var first = this.Job("C4000000000000000000000000000004", LiveActivityStatus.Active, Ann);
            var second = this.Job("C5000000000000000000000000000005", LiveActivityStatus.Active, Ann);
            var bobs = this.Job("C6000000000000000000000000000006", LiveActivityStatus.Active, Bob);
            this.Run((ann, bob) =>
            {
                var reset = new ActivityService().ResetAllTakenActivitiesForResourceToPending(ann, new ResourceIdentity { Id = Ann });
                Assert.Equal(new[] { first.JobId, second.JobId }, reset.Select(a => a.JobId).OrderBy(j => j));
            });

            Assert.Equal($"{(short)LiveActivityStatus.Pending}  {(short)LiveActivityStatus.Pending}  {(short)LiveActivityStatus.Active} {Bob}", this.State(first.JobId) + " " + this.State(second.JobId) + " " + this.State(bobs.JobId));
        }

        /// <summary>A job's live activity "Review", of the given status and performer, in Ann's and Bob's queue.</summary>
        private JobActivityIdentity Job(string job, LiveActivityStatus status, string performer)
        {
            Func<string, object> id = value => value == null ? (object)DBNull.Value : BinaryConverter.ConvertStringToByte(value);
            this.users.store["JOB"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["JOB_ID"] = id(job), ["PROCESS_ID"] = id(Flow), ["VERSION"] = 1.0m, ["EMBEDDED_PROCESS_COUNT"] = (short)0, ["JOB_STATUS"] = (short)JobStatus.Active, ["PROCESS_NAME"] = "Flow", ["ARCHIVE_FINISHED_JOB"] = (short)0, ["ASSOCIATED_CASE_ID"] = new byte[16], ["TYPE"] = (short)0, ["PRIORITY"] = (short)1, ["TEST_DEBUG_MODE"] = (short)0, ["EXPECTED_FINISH_TIME"] = DateTime.Now.AddDays(1), ["ROOT_JOB_ID"] = id(job) });
            this.users.store["LIVE_ACTIVITY"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                ["JOB_ID"] = id(job), ["EMBEDDED_PROCESS_COUNT"] = (short)0, ["NODE_ID"] = (short)2, ["SUB_NODE_ID"] = (short)0, ["NODE_NAME"] = "Review", ["PROCESS_ID"] = id(Flow), ["DATA_PROCESS_ID"] = id(Flow), ["VERSION"] = 1.0m, ["PROCESS_NAME"] = "Flow",
                ["TYPE"] = (int)LiveActivityType.Manual, ["ACTIVITY_STATUS"] = (short)status, ["PREVIOUS_STATUS"] = (short)LiveActivityStatus.Pending, ["PERFORMING_RESOURCE_ID"] = id(performer), ["TAKEN_TIME"] = performer == null ? (object)DBNull.Value : DateTime.Now,
                ["PRIORITY"] = (short)1, ["SKILL"] = (short)0, ["SECURITY"] = (short)0, ["DUE_DATE"] = DateTime.Now.AddDays(1), ["AUTOMATIC"] = false, ["LIBRARY"] = (short)0, ["USE_ADV_WORKFLOW_RULES"] = false, ["EXPECTED_DURATION_IN_SECONDS"] = 3600.0, ["DESIGN_TIME_TYPE"] = (short)0,
                ["PENDING_TIME"] = DateTime.Now, ["MONITORING_DUE_DATE"] = DateTime.Now.AddDays(1), ["SLA_STATUS2_DATE"] = DateTime.Now.AddDays(1), ["SLA_STATUS3_DATE"] = DateTime.Now.AddDays(1), ["SLA_STATUS4_DATE"] = DateTime.Now.AddDays(1), ["SLA_STATUS5_DATE"] = DateTime.Now.AddDays(1),
                ["EXPECTED_COST"] = 0.0, ["FIXED_COST"] = 0.0, ["MACHINE_ID"] = (short)1,
            });
            foreach (string resource in new[] { Ann, Bob })
            {
                this.users.store["LIVE_ACTIVITY_RESOURCE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["JOB_ID"] = id(job), ["EMBEDDED_PROCESS_COUNT"] = (short)0, ["NODE_ID"] = (short)2, ["RESOURCE_ID"] = id(resource) });
            }

            return new JobActivityIdentity { JobId = job, NodeId = 2, NodeName = "Review", ProcessId = Flow, ProcessVersion = 1, ProcessName = "Flow" };
        }

        /// <summary>The status and performer of a job's live activity.</summary>
        private string State(string job)
        {
            var row = this.users.store["LIVE_ACTIVITY"].Single(r => BinaryConverter.ConvertByteToString((byte[])r["JOB_ID"]) == job);
            return Convert.ToInt16(row["ACTIVITY_STATUS"]) + " " + (row["PERFORMING_RESOURCE_ID"] is byte[] performer ? BinaryConverter.ConvertByteToString(performer) : string.Empty);
        }

        /// <summary>Runs the action with Ann's and Bob's sessions, the SDK calling 007 at its address.</summary>
        private void Run(Action<string, string> action)
        {
            this.users.Run(() =>
            {
                this.users.AddUsers();
                using (new CoreServiceListener().Host<IServerService>("ServerService").On("GetMachineDetails", a => new Machine { Id = 1, Name = "M" })
                    .Host<IActivityService>("ActivityService")
                    .On("TakePendingActivity", a => new ActivityService().TakePendingActivity((string)a[0], (JobActivityIdentity)a[1], (DataFormat)a[2]))
                    .On("CancelActivity", a => { new ActivityService().CancelActivity((string)a[0], (JobActivityIdentity)a[1]); return null; }))
                {
                    action(this.users.LogOn("ann"), this.users.LogOn("bob"));
                }
            });
        }
    }
}
