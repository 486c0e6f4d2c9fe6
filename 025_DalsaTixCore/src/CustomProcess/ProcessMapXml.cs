namespace DalsaTix.Core.CustomProcess
{
    using System.Xml;

    using Agility.Common.Validation;

    /// <summary>
    /// Assembles the MapXML document fragment for a process map.
    /// </summary>    
    public class ProcessMapXml
    {
		/// <summary>
        /// Returns the MapXML document fragment for a process map.
        /// </summary>
        /// <param name="xmlMainDoc">Main xml document to which the returned fragment will be added.</param>
        /// <param name="objectMapInfo">new InternalMapInfo property</param>
        /// <returns>The mapXML document fragment describing the specified map.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "porting as it is")]
        public XmlElement GetXML(XmlDocument xmlMainDoc, InternalMapInfo objectMapInfo)
        {           
            // objectMapInfo is not checked here; ProcDataXml.GetXML and NodesListXml.GetXML each
            // throw on null.
            ArgumentValidator.ValidateForNotNull("xmlMainDoc", xmlMainDoc);
            XmlElement processMapTag = xmlMainDoc.CreateElement("processmap");

            ProcDataXml procDataXml = new ProcDataXml();
            // The order is procdata, then variables, then the node list. procdata is built first,
            // and it cuts MapName to 40 characters inside objectMapInfo.
            processMapTag.AppendChild(procDataXml.GetXML(xmlMainDoc, objectMapInfo));

            VariablesListXml variablesListXml = new VariablesListXml();
            processMapTag.AppendChild(variablesListXml.GetXML(xmlMainDoc));

            NodesListXml nodesListXml = new NodesListXml();
            processMapTag.AppendChild(nodesListXml.GetXML(xmlMainDoc, objectMapInfo));

            return processMapTag;
        }
    }
}
