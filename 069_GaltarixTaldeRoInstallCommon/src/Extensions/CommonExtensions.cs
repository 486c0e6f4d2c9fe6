/*
 * Copies an XML element under a new name within the same document.
 */
using System.Xml;

namespace Galtarix.TaldeRo.Install.Common.Extensions
{
    public static class CommonExtensions
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "need xmlnode to create element and copy data")]
        public static XmlNode CopyWithNewName(this XmlNode node, string newName)
        {
            // A null node gives null rather than throwing.
            if (node == null)
                return null;
            // The copy belongs to the source's document but is not inserted anywhere; the caller
            // must append it.
            XmlElement nodeCopy = node.OwnerDocument.CreateElement(newName);
            nodeCopy.InnerXml = node.InnerXml;
            // Attributes are copied by name and value onto the copy.
            foreach (XmlAttribute attr in node.Attributes)
                nodeCopy.SetAttribute(attr.Name, attr.Value);
            return nodeCopy;
        }
    }
}
