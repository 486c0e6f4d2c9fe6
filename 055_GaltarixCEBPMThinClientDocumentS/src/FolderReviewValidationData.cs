using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Properties to be populated by a <see cref="IRuleValidator"/>
    /// </summary>
    public class FolderReviewValidationData
    {
        /// <summary>
        /// Gets or sets the folder identifier.
        /// </summary>
        /// <value>The folder identifier.</value>
        public string FolderId { get; set; }
        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        /// <value>The action.</value>
        public FolderReviewAction Action { get; set; }
        /// <summary>
        /// Gets or sets the error description when Action = Failed
        /// </summary>
        public string ErrorDescription { get; set; }
        /// <summary>
        /// Gets or sets the reason when Action = Repair.
        /// </summary>
        /// <value>The reason.</value>
        public string Reason { get; set; }
    }
}
