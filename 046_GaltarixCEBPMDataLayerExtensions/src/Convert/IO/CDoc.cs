/*
 * Writes and reads the cdoc element that wraps a document's page elements and its source-file
 * list. ToXml emits the pages in _pages order followed by a SourceFiles element. ParseXml walks
 * the same structure: it hands each page element to the matching Page object and, when the
 * repository document lacks page binaries and a base path is given, loads every referenced source
 * file from that folder into memory streams. After the walk those streams are stored in the
 * repository as page or document sources and then disposed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Properties;
using Galtarix.CEBPM.DataLayer.Imaging;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert.IO
{
    [FileScope(FileScope.XDocument)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1722", Justification = "The name of the xml element is cdoc.")]
    internal class CDoc : Element
    {
        public const string ElementName = "cdoc";
        public const string PagesElementName = "pages";
        private readonly IDocument _document;
        private readonly string _basePath;
        /// <summary>
        /// Page wrappers in the same order as the document's repository pages; ParseXml relies on
        /// that order both for reading page elements and for picking source streams.
        /// </summary>
        private readonly IList<Page> _pages;
        private readonly ConvertOptions _options;

        public CDoc(IDocument document, IList<Page> pages, string basePath, ConvertOptions options)
        {
            _document = document;
            _pages = pages;
            _basePath = basePath;
            _options = options;
        }

        public override string Name
        {
            get
            {
                return ElementName;
            }
        }

        /// <summary>
        /// Compared with reader names in ParseXml to recognize the pages element; the property is
        /// typed object, so that comparison is by reference, not by text.
        /// </summary>
        [NameTable("pages")]
#pragma warning disable 169
        private static object PagesString { get; set; }
#pragma warning restore 169

        /// <summary>
        /// Same role for the sourcefiles element.
        /// </summary>
        [NameTable("sourcefiles")]
#pragma warning disable 169
        private static object SourceFilesString { get; set; }
#pragma warning restore 169

        /// <summary>
        /// Same role for each sourcefile element.
        /// </summary>
        [NameTable("sourcefile")]
#pragma warning disable 169
        private static object SourceFileString { get; set; }
#pragma warning restore 169

        public override void ToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(Name);
            base.ToXml(xmlWriter);

            xmlWriter.WriteStartElement(PagesElementName);
            foreach (Page item in _pages)
            {
                item.ToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();

            new SourceFiles(_document, _basePath, _options).ToXml(xmlWriter);

            xmlWriter.WriteEndElement();
        }

        public override void ParseXml(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException("xmlReader");
            }

            // Decided from the document's state before anything is parsed, and used both to skip
            // the source-file section and to gate storing.
            bool doPageImport = _document.HasMissingPageBinaries();

            // One inner list per sourcefile element, in XML order; each inner list holds a stream
            // and mime type for each page that file supplies.
            var sourceFiles = new List<List<Tuple<Stream, string>>>();

            base.ParseXml(xmlReader);

            XmlReader subtreeReader = xmlReader.ReadSubtree();
            subtreeReader.MoveToContent();
            subtreeReader.Read();
            while (!subtreeReader.EOF)
            {
                if (subtreeReader.NodeType == XmlNodeType.Element)
                {
                    if (subtreeReader.Name == PagesString)
                    {
                        // Reads one page element per Page object, so the XML has to list pages in
                        // the same order and number as _pages.
                        foreach (Page page in _pages)
                        {
                            subtreeReader.Read();
                            page.ParseXml(subtreeReader);
                        }
                    }
                    else
                    {
                        if (subtreeReader.Name == SourceFilesString)
                        {
                            // importing the source files is only relevant for a document import and
                            // if the source files are given
                            if (!doPageImport || string.IsNullOrEmpty(_basePath))
                            {
                                // Skip already moves past the whole element, so continue bypasses
                                // the Read at the bottom of the loop, which would otherwise step
                                // over the next node.
                                subtreeReader.Skip();
                                continue;
                            }
                        }
                        else
                        {
                            if (subtreeReader.Name == SourceFileString)
                            {
                                // fname is resolved against the base path and rejected if it lands
                                // outside that folder.
                                var filePath = GetSourceFilePath(_basePath, subtreeReader.GetAttribute("fname"));
                                var fileType = subtreeReader.GetAttribute("ftype");

                                // load pages of TIFF source file
                                if (fileType == Converter.ConvertMimeTypeToKtt(MimeType.Tiff.ContentType))
                                {
                                    using (FileStream fileStream = System.IO.File.OpenRead(filePath))
                                    {
                                        var tiffFile = new MultipageFile(fileStream);
                                        List<Stream> tiffImageStreams = new List<Stream>();

                                        try
                                        {
                                            // Each TIFF frame is encoded as its own TIFF stream
                                            // and copied to a MemoryStream, so the entries outlive
                                            // both the file stream and the frame streams disposed
                                            // in finally.
                                            tiffImageStreams = tiffFile.Pages.Select(image => image.ToStream(RepositoryImageFormat.Tiff)).ToList();

                                            var pageList = new List<Tuple<Stream, string>>(tiffImageStreams.Count);
                                            foreach (Stream stream in tiffImageStreams)
                                            {
                                                MemoryStream memStream = new MemoryStream();
                                                stream.CopyTo(memStream);
                                                memStream.Position = 0;
                                                pageList.Add(new Tuple<Stream, string>(memStream, MimeType.Tiff.ContentType));
                                            }

                                            sourceFiles.Add(pageList);
                                        }
                                        finally
                                        {
                                            tiffImageStreams.ForEach(s => s.Dispose());
                                        }
                                    }
                                }

                                // load pages of PDF source file
                                else if (fileType == Converter.ConvertMimeTypeToKtt(MimeType.Pdf.ContentType))
                                {
                                    using (FileStream fileStream = System.IO.File.OpenRead(filePath))
                                    {
                                        // The whole PDF is buffered once and the same stream
                                        // instance is added once per page in _pages, so every page
                                        // entry of this file points at one shared stream.
                                        var pageList = new List<Tuple<Stream, string>>(_pages.Count);

                                        var pageStream = new MemoryStream();
                                        fileStream.CopyTo(pageStream);
                                        pageStream.Position = 0;

                                        for (int pageIndex = 0; pageIndex < _pages.Count; pageIndex++)
                                        {
                                            pageList.Add(new Tuple<Stream, string>(pageStream, MimeType.Pdf.ContentType));
                                        }

                                        sourceFiles.Add(pageList);
                                    }
                                }

                                // load pages of text source file
                                else if (fileType == Converter.ConvertMimeTypeToKtt(MimeType.Text.ContentType))
                                {
                                    using (FileStream fileStream = System.IO.File.OpenRead(filePath))
                                    {
                                        var pageList = new List<Tuple<Stream, string>>(_pages.Count);

                                        var pageStream = new MemoryStream();
                                        fileStream.CopyTo(pageStream);
                                        pageStream.Position = 0;

                                        // A text file contributes a single entry, at index 0.
                                        pageList.Add(new Tuple<Stream, string>(pageStream, MimeType.Text.ContentType));

                                        sourceFiles.Add(pageList);
                                    }
                                }
                                else
                                {
                                    // Any other ftype ends the import with a ConversionException
                                    // naming the type.
                                    throw new ConversionException(string.Format(CultureInfo.InvariantCulture, Resources.CDoc_ParseXml_File_type_not_supported___0__, fileType));
                                }
                            }
                        }
                    }
                }

                subtreeReader.Read();
            }

            // store source documents and pages
            if (doPageImport)
            {
                if (!string.IsNullOrEmpty(_basePath))
                {
                    var repository = _document.GetRepository();

                    int documentIndex = 0;
                    foreach (Api.IPage page in _document.Pages)
                    {
                        // documentIndex pairs repository pages with _pages by position; the Page's
                        // Index picks which sourcefile's list to use and its SourceFileIndex the
                        // entry within it, so Index 1 and SourceFileIndex 2 take the third stream
                        // of the second sourcefile.
                        List<Tuple<Stream, string>> sourceFile = sourceFiles[_pages[documentIndex].Index];
                        Stream sourceStream = sourceFile[_pages[documentIndex].SourceFileIndex].Item1;
                        string sourceMimeType = sourceFile[_pages[documentIndex].SourceFileIndex].Item2;

                        // Existing sources are kept: a TIFF or text page is stored only if that
                        // page has no source file yet, and any rotation pending on the Page is
                        // applied after the TIFF is stored.
                        if (sourceMimeType == MimeType.Tiff.ContentType && page.SourceFile == null)
                        {
                            page.SourceFile = repository.BinaryStorage.Store(sourceStream, sourceMimeType);
                            _pages[documentIndex].DoPendingRotation();
                        }
                        else if (sourceMimeType == MimeType.Pdf.ContentType && _document.SourceFile == null)
                        {
                            // For a PDF only the first page that reaches here stores it, since the
                            // document's SourceFile is set from then on; AddPageSourcesFromPdf
                            // then gives every repository page a TIFF rendering as its source.
                            _document.SourceFile = repository.BinaryStorage.Store(sourceStream, sourceMimeType);
                            AddPageSourcesFromPdf(_document, sourceStream);
                        }
                        else if (sourceMimeType == MimeType.Text.ContentType && page.SourceFile == null)
                        {
                            page.SourceFile = repository.BinaryStorage.Store(sourceStream, sourceMimeType);
                        }

                        // Rewinds after each use so a stream shared by several pages, as the
                        // single PDF stream is, starts at its beginning when it is read again.
                        sourceStream.Position = 0;
                        documentIndex++;
                    }

                    // cleanup
                    foreach (var tuple in sourceFiles.SelectMany(sourceFile => sourceFile))
                    {
                        tuple.Item1.Dispose();
                    }
                }
            }
        }

        private static string GetSourceFilePath(string basePath, string fileName)
        {
            // Adds a trailing separator so the prefix test below matches whole folder names: base
            // C:\imp becomes C:\imp\, which C:\import\a.tif does not start with.
            string fullBase = Path.GetFullPath(basePath);
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                fullBase += Path.DirectorySeparatorChar;
            }

            // GetFullPath collapses .. segments before the check, so a fname of ..\a.tif under
            // C:\imp\ resolves to C:\a.tif and is rejected, while a.tif gives C:\imp\a.tif and
            // passes.
            string fullPath = Path.GetFullPath(Path.Combine(fullBase, fileName));
            if (!fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
            {
                throw new ConversionException(string.Format(CultureInfo.InvariantCulture, "Source file '{0}' is not located in the import folder.", fileName));
            }

            return fullPath;
        }

        private static void AddPageSourcesFromPdf(IDocument document, Stream pdfStream)
        {
            // Rewinds so Pdfium reads the PDF from its first byte wherever earlier reads left the
            // stream.
            pdfStream.Position = 0;
            int pageIndex = 0;
            using (var pdfDocument = new Transformation.Pdfium.PdfDocument(pdfStream, null))
            {
                foreach (Api.IPage page in document.Pages)
                {
                    // PDF page N is rendered, with annotations, into a 24-bit bitmap of repository
                    // page N's Size, so the PDF needs at least as many pages as the document; the
                    // bitmap is saved as TIFF to memory and stored as that page's source,
                    // replacing any earlier one.
                    using (var image = new System.Drawing.Bitmap(page.Size.Width, page.Size.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                    using (var pdfPage = pdfDocument.Pages[pageIndex++])
                    {
                        pdfPage.Render(image, Transformation.Pdfium.PageOrientation.Normal, Transformation.Pdfium.RenderingFlags.Annotations);
                        using (var newImage = new ImageFile(image))
                        using (var stream = new MemoryStream())
                        {
                            newImage.Save(stream, RepositoryImageFormat.Tiff);
                            stream.Position = 0;
                            page.SourceFile = document.GetRepository().BinaryStorage.Store(stream, MimeType.Tiff.ContentType);
                        }
                    }
                }
            }
        }
    }
}
