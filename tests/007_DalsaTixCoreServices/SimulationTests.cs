/*
 * Tests that save, run and read back simulations through the core SimulationService, over a
 * recording database whose reads and writes go to in-memory table stores. The constructor seeds
 * the simulation-side store with a category, two workers (the session's user "Ann" and a reader
 * "Bob") and their assignment to node 2 of the flow's process. Each test builds a Simulation,
 * drives the service inside Run, then asserts on the results and on the rows left in the stores.
 * Run hosts the core services the simulation calls and routes database commands: reads go to Read,
 * and writes go to whichever store holds the command's table. xUnit builds a fresh instance per
 * test, so the seeded rows and any changes to `flow` never carry over between tests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Simulation;
using DalsaTix.Core.Model.Simulation.Results;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// A simulation of <see cref="JobLifecycleTests"/>' "Flow" through 007's SimulationService on 017 over the recording
    /// database: saved as the designer saves it, run (the run calls the core's own simulation service) and its results read
    /// back, the SIM_ tables kept as SQL Server keeps them beside the jobs' rows.
    /// </summary>
    [Collection("Repositories")]
    public sealed class SimulationTests : IDisposable
    {
        /// <summary>
        /// Session id passed to every service call; like the other ids, it is 32 hex digits that
        /// BinaryConverter turns into the byte[] id columns.
        /// </summary>
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30275";
        /// <summary>
        /// Resource id of the session's user, seeded as the worker "Ann".
        /// </summary>
        private const string User = "7DF43CCDF24611D2804B00104B71BD10";
        /// <summary>
        /// Resource id of the second worker, seeded as "Bob".
        /// </summary>
        private const string Reader = "5B0B5B0B5B0B4B0B8B0B5B0B5B0B5B0B";
        /// <summary>
        /// Category id seeded into CATEGORY and given to every saved simulation's summary.
        /// </summary>
        private const string Category = "5E3A2B1C0D9F48E7A6B5C4D3E2F10987";
        /// <summary>
        /// Supplies the process id, its nodes and links, the job-side store (`flow.Database`),
        /// CreateJob and the fallback Answer for unrecognised queries; it is the only member
        /// Dispose releases.
        /// </summary>
        private readonly JobLifecycleTests flow = new JobLifecycleTests();
        /// <summary>
        /// Store of the simulation tables plus the resource, category and activity-assignment
        /// tables; Run checks it before the flow's store for both reads and writes, so these tables
        /// are always answered from here.
        /// </summary>
        private readonly JobLifecycleTests.Store sims = new JobLifecycleTests.Store("SIMULATION", "SIM_PROCESS", "SIM_PROCESS_WORKLOAD", "SIM_RESOURCE", "SIM_RESOURCE_SCHEDULE", "SIM_RESOURCE_DELEGATION", "SIM_DYN_RESOURCE", "SIM_SERVICE_STANDARD", "SIM_ACTIVATION_PROB", "SIM_INIT_NODE_WORKLOAD",
            "SIM_RESULTS_SUMMARY", "SIM_RESULTS_PROCESS_MAP", "SIM_RESULTS_ASSOCIATED_MAP", "SIM_RESULTS_RESOURCE_JOB", "SIM_RESULTS_RESOURCE", "SIM_RESULTS_RESOURCE_ACTIVITY", "SIM_RESULTS_ACTIVITY", "AW_RESOURCE", "NT_RESOURCE", "CATEGORY", "ACTIVITY_RESOURCE", "LIVE_ACTIVITY_RESOURCE");

        /// <summary>
        /// Runs once per test, so every test starts from exactly these seeded rows.
        /// </summary>
        public SimulationTests()
        {
            // The server's resource monitor as it is installed: idle after 30 minutes.
            DalsaTix.Core.Model.GlobalSettings.ServerSettings.MonitorSetting = new MonitorSettings { ResourceIdlePeriod = 2, ResourceIdleTime = 30, RaisePriorityTimeInHours = 1 };
            // The category row the saved simulations point at; it has no LAST_MODIFIED_DATE until
            // a test adds one.
            this.sims["CATEGORY"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["CATEGORY_ID"] = BinaryConverter.ConvertStringToByte(Category), ["NAME"] = "Simulations", ["DESCRIPTION"] = string.Empty });
            // The users who work the simulated jobs (the session's, and a reader), workers of the server to whom "Review" is
            // assigned, as the designer assigns it.
            foreach (var user in new[] { Tuple.Create(User, "Ann"), Tuple.Create(Reader, "Bob") })
            {
                // One byte[] id is shared by the user's three rows, so they all hold the same
                // resource id.
                byte[] id = BinaryConverter.ConvertStringToByte(user.Item1);
                // Both users are seeded as workers, each given a zeroed 16-byte SERVER_ID.
                this.sims["AW_RESOURCE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["RESOURCE_ID"] = id, ["RESOURCE_TYPE"] = (short)ResourceType.Worker, ["SKILL_LEVEL_MAX"] = 10, ["SKILL_LEVEL_MIN"] = 0, ["SECURITY_LEVEL"] = 0, ["RESOURCE_NAME"] = user.Item2, ["CHARGE_FIXED_RATE"] = 0.0, ["UNIT_CHARGE_RATE"] = 0.0, ["UNIT_TYPE"] = (short)0, ["SERVER_ID"] = new byte[16], ["MANAGERIAL_LEVEL"] = (short)0, ["LAST_MODIFIED_DATE"] = DateTime.Now });
                this.sims["NT_RESOURCE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["RESOURCE_ID"] = id, ["NT_NAME"] = @"DOMAIN\" + user.Item2 });
                // Assigns the user to node 2 ("Review") of version 1 of the flow's process; the
                // theory test copies these rows to node 3.
                this.sims["ACTIVITY_RESOURCE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(this.flow.processId), ["VERSION"] = 1.0, ["NODE_ID"] = (short)2, ["USABLE_REQUIRED"] = "U", ["RESOURCE_ID"] = id, ["SEQ_ASSIGN_ORDER"] = (short)0, ["EXCLUDED"] = (short)0, ["SERVER_ID"] = new byte[16] });
            }
        }

        /// <summary>
        /// Only `flow` needs disposing; `sims` is discarded with the instance.
        /// </summary>
        public void Dispose() => this.flow.Dispose();

        [Fact]
        public void ASimulationOfAWorkloadRunsItsResultsCountTheJobsItCreatedItsCleanUpRemovesThemAndOneWithoutResourcesIsRefused()
        {
            // Each test uses a new id (uppercase hex, no dashes), so saved simulations never
            // collide; the 30-minute timeframe bounds the run.
            var simulation = new Simulation { SimSummary = new SimSummary("Two jobs", string.Empty, Category, Guid.NewGuid().ToString("N").ToUpperInvariant()), Timeframe = new SimTimeframe { DurationInMins = 30 } };
            simulation.SimSummary.LastModifiedBy.Id = User;
            var map = new SimProcessMap { Identity = new ProcessIdentity { Id = this.flow.processId, Version = 1, Name = "Flow" } };
            // One occurrence that creates two jobs, which is what the assertion's "2 2 2" expects.
            map.ProcessWorkloads.Add(new SimProcessMapWorkload { ProcessIdentity = map.Identity, NoOfJobsToCreate = 2, NoOfOccurrences = 1 });
            simulation.Processes.Add(map);
            SimulationResults results = null;
            this.Run(() =>
            {
                var service = new SimulationService();
                service.SaveSimulation(Session, simulation);
                // The first save has no resources, so the run must fail with a message naming
                // SimNoResources; the test checks only the message, not the exception type.
                Assert.Contains("SimNoResources", Assert.ThrowsAny<Exception>(() => service.RunSimulation(Session, simulation.SimSummary.Identity, false)).Message);
                simulation.Resources.Add(new SimResource { Identity = new ResourceIdentity { Id = User }, Productivity = 100 });
                // The run takes only the simulation's identity, so the added resource must be
                // saved again before the second run can use it.
                service.SaveSimulation(Session, simulation);
                // `true` asks for clean-up, which is why JOB and LIVE_ACTIVITY are expected to be
                // empty afterwards.
                service.RunSimulation(Session, simulation.SimSummary.Identity, true);
                results = service.GetSimulationResults(Session, simulation.SimSummary.Identity);
            });

            var process = Assert.Single(results.ProcessResults);
            // Joining the values into one string lets a single assertion report every mismatch at
            // once: process name, expected jobs, jobs created per process and in the summary.
            Assert.Equal("Flow 2 2 2", process.Identity.Name + " " + process.JobsExpectedToCreate + " " + process.TotalJobsCreated + " " + results.Summary.NumberOfJobsCreated);
            // The run's clean-up removed the simulated jobs and their activities.
            Assert.Equal("0 0", this.flow.Database["JOB"].Count + " " + this.flow.Database["LIVE_ACTIVITY"].Count);
        }

        [Fact]
        public void ASimulationsResourceCompletesItsJobsAloneItsResultsCountThemAndItsCleanUpLeavesOnlyTheOrdinaryJobBeside()
        {
            var simulation = new Simulation { SimSummary = new SimSummary("Four jobs", string.Empty, Category, Guid.NewGuid().ToString("N").ToUpperInvariant()), Timeframe = new SimTimeframe { DurationInMins = 120 } };
            simulation.SimSummary.LastModifiedBy.Id = User;
            var map = new SimProcessMap { Identity = new ProcessIdentity { Id = this.flow.processId, Version = 1, Name = "Flow" } };
            map.ProcessWorkloads.Add(new SimProcessMapWorkload { ProcessIdentity = map.Identity, NoOfJobsToCreate = 4, NoOfOccurrences = 1 });
            simulation.Processes.Add(map);
            // Bob is the only simulated resource; Ann stays assigned to "Review" but is left out
            // of the simulation.
            simulation.Resources.Add(new SimResource { Identity = new ResourceIdentity { Id = Reader }, Productivity = 80 });
            SimulationResults results = null;
            this.Run(() =>
            {
                // This job is created before the run, so the clean-up must tell it apart from the
                // simulation's jobs and leave its rows in place.
                this.flow.CreateJob(); // an ordinary job of "Flow", its "Review" theirs too
                var service = new SimulationService();
                service.SaveSimulation(Session, simulation);
                service.RunSimulation(Session, simulation.SimSummary.Identity, true);
                results = service.GetSimulationResults(Session, simulation.SimSummary.Identity);
            });

            // "Review" takes Bob 38 minutes (30 at 80 %), not the session's resource: he completes three jobs in the two hours and
            // holds the fourth's "Review" at the end.
            var process = Assert.Single(results.ProcessResults);
            // Worked numbers: 30 minutes at 80 % is 37.5 minutes per job, so three jobs finish at
            // 112.5 minutes, within 120, and a fourth would end at 150; that gives 4 created and 3
            // completed.
            Assert.Equal("4 3 4 3", results.Summary.NumberOfJobsCreated + " " + results.Summary.NumberOfJobsCompleted + " " + process.TotalJobsCreated + " " + process.TotalJobsCompleted);
            // One activity result and one resource result are expected, both with three
            // completions.
            Assert.Equal("Review 3, Bob 3", string.Join(" ", results.ActivityResults.Select(a => a.Identity.ActivityName + " " + a.NumberOfTimesPerformed)) + ", " + string.Join(" ", results.ResourceResults.Select(r => r.Identity.Name + " " + r.TotalActivitiesPerformed)));
            // The clean-up leaves only the ordinary job's rows, as they were: active at "Review" (Ann's and Bob's), no history.
            Assert.Equal($"{(short)JobStatus.Active} 2 0 2", Convert.ToInt16(Assert.Single(this.flow.Database["JOB"])["JOB_STATUS"]) + " " + Convert.ToInt16(Assert.Single(this.flow.Database["LIVE_ACTIVITY"])["NODE_ID"]) + " " + this.flow.Database["JOB_HISTORY"].Count + " " + this.sims["LIVE_ACTIVITY_RESOURCE"].Count);
        }

        /// <summary>
        /// Runs once without clean-up and once with it, so the same results can be checked against
        /// both the kept rows and the emptied tables.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ASimulationOfTwoResourcesAndTwoTimedActivitiesCompletesItsJobsAndCountsThemPerNodeAndResource(bool cleanUp)
        {
            // "Pair": "Review" (30 minutes) then "Approve" (20 minutes), each Ann's and Bob's; Ann works at 100 %, Bob at 80 %.
            this.flow.nodes = new Dictionary<short, NodeType> { { 1, NodeType.StartPoint }, { 2, NodeType.OrdinaryActivity }, { 3, NodeType.OrdinaryActivity }, { 4, NodeType.EndPoint } };
            // A straight chain, start → Review → Approve → end, so each job performs both
            // activities once.
            this.flow.links = new List<Tuple<short, short>> { Tuple.Create((short)1, (short)2), Tuple.Create((short)2, (short)3), Tuple.Create((short)3, (short)4) };
            // Copies both users' node-2 assignments to node 3 so "Approve" has the same resources;
            // ToList materialises the copies before AddRange, since otherwise the list would be
            // enumerated while it is being extended.
            this.sims["ACTIVITY_RESOURCE"].AddRange(this.sims["ACTIVITY_RESOURCE"].Select(r => new Dictionary<string, object>(r, StringComparer.OrdinalIgnoreCase) { ["NODE_ID"] = (short)3 }).ToList());
            var simulation = new Simulation { SimSummary = new SimSummary("Pair", string.Empty, Category, Guid.NewGuid().ToString("N").ToUpperInvariant()), Timeframe = new SimTimeframe { DurationInMins = 120 } };
            simulation.SimSummary.LastModifiedBy.Id = User;
            var map = new SimProcessMap { Identity = new ProcessIdentity { Id = this.flow.processId, Version = 1, Name = "Pair" } };
            map.ProcessWorkloads.Add(new SimProcessMapWorkload { ProcessIdentity = map.Identity, NoOfJobsToCreate = 4, NoOfOccurrences = 1 });
            simulation.Processes.Add(map);
            // Ann at 100 % and Bob at 80 % share both activities, so the resource totals split
            // unevenly.
            simulation.Resources.Add(new SimResource { Identity = new ResourceIdentity { Id = User }, Productivity = 100 });
            simulation.Resources.Add(new SimResource { Identity = new ResourceIdentity { Id = Reader }, Productivity = 80 });
            SimulationResults results = null;
            this.Run(() =>
            {
                var service = new SimulationService();
                service.SaveSimulation(Session, simulation);
                // Passing the theory's flag decides whether the job rows are checked as kept or as
                // removed.
                service.RunSimulation(Session, simulation.SimSummary.Identity, cleanUp);
                results = service.GetSimulationResults(Session, simulation.SimSummary.Identity);
            });

            Assert.Equal("4 4", results.Summary.NumberOfJobsCreated + " " + results.Summary.NumberOfJobsCompleted);
            // Four jobs times two activities is eight performances; Ann's 5 plus Bob's 3 accounts
            // for all of them.
            Assert.Equal("Approve 4 Review 4, Ann 5 Bob 3", string.Join(" ", results.ActivityResults.Select(a => a.Identity.ActivityName + " " + a.NumberOfTimesPerformed)) + ", " + string.Join(" ", results.ResourceResults.Select(r => r.Identity.Name + " " + r.TotalActivitiesPerformed)));
            // Without clean-up, all four jobs remain, none has a live activity since all
            // completed, and there are 12 history rows (three per job); with clean-up, every table
            // is empty.
            Assert.Equal(cleanUp ? "0 0 0 0" : "4 0 12 0", this.flow.Database["JOB"].Count + " " + this.flow.Database["LIVE_ACTIVITY"].Count + " " + this.flow.Database["JOB_HISTORY"].Count + " " + this.sims["LIVE_ACTIVITY_RESOURCE"].Count);
        }

        [Fact]
        public void ASimulationsWorkQueueListsOnlyItsJobsActivityAndTheUsersOwnNoSimulatedJobs()
        {
            // No simulation is saved under this id; it only tags the simulated job and scopes the
            // simulation's work-queue query.
            string simulationId = Guid.NewGuid().ToString("N").ToUpperInvariant();
            var simulated = new JobActivitySummaryCollection();
            JobActivitySummaryCollection own = null;
            string ordinary = null, inSimulation = null;
            // An ordinary job and one of the simulation, each pending at "Review" for Ann (the session's resource) and Bob.
            this.Run(() =>
            {
                // The ordinary job comes from JobService, so it is not tagged with the simulation
                // id.
                ordinary = new JobService().CreateJob(Session, new ProcessIdentity { Id = this.flow.processId, Version = 1 }, new ProcessInitialization(), DataFormat.Default).Id;
                inSimulation = new SimulationService().SimCreateNewJob(Session, this.flow.processId, 1, User, simulationId, false, new SimDelegationCollection(), DateTime.Now, 0, this.flow.processId).Id;
                // The result is written into `simulated` by reference.
                new SimulationService().SimGetRuntimeWorkqueue(Session, User, 10, simulationId, DateTime.Now, 0, ref simulated);
                // The user's ordinary work queue, limited to 10 activities, from ActivityService.
                own = new ActivityService().GetWorkQueue(Session, new JobActivityFilter { MaxActivitiesCount = 10 }).JobActivitySummaryCollection;
            });

            // Each queue must hold exactly one job: the simulation's queue only the simulated job,
            // and the ordinary queue only the ordinary one.
            Assert.Equal(inSimulation + ", " + ordinary, Assert.Single(simulated).JobId + ", " + Assert.Single(own).JobId);
        }

        /// <summary>
        /// A simulation's initial workload at "Review" (node 2) of a map that does not exist, made as 025 SimulationHelper makes
        /// it: refused as the map's details are read, and no job is made.
        /// </summary>
        [Fact]
        public void AnInitialWorkloadOfAnUnknownMapIsRefused()
        {
            // Captured inside Run and asserted after it, once the listeners and the database hook
            // are disposed.
            Exception unknown = null;
            this.Run(() =>
            {
                string job = null;
                // Both the process id and the simulation id are new random ids, so no map exists
                // for them; the job id is written back by reference.
                unknown = Assert.ThrowsAny<Exception>(() => new SimulationService().SimCreateInitialNodeWorkload(Session, Guid.NewGuid().ToString("N").ToUpperInvariant(), 1, 2, Guid.NewGuid().ToString("N").ToUpperInvariant(), new SimDelegationCollection(), DateTime.Now, ref job));
            });

            // The message must be exactly ProcessNotFound, and the JOB table must still be empty.
            Assert.Equal("ProcessNotFound 0", unknown.Message + " " + this.flow.Database["JOB"].Count);
        }

        /// <summary>
        /// A simulation whose only work is an initial workload of two items pending at "Review" (node 2), saved, run and read
        /// through 002 as its clients call it: its two jobs wait at that node for Ann, who takes and completes each, and the
        /// results count them.
        /// </summary>
        [Fact]
        public void AnInitialWorkloadOfTwoItemsAtANodeRunsToItsResults()
        {
            // These are the SDK's model types, written out in full because the file's usings
            // import core simulation types with the same names.
            var simulation = new Agility.Sdk.Model.Simulation.Simulation { Timeframe = { DurationInMins = 120 } };
            simulation.SimulationSummary.Identity = new Agility.Sdk.Model.Simulation.SimulationIdentity { Id = Guid.NewGuid().ToString("N").ToUpperInvariant(), Name = "Two at Review" };
            simulation.SimulationSummary.Category.Id = Category;
            simulation.SimulationSummary.LastModifiedBy.Id = User;
            simulation.Processes.Add(new Agility.Sdk.Model.Simulation.SimulationProcess { Identity = new Agility.Sdk.Model.Processes.ProcessIdentity { Id = this.flow.processId, Version = 1, Name = "Flow" } });
            // Two items pending at node 2 of version 1 of the flow's process; the simulation has
            // no process workload beyond this.
            simulation.InitWorkloads.Add(new Agility.Sdk.Model.Simulation.SimulationInitWorkload { Node = { ProcessId = this.flow.processId, Version = 1, NodeId = 2 }, NoPending = 2 });
            simulation.Resources.Add(new Agility.Sdk.Model.Simulation.SimulationResource { Identity = new Agility.Sdk.Model.Resources.ResourceIdentity { Id = User }, Productivity = 100 });
            Agility.Sdk.Model.Simulation.Results.SimulationResults results = null;
            this.Run(() =>
            {
                var service = new Agility.Sdk.Services.SimulationService();
                service.SaveSimulation(Session, simulation);
                // `false` skips clean-up, so the job and history rows are still there to assert
                // on.
                service.RunSimulation(Session, simulation.SimulationSummary.Identity, false);
                results = service.GetSimulationResults(Session, simulation.SimulationSummary.Identity);
            });

            // The expected text is: created and completed counts, activity performances, resource
            // totals, each JOB row's JOB_STATUS, the LIVE_ACTIVITY count, then each JOB_HISTORY
            // row's NODE_ID in store order.
            Assert.Equal("2 2, Review 2, Ann 2, 1 1, 0 2 -1 2 -1", results.Summary.NumberOfJobsCreated + " " + results.Summary.NumberOfJobsCompleted + ", " + string.Join(" ", results.ActivityResults.Select(a => a.Identity.ActivityName + " " + a.NumberOfTimesPerformed)) + ", " + string.Join(" ", results.ResourceResults.Select(r => r.Identity.Name + " " + r.TotalActivitiesPerformed))
                + ", " + string.Join(" ", this.flow.Database["JOB"].Select(r => Convert.ToInt16(r["JOB_STATUS"]))) + ", " + this.flow.Database["LIVE_ACTIVITY"].Count + " " + string.Join(" ", this.flow.Database["JOB_HISTORY"].Select(r => Convert.ToInt16(r["NODE_ID"]))));
        }

        /// <summary>A simulation whose only map has since been deleted is read back without it.</summary>
        [Fact]
        public void ASimulationWhoseOnlyMapWasDeletedIsReadWithoutIt()
        {
            // The map's process id differs from the flow's process id, so nothing matches it when
            // the simulation is read back.
            var simulation = new Simulation { SimSummary = new SimSummary("Gone", string.Empty, Category, Guid.NewGuid().ToString("N").ToUpperInvariant()), Timeframe = new SimTimeframe { DurationInMins = 30 } };
            simulation.SimSummary.LastModifiedBy.Id = User;
            simulation.Processes.Add(new SimProcessMap { Identity = new ProcessIdentity { Id = "D0E1F2A3B4C5D6E7F8091A2B3C4D5E6F", Version = 1, Name = "Gone" } });
            // The seeded category row had no LAST_MODIFIED_DATE; this gives it one before the
            // simulation is saved and read.
            this.sims["CATEGORY"][0]["LAST_MODIFIED_DATE"] = DateTime.Now;
            Simulation read = null;
            this.Run(() =>
            {
                var service = new SimulationService();
                service.SaveSimulation(Session, simulation);
                read = service.GetSimulation(Session, simulation.SimSummary.Identity);
            });

            // Only the map is dropped; the read itself must succeed.
            Assert.Empty(read.Processes);
        }

        /// <summary>Runs the action on "Flow"'s store with the simulation's tables, and the core's simulation service at hand.</summary>
        private void Run(Action action)
        {
            // Hosts the core services the simulation calls: a fake GetMachineDetails that returns
            // machine 1 named "M", EvaluateAndProcessJob forwarded to a real JobService, and real
            // simulation and process services; all are torn down after the action.
            using (new CoreServiceListener().Host<IServerService>("ServerService").On("GetMachineDetails", a => new Machine { Id = 1, Name = "M" })
                .Host<IJobService>("JobService").On("EvaluateAndProcessJob", a => { new JobService().EvaluateAndProcessJob((string)a[0], (DalsaTix.Core.Model.JobEvaluation.JobEvaluationInput)a[1]); return null; })
                .Host<ISimulationService>("SimulationService", new SimulationService()).Host<IProcessService>("ProcessService", new ProcessService()))
            using (var recording = new RecordingDatabase())
            {
                // Makes the flow's store answer joined reads of PROCESS_TYPE as a business
                // process.
                this.flow.Database.Joined["PROCESS_TYPE"] = (short)DalsaTix.Core.Model.Enumerations.ProcessType.BusinessProcess;
                // Every read of the recording database goes through Read below.
                recording.Rows = this.Read;
                recording.Changed = c =>
                {
                    // A write goes to the simulation store if it names one of that store's tables,
                    // otherwise to the flow's store; any other command is reported as one changed
                    // row.
                    int changed = this.sims.TableOf(c) != null ? this.sims.Write(c) : this.flow.Database.TableOf(c) != null ? this.flow.Database.Write(c) : 1;
                    // A job's EXCEPTION_MAP, which no insert names, is the column's default: not an exception map's job.
                    this.flow.Database["JOB"].Where(r => !r.ContainsKey("EXCEPTION_MAP")).ToList().ForEach(r => r["EXCEPTION_MAP"] = 0);
                    // Returns the changed-row count only after the EXCEPTION_MAP default has been
                    // filled in, so later reads of JOB always find that column.
                    return changed;
                };
                // Runs inside both using blocks, so the hosted services and the database hook
                // exist only while the action runs.
                action();
            }
        }

        /// <summary>
        /// The stores' rows; a work queue's query (and a take's look-up of who holds the activity) over the live activities, their
        /// LIVE_ACTIVITY_RESOURCE rows, their jobs and the resources; the server's
        /// work queue limit; "Review" (and "Approve") as the designer leaves it for its resource (not one to allocate: RUNTIME_SETTINGS
        /// MobileFriendly), 30 minutes' work ("Approve" 20).
        /// </summary>
        private DataTable Read(DbCommand command)
        {
            // Work-queue queries and the look-up of an activity's holder are recognised by
            // fragments of their SQL text and answered from a join of both stores.
            if (command.CommandText.Contains("LIVE_ACTIVITY_RESOURCE.RESOURCE_ID IN") || command.CommandText.Contains("FROM LIVE_ACTIVITY, AW_RESOURCE"))
            {
                // Built anew on every such query from the current rows, so it sees every write
                // made so far.
                var joined = new JobLifecycleTests.Store("LIVE_ACTIVITY", "LIVE_ACTIVITY_RESOURCE", "JOB", "AW_RESOURCE", "LIVE_WORK_QUEUE_DEFINITION", "MACHINE_NAMES", "CASE_INSTANCE");
                joined["LIVE_ACTIVITY"].AddRange(this.flow.Database["LIVE_ACTIVITY"]);
                joined["JOB"].AddRange(this.flow.Database["JOB"]);
                joined["LIVE_ACTIVITY_RESOURCE"].AddRange(this.sims["LIVE_ACTIVITY_RESOURCE"]);
                joined["AW_RESOURCE"].AddRange(this.sims["AW_RESOURCE"]);
                joined.Joined["PENDING_TIME,GETDATE())"] = 0; // DATEDIFF(SECOND, LIVE_ACTIVITY.PENDING_TIME, GETDATE()) of an activity just pending
                // The joined store answers the query over live activities, jobs,
                // LIVE_ACTIVITY_RESOURCE and AW_RESOURCE rows together.
                return joined.Read(command);
            }

            // Tried in order: the simulation store, the flow's store, a fixed row for the server's
            // work-queue limits, the process look-up by name (only "Flow" returns the flow's id
            // and version 1.0, otherwise an empty table), and the activity delay (1200 s, or 20
            // minutes, for node 3 and 1800 s, or 30 minutes, for any other node); anything else
            // falls to `flow.Answer`.
            DataTable rows = this.sims.TableOf(command) != null ? this.sims.Read(command) : this.flow.Database.TableOf(command) != null ? this.flow.Database.Read(command)
                : command.CommandText.Contains("MAX_ACTIVITY_ROWS_TO_RETRIEVE FROM SERVER_DATA") ? RecordingDatabase.Row(new byte[16], (short)0, (short)0, (short)24, (short)48, (short)100)
                : command.CommandText.StartsWith("SELECT PROCESS_ID, VERSION FROM BUSINESS_PROCESS WHERE PROCESS_NAME") ? ((string)command.Parameters["@ProcessName"].Value == "Flow" ? RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(this.flow.processId), 1.0) : new DataTable())
                : command.CommandText.StartsWith("SELECT DELAY_TIME_IN_SECONDS") ? RecordingDatabase.Row(0, Convert.ToInt16(command.Parameters["@NodeId"].Value) == 3 ? 1200 : 1800) : this.flow.Answer(command);
            // The match is case-sensitive on "Select", and the answer is expected to hold at least
            // one row with a column at index 29.
            if (command.CommandText.StartsWith("Select ACTIVITY_NAME,ACTIVITY_TYPE"))
            {
                // Overwrites that column of the first row with the MobileFriendly runtime setting.
                rows.Rows[0][29] = (short)ActivityRuntimeSetting.MobileFriendly;
            }

            return rows;
        }
    }
}
