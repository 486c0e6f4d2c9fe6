/*
 * Records one TransitionRef of a node and classifies it as outgoing or incoming for that node.
 * ConvertFromXpdl reads the reference's Id and looks it up among the transitions as an edge
 * leaving the given node text id. A hit sets OutTransition and keeps the edge in NodeTransition.
 * Any miss, including an id that matches no transition at all, sets InTransition and leaves
 * NodeTransition null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Integration.Xpdl
{
    [DataContractAttribute()]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public class XpdlNodeTransitionReference
    {
        [DataMemberAttribute()]
        public XpdlTransitionType TransitionType { get; set; }

        [DataMemberAttribute()]
        public String TransitionId { get; set; }

        [DataMemberAttribute()]
        public XpdlNodeTransition NodeTransition { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        public void ConvertFromXpdl(XmlNode xmlNode, String textNodeId, XpdlNodeTransitionCollection transitions)
        {
            ArgumentValidator.ValidateForNotNull("transitions", transitions);
            TransitionId = XpdlUtilityMethods.GetAttributeValue(xmlNode, "Id");
            // The type below is derived solely from whether this lookup found an edge.
            NodeTransition = transitions.FindOutTransition(TransitionId, textNodeId);

            if (NodeTransition != null)
            {
                TransitionType = XpdlTransitionType.OutTransition;
            }
            else
            {
                TransitionType = XpdlTransitionType.InTransition;
            }
        }
    }
}
