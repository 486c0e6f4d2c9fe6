namespace Galtarix.CEBPM.DataLayer.Domain
{
    /// <summary>
    /// Enum that describe how file was deleted
    /// </summary>
    public enum DeletionType
    {
        /// <summary>
        /// used when file was deleted automatically(by session listener interceptor)
        /// </summary>
        Auto = 0,

        /// <summary>
        /// used when file was deleted manually(by SQL query)
        /// </summary>
        Manual,

        /// <summary>
        /// used when file was deleted by database trigger
        /// </summary>
        ByTrigger
    }
}
