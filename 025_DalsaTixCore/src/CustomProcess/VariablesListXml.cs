namespace DalsaTix.Core.CustomProcess
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml;

    using Agility.Common.Validation;

    /// <summary>
    /// VariablesList Xml Construction Class.
    /// </summary>
    public class VariablesListXml
    {
        /// <summary>
        /// Generate xml variables list.
        /// </summary>
        /// <param name="xmlMainDoc">Xml document object.</param>
        /// <returns>Variables list xml element.</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "porting as it is")]
        public XmlElement GetXML(XmlDocument xmlMainDoc)
        {
            // Only the document is needed; the list is always empty and the caller fills it in
            // later, if at all.
            ArgumentValidator.ValidateForNotNull("xmlMainDoc", xmlMainDoc);
            return xmlMainDoc.CreateElement("variableslist");
        }
    }
}
