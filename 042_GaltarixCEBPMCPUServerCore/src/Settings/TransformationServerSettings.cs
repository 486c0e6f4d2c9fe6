namespace Galtarix.CEBPM.CPUServer.Core.Settings
{
    /// <summary>
    /// Defines the ordering of defined jobs.
    /// </summary>
    public enum ActivityProcessingOrder : short
    {
        /// <summary>
        /// Order defined by activity priority.
        /// </summary>
        ActivityPriority = 0,

        /// <summary>
        /// Order defined by activitydue date.
        /// </summary>
        ActivityDueDate = 1,

        /// <summary>
        /// Order defined by activity priority, then due date. Priority first.
        /// </summary>
        ActivityPriorityDueDate = 2,
        
        /// <summary>
        /// Order defined by activity due date, then priority. Due date first.
        /// </summary>
        ActivityDueDatePriority = 3,

        /// <summary>
        /// Job-level counterparts of the activity orderings above, keeping the same sequence:
        /// priority, due date, priority then due date, due date then priority. Values are stored as
        /// short, so adding members must stay within that range and never renumber existing ones.
        /// </summary>
        JobPriority = 4,

        /// <summary>
        /// Order defined by job due date.
        /// </summary>
        JobDueDate = 5,

        /// <summary>
        /// Order defined by job priority, then due date. Priority first.
        /// </summary>
        JobPriorityDueDate = 6,

        /// <summary>
        /// Order defined by job due date, then priority. Due date first. As the highest value, any
        /// new member should take the next number so stored settings keep their meaning.
        /// </summary>
        JobDueDatePriority = 7,

        /// <summary>
        /// The activity that came last is taken first.
        /// </summary>
        Lifo = 8
    }

    /// <summary>
    /// Defines the possible IText PDF Version to create the PDF with.
    /// </summary>
    public enum PDFVersion
    {
        /// <summary>
        /// Uses CaptureFlowsConfig default mapping table (V1-Accounting => 1.3; Other => 1.6)
        /// </summary>
        Auto = 0,

        /// <summary>
        /// Explicit version 1.3
        /// </summary>
        /// <remarks>
        /// ITextSharp determines the max size of images based on this version.
        /// Version 1.3 = 2.85MB, Version 1.4 = 19.05MB, Version 1.5 = 38.10MB, Version 1.6 = 76.19MB
        /// </remarks>
        Version1Dot3 = 3,

        /// <summary>
        /// Explicit version 1.4
        /// </summary>
        /// <remarks>
        /// ITextSharp determines the max size of images based on this version.
        /// Version 1.3 = 2.85MB, Version 1.4 = 19.05MB, Version 1.5 = 38.10MB, Version 1.6 = 76.19MB
        /// </remarks>
        Version1Dot4 = 4,

        /// <summary>
        /// Explicit version 1.5
        /// </summary>
        /// <remarks>
        /// ITextSharp determines the max size of images based on this version.
        /// Version 1.3 = 2.85MB, Version 1.4 = 19.05MB, Version 1.5 = 38.10MB, Version 1.6 = 76.19MB
        /// </remarks>
        Version1Dot5 = 5,

        /// <summary>
        /// Explicit version 1.6
        /// </summary>
        /// <remarks>
        /// ITextSharp determines the max size of images based on this version.
        /// Version 1.3 = 2.85MB, Version 1.4 = 19.05MB, Version 1.5 = 38.10MB, Version 1.6 = 76.19MB
        /// </remarks>
        Version1Dot6 = 6
    }

    /// <summary>
    /// The text export mode when exporting to a searchable PDF.
    /// </summary>
    public enum TextExportMode
    {
        /// <summary>
        /// PDF will contain only images. Legacy behavior.
        /// </summary>
        ImageOnly = 0,

        /// <summary>
        /// PDF will have its text output added to it.
        /// </summary>
        TextAndImages = 1
    }
}
