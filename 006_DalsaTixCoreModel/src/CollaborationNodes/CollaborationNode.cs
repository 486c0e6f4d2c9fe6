/*
 * Holds one collaboration node's position, size, swim lane, identity and the ids of the nodes it
 * links from and to, and converts it to and from XML. ConvertFromXml fills it from child elements
 * of the given node, replacing Identity, Origins and Destinations, and replacing SwimLane only
 * when a non-empty lane element exists. ConvertToXml writes the same values back as one
 * collaborationnode element. Validate appends an error when the name is empty. ConvertToXml needs
 * Identity, SwimLane with its Identity, Origins and Destinations all set, as they are after a
 * ConvertFromXml that found a lane.
 */
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using System;
using System.Collections;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;

namespace DalsaTix.Core.Model.CollaborationNodes
{
    [DataContract]
    public class CollaborationNode
    {
        /// <summary>
        /// Layout values; all four start at 0 and are filled by ConvertFromXml or by the setters.
        /// </summary>
        private double collaborationNodeXPosition;
        private double collaborationNodeYPosition;

        private double height;
        private double width;
        /// <summary>
        /// Stays null until it is set, or until ConvertFromXml finds a non-empty lane element;
        /// ConvertToXml reads through it without a null check.
        /// </summary>
        private SwimLanes.SwimLane swimLane;

        /// <summary>
        /// Both stay null until ConvertFromXml or a setter assigns them; each holds identities
        /// whose Id is a linked node's id, and ConvertFromXml leaves their Name unset.
        /// </summary>
        private CollaborationNodeIdentityCollection origins;
        private CollaborationNodeIdentityCollection destinations;

        [DataMember]
        public double CollaborationNodeXPosition
        {
            get { return collaborationNodeXPosition; }
            set { collaborationNodeXPosition = value; }
        }

        [DataMember]
        public double CollaborationNodeYPosition
        {
            get { return collaborationNodeYPosition; }
            set { collaborationNodeYPosition = value; }
        }

        [DataMember]
        public double Height
        {
            get { return height; }
            set { height = value; }
        }

        [DataMember]
        public double Width
        {
            get { return width; }
            set { width = value; }
        }

        [DataMember]
        public Core.Model.SwimLanes.SwimLane SwimLane
        {
            get { return swimLane; }
            set { swimLane = value; }
        }

        [DataMember]
        public CollaborationNodeIdentityCollection Origins
        {
            get { return origins; }
            set { origins = value; }
        }

        [DataMember]
        public CollaborationNodeIdentityCollection Destinations
        {
            get { return destinations; }
            set { destinations = value; }
        }

        /// <summary>
        /// ConvertFromXml replaces this with a new instance on every call, so earlier Id and Name
        /// values are dropped.
        /// </summary>
        [DataMember]
        public CollaborationNodeIdentity Identity { get; set; }

        /// <summary>
        /// Converts an XML to a CollaborationNode object
        /// </summary>
        /// <param name="xmlData">xmlData</param>
        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // DO NOT add code to RuntimeCollaborationNode overriding ConvertFromXml method. Instead extend this method.
            Identity = new CollaborationNodeIdentity();

            // Each of these single elements is looked up relative to xmlData.XmlNode and must
            // exist. ValueAsDouble reads the text as an xs:double in invariant format, so "12.5"
            // gives 12.5 whatever the current culture, and text that is not a number throws.
            XPathNavigator navigator = xmlData.XmlNode.SelectSingleNode("xposition");
            CollaborationNodeXPosition = navigator.ValueAsDouble;

            navigator = xmlData.XmlNode.SelectSingleNode("yposition");
            CollaborationNodeYPosition = navigator.ValueAsDouble;

            navigator = xmlData.XmlNode.SelectSingleNode("width");
            Width = navigator.ValueAsDouble;

            navigator = xmlData.XmlNode.SelectSingleNode("height");
            Height = navigator.ValueAsDouble;

            // Id and Name are taken as raw text, so an empty id element gives an empty string
            // rather than null.
            navigator = xmlData.XmlNode.SelectSingleNode("id");
            Identity.Id = navigator.Value;

            navigator = xmlData.XmlNode.SelectSingleNode("name");
            Identity.Name = navigator.Value;

            // Origins is reset before parsing, so a node without an origins element ends up with
            // an empty collection rather than keeping old entries.
            Origins = new CollaborationNodeIdentityCollection();
            XPathNavigator cnOriginNavigator = xmlData.XmlNode.SelectSingleNode("origins");

            // Value is the concatenated text of every descendant, so an origins element whose
            // children are all empty is skipped entirely.
            if (cnOriginNavigator != null && !string.IsNullOrEmpty(cnOriginNavigator.Value))
            {
                XmlData OriginsOrderParam = new XmlData(cnOriginNavigator.OuterXml);
                XPathNavigator navigatorXml = OriginsOrderParam.XmlDocument.CreateNavigator();
                // Each child of "origins" becomes one identity whose Id is that child's text.
                XPathNodeIterator navigatorOrigin = navigatorXml.Select("origins/*");
                while (navigatorOrigin.MoveNext())
                {
                    CollaborationNodeIdentity collaborationNodeIdentity = new CollaborationNodeIdentity();
                    XPathNavigator originNavigator = navigatorOrigin.Current;
                    if (null != originNavigator)
                    {
                        collaborationNodeIdentity.Id = originNavigator.Value;
                    }
                    Origins.Add(collaborationNodeIdentity);
                }
            }

            // Destinations follow the same steps as origins: reset first, then fill only when the
            // destinations text is non-empty.
            Destinations = new CollaborationNodeIdentityCollection();
            XPathNavigator cnDestinationNavigator = xmlData.XmlNode.SelectSingleNode("destinations");

            if (cnDestinationNavigator != null && !string.IsNullOrEmpty(cnDestinationNavigator.Value))
            {
                XmlData DestinationsOrderParam = new XmlData(cnDestinationNavigator.OuterXml);
                XPathNavigator navigatorXml = DestinationsOrderParam.XmlDocument.CreateNavigator();
                // As with origins, each child gives one identity whose Id is that child's text.
                XPathNodeIterator navigatorDestination = navigatorXml.Select("destinations/*");
                while (navigatorDestination.MoveNext())
                {
                    CollaborationNodeIdentity collaborationNodeIdentity = new CollaborationNodeIdentity();
                    XPathNavigator destinationNavigator = navigatorDestination.Current;
                    if (null != destinationNavigator)
                    {
                        collaborationNodeIdentity.Id = destinationNavigator.Value;
                    }
                    Destinations.Add(collaborationNodeIdentity);
                }
            }

            // Unlike the other members, SwimLane is not reset here: when lane is missing or empty,
            // it keeps whatever it held before the call.
            XPathNavigator swimLaneNavigator = xmlData.XmlNode.SelectSingleNode("lane");

            if (swimLaneNavigator != null && !string.IsNullOrEmpty(swimLaneNavigator.Value))
            {
                SwimLanes.SwimLane swimlaneParam = new SwimLanes.SwimLane();
                // Parsing the lane is handed to SwimLane.ConvertFromXml through a fresh XmlData.
                // That XmlData is built from the lane navigator and the outer xmlData, and its Xml
                // is set to the lane's inner markup.
                XmlData swimLaneConverter = new XmlData(swimLaneNavigator, xmlData);
                swimLaneConverter.Xml = swimLaneNavigator.InnerXml;
                swimlaneParam.ConvertFromXml(swimLaneConverter);
                SwimLane = swimlaneParam;
            }
        }

        ///<summary>
        ///Converts the CollaborationNode to an Generic XMLData object for serialization.
        ///</summary>        
        ///<param name="xmlData">Generic XML object</param>
        ///<returns>Generic XML object</returns>
        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // Elements are built in a separate XmlDocument rather than in xmlData's, and only the
            // resulting markup string is stored back in xmlData.Xml.
            XmlDocument CollaborationNodeDocument = new XmlDocument();
            XmlElement collaborationNodeElement = CollaborationNodeDocument.CreateElement("collaborationnode");

            XmlElement nameElement = CollaborationNodeDocument.CreateElement("name");
            nameElement.InnerText = Convert.ToString(Identity.Name, CultureInfo.InvariantCulture);
            collaborationNodeElement.AppendChild(nameElement);

            XmlElement idElement = CollaborationNodeDocument.CreateElement("id");
            idElement.InnerText = Convert.ToString(Identity.Id, CultureInfo.InvariantCulture);
            collaborationNodeElement.AppendChild(idElement);

            XmlElement xPositionElement = CollaborationNodeDocument.CreateElement("xposition");
            // Convert.ToString with the invariant culture keeps numbers culture-neutral, so 12.5
            // is written as 12.5 and not 12,5, which matches the invariant parsing in
            // ConvertFromXml.
            xPositionElement.InnerText = Convert.ToString(collaborationNodeXPosition, CultureInfo.InvariantCulture);
            collaborationNodeElement.AppendChild(xPositionElement);

            XmlElement yPositionElement = CollaborationNodeDocument.CreateElement("yposition");
            yPositionElement.InnerText = Convert.ToString(collaborationNodeYPosition, CultureInfo.InvariantCulture);
            collaborationNodeElement.AppendChild(yPositionElement);

            XmlElement widthElement = CollaborationNodeDocument.CreateElement("width");
            widthElement.InnerText = Convert.ToString(Width, CultureInfo.InvariantCulture);
            collaborationNodeElement.AppendChild(widthElement);

            XmlElement heightElement = CollaborationNodeDocument.CreateElement("height");
            heightElement.InnerText = Convert.ToString(Height, CultureInfo.InvariantCulture);
            collaborationNodeElement.AppendChild(heightElement);

            // The lane is written as name, index, poolid and height taken from SwimLane.Identity,
            // so SwimLane and its Identity must be non-null here.
            XmlElement swimlaneElement = CollaborationNodeDocument.CreateElement("lane");

            XmlElement swimlaneNameElement = CollaborationNodeDocument.CreateElement("name");
            swimlaneNameElement.InnerText = Convert.ToString(SwimLane.Identity.Name, CultureInfo.InvariantCulture);
            swimlaneElement.AppendChild(swimlaneNameElement);

            XmlElement swimlaneIndexElement = CollaborationNodeDocument.CreateElement("index");
            swimlaneIndexElement.InnerText = Convert.ToString(SwimLane.Identity.Index, CultureInfo.InvariantCulture);
            swimlaneElement.AppendChild(swimlaneIndexElement);

            XmlElement swimlanePoolIdElement = CollaborationNodeDocument.CreateElement("poolid");
            swimlanePoolIdElement.InnerText = Convert.ToString(SwimLane.Identity.PoolId, CultureInfo.InvariantCulture);
            swimlaneElement.AppendChild(swimlanePoolIdElement);

            XmlElement swimlaneheightElement = CollaborationNodeDocument.CreateElement("height");
            swimlaneheightElement.InnerText = Convert.ToString(SwimLane.Identity.Height, CultureInfo.InvariantCulture);
            swimlaneElement.AppendChild(swimlaneheightElement);

            collaborationNodeElement.AppendChild(swimlaneElement);

            // Each origin becomes an Originid element holding only its Id. ConvertFromXml accepts
            // any child element name under origins, so these read back as identities with the same
            // Ids.
            XmlElement originElement = CollaborationNodeDocument.CreateElement("origins");
            foreach (CollaborationNodeIdentity Origin in Origins)
            {
                XmlElement idOrigin = CollaborationNodeDocument.CreateElement("Originid");
                idOrigin.InnerText = Origin.Id;
                originElement.AppendChild(idOrigin);
            }
            collaborationNodeElement.AppendChild(originElement);

            // Destinations are written the same way under Destinationid elements. An empty
            // collection still yields an empty destinations element, which ConvertFromXml reads
            // back as an empty collection.
            XmlElement destinationElement = CollaborationNodeDocument.CreateElement("destinations");
            foreach (CollaborationNodeIdentity Destination in Destinations)
            {
                XmlElement idDestination = CollaborationNodeDocument.CreateElement("Destinationid");
                idDestination.InnerText = Destination.Id;
                destinationElement.AppendChild(idDestination);
            }
            collaborationNodeElement.AppendChild(destinationElement);
            // The caller's xmlData is changed in place and also returned, so its previous Xml is
            // overwritten.
            xmlData.Xml = collaborationNodeElement.OuterXml;
            return xmlData;
        }

        /// <summary>
        /// Validate method validates Activity
        /// </summary>
        /// <param name="errorsList">Error List</param>        
        public virtual void Validate(ArrayList errorsList)
        {
            ArgumentValidator.ValidateForNotNull("error list", errorsList);

            // Only the name is checked: a null or empty Identity.Name adds one error message, and
            // the list is appended to, not cleared. Identity must be set before this call.
            if (string.IsNullOrEmpty(Identity.Name))
            {
                string ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.Data_Validation_Activity);
                errorsList.Add(ErrorMessage);
            }
        }
    }
}
