/*
 * Holds one attachment's placement, size, document path, name and id, and optional swim lane, and
 * moves them to and from XML and data-contract serialization. ConvertFromXml reads child elements
 * of the node wrapped by an XmlData. It passes the lane subtree to SwimLane.ConvertFromXml and
 * keeps only the resulting identity. ConvertToXml builds an attachment element whose content
 * depends on a boolean option. Initialize supplies the defaults and is run by both the constructor
 * and the deserialization hook. Validate appends error strings to a caller's list instead of
 * throwing.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;

using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.SwimLanes;

using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Attachments
{
    /// <summary>
    /// Defines an attachment
    /// </summary>
    [DataContract()]
    public class Attachment
    {
        #region Private members
        /// <summary>
        /// Neither Initialize nor either XML conversion sets this, so it stays 0 unless assigned
        /// through NodeId.
        /// </summary>
        private short nodeId;
        private string documentPath;
        private double height;
        private double width;
        /// <summary>
        /// Initialize sets both coordinates to -1 and both sizes to 0.
        /// </summary>
        private double attachmentXPosition;
        private double attachmentYPosition;
        /// <summary>
        /// Holds only the lane's identity values; ConvertFromXml stores the Identity of a temporary
        /// SwimLane here.
        /// </summary>
        private SwimLaneIdentity swimLane;
        #endregion

        #region Constructors
        public Attachment()
        {            
            Initialize();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The Id of the node this attachment is associated with.
        /// </summary>
        [DataMember]
        public short NodeId
        {
            get { return nodeId; }
            set { nodeId = value; }
        }

        /// <summary>
        /// The file path of the attachment
        /// </summary>
        [DataMember]
        public string DocumentPath
        {
            get { return documentPath; }
            set { documentPath = value; }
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
        public double AttachmentXPosition
        {
            get { return attachmentXPosition; }
            set { attachmentXPosition = value; }
        }

        [DataMember]
        public double AttachmentYPosition
        {
            get { return attachmentYPosition; }
            set { attachmentYPosition = value; }
        }

        [DataMember]
        public SwimLaneIdentity SwimLane
        {
            get { return swimLane; }
            set { swimLane = value; }
        }

        [DataMember]
        public AttachmentIdentity Identity
        {
            get;
            set;
        }

        /// <summary>
        /// Neither Initialize nor either XML conversion sets this, so it stays null unless assigned
        /// or deserialized.
        /// </summary>
        [DataMember]
        public Process Process
        {
            get;
            set;
        }
        #endregion

        #region Public Methods
        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
            // A fresh identity on each call means an id from an earlier read is dropped when the
            // id element is missing; SwimLane is not reset here and keeps its previous value when
            // no usable lane element is found.
            Identity = new AttachmentIdentity();
            // The xposition, yposition, width, height, name and docpath children are read without
            // a null check, so they must be present; ValueAsDouble parses culture-invariantly, so
            // "12.5" gives 12.5 whatever the thread culture.
            XPathNavigator xmlNavigator = xmlData.XmlNode.SelectSingleNode("xposition");
            AttachmentXPosition = xmlNavigator.ValueAsDouble;

            xmlNavigator = xmlData.XmlNode.SelectSingleNode("yposition");
            AttachmentYPosition = xmlNavigator.ValueAsDouble;

            xmlNavigator = xmlData.XmlNode.SelectSingleNode("width");
            Width = xmlNavigator.ValueAsDouble;

            xmlNavigator = xmlData.XmlNode.SelectSingleNode("height");
            Height = xmlNavigator.ValueAsDouble;

            xmlNavigator = xmlData.XmlNode.SelectSingleNode("name");
            Identity.Name = xmlNavigator.Value;

            // The id element is optional; when it is absent, Identity.Id keeps whatever a new
            // AttachmentIdentity holds.
            xmlNavigator = xmlData.XmlNode.SelectSingleNode("id");
            if (xmlNavigator != null)
                Identity.Id = xmlNavigator.Value;

            xmlNavigator = xmlData.XmlNode.SelectSingleNode("docpath");
            DocumentPath = xmlNavigator.Value;

            xmlNavigator = xmlData.XmlNode.SelectSingleNode("lane");

            // Value is the concatenated text of the lane subtree, so an empty lane element, as
            // ConvertToXml writes for a null SwimLane, is skipped like a missing one.
            if (xmlNavigator != null && (!string.IsNullOrEmpty(xmlNavigator.Value)))
            {
                SwimLane swimLane = new SwimLane();
                // The lane navigator is wrapped in its own XmlData, and its inner markup is copied
                // to Xml before SwimLane reads the name, index, poolid and height children.
                XmlData swimLaneXmlData = new XmlData(xmlNavigator, xmlData);
                swimLaneXmlData.Xml = xmlNavigator.InnerXml;

                swimLane.ConvertFromXml(swimLaneXmlData);
                SwimLane = swimLane.Identity;
            }
        }

        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);
            // Convert.ToBoolean accepts a bool, a "True" or "False" string, or a number, where
            // non-zero is true; true writes every field plus the lane, false writes only name and
            // docpath.
            bool showIt = Convert.ToBoolean(options, CultureInfo.InvariantCulture);
            // The element is created by the caller's document but never appended to it; only its
            // markup ends up in existingXmlData.Xml.
            XmlElement attachmentElement = existingXmlData.Document.CreateElement("attachment");

            if (showIt)
            {
                XmlElement element;
                element = existingXmlData.Document.CreateElement("xposition");
                // Invariant culture keeps a decimal point, so 12.5 is written as "12.5", which
                // ValueAsDouble reads back in ConvertFromXml.
                element.InnerText = Convert.ToString(AttachmentXPosition, CultureInfo.InvariantCulture);
                attachmentElement.AppendChild(element);

                element = existingXmlData.Document.CreateElement("yposition");
                element.InnerText = Convert.ToString(AttachmentYPosition, CultureInfo.InvariantCulture);
                attachmentElement.AppendChild(element);

                element = existingXmlData.Document.CreateElement("width");
                element.InnerText = Convert.ToString(Width, CultureInfo.InvariantCulture);
                attachmentElement.AppendChild(element);

                element = existingXmlData.Document.CreateElement("height");
                element.InnerText = Convert.ToString(Height, CultureInfo.InvariantCulture);
                attachmentElement.AppendChild(element);

                element = existingXmlData.Document.CreateElement("name");
                element.InnerText = Convert.ToString(Identity.Name, CultureInfo.InvariantCulture);
                attachmentElement.AppendChild(element);

                element = existingXmlData.Document.CreateElement("id");
                element.InnerText = Convert.ToString(Identity.Id, CultureInfo.InvariantCulture);
                attachmentElement.AppendChild(element);

                element = existingXmlData.Document.CreateElement("docpath");
                element.InnerText = Convert.ToString(DocumentPath, CultureInfo.InvariantCulture);
                attachmentElement.AppendChild(element);

                // In this branch the lane element is always written; with a null SwimLane it stays
                // empty, which ConvertFromXml treats as no lane.
                element = existingXmlData.Document.CreateElement("lane");
                if (SwimLane != null)
                {
                    XmlElement element1 = existingXmlData.Document.CreateElement("name");
                    element1.InnerText = Convert.ToString(SwimLane.Name, CultureInfo.InvariantCulture);
                    element.AppendChild(element1);

                    element1 = existingXmlData.Document.CreateElement("index");
                    element1.InnerText = Convert.ToString(SwimLane.Index, CultureInfo.InvariantCulture);
                    element.AppendChild(element1);

                    element1 = existingXmlData.Document.CreateElement("poolid");
                    element1.InnerText = Convert.ToString(SwimLane.PoolId, CultureInfo.InvariantCulture);
                    element.AppendChild(element1);
                }
                
                attachmentElement.AppendChild(element);

            }
            else
            {
                XmlElement element = existingXmlData.Document.CreateElement("name");
                element.InnerText = Convert.ToString(Identity.Name, CultureInfo.InvariantCulture);
                attachmentElement.AppendChild(element);

                element = existingXmlData.Document.CreateElement("docpath");
                element.InnerText = Convert.ToString(DocumentPath, CultureInfo.InvariantCulture);
                attachmentElement.AppendChild(element);
            }


            // Overwrites any earlier Xml on the passed object and returns that same instance.
            existingXmlData.Xml = attachmentElement.OuterXml;
            return existingXmlData;
        }

        public virtual void Validate(ArrayList errorsList)
        {
            // The list is not cleared, so entries from earlier calls remain and new messages are
            // added after them.
            ArgumentValidator.ValidateForNotNull("Error list", errorsList);

            if (string.IsNullOrEmpty(DocumentPath))
            {
                string errorString = ErrorStrings.GetErrorString(ErrorCode.MissingAttachmentDocumentPath);
                errorsList.Add(errorString);
            }

            // A null Identity skips this check; only an existing identity with a null or empty
            // name adds an entry.
            if (Identity != null && string.IsNullOrEmpty(Identity.Name))
            {
                string errorString = ErrorStrings.GetErrorString(ErrorCode.InvalidTaskTime);
                errorsList.Add(errorString);
            }

        }
        #endregion 
		
        #region Private Methods
        /// <summary>
        /// Afterwards Identity and SwimLane are non-null and Process is left unset.
        /// </summary>
        private void Initialize()
        {
            AttachmentXPosition = -1;
            AttachmentYPosition = -1;
            Height = 0;
            Width = 0;
            Identity = new AttachmentIdentity();
            SwimLane = new SwimLaneIdentity();
        }
        #endregion

        #region Serialization/Deserialization methods
        /// <summary>
        /// The data-contract serializer does not run constructors, so this reset supplies the
        /// defaults before the member values are applied.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion
    }
}
