namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Source of a classification result.
    /// </summary>
    public enum ClassificationResultType
    {
        /// <summary>Result of text (content) classification.</summary>
        Text = 0,

        /// <summary>Confidence result of the document type.</summary>
        TypeConfidenceResult = 1
    }
}
