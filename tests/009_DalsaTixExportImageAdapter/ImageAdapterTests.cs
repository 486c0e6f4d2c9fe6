using System.Linq;
using DalsaTix.Export.ImageAdapter;
using Xunit;

namespace Tests.ExportImageAdapter
{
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
            Assert.Equal("PDF", adapter.ImageTypeExt((int)ImageServicesAdapter.AC_IMAGE_TYPE.PDF_MULTI), ignoreCase: true);
        }

        [Fact]
        public void TheImageTypesCanBeListedASecondTime()
        {
            ImageTypesAdapter types = new ImageServicesAdapter().AllImageTypes;
            int first = types.Cast<object>().Count();

            Assert.True(first > 0);
            Assert.Equal(first, types.Cast<object>().Count());
        }
    }
}
