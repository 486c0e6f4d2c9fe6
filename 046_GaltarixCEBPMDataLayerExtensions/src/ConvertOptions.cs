using System;

namespace Galtarix.CEBPM.DataLayer.Extensions
{
    /// <summary>
    /// The supported convert operations.
    /// </summary>
    [Flags]
    public enum ConvertOptions
    {
        /// <summary>
        /// No conversion options set.
        /// </summary>
        None = 0,

        /// <summary>
        /// This operation should train the document classification model.
        /// </summary>
        Learning = 1,

        /// <summary>
        /// Ignore sub folders.
        /// </summary>
        ExcludeSubfolders = 2,

        /// <summary>
        /// Ignore everything else than field definitions.
        /// </summary>
        FieldsOnly = 4,

        /// <summary>
        /// Only save updated X data.
        /// </summary>
        SaveXDocOnly = 8,

        /// <summary>
        /// Use the file name set on the attached document (inserting folders only).
        /// </summary>
        /// <remarks>
        /// It does not influence the file name information saved with the XML.
        /// </remarks>
        UseAttachedFileName = 16,

        /// <summary>
        /// Use extended reference data stored on document to attach the referenced document.
        /// </summary>
        /// <remarks>
        /// Requires the ExtendedDocument extension set on the document.
        /// </remarks>
        UseDocumentSource = 32,

        /// <summary>
        /// Do not import fields.
        /// </summary>
        SkipFields = 64,

        /// <summary>
        /// Keep the page source files next to the saved document for the task that reads them.
        /// </summary>
        KeepSourceFiles = 128,

        /// <summary>
        /// The default conversion: no options set.
        /// </summary>
        Default = None
    }
}
