/*
 * Exercises ImageServicesAdapter in three ways. It checks the list of image types with their
 * descriptions, page modes and file extensions, and that the list can be enumerated again. It also
 * checks the TIFF compression option sent to a hosted capture document service when converting to
 * a Group 3 multi-page TIFF. The conversion test changes static state (the server settings cache
 * and the document image map) and clears both in finally.
 */
using System;
using System.IO;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Export.ImageAdapter;
using Tests.Common;
using Xunit;

namespace Tests.ExportImageAdapter
{
    /// <summary>
    /// Joins the Repositories collection, so xUnit does not run these tests in parallel with others
    /// in that collection.
    /// </summary>
    [Collection("Repositories")]
    public class ImageAdapterTests
    {
        [Fact]
        public void ImageTypesCarryTheirTextsPageModesAndFileExtensions()
        {
            var adapter = new ImageServicesAdapter();
            var types = adapter.AllImageTypes.Cast<ImageTypeAdapter>().ToList();

            ImageTypeAdapter multiPage = types.Single(t => t.Type == (int)ImageServicesAdapter.AC_IMAGE_TYPE.MTIFF_G4);
            Assert.Equal("Multi-page TIFF - CCITT Group 4", multiPage.Description);
            Assert.True(adapter.MultiplePage((int)ImageServicesAdapter.AC_IMAGE_TYPE.MTIFF_G4));
            Assert.False(adapter.MultiplePage((int)ImageServicesAdapter.AC_IMAGE_TYPE.TIFF_G4));

            Assert.Equal("TIF", adapter.ImageTypeExt((int)ImageServicesAdapter.AC_IMAGE_TYPE.MTIFF_LZW));
            Assert.Equal("JPG", adapter.ImageTypeExt((int)ImageServicesAdapter.AC_IMAGE_TYPE.JPG_JPEG));
            // Only the PDF extension is compared without regard to case; TIF and JPG must match
            // exactly.
            Assert.Equal("PDF", adapter.ImageTypeExt((int)ImageServicesAdapter.AC_IMAGE_TYPE.PDF_MULTI), ignoreCase: true);
        }

        [Fact]
        public void TheImageTypesCanBeListedASecondTime()
        {
            ImageTypesAdapter types = new ImageServicesAdapter().AllImageTypes;
            int first = types.Cast<object>().Count();

            Assert.True(first > 0);
            // A second enumeration must give the same count, which shows the first pass does not
            // use up the list.
            Assert.Equal(first, types.Cast<object>().Count());
        }

        [Fact]
        public void AGroup3FaxTiffIsAskedOfTheCaptureServiceWithGroup3Compression()
        {
            DalsaTix.Export.UtilsAdapter.LogManager.CreateInstance();
            ServerSettingsCache.AddItem(new ServerSettings());
            // The static map is cleared first so that only this entry (one document's image data,
            // mapped to Invoice) is present during the conversion.
            ImageServicesAdapter.documentImageDataMap.Clear();
            ImageServicesAdapter.documentImageDataMap.Add(new DocumentImageData { DocumentId = "D1D2D3D4D5D6D7D8D9DADBDCDDDEDFE0" }, "Invoice");
            try
            {
                using (var core = new CoreServiceListener().Host<ICaptureDocumentService>("CaptureDocumentService"))
                {
                    var adapter = new ImageServicesAdapter();
                    adapter.AddAFile("Invoice", "Invoice");
                    // The output path is unique for each run and lies under the temp folder.
                    adapter.DoConvert(Path.Combine(Path.GetTempPath(), "fax-" + Guid.NewGuid().ToString("N")), (int)ImageServicesAdapter.AC_IMAGE_TYPE.MTIFF_G32D);

                    // The retrieval options are the argument at index 4 of the single
                    // GetDocumentFilesForExport call.
                    var options = (FileRetrievingOptions)Assert.Single(core.CallsOf("GetDocumentFilesForExport"))[4];
                    Assert.Equal(TiffCompressionType.Group3, options.TiffCompressionOption);
                }
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
                ImageServicesAdapter.documentImageDataMap.Clear();
            }
        }
    }
}
