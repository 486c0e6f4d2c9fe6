// Part of the stand-ins for Aspose.Words, Aspose.Cells, Aspose.Slides and Aspose.Pdf (see their
// files): writes lines of text on PDF pages of a given size in the standard Helvetica font,
// through PDFsharp, which is how those stand-ins render a document.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PdfSharp.Pdf;

namespace Aspose
{
    internal static class TextPdf
    {
        private const double FontSize = 10;
        private const double Leading = 12;

        /// <summary>One page of text: its size and margins in points and its lines.</summary>
        internal sealed class TextPage
        {
            public double Width = 595;
            public double Height = 842;
            public double Margin = 72;
            public List<string> Lines = new List<string>();
        }

        /// <summary>
        /// Flows the lines onto pages of the given size, wrapping long lines and starting a new page
        /// where one is full; a document without lines still gets one page.
        /// </summary>
        public static List<TextPage> Flow(IEnumerable<string> lines, double width, double height, double margin)
        {
            var pages = new List<TextPage>();
            var page = new TextPage { Width = width, Height = height, Margin = margin };
            pages.Add(page);
            int perPage = Math.Max(1, (int)((height - 2 * margin) / Leading));
            int perLine = Math.Max(10, (int)((width - 2 * margin) / (FontSize * 0.5)));
            foreach (var line in lines.SelectMany(l => Wrap(l ?? string.Empty, perLine)))
            {
                if (page.Lines.Count == perPage)
                {
                    page = new TextPage { Width = width, Height = height, Margin = margin };
                    pages.Add(page);
                }

                page.Lines.Add(line);
            }

            return pages;
        }

        public static void Write(IEnumerable<TextPage> pages, Stream output)
        {
            using (var document = new PdfDocument())
            {
                var font = new PdfDictionary(document);
                font.Elements["/Type"] = new PdfName("/Font");
                font.Elements["/Subtype"] = new PdfName("/Type1");
                font.Elements["/BaseFont"] = new PdfName("/Helvetica");
                font.Elements["/Encoding"] = new PdfName("/WinAnsiEncoding");
                document.Internals.AddObject(font);

                var encoding = Encoding.GetEncoding(1252);
                foreach (var textPage in pages)
                {
                    var page = document.AddPage();
                    page.Width = PdfSharp.Drawing.XUnit.FromPoint(textPage.Width);
                    page.Height = PdfSharp.Drawing.XUnit.FromPoint(textPage.Height);
                    var fonts = new PdfDictionary(document);
                    fonts.Elements["/F1"] = font.Reference;
                    page.Resources.Elements["/Font"] = fonts;

                    var content = new MemoryStream();
                    Append(content, encoding, string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "BT /F1 {0} Tf {1} TL {2} {3} Td\n", FontSize, Leading, textPage.Margin, textPage.Height - textPage.Margin - FontSize));
                    foreach (var line in textPage.Lines)
                        Append(content, encoding, "(" + line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '\n");
                    Append(content, encoding, "ET");
                    page.Contents.AppendContent().CreateStream(content.ToArray());
                }

                document.Save(output, false);
            }
        }

        private static void Append(Stream stream, Encoding encoding, string text)
        {
            var bytes = encoding.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        private static IEnumerable<string> Wrap(string line, int perLine)
        {
            line = line.Replace("\t", "    ");
            if (line.Length <= perLine)
            {
                yield return line;
                yield break;
            }

            while (line.Length > perLine)
            {
                int cut = line.LastIndexOf(' ', perLine);
                if (cut <= 0)
                    cut = perLine;
                yield return line.Substring(0, cut);
                line = line.Substring(cut).TrimStart();
            }

            yield return line;
        }

        /// <summary>The texts of the elements of the given local name, one entry per block element of the other given name.</summary>
        public static IEnumerable<string> XmlBlocks(System.Xml.Linq.XDocument xml, string blockName, string textName)
        {
            return xml.Descendants().Where(e => e.Name.LocalName == blockName)
                .Select(block => string.Concat(block.Descendants().Where(e => e.Name.LocalName == textName).Select(e => e.Value)));
        }

        /// <summary>Reads an XML entry of a zip (Office Open XML, XPS) package; null where it is missing.</summary>
        public static System.Xml.Linq.XDocument ZipXml(System.IO.Compression.ZipArchive zip, string entryName)
        {
            var entry = zip.GetEntry(entryName);
            if (entry == null)
                return null;
            using (var stream = entry.Open())
            {
                return System.Xml.Linq.XDocument.Load(stream);
            }
        }
    }
}
