/*
 * Parses XPDL 2.1 XML with the Xpdl classes: a workflow process with its formal parameters and
 * data fields, a process whose activity list is empty, and a package's human participant. Each
 * test loads the XML into an XmlDocument, binds the XPDL namespace in an XmlNamespaceManager under
 * XpdlUtilityMethods.Xpdl2NamespaceRegisterName and sets that manager on an
 * XpdlPackageLevelElement. The element is then passed, with a path from ConstructXPath, to
 * SelectNode or SelectNodeList, and the node found goes to the matching ConvertFromXpdl.
 */
using System.Xml;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.Xpdl;
using DalsaTix.Core.Model.Server;
using Xunit;

namespace Tests.CoreModel
{
    public class XpdlImportTests
    {
        /// <summary>
        /// One process wp1 with an INOUT FLOAT formal parameter, a process-level BOOLEAN data field
        /// whose initial value is false, and an activity with its own STRING data field; as XPDL
        /// 2.1 is the default namespace, XPath reaches these elements only through a bound prefix.
        /// </summary>
        private const string Package =
            "<Package xmlns='http://www.wfmc.org/2008/XPDL2.1' Id='pkg' Name='Claims'>" +
            "<WorkflowProcesses><WorkflowProcess Id='wp1' Name='Approve claim'>" +
            "<FormalParameters><FormalParameter Id='amount' Name='Amount' Mode='INOUT'><DataType><BasicType Type='FLOAT'/></DataType></FormalParameter></FormalParameters>" +
            "<DataFields><DataField Id='approved' Name='Approved'><DataType><BasicType Type='BOOLEAN'/></DataType><InitialValue>false</InitialValue></DataField></DataFields>" +
            "<Activities><Activity Id='a1' Name='Check'><DataFields><DataField Id='note'><DataType><BasicType Type='STRING'/></DataType></DataField></DataFields></Activity></Activities>" +
            "</WorkflowProcess></WorkflowProcesses></Package>";

        [Fact]
        public void WorkflowProcessIsReadWithItsParametersAndDataFields()
        {
            var document = new XmlDocument();
            document.LoadXml(Package);
            var namespaces = new XmlNamespaceManager(document.NameTable);
            namespaces.AddNamespace(XpdlUtilityMethods.Xpdl2NamespaceRegisterName, "http://www.wfmc.org/2008/XPDL2.1");
            var package = new XpdlPackageLevelElement { NamespaceManager = namespaces };
            XmlNode processNode = XpdlUtilityMethods.SelectNode(document.DocumentElement, XpdlUtilityMethods.ConstructXPath("WorkflowProcesses", "WorkflowProcess"), package);

            var process = new XpdlProcess();
            process.ConvertFromXpdl(processNode, package);

            Assert.Equal("wp1", process.TextProcessId);
            Assert.Equal("Approve claim", process.Name);
            XpdlVariable amount = Assert.Single(process.FormalParameters);
            Assert.Equal(XpdlModeType.INOUT, amount.Mode);
            // A FLOAT basic type is expected to become VariableType.Double.
            Assert.Equal(VariableType.Double, amount.Variable.VariableType);
            // The count of 2 takes in the activity's note field beside the process-level approved
            // field, and the initial value of approved is expected as the text false.
            Assert.Equal(2, process.DataFields.Count);
            Assert.Equal("false", process.DataFields.FindVariable("approved").Variable.Value);
            Assert.Equal(VariableType.String, process.DataFields.FindVariable("note").Variable.VariableType);
        }

        [Fact]
        public void AProcessWithAnEmptyActivityListGivesNoNodes()
        {
            var document = new XmlDocument();
            // The regex swaps the activities element for an empty one; . does not match newlines,
            // which does not matter here because Package contains none.
            document.LoadXml(System.Text.RegularExpressions.Regex.Replace(Package, "<Activities>.*</Activities>", "<Activities/>"));
            var namespaces = new XmlNamespaceManager(document.NameTable);
            namespaces.AddNamespace(XpdlUtilityMethods.Xpdl2NamespaceRegisterName, "http://www.wfmc.org/2008/XPDL2.1");
            var package = new XpdlPackageLevelElement { NamespaceManager = namespaces };
            XmlNode processNode = XpdlUtilityMethods.SelectNode(document.DocumentElement, XpdlUtilityMethods.ConstructXPath("WorkflowProcesses", "WorkflowProcess"), package);
            var process = new XpdlProcess();
            process.ConvertFromXpdl(processNode, package);
            package.WorkflowProcessCollection = new XpdlProcessCollection { process };

            // The node collection is created for the process id wp1, the id of the process just
            // placed on the package.
            var nodes = new XpdlNodeCollection("wp1");
            // With <Activities/> there is no Activity child, so, with empty resource and
            // transition collections, no node is expected.
            nodes.ConvertFromXpdl(XpdlUtilityMethods.SelectNode(processNode, XpdlUtilityMethods.ConstructXPath("Activities"), package), new DalsaTix.Core.Model.Resources.ResourceCollection(), new XpdlNodeTransitionCollection(), package);

            Assert.Empty(nodes);
        }

        [Fact]
        public void AHumanParticipantOfThePackageIsImportedAsAWorker()
        {
            // A default ServerSettings is put in the cache before participants are converted.
            ServerSettingsCache.UpdateItem(new ServerSettings());
            var document = new XmlDocument();
            document.LoadXml("<Package xmlns='http://www.wfmc.org/2008/XPDL2.1' Id='pkg' Name='Claims'><Participants>" +
                "<Participant Id='jdoe' Name='John Doe'><ParticipantType Type='HUMAN'/></Participant></Participants></Package>");
            var namespaces = new XmlNamespaceManager(document.NameTable);
            namespaces.AddNamespace(XpdlUtilityMethods.Xpdl2NamespaceRegisterName, "http://www.wfmc.org/2008/XPDL2.1");
            var package = new XpdlPackageLevelElement { NamespaceManager = namespaces };
            var resources = new DalsaTix.Core.Model.Resources.ResourceCollection();

            // CAT1 and true are passed as given; the one HUMAN participant is expected as a single
            // resource of type Worker, with no warnings or errors recorded on the package.
            resources.ConvertFromXpdl(XpdlUtilityMethods.SelectNodeList(document.DocumentElement, XpdlUtilityMethods.ConstructXPath("Participants", "Participant"), package), "CAT1", true, package);

            Assert.Equal(ResourceType.Worker, Assert.Single(resources).Identity.ResourceType);
            Assert.Empty(package.WarningsAndErrors);
        }
    }
}
