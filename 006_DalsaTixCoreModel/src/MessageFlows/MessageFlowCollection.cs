using System.Runtime.Serialization;
using System.Xml;

using DalsaTix.Common.Xml;
using Agility.Common.Validation;
using System.Xml.XPath;

namespace DalsaTix.Core.Model.MessageFlows
{
    /// <summary>
    /// Defines a collection of MessageFlows within a Pool.
    /// </summary>
    [CollectionDataContract]
    public class MessageFlowCollection : BaseCollection<MessageFlow>
    {
        /// <summary>
        /// Converts from xml.
        /// </summary>
        /// <param name="xmlData">The xml data.</param>
        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // select message flow artifacts
            XPathNodeIterator iterator = xmlData.XmlNode.SelectSingleNode("messageflows").Select("messageflow");

            // enumerate through the xml
            while (iterator.MoveNext())
            {
                // create message flow artifact
                MessageFlow messageFlowArtifact = new MessageFlow();

                XPathNavigator currentNode = iterator.Current;
                // The child wrapper shares the parent XmlData context and points at the current
                // messageflow node.
                XmlData currentNodeXml = new XmlData(currentNode, xmlData);
                // NOTE: Needed for later conversion
                currentNodeXml.Xml = currentNode.OuterXml;

                // Each flow reads its values relative to its own "messageflow" node.
                messageFlowArtifact.ConvertFromXml(currentNodeXml);

                // add this message flow artifact to this collection
                this.Add(messageFlowArtifact);
            }
        }

        /// <summary>
        /// Converts to xml.
        /// </summary>
        /// <param name="xmlData">The xml data.</param>
        /// <returns>The Xml</returns>
        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // create message flows element
            XmlElement messageFlows = xmlData.Document.CreateElement("messageflows");

            // Flows are written in collection order into a single "messageflows" wrapper. An empty
            // collection still writes the wrapper.
            foreach (MessageFlow messageFlow in this)
            {
                // create message flow entity
                messageFlows.InnerXml += messageFlow.ConvertToXml(xmlData).Xml;
            }

            xmlData.Xml = messageFlows.OuterXml;

            return xmlData;
        }

        /// <summary>
        /// Validates MessageFlow artifact
        /// </summary>
        /// <param name="errorsList">Errors list</param>
        public void Validate(System.Collections.ArrayList errorsList)
        {
            // Every flow appends its findings to the same shared list, and the loop never stops
            // early.
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Validate(errorsList);
            }
        }
    }
}
