/*
 * Runs a process's test plan through ProcessTestService against the Flow process that a
 * JobLifecycleTests instance sets up. That instance's database and answers serve the job tables,
 * while a second store holds the test-case tables and the designer's access token. Run hosts the
 * core's job and server services at a listener that forwards job calls to a real JobService. It
 * then routes each database command to the test store first, then to the flow's database, then to
 * the flow's own answers. The tests check which cases ran, what they reported, and which rows the
 * test tables and the JOB table hold afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// The test plan of <see cref="JobLifecycleTests"/>' "Flow" (start, activity "Review", end), through 007's
    /// ProcessTestService on 017 over the recording database: test cases saved as the designer saves them, kept in
    /// PROCESS_TEST as SQL Server keeps them, beside the jobs' JOB, LIVE_ACTIVITY and JOB_HISTORY rows.
    /// </summary>
    [Collection("Repositories")]
    public sealed class ProcessTestPlanTests : IDisposable
    {
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30275";
        private const string User = "7DF43CCDF24611D2804B00104B71BD10";
        /// <summary>
        /// Supplies the Flow process id, its database store and its fallback answers. Disposing it
        /// is this class's only cleanup.
        /// </summary>
        private readonly JobLifecycleTests flow = new JobLifecycleTests();
        private readonly JobLifecycleTests.Store tests = new JobLifecycleTests.Store("PROCESS_TEST", "PROCESS_TEST_SCRIPT", "PROCESS_TEST_ACTIVITY_CONFIGURATION", "PROCESS_TEST_CASE_RESULT", "ACCESS_TOKEN");

        public ProcessTestPlanTests()
        {
            // The designer's access to the map, as the process's access list holds it.
            this.tests["ACCESS_TOKEN"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["OWNER_ID"] = BinaryConverter.ConvertStringToByte(this.flow.processId), ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(User), ["ACCESS_TYPE"] = (short)AccessType.Map, ["PERMISSION_TYPE"] = (short)PermissionType.Allow, ["VERSION"] = 1.0m });
        }

        public void Dispose() => this.flow.Dispose();

        [Fact]
        public void ATestPlanOfTwoCasesRunsBothAndACaseNeverRunIsDeleted()
        {
            TestPlanOutputCollection results = null;
            this.Run(() =>
            {
                var service = new ProcessTestService();
                TestCaseIdentity[] cases = new[] { "Case 1", "Case 2", "Case 3" }.Select(name => service.SaveTestCase(Session, new TestCase { TestCaseIdentity = new TestCaseIdentity { Name = name }, ProcessIdentity = new ProcessIdentity { Id = this.flow.processId, Version = 1, Name = "Flow" } })).ToArray();
                // Case 3 is deleted before the plan runs, so it never executes and its
                // PROCESS_TEST row is gone.
                service.DeleteTestCase(Session, cases[2]);
                // With both flags false, the run neither stops at an error nor records results;
                // the other test turns both on.
                results = service.ExecuteTestPlan(Session, new ProcessIdentity { Id = this.flow.processId, Version = 1 }, false, false);
            });

            // Status and ErrorText are joined, so any error text would appear after the status and
            // fail the match.
            Assert.Equal(new[] { "Case 1 Passed", "Case 2 Passed" }, results.Select(r => r.TestCaseIdentity.Name + " " + r.TestCaseResult.Status + r.TestCaseResult.ErrorText));
            Assert.Equal(new[] { "Case 1", "Case 2" }, this.tests["PROCESS_TEST"].Select(r => (string)r["NAME"]));
            // Each remaining test case's id matches a JOB row's id, in the same order, so running
            // a case created a job under that case's id.
            Assert.Equal(this.tests["PROCESS_TEST"].Select(r => BinaryConverter.ConvertByteToString((byte[])r["TEST_CASE_ID"])), this.flow.Database["JOB"].Select(r => BinaryConverter.ConvertByteToString((byte[])r["JOB_ID"])));
        }

        /// <summary>A plan run that stops at an error and records its results runs both cases and records each.</summary>
        [Fact]
        public void ARecordedPlanThatStopsAtAnErrorRunsAndRecordsEachCase()
        {
            TestPlanOutputCollection results = null;
            this.Run(() =>
            {
                var service = new ProcessTestService();
                foreach (string name in new[] { "Case 1", "Case 2" })
                {
                    service.SaveTestCase(Session, new TestCase { TestCaseIdentity = new TestCaseIdentity { Name = name }, ProcessIdentity = new ProcessIdentity { Id = this.flow.processId, Version = 1, Name = "Flow" } });
                }

                results = service.ExecuteTestPlan(Session, new ProcessIdentity { Id = this.flow.processId, Version = 1 }, true, true);
            });

            Assert.Equal(new[] { "Case 1 Passed", "Case 2 Passed" }, results.Select(r => r.TestCaseIdentity.Name + " " + r.TestCaseResult.Status + r.TestCaseResult.ErrorText));
            // Recording is on here, which gives one PROCESS_TEST_CASE_RESULT row per case run.
            Assert.Equal(2, this.tests["PROCESS_TEST_CASE_RESULT"].Count);
        }

        /// <summary>Runs the action on "Flow"'s store with the test cases' tables, and the core's job service at hand (a test job is created and evaluated through it).</summary>
        private void Run(Action action)
        {
            // Job calls at the listener are unpacked by position and forwarded to a new
            // JobService. EvaluateAndProcessJob returns nothing, so its handler returns null.
            using (new CoreServiceListener().Host<IServerService>("ServerService").On("GetMachineDetails", a => new Machine { Id = 1, Name = "M" })
                .Host<IJobService>("JobService")
                .On("ValidateAndCreateJob", a => new JobService().ValidateAndCreateJob((CreateJobInput)a[0], (bool)a[1], (bool)a[2], (bool)a[3], (DataFormat)a[4]))
                .On("EvaluateJob", a => new JobService().EvaluateJob((string)a[0], (JobEvaluationInput)a[1], (bool)a[2], (bool)a[3]))
                .On("EvaluateAndProcessJob", a => { new JobService().EvaluateAndProcessJob((string)a[0], (JobEvaluationInput)a[1]); return null; }))
            using (var recording = new RecordingDatabase())
            {
                // Gives the flow's store BusinessProcess as its joined PROCESS_TYPE value.
                this.flow.Database.Joined["PROCESS_TYPE"] = (short)ProcessType.BusinessProcess;
                // Reads try the test store first, then the flow's database, and fall back to the
                // flow's Answer for anything else.
                recording.Rows = c => this.tests.TableOf(c) != null ? this.tests.Read(c) : this.flow.Database.TableOf(c) != null ? this.flow.Database.Read(c) : this.flow.Answer(c);
                recording.Changed = c => this.tests.TableOf(c) != null ? this.tests.Write(c) : this.flow.Database.TableOf(c) != null ? this.flow.Database.Write(c) : 1;
                // Scalar queries on the test tables return the first column of the first matching
                // row, or null when there is none. Every other scalar query returns null.
                recording.Scalar = c => this.tests.TableOf(c) != null ? this.tests.Read(c).Rows.Cast<DataRow>().Select(r => r[0]).FirstOrDefault() : null;
                action();
            }
        }
    }
}
