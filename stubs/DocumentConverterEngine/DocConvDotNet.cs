// Stand-in for the outside document converter product (type galtarix.tna.DocConvDotNet of
// tna_doc_conv.dll), which is not in the tree: it converts plain text, images and PDF files to
// PDF (through PDFsharp) or text to HTML, joins PDF files, unpacks zip archives and PDF
// portfolios, and splits e-mails into their body.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using Galtarix.DocumentConverter.Interfaces;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;

namespace galtarix.tna
{
    public class DocConvDotNet : IDocumentConverter
    {
        private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".bmp", ".gif", ".tif", ".tiff" };

        private string _workFolder;

        public bool Start(string installationFolder, string configuration, string license, string logFolder)
        {
            _workFolder = Path.Combine(Path.GetTempPath(), "docconv-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_workFolder);
            return true;
        }

        public void Shutdown(int timeout)
        {
            if (_workFolder != null && Directory.Exists(_workFolder))
                Directory.Delete(_workFolder, true);
            _workFolder = null;
        }

        public IBlobFile Convert(ConvertTo convertTo, int maxWaitingTime, string xmlConversionRequest, string sourceFile, string originalFileName)
        {
            var extension = Path.GetExtension(originalFileName ?? sourceFile).ToLowerInvariant();
            var name = Path.GetFileNameWithoutExtension(originalFileName ?? sourceFile);

            if (convertTo == ConvertTo.Html)
            {
                if (extension != ".txt")
                    throw new NotSupportedException("Only text files convert to HTML: " + originalFileName);

                var html = NewFile(name + ".html");
                File.WriteAllText(html.FilePath, "<html><body><pre>" + WebUtility.HtmlEncode(File.ReadAllText(sourceFile)) + "</pre></body></html>");
                return html;
            }

            var pdf = NewFile(name + ".pdf");
            if (extension == ".pdf")
            {
                File.Copy(sourceFile, pdf.FilePath);
            }
            else if (ImageExtensions.Contains(extension))
            {
                using (var document = new PdfDocument())
                using (var image = XImage.FromFile(sourceFile))
                {
                    var page = document.AddPage();
                    page.Width = XUnit.FromPoint(image.PointWidth);
                    page.Height = XUnit.FromPoint(image.PointHeight);
                    using (var graphics = XGraphics.FromPdfPage(page))
                        graphics.DrawImage(image, 0, 0, image.PointWidth, image.PointHeight);
                    document.Save(pdf.FilePath);
                }
            }
            else if (extension == ".txt")
            {
                WriteTextPdf(File.ReadAllLines(sourceFile), pdf.FilePath);
            }
            else
            {
                throw new NotSupportedException("No conversion to PDF for " + extension + " files.");
            }

            return pdf;
        }

        public IEnumerable<IBlobFile> ConvertEmail(ConvertEmailTo convertTo, int maxWaitingTime, string sourceFile, string password, bool attachmentsOnly, BodyWithMessageHeader withHeader)
        {
            var text = File.ReadAllText(sourceFile).Replace("\r\n", "\n");
            var split = text.IndexOf("\n\n", StringComparison.Ordinal);
            var header = split < 0 ? text : text.Substring(0, split);
            var body = split < 0 ? string.Empty : text.Substring(split + 2);
            var name = Path.GetFileNameWithoutExtension(sourceFile);

            var files = new List<IBlobFile>();
            if (withHeader != BodyWithMessageHeader.WithoutHeader)
            {
                var file = NewFile(name + "_header.txt");
                File.WriteAllText(file.FilePath, header + "\n\n" + body);
                files.Add(file);
            }

            if (withHeader != BodyWithMessageHeader.WithHeader)
            {
                var file = NewFile(name + ".txt");
                File.WriteAllText(file.FilePath, body);
                files.Add(file);
            }

            return files;
        }

        public IBlobFile[] Unpack(string sourceFile)
        {
            var files = new List<IBlobFile>();
            if (Path.GetExtension(sourceFile).Equals(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                using (var document = PdfReader.Open(sourceFile, PdfDocumentOpenMode.Import))
                {
                    var names = document.Internals.Catalog.Elements.GetDictionary("/Names");
                    var embedded = names?.Elements.GetDictionary("/EmbeddedFiles")?.Elements.GetArray("/Names");
                    if (embedded == null || embedded.Elements.Count == 0)
                        throw new NotPDFPortfolioException("The PDF file holds no embedded files: " + sourceFile);

                    for (var i = 0; i + 1 < embedded.Elements.Count; i += 2)
                    {
                        var specification = (PdfDictionary)((PdfReference)embedded.Elements[i + 1]).Value;
                        var stream = specification.Elements.GetDictionary("/EF").Elements.GetDictionary("/F").Stream;
                        var file = NewFile(specification.Elements.GetString("/F"));
                        File.WriteAllBytes(file.FilePath, stream.UnfilteredValue);
                        files.Add(file);
                    }
                }
            }
            else
            {
                using (var archive = ZipFile.OpenRead(sourceFile))
                {
                    foreach (var entry in archive.Entries.Where(e => e.Name.Length > 0))
                    {
                        var file = NewFile(entry.Name);
                        entry.ExtractToFile(file.FilePath);
                        files.Add(file);
                    }
                }
            }

            return files.ToArray();
        }

        public IBlobFile Combine(ConvertTo convertTo, int maxWaitingTime, string xmlConversionRequest, string[] sourceFiles)
        {
            var result = NewFile(Path.GetFileNameWithoutExtension(sourceFiles[0]) + "_combined.pdf");
            using (var output = new PdfDocument())
            {
                foreach (var sourceFile in sourceFiles)
                {
                    using (var input = PdfReader.Open(sourceFile, PdfDocumentOpenMode.Import))
                    {
                        foreach (var page in input.Pages)
                            output.AddPage(page);
                    }
                }

                output.Save(result.FilePath);
            }

            return result;
        }

        /// <summary>
        /// Writes the lines on A4 pages in the standard Helvetica font, which a PDF reader always has,
        /// in its Windows ANSI encoding (umlauts, euro sign).
        /// </summary>
        private static void WriteTextPdf(string[] lines, string path)
        {
            const int linesPerPage = 60;
            using (var document = new PdfDocument())
            {
                var font = new PdfDictionary(document);
                font.Elements["/Type"] = new PdfName("/Font");
                font.Elements["/Subtype"] = new PdfName("/Type1");
                font.Elements["/BaseFont"] = new PdfName("/Helvetica");
                font.Elements["/Encoding"] = new PdfName("/WinAnsiEncoding");
                document.Internals.AddObject(font);

                for (var first = 0; first == 0 || first < lines.Length; first += linesPerPage)
                {
                    var page = document.AddPage();
                    var fonts = new PdfDictionary(document);
                    fonts.Elements["/F1"] = font.Reference;
                    page.Resources.Elements["/Font"] = fonts;

                    var content = new StringBuilder("BT /F1 11 Tf 13 TL 50 800 Td\n");
                    foreach (var line in lines.Skip(first).Take(linesPerPage))
                        content.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '\n");
                    content.Append("ET");
                    page.Contents.AppendContent().CreateStream(Encoding.GetEncoding(1252).GetBytes(content.ToString()));
                }

                document.Save(path);
            }
        }

        private BlobFile NewFile(string fileName)
        {
            var folder = Path.Combine(_workFolder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return new BlobFile(Path.Combine(folder, fileName), fileName);
        }

        private sealed class BlobFile : IBlobFile
        {
            public BlobFile(string filePath, string fileName)
            {
                FilePath = filePath;
                FileName = fileName;
            }

            public string FilePath { get; }

            public string FileName { get; }

            public void Dispose()
            {
                if (File.Exists(FilePath))
                    File.Delete(FilePath);
            }
        }
    }
}
