/*
 * Maps a barcode object to and from a bcode XML element. Writing opens the element, lets the base
 * class emit what the shared _invocationInfo table describes, then adds a text child. Parsing lets
 * the base class read the element first, then scans its children for that text element. The table
 * routes the barcode type and orientation through the Cast* functions, which translate between API
 * enums and XML codes using five static dictionaries. The static constructor fills those
 * dictionaries and builds the two reverse ones, and the runtime runs it before first use, so every
 * cast finds them ready.
 */
namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml;

    using Api;

    /// <summary>
    /// Class representing barcode elements in the XML.
    /// </summary>
    [FileScope(FileScope.XDocument)]
    internal class Barcode : Element
    {
        public const string ElementName = "bcode";

        /// <summary>
        /// Local name of the one child element that carries the barcode text; it also feeds the
        /// NameTable attribute on TextString so parsing can match it.
        /// </summary>
        private const string TextElementName = "text";

        /// <summary>
        /// Besides the direct uses in ToXml and ParseXml, this field is named inside the
        /// member-path strings of _invocationInfo, such as "_barcode.Left".
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Used via reflection.")]
        private readonly IBarcode _barcode;

        /// <summary>
        /// Every instance shares this array through the InvocationInfo property. Each entry pairs
        /// an XML attribute name with a member path. pindex, ind-doc and ind-pg read this class's
        /// own index properties, while tag and bcsrc carry the constants 0 and 4 with the Const
        /// flag. bctype and barcodeType both read _barcode.BarcodeType with IgnoreIfNotInXml, but
        /// convert it differently, through CastType and CastTypeId; bcori goes through
        /// CastOrientation.
        /// </summary>
        private static readonly InvocationInfo[] _invocationInfo =
        {
            new InvocationInfo("left", "_barcode.Left"),
            new InvocationInfo("top", "_barcode.Top"),
            new InvocationInfo("width", "_barcode.Width"),
            new InvocationInfo("height", "_barcode.Height"),
            new InvocationInfo("pindex", "PageIndex"),
            new InvocationInfo("ind-doc", "IndexOnDocument"),
            new InvocationInfo("ind-pg", "IndexOnPage"),
            new InvocationInfo("bctype", "_barcode.BarcodeType", null,
                               InvocationFlags.IgnoreIfNotInXml, CastType),
            new InvocationInfo("barcodeType", "_barcode.BarcodeType", null,
                               InvocationFlags.IgnoreIfNotInXml, CastTypeId),
            new InvocationInfo("bcori", "_barcode.Orientation", CastOrientation),
            new InvocationInfo("tag", "0", 0, InvocationFlags.Const),
            new InvocationInfo("bcsrc", "4", 4, InvocationFlags.Const)
        };

        // NOTE: These values are strange, but they are supported in XML. Hard-coded here because 
        // there is no other place where to store this (it is not stored in CEBPM).
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "Initialize static fields here in static constructor.")]
        static Barcode()
        {
            // Numeric XML codes to barcode types; every key is a single-bit value except 0 for no
            // barcode, e.g. 0x20 (32) maps to Code128.
            type[0x0L] = BarcodeType.NoBarcode;
            type[0x100L] = BarcodeType.AztecCode;
            type[0x200L] = BarcodeType.Codabar;
            type[0x1L] = BarcodeType.Code39;
            type[0x400L] = BarcodeType.FullAscii;
            type[0x1000L] = BarcodeType.Code93;
            type[0x20L] = BarcodeType.Code128;
            type[0x8L] = BarcodeType.Interleaved2Of5;
            type[0x2000L] = BarcodeType.DataMatrix;
            type[0x40L] = BarcodeType.Ean8;
            type[0x10L] = BarcodeType.Ean13;
            type[0x80L] = BarcodeType.Pdf417;
            type[0x4000L] = BarcodeType.PostNet;
            type[0x100000L] = BarcodeType.Patch;
            type[0x8000L] = BarcodeType.QrCode;
            type[0x10000L] = BarcodeType.UpcA;
            type[0x20000L] = BarcodeType.UpcE;
            type[0x40000L] = BarcodeType.MicroPdf417;
            type[0x100000L] = BarcodeType.MicroQrCode;

            // Barcode types to the identifier strings used by the barcodeType attribute.
            typeId[BarcodeType.NoBarcode] = "";
            typeId[BarcodeType.AztecCode] = "AztecCode";
            typeId[BarcodeType.Codabar] = "Codabar";
            typeId[BarcodeType.Code39] = "Code39";
            typeId[BarcodeType.FullAscii] = "FullAscii";
            typeId[BarcodeType.Code93] = "Code93";
            typeId[BarcodeType.Code128] = "Code128";
            typeId[BarcodeType.Interleaved2Of5] = "Interleaved2of5";
            typeId[BarcodeType.DataMatrix] = "DataMatrix";
            typeId[BarcodeType.Ean8] = "Ean8";
            typeId[BarcodeType.Ean13] = "Ean13";
            typeId[BarcodeType.Pdf417] = "Pdf417";
            typeId[BarcodeType.PostNet] = "PostNet";
            typeId[BarcodeType.Patch] = "Patch";
            // Identifier strings do not always match enum names: QrCode is written as "QR",
            // Interleaved2Of5 as "Interleaved2of5" and later Gs1128 as "GS1-128", so converting
            // back goes through typeIdBack rather than by enum name.
            typeId[BarcodeType.QrCode] = "QR";
            typeId[BarcodeType.UpcA] = "UpcA";
            typeId[BarcodeType.UpcE] = "UpcE";
            typeId[BarcodeType.MicroPdf417] = "MicroPdf417";
            typeId[BarcodeType.MicroQrCode] = "MicroQR";
            // From here every type gets an entry. Keys already set above are reassigned the same
            // string, so those entries do not change. Types such as AustraliaPost, Code11 or
            // MaxiCode have no numeric code in the type table, so they can be expressed only
            // through barcodeType.
            typeId[BarcodeType.AustraliaPost] = "AustraliaPost";
            typeId[BarcodeType.AztecCode] = "AztecCode";
            typeId[BarcodeType.Code11] = "Code11";
            typeId[BarcodeType.Code128] = "Code128";
            typeId[BarcodeType.Code32] = "Code32";
            typeId[BarcodeType.Code39] = "Code39";
            typeId[BarcodeType.Code39x] = "Code39x";
            typeId[BarcodeType.Code39NoStartStop] = "Code39NoStartStop";
            typeId[BarcodeType.Code93] = "Code93";
            typeId[BarcodeType.Codabar] = "Codabar";
            typeId[BarcodeType.DataMatrix] = "DataMatrix";
            typeId[BarcodeType.Ean8] = "Ean8";
            typeId[BarcodeType.Ean13] = "Ean13";
            typeId[BarcodeType.Gs1128] = "GS1-128";
            typeId[BarcodeType.Gs1DataBarExpanded] = "GS1DataBarExpanded";
            typeId[BarcodeType.Gs1DataBarLimited] = "GS1DataBarLimited";
            typeId[BarcodeType.Iata2Of5] = "IATA2of5";
            typeId[BarcodeType.Industrial2Of5] = "Industrial2of5";
            typeId[BarcodeType.Interleaved2Of5] = "Interleaved2of5";
            typeId[BarcodeType.Isbn] = "Isbn";
            typeId[BarcodeType.ItalianPost25] = "ItalianPost25";
            typeId[BarcodeType.Itf14] = "Itf14";
            typeId[BarcodeType.Matrix2Of5] = "Matrix2of5";
            typeId[BarcodeType.MaxiCode] = "MaxiCode";
            typeId[BarcodeType.Msi] = "Msi";
            typeId[BarcodeType.Patch] = "Patch";
            typeId[BarcodeType.Pdf417] = "Pdf417";
            typeId[BarcodeType.Planet] = "Planet";
            typeId[BarcodeType.PostNet] = "PostNet";
            typeId[BarcodeType.QrCode] = "QR";
            typeId[BarcodeType.Scc14] = "Scc14";
            typeId[BarcodeType.Sscc18] = "Sscc18";
            typeId[BarcodeType.UpcA] = "UpcA";
            typeId[BarcodeType.UpcE] = "UpcE";
            typeId[BarcodeType.UspsOneCode4Cb] = "UspsOneCode4CB";
            typeId[BarcodeType.Pdf417HighAccuracy] = "Pdf417HighAccuracy";

            // Orientation enum to numeric XML codes, e.g. Right90 is written as 1 and Left90 as 4;
            // the five codes are distinct, so the reverse table built below is a true inverse.
            orientation[BarcodeOrientation.None] = 0x0L;
            orientation[BarcodeOrientation.Left90] = 0x4L;
            orientation[BarcodeOrientation.Right90] = 0x1L;
            orientation[BarcodeOrientation.Upside180] = 0x2L;
            orientation[BarcodeOrientation.UpsideLeft90] = 0x3L;

            // Create the reverse dictionaries.
            foreach (KeyValuePair<BarcodeType, string> t in typeId)
            {
                // Inverts typeId; no string in it repeats, so each one leads back to a single
                // type, e.g. "GS1-128" gives Gs1128.
                typeIdBack[t.Value] = t.Key;
            }
            foreach (KeyValuePair<BarcodeOrientation, long> o in orientation)
            {
                orientationBack[o.Value] = o.Key;
            }
        }

        /// <summary>
        /// Creates an instance of the <see cref="Barcode"/> class based on the passed barcode.
        /// </summary>
        /// <param name="barcode">The underlying barcode.</param>
        public Barcode(IBarcode barcode)
        {
            // A null barcode is rejected at once, because ToXml, ParseXml and the attribute paths
            // all dereference _barcode.
            if (barcode == null)
            {
                throw new ArgumentNullException("barcode");
            }

            _barcode = barcode;
            // -1 marks the page and both indexes as not supplied; these properties back the
            // pindex, ind-doc and ind-pg entries, so those carry -1 unless set later.
            PageIndex = -1;
            IndexOnDocument = -1;
            IndexOnPage = -1;
        }

        /// <summary>
        /// Creates an instance of the <see cref="Barcode"/> class based on the passed barcode, page index
        /// and barcode indexes.
        /// </summary>
        /// <param name="barcode">The underlying barcode.</param>
        /// <param name="pageIndex">The zero-based index of the page where the barcode is located.</param>
        /// <param name="indexOnDocument">The zero-based index of the barcode on the document.</param>
        /// <param name="indexOnPage">The zero-based index of the barcode on the page.</param>
        public Barcode(IBarcode barcode, int pageIndex, int indexOnDocument, int indexOnPage)
        {
            if (barcode == null)
            {
                throw new ArgumentNullException("barcode");
            }

            _barcode = barcode;
            PageIndex = pageIndex;
            IndexOnDocument = indexOnDocument;
            IndexOnPage = indexOnPage;
        }

        public override string Name
        {
            get { return ElementName; }
        }

        internal int PageIndex { get; set; }

        internal int IndexOnPage { get; set; }

        internal int IndexOnDocument { get; set; }

        /// <summary>
        /// Returns the one static array, so changes made to it through any instance would affect
        /// every Barcode.
        /// </summary>
        protected internal override InvocationInfo[] InvocationInfo
        {
            get
            {
                return _invocationInfo;
            }
        }

        /// <summary>
        /// Property used only for parsing the XML. It is automatically initialized in <see cref="ElementAttributesAttribute.Initialize"/>.
        /// </summary>
        [NameTable(TextElementName)]
        private static object TextString { get; set; }

        public override void ToXml(XmlWriter xmlWriter)
        {
            // The start tag comes first so base.ToXml writes onto this element. XmlWriter accepts
            // attributes only before child content, so the text child follows the base call.
            xmlWriter.WriteStartElement(Name);

            base.ToXml(xmlWriter);
            // The text is written as a child element rather than an attribute and passes through
            // ConvertToXml first.
            xmlWriter.WriteElementString(TextElementName, ConvertToXml(_barcode.Text));

            xmlWriter.WriteEndElement();
        }

        public override void ParseXml(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException("xmlReader");
            }

            // The base class reads while the reader still sits on the bcode start tag, so this
            // call must come before ReadSubtree and the moves below.
            base.ParseXml(xmlReader);

            // The subtree reader stops at this element's end tag, so the loop cannot run into
            // sibling elements.
            XmlReader subReader = xmlReader.ReadSubtree();

            // Move to descendant.
            subReader.MoveToContent();
            // MoveToContent leaves the reader on the bcode element itself; this Read steps to its
            // first child.
            subReader.Read();

            // NOTE: Use names without prefix here.
            while (!subReader.EOF)
            {
                if (subReader.NodeType == XmlNodeType.Element)
                {
                    // TextString is typed object, so == compares references here; the match relies
                    // on both names being the same atomized string from a shared name table.
                    if (subReader.Name == TextString)
                    {
                        // ReadElementString consumes the whole text element, from start tag to end
                        // tag, and returns its content.
                        _barcode.Text = subReader.ReadElementString();
                    }
                }

                // Every node not handled above, such as whitespace, comments or other elements, is
                // stepped over and ignored.
                subReader.Read();
            }
        }

        // This function casts KTA-provided BarcodeType mode to standardized Barcode ElementName.
        private static object CastType(Mode mode, InvocationInfo info, Element element, object value, CancelArgs args)
        {
            object result = null;
            switch (mode)
            {
                case Mode.RepositoryToXml:
                    // Cancel execution when writing to XML. This element is merely informative.
                    args.Cancel = true;
                    break;
                case Mode.XmlToRepository:
                    // Unboxing needs value to be a boxed int, which then widens to the long key,
                    // e.g. 16 gives Ean13. A code missing from the table makes the indexer throw
                    // KeyNotFoundException.
                    result = type[(int)value];
                    break;
            }

            // Any other mode returns null.
            return result;
        }

        // This function casts BarcodeType mode to standardized Barcode ElementName.
        // In case of an unknown BarcodeType mode it returns an empty string.
        private static object CastTypeId(Mode mode, InvocationInfo info, Element element, object value, CancelArgs args)
        {
            object result = null;
            switch (mode)
            {
                case Mode.RepositoryToXml:
                    string strResult;
                    // A type without an identifier is written as an empty string instead of
                    // throwing; e.g. QrCode gives "QR".
                    result = typeId.TryGetValue((BarcodeType)value, out strResult) ? strResult : String.Empty;
                    break;
                case Mode.XmlToRepository:
                    // The default string comparer is ordinal and case-sensitive, so "GS1-128"
                    // gives Gs1128, while an unknown or differently cased identifier throws
                    // KeyNotFoundException.
                    result = typeIdBack[value.ToString()];
                    break;
            }

            return result;
        }

        // This function casts KTA-provided BarcodeOrientation mode to standardized Barcode ElementName.
        private static object CastOrientation(Mode mode, InvocationInfo info, Element element, object value, CancelArgs args)
        {
            object result = null;
            switch (mode)
            {
                case Mode.RepositoryToXml:
                    // Each listed orientation maps to its code, e.g. Upside180 gives 2; a value
                    // missing from the table throws KeyNotFoundException.
                    result = orientation[(BarcodeOrientation)value];
                    break;
                case Mode.XmlToRepository:
                    // The boxed int widens to the long key, e.g. 3 gives UpsideLeft90.
                    result = orientationBack[(int)value];
                    break;
            }

            return result;
        }

        /// <summary>
        /// These static initializers run before the static constructor body, even though they
        /// appear after it, so the dictionaries exist when the constructor fills them.
        /// </summary>
        private static readonly Dictionary<long, BarcodeType> type = new Dictionary<long,BarcodeType>();
        private static readonly Dictionary<BarcodeType, string> typeId = new Dictionary<BarcodeType, string>();
        private static readonly Dictionary<string, BarcodeType> typeIdBack = new Dictionary<string, BarcodeType>();
        private static readonly Dictionary<BarcodeOrientation, long> orientation = new Dictionary<BarcodeOrientation, long>();
        private static readonly Dictionary<long, BarcodeOrientation> orientationBack = new Dictionary<long, BarcodeOrientation>();
    }
}
