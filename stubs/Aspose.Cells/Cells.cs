// Stand-in for Aspose.Cells, the commercial spreadsheet library (not to be used here: it needs a
// paid licence). It reads the sheets of Excel (xls, xlsx) and CSV files through ExcelDataReader
// and writes each sheet as rows of text, cells separated by tabs, on PDF pages of its page setup.
// The licence stays unset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExcelDataReader;

namespace Aspose.Cells
{
    public class License
    {
        /// <summary>
        /// The licence name is ignored in this stub, which stays unlicensed; Aspose.Cells reads and
        /// applies the named licence file.
        /// </summary>
        public void SetLicense(string licenseName)
        {
        }
    }

    public enum LoadFormat
    {
        Auto,
        Csv
    }

    public class LoadOptions
    {
        public LoadOptions(LoadFormat loadFormat)
        {
            LoadFormat = loadFormat;
        }

        public LoadFormat LoadFormat { get; private set; }
    }

    public enum ExceptionType
    {
        IO,
        FileFormat
    }

    public class CellsException : Exception
    {
        public CellsException(ExceptionType code, string message)
            : base(message)
        {
            Code = code;
        }

        public ExceptionType Code { get; private set; }
    }

    public enum PaperSizeType
    {
        PaperA3,
        PaperA4,
        PaperA5,
        PaperA6,
        PaperB3,
        PaperB4,
        PaperB5,
        PaperB6JIS,
        PaperBusinessCard,
        PaperEnvelopeB4,
        PaperEnvelopeB5,
        PaperEnvelopeB6,
        PaperEnvelopeC3,
        PaperEnvelopeC4,
        PaperEnvelopeC5,
        PaperEnvelopeC6,
        PaperExecutive,
        PaperLedger,
        PaperLegal,
        PaperLetter
    }

    public enum PageOrientationType
    {
        Portrait,
        Landscape
    }

    public enum PrintingPageType
    {
        Default,
        IgnoreBlank,
        IgnoreStyle
    }

    public class PageSetup
    {
        /// <summary>Width and height in points of the paper sizes, portrait.</summary>
        private static readonly Dictionary<PaperSizeType, double[]> Sizes = new Dictionary<PaperSizeType, double[]>
        {
            { PaperSizeType.PaperA3, new[] { 842.0, 1191 } },
            { PaperSizeType.PaperA4, new[] { 595.0, 842 } },
            { PaperSizeType.PaperA5, new[] { 420.0, 595 } },
            { PaperSizeType.PaperA6, new[] { 298.0, 420 } },
            { PaperSizeType.PaperB3, new[] { 1001.0, 1417 } },
            { PaperSizeType.PaperB4, new[] { 729.0, 1032 } },
            { PaperSizeType.PaperB5, new[] { 516.0, 729 } },
            { PaperSizeType.PaperB6JIS, new[] { 363.0, 516 } },
            { PaperSizeType.PaperBusinessCard, new[] { 156.0, 255 } },
            { PaperSizeType.PaperEnvelopeB4, new[] { 709.0, 1001 } },
            { PaperSizeType.PaperEnvelopeB5, new[] { 499.0, 709 } },
            { PaperSizeType.PaperEnvelopeB6, new[] { 354.0, 499 } },
            { PaperSizeType.PaperEnvelopeC3, new[] { 918.0, 1298 } },
            { PaperSizeType.PaperEnvelopeC4, new[] { 649.0, 918 } },
            { PaperSizeType.PaperEnvelopeC5, new[] { 459.0, 649 } },
            { PaperSizeType.PaperEnvelopeC6, new[] { 323.0, 459 } },
            { PaperSizeType.PaperExecutive, new[] { 522.0, 756 } },
            { PaperSizeType.PaperLedger, new[] { 792.0, 1224 } },
            { PaperSizeType.PaperLegal, new[] { 612.0, 1008 } },
            { PaperSizeType.PaperLetter, new[] { 612.0, 792 } }
        };

        public PageSetup()
        {
            PaperSize = PaperSizeType.PaperLetter;
            LeftMarginInch = RightMarginInch = TopMarginInch = BottomMarginInch = 0.75;
        }

        public PaperSizeType PaperSize { get; set; }

        public PageOrientationType Orientation { get; set; }

        public double LeftMarginInch { get; set; }

        public double RightMarginInch { get; set; }

        public double TopMarginInch { get; set; }

        public double BottomMarginInch { get; set; }

        internal double Width => Sizes[PaperSize][Orientation == PageOrientationType.Landscape ? 1 : 0];

        internal double Height => Sizes[PaperSize][Orientation == PageOrientationType.Landscape ? 0 : 1];
    }

    public class Worksheet
    {
        internal Worksheet(List<string[]> rows)
        {
            Rows = rows;
            PageSetup = new PageSetup();
        }

        public PageSetup PageSetup { get; private set; }

        internal List<string[]> Rows { get; private set; }

        /// <summary>Rows take the height of their text; the stand-in writes one line per row.</summary>
        public void AutoFitRows()
        {
        }
    }

    /// <summary>
    /// This stub offers only enumeration, unlike the Aspose.Cells collection, which also has
    /// indexers and Count.
    /// </summary>
    public class WorksheetCollection : IEnumerable
    {
        private readonly List<Worksheet> _sheets;

        internal WorksheetCollection(List<Worksheet> sheets)
        {
            _sheets = sheets;
        }

        public IEnumerator GetEnumerator()
        {
            return _sheets.GetEnumerator();
        }
    }

    public class PdfSaveOptions
    {
        public PrintingPageType PrintingPageType { get; set; }
    }

    public class Workbook : IDisposable
    {
        private readonly List<Worksheet> _sheets = new List<Worksheet>();

        public Workbook(string fileName, LoadOptions loadOptions)
        {
            try
            {
                using (var stream = File.OpenRead(fileName))
                using (var reader = loadOptions != null && loadOptions.LoadFormat == LoadFormat.Csv
                           ? ExcelReaderFactory.CreateCsvReader(stream)
                           : ExcelReaderFactory.CreateReader(stream))
                {
                    do
                    {
                        var rows = new List<string[]>();
                        while (reader.Read())
                        {
                            var cells = new string[reader.FieldCount];
                            for (int i = 0; i < cells.Length; i++)
                                cells[i] = Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);
                            rows.Add(cells);
                        }

                        _sheets.Add(new Worksheet(rows));
                    }
                    while (reader.NextResult());
                }
            }
            catch (Exception ex) when (ex is ExcelDataReader.Exceptions.ExcelReaderException || ex is InvalidDataException)
            {
                throw new CellsException(ExceptionType.IO, "File is corrupted");
            }

            Worksheets = new WorksheetCollection(_sheets);
        }

        public WorksheetCollection Worksheets { get; private set; }

        /// <summary>Writes the sheets as PDF; empty trailing cells are left out of each row.</summary>
        public void Save(Stream stream, PdfSaveOptions saveOptions)
        {
            // The save options, including PrintingPageType, are never read in this stub, and only
            // cell text is drawn; Aspose.Cells applies the options and renders cell styles.
            var pages = new List<TextPdf.TextPage>();
            foreach (var sheet in _sheets)
            {
                var lines = sheet.Rows.Select(r => string.Join("\t", r.Reverse().SkipWhile(string.IsNullOrEmpty).Reverse()));
                // A single margin goes to TextPdf.Flow: the smaller of the left and top margins,
                // in points. The right and bottom margins are not read, whereas Aspose.Cells lays
                // out each margin of the page setup on its own.
                pages.AddRange(TextPdf.Flow(lines, sheet.PageSetup.Width, sheet.PageSetup.Height,
                    Math.Min(sheet.PageSetup.LeftMarginInch, sheet.PageSetup.TopMarginInch) * 72));
            }

            TextPdf.Write(pages, stream);
        }

        public void Dispose()
        {
        }
    }
}
