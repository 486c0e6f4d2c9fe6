/*
 * Writes the node data XML of process map nodes held as InternalNode objects. The three Replace
 * methods each wrap the node's NodeXml fragment in a temporary node root so it parses as one
 * document. Each one swaps a single existing element for a new one built from the node's
 * properties, then stores the root's inner XML back into NodeXml. GetXML instead builds a new
 * nodedata element from scratch in a document the caller supplies. It fills the node's id, type
 * and start flag, fixed default values, and the lists of dependant, destination and origin nodes.
 * Every linked-node entry has the same layout: a nodeid and a numeric nodetype.
 */
using System;
using System.Xml;
using DalsaTix.Core.Model.Processes;
using Agility.Common.Validation;
using DalsaTix.Integration.Common.Xml;
using System.Globalization;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.CustomProcess
{
    public class NodeDataXml
    {
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters"
            , MessageId = "System.Xml.XmlDocument.CreateTextNode(System.String)"
            , Justification = "porting as it is")]
        public void ReplaceIsStartXML(InternalNode objectNode)
        {
            // A null objectNode fails validation before any parsing takes place.
            ArgumentValidator.ValidateForNotNull("objectNode", objectNode);

            XmlDocument nodeDoc = null;

            // The wrapper root lets a fragment with several top-level elements parse as one
            // document; the wrapper is dropped again when InnerXml is written back.
            nodeDoc = XmlHelper.GetXmlDocument(string.Format(CultureInfo.InvariantCulture,
                    "<node>{0}</node>", objectNode.NodeXml), null);

            XmlNode currentNode;
            XmlElement element = nodeDoc.CreateElement("isstartnode");
	        XmlText xmlText;
            // The start flag is written as 1 or 0.
            if (objectNode.IsStartNode)
            {
                xmlText = nodeDoc.CreateTextNode("1");
            }
            else
            {
                xmlText = nodeDoc.CreateTextNode("0");
            }
            element.AppendChild(xmlText);
            // The fragment must already contain nodedata/isstartnode. The new element replaces it
            // in place, so its position among its siblings is kept.
            currentNode = nodeDoc.DocumentElement.SelectSingleNode("nodedata/isstartnode");
            currentNode.ParentNode.ReplaceChild(element, currentNode);

            // Only the wrapper's inner XML is stored, so NodeXml keeps the shape of a rootless
            // fragment.
            objectNode.NodeXml = nodeDoc.DocumentElement.InnerXml;
        }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "IDXML"
            , Justification = "porting as it is")]
        public void ReplaceTrueIDXML(InternalNode objectNode)
        {
            ArgumentValidator.ValidateForNotNull("objectNode", objectNode);

            XmlDocument nodeDoc = null;

            nodeDoc = XmlHelper.GetXmlDocument(string.Format(CultureInfo.InvariantCulture,
                    "<node>{0}</node>", objectNode.NodeXml), null);

            XmlNode currentNode;
            XmlElement element = nodeDoc.CreateElement("trueid");
            // The text is TruePathNodeId exactly as given, with no formatting.
            XmlText xmlText = nodeDoc.CreateTextNode(objectNode.TruePathNodeId);
            element.AppendChild(xmlText);
            // The path here is decisiondata/trueid, not under nodedata, so the fragment must
            // already hold a decisiondata section with a trueid element.
            currentNode = nodeDoc.DocumentElement.SelectSingleNode("decisiondata/trueid");
            currentNode.ParentNode.ReplaceChild(element, currentNode);

            objectNode.NodeXml = nodeDoc.DocumentElement.InnerXml;
        }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML"
            , Justification = "porting as it is")]
        public void ReplaceOriginsDestinationsXML(InternalNode objectNode)
        {
            ArgumentValidator.ValidateForNotNull("objectNode", objectNode);

            XmlDocument nodeDoc = null;

            nodeDoc = XmlHelper.GetXmlDocument(string.Format(CultureInfo.InvariantCulture,
                    "<node>{0}</node>", objectNode.NodeXml), null);

            XmlNode currentNode;
            // The new destination list starts empty and replaces the old one even when NextNodes
            // is empty, which clears any earlier entries.
            XmlElement destinationNodes = nodeDoc.CreateElement("destinationnodes");
            XmlElement element, subElement;
            XmlText xmlText;

            if (objectNode.NextNodes.Count != 0)
            {
                subElement = destinationNodes;
                for (int index = 0; index < objectNode.NextNodes.Count; index++)
                {
                    // Entries are read by index position in NextNodes; null entries are skipped
                    // and produce no destinationnode.
                    InternalNode currentInternalNode = (InternalNode)objectNode.NextNodes.GetByIndex(index);

                    if (currentInternalNode != null)
                    {
                        element = nodeDoc.CreateElement("destinationnode");
                        subElement.AppendChild(element);

                        currentNode = nodeDoc.CreateElement("nodeid");
                        // The node id uses invariant culture. The node type is cast to int and
                        // written in decimal, so an enum value of 3 becomes the text 3.
                        xmlText = nodeDoc.CreateTextNode(currentInternalNode.NodeId.ToString(CultureInfo.InvariantCulture));
                        currentNode.AppendChild(xmlText);
                        element.AppendChild(currentNode);

                        currentNode = nodeDoc.CreateElement("nodetype");
                        xmlText = nodeDoc.CreateTextNode(((int)currentInternalNode.NodeType).ToString("D"));
                        currentNode.AppendChild(xmlText);
                        element.AppendChild(currentNode);
                    }
                }
            }

            currentNode = nodeDoc.DocumentElement.SelectSingleNode("nodedata/destinationnodes");
            currentNode.ParentNode.ReplaceChild(destinationNodes, currentNode);

            XmlElement originNodes = nodeDoc.CreateElement("originnodes");

            // A start node always gets an empty originnodes element, whatever PreviousNodes holds.
            if ((!(objectNode.IsStartNode)) && objectNode.PreviousNodes.Count != 0)
            {
                subElement = originNodes;
                for (int index = 0; index < objectNode.PreviousNodes.Count; index++)
                {
                    InternalNode currentInternalNode = (InternalNode)objectNode.PreviousNodes.GetByIndex(index);

                    if (currentInternalNode != null)
                    {
                        element = nodeDoc.CreateElement("originnode");
                        subElement.AppendChild(element);

                        currentNode = nodeDoc.CreateElement("nodeid");
                        xmlText = nodeDoc.CreateTextNode(currentInternalNode.NodeId.ToString(CultureInfo.InvariantCulture));
                        currentNode.AppendChild(xmlText);
                        element.AppendChild(currentNode);

                        currentNode = nodeDoc.CreateElement("nodetype");
                        xmlText = nodeDoc.CreateTextNode(((int)currentInternalNode.NodeType).ToString("D"));
                        currentNode.AppendChild(xmlText);
                        element.AppendChild(currentNode);
                    }
                }
            }

            // The fragment must already contain both nodedata/destinationnodes and
            // nodedata/originnodes, because each is replaced rather than added.
            currentNode = nodeDoc.DocumentElement.SelectSingleNode("nodedata/originnodes");
            currentNode.ParentNode.ReplaceChild(originNodes, currentNode);

            objectNode.NodeXml = nodeDoc.DocumentElement.InnerXml;
        }

        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes"
            , MessageId = "System.Xml.XmlNode", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "objectNodeList"
            , Justification ="porting as it is")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters"
            , MessageId = "System.Xml.XmlDocument.CreateTextNode(System.String)"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "oNodeList"
            , Justification = "Ported as it is")]
        public XmlElement GetXML(XmlDocument xmlMainDoc, string processId, double version, SortedList objectNodeList, InternalNode objectNode)
        {
            ArgumentValidator.ValidateForNotNull("xmlMainDoc", xmlMainDoc);
            ArgumentValidator.ValidateForNotNull("objectNode", objectNode);

            // The element is created by xmlMainDoc but never attached to it; the caller must
            // append the returned nodedata element where it belongs.
            XmlElement nodeDataElement = xmlMainDoc.CreateElement("nodedata");
            XmlElement currentNode;
            XmlElement element, subElement;
            XmlText xmlText;

            currentNode = xmlMainDoc.CreateElement("processid");
            xmlText = xmlMainDoc.CreateTextNode(processId);
            currentNode.AppendChild(xmlText);
            nodeDataElement.AppendChild(currentNode);

            currentNode = xmlMainDoc.CreateElement("version");
            // The version is written with exactly six decimals in invariant culture, so 1.5
            // becomes 1.500000 whatever the thread culture is.
            xmlText = xmlMainDoc.CreateTextNode(version.ToString("0.000000", CultureInfo.InvariantCulture));
            currentNode.AppendChild(xmlText);
            nodeDataElement.AppendChild(currentNode);

            currentNode = xmlMainDoc.CreateElement("nodeid");
            xmlText = xmlMainDoc.CreateTextNode(objectNode.NodeId.ToString(CultureInfo.InvariantCulture));
            currentNode.AppendChild(xmlText);
            nodeDataElement.AppendChild(currentNode);

            currentNode = xmlMainDoc.CreateElement("isstartnode");
            if (objectNode.IsStartNode)
            {
                xmlText = xmlMainDoc.CreateTextNode("1");
            }
            else
            {
                xmlText = xmlMainDoc.CreateTextNode("0");
            }
            currentNode.AppendChild(xmlText);
            nodeDataElement.AppendChild(currentNode);

            currentNode = xmlMainDoc.CreateElement("nodetype");
	        // NodeType is written in decimal form, matching the numeric nodetype text of the
	        // linked-node entries.
	        xmlText = xmlMainDoc.CreateTextNode(objectNode.NodeType.ToString("D"));
            currentNode.AppendChild(xmlText);
            nodeDataElement.AppendChild(currentNode);

            // This element and the three that follow hold constant values that do not depend on
            // the node: 100, an empty name, 5 and 0.
            currentNode = xmlMainDoc.CreateElement("activationprobability");
            xmlText = xmlMainDoc.CreateTextNode("100");
            currentNode.AppendChild(xmlText);
            nodeDataElement.AppendChild(currentNode);

            currentNode = xmlMainDoc.CreateElement("embeddedname");
            xmlText = xmlMainDoc.CreateTextNode("");
            currentNode.AppendChild(xmlText);
            nodeDataElement.AppendChild(currentNode);

            currentNode = xmlMainDoc.CreateElement("titleposno");
            xmlText = xmlMainDoc.CreateTextNode("5");
            currentNode.AppendChild(xmlText);
            nodeDataElement.AppendChild(currentNode);

            currentNode = xmlMainDoc.CreateElement("embeddedproccount");
            xmlText = xmlMainDoc.CreateTextNode("0");
            currentNode.AppendChild(xmlText);
            nodeDataElement.AppendChild(currentNode);


            // The dependants element is attached before it is filled. Entries are added only for a
            // non-start node with dependants, so a start node always gets an empty dependants
            // element.
            currentNode = xmlMainDoc.CreateElement("dependants");
            nodeDataElement.AppendChild(currentNode);

            if ((!(objectNode.IsStartNode)) && objectNode.DependantNodes.Count != 0)
            {
                // currentNode is reused for every child element inside the loop, so the container
                // is held in subElement.
                subElement = currentNode;
                for (int index = 0; index < objectNode.DependantNodes.Count; index++)
                {
                    // As with the other lists, entries are read by index, and null entries are
                    // skipped.
                    InternalNode currentInternalNode = (InternalNode)objectNode.DependantNodes.GetByIndex(index);

                    if (currentInternalNode != null)
                    {
                        element = xmlMainDoc.CreateElement("dependant");
                        subElement.AppendChild(element);

                        currentNode = xmlMainDoc.CreateElement("nodeid");
                        xmlText = xmlMainDoc.CreateTextNode(currentInternalNode.NodeId.ToString(CultureInfo.InvariantCulture));
                        currentNode.AppendChild(xmlText);
                        element.AppendChild(currentNode);

                        currentNode = xmlMainDoc.CreateElement("nodetype");
                        xmlText = xmlMainDoc.CreateTextNode(((int)currentInternalNode.NodeType).ToString("D"));
                        currentNode.AppendChild(xmlText);
                        element.AppendChild(currentNode);
                    }
                }
            }

            // currentNode is pointed at a new container here, so this section attaches to
            // nodeDataElement and not to the last nodetype child from the dependants loop.
            currentNode = xmlMainDoc.CreateElement("destinationnodes");
            nodeDataElement.AppendChild(currentNode);

            if (objectNode.NextNodes.Count != 0)
            {
                subElement = currentNode;
                for (int index = 0; index < objectNode.NextNodes.Count; index++)
                {
                    InternalNode currentInternalNode = (InternalNode)objectNode.NextNodes.GetByIndex(index);

                    if (currentInternalNode != null)
                    {
                        element = xmlMainDoc.CreateElement("destinationnode");
                        subElement.AppendChild(element);

                        currentNode = xmlMainDoc.CreateElement("nodeid");
                        xmlText = xmlMainDoc.CreateTextNode(currentInternalNode.NodeId.ToString(CultureInfo.InvariantCulture));
                        currentNode.AppendChild(xmlText);
                        element.AppendChild(currentNode);

                        currentNode = xmlMainDoc.CreateElement("nodetype");
                        xmlText = xmlMainDoc.CreateTextNode(((int)currentInternalNode.NodeType).ToString("D"));
                        currentNode.AppendChild(xmlText);
                        element.AppendChild(currentNode);
                    }
                }
            }

            currentNode = xmlMainDoc.CreateElement("originnodes");
            nodeDataElement.AppendChild(currentNode);

            // The same rule as for dependants applies: a start node gets no origin entries, only
            // the empty element.
            if ((!(objectNode.IsStartNode)) && objectNode.PreviousNodes.Count != 0)
            {
                subElement = currentNode;
                for (int index = 0; index < objectNode.PreviousNodes.Count; index++)
                {
                    InternalNode currentInternalNode = (InternalNode)objectNode.PreviousNodes.GetByIndex(index);

                    if (currentInternalNode != null)
                    {
                        // Add origin node, node type to the origin nodes
                        element = xmlMainDoc.CreateElement("originnode");
                        subElement.AppendChild(element);

                        currentNode = xmlMainDoc.CreateElement("nodeid");
                        xmlText = xmlMainDoc.CreateTextNode(currentInternalNode.NodeId.ToString(CultureInfo.InvariantCulture));
                        currentNode.AppendChild(xmlText);
                        element.AppendChild(currentNode);

                        currentNode = xmlMainDoc.CreateElement("nodetype");
                        xmlText = xmlMainDoc.CreateTextNode(((int)currentInternalNode.NodeType).ToString("D"));
                        currentNode.AppendChild(xmlText);
                        element.AppendChild(currentNode);
                    }
                }
            }

            // Child order is fixed: processid, version, nodeid, isstartnode, nodetype, the four
            // constant fields, then dependants, destinationnodes and originnodes. The Replace
            // methods later find the last two by their nodedata paths.
            return nodeDataElement;
        }
    }
}
