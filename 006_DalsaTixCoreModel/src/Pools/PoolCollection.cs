using System.Runtime.Serialization;
using System.Xml.XPath;

using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Pools
{
    /// <summary>
    /// Collection of pools
    /// </summary>
    [CollectionDataContract]
    public class PoolCollection : BaseCollection<Pool>
    {
        #region Public Methods

        /// <summary>
        /// Converts from xml.
        /// </summary>
        /// <param name="xmlData">The artifact xml.</param>
        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // select pool artifacts
            XPathNodeIterator iterator = xmlData.XmlNode.SelectSingleNode("pools").Select("pool");

            // enumerate through the xml
            while (iterator.MoveNext())
            {
                // create pool artifact
                Pool poolArtifact = new Pool();

                // Each child wrapper is built from the parent XmlData, so it shares the parent's
                // document and context while pointing at the current pool node.
                XPathNavigator currentNode = iterator.Current;
                XmlData currentNodeXml = new XmlData(currentNode, xmlData);

                // NOTE: Needed for later conversion
                currentNodeXml.Xml = currentNode.InnerXml;

                // The pool reads its fields relative to the current "pool" node, so the per-node
                // XmlData built above is needed rather than the collection's input.
                poolArtifact.ConvertFromXml(currentNodeXml);

                // add this pool artifact to this collection
                Add(poolArtifact);
            }
        }

        /// <summary>
        /// Converts to xml.
        /// </summary>
        /// <param name="xmlData">The source xml.</param>
        /// <returns>The converted xml.</returns>
        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // create outer pool element
            var poolCollectionElement = xmlData.Document.CreateElement("pools");

            // Items are written in collection order, so a round trip through XML keeps the pool
            // order. An empty collection still writes an empty "pools" element.
            foreach (Pool poolArtifact in this)
            {
                // create pool entity
                poolCollectionElement.InnerXml += poolArtifact.ConvertToXml(xmlData).Xml;
            }

            // The same XmlData instance that was passed in is returned, with its Xml replaced by
            // the whole pools element. Callers that keep a reference to the input see this change.
            xmlData.Xml = poolCollectionElement.OuterXml;

            return xmlData;
        }
        #endregion
    }
}
