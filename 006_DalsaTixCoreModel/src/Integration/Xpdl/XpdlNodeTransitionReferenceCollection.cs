/*
 * Gathers a gateway's TransitionRef children and keeps only those matching the gateway's
 * direction. Each reference is parsed and classified by XpdlNodeTransitionReference, then filtered
 * on the gateway attribute: a Split keeps outgoing references and a Join keeps incoming ones. Any
 * other attribute value keeps none, so the collection stays empty.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.Xpdl;

namespace DalsaTix.Core.Model.Integration.Xpdl
{
    [CollectionDataContractAttribute()]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public class XpdlNodeTransitionReferenceCollection : BaseCollection<XpdlNodeTransitionReference>
    {
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        public void ConvertFromXpdl(XmlNode xmlNode, String textNodeId, XpdlNodeTransitionCollection transitions, XpdlGatewayAttributeType gatewayAttribute, XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("transitions", transitions);
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);
            // References are read in document order from the node's TransitionRefs element; a null
            // list leaves the collection empty.
            XmlNodeList xpdlTransitions = XpdlUtilityMethods.SelectNodeList(xmlNode, XpdlUtilityMethods.ConstructXPath("TransitionRefs", "TransitionRef"), packageLevelElement);

            if (xpdlTransitions != null)
            {
                foreach (XmlNode xpdlTransition in xpdlTransitions)
                {
                    XpdlNodeTransitionReference nodeTransitionReference = new XpdlNodeTransitionReference();
                    nodeTransitionReference.ConvertFromXpdl(xpdlTransition, textNodeId, transitions);

                    if (gatewayAttribute == XpdlGatewayAttributeType.Split)
                    {
                        if (nodeTransitionReference.TransitionType == XpdlTransitionType.OutTransition)
                        {
                            Add(nodeTransitionReference);
                        }
                    }
                    else if (gatewayAttribute == XpdlGatewayAttributeType.Join)
                    {
                        // Incoming references carry a null NodeTransition because the out-edge
                        // lookup failed for them, so Join entries hold only their TransitionId and
                        // type.
                        if (nodeTransitionReference.TransitionType == XpdlTransitionType.InTransition)
                        {
                            Add(nodeTransitionReference);
                        }
                    }
                }
            }
        }
    }
}
