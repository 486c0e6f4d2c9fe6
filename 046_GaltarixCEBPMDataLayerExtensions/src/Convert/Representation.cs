/*
 * Converts a document's OCR data (pages, text lines, words, boxes, paragraphs, barcodes, tables
 * and key-value predictions) to and from one representation XML element. The constructor builds
 * one XDocPage per document page, each carrying the count of text lines on earlier pages. ToXml
 * first renumbers word ids, then probes each page for boxes and paragraphs and records their
 * document-wide indexes per page. Only after that does it write the child elements in a fixed
 * order. ParseXml walks the same children, dispatching on element name, and collects text lines
 * per page and words in reading order. After the walk it attaches the words to their lines and
 * replaces each page's text lines. Word ids, box and paragraph positions link the two directions,
 * so the word order written must equal the id order read back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Properties;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    [FileScope(FileScope.XDocument)]
    sealed class Representation : Element
    {
        /// <summary>
        /// Element name returned by Name and written as the start tag in ToXml.
        /// </summary>
        public const string ElementName = "representation";
        const string DefaultRepresentationName = "";

        const string NameElementName = "name";
        const string TextUnavailableElementName = "textunavailable";
        const string WordSepElementName = "wordsep";
        const string PagesElementName = "pages";
        const string TextLinesElementName = "textlines";
        const string LinesElementName = "lines";
        const string BoxesElementName = "boxes";
        const string BoxElementName = "box";
        const string ParagraphsElementName = "paragraphs";
        const string ParagraphElementName = "paragraph";
        const string BlocksElementName = "blocks";
        const string WordsElementName = "words";
        const string BarcodesElementName = "barcodes";
        const string TablesElementName = "tables";
        const string KeyValuePredictionsElementName = "kvpredictions";

        const string TextRepresentationNameExtensionKey = "Galtarix.CEBPM.DataLayer.Extensions.Converter.TextRepresentationName";
        const string TablesDataExtensionKey = "Galtarix.CEBPM.TablesData";
        const string KeyValuePredictionsDataExtensionKey = "Galtarix.CEBPM.KeyValuePredictionsData";

        /// <summary>
        /// Passed to every ExtendedDataElement built for the wordsep child, on both the write and
        /// the read path.
        /// </summary>
        const bool WordSepMandatory = true;

        /// <summary>
        /// These properties are typed object, so the == tests in ParseXml compare references. A
        /// match requires the reader to return the very string instance stored here.
        /// </summary>
        [NameTable("name")]
        static object NameString { get; set; }
        [NameTable("textunavailable")]
        static object TextUnavailableString { get; set; }
        [NameTable("wordsep")]
        static object WordSepString { get; set; }
        [NameTable("pages")]
        static object PagesString { get; set; }
        [NameTable("textlines")]
        static object TextLinesString { get; set; }
        [NameTable("tline")]
        static object TextLineString { get; set; }
        [NameTable("lines")]
        static object LinesString { get; set; }
        [NameTable("boxes")]
        static object BoxesString { get; set; }
        [NameTable("box")]
        static object BoxString { get; set; }
        [NameTable("paragraphs")]
        static object ParagraphsString { get; set; }
        [NameTable("paragraph")]
        static object ParagraphString { get; set; }
        [NameTable("blocks")]
        static object BlocksString { get; set; }
        [NameTable("words")]
        static object WordsString { get; set; }
        [NameTable("word")]
        static object WordString { get; set; }
        [NameTable("barcodes")]
        static object BarcodesString { get; set; }
        [NameTable("bcode")]
        static object BarcodeString { get; set; }
        [NameTable("tables")]
        static object TablesString { get; set; }
        [NameTable("kvpredictions")]
        static object PredictionsString { get; set; }

        /// <summary>
        /// Source document whose pages, text lines, words and text extensions are read on write and
        /// replaced on parse.
        /// </summary>
        readonly IDocument _document;
        readonly XDoc _doc;
        /// <summary>
        /// Indexed in step with _document.Pages in the constructor, so it must hold at least as
        /// many entries as the document has pages.
        /// </summary>
        readonly IList<Page> _pages;

        // The following mappings are used to map the "Box" element to an XDocPage.
        // The box elements are stored per page, but the word elements are stored in document scope.
        // The word and box elements reference each other.
        readonly List<XDocPage> _xdocPages = new List<XDocPage>();

        /// <summary>
        /// Maps a document-wide box index to its page. ParseXml parses a box element only when its
        /// running index has an entry here.
        /// </summary>
        public Dictionary<int, XDocPage> BoxIndexPageMapping { get; set; } = new Dictionary<int, XDocPage>();
        public Dictionary<XDocPage, List<int>> PageBoxIndexMapping { get; set; } = new Dictionary<XDocPage, List<int>>();

        // We have a similar mapping for paragraphs as well.
        public Dictionary<int, XDocPage> ParagraphIndexPageMapping { get; set; } = new Dictionary<int, XDocPage>();
        /// <summary>
        /// Filled by ToXml with the document-wide paragraph indexes found on each page. The value
        /// list is created fresh per page on every call.
        /// </summary>
        public Dictionary<XDocPage, List<int>> PageParagraphIndexMapping { get; set; } = new Dictionary<XDocPage, List<int>>();

        /// <summary>
        /// Precondition: pages must line up with document.Pages by position, because entry index of
        /// pages is paired with the page at the same index.
        /// </summary>
        public Representation(IDocument document, XDoc doc, IList<Page> pages)
        {
            _document = document;
            _doc = doc;
            _pages = pages;

            //Get the amount of lines before the current page
            int index = 0;
            // Running line offset. For pages with 3 and 4 text lines, the XDocPages get offsets 0
            // and 3.
            int lineTotal = 0;
            foreach (IPage page in document.Pages)
            {
                // _xdocPages keeps document page order, and ToXml and ParseXml rely on this when
                // pairing it with barcodesByPage and page elements.
                _xdocPages.Add(new XDocPage(page, pages[index], this, lineTotal) { IndexOnDocument = index });
                lineTotal += page.TextLines.Count;
                index++;
            }
        }

        public override string Name
        {
            get
            {
                return ElementName;
            }
        }

        /// <summary>
        /// Gathers barcodes, boxes and paragraphs before writing anything, because each page's
        /// ToXml needs its barcodes assigned first.
        /// </summary>
        public override void ToXml(XmlWriter xmlWriter)
        {
            // Barcodes get both a document-wide index and an index on their page. For example,
            // pages with 2 and 1 barcodes yield document indexes 0, 1, 2 and page indexes 0, 1, 0.
            List<Barcode> allBarcodes = new List<Barcode>();
            List<Barcode>[] barcodesByPage = new List<Barcode>[_document.Pages.Count];
            int index = 0;
            int pageIndex = 0;

            // Must run before the words element is written, so that sorting by Id gives ids 0 to
            // count-1 matching the reading order ParseXml uses to assign ids.
            RepairWordIds();

            foreach (IPage page in _document.Pages)
            {
                barcodesByPage[pageIndex] = new List<Barcode>();
                int i = 0;
                foreach (IBarcode barcode in page.Barcodes)
                {
                    Barcode xmlBarcode = new Barcode(barcode, pageIndex, index, i);
                    allBarcodes.Add(xmlBarcode);
                    barcodesByPage[pageIndex].Add(xmlBarcode);
                    index++;
                    i++;
                }
                pageIndex++;
            }

            #region Boxes
            // Boxes are found by probing: each page tries box 0, 1, 2 and so on, and stops at the
            // first index whose restore id has no Dictionary<string, string> of extended data. A
            // gap therefore hides every later box on that page.
            List<Box> xmlBoxes = new List<Box>();
            index = 0;
            pageIndex = 0;
            foreach (XDocPage xdocPage in _xdocPages)
            {
                List<int> boxIndexes = new List<int>();
                // Replaces any list from an earlier call, so the mapping reflects only this
                // serialization.
                PageBoxIndexMapping[xdocPage] = boxIndexes;
                var pageBoxIndex = 0;
                while (true)
                {
                    Box xmlBox = new Box(xdocPage, pageBoxIndex);

                    // try to obtain ocr data
                    if (!(xmlBox.ExtendedDataProvider.GetValue(GetRestoreId(((IRestore)xmlBox).Id)) is Dictionary<string, string>))
                    {
                        break;
                    }

                    xmlBox.PageIndex = pageIndex;
                    // The document index keeps counting across pages. With 2 boxes on page 0 and 1
                    // on page 1, the boxes get indexes 0, 1 and 2, and page 1's list holds {2}.
                    xmlBox.IndexOnDocument = index;
                    xmlBox.IndexOnPage = pageBoxIndex;
                    xmlBoxes.Add(xmlBox);
                    boxIndexes.Add(index);
                    index++;
                    pageBoxIndex++;
                }
                pageIndex++;
            }
            #endregion

            #region Paragraphs
            // Same probing scheme as for boxes, with its own counters, so paragraph and box
            // indexes are independent.
            List<Paragraph> xmlParagraphs = new List<Paragraph>();
            index = 0;
            pageIndex = 0;
            foreach (XDocPage xdocPage in _xdocPages)
            {
                var paragraphIndexes = new List<int>();
                PageParagraphIndexMapping[xdocPage] = paragraphIndexes;
                int pageParagraphIndex = 0;
                while (true)
                {
                    Paragraph xmlParagraph = new Paragraph(xdocPage, pageParagraphIndex);

                    // try to obtain ocr data
                    if (!(xmlParagraph.ExtendedDataProvider.GetValue(GetRestoreId(((IRestore)xmlParagraph).Id)) is Dictionary<string, string>))
                    {
                        break;
                    }

                    xmlParagraph.PageIndex = pageIndex;
                    xmlParagraph.IndexOnDocument = index;
                    xmlParagraph.IndexOnPage = pageParagraphIndex;
                    xmlParagraphs.Add(xmlParagraph);
                    paragraphIndexes.Add(index);
                    index++;
                    pageParagraphIndex++;
                }
                pageIndex++;
            }
            #endregion

            // The child order below is the layout ParseXml walks. Words are written before their
            // lines are rebuilt there, because linking happens only after the whole element has
            // been read.
            xmlWriter.WriteStartElement(Name);
            base.ToXml(xmlWriter);

            // Write name
            string textName = _document.GetTextExtension(TextRepresentationNameExtensionKey);
            // A missing or empty name extension is written as DefaultRepresentationName, so
            // WriteElementString never receives null.
            if (string.IsNullOrEmpty(textName))
            {
                textName = DefaultRepresentationName;
            }
            xmlWriter.WriteElementString(NameElementName, textName);

            xmlWriter.WriteElementString(TextUnavailableElementName, string.Empty);
            new ExtendedDataElement(WordSepElementName, _doc, WordSepMandatory).ToXml(xmlWriter);

            xmlWriter.WriteStartElement(PagesElementName);
            pageIndex = 0;
            foreach (XDocPage xmlPage in _xdocPages)
            {
                // barcodesByPage was filled in _document.Pages order, which is also the order of
                // _xdocPages, so the positional pairing matches.
                xmlPage.Barcodes = barcodesByPage[pageIndex]; ++pageIndex;
                xmlPage.ToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement(TextLinesElementName);
            index = 0;
            for (int p = 0; p < _document.Pages.Count; p++)
            {
                IPage page = _document.Pages[p];
                // get TextLine Index of current Page
                for (int l = 0; l < page.TextLines.Count; l++)
                {
                    // IndexOnDocument continues across pages, in step with the line offsets given
                    // to each XDocPage in the constructor.
                    new TextLine(page.TextLines[l]) { PageIndex = p, IndexOnPage = l, IndexOnDocument = index++ }.ToXml(xmlWriter);
                }
            }

            xmlWriter.WriteEndElement();

            // Write the lines element even if lines are empty, otherwise KmDocument serializing fails
            xmlWriter.WriteElementString(LinesElementName, string.Empty);

            xmlWriter.WriteStartElement(BoxesElementName);
            foreach (Box xmlBox in xmlBoxes)
            {
                xmlBox.ToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();

            // The block element is left empty here purposely.
            xmlWriter.WriteElementString(BlocksElementName, string.Empty);

            xmlWriter.WriteStartElement(WordsElementName);
            // Words from all pages and lines are flattened and sorted by Id. After RepairWordIds,
            // a word's position in this element equals its id.
            foreach (IWord word in _document.Pages
                                            .SelectMany(page => page.TextLines, (page, textLine) => new { page, textLine })
                                            .SelectMany(d => d.textLine.Words, (d, word) => word)
                                            .OrderBy(w => w.Id)
                                            .ToList())
            {
                new Word(word).ToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement(BarcodesElementName);
            foreach (Barcode barcode in allBarcodes)
            {
                barcode.ToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();

            string tablesXml = GetTablesXml();
            // The tables element is written only when the tables extension holds text, and that
            // text is inserted unescaped.
            if (!string.IsNullOrEmpty(tablesXml))
            {
                xmlWriter.WriteStartElement(TablesElementName);
                xmlWriter.WriteRaw(tablesXml);
                xmlWriter.WriteEndElement();
            }
            // Predictions come from a document-level extension or are merged from per-page
            // extensions; see GetPredictionsXml.
            string predictionsXml = GetPredictionsXml();
            if (!string.IsNullOrEmpty(predictionsXml))
            {
                xmlWriter.WriteStartElement(KeyValuePredictionsElementName);
                xmlWriter.WriteRaw(predictionsXml);
                xmlWriter.WriteEndElement();
            }

            xmlWriter.WriteStartElement(ParagraphsElementName);
            foreach (Paragraph xmlParagraph in xmlParagraphs)
            {
                xmlParagraph.ToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Rebuilds the document from a representation element; the reader must be positioned on
        /// its start tag. Existing barcodes are cleared, and text lines are replaced only for pages
        /// that have parsed lines.
        /// </summary>
        public override void ParseXml(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException("xmlReader");
            }

            // Each page must be an Implementation.Page, or this cast throws InvalidCastException.
            foreach (Implementation.Page page in _document.Pages)
            {
                page.InternalBarcodes.Clear();
            }

            int indexWord = 0;
            Dictionary<int, List<TextLine>> xmlTextLines = new Dictionary<int, List<TextLine>>();
            List<IWord> words = new List<IWord>();
            int boxIndex = 0;
            var boxIndexPerPage = new Dictionary<XDocPage, int>();
            int paragraphIndex = 0;
            var paragraphIndexPerPage = new Dictionary<XDocPage, int>();

            base.ParseXml(xmlReader);

            // Reading a subtree keeps the loop from running past the representation element's end
            // tag.
            XmlReader subNodeReader = xmlReader.ReadSubtree();
            subNodeReader.MoveToContent();

            // important to do a read write from here on, otherwise the subtree is empty!
            subNodeReader.Read();

            // Branches ending in continue have already moved the reader on through Read, Skip,
            // ReadInnerXml, ReadOuterXml or a child ParseXml. The remaining branches rely on the
            // Read at the end of the loop.
            while (!subNodeReader.EOF)
            {
                if (subNodeReader.NodeType == XmlNodeType.Element)
                {
                    if (subNodeReader.Name == NameString)
                    {
                        // Moves onto the text node so Value yields the name text. The loop's next
                        // Read then lands on the end tag, which matches no branch.
                        subNodeReader.Read();
                        _document.SetTextExtension(TextRepresentationNameExtensionKey, subNodeReader.Value);
                        continue;
                    }
                    else if (subNodeReader.Name == TextUnavailableString)
                    {
                        subNodeReader.Skip();
                        continue;
                    }
                    else if (subNodeReader.Name == WordSepString)
                    {
                        new ExtendedDataElement(WordSepElementName, _doc, WordSepMandatory).ParseXml(subNodeReader);
                        continue;
                    }
                    else if (subNodeReader.Name == PagesString)
                    {
                        // Each XDocPage consumes one page element, in order. The number and order
                        // of page elements must therefore match the document pages.
                        foreach (XDocPage xmlPage in _xdocPages)
                        {
                            subNodeReader.Read();          // Advance to next page element.
                            xmlPage.ParseXml(subNodeReader);
                        }
                    }
                    else if (subNodeReader.Name == TextLinesString)
                    {
                        // Container elements like textlines are only entered with Read, so their
                        // children (tline, box, word, bcode, paragraph) are matched directly by
                        // this loop.
                        subNodeReader.Read();
                        continue;
                    }
                    else if (subNodeReader.Name == TextLineString)
                    {
                        // Each line is parsed into a fresh data line and grouped by the page index
                        // read from the XML, keeping reading order within a page.
                        TextLine temp = new TextLine(new Implementation.Data.TextLine());
                        temp.ParseXml(subNodeReader);
                        // fill indices
                        if (!xmlTextLines.ContainsKey(temp.PageIndex))
                        {
                            xmlTextLines.Add(temp.PageIndex, new List<TextLine>());
                        }
                        xmlTextLines[temp.PageIndex].Add(temp);
                    }
                    else if (subNodeReader.Name == LinesString)
                    {
                        subNodeReader.Skip();
                        continue;
                    }
                    else if (subNodeReader.Name == BoxesString)
                    {
                        subNodeReader.Read();
                        continue;
                    }
                    else if (subNodeReader.Name == BoxString)
                    {
                        #region BoxElement
                        // Box elements whose running index has no entry in BoxIndexPageMapping are
                        // not parsed, and boxIndex does not advance for them.
                        if (BoxIndexPageMapping.ContainsKey(boxIndex))
                        {
                            var xDocPage = BoxIndexPageMapping[boxIndex];

                            // ensure box indexes start at zero
                            if (boxIndexPerPage.ContainsKey(xDocPage))
                            {
                                // Per-page numbering restarts at zero. For the mapping {0: P0, 1:
                                // P0, 2: P1}, the boxes are built with page indexes 0, 1 and 0.
                                ++boxIndexPerPage[xDocPage];
                            }
                            else
                            {
                                boxIndexPerPage[xDocPage] = 0;
                            }

                            var box = new Box(xDocPage, boxIndexPerPage[xDocPage]);
                            box.ParseXml(subNodeReader);
                            ++boxIndex;
                        }
                        #endregion
                    }
                    else if (subNodeReader.Name == BlocksString)
                    {
                        // nothing to do, because blocks are not supported at the moment
                        subNodeReader.Skip();
                        continue;
                    }
                    else if (subNodeReader.Name == WordsString)
                    {
                        #region Words
                        subNodeReader.Read();
                        continue;
                        #endregion
                    }
                    else if (subNodeReader.Name == WordString)
                    {
                        #region WordElement
                        // Ids follow reading order, which matches the order ToXml writes words.
                        // The text line associations resolved after the loop depend on this.
                        var ocrWord = new Implementation.Data.Word() { Id = indexWord++ };
                        new Word(ocrWord).ParseXml(subNodeReader);
                        words.Add(ocrWord);
                        #endregion
                    }
                    else if (subNodeReader.Name == BarcodesString)
                    {
                        subNodeReader.Read(); // do nothing, barcode element should be parsed next
                        continue;
                    }
                    else if (subNodeReader.Name == BarcodeString)
                    {
                        var barcodeOcr = new Implementation.Data.Barcode();
                        var barcodeXml = new Barcode(barcodeOcr);
                        barcodeXml.ParseXml(subNodeReader);
                        // A parsed barcode is added to its page unless it overlaps an existing
                        // barcode there by more than 0.5. An out-of-range PageIndex throws.
                        if (!_document.Pages[barcodeXml.PageIndex].Barcodes.Any(code => CalculateOverlapping(code, barcodeOcr) > 0.5))
                        {
                            ((Implementation.Page)_document.Pages[barcodeXml.PageIndex]).InternalBarcodes.Add(barcodeOcr);
                        }
                    }
                    else if (subNodeReader.Name == TablesString)
                    {
                        // Stores the inner XML, which is the same content that ToXml writes back
                        // raw inside the tables element.
                        SetTablesXml(subNodeReader.ReadInnerXml());
                        continue;
                    }
                    else if (subNodeReader.Name == PredictionsString)
                    {
                        // Reads the whole element, including its own tags, which
                        // KvpExtensions.ToPageXml splits into per-page text.
                        SetPredictionsXml(subNodeReader.ReadOuterXml());
                        continue;
                    }
                    else if (subNodeReader.Name == ParagraphsString)
                    {
                        subNodeReader.Read();
                        continue;
                    }
                    else if (subNodeReader.Name == ParagraphString)
                    {
                        #region ParagraphElement
                        // Uses the same restart-at-zero per-page numbering as the box branch,
                        // driven by ParagraphIndexPageMapping.
                        if (ParagraphIndexPageMapping.ContainsKey(paragraphIndex))
                        {
                            var xDocPage = ParagraphIndexPageMapping[paragraphIndex];

                            // ensure index starts at zero
                            if (paragraphIndexPerPage.ContainsKey(xDocPage))
                            {
                                ++paragraphIndexPerPage[xDocPage];
                            }
                            else
                            {
                                paragraphIndexPerPage[xDocPage] = 0;
                            }
                            var paragraph = new Paragraph(xDocPage, paragraphIndexPerPage[xDocPage]);
                            paragraph.ParseXml(subNodeReader);
                            ++paragraphIndex;
                        }
                        #endregion
                    }
                }
                subNodeReader.Read();
            }

            //now add parsed data to ocrpages
            for (int p = 0; p < _document.Pages.Count; p++)
            {
                IPage page = _document.Pages[p];
                List<ITextLine> lines = new List<ITextLine>();
                if (xmlTextLines.ContainsKey(p))
                {
                    int l = 0;
                    foreach (TextLine textLine in xmlTextLines[p])
                    {
                        // Association ids index the parsed words list. An id at or beyond the
                        // number of words throws ArgumentOutOfRangeException.
                        var ocrWords = textLine.OcrWordAssociations.Select(id => words[id]).ToList();
                        foreach (var ocrWord in ocrWords)
                        {
                            // LineIndex is the line's position on its page, and restarts at zero
                            // for each page.
                            ocrWord.LineIndex = l;
                        }

                        // Words are stored in left-to-right order of their Left edge, whatever
                        // order the associations listed them in.
                        textLine.Line.SetWords(ocrWords.OrderBy(w => w.Left));
                        lines.Add(textLine.Line);
                        ++l;
                    }
                    // Called only for pages that had tline elements, so other pages keep their
                    // current text lines.
                    page.SetTextLines(lines);
                }
            }
        }

        /// <summary>
        /// Returns twice the intersection area divided by the sum of both areas, a value in the
        /// range 0 to 1. Two 10x10 rectangles offset by 5 horizontally intersect in 5x10, giving
        /// 100 / 200 = 0.5, which does not exceed ParseXml's threshold.
        /// </summary>
        private static double CalculateOverlapping(ICellBaseData cell1, ICellBaseData cell2)
        {
            var rectangle1 = new Rectangle(cell1.Left, cell1.Top, cell1.Width, cell1.Height);
            var rectangle2 = new Rectangle(cell2.Left, cell2.Top, cell2.Width, cell2.Height);
            var intersect = Rectangle.Intersect(rectangle1, rectangle2);
            if (intersect.IsEmpty)
            {
                return 0;
            }

            return (intersect.Width * intersect.Height * 2.0) / (rectangle1.Width * rectangle1.Height + rectangle2.Width * rectangle2.Height);
        }

        /// <summary>
        /// Makes word ids run from 0 to count-1. A contiguous range that starts away from zero is
        /// shifted to zero and keeps its order. Otherwise ids are renumbered in page, line and word
        /// order.
        /// </summary>
        private void RepairWordIds()
        {
            var minId = int.MaxValue;
            var maxId = int.MinValue;
            var count = 0;
            var distinctIds = new HashSet<int>();
            foreach (var page in _document.Pages)
            {
                foreach (var textLine in page.TextLines)
                {
                    foreach (var word in textLine.Words)
                    {
                        minId = Math.Min(minId, word.Id);
                        maxId = Math.Max(maxId, word.Id);
                        distinctIds.Add(word.Id);
                        ++count;
                    }
                }
            }

            if (count == 0)
            {
                return;
            }

            // For ids 5, 6, 7: min 5, max 7 and count 3, with all ids distinct, so they shift to
            // 0, 1, 2. Ids 0, 2, 3 span 4 values for 3 words, so they are renumbered in page, line
            // and word order.
            var idsNeedToBeCorrected = false;
            if (minId != 0)
            {
                // The span equals the count and no id repeats, so the ids are exactly minId to
                // maxId without gaps, and subtracting minId keeps their relative order.
                if ((maxId - minId + 1) == count && distinctIds.Count == count)
                {
                    foreach (var page in _document.Pages)
                    {
                        foreach (var textLine in page.TextLines)
                        {
                            foreach (var word in textLine.Words)
                            {
                                word.Id -= minId;
                            }
                        }
                    }
                }
                else
                {
                    idsNeedToBeCorrected = true;
                }
            }
            else if ((maxId - minId + 1) != count || distinctIds.Count != count)
            {
                idsNeedToBeCorrected = true;
            }

            if (idsNeedToBeCorrected)
            {
                var currentId = 0;
                foreach (var page in _document.Pages)
                {
                    foreach (var textLine in page.TextLines)
                    {
                        foreach (var word in textLine.Words)
                        {
                            word.Id = currentId++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the raw tables XML exactly as it was stored by SetTablesXml.
        /// </summary>
        private string GetTablesXml()
        {
            return _document.GetTextExtension(TablesDataExtensionKey);
        }

        private void SetTablesXml(string value)
        {
            _document.SetTextExtension(TablesDataExtensionKey, value);
        }

        private string GetPredictionsXml()
        {
            var globalData = _document.GetTextExtension(KeyValuePredictionsDataExtensionKey);
            if (!string.IsNullOrEmpty(globalData))
            {
                return globalData;
            }

            Dictionary<int, string> dict = new Dictionary<int, string>();
            for (int i = 0; i < _document.Pages.Count; i++)
            {
                var content = _document.Pages[i].GetTextExtension(KeyValuePredictionsDataExtensionKey);
                if (!string.IsNullOrEmpty(content))
                {
                    dict[i] = content;
                }
            }

            return KvpExtensions.ToDocumentXml(dict);
        }

        /// <summary>
        /// Splits the element into per-page texts keyed by page index, which must be valid indexes
        /// into _document.Pages.
        /// </summary>
        private void SetPredictionsXml(string value)
        {
            foreach (var textPerPage in KvpExtensions.ToPageXml(value))
            {
                _document.Pages[textPerPage.Key].SetTextExtension(KeyValuePredictionsDataExtensionKey, textPerPage.Value.ToString());
            }
            // Removes the document-level value so that GetPredictionsXml then reads the per-page
            // texts just stored.
            if (!string.IsNullOrEmpty(_document.GetTextExtension(KeyValuePredictionsDataExtensionKey)))
            {
                _document.DeleteExtension(KeyValuePredictionsDataExtensionKey);
            }
        }
    }
}
