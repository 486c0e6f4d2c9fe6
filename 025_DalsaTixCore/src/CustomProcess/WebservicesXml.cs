namespace DalsaTix.Core.CustomProcess
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml;

    using Agility.Common.Validation;

    /// <summary>
    /// WebServices Xml Construction Class.
    /// </summary>
    public class WebServicesXml
    {
        /// <summary>
        /// Generates Xml for WebService.
        /// </summary>
        /// <param name="xmlMainDoc">Xml document object.</param>
        /// <returns>WebServices Xml element.</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "porting as it is")]
        public XmlElement GetXML(XmlDocument xmlMainDoc)
        {
            // Returns an empty webservices element; this builder never adds any web service
            // entries.
            ArgumentValidator.ValidateForNotNull("xmlMainDoc", xmlMainDoc);
            return xmlMainDoc.CreateElement("webservices");
        }
    }
}
