/*
 * Holds one directed edge between two node text ids, optionally with a condition. It is filled
 * from either an XPDL Transition element or an association element. ConvertFromXpdl reads Id, From
 * and To plus an optional Condition child, while SetAssociationsFromXpdl reads Id, Source and
 * Target and leaves the condition fields at their defaults. Nothing here sets GatewayType, so it
 * keeps the NONE set by the constructor unless a caller assigns it.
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
    [DataContractAttribute()]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
    public class XpdlNodeTransition
    {
        /// <summary>
        /// Both enum fields start at NONE, so an edge built without a Condition element, or by
        /// AddTransition, reads as unconditional.
        /// </summary>
        public XpdlNodeTransition()
        {
            ConditionType = XpdlConditionType.NONE;
            GatewayType = XpdlGatewayType.NONE;
        }

        /// <summary>
        /// Text id of the node the edge leaves; the collections match it against node text ids
        /// ignoring case.
        /// </summary>
        [DataMemberAttribute()]
        public String OriginNode { get; set; }

        [DataMemberAttribute()]
        public String DestinationNode { get; set; }

        [DataMemberAttribute()]
        public String ConditionText { get; set; }

        [DataMemberAttribute()]
        public String TransitionId { get; set; }

        [DataMemberAttribute()]
        public XpdlGatewayType GatewayType { get; set; }

        [DataMemberAttribute()]
        public XpdlConditionType ConditionType { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        public void ConvertFromXpdl(XmlNode xmlNode, XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("packageLevelElements", packageLevelElement);

            TransitionId = XpdlUtilityMethods.GetAttributeValue(xmlNode, "Id");
            OriginNode = XpdlUtilityMethods.GetAttributeValue(xmlNode, "From");
            DestinationNode = XpdlUtilityMethods.GetAttributeValue(xmlNode, "To");

            // The Condition child is selected through the package's XPath context; without one the
            // edge keeps ConditionType NONE and a null ConditionText.
            XmlNode conditionNode = XpdlUtilityMethods.SelectNode(xmlNode, XpdlUtilityMethods.ConstructXPath("Condition"), packageLevelElement);

            if (conditionNode != null)
            {
                String attributeValue = XpdlUtilityMethods.GetAttributeValue(conditionNode, "Type");

                // Enum.IsDefined with a string accepts only an exact, case-sensitive member name,
                // so an unknown or differently cased Type leaves ConditionType at NONE instead of
                // reaching Enum.Parse.
                if (Enum.IsDefined(typeof(XpdlConditionType), attributeValue))
                {
                    ConditionType = (XpdlConditionType)Enum.Parse(typeof(XpdlConditionType), attributeValue);

                    // The inner text is kept only for the CONDITION type; other recognized types
                    // keep no text.
                    if (ConditionType == XpdlConditionType.CONDITION)
                    {
                        ConditionText = conditionNode.InnerText;
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        public void SetAssociationsFromXpdl(XmlNode xmlNode)
        {
            TransitionId = XpdlUtilityMethods.GetAttributeValue(xmlNode, "Id");
            OriginNode = XpdlUtilityMethods.GetAttributeValue(xmlNode, "Source");
            DestinationNode = XpdlUtilityMethods.GetAttributeValue(xmlNode, "Target");
        }
    }
}
