/*
 * Wraps a SwimLaneIdentity and converts it to and from a lane XML element. ConvertFromXml fills
 * the identity from the optional name, index, poolid and height children, and ConvertToXml writes
 * those same four back. Initialize runs in the constructor and in the deserialization hook, so
 * Identity starts non-null either way.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;

using DalsaTix.Common.Xml;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.SwimLanes
{
    /// <summary>
    /// This class defines the properties of a Swimlane
    /// </summary>
    [DataContract]
    public class SwimLane
    {
        #region Public methods

        #region Constructor
        public SwimLane()
        {
            Initialize();
        }
        #endregion
        #region Public Properties

        [DataMember]
        public SwimLaneIdentity Identity {get; set;}
        #endregion

        #region Public methods
        /// <summary>
        /// Each child is optional; a missing one leaves the current value, which on a new instance
        /// is the SwimLaneIdentity default of empty strings and 0.
        /// </summary>
        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
                        
            XPathNavigator xmlNavigator = xmlData.XmlNode.SelectSingleNode("name");
            if (xmlNavigator != null)
                Identity.Name = xmlNavigator.Value;

            xmlNavigator = xmlData.XmlNode.SelectSingleNode("index");
            // ValueAsInt throws when the text is not an integer, so "2" gives 2 but "2.5" fails.
            if (xmlNavigator != null)
                Identity.Index = xmlNavigator.ValueAsInt;

            xmlNavigator = xmlData.XmlNode.SelectSingleNode("poolid");
            if (xmlNavigator != null)
                Identity.PoolId = xmlNavigator.Value;

            xmlNavigator = xmlData.XmlNode.SelectSingleNode("height");
            if (xmlNavigator != null)
                Identity.Height = xmlNavigator.ValueAsDouble;
        }

        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // Builds the element in a new document, not the one behind xmlData; only the resulting
            // markup is kept in xmlData.Xml, and the same xmlData is returned.
            XmlDocument doc = new XmlDocument();
            XmlElement element = doc.CreateElement("lane");

            // With a null Identity the result is an empty lane element, which
            // Attachment.ConvertFromXml treats as no lane.
            if (Identity != null)
            {
                XmlElement element1 = doc.CreateElement("name");
                element1.InnerText = Convert.ToString(Identity.Name, CultureInfo.InvariantCulture);
                element.AppendChild(element1);

                element1 = doc.CreateElement("index");
                element1.InnerText = Convert.ToString(Identity.Index, CultureInfo.InvariantCulture);
                element.AppendChild(element1);

                element1 = doc.CreateElement("poolid");
                element1.InnerText = Convert.ToString(Identity.PoolId, CultureInfo.InvariantCulture);
                element.AppendChild(element1);

                element1 = doc.CreateElement("height");
                // Invariant culture writes 40.5 as "40.5", which matches the culture-invariant
                // ValueAsDouble read in ConvertFromXml.
                element1.InnerText = Convert.ToString(Identity.Height, CultureInfo.InvariantCulture);
                element.AppendChild(element1);
            }
            xmlData.Xml = element.OuterXml;

            return xmlData;
        }
        #endregion

        #endregion

        #region Private Methods
        private void Initialize()
        {
            Identity = new SwimLaneIdentity();
        }
        #endregion

        #region Serialization/Deserialization methods
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer skips constructors, so this resets Identity before member values are
            // applied.
            Initialize();
        }
        #endregion
    }
}
