namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Conversation Management Interactive session Start settings
    /// </summary>
    [DataContract]
    public class CCMInteractiveSessionStartSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMInteractiveSessionStartSettings"/> class.
        /// </summary>
        public CCMInteractiveSessionStartSettings()
        {
            // The serializer skips this constructor. The deserializing callback applies the same
            // default.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the documents configuration.
        /// </summary>
        /// <value>
        /// The documents configuration.
        /// </value>
        [DataMember]
        public CCMDocumentFormConfigurationCollection DocumentsConfiguration { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // The collection starts empty, so callers can add document configurations without a
            // null check. A payload that carries the collection replaces it.
            this.DocumentsConfiguration = new CCMDocumentFormConfigurationCollection();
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
            // This runs before members are read, so a payload without DocumentsConfiguration
            // yields an empty collection, not null.
            this.Initialize();
        }

        #endregion
    }
}
