namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Conversation Management Document Form configuration
    /// </summary>
    [DataContract]
    public class CCMDocumentFormConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMDocumentFormConfiguration"/> class.
        /// </summary>
        public CCMDocumentFormConfiguration()
        {
            // The serializer skips this constructor. The deserializing callback applies the same
            // default.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the document template identity.
        /// </summary>
        /// <value>
        /// The document template identity.
        /// </value>
        [DataMember]
        public CCMDocumentTemplateIdentity DocumentTemplateIdentity { get; set; }

        /// <summary>
        /// Gets or sets the type of the document output.
        /// </summary>
        /// <value>
        /// The type of the document output.
        /// </value>
        [DataMember]
        public CCMDocumentOutputType DocumentOutputType { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Only the template identity gets a default. DocumentOutputType stays at the enum's
            // zero value when it is omitted, which is not necessarily the StandardPdf that
            // CCMDocumentConfiguration uses.
            this.DocumentTemplateIdentity = new CCMDocumentTemplateIdentity();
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
            // This runs before members are read, so an omitted template identity is still an empty
            // instance, not null.
            this.Initialize();
        }

        #endregion
    }
}
