namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Conversation Management Document configuration
    /// </summary>
    [DataContract]
    public class CCMDocumentConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMDocumentConfiguration"/> class.
        /// </summary>
        public CCMDocumentConfiguration()
        {
            // The serializer skips this constructor. The deserializing callback applies the same
            // defaults.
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
            // StandardPdf applies whenever a payload omits the output type.
            // CCMDocumentFormConfiguration sets no such default and leaves its enum at the zero
            // value.
            this.DocumentOutputType = CCMDocumentOutputType.StandardPdf;
            // A template identity with an empty Name always exists until it is replaced, so
            // DocumentTemplateIdentity is not null on a fresh instance.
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
            // This runs before members are read, so an omitted output type falls back to
            // StandardPdf.
            this.Initialize();
        }

        #endregion
    }
}
