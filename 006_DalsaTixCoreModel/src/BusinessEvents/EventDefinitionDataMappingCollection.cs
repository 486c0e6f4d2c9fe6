/*
 * Builds one baminitparams XML element that holds a baminitparam fragment for each mapping in the
 * collection, in iteration order. Every mapping writes its fragment into the shared XmlData. The
 * collection reads that fragment back and appends it before moving on to the next mapping. The
 * options argument is only checked for null and passed through.
 */
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.BusinessEvents
{

    /// <summary>
    /// Summary description for EventDefinitionDataMappingCollection.
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContract]
    public class EventDefinitionDataMappingCollection : BaseCollection<EventDefinitionDataMapping>
    {
        [
 System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            // Create root node
            System.Xml.XmlElement rootElement = existingXmlData.Document.CreateElement("baminitparams");

            foreach (EventDefinitionDataMapping eventDefinitionMapping in this)
            {
                // Each mapping call overwrites existingXmlData.Xml, so the fragment has to be read
                // from the returned value straight away. An empty collection yields an empty
                // baminitparams element.
                rootElement.InnerXml += eventDefinitionMapping.ConvertToXml(existingXmlData, options).Xml;
            }

            existingXmlData.Xml = rootElement.OuterXml;
            return existingXmlData;
        }
    }
}
