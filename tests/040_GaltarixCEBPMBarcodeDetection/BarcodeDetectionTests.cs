/*
 * These facts render bar codes with ZXing's BarcodeWriter and read them back with Decoder.Decode,
 * using DecoderSettings that enable one BarcodeType. The Decode helper writes each value, checks
 * that every result carries the requested type and returns the decoded values in order. The facts
 * check that checksum validation filters out bad codes and that a Code 128 drawn on a larger page
 * reports where its bars are.
 */
using System.Drawing;
using System.Linq;
using Galtarix.CEBPM.BarcodeDetection;
using Galtarix.CEBPM.ProcessingService.Interfaces;
using Xunit;
using ZXing;

namespace Tests.BarcodeDetection
{
    /// <summary>
    /// The bar code decoder (040) as the processing service's image processor (053) calls it; reading
    /// a Code 128 through the service is tested with 053.
    /// </summary>
    public class BarcodeDetectionTests
    {
        [Fact]
        public void ChecksumValidationDropsInterleaved25AndCode39WithAWrongCheckDigit()
        {
            // 1234567 weighs 3,1,3,... from the right: 60, check digit 0. A+B+C = 10+11+12 = 33: X.
            Assert.Equal(new[] { "12345670" }, Decode(BarcodeFormat.ITF, BarcodeType.Interleaved25, true, "12345670", "12345671"));
            // ABCY has the wrong check character, so only ABCX is kept.
            Assert.Equal(new[] { "ABCX" }, Decode(BarcodeFormat.CODE_39, BarcodeType.Code39, true, "ABCX", "ABCY"));
            // Without validation every code read is kept, under the type that was asked for.
            Assert.Equal(new[] { "12345670", "12345671" }, Decode(BarcodeFormat.ITF, BarcodeType.Code25, false, "12345670", "12345671"));
        }

        [Fact]
        public void ALinearCodeGetsTheHeightOfItsBars()
        {
            var settings = new DecoderSettings();
            settings.EnableBarcodeType(BarcodeType.Code128);
            // PureBarcode leaves out the human-readable text, so all 60 pixels of height are bars.
            var writer = new BarcodeWriter { Format = BarcodeFormat.CODE_128, Options = { Width = 400, Height = 60, Margin = 20, PureBarcode = true } };
            using (var code = writer.Write("CSPP-0042"))
            using (var page = new Bitmap(400, 200))
            {
                using (var graphics = Graphics.FromImage(page))
                {
                    graphics.Clear(Color.White);
                    // The code is drawn at y = 70 and 60 pixels tall on a page 200 pixels high,
                    // which gives the expected Top of 70 and Height of 60.
                    graphics.DrawImage(code, 0, 70, 400, 60);
                }

                var barcode = Assert.Single(Decoder.Decode(page, settings));
                Assert.Equal(new[] { 70, 60 }, new[] { barcode.Top, barcode.Height });
            }
        }

        private static string[] Decode(BarcodeFormat format, BarcodeType type, bool validate, params string[] values)
        {
            var settings = new DecoderSettings { ValidateChecksum = validate };
            settings.EnableBarcodeType(type);
            // The 20-pixel margin gives the decoder a quiet zone around the bars.
            var writer = new BarcodeWriter { Format = format, Options = { Width = 400, Height = 120, Margin = 20 } };
            // SelectMany flattens the results, so a value rejected by validation adds nothing and
            // the rest keep their input order.
            return values.SelectMany(value =>
            {
                using (var image = writer.Write(value))
                {
                    // ToList runs the decoding inside the using block, before the image is
                    // disposed.
                    var found = Decoder.Decode(image, settings).ToList();
                    Assert.All(found, b => Assert.Equal(type, b.Type));
                    return found.Select(b => b.Value).ToList();
                }
            }).ToArray();
        }
    }
}
