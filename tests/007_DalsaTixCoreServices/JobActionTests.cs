/*
 * Drives a resource's job, case, variable, process and skin actions through the SDK services,
 * checking the rows the core code leaves in the recorded tables. Run wraps the lifecycle fixture's
 * Run. It routes note and variable tables to `notes` and process rows to `maps`, answers a few
 * designer queries with fixed rows, and hosts the real core JobService and ProcessService on the
 * fixture's listener before handing a fresh SDK JobService to the test. Jobs are made by
 * CreateJobs through the fixture, and assertions read the fixture's Database tables. Restart tests
 * first set the fixture's nodes, links and process type to a four-node chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;
using Sdk = Agility.Sdk.Model;

namespace Tests.CoreServices
{
    /// <summary>
    /// A resource's actions on jobs through the SDK's (002) JobService as its clients call it, handing on to 007's JobService
    /// (answered at its address by the service itself), 025 and 017 over the recording database: the jobs of
    /// <see cref="JobLifecycleTests"/>' "Flow", created through 007, their rows kept as SQL Server keeps them.
    /// </summary>
    [Collection("Repositories")]
    public sealed class JobActionTests : IDisposable
    {
        /// <summary>
        /// The session every call is made under; it is not the resource id.
        /// </summary>
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30275";
        /// <summary>
        /// The resource id expected on notes and history entries written under Session, and the
        /// static resource given to an activity.
        /// </summary>
        private const string User = "7DF43CCDF24611D2804B00104B71BD10";
        /// <summary>
        /// A separate fixture per test, holding the recorded tables the assertions read. It is
        /// disposed with this class.
        /// </summary>
        private readonly JobLifecycleTests flow = new JobLifecycleTests();
        /// <summary>
        /// Holds the JOB_NOTE and VARIABLE rows that Run routes here before the fixture sees them.
        /// </summary>
        private readonly JobLifecycleTests.Store notes = new JobLifecycleTests.Store("JOB_NOTE", "VARIABLE");

        /// <summary>The maps of a test that keeps BUSINESS_PROCESS rows (else "Flow" is answered as <see cref="JobLifecycleTests"/> answers it).</summary>
        private JobLifecycleTests.Store maps = new JobLifecycleTests.Store();

        /// <summary>
        /// Only the fixture needs disposing; the stores hold nothing outside memory.
        /// </summary>
        public void Dispose() => this.flow.Dispose();

        [Fact]
        public void SuspendedJobsAreActivatedAndOthersTerminatedSinglyAndSeveralAtOnce()
        {
            this.Run(sdk =>
            {
                var jobs = this.CreateJobs(6);
                // The first three jobs are suspended with no options, so there is something to
                // activate.
                jobs.Take(3).ToList().ForEach(job => sdk.SuspendJob(Session, job, null));
                // Activation is exercised both one job at a time and as a collection, as is
                // termination below.
                sdk.ActivateJob(Session, jobs[0]);
                sdk.ActivateJobs(Session, new Sdk.Jobs.JobIdentityCollection { jobs[1], jobs[2] });
                sdk.TerminateJob(Session, jobs[3]);
                sdk.TerminateJobs(Session, new Sdk.Jobs.JobIdentityCollection { jobs[4], jobs[5] });
            });

            // Job rows are in creation order: three reactivated, then three terminated. Afterwards
            // just three live activity rows remain, each awaiting allocation again.
            Assert.Equal(new[] { JobStatus.Active, JobStatus.Active, JobStatus.Active, JobStatus.Terminated, JobStatus.Terminated, JobStatus.Terminated }.Select(s => (short)s), this.flow.Database["JOB"].Select(r => Convert.ToInt16(r["JOB_STATUS"])));
            Assert.Equal(new[] { LiveActivityStatus.AwaitingAllocation, LiveActivityStatus.AwaitingAllocation, LiveActivityStatus.AwaitingAllocation }.Select(s => (int)s), this.flow.Database["LIVE_ACTIVITY"].Select(r => Convert.ToInt32(r["ACTIVITY_STATUS"])));
        }

        [Fact]
        public void HeldJobsAreTakenOffHoldAndGoOn()
        {
            this.Run(sdk =>
            {
                var jobs = this.CreateJobs(3);
                // A date a day ahead, so the hold is accepted and each job becomes held.
                var hold = new Sdk.Jobs.OnHoldOptions { ActivationDate = DateTime.Now.AddDays(1) };
                // All three jobs are held; one is then released singly and two together.
                jobs.ForEach(job => sdk.HoldJob(Session, job, hold));
                sdk.UnHoldJob(Session, jobs[0]);
                sdk.UnHoldJobs(Session, new Sdk.Jobs.JobIdentityCollection { jobs[1], jobs[2] });
            });

            // Every held job returns to Active, and its live activity awaits allocation again.
            Assert.Equal(new[] { JobStatus.Active, JobStatus.Active, JobStatus.Active }.Select(s => (short)s), this.flow.Database["JOB"].Select(r => Convert.ToInt16(r["JOB_STATUS"])));
            Assert.Equal(new[] { LiveActivityStatus.AwaitingAllocation, LiveActivityStatus.AwaitingAllocation, LiveActivityStatus.AwaitingAllocation }.Select(s => (int)s), this.flow.Database["LIVE_ACTIVITY"].Select(r => Convert.ToInt32(r["ACTIVITY_STATUS"])));
        }

        [Fact]
        public void AHoldUntilADateWholeHoursAgoIsRefusedAndTheJobStaysActive()
        {
            string refused = null;
            // A date two hours in the past makes HoldJob throw. The message is kept so the
            // assertion can check its error code.
            this.Run(sdk => refused = Assert.ThrowsAny<Exception>(() => sdk.HoldJob(Session, this.CreateJobs(1)[0], new Sdk.Jobs.OnHoldOptions { ActivationDate = DateTime.Now.AddHours(-2) })).Message);

            Assert.Contains(DalsaTix.Common.ErrorHandling.ErrorCode.Job_InvalidOnHoldPeriod.ToString(), refused);
            // The refused hold leaves the only job as it was.
            Assert.Equal(JobStatus.Active, (JobStatus)Convert.ToInt16(Assert.Single(this.flow.Database["JOB"])["JOB_STATUS"]));
        }

        /// <summary>A job and a case of "Flow" given by its name alone, as the SDK's clients may give it.</summary>
        [Fact]
        public void AJobAndACaseOfAProcessGivenByNameAreCreated()
        {
            this.Run(sdk =>
            {
                // The previous reader is kept so every query but the name lookup is answered as
                // before.
                var rows = this.flow.Recording.Rows;
                // The process-id-by-name query for "Flow" is answered with the fixture's process
                // id, so a name alone resolves to it.
                this.flow.Recording.Rows = c => c.CommandText.StartsWith("SELECT BP1.PROCESS_ID FROM BUSINESS_PROCESS BP1") && Equals(c.Parameters["@ProcessName"].Value, "Flow") ? RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(this.flow.processId)) : rows(c);
                sdk.CreateJobAndProgress(Session, new Sdk.Processes.ProcessIdentity { Name = "Flow" }, null);
                // Both the fixture and the joined PROCESS_TYPE column now say case definition, so
                // CaseService accepts the same process.
                this.flow.processType = ProcessType.CaseDefinition;
                this.flow.Database.Joined["PROCESS_TYPE"] = (short)ProcessType.CaseDefinition;
                new Agility.Sdk.Services.CaseService().CreateCaseAndProgress(Session, new Sdk.Processes.ProcessIdentity { Name = "Flow" }, "C-1", null);
            });

            // One row for the job and one for the case's job.
            Assert.Equal(2, this.flow.Database["JOB"].Count);
            Assert.Equal("C-1", (string)Assert.Single(this.flow.Database["CASE_INSTANCE"])["CASE_REFERENCE"]);
        }

        [Fact]
        public void AJobSuspendedWithANoteNamingNoResourceListsItUnderTheDefaultFilter()
        {
            var listed = new List<string>();
            this.Run(sdk =>
            {
                var job = this.CreateJobs(1)[0];
                // The note names no resource, so its resource comes from the session.
                sdk.SuspendJob2(Session, new Sdk.Jobs.SuspendJobInfo { JobIdentity = job, JobNote = new Sdk.Jobs.JobNote { NoteText = "Waiting for the customer", NoteTypeId = "BFA2271830084C368E1DFB83418D464E" } });
                // A null filter and an empty filter must list the same note, each as User followed
                // by its text.
                listed.AddRange(sdk.GetJobNotes(Session, job, null).Select(n => n.Resource.Id + " " + n.NoteText));
                listed.AddRange(sdk.GetJobNotes(Session, job, new Sdk.Jobs.JobNoteFilter()).Select(n => n.Resource.Id + " " + n.NoteText));
            });

            Assert.Equal(JobStatus.Suspended, (JobStatus)Convert.ToInt16(Assert.Single(this.flow.Database["JOB"])["JOB_STATUS"]));
            // Two identical entries show both filters returned the one note with User as its
            // resource.
            Assert.Equal(new[] { User + " Waiting for the customer", User + " Waiting for the customer" }, listed);
        }

        [Fact]
        public void AJobCreatedWithNoDocumentsAndProgressedAnswersItsIdentity()
        {
            Sdk.Jobs.JobWithDocumentsProgressOutput output = null;
            // An initialization holding no documents is still enough to create and progress the
            // job.
            this.Run(sdk => output = sdk.CreateJobWithDocumentsAndProgress(Session, new Sdk.Processes.ProcessIdentity { Id = this.flow.processId, Version = 1 }, new Sdk.Jobs.JobWithDocumentsInitialization()));

            // The identity answered is that of the only JOB row.
            Assert.Equal(BinaryConverter.ConvertByteToString((byte[])Assert.Single(this.flow.Database["JOB"])["JOB_ID"]), output.JobIdentity.Id);
        }

        [Fact]
        public void ANumberIsAddedToAJobsNumericVariables()
        {
            this.Run(sdk =>
            {
                var jobs = this.CreateJobs(2);
                // AMOUNT, a Long holding 10, of the first job; a Double holding 1.25 of the second.
                foreach (var variable in new[] { Tuple.Create(jobs[0], VariableType.Long, "10"), Tuple.Create(jobs[1], VariableType.Double, "1.25") })
                {
                    // Each job gets one VARIABLE row keyed by its id as OWNER_ID, version 0,
                    // stored as text with its type code.
                    this.notes["VARIABLE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["OWNER_ID"] = BinaryConverter.ConvertStringToByte(variable.Item1.Id), ["VERSION"] = 0m, ["VAR_ID"] = "AMOUNT", ["VAR_TYPE"] = (short)variable.Item2, ["DYNAMIC"] = false, ["DISPLAY_NAME"] = "AMOUNT", ["VAR_VALUE"] = variable.Item3, ["IS_SECURE"] = false });
                }

                // A Long holding 10 plus 5 gives 15.
                sdk.AddToNumericVarValue(Session, new Sdk.Variables.VariableIdentity2 { Id = "AMOUNT", OwnerId = jobs[0].Id }, 5);
                // A Double holding 1.25 plus 2.5 gives 3.75.
                sdk.AddToNumericVarValue(Session, new Sdk.Variables.VariableIdentity2 { Id = "AMOUNT", OwnerId = jobs[1].Id }, 2.5);
            });

            // Read in the invariant culture so the Double compares as "3.75" whatever the
            // machine's culture.
            Assert.Equal(new[] { "15", "3.75" }, this.notes["VARIABLE"].Select(r => Convert.ToString(r["VAR_VALUE"], System.Globalization.CultureInfo.InvariantCulture)));
        }

        [Fact]
        public void AMapAwaitingReleaseIsReleasedAndItsLatestNameRead()
        {
            string name = null;
            // A random upper-case id, so it cannot clash with the fixture's process.
            var map = new Sdk.Processes.ProcessIdentity { Id = Guid.NewGuid().ToString("N").ToUpperInvariant(), Version = 1 };
            // Version 1 of "Claims" as 025 saves a map released with an on-release process: awaiting its release.
            this.maps = new JobLifecycleTests.Store("BUSINESS_PROCESS");
            // Assigned before Run, whose writer and reader route BUSINESS_PROCESS commands to this
            // store.
            this.maps["BUSINESS_PROCESS"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(map.Id), ["VERSION"] = 1m, ["PROCESS_NAME"] = "Claims", ["STATUS"] = (short)ProcessStatusType.Awaiting, ["SERVER_ID"] = DBNull.Value, ["VALID_FROM"] = DBNull.Value, ["VALID_TO"] = DBNull.Value });
            this.Run(sdk =>
            {
                var processes = new Agility.Sdk.Services.ProcessService();
                // Releasing should move the row's status from Awaiting to Released; the name is
                // then read from the same row.
                processes.ReleaseProcess(Session, map);
                name = processes.GetLatestProcessName(Session, new Sdk.Processes.ProcessIdentity { Id = map.Id });
            });

            Assert.Equal(ProcessStatusType.Released, (ProcessStatusType)Convert.ToInt16(Assert.Single(this.maps["BUSINESS_PROCESS"])["STATUS"]));
            Assert.Equal("Claims", name);
        }

        [Fact]
        public void AnActivitysStaticResourceAndANewSkinReachTheCoreAsGiven()
        {
            DalsaTix.Core.Model.Resources.ActivityResources resources = null;
            DalsaTix.Core.Model.Skins.Skin skin = null;
            var flow = new Sdk.Processes.ProcessIdentity { Id = this.flow.processId, Version = 1 };
            // Stubs capture the arguments the SDK hands on, and GetServerId answers a fixed id.
            using (new CoreServiceListener().Host<IServerService>("ServerService").On("GetServerId", a => "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975")
                .Host<IProcessService>("ProcessService").On("UpdateActivityResourcesForNode", a => resources = (DalsaTix.Core.Model.Resources.ActivityResources)a[2])
                .On("AddSkin", a => { skin = (DalsaTix.Core.Model.Skins.Skin)a[1]; return new DalsaTix.Core.Model.Skins.SkinIdentity { Id = "5A1B2C3D4E5F60718293A4B5C6D7E8F9" }; }))
            {
                var sdk = new Agility.Sdk.Services.ProcessService();
                // A single usable resource given as a static resource with an id and a name.
                var given = new Sdk.Resources.ActivityResources { UsableResources = new Sdk.Resources.ActivityResourceCollection { new Sdk.Resources.ActivityResource { StaticResource = new Sdk.Resources.ResourceIdentity { Id = User, Name = "administrator" } } } };
                // Node 2 of "Flow" version 1.
                sdk.UpdateActivityResources(Session, new Sdk.Activities.ProcessActivityIdentity { ProcessIdentity = flow, NodeId = 2 }, given);
                // A skin with only its process id and version set; its RAG thresholds are left at
                // their defaults.
                sdk.AddSkin(Session, new Sdk.Skins.Skin { ProcessId = flow.Id, ProcessVersion = 1 });
            }

            // The static resource's identity is the ACTIVITY_RESOURCE row's; the skin's RAG thresholds are zero.
            var resource = Assert.Single(resources.UsableResources);
            Assert.Equal(User + " administrator", resource.Id + " " + resource.Name);
            // The sum is zero only if neither threshold carries any days.
            Assert.Equal(0, skin.PropertyData.RAG.SLAStatus2Threshold.Days + skin.PropertyData.RAG.SLAStatus5Threshold.Days);
        }

        /// <summary>Creates the jobs through 007, answering their identities as the SDK's clients name them.</summary>
        private List<Sdk.Jobs.JobIdentity> CreateJobs(int count)
        {
            // Each CreateJob adds one JOB row through the core code.
            for (int i = 0; i < count; i++)
            {
                this.flow.CreateJob();
            }

            // Returns every JOB row, not just the new ones. So CreateJobs(1).Last() is the newest
            // job, and CreateJobs(0) lists the jobs already there.
            return this.flow.Database["JOB"].Select(r => new Sdk.Jobs.JobIdentity { Id = BinaryConverter.ConvertByteToString((byte[])r["JOB_ID"]) }).ToList();
        }

        [Fact]
        public void AJobIsStartedAtANamedNode()
        {
            Sdk.Jobs.JobIdentity job = null;
            // The activity is named "Review" as well as numbered; Run answers the node lookup for
            // "Review" with node 2.
            this.Run(sdk => job = sdk.CreateJobAndStartAt(Session, new Sdk.Processes.ProcessIdentity { Id = this.flow.processId, Version = 1 }, null, new Sdk.Activities.ProcessActivityIdentity { NodeId = 2, ActivityName = "Review" }));

            Assert.Equal(BinaryConverter.ConvertByteToString((byte[])Assert.Single(this.flow.Database["JOB"])["JOB_ID"]), job.Id);
            // The restart at node 2 is in the job's history, by the user who started the job there.
            Assert.Equal(new[] { "2 " + User }, this.flow.Database["JOB_HISTORY"].Where(h => Convert.ToInt16(h["PERFORMED"]) == (short)JobHistoryStatus.RestartAt).Select(h => h["NODE_ID"] + " " + BinaryConverter.ConvertByteToString((byte[])h["RESOURCE_ID"])));
        }

        [Fact]
        public void AJobRestartedWithEachRestartTypeOrStartedAtANodeGoesOnToItsEnd()
        {
            // Start, two ordinary activities (Review at 2, Approve at 3) and an end, linked in a
            // chain.
            this.flow.nodes = new Dictionary<short, NodeType> { { 1, NodeType.StartPoint }, { 2, NodeType.OrdinaryActivity }, { 3, NodeType.OrdinaryActivity }, { 4, NodeType.EndPoint } };
            this.flow.links = new List<Tuple<short, short>> { Tuple.Create((short)1, (short)2), Tuple.Create((short)2, (short)3), Tuple.Create((short)3, (short)4) };
            // Completes at most three live activities, stopping early once none is left, which is
            // enough to carry a job from any node to the end.
            Action toTheEnd = () => { for (int i = 0; i < 3 && this.flow.Database["LIVE_ACTIVITY"].Count > 0; i++) this.flow.CompleteActivity(); };
            var ended = new List<string>();
            this.Run(sdk =>
            {
                // Each job restarted once Review is done and Approve live: at Review through 002, from the beginning (node -1) through 007;
                // then at the start node: from the beginning through 002 (whose clients name a node) and 007, at it through 007.
                var restarts = Enum.GetValues(typeof(RestartType)).Cast<RestartType>().Select(t => Tuple.Create(t, (short)(t == RestartType.RestartFromBeginning ? -1 : 2), t != RestartType.RestartFromBeginning))
                    .Concat(new[] { Tuple.Create(RestartType.RestartFromBeginning, (short)1, true), Tuple.Create(RestartType.RestartFromBeginning, (short)1, false), Tuple.Create(RestartType.RestartAt, (short)1, false) });
                foreach (var restart in restarts)
                {
                    // The newest job, since CreateJobs returns all rows.
                    var job = this.CreateJobs(1).Last();
                    // Completing Review leaves Approve live before the restart.
                    this.flow.CompleteActivity();
                    if (restart.Item3)
                    {
                        // The SDK form takes the restart type as a short.
                        sdk.RestartJob(Session, new Sdk.Activities.JobActivityIdentity { JobId = job.Id, NodeId = restart.Item2 }, null, (short)restart.Item1, null);
                    }
                    else
                    {
                        // The core form takes an empty collection of activities.
                        new JobService().RestartJob(Session, new DalsaTix.Core.Model.Activities.JobActivityIdentity { JobId = job.Id, NodeId = restart.Item2 }, new DalsaTix.Core.Model.Activities.ProcessActivityIdentityCollection(), (short)restart.Item1);
                    }

                    toTheEnd();
                }

                // One more job started at Review, so the completed count is the enum's length plus
                // four.
                sdk.CreateJobAndStartAt(Session, new Sdk.Processes.ProcessIdentity { Id = this.flow.processId, Version = 1 }, null, new Sdk.Activities.ProcessActivityIdentity { NodeId = 2, ActivityName = "Review" });
                toTheEnd();
                // The first job is already completed, so restarting it must throw
                // RestartJobCompletedJob.
                ended.Add(Assert.ThrowsAny<Exception>(() => sdk.RestartJob(Session, new Sdk.Activities.JobActivityIdentity { JobId = this.CreateJobs(0)[0].Id, NodeId = 2 }, null, 0, null)).Message);
            });

            // Each restarted job, plus the one started at Review, reaches Completed.
            Assert.Equal(Enum.GetValues(typeof(RestartType)).Length + 4, this.flow.Database["JOB"].Count(r => Convert.ToInt16(r["JOB_STATUS"]) == (short)JobStatus.Completed));
            Assert.Contains(DalsaTix.Common.ErrorHandling.ErrorCode.RestartJobCompletedJob.ToString(), ended.Single());
        }

        [Fact]
        public void AJobRestartedFromTheBeginningNoLongerCountsItsEarlierHistoryAsDependencies()
        {
            int earlier = 0;
            this.flow.nodes = new Dictionary<short, NodeType> { { 1, NodeType.StartPoint }, { 2, NodeType.OrdinaryActivity }, { 3, NodeType.OrdinaryActivity }, { 4, NodeType.EndPoint } };
            this.flow.links = new List<Tuple<short, short>> { Tuple.Create((short)1, (short)2), Tuple.Create((short)2, (short)3), Tuple.Create((short)3, (short)4) };
            this.Run(sdk =>
            {
                var job = this.CreateJobs(1)[0];
                this.flow.CompleteActivity();
                // The history rows written before the restart; only these are checked below.
                earlier = this.flow.Database["JOB_HISTORY"].Count;
                new JobService().RestartJob(Session, new DalsaTix.Core.Model.Activities.JobActivityIdentity { JobId = job.Id, NodeId = -1 }, new DalsaTix.Core.Model.Activities.ProcessActivityIdentityCollection(), (short)RestartType.RestartFromBeginning);
            });

            // After a restart from the beginning, every earlier history row has DEPENDENCY_INCLUDE
            // set to 0.
            Assert.All(this.flow.Database["JOB_HISTORY"].Take(earlier), h => Assert.Equal(0, Convert.ToInt16(h["DEPENDENCY_INCLUDE"])));
        }

        [Fact]
        public void ACaseRestartedAtItsCurrentStageOrFromTheBeginningGoesOnToItsEnd()
        {
            this.flow.nodes = new Dictionary<short, NodeType> { { 1, NodeType.StartPoint }, { 2, NodeType.OrdinaryActivity }, { 3, NodeType.OrdinaryActivity }, { 4, NodeType.EndPoint } };
            this.flow.links = new List<Tuple<short, short>> { Tuple.Create((short)1, (short)2), Tuple.Create((short)2, (short)3), Tuple.Create((short)3, (short)4) };
            this.flow.processType = ProcessType.CaseDefinition;
            this.Run(sdk =>
            {
                // Each case restarted through 007 once Review is done and Approve live: at Approve, from the beginning (node -1).
                foreach (var restart in new[] { Tuple.Create(RestartType.RestartCurrentStage, (short)3), Tuple.Create(RestartType.RestartFromBeginning, (short)-1) })
                {
                    // Case references come out as "C-3" and "C--1" from the node numbers, so they
                    // differ.
                    var job = new JobService().CreateNewCase(Session, new DalsaTix.Core.Model.Processes.ProcessIdentity { Id = this.flow.processId, Version = 1 }, "C-" + restart.Item2, new DalsaTix.Core.Model.Processes.ProcessInitialization(), DataFormat.Default);
                    // Completes Review so that Approve is the case's current stage.
                    this.flow.CompleteActivity();
                    new JobService().RestartJob(Session, new DalsaTix.Core.Model.Activities.JobActivityIdentity { JobId = job.Id, NodeId = restart.Item2 }, new DalsaTix.Core.Model.Activities.ProcessActivityIdentityCollection(), (short)restart.Item1);
                    // Up to three completions carry the case from its restart point to the end.
                    for (int i = 0; i < 3 && this.flow.Database["LIVE_ACTIVITY"].Count > 0; i++) this.flow.CompleteActivity();
                }
            });

            // Both JOB rows are case jobs, and both reach Completed.
            Assert.Equal(new[] { (short)JobType.CaseJob, (short)JobType.CaseJob }, this.flow.Database["JOB"].Select(r => Convert.ToInt16(r["TYPE"])));
            Assert.Equal(new[] { (short)JobStatus.Completed, (short)JobStatus.Completed }, this.flow.Database["JOB"].Select(r => Convert.ToInt16(r["JOB_STATUS"])));
        }

        [Fact]
        public void ACaseRestartedWithATypeACaseDoesNotTakeIsRefusedLeftAsItWasAndRestartsAtItsCurrentStage()
        {
            this.flow.nodes = new Dictionary<short, NodeType> { { 1, NodeType.StartPoint }, { 2, NodeType.OrdinaryActivity }, { 3, NodeType.OrdinaryActivity }, { 4, NodeType.EndPoint } };
            this.flow.links = new List<Tuple<short, short>> { Tuple.Create((short)1, (short)2), Tuple.Create((short)2, (short)3), Tuple.Create((short)3, (short)4) };
            this.flow.processType = ProcessType.CaseDefinition;
            var refused = new List<string>();
            this.Run(sdk =>
            {
                // A case at Approve (its second stage) restarted at Approve with RestartCase and RestartAt, then at its current stage.
                var job = new JobService().CreateNewCase(Session, new DalsaTix.Core.Model.Processes.ProcessIdentity { Id = this.flow.processId, Version = 1 }, "C-9", new DalsaTix.Core.Model.Processes.ProcessInitialization(), DataFormat.Default);
                // Leaves Approve, node 3, as the live activity.
                this.flow.CompleteActivity();
                // Every restart targets node 3 and differs only in type.
                Action<RestartType> restart = t => new JobService().RestartJob(Session, new DalsaTix.Core.Model.Activities.JobActivityIdentity { JobId = job.Id, NodeId = 3 }, new DalsaTix.Core.Model.Activities.ProcessActivityIdentityCollection(), (short)t);
                foreach (var type in new[] { RestartType.RestartCase, RestartType.RestartAt })
                {
                    // Each entry is the exception's message, the job's status and the live node,
                    // showing a refused restart changes neither.
                    refused.Add(Record.Exception(() => restart(type))?.Message + " " + Convert.ToInt16(this.flow.Database["JOB"].Single()["JOB_STATUS"]) + " " + this.flow.Database["LIVE_ACTIVITY"].Single()["NODE_ID"]);
                }

                // The type a case accepts; the case then finishes from Approve.
                restart(RestartType.RestartCurrentStage);
                this.flow.CompleteActivity();
            });

            // Both refused types give the same message and the same unchanged status and node.
            Assert.Equal(new[] { "InvalidRestartType 0 3", "InvalidRestartType 0 3" }, refused);
            Assert.Equal((short)JobStatus.Completed, Convert.ToInt16(this.flow.Database["JOB"].Single()["JOB_STATUS"]));
        }

        [Fact]
        public void ASuspendedCaseRestartedWithATypeACaseDoesNotTakeIsRefusedStaysSuspendedAndResumedGoesOnToItsEnd()
        {
            this.flow.nodes = new Dictionary<short, NodeType> { { 1, NodeType.StartPoint }, { 2, NodeType.OrdinaryActivity }, { 3, NodeType.OrdinaryActivity }, { 4, NodeType.EndPoint } };
            this.flow.links = new List<Tuple<short, short>> { Tuple.Create((short)1, (short)2), Tuple.Create((short)2, (short)3), Tuple.Create((short)3, (short)4) };
            this.flow.processType = ProcessType.CaseDefinition;
            var refused = new List<string>();
            this.Run(sdk =>
            {
                // A case at Approve suspended as the web client suspends it, restarted with RestartCase through 007 and RestartAt through 002, then resumed.
                var job = new JobService().CreateNewCase(Session, new DalsaTix.Core.Model.Processes.ProcessIdentity { Id = this.flow.processId, Version = 1 }, "C-8", new DalsaTix.Core.Model.Processes.ProcessInitialization(), DataFormat.Default);
                this.flow.CompleteActivity();
                var jobs = new DalsaTix.Core.Model.Jobs.JobIdentityCollection { job };
                // Suspended the way the web client does it, through PerformActions.
                new JobService().PerformActions(Session, jobs, AccessType.SuspendAccess);
                // The job's status and its live activity's status, so a refused restart can be
                // shown to leave both as they were.
                Func<string> state = () => Convert.ToInt16(this.flow.Database["JOB"].Single()["JOB_STATUS"]) + " " + Convert.ToInt16(this.flow.Database["LIVE_ACTIVITY"].Single()["ACTIVITY_STATUS"]);
                // RestartCase through the core service.
                refused.Add(Record.Exception(() => new JobService().RestartJob(Session, new DalsaTix.Core.Model.Activities.JobActivityIdentity { JobId = job.Id, NodeId = 3 }, new DalsaTix.Core.Model.Activities.ProcessActivityIdentityCollection(), (short)RestartType.RestartCase))?.Message + " " + state());
                // RestartAt through the SDK.
                refused.Add(Record.Exception(() => sdk.RestartJob(Session, new Sdk.Activities.JobActivityIdentity { JobId = job.Id, NodeId = 3 }, null, (short)RestartType.RestartAt, null))?.Message + " " + state());
                // Resuming lets the remaining activity complete and the case end.
                new JobService().PerformActions(Session, jobs, AccessType.Resume);
                this.flow.CompleteActivity();
            });

            // The suspended state survives both refusals.
            Assert.Equal(new[] { "InvalidRestartType 3 3", "InvalidRestartType 3 3" }, refused);
            Assert.Equal((short)JobStatus.Completed, Convert.ToInt16(this.flow.Database["JOB"].Single()["JOB_STATUS"]));
        }

        /// <summary>
        /// Runs the action as <see cref="JobLifecycleTests.Run"/> does, every operation of 007's JobService answered by the
        /// service, JOB_NOTE rows kept.
        /// </summary>
        private void Run(Action<Agility.Sdk.Services.JobService> action)
        {
            // The fixture's Run sets up the recording database and listener. The handlers below
            // are replaced inside it so they layer over the fixture's own.
            this.flow.Run(() =>
            {
                // The fixture's handlers, kept as the fallback for every command not handled here.
                var rows = this.flow.Recording.Rows;
                var changed = this.flow.Recording.Changed;
                // Writes go to notes, then maps, then the fixture, in that order of precedence.
                this.flow.Recording.Changed = c => this.notes.TableOf(c) != null ? this.notes.Write(c) : this.maps.TableOf(c) != null ? this.maps.Write(c) : changed(c);
                // As the designer stores them: the activity's SLA thresholds (none), its node found by its name and type, the
                // released version's settings, the process's durations.
                this.flow.Recording.Rows = c => this.notes.TableOf(c) != null ? this.notes.Read(c) : this.maps.TableOf(c) != null ? this.maps.Read(c) : c.CommandText.StartsWith("SELECT SLA_STATUS2_THRES_IN_SECS") ? RecordingDatabase.Row(0, 0, 0, 0)
                    : c.CommandText.StartsWith("SELECT NODE_ID FROM BP_NODE WHERE") && c.CommandText.Contains("EMBEDDED_ITEM = @NodeName") ? (Equals(c.Parameters["@NodeName"].Value, "Review") ? RecordingDatabase.Row((short)2) : new System.Data.DataTable())
                    : c.CommandText.StartsWith("SELECT NODE_TYPE  FROM BP_NODE WHERE") ? RecordingDatabase.Row((short)this.flow.nodes[Convert.ToInt16(c.Parameters["@NodeId"].Value)])
                    : c.CommandText.StartsWith("SELECT TRANSACTIONAL, STRAIGHT_THROUGH, ARCHIVE_FINISHED_JOBS") && c.CommandText.Contains("VALID_FROM <= @ValidFromDate") ? RecordingDatabase.Row(false, false, false, (short)0, (short)1, DBNull.Value, false, false, false, false, false, (short)ProcessType.BusinessProcess, DBNull.Value, false, "Flow", (short)0)
                    : c.CommandText.Contains("DYNAMIC_BUDGET ,PROCESS_NAME") ? RecordingDatabase.Row(0, 0, 0, 0, 0, DBNull.Value, 0.0, DBNull.Value, "Flow", (short)ProcessType.BusinessProcess, new byte[16], 0.0, DBNull.Value, DBNull.Value) : rows(c);
                // A job's status read alone (017's IsJobInLiveDB) as SQL Server answers a scalar.
                this.flow.Recording.Scalar = c => this.flow.Database.TableOf(c) == "JOB" ? this.flow.Database.Read(c).Rows.Cast<System.Data.DataRow>().Select(r => r[0]).FirstOrDefault() : null;
                // The real core services, so the SDK calls reach the same code that writes the
                // recorded tables.
                this.flow.Listener.Host<IJobService>("JobService", new JobService()).Host<IProcessService>("ProcessService", new ProcessService());
                // Each test gets a new SDK JobService, which hands its calls on through the
                // listener.
                action(new Agility.Sdk.Services.JobService());
            });
        }
    }
}
