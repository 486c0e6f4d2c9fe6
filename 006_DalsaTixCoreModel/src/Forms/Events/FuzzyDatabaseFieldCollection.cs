/*
 * Reads and writes a list of FuzzyDatabaseField entries as XML. Reading walks each
 * fuzzydatabasefield child and fills name, hidden and isfilterable straight from its sub-elements
 * instead of handing the node to the field type. Writing joins each field's own XML inside one
 * list element. Unlike the database list, writing does not require options to be non-null.
 */
using System.Linq;
using System.Runtime.Serialization;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// Collection of FuzzyDatabaseField.
    /// </summary>
    [CollectionDataContract()]
    public class FuzzyDatabaseFieldCollection : BaseCollection<FuzzyDatabaseField>, IXmlConvertible
    {
        #region IXmlConvertible Members
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            System.Xml.XPath.XPathNavigator xPathNavigator = xmlData.XmlNode;
            // A null node adds nothing. Parsed fields are added after those already in the
            // collection.
            if (xPathNavigator != null)
            {
                // Get the collection of fields
                System.Xml.XPath.XPathNodeIterator xPathNodeIterator = xPathNavigator.Select("fuzzydatabasefield");
                if (xPathNodeIterator != null)
                {
                    // Step through each field, add to collection
                    while (xPathNodeIterator.MoveNext())
                    {
                        var action = new FuzzyDatabaseField();

                        // Get the Name information
                        var navigator = xPathNodeIterator.Current.SelectSingleNode("name");
                        // A missing sub-element leaves that property at whatever value the new
                        // FuzzyDatabaseField starts with.
                        if (navigator != null)
                        {
                            action.Name = navigator.Value as string;
                        }

                        // Get the Hidden information
                        navigator = xPathNodeIterator.Current.SelectSingleNode("hidden");
                        if (navigator != null)
                        {
                            // ValueAsBoolean reads XML Schema boolean text. "true" or "1" gives
                            // true, "false" or "0" gives false, and other text such as "yes"
                            // throws a FormatException.
                            action.Hidden = (bool)navigator.ValueAsBoolean;
                        }

                        // Get the IsFilterable information
                        navigator = xPathNodeIterator.Current.SelectSingleNode("isfilterable");
                        if (navigator != null)
                        {
                            action.IsFilterable = (bool)navigator.ValueAsBoolean;
                        }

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
            System.Xml.XmlElement element = existingXmlData.Document.CreateElement("fuzzydatabaselist");
            foreach (var action in this)
            {
                // InnerXml is parsed again on every +=, so each field's markup must be well-formed
                // on its own. The list element is assigned to existingXmlData only after the loop.
                element.InnerXml += action.ConvertToXml(existingXmlData, options).Xml;
            }
            existingXmlData.Xml = element.OuterXml;
            return existingXmlData;
        }
        #endregion
    }
}
