/*
 * Exercises the core job and case services against the recording database of JobLifecycleTests,
 * with Run adding its own command handling on top. Run wraps the flow's Rows and Changed
 * delegates. CASE_INSTANCE commands go to a separate store. The business-process query answers
 * with the current type field, and two process queries get their process-type column overwritten
 * with it. Before any of this, each command enlists the ambient transaction once with an Undo
 * holding copies of the tables. The link test works differently: it hosts the core CaseService
 * behind a listener so that SDK client calls reach it, and it records the linked-case lists after
 * each change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Transactions;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Services;
using DalsaTix.Integration.Common.ErrorHandling;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// Cases through 007's own job and case operations on the 017 repositories over the recording database: the process
    /// and the JOB, LIVE_ACTIVITY and JOB_HISTORY rows of <see cref="JobLifecycleTests"/>, beside them the CASE_INSTANCE
    /// rows kept as SQL Server keeps them (a transaction that rolls back undoes its writes); the process is a case process
    /// (BUSINESS_PROCESS.PROCESS_TYPE CaseDefinition) while a case is created, an ordinary one while a job is started in it.
    /// Cases' links through the SDK (002), by a user of <see cref="AccessCheckTests"/>, whose store keeps the LINKED_CASE rows.
    /// </summary>
    [Collection("Repositories")]
    public sealed class CaseTests : IDisposable
    {
        /// <summary>
        /// Session is passed to every core call; Ann is compared with each link's LinkedBy id so
        /// that the listing prints "ann" for it.
        /// </summary>
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30275";
        private const string Ann = "A1B2C3D4E5F60718293A4B5C6D7E8F90";
        /// <summary>
        /// Owns the recording database, the process id and the Run that the tests go through;
        /// Dispose releases it.
        /// </summary>
        private readonly JobLifecycleTests flow = new JobLifecycleTests();
        /// <summary>
        /// Kept apart from the flow's database, so Run sends every command naming CASE_INSTANCE
        /// here instead.
        /// </summary>
        private readonly JobLifecycleTests.Store cases = new JobLifecycleTests.Store("CASE_INSTANCE");
        /// <summary>
        /// HashSet.Add returns false for a transaction already seen, so each transaction is
        /// snapshotted once, at its first command.
        /// </summary>
        private readonly HashSet<Transaction> transactions = new HashSet<Transaction>();
        /// <summary>
        /// The answer to every PROCESS_TYPE query; a test may change it between calls, and later
        /// queries see the new value.
        /// </summary>
        private ProcessType type = ProcessType.CaseDefinition;

        /// <summary>
        /// Only the flow needs releasing; the case store and the transaction set hold no resources.
        /// </summary>
        public void Dispose() => this.flow.Dispose();

        [Fact]
        public void EachJobACaseStartsReachesItsFirstActivity()
        {
            this.Run(() =>
            {
                var service = new JobService();
                // Both creation calls see the process as CaseDefinition, and each adds one JOB row
                // for its case.
                string caseId = service.CreateNewCase(Session, Process(), "C-1", new ProcessInitialization(), DataFormat.Default).Id;
                service.CreateCaseWithDocuments(Session, Process(), "C-2", new ProcessWithDocumentsInitialization());
                // Switched before starting a job in case C-1, so that process reads as an ordinary
                // business process.
                this.type = ProcessType.BusinessProcess;
                service.CreateJobInCase(Session, Process(), new CaseIdentity { CaseId = caseId }, new ProcessInitialization(), DataFormat.Default);
            });

            // The case jobs and the job in the case: each Active, with its live activity at its first activity (node 2).
            var jobs = this.flow.Database["JOB"];
            // Three JOB rows: C-1, C-2 and the job started in C-1.
            Assert.Equal(3, jobs.Count);
            Assert.All(jobs, job => Assert.Equal(JobStatus.Active, (JobStatus)Convert.ToInt16(job["JOB_STATUS"])));
            // Each live activity is formatted as "id node" and compared in JOB order, so a wrong
            // node or order shows up as a text mismatch.
            Assert.Equal(jobs.Select(job => BinaryConverter.ConvertByteToString((byte[])job["JOB_ID"]) + " 2"), this.flow.Database["LIVE_ACTIVITY"].Select(a => BinaryConverter.ConvertByteToString((byte[])a["JOB_ID"]) + " " + a["NODE_ID"]));
        }

        [Fact]
        public void ACaseClosedAgainIsRefusedAndKeepsItsRows()
        {
            // Filled inside Run just after the first close, then compared once Run has returned.
            string closed = null;
            this.Run(() =>
            {
                var caseIdentity = new CaseIdentity { CaseId = new JobService().CreateNewCase(Session, Process(), "C-1", new ProcessInitialization(), DataFormat.Default).Id };
                // The first close terminates the only JOB row; the second close must fail with
                // that fault message.
                new CaseService().CloseCase(Session, caseIdentity);
                Assert.Equal(JobStatus.Terminated, (JobStatus)Convert.ToInt16(Assert.Single(this.flow.Database["JOB"])["JOB_STATUS"]));
                closed = this.Rows();
                // Assert.Throws catches the fault inside Run, so the refused close cannot end the
                // test early.
                Assert.Equal("CannotTerminateTerminatedOrCompletedJobs", Assert.Throws<FaultException<CustomExceptionDetail>>(() => new CaseService().CloseCase(Session, caseIdentity)).Message);
            });

            // Equal text shows the refused second close left every JOB, LIVE_ACTIVITY and
            // JOB_HISTORY row as the first close left it.
            Assert.Equal(closed, this.Rows());
        }

        [Fact]
        public void ACasesLinksAreListedFromBothSidesWithWhoLinkedThemAndAreMovedAndDeleted()
        {
            // The cases CLM-001 to CLM-004, linked by Ann through the SDK, which calls 007 at its address.
            Func<int, Agility.Sdk.Model.CaseProcesses.CaseIdentity> clm = n => new Agility.Sdk.Model.CaseProcesses.CaseIdentity { CaseId = "C" + n + "C2C3D4E5F60718293A4B5C6D7E8F91", CaseReference = "CLM-00" + n };
            var listed = new List<string>();
            // The user store holds LINKED_CASE rows; the users are added and ann logs on inside
            // its Run.
            using (var users = new AccessCheckTests("LINKED_CASE"))
            {
                users.Run(() =>
                {
                    users.AddUsers();
                    string ann = users.LogOn("ann");
                    var core = new CaseService();
                    // Each handler casts the call's argument array by position to the core types
                    // and forwards it; void operations return null. The host closes when the using
                    // ends.
                    using (new CoreServiceListener().Host<ICaseService>("CaseService")
                        .On("AddLinkedCase", a => { core.AddLinkedCase((string)a[0], (LinkedCase)a[1]); return null; })
                        .On("GetLinkedCasesForCaseUsingRef", a => core.GetLinkedCasesForCaseUsingRef((string)a[0], (CaseIdentity)a[1]))
                        .On("ModifyLinkedCase", a => { core.ModifyLinkedCase((string)a[0], (LinkedCase)a[1], (LinkedCase)a[2]); return null; })
                        .On("DeleteLinkedCase", a => { core.DeleteLinkedCase((string)a[0], (LinkedCase)a[1]); return null; }))
                    {
                        var sdk = new Agility.Sdk.Services.CaseService();
                        // Lists each given case's links as "source>target user", joins them with
                        // ", " and joins the cases with "; ". An empty case therefore leaves an
                        // empty slot between separators.
                        Action<int[]> list = cases => listed.Add(string.Join("; ", cases.Select(n => string.Join(", ", sdk.GetLinkedCasesForCase(ann, clm(n)).Select(l => l.SourceCase.CaseReference + ">" + l.TargetCase.CaseReference + " " + (l.LinkedBy.Id == Ann ? "ann" : l.LinkedBy.Id))))));
                        sdk.AddLinkedCase(ann, clm(1), clm(2), "Same claimant");
                        sdk.AddLinkedCase(ann, clm(1), clm(3), "Same vehicle");
                        list(new[] { 1, 2, 3 });
                        // Replaces the link CLM-001>CLM-002 with CLM-001>CLM-004.
                        sdk.UpdateLinkedCase(ann, clm(1), clm(2), clm(4), "Same claimant");
                        list(new[] { 1, 2, 4 });
                        sdk.DeleteLinkedCase(ann, clm(1), clm(3));
                        // Only CLM-001>CLM-004 remains, so CLM-003 lists nothing and the line ends
                        // in "; ".
                        list(new[] { 1, 3 });
                    }
                });
            }

            // Asked from a target case, the link comes back with that case as source: CLM-002
            // lists CLM-002>CLM-001.
            Assert.Equal(new[]
            {
                "CLM-001>CLM-002 ann, CLM-001>CLM-003 ann; CLM-002>CLM-001 ann; CLM-003>CLM-001 ann",
                "CLM-001>CLM-003 ann, CLM-001>CLM-004 ann; ; CLM-004>CLM-001 ann",
                "CLM-001>CLM-004 ann; ",
            }, listed);
        }

        /// <summary>
        /// Every call names the flow's process at version 1.
        /// </summary>
        private ProcessIdentity Process() => new ProcessIdentity { Id = this.flow.processId, Version = 1 };

        /// <summary>The JOB, LIVE_ACTIVITY and JOB_HISTORY rows, each column's value (a time to its tick).</summary>
        private string Rows() => string.Join("\n", new[] { "JOB", "LIVE_ACTIVITY", "JOB_HISTORY" }.SelectMany(t => this.flow.Database[t])
            .Select(r => string.Join(",", r.Select(c => c.Key + "=" + (c.Value is DateTime d ? d.Ticks.ToString() : c.Value is byte[] b ? BitConverter.ToString(b) : Convert.ToString(c.Value))))));

        /// <summary>Runs the action as <see cref="JobLifecycleTests.Run"/> does, the process of the type set, the CASE_INSTANCE rows kept.</summary>
        private void Run(Action action)
        {
            // Inside the flow's own Run, the flow's delegates are captured and then replaced, so
            // unmatched commands still reach the flow's handling.
            this.flow.Run(() =>
            {
                var rows = this.flow.Recording.Rows;
                var changed = this.flow.Recording.Changed;
                this.flow.Recording.Rows = c =>
                {
                    // Enlisting first makes the snapshot come before this command's own change.
                    this.Enlist();
                    if (this.cases.TableOf(c) != null)
                    {
                        return this.cases.Read(c);
                    }

                    // Answers with version 1.0, a null SETTINGS_XML and the current type,
                    // bypassing the flow.
                    if (c.CommandText.StartsWith("SELECT VERSION, SETTINGS_XML, PROCESS_TYPE FROM BUSINESS_PROCESS"))
                    {
                        return RecordingDatabase.Row(1.0, DBNull.Value, (short)this.type);
                    }

                    var table = rows(c);
                    // Column 5 for the query naming CAPTURE_ENABLED and BP1.SETTINGS_XML, 6 for
                    // one naming hasdocumentset, otherwise -1 and no patch. The patch touches only
                    // the first row, so the flow's answer must have one.
                    int column = c.CommandText.Contains("CAPTURE_ENABLED, BP1.SETTINGS_XML") ? 5 : c.CommandText.Contains("hasdocumentset") ? 6 : -1;
                    if (column >= 0)
                    {
                        table.Rows[0][column] = (short)this.type;
                    }

                    return table;
                };
                this.flow.Recording.Changed = c =>
                {
                    // Writes enlist too, so a transaction whose first command is a write is still
                    // snapshotted beforehand.
                    this.Enlist();
                    return this.cases.TableOf(c) != null ? this.cases.Write(c) : changed(c);
                };
                // The action runs with both wrapped delegates in place.
                action();
            });
        }

        /// <summary>
        /// As SQL Server does, a transaction that rolls back undoes its writes: the rows are again as they were before its
        /// first command.
        /// </summary>
        private void Enlist()
        {
            // Transaction.Current is null outside a transaction scope; then nothing is snapshotted
            // or undone.
            Transaction transaction = Transaction.Current;
            if (transaction != null && this.transactions.Add(transaction))
            {
                // Five flow tables plus CASE_INSTANCE; these are the live lists the rollback
                // refills.
                var tables = new[] { "JOB", "LIVE_ACTIVITY", "JOB_HISTORY", "JOB_VARIABLE_HISTORY", "WORKER_TASK" }.Select(t => this.flow.Database[t]).Concat(new[] { this.cases["CASE_INSTANCE"] });
                // Each row is copied into a new dictionary, so later edits to the live rows leave
                // the snapshot unchanged. The snapshot is keyed by the live list itself.
                transaction.EnlistVolatile(new Undo(tables.ToDictionary(t => t, t => t.Select(r => new Dictionary<string, object>(r)).ToList())), EnlistmentOptions.None);
            }
        }

        /// <summary>
        /// Volatile enlistment that restores the snapshot only on rollback; a commit keeps the
        /// writes.
        /// </summary>
        private sealed class Undo : IEnlistmentNotification
        {
            private readonly Dictionary<List<Dictionary<string, object>>, List<Dictionary<string, object>>> before;

            public Undo(Dictionary<List<Dictionary<string, object>>, List<Dictionary<string, object>>> before) => this.before = before;

            public void Rollback(Enlistment enlistment)
            {
                foreach (var table in this.before)
                {
                    // Clearing and refilling the same list objects keeps every holder of those
                    // lists, such as the store and the database, seeing the restored rows.
                    table.Key.Clear();
                    table.Key.AddRange(table.Value);
                }

                enlistment.Done();
            }

            /// <summary>
            /// Votes prepared without checks, so this enlistment never blocks a commit.
            /// </summary>
            public void Prepare(PreparingEnlistment preparingEnlistment) => preparingEnlistment.Prepared();

            public void Commit(Enlistment enlistment) => enlistment.Done();

            public void InDoubt(Enlistment enlistment) => enlistment.Done();
        }
    }
}
