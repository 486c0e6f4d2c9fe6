/*
 * Writes one page of a document as a "page" XML element and reads it back. ToXml lets the base
 * class write the members from the invocation table. It then adds child elements built from the
 * page's words, text lines, barcodes, boxes, paragraphs and raw data. ParseXml reads back only
 * some of these: box and paragraph indexes go into the shared Representation's index-to-page maps,
 * raw data goes back into the page's text extension, and classification results are handed to
 * ClsResults. The remaining children are skipped. On write, the box and paragraph lists come from
 * the Representation's page-to-index maps, keyed by this instance.
 */
namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Extensions;
    using Galtarix.CEBPM.DataLayer.Extensions.Convert.IO;
    using Galtarix.CEBPM.DataLayer.Extensions.Imaging;

    [FileScope(FileScope.XDocument)]
    internal class XDocPage : Element, IRestore
    {
        public const string ElementName = "page";

        private const string WordsElementName = "words";

        private const string TextLinesElementName = "textlines";

        private const string BlocksElementName = "blocks";

        private const string BarcodesElementName = "bcodes";

        private const string LinesElementName = "lines";

        private const string BoxesElementName = "boxes";

        private const string ParagraphsElementName = "paragraphs";

        private const string AnchorZonesElementName = "anchorzones";

        private const string RawDataElementName = "rawData";

        /// <summary>
        /// Table handed to the base class through the InvocationInfo override; the "ind-doc" entry
        /// ties that XML name to IndexOnDocument, and every entry carries XmlOnly.
        /// </summary>
        private static readonly InvocationInfo[] _invocationInfo = new InvocationInfo[]
            {
                new InvocationInfo("ind-doc", "IndexOnDocument", InvocationFlags.XmlOnly),
                new InvocationInfo(
                    "UsedRepName",
                    null,
                    string.Empty,
                    InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
                new InvocationInfo(
                    "OriginalOcrMsg",
                    null,
                    string.Empty,
                    InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
                new InvocationInfo(
                    "FbName",
                    null,
                    string.Empty,
                    InvocationFlags.CheckDefault | InvocationFlags.XmlOnly),
                new InvocationInfo(
                    "FbReason",
                    null,
                    string.Empty,
                    InvocationFlags.CheckDefault | InvocationFlags.XmlOnly)
            };

        private readonly IPage _page;

        private readonly Page _cdocPage;

        private readonly Representation _rep;

        /// <summary>
        /// Index given to the page's first text line; TextLines numbers the lines from this value.
        /// </summary>
        private readonly int _textLineIndexBase;

        /// <summary>
        /// These static properties are typed object, so ParseXml's comparisons with the reader's
        /// Name use reference equality. They match only when the reader returns the same string
        /// instance held here, which depends on the reader atomizing names in this scope's name
        /// table.
        /// </summary>
        [NameTable(WordsElementName)]
        private static object WordsString { get; set; }

        [NameTable(TextLinesElementName)]
        private static object TextLinesString { get; set; }

        [NameTable(BlocksElementName)]
        private static object BlocksString { get; set; }

        [NameTable(BarcodesElementName)]
        private static object BarcodesString { get; set; }

        [NameTable(LinesElementName)]
        private static object LinesString { get; set; }

        [NameTable(BoxesElementName)]
        private static object BoxesString { get; set; }

        [NameTable(ParagraphsElementName)]
        private static object ParagraphsString { get; set; }

        [NameTable(AnchorZonesElementName)]
        private static object AnchorZonesString { get; set; }

        [NameTable(RawDataElementName)]
        private static object RawDataString { get; set; }

        [NameTable("ClsResults")]
        private static object ClassificationResultsString { get; set; }

        private string Words
        {
            get
            {
                // Gathers the Id of every word on every text line and sorts them ascending before
                // formatting, so the output does not depend on line order.
                return _page.TextLines.SelectMany(textLine => textLine.Words, (textLine, word) => word.Id)
                    .OrderBy(x => x)
                    .ToIdString();
            }
        }

        private string TextLines
        {
            get
            {
                // Numbers lines by position plus the base: with a base of 5 and three lines the
                // list is 5, 6, 7, and with no lines it is empty.
                List<int> textLines = new List<int>();
                for (int i = 0; i < _page.TextLines.Count; i++)
                {
                    textLines.Add(i + _textLineIndexBase);
                }

                return textLines.ToIdString();
            }
        }

        private string Boxes
        {
            get
            {
                // Joins this page's box indexes with semicolons and ends a non-empty result with
                // one more, so indexes 2 and 7 give "2;7;" and none gives an empty string.
                // ParseXml splits on ';' and drops empty entries, so both forms read back.
                string boxes = string.Join(@";", _rep.PageBoxIndexMapping[this]);
                if (!string.IsNullOrEmpty(boxes))
                {
                    boxes += @";";
                }

                return boxes;
            }
        }

        private string Paragraphs
        {
            get
            {
                // Same format as Boxes, built from the paragraph map.
                string paragraphs = string.Join(@";", _rep.PageParagraphIndexMapping[this]);
                if (!string.IsNullOrEmpty(paragraphs))
                {
                    paragraphs += @";";
                }

                return paragraphs;
            }
        }

        public XDocPage(IPage page, Page page2, Representation rep, int textLineIndexBase)
        {
            this._page = page;
            this._cdocPage = page2;
            this._rep = rep;
            this._textLineIndexBase = textLineIndexBase;
            // IndexOnDocument starts at -1 until something assigns it.
            this.IndexOnDocument = -1;
        }

        public override void ToXml(XmlWriter xmlWriter)
        {
            // Children are written in a fixed order; blocks and lines are always empty, and
            // rawData is left out when the page has no raw data.
            xmlWriter.WriteStartElement(this.Name);

            base.ToXml(xmlWriter);

            xmlWriter.WriteElementString(WordsElementName, this.Words);
            xmlWriter.WriteElementString(TextLinesElementName, this.TextLines);
            xmlWriter.WriteElementString(BlocksElementName, string.Empty);
            // Barcodes must be assigned before this runs, as the loop reads it directly; each
            // barcode adds its document index and a semicolon, so indexes 0 and 3 give "0;3;".
            var barcodeIndexString = string.Empty;
            foreach (Barcode barcode in this.Barcodes)
            {
                barcodeIndexString += barcode.IndexOnDocument.ToString();
                barcodeIndexString += ";";
            }

            xmlWriter.WriteElementString(BarcodesElementName, barcodeIndexString);
            xmlWriter.WriteElementString(LinesElementName, string.Empty);
            xmlWriter.WriteElementString(BoxesElementName, this.Boxes);
            xmlWriter.WriteElementString(ParagraphsElementName, this.Paragraphs);
            
            var rawData = this.GetRawData();
            if (!string.IsNullOrEmpty(rawData))
            {
                xmlWriter.WriteElementString(RawDataElementName, rawData);
            }

            xmlWriter.WriteEndElement();
        }

        public override void ParseXml(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException(nameof(xmlReader));
            }

            // The base reads while the reader is still on the page element; only after that is the
            // subtree opened for the children.
            base.ParseXml(xmlReader);

            XmlReader subreader = xmlReader.ReadSubtree();
            // MoveToContent puts the subreader on the page element and Read steps to its first
            // child.
            subreader.MoveToContent();
            subreader.Read();
            while (!subreader.EOF)
            {
                if (subreader.NodeType == XmlNodeType.Element)
                {
                    if (subreader.Name == WordsString)
                    {
                        // Skip moves past the whole element and leaves the reader on the next
                        // node, so the loop continues without the Read at the bottom.
                        subreader.Skip();
                        continue;
                    }
                    else if (subreader.Name == TextLinesString)
                    {
                        subreader.Skip();
                        continue;
                    }
                    else if (subreader.Name == BlocksString)
                    {
                        subreader.Skip();
                        continue;
                    }
                    else if (subreader.Name == BarcodesString)
                    {
                        subreader.Skip();
                        continue;
                    }
                    else if (subreader.Name == LinesString)
                    {
                        subreader.Skip();
                        continue;
                    }
                    else if (subreader.Name == BoxesString)
                    {
                        // ReadElementString consumes the element and its end tag, so no further
                        // Read is needed. Entries that are not integers are dropped, and an index
                        // already mapped to another page now points to this one.
                        var boxeIndexes = subreader.ReadElementString().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var boxIndexString in boxeIndexes)
                        {
                            if (int.TryParse(boxIndexString, out int boxIndex))
                            {
                               this._rep.BoxIndexPageMapping[boxIndex] = this;
                            }
                        }

                        continue;
                    }
                    else if (subreader.Name == ParagraphsString)
                    {
                        var paragraphIndexes = subreader.ReadElementString().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var paragraphIndexString in paragraphIndexes)
                        {
                            if (int.TryParse(paragraphIndexString, out int paragraphIndex))
                            {
                                this._rep.ParagraphIndexPageMapping[paragraphIndex] = this;
                            }
                        }

                        continue;
                    }
                    else if (subreader.Name == AnchorZonesString)
                    {
                        subreader.Skip();
                        continue;
                    }
                    else if (subreader.Name == RawDataString)
                    {
                        // Read moves onto the element's text node, and its Value is stored; the
                        // loop then passes the text node and end tag through the Read at the
                        // bottom.
                        subreader.Read();
                        this.SetRawData(subreader.Value);
                        continue;
                    }
                    else if (subreader.Name == ClassificationResultsString)
                    {
                        // Classification results are parsed through a wrapper over both page
                        // objects; afterwards the loop's Read continues from wherever ClsResults
                        // left the reader.
                        var clsPage = new PageContentClassificationResultsWrapper(this._page, this._cdocPage);
                        new ClsResults(clsPage).ParseXml(subreader);
                    }
                }

                // An element not matched above is stepped into rather than skipped, so its child
                // elements go through the same name checks.
                subreader.Read();
            }
        }

        private string GetRawData()
        {
            // Raw data lives in a text extension of the page under a fixed key, the same key
            // SetRawData writes.
            return this._page.GetTextExtension("Galtarix.CEBPM.RawPageData");
        }

        private void SetRawData(string value)
        {
            this._page.SetTextExtension("Galtarix.CEBPM.RawPageData", value);
        }

        public override string Name
        {
            get { return ElementName; }
        }

        string IRestore.Id
        {
            // Gives "xdocpage", as Name is the constant "page".
            get { return string.Format("xdoc{0}", this.Name); }
        }

        public IExtendedDataProvider ExtendedDataProvider
        {
            get { return this._cdocPage.ExtendedDataProvider; }
        }

        internal int IndexOnDocument { get; set; }

        internal List<Barcode> Barcodes { get; set; }

        protected internal override InvocationInfo[] InvocationInfo
        {
            get { return _invocationInfo; }
        }
    }  
}
