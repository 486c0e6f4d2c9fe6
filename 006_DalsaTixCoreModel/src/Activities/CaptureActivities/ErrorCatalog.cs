namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    using DalsaTix.Common.ErrorHandling;

    /// <summary>
    /// Validation errors of capture activities, as the error codes they are reported with.
    /// </summary>
    public enum ErrorCatalog
    {
        /// <summary>
        /// The document variable of the activity is not a variable of the process.
        /// </summary>
        VariableNotFoundInWorkflow = (int)ErrorCode.VariableNotFound,

        /// <summary>
        /// No PDF generation profile is selected.
        /// </summary>
        NoPDFGenerationProfileSelected = (int)ErrorCode.PdfGenerationProfileDoesNotExist
    }
}
