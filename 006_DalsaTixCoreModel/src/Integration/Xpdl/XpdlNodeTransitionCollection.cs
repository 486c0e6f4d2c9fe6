/*
 * Holds the directed edges of a process and answers neighbour queries over them. Edges come from
 * the Transitions element, from association elements, or from AddTransition, which the node
 * collection uses to add missing start and end edges. The Find methods scan the whole list and
 * compare ids ordinally, ignoring case. When nothing matches they return empty lists or null.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Integration.Xpdl;

namespace DalsaTix.Core.Model.Integration.Xpdl
{
    [CollectionDataContractAttribute()]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public class XpdlNodeTransitionCollection : BaseCollection<XpdlNodeTransition>
    {
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        public void ConvertFromXpdl(XmlNode xmlNode, XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("packageLevelElements", packageLevelElement);

            // Reads the Transitions/Transition children in document order; a null list adds
            // nothing.
            XmlNodeList xpdlTransitions = XpdlUtilityMethods.SelectNodeList(xmlNode, XpdlUtilityMethods.ConstructXPath("Transitions", "Transition"), packageLevelElement);

            if (xpdlTransitions != null)
            {
                foreach (XmlNode xpdlTransition in xpdlTransitions)
                {
                    XpdlNodeTransition nodeTransition = new XpdlNodeTransition();
                    nodeTransition.ConvertFromXpdl(xpdlTransition, packageLevelElement);
                    Add(nodeTransition);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        public void SetAssociationsFromXpdl(XmlNodeList associationNodeList)
        {
            ArgumentValidator.ValidateForNotNull("AssociationNodeList", associationNodeList);

            if (associationNodeList != null)
            {
                foreach (XmlNode xpdlTransition in associationNodeList)
                {
                    XpdlNodeTransition nodeTransition = new XpdlNodeTransition();
                    nodeTransition.SetAssociationsFromXpdl(xpdlTransition);
                    Add(nodeTransition);
                }
            }
        }

        /// <summary>
        /// Returns the destination text ids of every edge leaving nodeId, in list order; parallel
        /// edges give repeated ids and no match gives an empty list rather than null, so callers
        /// can test Count directly.
        /// </summary>
        public ArrayList FindDestinationNodes(String nodeId)
        {
            ArrayList destinationNodes = new ArrayList();

            foreach (XpdlNodeTransition nodeTransition in this)
            {
                if (String.Compare(nodeTransition.OriginNode, nodeId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    destinationNodes.Add(nodeTransition.DestinationNode);
                }
            }

            return destinationNodes;
        }

        /// <summary>
        /// Mirror of FindDestinationNodes: the origin text ids of every edge entering nodeId.
        /// </summary>
        public ArrayList FindOriginNodes(String nodeId)
        {
            ArrayList originNodes = new ArrayList();

            foreach (XpdlNodeTransition nodeTransition in this)
            {
                if (String.Compare(nodeTransition.DestinationNode, nodeId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    originNodes.Add(nodeTransition.OriginNode);
                }
            }

            return originNodes;
        }

        /// <summary>
        /// Searches the given references, not this collection, and returns the origins of
        /// referenced transitions that end at nodeId; each reference's NodeTransition is read, so
        /// every reference passed in needs one.
        /// </summary>
        public ArrayList FindDependantNodes(XpdlNodeTransitionReferenceCollection nodeTransitionReferences, String nodeId)
        {
            ArgumentValidator.ValidateForNotNull("nodeTransitionReferences", nodeTransitionReferences);
            ArrayList nodes = new ArrayList();

            foreach (XpdlNodeTransitionReference nodeTransitionReference in nodeTransitionReferences)
            {
                if (String.Compare(nodeTransitionReference.NodeTransition.DestinationNode, nodeId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    nodes.Add(nodeTransitionReference.NodeTransition.OriginNode);
                }
            }

            return nodes;
        }

        /// <summary>
        /// Both the transition id and the origin must match, so an edge with this id that enters
        /// nodeId is not returned; XpdlNodeTransitionReference relies on this to tell outgoing from
        /// incoming references.
        /// </summary>
        public XpdlNodeTransition FindOutTransition(String transitionId, String nodeId)
        {
            foreach (XpdlNodeTransition nodeTransition in this)
            {
                if (String.Compare(nodeTransition.TransitionId, transitionId, StringComparison.OrdinalIgnoreCase) == 0 && String.Compare(nodeTransition.OriginNode, nodeId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return nodeTransition;
                }
            }

            return null;
        }

        /// <summary>
        /// Appends without looking for an existing edge with the same id or endpoints; the new edge
        /// has no condition text and NONE for both types.
        /// </summary>
        public void AddTransition(String transitionId, String originNodeId, String destinationNodeId)
        {
            XpdlNodeTransition nodeTransition = new XpdlNodeTransition();
            nodeTransition.TransitionId = transitionId;
            nodeTransition.DestinationNode = destinationNodeId;
            nodeTransition.OriginNode = originNodeId;
            Add(nodeTransition);
        }
    }
}
