/*
 * Turns an ordered list of page images, optionally paired with hOCR text, into one PDF written to
 * a caller's stream. The constructor validates the pages and keeps the list. Each Build call then
 * creates a fresh Aspose document and adds one margin-free page per image, sized from the image's
 * pixels and DPI. It then applies document info, optional PDF/A identification metadata and
 * embedded files, and converts to the requested version and then the PDF/A level before saving.
 * Failures while building surface as PdfCreatorException, while argument checks throw their own
 * exceptions first.
 */
namespace Galtarix.CEBPM.PdfCreator
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Web;
    using Aspose.Pdf;

    using XmpValue = Aspose.Pdf.XmpValue;

    using Galtarix.CEBPM.CPUServer.Common.Diagnostics;

    public class PdfCreator
    {
        private static readonly OldLogger Log = OldLogger.GetAssemblyLogger<PdfCreator>();

        /// <summary>
        /// Shared license object; the static constructor applies it once per application domain,
        /// before any instance is created.
        /// </summary>
        private static readonly License License = new License();

        /// <summary>
        /// Holds the caller's list by reference, so pages added or changed after construction are
        /// not revalidated.
        /// </summary>
        private readonly List<PageData> _pageData;

        /// <summary>
        /// Only explicit versions have entries, so PdfVersion.Default matches nothing and
        /// ApplyVersion leaves the version alone.
        /// </summary>
        private static readonly Dictionary<PdfVersion, PdfFormat> VersionMapping =
            new Dictionary<PdfVersion, PdfFormat>
            {
                { PdfVersion.Pdf13, PdfFormat.v_1_3 },
                { PdfVersion.Pdf14, PdfFormat.v_1_4 },
                { PdfVersion.Pdf15, PdfFormat.v_1_5 },
                { PdfVersion.Pdf16, PdfFormat.v_1_6 },
                { PdfVersion.Pdf17, PdfFormat.v_1_7 }
            };

        /// <summary>
        /// PdfACompliance.None has no entry, which is how ApplyCompliance skips conversion for
        /// plain PDFs.
        /// </summary>
        public static readonly Dictionary<PdfACompliance, PdfFormat> ComplianceMapping =
            new Dictionary<PdfACompliance, PdfFormat>
            {
                { PdfACompliance.Level1A, PdfFormat.PDF_A_1A },
                { PdfACompliance.Level1B, PdfFormat.PDF_A_1B },
                { PdfACompliance.Level2A, PdfFormat.PDF_A_2A },
                { PdfACompliance.Level2B, PdfFormat.PDF_A_2B },
                { PdfACompliance.Level2U, PdfFormat.PDF_A_2U },
                { PdfACompliance.Level3A, PdfFormat.PDF_A_3A },
                { PdfACompliance.Level3B, PdfFormat.PDF_A_3B },
                { PdfACompliance.Level3U, PdfFormat.PDF_A_3U }
            };

        static PdfCreator()
        {
            // If loading the license file throws, the type fails to initialize and every later use
            // raises TypeInitializationException.
            License.SetLicense("Aspose.Total.lic");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCreator"/> class.
        /// </summary>
        /// <param name="pageData">A list of paths to the source images.</param>
        public PdfCreator(List<PageData> pageData)
        {
            using (Log.StartNewActivity("PdfCreator.ctor(pages)"))
            {
                if (pageData == null)
                {
                    throw new ArgumentNullException(nameof(pageData));
                }

                ValidatePageData(pageData);

                this._pageData = pageData;
            }
        }

        public void Build(Stream output)
        {
            // Default options mean no version or PDF/A conversion, no document info and no
            // embedded files.
            Build(output, new BuildOptions());
        }

        public void Build(Stream output, BuildOptions options)
        {
            using (Log.StartNewActivity("PdfCreator.Build(output)"))
            {
                // These checks sit outside Guard, so they throw ArgumentNullException rather than
                // PdfCreatorException.
                if (output == null)
                {
                    throw new ArgumentNullException(nameof(output));
                }

                if (options == null)
                {
                    throw new ArgumentNullException(nameof(options));
                }

                Guard.HandleErrors(
                    () =>
                    {
                        // The using disposes only the document; output is not disposed here and
                        // stays with the caller.
                        using (var document = this.BuildDocument(options))
                        {
                            document.Save(output);
                        }
                    });
            }
        }

        /// <summary>
        /// Checks that every page has an image path and that hOCR paths are either all set or all
        /// missing; an empty list passes.
        /// </summary>
        private static void ValidatePageData(List<PageData> pageData)
        {
            var countWithOcr = 0;
            var countWithoutOcr = 0;

            foreach (var data in pageData)
            {
                // Only null is rejected here; an empty or nonexistent path fails later, when the
                // file is opened inside Guard.
                if (data.ImageFilePath == null)
                {
                    throw new ArgumentNullException(nameof(PageData.ImageFilePath));
                }

                // An empty string counts as no hOCR, matching the test in BuildPage.
                if (string.IsNullOrEmpty(data.HOcrFilePath))
                {
                    countWithoutOcr++;
                }
                else
                {
                    countWithOcr++;
                }
            }

            // With three pages of which two have hOCR, countWithOcr is 2, which lies between 0 and
            // 3, so this throws. Either clause alone would catch any mix, since the two counts sum
            // to the page count.
            if ((countWithOcr > 0 && countWithOcr < pageData.Count)
                || (countWithoutOcr > 0 && countWithoutOcr < pageData.Count))
            {
                // Either all pages must have hOCR or none of them.
                throw new ArgumentException("hOCR file path must be defined for all pages.");
            }
        }

        /// <summary>
        /// Pages are added in list order, and the later steps run in a fixed order. Info sets the
        /// dates that the PDF/A metadata copies, and the version conversion runs before the
        /// compliance conversion, so PDF/A is the last conversion applied.
        /// </summary>
        private Document BuildDocument(BuildOptions options)
        {
            var document = new Document();

            foreach (var data in this._pageData)
            {
                var page = document.Pages.Add();

                BuildPage(page, data);
            }

            ApplyDocumentInfo(document, options.Info);
            // Embedded files count only when the list is non-null and has at least one entry.
            ApplyPdfAIdentification(document, options.Compliance, options.EmbeddedFiles?.Any() == true);
            AddEmbeddedFiles(document, options.EmbeddedFiles);
            ApplyVersion(document, options.Version);
            ApplyCompliance(document, options.Compliance);

            return document;
        }

        /// <summary>
        /// Makes the page exactly the image's physical size in points with zero margins, so the
        /// image rectangle covers the whole page.
        /// </summary>
        private static void BuildPage(Page page, PageData data)
        {
            var (width, height) = GetImageSize(data.ImageFilePath);

            var rect = new Rectangle(0, 0, width, height);

            page.SetPageSize(width, height);
            page.PageInfo.Margin = new MarginInfo(0, 0, 0, 0);

            using (var stream = File.OpenRead(data.ImageFilePath))
            {
                // Pages with hOCR use the overload that also takes the hOCR markup, which is read
                // whole into memory as text.
                if (string.IsNullOrEmpty(data.HOcrFilePath))
                {
                    page.AddImage(stream, rect);
                }
                else
                {
                    page.AddImage(File.ReadAllText(data.HOcrFilePath), stream, rect);
                }
            }
        }

        /// <summary>
        /// Reads only the dimensions and DPI. Passing validateImageData false skips full validation
        /// of the pixel data, and this stream is separate from the one BuildPage opens.
        /// </summary>
        private static (double Width, double Height) GetImageSize(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                int pixelWidth;
                int pixelHeight;
                float horizontalResolution;
                float verticalResolution;

                using (var image = System.Drawing.Image.FromStream(stream, false, false))
                {
                    pixelWidth = image.Width;
                    pixelHeight = image.Height;
                    horizontalResolution = image.HorizontalResolution;
                    verticalResolution = image.VerticalResolution;
                }

                stream.Position = 0;

                var width = PixelToPoint(pixelWidth, horizontalResolution);
                var height = PixelToPoint(pixelHeight, verticalResolution);

                return (width, height);
            }
        }

        /// <summary>
        /// A PDF point is 1/72 inch, so points equal pixels times 72 divided by DPI; for example,
        /// 2480 px at 300 DPI gives 595.2 points.
        /// </summary>
        private static double PixelToPoint(int pixel, float resolution)
        {
            return pixel * 72.0 / resolution;
        }

        private static void ApplyVersion(Document document, PdfVersion version)
        {
            if (VersionMapping.TryGetValue(version, out var format))
            {
                // Converts the document in place; the conversion log goes to Stream.Null and is
                // discarded.
                document.Convert(Stream.Null, format, ConvertErrorAction.None);
            }
        }

        private static void ApplyCompliance(Document document, PdfACompliance compliance)
        {
            if (ComplianceMapping.TryGetValue(compliance, out var format))
            {
                document.Convert(Stream.Null, format, ConvertErrorAction.None);
            }
        }

        private static void ApplyDocumentInfo(Document document, DocumentInfo info)
        {
            // Creation and modification dates are set to the same local time, so the PDF/A
            // metadata later derives both from one instant.
            document.Info.CreationDate = DateTime.Now;
            document.Info.ModDate = document.Info.CreationDate;

            if (info != null)
            {
                if (!string.IsNullOrEmpty(info.Author))
                {
                    document.Info.Author = info.Author;
                }

                if (!string.IsNullOrEmpty(info.Keywords))
                {
                    document.Info.Keywords = info.Keywords;
                }

                if (!string.IsNullOrEmpty(info.Subject))
                {
                    document.Info.Subject = info.Subject;
                }

                if (!string.IsNullOrEmpty(info.Title))
                {
                    document.Info.Title = info.Title;
                }
            }
        }

        /// <summary>
        /// Writes XMP dates and the pdfaid part and conformance entries, but only for PDF/A-3u with
        /// embedded files; every other case adds nothing here.
        /// </summary>
        private static void ApplyPdfAIdentification(Document document, PdfACompliance compliance, bool hasEmbeddedFiles)
        {
            if (compliance == PdfACompliance.Level3U && hasEmbeddedFiles)
            {
                var (part, conformance) = GetPdfAIdentification(compliance);

                // Dates are converted to UTC in the sortable pattern with a trailing Z. They read
                // the values ApplyDocumentInfo set, so that call must come first.
                document.Metadata["xmp:CreateDate"] = (XmpValue)$"{document.Info.CreationDate.ToUniversalTime():s}Z";
                document.Metadata["xmp:ModifyDate"] = (XmpValue)$"{document.Info.ModDate.ToUniversalTime():s}Z";

                document.Metadata.RegisterNamespaceUri(
                    "pdfaid",
                    "http://www.aiim.org/pdfa/ns/id/",
                    "PDF/A identification schema");

                // For Level3U the pair is ("3", "U"), stored as an Integer part property and a
                // Text conformance property.
                document.Metadata.Add("pdfaid",
                    new XmpPdfAExtensionProperty(
                        "part",
                        part,
                        "Integer",
                        XmpPdfAExtensionCategoryType.External,
                        "PDF/A version identifier"));

                document.Metadata.Add("pdfaid",
                    new XmpPdfAExtensionProperty(
                        "conformance",
                        conformance,
                        "Text",
                        XmpPdfAExtensionCategoryType.External,
                        "PDF/A conformance level"));
            }
        }

        private static void AddEmbeddedFiles(Document document, List<string> embeddedFiles)
        {
            // Null and empty lists return early. A missing file throws, and Guard turns that into
            // PdfCreatorException.
            if (embeddedFiles == null || embeddedFiles.Count == 0)
            {
                return;
            }

            foreach (var path in embeddedFiles)
            {
                // The write time is read before the file is opened and becomes the attachment's
                // modification date.
                var lastModified = File.GetLastWriteTime(path);

                using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    // Only the file name, not the directory, names the attachment; the MIME type
                    // is looked up from the extension via MimeMapping.
                    var fileSpec = new FileSpecification(stream, Path.GetFileName(path))
                    {
                        MIMEType = MimeMapping.GetMimeMapping(path)
                    };

                    document.EmbeddedFiles.Add(fileSpec);

                    var fileParams = new FileParams(fileSpec)
                    {
                        ModDate = lastModified
                    };

                    fileSpec.Params = fileParams;

                    // Marks the attachment as supplementary to the document, the associated-file
                    // relationship used by PDF/A-3.
                    fileSpec.AFRelationship = AFRelationship.Supplement;
                }
            }
        }

        /// <summary>
        /// Maps a compliance level to its PDF/A part number and conformance letter; None or an
        /// undefined value throws, though the only caller passes Level3U.
        /// </summary>
        private static (string Part, string Conformance) GetPdfAIdentification(PdfACompliance compliance)
        {
            switch (compliance)
            {
                case PdfACompliance.Level1A:
                    return ("1", "A");
                case PdfACompliance.Level1B:
                    return ("1", "B");
                case PdfACompliance.Level2A:
                    return ("2", "A");
                case PdfACompliance.Level2B:
                    return ("2", "B");
                case PdfACompliance.Level2U:
                    return ("2", "U");
                case PdfACompliance.Level3A:
                    return ("3", "A");
                case PdfACompliance.Level3B:
                    return ("3", "B");
                case PdfACompliance.Level3U:
                    return ("3", "U");
                default:
                    throw new ArgumentException(nameof(compliance));
            }
        }
    }
}
