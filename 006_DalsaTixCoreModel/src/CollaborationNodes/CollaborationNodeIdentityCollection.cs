/*
 * Reads and writes a list of collaboration node ids and names as a collaborationnodes element,
 * with one collaborationnode element per item holding id and name children. ConvertFromXml appends
 * to whatever the collection already holds, and ConvertToXml writes every item in collection
 * order.
 */
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;

namespace DalsaTix.Core.Model.CollaborationNodes
{
    /// <summary>
    /// Collection of CollaborationNodeIdentity
    /// </summary>
    [CollectionDataContract]
    public class CollaborationNodeIdentityCollection : BaseCollection<CollaborationNodeIdentity>
    {
        /// <summary>
        /// Converts an XML to a CollaborationNodeIdentityCollection object
        /// </summary>
        /// <param name="xmlData">xmlData</param>
        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            //Get all elements of type CollaborationNodeIdentity
            XPathNavigator root = xmlData.XmlNode.SelectSingleNode("collaborationnodes");
            // A missing collaborationnodes element is not treated as an error: the method returns
            // and leaves the collection unchanged.
            if (null == root)
            {
                return;
            }

            XPathNodeIterator elements = root.Select("collaborationnode");

            while (elements.MoveNext())
            {
                CollaborationNodeIdentity collaborationNodeIdentity = new CollaborationNodeIdentity();

                // A missing id or name child leaves that property null, but the identity is still
                // added, and repeated ids are not checked.
                XPathNavigator navigator = elements.Current.SelectSingleNode("id");
                if (null != navigator)
                {
                    collaborationNodeIdentity.Id = navigator.Value;
                }

                navigator = elements.Current.SelectSingleNode("name");
                if (null != navigator)
                {
                    collaborationNodeIdentity.Name = navigator.Value;
                }

                Add(collaborationNodeIdentity);
            }
        }

        ///<summary>
        ///Converts the CollaborationNodeIdentityCollection to an Generic XMLData object for serialization.
        ///</summary>
        ///<param name="xmlData">Generic XML object</param>
        ///<returns>Generic XML object</returns>   
        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // Elements are created from xmlData.Document so they can be appended to each other; an
            // empty collection yields an empty collaborationnodes element.
            XmlElement collaborationNodesElement = xmlData.Document.CreateElement("collaborationnodes");

            foreach (CollaborationNodeIdentity collaborationNode in this)
            {
                XmlElement CollaborationNodeElement = xmlData.Document.CreateElement("collaborationnode");

                XmlElement idElement = xmlData.Document.CreateElement("id");
                // Example: an item with Id n1 and Name Start becomes
                // <collaborationnode><id>n1</id><name>Start</name></collaborationnode>.
                idElement.InnerText = Convert.ToString(collaborationNode.Id, CultureInfo.InvariantCulture);
                CollaborationNodeElement.AppendChild(idElement);

                XmlElement nameElement = xmlData.Document.CreateElement("name");
                nameElement.InnerText = Convert.ToString(collaborationNode.Name, CultureInfo.InvariantCulture);
                CollaborationNodeElement.AppendChild(nameElement);


                // append element to root element
                collaborationNodesElement.AppendChild(CollaborationNodeElement);
            }

            // The markup replaces xmlData.Xml, and the same instance is returned.
            xmlData.Xml = collaborationNodesElement.OuterXml;
            return xmlData;
        }
    }
}
