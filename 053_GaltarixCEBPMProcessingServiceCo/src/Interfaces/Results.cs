using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using Galtarix.CEBPM.eVRSWrapper;

namespace Galtarix.CEBPM.ProcessingService.Interfaces
{
    /// <summary>A bar code found on an image.</summary>
    [DataContract]
    public class BarcodeInfo
    {
        [DataMember]
        public BarcodeType Type { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public int Left { get; set; }

        [DataMember]
        public int Top { get; set; }

        [DataMember]
        public int Width { get; set; }

        [DataMember]
        public int Height { get; set; }
    }

    /// <summary>The bar codes and patch codes of an image, and the time their detection took.</summary>
    [DataContract]
    public class BarcodeResult
    {
        [DataMember]
        public BarcodeInfo[] Barcodes { get; set; }

        [DataMember]
        public PatchcodeInfo[] Patchcodes { get; set; }

        [DataMember]
        public TimeSpan TimeInBarcodeDetection { get; set; }
    }

    /// <summary>The pages an enhancement produced.</summary>
    [DataContract]
    public class EnhancementResult
    {
        [DataMember]
        public PageInfo[] Pages { get; set; }
    }

    /// <summary>Size and resolution of an image.</summary>
    [DataContract]
    public class ImageInfo
    {
        [DataMember]
        public int Width { get; set; }

        [DataMember]
        public int Height { get; set; }

        [DataMember]
        public int HorizontalResolution { get; set; }

        [DataMember]
        public int VerticalResolution { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}x{1}, DPI: {2}x{3}",
                Width, Height, HorizontalResolution, VerticalResolution);
        }
    }

    /// <summary>One enhanced page: its image file, what was found on it and how long it took.</summary>
    [DataContract]
    public class PageInfo
    {
        [DataMember]
        public string FilePath { get; set; }

        [DataMember]
        public BarcodeInfo[] Barcodes { get; set; }

        [DataMember]
        public PatchcodeInfo[] Patchcodes { get; set; }

        [DataMember]
        public TimeSpan TimeInBarcodeDetection { get; set; }

        [DataMember]
        public TimeSpan TimeInEnhancement { get; set; }

        [DataMember]
        public bool IsBlankPage { get; set; }

        [DataMember]
        public int Width { get; set; }

        [DataMember]
        public int Height { get; set; }

        [DataMember]
        public int HorizontalResolution { get; set; }

        [DataMember]
        public int VerticalResolution { get; set; }

        [DataMember]
        public bool AutoRotated { get; set; }

        [DataMember]
        public int RotationAngle { get; set; }

        [DataMember]
        public string EvrsMetaData { get; set; }

        /// <summary>The text lines of the page in the source PDF, where they still fit the image.</summary>
        [DataMember]
        public TextLine[] PdfTextLines { get; set; }

        /// <summary>The one-page PDF file of the page, where it was asked for.</summary>
        [DataMember]
        public string PdfDataFilename { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "File: {0}, {1}x{2}, DPI: {3}x{4}, blank: {5}, auto rotated: {6} ({7})",
                FilePath, Width, Height, HorizontalResolution, VerticalResolution, IsBlankPage, AutoRotated, RotationAngle);
        }
    }

    /// <summary>A line of text with its words, in image pixels.</summary>
    [DataContract]
    public class TextLine
    {
        public TextLine()
        {
            Words = new List<Word>();
        }

        [DataMember]
        public int Left { get; set; }

        [DataMember]
        public int Top { get; set; }

        [DataMember]
        public int Width { get; set; }

        [DataMember]
        public int Height { get; set; }

        [DataMember]
        public List<Word> Words { get; set; }
    }

    /// <summary>A word of a text line, in image pixels.</summary>
    [DataContract]
    public class Word
    {
        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public int Left { get; set; }

        [DataMember]
        public int Top { get; set; }

        [DataMember]
        public int Width { get; set; }

        [DataMember]
        public int Height { get; set; }

        [DataMember]
        public bool RightToLeft { get; set; }
    }

    /// <summary>One page of a split PDF: its file and its zero-based place in the source.</summary>
    [DataContract]
    public class PdfSplitPage
    {
        [DataMember]
        public string FilePath { get; set; }

        [DataMember]
        public int Index { get; set; }
    }

    /// <summary>The outcome of an image quality analysis: an error code (0 for a good image) and its text.</summary>
    [DataContract]
    public class ImageQualityResult
    {
        [DataMember]
        public int ErrorCode { get; set; }

        [DataMember]
        public string ErrorDescription { get; set; }
    }

    /// <summary>The document information of a PDF.</summary>
    [DataContract]
    public class PdfMetadata
    {
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Subject { get; set; }

        [DataMember]
        public string Author { get; set; }

        [DataMember]
        public string Keywords { get; set; }

        [DataMember]
        public string Creator { get; set; }

        [DataMember]
        public string Producer { get; set; }
    }

    /// <summary>How the images of a created PDF are compressed.</summary>
    [DataContract]
    public class OptimizationSettings
    {
        [DataMember]
        public int MaximumResolution { get; set; }

        [DataMember]
        public int ImageQuality { get; set; }

        [DataMember]
        public PdfCreator.ImageEncoding ImageEncoding { get; set; }
    }
}
