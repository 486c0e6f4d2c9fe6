// Stand-in for Aspose.Pdf (Document, Page, License, ...), the commercial pdf library that the
// searchable pdf creator (051) was written on and that no registry serves. It builds the pdf
// with PDFsharp: page images, an invisible text layer from hOCR, document information, XMP
// metadata, embedded files, pdf version and PDF/A marking.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace Aspose.Pdf
{
    /// <summary>The licence of the library. The stand-in accepts no licence: it stays unlicensed.</summary>
    public class License
    {
        public void SetLicense(string licenseName)
        {
        }
    }

    public enum PdfFormat
    {
        v_1_3,
        v_1_4,
        v_1_5,
        v_1_6,
        v_1_7,
        PDF_A_1A,
        PDF_A_1B,
        PDF_A_2A,
        PDF_A_2B,
        PDF_A_2U,
        PDF_A_3A,
        PDF_A_3B,
        PDF_A_3U
    }

    public enum ConvertErrorAction
    {
        None
    }

    /// <summary>A pdf document being built; <see cref="Save"/> writes it.</summary>
    public partial class Document
    {
        private readonly PdfDocument _pdf = new PdfDocument();

        public Document()
        {
            Pages = new PageCollection(_pdf);
            Info = new DocumentInfo();
            Metadata = new Metadata();
            EmbeddedFiles = new EmbeddedFileCollection();
        }

        public PageCollection Pages { get; private set; }

        public DocumentInfo Info { get; private set; }

        public Metadata Metadata { get; private set; }

        public EmbeddedFileCollection EmbeddedFiles { get; private set; }

        /// <summary>Makes the document a document of the format: a pdf version or a PDF/A level.</summary>
        public bool Convert(Stream outputLog, PdfFormat format, ConvertErrorAction action)
        {
            // The log stream and the error action are not used, and true is always returned. For
            // PDF/A, only the version marking and metadata are set. Aspose.Pdf converts the
            // content, writes problems to the log, and returns false when the document cannot be
            // made to conform.
            if (format <= PdfFormat.v_1_7)
            {
                _pdf.Version = 13 + (int)(format - PdfFormat.v_1_3);
            }
            else
            {
                string name = format.ToString();
                Metadata.PdfAPart = name.Substring(6, 1);
                Metadata.PdfAConformance = name.Substring(7, 1);
                _pdf.SetPdfA();
            }

            return true;
        }

        public void Save(Stream output)
        {
            _pdf.Info.Title = Info.Title ?? string.Empty;
            _pdf.Info.Author = Info.Author ?? string.Empty;
            _pdf.Info.Subject = Info.Subject ?? string.Empty;
            _pdf.Info.Keywords = Info.Keywords ?? string.Empty;
            _pdf.Info.CreationDate = Info.CreationDate;
            _pdf.Info.ModificationDate = Info.ModDate;

            EmbeddedFiles.WriteTo(_pdf);
            Metadata.WriteTo(_pdf);
            _pdf.Save(output, false);
        }
    }

    public class DocumentInfo
    {
        public DateTime CreationDate { get; set; }

        public DateTime ModDate { get; set; }

        public string Author { get; set; }

        public string Keywords { get; set; }

        public string Subject { get; set; }

        public string Title { get; set; }
    }

    public class PageCollection
    {
        private readonly PdfDocument _pdf;

        internal PageCollection(PdfDocument pdf)
        {
            _pdf = pdf;
        }

        public Page Add()
        {
            return new Page(_pdf, _pdf.AddPage());
        }
    }

    /// <summary>A rectangle in points: lower left and upper right corner.</summary>
    public class Rectangle
    {
        public Rectangle(double llx, double lly, double urx, double ury)
        {
            LLX = llx;
            LLY = lly;
            URX = urx;
            URY = ury;
        }

        public double LLX { get; private set; }

        public double LLY { get; private set; }

        public double URX { get; private set; }

        public double URY { get; private set; }

        public double Width
        {
            get { return URX - LLX; }
        }

        public double Height
        {
            get { return URY - LLY; }
        }
    }

    public class MarginInfo
    {
        public MarginInfo(double left, double bottom, double right, double top)
        {
            Left = left;
            Bottom = bottom;
            Right = right;
            Top = top;
        }

        public double Left { get; private set; }

        public double Bottom { get; private set; }

        public double Right { get; private set; }

        public double Top { get; private set; }
    }

    public class PageInfo
    {
        public MarginInfo Margin { get; set; }
    }

    /// <summary>The XMP metadata of the document.</summary>
    public class Metadata
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _namespaces = new Dictionary<string, string>();
        private readonly List<KeyValuePair<string, XmpPdfAExtensionProperty>> _properties = new List<KeyValuePair<string, XmpPdfAExtensionProperty>>();

        internal string PdfAPart { get; set; }

        internal string PdfAConformance { get; set; }

        /// <summary>
        /// The indexer can only be set in this stub, unlike Aspose.Pdf's Metadata, whose indexer
        /// also reads values back.
        /// </summary>
        public XmpValue this[string key]
        {
            set { _values[key] = value.Text; }
        }

        public void RegisterNamespaceUri(string prefix, string namespaceUri, string schemaDescription)
        {
            _namespaces[prefix] = namespaceUri;
        }

        public void Add(string prefix, XmpPdfAExtensionProperty property)
        {
            _properties.Add(new KeyValuePair<string, XmpPdfAExtensionProperty>(prefix, property));
        }

        /// <summary>Writes the metadata stream of the catalog, when there is metadata.</summary>
        internal void WriteTo(PdfDocument pdf)
        {
            var values = new List<KeyValuePair<string, string>>(_values);
            foreach (var property in _properties)
                values.Add(new KeyValuePair<string, string>(property.Key + ":" + property.Value.Name, property.Value.Value));
            if (PdfAPart != null && !_values.ContainsKey("pdfaid:part") && !_properties.Exists(p => p.Key == "pdfaid"))
            {
                values.Add(new KeyValuePair<string, string>("pdfaid:part", PdfAPart));
                values.Add(new KeyValuePair<string, string>("pdfaid:conformance", PdfAConformance));
            }

            if (values.Count == 0)
                return;

            var namespaces = new Dictionary<string, string>(_namespaces);
            namespaces["xmp"] = "http://ns.adobe.com/xap/1.0/";
            namespaces["pdfaid"] = "http://www.aiim.org/pdfa/ns/id/";
            var xmp = new StringBuilder("<?xpacket begin=\"\uFEFF\" id=\"W5M0MpCehiHzreSzNTczkc9d\"?>\n<x:xmpmeta xmlns:x=\"adobe:ns:meta/\">\n<rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\">\n<rdf:Description rdf:about=\"\"");
            foreach (var ns in namespaces)
                xmp.AppendFormat(" xmlns:{0}=\"{1}\"", ns.Key, System.Security.SecurityElement.Escape(ns.Value));
            xmp.Append(">\n");
            foreach (var value in values)
                xmp.AppendFormat("<{0}>{1}</{0}>\n", value.Key, System.Security.SecurityElement.Escape(value.Value));
            xmp.Append("</rdf:Description>\n</rdf:RDF>\n</x:xmpmeta>\n<?xpacket end=\"w\"?>");

            var metadata = new PdfDictionary(pdf);
            metadata.Elements["/Type"] = new PdfName("/Metadata");
            metadata.Elements["/Subtype"] = new PdfName("/XML");
            metadata.CreateStream(Encoding.UTF8.GetBytes(xmp.ToString()));
            pdf.Internals.AddObject(metadata);
            pdf.Internals.Catalog.Elements["/Metadata"] = metadata.Reference;
        }
    }

    /// <summary>A value of the XMP metadata.</summary>
    public class XmpValue
    {
        private XmpValue(string text)
        {
            Text = text;
        }

        internal string Text { get; private set; }

        public static explicit operator XmpValue(string text)
        {
            return new XmpValue(text);
        }
    }

    public enum XmpPdfAExtensionCategoryType
    {
        External
    }

    /// <summary>A property of a PDF/A extension schema of the XMP metadata.</summary>
    public class XmpPdfAExtensionProperty
    {
        public XmpPdfAExtensionProperty(string name, string value, string valueType, XmpPdfAExtensionCategoryType category, string description)
        {
            Name = name;
            Value = value;
        }

        internal string Name { get; private set; }

        internal string Value { get; private set; }
    }

    public enum AFRelationship
    {
        Supplement
    }

    /// <summary>A file embedded in the document.</summary>
    public class FileSpecification
    {
        public FileSpecification(Stream stream, string name)
        {
            var data = new MemoryStream();
            stream.CopyTo(data);
            Data = data.ToArray();
            Name = name;
        }

        public string MIMEType { get; set; }

        public FileParams Params { get; set; }

        public AFRelationship AFRelationship { get; set; }

        internal byte[] Data { get; private set; }

        internal string Name { get; private set; }
    }

    public class FileParams
    {
        public FileParams(FileSpecification fileSpecification)
        {
        }

        public DateTime ModDate { get; set; }
    }

    public class EmbeddedFileCollection
    {
        private readonly List<FileSpecification> _files = new List<FileSpecification>();

        public void Add(FileSpecification file)
        {
            _files.Add(file);
        }

        /// <summary>Writes the files into the name tree and the associated files of the catalog.</summary>
        internal void WriteTo(PdfDocument pdf)
        {
            if (_files.Count == 0)
                return;

            var names = new PdfArray(pdf);
            var associated = new PdfArray(pdf);
            foreach (var file in _files)
            {
                var parameters = new PdfDictionary(pdf);
                parameters.Elements["/Size"] = new PdfInteger(file.Data.Length);
                if (file.Params != null)
                    parameters.Elements["/ModDate"] = new PdfDate(file.Params.ModDate);

                var embedded = new PdfDictionary(pdf);
                embedded.Elements["/Type"] = new PdfName("/EmbeddedFile");
                if (!string.IsNullOrEmpty(file.MIMEType))
                    embedded.Elements["/Subtype"] = new PdfName("/" + file.MIMEType);
                embedded.Elements["/Params"] = parameters;
                embedded.CreateStream(file.Data);
                pdf.Internals.AddObject(embedded);

                var streams = new PdfDictionary(pdf);
                streams.Elements["/F"] = embedded.Reference;
                streams.Elements["/UF"] = embedded.Reference;

                var specification = new PdfDictionary(pdf);
                specification.Elements["/Type"] = new PdfName("/Filespec");
                specification.Elements["/F"] = new PdfString(file.Name);
                specification.Elements["/UF"] = new PdfString(file.Name, PdfStringEncoding.Unicode);
                specification.Elements["/EF"] = streams;
                specification.Elements["/AFRelationship"] = new PdfName("/" + file.AFRelationship);
                pdf.Internals.AddObject(specification);

                names.Elements.Add(new PdfString(file.Name));
                names.Elements.Add(specification.Reference);
                associated.Elements.Add(specification.Reference);
            }

            var tree = new PdfDictionary(pdf);
            tree.Elements["/Names"] = names;
            var catalogNames = new PdfDictionary(pdf);
            catalogNames.Elements["/EmbeddedFiles"] = tree;
            pdf.Internals.Catalog.Elements["/Names"] = catalogNames;
            pdf.Internals.Catalog.Elements["/AF"] = associated;
        }
    }
}
