using System;
using System.Collections.Generic;
using System.Linq;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Interfaces.Services;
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
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30275";
        private const string User = "7DF43CCDF24611D2804B00104B71BD10";
        private const string Category = "5E3A2B1C0D9F48E7A6B5C4D3E2F10987";
        private readonly JobLifecycleTests flow = new JobLifecycleTests();
        private readonly JobLifecycleTests.Store sims = new JobLifecycleTests.Store("SIMULATION", "SIM_PROCESS", "SIM_PROCESS_WORKLOAD", "SIM_RESOURCE", "SIM_RESOURCE_SCHEDULE", "SIM_RESOURCE_DELEGATION", "SIM_DYN_RESOURCE", "SIM_SERVICE_STANDARD", "SIM_ACTIVATION_PROB", "SIM_INIT_NODE_WORKLOAD",
            "SIM_RESULTS_SUMMARY", "SIM_RESULTS_PROCESS_MAP", "SIM_RESULTS_ASSOCIATED_MAP", "SIM_RESULTS_RESOURCE_JOB", "SIM_RESULTS_RESOURCE", "SIM_RESULTS_RESOURCE_ACTIVITY", "SIM_RESULTS_ACTIVITY", "AW_RESOURCE", "NT_RESOURCE", "CATEGORY");

        public SimulationTests()
        {
            // The server's resource monitor as it is installed: idle after 30 minutes.
            DalsaTix.Core.Model.GlobalSettings.ServerSettings.MonitorSetting = new MonitorSettings { ResourceIdlePeriod = 2, ResourceIdleTime = 30, RaisePriorityTimeInHours = 1 };
            this.sims["CATEGORY"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["CATEGORY_ID"] = BinaryConverter.ConvertStringToByte(Category), ["NAME"] = "Simulations", ["DESCRIPTION"] = string.Empty });
            // The user who works the simulated jobs, a worker of the server.
            this.sims["AW_RESOURCE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(User), ["RESOURCE_TYPE"] = (short)ResourceType.Worker, ["SKILL_LEVEL_MAX"] = 10, ["SKILL_LEVEL_MIN"] = 0, ["SECURITY_LEVEL"] = 0, ["RESOURCE_NAME"] = "Ann", ["CHARGE_FIXED_RATE"] = 0.0, ["UNIT_CHARGE_RATE"] = 0.0, ["UNIT_TYPE"] = (short)0, ["SERVER_ID"] = new byte[16], ["MANAGERIAL_LEVEL"] = (short)0, ["LAST_MODIFIED_DATE"] = DateTime.Now });
            this.sims["NT_RESOURCE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(User), ["NT_NAME"] = @"DOMAIN\ann" });
        }

        public void Dispose() => this.flow.Dispose();

        [Fact]
        public void ASimulationOfAWorkloadRunsItsResultsCountTheJobsItCreatedItsCleanUpRemovesThemAndOneWithoutResourcesIsRefused()
        {
            var simulation = new Simulation { SimSummary = new SimSummary("Two jobs", string.Empty, Category, Guid.NewGuid().ToString("N").ToUpperInvariant()), Timeframe = new SimTimeframe { DurationInMins = 30 } };
            simulation.SimSummary.LastModifiedBy.Id = User;
            var map = new SimProcessMap { Identity = new ProcessIdentity { Id = this.flow.processId, Version = 1, Name = "Flow" } };
            map.ProcessWorkloads.Add(new SimProcessMapWorkload { ProcessIdentity = map.Identity, NoOfJobsToCreate = 2, NoOfOccurrences = 1 });
            simulation.Processes.Add(map);
            SimulationResults results = null;
            this.Run(() =>
            {
                var service = new SimulationService();
                service.SaveSimulation(Session, simulation);
                Assert.Contains("SimNoResources", Assert.ThrowsAny<Exception>(() => service.RunSimulation(Session, simulation.SimSummary.Identity, false)).Message);
                simulation.Resources.Add(new SimResource { Identity = new ResourceIdentity { Id = User }, Productivity = 100 });
                service.SaveSimulation(Session, simulation);
                service.RunSimulation(Session, simulation.SimSummary.Identity, true);
                results = service.GetSimulationResults(Session, simulation.SimSummary.Identity);
            });

            var process = Assert.Single(results.ProcessResults);
            Assert.Equal("Flow 2 2 2", process.Identity.Name + " " + process.JobsExpectedToCreate + " " + process.TotalJobsCreated + " " + results.Summary.NumberOfJobsCreated);
            // The run's clean-up removed the simulated jobs and their activities.
            Assert.Equal("0 0", this.flow.Database["JOB"].Count + " " + this.flow.Database["LIVE_ACTIVITY"].Count);
        }

        /// <summary>Runs the action on "Flow"'s store with the simulation's tables, and the core's simulation service at hand.</summary>
        private void Run(Action action)
        {
            using (new CoreServiceListener().Host<IServerService>("ServerService").On("GetMachineDetails", a => new Machine { Id = 1, Name = "M" })
                .Host<IJobService>("JobService").On("EvaluateAndProcessJob", a => { new JobService().EvaluateAndProcessJob((string)a[0], (DalsaTix.Core.Model.JobEvaluation.JobEvaluationInput)a[1]); return null; })
                .Host<ISimulationService>("SimulationService")
                .On("SimCreateNewJob", a => new SimulationService().SimCreateNewJob((string)a[0], (string)a[1], (double)a[2], (string)a[3], (string)a[4], (bool)a[5], (SimDelegationCollection)a[6], (DateTime)a[7], (long)a[8], (string)a[9]))
                .On("SimTakePendingActivity", a => new SimulationService().SimTakePendingActivity((string)a[0], (string)a[1], (short)a[2], (short)a[3], (string)a[4], (string)a[5], (DateTime)a[6]))
                .On("SimActivityComplete", a => { new SimulationService().SimActivityComplete((string)a[0], (string)a[1], (short)a[2], (short)a[3], (string)a[4], (string)a[5], (bool)a[6], (SimDelegationCollection)a[7], (DateTime)a[8], (long)a[9]); return null; })
                .On("SimGetRuntimeWorkqueue", a =>
                {
                    var activities = (JobActivitySummaryCollection)a[6];
                    new SimulationService().SimGetRuntimeWorkqueue((string)a[0], (string)a[1], (long)a[2], (string)a[3], (DateTime)a[4], (short)a[5], ref activities);
                    a[6] = activities;
                    return null;
                }))
            using (var recording = new RecordingDatabase())
            {
                this.flow.Database.Joined["PROCESS_TYPE"] = (short)DalsaTix.Core.Model.Enumerations.ProcessType.BusinessProcess;
                recording.Rows = c => this.sims.TableOf(c) != null ? this.sims.Read(c) : this.flow.Database.TableOf(c) != null ? this.flow.Database.Read(c) : this.flow.Answer(c);
                recording.Changed = c =>
                {
                    int changed = this.sims.TableOf(c) != null ? this.sims.Write(c) : this.flow.Database.TableOf(c) != null ? this.flow.Database.Write(c) : 1;
                    // A job's EXCEPTION_MAP, which no insert names, is the column's default: not an exception map's job.
                    this.flow.Database["JOB"].Where(r => !r.ContainsKey("EXCEPTION_MAP")).ToList().ForEach(r => r["EXCEPTION_MAP"] = 0);
                    return changed;
                };
                action();
            }
        }
    }
}
