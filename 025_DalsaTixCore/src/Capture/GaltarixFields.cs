/*
 * Gives page system field ids short local names, each a const alias of a
 * CaptureConfigurationConstants value, so the two always hold the same string.
 */
namespace DalsaTix.Core.Capture
{
    using DalsaTix.Core.Model.Constants;

    /// <summary>
    /// Ids of the page system fields that the document services read and write on a page.
    /// </summary>
    internal static class GaltarixFields
    {
        public const string SheetId = CaptureConfigurationConstants.PageSheetId;
        public const string IsFront = CaptureConfigurationConstants.PageIsFrontId;
        public const string HorizontalResolution = CaptureConfigurationConstants.PageHorizontalResolutionId;
        public const string VerticalResolution = CaptureConfigurationConstants.PageVerticalResolutionId;
        public const string RotationType = CaptureConfigurationConstants.PageRotationTypeId;
        public const string Barcode = CaptureConfigurationConstants.PageBarcodesId;
        public const string ImprintedText = CaptureConfigurationConstants.PageImprintedTextId;
        public const string VrsProcessed = CaptureConfigurationConstants.PageVrsProcessedId;
        /// <summary>
        /// Unlike the fields above, the two layout ids come from the Layout constants rather than
        /// the Page ones.
        /// </summary>
        public const string LayoutHeight = CaptureConfigurationConstants.LayoutHeightId;
        public const string LayoutWidth = CaptureConfigurationConstants.LayoutWidthId;
    }
}
