/*
 * Drives the workflow processors behind the AP-Agility services against Fake SDK services. The
 * constructor builds a session context whose user session belongs to R1 (Ann) and sets up invoice
 * 42. The Processor helper wires each processor to the shared invoice, unit, activity-reference
 * and history accessors. Each test decides how the activity service answers per status and calls
 * one operation. It then reads back the SDK calls the fakes recorded, the owner and priority the
 * Invoices class stored, and the single history row written to _historySql. xUnit builds a new
 * instance for each test, so every test starts from the constructor's invoice.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Users;
using Agility.Sdk.Model.Variables;
using Galtarix.ApAgility.Kta;
using Galtarix.ApAgility.Model;
using Galtarix.ApAgility.Model.Data;
using Galtarix.ApAgility.Model.ObjectModel;
using Galtarix.ApAgility.Workflow;
using Galtarix.ApAgility.Workflow.Analytics;
using Galtarix.ApAgility.Workflow.Export;
using Tests.Common;
using Xunit;

namespace Tests.ApAgilityWorkflow
{
    /// <summary>
    /// The workflow operations behind the AP-Agility services. The workflow server's SDK services
    /// are stand-ins handed to the session's context; the database accessors are handed to the
    /// processors (accessors whose methods can't be overridden get a stand-in SQL executor).
    /// </summary>
    public class WorkflowTests
    {
        private readonly Fake<IActivityService> _activities = new Fake<IActivityService>();
        private readonly Fake<IProcessService> _processes = new Fake<IProcessService>();
        private readonly Fake<IResourceService> _resources = new Fake<IResourceService>();
        private readonly Fake<IJobService> _jobs = new Fake<IJobService>();
        private readonly Fake<IServerService> _server = new Fake<IServerService>();
        private readonly Fake<ICaptureDocumentService> _documents = new Fake<ICaptureDocumentService>();
        /// <summary>
        /// _invoices, _units and _historySql are shared by every processor built in one test, so
        /// their recorded state collects all of that test's calls.
        /// </summary>
        private readonly Invoices _invoices = new Invoices();
        private readonly Units _units = new Units();
        private readonly FakeSqlExecutor _historySql = new FakeSqlExecutor();
        /// <summary>
        /// The context hands its SDK services to every processor built by Processor.
        /// </summary>
        private readonly ServiceContext _context = new ServiceContext("S1");

        public WorkflowTests()
        {
            // Validating S1 yields caller R1 named Ann; Ann is the User written to history, and R1
            // is also the invoice's current owner.
            var users = new Fake<IUserService>().On("ValidateSession", a => new Session { SessionId = "S1", ResourceId = "R1", DisplayName = "Ann" });
            // The notification URL host name variable is the base that activity links start with.
            _server.On("GetServerId", a => "SRV").On("GetServerVariables", a => new VariableSummaryCollection
            {
                new VariableSummary { Identity = new VariableIdentity2 { Id = KtaVariables.EmailNotificationUrlHostName }, Value = "http://kta/notify" }
            });
            // By default, the caller is in every group asked about, and any resource id resolves
            // to the name Bob.
            _resources.On("IsResourceInGroup", a => true).On("GetResourceName", a => "Bob");
            var kta = new TaldeRoFactory();
            kta.SetUserService(users.Object);
            kta.SetActivityService(_activities.Object);
            kta.SetProcessService(_processes.Object);
            kta.SetResourceService(_resources.Object);
            kta.SetJobService(_jobs.Object);
            kta.SetServerService(_server.Object);
            kta.SetCaptureDocumentService(_documents.Object);
            _context.SetTaldeRoFactory(kta);
            _context.SetApaConnectionString("Data Source=127.0.0.1,1");
            // Invoice 42 is in unit 11, in state Approval, owned by R1, open, with job J1; tests
            // change these fields to reach other branches.
            _invoices.Invoice = new InvoiceWorkflowData { Id = 42, InvoiceNumber = "INV-9", Amount = 120.5, JobId = "J1", BusinessUnitId = 11, CurrentState = "Approval", CurrentOwnerId = "R1", InvoiceStatus = "OPEN" };
            // G1 is the group list returned for any privilege query; with IsResourceInGroup true,
            // the caller holds whatever privilege is asked for.
            _units.Groups = new[] { "G1" };
        }

        [Fact]
        public void GetActivityUrlLinksTheManualActivityOfTheInvoicesState()
        {
            // Only status 128 gets an answer: process P1 with embedded process count 0.
            _activities.On("GetActivitiesInJobWithStatus", a => (short)a[2] == 128
                ? new JobActivityInfoCollection { new JobActivityInfo { Process = new ProcessIdentity { Id = "P1" }, EmbeddedProcessCount = 0 } }
                : new JobActivityInfoCollection());
            // Both activities are named Approve; the link must use node 5 with ActivityType 2 and
            // skip node 4 with type 1.
            _processes.On("GetActivitiesForProcess", a => new ProcessActivitySummaryCollection
            {
                new ProcessActivitySummary { ProcessActivityIdentity = new ProcessActivityIdentity { NodeId = 4, ActivityName = "Approve" }, ActivityType = 1, AssociatedFile = "wrong.aspx" },
                new ProcessActivitySummary { ProcessActivityIdentity = new ProcessActivityIdentity { NodeId = 5, ActivityName = "Approve" }, ActivityType = 2, AssociatedFile = "form.aspx" }
            });
            var references = new References();
            var processor = Processor(new ActivityUrlProcessor("S1"), references);

            var url = processor.GetActivityUrl(42, null);

            // The target form.aspx?JOB_ID=J1&EPC=0&NODE_ID=5 is URL-encoded after the host name,
            // so ?, = and & become %3f, %3d and %26.
            Assert.Equal("http://kta/notify?redirURL=form.aspx%3fJOB_ID%3dJ1%26EPC%3d0%26NODE_ID%3d5", url);
            // No operation given: the invoice's state names it.
            Assert.Equal(Tuple.Create(11, "Approval"), references.Asked);
        }

        [Fact]
        public void GetActivityUrlRefusesAnInvoiceOnHoldWithoutJobOrWithoutActivityReference()
        {
            // Each refusal below builds a new processor on the same invoice object, which is
            // changed between the steps.
            _invoices.Invoice.InvoiceStatus = "HOLD";
            Assert.Contains("on hold", Assert.Throws<AnalyticsException>(() => Processor(new ActivityUrlProcessor("S1"), new References()).GetActivityUrl(42, "Approval")).Message);

            _invoices.Invoice.InvoiceStatus = "OPEN";
            _invoices.Invoice.JobId = null;
            Assert.Contains("KTA Job ID", Assert.Throws<AnalyticsException>(() => Processor(new ActivityUrlProcessor("S1"), new References()).GetActivityUrl(42, "Approval")).Message);

            _invoices.Invoice.JobId = "J1";
            Assert.Throws<ActivityReferenceNotFoundException>(() => Processor(new ActivityUrlProcessor("S1"), new References { None = true }).GetActivityUrl(42, "Approval"));
            // All three refusals happen before the activity service is asked anything.
            Assert.Empty(_activities.Calls);
        }

        [Fact]
        public void MailSubjectAndBodyFillTheTemplateWithTheInvoiceAndThePendingActivitysLink()
        {
            // Nothing notified (status 0); the scheduled activity (status 10) is the pending one.
            PendingActivity(10, new JobActivityInfo { NodeId = 7, EmbeddedProcessCount = 1, AssociatedFile = "task.aspx" });
            // The fake returns the same template table for every query; the bracketed tags are
            // filled from the invoice.
            var sql = new FakeSqlExecutor();
            var templates = new DataTable();
            templates.Columns.Add("MAIL_SUBJECT");
            templates.Columns.Add("MAIL_BODY");
            templates.Rows.Add("Invoice [InvoiceNumber] waits", "Open [InvoiceURL] for [Total] from [VendorName]");
            sql.Rows = query => templates;
            var reader = new MailSubjectAndBodyReader(null);
            reader.SetExternalExecutor(sql);
            var processor = Processor(new MailSubjectAndBodyProcessor("S1"), new References());
            processor.SetMailSubjectAndBodyReader(reader);

            var mail = processor.GetMailSubjectAndBody(42);

            // [InvoiceNumber] became INV-9; in the body, [Total] becomes 120.5 and [InvoiceURL]
            // the link built from task.aspx, EPC 1 and node 7.
            Assert.Equal("Invoice INV-9 waits", mail.Subject);
            // A missing vendor name leaves the tag's name.
            Assert.Equal("Open http://kta/notify?redirURL=task.aspx%3fJOB_ID%3dJ1%26EPC%3d1%26NODE_ID%3d7 for 120.5 from VendorName", mail.Body);
        }

        [Fact]
        public void UpdateJobPriorityRaisesItByOneUpToTen()
        {
            short priority = 4;
            // The lambda reads the local priority on each call, so setting it to 10 changes the
            // next answer.
            _jobs.On("GetJobProperties2", a => new JobProperties2 { Priority = priority });
            var processor = Processor(new FormActionProcessor("S1"), null);

            var raised = processor.UpdateJobPrioriry("J1");
            priority = 10;
            processor.UpdateJobPrioriry("J1");

            Assert.True(raised.Success);
            // 4 is raised to 5, while 10 is written back as 10 because the cap is reached.
            Assert.Equal(new short[] { 5, 10 }, _jobs.CallsOf("UpdateJobPriority").Select(a => (short)a[2]));
            Assert.Equal("J1", ((JobIdentity)_jobs.CallsOf("UpdateJobPriority")[0][1]).Id);
        }

        [Fact]
        public void ActivityDetailsNameTheFirstActivityOfTheStatusAndItsFirstResource()
        {
            // Status 2 is the one asked for below; its NodeId and EmbeddedProcessCount must be
            // copied into the identity used to look up the resources.
            PendingActivity(2, new JobActivityInfo { NodeId = 5, NodeName = "Approve", EmbeddedProcessCount = 1 });
            // Only the first usable resource is reported as the original one.
            _activities.On("GetActivityUsableResources", a => new ResourceIdentityCollection { new ResourceIdentity { Id = "R2", Name = "Bob" }, new ResourceIdentity { Id = "R3" } });
            var processor = Processor(new FormActionProcessor("S1"), null);

            var details = processor.GetActivityDetails("J1", 2);

            Assert.Equal(new object[] { "Approve", (short)5, (short)1, "R2", "Bob" },
                new object[] { details.ActivityName, details.NodeId, details.EmbeddedProcessCount, details.OriginalResourceId, details.OriginalResourceName });
            var identity = (JobActivityIdentity)_activities.CallsOf("GetActivityUsableResources").Single()[1];
            Assert.Equal(Tuple.Create("J1", (short)5, (short)1), Tuple.Create(identity.JobId, identity.NodeId, identity.EmbeddedProcessCount));
            // Status 2 has an activity, while status 3 answers with an empty collection.
            Assert.True(processor.IsActivityTaken("J1", 2));
            Assert.False(processor.IsActivityTaken("J1", 3));
        }

        [Fact]
        public void ReassignMovesTheActivityAndTheOwnerAndWritesHistory()
        {
            // Status 0 holds the activity to reassign, node 5 of job J1.
            PendingActivity(0, new JobActivityInfo { NodeId = 5, EmbeddedProcessCount = 0 });
            var processor = Processor(new ReassignProcessor("S1"), null);

            // A null comment makes the history row carry the default text.
            processor.Reassign(42, "R2", null);

            // Another user than the caller: the unit's groups holding "reassign all" are asked.
            Assert.Equal(Tuple.Create(11, PrivilegeNames.ReassignAllInvoices), _units.AskedPrivilege);
            // The new owner name Bob comes from GetResourceName for R2.
            AssertReassignedTo("R2", "Bob");
            AssertHistory("Approval", "Reassign", "Invoice has been reassigned");
        }

        [Fact]
        public void ReassignResolvesAResourceNameAndRefusesWithoutPrivilege()
        {
            PendingActivity(0, new JobActivityInfo { NodeId = 5 });
            // This answer takes the place of the constructor's, so "Bob" fails as an id; it is
            // then resolved as a name to R2, and the owner name stays null.
            _resources.On("GetResourceName", a => { throw new FaultException("unknown id"); })
                .On("GetResourceIdFromResourceIdentity2", a => ((ResourceIdentity2)a[1]).Name == "Bob" ? new ResourceIdentity { Id = "R2" } : null);

            Processor(new ReassignProcessor("S1"), null).Reassign(42, "Bob", "take it");

            AssertReassignedTo("R2", null);

            // No group holds the privilege now; reassigning to the caller R1 itself needs
            // ReassignInvoices rather than ReassignAllInvoices.
            _resources.On("IsResourceInGroup", a => false);
            // The calls are cleared because the first reassignment already recorded an update.
            _activities.Calls.Clear();
            var ex = Assert.Throws<AnalyticsException>(() => Processor(new ReassignProcessor("S1"), null).Reassign(42, "R1", null));
            Assert.Contains(PrivilegeNames.ReassignInvoices, ex.Message);
            Assert.Empty(_activities.CallsOf("UpdateActivityResources"));
        }

        [Fact]
        public void EscalateHandsTheApprovalToTheNextApprover()
        {
            PendingActivity(0, new JobActivityInfo { NodeId = 5 });
            // The scalar answer is the resource id of the next approver.
            var hierarchySql = new FakeSqlExecutor { Scalar = "R9" };
            var processor = Processor(new EscalateProcessor("S1"), null);
            processor.SetHierarchyAccessor(Hierarchy(hierarchySql));

            processor.Escalate(42, "urgent");

            // The hierarchy query is asked with the invoice's unit 11 and its current owner R1.
            Assert.Equal(new object[] { 11, "R1" }, hierarchySql.Commands.Single().Parameters.Cast<System.Data.SqlClient.SqlParameter>().Select(p => p.Value));
            AssertReassignedTo("R9", "Bob");
            AssertHistory("Approval", "Escalate", "urgent");

            // DBNull means there is no approver above R1, so the escalation fails before any
            // activity update.
            var topSql = new FakeSqlExecutor { Scalar = DBNull.Value };
            _activities.Calls.Clear();
            var top = Processor(new EscalateProcessor("S1"), null);
            top.SetHierarchyAccessor(Hierarchy(topSql));
            Assert.Contains("Next approver wasn't found", Assert.Throws<Exception>(() => top.Escalate(42, null)).Message);
            Assert.Empty(_activities.CallsOf("UpdateActivityResources"));
        }

        [Fact]
        public void IncreasePriorityRaisesItEvenWithoutALiveJob()
        {
            // Without a job id, the invoice's priority in the database is still raised.
            _invoices.Invoice.JobId = null;
            var processor = Processor(new IncreasePriorityProcessor("S1"), null);

            // The empty comment is replaced by the default history text, as the last check shows.
            processor.IncreasePriority(42, "");

            Assert.Equal(42, _invoices.PriorityIncreased);
            Assert.Equal(Tuple.Create(11, PrivilegeNames.IncreaseInvoicePriority), _units.AskedPrivilege);
            AssertHistory("Approval", "Increase Priority", "Priority has been increased for invoice");
        }

        [Fact]
        public void ExportInvoiceImageWritesTheDocumentFileWithItsTypesExtension()
        {
            // The MIME type application/pdf yields the .pdf extension appended to the given path.
            _documents.On("GetDocument", a => new Document { Id = "D1", MimeType = "application/pdf" })
                .On("GetDocumentFile", a => new MemoryStream(new byte[] { 1, 2, 3 }));
            // A random name in the temp folder keeps runs apart, and the file is deleted after the
            // check.
            string path = Path.Combine(Path.GetTempPath(), "082_" + Path.GetRandomFileName());

            new InvoiceExport(_context).ExportInvoiceImage("D1", path);

            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(path + ".pdf"));
            File.Delete(path + ".pdf");
        }

        /// <summary>
        /// Wires one processor to the test's context and shared accessors and returns it with its
        /// own type, so tests can call its specific operations. A null references argument gets a
        /// default reader that finds Approve in process P1.
        /// </summary>
        private T Processor<T>(T processor, References references) where T : ServiceProcessor
        {
            processor.SetServiceContext(_context);
            processor.SetInvoiceAccessor(_invoices);
            var privileges = new PrivilegeControl(_context);
            privileges.SetBusinessUnitDbAccessor(_units);
            processor.SetPrivilegeControl(privileges);
            var locator = new ActivityLocator(_context);
            locator.SetMannualActivityReferenceReader(references ?? new References());
            processor.SetActivityLocator(locator);
            // History writes go to _historySql, which AssertHistory reads.
            var history = new InvoiceHistoryDbAccessor(null);
            history.SetExternalExecutor(_historySql);
            processor.SetInvoiceHistoryAccessor(history);
            return processor;
        }

        private static ApprovalHierarchyDbAccessor Hierarchy(FakeSqlExecutor sql)
        {
            var hierarchy = new ApprovalHierarchyDbAccessor(null);
            hierarchy.SetExternalExecutor(sql);
            return hierarchy;
        }

        /// <summary>
        /// The activity service answers with this one activity for the given status and with an
        /// empty collection for any other status.
        /// </summary>
        private void PendingActivity(short status, JobActivityInfo activity)
        {
            _activities.On("GetActivitiesInJobWithStatus", a => (short)a[2] == status ? new JobActivityInfoCollection { activity } : new JobActivityInfoCollection());
        }

        private void AssertReassignedTo(string resourceId, string resourceName)
        {
            // Exactly one resource update must have happened, on job J1 node 5, with exactly one
            // resource.
            var call = _activities.CallsOf("UpdateActivityResources").Single();
            Assert.Equal(Tuple.Create("J1", (short)5), Tuple.Create(((JobActivityIdentity)call[1]).JobId, ((JobActivityIdentity)call[1]).NodeId));
            Assert.Equal(resourceId, ((ResourceIdentityCollection)call[2]).Single().Id);
            Assert.Equal(Tuple.Create(42, resourceId, resourceName), _invoices.Owner);
        }

        private void AssertHistory(string activity, string action, string comment)
        {
            // Exactly one history command is expected; its parameters are looked up by name.
            var values = _historySql.Commands.Single().Parameters.Cast<System.Data.SqlClient.SqlParameter>().ToDictionary(p => p.ParameterName, p => p.Value);
            Assert.Equal(new object[] { 42, activity, action, "Ann", comment, "Success" },
                new[] { "InvoiceId", "ActivityName", "ActionTaken", "User", "Comment", "Status" }.Select(n => values[n]));
        }

        /// <summary>
        /// Keeps one invoice in memory and records owner changes and priority increases instead of
        /// writing them.
        /// </summary>
        private class Invoices : InvoiceDbAccessor
        {
            public Invoices() : base(null) { }
            public InvoiceWorkflowData Invoice { get; set; }
            public Tuple<int, string, string> Owner { get; private set; }
            public int? PriorityIncreased { get; private set; }

            /// <summary>
            /// Any other id reads as no invoice.
            /// </summary>
            public override InvoiceWorkflowData ReadWorkflowData(int invoiceId) => invoiceId == Invoice.Id ? Invoice : null;

            public override int ChangeInvoiceOwner(int invoiceId, string resourceId, string resourceName)
            {
                Owner = Tuple.Create(invoiceId, resourceId, resourceName);
                return 1;
            }

            public override int IncreasePriority(int invoiceId)
            {
                PriorityIncreased = invoiceId;
                return 1;
            }
        }

        private class Units : BusinessUnitDbAccessor
        {
            public Units() : base(null) { }
            public string[] Groups { get; set; }
            public Tuple<int, string> AskedPrivilege { get; private set; }

            /// <summary>
            /// Records the last unit and privilege asked about, and answers with Groups whatever
            /// they ask.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<string> GetGroupsWithPrivilege(int businessUnitId, string privilege)
            {
                AskedPrivilege = Tuple.Create(businessUnitId, privilege);
                return Groups;
            }
        }

        private class References : ManualActivityReferenceReader
        {
            public References() : base(null) { }
            public bool None { get; set; }
            public Tuple<int, string> Asked { get; private set; }

            /// <summary>
            /// Records the unit and operation asked for; with None set, no reference is found,
            /// otherwise node Approve in process P1.
            /// </summary>
            public override ManualActivityReference GetActivityReference(int businessUnitId, string operation)
            {
                Asked = Tuple.Create(businessUnitId, operation);
                return None ? null : new ManualActivityReference { ProcessId = "P1", NodeName = "Approve" };
            }
        }
    }
}
