namespace Galtarix.CEBPM.CPUServer.Core.Reporting
{
    /// <summary>
    /// Defines the different modules registered in the system. Used in reporting.
    /// </summary>
    public enum ModuleType
    {
        /// <summary>
        /// Separation and Classification Module.
        /// </summary>
        SeparationClassification = 0,

        /// <summary>
        /// Extraction Module.
        /// </summary>
        Extraction = 1,

        /// <summary>
        /// Image Processing Module.
        /// </summary>
        ImageProcessing = 2,

        /// <summary>
        /// PDF Generation Module.
        /// </summary>
        PdfGeneration = 3,

        /// <summary>
        /// Online Learning Module.
        /// </summary>
        OnlineLearning = 4
    }
}
