namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Event types of an item added by the SharePoint add item node that start an app flow on a
    /// source document.
    /// </summary>
    public enum AppFlowEventTypes
    {
        /// <summary>
        /// Learn app flow.
        /// </summary>
        LearnAppFlow,

        /// <summary>
        /// Validate app flow.
        /// </summary>
        ValidateAppFlow,

        /// <summary>
        /// Classify app flow.
        /// </summary>
        ClassifyAppFlow,

        /// <summary>
        /// Extract app flow.
        /// </summary>
        ExtractAppFlow
    }
}
