namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Represents the level at which the rendition view should display the results
    /// </summary>
    public enum RenditionLevel
    {
        /// <summary>
        /// No rendition filtering should be applied
        /// </summary>
        None = 0,

        /// <summary>
        /// The rendition view should display the process level rendition results
        /// </summary>
        Process = 1,

        /// <summary>
        /// The rendition view should display the activity level rendition results
        /// </summary>
        Activity = 2,
        Page = 3,
    }
}
