// Stand-in for Aspose.Pdf (see Document.cs): a document loaded from an XPS file, whose text the
// page editor writes on PDF pages of the editor's page size. It reads the text of the glyph runs
// of each fixed page of the XPS package, run by run.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Aspose.Pdf
{
    public class XpsLoadOptions
    {
    }

    public partial class Document : IDisposable
    {
        private readonly List<List<string>> _xpsPages;

        public Document(string fileName, XpsLoadOptions options)
        {
            try
            {
                using (var zip = ZipFile.OpenRead(fileName))
                {
                    _xpsPages = zip.Entries
                        .Where(e => e.FullName.EndsWith(".fpage", StringComparison.OrdinalIgnoreCase))
                        .OrderBy(e => e.FullName, StringComparer.Ordinal)
                        .Select(e => TextPdf.ZipXml(zip, e.FullName).Descendants()
                            .Where(g => g.Name.LocalName == "Glyphs")
                            .Select(g => (string)g.Attribute("UnicodeString") ?? string.Empty)
                            .ToList())
                        .ToList();
                }
            }
            catch (InvalidDataException ex)
            {
                throw new Aspose.Words.UnsupportedFileFormatException("The file is not an XPS document: " + ex.Message);
            }

            if (_xpsPages.Count == 0)
                throw new Aspose.Words.UnsupportedFileFormatException("The XPS document holds no pages.");
        }

        internal List<List<string>> XpsPages => _xpsPages;

        public void Dispose()
        {
        }
    }

    /// <summary>A page size in points.</summary>
    public class PageSize
    {
        public PageSize(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public static PageSize A4 => new PageSize(595, 842);

        public float Width { get; set; }

        public float Height { get; set; }

        public bool IsLandscape { get; set; }
    }
}

namespace Aspose.Pdf.Facades
{
    /// <summary>Lays the pages of a document out on a page size and saves them as PDF.</summary>
    public class PdfPageEditor
    {
        private readonly Document _document;

        public PdfPageEditor(Document document)
        {
            _document = document;
        }

        public PageSize PageSize { get; set; }

        public void Save(Stream output)
        {
            var size = PageSize ?? PageSize.A4;
            double width = size.IsLandscape ? size.Height : size.Width;
            double height = size.IsLandscape ? size.Width : size.Height;
            TextPdf.Write(_document.XpsPages.SelectMany(page => TextPdf.Flow(page, width, height, 36)), output);
        }
    }
}
