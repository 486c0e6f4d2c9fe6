/*
 * Tests InternalMapInfo in two ways. The first test splices a new activity between two linked
 * steps of a node list that NodesListXml reads. The second writes the map's work queue definition
 * through ProcessMapXml. The node list has three nodes, 1 to 2 to 12, and the first test checks
 * the links after AddNewNodesToNodeList. The second test checks the workqueuedefinitions element
 * of the generated XML.
 */
using System.Xml;
using DalsaTix.Core.CustomProcess;
using DalsaTix.Core.Model.Nodes;
using Xunit;

namespace Tests.Core
{
    public class ProcessMapSpliceAndQueueXmlTests
    {
        [Fact]
        public void AStepAddedBetweenTwoStepsTakesThePlaceOfTheirDirectLink()
        {
            var doc = new XmlDocument();
            doc.LoadXml(
                "<nodelist>" +
                "<node><nodedata><nodeid>1</nodeid><isstartnode>1</isstartnode><nodetype>1</nodetype><originnodes/><destinationnodes><dest><key>2</key></dest></destinationnodes></nodedata>" +
                "<activitydata><taskname>Review</taskname></activitydata></node>" +
                "<node><nodedata><nodeid>2</nodeid><isstartnode>0</isstartnode><nodetype>1</nodetype><originnodes><orig><key>1</key></orig></originnodes><destinationnodes><dest><key>12</key></dest></destinationnodes></nodedata>" +
                "<activitydata><taskname>Approve</taskname></activitydata></node>" +
                "<node><nodedata><nodeid>12</nodeid><isstartnode>0</isstartnode><nodetype>5</nodetype><designtimesettings/>" +
                "<originnodes><orig><key>2</key></orig></originnodes><destinationnodes/></nodedata></node>" +
                "</nodelist>");
            // maxNodeId goes in by ref so the reader can set it from the ids it reads; with ids 1,
            // 2 and 12 the added node is expected under key 13, one past the highest.
            short maxNodeId = 0;
            var map = new InternalMapInfo();
            map.Nodes = new NodesListXml().GetNodeListForXml(doc.DocumentElement, ref maxNodeId);
            // The new activity names its neighbours by task name, Review before it and Approve
            // after it, not by node id.
            var check = new ActivityNode { Identity = new NodeIdentity { Name = "Check" }, PreviousNodeName = "Review", NextNodeName = "Approve" };
            string error = string.Empty;

            // On failure the method is expected to return false and fill error, which becomes the
            // assert's message.
            Assert.True(map.AddNewNodesToNodeList(new[] { check }, maxNodeId, ref error), error);

            var review = (InternalNode)map.Nodes["1"];
            var approve = (InternalNode)map.Nodes["2"];
            var added = (InternalNode)map.Nodes["13"];
            // Review's only next node and Approve's only previous node are now the added node 13,
            // so the direct link from 1 to 2 is gone.
            Assert.Equal(new object[] { "13" }, review.NextNodes.Keys);
            Assert.Equal(new object[] { "13" }, approve.PreviousNodes.Keys);
            Assert.Same(review, added.PreviousNodes["1"]);
            Assert.Same(approve, added.NextNodes["2"]);
        }

        [Fact]
        public void AWorkQueueDefinitionIsWrittenWithItsCategorysIdAndName()
        {
            var map = new InternalMapInfo { ProcessId = "P1", MapName = "Claims map", Version = 1, WorkQDefName = "Claims queue" };
            map.WorkQueueDefinition.Identity.Id = "Q1";
            map.WorkQueueCategory.Identity.Id = "C9";
            map.WorkQueueCategory.Identity.Name = "Claims";

            var xml = new ProcessMapXml().GetXML(new XmlDocument(), map);

            // The path is relative to the node GetXML returns, so that node is expected to have a
            // procdata child.
            var queue = xml.SelectSingleNode("procdata/workqueuedefinitions");
            Assert.Equal("Claims queue", queue.SelectSingleNode("workqueuedefinitionname").InnerText);
            Assert.Equal("C9", queue.SelectSingleNode("workqueuedefinitioncategoryid").InnerText);
            Assert.Equal("Claims", queue.SelectSingleNode("workqueuedefinitioncategoryname").InnerText);
        }
    }
}
