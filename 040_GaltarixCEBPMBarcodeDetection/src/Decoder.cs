using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Galtarix.CEBPM.ProcessingService.Interfaces;
using ZXing;

namespace Galtarix.CEBPM.BarcodeDetection
{
    /// <summary>
    /// Which bar code symbologies a decoding pass looks for, and whether check digits must match.
    /// </summary>
    public class DecoderSettings
    {
        private readonly HashSet<BarcodeType> _types = new HashSet<BarcodeType>();

        public bool ValidateChecksum { get; set; }

        public IEnumerable<BarcodeType> BarcodeTypes
        {
            get { return _types; }
        }

        public void EnableBarcodeType(BarcodeType barcodeType)
        {
            _types.Add(barcodeType);
        }
    }

    /// <summary>
    /// Finds the bar codes of an image, through the ZXing decoder. One pass runs at a time.
    /// </summary>
    public static class Decoder
    {
        private static readonly object DecoderLock = new object();

        /// <summary>
        /// Each ZXing format stands for the symbologies it reads; the value tells which one was
        /// asked for by the settings.
        /// </summary>
        private static readonly Dictionary<BarcodeType, BarcodeFormat> Formats = new Dictionary<BarcodeType, BarcodeFormat>
        {
            { BarcodeType.Code128, BarcodeFormat.CODE_128 },
            { BarcodeType.Code128Auto, BarcodeFormat.CODE_128 },
            { BarcodeType.Escaped, BarcodeFormat.CODE_128 },
            { BarcodeType.HIBCI128, BarcodeFormat.CODE_128 },
            { BarcodeType.UCC128, BarcodeFormat.CODE_128 },
            { BarcodeType.QRCode, BarcodeFormat.QR_CODE },
            { BarcodeType.Code39, BarcodeFormat.CODE_39 },
            { BarcodeType.Code39Extended, BarcodeFormat.CODE_39 },
            { BarcodeType.DataMatrix, BarcodeFormat.DATA_MATRIX },
            { BarcodeType.EAN13, BarcodeFormat.EAN_13 },
            { BarcodeType.EAN8, BarcodeFormat.EAN_8 },
            { BarcodeType.Interleaved25, BarcodeFormat.ITF },
            { BarcodeType.Code25, BarcodeFormat.ITF },
            { BarcodeType.IATA25, BarcodeFormat.ITF },
            { BarcodeType.UPCA, BarcodeFormat.UPC_A },
            { BarcodeType.Code93, BarcodeFormat.CODE_93 },
            { BarcodeType.PDF417, BarcodeFormat.PDF_417 }
        };

        public static IEnumerable<BarcodeInfo> Decode(Bitmap image, DecoderSettings settings)
        {
            if (image == null)
                throw new ArgumentNullException("image");
            if (settings == null)
                throw new ArgumentNullException("settings");

            var wanted = settings.BarcodeTypes.ToList();
            if (wanted.Count == 0)
                return new List<BarcodeInfo>();

            var reader = new BarcodeReader
            {
                AutoRotate = true,
                Options =
                {
                    TryHarder = true,
                    PossibleFormats = wanted.Select(t => Formats[t]).Distinct().ToList(),
                    UseCode39ExtendedMode = wanted.Contains(BarcodeType.Code39Extended),
                    AssumeGS1 = wanted.Contains(BarcodeType.UCC128)
                }
            };

            Result[] results;
            using (new Lock(DecoderLock))
            {
                results = reader.DecodeMultiple(image) ?? new Result[0];
            }

            var barcodes = new List<BarcodeInfo>();
            foreach (var result in results)
            {
                if (settings.ValidateChecksum && !HasValidChecksum(result))
                    continue;

                var points = result.ResultPoints ?? new ResultPoint[0];
                int left = points.Length == 0 ? 0 : (int)points.Min(p => p.X);
                int top = points.Length == 0 ? 0 : (int)points.Min(p => p.Y);
                int width = points.Length == 0 ? 0 : (int)points.Max(p => p.X) - left;
                int height = points.Length == 0 ? 0 : (int)points.Max(p => p.Y) - top;
                if (height == 0 && width > 0)
                {
                    // A linear code is read along one row: its bars reach up and down from there
                    // as far as the rows keep the row's pattern of dark and light.
                    var bars = Enumerable.Range(left, width + 1).Select(x => IsDark(image, x, top)).ToArray();
                    int bottom = top;
                    while (top > 0 && HasBars(image, bars, left, top - 1))
                        top--;
                    while (bottom < image.Height - 1 && HasBars(image, bars, left, bottom + 1))
                        bottom++;
                    height = bottom - top + 1;
                }

                barcodes.Add(new BarcodeInfo
                {
                    Type = wanted.First(t => Formats[t] == result.BarcodeFormat),
                    Value = result.Text,
                    Left = left,
                    Top = top,
                    Width = width,
                    Height = height
                });
            }

            return barcodes;
        }

        private static bool IsDark(Bitmap image, int x, int y)
        {
            return image.GetPixel(x, y).GetBrightness() < 0.5f;
        }

        /// <summary>
        /// A row crosses the bars when at least nine in ten of its pixels between the code's ends
        /// are dark or light as in the row the code was read on.
        /// </summary>
        private static bool HasBars(Bitmap image, bool[] bars, int left, int y)
        {
            int same = Enumerable.Range(0, bars.Length).Count(i => IsDark(image, left + i, y) == bars[i]);
            return same * 10 >= bars.Length * 9;
        }

        /// <summary>
        /// Symbologies whose check digit the decoder only reads are checked here; the others carry
        /// a mandatory check that the decoder has already verified.
        /// </summary>
        private static bool HasValidChecksum(Result result)
        {
            if (result.BarcodeFormat != BarcodeFormat.ITF && result.BarcodeFormat != BarcodeFormat.CODE_39)
                return true;

            var text = result.Text;
            if (result.BarcodeFormat == BarcodeFormat.ITF)
            {
                if (text.Length < 2 || !text.All(char.IsDigit))
                    return false;
                int sum = 0;
                for (int i = text.Length - 2, weight = 3; i >= 0; i--, weight = 4 - weight)
                    sum += (text[i] - '0') * weight;
                return (10 - sum % 10) % 10 == text[text.Length - 1] - '0';
            }

            const string code39 = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
            if (text.Length < 2 || text.Any(c => code39.IndexOf(c) < 0))
                return false;
            int total = text.Take(text.Length - 1).Sum(c => code39.IndexOf(c));
            return code39[total % 43] == text[text.Length - 1];
        }
    }
}
