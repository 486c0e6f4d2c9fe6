using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using System.Collections;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;

namespace DalsaTix.Core.Model.CollaborationNodes
{
    /// <summary>
    /// Collection of diagram nodes, converted to and from a "collaborationnodes" element.
    /// </summary>
    [CollectionDataContract]
    public class CollaborationNodeCollection : BaseCollection<CollaborationNode>
    {
        ///<summary>
        ///Converts an XML to a CollaborationNodeCollection object
        ///</summary>
        ///<param name="xmlData">xmlData</param>
        public void ConvertFromXml(XmlData xmlData)
        {
            // Unlike the identity collection, a missing "collaborationnodes" root throws here.
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            //Get all elements of type CollaborationNode Id
            XPathNodeIterator elements = (xmlData.XmlNode.SelectSingleNode("collaborationnodes")).Select("collaborationnode");
            while (elements.MoveNext())
            {
                CollaborationNode collaborations = new CollaborationNode();
                XPathNavigator arrayNavigator = elements.Current;

                XmlData ConvertXmlData = new XmlData(arrayNavigator, xmlData);
                // Each node reader gets the inner content of its "collaborationnode" element.
                ConvertXmlData.Xml = arrayNavigator.InnerXml;
                collaborations.ConvertFromXml(ConvertXmlData);
                // Items are appended to existing contents, so reading twice duplicates nodes.
                Add(collaborations);
            }
        }

        /// <summary>   
        /// Converts the CollaborationNodeCollection to an Generic XMLData object for serialization.
        /// </summary>
        /// <param name="xmlData">Generic XML object</param>
        /// <returns>Generic XML object</returns>    
        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // Element is created on xmlData's document but never attached; only its text is kept.
            XmlElement collaborationNodesElement = xmlData.Document.CreateElement("collaborationnodes");

            foreach (CollaborationNode collaborationNode in this)
            {
                // The same xmlData is reused for each node and its Xml is overwritten each time,
                // so its value is read right after each call. Appending to InnerXml reparses all
                // existing content, so each node adds parse work over everything before it.
                collaborationNodesElement.InnerXml += collaborationNode.ConvertToXml(xmlData).Xml;
            }

            // Set after the loop, this final text replaces the per-node values left by the calls
            // above.
            xmlData.Xml = collaborationNodesElement.OuterXml;
            return xmlData;
        }

        /// <summary>
        /// Validates all activity instances in the collection
        /// </summary>
        /// <param name="errorsList">Error List</param>
        public void Validate(ArrayList errorsList)
        {
            // Errors from all nodes go into the one shared list; validation continues past
            // failures.
            for (int i = 0; i < Count; i++)
            {
                this[i].Validate(errorsList);
            }
        }
    }
}
