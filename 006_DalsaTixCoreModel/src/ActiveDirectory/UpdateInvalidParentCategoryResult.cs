namespace DalsaTix.Core.Model.ActiveDirectory
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The result object for the UpdateInvalidParentCategory call.
    /// </summary>
    [DataContract]
    public class UpdateInvalidParentCategoryResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateInvalidParentCategoryResult"/> class.
        /// </summary>
        public UpdateInvalidParentCategoryResult()
        {
            // Both collections start empty rather than null, so callers can add to them or test
            // Count without null checks.
            this.AllInvalidParentCategories = new StringCollection();
            this.Errors = new ActiveDirectoryContainerCollection();
            // This only restates the bool default. A fresh result reports no critical error.
            this.CriticalError = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether critical error.
        /// </summary>
        [DataMember]
        public bool CriticalError { get; set; }

        /// <summary>
        /// Gets or sets the errors.
        /// </summary>
        [DataMember]
        public ActiveDirectoryContainerCollection Errors { get; set; }

        /// <summary>
        /// Gets or sets all invalid parent categories.
        /// </summary>
        [DataMember]
        public StringCollection AllInvalidParentCategories { get; set; }
    }
}
