using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ProcessingService.Interfaces
{
    /// <summary>The bar code symbologies the processing service looks for.</summary>
    [DataContract]
    public enum BarcodeType
    {
        [EnumMember] Code128,
        [EnumMember] Code128Auto,
        [EnumMember] QRCode,
        [EnumMember] Code39,
        [EnumMember] Code39Extended,
        [EnumMember] DataMatrix,
        [EnumMember] EAN13,
        [EnumMember] EAN8,
        [EnumMember] Escaped,
        [EnumMember] Interleaved25,
        [EnumMember] Code25,
        [EnumMember] IATA25,
        [EnumMember] UPCA,
        [EnumMember] HIBCI128,
        [EnumMember] UCC128,
        [EnumMember] Code93,
        [EnumMember] PDF417
    }

    /// <summary>The patch codes (separator sheets) the processing service recognises.</summary>
    [DataContract]
    public enum PatchcodeType
    {
        [EnumMember] I1,
        [EnumMember] I2,
        [EnumMember] I3,
        [EnumMember] I4,
        [EnumMember] T1,
        [EnumMember] T2
    }

    /// <summary>The kind of source an enhancement task gets.</summary>
    [DataContract]
    public enum ProcessingDataType
    {
        [EnumMember] XImage,
        [EnumMember] Pdf,
        [EnumMember] Text,
        [EnumMember] Html,
        [EnumMember] MHtml,
        [EnumMember] RichText,
        [EnumMember] Doc,
        [EnumMember] Docx,
        [EnumMember] Docm,
        [EnumMember] Excel,
        [EnumMember] Csv,
        [EnumMember] Xps,
        [EnumMember] Powerpoint
    }

    /// <summary>What an enhancement task does with its source.</summary>
    [DataContract]
    public enum ImageEnhancementType
    {
        /// <summary>Enhance one image and save the result.</summary>
        [EnumMember] SingleImage,

        /// <summary>Enhance one image and report its size only.</summary>
        [EnumMember] SingleImageResize,

        /// <summary>Render a document and enhance its pages without saving them.</summary>
        [EnumMember] MultiPageDocument,

        /// <summary>Render a document and save each enhanced page.</summary>
        [EnumMember] MultiPageDocumentSplit,

        /// <summary>Render a PDF and take its text layer.</summary>
        [EnumMember] PdfTextExtraction
    }

    /// <summary>How the text of a PDF source is taken.</summary>
    [DataContract]
    public enum PdfTextExtractionMode
    {
        [EnumMember] Disabled,
        [EnumMember] Enabled,
        [EnumMember] ForceCharacterLayerExtractions,
        [EnumMember] DisableTextLayerAndOcr,
        [EnumMember] Mixed,
        [EnumMember] SeparateWords,
        [EnumMember] Native,
        // The default when the core sends no mode: its own default, all text.
        [EnumMember] TextForUserPlacedSignatures = Disabled,
        // The core's ExtractionBehaviorType names, as its activity settings XML carries them.
        [EnumMember] AllText = Disabled,
        [EnumMember] VisibleTextOnly = Enabled,
        [EnumMember] Automatic = ForceCharacterLayerExtractions,
        [EnumMember] IgnoreAllTextLayer = DisableTextLayerAndOcr
    }

    /// <summary>
    /// The pixel type (bit depth) of an image; the profile names the wanted one. Names of one
    /// depth share its value.
    /// </summary>
    [DataContract]
    public enum PixelType
    {
        [EnumMember] PixelTypeInvalid = 0,
        [EnumMember] PixelType1BPP = 1,
        [EnumMember] BitonalImage = PixelType1BPP,
        [EnumMember] Binary = PixelType1BPP,
        [EnumMember] BlackWhite = PixelType1BPP,
        [EnumMember] BlackWhiteDefault = PixelType1BPP,

        /// <summary>Bitonal, rendered from a colour page.</summary>
        [EnumMember] Binary200 = 2,
        [EnumMember] Grayscale = 8,
        [EnumMember] GrayScale = Grayscale,
        [EnumMember] Color = 24
    }

    /// <summary>The compression of the enhanced TIFF images, as the profile names it.</summary>
    [DataContract]
    public enum TiffCompression
    {
        [EnumMember] NoTiffCompression = 1,
        [EnumMember] Compression32946 = 32946,
        [EnumMember] PBM = Compression32946
    }
}
