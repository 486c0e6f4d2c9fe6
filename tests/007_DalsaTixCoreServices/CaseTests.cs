using System;
using System.Linq;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// Cases through 007's own job and case operations on the 017 repositories over the recording database: the process
    /// and the JOB, LIVE_ACTIVITY and JOB_HISTORY rows of <see cref="JobLifecycleTests"/>, beside them the CASE_INSTANCE
    /// rows kept as SQL Server keeps them; the process is a case process (BUSINESS_PROCESS.PROCESS_TYPE CaseDefinition)
    /// while a case is created, an ordinary one while a job is started in it.
    /// </summary>
    [Collection("Repositories")]
    public sealed class CaseTests : IDisposable
    {
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30275";
        private readonly JobLifecycleTests flow = new JobLifecycleTests();
        private readonly JobLifecycleTests.Store cases = new JobLifecycleTests.Store("CASE_INSTANCE");
        private ProcessType type = ProcessType.CaseDefinition;

        public void Dispose() => this.flow.Dispose();

        [Fact]
        public void EachJobACaseStartsReachesItsFirstActivity()
        {
            Func<ProcessIdentity> process = () => new ProcessIdentity { Id = "5A5B5C5D5E5F60616263646566676880", Version = 1 };
            this.Run(() =>
            {
                var service = new JobService();
                string caseId = service.CreateNewCase(Session, process(), "C-1", new ProcessInitialization(), DataFormat.Default).Id;
                service.CreateCaseWithDocuments(Session, process(), "C-2", new ProcessWithDocumentsInitialization());
                this.type = ProcessType.BusinessProcess;
                service.CreateJobInCase(Session, process(), new CaseIdentity { CaseId = caseId }, new ProcessInitialization(), DataFormat.Default);
            });

            // The case jobs and the job in the case: each Active, with its live activity at its first activity (node 2).
            var jobs = this.flow.Database["JOB"];
            Assert.Equal(3, jobs.Count);
            Assert.All(jobs, job => Assert.Equal(JobStatus.Active, (JobStatus)Convert.ToInt16(job["JOB_STATUS"])));
            Assert.Equal(jobs.Select(job => BinaryConverter.ConvertByteToString((byte[])job["JOB_ID"]) + " 2"), this.flow.Database["LIVE_ACTIVITY"].Select(a => BinaryConverter.ConvertByteToString((byte[])a["JOB_ID"]) + " " + a["NODE_ID"]));
        }

        /// <summary>Runs the action as <see cref="JobLifecycleTests.Run"/> does, the process of the type set, the CASE_INSTANCE rows kept.</summary>
        private void Run(Action action)
        {
            this.flow.Run(() =>
            {
                var rows = this.flow.Recording.Rows;
                var changed = this.flow.Recording.Changed;
                this.flow.Recording.Rows = c =>
                {
                    if (this.cases.TableOf(c) != null)
                    {
                        return this.cases.Read(c);
                    }

                    if (c.CommandText.StartsWith("SELECT VERSION, SETTINGS_XML, PROCESS_TYPE FROM BUSINESS_PROCESS"))
                    {
                        return RecordingDatabase.Row(1.0, DBNull.Value, (short)this.type);
                    }

                    this.flow.Database.Joined["PROCESS_TYPE"] = (short)this.type;
                    var table = rows(c);
                    int column = c.CommandText.Contains("CAPTURE_ENABLED, BP1.SETTINGS_XML") ? 5 : c.CommandText.Contains("hasdocumentset") ? 6 : -1;
                    if (column >= 0)
                    {
                        table.Rows[0][column] = (short)this.type;
                    }

                    return table;
                };
                this.flow.Recording.Changed = c => this.cases.TableOf(c) != null ? this.cases.Write(c) : changed(c);
                action();
            });
        }
    }
}
