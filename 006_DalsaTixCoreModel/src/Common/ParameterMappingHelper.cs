using System.Xml;

namespace DalsaTix.Core.Model.Common
{
    /// <summary>
    /// Parameter Mapping Helper class.
    /// </summary>
    public class ParameterMappingHelper
    {
        /// <summary>
        /// Gets the parameter collection as XML document.
        /// </summary>
        /// <param name="paramsMappingXML">The xml.</param>
        /// <returns>A xml document with xml parameter mapping.</returns>
        public XmlDocument GetParameterCollectionAsXMLDocument(string paramsMappingXML)
        {
            // A new document is created for each call; nothing is cached or shared between
            // callers.
            XmlDocument doc = new XmlDocument();
            // With no resolver, external entities and DTDs referenced by the mapping XML are not
            // fetched.
            doc.XmlResolver = null;
            // Null input throws, and malformed or empty input throws XmlException; the exception
            // reaches the caller unchanged.
            doc.LoadXml(paramsMappingXML);
            return doc;
        }
    }
}
