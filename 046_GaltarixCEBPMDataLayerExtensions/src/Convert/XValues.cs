/*
 * Converts between extended-data entries whose names contain "XValue." and an xvalues XML element
 * holding one xvalue child per entry. Before writing, ToXml reapplies any xvalues XML stored in
 * the provider under the element name, so the entries it writes reflect that text. Parsing first
 * deletes all existing matching entries, then rebuilds them from the xvalue children.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System.IO;
using Api = Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    [FileScope(FileScope.XFolder | FileScope.XDocument)]
    internal class XValues : Element
    {
        public const string ElementName = "xvalues";
        private readonly Api.IExtendedData _extendedData;
        private readonly IExtendedDataProvider _extendedDataProvider;
        public XValues(Api.IExtendedData extendedData, IExtendedDataProvider extendedDataProvider)
        {
            _extendedData = extendedData; _extendedDataProvider = extendedDataProvider;
        }

        public override string Name { get { return ElementName; } }

        /// <summary>
        /// Matches the substring anywhere in the name, not only at the start, and builds a new list
        /// on each access, so deleting entries while iterating does not disturb the loop.
        /// </summary>
        private IList<string> XValueKeys { get { return _extendedData.ExtensionNames.Where(name => name.Contains("XValue.")).ToList(); } }

        public override void ToXml(XmlWriter xmlWriter)
        {
            string xValues = _extendedDataProvider.GetValue(Name) as string;
            if (!string.IsNullOrEmpty(xValues))
            {
                var xmlTextReader = new XmlTextReader(new StringReader(xValues));
                // Moves past any declaration, comment or whitespace so that ParseXml starts at the root element.
                xmlTextReader.MoveToContent();
                ParseXml(xmlTextReader);
            }

            // Keys are read after the re-parse, so they include the entries it created; when there
            // are none, no element is written at all, not even an empty one.
            var keys = XValueKeys;
            if (keys.Count == 0)
                return;

            xmlWriter.WriteStartElement(Name);

            foreach (var key in keys)
                new XValue(_extendedData, key).ToXml(xmlWriter);

            xmlWriter.WriteEndElement();
        }

        public override void ParseXml(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException("xmlReader");
            }

            // Deleting first makes the XML replace the entries rather than merge with them.
            foreach (var key in XValueKeys)
                _extendedData.DeleteExtension(key);

            base.ParseXml(xmlReader);

            // ReadSubtree confines reading to this element, and the first Read steps past its
            // start tag.
            var subtree = xmlReader.ReadSubtree();
            subtree.MoveToContent();
            subtree.Read();

            // Each element named xvalue met before the end is handed to XValue.ParseXml; other
            // nodes are skipped.
            while (!subtree.EOF)
            {
                if (subtree.NodeType == XmlNodeType.Element)
                {
                    if (subtree.Name == "xvalue")
                        new XValue(_extendedData).ParseXml(subtree);
                }
                subtree.Read();
            }
        }
    }
}
