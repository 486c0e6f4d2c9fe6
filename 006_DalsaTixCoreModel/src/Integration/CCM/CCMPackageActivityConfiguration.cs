namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Conversation Management Package Activity configuration
    /// </summary>
    [DataContract]
    public class CCMPackageActivityConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMPackageActivityConfiguration"/> class.
        /// </summary>
        public CCMPackageActivityConfiguration()
        {
            // The serializer skips this constructor. The deserializing callback applies the same
            // defaults.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the package id.
        /// </summary>
        /// <value>
        /// The package id.
        /// </value>
        [DataMember]
        public string PackageId { get; set; }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>
        /// The identity.
        /// </value>
        [DataMember]
        public CCMProjectIdentity Project { get; set; }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>
        /// The identity.
        /// </value>
        [DataMember]
        public CCMTemplateIdentity Template { get; set; }

        /// <summary>
        /// Gets or sets the documents configuration.
        /// </summary>
        /// <value>
        /// The documents configuration.
        /// </value>
        [DataMember]
        public CCMDocumentPackageConfigurationCollection DocumentsConfiguration { get; set; }

        /// <summary>
        /// Gets or sets the current Job Id
        /// </summary>
        /// <value>
        /// The current job id.
        /// </value>
        [DataMember]
        public string CurrentJobId { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // The collection starts empty, so entries can be added without a null check. A payload
            // that carries the collection replaces it.
            this.DocumentsConfiguration = new CCMDocumentPackageConfigurationCollection();
            // Project and Template start as default identities. Template's own defaults make it a
            // document template whose nested names are all empty. PackageId and CurrentJobId are
            // not set, so they stay null.
            this.Project = new CCMProjectIdentity();
            this.Template = new CCMTemplateIdentity();
        }

        #region Serializer Callback Methods

        /// <summary>
        /// Called before serializing the specified conext.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
        }

        /// <summary>
        /// Called after deserializing the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read, so the empty collection and identities survive
            // when a payload omits them. PackageId and CurrentJobId stay null in that case.
            this.Initialize();
        }

        #endregion
    }
}
