namespace DalsaTix.Core.CustomProcess
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml;

    /// <summary>
    /// ServerVariablesList Xml Construction Class.
    /// </summary>
    public class ServerVariablesListXml
    {
        /// <summary>
        /// Creates server variable xml elements.
        /// </summary>
        /// <param name="xmlMainDoc">Xml document object.</param>
        /// <returns>Bare server variables xml node.</returns>
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1062:Validate arguments of public methods",
            MessageId = "0", 
            Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "porting as it is")]
        public XmlElement GetXML(XmlDocument xmlMainDoc)
        {
            // Returns an empty element that carries no data; a null document throws a
            // NullReferenceException here, since no argument check is made first.
            return xmlMainDoc.CreateElement("servervariableslist");
        }
    }
}
