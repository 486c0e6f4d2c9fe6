/*
 * Builds a list of swim lanes from the "lane" children of a "lanes" element, and writes the list
 * back out as a "lanes" element. Each lane turns its own XML fragment into values and back.
 */
#pragma warning disable CA1710 // Identifiers should have correct suffix
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;


namespace DalsaTix.Core.Model.SwimLanes
{
    #region SwimLaneCollection

    /// <summary>
    /// Represents Swim Lane Collection.
    /// </summary>
    [CollectionDataContract]
    public class SwimLaneCollection : BaseCollection<SwimLane>
    {

        #region public methods

        /// <summary>
        /// Converts a Xml Swim Lane to Swim Lane Collection.
        /// </summary>
        /// <param name="xmlData">Xml Swim Lane.</param>
        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
            XPathNodeIterator iterator;
            // Only the first "lanes" element under the given node is read, and only its direct
            // "lane" children are visited, in document order.
            iterator = xmlData.XmlNode.SelectSingleNode("lanes").Select("lane");
            while (iterator.MoveNext())
            {
                SwimLane Swim = new SwimLane();
                XPathNavigator nav = iterator.Current;
                XmlData availableXmlData;
                // Each lane gets its own XmlData. It wraps that lane's node, links it to the outer
                // data, and holds just the lane's inner markup.
                availableXmlData = new XmlData(nav, xmlData);
                availableXmlData.Xml = nav.InnerXml;
                Swim.ConvertFromXml(availableXmlData);
                this.Add(Swim);
            }
        }

        /// <summary>
        /// Converts a Swim Lane Collection to Xml Swim Lanes
        /// </summary>
        public XmlData ConvertToXml()
        {
            // A new XmlData and document are made on every call, so nothing from an earlier
            // conversion is reused. An empty list gives a "lanes" element with no children.
            XmlData existingXmlData = new XmlData();
            XmlDocument doc = new XmlDocument();
            XmlElement xmlDocumentElement = doc.CreateElement("lanes");

            foreach (SwimLane lane in this)
            {
                // Appending to InnerXml reparses the text built so far plus the new lane's XML
                // each time. Lanes come out in the list's current order.
                xmlDocumentElement.InnerXml += lane.ConvertToXml(existingXmlData).Xml;
            }
            existingXmlData.Xml = xmlDocumentElement.OuterXml;
            return existingXmlData;
        }

        #endregion
    }
    #endregion
}
#pragma warning restore CA1710 // Identifiers should have correct suffix
