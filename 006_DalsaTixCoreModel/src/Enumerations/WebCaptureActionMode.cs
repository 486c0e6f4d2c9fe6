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
        AddStickyNote
    }
}
