/*
 * Covers four separate paths: the exception jobs the overrun monitor raises as worker tasks, and
 * the folder type search of ImportFolder. It also covers charset matching in
 * MessageConnectorImporter and the poll scheduling of direct-mode inputs after a connection error.
 * Repository calls are set up with On and read back with CallsOf.
 */
using System.Linq;
using DalsaTix.Core.MessageConnector;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.MessageConnector;
using DalsaTix.Core.Model.Monitor;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Monitor;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    /// <summary>The exception jobs the overrun monitor raises, and the folder types and charsets a message import finds.</summary>
    [Collection("Repositories")]
    public class OverrunMonitorAndMessageImportMendTests
    {
        [Fact]
        public void EachOverrunExceptionJobCarriesOnlyItsOwnActivity()
        {
            var tasks = Repositories.Register<IServerRepository>();
            // Echoes the requested exception code and returns map MAP6, version 1, for every code.
            tasks.On("GetExceptionMapId", args => new CustomExceptionSummary { ExceptionCode = (string)args[0], MapId = "MAP6", MapVersion = 1 });
            Repositories.Register<IProcessRepository>();
            Repositories.Register<IVariableRepository>();
            // Two overruns of the same process, with different jobs, nodes and resources.
            var overruns = new ActivityOverrunSummaryCollection
            {
                new ActivityOverrunSummary { JobId = "JOB1", NodeId = 1, NodeName = "Check", ProcessId = "P1", ProcessVersion = 1, ResourceId = "R1" },
                new ActivityOverrunSummary { JobId = "JOB2", NodeId = 2, NodeName = "Approve", ProcessId = "P1", ProcessVersion = 1, ResourceId = "R2" },
            };
            Repositories.Register<IMonitorRepository>().On("RetrieveOverrunActivities", args => overruns);

            new MonitorOverrunActivities().Process(new MonitorRuntimeSettings { BatchSize = 10 });

            // Each AddWorkerTask call's first argument is a WorkerTask whose data is turned back
            // into a CustomExceptionSummary, kept in call order.
            var raised = tasks.CallsOf("AddWorkerTask")
                .Select(args => (CustomExceptionSummary)((WorkerTask)args[0]).GetDataAsObject(typeof(CustomExceptionSummary)))
                .ToList();
            Assert.Equal(2, raised.Count);
            // For the second overrun, the first three parameter values are its node name, job id
            // and resource id, in that order.
            Assert.Equal(new object[] { "Approve", "JOB2", "R2" }, raised[1].ExceptionParameters.Take(3).Select(p => p.Value).ToArray());
            // The exact count of six means any parameters carried over from JOB1 would make this
            // fail.
            Assert.Equal(6, raised[1].ExceptionParameters.Count);
        }

        [Fact]
        public void AChildFolderTypeIsFoundUnderALaterSibling()
        {
            // The tree is root, then Invoices (with Credit notes) and Orders (with Returns). The
            // search has to move past Invoices and its subtree to find Returns.
            var root = new FolderType();
            var first = new FolderType { Name = "Invoices" };
            first.ChildFolderTypes.Add(new FolderType { Name = "Credit notes" });
            var second = new FolderType { Name = "Orders" };
            var wanted = new FolderType { Name = "Returns" };
            second.ChildFolderTypes.Add(wanted);
            root.ChildFolderTypes.Add(first);
            root.ChildFolderTypes.Add(second);

            var import = new ImportFolder(new DalsaTix.Core.MessageConnector.Folder { FolderClassName = "Returns" }, GaltarixXmlImportMode.MapFieldsAndRejectOnMismatch);

            // Assert.Same requires the instance held in the tree, not just one with an equal name.
            Assert.Same(wanted, import.FindChildFolderType(root, "Returns"));
        }

        [Fact]
        public void AMessageWithAnUnknownCharsetIsReadAsUtf8()
        {
            var importer = new MessageConnectorImporter();

            // Arguments are the HTML text, the marker that precedes the value and a character
            // class that ends it. An unrecognised charset value yields null.
            Assert.Null(importer.MatchEncoding("<html><head><meta charset=x-unknown-6></head></html>", "charset=", "[>\"'/< \n]"));
        }

        [Fact]
        public void ADirectModeInputWhosePollHitAConnectionErrorWaitsBeforeItIsPolledAgain()
        {
            var connection = new ImportConnection();
            connection.Settings.MessageConnectorCollection.Add(new ImportMessageConnector { MessageConnectionUrl = "http://localhost:18491/MessageConnector" });
            connection.ImportSources.Add(new ImportSource { Active = true, Settings = new FileSourceSettings() });
            var configuration = new DirectModeConfiguration();
            configuration.AddConnection(connection);
            // A single clock reading is used for both arguments of GetNextInput.
            long now = DirectModeConfiguration.TickCount64;
            DirectModePoll poll = configuration.GetNextInput(now, now);

            poll.ConnectionError = "Connection refused";
            // The poll is reported done with the error delay and the connection error text.
            configuration.InputDone(poll, DirectModeConfiguration.PollDelay.ErrorDelay, 0, poll.ConnectionError);

            // Checked against a fresh tick count right after, the input is not yet due.
            Assert.False(poll.Input.IsDueForPolling(DirectModeConfiguration.TickCount64));
        }
    }
}
