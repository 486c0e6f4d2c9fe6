/*
 * Represents text lines, boxes and words as XML elements. Each class writes a start tag named by
 * its Name, lets the Element base write its part, adds one child element and closes the tag.
 * Parsing lets the base read first, then scans the element's children through a subtree reader. A
 * static InvocationInfo table in each class pairs XML names with member paths, defaults and flags.
 * TextLine and Word wrap objects from the Api namespace, while Box keeps only the strings it
 * parsed and takes its extended data from its owning page.
 */
namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;

    /// <summary>Contains information about a text line</summary>
    [FileScope(FileScope.XDocument)]
    class TextLine : Element
    {
        public const string ElementName = "tline";
        private const string WordsElementName = "words";

        /// <summary>
        /// The three index properties start at -1 until a caller assigns them.
        /// </summary>
        public TextLine(Api.ITextLine textLine)
        {
            _textLine = textLine;
            PageIndex = -1;
            IndexOnPage = -1;
            IndexOnDocument = -1;
        }

        public override string Name => ElementName;

        internal Api.ITextLine Line => _textLine;

        internal int PageIndex { get; set; }

        internal int IndexOnPage { get; set; }

        internal int IndexOnDocument { get; set; }

        /// <summary>
        /// Only ParseXml fills this, with the ids read from the words child, and it stays null when
        /// no such child is present; ToXml builds its output from the wrapped line instead.
        /// </summary>
        internal List<int> OcrWordAssociations { get; set; }

        #region Private members

        #region Infrastructure members

        protected internal override InvocationInfo[] InvocationInfo =>
            _invocationInfo;

        #endregion Infrastructure members

        #endregion Private members

        #region Private members

        /// <summary>
        /// ParseXml compares this with XmlReader.Name by reference, so it must hold the same
        /// atomized string instance that the reader's name table returns for "words"; an equal but
        /// distinct string would not match.
        /// </summary>
        [NameTable("words")]
        private static object WordsString { get; set; }

        /// <summary>
        /// Builds the words child text from the ids of the wrapped line's words, in their order,
        /// through ToIdString.
        /// </summary>
        private string WordsToString => _textLine.Words.Select(word => word.Id).ToIdString();

        #region Serialization and deserialization

        /// <summary>
        /// XmlWriter accepts attributes only before child content, so base.ToXml must stay between
        /// the start tag and the words child.
        /// </summary>
        public override void ToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(Name);
            base.ToXml(xmlWriter);
            xmlWriter.WriteElementString(WordsElementName, WordsToString);
            xmlWriter.WriteEndElement();
        }

        public override void ParseXml(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException("xmlReader");
            }

            // The base reads first, while the reader still sits on this element, and only then are
            // the children scanned.
            base.ParseXml(xmlReader);
            // ReadSubtree confines the scan to this element, MoveToContent places it on the
            // element itself, and the following Read steps to its first child node.
            XmlReader infoReadHelper = xmlReader.ReadSubtree();
            infoReadHelper.MoveToContent();
            infoReadHelper.Read();
            while (!infoReadHelper.EOF)
            {
                if (infoReadHelper.NodeType == XmlNodeType.Element)
                {
                    // The object cast forces a reference comparison instead of string equality.
                    if ((object)infoReadHelper.Name == WordsString)
                    {
                        // ReadElementString consumes the whole words element and leaves the reader
                        // on the node after it, and the Read below then advances once more.
                        OcrWordAssociations = infoReadHelper.ReadElementString().ToIdList();
                    }
                }
                infoReadHelper.Read();
            }
        }

        #endregion Serialization and deserialization

        /// <summary>
        /// Each entry pairs an XML name with a member path, and optionally a default and flags;
        /// ind-doc and ind-pg carry XmlOnly, and stag has an empty-string default checked with
        /// CheckDefault.
        /// </summary>
        private static readonly InvocationInfo[] _invocationInfo =
        {
            new InvocationInfo("left", "_textLine.Left"),
            new InvocationInfo("top", "_textLine.Top"),
            new InvocationInfo("width", "_textLine.Width"),
            new InvocationInfo("height", "_textLine.Height"),
            new InvocationInfo("ind-doc", "IndexOnDocument", InvocationFlags.XmlOnly),
            new InvocationInfo("pindex", "PageIndex"),
            new InvocationInfo("ind-pg", "IndexOnPage", InvocationFlags.XmlOnly),
            new InvocationInfo("stag", "_textLine.StringTag", string.Empty, InvocationFlags.CheckDefault),
        };

        private readonly Api.ITextLine _textLine;

        #endregion Private members
    }

    [FileScope(FileScope.XDocument)]
    class Box : Element, IRestore
    {
        public const string ElementName = "box";
        private const string TextElementName = "text";
        private const string WordsElementName = "words";

        /// <summary>
        /// indexOnPage feeds only the restore id; the IndexOnPage property keeps its default of 0
        /// until it is set.
        /// </summary>
        public Box(XDocPage page, int indexOnPage)
        {
            _page = page;
            _id = indexOnPage;
        }

        public override string Name => ElementName;

        internal int PageIndex { get; set; }

        internal int IndexOnPage { get; set; }

        internal int IndexOnDocument { get; set; }

        #region Private members

        #region Infrastructure members

        protected internal override InvocationInfo[] InvocationInfo =>
            _invocationInfo;

        #endregion Infrastructure members

        #endregion Private members

        #region IRestore methods

        /// <summary>
        /// Joins the element name with the constructor's index, so a box built with indexOnPage 3
        /// has the id "box3".
        /// </summary>
        string IRestore.Id => $"{Name}{_id}";

        /// <summary>
        /// Read from the owning page on every access rather than stored in the box.
        /// </summary>
        public IExtendedDataProvider ExtendedDataProvider => _page.ExtendedDataProvider;

        #endregion IRestore methods

        #region Private members

        [NameTable("text")]
        private static object TextString { get; set; }

        [NameTable("words")]
        private static object WordsString { get; set; }

        #region Serialization and deserialization

        public override void ToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(Name);
            base.ToXml(xmlWriter);
            // Writes back the words text exactly as it was parsed, without turning it into ids.
            xmlWriter.WriteElementString(WordsElementName, _words);
            xmlWriter.WriteEndElement();
        }

        public override void ParseXml(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException("xmlReader");
            }

            base.ParseXml(xmlReader);
            XmlReader infoReadHelper = xmlReader.ReadSubtree();
            infoReadHelper.MoveToContent();
            infoReadHelper.Read();
            while (!infoReadHelper.EOF)
            {
                if (infoReadHelper.NodeType == XmlNodeType.Element)
                {
                    // Both names are matched by reference against their name-table strings, as in
                    // TextLine.
                    if ((object)infoReadHelper.Name == TextString)
                    {
                        // The raw child text is kept as a string, and nothing here parses it
                        // further.
                        _text = infoReadHelper.ReadElementString();
                    }
                    else if ((object)infoReadHelper.Name == WordsString)
                    {
                        _words = infoReadHelper.ReadElementString();
                    }
                }
                infoReadHelper.Read();
            }
        }

        #endregion Serialization and deserialization

        /// <summary>
        /// Apart from the three index entries, every entry has a null member path and carries only
        /// a default and XmlOnly; startln defaults to 999999 and endln to -1.
        /// </summary>
        private static readonly InvocationInfo[] _invocationInfo =
        {
            new InvocationInfo("left", null, 0, InvocationFlags.XmlOnly),
            new InvocationInfo("top", null, 0, InvocationFlags.XmlOnly),
            new InvocationInfo("width", null, 0, InvocationFlags.XmlOnly),
            new InvocationInfo("height", null, 0, InvocationFlags.XmlOnly),
            new InvocationInfo("pindex", "PageIndex", InvocationFlags.XmlOnly),
            new InvocationInfo("ind-pg", "IndexOnPage", InvocationFlags.XmlOnly),
            new InvocationInfo("ind-doc", "IndexOnDocument", InvocationFlags.XmlOnly),
            new InvocationInfo("conf", null, 0D, InvocationFlags.XmlOnly),
            new InvocationInfo("startln", null, 999999, InvocationFlags.XmlOnly),
            new InvocationInfo("endln", null, -1, InvocationFlags.XmlOnly),
            new InvocationInfo("longtag", null, 0, InvocationFlags.XmlOnly),
            new InvocationInfo("type", null, 0, InvocationFlags.XmlOnly),
            new InvocationInfo("version", null, 0, InvocationFlags.XmlOnly),
        };

        private readonly XDocPage _page;
        private int _id;
        private string _text;
        private string _words;

        #endregion Private members
    }

    [FileScope(FileScope.XDocument)]
    class Word : Element
    {
        public const string ElementName = "word";
        private const string TextElementName = "text";

        /// <summary>
        /// The wrapped word is the source of written values and also the target of parsed text.
        /// </summary>
        public Word(Api.IWord word)
        {
            _word = word;
        }

        public override string Name => ElementName;

        #region Private members

        #region Infrastructure members

        protected internal override InvocationInfo[] InvocationInfo =>
            _invocationInfo;

        #endregion Infrastructure members

        #endregion Private members

        #region Private members

        [NameTable("text")]
        private static object TextString { get; set; }

        #region Serialization and deserialization

        public override void ToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(Name);
            base.ToXml(xmlWriter);
            // The word's text passes through ConvertToXml before it becomes the text child.
            xmlWriter.WriteElementString(TextElementName, ConvertToXml(_word.Text));
            xmlWriter.WriteEndElement();
        }

        public override void ParseXml(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException("xmlReader");
            }

            base.ParseXml(xmlReader);
            XmlReader infoReadHelper = xmlReader.ReadSubtree();
            infoReadHelper.MoveToContent();
            infoReadHelper.Read();
            while (!infoReadHelper.EOF)
            {
                if (infoReadHelper.NodeType == XmlNodeType.Element)
                {
                    if ((object)infoReadHelper.Name == TextString)
                    {
                        // Parsing writes straight into the wrapped Api.IWord, so the word passed
                        // to the constructor is changed in place.
                        _word.Text = infoReadHelper.ReadElementString();
                    }
                }
                infoReadHelper.Read();
            }
        }

        #endregion Serialization and deserialization

        /// <summary>
        /// conf, wflags, tag and rtl carry CheckDefault with defaults 0D, 0, 0 and false; wflags
        /// and tag have no member path and are also XmlOnly.
        /// </summary>
        private static readonly InvocationInfo[] _invocationInfo =
        {
            new InvocationInfo("left", "_word.Left"),
            new InvocationInfo("top", "_word.Top"),
            new InvocationInfo("width", "_word.Width"),
            new InvocationInfo("height", "_word.Height"),
            new InvocationInfo("conf", "_word.Confidence", 0D, InvocationFlags.CheckDefault),
            new InvocationInfo("wflags", null, 0, InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
            new InvocationInfo("tag", null, 0, InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
            new InvocationInfo("rtl", "_word.RightToLeft", false, InvocationFlags.CheckDefault),
        };

        private readonly Api.IWord _word;

        #endregion Private members
    }
}
