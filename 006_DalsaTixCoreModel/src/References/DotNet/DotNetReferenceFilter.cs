using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.References.DotNet
{
    /// <summary>
    /// Represents the filter used for finding dot net references.
    /// </summary>
    [DataContract]
    public class DotNetReferenceFilter
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DotNetReferenceFilter"/> class.
        /// </summary>
        public DotNetReferenceFilter()
        {
            Initialize();
        }
        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether [server reference].
        /// </summary>
        /// <value><c>true</c> if [server reference]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ServerRef { get; set; }

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        /// <value>The search text.</value>
        [DataMember]
        public string SearchText { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the resource identity.
        /// </summary>
        /// <value>The resource identity.</value>
        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }
        #endregion Public Properties

        #region Private Methods
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // ResourceIdentity is not created here and stays null unless the caller or the payload
            // sets it. ServerRef defaults to false.
            SearchText = string.Empty;
            Category = new CategoryIdentity();
        }

        /// <summary>
        /// Called when [deserializing].
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs because constructors are skipped on deserialization. A payload without
            // SearchText or Category still yields an empty string and an empty category instead of
            // null.
            Initialize();
        }
        #endregion Private Methods
    }
}
