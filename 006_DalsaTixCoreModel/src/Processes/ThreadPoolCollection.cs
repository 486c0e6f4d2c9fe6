/*
 * Holds thread pools keyed by their identity Id: it reads them from threadpool child elements,
 * writes them under a threadpools element, and merges in other collections. ConvertFromXml and
 * AddUniqueData both add a pool only when no pool with the same Id is already present. The first
 * pool seen for an Id is therefore kept and later ones are ignored. ConvertToXml joins the markup
 * each pool produces and stores the result in the XmlData's Xml.
 */
namespace DalsaTix.Core.Model.Processes
{
    #region Namespaces.

    using System;
    using System.Globalization;
    using System.Xml;
    using System.Xml.XPath;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;

    using DalsaTix.Common;
    using DalsaTix.Common.Xml;

    #endregion

    /// <summary>
    /// Defines a class container.
    /// </summary>
    [CollectionDataContract]
    public class ThreadPoolCollection : BaseCollection<ThreadPool>, IXmlConvertible
    {
        #region IXmlConvertible Members
        /// <summary>
        /// Converts from xmldata.
        /// </summary>
        /// <param name="xmlData">The XML data.</param>
        /// <param name="converterFilter">The converter filter.</param>
        /// <returns>the object.</returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // The relative path selects direct threadpool children, so the node passed in must be
            // their parent.
            XPathNodeIterator nodeIterator = xmlData.XmlNode.Select("threadpool");
            while (nodeIterator.MoveNext())
            {
                ThreadPool threadPool = new ThreadPool();
                threadPool.Identity = new ThreadPoolIdentity();

                XPathNavigator threadPoolIdNode = nodeIterator.Current.SelectSingleNode("poolid");
                // poolid and size go through Convert.ToInt16, so a value outside -32768 to 32767,
                // such as 40000, throws an OverflowException. max, min and urgency use ValueAsInt
                // and accept the full 32-bit range.
                threadPool.Identity.Id = Convert.ToInt16(threadPoolIdNode.Value, CultureInfo.InvariantCulture);

                XPathNavigator nameNode = nodeIterator.Current.SelectSingleNode("name");
                threadPool.Identity.Name = nameNode.Value;

                XPathNavigator sizeNode = nodeIterator.Current.SelectSingleNode("size");
                threadPool.Size = Convert.ToInt16(sizeNode.Value, CultureInfo.InvariantCulture);

                XPathNavigator maxNode = nodeIterator.Current.SelectSingleNode("max");
                threadPool.Max = maxNode.ValueAsInt;

                XPathNavigator minNode = nodeIterator.Current.SelectSingleNode("min");
                threadPool.Min = minNode.ValueAsInt;

                XPathNavigator urgencyNode = nodeIterator.Current.SelectSingleNode("urgency");
                threadPool.Urgency = urgencyNode.ValueAsInt;

                XPathNavigator poolTypeNode = nodeIterator.Current.SelectSingleNode("threadpooltype");
                // threadpooltype is optional; when it is absent, ThreadPoolType keeps the value it
                // had after construction.
                if (poolTypeNode != null)
                {
                    threadPool.ThreadPoolType = Convert.ToInt16(poolTypeNode.Value, CultureInfo.InvariantCulture);
                }

                // Duplicate Ids are dropped: with two threadpool elements both having poolid 3,
                // only the first is added. A pool already in the collection before the call also
                // wins over one from the XML.
                if (this.Find(pool => pool.Identity.Id == threadPool.Identity.Id) == null)
                {
                    this.Add(threadPool);
                }
            }

            // Pools are added to this instance, and the return value is always null.
            return null;
        }

        /// <summary>
        /// Converts to xmldata.
        /// </summary>
        /// <param name="existingXmlData">The existing XML data.</param>
        /// <param name="options">The options.</param>
        /// <returns>Xml representation of the object.</returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);

                // create the root element
                XmlElement root = existingXmlData.Document.CreateElement("threadpools");
                foreach (ThreadPool threadPool in this)
                {
                    // Appending to InnerXml reparses the accumulated markup each time, so the
                    // combined text of all pools must parse as element content.
                    root.InnerXml += threadPool.ConvertToXml(existingXmlData).Xml;
                }

                // Replaces the Xml held by the passed object and returns that same object.
                existingXmlData.Xml = root.OuterXml;

            return existingXmlData;
        }
#endregion

        /// <summary>
        /// Adds the unique data.
        /// </summary>
        /// <param name="poolCollection">The pool collection.</param>
        public void AddUniqueData(ThreadPoolCollection poolCollection)
        {
            ArgumentValidator.ValidateForNotNull("poolCollection", poolCollection);
            foreach (ThreadPool threadPool in poolCollection)
            {
                // Each incoming pool is checked against the collection as it grows, so a duplicate
                // Id inside poolCollection itself is added only once, with the first occurrence
                // kept.
                if (this.Find(pool => pool.Identity.Id == threadPool.Identity.Id) == null)
                {
                    this.Add(threadPool);
                }
            }
        }
    }
}
