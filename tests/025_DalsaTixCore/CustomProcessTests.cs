/*
 * Checks both directions of the legacy process-map XML. ProcessMapXml turns an InternalMapInfo and
 * its node dictionary into a processmap element. NodesListXml parses a nodelist element back into
 * nodes keyed by their id text, links each node to its predecessors and successors, and raises a
 * highest node id that the caller holds.
 */
using System.Collections.Generic;
using System.Xml;
using DalsaTix.Core.CustomProcess;
using Xunit;

namespace Tests.Core
{
    public class CustomProcessTests
    {
        [Fact]
        public void AProcessMapIsWrittenAsLegacyMapXmlWithTheNameCutToFortyAndABlankActivityNamed()
        {
            // The 45-character name is longer than the 40 the writer keeps, so the expected
            // mapname is the first 40 characters.
            var map = new InternalMapInfo { ProcessId = "P1", MapName = new string('m', 45), Version = 2 };
            map.Category.Identity.Id = "C1";
            // This start node has no Name, and the writer fills in Activity1 as its task name.
            var blank = new InternalNode { NodeId = 1, Key = "1", NodeType = NodeTypes.ManualActivity, IsStartNode = true, UsableResources = new List<string>() };
            // IsValid false is what keeps this node out of the written nodelist, so only one node
            // is written.
            var invalid = new InternalNode { NodeId = 2, Key = "2", NodeType = NodeTypes.ManualActivity, Name = "Dropped", IsValid = false, UsableResources = new List<string>() };
            map.Nodes.Add(blank.Key, blank);
            map.Nodes.Add(invalid.Key, invalid);

            var xml = new ProcessMapXml().GetXML(new XmlDocument(), map);

            Assert.Equal("processmap", xml.Name);
            Assert.Equal("P1", xml.SelectSingleNode("procdata/mapid").InnerText);
            Assert.Equal(new string('m', 40), xml.SelectSingleNode("procdata/mapname").InnerText);
            // Version 2 is written with six decimals.
            Assert.Equal("2.000000", xml.SelectSingleNode("procdata/version").InnerText);
            var nodes = xml.SelectNodes("nodelist/node");
            Assert.Equal(1, nodes.Count);
            Assert.Equal("Activity1", nodes[0].SelectSingleNode("activitydata/taskname").InnerText);
        }

        [Fact]
        public void ALegacyNodeListIsReadBackWithItsLinksEndNodeNameAndHighestNodeId()
        {
            var doc = new XmlDocument();
            // Node 1 lists 12 as its destination, and node 12 lists 1 as its origin. Node 12's
            // name sits inside escaped designtimesettings XML rather than in activitydata.
            doc.LoadXml(
                "<nodelist>" +
                "<node><nodedata><nodeid>1</nodeid><isstartnode>0</isstartnode><nodetype>1</nodetype><originnodes/><destinationnodes><dest><key>12</key></dest></destinationnodes></nodedata>" +
                "<activitydata><taskname>Review</taskname></activitydata></node>" +
                "<node><nodedata><nodeid>12</nodeid><isstartnode>0</isstartnode><nodetype>5</nodetype><designtimesettings>&lt;designtimesettings&gt;&lt;name&gt;Done&lt;/name&gt;&lt;/designtimesettings&gt;</designtimesettings>" +
                "<originnodes><orig><key>1</key></orig></originnodes><destinationnodes/></nodedata></node>" +
                "</nodelist>");
            // Starts below the largest id in the XML, so the reader has to raise it to 12 through
            // the ref argument.
            short maxNodeId = 3;

            var nodes = new NodesListXml().GetNodeListForXml(doc.DocumentElement, ref maxNodeId);

            var review = (InternalNode)nodes["1"];
            var end = (InternalNode)nodes["12"];
            Assert.Equal(12, maxNodeId);
            Assert.Equal("Review", review.Name);
            // Although its isstartnode is 0, node 1 is read as the start node; it is the only node
            // here with no origin nodes.
            Assert.True(review.IsStartNode);
            // Links resolve to the same node objects held in the returned dictionary.
            Assert.Same(end, review.NextNodes["12"]);
            Assert.Equal(NodeTypes.EndNode, end.NodeType);
            Assert.Equal("Done", end.Name);
            Assert.False(end.IsStartNode);
            Assert.Same(review, end.PreviousNodes["1"]);
        }
    }
}
