/*
 * Wraps an XElement for IpaInvoiceReader, returning null instead of throwing when a child is
 * missing, and yields wrapped children for line reading.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;

namespace Galtarix.ApAgility.IpaIntegration.Ipa
{
    internal class XmlSourceElement
    {
        private readonly XElement element; 

        public XmlSourceElement(XElement element)
        {
            this.element = element;
        }

        public XmlSourceElement(string xml)
        {
            element = XElement.Parse(xml);
        }

        public XElement Root
        {
            get { return element; }
        }

        public string GetElementValue(string tagName)
        {
            // Value concatenates all descendant text, so a tag with nested elements yields their
            // combined text; a missing tag yields null.
            return element.Element(tagName)?.Value;
        }

        public XmlSourceElement GetElement(string tagName)
        {
            var child = element.Element(tagName);
            if (child != null)
            {
                return new XmlSourceElement(child);
            }
            return null;
        }

        public IEnumerable<XmlSourceElement> GetElements(string tagName)
        {
            return element.Elements(tagName).Select(e => new XmlSourceElement(e));
        }

        public IEnumerable<XmlSourceElement> GetElements()
        {
            // Lazy: wrappers are created as the sequence is enumerated, one for every child
            // element regardless of name.
            return element.Elements().Select(e => new XmlSourceElement(e));
        }
    }
}
