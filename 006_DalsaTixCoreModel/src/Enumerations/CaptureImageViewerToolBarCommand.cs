namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Capture Image Viewer Toolbar Commands.
    /// </summary>
    [DataContract]
    public enum CaptureImageViewerToolBarCommand
    {
        /// <summary>
        /// Create Annotation Command.
        /// </summary>
        [EnumMember]
        CreateAnnotation = 0,

        /// <summary>
        /// Show Annotaions Command.
        /// </summary>
        [EnumMember]
        ShowAnnotations = 1,

        /// <summary>
        /// Rotate 180 Command.
        /// </summary>
        [EnumMember]
        RotateDisplayedPage180 = 2,

        /// <summary>
        /// Rotate Left Command.
        /// </summary>
        [EnumMember]
        RotateDisplayedPageLeft = 3,

        /// <summary>
        /// Rotate Right Command.
        /// </summary>
        [EnumMember]
        RotateDisplayedPageRight = 4,

        /// <summary>
        /// Revert View Rotation Command.
        /// </summary>
        [EnumMember]
        RevertViewRotation,

        /// <summary>
        /// Rotate 180 Command.
        /// </summary>
        [EnumMember]
        RotateViewDisplayedPage180,

        /// <summary>
        /// Rotate Left Command.
        /// </summary>
        [EnumMember]
        RotateViewDisplayedPageLeft,

        /// <summary>
        /// Rotate Right Command.
        /// </summary>
        [EnumMember]
        RotateViewDisplayedPageRight,

        /// <summary>
        /// Show Page Source Image.
        /// </summary>
        [EnumMember]
        ShowPageSourceImage,

        /// <summary>
        /// Show Rendition Image 1.
        /// </summary>
        [EnumMember]
        ShowRenditionImage1,

        /// <summary>
        /// Show Rendition Image 2.
        /// </summary>
        [EnumMember]
        ShowRenditionImage2,

        /// <summary>
        /// Show Rendition Image 3.
        /// </summary>
        [EnumMember]
        ShowRenditionImage3,

        /// <summary>
        /// Show Rendition Image 4.
        /// </summary>
        [EnumMember]
        ShowRenditionImage4,

        /// <summary>
        /// Show Rendition Image 5.
        /// </summary>
        [EnumMember]
        ShowRenditionImage5,

        /// <summary>
        /// Zoom In Command.
        /// </summary>
        [EnumMember]
        ZoomIn,

        /// <summary>
        /// Zoom Out Command.
        /// </summary>
        [EnumMember]
        ZoomOut,

        /// <summary>
        /// Zoom Best Fit Command.
        /// </summary>
        [EnumMember]
        ZoomBestFit,

        /// <summary>
        /// Zoom Fit Height Command.
        /// </summary>
        [EnumMember]
        ZoomFitHeight,

        /// <summary>
        /// Zoom Fit Width Command.
        /// </summary>
        [EnumMember]
        ZoomFitWidth,

        /// <summary>
        /// Lasso Zoom Command.
        /// </summary>
        [EnumMember]
        LassoZoom,

        /// <summary>
        /// Draw Permanent Redaction Command.
        /// </summary>
        [EnumMember]
        DrawPermanentRedaction,

        /// <summary>
        /// Pan Image Command.
        /// </summary>
        [EnumMember]
        PanImage,

        /// <summary>
        /// Lasso Snipping Tool Command.
        /// </summary>
        [EnumMember]
        LassoSnippingTool,
    }
}
