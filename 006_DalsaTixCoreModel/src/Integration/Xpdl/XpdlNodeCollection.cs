/*
 * Builds the node list of one workflow process from the Activity elements of an XPDL process
 * element, then repairs and enriches the process graph around those nodes. ConvertFromXpdl numbers
 * each activity from 1 and lets each XpdlNode parse itself. For any node that carries a
 * collaboration node id, it records a CollaborationNode in the owning process. It then runs three
 * steps in a fixed order: add start and end nodes plus edges for nodes lacking them, copy edge
 * endpoints onto the collaboration nodes, and resolve message flow endpoints so that flows inside
 * this process are mapped. The transition collection and the package-level element are shared with
 * these steps and changed by them, and the Find methods search in list order, matching ids
 * ignoring case.
 */
using Agility.Common.Validation;
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;

using DalsaTix.Core.Model.Attachments;
using DalsaTix.Core.Model.CollaborationNodes;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.Xpdl;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Scripting;

namespace DalsaTix.Core.Model.Integration.Xpdl
{
    [CollectionDataContractAttribute()]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public class XpdlNodeCollection : BaseCollection<XpdlNode>
    {
        /// <summary>
        /// Id of the process that owns these nodes; it is handed to every node created here and
        /// used to look up the process and pool ids.
        /// </summary>
        private String ownerId = String.Empty;

        public XpdlNodeCollection(String id)
        {
            ownerId = id;
        }

        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        public void ConvertFromXpdl(XmlNode xmlNode, ResourceCollection processRoles, XpdlNodeTransitionCollection nodeTransitions, XpdlPackageLevelElement packageLevelElement)
        {
            // The package element supplies the XPath namespace context, the process list and the
            // message flows, so it is checked before any of them is used.
            ArgumentValidator.ValidateForNotNull("packageLevelElements", packageLevelElement);

            // When no list is returned nothing below runs: no nodes are added, no start or end
            // node is made and no message flows are resolved.
            XmlNodeList activityNodes = XpdlUtilityMethods.SelectNodeList(xmlNode, XpdlUtilityMethods.ConstructXPath("Activity"), packageLevelElement);

            if (activityNodes != null)
            {
                short nodeId = 1;

                // The process with this owner id has to be present in the package, because it is
                // passed to every node and its collaboration node list and message flow mapping
                // are written below.
                XpdlProcess process = packageLevelElement.WorkflowProcessCollection.FindProcess(ownerId);

                foreach (XmlNode activityNode in activityNodes)
                {
                    // Post-increment spelled out: the first activity gets id 1, the second 2, and
                    // the counter is left one past the last id used so that start and end nodes
                    // added later continue the sequence; past 32767 the short cast wraps in the
                    // default unchecked context.
                    short num = nodeId;
                    nodeId = (short)(num + 1);
                    XpdlNode node = new XpdlNode(num, ownerId);
                    node.ConvertFromXpdl(activityNode, processRoles, nodeTransitions, process, packageLevelElement);
                    Add(node);

                    // Only nodes with a collaboration node id get a CollaborationNode, whose id,
                    // name and swim lane identity are copied from the node; these same nodes are
                    // skipped when missing transitions are added and are later given origins and
                    // destinations.
                    if (!String.IsNullOrEmpty(node.CollaborationNodeId))
                    {
                        CollaborationNode collaborationNode = new CollaborationNode();
                        collaborationNode.Identity.Id = node.CollaborationNodeId;
                        collaborationNode.Identity.Name = node.NodeName;
                        collaborationNode.SwimLane = new SwimLanes.SwimLane();
                        collaborationNode.SwimLane.Identity = node.Lane;
                        process.CollaborationNodeCollection.Add(collaborationNode);
                    }
                }

                // Missing transitions are added first, so the later steps see the completed edge
                // and node lists; message flows are resolved last, when FindNode can also find any
                // start or end node added here.
                nodeId = AddMissingTrasitions(nodeTransitions, nodeId);
                ProcessCollaborationNodes(nodeTransitions, process);
                SetMessageFlowDetailsIfRequired(process, packageLevelElement);
            }
        }

        /// <summary>
        /// Linear scan by TextNodeId, ignoring case; the first match wins and null is returned when
        /// none matches.
        /// </summary>
        public XpdlNode FindNode(String nodeId)
        {
            foreach (XpdlNode node in this)
            {
                if (String.Compare(node.TextNodeId, nodeId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Maps a collaboration node id back to the text id of the node that carries it, ignoring
        /// case; String.Empty when no node carries it.
        /// </summary>
        public String FindCollaborationNodeId(String id)
        {
            foreach (XpdlNode node in this)
            {
                if (String.Compare(node.CollaborationNodeId, id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return node.TextNodeId;
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Returns the first node in list order whose type is EndPoint, or null; any later end
        /// points are ignored.
        /// </summary>
        public XpdlNode FindEndNode()
        {
            foreach (XpdlNode node in this)
            {
                if (node.NodeType == NodeType.EndPoint)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// The first activity is the first node in list order that is neither a start nor an end
        /// point; null when the list holds only those or is empty.
        /// </summary>
        public XpdlNode FindFirstActivityNode()
        {
            foreach (XpdlNode node in this)
            {
                if (node.NodeType != NodeType.EndPoint && node.NodeType != NodeType.StartPoint)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first StartPoint node in list order, or null.
        /// </summary>
        public XpdlNode FindStartNode()
        {
            foreach (XpdlNode node in this)
            {
                if (node.NodeType == NodeType.StartPoint)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds an end node with the fixed text id "Event" but does not add it, taking the next
        /// number from the shared counter; the caller adds it after its loop over this collection.
        /// </summary>
        private XpdlNode AddEndNode(ref short nodeId)
        {
            XpdlNode node = new XpdlNode(nodeId++, ownerId);
            node.TextNodeId = "Event";
            node.NodeName = "Event";
            node.NodeType = NodeType.EndPoint;
            node.EndNodeEventType = EndNodeEventType.Default;
            return node;
        }

        /// <summary>
        /// Same as AddEndNode for a start node with text id "StartEvent"; the caller adds it to the
        /// collection.
        /// </summary>
        private XpdlNode AddStartNode(ref short nodeId)
        {
            XpdlNode node = new XpdlNode(nodeId++, ownerId);
            node.TextNodeId = "StartEvent";
            node.NodeName = "StartEvent";
            node.NodeType = NodeType.StartPoint;
            node.StartNodeEventType = StartNodeEventType.Default;
            return node;
        }

        /// <summary>
        /// Gives every non-collaboration node at least one outgoing and one incoming edge, creating
        /// at most one start and one end node for this, and returns the advanced id counter. Nodes
        /// created here are added only after the loop, so the loop visits just the imported nodes.
        /// Example: start S and nodes B, C with edges S→B and B→C: only C lacks an outgoing edge,
        /// so end node "Event" is made with edge "EventCout" from C, and no start node is created.
        /// </summary>
        private short AddMissingTrasitions(XpdlNodeTransitionCollection nodeTransitions, short nodeId)
        {
            XpdlNode endNode = FindEndNode();
            XpdlNode startNode = FindStartNode();
            XpdlNode firstActivityNode = FindFirstActivityNode();
            Boolean isEndAdded = false;
            Boolean isStartAdded = false;

            foreach (XpdlNode node in this)
            {
                // If this is not a collaboration process node then check for regular missing transitions
                if (String.IsNullOrEmpty(node.CollaborationNodeId))
                {
                    // An end point needs no outgoing edge; any other node whose text id is the
                    // origin of no transition gets one.
                    if (node.NodeType != NodeType.EndPoint && nodeTransitions.FindDestinationNodes(node.TextNodeId).Count == 0)
                    {
                        // The end node is created as soon as any node lacks an outgoing edge,
                        // before the branch below is chosen, so it is also added when only a start
                        // point needed linking and was linked to the first activity.
                        if (endNode == null)
                        {
                            endNode = AddEndNode(ref nodeId);
                            isEndAdded = true;
                        }

                        // A start point without an outgoing edge is linked to the first activity
                        // instead of to the end; the id is destination text id, origin text id and
                        // "out", for example "A1S1out".
                        if (node.NodeType == NodeType.StartPoint && firstActivityNode != null)
                        {
                            nodeTransitions.AddTransition(firstActivityNode.TextNodeId + node.TextNodeId + "out", node.TextNodeId, firstActivityNode.TextNodeId);
                        }
                        else
                        {
                            nodeTransitions.AddTransition(endNode.TextNodeId + node.TextNodeId + "out", node.TextNodeId, endNode.TextNodeId);
                        }
                    }

                    // Mirror of the check above: a start point needs no incoming edge, and any
                    // other node that is the destination of no transition gets one.
                    if (node.NodeType != NodeType.StartPoint && nodeTransitions.FindOriginNodes(node.TextNodeId).Count == 0)
                    {
                        if (startNode == null)
                        {
                            startNode = AddStartNode(ref nodeId);
                            isStartAdded = true;
                        }

                        // An end point without an incoming edge is fed from the first activity;
                        // otherwise the edge comes from the start node, for example
                        // "StartEventB2in" when the start node was made here.
                        if (node.NodeType == NodeType.EndPoint && firstActivityNode != null)
                        {
                            nodeTransitions.AddTransition(firstActivityNode.TextNodeId + node.TextNodeId + "in", firstActivityNode.TextNodeId, node.TextNodeId);
                        }
                        else
                        {
                            nodeTransitions.AddTransition(startNode.TextNodeId + node.TextNodeId + "in", startNode.TextNodeId, node.TextNodeId);    
                        }                        
                    }
                }
            }

            //If start node is still null then it means that there is no transition for this node
            if (startNode == null)
            {
                // This runs when no start node existed and every node already had an incoming
                // edge, for example in a cycle or with only collaboration nodes. The first node in
                // the list is then given a start edge. An empty collection gives no first node, so
                // no start edge is added.
                XpdlNode firstNode = Count > 0 ? this[0] : null;

                if (firstNode != null)
                {
                    startNode = AddStartNode(ref nodeId);

                    nodeTransitions.AddTransition(startNode.TextNodeId + firstNode.TextNodeId + "in", startNode.TextNodeId, firstNode.TextNodeId);
                    isStartAdded = true;
                }
            }

            // Created nodes are appended after the imported ones, so the Find methods still meet
            // the imported nodes first.
            if (isStartAdded)
            {
                Add(startNode);
            }

            if (isEndAdded)
            {
                Add(endNode);
            }

            // The caller receives the counter one past the last id handed out, whether or not any
            // node was created.
            return nodeId;
        }

        /// <summary>
        /// For each collaboration node recorded in the process, finds the transitions leaving and
        /// entering its graph node. Each list is stored as one CollaborationNodeIdentity whose id
        /// joins the neighbours' collaboration ids with '~'. Destinations and Origins are replaced,
        /// not merged, and stay untouched when the node has no edge in that direction.
        /// </summary>
        private void ProcessCollaborationNodes(XpdlNodeTransitionCollection nodeTransitions, XpdlProcess mainProcess)
        {
            foreach (CollaborationNode collaborationNode in mainProcess.CollaborationNodeCollection)
            {
                // The collaboration id is mapped back to a text id because transitions are keyed
                // by text ids; an unknown id yields String.Empty, which is then searched as a text
                // id.
                String textCollaborationNodeId = FindCollaborationNodeId(collaborationNode.Identity.Id);
                ArrayList destinations = nodeTransitions.FindDestinationNodes(textCollaborationNodeId);

                if (destinations.Count > 0)
                {
                    collaborationNode.Destinations = new CollaborationNodeIdentityCollection();
                    CollaborationNodeIdentity ci = new CollaborationNodeIdentity();
                    ci.Id = GetDelimitedStringFromTransition(destinations);
                    collaborationNode.Destinations.Add(ci);
                }

                // When edges lead into the node, Origins is filled from the origins list.
                ArrayList origins = nodeTransitions.FindOriginNodes(textCollaborationNodeId);
                if (origins.Count > 0)
                {
                    collaborationNode.Origins = new CollaborationNodeIdentityCollection();
                    CollaborationNodeIdentity ci = new CollaborationNodeIdentity();
                    ci.Id = GetDelimitedStringFromTransition(origins);
                    collaborationNode.Origins.Add(ci);
                }
            }
        }

        /// <summary>
        /// Fills in missing origin and destination ids of the package's message flows from this
        /// process's nodes or from pools. A flow's id is added to MessageFlowMapping only when both
        /// ends were resolved in this call and have the same owner. An end already set before the
        /// call leaves its owner empty, so such a flow is not mapped here.
        /// </summary>
        private void SetMessageFlowDetailsIfRequired(XpdlProcess mainProcess, XpdlPackageLevelElement packageLevelElement)
        {
            // Only set messageflow details if message flows count is greater than zero, else return back
            if (packageLevelElement.MessageFlows.Count > 0)
            {
                String originOwnerId = String.Empty;
                String destOwnerId = String.Empty;

                foreach (XpdlMessageFlow xpdlMessageFlow in packageLevelElement.MessageFlows)
                {
                    // Reset for each flow so that owners found for one flow are never compared for
                    // the next.
                    originOwnerId = String.Empty;
                    destOwnerId = String.Empty;

                    if (String.IsNullOrEmpty(xpdlMessageFlow.MessageFlow.OriginId))
                    {
                        // A matching node in this process gives its numeric NodeId as an
                        // invariant-culture string, for example "3", or its collaboration node id
                        // when it has one; the owner is the node's OwnerId.
                        XpdlNode node = FindNode(xpdlMessageFlow.Source);

                        if (node != null)
                        {
                            if (String.IsNullOrEmpty(node.CollaborationNodeId))
                            {
                                xpdlMessageFlow.MessageFlow.OriginId = node.NodeId.ToString(CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                xpdlMessageFlow.MessageFlow.OriginId = node.CollaborationNodeId;
                            }

                            originOwnerId = node.OwnerId;
                        }
                        else
                        {
                            // Otherwise the source is looked up as a pool and the pool's process
                            // text id becomes the owner; an empty pool id leaves the owner empty
                            // and the flow unmapped.
                            xpdlMessageFlow.MessageFlow.OriginId = packageLevelElement.Pools.GetPoolId(xpdlMessageFlow.Source, ownerId);

                            if (!String.IsNullOrEmpty(xpdlMessageFlow.MessageFlow.OriginId))
                            {
                                XpdlPool pool = packageLevelElement.Pools.FindPool(xpdlMessageFlow.MessageFlow.OriginId);
                                
                                if(pool != null)
                                {
                                    originOwnerId = pool.TextProcessId;
                                }
                            }
                        }
                    }

                    if (String.IsNullOrEmpty(xpdlMessageFlow.MessageFlow.DestinationId))
                    {
                        // Resolved the same way as the origin above, using the flow's Target.
                        XpdlNode node = FindNode(xpdlMessageFlow.Target);

                        if (node != null)
                        {
                            if (String.IsNullOrEmpty(node.CollaborationNodeId))
                            {
                                xpdlMessageFlow.MessageFlow.DestinationId = node.NodeId.ToString(CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                xpdlMessageFlow.MessageFlow.DestinationId = node.CollaborationNodeId;
                            }

                            destOwnerId = node.OwnerId;
                        }
                        else
                        {
                            xpdlMessageFlow.MessageFlow.DestinationId = packageLevelElement.Pools.GetPoolId(xpdlMessageFlow.Target, ownerId);

                            if (!String.IsNullOrEmpty(xpdlMessageFlow.MessageFlow.DestinationId))
                            {
                                XpdlPool pool = packageLevelElement.Pools.FindPool(xpdlMessageFlow.MessageFlow.DestinationId);

                                if (pool != null)
                                {
                                    destOwnerId = pool.TextProcessId;
                                }
                            }
                        }
                    }

                    // Owners are compared with ==, which is ordinal and case-sensitive, unlike the
                    // id lookups; a flow whose ends belong to different processes is not mapped.
                    if (!String.IsNullOrEmpty(originOwnerId) && !String.IsNullOrEmpty(destOwnerId) && originOwnerId == destOwnerId && !String.IsNullOrEmpty(xpdlMessageFlow.MessageFlow.OriginId) && !String.IsNullOrEmpty(xpdlMessageFlow.MessageFlow.DestinationId))
                    {
                        mainProcess.MessageFlowMapping.Add(xpdlMessageFlow.Id);
                    }
                }
            }
        }

        // This is to get text node id here... its a collaboration process and delimited values
        // are required to show in timelines near the node (right click option)
        private String GetDelimitedStringFromTransition(ArrayList trnasitions)
        {
            // Example: transitions to text ids B and C whose nodes carry collaboration ids cB and
            // cC give "cB~cC". The separator is added only once result is non-empty, so a leading
            // node with no collaboration id adds nothing and no separator: X (none) then C gives
            // "cC".
            String result = String.Empty;

            foreach (String transitionId in trnasitions)
            {
                if (!String.IsNullOrEmpty(result))
                {
                    result += "~";
                }

                // Every id in the list must match a node in this collection, since the found node
                // is dereferenced.
                XpdlNode node = FindNode(transitionId);
                result += node.CollaborationNodeId;
            }

            return result;
        }
    }
}
