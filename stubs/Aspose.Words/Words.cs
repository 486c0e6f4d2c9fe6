// Stand-in for Aspose.Words, the commercial document library (not to be used here: it needs a
// paid licence). A plain renderer: it reads the text of plain text, HTML, MHTML, RTF and Office
// Open XML (docx, docm) documents, paragraph by paragraph, and writes it on PDF pages of the
// section's page setup. It reads no binary (.doc) documents. The licence stays unset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Words.Loading;
using Aspose.Words.Saving;

namespace Aspose.Words
{
    public class License
    {
        /// <summary>
        /// Does nothing here, unlike Aspose.Words, which applies the named licence and throws where
        /// the file is missing.
        /// </summary>
        public void SetLicense(string licenseName)
        {
        }
    }

    public enum LoadFormat
    {
        Unknown,
        Text,
        Html,
        Mhtml,
        Rtf,
        Doc,
        Docx,
        Docm,
        Pdf
    }

    public enum PaperSize
    {
        A3,
        A4,
        A5,
        B4,
        B5,
        Executive,
        Ledger,
        Legal,
        Letter,
        Custom
    }

    public class UnsupportedFileFormatException : Exception
    {
        public UnsupportedFileFormatException(string message)
            : base(message)
        {
        }
    }

    public class FileFormatInfo
    {
        internal FileFormatInfo(LoadFormat loadFormat)
        {
            LoadFormat = loadFormat;
        }

        public LoadFormat LoadFormat { get; private set; }
    }

    public static class FileFormatUtil
    {
        /// <summary>Tells the format of a file from its first bytes.</summary>
        public static FileFormatInfo DetectFileFormat(string fileName)
        {
            var head = new byte[4096];
            int count;
            using (var stream = File.OpenRead(fileName))
            {
                count = stream.Read(head, 0, head.Length);
            }

            var text = Encoding.ASCII.GetString(head, 0, count).TrimStart();
            if (text.StartsWith("%PDF", StringComparison.Ordinal))
                return new FileFormatInfo(LoadFormat.Pdf);
            // Any zip package is reported as Docx here, unlike Aspose.Words, which looks inside to
            // tell Docx, Docm and other packages apart.
            if (count >= 2 && head[0] == 'P' && head[1] == 'K')
                return new FileFormatInfo(LoadFormat.Docx);
            if (count >= 4 && head[0] == 0xD0 && head[1] == 0xCF && head[2] == 0x11 && head[3] == 0xE0)
                return new FileFormatInfo(LoadFormat.Doc);
            if (text.StartsWith("{\\rtf", StringComparison.Ordinal))
                return new FileFormatInfo(LoadFormat.Rtf);
            if (text.StartsWith("<", StringComparison.Ordinal) && text.IndexOf("<html", StringComparison.OrdinalIgnoreCase) >= 0)
                return new FileFormatInfo(LoadFormat.Html);
            return new FileFormatInfo(Array.IndexOf(head, (byte)0, 0, count) >= 0 ? LoadFormat.Unknown : LoadFormat.Text);
        }
    }

    public static class ConvertUtil
    {
        public static double InchToPoint(double inches)
        {
            return inches * 72.0;
        }
    }

    public class PageSetup
    {
        private PaperSize _paperSize;

        public PageSetup()
        {
            PaperSize = PaperSize.Letter;
            LeftMargin = RightMargin = TopMargin = BottomMargin = 72;
        }

        /// <summary>Setting a named size sets the page width and height to it.</summary>
        public PaperSize PaperSize
        {
            get { return _paperSize; }
            set
            {
                _paperSize = value;
                switch (value)
                {
                    case PaperSize.A3: PageWidth = 842; PageHeight = 1191; break;
                    case PaperSize.A4: PageWidth = 595; PageHeight = 842; break;
                    case PaperSize.A5: PageWidth = 420; PageHeight = 595; break;
                    case PaperSize.B4: PageWidth = 729; PageHeight = 1032; break;
                    case PaperSize.B5: PageWidth = 516; PageHeight = 729; break;
                    case PaperSize.Executive: PageWidth = 522; PageHeight = 756; break;
                    case PaperSize.Ledger: PageWidth = 1224; PageHeight = 792; break;
                    case PaperSize.Legal: PageWidth = 612; PageHeight = 1008; break;
                    case PaperSize.Letter: PageWidth = 612; PageHeight = 792; break;
                }
            }
        }

        public double PageWidth { get; set; }

        public double PageHeight { get; set; }

        public double LeftMargin { get; set; }

        public double RightMargin { get; set; }

        public double TopMargin { get; set; }

        public double BottomMargin { get; set; }
    }

    public class Node
    {
    }

    /// <summary>A section of a document: its paragraphs and its page setup.</summary>
    public class Section : Node
    {
        internal Section(IEnumerable<string> paragraphs)
        {
            Paragraphs = paragraphs.ToList();
            PageSetup = new PageSetup();
        }

        public PageSetup PageSetup { get; private set; }

        internal List<string> Paragraphs { get; private set; }
    }

    public class SectionCollection : IEnumerable<Node>
    {
        private readonly List<Section> _sections;

        internal SectionCollection(List<Section> sections)
        {
            _sections = sections;
        }

        public IEnumerator<Node> GetEnumerator()
        {
            return _sections.Cast<Node>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Document
    {
        private readonly List<Section> _sections;

        public Document(string fileName, LoadOptions loadOptions)
        {
            // LoadOptions given without a LoadFormat hold Unknown here, so the load throws,
            // whereas in Aspose.Words the default is Auto and the format is detected; the resource
            // loading callback is never called.
            var format = loadOptions == null ? LoadFormat.Unknown : loadOptions.LoadFormat;
            // The whole file becomes one section, whatever sections its source has, unlike
            // Aspose.Words, which keeps them.
            _sections = new List<Section> { new Section(ReadParagraphs(fileName, format)) };
            Sections = new SectionCollection(_sections);
        }

        public SectionCollection Sections { get; private set; }

        /// <summary>Writes the document as PDF, each section on pages of its own page setup.</summary>
        public void Save(Stream stream, SaveOptions saveOptions)
        {
            var pages = new List<TextPdf.TextPage>();
            foreach (var section in _sections)
            {
                var setup = section.PageSetup;
                // One margin, the smaller of left and top, is used on all four sides and the right
                // and bottom margins are ignored, unlike Aspose.Words, which lays out with each;
                // saveOptions is not read, so the output is always PDF.
                pages.AddRange(TextPdf.Flow(section.Paragraphs, setup.PageWidth, setup.PageHeight,
                    Math.Min(setup.LeftMargin, setup.TopMargin)));
            }

            TextPdf.Write(pages, stream);
        }

        private static IEnumerable<string> ReadParagraphs(string fileName, LoadFormat format)
        {
            switch (format)
            {
                case LoadFormat.Text:
                    return File.ReadAllLines(fileName);
                case LoadFormat.Html:
                case LoadFormat.Mhtml:
                    return HtmlText(File.ReadAllText(fileName));
                case LoadFormat.Rtf:
                    return RtfText(File.ReadAllText(fileName));
                case LoadFormat.Docx:
                case LoadFormat.Docm:
                    try
                    {
                        using (var zip = ZipFile.OpenRead(fileName))
                        {
                            var body = TextPdf.ZipXml(zip, "word/document.xml");
                            if (body == null)
                                throw new UnsupportedFileFormatException("The package holds no Word document.");
                            return TextPdf.XmlBlocks(body, "p", "t").ToList();
                        }
                    }
                    catch (InvalidDataException ex)
                    {
                        throw new UnsupportedFileFormatException("The file is not a Word document: " + ex.Message);
                    }
                default:
                    throw new UnsupportedFileFormatException("Unsupported file format: " + format);
            }
        }

        private static IEnumerable<string> HtmlText(string html)
        {
            html = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1\s*>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"<(br|/p|/div|/h[1-6]|/li|/tr)[^>]*>", "\n", RegexOptions.IgnoreCase);
            var text = WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", string.Empty));
            return text.Split('\n').Select(l => Regex.Replace(l, @"\s+", " ").Trim()).Where(l => l.Length > 0).ToList();
        }

        private static IEnumerable<string> RtfText(string rtf)
        {
            rtf = Regex.Replace(rtf, @"\{\\\*[^{}]*\}|\{\\(fonttbl|colortbl|stylesheet|info)[^{}]*(\{[^{}]*\}[^{}]*)*\}", string.Empty);
            rtf = Regex.Replace(rtf, @"\\par[d]?\b ?", "\n");
            rtf = Regex.Replace(rtf, @"\\'([0-9a-fA-F]{2})", m => ((char)System.Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
            rtf = Regex.Replace(rtf, @"\\[a-zA-Z]+-?\d* ?|[{}]", string.Empty);
            return rtf.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
        }
    }
}

namespace Aspose.Words.Loading
{
    public enum ResourceLoadingAction
    {
        Default,
        Skip,
        UserProvided
    }

    public class ResourceLoadingArgs
    {
        public ResourceLoadingArgs(string originalUri, string uri)
        {
            OriginalUri = originalUri;
            Uri = uri;
        }

        public string OriginalUri { get; private set; }

        public string Uri { get; private set; }
    }

    public interface IResourceLoadingCallback
    {
        ResourceLoadingAction ResourceLoading(ResourceLoadingArgs args);
    }

    public class LoadOptions
    {
        public LoadFormat LoadFormat { get; set; }

        public IResourceLoadingCallback ResourceLoadingCallback { get; set; }
    }
}

namespace Aspose.Words.Saving
{
    public abstract class SaveOptions
    {
    }

    public class PdfSaveOptions : SaveOptions
    {
    }
}
