namespace DalsaTix.Core.Model.ActiveDirectory
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Result of some string splitting in the helper class.
    /// </summary>
    [DataContract]
    public class SplitPathResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SplitPathResult"/> class.
        /// </summary>
        public SplitPathResult()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitPathResult" /> class with values.
        /// </summary>
        /// <param name="found">if set to <c>true</c> [found].</param>
        /// <param name="rightPart">The right part of a string.</param>
        /// <param name="leftPart">The left part of string.</param>
        public SplitPathResult(bool found, string rightPart, string leftPart)
        {
            // The found flag is stored as given. In the helper's result both strings are empty
            // whenever it is false, so callers should test it before using the parts.
            this.CriteriaFound = found;
            this.RightString = rightPart;
            this.LeftString = leftPart;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [criteria found].
        /// </summary>
        [DataMember]
        public bool CriteriaFound { get; set; }

        /// <summary>
        /// Gets or sets the right string.
        /// </summary>
        [DataMember]
        public string RightString { get; set; }

        /// <summary>
        /// Gets or sets the left string.
        /// </summary>
        [DataMember]
        public string LeftString { get; set; }
    }
}
