/*
 * Writes and reads one alternative as an "alt" element, with attributes from the static invocation
 * table and the recognized text in a nested "text" child. Both ToXml and ParseXml pass the
 * attribute work to the Element base first and then handle the text child against the same
 * IAlternative.
 */
using System;
using System.Xml;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    [FileScope(FileScope.XDocument)]
    internal class Alternative : Element
    {
        #region ElementNames

        public const string ElementName = "alt";

        private const string TextElementName = "text";


        [NameTable(TextElementName)]
        static object TextString
        {
            get;
            set;
        }

        #endregion

        private readonly IAlternative _alternative;

        /// <summary>
        /// Each entry pairs an attribute name with a member path on _alternative, except "rindex",
        /// which carries the literal "0" with the Const flag instead of a member path.
        /// </summary>
        private static readonly InvocationInfo[] _invocationInfo =
        {
            new InvocationInfo("left", "_alternative.Left"),
            new InvocationInfo("top", "_alternative.Top"),
            new InvocationInfo("width", "_alternative.Width"),
            new InvocationInfo("height", "_alternative.Height"),
            new InvocationInfo("page", "_alternative.PageIndex"),
            new InvocationInfo("rindex", "0", InvocationFlags.Const),
            new InvocationInfo("conf", "_alternative.Confidence")
        };

        public Alternative(IAlternative alternative)
        {
            _alternative = alternative;
        }

        public override string Name => ElementName;
        protected internal override InvocationInfo[] InvocationInfo => _invocationInfo;

        public override void ToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(Name);

            // The base output lands between the start tag and the text child, because XmlWriter
            // accepts attributes for this element only until child content is written.
            base.ToXml(xmlWriter);

            xmlWriter.WriteElementString(TextElementName, ConvertToXml(_alternative.Text));

            xmlWriter.WriteEndElement();
        }

        public override void ParseXml(XmlReader xmlReader)
        {
            if (xmlReader == null)
                throw new ArgumentNullException(nameof(xmlReader));

            //Parse element's attributes and parent elements
            base.ParseXml(xmlReader);

            // The subtree reader stops at this element's end tag, so the loop below cannot read
            // into sibling elements.
            var subtreeReader = xmlReader.ReadSubtree();
            subtreeReader.MoveToContent();
            //Move below on this node
            subtreeReader.Read();

            while (!subtreeReader.EOF)
            {
                if (subtreeReader.NodeType == XmlNodeType.Element)
                {
                    // This is a reference comparison. It matches only when the reader returns the
                    // same string instance held in TextString, as atomized names from a shared
                    // name table do, not merely an equal string.
                    if ((object)subtreeReader.Name == TextString)
                        _alternative.Text = subtreeReader.ReadElementString();
                }

                subtreeReader.Read();
            }
        }
    }
}
