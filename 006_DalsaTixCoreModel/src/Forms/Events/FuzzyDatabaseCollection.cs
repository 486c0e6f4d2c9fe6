/*
 * Reads and writes a list of FuzzyDatabase entries as XML. Reading selects each fuzzydatabase
 * child of the given node and lets XmlConverter fill a new entry from it. Writing joins each
 * entry's own XML inside one fuzzydatabaselist element.
 */
using System.Linq;
using System.Runtime.Serialization;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// Collection of FuzzyDatabase.
    /// </summary>
    [CollectionDataContract]
    public class FuzzyDatabaseCollection : BaseCollection<FuzzyDatabase>, IXmlConvertible
    {
        #region IXmlConvertible Members
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            System.Xml.XPath.XPathNavigator xPathNavigator = xmlData.XmlNode;
            // A null node leaves the collection unchanged. Parsed entries are added after any
            // already held; they do not replace them.
            if (xPathNavigator != null)
            {
                // Get the collection of databases
                System.Xml.XPath.XPathNodeIterator xPathNodeIterator = xPathNavigator.Select("fuzzydatabase");
                if (xPathNodeIterator != null)
                {
                    // Step through each database, add to collection
                    while (xPathNodeIterator.MoveNext())
                    {
                        var action = new FuzzyDatabase();
                        // Each entry gets an XmlData that wraps the current child node along with
                        // the parent xmlData, and converterFilter is passed down unchanged.
                        XmlConverter.ConvertFromXml(new XmlData(xPathNodeIterator.Current, xmlData), action, converterFilter);
                        Add(action);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Converts the object to an XML description of this object.
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(options), options);

            System.Xml.XmlElement element = existingXmlData.Document.CreateElement("fuzzydatabaselist");
            foreach (var action in this)
            {
                element.InnerXml += action.ConvertToXml(existingXmlData, options).Xml;
            }
            // This is set after the loop because every entry's ConvertToXml receives this same
            // existingXmlData. The final assignment leaves the list element as its Xml.
            existingXmlData.Xml = element.OuterXml;
            return existingXmlData;
        }
        #endregion
    }
}
