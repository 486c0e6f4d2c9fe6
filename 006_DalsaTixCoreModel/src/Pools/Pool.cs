/*
 * Holds a business process diagram pool: its identity, position, size and swim lanes, and converts
 * it to and from XML. ConvertFromXml reads each value from a child node that XPath finds under
 * xmlData.XmlNode. It hands lane parsing to the swim lane collection only when a lanes node
 * exists. ConvertToXml builds a new element in its own document, writes all seven values as child
 * elements, appends the lanes' XML and stores the result as a string in xmlData.Xml. Numbers are
 * written and read with invariant formatting, so the text does not depend on the current culture.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.SwimLanes;

namespace DalsaTix.Core.Model.Pools
{
    [DataContract]
    public class Pool
    {
        public Pool()
        {
            this.Identity = new PoolIdentity();
            // The lane collection is created here so that ConvertFromXml and ConvertToXml can use
            // it without a null check after construction.
            this.SwimLanes = new SwimLaneCollection();
        }

        [DataMember]
        public double Height { get; set; }

        [DataMember]
        public double Width { get; set; }

        [DataMember]
        public double PoolXPosition { get; set; }

        [DataMember]
        public double PoolYPosition { get; set; }

        [DataMember]
        public PoolIdentity Identity { get; set; }

        [DataMember]
        public SwimLaneCollection SwimLanes { get; set; }

        /// <summary>
        /// Reads the pool from its "pool" element: identity, position, size and lanes. Missing
        /// elements leave their values as they are.
        /// </summary>
        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // Each lookup uses a tag constant as an XPath relative to xmlData.XmlNode; a missing
            // node leaves the current value in place.
            XPathNavigator xmlNavigator = xmlData.XmlNode.SelectSingleNode(XmlTags.BpmnPoolIdTag);
            if (xmlNavigator != null)
                Identity.Id = xmlNavigator.Value;

            xmlNavigator = xmlData.XmlNode.SelectSingleNode(XmlTags.BpmnPoolNameTag);
            if (xmlNavigator != null)
                Identity.Name = xmlNavigator.Value;

            xmlNavigator = xmlData.XmlNode.SelectSingleNode(XmlTags.BpmnPoolTypeTag);
            // Convert.ToInt16 throws on text that is not an integer or falls outside -32768 to
            // 32767.
            if (xmlNavigator != null)
                Identity.PoolType = Convert.ToInt16(xmlNavigator.Value, CultureInfo.InvariantCulture);

            xmlNavigator = xmlData.XmlNode.SelectSingleNode(XmlTags.BpmnPoolXPositionTag);
            // ValueAsDouble parses in XML format, for example "12.5", and throws on text it cannot
            // read as a double.
            if (xmlNavigator != null)
                PoolXPosition = xmlNavigator.ValueAsDouble;

            xmlNavigator = xmlData.XmlNode.SelectSingleNode(XmlTags.BpmnPoolYPositionTag);
            if (xmlNavigator != null)
                PoolYPosition = xmlNavigator.ValueAsDouble;

            xmlNavigator = xmlData.XmlNode.SelectSingleNode(XmlTags.BpmnPoolHeightTag);
            if (xmlNavigator != null)
                Height = xmlNavigator.ValueAsDouble;

            xmlNavigator = xmlData.XmlNode.SelectSingleNode(XmlTags.BpmnPoolWidthTag);
            if (xmlNavigator != null)
                Width = xmlNavigator.ValueAsDouble;

            // The whole xmlData is passed on, so the lane collection finds its own nodes; with no
            // lanes node, existing lanes stay as they are.
            if (xmlData.XmlNode.SelectSingleNode(XmlTags.BpmnLanesTag) != null)
            {
                SwimLanes.ConvertFromXml(xmlData);
            }
        }

        /// <summary>
        /// Writes the pool as a "pool" element into xmlData.Xml and returns the same instance.
        /// </summary>
        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // This document is separate from anything in xmlData; only the resulting text is
            // handed back.
            XmlDocument doc = new XmlDocument();
            XmlElement element = doc.CreateElement(XmlTags.BpmnPoolTag);
            // A null Identity or Id produces an empty element rather than a missing one, so the
            // output always has all seven child elements.
            AppendElement(element, XmlTags.BpmnPoolIdTag, Identity != null ? Identity.Id : null);
            AppendElement(element, XmlTags.BpmnPoolNameTag, Identity != null ? Identity.Name : null);
            AppendElement(element, XmlTags.BpmnPoolTypeTag, Identity != null ? Identity.PoolType.ToString(CultureInfo.InvariantCulture) : null);
            // XmlConvert.ToString writes culture-invariant text, for example 12.5 becomes "12.5",
            // which ValueAsDouble reads back.
            AppendElement(element, XmlTags.BpmnPoolXPositionTag, XmlConvert.ToString(PoolXPosition));
            AppendElement(element, XmlTags.BpmnPoolYPositionTag, XmlConvert.ToString(PoolYPosition));
            AppendElement(element, XmlTags.BpmnPoolHeightTag, XmlConvert.ToString(Height));
            AppendElement(element, XmlTags.BpmnPoolWidthTag, XmlConvert.ToString(Width));
            if (SwimLanes != null)
            {
                // Appending through InnerXml reparses the element's content with the lane XML at
                // the end, after the seven value elements.
                element.InnerXml += SwimLanes.ConvertToXml().Xml;
            }

            // This overwrites any XML already in xmlData.Xml, and the same instance is returned so
            // that calls can be chained.
            xmlData.Xml = element.OuterXml;
            return xmlData;
        }

        private static void AppendElement(XmlElement parent, string name, string text)
        {
            XmlElement child = parent.OwnerDocument.CreateElement(name);
            // A null value is written as empty text.
            child.InnerText = text ?? string.Empty;
            parent.AppendChild(child);
        }
    }
}
