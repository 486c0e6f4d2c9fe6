using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// actions performed on and with the web capture control
    /// </summary>
    [DataContract]
    public enum WebCaptureActionMode
    {        
        /// <summary>
        /// The save phase invvokes when users left the task.
        /// </summary>
        [EnumMember]
        Save,

        /// <summary>
        /// The import phase is a callback when a document list is loaded from file storage.
        /// </summary>
        [EnumMember]
        Import,

        /// <summary>
        /// Add pages from file
        /// </summary>
        [EnumMember]
        AddPagesFromFile,

        /// <summary>
        /// Select scanner
        /// </summary>
        [EnumMember]
        SelectScanner,

        /// <summary>
        /// Scan
        /// </summary>
        [EnumMember]
        Scan,

        /// <summary>
        /// Add pages from scanner
        /// </summary>
        [EnumMember]
        AddPagesFromScanner,

        /// <summary>
        /// Previous page
        /// </summary>
        [EnumMember]
        PreviousPage,

        /// <summary>
        /// Next page
        /// </summary>
        [EnumMember]
        NextPage,

        /// <summary>
        /// Delete page
        /// </summary>
        [EnumMember]
        DeletePage,

        /// <summary>
        /// Move page up
        /// </summary>
        [EnumMember]
        MovePageUp,

        /// <summary>
        /// Move page down
        /// </summary>
        [EnumMember]
        MovePageDown,

        /// <summary>
        /// Zoom out
        /// </summary>
        [EnumMember]
        ZoomOut,

        /// <summary>
        /// Zoom in
        /// </summary>
        [EnumMember]
        ZoomIn,

        /// <summary>
        /// Full size image on document
        /// </summary>
        [EnumMember]
        FullSize,

        /// <summary>
        /// Scale to window
        /// </summary>
        [EnumMember]
        BestFit,

        /// <summary>
        /// Scale to width
        /// </summary>
        [EnumMember]
        FitToWidth,

        /// <summary>
        /// Draw highlight
        /// </summary>
        [EnumMember]
        DrawHighlight,

        /// <summary>
        /// Draw line
        /// </summary>
        [EnumMember]
        DrawLine,

        /// <summary>
        /// Draw freehand
        /// </summary>
        [EnumMember]
        DrawFreehand,

        /// <summary>
        /// Draw redaction
        /// </summary>
        [EnumMember]
        DrawRedaction,

        /// <summary>
        /// Draw text
        /// </summary>
        [EnumMember]
        DrawText,

        /// <summary>
        /// Pop out to another window
        /// </summary>
        [EnumMember]
        Undock,

        /// <summary>
        /// Draw mask
        /// </summary>
        [EnumMember]
        DrawMask,

        /// <summary>
        /// Permanent redaction
        /// </summary>
        [EnumMember]
        PermanentRedaction,

        /// <summary>
        /// Add sticky note
        /// </summary>
        [EnumMember]
        AddStickyNote,
        [EnumMember] DeleteSelectedPage = 25,
        [EnumMember] DrawFreehandAnnotation = 26,
        [EnumMember] DrawHighlightAnnotation = 27,
        [EnumMember] DrawLineAnnotation = 28,
        [EnumMember] DrawRedactionAnnotation = 29,
        [EnumMember] DrawTextAnnotation = 30,
        [EnumMember] ImportFiles = 31,
        [EnumMember] MoveSelectedPageDown = 32,
        [EnumMember] MoveSelectedPageUp = 33,
        [EnumMember] SaveAndCleanup = 34,
        [EnumMember] ScanMode = 35,
        [EnumMember] ScanToDocumentAddNewDocument = 36,
        [EnumMember] ScanToDocumentNewWindow = 37,
        [EnumMember] ScanToFolderAddNewDocument = 38,
        [EnumMember] ScanToFolderNewWindow = 39,
        [EnumMember] ShowNextPage = 40,
        [EnumMember] ShowPreviousPage = 41,
        [EnumMember] ZoomActualSize = 42,
        [EnumMember] ZoomBestFit = 43,
        [EnumMember] ZoomFitWidth = 44,
    }
}
