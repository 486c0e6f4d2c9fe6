using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    /// <summary>
    /// Only members marked DataMember are serialized. The member names and the default contract
    /// namespace, taken from the CLR namespace, form the wire contract. Renaming a property or
    /// moving the class breaks existing clients unless the Name or Namespace is pinned explicitly.
    /// A member added later deserializes to its default when an older client omits it: null for
    /// strings and references, false for the CheckInDocument, DeclareAsRecord and Overwrite flags,
    /// and the zero value for the IntegrationEventCategory properties.
    /// </summary>
    [DataContract]
    public class SharepointMoveItemInput
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the integration site identity.
        /// </summary>
        /// <value>
        /// The integration site identity.
        /// </value>
        [DataMember]
        public IntegrationSiteIdentity IntegrationSiteIdentity { get; set; }

        /// <summary>
        /// Gets or sets the metadata.
        /// </summary>
        /// <value>
        /// The metadata.
        /// </value>
        [DataMember]
        public IntegrationDataCollection Metadata { get; set; }

        /// <summary>
        /// Gets or sets the source event category.
        /// </summary>
        /// <value>
        /// The source event category.
        /// </value>
        [DataMember]
        public IntegrationEventCategory SourceEventCategory { get; set; }

        /// <summary>
        /// Gets or sets the source path.
        /// </summary>
        /// <value>
        /// The source path.
        /// </value>
        [DataMember]
        public string SourceRelativePath { get; set; }

        /// <summary>
        /// Gets or sets the destination category.
        /// </summary>
        /// <value>
        /// The destination category.
        /// </value>
        [DataMember]
        public IntegrationEventCategory TargetEventCategory { get; set; }

        /// <summary>
        /// Gets or sets the destination path.
        /// </summary>
        /// <value>
        /// The destination relative path.
        /// </value>
        [DataMember]
        public string TargetRelativePath { get; set; }

        /// <summary>
        /// Gets or sets the name of the document.
        /// </summary>
        /// <value>
        /// The name of the document.
        /// </value>
        [DataMember]
        public string DocumentName { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>
        /// The unique identifier.
        /// </value>
        [DataMember]
        public string UniqueIdentifier { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [check in document].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [check in document]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool CheckInDocument { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [declare as record].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [declare as record]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool DeclareAsRecord { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="SharepointMoveItemInput"/> is overwrite.
        /// </summary>
        /// <value>
        ///   <c>true</c> if overwrite; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool Overwrite { get; set; }

        /// <summary>
        /// Gets or sets the retention label.
        /// </summary>
        /// <value>
        /// The retention label.
        /// </value>
        [DataMember]
        public string RetentionLabel { get; set; }
        #endregion
    }
}
