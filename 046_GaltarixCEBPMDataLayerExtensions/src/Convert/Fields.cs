/*
 * Writes and reads the fields element of a document. Output holds any stored tracked-properties
 * markup, followed by one field child per document field, each delegated to Field. Parsing matches
 * each field child by its name attribute against the document's fields. It keeps a trkPrps child
 * as raw outer XML in _doc, so the same markup is written back on the next ToXml.
 */
namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Xml;

    using Api;
    using Properties;

    /// <summary>
    /// Class representing field elements in the XML.
    /// </summary>
    [FileScope(FileScope.XDocument)]
    internal class Fields : Element
    {
        public const string ElementName = "fields";
        private const string TrackedPropertiesElementName = "trkPrps";

        private readonly IDocument _document;
        private readonly XDoc _doc;
        private readonly IList<Page> _pages;

        public Fields(IDocument document, XDoc doc, IList<Page> pages)
        {
            _document = document;
            _doc = doc;
            _pages = pages;
        }

        public override string Name
        {
            get
            {
                return ElementName;
            }
        }

        private string ExtendedDataKey
        {
            get
            {
                // Formatting the constant with "{0}" yields plain "trkPrps"; ParseXml stores under
                // this key and ToXml reads from it.
                return String.Format(CultureInfo.InvariantCulture, "{0}", TrackedPropertiesElementName);
            }
        }

        /// <summary>
        /// Property used only for parsing the XML. It is automatically initialized in <see cref="ElementAttributesAttribute.Initialize"/>.
        /// </summary>
        [NameTable("field")]
        private static object FieldString { get; set; }

        /// <summary>
        /// Property used only for parsing the XML. It is automatically initialized in <see cref="ElementAttributesAttribute.Initialize"/>.
        /// </summary>
        [NameTable(TrackedPropertiesElementName)]
        private static object TrackedPropertiesString { get; set; }

        public override void ToXml(XmlWriter xmlWriter)
        {
            // With no fields the element is left out entirely, and any stored tracked properties
            // are not written either.
            if (_document.Fields.Count <= 0)
            {
                // NOTE: Field element is not mandatory.
                return;
            }

            xmlWriter.WriteStartElement(Name);

            // The as-cast gives null when nothing was stored or the stored value is not a string,
            // and then no raw markup is written.
            string xmlFields = _doc.GetValue(ExtendedDataKey) as string;
            if (xmlFields != null)
            {
                // WriteRaw inserts the markup unescaped, so the element comes out as ReadOuterXml
                // captured it.
                xmlWriter.WriteRaw(xmlFields);
            }

            foreach (var field in _document.Fields)
            {
                new Field(field, _doc).ToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }

        public override void ParseXml(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException("xmlReader");
            }

            base.ParseXml(xmlReader);

            XmlReader subReader = xmlReader.ReadSubtree();

            // Move to descendant.
            subReader.MoveToContent();
            subReader.Read();

            // NOTE: Use names without prefix here.
            while (!subReader.EOF)
            {
                if (subReader.NodeType == XmlNodeType.Element)
                {
                    if (subReader.Name == FieldString)
                    {
                        string name = subReader.GetAttribute("name");
                        // A field in the XML that is missing from the document stops parsing with
                        // ConversionException; document fields absent from the XML are left
                        // untouched.
                        var field = _document.Fields[name];
                        if (field == null)
                        {
                            throw new ConversionException(String.Format(CultureInfo.InvariantCulture,
                                Resources.Fields_ParseXml_Missing_field_in_Document_Type___0_, name));
                        }

                        new Field(field, _doc).ParseXml(subReader);
                    }
                    else if (subReader.Name == TrackedPropertiesString)
                    {
                        string extData = subReader.ReadOuterXml();
                        _doc.SetValue(ExtendedDataKey, extData);
                        // ReadOuterXml already moves the reader past the element, so skipping the
                        // Read below avoids stepping over the next sibling.
                        continue;
                    }
                }

                subReader.Read();
            }
        }
    }
}
