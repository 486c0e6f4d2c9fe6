using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.SwimLanes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Enumerations;
using Agility.Common;
using System.Globalization;
using System.Collections;
using DalsaTix.Core.Model.Attachments;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Users;

namespace DalsaTix.Core.Model.Annotations
{
    /// <summary>
    /// Class representing an annotation in the process diagram
    /// </summary>
    [DataContract]
    public class Annotation
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public Annotation()
        {
            Initialize();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the nodeid of the annotation
        /// </summary>
        [DataMember]
        public short NodeId
        {
            get
            {
                return nodeId;
            }
            set
            {
                nodeId = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the annotation
        /// </summary>
        [DataMember]
        public double Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the annotation
        /// </summary>
        [DataMember]
        public double Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        /// <summary>
        /// Gets or sets the x-position of the annotation
        /// </summary>
        [DataMember]
        public double AnnotationXPosition
        {
            get
            {
                return annotationXPosition;
            }
            set
            {
                annotationXPosition = value;
            }
        }

        /// <summary>
        /// Gets or sets the y-position of the annotation
        /// </summary>
        [DataMember]
        public double AnnotationYPosition
        {
            get
            {
                return annotationYPosition;
            }
            set
            {
                annotationYPosition = value;
            }
        }

        /// <summary>
        /// Gets or sets the swim lane to which the annotation belongs to
        /// </summary>
        [DataMember]
        public SwimLaneIdentity SwimLane
        {
            get
            {
                return swimLane;
            }
            set
            {
                swimLane = value;
            }
        }

        /// <summary>
        /// Gets or sets the identity of the annotation
        /// </summary>
        [DataMember]
        public AnnotationIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the process to which the annotation belongs to
        /// </summary>
        [DataMember]
        public Process Process { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Method to convert Annotation object from XmlData
        /// </summary>
        /// <param name="xmlData">Xml to be converted to Annotation object</param>
        public void ConvertFromXml(XmlData xmlData)
        {
            // Each child element below is optional. If an element is missing, that property keeps
            // its current value, so positions stay -1 and size stays 0 on a fresh instance.
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // Identity is replaced first, so text and id from any earlier call or assignment are
            // discarded. The new instance starts with empty text and a null id.
            Identity = new AnnotationIdentity();

            XPathNavigator xPathNode = xmlData.XmlNode.SelectSingleNode("xposition");
            if (xPathNode != null)
            {
                // ValueAsDouble parses with XML number rules, which are culture-independent. This
                // matches the invariant-culture text written by ConvertToXml. Text that is not a
                // valid XML double throws instead of being skipped.
                AnnotationXPosition = xPathNode.ValueAsDouble;
            }

            xPathNode = xmlData.XmlNode.SelectSingleNode("yposition");
            if (xPathNode != null)
            {
                AnnotationYPosition = xPathNode.ValueAsDouble;
            }

            xPathNode = xmlData.XmlNode.SelectSingleNode("width");
            if (xPathNode != null)
            {
                Width = xPathNode.ValueAsDouble;
            }

            xPathNode = xmlData.XmlNode.SelectSingleNode("height");
            if (xPathNode != null)
            {
                Height = xPathNode.ValueAsDouble;
            }

            xPathNode = xmlData.XmlNode.SelectSingleNode("text");
            if (xPathNode != null)
            {
                Identity.Annotation = xPathNode.Value;
            }

            xPathNode = xmlData.XmlNode.SelectSingleNode("id");
            if (xPathNode != null)
            {
                Identity.Id = xPathNode.Value;
            }
            xPathNode = xmlData.XmlNode.SelectSingleNode("lane");
            // The lane is read only when its combined descendant text is non-empty. A missing
            // lane, or one whose children are all empty, leaves SwimLane unchanged.
            if (xPathNode != null && !string.IsNullOrEmpty(xPathNode.Value))
            {
                SwimLane swimLane = new SwimLane();
                XmlData xmlDataSwimLaneNode = new XmlData(xPathNode, xmlData);
                // Only the lane's inner markup (its children) is handed on, not the lane element
                // itself.
                xmlDataSwimLaneNode.Xml = xPathNode.InnerXml;
                swimLane.ConvertFromXml(xmlDataSwimLaneNode);
                // Only the lane's identity is kept; the parsed SwimLane object is discarded.
                SwimLane = swimLane.Identity;
            }
        }

        /// <summary>
        /// Method to convert annotation object to xml
        /// </summary>
        /// <param name="existingXmlData">xmlData to which xml obtained from annotation is to be appended</param>
        /// <param name="options">It is a boolean variable specifying whether to include annotation attributes or not while converting to xml</param>
        /// <returns>Returns the XmlData containing the converted xml for annotation</returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            // Options may be a bool or a string such as "True" or "False". Any other string makes
            // Convert.ToBoolean throw FormatException.
            bool includeAnnotationAttributes = Convert.ToBoolean(options, CultureInfo.InvariantCulture);

            XmlElement annotationElement = existingXmlData.Document.CreateElement("annotation");
            // When attributes are included, every element read by ConvertFromXml is written.
            // ConvertFromXml looks them up by name, so the order here does not affect a round
            // trip. NodeId is neither written nor read.
            if (includeAnnotationAttributes)
            {
                XmlElement xPositionElement = existingXmlData.Document.CreateElement("xposition");
                // Invariant culture keeps the decimal point fixed whatever the server culture is.
                // For example, 12.5 is written as "12.5", never "12,5".
                xPositionElement.InnerText = Convert.ToString(AnnotationXPosition, CultureInfo.InvariantCulture);
                annotationElement.AppendChild(xPositionElement);

                XmlElement yPositionElement = existingXmlData.Document.CreateElement("yposition");
                yPositionElement.InnerText = Convert.ToString(annotationYPosition, CultureInfo.InvariantCulture);
                annotationElement.AppendChild(yPositionElement);

                XmlElement heightElement = existingXmlData.Document.CreateElement("height");
                heightElement.InnerText = Convert.ToString(Height, CultureInfo.InvariantCulture);
                annotationElement.AppendChild(heightElement);

                XmlElement widthElement = existingXmlData.Document.CreateElement("width");
                widthElement.InnerText = Convert.ToString(Width, CultureInfo.InvariantCulture);
                annotationElement.AppendChild(widthElement);

                XmlElement textElement = existingXmlData.Document.CreateElement("text");
                textElement.InnerText = Convert.ToString(Identity.Annotation, CultureInfo.InvariantCulture);
                annotationElement.AppendChild(textElement);

                XmlElement idElement = existingXmlData.Document.CreateElement("id");
                idElement.InnerText = Convert.ToString(Identity.Id, CultureInfo.InvariantCulture);
                annotationElement.AppendChild(idElement);

                // Swim Lane descriptor.
                XmlElement laneElement = existingXmlData.Document.CreateElement("lane");
                XmlElement nameElement = existingXmlData.Document.CreateElement("name");
                // SwimLane must be non-null here. Initialize supplies an empty identity, but a
                // null assigned later would throw.
                nameElement.InnerText = Convert.ToString(SwimLane.Name, CultureInfo.InvariantCulture);
                laneElement.AppendChild(nameElement);

                XmlElement indexElement = existingXmlData.Document.CreateElement("index");
                indexElement.InnerText = Convert.ToString(SwimLane.Index, CultureInfo.InvariantCulture);
                laneElement.AppendChild(indexElement);

                XmlElement poolIdElement = existingXmlData.Document.CreateElement("poolid");
                poolIdElement.InnerText = Convert.ToString(SwimLane.PoolId, CultureInfo.InvariantCulture);
                laneElement.AppendChild(poolIdElement);

                annotationElement.AppendChild(laneElement);
            }
            else
            {
                // Without attributes, only the text is emitted, e.g.
                // <annotation><text>Note</text></annotation>.
                XmlElement textElement = existingXmlData.Document.CreateElement("text");
                textElement.InnerText = Convert.ToString(Identity.Annotation, CultureInfo.InvariantCulture);
                annotationElement.AppendChild(textElement);
            }

            // The element is created by Document but never attached to it. Xml receives only this
            // annotation's markup, replacing whatever it held, and the same XmlData instance is
            // returned.
            existingXmlData.Xml = annotationElement.OuterXml;

            return existingXmlData;
        }

        /// <summary>
        /// Performs comprehensive validation on this entity.
        /// Validations include:
        /// - Required fields (is the data there?)
        /// - Field length checks (string length, etc.)
        /// - Any Business logic checks, including ensuring component context exists.
        /// </summary>
        /// <param name="errorsList">List of any errors detected during validation.</param>
        public virtual void Validate(ArrayList errorsList)
        {
            ArgumentValidator.ValidateForNotNull("errorlist", errorsList);


            // Null or empty text adds one message to errorsList and does not throw. Identity is
            // assumed non-null, which Initialize and ConvertFromXml both ensure.
            if (string.IsNullOrEmpty(Identity.Annotation))
            {
                string msg = ErrorStrings.GetErrorString(ErrorCode.ServerInvalidAnnotationValue, Identity.Annotation);
                errorsList.Add(msg);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Method to initialize state of the properties in the class.
        /// </summary>
        private void Initialize()
        {
            // Positions start at -1 and size at 0. These values remain when the XML omits the
            // matching elements.
            AnnotationXPosition = -1;
            AnnotationYPosition = -1;
            Height = 0;
            Width = 0;
            Identity = new AnnotationIdentity();
            SwimLane = new SwimLaneIdentity();
        }

        /// <summary>
        /// Method to initialize state of the properties in the class after deserialization.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before member values are filled, because the serializer skips the
            // constructor. Any member missing from the payload keeps the default from Initialize.
            Initialize();
        }

        #endregion

        #region Private Variables

        private short nodeId;
        private double height;
        private double width;
        private double annotationXPosition;
        private double annotationYPosition;
        private SwimLaneIdentity swimLane;

        #endregion
    }

    /// <summary>
    /// Class for representing annotation identity.
    /// </summary>
    [DataContract]
    public class AnnotationIdentity
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public AnnotationIdentity()
        {
            Initialize();
        }

        #endregion

        #region Properties 

        /// <summary>
        /// Gets or sets the annotation value
        /// </summary>
        [DataMember]
        public string Annotation
        {
            get
            {
                return annotation;
            }
            set
            {
                annotation = value;
            }
        }

        /// <summary>
        /// Gets or sets the Id of the annotation.
        /// </summary>
        [DataMember]
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Method to convert the object to string representation
        /// </summary>
        /// <returns>string representation of the object</returns>
        public override string ToString()
        {
            // Invariant culture keeps the format stable; a null Id prints as an empty slot, e.g.
            // "Id:, Annotation:Note".
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Annotation:{1}", Id, this.Annotation);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Method to initialize state of the properties in the class.
        /// </summary>
        private void Initialize()
        {
            // Only the text is defaulted, to empty rather than null; Id stays null until assigned.
            this.Annotation = string.Empty;
        }

        /// <summary>
        /// Method to initialize state of the properties in the class after deserialization.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before member values are filled, because the serializer bypasses the
            // constructor. Text missing from the payload is therefore empty rather than null.
            Initialize();
        }

        #endregion

        #region Private Variables

        private string annotation;
        private string id;

        #endregion
    }
}
