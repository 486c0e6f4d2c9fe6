/*
 * Converts between a map's nodelist XML and a SortedList of InternalNode objects, in both
 * directions. GetNodeListForXml reads each node element into an InternalNode keyed by its node id
 * text and raises the caller's maxNodeId. Only after every node is in the list does it make a
 * second pass, in which SetNodeOriginsDestinations links each node to its previous and next nodes
 * by those keys. GetXML walks InternalMapInfo.Nodes and writes a nodelist element. For decision,
 * embedded, new-sub-job and other nodes it reuses the stored inner XML; for the rest it generates
 * nodetype and node data, plus activity data for manual activities. The mapXMLCommon field is used
 * only while reading.
 */
namespace DalsaTix.Core.CustomProcess
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Xml;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Server;
    using DalsaTix.Integration.Common.Xml;
    
    /// <summary>
    /// Assembles the MapXML document fragment for nodes of a process map.
    /// </summary>    
    public class NodesListXml
    {
        /// <summary>
        /// Created once per instance and used by GetNodeListForXml to look up the name of the
        /// process referenced by an embedded node.
        /// </summary>
        private MapXmlCommon mapXMLCommon;

        /// <summary>
        /// Constructor
        /// </summary>
        public NodesListXml()
        {
            mapXMLCommon = new MapXmlCommon();
        }

        #region Public Methods

        /// <summary>
        /// Returns the MapXML document fragment describing the nodes in a list of nodes.
        /// </summary>
        /// <param name="xmlMainDoc">Main xml document to which the returned fragment will be added.</param>
        /// <param name="objectMapInfo">new InternalMapInfo property</param>
        /// <returns>The mapXML document element describing the nodes in the specified list of nodes.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "porting as it is")]
        public XmlElement GetXML(XmlDocument xmlMainDoc, InternalMapInfo objectMapInfo)
        {
            XmlElement nodeListTag;
            XmlElement nodeTag;
            XmlElement nodeTypeTag;
            XmlText nodeTypeText;
            // Counts only unnamed manual activities within one call, so the first unnamed one
            // becomes "Activity1" and the second "Activity2", whatever named activities lie
            // between them.
            int listCounter = 0;
            int index = 0;
            string activityName;
            string nodeExtnFlg;
            ArgumentValidator.ValidateForNotNull("objectMapInfo", objectMapInfo);
            ArgumentValidator.ValidateForNotNull("xmlMainDoc", xmlMainDoc);

            nodeListTag = xmlMainDoc.CreateElement("nodelist");
            // Nodes is read by position through GetByIndex. When it is a string-keyed SortedList
            // like the one GetNodeListForXml builds, nodes come out in key text order rather than
            // numeric order.
            while (index < objectMapInfo.Nodes.Count)
            {
                InternalNode node = (InternalNode)objectMapInfo.Nodes.GetByIndex(index++);
                //the key index of sortedlist is a string
                if (node.IsValid)
                {
                    // Reset for each node; only manual activities fill these values, and only
                    // ActivityDataXml consumes them.
                    activityName = string.Empty;
                    nodeExtnFlg = string.Empty;
                    if (node.NodeType == NodeTypes.ManualActivity)
                    {
                        // A name made only of spaces counts as missing; a non-blank name is kept
                        // with its surrounding spaces.
                        if (node.Name.Trim().Length > 0)
                        {
                            activityName = node.Name;
                        }
                        else
                        {
                            listCounter++;
                            activityName = "Activity" + listCounter.ToString(CultureInfo.InvariantCulture);
                        }

                        nodeExtnFlg = "2";
                    }

                    // Caps the name at 40 characters, e.g. a 45-character task name keeps its
                    // first 40; generated names such as "Activity12" are already shorter.
                    if (activityName.Length > 40)
                    {
                        activityName = activityName.Substring(0, 40);
                    }

                    nodeTag = xmlMainDoc.CreateElement("node");

                    NodeDataXml nodeDataTag = new NodeDataXml();
                    // These types take their content from the node's stored NodeXml, which
                    // GetNodeListForXml fills from the source node element, instead of having it
                    // regenerated.
                    if (node.NodeType == NodeTypes.Decision 
                        || node.NodeType == NodeTypes.Embedded 
                        || node.NodeType == NodeTypes.NewSubJob
                        || node.NodeType == NodeTypes.Other)
                    {
                        // Processing for imported map.
                        nodeDataTag.ReplaceIsStartXML(node);
                        nodeDataTag.ReplaceOriginsDestinationsXML(node);
                        // Only decisions with a recorded true-path id get this call;
                        // GetNodeListForXml sets TruePathNodeId only for decision nodes, from
                        // decisiondata/trueid.
                        if (node.NodeType == NodeTypes.Decision && node.TruePathNodeId.Length != 0)
                        {
                            nodeDataTag.ReplaceTrueIDXML(node);
                        }
                        
                        // Replace the whole node section for imported map.
                        nodeTag.InnerXml = node.NodeXml;
                    }
                    else
                    {
                        // processing for srp import
                        nodeTypeTag = xmlMainDoc.CreateElement("nodetype");
                        // Format "D" writes the enum's numeric value rather than its name, the
                        // same numeric form GetNodeListForXml compares nodetype text against.
                        nodeTypeText = xmlMainDoc.CreateTextNode(((NodeTypes)node.NodeType).ToString("D"));
                        nodeTypeTag.AppendChild(nodeTypeText);
                        nodeTag.AppendChild(nodeTypeTag);                    
                        // Node data needs the map's process id and version and the whole node
                        // collection, not just the current node.
                        nodeTag.AppendChild(nodeDataTag.GetXML(xmlMainDoc, objectMapInfo.ProcessId, objectMapInfo.Version, objectMapInfo.Nodes, node));
                    }
                    
                    // nodeTag is already in the list when activity data is appended below; because
                    // it is the same element, the activity data still lands inside it, after
                    // nodetype and node data.
                    nodeListTag.AppendChild(nodeTag);
                    if (node.NodeType == NodeTypes.ManualActivity)
                    {
                        ActivityDataXml activityDataTag = new ActivityDataXml();
                        nodeTag.AppendChild(activityDataTag.GetXML(xmlMainDoc, node, objectMapInfo, activityName, nodeExtnFlg));
                    }
                }
            }

            // Nodes whose IsValid is false are left out, so an empty or all-invalid collection
            // yields an empty nodelist element; it is created by xmlMainDoc but not attached, and
            // the caller appends it.
            return nodeListTag;
        }

        /// <summary>
        /// Returns a sorted list containing nodes of the specified node list. Passed maxNodeId is used to generate unique keys for nodes in list.
        /// </summary>
        /// <param name="nodesList">The node xml list.</param>
        /// <param name="maxNodeId">Largest node id in specified list of nodes.</param>
        /// <returns>A sorted list containing nodes of the specified node list.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "this to port the code from TA 5.5")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        public SortedList GetNodeListForXml(XmlNode nodesList, ref short maxNodeId)
        {
            ArgumentValidator.ValidateForNotNull("nodesList", nodesList);
            SortedList nodes = new SortedList();

            // Each child is expected to contain nodedata/nodeid, nodedata/isstartnode and
            // nodedata/nodetype, which are read unconditionally.
            foreach (XmlNode node in nodesList.ChildNodes)
            {
                InternalNode currentNode = new InternalNode();
                // The inner XML is kept whole; SetNodeOriginsDestinations reparses it, and GetXML
                // copies it back out for non-activity nodes.
                currentNode.NodeXml = node.InnerXml;
                XmlNode nodeIdNode = node.SelectSingleNode("nodedata/nodeid");
                // Parsed with invariant culture as a 16-bit value, so text such as "40000" or
                // "abc" throws and ends the whole read.
                currentNode.NodeId = short.Parse(nodeIdNode.InnerText, CultureInfo.InvariantCulture);

                // maxNodeId is only ever raised, so the caller's value acts as a floor: starting
                // at 0 with ids 3, 7 and 5 it ends at 7, while starting at 10 it stays 10.
                if (currentNode.NodeId > maxNodeId)
                {
                    maxNodeId = currentNode.NodeId;
                }

                nodeIdNode = node.SelectSingleNode("nodedata/isstartnode");
                // Any text that parses to 1, such as "1" or "01", marks a start node.
                // SetNodeOriginsDestinations may still set it later for nodes without origins.
                if (short.Parse(nodeIdNode.InnerText, CultureInfo.InvariantCulture) == 1)
                {
                    currentNode.IsStartNode = true;
                }
                else
                {
                    currentNode.IsStartNode = false;
                }

                nodeIdNode = node.SelectSingleNode("nodedata/nodetype");

                // The text is compared as a string with each type's numeric form, so only exact
                // matches are recognised; any other value leaves NodeType as InternalNode sets it
                // and sends the node down the activity path below.
                if (nodeIdNode.InnerText == ((int)NodeTypes.EndNode).ToString("D"))
                {
                    currentNode.NodeType = NodeTypes.EndNode;
                }
                else if (nodeIdNode.InnerText == ((int)NodeTypes.Embedded).ToString("D"))
                {
                    // Embedded Process node.
                    currentNode.NodeType = NodeTypes.Embedded;
                }
                else if (nodeIdNode.InnerText == ((int)NodeTypes.Decision).ToString("D"))
                {
                    // Decision node.
                    currentNode.NodeType = NodeTypes.Decision;
                }

                if (currentNode.NodeType == NodeTypes.EndNode)
                {
                    // The default name is "END" plus the id, e.g. id 12 gives name "END12" and key
                    // "12"; origin and destination references must match that key text.
                    currentNode.Name = "END" + currentNode.NodeId.ToString("D", CultureInfo.InvariantCulture);
                    currentNode.Key = currentNode.NodeId.ToString("D", CultureInfo.InvariantCulture);

                    // process end node name from designtimesettings XML section.
                    XmlNode designTimeSettingsNode = node.SelectSingleNode("nodedata/designtimesettings");
                    // This element's text is itself an XML document, which
                    // GetNodeNamesfromDesignTimeSettingXml parses separately.
                    string designTimeSettingsXML = designTimeSettingsNode.InnerText;
                    if (!string.IsNullOrEmpty(designTimeSettingsXML))
                    {
                        // If that document has no name element, the result is an empty string,
                        // replacing the "END12"-style default.
                        currentNode.Name = GetNodeNamesfromDesignTimeSettingXml(designTimeSettingsXML);
                    }
                }
                else if (currentNode.NodeType == NodeTypes.Embedded)
                {
                    nodeIdNode = node.SelectSingleNode("nodedata/embeddedname");
                    // embeddedname holds a process id; only the name of the returned identity is
                    // kept.
                    ProcessIdentity name = mapXMLCommon.GetProcessNameVerForID(nodeIdNode.InnerText);
                    currentNode.Name = name.Name;
                    currentNode.Key = currentNode.NodeId.ToString("D", CultureInfo.InvariantCulture);
                }
                else
                {
                    if (currentNode.NodeType == NodeTypes.Decision)
                    {
                        nodeIdNode = node.SelectSingleNode("decisiondata/decisionname");
                        currentNode.Name = nodeIdNode.InnerText;
                        currentNode.Key = currentNode.NodeId.ToString("D", CultureInfo.InvariantCulture);
                        nodeIdNode = node.SelectSingleNode("decisiondata/trueid");
                        currentNode.TruePathNodeId = nodeIdNode.InnerText;
                }
                else
                {
                    nodeIdNode = node.SelectSingleNode("activitydata/taskname");
                    currentNode.Name = nodeIdNode.InnerText;
                    currentNode.Key = currentNode.NodeId.ToString("D", CultureInfo.InvariantCulture);

                    // Node with the createnewjobinfo has a CNJProcessId not empty.
                    nodeIdNode = node.SelectSingleNode("activitydata/createnewjobinfo/cnjprocessid");
                        // createnewjobinfo may be absent, hence the null test. A blank id is
                        // ignored, while a non-blank one is stored untrimmed and turns the node
                        // into NewSubJob, which GetXML then writes from its stored XML.
                        if ((nodeIdNode != null) && (nodeIdNode.InnerText.Trim().Length != 0))
                    {
                        currentNode.CNJProcessId = nodeIdNode.InnerText;
                        currentNode.NodeType = NodeTypes.NewSubJob;
                    }
                }
                }

                // SortedList.Add throws on a duplicate key, so two nodes with the same id stop the
                // read.
                nodes.Add(currentNode.Key, currentNode);
            }

            // Linking waits until every node is in the list, because an origin or destination can
            // name a node that appears later in the input.
            int index = 0;
            while (index < nodes.Count)
            {
                InternalNode node = (InternalNode)nodes.GetByIndex(index++);
                SetNodeOriginsDestinations(nodes, node);
            }

            return nodes;
        }
        #endregion Public methods

        #region Private Methods
        /// <summary>
        /// Associates the specified node with its origins & destinations.
        /// </summary>
        /// <param name="sortedNodesList">The sorted node xml list.</param>
        /// <param name="internalNode">The internal node.
        /// </param>
        private void SetNodeOriginsDestinations(SortedList sortedNodesList, InternalNode internalNode)
        {
            // Wrapping the stored inner XML in a node element gives it a single root, so the
            // nodedata paths resolve from that root.
            string xmlString = string.Format(CultureInfo.InvariantCulture, "<node>{0}</node>", internalNode.NodeXml);
            XmlDocument xmlDoc = XmlHelper.GetXmlDocument(xmlString, null);
            XmlNode originsList = xmlDoc.DocumentElement.SelectSingleNode("nodedata/originnodes");
            XmlNode destsList = xmlDoc.DocumentElement.SelectSingleNode("nodedata/destinationnodes");

            // A node with no origins becomes a start node unless it is an end node; this can only
            // set IsStartNode, never clear the value read from isstartnode.
            if (originsList.ChildNodes.Count == 0)
            {
                if (internalNode.NodeType != NodeTypes.EndNode)
                {
                    internalNode.IsStartNode = true;
                }
            }
            else
            {
                foreach (XmlNode nodeOrgs in originsList.ChildNodes)
                {
                    // The text of each origin entry's first child is used as the key, so it must
                    // equal a node's id text exactly, e.g. "7" rather than "07"; the node found is
                    // stored under its own key.
                    InternalNode prevNode = (InternalNode)sortedNodesList[nodeOrgs.ChildNodes[0].InnerText];
                    internalNode.PreviousNodes.Add(prevNode.Key, prevNode);
                }
            }

            // Destinations are linked for every node type, end nodes included.
            foreach (XmlNode nodeDests in destsList.ChildNodes)
            {
                InternalNode nextNode = (InternalNode)sortedNodesList[nodeDests.ChildNodes[0].InnerText];
                internalNode.NextNodes.Add(nextNode.Key, nextNode);
            }
        }

        /// <summary>
        /// Gets the node names from the designtimesettings section of a nodedata section.
        /// </summary>
        /// <param name="designTimeSettingsXML">The design time settings XML string.
        /// </param>
        /// <returns>Node name from specified design time settings XML</returns>
        private string GetNodeNamesfromDesignTimeSettingXml(string designTimeSettingsXML)
        {
            // Stays empty when the settings have no name element.
            string name = string.Empty;
            XmlDocument xmlDoc;
            XmlNode designTimeSettingNode;
                        
            xmlDoc = XmlHelper.GetXmlDocument(designTimeSettingsXML, null);
            // The settings text is expected to have designtimesettings as its root element.
            designTimeSettingNode = xmlDoc.SelectSingleNode("designtimesettings");

            if (designTimeSettingNode.SelectSingleNode("name") != null)
            {
                name = designTimeSettingNode.SelectSingleNode("name").InnerText;
            }

            return name;
        }
        #endregion Private methods
    }
}
