// Stand-in for Aspose.Slides, the commercial presentation library (not to be used here: it needs
// a paid licence). It reads the text of each slide of an Office Open XML presentation (pptx) and
// writes each slide as a PDF page of the slide size, text only. It reads no binary (.ppt) files.
// The licence stays unset.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;

namespace Aspose.Slides
{
    public class License
    {
        /// <summary>
        /// Does nothing here, unlike Aspose.Slides, which applies the named licence and throws
        /// where the file is missing.
        /// </summary>
        public void SetLicense(string licenseName)
        {
        }
    }

    public enum LoadFormat
    {
        Auto
    }

    public class LoadOptions
    {
        public LoadOptions(LoadFormat loadFormat)
        {
            LoadFormat = loadFormat;
        }

        public LoadFormat LoadFormat { get; private set; }
    }

    public class PptxUnsupportedFormatException : Exception
    {
        public PptxUnsupportedFormatException(string message)
            : base(message)
        {
        }
    }

    public class PptUnsupportedFormatException : Exception
    {
        public PptUnsupportedFormatException(string message)
            : base(message)
        {
        }
    }

    public enum SlideSizeType
    {
        A3Paper,
        A4Paper,
        B4IsoPaper,
        B5IsoPaper,
        Ledger,
        LetterPaper
    }

    public enum SlideSizeScaleType
    {
        DoNotScale,
        EnsureFit,
        Maximize
    }

    /// <summary>The size of the slides in points.</summary>
    public class SlideSize
    {
        public SlideSize()
        {
            Width = 720;
            Height = 540;
        }

        public float Width { get; private set; }

        public float Height { get; private set; }

        public void SetSize(SlideSizeType type, SlideSizeScaleType scaleType)
        {
            switch (type)
            {
                case SlideSizeType.A3Paper: SetSize(842, 1191, scaleType); break;
                case SlideSizeType.A4Paper: SetSize(595, 842, scaleType); break;
                case SlideSizeType.B4IsoPaper: SetSize(709, 1001, scaleType); break;
                case SlideSizeType.B5IsoPaper: SetSize(499, 709, scaleType); break;
                case SlideSizeType.Ledger: SetSize(792, 1224, scaleType); break;
                case SlideSizeType.LetterPaper: SetSize(612, 792, scaleType); break;
            }
        }

        /// <summary>
        /// Ignores scaleType, which in Aspose.Slides decides how the content already on the slides
        /// is fitted to the new size.
        /// </summary>
        public void SetSize(float width, float height, SlideSizeScaleType scaleType)
        {
            Width = width;
            Height = height;
        }
    }

    public class Presentation : IDisposable
    {
        private readonly List<List<string>> _slides = new List<List<string>>();

        public Presentation(string fileName, LoadOptions loadOptions)
        {
            try
            {
                // Any file that is not a zip, including a binary .ppt that Aspose.Slides opens,
                // throws PptUnsupportedFormatException here.
                using (var zip = ZipFile.OpenRead(fileName))
                {
                    var slideEntries = zip.Entries
                        .Select(e => Regex.Match(e.FullName, @"^ppt/slides/slide(\d+)\.xml$"))
                        .Where(m => m.Success)
                        .OrderBy(m => int.Parse(m.Groups[1].Value))
                        .Select(m => m.Value)
                        .ToList();
                    if (slideEntries.Count == 0)
                        throw new PptxUnsupportedFormatException("The package holds no slides.");
                    foreach (var entry in slideEntries)
                        _slides.Add(TextPdf.XmlBlocks(TextPdf.ZipXml(zip, entry), "p", "t").ToList());
                }
            }
            catch (InvalidDataException)
            {
                throw new PptUnsupportedFormatException("The file is not an Office Open XML presentation.");
            }

            SlideSize = new SlideSize();
        }

        public SlideSize SlideSize { get; private set; }

        /// <summary>Writes each slide on its own page; text that does not fit is cut off.</summary>
        public void Save(Stream stream, Export.SaveFormat format)
        {
            // Always writes PDF whatever the format argument, unlike Aspose.Slides, which writes
            // the format it is given.
            var pages = _slides.Select(slide => TextPdf.Flow(slide, SlideSize.Width, SlideSize.Height, 36)[0]).ToList();
            TextPdf.Write(pages, stream);
        }

        public void Dispose()
        {
        }
    }
}

namespace Aspose.Slides.Export
{
    public enum SaveFormat
    {
        Pdf
    }
}
