/*
 * Turns an XML document or node into an object of the given type with XmlSerializer, reading only
 * the subtree of the starting node.
 */
namespace DalsaTix.Core.Integration.DynamicCrm
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.XPath;

    using Agility.Common.Validation;

    /// <summary>
    /// Reads registration XML into its classes.
    /// </summary>
    public class SerializeDeserialize
    {
        public object DeserializeXml(IXPathNavigable xml, Type type)
        {
            ArgumentValidator.ValidateForNotNull("xml", xml);
            ArgumentValidator.ValidateForNotNull("type", type);

            XPathNavigator navigator = xml.CreateNavigator();
            // A navigator over a whole document starts on the root node, so it is moved to the
            // first child and the read starts there.
            if (navigator.NodeType == XPathNodeType.Root)
            {
                navigator.MoveToFirstChild();
            }

            using (XmlReader reader = navigator.ReadSubtree())
            {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }
    }
}
