namespace DalsaTix.Core.Model.Forms.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Substitution pair dto to be used by substitution settings dto.
    /// </summary>
    [DataContract]
    public class SubstitutionPair
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SubstitutionPair"/> class.
        /// </summary>
        public SubstitutionPair()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SubstitutionPair"/> class.
        /// </summary>
        /// <param name="searchText">text to search.</param>
        /// <param name="replaceText">text to be replaced.</param>
        public SubstitutionPair(string searchText, string replaceText)
        {
            // The values are stored as given, with no check for null or empty text.
            this.SearchText = searchText;
            // The replacement text may be null or empty. This class puts no rule on how the
            // replacement is applied.
            this.ReplaceText = replaceText;
        }

        /// <summary>
        /// Gets or sets the text to search.
        /// </summary>
        [DataMember]
        public string SearchText { get; set; }

        /// <summary>
        /// Gets or sets the replacement text.
        /// </summary>
        [DataMember]
        public string ReplaceText { get; set; }
    }
}
