namespace Galtarix.CEBPM.CPUServer.Core.Model
{
    /// <summary>
    /// Solution server task type.
    /// </summary>
    public enum TaskType
    {
        /// <summary>
        /// Separation and classification.
        /// </summary>
        SeparationAndClassification = 0,

        /// <summary>
        /// Extraction.
        /// </summary>
        Extraction = 1,

        /// <summary>
        /// PDF generation.
        /// </summary>
        PdfGeneration = 2,

        /// <summary>
        /// Image processing.
        /// </summary>
        ImageProcessing = 3,

        /// <summary>
        /// Composite task.
        /// </summary>
        Composite = 4,

        /// <summary>
        /// Device separation and classification.
        /// </summary>
        DeviceSeparation = 5
    }
}
