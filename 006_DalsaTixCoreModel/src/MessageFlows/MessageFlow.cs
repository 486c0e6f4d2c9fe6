using System;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common.Xml;
using System.Collections;
using System.Runtime.Serialization;
using System.Globalization;
using System.Xml.XPath;

namespace DalsaTix.Core.Model.MessageFlows
{
    /// <summary>
    /// Defines a MessageFlow within Pool.
    /// </summary>
    [DataContract]
    public class MessageFlow
    {
        private string originId;
        private string destinationId;
        private MessageFlowDirection position;
        private string text;
        private double originX;
        private double originY;
        private double destinationX;
        private double destinationY;

        /// <summary>
        /// The message flow identity
        /// </summary>
        [DataMember]
        public MessageFlowIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the Origin Id.
        /// </summary>
        /// <value>The ID of the origin.</value>
        [DataMember]
        public string OriginId
        {
            get { return this.originId; }
            set { this.originId = value; }
        }

        /// <summary>
        /// Gets or sets the Destination Id.
        /// </summary>
        /// <value>The ID of the destination.</value>
        [DataMember]
        public string DestinationId
        {
            get { return this.destinationId; }
            set { this.destinationId = value; }
        }

        /// <summary>
        /// Gets or sets the message position.
        /// </summary>
        /// <value>The position.</value>
        [DataMember]
        public MessageFlowDirection Position
        {
            get { return this.position; }
            set { this.position = value; }
        }

        /// <summary>
        /// Gets or sets the Text.
        /// </summary>
        /// <value>The text.</value>
        [DataMember]
        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        /// <summary>
        /// Gets or sets the Origin XPosition.
        /// </summary>
        /// <value>The X position.</value>
        [DataMember]
        public double OriginX
        {
            get { return this.originX; }
            set { this.originX = value; }
        }

        /// <summary>
        /// Gets or sets the Origin YPosition.
        /// </summary>
        /// <value>The Y Position.</value>
        [DataMember]
        public double OriginY
        {
            get { return this.originY; }
            set { this.originY = value; }
        }

        /// <summary>
        /// Gets or sets the Destination XPosition.
        /// </summary>
        /// <value>The X position.</value>
        [DataMember]
        public double DestinationX
        {
            get { return this.destinationX; }
            set { this.destinationX = value; }
        }

        /// <summary>
        /// Gets or sets the Destination YPosition.
        /// </summary>
        /// <value>The Y Position.</value>
        [DataMember]
        public double DestinationY
        {
            get { return this.destinationY; }
            set { this.destinationY = value; }
        }

        #region Public Methods

        /// <summary>
        /// Converts from xml.
        /// </summary>
        /// <param name="xmlData">The xml data.</param>
        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // A new identity is created on every read, so any Id or Name set before this call is
            // discarded even if the XML lacks those elements.
            Identity = new MessageFlowIdentity();

            // retrieve the id
            XPathNavigator xpath = xmlData.XmlNode.SelectSingleNode("id");
            // Each element is optional. When it is absent, the current value of the member is kept
            // rather than cleared.
            if (xpath != null)
                Identity.Id = xpath.Value;

            // retrieve the name
            xpath = xmlData.XmlNode.SelectSingleNode("name");
            if (xpath != null)
                Identity.Name = xpath.Value;

            // retrieve the Text
            xpath = xmlData.XmlNode.SelectSingleNode("text");
            if (xpath != null)
                this.Text = xpath.Value;

            // retrieve the position
            xpath = xmlData.XmlNode.SelectSingleNode("position");
            // Text that is neither a known name nor a number maps to 0 through GetMessageFlowDirection.
            if (xpath != null)
                this.Position = (MessageFlowDirection)this.GetMessageFlowDirection(xpath.Value);

            // retrieve the origin id
            xpath = xmlData.XmlNode.SelectSingleNode("originid");
            if (xpath != null)
                this.OriginId = xpath.Value;

            // retrieve the destination id
            xpath = xmlData.XmlNode.SelectSingleNode("destinationid");
            if (xpath != null)
                this.DestinationId = xpath.Value;

            // retrieve the Origin X position
            xpath = xmlData.XmlNode.SelectSingleNode("originX");
            // ValueAsDouble throws if the element text is not a valid xs:double, so a malformed
            // coordinate stops the whole read.
            if (xpath != null)
                this.OriginX = xpath.ValueAsDouble;

            // retrieve the Destination X position
            xpath = xmlData.XmlNode.SelectSingleNode("destinationX");
            if (xpath != null)
                this.DestinationX = xpath.ValueAsDouble;

            // retrieve the Origin Y position
            xpath = xmlData.XmlNode.SelectSingleNode("originY");
            if (xpath != null)
                this.OriginY = xpath.ValueAsDouble;

            // retrieve the Destination Y position
            xpath = xmlData.XmlNode.SelectSingleNode("destinationY");
            if (xpath != null)
                this.DestinationY = xpath.ValueAsDouble;
        }

        /// <summary>
        /// Converts to xml.
        /// </summary>
        /// <param name="xmlData">The xml data.</param>
        /// <returns>The xml</returns>
        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // Children are written in a fixed order of id, name, text, position, origin and
            // destination ids, then coordinates. The reader looks elements up by name, so it does
            // not depend on this order.
            var pool = xmlData.Document.CreateElement("messageflow");

            var id = xmlData.Document.CreateElement("id");
            // Identity must be set before writing. It is only created in ConvertFromXml, so a
            // MessageFlow built by its constructor has a null Identity here.
            id.InnerText = Convert.ToString(this.Identity.Id,
                CultureInfo.InvariantCulture);
            pool.AppendChild(id);

            var name = xmlData.Document.CreateElement("name");
            name.InnerText = Convert.ToString(this.Identity.Name,
                CultureInfo.InvariantCulture);
            pool.AppendChild(name);

            var text = xmlData.Document.CreateElement("text");
            text.InnerText = Convert.ToString(this.Text,
                CultureInfo.InvariantCulture);
            pool.AppendChild(text);

            var position = xmlData.Document.CreateElement("position");
            // Position is written as its numeric value. ConvertFromXml accepts this numeric value
            // as well as the names "Horizontal", "Vertical" and "Centre".
            position.InnerText = Convert.ToString((short)this.Position,
                CultureInfo.InvariantCulture);
            pool.AppendChild(position);

            var originId = xmlData.Document.CreateElement("originid");
            originId.InnerText = Convert.ToString(this.OriginId,
                CultureInfo.InvariantCulture);
            pool.AppendChild(originId);

            var destinationId = xmlData.Document.CreateElement("destinationid");
            destinationId.InnerText = Convert.ToString(this.DestinationId,
                CultureInfo.InvariantCulture);
            pool.AppendChild(destinationId);

            var originX = xmlData.Document.CreateElement("originX");
            // Coordinates are written in invariant culture, for example 12.5 rather than "12,5",
            // so ValueAsDouble can parse them back.
            originX.InnerText = Convert.ToString(this.OriginX,
                CultureInfo.InvariantCulture);
            pool.AppendChild(originX);

            var destinationX = xmlData.Document.CreateElement("destinationX");
            destinationX.InnerText = Convert.ToString(this.DestinationX,
                CultureInfo.InvariantCulture);
            pool.AppendChild(destinationX);

            var originY = xmlData.Document.CreateElement("originY");
            originY.InnerText = Convert.ToString(this.OriginY,
                CultureInfo.InvariantCulture);
            pool.AppendChild(originY);

            var destinationY = xmlData.Document.CreateElement("destinationY");
            destinationY.InnerText = Convert.ToString(this.DestinationY,
                CultureInfo.InvariantCulture);
            pool.AppendChild(destinationY);

            xmlData.Xml = pool.OuterXml;

            return xmlData;
        }

        /// <summary>
        /// Validates MessageFlow artifact
        /// </summary>
        /// <param name="errorsList">Errors list</param>
        public virtual void Validate(ArrayList errorsList)
        {
            // Only the error list argument is checked. Derived types override this to add their
            // own checks.
            ArgumentValidator.ValidateForNotNull("Error list", errorsList);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the messages flow direction.
        /// </summary>
        /// <param name="flowDirection">The flow direction.</param>
        /// <returns>Flow direction</returns>
        private short GetMessageFlowDirection(string flowDirection)
        {
            // 0 is the fallback for unknown, empty or differently cased text, because the switch
            // is case sensitive.
            short position = 0;

            switch (flowDirection)
            {
                case "Horizontal":
                    position = (short)MessageFlowDirection.Horizontal;
                    break;
                case "Vertical":
                    position = (short)MessageFlowDirection.Vertical;
                    break;
                case "Centre":
                    position = (short)MessageFlowDirection.Centre;
                    break;
                default:
                    short.TryParse(flowDirection, NumberStyles.Integer, CultureInfo.InvariantCulture, out position);
                    break;
            }

            return position;
        }
        #endregion
    }
}
