/*
 * Loads a document type definition from an XML string into one in-memory XDocument and reads
 * values from it: the identity's Id and Version, and one FieldDefinition per capture field.
 * Required identity elements are looked up through GetElement, which throws a ConversionException
 * naming the full element path when a step is absent. GetXmlWithResolvedDefaultValues writes
 * lookup-derived defaults into that same XDocument before serializing it, so FieldDefinitions read
 * afterwards on the same instance reports the resolved values.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

using Galtarix.CEBPM.DataLayer.Extensions.Properties;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    internal class DocumentTypeXmlParser
    {
        private readonly System.Xml.Linq.XDocument _xdoc;

        public DocumentTypeXmlParser(string xml)
        {
            using (XmlReader xmlReader = XmlReader.Create(new StringReader(xml)))
            {
                // MoveToContent skips any XML declaration, comments or whitespace so the load
                // starts at the root element.
                xmlReader.MoveToContent();
                _xdoc = System.Xml.Linq.XDocument.Load(xmlReader);
            }
        }

        public string DocumentId
        {
            get
            {
                return GetElement(_xdoc.Root, "Identity", "Id").Value.Trim();
            }
        }

        public double DocumentVersion
        {
            get
            {
                // Parsed with the invariant culture, so "1.5" reads as 1.5 whatever the machine's
                // locale; non-numeric text throws a FormatException.
                return double.Parse(GetElement(_xdoc.Root, "Identity", "Version").Value.Trim(), CultureInfo.InvariantCulture);
            }
        }

        public IEnumerable<FieldDefinition> FieldDefinitions
        {
            get
            {
                List<FieldDefinition> fieldDefinitions = new List<FieldDefinition>();
                // Matches CaptureField elements at any depth under a FieldGroup/Fields pair and
                // builds a new list on each get; a missing DefaultValue leaves that property null,
                // and bool.Parse accepts only "true" or "false" in any casing.
                foreach (XElement fieldElement in _xdoc.XPathSelectElements("//FieldGroup/Fields/CaptureField"))
                {
                    FieldDefinition fieldDefinition = new FieldDefinition();
                    fieldDefinition.Name = fieldElement.Element("Name").Value;
                    XElement defaultValue = fieldElement.Element("DefaultValue");
                    if (defaultValue != null)
                    {
                        fieldDefinition.DefaultValue = defaultValue.Value;
                    }

                    fieldDefinition.RequireManualFieldConfirmation = bool.Parse(fieldElement.Element("RequireManualFieldConfirmation").Value);

                    fieldDefinitions.Add(fieldDefinition);
                }

                return fieldDefinitions;
            }
        }

        public string GetXmlWithResolvedDefaultValues(IConverterCallback callback)
        {
            foreach (XElement fieldElement in _xdoc.XPathSelectElements("//FieldGroup/Fields/CaptureField").Where(field => field.Element("FieldType").Value == "Choice"))
            {
                var lookup = fieldElement.Element("Lookup");
                if (lookup != null && !lookup.IsEmpty)
                {
                    // SetElementValue adds DefaultValue if absent and replaces it otherwise; a
                    // null from the callback removes the element instead.
                    fieldElement.SetElementValue("DefaultValue", callback.GetLookupDefaultValue(lookup.Element("Id").Value));
                }
            }

            return _xdoc.ToString();
        }

        /// <summary>
        /// Follows the path one child at a time from xelement; the first missing step throws, and
        /// the message names the whole requested path, not just the missing step.
        /// </summary>
        private static XElement GetElement(XElement xelement, params string[] path)
        {
            XElement xel = xelement;
            foreach (string pathElement in path)
            {
                xel = xel.Element(pathElement);
                if (xel == null)
                {
                    throw new ConversionException(string.Format(CultureInfo.InvariantCulture, Resources.DocumentTypeXmlParser_GetElement_Required_element___0___was_not_found_in_xml_definition_, XmlPathToString(xelement, path)));
                }
            }

            return xel;
        }

        /// <summary>
        /// Puts the names of xelement and its ancestors, outermost first, ahead of the path steps
        /// and joins them with "/": for a root named Root and path Identity, Id this gives
        /// "Root/Identity/Id".
        /// </summary>
        private static string XmlPathToString(XElement xelement, params string[] path)
        {
            var pathElements = path.ToList();
            for (var current = xelement; current != null; current = current.Parent)
            {
                pathElements.Insert(0, current.Name.ToString());
            }

            StringBuilder sb = new StringBuilder();
            sb.Append(pathElements.Aggregate((p1, p2) => p1 + "/" + p2));
            return sb.ToString();
        }
    }
}
