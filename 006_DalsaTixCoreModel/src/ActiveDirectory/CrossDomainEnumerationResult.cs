namespace DalsaTix.Core.Model.ActiveDirectory
{
    using System.Runtime.Serialization;

    /// <summary>
    /// CrossDomainEnumerationResult object holding if we are dealing with a groupResource.
    /// </summary>
    [DataContract]
    public class CrossDomainEnumerationResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CrossDomainEnumerationResult"/> class.
        /// </summary>
        public CrossDomainEnumerationResult()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CrossDomainEnumerationResult" /> class with values.
        /// </summary>
        /// <param name="newPath">The new path.</param>
        /// <param name="groupResource">if set to <c>true</c> [group resource].</param>
        public CrossDomainEnumerationResult(string newPath, bool groupResource)
        {
            // The two values are independent. GroupResource does not depend on whether NewPath is
            // set.
            this.GroupResource = groupResource;
            this.NewPath = newPath;
        }

        /// <summary>
        /// Gets or sets a value indicating whether group resource.
        /// </summary>
        [DataMember]
        public bool GroupResource { get; set; }

        /// <summary>
        /// Gets or sets the new path.
        /// </summary>
        [DataMember]
        public string NewPath { get; set; }
    }
}
