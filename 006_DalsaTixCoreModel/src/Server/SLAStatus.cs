namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Used to represent sla status collection.
    /// Used by the web query filter.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "valid term for us")]
    [DataContract()]
    public class SLAStatus
    {
        /// <summary>
        /// Gets or sets the level.
        /// </summary>
        /// <value>The level.</value>
        [DataMember()]
        public short Level { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether included.
        /// </summary>
        /// <value><c>true</c> if included; otherwise, <c>false</c>.</value>
        [DataMember()]
        public bool IsIncluded { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember()]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the image path.
        /// </summary>
        /// <value>The image path.</value>
        [DataMember()]
        public string ImagePath { get; set; }
    }
}
