namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Conversation Management Document Package
    /// </summary>
    [DataContract]
    public class CCMDocumentPack
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMDocumentPack"/> class.
        /// </summary>
        public CCMDocumentPack()
        {
            // The serializer skips this constructor. The deserializing callback applies the same
            // null defaults.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>
        /// The identity.
        /// </value>
        [DataMember]
        public CCMDocumentPackTemplateIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the document templates.
        /// </summary>
        /// <value>
        /// The document templates.
        /// </value>
        [DataMember]
        public CCMDocumentTemplateIdentityCollection DocumentTemplates { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // The members start null, not as an empty collection, so enumerating DocumentTemplates
            // on a fresh or partly filled pack needs a null check.
            this.Identity = null;
            this.DocumentTemplates = null;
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
            // This runs before members are read, so a payload that omits Identity or
            // DocumentTemplates leaves them null.
            this.Initialize();
        }

        #endregion
    }
}
