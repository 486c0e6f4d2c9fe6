/*
 * Exercises the AnalyticsService and IntegrationService operations without a workflow server or
 * SQL Server. Where a service accepts an injected user selector, the Selector helper wires one by
 * hand from a resource fake and a SQL fake, and the test then reads the commands the SQL fake
 * recorded. The other tests check the parameter validation messages and the failure answers each
 * operation gives when its back ends are unreachable. One test hosts AnalyticsService over HTTP on
 * a free local port to check the JSON body and the status code.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel.Web;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Resources;
using Galtarix.ApAgility.Kta;
using Galtarix.ApAgility.Model;
using Galtarix.ApAgility.Model.Data;
using Galtarix.ApAgility.Services;
using Galtarix.ApAgility.Services.ServiceParameters;
using Galtarix.ApAgility.Workflow;
using Galtarix.ApAgility.Workflow.Analytics;
using Tests.Common;
using Xunit;

namespace Tests.ApAgilityServices
{
    /// <summary>
    /// The AP-Agility REST services. Their operations build their processors from the session
    /// (workflow server and SQL Server, neither here), so a processor is handed in where the
    /// service takes one; the other operations are run up to their checks and error answers.
    /// </summary>
    public class ApAgilityServicesTests
    {
        [Fact]
        public void SelectUsersForReassignStoresTheMembersOfTheOperationsRole()
        {
            // Only the group id that Units returns for the approvers role has members, so the
            // stored rows show that the role was resolved through invoice 42's unit 11.
            var resources = new Fake<IResourceService>().On("GetMembersOfGroup", a => ((ResourceIdentity)a[1]).Id == "ROLE-APPROVERS"
                ? new ResourceSummaryCollection { Member("R2", "Bob"), Member("R3", "Eve") }
                : new ResourceSummaryCollection());
            // Records every command it is given; nothing reaches SQL Server.
            var sql = new FakeSqlExecutor();
            var service = new AnalyticsService();
            service.SetUserSelector(Selector(resources, sql));

            var status = service.SelectUsersForReassign(new GetUsersParameters { SessionId = "S1", InvoiceId = 42, OperationName = "Approval" });

            Assert.Equal(CallStatus.SuccessStatus, status.Status);
            // The operation first clears earlier rows, then inserts one row per member, each
            // carrying the session and invoice of the request.
            Assert.StartsWith("DELETE FROM USER_LIST_FOR_REASSIGN", sql.Commands[0].CommandText);
            Assert.Equal(new[] { "R2", "R3" }, sql.Commands.Skip(1).Select(c => c.Parameters["@ResourceId"].Value));
            Assert.All(sql.Commands.Skip(1), c => Assert.Equal(new object[] { "S1", 42 }, new[] { c.Parameters["@SessionId"].Value, c.Parameters["@InvoiceId"].Value }));
        }

        [Fact]
        public void AnalyticsParametersAreCheckedAndFailuresAnswerWithAFailureStatus()
        {
            var service = new AnalyticsService();

            // A missing parameters object is refused first; with only a session id, the request
            // fails on the operation name.
            Assert.Equal("Service parameters are not specified", service.SelectUsersForReassign(null).Message);
            Assert.Equal("Operation name is not specified", service.SelectUsersForReassign(new GetUsersParameters { SessionId = "S1" }).Message);
            Assert.Equal("Resource ID is not specified", service.Reassign(new ReassignParameters { SessionId = "S1" }).Message);
            Assert.Equal("Session ID is not specified", service.Escalate(new EscalateParameters()).Message);
            // An empty session id is refused in the same way as a missing one.
            Assert.Equal("Session ID is not specified", service.IncreasePriority(new IncreasePriorityParameters { SessionId = "" }).Message);

            // An operation without a reassign role fails inside the processor: the caller gets its parameters back.
            service.SetUserSelector(Selector(new Fake<IResourceService>(), new FakeSqlExecutor()));
            // Units knows a role only for the approvers, so Coding finds none; the error becomes a
            // message naming the invoice id and the operation.
            var failed = service.SelectUsersForReassign(new GetUsersParameters { SessionId = "S1", InvoiceId = 42, OperationName = "Coding" });
            Assert.Equal(CallStatus.FailureStatus, failed.Status);
            Assert.Equal("Internal error occured. Parameters: invoiceId: 42, operation: Coding", failed.Message);
        }

        [Fact]
        public void AnalyticsServiceAnswersJsonOverHttpAndTellsFailureByStatusCode()
        {
            // Binding port 0 lets the system choose a free port; the listener is stopped so the
            // service host can take that port.
            int port;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // WebServiceHost exposes the service's web operations under /analytics without any
            // endpoint configuration.
            var host = new WebServiceHost(typeof(AnalyticsService), new Uri("http://localhost:" + port + "/analytics"));
            host.Open();
            try
            {
                using (var client = new WebClient())
                {
                    // The Test operation answers with a JSON status object, and the text after
                    // Test/ comes back as its message.
                    string answer = client.DownloadString("http://localhost:" + port + "/analytics/Test/hello");
                    Assert.Contains("\"status\":\"SUCCESS\"", answer);
                    Assert.Contains("\"message\":\"hello\"", answer);

                    // Asking for Test/500 makes the service answer HTTP 500, which WebClient
                    // raises as a WebException carrying the response.
                    var error = Assert.Throws<WebException>(() => client.DownloadString("http://localhost:" + port + "/analytics/Test/500"));
                    Assert.Equal(HttpStatusCode.InternalServerError, ((HttpWebResponse)error.Response).StatusCode);
                }
            }
            finally
            {
                // Closing the host in finally releases the port even when an assertion fails.
                host.Close();
            }
        }

        [Fact]
        public void ConcatenateLineIdsJoinsThemWithCommas()
        {
            var service = new IntegrationService();

            // The ids are joined with a comma and a space, and null yields an empty string rather
            // than an exception.
            Assert.Equal("7, 8, 9", service.ConcatenateLineIds(new[] { "7", "8", "9" }));
            Assert.Equal(string.Empty, service.ConcatenateLineIds(null));
        }

        [Fact]
        public void IntegrationOperationsHideTheirFailureBehindTheirParameters()
        {
            // Here neither the workflow server nor the APA database (no connection string) can be reached.
            var service = new IntegrationService();

            // The message names only the invoice id, and the original error is not attached as the
            // inner exception.
            var thrown = Assert.Throws<Exception>(() => service.ValidateInvoice("S1", 5));
            Assert.Equal("Unable to execute method with specified invoiceId = 5. Internal error occured.", thrown.Message);
            Assert.Null(thrown.InnerException);
            // This operation reports its failure in its result object instead of throwing.
            var priority = service.UpdateJobPrioriryFromForm("S1", "J1");
            Assert.False(priority.Success);
            Assert.Equal("Unable to execute method with specified jobId = J1. Internal error occured.", priority.ErrorMessage);
            // This operation returns the failure text as its string result.
            Assert.Equal("Unable to execute method with specified orgId = 3, formName = Inv. Internal error occured.", service.GenerateFormVariant("S1", 3, "Inv"));
            // Arrays of different lengths write nothing, so nothing fails.
            Assert.Equal(0, service.UpdateFieldsConfig("S1", 3, new FieldsConfig { FieldNames = new[] { "A" }, FieldStatus = new string[0], Captions = new[] { "a" } }));
        }

        /// <summary>
        /// Builds a reassign user selector by hand. Invoice 42 maps to unit 11, and unit 11's
        /// approvers role maps to ROLE-APPROVERS. The group members come from the given resource
        /// fake, and the worker writer stores them through the given SQL fake.
        /// </summary>
        private static UserSelectorForReassign Selector(Fake<IResourceService> resources, FakeSqlExecutor sql)
        {
            var kta = new TaldeRoFactory();
            kta.SetResourceService(resources.Object);
            var context = new ServiceContext("S1");
            context.SetTaldeRoFactory(kta);
            // Points at port 1 on the loopback address; the SQL work checked in these tests goes
            // through the fake executor instead.
            context.SetApaConnectionString("Data Source=127.0.0.1,1");
            var privileges = new PrivilegeControl(context);
            privileges.SetInvoiceDbAccessor(new Invoices());
            privileges.SetBusinessUnitDbAccessor(new Units());
            var writer = new WorkerWriter(null);
            writer.SetExternalExecutor(sql);
            var selector = new UserSelectorForReassign("S1");
            selector.SetServiceContext(context);
            selector.SetPrivilegeControl(privileges);
            selector.SetWorkerWriter(writer);
            return selector;
        }

        /// <summary>
        /// Builds a group member entry with only its identity set.
        /// </summary>
        private static ResourceSummary Member(string id, string name) => new ResourceSummary { Identity = new ResourceIdentity { Id = id, Name = name } };

        private class Invoices : InvoiceDbAccessor
        {
            public Invoices() : base(null) { }
            /// <summary>
            /// Only invoice 42 has a business unit.
            /// </summary>
            public override int? GetBusinessUnitId(int invoiceId) => invoiceId == 42 ? 11 : (int?)null;
        }

        private class Units : BusinessUnitDbAccessor
        {
            public Units() : base(null) { }
            /// <summary>
            /// Only unit 11 has a role id, and only for the approvers role; any other pair yields
            /// null.
            /// </summary>
            public override string GetRoleId(int businessUnitId, string role) => businessUnitId == 11 && role == RoleNames.Approvers ? "ROLE-APPROVERS" : null;
        }
    }
}
