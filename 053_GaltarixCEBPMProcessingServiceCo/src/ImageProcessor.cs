/*
 * Wraps the eVRS imaging engine, the barcode decoder and the PDF library behind IImageProcessor,
 * and runs each public call inside a named logging activity. Single images arrive as EVRSImage
 * objects for patch-code reading or enhancement. SaveImageFile converts an image to an ImageFile,
 * resamples it and changes its bit depth as the profile says, then writes it as a TIFF. PDF input
 * is checked for a %PDF marker, opened with a password fallback and drawn page by page, and each
 * drawn page goes with its text lines to a caller delegate. The constructor initializes eVRS
 * before any of these calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.BarcodeDetection;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Imaging;
using Galtarix.CEBPM.eVRSWrapper;
using Galtarix.CEBPM.PdfSupport;
using Galtarix.CEBPM.ProcessingService.Interfaces;
using ImageInfo = Galtarix.CEBPM.ProcessingService.Interfaces.ImageInfo;
using TiffCompression = Galtarix.CEBPM.ProcessingService.Interfaces.TiffCompression;

namespace Galtarix.CEBPM.ProcessingService.Core
{
    /// <summary>
    /// The image processor.
    /// </summary>
    public class ImageProcessor : IImageProcessor
    {
        /// <summary>
        /// Tolerance in DPI when the image resolution is compared with the profile's. A 199.95 DPI
        /// image against a 200 DPI profile differs by 0.05, so it is saved without resampling.
        /// </summary>
        private const double Epsilon = 0.1;

        private readonly OldLogger _logger = OldLogger.GetAssemblyLogger<ImageProcessor>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageProcessor"/> class.
        /// </summary>
        public ImageProcessor()
        {
            // Runs the eVRS initialization each time a processor is built, so the engine is ready
            // before EnhanceImage, ExtractPatchcodes or any PDF page reaches it.
            eVRSWrapper.eVRS.Initialize();
        }

        /// <summary>
        /// Computes the given image's barcodes.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="settings">The settings.</param>
        /// <returns>The bar codes on the image.</returns>
        public IEnumerable<BarcodeInfo> ExtractBarcodes(Bitmap image, DecoderSettings settings)
        {
            using (_logger.StartNewActivity("Extract bar codes."))
            {
                // Decoding is done by the barcode library; the activity scope only brackets the
                // call for logging.
                return Decoder.Decode(image, settings);
            }
        }

        /// <summary>
        /// Processes image for patch codes.
        /// </summary>
        /// <param name="image">The image file.</param>
        /// <returns>Result of the process.</returns>
        public PatchcodeProcessingResult ExtractPatchcodes(EVRSImage image)
        {
            using (_logger.StartNewActivity("Extract patch codes."))
            {
                // Every call passes false unchanged to the eVRS patch-code routine.
                return eVRSWrapper.eVRS.ProcessImageForPatchcode(image, false);
            }
        }

        /// <summary>
        /// Enhances an image.
        /// </summary>
        /// <param name="image">The image file.</param>
        /// <param name="profile">The enhancement profile.</param>
        /// <returns>Result of the process.</returns>
        public ProcessingResult EnhanceImage(EVRSImage image, IEnhancementProfile profile)
        {
            using (_logger.StartNewActivity("Enhance image."))
            {
                using (new PerformanceExecutor("eVRS processing"))
                {
                    // True when either axis is at or below 96 DPI: 300x96 gives true and 300x300
                    // gives false. This flag and the image bit depth shape the eVRS configuration
                    // built from the profile.
                    bool autoQualitySet = (image.HorizontalResolution <= 96 || !(image.VerticalResolution > 96));
                    return eVRSWrapper.eVRS.ProcessImage(image, profile.ToEVRSConfiguration(image.BitDepth, autoQualitySet));
                }
            }
        }
        /// <summary>
        /// Enhances a pdf document.
        /// </summary>
        /// <param name="image">The file stream of the pdf</param>
        /// <param name="resolution">The resolution to convert to</param>
        /// <param name="pdfTextExtractionMode">defines PDF text processing mode</param>
        /// <param name="pdfTextWordSeparationChars">defines separation chars for words in PDF text layer</param>
        /// <param name="pdfTextExtractionMaxNumberOfPages">defines maximum number of pages in PDF text layer extraction</param>
        /// <param name="passwords">Password candidates for opening of encrypted PDF document.</param>
        public void EnhancePdfDocument(Stream image, ColorFormat colorFormat, int resolution, PdfTextExtractionMode pdfTextExtractionMode, string pdfTextWordSeparationChars, long pdfTextExtractionMaxNumberOfPages, List<string> passwords, Action<EVRSImage, IEnumerable<TextLine>> enhancePageDelegate)
        {
            using (_logger.StartNewActivity("Enhance PDF document."))
            {
                // All the work is in EnhancePdfDocumentFile; this wrapper only adds the logging
                // activity around it.
                EnhancePdfDocumentFile(image, colorFormat, resolution, pdfTextExtractionMode, pdfTextWordSeparationChars, pdfTextExtractionMaxNumberOfPages, passwords, enhancePageDelegate);
            }
        }

        /// <summary>
        /// Saves an image to a file.
        /// </summary>
        /// <param name="image">The image file.</param>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="profile">The enhancement profile.</param>
        /// <returns>Image information for saved image.</returns>
        public ImageInfo SaveImageFile(EVRSImage image, string fileName, IEnhancementProfile profile)
        {
            using (_logger.StartNewActivity("Save image file \"{0}\".", fileName))
            {
                // Creates the target folder when the path names one that is missing. A bare file
                // name gives an empty directory, and the file is then written relative to the
                // working directory.
                var directory = Path.GetDirectoryName(fileName);
                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                // Each intermediate ImageFile from the conversion chain is recorded here, so the
                // finally block disposes all of them and not only the last one.
                var disposableImages = new List<ImageFile>();
                try
                {
                    var imageFile = ImageFileFromEvrsImage(image);
                    disposableImages.Add(imageFile);

                    // A token-only profile skips resampling and bit-depth conversion, and the
                    // image is saved as it came out of eVRS.
                    if (!profile.TokenOnly)
                    {
                        // Image resolution
                        if (Math.Abs(imageFile.HorizontalResolution - profile.Dpi) > Epsilon || Math.Abs(imageFile.VerticalResolution - profile.Dpi) > Epsilon)
                        {
                            // Both axes are resampled to the profile DPI when either one differs
                            // by more than Epsilon, so a 300x150 image with a 300 DPI profile
                            // becomes 300x300.
                            imageFile = imageFile.ChangeResolution(profile.Dpi, profile.Dpi);
                            disposableImages.Add(imageFile);
                        }

                        // Image bit depth
                        switch (profile.ImageBitDepth)
                        {
                            // Both binary pixel types use the same conversion. A PixelType not
                            // listed in this switch leaves the bit depth unchanged.
                            case PixelType.Binary:
                            case PixelType.Binary200:
                                using (_logger.StartNewActivity("Convert image to binary."))
                                {
                                    imageFile = imageFile.ToBinary();
                                    disposableImages.Add(imageFile);
                                }     
                                break;

                            case PixelType.Grayscale:
                                using (_logger.StartNewActivity("Convert image to grayscale."))
                                {
                                    imageFile = imageFile.ToGrayscale();
                                    disposableImages.Add(imageFile);
                                }
                                break;

                            case PixelType.Color:
                                using (_logger.StartNewActivity("Convert image to 24 bit color."))
                                {
                                    imageFile = imageFile.ToColor();
                                    disposableImages.Add(imageFile);
                                }
                                break;
                        }
                    }

                    // FileMode.Create overwrites any existing file of that name. The stream is
                    // closed at the end of this block, before the finally block disposes the
                    // images.
                    using (var imageStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
                    {
                        using (_logger.StartNewActivity("Save image as tiff. Compression: {0}, Compression quality: {1}",
                            profile.Compression == TiffCompression.PBM,
                            profile.CompressionQuality))
                        {
                            // The boolean argument is true only for PBM compression; every other
                            // TiffCompression value is passed as false, with the profile quality
                            // alongside it.
                            imageFile.SaveTiff(imageStream,
                                profile.Compression == TiffCompression.PBM,
                                profile.CompressionQuality);
                        }
                    }

                    _logger.LogInfo("Saved image size {0}x{1}, DPI: {2}x{3}", imageFile.Size.Width, imageFile.Size.Height,
                        imageFile.HorizontalResolution, imageFile.VerticalResolution);
                    // The returned values describe the image as written. Resolutions are truncated
                    // to int, so 299.9 DPI is reported as 299.
                    return new ImageInfo
                    {
                        Width = imageFile.Size.Width,
                        Height = imageFile.Size.Height,
                        HorizontalResolution = (int) imageFile.HorizontalResolution,
                        VerticalResolution = (int) imageFile.VerticalResolution
                    };
                }
                catch (Exception e)
                {
                    // The error is logged and the original exception is rethrown unchanged, and
                    // the finally block still runs.
                    _logger.LogError("Failed to save image. Exception: {0}", e.ToString());
                    throw;
                }
                finally
                {
                    // Gdi+ locks underlying streams so to avoid access violation dispose of image files only after underlying stream is closed.
                    foreach (var disposableImage in disposableImages)
                        disposableImage.Dispose();
                }
            }
        }

        /// <summary>
        /// Converts EVRS internal image format to DOTNET file image format
        /// </summary>
        public static ImageFile ImageFileFromEvrsImage(EVRSImage image)
        {
            // One-bit images are wrapped through the eVRS pinned bitmap. Every other bit depth is
            // encoded to an in-memory BMP and the ImageFile is read from that stream.
            if (image.BitDepth == 1)
            {
                using (var pinnedBitmap = image.GetPinnedBitmap())
                {
                    try
                    {
                        // Copies the eVRS resolution onto the bitmap, so the ImageFile built from
                        // it reports the DPI that SaveImageFile compares with the profile.
                        pinnedBitmap.SetResolution((float)image.HorizontalResolution, (float)image.VerticalResolution);

                        // do not dispose image. ImageFile constructor doesn't copy input image and works directly with it.
                        return new ImageFile(pinnedBitmap);
                    }
                    finally
                    {
                        // Unpinning runs whether or not the ImageFile constructor throws.
                        image.UnPinBitmap(pinnedBitmap);
                    }
                }
            }

            // The memory stream is disposed as soon as the ImageFile has been built from it.
            using (var stream = image.SaveToMemory(ImageOptions.ImageFileFormat.Bmp))
            {
                return new ImageFile(stream);
            }
        }

        /// <summary>
        /// Protected virtual, so a subclass can replace how the document is opened. It tries an
        /// empty password first and then each candidate in list order, rewinding the stream before
        /// each try, and returns the first document that opens. Only a PdfLibraryException moves on
        /// to the next candidate; any other exception propagates at once. With passwords ["a","b"]
        /// the attempts are "", "a" and "b".
        /// </summary>
        protected virtual IPdfDocument OpenPdfDocument(Stream imageFile, bool ignoreInvisibleText, string pdfTextWordSeparationChars, List<string> passwords)
        {
            // First try to open the document without a password, in case this fails try the available passwords
            List<string> passwordsToTry = new List<string> { string.Empty};
            if (passwords != null && passwords.Count > 0)
            {
                passwordsToTry.AddRange(passwords);
            }

            PdfLibraryException lastException = null;
            foreach (var password in passwordsToTry)
            {
                try
                {
                    imageFile.Position = 0;
                    // A null or empty separator string becomes an empty char array instead of
                    // being passed on as null.
                    char[] wordSeparationChars = string.IsNullOrEmpty(pdfTextWordSeparationChars) ? (new char[] { }) : pdfTextWordSeparationChars.ToCharArray();
                    return PdfDocumentFactory.OpenDocument(imageFile, password, ignoreInvisibleText, wordSeparationChars);
                }
                catch (PdfLibraryException e)
                {
                    lastException = e;
                }
            }

            // Reached only after every candidate has failed; the last library error becomes the
            // inner exception.
            throw new InvalidDataTypeException(ProcServResources.ImageProcessor_OpenPdfDocument_Failed_to_open_PDF_document_, lastException);
        }

        /// <summary>
        /// Dispatches on the text mode with goto case, so every supported mode ends in the same
        /// drawing loop under Disabled. The modes differ only in ignoreInvisibleText and in which
        /// function supplies each page's text lines. A mode not listed here throws
        /// NotSupportedException, but only after the header check.
        /// </summary>
        private void EnhancePdfDocumentFile(Stream imageFile, ColorFormat colorFormat, int resolution, PdfTextExtractionMode pdfTextExtractionMode, string pdfTextWordSeparationChars, long pdfTextExtractionMaxNumberOfPages, List<string> passwords, Action<EVRSImage, IEnumerable<TextLine>> enhancePageDelegate)
        {
            // Rejects the stream before any PDF library call when no %PDF marker appears near its
            // start.
            if (!IsPdf(imageFile))
            {
                throw new InvalidDataTypeException(ProcServResources.ImageProcessor_EnhancePdfDocumentFile_Failed_to_open_PDF_document__File_does_not_begin_with___PDF_);
            }
            var ignoreInvisibleText = false;
            var extractTextLines = (Func<IPdfPage, int, float, IEnumerable<TextLine>>)ExtractTextLines;
            switch (pdfTextExtractionMode)
            {
                case PdfTextExtractionMode.Enabled:
                    // Enabled opens the document with invisible text ignored and extracts text
                    // page by page while drawing.
                    ignoreInvisibleText = true;
                    goto case PdfTextExtractionMode.Disabled;
                case PdfTextExtractionMode.ForceCharacterLayerExtractions:
                    {
                        // A first pass opens the document with invisible text ignored and collects
                        // text for all pages, keyed by zero-based page index. The lookup replaces
                        // per-page extraction only when at least one line is found across the
                        // document. Otherwise the drawing pass extracts text itself, with
                        // ignoreInvisibleText still false.
                        var allTextLines = ExtractDocumentTextLines(imageFile, resolution, true, pdfTextWordSeparationChars, pdfTextExtractionMaxNumberOfPages, passwords);
                        var linesCount = allTextLines.Values.Sum(pageTextLines => pageTextLines.Count());
                        if (linesCount > 0)
                        {
                            extractTextLines = (page, index, res) => { return allTextLines[index]; };
                        }

                        // Rewinds the stream after the first pass; OpenPdfDocument also rewinds
                        // before each attempt.
                        imageFile.Position = 0;
                        goto case PdfTextExtractionMode.Disabled;
                    }
                case PdfTextExtractionMode.DisableTextLayerAndOcr:
                    // Every page gets an empty text list, and the pages are still drawn.
                    extractTextLines = (page, index, res) => { return new List<TextLine>(); };
                    goto case PdfTextExtractionMode.Disabled;
                case PdfTextExtractionMode.Disabled:
                    {
                        using (var pdfDocument = OpenPdfDocument(imageFile, ignoreInvisibleText, pdfTextWordSeparationChars, passwords))
                        {
                            // A limit of zero or less means no limit. With a limit of 2 on a
                            // five-page document, pages 0 and 1 get extracted text and pages 2 to
                            // 4 get empty lists, but all five pages are drawn.
                            var maxNumberOfPdfTextExtarctionPages = pdfTextExtractionMaxNumberOfPages <= 0 ? long.MaxValue : pdfTextExtractionMaxNumberOfPages;
                            // Process image by page.
                            int iPage = 0;
                            foreach (var pdfPage in pdfDocument.Pages)
                            {
                                IEnumerable<TextLine> textLines;
                                if (iPage< maxNumberOfPdfTextExtarctionPages)
                                {
                                    _logger.LogInfo("Extract text from PDF page");
                                    textLines = extractTextLines(pdfPage, iPage, resolution);
                                }
                                else
                                {
                                    textLines = new List<TextLine>();
                                }
                                _logger.LogInfo("Draw PDF page DPI: {0}, color format: {1}", resolution, colorFormat);
                                // Each page is drawn at the same DPI on both axes, in the
                                // requested color format.
                                using (var image = pdfPage.Draw(resolution, resolution, colorFormat))
                                {
                                    using (var evrsImage = new EVRSImage())
                                    {
                                        try
                                        {
                                            // do not dispose image. EVRSImage doesn't copy input image and works directly with it.
                                            evrsImage.AttachToBitmap(image);
                                            // The EVRSImage shares the drawn bitmap only for this
                                            // call. It is then detached and disposed, and the
                                            // bitmap is disposed after it, so the delegate must
                                            // finish its work on the page before it returns.
                                            enhancePageDelegate(evrsImage, textLines);
                                        }
                                        finally
                                        {
                                            evrsImage.DetachFromBitmap();
                                        }
                                    }
                                }

                                // The index goes up once per page, so text lookups and the page
                                // limit use zero-based positions.
                                iPage++;
                            }
                        }
                        break;
                    }
                default:
                    throw new NotSupportedException(string.Format(ProcServResources.ImageProcessor_EnhancePdfDocumentFile_Pdf_text_extraction_mode___0_, pdfTextExtractionMode));
            }
        }

        /// <summary>
        /// Scans up to the first 1027 bytes for the four bytes %PDF at any offset, not only at
        /// zero, and sets the stream back to position zero. A stream shorter than four bytes, or
        /// one whose Position or Read throws, gives false.
        /// </summary>
        private static bool IsPdf(Stream pdfStream)
        {
            try
            {
                pdfStream.Position = 0;
                var buffer = new byte[3 + 1024];
                var numBytes = pdfStream.Read(buffer, 0, buffer.Length);
                pdfStream.Position = 0;

                // Ends the scan three bytes before the end of the data read, so buffer[i + 3]
                // stays inside it; reading 10 bytes checks offsets 0 to 6.
                numBytes -= 3; // eliminate the possibility of overflow
                for (int i = 0; i < numBytes; i++)
                    if (buffer[i] == '%' && buffer[i + 1] == 'P' && buffer[i + 2] == 'D' && buffer[i + 3] == 'F')
                        return true;
            }
            catch
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Maps the library's lines and words into the service's TextLine and Word types, taking
        /// coordinates as given. The words of each line are copied into a list, but the outer
        /// Select is deferred, so lines are mapped only when the caller enumerates the result.
        /// </summary>
        private IEnumerable<TextLine> ExtractTextLines(IPdfPage pdfPage, int pageIndex, float resolution)
        {
            using (_logger.StartNewActivity("Extract text lines from PDF page #{0}.", pageIndex))
            {
                var lines = pdfPage.ExtractTextLines(resolution, resolution);
                return lines.Select(line =>
                {
                    var words = line.Words.Select(w => new Word
                    {
                        Width = w.Width,
                        Height = w.Height,
                        Left = w.Left,
                        Top = w.Top,
                        Text = w.Text,
                        RightToLeft = w.RightToLeft
                    });

                    var textLine = new TextLine
                    {
                        Width = line.Width,
                        Height = line.Height,
                        Left = line.Left,
                        Top = line.Top,
                        Words = words.ToList()
                    };

                    return textLine;
                });
            }
        }

        /// <summary>
        /// Gives every page an entry keyed by its zero-based index, with empty lists for pages past
        /// the limit. The lookup built in ForceCharacterLayerExtractions therefore finds an entry
        /// for every page index of that document.
        /// </summary>
        private Dictionary<int, IEnumerable<TextLine>> ExtractDocumentTextLines(Stream imageStream, int resolution, bool ignoreInvisibleText, string pdfTextWordSeparationChars, long pdfTextExtractionMaxNumberOfPages, List<string> passwords)
        {
            var result = new Dictionary<int, IEnumerable<TextLine>>();
            using (var pdfDocument = OpenPdfDocument(imageStream, ignoreInvisibleText, pdfTextWordSeparationChars, passwords))
            {
                var maxNumberOfPdfTextExtarctionPages = pdfTextExtractionMaxNumberOfPages <= 0 ? long.MaxValue : pdfTextExtractionMaxNumberOfPages;
                int iPage = 0;
                foreach (var page in pdfDocument.Pages)
                {
                    if (iPage < maxNumberOfPdfTextExtarctionPages)
                    {
                        result[iPage] = ExtractTextLines(page, iPage, resolution);
                    }
                    else
                    {
                        result[iPage] = new List<TextLine>();
                    }
                    iPage++;
                }
            }
            return result;
        }

    }
}
