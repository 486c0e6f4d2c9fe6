using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Aspose.Cells;
using Aspose.Pdf;
using Aspose.Pdf.Facades;
using Aspose.Slides;
using Aspose.Slides.Export;
using Aspose.Words;
using Aspose.Words.Loading;
using Aspose.Words.Saving;
using Galtarix.CEBPM.BarcodeDetection;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Imaging;
using Galtarix.CEBPM.eVRSWrapper;
using Galtarix.CEBPM.PdfSupport;
using Galtarix.CEBPM.ProcessingService.Interfaces;
using Galtarix.Windows.ImageQualityAnalyzer;
using ColorFormat = Galtarix.CEBPM.PdfSupport.ColorFormat;
using PageInfo = Galtarix.CEBPM.ProcessingService.Interfaces.PageInfo;
using PaperSize = Aspose.Words.PaperSize;

namespace Galtarix.CEBPM.ProcessingService.Core
{
    /// <summary>
    /// Image processing.
    /// </summary>
    public class ImageProcessing : IImageProcessing
    {
        /// <summary>
        /// The page is blank.
        /// </summary>
        private const string PageIsBlank = "Page is Blank";

        /// <summary>
        /// The business card margin inch.
        /// </summary>
        private const double BusinessCardMarginInch = 0.1;

        #region Class variables

        /// <summary>
        /// Path to the place where we should save output images.
        /// </summary>
        private readonly string _imagePath;

        /// <summary>
        /// Image processor.
        /// </summary>
        private readonly IImageProcessor _imageProcessor;

        /// <summary>
        /// Converters.
        /// </summary>
        private static Dictionary<ProcessingDataType, Func<string, string, Stream>> _dataConverters;

        /// <summary>
        /// The paper sizes words.
        /// </summary>
        private static Dictionary<CapturePaperSize, PaperSize> _paperSizesWords;

        /// <summary>
        /// The paper sizes slides.
        /// </summary>
        private static Dictionary<CapturePaperSize, SlideSizeType> _paperSizesSlides;

        /// <summary>
        /// The paper size types.
        /// </summary>
        private static Dictionary<CapturePaperSize, PaperSizeMapping> _paperSizeTypes;

        /// <summary>
        /// Paper dimensions. Width, Height (in inches)
        /// </summary>
        private static Dictionary<CapturePaperSize, PaperDimension> _paperDimensions;

        /// <summary>
        /// The Aspose cells license.
        /// </summary>
        private static Aspose.Cells.License _asposeCellsLicense;

        /// <summary>
        /// The Aspose pdf license.
        /// </summary>
        private static Aspose.Pdf.License _asposePdfLicense;

        /// <summary>
        /// The Aspose slides license.
        /// </summary>
        private static Aspose.Slides.License _asposeSlidesLicense;

        /// <summary>
        /// The Aspose words license.
        /// </summary>
        private static Aspose.Words.License _asposeWordsLicense;

        /// <summary>
        /// The logger.
        /// </summary>
        private readonly OldLogger _logger = OldLogger.GetAssemblyLogger<ImageProcessing>();

        #endregion

        #region Class methods

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageProcessing"/> class.
        /// </summary>
        /// <param name="resultImagePath"> Path to the place to save result image. </param>
        /// <param name="processor"></param>
        public ImageProcessing(string resultImagePath, IImageProcessor processor)
        {
            // Output images are written under this folder, so an empty path is rejected up front.
            if (string.IsNullOrEmpty(resultImagePath))
            {
                throw new ArgumentException("Argument should not be empty", "resultImagePath");
            }

            _imagePath = resultImagePath;
            // A default processor is created when none is injected.
            _imageProcessor = processor ?? new ImageProcessor();
        }
        /// <summary>
        /// Gets the paper sizes words.
        /// </summary>
        private static Dictionary<CapturePaperSize, PaperSize> PaperSizesWords => _paperSizesWords ??= new Dictionary<CapturePaperSize, PaperSize>
        {
            {CapturePaperSize.MM210X297, PaperSize.A4},
            {CapturePaperSize.Inches85X11, PaperSize.Letter},
            {CapturePaperSize.Inches85X14, PaperSize.Legal},
            {CapturePaperSize.MM148X210, PaperSize.A5},
            {CapturePaperSize.IsoB4, PaperSize.B4},
            {CapturePaperSize.Inches11X17, PaperSize.Ledger},
            {CapturePaperSize.Inches105X725, PaperSize.Executive},
            {CapturePaperSize.IsoA3, PaperSize.A3},
            {CapturePaperSize.IsoB5, PaperSize.B5}
        };

        /// <summary>
        /// Gets the paper sizes slides.
        /// </summary>
        private static Dictionary<CapturePaperSize, SlideSizeType> PaperSizesSlides => _paperSizesSlides ??= new Dictionary<CapturePaperSize, SlideSizeType>
        {
            {CapturePaperSize.MM210X297, SlideSizeType.A4Paper},
            {CapturePaperSize.Inches85X11, SlideSizeType.LetterPaper},
            {CapturePaperSize.IsoB4, SlideSizeType.B4IsoPaper},
            {CapturePaperSize.Inches11X17, SlideSizeType.Ledger},
            {CapturePaperSize.IsoA3, SlideSizeType.A3Paper},
            {CapturePaperSize.IsoB5, SlideSizeType.B5IsoPaper}
        };

        /// <summary>
        /// Gets the paper dimensions.
        /// </summary>
        private static Dictionary<CapturePaperSize, PaperDimension> PaperDimensions => _paperDimensions ??= new Dictionary<CapturePaperSize, PaperDimension>
        {
            {CapturePaperSize.MM210X297, new PaperDimension(8.2677165354, 11.6929133858)},
            {CapturePaperSize.Jisb5, new PaperDimension(7.17, 10.12)},
            {CapturePaperSize.Inches85X11, new PaperDimension(8.50, 11.0)},
            {CapturePaperSize.Inches85X14, new PaperDimension(8.50, 14.0)},
            {CapturePaperSize.MM148X210, new PaperDimension(5.8267716535, 8.2677165354)},
            {CapturePaperSize.IsoB4, new PaperDimension(9.842519685, 13.8976377953)},
            {CapturePaperSize.IsoB6, new PaperDimension(4.9212598425, 6.9291338583)},
            {CapturePaperSize.Inches11X17, new PaperDimension(11.00, 17.00)},
            {CapturePaperSize.Inches105X725, new PaperDimension(7.250, 10.500)},
            {CapturePaperSize.IsoA3, new PaperDimension(11.6929133858, 16.5354330709)},
            {CapturePaperSize.IsoB3, new PaperDimension(13.8976377953, 19.6850393701)},
            {CapturePaperSize.IsoA6, new PaperDimension(4.1338582677, 5.8267716535)},
            {CapturePaperSize.IsoC4, new PaperDimension(9.0157480315, 12.7559055118)},
            {CapturePaperSize.IsoC5, new PaperDimension(6.3779527559, 9.0157480315)},
            {CapturePaperSize.IsoC6, new PaperDimension(4.4881889764, 6.3779527559)},
            {CapturePaperSize.BusinessCard, new PaperDimension(3.543d, 2.165d)},
            {CapturePaperSize.HalfLetter, new PaperDimension(5.5d, 8.5d)},
            {CapturePaperSize.IsoB5, new PaperDimension(6.929133858267717d, 9.84251968503937d)},
            {CapturePaperSize.Jisb3, new PaperDimension(14.33070866141732d, 20.2755905511811d)},
            {CapturePaperSize.Jisb4, new PaperDimension(10.11811023622047d, 14.33070866141732d)},
            {CapturePaperSize.Jisb6, new PaperDimension(5.039370078740157d, 7.165354330708661d)},
            {CapturePaperSize.IsoC3, new PaperDimension(12.75590551181102d, 18.03149606299213d)}
        };

        /// <summary>
        /// Gets the paper size types.
        /// </summary>
        private static Dictionary<CapturePaperSize, PaperSizeMapping> PaperSizeTypes => _paperSizeTypes ??= new Dictionary<CapturePaperSize, PaperSizeMapping>
        {
            {CapturePaperSize.MM210X297, new PaperSizeMapping(PaperSizeType.PaperA4, PageOrientationType.Portrait)},
            {CapturePaperSize.Inches85X11, new PaperSizeMapping(PaperSizeType.PaperLetter, PageOrientationType.Portrait)},
            {CapturePaperSize.Inches85X14, new PaperSizeMapping(PaperSizeType.PaperLegal, PageOrientationType.Portrait)},
            {CapturePaperSize.MM148X210, new PaperSizeMapping(PaperSizeType.PaperA5, PageOrientationType.Portrait)},
            {CapturePaperSize.IsoB4, new PaperSizeMapping(PaperSizeType.PaperEnvelopeB4, PageOrientationType.Portrait)},
            {CapturePaperSize.Inches11X17, new PaperSizeMapping(PaperSizeType.PaperLedger, PageOrientationType.Landscape)},
            {CapturePaperSize.Inches105X725, new PaperSizeMapping(PaperSizeType.PaperExecutive, PageOrientationType.Landscape)},
            {CapturePaperSize.IsoA3, new PaperSizeMapping(PaperSizeType.PaperA3, PageOrientationType.Portrait)},
            {CapturePaperSize.Jisb5, new PaperSizeMapping(PaperSizeType.PaperB5, PageOrientationType.Portrait)},
            {CapturePaperSize.IsoB6, new PaperSizeMapping(PaperSizeType.PaperEnvelopeB6, PageOrientationType.Landscape)},
            {CapturePaperSize.IsoB3, new PaperSizeMapping(PaperSizeType.PaperB3, PageOrientationType.Portrait)},
            {CapturePaperSize.IsoA6, new PaperSizeMapping(PaperSizeType.PaperA6, PageOrientationType.Portrait)},
            {CapturePaperSize.IsoC4, new PaperSizeMapping(PaperSizeType.PaperEnvelopeC4, PageOrientationType.Portrait)},
            {CapturePaperSize.IsoC5, new PaperSizeMapping(PaperSizeType.PaperEnvelopeC5, PageOrientationType.Portrait)},
            {CapturePaperSize.IsoC6, new PaperSizeMapping(PaperSizeType.PaperEnvelopeC6, PageOrientationType.Portrait)},
            {CapturePaperSize.BusinessCard, new PaperSizeMapping(PaperSizeType.PaperBusinessCard, PageOrientationType.Portrait)},
            {CapturePaperSize.IsoB5, new PaperSizeMapping(PaperSizeType.PaperEnvelopeB5, PageOrientationType.Portrait)},
            {CapturePaperSize.Jisb4, new PaperSizeMapping(PaperSizeType.PaperB4, PageOrientationType.Portrait)},
            {CapturePaperSize.Jisb6, new PaperSizeMapping(PaperSizeType.PaperB6JIS, PageOrientationType.Portrait)},
            {CapturePaperSize.IsoC3, new PaperSizeMapping(PaperSizeType.PaperEnvelopeC3, PageOrientationType.Portrait)}
        };

        /// <summary>
        /// Gets the data converters.
        /// </summary>
        private Dictionary<ProcessingDataType, Func<string, string, Stream>> DataConverters => _dataConverters ??= new Dictionary<ProcessingDataType, Func<string, string, Stream>>
        {
            {ProcessingDataType.Text, ConvertPlainTextData},
            {ProcessingDataType.Html, ConvertHtmlData},
            {ProcessingDataType.MHtml, ConvertMhtmlData},
            {ProcessingDataType.Pdf, OpenFileStream},
            {ProcessingDataType.XImage, OpenFileStream},
            {ProcessingDataType.RichText, ConvertRtfData},
            {ProcessingDataType.Doc, ConvertDocData},
            {ProcessingDataType.Docx, ConvertDocxData},
            {ProcessingDataType.Docm, ConvertDocmData},
            {ProcessingDataType.Excel, ConvertExcelData},
            {ProcessingDataType.Csv, ConvertCsvData},
            {ProcessingDataType.Xps, ConvertXpsData},
            {ProcessingDataType.Powerpoint, ConvertPowerpointData}
        };

        /// <summary>
        /// Detects bar codes with eVrs engine.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="detectPatchcode"> The detect patchcode. </param>
        /// <param name="barcodeTypes"> The barcode types. </param>
        /// <param name="validateBarcodeChecksum"> The validate barcode checksum. </param>
        /// <param name="horizontalResolution"> Horizontal resolution. </param>
        /// <param name="verticalResolution"> Vertical resolution. </param>
        /// <returns> Barcode detection result. </returns>
        /// <exception cref="ProcessingServiceException"> Processing service exception </exception>
        public BarcodeResult DetectBarcodes(
            string filePath,
            bool detectPatchcode,
            IEnumerable<BarcodeType> barcodeTypes,
            bool validateBarcodeChecksum,
            int horizontalResolution = 0,
            int verticalResolution = 0)
        {
            // Both null and empty paths are rejected with ArgumentNullException.
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            using (_logger.StartNewActivity("Detecting bar codes and patch codes."))
            {
                EVRSImage evrsImage = null;
                ImageFile imageFile = null;

                try
                {
                    // The file is loaded into eVRS only for patch codes, and opened as an
                    // ImageFile only when barcode types are given. Each reader is disposed in the
                    // finally block, even if detection throws.
                    if (detectPatchcode)
                    {
                        evrsImage = new EVRSImage();
                        evrsImage.LoadFromFile(filePath);
                    }

                    var barcodeTypeList = barcodeTypes.ToList();

                    if (barcodeTypeList.Count > 0)
                    {
                        // The stream is closed as soon as the ImageFile is built.
                        using (var inputStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                        {
                            imageFile = new ImageFile(inputStream);
                        }
                    }

                    return DetectBarcodes(evrsImage, imageFile, detectPatchcode, barcodeTypeList, validateBarcodeChecksum);
                }
                finally
                {
                    evrsImage?.Dispose();
                    imageFile?.Dispose();
                }
            }
        }

        /// <summary>
        /// Enhancing image.
        /// </summary>
        /// <param name="filePath"> Path to source image. </param>
        /// <param name="dataType"> source data type. </param>
        /// <param name="enhancementType"> Enhancement type. </param>
        /// <param name="enhancementProfile"> Image enhancement profile. </param>
        /// <param name="detectPatchcode"> The detect patchcode. </param>
        /// <param name="barcodeTypes"> The barcode types. </param>
        /// <param name="validateBarcodeChecksum"> The validate barcode checksum. </param>
        /// <param name="horizontalResolution"> Horizontal resolution. </param>
        /// <param name="verticalResolution"></param>
        /// <param name="pdfTextExtractionMode"> The pdf text extraction mode. </param>
        /// <param name="pdfTextWordSeparationChars"> The pdf Text word separation characters. </param>
        /// <param name="pdfTextExtractionMaxNumberOfPages">  The maximum number of pages where text extraction is performed </param>
        /// <param name="passwords"> The Passwords that Aspose.PDF should try to use to decrypt the document. </param>
        /// <param name="savePagePdfData"> The save pdf source to pages </param>
        /// <returns> Data with enhanced image. </returns>
        public EnhancementResult EnhanceImage(
            string filePath,
            ProcessingDataType dataType,
            ImageEnhancementType enhancementType,
            System.Xml.Linq.XElement enhancementProfile,
            bool detectPatchcode,
            IEnumerable<BarcodeType> barcodeTypes,
            bool validateBarcodeChecksum,
            int horizontalResolution = 0,
            int verticalResolution = 0,
            PdfTextExtractionMode pdfTextExtractionMode = PdfTextExtractionMode.SeparateWords,
            string pdfTextWordSeparationChars = null,
            long pdfTextExtractionMaxNumberOfPages = 0,
            List<string> passwords = null,
            bool savePagePdfData = false)
        {
            using (new PerformanceExecutor("Full CSPS Time"))
            using (_logger.StartNewActivity("Enhance image. Type: {0}", enhancementType))
            {
                var vrsProfile = EnhancementProfile.Load(enhancementProfile);
                _logger.LogInfo("EnhancementProfile: {0}", vrsProfile.ToString());

                EnhancementResult result;

                if (enhancementType == ImageEnhancementType.SingleImage || enhancementType == ImageEnhancementType.SingleImageResize)
                {
                    // SingleImageResize enhances and measures the image without writing it, so
                    // FilePath in its page result is empty.
                    var saveImage = enhancementType == ImageEnhancementType.SingleImage;
                    result = EnhanceSingleImage(
                        filePath, 
                        vrsProfile, 
                        detectPatchcode, 
                        barcodeTypes, 
                        validateBarcodeChecksum, 
                        saveImage, 
                        horizontalResolution, 
                        verticalResolution);
                }
                else
                {
                    using (Stream confimageStream = ConvertDataStream(filePath, dataType, vrsProfile.PageSize))
                    {
                        // The split flag doubles as the save flag in EnhancePage, so only
                        // MultiPageDocumentSplit writes page image files.
                        result = EnhanceMultipageDocument(
                            confimageStream,
                            enhancementType == ImageEnhancementType.MultiPageDocumentSplit,
                            vrsProfile,
                            detectPatchcode,
                            barcodeTypes,
                            validateBarcodeChecksum,
                            pdfTextExtractionMode,
                            pdfTextWordSeparationChars,
                            pdfTextExtractionMaxNumberOfPages,
                            passwords);
                    }

                    if (savePagePdfData && dataType == ProcessingDataType.Pdf)
                    {
                        // The split runs only for PDF input, after enhancement, and writes one
                        // file per page beside the source. Each split page is matched to
                        // result.Pages by its Index, so both must count pages the same way from
                        // zero.
                        var pdfPages = PdfUtils.Split(filePath, Path.GetDirectoryName(filePath), passwords);
                        foreach (var pdfPage in pdfPages)
                        {
                            result.Pages[pdfPage.Index].PdfDataFilename = pdfPage.FilePath;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// PixelType of bit depth to ImageFormat
        /// </summary>
        /// <param name="bitDepth"> The pixel type. </param>
        /// <returns> The image format. </returns>
        private static ColorFormat ImageBitDepthToColorFormat(PixelType bitDepth)
        {
            // Both 1-bit and invalid depths map to black-and-white; every other depth renders
            // pages in colour.
            var imageFormat = ColorFormat.Gray8Bpp;

            if (bitDepth != PixelType.PixelType1BPP && bitDepth != PixelType.PixelTypeInvalid)
            {
                imageFormat = ColorFormat.Rgb24Bpp;
            }

            return imageFormat;
        }

        /// <summary>
        /// Open image file in safety manner.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <returns> The open image file. </returns>
        /// <exception cref="InvalidDataTypeException"> Invalid data type exception </exception>
        private static ImageFile OpenImageFile(string filePath)
        {
            try
            {
                using (var imageFileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    return new ImageFile(imageFileStream);
                }
            }
            catch (ImageOperationException ex)
            {
                // Decoder errors are reported as invalid input instead of an internal failure.
                throw new InvalidDataTypeException(ProcServResources.ImageProcessing_OpenImageFile_Failed_to_open_image_, ex);
            }
        }

        /// <summary>
        /// Configure paper size for Aspose.Words.
        /// </summary>
        /// <param name="pageSetup"> The page setup. </param>
        /// <param name="paperSize"> The paper size. </param>
        private static void ConfigurePaperSize(Aspose.Words.PageSetup pageSetup, string paperSize)
        {
            // Set defaults
            pageSetup.PaperSize = PaperSize.A4;
            // Any string that parses to the enum is accepted, including numeric strings. "9"
            // selects IsoA3, and an undefined number such as "99" parses but matches no table, so
            // the A4 default stays. Unparsable strings also keep A4.
            if (Enum.TryParse(paperSize, out CapturePaperSize capturePaperSize))
            {
                // Find in existing sizes
                if (PaperSizesWords.ContainsKey(capturePaperSize))
                {
                    // Named Words sizes are preferred; sizes without one are set from inch
                    // dimensions converted at 72 points per inch, so 8.5 in becomes 612 pt.
                    pageSetup.PaperSize = PaperSizesWords[capturePaperSize];
                }
                else if (PaperDimensions.TryGetValue(capturePaperSize, out var dim))
                {
                    pageSetup.PageWidth = ConvertUtil.InchToPoint(dim.Width);
                    pageSetup.PageHeight = ConvertUtil.InchToPoint(dim.Height);
                }

                // For Business cards we should restore margins to defaults, because the default ones are too big
                if (capturePaperSize == CapturePaperSize.BusinessCard)
                {
                    // 0.1 in is 7.2 pt. This is applied after the size so that small cards keep a
                    // usable printable area.
                    var marginPoints = ConvertUtil.InchToPoint(BusinessCardMarginInch);
                    pageSetup.LeftMargin = marginPoints;
                    pageSetup.RightMargin = marginPoints;
                    pageSetup.TopMargin = marginPoints;
                    pageSetup.BottomMargin = marginPoints;
                }
            }
        }

        /// <summary>
        /// Configure paper size for Aspose.Slides.
        /// </summary>
        /// <param name="presentation"> The presentation. </param>
        /// <param name="paperSize"> The paper size. </param>
        private static void ConfigurePaperSize(Presentation presentation, string paperSize)
        {
            // Set defaults
            presentation.SlideSize.SetSize(SlideSizeType.A4Paper, SlideSizeScaleType.DoNotScale);
            // Slides start at A4 and use the named slide size when one exists. Otherwise, the inch
            // table gives an explicit size in points. DoNotScale changes the slide frame without
            // resizing slide content.
            if (Enum.TryParse(paperSize, out CapturePaperSize capturePaperSize))
            {
                // Find in existing sizes
                if (PaperSizesSlides.ContainsKey(capturePaperSize))
                {
                    presentation.SlideSize.SetSize(PaperSizesSlides[capturePaperSize], SlideSizeScaleType.DoNotScale);
                }
                else if (PaperDimensions.TryGetValue(capturePaperSize, out var dim))
                {
                    // Points are narrowed to float for the Slides API. For example, Legal at
                    // 8.5×14 in becomes 612×1008 pt.
                    float width = (float)ConvertUtil.InchToPoint(dim.Width);
                    float height = (float)ConvertUtil.InchToPoint(dim.Height);
                    presentation.SlideSize.SetSize(width, height, SlideSizeScaleType.DoNotScale);
                }
            }
        }

        /// <summary>
        /// Open Aspose.Words document.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="loadFormat"> The load format. </param>
        /// <returns> Opened document. </returns>
        /// <exception cref="InvalidDataTypeException"> Invalid data type exception </exception>
        private static Aspose.Words.Document OpenAsposeDocument(string filePath, Aspose.Words.LoadFormat loadFormat)
        {
            try
            {
                // Check plain text document has correct data
                if (loadFormat == Aspose.Words.LoadFormat.Text)
                {
                    // Plain text is pre-checked because the Text loader would accept almost any
                    // bytes. Content Aspose cannot classify is rejected as invalid data before
                    // loading.
                    Aspose.Words.FileFormatInfo info = Aspose.Words.FileFormatUtil.DetectFileFormat(filePath);
                    if (info != null && info.LoadFormat == Aspose.Words.LoadFormat.Unknown)
                    {
                        throw new InvalidDataTypeException(ProcServResources.ImageProcessing_ConvertPlainTextData_Failed_to_convert_text_stream_);
                    }
                }

                var callback = new ResourceLoadingCallback();
                // Resource loading goes through ResourceLoadingCallback, so external images or
                // styles referenced by HTML, MHTML or documents are handled there.
                var loadOptions = new Aspose.Words.Loading.LoadOptions { LoadFormat = loadFormat, ResourceLoadingCallback = callback };
                return new Aspose.Words.Document(filePath, loadOptions);
            }
            catch (Aspose.Words.UnsupportedFileFormatException ex)
            {
                throw new InvalidDataTypeException(ProcServResources.ImageProcessing_OpenAsposeDocument_Failed_to_open_document_, ex);
            }
        }

        /// <summary>
        /// Open Aspose.Cells document.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="loadFormat"> The load format. </param>
        /// <returns> Opened document. </returns>
        /// <exception cref="InvalidDataTypeException"> Invalid data type exception </exception>
        private static Workbook OpenAsposeWorkbook(string filePath, Aspose.Cells.LoadFormat loadFormat)
        {
            try
            {
                return new Workbook(filePath, new Aspose.Cells.LoadOptions(loadFormat));
            }
            catch (CellsException ex)
            {
                // Only the corrupted-file IO error is turned into an invalid-data error. Other
                // Cells failures are rethrown and then wrapped as a generic conversion failure by
                // the caller.
                if (ex.Code == ExceptionType.IO && ex.Message == "File is corrupted")
                {
                    throw new InvalidDataTypeException(ProcServResources.ImageProcessing_OpenAsposeWorkbook_Failed_to_open_excel_or_CSV_document_, ex);
                }

                throw;
            }
        }

        /// <summary>
        /// Open Aspose.Pdf XPS document.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <returns> Opened document. </returns>
        /// <exception cref="InvalidDataTypeException"> Invalid data type exception </exception>
        private static Aspose.Pdf.Document OpenAsposePdfDocument(string filePath)
        {
            try
            {
                return new Aspose.Pdf.Document(filePath, new Aspose.Pdf.XpsLoadOptions());
            }
            catch (Aspose.Words.UnsupportedFileFormatException ex)
            {
                throw new InvalidDataTypeException(ProcServResources.ImageProcessing_OpenAsposePdfDocument_Failed_to_open_XPS_document_, ex);
            }
        }

        /// <summary>
        /// Open Aspose.Slides presentation.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="loadFormat"> The load format. </param>
        /// <returns> Opened presentation. </returns>
        /// <exception cref="InvalidDataTypeException"> Invalid data type exception </exception>
        private static Presentation OpenAsposePresentation(string filePath, Aspose.Slides.LoadFormat loadFormat)
        {
            try
            {
                return new Presentation(filePath, new Aspose.Slides.LoadOptions(loadFormat));
            }
            catch (PptxUnsupportedFormatException ex)
            {
                throw new InvalidDataTypeException(ProcServResources.ImageProcessing_OpenAsposePresentation_Failed_to_open_PowerPoint_document_, ex);
            }
            catch (PptUnsupportedFormatException ex)
            {
                throw new InvalidDataTypeException(ProcServResources.ImageProcessing_OpenAsposePresentation_Failed_to_open_PowerPoint_document_, ex);
            }
        }

        /// <summary>
        /// Initializes Aspose.Words license.
        /// </summary>
        private static void InitAsposeWordsLicense()
        {
            if (_asposeWordsLicense == null)
            {
                try
                {
                    // The license object is cached in a static field so it is set once per
                    // process. On failure the field is reset to null so the next call tries again,
                    // and the exception still reaches the caller.
                    _asposeWordsLicense = new Aspose.Words.License();
                    _asposeWordsLicense.SetLicense("Aspose.Total.lic");
                }
                catch (Exception)
                {
                    _asposeWordsLicense = null;
                    throw;
                }
            }
        }

        /// <summary>
        /// Initializes Aspose.Cells license.
        /// </summary>
        private static void InitAsposeCellsLicense()
        {
            if (_asposeCellsLicense == null)
            {
                try
                {
                    // The Cells license is cached in the same way, with a retry after any failure.
                    _asposeCellsLicense = new Aspose.Cells.License();
                    _asposeCellsLicense.SetLicense("Aspose.Total.lic");
                }
                catch (Exception)
                {
                    _asposeCellsLicense = null;
                    throw;
                }
            }
        }

        /// <summary>
        /// Initializes Aspose.Pdf license.
        /// </summary>
        private static void InitAsposePdfLicense()
        {
            if (_asposePdfLicense == null)
            {
                try
                {
                    // The Pdf license is cached in the same way, with a retry after any failure.
                    _asposePdfLicense = new Aspose.Pdf.License();
                    _asposePdfLicense.SetLicense("Aspose.Total.lic");
                }
                catch (Exception)
                {
                    _asposePdfLicense = null;
                    throw;
                }
            }
        }

        /// <summary>
        /// Initializes Aspose.Slides license.
        /// </summary>
        private static void InitAsposeSlidesLicense()
        {
            if (_asposeSlidesLicense == null)
            {
                try
                {
                    // The Slides license is cached in the same way, with a retry after any
                    // failure.
                    _asposeSlidesLicense = new Aspose.Slides.License();
                    _asposeSlidesLicense.SetLicense("Aspose.Total.lic");
                }
                catch (Exception)
                {
                    _asposeSlidesLicense = null;
                    throw;
                }
            }
        }

        /// <summary>
        /// Converts document to PDF using Aspose.Words.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="paperSize"> Paper size </param>
        /// <param name="loadFormat"> Format of source document. </param>
        /// <returns> PDF-converted stream. </returns>
        private static Stream ConvertWithAsposeLibrary(string filePath, Aspose.Words.LoadFormat loadFormat, string paperSize)
        {
            InitAsposeWordsLicense();

            // Open doc
            var doc = OpenAsposeDocument(filePath, loadFormat);

            // Set sizes
            foreach (Aspose.Words.Node node in doc.Sections)
            {
                Aspose.Words.Section section = (Aspose.Words.Section)node;
                ConfigurePaperSize(section.PageSetup, paperSize);
            }

            // Write to pdf stream
            var imageStream = new TempFileStream();
            // The PDF is written to a temporary file stream that the caller owns and disposes.
            doc.Save(imageStream, new Aspose.Words.Saving.PdfSaveOptions());
            return imageStream;
        }

        /// <summary>
        /// Converts document to PDF using Aspose.Cells.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="paperSize"> Paper size </param>
        /// <param name="loadFormat"> Format of source document. </param>
        /// <returns> PDF-converted stream. </returns>
        private static Stream ConvertWithAsposeCellsLibrary(string filePath, string paperSize, Aspose.Cells.LoadFormat loadFormat)
        {
            InitAsposeCellsLicense();

            // Open doc
            using (var document = OpenAsposeWorkbook(filePath, loadFormat))
            {
                // Set sizes
                foreach (Worksheet worksheet in document.Worksheets)
                {
                    // Cells has no default: a sheet keeps its own paper size when the string does
                    // not parse or has no mapping, for example HalfLetter or Jisb3. The inch table
                    // is not used here.
                    if (Enum.TryParse(paperSize, out CapturePaperSize capturePaperSize))
                    {
                        if (PaperSizeTypes.ContainsKey(capturePaperSize))
                        {
                            var paperSizeMapping = PaperSizeTypes[capturePaperSize];
                            worksheet.PageSetup.PaperSize = paperSizeMapping.PaperSize;
                            // Orientation comes from the mapping, so Ledger and Executive print
                            // landscape.
                            worksheet.PageSetup.Orientation = paperSizeMapping.Orienation;
                        }

                        // For Business cards we should restore margins to defaults, because the default ones are too big
                        if (capturePaperSize == CapturePaperSize.BusinessCard)
                        {
                            // Cells margins take inches directly, so no point conversion is needed
                            // here.
                            worksheet.PageSetup.LeftMarginInch = BusinessCardMarginInch;
                            worksheet.PageSetup.RightMarginInch = BusinessCardMarginInch;
                            worksheet.PageSetup.TopMarginInch = BusinessCardMarginInch;
                            worksheet.PageSetup.BottomMarginInch = BusinessCardMarginInch;
                        }
                    }

                    // This line is needed to prevent rows from cutting off columns on print.
                    // A known issue would be if autofit made the column to wide for an even page break. No option for user intervention exists. 
                    // Autofit column is not performed here since excel already autofits before save and if on csv it would be to much code
                    worksheet.AutoFitRows();
                }

                // Write to image stream
                var imageStream = new TempFileStream();
                // IgnoreStyle is passed so that cell styling does not decide which pages are
                // printed.
                document.Save(imageStream, new Aspose.Cells.PdfSaveOptions { PrintingPageType = PrintingPageType.IgnoreStyle });
                return imageStream;
            }
        }

        /// <summary>
        /// Converts document to PDF using Aspose.Pdf.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="paperSize"> The paper size. </param>
        /// <returns> PDF-converted stream. </returns>
        private static Stream ConvertWithAsposePdf(string filePath, string paperSize)
        {
            InitAsposePdfLicense();

            // Open doc
            using (var document = OpenAsposePdfDocument(filePath))
            {
                // Set sizes
                var editor = new PdfPageEditor(document) { PageSize = PageSize.A4 };
                // The editor starts at A4. A known size replaces it with explicit points, and
                // landscape is cleared so that width and height are used exactly as given.
                if (Enum.TryParse(paperSize, out CapturePaperSize capturePaperSize) && PaperDimensions.TryGetValue(capturePaperSize, out var dim))
                {
                    editor.PageSize.Width = (float)ConvertUtil.InchToPoint(dim.Width);
                    editor.PageSize.Height = (float)ConvertUtil.InchToPoint(dim.Height);
                    editor.PageSize.IsLandscape = false;
                }

                // Write to image stream
                var imageStream = new TempFileStream();
                editor.Save(imageStream);
                return imageStream;
            }
        }

        /// <summary>
        /// Converts document to PDF using Aspose.Slides.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="paperSize"> The paper size. </param>
        /// <param name="loadFormat"> Format of source document. </param>
        /// <returns> PDF-converted stream. </returns>
        private static Stream ConvertWithAsposeSlidesLibrary(string filePath, string paperSize, Aspose.Slides.LoadFormat loadFormat)
        {
            InitAsposeSlidesLicense();

            // Open doc
            using (var document = OpenAsposePresentation(filePath, loadFormat))
            {
                // Set sizes
                ConfigurePaperSize(document, paperSize);

                // Write to image stream
                var imageStream = new TempFileStream();
                document.Save(imageStream, Aspose.Slides.Export.SaveFormat.Pdf);
                return imageStream;
            }
        }

        /// <summary>
        /// Return image information from stream in safety manner.
        /// </summary>
        /// <param name="stream"> The stream. </param>
        /// <returns> Image information. </returns>
        /// <exception cref="InvalidDataTypeException"> Invalid data type exception </exception>
        private static Galtarix.CEBPM.DataLayer.Imaging.ImageInfo GetImageInfo(Stream stream)
        {
            try
            {
                return ImageFile.GetImageInfo(stream);
            }
            catch (ImageOperationException ex)
            {
                // Image-info failures map to the same invalid-image error as OpenImageFile.
                throw new InvalidDataTypeException(ProcServResources.ImageProcessing_OpenImageFile_Failed_to_open_image_, ex);
            }
        }

        /// <summary>
        /// Creates image file from input stream.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="enhancePageDelegate"> The enhance single image delegate. </param>
        /// <param name="horizontalResolution"> The horizontal resolution. </param>
        /// <param name="verticalResolution"> The vertical resolution. </param>
        private void LoadSingleImage(string filePath, Action<EVRSImage> enhancePageDelegate, int horizontalResolution, int verticalResolution)
        {
            using (var evrsImage = new EVRSImage())
            {
                var invalidDpi = false;
                var loadImageSuccess = LoadEvrsImageFromFile(filePath, evrsImage, horizontalResolution, verticalResolution, ref invalidDpi);
                var mustDetach = false;
                Bitmap attachedBitmap = null;

                // Non-short-circuit | is used, but both operands are plain bools, so the result is
                // the same as ||. The fallback runs when eVRS could not open the file at all, or
                // opened it but reported an invalid bit depth.
                if (!loadImageSuccess | invalidDpi)
                {
                    Galtarix.CEBPM.DataLayer.Imaging.ImageInfo info;

                    using (var imageStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        info = GetImageInfo(imageStream);
                    }

                    using (var imageFile = OpenImageFile(filePath))
                    {
                        // TIFF sources and any invalid-dpi image are re-encoded as TIFF in memory
                        // and reloaded with the requested resolutions. Other formats are handed to
                        // eVRS as a GDI bitmap.
                        if (info.ImageFormat == RepositoryImageFormat.Tiff || invalidDpi)
                        {
                            using (var memoryStream = new MemoryStream())
                            {
                                // The second argument asks for a 1-bit TIFF only when the source
                                // is 1 bit deep, so black-and-white images stay bilevel.
                                imageFile.SaveTiff(memoryStream, imageFile.ColorDepth == 1);
                                evrsImage.LoadFromMemoryStream(memoryStream, horizontalResolution, verticalResolution);
                            }
                        }
                        else
                        {
                            var bitmap = imageFile.ToBitmap();

                            // In case of 1 bpp images we should invert it.
                            if (info.ColorDepth == 1)
                            {
                                // Inverting is applied only on the bitmap fallback path for 1-bit
                                // sources, before attaching to eVRS. The TIFF path instead passes
                                // the 1-bit flag to SaveTiff.
                                InvertImage(ref bitmap);
                            }

                            // eVRS works on the bitmap without owning it, so it must be detached
                            // in the finally below before the EVRSImage is disposed.
                            evrsImage.AttachToBitmap(bitmap);
                            mustDetach = true;
                            attachedBitmap = bitmap;
                        }
                    }
                }

                try
                {
                    enhancePageDelegate(evrsImage);
                }
                finally
                {
                    // The detach runs even when the enhancement delegate throws, so the bitmap is
                    // never left attached when the using block disposes evrsImage.
                    if (mustDetach)
                    {
                        evrsImage.DetachFromBitmap();
                        attachedBitmap?.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Load an eVRSImage object from a file.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="evrsImage"> The evrs image. </param>
        /// <param name="horizontalResolution"> Horizontal resolution. </param>
        /// <param name="verticalResolution"> Vertical resolution. </param>
        /// <param name="invalidDpi"> Return true if eVRS indicates DPI is invalid. </param>
        /// <returns> True if image is loaded from file, False otherwise. </returns>
        private bool LoadEvrsImageFromFile(string filePath, EVRSImage evrsImage, int horizontalResolution, int verticalResolution, ref bool invalidDpi)
        {
            _logger.LogInfo("Attempt to open image with EVRS from file");
            try
            {
                using (new PerformanceExecutor("Creating eVRS image object from file"))
                {
                    evrsImage.LoadFromFile(filePath, horizontalResolution, verticalResolution);
                    // invalidDpi is only assigned after a successful load. After a failed load it
                    // keeps the caller's false, and the caller relies on loadImageSuccess instead.
                    invalidDpi = evrsImage.BitDepth == (uint)PixelType.PixelTypeInvalid;
                }
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Failed to open image with EVRS from file. Error: {0}", ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Invert image.
        /// </summary>
        /// <param name="bitmap"> The bitmap. </param>
        private static unsafe void InvertImage(ref Bitmap bitmap)
        {
            // The bitmap is locked as 32bpp ARGB whatever its stored format, so each pixel is 4
            // bytes in B, G, R, A order. Only the first three bytes are flipped, which leaves
            // alpha untouched.
            var bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            var offset = bitmapData.Stride;
            var scan0 = bitmapData.Scan0;
            var imageBeginning = unchecked((byte*)(void*)scan0);
            // nOffset is the padding at the end of each scan line. For a 32bpp lock, stride equals
            // width×4, so a 100-pixel-wide image has a 400-byte stride and an offset of 0. The
            // step is kept so the pointer stays on row starts if the stride is larger.
            int nOffset = offset - bitmap.Width * 4;
            int nWidth = bitmap.Width;
            for (int j = 0; j < bitmap.Height; j++)
            {
                for (int i = 0; i < nWidth; i++)
                {
                    *imageBeginning = (byte)(255 - *imageBeginning);
                    imageBeginning[1] = (byte)(255 - imageBeginning[1]);
                    imageBeginning[2] = (byte)(255 - imageBeginning[2]);
                    imageBeginning += 4;
                }

                imageBeginning += nOffset;
            }

            bitmap.UnlockBits(bitmapData);
        }

        /// <summary>
        /// Converts data stream to PDF.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="dataType"> Type of source data. </param>
        /// <param name="pageSize">Size of the page</param>
        /// <returns> Stream with PDF. </returns>
        /// <exception cref="ProcessingServiceException"> Processing service exception </exception>
        private Stream ConvertDataStream(string filePath, ProcessingDataType dataType, string pageSize)
        {
            // Maximum has no entry in any size table, so it is mapped to ISO A3 before conversion.
            // Without this, Words and XPS output would fall back to A4, and Cells and Slides would
            // keep or default the document's own size.
            if (pageSize == CapturePaperSize.Maximum.ToString())
            {
                pageSize = CapturePaperSize.IsoA3.ToString();
            }

            using (_logger.StartNewActivity("Convert data stream."))
            {
                if (!DataConverters.ContainsKey(dataType))
                {
                    if (dataType == ProcessingDataType.XImage)
                    {
                        throw new InvalidDataTypeException(ProcServResources.ImageProcessing_ConvertDataStream_Image_type_data_not_valid_for_document_conversion);
                    }

                    throw new ProcessingServiceException(ProcServResources.ImageProcessing_ConvertDataStream_Unknown_mime_type);
                }

                // Each converter receives the path and the already-normalized size, and returns a
                // stream that the caller must dispose.
                return DataConverters[dataType](filePath, pageSize);
            }
        }

        /// <summary>
        /// Converts Html / Mht document to PDF.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="paperSize"> Give the requested paper size </param>
        /// <returns> PDF-converted stream. </returns>
        /// <exception cref="ProcessingServiceException"> Processing service exception </exception>
        private Stream ConvertHtmlData(string filePath, string paperSize)
        {
            using (_logger.StartNewActivity("Convert HTML data stream."))
            {
                try
                {
                    // Invalid-data errors pass through unchanged so callers can tell bad input
                    // from conversion failures; everything else is wrapped with a format-specific
                    // message. The same pattern is used in every converter below.
                    return ConvertWithAsposeLibrary(filePath, Aspose.Words.LoadFormat.Html, paperSize);
                }
                catch (InvalidDataTypeException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new ProcessingServiceException(ProcServResources.ImageProcessing_ConvertHtmlData_Failed_to_convert_HTML_stream_, ex);
                }
            }
        }

        /// <summary>
        /// Converts  document to PDF.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="paperSize"> Give the requested paper size </param>
        /// <returns> PDF-converted stream. </returns>
        /// <exception cref="ProcessingServiceException"> Processing service exception </exception>
        private Stream ConvertMhtmlData(string filePath, string paperSize)
        {
            using (_logger.StartNewActivity("Convert MHTML data stream."))
            {
                try
                {
                    return ConvertWithAsposeLibrary(filePath, Aspose.Words.LoadFormat.Mhtml, paperSize);
                }
                catch (InvalidDataTypeException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new ProcessingServiceException(ProcServResources.ImageProcessing_ConvertMhtmlData_Failed_to_convert_MHTML_stream_, ex);
                }
            }
        }

        /// <summary>
        /// Converts excel document to PDF.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="paperSize"> Give the requested paper size </param>
        /// <returns> PDF-converted stream. </returns>
        /// <exception cref="ProcessingServiceException"> Processing service exception </exception>
        private Stream ConvertExcelData(string filePath, string paperSize)
        {
            using (_logger.StartNewActivity("Convert excel data stream."))
            {
                try
                {
                    return ConvertWithAsposeCellsLibrary(filePath, paperSize, Aspose.Cells.LoadFormat.Auto);
                }
                catch (InvalidDataTypeException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new ProcessingServiceException(ProcServResources.ImageProcessing_ConvertExcelData_Failed_to_convert_excel_stream_, ex);
                }
            }
        }

        /// <summary>
        /// Converts CSV document to PDF.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="paperSize"> Give the requested paper size </param>
        /// <returns> PDF-converted stream. </returns>
        /// <exception cref="ProcessingServiceException"> Processing service exception </exception>
        private Stream ConvertCsvData(string filePath, string paperSize)
        {
            using (_logger.StartNewActivity("Convert CSV data stream."))
            {
                try
                {
                    return ConvertWithAsposeCellsLibrary(filePath, paperSize, Aspose.Cells.LoadFormat.Csv);
                }
                catch (InvalidDataTypeException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new ProcessingServiceException(ProcServResources.ImageProcessing_ConvertCsvData_Failed_to_convert_CSV_stream_, ex);
                }
            }
        }

        /// <summary>
        /// Converts Doc document to PDF.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="paperSize"> Give the requested paper size </param>
        /// <returns> PDF-converted stream. </returns>
        /// <exception cref="ProcessingServiceException"> Processing service exception </exception>
        private Stream ConvertDocData(string filePath, string paperSize)
        {
            using (_logger.StartNewActivity("Convert doc data stream."))
            {
                try
                {
                    return ConvertWithAsposeLibrary(filePath, Aspose.Words.LoadFormat.Doc, paperSize);
                }
                catch (InvalidDataTypeException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new ProcessingServiceException(ProcServResources.ImageProcessing_ConvertDocData_Failed_to_convert_doc_stream_, ex);
                }
            }
        }

        /// <summary>
        /// Converts Docx document to PDF.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="paperSize"> Give the requested paper size </param>
        /// <returns> PDF-converted stream. </returns>
        /// <exception cref="ProcessingServiceException"> Processing service exception </exception>
        private Stream ConvertDocxData(string filePath, string paperSize)
        {
            using (_logger.StartNewActivity("Convert DOCX data stream."))
            {
                try
                {
                    return ConvertWithAsposeLibrary(filePath, Aspose.Words.LoadFormat.Docx, paperSize);
                }
                catch (InvalidDataTypeException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new ProcessingServiceException(ProcServResources.ImageProcessing_ConvertDocxData_Failed_to_convert_DOCX_stream_, ex);
                }
            }
        }

        /// <summary>
        /// Converts Docm document to PDF.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="paperSize"> Give the requested paper size </param>
        /// <returns> PDF-converted stream. </returns>
        /// <exception cref="ProcessingServiceException"> Processing service exception </exception>
        private Stream ConvertDocmData(string filePath, string paperSize)
        {
            using (_logger.StartNewActivity("Convert DOCM data stream."))
            {
                try
                {
                    return ConvertWithAsposeLibrary(filePath, Aspose.Words.LoadFormat.Docm, paperSize);
                }
                catch (InvalidDataTypeException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new ProcessingServiceException(ProcServResources.ImageProcessing_ConvertDocmData_Failed_to_convert_DOCM_stream_, ex);
                }
            }
        }

        /// <summary>
        /// Converts RTF document to PDF.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="paperSize"> Give the requested paper size </param>
        /// <returns> PDF-converted stream. </returns>
        /// <exception cref="ProcessingServiceException"> Processing service exception </exception>
        private Stream ConvertRtfData(string filePath, string paperSize)
        {
            using (_logger.StartNewActivity("Convert RTF data stream."))
            {
                try
                {
                    return ConvertWithAsposeLibrary(filePath, Aspose.Words.LoadFormat.Rtf, paperSize);
                }
                catch (InvalidDataTypeException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new ProcessingServiceException(ProcServResources.ImageProcessing_ConvertRtfData_Failed_to_convert_RTF_stream_, ex);
                }
            }
        }

        /// <summary>
        /// Converts plain text document to PDF.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="paperSize"> Give the requested paper size </param>
        /// <returns> PDF-converted stream. </returns>
        /// <exception cref="ProcessingServiceException"> Processing service exception </exception>
        private Stream ConvertPlainTextData(string filePath, string paperSize)
        {
            using (_logger.StartNewActivity("Convert plain text data stream."))
            {
                try
                {
                    return ConvertWithAsposeLibrary(filePath, Aspose.Words.LoadFormat.Text, paperSize);
                }
                catch (InvalidDataTypeException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new ProcessingServiceException(ProcServResources.ImageProcessing_ConvertPlainTextData_Failed_to_convert_text_stream_, ex);
                }
            }
        }

        /// <summary>
        /// Converts XPS document to PDF.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="paperSize"> Give the requested paper size </param>
        /// <returns> PDF-converted stream. </returns>
        /// <exception cref="ProcessingServiceException"> Processing service exception </exception>
        private Stream ConvertXpsData(string filePath, string paperSize)
        {
            using (_logger.StartNewActivity("Convert XPS data stream."))
            {
                try
                {
                    return ConvertWithAsposePdf(filePath, paperSize);
                }
                catch (InvalidDataTypeException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new ProcessingServiceException(ProcServResources.ImageProcessing_ConvertXpsData_Failed_to_convert_XPS_stream_, ex);
                }
            }
        }

        /// <summary>
        /// Converts powerpoint document to PDF.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="paperSize"> Give the requested paper size </param>
        /// <returns> PDF-converted stream. </returns>
        /// <exception cref="ProcessingServiceException"> Processing service exception </exception>
        private Stream ConvertPowerpointData(string filePath, string paperSize)
        {
            using (_logger.StartNewActivity("Convert PowerPoint data stream."))
            {
                try
                {
                    return ConvertWithAsposeSlidesLibrary(filePath, paperSize, Aspose.Slides.LoadFormat.Auto);
                }
                catch (InvalidDataTypeException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new ProcessingServiceException(ProcServResources.ImageProcessing_ConvertPowerpointData_Failed_to_convert_PowerPoint_stream_, ex);
                }
            }
        }

        /// <summary>
        /// PDF is used without Converting ->  OpenFileStream
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="paperSize">Size of the paper.</param>
        /// <returns> Opens a new FileStream of the file in a safe manner. </returns>
        private Stream OpenFileStream(string filePath, string paperSize)
        {
            using (_logger.StartNewActivity("Open pdf data stream."))
            {
                // PDF and XImage sources are returned unconverted, so the requested paper size has
                // no effect on them.
                return new FileStream(filePath, FileMode.Open, FileAccess.Read);
            }
        }

        #endregion

        #region Image and document processing

        /// <summary>
        /// Enhances single page.
        /// </summary>
        /// <returns> Page information. </returns>
        private EnhancementResult EnhanceSingleImage(
            string filePath,
            IEnhancementProfile vrsProfile,
            bool detectPatchcode,
            IEnumerable<BarcodeType> barcodeTypes,
            bool validateBarcodeChecksum,
            bool saveImage,
            int horizontalResolution,
            int verticalResolution)
        {
            using (_logger.StartNewActivity("Enhance single image."))
            {
                var processedPages = new List<PageInfo>();

                LoadSingleImage(
                    filePath,
                    evrsIimage =>
                    {
                        using (_logger.StartNewActivity("Enhance single image delegate."))
                        {
                            var pageInfo = EnhancePage(
                                evrsIimage,
                                vrsProfile,
                                saveImage,
                                detectPatchcode,
                                barcodeTypes,
                                validateBarcodeChecksum);
                            _logger.LogInfo("Page enhancement result: {0}", pageInfo.ToString());
                            processedPages.Add(pageInfo);
                        }
                    },
                    horizontalResolution,
                    verticalResolution);

                return new EnhancementResult { Pages = processedPages.ToArray() };
            }
        }

        /// <summary>
        /// Enhances multipage document.
        /// </summary>
        /// <returns> Document enhancement result data in form of result info. </returns>
        private EnhancementResult EnhanceMultipageDocument(
            Stream image,
            bool splitImage,
            IEnhancementProfile vrsProfile,
            bool detectPatchcode,
            IEnumerable<BarcodeType> barcodeTypes,
            bool validateBarcodeChecksum,
            PdfTextExtractionMode pdfTextExtractionMode,
            string pdfTextWordSeparationChars,
            long pdfTextExtractionMaxNumberOfPages,
            List<string> passwords)
        {
            using (_logger.StartNewActivity("Enhance multi-page document. Split image is {0}required", splitImage ? string.Empty : "NOT "))
            {
                var processedPages = new List<PageInfo>();

                try
                {
                    EnhancePdfDocument(
                        image,
                        vrsProfile.ImageBitDepth,
                        vrsProfile.Dpi,
                        pdfTextExtractionMode,
                        pdfTextWordSeparationChars,
                        pdfTextExtractionMaxNumberOfPages,
                        passwords,
                        (evrsImage, textLines) =>
                        {
                            using (_logger.StartNewActivity("Enhance multiple images delegate."))
                            {
                                // Get initial image information
                                var initialWidth = evrsImage.Width;
                                var initialHeight = evrsImage.Height;
                                var initialHResolution = evrsImage.HorizontalResolution;
                                var initialVResolution = evrsImage.VerticalResolution;

                                _logger.LogInfo(
                                    "Initial image info: Width = {0}, Height = {1}, Horizontal Resolution = {2}, Vertical Resolution = {3}",
                                    initialWidth,
                                    initialHeight,
                                    initialHResolution,
                                    initialVResolution);

                                var pageInfo = EnhancePage(
                                    evrsImage,
                                    vrsProfile,
                                    splitImage,
                                    detectPatchcode,
                                    barcodeTypes,
                                    validateBarcodeChecksum);

                                // Get result image information
                                var resultWidth = pageInfo.Width;
                                var resultHeight = pageInfo.Height;
                                var resultHResolution = pageInfo.HorizontalResolution;
                                var resultVResolution = pageInfo.VerticalResolution;

                                _logger.LogInfo(
                                    "Result image info: Width = {0}, Height = {1}, Horizontal Resolution = {2}, Vertical Resolution = {3}",
                                    resultWidth,
                                    resultHeight,
                                    resultHResolution,
                                    resultVResolution);

                                // Determine if the image dimensions have changed and store the data accordingly
                                bool dimensionsChanged = (resultWidth != initialWidth) ||
                                                         (resultHeight != initialHeight) ||
                                                         (resultHResolution != initialHResolution) ||
                                                         (resultVResolution != initialVResolution);

                                _logger.LogInfo(
                                    "Dimensions of the image have{0}been changed during enhancement.",
                                    dimensionsChanged ? " " : " not ");

                                // Check if the image is a quadrant
                                bool isQuadrant = (resultWidth == initialWidth &&
                                    resultHeight == initialHeight &&
                                    initialWidth == initialHeight);

                                // Square pages are treated like changed pages, because a 90°
                                // rotation of a square image leaves width and height as they were.
                                // The size check alone cannot prove the content stayed in place.
                                _logger.LogInfo("Image is{0}quadrant", isQuadrant ? " " : " not ");

                                // We only want to save these words if the dimensions have not changed and if
                                // the image is not a quadrant
                                pageInfo.PdfTextLines = (dimensionsChanged || isQuadrant) ? new TextLine[0] : textLines.ToArray();
                                // Text lines extracted from the PDF are only kept when the page
                                // came back with the same width, height and both resolutions, and
                                // the page is not square. If geometry changed, the line positions
                                // no longer match the pixels. For example, 2550×3300 at 300 dpi
                                // returned unchanged keeps its lines. A 1000×1000 page returned
                                // unchanged gets an empty array, as does any page whose size or
                                // dpi moved.
                                _logger.LogInfo(
                                    "PDF text lines were{0}set.",
                                    ((dimensionsChanged || isQuadrant) ? " not " : " "));

                                processedPages.Add(pageInfo);
                            }
                        });

                    return new EnhancementResult { Pages = processedPages.ToArray() };
                }
                catch (Exception ex)
                {
                    // Pages enhanced before the failure may already have written image files. They
                    // are removed so that a failed request leaves no partial output, and then the
                    // original exception is rethrown.
                    _logger.LogInfo("Caught exception in multi-page; deleting any created temp files. {0}", ex.Message);
                    foreach (var enhancedPage in processedPages)
                    {
                        // For pages that were not saved, FilePath is an empty string; this loop
                        // still passes those to RemoveFile.
                        Utilities.RemoveFile(enhancedPage.FilePath);
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Enhance PDF document with enhancementPageDelegate
        /// </summary>
        /// <param name="image"> The image. </param>
        /// <param name="bitsDepth"> The bits depth. </param>
        /// <param name="resolution"> The resolution </param>
        /// <param name="pdfTextExtractionMode"> The pdf text extraction mode. </param>
        /// <param name="pdfTextWordSeparationChars"> The pdf Text word separation characters. </param>
        /// <param name="pdfTextExtractionMaxNumberOfPages"> The maximum number of pages where text extraction is performed </param>
        /// <param name="passwords"> The Passwords that Aspose.PDF should try to use to decrypt the document. </param>
        /// <param name="enhancePageDelegate"> The enhance single image delegate. </param>
        private void EnhancePdfDocument(
            Stream image,
            PixelType bitsDepth,
            int resolution,
            PdfTextExtractionMode pdfTextExtractionMode,
            string pdfTextWordSeparationChars,
            long pdfTextExtractionMaxNumberOfPages,
            List<string> passwords,
            Action<EVRSImage, IEnumerable<TextLine>> enhancePageDelegate)
        {
            using (_logger.StartNewActivity("Enhance PDF document."))
            {
                _imageProcessor.EnhancePdfDocument(
                    image,
                    ImageBitDepthToColorFormat(bitsDepth),
                    resolution,
                    pdfTextExtractionMode,
                    pdfTextWordSeparationChars,
                    pdfTextExtractionMaxNumberOfPages,
                    passwords,
                    enhancePageDelegate);
            }
        }

        /// <summary>
        /// Enhances page.
        /// </summary>
        /// <param name="evrsImage">The evrs image.</param>
        /// <param name="enhancementProfile">The enhancement profile.</param>
        /// <param name="saveProcessedFile">The save processed file.</param>
        /// <param name="detectPatchcode">The detect patchcode.</param>
        /// <param name="barcodeTypes">The barcode types.</param>
        /// <param name="validateBarcodeChecksum">The validate barcode checksum.</param>
        /// <returns> Page information. </returns>
        private PageInfo EnhancePage(
            EVRSImage evrsImage,
            IEnhancementProfile enhancementProfile,
            bool saveProcessedFile,
            bool detectPatchcode,
            IEnumerable<BarcodeType> barcodeTypes,
            bool validateBarcodeChecksum)
        {
            using (_logger.StartNewActivity("Enhance single page."))
            {
                var fileName = CreateImageFileName();
                BarcodeResult barcodeResult = null;

                // Timing covers enhancement and the optional save. The watch stops before barcode
                // work, which is timed separately in TimeInBarcodeDetection.
                Stopwatch sw = Stopwatch.StartNew();

                // Enhance
                using (ProcessingResult result = _imageProcessor.EnhanceImage(evrsImage, enhancementProfile))
                {
                    _logger.LogInfo("Processing result: {0}", result.eVRSRawResult);

                    // Save processed image
                    Galtarix.CEBPM.ProcessingService.Interfaces.ImageInfo resultImageInfo;
                    // When the image is not saved, size and resolution are read straight from the
                    // processed eVRS image, so callers get the same fields either way.
                    if (saveProcessedFile)
                    {
                        using (new PerformanceExecutor("ReSave image"))
                        {
                            _logger.LogInfo("Save image to {0}", fileName);
                            resultImageInfo = _imageProcessor.SaveImageFile(result.ProcessedImage, fileName, enhancementProfile);
                        }
                    }
                    else
                    {
                        resultImageInfo = new Galtarix.CEBPM.ProcessingService.Interfaces.ImageInfo
                        {
                            HorizontalResolution = result.ProcessedImage.HorizontalResolution,
                            VerticalResolution = result.ProcessedImage.VerticalResolution,
                            Width = result.ProcessedImage.Width,
                            Height = result.ProcessedImage.Height
                        };
                    }

                    _logger.LogInfo("Processed image information: {0}", resultImageInfo.ToString());
                    sw.Stop();

                    // Barcode detection
                    var barcodeTypeList = barcodeTypes.ToList();
                    // Barcodes and patch codes are read from the processed image, not the source,
                    // so they reflect any deskew, rotation or cleanup eVRS applied.
                    if (detectPatchcode || barcodeTypeList.Count > 0)
                    {
                        _logger.LogInfo("Required barcode detection.");

                        // An ImageFile copy is built only when barcode types are requested;
                        // patch-code-only detection passes null because the ImageFile is not
                        // touched in that case.
                        if (barcodeTypeList.Count > 0)
                        {
                            using (var imageFile = ImageProcessor.ImageFileFromEvrsImage(result.ProcessedImage))
                            {
                                barcodeResult = DetectBarcodes(result.ProcessedImage, imageFile, detectPatchcode, barcodeTypeList, validateBarcodeChecksum);
                            }
                        }
                        else
                        {
                            barcodeResult = DetectBarcodes(result.ProcessedImage, null, detectPatchcode, barcodeTypeList, validateBarcodeChecksum);
                        }
                    }
                    else
                    {
                        _logger.LogInfo("Barcode detection is not required.");
                    }

                    // Return page information.
                    return new PageInfo
                    {
                        FilePath = saveProcessedFile ? fileName : string.Empty,
                        Barcodes = barcodeResult?.Barcodes,
                        Patchcodes = barcodeResult?.Patchcodes,
                        TimeInBarcodeDetection = barcodeResult == null ? TimeSpan.Zero : barcodeResult.TimeInBarcodeDetection,
                        TimeInEnhancement = sw.Elapsed,
                        IsBlankPage = result.eVRSRawResult.Contains(PageIsBlank),
                        Height = resultImageInfo.Height,
                        Width = resultImageInfo.Width,
                        HorizontalResolution = resultImageInfo.HorizontalResolution,
                        VerticalResolution = resultImageInfo.VerticalResolution,
                        AutoRotated = result.AutoRotated,
                        RotationAngle = result.RotationAngle,
                        EvrsMetaData = result.eVRSRawResult
                    };
                }
            }
        }

        /// <summary>
        /// Creates new file path for saving image.
        /// </summary>
        /// <returns> New file path. </returns>
        private string CreateImageFileName()
        {
            // File names are a fresh GUID with no extension, placed under the result folder given
            // to the constructor.
            return Path.Combine(_imagePath, Guid.NewGuid().ToString());
        }

        #endregion

        #region Barcode detection

        /// <summary>
        /// Detect patchcodes.
        /// </summary>
        /// <param name="image"> The image. </param>
        /// <param name="detectPatchcode"> The detect patchcode. </param>
        /// <returns> Detected patchcodes list. </returns>
        /// <exception cref="ProcessingServiceException"> Processing service exception </exception>
        private List<PatchcodeInfo> DetectPatchcodes(EVRSImage image, bool detectPatchcode)
        {
            using (_logger.StartNewActivity("Detect patch codes."))
            {
                // The result stays null when patch detection is off, which the caller turns into a
                // null Patchcodes array.
                List<PatchcodeInfo> patchCodes = null;

                if (detectPatchcode)
                {
                    _logger.LogInfo("Detecting patch codes required.");

                    try
                    {
                        patchCodes = _imageProcessor.ExtractPatchcodes(image).PatchCodeResults;
                        _logger.LogInfo("Detected patch code count: {0}", patchCodes.Count);
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError("Failed to detect patch codes. Error: {0}", ex);
                        throw;
                    }
                }
                else
                {
                    _logger.LogInfo("Detecting patch codes is not required.");
                }

                return patchCodes;
            }
        }

        /// <summary>
        /// Detect barcodes.
        /// </summary>
        /// <param name="bitmap"> The image. </param>
        /// <param name="barcodeTypes"> The barcode types. </param>
        /// <param name="validateBarcodeChecksum"> The validate barcode checksum. </param>
        /// <returns> Detected barcodes list. </returns>
        private List<BarcodeInfo> DetectBarcodes(Bitmap bitmap, List<BarcodeType> barcodeTypes, bool validateBarcodeChecksum)
        {
            using (_logger.StartNewActivity("Detect bar codes list."))
            {
                List<BarcodeInfo> barcodes = null;

                // A null or empty list returns null without calling the extractor.
                if (barcodeTypes != null && barcodeTypes.Count > 0)
                {
                    _logger.LogInfo("Detect bar codes of the following types: {0}", string.Join(",", barcodeTypes));

                    // Collect bar codes detection configuration
                    var barcodeDetectionConfig = new DecoderSettings { ValidateChecksum = validateBarcodeChecksum };
                    // Every requested symbology is enabled on one settings object, so a single
                    // extraction pass looks for all of them.
                    barcodeTypes.ForEach(t => barcodeDetectionConfig.EnableBarcodeType(t));

                    try
                    {
                        // Detect bar codes
                        var barcodeList = _imageProcessor.ExtractBarcodes(bitmap, barcodeDetectionConfig);
                        if (barcodeList != null)
                        {
                            barcodes = barcodeList.ToList();
                        }

                        _logger.LogInfo("Detected bar codes count: {0}", barcodes == null ? 0 : barcodes.Count);
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError("Failed to detect bar codes. Error: {0}", ex);
                        throw;
                    }
                }
                else
                {
                    _logger.LogInfo("Detect bar codes is not required.");
                }

                return barcodes;
            }
        }

        /// <summary>
        /// Convert to grayscale bitmap.
        /// </summary>
        /// <param name="imageFile"> The image file. </param>
        /// <returns> The to grayscale bitmap. </returns>
        private static Bitmap ToGrayScaleBitmap(ImageFile imageFile)
        {
            Bitmap bitmap;

            // Anything that is not 8 bits per pixel is converted to grayscale first. An 8-bit
            // image is assumed to be grayscale already and is used as is.
            if (imageFile.ColorDepth != 8)
            {
                using (var grayscale = imageFile.ToGrayscale())
                {
                    bitmap = grayscale.ToBitmap();
                }
            }
            else
            {
                bitmap = imageFile.ToBitmap();
            }

            return bitmap;
        }

        /// <summary>
        /// Detects barcodes and patchcodes with eVrs engine.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="imageFile">The image file.</param>
        /// <param name="detectPatchcode">The detect patchcode.</param>
        /// <param name="barcodeTypes">The barcode types.</param>
        /// <param name="validateBarcodeChecksum">The validate barcode checksum.</param>
        /// <returns> Barcode detection result. </returns>
        /// <exception cref="ProcessingServiceException"> Processing service exception </exception>
        private BarcodeResult DetectBarcodes(EVRSImage image, ImageFile imageFile, bool detectPatchcode, IEnumerable<BarcodeType> barcodeTypes, bool validateBarcodeChecksum)
        {
            using (_logger.StartNewActivity("Detect barcodes."))
            {
                BarcodeResult result;

                var barcodeDetTime = TimeSpan.Zero;
                var barcodeTypeList = barcodeTypes == null ? null : barcodeTypes.ToList();
                // A null or empty type list skips bitmap conversion entirely, leaving Barcodes
                // null in the result.
                if (barcodeTypeList != null && barcodeTypeList.Any())
                {
                    using (var bitmap = ToGrayScaleBitmap(imageFile))
                    {
                        var sw = Stopwatch.StartNew();
                        var barcodeList = DetectBarcodes(bitmap, barcodeTypeList, validateBarcodeChecksum);
                        // Barcodes stays null, not empty, when the extractor returns null.
                        result = new BarcodeResult { Barcodes = barcodeList?.ToArray() };
                        sw.Stop();
                        barcodeDetTime = sw.Elapsed;
                    }
                }
                else
                {
                    _logger.LogInfo("The list of barcodes to detect is empty. Nothing to detect.");
                    result = new BarcodeResult();
                }

                var sw2 = Stopwatch.StartNew();
                var patchcodeList = DetectPatchcodes(image, detectPatchcode);
                result.Patchcodes = patchcodeList?.ToArray();
                sw2.Stop();
                // Patch-code time is added only when patch detection was requested. Otherwise the
                // total is the barcode time alone, or zero when neither ran.
                var barcodePatchDetAdditionalTime = detectPatchcode ? sw2.Elapsed : TimeSpan.Zero;

                result.TimeInBarcodeDetection = barcodeDetTime + barcodePatchDetAdditionalTime;

                return result;
            }
        }
        #endregion
        #region Paper size

        /// <summary>
        /// Values are using only as names.
        /// </summary>
        private enum CapturePaperSize
        {
            /// <summary>
            /// ISO A4 (210mm × 297mm)
            /// </summary>
            MM210X297 = 0,

            /// <summary>
            /// JIS B5 (182mm × 257mm)
            /// </summary>
            Jisb5 = 1,

            /// <summary>
            /// Inches (8.5in × 11in)
            /// </summary>
            Inches85X11 = 2,

            /// <summary>
            /// Inches (8.5in × 14in)
            /// </summary>
            Inches85X14 = 3,

            /// <summary>
            /// ISO A5 (148mm × 210mm)
            /// </summary>
            MM148X210 = 4,

            /// <summary>
            /// ISO B4 (250mm × 353mm)
            /// </summary>
            IsoB4 = 5,

            /// <summary>
            /// ISO B6 (125mm × 176mm)
            /// </summary>
            IsoB6 = 6,

            /// <summary>
            /// Inches (11in × 17in)
            /// </summary>
            Inches11X17 = 7,

            /// <summary>
            /// Inches (7.25in × 10.5in)
            /// </summary>
            Inches105X725 = 8,

            /// <summary>
            /// ISO A3 (297mm × 420mm)
            /// </summary>
            IsoA3 = 9,

            /// <summary>
            /// ISO B3 353mm × 500mm
            /// </summary>
            IsoB3 = 10,

            /// <summary>
            /// ISO A6 105mm × 148mm
            /// </summary>
            IsoA6 = 11,

            /// <summary>
            /// ISO C4 229 mm × 324 mm
            /// </summary>
            IsoC4 = 12,

            /// <summary>
            /// ISO C5 162 mm × 229 mm
            /// </summary>
            IsoC5 = 13,

            /// <summary>
            /// ISO C6 114 mm × 162 mm
            /// </summary>
            IsoC6 = 14,

            /// <summary>
            /// Approximate wallet card size (3.543in × 2.165in)
            /// </summary>
            BusinessCard = 15,

            /// <summary>
            /// Maximum size, converted to ISO A3.
            /// </summary>
            Maximum = 16,

            /// <summary>
            /// Inches (5.5in × 8.5in).
            /// </summary>
            HalfLetter = 17,

            /// <summary>
            /// ISO B5 176mm, 250mm.
            /// </summary>
            IsoB5 = 18,

            /// <summary>
            /// Jis B3
            /// </summary>
            Jisb3 = 19,

            /// <summary>
            /// Jis B4 364mm, 257mm
            /// </summary>
            Jisb4 = 20,

            /// <summary>
            /// JIS B6 128mm, 182mm.
            /// </summary>
            Jisb6 = 21,

            /// <summary>
            /// ISO C3 324 mm × 458 mm
            /// </summary>
            IsoC3 = 22,
        }

        #endregion
    }
}
